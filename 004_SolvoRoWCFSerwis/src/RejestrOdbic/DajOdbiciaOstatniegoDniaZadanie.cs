/*
 * Carries a single NumerEwidencyjny for the request; it is zero when the member is not supplied.
 */
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrOdbic {
    [DataContract()]
    public sealed class DajOdbiciaOstatniegoDniaZadanie : Zadanie {
        private int _numerEwidencyjny = 0;
        [DataMember()]
        public int NumerEwidencyjny {
            get { return _numerEwidencyjny; }
            set { _numerEwidencyjny = value; }
        }
    }
}
