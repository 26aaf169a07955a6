/*
 * Request contract with no members; only its type tells it apart from the base Zadanie.
 */
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis
{
    [DataContract]
    public sealed class WylogujZadanie : Zadanie { }
}
