using System;
using System.Linq;
using System.ServiceModel;
using SolvoRo.WCF.Serwis;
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
        readonly Usluga _usluga;

        public SerwisTests(Usluga pUsluga)
        {
            _usluga = pUsluga;
            Usluga.DodajPracownika(601, "KARTA601", RoleUzytkownika.Pracownik | RoleUzytkownika.Kierownik, "S6", "Anna", "Kierownik");
            Usluga.DodajPracownika(602, "KARTA602", RoleUzytkownika.Pracownik, "S6", "Piotr", "Podwladny");
            Usluga.DodajPracownika(603, "KARTA603", RoleUzytkownika.Pracownik, "INNY", "Ewa", "Obca");
        }

        [Fact]
        public void ZalogujWithCardThenWithSessionAndUnknownCardFails()
        {
            using (var klient = _usluga.Klient())
            {
                var odpowiedz = klient.Zaloguj(new TokenLogowania { Karta = " karta601 " });
                Assert.NotEqual(Guid.Empty, odpowiedz.GidSesji);
                Assert.Equal(601, odpowiedz.Uzytkownik.NumerEwidencyjny);
                Assert.Equal("Anna", odpowiedz.Uzytkownik.Imie);
                Assert.True(odpowiedz.Uzytkownik.Rola.HasFlag(RoleUzytkownika.Kierownik));
                Assert.Equal(601m, Baza.Skalar(Baza.Komax, "SELECT NREWID FROM K_RCP2016_SESJE WHERE GID = @G", "G", odpowiedz.GidSesji));

                var ponownie = klient.Zaloguj(new TokenLogowania { GidSesji = odpowiedz.GidSesji });
                Assert.Equal(odpowiedz.GidSesji, ponownie.GidSesji);
                Assert.Equal(601, ponownie.Uzytkownik.NumerEwidencyjny);

                Assert.Throws<FaultException<WyjatekPotrzebyPonownegoLogowania>>(() => klient.Zaloguj(new TokenLogowania { Karta = "NIEZNANA" }));
                Assert.Throws<FaultException<WyjatekPotrzebyPonownegoLogowania>>(() => klient.Zaloguj(new TokenLogowania { GidSesji = Guid.NewGuid() }));
            }
        }
    }
}
