using System;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis
{
	/// <summary>
	/// Rola/e użytkownika.
	/// </summary>
	[DataContract]
	[Flags]
	public enum RoleUzytkownika
	{
		/// <summary>
		/// Pracownik.
		/// </summary>
		[EnumMember]
		Pracownik = 1,
		/// <summary>
		/// Kierownik.
		/// </summary>
		[EnumMember]
		Kierownik = 2,
		/// <summary>
		/// Kadry.
		/// </summary>
		[EnumMember]
		Kadry = 4,
		/// <summary>
		/// Płace.
		/// </summary>
		[EnumMember]
		Place = 8,
		/// <summary>
		/// Księgowość.
		/// </summary>
		[EnumMember]
		Ksiegowosc = 16,
		/// <summary>
		/// Administrator.
		/// </summary>
		[EnumMember]
		Administrator = 32,

		/// <summary>
		/// Żadna rola.
		/// </summary>
		[EnumMember]
		None = 0
	}
}
