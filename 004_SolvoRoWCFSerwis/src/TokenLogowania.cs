/*
 * Login data passed over the wire: a session Guid plus user, password, card, culture and
 * application strings. Each string setter turns null into an empty string and trims surrounding
 * whitespace, so values set through the properties are never null or padded. The Guid is stored as
 * given.
 */
using System;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis
{
    /// <summary>
    /// As a struct, default(TokenLogowania) has every string field null and GidSesji equal to
    /// Guid.Empty; only the setters normalize.
    /// </summary>
    [DataContract]
    public struct TokenLogowania
    {
        #region pola_prywatne

        private Guid _gidSesji;
        private String _haslo;
        private String _karta;
        private String _kultura;
        private String _kulturaUI;
        private String _uzytkownik;
        private String _uzytkownikDomenowy;
        private String _aplikacja;

        #endregion pola_prywatne

        #region właściwości

        [DataMember]
        public Guid GidSesji
        {
            get
            {
                // No normalization here: Guid.Empty stays Guid.Empty.
                return _gidSesji;
            }
            set
            {
                _gidSesji = value;
            }
        }

        [DataMember]
        public String Haslo
        {
            get
            {
                return _haslo;
            }
            set
            {
                // The password is trimmed like the other fields, e.g. "  abc " becomes "abc", so
                // leading or trailing spaces in it are dropped.
                _haslo = (value ?? String.Empty).Trim();
            }
        }

        [DataMember]
        public String Karta
        {
            get
            {
                return _karta;
            }
            set
            {
                // null becomes "" and " 0042 " becomes "0042"; inner spaces are kept.
                _karta = (value ?? String.Empty).Trim();
            }
        }

        [DataMember]
        public String Uzytkownik
        {
            get
            {
                return _uzytkownik;
            }
            set
            {
                _uzytkownik = (value ?? String.Empty).Trim();
            }
        }

        [DataMember]
        public String UzytkownikDomenowy
        {
            get
            {
                return _uzytkownikDomenowy;
            }
            set
            {
                _uzytkownikDomenowy = (value ?? String.Empty).Trim();
            }
        }

        [DataMember]
        public String Kultura
        {
            get
            {
                return _kultura;
            }

            set
            {
                _kultura = (value ?? String.Empty).Trim();
            }
        }

        [DataMember]
        public String KulturaUI
        {
            get
            {
                return _kulturaUI;
            }

            set
            {
                _kulturaUI = (value ?? String.Empty).Trim();
            }
        }

        [DataMember]
        public String Aplikacja
        {
            get
            {
                return _aplikacja;
            }

            set
            {
                _aplikacja = (value ?? String.Empty).Trim();
            }
        }

        #endregion właściwości
    }
}
