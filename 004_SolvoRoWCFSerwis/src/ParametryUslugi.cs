/*
 * Holds the settings of one service host: a name, a port, three SQL Server connection strings with
 * lists of alternatives, two limits and a flag that stops starting. Zaladuj and Zapisz read and
 * write it as an XML file with XmlSerializer. UruchomHost runs Kontroluj first and creates and
 * opens a HostUslugi only when the checks allow it, keeping it in _host until ZatrzymajHost closes
 * it. Setters normalise their input and raise PropertyChanged only on a real change. Every host
 * event raises a change of Status, so bound views re-read the text derived from the host state.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel;
using SolvoRo.WCF.Serwis.Host;

namespace SolvoRo.WCF.Serwis {
  /// <summary>
  /// XmlSerializer writes the public read/write properties, the three get-only collections and the
  /// nested Save object; Adres, Host and Status are left out.
  /// </summary>
  [DataContract()]
  public sealed class ParametryUslugi:ICloneable,System.ComponentModel.INotifyPropertyChanged {
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// MemberwiseClone shares _host and the PropertyChanged subscribers with the copy. The copy
    /// gets its own three alternative connection-string collections, and Save is cloned,
    /// recursively down its own Save chain.
    /// </summary>
    public object Clone() {
      var p=(ParametryUslugi)this.MemberwiseClone();
      p._alternatywneStringiPolaczeniaKomax=new Collection<string>(new System.Collections.Generic.List<string>(_alternatywneStringiPolaczeniaKomax));
      p._alternatywneStringiPolaczeniaGlobe=new Collection<string>(new System.Collections.Generic.List<string>(_alternatywneStringiPolaczeniaGlobe));
      p._alternatywneStringiPolaczeniaRaportow=new Collection<string>(new System.Collections.Generic.List<string>(_alternatywneStringiPolaczeniaRaportow));
      p.Save=Save==null?null:Save.Klonuj();
      return p;
    }//------------------------------------------------------------------------------------------Clone

    /// <summary>
    /// Typed wrapper over Clone for callers that want ParametryUslugi instead of object.
    /// </summary>
    public ParametryUslugi Klonuj() {
      return (ParametryUslugi)Clone();
    }//----------------------------------------------------------------------------------------Klonuj

    /// <summary>
    /// Runs every check without stopping at the first, so one call returns all problems together,
    /// each with kind Wazne; for each of the three strings it checks for a blank value, then parses
    /// it, then checks for an empty server and an empty database. For example, a Globe string of
    /// "Data Source=srv" adds one message, for the missing database.
    /// </summary>
    public SolvoRo.WindowsForms.Fundament.Komunikaty Kontroluj() {
      SolvoRo.WindowsForms.Fundament.Komunikaty Odp;
      Odp=new SolvoRo.WindowsForms.Fundament.Komunikaty();

      if(String.IsNullOrWhiteSpace(Nazwa)) {
        Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(SolvoRo.WindowsForms.Fundament.RodzajeKomunikatu.Wazne,"Nie określono nazwy parametrów usługi","Określ nazwę"));
      }
      if(String.IsNullOrWhiteSpace(StringPolaczeniaGlobe)) {
        Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(SolvoRo.WindowsForms.Fundament.RodzajeKomunikatu.Wazne,"Nie określono parametrów połączenia z bazą danych Globe","Określ parametry połączenia"));
      } else
        try {
          // The builder throws on malformed text or an unknown keyword; the catch turns that into
          // a message that carries the exception text.
          var cc=new System.Data.SqlClient.SqlConnectionStringBuilder(StringPolaczeniaGlobe);
          if(String.IsNullOrEmpty(cc.DataSource)) {
            Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(SolvoRo.WindowsForms.Fundament.RodzajeKomunikatu.Wazne,"Nie określono serwera, dla połączenia z bazą danych Globe","Określ nazwę serwera"));
          }
          if(String.IsNullOrEmpty(cc.InitialCatalog)) {
            Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(SolvoRo.WindowsForms.Fundament.RodzajeKomunikatu.Wazne,"Nie określono bazy danych na serwerze, dla połączenia z bazą danych Globe","Określ nazwę bazy danych"));
          }
        } catch(Exception exc) {
          Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(SolvoRo.WindowsForms.Fundament.RodzajeKomunikatu.Wazne,"Parametry połączenia z bazą danych Globe są błędne",exc.Message+"\r\n\r\nSprawdź parametry połączenia"));
        }
      // Same checks as for Globe, with messages that name Komax 2.0.
      if(String.IsNullOrWhiteSpace(StringPolaczeniaKomax)) {
        Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(SolvoRo.WindowsForms.Fundament.RodzajeKomunikatu.Wazne,"Nie określono parametrów połączenia z bazą danych Komax 2.0","Określ parametry połączenia"));
      } else
        try {
          var cc=new System.Data.SqlClient.SqlConnectionStringBuilder(StringPolaczeniaKomax);
          if(String.IsNullOrEmpty(cc.DataSource)) {
            Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(SolvoRo.WindowsForms.Fundament.RodzajeKomunikatu.Wazne,"Nie określono serwera, dla połączenia z bazą danych Komax 2.0","Określ nazwę serwera"));
          }
          if(String.IsNullOrEmpty(cc.InitialCatalog)) {
            Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(SolvoRo.WindowsForms.Fundament.RodzajeKomunikatu.Wazne,"Nie określono bazy danych na serwerze, dla połączenia z bazą danych Komax 2.0","Określ nazwę bazy danych"));
          }
        } catch(Exception exc) {
          Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(SolvoRo.WindowsForms.Fundament.RodzajeKomunikatu.Wazne,"Parametry połączenia z bazą danych Komax 2.0 są błędne",exc.Message+"\r\n\r\nSprawdź parametry połączenia"));
        }

      // Same checks again for the reports database.
      if(String.IsNullOrWhiteSpace(StringPolaczeniaRaportow)) {
        Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(SolvoRo.WindowsForms.Fundament.RodzajeKomunikatu.Wazne,"Nie określono parametrów połączenia z bazą danych raportów","Określ parametry połączenia"));
      } else
        try {
          var cc=new System.Data.SqlClient.SqlConnectionStringBuilder(StringPolaczeniaRaportow);
          if(String.IsNullOrEmpty(cc.DataSource)) {
            Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(SolvoRo.WindowsForms.Fundament.RodzajeKomunikatu.Wazne,"Nie określono serwera, dla połączenia z bazą danych raportów","Określ nazwę serwera"));
          }
          if(String.IsNullOrEmpty(cc.InitialCatalog)) {
            Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(SolvoRo.WindowsForms.Fundament.RodzajeKomunikatu.Wazne,"Nie określono bazy danych na serwerze, dla połączenia z bazą danych raportów","Określ nazwę bazy danych"));
          }
        } catch(Exception exc) {
          Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(SolvoRo.WindowsForms.Fundament.RodzajeKomunikatu.Wazne,"Parametry połączenia z bazą danych raportów są błędne",exc.Message+"\r\n\r\nSprawdź parametry połączenia"));
        }
      return Odp;
    }//-------------------------------------------------------------------------------------------Kontroluj

    /// <summary>
    /// Does nothing when no handler is subscribed.
    /// </summary>
    private void GdyPropertyChanged(string pWlasciwosc) {
      if(PropertyChanged!=null) {
        PropertyChanged(this,new PropertyChangedEventArgs(pWlasciwosc));
      }
    }//-------------------------------------------------------------------------------------GdyPropertyChanged

    /// <summary>
    /// Reports through the returned list instead of throwing: any exception, including those
    /// rethrown after cleanup below, ends up as a message built from it. A disabled instance gets
    /// an empty list with no checks, and a call while _host is set only reports that the service is
    /// already running.
    /// </summary>
    public SolvoRo.WindowsForms.Fundament.Komunikaty UruchomHost() {
      if(CzyWylaczona)return new SolvoRo.WindowsForms.Fundament.Komunikaty();
      var Odp=new SolvoRo.WindowsForms.Fundament.Komunikaty();
      try {
        if(_host!=null) {
          Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(SolvoRo.WindowsForms.Fundament.RodzajeKomunikatu.Informacja,"Usługa: '"+Adres+"' jest już uruchomiona"));
          return Odp;
        }
        // The host is created only when the list's Status is above zero after Kontroluj's messages
        // have been added.
        Odp.Dodaj(Kontroluj());
        if(Odp.Status>0) {
          _host=new HostUslugi(this);
          // Each handler assigns Status, whose private setter discards the value and only raises
          // PropertyChanged for Status, so every host transition makes bound views read the state
          // text again.
          _host.Closed+=(e,k)=>Status=String.Empty;
          _host.Closing+=(e,k)=>Status=String.Empty;
          _host.Faulted+=(e,k)=>Status=String.Empty;
          _host.Opened+=(e,k)=>Status=String.Empty;
          _host.Opening+=(e,k)=>Status=String.Empty;
          _host.UnknownMessageReceived+=(e,k)=>Status=String.Empty;
          try {
            // Each listed exception aborts the half-opened host and clears _host before
            // rethrowing, so a later call tries again instead of reporting a running service.
            _host.Open();
            Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(SolvoRo.WindowsForms.Fundament.RodzajeKomunikatu.Informacja,"Usługa: '"+Adres+"' została uruchomiona. Nie zapomnij otworzyć portu TCP: "+Port+" tej maszyny"));
          } catch(ObjectDisposedException) {
            _host.Abort();
            _host=null;
            throw;
          } catch(InvalidOperationException) {
            _host.Abort();
            _host=null;
            throw;
          } catch(TimeoutException) {
            _host.Abort();
            _host=null;
            throw;
          } catch(CommunicationException) {
            // Address in use or access denied; under Mono these come as a SocketException.
            _host.Abort();
            _host=null;
            throw;
          } catch(System.Net.Sockets.SocketException) {
            _host.Abort();
            _host=null;
            throw;
          }
        }
      } catch(Exception exc) {
        Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(exc));
      }
      return Odp;
    }//--------------------------------------------------------------------------------------------UruchomHost

    /// <summary>
    /// A nested set of the same parameters; it is written to XML with the rest and cloned down its
    /// chain by Clone.
    /// </summary>
    public ParametryUslugi Save { get; set; } = null;

    /// <summary>
    /// Drops the error; callers who need it use the overload with the out parameter.
    /// </summary>
    public static SolvoRo.WCF.Serwis.ParametryUslugi Zaladuj(string pPlik) {
      Exception Blad=null;
      return Zaladuj(pPlik,out Blad);
    }//-----------------------------------------------------------------------------------------------Zaladuj

    /// <summary>
    /// Returns null for a blank path, a missing file, a root element the serializer does not
    /// accept, or any exception, and only the exception case sets pE. XmlSerializer builds the
    /// object through the parameterless constructor, so field defaults apply first and then each
    /// setter normalises the loaded values; a stored Port of 0, for example, ends as 8794.
    /// </summary>
    public static SolvoRo.WCF.Serwis.ParametryUslugi Zaladuj(string pPlik,out Exception pE) {
      pE=null;
      if(String.IsNullOrWhiteSpace(pPlik))return null;
      try {
        if(!System.IO.File.Exists(pPlik))return null;
        using(XmlReader Czytnik=XmlReader.Create(pPlik)) {
          var Serializer=new XmlSerializer(typeof(SolvoRo.WCF.Serwis.ParametryUslugi));
          if(Serializer.CanDeserialize(Czytnik)) {
            return Serializer.Deserialize(Czytnik) as SolvoRo.WCF.Serwis.ParametryUslugi;
          }
        }
      } catch(Exception exc) {
        pE=exc;
      }
      return null;
    }//-------------------------------------------------------------------------------------------Zaladuj

    /// <summary>
    /// With no host it returns an empty list. ObjectDisposedException and InvalidOperationException
    /// from Close are swallowed with no message, and a timeout aborts the host instead. After these
    /// cases _host is cleared, so UruchomHost can start a new host. Any other exception skips the
    /// clearing and comes back as a message.
    /// </summary>
    public SolvoRo.WindowsForms.Fundament.Komunikaty ZatrzymajHost() {
      var Odp=new SolvoRo.WindowsForms.Fundament.Komunikaty();
      try {
        if(_host!=null) {
          try {
            _host.Close();
            Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(SolvoRo.WindowsForms.Fundament.RodzajeKomunikatu.Informacja,"Usługa: '"+Adres+"' została zatrzymana"));
          } catch(ObjectDisposedException) {
          } catch(InvalidOperationException) {
          } catch(TimeoutException) {
            _host.Abort();
          }
        }
        _host=null;
      } catch(Exception exc) {
        Odp.Add(new SolvoRo.WindowsForms.Fundament.Komunikat(exc));
      }
      return Odp;
    }//-------------------------------------------------------------------------------------------ZatrzymajHost

    /// <summary>
    /// Drops the error; callers who need it use the overload with the out parameter.
    /// </summary>
    public bool Zapisz(string pPlik) {
      Exception Blad=null;
      return Zapisz(pPlik,out Blad);
    }//-------------------------------------------------------------------------------------------------Zapisz

    /// <summary>
    /// Returns true only once Serialize has finished. A blank path gives false without touching the
    /// disk, and any failure gives false with the exception in pE.
    /// </summary>
    public bool Zapisz(string pPlik,out Exception pE) {
      pE=null;
      if(String.IsNullOrWhiteSpace(pPlik))return false;
      try {
        using(XmlWriter Pisarz=XmlWriter.Create(pPlik)) {
          var Serializer=new XmlSerializer(typeof(SolvoRo.WCF.Serwis.ParametryUslugi));
          Serializer.Serialize(Pisarz,this);
          return true;
        }
      } catch(Exception exc) {
        pE=exc;
      }
      return false;
    }//-------------------------------------------------------------------------------------------------Zapisz

    /// <summary>
    /// Each read builds a new instance, so two reads give two different Gid values; the connection
    /// strings come from the application settings, where the Komax entry is named StringPolaczenia.
    /// </summary>
    public static SolvoRo.WCF.Serwis.ParametryUslugi Domyslne {
      get {
        return new SolvoRo.WCF.Serwis.ParametryUslugi() {
          Gid=Guid.NewGuid(),
          LimitCzasuSesji=2880,
          Nazwa=String.Empty,
          Port=8794,
          StringPolaczeniaKomax=Properties.Settings.Default.StringPolaczenia,
          StringPolaczeniaGlobe=Properties.Settings.Default.StringPolaczeniaGlobe,
          StringPolaczeniaRaportow=Properties.Settings.Default.StringPolaczeniaRaportow
        };
      }
    }//---------------------------------------------------------------------------------------------Domyslne

    /// <summary>
    /// Computed from Port on every read and never stored or serialized, which is why the Port
    /// setter also raises a change for Adres.
    /// </summary>
    public string Adres {
      get { return "http://localhost:"+Port.ToString(System.Globalization.CultureInfo.InvariantCulture).Trim()+"/AllalixRCP/"; }
    }

    /// <summary>
    /// Get-only, so the list object stays the same; XmlSerializer fills it by adding items when
    /// loading, and Clone gives the copy a list of its own.
    /// </summary>
    private Collection<String> _alternatywneStringiPolaczeniaKomax=new Collection<string>();
    public Collection<String> AlternatywneStringiPolaczeniaKomax {
      get { return _alternatywneStringiPolaczeniaKomax; }
    }

    private Collection<String> _alternatywneStringiPolaczeniaGlobe=new Collection<string>();
    public Collection<String> AlternatywneStringiPolaczeniaGlobe {
      get { return _alternatywneStringiPolaczeniaGlobe; }
    }

    private Collection<String> _alternatywneStringiPolaczeniaRaportow=new Collection<string>();
    public Collection<String> AlternatywneStringiPolaczeniaRaportow {
      get { return _alternatywneStringiPolaczeniaRaportow; }
    }

    /// <summary>
    /// When true, UruchomHost starts nothing and Status reads Wyłączona whatever the host state;
    /// setting it does not stop a host that is already running.
    /// </summary>
    private bool _czyWylaczona=false;
    public bool CzyWylaczona {
      get { return _czyWylaczona; }
      set {
        if(value!=_czyWylaczona) {
          _czyWylaczona=value;
          GdyPropertyChanged("CzyWylaczona");
        }
      }
    }

    /// <summary>
    /// A new Guid for each instance, replaced by the stored value when loaded from XML;
    /// MemberwiseClone gives a clone the same Gid.
    /// </summary>
    private Guid _gid=Guid.NewGuid();
    public Guid Gid {
      get { return _gid; }
      set {
        if(value!=_gid) {
          _gid=value;
          GdyPropertyChanged("Gid");
        }
      }
    }

    /// <summary>
    /// Non-null means a host was created and not yet stopped; this decides whether UruchomHost
    /// starts a new host and what Status shows.
    /// </summary>
    private HostUslugi _host=null;
    [XmlIgnore()]
    public SolvoRo.WCF.Serwis.Host.HostUslugi Host {
      get { return _host; }
    }

    /// <summary>
    /// Zero or negative values fall back to 2880 on both set and get, so setting -5 stores 2880 and
    /// 0 can never be read back; with DefaultValue 2880, XmlSerializer leaves the element out when
    /// it holds that value.
    /// </summary>
    private int _limitCzasuSesji=2880;
    [DefaultValue(2880)]
    public int LimitCzasuSesji {
      get { return _limitCzasuSesji>0?_limitCzasuSesji:2880; }
      set {
        value=value>0?value:2880;
        if(value!=_limitCzasuSesji) {
          _limitCzasuSesji=value;
          GdyPropertyChanged("LimitCzasuSesji");
        }
      }
    }

    /// <summary>
    /// Same rules as LimitCzasuSesji, with 416 as both the fallback and the default that is omitted
    /// from XML.
    /// </summary>
    private int _limitNadgodzin=416;
    [DefaultValue(416)]
    public int LimitNadgodzin {
      get { return _limitNadgodzin>0?_limitNadgodzin:416; }
      set {
        value=value>0?value:416;
        if(value!=_limitNadgodzin) {
          _limitNadgodzin=value;
          GdyPropertyChanged("LimitNadgodzin");
        }
      }
    }

    /// <summary>
    /// Null becomes empty and the text is trimmed, so "  A " is stored as "A", and setting it again
    /// with extra spaces raises no change; Kontroluj reports an empty result.
    /// </summary>
    private string _nazwa=String.Empty;
    public string Nazwa {
      get { return _nazwa; }
      set {
        value=(value??String.Empty).Trim();
        if(value!=_nazwa) {
          _nazwa=value;
          GdyPropertyChanged("Nazwa");
        }
      }
    }

    /// <summary>
    /// Non-positive input falls back to 8794, and the getter applies the same fallback; Adres is
    /// raised too because it is derived from the port.
    /// </summary>
    private int _port=8794;
    [DefaultValue(8794)]
    public int Port {
      get { return _port>0?_port:8794; }
      set {
        value=value>0?value:8794;
        if(value!=_port) {
          _port=value;
          GdyPropertyChanged("Port");
          GdyPropertyChanged("Adres");
        }
      }
    }

    /// <summary>
    /// Computed from CzyWylaczona and the host's CommunicationState on every read; with no host it
    /// reads Zatrzymana, the same text as a closed host.
    /// </summary>
    [XmlIgnore()]
    [ReadOnly(true)]
    public string Status {
      get {
        if(CzyWylaczona)return "Wyłączona";
        if(_host!=null) {
          switch(_host.State) {
            case System.ServiceModel.CommunicationState.Closed: return "Zatrzymana";
            case System.ServiceModel.CommunicationState.Closing: return "Zatrzymywanie";
            case System.ServiceModel.CommunicationState.Created: return "Utworzona";
            case System.ServiceModel.CommunicationState.Faulted: return "Błąd usługi";
            case System.ServiceModel.CommunicationState.Opened: return "Uruchomiona";
            case System.ServiceModel.CommunicationState.Opening: return "Uruchamianie";
            default: return _host.State.ToString();
          }
        } else return "Zatrzymana";
      }
      private set { GdyPropertyChanged("Status"); }
    }


    /// <summary>
    /// Stored trimmed and never null, and the getter also guards against null; because DefaultValue
    /// is empty, XmlSerializer omits an empty string from the file.
    /// </summary>
    private string _stringPolaczeniaKomax=String.Empty;
    [DefaultValue("")]
    public string StringPolaczeniaKomax {
      get { return _stringPolaczeniaKomax??String.Empty; }
      set {
        value=(value??string.Empty).Trim();
        if(value!=_stringPolaczeniaKomax) {
          _stringPolaczeniaKomax=(value??String.Empty).Trim();
          GdyPropertyChanged("StringPolaczeniaKomax");
        }
      }
    }

    /// <summary>
    /// Same rules as StringPolaczeniaKomax.
    /// </summary>
    private string _stringPolaczeniaGlobe=String.Empty;
    [DefaultValue("")]
    public string StringPolaczeniaGlobe {
      get { return _stringPolaczeniaGlobe??String.Empty; }
      set {
        value=(value??string.Empty).Trim();
        if(value!=_stringPolaczeniaGlobe) {
          _stringPolaczeniaGlobe=(value??String.Empty).Trim();
          GdyPropertyChanged("StringPolaczeniaGlobe");
        }
      }
    }

    /// <summary>
    /// Same rules as StringPolaczeniaKomax.
    /// </summary>
    private string _stringPolaczeniaRaportow=String.Empty;
    [DefaultValue("")]
    public string StringPolaczeniaRaportow {
      get { return _stringPolaczeniaRaportow??String.Empty; }
      set {
        value=(value??String.Empty).Trim();
        if(value!=_stringPolaczeniaRaportow) {
          _stringPolaczeniaRaportow=(value??String.Empty).Trim();
          GdyPropertyChanged("StringPolaczeniaRaportow");
        }
      }
    }

  }//--------------------------------------------------------------------------------------------------ParametryUslugi
}
