/*
 * Loads Kierownik records by joining K_OSOBY1 roles with K_OSOBY names, keeping rows whose role
 * carries the Kierownik flag and opening one connection per call.
 */
using System.Data.SqlClient;

namespace SolvoRo.WCF.Serwis.RejestrKierownikow
{
  public static class InformatorKierownikow
  {
    /// <summary>
    /// Dostarcza kolekcję wszystkich kierowników
    /// </summary>
    public static Kierownicy Daj(ParametryWyboruKierownikow pParametry, string pStringPolaczenia)
    {
      if (null == pParametry)
        throw new System.ArgumentNullException(nameof(pParametry), "Parametry wyboru kierowników nie zostały przekazane parametrem");

      var wynik = new Kierownicy();

      try
      {
        using (var polaczenie = new SqlConnection(pStringPolaczenia))
        {
          polaczenie.Open();
          // The left join keeps a role row even when no K_OSOBY row has its NREWID.
          var zapytanie = "SELECT a.NREWID,a.ZEWN_ROLA,b.GID,b.IMIE,b.NAZWISKO FROM K_OSOBY1 a"
            + " LEFT OUTER JOIN K_OSOBY b ON b.NREWID = a.NREWID WHERE ZEWN_ROLA >= @ZEWN_ROLA";

          using (var komenda = new SqlCommand(zapytanie, polaczenie))
          {
            komenda.Parameters.AddWithValue("ZEWN_ROLA", (int)RoleUzytkownika.Kierownik);

            using (var czytelnik = komenda.ExecuteReader())
            {
              while (czytelnik.Read())
              {
                var kierownik = new Kierownik(czytelnik);

                // The SQL comparison also passes larger role values that lack this flag, so this
                // test keeps only roles that include every bit of Kierownik.
                if (kierownik.Rola.HasFlag(RoleUzytkownika.Kierownik))
                  wynik.Add(kierownik);
              }
            }
          }
        }
      }
      catch
      {
        // Any failure empties the partial result and rethrows, so no half-filled list is returned.
        wynik.Clear();
        throw;
      }

      return wynik;
    }
  }
}
