using System;
using System.Runtime.InteropServices;

namespace Bentley.Licensing.Client.API.V1.Interface
{
    /// <summary>
    /// Actual upstream license used by a Bentley License
    /// Server to validate and grant the license.
    /// </summary>
    [Guid("074E9DAE-B0DE-48F9-8BF4-F17C219EF043")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IAvailableLicenseItem
    {
        /// <summary>
        /// DispIds and member order are fixed for late-bound and vtable COM callers. Changing or
        /// reordering them breaks existing host applications.
        /// </summary>
        [DispId(1)]
        Int32 Id { get; set; }   

        [DispId(2)]
        string FeatureString { get; set; }

        [DispId(3)]
        string Version { get; set; }

        [DispId(4)]
        string Name { get; set; }

        [DispId(5)]
        Int32 NumAvailable { get; set; }

        [DispId(6)]
        Int32 CurrentUsageCount { get; set; }

        [DispId(7)]
        Int32 MaxQuantity { get; set; }
    }
}
