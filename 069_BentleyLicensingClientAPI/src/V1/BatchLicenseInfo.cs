using System;
using System.Runtime.InteropServices;
using Bentley.Licensing.Client.API.V1.Interface;

namespace Bentley.Licensing.Client.API.V1
{
    /// <summary>
    /// One entry of a batch licence start, with its result.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class BatchLicenseInfo : IBatchLicenseInfo
    {
        public int ProductId { get; set; }
        public string Features { get; set; }
        public string Version { get; set; }
        public int LicenseStatus { get; set; }
        public Guid usageId { get; set; }
        public int LicenseType { get; set; }
    }

    /// <summary>
    /// One licence that a licence server can grant, with its counts.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class AvailableLicenseItem : IAvailableLicenseItem
    {
        public int Id { get; set; }
        public string FeatureString { get; set; }
        public string Version { get; set; }
        public string Name { get; set; }
        public int NumAvailable { get; set; }
        public int CurrentUsageCount { get; set; }
        public int MaxQuantity { get; set; }
    }
}
