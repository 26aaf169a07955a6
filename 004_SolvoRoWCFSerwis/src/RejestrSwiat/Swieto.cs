/*
 * Is a value that is read-only after construction and holds a day, an Opis and a Gid; the
 * constructor trims Opis and turns null into an empty string.
 */
using System;

namespace SolvoRo.WCF.Serwis.RejestrSwiat {
    public sealed class Swieto {
        private bool _czyStale = false;
        private DateTime _dzien = DateTime.MinValue;
        private Guid _gid = Guid.Empty;
        private string _opis = string.Empty;
        public Swieto(DateTime pDzien, string pOpis, Guid pGid) {
            // Every instance built by this constructor has CzyStale true, and no member changes it
            // later.
            _czyStale = true;
            _gid = pGid;
            _dzien = pDzien;
            _opis = (pOpis ?? string.Empty).Trim();
        }
        public bool CzyStale { get { return _czyStale; } }
        public DateTime Dzien { get { return _dzien; } }
        public Guid Gid { get { return _gid; } }
        public string Opis { get { return _opis; } }
    }
}
