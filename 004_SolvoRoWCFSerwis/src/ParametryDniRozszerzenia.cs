/*
 * Fills in per-day work parameters for a list of employee-day rows by loading everything it needs
 * in bulk from SQL Server and then matching it in memory. One async method derives the set of
 * employee numbers and the date range from the rows, then reads contracts, employee names,
 * schedules and calendars, absences and a monthly stored-procedure result over the same open
 * connection, strictly one reader after another. It then sets each row's holiday flag and names,
 * and, only where a contract covers the day, its contract data, planned hours and absence. Any
 * failure is rethrown wrapped, and the loaded collections are cleared in a finally block.
 */
using Platan.PlatanSystem.Kadry;
using Platan.PlatanSystem.Kadry.Nieobecnosci;
using Platan.PlatanSystem.Kadry.RejestrUmowOPrace;
using Platan.PlatanSystem.RejestrCzasuPracy;
using SolvoRo.Fundament;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace SolvoRo.WCF.Serwis
{
    /// <summary>
    /// Klasa zawiera rozszerzenia dla listy parametrów dni.
    /// </summary>
    public static class ParametryDniRozszerzenia
    {
        /// <summary>
        /// Metoda uzupełnia parametry dni.
        /// </summary>
        /// <param name="pLista">Lista parametrów dni.</param>
        /// <param name="pPolaczenie">Połączenie z bazą danych.</param>
        /// <param name="pSwieta">Rejestr świąt.</param>
        public static async Task UzupelnijParametryDniAsync(this IEnumerable<IParametryDnia> pLista,
                                                            SqlConnection pPolaczenie,
                                                            RejestrSwiat.Swieta pSwieta = null)
        {
            // A null or empty list returns at once, before any database access, so the min/max and
            // IN lists below never see an empty sequence.
            if (pLista == null || !pLista.Any())
                return;

            // Each distinct employee number appears once and is joined with commas into the IN
            // lists of the queries below.
            List<int> nrewidDoWyszukania = pLista.Select(wiersze => wiersze.NumerEwidencyjny).Distinct().ToList();

            // The range runs from the earliest to the latest day in the list, whatever their
            // order. It bounds every query, as yyyyMMdd text for contracts and absences and as
            // yyyyMM for schedule months.
            DateTime dataOd = pLista.Min(p => p.Dzien);
            DateTime dataDo = pLista.Max(p => p.Dzien);

            List<DzienDormaKaba> dniDormaKaba = new List<DzienDormaKaba>();
            KalendarzeHarmonogramy harmonogramy = new KalendarzeHarmonogramy();
            Platan.PlatanSystem.Kadry.Nieobecnosci.Nieobecnosci nieobecnosci = new Platan.PlatanSystem.Kadry.Nieobecnosci.Nieobecnosci();
            Platan.PlatanSystem.Kadry.Pracownicy pracownicy = new Platan.PlatanSystem.Kadry.Pracownicy();
            // A caller-supplied holiday registry is used as is. Otherwise one is built from the
            // same connection. The finally block never clears it.
            RejestrSwiat.Swieta swieta = pSwieta ?? new RejestrSwiat.Swieta(pPolaczenie);
            UmowyOPrace umowyOPrace = new UmowyOPrace();

            try
            {
                string zapytanieSql = string.Empty;

                // Selects contracts overlapping the range: started on or before its end, and
                // either open-ended (empty DR) or ending on or after its start. The dates are
                // compared as yyyyMMdd strings, whose text order matches date order.
                zapytanieSql = @"SELECT A.* FROM K_K1 A WHERE A.NREWID IN (" + string.Join(",", nrewidDoWyszukania) + ") " +
                               @"AND A.DU <= @OKRESDO AND (A.DR = '' OR A.DR >= @OKRESOD) ORDER BY A.NREWID,A.DU,A.DR";

                using (SqlCommand komendaSql = new SqlCommand(zapytanieSql, pPolaczenie))
                {
                    komendaSql.Parameters.AddWithValue("@OKRESOD", dataOd.ToString("yyyyMMdd"));
                    komendaSql.Parameters.AddWithValue("@OKRESDO", dataDo.ToString("yyyyMMdd"));

                    using (SqlDataReader dr = await komendaSql.ExecuteReaderAsync())
                    {
                        while (await dr.ReadAsync())
                        {
                            // Contracts are collected from the reader and later looked up through
                            // the collection's indexer by employee number and day.
                            umowyOPrace.Add(new UmowaOPrace(dr));
                        }
                    }
                }

                // Pobranie pracowników
                zapytanieSql = @"SELECT GID,NAZWISKO,NREWID,IMIE FROM K_OSOBY WHERE NREWID IN (" + string.Join(",", nrewidDoWyszukania) + ")";
                using (SqlCommand komendaSql = new SqlCommand(zapytanieSql, pPolaczenie))
                {
                    using (SqlDataReader dr = await komendaSql.ExecuteReaderAsync())
                    {
                        while (await dr.ReadAsync())
                        {
                            // The direct casts expect non-null IMIE, NAZWISKO, GID and NREWID. A
                            // DBNull there throws InvalidCastException, which ends in the wrapping
                            // catch.
                            pracownicy.Add(new Pracownik
                            {
                                Imie = (string)dr["IMIE"],
                                Nazwisko = (string)dr["NAZWISKO"],
                                Gid = (Guid)dr["GID"],
                                Nrewid = (decimal)dr["NREWID"],
                            });
                        }
                    }
                }

                // Pobranie harmonogramów
                zapytanieSql = @"SELECT * FROM K_DNI WHERE ((NREWID = 0 AND NUMER <> '*') OR (NREWID IN (" + string.Join(",", nrewidDoWyszukania) + ") AND NUMER = '*')) " 
                               + @"AND OKRES >= @OKRESOD AND OKRES <= @OKRESDO ORDER BY NREWID, OKRES, NUMER";
                // Two kinds of row are loaded: shared calendars (NREWID 0, NUMER other than '*')
                // and personal schedules of the listed employees (NUMER '*'). They match the two
                // lookups in the per-row fallback below.
                using (SqlCommand komendaSql = new SqlCommand(zapytanieSql, pPolaczenie))
                {
                    // OKRES is compared at month precision. For example, days from 2 March to 20
                    // April select periods from 202x03 to 202x04 inclusive.
                    komendaSql.Parameters.AddWithValue("@OKRESOD", dataOd.ToString("yyyyMM"));
                    komendaSql.Parameters.AddWithValue("@OKRESDO", dataDo.ToString("yyyyMM"));

                    using (SqlDataReader dr = await komendaSql.ExecuteReaderAsync())
                    {
                        while (await dr.ReadAsync())
                        {
                            // Each schedule row gets a new empty employee object and selection
                            // parameters with the simplified view turned off.
                            Pracownik pracownik = new Pracownik();
                            ParametryWyboruKalendarzaHarmonogramu parametryWyboruKalendarzaHarmonogramu = new ParametryWyboruKalendarzaHarmonogramu { CzyWidokUproszczony = false };
                            harmonogramy.Add(new KalendarzHarmonogram(dr, pracownik, parametryWyboruKalendarzaHarmonogramu));
                        }
                    }
                }

                // Pobranie nieobecności
                zapytanieSql = @"SELECT A.*,B.TRESC FROM K_NIEOBEC A LEFT OUTER JOIN K_BKODY B ON B.KODNUM = 51 AND LTRIM(RTRIM(UPPER(B.KODSYMB))) = LTRIM(RTRIM(UPPER(A.KODNIE))) "
                               + @"WHERE A.NREWID IN (" + string.Join(",", nrewidDoWyszukania) + ") " +
                               @"AND A.DATAOD <= @OKRESDO AND (A.DATADO = '' OR A.DATADO >= @OKRESOD) ORDER BY A.NREWID,A.DATAOD,A.DATADO";

                using (SqlCommand komendaSql = new SqlCommand(zapytanieSql, pPolaczenie))
                {
                    komendaSql.Parameters.AddWithValue("@OKRESOD", dataOd.ToString("yyyyMMdd"));
                    komendaSql.Parameters.AddWithValue("@OKRESDO", dataDo.ToString("yyyyMMdd"));

                    using (SqlDataReader dr = await komendaSql.ExecuteReaderAsync())
                    {
                        while (await dr.ReadAsync())
                        {
                            // The left join keeps absences with no matching entry in code list 51.
                            // DBNull.ToString gives an empty string, so such absences get an empty
                            // description.
                            nieobecnosci.Add(new Nieobecnosc(dr) { NieobecnoscKodOpis = dr["TRESC"].ToString() });
                        }
                    }
                }

                // Pobranie danych o pracy dla wszystkich nrewid wszystkich dat z listy parametrów dni
                DateTime wypelnienieDzien = dataOd;
                while (wypelnienieDzien <= dataDo)
                {
                    // The stored procedure runs once per step, with the step's month number and
                    // employee number 0. The step starts at the earliest day and advances one
                    // month while it is on or before the latest day.
                    zapytanieSql = @"exec usp_KP_Harmonogramy 1,@MIESIAC,@NREWID";

                    using (SqlCommand komendaSql = new SqlCommand(zapytanieSql, pPolaczenie))
                    {
                        komendaSql.Parameters.AddWithValue("MIESIAC", wypelnienieDzien.Month);
                        komendaSql.Parameters.AddWithValue("NREWID", 0);

                        using (SqlDataReader dr = await komendaSql.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                DateTime dataKalendarza = SolvoRo.Fundament.RozszerzeniaCSharp.DajDBDateTime(dr["DATA"]);
                                String sOd = SolvoRo.Fundament.RozszerzeniaCSharp.DajDBString(dr["Godzina_Rozpoczecia"]);
                                String sDo = SolvoRo.Fundament.RozszerzeniaCSharp.DajDBString(dr["Godzina_Zakonczenia"]);
                                Int32 nrewidZDormy = SolvoRo.Fundament.RozszerzeniaCSharp.DajDBInt(dr["NREWID"]);

                                TimeSpan? pracaOd = sOd.DajGodzineNullable();
                                TimeSpan? pracaDo = sDo.DajGodzineNullable();
                                // Only rows whose start and end hours both parse are kept. If the
                                // end hour is earlier than the start, the end timestamp is moved
                                // to the next day.
                                if (pracaOd != null && pracaDo != null)
                                {
                                    DateTime timeDo = dataKalendarza.Add(pracaDo ?? TimeSpan.Zero);
                                    DateTime timeOd = dataKalendarza.Add(pracaOd ?? TimeSpan.Zero);
                                    if (timeOd > timeDo) timeDo = timeDo.AddDays(1);
                                    dniDormaKaba.Add(new DzienDormaKaba() { Dzien = dataKalendarza, Godzin = (pracaDo.Value - pracaOd.Value), GodzinaOd = pracaOd, GodzinaDo = pracaDo, Nrewid = nrewidZDormy });
                                }
                            }
                        }
                    }
                    wypelnienieDzien = wypelnienieDzien.AddMonths(1);
                }

                // Wypełnienie parametrów dni
                foreach (IParametryDnia wierszeParametryDni in pLista)
                {
                    // The first employee with a matching number is taken, or null. The
                    // null-conditional operators then leave the names empty.
                    Pracownik pracownikWierszeParametryDni = pracownicy.Where(wiersze => wiersze.Nrewid == wierszeParametryDni.NumerEwidencyjny).FirstOrDefault();
                    // The schedule-derived fields are reset for every row first. A row with no
                    // covering contract therefore keeps only the holiday flag and names from this
                    // pass.
                    wierszeParametryDni.CzySwieto = swieta.CzyDzienJestSwiateczny(wierszeParametryDni.Dzien);
                    wierszeParametryDni.Etat = 0;
                    wierszeParametryDni.Kalendarz = string.Empty;
                    wierszeParametryDni.GodzinGrafiku = TimeSpan.Zero;
                    wierszeParametryDni.GodzinaOdGrafiku = null;
                    wierszeParametryDni.GodzinaDoGrafiku = null;
                    wierszeParametryDni.NieobecnoscKod = string.Empty;
                    wierszeParametryDni.NieobecnoscOpis = string.Empty;
                    wierszeParametryDni.Imie = pracownikWierszeParametryDni?.Imie ?? string.Empty;
                    wierszeParametryDni.Nazwisko = pracownikWierszeParametryDni?.Nazwisko ?? string.Empty;

                    // The indexer is expected to return the contract covering this employee and
                    // day, or null. When it is null, the row gets no contract data, planned hours
                    // or absence.
                    UmowaOPrace umowaOPrace = umowyOPrace[wierszeParametryDni.NumerEwidencyjny, wierszeParametryDni.Dzien];
                    if (umowaOPrace != null)
                    {
                        wierszeParametryDni.CharakterPracy = umowaOPrace.CharakterPracyKod;
                        wierszeParametryDni.CzyUmowa = true;
                        wierszeParametryDni.Etat = umowaOPrace.Etat;
                        wierszeParametryDni.Kalendarz = umowaOPrace.Kalendarz;

                        // Pobranie planowanego czasu pracy z kalendarza pracy

                        TimeSpan? planowanaPraca = null;
                        TimeSpan? planowanaPracaOdGodziny = null;
                        TimeSpan? planowanaPracaDoGodziny = null;
                        DateTime poczatekPracy;

                        // The first source of planned time is the start hour reported for this
                        // employee and day; whether a debugger is attached is passed along. When a
                        // start hour exists, the length comes from the contract's daily dimension
                        // and the end is start plus length as a time of day. For example, 22:00
                        // plus 8 hours gives 06:00, because TimeOfDay wraps past midnight.
                        planowanaPracaOdGodziny = RejestrKalendarzyHarmonogramow.InformatorKalendarzyHarmonogramow.DajGodzineRozpoczeciaPracyWDniu(pPolaczenie, wierszeParametryDni.NumerEwidencyjny, wierszeParametryDni.Dzien, System.Diagnostics.Debugger.IsAttached);
                        if (planowanaPracaOdGodziny != null)
                        {
                            planowanaPraca = umowaOPrace.WymiarGodzinowyDniaUrlopu;
                            poczatekPracy = wierszeParametryDni.Dzien.Add(planowanaPracaOdGodziny.Value);
                            planowanaPracaDoGodziny = poczatekPracy.Add(planowanaPraca.Value).TimeOfDay;
                        }

                        // Used only when no start hour was found. The employee's own '*' schedule
                        // covering the day is preferred, then a shared calendar whose symbol
                        // equals the contract's calendar.
                        if (planowanaPraca == null)
                        {
                            KalendarzHarmonogram kalendarz = harmonogramy.Where(wiersze => wiersze.NumerEwidencyjny == wierszeParametryDni.NumerEwidencyjny && wiersze.Symbol == "*" && wiersze.MiesiacOd <= wierszeParametryDni.Dzien && wiersze.MiesiacDo >= wierszeParametryDni.Dzien).FirstOrDefault();
                            if (kalendarz == null) kalendarz = harmonogramy.Where(wiersze => wiersze.NumerEwidencyjny <= 0 && wiersze.Symbol == wierszeParametryDni.Kalendarz && wiersze.MiesiacOd <= wierszeParametryDni.Dzien && wiersze.MiesiacDo >= wierszeParametryDni.Dzien).FirstOrDefault();

                            if (kalendarz != null)
                            {
                                // The matched calendar's day entry, indexed by the row's date,
                                // supplies hours, start and end together.
                                planowanaPraca = kalendarz.Dni[wierszeParametryDni.Dzien].PlanowanaPracaGodzin;
                                planowanaPracaOdGodziny = kalendarz.Dni[wierszeParametryDni.Dzien].PlanowanaPracaOdGodziny;
                                planowanaPracaDoGodziny = kalendarz.Dni[wierszeParametryDni.Dzien].PlanowanaPracaDoGodziny;
                            }
                        }
                        // With neither source available, planned hours are zero and both the start
                        // and end times are null.
                        wierszeParametryDni.GodzinGrafiku = planowanaPraca ?? TimeSpan.Zero;
                        wierszeParametryDni.GodzinaOdGrafiku = planowanaPracaOdGodziny;
                        wierszeParametryDni.GodzinaDoGrafiku = planowanaPracaDoGodziny;

                        // Pobranie nieobecności dla pracowników
                        Nieobecnosc nieobecnosc = nieobecnosci.Where(wiersze => wiersze.NumerEwidencyjny == wierszeParametryDni.NumerEwidencyjny && wiersze.DataOd <= wierszeParametryDni.Dzien && wiersze.DataDo >= wierszeParametryDni.Dzien).FirstOrDefault();
                        if (nieobecnosc != null)
                        {
                            wierszeParametryDni.NieobecnoscKod = nieobecnosc.NieobecnoscKod;
                            wierszeParametryDni.NieobecnoscOpis = nieobecnosc.NieobecnoscKodOpis;
                            // Code "569" still copies the code and description onto the row but
                            // does not set the absence flag.
                            if (nieobecnosc.NieobecnoscKod != "569")
                                wierszeParametryDni.CzyNieobecnosc = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in loading or matching is rethrown with a fixed message, and the
                // original exception is kept as the inner exception.
                throw new Exception("Błąd podczas uzupełniania parametrów dni.", ex);
            }
            finally
            {
                // Runs on success and on failure alike. It clears and releases the locally loaded
                // collections.
                harmonogramy.Clear();
                harmonogramy = null;
                nieobecnosci.Clear();
                nieobecnosci = null;
                umowyOPrace.Clear();
                umowyOPrace = null;
                dniDormaKaba.Clear();
                dniDormaKaba = null;
            }
        }
    }
}
