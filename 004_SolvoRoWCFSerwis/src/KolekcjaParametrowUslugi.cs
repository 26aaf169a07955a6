/*
 * Keeps the list of service parameter sets and persists it as XML; because it is observable, bound
 * views see changes. Kontroluj checks a candidate entry against every other entry for clashes.
 * Zaladuj rebuilds the collection from a file and Zapisz writes it back. Both report failure
 * through an out exception instead of throwing, and their one-argument overloads discard that
 * exception.
 */
using SolvoRo.WindowsForms.Fundament;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SolvoRo.WCF.Serwis
{
    public sealed class KolekcjaParametrowUslugi : ObservableCollection<ParametryUslugi>
    {
        #region Metody publiczne

        /// <summary>
        /// Returns an empty Komunikaty when nothing clashes. Otherwise it adds one informational
        /// message per clashing field for each other entry, so a candidate sharing its port with
        /// two entries gets two port messages. pIndeks is the candidate's own position; with -1 no
        /// entry is skipped.
        /// </summary>
        public Komunikaty Kontroluj(ParametryUslugi pParametry, int pIndeks)
        {
            Komunikaty lRezultat = new Komunikaty();
            
            //--
            foreach(ParametryUslugi lParametry in this)
            {
                // IndexOf gives each element's position, so the candidate's own slot is skipped
                // and it is not reported as clashing with itself.
                if(IndexOf(lParametry) != pIndeks)
                {
                    if(lParametry.Gid == pParametry.Gid)
                    {
                        lRezultat.Add(new Komunikat(RodzajeKomunikatu.Informacja, "Parametry o identyfikatorze: " + pParametry.Gid.ToString() + ", zostały już zarejestrowane", "Zmień identyfikator usługi"));
                    }

                    // Names and addresses are compared without regard to case by upper-casing them
                    // with the invariant culture, while Gid and Port must match exactly.
                    if(lParametry.Nazwa.ToUpper(CultureInfo.InvariantCulture) == pParametry.Nazwa.ToUpper(CultureInfo.InvariantCulture))
                    {
                        lRezultat.Add(new Komunikat(RodzajeKomunikatu.Informacja, "Parametry o nazwie: '" + pParametry.Nazwa + "', zostały już zarejestrowane", "Zmień nazwę usługi"));
                    }

                    if (lParametry.Port == pParametry.Port)
                    {
                        lRezultat.Add(new Komunikat(RodzajeKomunikatu.Informacja, "Jest już zarejestrowana inna usługa nasłuchująca na porcie: " + pParametry.Port.ToString(), "Zmień numer portu"));
                    }

                    if(lParametry.Adres.ToUpper(CultureInfo.InvariantCulture) == pParametry.Adres.ToUpper(CultureInfo.InvariantCulture))
                    {
                        lRezultat.Add(new Komunikat(RodzajeKomunikatu.Informacja, "Jest już zarejestrowana usługa nasłuchująca pod adresem: '" + pParametry.Adres, "Zmień adres usługi"));
                    }
                }                
            }

            //--
            return lRezultat;
        }

        public static KolekcjaParametrowUslugi Zaladuj(string pPlik)
        {
            Exception lE;

            return Zaladuj(pPlik, out lE);
        }

        /// <summary>
        /// An empty or blank path, or a file that does not exist, gives an empty collection with pE
        /// null. A read or parse error gives an empty collection with the exception in pE.
        /// </summary>
        public static KolekcjaParametrowUslugi Zaladuj(string pPlik, out Exception pE)
        {
            pE = null;

            //--
            if(String.IsNullOrWhiteSpace(pPlik))
                return new KolekcjaParametrowUslugi();
            else
            {
                KolekcjaParametrowUslugi lKolekcjaParametrowUslugi = new KolekcjaParametrowUslugi();

                //--
                try
                {
                    if(File.Exists(pPlik))
                    {
                        using(XmlReader lPlik = XmlReader.Create(pPlik))
                        {
                            XmlSerializer lDeserializator = new XmlSerializer(typeof(KolekcjaParametrowUslugi));

                            //--
                            lKolekcjaParametrowUslugi = lDeserializator.Deserialize(lPlik) as KolekcjaParametrowUslugi;
                        }
                    }
                }
                catch(Exception e)
                {
                    // The empty collection created before the try is returned here, because the
                    // assignment from Deserialize never happened.
                    pE = e;
                }

                //--
                return lKolekcjaParametrowUslugi;
            }
        }

        public bool Zapisz(string pPlik)
        {
            Exception e;

            return Zapisz(pPlik, out e);
        }

        /// <summary>
        /// Returns false for an empty or blank path without touching the disk. XmlWriter.Create
        /// creates or overwrites the file. Returning from inside the using still disposes the
        /// writer, which flushes the XML before the caller sees true.
        /// </summary>
        public bool Zapisz(string pPlik, out Exception pE)
        {
            pE = null;

            //--
            if(String.IsNullOrWhiteSpace(pPlik))
                return false;
            else
            {
                try
                {
                    using(XmlWriter lPlik = XmlWriter.Create(pPlik))
                    {
                        XmlSerializer lSerializator = new XmlSerializer(typeof(KolekcjaParametrowUslugi));

                        //--
                        lSerializator.Serialize(lPlik, this);

                        //--
                        return true;
                    }
                }
                catch(Exception e)
                {
                    // A failure while creating the writer or serializing ends here and returns
                    // false, with the exception in pE.
                    pE = e;
                }

                //--
                return false;
            }
        }
        #endregion
    }
}
