/*
 * Represents one reported issue as a WCF data contract and maps it to a row of the
 * K_RCP2016_ZGLOSZENIA table. An instance comes either from the default constructor, with fresh
 * defaults, or from the current row of a SqlDataReader. Each write operation has two forms. One
 * opens its own connection and transaction, then commits or rolls back. It delegates to the other
 * form, which runs on a connection and transaction the caller supplies, so several operations can
 * share one transaction. Kontroluj reports missing key data, and Clone/Klonuj give shallow copies.
 */
using System;
using System.Data.SqlClient;

using System.Runtime.Serialization;

using SolvoRo.Fundament;

using FunForms = SolvoRo.WindowsForms.Fundament;
using Fun = SolvoRo.Fundament;

namespace SolvoRo.WCF.Serwis.RejestrZgloszen
{
	/// <summary>
	/// Only the members marked DataMember cross the service boundary. DataContractSerializer does
	/// not run constructors or field initializers, so a deserialized instance can hold null in any
	/// string field the message did not carry.
	/// </summary>
	[DataContract]
	public sealed class Zgloszenie : Fun.IKlonowalny<Zgloszenie>
	{
		#region Konstruktor
		/// <summary>
		/// Leaves the field initializers in force: a new random Gid, the current local time for
		/// both dates, status Otwarte, and empty strings.
		/// </summary>
		public Zgloszenie()
		{
		}
		/// <summary>
		/// Builds the object from the row the reader is currently positioned on. The caller must
		/// have called Read beforehand.
		/// </summary>
		public Zgloszenie(SqlDataReader pCzytelnik)
		{
			// These assignments set every field back to the same defaults the initializers already
			// gave.
			_czyArchiwalne = false;
			_data = DateTime.Now;
			_dataZmiany = DateTime.Now;
			_gid = Guid.NewGuid();
			_miejsce = String.Empty;
			_opis = String.Empty;
			_realizacja = String.Empty;
			_status = StatusyZgloszenia.Otwarte;
			_statusOpis = String.Empty;
			_tytul = String.Empty;
			_zglaszajacy = String.Empty;
			_zmieniajacy = String.Empty;

			if (pCzytelnik == null)
				throw new ArgumentNullException("Czytelnik tabeli zgłoszeń musi być przekazany parametrem");

			// Columns are read by name through the DajDB helpers. Each assignment goes through its
			// property setter, so string values are passed through Normalny before they are
			// stored. StatusOpis is not read here and stays empty.
			CzyArchiwalne = pCzytelnik["ARCHIWALNE"].DajDBBoolean();
			Data = pCzytelnik["DATA"].DajDBDateTime();
			DataZmiany = pCzytelnik["DATA_ZMIANY"].DajDBDateTime();
			Gid = pCzytelnik["GID"].DajDBGuid();
			Miejsce = pCzytelnik["MIEJSCE"].DajDBString();
			Opis = pCzytelnik["OPIS"].DajDBString();
			Realizacja = pCzytelnik["REALIZACJA"].DajDBString();
			// The stored int is cast straight to the enum with no range check, so a value such as
			// 7 becomes (StatusyZgloszenia)7 even if no member has that value.
			Status = (StatusyZgloszenia)pCzytelnik["STATUS"].DajDBInt();
			Tytul = pCzytelnik["TYTUL"].DajDBString();
			Zglaszajacy = pCzytelnik["ZGLASZAJACY"].DajDBString();
			Zmieniajacy = pCzytelnik["ZMIENIAJACY"].DajDBString();

		}
		#endregion //Konstruktor

		/// <summary>
		/// Pole przechowujące wartość własności CzyArchiwalne
		/// </summary>
		private bool _czyArchiwalne = false;
		/// <summary>
		/// Pole przechowujące wartość własności Data
		/// </summary>
		private DateTime _data = DateTime.Now;
		/// <summary>
		/// Pole przechowujące wartość własności DataZmiany
		/// </summary>
		private DateTime _dataZmiany = DateTime.Now;
		/// <summary>
		/// Pole przechowujące wartość własności Gid
		/// </summary>
		private Guid _gid = Guid.NewGuid();
		/// <summary>
		/// Pole przechowujące wartość własności Miejsce
		/// </summary>
		private String _miejsce = String.Empty;
		/// <summary>
		/// Pole przechowujące wartość własności Opis
		/// </summary>
		private String _opis = String.Empty;
		/// <summary>
		/// Pole przechowujące wartość własności Realizacja
		/// </summary>
		private String _realizacja = String.Empty;
		/// <summary>
		/// Pole przechowujące wartość własności Status
		/// </summary>
		private StatusyZgloszenia _status = StatusyZgloszenia.Otwarte;
		/// <summary>
		/// Pole przechowujące wartość własności StatusOpis
		/// </summary>
		private String _statusOpis = String.Empty;
		/// <summary>
		/// Pole przechowujące wartość własności Tytul
		/// </summary>
		private String _tytul = String.Empty;
		/// <summary>
		/// Pole przechowujące wartość własności Zglaszajacy
		/// </summary>
		private String _zglaszajacy = String.Empty;
		/// <summary>
		/// Pole przechowujące wartość własności Zmieniajacy
		/// </summary>
		private String _zmieniajacy = String.Empty;

		/// <summary>
		/// Właściwość likwidująca zgłoszenie
		/// </summary>
		[DataMember]
		public bool CzyArchiwalne
		{
			get { return _czyArchiwalne; }
			set { _czyArchiwalne = value; }
		}
		/// <summary>
		/// Data przyjęcia zgłoszenia
		/// </summary>
		[DataMember]
		public DateTime Data
		{
			get { return _data; }
			set { _data = value; }
		}
		/// <summary>
		/// Data modyfikacji zgłoszenia
		/// </summary>
		[DataMember]
		public DateTime DataZmiany
		{
			get { return _dataZmiany; }
			set { _dataZmiany = value; }
		}
		/// <summary>
		/// Identyfikator zgłoszenia
		/// </summary>
		[DataMember]
		public Guid Gid
		{
			get { return _gid; }
			set { _gid = value; }
		}
		/// <summary>
		/// Miejsce zdarzenia
		/// </summary>
		[DataMember]
		public String Miejsce
		{
			get { return _miejsce; }
			// Miejsce, Tytul, Zglaszajacy and Zmieniajacy call Normalny with 250, while Opis,
			// Realizacja and StatusOpis call it with no argument.
			set { _miejsce = value.Normalny(250); }
		}
		/// <summary>
		/// Opis zdarzenia
		/// </summary>
		[DataMember]
		public String Opis
		{
			get { return _opis; }
			set { _opis = value.Normalny(); }
		}
		/// <summary>
		/// Opis realizacji zdarzenia
		/// </summary>
		[DataMember]
		public String Realizacja
		{
			get { return _realizacja; }
			set { _realizacja = value.Normalny(); }
		}
		/// <summary>
		/// Status zdarzenia
		/// </summary>
		[DataMember]
		public StatusyZgloszenia Status
		{
			get { return _status; }
			set { _status = value; }
		}
		/// <summary>
		/// Opis statusu zdarzenia
		/// </summary>
		[DataMember]
		public String StatusOpis
		{
			// The null fallback covers an instance deserialized without this member, where the
			// field initializer never ran.
			get { return _statusOpis ?? String.Empty; }
			set { _statusOpis = value.Normalny(); }
		}
		/// <summary>
		/// Tytył zdarzenia
		/// </summary>
		[DataMember]
		public String Tytul
		{
			get { return _tytul; }
			set { _tytul = value.Normalny(250); }
		}
		/// <summary>
		/// Osoba zgłaszająca
		/// </summary>
		[DataMember]
		public String Zglaszajacy
		{
			// Same fallback as StatusOpis, so the INSERT and UPDATE parameters for this column get
			// an empty string rather than null.
			get { return _zglaszajacy ?? String.Empty; }
			set { _zglaszajacy = value.Normalny(250); }
		}
		/// <summary>
		/// Osoba przyjmująca zgłoszenie
		/// </summary>
		[DataMember]
		public String Zmieniajacy
		{
			get { return _zmieniajacy ?? String.Empty; }
			set { _zmieniajacy = value.Normalny(250); }
		}

		#region Metody CRUD
		#region DELETE
		/// <summary>
		/// Usuwa wiersz z bazy używając własnego połączenia
		/// </summary>
		public void DELETE(String pStringPolaczenia)
		{
			// The transaction is disposed inside the connection's using block. Any exception from
			// the delete is rolled back and then rethrown unchanged to the caller.
			using (SqlConnection lPolaczenie = new SqlConnection(pStringPolaczenia))
			{
				lPolaczenie.Open();
				using (SqlTransaction lTranzakcja = lPolaczenie.BeginTransaction())
				{
					try
					{
						DELETE(lPolaczenie, lTranzakcja);
						lTranzakcja.Commit();
					}
					catch
					{
						lTranzakcja.Rollback();
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Usuwa wiersz z bazy używając połączenia zewnętrznego
		/// </summary>
		public void DELETE(SqlConnection pPolaczenie, SqlTransaction pTranzakcja)
		{
			// Matches the row only by Gid. The affected-row count is ignored, so deleting a Gid
			// that has no row completes silently.
			const String SQL_DELETE = "DELETE " + 
			"FROM " +
				"K_RCP2016_ZGLOSZENIA " +
			"WHERE " +
				"GID = @GID";

			using (SqlCommand lKomenda = new SqlCommand(SQL_DELETE, pPolaczenie))
			{
				// SqlClient accepts the parameter name without the @ prefix and binds it to @GID
				// in the statement.
				lKomenda.Parameters.AddWithValue("GID", Gid);
				// SqlClient requires a command on a connection with a pending local transaction to
				// be enlisted in it; without this line, ExecuteNonQuery throws.
				lKomenda.Transaction = pTranzakcja;
				lKomenda.ExecuteNonQuery();
			}
		}
		
		/// <summary>
		/// Usuwa wiersz z bazy używając własnego połączenia
		/// </summary>
		public static void DELETE(Guid pGid, String pStringPolaczenia)
		{
			// Static form of the delete above, for when only the identifier is known and no object
			// has been loaded.
			using (SqlConnection lPolaczenie = new SqlConnection(pStringPolaczenia))
			{
				lPolaczenie.Open();
				using (SqlTransaction lTranzakcja = lPolaczenie.BeginTransaction())
				{
					try
					{
						DELETE(pGid, lPolaczenie, lTranzakcja);
						lTranzakcja.Commit();
					}
					catch
					{
						lTranzakcja.Rollback();
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Usuwa wiersz z bazy używając połączenia zewnętrznego
		/// </summary>
		public static void DELETE(Guid pGid, SqlConnection pPolaczenie, SqlTransaction pTranzakcja)
		{
			const String SQL_DELETE = "DELETE " + 
			"FROM " +
				"K_RCP2016_ZGLOSZENIA " +
			"WHERE " +
				"GID = @GID";

			using (SqlCommand lKomenda = new SqlCommand(SQL_DELETE, pPolaczenie))
			{
				lKomenda.Parameters.AddWithValue("GID", pGid);
				lKomenda.Transaction = pTranzakcja;
				lKomenda.ExecuteNonQuery();
			}
		}
		#endregion //DELETE

		#region INSERT
		/// <summary>
		/// Dodaje nowy wiersz do tabeli
		/// </summary>
		public void INSERT(String pStringPolaczenia)
		{
			using (SqlConnection lPolaczenie = new SqlConnection(pStringPolaczenia))
			{
				lPolaczenie.Open();
				using (SqlTransaction lTranzakcja = lPolaczenie.BeginTransaction())
				{
					try 
					{
						INSERT(lPolaczenie, lTranzakcja);
						lTranzakcja.Commit();
					}
					catch
					{
						lTranzakcja.Rollback();
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Dodaje nowy wiersz do tabeli
		/// </summary>
		public void INSERT(SqlConnection pPolaczenie, SqlTransaction pTranzakcja)
		{
			// Writes every mapped column except StatusOpis, which has no column here. Gid is
			// inserted exactly as held, so two objects or clones sharing a Gid would try to insert
			// the same key.
			const String SQL_INSERT = "INSERT INTO K_RCP2016_ZGLOSZENIA (" +
				"ARCHIWALNE" +
				",DATA" +
				",DATA_ZMIANY" +
				",GID" +
				",MIEJSCE" +
				",OPIS" +
				",REALIZACJA" +
				",STATUS" +
				",TYTUL" +
				",ZGLASZAJACY" +
				",ZMIENIAJACY" +
			") VALUES (" +
				"@ARCHIWALNE" +
				",@DATA" +
				",@DATA_ZMIANY" +
				",@GID" +
				",@MIEJSCE" +
				",@OPIS" +
				",@REALIZACJA" +
				",@STATUS" +
				",@TYTUL" +
				",@ZGLASZAJACY" +
				",@ZMIENIAJACY" +
			")";

			using (SqlCommand lKomendaInsert = new SqlCommand(SQL_INSERT, pPolaczenie))
			{
				lKomendaInsert.Parameters.AddWithValue("ARCHIWALNE", CzyArchiwalne);
				lKomendaInsert.Parameters.AddWithValue("DATA", Data);
				lKomendaInsert.Parameters.AddWithValue("DATA_ZMIANY", DataZmiany);
				lKomendaInsert.Parameters.AddWithValue("GID", Gid);
				lKomendaInsert.Parameters.AddWithValue("MIEJSCE", Miejsce);
				lKomendaInsert.Parameters.AddWithValue("OPIS", Opis);
				lKomendaInsert.Parameters.AddWithValue("REALIZACJA", Realizacja);
				// The enum is stored as its int value, which is the same form the reader
				// constructor casts back from.
				lKomendaInsert.Parameters.AddWithValue("STATUS", (int)Status);
				lKomendaInsert.Parameters.AddWithValue("TYTUL", Tytul);
				lKomendaInsert.Parameters.AddWithValue("ZGLASZAJACY", Zglaszajacy);
				lKomendaInsert.Parameters.AddWithValue("ZMIENIAJACY", Zmieniajacy);
				lKomendaInsert.Transaction = pTranzakcja;
				lKomendaInsert.ExecuteNonQuery();
			}
		}
		#endregion //INSERT

		#region Kontroluj
		/// <summary>
		/// Kontroluje wprowadzone dane
		/// </summary>
		public FunForms.Komunikaty Kontroluj()
		{
			// Inicjujemy klase komunikatów którą zwrócimy z metody
			FunForms.Komunikaty lKomunikaty = new FunForms.Komunikaty();
			// Only Guid.Empty is rejected, and that value appears only if it was assigned
			// explicitly or read from the database. An empty result means no errors. Neither
			// INSERT nor UPDATE calls this method, so callers must check the result themselves.
			if (Gid == Guid.Empty)
			{
				lKomunikaty.Add(new FunForms.Komunikat(FunForms.RodzajeKomunikatu.Bledy, "Brak identyfikatora zgłoszenia"));
			}
			if (String.IsNullOrWhiteSpace(Tytul))
			{
				lKomunikaty.Add(new FunForms.Komunikat(FunForms.RodzajeKomunikatu.Bledy, "Brak tytułu zgłoszenia"));
			}
			return lKomunikaty;
		}
		#endregion //Kontroluj

		#region UPDATE
		/// <summary>
		/// Commits only when the inner UPDATE changed at least one row. If no row has this Gid, the
		/// empty transaction is rolled back and false is returned instead of an exception being
		/// thrown.
		/// </summary>
		public bool UPDATE(String pStringPolaczenia)
		{
			using (SqlConnection lPolaczenie = new SqlConnection(pStringPolaczenia))
			{
				lPolaczenie.Open();
				using (SqlTransaction lTranzakcja = lPolaczenie.BeginTransaction())
				{
					try
					{
						if (UPDATE(lPolaczenie, lTranzakcja))
						{
							lTranzakcja.Commit();
							return true;
						}
						else
						{
							lTranzakcja.Rollback();
							return false;
						}
					}
					catch
					{
						lTranzakcja.Rollback();
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Gid is used only in the WHERE clause and is never changed. Every other mapped column is
		/// overwritten with the current property values, and StatusOpis is not written.
		/// </summary>
		public bool UPDATE(SqlConnection pPolaczenie, SqlTransaction pTranzakcja)
		{
			const String SQL_UPDATE = "UPDATE K_RCP2016_ZGLOSZENIA SET " +
				"ARCHIWALNE = @ARCHIWALNE" +
				",DATA = @DATA" +
				",DATA_ZMIANY = @DATA_ZMIANY" +
				",MIEJSCE = @MIEJSCE" +
				",OPIS = @OPIS" +
				",REALIZACJA = @REALIZACJA" +
				",STATUS = @STATUS" +
				",TYTUL = @TYTUL" +
				",ZGLASZAJACY = @ZGLASZAJACY" +
				",ZMIENIAJACY = @ZMIENIAJACY " +
			"WHERE " +
				"GID = @GID";

			using (SqlCommand lKomendaUPDATE = new SqlCommand(SQL_UPDATE, pPolaczenie))
			{
				lKomendaUPDATE.Parameters.AddWithValue("ARCHIWALNE", CzyArchiwalne);
				lKomendaUPDATE.Parameters.AddWithValue("DATA", Data);
				lKomendaUPDATE.Parameters.AddWithValue("DATA_ZMIANY", DataZmiany);
				lKomendaUPDATE.Parameters.AddWithValue("GID", Gid);
				lKomendaUPDATE.Parameters.AddWithValue("MIEJSCE", Miejsce);
				lKomendaUPDATE.Parameters.AddWithValue("OPIS", Opis);
				lKomendaUPDATE.Parameters.AddWithValue("REALIZACJA", Realizacja);
				lKomendaUPDATE.Parameters.AddWithValue("STATUS", (int)Status);
				lKomendaUPDATE.Parameters.AddWithValue("TYTUL", Tytul);
				lKomendaUPDATE.Parameters.AddWithValue("ZGLASZAJACY", Zglaszajacy);
				lKomendaUPDATE.Parameters.AddWithValue("ZMIENIAJACY", Zmieniajacy);
				lKomendaUPDATE.Transaction = pTranzakcja;

				// Returns true when at least one row matched the Gid. This result is what the
				// connection-string overload uses to decide between Commit and Rollback.
				return (lKomendaUPDATE.ExecuteNonQuery() > 0);
			}
		}
		#endregion //UPDATE
		#endregion //Metody CRUD

        #region Interface IKlonowalny<Zgloszenie>
		/// <summary>
		/// Metoda klonuje obiekt 
		/// </summary>
		public Object Clone()
		{
			// MemberwiseClone copies the fields directly. Every field is a value type or an
			// immutable string, so changing the copy never affects the original, but the copy
			// keeps the same Gid.
			return MemberwiseClone() as Zgloszenie;
		}

		/// <summary>
		/// Metoda klonuje obiekt
		/// </summary>
		public Zgloszenie Klonuj()
		{
			// Typed wrapper over Clone, so callers receive a Zgloszenie without having to cast.
			return Clone() as Zgloszenie;
		}
		#endregion //Interface IKlonowalny<Zgloszenie>
	}
	
}
