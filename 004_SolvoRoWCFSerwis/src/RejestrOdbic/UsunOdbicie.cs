/*
 * Contract pair for deleting an Odbicie identified by Gid. The request also carries the
 * CzyWszystkiePozniejsze flag, and its two fields default to false and Guid.Empty. The response
 * reports a boolean Rezultat, false until set.
 */
using System;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrOdbic
{
  [DataContract]
  public sealed class UsunOdbicieOdpowiedz : Odpowiedz
  {
    private bool _rezultat = false;

    [DataMember]
    public bool Rezultat {
      get { return _rezultat; }
      set { _rezultat = value; }
    }
  }

  [DataContract]
  public sealed class UsunOdbicieZadanie : Zadanie
  {
    private bool _czyWszystkiePozniejsze = false;
    private Guid _gid = Guid.Empty;

    [DataMember]
    public bool CzyWszystkiePozniejsze
    {
      get { return _czyWszystkiePozniejsze; }
      set { _czyWszystkiePozniejsze = value; }
    }

    [DataMember]
    public Guid Gid
    {
      get { return _gid; }
      set { _gid = value; }
    }
  }
}
