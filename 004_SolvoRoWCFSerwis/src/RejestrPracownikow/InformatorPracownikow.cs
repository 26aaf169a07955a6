using SolvoRo.Fundament;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;

namespace SolvoRo.WCF.Serwis.RejestrPracownikow
{
  /// <summary>
  /// Czyta pracowników z umów (K_K1) i danych osób (K_OSOBY, K_OSOBY1).
  /// </summary>
  public static class InformatorPracownikow
  {
    /// <summary>
    /// Dostarcza pracowników z umową rozpoczętą do dnia parametrów (domyślnie dziś), po jednym
    /// na numer ewidencyjny (umowa najpóźniej rozpoczęta). Bez zwolnionych: tylko z umową ważną
    /// w tym dniu i bez rozwiązania (K_OSOBY.DATRUM przed dniem z podaną przyczyną SPRUM).
    /// Bez uprawnień do wszystkich pracowników: tylko użytkownik i jego podlegli. Na życzenie tylko
    /// pracownicy z dniami okresu akceptacji, których użytkownik jeszcze nie zaakceptował.
    /// </summary>
    public static Pracownicy Daj(ParametryWyboruPracownikow pParametry, string pStringPolaczenia)
    {
      if (null == pParametry)
        throw new System.ArgumentNullException(nameof(pParametry), "Parametry wyboru pracowników nie zostały przekazane parametrem");

      var wynik = new Pracownicy();
      var dzien = (pParametry.Dzien ?? DateTime.Today).Date;

      using (var polaczenie = new SqlConnection(pStringPolaczenia))
      {
        polaczenie.Open();

        using (var komenda = new SqlCommand())
        {
          komenda.Connection = polaczenie;

          var zapytanie = "SELECT A.*,B.IMIE,B.NAZWISKO,B.DATRUM,B.SPRUM,C.ZEWN_KARTA,C.ZEWN_PROJEKT FROM K_K1 A"
            + " LEFT OUTER JOIN K_OSOBY B ON B.NREWID = A.NREWID LEFT OUTER JOIN K_OSOBY1 C ON C.NREWID = A.NREWID"
            + " WHERE A.DU <= @DZIEN";
          komenda.Parameters.AddWithValue("DZIEN", dzien.ToString("yyyyMMdd", CultureInfo.InvariantCulture));

          if (!pParametry.CzyUwzgledniacZwolnionych)
            zapytanie += " AND (A.DR = '' OR A.DR >= @DZIEN)";

          if (!pParametry.Uzytkownik.CzyUprawnieniaDoWszystkichPracownikow)
          {
            var widoczni = new List<int> { pParametry.Uzytkownik.NumerEwidencyjny };
            foreach (var numer in pParametry.Uzytkownik.PodlegliNumeryEwidencyjne)
              if (!widoczni.Contains(numer))
                widoczni.Add(numer);

            var nazwy = new List<string>();
            foreach (var numer in widoczni)
            {
              nazwy.Add("@WIDOCZNY" + nazwy.Count.ToString(CultureInfo.InvariantCulture));
              komenda.Parameters.AddWithValue(nazwy[nazwy.Count - 1].Substring(1), numer);
            }
            zapytanie += " AND A.NREWID IN (" + string.Join(",", nazwy) + ")";
          }

          if (pParametry.CzyTylkoZNieZaakceptowanymiDniami)
          {
            // Dzień niezaakceptowany przez użytkownika: jak w MenadzerOdbic.Akceptuj, jego Gid nie
            // występuje w AKCEPTACJE.
            zapytanie += " AND EXISTS (SELECT O.GID FROM K_RCP2016_ODBICIA O WHERE O.NREWID = A.NREWID"
              + " AND O.DZIEN >= @OKRESOD AND O.DZIEN <= @OKRESDO AND UPPER(O.AKCEPTACJE) NOT LIKE @GIDX)";
            komenda.Parameters.AddWithValue("OKRESOD", pParametry.OkresAkceptacjiOd.Date);
            komenda.Parameters.AddWithValue("OKRESDO", pParametry.OkresAkceptacjiDo.Date);
            komenda.Parameters.AddWithValue("GIDX", "%" + pParametry.Uzytkownik.Gid.ToString().ToUpper(CultureInfo.InvariantCulture) + "%");
          }

          komenda.CommandText = zapytanie + " ORDER BY A.NREWID,A.DU DESC";

          using (var czytelnik = komenda.ExecuteReader())
          {
            while (czytelnik.Read())
            {
              var pracownik = new Pracownik(czytelnik);

              if (wynik.Count > 0 && wynik[wynik.Count - 1].NumerEwidencyjny == pracownik.NumerEwidencyjny)
                continue;

              var datRum = czytelnik["DATRUM"].DajDBDateTimeNullable();
              if (!pParametry.CzyUwzgledniacZwolnionych && datRum.HasValue && datRum.Value < dzien && !string.IsNullOrWhiteSpace(czytelnik["SPRUM"].DajDBString()))
                continue;

              wynik.Add(pracownik);
            }
          }
        }
      }

      return wynik;
    }
  }
}
