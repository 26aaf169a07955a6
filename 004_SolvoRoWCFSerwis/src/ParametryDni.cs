/*
 * A serializable list of day parameter records, with deep copying and lookup by employee number
 * and day.
 */
using SolvoRo.Fundament;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis
{
    [CollectionDataContract]
    public sealed class ParametryDni : List<ParametryDnia>, IKlonowalny<ParametryDni>
    {
        #region Metody publiczne

        public object Clone() => new ParametryDni().Zastap(this);

        public ParametryDni Klonuj() => (ParametryDni) Clone();

        /// <summary>
        /// Clears the list before copying, so passing this same list, or null, leaves it empty.
        /// With pCzyBezKlonowania set to true, elements are shared instead of cloned.
        /// </summary>
        public ParametryDni Zastap(IEnumerable<ParametryDnia> pLista, bool pCzyBezKlonowania = false)
        {
            Clear();

            if(pLista != null)
            {
                foreach (ParametryDnia lParametryDnia in pLista)
                {
                    Add(pCzyBezKlonowania ? lParametryDnia : lParametryDnia.Klonuj());
                }
            }
            
            //--
            return this;
        }
        #endregion

        #region Właściwości

        /// <summary>
        /// Returns the first record whose day equals dzien exactly, time included, or null if none
        /// matches.
        /// </summary>
        public ParametryDnia this[int nrewid, DateTime dzien] => this.FirstOrDefault(pd => pd.NumerEwidencyjny == nrewid && pd.Dzien == dzien);
        #endregion
    }
}
