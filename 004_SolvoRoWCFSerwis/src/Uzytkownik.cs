/*
 * Holds one user exchanged over WCF: identity (Gid, first and last name, a single number), a role,
 * two permission flags, and lists of units, positions, payers, numbers and subordinates. Only the
 * properties marked DataMember are serialized, so the list properties do not cross the wire and
 * come back empty on the receiving side. Setters normalise input: names are trimmed and a null
 * list becomes an empty one. Clone and Klonuj produce a copy whose two subordinate lists are
 * independent. A static property builds a fresh administrator user for automatic acceptance.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis
{
    /// <summary>
    /// Serialization is opt-in here: members without DataMember, including every Collection
    /// property, are left out.
    /// </summary>
    [DataContract()]
    public sealed class Uzytkownik : ICloneable
    {
        /// <summary>
        /// These initializers run only for instances created with new; a fresh user has no flags
        /// set, an empty Guid, number 0 and the Pracownik role.
        /// </summary>
        private Boolean _czyPrzetwarzaZgloszeniaSerwisowe = false;
        private Boolean _czyUprawnieniaDoWszystkichPracownikow = false;
        private Guid _gid = Guid.Empty;
        private String _imie = String.Empty;
        private Collection<String> _komorki = new Collection<String>();
        private String _nazwisko = String.Empty;
        private Collection<Int32> _numeryEwidencyjne = new Collection<Int32>();
        private Int32 _numerEwidencyjny = 0;
        private Collection<String> _piony = new Collection<String>();
        private Collection<String> _platnicy = new Collection<String>();
        private Collection<Guid> _podlegliIdentyfikatory = new Collection<Guid>();
        private Collection<Int32> _podlegliNumeryEwidencyjne = new Collection<Int32>();
        private RoleUzytkownika _role = RoleUzytkownika.Pracownik;
        private Collection<String> _stanowiska = new Collection<String>();

        /// <summary>
        /// The public parameterless constructor runs the field initializers, so a user created in
        /// code starts with non-null lists.
        /// </summary>
        public Uzytkownik()
        {
        }
        public Object Clone()
        {
            // MemberwiseClone copies references, so the copy shares Komorki, NumeryEwidencyjne,
            // Piony, Platnicy and Stanowiska with the original; only the two subordinate lists
            // below get their own storage. They are read through their properties, which also
            // serve a deserialized user, whose lists start out null.
            Uzytkownik kopia = this.MemberwiseClone() as Uzytkownik;
            kopia._podlegliIdentyfikatory = new Collection<Guid>();
            foreach (Guid pi in this.PodlegliIdentyfikatory)
                kopia._podlegliIdentyfikatory.Add(pi);
            kopia._podlegliNumeryEwidencyjne = new Collection<Int32>();
            foreach (Int32 pne in this.PodlegliNumeryEwidencyjne)
                kopia._podlegliNumeryEwidencyjne.Add(pne);
            return kopia;
        }
        /// <summary>
        /// Each read builds a new instance. Changing the returned user never affects later reads,
        /// and two reads are different objects that share only the fixed Gid and values.
        /// </summary>
        public static Uzytkownik UzytkownikAutomatycznejAkceptacji
        {
            get
            {
                Uzytkownik u = new Uzytkownik();
                u.CzyPrzetwarzaZgloszeniaSerwisowe = true;
                u.CzyUprawnieniaDoWszystkichPracownikow = true;
                u.Gid = new Guid("f0747970-d4eb-4057-b5ae-512ac195b3bd");
                u.Imie = "Automatyczny";
                u.Nazwisko = "Akceptator";
                // Zero equals the field default, so this line only makes the value explicit.
                u.NumerEwidencyjny = 0;
                u.Rola = RoleUzytkownika.Administrator;
                return u;
            }
        }
        /// <summary>
        /// Typed wrapper over Clone with the same sharing rules; the cast cannot fail because
        /// MemberwiseClone returns a Uzytkownik.
        /// </summary>
        public Uzytkownik Klonuj()
        {
            return this.Clone() as Uzytkownik;
        }

        [DataMember()]
        public Boolean CzyUprawnieniaDoWszystkichPracownikow
        {
            get { return this._czyUprawnieniaDoWszystkichPracownikow; }
            set { this._czyUprawnieniaDoWszystkichPracownikow = value; }
        }
        [DataMember()]
        public Boolean CzyPrzetwarzaZgloszeniaSerwisowe
        {
            get { return this._czyPrzetwarzaZgloszeniaSerwisowe; }
            set { this._czyPrzetwarzaZgloszeniaSerwisowe = value; }
        }
        [DataMember()]
        public Guid Gid
        {
            get { return this._gid; }
            set { this._gid = value; }
        }
        [DataMember()]
        public String Imie
        {
            get { return this._imie; }
            // Null becomes String.Empty, and surrounding spaces are removed, so "  abc " is stored
            // as "abc". Because DataMember is on the property, deserialized names pass through
            // this setter too.
            set { this._imie = (value ?? String.Empty).Trim(); }
        }
        public Collection<String> Komorki
        {
            // The getter never returns null. Assigning a list stores the caller's instance rather
            // than a copy, so the caller's later changes to it show up here.
            get { return this._komorki ?? (this._komorki = new Collection<String>()); }
            set { this._komorki = value == null ? new Collection<String>() : value; }
        }
        [DataMember()]
        public String Nazwisko
        {
            get { return this._nazwisko; }
            set { this._nazwisko = (value ?? String.Empty).Trim(); }
        }
        [DataMember()]
        public Int32 NumerEwidencyjny
        {
            get { return this._numerEwidencyjny; }
            set { this._numerEwidencyjny = value; }
        }
        /// <summary>
        /// This list is separate from NumerEwidencyjny, and only that single number is serialized.
        /// </summary>
        public Collection<Int32> NumeryEwidencyjne
        {
            get { return this._numeryEwidencyjne ?? (this._numeryEwidencyjne = new Collection<Int32>()); }
            set { this._numeryEwidencyjne = value == null ? new Collection<Int32>() : value; }
        }
        public Collection<String> Piony
        {
            get { return this._piony ?? (this._piony = new Collection<String>()); }
            set { this._piony = value == null ? new Collection<String>() : value; }
        }
        public Collection<String> Platnicy
        {
            get { return this._platnicy ?? (this._platnicy = new Collection<String>()); }
            set { this._platnicy = value == null ? new Collection<String>() : value; }
        }
        /// <summary>
        /// This list and PodlegliNumeryEwidencyjne are the only lists that Clone gives fresh
        /// storage.
        /// </summary>
        public Collection<Guid> PodlegliIdentyfikatory
        {
            get { return this._podlegliIdentyfikatory ?? (this._podlegliIdentyfikatory = new Collection<Guid>()); }
            set { this._podlegliIdentyfikatory = value == null ? new Collection<Guid>() : value; }
        }
        public Collection<Int32> PodlegliNumeryEwidencyjne
        {
            get { return this._podlegliNumeryEwidencyjne ?? (this._podlegliNumeryEwidencyjne = new Collection<Int32>()); }
            set { this._podlegliNumeryEwidencyjne = value == null ? new Collection<Int32>() : value; }
        }
        [DataMember()]
        public RoleUzytkownika Rola
        {
            // The backing field is _role; a user created in code reads Pracownik until it is set.
            get { return this._role; }
            set { this._role = value; }
        }
        public Collection<String> Stanowiska
        {
            get { return this._stanowiska ?? (this._stanowiska = new Collection<String>()); }
            set { this._stanowiska = value == null ? new Collection<String>() : value; }
        }
    }
}
