/*
 * Wraps a native reference-counted B-spline surface in the same way as the curve wrapper. Each
 * member either takes the inner surface through GetCountedPointer or reads uParams, vParams and
 * flag fields directly, then passes it to a Native function. U and V queries come in pairs, and
 * members taking a direction pass it straight through: UKnotRange uses direction 0 and VKnotRange
 * uses 1. Edits that return a native status report true when that status is zero. Explicit Dispose
 * runs DisposeExposure, and the finalizer releases the native reference through the marshaller.
 */
namespace Bentley.GeometryNET
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public partial class MSBsplineSurface : AnySurface, System.IDisposable
    {
        /// <summary>
        /// Reference-counted holder of the native surface. Flags and counts such as IsUClosed or
        /// UPoleCount read its fields directly instead of calling Native.
        /// </summary>
        unsafe internal Bentley.RefCountedMSBsplineSurface* m_native;
        unsafe Bentley.ReleaseMarshaller* m_marshaller;
        /// <summary>
        /// Reached from Dispose(false). It does nothing when m_native is null; otherwise it passes
        /// m_marshaller and the holder, as IRefCounted, to Native.ReleaseManagedMarshaller.
        /// </summary>
        unsafe void ManagedRelease()
            {
            if (null != m_native)
                Native.ReleaseManagedMarshaller(m_marshaller, (Bentley.IRefCounted*)m_native);
            }
        /// <summary>
        /// A null wrapper gives a null pointer when allowNull is true; with allowNull false,
        /// reading managed.m_native throws NullReferenceException.
        /// </summary>
        internal static unsafe Bentley.MSBsplineSurface* GetNativeMSBsplineSurfaceP(MSBsplineSurface managed, [MarshalAs (UnmanagedType.U1)] bool allowNull)
            {
            if ((null == managed) && allowNull)
            return (Bentley.MSBsplineSurface*)0;
            Bentley.RefCountedMSBsplineSurface* nativeRef = managed.m_native;
            return (Bentley.MSBsplineSurface*)((nativeRef != null) ? nativeRef->GetCountedPointer() : null);
            }
        /// <summary>
        /// Returns the inner counted surface, whereas CreateFromNative treats its IntPtr as the
        /// reference-counted holder.
        /// </summary>
        public static unsafe System.IntPtr DereferenceToNative(MSBsplineSurface source, [MarshalAs (UnmanagedType.U1)] bool allowNull)
            {
            if ((null == source) && allowNull)
            return new System.IntPtr ((void*)0);
            Bentley.RefCountedMSBsplineSurface* nativeRef = source.m_native;
            Bentley.MSBsplineSurface * native_source = (Bentley.MSBsplineSurface*)((nativeRef != null) ? nativeRef->GetCountedPointer() : null);
            return new System.IntPtr ((void*)native_source);
            }
        public static unsafe MSBsplineSurface CreateFromNative(System.IntPtr nativeBits)
            {
            Bentley.RefCountedMSBsplineSurface* native_nativeBits = (Bentley.RefCountedMSBsplineSurface*)(void*)(nativeBits);
            // A zero pointer yields null instead of a wrapper.
            if ((System.IntPtr)0 == nativeBits)
            return null;
            return new MSBsplineSurface (native_nativeBits);
            }
        public  unsafe bool IsPlane
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                return (byte)(Native.IsPlane(m_native->GetCountedPointer()) ? 1: 0) != 0;
                }
            }
        public  unsafe bool IsRational
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                // Any nonzero native rational field reads as true.
                return (byte)(0 == m_native->rational ? 0: 1) != 0;
                }
            }
        public  unsafe bool HoleOrigin
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                // A nonzero holeOrigin field reads as true.
                return (byte)(0 == m_native->holeOrigin ? 0: 1) != 0;
                }
            }
        public  unsafe bool IsUClosed
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                // Closure in U comes from the uParams.closed field; any nonzero value counts as
                // closed.
                return (byte)(0 == m_native->uParams.closed ? 0: 1) != 0;
                }
            }
        public  unsafe int UPoleCount
            {
            get
                {
                // Pole and order counts come straight from uParams, while UKnotCount asks
                // Native.GetBSplineKnotCount instead.
                return m_native->uParams.numPoles;
                }
            }
        public  unsafe int UOrder
            {
            get
                {
                return m_native->uParams.order;
                }
            }
        public  unsafe int UKnotCount
            {
            get
                {
                // Passes the address of the native uParams, so the count reflects the surface's
                // current U parameters.
                return Native.GetBSplineKnotCount(&m_native->uParams);
                }
            }
        public  Bentley.GeometryNET.DRange1d UKnotRange
            {
            get
                {
                // Maps fractions 0 and 1 with direction 0; VKnotRange repeats this with direction
                // 1.
                return Bentley.GeometryNET.DRange1d.From (FractionToKnot ((double)(0), 0), FractionToKnot ((double)(1), 0));
                }
            }
        public  unsafe bool IsVClosed
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                return (byte)(0 == m_native->vParams.closed ? 0: 1) != 0;
                }
            }
        public  unsafe int VPoleCount
            {
            get
                {
                return m_native->vParams.numPoles;
                }
            }
        public  unsafe int VOrder
            {
            get
                {
                return m_native->vParams.order;
                }
            }
        public  unsafe int VKnotCount
            {
            get
                {
                return Native.GetBSplineKnotCount(&m_native->vParams);
                }
            }
        public  Bentley.GeometryNET.DRange1d VKnotRange
            {
            get
                {
                return Bentley.GeometryNET.DRange1d.From (FractionToKnot ((double)(0), 1), FractionToKnot ((double)(1), 1));
                }
            }
        public  unsafe int PoleCount
            {
            get
                {
                // Total pole count from Native, cast to int; get_WeightAt bounds its index with
                // the same native call.
                return (int)Native.GetNumPoles(m_native->GetCountedPointer());
                }
            }
        [SpecialName]
        public  unsafe double get_UKnotAt(uint index)
            {
            // The bound comes from Native.GetNumUKnots, not UKnotCount. An index at or past it
            // goes to StatusHandler.HandleStatus before Native.GetUKnot.
            if (index >= Native.GetNumUKnots(m_native->GetCountedPointer()))
            {
            StatusHandler.HandleStatus (32768);
            }
            return Native.GetUKnot(m_native->GetCountedPointer(), index);
            }
        [SpecialName]
        public  unsafe double get_VKnotAt(uint index)
            {
            // V counterpart of get_UKnotAt, bounded by Native.GetNumVKnots.
            if (index >= Native.GetNumVKnots(m_native->GetCountedPointer()))
            {
            StatusHandler.HandleStatus (32768);
            }
            return Native.GetVKnot(m_native->GetCountedPointer(), index);
            }
        [SpecialName]
        public  unsafe double get_WeightAt(uint index)
            {
            // Weights are indexed per pole, so the bound is the total pole count; the index is
            // narrowed to int afterwards.
            if (index >= Native.GetNumPoles(m_native->GetCountedPointer()))
            {
            StatusHandler.HandleStatus (32768);
            }
            return Native.GetWeight(m_native->GetCountedPointer(), (int)(index));
            }
        public  unsafe double FractionToKnot(double fraction, int direction)
            {
            // direction selects the parameter: 0 for U and 1 for V, as the knot range properties
            // use it.
            return Native.FractionToKnot(m_native->GetCountedPointer(), fraction, direction);
            }
        public  unsafe double KnotToFraction(double knot, int direction)
            {
            return Native.KnotToFraction(m_native->GetCountedPointer(), knot, direction);
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool AddKnot(double knot, int newMultiplicity, int direction)
            {
            // A status of 0 from Native.AddKnot gives true, and any other status gives false.
            return (byte)(0 == Native.AddKnot(m_native->GetCountedPointer(), knot, newMultiplicity, direction) ? 1: 0) != 0;
            }
        public  unsafe double Resolution()
            {
            return Native.Resolution(m_native->GetCountedPointer());
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool IsDegenerateEdge(int edgeCode, double tolerance)
            {
            // The native result is already a bool and passes through unchanged, unlike the
            // status-returning edits.
            return (byte)(Native.IsDegenerateEdge(m_native->GetCountedPointer(), edgeCode, tolerance) ? 1: 0) != 0;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool ElevateDegree(int newDegree, int edge)
            {
            return (byte)(0 == Native.ElevateDegree(m_native->GetCountedPointer(), newDegree, edge) ? 1: 0) != 0;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool CleanKnots()
            {
            return (byte)(0 == Native.CleanKnots(m_native->GetCountedPointer()) ? 1: 0) != 0;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool RemoveKnotsBounded(int dir, double tol)
            {
            // Argument order differs from the curve version: the direction comes first, then the
            // tolerance, and there are no preservation counts.
            return (byte)(0 == Native.RemoveKnotsBounded(m_native->GetCountedPointer(), dir, tol) ? 1: 0) != 0;
            }
        public  unsafe void SetOuterBoundaryActive([MarshalAs (UnmanagedType.U1)] bool active)
            {
            // Returns nothing, so no status reaches the caller.
            Native.SetOuterBoundaryActive(m_native->GetCountedPointer(), active);
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool MakeOpen(double uv, int direction)
            {
            // uv is passed together with direction to Native.MakeOpen; a zero status means
            // success.
            return (byte)(0 == Native.MakeOpen(m_native->GetCountedPointer(), uv, direction) ? 1: 0) != 0;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool MakeClosed(int direction)
            {
            return (byte)(0 == Native.Close(m_native->GetCountedPointer(), direction) ? 1: 0) != 0;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool MakeRational()
            {
            return (byte)(0 == Native.MakeRational(m_native->GetCountedPointer()) ? 1: 0) != 0;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool SwapUV()
            {
            return (byte)(0 == Native.SwapUV(m_native->GetCountedPointer()) ? 1: 0) != 0;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool MakeReversed(int direction)
            {
            return (byte)(0 == Native.Reverse(m_native->GetCountedPointer(), direction) ? 1: 0) != 0;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool MakeBezier(Bentley.GeometryNET.MSBsplineSurface outSurface)
            {
            Bentley.RefCountedMSBsplineSurface* nativeRef;
            Bentley.MSBsplineSurface * native_outSurface;
            // A null outSurface sends a null pointer to Native.MakeBezier; otherwise its inner
            // surface pointer is passed along with this one.
            if (null == outSurface)
                { native_outSurface = (Bentley.MSBsplineSurface*)0; }
            else
                {
            nativeRef = outSurface.m_native; native_outSurface = (Bentley.MSBsplineSurface*)((nativeRef != null) ? nativeRef->GetCountedPointer() : null);
                }
            int _retval = Native.MakeBezier(m_native->GetCountedPointer(), native_outSurface);
            // Holds outSurface reachable until Native.MakeBezier returns, so its finalizer cannot
            // release the native surface during the call.
            GC.KeepAlive (outSurface);
            return (byte)(0 == _retval ? 1: 0) != 0;
            }
        public  unsafe void NormalizeKnotRange()
            {
            // No status is returned; Native.NormalizeKnotRange receives this surface's counted
            // pointer.
            Native.NormalizeKnotRange(m_native->GetCountedPointer());
            }
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            // Explicit disposal runs DisposeExposure; the finalizer path runs ManagedRelease
            // instead.
            if (disposing == true)
                {
                    // Dispose exposure.
                DisposeExposure();
                }
            else
                {
                ManagedRelease();
                }
            }
        ~MSBsplineSurface()
            {
            // Releases the native reference through Dispose(false) when the wrapper is collected
            // undisposed.
            Dispose (false);
            }
        public void Dispose()
            {
            Dispose (true);
            // Prevents the finalizer's ManagedRelease from running after an explicit Dispose.
            GC.SuppressFinalize (this);
            }
    }
}
