using System;

namespace SolvoRo.WCF.Serwis.RejestrPracownikow
{
  /// <summary>
  /// Parametry wyboru pracowników: z żądania DajPracownikowZadanie (null = jego wartości
  /// domyślne) i użytkownika, którego uprawnienia ograniczają wybór.
  /// </summary>
  public class ParametryWyboruPracownikow : ParametryWyboru
  {
    public ParametryWyboruPracownikow(DajPracownikowZadanie pZadanie, Uzytkownik pUzytkownik) :
      base(pUzytkownik)
    {
      pZadanie = pZadanie ?? new DajPracownikowZadanie();

      CzyTylkoZNieZaakceptowanymiDniami = pZadanie.CzyTylkoZNieZaakceptowanymiDniami;
      CzyUwzgledniacZwolnionych = pZadanie.CzyUwzgledniacZwolnionych;
      Dzien = pZadanie.Dzien;
      OkresAkceptacjiDo = pZadanie.OkresAkceptacjiDo;
      OkresAkceptacjiOd = pZadanie.OkresAkceptacjiOd;
    }

    public bool CzyTylkoZNieZaakceptowanymiDniami { get; set; }

    public bool CzyUwzgledniacZwolnionych { get; set; }

    /// <summary>
    /// Dzień, na który pracownik ma umowę; null = dziś.
    /// </summary>
    public DateTime? Dzien { get; set; }

    public DateTime OkresAkceptacjiDo { get; set; }

    public DateTime OkresAkceptacjiOd { get; set; }
  }
}
