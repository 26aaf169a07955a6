// Stand-in for the outside library whose namespaces start with Platan, written from its callers in
// this project (004 Integracja/PrzetwarzanieKartAllalix.cs): pairing an employee's raw clock punches
// of a period (table K_ODBICIA_ZEGARA of db/komax.sql:
// DATA = time of the punch, KIERUNEK 1 = in, 2 = out) into arrival/exit pairs.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Platan.Fundament.RejestrInstancji;

namespace Platan.PlatanSystem.Kadry.RCPx.RejestrOdbicZegara
{
    public sealed class ParametrySwataniaOdbicZegara
    {
        public bool CzyCichyTryb { get; set; }

        public DateTime Dzien { get; set; }

        public int Nrewid { get; set; }

        public DateTime OkresOd { get; set; }

        public DateTime OkresDo { get; set; }
    }

    /// <summary>An arrival and the exit that follows it, as times of the day; either may be missing.</summary>
    public sealed class ParaOdbicZegara
    {
        public TimeSpan? GodzinaPrzyjscia { get; set; }

        public TimeSpan? GodzinaWyjscia { get; set; }
    }

    /// <summary>Pairs of a period, newest first.</summary>
    public sealed class ParyOdbicZegara : List<ParaOdbicZegara>
    {
        /// <summary>One line per pair, "hh:mm - hh:mm", each after pWciecie.</summary>
        public string JakoString(string pWciecie) =>
            string.Join("\r\n", this.Select(p => $"{pWciecie}{p.GodzinaPrzyjscia:hh\\:mm} - {p.GodzinaWyjscia:hh\\:mm}"));
    }
}

namespace Platan.PlatanSystem.Kadry.RCPx.RejestrOdbicZegara.Integracje
{
    public sealed class SwatOdbicDormakaba
    {
        private readonly Instancja _instancja;

        public SwatOdbicDormakaba(Instancja pInstancja)
        {
            _instancja = pInstancja;
        }

        /// <summary>
        /// Reads the employee's raw punches from the first day of the period to the end of its last
        /// day in time order and pairs them: an in punch opens a pair, an out punch closes the open
        /// pair, or stands alone when no pair is open. Returns the pairs newest first.
        /// </summary>
        public async Task<ParyOdbicZegara> SwatajAsync(ParametrySwataniaOdbicZegara pParametry)
        {
            var pary = new ParyOdbicZegara();

            using (var polaczenie = new SqlConnection(_instancja.StringPolaczenia))
            {
                await polaczenie.OpenAsync();

                using (var polecenie = new SqlCommand("SELECT DATA,KIERUNEK FROM K_ODBICIA_ZEGARA WHERE NREWID = @NREWID AND DATA >= @OD AND DATA < @DO ORDER BY DATA", polaczenie))
                {
                    polecenie.Parameters.AddWithValue("NREWID", pParametry.Nrewid);
                    polecenie.Parameters.AddWithValue("OD", pParametry.OkresOd.Date);
                    polecenie.Parameters.AddWithValue("DO", pParametry.OkresDo.Date.AddDays(1));

                    using (var czytelnik = await polecenie.ExecuteReaderAsync())
                        while (await czytelnik.ReadAsync())
                        {
                            TimeSpan godzina = ((DateTime)czytelnik["DATA"]).TimeOfDay;

                            if (Pole.Calkowita(czytelnik["KIERUNEK"]) == 1)
                                pary.Insert(0, new ParaOdbicZegara { GodzinaPrzyjscia = godzina });
                            else if (pary.Count > 0 && pary[0].GodzinaPrzyjscia != null && pary[0].GodzinaWyjscia == null)
                                pary[0].GodzinaWyjscia = godzina;
                            else
                                pary.Insert(0, new ParaOdbicZegara { GodzinaWyjscia = godzina });
                        }
                }
            }

            return pary;
        }
    }
}
