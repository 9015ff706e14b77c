namespace Bentley.GeometryNET
{
    using System.Collections.Generic;
    using Bentley.GeometryNET.Internal;

    public partial class MSBsplineCurve
    {
        unsafe internal MSBsplineCurve (Bentley.MSBsplineCurvePtr* nativePtr)
            {
            RegisterNativePointer (nativePtr->ptr);
            }
        /// <summary>Holds a new reference to the native curve.</summary>
        unsafe void RegisterNativePointer (Bentley.RefCountedMSBsplineCurve* nativeRef)
            {
            Bentley.NativeHeap.AddRef (nativeRef);
            m_native = nativeRef;
            m_marshaller = BSIJNI.ReleaseMarshaller_GetStaticMarshaller ();
            }
        unsafe void DisposeExposure ()
            {
            ManagedRelease ();
            m_native = null;
            }
        /// <summary>Point at a fraction of the curve's knot interval.</summary>
        public unsafe void FractionToPoint (out DPoint3d point, double fraction)
            {
            Bentley.DPoint3d xyz;
            Bentley.Native.FractionToPoint (m_native->GetCountedPointer (), fraction, &xyz);
            point = new DPoint3d (xyz.x, xyz.y, xyz.z);
            }
        /// <summary>
        /// A curve from poles of the given order; null weights make it non-rational, null knots make
        /// them uniform. Unless weightsAlreadyApplied, the poles are multiplied by their weights.
        /// Null when the counts do not fit the order.
        /// </summary>
        public static unsafe MSBsplineCurve CreateFromPoles (IList<DPoint3d> poles, IList<double> weights, IList<double> knots, int order, bool closed, bool weightsAlreadyApplied)
            {
            Bentley.RefCountedMSBsplineCurve* native = Bentley.Native.CreateCurve (ToNativePoles (poles, weights, weightsAlreadyApplied), weights, knots, order, closed);
            if (null == native)
                return null;
            MSBsplineCurve curve = new MSBsplineCurve (native);
            Bentley.NativeHeap.Release (native);
            return curve;
            }
        internal static List<Bentley.DPoint3d> ToNativePoles (IList<DPoint3d> poles, IList<double> weights, bool weightsAlreadyApplied)
            {
            if (null == poles)
                return null;
            List<Bentley.DPoint3d> nativePoles = new List<Bentley.DPoint3d> ();
            for (int i = 0; i < poles.Count; i++)
                {
                double w = weightsAlreadyApplied || null == weights || i >= weights.Count ? 1.0 : weights[i];
                nativePoles.Add (new Bentley.DPoint3d { x = w * poles[i].X, y = w * poles[i].Y, z = w * poles[i].Z });
                }
            return nativePoles;
            }
    }

    public partial class MSBsplineSurface
    {
        unsafe internal MSBsplineSurface (Bentley.RefCountedMSBsplineSurface* nativeRef)
            {
            Bentley.NativeHeap.AddRef (nativeRef);
            m_native = nativeRef;
            m_marshaller = BSIJNI.ReleaseMarshaller_GetStaticMarshaller ();
            }
        unsafe internal MSBsplineSurface (Bentley.MSBsplineSurfacePtr* nativePtr)
            : this (nativePtr->ptr)
            {
            }
        unsafe void DisposeExposure ()
            {
            ManagedRelease ();
            m_native = null;
            }
        /// <summary>
        /// A surface from numU x numV poles (u varying fastest) of the given orders; null knots
        /// make them uniform. Null when the counts do not fit.
        /// </summary>
        public static unsafe MSBsplineSurface CreateFromPoles (IList<DPoint3d> poles, IList<double> weights, IList<double> uKnots, int uOrder, int numU, bool uClosed,
                                                            IList<double> vKnots, int vOrder, int numV, bool vClosed, bool weightsAlreadyApplied)
            {
            Bentley.RefCountedMSBsplineSurface* native = Bentley.Native.CreateSurface (MSBsplineCurve.ToNativePoles (poles, weights, weightsAlreadyApplied), weights,
                                                                                         uKnots, uOrder, numU, uClosed, vKnots, vOrder, numV, vClosed);
            if (null == native)
                return null;
            MSBsplineSurface surface = new MSBsplineSurface (native);
            Bentley.NativeHeap.Release (native);
            return surface;
            }
    }

    public partial class MSInterpolationCurve
    {
        unsafe void RegisterNativePointer (Bentley.RefCountedMSInterpolationCurve* nativeRef)
            {
            Bentley.NativeHeap.AddRef (nativeRef);
            m_native = nativeRef;
            m_marshaller = BSIJNI.ReleaseMarshaller_GetStaticMarshaller ();
            }
        unsafe void DisposeExposure ()
            {
            ManagedRelease ();
            m_native = null;
            }
    }

    /// <summary>
    /// The B-spline curve of the common geometry interfaces: a curve primitive referencing a
    /// native B-spline, or the values added for construction until one is set.
    /// </summary>
    public partial class BsplineCurve
    {
        unsafe MSBsplineCurve NativeCurve ()
            {
            Bentley.RefCountedMSBsplineCurve* native = null == m_native ? null : Bentley.ICurvePrimitive.GetBsplineCurveCP (m_native);
            return null == native ? null : new MSBsplineCurve (native);
            }
        /// <summary>Makes this primitive reference a new native B-spline; false when the values do not fit.</summary>
        public unsafe bool SetPolesAndOrder (IList<DPoint3d> poles, IList<double> weights, IList<double> knots, int order, bool closed, bool weightsAlreadyApplied)
            {
            MSBsplineCurve curve = MSBsplineCurve.CreateFromPoles (poles, weights, knots, order, closed, weightsAlreadyApplied);
            if (null == curve)
                return false;
            CaptureNativePointer (Bentley.ICurvePrimitive.CreateBsplineCurve (curve.m_native));
            curve.Dispose ();
            return true;
            }
        public virtual int GetOrder () { MSBsplineCurve c = NativeCurve (); return null == c ? m_order : c.Order; }
        public virtual bool GetClosed () { MSBsplineCurve c = NativeCurve (); return null == c ? m_closed : c.IsClosed; }
        public virtual int GetControlPointCount () { return new List<DPoint3d> (ControlPoints ()).Count; }
        public virtual int GetWeightCount () { return new List<double> (Weights ()).Count; }
        public virtual int GetKnotCount () { return new List<double> (Knots ()).Count; }
        public virtual IEnumerable<DPoint3d> ControlPoints ()
            {
            MSBsplineCurve c = NativeCurve ();
            return null != c ? c.Poles : (IList<DPoint3d>)m_controlPoints ?? new List<DPoint3d> ();
            }
        public virtual IEnumerable<double> Weights ()
            {
            MSBsplineCurve c = NativeCurve ();
            if (null == c)
                return (IList<double>)m_weights ?? new List<double> ();
            List<double> weights = new List<double> ();
            for (uint i = 0; c.IsRational && i < c.PoleCount; i++)
                weights.Add (c.get_WeightAt (i));
            return weights;
            }
        public virtual IEnumerable<double> Knots ()
            {
            MSBsplineCurve c = NativeCurve ();
            if (null == c)
                return (IList<double>)m_knots ?? new List<double> ();
            List<double> knots = new List<double> ();
            for (uint i = 0; i < c.KnotCount; i++)
                knots.Add (c.get_KnotAt (i));
            return knots;
            }
    }

    /// <summary>A 4x4 matrix, row by row.</summary>
    public struct DMatrix4d
    {
        private double m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

        public DMatrix4d (double a00, double a01, double a02, double a03, double a10, double a11, double a12, double a13,
                          double a20, double a21, double a22, double a23, double a30, double a31, double a32, double a33)
            {
            m00 = a00; m01 = a01; m02 = a02; m03 = a03;
            m10 = a10; m11 = a11; m12 = a12; m13 = a13;
            m20 = a20; m21 = a21; m22 = a22; m23 = a23;
            m30 = a30; m31 = a31; m32 = a32; m33 = a33;
            }
    }
}
