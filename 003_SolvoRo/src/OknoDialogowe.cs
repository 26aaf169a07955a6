 /*
  * Shows Windows Forms message boxes through overloads that all pass their arguments to the
  * seven-parameter overload, which fills in defaults: no owner, the first button as default, no
  * options, and no icon except the text-only form. That overload adds right-to-left flags,
  * switches to a service notification when there is no interactive session, turns a blank caption
  * into an empty string, and falls back to an ownerless box when showing with an owner fails.
  */
 using System;
using System.Windows.Forms;

namespace SolvoRo.WCF.Host
{
  public static class OknoDialogowe
  {
    #region Metody prywatne

    /// <summary>
    /// Only an owner that is a Control decides the direction, and only RightToLeft.Yes counts, so
    /// Inherit or No gives false; a null or non-Control owner falls back to the current UI culture.
    /// </summary>
    private static bool CzyZPrawejNaLewa(IWin32Window pWlasciciel)
    {
      if (pWlasciciel is Control okno)
        return (okno.RightToLeft == RightToLeft.Yes);

      return (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft );
    }

    #endregion


    #region Interfejs publiczny

    #region Wyswietl(...)

    public static DialogResult Wyswietl(string pTekst)
    {
      // The text-only form is the one overload that picks an icon itself; its null caption becomes
      // an empty string later.
      return Wyswietl(null, pTekst, null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, 0);
    }

    public static DialogResult Wyswietl(string pTekst, string pNapis, MessageBoxButtons pPrzyciski)
    {
      return Wyswietl(null, pTekst, pNapis, pPrzyciski, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0);
    }

    public static DialogResult Wyswietl(string pTekst, string pNapis, MessageBoxButtons pPrzyciski, MessageBoxIcon pIkona)
    {
      return Wyswietl(null, pTekst, pNapis, pPrzyciski, pIkona, MessageBoxDefaultButton.Button1, 0);
    }

    public static DialogResult Wyswietl(string pTekst, string pNapis, MessageBoxButtons pPrzyciski, MessageBoxIcon pIkona,
                    MessageBoxDefaultButton pDomyslnyPrzycisk)
    {
      return Wyswietl(null, pTekst, pNapis, pPrzyciski, pIkona, pDomyslnyPrzycisk, 0);
    }

    public static DialogResult Wyswietl(string pTekst, string pNapis, MessageBoxButtons pPrzyciski, MessageBoxIcon pIkona,
                    MessageBoxDefaultButton pDomyslnyPrzycisk, MessageBoxOptions pOpcje)
    {
      return Wyswietl(null, pTekst, pNapis, pPrzyciski, pIkona, pDomyslnyPrzycisk, pOpcje);
    }


    public static DialogResult Wyswietl(IWin32Window pWlasciciel, string pTekst, string pNapis, MessageBoxButtons pPrzyciski)
    {
      return  Wyswietl(pWlasciciel, pTekst, pNapis, pPrzyciski , MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0);
    }

    public static DialogResult Wyswietl(IWin32Window pWlasciciel, string pTekst, string pNapis, MessageBoxButtons pPrzyciski, MessageBoxIcon pIkona)
    {
      return Wyswietl(pWlasciciel, pTekst, pNapis, pPrzyciski, pIkona, MessageBoxDefaultButton.Button1, 0);
    }

    public static DialogResult Wyswietl(IWin32Window pWlasciciel, string pTekst, string pNapis,
                MessageBoxButtons pPrzyciski, MessageBoxIcon pIkona, MessageBoxDefaultButton pDomyslnyPrzycisk)
    {
      return Wyswietl(pWlasciciel, pTekst, pNapis, pPrzyciski, pIkona, pDomyslnyPrzycisk, 0);
    }

    public static DialogResult Wyswietl(IWin32Window pWlasciciel, string pTekst, string pNapis, MessageBoxButtons pPrzyciski,
                MessageBoxIcon pIkona, MessageBoxDefaultButton pDomyslnyPrzycisk, MessageBoxOptions pOpcje)
    {
      if (CzyZPrawejNaLewa(pWlasciciel))
      {
        // The flags are OR-ed in, so options the caller passed are kept.
        pOpcje |= MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
      }

      // With no interactive session there is no desktop for an ordinary box, so the message is
      // routed as a service notification, which takes no owner.
      if (System.Environment.UserInteractive == false)
      {
        pOpcje |= MessageBoxOptions.ServiceNotification;
        pWlasciciel = null;
      }

      // Null, "" and whitespace such as "  " all become an empty caption.
      pNapis = (string.IsNullOrWhiteSpace(pNapis) == true ? string.Empty : pNapis);

      if (pWlasciciel != null)
      {
        try
        {
          // The owner can still be non-null here only when the session is interactive.
          return MessageBox.Show(pWlasciciel, pTekst, pNapis, pPrzyciski, pIkona, pDomyslnyPrzycisk, pOpcje);
        }
        catch (InvalidOperationException)
        {//Czasem mamy dispose...
          //albo „Cannot set Visible property to True for form…”
          return MessageBox.Show(pTekst, pNapis, pPrzyciski, pIkona, pDomyslnyPrzycisk, pOpcje); //bez okna właściciela
        }
      }
      else
      {
        // This path also serves owners cleared above for a service notification.
        return MessageBox.Show(pTekst, pNapis, pPrzyciski, pIkona, pDomyslnyPrzycisk, pOpcje);
      }
    }

    #endregion

    #endregion
  }
}
