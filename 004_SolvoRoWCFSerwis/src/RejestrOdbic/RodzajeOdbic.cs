using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrOdbic
{
	/// <summary>
	/// Lista typów odbić obsługiwanych przez system.
	/// </summary>
	[DataContract]
	public enum RodzajeOdbic : int
	{
		/// <summary>
		/// Wyjście z firmy.
		/// </summary>
		[EnumMember]
		Wyjscie = 1,
		/// <summary>
		/// Czynności produkcyjne.
		/// </summary>
		[EnumMember]
		Czynnosc = 2,
		/// <summary>
		/// Pojawienie się w firmie.
		/// </summary>
		[EnumMember]
		Przyjscie = 4,
	}
}
