namespace SolvoRo.WindowsForms.Fundament;

/// <summary>
/// Komunikat: konstruktor pełny i progi statusu.
/// </summary>
public sealed partial class Komunikat
{
	/// <summary>
	/// Obiekt <see cref="Komunikat"/>.
	/// </summary>
	/// <param name="pRodzaj"><see cref="RodzajeKomunikatu"/>; <see cref="RodzajeKomunikatu.Brak"/> jest niedozwolony.</param>
	/// <param name="pTytul">Tytuł.</param>
	/// <param name="pOpis">Opis.</param>
	public Komunikat(RodzajeKomunikatu pRodzaj, string pTytul, string pOpis)
	{
		Rodzaj = pRodzaj;
		Tytul = pTytul;
		Opis = pOpis;
	}

	/// <summary>
	/// Ikona 16×16 rodzaju komunikatu (kolumna obrazka w <see cref="Kontrolki.ListaKomunikatow"/>), jak w <see cref="Kontrolki.ZaawansowanaListaKomunikatow"/>.
	/// </summary>
	public System.Drawing.Image Obrazek16 => Rodzaj switch
	{
		RodzajeKomunikatu.Blad => Properties.Resources.Blad_16,
		RodzajeKomunikatu.BladWalidacji => Properties.Resources.BlednyParametr_16,
		RodzajeKomunikatu.Informacja => Properties.Resources.Info_16,
		RodzajeKomunikatu.Ok => Properties.Resources.Ok_16,
		RodzajeKomunikatu.OstrzezenieMiekkie => Properties.Resources.Ostrzezenie_16,
		RodzajeKomunikatu.OstrzezenieTwarde => Properties.Resources.OstrzezenieTwarde_16,
		RodzajeKomunikatu.Porazka => Properties.Resources.Porazka_16,
		RodzajeKomunikatu.Sukces => Properties.Resources.Sukces_16,
		_ => Properties.Resources.NieOkreslony_16,
	};

	/// <summary>
	/// Progi statusu kolekcji komunikatów: status większy od <see cref="Bledny"/> oznacza brak błędów.
	/// </summary>
	public static class StatusKomunikatu
	{
		/// <summary>
		/// Najwyższy status, który oznacza błąd.
		/// </summary>
		public const int Bledny = 0;
	}
}
