/*
 * Returns an Odbicia collection as a service response and never exposes null through Rezultat.
 */
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrOdbic {
    [DataContract()]
    public sealed class DajOdbiciaOdpowiedz : Odpowiedz {
        private Odbicia _rezultat = new Odbicia();
        [DataMember()]
        public Odbicia Rezultat {
            // It is re-created on read because data-contract deserialization skips field
            // initializers.
            get { return _rezultat ?? (_rezultat = new Odbicia()); }
            set { _rezultat = value ?? new Odbicia(); }
        }
    }
}
