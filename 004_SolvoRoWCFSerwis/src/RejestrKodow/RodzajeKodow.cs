using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrKodow
{
	/// <summary>
	/// Lista typów kodów obsługiwanych przez rejestry.
	/// </summary>
	[DataContract]
	public enum RodzajeKodow : int
	{
		/// <summary>
		/// Brak wprowadzonych kodów.
		/// </summary>
		[EnumMember]
		Brak = 0,
		/// <summary>
		/// Czynności.
		/// </summary>
		[EnumMember]
		Czynnosci = 1,
		/// <summary>
		/// Komplety.
		/// </summary>
		[EnumMember]
		Komplety = 2,
		/// <summary>
		/// Projekty.
		/// </summary>
		[EnumMember]
		Projekty = 4,
		/// <summary>
		/// Rysunki.
		/// </summary>
		[EnumMember]
		Rysunki = 8,
		/// <summary>
		/// Miejsce wykonania.
		/// </summary>
		[EnumMember]
		Miejsce = 16
	}
}
