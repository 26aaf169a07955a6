using SolvoRo.Fundament;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrKodow
{
  /// <summary>
  /// Lista kodów jednej grupy, serializowana jako kontrakt kolekcji WCF.
  /// </summary>
  [CollectionDataContract]
  public class Kody : ObservableCollection<Kod>
  {
    /// <summary>
    /// Opis kodu (symbol porównywany bez spacji i wielkości liter); null, gdy kodu nie ma na liście.
    /// </summary>
    public string Opisz(string pKod)
    {
      var symbol = (pKod ?? string.Empty).Trim().ToUpper(CultureInfo.InvariantCulture);

      foreach (var kod in this)
        if (kod.Symbol.ToUpper(CultureInfo.InvariantCulture) == symbol)
          return kod.Opis;

      return null;
    }
  }

  [DataContract]
  public class Kod
  {
    String _opis = string.Empty;
    String _symbol = string.Empty;

    public Kod() { }

    /// <summary>
    /// Buduje kod z bieżącego wiersza K_BKODY (kolumny KODSYMB i TRESC).
    /// </summary>
    public Kod(System.Data.SqlClient.SqlDataReader pCzytelnik)
    {
      Symbol = pCzytelnik["KODSYMB"].DajDBString();
      Opis = pCzytelnik["TRESC"].DajDBString();
    }

    [DataMember]
    public String Opis
    {
      get { return _opis; }
      set { _opis = (value ?? string.Empty).Trim(); }
    }

    [DataMember]
    public String Symbol
    {
      get { return _symbol; }
      set { _symbol = (value ?? string.Empty).Trim(); }
    }
  }
}
