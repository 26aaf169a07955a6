namespace SolvoRo.WindowsForms.Fundament;

using System;
using System.Windows.Forms;

/// <summary>
/// Klasa z parametrami biblioteki.
/// </summary>
public static class ParametryBiblioteki
{
	/// <summary>
	/// Okno główne tylko jako <see cref="Form"/>.
	/// </summary>
	private static Form _oknoGlowne;

	/// <summary>
	/// Czy tryb serwisowy?.
	/// </summary>
	private static bool _trybSerwisu;

	/// <summary>
	/// Pobierz wskazaną ścieżkę pod roboczy folder aplikacji w systemie. Folder utworzony, jeśli nie istnieje.
	/// </summary>
	/// <returns><see cref="string"/>.</returns>
	public static string DajFolderAplikacji()
	{
        // The folder name is AliasAplikacji under the roaming application data folder.
        string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + System.IO.Path.DirectorySeparatorChar + ParametryBiblioteki.AliasAplikacji;

        if (!System.IO.Directory.Exists(folder))
		{
			try
			{
				System.IO.Directory.CreateDirectory(folder);
			}
			catch (Exception e)
			{
				// Failing to create the folder reports the error and asks the application to exit,
				// but the path is still returned to the caller.
				Bledy.Obsluz(e);
				Application.Exit();
			}
        }

		return folder;
	}

	/// <summary>
	/// Alias aplikacji.
	/// </summary>
	public static string AliasAplikacji
	{
		get => "AllalixRCP";
	}

	/// <summary>
	/// Pobierz nazwę dziennika zdarzeń w systemie.
	/// </summary>
	public static string NazwaDziennikaZdarzen
	{
		get => "Allalix RCP";
	}

	/// <summary>
	/// Pobierz nazwę źródła dziennika zdarzeń w systemie.
	/// </summary>
	public static string NazwaZrodlaZdarzen
	{
		get => "Allalix RCP";
	}

	/// <summary>
	/// Okno główne. Pobierz lub ustaw.
	/// </summary>
	/// <returns><see cref="Form"/>.</returns>
	public static Form OknoGlowne
	{
		// A disposed or disposing form is reported as null, so callers never receive a dead window
		// as owner.
		get => _oknoGlowne is null || _oknoGlowne.Disposing || _oknoGlowne.IsDisposed ? null : _oknoGlowne;
		set => _oknoGlowne = value;
	}

	/// <summary>
	/// Tryb serwisowy włączony?. Pobierz lub ustaw.
	/// </summary>
	/// <returns>Wartość true/false.</returns>
	public static bool TrybSerwisu
	{
		get => _trybSerwisu;
		set => _trybSerwisu = value;
	}
}
