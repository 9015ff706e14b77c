using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the detail for a connected user for our reporting API <see cref="ConnectedUserDetailsResponse"/>.
    /// </summary>
    /// <remarks>For reporting API reporting users will request connected user details.</remarks>
    public class ConnectedUserDetailsSearchResponse : IConnectedUserDetailsResponse
    {
        /// <summary>
        /// Gets or sets the Machine Name of the connected user.
        /// </summary>
        public string MachineName { get; set; }

        /// <summary>
        /// Gets or sets the whether the connection is Local or Remote of the connected user.
        /// </summary>
        public string ConnectedStatus { get; set; }

        /// <summary>
        /// Gets or sets the IMS user name of the connected user.
        /// </summary>
        public string ImsUser { get; set; }

        /// <summary>
        /// Gets or sets the Windows user name of the connected user (as in UserName property of <see cref="CheckedoutConnectionRequest"/>.
        /// </summary>
        public string WindowsUserName { get; set; }

        /// <summary>
        /// Gets or sets the date when the connected user logged in to the APP last time.
        /// </summary>
        public DateTime LastUsedOn { get; set; }
    }
}
