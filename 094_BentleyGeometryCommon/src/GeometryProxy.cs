using Bentley.Collections;

namespace Bentley.Geometry.Common
{
    /// <summary>
    /// Base of the proxies that present a geometry client through another interface; the
    /// IGeometry members pass through to the client.
    /// </summary>
    /// <typeparam name="TEmulatedInterface">The geometry interface the proxy wraps.</typeparam>
    public class GeometryProxy<TEmulatedInterface> where TEmulatedInterface : IGeometry
    {
        TEmulatedInterface mClient;
        public GeometryProxy (TEmulatedInterface client)
        {
            mClient = client;
        }
        /// <summary>The wrapped geometry.</summary>
        public TEmulatedInterface Client
        {
            get { return mClient; }
            set { mClient = value; }
        }
        /// <summary>The client's native geometry, or null for a client that is not a NullGeometry.</summary>
        public object NativeGeometry
        {
            get
            {
                NullGeometry asInner = mClient as NullGeometry;
                return null != asInner ? asInner.NativeGeometry : null;
            }
        }
        /// <summary>The client's extended data; null if the client has none.</summary>
        public IReadAndRemoveNamedValues<object> ExtendedData
        {
            get
            {
                IExtendable asExt = mClient as IExtendable;
                return null != asExt ? asExt.ExtendedData : null;
            }
        }
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
        {
            get
            {
                IExtendable asExt = mClient as IExtendable;
                return null != asExt ? asExt.ExtendedDataValueSetter : null;
            }
        }
    }

    /// <summary>
    /// Fetches a curve interface for any curve geometry: the geometry itself when it implements the
    /// interface, else a proxy that evaluates it through the Curve statics.
    /// </summary>
    public static class GeometryProxy
    {
        /// <summary>
        /// Null for a geometry that is not a curve (or a B-spline without a bezier server).
        /// </summary>
        public static IBoundedParametricCurve BoundedParametricCurveProxy (IGeometry client)
        {
            if (client is IBoundedParametricCurve)
                return client as IBoundedParametricCurve;
            // EllipticArc is tested before CircularArc, so a client implementing both gets the
            // elliptic proxy.
            if (client is IEllipticArc)
                return new EllipticArcProxy (client as IEllipticArc);
            else if (client is ICircularArc)
                return new CircularArcProxy (client as ICircularArc);
            else if (client is ILineSegment)
                return new LineSegmentProxy (client as ILineSegment);
            else if (client is ILineStringGetIndexedData)
                return new LineStringProxy (client as ILineStringGetIndexedData);
            else if (client is ITransitionSpiral)
                return new SpiralProxy (client as ITransitionSpiral);
            if (client is IBsplineCurveGetIndexedData)
            {
                IBsplineCurveGetIndexedData curveData = client as IBsplineCurveGetIndexedData;
                IBsplineGetIndexedBezier bezierData = Bspline.GetBezierServer (curveData);
                if (null != bezierData)
                    return new BsplineCurveProxy (curveData, bezierData);
            }
            // Interpolating curves have no evaluators of their own; they are converted to a
            // B-spline first.
            else if (client is IInterpolatingCurve)
                return BoundedParametricCurveProxy (Bspline.ConvertToBspline (client as IInterpolatingCurve, null));
            return null;
        }

        /// <summary>
        /// As BoundedParametricCurveProxy for curves that extend past their ends; B-spline and
        /// interpolating curves give null.
        /// </summary>
        public static IExtensibleParametricCurve ExtensibleParametricCurveProxy (IGeometry client)
        {
            if (client is IExtensibleParametricCurve)
                return client as IExtensibleParametricCurve;
            if (client is IEllipticArc)
                return new EllipticArcProxy (client as IEllipticArc);
            else if (client is ICircularArc)
                return new CircularArcProxy (client as ICircularArc);
            else if (client is ILineSegment)
                return new LineSegmentProxy (client as ILineSegment);
            else if (client is ITransitionSpiral)
                return new SpiralProxy (client as ITransitionSpiral);
            else if (client is ILineStringGetIndexedData)
                return new LineStringProxy (client as ILineStringGetIndexedData);
            return null;
        }
    }
}
