/*
 * Request and response for the start hour of work on one day: the request carries an employee
 * number and a date, and the response carries an optional hour that stays null until set.
 */
using System;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis.RejestrGrafikow
{
  public class DajRozpoczeciePracyWDniuOdpowiedz : Odpowiedz
  {
    private TimeSpan? _godzina = null;

    public TimeSpan? Godzina
    {
      get { return _godzina; }
            set { _godzina = value; }
    }
  }

  [DataContract]
  public sealed class DajRozpoczeciePracyWDniuZadanie : Zadanie
  {
    private int _numerEwidencyjny = 0;
    /// <summary>
    /// Defaults to the date the request object is created.
    /// </summary>
    private DateTime _data = DateTime.Today;

    [DataMember]
    public int NumerEwidencyjny
    {
      get { return _numerEwidencyjny; }
      set { _numerEwidencyjny = value; }
    }

    [DataMember]
    public DateTime Data
    {
      get { return _data; }
      set { _data = value; }
    }
  }
}
