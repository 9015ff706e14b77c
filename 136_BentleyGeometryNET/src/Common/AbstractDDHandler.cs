/*
 * Defines the visitor side of a double-dispatch scheme over geometry: an abstract handler with one
 * void DDHandle overload for the general IGeometry interface and one for each specific geometry
 * interface. Every overload returns void, so a handler that must produce a result keeps it in its
 * own state, and the caller reads it after the dispatch. C# picks among these overloads at compile
 * time from the argument's static type, so a caller holding only an IGeometry reference lands in
 * the IGeometry overload. As NullDDHandler shows, that overload can hand the object back through
 * its DispatchToDDHandler to reach a typed overload.
 */
namespace Bentley.GeometryNET.Common
{
    /// <summary>
    ///  An object which is to be the recipient returned values from indirect
    ///  virtual function calls (enabled by the object's "DispatchToDDHandler" 
    ///  method) always derives from this class.
    /// </summary>
    public abstract class AbstractDDHandler
    {
        /// <summary>
        ///  Receive a virtual callback from an object which implements the 
        ///  "DispatchToDDHandler" method  If the callback is unexpected, take
        ///  no action instead of throwing an exception.
        /// </summary>
        public abstract void DDHandle(IGeometry g);
        /// <summary>
        /// Typed overloads, one per geometry interface, are each abstract. Adding an interface to
        /// this list forces every subclass, NullDDHandler included, to add a matching override
        /// before it compiles.
        /// </summary>
        public abstract void DDHandle(ILineSegment g);
        public abstract void DDHandle(ICircularArc g);
        public abstract void DDHandle(IDgnBox g);
        public abstract void DDHandle(IDgnSphere g);
        public abstract void DDHandle(IDgnCone g);
        public abstract void DDHandle(IDgnTorusPipe g);
        public abstract void DDHandle(IBlock g);
        public abstract void DDHandle(ICircularCone g);
        public abstract void DDHandle(ICircularCylinder g);
        public abstract void DDHandle(ICircularDisk g);
        public abstract void DDHandle(ICoordinate g);
        public abstract void DDHandle(IEllipticArc g);
        public abstract void DDHandle(IEllipticDisk g);
        public abstract void DDHandle(ISingleLineText g);
        public abstract void DDHandle(ISkewedCone g);
        public abstract void DDHandle(ISphere g);
        public abstract void DDHandle(ITorusPipe g);
        public abstract void DDHandle(IVector g);
        public abstract void DDHandle(IIndexedMesh g);
        public abstract void DDHandle(IAdjacentSurfacePatches g);
        public abstract void DDHandle(IBsplineCurve g);
        public abstract void DDHandle(IBsplineSurface g);
        public abstract void DDHandle(ICurveChain g);
        public abstract void DDHandle(ICurveGroup g);
        public abstract void DDHandle(ICurveReference g);
        public abstract void DDHandle(IGroup g);
        public abstract void DDHandle(IInterpolatingCurve g);
        public abstract void DDHandle(ILineString g);
        public abstract void DDHandle(IOperation g);
        public abstract void DDHandle(IParametricSurfacePatch g);
        public abstract void DDHandle(IPointChain g);
        public abstract void DDHandle(IPointGroup g);
        public abstract void DDHandle(IPolygon g);
        public abstract void DDHandle(IPrimitiveCurveReference g);
        public abstract void DDHandle(ISharedGroupDef g);
        public abstract void DDHandle(ISharedGroupInstance g);
        public abstract void DDHandle(IShelledSolid g);
        public abstract void DDHandle(ISolidBySweptSurface g);
        public abstract void DDHandle(ISolidByRuledSweep g);
        public abstract void DDHandle(ISurfaceByRuledSweep g);
        public abstract void DDHandle(ISolidGroup g);
        public abstract void DDHandle(ISpiral g);
        public abstract void DDHandle(ISurfaceBySweptCurve g);
        public abstract void DDHandle(ISurfaceGroup g);
        public abstract void DDHandle(ISurfacePatch g);
        public abstract void DDHandle(ITransformedGeometry g);
        public abstract void DDHandle(IDgnExtrusion g);
        public abstract void DDHandle(IDgnRotationalSweep g);
        public abstract void DDHandle(IDgnRuledSweep g);
        public abstract void DDHandle(ITransitionSpiral g);
        /// <summary>
        /// If an argument's static type implements two of the listed interfaces and neither derives
        /// from the other, the call is ambiguous and does not compile. Callers must therefore pass
        /// a reference typed as a single interface.
        /// </summary>
        public abstract void DDHandle(IDgnCurveVector g);
    } //End of class AbstractDDHandler
} //End of namespace Bentley.GeometryNET.Common
