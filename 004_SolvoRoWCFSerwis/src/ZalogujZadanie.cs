using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis
{
    /// <summary>
    /// Login request with no members of its own.
    /// </summary>
    [DataContract]
    public sealed class ZalogujZadanie : Zadanie { }
}
