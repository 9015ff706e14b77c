using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Diagnostics.CodeAnalysis;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
{
/// <summary>
/// Manages the list of NameGroupMembers associated with this NamedGroup.
/// </summary>
/// <product>v8.11 SS3 (4.13.1.377)</product>
public partial class NamedGroup : IDisposable
    {
    /// <summary>
    /// Native group pointer; its release goes through m_marshaller.
    /// </summary>
    private unsafe Bentley.DgnPlatform.NamedGroup* m_native;
    private unsafe ReleaseMarshaller* m_marshaller;

    /// <summary>
    /// 
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe Bentley.DgnPlatform.NamedGroup* GetNativeP()
        {
        return m_native;
        }


    /// <summary>
    /// With allowNull false, a null managed group throws NullReferenceException here rather than
    /// returning null.
    /// </summary>
    internal static unsafe Bentley.DgnPlatform.NamedGroup* GetNativeNamedGroupP(NamedGroup managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
        {
        if ((null == managed) && allowNull)
            return null;

        return managed.m_native;
        }

    /// <summary>
    /// Gets the Name of the NamedGroup.
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe string Name
        {
        get
            {
            return Convert.WStringToManaged (Module1.NamedGroup_GetName (m_native));;
            }
        }


    /// <summary>
    /// Gets the Description of the NamedGroup.
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe string Description
        {
        get
            {
            return Convert.WStringToManaged (Module1.NamedGroup_GetDescription (m_native));;
            }
        }

    /// <summary>
    /// Gets the GroupType of the NamedGroup.
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe string GroupType
        {
        get
            {
            return Convert.WStringToManaged (Module1.NamedGroup_GetType (m_native));;
            }
        }

    /// <summary>
    /// Prepare the mlinks for the elements in this NamedGroup.
    /// </summary>
    /// <param name="rootModel">The DgnModel that to which mlinks will be added.</param>
    /// <param name="traverseType">The type of assocaited geometry to traverse.</param>
    /// <returns> Returns NamedGroupStatus.Success if successful.</returns>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public static unsafe NamedGroupStatus PrepareForOperation (DgnModelRef rootModel, MemberTraverseType traverseType)
        {
        // rootModel must not be null: allowNull is false.
        Bentley.DgnPlatform.NamedGroupStatus retVal = Module1.NamedGroup_PrepareForOperation (DgnModelRef.GetNativeDgnModelRefP(rootModel, false), (Bentley.DgnPlatform.MemberTraverseType) traverseType);;
        // Keeps rootModel alive through the native call.
        System.GC.KeepAlive (rootModel);
        return (NamedGroupStatus) retVal;
        }

    /// <summary>
    /// Clean mlinks and elmdscrs for this NamedGroup. This is separate from the PrepareForOperation so the
    /// command can stay active over several events. Normally you don't need to use this.  If you do use this
    /// you must call it after PrepareForOperation wihtin the same command period.
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public static void DoneOperation ()
        {
        // Must follow PrepareForOperation within the same command; it takes no group because its
        // state is static.
        Module1.NamedGroup_DoneOperation ();
        }

    /// <summary>
    /// Gets the model in which this NamedGroup resides or is attached.
    /// </summary>
    /// <returns> The model in which this NamedGroup resides or is attached.</returns>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe DgnModelRef GetRootModelRef()
        {
        return Convert.DgnModelRefToManaged (Module1.NamedGroup_GetRootModelRef (m_native));
        }

    /// <summary>
    /// Gets the NamedGroupMember at a specified index
    /// </summary>
    /// <param name="index">The index of the NamedGroupMember to get.</param>
    /// <returns> NamedGroupMember at a specified index</returns>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe NamedGroupMember GetMember (uint index)
        {
        // No range check here; the index goes straight to native code, and this group is the
        // member's container.
        return Convert.NamedGroupMemberToManaged (Module1.NamedGroup_GetMember (m_native, index), this);
        }

    /// <summary>
    /// Gets the named group element handle
    /// </summary>
    /// <returns> Gets the named group element handle</returns>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe Bentley.DgnPlatformNET.Elements.Element GetElement ()
        {
        return Convert.ElementToManaged (Module1.NamedGroup_GetElement (m_native));
        }

    /// <summary>
    /// Removes a specific member from the NamedGroup
    /// </summary>
    /// <param name="index">The index of the member to remove.</param>
    /// <returns> NamedGroupStatus.Success of successful.</returns>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe NamedGroupStatus RemoveMember (uint index)
        {
        // Indexes follow GetMember; removing one may shift the indexes of later members.
        return (NamedGroupStatus) Module1.NamedGroup_RemoveMember (m_native, index);
        }

    /// <summary>
    /// Removes all the members from the NamedGroup
    /// </summary>
    /// <returns> NamedGroupStatus.Success of successful.</returns>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe NamedGroupStatus RemoveAllMembers ()
        {
        return (NamedGroupStatus) Module1.NamedGroup_RemoveAllMembers (m_native);
        }

    /// <summary>
    /// Returns true if this NamedGroup contains sub NamedGroups, otherwise returns false.
    /// </summary>
    /// <returns> True if this NamedGroup contains sub namedGroups, otherwise returns false.</returns>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    [return:MarshalAs(UnmanagedType.U1)]
    public unsafe bool ContainsGroups ()
        {
        return  Module1.NamedGroup_ContainsGroups (m_native);;
        }

    /// <summary>
    /// 
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe NamedGroupFlags GetFlags ()
        {
        return Convert.NamedGroupFlagsToManaged (Module1.NamedGroup_GetFlags (m_native));
        }

    /// <summary>
    /// </summary>
    /// <returns></returns>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe NamedGroupMemberFlags GetDefaultMemberFlags ()
        {
        return Convert.NamedGroupMemberFlagsToManaged (Module1.NamedGroup_GetDefaultMemberFlags (m_native));
        }

    /// <summary>
    /// </summary>
    /// <returns></returns>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe uint GetContainedGroupCount ()
        {
        // Narrows the native count to uint.
        return (uint)Module1.NamedGroup_GetContainedGroupCount (m_native);
        }

    /// <summary>
    /// 
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe NamedGroupStatus WriteToFile ([MarshalAs(UnmanagedType.U1)] bool  overwriteExisting)
        {
        // overwriteExisting is marshalled as a one-byte bool.
        return  (NamedGroupStatus)Module1.NamedGroup_WriteToFile (m_native, overwriteExisting);;
        }

    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public unsafe NamedGroupStatus DeleteFromFile ()
        {
        return  (NamedGroupStatus)Module1.NamedGroup_DeleteFromFile (m_native);;
        }

    /// <summary>
    /// Disposes this instance
    /// </summary>
    /// <param name="disposing"></param>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        if (disposing)
            Unmanaged_Dispose ();
        else
            {
            Unmanaged_Finalize ();
            }
        }
        
    /// <summary>
    /// Dispose the current NamedGroup instance
    /// </summary>
    /// <product>v8.11 SS3 (4.13.1.377)</product>
    public void Dispose ()
        {
        try
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }
        catch
            {
            throw;
            }
        }
    }
} // end of Bentley.DgnPlatformNET namespace
