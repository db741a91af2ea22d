namespace BravaTro.ServiceClients
{
	using System;
	using System.ServiceModel;

	/// <summary>
	/// A host service connector for debugging purposes.
	/// </summary>
	public class DebugHostServiceClient : IServiceClient,
		IDisposable
	{
		private readonly Lazy<IConnectorService> _service;

		/// <summary>
		/// Initializes a new instance of the <see cref="DebugHostServiceClient"/> class.
		/// </summary>
		public DebugHostServiceClient()
		{
			// Lazy opens the pipe channel on first use only, and only once per client.
			_service = new Lazy<IConnectorService>(CreateService);
		}
	
		/// <summary>
		/// Create a service
		/// </summary>
		/// <returns>The <see cref="IConnectorService"/></returns>
		public IConnectorService CreateService()
		{
			// No transport security is applied, which limits this binding to the local pipe it
			// targets.
			NetNamedPipeBinding binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
			// The long send timeout lets a call wait while the host is paused in a debugger.
			binding.SendTimeout = TimeSpan.FromMinutes(30.0);
			// Opening fails after one second when no host is listening on the pipe.
			binding.OpenTimeout = TimeSpan.FromSeconds(1.0);
			// Removes the default message size cap so large replies are not rejected.
			binding.MaxReceivedMessageSize = int.MaxValue;
			IConnectorService service = ChannelFactory<IConnectorService>.CreateChannel(
				binding, new EndpointAddress("net.pipe://localhost/BravaTro/ConnectorService"));
			((IClientChannel)service).Open();

			return service;
		}

		/// <summary>
		/// Dispose the object.
		/// </summary>
		public void Dispose()
		{
			// A channel that was never created is not opened only to be disposed.
			if (!_service.IsValueCreated)
			{
				return;
			}
			try
			{
				IConnectorService service = GetService();
				((IClientChannel)service).Dispose();
			}
			catch (CommunicationObjectFaultedException)
			{
				// do nothing
			}
		}

		/// <summary>
		/// Retrive a service
		/// </summary>
		/// <returns>The <see cref="IConnectorService"/>.</returns>
		public IConnectorService GetService()
		{
			return _service.Value;
		}
	}
}
