/*
 * Filters a request for Odbicia by lists of Gids and NumeryEwidencyjne, an optional
 * OkresOd–OkresDo period and a Guid in TylkoCzekajaceNaAkceptacjePrzez. Neither collection is ever
 * exposed as null, so callers can Add to it directly.
 */
using SolvoRo.Fundament;
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrOdbic {
    [DataContract()]
    public sealed class DajOdbiciaZadanie : Zadanie {
        private Collection<Guid> _gids = new Collection<Guid>();
        private Collection<int> _numeryEwidencyjne = new Collection<int>();
        private DateTime? _okresDo = null;
        private DateTime? _okresOd = null;
        private Guid _tylkoCzekajaceNaAkceptacjePrzez = Guid.Empty;

        [DataMember()]
        public Collection<Guid> Gids {
            // It is re-created on read because data-contract deserialization does not run field
            // initializers, so the field is null when the member is absent.
            get { return _gids ?? (_gids = new Collection<Guid>()); }
            set { _gids = value ?? new Collection<Guid>(); }
        }

        [DataMember()]
        public Collection<int> NumeryEwidencyjne {
            get { return _numeryEwidencyjne ?? (_numeryEwidencyjne = new Collection<int>()); }
            set { _numeryEwidencyjne = value ?? new Collection<int>(); }
        }

        [DataMember()]
        public DateTime? OkresDo {
            // Both accessors pass the value through the MSSQL extension from SolvoRo.Fundament, so
            // a date that reaches the field by either route is adjusted by it.
            get { return _okresDo.MSSQL(); }
            set { _okresDo = value.MSSQL(); }
        }

        [DataMember()]
        public DateTime? OkresOd {
            get { return _okresOd.MSSQL(); }
            set { _okresOd = value.MSSQL(); }
        }

        [DataMember()]
        public Guid TylkoCzekajaceNaAkceptacjePrzez {
            get { return _tylkoCzekajaceNaAkceptacjePrzez; }
            set { _tylkoCzekajaceNaAkceptacjePrzez = value; }
        }
    }
}
