/*
 * A modal dialog that collects the options for a manual run: the day to process, whether to
 * download odbicia, whether to delete that day's earlier odbicia first, whether to auto-accept,
 * and an optional list of employee numbers. OnLoad restores the values last stored by
 * ParametryAutomatu, then wires the buttons and the number field. OnClosing writes the control
 * values back and saves them, but only after a confirmed run. The caller reads the choices through
 * read-only properties that read the controls live, except Nrewidy, which returns the array last
 * parsed by WpiszDane.
 */
using SolvoRo.WindowsForms.Fundament.Kontrolki;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace SolvoRo.WCF.Host
{
    /// <summary>
    /// Okno dialogowe umożliwiające skonfigurowanie ręcznego uruchomienia automatu pobrania odbić.
    /// </summary>
    public class OParametryAutomatu : Form
    {
        private Tabela _dolnaTabela;
        private Button _anulujPrzycisk;
        private Button _uruchomPrzycisk;
        private TableLayoutPanel _ukladTabela;
        private Label _dzienNapis;
        private DateTimePicker _dzien;
        private CheckBox _czyAkceptacja;
        private CheckBox _czyPobieranie;
        private CheckBox _czyRekursywnie;
        private Napis _nrewidyNapis;
        private PoleTekstowe _nrewidyPole;
        /// <summary>
        /// Holds null rather than an empty array when the field has no parsable number. Only
        /// WpiszDane sets it, so it stays null until OnLoad has run.
        /// </summary>
        private int[] _nrewidy = null;
        /// <summary>
        /// OnLoad replaces this with the loaded instance, and OnClosing writes the control values
        /// into whichever instance it then holds.
        /// </summary>
        private ParametryAutomatu _parametryAutomatu = new ParametryAutomatu();
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Inicjalizuje nowe okno i umieszcza w nim kontrolki.
        /// </summary>
        public OParametryAutomatu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Zapamiętuje parametry pobrania przed zamknięciem okna.
        /// </summary>
        /// <param name="e">Informacje o zdarzeniu.</param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Only a confirmed run is stored, so cancelling leaves the previously saved values
            // untouched.
            if (DialogResult == DialogResult.OK)
            {
                _parametryAutomatu.CzyAkceptacja = _czyAkceptacja.Checked;
                _parametryAutomatu.CzyPobieranie = _czyPobieranie.Checked;
                _parametryAutomatu.CzyRekursywnie = _czyRekursywnie.Checked;
                _parametryAutomatu.Dzien = _dzien.Value.Date;
                // Stores the raw text rather than the parsed array, so separators and invalid
                // entries come back exactly as typed.
                _parametryAutomatu.Nrewidy = _nrewidyPole.Text;
                _parametryAutomatu.Zapisz();
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// Wczytuje poprzednie wartości parametrów i przypina zdarzenia.
        /// </summary>
        /// <param name="e">Informacje o zdarzeniu.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Runs after base.OnLoad, so the stored values override the designer defaults, which
            // have both download and acceptance checked.
            _parametryAutomatu = ParametryAutomatu.Zaladuj();
            _czyAkceptacja.Checked = _parametryAutomatu.CzyAkceptacja;
            _czyPobieranie.Checked = _parametryAutomatu.CzyPobieranie;
            _czyRekursywnie.Checked = _parametryAutomatu.CzyRekursywnie;
            _dzien.Value = _parametryAutomatu.Dzien;
            _nrewidyPole.Text = _parametryAutomatu.Nrewidy;
            // Outside a debugger the stored day is discarded and today is shown instead. Under a
            // debugger the last saved day is kept.
            if (!Debugger.IsAttached)
                _dzien.Value = DateTime.Today;
            // Parses the restored text once, so Nrewidy is correct even if the user never edits
            // the field.
            WpiszDane();
            AcceptButton = _uruchomPrzycisk;
            CancelButton = _anulujPrzycisk;
            _anulujPrzycisk.DialogResult = DialogResult.Cancel;
            _nrewidyPole.LostFocus += (s, a) => { WpiszDane(); };
            _nrewidyPole.TextChanged += (s, a) => { WpiszDane(); };
            _uruchomPrzycisk.DialogResult = DialogResult.OK;
            // Sets the result and closes explicitly, on top of the button's own DialogResult, so
            // OnClosing sees OK and saves.
            _uruchomPrzycisk.Click += (s, a) => { DialogResult = DialogResult.OK; Close(); };
        }

        /// <summary>
        /// Konwertuje tekstową postać numerów ewidencyjnych pracowników na tablicę liczb.
        /// </summary>
        void WpiszDane()
        {
            // Example: "12; 7,abc  15" splits into "12", "7", "abc" and "15". Because empty
            // entries are removed, repeated separators add nothing.
            var nrewidy = _nrewidyPole.Text.Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var liczby = new List<int>();
            foreach (var s in nrewidy)
            {
                int nr;
                // Entries that are not integers, or that overflow int, are silently dropped. In
                // the example "abc" fails and the result is [12, 7, 15]. Signed values such as
                // "-3" do parse.
                if (int.TryParse(s, out nr))
                    liczby.Add(nr);
            }
            _nrewidy = liczby.ToArray();
            // An empty field and a field with no valid number both end up as null, so callers only
            // need a null check.
            if (_nrewidy.Length == 0)
                _nrewidy = null;
        }

        /// <summary>
        /// Dzień, dla którego należy pobrać lub usunąć odbicia.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime Dzien
        {
            // Drops the time part and reads the control directly rather than the saved settings.
            get { return _dzien.Value.Date; }
        }

        /// <summary>
        /// Wartość wskazuje, iż odbicia należy pobrać.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CzyPobieranie
        {
            get { return _czyPobieranie.Checked; }
        }

        /// <summary>
        /// Wartość wskazuje, iż przed pobraniem należy usunąć poprzednio zapisane odbicia.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CzyRekursywnie
        {
            get { return _czyRekursywnie.Checked; }
        }

        /// <summary>
        /// Wartość wskazuje, iż należy automatycznie zaakceptować ewentualnie zakończone pracownicze dnie pracy.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CzyAkceptacja
        {
            get { return _czyAkceptacja.Checked; }
        }

        /// <summary>
        /// Numery ewidencyjne pracowników których należy obsłużyć.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int[] Nrewidy
        {
            // May be null, see WpiszDane. It reflects the text as of the last edit or focus loss.
            get { return _nrewidy; }
        }
        
        /// <summary>
        /// Zwalnia wszystkie używane zasoby.
        /// </summary>
        /// <param name="disposing">prawda, gdy zarządzane zasoby powinny zostać zlikwidowane; wpp. wartość fałszywa.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kod generowany przez Projektanta formularzy Windows

        /// <summary>
        /// Wymagana metoda obsługi projektanta — nie należy modyfikować
        /// jej zawartości w edytorze kodu.
        /// </summary>
        private void InitializeComponent()
        {
            this._dolnaTabela = new global::SolvoRo.WindowsForms.Fundament.Kontrolki.Tabela();
            this._anulujPrzycisk = new System.Windows.Forms.Button();
            this._uruchomPrzycisk = new System.Windows.Forms.Button();
            this._ukladTabela = new System.Windows.Forms.TableLayoutPanel();
            this._dzienNapis = new System.Windows.Forms.Label();
            this._dzien = new System.Windows.Forms.DateTimePicker();
            this._czyPobieranie = new System.Windows.Forms.CheckBox();
            this._czyRekursywnie = new System.Windows.Forms.CheckBox();
            this._czyAkceptacja = new System.Windows.Forms.CheckBox();
            this._nrewidyNapis = new global::SolvoRo.WindowsForms.Fundament.Kontrolki.Napis();
            this._nrewidyPole = new global::SolvoRo.WindowsForms.Fundament.Kontrolki.PoleTekstowe();
            this._dolnaTabela.SuspendLayout();
            this._ukladTabela.SuspendLayout();
            this.SuspendLayout();
            // 
            // _dolnaTabela
            // 
            this._dolnaTabela.AutoSize = true;
            this._dolnaTabela.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._dolnaTabela.ColumnCount = 2;
            this._dolnaTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._dolnaTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._dolnaTabela.Controls.Add(this._anulujPrzycisk, 1, 0);
            this._dolnaTabela.Controls.Add(this._uruchomPrzycisk, 0, 0);
            this._dolnaTabela.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._dolnaTabela.Location = new System.Drawing.Point(0, 202);
            this._dolnaTabela.Name = "_dolnaTabela";
            this._dolnaTabela.RowCount = 1;
            this._dolnaTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._dolnaTabela.Size = new System.Drawing.Size(414, 29);
            this._dolnaTabela.TabIndex = 1;
            // 
            // _anulujPrzycisk
            // 
            this._anulujPrzycisk.Location = new System.Drawing.Point(336, 3);
            this._anulujPrzycisk.Name = "_anulujPrzycisk";
            this._anulujPrzycisk.Size = new System.Drawing.Size(75, 23);
            this._anulujPrzycisk.TabIndex = 1;
            this._anulujPrzycisk.Text = "&Anuluj";
            this._anulujPrzycisk.UseVisualStyleBackColor = true;
            // 
            // _uruchomPrzycisk
            // 
            this._uruchomPrzycisk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._uruchomPrzycisk.Location = new System.Drawing.Point(255, 3);
            this._uruchomPrzycisk.Name = "_uruchomPrzycisk";
            this._uruchomPrzycisk.Size = new System.Drawing.Size(75, 23);
            this._uruchomPrzycisk.TabIndex = 0;
            this._uruchomPrzycisk.Text = "&Uruchom";
            this._uruchomPrzycisk.UseVisualStyleBackColor = true;
            // 
            // _ukladTabela
            // 
            this._ukladTabela.ColumnCount = 4;
            this._ukladTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._ukladTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ukladTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ukladTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._ukladTabela.Controls.Add(this._dzienNapis, 1, 1);
            this._ukladTabela.Controls.Add(this._dzien, 2, 1);
            this._ukladTabela.Controls.Add(this._czyPobieranie, 1, 2);
            this._ukladTabela.Controls.Add(this._czyRekursywnie, 1, 3);
            this._ukladTabela.Controls.Add(this._czyAkceptacja, 1, 4);
            this._ukladTabela.Controls.Add(this._nrewidyNapis, 1, 5);
            this._ukladTabela.Controls.Add(this._nrewidyPole, 1, 6);
            this._ukladTabela.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ukladTabela.Location = new System.Drawing.Point(0, 0);
            this._ukladTabela.Name = "_ukladTabela";
            this._ukladTabela.RowCount = 8;
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._ukladTabela.Size = new System.Drawing.Size(414, 202);
            this._ukladTabela.TabIndex = 0;
            // 
            // _dzienNapis
            // 
            this._dzienNapis.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._dzienNapis.AutoSize = true;
            this._dzienNapis.Location = new System.Drawing.Point(71, 40);
            this._dzienNapis.Name = "_dzienNapis";
            this._dzienNapis.Size = new System.Drawing.Size(92, 13);
            this._dzienNapis.TabIndex = 0;
            this._dzienNapis.Text = "Przetwarzaj dzień:";
            // 
            // _dzien
            // 
            this._dzien.CustomFormat = "yyyy-MM-dd";
            this._dzien.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this._dzien.Location = new System.Drawing.Point(169, 37);
            this._dzien.Name = "_dzien";
            this._dzien.Size = new System.Drawing.Size(100, 20);
            this._dzien.TabIndex = 1;
            // 
            // _czyPobieranie
            // 
            this._czyPobieranie.AutoSize = true;
            this._czyPobieranie.Checked = true;
            this._czyPobieranie.CheckState = System.Windows.Forms.CheckState.Checked;
            this._ukladTabela.SetColumnSpan(this._czyPobieranie, 2);
            this._czyPobieranie.Location = new System.Drawing.Point(71, 63);
            this._czyPobieranie.Name = "_czyPobieranie";
            this._czyPobieranie.Size = new System.Drawing.Size(168, 17);
            this._czyPobieranie.TabIndex = 2;
            this._czyPobieranie.Text = "Pobieraj odbicia z DormaKaba";
            this._czyPobieranie.UseVisualStyleBackColor = true;
            // 
            // _czyRekursywnie
            // 
            this._czyRekursywnie.AutoSize = true;
            this._ukladTabela.SetColumnSpan(this._czyRekursywnie, 2);
            this._czyRekursywnie.Location = new System.Drawing.Point(86, 86);
            this._czyRekursywnie.Margin = new System.Windows.Forms.Padding(18, 3, 3, 3);
            this._czyRekursywnie.Name = "_czyRekursywnie";
            this._czyRekursywnie.Size = new System.Drawing.Size(232, 17);
            this._czyRekursywnie.TabIndex = 3;
            this._czyRekursywnie.Text = "Usuń poprzednio pobrane odbicia tego dnia";
            this._czyRekursywnie.UseVisualStyleBackColor = true;
            // 
            // _czyAkceptacja
            // 
            this._czyAkceptacja.AutoSize = true;
            this._czyAkceptacja.Checked = true;
            this._czyAkceptacja.CheckState = System.Windows.Forms.CheckState.Checked;
            this._ukladTabela.SetColumnSpan(this._czyAkceptacja, 2);
            this._czyAkceptacja.Location = new System.Drawing.Point(71, 109);
            this._czyAkceptacja.Name = "_czyAkceptacja";
            this._czyAkceptacja.Size = new System.Drawing.Size(218, 17);
            this._czyAkceptacja.TabIndex = 4;
            this._czyAkceptacja.Text = "Dokonaj automatycznej akceptacji odbić";
            this._czyAkceptacja.UseVisualStyleBackColor = true;
            // 
            // _nrewidyNapis
            // 
            this._nrewidyNapis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._ukladTabela.SetColumnSpan(this._nrewidyNapis, 2);
            this._nrewidyNapis.Location = new System.Drawing.Point(71, 129);
            this._nrewidyNapis.Name = "_nrewidyNapis";
            this._nrewidyNapis.Size = new System.Drawing.Size(271, 13);
            this._nrewidyNapis.TabIndex = 5;
            this._nrewidyNapis.Text = "Tylko dla pracowników (numery rozdzielone średnikiem):";
            // 
            // _nrewidyPole
            // 
            this._nrewidyPole.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
            | System.Windows.Forms.AnchorStyles.Right)));
            this._ukladTabela.SetColumnSpan(this._nrewidyPole, 2);
            this._nrewidyPole.Location = new System.Drawing.Point(71, 145);
            this._nrewidyPole.Name = "_nrewidyPole";
            this._nrewidyPole.Size = new System.Drawing.Size(271, 20);
            this._nrewidyPole.TabIndex = 6;
            // 
            // OParametryAutomatu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(414, 231);
            this.Controls.Add(this._ukladTabela);
            this.Controls.Add(this._dolnaTabela);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(430, 270);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(430, 270);
            this.Name = "OParametryAutomatu";
            this.Text = "Automatyczne przetwarzanie odbić";
            this._dolnaTabela.ResumeLayout(false);
            this._ukladTabela.ResumeLayout(false);
            this._ukladTabela.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
