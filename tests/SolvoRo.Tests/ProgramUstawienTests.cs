/*
 * Drives the service settings program end to end. ProgramUstawien starts the host assembly's Main
 * on its own STA thread and feeds it a queue of steps, each keyed by a window type. A Windows
 * Forms timer on that thread hands each step to the next free window of its type and runs it
 * posted into that window. The PlikUstawien fixture finds the settings file by one plain start,
 * keeps its bytes, and restores or deletes the file at the end. Each test writes its starting
 * entries, runs a script and checks the collected grid rows, message texts, saved XML and, for
 * running endpoints, their answers over HTTP.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using SolvoRo.WCF.Host;
using SolvoRo.WCF.Serwis;
using Xunit;

namespace SolvoRo.Tests
{
    /// <summary>
    /// Runs the settings program (003) through its own Main on a thread of its own and drives it:
    /// the script works the main window through its fields and button handlers, and a timer on the
    /// same thread answers each modal window (dialog or message box) the program opens, in order.
    /// </summary>
    sealed class ProgramUstawien
    {
        /// <summary>
        /// Message boxes are shown as a non-public form type nested in MessageBox; it is found by
        /// reflection so steps can match them by type.
        /// </summary>
        static readonly Type MessageBoxForm = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);
        /// <summary>
        /// Only the head of the queue is ever tried, so steps run strictly in the order they were
        /// added.
        /// </summary>
        readonly Queue<KeyValuePair<Type, Action<Form>>> _kroki = new Queue<KeyValuePair<Type, Action<Form>>>();
        /// <summary>
        /// Windows in which a posted step is still running; they are neither matched again nor
        /// closed while the script stops.
        /// </summary>
        readonly HashSet<Form> _zajete = new HashSet<Form>();
        /// <summary>
        /// The first failure; once it is set, every tick tears the program down instead of running
        /// steps.
        /// </summary>
        Exception _blad;
        /// <summary>
        /// When a step last started or finished; the 20-second limit for unanswered windows is
        /// measured from it.
        /// </summary>
        DateTime _ostatni = DateTime.Now;

        /// <summary>Texts of the message boxes answered, in order.</summary>
        public List<string> Komunikaty { get; } = new List<string>();

        /// <summary>The next window of type T: what to do in it.</summary>
        public ProgramUstawien Okno<T>(Action<T> pAkcja) where T : Form
        {
            // The cast lets the queue hold one action type for all windows; returning this allows
            // chained calls.
            _kroki.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(T), f => pAkcja((T)f)));
            return this;
        }

        /// <summary>The next message box: its text is kept and it is answered with pOdpowiedz.</summary>
        public ProgramUstawien Komunikat(DialogResult pOdpowiedz)
        {
            _kroki.Enqueue(new KeyValuePair<Type, Action<Form>>(MessageBoxForm, f =>
            {
                // The caption and text are joined with ": ", so a caption ending in a colon gives
                // "::" in the tests' expected strings.
                Komunikaty.Add(f.Text + ": " + Pole<string>(f, "msgbox_text"));
                // Setting DialogResult on a modal form closes it and returns that answer to the
                // code that showed it.
                f.DialogResult = pOdpowiedz;
            }));
            return this;
        }

        /// <summary>Runs Main until the window is closed; every step must have been taken.</summary>
        public void Uruchom()
        {
            // Main runs its own message loop and blocks until the main window closes, so it needs
            // a thread of its own. As a background thread, a program that hangs does not keep the
            // test process alive.
            var watek = new Thread(() =>
            {
                // The timer is made on the program's thread, so Tick runs there and also fires
                // while modal dialogs run their own loops.
                using (var zegar = new System.Windows.Forms.Timer { Interval = 50 })
                {
                    zegar.Tick += (s, a) => Krok();
                    zegar.Start();
                    // Main is a non-public static method of Aplikacja; Invoke with null arguments
                    // needs it to take no parameters.
                    typeof(OKolekcjaParametrowUslugi).Assembly.GetType("SolvoRo.WCF.Host.Aplikacja")
                        .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                }
            }) { IsBackground = true };
            // Windows Forms needs a single-threaded apartment.
            watek.SetApartmentState(ApartmentState.STA);
            watek.Start();
            // After 120 s the test fails and reports how many steps are left and any error.
            Assert.True(watek.Join(TimeSpan.FromSeconds(120)), "the program did not end; steps left: " + _kroki.Count + "; " + _blad);
            // A failed step is rethrown before the queue check, so its cause is reported rather
            // than the steps it left undone.
            if (_blad != null) throw new Exception("step failed", _blad);
            // A step whose window never appeared leaves the queue non-empty.
            Assert.Empty(_kroki);
        }

        /// <summary>
        /// Takes the next step once its window is shown and free (no step of ours still runs in it,
        /// no close under way). The step runs posted, so the windows it opens get their own steps.
        /// A failing step, or a modal window left without a step for 20 s (an unexpected message),
        /// stops the script: from then on each tick cancels or closes the topmost free window, so
        /// Main returns and the test reports it.
        /// </summary>
        void Krok()
        {
            // Application.OpenForms lists forms in the order they opened, so the last visible one
            // is the newest.
            var otwarte = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
            if (_blad != null)
            {
                var wierzchnie = otwarte.LastOrDefault();
                if (wierzchnie != null && !_zajete.Contains(wierzchnie))
                {
                    // Only one window is handled per tick: modal ones are cancelled and others
                    // closed. Every 50 ms the next one goes, until the main window closes and Main
                    // returns.
                    if (wierzchnie.Modal) wierzchnie.DialogResult = DialogResult.Cancel;
                    else wierzchnie.Close();
                }
                return;
            }
            var czekajace = otwarte.Where(f => f.Modal && !_zajete.Contains(f)).ToList();
            // Modal windows waiting more than 20 s since the last step activity stop the script.
            // The error lists each window's type, caption and, for message boxes, text.
            if (czekajace.Count > 0 && DateTime.Now - _ostatni > TimeSpan.FromSeconds(20))
                Przerwij(new TimeoutException("no step for: " + string.Join("; ", czekajace.Select(f =>
                    f.GetType().Name + " '" + f.Text + "'" + (f.GetType() == MessageBoxForm ? " " + Pole<string>(f, "msgbox_text") : "")))));
            if (_kroki.Count == 0) return;
            var krok = _kroki.Peek();
            // The type must match exactly, so a subclass is not taken. DialogResult None skips a
            // window that is already being answered. The newest such window wins.
            var okno = otwarte.LastOrDefault(f => f.GetType() == krok.Key && !_zajete.Contains(f) && f.DialogResult == DialogResult.None);
            if (okno == null) return;
            // The step is removed and its window marked busy before it runs, so the next tick
            // cannot take either again.
            _kroki.Dequeue();
            _zajete.Add(okno);
            _ostatni = DateTime.Now;
            // Posting keeps Tick from blocking. A step that opens a modal window returns only when
            // that window closes, and the window's own loop keeps the timer ticking so the next
            // step can answer it.
            okno.BeginInvoke((Action)(() =>
            {
                try { krok.Value(okno); }
                catch (Exception e) { Przerwij(e); }
                finally { _zajete.Remove(okno); _ostatni = DateTime.Now; }
            }));
        }

        void Przerwij(Exception pBlad)
        {
            // Only the first error is kept; clearing the queue means no further step runs.
            _blad = _blad ?? pBlad;
            _kroki.Clear();
        }

        public static T Pole<T>(object pObiekt, string pNazwa)
        {
            // Base classes are walked because GetField on a derived type does not return private
            // fields declared in its bases.
            for (var typ = pObiekt.GetType(); typ != null; typ = typ.BaseType)
            {
                var pole = typ.GetField(pNazwa, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (pole != null) return (T)pole.GetValue(pObiekt);
            }
            // Thrown when no type in the chain declares the field.
            throw new MissingFieldException(pObiekt.GetType().Name, pNazwa);
        }

        /// <summary>
        /// The method is chosen by the runtime types of the arguments, so each argument must be
        /// non-null and the method must be a non-public instance method.
        /// </summary>
        public static object Wywolaj(object pObiekt, string pNazwa, params object[] pArgumenty) =>
            pObiekt.GetType().GetMethod(pNazwa, BindingFlags.Instance | BindingFlags.NonPublic, null,
                pArgumenty.Select(a => a.GetType()).ToArray(), null).Invoke(pObiekt, pArgumenty);

        /// <summary>Clicks a button or menu item of the window by its field name.</summary>
        public static void Kliknij(Form pOkno, string pPole)
        {
            var element = Pole<object>(pOkno, pPole);
            // Anything that is not a Button is cast to ToolStripItem, so other control types fail
            // here.
            if (element is Button przycisk) przycisk.PerformClick();
            else ((ToolStripItem)element).PerformClick();
        }

        /// <summary>GETs an address off the window's thread while the window keeps pumping.</summary>
        public static string Pobierz(string pAdres)
        {
            // The download runs on a pool thread while DoEvents keeps the window's loop pumping
            // until it completes. GetResult then rethrows the original exception, such as the
            // WebException that Odpowiada catches.
            var zadanie = Task.Run(() => { using (var klient = new WebClient()) return klient.DownloadString(pAdres); });
            while (!zadanie.IsCompleted) Application.DoEvents();
            return zadanie.GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// The settings file lives where Main puts it (CommonApplicationData); the path is read from the
    /// program after one plain start, and the file as it was is put back at the end.
    /// </summary>
    public sealed class PlikUstawien : IDisposable
    {
        /// <summary>
        /// null means no file existed before, so Dispose deletes the one the tests made.
        /// </summary>
        readonly byte[] _kopia;
        public string Plik { get; }

        public PlikUstawien()
        {
            // The plain start closes the main window at once; the path property is read after it.
            new ProgramUstawien().Okno<OKolekcjaParametrowUslugi>(o => o.Close()).Uruchom();
            Plik = (string)typeof(OKolekcjaParametrowUslugi).Assembly.GetType("SolvoRo.WCF.Host.Aplikacja")
                .GetProperty("PlikZapisuParametrowUslugi").GetValue(null);
            _kopia = File.Exists(Plik) ? File.ReadAllBytes(Plik) : null;
        }

        /// <summary>Writes the given entries as the saved settings.</summary>
        public void Zapisz(params ParametryUslugi[] pUslugi)
        {
            var kolekcja = new KolekcjaParametrowUslugi();
            foreach (var p in pUslugi) kolekcja.Add(p);
            // Zapisz reports success as a bool; with no entries it writes an empty collection.
            Assert.True(kolekcja.Zapisz(Plik));
        }

        /// <summary>
        /// The file is read again on each call, so it shows saves the program made since.
        /// </summary>
        public XElement[] Wpisy() => XDocument.Load(Plik).Root.Elements("ParametryUslugi").ToArray();

        public void Dispose()
        {
            if (_kopia != null) File.WriteAllBytes(Plik, _kopia);
            else File.Delete(Plik);
        }
    }

    public class ProgramUstawienTests : IClassFixture<PlikUstawien>
    {
        readonly PlikUstawien _plik;
        /// <summary>
        /// The port comes from SOLVORO_HTTP_PORT, or 18860 if it is unset; the tests use offsets +1
        /// to +3 for endpoints and +9 for a server that should not answer.
        /// </summary>
        static readonly int PortHttp = int.Parse(Environment.GetEnvironmentVariable("SOLVORO_HTTP_PORT") ?? "18860");

        public ProgramUstawienTests(PlikUstawien pPlik)
        {
            _plik = pPlik;
        }

        /// <summary>An entry on the SQL stand-in.</summary>
        static ParametryUslugi Usluga(string pNazwa, int pPort)
        {
            // The entry points all three connection strings at the test databases.
            var p = ParametryUslugi.Domyslne;
            p.Nazwa = pNazwa;
            p.Port = pPort;
            p.StringPolaczeniaKomax = Baza.Komax;
            p.StringPolaczeniaGlobe = Baza.Globe;
            p.StringPolaczeniaRaportow = Baza.Raporty;
            return p;
        }

        /// <summary>
        /// The address is derived by ParametryUslugi from the port alone.
        /// </summary>
        static string Adres(int pPort) => new ParametryUslugi { Port = pPort }.Adres;

        /// <summary>
        /// Each grid row becomes its formatted cells joined by " | ", for example "Alfa | address |
        /// Zatrzymana".
        /// </summary>
        static string[] Wiersze(OKolekcjaParametrowUslugi pOkno) =>
            ProgramUstawien.Pole<DataGridView>(pOkno, "_lista").Rows.Cast<DataGridViewRow>()
                .Select(w => string.Join(" | ", w.Cells.Cast<DataGridViewCell>().Select(k => k.FormattedValue))).ToArray();

        static void Wybierz(OKolekcjaParametrowUslugi pOkno, int pWiersz)
        {
            var lista = ProgramUstawien.Pole<DataGridView>(pOkno, "_lista");
            // Setting CurrentCell selects the row that the edit and delete buttons act on.
            lista.CurrentCell = lista.Rows[pWiersz].Cells[0];
        }

        [Fact]
        public void WindowOpensAndListsTheSavedEndpoints()
        {
            var a = Usluga("Alfa", 1501);
            var b = Usluga("Beta", 1502);
            // A disabled entry shows the status "Wyłączona"; the others show "Zatrzymana" while
            // not running.
            b.CzyWylaczona = true;
            _plik.Zapisz(a, b);

            string[] wiersze = null;
            string tytul = null;
            // The rows and title are taken inside the step, before the window closes.
            new ProgramUstawien().Okno<OKolekcjaParametrowUslugi>(o => { wiersze = Wiersze(o); tytul = o.Text; o.Close(); }).Uruchom();

            Assert.StartsWith("Usługi ", tytul);
            Assert.Equal(new[] { "Alfa | " + a.Adres + " | Zatrzymana", "Beta | " + b.Adres + " | Wyłączona" }, wiersze);
        }

        [Fact]
        public void AddRefusesAnEmptyNameThenListsAndSavesTheEntry()
        {
            _plik.Zapisz(Usluga("Alfa", 1501));

            string[] wiersze = null;
            // The Add click returns only after its dialog closes, so the rows are read after the
            // entry was added. The first save with no name raises a message answered with OK. The
            // second dialog step then finds the same dialog still open, once the first step has
            // returned.
            var program = new ProgramUstawien()
                .Okno<OKolekcjaParametrowUslugi>(o => { ProgramUstawien.Kliknij(o, "_dodajPrzycisk"); wiersze = Wiersze(o); o.Close(); })
                .Okno<OParametryUslugi>(d => ProgramUstawien.Kliknij(d, "_zapiszPrzycisk"))
                .Komunikat(DialogResult.OK)
                .Okno<OParametryUslugi>(d =>
                {
                    ProgramUstawien.Pole<TextBox>(d, "_nazwa").Text = "Gamma";
                    ProgramUstawien.Pole<NumericUpDown>(d, "_port").Value = 1503;
                    // ValidateChildren raises the validation that moving focus out of the fields
                    // would normally raise.
                    d.ValidateChildren();
                    ProgramUstawien.Kliknij(d, "_zapiszPrzycisk");
                });
            program.Uruchom();

            Assert.Equal(new[] { "Określ nazwę: Nie określono nazwy parametrów usługi" }, program.Komunikaty);
            Assert.Equal(new[] { "Alfa | " + Adres(1501) + " | Zatrzymana", "Gamma | " + Adres(1503) + " | Zatrzymana" }, wiersze);
            var wpis = _plik.Wpisy().Last();
            Assert.Equal("Gamma", (string)wpis.Element("Nazwa"));
            Assert.Equal("1503", (string)wpis.Element("Port"));
        }

        [Fact]
        public void EditSavesAnotherPortCancelKeepsItDeleteAsksFirst()
        {
            _plik.Zapisz(Usluga("Alfa", 1501), Usluga("Beta", 1502));

            var porty = new List<string>();
            var wiersze = new List<string[]>();
            // The first edit saves port 1511, and the second sets 1512 but cancels, so the file
            // keeps 1511 both times. Deleting row 1 is answered No, then Yes.
            var program = new ProgramUstawien()
                .Okno<OKolekcjaParametrowUslugi>(o =>
                {
                    Wybierz(o, 0);
                    ProgramUstawien.Kliknij(o, "_edytujPrzycisk");
                    porty.Add((string)_plik.Wpisy()[0].Element("Port"));
                    Wybierz(o, 0);
                    ProgramUstawien.Kliknij(o, "_edytujPrzycisk");
                    porty.Add((string)_plik.Wpisy()[0].Element("Port"));
                    wiersze.Add(Wiersze(o));
                    Wybierz(o, 1);
                    ProgramUstawien.Kliknij(o, "_usunPrzycisk");
                    wiersze.Add(Wiersze(o));
                    ProgramUstawien.Kliknij(o, "_usunPrzycisk");
                    wiersze.Add(Wiersze(o));
                    o.Close();
                })
                .Okno<OParametryUslugi>(d => { ProgramUstawien.Pole<NumericUpDown>(d, "_port").Value = 1511; ProgramUstawien.Kliknij(d, "_zapiszPrzycisk"); })
                .Okno<OParametryUslugi>(d => { ProgramUstawien.Pole<NumericUpDown>(d, "_port").Value = 1512; ProgramUstawien.Kliknij(d, "_anulujPrzycisk"); })
                .Komunikat(DialogResult.No)
                .Komunikat(DialogResult.Yes);
            program.Uruchom();

            Assert.Equal(new[] { "1511", "1511" }, porty);
            // Rows after the edits, after the refused delete and after the confirmed delete: 2, 2,
            // 1.
            Assert.Equal(2, wiersze[0].Length);
            Assert.Equal("Alfa | " + Adres(1511) + " | Zatrzymana", wiersze[0][0]);
            Assert.Equal(2, wiersze[1].Length);
            Assert.Equal(new[] { "Odpowiedz na pytanie:: Czy na pewno chcesz usunąć usługę?", "Odpowiedz na pytanie:: Czy na pewno chcesz usunąć usługę?" }, program.Komunikaty);
            Assert.Single(wiersze[2]);
            Assert.Equal(new[] { "Alfa" }, _plik.Wpisy().Select(w => (string)w.Element("Nazwa")));
        }

        [Fact]
        public void MainConnectionStringsAreEditedInThePropertiesWindow()
        {
            // Starts from a file with no entries.
            _plik.Zapisz();

            void Ustaw(OWlasciwosci w, string pKatalog, string pPrzycisk)
            {
                // The properties window edits a SqlConnectionStringBuilder shown in its property
                // grid; replacing its string and clicking saves or cancels it.
                var budowniczy = (SqlConnectionStringBuilder)ProgramUstawien.Pole<PropertyGrid>(w, "_wlasciwosci").SelectedObject;
                budowniczy.ConnectionString = Baza.Polaczenie(pKatalog);
                ProgramUstawien.Kliknij(w, pPrzycisk);
            }
            string[] napisy = null;
            var program = new ProgramUstawien()
                .Okno<OKolekcjaParametrowUslugi>(o => { ProgramUstawien.Kliknij(o, "_dodajPrzycisk"); o.Close(); })
                .Okno<OParametryUslugi>(d =>
                {
                    ProgramUstawien.Pole<TextBox>(d, "_nazwa").Text = "Delta";
                    d.ValidateChildren();
                    // Komax is opened twice; the second time the "Inny" catalog is cancelled, so
                    // Komax keeps its first value.
                    foreach (var przycisk in new[] { "_budowniczyKomaxPrzycisk", "_budowniczyGlobePrzycisk", "_budowniczyRaportowPrzycisk", "_budowniczyKomaxPrzycisk" })
                        ProgramUstawien.Kliknij(d, przycisk);
                    napisy = new[] { "_budowniczyKomaxPrzycisk", "_budowniczyGlobePrzycisk", "_budowniczyRaportowPrzycisk" }.Select(n => ProgramUstawien.Pole<Button>(d, n).Text).ToArray();
                    ProgramUstawien.Kliknij(d, "_zapiszPrzycisk");
                })
                .Okno<OWlasciwosci>(w => Ustaw(w, "Komax", "_zapiszPrzycisk"))
                .Okno<OWlasciwosci>(w => Ustaw(w, "Globe", "_zapiszPrzycisk"))
                .Okno<OWlasciwosci>(w => Ustaw(w, "Raporty", "_zapiszPrzycisk"))
                .Okno<OWlasciwosci>(w => Ustaw(w, "Inny", "_anulujPrzycisk"));
            program.Uruchom();

            string serwer = new SqlConnectionStringBuilder(Baza.Komax).DataSource;
            // Each button then shows the saved server and catalog as server\catalog.
            Assert.Equal(new[] { serwer + "\\Komax", serwer + "\\Globe", serwer + "\\Raporty" }, napisy);
            var wpis = _plik.Wpisy().Single();
            foreach (var (element, katalog) in new[] { ("StringPolaczeniaKomax", "Komax"), ("StringPolaczeniaGlobe", "Globe"), ("StringPolaczeniaRaportow", "Raporty") })
            {
                var zapisany = new SqlConnectionStringBuilder((string)wpis.Element(element));
                Assert.Equal(serwer, zapisany.DataSource);
                Assert.Equal(katalog, zapisany.InitialCatalog);
                Assert.Equal("solvo", zapisany.UserID);
            }
        }

        [Fact]
        public void AlternativeConnectionStringsAreAddedEditedAndDeletedAfterTheirTestCancelKeepsThem()
        {
            _plik.Zapisz(Usluga("Alfa", 1501));
            // A loopback port on which no test starts an endpoint, so the connection test fails.
            string zlySerwer = "127.0.0.1," + (PortHttp + 9);

            SqlConnectionStringBuilder Komax(OAlternatywneStringiPolaczenia a) =>
                (SqlConnectionStringBuilder)ProgramUstawien.Pole<PropertyGrid>(a, "_stringPolaczeniaKomaxPanel").SelectedObject;
            // The grid's private cell-click handler is called directly with the named column's
            // index and row 0.
            void Kliknij(OParametryUslugi d, string pKolumna) =>
                ProgramUstawien.Wywolaj(d, "GdyAlternatywneStringiPolaczeniaCellContentClick", d,
                    new DataGridViewCellEventArgs(ProgramUstawien.Pole<DataGridView>(d, "_alternatywneStringiPolaczenia").Columns[pKolumna].Index, 0));
            var wiersze = new List<int>();
            var zapisane = new List<XElement>();
            var program = new ProgramUstawien()
                .Okno<OKolekcjaParametrowUslugi>(o =>
                {
                    // Entry 0 is edited four times, and the saved entry is captured after each
                    // dialog closes.
                    for (int i = 0; i < 4; i++)
                    {
                        Wybierz(o, 0);
                        ProgramUstawien.Kliknij(o, "_edytujPrzycisk");
                        zapisane.Add(_plik.Wpisy()[0]);
                    }
                    o.Close();
                })
                .Okno<OParametryUslugi>(d =>
                {
                    ProgramUstawien.Kliknij(d, "_dodajPrzycisk");
                    wiersze.Add(ProgramUstawien.Pole<DataGridView>(d, "_alternatywneStringiPolaczenia").RowCount);
                    Kliknij(d, "Edytuj");
                    ProgramUstawien.Kliknij(d, "_zapiszPrzycisk");
                })
                .Okno<OAlternatywneStringiPolaczenia>(a =>
                {
                    Komax(a).DataSource = zlySerwer;
                    // A 3-second timeout keeps the failing connection test short.
                    Komax(a).ConnectTimeout = 3;
                    ProgramUstawien.Kliknij(a, "_zapiszPrzycisk");
                })
                .Komunikat(DialogResult.OK)
                .Okno<OAlternatywneStringiPolaczenia>(a =>
                {
                    Komax(a).DataSource = new SqlConnectionStringBuilder(Baza.Komax).DataSource;
                    ProgramUstawien.Kliknij(a, "_zapiszPrzycisk");
                })
                .Okno<OAlternatywneStringiPolaczenia>(a =>
                {
                    Komax(a).ApplicationName = "Zapasowe";
                    ProgramUstawien.Kliknij(a, "_zapiszPrzycisk");
                })
                .Okno<OParametryUslugi>(d =>
                {
                    Kliknij(d, "Usun");
                    wiersze.Add(ProgramUstawien.Pole<DataGridView>(d, "_alternatywneStringiPolaczenia").RowCount);
                    ProgramUstawien.Kliknij(d, "_anulujPrzycisk");
                })
                .Okno<OParametryUslugi>(d =>
                {
                    wiersze.Add(ProgramUstawien.Pole<DataGridView>(d, "_alternatywneStringiPolaczenia").RowCount);
                    ProgramUstawien.Kliknij(d, "_zapiszPrzycisk");
                })
                .Okno<OParametryUslugi>(d =>
                {
                    Kliknij(d, "Usun");
                    wiersze.Add(ProgramUstawien.Pole<DataGridView>(d, "_alternatywneStringiPolaczenia").RowCount);
                    ProgramUstawien.Kliknij(d, "_zapiszPrzycisk");
                });
            program.Uruchom();

            Assert.Single(program.Komunikaty);
            // The failed connection test produced the only message.
            Assert.StartsWith("Nie można połączyć z bazą danych instancji Komax 2.0", program.Komunikaty[0]);
            // Deleting a set and cancelling leaves it in the entry: the reopened dialog lists it
            // and the next save keeps it; only a saved delete removes it.
            Assert.Equal(new[] { 1, 0, 1, 0 }, wiersze);
            string[] Lista(XElement w, string pNazwa) => w.Element(pNazwa).Elements("string").Select(e => (string)e).ToArray();
            // The first save holds exactly one alternative set, with the application name and
            // catalog edited above.
            var komax = new SqlConnectionStringBuilder(Lista(zapisane[0], "AlternatywneStringiPolaczeniaKomax").Single());
            Assert.Equal("Zapasowe", komax.ApplicationName);
            Assert.Equal("Komax", komax.InitialCatalog);
            Assert.Equal("Globe", new SqlConnectionStringBuilder(Lista(zapisane[0], "AlternatywneStringiPolaczeniaGlobe").Single()).InitialCatalog);
            Assert.Equal("Raporty", new SqlConnectionStringBuilder(Lista(zapisane[0], "AlternatywneStringiPolaczeniaRaportow").Single()).InitialCatalog);
            foreach (var lista in new[] { "AlternatywneStringiPolaczeniaKomax", "AlternatywneStringiPolaczeniaGlobe", "AlternatywneStringiPolaczeniaRaportow" })
            {
                // The cancelled delete ([1]) and the save that followed it ([2]) match the first
                // save; only the saved delete ([3]) empties the lists.
                Assert.Equal(Lista(zapisane[0], lista), Lista(zapisane[1], lista));
                Assert.Equal(Lista(zapisane[0], lista), Lista(zapisane[2], lista));
                Assert.Empty(Lista(zapisane[3], lista));
            }
        }

        [Fact]
        public void CardTestFindsACardInKomaxAndReportsAnUnknownOne()
        {
            Baza.Wykonaj(Baza.Komax, "DELETE FROM K_OSOBY1 WHERE NREWID = @N", "N", 900);
            Baza.Wykonaj(Baza.Komax, "INSERT INTO K_OSOBY1 (NREWID, ZEWN_ROLA, ZEWN_KARTA, ZEWN_USER) VALUES (@N, 1, @K, @U)", "N", 900, "K", "KARTA900", "U", "jkowalski");
            _plik.Zapisz(Usluga("Alfa", 1501));

            var program = new ProgramUstawien()
                .Okno<OKolekcjaParametrowUslugi>(o => { Wybierz(o, 0); ProgramUstawien.Kliknij(o, "_edytujPrzycisk"); o.Close(); })
                .Okno<OParametryUslugi>(d =>
                {
                    // Surrounding spaces and lower case still find the card stored as KARTA900.
                    ProgramUstawien.Pole<TextBox>(d, "_nrKarty").Text = " karta900 ";
                    ProgramUstawien.Kliknij(d, "_testPrzycisk");
                    ProgramUstawien.Pole<TextBox>(d, "_nrKarty").Text = "NIEMA900";
                    ProgramUstawien.Kliknij(d, "_testPrzycisk");
                    // Cancel leaves the entry unchanged.
                    ProgramUstawien.Kliknij(d, "_anulujPrzycisk");
                })
                .Komunikat(DialogResult.OK)
                .Komunikat(DialogResult.OK);
            program.Uruchom();

            string baza = new SqlConnectionStringBuilder(Baza.Komax).DataSource + "\\Komax";
            Assert.Equal("Wyniki testu:: " + baza + " - znaleziono: 'jkowalski'" + Environment.NewLine, program.Komunikaty[0]);
            Assert.Equal("Wyniki testu:: Nie znaleziono karty w żadnej bazie danych..." + Environment.NewLine, program.Komunikaty[1]);
        }

        static bool Odpowiada(string pAdres)
        {
            // An endpoint counts as answering when its ?wsdl page holds a WSDL definition; a
            // WebException counts as not answering.
            try { return ProgramUstawien.Pobierz(pAdres + "?wsdl").Contains("wsdl:definitions"); }
            catch (WebException) { return false; }
        }

        [Fact]
        public void EndpointsStartAndStopInsideTheWindowSelectedOrAll()
        {
            var a = Usluga("Alfa", PortHttp + 1);
            var b = Usluga("Beta", PortHttp + 2);
            _plik.Zapisz(a, b);

            var stany = new List<string>();
            string info = null;
            var program = new ProgramUstawien().Okno<OKolekcjaParametrowUslugi>(o =>
            {
                // Records the status column of each row, the text after the last '|' and its
                // space, together with whether each address answers.
                void Stan() => stany.Add(string.Join(", ", Wiersze(o).Select(w => w.Substring(w.LastIndexOf('|') + 2))) + " / " + Odpowiada(a.Adres) + ", " + Odpowiada(b.Adres));
                Wybierz(o, 1);
                // These buttons act only on the selected row 1, Beta.
                ProgramUstawien.Kliknij(o, "_uruchomEMK");
                info = ProgramUstawien.Pole<TextBox>(o, "_info").Text;
                Stan();
                ProgramUstawien.Kliknij(o, "_zatrzymajEMK");
                Stan();
                ProgramUstawien.Kliknij(o, "_uruchomWszystkiePrzycisk");
                Stan();
                ProgramUstawien.Kliknij(o, "_zatrzymajWszystkiePrzycisk");
                Stan();
                o.Close();
            });
            program.Uruchom();

            Assert.Equal("Usługa: '" + b.Adres + "' została uruchomiona. Nie zapomnij otworzyć portu TCP: " + b.Port + " tej maszyny\r\n", info);
            Assert.Equal(new[]
            {
                "Zatrzymana, Uruchomiona / False, True",
                "Zatrzymana, Zatrzymana / False, False",
                "Uruchomiona, Uruchomiona / True, True",
                "Zatrzymana, Zatrzymana / False, False",
            }, stany);
        }

        [Fact]
        public void ClosingWithRunningEndpointsAsksAndStopsThem()
        {
            var a = Usluga("Alfa", PortHttp + 3);
            _plik.Zapisz(a);

            var odpowiada = new List<bool>();
            var program = new ProgramUstawien()
                .Okno<OKolekcjaParametrowUslugi>(o =>
                {
                    ProgramUstawien.Kliknij(o, "_uruchomWszystkiePrzycisk");
                    // The first Close asks and is answered No, so the window stays visible and the
                    // endpoint still answers. The second Close is answered Yes, and the endpoints
                    // stop.
                    o.Close();
                    odpowiada.Add(o.Visible && Odpowiada(a.Adres));
                    o.Close();
                })
                .Komunikat(DialogResult.No)
                .Komunikat(DialogResult.Yes);
            program.Uruchom();
            // Checked after Main returned, so the endpoint was stopped when the window closed.
            odpowiada.Add(Odpowiada(a.Adres));

            Assert.Equal(new[] { true, false }, odpowiada);
            Assert.Equal(2, program.Komunikaty.Count);
            Assert.StartsWith("Odpowiedz na pytanie:: Niektóre z usług ", program.Komunikaty[0]);
        }
    }
}
