/*
 * Is a response type that adds no members beyond those of Odpowiedz.
 */
namespace SolvoRo.WCF.Serwis.RejestrOdbic {
    public sealed class EdytujOdbicieOdpowiedz : Odpowiedz {
    }
}
