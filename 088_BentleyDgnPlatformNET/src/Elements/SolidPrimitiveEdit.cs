/*
 * Replaces the geometry of a solid primitive element. The managed SolidPrimitive is unwrapped to a
 * native ISolidPrimitive pointer and passed with the handler and edit handle to
 * SolidPrimitiveEditManaged.SetSolidPrimitive, and the native status is cast to BentleyStatus.
 */
using System;
using System.Security;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET.Elements
{
    /// <summary>
    /// Allows examination and editing of solid primitive elements in the Bentley DgnPlatform.
    /// </summary>	
    public partial class SolidPrimitiveEdit : SolidPrimitiveQuery
    {
        unsafe private Bentley.DgnPlatform.ISolidPrimitiveEdit* m_handler;

        internal unsafe static BentleyStatus SetSolidPrimitive (Bentley.DgnPlatform.ISolidPrimitiveEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, 
            Bentley.GeometryNET.SolidPrimitive solidPrimitive) 
        {
            Bentley.DgnPlatform.ISolidPrimitive* pSolidPrimitive = (Bentley.DgnPlatform.ISolidPrimitive*)Convert.UnWrapSolidPrimitive (solidPrimitive, true);

            BentleyStatus tmpValue = (Bentley.DgnPlatformNET.BentleyStatus )SolidPrimitiveEditManaged.SetSolidPrimitive ((IntPtr)handler, (IntPtr)eeh, (IntPtr)pSolidPrimitive);
            // Keeps solidPrimitive reachable until the native call has returned, because only its
            // unwrapped pointer was handed down.
            System.GC.KeepAlive (solidPrimitive);

            return tmpValue;
        }
    }
}
