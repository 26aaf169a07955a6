using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using SolvoRo.Fundament;
namespace SolvoRo.WCF.Serwis.RejestrOdbic
{
    [CollectionDataContract]
    public sealed class Odbicia : ObservableCollection<Odbicie>, IKlonowalny<Odbicia>
    {
        public Object Clone()
        {
            // Each element goes through Klonuj, so the new collection does not share item
            // references.
            Odbicia u = new Odbicia();
            foreach (var o in this)
                u.Add(o.Klonuj());
            return u;
        }
        /// <summary>
        /// zwraca prawdę jeżeli zawiera Id 
        /// </summary>
        public bool CzyZawiera(Guid pGid)
        {
            // Linear scan that stops at the first match; an empty collection gives false.
            foreach (var k in this)
                if (k.Gid == pGid)
                    return true;
            return false;
        }
        /// <summary>
        /// klonuje kolekcję odbić
        /// </summary>
        /// <returns></returns>
        public Odbicia Klonuj()
        {
            // The cast cannot yield null, since Clone always returns an Odbicia.
            return this.Clone() as Odbicia;
        }
        /// <summary>
        /// istniejące Odbicia są czyszczone i zastępowane elementami z kolekcji pKolekcja
        /// </summary>
        public Odbicia Zastap(IEnumerable<Odbicie> pKolekcja)
        {
            // Clearing comes before pKolekcja is read, so passing this same collection leaves it
            // empty. Clear raises one Reset notification and each Add then raises its own.
            this.Clear();
            // A null source leaves the collection empty instead of throwing.
            if (pKolekcja != null)
                foreach (var o in pKolekcja)
                    base.Add(o);
            return this;
        }
        /// <summary>
        /// istniejące Odbicia są czyszczone i zastępowane klonami elementów z kolekcji pKolekcja
        /// </summary>
        public Odbicia ZastapKlonami(IEnumerable<Odbicie> pKolekcja)
        {
            this.Clear();
            if (pKolekcja != null)
                foreach (var o in pKolekcja)
                    this.Add(o.Klonuj());
            return this;
        }
    }
}
