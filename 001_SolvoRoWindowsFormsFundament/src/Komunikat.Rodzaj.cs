namespace SolvoRo.WindowsForms.Fundament;

using System;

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
