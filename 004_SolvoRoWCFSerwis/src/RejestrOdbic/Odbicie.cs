/*
 * Holds one working-time registration entry (kind, day, start and end times, codes for project,
 * activity, place, drawing, set and absence, minute totals per time category, acceptance flags)
 * and moves it to and from SQL Server. The property accessors normalise values on both read and
 * write, and for the Czynnosc kind Czas is derived from the start and end times rather than taken
 * from what was set. Kontroluj checks the entry against code tables reached through three
 * connection strings, either collecting messages or throwing a FaultException. Each SQL operation
 * has a connection-string overload that opens its own connection and transaction and delegates to
 * an overload taking a connection and transaction, so several operations can share one
 * transaction. Gid is the row key in every statement; UPDATE falls back to INSERT when no row
 * matches, and INSERTUPDATE_K_ERCP mirrors activity entries into K_ERCP as text-formatted values.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Globalization;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text;
using SolvoRo.Fundament;
using SolvoRo.WindowsForms.Fundament;
using SolvoRo.WCF.Serwis.RejestrKodow;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrOdbic
{
	/// <summary>
	/// Reprezentuje pojedyncze odbicie w rejestrze zdarzeń czasu pracy.
	/// </summary>
	[XmlInclude(typeof(ParametryDnia))]
	public sealed partial class Odbicie : IKlonowalny<Odbicie>, IParametryDnia
	{
		#region składowe prywatne

		/// <summary>
		/// Ids of those who accepted the working time; persisted as one text column through
		/// JakoString and copied item by item in Clone so that clones do not share the collection.
		/// </summary>
		Collection<Guid> _akceptacje = new Collection<Guid>();
		Guid _akceptujacyDnia = Guid.Empty;
		/// <summary>
		/// Time totals are kept as minutes in doubles and exposed as TimeSpan through FromMinutes;
		/// for the Czynnosc kind _czas is also rewritten by the Czas getter.
		/// </summary>
		double _czas = 0;
		double _czas100 = 0;
		double _czas50 = 0;
		double _czasNoc = 0;
		double _czasNorma = 0;
		bool _czyAkcepracjaAdministratora = false;
		bool _czyAkcepracjaKadr = false;
		bool _czyAkcepracjaKierownika = false;
		bool _czyAkcepracjaPracownika = false;
		string _czynnosc = string.Empty;
		bool _czySwieto = false;
		/// <summary>
		/// Starts at the current moment, but the Dzien accessors keep only its date part.
		/// </summary>
		DateTime _dzien = DateTime.Now;
		/// <summary>
		/// Each new instance gets its own random Gid, which is the row key for DELETE, UPDATE and
		/// the K_ERCP statements; Clone copies it, so a clone refers to the same row.
		/// </summary>
		Guid _gid = Guid.NewGuid();
		/// <summary>
		/// Both times start at midnight today, so a new activity entry has a Czas of zero.
		/// </summary>
		DateTime _godzinaDo = DateTime.Today;
		DateTime _godzinaOd = DateTime.Today;
		string _komplet = string.Empty;
		string _kto = string.Empty;
		string _miejsce = string.Empty;
		string _nieobecnoscKod = string.Empty;
		string _nieobecnoscOpis = string.Empty;
		int _numerEwidencyjny = 0;
		string _projekt = string.Empty;
		/// <summary>
		/// Czynnosc is the default kind; the Rodzaj accessors also map the zero value to it.
		/// </summary>
		RodzajeOdbic _rodzaj = RodzajeOdbic.Czynnosc;
		string _rysunek = string.Empty;

		#endregion

		#region składowe publiczne

		/// <summary>
		/// Akceptuajcy dzień: administrator, kierownik lub kadry
		/// </summary>
		[DataMember]
		public Guid AkceptujacyDnia
		{
			get { return _akceptujacyDnia; }
			set { _akceptujacyDnia = value; }
		}
		/// <summary>
		/// Lista pracowników, którzy dokonali akeptacji czasu pracy
		/// </summary>
		[DataMember]
		public Collection<Guid> Akceptacje
		{
			// Never returns null: a null field is replaced by a new empty collection, which is
			// stored so later reads see the same instance.
			get { return _akceptacje ?? (_akceptacje = new Collection<Guid>()); }
			// Null becomes an empty collection; a non-null collection is kept by reference, not
			// copied.
			set { _akceptacje = value ?? new Collection<Guid>(); }
		}
		[DataMember]
		public bool CzyNieobecnosc { get; set; } = false;
		[DataMember]
		public bool CzyUmowa { get; set; } = false;
		/// <summary>
		/// Czas wykonania czynności w godzinach
		/// </summary>
		[DataMember]
		public TimeSpan Czas
		{
			// Stores the total minutes; for the Czynnosc kind the getter ignores this value and
			// recomputes it from the times.
			set { _czas = value.TotalMinutes; }
			// For Czynnosc the result is GodzinaDo minus GodzinaOd and is written back to _czas,
			// so INSERT and UPDATE persist the derived value; e.g. 08:00 to 16:30 gives 510
			// minutes, read as 8:30. Other kinds return whatever was last set. An end before the
			// start yields a negative span.
			get { return Rodzaj == RodzajeOdbic.Czynnosc ? TimeSpan.FromMinutes(_czas = (GodzinaDo - GodzinaOd).TotalMinutes) : TimeSpan.FromMinutes(_czas); }
		}
		/// <summary>
		/// Czas wykonania czynności w godzinach podwójnie nadliczbowych
		/// </summary>
		[DataMember]
		public TimeSpan Czas100
		{
			set { _czas100 = value.TotalMinutes; }
			get { return TimeSpan.FromMinutes(_czas100); }
		}
		/// <summary>
		/// Czas wykonania czynności w godzinach do wypłaty z dodatkiem za godziny nadliczbowe 50%
		/// </summary>
		[DataMember]
		public TimeSpan Czas50
		{
			set { _czas50 = value.TotalMinutes; }
			get { return TimeSpan.FromMinutes(_czas50); }
		}
		/// <summary>
		/// Czas pracy w nocy
		/// </summary>
		[DataMember]
		public TimeSpan CzasNoc
		{
			set { _czasNoc = value.TotalMinutes; }
			get { return TimeSpan.FromMinutes(_czasNoc); }
		}
		/// <summary>
		/// Czas wykonania czynności w godzinach do wypłaty jako normalny
		/// </summary>
		[DataMember]
		public TimeSpan CzasNorma
		{
			set { _czasNorma = value.TotalMinutes; }
			get { return TimeSpan.FromMinutes(_czasNorma); }
		}
		/// <summary>
		/// Określa czy dokonano akceptacji czasu pracy przez uprawnionego przedstawiciela Zakładu
		/// </summary>
		[DataMember]
		public bool CzyAkcepracjaAdministratora
		{
			get { return _czyAkcepracjaAdministratora; }
			set { _czyAkcepracjaAdministratora = value; }
		}
		/// <summary>
		/// Określa czy dokonano akceptacji czasu pracy przez uprawnionego pracownika placówki Kadry
		/// </summary>
		[DataMember]
		public bool CzyAkcepracjaKadr
		{
			get { return _czyAkcepracjaKadr; }
			set { _czyAkcepracjaKadr = value; }
		}
		/// <summary>
		/// Określa czy dokonano akceptacji czasu pracy przez kierownika jednostki organizacyjnej określonej jako Miejsce w Zdarzeniu Czasu Pracy
		/// </summary>
		[DataMember]
		public bool CzyAkcepracjaKierownika
		{
			get { return _czyAkcepracjaKierownika; }
			set { _czyAkcepracjaKierownika = value; }
		}
		/// <summary>
		/// Określa czy dokonano akceptacji czasu pracy przez właściciela Zdarzenia Czasu Pracy
		/// </summary>
		[DataMember]
		public bool CzyAkcepracjaPracownika
		{
			get { return _czyAkcepracjaPracownika; }
			set { _czyAkcepracjaPracownika = value; }
		}
		/// <summary>
		/// Okresla czy zarejestrowano prace w święto kalendarzowe
		/// </summary>
		[DataMember]
		public bool CzySwieto
		{
			get { return _czySwieto; }
			set { _czySwieto = value; }
		}
		/// <summary>
		/// Kod czynności wykonanej przez pracownika rejstrowany zgodnie z wykazem określonym w grupie kodów 138
		/// </summary>
		[DataMember]
		public string Czynnosc
		{
			// Getter and setter both pass the text through Normalny with ZapietyDoDługości and
			// length 10, so a value read back has the same form that INSERT, UPDATE and Kontroluj
			// use; Kontroluj looks it up in code group 138.
			get { return _czynnosc.Normalny(TraktowaniaZnakow.ZapietyDoDługości, 10); }
			set { _czynnosc = value.Normalny(TraktowaniaZnakow.ZapietyDoDługości, 10); }
		}
		/// <summary>
		/// Dzień pracy, określa w którym dniu pracownik rozpoczął pracę
		/// </summary>
		[DataMember]
		public DateTime Dzien
		{
			// Both directions pass through MSSQL() and then Date, so any time of day is dropped
			// and the stored and returned value is at midnight.
			get { return _dzien.MSSQL().Date; }
			set { _dzien = value.MSSQL().Date; }
		}
		[DataMember]
		public Guid Gid
		{
			get { return _gid; }
			set { _gid = value; }
		}
		/// <summary>
		/// Numer kompletu wykonanej czynności rejestrowany zgodnie z wykazem określonym w grupie kodów 141
		/// </summary>
		[DataMember]
		public string Komplet
		{
			get { return _komplet.Normalny(TraktowaniaZnakow.ZapietyDoDługości, 10); }
			set
			{
				// The text is normalised to length 10 first, and the result is what gets checked
				// and stored.
				value = value.Normalny(TraktowaniaZnakow.ZapietyDoDługości, 10);
				Int32 i = 0;
				// Only text that Int32.TryParse accepts is stored; anything else is dropped
				// silently and the previous value stays. The parsed number itself is not kept.
				if (Int32.TryParse(value, out i))
				{
					_komplet = value;
				}
			}
		}
		/// <summary>
		/// Identyfikator osoby która wykonała zatwierdzenie, akceptację i poświadczyła wiarygodność zarejestrowanych danych.
		/// </summary>
		[DataMember]
		public string Kto
		{
			get { return _kto; }
			// Null becomes an empty string; unlike the coded fields, no Normalny call is applied.
			set { _kto = value ?? string.Empty; }
		}
		/// <summary>
		/// Miejsce wykonania czynności rejestrowane zgodnie z wykazem określonym w grupie kodów 140
		/// </summary>
		[DataMember]
		public string Miejsce
		{
			// Same normalisation as Czynnosc with length 10; Kontroluj looks the result up in code
			// group 140 and K_ERCP receives it trimmed.
			get { return _miejsce.Normalny(TraktowaniaZnakow.ZapietyDoDługości, 10); }
			set { _miejsce = value.Normalny(TraktowaniaZnakow.ZapietyDoDługości, 10); }
		}
		/// <summary>
		/// Identyfikacja korzystania z nieobecności, rejstrowane zgodnie z wykazem określonym w grupie kodów 098
		/// </summary>
		[DataMember]
		public string NieobecnoscKod
		{
			// Normalised like the other codes but to length 3.
			get { return _nieobecnoscKod.Normalny(TraktowaniaZnakow.ZapietyDoDługości, 3); }
			set { _nieobecnoscKod = value.Normalny(TraktowaniaZnakow.ZapietyDoDługości, 3); }
		}
		/// <summary>
		/// Opis skutkujący z wprowadzenia znacznika nieobecności
		/// </summary>
		[DataMember]
		public string NieobecnoscOpis
		{
			get { return _nieobecnoscOpis.Normalny(); }
			set { _nieobecnoscOpis = value.Normalny(); }
		}
		/// <summary>
		/// Numer ewidencyjny pracownika.
		/// </summary>
		[DataMember]
		public Int32 NumerEwidencyjny
		{
			get { return _numerEwidencyjny; }
			set { _numerEwidencyjny = value; }
		}
		/// <summary>
		/// Read-only text of the two times in 24-hour form with invariant culture, e.g. 08:00 and
		/// 16:30 give "08:00 - 16:30"; it has no DataMember attribute.
		/// </summary>
		public string OdDo
		{
			get { return GodzinaOd.ToString("HH:mm", CultureInfo.InvariantCulture) + " - " + GodzinaDo.ToString("HH:mm", CultureInfo.InvariantCulture); }
		}
		[DataMember]
		public string OpisZaliczonychGodzin
		{
			// The setter discards any value, so the text is always rebuilt from the four time
			// totals.
			set { }
			get
			{
				StringBuilder sb = new StringBuilder();
				// Parts appear only for non-zero totals and in a fixed order; e.g. CzasNorma 8h
				// and Czas50 1h30 give "Zaliczono pracę w czasie normalnym: 08:00, nadgodzinach
				// 50%: 01:30". The hh format shows only the hours within a day, so 25 hours prints
				// as 01:00.
				if (CzasNorma != TimeSpan.Zero) sb.Append(", czasie normalnym: " + CzasNorma.ToString(@"hh\:mm"));
				if (Czas50 != TimeSpan.Zero) sb.Append(", nadgodzinach 50%: " + Czas50.ToString(@"hh\:mm"));
				if (Czas100 != TimeSpan.Zero) sb.Append(", nadgodzinach 100%: " + Czas100.ToString(@"hh\:mm"));
				if (CzasNoc != TimeSpan.Zero) sb.Append(", nocy: " + CzasNoc.ToString(@"hh\:mm"));
				// Each part starts with ", "; ToString(2, ...) drops the leading comma and space,
				// so one space follows "w". When every time is zero the result is an empty string.
				return sb.Length > 0 ? ("Zaliczono pracę w " + sb.ToString(2, sb.Length - 2)) : string.Empty;
			}
		}
		/// <summary>
		/// Kod projektu zgodnie ze wykazem w grupie kodów 020 w celu obsługi rozliczeń ze Zlecaeniodawcą. Jeżeli w projekcie określono kod z grupy 137 w celu umożlwienia rejestracji czasu na 2 i więcej równoczesnych projektach, to kod projektu wymagalny.
		/// </summary>
		[DataMember]
		public string Projekt
		{
			// Normalised to length 20; the same value is the GLOBE lookup key in Kontroluj and is
			// sent trimmed as NRZLEC to K_ERCP.
			get { return _projekt.Normalny(TraktowaniaZnakow.ZapietyDoDługości, 20); }
			set { _projekt = value.Normalny(TraktowaniaZnakow.ZapietyDoDługości, 20); }
		}
		/// <summary>
		/// Rodzaj odbicia: początek pracy, zakończenie pracy, nadgonienie czasu, wykonanie czynności
		/// </summary>
		[DataMember]
		public RodzajeOdbic Rodzaj
		{
			// Assigning the zero value of RodzajeOdbic stores Czynnosc instead, so this setter
			// never leaves the kind at zero.
			set { _rodzaj = value != 0 ? value : RodzajeOdbic.Czynnosc; }
			// Repairs a zero field, which the second constructor can write directly, by storing
			// Czynnosc before returning it.
			get { return _rodzaj == 0 ? (_rodzaj = RodzajeOdbic.Czynnosc) : _rodzaj; }
		}
		/// <summary>
		/// Kod rysunku zgodnie z wykazem określonym w grupie kodów 093
		/// </summary>
		[DataMember]
		public string Rysunek
		{
			// Normalised to length 50; Kontroluj checks it only when it is not blank.
			get { return _rysunek.Normalny(TraktowaniaZnakow.ZapietyDoDługości, 50); }
			set { _rysunek = value.Normalny(TraktowaniaZnakow.ZapietyDoDługości, 50); }
		}

		#endregion

		#region konstruktory

		/// <summary>
		/// Leaves every field at its initialiser: a fresh Gid, today's date as Dzien, kind Czynnosc
		/// and both times at midnight, so Czas reads as zero.
		/// </summary>
		public Odbicie()
		{
		}

		public Odbicie(Int32 pNumerEwidencyjny, RodzajeOdbic pRodzaj)
		{
			// Writes the fields directly, bypassing the Rodzaj setter; a zero kind is mapped to
			// Czynnosc only when Rodzaj is next read.
			_numerEwidencyjny = pNumerEwidencyjny;
			_rodzaj = pRodzaj;
		}

		#endregion

		#region metody publiczne

		#region metody kopiujące

		public object Clone()
		{
			// MemberwiseClone copies every field, including Gid and the auto-properties, so the
			// clone keeps the same identity and row key.
			Odbicie o = this.MemberwiseClone() as Odbicie;
			// The collection is rebuilt so that adding or removing acceptances on the clone does
			// not change the original; the items are Guid values, so copying them is enough.
			o._akceptacje = new Collection<Guid>();
			foreach (Guid id in this.Akceptacje)
				o._akceptacje.Add(id);
			return o;
		}

		#endregion

		/// <summary>
		/// Opens its own connection and transaction, commits when the delete succeeds, and rolls
		/// back and rethrows on any exception; the transaction is disposed in every case.
		/// </summary>
		public void DELETE(String pStringPolaczenia)
		{
			using (SqlConnection lPolaczenie = new SqlConnection(pStringPolaczenia))
			{
				lPolaczenie.Open();
				SqlTransaction lTranzakcja = lPolaczenie.BeginTransaction();
				try { DELETE(lPolaczenie, lTranzakcja); lTranzakcja.Commit(); }
				catch { lTranzakcja.Rollback(); throw; }
				finally { lTranzakcja.Dispose(); }
			}
		}

		public void DELETE(SqlConnection pPolaczenie, SqlTransaction pTranzakcja)
		{
			// Removes rows by Gid only; when no row matches, nothing is reported and the method
			// returns normally.
			string CommandText = @"DELETE FROM K_RCP2016_ODBICIA WHERE GID = @GID";
			using (SqlCommand cmd = new SqlCommand(CommandText, pPolaczenie))
			{
				cmd.Transaction = pTranzakcja;
				cmd.Parameters.AddWithValue("GID", this.Gid);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Writes every persisted field as one row of K_RCP2016_ODBICIA inside the caller's
		/// transaction and returns true when at least one row was affected; the caller decides
		/// whether to commit.
		/// </summary>
		public Boolean INSERT(SqlConnection pPolaczenie, SqlTransaction pTranzakcja)
		{
			string CommandText = @"INSERT INTO K_RCP2016_ODBICIA (AKCEPRACJAADMINISTRATORA,AKCEPTACJAKADR,AKCEPTACJAKIEROWNIKA,AKCEPTACJAPRACOWNIKA,AKCEPTACJE,AKCEPTUJACYDNIA,CZAS,CZAS100,CZAS50,CZASNOC,CZASNORMA,CZYNNOSC,DZIEN,GID,GODZINADO,GODZINAOD,KOMPLET,KTO,MIEJSCE,NREWID,PROJEKT,RODZAJ,RYSUNEK) VALUES (@AKCEPRACJAADMINISTRATORA,@AKCEPTACJAKADR,@AKCEPTACJAKIEROWNIKA,@AKCEPTACJAPRACOWNIKA,@AKCEPTACJE,@AKCEPTUJACYDNIA,@CZAS,@CZAS100,@CZAS50,@CZASNOC,@CZASNORMA,@CZYNNOSC,@DZIEN,@GID,@GODZINADO,@GODZINAOD,@KOMPLET,@KTO,@MIEJSCE,@NREWID,@PROJEKT,@RODZAJ,@RYSUNEK)";

			using (SqlCommand cmd = new SqlCommand(CommandText, pPolaczenie))
			{
				cmd.Parameters.AddWithValue("AKCEPRACJAADMINISTRATORA", CzyAkcepracjaAdministratora);
				cmd.Parameters.AddWithValue("AKCEPTACJAKADR", CzyAkcepracjaKadr);
				cmd.Parameters.AddWithValue("AKCEPTACJAKIEROWNIKA", CzyAkcepracjaKierownika);
				cmd.Parameters.AddWithValue("AKCEPTACJAPRACOWNIKA", CzyAkcepracjaPracownika);
				// The acceptance ids are stored as a single text value produced by JakoString.
				cmd.Parameters.AddWithValue("AKCEPTACJE", Akceptacje.JakoString());
				cmd.Parameters.AddWithValue("AKCEPTUJACYDNIA", AkceptujacyDnia);
				// Times are stored as total minutes; reading Czas here recomputes it for the
				// Czynnosc kind, so 8:30 is stored as 510.
				cmd.Parameters.AddWithValue("CZAS", Czas.TotalMinutes);
				cmd.Parameters.AddWithValue("CZAS100", Czas100.TotalMinutes);
				cmd.Parameters.AddWithValue("CZAS50", Czas50.TotalMinutes);
				cmd.Parameters.AddWithValue("CZASNOC", CzasNoc.TotalMinutes);
				cmd.Parameters.AddWithValue("CZASNORMA", CzasNorma.TotalMinutes);
				cmd.Parameters.AddWithValue("CZYNNOSC", Czynnosc);
				cmd.Parameters.AddWithValue("DZIEN", Dzien);
				cmd.Parameters.AddWithValue("GID", Gid);
				cmd.Parameters.AddWithValue("GODZINADO", GodzinaDo);
				cmd.Parameters.AddWithValue("GODZINAOD", GodzinaOd);
				cmd.Parameters.AddWithValue("KOMPLET", Komplet);
				cmd.Parameters.AddWithValue("KTO", Kto);
				cmd.Parameters.AddWithValue("MIEJSCE", Miejsce);
				cmd.Parameters.AddWithValue("NREWID", NumerEwidencyjny);
				cmd.Parameters.AddWithValue("PROJEKT", Projekt);
				// The enum is stored as its integer value.
				cmd.Parameters.AddWithValue("RODZAJ", (int)Rodzaj);
				cmd.Parameters.AddWithValue("RYSUNEK", Rysunek);
				cmd.Transaction = pTranzakcja;
				return cmd.ExecuteNonQuery() > 0;
			}
		}

		/// <summary>
		/// Commits only when the inner INSERT reports a row; otherwise it rolls back and returns
		/// false. Exceptions roll back and are rethrown.
		/// </summary>
		public Boolean INSERT(String pStringPolaczenia)
		{
			using (SqlConnection lPolaczenie = new SqlConnection(pStringPolaczenia))
			{
				lPolaczenie.Open();
				SqlTransaction lTranzakcja = lPolaczenie.BeginTransaction();
				try { if (INSERT(lPolaczenie, lTranzakcja)) { lTranzakcja.Commit(); return true; } else { lTranzakcja.Rollback(); return false; } }
				catch { lTranzakcja.Rollback(); throw; }
				finally { lTranzakcja.Dispose(); }
			}
		}

		/// <summary>
		/// Same transaction wrapper as DELETE: the boolean from the inner call is discarded, and
		/// the transaction commits whenever no exception occurs, even when nothing was written.
		/// </summary>
		public void INSERTUPDATE_K_ERCP(String pStringPolaczenia)
		{
			using (SqlConnection lPolaczenie = new SqlConnection(pStringPolaczenia))
			{
				lPolaczenie.Open();
				SqlTransaction lTranzakcja = lPolaczenie.BeginTransaction();
				try { INSERTUPDATE_K_ERCP(lPolaczenie, lTranzakcja); lTranzakcja.Commit(); }
				catch { lTranzakcja.Rollback(); throw; }
				finally { lTranzakcja.Dispose(); }
			}
		}

		/// <summary>
		/// Modyfikuje/dodaje do bazy rejestr K_ERCP
		/// </summary>
		/// <param name="pPolaczenie"></param>
		/// <param name="pTranzakcja"></param>
		/// <returns></returns>
		public Boolean INSERTUPDATE_K_ERCP(SqlConnection pPolaczenie, SqlTransaction pTranzakcja)
		{
			// Only the Czynnosc kind is mirrored into K_ERCP; other kinds return false without
			// touching the database. Otherwise the row with this Gid is updated, and when no row
			// matched a new one is inserted, all inside the caller's transaction.
			if (this.Rodzaj != RodzajeOdbic.Czynnosc) return false; else
			{
				bool b = false;
				List<SqlParameter> _ERCP = new List<SqlParameter>();
				// Values follow the K_ERCP text layout: codes are trimmed, dates are yyyyMMdd and
				// times are HHmm, e.g. a start at 08:05 gives GOD "0805".
				_ERCP.Add(new SqlParameter("CZYNNOSC", Czynnosc.Trim()));
				_ERCP.Add(new SqlParameter("DZIEN", Dzien.ToString("yyyyMMdd")));
				// DZIENOD and DZIENDO come from the times, not from Dzien, so an activity from
				// 22:00 to 06:00 the next day has two different dates.
				_ERCP.Add(new SqlParameter("DZIENDO", GodzinaDo.ToString("yyyyMMdd")));
				_ERCP.Add(new SqlParameter("DZIENOD", GodzinaOd.ToString("yyyyMMdd")));
				_ERCP.Add(new SqlParameter("G100", this.Czas100 > TimeSpan.Zero ? this.Czas100.ToString(@"hh\:mm") : ""));
				_ERCP.Add(new SqlParameter("G50", this.Czas50 > TimeSpan.Zero ? this.Czas50.ToString(@"hh\:mm") : ""));
				_ERCP.Add(new SqlParameter("GDO", GodzinaDo.ToString("HHmm")));
				_ERCP.Add(new SqlParameter("GOD", GodzinaOd.ToString("HHmm")));
				_ERCP.Add(new SqlParameter("GID", Gid));
				_ERCP.Add(new SqlParameter("GNOCNE", this.CzasNoc > TimeSpan.Zero ? this.CzasNoc.ToString(@"hh\:mm") : ""));
				_ERCP.Add(new SqlParameter("GNORMA", this.CzasNorma > TimeSpan.Zero ? this.CzasNorma.ToString(@"hh\:mm") : ""));
				// ID and IDKAR both hold the Gid as text; only the INSERT below writes them.
				_ERCP.Add(new SqlParameter("ID", Gid.ToString()));
				_ERCP.Add(new SqlParameter("IDKAR", Gid.ToString()));
				// KOMPLET goes through DajDBDecimal here, whereas K_RCP2016_ODBICIA receives the
				// text.
				_ERCP.Add(new SqlParameter("KOMPLET", Komplet.DajDBDecimal()));
				_ERCP.Add(new SqlParameter("KTO", Kto));
				_ERCP.Add(new SqlParameter("MIEJSCE", this.Miejsce.Trim()));
				_ERCP.Add(new SqlParameter("NREWID", this.NumerEwidencyjny));
				_ERCP.Add(new SqlParameter("NRZLEC", Projekt.Trim()));
				_ERCP.Add(new SqlParameter("RYSUNEK", this.Rysunek.Trim()));
				// SUMA and the G100/G50/GNOCNE/GNORMA columns are "hh:mm" text, empty when the
				// time is zero. The "hh" format shows only the hours part of the day, so a
				// duration of 24h or more loses its days; Kontroluj rejects spans of one day or
				// more for this reason.
				_ERCP.Add(new SqlParameter("SUMA", this.Czas > TimeSpan.Zero ? this.Czas.ToString(@"hh\:mm") : ""));
				// SUMA_G and SUMA_M are the hours and minutes parts of Czas, e.g. 510 minutes
				// gives 8 and 30; like SUMA, they drop whole days.
				_ERCP.Add(new SqlParameter("SUMA_G", this.Czas.Hours));
				_ERCP.Add(new SqlParameter("SUMA_M", this.Czas.Minutes));
				string UpdateCommand = @"UPDATE K_ERCP SET CZYNNOSC = @CZYNNOSC,DZIEN = @DZIEN,DZIENDO = @DZIENDO,DZIENOD = @DZIENOD,G100 = @G100,G50 = @G50,GDO = @GDO,GNOCNE = @GNOCNE,GNORMA = @GNORMA,GOD = @GOD,KOMPLET = @KOMPLET,KTO = @KTO,MIEJSCE = @MIEJSCE,NREWID = @NREWID,NRZLEC = @NRZLEC,RYSUNEK = @RYSUNEK,SUMA = @SUMA,SUMA_G = @SUMA_G,SUMA_M = @SUMA_M WHERE GID = @GID";
				using (SqlCommand ERCPUpdate = new SqlCommand(UpdateCommand, pPolaczenie))
				{
					ERCPUpdate.Parameters.AddRange(_ERCP.ToArray());
					ERCPUpdate.Transaction = pTranzakcja;
					// b is true when an existing K_ERCP row with this Gid was updated.
					b = ERCPUpdate.ExecuteNonQuery() > 0;
				}
				if (!b)
				{
					// New SqlParameter objects are built because a SqlParameter already held by
					// the update command's collection cannot be added to another command's
					// collection; SqlClient throws if it is.
					_ERCP.Clear();
					_ERCP.Add(new SqlParameter("CZYNNOSC", Czynnosc.Trim()));
					_ERCP.Add(new SqlParameter("DZIEN", Dzien.ToString("yyyyMMdd")));
					_ERCP.Add(new SqlParameter("DZIENDO", GodzinaDo.ToString("yyyyMMdd")));
					_ERCP.Add(new SqlParameter("DZIENOD", GodzinaOd.ToString("yyyyMMdd")));
					_ERCP.Add(new SqlParameter("G100", this.Czas100 > TimeSpan.Zero ? this.Czas100.ToString(@"hh\:mm") : ""));
					_ERCP.Add(new SqlParameter("G50", this.Czas50 > TimeSpan.Zero ? this.Czas50.ToString(@"hh\:mm") : ""));
					_ERCP.Add(new SqlParameter("GDO", GodzinaDo.ToString("HHmm")));
					_ERCP.Add(new SqlParameter("GOD", GodzinaOd.ToString("HHmm")));
					_ERCP.Add(new SqlParameter("GID", Gid));
					_ERCP.Add(new SqlParameter("GNOCNE", this.CzasNoc > TimeSpan.Zero ? this.CzasNoc.ToString(@"hh\:mm") : ""));
					_ERCP.Add(new SqlParameter("GNORMA", this.CzasNorma > TimeSpan.Zero ? this.CzasNorma.ToString(@"hh\:mm") : ""));
					_ERCP.Add(new SqlParameter("ID", Gid.ToString()));
					_ERCP.Add(new SqlParameter("IDKAR", Gid.ToString()));
					_ERCP.Add(new SqlParameter("KOMPLET", Komplet.DajDBDecimal()));
					_ERCP.Add(new SqlParameter("KTO", Kto));
					_ERCP.Add(new SqlParameter("MIEJSCE", this.Miejsce.Trim()));
					_ERCP.Add(new SqlParameter("NREWID", this.NumerEwidencyjny));
					_ERCP.Add(new SqlParameter("NRZLEC", Projekt.Trim()));
					_ERCP.Add(new SqlParameter("RYSUNEK", this.Rysunek.Trim()));
					_ERCP.Add(new SqlParameter("SUMA", this.Czas > TimeSpan.Zero ? this.Czas.ToString(@"hh\:mm") : ""));
					_ERCP.Add(new SqlParameter("SUMA_G", this.Czas.Hours));
					_ERCP.Add(new SqlParameter("SUMA_M", this.Czas.Minutes));
					UpdateCommand = @"INSERT INTO K_ERCP (CZYNNOSC,DZIEN,DZIENDO,DZIENOD,G100,G50,GDO,GID,GOD,GNOCNE,GNORMA,ID,IDKAR,KOMPLET,KTO,MIEJSCE,NREWID,NRZLEC,RYSUNEK,SUMA,SUMA_G,SUMA_M) VALUES (@CZYNNOSC,@DZIEN,@DZIENDO,@DZIENOD,@G100,@G50,@GDO,@GID,@GOD,@GNOCNE,@GNORMA,@ID,@IDKAR,@KOMPLET,@KTO,@MIEJSCE,@NREWID,@NRZLEC,@RYSUNEK,@SUMA,@SUMA_G,@SUMA_M)";
					using (SqlCommand ERCPInsert = new SqlCommand(UpdateCommand, pPolaczenie))
					{
						ERCPInsert.Parameters.AddRange(_ERCP.ToArray());
						ERCPInsert.Transaction = pTranzakcja;
						// b now reports whether the insert wrote a row, and it is returned from
						// either branch.
						b = ERCPInsert.ExecuteNonQuery() > 0;
					}
				}
				return b;
			}
		}

		/// <summary>
		/// Typed form of Clone for IKlonowalny; the copy has its own Akceptacje collection.
		/// </summary>
		public Odbicie Klonuj()
		{
			return Clone() as Odbicie;
		}

		/// <summary>
		/// Przeprowadza kontrolę zdarzenia ewidencji
		/// </summary>
		/// <exception cref="FaultException">Jeżeli wystąpią błędy</exception>
		/// <param name="pStringPolaczenia">Parametry połączenia SqlClient</param>
		public void Kontroluj(String pStringPolaczenia, String pStringPolaczeniaGLOBE, String pStringPolaczeniaRaportow)
		{
			// Runs every check through the collecting overload, then throws a FaultException
			// carrying the Tytul of the first message whose Status is zero or below. Later
			// messages are not reported, and if none qualifies the method returns normally.
			Komunikaty lKomunikaty = new Komunikaty();
			this.Kontroluj(lKomunikaty, pStringPolaczenia, pStringPolaczeniaGLOBE, pStringPolaczeniaRaportow);
			foreach (Komunikat komunikat in lKomunikaty)
				if (komunikat.Status <= 0)
					throw new FaultException(komunikat.Tytul);
		}

		/// <summary>
		/// Przeprowadza kontrolę zdarzenia ewidencji
		/// </summary>
		/// <param name="pKomunikaty">Komunikacty uzupełniane o kolejne niepowodzenia podczas kontroli</param>
		/// <param name="pStringPolaczenia">Parametry połączenia SqlClient</param>
		public void Kontroluj(Komunikaty pKomunikaty, String pStringPolaczenia, String pStringPolaczeniaGLOBE, String pStringPolaczeniaRaportow)
		{
			// A null list is replaced with a local one, so the checks still run but their messages
			// stay inside this method. Checks do not stop at the first failure; each failing check
			// adds its own message.
			if (pKomunikaty == null) pKomunikaty = new Komunikaty();
			// A missing or non-positive employee number is an error for every kind.
			if (this.NumerEwidencyjny <= 0)
			{
				pKomunikaty.Add(new Komunikat(RodzajeKomunikatu.Błąd, "Nie określono numeru ewidencyjnego pracownika", "Każde odbicie musi być przypisane do konkretnego pracownika"));
			}
			// The span check runs only when the end is not before the start; a span of one day or
			// more is rejected, since K_ERCP keeps the hours of a day only.
			if (this.GodzinaOd > this.GodzinaDo)
			{
				pKomunikaty.Add(new Komunikat(RodzajeKomunikatu.Błąd, "Godzina zakończenia czynności nie może być większa od godziny jej rozpoczęcia", "Zmień godzinę zakończenia czynności"));
			}
			else
			{
				if ((this.GodzinaDo - this.GodzinaOd).TotalDays >= 1.0)
				{
					pKomunikaty.Add(new Komunikat(RodzajeKomunikatu.Błąd, "Czas wykonania czynności przekracza 24h", "Czas wykonanaia pojedynczej czynności nie może przekroczyć jednej doby, zmień godzinę zakończenia czynności"));
				}
			}
			// The code checks apply only to the Czynnosc kind; other kinds are checked only for
			// the employee number and the times.
			if (this.Rodzaj == RodzajeOdbic.Czynnosc)
			{
				if (string.IsNullOrWhiteSpace(this.Projekt))
				{
					pKomunikaty.Add(new Komunikat(RodzajeKomunikatu.Błąd, "Nie określono projektu", "Uzupełnij kod projektu"));
				}
				else
				{
					// The project is looked up through the GLOBE connection, and a null
					// description counts as a missing project.
					if (InformatorKodow.DajOpisProjektuGLOBE(pStringPolaczeniaGLOBE, this.Projekt) == null)
					{
						pKomunikaty.Add(new Komunikat(RodzajeKomunikatu.Błąd, "Projekt '" + this.Projekt + "' nie istnieje", "Wybierz kod istniejącego projektu"));
					}
				}
				if (string.IsNullOrWhiteSpace(this.Czynnosc))
				{
					pKomunikaty.Add(new Komunikat(RodzajeKomunikatu.Błąd, "Nie określono czynności", "Uzupełnij kod czynności"));
				}
				else
				{
					// Activity codes are looked up in group 138 over the main connection.
					if (InformatorKodow.DajOpisKodu(138, Czynnosc, pStringPolaczenia) == null)
					{
						pKomunikaty.Add(new Komunikat(RodzajeKomunikatu.Błąd, "Czynność '" + this.Czynnosc + "' nie istnieje", "Wybierz kod istniejącej czynności"));
					}
				}
				if (string.IsNullOrWhiteSpace(this.Miejsce))
				{
					pKomunikaty.Add(new Komunikat(RodzajeKomunikatu.Błąd, "Nie określono miejsca", "Uzupełnij kod miejsca"));
				}
				else
				{
					if (InformatorKodow.DajOpisKodu(140, this.Miejsce, pStringPolaczenia) == null)
					{
						pKomunikaty.Add(new Komunikat(RodzajeKomunikatu.Błąd, "Miejsce '" + this.Miejsce + "' nie istnieje", "Określ w konfiguracji kod istniejącego miejsca"));
					}
				}
				// The drawing is optional. When it is given, it is looked up together with Projekt
				// over the reports connection, even if Projekt was blank and already reported.
				if (!string.IsNullOrWhiteSpace(this.Rysunek))
				{
					if (InformatorKodow.DajOpisRysunku(pStringPolaczeniaRaportow, this.Projekt, this.Rysunek) == null)
					{
						pKomunikaty.Add(new Komunikat(RodzajeKomunikatu.Błąd, "Rysunek '" + this.Rysunek + "' nie istnieje", "Wybierz kod istniejącego rysunku"));
					}
				}
			}
		}

		/// <summary>
		/// Builds a one-line description: the kind name in quotes, then the day and both times with
		/// invariant culture, then each code only when it is not blank, such as ", projekt: 'P1'".
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(@"'" + Rodzaj.ToString() + "'");
			sb.Append(@", dzień " + Dzien.ToString("yyyy.MM.dd", CultureInfo.InvariantCulture));
			sb.Append(@", rozpoczęta o " + GodzinaOd.ToString("yyyy.MM.dd HH:mm", CultureInfo.InvariantCulture));
			sb.Append(@", zakończona o " + GodzinaDo.ToString("yyyy.MM.dd HH:mm", CultureInfo.InvariantCulture));
			if (!string.IsNullOrWhiteSpace(Projekt)) sb.Append(@", projekt: '" + Projekt + "'");
			if (!string.IsNullOrWhiteSpace(Czynnosc)) sb.Append(@", czynność: '" + Czynnosc + "'");
			if (!string.IsNullOrWhiteSpace(Rysunek)) sb.Append(@", rysunek: '" + Rysunek + "'");
			if (!string.IsNullOrWhiteSpace(Komplet)) sb.Append(@", komplet: '" + Komplet + "'");
			if (!string.IsNullOrWhiteSpace(Miejsce)) sb.Append(@", miejsce: '" + Miejsce + "'");
			return sb.ToString();
		}

		/// <summary>
		/// Updates the K_RCP2016_ODBICIA row matching Gid with every persisted field. When no row
		/// matches, it calls INSERT on the same connection and transaction, so it works as
		/// insert-or-update and returns INSERT's result.
		/// </summary>
		public Boolean UPDATE(SqlConnection pPolaczenie, SqlTransaction pTranzakcja)
		{
			string CommandText = @"UPDATE K_RCP2016_ODBICIA SET AKCEPRACJAADMINISTRATORA = @AKCEPRACJAADMINISTRATORA,AKCEPTACJAKADR = @AKCEPTACJAKADR,AKCEPTACJAKIEROWNIKA = @AKCEPTACJAKIEROWNIKA,AKCEPTACJAPRACOWNIKA = @AKCEPTACJAPRACOWNIKA,AKCEPTACJE = @AKCEPTACJE,AKCEPTUJACYDNIA = @AKCEPTUJACYDNIA,CZAS = @CZAS,CZAS100 = @CZAS100,CZAS50 = @CZAS50,CZASNOC = @CZASNOC,CZASNORMA = @CZASNORMA,CZYNNOSC = @CZYNNOSC,DZIEN = @DZIEN,GID = @GID,GODZINADO = @GODZINADO,GODZINAOD = @GODZINAOD,KOMPLET = @KOMPLET,KTO = @KTO,MIEJSCE = @MIEJSCE,NREWID = @NREWID,PROJEKT = @PROJEKT,RODZAJ = @RODZAJ,RYSUNEK = @RYSUNEK WHERE GID = @GID";

			using (SqlCommand cmd = new SqlCommand(CommandText, pPolaczenie))
			{
				cmd.Parameters.AddWithValue("AKCEPRACJAADMINISTRATORA", CzyAkcepracjaAdministratora);
				cmd.Parameters.AddWithValue("AKCEPTACJAKADR", CzyAkcepracjaKadr);
				cmd.Parameters.AddWithValue("AKCEPTACJAKIEROWNIKA", CzyAkcepracjaKierownika);
				cmd.Parameters.AddWithValue("AKCEPTACJAPRACOWNIKA", CzyAkcepracjaPracownika);
				cmd.Parameters.AddWithValue("AKCEPTACJE", Akceptacje.JakoString());
				cmd.Parameters.AddWithValue("AKCEPTUJACYDNIA", AkceptujacyDnia);
				cmd.Parameters.AddWithValue("CZAS", Czas.TotalMinutes);
				cmd.Parameters.AddWithValue("CZAS100", Czas100.TotalMinutes);
				cmd.Parameters.AddWithValue("CZAS50", Czas50.TotalMinutes);
				cmd.Parameters.AddWithValue("CZASNOC", CzasNoc.TotalMinutes);
				cmd.Parameters.AddWithValue("CZASNORMA", CzasNorma.TotalMinutes);
				cmd.Parameters.AddWithValue("CZYNNOSC", Czynnosc);
				cmd.Parameters.AddWithValue("DZIEN", Dzien);
				cmd.Parameters.AddWithValue("GID", Gid);
				cmd.Parameters.AddWithValue("GODZINADO", GodzinaDo);
				cmd.Parameters.AddWithValue("GODZINAOD", GodzinaOd);
				cmd.Parameters.AddWithValue("KOMPLET", Komplet);
				cmd.Parameters.AddWithValue("KTO", Kto);
				cmd.Parameters.AddWithValue("MIEJSCE", Miejsce);
				cmd.Parameters.AddWithValue("NREWID", NumerEwidencyjny);
				cmd.Parameters.AddWithValue("PROJEKT", Projekt);
				cmd.Parameters.AddWithValue("RODZAJ", (int)Rodzaj);
				cmd.Parameters.AddWithValue("RYSUNEK", Rysunek);
				cmd.Transaction = pTranzakcja;
				if (cmd.ExecuteNonQuery() == 0)
				{
					// INSERT builds its own command, so these parameters are not reused there.
					return INSERT(pPolaczenie, pTranzakcja);
				}
				else return true;
			}
		}

		/// <summary>
		/// Commits only when the insert-or-update reports success; false rolls back, and exceptions
		/// roll back and are rethrown.
		/// </summary>
		public Boolean UPDATE(String pStringPolaczenia)
		{
			using (SqlConnection lPolaczenie = new SqlConnection(pStringPolaczenia))
			{
				lPolaczenie.Open();
				SqlTransaction lTranzakcja = lPolaczenie.BeginTransaction();
				try { if (UPDATE(lPolaczenie, lTranzakcja)) { lTranzakcja.Commit(); return true; } else { lTranzakcja.Rollback(); return false; } }
				catch { lTranzakcja.Rollback(); throw; }
				finally { lTranzakcja.Dispose(); }
			}
		}

		#endregion

		#region składowe publiczne

		/// <summary>
		/// Day-level data carried with the entry as data members; none of these properties appear
		/// in the SQL commands of this class.
		/// </summary>
		[DataMember] public string CharakterPracy { get; set; }
		[DataMember] public bool CzyPracaNaProjektach { get; set; }
		[DataMember] public bool CzyZaakceptowany { get; set; } = false;
		[DataMember] public bool CzyZaktualizowanoParametryDnia { get; set; } = false;
		[DataMember] public decimal Etat { get; set; }
		[DataMember] public TimeSpan? GodzinaOdGrafiku { get; set; }
		[DataMember] public TimeSpan? GodzinaDoGrafiku { get; set; }
		[DataMember] public TimeSpan GodzinGrafiku { get; set; } = TimeSpan.Zero;
		[DataMember] public string Imie { get; set; } = string.Empty;
		[DataMember] public string Nazwisko { get; set; } = string.Empty;
		[DataMember] public int IloscZarejestrowanychCzynnosci { get; set; } = 0;
		[DataMember] public string Kalendarz { get; set; } = string.Empty;
		[DataMember] public string OpisDnia { get; set; } = string.Empty;

		#endregion
	}

}
