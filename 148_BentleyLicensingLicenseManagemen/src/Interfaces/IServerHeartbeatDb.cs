using System;
using System.Collections.Generic;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    /// <summary>
    /// Interface for interacting with the server side heartbeat db
    /// </summary>
    public interface IServerHeartbeatDb
    {
        /// <summary>
        /// Links a usage to a client API session so that GetUsageIdsForClientApi can find it later;
        /// the result reports whether the link was recorded.
        /// </summary>
        bool AssociateUsageWithClientApi(Guid clientApiId, Guid usageId);
        /// <summary>
        /// Returns every usage id linked to clientApiId through AssociateUsageWithClientApi.
        /// </summary>
        IEnumerable<Guid> GetUsageIdsForClientApi(Guid clientApiId);
        /// <summary>
        /// Time of the most recent heartbeat recorded for clientApiId.
        /// </summary>
        DateTime GetLastBeat(Guid clientApiId);
    }
}
