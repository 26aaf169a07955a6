/*
 * Data contract type with no members, so it carries no data when serialized.
 */
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis
{
    [DataContract]
    public sealed class WyjatekPotrzebyPonownegoLogowania { }
}
