using System.Runtime.Serialization;
using System.ComponentModel;

namespace SolvoRo.WCF.Serwis.RejestrZgloszen
{
	/// <summary>
	/// Statusy zgłoszenia.
	/// </summary>
	[DataContract]
	public enum StatusyZgloszenia
	{
		/// <summary>
		/// Zgłoszenie otwarte.
		/// </summary>
		[EnumMember]
		[Description("Otwarte")]
		Otwarte = 0,
		
		/// <summary>
		/// Zgłoszenie w trakcie realizacji.
		/// </summary>
		[EnumMember]
		[Description("W trakcie realizacji")]
		WTrakcieRealizacji = 1,
		
		/// <summary>
		/// Zgłoszenie zamknięte.
		/// </summary>
		[EnumMember]
		[Description("Zamknięte")]
		Zamkniete = 2,
		
		/// <summary>
		/// Zgłoszenie odrzucone.
		/// </summary>
		[EnumMember]
		[Description("Odrzucone")]
		Odrzucone = -1

	}
}
