/*
 * Returns an Odbicia collection in the Odbicia member; assigning null stores a new empty
 * collection instead.
 */
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrOdbic {
    [DataContract()]
    public sealed class DajOdbiciaOstatniegoDniaOdpowiedz : Odpowiedz {
        private Odbicia _odbicia = new Odbicia();
        [DataMember()]
        public Odbicia Odbicia {
            get { return _odbicia; }
            set { _odbicia = value ?? new Odbicia(); }
        }
    }
}
