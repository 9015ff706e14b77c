using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
/// <summary>
/// Proxy emulation of a Geometry-derived class.
/// </summary>
/// <typeparam name="TEmulatedInterface">The geometry class to emulate.</typeparam>
public class GeometryProxy<TEmulatedInterface> where TEmulatedInterface : IGeometry
    {
    TEmulatedInterface mClient;
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="client"></param>
    public GeometryProxy (TEmulatedInterface client)
        {
        mClient = client;
        }
    /// <summary>
    /// Acquire the underlying implementor of the proxied class.
    /// </summary>
    public TEmulatedInterface Client
        {
        get
            {
            return mClient;
            }
        set
            {
            mClient = value;
            }
        }
        /// <summary>
        /// Return the native Geometry inside the managed Implementer.
        /// </summary>
        /// <returns> </returns>
    public object NativeGeometry
        {
        get
            {
            NullGeometry asInner = mClient as NullGeometry;
            if (null != asInner)
                return asInner.NativeGeometry;
            return null;
            }
        }
    /// <summary>
    /// Get (if the client supports) a interface for reading extended data attributes.  May 
    /// be null if client does not support extended data attributes.
    /// </summary>
    public IReadAndRemoveNamedValues<object> ExtendedData
        {
        get
            {
            Bentley.Collections.IExtendable asExt = mClient as Bentley.Collections.IExtendable;
            if (null != asExt)
                return asExt.ExtendedData;

            return null;
            }
        }
    /// <summary>
    /// Get (if the client supports) a interface for setting extended data attributes.  May 
    /// be null if client does not support extended data attributes.
    /// </summary>
    public IAddAndSetNamedValues<object> ExtendedDataValueSetter
        {
        get
            {
            Bentley.Collections.IExtendable asExt = mClient as Bentley.Collections.IExtendable;
            if (null != asExt)
                return asExt.ExtendedDataValueSetter;
            return null;
            }
        }
    }

/// <summary>
/// Convenience methods to fetch proxies for geometry
/// </summary>
public static class GeometryProxy
{
static bool mbPreferInterface = true;

/// <summary>
/// Control whether cast to incoming interface should be used if possible , or whether proxy should be forced.
/// Casting is required when the SDK spams new implementations of previously easy interfaces, but has two
/// latent defects that only manifest during development
///<ul>
///<li> Old SDK pre-compiled code may use an interace as return value.  An incoming interface may or may not be
/// castable to that interface based on whether the pre-compilation caller is sized to accomodate the interface.
///<li>Implementation of SDK interfaces under development causes casting failures due to casts to 'stale'
///        interface versions.  Code 'inside' the DLL was compiled earlier in the development process
///        and "doesnt know" the casting type.
///</ul>
/// A certain amount of recompiling and skepticism is required to identify and recognize these cases.
/// </summary>
internal static bool PreferCastToInterface
    {
    get
        {
        return mbPreferInterface;
        }
    set
        {
        mbPreferInterface = value;
        }
    }

#pragma warning disable 1591

/// <summary>
/// Wrap incoming geometry in a bounded parametric curve interface or proxy
/// </summary>
/// <param name="client">The underlying client being wrapped in an IBoundedParametricCurve.</param>
/// <returns></returns>
public static IBoundedParametricCurve BoundedParametricCurveProxy (IGeometry client)
        {
        // When casting is preferred, a client that already implements the interface is returned
        // as-is and no proxy is built. When casting is off, a proxy is always forced for the
        // recognised kinds.
        if (mbPreferInterface)
            {
            if (client is IBoundedParametricCurve)
                return client as IBoundedParametricCurve;
            }

        // EllipticArc is tested before CircularArc, so a client implementing both gets the
        // elliptic proxy. The order of these tests decides which proxy is chosen.
        if (client is IEllipticArc)
            return new EllipticArcProxy (client as IEllipticArc);
        else if (client is ICircularArc)
            return new CircularArcProxy (client as ICircularArc );
        else if (client is ILineSegment )
            return new LineSegmentProxy (client as ILineSegment );
        else if (client is ILineStringGetIndexedData)
            return new LineStringProxy (client as ILineStringGetIndexedData);
        else if (client is ITransitionSpiral)
            return new SpiralProxy (client as ITransitionSpiral);
        // A B-spline is wrapped only when a Bezier server is available; otherwise control falls
        // through and null is returned.
        if (client is IBsplineCurveGetIndexedData)
            {
            IBsplineCurveGetIndexedData curveData = client as IBsplineCurveGetIndexedData;
            IBsplineGetIndexedBezier bezierData = Bspline.GetBezierServer (
                            curveData);
            if (null != bezierData)
                return new BsplineCurveProxy (curveData, bezierData);
            }
        // interpolating curves and weighted curve have no independent primitives for stroking etc
        // so in general the must be serialized to bs before presenting to other code in the form of
        // a proxy.
        else if (client is IInterpolatingCurve)
            return BoundedParametricCurveProxy (
                    Bspline.ConvertToBspline (client as IInterpolatingCurve, null));

        // Null means the geometry kind is not supported as a bounded parametric curve, so callers
        // must check for it.
        return null;
        }


/// <summary>
/// Wrap incoming geometry in a extensible bounded curve interface or proxy
/// </summary>
/// <param name="client"></param>
/// <returns></returns>
    public static IExtensibleParametricCurve ExtensibleParametricCurveProxy (IGeometry client)
        {
        // Unlike the bounded version, this covers no B-spline or interpolating curves; those kinds
        // return null here.
        if (mbPreferInterface)
            {
            if (client is IExtensibleParametricCurve)
                return client as IExtensibleParametricCurve;
            }

        if (client is IEllipticArc)
            return new EllipticArcProxy (client as IEllipticArc);
        else if (client is ICircularArc)
            return new CircularArcProxy (client as ICircularArc );
        else if (client is ILineSegment )
            return new LineSegmentProxy (client as ILineSegment );
        else if (client is ITransitionSpiral)
            return new SpiralProxy (client as ITransitionSpiral );
        else if (client is ILineStringGetIndexedData)
            return new LineStringProxy (client as ILineStringGetIndexedData);
        else
            return null;
        }

#pragma warning restore 1591
}
}
