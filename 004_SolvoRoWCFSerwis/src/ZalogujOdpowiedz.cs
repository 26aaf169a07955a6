/*
 * Login response carrying the session Guid, the service parameters, the user and a culture string.
 * The constructors fill these directly, and Kultura is the one value guarded against null on every
 * path. GidSesji defaults to Guid.Empty, while ParametryUslugi and Uzytkownik may stay null.
 */
using System;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis
{
    public sealed class ZalogujOdpowiedz : Odpowiedz
    {
        /// <summary>
        /// Leaves GidSesji as Guid.Empty, Kultura as an empty string, and the two object members
        /// null.
        /// </summary>
        public ZalogujOdpowiedz() { }

        /// <summary>
        /// Kultura keeps its empty default in this overload.
        /// </summary>
        public ZalogujOdpowiedz(Guid pGidSesji, ParametryUslugi pParametryUslugi, Uzytkownik pPracownik)
        {
            _gidSesji = pGidSesji;
            _parametryUslugi = pParametryUslugi;
            _uzytkownik = pPracownik;
        }

        public ZalogujOdpowiedz(Guid pGidSesji, ParametryUslugi pParametryUslugi, Uzytkownik pPracownik, String pKultura)
        {
            _gidSesji = pGidSesji;
            // A null culture is stored as an empty string, matching what the Kultura setter does.
            _kultura = pKultura ?? String.Empty;
            _parametryUslugi = pParametryUslugi;
            _uzytkownik = pPracownik;
        }

        #region pola_prywatne

        private ParametryUslugi _parametryUslugi;
        private Guid _gidSesji = Guid.Empty;
        private Uzytkownik _uzytkownik = null;
        private String _kultura = String.Empty;

        #endregion pola_prywatne

        #region właściwości

        [DataMember]
        public Guid GidSesji
        {
            get
            {
                return _gidSesji;
            }

            set
            {
                _gidSesji = value;
            }
        }

        [DataMember]
        public String Kultura
        {
            get
            {
                // The getter checks for null as well, for a field left null when field
                // initializers are skipped.
                return _kultura ?? String.Empty;
            }

            set
            {
                _kultura = value ?? String.Empty;
            }
        }

        [DataMember]
        public ParametryUslugi ParametryUslugi
        {
            get
            {
                // No null guard: this returns null when no parameters were given.
                return _parametryUslugi;
            }

            set
            {
                _parametryUslugi = value;
            }
        }

        [DataMember]
        public Uzytkownik Uzytkownik
        {
            get
            {
                return _uzytkownik;
            }

            set
            {
                _uzytkownik = value;
            }
        }

        #endregion właściwości
    }
}
