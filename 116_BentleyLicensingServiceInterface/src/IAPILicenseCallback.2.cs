/*
 * Defines the callback contract that ILicenseService uses to push license and checkout updates
 * back to subscribed clients.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace Bentley.Licensing.ServiceInterface.V1
{
    /// <summary>
    /// Licensing Callback
    /// </summary>
    public interface IAPILicenseCallback
    {
        /// <summary>
        /// One-way operations must return void, and the service does not wait for the client to
        /// reply.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void LicenseServiceCallback(string signalR, int numValidLicenses, string featureString);

        [OperationContract(IsOneWay = true)]
        void MachineMaintenance(List<Checkout> checkouts);
    }
}
