/*
 * Attaches one DyspozytorInstancji, built from the service parameters, as the instance provider of
 * every endpoint dispatcher, so WCF gets service objects from it. HostUslugi adds this behavior
 * only when none is present.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Collections.ObjectModel;
using System.ServiceModel.Dispatcher;

namespace SolvoRo.WCF.Serwis.Host
{
	/// <summary>
	/// Klasa tworząca instancje usługi na potrzeby każdego klienta.
	/// </summary>
	public class ZachowanieUslugi : IServiceBehavior
	{
		#region Zmienne prywatne

		private DyspozytorInstancji _dyspozytorInstancji;
		#endregion
		#region Konstruktory

		public ZachowanieUslugi(ParametryUslugi pParametry)
		{
			_dyspozytorInstancji = new DyspozytorInstancji(pParametry);
		}

		#endregion
		#region Metody publiczne

		public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
			Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
		{ }

		/// <summary>
		/// WCF calls this while the host opens, once the channel dispatchers exist, so the mex
		/// endpoint gets the same provider too.
		/// </summary>
		public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
		{
			foreach (ChannelDispatcher dyspozytor in serviceHostBase.ChannelDispatchers)
			{
				foreach (EndpointDispatcher rozsyłacz in dyspozytor.Endpoints)
					rozsyłacz.DispatchRuntime.InstanceProvider = _dyspozytorInstancji;
			}
		}

		public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
		{ }
		#endregion
	}
}
