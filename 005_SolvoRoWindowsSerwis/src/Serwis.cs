/*
 * Runs a Windows service that, when started, loads a saved parameter collection from an XML file
 * under the common application data folder and starts one host for each entry. On stop or shutdown
 * it stops every host in that same collection. Messages returned by the hosts go to the Windows
 * event log, or to a daily text file in the same folder if writing to the log throws. Each host is
 * started and stopped inside its own try block, so one failure does not skip the others.
 * Exceptions get a description added to their Data and are passed to Bledy.Obsluz with
 * ParametryWykonania.WCichymTrybieBezWysylki.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using SolvoRo.WCF.Host;
using SolvoRo.WCF.Serwis;
using SolvoRo.WindowsForms.Fundament;
using Bledy = SolvoRo.WCF.Host.Bledy;
using ParametryWykonania = SolvoRo.WCF.Host.ParametryWykonania;

namespace SolvoRo.Windows.Serwis
{
  public class Serwis : ServiceBase
  {
    #region Pola prywatne
    /// <summary>
    /// Empty until UruchomUsluge runs; ZanotujWPliku builds its log file path from this folder.
    /// </summary>
    private String _folderZapisuParametrowUslugi = String.Empty;
    /// <summary>
    /// Starts empty, so ZatrzymajUsluge has nothing to stop if no parameter file was loaded.
    /// </summary>
    private KolekcjaParametrowUslugi _kolekcja = new KolekcjaParametrowUslugi();
    private System.ComponentModel.IContainer components = null;
    private String _plikZapisuParametrowUslugi = String.Empty;
    #endregion Pola prywatne

    #region Konstruktory
    /// <summary>
    /// Domyslny konstruktor na serwisie windows
    /// </summary>
    public Serwis()
    {
      InitializeComponent();
    }
    #endregion

    #region Metody prywatne

    /// <summary>
    ///   Zamykanie aplikacji
    /// </summary>
    protected override void OnShutdown()
    {
      ZatrzymajUsluge();

      base.OnShutdown();
    }

    /// <summary>
    ///   Startuje serwis WCF
    /// </summary>
    /// <param name="args"></param>
    protected override void OnStart(String[] args)
    {
      base.OnStart(args);
      UruchomUsluge();
    }

    /// <summary>
    ///   Zatrzymuje serwis WCF
    /// </summary>
    protected override void OnStop()
    {
      ZatrzymajUsluge();
      base.OnStop();
    }

    /// <summary>
    ///   Punkt wejscia dla serwisu windows
    /// </summary>
    private void UruchomUsluge()
    {
      try
      {
        // CommonApplicationData plus two subfolders; the parameter file and the daily log files
        // both live here.
        _folderZapisuParametrowUslugi = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Path.DirectorySeparatorChar + "Bralerio" +
                                                                  Path.DirectorySeparatorChar + "Allalix RCP";
        _plikZapisuParametrowUslugi = _folderZapisuParametrowUslugi + Path.DirectorySeparatorChar + "ParametryUslugi.xml";

        // A missing file is not treated as an error: an informational message is logged and the
        // service runs with no hosts.
        if (File.Exists(_plikZapisuParametrowUslugi))
        {
          _kolekcja = KolekcjaParametrowUslugi.Zaladuj(_plikZapisuParametrowUslugi);

          foreach (var p in _kolekcja)
          {
            try
            {
              Komunikaty k = p.UruchomHost();

              foreach (var item in k)
              {
                ZanotujWDzienniku(item);
              }
            }
            catch(Exception e)
            {
              // A new Guid as the key keeps Data.Add from throwing on a duplicate key if the
              // exception already carries an entry.
              e.Data.Add(Guid.NewGuid(), "Nie można wystartować hosta: '" + p.Adres + "'");
              Bledy.Obsluz(e, ParametryWykonania.WCichymTrybieBezWysylki);
            }
          }
        }
        else
        {
          ZanotujWDzienniku(new Komunikat(RodzajeKomunikatu.Informacja, "Nie określono parametrów usługi", _plikZapisuParametrowUslugi));
        }
      }
      catch (Exception e)
      {
        // Catches failures outside the per-host loop, such as building the path or loading the
        // file.
        e.Data.Add(Guid.NewGuid(), "Nie można wystartować usługi Windows Allalix RCP");
        Bledy.Obsluz(e, ParametryWykonania.WCichymTrybieBezWysylki);
      }
    }

    /// <summary>
    ///   Zatrzymuje wszystkie serwisy soap
    /// </summary>
    private void ZatrzymajUsluge()
    {
      try
      {
        // Walks the collection held since start, which is the initial empty one if loading never
        // happened or threw.
        foreach (var p in _kolekcja)
        {
          try
          {
            Komunikaty k = p.ZatrzymajHost();

            foreach (var item in k)
            {
              ZanotujWDzienniku(item);
            }
          }
          catch (Exception e)
          {
            e.Data.Add(Guid.NewGuid(), "Nie można zatrzymać hosta: '" + p.Adres + "'");
            Bledy.Obsluz(e, ParametryWykonania.WCichymTrybieBezWysylki);
          }
        }
      }
      catch (Exception e)
      {
        e.Data.Add(Guid.NewGuid(), "Nie można zatrzymać usługi Windows Allalix RCP");
        Bledy.Obsluz(e, ParametryWykonania.WCichymTrybieBezWysylki);
      }
    }

    /// <summary>
    ///   Zapisuje wpis w dzienniku zdarzen windowsa
    /// </summary>
    /// <param name="k"></param>
    private void ZanotujWDzienniku(Komunikat k)
    {
      // Null messages are skipped, so callers can pass any result through.
      if (k == null)
        return;

      try
      {
        String nazwaDziennika = "Allalix RCP";

        String zrodlo = "Allalix RCP";

        //Okby utworzyc wpis w dzienniku good practis: http://msdn.microsoft.com/en-us/library/system.diagnostics.eventlog.source.aspx
        if (!EventLog.SourceExists(zrodlo))
        {
          EventLog.CreateEventSource(zrodlo, nazwaDziennika);
        }

        // A status above zero is written as Information; zero or a negative status is written as
        // Error.
        if (k.Status > 0)
        {
          EventLog.WriteEntry(zrodlo, k.Tytul + Environment.NewLine + Environment.NewLine + k.Opis, EventLogEntryType.Information);
        }
        else
        {
          EventLog.WriteEntry(zrodlo, k.Tytul + Environment.NewLine + Environment.NewLine + k.Opis, EventLogEntryType.Error);
        }
      }
      catch
      {        
        // Waited for, so the entry is in the file before a stop or shutdown lets the process end.
        ZanotujWPliku(k).Wait();
      }
    }

    /// <summary>
    ///   Zapisuje do logu plikowego
    /// </summary>
    /// <param name="k"></param>
    private async System.Threading.Tasks.Task ZanotujWPliku(Komunikat k)
    {
      if (k == null)
        return;

      // At most 1000 attempts; the finally block counts every pass, including the one that breaks
      // out.
      Int32 prob = 0;

      while (prob < 1000)
      {
        try
        {
          // The name is rebuilt on each attempt from today's date in invariant format, so entries
          // are split into one file per day.
          String plik = _folderZapisuParametrowUslugi + Path.DirectorySeparatorChar + "Usługa Windows " + DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ".txt";

          // Opened in append mode with the system default encoding, so earlier entries in the
          // day's file are kept.
          using (StreamWriter pisarz = new StreamWriter(plik, true, Encoding.Default))
          {
            // A row of 100 asterisks separates entries, followed by a timestamp to hundredths of a
            // second.
            await pisarz.WriteLineAsync(String.Empty.PadLeft(100, '*'));
            await pisarz.WriteLineAsync(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ff"));
            await pisarz.WriteLineAsync(k.Tytul);
            await pisarz.WriteLineAsync(k.Opis);
            await pisarz.FlushAsync();
            pisarz.Close();
            break;
          }
        }
        catch (IOException)
        {
          // An IOException, such as the file being held by another writer, leads to a short spin
          // and another attempt.
          Thread.SpinWait(100);
          continue;
        }
        catch
        {
          // Any other exception ends the attempts and the message is not written.
          break;
        }
        finally
        {
          prob++;
        }
      }
    }
    #endregion

    #region IDisposable Members

    /// <summary>
    ///   Niszczy komponent rozkazowo
    /// </summary>
    /// <param name="disposing">czy jest to polecenie usuniecia z pamieci przez GabageCollector</param>
    protected override void Dispose(Boolean disposing)
    {
      // Only the designer container is released here; the hosts are stopped through OnStop or
      // OnShutdown.
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }
    #endregion

    #region Metody generowane przez pomocnika

    /// <summary>
    ///   Wymagane dla obslugi projektanta - nie zmieniaj tej metody:
    ///   nie wprowadzaj zmian za pomoca edytora kodu.
    /// </summary>
    private void InitializeComponent()
    {
      CanHandlePowerEvent = true;
      CanShutdown = true;
      ServiceName = "Allalix_RCP";
    }
    #endregion
  }

    /// <summary>
    /// Process entry point that hands the service to the Windows service control manager.
    /// </summary>
    internal static class Aplikacja
    {
        #region Metody prywatne

        /// <summary>
        ///   Punkt przejscia programu
        /// </summary>
        private static void Main()
        {
            #region Definicja serwisow

            ServiceBase[] ServicesToRun = 
      {
        new Serwis()
      };
            #endregion

            // Blocks until the service control manager stops the service.
            ServiceBase.Run(ServicesToRun);
        }
        #endregion
    }
}
