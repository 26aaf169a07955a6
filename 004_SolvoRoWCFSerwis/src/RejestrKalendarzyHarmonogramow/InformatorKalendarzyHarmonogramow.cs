/*
 * Reads schedule times for one employee and day, either from a packed string of four-character day
 * slots or from the usp_KP_Harmonogramy procedure. Each database lookup has a connection-string
 * overload that opens and disposes a connection and then delegates to a SqlConnection overload.
 * That overload runs the procedure for the day's month, scans the rows for the matching employee
 * number and date, and parses hh:mm text. Typ 2 feeds the start-time and work-length lookups, and
 * Typ 1 feeds the end-time lookup. With pCzyCichyTryb set, errors inside the query are traced and
 * turn into null; otherwise they propagate.
 */
using SolvoRo.Fundament;
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;

namespace SolvoRo.WCF.Serwis.RejestrKalendarzyHarmonogramow
{
  public static class InformatorKalendarzyHarmonogramow
  {
    #region Czas rozpoczęcia

    public static TimeSpan? DajGodzine(string pStringGodzin, int pNumerDnia)
    {
      return DajGodzine(pStringGodzin, pNumerDnia, false);
    }

    /// <summary>
    /// Reads the four-character slot of day pNumerDnia, counting from 1, from a string with one
    /// slot per day. For example, with "08000730" and day 2 the slot is characters 4 to 7, "0730",
    /// giving 07:30. Null comes back for an empty string, a string too short for the day, a blank
    /// or "-1" slot, or text that does not parse as hhmm.
    /// </summary>
    public static TimeSpan? DajGodzine(string pStringGodzin, int pNumerDnia, bool pCzyDziesietnie)
    {
      if (string.IsNullOrEmpty(pStringGodzin))
      {
        return null;
      }
      else if (pStringGodzin.Length >= (pNumerDnia * 4))
      {
        // Trim lets a slot padded with spaces, such as "-1  ", match the checks below.
        string godzinaStr = pStringGodzin.Substring((pNumerDnia - 1) * 4, 4).Trim();

        if (string.IsNullOrEmpty(godzinaStr))
        {
          return null;
        }
        else if (godzinaStr == "-1")
        {
          return null;
        }
        else if (godzinaStr == "0000")
        {
          return TimeSpan.Zero;
        }
        else if (godzinaStr == "2400")
        {
          return TimeSpan.FromHours(24);
        }
        else if (TimeSpan.TryParseExact(godzinaStr, "hhmm", CultureInfo.InvariantCulture, out TimeSpan result))
        {
          return result;
        }
        else
        {
          return null;
        }
      }
      else
      {
        return null;
      }
    }
    #endregion Czas rozpoczęcia

    /// <summary>
    ///   Dostarcza ilość godzin pracy w dniu zgodnie z harmonogramem
    /// </summary>
    public static TimeSpan? DajIloscGodzinPracyWDniu(string pStringPolaczenia, int pNrewid, DateTime pDzien, bool pCzyCichyTryb = false)
    {
      // The connection is opened here and disposed when the overload below returns or throws. This
      // Open sits outside the overload's try, so a connection failure propagates even when
      // pCzyCichyTryb is set.
      using (var polaczenie = new SqlConnection(pStringPolaczenia))
      {
        polaczenie.Open();
        return DajIloscGodzinPracyWDniu(polaczenie, pNrewid, pDzien, pCzyCichyTryb);
      }
    }

    public static TimeSpan? DajIloscGodzinPracyWDniu(SqlConnection pPolaczenie, int pNrewid, DateTime pDzien, bool pCzyCichyTryb = false)
    {
      try
      {
        // The procedure receives only the month number, not the year, so each returned row is
        // checked below against the employee number and the full date.
        var zapytanie = "exec usp_KP_Harmonogramy @Typ,@Miesiac,@Nrewid";

        using (var cmd = new SqlCommand(zapytanie, pPolaczenie))
        {
          cmd.Parameters.AddWithValue("Miesiac", pDzien.Month);
          cmd.Parameters.AddWithValue("Typ", 2);
          cmd.Parameters.AddWithValue("Nrewid", pNrewid);

          using (var czytelnik = cmd.ExecuteReader())
          {
            // The first row that matches and parses ends the scan; rows that match but fail to
            // parse are passed over.
            while (czytelnik.Read())
            {
              var nrewid = czytelnik["Nrewid"].DajDBInt();
              var data = czytelnik["Data"].DajDBDateTime();

              if (nrewid == pNrewid && data.Date == pDzien.Date)
              {
                var godzinaStr = czytelnik["Godzina_Rozpoczecia"].DajDBString();
                var godzinaDoStr = czytelnik["Godzina_Zakonczenia"].DajDBString();

                // Only the exact hh:mm form is accepted. A missing or malformed value skips the
                // row, and null is returned if no row matches. The hours run from the start to
                // the end; an end before the start falls on the next day.
                if (TimeSpan.TryParseExact(godzinaStr, @"hh\:mm", CultureInfo.InvariantCulture, TimeSpanStyles.None, out TimeSpan result)
                  && TimeSpan.TryParseExact(godzinaDoStr, @"hh\:mm", CultureInfo.InvariantCulture, TimeSpanStyles.None, out TimeSpan resultDo))
                {
                  // Example: start 22:00 and end 06:00 give 06:00 plus one day minus 22:00, which
                  // is 8 hours. Start 08:00 and end 16:00 give 8 hours directly. Equal times give
                  // zero.
                  return resultDo >= result ? resultDo - result : resultDo + TimeSpan.FromDays(1) - result;
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Any exception from building, running or reading the query is traced by its message and
        // becomes null in silent mode; otherwise throw rethrows it with its stack trace intact.
        if (pCzyCichyTryb)
        {
          Trace.TraceError(ex.Message);
          return null;
        }
        else
          throw;
      }

      // Reached when no row matches the employee and date, or when no matching row has parseable
      // times.
      return null;
    }
    #region Czas rozpoczęcia pracy
    /// <summary>
    ///   Dostarcza godzinę, o której powinien się rozpocząć cykl pracy w dniu zgodnie z harmonogramem
    /// </summary>
    public static TimeSpan? DajGodzineRozpoczeciaPracyWDniu(string pStringPolaczenia, int pNrewid, DateTime pDzien, bool pCzyCichyTryb = false)
    {
      using (var polaczenie = new SqlConnection(pStringPolaczenia))
      {
        polaczenie.Open();
        return DajGodzineRozpoczeciaPracyWDniu(polaczenie, pNrewid, pDzien, pCzyCichyTryb);
      }
    }

    /// <summary>
    /// Same lookup and silent-mode handling as the work-length method, but only Godzina_Rozpoczecia
    /// has to parse, so a row with a missing end time still yields its start.
    /// </summary>
    public static TimeSpan? DajGodzineRozpoczeciaPracyWDniu(SqlConnection pPolaczenie, int pNrewid, DateTime pDzien, bool pCzyCichyTryb = false)
    {
      try
      {
        var zapytanie = "exec usp_KP_Harmonogramy @Typ,@Miesiac,@Nrewid";

        using (var cmd = new SqlCommand(zapytanie, pPolaczenie))
        {
          cmd.Parameters.AddWithValue("Miesiac", pDzien.Month);
          cmd.Parameters.AddWithValue("Typ", 2);
          cmd.Parameters.AddWithValue("Nrewid", pNrewid);

          using (var czytelnik = cmd.ExecuteReader())
          {
            while (czytelnik.Read())
            {
              var nrewid = czytelnik["Nrewid"].DajDBInt();
              var data = czytelnik["Data"].DajDBDateTime();

              if (nrewid == pNrewid && data.Date == pDzien.Date)
              {
                var godzinaStr = czytelnik["Godzina_Rozpoczecia"].DajDBString();

                // Exact format with a literal colon: "07:30" gives 07:30, and anything else skips
                // the row.
                if (TimeSpan.TryParseExact(godzinaStr, @"hh\:mm", CultureInfo.InvariantCulture, TimeSpanStyles.None, out TimeSpan result))
                {
                  return result;
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        if (pCzyCichyTryb)
        {
          Trace.TraceError(ex.Message);
          return null;
        }
        else
          throw;
      }

      return null;
    }
    #endregion Czas rozpoczęcia pracy
    #region Czas zakończenia pracy
    /// <summary>
    ///   Dostarcza godzinę, o której powinien się zakończyć cykl pracy w dniu zgodnie z harmonogramem
    /// </summary>
    public static TimeSpan? DajGodzineZakonczeniaPracyWDniu(string pStringPolaczenia, int pNrewid, DateTime pDzien, bool pCzyCichyTryb = false)
    {
      // Opens and disposes its own connection around the SqlConnection overload, as the other
      // string overloads do.
      using (var polaczenie = new SqlConnection(pStringPolaczenia))
      {
        polaczenie.Open();
        return DajGodzineZakonczeniaPracyWDniu(polaczenie, pNrewid, pDzien, pCzyCichyTryb);
      }
    }

    /// <summary>
    /// Same lookup as the start-time method but with Typ 1, reading the Godzina_Zakonczenia column
    /// of the matching row.
    /// </summary>
    public static TimeSpan? DajGodzineZakonczeniaPracyWDniu(SqlConnection pPolaczenie, int pNrewid, DateTime pDzien, bool pCzyCichyTryb = false)
    {
      try
      {
        var zapytanie = "exec usp_KP_Harmonogramy @Typ,@Miesiac,@Nrewid";

        using (var cmd = new SqlCommand(zapytanie, pPolaczenie))
        {
          cmd.Parameters.AddWithValue("Miesiac", pDzien.Month);
          cmd.Parameters.AddWithValue("Typ", 1);
          cmd.Parameters.AddWithValue("Nrewid", pNrewid);

          using (var czytelnik = cmd.ExecuteReader())
          {
            while (czytelnik.Read())
            {
              var nrewid = czytelnik["Nrewid"].DajDBInt();
              var data = czytelnik["Data"].DajDBDateTime();

              if (nrewid == pNrewid && data.Date == pDzien.Date)
              {
                var godzinaStr = czytelnik["Godzina_Zakonczenia"].DajDBString();

                if (TimeSpan.TryParseExact(godzinaStr, @"hh\:mm", CultureInfo.InvariantCulture, TimeSpanStyles.None, out TimeSpan result))
                {
                  return result;
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        if (pCzyCichyTryb)
        {
          Trace.TraceError(ex.Message);
          return null;
        }
        else
          throw;
      }

      return null;
    }
    #endregion Czas zakończenia pracy
  }
}
