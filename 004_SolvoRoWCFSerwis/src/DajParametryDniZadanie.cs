using System;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis
{
    [DataContract]
    public class DajParametryDniZadanie : Zadanie
    {
        /// <summary>
        /// Parametr używany do podawania zakresu dni
        /// </summary>
        [DataMember]
        public DateTime OkresOd { get; set; } = DateTime.Today;

        /// <summary>
        /// Parametr używany do podawania zakresu dni
        /// </summary>
        [DataMember]
        public DateTime OkresDo { get; set; } = DateTime.Today;

        /// <summary>
        /// Jeżeli ustawiony na <see langword="true"/>, oznacza, że funkcja WCF ma pobierać obecność za wszystkich podległych pracowników.
        /// </summary>
        [DataMember]
        public bool CzyWszyscyPodlegli { get; set; } = false;

        /// <summary>
        /// Jeżeli ustawiony na <see langword="true"/>, oznacza, że funkcja WCF ma pobierać obecność za wszystkich zwolnionych pracowników.
        /// </summary>
        [DataMember]
        public bool CzyZwolnieni { get; set; } = false;

        /// <summary>
        /// Jeżeli ustawiony na <see langword="true"/>, oznacza, że funkcja WCF ma pobierać obecność za wszystkich pracowników zalogowanego użytkownika
        /// </summary>
        [DataMember]
        public bool CzyTylkoDlaZalogowanegoUzytkownika { get; set; } = false;

        /// <summary>
        /// Liczby całkowite jednoznacznie kwalifikujące listę numerów pracowników (kolekcję)
        /// </summary>
        [DataMember]
        public int[] NumeryPracownikow { get; set; } = new int[] { };
    }
}
