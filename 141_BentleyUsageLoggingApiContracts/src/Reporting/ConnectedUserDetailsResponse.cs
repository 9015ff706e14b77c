using System;
using System.Linq;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the detail for a connected user for our reporting API.
    /// </summary>
    /// <remarks>For reporting API reporting users will request connected user details.</remarks>
    [DataContract]
    public class ConnectedUserDetailsResponse : IConnectedUserDetailsResponse
    {
        /// <summary>
        /// Gets or sets the Machine Name of the connected user.
        /// </summary>
        [JsonProperty("MachineName", Required = Required.Always)]
        [DataMember(Name = "MachineName")]
        public string MachineName { get; set; }

        /// <summary>
        /// Gets or sets the whether the connection is Local or Remote of the connected user.
        /// </summary>
        [JsonProperty("ConnectedStatus", Required = Required.Always)]
        [DataMember(Name = "ConnectedStatus")]
        public string ConnectedStatus { get; set; }

        /// <summary>
        /// Gets or sets the IMS user name of the connected user.
        /// </summary>
        [JsonProperty("ImsUser", Required = Required.Default)]
        [DataMember(Name = "ImsUser")]
        public string ImsUser { get; set; }

        /// <summary>
        /// Gets or sets the Windows user name of the connected user (as in UserName property of <see cref="CheckedoutConnectionRequest"/>.
        /// </summary>
        [JsonProperty("WindowsUserName", Required = Required.Always)]
        [DataMember(Name = "WindowsUserName")]
        public string WindowsUserName { get; set; }

        /// <summary>
        /// Gets or sets the date when the connected user logged in to the APP last time .
        /// </summary>
        [JsonProperty("LastUsedOn", Required = Required.Always)]
        [DataMember(Name = "LastUsedOn")]
        public DateTime LastUsedOn { get; set; }

        /// <summary>
        /// Default constructor for ConnectedUserDetailsResponse.
        /// </summary>
        public ConnectedUserDetailsResponse()
        {
        }

        /// <summary>
        /// Copy constructor for ConnectedUserDetailsResponse.
        /// </summary>
        /// <param name="other">The object to copy from.</param>
        public ConnectedUserDetailsResponse(IConnectedUserDetailsResponse other)
        {
            // The copy takes the interface, so an IConnectedUserDetailsResponse from the search
            // layer can be turned into this serialisable contract; a null argument throws on this
            // first read.
            MachineName = other.MachineName;
            // MachineName, ConnectedStatus, WindowsUserName and LastUsedOn are marked
            // Required.Always, so a null string copied here fails Json.NET serialisation.
            ConnectedStatus = other.ConnectedStatus;
            // ImsUser is the only optional member, so a null copied here is allowed.
            ImsUser = other.ImsUser;
            WindowsUserName = other.WindowsUserName;
            // DateTime is a value type, so LastUsedOn always has a value; a default of
            // DateTime.MinValue would still be written.
            LastUsedOn = other.LastUsedOn;
        }
    }
}
