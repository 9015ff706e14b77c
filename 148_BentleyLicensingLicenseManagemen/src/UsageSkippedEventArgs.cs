using System;

namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>A usage whose heartbeat was missed, so it is ended.</summary>
    public class UsageSkippedEventArgs : EventArgs
    {
        public Guid UsageId { get; }

        public UsageSkippedEventArgs(Guid usageId)
        {
            UsageId = usageId;
        }
    }
}
