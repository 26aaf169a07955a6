/*
 * Contract pair for fetching Kierownicy; the request adds nothing to its base.
 */
namespace SolvoRo.WCF.Serwis.RejestrKierownikow
{
  [System.Runtime.Serialization.DataContract]
  sealed public class DajKierownikowOdpowiedz : Odpowiedz
  {
    private Kierownicy _rezultat = new Kierownicy();

    [System.Runtime.Serialization.DataMember]
    public Kierownicy Rezultat
    {
      get { return _rezultat; }
      // Null is replaced with an empty collection, so Rezultat is never null.
      set { _rezultat = value ?? new Kierownicy(); }
    }
  }

  [System.Runtime.Serialization.DataContract]
  sealed public class DajKierownikowZadanie : Zadanie { }
}
