using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
{
/// <summary>
/// A member of a NamedGroup
/// </summary>
/// <product>v8.11 SS3 (4.13.1.377)</product>
public class NamedGroupMember
    {
    private unsafe Bentley.DgnPlatform.NamedGroupMember* m_native;
    private NamedGroup m_container;

    /// <summary>
    /// Borrowed pointer into the owning group; the group reference keeps that native data alive.
    /// </summary>
    internal unsafe NamedGroupMember (Bentley.DgnPlatform.NamedGroupMember* peer, NamedGroup container)
        {
        m_native = peer;
        m_container = container;
        }

    /// <summary>
    /// Returns true if this NamedGroupMember is a far reference relative
    /// to the specified reference model or a reference attachment thereof.
    /// </summary>
    /// <param name="rootModelRef">Based model. Typically the root model of the host file.</param>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    [return:MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsFarReference (DgnModelRef rootModelRef)
        {
        bool retVal;

        // A null rootModelRef is allowed and passed to native code as a null pointer.
        Bentley.DgnPlatform.DgnModelRef* native_rootModelRef = DgnModelRef.GetNativeDgnModelRefP(rootModelRef, true);
        // Normalizes the native result to a managed bool.
        retVal = (Module1.NamedGroupMember_IsFarReference (m_native, native_rootModelRef) ? true : false);
        // Keeps rootModelRef alive until the native call has used its pointer.
        System.GC.KeepAlive (rootModelRef);
        return retVal;
        }

    /// <summary>
    /// Returns true if this NamedGroupMember is a direct far reference relative
    /// to the specified reference model or a reference attachment thereof.
    /// </summary>
    /// <param name="rootModelRef">Based model. Typically the root model of the host file.</param>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    [return:MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsDirectFarReference (DgnModelRef rootModelRef)
        {
        bool retVal;

        // Null is permitted here, as in IsFarReference.
        Bentley.DgnPlatform.DgnModelRef* native_rootModelRef = DgnModelRef.GetNativeDgnModelRefP(rootModelRef, true);
        retVal = (Module1.NamedGroupMember_IsDirectFarReference (m_native, native_rootModelRef) ? true : false);
        System.GC.KeepAlive (rootModelRef);
        return retVal;
        }

    /// <summary>
    /// Gets the flags associated with this NamedGroupMember.
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe NamedGroupMemberFlags GetFlags ()
        {
        // The converter builds a new managed flags object from the native flags.
        return Convert.NamedGroupMemberFlagsToManaged (Module1.NamedGroupMember_GetFlags (m_native));
        }

    /// <summary>
    /// Gets the element id for the Element of this NamedGroupMember.
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe ElementId GetElementId ()
        {
        ElementId retVal;
        retVal.m_elementId = Module1.NamedGroupMember_GetElementId (m_native);;
        return retVal;
        }

    /// <summary>
    /// Gets the Element for this NamedGroupMember.
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe Bentley.DgnPlatformNET.Elements.Element GetElement ()
        {
        return Convert.ElementToManaged (Module1.NamedGroupMember_GetElement (m_native));
        }

    /// <summary>
    /// Gets the DgnModelRef for where the Element of this NamedGroupMember resides.
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe DgnModelRef GetModelRef()
        {
        return Convert.DgnModelRefToManaged (Module1.NamedGroupMember_GetModelRef (m_native));
        }
    }
} // end of Bentley.DgnPlatformNET namespace
