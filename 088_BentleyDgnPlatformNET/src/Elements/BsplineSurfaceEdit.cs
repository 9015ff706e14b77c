/*
 * Passes a managed bspline surface to the native surface-edit handler. The surface is unwrapped to
 * its native pointer, then the handler, the edit handle and the surface go to
 * BsplineSurfaceEditManaged.SetBsplineSurface as IntPtr values, and the native status is cast to
 * the managed BentleyStatus.
 */
using System;
using System.Security;
using Bentley.DgnPlatformNET;

namespace Bentley.DgnPlatformNET.Elements
{
    /// <summary>
    /// Allows examination and editing of bspline surface in the Bentley DgnPlatform.
    /// </summary>	
    public class BsplineSurfaceEdit : BsplineSurfaceQuery
    {
        unsafe private Bentley.DgnPlatform.IBsplineSurfaceEdit* m_handler;

        public unsafe  static BentleyStatus SetBsplineSurface(Bentley.DgnPlatform.IBsplineSurfaceEdit* handler, Bentley.DgnPlatform.EditElementHandle* source, Bentley.GeometryNET.MSBsplineSurface surface) 
        {
            Bentley.DgnPlatform.MSBsplineSurface* pSurface = (Bentley.DgnPlatform.MSBsplineSurface*)Convert.UnWrapMSBsplineSurface(surface, false);

            BentleyStatus tmpValue = (Bentley.DgnPlatformNET.BentleyStatus )BsplineSurfaceEditManaged.SetBsplineSurface((IntPtr)handler, (IntPtr)source, (IntPtr)pSurface);
            // Keeps the managed surface reachable until the native call has returned, so it cannot
            // be finalized while its unwrapped pointer is still in use.
            System.GC.KeepAlive(surface);

            return tmpValue;
        }
    }
}
