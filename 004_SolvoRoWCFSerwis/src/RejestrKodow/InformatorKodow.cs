using SolvoRo.Fundament;
using System.Data.SqlClient;

namespace SolvoRo.WCF.Serwis.RejestrKodow
{
  /// <summary>
  /// Czyta kody i ich opisy: grupy kodów K_BKODY (Komax), projekty (Globe), rysunki (raporty).
  /// Kody są porównywane bez spacji i wielkości liter, bo pola odbić są dopełniane do długości.
  /// </summary>
  public static class InformatorKodow
  {
    /// <summary>
    /// Dostarcza kody grupy pGrupa (np. 51 nieobecności, 138 czynności, 140 miejsca)
    /// </summary>
    public static Kody DajKody(int pGrupa, string pStringPolaczenia)
    {
      var wynik = new Kody();

      using (var polaczenie = new SqlConnection(pStringPolaczenia))
      {
        polaczenie.Open();

        using (var komenda = new SqlCommand("SELECT KODSYMB,TRESC FROM K_BKODY WHERE KODNUM = @KODNUM ORDER BY KODSYMB", polaczenie))
        {
          komenda.Parameters.AddWithValue("KODNUM", pGrupa);

          using (var czytelnik = komenda.ExecuteReader())
          {
            while (czytelnik.Read())
              wynik.Add(new Kod(czytelnik));
          }
        }
      }

      return wynik;
    }

    /// <summary>
    /// Opis kodu pKod z grupy pGrupa; null, gdy kodu nie ma.
    /// </summary>
    public static string DajOpisKodu(int pGrupa, string pKod, string pStringPolaczenia)
    {
      return DajOpis(pStringPolaczenia,
        "SELECT TRESC FROM K_BKODY WHERE KODNUM = @KODNUM AND LTRIM(RTRIM(UPPER(KODSYMB))) = LTRIM(RTRIM(UPPER(@KODSYMB)))",
        "KODNUM", pGrupa, "KODSYMB", pKod ?? string.Empty);
    }

    /// <summary>
    /// Opis projektu z bazy Globe; null, gdy projektu nie ma.
    /// </summary>
    public static string DajOpisProjektuGLOBE(string pStringPolaczeniaGLOBE, string pProjekt)
    {
      return DajOpis(pStringPolaczeniaGLOBE,
        "SELECT OPIS FROM PROJEKTY WHERE LTRIM(RTRIM(UPPER(PROJEKT))) = LTRIM(RTRIM(UPPER(@PROJEKT)))",
        "PROJEKT", pProjekt ?? string.Empty);
    }

    /// <summary>
    /// Opis rysunku projektu z bazy raportów; null, gdy rysunku nie ma.
    /// </summary>
    public static string DajOpisRysunku(string pStringPolaczeniaRaportow, string pProjekt, string pRysunek)
    {
      return DajOpis(pStringPolaczeniaRaportow,
        "SELECT OPIS FROM RYSUNKI WHERE LTRIM(RTRIM(UPPER(PROJEKT))) = LTRIM(RTRIM(UPPER(@PROJEKT))) AND LTRIM(RTRIM(UPPER(RYSUNEK))) = LTRIM(RTRIM(UPPER(@RYSUNEK)))",
        "PROJEKT", pProjekt ?? string.Empty, "RYSUNEK", pRysunek ?? string.Empty);
    }

    /// <summary>
    /// Pierwsza kolumna pierwszego wiersza jako tekst; null, gdy zapytanie nie zwróci wiersza.
    /// </summary>
    private static string DajOpis(string pStringPolaczenia, string pZapytanie, params object[] pNazwyIWartosci)
    {
      using (var polaczenie = new SqlConnection(pStringPolaczenia))
      {
        polaczenie.Open();

        using (var komenda = new SqlCommand(pZapytanie, polaczenie))
        {
          for (int i = 0; i < pNazwyIWartosci.Length; i += 2)
            komenda.Parameters.AddWithValue((string)pNazwyIWartosci[i], pNazwyIWartosci[i + 1]);

          using (var czytelnik = komenda.ExecuteReader())
          {
            return czytelnik.Read() ? czytelnik[0].DajDBString() : null;
          }
        }
      }
    }
  }
}
