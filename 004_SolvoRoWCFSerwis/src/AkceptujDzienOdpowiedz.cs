/*
 * Response for accepting a day; it adds nothing to the Komunikaty list inherited from Odpowiedz.
 */
namespace SolvoRo.WCF.Serwis {
  public sealed class AkceptujDzienOdpowiedz:Odpowiedz {
    public AkceptujDzienOdpowiedz() : base() { }
  } //---------------------------------------------------------------------------------------------------------------AkceptujDzienOdpowiedz
}
