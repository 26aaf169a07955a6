/*
 * Sums the overtime minutes of one employee from K_RCP2016_ODBICIA, optionally skipping one day,
 * and returns the total as a TimeSpan.
 */
using SolvoRo.Fundament;
using System;
using System.Data.SqlClient;
using System.Diagnostics;

namespace SolvoRo.WCF.Serwis.RejestrNadgodzin
{
  public sealed class InformatorNadgodzin
  {
    /// <summary>
    /// Dostarcza informację na temat ilości przepracowanych 50% i 100% nadgodzin w bieżącym roku
    /// </summary>
    public TimeSpan DajIloscNadgodzinPrzepracowanaWRoku(int pNumerEwidencyjny, string pStringPolaczenia, DateTime? pIgnorowanyDzien = default(DateTime?))
    {
      var wynik = TimeSpan.Zero;
      var zapytanie = "SELECT CZAS50,CZAS100,DZIEN FROM K_RCP2016_ODBICIA WHERE NREWID = @NREWID";

      // With no debugger attached, only rows from the first day of the current year onward are
      // counted; under a debugger, all years are included.
      if (!Debugger.IsAttached)
        zapytanie += " AND DZIEN >= @DZIEN";

      if (pIgnorowanyDzien.HasValue)
        zapytanie += " AND DZIEN <> @IGNOROWANYDZIEN";

      using (var polaczenie = new SqlConnection(pStringPolaczenia))
      {
        polaczenie.Open();

        using (var komenda = new SqlCommand(zapytanie, polaczenie))
        {
          komenda.Parameters.AddWithValue("NREWID", pNumerEwidencyjny);
          // Added even when the query lacks @DZIEN; dates are sent as yyyyMMdd text for comparison
          // with DZIEN.
          komenda.Parameters.AddWithValue("DZIEN", new DateTime(DateTime.Today.Year, 1, 1).ToString("yyyyMMdd"));

          if (pIgnorowanyDzien.HasValue)
          {
            komenda.Parameters.AddWithValue("IGNOROWANYDZIEN", pIgnorowanyDzien.Value.ToString("yyyyMMdd"));
          }

          using (var czytelnik = komenda.ExecuteReader())
          {
            while (czytelnik.Read())
            {
              var dzien = czytelnik["DZIEN"].DajDBDateTime();
              // The columns hold minutes: CZAS50 90 and CZAS100 30 add 2 hours to the total.
              var czas50 = TimeSpan.FromMinutes(czytelnik["CZAS50"].DajDBDouble());
              var czas100 = TimeSpan.FromMinutes(czytelnik["CZAS100"].DajDBDouble());

              // A row is summed only when at least one value is positive; then both values are
              // added as they are.
              if (czas50 > TimeSpan.Zero || czas100 > TimeSpan.Zero)
              {
                wynik += czas50 + czas100;
              }
            }
          }
        }
      }

      return wynik;
    }
  }
}
