using System;

namespace Bentley.DgnPlatformNET.Elements
{
    /// <summary>
    /// Manage displayable element B-REP data.
    /// </summary>	
    public partial class BRepEdit : DisplayableElement
    {
        unsafe private Bentley.DgnPlatform.IBRepEdit* m_handler;

        internal unsafe static BentleyStatus SetBRepDataEntity (Bentley.DgnPlatform.IBRepEdit* handler, Bentley.DgnPlatform.EditElementHandle* eh,
            SolidKernelEntity entity)
        {
            // No KeepAlive follows this call, so the caller must keep the entity reachable until
            // it returns; null is not allowed.
            return (Bentley.DgnPlatformNET.BentleyStatus)BRepEditManaged.SetBRepDataEntity ((IntPtr)handler, (IntPtr)eh, (IntPtr)SolidKernelEntity.GetNativeISolidKernelEntityP(entity,false));
        }

        /// <summary>
        /// Get the scale factor used to convert solid kernel coordinates to UORs for a specific model.
        /// </summary>
        /// <param name="dgnCache">The model.</param>
        /// <returns>A scale factor to be divided by solid kernel coordinates to obtain UORs.</returns>
        public unsafe static double GetSolidKernelToUORScale (DgnModel dgnCache)
        {
            // Divide solid kernel coordinates by this value to get UORs, so a scale of 1000 maps a
            // kernel coordinate of 2 to 0.002 UOR.
            double tmpValue = BRepEditManaged.GetSolidKernelToUORScale ((IntPtr)DgnModel.GetNativeDgnModelP(dgnCache,false));
            // Keeps the model wrapper alive while the native code reads it.
            System.GC.KeepAlive (dgnCache);

            return tmpValue;
        }
    }
}
