/*
 * Reads Odbicie records from the K_RCP2016_ODBICIA table. Daj finds one record by Gid through the
 * Daj(ParametryWyboruOdbic, ...) overload of this partial class. Each of the three DajOstatni
 * methods opens its own SqlConnection, runs one parameterised query for a single NREWID and turns
 * the first row read into an Odbicie. Every method returns null when nothing matches.
 */
using System;
using System.Data.SqlClient;

namespace SolvoRo.WCF.Serwis.RejestrOdbic {
    public static partial class InformatorOdbic {
        /// <summary>
        /// It builds parameters scoped to pUzytkownik that hold only pGid and returns just the
        /// first element, even if the selection yields several.
        /// </summary>
        public static Odbicie Daj(Guid pGid, Uzytkownik pUzytkownik, string pStringPolaczenia) {
            ParametryWyboruOdbic wParametry = new ParametryWyboruOdbic(pUzytkownik);
            wParametry.Gids.Add(pGid);
            Odbicia wOdbicia = Daj(wParametry, pStringPolaczenia, false);
            return (0 < wOdbicia.Count ? wOdbicia[0] : null);
        }

        public static Odbicie DajOstatnieOdbicie(int pNumerEwidencyjny, string pStringPolaczenia) {
            using (SqlConnection wSqlConnection = new SqlConnection(pStringPolaczenia)) {
                wSqlConnection.Open();
                // The subquery picks the latest DZIEN for this NREWID. Within that day, TOP(1)
                // with the ORDER BY takes the lowest RODZAJ, then the latest GODZINAOD. For
                // example, RODZAJ 1 at 08:00 and RODZAJ 4 at 07:00 on that day yield the RODZAJ 1
                // row.
                string wSqlCommandText = "SELECT TOP(1) * FROM K_RCP2016_ODBICIA WHERE NREWID = @NREWID AND DZIEN = (SELECT MAX(DZIEN) FROM K_RCP2016_ODBICIA WHERE NREWID = @NREWID) ORDER BY NREWID,DZIEN,RODZAJ,GODZINAOD DESC,GODZINADO DESC";
                using (SqlCommand wSqlCommand = new SqlCommand(wSqlCommandText, wSqlConnection)) {
                    wSqlCommand.Parameters.AddWithValue("NREWID", pNumerEwidencyjny);
                    using (SqlDataReader wSqlDataReader = wSqlCommand.ExecuteReader()) {
                        // The loop returns on the first row, so it works as a single if, and the
                        // using blocks dispose the reader, command and connection on return.
                        while (wSqlDataReader.Read()) {
                            return new Odbicie(wSqlDataReader);
                        }
                    }
                }
            }
            return null;
        }

        public static Odbicie DajOstatniePrzyjscie(int pNumerEwidencyjny, string pStringPolaczenia) {
            using (SqlConnection wSqlConnection = new SqlConnection(pStringPolaczenia)) {
                wSqlConnection.Open();
                // It takes the RODZAJ 4 rows with the largest GODZINAOD; if several tie, only the
                // first one read is returned. DajOstatnieWyjscie runs the same query with RODZAJ
                // 1.
                string wSqlCommandText = "SELECT * FROM K_RCP2016_ODBICIA WHERE NREWID = @NREWID AND RODZAJ = 4 AND GODZINAOD = (SELECT MAX(GODZINAOD) FROM K_RCP2016_ODBICIA WHERE NREWID = @NREWID AND RODZAJ = 4)";
                using (SqlCommand wSqlCommand = new SqlCommand(wSqlCommandText, wSqlConnection)) {
                    wSqlCommand.Parameters.AddWithValue("NREWID", pNumerEwidencyjny);
                    using (SqlDataReader wSqlDataReader = wSqlCommand.ExecuteReader()) {
                        while (wSqlDataReader.Read()) {
                            return new Odbicie(wSqlDataReader);
                        }
                    }
                }
            }
            return null;
        }

        public static Odbicie DajOstatnieWyjscie(int pNumerEwidencyjny, string pStringPolaczenia) {
            using (SqlConnection wSqlConnection = new SqlConnection(pStringPolaczenia)) {
                wSqlConnection.Open();
                string wSqlCommandText = "SELECT * FROM K_RCP2016_ODBICIA WHERE NREWID = @NREWID AND RODZAJ = 1 AND GODZINAOD = (SELECT MAX(GODZINAOD) FROM K_RCP2016_ODBICIA WHERE NREWID = @NREWID AND RODZAJ = 1)";
                using (SqlCommand wSqlCommand = new SqlCommand(wSqlCommandText, wSqlConnection)) {
                    wSqlCommand.Parameters.AddWithValue("NREWID", pNumerEwidencyjny);
                    using (SqlDataReader wSqlDataReader = wSqlCommand.ExecuteReader()) {
                        while (wSqlDataReader.Read()) {
                            return new Odbicie(wSqlDataReader);
                        }
                    }
                }
            }
            return null;
        }
    }
}
