/*
 * Declares a settable Value of the Bentley.Structural.Ism.Api_5_0 IsmSteelJoistBearing type, not
 * the ZensaTia.Enums enum of that name, plus HasValue and Clear.
 */
using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// System.Nullable wrapper for IsmSteelJoistBearing.
    /// </summary>
    [Guid("D05864AD-6280-4309-A52D-08C613BCBFFE")]
    public interface INullableIsmSteelJoistBearing
    {
        // Properties
        Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing Value { get; set; }
        bool HasValue { get; }

        // Methods
        void Clear();
    }
}
