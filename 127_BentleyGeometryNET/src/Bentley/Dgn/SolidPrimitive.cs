/*
 * Wraps a native solid primitive pointer in a managed SolidPrimitive, with PeerData holding that
 * pointer together with a release marshaller fetched when it is built. RegisterNativePointer must
 * run before Native, GetNative, PrimitiveType or the comparison methods, because each of them
 * dereferences m_nativeData. Release goes through PeerData.Dispose, which hands the pointer to the
 * marshaller for scheduled release, whether it is reached from SolidPrimitive.Dispose or from
 * PeerData's finalizer. CreateStrongTypeFromNativeISolidPrimitive tries the typed factories in
 * turn and falls back to a plain SolidPrimitive.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using Bentley.GeometryNET;
using Bentley.GeometryNET.Internal;

namespace Bentley.Dgn
{
internal class PeerData : IDisposable
    {
    public unsafe PeerData (Bentley.ISolidPrimitive* peer)
        {
        m_native = peer;
        // Dispose later uses this marshaller to schedule the release of the pointer stored above.
        m_marshaller = BSIJNI.ReleaseMarshaller_GetStaticMarshaller();
        }

    private unsafe Bentley.ISolidPrimitive* m_native;
    private unsafe Bentley.ReleaseMarshaller* m_marshaller;

    public unsafe Bentley.ISolidPrimitive* Native {get {return m_native;}}

    /// <summary>
    /// The disposing flag is not consulted, so a PeerData collected without an explicit Dispose
    /// still schedules its release here.
    /// </summary>
    ~PeerData ()
        {
        Dispose (false);
        }

    [HandleProcessCorruptedStateExceptionsAttribute]
    protected virtual unsafe void Dispose ([MarshalAsAttribute (UnmanagedType.I1)] bool disposing)
        {
        // The marshaller is copied and m_marshaller is nulled before scheduling, so a second
        // Dispose, or the finalizer after an explicit Dispose, finds null and does nothing. The
        // pointer field is not cleared, so Native keeps returning it after release is scheduled.
        Bentley.ReleaseMarshaller* m = m_marshaller;
        if (null != m)
            {
            m_marshaller = null;
            BSIJNI.ReleaseMarshaller_ScheduleRelease (m, (Bentley.IRefCounted*) m_native);
            }
        }

    public void Dispose ()
        {
        Dispose (true);
        GC.SuppressFinalize (this);
        }
    }
}

namespace Bentley.GeometryNET 
{
public partial class SolidPrimitive : AnySolid, IDisposable
    {
    /// <summary>
    /// Stays null until RegisterNativePointer runs; Native, PrimitiveType and the comparisons throw
    /// NullReferenceException before then.
    /// </summary>
    private Dgn.PeerData m_nativeData;

    internal unsafe void RegisterNativePointer (Bentley.ISolidPrimitive* peer)
        {
        m_nativeData = new Dgn.PeerData (peer);
        }

    internal unsafe Bentley.ISolidPrimitive* Native {get {return m_nativeData.Native;}}
    
    private void ReleaseNativeData ()
        {
        IDisposable peerData = m_nativeData;
        // The null check makes Dispose a no-op on an instance whose pointer was never registered.
        if (null != peerData)
            peerData.Dispose();
        }

    /// <summary>
    /// Dereference from C# to native.
    /// </summary>
    /// <returns>The native pointer.</returns>
    [CLSCompliant(false)]
    public static unsafe IntPtr DereferenceToNative
    (
    SolidPrimitive source,
    [MarshalAs(UnmanagedType.I1)]bool allowNull
    )
        {
        // Zero comes back only when source is null and allowNull is true; a null source with
        // allowNull false throws NullReferenceException on the next dereference.
        if (null == source && allowNull)
            {
            return new IntPtr (0);
            }
        IntPtr nativeSource = (IntPtr)source.m_nativeData.Native;
        return nativeSource;
        }

    /// <summary>
    /// Create a managed SolidPrimitive from its previously dereferenced native. Assume ownership.
    /// </summary>
    /// <param name="value">The native pointer.</param>
    /// <returns>A managed SolidPrimitive.</returns>
    [CLSCompliant(false)]
    [SuppressMessage ("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "Feature workspaces do not have dependency on security.")]
    public static unsafe SolidPrimitive CreateFromNative (IntPtr value)
        {
        // The pointer is passed on without a zero check.
        return new SolidPrimitive ((Bentley.ISolidPrimitive*)value.ToPointer());
        }
    /// <summary>
    /// Create the strong type object and return as its parent
    /// </summary>
    internal static unsafe SolidPrimitive CreateStrongTypeFromNativeISolidPrimitive (Bentley.ISolidPrimitive* nativeP, CreateAction action)
        {
        SolidPrimitive stronglyTypedSolidPrimitive;
        // The first factory to return non-null wins, so the order of these calls decides the
        // wrapper type when more than one could accept the pointer. A null result moves on to the
        // next factory.
        stronglyTypedSolidPrimitive = DgnExtrusion.CreateAsDgnExtrusion (nativeP, action);
        if (null != stronglyTypedSolidPrimitive)
            return stronglyTypedSolidPrimitive;
        stronglyTypedSolidPrimitive = DgnRotationalSweep.CreateAsDgnRotationalSweep (nativeP, action);
        if (null != stronglyTypedSolidPrimitive)
            return stronglyTypedSolidPrimitive;
        stronglyTypedSolidPrimitive = DgnRuledSweep.CreateAsDgnRuledSweep (nativeP, action);
        if (null != stronglyTypedSolidPrimitive)
            return stronglyTypedSolidPrimitive;
        stronglyTypedSolidPrimitive = DgnCone.CreateAsDgnCone (nativeP, action);
        if (null != stronglyTypedSolidPrimitive)
            return stronglyTypedSolidPrimitive;
        stronglyTypedSolidPrimitive = DgnTorusPipe.CreateAsDgnTorusPipe (nativeP, action);
        if (null != stronglyTypedSolidPrimitive)
            return stronglyTypedSolidPrimitive;
        stronglyTypedSolidPrimitive = DgnBox.CreateAsDgnBox (nativeP, action);
        if (null != stronglyTypedSolidPrimitive)
            return stronglyTypedSolidPrimitive;
        stronglyTypedSolidPrimitive = DgnSphere.CreateAsDgnSphere (nativeP, action);
        if (null != stronglyTypedSolidPrimitive)
            return stronglyTypedSolidPrimitive;
        // This fallback means the method never returns null.
        return new SolidPrimitive (nativeP);
        }

    /// <summary>
    /// Create a managed SolidPrimitive from its corresponding native,
    /// distinguishing among children of the SolidPrimitive class.
    /// and Assume ownership.
    /// </summary>
    /// <param name="value">A native IntPtr.</param>
    /// <param name="action">The create action.</param>
    /// <returns>A managed SolidPrimitive.</returns>
    [CLSCompliant(false)]
    public static unsafe SolidPrimitive CreateStrongTypeFromNativeISolidPrimitive (IntPtr value, CreateAction action)
        {
        return CreateStrongTypeFromNativeISolidPrimitive ((Bentley.ISolidPrimitive*)value.ToPointer(), action);
        }

    internal unsafe Bentley.ISolidPrimitive* GetNative() => m_nativeData.Native;

    public virtual bool IsStrongSolidType
        {
        // StronglyTypedSolidPrimitive overrides this to return true.
        get {return false;}
        }

    public unsafe SolidPrimitiveType PrimitiveType
        {
        get
            {
            // The native integer is cast straight to the enum, so a value with no named member
            // passes through unchanged.
            return (SolidPrimitiveType)Bentley.ISolidPrimitive.bmdlDgnGeomTypeAdapter_solidPrimitiveType_toInt(m_nativeData.Native);
            }
        }

    [SuppressMessage ("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "Feature workspaces do not have dependency on security.")]
    [CLSCompliant(false)]
    public unsafe bool IsSameStructure (SolidPrimitive other)
        {
        // A null other returns false without calling into native code.
        return (null != other && Bentley.ISolidPrimitive.bmdlDgnGeomAdapter_isSameStructure(m_nativeData.Native, other.m_nativeData.Native)) ? true : false;
        }

    [SuppressMessage ("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "Feature workspaces do not have dependency on security.")]
    [CLSCompliant(false)]
    public unsafe bool IsSameStructureAndGeometry (SolidPrimitive other, double tolerance)
        {
        return (null != other && Bentley.ISolidPrimitive.bmdlDgnGeomAdapter_isSameStructureAndGeometry(m_nativeData.Native, other.m_nativeData.Native, tolerance)) ? true : false;
        }

    protected virtual void Dispose ([MarshalAsAttribute (UnmanagedType.I1)] bool disposing)
        {
        // When disposing is false nothing is released here; an undisposed PeerData still schedules
        // its own release from its finalizer.
        if (disposing)
            ReleaseNativeData ();
        }

    public void Dispose ()
        {
        Dispose (true);
        GC.SuppressFinalize (this);
        }

    }
}
