/*
 * Creates time-clock records and automatically accepts them for one day, against a SQL Server
 * database reached through the connection string given to the constructor. Both public entry
 * points follow the same path. They reload the tolerance settings from K_PLATKONF, prepare a
 * progress window that is shown only when not in quiet mode, and select the eligible employees for
 * the day. They then call a private per-employee overload and gather its messages into one
 * Komunikaty collection, ending with a summary message and an optional message window. The import
 * overload builds arrival, activity and departure records from paired Dormakaba clock readings
 * when the person has no records for the day yet. The acceptance overload checks existing records
 * against the schedule and accepts the day once every check passes.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using Platan.Fundament;
using Platan.Fundament.RejestrInstancji;
using Platan.PlatanSystem.Kadry.RCPx.RejestrOdbicZegara;
using Platan.PlatanSystem.Kadry.RCPx.RejestrOdbicZegara.Integracje;
using Platan.PlatanSystem.Kadry.RejestrUmowOPrace;
using SolvoRo.Fundament;
using SolvoRo.WCF.Serwis.RejestrOdbic;
using SolvoRo.WindowsForms.Fundament;
using SolvoRo.WindowsForms.Fundament.Kontrolki;
using Platan.Fundament.RejestrZdarzen;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SolvoRo.WCF.Serwis.RejestrPracownikow;

namespace SolvoRo.WCF.Serwis.Integracja
{
    /// <summary>
    /// Keeps only the connection string and the tolerance values between calls. Every database step
    /// opens its own connection inside a using block and closes it there.
    /// </summary>
    public sealed class PrzetwarzanieKartAllalix
    {
        /// <summary>
        /// Written into the KTO column of every record this class inserts, and used as the KTO
        /// filter when those rows are deleted before a recursive re-import, so rows written by
        /// other sources are left untouched.
        /// </summary>
        private const string DormaKaba = "DORKA";

        /// <summary>
        /// Set once by the constructor. Every connection opened in this class is built from it, and
        /// it is also handed on to the record, schedule and instance services.
        /// </summary>
        private readonly string _stringPolaczenia = string.Empty;

        /// <summary>
        /// The three tolerance values keep these defaults until OdswiezKonfiguracjeAsync finds a
        /// K_PLATKONF row for the matching id. Of the three, only the later-departure tolerance is
        /// read in the shown code, where it is added as minutes at the scheduled end.
        /// </summary>
        private int _tolerancjaNaWczesniejszePrzyjscieDoPracyWRCPx = 30;
        private int _tolerancjaNaPozniejszeWyjscieZPracyWRCPx = 30;
        private int _tolerancjaNaWczesniejszeWyjscieZPracyWRCPx = 0;

        public PrzetwarzanieKartAllalix(string pStringPolaczenia)
        {
            _stringPolaczenia = pStringPolaczenia;
        }

        /// <summary>
        /// Reads up to three K_PLATKONF rows chosen by fixed ids and copies each WARTOSC into the
        /// matching tolerance field. A row that is missing leaves its field at the value it already
        /// had, so the constructor defaults survive. Both public methods await this before any
        /// per-employee work.
        /// </summary>
        private async Task OdswiezKonfiguracjeAsync()
        {
            using (var polaczenie = new SqlConnection(_stringPolaczenia))
            {
                await polaczenie.OpenAsync();

                var sql =
                @"SELECT IDKONF,NAZWA,WARTOSC FROM K_PLATKONF WHERE IDKONF IN ('41f8e7b7-cfdd-4fd3-a9c8-ff8f84d536d1','e276aeed-23ba-41cc-9d15-825d8635a4c9','bd5e15c9-4cdd-4143-93d0-3a48ab573d2a')";

                using (var polecenie = new SqlCommand(sql, polaczenie))
                using (var reader = await polecenie.ExecuteReaderAsync())
                    while (await reader.ReadAsync())
                    {
                        var idKonf = Guid.Parse(reader["IDKONF"].DajDBString());
                        var nazwa = reader["NAZWA"].ToString();
                        var wartosc = reader["WARTOSC"].DajDBInt();

                        // The ids are compared as Guid values, not as text, so differences in
                        // letter case or formatting of IDKONF in the table do not change which
                        // field is set.
                        if (idKonf == new Guid("41f8e7b7-cfdd-4fd3-a9c8-ff8f84d536d1"))
                            _tolerancjaNaWczesniejszePrzyjscieDoPracyWRCPx = wartosc;
                        else if (idKonf == new Guid("e276aeed-23ba-41cc-9d15-825d8635a4c9"))
                            _tolerancjaNaPozniejszeWyjscieZPracyWRCPx = wartosc;
                        else if (idKonf == new Guid("bd5e15c9-4cdd-4143-93d0-3a48ab573d2a"))
                            _tolerancjaNaWczesniejszeWyjscieZPracyWRCPx = wartosc;
                    }
            }
        }

        /// <summary>
        /// Public import entry point. pCzyCichyTryb hides the progress and message windows.
        /// pCzyBezOknaKomunikatow suppresses only the final message window. pCzyRekursywnie is
        /// passed down so each person's earlier DORKA rows are deleted first. pNrewidy limits the
        /// run to the listed numbers, and a null or empty array means everyone eligible.
        /// </summary>
        public async Task<Komunikaty> ImportujOdbiciaDormaKabaAsync(
            DateTime pDzien,
            bool pCzyCichyTryb = true,
            bool pCzyBezOknaKomunikatow = false,
            bool pCzyRekursywnie = false,
            int[] pNrewidy = null,
            IWin32Window pRodzic = null)
        {
            // Messages are added at index 0 throughout, so the finished collection reads newest
            // first, and the closing summary ends up on top.
            Komunikaty rezultat = new Komunikaty();

            DateTime czasStartu = DateTime.Now;

            try
            {
                rezultat.Insert(0, new Komunikat(RodzajeKomunikatu.Informacja, "Rozpoczynam przetwarzanie odbić z kart ALLALIX..."));

                await OdswiezKonfiguracjeAsync();

                // The window is built even in quiet mode, because the loop below still reads its
                // CzyPrzerwac flag and the private overload receives it.
                using (var pasekPostepu = new OPasekPostepu(new ParametryPaskaPostepu()
                {
                    CzyDrugiPasekPostepu = false,
                    CzyMozliwoscPrzerwania = true,
                    CzyOpis = false
                }))
                {
                    pasekPostepu.Text = $"Przetwarzanie dnia {pDzien:yyyy.MM.dd}";
                    pasekPostepu.StartPosition = pRodzic != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                    pasekPostepu.NapisGlownyText = "Trwa pobieranie listy osób...";

                    if (!pCzyCichyTryb)
                        pasekPostepu.Show(pRodzic);

                    var nrewidy = new List<int>();

                    using (var polaczenie = new SqlConnection(_stringPolaczenia))
                    {
                        await polaczenie.OpenAsync();

                        // Selects employees whose ZN is 'U', whose CZYNAPROJEKTACH is not
                        // positive, and whose contract covers the day: DU on or before it, and DR
                        // either empty, meaning no end date, or on or after it. DISTINCT together
                        // with the K_OSOBY join gives one row per combination of number and
                        // K_OSOBY values.
                        var sql = @"SELECT DISTINCT A.NREWID,B.DATRUM,B.SPRUM FROM K_K1 A LEFT OUTER JOIN K_OSOBY B ON A.NREWID = B.NREWID WHERE A.ZN = 'U' AND A.CZYNAPROJEKTACH <= 0 AND (A.DU <= @DZIEN AND (A.DR = '' OR A.DR >= @DZIEN))";

                        using (var polecenie = new SqlCommand(sql, polaczenie))
                        {
                            // The day is passed as yyyyMMdd text. In that format text order
                            // matches date order, so the <= and >= comparisons on DU and DR work
                            // as date comparisons.
                            polecenie.Parameters.AddWithValue("DZIEN", pDzien.ToString("yyyyMMdd"));

                            using (var reader = await polecenie.ExecuteReaderAsync())
                                while (await reader.ReadAsync())
                                {
                                    var datRum = reader["DATRUM"].DajDBDateTimeNullable();
                                    var sprRum = reader["SPRUM"].DajDBString();

                                    // A person is left out when DATRUM is set and falls before the
                                    // processed day while SPRUM holds non-blank text. If either
                                    // condition is missing, the person stays on the list.
                                    if ((datRum.HasValue) && datRum.Value < pDzien && (!string.IsNullOrWhiteSpace(sprRum)))
                                        continue;

                                    // When a non-empty filter array is given, any number not in it
                                    // is skipped. For example, with pNrewidy {5, 9}, a row for
                                    // number 7 never reaches the list.
                                    if ((pNrewidy != null && pNrewidy.Length > 0 && !pNrewidy.Contains(reader["NREWID"].DajDBInt())))
                                        continue;

                                    nrewidy.Add(reader["NREWID"].DajDBInt());
                                }
                        }
                    }

                    // Progress settings are touched only when the window is visible. The maximum
                    // equals the number of people, so each PerformStep in the loop moves the bar
                    // by one person.
                    if (!pCzyCichyTryb)
                    {
                        pasekPostepu.PasekGlowny.Minimum = 0;
                        pasekPostepu.PasekGlowny.Value = 0;
                        pasekPostepu.PasekGlowny.Maximum = nrewidy.Count;
                        pasekPostepu.PasekGlowny.Step = 1;
                    }

                    foreach (var nrewid in nrewidy)
                    {
                        if (!pCzyCichyTryb)
                            pasekPostepu.PasekGlowny.PerformStep();

                        // Pumps pending window messages between people so the window repaints and
                        // a click on its cancel option can set CzyPrzerwac before the next person
                        // starts.
                        System.Windows.Forms.Application.DoEvents();

                        // Cancelling throws, so the catch below records a Przerwanie message.
                        // Messages already gathered for earlier people stay in the result.
                        if (pasekPostepu.CzyPrzerwac)
                            throw new OperationCanceledException();

                        // Passes no records, so the overload loads them itself, and passes the
                        // window so it can show the current person's name.
                        var rezultatOsoby = await this.ImportujOdbiciaDormaKabaAsync(pDzien, nrewid, null, pCzyCichyTryb, pCzyRekursywnie, pasekPostepu);

                        // Each message is inserted at the top in turn, so one person's messages
                        // appear in reverse of their own order, above those of earlier people.
                        foreach (var komunikat in rezultatOsoby)
                            rezultat.Insert(0, komunikat);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                rezultat.Insert(0, new Komunikat(RodzajeKomunikatu.Przerwanie, "Operacja została anulowana."));
            }
            catch (Exception ex)
            {
                // Any other failure, such as a database error while selecting employees, ends the
                // whole run and is kept as a message built from the exception.
                rezultat.Insert(0, new Komunikat(ex));
            }
            finally
            {
                // Runs after success, cancellation or failure alike. The duration is measured from
                // czasStartu, taken before the configuration was reloaded.
                rezultat.Insert(0, new Komunikat(RodzajeKomunikatu.Informacja, "Zakończono przetwarzanie odbić z kart ALLALIX.", $"Czas trwania: {(DateTime.Now - czasStartu).TotalSeconds} sekund."));

                if ((!pCzyCichyTryb) && (!pCzyBezOknaKomunikatow))
                {
                    OKomunikaty.Pokaz(rezultat, "Komunikaty przetwarzania odbić", pRodzic);
                }

                try
                {
                    // Assembles a journal entry text that lists the call parameters, the duration
                    // and every message. Each message contributes its kind and title on one line
                    // and its indented description below.
                    var wpis = new WpisDziennika(Guid.Empty, RodzajeWpisow.Informacja, $"Zakończono automatyczny import odbić DormaKaba");

                    wpis.Tresc += $"Dzień: {pDzien:yyyy.MM.dd}\r\n";

                    if (pNrewidy != null)
                        wpis.Tresc += $"Dla nrewidów: {string.Join(", ", pNrewidy)}\r\n";
                    else
                        wpis.Tresc += $"Dla nrewidów: {pNrewidy}\r\n";

                    wpis.Tresc += $"Cichy tryb: {pCzyCichyTryb}\r\n";
                    wpis.Tresc += $"Bez okna komunikatów: {pCzyBezOknaKomunikatow}\r\n";
                    wpis.Tresc += $"Rekursywnie: {pCzyRekursywnie}\r\n";
                    wpis.Tresc += $"Czas trwania: {(DateTime.Now - czasStartu).TotalSeconds} sekund\r\n";

                    foreach (var komunikat in rezultat)
                        wpis.Tresc += $"\r\n{komunikat.Rodzaj}: {komunikat.Tytul}\r\n{Regex.Replace(komunikat.Opis, "^", "\t", RegexOptions.Multiline)}";
                }
                catch (Exception ex)
                {
                    // A failure while building the entry is only traced. It does not change the
                    // messages returned to the caller.
                    Trace.TraceError($"Błąd podczas zapisywania wpisu do dziennika: {ex}");
                }
            }

            return rezultat;
        }

        /// <summary>
        /// Handles one person for one day. It deletes the person's earlier DORKA rows if asked,
        /// loads the contract, works out the planned hours, skips days off and full-day absences,
        /// and, only when the person has no records for the day yet, builds three new records from
        /// the paired Dormakaba readings. Every outcome and every exception is reported as a
        /// message, never thrown.
        /// </summary>
        private async Task<Komunikaty> ImportujOdbiciaDormaKabaAsync(
            DateTime pDzien,
            int pNrewid,
            Odbicia pOdbicia = null,
            bool pCzyCichyTryb = true,
            bool pCzyRekursywnie = false,
            OPasekPostepu pOkno = null)
        {
            Komunikaty rezultat = new Komunikaty();

            // A number of zero or below produces an empty result with no message.
            if (pNrewid > 0)
            {
                try
                {
                    using (var polaczenie = new SqlConnection(_stringPolaczenia))
                    {
                        await polaczenie.OpenAsync();

                        if (pCzyRekursywnie)
                        {
                            #region DELETE FROM K_ERCP

                            using (var polecenie = new SqlCommand("DELETE FROM K_ERCP WHERE NREWID = @NREWID AND DZIEN = @DZIEN AND KTO = @KTO", polaczenie))
                            {
                                polecenie.Parameters.AddWithValue("DZIEN", pDzien.Date.ToString("yyyyMMdd"));
                                polecenie.Parameters.AddWithValue("KTO", DormaKaba);
                                polecenie.Parameters.AddWithValue("NREWID", pNrewid);

                                await polecenie.ExecuteNonQueryAsync();
                            }

                            #endregion

                            #region DELETE FROM K_RCP2016_ODBICIA

                            // DZIEN is cast to DATE so that rows for the day match whatever time
                            // part they carry.
                            using (var polecenie = new SqlCommand("DELETE FROM K_RCP2016_ODBICIA WHERE NREWID = @NREWID AND CAST(DZIEN AS DATE) = @DZIEN AND KTO = @KTO", polaczenie))
                            {
                                polecenie.Parameters.AddWithValue("DZIEN", pDzien.Date.ToString("yyyyMMdd"));
                                polecenie.Parameters.AddWithValue("KTO", DormaKaba);
                                polecenie.Parameters.AddWithValue("NREWID", pNrewid);

                                await polecenie.ExecuteNonQueryAsync();
                            }

                            #endregion
                        }

                        #region SELECT

                        // Loads the contract active on the day, with name, card and project data
                        // from K_OSOBY and K_OSOBY1. The same yyyyMMdd text rules as in the
                        // employee list decide whether the contract is active.
                        var sql = "SELECT A.*,B.IMIE,B.NAZWISKO,C.ZEWN_KARTA,C.ZEWN_PROJEKT FROM K_K1 A LEFT OUTER JOIN K_OSOBY B ON B.NREWID = A.NREWID LEFT OUTER JOIN K_OSOBY1 C ON C.NREWID = A.NREWID WHERE A.NREWID = @NREWID AND (A.DU <= @DZIEN AND (A.DR = '' OR A.DR >= @DZIEN))";

                        Pracownik pracownik = null;
                        UmowaOPrace umowaOPrace = null;

                        using (var polecenie = new SqlCommand(sql, polaczenie))
                        {
                            polecenie.Parameters.AddWithValue("DZIEN", pDzien.ToString("yyyyMMdd"));
                            polecenie.Parameters.AddWithValue("NREWID", pNrewid);

                            using (var reader = await polecenie.ExecuteReaderAsync())
                                while (await reader.ReadAsync())
                                {
                                    // Only the first row is used, because of the break below. If
                                    // several contracts overlap the day, whichever row the server
                                    // returns first wins.
                                    pracownik = new Pracownik()
                                    {
                                        CharakterPracy = reader["ZN"].DajDBString(),
                                        PionKod = reader["PION"].DajDBString(),
                                        Projekt = reader["ZEWN_PROJEKT"].DajDBString(),
                                        CzyNaProjektach = reader["CZYNAPROJEKTACH"].DajDBBoolean(),
                                        Etat = reader["ETAT"].DajDBDecimal(),
                                        Imie = reader["IMIE"].DajDBString(),
                                        Kalendarz = reader["KALENDARZ"].DajDBString(),
                                        Nazwisko = reader["NAZWISKO"].DajDBString(),
                                        NumerEwidencyjny = reader["NREWID"].DajDBInt(),
                                        NumerKarty = reader["ZEWN_KARTA"].DajDBString()
                                    };

                                    umowaOPrace = new UmowaOPrace(reader);

                                    break;
                                }
                        }
                        #endregion

                        // Without an active contract the person is skipped with a warning, before
                        // any schedule or record work.
                        if (pracownik == null || umowaOPrace == null)
                        {
                            rezultat.Insert(0, new Komunikat(RodzajeKomunikatu.Ostrzezenie, $"Pominieto pracownika numer {pNrewid} w dniu {pDzien:yyyy.MM.dd}.", $"Nie znaleziono umowy dla tego pracownika w tym dniu"));

                            return rezultat;
                        }

                        // The label is updated only when the window is shown and still alive, so
                        // quiet runs and a closed window are left alone.
                        if ((!pCzyCichyTryb) && pOkno != null && (!pOkno.Disposing) && (!pOkno.IsDisposed))
                        {
                            pOkno.UstawNapisGlownyText($"Przetwarzanie osoby numer: {pracownik.NumerEwidencyjny} - {pracownik.Imie} {pracownik.Nazwisko}");
                            System.Windows.Forms.Application.DoEvents();
                        }

                        if (pOdbicia == null || pOdbicia.Count <= 0)
                            pOdbicia = InformatorOdbic.Daj(_stringPolaczenia, null, new Collection<int>() { pNrewid }, pDzien, pDzien.AddDays(1), false);

                        // The active licence and active instance are set here, before the schedule
                        // lookups that follow.
                        Licencje.UstawAktywnaLicencje(SymbolePrzedsiebiorstw.ALLALIX);

                        var instancja = new Instancja()
                        {
                            Nazwa = "SolvoRo",
                            StringPolaczenia = _stringPolaczenia
                        };

                        InformatorInstancji.UstawAktywna(instancja);

                        TimeSpan? wymiarGodzinPracy = null;

                        TimeSpan? planowanaGodzinaRozpoczeciaPracy = null;
                        TimeSpan? planowanaGodzinaZakonczeniaPracy = null;

                        // First source of planned hours: a start hour from the harmonogram
                        // service. When it returns one, the day length comes from the contract's
                        // WymiarGodzinowyDniaUrlopu.
                        planowanaGodzinaRozpoczeciaPracy = SolvoRo.WCF.Serwis.RejestrKalendarzyHarmonogramow.InformatorKalendarzyHarmonogramow.DajGodzineRozpoczeciaPracyWDniu(_stringPolaczenia, pNrewid, pDzien, Debugger.IsAttached);

                        if (planowanaGodzinaRozpoczeciaPracy.HasValue)
                        {
                            wymiarGodzinPracy = umowaOPrace.WymiarGodzinowyDniaUrlopu;

                            DateTime poczatekPracy = pDzien.Add(planowanaGodzinaRozpoczeciaPracy.Value);
                            planowanaGodzinaZakonczeniaPracy = poczatekPracy.Add(wymiarGodzinPracy.Value).TimeOfDay;
                        }

                        // Fallback when no start hour was found. A harmonogram for the person is
                        // tried first, then the calendar named in the contract's KALENDARZ column.
                        // Start, end and length are all taken from the entry for the day.
                        if (!wymiarGodzinPracy.HasValue)
                        {
                            Platan.PlatanSystem.RejestrCzasuPracy.KalendarzHarmonogram kalendarz = await Platan.PlatanSystem.RejestrCzasuPracy.InformatorKalendarzyHarmonogramow.DajHarmonogramDlaPracownikaWDniuAsync(polaczenie, pracownik.NumerEwidencyjny, pDzien);

                            if (kalendarz == null)
                            {
                                kalendarz = await Platan.PlatanSystem.RejestrCzasuPracy.InformatorKalendarzyHarmonogramow.DajKalendarzDlaPracownikaWDniuAsync(polaczenie, pracownik.NumerEwidencyjny, pDzien, pracownik.Kalendarz);
                            }

                            if (kalendarz != null)
                            {
                                wymiarGodzinPracy = kalendarz[pDzien].PlanowanaPracaGodzin;
                                planowanaGodzinaRozpoczeciaPracy = kalendarz[pDzien].PlanowanaPracaOdGodziny;
                                planowanaGodzinaZakonczeniaPracy = kalendarz[pDzien].PlanowanaPracaDoGodziny;
                            }
                        }

                        // With no planned length the day cannot be judged, so the person is
                        // skipped with a warning.
                        if (!wymiarGodzinPracy.HasValue)
                        {
                            rezultat.Insert(0, new Komunikat(RodzajeKomunikatu.Ostrzezenie, $"Pominieto pracownika {pracownik} w dniu {pDzien:yyyy.MM.dd}.", $"Brak harmonogramu/kalendarza dla pracownika w tym dniu"));

                            return rezultat;
                        }
                        else if (wymiarGodzinPracy <= TimeSpan.Zero)
                        {
                            rezultat.Insert(0, new Komunikat(RodzajeKomunikatu.Ostrzezenie, $"Pominieto pracownika {pracownik} w dniu {pDzien:yyyy.MM.dd}.", $"Dzień jest dla pracownika dniem wolnym"));

                            return rezultat;
                        }

                        var nieobecnosci = new Platan.PlatanSystem.Kadry.Nieobecnosci.Nieobecnosci();

                        #region pobranie nieobecnosci

                        // Loads the absences whose date range covers the day, comparing dates as
                        // yyyyMMdd text.
                        sql = "SELECT * FROM K_NIEOBEC WHERE NREWID = @NREWID AND DATAOD <= @DZIEN AND DATADO >= @DZIEN";

                        using (var polecenie = new SqlCommand(sql, polaczenie))
                        {
                            polecenie.Parameters.AddWithValue("NREWID", pNrewid);
                            polecenie.Parameters.AddWithValue("DZIEN", pDzien.ToString("yyyyMMdd"));

                            using (var reader = await polecenie.ExecuteReaderAsync())
                                while (await reader.ReadAsync())
                                {
                                    nieobecnosci.Add(new Platan.PlatanSystem.Kadry.Nieobecnosci.Nieobecnosc(reader));
                                }
                        }

                        #endregion

                        foreach (var nieobecnosc in nieobecnosci)
                        {
                            // An absence skips the day when its length is zero or less, which
                            // counts as a whole day, or when it reaches the planned length. For
                            // example, with 8 h planned, a 4 h absence lets processing continue,
                            // while an 8 h one stops it.
                            if ((nieobecnosc.DataOd <= pDzien && nieobecnosc.DataDo >= pDzien))
                                if ((nieobecnosc.IloscGodzinIMinutZatrudnienia <= TimeSpan.Zero) || (nieobecnosc.IloscGodzinIMinutZatrudnienia >= wymiarGodzinPracy))
                                {
                                    rezultat.Insert(0, new Komunikat(RodzajeKomunikatu.Ostrzezenie, $"Pominieto pracownika {pracownik} w dniu {pDzien:yyyy.MM.dd}.", $"W tym dniu pracownik jest nieobecny: {nieobecnosc}"));

                                    return rezultat;
                                }
                        }

                        // New records are created only when the person has none for the day. When
                        // records exist, the method falls through to the end and returns an empty
                        // result.
                        if (pOdbicia == null || pOdbicia.Count <= 0)
                        {
                            // People marked as working on projects and people whose ZN is not "U"
                            // get an information message instead of new records.
                            if (pracownik.CzyNaProjektach == true)
                            {
                                rezultat.Insert(0, new Komunikat(RodzajeKomunikatu.Informacja, $"Pominieto pracownika {pracownik} w dniu {pDzien:yyyy.MM.dd}.", $"Pracownik ma w umowie o pracę oznaczenie pracy na projektach więc nie ma pobieranych odbić z Dormakaba."));

                                return rezultat;
                            }

                            if (pracownik.CharakterPracy != "U")
                            {
                                rezultat.Insert(0, new Komunikat(RodzajeKomunikatu.Informacja, $"Pominieto pracownika {pracownik} w dniu {pDzien:yyyy.MM.dd}.", $"Pracownik nie jest umysłowy więc nie ma pobieranych odbić z Dormakaba."));

                                return rezultat;
                            }

                            else
                            {
                                // Pairs the Dormakaba clock readings for this single day, in quiet
                                // mode.
                                var swat = new SwatOdbicDormakaba(instancja);

                                var parametry = new ParametrySwataniaOdbicZegara()
                                {
                                    CzyCichyTryb = true,
                                    Dzien = pDzien,
                                    Nrewid = pracownik.NumerEwidencyjny,
                                    OkresOd = pDzien,
                                    OkresDo = pDzien,
                                };

                                var paryOdbicZegara = await swat.SwatajAsync(parametry);

                                // When no pairs come back, nothing is created and no message is
                                // added.
                                if (paryOdbicZegara != null && paryOdbicZegara.Count > 0)
                                {
                                    if ((paryOdbicZegara.First()?.GodzinaWyjscia != null) && (paryOdbicZegara.Last()?.GodzinaPrzyjscia != null) && planowanaGodzinaRozpoczeciaPracy != null && planowanaGodzinaZakonczeniaPracy != null)
                                    {
                                        DateTime kalendarzGodzinaOdTmp = pDzien.Add(planowanaGodzinaRozpoczeciaPracy.Value);
                                        DateTime kalendarzGodzinaDoTmp = pDzien.Add(planowanaGodzinaZakonczeniaPracy.Value);

                                        // The planned end is moved to the next day when it falls
                                        // before the start. For example, 22:00 to 06:00 becomes
                                        // 22:00 to 06:00 next day.
                                        if (kalendarzGodzinaOdTmp > kalendarzGodzinaDoTmp)
                                            kalendarzGodzinaDoTmp = kalendarzGodzinaDoTmp.AddDays(1);

                                        DateTime godzinaPrzyjscia = pDzien.Add(paryOdbicZegara.Last().GodzinaPrzyjscia.Value);
                                        DateTime godzinaWyjscia = pDzien.Add(paryOdbicZegara.First().GodzinaWyjscia.Value);

                                        // The same next-day rule applies to the clocked times, so
                                        // a departure at 05:50 after a 21:55 arrival counts as the
                                        // following morning.
                                        if (godzinaPrzyjscia > godzinaWyjscia)
                                            godzinaWyjscia = godzinaWyjscia.AddDays(1);

                                        // An arrival before the planned start is moved up to the
                                        // planned start. For example, 07:40 against 08:00 becomes
                                        // 08:00, and no tolerance applies.
                                        if (godzinaPrzyjscia < kalendarzGodzinaOdTmp)
                                            godzinaPrzyjscia = kalendarzGodzinaOdTmp;

                                        // A departure after the planned end is cut back to the end
                                        // only if it falls within the tolerance. With an end of
                                        // 16:00 and a tolerance of 30, 16:20 becomes 16:00, while
                                        // 16:45 stays as it is.
                                        if (godzinaWyjscia > kalendarzGodzinaDoTmp)
                                        {
                                            if (kalendarzGodzinaDoTmp.AddMinutes(_tolerancjaNaPozniejszeWyjscieZPracyWRCPx) >= godzinaWyjscia)
                                                godzinaWyjscia = kalendarzGodzinaDoTmp;
                                        }

                                        // Arrival and departure are point records, with GodzinaOd
                                        // equal to GodzinaDo. The activity record spans from
                                        // arrival to departure and carries the fixed project and
                                        // activity codes.
                                        var odbiciePrzyjscia = new Odbicie()
                                        {
                                            Dzien = pDzien,
                                            Gid = Guid.NewGuid(),
                                            GodzinaOd = godzinaPrzyjscia,
                                            GodzinaDo = godzinaPrzyjscia,
                                            Kto = DormaKaba,
                                            Miejsce = pracownik.PionKod,
                                            NumerEwidencyjny = pracownik.NumerEwidencyjny,
                                            OpisZaliczonychGodzin = "Automatycznie utworzono odbicie z Dormakaba",
                                            Rodzaj = RodzajeOdbic.Przyjscie
                                        };

                                        var odbicieCzynnosci = new Odbicie()
                                        {
                                            Dzien = pDzien,
                                            Gid = Guid.NewGuid(),
                                            GodzinaOd = godzinaPrzyjscia,
                                            GodzinaDo = godzinaWyjscia,
                                            Kto = DormaKaba,
                                            Miejsce = pracownik.PionKod,
                                            Projekt = "129021",
                                            Czynnosc = "112",
                                            NumerEwidencyjny = pracownik.NumerEwidencyjny,
                                            OpisZaliczonychGodzin = "Automatycznie utworzono odbicie z Dormakaba",
                                            Rodzaj = RodzajeOdbic.Czynnosc
                                        };

                                        var odbicieWyjscia = new Odbicie()
                                        {
                                            Dzien = pDzien,
                                            Gid = Guid.NewGuid(),
                                            GodzinaOd = godzinaWyjscia,
                                            GodzinaDo = godzinaWyjscia,
                                            Kto = DormaKaba,
                                            Miejsce = pracownik.PionKod,
                                            NumerEwidencyjny = pracownik.NumerEwidencyjny,
                                            OpisZaliczonychGodzin = "Automatycznie utworzono czynność Dormakaba",
                                            Rodzaj = RodzajeOdbic.Wyjscie
                                        };

                                        Odbicia odbicia = new Odbicia();

                                        odbicia.Add(odbiciePrzyjscia);
                                        odbicia.Add(odbicieCzynnosci);
                                        odbicia.Add(odbicieWyjscia);

                                        // Fills in the day parameters on the three records before
                                        // they are inserted.
                                        await ParametryDniRozszerzenia.UzupelnijParametryDniAsync(odbicia, polaczenie);

                                        // The three inserts and the K_ERCP write share one
                                        // transaction, so either all of them are stored or none
                                        // are.
                                        using (var transakcja = polaczenie.BeginTransaction())
                                        {
                                            try
                                            {
                                                odbiciePrzyjscia.INSERT(polaczenie, transakcja);
                                                odbicieCzynnosci.INSERT(polaczenie, transakcja);
                                                odbicieWyjscia.INSERT(polaczenie, transakcja);

                                                odbicieCzynnosci.INSERTUPDATE_K_ERCP(polaczenie, transakcja);

                                                transakcja.Commit();
                                            }
                                            catch
                                            {
                                                // The failure reaches the catch below as a message,
                                                // in place of the success message.
                                                transakcja.Rollback();
                                                throw;
                                            }
                                        }

                                        // The success message lists the pairs the records were
                                        // built from.
                                        rezultat.Insert(0, new Komunikat(RodzajeKomunikatu.Sukces, $"Automatycznie utworzono odbicia z Dormakaba dla pracownika: {pracownik} w dniu {pDzien:yyyy.MM.dd}.", $"Odbica Dormakaba:\r\n{paryOdbicZegara.JakoString("")}"));
                                    }

                                    return rezultat;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure for this person, including a rolled-back insert, becomes a
                    // message. The loop in the public method then moves on to the next person.
                    rezultat.Insert(0, new Komunikat(ex));
                }
            }

            return rezultat;
        }

        /// <summary>
        /// Publiczna metoda do automatycznego zatwierdzania odbić
        /// </summary>
        public async Task<Komunikaty> AutomatycznieAkceptujOdbiciaAsync(
            DateTime pDzien,
            ParametryUslugi pParametryUslugi,
            bool pCzyCichyTryb = true,
            bool pCzyBezOknaKomunikatow = false,
            int[] pNrewidy = null,
            IWin32Window pRodzic = null)
        {
            Komunikaty rezultat = new Komunikaty();

            DateTime czasStartu = DateTime.Now;

            try
            {
                await OdswiezKonfiguracjeAsync();

                rezultat.Insert(0, new Komunikat(RodzajeKomunikatu.Informacja, "Rozpoczynam automatyczną akceptację odbić ALLALIX..."));

                using (var pasekPostepu = new OPasekPostepu(new ParametryPaskaPostepu()
                {
                    CzyDrugiPasekPostepu = false,
                    CzyMozliwoscPrzerwania = true,
                    CzyOpis = false
                }))
                {
                    pasekPostepu.Text = $"Automatyczna akceptacja odbić dnia {pDzien:yyyy.MM.dd}";
                    pasekPostepu.StartPosition = pRodzic != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                    pasekPostepu.NapisGlownyText = "Trwa pobieranie listy osób...";

                    if (!pCzyCichyTryb)
                        pasekPostepu.Show(pRodzic);

                    var nrewidy = new List<int>();

                    using (var polaczenie = new SqlConnection(_stringPolaczenia))
                    {
                        await polaczenie.OpenAsync();

                        var sql = @"SELECT DISTINCT A.NREWID,B.DATRUM,B.SPRUM FROM K_K1 A LEFT OUTER JOIN K_OSOBY B ON A.NREWID = B.NREWID WHERE A.ZN = 'U' AND A.CZYNAPROJEKTACH <= 0 AND (A.DU <= @DZIEN AND (A.DR = '' OR A.DR >= @DZIEN))";

                        using (var polecenie = new SqlCommand(sql, polaczenie))
                        {
                            polecenie.Parameters.AddWithValue("DZIEN", pDzien.ToString("yyyyMMdd"));

                            using (var reader = await polecenie.ExecuteReaderAsync())
                                while (await reader.ReadAsync())
                                {
                                    var datRum = reader["DATRUM"].DajDBDateTimeNullable();
                                    var sprRum = reader["SPRUM"].DajDBString();

                                    if ((datRum.HasValue) && datRum.Value < pDzien && (!string.IsNullOrWhiteSpace(sprRum)))
                                        continue;

                                    if ((pNrewidy != null && pNrewidy.Length > 0 && !pNrewidy.Contains(reader["NREWID"].DajDBInt())))
                                        continue;

                                    nrewidy.Add(reader["NREWID"].DajDBInt());
                                }
                        }
                    }

                    if (!pCzyCichyTryb)
                    {
                        pasekPostepu.PasekGlowny.Minimum = 0;
                        pasekPostepu.PasekGlowny.Value = 0;
                        pasekPostepu.PasekGlowny.Maximum = nrewidy.Count;
                        pasekPostepu.PasekGlowny.Step = 1;
                    }

                    foreach (var nrewid in nrewidy)
                    {
                        if (!pCzyCichyTryb)
                            pasekPostepu.PasekGlowny.PerformStep();

                        System.Windows.Forms.Application.DoEvents();

                        if (pasekPostepu.CzyPrzerwac)
                            throw new OperationCanceledException();

                        // Passes no records, so the overload loads them itself. The quiet-mode
                        // flag is not passed on, because the overload shows nothing.
                        var rezultatOsoby = await this.AutomatycznieAkceptujOdbiciaAsync(pDzien, pParametryUslugi, nrewid);

                        foreach (var komunikat in rezultatOsoby)
                            rezultat.Insert(0, komunikat);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                rezultat.Insert(0, new Komunikat(RodzajeKomunikatu.Przerwanie, "Operacja została anulowana."));
            }
            catch (Exception ex)
            {
                rezultat.Insert(0, new Komunikat(ex));
            }
            finally
            {
                rezultat.Insert(0, new Komunikat(RodzajeKomunikatu.Informacja, "Zakończono automatyczną akceptację odbić ALLALIX.", $"Czas trwania: {(DateTime.Now - czasStartu).TotalSeconds} sekund."));

                if ((!pCzyCichyTryb) && (!pCzyBezOknaKomunikatow))
                {
                    OKomunikaty.Pokaz(rezultat, "Komunikaty automatycznej akceptacji odbić", pRodzic);
                }

                try
                {
                    var wpis = new WpisDziennika(Guid.Empty, RodzajeWpisow.Informacja, $"Zakończono automatyczny import odbić DormaKaba");

                    wpis.Tresc += $"Dzień: {pDzien:yyyy.MM.dd}\r\n";

                    if (pNrewidy != null)
                        wpis.Tresc += $"Dla nrewidów: {string.Join(", ", pNrewidy)}\r\n";
                    else
                        wpis.Tresc += $"Dla nrewidów: {pNrewidy}\r\n";

                    wpis.Tresc += $"Cichy tryb: {pCzyCichyTryb}\r\n";
                    wpis.Tresc += $"Bez okna komunikatów: {pCzyBezOknaKomunikatow}\r\n";
                    wpis.Tresc += $"Czas trwania: {(DateTime.Now - czasStartu).TotalSeconds} sekund\r\n";

                    foreach (var komunikat in rezultat)
                        wpis.Tresc += $"\r\n{komunikat.Rodzaj}: {komunikat.Tytul}\r\n{Regex.Replace(komunikat.Opis, "^", "\t", RegexOptions.Multiline)}";
                }
                catch (Exception ex)
                {
                    Trace.TraceError($"Błąd podczas zapisywania wpisu do dziennika: {ex}");
                }
            }

            return rezultat;
        }

        /// <summary>
        /// Runs the checks for one person's day in a fixed order, and the first failing check ends
        /// it with a single message. The order is: a record with start after end, a day already
        /// accepted, a scheduled day off, a single record, a break in the chain, a wrong arrival
        /// time, a wrong total. Messages are appended here rather than inserted at the top.
        /// </summary>
        private async Task<Komunikaty> AutomatycznieAkceptujOdbiciaAsync(
            DateTime pDzien,
            ParametryUslugi pParametryUslugi,
            int pNrewid,
            Odbicia pOdbicia = null)
        {
            // A negative number, or a day with no records, returns an empty result with no
            // message, so such people leave no trace in the run's messages.
            if (pNrewid < 0)
                return new Komunikaty();

            Komunikaty rezultat = new Komunikaty();

            if (pOdbicia == null)
            {
                // Records are loaded for this one number and day, on behalf of the
                // automatic-acceptance user.
                ParametryWyboruOdbic parametry = new ParametryWyboruOdbic(Uzytkownik.UzytkownikAutomatycznejAkceptacji)
                {
                    OkresOd = pDzien,
                    OkresDo = pDzien,
                    NumeryEwidencyjne = new Collection<int>() { pNrewid },
                };

                pOdbicia = InformatorOdbic.Daj(parametry, _stringPolaczenia, false);
            }

            if (pOdbicia == null || pOdbicia.Count <= 0)
                return new Komunikaty();

            using (SqlConnection polaczenie = new SqlConnection(_stringPolaczenia))
            {
                await polaczenie.OpenAsync();

                // Fills in the day parameters, such as the scheduled hours, that the checks below
                // read from the first record.
                await ParametryDniRozszerzenia.UzupelnijParametryDniAsync(pOdbicia, polaczenie);

                bool czyWszystkieZaakceptowane = true;
                string komunikat = string.Empty;

                // The day counts as already accepted only if every record has at least one of the
                // manager, administrator or HR acceptance flags. The loop stops at the first
                // record that has none.
                foreach (var odbicie in pOdbicia)
                {
                    if (!odbicie.CzyAkcepracjaKierownika && !odbicie.CzyAkcepracjaAdministratora && !odbicie.CzyAkcepracjaKadr)
                    {
                        czyWszystkieZaakceptowane = false;
                        break;
                    }
                }

                // Every message for this person carries this descriptor, built from the first
                // record's data, along with the record count.
                string opis = $"{pOdbicia[0].NumerEwidencyjny} - {pOdbicia[0].Imie} {pOdbicia[0].Nazwisko}, dzień: {pDzien:yyyy-MM-dd}, odbić: {pOdbicia.Count}";

                foreach (var odbicie in pOdbicia)
                {
                    // A record whose start is after its end fails the day, even if the day has
                    // already been accepted, because this check runs first.
                    if (odbicie.GodzinaOd > odbicie.GodzinaDo)
                    {
                        komunikat = "Niepoprawne odbicie (godzina przyjścia jest większa niż godzina wyjścia)";

                        rezultat.Add(new Komunikat(RodzajeKomunikatu.Blad, komunikat, opis));

                        return rezultat;
                    }
                }

                if (czyWszystkieZaakceptowane)
                {
                    komunikat = "Dzień został już zaakceptowany";

                    rezultat.Add(new Komunikat(RodzajeKomunikatu.Potwierdzenie, komunikat, opis));

                    return rezultat;
                }

                // A day with no scheduled hours, judged by the first record, is reported as work
                // on a day off.
                if (pOdbicia[0].GodzinGrafiku <= TimeSpan.Zero && pOdbicia.Count > 0)
                {
                    komunikat = "Praca w dniu grafikowo wolnym";

                    rezultat.Add(new Komunikat(RodzajeKomunikatu.Blad, komunikat, opis));

                    return rezultat;
                }

                // A day with a single record cannot form an arrival, activity and departure
                // sequence, so it is reported as incomplete.
                if (pOdbicia.Count <= 1)
                {
                    komunikat = "Niekompletne odbicia";

                    rezultat.Add(new Komunikat(RodzajeKomunikatu.Blad, komunikat, opis));

                    return rezultat;
                }


                if (pOdbicia[0].GodzinGrafiku > TimeSpan.Zero)
                {
                    if (pOdbicia.Count > 1)
                    {
                        // Each record must start exactly where the next one in the list ends, so
                        // the list runs from latest to earliest. For example, [14:00–16:00,
                        // 12:00–14:00, 08:00–12:00] passes, while a gap between 12:00 and 12:30
                        // fails.
                        for (int x = 0; x < pOdbicia.Count - 1; x++)
                            if (pOdbicia[x].GodzinaOd != pOdbicia[x + 1].GodzinaDo)
                            {
                                komunikat = "Niespójne odbicia";

                                rezultat.Add(new Komunikat(RodzajeKomunikatu.Blad, komunikat, opis));

                                return rezultat;
                            }
                    }

                    // If the scheduled start or end is missing, no further checks run and nothing
                    // is accepted. The result then stays empty.
                    if (pOdbicia[0].GodzinaOdGrafiku.HasValue && pOdbicia[0].GodzinaDoGrafiku.HasValue)
                    {
                        #region Niecertyfikowany / Certyfikowany

                        DateTime odGrafiku = pDzien.Date.Add(pOdbicia[0].GodzinaOdGrafiku.Value);
                        DateTime doGrafiku = pDzien.Date.Add(pOdbicia[0].GodzinaDoGrafiku.Value);

                        // An overnight schedule, for example 22:00–06:00, has its end moved to the
                        // next day.
                        if (odGrafiku > doGrafiku)
                            doGrafiku = doGrafiku.AddDays(1);

                        // Arrival is the start of the last record in the list, which is the
                        // earliest one in the chain.
                        DateTime przyjscie = pOdbicia[pOdbicia.Count - 1].GodzinaOd;
                        DateTime wyjscie = pOdbicia[0].GodzinaDo;

                        if (przyjscie > wyjscie)
                            wyjscie = wyjscie.AddDays(1);

                        TimeSpan godzin = TimeSpan.Zero;

                        // Sums the Czas of every record, point records included, for the check
                        // against the scheduled hours.
                        foreach (var odbicie in pOdbicia)
                            godzin += odbicie.Czas;

                        // When the arrival differs from the scheduled start, people with ZN "U"
                        // pass only if the arrival falls between 07:00 and 08:00 inclusive.
                        // Everyone else must match exactly. For example, a schedule of 07:30 with
                        // an arrival of 07:45 passes for "U", but 08:10 fails.
                        if (odGrafiku != przyjscie)
                        {
                            if (pOdbicia[0].CharakterPracy == "U")
                            {
                                if (!(przyjscie.TimeOfDay >= TimeSpan.FromHours(7) && przyjscie.TimeOfDay <= TimeSpan.FromHours(8)))
                                {
                                    komunikat = $"Niepoprawne odbicia (godzina przyjścia nie zgadza się z grafikiem [gr: {odGrafiku:HH\\:mm} != o: {przyjscie:HH\\:mm}])";

                                    rezultat.Add(new Komunikat(RodzajeKomunikatu.Blad, komunikat, opis));

                                    return rezultat;
                                }
                            }
                            else
                            {
                                komunikat = $"Niepoprawne odbicia (godzina przyjścia nie zgadza się z grafikiem [gr: {odGrafiku:HH\\:mm} != o: {przyjscie:HH\\:mm}])";

                                rezultat.Add(new Komunikat(RodzajeKomunikatu.Blad, komunikat, opis));

                                return rezultat;
                            }
                        }

                        // The total must equal the scheduled hours exactly. For example, 7 h 59
                        // min of records against an 8 h schedule fails, and so does 8 h 01 min.
                        if (pOdbicia[0].GodzinGrafiku != godzin)
                        {
                            komunikat = $"Niepoprawne odbicia (suma czasu pracy dnia nie zgadza się z grafikiem [gr: {pOdbicia[0].GodzinGrafiku} != o: {godzin}])";

                            rezultat.Add(new Komunikat(RodzajeKomunikatu.Blad, komunikat, opis));

                            return rezultat;
                        }

                        // The confirmation is added before acceptance is attempted, so it stays in
                        // the result even if MenadzerOdbic reports a problem.
                        komunikat = "Dzień jest poprawny i może zostać zaakceptowany";

                        rezultat.Add(new Komunikat(RodzajeKomunikatu.Potwierdzenie, komunikat, opis));

                        // CzyAktualizowacERCP is set, so acceptance is asked to update K_ERCP as
                        // well.
                        ParametryAkceptacji parametry = new ParametryAkceptacji(Uzytkownik.UzytkownikAutomatycznejAkceptacji)
                        {
                            Dzien = pDzien,
                            NumeryEwidencyjny = pNrewid,
                            CzyAktualizowacERCP = true
                        };

                        var komunikaty = MenadzerOdbic.Akceptuj(parametry, pParametryUslugi.StringPolaczeniaKomax, pParametryUslugi.StringPolaczeniaGlobe, pParametryUslugi.StringPolaczeniaRaportow);

                        // Adds the person and day descriptor to each message returned by the
                        // acceptance, so the messages can be told apart once they are merged into
                        // the run's collection.
                        foreach (var k in komunikaty)
                            k.Opis += "\r\n" + opis;

                        rezultat.Dodaj(komunikaty);

                        #endregion
                    }
                }

                return rezultat;
            }
        }
    }
}
