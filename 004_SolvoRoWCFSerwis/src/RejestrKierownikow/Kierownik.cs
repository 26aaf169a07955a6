/*
 * Serializable Kierownik record and its observable collection, filled either by the serializer or
 * from one row of the query in InformatorKierownikow.
 */
using SolvoRo.Fundament;
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrKierownikow
{
  [CollectionDataContract]
  public class Kierownicy : ObservableCollection<Kierownik>
  { }

  [DataContract]
  public class Kierownik
  {
    Guid _gid = Guid.Empty;
    String _imie = string.Empty;
    String _nazwisko = string.Empty;
    int _numerEwidencyjny = 0;
    RoleUzytkownika _rola = RoleUzytkownika.None;

    public Kierownik() { }

    /// <summary>
    /// Reads the current reader row, which must contain GID, IMIE, NAZWISKO, NREWID and ZEWN_ROLA.
    /// The values go through the property setters, so the names are trimmed.
    /// </summary>
    public Kierownik(System.Data.SqlClient.SqlDataReader pCzytelnik)
    {
      _gid = Guid.Empty;
      _imie = string.Empty;
      _nazwisko = string.Empty;
      _numerEwidencyjny = 0;
      _rola = RoleUzytkownika.None;

      Gid = pCzytelnik["GID"].DajDBGuid();
      Imie = pCzytelnik["IMIE"].DajDBString();
      Nazwisko = pCzytelnik["NAZWISKO"].DajDBString();
      NumerEwidencyjny = pCzytelnik["NREWID"].DajDBInt();
      // The integer is cast without range checks, so role bits outside the defined values are
      // kept.
      Rola = (RoleUzytkownika)pCzytelnik["ZEWN_ROLA"].DajDBInt();
    }
    #region Właściwości

    [DataMember]
    public Guid Gid
    {
      get { return _gid; }
      set { _gid = value; }
    }

    [DataMember]
    public String Imie
    {
      get { return _imie; }
      // Null becomes an empty string and spaces at either end are removed, so "  x " is stored as
      // "x".
      set { _imie = (value ?? string.Empty).Trim(); }
    }

    [DataMember]
    public String Nazwisko
    {
      get { return _nazwisko; }
      set { _nazwisko = (value ?? string.Empty).Trim(); }
    }

    [DataMember]
    public int NumerEwidencyjny
    {
      get { return _numerEwidencyjny; }
      set { _numerEwidencyjny = value; }
    }

    [DataMember]
    public RoleUzytkownika Rola
    {
      get { return _rola; }
      set { _rola = value; }
    }

    #endregion Właściwości
  }
}
