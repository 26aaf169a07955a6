namespace SolvoRo.WindowsForms.Fundament;

using System;
using System.Globalization;
using System.Windows.Forms;

/// <summary>
/// Klasa do wyświetlania okien dialogowych.
/// </summary>
public static class OknoDialogowe
{
	/// <summary>
	/// Czy wyświetlić z prawej do lewej?.
	/// </summary>
	/// <param name="pWlasciciel">Kontrakt dla właściciela.</param>
	/// <returns>Wartość true/false.</returns>
	private static bool CzyZPrawejNaLewa(IWin32Window pWlasciciel)
	{
		// Only a Control carries its own RightToLeft setting; any other owner falls back to the
		// current UI culture.
		Control kontrolka = pWlasciciel as Control;

		if (kontrolka != null)
		{
			return kontrolka.RightToLeft == RightToLeft.Yes;
		}
		else
		{
			return System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;
		}
	}

	/// <summary>
	/// Wyświetl okno dialogowe.
	/// <para>Wywołanie <see cref="Wyswietl(IWin32Window, string, string, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, MessageBoxOptions)"/>.</para>
	/// </summary>
	/// <param name="pTekst">Tekst wiadomości.</param>
	public static DialogResult Wyswietl(string pTekst) => Wyswietl(null, pTekst, null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, 0);

	/// <summary>
	/// Wyświetl okno dialogowe.
	/// <para>Wywołanie <see cref="Wyswietl(IWin32Window, string, string, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, MessageBoxOptions)"/>.</para>
	/// </summary>
	/// <param name="pTekst">Tekst wiadomości.</param>
	/// <param name="pNapis">Tytuł okna.</param>
	/// <param name="pPrzyciski">Przyciski w oknie.</param>
	public static DialogResult Wyswietl(string pTekst, string pNapis, MessageBoxButtons pPrzyciski) => Wyswietl(null, pTekst, pNapis, pPrzyciski, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0);

	/// <summary>
	/// Wyświetl okno dialogowe.
	/// <para>Wywołanie <see cref="Wyswietl(IWin32Window, string, string, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, MessageBoxOptions)"/>.</para>
	/// </summary>
	/// <param name="pTekst">Tekst wiadomości.</param>
	/// <param name="pNapis">Tytuł okna.</param>
	/// <param name="pPrzyciski">Przyciski w oknie.</param>
	/// <param name="pIkona">Ikona w oknie.</param>
	public static DialogResult Wyswietl(string pTekst, string pNapis, MessageBoxButtons pPrzyciski, MessageBoxIcon pIkona) => Wyswietl(null, pTekst, pNapis, pPrzyciski, pIkona, MessageBoxDefaultButton.Button1, 0);

	/// <summary>
	/// Wyświetl okno dialogowe.
	/// <para>Wywołanie <see cref="Wyswietl(IWin32Window, string, string, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, MessageBoxOptions)"/>.</para>
	/// </summary>
	/// <param name="pTekst">Tekst wiadomości.</param>
	/// <param name="pNapis">Tytuł okna.</param>
	/// <param name="pPrzyciski">Przyciski w oknie.</param>
	/// <param name="pIkona">Ikona w oknie.</param>
	/// <param name="pDomyslnyPrzycisk">Przycisk, który po wyświetleniu okna ma mieć focus.</param>
	public static DialogResult Wyswietl(string pTekst, string pNapis, MessageBoxButtons pPrzyciski, MessageBoxIcon pIkona, MessageBoxDefaultButton pDomyslnyPrzycisk) => Wyswietl(null, pTekst, pNapis, pPrzyciski, pIkona, pDomyslnyPrzycisk, 0);

	/// <summary>
	/// Wyświetl okno dialogowe.
	/// <para>Wywołanie <see cref="Wyswietl(IWin32Window, string, string, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, MessageBoxOptions)"/>.</para>
	/// </summary>
	/// <param name="pTekst">Tekst wiadomości.</param>
	/// <param name="pNapis">Tytuł okna.</param>
	/// <param name="pPrzyciski">Przyciski w oknie.</param>
	/// <param name="pIkona">Ikona w oknie.</param>
	/// <param name="pDomyslnyPrzycisk">Przycisk, który po wyświetleniu okna ma mieć focus.</param>
	/// <param name="pOpcje">Dodatkowe opcje wyświetlenia.</param>
	public static DialogResult Wyswietl(string pTekst, string pNapis, MessageBoxButtons pPrzyciski, MessageBoxIcon pIkona, MessageBoxDefaultButton pDomyslnyPrzycisk, MessageBoxOptions pOpcje) => Wyswietl(null, pTekst, pNapis, pPrzyciski, pIkona, pDomyslnyPrzycisk, pOpcje);

	/// <summary>
	/// Wyświetl okno dialogowe.
	/// <para>Wywołanie <see cref="Wyswietl(IWin32Window, string, string, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, MessageBoxOptions)"/>.</para>
	/// </summary>
	/// <param name="pWlasciciel">Kontrakt dla właściciela.</param>
	/// <param name="pTekst">Tekst wiadomości.</param>
	/// <param name="pNapis">Tytuł okna.</param>
	/// <param name="pPrzyciski">Przyciski w oknie.</param>
	public static DialogResult Wyswietl(IWin32Window pWlasciciel, string pTekst, string pNapis, MessageBoxButtons pPrzyciski) => Wyswietl(pWlasciciel, pTekst, pNapis, pPrzyciski, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0);

	/// <summary>
	/// Wyświetl okno dialogowe.
	/// <para>Wywołanie <see cref="Wyswietl(IWin32Window, string, string, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, MessageBoxOptions)"/>.</para>
	/// </summary>
	/// <param name="pWlasciciel">Kontrakt dla właściciela.</param>
	/// <param name="pTekst">Tekst wiadomości.</param>
	/// <param name="pNapis">Tytuł okna.</param>
	/// <param name="pPrzyciski">Przyciski w oknie.</param>
	/// <param name="pIkona">Ikona w oknie.</param>
	public static DialogResult Wyswietl(IWin32Window pWlasciciel, string pTekst, string pNapis, MessageBoxButtons pPrzyciski, MessageBoxIcon pIkona) => Wyswietl(pWlasciciel, pTekst, pNapis, pPrzyciski, pIkona, MessageBoxDefaultButton.Button1, 0);

	/// <summary>
	/// Wyświetl okno dialogowe.
	/// <para>Wywołanie <see cref="Wyswietl(IWin32Window, string, string, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, MessageBoxOptions)"/>.</para>
	/// </summary>
	/// <param name="pWlasciciel">Kontrakt dla właściciela.</param>
	/// <param name="pTekst">Tekst wiadomości.</param>
	/// <param name="pNapis">Tytuł okna.</param>
	/// <param name="pPrzyciski">Przyciski w oknie.</param>
	/// <param name="pIkona">Ikona w oknie.</param>
	/// <param name="pDomyslnyPrzycisk">Przycisk, który po wyświetleniu okna ma mieć focus.</param>
	public static DialogResult Wyswietl(IWin32Window pWlasciciel, string pTekst, string pNapis, MessageBoxButtons pPrzyciski, MessageBoxIcon pIkona, MessageBoxDefaultButton pDomyslnyPrzycisk) => Wyswietl(pWlasciciel, pTekst, pNapis, pPrzyciski, pIkona, pDomyslnyPrzycisk, 0);

	/// <summary>
	/// Wyświetl okno dialogowe.
	/// </summary>
	/// <param name="pWlasciciel">Kontrakt dla właściciela.</param>
	/// <param name="pTekst">Tekst wiadomości.</param>
	/// <param name="pNapis">Tytuł okna.</param>
	/// <param name="pPrzyciski">Przyciski w oknie.</param>
	/// <param name="pIkona">Ikona w oknie.</param>
	/// <param name="pDomyslnyPrzycisk">Przycisk, który po wyświetleniu okna ma mieć focus.</param>
	/// <param name="pOpcje">Dodatkowe opcje wyświetlenia.</param>
	public static DialogResult Wyswietl(IWin32Window pWlasciciel, string pTekst, string pNapis, MessageBoxButtons pPrzyciski, MessageBoxIcon pIkona, MessageBoxDefaultButton pDomyslnyPrzycisk, MessageBoxOptions pOpcje)
	{
		// In service mode no dialog is shown and None is returned, so callers must not rely on OK
		// or Yes in that mode.
		if (ParametryBiblioteki.TrybSerwisu) return DialogResult.None;

		// An owner with no window handle is replaced by the main form, which may itself be null
		// when that form is disposed or was never set.
		if (pWlasciciel == null || pWlasciciel.Handle == System.IntPtr.Zero)
		{
			pWlasciciel = ParametryBiblioteki.OknoGlowne;
		}
		else
		{
			Form oknoWlasciciela = Control.FromHandle(pWlasciciel.Handle) as Form;

			// An owner that does not map to a live Form, for example a control on a closed form,
			// is also replaced by the main form.
			if (!(oknoWlasciciela != null && !oknoWlasciciela.Disposing) || oknoWlasciciela.IsDisposed) // chodzi tu o usytuowany nie tam komponent
			{
				pWlasciciel = ParametryBiblioteki.OknoGlowne;
			}
		}

		if (CzyZPrawejNaLewa(pWlasciciel)) // sprawdzenie z rodzicem
		{
			// These flags are passed only to MessageBox.Show, which mirrors the layout for
			// right-to-left readers.
			pOpcje = pOpcje | MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading; // działa tylko z MessageBox.Show()
		}

		// A non-interactive process has no desktop for the dialog, so ServiceNotification shows it
		// on the active desktop instead; no owner may be passed with this option, so it is dropped.
		if (!Environment.UserInteractive)
		{
			pOpcje = pOpcje | MessageBoxOptions.ServiceNotification;
			pWlasciciel = null;
		}

		// A null or blank caption becomes empty so MessageBox gets a defined title.
		pNapis = string.IsNullOrWhiteSpace(pNapis) ? string.Empty : pNapis;
		
		if (pWlasciciel != null)
		{
			try
			{
				return MessageBox.Show(pWlasciciel, pTekst, pNapis, pPrzyciski, pIkona, pDomyslnyPrzycisk, pOpcje);
			}
			catch (InvalidOperationException) // zabezpieczenie przed wysypaniem w przypadku zmiany parenta na null lub na inny obiekt niż Control
			{
				return MessageBox.Show(pTekst, pNapis, pPrzyciski, pIkona, pDomyslnyPrzycisk, pOpcje);
			}
		}
		else
		{
			return MessageBox.Show(pTekst, pNapis, pPrzyciski, pIkona, pDomyslnyPrzycisk, pOpcje);
		}
	}
}
