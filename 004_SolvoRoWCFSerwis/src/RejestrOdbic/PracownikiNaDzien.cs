/*
 * Holds one employee's data for a single day: name, work pattern, schedule hours, absence and
 * acceptance state. NumerDzien carries these fields in data-contract form, and NumeryDni is a list
 * of them with lookups by employee number and date. Every lookup compares only the date part of
 * Dzien and returns the first match found by a linear scan.
 */
using System;
using System.Collections.Generic;

namespace SolvoRo.WCF.Serwis.RejestrOdbic
{
    /// <summary>
    /// The text setters below turn null into an empty string and trim whitespace, so their values
    /// are never null once set. Other string fields such as Kalendarz and OpisDnia keep exactly
    /// what they are given, null included.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class NumerDzien : IParametryDnia
    {
        private string _charakterPracy;
        private bool _czyPracaNaProjektach;
        private bool _czyZaakceptowany;
        private bool _czyNieobecnosc;
        private bool _czyUmowa;
        private DateTime _dzien;
        private string _imie;
        private string _nazwisko;
        private int _numerEwidencyjny;
        private int _iloscZarejestrowanychCzynnosci;

        [System.Runtime.Serialization.DataMember]
        public string CharakterPracy
        {
            get => _charakterPracy;
            set => _charakterPracy = (value ?? string.Empty).Trim();
        }

        [System.Runtime.Serialization.DataMember]
        public bool CzyPracaNaProjektach
        {
            get => _czyPracaNaProjektach;
            set => _czyPracaNaProjektach = value;
        }

        [System.Runtime.Serialization.DataMember]
        public bool CzyZaakceptowany
        {
            get => _czyZaakceptowany;
            set => _czyZaakceptowany = value;
        }

        [System.Runtime.Serialization.DataMember]
        public bool CzyNieobecnosc
        {
            get => _czyNieobecnosc;
            set => _czyNieobecnosc = value;
        }

        [System.Runtime.Serialization.DataMember]
        public bool CzyUmowa
        {
            get => _czyUmowa;
            set => _czyUmowa = value;
        }

        [System.Runtime.Serialization.DataMember]
        public int IloscZarejestrowanychCzynnosci
        {
            get => _iloscZarejestrowanychCzynnosci;
            set => _iloscZarejestrowanychCzynnosci = value;
        }

        [System.Runtime.Serialization.DataMember]
        public string Imie
        {
            get => _imie;
            set => _imie = (value ?? string.Empty).Trim();
        }

        [System.Runtime.Serialization.DataMember]
        public string Nazwisko
        {
            get => _nazwisko;
            set => _nazwisko = (value ?? string.Empty).Trim();
        }

        [System.Runtime.Serialization.DataMember]
        public DateTime Dzien
        {
            get => _dzien;
            set => _dzien = value;
        }

        [System.Runtime.Serialization.DataMember]
        public int NumerEwidencyjny
        {
            get => _numerEwidencyjny;
            set => _numerEwidencyjny = value;
        }

        [System.Runtime.Serialization.DataMember]
        public bool CzySwieto { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool CzyZaktualizowanoParametryDnia { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal Etat { get; set; }

        [System.Runtime.Serialization.DataMember]
        public TimeSpan? GodzinaOdGrafiku { get; set; }

        [System.Runtime.Serialization.DataMember]
        public TimeSpan? GodzinaDoGrafiku { get; set; }

        [System.Runtime.Serialization.DataMember]
        public TimeSpan GodzinGrafiku { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Kalendarz { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string OpisDnia { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string NieobecnoscKod { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string NieobecnoscOpis { get; set; }

    }

    /// <summary>
    /// Lookups do not enforce uniqueness; if the same employee and date appear twice, the earlier
    /// entry wins.
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContract]
    public class NumeryDni : List<NumerDzien>
    {
        public bool CzyZawiera(int pNrewid)
        {
            foreach (var k in this)
            {
                if (k.NumerEwidencyjny == pNrewid) return true;
            }
            return false;
        }

        public bool CzyZawiera(int pNrewid, DateTime pDzien)
        {
            foreach (var k in this)
            {
                // Only the date part counts, so a stored 2020-01-05 08:00 matches a query for
                // 2020-01-05 00:00.
                if (k.NumerEwidencyjny == pNrewid && k.Dzien.Date == pDzien.Date) return true;
            }
            return false;
        }

        public bool CzyZawiera(NumerDzien pNumerDzien)
        {
            // A null argument is treated as not found rather than raising an exception.
            if (pNumerDzien == null) return false;
            foreach (var k in this)
            {
                if (k.NumerEwidencyjny == pNumerDzien.NumerEwidencyjny && pNumerDzien.Dzien.Date == k.Dzien.Date) return true;
            }
            return false;
        }

        public NumeryDni Zastap(IEnumerable<NumerDzien> pKolekcja)
        {
            // Clears the list and refills it from the given items; a null source leaves it empty.
            // Returns this list, so the call can be chained.
            Clear();
            if (pKolekcja != null)
            {
                foreach (var k in pKolekcja) Add(k);
            }
            return this;
        }

        /// <summary>
        /// Behaves like the IEnumerable overload. Items are added in the sorted order, so the list
        /// keeps that order.
        /// </summary>
        public NumeryDni Zastap(System.Linq.IOrderedEnumerable<NumerDzien> pKolekcja)
        {
            Clear();
            if (pKolekcja != null)
            {
                foreach (var k in pKolekcja) Add(k);
            }
            return this;
        }

        /// <summary>
        /// Returns the first entry matching the employee number and the date part, or null when
        /// there is none. It never throws for a missing key.
        /// </summary>
        public NumerDzien this[int pNrewid, DateTime pDzien]
        {
            get
            {
                foreach (var k in this)
                {
                    if (k.NumerEwidencyjny == pNrewid && k.Dzien.Date == pDzien.Date) return k;
                }
                return null;
            }
        }
    }
}
