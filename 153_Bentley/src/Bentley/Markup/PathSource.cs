using System;

namespace Bentley.Markup
{
    /// <summary>
    /// Specified in which dialog item an invalid OutputPath was specified.
    /// </summary>
    [Flags]
    public enum PathSource
    {
        /// <summary>
        /// Bit flags. CfgVarAndDialog is CfgVar | Dialog, meaning both sources held an invalid
        /// path.
        /// </summary>
        CfgVar                =   0x0001,

        Dialog                =   0x0002,

        CfgVarAndDialog       =   0x0003,
    }
}
