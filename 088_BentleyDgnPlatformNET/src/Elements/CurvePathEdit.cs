/*
 * Hands a managed curve vector to the native path-edit handler. The path is unwrapped to its
 * native CurveVector pointer and passed with the handler and edit handle to
 * CurvePathEditManaged.SetCurveVector, and the native result is cast to BentleyStatus.
 */
using System;
using System.Security;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET.Elements
{
    /// <summary>
    /// Allows examination and editing of complex path elements in the Bentley DgnPlatform.
    /// </summary>	
    public partial class CurvePathEdit : CurvePathQuery
    {
        unsafe private Bentley.DgnPlatform.ICurvePathEdit* m_handler;

        internal unsafe static BentleyStatus SetCurveVector (Bentley.DgnPlatform.ICurvePathEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, Bentley.GeometryNET.CurveVector path)
        {    
            Bentley.DgnPlatform.CurveVector* pCurveVectorPath = (Bentley.DgnPlatform.CurveVector*)Convert.UnWrapCurveVector(path, false);

            BentleyStatus tmpValue=  (Bentley.DgnPlatformNET.BentleyStatus)CurvePathEditManaged.SetCurveVector ((IntPtr)handler, (IntPtr)eeh, (IntPtr)pCurveVectorPath);
            
            // Holds path alive until the native call that uses its unwrapped pointer has returned.
            System.GC.KeepAlive (path);
            return tmpValue;
        }
    }
}
