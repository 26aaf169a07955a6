/*
 * Request to edit an Odbicie, carrying the Odbicie to edit and the edit kind; these start as null
 * and RodzajeEdycji.None.
 */
namespace SolvoRo.WCF.Serwis.RejestrOdbic
{
  public sealed class EdytujOdbicieZadanie : Zadanie
  {
    private Odbicie _odbicie = null;
    private RodzajeEdycji _rodzajEdycji = RodzajeEdycji.None;

    [System.Runtime.Serialization.DataMember]
    public Odbicie Odbicie
    {
      get { return _odbicie; }
      set { _odbicie = value; }
    }

    [System.Runtime.Serialization.DataMember]
    public RodzajeEdycji RodzajeEdycji
    {
      get { return _rodzajEdycji; }
      set { _rodzajEdycji = value; }
    }
  }
}
