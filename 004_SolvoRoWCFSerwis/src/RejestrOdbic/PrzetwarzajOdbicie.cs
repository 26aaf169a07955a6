/*
 * Contract pair for processing one Odbicie: the request carries the Odbicie and the
 * CzyZZaplikacjiPC flag, false by default, and the response returns an Odbicie that stays null
 * until set.
 */
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrOdbic
{
  [DataContract]
  public sealed class PrzetwarzajOdbicieOdpowiedz : Odpowiedz
  {
    private Odbicie _rezultat = null;

    [DataMember]
    public Odbicie Rezultat {
      get { return _rezultat; }
      set { _rezultat = value; }
    }
  }

  [DataContract]
  public sealed class PrzetwarzajOdbicieZadanie : Zadanie
  {
    private Odbicie _odbicie = null;

    [DataMember]
    public Odbicie Odbicie
    {
      get { return _odbicie; }
      set { _odbicie = value; }
    }

    [DataMember]
    public bool CzyZZaplikacjiPC { get; set; } = false;
  }
}
