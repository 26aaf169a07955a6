using System;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace SolvoRo.WCF.Serwis.Host
{
	/// <summary>
	/// Host for Serwis. It adds HTTP metadata, a basic HTTP endpoint and the instance provider from
	/// ZachowanieUslugi. It will not open unless all three connection strings are set and each
	/// database passes a test connection.
	/// </summary>
	public sealed class HostUslugi : ServiceHost
	{
		#region Zmienne prywatne

		private ParametryUslugi _parametryUslugi = ParametryUslugi.Domyslne;

		#endregion
		#region Konstruktory

		/// <summary>
		/// A null pParametryUslugi throws in the base constructor call, before this body runs.
		/// </summary>
		public HostUslugi(ParametryUslugi pParametryUslugi)
			: base(typeof(Serwis), new Uri(pParametryUslugi.Adres))
		{
			_parametryUslugi = pParametryUslugi;

			ServiceMetadataBehavior zachowanieMetadanych = Description.Behaviors.Find<ServiceMetadataBehavior>();
			if (zachowanieMetadanych == null)
			{
				zachowanieMetadanych = new ServiceMetadataBehavior();
				Description.Behaviors.Add(zachowanieMetadanych);
			}

			zachowanieMetadanych.HttpGetEnabled = true;

			ServiceDebugBehavior debugowanieUslugi = this.Description.Behaviors.Find<ServiceDebugBehavior>();
			if (debugowanieUslugi == null)
			{
				debugowanieUslugi = new ServiceDebugBehavior();
				Description.Behaviors.Add(debugowanieUslugi);
			}
			// Callers get no exception details. Mono's dispatcher alone passes on the text of a
			// FaultException thrown by the service (its own refusals) only with the details on.
			debugowanieUslugi.IncludeExceptionDetailInFaults = Type.GetType("Mono.Runtime") != null;

      // ZachowanieUslugi is added only if no behaviour of that type is already present.
      ZachowanieUslugi zachowanieUslugi = this.Description.Behaviors.Find<ZachowanieUslugi>();
      if (zachowanieUslugi == null)
      {
        Description.Behaviors.Add(new ZachowanieUslugi(_parametryUslugi));
      }

			// The "mex" address is relative to the base address taken from Adres.
			AddServiceEndpoint(ServiceMetadataBehavior.MexContractName, MetadataExchangeBindings.CreateMexHttpBinding(), "mex");

			BasicHttpBinding podstawowyBinding = new BasicHttpBinding();

			AddServiceEndpoint(typeof(ISerwis), podstawowyBinding, pParametryUslugi.Adres);
		}

		#endregion
		#region Metody publiczne

		/// <summary>
		/// Checks run in the order Globe, Komax 2.0, reports. The first failure throws
		/// InvalidOperationException, base.OnOpening is never reached and the host stays closed.
		/// Any test exception message is appended in parentheses.
		/// </summary>
		protected override void OnOpening()
		{
			if (string.IsNullOrWhiteSpace(_parametryUslugi.StringPolaczeniaGlobe))
			{
				throw new InvalidOperationException("Nie określono stringu połączenia z bazą danych Globe");
			}

			Exception bladGlobe;
			if (!MSSQL.TestujPolaczenie(_parametryUslugi.StringPolaczeniaGlobe, out bladGlobe))
			{
				throw new InvalidOperationException("Nie można połączyć z bazą danych Globe" + (bladGlobe != null ? " (" + bladGlobe.Message + ")" : string.Empty));
			}

			if (string.IsNullOrWhiteSpace(_parametryUslugi.StringPolaczeniaKomax))
			{
				throw new InvalidOperationException("Nie określono stringu połączenia z bazą danych Komax 2.0");
			}

			Exception bladKomax;
			if (!MSSQL.TestujPolaczenie(_parametryUslugi.StringPolaczeniaKomax, out bladKomax))
			{
				throw new InvalidOperationException("Nie można połączyć z bazą danych Komax 2.0" + (bladKomax != null ? " (" + bladKomax.Message + ")" : string.Empty));
			}

			if (string.IsNullOrWhiteSpace(_parametryUslugi.StringPolaczeniaRaportow))
			{
				throw new InvalidOperationException("Nie określono stringu połączenia z bazą danych raportów");
			}

			Exception bladRaportow;
			if (!MSSQL.TestujPolaczenie(_parametryUslugi.StringPolaczeniaRaportow, out bladRaportow))
			{
				throw new InvalidOperationException("Nie można połączyć z bazą danych raportów" + (bladRaportow != null ? " (" + bladRaportow.Message + ")" : string.Empty));
			}

			base.OnOpening();
		}

		/// <summary>
		/// Mono's ServiceHost leaves an ambient transaction (Transaction.Current) on the thread that
		/// opened it; later SqlConnections on that thread would enlist in it and their writes would
		/// never commit. The opening thread gets no ambient transaction, as under .NET.
		/// </summary>
		protected override void OnOpened()
		{
			base.OnOpened();
			System.Transactions.Transaction.Current = null;
		}

		/// <summary>
		/// The same after an open that failed, which ParametryUslugi.UruchomHost aborts on the
		/// opening thread.
		/// </summary>
		protected override void OnAbort()
		{
			base.OnAbort();
			System.Transactions.Transaction.Current = null;
		}

		#endregion
	}
}
