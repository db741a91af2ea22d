using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using BravaTro;

namespace BravaTro.ServiceClients
{
    /// <summary>
    /// The client which serializes the access to the actual communication channel
    /// </summary>
    public interface IServiceClient : IDisposable
    {
        /// <summary>
        /// Creates a new service or returns an existing one depending on implementation
        /// </summary>
        IConnectorService CreateService();
        /// <summary>
        /// Returns an existing service
        /// </summary>
        IConnectorService GetService();
    }
}
