using System;
using System.ServiceModel;
using SolvoRo.WCF.Serwis;
using SolvoRo.WindowsForms.Fundament.Serwis;

namespace SolvoRo.Tests
{
    /// <summary>
    /// One endpoint opened the way the host programs open it (ParametryUslugi.UruchomHost) on the
    /// SQL stand-in, and clients of it; employees with cards for logging in.
    /// </summary>
    public sealed class Usluga : IDisposable
    {
        static int _nastepnyPort = int.Parse(Environment.GetEnvironmentVariable("SOLVORO_HTTP_PORT") ?? "18790");

        public ParametryUslugi Parametry { get; }

        public Usluga()
        {
            Parametry = ParametryUslugi.Domyslne;
            Parametry.Nazwa = "Test";
            Parametry.Port = _nastepnyPort++;
            Parametry.StringPolaczeniaKomax = Baza.Komax;
            Parametry.StringPolaczeniaGlobe = Baza.Globe;
            Parametry.StringPolaczeniaRaportow = Baza.Raporty;

            var komunikaty = Parametry.UruchomHost();
            if (Parametry.Host == null)
                throw new InvalidOperationException("Host not opened: " + string.Join("; ", komunikaty));
        }

        public SerwisClient Klient() =>
            new SerwisClient(new BasicHttpBinding { MaxReceivedMessageSize = 10_000_000 }, new EndpointAddress(Parametry.Adres));

        /// <summary>Seeds an employee (K_OSOBY, K_OSOBY1, an open K_K1 contract) with a card.</summary>
        public static Guid DodajPracownika(int pNrewid, string pKarta, RoleUzytkownika pRola, string pPion = "P1", string pImie = "Jan", string pNazwisko = "Test")
        {
            Guid gid = Guid.NewGuid();
            foreach (var tabela in new[] { "K_OSOBY", "K_OSOBY1", "K_K1" })
                Baza.Wykonaj(Baza.Komax, $"DELETE FROM {tabela} WHERE NREWID = @N", "N", pNrewid);
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_OSOBY (NREWID, GID, IMIE, NAZWISKO) VALUES (@N, @G, @I, @Z)", "N", pNrewid, "G", gid, "I", pImie, "Z", pNazwisko);
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_OSOBY1 (NREWID, ZEWN_ROLA, ZEWN_KARTA) VALUES (@N, @R, @K)", "N", pNrewid, "R", (int)pRola, "K", pKarta);
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_K1 (NREWID, DU, DR, ZN, PION, ETAT, KALENDARZ) VALUES (@N, '20000101', '', 'U', @P, 1, 'K1')", "N", pNrewid, "P", pPion);
            return gid;
        }

        /// <summary>Logs in with a card and returns the session token.</summary>
        public TokenLogowania Zaloguj(string pKarta)
        {
            using (var klient = Klient())
                return new TokenLogowania { GidSesji = klient.Zaloguj(new TokenLogowania { Karta = pKarta }).GidSesji };
        }

        public void Dispose() => Parametry.ZatrzymajHost();
    }
}
