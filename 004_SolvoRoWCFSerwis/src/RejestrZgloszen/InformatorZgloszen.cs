/*
 * Reads service requests from table K_RCP2016_ZGLOSZENIA and defines the WCF contracts around
 * them. Callers pass a connection string and a ParametryWyboruZgloszen, which they fill directly,
 * take from Domyslne or convert from a DajZgloszenieZadanie. Every InformatorZgloszen overload
 * ends in the one DajAsync that builds SQL from the set filters, binds their values and turns each
 * row into a Zgloszenie. Results come back newest first in a Zgloszenia collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Globalization;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using SolvoRo.Fundament;

namespace SolvoRo.WCF.Serwis
{
	namespace RejestrZgloszen
	{
		[DataContract]public sealed class DajZgloszenieZadanie : Zadanie
		{
			public static implicit operator ParametryWyboruZgloszen(DajZgloszenieZadanie pZadanie)
			{
				// A Guid.Empty Gid still becomes a set nullable, so the query then filters on GID
				// equal to the empty Guid rather than applying no filter.
				return pZadanie == null ? null : new ParametryWyboruZgloszen { Gid = pZadanie.Gid };
			}
			[DataMember] public Guid Gid
			{
				get
				{
					return _gid;
				}
				set
				{
					_gid = value;
				}
			}
			private Guid _gid = Guid.Empty;
		}

		public static class InformatorZgloszen
		{
			public static Zgloszenia Daj(String pStringPolaczenia)
			{
				// The query runs on a pool thread, so its awaits do not need the caller's context
				// while .Result blocks; failures arrive wrapped in an AggregateException.
				return Task.Run(() => DajAsync(pStringPolaczenia, ParametryWyboruZgloszen.Domyslne, CancellationToken.None)).Result;
			}
			public static Zgloszenia Daj(String pStringPolaczenia, ParametryWyboruZgloszen pParametry)
			{
				return Task.Run(() => DajAsync(pStringPolaczenia, pParametry, CancellationToken.None)).Result;
			}
			public static async Task<Zgloszenia> DajAsync(string pStringPolaczenia)
			{
				return await DajAsync(pStringPolaczenia, ParametryWyboruZgloszen.Domyslne, CancellationToken.None);
			}
			public static async Task<Zgloszenia> DajAsync(string pStringPolaczenia, ParametryWyboruZgloszen pParametry)
			{
				return await DajAsync(pStringPolaczenia, pParametry, CancellationToken.None);
			}
			public static async Task<Zgloszenia> DajAsync(string pStringPolaczenia, CancellationToken pToken)
			{
				return await DajAsync(pStringPolaczenia, ParametryWyboruZgloszen.Domyslne, pToken);
			}
			public static async Task<Zgloszenia> DajAsync(string pStringPolaczenia, ParametryWyboruZgloszen pParametry, CancellationToken pToken)
			{
				var rezultat = new Zgloszenia();
				// STATUS > Int32.MinValue holds for any non-null status above that minimum and
				// gives every later filter a WHERE clause to append an AND to.
				var tekstKomendy = "SELECT * FROM K_RCP2016_ZGLOSZENIA WHERE STATUS > @MIN";
				try
				{
					using (var polaczenie = new SqlConnection(pStringPolaczenia))
					{
						await polaczenie.OpenAsync(pToken);
						// A set Gid takes precedence, and the date, archive and status filters are
						// then not applied.
						if (pParametry.Gid.HasValue)
							tekstKomendy += " AND GID = @GID";
						else
						{
							if (pParametry.DataDo.HasValue)
								tekstKomendy += " AND DATA <= @DATADO";
							if (pParametry.DataOd.HasValue)
								tekstKomendy += " AND DATA >= @DATAOD";
							if (pParametry.CzyArchiwalne.HasValue)
								tekstKomendy += " AND ARCHIWALNE = @ARCHIWALNE";
							if (pParametry.Statusy != null && pParametry.Statusy.Length > 0)
							{
								tekstKomendy += " AND STATUS IN (";
								for (int x = 0; x < pParametry.Statusy.Length; x++)
								{
									// Statuses go into the text as invariant integers, not
									// parameters; for example, statuses with values 2 and 5 give
									// STATUS IN (2,5).
									tekstKomendy += (x == 0 ? "" : ",") + ((int)pParametry.Statusy[x]).ToString(CultureInfo.InvariantCulture);
								}
								tekstKomendy += ")";
							}
						}
						tekstKomendy += " ORDER BY DATA DESC";
						using (var komenda = new SqlCommand(tekstKomendy, polaczenie))
						{
							komenda.Parameters.AddWithValue("MIN", Int32.MinValue);
							// Only the date part of each bound counts; the upper bound is sent as the
							// last datetime value of its day, so the whole last day is included.
							if (pParametry.DataDo.HasValue) komenda.Parameters.AddWithValue("DATADO", pParametry.DataDo.Value.Date.AddDays(1).AddMilliseconds(-3));
							// Example: a DataDo at 14:30 is sent above as 23:59:59.997 of that
							// day, and a DataOd at 14:30 is sent as that day's midnight.
							if (pParametry.DataOd.HasValue) komenda.Parameters.AddWithValue("DATAOD", pParametry.DataOd.Value.Date);
							if (pParametry.Gid.HasValue) komenda.Parameters.AddWithValue("GID", pParametry.Gid.Value);
							if (pParametry.CzyArchiwalne.HasValue) komenda.Parameters.AddWithValue("ARCHIWALNE", pParametry.CzyArchiwalne.Value);

							using (var czytelnik = await komenda.ExecuteReaderAsync(pToken))
							{
								while (await czytelnik.ReadAsync(pToken))
								{
									// A cancel noticed between rows ends the loop and keeps the
									// rows read so far.
									if (pToken.IsCancellationRequested) break;
									rezultat.Add(new Zgloszenie(czytelnik));
								}
							}
						}
					}
				}
				catch (TaskCanceledException) { }
				catch (Exception e)
				{
					// Other exceptions get the SQL text as built so far added to Data under a
					// fresh Guid key, then are rethrown with their stack intact.
					e.Data.Add(Guid.NewGuid(), tekstKomendy);
					throw;
				}
				// If a TaskCanceledException was swallowed above, this returns whatever rows were
				// read before the cancel, possibly none.
				return rezultat;
			}
		}

		[DataContract]public sealed class ParametryWyboruZgloszen
		{
			[DataMember] public Nullable<Boolean> CzyArchiwalne
			{
				get
				{
					return _czyArchiwalne;
				}
				set
				{
					_czyArchiwalne = value;
				}
			}
			[DataMember] public Nullable<DateTime> DataDo
			{
				get
				{
					return _dataDo;
				}
				set
				{
					_dataDo = value;
				}
			}
			[DataMember] public Nullable<DateTime> DataOd
			{
				get
				{
					return _dataOd;
				}
				set
				{
					_dataOd = value;
				}
			}
			/// <summary>
			/// Each read gives a new instance, so a caller that changes the defaults cannot affect
			/// other callers.
			/// </summary>
			public static ParametryWyboruZgloszen Domyslne { get { return new ParametryWyboruZgloszen(); } }
			[DataMember] public Nullable<Guid> Gid
			{
				get
				{
					return _gid;
				}
				set
				{
					_gid = value;
				}
			}
			/// <summary>
			/// A null or empty array means no status filter, and the array is ignored whenever Gid
			/// is set.
			/// </summary>
			[DataMember] public StatusyZgloszenia[] Statusy
			{
				get
				{
					return _statusy;
				}
				set
				{
					_statusy = value;
				}
			}
			private Nullable<Boolean> _czyArchiwalne = null;
			private Nullable<DateTime> _dataDo = null;
			private Nullable<DateTime> _dataOd = null;
			private Nullable<Guid> _gid = null;
			private StatusyZgloszenia[] _statusy = null;
		}
		[DataContract]public sealed class ZadanieEdycjiZgloszenia : Zadanie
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
			private Zgloszenie _zgloszenie = null;
		}
		[DataContract]public sealed class ZadanieUsunieciaZgloszenia : Zadanie
		{
			[DataMember] public Guid Gid
			{
				get
				{
					return _gid;
				}
				set
				{
					_gid = value;
				}
			}
			private Guid _gid = Guid.Empty;
		}
		[CollectionDataContract]public sealed class Zgloszenia : ObservableCollection<Zgloszenie>, IKlonowalny<Zgloszenia>
		{
			public Object Clone()
			{
				var rezultat = new Zgloszenia();
				// Each element is copied through its own Klonuj, so the copy shares no Zgloszenie
				// instances with this collection.
				foreach (var wSource in this) rezultat.Add(wSource.Klonuj());
				return rezultat;
			}
			public Zgloszenia Klonuj()
			{
				return Clone() as Zgloszenia;
			}
			/// <summary>
			/// Both replacement methods clear first and return this for chaining, and a null source
			/// just leaves the collection empty; Zastap keeps the given instances, ZastapKlonami
			/// stores copies.
			/// </summary>
			public Zgloszenia Zastap(System.Collections.Generic.IEnumerable<Zgloszenie> pKolekcja)
			{
				Clear();
				if (pKolekcja != null)
				{
					foreach (var item in pKolekcja) base.Add(item);
				}
				return this;
			}
			public Zgloszenia ZastapKlonami(System.Collections.Generic.IEnumerable<Zgloszenie> pKolekcja)
			{
				Clear();
				if (pKolekcja != null)
				{
					foreach (var item in pKolekcja) base.Add(item.Klonuj());
				}
				return this;
			}
		}
	}
}
