/*
 * Visits geometry by sending a general IGeometry to one handler method for its specific type.
 * AbstractHandler.Handle(IGeometry) tests the object against a fixed list of geometry interfaces
 * and calls the abstract overload for the first one it implements; derived classes supply those
 * overloads. NullHandler implements every overload as an empty method. DebugHandler implements
 * each one the same way: it counts the call in CallCount and, when OutputTypeName is true, writes
 * a line to the console. Each handler instance keeps its own state, so a DebugHandler's count
 * grows across calls until it is reset through its property.
 */
using System;
using Bentley.Geometry;

namespace Bentley.Geometry.Common
{
	/// <summary>	
	/// The AbstractHandler provides an abstract prototype for a visitor that handles geometry.
	/// Derived classes are expected to provide specific definitions for these methods according
	/// to their needs. 	
	/// </summary>	
	/// <seealso cref="IGeometry"/>	
	/// <seealso cref="IGeometry.Accept"/>				
	/// <see cref="Bentley.Geometry.Common.NullHandler"/>
	/// <see cref="Bentley.Geometry.Common.DebugHandler"/>	
    public abstract class AbstractHandler {

        /// <summary>
        /// Tests g against each interface in turn with the as operator and calls only the overload
        /// for the first match, so at most one abstract Handle runs per call. A null g fails every
        /// test, so nothing is called. An object that implements none of the listed interfaces is
        /// also dropped without an exception. Each argument has the interface's static type, so the
        /// compiler binds the call to that exact overload rather than back to this method, and the
        /// dispatch cannot recurse.
        /// </summary>
        public void Handle(IGeometry g) {
            // Each local holds the cast result for one branch. A new geometry interface needs a
            // local here, a test below and an abstract overload. The compiler forces derived
            // classes to implement the overload, but nothing checks that the matching test was
            // added here.
            IPointChain point; ISharedGroupInstance groupInstance; ITransformedGeometry transformedGeometry; ICoordinate coordinate;
            ISingleLineText singleLineText; IVector vector; ICurveReference curveReference; ICurveChain curveChain; IBsplineCurve bSpline; ICircularArc circularArc;
            ISpiral spiral; ITransitionSpiral transitionSpiral;
            IPrimitiveCurveReference primitiveCurveReference; IEllipticArc ellipticArc; ILineSegment lineSegment; ILineString lineString; IInterpolatingCurve interpolatingCurve;
            IAdjacentSurfacePatches adjacentSurfacePatches; IParametricSurfacePatch surfacePatch; IPolygon polygon; ICircularDisk circularDisk;
            IEllipticDisk ellipticDisk; ISurfaceBySweptCurve surfaceBySweptCurve; ISurfacePatch surfaceSurfacePatch; IBsplineSurface bsplineSurface;
            IIndexedMesh polyfaceMesh; IBlock block; ICircularCone circularCone; ICircularCylinder circularCylinder; ISolidBySweptSurface solidBySweptSurface;
            ISkewedCone skewedCone; ISphere sphere; ITorusPipe torusPipe; IShelledSolid solidObject; ISharedGroupDef sharedGroupDef; IGroup group;
            ICurveGroup curveGroup; IPointGroup pointGroup; ISurfaceGroup surfaceGroup; ISolidGroup solidGroup; IOperation operation;

            // The alias changes nothing, because calls through p are still virtual and the derived
            // class's overrides run.
            AbstractHandler p = this;
            // Order decides the result when an object implements more than one of these
            // interfaces, since only the earliest matching branch runs. If one interface derives
            // from another, the derived one must be tested first, or its overload is never reached
            // through this method. For example, an object that is both an ICurveChain and an
            // IGroup is handled only as an ICurveChain, because that test comes first.
            if (null != (point = g as IPointChain)) p.Handle(point);
            else if (null != (groupInstance = g as ISharedGroupInstance)) p.Handle(groupInstance);
            else if (null != (transformedGeometry = g as ITransformedGeometry)) p.Handle(transformedGeometry);
            else if (null != (coordinate = g as ICoordinate)) p.Handle(coordinate);
            else if (null != (singleLineText = g as ISingleLineText)) p.Handle(singleLineText);
            else if (null != (vector = g as IVector)) p.Handle(vector);
            else if (null != (curveReference = g as ICurveReference)) p.Handle(curveReference);
            else if (null != (curveChain = g as ICurveChain)) p.Handle(curveChain);
            else if (null != (bSpline = g as IBsplineCurve)) p.Handle(bSpline);
            else if (null != (circularArc = g as ICircularArc)) p.Handle(circularArc);
            else if (null != (spiral = g as ISpiral)) p.Handle(spiral);
            else if (null != (transitionSpiral = g as ITransitionSpiral)) p.Handle(transitionSpiral);
            else if (null != (primitiveCurveReference = g as IPrimitiveCurveReference)) p.Handle(primitiveCurveReference);
            else if (null != (ellipticArc = g as IEllipticArc)) p.Handle(ellipticArc);
            else if (null != (lineSegment = g as ILineSegment)) p.Handle(lineSegment);
            else if (null != (lineString = g as ILineString)) p.Handle(lineString);
            else if (null != (interpolatingCurve = g as IInterpolatingCurve)) p.Handle(interpolatingCurve);
            else if (null != (adjacentSurfacePatches = g as IAdjacentSurfacePatches)) p.Handle(adjacentSurfacePatches);
            else if (null != (surfacePatch = g as IParametricSurfacePatch)) p.Handle(surfacePatch);
            else if (null != (polygon = g as IPolygon)) p.Handle(polygon);
            else if (null != (circularDisk = g as ICircularDisk)) p.Handle(circularDisk);
            else if (null != (ellipticDisk = g as IEllipticDisk)) p.Handle(ellipticDisk);
            else if (null != (surfaceBySweptCurve = g as ISurfaceBySweptCurve)) p.Handle(surfaceBySweptCurve);
            else if (null != (surfaceSurfacePatch = g as ISurfacePatch)) p.Handle(surfaceSurfacePatch);
            else if (null != (bsplineSurface = g as IBsplineSurface)) p.Handle(bsplineSurface);
            else if (null != (polyfaceMesh = g as IIndexedMesh)) p.Handle(polyfaceMesh);
            else if (null != (block = g as IBlock)) p.Handle(block);
            else if (null != (circularCone = g as ICircularCone)) p.Handle(circularCone);
            else if (null != (circularCylinder = g as ICircularCylinder)) p.Handle(circularCylinder);
            else if (null != (solidBySweptSurface = g as ISolidBySweptSurface)) p.Handle(solidBySweptSurface);
            else if (null != (skewedCone = g as ISkewedCone)) p.Handle(skewedCone);
            else if (null != (sphere = g as ISphere)) p.Handle(sphere);
            else if (null != (torusPipe = g as ITorusPipe)) p.Handle(torusPipe);
            else if (null != (solidObject = g as IShelledSolid)) p.Handle(solidObject);
            else if (null != (sharedGroupDef = g as ISharedGroupDef)) p.Handle(sharedGroupDef);
            else if (null != (group = g as IGroup)) p.Handle(group);
            else if (null != (curveGroup = g as ICurveGroup)) p.Handle(curveGroup);
            else if (null != (pointGroup = g as IPointGroup)) p.Handle(pointGroup);
            else if (null != (surfaceGroup = g as ISurfaceGroup)) p.Handle(surfaceGroup);
            else if (null != (solidGroup = g as ISolidGroup)) p.Handle(solidGroup);
            else if (null != (operation = g as IOperation)) p.Handle(operation);
        }

        /// <summary>
        /// Each overload receives geometry already cast to one interface. A derived handler must
        /// implement all of them to be concrete. Callers can also invoke any overload directly with
        /// a statically typed argument, which skips the type tests in Handle(IGeometry).
        /// </summary>
        public abstract void Handle(IPointChain g);
        public abstract void Handle(ISharedGroupInstance g);
        public abstract void Handle(ITransformedGeometry g);
        public abstract void Handle(ICoordinate g);
        public abstract void Handle(ISingleLineText g);
        public abstract void Handle(ICurveReference g);
        public abstract void Handle(ICurveChain g);
        public abstract void Handle(IBsplineCurve g);
        public abstract void Handle(ICircularArc g);
        public abstract void Handle(ISpiral g);
        public abstract void Handle(ITransitionSpiral g);
        public abstract void Handle(IPrimitiveCurveReference g);
        public abstract void Handle(IEllipticArc g);
        public abstract void Handle(ILineSegment g);
        public abstract void Handle(ILineString g);
        public abstract void Handle(IInterpolatingCurve g);
        public abstract void Handle(IAdjacentSurfacePatches g);

        public abstract void Handle(IParametricSurfacePatch g);
        public abstract void Handle(IPolygon g);
        public abstract void Handle(ICircularDisk g);
        public abstract void Handle(IEllipticDisk g);
        public abstract void Handle(ISurfaceBySweptCurve g);
        public abstract void Handle(ISurfacePatch g);
        public abstract void Handle(IBsplineSurface g);
        public abstract void Handle(IIndexedMesh g);
        public abstract void Handle(IBlock g);
        public abstract void Handle(ICircularCone g);
        public abstract void Handle(ICircularCylinder g);
        public abstract void Handle(ISolidBySweptSurface g);
        public abstract void Handle(ISkewedCone g);
        public abstract void Handle(ISphere g);
        public abstract void Handle(ITorusPipe g);
        public abstract void Handle(IShelledSolid g);
        public abstract void Handle(ISharedGroupDef g);
        public abstract void Handle(IGroup g);
        public abstract void Handle(ICurveGroup g);
        public abstract void Handle(IPointGroup g);
        public abstract void Handle(ISurfaceGroup g);
        public abstract void Handle(ISolidGroup g);
        public abstract void Handle(IOperation g);
        /// <summary>
        /// IVector is declared last here but tested sixth in the dispatch chain; declaration order
        /// has no effect on which overload is chosen.
        /// </summary>
        public abstract void Handle(IVector g);
    }//AbstractHandler

	/// <summary>
	/// The NullHandler provides a non-operating handler for geometry.
	/// </summary>
	/// <seealso cref="AbstractHandler"/>	
	/// <seealso cref="IGeometry"/>	
	/// <seealso cref="IGeometry.Accept"/>		
	/// <see cref="Bentley.Geometry.Common.DebugHandler"/>	
	public class NullHandler: AbstractHandler
	{			
        /// <summary>
        /// Every overload is empty, so dispatching through this class does nothing and changes no
        /// state. A class can derive from it and override only the geometry types it needs, because
        /// these overrides remain virtual, instead of implementing every abstract method itself.
        /// </summary>
        public override void Handle(IPointChain g) { }
        public override void  Handle(ISharedGroupInstance g) {}
        public override void Handle(ITransformedGeometry g) { }
        public override void Handle(ICoordinate g) { }
        public override void  Handle(ISingleLineText g) {}
        public override void Handle(ICurveReference g) { }
        public override void Handle(ICurveChain g) { }
        public override void Handle(IBsplineCurve g) { }
        public override void Handle(ICircularArc g) { }
        public override void Handle(ISpiral g) { }
        public override void Handle(ITransitionSpiral g) { }        
        public override void Handle(IPrimitiveCurveReference g) { }
        public override void Handle(IEllipticArc g) { }
        public override void Handle(ILineSegment g) { }        
        public override void Handle(ILineString g) { }
        public override void Handle(IInterpolatingCurve g) { }
        public override void Handle(IAdjacentSurfacePatches g) { }
        public override void Handle(IParametricSurfacePatch g) { }
        public override void Handle(IPolygon g) { }
        public override void Handle(ICircularDisk g) { }
        public override void Handle(IEllipticDisk g) { }
        public override void Handle(ISurfaceBySweptCurve g) { }
        public override void Handle(ISurfacePatch g) { }
        public override void Handle(IBsplineSurface g) { }
        public override void Handle(IIndexedMesh g) { }
        public override void Handle(IBlock g) { }
        public override void Handle(ICircularCone g) { }
        public override void Handle(ICircularCylinder g) { }
        public override void Handle(ISolidBySweptSurface g) { }
        public override void Handle(ISkewedCone g) { }
        public override void Handle(ISphere g) { }
        public override void Handle(ITorusPipe g) { }
        public override void Handle(IShelledSolid g) { }
        public override void  Handle( ISharedGroupDef g) {}
        public override void Handle(IGroup g) { }
        public override void Handle(ICurveGroup g) { }
        public override void Handle(IPointGroup g) { }
        public override void Handle(ISurfaceGroup g) { }
        public override void Handle(ISolidGroup g) { }        
        public override void Handle(IOperation g) { }
        public override void Handle(IVector g) { }        
	}//NullHandler


	/// <summary>
	/// The DebugHandler prints the visited geometry to Console output and
	/// counts the number of calls.
	/// </summary>
	/// <seealso cref="AbstractHandler"/>
	/// <seealso cref="IGeometry"/>	
	/// <seealso cref="IGeometry.Accept"/>			
	/// <see cref="Bentley.Geometry.Common.NullHandler"/>
	public class DebugHandler:AbstractHandler
	{		
		/// <summary>
		/// Controls whether or not to output the type names. 
		/// </summary>
		public bool OutputTypeName{get{return mOutputTypeName;}set{mOutputTypeName = value;}}		
		/// <summary>
		/// Defaults to true, so a new DebugHandler writes a line for every handled object until
		/// this is set to false; the call count is kept either way.
		/// </summary>
		bool mOutputTypeName=true;

		/// <summary>
		/// Maximum depth to search through complex or shared groups
		/// </summary>
		public int MaxDepth{get{return mMaxDepth;}set{mMaxDepth = value;}}		
		int mMaxDepth=10;

		
		/// <summary>
		/// Number of Handle calls received.
		/// </summary>
		public int CallCount{get{return mCallCount;}set{mCallCount = value;}}
		/// <summary>
		/// Starts at zero and is raised by one in every overload below, before any output. Nothing
		/// here resets it, so set CallCount to 0 between runs to count a single traversal.
		/// </summary>
		int mCallCount;
		
		/// <summary>
		/// Current complex group depth
		/// </summary>
		public int CallDepth{get{return mDepth;}set{mDepth = value;}}
		int mDepth;

        /// <summary>
        /// Every overload has this body: increment the count first, then, if OutputTypeName is
        /// true, write "DebugHandler " followed by g.ToString(). The text after the prefix is
        /// whatever ToString returns, which is the full type name for a type that does not override
        /// it. For example, one Handle(IGeometry) call on an object that implements only
        /// ILineSegment, with OutputTypeName false, moves CallCount from 0 to 1 and prints nothing.
        /// A null g passed straight to an overload is still counted, then throws on ToString when
        /// output is on.
        /// </summary>
        public override void Handle(IPointChain g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void  Handle(ISharedGroupInstance g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ITransformedGeometry g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ICoordinate g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void  Handle(ISingleLineText g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }        
        public override void Handle(ICurveReference g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ICurveChain g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(IBsplineCurve g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ICircularArc g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ISpiral g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ITransitionSpiral g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(IPrimitiveCurveReference g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(IEllipticArc g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ILineSegment g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }        
        public override void Handle(ILineString g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(IInterpolatingCurve g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(IAdjacentSurfacePatches g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(IParametricSurfacePatch g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(IPolygon g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ICircularDisk g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(IEllipticDisk g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ISurfaceBySweptCurve g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ISurfacePatch g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(IBsplineSurface g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(IIndexedMesh g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(IBlock g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ICircularCone g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ICircularCylinder g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ISolidBySweptSurface g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ISkewedCone g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ISphere g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ITorusPipe g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(IShelledSolid g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void  Handle( ISharedGroupDef g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(IGroup g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ICurveGroup g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(IPointGroup g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ISurfaceGroup g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        public override void Handle(ISolidGroup g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }        
        public override void Handle(IOperation g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }
        /// <summary>
        /// The overloads differ only in parameter type, which is what lets the compile-time binding
        /// in Handle(IGeometry) reach each one.
        /// </summary>
        public override void Handle(IVector g) { mCallCount++; if (mOutputTypeName) Console.WriteLine("DebugHandler " + g.ToString()); }        
	}//DebugHandler
}
