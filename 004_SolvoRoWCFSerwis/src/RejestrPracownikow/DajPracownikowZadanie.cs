/*
 * Request contract holding filter options: two flags, an optional day, and an acceptance period.
 * The period bounds pass through the MSSQL() extension in both the setter and the getter, so a
 * value read back is the MSSQL() form of whatever was stored.
 */
using System;
using System.Runtime.Serialization;

using SolvoRo.Fundament;

namespace SolvoRo.WCF.Serwis.RejestrPracownikow
{
    [DataContract]
    public sealed class DajPracownikowZadanie : Zadanie
    {
        private Boolean _czyTylkoZNieZaakceptowanymiDniami;
        private Boolean _czyUwzgledniacZwolnionych;
        /// <summary>
        /// Null means no specific day was given.
        /// </summary>
        private DateTime? _dzien;
        private DateTime _okresAkceptacjiDo;
        private DateTime _okresAkceptacjiOd;

        /// <summary>
        /// Defaults: both flags off, no day, and a period running from the MSSQL() form of
        /// DateTime.MinValue to that of DateTime.MaxValue. A deserializer that does not run
        /// constructors skips these, so a bound missing from the message stays default(DateTime).
        /// </summary>
        public DajPracownikowZadanie()
        {
            _czyTylkoZNieZaakceptowanymiDniami = false;
            _czyUwzgledniacZwolnionych = false;
            _dzien = null;
            _okresAkceptacjiDo = DateTime.MaxValue.MSSQL();
            _okresAkceptacjiOd = DateTime.MinValue.MSSQL();
        }

        [DataMember]
        public Boolean CzyTylkoZNieZaakceptowanymiDniami
        {
            get
            {
                return _czyTylkoZNieZaakceptowanymiDniami;
            }

            set
            {
                _czyTylkoZNieZaakceptowanymiDniami = value;
            }
        }

        [DataMember]
        public Boolean CzyUwzgledniacZwolnionych
        {
            get
            {
                return _czyUwzgledniacZwolnionych;
            }

            set
            {
                _czyUwzgledniacZwolnionych = value;
            }
        }

        [DataMember]
        public DateTime? Dzien
        {
            get
            {
                return _dzien;
            }

            set
            {
                _dzien = value;
            }
        }

        [DataMember]
        public DateTime OkresAkceptacjiDo
        {
            get
            {
                // With the field left at default(DateTime), this returns
                // DateTime.MinValue.MSSQL(), not the MaxValue-based default the constructor sets.
                return _okresAkceptacjiDo.MSSQL();
            }

            set
            {
                _okresAkceptacjiDo = value.MSSQL();
            }
        }

        [DataMember]
        public DateTime OkresAkceptacjiOd
        {
            get
            {
                return _okresAkceptacjiOd.MSSQL();
            }

            set
            {
                _okresAkceptacjiOd = value.MSSQL();
            }
        }
    }
}
