/*
 * WCF data contracts for fetching requests: two responses, one carrying a single Zgloszenie and
 * one a Zgloszenia list, and a list request that converts implicitly into ParametryWyboruZgloszen
 * for InformatorZgloszen.
 */
using System;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrZgloszen
{
	[DataContract]public sealed class DajZgloszenieOdpowiedz : Odpowiedz
	{
		[DataMember] public Zgloszenie Zgloszenie
		{
			get
			{
				return _zgloszenie;
			}
			set
			{
				_zgloszenie = value;
			}
		}
		/// <summary>
		/// Null until set, so a response may carry no request.
		/// </summary>
		private Zgloszenie _zgloszenie = null;
	}

	/// <summary>
	/// Zgloszenia is never null: assigning null stores an empty collection.
	/// </summary>
	[DataContract]public sealed class DajZgloszeniaOdpowiedz : Odpowiedz
	{
		[DataMember] public Zgloszenia Zgloszenia
		{
			get
			{
				// Covers a field left null, as when the serializer builds the object without
				// running field initializers.
				return _zgloszenia ?? (_zgloszenia = new Zgloszenia());
			}
			set
			{
				_zgloszenia = value ?? new Zgloszenia();
			}
		}
		private Zgloszenia _zgloszenia = new Zgloszenia();
	}

	/// <summary>
	/// Filters of the ticket list; a null property does not restrict the selection.
	/// </summary>
	[DataContract]public sealed class DajZgloszeniaZadanie : Zadanie
	{
		public static implicit operator ParametryWyboruZgloszen(DajZgloszeniaZadanie pZadanie)
		{
			// Gid stays null, so the query applies the date, archive and status filters; the
			// Statusy array is shared, not copied.
			return pZadanie == null ? null : new ParametryWyboruZgloszen { CzyArchiwalne = pZadanie.CzyArchiwalne, DataDo = pZadanie.DataDo, DataOd = pZadanie.DataOd, Statusy = pZadanie.Statusy };
		}
		[DataMember] public Nullable<Boolean> CzyArchiwalne { get; set; }
		[DataMember] public Nullable<DateTime> DataDo { get; set; }
		[DataMember] public Nullable<DateTime> DataOd { get; set; }
		[DataMember] public StatusyZgloszenia[] Statusy { get; set; }
	}
}
