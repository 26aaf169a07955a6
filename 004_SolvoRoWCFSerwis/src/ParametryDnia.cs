/*
 * Describes one employee's day as a WCF data contract: schedule hours and times, flags for
 * contract, absence, holiday and acceptance, and personal details. Copies are made by memberwise
 * cloning.
 */
using SolvoRo.Fundament;
using System;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis
{
    [DataContract]
    public class ParametryDnia : IParametryDnia, IKlonowalny<ParametryDnia>
    {
        #region Atrybuty
        #endregion

        #region Metody publiczne

        /// <summary>
        /// MemberwiseClone makes a shallow copy. Every property is a value type, a nullable value
        /// type or a string, so the copy shares nothing mutable with the source.
        /// </summary>
        public object Clone() => MemberwiseClone();

        public ParametryDnia Klonuj() => (ParametryDnia) Clone();
        #endregion

        #region Właściwości

        /// <summary>
        /// Jeżeli ustawione na <see langword="true"/>, oznacza, że na tym dniu będą rejestrowane czynności na wyszczególnione projekty
        /// </summary>
        [DataMember]
        public bool CzyPracaNaProjektach { get; set; }

        /// <summary>
        /// The initial values here are set only when an object is created with new.
        /// DataContractSerializer skips constructors, so members missing from a message stay false,
        /// zero or null.
        /// </summary>
        [DataMember]
        public virtual bool CzyNieobecnosc { get; set; } = false;

        [DataMember]
        public virtual bool CzyUmowa { get; set; } = false;

        [DataMember]
        public virtual bool CzySwieto { get; set; } = false;

        [DataMember]
        public bool CzyZaakceptowany { get; set; } = false;

        [DataMember]
        public virtual bool CzyZaktualizowanoParametryDnia { get; set; } = false;

        /// <summary>
        /// DateTime.Today is read when the object is created, giving the local date at midnight at
        /// that moment.
        /// </summary>
        [DataMember]
        public virtual DateTime Dzien { get; set; } = DateTime.Today;

        /// <summary>
        /// A new instance starts with Etat at 1.0.
        /// </summary>
        [DataMember]
        public virtual decimal Etat { get; set; } = 1.0M;

        [DataMember]
        public virtual TimeSpan GodzinGrafiku { get; set; } = TimeSpan.Zero;

        private TimeSpan? _godzinaOd = null;

        [DataMember]
        public virtual TimeSpan? GodzinaOdGrafiku { get => _godzinaOd; set => _godzinaOd = value; }

        private TimeSpan? _godzinaDo = null;

        [DataMember]
        public virtual TimeSpan? GodzinaDoGrafiku { get => _godzinaDo; set => _godzinaDo = value; }

        [DataMember]
        public virtual int IloscZarejestrowanychCzynnosci { get; set; } = 0;

        [DataMember]
        public virtual string Imie { get; set; } = String.Empty;

        [DataMember]
        public virtual string Kalendarz { get; set; } = String.Empty;

        [DataMember]
        public virtual string Nazwisko { get; set; } = String.Empty;

        [DataMember]
        public virtual int NumerEwidencyjny { get; set; } = 0;

        [DataMember]
        public virtual string OpisDnia { get; set; } = String.Empty;

        [DataMember]
        public virtual string NieobecnoscKod { get; set; } = String.Empty;

        [DataMember]
        public virtual string NieobecnoscOpis { get; set; } = String.Empty;

        /// <summary>
        /// Nazwa charakteru pracy
        /// </summary>
        [DataMember]
        public string CharakterPracy { get; set; }

        #endregion
    }
}
