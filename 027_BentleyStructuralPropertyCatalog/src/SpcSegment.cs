/*
 * Models a straight strip of given thickness between two nodes and derives section properties from
 * it. Create turns the node positions into four corners, area, midpoint, length and direction
 * cosines; it runs at construction and again only when SegmentBoundary is read after a node was
 * replaced. The other methods project the nodes into a caller's CAxis and compute areas, moments
 * and related sums, over the whole rectangle or over its part on the positive side of that axis.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.PropertyCatalog.Calc;

namespace Bentley.Structural.PropertyCatalog.Client
{
	public class SpcSegment : CMSGeomEntity
	{
		private SpcSegmentNode	_startPoint;
        private SpcSegmentNode	_endPoint;
        private double			_thickness;
        private List<SpcPoint>	_segmentsBoundary;
        /// <summary>
        /// Create updates this one point object in place, so a caller holding the Centroid
        /// reference sees later recalculations.
        /// </summary>
        private SpcPoint		_cantroid = new SpcPoint();
        private double			_area;	
        /// <summary>
        /// Set when a node is replaced; only the SegmentBoundary getter checks it, so Area, Length,
        /// Centroid and the direction cosines stay stale until that getter runs.
        /// </summary>
        private bool			_bDirty;
        private double			_length;
        private Point2D         mGravityCenter;
        private double          mCosA;
        private double          mSinA;
        private bool            mClosed;

		public SpcSegment(SpcSegmentNode start, SpcSegmentNode end, double thickness) : base(Guid.NewGuid().ToString(),CMSGeomEntityType.cmsSegment)
		{
			_startPoint	= start;
			_endPoint	= end;
			_thickness	= thickness;
            Create();
			_bDirty		= false;
            mClosed     = false;
		}
        public SpcSegment( SpcSegmentNode start, SpcSegmentNode end, double thickness, int closed ) : base( Guid.NewGuid().ToString(), CMSGeomEntityType.cmsSegment )
        {
            _startPoint = start;
            _endPoint   = end;
            _thickness  = thickness;
            Create();
			_bDirty     = false;
            mClosed     = true;
        }
		//Create a copy of Segment     
		internal SpcSegment CopyTo()
		{
			// The copy refers to the same node objects, gets a new GUID-based ID, keeps the Closed
			// flag and rebuilds its outline from the nodes.
			return new SpcSegment(StartPoint,EndPoint,Thickness) { Closed=mClosed };
		}

		public SpcSegmentNode StartPoint
		{
			get{ return _startPoint;}
			set{ _startPoint= value; _bDirty =true;}
		}
		public SpcSegmentNode EndPoint
		{
			get{ return _endPoint;}
			set{ _endPoint=value; _bDirty = true;}
		}
        public double Thickness
        {
            get { return _thickness; }
        }
        public double Area
        {
            get { return _area; }
        }
        public SpcPoint Centroid
        {
            get { return _cantroid; }
        }
		/// <summary>
		/// Runs Create first when either node was replaced since the last Create.
		/// </summary>
		public List<SpcPoint> SegmentBoundary
		{
			get
			{
				if(_bDirty)
				{
					Create();
				}
				return _segmentsBoundary;
			}
		}
        /// <summary>
        /// Recomputed as the node midpoint on every read, unlike Centroid, which Create caches.
        /// </summary>
        public Point2D GravityCentre
        {
            get
            {
                CalculateGravityCenter();
                return mGravityCenter;
            }
        }
        public double Length
        {
            get
            { return _length;}
        }
        public bool Closed
        {
            get { return mClosed; }
            set { mClosed = value; }
        }
        /// <summary>
        /// Start and end must differ, since every derived value divides by the length p.
        /// </summary>
        private void Create()
		{
            if(_segmentsBoundary==null)
                _segmentsBoundary = new List<SpcPoint>();
            else
                _segmentsBoundary.Clear();


			double p;
			p = Math.Sqrt(((_endPoint.X-_startPoint.X)* (_endPoint.X-_startPoint.X))+ ((_endPoint.Y-_startPoint.Y)* (_endPoint.Y-_startPoint.Y)));
			double A, B, R;
			// A and B are the sine and cosine of the segment's direction; (A, -B) is the unit
			// normal to its right, scaled by half the thickness R to place the corners.
			A = (_endPoint.Y - _startPoint.Y)/p;
			B = (_endPoint.X - _startPoint.X)/p;
			R = _thickness/2.00;
			// Example: start (0,0), end (4,0) and thickness 2 give p 4, A 0, B 1, R 1, corners
			// (0,-1), (4,-1), (4,1), (0,1), area 8, centroid (2,0), mCosA 1 and mSinA 0.
			_segmentsBoundary.Add(new SpcPoint("", _startPoint.X+ R*A,  _startPoint.Y- R*B));
			_segmentsBoundary.Add(new SpcPoint("", _endPoint.X + R*A, _endPoint.Y -R*B));
			_segmentsBoundary.Add(new SpcPoint("", _endPoint.X - R*A, _endPoint.Y + R*B));
			_segmentsBoundary.Add(new SpcPoint("", _startPoint.X - R*A, _startPoint.Y + R*B));
			_area = p* _thickness;
			_cantroid.X = _startPoint.X + (_endPoint.X - _startPoint.X)/2.00;
            _cantroid.Y = _startPoint.Y + (_endPoint.Y - _startPoint.Y)/2.00;
			_length = p;
            mCosA = Math.Abs( _endPoint.X - _startPoint.X ) / _length;
            mSinA = Math.Abs( _endPoint.Y - _startPoint.Y ) / _length;
		}
        private void CalculateGravityCenter()
        {
            mGravityCenter = ( 0.5 ) * ( _startPoint.Coordinate + _endPoint.Coordinate );
        }
        /// <summary>
        /// Returns one edge's share of a closed polygon's second moments by a boundary integral;
        /// summed over all edges, Ir is the integral of y², It of x² and Irt of x·y over the area,
        /// positive for counterclockwise vertices. For the unit square (0,0), (1,0), (1,1), (0,1),
        /// only the top edge adds to Ir: (1-0)(1+1)/24·(4+0) = 1/3.
        /// </summary>
        private void CalculateLineInertias( Point2D Start, Point2D End, out double Ir, out double It, out double Irt )
        {
            Ir = (Start.X - End.X) * (End.Y + Start.Y) / 24 * 
                 ( MathEx.Sqr (End.Y + Start.Y) + MathEx.Sqr(End.Y - Start.Y) );

            It = (End.Y - Start.Y) * (End.X + Start.X) / 24 * 
                 ( MathEx.Sqr (End.X + Start.X) + MathEx.Sqr(End.X - Start.X) );

            Irt = 0;
            // Vertical edges keep Irt at zero, because the formula divides by the change in x.
            if ( !MathEx.IsZero( End.X - Start.X ) )
            {
                Irt = 1.0 / (Start.X-End.X ) * ( 0.125 * MathEx.Sqr( End.Y - Start.Y ) *
                                                    (End.X+Start.X )*(End.X*End.X+Start.X*Start.X) + 

                                                    1.0/3.0 *(Start.Y - End.Y ) * (-End.X * Start.Y + 
                                                    Start.X * End.Y ) * (End.X*End.X + End.X*Start.X +
                                                    Start.X*Start.X) + 

                                                    0.25 * MathEx.Sqr(-End.X * Start.Y + Start.X * End.Y) * 
                                                    (End.X+Start.X) ) ;            
            }
        }
        /// <summary>
        /// Signed area of the trapezoid between the edge and the x-axis; for (0,1) to (2,3) it is
        /// 2·4/2 = 4.
        /// </summary>
        private double CalculateLineArea(Point2D Start, Point2D End)
        {
            return (End.X - Start.X) * (End.Y + Start.Y) / 2;
        }
        /// <summary>
        /// Centroid of that trapezoid, or a default point when the y values cancel and the divisor
        /// would be zero; for (0,1) to (2,3) it is (14/12, 13/12).
        /// </summary>
        private Point2D CalculateLineGravityCenter(Point2D Start, Point2D End)
        {
            if (MathEx.IsZero(End.Y + Start.Y)) return new Point2D();

            return new Point2D
                (
                    Start.X + (End.X - Start.X) * (2 * End.Y + Start.Y) / (3 * (End.Y + Start.Y)),

                    (Start.Y * Start.Y + Start.Y * End.Y + End.Y * End.Y) / (3 * (End.Y + Start.Y))
                );
        }
        /// <summary>
        /// Builds the four corners in local coordinates by offsetting the projected nodes both ways
        /// along Tr scaled by half the thickness; the order start, end, end, start makes the edges
        /// a closed loop.
        /// </summary>
        private void GenerateSegmentRectangle(CAxis Axis, out Point2D[] Rectangle)
        {
            Axis.ToLocal(mGravityCenter);
            Point2D pa = Axis.ToLocal(_startPoint.Coordinate);
            Point2D pb = Axis.ToLocal(_endPoint.Coordinate);
            Point2D sl = pb.GetMinus(pa);
            Point2D Z = Point2D.UNITARY_Z;
            Point2D Tr = sl.CrossByU(Z);

            Rectangle = new Point2D[4];
            Rectangle[0] = new Point2D(pa.X +Tr.X*_thickness/2, pa.Y +Tr.Y* _thickness/2);
            Rectangle[1] = new Point2D(pb.X +Tr.X*_thickness/2, pb.Y +Tr.Y* _thickness/2);
            Rectangle[2] = new Point2D(pb.X -Tr.X*_thickness/2, pb.Y -Tr.Y* _thickness/2);
            Rectangle[3] = new Point2D(pa.X -Tr.X*_thickness/2, pa.Y -Tr.Y* _thickness/2);
        }
        /// <summary>
        /// Clips the segment to the part above the local X axis: both ends below gives an empty
        /// array, otherwise two points, with an end below the axis replaced by the crossing point.
        /// </summary>
        private void GeneratePositiveSegmentLine(CAxis Axis, out Point2D[] Line)
        {
            Point2D pa, pb, p;
            pa = Axis.ToLocal(_startPoint.Coordinate);
            pb = Axis.ToLocal(_endPoint.Coordinate);
            if (pa.Y < 0.0 && pb.Y < 0.0)
            {
                Line = new Point2D[0]; return;
            }
            Line = new Point2D[2];
            if (pa.Y > 0.0)
            {
                Line[0] = pa;
                if (pb.Y < 0.0)
                {
                    if (MathXYZ.CoplanarIntersection(pa, pb, Point2D.ZERO, Point2D.UNITARY_X, out p)
                        && pa != p)
                    {
                        Line[1] = p;
                    }
                }
                else
                {
                    Line[1] = pb;
                }
            }

            else if (pb.Y > 0.0)
            {
                Line[1] = pb;
                if (MathXYZ.CoplanarIntersection(pa, pb, Point2D.ZERO, Point2D.UNITARY_X, out p)
                        && pa != p)
                {
                    Line[0] = p;
                }
            }
        }
        /// <summary>
        /// Clips the rectangle to y &gt; -ZERO, walking its edges in order: each kept corner is
        /// added, and an edge crossing the axis adds its crossing point. One straight cut turns
        /// four corners into at most five, so five slots are reserved and trimmed to the count
        /// used; one corner below the axis fills all five.
        /// </summary>
        private void GeneratePositiveSegmentRectangle(CAxis Axis, out Point2D[] Polygon)
        {
            Point2D[] pr;

            GenerateSegmentRectangle(Axis, out pr);
            Polygon = new Point2D[5];
            int lastPoly = 0;

            for (int i = 0; i < pr.GetLength(0); i++)
            {
                int p = i == pr.GetLength(0) - 1 ? 0 : i + 1;
                if (pr[i].Y > -MathEx.ZERO)
                {
                    Polygon[lastPoly] = pr[i];
                    lastPoly++;
                    Point2D int2;
                    if (pr[p].Y < MathEx.ZERO && MathXYZ.CoplanarIntersection(pr[i], pr[p], Point2D.ZERO, Point2D.UNITARY_X, out int2)
                        && pr[i] != int2)
                    {
                        Polygon[lastPoly] = int2;
                        lastPoly++;
                    }
                }
                else
                {
                    Point2D int1;
                    if (pr[p].Y > -MathEx.ZERO && MathXYZ.CoplanarIntersection(pr[i], pr[p], Point2D.ZERO, Point2D.UNITARY_X, out int1)
                        && pr[p] != int1)
                    {
                        Polygon[lastPoly] = int1;
                        lastPoly++;
                    }
                }
            }
            System.Array.Resize(ref Polygon, lastPoly);
        }
	
        public void CalculatePositiveArea(CAxis Axis, out double Area)
        {
            Point2D[] Rectangle;
            GeneratePositiveSegmentRectangle(Axis, out Rectangle);
            Area = MathXYZ.Area(Rectangle);
        }
        /// <summary>
        /// First moment of the positive part about the axis: its area times its centroid's local y.
        /// </summary>
        public void CalculatePlasticModulus(CAxis Axis, out double Z)
        {
            Point2D[] Rectangle;
            GeneratePositiveSegmentRectangle(Axis, out Rectangle);
            Z = MathXYZ.Area(Rectangle) * MathXYZ.GravityCenter(Rectangle).Y;
        }
        /// <summary>
        /// Sums CalculateLineInertias over the four edges of the full rectangle, giving its moments
        /// about the local origin.
        /// </summary>
        public void CalculateInertias(CAxis Axis, out double Ir, out double It, out double Irt)
        {
            Point2D[] Rectangle;
            GenerateSegmentRectangle(Axis, out Rectangle);

            Ir = 0;
            It = 0;
            Irt = 0;
            for (int i = 0; i < Rectangle.GetLength(0); i++)
            {
                double r, t, rt;
                CalculateLineInertias(Rectangle[i], Rectangle[(i == 3) ? 0 : i + 1], out r, out t, out rt);
                Ir += r;
                It += t;
                Irt += rt;
            }
        }
        /// <summary>
        /// Splits the segment where its local y (for Zr) or x (for Zt) crosses zero and adds, for
        /// each piece, its midpoint's absolute distance from the axis times its area.
        /// </summary>
        public void CalculatePlasticModulus(CAxis Axis, out double Zr, out double Zt)
        {
            Point2D pa = Axis.ToLocal(_startPoint.Coordinate); ;
            Point2D pb = Axis.ToLocal(_endPoint.Coordinate); ;
            Point2D sl = pb.GetMinus(pa);

            // ar is the fraction along the segment where y reaches zero, clamped to 0..1, and 1
            // when the segment runs parallel to the axis. Example: pa.Y -1 and pb.Y 3 give ar
            // 0.25, piece midpoints at -0.5 and 1.5, so Zr = 0.5·0.25·L·t + 1.5·0.75·L·t.
            double ar = MathEx.IsZero(sl.Y) ? 1.0 : -pa.Y / sl.Y;
            ar = Math.Max(0.0, Math.Min(1.0, ar));
            Zr = Math.Abs(pa.Y + sl.Y * ar / 2) * _length * ar * _thickness +
                Math.Abs(pa.Y + sl.Y * (1.0 + ar) / 2) * _length * (1.0-ar) * _thickness;

            double at = Math.Abs(sl.X) < MathEx.ZERO ? 1.0 : -pa.X / sl.X;
            at = Math.Max(0.0, Math.Min(1.0, at));
            Zt = Math.Abs(pa.X + sl.X * at / 2) * _length * at * _thickness +
                Math.Abs(pa.X + sl.X * (1.0 + at) / 2) * _length * (1.0 - at) * _thickness;
        }
        /// <summary>
        /// jr is thickness times length times the integral of y·(x² + y²) along the segment, with
        /// local coordinates running linearly from pa to pb; jt is the same with x·(x² + y²).
        /// </summary>
        public void Calculatejrjt(CAxis Axis, out double jr, out double jt)
        {
            Point2D pa = Axis.ToLocal(_startPoint.Coordinate);
            Point2D pb = Axis.ToLocal(_endPoint.Coordinate);
            Point2D sl = pb.GetMinus(pa);

            jr = (pa.Y * pa.Y * pa.Y + pa.Y * pa.Y * sl.Y * 1.5 + pa.Y * sl.Y * sl.Y + sl.Y * sl.Y * sl.Y / 4) 
                    * _thickness * _length + 
                   (pa.Y * pa.X * pa.X + pa.X * pa.Y * sl.X + pa.Y * sl.X * sl.X / 3 + sl.Y * pa.X * pa.X / 2
                    + pa.X * sl.Y * sl.X * 2 / 3 + sl.Y * sl.X * sl.X / 4) * _thickness * _length;

            jt = (pa.X * pa.X * pa.X + pa.X * pa.X * sl.X * 1.5 + pa.X * sl.X * sl.X + sl.X * sl.X * sl.X / 4) 
                * _thickness * _length + 
                (pa.X * pa.Y * pa.Y + pa.Y * pa.X * sl.Y + pa.X * sl.Y * sl.Y / 3 + sl.X * pa.Y * pa.Y / 2 
                + pa.Y * sl.X * sl.Y * 2 / 3 + sl.X * sl.Y * sl.Y / 4) * _thickness * _length;
        }
        /// <summary>
        /// b is the segment's local length, and rc the signed perpendicular distance from the local
        /// origin to the segment's line, from the cross product of pa and the direction divided by
        /// b.
        /// </summary>
        public void SectorialProperties(CAxis Axis, out double rc, out double b)
        {
            Point2D pa = Axis.ToLocal(_startPoint.Coordinate);
            Point2D pb = Axis.ToLocal(_endPoint.Coordinate);
            Point2D s = pb.GetMinus(pa);
            b = s.Length();
            rc = pa.X * s.Y / b - pa.Y * s.X / b;
        }
        /// <summary>
        /// Largest global x of the thickened segment: each node's x plus the corner offset, whose x
        /// part is the direction's sine times half the thickness; MinR, MaxT and MinT follow the
        /// same pattern, the T pair using the cosine for y.
        /// </summary>
        public double MaxR
        {
            get
            {
                return Math.Max(
                    _startPoint.Coordinate.X + mSinA * _thickness / 2.0,
                    _endPoint.Coordinate.X + mSinA * _thickness / 2.0);
            }
        }
        public double MinR
        {
            get
            {
                return Math.Min(
                    _startPoint.Coordinate.X - mSinA * _thickness / 2.0,
                    _endPoint.Coordinate.X - mSinA * _thickness / 2.0);
            }
        }
        public double MaxT
        {
            get
            {
                return Math.Max(
                    _startPoint.Coordinate.Y + mCosA * _thickness / 2.0,
                    _endPoint.Coordinate.Y + mCosA * _thickness / 2.0);
            }
        }
        public double MinT
        {
            get
            {
                return Math.Min(
                    _startPoint.Coordinate.Y - mCosA * _thickness / 2.0,
                    _endPoint.Coordinate.Y - mCosA * _thickness / 2.0);
            }
        }
    }
}
