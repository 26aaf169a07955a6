/*
 * Request for accepting one day, made of a day, an int NumeryEwidencyjny and a flag, each exposed
 * as a DataMember; ParametryAkceptacji copies only Dzien and NumeryEwidencyjny from it.
 */
using System;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis {
  public sealed class AkceptujDzienZadanie:Zadanie {
    /// <summary>
    /// Defaults to today's date with no time part, fixed when the constructor runs.
    /// </summary>
    private DateTime _dzien = DateTime.Today.Date;
    private int _numerEwidencyjny = 0;

    [DataMember()]
    public bool CzyZZaplikacjiPC { get; set; } = false;

    [DataMember()]
    public DateTime Dzien {
      get { return _dzien; }
      set { _dzien = value; }
    }

    [DataMember()]
    public int NumeryEwidencyjny {
      get { return _numerEwidencyjny; }
      set { _numerEwidencyjny = value; }
    }
  } //--------------------------------------------------------------------------------------------------------------AkceptujDzienZadanie
}
