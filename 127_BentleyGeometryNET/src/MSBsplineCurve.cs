/*
 * Wraps a native reference-counted B-spline curve for managed callers. m_native holds the
 * reference-counted holder, which the constructors pass to RegisterNativePointer. Each query or
 * edit takes the inner curve with GetCountedPointer and passes it to a Native function. Edits that
 * return a native status report success as true when that status is zero. Other wrappers passed in
 * are kept reachable with GC.KeepAlive until the native call returns. Explicit Dispose runs
 * DisposeExposure, while the finalizer path releases the native reference through the marshaller.
 */
namespace Bentley.GeometryNET
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public partial class MSBsplineCurve : System.IDisposable
    {
        /// <summary>
        /// Reference-counted holder of the native curve. Most members reach the curve itself
        /// through GetCountedPointer, while IsRational and Poles read fields directly through this
        /// pointer.
        /// </summary>
        unsafe internal Bentley.RefCountedMSBsplineCurve* m_native;
        /// <summary>
        /// Wraps an existing reference-counted native curve; CreateFromNative uses this path.
        /// </summary>
        unsafe internal MSBsplineCurve (Bentley.RefCountedMSBsplineCurve * nativeRef)
            {
            RegisterNativePointer (nativeRef);
            }
        /// <summary>
        /// Takes a plain native curve pointer, looks up its reference-counted holder through
        /// Native, and registers that holder instead of the plain pointer.
        /// </summary>
        unsafe internal MSBsplineCurve (Bentley.MSBsplineCurve* nativePtr)
            {
            RegisterNativePointer(Native.GetRefCountedMSBsplineCurvePFromMSBsplineCurveP(nativePtr));
            }
        /// <summary>
        /// Marshaller paired with m_native when the finalizer path releases the native reference.
        /// </summary>
        unsafe Bentley.ReleaseMarshaller* m_marshaller;
        /// <summary>
        /// Reached from Dispose(false), the finalizer path. It does nothing when m_native is null;
        /// otherwise it hands the marshaller and the holder, viewed as IRefCounted, to
        /// Native.ReleaseManagedMarshaller.
        /// </summary>
        unsafe void ManagedRelease()
            {
            if (null != m_native)
                Native.ReleaseManagedMarshaller(m_marshaller, (Bentley.IRefCounted*)m_native);
            }
        /// <summary>
        /// Resolves a wrapper to the inner curve pointer for native calls. A null wrapper gives a
        /// null pointer when allowNull is true; with allowNull false, reading managed.m_native
        /// throws NullReferenceException. A wrapper whose holder is null also yields null.
        /// </summary>
        internal static unsafe Bentley.MSBsplineCurve* GetNativeMSBsplineCurveP(MSBsplineCurve managed, [MarshalAs (UnmanagedType.U1)] bool allowNull)
            {
            if ((null == managed) && allowNull)
            return (Bentley.MSBsplineCurve*)0;
            Bentley.RefCountedMSBsplineCurve* nativeRef = managed.m_native;
            return (Bentley.MSBsplineCurve*)((nativeRef != null) ? nativeRef->GetCountedPointer() : null);
            }
        public enum KnotPosition
            {
            BeforeStart = 0,
            Start = 1,
            Interval = 2,
            Interior = 3,
            Final = 4,
            AfterFinal = 5
            }
        /// <summary>
        /// Public form of GetNativeMSBsplineCurveP with the same null rules. It returns the inner
        /// counted curve as an IntPtr, whereas CreateFromNative treats its IntPtr as the
        /// reference-counted holder.
        /// </summary>
        public static unsafe System.IntPtr DereferenceToNative(MSBsplineCurve source, [MarshalAs (UnmanagedType.U1)] bool allowNull)
            {
            if ((null == source) && allowNull)
            return new System.IntPtr ((void*)0);
            Bentley.RefCountedMSBsplineCurve* nativeRef = source.m_native;
            Bentley.MSBsplineCurve * native_source = (Bentley.MSBsplineCurve*)((nativeRef != null) ? nativeRef->GetCountedPointer() : null);
            return new System.IntPtr ((void*)native_source);
            }
        /// <summary>
        /// A zero pointer returns null rather than a wrapper; any other value is wrapped as a
        /// reference-counted holder.
        /// </summary>
        public static unsafe MSBsplineCurve CreateFromNative(System.IntPtr nativeBits)
            {
            Bentley.RefCountedMSBsplineCurve* native_nativeBits = (Bentley.RefCountedMSBsplineCurve*)(void*)(nativeBits);
            if ((System.IntPtr)0 == nativeBits)
            return null;
            return new MSBsplineCurve (native_nativeBits);
            }

        /// <summary>
        /// The comparison is left entirely to Native.SameWeights; no tolerance is applied here.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool AreSameWeights (double w0, double w1)
            {
            return Native.SameWeights(w0, w1);
            }
        public  unsafe int Order
            {
            get
                {
                return Native.GetOrder(m_native->GetCountedPointer());
                }
            }
        public  unsafe bool IsClosed
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                // The byte round trip leaves Native.IfClosed's result unchanged: true maps to 1
                // and back to true.
                return (byte)(Native.IfClosed(m_native->GetCountedPointer()) ? 1: 0) != 0;
                }
            }
        public  unsafe bool IsRational
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                // Read straight from the native rational field instead of through a Native call;
                // any nonzero value counts as rational.
                return (byte)(0 == m_native->rational ? 0: 1) != 0;
                }
            }
        public  unsafe int KnotCount
            {
            get
                {
                return Native.GetKnotCount(m_native->GetCountedPointer());
                }
            }
        public  unsafe int PoleCount
            {
            get
                {
                return Native.GetNumPoles(m_native->GetCountedPointer());
                }
            }
        [SpecialName]
        public  unsafe double get_KnotAt(uint index)
            {
            // An index at or past Native.GetKnotCount goes to StatusHandler.HandleStatus before
            // the native read. For example, index 7 on a curve with 7 knots is out of range.
            if (index >= (uint)Native.GetKnotCount(m_native->GetCountedPointer()))
            {
            StatusHandler.HandleStatus (32768);
            }
            return Native.GetKnot(m_native->GetCountedPointer(), index);
            }
        [SpecialName]
        public  unsafe double get_WeightAt(uint index)
            {
            // Weights are indexed per pole, so the bound is the pole count, not the knot count.
            // Once the check passes, the index is narrowed to int for Native.GetWeight.
            if (index >= (uint)Native.GetNumPoles(m_native->GetCountedPointer()))
            {
            StatusHandler.HandleStatus (32768);
            }
            return Native.GetWeight(m_native->GetCountedPointer(), (int)(index));
            }
        public  unsafe System.Collections.Generic.IList<Bentley.GeometryNET.DPoint3d> Poles
            {
            get
                {
                // Builds a fresh list on every get by converting each of the @params.numPoles
                // native poles. Adding or removing items does not change the curve, and a count of
                // 0 gives an empty list.
                System.Collections.Generic.List<DPoint3d> poles = new System.Collections.Generic.List<Bentley.GeometryNET.DPoint3d> ();
                for (int ii = 0; ii < m_native->@params.numPoles; ++ii)
                    {
                    Bentley.GeometryNET.DPoint3d p = Bentley.GeometryNET.WrapperHelper.ConvertToManaged (m_native->poles + ii);
                    poles.Add (p);
                    }
                return poles;
                }
            }
        public  Bentley.GeometryNET.DRange1d KnotRange
            {
            get
                {
                // The range runs between the knot values that FractionToKnot gives for fractions 0
                // and 1.
                return Bentley.GeometryNET.DRange1d.From (FractionToKnot ((double)(0)), FractionToKnot ((double)(1)));
                }
            }
        public  DPoint3d StartPoint
            {
            get
                {
                DPoint3d pointOnCurveDPoint3d = default (Bentley.GeometryNET.DPoint3d);
                // Evaluates FractionToPoint at fraction 0; EndPoint does the same at fraction 1.
                FractionToPoint(out pointOnCurveDPoint3d, (double)(0));
                return pointOnCurveDPoint3d;
                }
            }
        public  DPoint3d EndPoint
            {
            get
                {
                DPoint3d pointOnCurveDPoint3d = default (Bentley.GeometryNET.DPoint3d);
                FractionToPoint(out pointOnCurveDPoint3d, (double)(1));
                return pointOnCurveDPoint3d;
                }
            }
        public  unsafe double FractionToKnot(double fraction)
            {
            return Native.FractionToKnot(m_native->GetCountedPointer(), fraction);
            }
        /// <summary>
        /// MakeOpenAtKnot uses this conversion through Native before opening the curve.
        /// </summary>
        public  unsafe double KnotToFraction(double knot)
            {
            return Native.KnotToFraction(m_native->GetCountedPointer(), knot);
            }
        public  unsafe double PolygonLength()
            {
            return Native.PolygonLength(m_native->GetCountedPointer());
            }
        public  unsafe double Resolution()
            {
            return Native.Resolution(m_native->GetCountedPointer());
            }
        public  unsafe double Length()
            {
            return Native.Length(m_native->GetCountedPointer());
            }
        public  unsafe double LengthBetweenFractions(double startParameter, double endParameter)
            {
            return Native.LengthBetweenFractions(m_native->GetCountedPointer(), startParameter, endParameter);
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool IsSameGeometry(Bentley.GeometryNET.MSBsplineCurve other)
            {
            // other must not be null, because its m_native is read directly.
            Bentley.RefCountedMSBsplineCurve* nativeRef = other.m_native;
            Bentley.MSBsplineCurve * native_other = (Bentley.MSBsplineCurve*)((nativeRef != null) ? nativeRef->GetCountedPointer() : null);

            bool _retval = Native.IsSameGeometry(m_native->GetCountedPointer(), native_other);
            // Keeps other reachable until Native.IsSameGeometry returns, so its finalizer cannot
            // release the native curve during the comparison.
            GC.KeepAlive (other);
            return _retval;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool IsPhysicallyClosed(double tolerance)
            {
            return (byte)(Native.IsPhysicallyClosed(m_native->GetCountedPointer(), tolerance) ? 1: 0) != 0;
            }
        public  unsafe int GetStrokeCount(double chordTolerance, double angleTolerance, double maxEdgeLength)
            {
            // The native count is cast to int; the three tolerances pass through unchanged.
            return (int)Native.GetStrokeCount(m_native->GetCountedPointer(), chordTolerance, angleTolerance, maxEdgeLength);
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool MapKnots(double a, double b)
            {
            // Unlike the edits below, the native result is returned as a bool directly instead of
            // being compared with zero.
            return Native.MapKnots(m_native->GetCountedPointer(), a, b);
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool InsertKnot(double knot, int newMultiplicity)
            {
            // A zero status from Native.InsertKnot means success: 0 gives true, and any other
            // status, such as 1, gives false. The Make*, AppendCurve, ElevateDegree,
            // RemoveKnotsBounded and CleanKnots methods follow the same mapping.
            return (byte)(0 == Native.InsertKnot(m_native->GetCountedPointer(), knot, newMultiplicity) ? 1: 0) != 0;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool MakeOpenAtFraction(double fraction)
            {
            return (byte)(0 == Native.OpenAtFraction(m_native->GetCountedPointer(), fraction) ? 1: 0) != 0;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool MakeOpenAtKnot(double knot)
            {
            // Converts the knot to a fraction with Native.KnotToFraction, then calls the same
            // Native.OpenAtFraction as MakeOpenAtFraction, so both methods share one opening path.
            return (byte)(0 == Native.OpenAtFraction(m_native->GetCountedPointer(), Native.KnotToFraction(m_native->GetCountedPointer(), knot)) ? 1: 0) != 0;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool MakeClosed()
            {
            return (byte)(0 == Native.Close(m_native->GetCountedPointer()) ? 1: 0) != 0;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool MakeReversed()
            {
            return (byte)(0 == Native.Reverse(m_native->GetCountedPointer()) ? 1: 0) != 0;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool MakeRational()
            {
            return (byte)(0 == Native.MakeRational(m_native->GetCountedPointer()) ? 1: 0) != 0;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool AppendCurve(Bentley.GeometryNET.MSBsplineCurve inCurve)
            {
            // inCurve must not be null. Its inner curve pointer is passed, and GC.KeepAlive holds
            // inCurve until Native.Append returns.
            Bentley.RefCountedMSBsplineCurve* nativeRef = inCurve.m_native;
            Bentley.MSBsplineCurve * native_inCurve = (Bentley.MSBsplineCurve*)((nativeRef != null) ? nativeRef->GetCountedPointer() : null);

            int _retval = Native.Append(m_native->GetCountedPointer(), native_inCurve);
            GC.KeepAlive (inCurve);
            return (byte)(0 == _retval ? 1: 0) != 0;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool ElevateDegree(int newDegree)
            {
            return (byte)(0 == Native.ElevateDegree(m_native->GetCountedPointer(), newDegree) ? 1: 0) != 0;
            }
        public static unsafe double GetRemovalKnotBound (Bentley.GeometryNET.MSBsplineCurve pCurve, int r, int s)
            {
            Bentley.MSBsplineCurve* native_pCurve;
            // Unlike the instance methods, this accepts null. A null pCurve, or one with a null
            // holder, sends a null curve pointer to Native.GetRemovalKnotBound, with r and s
            // passed unchanged.
            if (null == pCurve) { native_pCurve = (Bentley.MSBsplineCurve*)0; }
            else
            {
            Bentley.RefCountedMSBsplineCurve* nativeRef = pCurve.m_native; native_pCurve = (Bentley.MSBsplineCurve*)((nativeRef != null) ? nativeRef->GetCountedPointer() : null);
            }
            double _retval = Native.GetRemovalKnotBound(native_pCurve, r, s);
            GC.KeepAlive (pCurve);
            return _retval;
            }

        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool RemoveKnotsBounded(double tol, int startPreservation, int endPreservation)
            {
            return (byte)(0 == Native.RemoveKnotsBounded(m_native->GetCountedPointer(), tol, startPreservation, endPreservation) ? 1: 0) != 0;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public  unsafe bool CleanKnots()
            {
            return (byte)(0 == Native.CleanKnots(m_native->GetCountedPointer()) ? 1: 0) != 0;
            }
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            // Explicit disposal (true) runs DisposeExposure; the finalizer path (false) instead
            // releases the native reference through ManagedRelease.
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
        ~MSBsplineCurve()
            {
            // Runs ManagedRelease through Dispose(false) when the wrapper is collected without
            // explicit disposal.
            Dispose (false);
            }
        public void Dispose()
            {
            Dispose (true);
            // Suppressing finalization keeps the finalizer's ManagedRelease from running later on
            // a wrapper that was disposed explicitly.
            GC.SuppressFinalize (this);
            }
    }
}
