/*
 * Dispatches a geometry object, seen only as IGeometry, to one of 41 abstract overloads chosen by
 * its runtime interface, passing the two caller values along and returning what that overload
 * returns. A subclass supplies every overload, and the non-abstract Handle(IGeometry, ...) is the
 * entry point that routes to them. The tests run in a fixed order and the first match wins, so an
 * object implementing several of these interfaces is handled only as the earliest one. Geometry
 * matching no test gets default(TResult).
 */
using System;

namespace Bentley.Geometry.Common
{
    /// <summary>
    /// Visitor over geometry that hands two caller values to each handler and returns a result:
    /// the copiers return the copy, the serializers a flag. Handle(IGeometry, ...) picks the
    /// handler by the same tests, in the same order, as AbstractHandler.Handle(IGeometry).
    /// </summary>
    /// <typeparam name="TResult">What each handler returns.</typeparam>
    /// <typeparam name="TArg">First value passed down (copy scale mode, serializer parameters).</typeparam>
    /// <typeparam name="TContext">Second value passed down (copy factory, member name).</typeparam>
    public abstract class AbstractHandler<TResult, TArg, TContext>
    {
        /// <summary>
        /// A null g, or one matching none of the interfaces, reaches no handler and gives
        /// default(TResult).
        /// </summary>
        public TResult Handle (IGeometry g, TArg arg, TContext context)
        {
            // Each cast makes the compiler bind the call to the matching abstract overload;
            // without it, the argument would stay IGeometry and the call would pick this method
            // again and recurse. The order is part of the behaviour: for an object that is both an
            // ISpiral and an ITransitionSpiral, the ISpiral test comes first, so only
            // Handle(ISpiral, ...) runs.
            if (g is IPointChain) return Handle (((IPointChain)g), arg, context);
            else if (g is ISharedGroupInstance) return Handle (((ISharedGroupInstance)g), arg, context);
            else if (g is ITransformedGeometry) return Handle (((ITransformedGeometry)g), arg, context);
            else if (g is ICoordinate) return Handle (((ICoordinate)g), arg, context);
            else if (g is ISingleLineText) return Handle (((ISingleLineText)g), arg, context);
            else if (g is IVector) return Handle (((IVector)g), arg, context);
            else if (g is ICurveReference) return Handle (((ICurveReference)g), arg, context);
            else if (g is ICurveChain) return Handle (((ICurveChain)g), arg, context);
            else if (g is IBsplineCurve) return Handle (((IBsplineCurve)g), arg, context);
            else if (g is ICircularArc) return Handle (((ICircularArc)g), arg, context);
            else if (g is ISpiral) return Handle (((ISpiral)g), arg, context);
            else if (g is ITransitionSpiral) return Handle (((ITransitionSpiral)g), arg, context);
            else if (g is IPrimitiveCurveReference) return Handle (((IPrimitiveCurveReference)g), arg, context);
            else if (g is IEllipticArc) return Handle (((IEllipticArc)g), arg, context);
            else if (g is ILineSegment) return Handle (((ILineSegment)g), arg, context);
            else if (g is ILineString) return Handle (((ILineString)g), arg, context);
            else if (g is IInterpolatingCurve) return Handle (((IInterpolatingCurve)g), arg, context);
            else if (g is IAdjacentSurfacePatches) return Handle (((IAdjacentSurfacePatches)g), arg, context);
            else if (g is IParametricSurfacePatch) return Handle (((IParametricSurfacePatch)g), arg, context);
            else if (g is IPolygon) return Handle (((IPolygon)g), arg, context);
            else if (g is ICircularDisk) return Handle (((ICircularDisk)g), arg, context);
            else if (g is IEllipticDisk) return Handle (((IEllipticDisk)g), arg, context);
            else if (g is ISurfaceBySweptCurve) return Handle (((ISurfaceBySweptCurve)g), arg, context);
            else if (g is ISurfacePatch) return Handle (((ISurfacePatch)g), arg, context);
            else if (g is IBsplineSurface) return Handle (((IBsplineSurface)g), arg, context);
            else if (g is IIndexedMesh) return Handle (((IIndexedMesh)g), arg, context);
            else if (g is IBlock) return Handle (((IBlock)g), arg, context);
            else if (g is ICircularCone) return Handle (((ICircularCone)g), arg, context);
            else if (g is ICircularCylinder) return Handle (((ICircularCylinder)g), arg, context);
            else if (g is ISolidBySweptSurface) return Handle (((ISolidBySweptSurface)g), arg, context);
            else if (g is ISkewedCone) return Handle (((ISkewedCone)g), arg, context);
            else if (g is ISphere) return Handle (((ISphere)g), arg, context);
            else if (g is ITorusPipe) return Handle (((ITorusPipe)g), arg, context);
            else if (g is IShelledSolid) return Handle (((IShelledSolid)g), arg, context);
            else if (g is ISharedGroupDef) return Handle (((ISharedGroupDef)g), arg, context);
            else if (g is IGroup) return Handle (((IGroup)g), arg, context);
            else if (g is ICurveGroup) return Handle (((ICurveGroup)g), arg, context);
            else if (g is IPointGroup) return Handle (((IPointGroup)g), arg, context);
            else if (g is ISurfaceGroup) return Handle (((ISurfaceGroup)g), arg, context);
            else if (g is ISolidGroup) return Handle (((ISolidGroup)g), arg, context);
            else if (g is IOperation) return Handle (((IOperation)g), arg, context);
            // Reached when g is null, since every is test is false for null, or when g implements
            // none of the 41 interfaces. For a bool result this is false, and for a reference type
            // it is null.
            return default(TResult);
        }

        /// <summary>
        /// One overload per test above, in the same order. A new geometry interface needs both a
        /// new abstract member here and a new test in Handle(IGeometry, ...), or it falls through
        /// to default(TResult).
        /// </summary>
        public abstract TResult Handle (IPointChain g, TArg arg, TContext context);
        public abstract TResult Handle (ISharedGroupInstance g, TArg arg, TContext context);
        /// <summary>
        /// Tested before any of the shape interfaces, so a transformed geometry that is also, say,
        /// an ICircularArc is handled here.
        /// </summary>
        public abstract TResult Handle (ITransformedGeometry g, TArg arg, TContext context);
        public abstract TResult Handle (ICoordinate g, TArg arg, TContext context);
        public abstract TResult Handle (ISingleLineText g, TArg arg, TContext context);
        public abstract TResult Handle (IVector g, TArg arg, TContext context);
        public abstract TResult Handle (ICurveReference g, TArg arg, TContext context);
        public abstract TResult Handle (ICurveChain g, TArg arg, TContext context);
        public abstract TResult Handle (IBsplineCurve g, TArg arg, TContext context);
        public abstract TResult Handle (ICircularArc g, TArg arg, TContext context);
        public abstract TResult Handle (ISpiral g, TArg arg, TContext context);
        /// <summary>
        /// Through Handle(IGeometry, ...), reached only when g is not an ISpiral, since that test
        /// comes first.
        /// </summary>
        public abstract TResult Handle (ITransitionSpiral g, TArg arg, TContext context);
        public abstract TResult Handle (IPrimitiveCurveReference g, TArg arg, TContext context);
        public abstract TResult Handle (IEllipticArc g, TArg arg, TContext context);
        public abstract TResult Handle (ILineSegment g, TArg arg, TContext context);
        public abstract TResult Handle (ILineString g, TArg arg, TContext context);
        public abstract TResult Handle (IInterpolatingCurve g, TArg arg, TContext context);
        public abstract TResult Handle (IAdjacentSurfacePatches g, TArg arg, TContext context);
        public abstract TResult Handle (IParametricSurfacePatch g, TArg arg, TContext context);
        public abstract TResult Handle (IPolygon g, TArg arg, TContext context);
        public abstract TResult Handle (ICircularDisk g, TArg arg, TContext context);
        public abstract TResult Handle (IEllipticDisk g, TArg arg, TContext context);
        public abstract TResult Handle (ISurfaceBySweptCurve g, TArg arg, TContext context);
        /// <summary>
        /// Through Handle(IGeometry, ...), reached only for patches that are neither
        /// IAdjacentSurfacePatches nor IParametricSurfacePatch, both of which are tested earlier.
        /// </summary>
        public abstract TResult Handle (ISurfacePatch g, TArg arg, TContext context);
        public abstract TResult Handle (IBsplineSurface g, TArg arg, TContext context);
        public abstract TResult Handle (IIndexedMesh g, TArg arg, TContext context);
        public abstract TResult Handle (IBlock g, TArg arg, TContext context);
        public abstract TResult Handle (ICircularCone g, TArg arg, TContext context);
        public abstract TResult Handle (ICircularCylinder g, TArg arg, TContext context);
        public abstract TResult Handle (ISolidBySweptSurface g, TArg arg, TContext context);
        public abstract TResult Handle (ISkewedCone g, TArg arg, TContext context);
        public abstract TResult Handle (ISphere g, TArg arg, TContext context);
        public abstract TResult Handle (ITorusPipe g, TArg arg, TContext context);
        public abstract TResult Handle (IShelledSolid g, TArg arg, TContext context);
        /// <summary>
        /// ISharedGroupDef is tested before IGroup, so a shared group definition that is also an
        /// IGroup comes here.
        /// </summary>
        public abstract TResult Handle (ISharedGroupDef g, TArg arg, TContext context);
        public abstract TResult Handle (IGroup g, TArg arg, TContext context);
        /// <summary>
        /// The curve, point, surface and solid group tests come after IGroup, so a typed group that
        /// also implements IGroup never reaches its own overload through Handle(IGeometry, ...).
        /// </summary>
        public abstract TResult Handle (ICurveGroup g, TArg arg, TContext context);
        public abstract TResult Handle (IPointGroup g, TArg arg, TContext context);
        public abstract TResult Handle (ISurfaceGroup g, TArg arg, TContext context);
        public abstract TResult Handle (ISolidGroup g, TArg arg, TContext context);
        /// <summary>
        /// Last test in the chain, so an IOperation that also matches any earlier interface is
        /// handled by that overload instead.
        /// </summary>
        public abstract TResult Handle (IOperation g, TArg arg, TContext context);
    }
}
