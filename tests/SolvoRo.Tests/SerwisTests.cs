/*
 * Drives the hosted service end to end. The Usluga fixture opens one host for the class, and each
 * test opens a SerwisClient, logs in by card to get a session token, and calls read operations.
 * Rows are seeded and checked directly through Baza. Employees 601 to 603 are reseeded before
 * every test; 601 holds the manager role, and the tests expect it to see 602 but not 603. Dzien
 * here is today, so rows seeded for it are what the last-day and overtime queries find.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using SolvoRo.WCF.Serwis;
using SolvoRo.WCF.Serwis.RejestrKalendarzyHarmonogramow;
using SolvoRo.WCF.Serwis.RejestrKierownikow;
using SolvoRo.WCF.Serwis.RejestrKodow;
using SolvoRo.WCF.Serwis.RejestrNadgodzin;
using SolvoRo.WCF.Serwis.RejestrGrafikow;
using SolvoRo.WCF.Serwis.RejestrOdbic;
using SolvoRo.WCF.Serwis.RejestrPracownikow;
using Xunit;

namespace SolvoRo.Tests
{
    /// <summary>Login and the read operations through SerwisClient against an opened host.</summary>
    public class SerwisTests : IClassFixture<Usluga>
    {
        /// <summary>
        /// Shared by every test in the class, so the host stays open between tests.
        /// </summary>
        readonly Usluga _usluga;

        /// <summary>
        /// xUnit creates a new class instance for each test, so these inserts run before every
        /// test. DodajPracownika deletes first, which keeps repeated runs from adding rows.
        /// </summary>
        public SerwisTests(Usluga pUsluga)
        {
            _usluga = pUsluga;
            Usluga.DodajPracownika(601, "KARTA601", RoleUzytkownika.Pracownik | RoleUzytkownika.Kierownik, "S6", "Anna", "Kierownik");
            Usluga.DodajPracownika(602, "KARTA602", RoleUzytkownika.Pracownik, "S6", "Piotr", "Podwladny");
            Usluga.DodajPracownika(603, "KARTA603", RoleUzytkownika.Pracownik, "INNY", "Ewa", "Obca");
        }

        [Fact]
        public void ZalogujWithCardThenWithSessionUnknownCardFailsAndWylogujEndsTheSession()
        {
            using (var klient = _usluga.Klient())
            {
                // Surrounding spaces and lower case do not stop the card from logging in as 601.
                var odpowiedz = klient.Zaloguj(new TokenLogowania { Karta = " karta601 " });
                Assert.NotEqual(Guid.Empty, odpowiedz.GidSesji);
                Assert.Equal(601, odpowiedz.Uzytkownik.NumerEwidencyjny);
                Assert.Equal("Anna", odpowiedz.Uzytkownik.Imie);
                Assert.True(odpowiedz.Uzytkownik.Rola.HasFlag(RoleUzytkownika.Kierownik));
                Assert.Equal(601, odpowiedz.Uzytkownik.Klonuj().NumerEwidencyjny);
                // The session is stored as a row keyed by its Gid. The expected value is decimal
                // 601m, so the column must come back as a decimal.
                Assert.Equal(601m, Baza.Skalar(Baza.Komax, "SELECT NREWID FROM K_RCP2016_SESJE WHERE GID = @G", "G", odpowiedz.GidSesji));

                // Logging in with the session Gid keeps the same session instead of opening a new
                // one.
                var ponownie = klient.Zaloguj(new TokenLogowania { GidSesji = odpowiedz.GidSesji });
                Assert.Equal(odpowiedz.GidSesji, ponownie.GidSesji);
                Assert.Equal(601, ponownie.Uzytkownik.NumerEwidencyjny);

                // An unknown card and an unknown session both fault with
                // WyjatekPotrzebyPonownegoLogowania.
                Assert.Throws<FaultException<WyjatekPotrzebyPonownegoLogowania>>(() => klient.Zaloguj(new TokenLogowania { Karta = "NIEZNANA" }));
                Assert.Throws<FaultException<WyjatekPotrzebyPonownegoLogowania>>(() => klient.Zaloguj(new TokenLogowania { GidSesji = Guid.NewGuid() }));

                var token = new TokenLogowania { GidSesji = odpowiedz.GidSesji };
                // Logging out deletes the session row. After that, any call with the old token
                // faults the same way as an unknown session.
                klient.Wyloguj(token, new WylogujZadanie());
                Assert.Equal(0, Baza.Skalar(Baza.Komax, "SELECT COUNT(*) FROM K_RCP2016_SESJE WHERE GID = @G", "G", odpowiedz.GidSesji));
                Assert.Throws<FaultException<WyjatekPotrzebyPonownegoLogowania>>(() => klient.DajKody(token, new DajKodyZadanie { Grupa = 138 }));
            }
        }
    
        [Fact]
        public void HostOnAPortInUseFailsAndOpensOnceThePortIsFree()
        {
            var parametry = ParametryUslugi.Domyslne;
            parametry.Nazwa = "Zajety";
            // The port is offset from the fixture's, so the fixture's open host cannot be what
            // blocks it.
            parametry.Port = _usluga.Parametry.Port + 50;
            parametry.StringPolaczeniaKomax = Baza.Komax;
            parametry.StringPolaczeniaGlobe = Baza.Globe;
            parametry.StringPolaczeniaRaportow = Baza.Raporty;
            // Holding the port on loopback makes the host's open fail.
            var zajety = new TcpListener(IPAddress.Loopback, parametry.Port);
            zajety.Start();
            try
            {
                // A failed open reports a status that is not positive and leaves Host null rather
                // than throwing.
                Assert.False(parametry.UruchomHost().Status > 0);
                Assert.Null(parametry.Host);
            }
            finally { zajety.Stop(); }
            // Once the listener has stopped, the same parameters open a host. It is stopped again
            // so the port is free afterwards.
            parametry.UruchomHost();
            Assert.NotNull(parametry.Host);
            parametry.ZatrzymajHost();
        }

        /// <summary>
        /// Set to today because the last-day and overtime queries read current data. Swieto is a
        /// fixed day for the holiday test.
        /// </summary>
        static readonly DateTime Dzien = DateTime.Today;
        static readonly DateTime Swieto = new DateTime(2031, 5, 3);

        /// <summary>
        /// Replaces all punches of the employee with three rows: 7:00-7:00, 7:00-16:00 and
        /// 16:00-16:00. Only the kind 2 row gets the code "112" and the CZAS50 and CZAS100 values
        /// of 90 and 30.
        /// </summary>
        static void DodajDzien(int pNrewid, DateTime pDzien)
        {
            Baza.Wykonaj(Baza.Komax, "DELETE FROM K_RCP2016_ODBICIA WHERE NREWID = @N", "N", pNrewid);
            void Wiersz(int rodzaj, int od, int doGodziny, double czas50, double czas100) =>
                Baza.Wykonaj(Baza.Komax, "INSERT INTO K_RCP2016_ODBICIA (GID, NREWID, DZIEN, RODZAJ, GODZINAOD, GODZINADO, CZAS50, CZAS100, CZYNNOSC) VALUES (@G, @N, @D, @R, @O, @DO, @C50, @C100, @CZ)",
                    "G", Guid.NewGuid(), "N", pNrewid, "D", pDzien, "R", rodzaj, "O", pDzien.AddHours(od), "DO", pDzien.AddHours(doGodziny), "C50", czas50, "C100", czas100, "CZ", rodzaj == 2 ? "112" : "");
            Wiersz(4, 7, 7, 0, 0);
            Wiersz(2, 7, 16, 90, 30);
            Wiersz(1, 16, 16, 0, 0);
        }

        [Fact]
        public void ManagerSeesSubordinatesAndManagersAreListed()
        {
            // The token is obtained once, and every call below passes it.
            var token = _usluga.Zaloguj("KARTA601");
            using (var klient = _usluga.Klient())
            {
                // 601 sees itself and 602, but not 603. DajKierownikow then lists 601 and leaves
                // out 602, whose role has no manager flag.
                var pracownicy = klient.DajPracownikow(token, new DajPracownikowZadanie()).Rezultat.Select(p => p.NumerEwidencyjny).ToList();
                Assert.Contains(601, pracownicy);
                Assert.Contains(602, pracownicy);
                Assert.DoesNotContain(603, pracownicy);

                var kierownicy = klient.DajKierownikow(token, new DajKierownikowZadanie()).Rezultat;
                Assert.Contains(kierownicy, k => k.NumerEwidencyjny == 601 && k.Nazwisko == "Kierownik");
                Assert.DoesNotContain(kierownicy, k => k.NumerEwidencyjny == 602);
            }
        }

        [Fact]
        public void DajOdbiciaReturnsTheDayLatestFirstWithItsParameters()
        {
            DodajDzien(602, Dzien);
            var token = _usluga.Zaloguj("KARTA601");
            using (var klient = _usluga.Klient())
            {
                var zadanie = new DajOdbiciaZadanie { OkresOd = Dzien, OkresDo = Dzien };
                zadanie.NumeryEwidencyjne.Add(602);
                var odbicia = klient.DajOdbicia(token, zadanie).Rezultat;
                // Rows seeded with kinds 4, 2 and 1 come back latest first as Wyjscie, Czynnosc,
                // Przyjscie.
                Assert.Equal(new[] { RodzajeOdbic.Wyjscie, RodzajeOdbic.Czynnosc, RodzajeOdbic.Przyjscie }, odbicia.Select(o => o.Rodzaj).ToArray());
                // Each punch also carries employee data: the first name from K_OSOBY and an Etat
                // of 1 from the K_K1 row.
                Assert.All(odbicia, o => Assert.Equal("Piotr", o.Imie));
                Assert.All(odbicia, o => Assert.Equal(1m, o.Etat));

                // The last day with punches is today, the day DodajDzien just seeded, so all three
                // rows come back.
                var ostatni = klient.DajOdbiciaOstatniegoDnia(token, new DajOdbiciaOstatniegoDniaZadanie { NumerEwidencyjny = 602 }).Odbicia;
                Assert.Equal(3, ostatni.Count);
                Assert.All(ostatni, o => Assert.Equal(Dzien, o.Dzien));
            }
        }

        [Fact]
        public void DajNumeryDniCountsActivitiesAndTheNewFormFillsTheDay()
        {
            DodajDzien(602, Dzien);
            var token = _usluga.Zaloguj("KARTA601");
            using (var klient = _usluga.Klient())
            {
                var zadanie = new DajNumeryDniZadanie { DataOd = Dzien, DataDo = Dzien };
                // The single activity row gives IloscZarejestrowanychCzynnosci of 1. No acceptance
                // was written, so the day is not accepted, and 601 is not listed.
                var dni = klient.DajNumeryDni(token, zadanie).Rezultat;
                var dzien = Assert.Single(dni, d => d.NumerEwidencyjny == 602);
                Assert.Equal(1, dzien.IloscZarejestrowanychCzynnosci);
                Assert.False(dzien.CzyZaakceptowany);
                Assert.DoesNotContain(dni, d => d.NumerEwidencyjny == 601);

                // With CzyWszyscyPodlegli set, the newer form lists 601 as well, and reports the
                // K1 calendar from 602's contract.
                zadanie.CzyWszyscyPodlegli = true;
                var nowe = klient.DajNumeryDniPoNowemu(token, zadanie).Rezultat;
                Assert.Contains(nowe, d => d.NumerEwidencyjny == 601);
                Assert.Equal("K1", nowe.Single(d => d.NumerEwidencyjny == 602).Kalendarz);
            }
        }

        [Fact]
        public void DajParametryDniaGivesHolidayAndAbsenceOnlyForSubordinates()
        {
            Baza.Wykonaj(Baza.Komax, "DELETE FROM K_SWIETA WHERE DATA = @D", "D", Swieto);
            // Seeds a holiday on Swieto and an absence for 602 over days around it. Code C6 is
            // described in K_BKODY group 51.
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_SWIETA (DATA, OPIS, GID) VALUES (@D, 'Święto testowe', @G)", "D", Swieto, "G", Guid.NewGuid());
            Baza.Wykonaj(Baza.Komax, "DELETE FROM K_NIEOBEC WHERE NREWID = 602");
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_NIEOBEC (NREWID, DATAOD, DATADO, KODNIE) VALUES (602, '20310501', '20310510', 'C6')");
            Baza.Wykonaj(Baza.Komax, "DELETE FROM K_BKODY WHERE KODNUM = 51 AND KODSYMB = 'C6'");
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_BKODY (KODNUM, KODSYMB, TRESC) VALUES (51, 'C6', 'Choroba testowa')");
            var token = _usluga.Zaloguj("KARTA601");
            using (var klient = _usluga.Klient())
            {
                var dzien = klient.DajParametryDnia(token, new DajParametryDniaZadanie { Dzien = Swieto, NumerPracownika = 602 });
                Assert.True(dzien.CzySwieto);
                Assert.Equal("Święto testowe", dzien.SwietoOpis);
                Assert.True(dzien.CzyNieobecnosc);
                Assert.Equal("C6", dzien.NieobecnoscKod);
                Assert.Equal("Choroba testowa", dzien.NieobecnoscOpis);

                // 603 is not 601's subordinate, so the result has no holiday flag and a status
                // that is not positive.
                var obcy = klient.DajParametryDnia(token, new DajParametryDniaZadanie { Dzien = Swieto, NumerPracownika = 603 });
                Assert.False(obcy.CzySwieto);
                Assert.True(obcy.Komunikaty.Status <= 0);

                // Asking for two days for two employees gives only 602's two rows, and both fall
                // inside the absence.
                var dni = klient.DajParametryDni(token, new DajParametryDniZadanie { OkresOd = Swieto.AddDays(-1), OkresDo = Swieto, NumeryPracownikow = new[] { 602, 603 } }).Rezultat;
                Assert.Equal(2, dni.Count);
                Assert.All(dni, d => Assert.Equal(602, d.NumerEwidencyjny));
                Assert.True(dni.Single(d => d.Dzien == Swieto).CzySwieto);
                Assert.All(dni, d => Assert.Equal("C6", d.NieobecnoscKod));
            }
        }

        [Fact]
        public void CodesStartHourAndOvertimeLimit()
        {
            DodajDzien(602, Dzien);
            Baza.Wykonaj(Baza.Komax, "DELETE FROM K_BKODY WHERE KODNUM = 138 AND KODSYMB = 'T601'");
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_BKODY (KODNUM, KODSYMB, TRESC) VALUES (138, 'T601', 'Czynność testowa')");
            Baza.Wykonaj(Baza.Komax, "DELETE FROM K_HARMONOGRAMY WHERE NREWID = 602");
            // The schedule runs from 07:30 to 15:30 on Dzien. The start is therefore 07:30, the
            // end 15:30, and the working time 15:30 - 07:30 = 8 hours.
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_HARMONOGRAMY (NREWID, DATA, GODZINA_ROZPOCZECIA, GODZINA_ZAKONCZENIA) VALUES (602, @D, '07:30', '15:30')", "D", Dzien);
            var token = _usluga.Zaloguj("KARTA601");
            using (var klient = _usluga.Klient())
            {
                var kody = klient.DajKody(token, new DajKodyZadanie { Grupa = 138 }).Rezultat;
                Assert.Equal("Czynność testowa", kody.Opisz("T601"));

                var godzina = klient.DajGodzineRozpoczecia(token, new DajRozpoczeciePracyWDniuZadanie { NumerEwidencyjny = 602, Data = Dzien }).Godzina;
                Assert.Equal(new TimeSpan(7, 30, 0), godzina);
                Assert.Equal(new TimeSpan(15, 30, 0), InformatorKalendarzyHarmonogramow.DajGodzineZakonczeniaPracyWDniu(Baza.Komax, 602, Dzien));
                Assert.Equal(TimeSpan.FromHours(8), InformatorKalendarzyHarmonogramow.DajIloscGodzinPracyWDniu(Baza.Komax, 602, Dzien));

                // The 90 and 30 seeded on the activity row add up to 120, which the service
                // reports as two hours of overtime used. 416 is the limit it reports; the limit is
                // not exceeded and no messages are returned.
                var limit = klient.DajLimitNadgodzin(token, new DajLimitNadgodzinZadanie { NumerEwidencyjny = 602 });
                Assert.Equal(TimeSpan.FromHours(2), limit.WykorzystaneNadgodziny);
                Assert.False(limit.CzyPrzekroczenie);
                Assert.Equal(416, limit.LimitNadgodzin);
                Assert.Empty(limit.Komunikaty);
            }
        }
    }
}
