/*
 * Runs the punch-writing service operations against the shared host and checks their results. Each
 * test first seeds employees with Usluga.DodajPracownika and punch rows written straight into
 * Baza.Komax. It then logs in by card for a token and calls one operation through a client from
 * the fixture. The returned result and messages are checked, and so are the stored columns, read
 * back with Pole and Wierszy. xUnit builds a new instance for every test, so the constructor wipes
 * employees 700-799 and re-inserts the reference codes before each one. Days come from
 * DzienRoboczy, so they are working days of the month the tests run in.
 */
using System;
using System.Linq;
using System.ServiceModel;
using SolvoRo.WCF.Serwis;
using SolvoRo.WCF.Serwis.RejestrOdbic;
using SolvoRo.WCF.Serwis.RejestrSwiat;
using SolvoRo.WindowsForms.Fundament;
using Xunit;

namespace SolvoRo.Tests
{
    /// <summary>
    /// The operations that write punches (PrzetwarzajOdbicie, EdytujOdbicie, UsunOdbicie,
    /// KontrolujPrzeliczDzien, AkceptujDzien) through SerwisClient against an opened host.
    /// Employees 700-799; codes P700 (Globe project), C70 (activity 138), M70 (place 140), R700 (drawing).
    /// </summary>
    public class OdbiciaTests : IClassFixture<Usluga>
    {
        /// <summary>
        /// One host and client factory is shared by all tests of the class through IClassFixture.
        /// </summary>
        readonly Usluga _usluga;

        public OdbiciaTests(Usluga pUsluga)
        {
            _usluga = pUsluga;
            // All four tables are cleared for the whole 700-799 range, so rows left by any earlier
            // run or test cannot change counts or day recalculation.
            foreach (var tabela in new[] { "K_RCP2016_ODBICIA", "K_ERCP", "K_NIEOBEC", "K_HARMONOGRAMY" })
                Baza.Wykonaj(Baza.Komax, $"DELETE FROM {tabela} WHERE NREWID >= 700 AND NREWID <= 799");
            // Each reference row is deleted before it is inserted, so repeated runs never
            // duplicate P700, R700, C70 or M70.
            Baza.Wykonaj(Baza.Globe, "DELETE FROM PROJEKTY WHERE PROJEKT = 'P700'");
            Baza.Wykonaj(Baza.Globe, "INSERT INTO PROJEKTY (PROJEKT, OPIS) VALUES (@P, @O)", "P", "P700", "O", "Projekt testowy");
            Baza.Wykonaj(Baza.Raporty, "DELETE FROM RYSUNKI WHERE PROJEKT = 'P700'");
            Baza.Wykonaj(Baza.Raporty, "INSERT INTO RYSUNKI (PROJEKT, RYSUNEK, OPIS) VALUES (@P, @R, @O)", "P", "P700", "R", "R700", "O", "Rysunek testowy");
            Baza.Wykonaj(Baza.Komax, "DELETE FROM K_BKODY WHERE KODSYMB IN ('C70', 'M70')");
            // C70 and M70 are stored under the KODNUM values the class summary names for
            // activities and places.
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_BKODY (KODNUM, KODSYMB, TRESC) VALUES (138, @K, @T)", "K", "C70", "T", "Montaż");
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_BKODY (KODNUM, KODSYMB, TRESC) VALUES (140, @K, @T)", "K", "M70", "T", "Hala");
        }

        /// <summary>The n-th working day (Monday to Friday, not a holiday) of the current month.</summary>
        static DateTime DzienRoboczy(int pKtory)
        {
            var swieta = new Swieta(Baza.Komax);
            // pKtory is decremented only on working days, so it must be at least 1: at 0 or below
            // the counter passes zero and is never met. Example: with the 1st on a Saturday and no
            // holidays, pKtory = 2 skips Saturday and Sunday, Monday brings it to 1, and Tuesday
            // the 3rd is returned. The loop is not bounded by the end of the month.
            for (DateTime d = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1); ; d = d.AddDays(1))
                if (d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday && !swieta.CzyDzienJestSwiateczny(d) && --pKtory == 0)
                    return d;
        }

        /// <summary>
        /// pGid targets an existing row when an edit is sent; without it a new Guid makes a new
        /// punch.
        /// </summary>
        static Odbicie Czynnosc(int pNrewid, DateTime pDzien, DateTime pOd, DateTime pDo, Guid? pGid = null) => new Odbicie
        {
            Gid = pGid ?? Guid.NewGuid(), NumerEwidencyjny = pNrewid, Rodzaj = RodzajeOdbic.Czynnosc, Dzien = pDzien,
            GodzinaOd = pOd, GodzinaDo = pDo, Projekt = "P700", Czynnosc = "C70", Miejsce = "M70", Rysunek = "R700"
        };

        /// <summary>
        /// Arrival and exit punches carry one moment in both GodzinaOd and GodzinaDo; the service
        /// decides the stored times.
        /// </summary>
        static Odbicie Punkt(int pNrewid, DateTime pDzien, RodzajeOdbic pRodzaj, DateTime pGodzina) => new Odbicie
        {
            Gid = Guid.NewGuid(), NumerEwidencyjny = pNrewid, Rodzaj = pRodzaj, Dzien = pDzien, GodzinaOd = pGodzina, GodzinaDo = pGodzina
        };

        /// <summary>Seeds one punch row.</summary>
        static Guid Wiersz(int pNrewid, DateTime pDzien, RodzajeOdbic pRodzaj, DateTime pOd, DateTime pDo)
        {
            Guid gid = Guid.NewGuid();
            bool czynnosc = pRodzaj == RodzajeOdbic.Czynnosc;
            // The row bypasses the service, so no checks or recalculation run and CZASNORMA and
            // the acceptance columns are left to the database. Only activities get project,
            // activity and place codes; other kinds get empty strings. No drawing is written.
            Baza.Wykonaj(Baza.Komax,
                "INSERT INTO K_RCP2016_ODBICIA (GID, NREWID, DZIEN, RODZAJ, GODZINAOD, GODZINADO, PROJEKT, CZYNNOSC, MIEJSCE) VALUES (@G, @N, @D, @R, @OD, @DO, @P, @C, @M)",
                "G", gid, "N", pNrewid, "D", pDzien, "R", (int)pRodzaj, "OD", pOd, "DO", pDo,
                "P", czynnosc ? "P700" : "", "C", czynnosc ? "C70" : "", "M", czynnosc ? "M70" : "");
            return gid;
        }

        /// <summary>
        /// Returns the raw column value; for a deleted row the tests expect null.
        /// </summary>
        static object Pole(Guid pGid, string pKolumna) => Baza.Skalar(Baza.Komax, $"SELECT {pKolumna} FROM K_RCP2016_ODBICIA WHERE GID = @G", "G", pGid);

        /// <summary>
        /// Counts every punch of the employee on any day.
        /// </summary>
        static int Wierszy(int pNrewid) => Convert.ToInt32(Baza.Skalar(Baza.Komax, "SELECT COUNT(*) FROM K_RCP2016_ODBICIA WHERE NREWID = @N", "N", pNrewid));

        [Fact]
        public void PrzetwarzajOdbicieArrivalActivityExitWithSelfAcceptance()
        {
            // The employee's Guid is kept because acceptance writes it at the start of AKCEPTACJE.
            Guid gidPracownika = Usluga.DodajPracownika(700, "KARTA700", RoleUzytkownika.Pracownik, "ODB70");
            DateTime dzien = DzienRoboczy(1);
            // The 07:00-15:00 schedule supplies the start that the early arrival is moved to.
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_HARMONOGRAMY (NREWID, DATA, GODZINA_ROZPOCZECIA, GODZINA_ZAKONCZENIA) VALUES (700, @D, '07:00', '15:00')", "D", dzien);
            var token = _usluga.Zaloguj("KARTA700");

            using (var klient = _usluga.Klient())
            {
                // An early arrival is clipped to the schedule start.
                var przyjscie = klient.PrzetwarzajOdbicie(token, new PrzetwarzajOdbicieZadanie { Odbicie = Punkt(700, dzien, RodzajeOdbic.Przyjscie, dzien.AddHours(6).AddMinutes(50)) }).Rezultat;
                Assert.Equal(RodzajeOdbic.Przyjscie, przyjscie.Rodzaj);
                // The real time 06:50 stays in GodzinaOd while GodzinaDo holds the schedule start
                // 07:00.
                Assert.Equal(dzien.AddHours(6).AddMinutes(50), przyjscie.GodzinaOd);
                Assert.Equal(dzien.AddHours(7), przyjscie.GodzinaDo);
                // RODZAJ stores the enum as the number 4 for an arrival.
                Assert.Equal(4, Pole(przyjscie.Gid, "RODZAJ"));

                // An activity runs from the end of the previous punch to the requested time.
                var czynnosc = klient.PrzetwarzajOdbicie(token, new PrzetwarzajOdbicieZadanie { Odbicie = Czynnosc(700, dzien, dzien.AddHours(12), dzien.AddHours(12)) }).Rezultat;
                // The activity was sent as 12:00-12:00 but starts at 07:00, the GodzinaDo of the
                // arrival before it.
                Assert.Equal(dzien.AddHours(7), czynnosc.GodzinaOd);
                Assert.Equal(dzien.AddHours(12), czynnosc.GodzinaDo);

                // A second arrival while at work changes nothing.
                Assert.Null(klient.PrzetwarzajOdbicie(token, new PrzetwarzajOdbicieZadanie { Odbicie = Punkt(700, dzien, RodzajeOdbic.Przyjscie, dzien.AddHours(8)) }).Rezultat);
                // Two rows: the refused second arrival wrote nothing.
                Assert.Equal(2, Wierszy(700));

                // The exit stands at the end of the last activity; the day is recalculated and accepted by the employee.
                var wyjscie = klient.PrzetwarzajOdbicie(token, new PrzetwarzajOdbicieZadanie { Odbicie = Punkt(700, dzien, RodzajeOdbic.Wyjscie, dzien.AddHours(15).AddMinutes(5)) });
                // The exit was sent at 15:05 but stands at 12:00, where the activity ends.
                Assert.Equal(dzien.AddHours(12), wyjscie.Rezultat.GodzinaOd);
                Assert.Empty(wyjscie.Komunikaty);
                // 300 minutes is 07:00-12:00, computed by the recalculation that the exit
                // triggers.
                Assert.Equal(300.0, Pole(czynnosc.Gid, "CZASNORMA"));
                Assert.Equal(3, Wierszy(700));
                // The LIKE pattern is the employee Guid followed by %, so AKCEPTACJE must begin
                // with it on all three rows.
                Assert.Equal(3, Convert.ToInt32(Baza.Skalar(Baza.Komax, "SELECT COUNT(*) FROM K_RCP2016_ODBICIA WHERE NREWID = 700 AND AKCEPTACJAPRACOWNIKA = 1 AND AKCEPTACJE LIKE @G", "G", gidPracownika + "%")));

                // A second arrival on the same day after the exit changes nothing either.
                Assert.Null(klient.PrzetwarzajOdbicie(token, new PrzetwarzajOdbicieZadanie { Odbicie = Punkt(700, dzien, RodzajeOdbic.Przyjscie, dzien.AddHours(16)) }).Rezultat);
                Assert.Equal(3, Wierszy(700));
            }
        }

        [Fact]
        public void PrzetwarzajOdbicieRefusesArrivalOnAbsenceDay()
        {
            Usluga.DodajPracownika(701, "KARTA701", RoleUzytkownika.Pracownik, "ODB70");
            DateTime dzien = DzienRoboczy(1);
            // Absence dates are stored as yyyyMMdd text, the same day as both start and end.
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_NIEOBEC (NREWID, DATAOD, DATADO, KODNIE) VALUES (701, @D, @D, 'UW')", "D", dzien.ToString("yyyyMMdd"));
            var token = _usluga.Zaloguj("KARTA701");

            using (var klient = _usluga.Klient())
            {
                // ThrowsAny accepts FaultException<T> as well, since the typed fault derives from
                // FaultException.
                var blad = Assert.ThrowsAny<FaultException>(() => klient.PrzetwarzajOdbicie(token, new PrzetwarzajOdbicieZadanie { Odbicie = Punkt(701, dzien, RodzajeOdbic.Przyjscie, dzien.AddHours(7)) }));
                // The fault text is a message key followed by the day in yyyy-MM-dd; no row is
                // written.
                Assert.Equal("Serwis_S29 " + dzien.ToString("yyyy-MM-dd"), blad.Message);
                Assert.Equal(0, Wierszy(701));
            }
        }

        [Fact]
        public void EdytujOdbicieStoresAndRecalculatesOrRefusesOverlapAndStartBeforeArrival()
        {
            Usluga.DodajPracownika(710, "KARTA710", RoleUzytkownika.Pracownik, "ODB70");
            DateTime dzien = DzienRoboczy(2);
            // Seeded day: arrival 06:50-07:00, a 07:00-10:00, b 10:00-12:00.
            Guid przyjscie = Wiersz(710, dzien, RodzajeOdbic.Przyjscie, dzien.AddHours(6).AddMinutes(50), dzien.AddHours(7));
            Guid a = Wiersz(710, dzien, RodzajeOdbic.Czynnosc, dzien.AddHours(7), dzien.AddHours(10));
            Guid b = Wiersz(710, dzien, RodzajeOdbic.Czynnosc, dzien.AddHours(10), dzien.AddHours(12));
            var token = _usluga.Zaloguj("KARTA710");

            using (var klient = _usluga.Klient())
            {
                // Passing b's Gid makes this an edit of b that extends it to 12:30.
                var zmiana = klient.EdytujOdbicie(token, new EdytujOdbicieZadanie { Odbicie = Czynnosc(710, dzien, dzien.AddHours(10), dzien.AddHours(12).AddMinutes(30), b) });
                Assert.Equal(RodzajeKomunikatu.Sukces, Assert.Single(zmiana.Komunikaty).Rodzaj);
                Assert.Equal("Serwis_S19", zmiana.Komunikaty[0].Tytul);
                Assert.Equal(dzien.AddHours(12).AddMinutes(30), Pole(b, "GODZINADO"));
                // 150 minutes is 10:00-12:30. Row a was inserted without CZASNORMA, so its 180
                // (07:00-10:00) shows the edit recalculated the whole day.
                Assert.Equal(150.0, Pole(b, "CZASNORMA"));
                Assert.Equal(180.0, Pole(a, "CZASNORMA"));

                // Moving a to 07:00-11:00 overlaps b, which starts at 10:00.
                var nachodzi = klient.EdytujOdbicie(token, new EdytujOdbicieZadanie { Odbicie = Czynnosc(710, dzien, dzien.AddHours(7), dzien.AddHours(11), a) });
                var komunikat = Assert.Single(nachodzi.Komunikaty);
                Assert.Equal(RodzajeKomunikatu.Blad, komunikat.Rodzaj);
                // This title uses the day as yyyy.MM.dd, a different format from the absence fault
                // above.
                Assert.Equal("Serwis_S16 " + dzien.ToString("yyyy.MM.dd"), komunikat.Tytul);
                // The description names the punch that is overlapped, by kind, day and its 10:00
                // start.
                Assert.StartsWith("Serwis_S17 'Czynnosc', dzień " + dzien.ToString("yyyy.MM.dd") + ", rozpoczęta o " + dzien.ToString("yyyy.MM.dd") + " 10:00", komunikat.Opis);

                // A start of 06:30 is before the 06:50 arrival, so it is refused with a
                // description that starts with the arrival kind.
                var przedPrzyjsciem = klient.EdytujOdbicie(token, new EdytujOdbicieZadanie { Odbicie = Czynnosc(710, dzien, dzien.AddHours(6).AddMinutes(30), dzien.AddHours(10), a) });
                komunikat = Assert.Single(przedPrzyjsciem.Komunikaty);
                Assert.Equal(RodzajeKomunikatu.Blad, komunikat.Rodzaj);
                Assert.Equal("Serwis_S14", komunikat.Tytul);
                Assert.StartsWith("'Przyjscie'", komunikat.Opis);

                // Giving a exactly b's new 10:00-12:30 span is also refused as an overlap.
                var tePowtarza = klient.EdytujOdbicie(token, new EdytujOdbicieZadanie { Odbicie = Czynnosc(710, dzien, dzien.AddHours(10), dzien.AddHours(12).AddMinutes(30), a) });
                Assert.Equal("Serwis_S16 " + dzien.ToString("yyyy.MM.dd"), Assert.Single(tePowtarza.Komunikaty).Tytul);

                // After three refusals a and the arrival still hold their seeded times, so a
                // refused edit stores nothing.
                Assert.Equal(dzien.AddHours(7), Pole(a, "GODZINAOD"));
                Assert.Equal(dzien.AddHours(10), Pole(a, "GODZINADO"));
                Assert.Equal(dzien.AddHours(6).AddMinutes(50), Pole(przyjscie, "GODZINAOD"));
            }
        }

        [Fact]
        public void UsunOdbicieRemovesOneRowOrAlsoAllLaterOnes()
        {
            Usluga.DodajPracownika(720, "KARTA720", RoleUzytkownika.Pracownik, "ODB70");
            DateTime dzien = DzienRoboczy(2);
            Guid przyjscie = Wiersz(720, dzien, RodzajeOdbic.Przyjscie, dzien.AddHours(7), dzien.AddHours(7));
            Guid a = Wiersz(720, dzien, RodzajeOdbic.Czynnosc, dzien.AddHours(7), dzien.AddHours(10));
            Guid b = Wiersz(720, dzien, RodzajeOdbic.Czynnosc, dzien.AddHours(10), dzien.AddHours(12));
            Guid wyjscie = Wiersz(720, dzien, RodzajeOdbic.Wyjscie, dzien.AddHours(12), dzien.AddHours(12));
            var token = _usluga.Zaloguj("KARTA720");

            using (var klient = _usluga.Klient())
            {
                // Without CzyWszystkiePozniejsze only b goes, and four rows drop to three.
                Assert.True(klient.UsunOdbicie(token, new UsunOdbicieZadanie { Gid = b }).Rezultat);
                Assert.Null(Pole(b, "GID"));
                Assert.Equal(3, Wierszy(720));

                // With the flag, a and every later punch (here the exit) are removed, and only the
                // arrival remains.
                Assert.True(klient.UsunOdbicie(token, new UsunOdbicieZadanie { Gid = a, CzyWszystkiePozniejsze = true }).Rezultat);
                Assert.Null(Pole(a, "GID"));
                Assert.Null(Pole(wyjscie, "GID"));
                Assert.Equal(1, Wierszy(720));
                Assert.NotNull(Pole(przyjscie, "GID"));
            }
        }

        [Fact]
        public void KontrolujPrzeliczDzienSplitsNightShiftOrReportsMissingExit()
        {
            Usluga.DodajPracownika(730, "KARTA730", RoleUzytkownika.Pracownik, "ODB70");
            // The night shift runs from 21:00 to 07:00 on the next calendar day, but every row is
            // stored under dzien.
            DateTime dzien = DzienRoboczy(3), nastepny = dzien.AddDays(1);
            Wiersz(730, dzien, RodzajeOdbic.Przyjscie, dzien.AddHours(21), dzien.AddHours(21));
            Guid a = Wiersz(730, dzien, RodzajeOdbic.Czynnosc, dzien.AddHours(21), nastepny.AddHours(2));
            Guid b = Wiersz(730, dzien, RodzajeOdbic.Czynnosc, nastepny.AddHours(2), nastepny.AddHours(7));
            Wiersz(730, dzien, RodzajeOdbic.Wyjscie, nastepny.AddHours(7), nastepny.AddHours(7));
            // A second day holds an arrival and an activity but no exit.
            DateTime otwarty = DzienRoboczy(4);
            Wiersz(730, otwarty, RodzajeOdbic.Przyjscie, otwarty.AddHours(7), otwarty.AddHours(7));
            Guid c = Wiersz(730, otwarty, RodzajeOdbic.Czynnosc, otwarty.AddHours(7), otwarty.AddHours(9));
            var token = _usluga.Zaloguj("KARTA730");

            using (var klient = _usluga.Klient())
            {
                // 21:00-07:00: eight normal hours, then 05:00-06:00 night overtime at 100 %, 06:00-07:00 at 50 %.
                var pelny = klient.KontrolujPrzeliczDzien(token, new KontrolujPrzeliczDzienZadanie { Dzien = dzien, NumeryEwidencyjny = 730 });
                Assert.Equal("Serwis_S23", Assert.Single(pelny.Komunikaty).Tytul);
                // a (21:00-02:00) is 300 normal minutes, with 240 night minutes from 22:00. With
                // b's 180 normal minutes that makes 480, eight hours.
                Assert.Equal(new object[] { 300.0, 0.0, 0.0, 240.0 }, new[] { "CZASNORMA", "CZAS50", "CZAS100", "CZASNOC" }.Select(k => Pole(a, k)));
                // b (02:00-07:00): 180 normal, 60 at 50 %, 60 at 100 %, and 240 night minutes up
                // to 06:00.
                Assert.Equal(new object[] { 180.0, 60.0, 60.0, 240.0 }, new[] { "CZASNORMA", "CZAS50", "CZAS100", "CZASNOC" }.Select(k => Pole(b, k)));

                var bezWyjscia = klient.KontrolujPrzeliczDzien(token, new KontrolujPrzeliczDzienZadanie { Dzien = otwarty, NumeryEwidencyjny = 730 });
                var komunikat = Assert.Single(bezWyjscia.Komunikaty);
                // A missing exit is reported only as information, and c (07:00-09:00) is still
                // recalculated to 120 minutes.
                Assert.Equal(RodzajeKomunikatu.Informacja, komunikat.Rodzaj);
                Assert.Equal("Dzień pracy nie kończy się odbiciem wyjścia", komunikat.Tytul);
                Assert.Equal(120.0, Pole(c, "CZASNORMA"));
            }
        }

        [Fact]
        public void AkceptujDzienByManagerWritesFlagsAndErcpAndRefusesOutsider()
        {
            Usluga.DodajPracownika(740, "KARTA740", RoleUzytkownika.Pracownik, "ODB74");
            // The manager shares the last argument ODB74 with employee 740, while 742 gets ODB75.
            Guid gidKierownika = Usluga.DodajPracownika(741, "KARTA741", RoleUzytkownika.Pracownik | RoleUzytkownika.Kierownik, "ODB74");
            Usluga.DodajPracownika(742, "KARTA742", RoleUzytkownika.Pracownik, "ODB75");
            DateTime dzien = DzienRoboczy(2);
            foreach (int nrewid in new[] { 740, 742 })
            {
                Wiersz(nrewid, dzien, RodzajeOdbic.Przyjscie, dzien.AddHours(7), dzien.AddHours(7));
                Wiersz(nrewid, dzien, RodzajeOdbic.Czynnosc, dzien.AddHours(7), dzien.AddHours(15));
                Wiersz(nrewid, dzien, RodzajeOdbic.Wyjscie, dzien.AddHours(15), dzien.AddHours(15));
            }
            // RODZAJ = 2 picks the one activity the loop inserted for 740.
            Guid czynnosc = (Guid)Baza.Skalar(Baza.Komax, "SELECT GID FROM K_RCP2016_ODBICIA WHERE NREWID = 740 AND RODZAJ = 2");
            var token = _usluga.Zaloguj("KARTA741");

            using (var klient = _usluga.Klient())
            {
                var akceptacja = klient.AkceptujDzien(token, new AkceptujDzienZadanie { Dzien = dzien, NumeryEwidencyjny = 740 });
                Assert.Equal("Serwis_S2", Assert.Single(akceptacja.Komunikaty).Tytul);
                // The three rows of 740 get the manager flag, the employee flag stays 0, and
                // AKCEPTACJE begins with the manager's Guid.
                Assert.Equal(3, Convert.ToInt32(Baza.Skalar(Baza.Komax, "SELECT COUNT(*) FROM K_RCP2016_ODBICIA WHERE NREWID = 740 AND AKCEPTACJAKIEROWNIKA = 1 AND AKCEPTACJAPRACOWNIKA = 0 AND AKCEPTACJE LIKE @G", "G", gidKierownika + "%")));
                Assert.Equal(480.0, Pole(czynnosc, "CZASNORMA"));
                // The K_ERCP row carries the activity's GID. The concatenated columns read: day
                // yyyyMMdd, 0700, 1500, 08:00 in two columns, 8 hours and 0 minutes, and project
                // P700.
                Assert.Equal(dzien.ToString("yyyyMMdd") + " 0700 1500 08:00 08:00 8 0 P700",
                    Baza.Skalar(Baza.Komax, "SELECT DZIEN + ' ' + GOD + ' ' + GDO + ' ' + SUMA + ' ' + GNORMA + ' ' + CAST(SUMA_G AS varchar(5)) + ' ' + CAST(SUMA_M AS varchar(5)) + ' ' + NRZLEC FROM K_ERCP WHERE NREWID = 740 AND GID = @G", "G", czynnosc));

                // The manager has no right over 742; the call answers with an access error and
                // writes neither flags nor K_ERCP rows.
                var obcy = klient.AkceptujDzien(token, new AkceptujDzienZadanie { Dzien = dzien, NumeryEwidencyjny = 742 });
                var komunikat = Assert.Single(obcy.Komunikaty);
                Assert.Equal(RodzajeKomunikatu.BladDostepu, komunikat.Rodzaj);
                Assert.Equal("Nie masz uprawnień do akceptacji dnia tego pracownika", komunikat.Tytul);
                Assert.Equal(0, Convert.ToInt32(Baza.Skalar(Baza.Komax, "SELECT COUNT(*) FROM K_RCP2016_ODBICIA WHERE NREWID = 742 AND AKCEPTACJAKIEROWNIKA = 1")));
                Assert.Equal(0, Convert.ToInt32(Baza.Skalar(Baza.Komax, "SELECT COUNT(*) FROM K_ERCP WHERE NREWID = 742")));

                // A day that fails its checks keeps its K_ERCP rows.
                DateTime otwarty = DzienRoboczy(3);
                Wiersz(740, otwarty, RodzajeOdbic.Przyjscie, otwarty.AddHours(7), otwarty.AddHours(7));
                Wiersz(740, otwarty, RodzajeOdbic.Czynnosc, otwarty.AddHours(7), otwarty.AddHours(9));
                // This pre-existing K_ERCP row is the one counted after the refused acceptance.
                Baza.Wykonaj(Baza.Komax, "INSERT INTO K_ERCP (GID, NREWID, DZIEN) VALUES (@G, 740, @D)", "G", Guid.NewGuid(), "D", otwarty.ToString("yyyyMMdd"));
                var bezWyjscia = klient.AkceptujDzien(token, new AkceptujDzienZadanie { Dzien = otwarty, NumeryEwidencyjny = 740 });
                Assert.Equal("Dzień pracy nie kończy się odbiciem wyjścia", Assert.Single(bezWyjscia.Komunikaty).Tytul);
                Assert.Equal(1, Convert.ToInt32(Baza.Skalar(Baza.Komax, "SELECT COUNT(*) FROM K_ERCP WHERE NREWID = 740 AND DZIEN = @D", "D", otwarty.ToString("yyyyMMdd"))));
            }
        }
    }
}
