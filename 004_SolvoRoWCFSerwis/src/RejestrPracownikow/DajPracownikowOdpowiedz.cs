/*
 * Response contract holding a Pracownicy result that is never handed out as null: both accessors
 * replace null with a new Pracownicy.
 */
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrPracownikow
{
    [DataContract]
    public sealed class DajPracownikowOdpowiedz : Odpowiedz
    {
        private Pracownicy _rezultat = new Pracownicy();

        [DataMember]
        public Pracownicy Rezultat
        {
            get
            {
                // The lazy fallback also covers a field left null when deserialization skips the
                // field initializer.
                return _rezultat ?? (_rezultat = new Pracownicy());
            }

            set
            {
                _rezultat = value ?? new Pracownicy();
            }
        }
    }
}
