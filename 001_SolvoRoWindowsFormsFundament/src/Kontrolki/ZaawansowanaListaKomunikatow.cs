/*
 * Shows a list of messages in a grid above a read-only multiline text box, with a splitter between
 * them, and puts the full description of the selected message in the text box. The public methods
 * Dodaj, Wstaw and Wyczysc change the private _komunikaty collection and then call ResetBindings
 * on _zrodlo so that the grid re-reads it. Each added item is the result of Klonuj, not the
 * caller's instance. Columns, the data source and the event handlers are attached in
 * OnCreateControl, outside design mode. CellFormatting supplies the icon for each row from its
 * Rodzaj.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
    /// <summary>
    /// Implementuje zaawansowana listę komunikatów.
    /// </summary>
    public class ZaawansowanaListaKomunikatow
        : UserControl
    {


        /// <summary>
        /// Reprezentuje pole dla szczegółów aktywnego komunikatu.
        /// </summary>
        private TextBox _szczegolyPole;


        /// <summary>
        /// Reprezentuje rozdzielacz obu paneli.
        /// </summary>
        private Splitter _rozdzielacz;


        /// <summary>
        /// Reprezentuje listę komunikatów.
        /// </summary>
        private DataGridView _lista;


        /// <summary>
        /// Reprezentuje obiekty odnoszące się do komunikatów.
        /// </summary>
        private Komunikaty _komunikaty
            = new Komunikaty();


        /// <summary>
        /// Reprezentuje źródło danych dla wizualnej listy komunikatów.
        /// </summary>
        private BindingSource _zrodlo
            = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Inicjuje nową instancję obiektu typu <see cref="ZaawansowanaListaKomunikatow"/> za
        /// pomocą wartości domyślnych.
        /// </summary>
        public ZaawansowanaListaKomunikatow()
            : base()
        {
            // This must run first, because it creates _lista, _szczegolyPole and _rozdzielacz, and
            // the settings below dereference _lista.
            InitializeComponent();

            // The binding source wraps the same _komunikaty instance the public methods change, so
            // a reset of _zrodlo shows their changes in the grid.
            _zrodlo = new BindingSource(_komunikaty, null);

            _lista.AllowUserToAddRows = false;
            _lista.AllowUserToDeleteRows = false;
            _lista.AllowUserToOrderColumns = false;
            _lista.AllowUserToResizeColumns = false;
            _lista.AllowUserToResizeRows = false;
            // With auto-generation off, the grid shows only the two columns built in
            // OnCreateControl, not one column per public property of the bound items.
            _lista.AutoGenerateColumns = false;
            _lista.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            _lista.BorderStyle = BorderStyle.None;
            _lista.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            _lista.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _lista.ColumnHeadersVisible = false;
            _lista.ReadOnly = true;
            _lista.RowHeadersVisible = false;
            _lista.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Because multi-select is off, at most one row can be selected, which is what
            // GdyListaSelectionChanged relies on.
            _lista.MultiSelect = false;
        }


        /// <summary>
        /// Dodaje kopię określonego komunikatu do wyliczenia komunikatów.
        /// </summary>
        /// <param name="pKomunikat">
        /// Komunikat do dodania.
        /// </param>
        /// <remarks>
        /// W przypadku gdy parametr nie wskazuje żadnego obiektu, operacja jest pomijana.
        /// </remarks>
        public void Dodaj(Komunikat pKomunikat)
        {
            if (pKomunikat != null)
            {
                _komunikaty.Add(pKomunikat.Klonuj());

                // Passing false to ResetBindings tells the grid that item values or their count
                // changed but the property schema did not.
                _zrodlo.ResetBindings(false);
            }
        }


        /// <summary>
        /// Dodaje kopie określonych komunikatów do wyliczenia komunikatów.
        /// </summary>
        /// <param name="pKolekcja">
        /// Kolekcja komunikatów do dodania.
        /// </param>
        /// <remarks>
        /// W przypadku gdy parametr nie wskazuje żadnej kolekcji, operacja jest pomijana.
        /// </remarks>
        public void Dodaj(IEnumerable<Komunikat> pKolekcja)
        {
            if (pKolekcja != null)
            {
                // Each item is cloned as it is enumerated, so a null element inside the collection
                // would fail at Klonuj. There is one reset after the whole loop, not one per item.
                foreach (Komunikat lKomunikat in pKolekcja)
                    _komunikaty.Add(lKomunikat.Klonuj());

                _zrodlo.ResetBindings(false);
            }
        }


        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Outside design mode only, so the designer does not save these runtime columns,
            // bindings or handlers into a form.
            if (!DesignMode)
            {
                // Clearing first leaves exactly the two columns below.
                _lista.Columns.Clear();

                DataGridViewTextBoxColumn lTytulKolumna = new DataGridViewTextBoxColumn();

                lTytulKolumna.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                lTytulKolumna.DataPropertyName = "Tytul";
                lTytulKolumna.HeaderText = "Komunikat";
                lTytulKolumna.Name = "Tytul";

                DataGridViewImageColumn lObrazekKolumna = new DataGridViewImageColumn();

                // Setting NullValue to null makes a cell with no image stay blank instead of
                // showing the grid's default missing-image glyph.
                lObrazekKolumna.DefaultCellStyle.NullValue = null;
                lObrazekKolumna.HeaderText = string.Empty;
                lObrazekKolumna.Name = "Obrazek";
                lObrazekKolumna.ValuesAreIcons = false;

                // The image column is added first, so the icon appears to the left of the title.
                _lista.Columns.Add(lObrazekKolumna);
                _lista.Columns.Add(lTytulKolumna);
                // The data source is assigned after the columns exist, so the title column binds
                // through its DataPropertyName "Tytul".
                _lista.DataSource = _zrodlo;
                _lista.SelectionChanged += GdyListaSelectionChanged;
                _lista.CellFormatting += GdyListaCellFormatting;
            }
        }


        private void GdyListaCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // A negative index marks a header cell, which has no bound row or column to format.
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;


            Komunikat lKomunikat = _lista.Rows[e.RowIndex].DataBoundItem as Komunikat;

            if (lKomunikat != null)
            {
                // The image column has no DataPropertyName, so its value comes only from this
                // handler, based on the row's Rodzaj.
                if (_lista.Columns[e.ColumnIndex].Name == "Obrazek")
                {
                    switch (lKomunikat.Rodzaj)
                    {
                        case RodzajeKomunikatu.Blad:
                            {
                                e.Value = Properties.Resources.Blad_16;

                                break;
                            }
                        case RodzajeKomunikatu.BladWalidacji:
                            {
                                e.Value = Properties.Resources.BlednyParametr_16;

                                break;
                            }
                        case RodzajeKomunikatu.Informacja:
                            {
                                e.Value = Properties.Resources.Info_16;

                                break;
                            }
                        case RodzajeKomunikatu.Ok:
                            {
                                e.Value = Properties.Resources.Ok_16;

                                break;
                            }
                        case RodzajeKomunikatu.OstrzezenieMiekkie:
                            {
                                e.Value = Properties.Resources.Ostrzezenie_16;

                                break;
                            }
                        case RodzajeKomunikatu.OstrzezenieTwarde:
                            {
                                e.Value = Properties.Resources.OstrzezenieTwarde_16;

                                break;
                            }
                        case RodzajeKomunikatu.Porazka:
                            {
                                e.Value = Properties.Resources.Porazka_16;

                                break;
                            }
                        case RodzajeKomunikatu.Sukces:
                            {
                                e.Value = Properties.Resources.Sukces_16;

                                break;
                            }
                        // Any kind without its own case lands here and gets the generic icon.
                        // These are Brak, Prawda, Potwierdzenie, Ostrzezenie, Wazne, Bledy,
                        // BladDostepu and Przerwanie, and also Błąd (-6), which is a different
                        // value from Blad (-4).
                        default:
                            {
                                e.Value = Properties.Resources.NieOkreslony_16;

                                break;
                            }
                    }
                }
            }
        }


        private void GdyListaSelectionChanged(object sender, EventArgs e)
        {
            // With zero rows selected, such as after Wyczysc empties the list, the detail box is
            // cleared instead of keeping stale text.
            if (_lista.SelectedRows.Count == 1)
            {
                Komunikat lKomunikat = _lista.SelectedRows[0].DataBoundItem as Komunikat;

                if (lKomunikat != null)
                    _szczegolyPole.Text = lKomunikat.Opis;
                else
                    _szczegolyPole.Text = string.Empty;
            }
            else
                _szczegolyPole.Text = string.Empty;
        }


        /// <summary>
        /// Opróżnia listę komunikatów.
        /// </summary>
        public void Wyczysc()
        {
            // This empties the collection itself, so later Dodaj or Wstaw calls start from an
            // empty list.
            _komunikaty.Clear();

            _zrodlo.ResetBindings(false);
        }


        /// <summary>
        /// Wstawia kopię określonego komunikatu na początek wyliczenia komunikatów.
        /// </summary>
        /// <param name="pKomunikat">
        /// Komunikat do wstawienia.
        /// </param>
        /// <remarks>
        /// W przypadku gdy parametr nie wskazuje żadnego obiektu, operacja jest pomijana.
        /// </remarks>
        public void Wstaw(Komunikat pKomunikat)
        {
            if (pKomunikat != null)
            {
                // Inserting at index 0 places the new message above all existing ones.
                _komunikaty.Insert(0, pKomunikat.Klonuj());

                _zrodlo.ResetBindings(false);
            }
        }


        /// <summary>
        /// Wstawia kopie określonych komunikatów na początek wyliczenia komunikatów.
        /// </summary>
        /// <param name="pKolekcja">
        /// Kolekcja komunikatów do wstawienia.
        /// </param>
        /// <remarks>
        /// W przypadku gdy parametr nie wskazuje żadnej kolekcji, operacja jest pomijana.
        /// </remarks>
        public void Wstaw(IEnumerable<Komunikat> pKolekcja)
        {
            if (pKolekcja != null)
            {
                // Copying into a list enumerates the input only once and allows indexed access for
                // the reverse loop.
                List<Komunikat> lKopia = new List<Komunikat>(pKolekcja);

                // Walking backwards while always inserting at index 0 keeps the input order at the
                // top. For example, with existing [X] and input [A,B,C], C gives [C,X], B gives
                // [B,C,X], and A gives [A,B,C,X].
                for (int lNr = lKopia.Count - 1; lNr >= 0; lNr--)
                    _komunikaty.Insert(0, lKopia[lNr].Klonuj());

                _zrodlo.ResetBindings(false);
            }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed disposal, when disposing is true, releases the designer's component
            // container. The child controls are disposed by the base call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._szczegolyPole = new System.Windows.Forms.TextBox();
            this._rozdzielacz = new System.Windows.Forms.Splitter();
            this._lista = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this._lista)).BeginInit();
            this.SuspendLayout();
            // 
            // _szczegolyPole
            // 
            this._szczegolyPole.AcceptsReturn = true;
            this._szczegolyPole.AcceptsTab = true;
            this._szczegolyPole.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._szczegolyPole.Location = new System.Drawing.Point(0, 428);
            this._szczegolyPole.Multiline = true;
            this._szczegolyPole.Name = "_szczegolyPole";
            this._szczegolyPole.ReadOnly = true;
            this._szczegolyPole.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._szczegolyPole.Size = new System.Drawing.Size(438, 169);
            this._szczegolyPole.TabIndex = 1;
            // 
            // _rozdzielacz
            // 
            this._rozdzielacz.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._rozdzielacz.Location = new System.Drawing.Point(0, 425);
            this._rozdzielacz.MinExtra = 100;
            this._rozdzielacz.MinSize = 100;
            this._rozdzielacz.Name = "_rozdzielacz";
            this._rozdzielacz.Size = new System.Drawing.Size(438, 3);
            this._rozdzielacz.TabIndex = 2;
            this._rozdzielacz.TabStop = false;
            // 
            // _lista
            // 
            this._lista.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._lista.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lista.Location = new System.Drawing.Point(0, 0);
            this._lista.Name = "_lista";
            this._lista.Size = new System.Drawing.Size(438, 425);
            this._lista.TabIndex = 4;
            // 
            // ZaawansowanaListaKomunikatow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._lista);
            this.Controls.Add(this._rozdzielacz);
            this.Controls.Add(this._szczegolyPole);
            this.Name = "ZaawansowanaListaKomunikatow";
            this.Size = new System.Drawing.Size(438, 597);
            ((System.ComponentModel.ISupportInitialize)(this._lista)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


    }
}
