/*
 * Holds options for processing an Odbicie and the filters for selecting them. The struct's presets
 * build a fresh value on each call. The selection class can copy its filters from a
 * DajOdbiciaZadanie request. Its collection getters never return null, and both period bounds pass
 * through MSSQL() when read and when written.
 */
using SolvoRo.Fundament;
using System;
using System.Collections.ObjectModel;

namespace SolvoRo.WCF.Serwis.RejestrOdbic
{
  public struct ParametryPrzetwarzaniaOdbicia
  {
    private bool _czyOdbiciePodczasLogowania;

    public bool CzyOdbiciePodczasLogowania
    {
      get
      {
        return _czyOdbiciePodczasLogowania;
      }
      set
      {
        _czyOdbiciePodczasLogowania = value;
      }
    }

    public static ParametryPrzetwarzaniaOdbicia Domyslne
    {
      // A default struct, so CzyOdbiciePodczasLogowania is false.
      get { return new ParametryPrzetwarzaniaOdbicia(); }
    }

    /// <summary>
    /// Preset with CzyOdbiciePodczasLogowania set to true. A new value is built on every call, so
    /// changing it never affects later callers.
    /// </summary>
    public static ParametryPrzetwarzaniaOdbicia OdbiciePodczasLogowania
    {
      get
      {
        return new ParametryPrzetwarzaniaOdbicia() { CzyOdbiciePodczasLogowania = true };
      }
    }
  }

  public sealed class ParametryWyboruOdbic : ParametryWyboru
  {
    private Collection<Guid> _gids = new Collection<Guid>();
    private Collection<int> _numeryEwidencyjne = new Collection<int>();
    private DateTime? _okresDo = default(DateTime?);
    private DateTime? _okresOd = default(DateTime?);
    private Guid _tylkoCzekajaceNaAkceptacjePrzez = Guid.Empty;

    public ParametryWyboruOdbic(Uzytkownik pUzytkownik)
      : base(pUzytkownik)
    {
    }

    /// <summary>
    /// A null request keeps the empty defaults. Values go straight into the fields, bypassing the
    /// setters. The request's collection instances are shared rather than copied, a null collection
    /// stays in the field until the getter replaces it, and the dates are normalised by MSSQL()
    /// only when read.
    /// </summary>
    public ParametryWyboruOdbic(DajOdbiciaZadanie pZadanie, Uzytkownik pUzytkownik)
      : base(pUzytkownik)
    {
      if (null != pZadanie)
      {
        _gids = pZadanie.Gids;
        _numeryEwidencyjne = pZadanie.NumeryEwidencyjne;
        _okresDo = pZadanie.OkresDo;
        _okresOd = pZadanie.OkresOd;
        _tylkoCzekajaceNaAkceptacjePrzez = pZadanie.TylkoCzekajaceNaAkceptacjePrzez;
      }
    }

    public Collection<Guid> Gids
    {
      get
      {
        // Replaces a null field with an empty collection and stores it, so later reads return the
        // same instance.
        return _gids ?? (_gids = new Collection<Guid>());
      }
      set
      {
        _gids = value ?? new Collection<Guid>();
      }
    }

    public Collection<int> NumeryEwidencyjne
    {
      get
      {
        return _numeryEwidencyjne ?? (_numeryEwidencyjne = new Collection<int>());
      }
      set
      {
        _numeryEwidencyjne = value ?? new Collection<int>();
      }
    }

    public DateTime? OkresDo
    {
      get
      {
        return _okresDo.MSSQL();
      }
      set
      {
        _okresDo = value.MSSQL();
      }
    }

    public DateTime? OkresOd
    {
      get { return _okresOd.MSSQL(); }
      set { _okresOd = value.MSSQL(); }
    }

    public Guid TylkoCzekajaceNaAkceptacjePrzez
    {
      get
      {
        return _tylkoCzekajaceNaAkceptacjePrzez;
      }
      set
      {
        _tylkoCzekajaceNaAkceptacjePrzez = value;
      }
    }
  }
}
