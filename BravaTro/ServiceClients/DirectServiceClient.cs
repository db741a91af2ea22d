namespace BravaTro.ServiceClients
{
	using System;

	/// <summary>
	/// Connector service client that service is called directly.
	/// </summary>
	public class DirectServiceClient : IServiceClient,
		IDisposable
	{
		private readonly Lazy<IConnectorService> _service;
	
		/// <summary>
		/// Initializes a new instance of the <see cref="DirectServiceClient"/> class.
		/// </summary>
		public DirectServiceClient()
		{
			// Lazy builds the service on first use and returns that same instance afterwards.
			_service = new Lazy<IConnectorService>(CreateService);
		}

		/// <summary>
		/// Create a service.
		/// </summary>
		/// <returns>
		/// The <see cref="IConnectorService"/>.
		/// </returns>
		public IConnectorService CreateService()
		{
			// The service runs in the caller's own domain with no isolation or transport.
			return new ConnectorService();
		}

		/// <summary>
		/// Retrieve a service
		/// </summary>
		/// <returns>
		/// The <see cref="IConnectorService"/>.
		/// </returns>
		public IConnectorService GetService()
		{
			return _service.Value;
		}
		/// <summary>
		/// Dispose the object.
		/// </summary>
		public void Dispose()
		{
			// do nothing
		}
	}
}
