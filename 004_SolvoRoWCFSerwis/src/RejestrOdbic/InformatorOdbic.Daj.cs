/*
 * Builds a filtered SELECT over K_RCP2016_ODBICIA from a ParametryWyboruOdbic and reads each
 * returned row into an Odbicie. Each active filter adds one SQL fragment to wWarunki and its
 * values to wParametrySql. The fragments are joined with AND, so a row must meet every filter.
 * DajListe turns a list of values into numbered parameters for the IN clauses. The second Daj
 * overload fills the parameters for the automatic-acceptance user and passes them to the first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;

namespace SolvoRo.WCF.Serwis.RejestrOdbic {
    public static partial class InformatorOdbic {
        /// <summary>
        /// Odbicia wybrane parametrami (Gids, numery ewidencyjne, okres dni, czekające na akceptację
        /// przez wskazanego) i widoczne dla użytkownika: wszystkie przy uprawnieniach do wszystkich
        /// pracowników, inaczej jego własne, jego podległych i dni, w których jest akceptującym.
        /// Każdy dzień od najpóźniejszego: wyjście, czynności malejąco, przyjście na końcu.
        /// W cichym trybie błąd jest tylko notowany (Trace), a wynik pusty.
        /// </summary>
        public static Odbicia Daj(ParametryWyboruOdbic pParametry, string pStringPolaczenia, bool pCzyCichyTryb) {
            // This check sits outside the try, so missing parameters throw even in silent mode.
            if (null == pParametry)
                throw new ArgumentNullException(nameof(pParametry), "Parametry wyboru odbić nie zostały przekazane parametrem");

            Odbicia wOdbicia = new Odbicia();
            List<string> wWarunki = new List<string>();
            List<SqlParameter> wParametrySql = new List<SqlParameter>();

            // An empty list adds no condition and so does not filter; two Gids give "A.GID IN
            // (@GID0,@GID1)".
            if (pParametry.Gids.Count > 0)
                wWarunki.Add("A.GID IN (" + DajListe("GID", pParametry.Gids, wParametrySql) + ")");
            if (pParametry.NumeryEwidencyjne.Count > 0)
                wWarunki.Add("A.NREWID IN (" + DajListe("NREWID", pParametry.NumeryEwidencyjne, wParametrySql) + ")");
            if (pParametry.OkresOd.HasValue) {
                wWarunki.Add("A.DZIEN >= @OKRESOD");
                // Date drops the time of day, so an OkresOd of 14:00 still starts at midnight of
                // that day.
                wParametrySql.Add(new SqlParameter("OKRESOD", pParametry.OkresOd.Value.Date));
            }
            if (pParametry.OkresDo.HasValue) {
                wWarunki.Add("A.DZIEN <= @OKRESDO");
                wParametrySql.Add(new SqlParameter("OKRESDO", pParametry.OkresDo.Value.Date));
            }
            // Czekające na akceptację: dzień, w którym przyjście wskazuje akceptującego, a ten jeszcze
            // nie akceptował (ten sam warunek co MenadzerOdbic.Akceptuj).
            if (pParametry.TylkoCzekajaceNaAkceptacjePrzez != Guid.Empty) {
                wWarunki.Add("EXISTS (SELECT B.GID FROM K_RCP2016_ODBICIA B WHERE B.NREWID = A.NREWID AND B.DZIEN = A.DZIEN AND B.RODZAJ = 4 AND B.AKCEPTUJACYDNIA = @CZEKAJACENA) AND UPPER(A.AKCEPTACJE) NOT LIKE @CZEKAJACENAX");
                wParametrySql.Add(new SqlParameter("CZEKAJACENA", pParametry.TylkoCzekajaceNaAkceptacjePrzez));
                // The uppercased Guid is wrapped in %, so NOT LIKE drops every row whose
                // uppercased AKCEPTACJE contains that Guid anywhere.
                wParametrySql.Add(new SqlParameter("CZEKAJACENAX", "%" + pParametry.TylkoCzekajaceNaAkceptacjePrzez.ToString().ToUpper(CultureInfo.InvariantCulture) + "%"));
            }
            if (!pParametry.Uzytkownik.CzyUprawnieniaDoWszystkichPracownikow) {
                // The user's own number is always visible, and Contains skips repeats. For
                // example, own number 5 with subordinates 5 and 7 gives only WIDOCZNY0=5 and
                // WIDOCZNY1=7.
                Collection<int> wWidoczni = new Collection<int> { pParametry.Uzytkownik.NumerEwidencyjny };
                foreach (int wNumer in pParametry.Uzytkownik.PodlegliNumeryEwidencyjne)
                    if (!wWidoczni.Contains(wNumer))
                        wWidoczni.Add(wNumer);
                // A row outside the visible numbers still passes when a kind-4 row for the same
                // employee and day names this user in AKCEPTUJACYDNIA.
                wWarunki.Add("(A.NREWID IN (" + DajListe("WIDOCZNY", wWidoczni, wParametrySql) + ") OR EXISTS (SELECT B.GID FROM K_RCP2016_ODBICIA B WHERE B.NREWID = A.NREWID AND B.DZIEN = A.DZIEN AND B.RODZAJ = 4 AND B.AKCEPTUJACYDNIA = @UZYTKOWNIK))");
                wParametrySql.Add(new SqlParameter("UZYTKOWNIK", pParametry.Uzytkownik.Gid));
            }

            // With no conditions every row is read. Rows are sorted by employee ascending, then by
            // day and both times descending, then by kind ascending.
            string wSqlCommandText = "SELECT A.* FROM K_RCP2016_ODBICIA A"
                + (wWarunki.Count > 0 ? " WHERE " + string.Join(" AND ", wWarunki) : "")
                + " ORDER BY A.NREWID,A.DZIEN DESC,A.GODZINAOD DESC,A.GODZINADO DESC,A.RODZAJ";

            try {
                using (SqlConnection wSqlConnection = new SqlConnection(pStringPolaczenia)) {
                    wSqlConnection.Open();
                    using (SqlCommand wSqlCommand = new SqlCommand(wSqlCommandText, wSqlConnection)) {
                        wSqlCommand.Parameters.AddRange(wParametrySql.ToArray());
                        using (SqlDataReader wSqlDataReader = wSqlCommand.ExecuteReader()) {
                            while (wSqlDataReader.Read()) {
                                wOdbicia.Add(new Odbicie(wSqlDataReader));
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Clearing means rows read before the failure are never returned as a partial
                // result.
                wOdbicia.Clear();
                if (pCzyCichyTryb) {
                    Trace.TraceError(ex.Message);
                    return wOdbicia;
                }
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }

            return wOdbicia;
        }

        /// <summary>
        /// Odbicia podanych pracowników (lub Gids) z dni od pOkresOd do pOkresDo, wybierane jak przez
        /// proces automatyczny (użytkownik automatycznej akceptacji widzi wszystkich).
        /// </summary>
        public static Odbicia Daj(string pStringPolaczenia, Collection<Guid> pGids, Collection<int> pNumeryEwidencyjne, DateTime pOkresOd, DateTime pOkresDo, bool pCzyCichyTryb) {
            // Both period bounds are always set here, so this overload always filters by date.
            ParametryWyboruOdbic wParametry = new ParametryWyboruOdbic(Uzytkownik.UzytkownikAutomatycznejAkceptacji) {
                Gids = pGids,
                NumeryEwidencyjne = pNumeryEwidencyjne,
                OkresOd = pOkresOd,
                OkresDo = pOkresDo
            };
            return Daj(wParametry, pStringPolaczenia, pCzyCichyTryb);
        }

        /// <summary>
        /// Lista parametrów @NAZWA0,@NAZWA1,… dla IN (…); parametry trafiają do pParametrySql.
        /// </summary>
        private static string DajListe<T>(string pNazwa, IEnumerable<T> pWartosci, List<SqlParameter> pParametrySql) {
            List<string> wNazwy = new List<string>();
            foreach (T wWartosc in pWartosci) {
                // The counter restarts in each call, but every list uses its own prefix (GID,
                // NREWID, WIDOCZNY), so names don't clash. The SqlParameter is named without the
                // @, while the SQL text uses it.
                string wNazwaParametru = pNazwa + wNazwy.Count.ToString(CultureInfo.InvariantCulture);
                wNazwy.Add("@" + wNazwaParametru);
                pParametrySql.Add(new SqlParameter(wNazwaParametru, wWartosc));
            }
            // If the input is empty, the result is an empty string.
            return string.Join(",", wNazwy);
        }
    }
}
