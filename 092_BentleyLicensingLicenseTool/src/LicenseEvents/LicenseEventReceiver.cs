using System;
using Bentley.Licensing.Client.API.V1;
using Bentley.Licensing.Client.API.V1.Interface;

namespace Bentley.Licensing.LicenseTool.LicenseEvents
{
    /// <summary>One licensing event as the service raised it.</summary>
    public class LicenseEventItem
    {
        public DateTime DateTime { get; set; }
        /// <summary>The event id (a LicensingEvent value).</summary>
        public int Value { get; set; }
        public string Data { get; set; }
    }

    public class LicenseEventArgs : EventArgs
    {
        public LicenseEventArgs(LicenseEventItem item) { Item = item; }
        public LicenseEventItem Item { get; }
    }

    public interface ILicenseEventReceiver
    {
        event EventHandler<LicenseEventArgs> NewEventReceived;
    }

    /// <summary>
    /// Listens to the licensing service's events through the client API and hands each on as a LicenseEventItem.
    /// </summary>
    public class LicenseEventReceiver : ILicenseEventReceiver, ILicensingEvents, IDisposable
    {
        private readonly ServiceClientAPI m_api = new ServiceClientAPI();

        public event EventHandler<LicenseEventArgs> NewEventReceived;

        public LicenseEventReceiver()
        {
            m_api.AddClientEventListener(this);
        }

        public void EventRaised(int eventId, string data)
        {
            NewEventReceived?.Invoke(this, new LicenseEventArgs(new LicenseEventItem { DateTime = DateTime.Now, Value = eventId, Data = data ?? string.Empty }));
        }

        public void Dispose()
        {
            m_api.RemoveClientEventListener(this);
            m_api.Dispose();
        }
    }
}
