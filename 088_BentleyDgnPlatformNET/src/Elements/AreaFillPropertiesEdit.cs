/*
 * Internal static bridges that apply area-fill edits to a native element. Each takes the native
 * handler and EditElementHandle pointers, passes them with any extra argument to a Module1
 * function, and returns its one-byte boolean result.
 */
using System.Runtime.InteropServices;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
namespace Bentley.DgnPlatformNET.Elements
{
    public partial class  AreaFillPropertiesEdit : AreaFillPropertiesQuery
    {
        /// <summary>
        /// Native handler pointer held by each instance; the static methods below do not read it
        /// and take the handler as a parameter instead.
        /// </summary>
        private unsafe Bentley.DgnPlatform.IAreaFillPropertiesEdit* m_handler;
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal static unsafe bool SetAreaType(Bentley.DgnPlatform.IAreaFillPropertiesEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool isHole)
        {
            return Module1.hon(handler, eeh, isHole)
                ;
        }
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal static unsafe bool RemoveAreaFill(Bentley.DgnPlatform.IAreaFillPropertiesEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh)
        {
            return Module1.hom(handler, eeh)
                ;
        }
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal static unsafe bool RemovePattern(Bentley.DgnPlatform.IAreaFillPropertiesEdit* handler, Bentley.DgnPlatform.EditElementHandle* eeh, int index)
        {
            return Module1.hol(handler, eeh, index)
                ;
        }
    }
}
