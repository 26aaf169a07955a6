using SolvoRo.Fundament;
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrPracownikow
{
  /// <summary>
  /// Lista pracowników serializowana jako kontrakt kolekcji WCF.
  /// </summary>
  [CollectionDataContract]
  public class Pracownicy : ObservableCollection<Pracownik>
  { }

  /// <summary>
  /// Pracownik z danymi umowy (K_K1), osoby (K_OSOBY) i identyfikacji (K_OSOBY1).
  /// </summary>
  [DataContract]
  public class Pracownik
  {
    public Pracownik() { }

    /// <summary>
    /// Buduje pracownika z bieżącego wiersza: K_K1 (ZN, PION, CZYNAPROJEKTACH, ETAT, KALENDARZ,
    /// NREWID), K_OSOBY (IMIE, NAZWISKO) i K_OSOBY1 (ZEWN_KARTA, ZEWN_PROJEKT).
    /// </summary>
    public Pracownik(System.Data.SqlClient.SqlDataReader pCzytelnik)
    {
      CharakterPracy = pCzytelnik["ZN"].DajDBString();
      PionKod = pCzytelnik["PION"].DajDBString();
      Projekt = pCzytelnik["ZEWN_PROJEKT"].DajDBString();
      CzyNaProjektach = pCzytelnik["CZYNAPROJEKTACH"].DajDBBoolean();
      Etat = pCzytelnik["ETAT"].DajDBDecimal();
      Imie = pCzytelnik["IMIE"].DajDBString();
      Kalendarz = pCzytelnik["KALENDARZ"].DajDBString();
      Nazwisko = pCzytelnik["NAZWISKO"].DajDBString();
      NumerEwidencyjny = pCzytelnik["NREWID"].DajDBInt();
      NumerKarty = pCzytelnik["ZEWN_KARTA"].DajDBString();
    }
    #region Właściwości

    [DataMember] public String CharakterPracy { get; set; } = string.Empty;
    [DataMember] public bool CzyNaProjektach { get; set; }
    [DataMember] public decimal Etat { get; set; }
    [DataMember] public String Imie { get; set; } = string.Empty;
    [DataMember] public String Kalendarz { get; set; } = string.Empty;
    [DataMember] public String Nazwisko { get; set; } = string.Empty;
    [DataMember] public int NumerEwidencyjny { get; set; }
    [DataMember] public String NumerKarty { get; set; } = string.Empty;
    [DataMember] public String PionKod { get; set; } = string.Empty;
    [DataMember] public String Projekt { get; set; } = string.Empty;

    #endregion Właściwości

    public override string ToString()
    {
      return NumerEwidencyjny.ToString() + " - " + Imie + " " + Nazwisko;
    }
  }
}
