/*
 * Models one structural cross-section part and turns its input geometry into a closed outline and
 * section properties. A part is polygonal, circular, elliptical or a circular shell, fixed by the
 * constructor. Polygonal parts take either ordered construction points, whose corners may be
 * filleted, or a chain of thick segments plus optional branches, which are mitred, rounded and
 * merged through a polygon clipper. Every Add call clears the cached outline in regionPoints, and
 * the boundary getters rebuild it through CreateBoundary on the next read, while Area, Perimeter
 * and Centroid keep their results until ClearGeometry. The public Calculate methods compute
 * thin-walled properties from the main segment chain and must run in dependency order, starting
 * with CalculateAreaThinWalled, then the gravity centre, limits, inertias, principal inertias and
 * CalculateTransformationMatrix, because later steps read the fields and principal frame these
 * set.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.PropertyCatalog.Calc;
namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Keeps this type out of COM type libraries even where the assembly itself is exposed to COM.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SpcPart : SpcClosedRegion
    {
        /// <summary>
        /// Replaced in every constructor by a fresh GUID string, which is also the key under which
        /// the part is stored when it is an opening of another part.
        /// </summary>
        private string _ID = string.Empty;
        /// <summary>
        /// Model handed on to every opening part this class creates, such as the shell's inner
        /// circle and the holes produced by clipping.
        /// </summary>
        private SpcModel _owner;
        /// <summary>
        /// Cached outer and inner perimeters; zero doubles as "not computed", so a getter that
        /// reads zero reruns the whole area and centroid calculation.
        /// </summary>
        private double _perimeter, _internalPerimeter;
        /// <summary>
        /// Ordered outline vertices for a non-segmented polygon; consecutive entries form edges and
        /// the last joins back to the first, so insertion order defines the shape.
        /// </summary>
        private List<SpcConstructionPoint> _ConstructionBoundary = new List<SpcConstructionPoint>();
        /// <summary>
        /// True for holes; the boundary builders use it to wind the generated points clockwise
        /// instead of counterclockwise.
        /// </summary>
        private bool _bOpening;
        private SpcPart _parent;
        /// <summary>
        /// User openings and clipper-generated holes share this dictionary, keyed by part ID, and
        /// the area routines subtract every entry.
        /// </summary>
        private Dictionary<string, SpcPart> _openings = new Dictionary<string, SpcPart>();
        /// <summary>
        /// IDs of the holes added during the last segmented outline build, so the next build
        /// removes exactly those and leaves user openings in place.
        /// </summary>
        private List<string> _generatedOpeningIds = new List<string>();
        /// <summary>
        /// Chooses the segment-based outline over the construction-point outline when the part is
        /// polygonal.
        /// </summary>
        private bool _bSegmented;
        /// <summary>
        /// All segment nodes, including fillet nodes that CreateExtraSegments appends; a node's
        /// position here is its index into the sectorial coordinate arrays.
        /// </summary>
        private List<SpcSegmentNode> _segmentNodes;
        /// <summary>
        /// Only the nodes passed to AddSegmentPoint, never the fillet nodes added while building
        /// the outline.
        /// </summary>
        private List<SpcSegmentNode> _segmentNodesThin;
        /// <summary>
        /// Main segment chain in outline order, held as a linked list so fillet segments can be
        /// spliced in after a given segment; the thin-walled routines iterate this chain.
        /// </summary>
        private LinkedList<SpcSegment> _segments;
        /// <summary>
        /// Holds what seg.CopyTo() returned for each AddSegment call, so splicing fillet segments
        /// into _segments does not change this list.
        /// </summary>
        private List<SpcSegment> _segmentsThin;
        /// <summary>
        /// Extra segment chains whose outlines are unioned with the main chain's outline; none of
        /// the thin-walled routines read them.
        /// </summary>
        private List<LinkedList<SpcSegment>> _branches;
        /// <summary>
        /// Selects the closed-tube builder, which subtracts an inner contour, over the open-chain
        /// builder; it matters only when the part is segmented.
        /// </summary>
        private bool _bClosedSegment;
        private double _e = 1.0;
        /// <summary>
        /// Null until the first area calculation and again after ClearGeometry; Area and Centroid
        /// use null to trigger recalculation.
        /// </summary>
        private double? _area = null;
        private SpcPoint _centroied = new SpcPoint();
        /// <summary>
        /// The polygonal constructor leaves this null, so DimensionLines returns null until the
        /// first AddDimensionLine call creates the list.
        /// </summary>
        private List<SpcDimensionLine> _dimensionLines;
        private double _Mu = 0.3;
        #region
        /// <summary>
        /// Polygonal parts start empty; their outline comes later from AddBoundaryConstructionPoint
        /// or from AddSegmentPoint and AddSegment calls.
        /// </summary>
        internal SpcPart( SpcModel owner, bool bOpening ) : base( SpcClosedRegionType.Polygonal )
        {
            this._ID = Guid.NewGuid().ToString();
            this._owner = owner;
            this._bOpening = bOpening;
        }

        /// <summary>
        /// A and B both get the radius, so the shared ellipse routines produce a circle.
        /// </summary>
        internal SpcPart( SpcModel owner, double cx, double cy, double radius, bool bOpening ) : base( SpcClosedRegionType.Circular )
        {
            this._ID = Guid.NewGuid().ToString();
            this._owner = owner;
            this._center.X = cx;
            this._center.Y = cy;
            this.A = radius;
            this.B = radius;
            this._bOpening = bOpening;
            this._dimensionLines = new List<SpcDimensionLine>();
        }

        /// <summary>
        /// A and B are not set here and keep the values the base class gives them, so the radius
        /// has to be supplied through A before the outline or area means anything.
        /// </summary>
        internal SpcPart( SpcModel owner, double cx, double cy, bool bOpening ) : base( SpcClosedRegionType.Circular )
        {
            this._ID = Guid.NewGuid().ToString();
            this._owner = owner;
            this._center.X = cx;
            this._center.Y = cy;
            this._bOpening = bOpening;
            this._dimensionLines = new List<SpcDimensionLine>();
        }

        /// <summary>
        /// The radius is the mid-wall radius: the outer outline is drawn at radius plus
        /// thickness/2, and an opening of radius minus thickness/2 is added here as the inner face,
        /// so radius 10 and thickness 2 give an outline of radius 11 and an opening of radius 9.
        /// That opening is not listed in _generatedOpeningIds, so RemoveGeneratedOpenings never
        /// removes it.
        /// </summary>
        internal SpcPart( SpcModel owner, double cx, double cy, double radius, double thickness ) : base( SpcClosedRegionType.CircularShell )
        {
            this._ID = Guid.NewGuid().ToString();
            this._owner = owner;
            this._center.X = cx;
            this._center.Y = cy;
            this.A = radius;
            this.B = radius;
            this.Thickness = thickness;
            this._bOpening = false;
            this._dimensionLines = new List<SpcDimensionLine>();
            // The opening is built by the circular constructor with bOpening true, so its own
            // points come out wound clockwise.
            SpcPart section = new SpcPart( this._owner, cx, cy, radius - thickness / 2, true );
            this._openings.Add( section.ID, section );
        }

        /// <summary>
        /// A is the semi-axis along X and B along Y, as CreateEllipticalRegionBoundary uses them;
        /// no rotation is applied.
        /// </summary>
        internal SpcPart( SpcModel owner, double cx, double cy, double a, double b, bool bOpening ) : base( SpcClosedRegionType.Elliptical )
        {
            this._ID = Guid.NewGuid().ToString();
            this._owner = owner;
            this._center.X = cx;
            this._center.Y = cy;
            this.A = a;
            this.B = b;
            this._bOpening = bOpening;
            this._dimensionLines = new List<SpcDimensionLine>();
        }

        /// <summary>
        /// Besides recording the parent, this puts the part into opening mode, which reverses the
        /// winding of any outline built afterwards.
        /// </summary>
        internal void SetParent( SpcPart parent )
        {
            this._bOpening = true;
            this._parent = parent;
        }

        /// <summary>
        /// Read when the outline is built; changing it does not clear regionPoints, so an already
        /// cached outline stays until the next Add call.
        /// </summary>
        internal bool ClosedSegment { get { return this._bClosedSegment; } set { this._bClosedSegment = value; } }
        #endregion

        #region Two Walled Implementation

        /// <summary>
        /// Sum of segment areas from CalculateAreaThinWalled; the gravity centre, warping constant
        /// and polar radius all divide by it, so it has to be computed first.
        /// </summary>
        double mAreaThin;
        public double AreaThinWalled
        {
            get { return this.mAreaThin; }
        }

        /// <summary>
        /// Area-weighted centre of the main segment chain and origin of the elastic and principal
        /// axes used below.
        /// </summary>
        Point2D mGravityCenter;

        /// <summary>
        /// Global bounding limits of the segments, as reported by each segment's MaxR, MinR, MaxT
        /// and MinT.
        /// </summary>
        double mMaxx, mMinx, mMaxy, mMiny;
        public double AXPLUSThinWalled
        {
            get { return this.mMaxx; }
        }

        public double AXMINUSThinWalled
        {
            get { return this.mMinx; }
        }

        public double AYPLUSThinWalled
        {
            get { return this.mMaxy; }
        }

        public double AYMINUSThinWalled
        {
            get { return this.mMiny; }
        }

        Point2D mGeometricalCenter;
        public Point2D GeometricalCentreThinWalled
        {
            get { return this.mGeometricalCenter; }
        }

        /// <summary>
        /// Offset of the gravity centre from the geometrical centre, set by
        /// CalculateDistancesToGravityCenterFromGeometricalCenter.
        /// </summary>
        double mRgc, mTgc;

        /// <summary>
        /// Second moments about axes through the gravity centre parallel to X and Y, with the
        /// product moment in mIrt.
        /// </summary>
        double mIrr, mItt, mIrt;

        public double IXXThinWalled
        {
            get { return this.mIrr; }
        }

        public double IYYThinWalled
        {
            get { return this.mItt; }
        }

        public double IXYThinWalled
        {
            get { return this.mIrt; }
        }

        /// <summary>
        /// Elastic section moduli: the X pair divides mIrr by the Y distances from the gravity
        /// centre to the extreme fibres, the Y pair divides mItt by the X distances.
        /// </summary>
        double mSrrPos, mSrrNeg, mSttPos, mSttNeg;

        public double SXPLUSThinWalled
        {
            get { return this.mSrrPos; }
        }

        public double SXMINUSThinWalled
        {
            get { return this.mSrrNeg; }
        }

        public double SYPLUSThinWalled
        {
            get { return this.mSttPos; }
        }

        public double SYMINUSThinWalled
        {
            get { return this.mSttNeg; }
        }

        /// <summary>
        /// Principal moments and the rotation angle of the principal axes, from
        /// CalculatePrincipalInertias.
        /// </summary>
        double mIrrP, mIttP, mAngleP;

        /// <summary>
        /// Cosine and sine of mAngleP, kept because the principal frame and the plastic routines
        /// reuse them.
        /// </summary>
        double mCosAngleP, mSinAngleP;

        /// <summary>
        /// Principal frame with its origin at the gravity centre; ToLocal on it gives coordinates
        /// relative to the gravity centre along the principal directions.
        /// </summary>
        CAxis mAxis;

        public double IUThinWalled
        {
            get { return this.mIrrP; }
        }

        public double IVThinWalled
        {
            get { return this.mIttP; }
        }

        /// <summary>
        /// Principal-frame limits measured from the gravity centre, so the maxima are usually
        /// positive and the minima negative.
        /// </summary>
        double mMaxxP, mMinxP, mMaxyP, mMinyP;
        public double AUPLUSThinWalled
        {
            get { return this.mMaxxP; }
        }

        public double AUMINUSThinWalled
        {
            get { return this.mMinxP; }
        }

        public double AVPLUSThinWalled
        {
            get { return this.mMaxyP; }
        }

        public double AVMINUSThinWalled
        {
            get { return this.mMinyP; }
        }

        /// <summary>
        /// Principal elastic moduli; they divide straight by the principal limits because those are
        /// already measured from the gravity centre.
        /// </summary>
        double mSrrPPos, mSrrPNeg, mSttPPos, mSttPNeg;
        public double SUPLUSThinWalled
        {
            get { return this.mSrrPPos; }
        }

        public double SUMINUSThinWalled
        {
            get { return this.mSrrPNeg; }
        }

        public double SVPLUSThinWalled
        {
            get { return this.mSttPPos; }
        }

        public double SVMINUSThinWalled
        {
            get { return this.mSttPNeg; }
        }

        /// <summary>
        /// Sectorial linear moments along the principal axes, the numerators of the shear centre
        /// coordinates.
        /// </summary>
        double mIwx, mIwy;

        /// <summary>
        /// Shear centre coordinates in the principal frame, relative to the gravity centre.
        /// </summary>
        double mRscP, mTscP;

        public double XBThinwalled
        {
            get { return this.mRscP; }
        }

        public double YBThinwalled
        {
            get { return this.mTscP; }
        }

        /// <summary>
        /// Warping constant about the shear centre, possibly raised afterwards by
        /// CorrectDueToSecondaryWarping.
        /// </summary>
        double mCw;
        public double CWThinwalled
        {
            get { return this.mCw; }
        }

        /// <summary>
        /// mJ is the torsion constant; mTormod is the larger of the closed-cell and open-wall
        /// ratios formed in CalculateThinWalledJandTormod.
        /// </summary>
        double mJ, mTormod;
        public double JThinwalled
        {
            get { return this.mJ; }
        }

        /// <summary>
        /// Results of Calculatejrjt, each a halved segment sum divided by a principal moment, minus
        /// a shear centre coordinate.
        /// </summary>
        double mJrrP, mJttP;

        /// <summary>
        /// Polar radius of gyration built from the principal moments, the wall area and the shear
        /// centre offsets.
        /// </summary>
        double mr0;
        public double ROThinwalled
        {
            get { return this.mr0; }
        }

        /// <summary>
        /// Sums of |Δy|·t and |Δx|·t over the main chain, from CalculateAwrandAwt.
        /// </summary>
        double mAwr, mAwt;

        /// <summary>
        /// Plastic moduli about axes through the plastic centre (mZrr, mZtt) and through the
        /// principal plastic centre (mZrrP, mZttP).
        /// </summary>
        double mZrr, mZtt, mZrrP, mZttP;
        public double ZXXThinwalled
        {
            get { return this.mZrr; }
        }

        public double ZYYThinwalled
        {
            get { return this.mZtt; }
        }

        public double ZUThinwalled
        {
            get { return this.mZrrP; }
        }

        public double ZVThinwalled
        {
            get { return this.mZttP; }
        }

        /// <summary>
        /// Point at which the Newton searches in CalculatePlasticCenter bring both differential
        /// areas to zero.
        /// </summary>
        Point2D mPlasticCenter;
        public Point2D PlasticCentreThinWalled
        {
            get { return this.mPlasticCenter; }
        }

        /// <summary>
        /// The same point searched along the principal directions and converted back to global
        /// coordinates.
        /// </summary>
        Point2D mPrincipalPlasticCenter;
        public Point2D PrincipalPlasticCentreThinWalled
        {
            get { return this.mPrincipalPlasticCenter; }
        }


        #endregion

        #region Properties
        
        public double Mu
        {
            get { return this._Mu; }
            set { this._Mu = value; }
        }

        /// <summary>
        /// Read by CreatePolygonRegionBoundary and VeryHighResBoundaryPoints; changing it leaves
        /// any cached outline in place until an Add call clears it.
        /// </summary>
        public bool Segmented 
        {
            get { return this._bSegmented; }
            set { this._bSegmented = value; }
        }

        public double E { get { return this._e; } set { this._e = value; } }

        /// <summary>
        /// Returns the live dictionary, so callers can add or remove openings directly; doing so
        /// does not reset the cached area.
        /// </summary>
        public Dictionary<string, SpcPart> Openings { get { return this._openings; } }

        /// <summary>
        /// An empty regionPoints means "not built": every Add call clears it, and the next read
        /// here rebuilds it through CreateBoundary.
        /// </summary>
        public SpcPointList HiResBoundaryPoints
        {
            get
            {
                if (this.regionPoints.Count == 0)
                {
                    // Populate regionPoints
                    this.CreateBoundary();
                }
                return this.regionPoints;
            }
        }

        /// <summary>
        /// Segmented parts return the same rebuilt outline as HiResBoundaryPoints; other parts get
        /// a new list on each call holding the raw construction points with their root radii,
        /// without fillet expansion.
        /// </summary>
        public SpcPointList VeryHighResBoundaryPoints
        {
            get
            {
                if (this._bSegmented == true)
                {
                    if (this.regionPoints.Count == 0)
                    {
                        // Populate regionPoints
                        this.CreateBoundary();
                    }
                    return this.regionPoints;
                }
                else
                    return GetVerHighResPoints();
            }

        }
       
        /// <summary>
        /// Read-only view, so construction points can only be added through
        /// AddBoundaryConstructionPoint, which also invalidates the outline.
        /// </summary>
        public SpcReadOnlyCollection<SpcConstructionPoint> ConstructionBoundary
        {
            get
            {
                return SpcReadOnlyCollection<SpcConstructionPoint>.AsReadOnly( this._ConstructionBoundary );
            }
        }

        public string ID
        {
            get
            {
                return this._ID;
            }
        }

        public bool IsOpening
        {
            get
            {
                return this._bOpening;
            }
        }

        public SpcPart Parent
        {
            get
            {
                return this._parent;
            }
        }

        public List<SpcDimensionLine> DimensionLines
        {
            get
            {
                return this._dimensionLines;
            }
        }

        /// <summary>
        /// Computed once and then served from _area; adding points does not reset it, and only
        /// ClearGeometry makes the next read recompute.
        /// </summary>
        public double Area
        {
            get
            {
                if ( null == this._area )
                {
                    this.CalculateAreaAndCentroied();
                }
                return ( double )this._area;
            }
        }
        public SpcPoint Centroid
        {
            get
            {
                // The recalculation is triggered when the area has not been computed yet or is
                // exactly 0.
                if ( null == this._area || this._area == 0.0 )
                {
                    this.CalculateAreaAndCentroied();
                }
                // The centroid is filled only by the area routines, so after a geometry change it
                // keeps its old value until ClearGeometry or a zero area forces a rerun.
                return this._centroied;
            }
        }

        /// <summary>
        /// A part whose perimeter really is zero reruns the area calculation on every read.
        /// </summary>
        public double Perimeter
        {
            get
            {
                if ( 0 == this._perimeter )
                {
                    this.CalculateAreaAndCentroied();
                }
                return this._perimeter;
            }
        }

        /// <summary>
        /// Internal perimeter is zero whenever a polygonal or elliptical part has no openings, so
        /// for such parts every read repeats the full area and centroid calculation.
        /// </summary>
        public double InternalPerimeter
        {
            get
            {
                if ( 0 == this._internalPerimeter )
                {
                    this.CalculateAreaAndCentroied();
                }
                return this._internalPerimeter;
            }
        }
        /// <summary>
        /// _segments and _segmentsThin are created by the first AddSegment call, and both node
        /// lists by the first AddSegmentPoint; an empty list is reported as null.
        /// </summary>
        public List<SpcSegment> SpcSegmentBase 
        {
            get
            {
                if ( this._segmentsThin.Count > 0 )
                    return this._segmentsThin;
                else
                    return null;
            }
        }

        /// <summary>
        /// Returns the live chain, including any fillet segments spliced in while building the
        /// outline.
        /// </summary>
        public LinkedList<SpcSegment> SpcSegment 
        {
            get
            {
                if ( this._segments.Count > 0 )
                    return this._segments;
                else
                    return null;
            }
        }

        public List<SpcSegmentNode> SpcSegmentNodes 
        {
            get
            {
                if ( this._segmentNodes.Count > 0 )
                    return this._segmentNodes;
                else
                    return null;
            }
        }

        public List<SpcSegmentNode> SpcSegmentNodesBse
        {
            get
            {
                if ( this._segmentNodesThin.Count > 0 )
                    return this._segmentNodesThin;
                else
                    return null;
            }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Angle at p2 between the rays to p1 and p3, from the dot product, in the range 0 to π.
        /// For p1 (1,0), p2 (0,0), p3 (0,1) the dot is 0 and the angle π/2. If either neighbour
        /// coincides with p2 the divisor is zero and the result is NaN.
        /// </summary>
        private double GetAngle( Point2D p1, Point2D p2, Point2D p3 )
        {
            double dx1 = p1.X - p2.X;
            double dy1 = p1.Y - p2.Y;
            double dx2 = p3.X - p2.X;
            double dy2 = p3.Y - p2.Y;

            double dot = dx1 * dx2 + dy1 * dy2;
            double ac = Math.Sqrt( Math.Pow( dx1, 2 ) + Math.Pow( dy1, 2 ) ) * Math.Sqrt( Math.Pow( dx2, 2 ) + Math.Pow( dy2, 2 ) );
            double ang = Math.Acos( dot / ac );
            return ang;
        }

        /// <summary>
        /// Parabolic-fit corner: returns nPts points from a point major units before pt2 on the
        /// incoming leg to a point minor units past pt2 on the outgoing leg, with the interior
        /// points on an elliptical arc about the point where the two legs' perpendiculars through
        /// those end points meet.
        /// </summary>
        private Point2D[] CalcCurvePoint( Point2D pt1, Point2D pt2, Point2D pt3, double major, double minor, int nPts )
        {
            Point2D[] loop = new Point2D[ nPts ];
            Line2D l1 = new Line2D( pt1, pt2 );
            Line2D l2 = new Line2D( pt2, pt3 );
            // The fraction (length − major)/length puts the first point major units short of pt2
            // along pt1→pt2.
            loop[ 0 ] = l1.GetpointInTheLine( ( l1.GetLength() - major ) / l1.GetLength() );
            loop[ nPts - 1 ] = l2.GetpointInTheLine( minor / l2.GetLength() );
            Line2D l3 = l2.CreatePerpendicularLine( loop[ nPts - 1 ] );
            Line2D l4 = l1.CreatePerpendicularLine( loop[ 0 ] );
            double x1 = 0, y1 = 0;
            // x1 and y1 become the arc centre, where the perpendiculars through the two end points
            // intersect.
            l4.GetIntersection( l3, ref x1, ref y1 );
            for ( int i = 0; i < nPts - 2; i++ )
            {
                // theta starts at 90° and drops by 90°/(nPts−1) per interior point; with nPts 5
                // the step is 22.5°, and the three interior points use 90°, 67.5° and 45°.
                double majAxis = major, minAxis = minor, theta = ( 90 * ( Math.PI / 180 ) ) - ( i * ( ( 90 * ( Math.PI / 180 ) ) / ( nPts - 1 ) ) ), delta = 0;
                // The three cases pick the arc's quadrant from the outgoing leg: delta π turns the
                // arc half a turn, and the two horizontal cases start theta at π and swap the
                // semi-axes. Each test compares a signed difference with 1e-9.
                if ( pt2.Y < pt3.Y && ( pt2.X - pt3.X ) < 0.000000001 )
                {
                    delta = (Math.PI);
                }
                else if ( pt2.X < pt3.X && ( pt2.Y - pt3.Y ) < 0.000000001 )
                {
                    theta = (Math.PI) - ( i * ( ( 90 * ( Math.PI / 180 ) ) / ( nPts - 1 ) ) );
                    majAxis = minor;
                    minAxis = major;
                }
                else if ( pt2.X > pt3.X && ( pt2.Y - pt3.Y ) < 0.000000001 )
                {
                    theta = (Math.PI) - ( i * ( ( 90 * ( Math.PI / 180 ) ) / ( nPts - 1 ) ) );
                    majAxis = minor;
                    minAxis = major;
                    delta = (Math.PI);
                }
                // Point at angle theta on an ellipse with semi-axes majAxis and minAxis about (x1,
                // y1), rotated by delta.
                loop[ i + 1 ].X = x1 + ( majAxis * Math.Cos( theta ) * Math.Cos( delta ) ) - ( minAxis * Math.Sin( theta ) * Math.Sin( delta ) );
                loop[ i + 1 ].Y = y1 + ( majAxis * Math.Cos( theta ) * Math.Sin( delta ) ) + ( minAxis * Math.Sin( theta ) * Math.Cos( delta ) );
            }
            return loop;
        }

        /// <summary>
        /// Circular fillet of radius rootRadius at the corner pt2: returns null when the radius
        /// exceeds either leg, otherwise nPts points from the tangent point on pt2→pt1 to the
        /// tangent point on pt2→pt3, passing through the arc point nearest pt2.
        /// </summary>
        private Point2D[] CalcCurvePoint( Point2D pt1, Point2D pt2, Point2D pt3, double rootRadius, int nPts )
        {
            Line2D l1 = new Line2D( pt2, pt1 );
            Line2D l2 = new Line2D( pt2, pt3 );
            if ( rootRadius > l1.GetLength() || rootRadius > l2.GetLength() )
            {
                return null;
            }
            Point2D[] loop = new Point2D[ nPts ];
            double t1 = GetAngle( pt1, pt2, pt3 );
            // The tangent distance from the corner is r / tan(θ/2); for a right angle θ/2 is 45°,
            // so x equals r, and with r 2 both tangent points lie 2 units from pt2.
            double x = rootRadius / Math.Tan( t1 / 2 );
            loop[ 0 ] = l1.GetpointInTheLine( x / l1.GetLength() );
            loop[ nPts - 1 ] = l2.GetpointInTheLine( x / l2.GetLength() );
            Point2D midPt;
            midPt = new Point2D();
            midPt.X = ( loop[ 0 ].X + loop[ nPts - 1 ].X ) / 2;
            midPt.Y = ( loop[ 0 ].Y + loop[ nPts - 1 ].Y ) / 2;
            // The centre lies on the corner bisector at sqrt(x² + r²) from pt2, and the midpoint
            // of the two tangent points lies on that bisector, so it gives the direction; in the
            // right-angle example the distance is sqrt(8), about 2.83.
            double hypot = Math.Sqrt( ( x * x ) + ( rootRadius * rootRadius ) );
            double primeTpMidPt = Math.Sqrt( ( midPt.X - pt2.X ) * ( midPt.X - pt2.X ) + ( midPt.Y - pt2.Y ) * ( midPt.Y - pt2.Y ) );
            Point2D center;
            center = new Point2D();
            center.X = pt2.X + ( hypot * ( midPt.X - pt2.X ) ) / primeTpMidPt;
            center.Y = pt2.Y + ( hypot * ( midPt.Y - pt2.Y ) ) / primeTpMidPt;
            int middle = nPts / 2;
            Line2D R1 = new Line2D( center, pt2 );
            // The middle slot is the arc point on the line from the centre to pt2, r units from
            // the centre.
            loop[ middle ] = R1.GetpointInTheLine( rootRadius / R1.GetLength() );
            // c points go on each side of the middle: points evenly spaced along each tangent
            // segment are projected radially onto the circle. With nPts 7, c is 2 and middle 3,
            // and slots 1, 2, 4 and 5 are filled.
            int c = ( nPts - 3 ) / 2;
            for ( int i = 0; i < c; i++ )
            {
                Line2D S1 = new Line2D( loop[ 0 ], pt2 );
                Point2D PtS1 = S1.GetpointInTheLine( ( i + 1 ) * ( 1.0 / ( c + 1 ) ) );
                Line2D S = new Line2D( center, PtS1 );
                loop[ i + 1 ] = S.GetpointInTheLine( rootRadius / S.GetLength() );
                S1 = new Line2D( pt2, loop[ nPts - 1 ] );
                Point2D PtS1_ = S1.GetpointInTheLine( ( i + 1 ) * ( 1.0 / ( c + 1 ) ) );

                Line2D S_ = new Line2D( center, PtS1_ );
                loop[ middle + ( i + 1 ) ] = S_.GetpointInTheLine( rootRadius / S_.GetLength() );
            }
            return loop;
        }

        /// <summary>
        /// Intersection of the infinite lines pt1–pt2 and pt3–pt4, so it may lie beyond either
        /// segment, as a mitred joint needs; null when denom is exactly 0, as for parallel lines.
        /// For (0,0)–(2,0) and (1,−1)–(1,1), denom is 4, the line parameter 0.5 and the point
        /// (1,0).
        /// </summary>
        private SpcPoint CalculateIntersection( Point2D pt1, Point2D pt2, Point2D pt3, Point2D pt4 )
        {
            SpcPoint intersectingPoint = null;
            double denom = ( pt4.Y - pt3.Y ) * ( pt2.X - pt1.X ) - ( pt4.X - pt3.X ) * ( pt2.Y - pt1.Y );
            if ( denom != 0 )
            {
                intersectingPoint = new SpcPoint();
                intersectingPoint.X = pt1.X + ( ( pt2.X - pt1.X ) * ( ( pt4.X - pt3.X ) * ( pt1.Y - pt3.Y ) - ( pt4.Y - pt3.Y ) * ( pt1.X - pt3.X ) ) / denom );
                intersectingPoint.Y = pt1.Y + ( ( pt2.Y - pt1.Y ) * ( ( pt4.X - pt3.X ) * ( pt1.Y - pt3.Y ) - ( pt4.Y - pt3.Y ) * ( pt1.X - pt3.X ) ) / denom );
            }
            return intersectingPoint;
        }

        #region CreateBoundary-For Regions

        /// <summary>
        /// Outer face of the shell only: 60 points on a circle of radius A + Thickness/2 around
        /// _center, while the inner face is the opening created by the shell constructor.
        /// </summary>
        private void CreateCircularShellBoundary()
        {
            int nDivision = 60;
            double angle = 0;
            this.maxX = this.maxY = double.MinValue;
            this.minX = this.minY = double.MaxValue;
            int nPts = nDivision;
            this.regionPoints.Clear();
            double theta = -angle * ( Math.PI / 180 );
            // With angle fixed at 0 these two hold sin 0 = 0 and cos 0 = 1, so each point reduces
            // to the centre plus R·(cos, sin), and the points run counterclockwise from (cx + R,
            // cy).
            double cosAngle = Math.Sin( theta );
            double sinAngle = Math.Cos( theta );
            double arg = 2 * Math.PI / nPts;
            double majorRadius = A + Thickness / 2;
            for ( int i = 0; i < nPts; i++ )
            {
                double ctTheta = Math.Sin( arg * i );
                double sTheta = Math.Cos( arg * i );
                double x = _center.X + ( majorRadius * sTheta * sinAngle - majorRadius * ctTheta * cosAngle );
                double y = _center.Y + ( majorRadius * sTheta * cosAngle + majorRadius * ctTheta * sinAngle );
                // The labels are the characters with codes 1 to 60 and serve only as point names.
                this.regionPoints.Add( Convert.ToChar( i + 1 ).ToString(), x, y );
            }
        }

        /// <summary>
        /// 60 points on the ellipse with semi-axis A along X and B along Y, counterclockwise; for
        /// an opening each point is inserted at the front, which reverses the stored order to
        /// clockwise.
        /// </summary>
        private void CreateEllipticalRegionBoundary()
        {
            double angle = 0;
            this.maxX = this.maxY = double.MinValue;
            this.minX = this.minY = double.MaxValue;
            int nPts = 60;
            this.regionPoints.Clear();
            double theta = -angle * ( Math.PI / 180 );
            double cosAngle = Math.Sin( theta );
            double sinAngle = Math.Cos( theta );
            double arg = 2 * Math.PI / nPts;
            for ( int i = 0; i < nPts; i++ )
            {
                double ctTheta = Math.Sin( arg * i );
                double sTheta = Math.Cos( arg * i );
                double x = _center.X + ( A * sTheta * sinAngle - B * ctTheta * cosAngle );
                double y = _center.Y + ( A * sTheta * cosAngle + B * ctTheta * sinAngle );
                if ( _bOpening )
                    this.regionPoints.Insert( 0, Convert.ToChar( i + 1 ).ToString(), x, y );
                else
                    this.regionPoints.Add( Convert.ToChar( i + 1 ).ToString(), x, y );
            }
        }
        #endregion

        #region CreateBoundary-For Polygonal Region

        /// <summary>
        /// Halves the requested root radius until it fits both legs at the corner. For radius 10
        /// with legs 6 and 8, 10 exceeds 6, so 5 is tried, which fits both and is returned. A
        /// zero-length leg drives the radius down to 0.
        /// </summary>
        private double GetProperRootRadius( Point2D pt1, Point2D pt2, Point2D pt3, double rootRadius )
        {
            double ret = rootRadius;
            Line2D l1 = new Line2D( pt2, pt1 );
            Line2D l2 = new Line2D( pt2, pt3 );
            if ( rootRadius > l1.GetLength() || rootRadius > l2.GetLength() )
            {
                ret = ret / 2;
                return GetProperRootRadius( pt1, pt2, pt3, ret );
            }
            return ret;
        }

        /// <summary>
        /// Builds the outline from construction points: the shoelace sign first gives the input
        /// winding, then each vertex is emitted as is or replaced by fillet or parabolic points,
        /// appended or inserted at the front so solid parts end up counterclockwise and openings
        /// clockwise, while the bounding box is widened.
        /// </summary>
        private void CreateNonSegmentedPolygonRegionBoundary()
        {
            this.maxX = this.maxY = double.MinValue;
            this.minX = this.minY = double.MaxValue;
            int n = this._ConstructionBoundary.Count;
            this.regionPoints.Clear();
            char chPrefix = 'A';
            bool bCw = false;
            double area = 0.0;
            SpcConstructionPoint pt = null, ptNext = null;
            for ( int i = 0; i < n; i++ )
            {
                if ( i == ( n - 1 ) )
                {
                    pt = this._ConstructionBoundary[ i ];
                    ptNext = this._ConstructionBoundary[ 0 ];
                }
                else
                {
                    pt = this._ConstructionBoundary[ i ];
                    ptNext = this._ConstructionBoundary[ i + 1 ];
                }
                // Accumulates twice the signed area: for (0,0), (1,0), (1,1), (0,1) the terms are
                // 0, 1, 1 and 0, a positive 2, meaning counterclockwise input.
                area += ( pt.X * ptNext.Y - ( ptNext.X * pt.Y ) );
            }
            // bCw means "reverse the input": a clockwise solid or a counterclockwise opening. A
            // sum of exactly 0 counts as counterclockwise.
            if ( area < 0 )
            {
                if ( this._bOpening == false ) bCw = true;
            }
            else
            {
                if ( this._bOpening == true ) bCw = true;
            }
            for ( int i = 0; i < n; i++ )
            {
                SpcConstructionPoint point = this._ConstructionBoundary[ i ];
                // IF NO ROOT RADIUS THEN ADD POINT AND CONTINUE LOOP ELSE CALCULATE CURVE POINTS AND ADD TO LIST
                if ( point.RootRadious == 0 && !point.ParabolicFit )
                {
                    // Inserting each point at index 0 reverses the whole sequence without a second
                    // pass.
                    if ( bCw )
                    {
                        this.regionPoints.Insert( 0, Convert.ToChar( chPrefix ).ToString(), point.X, point.Y );
                    }
                    else
                    {
                        this.regionPoints.Add( Convert.ToChar( chPrefix ).ToString(), point.X, point.Y );
                    }
                    this.minX = Math.Min( this.minX, point.X );
                    this.maxX = Math.Max( this.maxX, point.X );
                    this.minY = Math.Min( this.minY, point.Y );
                    this.maxY = Math.Max( this.maxY, point.Y );
                    // Each emitted point, fillet points included, takes the next letter as its
                    // label.
                    chPrefix++;
                }
                else
                {
                    // GET PREVIOUS POINT IN CONSTRUCTION
                    SpcConstructionPoint preference = null;
                    // Neighbours wrap around: the first vertex uses the last as its predecessor
                    // and the last uses the first as its successor.
                    if ( i == 0 )
                    {
                        preference = this._ConstructionBoundary[ this._ConstructionBoundary.Count - 1 ];
                    }
                    else
                    {
                        preference = this._ConstructionBoundary[ i - 1 ];
                    }

                    // GET NEXT POINT IN CONSTRUCTION
                    SpcConstructionPoint next = null;
                    if ( i == this._ConstructionBoundary.Count - 1 )
                    {
                        next = this._ConstructionBoundary[ 0 ];
                    }
                    else
                    {
                        next = this._ConstructionBoundary[ i + 1 ];
                    }
                    Point2D[] curvePoints;
                    if ( !point.ParabolicFit )
                    {
                        // The radius is shrunk first, so the too-large-radius case of
                        // CalcCurvePoint, which returns null, does not arise here; the point's
                        // Smoothening is the number of fillet points.
                        double rootRadius = GetProperRootRadius( preference.GetPoint2(), point.GetPoint2(), next.GetPoint2(), point.RootRadious );

                        curvePoints = CalcCurvePoint( preference.GetPoint2(), point.GetPoint2(), next.GetPoint2(),
                            rootRadius, point.Smoothening );
                    }
                    else
                    {
                        curvePoints = CalcCurvePoint( preference.GetPoint2(), point.GetPoint2(), next.GetPoint2(),
                            point.Parabola_X, point.Parabola_Y, point.Smoothening );
                    }

                    for ( int k = 0; k < curvePoints.Length; k++ )
                    {
                        if ( bCw )
                        {
                            this.regionPoints.Insert( 0, Convert.ToChar( chPrefix ).ToString(), curvePoints[ k ].X, curvePoints[ k ].Y );
                        }
                        else
                        {
                            this.regionPoints.Add( Convert.ToChar( chPrefix ).ToString(), curvePoints[ k ].X, curvePoints[ k ].Y );
                        }
                        this.minX = Math.Min( this.minX, curvePoints[ k ].X );
                        this.maxX = Math.Max( this.maxX, curvePoints[ k ].X );
                        this.minY = Math.Min( this.minY, curvePoints[ k ].Y );
                        this.maxY = Math.Max( this.maxY, curvePoints[ k ].Y );
                        chPrefix++;
                    }
                }
            }
        }

        /// <summary>
        /// Rounds corners of the segment network in place: each qualifying node is replaced by a
        /// fillet of new nodes joined by short new segments, spliced into whichever chain holds the
        /// incoming segment. This changes _segments and _segmentNodes, which the thin-walled
        /// routines read, so their results depend on whether a segmented outline was built before
        /// them.
        /// </summary>
        private void CreateExtraSegments()
        {
            int nSegmentNodes = this._segmentNodes.Count;
            List<SpcSegmentNode> segmentNodesToBe = new List<SpcSegmentNode>();
            foreach ( SpcSegmentNode node in this._segmentNodes )
            {
                // Only simple through-nodes are rounded: each has exactly one incoming and one
                // outgoing segment, no branches, and a positive root radius. A node already
                // rounded no longer ends its incoming segment.
                if ( node.StartedBranch.Count == 0 && node.EndedBranch.Count == 0
                    && node.StartedSegment != null && node.EndedSegment != null && node.RootRadious > 0
                    && node.EndedSegment.EndPoint == node )
                    segmentNodesToBe.Add( node );
            }
            foreach ( SpcSegmentNode node in segmentNodesToBe )
            {
                SpcSegmentNode pt1 = node.EndedSegment.StartPoint;
                SpcSegmentNode pt2 = node.StartedSegment.EndPoint;
                // pt1 and pt2 are the far ends of the incoming and outgoing segments, so the
                // fillet is fitted to the corner these three nodes form.
                Point2D[] roundPts = CalcCurvePoint( pt1.Coordinate, node.Coordinate, pt2.Coordinate, node.RootRadious, node.Smoothening );
                double thickness = 0.0;
                // When thickness changes across the corner, each new fillet segment adds an equal
                // step: from 10 to 16 with 7 fillet points the step is 1, giving 11 up to 16, so
                // the last fillet segment matches the outgoing one.
                if ( node.EndedSegment.Thickness != node.StartedSegment.Thickness )
                {
                    thickness = ( node.StartedSegment.Thickness - node.EndedSegment.Thickness ) / ( roundPts.Length - 1 );
                }
                SpcSegment orgStartSeg = node.EndedSegment;
                SpcSegment orgEndSeg = node.StartedSegment;
                LinkedList<SpcSegment> ll = this._segments;
                LinkedListNode<SpcSegment> llNode = this._segments.Find( orgStartSeg );
                int iNode = 0;
                // Searches the main chain first and then each branch in turn, keeping the list
                // that owns the segment so the new segments go into the same chain.
                while ( llNode == null )
                {
                    llNode = this._branches[ iNode ].Find( orgStartSeg );
                    if ( llNode != null )
                    {
                        ll = this._branches[ iNode ];
                    }
                    iNode++;
                    if ( iNode >= this._branches.Count )
                        break;
                }
                if ( llNode != null )
                {
                    int i = 0;
                    foreach ( Point2D roundPt in roundPts )
                    {
                        // Fillet nodes get root radius 0, so later passes never round them again.
                        SpcSegmentNode newPt = new SpcSegmentNode( roundPt.X, roundPt.Y, 0, 0 );
                        this._segmentNodes.Add( newPt );
                        // The first fillet point takes over the corner: the incoming segment now
                        // ends there and the outgoing one starts there.
                        if ( i == 0 )
                        {
                            orgStartSeg.EndPoint = newPt;
                            orgEndSeg.StartPoint = newPt;
                            newPt.StartedSegment = orgEndSeg;
                            newPt.EndedSegment = orgStartSeg;
                        }
                        else
                        {
                            // Each later point gets a new segment from the previous fillet point,
                            // inserted right after the previous one so chain order still follows
                            // the outline; the outgoing segment's start moves along each time and
                            // finishes at the last fillet point.
                            SpcSegment newStSeg = new SpcSegment( orgStartSeg.EndPoint, newPt,
                                orgStartSeg.Thickness + thickness );
                            newStSeg.Closed = orgStartSeg.Closed;
                            llNode = ll.AddAfter( llNode, newStSeg );
                            orgStartSeg = newStSeg;
                            orgEndSeg.StartPoint = newPt;
                            newPt.StartedSegment = orgEndSeg;
                            newPt.EndedSegment = orgStartSeg;
                        }
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// For a closed chain, builds two offset contours: A follows face corners 0–1 of each
        /// segment forward, B follows corners 2–3 backward. Each vertex is the mitre where one
        /// segment's face line meets the next one's, the last segment pairing with the first;
        /// parallel faces fall back to a face end point. It also sets the bounding box and flags
        /// whether A is wider in X than B.
        /// </summary>
        private void CreateClosedContursFromSegments( LinkedList<SpcSegment> segments, ref SpcPointList pointsA, ref SpcPointList pointsB, ref bool AGreaterThanB )
        {
            int iSegPoint1 = 0, iSegPoint2 = 2;// Out faces should be the ones found empirically
            double minXa = double.MaxValue, minXb = double.MaxValue, minYa = double.MaxValue, minYb = double.MaxValue;
            double maxXa = double.MinValue, maxXb = double.MinValue, maxYa = double.MinValue, maxYb = double.MinValue;
            LinkedListNode<SpcSegment> segmentNode = segments.First;
            int iNode = 0;
            // lastNode is raised on reaching the final node, so that node is still processed once,
            // paired with the first segment, before the loop stops.
            bool lastNode = false;
            while ( segmentNode != null )
            {
                SpcSegment currentSegment = segmentNode.Value;
                SpcSegment nextSegment = null;
                if ( segmentNode.Next == null )
                {
                    nextSegment = segments.First.Value;
                }
                else
                {
                    nextSegment = segmentNode.Next.Value;
                }
                SpcPoint intersectionPoint = CalculateIntersection( currentSegment.SegmentBoundary[ iSegPoint1 ].GetPoint(),
                    currentSegment.SegmentBoundary[ iSegPoint1 + 1 ].GetPoint(), nextSegment.SegmentBoundary[ iSegPoint1 ].GetPoint(),
                    nextSegment.SegmentBoundary[ iSegPoint1 + 1 ].GetPoint() );
                if ( intersectionPoint == null )
                {
                    SpcPoint additionalPoint = new SpcPoint( "", currentSegment.SegmentBoundary[ iSegPoint1 + 1 ].X, currentSegment.SegmentBoundary[ iSegPoint1 + 1 ].Y );
                    pointsA.Add( additionalPoint );
                    minXa = Math.Min( minXa, additionalPoint.X );
                    maxXa = Math.Max( maxXa, additionalPoint.X );
                    minYa = Math.Min( minYa, additionalPoint.Y );
                    maxYa = Math.Max( maxYa, additionalPoint.Y );
                }
                else
                {
                    SpcPoint additionalPoint = new SpcPoint( "", intersectionPoint.X, intersectionPoint.Y );
                    pointsA.Add( additionalPoint );
                    minXa = Math.Min( minXa, additionalPoint.X );
                    maxXa = Math.Max( maxXa, additionalPoint.X );
                    minYa = Math.Min( minYa, additionalPoint.Y );
                    maxYa = Math.Max( maxYa, additionalPoint.Y );
                }
                if ( !lastNode )
                {
                    segmentNode = segmentNode.Next;
                    if ( segmentNode.Next == null )
                        lastNode = true;
                }
                else
                {
                    segmentNode = null;
                }
                iNode++;
            }
            segmentNode = segments.Last;
            iNode = segments.Count - 1;
            lastNode = false;
            while ( segmentNode != null )
            {
                SpcSegment currentSegment = segmentNode.Value;
                SpcSegment nextSegment = null;
                if ( segmentNode.Previous == null )
                {
                    nextSegment = segments.Last.Value;
                }
                else
                {
                    nextSegment = segmentNode.Previous.Value;
                }
                SpcPoint intersectionPoint = CalculateIntersection( currentSegment.SegmentBoundary[ iSegPoint2 + 1 ].GetPoint(),
                    currentSegment.SegmentBoundary[ iSegPoint2 ].GetPoint(), nextSegment.SegmentBoundary[ iSegPoint2 + 1 ].GetPoint(),
                    nextSegment.SegmentBoundary[ iSegPoint2 ].GetPoint() );
                if ( intersectionPoint == null )
                {
                    SpcPoint additionalPoint = new SpcPoint( "", nextSegment.SegmentBoundary[ iSegPoint2 + 1 ].X, nextSegment.SegmentBoundary[ iSegPoint2 + 1 ].Y );
                    pointsB.Add( additionalPoint );
                    minXb = Math.Min( minXb, additionalPoint.X );
                    maxXb = Math.Max( maxXb, additionalPoint.X );
                    minYb = Math.Min( minYb, additionalPoint.Y );
                    maxYb = Math.Max( maxYb, additionalPoint.Y );
                }
                else
                {
                    SpcPoint additionalPoint = new SpcPoint( "", intersectionPoint.X, intersectionPoint.Y );
                    pointsB.Add( additionalPoint );
                    minXb = Math.Min( minXb, additionalPoint.X );
                    maxXb = Math.Max( maxXb, additionalPoint.X );
                    minYb = Math.Min( minYb, additionalPoint.Y );
                    maxYb = Math.Max( maxYb, additionalPoint.Y );
                }
                if ( !lastNode )
                {
                    segmentNode = segmentNode.Previous;
                    if ( segmentNode.Previous == null )
                        lastNode = true;
                }
                else
                {
                    segmentNode = null;
                }
                iNode--;
            }
            this.minX = Math.Min( minXa, minXb );
            this.maxX = Math.Max( maxXa, maxXb );
            this.minY = Math.Min( minYa, minYb );
            this.maxY = Math.Max( maxYa, maxYb );
            // The contour with the larger X extent is taken as the outer face; equal extents leave
            // the flag false, so B is used as outer.
            if ( Math.Abs( maxXa - minXa ) > Math.Abs( maxXb - minXb ) )
                AGreaterThanB = true;
        }
        /// <summary>
        /// Outlines an open chain as one closed polygon: forward along corners 0–1 from the first
        /// segment's start corner, mitring each joint, to the last segment's end corner, then back
        /// along corners 2–3 the same way. Two segments yield six points and one segment its four
        /// corners. It widens the bounding box without resetting it, so callers reset it first.
        /// </summary>
        private void CreatePolygonFromSegments( LinkedList<SpcSegment> segments, ref SpcPointList points )
        {
            int iSegPoint1 = 0, iSegPoint2 = 2;// Out faces should be the ones found empirically
            LinkedListNode<SpcSegment> segmentNode = segments.First;
            int iNode = 0;
            while ( segmentNode != null )
            {
                SpcSegment currentSegment = segmentNode.Value;
                if ( iNode == 0 )
                {
                    points.Add( new SpcPoint( "", currentSegment.SegmentBoundary[ iSegPoint1 ].X, currentSegment.SegmentBoundary[ iSegPoint1 ].Y ) );
                    // A single segment has no joints: both of its face corners are added and the
                    // forward pass ends.
                    if ( segments.Count - 1 == iNode )
                    {
                        SpcPoint addPoint = new SpcPoint( "", currentSegment.SegmentBoundary[ iSegPoint1 + 1 ].X, currentSegment.SegmentBoundary[ iSegPoint1 + 1 ].Y );
                        points.Add( addPoint );
                        this.minX = Math.Min( this.minX, addPoint.X );
                        this.maxX = Math.Max( this.maxX, addPoint.X );
                        this.minY = Math.Min( this.minY, addPoint.Y );
                        this.maxY = Math.Max( this.maxY, addPoint.Y );
                        break;
                    }
                }
                SpcSegment nextSegment = segmentNode.Next.Value;
                SpcPoint intersectionPoint = CalculateIntersection( currentSegment.SegmentBoundary[ iSegPoint1 ].GetPoint(),
                    currentSegment.SegmentBoundary[ iSegPoint1 + 1 ].GetPoint(), nextSegment.SegmentBoundary[ iSegPoint1 ].GetPoint(),
                    nextSegment.SegmentBoundary[ iSegPoint1 + 1 ].GetPoint() );
                if ( intersectionPoint == null )
                {
                    SpcPoint additionalPoint = new SpcPoint( "", currentSegment.SegmentBoundary[ iSegPoint1 + 1 ].X, currentSegment.SegmentBoundary[ iSegPoint1 + 1 ].Y );
                    points.Add( additionalPoint );
                    this.minX = Math.Min( this.minX, additionalPoint.X );
                    this.maxX = Math.Max( this.maxX, additionalPoint.X );
                    this.minY = Math.Min( this.minY, additionalPoint.Y );
                    this.maxY = Math.Max( this.maxY, additionalPoint.Y );
                }
                else
                {
                    SpcPoint additionalPoint = new SpcPoint( "", intersectionPoint.X, intersectionPoint.Y );
                    points.Add( additionalPoint );
                    this.minX = Math.Min( this.minX, additionalPoint.X );
                    this.maxX = Math.Max( this.maxX, additionalPoint.X );
                    this.minY = Math.Min( this.minY, additionalPoint.Y );
                    this.maxY = Math.Max( this.maxY, additionalPoint.Y );
                }
                // On the second-to-last segment the next one is the last, so its end corner closes
                // the forward side.
                if ( segments.Count - 2 == iNode )
                {
                    SpcPoint addPoint = new SpcPoint( "", nextSegment.SegmentBoundary[ iSegPoint1 + 1 ].X, nextSegment.SegmentBoundary[ iSegPoint1 + 1 ].Y );
                    points.Add( addPoint );
                    this.minX = Math.Min( this.minX, addPoint.X );
                    this.maxX = Math.Max( this.maxX, addPoint.X );
                    this.minY = Math.Min( this.minY, addPoint.Y );
                    this.maxY = Math.Max( this.maxY, addPoint.Y );
                    segmentNode = null;
                }
                else
                {
                    segmentNode = segmentNode.Next;
                }
                iNode++;
            }

            segmentNode = segments.Last;
            iNode = segments.Count - 1;
            while ( segmentNode != null )
            {
                SpcSegment currentSegment = segmentNode.Value;
                if ( ( segments.Count - 1 ) == iNode )
                {
                    points.Add( new SpcPoint( "", currentSegment.SegmentBoundary[ iSegPoint2 ].X, currentSegment.SegmentBoundary[ iSegPoint2 ].Y ) );
                    if ( iNode == 0 )
                    {
                        SpcPoint addPoint = new SpcPoint( "", currentSegment.SegmentBoundary[ iSegPoint2 + 1 ].X, currentSegment.SegmentBoundary[ iSegPoint2 + 1 ].Y );
                        points.Add( addPoint );
                        this.minX = Math.Min( this.minX, addPoint.X );
                        this.maxX = Math.Max( this.maxX, addPoint.X );
                        this.minY = Math.Min( this.minY, addPoint.Y );
                        this.maxY = Math.Max( this.maxY, addPoint.Y );
                        break;
                    }
                }
                SpcSegment nextSegment = segmentNode.Previous.Value;
                SpcPoint intersectionPoint = CalculateIntersection( currentSegment.SegmentBoundary[ iSegPoint2 + 1 ].GetPoint(),
                     currentSegment.SegmentBoundary[ iSegPoint2 ].GetPoint(), nextSegment.SegmentBoundary[ iSegPoint2 + 1 ].GetPoint(),
                     nextSegment.SegmentBoundary[ iSegPoint2 ].GetPoint() );
                if ( intersectionPoint == null )
                {
                    SpcPoint additionalPoint = new SpcPoint( "", nextSegment.SegmentBoundary[ iSegPoint2 + 1 ].X, nextSegment.SegmentBoundary[ iSegPoint2 + 1 ].Y );
                    points.Add( additionalPoint );
                    this.minX = Math.Min( this.minX, additionalPoint.X );
                    this.maxX = Math.Max( this.maxX, additionalPoint.X );
                    this.minY = Math.Min( this.minY, additionalPoint.Y );
                    this.maxY = Math.Max( this.maxY, additionalPoint.Y );
                }
                else
                {
                    SpcPoint additionalPoint = new SpcPoint( "", intersectionPoint.X, intersectionPoint.Y );
                    points.Add( additionalPoint );
                    this.minX = Math.Min( this.minX, additionalPoint.X );
                    this.maxX = Math.Max( this.maxX, additionalPoint.X );
                    this.minY = Math.Min( this.minY, additionalPoint.Y );
                    this.maxY = Math.Max( this.maxY, additionalPoint.Y );
                }
                // iNode 1 means the previous segment is the first one, whose corner 3 closes the
                // outline next to the starting corner.
                if ( 1 == iNode )
                {
                    SpcPoint addPoint = new SpcPoint( "", nextSegment.SegmentBoundary[ iSegPoint2 + 1 ].X, nextSegment.SegmentBoundary[ iSegPoint2 + 1 ].Y );
                    points.Add( addPoint );
                    this.minX = Math.Min( this.minX, addPoint.X );
                    this.maxX = Math.Max( this.maxX, addPoint.X );
                    this.minY = Math.Min( this.minY, addPoint.Y );
                    this.maxY = Math.Max( this.maxY, addPoint.Y );
                    segmentNode = null;
                }
                else
                {
                    segmentNode = segmentNode.Previous;
                }
                iNode--;
            }
        }

        /// <summary>
        /// Open-chain outline: clears the outline and the holes from the previous build, rounds
        /// corners, outlines the main chain and, when branches exist, unions each branch outline
        /// with it through PolygonClipper and reads the result back.
        /// </summary>
        private void CreateSegmentedOpenPolygonRegionBoundary()
        {
            this.maxX = this.maxY = double.MinValue;
            this.minX = this.minY = double.MaxValue;
            this.regionPoints.Clear();
            this.RemoveGeneratedOpenings();
            CreateExtraSegments();

            SpcPointList clippingPoints = new SpcPointList();
            this.CreatePolygonFromSegments( this._segments, ref clippingPoints );
            //Union all intersections
            if ( null != this._branches && this._branches.Count > 0 )
            {
                PolygonClipper clipper = new PolygonClipper();
                // Polygon A is the main chain outline, loaded as one contour point by point.
                clipper.AddPolygonA( 1 );
                clipper.AddConturA( 0, false, clippingPoints.Count );
                int pointIndex = 0;
                foreach ( SpcPoint point in clippingPoints )
                {
                    clipper.AddConturPointsA( 0, pointIndex, point.X, point.Y );
                    pointIndex++;
                }
                foreach ( LinkedList<SpcSegment> branch in this._branches )
                {
                    SpcPointList segClippingPoints = new SpcPointList();
                    this.CreatePolygonFromSegments( branch, ref segClippingPoints );
                    // Each branch outline is loaded as polygon B, and PerformUnion is called once
                    // per branch.
                    clipper.AddPolygonB( 1 );
                    clipper.AddConturB( 0, false, segClippingPoints.Count );
                    pointIndex = 0;
                    foreach ( SpcPoint point in segClippingPoints )
                    {
                        clipper.AddConturPointsB( 0, pointIndex, point.X, point.Y );
                        pointIndex++;
                    }
                    clipper.PerformUnion();
                }
                clippingPoints.Clear();
                int n = clipper.GetResultantConturCount();
                for ( int iCntr = 0; iCntr < n; iCntr++ )
                {
                    // Contours the clipper does not flag as openings become the outline; their
                    // shoelace sum is taken while reading, so a negative, clockwise result is
                    // reversed to counterclockwise.
                    if ( 0 == clipper.IsOpening( iCntr ) )
                    {
                        int nPts = clipper.GetPointsCount( iCntr );
                        double ar = 0;
                        for ( int iPt = 0; iPt < nPts; iPt++ )
                        {
                            SpcPoint point = new SpcPoint();
                            double x = 0, y = 0;
                            clipper.GetCoordinate( iCntr, iPt, ref x, ref y );
                            point.X = x;
                            point.Y = y;
                            clippingPoints.Add( point );
                            if ( iPt == ( nPts - 1 ) )
                            {
                                ar = ar + ( ( ( clippingPoints[ iPt - 1 ].X * clippingPoints[ iPt ].Y ) - ( clippingPoints[ iPt ].X * clippingPoints[ iPt - 1 ].Y ) ) );
                                ar = ar + ( ( ( clippingPoints[ iPt ].X * clippingPoints[ 0 ].Y ) - ( clippingPoints[ 0 ].X * clippingPoints[ iPt ].Y ) ) );
                            }
                            else if ( iPt > 0 )
                            {
                                ar = ar + ( ( ( clippingPoints[ iPt - 1 ].X * clippingPoints[ iPt ].Y ) - ( clippingPoints[ iPt ].X * clippingPoints[ iPt - 1 ].Y ) ) );
                            }
                        }
                        if ( ar < 0 ) clippingPoints.Reverse();

                    }
                    else
                    {
                        // Each hole the clipper reports becomes a new opening part built from
                        // construction points, so its own builder winds it clockwise and its
                        // shoelace terms come out negative in the area routines; its ID is
                        // recorded for removal on the next rebuild.
                        SpcPart section = new SpcPart( this._owner, true );
                        int pointsCount = clipper.GetPointsCount( iCntr );
                        for ( int iPt = 0; iPt < pointsCount; iPt++ )
                        {
                            double x = 0, y = 0;
                            clipper.GetCoordinate( iCntr, iPt, ref x, ref y );
                            section.AddBoundaryConstructionPoint( "", x, y );
                        }
                        this._openings.Add( section.ID, section );
                        this._generatedOpeningIds.Add( section.ID );
                    }
                }
            }
            // Without branches the mitred outline of the main chain is used as it is.
            this.regionPoints.AddRange( clippingPoints );
        }

        /// <summary>
        /// Closed-tube outline: builds both offset contours, subtracts the narrower from the wider
        /// with PerformDifference, unions any branches and reads back outline contours and holes as
        /// the open-chain builder does; the tube's inner void comes back as a hole and so becomes a
        /// generated opening.
        /// </summary>
        private void CreateSegmentedClosedPolygonRegionBoundary()
        {
            this.maxX = this.maxY = double.MinValue;
            this.minX = this.minY = double.MaxValue;
            this.regionPoints.Clear();
            this.RemoveGeneratedOpenings();
            this.CreateExtraSegments();
            SpcPointList clippingPointsA = new SpcPointList();
            SpcPointList clippingPointsB = new SpcPointList();
            bool AGreatB = false;
            this.CreateClosedContursFromSegments( this._segments, ref clippingPointsA, ref clippingPointsB, ref AGreatB );
            PolygonClipper clipper = new PolygonClipper();
            // The wider contour goes in as A and the narrower as B, so the difference leaves the
            // wall ring.
            if ( AGreatB )
            {
                clipper.AddPolygonA( 1 );
                clipper.AddConturA( 0, false, clippingPointsA.Count );
                int i = 0;
                foreach ( SpcPoint point in clippingPointsA )
                {
                    clipper.AddConturPointsA( 0, i, point.X, point.Y );
                    i++;
                }
                clipper.AddPolygonB( 1 );
                clipper.AddConturB( 0, false, clippingPointsB.Count );
                int j = 0;
                foreach ( SpcPoint point in clippingPointsB )
                {
                    clipper.AddConturPointsB( 0, j, point.X, point.Y );
                    j++;
                }
            }
            else
            {
                clipper.AddPolygonA( 1 );
                clipper.AddConturA( 0, false, clippingPointsB.Count );
                int i = 0;
                foreach ( SpcPoint point in clippingPointsB )
                {
                    clipper.AddConturPointsA( 0, i, point.X, point.Y );
                    i++;
                }
                clipper.AddPolygonB( 1 );
                clipper.AddConturB( 0, false, clippingPointsA.Count );
                int j = 0;
                foreach ( SpcPoint point in clippingPointsA )
                {
                    clipper.AddConturPointsB( 0, j, point.X, point.Y );
                    j++;
                }
            }
            clipper.PerformDifference();
            //Union all intersections
            if ( null != this._branches && this._branches.Count > 0 )
            {
                foreach ( LinkedList<SpcSegment> branch in this._branches )
                {
                    SpcPointList segClippingPoints = new SpcPointList();
                    this.CreatePolygonFromSegments( branch, ref segClippingPoints );
                    clipper.AddPolygonB( 1 );
                    clipper.AddConturB( 0, false, segClippingPoints.Count );
                    int pointIndex = 0;
                    foreach ( SpcPoint point in segClippingPoints )
                    {
                        clipper.AddConturPointsB( 0, pointIndex, point.X, point.Y );
                        pointIndex++;
                    }
                    clipper.PerformUnion();
                }
            }

            SpcPointList clippingPoints = new SpcPointList();
            {
                int n = clipper.GetResultantConturCount();
                for ( int iCntr = 0; iCntr < n; iCntr++ )
                {
                    if ( 0 == clipper.IsOpening( iCntr ) )
                    {
                        int nPts = clipper.GetPointsCount( iCntr );
                        double ar = 0;
                        for ( int iPt = 0; iPt < nPts; iPt++ )
                        {
                            SpcPoint point = new SpcPoint();
                            double x = 0, y = 0;
                            clipper.GetCoordinate( iCntr, iPt, ref x, ref y );
                            point.X = x;
                            point.Y = y;
                            clippingPoints.Add( point );
                            if ( iPt == ( nPts - 1 ) )
                            {
                                ar = ar + ( ( ( clippingPoints[ iPt - 1 ].X * clippingPoints[ iPt ].Y ) - ( clippingPoints[ iPt ].X * clippingPoints[ iPt - 1 ].Y ) ) );
                                ar = ar + ( ( ( clippingPoints[ iPt ].X * clippingPoints[ 0 ].Y ) - ( clippingPoints[ 0 ].X * clippingPoints[ iPt ].Y ) ) );
                            }
                            else if ( iPt > 0 )
                            {
                                ar = ar + ( ( ( clippingPoints[ iPt - 1 ].X * clippingPoints[ iPt ].Y ) - ( clippingPoints[ iPt ].X * clippingPoints[ iPt - 1 ].Y ) ) );
                            }
                        }
                        if ( ar < 0 ) clippingPoints.Reverse();

                    }
                    else
                    {
                        SpcPart section = new SpcPart( this._owner, true );
                        int pointsCount = clipper.GetPointsCount( iCntr );
                        for ( int iPt = 0; iPt < pointsCount; iPt++ )
                        {
                            double x = 0, y = 0;
                            clipper.GetCoordinate( iCntr, iPt, ref x, ref y );
                            section.AddBoundaryConstructionPoint( "", x, y );
                        }
                        this._openings.Add( section.ID, section );
                        this._generatedOpeningIds.Add( section.ID );
                    }
                }
            }
            this.regionPoints.AddRange( clippingPoints );
        }

        /// <summary>
        /// Removes only the openings this part generated and then forgets their IDs; user-added
        /// openings and the shell's inner circle stay.
        /// </summary>
        private void RemoveGeneratedOpenings()
        {
            foreach ( string id in this._generatedOpeningIds )
                this._openings.Remove( id );
            this._generatedOpeningIds.Clear();
        }

        private void CreatePolygonRegionBoundary()
        {
            if ( false == this._bSegmented )
            {
                this.CreateNonSegmentedPolygonRegionBoundary();
            }
            else
            {
                if ( true == this._bClosedSegment )
                {
                    this.CreateSegmentedClosedPolygonRegionBoundary();
                }
                else
                {
                    this.CreateSegmentedOpenPolygonRegionBoundary();
                }
            }
        }        
        
        /// <summary>
        /// Copies the construction points with their root radii into a fresh list without expanding
        /// any corner.
        /// </summary>
        private SpcPointList GetVerHighResPoints()
        {
            int n = this._ConstructionBoundary.Count;
            SpcPointList pointList = new SpcPointList();
            char chPrefix = 'A';
            foreach ( SpcConstructionPoint point in this._ConstructionBoundary )
            {
                pointList.Add( Convert.ToChar( chPrefix ).ToString(), point.X, point.Y, point.RootRadious );
            }

            return pointList;
        }

        /// <summary>
        /// Circular types copy A into B first, so a radius set only on A gives a circle in the
        /// ellipse formulas.
        /// </summary>
        private bool CalculateAreaAndCentroied()
        {
            bool ret = false;
            switch ( this.closedRegionType )
            {
                case SpcClosedRegionType.Polygonal:
                    ret = this.CalculateAreaAndCentroiedForPlygon();
                    break;
                case SpcClosedRegionType.Circular:
                    this.B = this.A;
                    ret = this.CalculateAreaAndCentroiedForEllipse();
                    break;
                case SpcClosedRegionType.Elliptical:
                    ret = this.CalculateAreaAndCentroiedForEllipse();
                    break;
                case SpcClosedRegionType.CircularShell:
                    this.B = this.A;
                    ret = this.CalculateAreaAndCentroiedForCircularShell();
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Annulus between radii A ± Thickness/2: for A 10 and Thickness 2 the area is π(121 − 81)
        /// = 40π, about 125.7, the same as 2π·A·Thickness. The inner circle opening is not
        /// subtracted again here.
        /// </summary>
        private bool CalculateAreaAndCentroiedForCircularShell()
        {
            this._centroied.X = this._center.X;
            this._centroied.Y = this._center.Y;
            this._area = Math.PI * ( this.A + this.Thickness / 2 ) * ( this.B + this.Thickness / 2 ) - ( Math.PI * ( this.A - this.Thickness / 2 ) * ( this.B - this.Thickness / 2 ) );
            this._perimeter = 2 * Math.PI * ( this.B + this.Thickness / 2 );
            this._internalPerimeter = 2 * Math.PI * ( this.B - this.Thickness / 2 );

            return true;
        }

        /// <summary>
        /// Starts from πAB and subtracts each opening; the internal perimeter sums the opening
        /// perimeters, circles exactly and ellipses by Ramanujan's approximation, which for a 2 by
        /// 1 opening gives about 9.69.
        /// </summary>
        private bool CalculateAreaAndCentroiedForEllipse()
        {
            this._centroied.X = this._center.X;
            this._centroied.Y = this._center.Y;
            this._area = Math.PI * this.A * this.B;
            double iPeri = 0;
            if ( this._openings.Count > 0 )
            {
                foreach ( SpcClosedRegion opn in this._openings.Values )
                {
                    if ( opn.RegionType == SpcClosedRegionType.Circular || opn.RegionType == SpcClosedRegionType.Elliptical )
                    {
                        // Curved openings are subtracted analytically. Polygon openings instead
                        // add half their shoelace sum, which relies on their being wound
                        // clockwise.
                        this._area = this._area - ( Math.PI * opn.MajorRadius * opn.MinorRadius );
                        if ( opn.MajorRadius == opn.MinorRadius )
                            iPeri += 2 * Math.PI * opn.MajorRadius;
                        else
                            iPeri += ( Math.PI * ( 3 * ( opn.MajorRadius + opn.MinorRadius )
                                - Math.Sqrt( ( 3 * opn.MajorRadius + opn.MinorRadius ) * ( opn.MajorRadius + 3 * opn.MinorRadius ) ) ) );
                    }
                    else
                    {
                        for ( int i = 0; i < opn.Points.Count; i++ )
                        {
                            if ( i == opn.Points.Count - 1 )
                            {
                                //Area calculation
                                this._area += 0.5 * ( opn.Points[ i ].X * opn.Points[ 0 ].Y - ( opn.Points[ 0 ].X * opn.Points[ i ].Y ) );
                                iPeri += Math.Sqrt( Math.Pow( opn.Points[ 0 ].X - opn.Points[ i ].X, 2 ) + Math.Pow( opn.Points[ 0 ].Y - opn.Points[ i ].Y, 2 ) );
                            }
                            else
                            {
                                this._area += 0.5 * ( opn.Points[ i ].X * opn.Points[ i + 1 ].Y - ( opn.Points[ i + 1 ].X * opn.Points[ i ].Y ) );
                                iPeri += Math.Sqrt( Math.Pow( opn.Points[ i + 1 ].X - opn.Points[ i ].X, 2 ) + Math.Pow( opn.Points[ i + 1 ].Y - opn.Points[ i ].Y, 2 ) );
                            }
                        }
                    }
                }
            }
            // The outer ellipse perimeter uses 2π·sqrt((A² + B²)/2); for A 2 and B 1 that is about
            // 9.93.
            if ( this.A == this.B )
            {
                this._perimeter = 2 * Math.PI * this.B;
            }
            else
            {
                this._perimeter = 2 * Math.PI * Math.Sqrt( ( this.A * this.A + this.B * this.B ) / 2.0 );
            }
            this._internalPerimeter = iPeri;
            return true;
        }

        /// <summary>
        /// Shoelace area and centroid over the built outline plus every opening. Openings are wound
        /// clockwise, so their terms are negative and remove both area and first moment. The
        /// centroid is Σ(xᵢ + xᵢ₊₁)·crossᵢ / 6 divided by the area.
        /// </summary>
        private bool CalculateAreaAndCentroiedForPlygon()
        {
            double area = 0;
            double x = 0;
            double y = 0;
            double totlen = 0;
            double iplen = 0;
            // Reading HiResBoundaryPoints builds the outline if it is empty, so the area uses the
            // same filleted or clipped points that are drawn.
            SpcPointList tempPoints = this.HiResBoundaryPoints;
            SpcPoint firstPoint = tempPoints[ 0 ];
            double areaIT;
            for ( int i = 0; i < tempPoints.Count; i++ )
            {
                if ( i == tempPoints.Count - 1 )
                {
                    areaIT = tempPoints[ i ].X * tempPoints[ 0 ].Y - ( tempPoints[ 0 ].X * tempPoints[ i ].Y );
                    area += areaIT;

                    x = x + ( tempPoints[ i ].X + tempPoints[ 0 ].X ) * areaIT;
                    y = y + ( tempPoints[ i ].Y + tempPoints[ 0 ].Y ) * areaIT;

                    //For Perimeter
                    totlen += Math.Sqrt( Math.Pow( tempPoints[ 0 ].X - tempPoints[ i ].X, 2 ) + Math.Pow( tempPoints[ 0 ].Y - tempPoints[ i ].Y, 2 ) );
                }
                else
                {
                    areaIT = ( tempPoints[ i ].X * tempPoints[ i + 1 ].Y - ( tempPoints[ i + 1 ].X * tempPoints[ i ].Y ) );
                    area = area + areaIT;
                    x = x + ( tempPoints[ i ].X + tempPoints[ i + 1 ].X ) * areaIT;
                    y = y + ( tempPoints[ i ].Y + tempPoints[ i + 1 ].Y ) * areaIT;
                    totlen += Math.Sqrt( Math.Pow( tempPoints[ i + 1 ].X - tempPoints[ i ].X, 2 ) + Math.Pow( tempPoints[ i + 1 ].Y - tempPoints[ i ].Y, 2 ) );
                }
            }

            if ( this._openings.Count > 0 )
            {
                foreach ( SpcClosedRegion opn in this._openings.Values )
                {
                    for ( int i = 0; i < opn.Points.Count; i++ )
                    {
                        if ( i == opn.Points.Count - 1 )
                        {
                            //Area calculation
                            areaIT = opn.Points[ i ].X * opn.Points[ 0 ].Y - ( opn.Points[ 0 ].X * opn.Points[ i ].Y );
                            area += areaIT;

                            x = x + ( opn.Points[ i ].X + opn.Points[ 0 ].X ) * areaIT;
                            y = y + ( opn.Points[ i ].Y + opn.Points[ 0 ].Y ) * areaIT;

                            //For Perimeter
                            iplen += Math.Sqrt( Math.Pow( opn.Points[ 0 ].X - opn.Points[ i ].X, 2 ) + Math.Pow( opn.Points[ 0 ].Y - opn.Points[ i ].Y, 2 ) );
                        }
                        else
                        {
                            areaIT = ( opn.Points[ i ].X * opn.Points[ i + 1 ].Y - ( opn.Points[ i + 1 ].X * opn.Points[ i ].Y ) );
                            area = area + areaIT;
                            x = x + ( opn.Points[ i ].X + opn.Points[ i + 1 ].X ) * areaIT;
                            y = y + ( opn.Points[ i ].Y + opn.Points[ i + 1 ].Y ) * areaIT;
                            iplen += Math.Sqrt( Math.Pow( opn.Points[ i + 1 ].X - opn.Points[ i ].X, 2 ) + Math.Pow( opn.Points[ i + 1 ].Y - opn.Points[ i ].Y, 2 ) );
                        }
                    }
                }
            }

            // Square (0,0), (2,0), (2,2), (0,2): the cross terms 0, 4, 4 and 0 sum to 8, giving
            // area 4; Σ(xᵢ + xᵢ₊₁)·cross is 24, 24/6 is 4, and dividing by the area gives centroid
            // X 1.
            this._area = area * 0.5;
            this._centroied.X = ( x / 6 );
            this._centroied.Y = ( y / 6 );
            this._centroied.X /= ( double )this._area;
            this._centroied.Y /= ( double )this._area;

            // Coordinates within 1e-11 of zero are snapped to zero, so symmetric sections report
            // an exact zero.
            if ( Math.Abs( this._centroied.X ) < 0.00000000001 ) this._centroied.X = 0.0;
            if ( Math.Abs( this._centroied.Y ) < 0.00000000001 ) this._centroied.Y = 0.0;

            this._perimeter = totlen;

            this._internalPerimeter = iplen;

            return true;
        }
        #endregion

        #endregion

        #region IModelElement Members
        /// <summary>
        /// Adds a sharp vertex with root radius 0.
        /// </summary>
        public string AddBoundaryConstructionPoint( string name, double x, double y )
        {
            return AddBoundaryConstructionPoint( name, x, y, 0.0 );
        }

        public string AddBoundaryConstructionPoint( string name, double x, double y, double rootRadious )
        {
            // Clearing regionPoints makes the next boundary read rebuild the outline; the cached
            // area, perimeter and centroid are not reset here.
            if ( this.regionPoints.Count != 0 )
            {
                this.regionPoints.Clear();
            }
            SpcConstructionPoint cp = new SpcConstructionPoint( name, x, y, rootRadious );
            this._ConstructionBoundary.Add( cp );
            return cp.ID;
        }

        /// <summary>
        /// Hands major and minor to the construction point; for points with ParabolicFit the
        /// outline builder passes Parabola_X and Parabola_Y to the parabolic CalcCurvePoint.
        /// </summary>
        public string AddBoundaryConstructionPoint( string name, double x, double y, double major, double minor )
        {
            if ( this.regionPoints.Count != 0 )
            {
                this.regionPoints.Clear();
            }
            SpcConstructionPoint cp = new SpcConstructionPoint( name, x, y, major, minor );
            this._ConstructionBoundary.Add( cp );
            return cp.ID;
        }

        /// <summary>
        /// nDivision goes to the construction point together with the parabolic values.
        /// </summary>
        public string AddBoundaryConstructionPoint( string name, double x, double y, double major, double minor, int nDivision )
        {
            if ( this.regionPoints.Count != 0 )
            {
                this.regionPoints.Clear();
            }
            SpcConstructionPoint cp = new SpcConstructionPoint( name, x, y, major, minor, nDivision );
            this._ConstructionBoundary.Add( cp );
            return cp.ID;
        }

        /// <summary>
        /// Creates the list on first use. The method returns true on every path, including when the
        /// catch block swallows an exception from the constructor or from Add.
        /// </summary>
        public bool AddDimensionLine( string id, string dimensionText, double x1, double y1, double x2, double y2, float StandOff )
        {
            try
            {
                if ( null == this._dimensionLines )
                {
                    this._dimensionLines = new List<SpcDimensionLine>();
                }
                SpcDimensionLine dimensionLine = new SpcDimensionLine( id, dimensionText, x1, y1, x2, y2, StandOff );
                this._dimensionLines.Add( dimensionLine );
            }
            catch
            {

            }
            return true;
        }

        /// <summary>
        /// Same as the shorter overload, with end style, text placement, text direction and the
        /// extension-line flag passed on to SpcDimensionLine.
        /// </summary>
        public bool AddDimensionLine( string id, string dimensionText, double x1, double y1, double x2, double y2, float StandOff, SpcDimLineEndStyle endStyle, SpcDimLineTextPoint textPoint, SpcDimLineTextDirection textDirection, bool drawExtensionLine )
        {
            try
            {
                if ( null == this._dimensionLines )
                {
                    this._dimensionLines = new List<SpcDimensionLine>();
                }
                SpcDimensionLine dimensionLine = new SpcDimensionLine( id, dimensionText, x1, y1, x2, y2, StandOff, endStyle, textPoint, textDirection, drawExtensionLine );
                this._dimensionLines.Add( dimensionLine );
            }
            catch
            {

            }
            return true;
        }

        /// <summary>
        /// nDivision goes to the construction point; the outline builder reads the fillet point
        /// count from the point's Smoothening.
        /// </summary>
        public string AddBoundaryConstructionPoint( string name, double x, double y, double rootRadious, int nDivision )
        {
            if ( this.regionPoints.Count != 0 )
            {
                this.regionPoints.Clear();
            }
            SpcConstructionPoint cp = new SpcConstructionPoint( name, x, y, rootRadious, nDivision );
            this._ConstructionBoundary.Add( cp );
            return cp.ID;
        }

        public SpcSegmentNode AddSegmentPoint( double x, double y )
        {
            return AddSegmentPoint( x, y, 0.0, 0 );
        }

        public SpcSegmentNode AddSegmentPoint( double x, double y, double rootRadious )
        {
            return AddSegmentPoint( x, y, rootRadious, 0 );
        }

        /// <summary>
        /// The same node object goes into both node lists and is returned, so the caller can pass
        /// it to AddSegment or AddBranch.
        /// </summary>
        public SpcSegmentNode AddSegmentPoint( double x, double y, double rootRadious, int nDivision )
        {
            if ( this.regionPoints.Count != 0 )
            {
                this.regionPoints.Clear();
            }
            if ( null == this._segmentNodes )
            {
                this._segmentNodes = new List<SpcSegmentNode>();
                this._segmentNodesThin = new List<SpcSegmentNode>();
            }
            SpcSegmentNode sp = new SpcSegmentNode( x, y, rootRadious, nDivision );
            this._segmentNodes.Add( sp );
            this._segmentNodesThin.Add( sp );
            return sp;
        }

        /// <summary>
        /// Segments must be added in outline order, because neighbouring entries of _segments are
        /// mitred together. A node's first starting and first ending segment are stored directly;
        /// further ones go to StartedBranch or EndedBranch, which excludes that node from corner
        /// rounding.
        /// </summary>
        public void AddSegment( SpcSegmentNode start, SpcSegmentNode end, double thickness )
        {
            if ( this.regionPoints.Count != 0 )
            {
                this.regionPoints.Clear();
            }
            if ( null == this._segments )
            {
                this._segments = new LinkedList<SpcSegment>();
                this._segmentsThin = new List<SpcSegment>();
            }
            SpcSegment seg = new SpcSegment( start, end, thickness );
            this._segments.AddLast( seg );
            if ( start.StartedSegment == null )
            {
                start.StartedSegment = seg;
            }
            else
            {
                start.StartedBranch.Add( seg );
            }
            if ( end.EndedSegment == null )
            {
                end.EndedSegment = seg;
            }
            else
            {
                end.EndedBranch.Add( seg );
            }
            // The thin list stores the result of seg.CopyTo(), not seg itself.
            this._segmentsThin.Add( seg.CopyTo() );
        }

        /// <summary>
        /// Same wiring as the three-argument overload, with rigid passed to the segment
        /// constructor.
        /// </summary>
        public void AddSegment( SpcSegmentNode start, SpcSegmentNode end, double thickness, int rigid )
        {
            if ( this.regionPoints.Count != 0 )
            {
                this.regionPoints.Clear();
            }
            if ( null == this._segments )
            {
                this._segments = new LinkedList<SpcSegment>();
                this._segmentsThin = new List<SpcSegment>();
            }
            SpcSegment seg = new SpcSegment( start, end, thickness, rigid );
            this._segments.AddLast( seg );
            if ( start.StartedSegment == null )
            {
                start.StartedSegment = seg;
            }
            else
            {
                start.StartedBranch.Add( seg );
            }
            if ( end.EndedSegment == null )
            {
                end.EndedSegment = seg;
            }
            else
            {
                end.EndedBranch.Add( seg );
            }
            this._segmentsThin.Add( seg.CopyTo() );
        }

        /// <summary>
        /// A branchIndex equal to the current branch count starts a new branch, a smaller one
        /// appends to that branch, and a larger one makes the list indexer throw. Branch segments
        /// wire node links as AddSegment does but stay out of _segments and _segmentsThin.
        /// </summary>
        public void AddBranch( int branchIndex, SpcSegmentNode start, SpcSegmentNode end, double thickness )
        {
            if ( this.regionPoints.Count != 0 )
            {
                this.regionPoints.Clear();
            }
            if ( null == this._branches )
            {
                this._branches = new List<LinkedList<SpcSegment>>();
            }
            LinkedList<SpcSegment> branch = null;
            if ( branchIndex == this._branches.Count )
            {
                branch = new LinkedList<SpcSegment>();
                this._branches.Add( branch );
            }
            else
            {
                branch = this._branches[ branchIndex ];
            }
            SpcSegment seg = new SpcSegment( start, end, thickness );
            branch.AddLast( seg );
            if ( start.StartedSegment == null )
            {
                start.StartedSegment = seg;
            }
            else
            {
                start.StartedBranch.Add( seg );
            }
            if ( end.EndedSegment == null )
            {
                end.EndedSegment = seg;
            }
            else
            {
                end.EndedBranch.Add( seg );
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Called by the boundary getters when regionPoints is empty; circular types copy A into B
        /// before tracing an ellipse.
        /// </summary>
        protected override void CreateBoundary()
        {
            switch ( this.closedRegionType )
            {
                case SpcClosedRegionType.Polygonal:
                    this.CreatePolygonRegionBoundary();
                    break;
                case SpcClosedRegionType.Circular:
                    this.B = this.A;
                    this.CreateEllipticalRegionBoundary();
                    break;
                case SpcClosedRegionType.Elliptical:
                    this.CreateEllipticalRegionBoundary();
                    break;
                case SpcClosedRegionType.CircularShell:
                    this.B = this.A;
                    this.CreateCircularShellBoundary();
                    break;
            }
        }
        #endregion

        #region ThinWall

        /// <summary>
        /// Resets the caches so the next Area, Centroid or perimeter read recomputes; the centroid
        /// follows because Centroid checks _area.
        /// </summary>
        public void ClearGeometry()
        {
            _area = null;
            _perimeter = 0;
            _internalPerimeter = 0;
        }

        /// <summary>
        /// Sums seg.Area over the main chain only; branches are not included.
        /// </summary>
        public void CalculateAreaThinWalled()
        {
            double Area = 0.0;
            foreach ( SpcSegment seg in this._segments )
            {
                Area += seg.Area;
            }
            this.mAreaThin = Area;
        }

        /// <summary>
        /// Area-weighted mean of the segment centroids divided by mAreaThin, so
        /// CalculateAreaThinWalled must run first.
        /// </summary>
        public void CalculateGravityCenter()
        {
            double rx = 0.0, ry = 0.0;
            foreach ( SpcSegment seg in this._segments )
            {
                rx += seg.GravityCentre.X * seg.Area;
                ry += seg.GravityCentre.Y * seg.Area;
            }
            this.mGravityCenter = new Point2D( rx / this.mAreaThin, ry / this.mAreaThin );
        }

        /// <summary>
        /// Starting from ±MathEx.INFINITE lets the first segment set every limit.
        /// </summary>
        public void CalculateSectionLimits()
        {
            this.mMaxx = -MathEx.INFINITE;
            this.mMinx = MathEx.INFINITE;
            this.mMaxy = -MathEx.INFINITE;
            this.mMiny = MathEx.INFINITE;
            foreach ( SpcSegment seg in this._segments )
            {
                this.mMaxx = Math.Max( this.mMaxx, seg.MaxR );
                this.mMinx = Math.Min( this.mMinx, seg.MinR );
                this.mMaxy = Math.Max( this.mMaxy, seg.MaxT );
                this.mMiny = Math.Min( this.mMiny, seg.MinT );
            }
        }

        public void CalculateGeometricalCenter()
        {
            // Midpoint of the bounding limits; for X limits −5 and 15 the centre X is 5.
            this.mGeometricalCenter = new Point2D( ( this.mMaxx + this.mMinx ) / 2.0, ( this.mMaxy + this.mMiny ) / 2.0 );
        }

        public void CalculateDistancesToGravityCenterFromGeometricalCenter()
        {
            this.mRgc = this.mGravityCenter.X - this.mGeometricalCenter.X;
            this.mTgc = this.mGravityCenter.Y - this.mGeometricalCenter.Y;
        }

        /// <summary>
        /// Sums each segment's moments about axes through the gravity centre, so
        /// CalculateGravityCenter must run first.
        /// </summary>
        public void CalculateInertias()
        {
            this.mIrr = 0.0;
            this.mItt = 0.0;
            this.mIrt = 0.0;
            CAxis axis = new CAxis( this.mGravityCenter );
            foreach ( SpcSegment seg in this._segments )
            {
                double Irr, Itt, Irt;
                seg.CalculateInertias( axis, out Irr, out Itt, out Irt );
                this.mIrr += Irr;
                this.mItt += Itt;
                this.mIrt += Irt;
            }
            // A near-zero product moment is reported as exactly 0.
            if ( MathEx.IsZero( this.mIrt ) )
                this.mIrt = 0.0;
        }

        /// <summary>
        /// Needs the limits, the gravity centre and the inertias. For mIrr 1000, mMaxy 10 and
        /// gravity Y 5, mSrrPos is 1000/5 = 200.
        /// </summary>
        public void CalculateSectionModulus()
        {
            this.mSrrPos = this.mIrr / ( this.mMaxy - this.mGravityCenter.Y );
            this.mSrrNeg = this.mIrr / ( this.mGravityCenter.Y - this.mMiny );
            this.mSttPos = this.mItt / ( this.mMaxx - this.mGravityCenter.X );
            this.mSttNeg = this.mItt / ( this.mGravityCenter.X - this.mMinx );
        }

        /// <summary>
        /// Mohr's circle: the mean of the two moments plus or minus the radius. For Irr 200, Itt
        /// 200 and Irt 100 the radius is 100, giving 300 and 100, and the angle −atan2(200, 0)/2 =
        /// −π/4. When both Irr − Itt and Irt are negligible relative to mIttP the angle is fixed at
        /// 0, since atan2 of two near-zeros would follow rounding noise.
        /// </summary>
        public void CalculatePrincipalInertias()
        {
            double Root = Math.Sqrt( Math.Pow( ( this.mIrr - this.mItt ) / 2.0, 2 ) + ( this.mIrt * this.mIrt ) );
            this.mIrrP = ( this.mIrr + this.mItt ) / 2.0 + Root;
            this.mIttP = ( this.mIrr + this.mItt ) / 2.0 - Root;
            if ( MathEx.IsZero( ( this.mIrr - this.mItt ) / this.mIttP ) && MathEx.IsZero( this.mIrt / this.mIttP ) )
                this.mAngleP = 0.0;
            else
                this.mAngleP = -Math.Atan2( 2.0 * this.mIrt, ( this.mIrr - this.mItt ) ) / 2.0;
            this.mCosAngleP = Math.Cos( this.mAngleP );
            this.mSinAngleP = Math.Sin( this.mAngleP );
        }

        public void CalculateTransformationMatrix()
        {
            // Principal frame: u along (cos, sin), v perpendicular to it, z unchanged, origin at
            // the gravity centre; every principal routine after this depends on mAxis.
            this.mAxis = new CAxis( new Point2D( this.mCosAngleP, this.mSinAngleP ), new Point2D( -this.mSinAngleP, this.mCosAngleP ), Point2D.UNITARY_Z, this.mGravityCenter );
        }

        /// <summary>
        /// Each segment is rebuilt in principal coordinates with its thickness, so its MaxR, MinR,
        /// MaxT and MinT give extents in that frame.
        /// </summary>
        public void CalculatePrincipalSectionLimits()
        {
            this.mMaxxP = -MathEx.INFINITE;
            this.mMinxP = MathEx.INFINITE;
            this.mMaxyP = -MathEx.INFINITE;
            this.mMinyP = MathEx.INFINITE;
            foreach ( SpcSegment seg in this._segments )
            {
                SpcSegmentNode segStartP = new SpcSegmentNode( 0.0, 0.0, 0.0, 0 );
                Point2D ptEvalS = new Point2D( this.mAxis.ToLocal( seg.StartPoint.Coordinate ).X, this.mAxis.ToLocal( seg.StartPoint.Coordinate ).Y );
                segStartP.X = ptEvalS.X;
                segStartP.Y = ptEvalS.Y;
                SpcSegmentNode segEndP = new SpcSegmentNode( 0.0, 0.0, 0.0, 0 );
                segEndP.X = this.mAxis.ToLocal( seg.EndPoint.Coordinate ).X;
                segEndP.Y = this.mAxis.ToLocal( seg.EndPoint.Coordinate ).Y;
                SpcSegment segP = new SpcSegment( segStartP, segEndP, seg.Thickness );
                this.mMaxxP = Math.Max( this.mMaxxP, segP.MaxR );
                this.mMinxP = Math.Min( this.mMinxP, segP.MinR );
                this.mMaxyP = Math.Max( this.mMaxyP, segP.MaxT );
                this.mMinyP = Math.Min( this.mMinyP, segP.MinT );
            }
        }

        /// <summary>
        /// The minima are negative and are therefore negated; for mMinyP −8 the negative modulus is
        /// mIrrP/8.
        /// </summary>
        public void CalculatePrincipalSectionModulus()
        {
            this.mSrrPPos = this.mIrrP / this.mMaxyP;
            this.mSrrPNeg = this.mIrrP / -this.mMinyP;
            this.mSttPPos = this.mIttP / this.mMaxxP;
            this.mSttPNeg = this.mIttP / -this.mMinxP;
        }

        /// <summary>
        /// Integrates the sectorial coordinates from mAxis against the principal coordinates along
        /// each segment. With both linear along a segment, the exact integral of w·y·t over length
        /// L is t·L·[(wS·yS + wE·yE)/3 + (wS·yE + wE·yS)/6], which is what each line adds.
        /// </summary>
        public void CalculateSectorialLinearMoments()
        {
            CSectorialCoordinates w = new CSectorialCoordinates( this._segmentNodes, this._segments );
            w.Calculate( this.mAxis );

            this.mIwx = 0.0;
            this.mIwy = 0.0;
            foreach ( SpcSegment seg in this._segments )
            {
                // w is indexed by node position in _segmentNodes, so every segment end node has to
                // be in that list.
                double wStart = w[ this._segmentNodes.IndexOf( seg.StartPoint ) ];
                double wEnd = w[ this._segmentNodes.IndexOf( seg.EndPoint ) ];
                Point2D ptStartP = this.mAxis.ToLocal( seg.StartPoint.Coordinate );
                Point2D ptEndP = this.mAxis.ToLocal( seg.EndPoint.Coordinate );
                double thickness = seg.Thickness;
                double length = seg.Length;
                this.mIwx += 1.0 / 3.0 * ( wStart * ptStartP.Y + wEnd * ptEndP.Y ) * thickness * length + 1.0 / 6.0 * ( wStart * ptEndP.Y + wEnd * ptStartP.Y ) * thickness * length;
                this.mIwy += 1.0 / 3.0 * ( wStart * ptStartP.X + wEnd * ptEndP.X ) * thickness * length + 1.0 / 6.0 * ( wStart * ptEndP.X + wEnd * ptStartP.X ) * thickness * length;
            }
        }

        /// <summary>
        /// Shear centre in the principal frame from the sectorial linear moments and principal
        /// moments, so CalculateSectorialLinearMoments and CalculatePrincipalInertias must run
        /// first.
        /// </summary>
        public void CalculateShearCenter()
        {
            this.mRscP = this.mIwx / this.mIrrP;
            this.mTscP = -this.mIwy / this.mIttP;
        }

        public void CalculateWarpingConstant()
        {
            this.mCw = 0.0;

            // Pole at the shear centre: its principal offsets are rotated by the principal angle
            // and added to the gravity centre, giving global coordinates.
            CAxis ax = new CAxis( new Point2D( this.mGravityCenter.X + this.mRscP * mCosAngleP - this.mTscP * this.mSinAngleP, this.mGravityCenter.Y + mRscP * this.mSinAngleP + this.mTscP * this.mCosAngleP ) );

            CSectorialCoordinates w = new CSectorialCoordinates( this._segmentNodes, this._segments );
            w.Calculate( ax );

            double integration = 0.0;
            foreach ( SpcSegment seg in this._segments )
            {
                double wStart = w[ this._segmentNodes.IndexOf( seg.StartPoint ) ];
                double wEnd = w[ this._segmentNodes.IndexOf( seg.EndPoint ) ];
                double thickness = seg.Thickness;
                double length = seg.Length;
                integration += ( wStart + wEnd ) * thickness * length;
            }
            // Mean sectorial coordinate weighted by t·L over the wall area; subtracting it below
            // makes w average to zero.
            integration /= ( 2.0 * this.mAreaThin );

            double[] arrNormalizedW = new double[ this._segmentNodes.Count ];
            int i;
            for ( i = 0; i < this._segmentNodes.Count; i++ )
            {
                arrNormalizedW[ i ] = w[ i ] - integration;
            }
            foreach ( SpcSegment seg in this._segments )
            {
                double wStart = arrNormalizedW[ this._segmentNodes.IndexOf( seg.StartPoint ) ];
                double wEnd = arrNormalizedW[ this._segmentNodes.IndexOf( seg.EndPoint ) ];
                double thickness = seg.Thickness;
                double length = seg.Length;
                // Exact integral of the square of a linear w: t·L·(wS² + wS·wE + wE²)/3. For wS 1,
                // wE −1, t 1 and L 2 that is 2/3.
                this.mCw += 1.0 / 3.0 * ( MathEx.Sqr( wStart ) + wStart * wEnd + MathEx.Sqr( wEnd ) ) * thickness * length;
            }
        }

        /// <summary>
        /// True when every segment line passes within 0.2 of its own thickness of the shear centre,
        /// measured in the principal frame, as for angles and tees whose legs all meet at one
        /// point.
        /// </summary>
        private bool AllSegmentsPassTroughtShearCenter()
        {
            Point2D ptSc = new Point2D( this.mRscP, this.mTscP );
            foreach ( SpcSegment seg in this._segments )
            {
                Point2D ptStart = this.mAxis.ToLocal( seg.StartPoint.Coordinate );
                Point2D ptEnd = this.mAxis.ToLocal( seg.EndPoint.Coordinate );
                if ( ptSc.DistanceToLine( ptStart, ptEnd ) > 0.2 * seg.Thickness )
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Runs only when every wall passes through the shear centre; the warping constant is then
        /// raised to at least Σ t³·L³/36, which for t 1 and L 6 is 6.
        /// </summary>
        public void CorrectDueToSecondaryWarping()
        {
            if ( !this.AllSegmentsPassTroughtShearCenter() )
                return;

            double Value = 0.0;
            foreach ( SpcSegment seg in this._segments )
            {
                Value += Math.Pow( seg.Thickness, 3.0 ) * Math.Pow( seg.Length, 3.0 ) / 36.0;
            }
            this.mCw = Math.Max( this.mCw, Value );
        }

        /// <summary>
        /// Open segments add t³·L/3; closed segments are pooled into a single cell whose area A and
        /// Σ L/t give Bredt's term 4A²/Σ(L/t). For a 10 by 10 cell of thickness 1, A is 100 and Σ
        /// L/t is 40, so J is 1000.
        /// </summary>
        public void CalculateThinWalledJandTormod()
        {
            this.mJ = 0;
            double A = 0.0;
            double Ceq = 0.0;
            double tMax = -MathEx.INFINITE;
            double tMin = MathEx.INFINITE;
            foreach ( SpcSegment seg in this._segments )
            {
                if ( seg.Closed )
                {
                    Point2D l = seg.EndPoint.Coordinate.GetMinus( seg.StartPoint.Coordinate );
                    // h is the signed distance from the global origin to the segment's line.
                    // Summing h·L/2 gives the signed cell area, wherever the origin lies.
                    double h = ( seg.StartPoint.Coordinate.X * l.Y - seg.StartPoint.Coordinate.Y * l.X ) / l.Length();
                    A += h * l.Length() / 2.0;
                    Ceq += seg.Length / seg.Thickness;
                    tMin = Math.Min( tMin, seg.Thickness );
                }
                else
                {
                    tMax = Math.Max( tMax, seg.Thickness );
                    this.mJ += ( 1.0 / 3.0 ) * seg.Length * Math.Pow( seg.Thickness, 3.0 );
                }
            }

            // Taking the absolute value makes the cell area independent of the loop's direction.
            A = Math.Abs( A );
            this.mTormod = 0.0;
            if ( Ceq > MathEx.ZERO )
            {
                this.mJ = this.mJ + 4 * A * A / Ceq;
                if ( A > MathEx.ZERO )
                {
                    // For the 10 by 10 cell this is 1/(2·100·1) = 0.005.
                    this.mTormod = 1.0 / ( 2.0 * A * tMin );
                }
            }
            // The open-wall ratio t/J competes with the cell value; with no open segments tMax is
            // still −INFINITE and this ratio is negative. For one open plate 10 long and 1 thick,
            // J is 10/3 and mTormod 0.3.
            this.mTormod = Math.Max( this.mTormod, tMax / this.mJ );
        }

        /// <summary>
        /// Coefficient 1/3 − 0.21·R·(1 − R⁴/12) with R the short-to-long side ratio, so Width and
        /// Height may come in either order; a square gives R 1 and about 0.141, and zero Height
        /// gives 0.
        /// </summary>
        private double Alpha( double Width, double Height )
        {
            if ( Height > MathEx.ZERO )
            {
                double R = Width / Height;
                if ( R > 1.0 ) R = 1.0 / R;
                return 1.0 / 3.0 - 0.21 * R * ( 1.0 - Math.Pow( R, 4 ) / 12 );
            }
            return 0.0;
        }

        /// <summary>
        /// Halves each sum, divides it by the matching principal moment and subtracts the shear
        /// centre coordinate; when a moment is zero the previous value of that field is kept.
        /// </summary>
        public void Calculatejrjt()
        {
            double Sum1 = 0.0;
            double Sum2 = 0.0;
            foreach ( SpcSegment seg in this._segments )
            {
                double jrs, jts;
                seg.Calculatejrjt( this.mAxis, out jrs, out jts );
                Sum1 += jrs;
                Sum2 += jts;
            }
            if ( !MathEx.IsZero( this.mIrrP ) )
                this.mJrrP = Sum1 / 2.0 / this.mIrrP - this.mTscP;
            if ( !MathEx.IsZero( this.mIttP ) )
                this.mJttP = Sum2 / 2.0 / this.mIttP - this.mRscP;
        }

        public void CalculatePolarRadiousOfGyration()
        {
            // r0² = (IU + IV)/A + xB² + yB²; for IU 300, IV 100, A 10, xB 3 and yB 4 that is 40 +
            // 25 = 65, so r0 is about 8.06.
            this.mr0 = Math.Sqrt( this.mIrrP / this.mAreaThin + this.mRscP * this.mRscP + this.mIttP / this.mAreaThin + this.mTscP * this.mTscP );
        }

        /// <summary>
        /// A vertical web 20 high and 1 thick adds 20 to mAwt and nothing to mAwr.
        /// </summary>
        public void CalculateAwrandAwt()
        {
            this.mAwr = 0.0;
            this.mAwt = 0.0;
            foreach ( SpcSegment seg in this._segments )
            {
                this.mAwt += Math.Abs( seg.EndPoint.Coordinate.Y - seg.StartPoint.Coordinate.Y ) * seg.Thickness;
                this.mAwr += Math.Abs( seg.EndPoint.Coordinate.X - seg.StartPoint.Coordinate.X ) * seg.Thickness;
            }
        }

        /// <summary>
        /// Frame with u along (CosAngle, SinAngle) and v perpendicular, origin at Center; each
        /// segment reports its area for that frame, and the results are added to Area, which the
        /// caller zeroes.
        /// </summary>
        private void AccumulatedPositiveArea( double CosAngle, double SinAngle, Point2D Center, ref double Area )
        {
            CAxis paxis = new CAxis( new Point2D( CosAngle, SinAngle ), new Point2D( -SinAngle, CosAngle ), Point2D.UNITARY_Z, Center );
            double ar;
            foreach ( SpcSegment seg in this._segments )
            {
                seg.CalculatePositiveArea( paxis, out ar );
                Area += ar;
            }
        }

        /// <summary>
        /// Moves the test point X from the gravity centre along global X and takes the segment
        /// areas for frames (0, 1) and (0, −1), mirror images about that point;
        /// CalculatePlasticCenter searches for the X at which the difference is zero.
        /// </summary>
        private double PlasticDifferentialAreaAlongX( double X )
        {
            Point2D igc = new Point2D( this.mGravityCenter.X + X, this.mGravityCenter.Y );
            double AreaPos = 0.0;
            this.AccumulatedPositiveArea( 0, 1, igc, ref AreaPos );
            double AreaNeg = 0.0;
            this.AccumulatedPositiveArea( 0.0, -1.0, igc, ref AreaNeg );
            return AreaPos - AreaNeg;
        }

        /// <summary>
        /// Same with a shift along global Y and frames (1, 0) and (−1, 0).
        /// </summary>
        private double PlasticDifferentialAreaAlongY( double Y )
        {
            Point2D igc = new Point2D( this.mGravityCenter.X, this.mGravityCenter.Y + Y );
            double AreaPos = 0.0;
            this.AccumulatedPositiveArea( 1, 0, igc, ref AreaPos );
            double AreaNeg = 0.0;
            this.AccumulatedPositiveArea( -1.0, 0.0, igc, ref AreaNeg );
            return AreaPos - AreaNeg;
        }

        /// <summary>
        /// The shift is along principal X, rotated into global coordinates by ToGlobal with false
        /// and added to the gravity centre; the two frames face opposite ways across the principal
        /// direction.
        /// </summary>
        private double PlasticDifferentialAreaAlongPrincipalX( double X )
        {
            Point2D igc = this.mAxis.ToGlobal( new Point2D( X, 0 ), false ) + this.mGravityCenter;
            double AreaPos = 0.0;
            this.AccumulatedPositiveArea( -this.mSinAngleP, this.mCosAngleP, igc, ref AreaPos );
            double AreaNeg = 0.0;
            this.AccumulatedPositiveArea( this.mSinAngleP, -this.mCosAngleP, igc, ref AreaNeg );
            return AreaPos - AreaNeg;
        }

        private double PlasticDifferentialAreaAlongPrincipalY( double Y )
        {
            Point2D igc = this.mAxis.ToGlobal( new Point2D( 0, Y ), false ) + this.mGravityCenter;
            double AreaPos = 0.0;
            this.AccumulatedPositiveArea( this.mCosAngleP, this.mSinAngleP, igc, ref AreaPos );
            double AreaNeg = 0.0;
            this.AccumulatedPositiveArea( -this.mCosAngleP, -this.mSinAngleP, igc, ref AreaNeg );
            return AreaPos - AreaNeg;
        }

        /// <summary>
        /// Both Newton searches start from zero offset at the gravity centre, Y first and then X,
        /// each passed 1e-05 and 50; the two searches do not depend on each other.
        /// </summary>
        public void CalculatePlasticCenter()
        {
            CNewton Root = new CNewton();
            Root.onGetFunctionY = new DonGetFunctionY( this.PlasticDifferentialAreaAlongY );
            double deltaY = 0.0;
            Root.Root( ref deltaY, 1e-05, 50 );
            Root.onGetFunctionY = new DonGetFunctionY( this.PlasticDifferentialAreaAlongX );
            double deltaX = 0.0;
            Root.Root( ref deltaX, 1e-05, 50 );
            this.mPlasticCenter = new Point2D( this.mGravityCenter.X + deltaX, this.mGravityCenter.Y + deltaY );
        }

        /// <summary>
        /// Frame axes given as three-component vectors with origin at Center; each segment's
        /// plastic modulus for the frame is added to ZP, which the caller zeroes.
        /// </summary>
        private void AccumulatePlasticModulus( double CosAngle, double SinAngle, Point2D Center, ref double ZP )
        {
            CAxis ax = new CAxis( new Point2D( CosAngle, SinAngle, 0 ), new Point2D( -SinAngle, CosAngle, 0 ), Point2D.UNITARY_Z, Center );
            double Zpp;
            foreach ( SpcSegment seg in this._segments )
            {
                seg.CalculatePlasticModulus( ax, out Zpp );
                ZP += Zpp;
            }
        }

        //Since we moved in to negative origin, We need to get ZX AND ZY modulii by converting 180 degree ()
        public void CalculatePlasticModulus()
        {
            // Each modulus sums the contributions from a frame and from its half-turned mirror,
            // both at the plastic centre, so both sides of the axis are counted.
            this.mZrr = 0.0;
            this.AccumulatePlasticModulus( 1.0, 0.0, this.mPlasticCenter, ref this.mZrr );
            this.AccumulatePlasticModulus( -1.0, 0.0, this.mPlasticCenter, ref this.mZrr );
            this.mZtt = 0.0;
            this.AccumulatePlasticModulus( 0, 1, this.mPlasticCenter, ref this.mZtt );
            this.AccumulatePlasticModulus( 0, -1, this.mPlasticCenter, ref this.mZtt );
        }

        /// <summary>
        /// Same search as CalculatePlasticCenter but along principal directions; the offset found
        /// is converted back with ToGlobal and the gravity centre, so mAxis and the principal angle
        /// must already be set.
        /// </summary>
        public void CalculatePrincipalPlasticCenter()
        {
            CNewton Root = new CNewton();
            Root.onGetFunctionY = new DonGetFunctionY( this.PlasticDifferentialAreaAlongPrincipalY );
            double deltaY = 0.0;
            Root.Root( ref deltaY, 1e-05, 50 );
            Root.onGetFunctionY = new DonGetFunctionY( this.PlasticDifferentialAreaAlongPrincipalX );
            double deltaX = 0.0;
            Root.Root( ref deltaX, 1e-05, 50 );
            this.mPrincipalPlasticCenter = this.mAxis.ToGlobal( new Point2D( deltaX, deltaY ), false ) + this.mGravityCenter;
        }

        public void CalculatePrincipalPlasticModulus()
        {
            // Same pairing as CalculatePlasticModulus, in the principal directions and at the
            // principal plastic centre.
            this.mZrrP = 0.0;
            this.AccumulatePlasticModulus( this.mCosAngleP, this.mSinAngleP, this.mPrincipalPlasticCenter, ref this.mZrrP );
            this.AccumulatePlasticModulus( -this.mCosAngleP, -this.mSinAngleP, this.mPrincipalPlasticCenter, ref this.mZrrP );
            this.mZttP = 0.0;
            this.AccumulatePlasticModulus( -this.mSinAngleP, this.mCosAngleP, this.mPrincipalPlasticCenter, ref this.mZttP );
            this.AccumulatePlasticModulus( this.mSinAngleP, -this.mCosAngleP, this.mPrincipalPlasticCenter, ref this.mZttP );
        }
        #endregion
    }
}
