/*
 * Integration tests that run the day import and the automatic acceptance against real SQL
 * databases and check the rows they leave behind. Each test gets fresh data from the constructor,
 * drives the processor through Wykonaj, logs the results with Pokaz, and then reads
 * K_RCP2016_ODBICIA and K_ERCP back through Czytaj. The acceptance tests import first, because
 * acceptance works on the rows that the import writes.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SolvoRo.WCF.Serwis;
using SolvoRo.WCF.Serwis.Integracja;
using SolvoRo.WindowsForms.Fundament;
using Xunit;
using Xunit.Abstractions;

namespace SolvoRo.Tests
{
    /// <summary>
    /// The day processing of 003's "Przetwarzaj odbicia dnia" through PrzetwarzanieKartAllalix on the
    /// SQL stand-in: the DormaKaba import (raw punches K_ODBICIA_ZEGARA paired by the Platan stand-in)
    /// and the automatic acceptance. Office workers 950, 951 (punches), 952 (punches, absent) and
    /// 953 (arrival only) on Tuesday 2032-06-15, each with an own schedule 08:00-16:00 (8 h). It opens
    /// a progress window (OPasekPostepu) even in silent mode, so it needs a display (tests/run.sh
    /// uses xvfb-run).
    /// </summary>
    public class PrzetwarzanieKartTests
    {
        private static readonly DateTime Dzien = new DateTime(2032, 6, 15);
        private static readonly int[] Nrewidy = { 950, 951, 952, 953 };
        private readonly ITestOutputHelper _wyjscie;

        /// <summary>
        /// xUnit creates a new instance for each test, so this setup runs before every test. The
        /// data is scoped to the four test persons, plus one project row and two code rows, so
        /// tests do not depend on each other's leftovers.
        /// </summary>
        public PrzetwarzanieKartTests(ITestOutputHelper pWyjscie)
        {
            _wyjscie = pWyjscie;
            foreach (var nrewid in Nrewidy)
            {
                // Rows are cleared table by table before the person is added again. This keeps
                // reruns, and the second import in the first test, from piling onto earlier data.
                foreach (var tabela in new[] { "K_RCP2016_ODBICIA", "K_ERCP", "K_DNI", "K_ODBICIA_ZEGARA", "K_NIEOBEC", "K_HARMONOGRAMY" })
                    Baza.Wykonaj(Baza.Komax, $"DELETE FROM {tabela} WHERE NREWID = @N", "N", nrewid);
                Usluga.DodajPracownika(nrewid, "KARTA" + nrewid, RoleUzytkownika.Pracownik, "B95", "Osoba", "Numer" + nrewid);
                // GODZINY, GODZINYOD and GODZINYDO hold one four-character block per day of the
                // month. For day 15, (15-1)*4 = 56 spaces pad the string so that "0800" and "1600"
                // land in the fifteenth block.
                string bloki = new string(' ', (Dzien.Day - 1) * 4);
                Baza.Wykonaj(Baza.Komax, "INSERT INTO K_DNI (NREWID, NUMER, OKRES, GODZINY, GODZINYOD, GODZINYDO) VALUES (@N, '*', @O, @G, @OD, @DO)",
                    "N", nrewid, "O", Dzien.ToString("yyyyMM"), "G", bloki + "0800", "OD", bloki + "0800", "DO", bloki + "1600");
            }
            // The project and code rows are deleted and inserted again so the insert cannot hit an
            // existing key. Their values reappear as 129021/112/B95 in the expected activity rows.
            Baza.Wykonaj(Baza.Globe, "DELETE FROM PROJEKTY WHERE PROJEKT = '129021'");
            Baza.Wykonaj(Baza.Globe, "INSERT INTO PROJEKTY (PROJEKT, OPIS) VALUES ('129021', 'Praca biurowa')");
            Baza.Wykonaj(Baza.Komax, "DELETE FROM K_BKODY WHERE (KODNUM = 138 AND KODSYMB = '112') OR (KODNUM = 140 AND KODSYMB = 'B95')");
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_BKODY (KODNUM, KODSYMB, TRESC) VALUES (138, '112', 'Praca biurowa')");
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_BKODY (KODNUM, KODSYMB, TRESC) VALUES (140, 'B95', 'Biuro')");
            // Direction 1 is an arrival and 2 is an exit. 950 leaves early, 951 leaves late, 952
            // has full punches but is absent, and 953 has no exit.
            Odbij(950, "07:43", 1); Odbij(950, "15:20", 2);
            Odbij(951, "07:52", 1); Odbij(951, "16:10", 2);
            Odbij(952, "07:50", 1); Odbij(952, "16:00", 2);
            Odbij(953, "07:55", 1);
            // The absence covers only this one day, because DATAOD equals DATADO. It is what makes
            // the import skip 952 with a warning.
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_NIEOBEC (NREWID, DATAOD, DATADO, KODNIE) VALUES (952, @D, @D, 'UW')", "D", Dzien.ToString("yyyyMMdd"));
        }

        /// <summary>
        /// The punch time is stored as the test day plus the parsed time of day. For example,
        /// "07:43" gives that day at 07:43:00.
        /// </summary>
        private static void Odbij(int pNrewid, string pGodzina, int pKierunek) =>
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_ODBICIA_ZEGARA (NREWID, DATA, KIERUNEK) VALUES (@N, @D, @K)",
                "N", pNrewid, "D", Dzien.Add(TimeSpan.Parse(pGodzina)), "K", pKierunek);

        /// <summary>The person's rows of the day, "RODZAJ GODZINAOD-GODZINADO PROJEKT/CZYNNOSC/MIEJSCE KTO" by RODZAJ.</summary>
        private static List<string> Wiersze(int pNrewid, string pKolumna = "") =>
            Czytaj("SELECT * FROM K_RCP2016_ODBICIA WHERE NREWID = @N ORDER BY RODZAJ DESC", pNrewid,
                r => $"{r["RODZAJ"]} {r["GODZINAOD"]:HH:mm}-{r["GODZINADO"]:HH:mm} {r["PROJEKT"].ToString().Trim()}/{r["CZYNNOSC"].ToString().Trim()}/{r["MIEJSCE"].ToString().Trim()} {r["KTO"]}"
                    + (pKolumna == "" ? "" : $" {r[pKolumna]}"));

        /// <summary>The person's K_ERCP rows, "DZIEN GOD-GDO SUMA CZYNNOSC/MIEJSCE/NRZLEC KTO".</summary>
        private static List<string> WierszeERCP(int pNrewid) =>
            Czytaj("SELECT * FROM K_ERCP WHERE NREWID = @N", pNrewid,
                r => $"{r["DZIEN"]} {r["GOD"]}-{r["GDO"]} {r["SUMA"]} {r["CZYNNOSC"].ToString().Trim()}/{r["MIEJSCE"].ToString().Trim()}/{r["NRZLEC"].ToString().Trim()} {r["KTO"]}");

        private static List<string> Czytaj(string pSql, int pNrewid, Func<SqlDataReader, string> pWiersz)
        {
            var wynik = new List<string>();
            using (var polaczenie = new SqlConnection(Baza.Komax))
            using (var polecenie = new SqlCommand(pSql, polaczenie))
            {
                polecenie.Parameters.AddWithValue("N", pNrewid);
                polaczenie.Open();
                using (var r = polecenie.ExecuteReader())
                    while (r.Read())
                        wynik.Add(pWiersz(r));
            }
            return wynik;
        }

        /// <summary>
        /// Returns the row identifiers, which are used to tell whether a second import replaced the
        /// rows or kept them.
        /// </summary>
        private static List<Guid> Gidy(int pNrewid) =>
            Czytaj("SELECT GID FROM K_RCP2016_ODBICIA WHERE NREWID = @N", pNrewid, r => r["GID"].ToString()).Select(Guid.Parse).ToList();

        /// <summary>
        /// Runs pPraca on the thread pool without a WinForms synchronization context. The progress window
        /// would install one, and Mono's posts its awaits to the thread that made the first control,
        /// which in a test run has no message loop.
        /// </summary>
        private static Komunikaty Wykonaj(Func<Task<Komunikaty>> pPraca)
        {
            // The previous AutoInstall value is saved and restored in finally, so other tests in
            // the same process see the setting unchanged even when the work throws.
            bool autoInstall = WindowsFormsSynchronizationContext.AutoInstall;
            WindowsFormsSynchronizationContext.AutoInstall = false;
            try
            {
                // GetAwaiter().GetResult() blocks until the work finishes and rethrows the
                // original exception instead of an AggregateException.
                return Task.Run(() => { SynchronizationContext.SetSynchronizationContext(null); return pPraca(); }).GetAwaiter().GetResult();
            }
            finally { WindowsFormsSynchronizationContext.AutoInstall = autoInstall; }
        }

        /// <summary>
        /// Writes the messages and every person's rows, including the acceptance column, to the
        /// test output. CRLF in descriptions is flattened so each message stays on one line.
        /// </summary>
        private void Pokaz(string pTytul, Komunikaty pKomunikaty)
        {
            _wyjscie.WriteLine(pTytul);
            foreach (var k in pKomunikaty)
                _wyjscie.WriteLine($"  {k.Rodzaj}: {k.Tytul} | {k.Opis?.Replace("\r\n", " / ")}");
            foreach (var nrewid in Nrewidy)
                _wyjscie.WriteLine($"  {nrewid}: {string.Join("; ", Wiersze(nrewid, "AKCEPRACJAADMINISTRATORA"))} | K_ERCP: {string.Join("; ", WierszeERCP(nrewid))}");
        }

        /// <summary>
        /// Title and description are joined with a space, so StartsWith can match the title and
        /// Contains can match the description.
        /// </summary>
        private static string[] Tytuly(Komunikaty pKomunikaty, RodzajeKomunikatu pRodzaj) =>
            pKomunikaty.Where(k => k.Rodzaj == pRodzaj).Select(k => k.Tytul + " " + k.Opis).ToArray();

        /// <summary>
        /// Points the Komax, Globe and report connection strings at the test databases.
        /// </summary>
        private static ParametryUslugi Parametry()
        {
            var parametry = ParametryUslugi.Domyslne;
            parametry.StringPolaczeniaKomax = Baza.Komax;
            parametry.StringPolaczeniaGlobe = Baza.Globe;
            parametry.StringPolaczeniaRaportow = Baza.Raporty;
            return parametry;
        }

        [Fact]
        public void ImportBuildsArrivalActivityExitAndErcpSkipsTheAbsentAndRecursiveReplaces()
        {
            // Runs the import with the fourth argument false, so earlier rows are not removed. The
            // second import below passes true.
            var komunikaty = Wykonaj(() => new PrzetwarzanieKartAllalix(Baza.Komax).ImportujOdbiciaDormaKabaAsync(Dzien, true, true, false, Nrewidy));
            Pokaz("import", komunikaty);

            // Rows come out ordered by RODZAJ descending: 4 for arrival, 2 for the activity, 1 for
            // exit. The 07:43 arrival is expected at 08:00, the schedule start, while the early
            // 15:20 exit is kept.
            Assert.Equal(new[] { "4 08:00-08:00 //B95 DORKA", "2 08:00-15:20 129021/112/B95 DORKA", "1 15:20-15:20 //B95 DORKA" }, Wiersze(950));
            // The 16:10 exit is expected at 16:00, the schedule end, so 951 gets exactly the 8
            // hours of the schedule.
            Assert.Equal(new[] { "4 08:00-08:00 //B95 DORKA", "2 08:00-16:00 129021/112/B95 DORKA", "1 16:00-16:00 //B95 DORKA" }, Wiersze(951));
            // The sum 07:20 is 08:00 to 15:20. The K_ERCP fields come in a different order:
            // activity, place, then project.
            Assert.Equal(new[] { "20320615 0800-1520 07:20 112/B95/129021 DORKA" }, WierszeERCP(950));
            Assert.Single(WierszeERCP(951));
            Assert.Empty(Wiersze(952));
            Assert.Empty(WierszeERCP(952));
            Assert.Empty(Wiersze(953));
            // Only 950 and 951 succeed. 952 is skipped as absent, and 953 has only an arrival, so
            // it gets no rows.
            Assert.Equal(2, Tytuly(komunikaty, RodzajeKomunikatu.Sukces).Length);
            Assert.Contains(Tytuly(komunikaty, RodzajeKomunikatu.Ostrzezenie), t => t.StartsWith("Pominieto pracownika 952 - Osoba Numer952 w dniu 2032.06.15.") && t.Contains("W tym dniu pracownik jest nieobecny: UW"));

            // The identifiers are taken before the second import so the test can show that it
            // wrote new rows instead of keeping the old ones.
            var przed = Gidy(950);
            var ponownie = Wykonaj(() => new PrzetwarzanieKartAllalix(Baza.Komax).ImportujOdbiciaDormaKabaAsync(Dzien, true, true, true, Nrewidy));
            Pokaz("import, remove earlier", ponownie);

            // After the replacing import the counts stay at three rows and one K_ERCP entry, so
            // nothing is duplicated.
            Assert.Equal(3, Wiersze(950).Count);
            Assert.Empty(Gidy(950).Intersect(przed));
            Assert.Single(WierszeERCP(950));
            Assert.Equal(3, Wiersze(951).Count);
            Assert.Single(WierszeERCP(951));
        }

        [Fact]
        public void AcceptanceAcceptsTheScheduleExactDayAndReportsTheShortOne()
        {
            Wykonaj(() => new PrzetwarzanieKartAllalix(Baza.Komax).ImportujOdbiciaDormaKabaAsync(Dzien, true, true, false, Nrewidy));

            // Acceptance reads the rows written by the import above and checks each person's
            // worked time against the schedule.
            var komunikaty = Wykonaj(() => new PrzetwarzanieKartAllalix(Baza.Komax).AutomatycznieAkceptujOdbiciaAsync(Dzien, Parametry(), true, true, Nrewidy));
            Pokaz("acceptance", komunikaty);

            // Every row of 951 must end in True. Its 8 hours match the 08:00-16:00 schedule.
            Assert.All(Wiersze(951, "AKCEPRACJAADMINISTRATORA"), w => Assert.EndsWith(" True", w));
            Assert.Single(WierszeERCP(951));
            Assert.All(Wiersze(950, "AKCEPRACJAADMINISTRATORA"), w => Assert.EndsWith(" False", w));
            Assert.Contains(Tytuly(komunikaty, RodzajeKomunikatu.Potwierdzenie), t => t.StartsWith("Dzień jest poprawny i może zostać zaakceptowany 951 - Osoba Numer951"));
            // 950 stays unaccepted because its 07:20 falls short of the scheduled 08:00, which the
            // message shows as gr versus o.
            Assert.Contains(Tytuly(komunikaty, RodzajeKomunikatu.Blad), t => t.StartsWith("Niepoprawne odbicia (suma czasu pracy dnia nie zgadza się z grafikiem [gr: 08:00:00 != o: 07:20:00]) 950 - Osoba Numer950"));
            // No message with status zero or below may mention 951, so the accepted person has no
            // error or warning entries.
            Assert.DoesNotContain(komunikaty, k => k.Status <= 0 && k.Opis.Contains("951 - "));
        }

        [Fact]
        public void DayAcceptedByHrCountsAsAlreadyAccepted()
        {
            Wykonaj(() => new PrzetwarzanieKartAllalix(Baza.Komax).ImportujOdbiciaDormaKabaAsync(Dzien, true, true, false, new[] { 950 }));
            // Sets the HR acceptance flag directly on the imported rows, bypassing the processor.
            Baza.Wykonaj(Baza.Komax, "UPDATE K_RCP2016_ODBICIA SET AKCEPTACJAKADR = 1 WHERE NREWID = 950");

            var komunikaty = Wykonaj(() => new PrzetwarzanieKartAllalix(Baza.Komax).AutomatycznieAkceptujOdbiciaAsync(Dzien, Parametry(), true, true, new[] { 950 }));
            Pokaz("acceptance of a day HR accepted", komunikaty);

            Assert.Contains(Tytuly(komunikaty, RodzajeKomunikatu.Potwierdzenie), t => t.StartsWith("Dzień został już zaakceptowany 950 - "));
            // The earlier acceptance test reports 950's 07:20 day as an error, but here no error
            // is expected. A day with HR acceptance is reported as already accepted instead of
            // being checked against the schedule.
            Assert.Empty(Tytuly(komunikaty, RodzajeKomunikatu.Blad));
        }
    }
}
