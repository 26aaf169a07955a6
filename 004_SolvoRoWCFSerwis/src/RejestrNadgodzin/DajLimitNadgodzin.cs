/*
 * Overtime-limit contract pair: the request's employee number may be null, and the response starts
 * with a limit of 416, zero used overtime and no excess flagged.
 */
using System;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrNadgodzin
{
  [DataContract]
  public sealed class DajLimitNadgodzinOdpowiedz : Odpowiedz
  {
    [DataMember]
    public int LimitNadgodzin { get; set; } = 416;

    [DataMember]
    public TimeSpan WykorzystaneNadgodziny { get; set; } = TimeSpan.Zero;

    [DataMember]
    public bool CzyPrzekroczenie { get; set; } = false;
  }

  [DataContract]
  public sealed class DajLimitNadgodzinZadanie : Zadanie
  {
    [DataMember]
    public int? NumerEwidencyjny { get; set; } = default(int?);
  }
}
