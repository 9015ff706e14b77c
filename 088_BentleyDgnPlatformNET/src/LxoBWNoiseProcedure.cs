/*
 * Exposes the native LxoBWNoiseProcedure behind the inherited m_native pointer and adds no
 * settings of its own, so callers go through the base LxoProcedure for everything else.
 */
using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.ECObjects.Schema;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Procedural texture element description.
    /// </summary>
    public partial class LxoBWNoiseProcedure : LxoProcedure
        {
        /// <summary>
        /// The pointer cast is unchecked, so the result is valid only while m_native really points
        /// at a native LxoBWNoiseProcedure.
        /// </summary>
        internal unsafe Bentley.DgnPlatform.LxoBWNoiseProcedure* GetNativeLxoBWNoiseProcedureP ()
            {
            return (Bentley.DgnPlatform.LxoBWNoiseProcedure*)m_native;
            }
        }//LxoBWNoiseProcedure
}
