/*
 * Request for checking and recalculating one day, made of a date that defaults to today and an int
 * NumeryEwidencyjny, both DataMembers; ParametryKontroliIPrzeliczenia copies both of them from it.
 */
using System;
using System.Runtime.Serialization;

namespace SolvoRo.WCF.Serwis {
  public sealed class KontrolujPrzeliczDzienZadanie:Zadanie {
    private DateTime _dzien = DateTime.Today.Date;
    private int _numerEwidencyjny = 0;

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
  } //--------------------------------------------------------------------------------------------KontrolujPrzeliczDzienZadanie
}
