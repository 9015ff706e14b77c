/*
 * Exposes the native LxoColorNoiseProcedure behind the inherited m_native pointer and adds no
 * settings of its own beyond what LxoProcedure provides.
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
    public partial class LxoColorNoiseProcedure : LxoProcedure
        {
        /// <summary>
        /// The pointer cast is unchecked, so the result is valid only while m_native truly refers
        /// to a native LxoColorNoiseProcedure.
        /// </summary>
        internal unsafe Bentley.DgnPlatform.LxoColorNoiseProcedure* GetNativeLxoColorNoiseProcedureP ()
            {
            return (Bentley.DgnPlatform.LxoColorNoiseProcedure*)m_native;
            }
        }//LxoColorNoiseProcedure
}
