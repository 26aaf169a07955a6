/*
 * WCF response whose Rezultat holds a day parameters list, empty by default.
 */
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis
{
    [DataContract]
    public class DajParametryDniOdpowiedz : Odpowiedz
    {
        [DataMember]
        public ParametryDni Rezultat { get; set; } = new ParametryDni();
    }
}
