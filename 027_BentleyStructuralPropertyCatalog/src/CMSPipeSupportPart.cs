/*
 * Describes one closed cross-section region and derives its outline and section properties from
 * it. The region is a circle, ellipse or circular shell given by centre and radii, or a polygon. A
 * polygon comes either from construction points with optional rounded or elliptical corners, or
 * from thin-walled segments that are offset into outlines and merged by a PolygonClipper. The
 * outline is built lazily into the base regionPoints, and every Add call clears it. Area, centroid
 * and perimeters are cached separately until ClearGeometry runs. Openings are child parts wound
 * opposite to solid outlines so that their signed areas subtract. A chain of public Calculate
 * methods fills the m fields from the segments, and each method reads fields that earlier ones
 * set.
 */
using System;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Structural.PropertyCatalog.Calc;
using System.Linq;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Which constructor runs fixes the region type passed to the base class. CreateBoundary and
    /// CalculateAreaAndCentroied switch on that type. Polygonal parts then branch again on
    /// Segmented and ClosedSegment.
    /// </summary>
    [ComVisibleAttribute(false)]
    public class CMSPipeSupportPart : SpcClosedRegion
    {
        /// <summary>
        /// Set only by SetParent, which also marks this part as an opening.
        /// </summary>
        private CMSPipeSupportPart _parent = null;
        private string _ID = string.Empty;
        /// <summary>
        /// Handed on to every opening this part creates, so child openings share the same owner
        /// model.
        /// </summary>
        private CMSPipeSupportModel _owner;
        /// <summary>
        /// A value of 0 means "not yet computed": Perimeter recomputes while it is 0, and
        /// ClearGeometry resets it to 0.
        /// </summary>
        private double _perimeter = 0.0F;
        /// <summary>
        /// Same 0-means-unset rule as _perimeter. A shape with no openings computes 0 here, so each
        /// InternalPerimeter read recomputes.
        /// </summary>
        private double _internalPerimeter = 0.0F;
        private bool _bOpening = false;
        private double _e = 1.0F;

        /// <summary>
        /// Chooses the segment-based outline over the construction-point outline. Setting it does
        /// not clear regionPoints, so it must be set before the boundary is first built.
        /// </summary>
        private bool _bSegmented = false;
        /// <summary>
        /// Null until the first AddSegmentPoint. CreateExtraSegments appends arc nodes here, and
        /// the sectorial calculations look up each segment end by its index in this list.
        /// </summary>
        private List<SpcSegmentNode> _segmentNodes;
        /// <summary>
        /// Main chain in the order AddSegment was called. Neighbouring entries are treated as
        /// joined when outlines are mitred, and the last one wraps to the first for closed
        /// sections.
        /// </summary>
        private LinkedList<SpcSegment> _segments = null;
        /// <summary>
        /// Extra segment chains, indexed by the branchIndex given to AddBranch. Each is outlined on
        /// its own and unioned with the main outline.
        /// </summary>
        private List<LinkedList<SpcSegment>> _branches = null;
        private bool _bClosedSegment = false;
        /// <summary>
        /// Null marks the area and centroid cache as empty; Area and Centroid fill it on first
        /// read.
        /// </summary>
        private double? _area = null;
        private SpcPoint _centroied = new SpcPoint();
        private double _Mu = 0.3;
        /// <summary>
        /// Corner list for non-segmented polygons, in insertion order; each point may carry a root
        /// radius or parabolic-fit data.
        /// </summary>
        private List<SpcConstructionPoint> _ConstructionBoundary = new List<SpcConstructionPoint>();
        /// <summary>
        /// Every opening keyed by its generated ID. It includes user-added and constructor-created
        /// openings as well as contours produced by the clipper.
        /// </summary>
        private Dictionary<string, CMSPipeSupportPart> _openings = new Dictionary<string, CMSPipeSupportPart>();
        /// <summary>
        /// IDs of openings made by the clipper during boundary building, so a rebuild can drop
        /// exactly those and leave other openings alone.
        /// </summary>
        private List<string> _generatedOpeningIds = new List<string>();
        //--------------- Dimeansion line implementation block -------------------
        private List<SpcDimensionLine> _dimensionLines = null;
        //-------------------------------------------------------------------------

        private double mAreaThin;
        /// <summary>
        /// This field and the m fields that follow hold thin-walled results; each is valid only
        /// after its Calculate method has run in order.
        /// </summary>
        private Point2D mGravityCenter;
        private double mMaxx;
        private double mMinx;
        private double mMaxy;
        private double mMiny;
        private Point2D mGeometricalCenter;
        private double mRgc;
        private double mTgc;
        private double mIrr;
        private double mItt;
        private double mIrt;
        private double mSrrPos;
        private double mSrrNeg;
        private double mSttPos;
        private double mSttNeg;
        private double mIrrP;
        private double mIttP;
        private double mAngleP;
        private double mCosAngleP;
        private double mSinAngleP;
        private CAxis mAxis;
        private double mMaxxP;
        private double mMinxP;
        private double mMaxyP;
        private double mMinyP;
        private double mSrrPPos;
        private double mSrrPNeg;
        private double mSttPPos;
        private double mSttPNeg;
        private double mIwx;
        private double mIwy;
        private double mRscP;
        private double mTscP;
        private double mCw;
        private double mJ;
        private double mTormod;
        private double mJrrP;
        private double mJttP;
        private double mr0;
        private double mAwr;
        private double mAwt;
        private Point2D mPlasticCenter;
        private Point2D mPrincipalPlasticCenter;
        private double mZrr;
        private double mZtt;
        private double mZrrP;
        private double mZttP;

        /// <summary>
        /// Polygonal part. The dimension line list stays null here until AddDimensionLine creates
        /// it.
        /// </summary>
        internal CMSPipeSupportPart(CMSPipeSupportModel owner, bool bOpening)
            : base(SpcClosedRegionType.Polygonal)
        {
            _ID = System.Guid.NewGuid().ToString();
            _owner = owner;
            _bOpening = bOpening;
        }

        /// <summary>
        /// Circular part: A and B both take the radius; CreateBoundary and the area code force B =
        /// A again before use.
        /// </summary>
        internal CMSPipeSupportPart(CMSPipeSupportModel owner, double cx, double cy, double radius, bool bOpening)
            : base(SpcClosedRegionType.Circular)
        {
            _ID = System.Guid.NewGuid().ToString();
            _owner = owner;
            _center.X = cx;
            _center.Y = cy;
            base.A = radius;
            base.B = radius;
            _bOpening = bOpening;
            
            _dimensionLines      = new List<SpcDimensionLine>();
        }

        /// <summary>
        /// Circular shell whose radius is the wall's mid-line. The boundary uses radius +
        /// thickness/2 and the hole uses radius - thickness/2. Example: radius 10 and thickness 2
        /// give an outer edge of 11 and an opening of radius 9.
        /// </summary>
        internal CMSPipeSupportPart(CMSPipeSupportModel owner, double cx, double cy, double radius, double thickness)
            : base(SpcClosedRegionType.CircularShell)
        {
            _ID = System.Guid.NewGuid().ToString();
            _owner = owner;
            _center.X = cx;
            _center.Y = cy;
            base.A = radius;
            base.B = radius;
            base.Thickness = thickness;
            _bOpening = false;
            _dimensionLines = new List<SpcDimensionLine>();

            // Stored in _openings but not in _generatedOpeningIds, so RemoveGeneratedOpenings
            // never removes this inner circle.
            CMSPipeSupportPart cmsOpening = new CMSPipeSupportPart(_owner, cx, cy, radius - thickness / 2, true);
            _openings.Add(cmsOpening.ID, cmsOpening);
        }

        /// <summary>
        /// Elliptical part with semi-axes a along x and b along y; rotation is always 0 in the
        /// boundary code.
        /// </summary>
        internal CMSPipeSupportPart(CMSPipeSupportModel owner, double cx, double cy, double a, double b, bool bOpening)
            : base(SpcClosedRegionType.Elliptical)
        {
            _ID = System.Guid.NewGuid().ToString();
            _owner = owner;
            _center.X = cx;
            _center.Y = cy;
            base.A = a;
            base.B = b;
            _bOpening = bOpening;
            
            _dimensionLines      = new List<SpcDimensionLine>();
        }

        /// <summary>
        /// Turns this part into an opening of parent. The opening flag decides which way its
        /// outline is wound, so call this before the boundary is built.
        /// </summary>
        internal void SetParent(CMSPipeSupportPart parent)
        {
            _bOpening = true;
            _parent = parent;
        }

        /// <summary>
        /// For segmented polygons, true selects the closed-loop outline (outer minus inner offset)
        /// and false the open-chain outline.
        /// </summary>
        internal bool ClosedSegment
        {
            get
            {
                return _bClosedSegment;
            }
            set
            {
                _bClosedSegment = value;
            }
        }

        public Double Mu
        {
            set
            {
                _Mu = value;
            }
            get
            {
                return _Mu;
            }
        }
        public bool Segmented
        {
            get
            {
                return _bSegmented;
            }
            set
            {
                _bSegmented = value;
            }
        }
        public double E
        {
            get
            {
                return _e;
            }
            set
            {
                _e = value;
            }
        }
        public Dictionary<string, CMSPipeSupportPart> Openings
        {
            get
            {
                return _openings;
            }
        }
        /// <summary>
        /// Builds the outline on first read and again after any Add call has cleared regionPoints;
        /// later reads return the same cached list.
        /// </summary>
        public SpcPointList HiResBoundaryPoints
        {
            get
            {
                if (base.regionPoints.Count == 0)
                {
                    CreateBoundary();
                }
                return base.regionPoints;
            }
        }

        /// <summary>
        /// For segmented parts this is the same list as HiResBoundaryPoints. Otherwise it returns
        /// the raw construction corners with their root radii and no fillet expansion.
        /// </summary>
        public SpcPointList VeryHighResBoundaryPoints
        {
            get
            {
                if (_bSegmented)
                {
                    if (base.regionPoints.Count == 0)
                    {
                        CreateBoundary();
                    }
                    return base.regionPoints;
                }
                return GetVerHighResPoints();
            }
        }

        /// <summary>
        /// Callers get a read-only view, so corners can only be added through
        /// AddBoundaryConstructionPoint, which also clears the cached outline.
        /// </summary>
        public SpcReadOnlyCollection<SpcConstructionPoint> ConstructionBoundary
        {
            get
            {
                return SpcReadOnlyCollection<SpcConstructionPoint>.AsReadOnly(_ConstructionBoundary);
            }
        }
        
        public string ID
        {
            get { return _ID; }
        }

        public bool IsOpening
        {
            get
            {
                return _bOpening;
            }
        }
        public CMSPipeSupportPart Parent
        {
            get
            {
                return _parent;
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
        /// Computed lazily. Adding points does not reset _area, so ClearGeometry must run before a
        /// changed shape reports its new area.
        /// </summary>
        public double Area
        {
            get
            {
                if (!_area.HasValue)
                {
                    CalculateAreaAndCentroied();
                }
                return _area.Value;;
            }
        }
        public SpcPoint Centroid
        {
            get
            {
                if (!_area.HasValue)
                {
                    CalculateAreaAndCentroied();
                }
                return _centroied;
            }
        }
        /// <summary>
        /// Recomputed whenever the cached value is 0, which is also how ClearGeometry invalidates
        /// it.
        /// </summary>
        public double Perimeter
        {
            get
            {
                if (0.0F == _perimeter)
                {
                    CalculateAreaAndCentroied();
                }
                return _perimeter;
            }
        }
        /// <summary>
        /// Total edge length of all openings; for a part with no openings this stays 0 and is
        /// recomputed on every read.
        /// </summary>
        public double InternalPerimeter
        {
            get
            {
                if (0.0F == _internalPerimeter)
                {
                    CalculateAreaAndCentroied();
                }
                return _internalPerimeter;
            }
        }

        /// <summary>
        /// Returns null for an empty chain rather than an empty list.
        /// </summary>
        public LinkedList<SpcSegment> SpcSegment
        {
            get
            {
                if (this._segments.Count == 0) return null;
                else return this._segments;
            }
        }

        public List<SpcSegmentNode> SpcSegmentNodes
        {
            get
            {
                if (this._segmentNodes.Count == 0) return null;
                else return this._segmentNodes;
            }
        }
        /// <summary>
        /// Angle at p2 between the rays to p1 and p3, from the arccosine of the dot product over
        /// the product of lengths, in the range 0 to pi. Example: p1=(0,1), p2=(0,0), p3=(1,0)
        /// gives dot 0, so pi/2.
        /// </summary>
        private double GetAngle(Point2D p1, Point2D p2, Point2D p3)
        {
            double x1 = p1.X - p2.X;
            double y1 = p1.Y - p2.Y;
            double x2 = p3.X - p2.X;
            double y2 = p3.Y - p2.Y;
            double dot = x1 * x2 + y1 * y2;
            double det = Math.Sqrt(Math.Pow(x1, 2) + Math.Pow(y1, 2)) * Math.Sqrt(Math.Pow(x2, 2) + Math.Pow(y2, 2));
            double angle = Math.Acos(dot / det);
            return angle;
        }
        /// <summary>
        /// Elliptical corner: replaces the corner pt2 with nPts points. The first lies on pt1–pt2
        /// at distance major before pt2, and the last lies on pt2–pt3 at distance minor past pt2.
        /// The centre is where the perpendiculars at those two points meet.
        /// </summary>
        private Point2D[] CalcCurvePoint(Point2D pt1, Point2D pt2, Point2D pt3, double major, double minor, int nPts)
        {
            Point2D[] pArray = new Point2D[nPts];
            Line2D myline1 = new Line2D(pt1, pt2);
            Line2D myline2 = new Line2D(pt2, pt3);
            // Parameter (L - major)/L on line1, so a corner leg of length 10 with major 3 puts the
            // first point at 0.7 of the way from pt1.
            pArray[0] = myline1.GetpointInTheLine((myline1.GetLength() - major) / myline1.GetLength());
            pArray[nPts - 1] = myline2.GetpointInTheLine(minor / myline2.GetLength());

            // Perpendiculars through both end points; their intersection, written into xCenter and
            // yCenter, is the centre of the quarter ellipse.
            Line2D myline3 = myline2.CreatePerpendicularLine(pArray[nPts - 1]);
            Line2D myline4 = myline1.CreatePerpendicularLine(pArray[0]);

            double xCenter = 0.0;
            double yCenter = 0.0;
            myline4.GetIntersection(myline3, ref xCenter, ref yCenter);
            // Fills only the interior slots 1..nPts-2; the two ends were set above.
            for (int i = 0; i < nPts - 2; i++)
            {
                double tempMajor = major;
                double tempMinor = minor;
                // Steps down from pi/2 in nPts-1 equal parts. Example: nPts=5 gives pi/2, 3pi/8
                // and pi/4 for slots 1 to 3.
                double currAngle = Math.PI / 2 - i * (Math.PI / 2) / (nPts - 1);
                double rotAngle = 0.0;
                // These direction tests choose the quadrant. Cases where pt3 is right of or left
                // of pt2 swap the two semi-axes and start from pi, and some cases add a pi
                // rotation.
                if (pt2.Y < pt3.Y && pt2.X - pt3.X < 1e-9)
                {
                    rotAngle = Math.PI;
                }
                else if (pt2.X < pt3.X && pt2.Y - pt3.Y < 1e-9)
                {
                    currAngle = Math.PI - i * (Math.PI / 2) / (nPts - 1);
                    tempMinor = major;
                    tempMajor = minor;
                }

                else if (pt2.X > pt3.X && pt2.Y - pt3.Y < 1e-9)
                {
                    currAngle = Math.PI - i * (Math.PI / 2) / (nPts - 1);
                    tempMinor = major;
                    tempMajor = minor;
                    rotAngle = Math.PI;
                }

                // Point on the ellipse with semi-axes tempMajor and tempMinor at currAngle,
                // rotated by rotAngle about the computed centre.
                pArray[i + 1].X = xCenter + tempMajor * Math.Cos(currAngle) * Math.Cos(rotAngle) -
                                                tempMinor * Math.Sin(currAngle) * Math.Sin(rotAngle);
                pArray[i + 1].Y = yCenter + tempMajor * Math.Cos(currAngle) * Math.Sin(rotAngle) +
                                                tempMinor * Math.Sin(currAngle) * Math.Cos(rotAngle);

            }
            return pArray;
        }

        /// <summary>
        /// Circular fillet of radius rootRadius at corner pt2. It returns null when the radius is
        /// longer than either leg, and GetProperRootRadius is used beforehand to avoid that.
        /// </summary>
        private Point2D[] CalcCurvePoint(Point2D pt1, Point2D pt2, Point2D pt3, double rootRadius, int nPts)
        {
            Line2D line1 = new Line2D((Point2D)pt2, (Point2D)pt1);
            Line2D line2 = new Line2D((Point2D)pt2, (Point2D)pt3);
            // Validate Roundoff Radius
            if (rootRadius > line1.GetLength() || rootRadius > line2.GetLength())
                return null;
            Point2D[] pArray = new Point2D[nPts];
            double angle = GetAngle(pt1, pt2, pt3);
            // Tangent distance from the corner is r/tan(angle/2). Example: pt1=(0,10), pt2=(0,0),
            // pt3=(10,0), r=2 gives angle pi/2, offset 2, and tangent points (0,2) and (2,0).
            double offsetLength = rootRadius / Math.Tan(angle / 2.0);
            pArray[0] = (Point2D)line1.GetpointInTheLine((offsetLength / line1.GetLength()));
            pArray[nPts - 1] = (Point2D)line2.GetpointInTheLine((offsetLength / line2.GetLength()));
            Point2D point = new Point2D();
            point.X = (((Point2D)pArray[0]).X + ((Point2D)pArray[nPts - 1]).X) / 2.0;
            point.Y = (((Point2D)pArray[0]).Y + ((Point2D)pArray[nPts - 1]).Y) / 2.0;
            // a is the distance from the corner to the arc centre and b the distance to the chord
            // midpoint, so scaling the midpoint direction by a/b reaches the centre. In the
            // example a=2·sqrt2, b=sqrt2, midpoint (1,1), centre (2,2).
            double a = Math.Sqrt(offsetLength * offsetLength + rootRadius * rootRadius);
            double b = Math.Sqrt((point.X - pt2.X) * (point.X - pt2.X) + (point.Y - pt2.Y) * (point.Y - pt2.Y));
            Point2D center = new Point2D();
            center.X = pt2.X + (a * (point.X - pt2.X)) / b;
            center.Y = pt2.Y + (a * (point.Y - pt2.Y)) / b;

            // Calculate the point at arc center
            int nMidIndex = nPts / 2;
            Line2D line3 = new Line2D(center, (Point2D)pt2);
            pArray[nMidIndex] = (Point2D)line3.GetpointInTheLine((rootRadius / line3.GetLength()));
            // Calculte points on both sides of arc center
            int nCount = (nPts - 3) / 2;
            for (int i = 0; i < nCount; i++)
            {
                Line2D tempLine = new Line2D(pArray[0], (Point2D)pt2);
                Point2D pt = tempLine.GetpointInTheLine((double)(i + 1) * (1.0 / (nCount + 1)));
                Line2D newLine = new Line2D(center, pt);
                pArray[i + 1] = newLine.GetpointInTheLine((rootRadius / newLine.GetLength()));
                tempLine = new Line2D((Point2D)pt2, pArray[nPts - 1]);
                pt = tempLine.GetpointInTheLine((double)(i + 1) * (1.0 / (nCount + 1)));
                newLine = new Line2D(center, pt);
                pArray[nMidIndex + (i + 1)] = newLine.GetpointInTheLine((rootRadius / newLine.GetLength()));
            }
            return pArray;
        }

        /// <summary>
        /// Intersection of the infinite lines through pt1–pt2 and pt3–pt4, or null when they are
        /// exactly parallel. Example: (0,0)-(2,0) with (1,-1)-(1,1) gives denom 4 and returns
        /// (1,0).
        /// </summary>
        private SpcPoint CalculateInterpipeSupport(Point2D pt1, Point2D pt2, Point2D pt3, Point2D pt4)
        {
            SpcPoint ptIntersect = null;
            double denom = (pt4.Y - pt3.Y) * (pt2.X - pt1.X) - (pt4.X - pt3.X) * (pt2.Y - pt1.Y);

            if (denom != 0)
            {
                ptIntersect = new SpcPoint();
                ptIntersect.X = pt1.X + ((pt2.X - pt1.X) * ((pt4.X - pt3.X) * (pt1.Y - pt3.Y) - (pt4.Y - pt3.Y) * (pt1.X - pt3.X))) / denom;
                ptIntersect.Y = pt1.Y + ((pt2.Y - pt1.Y) * ((pt4.X - pt3.X) * (pt1.Y - pt3.Y) - (pt4.Y - pt3.Y) * (pt1.X - pt3.X))) / denom;
            }
            return ptIntersect;
        }

        /// <summary>
        /// Outer edge of a shell as 60 points. The inner edge is the opening created in the
        /// constructor. The min and max values are reset here but not updated by this loop.
        /// </summary>
        private void CreateCircularShellBoundary()
        {
            double rotation = 0;
            base.maxX = base.maxY = double.MinValue;
            base.minX = base.minY = double.MaxValue;

            int nPts = 60;

            int nPtsMax = nPts;

            base.regionPoints.Clear();


            // A is the mid-line radius, so this is the outer face.
            double rPts = A + Thickness / 2;



            // Rotation is fixed at 0, so theta is 0 and the rotation terms reduce to a plain
            // circle.
            double theta = (-rotation) * Math.PI / 180;

            double sinTheta = Math.Sin(theta);

            double cosTheta = Math.Cos(theta);



            double angle2 = 2 * Math.PI / nPts;

            for (int iModel = 0; iModel < nPtsMax; iModel++)
            {

                double sinAngleModel = Math.Sin(angle2 * iModel);

                double cosAngleModel = Math.Cos(angle2 * iModel);



                double xModel = _center.X + (rPts * cosAngleModel * cosTheta - rPts * sinAngleModel * sinTheta);

                double yModel = _center.Y + (rPts * cosAngleModel * sinTheta + rPts * sinAngleModel * cosTheta);

                // Each point is named by the character whose code is iModel + 1.
                regionPoints.Add(Convert.ToChar(iModel + 1).ToString(), xModel, yModel);



            }
        }

        /// <summary>
        /// 60 points around the ellipse at equal parameter steps of 6 degrees, counter-clockwise in
        /// a y-up frame.
        /// </summary>
        private void CreateEllipticalRegionBoundary()
        {
            double rotation = 0;
            base.maxX = base.maxY = double.MinValue;
            base.minX = base.minY = double.MaxValue;

            int nPts    = 60;

            int nPtsMax = nPts;

            base.regionPoints.Clear();


            double theta = (-rotation) * Math.PI / 180;
            double sinTheta = Math.Sin(theta);
            double cosTheta = Math.Cos(theta);

            double angle2 = 2 * Math.PI / nPts;
            for (int iModel = 0; iModel < nPtsMax; iModel++)
            {
                double sinAngleModel = Math.Sin(angle2 * iModel);
                double cosAngleModel = Math.Cos(angle2 * iModel);

                double xModel = _center.X + (A * cosAngleModel * cosTheta - B * sinAngleModel * sinTheta);
                double yModel = _center.Y + (A * cosAngleModel * sinTheta + B * sinAngleModel * cosTheta);

                // Openings are built by inserting each point at the front, which reverses them to
                // clockwise. That way their shoelace sums are negative and subtract in the polygon
                // area code.
                if (_bOpening)
                    regionPoints.Insert(0, Convert.ToChar(iModel + 1).ToString(), xModel, yModel);
                else
                    regionPoints.Add(Convert.ToChar(iModel + 1).ToString(), xModel, yModel);

            }
        }

        /// <summary>
        /// Halves the radius until it fits both legs of the corner. Example: radius 8 with legs 5
        /// and 10 gives 8 &gt; 5, then 4, which fits, so 4 is returned.
        /// </summary>
        private double GetProperRootRadius(Point2D pt1, Point2D pt2, Point2D pt3, double rootRadius)
        {
            double rootRadii = rootRadius;
            Line2D line1 = new Line2D((Point2D)pt2, (Point2D)pt1);
            Line2D line2 = new Line2D((Point2D)pt2, (Point2D)pt3);
            // Validate Roundoff Radius
            if (rootRadius > line1.GetLength() || rootRadius > line2.GetLength())
            {
                rootRadii = rootRadii / 2.0;
                return GetProperRootRadius(pt1, pt2, pt3, rootRadii);
            }
            return rootRadii;
        }
        /// <summary>
        /// Turns the construction corners into region points, expanding rounded and elliptical
        /// corners into arc points. Solid outlines are written counter-clockwise and openings
        /// clockwise.
        /// </summary>
        private void CreateNonSegmentedPolygonRegionBoundary()
        {
            base.maxX = base.maxY = double.MinValue;
            base.minX = base.minY = double.MaxValue;

            int nPts = _ConstructionBoundary.Count;
            base.regionPoints.Clear();
            char iModel = 'A';
            bool bClockWise = false;

            // Twice the signed shoelace area; a negative value means the corners were given
            // clockwise in a y-up frame.
            double area = 0;
            SpcConstructionPoint pt3d = null;
            SpcConstructionPoint pt3d_n = null;
            for (int i = 0; i < nPts; i++)
            {
                if (i == (nPts - 1))
                {
                    pt3d = _ConstructionBoundary[i];
                    pt3d_n = _ConstructionBoundary[0];
                }
                else
                {
                    pt3d = _ConstructionBoundary[i];
                    pt3d_n = _ConstructionBoundary[i + 1];
                }
                area += (((double)pt3d.X * (double)pt3d_n.Y) - ((double)pt3d_n.X * (double)pt3d.Y));
            }
            // bClockWise here means "reverse on output". A clockwise solid or a counter-clockwise
            // opening is written by inserting at the front, which flips its order.
            if (area < 0)
            {
                if (_bOpening == false)
                    bClockWise = true;
            }
            else
            {
                if (_bOpening == true)
                    bClockWise = true;
            }

            for (int iCn = 0; iCn < nPts; iCn++)
            {
                SpcConstructionPoint pt = _ConstructionBoundary[iCn];
                // A plain corner carries no radius and no parabolic fit and is copied as one
                // point.
                if (0.0 == pt.RootRadious && !pt.ParabolicFit)
                {
                    if (bClockWise)
                        regionPoints.Insert(0, iModel.ToString(), pt.X, pt.Y);
                    else
                        regionPoints.Add(iModel.ToString(), pt.X, pt.Y);

                    base.minX = Math.Min(base.minX, pt.X);
                    base.maxX = Math.Max(base.maxX, pt.X);
                    base.minY = Math.Min(base.minY, pt.Y);
                    base.maxY = Math.Max(base.maxY, pt.Y);
                    iModel++;
                }
                else
                {
                    // Neighbours wrap around, so the first corner uses the last as its predecessor
                    // and the last uses the first as its successor.
                    SpcConstructionPoint pt3d_p = null;

                    if (iCn == 0)
                        pt3d_p = _ConstructionBoundary[_ConstructionBoundary.Count - 1];
                    else
                        pt3d_p = _ConstructionBoundary[iCn - 1];

                    SpcConstructionPoint pt3d_next = null;

                    if (iCn == _ConstructionBoundary.Count - 1)
                        pt3d_next = _ConstructionBoundary[0];
                    else
                        pt3d_next = _ConstructionBoundary[iCn + 1];

                    Point2D[] retPts;
                    if (pt.ParabolicFit == false)
                    {
                        // The radius is first shrunk to fit both legs, so the fillet call does not
                        // hit its null return for an oversize radius.
                        double rootRadii = GetProperRootRadius(pt3d_p.GetPoint2(), pt.GetPoint2(), pt3d_next.GetPoint2(), pt.RootRadious);
                        retPts = this.CalcCurvePoint(pt3d_p.GetPoint2(), pt.GetPoint2(), pt3d_next.GetPoint2(), rootRadii, pt.Smoothening);
                    }
                    else
                        retPts = this.CalcCurvePoint(pt3d_p.GetPoint2(), pt.GetPoint2(), pt3d_next.GetPoint2(), pt.Parabola_X, pt.Parabola_Y, pt.Smoothening);

                    // Every arc point updates the bounding box and gets the next letter name, the
                    // same as a plain corner.
                    for (int iTemp = 0; iTemp < retPts.Length; iTemp++)
                    {
                        if (bClockWise)
                            regionPoints.Insert(0, iModel.ToString(), retPts[iTemp].X, retPts[iTemp].Y);
                        else
                            regionPoints.Add(iModel.ToString(), retPts[iTemp].X, retPts[iTemp].Y);

                        base.minX = Math.Min(base.minX, retPts[iTemp].X);
                        base.maxX = Math.Max(base.maxX, retPts[iTemp].X);
                        base.minY = Math.Min(base.minY, retPts[iTemp].Y);
                        base.maxY = Math.Max(base.maxY, retPts[iTemp].Y);

                        iModel++;
                    }
                }
            }
        }

        /// <summary>
        /// Rounds segment joints that have a root radius. The corner node is split into a chain of
        /// new nodes along the fillet arc, and short segments are inserted between them in the
        /// chain that holds the incoming segment.
        /// </summary>
        private void CreateExtraSegments()
        {
            int nPts;
            nPts = _segmentNodes.Count;

            List<SpcSegmentNode> bufferSegmentNodes = new List<SpcSegmentNode>();

            // Only simple joints qualify: no branches, both an incoming and an outgoing segment,
            // and the incoming segment still ending at this node. After a node is rounded, its
            // incoming segment ends at an arc node, so a later rebuild does not round it twice.
            foreach (SpcSegmentNode node in _segmentNodes)
            {
                if (node.StartedBranch.Count == 0 && node.EndedBranch.Count == 0
                    && node.StartedSegment != null && node.EndedSegment != null && node.RootRadious > 0
                    && node.EndedSegment.EndPoint == node)
                {
                    // Nodes are collected first because the second loop appends to _segmentNodes,
                    // and changing a List during foreach over it throws.
                    bufferSegmentNodes.Add(node);
                }

            }

            foreach (SpcSegmentNode node in bufferSegmentNodes)
            {

                SpcSegmentNode node1 = node.EndedSegment.StartPoint;
                SpcSegmentNode node2 = node.StartedSegment.EndPoint;
                Point2D[] ptCurve = CalcCurvePoint(node1.Coordinate, node.Coordinate, node2.Coordinate, node.RootRadious, node.Smoothening);
                double thicknessStep = 0;
                // Thickness steps linearly across the arc. Example: incoming 2, outgoing 4 and 5
                // arc points give a step of 0.5, so the four new segments are 2.5, 3.0, 3.5 and
                // 4.0 thick.
                if (node.EndedSegment.Thickness != node.StartedSegment.Thickness)
                {
                    thicknessStep = (node.StartedSegment.Thickness - node.EndedSegment.Thickness) / (ptCurve.Length - 1);
                }

                SpcSegment segmentEnded = node.EndedSegment;
                SpcSegment segmentStarted = node.StartedSegment;

                // Looks in the main chain first and then in each branch, so the new segments are
                // inserted into the same list that holds the incoming segment.
                LinkedList<SpcSegment> segments = this._segments;
                LinkedListNode<SpcSegment> ln = this._segments.Find(segmentEnded);
                int i = 0;
                while (ln == null)
                {
                    ln = this._branches[i].Find(segmentEnded);
                    if (ln != null)
                    {
                        segments = this._branches[i];
                    }
                    ++i;
                    if (i >= this._branches.Count)
                    {
                        break;
                    }
                }

                // A joint whose incoming segment is in no list is left unchanged.
                if (ln != null)
                {
                    int ctr1 = 0;
                    foreach (Point2D pt in ptCurve)
                    {
                        SpcSegmentNode nd = new SpcSegmentNode(pt.X, pt.Y, 0.0, 0);
                        _segmentNodes.Add(nd);

                        // The first arc point takes the corner's place: the incoming segment now
                        // ends there and the outgoing segment starts there.
                        if (ctr1 == 0)
                        {
                            segmentEnded.EndPoint = nd;
                            segmentStarted.StartPoint = nd;
                            nd.StartedSegment = segmentStarted;
                            nd.EndedSegment = segmentEnded;
                        }
                        else
                        {
                            // Each later point adds a segment from the previous arc point and
                            // moves the outgoing segment's start forward, so the outgoing segment
                            // always begins at the last arc point.
                            SpcSegment segment = new SpcSegment(segmentEnded.EndPoint, nd, segmentEnded.Thickness + thicknessStep);
                            ln = segments.AddAfter(ln, segment);
                            segmentEnded = segment;
                            segmentStarted.StartPoint = nd;
                            nd.StartedSegment = segmentStarted;
                            nd.EndedSegment = segmentEnded;
                        }
                        ctr1++;
                    }
                }
            }
        }

        /// <summary>
        /// Offsets a closed segment loop into two closed outlines. pointsA follows one side of each
        /// segment forward, and pointsB follows the other side backward. AGreaterThanB is set when
        /// outline A spans more in x, and the method also sets the part's bounding box.
        /// </summary>
        private void CreateClosedContursFromSegments(LinkedList<SpcSegment> segments, ref SpcPointList pointsA, ref SpcPointList pointsB, ref bool AGreaterThanB)
        {

            // The code treats SegmentBoundary entries 0–1 as one side edge of a segment and 2–3 as
            // the other.
            int currIndexA = 0; int currIndexB = 2;
            double minA = double.MaxValue; double minB = double.MaxValue;
            double minPointA = double.MaxValue; double minPointB = double.MaxValue;
            double maxPointA = double.MinValue; double maxPointB = double.MinValue;
            double maxA = double.MinValue; double maxB = double.MinValue;

            LinkedListNode<SpcSegment> ln = segments.First;
            int i = 0;
            bool breakNext = false;
            while (ln != null)
            {
                SpcSegment currSegment = ln.Value;
                SpcSegment nextSegment = null;
                // The last segment pairs with the first, so the corner that closes the loop is
                // mitred too.
                if (ln.Next == null)
                    nextSegment = segments.First.Value;
                else
                    nextSegment = ln.Next.Value;

                // Each joint point is where the side-A edges of neighbouring segments meet, which
                // mitres the corner.
                SpcPoint interPoint =
                    this.CalculateInterpipeSupport(currSegment.SegmentBoundary[currIndexA].GetPoint(), currSegment.SegmentBoundary[currIndexA + 1].GetPoint(), nextSegment.SegmentBoundary[currIndexA].GetPoint(), nextSegment.SegmentBoundary[currIndexA + 1].GetPoint());

                // When the two edges are parallel there is no intersection, so the end of the
                // current edge is used instead.
                if (interPoint == null)
                {
                    SpcPoint newPt = new SpcPoint("", currSegment.SegmentBoundary[currIndexA + 1].X, currSegment.SegmentBoundary[currIndexA + 1].Y);
                    pointsA.Add(newPt);
                    minPointA = Math.Min(minPointA, newPt.X);
                    maxPointA = Math.Max(maxPointA, newPt.X);
                    minA = Math.Min(minA, newPt.Y);
                    maxA = Math.Max(maxA, newPt.Y);
                }
                else
                {
                    SpcPoint newPt = new SpcPoint("", interPoint.X, interPoint.Y);
                    pointsA.Add(newPt);
                    minPointA = Math.Min(minPointA, newPt.X);
                    maxPointA = Math.Max(maxPointA, newPt.X);
                    minA = Math.Min(minA, newPt.Y);
                    maxA = Math.Max(maxA, newPt.Y);
                }

                // Advances until the node with no Next has been processed once; breakNext then
                // stops the walk on the following pass.
                if (breakNext == false)
                {
                    ln = ln.Next;
                    if (ln.Next == null)
                        breakNext = true;
                }
                else
                    ln = null;
                ++i;
            }

            // Side B is walked from last to first, so the points come out in the reverse order of
            // side A.
            ln = segments.Last;
            i = segments.Count - 1;
            breakNext = false;
            while (ln != null)
            {
                SpcSegment currSegment = ln.Value;
                SpcSegment nextSegment = null;
                if (ln.Previous == null)
                    nextSegment = segments.Last.Value;
                else
                    nextSegment = ln.Previous.Value;

                // Edge end points are swapped (3 before 2) because the walk runs against the
                // segment direction.
                SpcPoint interPoint =
                    this.CalculateInterpipeSupport(
                        currSegment.SegmentBoundary[currIndexB + 1].GetPoint(), currSegment.SegmentBoundary[currIndexB].GetPoint(),
                        nextSegment.SegmentBoundary[currIndexB + 1].GetPoint(), nextSegment.SegmentBoundary[currIndexB].GetPoint());

                if (interPoint == null)
                {
                    SpcPoint newPt = new SpcPoint("", nextSegment.SegmentBoundary[currIndexB + 1].X, nextSegment.SegmentBoundary[currIndexB + 1].Y);
                    pointsB.Add(newPt);
                    minPointB = Math.Min(minPointB, newPt.X);
                    maxPointB = Math.Max(maxPointB, newPt.X);
                    minB = Math.Min(minB, newPt.Y);
                    maxB = Math.Max(maxB, newPt.Y);
                }
                else
                {
                    SpcPoint newPt = new SpcPoint("", interPoint.X, interPoint.Y);
                    pointsB.Add(newPt);
                    minPointB = Math.Min(minPointB, newPt.X);
                    maxPointB = Math.Max(maxPointB, newPt.X);
                    minB = Math.Min(minB, newPt.Y);
                    maxB = Math.Max(maxB, newPt.Y);
                }
                if (breakNext == false)
                {
                    ln = ln.Previous;
                    if (ln.Previous == null)
                        breakNext = true;
                }
                else
                    ln = null;

                --i;
            }

            // The box covers both outlines, so it is the outer extent whichever one is outside.
            this.minX = Math.Min(minPointA, minPointB);
            this.maxX = Math.Max(maxPointA, maxPointB);

            this.minY = Math.Min(minA, minB);
            this.maxY = Math.Max(maxA, maxB);

            // Wider x span decides which outline is treated as outer; the caller subtracts the
            // other from it.
            if ((Math.Abs(maxPointA - minPointA)) > (Math.Abs(maxPointB - minPointB)))
            {
                AGreaterThanB = true;
            }
        }


        /// <summary>
        /// Outlines an open segment chain as one closed polygon: down side A from the first
        /// segment's start, mitring each joint, then back along side B to the first segment. It
        /// adds to the part's bounding box but does not reset it.
        /// </summary>
        private void CreatePolygonFromSegments(LinkedList<SpcSegment> segments, ref SpcPointList points)
        {
            int currIndexA = 0; int currIndexB = 2;

            LinkedListNode<SpcSegment> ln = segments.First;
            int i = 0;
            while (ln != null)
            {
                SpcSegment currSegment = ln.Value;
                // A single segment becomes four points: A start, A end, then B start, B end
                // (entries 0, 1, 2, 3).
                if (i == 0)
                {
                    points.Add(new SpcPoint("", currSegment.SegmentBoundary[currIndexA].X, currSegment.SegmentBoundary[currIndexA].Y));
                    if ((segments.Count - 1) == i)
                    {
                        SpcPoint newPt = new SpcPoint("", currSegment.SegmentBoundary[currIndexA + 1].X, currSegment.SegmentBoundary[currIndexA + 1].Y);
                        points.Add(newPt);
                        minX = Math.Min(minX, newPt.X);
                        maxX = Math.Max(maxX, newPt.X);
                        minY = Math.Min(minY, newPt.Y);
                        maxY = Math.Max(maxY, newPt.Y);
                        break;
                    }
                }

                // Neighbours are not wrapped here, because the chain is open.
                SpcSegment nextSegment = ln.Next.Value;

                SpcPoint interPoint =
                    this.CalculateInterpipeSupport
                    (currSegment.SegmentBoundary[currIndexA].GetPoint(), currSegment.SegmentBoundary[currIndexA + 1].GetPoint(),
                      nextSegment.SegmentBoundary[currIndexA].GetPoint(), nextSegment.SegmentBoundary[currIndexA + 1].GetPoint());

                if (interPoint == null)
                {
                    SpcPoint newPt = new SpcPoint("", currSegment.SegmentBoundary[currIndexA + 1].X, currSegment.SegmentBoundary[currIndexA + 1].Y);
                    points.Add(newPt);
                    minX = Math.Min(minX, newPt.X);
                    maxX = Math.Max(maxX, newPt.X);
                    minY = Math.Min(minY, newPt.Y);
                    maxY = Math.Max(maxY, newPt.Y);

                }
                else
                {
                    SpcPoint newPt = new SpcPoint("", interPoint.X, interPoint.Y);
                    points.Add(newPt);
                    minX = Math.Min(minX, newPt.X);
                    maxX = Math.Max(maxX, newPt.X);
                    minY = Math.Min(minY, newPt.Y);
                    maxY = Math.Max(maxY, newPt.Y);

                }

                // Example with 3 segments: side A yields seg0 start, joint 0–1, joint 1–2 and seg2
                // end. Side B then yields seg2 start, joint 2–1, joint 1–0 and seg0 end, for 8
                // points.
                if ((segments.Count - 2) == i)
                {
                    SpcPoint newPt = new SpcPoint("", nextSegment.SegmentBoundary[currIndexA + 1].X, nextSegment.SegmentBoundary[currIndexA + 1].Y);
                    points.Add(newPt);
                    minX = Math.Min(minX, newPt.X);
                    maxX = Math.Max(maxX, newPt.X);
                    minY = Math.Min(minY, newPt.Y);
                    maxY = Math.Max(maxY, newPt.Y);
                    ln = null;
                }
                else
                    ln = ln.Next;
                ++i;
            }

            // Second pass walks backward along side B, starting at the last segment.
            ln = segments.Last;
            i = segments.Count - 1;

            while (ln != null)
            {
                SpcSegment currSegment = ln.Value;
                // The return inside this block ends the single-segment case after its fourth
                // point.
                if ((segments.Count - 1) == i)
                {
                    points.Add(new SpcPoint("", currSegment.SegmentBoundary[currIndexB].X, currSegment.SegmentBoundary[currIndexB].Y));

                    if (i == 0)
                    {
                        SpcPoint newPt = new SpcPoint("", currSegment.SegmentBoundary[currIndexB + 1].X, currSegment.SegmentBoundary[currIndexB + 1].Y);
                        points.Add(newPt);
                        minX = Math.Min(minX, newPt.X);
                        maxX = Math.Max(maxX, newPt.X);
                        minY = Math.Min(minY, newPt.Y);
                        maxY = Math.Max(maxY, newPt.Y);
                        return;
                    }
                }

                SpcSegment nextSegment = ln.Previous.Value;

                SpcPoint interPoint =
                    this.CalculateInterpipeSupport(currSegment.SegmentBoundary[currIndexB + 1].GetPoint(), currSegment.SegmentBoundary[currIndexB].GetPoint(),
                        nextSegment.SegmentBoundary[currIndexB + 1].GetPoint(), nextSegment.SegmentBoundary[currIndexB].GetPoint());

                if (interPoint == null)
                {
                    SpcPoint newPt = new SpcPoint("", nextSegment.SegmentBoundary[currIndexB + 1].X, nextSegment.SegmentBoundary[currIndexB + 1].Y);
                    points.Add(newPt);
                    minX = Math.Min(minX, newPt.X);
                    maxX = Math.Max(maxX, newPt.X);
                    minY = Math.Min(minY, newPt.Y);
                    maxY = Math.Max(maxY, newPt.Y);
                }
                else
                {
                    SpcPoint newPt = new SpcPoint("", interPoint.X, interPoint.Y);
                    points.Add(newPt);
                    minX = Math.Min(minX, newPt.X);
                    maxX = Math.Max(maxX, newPt.X);
                    minY = Math.Min(minY, newPt.Y);
                    maxY = Math.Max(maxY, newPt.Y);
                }

                // Reaching the second segment means the next one is the first, so its B end closes
                // the outline.
                if (i == 1)
                {
                    SpcPoint newPt = new SpcPoint("", nextSegment.SegmentBoundary[currIndexB + 1].X, nextSegment.SegmentBoundary[currIndexB + 1].Y);
                    points.Add(newPt);
                    minX = Math.Min(minX, newPt.X);
                    maxX = Math.Max(maxX, newPt.X);
                    minY = Math.Min(minY, newPt.Y);
                    maxY = Math.Max(maxY, newPt.Y);
                    ln = null;
                }
                else
                    ln = ln.Previous;
                --i;
            }
        }

        /// <summary>
        /// Builds the outline of an open thin-walled section: rounds joints, outlines the main
        /// chain, and unions in each branch outline. The clipper's solid contours become region
        /// points, and its hole contours become generated openings.
        /// </summary>
        private void CreateSegmentedOpenPolygonRegionBoundary()
        {
            base.maxX = base.maxY = double.MinValue;
            base.minX = base.minY = double.MaxValue;

            regionPoints.Clear();
            // Openings from the previous build are removed first, so rebuilding does not pile up
            // duplicate holes.
            RemoveGeneratedOpenings();

            // Must run before outlining so the inserted arc segments are part of the chain.
            CreateExtraSegments();
            SpcPointList points = new SpcPointList();
            CreatePolygonFromSegments(_segments, ref points);

            // Without branches the chain outline is used as is and never goes through the clipper.
            if (_branches != null && _branches.Count > 0)
            {
                PolygonClipper clipper = new PolygonClipper();
                clipper.AddPolygonA(1);
                clipper.AddConturA(0, false, points.Count);
                int xcount = 0;
                foreach (SpcPoint pt in points)
                {
                    clipper.AddConturPointsA(0, xcount, pt.X, pt.Y);
                    ++xcount;
                }
                foreach (LinkedList<SpcSegment> llSegments in _branches)
                {
                    SpcPointList branchPoints = new SpcPointList();
                    CreatePolygonFromSegments(llSegments, ref branchPoints);

                    clipper.AddPolygonB(1);
                    clipper.AddConturB(0, false, branchPoints.Count);
                    int ctr = 0;
                    foreach (SpcPoint pt in branchPoints)
                    {
                        clipper.AddConturPointsB(0, ctr, pt.X, pt.Y);
                        ++ctr;
                    }

                    // Each branch is added as polygon B and unioned into the running result.
                    clipper.PerformUnion();
                }
                points.Clear();

                int resultantCount = clipper.GetResultantConturCount();
                for (int j = 0; j < resultantCount; j++)
                {
                    // Contours the clipper does not flag as openings are copied out, with the
                    // shoelace sum built as the points arrive.
                    if (clipper.IsOpening(j) == 0)
                    {
                        int countPts = clipper.GetPointsCount(j);
                        double area = 0;
                        for (int i = 0; i < countPts; i++)
                        {
                            SpcPoint pt = new SpcPoint();
                            double xx = 0.0;
                            double yy = 0.0;
                            clipper.GetCoordinate(j, i, ref xx, ref yy);
                            pt.X = xx; pt.Y = yy;
                            points.Add(pt);
                            if (i == (countPts - 1))
                            {
                                area += ((points[i - 1].X * points[i].Y) - points[i].X * points[i - 1].Y);
                                area += ((points[i].X * points[0].Y) - (points[0].X * points[i].Y));
                            }
                            else if (i > 0)
                            {
                                area += ((points[i - 1].X * points[i].Y) - points[i].X * points[i - 1].Y);
                            }


                        }

                        // Negative area means clockwise; reversing makes the solid outline
                        // counter-clockwise, matching the non-segmented path.
                        if (area < 0)
                        {
                            points.Reverse();
                        }
                    }
                    else
                    {

                        // Each hole becomes a polygonal opening part. Its own boundary build later
                        // winds it clockwise because it is flagged as an opening.
                        CMSPipeSupportPart opening = new CMSPipeSupportPart(_owner, true);

                        int countPts = clipper.GetPointsCount(j);
                        for (int m = 0; m < countPts; m++)
                        {
                            double xx = 0.0;
                            double yy = 0.0;
                            clipper.GetCoordinate(j, m, ref xx, ref yy);
                            opening.AddBoundaryConstructionPoint("", (double)xx, (double)yy);

                        }
                        // Recorded in both collections so the next rebuild can remove it again.
                        _openings.Add(opening.ID, opening);
                        _generatedOpeningIds.Add(opening.ID);
                    }
                }
            }
            regionPoints.AddRange(points);
        }

        /// <summary>
        /// Builds the outline of a closed thin-walled section. The two offset loops are formed, the
        /// smaller is subtracted from the larger to get a ring, and branches are unioned onto it.
        /// The result is split into region points and generated openings.
        /// </summary>
        private void CreateSegmentedClosedPolygonRegionBoundary()
        {
            base.maxX = base.maxY = double.MinValue;
            base.minX = base.minY = double.MaxValue;
            regionPoints.Clear();
            // Same cleanup as the open path, so only the current build's holes remain.
            RemoveGeneratedOpenings();
            CreateExtraSegments();
            SpcPointList pointsA = new SpcPointList(); SpcPointList pointsB = new SpcPointList();
            bool AGreaterThanB = false;
            // Reads only the main chain; branches are added after the subtraction.
            CreateClosedContursFromSegments(_segments, ref pointsA, ref pointsB, ref AGreaterThanB);

            PolygonClipper clipper = new PolygonClipper();
            // Whichever offset loop spans more in x goes in as polygon A, so the difference keeps
            // the wall between the two loops.
            if (AGreaterThanB)
            {

                clipper.AddPolygonA(1);
                clipper.AddConturA(0, false, pointsA.Count);
                int xcount = 0;
                foreach (SpcPoint pt in pointsA)
                {
                    clipper.AddConturPointsA(0, xcount, pt.X, pt.Y);
                    ++xcount;
                }

                clipper.AddPolygonB(1);
                clipper.AddConturB(0, false, pointsB.Count);
                int ycount = 0;
                foreach (SpcPoint pt in pointsB)
                {
                    clipper.AddConturPointsB(0, ycount, pt.X, pt.Y);
                    ++ycount;
                }
            }
            else
            {
                clipper.AddPolygonA(1);
                clipper.AddConturA(0, false, pointsB.Count);
                int xcount = 0;
                foreach (SpcPoint pt in pointsB)
                {
                    clipper.AddConturPointsA(0, xcount, pt.X, pt.Y);
                    ++xcount;
                }

                clipper.AddPolygonB(1);
                clipper.AddConturB(0, false, pointsA.Count);
                int ycount = 0;
                foreach (SpcPoint pt in pointsA)
                {
                    clipper.AddConturPointsB(0, ycount, pt.X, pt.Y);
                    ++ycount;
                }
            }

            // The subtraction runs before the branch unions, so branch material is added to the
            // ring rather than cut by the inner loop.
            clipper.PerformDifference();

            // Each branch outline is unioned with the current clipper result in turn.
            if (_branches != null && _branches.Count > 0)
            {
                foreach (LinkedList<SpcSegment> llSegments in _branches)
                {
                    SpcPointList branchPoints = new SpcPointList();
                    CreatePolygonFromSegments(llSegments, ref branchPoints);

                    clipper.AddPolygonB(1);
                    clipper.AddConturB(0, false, branchPoints.Count);
                    int ctr = 0;
                    foreach (SpcPoint pt in branchPoints)
                    {
                        clipper.AddConturPointsB(0, ctr, pt.X, pt.Y);
                        ++ctr;
                    }

                    clipper.PerformUnion();
                }
            }
            SpcPointList points = new SpcPointList();
            int resultantCount = clipper.GetResultantConturCount();
            int countPts = 0;
            // Solid contours are appended to one shared list; hole contours become generated
            // openings, as in the open path.
            for (int j = 0; j < resultantCount; j++)
            {
                if (clipper.IsOpening(j) == 0)
                {
                    countPts = clipper.GetPointsCount(j);
                    double area = 0;
                    for (int i = 0; i < countPts; i++)
                    {
                        SpcPoint pt = new SpcPoint();
                        double xx = 0.0;
                        double yy = 0.0;
                        clipper.GetCoordinate(j, i, ref xx, ref yy);
                        pt.X = xx; pt.Y = yy;
                        points.Add(pt);
                        if (i == (countPts - 1))
                        {
                            area += ((points[i - 1].X * points[i].Y) - points[i].X * points[i - 1].Y);
                            area += ((points[i].X * points[0].Y) - (points[0].X * points[i].Y));
                        }
                        else if (i > 0)
                        {
                            area += ((points[i - 1].X * points[i].Y) - points[i].X * points[i - 1].Y);
                        }
                    }
                    // Makes the solid outline counter-clockwise, as the area code expects.
                    if (area < 0)
                    {
                        points.Reverse();
                    }
                }
                else
                {

                    // Holes from the clipper, such as the space inside the ring, become polygonal
                    // openings whose signed area later subtracts from the section.
                    CMSPipeSupportPart opening = new CMSPipeSupportPart(_owner, true);

                    countPts = clipper.GetPointsCount(j);
                    for (int i = 0; i < countPts; i++)
                    {
                        double xx = 0.0;
                        double yy = 0.0;
                        clipper.GetCoordinate(j, i, ref xx, ref yy);
                        opening.AddBoundaryConstructionPoint("", (double)xx, (double)yy);

                    }
                    _openings.Add(opening.ID, opening);
                    _generatedOpeningIds.Add(opening.ID);
                }


            }
            regionPoints.AddRange(points);
        }

        /// <summary>
        /// Drops only the openings produced by earlier boundary builds; openings added any other
        /// way stay in _openings.
        /// </summary>
        private void RemoveGeneratedOpenings()
        {
            foreach (string id in _generatedOpeningIds)
                _openings.Remove(id);
            _generatedOpeningIds.Clear();
        }

        /// <summary>
        /// Picks one of three polygon outline builders from the Segmented and ClosedSegment flags.
        /// </summary>
        private void CreatePolygonRegionBoundary()
        {
            if (!_bSegmented)
                CreateNonSegmentedPolygonRegionBoundary();
            else
            {
                if (_bClosedSegment)
                    CreateSegmentedClosedPolygonRegionBoundary();
                else
                    CreateSegmentedOpenPolygonRegionBoundary();
            }
        }

        /// <summary>
        /// Copies each construction corner with its root radius and does no curve expansion.
        /// </summary>
        private SpcPointList GetVerHighResPoints()
        {
            int nPts = _ConstructionBoundary.Count;
            SpcPointList points = new SpcPointList();
            char iModel = 'A';
            foreach (SpcConstructionPoint pit in _ConstructionBoundary)
            {
                points.Add(iModel.ToString(), pit.X, pit.Y, pit.RootRadious);
            }
            return points;
        }

        /// <summary>
        /// Fills _area, _centroied and both perimeters for the current region type; the boolean
        /// result is true for each handled type.
        /// </summary>
        private bool CalculateAreaAndCentroied()
        {
            bool retValue = false;
            switch (base.closedRegionType)
            {
                case SpcClosedRegionType.Polygonal:
                    retValue = CalculateAreaAndCentroiedForPlygon();
                    break;
                case SpcClosedRegionType.Circular:
                    // Circles are treated as ellipses with equal semi-axes.
                    B = A;
                    retValue = CalculateAreaAndCentroiedForEllipse();
                    break;
                case SpcClosedRegionType.Elliptical:
                    retValue = CalculateAreaAndCentroiedForEllipse();
                    break;
                case SpcClosedRegionType.CircularShell:
                    B = A;
                    retValue = CalculateAreaAndCentroiedForCircularShell();
                    break;
            }
            return retValue;
        }

        /// <summary>
        /// Centroid is the centre. The area is the outer disc minus the inner disc, which equals
        /// 2·pi·A·Thickness. Example: A=10 and Thickness=2 give pi·(121-81) = 40·pi.
        /// </summary>
        private bool CalculateAreaAndCentroiedForCircularShell()
        {

            _centroied.X = _center.X;
            _centroied.Y = _center.Y;
            // With B = A this reduces to 2·pi·A·Thickness.
            _area = Math.PI * (A + Thickness / 2) * (B + Thickness / 2) - Math.PI * (A - Thickness / 2) * (B - Thickness / 2);
            _perimeter = Math.PI * 2.0F * (B + Thickness / 2);
            _internalPerimeter = Math.PI * 2.0F * (B - Thickness / 2);
            return true;
        }

        /// <summary>
        /// Ellipse area pi·A·B, minus every opening. Curved openings subtract their own ellipse
        /// area. Polygonal openings add half their shoelace sum, which is negative when they are
        /// wound clockwise.
        /// </summary>
        private bool CalculateAreaAndCentroiedForEllipse()
        {
            _centroied.X = _center.X;
            _centroied.Y = _center.Y;
            _area = Math.PI * A * B;
            double internalPerimeter = 0.0;
            if (_openings.Count > 0)
            {
                foreach (SpcClosedRegion opening in _openings.Values)
                {
                    // Elliptical and circular openings use their radii rather than their outline
                    // points.
                    if (opening.RegionType == SpcClosedRegionType.Circular || opening.RegionType == SpcClosedRegionType.Elliptical)
                    {
                        _area -= Math.PI * opening.MajorRadius * opening.MinorRadius;
                        // Equal radii use the exact circle perimeter; otherwise Ramanujan's
                        // approximation pi·(3(a+b) - sqrt((3a+b)(a+3b))) is used.
                        if (opening.MajorRadius == opening.MinorRadius)
                            internalPerimeter += Math.PI * 2.0F * opening.MajorRadius;
                        else
                            internalPerimeter += Math.PI * (3.0 * (opening.MajorRadius + opening.MinorRadius) - Math.Sqrt((3.0 * opening.MajorRadius + opening.MinorRadius) * (opening.MajorRadius + 3.0 * opening.MinorRadius)));
                    }
                    else
                    {
                        // Polygonal openings add their edge lengths to the internal perimeter and
                        // their signed area to _area.
                        for (int i = 0; i < opening.Points.Count; i++)
                        {

                            if (i == (opening.Points.Count - 1))
                            {
                                _area += 0.5 * ((opening.Points[i].X * opening.Points[0].Y) - (opening.Points[0].X * opening.Points[i].Y));
                                internalPerimeter += Math.Sqrt((opening.Points[0].X - opening.Points[i].X) * (opening.Points[0].X - opening.Points[i].X) + (opening.Points[0].Y - opening.Points[i].Y) * (opening.Points[0].Y - opening.Points[i].Y));
                            }
                            else
                            {
                                _area += 0.5 * ((opening.Points[i].X * opening.Points[i + 1].Y) - ((opening.Points[i + 1].X * opening.Points[i].Y)));
                                internalPerimeter += Math.Sqrt((opening.Points[i + 1].X - opening.Points[i].X) * (opening.Points[i + 1].X - opening.Points[i].X) + (opening.Points[i + 1].Y - opening.Points[i].Y) * (opening.Points[i + 1].Y - opening.Points[i].Y));
                            }
                        }

                    }
                }


            }
            // The outer perimeter is exact for a circle. For an ellipse it uses
            // 2·pi·sqrt((A²+B²)/2).
            if (A == B)
                _perimeter = Math.PI * 2.0F * B;
            else
                _perimeter = Math.PI * 2.0F * Math.Sqrt((A * A + B * B) / 2.0);

            _internalPerimeter = internalPerimeter;
            return true;
        }

        /// <summary>
        /// Shoelace area and centroid over the outline plus all openings. Each opening's signed
        /// terms are added as they are, so a clockwise opening removes its area and its first
        /// moment.
        /// </summary>
        private bool CalculateAreaAndCentroiedForPlygon()
        {
            double area = 0, xx = 0.0, yy = 0.0, areaComp = 0.0F, perim = 0.0F, internalPerimeter = 0.0F;

            // Reading this property builds the outline if needed, so the calculation always uses
            // the current boundary.
            SpcPointList points = this.HiResBoundaryPoints;

            SpcPoint ptFirst = (SpcPoint)points[0];
            // Example square (0,0),(2,0),(2,2),(0,2): the cross terms 0, 4, 4 and 0 give area 8/2
            // = 4. The sum of x terms is 24, so x = 24/6/4 = 1, and the centroid is (1,1).
            for (int i = 0; i < points.Count; i++)
            {
                if (i == (points.Count - 1))
                {
                    areaComp = (((double)points[i].X * (double)points[0].Y) - ((double)points[0].X * (double)points[i].Y));
                    area += areaComp;


                    xx += ((double)points[i].X + (double)points[0].X) * areaComp;
                    yy += ((double)points[i].Y + (double)points[0].Y) * areaComp;


                    perim += Math.Sqrt((ptFirst.X - points[i].X) * (ptFirst.X - points[i].X) + (ptFirst.Y - points[i].Y) * (ptFirst.Y - points[i].Y));

                }
                else
                {
                    areaComp = (((double)points[i].X * (double)points[i + 1].Y) - (double)points[i + 1].X * (double)points[i].Y);
                    area += areaComp;

                    xx += ((double)points[i].X + (double)points[i + 1].X) * areaComp;
                    yy += ((double)points[i].Y + (double)points[i + 1].Y) * areaComp;

                    perim += Math.Sqrt((points[i + 1].X - points[i].X) * (points[i + 1].X - points[i].X) + (points[i + 1].Y - points[i].Y) * (points[i + 1].Y - points[i].Y));


                }
            }
            // Openings are read through their own Points, so each one's winding decides whether it
            // subtracts.
            if (_openings.Count > 0)
            {
                foreach (SpcClosedRegion opening in _openings.Values)
                {


                    for (int i = 0; i < opening.Points.Count; i++)
                    {
                        if (i == (opening.Points.Count - 1))
                        {
                            areaComp = (((double)opening.Points[i].X * (double)opening.Points[0].Y) - ((double)opening.Points[0].X * (double)opening.Points[i].Y));
                            area += areaComp;


                            xx += ((double)opening.Points[i].X + (double)opening.Points[0].X) * areaComp;
                            yy += ((double)opening.Points[i].Y + (double)opening.Points[0].Y) * areaComp;

                            internalPerimeter += Math.Sqrt((opening.Points[0].X - opening.Points[i].X) * (opening.Points[0].X - opening.Points[i].X) + (opening.Points[0].Y - opening.Points[i].Y) * (opening.Points[0].Y - opening.Points[i].Y));

                        }
                        else
                        {
                            areaComp = (((double)opening.Points[i].X * (double)opening.Points[i + 1].Y) - (double)opening.Points[i + 1].X * (double)opening.Points[i].Y);
                            area += areaComp;

                            xx += ((double)opening.Points[i].X + (double)opening.Points[i + 1].X) * areaComp;
                            yy += ((double)opening.Points[i].Y + (double)opening.Points[i + 1].Y) * areaComp;

                            internalPerimeter += Math.Sqrt((opening.Points[i + 1].X - opening.Points[i].X) * (opening.Points[i + 1].X - opening.Points[i].X) + (opening.Points[i + 1].Y - opening.Points[i].Y) * (opening.Points[i + 1].Y - opening.Points[i].Y));

                        }
                    }
                }
            }
            // Sums were doubled areas and sixfold moments, so they are halved, divided by 6, then
            // divided by the area.
            _area = area * 0.5F;
            _centroied.X = (double)xx / 6;
            _centroied.Y = (double)yy / 6;
            _centroied.X = _centroied.X / _area.Value;
            _centroied.Y = _centroied.Y / _area.Value;

            // Values within 1e-11 of zero are snapped to exactly 0, so symmetric sections report a
            // clean 0 centroid coordinate.
            if (Math.Abs(_centroied.X) < 1e-11)
                _centroied.X = 0;
            if (Math.Abs(_centroied.Y) < 1e-11)
                _centroied.Y = 0;

            _perimeter = perim;
            _internalPerimeter = internalPerimeter;
            return true;
        }

        /// <summary>
        /// Plain corner: root radius 0, copied straight into the outline.
        /// </summary>
        public string AddBoundaryConstructionPoint(string name, double x, double y)
        {
            return AddBoundaryConstructionPoint(name, x, y, 0.0);
        }

        /// <summary>
        /// Each add clears the cached outline so the next read rebuilds it. Cached area and
        /// perimeters are not cleared here.
        /// </summary>
        public string AddBoundaryConstructionPoint(string name, double x, double y, double rootRadious)
        {
            if (base.regionPoints.Count != 0) base.regionPoints.Clear();

            SpcConstructionPoint cpt = new SpcConstructionPoint(name, x, y, rootRadious);
            _ConstructionBoundary.Add(cpt);
            return cpt.ID;
        }

        /// <summary>
        /// Corner with major and minor distances for an elliptical fillet.
        /// </summary>
        public string AddBoundaryConstructionPoint(string name, double x, double y, double major, double minor)
        {
            if (base.regionPoints.Count != 0) base.regionPoints.Clear();

            SpcConstructionPoint cpt = new SpcConstructionPoint(name, x, y, major, minor);
            _ConstructionBoundary.Add(cpt);
            return cpt.ID;
        }

        /// <summary>
        /// Elliptical fillet with an explicit point count.
        /// </summary>
        public string AddBoundaryConstructionPoint(string name, double x, double y, double major, double minor, int nDivision)
        {
            if (base.regionPoints.Count != 0) base.regionPoints.Clear();

            SpcConstructionPoint cpt = new SpcConstructionPoint(name, x, y, major, minor, nDivision);
            _ConstructionBoundary.Add(cpt);
            return cpt.ID;
        }


        /// <summary>
        /// Creates the list on first use, which matters for polygonal parts whose constructor
        /// leaves it null. The result is true even when construction throws, because the catch
        /// swallows the exception.
        /// </summary>
        public bool AddDimensionLine(string id, string dimensionText, 
                                    double x1, double y1, double x2, double y2, float StandOff)
        {

            try
            {
                if (this._dimensionLines == null)
                {
                    this._dimensionLines = new List<SpcDimensionLine>();
                }

                SpcDimensionLine diLine = new SpcDimensionLine(id, dimensionText, x1, y1, x2, y2, StandOff);
                    
                this._dimensionLines.Add(diLine);
            }
            catch { }

            return true;
        }
        /// <summary>
        /// Same as the shorter overload, with end style, text placement, text direction and
        /// extension line options passed through.
        /// </summary>
        public bool AddDimensionLine(string id, string dimensionText,
                                    double x1, double y1, double x2, double y2, float StandOff,
                                    SpcDimLineEndStyle endStyle, SpcDimLineTextPoint textPoint, 
                                    SpcDimLineTextDirection textDirection, bool drawExtensionLine)
        {
            try
            {
                if (this._dimensionLines == null)
                {
                    this._dimensionLines = new List<SpcDimensionLine>();
                }

                SpcDimensionLine diLine = new SpcDimensionLine(id, dimensionText, x1, y1, x2, y2, StandOff,
                                                                endStyle, textPoint, textDirection, drawExtensionLine);

                this._dimensionLines.Add(diLine);
            }
            catch { }

            return true;
        }

        /// <summary>
        /// Rounded corner with an explicit number of arc points.
        /// </summary>
        public string AddBoundaryConstructionPoint(string name, double x, double y, double rootRadious, int nDivision)
        {
            if (base.regionPoints.Count != 0) base.regionPoints.Clear();

            SpcConstructionPoint cpt = new SpcConstructionPoint(name, x, y, rootRadious, nDivision);
            _ConstructionBoundary.Add(cpt);
            return cpt.ID;
        }

        public SpcSegmentNode AddSegmentPoint(double x, double y)
        {
            return AddSegmentPoint(x, y, 0.0, 0);
        }

        public SpcSegmentNode AddSegmentPoint(double x, double y, double rootRadious)
        {
            return AddSegmentPoint(x, y, rootRadious, 0);
        }

        /// <summary>
        /// Segment nodes only become outline geometry through AddSegment or AddBranch; the returned
        /// node is what those calls take.
        /// </summary>
        public SpcSegmentNode AddSegmentPoint(double x, double y, double rootRadious, int nDivision)
        {
            if (base.regionPoints.Count != 0) base.regionPoints.Clear();

            if (_segmentNodes == null)
                _segmentNodes = new List<SpcSegmentNode>();

            SpcSegmentNode cpt = new SpcSegmentNode(x, y, rootRadious, nDivision);
            _segmentNodes.Add(cpt);
            return cpt;
        }

        /// <summary>
        /// Appends to the main chain and links the nodes. A node's first outgoing and incoming
        /// segments fill StartedSegment and EndedSegment, and any further ones go into the branch
        /// lists. Joints with branch entries are never rounded.
        /// </summary>
        public void AddSegment(SpcSegmentNode start, SpcSegmentNode end, double thickness)
        {
            if (base.regionPoints.Count != 0) base.regionPoints.Clear();

            if (_segments == null)
                _segments = new LinkedList<SpcSegment>();

            SpcSegment segment = new SpcSegment(start, end, thickness);
            _segments.AddLast(segment);
            if (start.StartedSegment == null)
                start.StartedSegment = segment;
            else
                start.StartedBranch.Add(segment);

            if (end.EndedSegment == null)
                end.EndedSegment = segment;
            else
                end.EndedBranch.Add(segment);
        }

        /// <summary>
        /// branchIndex must either name an existing branch or equal the current count, which
        /// appends a new one. Branches are therefore created in order 0, 1, 2; any other index
        /// throws from the List indexer.
        /// </summary>
        public void AddBranch(int branchIndex, SpcSegmentNode start, SpcSegmentNode end, double thickness)
        {
            if (base.regionPoints.Count != 0) base.regionPoints.Clear();

            if (_branches == null)
                _branches = new List<LinkedList<SpcSegment>>();


            LinkedList<SpcSegment> llSegments = null;
            if (branchIndex == this._branches.Count)
            {
                llSegments = new LinkedList<SpcSegment>();
                this._branches.Add(llSegments);
            }
            else
            {
                llSegments = this._branches[branchIndex];
            }

            SpcSegment segment = new SpcSegment(start, end, thickness);
            llSegments.AddLast(segment);
            if (start.StartedSegment == null)
                start.StartedSegment = segment;
            else
                start.StartedBranch.Add(segment);

            if (end.EndedSegment == null)
                end.EndedSegment = segment;
            else
                end.EndedBranch.Add(segment);
        }
        /// <summary>
        /// Called by the base class when the outline is needed; the region type chosen by the
        /// constructor decides the builder.
        /// </summary>
        protected override void CreateBoundary()
        {
            switch (base.closedRegionType)
            {
                case SpcClosedRegionType.Polygonal:
                    CreatePolygonRegionBoundary();
                    break;
                case SpcClosedRegionType.Circular:
                    B = A;
                    CreateEllipticalRegionBoundary();
                    break;
                case SpcClosedRegionType.Elliptical:
                    CreateEllipticalRegionBoundary();
                    break;
                case SpcClosedRegionType.CircularShell:
                    B = A;
                    CreateCircularShellBoundary();
                    break;
            }

        }

        /// <summary>
        /// Resets the area, centroid and perimeter caches so the next read recomputes from the
        /// current outline and openings.
        /// </summary>
        public void ClearGeometry()
        {
            _area = null;
            _perimeter = 0.0F;
            _internalPerimeter = 0.0F;
        }

        /// <summary>
        /// Step one of the thin-walled chain: the total of the segment areas, used as the divisor
        /// by later steps.
        /// </summary>
        public void CalculateAreaThinWalled()
        {
            double meAreaThin = 0.0;
            foreach (SpcSegment segMent in this._segments)
            {
                meAreaThin += segMent.Area;
            }
            mAreaThin = meAreaThin;
        }

        /// <summary>
        /// Area-weighted mean of the segment centres; needs mAreaThin, and with no segment area the
        /// division gives NaN or infinity.
        /// </summary>
        public void CalculateGravityCenter()
        {
            double meGravityCenterX = 0.0;
            double meGravityCenterY = 0.0;

            foreach (SpcSegment segMent in this._segments)
            {
                meGravityCenterX += segMent.GravityCentre.X * segMent.Area;
                meGravityCenterY += segMent.GravityCentre.Y * segMent.Area;
            }
            mGravityCenter = new Point2D(meGravityCenterX / mAreaThin, meGravityCenterY / mAreaThin);
        }

        /// <summary>
        /// Bounding box of all segments from their MaxR, MinR, MaxT and MinT values, starting from
        /// plus and minus MathEx.INFINITE.
        /// </summary>
        public void CalculatePipeSupportLimits()
        {
            mMaxx = -MathEx.INFINITE;
            mMinx = MathEx.INFINITE;
            mMaxy = -MathEx.INFINITE;
            mMiny = MathEx.INFINITE;
            foreach (SpcSegment segMent in this._segments)
            {
                mMaxx = Math.Max(mMaxx, segMent.MaxR);
                mMinx = Math.Min(mMinx, segMent.MinR);
                mMaxy = Math.Max(mMaxy, segMent.MaxT);
                mMiny = Math.Min(mMiny, segMent.MinT);
            }
        }

        /// <summary>
        /// Midpoint of the box from CalculatePipeSupportLimits. Example: x from 0 to 10 and y from
        /// 0 to 20 give (5,10).
        /// </summary>
        public void CalculateGeometricalCenter()
        {
            mGeometricalCenter = new Point2D((mMaxx + mMinx) / 2, (mMaxy + mMiny) / 2);
        }

        /// <summary>
        /// Offset of the gravity centre from the box centre; needs both earlier results.
        /// </summary>
        public void CalculateDistancesToGravityCenterFromGeometricalCenter()
        {
            mRgc = mGravityCenter.X - mGeometricalCenter.X;
            mTgc = mGravityCenter.Y - mGeometricalCenter.Y;
        }

        /// <summary>
        /// Sums each segment's three values from CalculateInertias about an axis at mGravityCenter,
        /// so CalculateGravityCenter must run first.
        /// </summary>
        public void CalculateInertias()
        {
            mIrr = 0.0;
            mItt = 0.0;
            mIrt = 0.0;

            CAxis axis = new CAxis(mGravityCenter);

            double m_Irr;
            double m_Itt;
            double m_Irt;

            foreach (SpcSegment segMent in this._segments)
            {
                segMent.CalculateInertias(axis, out m_Irr, out m_Itt, out m_Irt);
                mIrr += m_Irr;
                mItt += m_Itt;
                mIrt += m_Irt;
            }
            // A product term that is numerically zero is stored as exactly 0, which lets the
            // principal-angle test below detect symmetry.
            if (MathEx.IsZero(mIrt)) mIrt = 0.0;
        }

        /// <summary>
        /// Each value divides an inertia by the distance from the gravity centre to the far edge of
        /// the box on that side; needs the limits and inertias.
        /// </summary>
        public void CalculatePipeSupportModulus()
        {
            mSrrPos = mIrr / (mMaxy - mGravityCenter.Y);
            mSrrNeg = mIrr / (mGravityCenter.Y - mMiny);
            mSttPos = mItt / (mMaxx - mGravityCenter.X);
            mSttNeg = mItt / (mGravityCenter.X - mMinx);
        }

        /// <summary>
        /// Principal values use the mean plus or minus the radius of Mohr's circle. Example: Irr=5,
        /// Itt=3, Irt=0 give Raux 1, so IrrP=5 and IttP=3.
        /// </summary>
        public void CalculatePrincipalInertias()
        {
            double Raux = Math.Sqrt(Math.Pow((mIrr - mItt) / 2, 2) + mIrt * mIrt);
            mIrrP = ((mIrr + mItt) / 2) + Raux;
            mIttP = ((mIrr + mItt) / 2) - Raux;
            // When the two inertias are equal and the product term vanishes, relative to IttP, the
            // angle is undefined and is set to 0.
            if (MathEx.IsZero((mIrr - mItt) / mIttP) && MathEx.IsZero(mIrt / mIttP))
                mAngleP = 0.0;
            else
                mAngleP = -(Math.Atan2(2 * mIrt, mIrr - mItt) / 2);
            mCosAngleP = Math.Cos(mAngleP);
            mSinAngleP = Math.Sin(mAngleP);
        }

        /// <summary>
        /// Axis turned by the principal angle, with the gravity centre passed as its origin; later
        /// principal-axis steps depend on this.
        /// </summary>
        public void CalculateTransformationMatrix()
        {
            mAxis = new CAxis(new Point2D(mCosAngleP, mSinAngleP), new Point2D(-mSinAngleP, mCosAngleP), Point2D.UNITARY_Z, mGravityCenter);
        }

        /// <summary>
        /// Each segment's end points are moved into principal coordinates and a temporary segment
        /// is built from them. Its MaxR, MinR, MaxT and MinT then give the rotated box, and the
        /// real segments are left unchanged.
        /// </summary>
        public void CalculatePrincipalPipeSupportLimits()
        {
            mMaxxP = -MathEx.INFINITE;
            mMinxP = MathEx.INFINITE;
            mMaxyP = -MathEx.INFINITE;
            mMinyP = MathEx.INFINITE;

            foreach (SpcSegment segMent in this._segments)
            {
                SpcSegmentNode stN = new SpcSegmentNode(0,0, 0, 0);
                Point2D pt = new Point2D(mAxis.ToLocal(segMent.StartPoint.Coordinate).X, mAxis.ToLocal(segMent.StartPoint.Coordinate).Y);
                stN.X = pt.X;
                stN.Y = pt.Y;

                SpcSegmentNode enN = new SpcSegmentNode(0, 0, 0, 0);
                enN.X = mAxis.ToLocal(segMent.EndPoint.Coordinate).X;
                enN.Y = mAxis.ToLocal(segMent.EndPoint.Coordinate).Y;

                SpcSegment segment = new SpcSegment(stN, enN, segMent.Thickness);

                mMaxxP = Math.Max(mMaxxP, segment.MaxR);
                mMinxP = Math.Min(mMinxP, segment.MinR);
                mMaxyP = Math.Max(mMaxyP, segment.MaxT);
                mMinyP = Math.Min(mMinyP, segment.MinT);
            }
        }

        /// <summary>
        /// The limits are measured from the principal axis built at the gravity centre, so they are
        /// used directly as distances. The negative limits are sign-flipped to give positive
        /// moduli.
        /// </summary>
        public void CalculatePrincipalPipeSupportModulus()
        {
            mSrrPPos = mIrrP / mMaxyP;
            mSrrPNeg = mIrrP / -mMinyP;
            mSttPPos = mIttP / mMaxxP;
            mSttPNeg = mIttP / -mMinxP;
        }

        /// <summary>
        /// Sectorial coordinates are computed in the principal axis frame, then integrated against
        /// local y and x over every segment; needs mAxis.
        /// </summary>
        public void CalculateSectorialLinearMoments()
        {
            CSectorialCoordinates sectorialCoordinates = new CSectorialCoordinates(this._segmentNodes, this._segments);

            sectorialCoordinates.Calculate(mAxis);

            mIwx = 0.0;
            mIwy = 0.0;


            foreach (SpcSegment segMent in this._segments)
            {
                // Node values are found by the node's index in _segmentNodes, so every segment end
                // must be in that list.
                double Wi = sectorialCoordinates[this._segmentNodes.IndexOf(segMent.StartPoint)];
                double Wj = sectorialCoordinates[this._segmentNodes.IndexOf(segMent.EndPoint)];
                Point2D Pi = mAxis.ToLocal(segMent.StartPoint.Coordinate);
                Point2D Pj = mAxis.ToLocal(segMent.EndPoint.Coordinate);
                double Thic = segMent.Thickness;
                double Leng = segMent.Length;

                // Exact integral of the product of two quantities that vary linearly along the
                // segment: thickness times length times (1/3 of the same-end products plus 1/6 of
                // the cross-end products).
                mIwx = mIwx +
                                                                        ((1.0 / 3.0) * (Wi * Pi.Y + Wj * Pj.Y) * Thic * Leng) +
                                                                        ((1.0 / 6.0) * (Wi * Pj.Y + Wj * Pi.Y) * Thic * Leng);
                mIwy = mIwy +
                                                                        ((1.0 / 3.0) * (Wi * Pi.X + Wj * Pj.X) * Thic * Leng) +
                                                                        ((1.0 / 6.0) * (Wi * Pj.X + Wj * Pi.X) * Thic * Leng);
            }
        }

        /// <summary>
        /// Shear centre in principal coordinates from the sectorial moments and principal inertias.
        /// </summary>
        public void CalculateShearCenter()
        {
            mRscP = mIwx / mIrrP;
            mTscP = -mIwy / mIttP;
        }

        /// <summary>
        /// Recomputes sectorial coordinates about the shear centre, subtracts their area-weighted
        /// mean, and integrates the square of the result over every segment. Needs the shear
        /// centre, principal angle and mAreaThin.
        /// </summary>
        public void CalculateWarpingConstant()
        {
            mCw = 0.0;

            // Shear centre converted to global coordinates by rotating its principal offsets by
            // the principal angle and adding the gravity centre.
            CAxis shearAxis = new CAxis(new Point2D(mGravityCenter.X + mRscP * mCosAngleP - mTscP * mSinAngleP,
                                                                                                                mGravityCenter.Y + mRscP * mSinAngleP + mTscP * mCosAngleP));
            CSectorialCoordinates sectorialCoordinatesAboutShearCenter = new CSectorialCoordinates(this._segmentNodes, this._segments);

            sectorialCoordinatesAboutShearCenter.Calculate(shearAxis);

            double segmentsModel = 0.0;
            foreach (SpcSegment segMent in this._segments)
            {
                double wi = sectorialCoordinatesAboutShearCenter[this._segmentNodes.IndexOf(segMent.StartPoint)];
                double wj = sectorialCoordinatesAboutShearCenter[this._segmentNodes.IndexOf(segMent.EndPoint)];
                double thic = segMent.Thickness;
                double leng = segMent.Length;

                segmentsModel += (wi + wj) * thic * leng;
            }

            // Mean sectorial coordinate: each segment adds the average of its end values times
            // thickness times length, then the total is divided by the total area.
            segmentsModel = segmentsModel / (2 * mAreaThin);

            double[] un = new double[this._segmentNodes.Count];
            {
                // Normalised values: each node's coordinate minus the mean.
                for (int i = 0; i < this._segmentNodes.Count; i++) un[i] = sectorialCoordinatesAboutShearCenter[i] - segmentsModel;
                foreach (SpcSegment segMent in this._segments)
                {
                    double wi = un[this._segmentNodes.IndexOf(segMent.StartPoint)];
                    double wj = un[this._segmentNodes.IndexOf(segMent.EndPoint)];
                    double thic = segMent.Thickness;
                    double leng = segMent.Length;

                    // Integral of the square of a linear function: (wi² + wi·wj + wj²)/3 times
                    // thickness times length. Example: wi = wj = 1 gives thickness times length.
                    mCw = mCw + (((1.0 / 3.0) * (MathEx.Sqr(wi) + wi * wj + MathEx.Sqr(wj)) * thic * leng));
                }
            }
        }

        /// <summary>
        /// True when every segment line passes within 0.2 of its thickness of the shear centre in
        /// principal coordinates.
        /// </summary>
        private bool AllSegmentsPassTroughtShearCenter()
        {
            Point2D p = new Point2D(mRscP, mTscP);

            foreach (SpcSegment segMent in this._segments)
            {
                Point2D b = mAxis.ToLocal(segMent.StartPoint.Coordinate);
                Point2D e = mAxis.ToLocal(segMent.EndPoint.Coordinate);

                if (p.DistanceToLine(b, e) > 0.2 * segMent.Thickness) return false;
            }

            return true;
        }

        /// <summary>
        /// Applies only when every segment meets at the shear centre. In that case the warping
        /// constant becomes at least the sum of t³L³/36 over the segments.
        /// </summary>
        public void CorrectDueToSecondaryWarping()
        {
            if (AllSegmentsPassTroughtShearCenter() == false) return;

            double ll = 0;
            foreach (SpcSegment segMent in this._segments)
            {
                ll = ll + Math.Pow(segMent.Thickness, 3) * Math.Pow(segMent.Length, 3) / 36;
            }

            mCw = Math.Max(mCw, ll);
        }

        /// <summary>
        /// Torsion constant: open segments add L·t³/3 each. Closed segments are summed into one
        /// enclosed area and one sum of L/t, which add 4A²/sum. Example: one open segment with
        /// L=100 and t=2 gives J of about 266.67.
        /// </summary>
        public void CalculateThinWalledJandTormod()
        {

            mJ = 0.0;
            double aArea = 0.0;
            double sum = 0.0;
            // minThickness ends as the largest open-segment thickness and maxThickness as the
            // smallest closed-segment thickness; both start from the opposite infinity.
            double minThickness = -MathEx.INFINITE;
            double maxThickness = MathEx.INFINITE;

            foreach (SpcSegment segMent in this._segments)
            {

                if (segMent.Closed)
                {
                    Point2D A = segMent.EndPoint.Coordinate.GetMinus(segMent.StartPoint.Coordinate);
                    // h is the distance from the origin to the segment's line, so h*L/2 is the
                    // signed area of the triangle from the origin to the segment. Summed, these give
                    // the enclosed area of the cell.
                    double h = (segMent.StartPoint.Coordinate.X * A.Y - segMent.StartPoint.Coordinate.Y * A.X) / A.Length();
                    aArea += h * A.Length() / 2;
                    sum += segMent.Length / segMent.Thickness;
                    maxThickness = Math.Min(maxThickness, segMent.Thickness);
                }
                else
                {
                    // Open segments add to J directly and never to the enclosed area.
                    minThickness = Math.Max(minThickness, segMent.Thickness);
                    mJ += ((1.0 / 3.0) * segMent.Length * Math.Pow(segMent.Thickness, 3));
                }

            }

            // The triangle sum is signed by loop direction, so only its magnitude is used.
            aArea = Math.Abs(aArea);
            mTormod = 0.0;

            if (sum > MathEx.ZERO)
            {
                // Closed-cell term, skipped when there are no closed segments and the sum stays 0.
                mJ += 4 * aArea * aArea / sum;
                if (aArea > MathEx.ZERO)
                    mTormod = 1 / (2 * aArea * maxThickness);
            }
            // The larger of the closed-cell value and the thickest open segment over J. With no
            // open segments the second term is negative, so the closed-cell value is kept. In the
            // single-segment example the result is 2/266.67, or 0.0075.
            mTormod = Math.Max(mTormod, minThickness / mJ);
        }

        /// <summary>
        /// Ratio of the shorter to the longer side, put into a polynomial, or 0 when Height is not
        /// positive. Example: a square gives 1/3 - 0.21·11/12, about 0.1408.
        /// </summary>
        private double Alpha(double Width, double Height)
        {
            if (Height > MathEx.ZERO)
            {
                double B = Width / Height;

                if (B > 1.0) B = 1.0 / B;

                return 1.0 / 3.0 - 0.21 * B * (1 - Math.Pow(B, 4) / 12);
            }

            return 0;
        }

        /// <summary>
        /// Sums each segment's two values in the principal frame, then halves and divides by the
        /// principal inertia and subtracts the shear-centre offset. Needs mAxis, principal inertias
        /// and the shear centre.
        /// </summary>
        public void Calculatejrjt()
        {
            double jrPSum = 0.0;
            double jtPSum = 0.0;
            foreach (SpcSegment segMent in this._segments)
            {
                double jrp, jtp;
                segMent.Calculatejrjt(mAxis, out jrp, out jtp);
                jrPSum = jrPSum + jrp;
                jtPSum = jtPSum + jtp;
            }

            // Left unchanged when the matching principal inertia is zero.
            if (!MathEx.IsZero(mIrrP)) mJrrP = jrPSum / 2 / mIrrP - mTscP;
            if (!MathEx.IsZero(mIttP)) mJttP = jtPSum / 2 / mIttP - mRscP;
        }

        /// <summary>
        /// Polar radius from the principal inertias over area plus the squared shear-centre
        /// offsets.
        /// </summary>
        public void CalculatePolarRadiousOfGyration()
        {
            mr0 = Math.Sqrt(mIrrP / mAreaThin + (mRscP * mRscP) + mIttP / mAreaThin + (mTscP * mTscP));
        }

        /// <summary>
        /// Each segment adds its projected length in y (for mAwt) or x (for mAwr) times its
        /// thickness.
        /// </summary>
        public void CalculateAwrandAwt()
        {
            mAwr = 0.0;
            mAwt = 0.0;
            foreach (SpcSegment segMent in this._segments)
            {
                mAwt = mAwt + Math.Abs(segMent.EndPoint.Coordinate.Y - segMent.StartPoint.Coordinate.Y) * segMent.Thickness;
                mAwr = mAwr + Math.Abs(segMent.EndPoint.Coordinate.X - segMent.StartPoint.Coordinate.X) * segMent.Thickness;
            }
        }

        /// <summary>
        /// Sums every segment's CalculatePositiveArea for an axis at Center with x direction
        /// (CosAngle, SinAngle) and y direction turned 90 degrees from it.
        /// </summary>
        private void AccumulatedPositiveArea(double CosAngle, double SinAngle, Point2D Center, ref double Area)
        {
            CAxis axis = new CAxis(new Point2D(CosAngle, SinAngle), new Point2D(-SinAngle, CosAngle), Point2D.UNITARY_Z, Center);
            double SegmentArea;

            foreach (SpcSegment segMent in this._segments)
            {
                segMent.CalculatePositiveArea(axis, out SegmentArea);
                Area = Area + SegmentArea;
            }
        }

        /// <summary>
        /// Area on one side of a vertical line at gravity centre + X minus the area on the other
        /// side, found by flipping the axis direction; it is zero where the line splits the area
        /// equally.
        /// </summary>
        private double PlasticDifferentialAreaAlongX(double X)
        {
            Point2D Center = new Point2D(mGravityCenter.X + X, mGravityCenter.Y);

            double PositiveArea = 0.0;
            AccumulatedPositiveArea(0.0, 1.0, Center, ref PositiveArea);

            double NegativeArea = 0.0;
            AccumulatedPositiveArea(0.0, -1.0, Center, ref NegativeArea);

            return PositiveArea - NegativeArea;
        }

        /// <summary>
        /// Same balance for a horizontal line at gravity centre + Y.
        /// </summary>
        private double PlasticDifferentialAreaAlongY(double Y)
        {
            Point2D Center = new Point2D(mGravityCenter.X, mGravityCenter.Y + Y);

            double PositiveArea = 0.0;
            AccumulatedPositiveArea(1.0, 0.0, Center, ref PositiveArea);

            double NegativeArea = 0.0;
            AccumulatedPositiveArea(-1.0, 0.0, Center, ref NegativeArea);

            return PositiveArea - NegativeArea;
        }

        /// <summary>
        /// Balance about a line through the point at principal x = X, using directions from the
        /// principal angle.
        /// </summary>
        private double PlasticDifferentialAreaAlongPrincipalX(double X)
        {
            Point2D Center = mAxis.ToGlobal(new Point2D(X, 0), false) + mGravityCenter;

            double PositiveArea = 0.0;
            AccumulatedPositiveArea(-mSinAngleP, mCosAngleP, Center, ref PositiveArea);

            double NegativeArea = 0.0;
            AccumulatedPositiveArea(mSinAngleP, -mCosAngleP, Center, ref NegativeArea);

            return PositiveArea - NegativeArea;
        }

        private double PlasticDifferentialAreaAlongPrincipalY(double Y)
        {
            Point2D Center = mAxis.ToGlobal(new Point2D(0.0, Y), false) + mGravityCenter;

            double PositiveArea = 0.0;
            AccumulatedPositiveArea(mCosAngleP, mSinAngleP, Center, ref PositiveArea);

            double NegativeArea = 0.0;
            AccumulatedPositiveArea(-mCosAngleP, -mSinAngleP, Center, ref NegativeArea);

            return PositiveArea - NegativeArea;
        }

        /// <summary>
        /// Finds the offsets from the gravity centre where each balance function reaches zero,
        /// starting from 0, and adds them to the gravity centre. Needs mGravityCenter.
        /// </summary>
        public void CalculatePlasticCenter()
        {
            CNewton solver = new CNewton();

            solver.onGetFunctionY = new DonGetFunctionY(PlasticDifferentialAreaAlongY);

            double y = 0;

            // The solver refines y in place from 0 using the function set just above; x is solved
            // the same way next.
            solver.Root(ref y, 0.00001, 50);

            solver.onGetFunctionY = new DonGetFunctionY(PlasticDifferentialAreaAlongX);

            double x = 0;

            solver.Root(ref x, 0.00001, 50);

            mPlasticCenter = new Point2D(mGravityCenter.X + x, mGravityCenter.Y + y);
        }

        /// <summary>
        /// Sums every segment's plastic value for an axis at Center in the given direction.
        /// </summary>
        private void AccumulatePlasticModulus(double CosAngle, double SinAngle, Point2D Center, ref double ZP)
        {
            CAxis axis = new CAxis(new Point2D(CosAngle, SinAngle, 0.0), new Point2D(-SinAngle, CosAngle, 0.0), Point2D.UNITARY_Z, Center);

            double SegmentZP;
            foreach (SpcSegment segMent in this._segments)
            {
                segMent.CalculatePlasticModulus(axis, out SegmentZP);
                ZP = ZP + SegmentZP;
            }
        }

        /// <summary>
        /// Each modulus adds both directions about the plastic centre, so both sides of the axis
        /// count; needs CalculatePlasticCenter.
        /// </summary>
        public void CalculatePlasticModulus()
        {
            mZrr = 0.0;
            AccumulatePlasticModulus(1.0, 0.0, mPlasticCenter, ref mZrr);
            AccumulatePlasticModulus(-1.0, 0.0, mPlasticCenter, ref mZrr);
            mZtt = 0.0;
            AccumulatePlasticModulus(0.0, 1.0, mPlasticCenter, ref mZtt);
            AccumulatePlasticModulus(0.0, -1.0, mPlasticCenter, ref mZtt);
        }

        /// <summary>
        /// Same root search in principal directions; the x and y offsets are then turned back to
        /// global coordinates about the gravity centre.
        /// </summary>
        public void CalculatePrincipalPlasticCenter()
        {
            CNewton solver = new CNewton();

            solver.onGetFunctionY = new DonGetFunctionY(PlasticDifferentialAreaAlongPrincipalY);

            double y = 0;

            solver.Root(ref y, 0.00001, 50);

            solver.onGetFunctionY = new DonGetFunctionY(PlasticDifferentialAreaAlongPrincipalX);

            double x = 0;

            solver.Root(ref x, 0.00001, 50);

            // The principal offsets are turned by mAxis and shifted by the gravity centre, so the
            // result is a global point.
            mPrincipalPlasticCenter = mAxis.ToGlobal(new Point2D(x, y), false) + mGravityCenter;
        }

        /// <summary>
        /// Principal plastic moduli about the principal plastic centre, each adding both opposite
        /// directions; needs CalculatePrincipalPlasticCenter and the principal angle.
        /// </summary>
        public void CalculatePrincipalPlasticModulus()
        {
            mZrrP = 0.0;
            AccumulatePlasticModulus(mCosAngleP, mSinAngleP, mPrincipalPlasticCenter, ref mZrrP);
            AccumulatePlasticModulus(-mCosAngleP, -mSinAngleP, mPrincipalPlasticCenter, ref mZrrP);
            mZttP = 0.0;
            AccumulatePlasticModulus(-mSinAngleP, mCosAngleP, mPrincipalPlasticCenter, ref mZttP);
            AccumulatePlasticModulus(mSinAngleP, -mCosAngleP, mPrincipalPlasticCenter, ref mZttP);
        }

    }
}
