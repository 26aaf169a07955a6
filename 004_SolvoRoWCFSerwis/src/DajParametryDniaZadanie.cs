using System;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis
{
    [DataContract]
    public class DajParametryDniaZadanie : Zadanie
    {
        /// <summary>
        /// Null means the range start was not given; Dzien then stands alone.
        /// </summary>
        private DateTime? _okresOd = null;

        /// <summary>
        /// Parametr używany do podawania okresu od dnia podanego w <see cref="Dzien"/>
        /// </summary>
        [DataMember]
        public DateTime? OkresOd { get => _okresOd; set => _okresOd = value; }

        private DateTime? _okresDo = null;

        /// <summary>
        /// Parametr używany do podawania okresu do dnia <see cref="Dzien"/>
        /// </summary>
        [DataMember]
        public DateTime? OkresDo { get => _okresDo; set => _okresDo = value; }

        /// <summary>
        /// Dzień, dla którego pobierane są parametry
        /// </summary>
        [DataMember]
        public DateTime Dzien { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Numer pracownika, dla którego pobierane są parametry dnia
        /// </summary>
        [DataMember]
        public int NumerPracownika { get; set; } = 0;

        /// <summary>
        /// Liczba całkowita jednoznacznie kwalifikująca listę numerów pracowników (kolekcję)
        /// </summary>
        [DataMember]
        public int[] NumeryPracownikow { get; set; } = null;
    }
}
