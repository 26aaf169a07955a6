/*
 * Starts the Windows Forms application. It works out the path of the service parameters XML file
 * under the machine-wide application data folder, creating the folders on the way. If only the
 * older per-user copy exists, that copy is moved over once. It then runs OKolekcjaParametrowUslugi
 * as the main window, after registering it in ParametryBiblioteki. Any exception from startup or
 * the message loop is tagged with two notes and passed to Bledy.Obsluz.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SolvoRo.WindowsForms.Fundament;

namespace SolvoRo.WCF.Host
{
    static class Aplikacja
    {
        private static string _plikZapisuParametrowUslugi = string.Empty;
        /// <summary>
        /// Per-user location, used only as the source of the one-time copy.
        /// </summary>
        private static string _plikZapisuParametrowUslugiStary = string.Empty;

        /// <summary>
        /// Główny punkt wejścia dla aplikacji.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // Both calls must come before any window is created;
                // SetCompatibleTextRenderingDefault throws otherwise.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                _plikZapisuParametrowUslugiStary = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                _plikZapisuParametrowUslugiStary = _plikZapisuParametrowUslugiStary + Path.DirectorySeparatorChar + @"Bralerio";
                _plikZapisuParametrowUslugiStary = _plikZapisuParametrowUslugiStary + Path.DirectorySeparatorChar + @"Allalix RCP";
                _plikZapisuParametrowUslugiStary = _plikZapisuParametrowUslugiStary + Path.DirectorySeparatorChar + @"ParametryUslugi.xml";

                _plikZapisuParametrowUslugi = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                _plikZapisuParametrowUslugi = _plikZapisuParametrowUslugi + Path.DirectorySeparatorChar + @"Bralerio";
                // File.Copy below needs the target folders to exist.
                if (Directory.Exists(_plikZapisuParametrowUslugi) == false) Directory.CreateDirectory(_plikZapisuParametrowUslugi);
                _plikZapisuParametrowUslugi = _plikZapisuParametrowUslugi + Path.DirectorySeparatorChar + @"Allalix RCP";
                if (Directory.Exists(_plikZapisuParametrowUslugi) == false) Directory.CreateDirectory(_plikZapisuParametrowUslugi);
                _plikZapisuParametrowUslugi = _plikZapisuParametrowUslugi + Path.DirectorySeparatorChar + @"ParametryUslugi.xml";

                // Copies only when the machine-wide file is missing, so it is never overwritten;
                // after the first copy both files exist and nothing happens.
                if (File.Exists(_plikZapisuParametrowUslugiStary) == true && File.Exists(_plikZapisuParametrowUslugi) == false)
                {
                    File.Copy(_plikZapisuParametrowUslugiStary, _plikZapisuParametrowUslugi);
                }

                using (OKolekcjaParametrowUslugi f = new OKolekcjaParametrowUslugi())
                {
                    ParametryBiblioteki.OknoGlowne = f;
                    Application.Run(f);
                }
            }
            catch (Exception error)
            {
                // Guid keys avoid the ArgumentException that Data.Add throws on a duplicate key.
                error.Data.Add(Guid.NewGuid(), "Nie można wystartować usługi");
                error.Data.Add(Guid.NewGuid(), "Przechwycenie ostatniej szansy");
                Bledy.Obsluz(error);
            }
        }

        /// <summary>
        /// Stays empty until Main has built the path.
        /// </summary>
        public static string PlikZapisuParametrowUslugi
        {
            get { return _plikZapisuParametrowUslugi; }
        }
    }
}
