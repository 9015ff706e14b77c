/*
 * Double-dispatch base for visitors over the geometry interfaces. A subclass implements one Handle
 * overload per interface kind. A caller holding only an IGeometry goes through the one
 * non-abstract Handle, which tests the object against each interface in a fixed order and forwards
 * it, with its argument and name unchanged, to the first overload that matches. The base class
 * holds no fields, so any state a handler carries between calls belongs to its subclass.
 */
namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Handler base class for <see cref="IGeometry"/> whose handlers take an argument and a name
    /// and return a result: the copiers return the copy (argument: the value's ScaleMode, name: the
    /// factory), the serializers return true when written (argument: extended parameters, name: the
    /// member name in context).
    /// </summary>
    /// <typeparam name="TResult">Result of each handler.</typeparam>
    /// <typeparam name="TArg">Argument passed down to each handler.</typeparam>
    /// <typeparam name="TName">Second argument passed down to each handler.</typeparam>
    public abstract class AbstractHandler<TResult, TArg, TName>
        {
        /// <summary>
        /// Each abstract overload receives the geometry already typed as its interface. A caller
        /// whose variable has that static type binds here at compile time and skips the dispatch
        /// below. TArg and TName arrive exactly as the caller passed them, so a subclass that
        /// recurses into children must pass them on itself.
        /// </summary>
        public abstract TResult Handle (IPointChain g, TArg arg, TName name);
        public abstract TResult Handle (ISharedGroupInstance g, TArg arg, TName name);
        public abstract TResult Handle (ITransformedGeometry g, TArg arg, TName name);
        public abstract TResult Handle (ICoordinate g, TArg arg, TName name);
        public abstract TResult Handle (ISingleLineText g, TArg arg, TName name);
        public abstract TResult Handle (IVector g, TArg arg, TName name);
        public abstract TResult Handle (ICurveReference g, TArg arg, TName name);
        public abstract TResult Handle (ICurveChain g, TArg arg, TName name);
        public abstract TResult Handle (IBsplineCurve g, TArg arg, TName name);
        public abstract TResult Handle (ICircularArc g, TArg arg, TName name);
        public abstract TResult Handle (ISpiral g, TArg arg, TName name);
        public abstract TResult Handle (ITransitionSpiral g, TArg arg, TName name);
        public abstract TResult Handle (IPrimitiveCurveReference g, TArg arg, TName name);
        public abstract TResult Handle (IEllipticArc g, TArg arg, TName name);
        public abstract TResult Handle (ILineSegment g, TArg arg, TName name);
        public abstract TResult Handle (ILineString g, TArg arg, TName name);
        public abstract TResult Handle (IInterpolatingCurve g, TArg arg, TName name);
        public abstract TResult Handle (IAdjacentSurfacePatches g, TArg arg, TName name);
        public abstract TResult Handle (IParametricSurfacePatch g, TArg arg, TName name);
        public abstract TResult Handle (IPolygon g, TArg arg, TName name);
        public abstract TResult Handle (ICircularDisk g, TArg arg, TName name);
        public abstract TResult Handle (IEllipticDisk g, TArg arg, TName name);
        public abstract TResult Handle (ISurfaceBySweptCurve g, TArg arg, TName name);
        public abstract TResult Handle (ISurfaceByRuledSweep g, TArg arg, TName name);
        public abstract TResult Handle (ISurfacePatch g, TArg arg, TName name);
        public abstract TResult Handle (IBsplineSurface g, TArg arg, TName name);
        public abstract TResult Handle (IIndexedMesh g, TArg arg, TName name);
        public abstract TResult Handle (IDgnCurveVector g, TArg arg, TName name);
        public abstract TResult Handle (IBlock g, TArg arg, TName name);
        public abstract TResult Handle (ICircularCone g, TArg arg, TName name);
        public abstract TResult Handle (ICircularCylinder g, TArg arg, TName name);
        public abstract TResult Handle (ISolidBySweptSurface g, TArg arg, TName name);
        public abstract TResult Handle (ISolidByRuledSweep g, TArg arg, TName name);
        public abstract TResult Handle (ISkewedCone g, TArg arg, TName name);
        public abstract TResult Handle (ISphere g, TArg arg, TName name);
        public abstract TResult Handle (ITorusPipe g, TArg arg, TName name);
        public abstract TResult Handle (IShelledSolid g, TArg arg, TName name);
        public abstract TResult Handle (IDgnBox g, TArg arg, TName name);
        public abstract TResult Handle (IDgnSphere g, TArg arg, TName name);
        public abstract TResult Handle (IDgnCone g, TArg arg, TName name);
        public abstract TResult Handle (IDgnTorusPipe g, TArg arg, TName name);
        public abstract TResult Handle (IDgnExtrusion g, TArg arg, TName name);
        public abstract TResult Handle (IDgnRotationalSweep g, TArg arg, TName name);
        public abstract TResult Handle (IDgnRuledSweep g, TArg arg, TName name);
        /// <summary>
        /// The group kinds come near the end of the dispatch list. So an object that is both one of
        /// the primitive kinds and a group is handed to the primitive overload, not to the group
        /// overload.
        /// </summary>
        public abstract TResult Handle (ISharedGroupDef g, TArg arg, TName name);
        public abstract TResult Handle (IGroup g, TArg arg, TName name);
        public abstract TResult Handle (ICurveGroup g, TArg arg, TName name);
        public abstract TResult Handle (IPointGroup g, TArg arg, TName name);
        public abstract TResult Handle (ISurfaceGroup g, TArg arg, TName name);
        public abstract TResult Handle (ISolidGroup g, TArg arg, TName name);
        public abstract TResult Handle (IOperation g, TArg arg, TName name);
        /// <summary>
        /// Dispatch to the type-specific handler, in the same order as
        /// <see cref="AbstractHandler.Handle(IGeometry)"/>: the first matching interface wins.
        /// Null and geometry matching none of them give default(TResult).
        /// </summary>
        public TResult Handle (IGeometry g, TArg arg, TName name)
            {
            // The cast is what picks the overload: it gives the call a more specific static type,
            // so overload resolution binds to the abstract member for that interface rather than
            // back to this method. For an object implementing several of these interfaces, only
            // the position of the tests decides where it goes, not any inheritance between the
            // interfaces.
            if (g is IPointChain) return Handle ((IPointChain)g, arg, name);
            if (g is ISharedGroupInstance) return Handle ((ISharedGroupInstance)g, arg, name);
            // Shared group instances and transformed geometry are tested before every kind from
            // ICoordinate on. So an object exposing one of these wrappers together with a curve,
            // surface or solid interface is handled as the wrapper.
            if (g is ITransformedGeometry) return Handle ((ITransformedGeometry)g, arg, name);
            if (g is ICoordinate) return Handle ((ICoordinate)g, arg, name);
            if (g is ISingleLineText) return Handle ((ISingleLineText)g, arg, name);
            if (g is IVector) return Handle ((IVector)g, arg, name);
            if (g is ICurveReference) return Handle ((ICurveReference)g, arg, name);
            if (g is ICurveChain) return Handle ((ICurveChain)g, arg, name);
            if (g is IBsplineCurve) return Handle ((IBsplineCurve)g, arg, name);
            if (g is ICircularArc) return Handle ((ICircularArc)g, arg, name);
            if (g is ISpiral) return Handle ((ISpiral)g, arg, name);
            if (g is ITransitionSpiral) return Handle ((ITransitionSpiral)g, arg, name);
            // This test comes after ICurveReference. An object implementing both interfaces is
            // passed to the ICurveReference overload, and this overload never sees it.
            if (g is IPrimitiveCurveReference) return Handle ((IPrimitiveCurveReference)g, arg, name);
            if (g is IEllipticArc) return Handle ((IEllipticArc)g, arg, name);
            if (g is ILineSegment) return Handle ((ILineSegment)g, arg, name);
            if (g is ILineString) return Handle ((ILineString)g, arg, name);
            if (g is IInterpolatingCurve) return Handle ((IInterpolatingCurve)g, arg, name);
            if (g is IAdjacentSurfacePatches) return Handle ((IAdjacentSurfacePatches)g, arg, name);
            if (g is IParametricSurfacePatch) return Handle ((IParametricSurfacePatch)g, arg, name);
            if (g is IPolygon) return Handle ((IPolygon)g, arg, name);
            if (g is ICircularDisk) return Handle ((ICircularDisk)g, arg, name);
            if (g is IEllipticDisk) return Handle ((IEllipticDisk)g, arg, name);
            if (g is ISurfaceBySweptCurve) return Handle ((ISurfaceBySweptCurve)g, arg, name);
            if (g is ISurfaceByRuledSweep) return Handle ((ISurfaceByRuledSweep)g, arg, name);
            if (g is ISurfacePatch) return Handle ((ISurfacePatch)g, arg, name);
            if (g is IBsplineSurface) return Handle ((IBsplineSurface)g, arg, name);
            if (g is IIndexedMesh) return Handle ((IIndexedMesh)g, arg, name);
            if (g is IDgnCurveVector) return Handle ((IDgnCurveVector)g, arg, name);
            if (g is IBlock) return Handle ((IBlock)g, arg, name);
            if (g is ICircularCone) return Handle ((ICircularCone)g, arg, name);
            if (g is ICircularCylinder) return Handle ((ICircularCylinder)g, arg, name);
            if (g is ISolidBySweptSurface) return Handle ((ISolidBySweptSurface)g, arg, name);
            if (g is ISolidByRuledSweep) return Handle ((ISolidByRuledSweep)g, arg, name);
            if (g is ISkewedCone) return Handle ((ISkewedCone)g, arg, name);
            if (g is ISphere) return Handle ((ISphere)g, arg, name);
            if (g is ITorusPipe) return Handle ((ITorusPipe)g, arg, name);
            if (g is IShelledSolid) return Handle ((IShelledSolid)g, arg, name);
            // The Dgn solid kinds follow the generic solids. So an object that is, for example,
            // both ISphere and IDgnSphere goes to the ISphere overload, and one that is both
            // IBlock and IDgnBox goes to IBlock.
            if (g is IDgnBox) return Handle ((IDgnBox)g, arg, name);
            if (g is IDgnSphere) return Handle ((IDgnSphere)g, arg, name);
            if (g is IDgnCone) return Handle ((IDgnCone)g, arg, name);
            if (g is IDgnTorusPipe) return Handle ((IDgnTorusPipe)g, arg, name);
            if (g is IDgnExtrusion) return Handle ((IDgnExtrusion)g, arg, name);
            if (g is IDgnRotationalSweep) return Handle ((IDgnRotationalSweep)g, arg, name);
            if (g is IDgnRuledSweep) return Handle ((IDgnRuledSweep)g, arg, name);
            // ISharedGroupDef is tested ahead of IGroup, so a shared group definition that is also
            // a plain group takes its own overload.
            if (g is ISharedGroupDef) return Handle ((ISharedGroupDef)g, arg, name);
            if (g is IGroup) return Handle ((IGroup)g, arg, name);
            if (g is ICurveGroup) return Handle ((ICurveGroup)g, arg, name);
            if (g is IPointGroup) return Handle ((IPointGroup)g, arg, name);
            if (g is ISurfaceGroup) return Handle ((ISurfaceGroup)g, arg, name);
            if (g is ISolidGroup) return Handle ((ISolidGroup)g, arg, name);
            // IOperation is tested last, so it only receives objects that match none of the other
            // interfaces.
            if (g is IOperation) return Handle ((IOperation)g, arg, name);
            // For a bool result, as the serializers use, an unmatched or null geometry therefore
            // reads as not written. For a reference result, such as a copier's, it is null,
            // meaning no copy.
            return default (TResult);
            }
        }
    }
