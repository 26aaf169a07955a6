// Stand-in for the outside library whose namespaces start with Platan, written from its callers in
// this project (004 ParametryDniRozszerzenia.cs, Integracja/PrzetwarzanieKartAllalix.cs): calendars
// and schedules of one month, read from K_DNI rows (db/komax.sql). A row under NREWID 0 is the shared
// calendar named NUMER; a row with NUMER '*' is that employee's own schedule. GODZINY, GODZINYOD and
// GODZINYDO hold one 4-character 'hhmm' block per day of the month OKRES ('yyyyMM'): the planned
// hours and the planned start and end; a blank block or "-1" means none.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Platan.PlatanSystem.Kadry;

namespace Platan.PlatanSystem.RejestrCzasuPracy
{
    public sealed class ParametryWyboruKalendarzaHarmonogramu
    {
        public bool CzyWidokUproszczony { get; set; }
    }

    /// <summary>One day of a calendar or schedule.</summary>
    public sealed class DzienKalendarzaHarmonogramu
    {
        public DateTime Dzien { get; set; }

        public TimeSpan? PlanowanaPracaGodzin { get; set; }

        public TimeSpan? PlanowanaPracaOdGodziny { get; set; }

        public TimeSpan? PlanowanaPracaDoGodziny { get; set; }
    }

    public sealed class DniKalendarzaHarmonogramu : Collection<DzienKalendarzaHarmonogramu>
    {
        public DzienKalendarzaHarmonogramu this[DateTime pDzien] => this.FirstOrDefault(d => d.Dzien == pDzien.Date);
    }

    /// <summary>A calendar or schedule of one month, read from one K_DNI row.</summary>
    public sealed class KalendarzHarmonogram
    {
        public KalendarzHarmonogram(SqlDataReader pCzytelnik, Pracownik pPracownik, ParametryWyboruKalendarzaHarmonogramu pParametry)
        {
            // The person and the view options change nothing here: every row is read in full.
            NumerEwidencyjny = Pole.Calkowita(pCzytelnik["NREWID"]);
            Symbol = Pole.Tekst(pCzytelnik["NUMER"]);
            MiesiacOd = DateTime.ParseExact(Pole.Tekst(pCzytelnik["OKRES"]), "yyyyMM", System.Globalization.CultureInfo.InvariantCulture);
            MiesiacDo = MiesiacOd.AddMonths(1).AddDays(-1);

            string godziny = Pole.Bloki(pCzytelnik["GODZINY"]);
            string od = Pole.Bloki(pCzytelnik["GODZINYOD"]);
            string @do = Pole.Bloki(pCzytelnik["GODZINYDO"]);

            for (int numerDnia = 1; numerDnia <= MiesiacDo.Day; numerDnia++)
                Dni.Add(new DzienKalendarzaHarmonogramu
                {
                    Dzien = MiesiacOd.AddDays(numerDnia - 1),
                    PlanowanaPracaGodzin = Pole.Godzina(godziny, numerDnia),
                    PlanowanaPracaOdGodziny = Pole.Godzina(od, numerDnia),
                    PlanowanaPracaDoGodziny = Pole.Godzina(@do, numerDnia)
                });
        }

        /// <summary>NREWID; 0 for a shared calendar.</summary>
        public int NumerEwidencyjny { get; }

        /// <summary>NUMER: '*' for an employee's own schedule, else the calendar's symbol.</summary>
        public string Symbol { get; }

        public DateTime MiesiacOd { get; }

        public DateTime MiesiacDo { get; }

        public DniKalendarzaHarmonogramu Dni { get; } = new DniKalendarzaHarmonogramu();

        public DzienKalendarzaHarmonogramu this[DateTime pDzien] => Dni[pDzien];
    }

    public sealed class KalendarzeHarmonogramy : List<KalendarzHarmonogram>
    { }

    public static class InformatorKalendarzyHarmonogramow
    {
        /// <summary>The employee's own schedule (NUMER '*') of the day's month; null if none.</summary>
        public static Task<KalendarzHarmonogram> DajHarmonogramDlaPracownikaWDniuAsync(SqlConnection pPolaczenie, int pNrewid, DateTime pDzien) =>
            DajAsync(pPolaczenie, pNrewid, "*", pDzien);

        /// <summary>The shared calendar pKalendarz (under NREWID 0) of the day's month; null if none.</summary>
        public static Task<KalendarzHarmonogram> DajKalendarzDlaPracownikaWDniuAsync(SqlConnection pPolaczenie, int pNrewid, DateTime pDzien, string pKalendarz) =>
            DajAsync(pPolaczenie, 0, pKalendarz ?? string.Empty, pDzien);

        private static async Task<KalendarzHarmonogram> DajAsync(SqlConnection pPolaczenie, int pNrewid, string pNumer, DateTime pDzien)
        {
            using (var polecenie = new SqlCommand("SELECT * FROM K_DNI WHERE NREWID = @NREWID AND NUMER = @NUMER AND OKRES = @OKRES", pPolaczenie))
            {
                polecenie.Parameters.AddWithValue("NREWID", pNrewid);
                polecenie.Parameters.AddWithValue("NUMER", pNumer);
                polecenie.Parameters.AddWithValue("OKRES", pDzien.ToString("yyyyMM"));

                using (var czytelnik = await polecenie.ExecuteReaderAsync())
                    return await czytelnik.ReadAsync()
                        ? new KalendarzHarmonogram(czytelnik, new Pracownik { Nrewid = pNrewid }, new ParametryWyboruKalendarzaHarmonogramu())
                        : null;
            }
        }
    }
}
