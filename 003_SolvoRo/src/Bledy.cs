using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;

namespace SolvoRo.WCF.Host
{
    /// <summary>
    /// Obsługa błędów aplikacji
    /// </summary>
    public static class Bledy
    {
        /// <summary>
        /// Obsługuje błąd, zapisuje w dzienniku zdarzeń i wyświetla okno dialogowe
        /// </summary>
        /// <param name="e">Wyjątek do pokazania</param>
        public static void Obsluz(Exception e)
        {
            Obsluz(e, null, ParametryWykonania.Domyslne);
        }

        /// <summary>
        /// Obsługuje błąd, zapisuje w dzienniku zdarzeń i wyświetla okno dialogowe
        /// </summary>
        /// <param name="e">Wyjątek do pokazania</param>
        /// <param name="pParametry">Ustawienia</param>
        public static void Obsluz(Exception e, ParametryWykonania pParametry)
        {
            Obsluz(e, null, pParametry);
        }

        /// <summary>
        /// Obsługuje błąd, zapisuje w dzienniku zdarzeń i wyświetla okno dialogowe
        /// </summary>
        /// <param name="e">Wyjątek do pokazania</param>
        /// <param name="pRodzic">Rodzic okna dialogowego</param>
        public static void Obsluz(Exception e, IWin32Window pRodzic)
        {
            Obsluz(e, pRodzic, ParametryWykonania.Domyslne);
        }

        /// <summary>
        /// Obsługuje błąd, zapisuje w dzienniku zdarzeń i wyświetla okno dialogowe
        /// </summary>
        /// <param name="e">Wyjątek do pokazania</param>
        /// <param name="pRodzic">Rodzic okna dialogowego</param>
        /// <param name="pParametry">Ustawienia</param>
        public static void Obsluz(Exception e, IWin32Window pRodzic,
            ParametryWykonania pParametry)
        {
            // A null exception is ignored: nothing is logged or shown.
            if (e == null) return;

            // Logging and the dialog are switched off independently, so an error can be logged
            // silently or shown without logging.
            if (pParametry.NieNotuj == false)
            {
                ZanotujWDzienniku(e);
            }
            if (pParametry.CichyTryb == false)
            {
                OknoDialogowe.Wyswietl(pRodzic, e.DajTresc(), "Błąd aplikacji:",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Zapisuje błąd w dzienniku zdarzeń systemu Windows
        /// </summary>
        /// <param name="e">Wyjątki do zapisania</param>
        public static void ZanotujWDzienniku(Exception e)
        {
            if (e == null) return;
            try
            {
                string log    = @"Allalix RCP";
                string sekcja = @"Allalix RCP";
                // Creating a source needs administrator rights; if that or the write fails, the
                // entry goes to the file instead.
                if (EventLog.SourceExists(sekcja) == false)
                {
                    EventLog.CreateEventSource(sekcja, log);
                }

                EventLog.WriteEntry(sekcja, e.DajTresc(true, true), EventLogEntryType.Error);
            }
            catch
            {
                ZanotujWPliku(e);
            }            
        }

        /// <summary>
        /// async void: the caller does not wait, so ZanotujWDzienniku returns before the file is
        /// written and exceptions here cannot reach it.
        /// </summary>
        private static async void ZanotujWPliku(Exception e)
        {
            if (e == null) return;
            int prob = 0;
            // Up to 1000 attempts; only IOException, such as the daily file being locked by
            // another writer, leads to a retry, and any other failure stops at once.
            while (prob < 1000)
            {
                try
                {
                    string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    folder = folder + System.IO.Path.DirectorySeparatorChar + @"Empiria";
                    if (System.IO.Directory.Exists(folder) == false)
                    {
                        System.IO.Directory.CreateDirectory(folder);
                    }
                    // One file per day, named by the local date in invariant culture, e.g.
                    // 2026-11-06.txt; entries are appended.
                    string plik = folder + System.IO.Path.DirectorySeparatorChar + System.DateTime.Today.ToString("yyyy-MM-dd",
                        System.Globalization.CultureInfo.InvariantCulture) + ".txt";
                    using (System.IO.StreamWriter pisarz = new StreamWriter(plik, true, System.Text.Encoding.Default))
                    {
                        // A line of 100 asterisks separates entries in the shared daily file.
                        await pisarz.WriteLineAsync(string.Empty.PadLeft(100, '*'));
                        await pisarz.WriteLineAsync(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ff"));
                        await pisarz.WriteLineAsync(e.DajTresc(true, true));
                        await pisarz.FlushAsync();
                        pisarz.Close();
                        break;
                    }
                }
                catch (IOException)
                {
                    // Short busy wait before retrying; it does not yield the thread.
                    System.Threading.Thread.SpinWait(100);
                    continue;
                }
                catch
                {
                    break;
                }
                finally
                {
                    // Runs on break and continue alike, so every attempt counts toward the limit.
                    prob++;
                }
            }
        }
    }
}
