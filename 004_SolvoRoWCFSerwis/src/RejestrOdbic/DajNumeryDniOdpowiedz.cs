/*
 * Carries a NumeryDni result back to the caller; assigning null to Rezultat stores a new empty
 * NumeryDni instead.
 */
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrOdbic {
    public class DajNumeryDniOdpowiedz : Odpowiedz {
        private NumeryDni _rezultat = new NumeryDni();
        [DataMember()]
        public NumeryDni Rezultat {
            get { return _rezultat; }
            set { _rezultat = value ?? new NumeryDni(); }
        }
    }
}
