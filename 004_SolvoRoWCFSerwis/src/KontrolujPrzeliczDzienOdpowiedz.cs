/*
 * Response for checking and recalculating a day; it adds nothing to the Komunikaty list inherited
 * from Odpowiedz.
 */
namespace SolvoRo.WCF.Serwis {
  public sealed class KontrolujPrzeliczDzienOdpowiedz:Odpowiedz {
    public KontrolujPrzeliczDzienOdpowiedz() : base() {
    }

  } //-------------------------------------------------------------------------------------------KontrolujPrzeliczDzienOdpowiedz
}
