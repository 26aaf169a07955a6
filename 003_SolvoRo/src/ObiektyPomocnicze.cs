namespace SolvoRo.WCF.Host
{
	/// <summary>
	/// Obiekt pomocniczy wykorzystywany przy instalacji poprzez interfejs Microsoft.Installer.Interop
	/// </summary>
	public sealed class ObiektPomocniczy
	{
		/// <summary>
		/// Parametry połączenia do bazy danych instancji Komax 2.0
		/// </summary>
		public string StringPolaczeniaKomax { get; set; }
		/// <summary>
		/// Parametry połączenia do bazy danych systemu Globe
		/// </summary>
		public string StringPolaczeniaGlobe { get; set; }
		/// <summary>
		/// Parametry połączenia do bazy raportowej
		/// </summary>
		public string StringPolaczeniaRaportow { get; set; }
	}

	/// <summary>
	/// Kolekcja obiektów pomocniczych wykorzystywanych przy instalacji poprzez interfejs Microsoft.Installer.Interop
	/// </summary>
	public sealed class ObiektyPomocnicze : System.Collections.ObjectModel.Collection<ObiektPomocniczy>
	{
	}
}
