/*
 * Runs the real Windows service under mono-service on a settings file written for each test, then
 * checks which endpoints answer, what the event log holds and that SIGTERM stops the process.
 * SerwisMono moves any existing settings file aside, writes the test's entries, launches the
 * service, reads its pid from the lock file and waits for the expected number of log entries.
 * Entries are read back from numbered log files as "EntryType: message". Disposing SerwisMono
 * stops the process, puts the old settings file back and deletes its temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Threading;
using SolvoRo.WCF.Serwis;
using SolvoRo.WindowsForms.Fundament.Serwis;
using Xunit;

namespace SolvoRo.Tests
{
    /// <summary>
    /// 005's Windows service run for real by mono-service, as the README starts it: the settings file
    /// is written by KolekcjaParametrowUslugi into the real settings folder (an existing file is put
    /// back afterwards), MONO_EVENTLOG_TYPE=local:&lt;folder&gt; makes the log entries files, and
    /// kill -TERM of the pid in the lock file stops it (OnStop). Endpoint ports from SOLVORO_HTTP_PORT + 1.
    /// </summary>
    public class UslugaWindowsTests
    {
        /// <summary>
        /// One above the variable, because Usluga's port counter starts at the variable itself;
        /// with the default 18790 these tests use 18791 upward.
        /// </summary>
        static readonly int Port = int.Parse(Environment.GetEnvironmentVariable("SOLVORO_HTTP_PORT") ?? "18790") + 1;
        // The settings file in the folder that 003's Aplikacja.cs and 005's Serwis.cs build.
        static readonly string Plik = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Bralerio", "Allalix RCP", "ParametryUslugi.xml");

        /// <summary>
        /// With pPortSql set, all three catalogs point at that port with a 2-second connect
        /// timeout, so an entry whose database has no listener fails quickly; otherwise Baza's
        /// strings are used.
        /// </summary>
        static ParametryUslugi Wpis(string pNazwa, int pPort, string pPortSql = null, bool pWylaczona = false)
        {
            var p = ParametryUslugi.Domyslne;
            p.Nazwa = pNazwa;
            p.Port = pPort;
            p.CzyWylaczona = pWylaczona;
            Func<string, string> polaczenie = k => pPortSql == null ? Baza.Polaczenie(k) : $"Data Source=127.0.0.1,{pPortSql};Initial Catalog={k};User ID=solvo;Password=solvo;Connect Timeout=2";
            p.StringPolaczeniaKomax = polaczenie("Komax");
            p.StringPolaczeniaGlobe = polaczenie("Globe");
            p.StringPolaczeniaRaportow = polaczenie("Raporty");
            return p;
        }

        /// <summary>
        /// A WebException, such as nothing listening on the address, gives null, which the tests
        /// read as "no open endpoint".
        /// </summary>
        static string Wsdl(ParametryUslugi pWpis)
        {
            try
            {
                using (var klient = new WebClient())
                    return klient.DownloadString(pWpis.Adres + "?wsdl");
            }
            catch (WebException)
            {
                return null;
            }
        }

        [Fact]
        public void StartHostsEachEnabledEntryAndLogsAnUnreachableDatabase()
        {
            // Seeds employee 850 in Komax so that both open endpoints can log in with card
            // KARTA850.
            Usluga.DodajPracownika(850, "KARTA850", RoleUzytkownika.Pracownik, "W9", "Wit", "Serwisowy");
            // The entry without a database (nothing listens on its SQL port) comes before the second one.
            var kolekcja = new KolekcjaParametrowUslugi { Wpis("Pierwsza", Port), Wpis("Bez bazy", Port + 1, (Port + 8).ToString()), Wpis("Wylaczona", Port + 2, pWylaczona: true), Wpis("Druga", Port + 3) };
            // Waits for three entries: the two starts and the database error.
            using (var usluga = new SerwisMono(kolekcja, 3))
            {
                foreach (var wpis in new[] { kolekcja[0], kolekcja[3] })
                {
                    Assert.Contains("wsdl:definitions", Wsdl(wpis));
                    using (var klient = new SerwisClient(new BasicHttpBinding(), new EndpointAddress(wpis.Adres)))
                        Assert.Equal(850, klient.Zaloguj(new TokenLogowania { Karta = "KARTA850" }).Uzytkownik.NumerEwidencyjny);
                }
                // Neither the entry with the unreachable database nor the disabled entry has an
                // endpoint.
                Assert.Null(Wsdl(kolekcja[1]));
                Assert.Null(Wsdl(kolekcja[2]));

                var wpisy = usluga.Wpisy();
                Assert.Equal(3, wpisy.Count);
                // The entries follow the collection's order, with the database error between the
                // two starts.
                Assert.StartsWith($"Information: Usługa: '{kolekcja[0].Adres}' została uruchomiona", wpisy[0]);
                Assert.StartsWith("Error: Nie można połączyć z bazą danych Globe", wpisy[1]);
                Assert.StartsWith($"Information: Usługa: '{kolekcja[3].Adres}' została uruchomiona", wpisy[2]);
            }
        }

        [Fact]
        public void StartWithoutSettingsFileLogsInformationAndKeepsRunning()
        {
            // With null no settings file is written, and any existing one has already been moved
            // aside.
            using (var usluga = new SerwisMono(null, 1))
            {
                Assert.Equal(new[] { "Information: Nie określono parametrów usługi\n\n" + Plik }, usluga.Wpisy());
                // The pause lets the process end if a missing settings file stopped it; it must
                // still be running.
                Thread.Sleep(500);
                Assert.True(usluga.Dziala);
                Assert.Null(Wsdl(Wpis("Brak", Port)));
            }
        }

        [Fact]
        public void SigtermClosesTheEndpointsAndLogsEachStop()
        {
            var kolekcja = new KolekcjaParametrowUslugi { Wpis("Pierwsza", Port), Wpis("Druga", Port + 1) };
            // Waits for the two start entries.
            using (var usluga = new SerwisMono(kolekcja, 2))
            {
                Assert.NotNull(Wsdl(kolekcja[1]));
                usluga.Zatrzymaj();
                Assert.False(usluga.Dziala);
                Assert.Null(Wsdl(kolekcja[0]));
                Assert.Null(Wsdl(kolekcja[1]));
                // Skip(2) passes over the two start entries; each endpoint then logs its stop, in
                // collection order.
                Assert.Equal(new[] { $"Information: Usługa: '{kolekcja[0].Adres}' została zatrzymana\n\n", $"Information: Usługa: '{kolekcja[1].Adres}' została zatrzymana\n\n" },
                    usluga.Wpisy().Skip(2));
            }
        }

        /// <summary>
        /// The service started by the README command on a settings file (none for null); the
        /// constructor waits for the given number of log entries (what OnStart logs).
        /// </summary>
        sealed class SerwisMono : IDisposable
        {
            /// <summary>
            /// A fresh folder per instance holds the lock file, the log folder and the moved-aside
            /// settings file.
            /// </summary>
            readonly string _katalog = Path.Combine(Path.GetTempPath(), "uslugawindows-" + Guid.NewGuid().ToString("N"));
            /// <summary>
            /// Stays null when there was no settings file, so Dispose only deletes the test's file.
            /// </summary>
            readonly string _kopia;
            /// <summary>
            /// Stays 0 until the lock file has been read, so Dziala is false and Dispose sends no
            /// kill for a launch that failed earlier.
            /// </summary>
            int _pid;

            public SerwisMono(KolekcjaParametrowUslugi pKolekcja, int pWpisy)
            {
                Directory.CreateDirectory(_katalog);
                Directory.CreateDirectory(Path.GetDirectoryName(Plik));
                // Moving rather than copying means Zapisz writes a new file, and Dispose can move
                // the original back.
                if (File.Exists(Plik))
                    File.Move(Plik, _kopia = Path.Combine(_katalog, "ParametryUslugi.xml"));
                if (pKolekcja != null)
                    Assert.True(pKolekcja.Zapisz(Plik));

                // The caller's using never gets an object when the constructor throws, so Dispose
                // runs here to restore the settings file.
                try
                {
                    Uruchom(pWpisy);
                }
                catch
                {
                    Dispose();
                    throw;
                }
            }

            void Uruchom(int pWpisy)
            {
                var baza = AppDomain.CurrentDomain.BaseDirectory;
                // Five levels up from the test output folder, then into the service project's bin
                // under the same configuration folder name as the tests and net48.
                var bin = Path.GetFullPath(Path.Combine(baza, "..", "..", "..", "..", "..", "005_SolvoRoWindowsSerwis", "bin", new DirectoryInfo(baza).Parent.Name, "net48"));
                // mono-service detaches the service and exits, so WaitForExit returns while the
                // service keeps running; its pid is read from the lock file.
                var start = new ProcessStartInfo("mono-service", $"-d:{bin} -l:{_katalog}/usluga.lock 005_SolvoRoWindowsSerwis.exe") { UseShellExecute = false };
                // Each log entry becomes a file under this folder, which Wpisy reads.
                start.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + _katalog + "/dziennik";
                Process.Start(start).WaitForExit();

                // The lock file can exist before the pid is written into it, so empty content
                // counts as not ready.
                Czekaj(() => File.Exists(_katalog + "/usluga.lock") && File.ReadAllText(_katalog + "/usluga.lock").Trim().Length > 0);
                _pid = int.Parse(File.ReadAllText(_katalog + "/usluga.lock").Trim());
                Czekaj(() => Wpisy().Count >= pWpisy);
                Thread.Sleep(300); // the last entry's file is complete
            }

            /// <summary>Waits up to 60 s; a file read half-written counts as not yet.</summary>
            static void Czekaj(Func<bool> pWarunek)
            {
                // Half-written files raise IOException or FormatException from int.Parse, and two
                // log folders make Single throw InvalidOperationException; each counts as false.
                Func<bool> warunek = () => { try { return pWarunek(); } catch (Exception e) when (e is IOException || e is InvalidOperationException || e is FormatException) { return false; } };
                // 600 polls of 100 ms give the 60 s; the final Assert fails the test if the
                // condition still does not hold.
                for (int i = 0; i < 600 && !warunek(); i++)
                    Thread.Sleep(100);
                Assert.True(warunek());
            }

            /// <summary>
            /// The third field of /proc/&lt;pid&gt;/stat is the process state, and "Z" (exited but
            /// not yet reaped) counts as stopped, as does a missing stat file.
            /// </summary>
            public bool Dziala => _pid > 0 && File.Exists($"/proc/{_pid}/stat") && File.ReadAllText($"/proc/{_pid}/stat").Split(' ')[2] != "Z";

            /// <summary>The entries in order, each as "EntryType: message".</summary>
            public List<string> Wpisy()
            {
                // One folder under the log folder: the service's log name.
                var dziennik = Path.Combine(_katalog, "dziennik");
                // No log folder yet gives an empty list, so Czekaj keeps polling.
                if (!Directory.Exists(dziennik) || Directory.GetDirectories(dziennik).Length == 0)
                    return new List<string>();
                // Numeric sort keeps "10.log" after "9.log", where a string sort would put it
                // first.
                return Directory.GetFiles(Directory.GetDirectories(dziennik).Single(), "*.log").OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f))).Select(f =>
                {
                    var tekst = File.ReadAllText(f);
                    // Substring(11) drops "EntryType: " and leaves a number that is cast to the
                    // enum, so "EntryType: 4" reads as Information.
                    var rodzaj = (EventLogEntryType)int.Parse(tekst.Split('\n').First(l => l.StartsWith("EntryType: ")).Substring(11));
                    // The message is all the text after the end of the "ReplacementStrings: "
                    // line.
                    return rodzaj + ": " + tekst.Substring(tekst.IndexOf('\n', tekst.IndexOf("ReplacementStrings: ")) + 1);
                }).ToList();
            }

            /// <summary>kill -TERM of the pid in the lock file, then waits for the process to end.</summary>
            public void Zatrzymaj()
            {
                // Returns at once when the process never started or has already ended, so Dispose
                // after Zatrzymaj does nothing more.
                if (!Dziala)
                    return;
                // This waits only for the kill command; the wait for the service to end comes
                // next.
                Process.Start("kill", "-TERM " + _pid).WaitForExit();
                Czekaj(() => !Dziala);
            }

            public void Dispose()
            {
                try
                {
                    Zatrzymaj();
                }
                finally
                {
                    // The test's file is deleted first, because File.Move fails when the target
                    // already exists.
                    File.Delete(Plik);
                    if (_kopia != null)
                        File.Move(_kopia, Plik);
                    // The recursive delete removes the lock file and the log files; the settings
                    // copy has already been moved back.
                    Directory.Delete(_katalog, true);
                }
            }
        }
    }
}
