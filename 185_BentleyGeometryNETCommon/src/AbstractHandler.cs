/*
 * Walks a tree of geometry objects by interface type and sums the lengths of the curves in it, and
 * serves B-spline curves one Bezier span at a time. AbstractHandler.Handle(IGeometry) tests the
 * object against each geometry interface in a fixed order and calls the matching typed overload.
 * NullHandler gives every overload an empty body, and LengthHandler builds on it: it adds exact
 * lengths for segments, circular arcs and circular disks, and sends groups, chains and surface
 * patches back through Handle so their members are counted. Bspline.GetBezierServer inspects an
 * open curve's knot count and picks one of two servers that copy out the poles, weights and knots
 * for one span and turn them into Bezier points. BsplineCurveProxy passes each parametric curve
 * query to the static Curve helpers along with such a server.
 */
using System;
using Bentley.GeometryNET;
using System.Collections.Generic;
namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// Pure virtual handler base class for <see cref="IGeometry"/>.
    /// </summary>
    /// <ingroup GroupGeometryNET</para>
    public abstract class AbstractHandler
    {
    
        /// <summary>
        /// One overload per geometry interface. A subclass must implement every one, so a handler
        /// that cares about a few types should derive from NullHandler instead. Each overload is
        /// called with the object already cast by Handle(IGeometry).
        /// </summary>
        public abstract void Handle (IPointChain g);
        public abstract void Handle (ISharedGroupInstance g);
        public abstract void Handle (ITransformedGeometry g);
        public abstract void Handle (ICoordinate g);
        public abstract void Handle (ISingleLineText g);
        public abstract void Handle (IVector g);
        public abstract void Handle (ICurveReference g);
        public abstract void Handle (ICurveChain g);
        public abstract void Handle (IBsplineCurve g);
        public abstract void Handle (ICircularArc g);
        public abstract void Handle (ISpiral g);
        public abstract void Handle (ITransitionSpiral g);
        public abstract void Handle (IPrimitiveCurveReference g);
        public abstract void Handle (IEllipticArc g);
        public abstract void Handle (ILineSegment g);
        public abstract void Handle (ILineString g);
        public abstract void Handle (IInterpolatingCurve g);
        public abstract void Handle (IAdjacentSurfacePatches g);
        public abstract void Handle (IParametricSurfacePatch g);
        public abstract void Handle (IPolygon g);
        public abstract void Handle (ICircularDisk g);
        public abstract void Handle (IEllipticDisk g);
        public abstract void Handle (ISurfaceBySweptCurve g);
        public abstract void Handle (ISurfaceByRuledSweep g);
        public abstract void Handle (ISurfacePatch g);
        public abstract void Handle (IBsplineSurface g);
        public abstract void Handle (IIndexedMesh g);
        public abstract void Handle (IDgnCurveVector g);
        public abstract void Handle (IBlock g);
        public abstract void Handle (ICircularCone g);
        public abstract void Handle (ICircularCylinder g);
        public abstract void Handle (ISolidBySweptSurface g);
        public abstract void Handle (ISolidByRuledSweep g);
        public abstract void Handle (ISkewedCone g);
        public abstract void Handle (ISphere g);
        public abstract void Handle (ITorusPipe g);
        public abstract void Handle (IShelledSolid g);
        public abstract void Handle (IDgnBox g);
        public abstract void Handle (IDgnSphere g);
        public abstract void Handle (IDgnCone g);
        public abstract void Handle (IDgnTorusPipe g);
        public abstract void Handle (IDgnExtrusion g);
        public abstract void Handle (IDgnRotationalSweep g);
        public abstract void Handle (IDgnRuledSweep g);
        public abstract void Handle (ISharedGroupDef g);
        public abstract void Handle (IGroup g);
        public abstract void Handle (ICurveGroup g);
        public abstract void Handle (IPointGroup g);
        public abstract void Handle (ISurfaceGroup g);
        public abstract void Handle (ISolidGroup g);
        public abstract void Handle (IOperation g);
        /// <summary>
        /// Dispatch to the type-specific handler.
        /// </summary>
        /// <param name="g"></param>
        public void Handle (IGeometry g)
            {
            // The tests run top to bottom and the first interface that matches wins, so an object
            // that implements several of them reaches only the earliest overload in this chain.
            // Moving a test changes which overload such an object gets. A null argument, or an
            // object that matches none of the interfaces, falls through every branch and nothing
            // is called.
            if (g is IPointChain)
                {
                Handle ((IPointChain)g);
                }
            else if (g is ISharedGroupInstance)
                {
                Handle ((ISharedGroupInstance)g);
                }
            else if (g is ITransformedGeometry)
                {
                Handle ((ITransformedGeometry)g);
                }
            else if (g is ICoordinate)
                {
                Handle ((ICoordinate)g);
                }
            else if (g is ISingleLineText)
                {
                Handle ((ISingleLineText)g);
                }
            else if (g is IVector)
                {
                Handle ((IVector)g);
                }
            else if (g is ICurveReference)
                {
                Handle ((ICurveReference)g);
                }
            else if (g is ICurveChain)
                {
                Handle ((ICurveChain)g);
                }
            else if (g is IBsplineCurve)
                {
                Handle ((IBsplineCurve)g);
                }
            else if (g is ICircularArc)
                {
                Handle ((ICircularArc)g);
                }
            else if (g is ISpiral)
                {
                Handle ((ISpiral)g);
                }
            else if (g is ITransitionSpiral)
                {
                Handle ((ITransitionSpiral)g);
                }
            else if (g is IPrimitiveCurveReference)
                {
                Handle ((IPrimitiveCurveReference)g);
                }
            else if (g is IEllipticArc)
                {
                Handle ((IEllipticArc)g);
                }
            else if (g is ILineSegment)
                {
                Handle ((ILineSegment)g);
                }
            else if (g is ILineString)
                {
                Handle ((ILineString)g);
                }
            else if (g is IInterpolatingCurve)
                {
                Handle ((IInterpolatingCurve)g);
                }
            else if (g is IAdjacentSurfacePatches)
                {
                Handle ((IAdjacentSurfacePatches)g);
                }
            else if (g is IParametricSurfacePatch)
                {
                Handle ((IParametricSurfacePatch)g);
                }
            else if (g is IPolygon)
                {
                Handle ((IPolygon)g);
                }
            else if (g is ICircularDisk)
                {
                Handle ((ICircularDisk)g);
                }
            else if (g is IEllipticDisk)
                {
                Handle ((IEllipticDisk)g);
                }
            else if (g is ISurfaceBySweptCurve)
                {
                Handle ((ISurfaceBySweptCurve)g);
                }
            else if (g is ISurfaceByRuledSweep)
                {
                Handle ((ISurfaceByRuledSweep)g);
                }
            else if (g is ISurfacePatch)
                {
                Handle ((ISurfacePatch)g);
                }
            else if (g is IBsplineSurface)
                {
                Handle ((IBsplineSurface)g);
                }
            else if (g is IIndexedMesh)
                {
                Handle ((IIndexedMesh)g);
                }
            else if (g is IDgnCurveVector)
                {
                Handle ((IDgnCurveVector)g);
                }
            else if (g is IBlock)
                {
                Handle ((IBlock)g);
                }
            else if (g is ICircularCone)
                {
                Handle ((ICircularCone)g);
                }
            else if (g is ICircularCylinder)
                {
                Handle ((ICircularCylinder)g);
                }
            else if (g is ISolidBySweptSurface)
                {
                Handle ((ISolidBySweptSurface)g);
                }
            else if (g is ISolidByRuledSweep)
                {
                Handle ((ISolidByRuledSweep)g);
                }
            else if (g is ISkewedCone)
                {
                Handle ((ISkewedCone)g);
                }
            else if (g is ISphere)
                {
                Handle ((ISphere)g);
                }
            else if (g is ITorusPipe)
                {
                Handle ((ITorusPipe)g);
                }
            else if (g is IShelledSolid)
                {
                Handle ((IShelledSolid)g);
                }
            else if (g is IDgnBox)
                {
                Handle ((IDgnBox)g);
                }
            else if (g is IDgnSphere)
                {
                Handle ((IDgnSphere)g);
                }
            else if (g is IDgnCone)
                {
                Handle ((IDgnCone)g);
                }
            else if (g is IDgnTorusPipe)
                {
                Handle ((IDgnTorusPipe)g);
                }
            else if (g is IDgnExtrusion)
                {
                Handle ((IDgnExtrusion)g);
                }
            else if (g is IDgnRotationalSweep)
                {
                Handle ((IDgnRotationalSweep)g);
                }
            else if (g is IDgnRuledSweep)
                {
                Handle ((IDgnRuledSweep)g);
                }
            else if (g is ISharedGroupDef)
                {
                Handle ((ISharedGroupDef)g);
                }
            else if (g is IGroup)
                {
                Handle ((IGroup)g);
                }
            else if (g is ICurveGroup)
                {
                Handle ((ICurveGroup)g);
                }
            else if (g is IPointGroup)
                {
                Handle ((IPointGroup)g);
                }
            else if (g is ISurfaceGroup)
                {
                Handle ((ISurfaceGroup)g);
                }
            else if (g is ISolidGroup)
                {
                Handle ((ISolidGroup)g);
                }
            else if (g is IOperation)
                {
                Handle ((IOperation)g);
                }
            }
        }
    /// <summary>
    ///  Provides default no-op implementations of all virtual methods of AbstractHandler, so a custom handler can just
    ///  override the pertinent methods.
    /// </summary>
    /// <ingroup GroupGeometryNET</para>
    public class NullHandler : AbstractHandler
        {
        #region AbstractHandler implementation
        /// <summary>
        /// Every override in this class is empty. A subclass that overrides only some types
        /// silently ignores all the others: they are neither reported nor counted.
        /// </summary>
        public override void Handle (IPointChain g) 
            {
            }
        public override void Handle (ISharedGroupInstance g) 
            {
            }
        public override void Handle (ITransformedGeometry g) 
            {
            }
        public override void Handle (ICoordinate g) 
            {
            }
        public override void Handle (ISingleLineText g) 
            {
            }
        public override void Handle (IVector g) 
            {
            }
        public override void Handle (ICurveReference g) 
            {
            }
        public override void Handle (ICurveChain g) 
            {
            }
        public override void Handle (IBsplineCurve g) 
            {
            }
        public override void Handle (ICircularArc g) 
            {
            }
        public override void Handle (ISpiral g) 
            {
            }
        public override void Handle (ITransitionSpiral g) 
            {
            }
        public override void Handle (IPrimitiveCurveReference g) 
            {
            }
        public override void Handle (IEllipticArc g) 
            {
            }
        public override void Handle (ILineSegment g) 
            {
            }
        public override void Handle (ILineString g) 
            {
            }
        public override void Handle (IInterpolatingCurve g) 
            {
            }
        public override void Handle (IAdjacentSurfacePatches g) 
            {
            }
        public override void Handle (IParametricSurfacePatch g) 
            {
            }
        public override void Handle (IPolygon g) 
            {
            }
        public override void Handle (ICircularDisk g) 
            {
            }
        public override void Handle (IEllipticDisk g) 
            {
            }
        public override void Handle (ISurfaceBySweptCurve g) 
            {
            }
        public override void Handle (ISurfaceByRuledSweep g) 
            {
            }
        public override void Handle (ISurfacePatch g) 
            {
            }
        public override void Handle (IBsplineSurface g) 
            {
            }
        public override void Handle (IIndexedMesh g) 
            {
            }
        public override void Handle (IDgnCurveVector g) 
            {
            }
        public override void Handle (IBlock g) 
            {
            }
        public override void Handle (ICircularCone g) 
            {
            }
        public override void Handle (ICircularCylinder g) 
            {
            }
        public override void Handle (ISolidBySweptSurface g) 
            {
            }
        public override void Handle (ISolidByRuledSweep g) 
            {
            }
        public override void Handle (ISkewedCone g) 
            {
            }
        public override void Handle (ISphere g) 
            {
            }
        public override void Handle (ITorusPipe g) 
            {
            }
        public override void Handle (IShelledSolid g) 
            {
            }
        public override void Handle (IDgnBox g) 
            {
            }
        public override void Handle (IDgnSphere g) 
            {
            }
        public override void Handle (IDgnCone g) 
            {
            }
        public override void Handle (IDgnTorusPipe g) 
            {
            }
        public override void Handle (IDgnExtrusion g) 
            {
            }
        public override void Handle (IDgnRotationalSweep g) 
            {
            }
        public override void Handle (IDgnRuledSweep g) 
            {
            }
        public override void Handle (ISharedGroupDef g)
            {
            }
        public override void Handle (IGroup g)
            {
            }
        public override void Handle (ICurveGroup g) 
            {
            }
        public override void Handle (IPointGroup g) 
            {
            }
        public override void Handle (ISurfaceGroup g) 
            {
            }
        public override void Handle (ISolidGroup g) 
            {
            }
        public override void Handle (IOperation g) 
            {
            }
        #endregion
        }

    /// <summary>
    /// Accumulates a total length and a count over the geometry it is handed. Types it does not
    /// override fall to NullHandler's empty bodies and add neither length nor count. Containers are
    /// not measured directly: their members are passed back through Handle.
    /// </summary>
    internal class LengthHandler : NullHandler
        {
        /// <summary>
        /// Counts calls to AddLength, one per primitive that contributed a length. Primitives whose
        /// type has no override here are not counted.
        /// </summary>
        int    m_numCurves;
        double m_summedLength;

        /// <summary>
        /// Read NumCurves and Length together after the walk. There is no reset, so a new
        /// measurement needs a new instance.
        /// </summary>
        public int NumCurves {get {return m_numCurves;}}
        ///<summary>
        /// Return the summed length
        ///</summary>
        public double Length {get {return m_summedLength;}}

        /// <summary>
        /// Both accumulators start at zero. A handler that sees no measurable geometry reports zero
        /// length and zero curves.
        /// </summary>
        public LengthHandler ()
            {
            m_numCurves = 0;
            m_summedLength = 0;
            }

        ///<summary>
        /// Add an extra "length" to the accumulator.
        ///</summary>
        ///<param name="a"></param>
        public void AddLength (double a)
            {
            // Each call adds to the total and bumps the count together, so the count is the number
            // of AddLength calls, whatever those lengths were, including zero.
            m_summedLength += a;
            m_numCurves++;
            }
        ///<summary>
        /// <see cref="AbstractHandler.Handle(ILineSegment)"/>
        ///</summary>
        ///<param name="geom"></param>
        public override void Handle (ILineSegment geom)
            {
            
            // A line segment's length is the straight distance between its two endpoints, as
            // returned through the out parameters.
            DPoint3d point0, point1;
            geom.GetLineSegment (out point0, out point1);
            AddLength (point0.Distance (point1));
            }

        ///<summary>
        /// <see cref="AbstractHandler.Handle(ICircularArc)"/>
        ///</summary>
        ///<param name="geom"></param>
        public override void Handle (ICircularArc geom)
            {
            // Only the radius and the sweep are used; placement and start angle are read but do
            // not affect the length. For example, radius 2 and sweep -π/2 give 2 × π/2 ≈ 3.14.
            IPlacement placement;
            double             radius;
            Angle          sweep, stAngle;
            geom.GetCircularArc (out placement, out radius, out stAngle, out sweep);
            // Arc length is radius times the magnitude of the sweep in radians.
            AddLength (radius * Math.Abs (sweep.Radians));
            }

        ///<summary>
        /// <see cref="AbstractHandler.Handle(IEllipticArc)"/>
        ///</summary>
        ///<param name="geom"></param>
        public override void Handle (IEllipticArc geom)
            {
            IPlacement     placement;
            double         majorRadius, minorRadius;
            Angle          sweep, stAngle;
            geom.GetEllipticArc (out placement, out majorRadius, out minorRadius, out stAngle, out sweep);
            }
        
        ///<summary>
        /// <see cref="AbstractHandler.Handle(ICircularDisk)"/>
        ///</summary>
        ///<param name="geom"></param>
        public override void Handle (ICircularDisk geom)
            {
            // A circular disk contributes its boundary circumference, 2πr. For example, radius 1
            // adds about 6.283 and counts as one curve.
            IPlacement placement;
            double        radius;
            geom.GetCircularDisk (out placement, out radius);
            AddLength (Math.PI * 2.0 * radius);
            }
        
        ///<summary>
        /// <see cref="AbstractHandler.Handle(IEllipticDisk)"/>
        ///</summary>
        ///<param name="geom"></param>
        public override void Handle (IEllipticDisk geom)
            {
            IPlacement placement;
            double     a,  b;
            geom.GetEllipticDisk (out placement, out a, out b);
            }
        
        ///<summary>
        /// <see cref="AbstractHandler.Handle(ICurveChain)"/>
        ///</summary>
        ///<param name="geom"></param>
        public override void Handle (ICurveChain geom)
            {
            // Each curve of the chain goes back to Handle, so every piece is measured by whichever
            // overload accepts its type and counted on its own.
            foreach (IPrimitiveCurve c in geom.Curves ())
                Handle (c);
            }
        ///<summary>
        /// <see cref="AbstractHandler.Handle(ICurveGroup)"/>
        ///</summary>
        ///<param name="geom"></param>
        public override void Handle (ICurveGroup geom)
            {
            // Members are typed IGeometry here, so each goes through the full type dispatch in
            // AbstractHandler. Nested groups recurse until primitives are reached.
            foreach (IGeometry c in geom.Curves ())
                Handle (c);
            }

        ///<summary>
        /// <see cref="AbstractHandler.Handle(IGroup)"/>
        ///</summary>
        ///<param name="geom"></param>
        public override void Handle (IGroup geom)
            {
            // Every member goes through the general IGeometry dispatch.
            foreach (IGeometry c in geom.Members ())
                Handle (c);
            }
        
        ///<summary>
        /// <see cref="AbstractHandler.Handle(ISurfacePatch)"/>
        ///</summary>
        ///<param name="geom"></param>
        public override void Handle (ISurfacePatch geom)
            {
            // The patch is measured by its boundary: the exterior loop first, then every hole
            // loop. The result is the total perimeter of the loops, not an area.
            Handle (geom.GetExteriorLoop ());
            foreach (IGeometry c in geom.HoleLoops ())
                Handle (c);
            }
        
        ///<summary>
        /// <see cref="AbstractHandler.Handle(ISurfaceGroup)"/>
        ///</summary>
        ///<param name="geom"></param>
        public override void Handle (ISurfaceGroup geom)
            {
            // Each surface in the group is dispatched again, so a surface patch inside it adds its
            // loop perimeters through the overload above.
            foreach (IGeometry c in geom.Surfaces ())
                Handle (c);
            }
    
        }
    /// <summary>
    /// Support functions for publishing bspline data.
    /// </summary>
    /// <ingroup GroupGeometryNET</para>
    public static class Bspline
        {
        ///<summary>
        /// <see cref="Bspline.GetBezierServer(IBsplineCurveGetIndexedData)"/>
        ///</summary>
        ///<param name="curve"></param>
        public static IBsplineGetIndexedBezier GetBezierServer (IBsplineCurveGetIndexedData curve)
            {
            // Counts are read once up front. They choose the server type, and the servers keep no
            // other view of how many poles or knots the curve has.
            int order = curve.GetOrder ();
            int numPoles = curve.GetControlPointCount ();
            int numPoleWeights = curve.GetWeightCount ();
            int numKnots= curve.GetKnotCount ();
            if (order < 1 || numPoles < order)
                return null;    // Malformed bspline!
            // The curve is treated as rational only if it supplies at least one weight per pole.
            // With fewer weights, all weights are ignored and the Bezier spans come out
            // nonrational.
            bool accessWeights = numPoleWeights >= numPoles;
            bool isClosed = curve.GetClosed ();
            if (isClosed == false)
                {
                // An open curve of order k with n poles has n - k + 1 spans. For example, order 4
                // and 7 poles give 4 spans.
                int numBezier = numPoles - order + 1;
                // A full knot vector holds n + k values; 7 poles at order 4 need at least 11
                // knots. The spans then start at knot index k - 1, which is passed as the
                // first-knot index. A knot count between 1 and n + k - 1 matches neither branch
                // and yields null.
                if (numKnots >= numPoles + order)
                    {
                    return new BsplineBezierServer_OpenFull (curve, order, order - 1, numBezier, accessWeights);
                    }
                else if (numKnots == 0)
                    {
                    // With no stored knots, the curve is read as clamped and uniform over [0, 1],
                    // with the knots synthesized by the server.
                    return new BsplineBezierServer_OpenClampedUniform (curve, order, numBezier, accessWeights);
                    }
                // We don't handle non-clamped open curves.
                } 
            // Closed curves are not handled.
            return null;
            }
    
        ///<summary>
        /// <see cref="Bspline.ConvertToBspline(IInterpolatingCurve, AbstractFactory)"/>
        ///</summary>
        ///<param name="pointCurve"></param>
        ///<param name="factory"></param>
        public static IBsplineCurveGetIndexedData ConvertToBspline (IInterpolatingCurve pointCurve, AbstractFactory factory)
            {
            return null;
            }
    
        /// <summary>
        /// Holds what both servers share: the source curve, order, span count, overall knot range,
        /// and scratch buffers sized to the order. Each subclass decides how span knots are found,
        /// by reading them from the curve or by computing them.
        /// </summary>
        internal abstract class BsplineBezierServerBase : IBsplineGetIndexedBezier
            {
            /// <summary>
            /// The source curve; poles, weights and knots are read from it on every span request
            /// rather than cached.
            /// </summary>
            protected IBsplineCurveGetIndexedData mCurve;
            protected int                         mOrder;
            protected int                         mNumBezier;
            /// <summary>
            /// mKnot0 and mKnot1 bound the whole active parameter range. KnotAtFraction and
            /// FractionAtKnot map between it and [0, 1].
            /// </summary>
            protected Double                      mKnot0;
            protected Double                      mKnot1;
            /// <summary>
            /// These buffers are overwritten by each TryGetIndexedBezier call. They hold one span's
            /// worth of data, order poles and weights and 2 × order knots, and are handed to the
            /// Bezier extraction.
            /// </summary>
            protected DPoint3d[]                  mPoints;     // Preallocated for copyout
            protected Double[]                    mWeights;    // Preallocated for copyout
            protected Double[]                    mKnots;      // Preallocated for copyout
    
            public abstract bool TryGetIndexedIntervalKnotRange (int intervalIndex, out double knot0, out double knot1);
            public abstract bool TryGetIntervalForKnotValue (double targetKnot, out int intervalIndex, out double knot0, out double knot1);
            public abstract bool TryGetIndexedBezier (int bezierIndex, DPoint4d[] points, out int order);
            public abstract bool TryGetIndexedBezier (int bezierIndex, DPoint4d[] points, out double knot0, out double knot1, out bool bIsRational, out int order);
    
            /// <summary>
            /// Must be called from each subclass constructor before any other member is used. A
            /// null mWeights afterwards is the only marker for a nonrational curve.
            /// </summary>
            protected void Setup (IBsplineCurveGetIndexedData curve, int order, int numBezier, 
                Double knot0, Double knot1, bool allocateWeights)
                {
                mCurve = curve;
                mOrder = order;
                mNumBezier = numBezier;
                mWeights = allocateWeights ? new Double[order] : null;
                mPoints = new DPoint3d [order];
                mKnots = new Double[2 * order];
                mKnot0 = knot0;
                mKnot1 = knot1;
                }
            #region IBsplineGetIndexedBezier implementation
            ///<summary>
            /// <see cref="IBsplineGetIndexedBezier.ParentGeometry"/>
            ///</summary>
            public IGeometry ParentGeometry { get { return mCurve; } } 
            ///<summary>
            /// <see cref="IBsplineGetIndexedBezier.KnotAtFraction(double)"/>
            ///</summary>
            ///<param name="fraction"></param>
            public double KnotAtFraction (double fraction) {return mKnot0 * (1.0 - fraction) + mKnot1 * fraction;} 
            ///<summary>
            /// <see cref="IBsplineGetIndexedBezier.FractionAtKnot(double)"/>
            ///</summary>
            ///<param name="knot"></param>
            public double FractionAtKnot (double knot)
                {
                // A zero or negative knot span maps every knot to fraction 0 instead of dividing
                // by it. Otherwise the result is not clamped: with range [2, 6], knot 3 gives 0.25
                // and knot 8 gives 1.5.
                double d = mKnot1 - mKnot0;
                return d <= 0.0 ? 0.0 : (knot - mKnot0) / d;
                } 
            ///<summary>
            /// <see cref="IBsplineGetIndexedBezier.GetBezierCount"/>
            ///</summary>
            public int GetBezierCount () {return mNumBezier;} 
            ///<summary>
            /// <see cref="IBsplineGetIndexedBezier.GetOrder"/>
            ///</summary>
            public int GetOrder () {return mOrder;} 
            #endregion
            }
        /// <summary>
        /// Serves spans of an open curve whose full knot vector is stored on the curve. Every knot
        /// is looked up by index through the curve, starting from mKnotIndex0.
        /// </summary>
        internal class BsplineBezierServer_OpenFull : BsplineBezierServerBase
            {
            private int mKnotIndex0;    // This is where the first bezier knots are ...
            internal BsplineBezierServer_OpenFull (IBsplineCurveGetIndexedData curve, int order,
                          int knotIndex0, int numBezier, bool accessWeights)
                {
                // With mKnotIndex0 = k - 1, the range runs from knot k - 1 to knot k - 1 +
                // numBezier, which is knot index n. For example, order 3 with 5 poles spans knots
                // 2 to 5 of an 8-knot vector.
                mKnotIndex0 = knotIndex0;
                double knot0, knot1;
                curve.TryGetKnot (mKnotIndex0, out knot0);
                curve.TryGetKnot (mKnotIndex0 + numBezier, out knot1);
                Setup (curve, order, numBezier, knot0, knot1, accessWeights);
                }
            #region IBsplineGetIndexedBezier implementation
            ///<summary>
            /// <see cref="IBsplineGetIndexedBezier.TryGetIndexedIntervalKnotRange"/>
            ///</summary>
            public override bool TryGetIndexedIntervalKnotRange (int intervalIndex, out double knot0, out double knot1)
                {
                // Both outputs are zeroed first so they are set even on failure. The && chain
                // stops at a bad index before the curve is touched. Span i runs between knots
                // mKnotIndex0 + i and mKnotIndex0 + i + 1.
                knot0 = knot1 = 0.0;
                return intervalIndex >= 0 && intervalIndex < mNumBezier
                    && mCurve.TryGetKnot (mKnotIndex0 + intervalIndex, out knot0)
                    && mCurve.TryGetKnot (mKnotIndex0 + intervalIndex + 1, out knot1);
                }
            ///<summary>
            /// <see cref="IBsplineGetIndexedBezier.TryGetIntervalForKnotValue"/>
            ///</summary>
            public override bool TryGetIntervalForKnotValue (double targetKnot, out int intervalIndex, out double knot0, out double knot1)
                {
                // Bisects the span-start knots at indices mKnotIndex0 to mKnotIndex0 + mNumBezier,
                // keeping knot(i0) ≤ target < knot(i1). For example, span starts 0, 1, 2, 3, 4
                // with target 2.5: i=2 gives i0=2, then i=3 gives i1=3, so span 2 is [2, 3].
                int i0 = 0, i1 = mNumBezier;
                intervalIndex = mNumBezier / 2;
                {
                double knot;
                // The knot read happens in the loop condition, so a failed read ends the search
                // early with i0 and i1 still more than one apart. A single span skips the loop
                // entirely.
                for (int i = mNumBezier >> 1; i1 - i0 >1 && mCurve.TryGetKnot (mKnotIndex0 + i, out knot);
                    i = (i0 + i1) >> 1)
                    {
                    if (knot <= targetKnot)
                        i0 = i;
                    else
                        i1 = i;
                    } // for i;
                }
                // Reaching adjacent bounds means the search finished. A target below the range
                // stays at span 0 and one above it ends at the last span, and both still return
                // true with that span's knots.
                if (i1 == i0 + 1)
                    {
                    intervalIndex = i0;
                    bool bOk0 = mCurve.TryGetKnot (mKnotIndex0 + i0, out knot0);
                    bool bOk1 = mCurve.TryGetKnot (mKnotIndex0 + i1, out knot1);
                    return bOk0 && bOk1;
                    }
                // Reached only when a knot read failed during the search. All outputs are reset,
                // and false is returned.
                knot0 = knot1 = 0.0;
                intervalIndex = 0;
                return false;
                }
            ///<summary>
            /// <see cref="IBsplineGetIndexedBezier.TryGetIndexedBezier(int, DPoint4d[], out int)"/>
            ///</summary>
            public override bool TryGetIndexedBezier (int bezierIndex,  DPoint4d[] points, out int order)
                {
                // Convenience form that discards the knot range and rational flag and keeps only
                // the order.
                double knot0, knot1;
                bool bIsRational;
                return TryGetIndexedBezier (bezierIndex, points, out knot0, out knot1, out bIsRational, out order);
                }
            public override bool TryGetIndexedBezier (int bezierIndex, DPoint4d[] points,
                out double knot0, out double knot1, out bool bIsRational, out int order)
                {
                // Order and rational flag are reported even when the index is rejected. The knot
                // outputs default to 0 and 1 in that case.
                order = mOrder;
                bIsRational = mWeights != null ? true : false;
                knot0 = 0.0;
                knot1 = 1.0;
                if (bezierIndex < 0 || bezierIndex >= mNumBezier)
                    return false;

                int k;
                // Span j uses the k consecutive poles starting at pole j. For example, order 4
                // span 2 reads poles 2 to 5.
                for (k = 0; k < order; k++)
                    mCurve.TryGetControlPoint (bezierIndex + k, out mPoints [k]);

                // Weights are copied only for a rational curve. For a nonrational curve mWeights
                // stays null and is passed to the extraction that way.
                if (mWeights != null)
                    for (k = 0; k < order; k++)
                        mCurve.TryGetWeight (bezierIndex + k, out mWeights [k]);
                // Takes the 2k knots that affect span j. With mKnotIndex0 = k - 1, as
                // GetBezierServer sets it, this start index equals j. For the last span, j = n -
                // k, the window ends at knot n + k - 1, the last one a full vector has.
                int knotIndex = mKnotIndex0 - order + 1 + bezierIndex;
                for (k = 0; k < 2 * order; k++)
                    mCurve.TryGetKnot (knotIndex + k, out mKnots [k]);
                // In the 2k-knot window, entries k - 1 and k are the span's own start and end
                // knots. These are the values reported as knot0 and knot1.
                knot0 = mKnots [order - 1];
                knot1 = mKnots [order];
                // The local poles, the weights (or null) and the knot window go to the library's
                // ExtractBezier, with k - 1 as the index of the span start in the window. It
                // writes the Bezier points into the caller's array.
                Bentley.GeometryNET.Bspline.ExtractBezier (mPoints, mWeights, 0, mKnots, order - 1, order, points);
                return true;
                }
            #endregion
            }
        /// <summary>
        /// Serves an open curve that stores no knots. The domain is fixed at [0, 1] with evenly
        /// spaced interior knots, and every knot value is computed rather than read.
        /// </summary>
        internal class BsplineBezierServer_OpenClampedUniform : BsplineBezierServerBase // Knots are not explicitly in model .. so take domain to be [0,1] and knots are heaviside
            {
            internal BsplineBezierServer_OpenClampedUniform (IBsplineCurveGetIndexedData curve, int order, int numBezier, bool allocateWeights)
                {
                // Fixes the range to [0, 1]. Every knot formula below depends on mKnot1 - mKnot0
                // being non-zero, which this guarantees.
                Setup (curve, order, numBezier, 0.0, 1.0, allocateWeights);
                }
            #region IBsplineGetIndexedBezier implementation
            ///<summary>
            /// <see cref="IBsplineGetIndexedBezier.TryGetIndexedIntervalKnotRange"/>
            ///</summary>
            public override bool TryGetIndexedIntervalKnotRange (int intervalIndex, out double knot0, out double knot1)
                {
                // Span i covers [i/m, (i+1)/m] for m spans. An index outside 0 to m - 1 returns
                // false with both outputs zero.
                knot0 = knot1 = 0.0;
                if (intervalIndex < 0 || intervalIndex >= mNumBezier)
                    return false;
                double dExtent = (mKnot1 - mKnot0) / mNumBezier;
                knot0 = mKnot0 + intervalIndex * dExtent;

                // The last span ends exactly at mKnot1 rather than at m × extent, so rounding
                // cannot leave it short. For example, with 3 spans span 2 ends at 1.0, not 3 ×
                // (1/3).
                knot1 = intervalIndex == mNumBezier - 1
                    ? mKnot1
                    : mKnot0 + (intervalIndex + 1) * dExtent;
                return true;
                } 
            ///<summary>
            /// <see cref="IBsplineGetIndexedBezier.TryGetIntervalForKnotValue"/>
            ///</summary>
            public override bool TryGetIntervalForKnotValue (double targetKnot, out int intervalIndex, out double knot0, out double knot1)
                {
                // Targets outside the range return false but still report the nearest end span.
                // This lets a caller clamp to the first or last span.
                double dExtent = (mKnot1 - mKnot0) / mNumBezier;

                if (targetKnot < mKnot0)
                    {
                    intervalIndex = 0;
                    knot0 = mKnot0;
                    knot1 = mKnot0 + dExtent;
                    return false;
                    }
                else if (targetKnot > mKnot1)
                    {
                    intervalIndex = mNumBezier - 1;
                    knot0 = mKnot1 - dExtent;
                    knot1 = mKnot1;
                    return false;
                    }
                // The span index is the target's fraction of the range times the span count,
                // rounded down. For example, 4 spans and target 0.6 give 2.4, so span 2, [0.5,
                // 0.75].
                double dfIndex = mNumBezier * ((targetKnot - mKnot0) / (mKnot1 - mKnot0));
                intervalIndex = (int)Math.Floor (dfIndex);
                // A target exactly at mKnot1 gives index m, which is pulled back to the last span
                // so the end of the domain belongs to it.
                if (intervalIndex >= mNumBezier)
                    intervalIndex = mNumBezier - 1;
                knot0 = mKnot0 + intervalIndex * dExtent;
                knot1 = mKnot0 + (intervalIndex + 1) * dExtent;
                // Same exact-end rule as TryGetIndexedIntervalKnotRange, so both methods report
                // identical bounds for the last span.
                if (intervalIndex >= mNumBezier - 1)
                    knot1 = mKnot1;
                return true;
                } 
            ///<summary>
            /// <see cref="IBsplineGetIndexedBezier.TryGetIndexedBezier(int, DPoint4d[], out int)"/>
            ///</summary>
            public override bool TryGetIndexedBezier (int bezierIndex, DPoint4d[] points, out int order)
                {
                double knot0, knot1;
                bool bIsRational;
                // Same convenience form as in the full-knot server; only the order comes back.
                return TryGetIndexedBezier (bezierIndex, points, out knot0, out knot1, out bIsRational, out order);
                } 
            ///<summary>
            /// <see cref="IBsplineGetIndexedBezier.TryGetIndexedBezier(int, DPoint4d[], out double, out double, out bool, out int)"/>
            ///</summary>
            public override bool TryGetIndexedBezier (int bezierIndex, DPoint4d[] points,
                out double knot0, out double knot1, out bool bIsRational, out int order)
                {
                // Same defaults and index check as the full-knot server, so both types fail the
                // same way on a bad index.
                order = mOrder;
                bIsRational = mWeights != null ? true : false;
                knot0 = 0.0;
                knot1 = 1.0;
                if (bezierIndex < 0 || bezierIndex >= mNumBezier)
                    return false;

                int k;
                // Poles are read exactly as in the full-knot server; only the knot source differs.
                for (k = 0; k < order; k++)
                    mCurve.TryGetControlPoint (bezierIndex + k, out mPoints[k]);
                if (mWeights != null)
                    for (k = 0; k < order; k++)
                        mCurve.TryGetWeight (bezierIndex + k, out mWeights [k]);

                // The knot window is built instead of read. Indices at or below 0 clamp to mKnot0
                // and indices at or above m clamp to mKnot1, which gives the clamped ends.
                double extent = (mKnot1 - mKnot0) / mNumBezier;
                int numKnots = 0;
                // For example, order 3, 4 spans, span 1: the first loop yields 0, 0, 0.25 and the
                // second yields 0.5, 0.75, 1.0. The span is then entries 2 and 3, [0.25, 0.5].
                for (int i = bezierIndex - order + 1; i <= bezierIndex; i++)
                    mKnots [numKnots++] = i <= 0
                        ? mKnot0
                        : mKnot0 + i * extent;
                // Fills the upper k knots, so the window always holds exactly 2k values to match
                // the buffer size set in Setup.
                for (int i = bezierIndex + 1; i <= bezierIndex + mOrder; i++)
                    mKnots [numKnots++] = i >= mNumBezier
                        ? mKnot1
                        : mKnot0 + i * extent;

                // Entries k - 1 and k bound the span, and for span j they equal j × extent and (j
                // + 1) × extent before clamping.
                knot0 = mKnots [order - 1];
                knot1 = mKnots [order];
                // Extraction is shared with the full-knot server, so both produce Bezier points
                // for the same pole and knot window layout.
                Bentley.GeometryNET.Bspline.ExtractBezier (mPoints, mWeights, 0, mKnots, order - 1, order, points);
                return true;
                }            
            #endregion
            }

        }   // Bspline
        
///<summary>
/// A class to adapt a primitive geometry object from the GeometryClient role (providing specialized GeometryNET IGeometry properties
/// and operations) to the IGeometry role (generic access to the GeometryNET GeometryCollection).
/// Typically, the Geometry API functions create objects in the GeometryCollection role, and the user wraps a GeometryProxy around them.
///</summary>
public class BsplineCurveProxy : GeometryProxy<IBsplineCurve>, IBoundedParametricCurve
    {
    /// <summary>
    /// Every curve query in this class goes through this server rather than through the wrapped
    /// IBsplineCurve. The server therefore defines the parameter domain and spans that the
    /// fractions refer to.
    /// </summary>
    private IBsplineGetIndexedBezier mBezierServer;

    ///<summary>
    /// Constructor for Bspline curve proxy.
    ///</summary>
    ///<param name="geometryClient">The IBsplineCurve object being adapted.</param>
    ///<param name="bezierServer"></param>
    public BsplineCurveProxy (IBsplineCurve geometryClient, IBsplineGetIndexedBezier bezierServer) : base (geometryClient)
        {
        // The server is stored exactly as given, with no check that it belongs to geometryClient.
        mBezierServer = bezierServer;
        }

    ///<summary>
    /// <see cref="IBoundedParametricCurve.PointAtFraction(Double)"/>
    ///</summary>
    ///<param name="fraction"></param>
    public DPoint3d PointAtFraction (double fraction) {return Curve.PointAtFraction (mBezierServer, fraction);} 
    ///<summary>
    /// <see cref="IBoundedParametricCurve.PointAtFraction(Double, out DVector3d)"/>
    ///</summary>
    ///<param name="fraction"></param>
    ///<param name="derivative"></param>
    public DPoint3d PointAtFraction (double fraction, out DVector3d derivative)
        {
        // Forwarded unchanged; the derivative comes from Curve.PointAtFraction through the same
        // server as the point.
        return Curve.PointAtFraction (mBezierServer, fraction, out derivative);
        } 
    ///<summary>
    /// <see cref="IBoundedParametricCurve.PointAtFraction(Double, out DVector3d, out DVector3d)"/>
    ///</summary>
    ///<param name="fraction"></param>
    ///<param name="derivative1"></param>
    ///<param name="derivative2"></param>
    public DPoint3d PointAtFraction (double fraction, out DVector3d derivative1, out DVector3d derivative2)
        {
        // Forwarded unchanged; both derivative outputs are filled by Curve.PointAtFraction.
        return Curve.PointAtFraction (mBezierServer, fraction, out derivative1, out derivative2);
        } 
    ///<summary>
    /// <see cref="IBoundedParametricCurve.Length"/>
    ///</summary>
    public double Length () {return Curve.Length (mBezierServer);} 
    ///<summary>
    /// <see cref="IBoundedParametricCurve.Length(double, double)"/>
    ///</summary>
    ///<param name="fraction0"></param>
    ///<param name="fraction1"></param>
    public double Length (double fraction0, double fraction1) { return Curve.Length (mBezierServer, fraction0, fraction1);} 
    ///<summary>
    /// <see cref="IBoundedParametricCurve.LengthXY"/>
    ///</summary>
    public double LengthXY () { return Curve.LengthXY (mBezierServer); }
    ///<summary>
    /// <see cref="IBoundedParametricCurve.LengthXY(double, double)"/>
    ///</summary>
    ///<param name="fraction0"></param>
    ///<param name="fraction1"></param>
    public double LengthXY (double fraction0, double fraction1) { return Curve.LengthXY (mBezierServer, fraction0, fraction1);} 
    ///<summary>
    /// <see cref="IBoundedParametricCurve.Stroke(IStrokeOptions, IStrokeCollector)"/>
    ///</summary>
    ///<param name="options"></param>
    ///<param name="collector"></param>
    public void Stroke (IStrokeOptions options, IStrokeCollector collector) 
        {
        // Stroking is delegated to Curve.Stroke, which receives the options and collector as
        // passed.
        Curve.Stroke (mBezierServer, options, collector);
        } 
    ///<summary>
    /// <see cref="IBoundedParametricCurve.DegreeOfContinuity"/>
    ///</summary>
    public int DegreeOfContinuity () { return Curve.DegreeOfContinuity (mBezierServer);}
    
    ///<summary>
    /// <see cref="IBoundedParametricCurve.AppendPlaneIntersectionIntervals(DPlane3d, IList{DSegment1d})"/>
    ///</summary>
    ///<param name="plane"></param>
    ///<param name="intervals"></param>
    public void AppendPlaneIntersectionIntervals (DPlane3d plane, IList<DSegment1d> intervals)
        {
        // The caller's list is passed straight through; any intervals found are added by
        // Curve.AppendPlaneIntersectionIntervals.
        Curve.AppendPlaneIntersectionIntervals (mBezierServer, plane, intervals);
        }
    ///<summary>
    /// <see cref="IBoundedParametricCurve.FractionAtSignedDistance(double, double, out double)"/>
    ///</summary>
    ///<param name="startFraction"></param>
    ///<param name="signedDistance"></param>
    ///<param name="resultFraction"></param>
    public bool FractionAtSignedDistance (double startFraction, double signedDistance, out double resultFraction)
        {
        // Delegates to Curve.FractionAtSignedDistance and returns its success flag and result
        // fraction unchanged.
        return Curve.FractionAtSignedDistance (mBezierServer, startFraction, signedDistance, out resultFraction);
        }
    ///<summary>
    /// <see cref="IBoundedParametricCurve.FractionAtSignedDistanceXY(double, double, out double)"/>
    ///</summary>
    ///<param name="startFraction"></param>
    ///<param name="signedDistance"></param>
    ///<param name="resultFraction"></param>
    public bool FractionAtSignedDistanceXY (double startFraction, double signedDistance, out double resultFraction)
        {
        // XY variant of the call above, also delegated unchanged to the Curve helpers with the
        // same server.
        return Curve.FractionAtSignedDistanceXY (mBezierServer, startFraction, signedDistance, out resultFraction);
        }
    ///<summary>
    /// <see cref="IBoundedParametricCurve.ClosestPoint(DPoint3d, out double, out DPoint3d)"/>
    ///</summary>
    ///<param name="spacePoint"></param>
    ///<param name="fraction"></param>
    ///<param name="xyz"></param>
    public void ClosestPoint (DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
        {
        // Both outputs come from Curve.ClosestPoint; this method adds no logic of its own.
        Curve.ClosestPoint (mBezierServer, spacePoint, out fraction, out xyz);
        }
    ///<summary>
    /// <see cref="IBoundedParametricCurve.ClosestPointXY(DPoint3d, out double, out DPoint3d)"/>
    ///</summary>
    ///<param name="spacePoint"></param>
    ///<param name="fraction"></param>
    ///<param name="xyz"></param>
    public void ClosestPointXY (DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
        {
        // XY variant of ClosestPoint, forwarded in the same way.
        Curve.ClosestPointXY (mBezierServer, spacePoint, out fraction, out xyz);
        }
    ///<summary>
    /// <see cref="IBoundedParametricCurve.IsPeriodic"/>
    ///</summary>
    public bool IsPeriodic ()
        {
        // The answer depends only on the server, not on any property read from the wrapped client.
        return Curve.IsPeriodic (mBezierServer);
        }
    ///<summary>
    /// <see cref="IBoundedParametricCurve.IsClosed"/>
    ///</summary>
    public bool IsClosed ()
        {
        // Like IsPeriodic, decided by Curve.IsClosed from the server alone.
        return Curve.IsClosed (mBezierServer);
        }
    } // BsplineCurveProxy

}
