/*
 * Tests the ticket operations of the service client against a live host and the
 * K_RCP2016_ZGLOSZENIA table. Each test logs an employee in by card through the shared Usluga
 * fixture, opens a client, and calls the service with that token. Results are checked both in the
 * responses (message titles, returned tickets) and directly in the database through Baza.Skalar.
 * The Dodaj helper adds a ticket and reads it back so that the edit and delete tests start from a
 * stored row.
 */
using System;
using System.Linq;
using SolvoRo.WCF.Serwis;
using SolvoRo.WCF.Serwis.RejestrZgloszen;
using SolvoRo.WindowsForms.Fundament;
using SolvoRo.WindowsForms.Fundament.Serwis;
using Xunit;

namespace SolvoRo.Tests
{
    /// <summary>Tickets (K_RCP2016_ZGLOSZENIA) through SerwisClient against an opened host.</summary>
    public class ZgloszeniaTests : IClassFixture<Usluga>
    {
        /// <summary>
        /// One Usluga instance is shared by every test in this class through IClassFixture.
        /// </summary>
        readonly Usluga _usluga;

        public ZgloszeniaTests(Usluga pUsluga)
        {
            _usluga = pUsluga;
            // xUnit builds the class anew for each test, so both employees are registered again
            // before every test with the same numbers and cards. Card 801 also has the Kadry role.
            Usluga.DodajPracownika(800, "KARTA800", RoleUzytkownika.Pracownik, "Z8", "Adam", "Nowak");
            Usluga.DodajPracownika(801, "KARTA801", RoleUzytkownika.Pracownik | RoleUzytkownika.Kadry, "Z8", "Beata", "Kowalska");
        }

        /// <summary>
        /// The tests later find the stored row by the Gid this object carries, so no Gid is
        /// assigned here.
        /// </summary>
        static Zgloszenie Nowe(string pTytul) => new Zgloszenie { Tytul = pTytul, Miejsce = "Hala 1", Opis = "Czytnik nie działa" };

        Zgloszenie Dodaj(SerwisClient pKlient, TokenLogowania pToken, string pTytul)
        {
            var z = Nowe(pTytul);
            // Single throws unless the response holds exactly one message, so this also checks
            // that no extra messages come back.
            Assert.Equal("Serwis_S6", pKlient.DodajZgloszenie(pToken, new ZadanieEdycjiZgloszenia { Zgloszenie = z }).Komunikaty.Single().Tytul);
            return pKlient.DajZgloszenie(pToken, new DajZgloszenieZadanie { Gid = z.Gid }).Zgloszenie;
        }

        [Fact]
        public void DodajZgloszenieStoresOpenTicketOfCallerAndRefusesOneWithoutTitle()
        {
            var token = _usluga.Zaloguj("KARTA800");
            using (var klient = _usluga.Klient())
            {
                var z = Nowe("Czytnik przy bramie");
                // The status is set to closed on purpose: the assertion below expects the stored
                // STATUS to be 0, so a new ticket is saved as open whatever the caller sends.
                z.Status = StatusyZgloszenia.Zamkniete;
                var odpowiedz = klient.DodajZgloszenie(token, new ZadanieEdycjiZgloszenia { Zgloszenie = z });
                var komunikat = odpowiedz.Komunikaty.Single();
                Assert.Equal(RodzajeKomunikatu.Informacja, komunikat.Rodzaj);
                Assert.Equal("Serwis_S6", komunikat.Tytul);
                Assert.Equal(0, Baza.Skalar(Baza.Komax, "SELECT STATUS FROM K_RCP2016_ZGLOSZENIA WHERE GID = @G", "G", z.Gid));
                // The submitter is written as surname then first name of the employee behind the
                // token (card KARTA800 is Adam Nowak).
                Assert.Equal("Nowak Adam", Baza.Skalar(Baza.Komax, "SELECT ZGLASZAJACY FROM K_RCP2016_ZGLOSZENIA WHERE GID = @G", "G", z.Gid));
                Assert.Equal("Czytnik przy bramie", Baza.Skalar(Baza.Komax, "SELECT TYTUL FROM K_RCP2016_ZGLOSZENIA WHERE GID = @G", "G", z.Gid));

                // A title of only spaces counts as missing.
                var bezTytulu = Nowe("  ");
                odpowiedz = klient.DodajZgloszenie(token, new ZadanieEdycjiZgloszenia { Zgloszenie = bezTytulu });
                // Komunikaty.Status is an int, so the expected enum value is cast to compare.
                Assert.Equal((int)RodzajeKomunikatu.Bledy, odpowiedz.Komunikaty.Status);
                Assert.Equal("Brak tytułu zgłoszenia", odpowiedz.Komunikaty.Single().Tytul);
                // A refused ticket leaves no row behind.
                Assert.Equal(0, Baza.Skalar(Baza.Komax, "SELECT COUNT(*) FROM K_RCP2016_ZGLOSZENIA WHERE GID = @G", "G", bezTytulu.Gid));
            }
        }

        [Fact]
        public void DajZgloszenieReturnsTicketByGidAndNoneForUnknownGid()
        {
            var token = _usluga.Zaloguj("KARTA800");
            using (var klient = _usluga.Klient())
            {
                var z = Nowe("Brak papieru w drukarce");
                klient.DodajZgloszenie(token, new ZadanieEdycjiZgloszenia { Zgloszenie = z });

                var zapisane = klient.DajZgloszenie(token, new DajZgloszenieZadanie { Gid = z.Gid }).Zgloszenie;
                Assert.Equal(z.Gid, zapisane.Gid);
                Assert.Equal("Brak papieru w drukarce", zapisane.Tytul);
                Assert.Equal("Hala 1", zapisane.Miejsce);
                Assert.Equal("Czytnik nie działa", zapisane.Opis);
                Assert.Equal(StatusyZgloszenia.Otwarte, zapisane.Status);
                Assert.Equal("Nowak Adam", zapisane.Zglaszajacy);

                // An unknown Gid gives a null ticket rather than an error.
                Assert.Null(klient.DajZgloszenie(token, new DajZgloszenieZadanie { Gid = Guid.NewGuid() }).Zgloszenie);
            }
        }

        [Fact]
        public void DajZgloszeniaFiltersByStatusDateRangeAndArchiveNewestFirst()
        {
            // Rows from February and March 2031 are cleared first so that rows left by earlier
            // runs cannot enter the expected lists.
            Baza.Wykonaj(Baza.Komax, "DELETE FROM K_RCP2016_ZGLOSZENIA WHERE DATA >= @OD AND DATA < @DO", "OD", new DateTime(2031, 2, 1), "DO", new DateTime(2031, 4, 1));
            // A is open and B is in progress, both inside the range. C has status 2, which is not
            // in the filter. D on 3 March and E on 28 February fall outside the range. F is in
            // range but is the only row flagged as archived.
            foreach (var (tytul, data, status) in new[] {
                ("A", new DateTime(2031, 3, 1, 8, 0, 0), 0), ("B", new DateTime(2031, 3, 2, 16, 30, 0), 1),
                ("C", new DateTime(2031, 3, 2, 9, 0, 0), 2), ("D", new DateTime(2031, 3, 3, 10, 0, 0), 0),
                ("E", new DateTime(2031, 2, 28, 23, 0, 0), 0), ("F", new DateTime(2031, 3, 1, 12, 0, 0), 0) })
                Baza.Wykonaj(Baza.Komax, "INSERT INTO K_RCP2016_ZGLOSZENIA (GID, DATA, DATA_ZMIANY, STATUS, TYTUL, ARCHIWALNE) VALUES (@G, @D, @D, @S, @T, @A)",
                    "G", Guid.NewGuid(), "D", data, "S", status, "T", tytul, "A", tytul == "F");

            var token = _usluga.Zaloguj("KARTA800");
            using (var klient = _usluga.Klient())
            {
                // F is archived: listed when the archive flag is not given, and only by its value.
                foreach (var (archiwalne, oczekiwane) in new[] { ((bool?)null, "B F A"), (true, "F"), (false, "B A") })
                {
                    // DataDo is midnight of 2 March, yet B at 16:30 that day is expected, so the
                    // upper bound takes in the whole day. Newest first gives B (2 Mar 16:30), F (1
                    // Mar 12:00), A (1 Mar 8:00).
                    var odpowiedz = klient.DajZgloszenia(token, new DajZgloszeniaZadanie
                    {
                        CzyArchiwalne = archiwalne,
                        DataOd = new DateTime(2031, 3, 1),
                        DataDo = new DateTime(2031, 3, 2),
                        Statusy = new[] { StatusyZgloszenia.Otwarte, StatusyZgloszenia.WTrakcieRealizacji }
                    });
                    // Joining the titles checks both which tickets come back and their order.
                    Assert.Equal(oczekiwane, string.Join(" ", odpowiedz.Zgloszenia.Select(z => z.Tytul)));
                }
            }
        }

        [Fact]
        public void EdytujZgloszenieStoresChangesAndNamesWhoChangedTheStatus()
        {
            using (var klient = _usluga.Klient())
            {
                // The ticket is submitted by KARTA800 and then edited by KARTA801, so submitter
                // and changer can be told apart.
                var z = Dodaj(klient, _usluga.Zaloguj("KARTA800"), "Zacina się bramka");
                var token = _usluga.Zaloguj("KARTA801");

                z.Opis = "Bramka nr 2";
                Assert.Equal("Serwis_S8", klient.EdytujZgloszenie(token, new ZadanieEdycjiZgloszenia { Zgloszenie = z }).Komunikaty.Single().Tytul);
                var zapisane = klient.DajZgloszenie(token, new DajZgloszenieZadanie { Gid = z.Gid }).Zgloszenie;
                Assert.Equal("Bramka nr 2", zapisane.Opis);
                // Changing only the description leaves the changer empty.
                Assert.Equal("", zapisane.Zmieniajacy);

                // The second edit starts from the ticket read back from the service, not the local
                // object.
                zapisane.Status = StatusyZgloszenia.WTrakcieRealizacji;
                zapisane.Realizacja = "Wezwano serwis";
                Assert.Equal("Serwis_S8", klient.EdytujZgloszenie(token, new ZadanieEdycjiZgloszenia { Zgloszenie = zapisane }).Komunikaty.Single().Tytul);
                zapisane = klient.DajZgloszenie(token, new DajZgloszenieZadanie { Gid = z.Gid }).Zgloszenie;
                Assert.Equal(StatusyZgloszenia.WTrakcieRealizacji, zapisane.Status);
                Assert.Equal("Wezwano serwis", zapisane.Realizacja);
                // Only the status change records the editor's name, while the submitter stays
                // unchanged.
                Assert.Equal("Kowalska Beata", zapisane.Zmieniajacy);
                Assert.Equal("Nowak Adam", zapisane.Zglaszajacy);

                // A request with no ticket yields a single Serwis_S7 message instead of a fault.
                var bezZgloszenia = klient.EdytujZgloszenie(token, new ZadanieEdycjiZgloszenia());
                Assert.Equal("Serwis_S7", bezZgloszenia.Komunikaty.Single().Tytul);
            }
        }

        [Fact]
        public void UsunZgloszenieRemovesTicket()
        {
            var token = _usluga.Zaloguj("KARTA800");
            using (var klient = _usluga.Klient())
            {
                var z = Dodaj(klient, token, "Do usunięcia");
                Assert.Equal("Serwis_S9", klient.UsunZgloszenie(token, new ZadanieUsunieciaZgloszenia { Gid = z.Gid }).Komunikaty.Single().Tytul);
                // Removal is checked both through the service and by counting rows in the table.
                Assert.Null(klient.DajZgloszenie(token, new DajZgloszenieZadanie { Gid = z.Gid }).Zgloszenie);
                Assert.Equal(0, Baza.Skalar(Baza.Komax, "SELECT COUNT(*) FROM K_RCP2016_ZGLOSZENIA WHERE GID = @G", "G", z.Gid));
            }
        }
    }
}
