namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <remarks>
    /// Do *NOT* use Newtonsoft.Json in the contracts. 
    /// KnownType TransferObject in the current DataService .Net Client Implementation incompatible with Newtonsoft attributes.
    /// </remarks>
    public interface IConnectedUserSummaryResponse
    {
        /// <summary>Ultimate id</summary>
        string UltimateId { get; set; }

        /// <summary>Organization name</summary>
        string OrgName { get; set; }

        /// <summary>Country ISO</summary>
        string CountryIso { get; set; }

        /// <summary>Connected user count</summary>
        int ConnectedUsers { get; set; }

        /// <summary>Connected machine count</summary>
        int ConnectedMachines { get; set; }

        /// <summary>Total machine counts</summary>
        int TotalMachines { get; set; }
    }
}
