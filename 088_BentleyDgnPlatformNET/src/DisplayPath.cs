using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Diagnostics.CodeAnalysis;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
{
/// <summary>
/// The DisplayPath class represents a DgnModelRef and a corresponding Element from a Root hierarchy down to an Element somewhere in that hierarchy.<para/>
/// Reference Nesting<para/>
/// <para/>
/// The root of this nesting hierarchy is the "root" DisplayPath's element.  This root element is defined by the initial Reference selection with a tool.
/// To travel up the nesting hierarchy use PathUp see DgnModelRef::WalkAncestorTree.
/// <para/>
///   The nesting hierarchy is determined by spacial and structural references. Here is an example of the relationship of two files and a reference:<para/>
///     file_a.dgn: sphere, reference("file_b.dgn"),<para/>
///     file_b.dgn: cone<para/>
/// <para/>
///  When the sphere is the root DisplayPath (Head of path is file_a, cone is Tail of path) then cone is a parent or grandparent.<para/>
///  When the cone is the root DisplayPath (Head of path is file_b, sphere is the Tail of path) then sphere is a child.<para/>
/// </summary>
/// <product>v10.09.00.10</product>
public partial class DisplayPath : IDisposable
    {
    /// <summary>
    /// Native path; m_marshaller is non-null only when this wrapper controls the native lifetime.
    /// </summary>
    private unsafe Bentley.DgnPlatform.DisplayPath* m_native;
    private unsafe ReleaseMarshaller* m_marshaller;
    private object m_container;

    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    public unsafe Bentley.DgnPlatform.DisplayPath* GetNativeP()
        {
        return m_native;
        }


    /// <summary>
    /// With allowNull false, a null managed path throws NullReferenceException.
    /// </summary>
    internal static unsafe Bentley.DgnPlatform.DisplayPath* GetNativeDisplayPathP(DisplayPath managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
        {
        if ((null == managed) && allowNull)
            return null;
        return managed.m_native;
        }

    /// <summary>
    /// 
    /// </summary>
    internal unsafe DisplayPath(Bentley.DgnPlatform.DisplayPath* peer, [MarshalAs(UnmanagedType.U1)] bool controlsNativeLifetime)
        {
        // m_marshaller starts null and is created only when this wrapper owns the peer, so
        // borrowed paths are never released from here.
        m_native = peer;
        m_marshaller = null;
        if (controlsNativeLifetime)
            m_marshaller = Module1.ReleaseMarshaller_Create();
        }

    /// <summary>
    /// The number of elements in the path.
    /// </summary>
    /// <product>v10.09.00.10</product>
    public unsafe int Count
        {
        get 
            {
            // Valid element indexes are 0 to Count-1; for example, Count 3 allows indexes 0, 1 and
            // 2.
            return Module1.DisplayPath_GetCount (m_native);
            }
        }
    
    /// <summary>
    /// Gets the root DgnModelRef of the path.
    /// </summary>
    /// <returns>
    /// The root DgnModelRef of the path.
    /// </returns>
    /// <product>v8.11 SS2</product>
    public unsafe DgnModelRef GetRoot ()
        {
        return Convert.DgnModelRefToManaged (Module1.DisplayPath_GetRoot (m_native));
        }

    /// <summary>
    /// Gets the Element of this DisplayPath at the specified depth.
    /// </summary>
    /// <param name="index">
    /// The depth of the element to return.
    /// </param>
    /// <returns>
    /// The Element of this DisplayPath at the specified depth.
    /// </returns>
    /// <product>v10.09.00.10</product>
    public unsafe Bentley.DgnPlatformNET.Elements.Element GetPathElement (int index)
        {
        // index is passed unchecked to native code.
        return Convert.ElementToManaged (Module1.DisplayPath_GetPathElement (m_native, index));
        }

    /// <summary>
    /// Gets the head or "Parent" Element in this DisplayPath.
    /// This will be the Element with the smallest DisplayPath::Count.
    /// If the Count is 1 this will be the same as the root Element.
    /// </summary>
    /// <returns>
    /// The head or "Parent" Element in this DisplayPath.
    /// </returns>
    /// <product>v10.09.00.10</product>
    public unsafe Bentley.DgnPlatformNET.Elements.Element GetHeadElement ()
        {
        return Convert.ElementToManaged (Module1.DisplayPath_GetHeadElement (m_native));
        }

    /// <summary>
    /// Gets the tail or "Child" Element in this DisplayPath.
    /// This will be the Element with the Count-1 DisplayPath::Count 
    /// If the Count is 1 this will be the same as the root Element.
    /// </summary>
    /// <returns>
    /// The tail or "Child" Element in this DisplayPath.
    /// </returns>
    /// <product>v10.09.00.10</product>
    public unsafe Bentley.DgnPlatformNET.Elements.Element GetTailElement ()
        {
        return Convert.ElementToManaged (Module1.DisplayPath_GetTailElement (m_native));
        }

    /// <summary>
    /// Gets the Element under the tail index cursor in this DisplayPath.
    /// </summary>
    /// <returns>
    /// The base Element's that this DisplayPath points towards.
    /// </returns>
    /// <product>v10.09.00.10</product>
    public unsafe Bentley.DgnPlatformNET.Elements.Element GetCursorElement ()
        {
        return Convert.ElementToManaged (Module1.DisplayPath_GetCursorElement (m_native));
        }

    /// <summary>
    /// Sets/Changes the root DgnModelRef of the path. Clears any path Element.
    /// </summary>
    /// <param name="modelReference">
    /// The new root DgnModelRef of the path.
    /// </param>
    /// <product>v8.11 SS2</product>
    public unsafe void SetRoot (DgnModelRef modelReference)
        {
        // A null modelReference is allowed and passed as a null pointer; this also clears the path
        // elements.
        Bentley.DgnPlatform.DgnModelRef* native_modelReference = DgnModelRef.GetNativeDgnModelRefP(modelReference, true);
        Module1.DisplayPath_SetRoot (m_native, native_modelReference);
        // Keeps modelReference alive through the native call.
        System.GC.KeepAlive (modelReference);
        }

    /// <summary>
    /// Gets the Element at the tail of the path, then remove the Element at the tail from the path.
    /// </summary>
    /// <returns>
    /// The Element at the tail of the path. Will return a null Element if there is no Element at the tail.
    /// </returns>
    /// <product>v10.09.00.10</product>
    public unsafe Bentley.DgnPlatformNET.Elements.Element PopPathElement ()
        {
        // Changes the path: Count drops by one when an element is removed.
        return Convert.ElementToManaged (Module1.DisplayPath_PopPathElement (m_native));
        }
    /// <summary>
    /// Sets the current tail index of the DisplayPath.
    /// </summary>
    /// <param name="index">
    /// The new element index within the path.
    /// See GetTailElement for more information.
    /// </param>
    /// <remarks>
    /// A "tail index" for "grouped text", will always be one since groups 
    /// only exist one level down. The "tail index" is generally used when 
    /// the current tail index is saved, then this function is used with an 
    /// artificially high tail index to walk all the way down to the base 
    /// element, At which point the saved tail index can be restored.
    /// </remarks>
    /// <product>v10.09.00.10</product>
    public unsafe void SetCursorIndex (int index)
        {
        // Save the old index before setting a high one to walk to the base element, then restore
        // it.
        Module1.DisplayPath_SetCursorIndex (m_native, index);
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
    /// Dispose the current DisplayPath instance
    /// </summary>
    /// <product>v10.09.00.10</product>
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
    }    // class DisplayPath



/// <summary>
/// The HitPath class represents a DgnModelRef and a corresponding Element from a Root hierarchy down to an Element somewhere in that hierarchy.<para/>
/// <para/>
/// See DisplayPath for more details.
/// </summary>
/// <product>v10.09.00.10</product>
public class HitPath : DisplayPath
    {
    /// <summary>
    /// 
    /// </summary>
    /// <product>v10.09.00.10</product>
    internal unsafe HitPath (Bentley.DgnPlatform.HitPath* peer, [MarshalAs(UnmanagedType.U1)] bool controlsNativeLifetime) : base ((Bentley.DgnPlatform.DisplayPath*) peer, controlsNativeLifetime) {}

    /// <summary>
    /// This overload passes a null object as the second argument, which a DisplayPath constructor
    /// must accept.
    /// </summary>
    internal unsafe HitPath (Bentley.DgnPlatform.HitPath* peer) : base ((Bentley.DgnPlatform.DisplayPath*) peer, (object) null)
        {
        }
    }    // class HitPath


} // end of Bentley.DgnPlatformNET namespace
