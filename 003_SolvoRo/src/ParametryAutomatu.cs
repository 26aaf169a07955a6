/*
 * Keeps a few automaton settings as one XML file in the user's application-data folder. Zaladuj
 * reads them back and Zapisz writes them. Any missing, unreadable or invalid file falls back to a
 * fresh instance with default values, so callers always get an object. Write failures are only
 * traced, never thrown.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace SolvoRo.WCF.Host;



public sealed class ParametryAutomatu
{
        
        /// <summary>
        /// Fixed per user; both Zaladuj and Zapisz use this one path.
        /// </summary>
        public static readonly string SciezkaPliku = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ParametryAutomatu.xml");
        
        public static ParametryAutomatu Zaladuj()
        {
                // XmlSerializer builds the object with the parameterless constructor, so elements
                // absent from the file keep the initializer defaults below.
                if (!File.Exists(SciezkaPliku)) return new ParametryAutomatu();
                try
                {
                        var vSerializer = new XmlSerializer(typeof(ParametryAutomatu));
                        using (var vReader = new StreamReader(SciezkaPliku, System.Text.Encoding.UTF8))
                        {
                                return (ParametryAutomatu)vSerializer.Deserialize(vReader);
                        }
                }
                catch (Exception ex)
                {
                        System.Diagnostics.Trace.TraceError($"Błąd podczas ładowania parametrów automatu: {ex}");
                        return new ParametryAutomatu();
                }
        }

        public bool CzyAkceptacja { get; set; } = false;

        /// <summary>
        /// Evaluated per construction, so a fresh or fallback instance holds today's date at
        /// midnight.
        /// </summary>
        public DateTime Dzien { get; set; } = DateTime.Now.Date;

        public string Nrewidy { get; set; } = string.Empty;

        public bool CzyPobieranie { get; set; } = true;

        public bool CzyRekursywnie { get; set; } = false;

        public void Zapisz()
        {
                try
                {
                        var vSerializer = new XmlSerializer(typeof(ParametryAutomatu));
                        // Passing false for append makes each save replace the whole file.
                        using (var vWriter = new StreamWriter(SciezkaPliku, false, System.Text.Encoding.UTF8))
                        {
                                vSerializer.Serialize(vWriter, this);
                        }
                }
                catch (Exception ex)
                {
                        System.Diagnostics.Trace.TraceError($"Błąd podczas zapisywania parametrów automatu: {ex}");
                }
        }

}
