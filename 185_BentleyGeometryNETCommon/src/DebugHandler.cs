/*
 * Debug handler that tallies each geometry object it receives. While OutputTypeName is true, it
 * also prints one console line per object: the prefix "DebugHandler " followed by the object's
 * ToString result. Every Handle override does the same two steps: increment the counter, then
 * print if enabled. No override looks inside its argument, so groups, chains and transformed
 * geometry count as one call each. The counter and depth have public setters, so a caller can
 * reset them between runs.
 */
namespace Bentley.GeometryNET.Common
{
    using System;

    /// <summary>
    /// Class DebugHandler is a handler that counts calls and, when enabled,
    /// emits the dispatched object to standard console out.
    /// </summary>
    public class DebugHandler : AbstractHandler
        {
        /// <summary>
        /// Starts true, so a new handler prints unless the caller turns output off.
        /// </summary>
        private bool mOutputTypeName = true;
        /// <summary>
        /// Defaults to 10 and is exposed through MaxDepth.
        /// </summary>
        private int mMaxDepth = 10;
        /// <summary>
        /// Starts at 0 and rises by one per Handle call whether or not anything is printed. In the
        /// default unchecked context it wraps to negative past int.MaxValue.
        /// </summary>
        private int mCallCount;
        /// <summary>
        /// Starts at 0 and changes only through the CallDepth setter in this class.
        /// </summary>
        private int mDepth;

        /// <summary>
        /// Global conrtol of console output.
        /// </summary>
        public bool OutputTypeName { get => mOutputTypeName; set => mOutputTypeName = value; }
        /// <summary>
        /// Global limit to recursion depth.
        /// </summary>
        public int MaxDepth { get => mMaxDepth; set => mMaxDepth = value; }

        /// <summary>
        /// Number of calls to Handler method calls.
        /// </summary>
        public int CallCount { get => mCallCount; set => mCallCount = value; }
        /// <summary>
        /// Recursion level count.
        /// </summary>
        public int CallDepth { get => mDepth; set => mDepth = value; }
        // dummy handler -- debug to console
        public override void Handle(IPointChain g)
            {
            // The count comes first, so CallCount includes calls made while output is off.
            mCallCount++;
            // The printed text comes from ToString, and a type without its own override prints its
            // full type name. A null g throws here, after the count has already risen.
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// A shared group instance counts as one call, and the group it names is not looked up.
        /// </summary>
        public override void Handle(ISharedGroupInstance g)
            {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }

        /// <summary>
        /// The geometry wrapped by a transformed geometry is not dispatched, so only the wrapper is
        /// counted.
        /// </summary>
        public override void Handle(ITransformedGeometry g)
            {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }

        /// <summary>
        /// Coordinates, like every other type below, cost exactly one increment per call.
        /// </summary>
        public override void Handle(ICoordinate g)
            {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }

        /// <summary>
        /// Text objects are printed through ToString only, and GetSingleLineText is not called.
        /// </summary>
        public override void Handle(ISingleLineText g)
            {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }

        /// <summary>
        /// Vectors get the same count and optional print as above.
        /// </summary>
        public override void Handle(IVector g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }

        /// <summary>
        /// The parent curve of a curve reference is not visited, so one call adds one count.
        /// </summary>
        public override void Handle(ICurveReference g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// A chain of N curves still adds 1 here, not N+1, because its curves are not enumerated.
        /// </summary>
        public override void Handle(ICurveChain g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }

        /// <summary>
        /// No member of the B-spline curve is read; only ToString is called, and only when output
        /// is on.
        /// </summary>
        public override void Handle(IBsplineCurve g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// Circular arcs follow the same count-then-print sequence.
        /// </summary>
        public override void Handle(ICircularArc g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        public override void Handle(ISpiral g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// Transition spirals get their own overload, but the behavior matches the spiral one.
        /// </summary>
        public override void Handle(ITransitionSpiral g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// The referenced primitive curve is not followed; only the reference object is counted.
        /// </summary>
        public override void Handle(IPrimitiveCurveReference g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        public override void Handle(IEllipticArc g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        public override void Handle(ILineSegment g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// A line string counts once, however many vertices it holds.
        /// </summary>
        public override void Handle(ILineString g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// Interpolating curves count once, and nothing beyond ToString is read.
        /// </summary>
        public override void Handle(IInterpolatingCurve g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// A set of adjacent patches counts as one call, and the individual patches are not
        /// dispatched.
        /// </summary>
        public override void Handle(IAdjacentSurfacePatches g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        public override void Handle(IParametricSurfacePatch g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// Polygons count once each, regardless of vertex count.
        /// </summary>
        public override void Handle(IPolygon g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        public override void Handle(ICircularDisk g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        public override void Handle(IEllipticDisk g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// Nothing inside the swept surface is visited; only the surface object is counted.
        /// </summary>
        public override void Handle(ISurfaceBySweptCurve g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// Ruled-sweep surfaces count once per call, and nothing inside them is dispatched.
        /// </summary>
        public override void Handle(ISurfaceByRuledSweep g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// Surface patches are counted, then printed when OutputTypeName is true.
        /// </summary>
        public override void Handle(ISurfacePatch g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// B-spline surfaces count once, and no surface data is read.
        /// </summary>
        public override void Handle(IBsplineSurface g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// An indexed mesh counts once, however many faces it has.
        /// </summary>
        public override void Handle(IIndexedMesh g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// IDgnCurveVector adds one increment and an optional line; its contents are not
        /// enumerated.
        /// </summary>
        public override void Handle(IDgnCurveVector g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        public override void Handle(IBlock g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        public override void Handle(ICircularCone g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        public override void Handle(ICircularCylinder g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// Swept-surface solids count once, and nothing inside is dispatched.
        /// </summary>
        public override void Handle(ISolidBySweptSurface g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// Ruled-sweep solids count once and print when enabled.
        /// </summary>
        public override void Handle(ISolidByRuledSweep g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        public override void Handle(ISkewedCone g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        public override void Handle(ISphere g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        public override void Handle(ITorusPipe g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// Shelled solids count once, and nothing inside is dispatched.
        /// </summary>
        public override void Handle(IShelledSolid g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// The Dgn-prefixed solids below follow the same pattern as the generic solids above, each
        /// overload counting once.
        /// </summary>
        public override void Handle(IDgnBox g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        public override void Handle(IDgnSphere g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        public override void Handle(IDgnCone g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        public override void Handle(IDgnTorusPipe g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// IDgnExtrusion counts once, and nothing inside is dispatched.
        /// </summary>
        public override void Handle(IDgnExtrusion g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        public override void Handle(IDgnRotationalSweep g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        public override void Handle(IDgnRuledSweep g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }

        /// <summary>
        /// A shared group definition counts once, and its contents are not walked.
        /// </summary>
        public override void Handle(ISharedGroupDef g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// Group contents are not dispatched, so a group holding five items adds 1 to CallCount,
        /// not 6.
        /// </summary>
        public override void Handle(IGroup g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// Curve groups get the same single count, with no descent into the group.
        /// </summary>
        public override void Handle(ICurveGroup g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// Point groups add one increment, and the points inside are not visited.
        /// </summary>
        public override void Handle(IPointGroup g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }

        /// <summary>
        /// Surface groups count once, with no descent.
        /// </summary>
        public override void Handle(ISurfaceGroup g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// Solid groups count once, with no descent.
        /// </summary>
        public override void Handle(ISolidGroup g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        /// <summary>
        /// Operations are counted like geometry, and nothing they hold is dispatched.
        /// </summary>
        public override void Handle(IOperation g) {
            mCallCount++;
            if (mOutputTypeName)
                Console.WriteLine("DebugHandler " + g.ToString());
            }
        }
    }
