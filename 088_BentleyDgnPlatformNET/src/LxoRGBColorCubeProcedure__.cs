/*
 * Adds a typed accessor that casts the inherited native pointer to the RGB colour-cube procedure
 * type, with no type check.
 */
namespace Bentley.DgnPlatformNET
    {
    public partial class LxoRGBColorCubeProcedure : LxoProcedure
        {
        internal unsafe global::Bentley.DgnPlatform.LxoRGBColorCubeProcedure* GetNativeRGBLxoColorCubeProcedureP ()
            {
            return (global::Bentley.DgnPlatform.LxoRGBColorCubeProcedure*)this.m_native;
            }
        }
    }
