/*
 * WCF response describing one day: absence and holiday flags, their code and descriptions, and a
 * list of day parameters.
 */
using System;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis
{
    [DataContract]
    public class DajParametryDniaOdpowiedz : Odpowiedz
    {
        /// <summary>
        /// These backing fields start as false or empty strings only for objects made with new. The
        /// data contract serializer does not run initializers, so members missing from a message
        /// stay false or null.
        /// </summary>
        private bool _czyNieobecnosc = false;

        [DataMember]
        public bool CzyNieobecnosc { get => _czyNieobecnosc; set => _czyNieobecnosc = value; }

        private bool _czySwieto = false;

        [DataMember]
        public bool CzySwieto { get => _czySwieto; set => _czySwieto = value; }

        private string _nieobecnoscKod = String.Empty;

        [DataMember]
        public string NieobecnoscKod { get => _nieobecnoscKod; set => _nieobecnoscKod = value; }

        private string _nieobecnoscOpis = String.Empty;

        [DataMember]
        public string NieobecnoscOpis { get => _nieobecnoscOpis; set => _nieobecnoscOpis = value; }

        [DataMember]
        public ParametryDni ParametryDni { get; set; } = new ParametryDni();

        private string _swietoOpis = String.Empty;

        [DataMember]
        public string SwietoOpis { get => _swietoOpis; set => _swietoOpis = value; }
    }
}
