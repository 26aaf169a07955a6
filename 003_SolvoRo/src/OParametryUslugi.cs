/*
 * Edits one ParametryUslugi object directly while the dialog is open. OnLoad parses the three
 * stored connection strings into builder fields, binds the name, disabled flag and overtime limit
 * to the object, and wires the buttons. Wpisz copies the port and the builders' text back into the
 * object, and the object's PropertyChanged event marks the dialog changed and runs Steruj to
 * redraw the address and button captions. The three alternative lists are changed together at one
 * index by the add, edit and delete paths. Closing with OK runs the object's and collection's
 * checks and can keep the form open, and a test button tries each connection set and looks up a
 * card number in each Komax database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using SolvoRo.Fundament;
using SolvoRo.WCF.Host.Properties;
using SolvoRo.WCF.Serwis;
using SolvoRo.WindowsForms.Fundament.Kontrolki;
using SolvoRo.WindowsForms.Fundament.Kontrolki.Przyciski;


namespace SolvoRo.WCF.Host
{
    /// <summary>
    /// Dialog that edits one ParametryUslugi in place: name, port, three connection strings with
    /// matched alternative sets, an overtime limit and a disabled flag. It also offers a card
    /// lookup test.
    /// </summary>
    public class OParametryUslugi : Form
    {
        #region POLA

        /// <summary>
        /// Starts false and turns true on the first PropertyChanged from _parametry after OnLoad;
        /// it is read through CzySaZmiany.
        /// </summary>
        private bool _czySaZmiany = false;
        /// <summary>
        /// -1 unless the three-argument constructor supplies an index; it is passed unchanged to
        /// the collection's Kontroluj.
        /// </summary>
        private int _indeks = -1;
        /// <summary>
        /// The collection that the edited parameters are checked against on OK; it is never null
        /// because the constructors replace null with an empty one.
        /// </summary>
        private KolekcjaParametrowUslugi _kolekcja = new KolekcjaParametrowUslugi();
        /// <summary>
        /// The object that bindings, Wpisz and the grid handlers write into; the parameterless
        /// constructor leaves it at ParametryUslugi.Domyslne.
        /// </summary>
        private ParametryUslugi _parametry = ParametryUslugi.Domyslne;
        /// <summary>
        /// The three builders stay null until OnLoad creates them, so Edytuj, Steruj and Wpisz must
        /// not run before OnLoad.
        /// </summary>
        private SqlConnectionStringBuilder _budowniczyGlobe;
        private SqlConnectionStringBuilder _budowniczyKomax;
        private SqlConnectionStringBuilder _budowniczyRaportow;
        private ObiektyPomocnicze _obiektyPomocnicze = new ObiektyPomocnicze();
        private TableLayoutPanel _dolnaTabela;
        private Button _anulujPrzycisk;
        private Button _zapiszPrzycisk;
        private TableLayoutPanel _ukladTabela;
        private Label _portNapis;
        private Label _budowniczyKomaxNapis;
        private Label _budowniczyGlobeNapis;
        private Label _budowniczyRaportowNapis;
        private Button _budowniczyKomaxPrzycisk;
        private Button _budowniczyGlobePrzycisk;
        private Button _budowniczyRaportowPrzycisk;
        private NumericUpDown _port;
        private Label _adresNapis;
        private Label _adres;
        private Label _nazwaNapis;
        private TextBox _nazwa;
        private CheckBox _czyWylaczona;
        private Label label1;
        private ListaDanych _alternatywneStringiPolaczenia;
        private MenuKontekstowe _menuKontekstowe;
        private ToolStripMenuItem _dodajEMK;
        private PrzyciskDodaj _dodajPrzycisk;
        private Label _limitNadgodzinNapis;
        private NumericUpDown _limitNadgodzin;
        private TableLayoutPanel _panelTestu;
        private Button _testPrzycisk;
        private TextBox _nrKarty;
        private Label label2;
        /// <summary>
        /// Replaced in OnLoad by a source over the Komax alternative list; this first instance is
        /// never bound to the grid.
        /// </summary>
        private BindingSource _zrodlo = new BindingSource();
        private System.ComponentModel.IContainer components = null;

        #endregion
        #region PROPERTY

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        public bool CzySaZmiany { get { return _czySaZmiany; } }

        /// <summary>
        /// Returns the instance given to the constructor, which the bindings and Wpisz change
        /// directly while the dialog is open.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        public ParametryUslugi ParametryUslugi { get { return _parametry; } }

        #endregion
        #region KONSTRUKTORY

        /// <summary>
        /// Used on its own only by the designer; the other constructors chain here so the controls
        /// exist before fields are set.
        /// </summary>
        public OParametryUslugi()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains with index -1, then sets the same fields again. A null collection becomes an
        /// empty one.
        /// </summary>
        public OParametryUslugi(ParametryUslugi pParametryUslugi, KolekcjaParametrowUslugi pKolekcja) : this(pParametryUslugi, pKolekcja, -1)
        {
            _kolekcja = pKolekcja ?? new KolekcjaParametrowUslugi();
            _parametry = pParametryUslugi;
        }

        /// <summary>
        /// pIndeks is kept only to pass to the collection's Kontroluj when the form closes with OK.
        /// </summary>
        public OParametryUslugi(ParametryUslugi pParametryUslugi, KolekcjaParametrowUslugi pKolekcja, int pIndeks) : this()
        {
            _indeks = pIndeks;
            _kolekcja = pKolekcja ?? new KolekcjaParametrowUslugi();
            _parametry = pParametryUslugi;
        }

        #endregion
        #region METODY

        /// <summary>
        /// Shared by the context menu item and the add button. The new window is prefilled with the
        /// three main strings, and on OK one entry is appended to the end of each list, so the new
        /// set takes the same position in all three.
        /// </summary>
        private void DodajAlternatywneStringiPolaczenia()
        {
            using (OAlternatywneStringiPolaczenia okno = new OAlternatywneStringiPolaczenia(_parametry.StringPolaczeniaKomax, _parametry.StringPolaczeniaGlobe, _parametry.StringPolaczeniaRaportow))
            {
                if (okno.ShowDialog(this) == DialogResult.OK)
                {
                    // Binding is suspended while the three lists change together, then reset so
                    // the grid picks up the new row count.
                    _zrodlo.SuspendBinding();
                    _parametry.AlternatywneStringiPolaczeniaKomax.Add(okno.StringPolaczeniaKomax);
                    _parametry.AlternatywneStringiPolaczeniaGlobe.Add(okno.StringPolaczeniaGlobe);
                    _parametry.AlternatywneStringiPolaczeniaRaportow.Add(okno.StringPolaczeniaRaportow);
                   _zrodlo.ResetBindings(true);
                   _zrodlo.ResumeBinding();
                }
            }
        }

        /// <summary>
        /// pBudowniczy is one of the three builder fields, changed in place on OK so that Wpisz
        /// reads the new text. Steruj is not called here; the captions change only when _parametry
        /// raises PropertyChanged.
        /// </summary>
        private void Edytuj(SqlConnectionStringBuilder pBudowniczy, string pTytul)
        {
            // Edits go to a copy, so cancelling the property window leaves the builder unchanged.
            // On OK the copy is written back and Wpisz pushes all three strings into _parametry.
            var kopia = new SqlConnectionStringBuilder(pBudowniczy.ToString());
            using(var okno = new OWlasciwosci(kopia))
            {
                okno.Text = pTytul;
                if (okno.ShowDialog() == DialogResult.OK)
                {
                    pBudowniczy.ConnectionString = kopia.ToString();
                    Wpisz();
                }
            }
        }

        /// <summary>
        /// Runs on every close. Zapisz and Anuluj set DialogResult to OK and Cancel through their
        /// designer settings, so only the Zapisz path is checked here.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                // Checks run only when the dialog is closing with OK; Cancel closes without them.
                // The parameter checks and the collection checks for _indeks are merged. A status
                // of zero or less keeps the form open and shows only the first message.
                var komunikaty = _parametry.Kontroluj().Dodaj(_kolekcja.Kontroluj(_parametry, _indeks));
                // The merged result's Status decides everything; the message list is read only to
                // show its first entry.
                if (komunikaty.Status <= 0)
                {
                    OknoDialogowe.Wyswietl(this, komunikaty[0].Tytul, komunikaty[0].Opis, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                    return;
                }
            }
            base.OnClosing(e);
        }

        protected override void OnLoad(EventArgs e)
        {

            base.OnLoad(e);

            // Set after base.OnLoad, so the icon comes from the host's resources even though
            // ShowIcon is false in the designer.
            Icon = Resources.Horyzont;

            // A stored connection string the builder cannot parse falls back to an empty builder,
            // so the dialog still opens.
            try { _budowniczyGlobe = new SqlConnectionStringBuilder(_parametry.StringPolaczeniaGlobe); } catch { _budowniczyGlobe = new SqlConnectionStringBuilder(); }
            try { _budowniczyKomax = new SqlConnectionStringBuilder(_parametry.StringPolaczeniaKomax); } catch { _budowniczyKomax = new SqlConnectionStringBuilder(); }
            try { _budowniczyRaportow = new SqlConnectionStringBuilder(_parametry.StringPolaczeniaRaportow); } catch { _budowniczyRaportow = new SqlConnectionStringBuilder(); }

            _alternatywneStringiPolaczenia.ContextMenuStrip = _menuKontekstowe;
            // These bindings write user edits straight into _parametry, so each edit can raise
            // PropertyChanged and run the handler attached below.
            _czyWylaczona.DataBindings.Add("Checked", _parametry, "CzyWylaczona");
            _nazwa.DataBindings.Add("Text", _parametry, "Nazwa");
            _limitNadgodzin.DataBindings.Add("Text", _parametry, "LimitNadgodzin");
            // NumericUpDown throws when Value is outside Minimum..Maximum (1000..9999), so a
            // stored port such as 80 fails here. The ValueChanged handler is attached later, so
            // this assignment does not call Wpisz.
            _port.Value = _parametry.Port;

            // The captions passed here become the property window titles; each lambda captures its
            // builder field, which must already be assigned above.
            _budowniczyGlobePrzycisk.Click += (s, a) => { Edytuj(_budowniczyGlobe, "Parametry połączenia z bazą danych Globe"); };
            _budowniczyKomaxPrzycisk.Click += (s, a) => { Edytuj(_budowniczyKomax, "Parametry połączenia z bazą danych Komax 2.0"); };
            _budowniczyRaportowPrzycisk.Click += (s, a) => { Edytuj(_budowniczyRaportow, "Parametry poączenia z bazą danych raportów"); };
            _dodajEMK.Click += (s, a) => { DodajAlternatywneStringiPolaczenia(); };
            _dodajPrzycisk.Click += (s, a) => { DodajAlternatywneStringiPolaczenia(); };
            // This is the only place that sets _czySaZmiany. Steruj, which redraws the address and
            // the connection captions, runs on this event and once at load.
            _parametry.PropertyChanged += (s, a) => { _czySaZmiany = true; Steruj(); };
            _port.ValueChanged += (s, a) => { Wpisz(); };
            // The grid is set up here rather than in the designer, after the builders and
            // bindings, and before the data source is attached.
            _alternatywneStringiPolaczenia.AllowUserToResizeRows = false;
            _alternatywneStringiPolaczenia.AllowUserToResizeColumns = false;
            _alternatywneStringiPolaczenia.ReadOnly = true;
            _alternatywneStringiPolaczenia.ColumnHeadersVisible = false;
            // The handler finds these two columns by their Name values "Edytuj" and "Usun", so
            // renaming a column breaks that click handling.
            var edytuj = new DataGridViewButtonColumn();
            edytuj.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            edytuj.Text = "Edytuj";
            edytuj.Name = "Edytuj";
            edytuj.HeaderText = string.Empty;
            edytuj.UseColumnTextForButtonValue = true;
            var usun = new DataGridViewButtonColumn();
            usun.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            usun.Text = "Usuń";
            usun.Name = "Usun";
            usun.HeaderText = string.Empty;
            usun.UseColumnTextForButtonValue = true;
            _alternatywneStringiPolaczenia.Columns.Add(edytuj);
            _alternatywneStringiPolaczenia.Columns.Add(usun);
            // The grid shows only the Komax list. The Globe and report lists are matched to it by
            // position, so every add, edit and delete must touch all three at the same index.
            _zrodlo = new BindingSource(_parametry.AlternatywneStringiPolaczeniaKomax, null);
            _alternatywneStringiPolaczenia.DataSource = _zrodlo;
            // Cell clicks are handled only once the data source is set, so row indexes refer to
            // the current Komax list.
            _alternatywneStringiPolaczenia.CellContentClick += GdyAlternatywneStringiPolaczeniaCellContentClick;
            _testPrzycisk.Click += GdyTestPrzyciskClick;

            // Wpisz runs before any edit, so a stored string that failed to parse above is
            // replaced at once by the empty builder's text.
            Wpisz();
            Steruj();

        }

        /// <summary>
        /// Builds one combined message from all positions: for each main or alternative set it
        /// opens the Globe and report databases and queries the Komax one for the card number in
        /// _nrKarty. Errors go into the message instead of stopping the loop, so later positions
        /// are still tried.
        /// </summary>
        private void GdyTestPrzyciskClick(object sender, EventArgs e)
        {
            StringBuilder wyniki = new StringBuilder();
            bool znaleziono = false;

            // The Globe strings are collected in stringiControlRCP; the three lists are copies, so
            // the test never changes _parametry.
            List<string> stringiControlRCP = new List<string>();
            List<string> stringiKomax = new List<string>();
            List<string> stringiRaportow = new List<string>();

            // Only the Komax count bounds the loop, so the Globe and report lists must be at least
            // as long. Any shorter list makes the indexing below throw.
            for (int i = 0; i < _parametry.AlternatywneStringiPolaczeniaKomax.Count; i++)
            {
                stringiControlRCP.Add(_parametry.AlternatywneStringiPolaczeniaGlobe[i]);
                stringiKomax.Add(_parametry.AlternatywneStringiPolaczeniaKomax[i]);
                stringiRaportow.Add(_parametry.AlternatywneStringiPolaczeniaRaportow[i]);
            }

            // The main strings go in at position 0, so index 0 in the messages is the main
            // connection and alternatives start at 1. With two alternative sets, "pozycji: 2"
            // means the second one.
            stringiControlRCP.Insert(0, _parametry.StringPolaczeniaGlobe);
            stringiKomax.Insert(0, _parametry.StringPolaczeniaKomax);
            stringiRaportow.Insert(0, _parametry.StringPolaczeniaRaportow);

            // Both sides are trimmed and upper-cased, so " ab12 " in the box matches "AB12" in
            // K_OSOBY1. The card number is sent as a parameter, not pasted into the text.
            var zapytanie = "SELECT ZEWN_KARTA,ZEWN_USER FROM K_OSOBY1 WHERE LTRIM(RTRIM(UPPER(ZEWN_KARTA))) = LTRIM(RTRIM(UPPER(@ZEWN_KARTA)))";

            // With two alternative sets the loop runs for i = 0, 1 and 2, and each position can
            // add up to three lines, one per database, plus any found rows.
            for (int i = 0; i < stringiKomax.Count;  i++)
            {
                // The outer try catches a string the builder cannot parse; the inner one catches a
                // failure to connect. Globe and report databases are only opened; only Komax is
                // queried for the card.
                try
                {
                    // The builder is used only to check that the string parses and to print
                    // DataSource\InitialCatalog in error lines.
                    var scb = new SqlConnectionStringBuilder(stringiControlRCP[i]);

                    try
                    {
                        // The connection is opened and closed at once; a successful open adds no
                        // line, so only failures appear for Globe.
                        using (var polaczenie = new SqlConnection(stringiControlRCP[i]))
                        {
                            polaczenie.Open();
                        }
                    }
                    catch (Exception ex)
                    {
                        wyniki.AppendLine(scb.DataSource + "\\" + scb.InitialCatalog + " - błąd: '" + ex.Message + "'");
                    }
                }
                catch
                {
                    wyniki.AppendLine(string.Format("Błędny string połączenia GLOBE na pozycji: {0}", i));
                }

                try
                {
                    // Same parse-then-connect pattern as Globe, but this connection also runs the
                    // card query before it is closed.
                    var scb = new SqlConnectionStringBuilder(stringiKomax[i]);
                    try
                    {
                        using (var polaczenie = new SqlConnection(stringiKomax[i]))
                        {
                            polaczenie.Open();
                            using (var polecenie = new SqlCommand(zapytanie, polaczenie))
                            {
                                // An empty text box is still sent, so the query then looks for
                                // cards whose trimmed number is empty.
                                polecenie.Parameters.AddWithValue("ZEWN_KARTA", _nrKarty.Text);
                                using (SqlDataReader czytnik = polecenie.ExecuteReader())
                                {
                                    // Every matching row is reported, and a hit in any Komax
                                    // database counts as found.
                                    while (czytnik.Read())
                                    {
                                        wyniki.AppendLine(scb.DataSource + "\\" + scb.InitialCatalog + " - znaleziono: '" + czytnik["ZEWN_USER"].DajDBString() + "'");
                                        znaleziono = true;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        wyniki.AppendLine(scb.DataSource + "\\" + scb.InitialCatalog + " - błąd: '" + ex.Message + "'");
                    }
                }
                catch 
                {
                    wyniki.AppendLine(string.Format("Błędny string połączenia KOMAX na pozycji: {0}", i));
                }

                // The report database gets the same open-only check as Globe, with its own label
                // in the parse-error line.
                try
                {
                    var scb = new SqlConnectionStringBuilder(stringiRaportow[i]);
                    try
                    {
                        using (var polaczenie = new SqlConnection(stringiRaportow[i]))
                        {
                            polaczenie.Open();
                        }
                    }
                    catch (Exception ex)
                    {
                        wyniki.AppendLine(scb.DataSource + "\\" + scb.InitialCatalog + " - błąd: '" + ex.Message + "'");
                    }
                }
                catch
                {
                    wyniki.AppendLine(string.Format("Błędny string połączenia RAPORTÓW na pozycji: {0}", i));
                }

            }

            // The "not found" line is added only when no Komax database returned a row. Connection
            // errors still show above it.
            if (!znaleziono) { wyniki.AppendLine("Nie znaleziono karty w żadnej bazie danych..."); }
            // Shown as one box after all positions, so a slow or failing server delays the whole
            // result.
            MessageBox.Show(this, wyniki.ToString(), "Wyniki testu:", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

        }

        /// <summary>
        /// Handles the two button columns added in OnLoad. Edit opens the helper window on the
        /// three strings at the clicked row and writes them back on OK; delete removes that row
        /// from all three lists without asking.
        /// </summary>
        private void GdyAlternatywneStringiPolaczeniaCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks come with index -1 and are ignored.
            if ((e.ColumnIndex < 0) || (e.RowIndex < 0)) return;
            // The cast gives null for any column that is not a button column, such as the column
            // showing the Komax string, so clicks there do nothing.
            var kolumnaPrzycisku = this._alternatywneStringiPolaczenia.Columns[e.ColumnIndex] as DataGridViewButtonColumn;
            var wiersz = this._alternatywneStringiPolaczenia.Rows[e.RowIndex];

            if ((kolumnaPrzycisku != null) && (wiersz != null))
            {

                // Rows map straight to list indexes, which holds only while the grid shows the
                // list unsorted and unfiltered.
                var stringKomax = _parametry.AlternatywneStringiPolaczeniaKomax[e.RowIndex];
                var stringGlobe = _parametry.AlternatywneStringiPolaczeniaGlobe[e.RowIndex];
                var stringRaport = _parametry.AlternatywneStringiPolaczeniaRaportow[e.RowIndex];

                // Compared by column Name, the same values set in OnLoad.
                if (kolumnaPrzycisku.Name == "Edytuj")
                {
                    using (OAlternatywneStringiPolaczenia okno = new OAlternatywneStringiPolaczenia(stringKomax, stringGlobe, stringRaport))
                    {
                        if (okno.ShowDialog(this) == DialogResult.OK)
                        {
                            _zrodlo.SuspendBinding();
                            // Indexed assignment keeps each list's length and order, so the three
                            // sets stay matched at this row.
                            _parametry.AlternatywneStringiPolaczeniaKomax[e.RowIndex] = okno.StringPolaczeniaKomax;
                            _parametry.AlternatywneStringiPolaczeniaGlobe[e.RowIndex] = okno.StringPolaczeniaGlobe;
                            _parametry.AlternatywneStringiPolaczeniaRaportow[e.RowIndex] = okno.StringPolaczeniaRaportow;
                            _zrodlo.ResetBindings(true);
                            _zrodlo.ResumeBinding();
                        }
                    }
                }

                if (kolumnaPrzycisku.Name == "Usun")
                {

                    // All three lists lose the same index to keep them matched.
                    _zrodlo.SuspendBinding();
                    _parametry.AlternatywneStringiPolaczeniaKomax.RemoveAt(e.RowIndex);
                    _parametry.AlternatywneStringiPolaczeniaGlobe.RemoveAt(e.RowIndex);
                    _parametry.AlternatywneStringiPolaczeniaRaportow.RemoveAt(e.RowIndex);
                    _zrodlo.ResetBindings(true);
                    _zrodlo.ResumeBinding();
                    
                }
            }
        }

        /// <summary>
        /// Reads only _parametry.Adres and the three builders; it writes nothing back, so calling
        /// it repeatedly is harmless.
        /// </summary>
        private void Steruj()
        {
            _adres.Text = _parametry.Adres;
            // Refresh repaints at once instead of waiting for the next paint message.
            _adres.Refresh();
            // The caption is DataSource\InitialCatalog, or just DataSource when the catalog is
            // empty. For example "srv" with "rcp" shows "srv\rcp".
            _budowniczyGlobePrzycisk.Text = _budowniczyGlobe.DataSource + (string.IsNullOrEmpty(_budowniczyGlobe.InitialCatalog) ? string.Empty : "\\" + _budowniczyGlobe.InitialCatalog);
            _budowniczyGlobePrzycisk.Refresh();
            _budowniczyKomaxPrzycisk.Text = _budowniczyKomax.DataSource + (string.IsNullOrEmpty(_budowniczyKomax.InitialCatalog) ? string.Empty : "\\" + _budowniczyKomax.InitialCatalog);
            _budowniczyKomaxPrzycisk.Refresh();
            _budowniczyRaportowPrzycisk.Text = _budowniczyRaportow.DataSource + (string.IsNullOrEmpty(_budowniczyRaportow.InitialCatalog) ? string.Empty : "\\" + _budowniczyRaportow.InitialCatalog);
            _budowniczyRaportowPrzycisk.Refresh();
        }

        /// <summary>
        /// Called from OnLoad, after Edytuj accepts, and on each port change. It writes the port
        /// and all three strings every time, even when only one builder changed.
        /// </summary>
        private void Wpisz()
        {
            // Truncate drops any fraction before the port is stored as an int; the control limits
            // it to 1000..9999.
            _parametry.Port = Convert.ToInt32(Math.Truncate(_port.Value));
            // ToString gives the builder's own form of the string, which can differ in layout from
            // the text typed originally.
            _parametry.StringPolaczeniaGlobe = _budowniczyGlobe.ToString();
            _parametry.StringPolaczeniaKomax = _budowniczyKomax.ToString();
            _parametry.StringPolaczeniaRaportow = _budowniczyRaportow.ToString();
        }
        

        #endregion

        /// <summary>
        /// Disposes the designer container when there is one, then the form, which also disposes
        /// its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a ten-row, two-column table with labels on the left and editors on the right.
        /// Row 7 holds the alternatives grid and takes the spare height, while row 8 holds the add
        /// button, card number box and Test button. The bottom table holds Zapisz and Anuluj, which
        /// are also the form's Accept and Cancel buttons, so Enter and Escape close with OK and
        /// Cancel. The port starts at 8794 inside its 1000..9999 range.
        /// </summary>
        private void InitializeComponent()
        {
            this._dolnaTabela = new System.Windows.Forms.TableLayoutPanel();
            this._anulujPrzycisk = new System.Windows.Forms.Button();
            this._zapiszPrzycisk = new System.Windows.Forms.Button();
            this._ukladTabela = new System.Windows.Forms.TableLayoutPanel();
            this._limitNadgodzinNapis = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this._portNapis = new System.Windows.Forms.Label();
            this._budowniczyKomaxNapis = new System.Windows.Forms.Label();
            this._budowniczyGlobeNapis = new System.Windows.Forms.Label();
            this._budowniczyRaportowNapis = new System.Windows.Forms.Label();
            this._budowniczyKomaxPrzycisk = new System.Windows.Forms.Button();
            this._budowniczyGlobePrzycisk = new System.Windows.Forms.Button();
            this._budowniczyRaportowPrzycisk = new System.Windows.Forms.Button();
            this._port = new System.Windows.Forms.NumericUpDown();
            this._adresNapis = new System.Windows.Forms.Label();
            this._adres = new System.Windows.Forms.Label();
            this._nazwaNapis = new System.Windows.Forms.Label();
            this._nazwa = new System.Windows.Forms.TextBox();
            this._czyWylaczona = new System.Windows.Forms.CheckBox();
            this._alternatywneStringiPolaczenia = new SolvoRo.WindowsForms.Fundament.Kontrolki.ListaDanych();
            this._limitNadgodzin = new System.Windows.Forms.NumericUpDown();
            this._panelTestu = new System.Windows.Forms.TableLayoutPanel();
            this._dodajPrzycisk = new SolvoRo.WindowsForms.Fundament.Kontrolki.Przyciski.PrzyciskDodaj();
            this._testPrzycisk = new System.Windows.Forms.Button();
            this._nrKarty = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this._menuKontekstowe = new SolvoRo.WindowsForms.Fundament.Kontrolki.MenuKontekstowe();
            this._dodajEMK = new System.Windows.Forms.ToolStripMenuItem();
            this._dolnaTabela.SuspendLayout();
            this._ukladTabela.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._port)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._alternatywneStringiPolaczenia)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._limitNadgodzin)).BeginInit();
            this._panelTestu.SuspendLayout();
            this._menuKontekstowe.SuspendLayout();
            this.SuspendLayout();
            // 
            // _dolnaTabela
            // 
            this._dolnaTabela.AutoSize = true;
            this._dolnaTabela.ColumnCount = 2;
            this._dolnaTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._dolnaTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._dolnaTabela.Controls.Add(this._anulujPrzycisk, 1, 0);
            this._dolnaTabela.Controls.Add(this._zapiszPrzycisk, 0, 0);
            this._dolnaTabela.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._dolnaTabela.Location = new System.Drawing.Point(0, 357);
            this._dolnaTabela.Name = "_dolnaTabela";
            this._dolnaTabela.RowCount = 1;
            this._dolnaTabela.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._dolnaTabela.Size = new System.Drawing.Size(634, 29);
            this._dolnaTabela.TabIndex = 1;
            // 
            // _anulujPrzycisk
            // 
            this._anulujPrzycisk.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._anulujPrzycisk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._anulujPrzycisk.Location = new System.Drawing.Point(556, 3);
            this._anulujPrzycisk.Name = "_anulujPrzycisk";
            this._anulujPrzycisk.Size = new System.Drawing.Size(75, 23);
            this._anulujPrzycisk.TabIndex = 1;
            this._anulujPrzycisk.Text = "&Anuluj";
            this._anulujPrzycisk.UseVisualStyleBackColor = true;
            // 
            // _zapiszPrzycisk
            // 
            this._zapiszPrzycisk.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._zapiszPrzycisk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._zapiszPrzycisk.Location = new System.Drawing.Point(475, 3);
            this._zapiszPrzycisk.Name = "_zapiszPrzycisk";
            this._zapiszPrzycisk.Size = new System.Drawing.Size(75, 23);
            this._zapiszPrzycisk.TabIndex = 0;
            this._zapiszPrzycisk.Text = "&Zapisz";
            this._zapiszPrzycisk.UseVisualStyleBackColor = true;
            // 
            // _ukladTabela
            // 
            this._ukladTabela.AutoSize = true;
            this._ukladTabela.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ukladTabela.ColumnCount = 2;
            this._ukladTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ukladTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._ukladTabela.Controls.Add(this._limitNadgodzinNapis, 0, 9);
            this._ukladTabela.Controls.Add(this.label1, 0, 7);
            this._ukladTabela.Controls.Add(this._portNapis, 0, 1);
            this._ukladTabela.Controls.Add(this._budowniczyKomaxNapis, 0, 2);
            this._ukladTabela.Controls.Add(this._budowniczyGlobeNapis, 0, 3);
            this._ukladTabela.Controls.Add(this._budowniczyRaportowNapis, 0, 4);
            this._ukladTabela.Controls.Add(this._budowniczyKomaxPrzycisk, 1, 2);
            this._ukladTabela.Controls.Add(this._budowniczyGlobePrzycisk, 1, 3);
            this._ukladTabela.Controls.Add(this._budowniczyRaportowPrzycisk, 1, 4);
            this._ukladTabela.Controls.Add(this._port, 1, 1);
            this._ukladTabela.Controls.Add(this._adresNapis, 0, 6);
            this._ukladTabela.Controls.Add(this._adres, 1, 6);
            this._ukladTabela.Controls.Add(this._nazwaNapis, 0, 0);
            this._ukladTabela.Controls.Add(this._nazwa, 1, 0);
            this._ukladTabela.Controls.Add(this._czyWylaczona, 1, 5);
            this._ukladTabela.Controls.Add(this._alternatywneStringiPolaczenia, 1, 7);
            this._ukladTabela.Controls.Add(this._limitNadgodzin, 1, 9);
            this._ukladTabela.Controls.Add(this._panelTestu, 1, 8);
            this._ukladTabela.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ukladTabela.Location = new System.Drawing.Point(0, 0);
            this._ukladTabela.Name = "_ukladTabela";
            this._ukladTabela.Padding = new System.Windows.Forms.Padding(9);
            this._ukladTabela.RowCount = 10;
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ukladTabela.Size = new System.Drawing.Size(634, 357);
            this._ukladTabela.TabIndex = 0;
            // 
            // _limitNadgodzinNapis
            // 
            this._limitNadgodzinNapis.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._limitNadgodzinNapis.AutoSize = true;
            this._limitNadgodzinNapis.Location = new System.Drawing.Point(12, 328);
            this._limitNadgodzinNapis.Name = "_limitNadgodzinNapis";
            this._limitNadgodzinNapis.Size = new System.Drawing.Size(118, 13);
            this._limitNadgodzinNapis.TabIndex = 16;
            this._limitNadgodzinNapis.Text = "Roczny limit nadgodzin:";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 237);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(199, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "Alternatywne połączenia z bazą danych:";
            // 
            // _portNapis
            // 
            this._portNapis.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._portNapis.AutoSize = true;
            this._portNapis.Location = new System.Drawing.Point(12, 41);
            this._portNapis.Name = "_portNapis";
            this._portNapis.Size = new System.Drawing.Size(101, 13);
            this._portNapis.TabIndex = 2;
            this._portNapis.Text = "Port TCP nasłuchu:";
            // 
            // _budowniczyKomaxNapis
            // 
            this._budowniczyKomaxNapis.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._budowniczyKomaxNapis.AutoSize = true;
            this._budowniczyKomaxNapis.Location = new System.Drawing.Point(12, 69);
            this._budowniczyKomaxNapis.Name = "_budowniczyKomaxNapis";
            this._budowniczyKomaxNapis.Size = new System.Drawing.Size(189, 13);
            this._budowniczyKomaxNapis.TabIndex = 4;
            this._budowniczyKomaxNapis.Text = "Połączenie z bazą danych Komax 2.0:";
            // 
            // _budowniczyGlobeNapis
            // 
            this._budowniczyGlobeNapis.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._budowniczyGlobeNapis.AutoSize = true;
            this._budowniczyGlobeNapis.Location = new System.Drawing.Point(12, 98);
            this._budowniczyGlobeNapis.Name = "_budowniczyGlobeNapis";
            this._budowniczyGlobeNapis.Size = new System.Drawing.Size(175, 13);
            this._budowniczyGlobeNapis.TabIndex = 6;
            this._budowniczyGlobeNapis.Text = "Połączenie z bazą danych GLOBE:";
            // 
            // _budowniczyRaportowNapis
            // 
            this._budowniczyRaportowNapis.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._budowniczyRaportowNapis.AutoSize = true;
            this._budowniczyRaportowNapis.Location = new System.Drawing.Point(12, 127);
            this._budowniczyRaportowNapis.Name = "_budowniczyRaportowNapis";
            this._budowniczyRaportowNapis.Size = new System.Drawing.Size(180, 13);
            this._budowniczyRaportowNapis.TabIndex = 8;
            this._budowniczyRaportowNapis.Text = "Połączenie z bazą danych raportów:";
            // 
            // _budowniczyKomaxPrzycisk
            // 
            this._budowniczyKomaxPrzycisk.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._budowniczyKomaxPrzycisk.Location = new System.Drawing.Point(217, 64);
            this._budowniczyKomaxPrzycisk.Name = "_budowniczyKomaxPrzycisk";
            this._budowniczyKomaxPrzycisk.Size = new System.Drawing.Size(405, 23);
            this._budowniczyKomaxPrzycisk.TabIndex = 5;
            this._budowniczyKomaxPrzycisk.Text = "...";
            this._budowniczyKomaxPrzycisk.UseVisualStyleBackColor = true;
            // 
            // _budowniczyGlobePrzycisk
            // 
            this._budowniczyGlobePrzycisk.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._budowniczyGlobePrzycisk.Location = new System.Drawing.Point(217, 93);
            this._budowniczyGlobePrzycisk.Name = "_budowniczyGlobePrzycisk";
            this._budowniczyGlobePrzycisk.Size = new System.Drawing.Size(405, 23);
            this._budowniczyGlobePrzycisk.TabIndex = 7;
            this._budowniczyGlobePrzycisk.Text = "...";
            this._budowniczyGlobePrzycisk.UseVisualStyleBackColor = true;
            // 
            // _budowniczyRaportowPrzycisk
            // 
            this._budowniczyRaportowPrzycisk.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._budowniczyRaportowPrzycisk.Location = new System.Drawing.Point(217, 122);
            this._budowniczyRaportowPrzycisk.Name = "_budowniczyRaportowPrzycisk";
            this._budowniczyRaportowPrzycisk.Size = new System.Drawing.Size(405, 23);
            this._budowniczyRaportowPrzycisk.TabIndex = 9;
            this._budowniczyRaportowPrzycisk.Text = "...";
            this._budowniczyRaportowPrzycisk.UseVisualStyleBackColor = true;
            // 
            // _port
            // 
            this._port.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._port.Location = new System.Drawing.Point(217, 38);
            this._port.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this._port.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this._port.Name = "_port";
            this._port.Size = new System.Drawing.Size(50, 20);
            this._port.TabIndex = 3;
            this._port.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._port.Value = new decimal(new int[] {
            8794,
            0,
            0,
            0});
            // 
            // _adresNapis
            // 
            this._adresNapis.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._adresNapis.AutoSize = true;
            this._adresNapis.Location = new System.Drawing.Point(12, 179);
            this._adresNapis.Name = "_adresNapis";
            this._adresNapis.Size = new System.Drawing.Size(85, 13);
            this._adresNapis.TabIndex = 11;
            this._adresNapis.Text = "Adres nasłuchu:";
            // 
            // _adres
            // 
            this._adres.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._adres.AutoSize = true;
            this._adres.Location = new System.Drawing.Point(214, 179);
            this._adres.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._adres.Name = "_adres";
            this._adres.Size = new System.Drawing.Size(39, 13);
            this._adres.TabIndex = 12;
            this._adres.TabStop = true;
            this._adres.Text = "_adres";
            // 
            // _nazwaNapis
            // 
            this._nazwaNapis.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._nazwaNapis.AutoSize = true;
            this._nazwaNapis.Location = new System.Drawing.Point(12, 15);
            this._nazwaNapis.Name = "_nazwaNapis";
            this._nazwaNapis.Size = new System.Drawing.Size(43, 13);
            this._nazwaNapis.TabIndex = 0;
            this._nazwaNapis.Text = "Nazwa:";
            // 
            // _nazwa
            // 
            this._nazwa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._nazwa.Location = new System.Drawing.Point(217, 12);
            this._nazwa.Name = "_nazwa";
            this._nazwa.Size = new System.Drawing.Size(405, 20);
            this._nazwa.TabIndex = 1;
            // 
            // _czyWylaczona
            // 
            this._czyWylaczona.AutoSize = true;
            this._czyWylaczona.Location = new System.Drawing.Point(217, 151);
            this._czyWylaczona.Name = "_czyWylaczona";
            this._czyWylaczona.Size = new System.Drawing.Size(135, 17);
            this._czyWylaczona.TabIndex = 10;
            this._czyWylaczona.Text = "Usługa jest wyłączona";
            this._czyWylaczona.UseVisualStyleBackColor = true;
            // 
            // _alternatywneStringiPolaczenia
            // 
            this._alternatywneStringiPolaczenia.AllowUserToAddRows = false;
            this._alternatywneStringiPolaczenia.Dock = System.Windows.Forms.DockStyle.Fill;
            this._alternatywneStringiPolaczenia.Location = new System.Drawing.Point(217, 203);
            this._alternatywneStringiPolaczenia.Name = "_alternatywneStringiPolaczenia";
            this._alternatywneStringiPolaczenia.ReadOnly = true;
            this._alternatywneStringiPolaczenia.Size = new System.Drawing.Size(405, 81);
            this._alternatywneStringiPolaczenia.TabIndex = 14;
            // 
            // _limitNadgodzin
            // 
            this._limitNadgodzin.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._limitNadgodzin.Location = new System.Drawing.Point(217, 325);
            this._limitNadgodzin.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this._limitNadgodzin.Name = "_limitNadgodzin";
            this._limitNadgodzin.Size = new System.Drawing.Size(50, 20);
            this._limitNadgodzin.TabIndex = 17;
            this._limitNadgodzin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._limitNadgodzin.Value = new decimal(new int[] {
            416,
            0,
            0,
            0});
            // 
            // _panelTestu
            // 
            this._panelTestu.AutoSize = true;
            this._panelTestu.ColumnCount = 4;
            this._panelTestu.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._panelTestu.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._panelTestu.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._panelTestu.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._panelTestu.Controls.Add(this._dodajPrzycisk, 0, 0);
            this._panelTestu.Controls.Add(this._testPrzycisk, 3, 0);
            this._panelTestu.Controls.Add(this._nrKarty, 2, 0);
            this._panelTestu.Controls.Add(this.label2, 1, 0);
            this._panelTestu.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelTestu.Location = new System.Drawing.Point(217, 290);
            this._panelTestu.Name = "_panelTestu";
            this._panelTestu.RowCount = 1;
            this._panelTestu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._panelTestu.Size = new System.Drawing.Size(405, 29);
            this._panelTestu.TabIndex = 0;
            // 
            // _dodajPrzycisk
            // 
            this._dodajPrzycisk.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._dodajPrzycisk.Location = new System.Drawing.Point(3, 3);
            this._dodajPrzycisk.Name = "_dodajPrzycisk";
            this._dodajPrzycisk.Size = new System.Drawing.Size(75, 23);
            this._dodajPrzycisk.TabIndex = 0;
            this._dodajPrzycisk.UseVisualStyleBackColor = true;
            // 
            // _testPrzycisk
            // 
            this._testPrzycisk.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._testPrzycisk.Location = new System.Drawing.Point(327, 3);
            this._testPrzycisk.Name = "_testPrzycisk";
            this._testPrzycisk.Size = new System.Drawing.Size(75, 23);
            this._testPrzycisk.TabIndex = 3;
            this._testPrzycisk.TabStop = false;
            this._testPrzycisk.Text = "Test";
            this._testPrzycisk.UseVisualStyleBackColor = true;
            // 
            // _nrKarty
            // 
            this._nrKarty.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._nrKarty.Location = new System.Drawing.Point(137, 4);
            this._nrKarty.Name = "_nrKarty";
            this._nrKarty.Size = new System.Drawing.Size(184, 20);
            this._nrKarty.TabIndex = 2;
            this._nrKarty.TabStop = false;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(84, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Nr karty:";
            // 
            // _menuKontekstowe
            // 
            this._menuKontekstowe.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._dodajEMK});
            this._menuKontekstowe.Name = "_menuKontekstowe";
            this._menuKontekstowe.Size = new System.Drawing.Size(106, 26);
            // 
            // _dodajEMK
            // 
            this._dodajEMK.Name = "_dodajEMK";
            this._dodajEMK.Size = new System.Drawing.Size(105, 22);
            this._dodajEMK.Text = "Dodaj";
            // 
            // OParametryUslugi
            // 
            this.AcceptButton = this._zapiszPrzycisk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._anulujPrzycisk;
            this.ClientSize = new System.Drawing.Size(634, 386);
            this.Controls.Add(this._ukladTabela);
            this.Controls.Add(this._dolnaTabela);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OParametryUslugi";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Usługa Allalix RCP";
            this._dolnaTabela.ResumeLayout(false);
            this._ukladTabela.ResumeLayout(false);
            this._ukladTabela.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._port)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._alternatywneStringiPolaczenia)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._limitNadgodzin)).EndInit();
            this._panelTestu.ResumeLayout(false);
            this._panelTestu.PerformLayout();
            this._menuKontekstowe.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
