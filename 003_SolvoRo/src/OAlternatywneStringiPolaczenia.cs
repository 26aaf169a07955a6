/*
 * Edits three SQL Server connection strings in a dialog and lets it close with OK only after each
 * one passes a live test. The constructor parses the incoming strings into
 * SqlConnectionStringBuilder objects, and three PropertyGrid pages edit those builders in place;
 * the read-only properties return their current text. Closing with OK first runs SprawdzISteruj,
 * which needs a server and database name in each builder. It then starts TestujPolaczenia on a
 * pool thread while OnClosing pumps messages until the shared flags _czyTrwaTest and _czyTestOk
 * report a finished result. While the test runs, the abort button cancels it through the shared
 * _cts source.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using SolvoRo.WindowsForms.Fundament.Kontrolki;

namespace SolvoRo.WCF.Host
{
	public class OAlternatywneStringiPolaczenia : Okno
	{
		/// <summary>
		/// Domyślny konstruktor
		/// </summary>
		public OAlternatywneStringiPolaczenia()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Przyjmujący referencje
		/// </summary>
		public OAlternatywneStringiPolaczenia(
			string pStringPolaczeniaKomax,
			string pStringPolaczeniaGlobe,
			string pStringPolaczeniaRaportow
		) : this()
		{
			// Each string is parsed on its own, and a string the builder rejects is replaced by an
			// empty builder, so its grid still has an object to edit and validation reports it as
			// lacking a server and database.
			try
			{
				_stringPolaczeniaGlobe = new SqlConnectionStringBuilder(pStringPolaczeniaGlobe);
			}
			catch
			{
				_stringPolaczeniaGlobe = new SqlConnectionStringBuilder();
			}
			try
			{
				_stringPolaczeniaKomax = new SqlConnectionStringBuilder(pStringPolaczeniaKomax);
			}
			catch
			{
				_stringPolaczeniaKomax = new SqlConnectionStringBuilder();
			}
			try
			{
				_stringPolaczeniaRaportow = new SqlConnectionStringBuilder(pStringPolaczeniaRaportow);
			}
			catch
			{
				_stringPolaczeniaRaportow = new SqlConnectionStringBuilder();
			}
			// The grids edit these builders in place, so every change made on a page is what the
			// properties below return.
			_stringPolaczeniaGlobePanel.SelectedObject = _stringPolaczeniaGlobe;
			_stringPolaczeniaKomaxPanel.SelectedObject = _stringPolaczeniaKomax;
			_stringPolaczeniaRaportowPanel.SelectedObject = _stringPolaczeniaRaportow;
		}

		/// <summary>
		/// Esencja połączenia z bazą danych instancji Komax
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string StringPolaczeniaKomax
		{
			// With the default constructor the builders stay null and this returns an empty
			// string, which SprawdzISteruj treats as missing before it reads DataSource.
			get { return _stringPolaczeniaKomax != null ? _stringPolaczeniaKomax.ToString() : string.Empty; }
		}

		/// <summary>
		/// Esencja połączenia z bazą danych systemu Globe
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string StringPolaczeniaGlobe
		{
			get { return _stringPolaczeniaGlobe != null ? _stringPolaczeniaGlobe.ToString() : string.Empty; }
		}

		/// <summary>
		/// Esencja połączenia raportowego
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string StringPolaczeniaRaportow
		{
			get { return _stringPolaczeniaRaportow != null ? _stringPolaczeniaRaportow.ToString() : string.Empty; }
		}

		// Tokeny anulacji
		private CancellationTokenSource _cts;

		/// <summary>
		/// Wyzwalaj anulację testu połączeń
		/// </summary>
		private void GdyPrzerwijPrzyciskClick(object sender, EventArgs e)
		{
			// _cts is null before the first test and after an earlier click, so a repeated click
			// does nothing.
			if (_cts != null)
			{
				try
				{
					// Cancel on a source already disposed by the using block in TestujPolaczenia
					// throws ObjectDisposedException, which is ignored; _cts is cleared in every
					// case.
					_cts.Cancel();
					_cts.Dispose();
				}
				catch (ObjectDisposedException)
				{
				}
				finally
				{
					_cts = null;
				}
			}
		}

		/// <summary>
		/// Testujemy połączenie
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			// Anulujemy?
			if (DialogResult != DialogResult.OK)
			{
				// Nic nie sprawdzamy
			}
			else
			{
				// Sprawiamy dodatkowe sterowanie i weryfikacje danych
				if (!SprawdzISteruj())
				{
					// Nie wychodzimy
					e.Cancel = true;
					return;
				}

				// Sterowanie przyciskami
				_anulujPrzycisk.Enabled = false;
				// Only the abort button stays usable during the test; the finally block below
				// reverses each of these settings.
				_przerwijPrzycisk.Enabled = true;
				_przerwijPrzycisk.Visible = true;
				_informacjaNapis.Enabled = true;
				_informacjaNapis.Visible = true;
				_zapiszPrzycisk.Enabled = false;
				// Wskazujemy kontrolkę - trzeba poczekać
				this.Cursor = Cursors.WaitCursor;
				// Wymuszamy na systemie zmianę kursora
				System.Windows.Forms.Cursor.Show();
				// Lets the new button states and the wait cursor paint before the waiting loop
				// starts.
				Application.DoEvents();

				// Dodajemy kliknie przerygania testu
				_przerwijPrzycisk.Click += GdyPrzerwijPrzyciskClick;
				// The click handler is attached just before this block and detached in finally, so
				// the abort button acts only while a test runs.
				try
				{
					// Łapiemy komunikaty z wątku
					_czyTestOk = null;
					// The returned task is not awaited; the outcome comes back only through
					// _czyTestOk and _czyTrwaTest, which the loop below polls.
					Task.Run(() => TestujPolaczenia());
					// Exits only when the test is no longer busy and has left a result: null
					// before the task starts, false while it runs, then true or false when the
					// finally in TestujPolaczenia clears the busy flag.
					while (_czyTrwaTest || !_czyTestOk.HasValue)
					{
						Application.DoEvents();
					}
					// Błąd?
					if (_czyTestOk.Value == false)
					{
						// Sygnalizujemy to
						_czyTestOk = null;
						// A failed or cancelled test keeps the dialog open, and _czyTestOk is
						// reset to null for the next attempt.
						e.Cancel = true;
						return;
					}
				}
				finally
				{
					_przerwijPrzycisk.Click -= GdyPrzerwijPrzyciskClick;
					_anulujPrzycisk.Enabled = true;
					_przerwijPrzycisk.Enabled = false;
					_przerwijPrzycisk.Visible = false;
					_informacjaNapis.Enabled = false;
					_informacjaNapis.Visible = false;
					_zapiszPrzycisk.Enabled = true;
					// Resetujemy kontrolkę - zasadniczo powinno upierdalać szybciutko
					this.Cursor = Cursors.Default;
				}
			}
			// Reached on any close that is not OK, and after a fully successful test.
			base.OnClosing(e);
		}

		/// <summary>
		/// Po wczytaniu
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// These DialogResult values make both buttons close the form, which routes the save
			// button through the test in OnClosing; Enter and Escape map to the same two buttons.
			_anulujPrzycisk.DialogResult = DialogResult.Cancel;
			_zapiszPrzycisk.DialogResult = DialogResult.OK;
			this.AcceptButton = _zapiszPrzycisk;
			this.CancelButton = _anulujPrzycisk;
			// Obsługa zmiany ustawień połączenia
			_stringPolaczeniaKomaxPanel.PropertyValueChanged += (s, a) =>
			{
				// Re-validates on each grid edit so the error icons follow the change at once.
				SprawdzISteruj();
				_czyTestOk = false;
			};
			// Obsługa zmiany ustawień połączenia
			_stringPolaczeniaGlobePanel.PropertyValueChanged += (s, a) =>
			{
				SprawdzISteruj();
				_czyTestOk = false;
			};
			_stringPolaczeniaRaportowPanel.PropertyValueChanged += (s, a) =>
			{
				SprawdzISteruj();
				_czyTestOk = false;
			};
		}

		/// <summary>
		/// Po wyświetleniu okna...
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Painting and pumping messages first lets the window appear before the error icons
			// for missing fields are set.
			this.Refresh();
			Application.DoEvents();
			SprawdzISteruj();
		}

		/// <summary>
		/// Sprawdzanie i sterowanie
		/// </summary>
		private bool SprawdzISteruj()
		{
			// Old icons are cleared first, so after a call at most one grid and the save button
			// carry an error.
			_blad.Clear();
			_blad.SetIconAlignment(_zapiszPrzycisk, ErrorIconAlignment.MiddleLeft);
			// The builders are checked in the order StringPolaczeniaKomax, StringPolaczeniaGlobe,
			// StringPolaczeniaRaportow, and the first failure returns; each needs a non-blank
			// DataSource and InitialCatalog. For example, a complete first builder, a second with
			// a blank InitialCatalog and an empty third flag only the second grid.
			if (String.IsNullOrEmpty(StringPolaczeniaKomax) || String.IsNullOrWhiteSpace(_stringPolaczeniaKomax.DataSource) || String.IsNullOrWhiteSpace(_stringPolaczeniaKomax.InitialCatalog))
			{
				_blad.SetError(_zapiszPrzycisk, "Określ parametry połączenia z bazą danych instancji Komax 2.0");
				_blad.SetError(_stringPolaczeniaKomaxPanel, "Określ parametry połączenia z bazą danych instancji Komax 2.0");
				return false;
			}
			if (String.IsNullOrEmpty(StringPolaczeniaGlobe) || String.IsNullOrWhiteSpace(_stringPolaczeniaGlobe.DataSource) || String.IsNullOrWhiteSpace(_stringPolaczeniaGlobe.InitialCatalog))
			{
				_blad.SetError(_zapiszPrzycisk, "Określ połączenia z bazą danych GLOBE");
				_blad.SetError(_stringPolaczeniaGlobePanel, "Określ połączenia z bazą danych GLOBE");
				return false;
			}
			if (String.IsNullOrEmpty(StringPolaczeniaRaportow) || String.IsNullOrWhiteSpace(_stringPolaczeniaRaportow.DataSource) || String.IsNullOrWhiteSpace(_stringPolaczeniaRaportow.InitialCatalog))
			{
				_blad.SetError(_zapiszPrzycisk, "Określ połączenia z bazą danych raportów");
				_blad.SetError(_stringPolaczeniaRaportowPanel, "Określ połączenia z bazą danych raportów");
				return false;
			}
			return true;
		}

		// Czy test jest ok
		private bool? _czyTestOk = null;
		// Czy aktualnie trwa testowanie
		private bool _czyTrwaTest = false;

		/// <summary>
		/// Testuj połączenia
		/// </summary>
		private async Task<bool> TestujPolaczenia()
		{
			// A call made while another test is busy returns false at once and leaves the shared
			// flags to the running test.
			if (_czyTrwaTest)
			{
				// Szkoda czasu...
				return false;
			}

			// The busy flag is raised before the result is set to false, so the waiting loop in
			// OnClosing never sees a result without the flag, and any early exit leaves a failed
			// result rather than a stale success.
			_czyTrwaTest = true;
			_czyTestOk = false;
			try
			{
				// The new source is published in _cts for the abort button and disposed when the
				// block ends, whether the tests pass, fail or are cancelled.
				using (var zrodlo = _cts = new CancellationTokenSource())
				{
					// The token is read once here: the abort button cancels, disposes and clears
					// _cts, and the later steps still see the cancellation through this copy.
					CancellationToken token = zrodlo.Token;
					// Przygotowanie bloków próbnych
					try
					{
						// Each database is opened and sent SELECT @@VERSION, which reads no
						// tables, so the round trip shows that the server accepts the login and
						// opens the database; the first failure skips the remaining checks.
						using (SqlConnection polaczenie = new SqlConnection(StringPolaczeniaKomax))
						{
							await polaczenie.OpenAsync(token);
							using (SqlCommand komenda = new SqlCommand("SELECT @@VERSION", polaczenie))
							{
								await komenda.ExecuteScalarAsync(token);
							}
						}
					}
					catch (OperationCanceledException)
					{
						// Cancellation from the abort button ends the test without a message and
						// with a failed result, which keeps the dialog open.
						_czyTestOk = false;
						return false;
					}
					catch (Exception e)
					{
						// The test runs on a pool thread, so the box is shown through Invoke on the window's
						// thread, which keeps pumping messages in OnClosing.
						Invoke((Action)(() => MessageBox.Show(this, e.Message, "Nie można połączyć z bazą danych instancji Komax 2.0. Sprawdź parametry połączenia...", MessageBoxButtons.OK, MessageBoxIcon.Error)));
						_czyTestOk = false;
						return false;
					}
					try
					{
						using (SqlConnection polaczenie = new SqlConnection(StringPolaczeniaGlobe))
						{
							await polaczenie.OpenAsync(token);
							using (SqlCommand komenda = new SqlCommand("SELECT @@VERSION", polaczenie))
							{
								await komenda.ExecuteScalarAsync(token);
							}
						}
					}
					catch (OperationCanceledException)
					{
						_czyTestOk = false;
						return false;
					}
					catch (Exception e)
					{
						Invoke((Action)(() => MessageBox.Show(this, e.Message, "Nie można połączyć z bazą danych GLOBE. Sprawdź parametry połączenia...", MessageBoxButtons.OK, MessageBoxIcon.Error)));
						_czyTestOk = false;
						return false;
					}
					try
					{
						using (SqlConnection polaczenie = new SqlConnection(StringPolaczeniaRaportow))
						{
							await polaczenie.OpenAsync(token);
							using (SqlCommand komenda = new SqlCommand("SELECT @@VERSION", polaczenie))
							{
								await komenda.ExecuteScalarAsync(token);
							}
						}
					}
					catch (OperationCanceledException)
					{
						_czyTestOk = false;
						return false;
					}
					catch (Exception e)
					{
						Invoke((Action)(() => MessageBox.Show(this, e.Message, "Nie można połączyć z bazą danych raportów. Sprawdź parametry połączenia...", MessageBoxButtons.OK, MessageBoxIcon.Error)));
						_czyTestOk = false;
						return false;
					}
				}

				// Wszystko się udało
				_czyTestOk = true;
				// Success is set only after all three checks pass; the finally then clears the
				// busy flag, which lets the waiting loop in OnClosing exit.
				return true;
			}
			finally
			{
				_czyTrwaTest = false;
			}
		}

		#region Deklaracja kontrolek

		// Parametry połączenia z bazami danych
		private SqlConnectionStringBuilder _stringPolaczeniaGlobe = null;
		/// <summary>
		/// The grids show and edit these builders directly; they stay null only when the default
		/// constructor was used.
		/// </summary>
		private SqlConnectionStringBuilder _stringPolaczeniaKomax = null;
		private SqlConnectionStringBuilder _stringPolaczeniaRaportow = null;

		/// <summary>
		/// Owns the ErrorProvider created in InitializeComponent and is disposed with the form.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Tabela _dolnyPanel;
		private PrzyciskZapisz _zapiszPrzycisk;
		private PrzyciskAnuluj _anulujPrzycisk;
		private System.Windows.Forms.TabControl _zakladkiPanel;
		private System.Windows.Forms.TabPage _stringPolaczeniaKomaxZakladka;
		private System.Windows.Forms.TabPage _stringPolaczeniaGlobeZakladka;
		private PropertyGrid _stringPolaczeniaKomaxPanel;
		private PropertyGrid _stringPolaczeniaGlobePanel;
		private System.Windows.Forms.TabPage _stringPolaczeniaRaportowZakladka;
		private PropertyGrid _stringPolaczeniaRaportowPanel;
		private System.Windows.Forms.ErrorProvider _blad;
		private Przycisk _przerwijPrzycisk;
		private Napis _informacjaNapis;

		/// <summary>
		/// Posprzątaj
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The container is released only on an explicit dispose, not from a finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Wygenerowany kod

		/// <summary>
		/// Deklaracja kontrolek
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._dolnyPanel = new Tabela();
			this._zapiszPrzycisk = new PrzyciskZapisz();
			this._anulujPrzycisk = new PrzyciskAnuluj();
			this._przerwijPrzycisk = new Przycisk();
			this._informacjaNapis = new Napis();
			this._zakladkiPanel = new System.Windows.Forms.TabControl();
			this._stringPolaczeniaKomaxZakladka = new System.Windows.Forms.TabPage();
			this._stringPolaczeniaKomaxPanel = new System.Windows.Forms.PropertyGrid();
			this._stringPolaczeniaGlobeZakladka = new System.Windows.Forms.TabPage();
			this._stringPolaczeniaGlobePanel = new System.Windows.Forms.PropertyGrid();
			this._stringPolaczeniaRaportowZakladka = new System.Windows.Forms.TabPage();
			this._stringPolaczeniaRaportowPanel = new System.Windows.Forms.PropertyGrid();
			this._blad = new System.Windows.Forms.ErrorProvider(this.components);
			this._dolnyPanel.SuspendLayout();
			this._zakladkiPanel.SuspendLayout();
			this._stringPolaczeniaKomaxZakladka.SuspendLayout();
			this._stringPolaczeniaGlobeZakladka.SuspendLayout();
			this._stringPolaczeniaRaportowZakladka.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._blad)).BeginInit();
			this.SuspendLayout();
			// 
			// _dolnyPanel
			// 
			this._dolnyPanel.AutoSize = true;
			this._dolnyPanel.ColumnCount = 4;
			this._dolnyPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._dolnyPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._dolnyPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._dolnyPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._dolnyPanel.Controls.Add(this._zapiszPrzycisk, 2, 0);
			this._dolnyPanel.Controls.Add(this._anulujPrzycisk, 3, 0);
			this._dolnyPanel.Controls.Add(this._przerwijPrzycisk, 0, 0);
			this._dolnyPanel.Controls.Add(this._informacjaNapis, 1, 0);
			this._dolnyPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._dolnyPanel.Location = new System.Drawing.Point(0, 595);
			this._dolnyPanel.Name = "_dolnyPanel";
			this._dolnyPanel.RowCount = 1;
			this._dolnyPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._dolnyPanel.Size = new System.Drawing.Size(800, 29);
			this._dolnyPanel.TabIndex = 0;
			// 
			// _zapiszPrzycisk
			// 
			this._zapiszPrzycisk.Location = new System.Drawing.Point(641, 3);
			this._zapiszPrzycisk.Name = "_zapiszPrzycisk";
			this._zapiszPrzycisk.Size = new System.Drawing.Size(75, 23);
			this._zapiszPrzycisk.TabIndex = 0;
			this._zapiszPrzycisk.UseVisualStyleBackColor = true;
			// 
			// _anulujPrzycisk
			// 
			this._anulujPrzycisk.Location = new System.Drawing.Point(722, 3);
			this._anulujPrzycisk.Name = "_anulujPrzycisk";
			this._anulujPrzycisk.Size = new System.Drawing.Size(75, 23);
			this._anulujPrzycisk.TabIndex = 1;
			this._anulujPrzycisk.UseVisualStyleBackColor = true;
			// 
			// _przerwijPrzycisk
			// 
			this._przerwijPrzycisk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._przerwijPrzycisk.AutoSize = true;
			this._przerwijPrzycisk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._przerwijPrzycisk.Enabled = false;
			this._przerwijPrzycisk.Location = new System.Drawing.Point(3, 3);
			this._przerwijPrzycisk.Name = "_przerwijPrzycisk";
			this._przerwijPrzycisk.Size = new System.Drawing.Size(129, 23);
			this._przerwijPrzycisk.TabIndex = 2;
			this._przerwijPrzycisk.TabStop = false;
			this._przerwijPrzycisk.Text = "Przerwij test połączenia";
			this._przerwijPrzycisk.UseVisualStyleBackColor = true;
			this._przerwijPrzycisk.Visible = false;
			// 
			// _informacjaNapis
			// 
			this._informacjaNapis.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._informacjaNapis.Enabled = false;
			this._informacjaNapis.Location = new System.Drawing.Point(138, 8);
			this._informacjaNapis.Name = "_informacjaNapis";
			this._informacjaNapis.Size = new System.Drawing.Size(260, 13);
			this._informacjaNapis.TabIndex = 3;
			this._informacjaNapis.Text = "Proszę czekać, parametry połączenia są testowane...";
			this._informacjaNapis.Visible = false;
			// 
			// _zakladkiPanel
			// 
			this._zakladkiPanel.Controls.Add(this._stringPolaczeniaKomaxZakladka);
			this._zakladkiPanel.Controls.Add(this._stringPolaczeniaGlobeZakladka);
			this._zakladkiPanel.Controls.Add(this._stringPolaczeniaRaportowZakladka);
			this._zakladkiPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._zakladkiPanel.Location = new System.Drawing.Point(0, 0);
			this._zakladkiPanel.Name = "_zakladkiPanel";
			this._zakladkiPanel.SelectedIndex = 0;
			this._zakladkiPanel.Size = new System.Drawing.Size(800, 595);
			this._zakladkiPanel.TabIndex = 1;
			// 
			// _stringPolaczeniaKomaxZakladka
			// 
			this._stringPolaczeniaKomaxZakladka.Controls.Add(this._stringPolaczeniaKomaxPanel);
			this._stringPolaczeniaKomaxZakladka.Location = new System.Drawing.Point(4, 22);
			this._stringPolaczeniaKomaxZakladka.Name = "_stringPolaczeniaKomaxZakladka";
			this._stringPolaczeniaKomaxZakladka.Padding = new System.Windows.Forms.Padding(3, 3, 20, 3);
			this._stringPolaczeniaKomaxZakladka.Size = new System.Drawing.Size(792, 569);
			this._stringPolaczeniaKomaxZakladka.TabIndex = 0;
			this._stringPolaczeniaKomaxZakladka.Text = "Połaczenie z bazą danych systemu Komax";
			this._stringPolaczeniaKomaxZakladka.UseVisualStyleBackColor = true;
			// 
			// _stringPolaczeniaKomaxPanel
			// 
			this._stringPolaczeniaKomaxPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._stringPolaczeniaKomaxPanel.Location = new System.Drawing.Point(3, 3);
			this._stringPolaczeniaKomaxPanel.Name = "_stringPolaczeniaKomaxPanel";
			this._stringPolaczeniaKomaxPanel.Size = new System.Drawing.Size(769, 563);
			this._stringPolaczeniaKomaxPanel.TabIndex = 0;
			// 
			// _stringPolaczeniaGlobeZakladka
			// 
			this._stringPolaczeniaGlobeZakladka.Controls.Add(this._stringPolaczeniaGlobePanel);
			this._stringPolaczeniaGlobeZakladka.Location = new System.Drawing.Point(4, 22);
			this._stringPolaczeniaGlobeZakladka.Name = "_stringPolaczeniaGlobeZakladka";
			this._stringPolaczeniaGlobeZakladka.Padding = new System.Windows.Forms.Padding(3, 3, 20, 3);
			this._stringPolaczeniaGlobeZakladka.Size = new System.Drawing.Size(792, 569);
			this._stringPolaczeniaGlobeZakladka.TabIndex = 1;
			this._stringPolaczeniaGlobeZakladka.Text = "Parametry połączenia z systemem Globe";
			this._stringPolaczeniaGlobeZakladka.UseVisualStyleBackColor = true;
			// 
			// _stringPolaczeniaGlobePanel
			// 
			this._stringPolaczeniaGlobePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._stringPolaczeniaGlobePanel.Location = new System.Drawing.Point(3, 3);
			this._stringPolaczeniaGlobePanel.Name = "_stringPolaczeniaGlobePanel";
			this._stringPolaczeniaGlobePanel.Size = new System.Drawing.Size(769, 563);
			this._stringPolaczeniaGlobePanel.TabIndex = 0;
			// 
			// _stringPolaczeniaRaportowZakladka
			// 
			this._stringPolaczeniaRaportowZakladka.Controls.Add(this._stringPolaczeniaRaportowPanel);
			this._stringPolaczeniaRaportowZakladka.Location = new System.Drawing.Point(4, 22);
			this._stringPolaczeniaRaportowZakladka.Name = "_stringPolaczeniaRaportowZakladka";
			this._stringPolaczeniaRaportowZakladka.Padding = new System.Windows.Forms.Padding(3, 3, 20, 3);
			this._stringPolaczeniaRaportowZakladka.Size = new System.Drawing.Size(792, 569);
			this._stringPolaczeniaRaportowZakladka.TabIndex = 2;
			this._stringPolaczeniaRaportowZakladka.Text = "Parametry połączenia z bazą danych raportów";
			this._stringPolaczeniaRaportowZakladka.UseVisualStyleBackColor = true;
			// 
			// _stringPolaczeniaRaportowPanel
			// 
			this._stringPolaczeniaRaportowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._stringPolaczeniaRaportowPanel.Location = new System.Drawing.Point(3, 3);
			this._stringPolaczeniaRaportowPanel.Name = "_stringPolaczeniaRaportowPanel";
			this._stringPolaczeniaRaportowPanel.Size = new System.Drawing.Size(769, 563);
			this._stringPolaczeniaRaportowPanel.TabIndex = 0;
			// 
			// _blad
			// 
			this._blad.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this._blad.ContainerControl = this;
			// 
			// OAlternatywneStringiPolaczenia
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 624);
			this.Controls.Add(this._zakladkiPanel);
			this.Controls.Add(this._dolnyPanel);
			this.Name = "OAlternatywneStringiPolaczenia";
			this.Text = "Alternatywne połaczenia z bazą danych";
			this._dolnyPanel.ResumeLayout(false);
			this._dolnyPanel.PerformLayout();
			this._zakladkiPanel.ResumeLayout(false);
			this._stringPolaczeniaKomaxZakladka.ResumeLayout(false);
			this._stringPolaczeniaGlobeZakladka.ResumeLayout(false);
			this._stringPolaczeniaRaportowZakladka.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._blad)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#endregion
	}
}
