/*
 * Base request contract with no members, used as the parent of the request types.
 */
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis
{
    [DataContract]
    public class Zadanie { }
}
