/*
 * Checks, recalculates and accepts one employee's day of punch records ("odbicia") held in
 * K_RCP2016_ODBICIA. Akceptuj first decides whether the user may accept the day, then runs
 * KontrolujPrzeliczDzien, and only if that returns a positive Status does it stamp the rows with
 * the user's acceptance. KontrolujPrzeliczDzien loads the day's records, checks their order and
 * time continuity, and has each record check itself. It then splits every activity minute into
 * normal, 50%, 100% and night time, writes the results back, and can rebuild the day's K_ERCP
 * rows. The KontrolujPrzeliczDzienTest overloads repeat the checks and split without the UPDATE or
 * K_ERCP calls, and return the list itself instead of messages.
 */
using System;
using SolvoRo.WindowsForms.Fundament;
using System.Data.SqlClient;
using SolvoRo.WCF.Serwis.RejestrSwiat;
using SolvoRo.Fundament;
using System.Globalization;

namespace SolvoRo.WCF.Serwis.RejestrOdbic
{
    public static class MenadzerOdbic
    {
        /// <summary>
        /// Returns a single access-error message when the user may not accept the day; otherwise it
        /// returns whatever KontrolujPrzeliczDzien produced. Acceptance is written only when that
        /// result has Status &gt; 0, so a failed check leaves the acceptance columns untouched.
        /// </summary>
        [STAThread]
        public static Komunikaty Akceptuj(ParametryAkceptacji pParametry, string pStringPolaczenia, string pStringPolaczeniaGLOBE, string pStringPolaczeniaRaportow)
        {
            if (pParametry == null) throw new ArgumentNullException("ParametryAkceptacji", "Parametry akceptacji odbić muszą być określone");
            var k_WynikOperacji = new Komunikaty();

            // sprawdzamy czy jest to nasz dzień
            var k_JestToMojDzien = (pParametry.Uzytkownik.NumerEwidencyjny == pParametry.NumeryEwidencyjny);
            // Becomes true when the user's Gid is stored as AKCEPTUJACYDNIA on this employee's
            // arrival record for the day. That lets a user who is not the employee's regular
            // superior act as manager for this one day.
            var k_JestKierownika = false;
            string k_SqlSprawdzenia = "SELECT GID FROM K_RCP2016_ODBICIA WHERE NREWID = @NREWID AND DZIEN = @DZIEN AND RODZAJ = @RODZAJ AND AKCEPTUJACYDNIA = @AKCEPTUJACYDNIA";

            using (SqlConnection l_SqlConnection = new SqlConnection(pStringPolaczenia))
            {
                l_SqlConnection.Open();
                using (SqlCommand l_SqlCommand = new SqlCommand(k_SqlSprawdzenia, l_SqlConnection))
                {
                    l_SqlCommand.Parameters.AddWithValue("NREWID", pParametry.NumeryEwidencyjny);
                    l_SqlCommand.Parameters.AddWithValue("DZIEN", pParametry.Dzien);
                    l_SqlCommand.Parameters.AddWithValue("RODZAJ", (int)RodzajeOdbic.Przyjscie);
                    l_SqlCommand.Parameters.AddWithValue("AKCEPTUJACYDNIA", pParametry.Uzytkownik.Gid);

                    using (SqlDataReader l_SqlDataReader = l_SqlCommand.ExecuteReader())
                    {
                        // Only the existence of a row matters, so the loop stops after the first
                        // one.
                        while (l_SqlDataReader.Read())
                        {
                            k_JestKierownika = true;
                            break;
                        }
                    }
                }
            }

            // Access is refused only when every route fails: not the user's own day, not the day's
            // accepting manager, the employee not among the user's subordinates, and no permission
            // over all employees.
            if (!k_JestToMojDzien)
            {
                if (!k_JestKierownika)
                {
                    if (!pParametry.Uzytkownik.PodlegliNumeryEwidencyjne.Contains(pParametry.NumeryEwidencyjny))
                    {
                        if (!pParametry.Uzytkownik.CzyUprawnieniaDoWszystkichPracownikow)
                        {
                            var k_Komunikat = new Komunikat(RodzajeKomunikatu.BladDostepu, "Nie masz uprawnień do akceptacji dnia tego pracownika");
                            var k_Komunikaty = new Komunikaty { k_Komunikat };
                            return k_Komunikaty;
                        }
                    }
                }
            }

            // Only a manager-level role accepting someone else's day sets this. Acceptance of
            // one's own day never triggers the K_ERCP rebuild.
            if (!k_JestToMojDzien)
            {
                if (pParametry.Uzytkownik.Rola >= RolaOperatora.Kierownik)
                {
                    // The day's K_ERCP rows are deleted in KontrolujPrzeliczDzien, only once the
                    // day passes its checks, right before they are written again.
                    pParametry.CzyAktualizowacERCP = true;
                }
            }

            k_WynikOperacji = KontrolujPrzeliczDzien(pParametry, pStringPolaczenia, pStringPolaczeniaGLOBE, pStringPolaczeniaRaportow);
            // Status > 0 is the only success signal used here; any message that lowers it skips
            // the acceptance update.
            if (k_WynikOperacji.Status > 0)
            {
                using (SqlConnection l_SqlConnection = new SqlConnection(pStringPolaczenia))
                {
                    l_SqlConnection.Open();

                    // Prepends the acceptor's Gid and a comma to the existing list. For example,
                    // an AKCEPTACJE value of "A," becomes "<gid>,A,".
                    k_SqlSprawdzenia = "UPDATE K_RCP2016_ODBICIA SET AKCEPTACJE = @GID + ',' + AKCEPTACJE";
                    // Roles are compared by the enum's numeric order, from Admin downward. The
                    // first threshold the role reaches decides which flag column is set. On the
                    // user's own day, every role except the one below Operator sets the employee
                    // flag.
                    if (pParametry.Uzytkownik.Rola >= RolaOperatora.Admin)
                    {
                        if (k_JestToMojDzien)
                        {
                            k_SqlSprawdzenia += ",AKCEPTACJAPRACOWNIKA = 1";
                        }
                        else
                        {
                            k_SqlSprawdzenia += ",AKCEPRACJAADMINISTRATORA = 1";
                        }
                    }
                    else
                    {
                        if (pParametry.Uzytkownik.Rola >= RolaOperatora.KierownikAdministratora)
                        {
                            if (k_JestToMojDzien)
                            {
                                k_SqlSprawdzenia += ",AKCEPTACJAPRACOWNIKA = 1";
                            }
                            else
                            {
                                k_SqlSprawdzenia += ",AKCEPTACJAKADR = 1";
                            }
                        }
                        else
                        {
                            // Being the day's accepting manager gives manager-level acceptance to
                            // a role that is otherwise below Kierownik.
                            if (pParametry.Uzytkownik.Rola >= RolaOperatora.Kierownik || k_JestKierownika)
                            {
                                if (k_JestToMojDzien)
                                {
                                    k_SqlSprawdzenia += ",AKCEPTACJAPRACOWNIKA = 1";
                                }
                                else
                                {
                                    k_SqlSprawdzenia += ",AKCEPTACJAKIEROWNIKA = 1";
                                }
                            }
                            else
                            {
                                // A role below Operator that reaches this branch sets no flag
                                // column; only the Gid is prepended to AKCEPTACJE.
                                if (pParametry.Uzytkownik.Rola >= RolaOperatora.Operator)
                                {
                                    k_SqlSprawdzenia += ",AKCEPTACJAPRACOWNIKA = 1";
                                }
                            }
                        }
                    }

                    // The NOT LIKE filter skips rows whose AKCEPTACJE already contains this Gid.
                    // Repeating the acceptance therefore does not prepend the Gid a second time or
                    // reset the flags.
                    k_SqlSprawdzenia += " WHERE NREWID = @NREWID AND DZIEN = @DZIEN AND (UPPER(AKCEPTACJE) NOT LIKE @GIDX)";
                    using (SqlCommand l_SqlCommand = new SqlCommand(k_SqlSprawdzenia, l_SqlConnection))
                    {
                        l_SqlCommand.Parameters.AddWithValue("DZIEN", pParametry.Dzien);
                        l_SqlCommand.Parameters.AddWithValue("GID", pParametry.Uzytkownik.Gid.ToString());
                        // Both sides are upper-cased, so the match against the stored list ignores
                        // the case of the Gid's hex digits.
                        l_SqlCommand.Parameters.AddWithValue("GIDX", "%" + pParametry.Uzytkownik.Gid.ToString().ToUpper(CultureInfo.InvariantCulture).Trim() + "%");
                        l_SqlCommand.Parameters.AddWithValue("NREWID", pParametry.NumeryEwidencyjny);
                        l_SqlCommand.ExecuteNonQuery();
                    }
                }
            }

            return k_WynikOperacji;
        }

        /// <summary>
        /// Overload for callers that need neither an extra exit record nor the day's accepting
        /// manager; both are defaulted and the Guid is discarded.
        /// </summary>
        public static Komunikaty KontrolujPrzeliczDzien(ParametryKontroliIPrzeliczenia pParametry, string pStringPolaczenia, string pStringPolaczeniaGLOBE, string pStringPolaczeniaRaportow)
        {
            Guid k_GidAlternatywnegoKierownika;
            return KontrolujPrzeliczDzien(pParametry, pStringPolaczenia, pStringPolaczeniaGLOBE, pStringPolaczeniaRaportow, null, out k_GidAlternatywnegoKierownika);
        }

        /// <summary>
        /// Same as the full overload with no extra exit record, but returns the day's accepting
        /// manager through the out Guid.
        /// </summary>
        public static Komunikaty KontrolujPrzeliczDzien(ParametryKontroliIPrzeliczenia pParametry, string pStringPolaczenia, string pStringPolaczeniaGLOBE, string pStringPolaczeniaRaportow, out Guid pGidAlternatywnegoKierownika)
        {
            return KontrolujPrzeliczDzien(pParametry, pStringPolaczenia, pStringPolaczeniaGLOBE, pStringPolaczeniaRaportow, null, out pGidAlternatywnegoKierownika);
        }

        /// <summary>
        /// Same as the full overload with an extra exit record, discarding the accepting-manager
        /// Guid.
        /// </summary>
        public static Komunikaty KontrolujPrzeliczDzien(ParametryKontroliIPrzeliczenia pParametry, string pStringPolaczenia, string pStringPolaczeniaGLOBE, string pStringPolaczeniaRaportow, Odbicie pOdbicieWyjscia)
        {
            Guid GidAlternatywnegoKierownika;
            return KontrolujPrzeliczDzien(pParametry, pStringPolaczenia, pStringPolaczeniaGLOBE, pStringPolaczeniaRaportow, pOdbicieWyjscia, out GidAlternatywnegoKierownika);
        }

        /// <summary>
        /// The checks stop at the first failure and return the messages gathered so far. The caller
        /// must test Status, because failures are reported as messages, not exceptions. The out
        /// Guid carries the AkceptujacyDnia of the latest arrival record in time, or Guid.Empty if
        /// the calculation step is never reached.
        /// </summary>
        public static Komunikaty KontrolujPrzeliczDzien(ParametryKontroliIPrzeliczenia pParametry, string pStringPolaczenia, string pStringPolaczeniaGLOBE, string pStringPolaczeniaRaportow, Odbicie pOdbicieWyjscia, out Guid pGidAlternatywnegoKierownika)
        {
            // An out parameter must be assigned before any exit, including the exception thrown
            // just below.
            pGidAlternatywnegoKierownika = Guid.Empty;
            if (pParametry == null) throw new ArgumentNullException("ParametryAkceptacji", "Parametry akceptacji odbić muszą być określone");

            var l_Swieta = new Swieta(pStringPolaczenia);

            // przygotowujemy komunikaty
            var k_Komunikaty = new Komunikaty();

            // przygotowujemy listę odbić
            var k_Odbicia = new Odbicia();

            // krok pierwszy - pobranie odbić z danego dnia bazując na parametrach akceptacji
            var k_ParametryWyboruOdbic = new ParametryWyboruOdbic(pParametry.Uzytkownik);
            // Narrows the selection to the single employee and to the one day given by OkresOd and
            // OkresDo.
            RozszerzeniaCSharp.Zastap(k_ParametryWyboruOdbic.NumeryEwidencyjne, pParametry.NumeryEwidencyjny);
            k_ParametryWyboruOdbic.OkresDo = pParametry.Dzien;
            k_ParametryWyboruOdbic.OkresOd = pParametry.Dzien;

            // The checks below assume the loaded list is newest first. Index 0 is the day's exit,
            // the last index is the arrival, and element n-1 starts where element n ends.
            k_Odbicia.Zastap(InformatorOdbic.Daj(k_ParametryWyboruOdbic, pStringPolaczenia, false));

            if (pOdbicieWyjscia!= null)
            {
                // An exit record not yet in the database goes to index 0, so it is treated as the
                // latest record of the day.
                k_Odbicia.Insert(0, pOdbicieWyjscia);
            }

            if (k_Odbicia.Count == 0)
            {
                var k_Komunikat = new Komunikat(RodzajeKomunikatu.Informacja, "Nie znaleziono odbić na dzień: " + pParametry.Dzien.ToString("yyyy.MM.dd", CultureInfo.InvariantCulture) + ", dla pracownika nr: " + pParametry.NumeryEwidencyjny.ToString(), "Nie ma czego akceptować");
                k_Komunikaty.Add(k_Komunikat);
                return k_Komunikaty;
            }

            // krok drugi - kontrola kolejności odbić
            if (k_Odbicia[k_Odbicia.Count - 1].Rodzaj != RodzajeOdbic.Przyjscie)
            {
                // The last index is the earliest record, so it must be the arrival.
                var k_Komunikat = new Komunikat(RodzajeKomunikatu.Informacja, "Dzień pracy nie zaczyna się odbiciem przyjścia", "Odbij rozpoczęcie pracy");
                k_Komunikaty.Add(k_Komunikat);
                return k_Komunikaty;
            }

            // sprawdzamy ciągłość godzinową list odbić
            for (int n = k_Odbicia.Count - 1; n >= 1; n--)
            {
                var k_OdbicieNastepne = k_Odbicia[n];
                var k_OdbiciePoprzednie = k_Odbicia[n - 1];
                // Each later record must start exactly at the end of the one before it. For
                // example, 08:00–10:00 must be followed by one starting at 10:00; any gap or
                // overlap stops the check.
                if (k_OdbiciePoprzednie.GodzinaOd != k_OdbicieNastepne.GodzinaDo)
                {
                    var k_Komunikat = new Komunikat(RodzajeKomunikatu.Informacja, "Brak ciągłości czasu pracy pomiędzy czynnosciami: " + k_OdbicieNastepne.OdDo + " oraz " + k_OdbiciePoprzednie.OdDo, "Czas pracy musi być ciągły w zakresie pomiędzy przyjściem i wyjściem z pracy");
                    k_Komunikaty.Add(k_Komunikat);
                    return k_Komunikaty;
                }
            }

            // kontolujemy każde odbicie.
            foreach (var k_Odbicie in k_Odbicia)
            {
                k_Odbicie.Kontroluj(k_Komunikaty, pStringPolaczenia, pStringPolaczeniaGLOBE, pStringPolaczeniaRaportow);
                // Each record adds its own messages to the shared collection. The loop stops at
                // the first record after which Status is no longer positive.
                if (k_Komunikaty.Status <= 0) return k_Komunikaty;
            }

            // krok 3 - przeliczenie akceptacji.
            var k_CzasPracy = TimeSpan.Zero;
            var k_CzasPracy100 = TimeSpan.Zero;
            var k_CzasDodatkowy = TimeSpan.Zero;
            var k_CzasNocny = TimeSpan.Zero;
            var k_CzasNormalny = TimeSpan.Zero;
            // Time is classified one minute at a time. Each class is therefore a whole number of
            // minutes.
            var k_CzasPrzyrostu = TimeSpan.FromMinutes(1);

            // Goes from the last index to 0, which is chronological order. k_CzasPracy is shared
            // across all activities of the day, so the 8-hour threshold applies to the whole day
            // rather than to each activity.
            for (int n = k_Odbicia.Count - 1; n >= 0; n--)
            {
                var k_Odbicie = k_Odbicia[n];

                if (k_Odbicie.Rodzaj==RodzajeOdbic.Przyjscie)
                {
                    // With several arrival records, the latest one in time sets the out Guid,
                    // because it is assigned last.
                    pGidAlternatywnegoKierownika = k_Odbicie.AkceptujacyDnia;
                }

                if (k_Odbicie.Rodzaj != RodzajeOdbic.Czynnosc) continue;

                // Clears the stored split before recounting, so a rerun does not add to earlier
                // values.
                k_Odbicie.Czas100 = TimeSpan.Zero;
                k_Odbicie.Czas50 = TimeSpan.Zero;
                k_Odbicie.CzasNoc = TimeSpan.Zero;
                k_Odbicie.CzasNorma = TimeSpan.Zero;

                var k_TimeGodzinaDo = k_Odbicie.GodzinaDo;
                var k_TimeGodzinaOd = k_Odbicie.GodzinaOd;

                // A span whose length is not a whole number of minutes is rounded up, because the
                // last pass still adds a full minute.
                while (k_TimeGodzinaOd < k_TimeGodzinaDo)
                {
                    var k_IsNoc = false;

                    // A minute counts as night when it begins in 00:00–06:00 or 22:00–24:00. Night
                    // minutes are also counted in one of the rate classes below. Example on a
                    // weekday: 20:00–06:00 gives 2 h normal, then 22:00–04:00 normal (8 h reached
                    // at 04:00), then 04:00–06:00 at 100%, with CzasNoc = 8 h.
                    if ((k_TimeGodzinaOd.TimeOfDay >= TimeSpan.FromHours(0) && k_TimeGodzinaOd.TimeOfDay < TimeSpan.FromHours(6)) || k_TimeGodzinaOd.TimeOfDay >= TimeSpan.FromHours(22) && k_TimeGodzinaOd.TimeOfDay < TimeSpan.FromHours(24))
                    {
                        k_CzasNocny += k_CzasPrzyrostu;
                        k_Odbicie.CzasNoc += k_CzasPrzyrostu;
                        k_IsNoc = true;
                    }

                    // The day type comes from the record's Dzien, not the minute's own date.
                    // Minutes after midnight keep the Sunday, holiday or weekday rate of the day
                    // the activity belongs to.
                    if (k_Odbicie.Dzien.DayOfWeek == DayOfWeek.Sunday || l_Swieta.CzyDzienJestSwiateczny(k_Odbicie.Dzien))
                    {
                        k_CzasPracy100 += k_CzasPrzyrostu;
                        k_Odbicie.Czas100 += k_CzasPrzyrostu;
                        k_CzasPracy += k_CzasPrzyrostu;
                        k_TimeGodzinaOd = k_TimeGodzinaOd.AddMinutes(1);
                    }
                    else if (k_IsNoc && k_CzasPracy >= TimeSpan.FromHours(8))
                    {
                        // A weekday night minute after the first 8 hours of the day goes to 100%.
                        k_CzasPracy100 += k_CzasPrzyrostu;
                        k_Odbicie.Czas100 += k_CzasPrzyrostu;
                        k_CzasPracy += k_CzasPrzyrostu;
                        k_TimeGodzinaOd = k_TimeGodzinaOd.AddMinutes(1);
                    }
                    else if (k_Odbicie.Dzien.DayOfWeek == DayOfWeek.Saturday && k_CzasPracy < TimeSpan.FromHours(8))
                    {
                        // On Saturday the first 8 hours go to 100%. Later minutes fall through to
                        // the 50% class in the daytime, while night minutes were already taken by
                        // the branch above.
                        k_CzasPracy100 += k_CzasPrzyrostu;
                        k_Odbicie.Czas100 += k_CzasPrzyrostu;
                        k_CzasPracy += k_CzasPrzyrostu;
                        k_TimeGodzinaOd = k_TimeGodzinaOd.AddMinutes(1);
                    }
                    else if ((k_TimeGodzinaOd.TimeOfDay >= TimeSpan.FromHours(6) && k_TimeGodzinaOd.TimeOfDay < TimeSpan.FromHours(22)) && k_CzasPracy >= TimeSpan.FromHours(8))
                    {
                        // A daytime minute after the first 8 hours goes to 50%. For example, a
                        // weekday 06:00–16:00 gives 8 h normal and 2 h Czas50.
                        k_CzasDodatkowy += k_CzasPrzyrostu;
                        k_Odbicie.Czas50 += k_CzasPrzyrostu;
                        k_CzasPracy += k_CzasPrzyrostu;
                        k_TimeGodzinaOd = k_TimeGodzinaOd.AddMinutes(1);
                    }
                    else
                    {
                        // Everything else, including weekday night minutes within the first 8
                        // hours, is normal time.
                        k_CzasNormalny += k_CzasPrzyrostu;
                        k_Odbicie.CzasNorma += k_CzasPrzyrostu;
                        k_CzasPracy += k_CzasPrzyrostu;
                        k_TimeGodzinaOd = k_TimeGodzinaOd.AddMinutes(1);
                    }
                }

                // Each activity is written back as soon as it is recalculated, before the exit and
                // arrival checks below.
                k_Odbicie.UPDATE(pStringPolaczenia);
            }

            // korygujemy przypadek kiedy pierwszym rekordem jest wyjście
            if (k_Odbicia[0].Rodzaj == RodzajeOdbic.Wyjscie)
            {
                // The exit record carries no working time; its duration and split are zeroed and
                // saved.
                k_Odbicia[0].Czas = TimeSpan.Zero;
                k_Odbicia[0].Czas100 = TimeSpan.Zero;
                k_Odbicia[0].Czas50 = TimeSpan.Zero;
                k_Odbicia[0].CzasNoc = TimeSpan.Zero;
                k_Odbicia[0].CzasNorma = TimeSpan.Zero;
                k_Odbicia[0].UPDATE(pStringPolaczenia);
            }
            else
            {
                // When this check fails, the activities have already been updated in the loop
                // above.
                var k_Komunikat = new Komunikat(RodzajeKomunikatu.Informacja, "Dzień pracy nie kończy się odbiciem wyjścia", "Odbij zakończenie pracy");
                k_Komunikaty.Add(k_Komunikat);
                return k_Komunikaty;
            }

            if (k_Odbicia[k_Odbicia.Count - 1].Rodzaj == RodzajeOdbic.Przyjscie)
            {
                // The arrival record likewise carries no working time.
                k_Odbicia[k_Odbicia.Count - 1].Czas = TimeSpan.Zero;
                k_Odbicia[k_Odbicia.Count - 1].Czas100 = TimeSpan.Zero;
                k_Odbicia[k_Odbicia.Count - 1].Czas50 = TimeSpan.Zero;
                k_Odbicia[k_Odbicia.Count - 1].CzasNoc = TimeSpan.Zero;
                k_Odbicia[k_Odbicia.Count - 1].CzasNorma = TimeSpan.Zero;
                k_Odbicia[k_Odbicia.Count - 1].UPDATE(pStringPolaczenia);
            }
            else
            {
                var k_Komunikat = new Komunikat(RodzajeKomunikatu.Informacja, "Dzień pracy nie zaczyna się odbiciem przyjścia", "Odbij rozpoczęcie pracy");
                k_Komunikaty.Add(k_Komunikat);
                return k_Komunikaty;
            }

            // The K_ERCP rebuild runs only when the caller requested it and all checks passed. The
            // old rows for the employee and day are deleted before the activities are inserted
            // again.
            if (pParametry.CzyAktualizowacERCP && k_Komunikaty.Status > 0)
            {
                // usuwamy istniejący rekord z k_ERCP
                using (SqlConnection l_SqlConnection = new SqlConnection(pStringPolaczenia))
                {
                    l_SqlConnection.Open();

                    string k_SqlSprawdzenia = "DELETE FROM K_ERCP WHERE NREWID = @NREWID AND DZIEN = @DZIEN";
                    using (SqlCommand l_SqlCommand = new SqlCommand(k_SqlSprawdzenia, l_SqlConnection))
                    {
                        l_SqlCommand.Parameters.AddWithValue("NREWID", pParametry.NumeryEwidencyjny);
                        // K_ERCP is matched on the day as an eight-digit text, not as the DateTime
                        // passed to the other queries.
                        l_SqlCommand.Parameters.AddWithValue("DZIEN", pParametry.Dzien.ToString("yyyyMMdd"));
                        l_SqlCommand.ExecuteNonQuery();
                    }
                }

                foreach (var k_Odbicie in k_Odbicia)
                {
                    // Only activity records go into K_ERCP; arrival and exit records are skipped.
                    if (k_Odbicie.Rodzaj == RodzajeOdbic.Czynnosc)
                    {
                        k_Odbicie.INSERTUPDATE_K_ERCP(pStringPolaczenia);
                    }
                }
            }

            return k_Komunikaty;
        }

        /// <summary>
        /// Overload with no extra exit record, no replacement record, and the accepting-manager
        /// Guid discarded.
        /// </summary>
        public static Odbicia KontrolujPrzeliczDzienTest(ParametryKontroliIPrzeliczenia pParametry, string pStringPolaczenia, string pStringPolaczeniaGLOBE, string pStringPolaczeniaRaportow)
        {
            Guid k_GidAlternatywnegoKierownika;
            return KontrolujPrzeliczDzienTest(pParametry, pStringPolaczenia, pStringPolaczeniaGLOBE, pStringPolaczeniaRaportow, null, null, out k_GidAlternatywnegoKierownika);
        }

        /// <summary>
        /// Same as the full test overload with no extra records, but returns the accepting-manager
        /// Guid.
        /// </summary>
        public static Odbicia KontrolujPrzeliczDzienTest(ParametryKontroliIPrzeliczenia pParametry, string pStringPolaczenia, string pStringPolaczeniaGLOBE, string pStringPolaczeniaRaportow, out Guid pGidAlternatywnegoKierownika)
        {
            return KontrolujPrzeliczDzienTest(pParametry, pStringPolaczenia, pStringPolaczeniaGLOBE, pStringPolaczeniaRaportow, null, null, out pGidAlternatywnegoKierownika);
        }

        /// <summary>
        /// Same as the full test overload with both extra records, discarding the accepting-manager
        /// Guid.
        /// </summary>
        public static Odbicia KontrolujPrzeliczDzienTest(ParametryKontroliIPrzeliczenia pParametry, string pStringPolaczenia, string pStringPolaczeniaGLOBE, string pStringPolaczeniaRaportow,  Odbicie pOdbicieWyjscia, Odbicie pOdbicieBrudne)
        {
            Guid GidAlternatywnegoKierownika;
            return KontrolujPrzeliczDzienTest(pParametry, pStringPolaczenia, pStringPolaczeniaGLOBE, pStringPolaczeniaRaportow, pOdbicieWyjscia, pOdbicieBrudne, out GidAlternatywnegoKierownika);
        }

        /// <summary>
        /// Runs the same checks and time split as KontrolujPrzeliczDzien and returns the list.
        /// Every early exit returns the list as it stands, so the result does not show which check
        /// stopped it. The split is done in memory only; no UPDATE or K_ERCP call is made.
        /// </summary>
        public static Odbicia KontrolujPrzeliczDzienTest(ParametryKontroliIPrzeliczenia pParametry, string pStringPolaczenia, string pStringPolaczeniaGLOBE, string pStringPolaczeniaRaportow, Odbicie pOdbicieWyjscia, Odbicie pOdbicieBrudne, out Guid pGidAlternatywnegoKierownika)
        {
            pGidAlternatywnegoKierownika = Guid.Empty;
            if (pParametry == null) throw new ArgumentNullException("ParametryAkceptacji", "Parametry akceptacji odbić muszą być określone");

            var l_Swieta = new Swieta(pStringPolaczenia);

            // przygotowujemy listę odbić
            var k_Odbicia = new Odbicia();

            // krok pierwszy - pobranie odbić z danego dnia bazując na parametrach akceptacji
            var k_ParametryWyboruOdbic = new ParametryWyboruOdbic(pParametry.Uzytkownik);
            RozszerzeniaCSharp.Zastap(k_ParametryWyboruOdbic.NumeryEwidencyjne, pParametry.NumeryEwidencyjny);
            k_ParametryWyboruOdbic.OkresDo = pParametry.Dzien;
            k_ParametryWyboruOdbic.OkresOd = pParametry.Dzien;

            k_Odbicia.Zastap(InformatorOdbic.Daj(k_ParametryWyboruOdbic, pStringPolaczenia, false));

            if (pOdbicieWyjscia != null)
            {
                k_Odbicia.Insert(0, pOdbicieWyjscia);
            }

            if (k_Odbicia.Count == 0)
            {
                // No messages are produced here; an empty list is the only sign that nothing was
                // found.
                return k_Odbicia;
            }

            // krok drugi - kontrola kolejności odbić
            if (k_Odbicia[k_Odbicia.Count - 1].Rodzaj != RodzajeOdbic.Przyjscie)
            {
                return k_Odbicia;
            }

            // An edited record replaces the loaded record with the same Gid at the same position.
            // This lets the continuity check and the split run on the edited times. Every entry
            // with that Gid is replaced by the same instance.
            if (pOdbicieBrudne != null)
            {
                for (int n = k_Odbicia.Count - 1; n >= 0; n--)
                {
                    if (k_Odbicia[n].Gid == pOdbicieBrudne.Gid)
                    {
                        k_Odbicia.RemoveAt(n);
                        k_Odbicia.Insert(n, pOdbicieBrudne);
                    }
                }
            }


            // sprawdzamy ciągłość godzinową list odbić
            for (int n = k_Odbicia.Count - 1; n >= 1; n--)
            {
                var k_OdbicieNastepne = k_Odbicia[n];
                var k_OdbiciePoprzednie = k_Odbicia[n - 1];
                if (k_OdbiciePoprzednie.GodzinaOd != k_OdbicieNastepne.GodzinaDo)
                {
                    // A continuity gap returns the list with the stored times left unchanged.
                    return k_Odbicia;
                }
            }

            // kontolujemy każde odbicie.
            foreach (var k_Odbicie in k_Odbicia)
            {
                // Each record is checked against its own new message collection, so messages from
                // one record never affect the Status check of another.
                var k_Komunikaty = new Komunikaty();
                try
                {
                    k_Odbicie.Kontroluj(k_Komunikaty, pStringPolaczenia, pStringPolaczeniaGLOBE, pStringPolaczeniaRaportow);
                    if (k_Komunikaty.Status <= 0) return k_Odbicia;
                }
                finally
                {
                    k_Komunikaty = null;
                }
            }

            // krok 3 - przeliczenie akceptacji.
            var k_CzasPracy = TimeSpan.Zero;
            var k_CzasPracy100 = TimeSpan.Zero;
            var k_CzasDodatkowy = TimeSpan.Zero;
            var k_CzasNocny = TimeSpan.Zero;
            var k_CzasNormalny = TimeSpan.Zero;
            var k_CzasPrzyrostu = TimeSpan.FromMinutes(1);

            // The same minute-by-minute split as above, but nothing is written to the database.
            for (int n = k_Odbicia.Count - 1; n >= 0; n--)
            {
                var k_Odbicie = k_Odbicia[n];

                if (k_Odbicie.Rodzaj == RodzajeOdbic.Przyjscie)
                {
                    pGidAlternatywnegoKierownika = k_Odbicie.AkceptujacyDnia;
                }

                if (k_Odbicie.Rodzaj != RodzajeOdbic.Czynnosc) continue;

                k_Odbicie.Czas100 = TimeSpan.Zero;
                k_Odbicie.Czas50 = TimeSpan.Zero;
                k_Odbicie.CzasNoc = TimeSpan.Zero;
                k_Odbicie.CzasNorma = TimeSpan.Zero;

                var k_TimeGodzinaDo = k_Odbicie.GodzinaDo;
                var k_TimeGodzinaOd = k_Odbicie.GodzinaOd;

                while (k_TimeGodzinaOd < k_TimeGodzinaDo)
                {
                    var k_IsNoc = false;

                    if ((k_TimeGodzinaOd.TimeOfDay >= TimeSpan.FromHours(0) && k_TimeGodzinaOd.TimeOfDay < TimeSpan.FromHours(6)) || k_TimeGodzinaOd.TimeOfDay >= TimeSpan.FromHours(22) && k_TimeGodzinaOd.TimeOfDay < TimeSpan.FromHours(24))
                    {
                        k_CzasNocny += k_CzasPrzyrostu;
                        k_Odbicie.CzasNoc += k_CzasPrzyrostu;
                        k_IsNoc = true;
                    }

                    if (k_Odbicie.Dzien.DayOfWeek == DayOfWeek.Sunday || l_Swieta.CzyDzienJestSwiateczny(k_Odbicie.Dzien))
                    {
                        k_CzasPracy100 += k_CzasPrzyrostu;
                        k_Odbicie.Czas100 += k_CzasPrzyrostu;
                        k_CzasPracy += k_CzasPrzyrostu;
                        k_TimeGodzinaOd = k_TimeGodzinaOd.AddMinutes(1);
                    }
                    else if (k_IsNoc && k_CzasPracy >= TimeSpan.FromHours(8))
                    {
                        k_CzasPracy100 += k_CzasPrzyrostu;
                        k_Odbicie.Czas100 += k_CzasPrzyrostu;
                        k_CzasPracy += k_CzasPrzyrostu;
                        k_TimeGodzinaOd = k_TimeGodzinaOd.AddMinutes(1);
                    }
                    else if (k_Odbicie.Dzien.DayOfWeek == DayOfWeek.Saturday && k_CzasPracy < TimeSpan.FromHours(8))
                    {
                        k_CzasPracy100 += k_CzasPrzyrostu;
                        k_Odbicie.Czas100 += k_CzasPrzyrostu;
                        k_CzasPracy += k_CzasPrzyrostu;
                        k_TimeGodzinaOd = k_TimeGodzinaOd.AddMinutes(1);
                    }
                    else if ((k_TimeGodzinaOd.TimeOfDay >= TimeSpan.FromHours(6) && k_TimeGodzinaOd.TimeOfDay < TimeSpan.FromHours(22)) && k_CzasPracy >= TimeSpan.FromHours(8))
                    {
                        k_CzasDodatkowy += k_CzasPrzyrostu;
                        k_Odbicie.Czas50 += k_CzasPrzyrostu;
                        k_CzasPracy += k_CzasPrzyrostu;
                        k_TimeGodzinaOd = k_TimeGodzinaOd.AddMinutes(1);
                    }
                    else
                    {
                        k_CzasNormalny += k_CzasPrzyrostu;
                        k_Odbicie.CzasNorma += k_CzasPrzyrostu;
                        k_CzasPracy += k_CzasPrzyrostu;
                        k_TimeGodzinaOd = k_TimeGodzinaOd.AddMinutes(1);
                    }
                }
            }

            // korygujemy przypadek kiedy pierwszym rekordem jest wyjście
            if (k_Odbicia[0].Rodzaj == RodzajeOdbic.Wyjscie)
            {
                // The exit and arrival records are zeroed only in memory.
                k_Odbicia[0].Czas = TimeSpan.Zero;
                k_Odbicia[0].Czas100 = TimeSpan.Zero;
                k_Odbicia[0].Czas50 = TimeSpan.Zero;
                k_Odbicia[0].CzasNoc = TimeSpan.Zero;
                k_Odbicia[0].CzasNorma = TimeSpan.Zero;
            }
            else
            {
                // Returning here leaves the activity times already recalculated while the exit
                // record stays unzeroed.
                return k_Odbicia;
            }

            if (k_Odbicia[k_Odbicia.Count - 1].Rodzaj == RodzajeOdbic.Przyjscie)
            {
                k_Odbicia[k_Odbicia.Count - 1].Czas = TimeSpan.Zero;
                k_Odbicia[k_Odbicia.Count - 1].Czas100 = TimeSpan.Zero;
                k_Odbicia[k_Odbicia.Count - 1].Czas50 = TimeSpan.Zero;
                k_Odbicia[k_Odbicia.Count - 1].CzasNoc = TimeSpan.Zero;
                k_Odbicia[k_Odbicia.Count - 1].CzasNorma = TimeSpan.Zero;
            }
            else
            {
                return k_Odbicia;
            }

            // The returned list holds the recalculated split only when every check passed.
            return k_Odbicia;
        }
    }
}
