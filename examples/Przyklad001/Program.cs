using System;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using SolvoRo.WCF.Serwis;
using SolvoRo.WindowsForms.Fundament;
using SolvoRo.WindowsForms.Fundament.Kontrolki;
using SolvoRo.WindowsForms.Fundament.Raportowanie;
using SolvoRo.WindowsForms.Fundament.Serwis;

namespace SolvoRo.Przyklad001
{
    /// <summary>
    /// Opens 001's date/time fields, message list, connection-string dialog and report window on
    /// sample values, prints what each shows and closes it after a moment; then logs in through
    /// SerwisClient. Arguments: endpoint address, card.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Użycie: Przyklad001.exe <adres usługi, np. http://localhost:8794/AllalixRCP/> <karta>");
                return 2;
            }

            // Date, time (a valid and an invalid entry), date-and-time with a lower bound, message list.
            var data = new PoleDaty();
            var czas = new PoleCzasu();
            var zlyCzas = new PoleCzasu();
            var dataICzas = new PoleDatyICzasu { MinimalnaData = new DateTime(2024, 1, 1), Width = 220 };
            var lista = new ListaKomunikatow { Width = 360, Height = 80 };
            lista.Dodaj(new Komunikaty { new Komunikat(RodzajeKomunikatu.Informacja, "Start usługi"), new Komunikat(RodzajeKomunikatu.Blad, "Nie można połączyć", "SqlException…") });
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.AddRange(new Control[] { data, czas, zlyCzas, dataICzas, lista });
            var pola = new Form { Text = "Przykład 001: pola", Width = 400, Height = 330 };
            pola.Controls.Add(panel);
            Pokaz(pola, () =>
            {
                // Each box typed into as a user would; moving to the list validates it (Mono lacks ContainerControl.Validate).
                void Wpisz(Control pPole, string pTekst) { pPole.Select(); pPole.Text = pTekst; lista.Select(); }
                Wpisz(data, "20240315");
                Wpisz(czas, "8:30");
                Wpisz(zlyCzas, "25:70");
                // PoleDatyICzasu's two boxes sit in its inner table.
                Wpisz(dataICzas.Controls[0].Controls.OfType<PoleDaty>().First(), "2023-12-31");
                Wpisz(dataICzas.Controls[0].Controls.OfType<PoleCzasu>().First(), "14:30");
                Console.WriteLine($"PoleDaty \"20240315\": Text=\"{data.Text}\" Wartosc={data.Wartosc:yyyy-MM-dd HH:mm}");
                Console.WriteLine($"PoleCzasu \"8:30\": Text=\"{czas.Text}\" Wartosc={czas.Wartosc}");
                Console.WriteLine($"PoleCzasu \"25:70\" (błędny czas): Text=\"{zlyCzas.Text}\" Wartosc={(zlyCzas.Wartosc?.ToString() ?? "null")}");
                Console.WriteLine($"PoleDatyICzasu \"2023-12-31\" \"14:30\", MinimalnaData 2024-01-01: Wartosc={dataICzas.Wartosc:yyyy-MM-dd HH:mm}");
                foreach (DataGridViewRow wiersz in lista.Rows)
                    Console.WriteLine($"ListaKomunikatow: [{(wiersz.Cells[0].Value == null ? "bez ikony" : "ikona")}] {wiersz.Cells[1].Value}");
            });

            // Connection-string dialog: shown on a sample string, closed with its Accept button (Zapisz).
            var okno = new OStringPolaczenia("Data Source=127.0.0.1,14330;Initial Catalog=Komax;User ID=solvo;Password=solvo");
            Pokaz(okno, () => Console.WriteLine($"OStringPolaczenia \"{okno.Text}\": {okno.StringPolaczenia}"),
                () => ((IButtonControl)okno.AcceptButton).PerformClick());
            Console.WriteLine($"OStringPolaczenia zamknięte przyciskiem Zapisz: DialogResult={okno.DialogResult}, Initial Catalog={okno.Budowniczy.InitialCatalog}");

            // Report window with the ReportViewer stand-in (renders nothing).
            var raport = new OPrzegladarkaRaportow();
            Pokaz(raport, () => Console.WriteLine($"OPrzegladarkaRaportow \"{raport.Text}\": WindowState={raport.WindowState}, Przegladarka={raport.Przegladarka.GetType().FullName}"));

            // Login through the WCF client.
            try
            {
                using (var klient = new SerwisClient(new BasicHttpBinding { MaxReceivedMessageSize = 10_000_000 }, new EndpointAddress(args[0])))
                {
                    var odpowiedz = klient.Zaloguj(new TokenLogowania { Karta = args[1] });
                    var u = odpowiedz.Uzytkownik;
                    Console.WriteLine($"SerwisClient.Zaloguj(\"{args[1]}\"): GidSesji={odpowiedz.GidSesji}, użytkownik {u.NumerEwidencyjny} {u.Imie} {u.Nazwisko}, rola {u.Rola}");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"SerwisClient.Zaloguj(\"{args[1]}\"): {e.GetType().Name}: {e.Message}");
                return 1;
            }
            return 0;
        }

        /// <summary>Shows the form modally, prints once it is shown, closes it after 2 s.</summary>
        static void Pokaz(Form pOkno, Action pWypisz, Action pZamknij = null)
        {
            var zegar = new Timer { Interval = 2000 };
            zegar.Tick += (s, e) => { zegar.Stop(); (pZamknij ?? pOkno.Close)(); };
            pOkno.Shown += (s, e) => { pWypisz(); zegar.Start(); };
            pOkno.ShowDialog();
            zegar.Dispose();
        }
    }
}
