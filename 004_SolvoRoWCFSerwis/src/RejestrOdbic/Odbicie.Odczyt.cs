/*
 * Builds an Odbicie from one stored punch row and exposes its start and end moments as WCF data
 * members. The reader constructor copies each column of the current row through the DajDB*
 * conversions into properties or backing fields. The caller must already have moved the reader
 * onto a row with Read before constructing.
 */
using System;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using SolvoRo.Fundament;

namespace SolvoRo.WCF.Serwis.RejestrOdbic
{
	public sealed partial class Odbicie
	{
		/// <summary>
		/// Początek odbicia (data i godzina)
		/// </summary>
		[DataMember]
		public DateTime GodzinaOd
		{
			get { return _godzinaOd; }
			set { _godzinaOd = value; }
		}

		/// <summary>
		/// Koniec odbicia (data i godzina)
		/// </summary>
		[DataMember]
		public DateTime GodzinaDo
		{
			get { return _godzinaDo; }
			set { _godzinaDo = value; }
		}

		/// <summary>
		/// Tworzy odbicie z bieżącego wiersza tabeli K_RCP2016_ODBICIA (kolumny jak w INSERT/UPDATE).
		/// </summary>
		public Odbicie(SqlDataReader pCzytelnik)
		{
			// Checked before any column access, so a missing reader fails here rather than on the
			// first indexer call.
			if (pCzytelnik == null)
				throw new ArgumentNullException("Czytelnik tabeli odbić musi być przekazany parametrem");

			CzyAkcepracjaAdministratora = pCzytelnik["AKCEPRACJAADMINISTRATORA"].DajDBBoolean();
			CzyAkcepracjaKadr = pCzytelnik["AKCEPTACJAKADR"].DajDBBoolean();
			CzyAkcepracjaKierownika = pCzytelnik["AKCEPTACJAKIEROWNIKA"].DajDBBoolean();
			CzyAkcepracjaPracownika = pCzytelnik["AKCEPTACJAPRACOWNIKA"].DajDBBoolean();
			// InformatorPracownikow.Daj searches this same AKCEPTACJE text for a user's Gid with
			// LIKE to find days that user has not accepted.
			Akceptacje = pCzytelnik["AKCEPTACJE"].DajDBString().JakoKolekcjaGuid();
			AkceptujacyDnia = pCzytelnik["AKCEPTUJACYDNIA"].DajDBGuid();
			// CZAS* są minutami (INSERT zapisuje TotalMinutes).
			_czas = pCzytelnik["CZAS"].DajDBDouble();
			_czas100 = pCzytelnik["CZAS100"].DajDBDouble();
			_czas50 = pCzytelnik["CZAS50"].DajDBDouble();
			_czasNoc = pCzytelnik["CZASNOC"].DajDBDouble();
			_czasNorma = pCzytelnik["CZASNORMA"].DajDBDouble();
			Czynnosc = pCzytelnik["CZYNNOSC"].DajDBString();
			Dzien = pCzytelnik["DZIEN"].DajDBDateTime();
			Gid = pCzytelnik["GID"].DajDBGuid();
			GodzinaDo = pCzytelnik["GODZINADO"].DajDBDateTime();
			GodzinaOd = pCzytelnik["GODZINAOD"].DajDBDateTime();
			Komplet = pCzytelnik["KOMPLET"].DajDBString();
			Kto = pCzytelnik["KTO"].DajDBString();
			Miejsce = pCzytelnik["MIEJSCE"].DajDBString();
			NumerEwidencyjny = pCzytelnik["NREWID"].DajDBInt();
			Projekt = pCzytelnik["PROJEKT"].DajDBString();
			// The cast does not check the value: an integer with no named RodzajeOdbic member is
			// kept as that raw number.
			Rodzaj = (RodzajeOdbic)pCzytelnik["RODZAJ"].DajDBInt();
			Rysunek = pCzytelnik["RYSUNEK"].DajDBString();
		}
	}
}
