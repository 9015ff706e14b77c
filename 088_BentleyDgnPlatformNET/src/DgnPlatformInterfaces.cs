/*
 * Declares the callback contracts that managed code implements for element agendas, element sets,
 * element modification, and named-group and named-boundary member visits. The bool results and
 * parameters carry MarshalAs(UnmanagedType.U1) so they cross to native code as one byte.
 */
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
{
    public interface IElementAgendaEvents
    {
        /// <summary>
        /// U1 marshals the bool as a single byte, 0 or 1, instead of the default four-byte Win32
        /// BOOL.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        bool DoModifyAgendaEntries(ElementAgenda agenda, AgendaOperation opType, AgendaModify modify);
        void OnPreModifyAgenda(ElementAgenda agenda, AgendaOperation opType, AgendaModify modify, [MarshalAs (UnmanagedType.U1)] bool isGroupOperation);
        void OnPostModifyAgenda(ElementAgenda agenda, AgendaOperation opType, AgendaModify modify, [MarshalAs (UnmanagedType.U1)] bool isGroupOperation);
    }

    public interface IElementSet
    {
        uint GetCount();
        Element GetFirst();
        Element GetNext();
    }

    public interface IModifyElement
    {
        [return: MarshalAs (UnmanagedType.U1)]
        bool WantCheckGraphicGroupLock();
        void SetWantGraphicGroupLock([MarshalAs (UnmanagedType.U1)]bool value);
        [return: MarshalAs (UnmanagedType.U1)]
        bool WantMakeCopy ();
        void SetWantMakeCopy([MarshalAs (UnmanagedType.U1)]bool value);
        StatusInt DoOperationForModify(Element element);
        StatusInt OnElementModify(Element element);
        void ResetStop();

        [return: MarshalAs (UnmanagedType.U1)]
        bool CheckStop();
    };
 
    public interface INamedBoundaryGroupMemberVisitor
    {
        StatusInt VisitMember(NamedBoundary boundary, NamedBoundaryGroup group, uint index);
    }

    public interface INamedGroupMemberVisitor
    {
        /// <summary>
        /// The returned MemberTraverseStatus selects Continue, SkipElement, SkipGroup or Abort for
        /// the walk.
        /// </summary>
        MemberTraverseStatus VisitMember(NamedGroupMember member, NamedGroup namedGroup, uint index);
    };
}
