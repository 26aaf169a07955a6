/*
 * Holds request parameters for fetching day numbers: an optional DataOd–DataDo range and three
 * flags, all starting as null or false.
 */
using System;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrOdbic {
    public sealed class DajNumeryDniZadanie : Zadanie {
        private bool _czyTylkoDlaZalogowanegoUzytkownika = false;
        private bool _czyWszyscyPodlegli = false;
        private bool _czyZwolnieni = false;
        private DateTime? _dataOd = null;
        private DateTime? _dataDo = null;

        /// <summary>
        /// Null means no bound was supplied, and the value is stored as given, unlike
        /// DajOdbiciaZadanie, which passes its period through MSSQL.
        /// </summary>
        [DataMember()]
        public DateTime? DataDo {
            get { return _dataDo; }
            set { _dataDo = value; }
        }

        [DataMember()]
        public DateTime? DataOd {
            get { return _dataOd; }
            set { _dataOd = value; }
        }

        /// <summary>
        /// These three flags are plain pass-through values with no checks, and each stays false
        /// unless the client sets it.
        /// </summary>
        [DataMember()]
        public bool CzyTylkoDlaZalogowanegoUzytkownika {
            get { return _czyTylkoDlaZalogowanegoUzytkownika; }
            set { _czyTylkoDlaZalogowanegoUzytkownika = value; }
        }

        [DataMember()]
        public bool CzyWszyscyPodlegli {
            get { return _czyWszyscyPodlegli; }
            set { _czyWszyscyPodlegli = value; } 
        }

        [DataMember()]
        public bool CzyZwolnieni {
            get { return _czyZwolnieni; }
            set { _czyZwolnieni = value; } 
        }
    }
}
