/*
 * Seeds punch, code and employee rows straight into the databases through Baza.Wykonaj and checks
 * what InformatorOdbic, InformatorKodow and InformatorPracownikow read back. Every test first
 * deletes the rows of its own employee numbers and then seeds them again, so reruns and other
 * tests leave nothing behind that could change its counts. Punch queries take a
 * ParametryWyboruOdbic built for a user, and the rows returned depend on that user. The automatic
 * acceptance user reads every employee queried here, while a manager reads only some. Employee
 * queries wrap a DajPracownikowZadanie and a manager in ParametryWyboruPracownikow.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using SolvoRo.WCF.Serwis;
using SolvoRo.WCF.Serwis.RejestrKodow;
using SolvoRo.WCF.Serwis.RejestrOdbic;
using SolvoRo.WCF.Serwis.RejestrPracownikow;
using Xunit;

namespace SolvoRo.Tests
{
    /// <summary>
    /// The registers of 004 on the SQL stand-in: punches (InformatorOdbic.Daj), codes
    /// (InformatorKodow) and employees (InformatorPracownikow). Employee numbers 904001-904099,
    /// days in June 2032.
    /// </summary>
    public class RejestryTests
    {
        /// <summary>
        /// Every punch test is built around this day. The other days are derived from it (one
        /// before, one and two after, two months after), so each period filter has rows on both
        /// sides of its range.
        /// </summary>
        private static readonly DateTime Dzien = new DateTime(2032, 6, 15);

        /// <summary>
        /// Removes every punch row of each given number. Seeding without this first would let
        /// earlier runs add to counts such as the 4 and 12 asserted below.
        /// </summary>
        private static void WyczyscOdbicia(params int[] pNrewidy)
        {
            foreach (var nrewid in pNrewidy)
                Baza.Wykonaj(Baza.Komax, "DELETE FROM K_RCP2016_ODBICIA WHERE NREWID = @N", "@N", nrewid);
        }

        /// <summary>
        /// Inserts one punch row and returns its new GID, which the by-GID lookup needs. The hour
        /// strings go through TimeSpan.Parse and are added to the date, so "06:50" on Dzien becomes
        /// 06:50 of that day in GODZINAOD. DZIEN keeps only the date, and RODZAJ gets the enum's
        /// integer value.
        /// </summary>
        private static Guid DodajOdbicie(int pNrewid, DateTime pDzien, RodzajeOdbic pRodzaj, string pOd, string pDo, Guid pAkceptujacy = default(Guid), string pAkceptacje = "")
        {
            var gid = Guid.NewGuid();
            Baza.Wykonaj(Baza.Komax,
                "INSERT INTO K_RCP2016_ODBICIA (GID, NREWID, DZIEN, RODZAJ, GODZINAOD, GODZINADO, AKCEPTUJACYDNIA, AKCEPTACJE) VALUES (@G, @N, @D, @R, @OD, @DO, @A, @AK)",
                "@G", gid, "@N", pNrewid, "@D", pDzien.Date, "@R", (int)pRodzaj,
                "@OD", pDzien.Date + TimeSpan.Parse(pOd), "@DO", pDzien.Date + TimeSpan.Parse(pDo),
                "@A", pAkceptujacy, "@AK", pAkceptacje);
            return gid;
        }

        /// <summary>A complete day seeded out of order: arrival 06:50-07:00, work 07:00-12:00 and 12:00-15:00, exit 15:00.</summary>
        private static void DodajDzien(int pNrewid, DateTime pDzien, Guid pAkceptujacy = default(Guid), string pAkceptacje = "")
        {
            // A day is four rows that all carry the same acceptor and acceptance string. A seeded
            // day is therefore accepted or waiting as a whole, and every day adds exactly 4 to the
            // counts below.
            DodajOdbicie(pNrewid, pDzien, RodzajeOdbic.Czynnosc, "07:00", "12:00", pAkceptujacy, pAkceptacje);
            DodajOdbicie(pNrewid, pDzien, RodzajeOdbic.Wyjscie, "15:00", "15:00", pAkceptujacy, pAkceptacje);
            DodajOdbicie(pNrewid, pDzien, RodzajeOdbic.Przyjscie, "06:50", "07:00", pAkceptujacy, pAkceptacje);
            DodajOdbicie(pNrewid, pDzien, RodzajeOdbic.Czynnosc, "12:00", "15:00", pAkceptujacy, pAkceptacje);
        }

        /// <summary>
        /// Narrows a query to one employee and one day by giving OkresOd and OkresDo the same
        /// value.
        /// </summary>
        private static ParametryWyboruOdbic Parametry(Uzytkownik pUzytkownik, int pNrewid, DateTime pDzien) =>
            new ParametryWyboruOdbic(pUzytkownik) { NumeryEwidencyjne = new Collection<int> { pNrewid }, OkresOd = pDzien, OkresDo = pDzien };

        /// <summary>
        /// Builds a user in memory with a new Gid, both the Pracownik and Kierownik flags, and the
        /// given subordinate numbers. Nothing is written to the database; the Gid is what
        /// DodajDzien can store as a day's acceptor or acceptance.
        /// </summary>
        private static Uzytkownik Kierownik(int pNrewid, params int[] pPodlegli)
        {
            var uzytkownik = new Uzytkownik { Gid = Guid.NewGuid(), NumerEwidencyjny = pNrewid, Rola = RoleUzytkownika.Pracownik | RoleUzytkownika.Kierownik };
            foreach (var podlegly in pPodlegli)
                uzytkownik.PodlegliNumeryEwidencyjne.Add(podlegly);
            return uzytkownik;
        }

        [Fact]
        public void DajReturnsTheDayLatestFirstWithTheArrivalLast()
        {
            const int nrewid = 904001;
            WyczyscOdbicia(nrewid);
            DodajDzien(nrewid, Dzien);

            // Passing false turns silent mode off, so a failure here throws instead of looking
            // like an empty result.
            var odbicia = InformatorOdbic.Daj(Parametry(Uzytkownik.UzytkownikAutomatycznejAkceptacji, nrewid, Dzien), Baza.Komax, false);

            // The rows were inserted as activity, exit, arrival, activity. This order therefore
            // shows that Daj sorts by time, latest first, rather than keeping insert order.
            Assert.Equal(new[] { "Wyjscie", "Czynnosc", "Czynnosc", "Przyjscie" }, odbicia.Select(o => o.Rodzaj.ToString()));
            Assert.Equal(new[] { "15:00 - 15:00", "12:00 - 15:00", "07:00 - 12:00", "06:50 - 07:00" }, odbicia.Select(o => o.OdDo));
            // The continuity MenadzerOdbic checks: each row starts where the next one (earlier) ends.
            for (int n = odbicia.Count - 1; n >= 1; n--)
                Assert.Equal(odbicia[n].GodzinaDo, odbicia[n - 1].GodzinaOd);
            // Dzien has no time part, so each row's day must equal the bare date.
            Assert.All(odbicia, o => Assert.Equal(Dzien, o.Dzien));
        }

        [Fact]
        public void DajHonoursEmployeePeriodAndGidFilters()
        {
            const int nrewid = 904002, inny = 904003;
            WyczyscOdbicia(nrewid, inny);
            DodajDzien(nrewid, Dzien.AddDays(-1));
            DodajDzien(nrewid, Dzien);
            DodajDzien(nrewid, Dzien.AddDays(1));
            DodajDzien(inny, Dzien);
            var gid = DodajOdbicie(nrewid, Dzien.AddDays(2), RodzajeOdbic.Przyjscie, "08:00", "08:00");

            // The neighbouring days of the same employee are left out, giving 4 rows that all
            // belong to this employee and this day.
            var dzien = InformatorOdbic.Daj(Parametry(Uzytkownik.UzytkownikAutomatycznejAkceptacji, nrewid, Dzien), Baza.Komax, false);
            Assert.Equal(4, dzien.Count);
            Assert.All(dzien, o => { Assert.Equal(nrewid, o.NumerEwidencyjny); Assert.Equal(Dzien, o.Dzien); });

            var okres = new ParametryWyboruOdbic(Uzytkownik.UzytkownikAutomatycznejAkceptacji)
            {
                NumeryEwidencyjne = new Collection<int> { nrewid, inny },
                OkresOd = Dzien,
                OkresDo = Dzien.AddDays(1)
            };
            // Two days for two employees: nrewid gives 2 × 4 = 8 rows and inny gives 4, which
            // makes the 12 below. The day before and the extra arrival two days after fall outside
            // the period.
            var odbicia = InformatorOdbic.Daj(okres, Baza.Komax, false);
            Assert.Equal(12, odbicia.Count);
            // Distinct keeps first-seen order, so the later day appearing first shows that
            // latest-first ordering also holds across days.
            Assert.Equal(new[] { Dzien.AddDays(1), Dzien }, odbicia.Where(o => o.NumerEwidencyjny == nrewid).Select(o => o.Dzien).Distinct());
            Assert.Equal(4, odbicia.Count(o => o.NumerEwidencyjny == inny));

            // The GID form returns the single matching row, or null when no row has that GID.
            var jedno = InformatorOdbic.Daj(gid, Uzytkownik.UzytkownikAutomatycznejAkceptacji, Baza.Komax);
            Assert.Equal(gid, jedno.Gid);
            Assert.Equal(RodzajeOdbic.Przyjscie, jedno.Rodzaj);
            Assert.Null(InformatorOdbic.Daj(Guid.NewGuid(), Uzytkownik.UzytkownikAutomatycznejAkceptacji, Baza.Komax));

            // The six-argument form used by the DormaKaba import: both days of its range.
            Assert.Equal(5, InformatorOdbic.Daj(Baza.Komax, null, new Collection<int> { nrewid }, Dzien.AddDays(1), Dzien.AddDays(2), false).Count);
        }

        [Fact]
        public void DajShowsOnlyOwnSubordinateOrNamedAcceptorDaysToAManager()
        {
            // The manager should see his own day, his subordinate's day and the day that names him
            // as acceptor, but not the outsider's day.
            const int kierownik = 904004, podlegly = 904005, obcy = 904006, wskazujacy = 904007;
            WyczyscOdbicia(kierownik, podlegly, obcy, wskazujacy);
            var uzytkownik = Kierownik(kierownik, podlegly);
            DodajDzien(kierownik, Dzien);
            DodajDzien(podlegly, Dzien);
            DodajDzien(obcy, Dzien);
            // The last argument writes the manager's Gid into AKCEPTUJACYDNIA. That alone makes
            // this employee visible, even though he is not a subordinate.
            DodajDzien(wskazujacy, Dzien, uzytkownik.Gid);

            var parametry = new ParametryWyboruOdbic(uzytkownik)
            {
                NumeryEwidencyjne = new Collection<int> { kierownik, podlegly, obcy, wskazujacy },
                OkresOd = Dzien,
                OkresDo = Dzien
            };
            // The numbers are reduced to distinct sorted values, so the check ignores row order
            // and row counts.
            var widoczni = InformatorOdbic.Daj(parametry, Baza.Komax, false).Select(o => o.NumerEwidencyjny).Distinct().OrderBy(n => n);

            Assert.Equal(new[] { kierownik, podlegly, wskazujacy }, widoczni);
            // A manager with no subordinates who asks for someone else's day gets an empty list,
            // not an error.
            Assert.Empty(InformatorOdbic.Daj(Parametry(Kierownik(podlegly), obcy, Dzien), Baza.Komax, false));
        }

        [Fact]
        public void DajSelectsDaysWaitingForTheAcceptorOnly()
        {
            const int czeka = 904008, zaakceptowany = 904009, bezWskazania = 904010;
            WyczyscOdbicia(czeka, zaakceptowany, bezWskazania);
            var akceptujacy = Guid.NewGuid();
            // The acceptance string holds only some other Gid, so this day still waits for the
            // acceptor.
            DodajDzien(czeka, Dzien, akceptujacy, Guid.NewGuid().ToString());
            // The acceptor's own Gid is first in the comma-separated list, so this day no longer
            // counts as waiting for him.
            DodajDzien(zaakceptowany, Dzien, akceptujacy, akceptujacy.ToString() + "," + Guid.NewGuid());
            DodajDzien(bezWskazania, Dzien);

            var parametry = new ParametryWyboruOdbic(Uzytkownik.UzytkownikAutomatycznejAkceptacji)
            {
                NumeryEwidencyjne = new Collection<int> { czeka, zaakceptowany, bezWskazania },
                OkresOd = Dzien,
                OkresDo = Dzien,
                TylkoCzekajaceNaAkceptacjePrzez = akceptujacy
            };
            var odbicia = InformatorOdbic.Daj(parametry, Baza.Komax, false);

            // Only czeka's single day of 4 rows remains; the accepted day and the day with no
            // acceptor are both dropped.
            Assert.Equal(4, odbicia.Count);
            Assert.All(odbicia, o => Assert.Equal(czeka, o.NumerEwidencyjny));
        }

        [Fact]
        public void DajInSilentModeGivesAnEmptyListInsteadOfTheError()
        {
            var parametry = Parametry(Uzytkownik.UzytkownikAutomatycznejAkceptacji, 904001, Dzien);
            // The test expects a connection with this string to fail, and Connect Timeout=2 keeps
            // that failure short.
            var bledne = "Data Source=127.0.0.1,1;Initial Catalog=Komax;User ID=solvo;Password=solvo;Connect Timeout=2;";

            // With silent mode on, the failure is swallowed and an empty list comes back. The next
            // line shows that the same call without silent mode lets the exception out.
            Assert.Empty(InformatorOdbic.Daj(parametry, bledne, true));
            Assert.ThrowsAny<Exception>(() => InformatorOdbic.Daj(parametry, bledne, false));
        }

        [Fact]
        public void KodyGiveTheDescriptionOrNullForAnUnknownCode()
        {
            // The IN lists cross both numbers with both symbols, so a leftover T405 in group 138
            // or T404 in group 51 is removed too. Such a row could otherwise break the null checks
            // below.
            Baza.Wykonaj(Baza.Komax, "DELETE FROM K_BKODY WHERE KODNUM IN (138, 51) AND KODSYMB IN ('T404', 'T405')");
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_BKODY (KODNUM, KODSYMB, TRESC) VALUES (138, 'T404', @T)", "@T", "Czynnosc testowa");
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_BKODY (KODNUM, KODSYMB, TRESC) VALUES (51, 'T405', @T)", "@T", "Nieobecnosc testowa");
            // The project and drawing descriptions live in the Globe and Raporty databases, and
            // each is cleared and seeded the same way.
            Baza.Wykonaj(Baza.Globe, "DELETE FROM PROJEKTY WHERE PROJEKT = 'P404'");
            Baza.Wykonaj(Baza.Globe, "INSERT INTO PROJEKTY (PROJEKT, OPIS) VALUES ('P404', 'Projekt testowy')");
            Baza.Wykonaj(Baza.Raporty, "DELETE FROM RYSUNKI WHERE PROJEKT = 'P404'");
            Baza.Wykonaj(Baza.Raporty, "INSERT INTO RYSUNKI (PROJEKT, RYSUNEK, OPIS) VALUES ('P404', 'R-1', 'Rysunek testowy')");

            // A punch's code is padded to its length (Odbicie.Czynnosc), and still matches.
            var czynnosc = new Odbicie { Czynnosc = "t404" }.Czynnosc;
            // The value passed is whatever the Czynnosc setter made of lower-case "t404", and
            // group 138 still finds the T404 description.
            Assert.Equal("Czynnosc testowa", InformatorKodow.DajOpisKodu(138, czynnosc, Baza.Komax));
            // T405 is seeded only in group 51, so the group number limits the match.
            Assert.Null(InformatorKodow.DajOpisKodu(138, "T405", Baza.Komax));
            Assert.Null(InformatorKodow.DajOpisKodu(138, "X404", Baza.Komax));

            Assert.Equal("Projekt testowy", InformatorKodow.DajOpisProjektuGLOBE(Baza.Globe, "P404"));
            Assert.Null(InformatorKodow.DajOpisProjektuGLOBE(Baza.Globe, "P405"));
            Assert.Equal("Rysunek testowy", InformatorKodow.DajOpisRysunku(Baza.Raporty, "P404", "R-1"));
            Assert.Null(InformatorKodow.DajOpisRysunku(Baza.Raporty, "P405", "R-1"));

            // DajKody reads a whole group at once. Opisz still matches the lower-case,
            // space-padded "t405 ", and gives null for T404 because that code belongs to the other
            // group.
            var kody = InformatorKodow.DajKody(51, Baza.Komax);
            Assert.Equal("Nieobecnosc testowa", kody.Opisz("t405 "));
            Assert.Null(kody.Opisz("T404"));
        }

        /// <summary>
        /// Clears the contract, person, card and punch rows of each number. The table names come
        /// from the fixed array; only the number is passed as a parameter.
        /// </summary>
        private static void WyczyscOsoby(params int[] pNrewidy)
        {
            foreach (var nrewid in pNrewidy)
                foreach (var tabela in new[] { "K_K1", "K_OSOBY", "K_OSOBY1", "K_RCP2016_ODBICIA" })
                    Baza.Wykonaj(Baza.Komax, $"DELETE FROM {tabela} WHERE NREWID = @N", "@N", nrewid);
        }

        /// <summary>
        /// Inserts one contract with DU and DR passed as yyyyMMdd strings. ZN 'U' is what
        /// CharakterPracy reads back below.
        /// </summary>
        private static void DodajUmowe(int pNrewid, string pDU, string pDR) =>
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_K1 (NREWID, DU, DR, ZN, PION, ETAT, KALENDARZ) VALUES (@N, @DU, @DR, 'U', 'P1', 1, 'K1')",
                "@N", pNrewid, "@DU", pDU, "@DR", pDR);

        /// <summary>
        /// Seeds one employee: a contract, a K_OSOBY row with optional DATRUM and SPRUM, and a
        /// K_OSOBY1 row whose card, "K" plus the number, comes back as NumerKarty.
        /// </summary>
        private static void DodajOsobe(int pNrewid, string pNazwisko, string pDU, string pDR, string pDatRum = "", string pSprRum = "")
        {
            DodajUmowe(pNrewid, pDU, pDR);
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_OSOBY (NREWID, GID, IMIE, NAZWISKO, DATRUM, SPRUM) VALUES (@N, @G, 'Jan', @NZ, @DT, @SP)",
                "@N", pNrewid, "@G", Guid.NewGuid(), "@NZ", pNazwisko, "@DT", pDatRum, "@SP", pSprRum);
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_OSOBY1 (NREWID, ZEWN_ROLA, ZEWN_KARTA) VALUES (@N, 1, @K)", "@N", pNrewid, "@K", "K" + pNrewid);
        }

        [Fact]
        public void PracownicyAreTheVisibleEmployeesWithAContractOnTheDay()
        {
            // By default only the manager and obecny are expected. Obecny's second contract covers
            // Dzien, zwolniony's contract ends before it, rozwiazany has a DATRUM before it, and
            // obcy is not a subordinate.
            const int kierownik = 904021, obecny = 904022, zwolniony = 904023, rozwiazany = 904024, obcy = 904025;
            WyczyscOsoby(kierownik, obecny, zwolniony, rozwiazany, obcy);
            DodajOsobe(kierownik, "Kierownik", "20300101", "");
            DodajOsobe(obecny, "Obecny", "20300101", "20310101");
            // This second contract starts right after the first one's DR, so it alone gives obecny
            // a contract on Dzien.
            DodajUmowe(obecny, "20310102", "");
            DodajOsobe(zwolniony, "Zwolniony", "20300101", "20320601");
            DodajOsobe(rozwiazany, "Rozwiazany", "20300101", "", "20320610", "Porozumienie stron");
            DodajOsobe(obcy, "Obcy", "20300101", "");
            var uzytkownik = Kierownik(kierownik, obecny, zwolniony, rozwiazany);

            var pracownicy = InformatorPracownikow.Daj(new ParametryWyboruPracownikow(new DajPracownikowZadanie { Dzien = Dzien }, uzytkownik), Baza.Komax);

            // The manager himself is included, and the results come back in this number order.
            Assert.Equal(new[] { kierownik, obecny }, pracownicy.Select(p => p.NumerEwidencyjny));
            Assert.Equal("Obecny", pracownicy[1].Nazwisko);
            Assert.Equal("K" + obecny, pracownicy[1].NumerKarty);
            Assert.Equal("U", pracownicy[1].CharakterPracy);

            // The flag brings back zwolniony and rozwiazany, but not obcy, who is still outside
            // the manager's subordinates.
            var zeZwolnionymi = InformatorPracownikow.Daj(new ParametryWyboruPracownikow(new DajPracownikowZadanie { Dzien = Dzien, CzyUwzgledniacZwolnionych = true }, uzytkownik), Baza.Komax);
            Assert.Equal(new[] { kierownik, obecny, zwolniony, rozwiazany }, zeZwolnionymi.Select(p => p.NumerEwidencyjny));
        }

        [Fact]
        public void PracownicyWithUnacceptedDaysOnlyWhenAsked()
        {
            const int kierownik = 904031, niezaakceptowany = 904032, zaakceptowany = 904033, bezDni = 904034;
            // Person rows are seeded only for the three subordinates. The manager has none, and he
            // does not appear in any result below.
            WyczyscOsoby(kierownik, niezaakceptowany, zaakceptowany, bezDni);
            foreach (var nrewid in new[] { niezaakceptowany, zaakceptowany, bezDni })
                DodajOsobe(nrewid, "Pracownik", "20300101", "");
            var uzytkownik = Kierownik(kierownik, niezaakceptowany, zaakceptowany, bezDni);
            DodajDzien(niezaakceptowany, Dzien);
            // The acceptance string holds the manager's Gid, so this day counts as accepted and
            // zaakceptowany drops out of the filtered result.
            DodajDzien(zaakceptowany, Dzien, default(Guid), uzytkownik.Gid.ToString());
            // A second unaccepted day two months later lies outside every acceptance period used
            // here, so it never brings niezaakceptowany into the second query.
            DodajDzien(niezaakceptowany, Dzien.AddMonths(2));

            var zadanie = new DajPracownikowZadanie
            {
                Dzien = Dzien,
                CzyTylkoZNieZaakceptowanymiDniami = true,
                OkresAkceptacjiOd = Dzien.AddDays(-5),
                OkresAkceptacjiDo = Dzien.AddDays(5)
            };
            // Dzien lies within Dzien-5 to Dzien+5, so only niezaakceptowany's unaccepted day
            // qualifies.
            var pracownicy = InformatorPracownikow.Daj(new ParametryWyboruPracownikow(zadanie, uzytkownik), Baza.Komax);
            Assert.Equal(new[] { niezaakceptowany }, pracownicy.Select(p => p.NumerEwidencyjny));

            // The unaccepted days lie outside this period.
            zadanie.OkresAkceptacjiOd = Dzien.AddDays(1);
            // The same zadanie object is reused, so this call sees the moved OkresAkceptacjiOd
            // while the flag and Dzien stay unchanged.
            Assert.Empty(InformatorPracownikow.Daj(new ParametryWyboruPracownikow(zadanie, uzytkownik), Baza.Komax));

            // With the flag off, the acceptance period no longer filters. All three subordinates
            // come back even though the period still excludes their unaccepted days.
            zadanie.CzyTylkoZNieZaakceptowanymiDniami = false;
            Assert.Equal(new[] { niezaakceptowany, zaakceptowany, bezDni }, InformatorPracownikow.Daj(new ParametryWyboruPracownikow(zadanie, uzytkownik), Baza.Komax).Select(p => p.NumerEwidencyjny));
        }
    }
}
