/*
 * Shows a window that lists the service parameter entries loaded from a file and lets the user
 * add, edit, delete, start and stop in-process hosts for them, and run a day-processing job for
 * one entry. OnLoad loads the collection and binds it to the grid through a BindingSource. It then
 * builds the columns, wires the handlers and sets the initialization flag, and only after that
 * captures the UI dispatcher and starts a polling loop. The loop repeatedly runs
 * SterujPrzyciskiemKontrolera on a pool thread; that method reads the Windows service status and
 * marshals UstawStatusPrzycisku back through the dispatcher to update the controller button and
 * the start/stop controls. Changes made through the modal dialogs are saved to the file at once,
 * and SterujUI re-evaluates the edit and delete controls after every action. Closing the window
 * cancels the token source that ends the loop.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Windows.Threading;
using SolvoRo.WCF.Host.Properties;
using SolvoRo.WCF.Serwis;
using SolvoRo.WCF.Serwis.Integracja;
using SolvoRo.WindowsForms.Fundament;
using SolvoRo.WindowsForms.Fundament.Kontrolki;
using Task = System.Threading.Tasks.Task;

#endregion

namespace SolvoRo.WCF.Host
{
    /// <summary>
    ///     Okno, z kontrolkami dostępnymi w usłudze i uruchamiającymi,
    ///     oraz zatrzymującymi jej częsci i całość.
    /// </summary>
    public class OKolekcjaParametrowUslugi : Form
    {
        #region Zmienne lokalne

        /// <summary>
        /// Wraps the collection loaded in OnLoad; Dodaj, Edytuj and Usun call ResetBindings on it
        /// after changing the collection so the grid redraws.
        /// </summary>
        private BindingSource _zrodlo;
        /// <summary>
        /// Captured on the window's thread in OnLoad; the polling code running on pool threads uses
        /// it to run UI updates back on that thread.
        /// </summary>
        private Dispatcher _zawiadowca;

        private TableLayoutPanel _edycjaTabela;
        private Button _dodajPrzycisk;
        private Button _edytujPrzycisk;
        private Button _usunPrzycisk;
        private Button _uruchomWszystkiePrzycisk;
        private NotifyIcon _ikonaNotyfikacji;
        private ContextMenuStrip _menuKontekstowe;
        private ToolStripMenuItem _dodajEMK;
        private ToolStripMenuItem _edytujEMK;
        private ToolStripMenuItem _usunEMK;
        private Button _zatrzymajWszystkiePrzycisk;
        private ToolStripSeparator _separator0;
        private ToolStripMenuItem _uruchomEMK;
        private ToolStripMenuItem _zatrzymajEMK;
        private Button _kontrolerPrzycisk;
        private Tabela _dolnaTabela;
        private TextBox _info;
        private Splitter _rozdzielacz;
        private DataGridView _lista;
        /// <summary>
        /// Queries and starts or stops the Windows service whose name is set in
        /// InitializeComponent.
        /// </summary>
        private ServiceController _kontrolerSerwisu;

        private bool _czyAkcja = false; // info, ze serwis uruchamia lub zatrzymuje usługi
        /// <summary>
        /// Set to true only at the end of a successful OnLoad; most handlers and OnClosing check
        /// it, so nothing touches the grid or bindings before setup finishes or after setup fails.
        /// </summary>
        private bool _czyZainicjowano = false;
        /// <summary>
        /// The empty instance created here is replaced in OnLoad by the one loaded from file, and
        /// _zrodlo wraps that loaded instance.
        /// </summary>
        private KolekcjaParametrowUslugi _kolekcja = new KolekcjaParametrowUslugi();
        /// <summary>
        /// Cancelled in OnClosing to end the polling loop.
        /// </summary>
        private System.Threading.CancellationTokenSource _cts = new System.Threading.CancellationTokenSource();
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem _przetwarzajDzienEMK;

        #endregion

        #region Konstruktor

        /// <summary>
        ///     Domyślny
        /// </summary>
        public OKolekcjaParametrowUslugi()
        {
            // Only creates and lays out the controls; event handlers and grid columns are attached
            // later in OnLoad.
            InitializeComponent();
        }

        #endregion

        #region Metody prywatne

        /// <summary>
        /// Fire-and-forget loop: each pass awaits one status poll on the thread pool, then waits
        /// 100 ms. Any exception exits the whole loop, because the try encloses the while.
        /// </summary>
        private async void UruchomPetleSterowaniaPrzyciskiemKontrolera()
        {
            try
            {
                while(!_cts.IsCancellationRequested)
                {
                    // If the token is already cancelled when Task.Run is called, the returned task
                    // is cancelled without running, and the TaskCanceledException ends the loop
                    // quietly.
                    await Task.Run(() => SterujPrzyciskiemKontrolera(), _cts.Token);
                    // The delay is not tied to the token, so after Cancel the loop ends at the
                    // next condition check, up to about 100 ms later.
                    await Task.Delay(100);
                }
            }
            catch(System.Threading.Tasks.TaskCanceledException)
            { }
            catch(Exception exc)
            {
                // Any other error stops polling, and it is written out only when a debugger is
                // attached.
                if(Debugger.IsAttached)
                    Debug.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        ///     Procedura odpytuje serwis Windows wskazany przez konfigurację
        ///     projektu i na tej podstawie ustawia stan przycisku kontrolera
        ///     oraz przycisków uruchamiania i zatrzymywania usług.
        /// </summary>
        private void SterujPrzyciskiemKontrolera()
        {
            // While _czyAkcja is set, the poll leaves the button state as it is.
            if(_czyAkcja) return;

            try
            {
                // The list is copied on the window's thread, where entries are added and deleted,
                // so this pool thread never enumerates it while it changes.
                foreach(ParametryUslugi usluga in _zawiadowca.Invoke(() => new List<ParametryUslugi>(_kolekcja)))
                    if(usluga.Host != null)
                    {
                        // Status -2: a host is running inside this process, so the Windows service
                        // is not queried at all and the controller button is disabled.
                        _zawiadowca.Invoke(() => UstawStatusPrzycisku(-2));
                        return;
                    }

                // ServiceController caches Status after the first read; without Refresh, every
                // poll would report the same stale state.
                _kontrolerSerwisu.Refresh();

                // Status codes passed to UstawStatusPrzycisku: -1 stopped, 1 running, 0 any other
                // state such as start or stop pending, and -3 when the controller throws.
                if(_kontrolerSerwisu.Status == ServiceControllerStatus.Stopped)
                {
                    _zawiadowca.Invoke(() => UstawStatusPrzycisku(-1));
                    return;
                }

                if(_kontrolerSerwisu.Status == ServiceControllerStatus.Running)
                {
                    _zawiadowca.Invoke(() => UstawStatusPrzycisku(1));
                    return;
                }

                _zawiadowca.Invoke(() => UstawStatusPrzycisku(0));
            }
            catch(InvalidOperationException)
            {
                // ServiceController throws InvalidOperationException when, for example, no service
                // with that name is installed; -3 then disables the controller button.
                _zawiadowca.Invoke(() => UstawStatusPrzycisku(-3));
            }
            catch(System.Threading.Tasks.TaskCanceledException)
            { }
            catch(Exception exc)
            {
                if(Debugger.IsAttached)
                    Debug.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Starts the service when the last poll reported it stopped (-1) and stops it when it
        /// reported running (1). The button is disabled at once and stays disabled until a later
        /// poll calls UstawStatusPrzycisku. Start and Stop return without waiting, so the poll
        /// first sees a pending state (0) and then the final one.
        /// </summary>
        private void GdyKontrolerPrzyciskClick(object sender, EventArgs e)
        {
            try
            {
                // The assignment sets Enabled to whether Tag holds an int and tests the same
                // value; before the first poll Tag is null, so a click only disables the button.
                if(_kontrolerPrzycisk.Enabled = (_kontrolerPrzycisk.Tag is int))
                {
                    int status = (int)_kontrolerPrzycisk.Tag;
                    if(status == -1)
                    {
                        _kontrolerPrzycisk.Enabled = false;
                        _kontrolerSerwisu.Start();
                    }
                    else if(status == 1)
                    {
                        _kontrolerPrzycisk.Enabled = false;
                        _kontrolerSerwisu.Stop();
                    }
                }
            }
            catch(Exception exc)
            {
                // A failed Start or Stop is reported in a warning dialog instead of being passed
                // to Bledy.
                OknoDialogowe.Wyswietl(this, exc.Message, "Nie można wykonać:", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Must run on the window's thread; the pool thread reaches it only through
        /// _zawiadowca.Invoke. Tag keeps the status for the click handler. For -3 and -2 the
        /// controller is disabled and the local start/stop controls are enabled. For -1 the
        /// controller shows the Start image and is enabled, with local controls enabled. For 1 it
        /// shows Stop and is enabled, while the local start/stop controls are disabled. Any other
        /// value, such as 0 for a pending state, disables all of them. Example: the service is
        /// stopped and no local host runs, so the poll passes -1 and every control is enabled.
        /// </summary>
        private void UstawStatusPrzycisku(int pStatus)
        {
            if(pStatus == -3)
            {
                _kontrolerPrzycisk.Tag = pStatus;
                _kontrolerPrzycisk.Image = null;
                _kontrolerPrzycisk.Enabled = false;
                _uruchomEMK.Enabled = true;
                _uruchomWszystkiePrzycisk.Enabled = true;
                _zatrzymajEMK.Enabled = true;
                _zatrzymajWszystkiePrzycisk.Enabled = true;
            }
            else if(pStatus == -2)
            {
                _kontrolerPrzycisk.Tag = pStatus;
                _kontrolerPrzycisk.Image = null;
                _kontrolerPrzycisk.Enabled = false;
                _uruchomEMK.Enabled = true;
                _uruchomWszystkiePrzycisk.Enabled = true;
                _zatrzymajEMK.Enabled = true;
                _zatrzymajWszystkiePrzycisk.Enabled = true;
            }
            else if(pStatus == -1)
            {
                _kontrolerPrzycisk.Tag = pStatus;
                _kontrolerPrzycisk.Image = Resources.Start;
                _kontrolerPrzycisk.Enabled = true;
                _uruchomEMK.Enabled = true;
                _uruchomWszystkiePrzycisk.Enabled = true;
                _zatrzymajEMK.Enabled = true;
                _zatrzymajWszystkiePrzycisk.Enabled = true;
            }
            else if(pStatus == 1)
            {
                _kontrolerPrzycisk.Tag = pStatus;
                _kontrolerPrzycisk.Image = Resources.Stop;
                _kontrolerPrzycisk.Enabled = true;
                _uruchomEMK.Enabled = false;
                _uruchomWszystkiePrzycisk.Enabled = false;
                _zatrzymajEMK.Enabled = false;
                _zatrzymajWszystkiePrzycisk.Enabled = false;
            }
            else
            {
                _kontrolerPrzycisk.Tag = pStatus;
                _kontrolerPrzycisk.Image = null;
                _kontrolerPrzycisk.Enabled = false;
                _uruchomEMK.Enabled = false;
                _uruchomWszystkiePrzycisk.Enabled = false;
                _zatrzymajEMK.Enabled = false;
                _zatrzymajWszystkiePrzycisk.Enabled = false;
            }
        }

        /// <summary>
        /// Opens the dialog on a default entry, passing the collection too. On OK it appends the
        /// result, writes the whole collection to the file and resets the bindings; on Cancel
        /// nothing changes.
        /// </summary>
        private void Dodaj()
        {
            try
            {
                ParametryUslugi nowyEl = ParametryUslugi.Domyslne;

                using(OParametryUslugi okno = new OParametryUslugi(nowyEl, _kolekcja))
                {
                    okno.ShowIcon = false;
                    okno.ShowInTaskbar = false;
                    okno.StartPosition = FormStartPosition.CenterParent;

                    if(okno.ShowDialog(this) == DialogResult.OK)
                    {
                        _kolekcja.Add(okno.ParametryUslugi);
                        _kolekcja.Zapisz(Aplikacja.PlikZapisuParametrowUslugi);

                        _zrodlo.ResetBindings(true);
                    }
                }
            }
            catch(Exception exc)
            {
                // Exception.Data.Add throws on a duplicate key, so a new Guid keeps this message
                // from clashing with entries added deeper in the stack.
                exc.Data.Add(Guid.NewGuid(), "Nie można dodać usługi");
                Bledy.Obsluz(exc);
            }
            finally
            {
                // Runs whether the action succeeded, failed or was cancelled, returning focus to
                // the grid and refreshing the edit and delete controls.
                _lista.Focus();
                SterujUI();
            }
        }

        /// <summary>
        /// The dialog edits a clone, so cancelling leaves the bound entry untouched. On OK the
        /// entry at the grid row's index in _kolekcja is replaced with the dialog's result and
        /// saved.
        /// </summary>
        private void Edytuj()
        {
            if(!_czyZainicjowano) return;

            try
            {
                if(_lista.SelectedRows.Count == 1)
                {
                    int indeks = _lista.SelectedRows[0].Index;
                    ParametryUslugi wybranyEl = _lista.Rows[indeks].DataBoundItem as ParametryUslugi;

                    if(wybranyEl != null)
                    {
                        using(OParametryUslugi okno = new OParametryUslugi(wybranyEl.Klonuj(), _kolekcja, indeks))
                        {
                            okno.ShowIcon = false;
                            okno.ShowInTaskbar = false;
                            okno.StartPosition = FormStartPosition.CenterParent;

                            if(okno.ShowDialog(this) == DialogResult.OK)
                            {
                                _kolekcja[indeks] = okno.ParametryUslugi;
                                _kolekcja.Zapisz(Aplikacja.PlikZapisuParametrowUslugi);

                                _zrodlo.ResetBindings(true);
                            }
                        }
                    }
                }
            }
            catch(Exception exc)
            {
                exc.Data.Add(Guid.NewGuid(), "Nie można edytować usługi");
                Bledy.Obsluz(exc);
            }
            finally
            {
                _lista.Focus();
                SterujUI();
            }
        }
        /// <summary>
        /// For the single selected entry, asks for a day and options, then runs the import step
        /// and/or the acceptance step. Each step uses its own PrzetwarzanieKartAllalix built from
        /// the entry's connection string. The steps run in that order, and the second starts only
        /// after the first finishes. Their messages are gathered into one list and shown; if
        /// neither option is chosen, an empty list is shown.
        /// </summary>
        private async void PrzetwarzajDzien()
        {
            if (!_czyZainicjowano) return;

            try
            {
                if (_lista.SelectedRows.Count == 1)
                {
                    int indeks = _lista.SelectedRows[0].Index;
                    object el = _lista.Rows[indeks].DataBoundItem;

                    if (el is ParametryUslugi usluga)
                    {
                        using (OParametryAutomatu okno = new OParametryAutomatu())
                        {
                            okno.ShowIcon = false;
                            okno.ShowInTaskbar = false;
                            okno.StartPosition = FormStartPosition.CenterParent;

                            if (okno.ShowDialog(this) == DialogResult.OK)
                            {
                                Komunikaty komunikaty = new Komunikaty();
                                if (okno.CzyPobieranie)
                                {
                                    PrzetwarzanieKartAllalix przetwarzanie = new PrzetwarzanieKartAllalix(usluga.StringPolaczeniaKomax);
                                    // An exception from either awaited step is caught below, and
                                    // the finally block runs only after all awaited work has
                                    // completed.
                                    komunikaty.Dodaj(await przetwarzanie.ImportujOdbiciaDormaKabaAsync(okno.Dzien , false, true, okno.CzyRekursywnie, okno.Nrewidy, this));
                                }
                                if (okno.CzyAkceptacja)
                                {
                                    PrzetwarzanieKartAllalix przetwarzanie = new PrzetwarzanieKartAllalix(usluga.StringPolaczeniaKomax);
                                    komunikaty.Dodaj(await przetwarzanie.AutomatycznieAkceptujOdbiciaAsync(okno.Dzien,usluga, false, true, okno.Nrewidy, this));
                                }

                                OKomunikaty.Pokaz(komunikaty, "Komunikaty przetwarzania dnia", this);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                exc.Data.Add(Guid.NewGuid(), "Nie można przetwarzać dnia");
                Bledy.Obsluz(exc);
            }
            finally
            {
                _lista.Focus();
                SterujUI();
            }
        }
        #endregion

        #region Procedury obsługi zdarzeń

        #region Zdarzenia własne

        /// <summary>
        /// Restores a minimized window from the tray; OnSizeChanged then hides the tray icon and
        /// brings back the taskbar button.
        /// </summary>
        private void GdyIkonaNotyfikacjiDoubleClick(object sender, EventArgs e)
        {
            if(!_czyZainicjowano) return;
            if(WindowState == FormWindowState.Minimized) WindowState = FormWindowState.Normal;
            Activate();
        }

        /// <summary>
        /// A Ctrl+click on the address link cell opens the entry's Adres with the shell, while a
        /// plain click does nothing. Any failure shows a generic warning.
        /// </summary>
        private void GdyListaCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if(e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {
                DataGridViewLinkColumn kolumna = _lista.Columns[e.ColumnIndex] as DataGridViewLinkColumn;
                DataGridViewRow wiersz = _lista.Rows[e.RowIndex];

                if(kolumna != null && wiersz != null)
                {
                    ParametryUslugi param = wiersz.DataBoundItem as ParametryUslugi;

                    if(param != null && ModifierKeys == Keys.Control)
                    {
                        try
                        {
                            Process.Start(param.Adres);
                        }
                        catch
                        {
                            OknoDialogowe.Wyswietl(this, "Nie można otworzyć przeglądarki", "Uwaga:", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A right-click selects the row under the cursor before the context menu opens, because
        /// the menu handlers and SterujUI act on SelectedRows.
        /// </summary>
        private void GdyListaCellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if(e.RowIndex >= 0) // nie kliknięto nagłówka kolumny
                if(e.Button == MouseButtons.Right)
                {
                    _lista.ClearSelection();
                    _lista.Rows[e.RowIndex].Selected = true;
                }
        }

        /// <summary>
        /// Starts the host only for the selected entry, matched by its Gid in Uruchom.
        /// </summary>
        private void GdyUruchomEMKClick(object sender, EventArgs e)
        {
            if(!_czyZainicjowano) return;

            if(_lista.SelectedRows.Count == 1)
            {
                ParametryUslugi param = _lista.SelectedRows[0].DataBoundItem as ParametryUslugi;

                if(param != null)
                    Uruchom(param.Gid);
            }
        }

        /// <summary>
        /// Starts hosts for every row, since the parameterless Uruchom passes Guid.Empty.
        /// </summary>
        private void GdyUruchomWszystkiePrzyciskClick(object sender, EventArgs e)
        {
            if(!_czyZainicjowano) return;
            Uruchom();
        }

        /// <summary>
        /// Stops the host of the selected entry only, matched by Gid.
        /// </summary>
        private void GdyZatrzymajEMKClick(object sender, EventArgs e)
        {
            if(!_czyZainicjowano) return;

            if(_lista.SelectedRows.Count == 1)
            {
                ParametryUslugi param = _lista.SelectedRows[0].DataBoundItem as ParametryUslugi;

                if(param != null)
                    Zatrzymaj(param.Gid);
            }
        }

        private void GdyZatrzymajWszystkiePrzyciskClick(object sender, EventArgs e)
        {
            if(!_czyZainicjowano) return;
            Zatrzymaj();
        }

        #endregion

        #region Zdarzenia okna

        /// <summary>
        ///     Zdarzenie sygnalizuje chęć zamknięcia okna
        ///     przez system lub użytkownika
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // When any entry has a running host, the user must confirm, and No is the default
            // button. Answering No cancels the close and keeps polling alive, while Yes stops all
            // hosts first. After a failed OnLoad the check is skipped and the window simply
            // closes.
            if(_czyZainicjowano)
            {
                bool czyUruchomiono = false;

                foreach(ParametryUslugi usluga in _kolekcja)
                    if(usluga.Host != null)
                        czyUruchomiono = true;

                if(czyUruchomiono)
                {
                    if(OknoDialogowe.Wyswietl(this, "Niektóre z usług Allalix RCP są aktualnie uruchomione. Jeśli zamkniesz to okno, wszystkie usługi zostaną zatrzymane." +
                        "\r\n\r\nCzy na pewno chcesz zamknąć to okno?", "Odpowiedz na pytanie:", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    {
                        e.Cancel = true;
                        return;
                    }
                    else
                        Zatrzymaj();
                }
            }

            // Ends the polling loop; this runs only when the close goes ahead.
            _cts.Cancel();
            base.OnClosing(e);
        }

        /// <summary>
        ///     Zdarzenie sygnalizuje załadowanie okna
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                Icon = Resources.Horyzont;
                ShowInTaskbar = true;
                StartPosition = FormStartPosition.CenterScreen;
                _ikonaNotyfikacji.Icon = Resources.Horyzont;

                // This must come before the BindingSource is created, so that _zrodlo wraps the
                // same collection object that Dodaj, Edytuj and Usun change and save.
                _kolekcja = KolekcjaParametrowUslugi.Zaladuj(Aplikacja.PlikZapisuParametrowUslugi);
                _zrodlo = new BindingSource(_kolekcja, null);

                _lista.AllowUserToOrderColumns = false;
                _lista.AllowUserToResizeRows = false;
                // This must be set before DataSource is assigned; otherwise binding would generate
                // columns for every property, in addition to the three added below.
                _lista.AutoGenerateColumns = false;
                _lista.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                _lista.ContextMenuStrip = _menuKontekstowe;
                _lista.DataSource = _zrodlo;
                // The grid is read-only; entries change only through the dialogs.
                _lista.EditMode = DataGridViewEditMode.EditProgrammatically;
                _lista.MultiSelect = false;
                _lista.ReadOnly = true;
                _lista.RowHeadersVisible = false;
                _lista.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

                // Kolumna nazwy usługi:

                DataGridViewTextBoxColumn usluga = new DataGridViewTextBoxColumn();
                usluga.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                // DataPropertyName must match a property name of ParametryUslugi; a mismatch
                // leaves the column empty without an error.
                usluga.DataPropertyName = "Nazwa";
                usluga.HeaderText = "Nazwa";
                _lista.Columns.Add(usluga);

                // Kolumna z linkiem na przeglądarkę usługi:

                DataGridViewLinkColumn adres = new DataGridViewLinkColumn();
                adres.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                adres.DataPropertyName = "Adres";
                adres.HeaderText = "Adres nasłuchu";
                _lista.Columns.Add(adres);
                adres.LinkBehavior = LinkBehavior.NeverUnderline;

                // Kolumna ze statusem uruchomienia usługi:

                DataGridViewTextBoxColumn status = new DataGridViewTextBoxColumn();
                status.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                // Shows each entry's Status; Uruchom and Zatrzymaj invalidate the rows they touch
                // so that this cell repaints.
                status.DataPropertyName = "Status";
                status.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                status.HeaderText = "Status";
                status.Width = 150;
                _lista.Columns.Add(status);

                // Handlers are attached only after the grid is bound and configured; the buttons,
                // menu items and double-click share the same Dodaj, Edytuj and Usun methods.
                _dodajPrzycisk.Click += (s, a) => Dodaj();
                _dodajEMK.Click += (s, a) => Dodaj();
                _edytujPrzycisk.Click += (s, a) => Edytuj();
                _edytujEMK.Click += (s, a) => Edytuj();
                _ikonaNotyfikacji.DoubleClick += GdyIkonaNotyfikacjiDoubleClick;
                _kontrolerPrzycisk.Click += GdyKontrolerPrzyciskClick;
                _lista.CellContentClick += GdyListaCellContentClick;
                _lista.CellDoubleClick += (s, a) => Edytuj();
                _lista.CellMouseDown += GdyListaCellMouseDown;
                _lista.SelectionChanged += (s, a) => SterujUI();
                _menuKontekstowe.Opening += (s, a) => SterujUI();
                _uruchomEMK.Click += GdyUruchomEMKClick;
                _uruchomWszystkiePrzycisk.Click += GdyUruchomWszystkiePrzyciskClick;
                _usunPrzycisk.Click += (s, a) => Usun();
                _usunEMK.Click += (s, a) => Usun();
                _zatrzymajEMK.Click += GdyZatrzymajEMKClick;
                _zatrzymajWszystkiePrzycisk.Click += GdyZatrzymajWszystkiePrzyciskClick;

                Text += " (" + Application.ProductVersion + ")";

                _przetwarzajDzienEMK.Click += (s, a) => PrzetwarzajDzien();


                // Set before SterujUI, which returns early while the flag is false.
                _czyZainicjowano = true;
                SterujUI();

                // Rozpocznij nasłuchiwanie serwisu:

                _zawiadowca = Dispatcher.CurrentDispatcher;
                UruchomPetleSterowaniaPrzyciskiemKontrolera();
            }
            catch(Exception exc)
            {
                // Clearing the flag makes OnClosing skip the running-host check when Close is
                // called just below.
                _czyZainicjowano = false;
                exc.Data.Add(Guid.NewGuid(), "Nie można zainicjować okna: '" + Text + "'");
                Bledy.Obsluz(exc);
                Close();
            }
        }

        /// <summary>
        ///     Zdarzenie sygnalizuje zmianę rozmiaru okna
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            // Minimizing moves the window to the tray by hiding the taskbar button, showing the
            // icon and raising its balloon tip with a 1000 ms timeout. Any other state reverses
            // this.
            base.OnSizeChanged(e);
            if(!_czyZainicjowano) return;

            if(WindowState == FormWindowState.Minimized)
            {
                ShowInTaskbar = false;
                _ikonaNotyfikacji.Visible = true;
                _ikonaNotyfikacji.ShowBalloonTip(1000);
            }
            else
            {
                _ikonaNotyfikacji.Visible = false;
                ShowInTaskbar = true;
            }
        }

        #endregion

        #endregion

        #region Metody pomocnicze

        /// <summary>
        /// Add stays enabled in every case. Edit and delete are enabled only when exactly one row
        /// is selected, it is bound to a ParametryUslugi, and that entry has no running host. Start
        /// and stop controls are left to UstawStatusPrzycisku.
        /// </summary>
        private void SterujUI()
        {
            if(!_czyZainicjowano) return;

            if(_lista.SelectedRows.Count == 1)
            {
                ParametryUslugi wybranyEl = _lista.SelectedRows[0].DataBoundItem as ParametryUslugi;

                if(wybranyEl != null)
                {
                    _dodajEMK.Enabled = true;
                    _dodajPrzycisk.Enabled = true;
                    _edytujEMK.Enabled = wybranyEl.Host == null;
                    _edytujPrzycisk.Enabled = wybranyEl.Host == null;
                    _usunEMK.Enabled = wybranyEl.Host == null;
                    _usunPrzycisk.Enabled = wybranyEl.Host == null;
                }
                else
                {
                    _dodajEMK.Enabled = true;
                    _dodajPrzycisk.Enabled = true;
                    _edytujEMK.Enabled = false;
                    _edytujPrzycisk.Enabled = false;
                    _usunEMK.Enabled = false;
                    _usunPrzycisk.Enabled = false;
                }
            }
            else
            {
                _dodajEMK.Enabled = true;
                _dodajPrzycisk.Enabled = true;
                _edytujEMK.Enabled = false;
                _edytujPrzycisk.Enabled = false;
                _usunEMK.Enabled = false;
                _usunPrzycisk.Enabled = false;
            }
        }

        /// <summary>
        /// After confirmation, with No as the default answer, the row is removed through the
        /// BindingSource, which removes it from _kolekcja; then the collection is saved.
        /// </summary>
        private void Usun()
        {
            if(!_czyZainicjowano) return;

            try
            {
                if(_lista.SelectedRows.Count == 1)
                {
                    if(OknoDialogowe.Wyswietl(this, "Czy na pewno chcesz usunąć usługę?", "Odpowiedz na pytanie:", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        // Removing through _zrodlo rather than _kolekcja lets the binding source
                        // raise its list-changed notification for the grid.
                        _zrodlo.RemoveAt(_lista.SelectedRows[0].Index);
                        _kolekcja.Zapisz(Aplikacja.PlikZapisuParametrowUslugi);

                        _zrodlo.ResetBindings(true);
                    }
                }
            }
            catch(Exception exc)
            {
                exc.Data.Add(Guid.NewGuid(), "Nie można usunąć usługi");
                Bledy.Obsluz(exc);
            }
            finally
            {
                _lista.Focus();
                SterujUI();
            }
        }

        private void Uruchom()
        {
            Uruchom(Guid.Empty);
        }

        /// <summary>
        /// Guid.Empty selects every row; any other value selects only the entry with that Gid. The
        /// info box is cleared first, and then the title of each message from UruchomHost is
        /// appended on its own line. An exception from one entry stops the loop for the remaining
        /// rows.
        /// </summary>
        private void Uruchom(Guid pGid)
        {
            if(!_czyZainicjowano) return;

            try
            {
                _info.Clear();

                foreach(DataGridViewRow wiersz in _lista.Rows)
                {
                    ParametryUslugi usluga = wiersz.DataBoundItem as ParametryUslugi;

                    if(usluga != null &&
                        (pGid == Guid.Empty || usluga.Gid == pGid))
                    {
                        Komunikaty komunikaty = usluga.UruchomHost();

                        foreach(Komunikat komunikat in komunikaty)
                            _info.Text += komunikat.Tytul + "\r\n";

                        // The host state changed outside the binding source, so the row is
                        // repainted explicitly to refresh its Status cell.
                        _lista.InvalidateRow(wiersz.Index);
                    }
                }
            }
            catch(Exception exc)
            {
                exc.Data.Add(Guid.NewGuid(), "Nie można uruchomić usług");
                Bledy.Obsluz(exc);
            }
            finally
            {
                SterujUI();
            }
        }

        private void Zatrzymaj()
        {
            Zatrzymaj(Guid.Empty);
        }

        /// <summary>
        /// The mirror of Uruchom: Guid.Empty stops every host, as OnClosing needs, and otherwise
        /// only the entry with the given Gid is stopped.
        /// </summary>
        private void Zatrzymaj(Guid pGid)
        {
            if(!_czyZainicjowano) return;

            try
            {
                _info.Clear();

                foreach(DataGridViewRow wiersz in _lista.Rows)
                {
                    ParametryUslugi usluga = wiersz.DataBoundItem as ParametryUslugi;

                    if(usluga != null &&
                        (pGid == Guid.Empty || usluga.Gid == pGid))
                    {
                        Komunikaty komunikaty = usluga.ZatrzymajHost();

                        foreach(Komunikat komunikat in komunikaty)
                            _info.Text += komunikat.Tytul + "\r\n";

                        _lista.InvalidateRow(wiersz.Index);
                    }
                }
            }
            catch(Exception exc)
            {
                exc.Data.Add(Guid.NewGuid(), "Nie można zatrzymać usług");
                Bledy.Obsluz(exc);
            }
            finally
            {
                SterujUI();
            }
        }

        #endregion

        #region Metody generowane
        /// <summary>
        /// Disposing the container also disposes the tray icon and context menu, which were created
        /// with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Lays out the controls. Docked controls are arranged from the last one added, so the
        /// bottom table, the info box and the splitter take their places first and the grid, added
        /// first with Fill, gets the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._ikonaNotyfikacji = new System.Windows.Forms.NotifyIcon(this.components);
            this._menuKontekstowe = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._dodajEMK = new System.Windows.Forms.ToolStripMenuItem();
            this._edytujEMK = new System.Windows.Forms.ToolStripMenuItem();
            this._usunEMK = new System.Windows.Forms.ToolStripMenuItem();
            this._separator0 = new System.Windows.Forms.ToolStripSeparator();
            this._uruchomEMK = new System.Windows.Forms.ToolStripMenuItem();
            this._zatrzymajEMK = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._przetwarzajDzienEMK = new System.Windows.Forms.ToolStripMenuItem();
            this._info = new System.Windows.Forms.TextBox();
            this._rozdzielacz = new System.Windows.Forms.Splitter();
            this._lista = new System.Windows.Forms.DataGridView();
            this._kontrolerSerwisu = new System.ServiceProcess.ServiceController();
            this._dolnaTabela = new SolvoRo.WindowsForms.Fundament.Kontrolki.Tabela();
            this._uruchomWszystkiePrzycisk = new System.Windows.Forms.Button();
            this._kontrolerPrzycisk = new System.Windows.Forms.Button();
            this._edycjaTabela = new System.Windows.Forms.TableLayoutPanel();
            this._dodajPrzycisk = new System.Windows.Forms.Button();
            this._edytujPrzycisk = new System.Windows.Forms.Button();
            this._usunPrzycisk = new System.Windows.Forms.Button();
            this._zatrzymajWszystkiePrzycisk = new System.Windows.Forms.Button();
            this._menuKontekstowe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._lista)).BeginInit();
            this._dolnaTabela.SuspendLayout();
            this._edycjaTabela.SuspendLayout();
            this.SuspendLayout();
            // 
            // _ikonaNotyfikacji
            // 
            this._ikonaNotyfikacji.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this._ikonaNotyfikacji.BalloonTipText = "Kliknij dwókrotnie tą ikonę aby otworzyć okno aplikacji";
            this._ikonaNotyfikacji.BalloonTipTitle = "Allalix RCP";
            this._ikonaNotyfikacji.Text = "Allalix RCP";
            // 
            // _menuKontekstowe
            // 
            this._menuKontekstowe.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._dodajEMK,
            this._edytujEMK,
            this._usunEMK,
            this._separator0,
            this._uruchomEMK,
            this._zatrzymajEMK,
            this.toolStripSeparator1,
            this._przetwarzajDzienEMK});
            this._menuKontekstowe.Name = "_menuKontekstowe";
            this._menuKontekstowe.Size = new System.Drawing.Size(202, 148);
            // 
            // _dodajEMK
            // 
            this._dodajEMK.Name = "_dodajEMK";
            this._dodajEMK.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this._dodajEMK.Size = new System.Drawing.Size(201, 22);
            this._dodajEMK.Text = "Dodaj";
            // 
            // _edytujEMK
            // 
            this._edytujEMK.Name = "_edytujEMK";
            this._edytujEMK.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this._edytujEMK.Size = new System.Drawing.Size(201, 22);
            this._edytujEMK.Text = "Edytuj";
            // 
            // _usunEMK
            // 
            this._usunEMK.Name = "_usunEMK";
            this._usunEMK.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
            this._usunEMK.Size = new System.Drawing.Size(201, 22);
            this._usunEMK.Text = "Usuń";
            // 
            // _separator0
            // 
            this._separator0.Name = "_separator0";
            this._separator0.Size = new System.Drawing.Size(198, 6);
            // 
            // _uruchomEMK
            // 
            this._uruchomEMK.Name = "_uruchomEMK";
            this._uruchomEMK.Size = new System.Drawing.Size(201, 22);
            this._uruchomEMK.Text = "Uruchom";
            // 
            // _zatrzymajEMK
            // 
            this._zatrzymajEMK.Name = "_zatrzymajEMK";
            this._zatrzymajEMK.Size = new System.Drawing.Size(201, 22);
            this._zatrzymajEMK.Text = "Zatrzymaj";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(198, 6);
            // 
            // _przetwarzajDzienEMK
            // 
            this._przetwarzajDzienEMK.Name = "_przetwarzajDzienEMK";
            this._przetwarzajDzienEMK.Size = new System.Drawing.Size(201, 22);
            this._przetwarzajDzienEMK.Text = "Przetwarzaj odbicia dnia";
            // 
            // _info
            // 
            this._info.AcceptsReturn = true;
            this._info.AcceptsTab = true;
            this._info.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._info.Location = new System.Drawing.Point(0, 297);
            this._info.Multiline = true;
            this._info.Name = "_info";
            this._info.ReadOnly = true;
            this._info.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._info.Size = new System.Drawing.Size(684, 72);
            this._info.TabIndex = 6;
            this._info.TabStop = false;
            // 
            // _rozdzielacz
            // 
            this._rozdzielacz.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._rozdzielacz.Location = new System.Drawing.Point(0, 294);
            this._rozdzielacz.Name = "_rozdzielacz";
            this._rozdzielacz.Size = new System.Drawing.Size(684, 3);
            this._rozdzielacz.TabIndex = 7;
            this._rozdzielacz.TabStop = false;
            // 
            // _lista
            // 
            this._lista.AllowUserToAddRows = false;
            this._lista.AllowUserToDeleteRows = false;
            this._lista.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._lista.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lista.Location = new System.Drawing.Point(0, 0);
            this._lista.Name = "_lista";
            this._lista.ReadOnly = true;
            this._lista.Size = new System.Drawing.Size(684, 294);
            this._lista.TabIndex = 8;
            // 
            // _kontrolerSerwisu
            // 
            this._kontrolerSerwisu.ServiceName = "Allalix_RCP";
            // 
            // _dolnaTabela
            // 
            this._dolnaTabela.AutoSize = true;
            this._dolnaTabela.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._dolnaTabela.ColumnCount = 3;
            this._dolnaTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._dolnaTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._dolnaTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._dolnaTabela.Controls.Add(this._uruchomWszystkiePrzycisk, 0, 1);
            this._dolnaTabela.Controls.Add(this._kontrolerPrzycisk, 0, 0);
            this._dolnaTabela.Controls.Add(this._edycjaTabela, 2, 1);
            this._dolnaTabela.Controls.Add(this._zatrzymajWszystkiePrzycisk, 1, 1);
            this._dolnaTabela.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._dolnaTabela.Location = new System.Drawing.Point(0, 369);
            this._dolnaTabela.Name = "_dolnaTabela";
            this._dolnaTabela.RowCount = 2;
            this._dolnaTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._dolnaTabela.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._dolnaTabela.Size = new System.Drawing.Size(684, 92);
            this._dolnaTabela.TabIndex = 4;
            // 
            // _uruchomWszystkiePrzycisk
            // 
            this._uruchomWszystkiePrzycisk.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._uruchomWszystkiePrzycisk.Location = new System.Drawing.Point(3, 49);
            this._uruchomWszystkiePrzycisk.Name = "_uruchomWszystkiePrzycisk";
            this._uruchomWszystkiePrzycisk.Size = new System.Drawing.Size(120, 40);
            this._uruchomWszystkiePrzycisk.TabIndex = 1;
            this._uruchomWszystkiePrzycisk.Text = "Uruchom wszystkie (interaktywnie)";
            this._uruchomWszystkiePrzycisk.UseVisualStyleBackColor = true;
            // 
            // _kontrolerPrzycisk
            // 
            this._kontrolerPrzycisk.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._kontrolerPrzycisk.Location = new System.Drawing.Point(3, 3);
            this._kontrolerPrzycisk.Name = "_kontrolerPrzycisk";
            this._kontrolerPrzycisk.Size = new System.Drawing.Size(120, 40);
            this._kontrolerPrzycisk.TabIndex = 3;
            this._kontrolerPrzycisk.Text = "Serwis Windows";
            this._kontrolerPrzycisk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._kontrolerPrzycisk.UseVisualStyleBackColor = true;
            // 
            // _edycjaTabela
            // 
            this._edycjaTabela.AutoSize = true;
            this._edycjaTabela.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._edycjaTabela.ColumnCount = 3;
            this._edycjaTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._edycjaTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._edycjaTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._edycjaTabela.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._edycjaTabela.Controls.Add(this._dodajPrzycisk, 2, 0);
            this._edycjaTabela.Controls.Add(this._edytujPrzycisk, 1, 0);
            this._edycjaTabela.Controls.Add(this._usunPrzycisk, 0, 0);
            this._edycjaTabela.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._edycjaTabela.Location = new System.Drawing.Point(438, 60);
            this._edycjaTabela.Name = "_edycjaTabela";
            this._edycjaTabela.RowCount = 1;
            this._edycjaTabela.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._edycjaTabela.Size = new System.Drawing.Size(243, 29);
            this._edycjaTabela.TabIndex = 0;
            // 
            // _dodajPrzycisk
            // 
            this._dodajPrzycisk.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._dodajPrzycisk.Location = new System.Drawing.Point(165, 3);
            this._dodajPrzycisk.Name = "_dodajPrzycisk";
            this._dodajPrzycisk.Size = new System.Drawing.Size(75, 23);
            this._dodajPrzycisk.TabIndex = 0;
            this._dodajPrzycisk.Text = "Dodaj";
            this._dodajPrzycisk.UseVisualStyleBackColor = true;
            // 
            // _edytujPrzycisk
            // 
            this._edytujPrzycisk.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._edytujPrzycisk.Location = new System.Drawing.Point(84, 3);
            this._edytujPrzycisk.Name = "_edytujPrzycisk";
            this._edytujPrzycisk.Size = new System.Drawing.Size(75, 23);
            this._edytujPrzycisk.TabIndex = 1;
            this._edytujPrzycisk.Text = "Edytuj";
            this._edytujPrzycisk.UseVisualStyleBackColor = true;
            // 
            // _usunPrzycisk
            // 
            this._usunPrzycisk.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._usunPrzycisk.Location = new System.Drawing.Point(3, 3);
            this._usunPrzycisk.Name = "_usunPrzycisk";
            this._usunPrzycisk.Size = new System.Drawing.Size(75, 23);
            this._usunPrzycisk.TabIndex = 2;
            this._usunPrzycisk.Text = "Usun";
            this._usunPrzycisk.UseVisualStyleBackColor = true;
            // 
            // _zatrzymajWszystkiePrzycisk
            // 
            this._zatrzymajWszystkiePrzycisk.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._zatrzymajWszystkiePrzycisk.Location = new System.Drawing.Point(129, 49);
            this._zatrzymajWszystkiePrzycisk.Name = "_zatrzymajWszystkiePrzycisk";
            this._zatrzymajWszystkiePrzycisk.Size = new System.Drawing.Size(120, 40);
            this._zatrzymajWszystkiePrzycisk.TabIndex = 2;
            this._zatrzymajWszystkiePrzycisk.Text = "Zatrzymaj wszystkie (interaktywnie)";
            this._zatrzymajWszystkiePrzycisk.UseVisualStyleBackColor = true;
            // 
            // OKolekcjaParametrowUslugi
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 461);
            this.Controls.Add(this._lista);
            this.Controls.Add(this._rozdzielacz);
            this.Controls.Add(this._info);
            this.Controls.Add(this._dolnaTabela);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OKolekcjaParametrowUslugi";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Usługi Allalix RCP";
            this._menuKontekstowe.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._lista)).EndInit();
            this._dolnaTabela.ResumeLayout(false);
            this._dolnaTabela.PerformLayout();
            this._edycjaTabela.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
