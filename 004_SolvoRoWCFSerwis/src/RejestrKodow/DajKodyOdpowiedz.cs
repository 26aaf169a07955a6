/*
 * Response contract whose Rezultat never yields null: a missing or null value is replaced by an
 * empty Kody.
 */
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis
{
	namespace RejestrKodow
	{
		[DataContract]public sealed class DajKodyOdpowiedz : Odpowiedz
		{
			[DataMember] public Kody Rezultat
			{
				get
				{
					return _rezultat ?? (_rezultat = new Kody());
				}
				set
				{
					_rezultat = value ?? new Kody();
				}
			}
			private Kody _rezultat = new Kody();
		}
	}
}
