/*
 * Declares settable properties for one connected-user record: machine, connection status, both
 * user names and last-use time.
 */
using System;


namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    public interface IConnectedUserDetailsResponse
    {
        string MachineName { get; set; }
        string ConnectedStatus { get; set; }
        string ImsUser { get; set; }
        string WindowsUserName { get; set; }
        DateTime LastUsedOn { get; set; }
    }
}
