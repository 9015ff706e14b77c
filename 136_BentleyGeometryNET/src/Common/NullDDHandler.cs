/*
 * Supplies a handler that accepts every geometry type and does nothing with it, so dispatching
 * through it only exercises the routing. Its IGeometry overload passes the object back to the
 * object's own DispatchToDDHandler, which is expected to call one of the typed overloads here.
 * Those overloads all have empty bodies, so the round trip changes no state and yields no result.
 * The only observable effect is whether the call completes.
 */
namespace Bentley.GeometryNET.Common
{
    /// <summary>
    ///  A concrete implementation of the AbstractDDHandler, useful for checking
    ///  whether "DispatchToDDHandler" methods have been correctly implemented.
    /// </summary>
    public class NullDDHandler : AbstractDDHandler
    {
        /// <summary>
        /// Entry point for a reference typed only as IGeometry. A null argument throws a
        /// NullReferenceException here, because the call is made on g without a check.
        /// </summary>
        public override void DDHandle(IGeometry g)
        {
            // If an object's DispatchToDDHandler passes itself back still typed as IGeometry, the
            // call lands in this overload again and recurses without end. Implementations must
            // present themselves as their specific interface first.
            g.DispatchToDDHandler(this);
        }
        /// <summary>
        /// Typed overloads ignore their argument, null included, and return at once. A subclass can
        /// override only the ones it needs and inherit silent handling for the rest.
        /// </summary>
        public override void DDHandle(ILineSegment g) {}
        public override void DDHandle(ICircularArc g) {}
        public override void DDHandle(IDgnBox g) {}
        public override void DDHandle(IDgnSphere g) {}
        public override void DDHandle(IDgnCone g) {}
        public override void DDHandle(IDgnTorusPipe g) {}
        public override void DDHandle(IBlock g) {}
        public override void DDHandle(ICircularCone g) {}
        public override void DDHandle(ICircularCylinder g) {}
        public override void DDHandle(ICircularDisk g) {}
        public override void DDHandle(ICoordinate g) {}
        public override void DDHandle(IEllipticArc g) {}
        public override void DDHandle(IEllipticDisk g) {}
        public override void DDHandle(ISingleLineText g) {}
        public override void DDHandle(ISkewedCone g) {}
        public override void DDHandle(ISphere g) {}
        public override void DDHandle(ITorusPipe g) {}
        public override void DDHandle(IVector g) {}
        public override void DDHandle(IIndexedMesh g) {}
        public override void DDHandle(IAdjacentSurfacePatches g) {}
        public override void DDHandle(IBsplineCurve g) {}
        public override void DDHandle(IBsplineSurface g) {}
        public override void DDHandle(ICurveChain g) {}
        public override void DDHandle(ICurveGroup g) {}
        public override void DDHandle(ICurveReference g) {}
        public override void DDHandle(IGroup g) {}
        public override void DDHandle(IInterpolatingCurve g) {}
        public override void DDHandle(ILineString g) {}
        public override void DDHandle(IOperation g) {}
        public override void DDHandle(IParametricSurfacePatch g) {}
        public override void DDHandle(IPointChain g) {}
        public override void DDHandle(IPointGroup g) {}
        public override void DDHandle(IPolygon g) {}
        public override void DDHandle(IPrimitiveCurveReference g) {}
        public override void DDHandle(ISharedGroupDef g) {}
        public override void DDHandle(ISharedGroupInstance g) {}
        public override void DDHandle(IShelledSolid g) {}
        public override void DDHandle(ISolidBySweptSurface g)  {}
        public override void DDHandle(ISolidByRuledSweep g)  {}
        public override void DDHandle(ISurfaceByRuledSweep g) {}
        public override void DDHandle(ISolidGroup g) {}
        public override void DDHandle(ISpiral g) {}
        public override void DDHandle(ISurfaceBySweptCurve g) {}
        public override void DDHandle(ISurfaceGroup g) {}
        public override void DDHandle(ISurfacePatch g) {}
        public override void DDHandle(ITransformedGeometry g) {}
        public override void DDHandle(IDgnExtrusion g) {}
        public override void DDHandle(IDgnRotationalSweep g) {}
        public override void DDHandle(IDgnRuledSweep g)	{}
        public override void DDHandle(ITransitionSpiral g) {}
        /// <summary>
        /// Each overload declared abstract in AbstractDDHandler needs an override here, or this
        /// class stops compiling as a concrete type.
        /// </summary>
        public override void DDHandle(IDgnCurveVector g) { }
    } //End of class NullDDHandler
} //End of namespace Bentley.GeometryNET.Common
