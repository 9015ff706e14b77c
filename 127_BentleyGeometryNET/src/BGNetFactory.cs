/*
 * Creates concrete geometry objects behind the abstract factory interface, and copies arcs and
 * line segments. Most New methods pass their arguments unchanged to a constructor. Arcs first turn
 * placement, radii and angles into a DEllipse3d through PlacementZX, and line segments wrap their
 * two points in a DSegment3d. The parameterless New methods return construction objects built with
 * default constructors, for the caller to fill in. Clone runs a fresh Cloner over the source: each
 * DDHandle override it reaches appends a copy to its list, and GrabClone then hands back the first
 * entry.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET
{
public class BGNetFactory : NullFactory
    {
    /// <summary>
    /// Single shared instance. The class declares no instance fields of its own, so callers need
    /// not create their own factory.
    /// </summary>
    public static readonly BGNetFactory DefaultFactory = new BGNetFactory ();
    /// <summary>
    /// Double-dispatch handler that collects copies of the geometry handed to it. Only circular
    /// arcs and line segments have copying overrides here; other kinds are left to the inherited
    /// NullDDHandler methods.
    /// </summary>
    internal class Cloner : NullDDHandler
        {
        /// <summary>
        /// Copies appended by the DDHandle overrides, in call order. Each new Cloner starts with an
        /// empty list.
        /// </summary>
        public List<IGeometry>  m_results;
        /// <summary>
        /// Returns the entry at index 0. With several entries it still returns the first and prints
        /// a warning to the console. With none, indexing the empty list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public IGeometry GrabClone ()
            {
            IGeometry clone;
            if (m_results.Count == 1)
                clone = m_results[0];
            else
                {
                clone = m_results [0];
                System.Console.WriteLine (" ?? Multiple results from clone ??");
                }
            return clone;
            }
        public Cloner ()
            {
            m_results = new List<IGeometry> ();
            }
        public override void DDHandle (ICircularArc g)
            {
            // Only the concrete CircularArc type is copied, through its copy constructor. Any
            // other ICircularArc implementation fails the cast and adds nothing, which leaves
            // GrabClone with an empty list.
            CircularArc arc = g as CircularArc;
            if (null != arc)
                m_results.Add (new CircularArc (arc));
            }
        public override void DDHandle (ILineSegment g)
            {
            // Works for any ILineSegment, because the endpoints are read through the interface and
            // a new LineSegment is built from them, so no concrete type check is needed.
            DPoint3d point0, point1;
            g.GetLineSegment (out point0, out point1);
            m_results.Add (new LineSegment (point0, point1));
            }
        }
    /// <summary>
    /// A new Cloner per call keeps results from earlier clones out of this one. What comes back
    /// depends on which DDHandle override the source reaches; one that adds nothing makes GrabClone
    /// throw.
    /// </summary>
    public static IGeometry Clone (IGeometry source)
        {
        Cloner cloner = new Cloner ();
        cloner.DDHandle (source);
        return cloner.GrabClone ();
        }

    public override ISingleLineText NewSingleLineText (IPlacement placement, string textString, string fontName, double characterXSize, double characterYSize, int justification)
        {
        return new SingleLineText (placement, textString, fontName, characterXSize, characterYSize, justification);
        }

    public override ILineSegment NewLineSegment (DPoint3d startPoint, DPoint3d endPoint)
        {
        // The two endpoints are first packed into a DSegment3d, and the LineSegment is constructed
        // from that segment rather than from the raw points.
        DSegment3d segment = new DSegment3d (startPoint, endPoint);
        return new LineSegment (segment);
        }

    public override ICircularArc NewCircularArc (IPlacement placement, double radius, Angle startAngle, Angle sweepAngle)
        {
        DEllipse3d ellipse = new DEllipse3d();

        // The single radius is passed for both axes, so the resulting ellipse is a circle.
        // NewEllipticArc below makes the same call with two independent radii.
        PlacementZX.ToDEllipse3d (placement, radius, radius,
                                  startAngle, sweepAngle, out ellipse);

        return new CircularArc (ellipse);
        }

    public override IEllipticArc NewEllipticArc (IPlacement placement, double radiusA, double radiusB,
                                                   Angle startAngle, Angle sweepAngle)
        {
        DEllipse3d ellipse = new DEllipse3d ();

        PlacementZX.ToDEllipse3d (placement, radiusA, radiusB,
                                  startAngle, sweepAngle, out ellipse);

        return new EllipticArc (ellipse);
        }



    /// <summary>
    /// MarshalAs(U1) describes the flag as a one-byte boolean wherever it is marshaled. Every
    /// solid-flag or capped parameter below is marked the same way.
    /// </summary>
    public override IBlock NewBlock (IPlacement placement, DPoint3d cornerA, DPoint3d cornerB,
                                       [MarshalAs (UnmanagedType.U1)] bool bSolidFlag)
        {
        return new Block (placement, cornerA, cornerB, bSolidFlag);
        }

    public override ICircularCone NewCircularCone (IPlacement placement, double height, double radiusA, 
                                                    double radiusB, [MarshalAs (UnmanagedType.U1)] bool bSolidFlag)
        {
        return new CircularCone (placement, height, radiusA, radiusB, bSolidFlag);
        }

    public override ISkewedCone NewSkewedCone (IPlacement placement, DPoint3d centerB, double radiusA, double radiusB,
                                                [MarshalAs (UnmanagedType.U1)] bool bSolidFlag)
        {
        return new SkewedCone (placement, centerB, radiusA, radiusB, bSolidFlag);
        }

    public override ITorusPipe NewTorusPipe (IPlacement placement, double radiusA, double radiusB, Angle startAngle,
                                              Angle sweepAngle, [MarshalAs (UnmanagedType.U1)] bool bSolidFlag)
        {
        return new TorusPipe (placement, radiusA, radiusB, startAngle, sweepAngle, bSolidFlag);
        }

    public override ICircularCylinder NewCircularCylinder (IPlacement placement, double height, double radius,
                                                            [MarshalAs (UnmanagedType.U1)] bool bSolidFlag)
        {
        return new CircularCylinder (placement, height, radius, bSolidFlag);
        }
    public override IEllipticDisk NewEllipticDisk (IPlacement placement, double radiusA, double radiusB)
        {
        return new EllipticDisk (placement, radiusA, radiusB);
        }

    /// <summary>
    /// Unlike the placement-based methods above, the Dgn variants take explicit centers and axis
    /// vectors, and a capped flag instead of a solid flag.
    /// </summary>
    public override IDgnCone NewDgnCone (DPoint3d centerA, DPoint3d centerB, DVector3d vectorX, DVector3d vectorY, double radiusA, double radiusB, 
                                          [MarshalAs (UnmanagedType.U1)] bool capped)
        {
        return new DgnCone (centerA, centerB, vectorX, vectorY, radiusA, radiusB, capped);
        }

    public override IDgnSphere NewDgnSphere (DPoint3d center, DVector3d vectorX, DVector3d vectorZ, double radiusXY, double radiusZ, Angle startLatitude, Angle latitudeSweep, [MarshalAs (UnmanagedType.U1)] bool capped)
        {
        return new DgnSphere (center, vectorX, vectorZ, radiusXY, radiusZ, startLatitude, latitudeSweep, capped);
        }

    public override IDgnTorusPipe NewDgnTorusPipe (DPoint3d center, DVector3d vectorX, DVector3d vectorY, double majorRadius, double minorRadius, Angle sweepAngle, 
                                                  [MarshalAs (UnmanagedType.U1)] bool capped)
        {
        return new DgnTorusPipe (center, vectorX, vectorY, majorRadius, minorRadius, sweepAngle, capped);
        }

    public override IDgnBox NewDgnBox (DPoint3d baseOrigin, DPoint3d topOrigin, DVector3d vectorX, DVector3d vectorY, double baseX, double baseY, double topX, double topY, [MarshalAs (UnmanagedType.U1)] bool capped)
        {
        return new DgnBox (baseOrigin, topOrigin, vectorX, vectorY, baseX, baseY, topX, topY, capped);
        }

    public override ICircularDisk NewCircularDisk (IPlacement placement, double radius)
        {
          return new CircularDisk (placement, radius);
        }

    public override ISphere NewSphere (IPlacement placement, double radius)
        {
        return new Sphere (placement, radius);
        }

    /// <summary>
    /// Each parameterless New method from here on returns an object made by its default
    /// constructor, typed as its construction interface so the caller can fill it in.
    /// </summary>
    public override IPolygonConstruction NewPolygon ()
        {
        return new Polygon ();
        }

    public override ILineStringConstruction NewLineString ()
    {
        return new LineString ();
    }

    public override ITransitionSpiralConstruction NewTransitionSpiral ()
    {
        return new TransitionSpiral ();
    }

    public override IBsplineCurveConstruction NewBsplineCurve ()
    {
        return new BsplineCurve ();
    }

    public override ICurveChainConstruction NewCurveChain ()
    {
        return new CurveChain ();
    }
    public override ISurfacePatchConstruction NewSurfacePatch ()
        {
        return new SurfacePatch ();
        }
    public override IIndexedMeshConstruction NewIndexedMesh ()
        {
        return new IndexedMesh ();
        }

    public override IDgnCurveVectorConstruction NewDgnCurveVector ()
        {
        return new DgnCurveVector ();
        }
    public override IDgnExtrusionConstruction NewDgnExtrusion ()
        {
        return new DgnExtrusion ();
        }

    public override IDgnRuledSweepConstruction NewDgnRuledSweep ()
        {
        return new DgnRuledSweep ();
        }

    public override IDgnRotationalSweepConstruction NewDgnRotationalSweep ()
        {
        return new DgnRotationalSweep ();
        }
    }
}
