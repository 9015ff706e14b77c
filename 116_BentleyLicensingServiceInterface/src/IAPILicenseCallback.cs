using System.ServiceModel;

namespace Bentley.Licensing.ServiceInterface.V1
{
    public enum FlsResetMode
    {
        /// <summary>
        /// Off is explicitly -1 so that Duration becomes 0.
        /// </summary>
        Off = -1,
        Duration,
        // Names the feature-level selector and the service use for the same two modes.
        NotConfigured = Off,
        NoAction = Off,
        DurationReset = Duration,
    }
    
    public interface IAPILicenseCallback : IAPILicenseCallback_base
    {
        /// <summary>
        /// The call is one-way, so the service does not wait for the client to handle the event and
        /// cannot see a return value or fault.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void EventRaised(int code, string data = null);
    }
}
