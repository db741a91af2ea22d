namespace BravaTro.ServiceClients
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	/// <summary>
	/// Connector service client that works in a separate AppDomain in the current process.
	/// </summary>
	public class AppDomainServiceClient : IServiceClient,
		IDisposable
	{
		/// <summary>
		/// Every domain CreateService has made, so Dispose unloads each one; empty until the service
		/// is first requested.
		/// </summary>
		private readonly List<AppDomain> _appDomains = new List<AppDomain>();
		private readonly Lazy<IConnectorService> _service;

		/// <summary>
		/// Initializes a new instance of the <see cref="AppDomainServiceClient"/> class.
		/// </summary>
		public AppDomainServiceClient()
		{
			// Lazy defers domain creation to the first GetService call and runs it at most once,
			// so repeated calls share one domain.
			_service = new Lazy<IConnectorService>(CreateService);
		}

		private string LibraryDirPath()
		{
			return Path.GetDirectoryName(typeof(AppDomainServiceClient).Assembly.Location);
		}

		/// <summary>
		/// Create a service.
		/// </summary>
		/// <returns>
		/// The <see cref="IConnectorService"/>.
		/// </returns>
		public IConnectorService CreateService()
		{
			AppDomainSetup setup = new AppDomainSetup();
			// Shadow copying loads copies of the assemblies, so the library files on disk are not
			// locked while the domain is alive.
			setup.ShadowCopyFiles = "true";
			setup.ApplicationBase = LibraryDirPath();
			// The service instance lives in this domain and is reached through a proxy; unloading
			// the domain ends it.
			AppDomain appDomain = AppDomain.CreateDomain("ConnectorService", null, setup);
			_appDomains.Add(appDomain);
			Type serviceType = typeof(ConnectorService);
			// The cast only succeeds if ConnectorService can be marshaled across domains by
			// reference or by value.
			IConnectorService service = (IConnectorService)appDomain.CreateInstanceAndUnwrap(
				serviceType.Assembly.FullName, serviceType.FullName);
			return service;
		}
		/// <summary>
		/// Dispose the object.
		/// </summary>
		public void Dispose()
		{
			try
			{
				// If no service was ever created the list is empty, and there is nothing to unload.
				foreach (AppDomain appDomain in _appDomains)
				{
					AppDomain.Unload(appDomain);
				}
			}
			catch (System.ServiceModel.CommunicationObjectFaultedException)
			{
				// do nothing
			}
		}

		/// <summary>
		/// Retrieve a service.
		/// </summary>
		/// <returns>
		/// The <see cref="IConnectorService"/>.
		/// </returns>
		public IConnectorService GetService()
		{
			return _service.Value;
		}
	}
}
