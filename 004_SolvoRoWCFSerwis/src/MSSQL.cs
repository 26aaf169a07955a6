/*
 * Checks whether a SQL Server connection string works by opening a connection and querying the
 * server's product version. Only the presence of a returned row counts as success; the version
 * value itself is never read.
 */
using System;
using System.Data.SqlClient;

namespace SolvoRo.WCF.Serwis
{
    public static class MSSQL
    {
        public static bool TestujPolaczenie(string pStringPolaczenia)
        {
            Exception lE;

            return TestujPolaczenie(pStringPolaczenia, out lE);
        }

        /// <summary>
        /// Returns false for an empty or blank string without trying to connect. Returns false with
        /// the exception in pE when opening the connection or running the query fails.
        /// </summary>
        public static bool TestujPolaczenie(string pStringPolaczenia, out Exception pE)
        {
            pE = null;

            //--
            if(String.IsNullOrWhiteSpace(pStringPolaczenia))
                return false;
            else
            {
                try
                {
                    const string cSQL = "SELECT SERVERPROPERTY('productversion')";

                    //--
                    using(SqlConnection lPol = new SqlConnection(pStringPolaczenia))
                    {
                        lPol.Open();

                        //--
                        using(SqlCommand lCom = new SqlCommand(cSQL, lPol))
                        {
                            using(SqlDataReader lWynik = lCom.ExecuteReader())
                            {
                                // The first row returns true at once, and the using blocks still
                                // close the reader, command and connection. With no rows, control
                                // falls through to false.
                                while(lWynik.Read())
                                    return true;
                            }
                        }                        
                    }
                }
                catch(Exception e)
                {
                    pE = e;
                }

                //--
                return false;
            }
        }
    }
}
