namespace SolvoRo.WindowsForms.Fundament;

using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SolvoRo.Fundament;

/// <summary>
/// Klasa służąca do obsugi błędów.
/// </summary>
public static class Bledy
{
	/// <summary>
	/// Obsłuż błąd.
	/// Wywołanie <see cref="Obsluz(Exception, IWin32Window, ParametryWykonania)"/>.
	/// </summary>
	/// <param name="e">Błąd.</param>
	public static void Obsluz(Exception e) => Bledy.Obsluz(e, null, ParametryWykonania.Domyslne);

	/// <summary>
	/// Obsłuż błąd.
	/// Wywołanie <see cref="Obsluz(Exception, IWin32Window, ParametryWykonania)"/>.
	/// </summary>
	/// <param name="e">Błąd.</param>
	/// <param name="pParametry">Parametry.</param>
	public static void Obsluz(Exception e, ParametryWykonania pParametry) => Bledy.Obsluz(e, null, pParametry);

	/// <summary>
	/// Obsłuż błąd.
	/// Wywołanie <see cref="Obsluz(Exception, IWin32Window, ParametryWykonania)"/>.
	/// </summary>
	/// <param name="e">Błąd.</param>
	/// <param name="pRodzic">Właściciel.</param>
	public static void Obsluz(Exception e, IWin32Window pRodzic) => Bledy.Obsluz(e, pRodzic, ParametryWykonania.Domyslne);

	/// <summary>
	/// Obsłuż błąd.
	/// </summary>
	/// <param name="e">Błąd.</param>
	/// <param name="pRodzic">Właściciel.</param>
	/// <param name="pParametry">Parametry.</param>
	public static void Obsluz(Exception e, IWin32Window pRodzic, ParametryWykonania pParametry)
	{
		if (e == null)
			return;

		// The exception is logged before the dialog is shown, so it is recorded even if the dialog
		// blocks or fails.
		if (!pParametry.NieNotuj)
		{
			ZanotujWDzienniku(e);
		}

        if (!pParametry.CichyTryb)
		{
			OknoDialogowe.Wyswietl(pRodzic, e.DajTresc(), "Błąd aplikacji:", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	/// <summary>
	/// Zanotuj w dzienniku zdarzeń.
	/// </summary>
	/// <param name="e">Błąd.</param>
	private static void ZanotujWDzienniku(Exception e)
	{
		if (e == null)
			return;

        try
        {
            string log     = ParametryBiblioteki.NazwaDziennikaZdarzen;
            string dostawca = ParametryBiblioteki.NazwaZrodlaZdarzen;

            // UWAGA ! - tworzenie dostawcy dziennika zdarzeń wymaga uprawnień ADMIN

            if (!EventLog.SourceExists(dostawca))
            {
                // Creating a source needs administrator rights; without them this throws and the
                // catch below falls back to the file.
                EventLog.CreateEventSource(dostawca, log);
			}

			EventLog.WriteEntry(dostawca, e.DajTresc(true, true), EventLogEntryType.Error);
        }
        catch
		{
			// Any failure of the event log, including a missing permission, sends the entry to a
			// daily file instead.
			ZanotujWPliku(e); // gdy nie ma dostępu do dziennika zdarzeń w systemie operacyjnym
		}
	}

	/// <summary>
	/// Zanotuj w pliku.
	/// </summary>
	/// <param name="e">Błąd.</param>
	private static async void ZanotujWPliku(Exception e)
	{
		if (e == null)
			return;

		int prob = 0;

		// At most 1000 attempts; a busy file raises IOException and is retried after a short spin,
		// while any other error ends the attempt.
		while (prob < 1000)
		{
			try
			{
				string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + "Kestrelon";

				if (!Directory.Exists(folder)) // nie musi istnieć !!!
				{
					Directory.CreateDirectory(folder);
				}

				// One file per day, for example 2024-03-15.txt, opened for appending so entries
				// accumulate.
				string plik = folder + Path.DirectorySeparatorChar + DateTime.Today.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + ".txt";

				using (StreamWriter pisarz = new StreamWriter(plik, true, Encoding.Default))
				{
					await pisarz.WriteLineAsync(string.Empty.PadLeft(100, '*'));
					await pisarz.WriteLineAsync(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ff"));
					await pisarz.WriteLineAsync(e.DajTresc(true, true));
					await pisarz.FlushAsync();
					pisarz.Close();
					break;
				}
			}
			catch (IOException) // bywa zajęty, potrzeba czekać, ewentualnie istnieją prawa tylko do zapisu, a nie do odczytu
			{
				System.Threading.Thread.SpinWait(100);
				continue;
			}
			catch
			{
				return;
			}
            finally
            {
                // Runs on every path, including the successful break, so the attempt counter
                // always moves forward.
                prob++;
            }
		}
	}
}
