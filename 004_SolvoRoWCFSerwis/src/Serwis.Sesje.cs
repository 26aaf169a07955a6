/*
 * Turns a login token into a session and a user for the current call, setting _sesja and
 * _uzytkownik. A token with a session GUID continues that session and extends its expiry. A token
 * with a card looks the card up in the main Komax database and then in the alternative ones, and
 * stores a new session. A card found in an alternative database rewrites the connection strings in
 * _parametry first. The new session INSERT and the DajUzytkownika queries therefore go to the
 * database where the card was found.
 */
using System;
using System.Data.SqlClient;
using System.ServiceModel;
using SolvoRo.Fundament;
using SolvoRo.WCF.Serwis.RejestrKierownikow;

namespace SolvoRo.WCF.Serwis
{
    public partial class Serwis
    {
        #region Inicjacja sesji

        /// <summary>
        /// Weryfikuje token: żywa sesja o podanym identyfikatorze jest kontynuowana, a karta
        /// przypisana do pracownika otwiera nową sesję. Buduje użytkownika sesji.
        /// </summary>
        /// <param name="pToken">Token</param>
        /// <returns>Czy sesja została zainicjowana</returns>
        private bool InicjujSesje(TokenLogowania pToken)
        {
            Sesja sesja;

            // A non-empty GidSesji takes precedence, so any card in the same token is ignored.
            if (pToken.GidSesji != Guid.Empty)
            {
                if (!Sesja.SELECT(pToken.GidSesji, _parametry.StringPolaczeniaKomax, out sesja))
                {
                    throw new FaultException<WyjatekPotrzebyPonownegoLogowania>(
                        new WyjatekPotrzebyPonownegoLogowania(),
                        Properties.Resources.Błędny_identyfikator_sesji_lub_sesja_wygasła);
                }

                // The expiry slides: each call moves it to now plus LimitCzasuSesji minutes. With
                // a limit of 30, a session expires 30 minutes after its last use.
                sesja.DataWygasniecia = DateTime.Now.AddMinutes(_parametry.LimitCzasuSesji);
                sesja.UPDATE(_parametry.StringPolaczeniaKomax);
            }
            else if (!string.IsNullOrWhiteSpace(pToken.Karta))
            {
                int nrewid = ZnajdzKarte(pToken.Karta);

                // A number of 0 or less means no database had the card.
                if (nrewid <= 0)
                {
                    throw new FaultException<WyjatekPotrzebyPonownegoLogowania>(
                        new WyjatekPotrzebyPonownegoLogowania(),
                        Properties.Resources.Karta_nie_jest_przypisana_do_żadnego_z_pracowników);
                }

                sesja = Sesja.Domyslna;
                // A new session's expiry is counted from DataNawiazania, not from DateTime.Now.
                sesja.DataWygasniecia = sesja.DataNawiazania.AddMinutes(_parametry.LimitCzasuSesji);
                sesja.Karta = pToken.Karta;
                sesja.NumerEwidencyjny = nrewid;
                sesja.INSERT(_parametry.StringPolaczeniaKomax);
            }
            else
            {
                // With neither a session GUID nor a card, no fault is raised, and _sesja and
                // _uzytkownik are left as they were.
                return false;
            }

            // Kultura is assigned only after UPDATE or INSERT has run.
            sesja.Kultura = pToken.Kultura;
            _sesja = sesja;
            _uzytkownik = DajUzytkownika(sesja.NumerEwidencyjny, _parametry.StringPolaczeniaKomax);

            // The result is true only if DajUzytkownika found a K_OSOBY1 row for the session's
            // employee number.
            return _uzytkownik != null;
        }

        /// <summary>
        /// Szuka karty w bazie głównej, a potem w alternatywnych bazach Komax (jak test karty
        /// w ustawieniach usługi). Karta znaleziona w bazie alternatywnej przełącza parametry na
        /// jej zestaw stringów połączenia; Wyloguj przywraca zapamiętane.
        /// </summary>
        /// <returns>Numer ewidencyjny albo 0</returns>
        private int ZnajdzKarte(string pKarta)
        {
            int nrewid = ZnajdzKarte(pKarta, _parametry.StringPolaczeniaKomax);

            // The loop stops at the first database that knows the card. With three alternatives
            // and the card in the second one, the main database, the first and the second are
            // tried.
            for (int i = 0; nrewid <= 0 && i < _parametry.AlternatywneStringiPolaczeniaKomax.Count; i++)
            {
                nrewid = ZnajdzKarte(pKarta, _parametry.AlternatywneStringiPolaczeniaKomax[i]);

                if (nrewid > 0)
                {
                    // The Globe and report strings switch only when their lists have an entry at
                    // the same index; otherwise they keep their current values.
                    _parametry.Save = _parametry.Klonuj();
                    _parametry.StringPolaczeniaKomax = _parametry.AlternatywneStringiPolaczeniaKomax[i];
                    if (i < _parametry.AlternatywneStringiPolaczeniaGlobe.Count)
                        _parametry.StringPolaczeniaGlobe = _parametry.AlternatywneStringiPolaczeniaGlobe[i];
                    if (i < _parametry.AlternatywneStringiPolaczeniaRaportow.Count)
                        _parametry.StringPolaczeniaRaportow = _parametry.AlternatywneStringiPolaczeniaRaportow[i];
                }
            }

            return nrewid;
        }

        private static int ZnajdzKarte(string pKarta, string pStringPolaczenia)
        {
            // An empty alternative entry counts as "not found" without opening any connection.
            if (string.IsNullOrWhiteSpace(pStringPolaczenia))
                return 0;

            using (SqlConnection polaczenie = new SqlConnection(pStringPolaczenia))
            {
                polaczenie.Open();

                // Both sides are trimmed and upper-cased, so a token card " ab12 " matches a
                // stored "AB12". If several employees share a card, ExecuteScalar returns the
                // first row's NREWID.
                string sql = "SELECT NREWID FROM K_OSOBY1 WHERE LTRIM(RTRIM(UPPER(ZEWN_KARTA))) = LTRIM(RTRIM(UPPER(@ZEWN_KARTA)))";

                using (SqlCommand polecenie = new SqlCommand(sql, polaczenie))
                {
                    polecenie.Parameters.AddWithValue("ZEWN_KARTA", pKarta);

                    return polecenie.ExecuteScalar().DajDBInt();
                }
            }
        }

        /// <summary>
        /// Buduje użytkownika sesji z K_OSOBY1 (rola) i K_OSOBY (dane osobowe). Podlegli to sam
        /// użytkownik oraz, dla kierownika, pracownicy pionów jego aktualnej umowy (K_K1.PION).
        /// Administrator i kadry mają uprawnienia do wszystkich pracowników.
        /// </summary>
        private static Uzytkownik DajUzytkownika(int pNumerEwidencyjny, string pStringPolaczenia)
        {
            using (SqlConnection polaczenie = new SqlConnection(pStringPolaczenia))
            {
                polaczenie.Open();

                Uzytkownik uzytkownik = null;

                // Because of the LEFT OUTER JOIN, a person with a K_OSOBY1 row but no K_OSOBY row
                // still yields a user. Rola is tested with HasFlag, so Administrator or Kadry
                // gives access to all employees, and only Administrator processes service reports.
                string sql =
                    "SELECT a.NREWID,a.ZEWN_ROLA,b.GID,b.IMIE,b.NAZWISKO FROM K_OSOBY1 a LEFT OUTER JOIN K_OSOBY b ON b.NREWID = a.NREWID " +
                    "WHERE a.NREWID = @NREWID";

                using (SqlCommand polecenie = new SqlCommand(sql, polaczenie))
                {
                    polecenie.Parameters.AddWithValue("NREWID", pNumerEwidencyjny);

                    using (SqlDataReader odczyt = polecenie.ExecuteReader())
                    {
                        if (odczyt.Read())
                        {
                            Kierownik osoba = new Kierownik(odczyt);

                            uzytkownik = new Uzytkownik
                            {
                                Gid = osoba.Gid,
                                Imie = osoba.Imie,
                                Nazwisko = osoba.Nazwisko,
                                NumerEwidencyjny = osoba.NumerEwidencyjny,
                                Rola = osoba.Rola,
                                CzyUprawnieniaDoWszystkichPracownikow = osoba.Rola.HasFlag(RoleUzytkownika.Administrator) || osoba.Rola.HasFlag(RoleUzytkownika.Kadry),
                                CzyPrzetwarzaZgloszeniaSerwisowe = osoba.Rola.HasFlag(RoleUzytkownika.Administrator)
                            };
                        }
                    }
                }

                if (uzytkownik == null)
                    return null;

                // The user is always the first entry of both of their own number lists, whatever
                // the role.
                uzytkownik.NumeryEwidencyjne.Add(uzytkownik.NumerEwidencyjny);
                uzytkownik.PodlegliNumeryEwidencyjne.Add(uzytkownik.NumerEwidencyjny);

                // The query takes the user's contracts valid today, where DU is not later than
                // today and DR is empty or not earlier than today. It pairs each with every
                // contract in the same PION valid today, the user's own included. The dates are
                // 'yyyyMMdd' text, so string comparison keeps calendar order.
                sql =
                    "SELECT A.PION,B.NREWID,C.GID FROM K_K1 A " +
                    "INNER JOIN K_K1 B ON B.PION = A.PION AND B.DU <= @DZIEN AND (B.DR = '' OR B.DR >= @DZIEN) " +
                    "LEFT OUTER JOIN K_OSOBY C ON C.NREWID = B.NREWID " +
                    "WHERE A.NREWID = @NREWID AND A.DU <= @DZIEN AND (A.DR = '' OR A.DR >= @DZIEN)";

                using (SqlCommand polecenie = new SqlCommand(sql, polaczenie))
                {
                    polecenie.Parameters.AddWithValue("NREWID", pNumerEwidencyjny);
                    polecenie.Parameters.AddWithValue("DZIEN", DateTime.Today.ToString("yyyyMMdd"));

                    using (SqlDataReader odczyt = polecenie.ExecuteReader())
                    {
                        while (odczyt.Read())
                        {
                            // Piony is filled for every role, not only for managers, and each
                            // division is stored once.
                            string pion = odczyt["PION"].DajDBString().Trim();
                            if (!uzytkownik.Piony.Contains(pion))
                                uzytkownik.Piony.Add(pion);

                            int podlegly = odczyt["NREWID"].DajDBInt();
                            // Subordinates are added only for the Kierownik flag. Since the user's
                            // own number is already in the list, the user's GID never enters
                            // PodlegliIdentyfikatory. An employee found through several divisions
                            // is added once.
                            if (uzytkownik.Rola.HasFlag(RoleUzytkownika.Kierownik) && !uzytkownik.PodlegliNumeryEwidencyjne.Contains(podlegly))
                            {
                                uzytkownik.PodlegliNumeryEwidencyjne.Add(podlegly);
                                uzytkownik.PodlegliIdentyfikatory.Add(odczyt["GID"].DajDBGuid());
                            }
                        }
                    }
                }

                return uzytkownik;
            }
        }

        #endregion
    }
}
