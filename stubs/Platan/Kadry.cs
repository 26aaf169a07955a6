// Stand-in for the outside library whose namespaces start with Platan, written from its callers in
// this project (004 ParametryDniRozszerzenia.cs, Integracja/PrzetwarzanieKartAllalix.cs): persons,
// employment contracts read from K_K1 rows and absences read from K_NIEOBEC rows (db/komax.sql).
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Platan.PlatanSystem.Kadry
{
    public sealed class Pracownik
    {
        public Guid Gid { get; set; }

        public string Imie { get; set; } = string.Empty;

        public string Nazwisko { get; set; } = string.Empty;

        public decimal Nrewid { get; set; }
    }

    public sealed class Pracownicy : List<Pracownik>
    { }
}

namespace Platan.PlatanSystem.Kadry.RejestrUmowOPrace
{
    /// <summary>An employment contract, read from one K_K1 row.</summary>
    public sealed class UmowaOPrace
    {
        public UmowaOPrace(SqlDataReader pCzytelnik)
        {
            NumerEwidencyjny = Pole.Calkowita(pCzytelnik["NREWID"]);
            DataOd = Pole.Data(pCzytelnik["DU"]) ?? DateTime.MinValue;
            DataDo = Pole.Data(pCzytelnik["DR"]);
            CharakterPracyKod = Pole.Tekst(pCzytelnik["ZN"]);
            Etat = Pole.Dziesietna(pCzytelnik["ETAT"]);
            Kalendarz = Pole.Tekst(pCzytelnik["KALENDARZ"]);
            WymiarGodzinowyDniaUrlopu = TimeSpan.FromMinutes(Pole.Calkowita(pCzytelnik["WYMIARDNIA"]));
        }

        public int NumerEwidencyjny { get; }

        /// <summary>DU, the first day of the contract.</summary>
        public DateTime DataOd { get; }

        /// <summary>DR, the last day of the contract; null when open ended (DR = '').</summary>
        public DateTime? DataDo { get; }

        /// <summary>ZN, the work character code ('U' office, ...).</summary>
        public string CharakterPracyKod { get; }

        public decimal Etat { get; }

        /// <summary>The symbol of the shared calendar (K_DNI.NUMER under NREWID 0) the contract follows.</summary>
        public string Kalendarz { get; }

        /// <summary>The hours of one leave day under this contract (K_K1.WYMIARDNIA, minutes).</summary>
        public TimeSpan WymiarGodzinowyDniaUrlopu { get; }
    }

    public sealed class UmowyOPrace : List<UmowaOPrace>
    {
        /// <summary>The employee's contract valid on the day (DU &lt;= day &lt;= DR, or DR open); null if none.</summary>
        public UmowaOPrace this[int pNumerEwidencyjny, DateTime pDzien] =>
            this.FirstOrDefault(u => u.NumerEwidencyjny == pNumerEwidencyjny && u.DataOd <= pDzien.Date && (u.DataDo == null || u.DataDo >= pDzien.Date));
    }
}

namespace Platan.PlatanSystem.Kadry.Nieobecnosci
{
    /// <summary>An absence, read from one K_NIEOBEC row.</summary>
    public sealed class Nieobecnosc
    {
        public Nieobecnosc(SqlDataReader pCzytelnik)
        {
            NumerEwidencyjny = Pole.Calkowita(pCzytelnik["NREWID"]);
            DataOd = Pole.Data(pCzytelnik["DATAOD"]) ?? DateTime.MinValue;
            // An open end (DATADO = '') lasts to the end of time.
            DataDo = Pole.Data(pCzytelnik["DATADO"]) ?? DateTime.MaxValue.Date;
            NieobecnoscKod = Pole.Tekst(pCzytelnik["KODNIE"]);
            IloscGodzinIMinutZatrudnienia = TimeSpan.FromMinutes(Pole.Calkowita(pCzytelnik["MINUTY"]));
        }

        public int NumerEwidencyjny { get; }

        public DateTime DataOd { get; }

        public DateTime DataDo { get; }

        /// <summary>KODNIE, the absence code (code list 51 of K_BKODY).</summary>
        public string NieobecnoscKod { get; }

        public string NieobecnoscKodOpis { get; set; } = string.Empty;

        /// <summary>The hours of a partial absence (K_NIEOBEC.MINUTY, minutes); zero for a whole-day absence.</summary>
        public TimeSpan IloscGodzinIMinutZatrudnienia { get; }

        public override string ToString() => $"{NieobecnoscKod} {NieobecnoscKodOpis} ({DataOd:yyyy.MM.dd} - {DataDo:yyyy.MM.dd})";
    }

    public sealed class Nieobecnosci : List<Nieobecnosc>
    { }
}
