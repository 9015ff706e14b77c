using System;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>Conversions of the native core's strings and element references.</summary>
    unsafe internal abstract partial class Convert
        {
        /// <summary>A wide native string as a managed one (null stays null).</summary>
        internal static string ToManaged (char* native) { return null == native ? null : new string (native); }

        /// <summary>The managed element of a native element reference, or null when there is none.</summary>
        internal static Bentley.DgnPlatformNET.Elements.Element PersistentElementRefToManaged (Bentley.DgnPlatform.PersistentElementRef* native)
            {
            return null == native ? null : Bentley.DgnPlatformNET.Elements.Element.FromElementRef (native);
            }
        }
    }
