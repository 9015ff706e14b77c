/*
 * Answers yes/no questions about a cell element. Each method passes a native query handler and an
 * element handle, both cast to IntPtr, to the matching CellQueryManaged call and returns what that
 * call reports. The six methods share no state and need no particular order of calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using Bentley.DgnPlatformNET;

namespace Bentley.DgnPlatformNET.Elements
{
    /// <summary>
    /// Class for examining Cell element data
    /// </summary>	
    public partial class CellQuery : DisplayableElement
    {
        /// <summary>
        /// Native handler pointer; the static methods here take their handler as a parameter and do
        /// not read this field.
        /// </summary>
        unsafe private Bentley.DgnPlatform.ICellQuery* m_handler;

        /// <summary>
        /// The U1 attribute marshals the returned bool as a single byte, as on every query method
        /// in this class.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool GetIsNormalCell(Bentley.DgnPlatform.ICellQuery* handler, Bentley.DgnPlatform.ElementHandle* eh)
        {
            return CellQueryManaged.GetIsNormalCell((IntPtr)handler, (IntPtr)eh);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool GetIsSharedCell(Bentley.DgnPlatform.ICellQuery* handler, Bentley.DgnPlatform.ElementHandle* eh)
        {
            return CellQueryManaged.GetIsSharedCell((IntPtr)handler, (IntPtr)eh);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool GetIsSharedCellDefinition(Bentley.DgnPlatform.ICellQuery* handler, Bentley.DgnPlatform.ElementHandle* eh)
        {
            return CellQueryManaged.GetIsSharedCellDefinition((IntPtr)handler, (IntPtr)eh);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool GetIsPointCell(Bentley.DgnPlatform.ICellQuery* handler, Bentley.DgnPlatform.ElementHandle* eh)
        {
            return CellQueryManaged.GetIsPointCell((IntPtr)handler, (IntPtr)eh);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool GetIsAnnotation(Bentley.DgnPlatform.ICellQuery* handler, Bentley.DgnPlatform.ElementHandle* eh)
        {
            return CellQueryManaged.GetIsAnnotation((IntPtr)handler, (IntPtr)eh);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool GetIsAnonymous(Bentley.DgnPlatform.ICellQuery* handler, Bentley.DgnPlatform.ElementHandle* eh)
        {
            return CellQueryManaged.GetIsAnonymous((IntPtr)handler, (IntPtr)eh);
        }
    }
}
