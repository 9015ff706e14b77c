/*
 * Declares the hooks an element-agenda listener must supply: a modify step that returns a bool,
 * and notifications before copying, before modifying and after modifying an agenda. A
 * clipboard-format hook can also be overridden and does nothing by default.
 */
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using System.Windows.Forms;
using ECNet2 = Bentley.ECObjects;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Units; 


namespace Bentley.ModelingFramework.MicrostationTools
{
    /// <summary>
    /// Because the abstract members are internal, only types in this assembly can implement them,
    /// and their pointer parameters need unsafe overrides.
    /// </summary>
    public abstract class _AgendaListenerConveyor
    {
        //Abstract methods
        [return: MarshalAs(UnmanagedType.U1)]
        internal abstract unsafe bool _DoModifyAgendaEntries(Bentley.DgnPlatform.ElementAgenda* agenda, Bentley.DgnPlatform.AgendaOperation opType, Bentley.DgnPlatform.AgendaModify modify);
        internal abstract unsafe void _OnPreCopyAgenda(Bentley.DgnPlatform.ElementAgenda* agenda, Bentley.DgnPlatform.AgendaOperation __unnamed001, Bentley.DgnPlatform.AgendaModify __unnamed002, Bentley.DgnPlatform.ElementCopyContext* copyContext);
        /// <summary>
        /// The pre-modify and post-modify hooks take identical parameters, including the
        /// group-operation flag marshalled as a one-byte bool.
        /// </summary>
        internal abstract unsafe void _OnPreModifyAgenda(Bentley.DgnPlatform.ElementAgenda* agenda, Bentley.DgnPlatform.AgendaOperation opType, Bentley.DgnPlatform.AgendaModify modify, [MarshalAs(UnmanagedType.U1)] bool bIsGroupOperation);
        internal abstract unsafe void _OnPostModifyAgenda(Bentley.DgnPlatform.ElementAgenda* agenda, Bentley.DgnPlatform.AgendaOperation opType, Bentley.DgnPlatform.AgendaModify modify, [MarshalAs(UnmanagedType.U1)] bool bIsGroupOperation);

        //Virtual methods
        internal virtual unsafe void _DoAddDeferredClipboardFormats(Bentley.DgnPlatform.ElementAgenda* agenda, Bentley.DgnPlatform.AgendaOperation opType, Bentley.DgnPlatform.AgendaModify modify, global::IDataObject* pObject)
        {
        }
        
        //Constructors/Desctructors
        public _AgendaListenerConveyor()
        {
        }
    }    
}
