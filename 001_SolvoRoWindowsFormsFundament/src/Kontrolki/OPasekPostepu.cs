/*
 * Defines the options struct and a progress window for an operation that runs elsewhere. The
 * operation reports progress through the public labels, the bars and UstawNapisGlownyText. OnLoad
 * applies the options, hiding the second bar, the description or the abort button when they are
 * switched off. Closing is blocked until Zamknij sets _czyZakonczono. Both the abort button and
 * the window's own close go through OnClosing, which may raise Przerwanie for the operation to
 * handle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolvoRo.WindowsForms.Fundament.Kontrolki
{
	/// <summary>
	/// Plain value type: default(ParametryPaskaPostepu) has all three flags false, so unlike
	/// Domyslne it also hides the abort button.
	/// </summary>
	public struct ParametryPaskaPostepu
	{
		public bool CzyMozliwoscPrzerwania {
			set { _czyMozliwoscPrzerwania = value; }
			get { return _czyMozliwoscPrzerwania; }
		}

		private bool _czyMozliwoscPrzerwania;

		public bool CzyDrugiPasekPostepu {
			set { _czyDrugiPasekPostepu = value; }
			get { return _czyDrugiPasekPostepu; }
		}

		private bool _czyDrugiPasekPostepu;

		public bool CzyOpis {
			set { _czyOpis = value; }
			get { return _czyOpis; }
		}

		private bool _czyOpis;

		/// <summary>
		/// Each access builds a new value in which only abort is enabled.
		/// </summary>
		public static ParametryPaskaPostepu Domyslne {
			get { return new ParametryPaskaPostepu { CzyDrugiPasekPostepu = false, CzyMozliwoscPrzerwania = true, CzyOpis = false }; }
		}

		public static ParametryPaskaPostepu Pelne {
			get { return new ParametryPaskaPostepu { CzyDrugiPasekPostepu = true, CzyMozliwoscPrzerwania = true, CzyOpis = true }; }
		}
	}

	public class OPasekPostepu : Okno
	{
		public event EventHandler Przerwanie;

		private TabelaPrzyciskow _dolnaTabela;
		private PrzyciskPrzerwij _przerwijPrzycisk;
		private Tabela _ukladTabela;
		private Napis _napisGlowny;
		private PasekPostepu _pasekGlowny;
		private Napis _opis;
		private PasekPostepu _pasekSzczegolowy;
		private Napis _napisSzczegolowy;

		[DefaultValue(false), ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CzyPrzerwac {
			get { return _czyPrzerwac; }
		}

		/// <summary>
		/// The running operation can poll this instead of handling Przerwanie. Once true it is
		/// never reset.
		/// </summary>
		private bool _czyPrzerwac = false;

		/// <summary>
		/// Set only by Zamknij, and it is what lets OnClosing pass the close on to the base class.
		/// </summary>
		private bool _czyZakonczono = false;

		/// <summary>
		/// The parameterised constructor overwrites this after InitializeComponent and before
		/// OnLoad reads it.
		/// </summary>
		private ParametryPaskaPostepu _parametry = ParametryPaskaPostepu.Domyslne;

		[Browsable(false), ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Napis NapisGlowny {
			get { return _napisGlowny; }
		}

		[Category("Empiria"), DefaultValue(""), DisplayName("Tekst napisu głównego paska postępu"), Description("Teks napisu powyżej głównego paska postępu")]
		public string NapisGlownyText {
			// Refresh paints the new text immediately instead of on a later message-loop pass. It
			// is skipped in the designer.
			set {
				_napisGlowny.Text = value;
				if(!DesignMode)
					_napisGlowny.Refresh();
			}
			get { return _napisGlowny.Text; }
		}

		[Browsable(false), ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Napis NapisSzczegolowy {
			get { return _napisSzczegolowy; }
		}

		[Category("Empiria"), DefaultValue(""), DisplayName("Tekst napisu szczegółowego paska postępu"), Description("Teks napisu powyżej szczegółowego paska postępu")]
		public string NapisSzczegolowyText {
			// Same immediate repaint as NapisGlownyText.
			set {
				_napisSzczegolowy.Text = value;
				if(!DesignMode)
					_napisSzczegolowy.Refresh();
			}
			get { return _napisSzczegolowy.Text; }
		}

		[Browsable(false), ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Napis Opis {
			get { return _opis; }
		}

		[Category("Empiria"), DefaultValue(""), DisplayName("Tekst szcegółowego opisu"), Description("Tekst szcegółowego opisu trwającej operacji")]
		public string OpisText {
			set {
				_opis.Text = value;
				if(!DesignMode)
					_opis.Refresh();
			}
			get { return _opis.Text; }
		}

		[Browsable(false), ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PasekPostepu PasekGlowny {
			get { return _pasekGlowny; }
		}

		[Browsable(false), ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PasekPostepu PasekSzczegolowy {
			get { return _pasekSzczegolowy; }
		}

		public OPasekPostepu() {
			InitializeComponent();
		}

		/// <summary>
		/// Options take effect only here, because OnLoad reads them once and nothing else changes
		/// _parametry.
		/// </summary>
		public OPasekPostepu(ParametryPaskaPostepu pParametry) : this() {
			_parametry = pParametry;
		}

		/// <summary>
		/// Until Zamknij runs, every close is cancelled. Only the first attempt asks for
		/// confirmation; Yes sets CzyPrzerwac and raises Przerwanie once. The operation must react
		/// and then call Zamknij.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e) {
			if(!_czyZakonczono) {
				if(!_czyPrzerwac) {
					if(OknoDialogowe.Wyswietl(this, "Czy na pewno chcesz przerwać trwającą operację?", "Uwaga:", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
						_czyPrzerwac = true;
						Przerwanie?.Invoke(this, new EventArgs());
					}
				}
				// Cancelled even after Yes, so the window stays until Zamknij.
				e.Cancel = true;
			}
			else
				base.OnClosing(e);
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);

			// In the designer the placeholder texts and every control stay as laid out.
			if(DesignMode)
				return;

			// Clears the "..." placeholder texts set by InitializeComponent.
			_napisGlowny.Text = string.Empty;
			_napisSzczegolowy.Text = string.Empty;

			// With Step 1, each PerformStep call advances a bar by one unit.
			_pasekGlowny.Step = 1;
			_pasekSzczegolowy.Step = 1;

			_opis.Text = string.Empty;

			if(!_parametry.CzyDrugiPasekPostepu) {
				_napisSzczegolowy.Enabled = false;
				_napisSzczegolowy.Visible = false;
				_pasekSzczegolowy.Enabled = false;
				_pasekSzczegolowy.Visible = false;
			}

			if(!_parametry.CzyMozliwoscPrzerwania) {
				_przerwijPrzycisk.Enabled = false;
				_przerwijPrzycisk.Visible = false;
			}
			else {
				// The button only requests a close, and OnClosing then decides about confirmation,
				// Przerwanie and cancelling.
				_przerwijPrzycisk.Click += (l, g) => Close();
			}

			if(!_parametry.CzyOpis) {
				_opis.Enabled = false;
				_opis.Visible = false;
			}
		}

		/// <summary>
		/// Call this when the operation ends or after it reacts to Przerwanie, since it is the only
		/// way the window closes. Unlike UstawNapisGlownyText, it does not marshal to the UI
		/// thread.
		/// </summary>
		public void Zamknij() {
			_czyZakonczono = true;
			Close();
		}

		/// <summary>
		/// Called from another thread, it re-invokes itself through Invoke, which blocks the caller
		/// until the label is set. Unlike the NapisGlownyText setter it does not call Refresh.
		/// </summary>
		public void UstawNapisGlownyText(string pText) {
			if(this.InvokeRequired)
				this.Invoke(new Action<string>(UstawNapisGlownyText), pText);
			else
				_napisGlowny.Text = pText;
		}

		#region Dispose
		protected override void Dispose(bool disposing) {
			if(disposing && ( components != null )) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Places the controls in a six-row table: main label, main bar, an 18-pixel spacer, detail
		/// label, detail bar and description. The first and last rows each take half of the spare
		/// height, and the abort button sits right-aligned in the bottom strip.
		/// </summary>
		private void InitializeComponent() {
			this._dolnaTabela = new SolvoRo.WindowsForms.Fundament.Kontrolki.TabelaPrzyciskow();
			this._przerwijPrzycisk = new SolvoRo.WindowsForms.Fundament.Kontrolki.PrzyciskPrzerwij();
			this._ukladTabela = new SolvoRo.WindowsForms.Fundament.Kontrolki.Tabela();
			this._napisGlowny = new SolvoRo.WindowsForms.Fundament.Kontrolki.Napis();
			this._pasekGlowny = new SolvoRo.WindowsForms.Fundament.Kontrolki.PasekPostepu();
			this._opis = new SolvoRo.WindowsForms.Fundament.Kontrolki.Napis();
			this._pasekSzczegolowy = new SolvoRo.WindowsForms.Fundament.Kontrolki.PasekPostepu();
			this._napisSzczegolowy = new SolvoRo.WindowsForms.Fundament.Kontrolki.Napis();
			this._dolnaTabela.SuspendLayout();
			this._ukladTabela.SuspendLayout();
			this.SuspendLayout();
			// 
			// _dolnaTabela
			// 
			this._dolnaTabela.AutoSize = true;
			this._dolnaTabela.ColumnCount = 2;
			this._dolnaTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._dolnaTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._dolnaTabela.Controls.Add(this._przerwijPrzycisk, 1, 0);
			this._dolnaTabela.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._dolnaTabela.Location = new System.Drawing.Point(0, 182);
			this._dolnaTabela.Name = "_dolnaTabela";
			this._dolnaTabela.RowCount = 1;
			this._dolnaTabela.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._dolnaTabela.Size = new System.Drawing.Size(484, 29);
			this._dolnaTabela.TabIndex = 0;
			// 
			// _przerwijPrzycisk
			// 
			this._przerwijPrzycisk.Location = new System.Drawing.Point(406, 3);
			this._przerwijPrzycisk.Name = "_przerwijPrzycisk";
			this._przerwijPrzycisk.Size = new System.Drawing.Size(75, 23);
			this._przerwijPrzycisk.TabIndex = 0;
			this._przerwijPrzycisk.UseVisualStyleBackColor = true;
			// 
			// _ukladTabela
			// 
			this._ukladTabela.ColumnCount = 1;
			this._ukladTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._ukladTabela.Controls.Add(this._napisGlowny, 0, 0);
			this._ukladTabela.Controls.Add(this._pasekGlowny, 0, 1);
			this._ukladTabela.Controls.Add(this._opis, 0, 5);
			this._ukladTabela.Controls.Add(this._pasekSzczegolowy, 0, 4);
			this._ukladTabela.Controls.Add(this._napisSzczegolowy, 0, 3);
			this._ukladTabela.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ukladTabela.Location = new System.Drawing.Point(0, 0);
			this._ukladTabela.Name = "_ukladTabela";
			this._ukladTabela.Padding = new System.Windows.Forms.Padding(18);
			this._ukladTabela.RowCount = 6;
			this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
			this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._ukladTabela.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._ukladTabela.Size = new System.Drawing.Size(484, 182);
			this._ukladTabela.TabIndex = 1;
			// 
			// _napisGlowny
			// 
			this._napisGlowny.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._napisGlowny.AutoSize = true;
			this._napisGlowny.Location = new System.Drawing.Point(21, 18);
			this._napisGlowny.Name = "_napisGlowny";
			this._napisGlowny.Size = new System.Drawing.Size(442, 33);
			this._napisGlowny.TabIndex = 0;
			this._napisGlowny.Text = "...";
			this._napisGlowny.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// _pasekGlowny
			// 
			this._pasekGlowny.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._pasekGlowny.Location = new System.Drawing.Point(21, 54);
			this._pasekGlowny.Name = "_pasekGlowny";
			this._pasekGlowny.Size = new System.Drawing.Size(442, 23);
			this._pasekGlowny.TabIndex = 1;
			// 
			// _opis
			// 
			this._opis.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._opis.AutoSize = true;
			this._opis.Location = new System.Drawing.Point(21, 130);
			this._opis.Name = "_opis";
			this._opis.Size = new System.Drawing.Size(442, 34);
			this._opis.TabIndex = 4;
			this._opis.Text = "...";
			// 
			// _pasekSzczegolowy
			// 
			this._pasekSzczegolowy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._pasekSzczegolowy.Location = new System.Drawing.Point(21, 114);
			this._pasekSzczegolowy.Name = "_pasekSzczegolowy";
			this._pasekSzczegolowy.Size = new System.Drawing.Size(442, 13);
			this._pasekSzczegolowy.TabIndex = 3;
			// 
			// _napisSzczegolowy
			// 
			this._napisSzczegolowy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._napisSzczegolowy.AutoEllipsis = true;
			this._napisSzczegolowy.AutoSize = true;
			this._napisSzczegolowy.Location = new System.Drawing.Point(21, 98);
			this._napisSzczegolowy.Name = "_napisSzczegolowy";
			this._napisSzczegolowy.Size = new System.Drawing.Size(442, 13);
			this._napisSzczegolowy.TabIndex = 2;
			this._napisSzczegolowy.Text = "...";
			this._napisSzczegolowy.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// OPasekPostepu
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(484, 211);
			this.Controls.Add(this._ukladTabela);
			this.Controls.Add(this._dolnaTabela);
			this.Name = "OPasekPostepu";
			this.Text = "Postęp operacji";
			this._dolnaTabela.ResumeLayout(false);
			this._ukladTabela.ResumeLayout(false);
			this._ukladTabela.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
