using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis
{
	/// <summary>
	/// Określa typ edycji dokonywanej na strukturze danych.
	/// </summary>
	[DataContract]
	public enum RodzajeEdycji
	{
		/// <summary>
		/// Dodanie nowego elementu
		/// </summary>
		[EnumMember]
		Dodawanie = 1,

		/// <summary>
		/// Edycja istniejącego elementu
		/// </summary>
		[EnumMember]
		Edycja = 2,
    /// <summary>
    /// Żadna operacja.
    /// </summary>
    [EnumMember]
    None = 0,
    /// <summary>
		/// Usunięcie istniejącego elementu
		/// </summary>
		[EnumMember]
		Usuwanie = -1
	}
}
