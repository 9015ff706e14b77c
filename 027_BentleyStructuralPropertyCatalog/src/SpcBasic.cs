/*
 * Models named 2D points: SpcPoint pairs a Point2D coordinate with a name, an optional root radius
 * and an emptiness flag. Point2D is a value type holding X, Y and Z with vector arithmetic, and
 * SpcPointList is a List of SpcPoint that builds points from raw coordinates. An SpcPoint stays
 * empty until it gets coordinates from a constructor, a setter or Update, and reading coordinates
 * or measuring distance on an empty point throws. Point2D equality is tolerance-based through
 * MathEx.ZERO rather than exact floating-point comparison.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    public class SpcPoint : CMSGeomEntity
    {
        /// <summary>
        /// Gets a fresh GUID string as its id and stays empty until coordinates are assigned.
        /// </summary>
        public SpcPoint()
            : base(System.Guid.NewGuid().ToString(), CMSGeomEntityType.cmsPoint)
        {
            _coord.X = 0;
            _coord.Y = 0;
            bEmpty = true;
        }
        public SpcPoint(string name, double x, double y)
            : base(System.Guid.NewGuid().ToString(), CMSGeomEntityType.cmsPoint)
        {
            _coord.X = x;
            _coord.Y = y;
            _name = name;
            
            bEmpty = false;
        }
        /// <summary>
        /// Named but empty, and _coord keeps the (0,0) value from its field initializer.
        /// </summary>
        public SpcPoint(string name)
            : base(System.Guid.NewGuid().ToString(), CMSGeomEntityType.cmsPoint)
        {        
            _name = name;

            bEmpty = true;
        }

        /// <summary>
        /// This is the only constructor that takes a caller-supplied id instead of a new GUID, and
        /// the point stays empty.
        /// </summary>
        public SpcPoint(string id,string name)
            : base(id, CMSGeomEntityType.cmsPoint)
        {
            _name = name;

            bEmpty = true;
        }
        /// <summary>
        /// Only this constructor and the three-argument Update store a root radius; every other
        /// path leaves it at 0.
        /// </summary>
        public SpcPoint(string name, double x, double y, double rootRadious)
            : base(System.Guid.NewGuid().ToString(), CMSGeomEntityType.cmsPoint)
        {

            _coord.X = x;
            _coord.Y = y;
            _name = name;
            _rootRadious = rootRadious;
            bEmpty = false;
        }
        public SpcPoint(string sID, string name, double x, double y)
            : base(sID, CMSGeomEntityType.cmsPoint)
        {

            _coord.X = x;
            _coord.Y = y;
            _name = name;
            bEmpty = false;
        }

        /// <summary>
        /// Returns _strID, which this class does not declare, so it is inherited from
        /// CMSGeomEntity.
        /// </summary>
        public string ID
        {
            get
            {
                return _strID;
            }
        }
        /// <summary>
        /// Point2D is a struct, so the caller gets a copy, and changing it does not move this
        /// point.
        /// </summary>
        public Point2D GetPoint()
        {
            if (bEmpty)
            {
                throw new System.Exception("Point is Empty");
            }
            return _coord;
        }

        public double X
        {
            get
            {
                if (bEmpty)
                {
                    throw new System.Exception("Point is Empty");
                }
                return _coord.X;
            }
            // Setting X alone clears the empty flag, so Y then reads as the 0 left by the field
            // initializer.
            set
            {
                _coord.X = value;
                if (bEmpty == true) bEmpty = false;

            }
        }
        public double Y
        {
            get
            {
                if (bEmpty)
                {
                    throw new System.Exception("Point is Empty");
                }
                return _coord.Y;
            }
            set
            {
                _coord.Y = value;
                if (bEmpty == true) bEmpty = false;

            }

        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public double RootRadious
        {
            // Only the getter checks emptiness; the setter neither checks it nor clears the flag.
            get
            {
                if (bEmpty)
                {
                    throw new System.Exception("Point is Empty");
                }

                return _rootRadious; }
            set { _rootRadious = value; }
        }
        public double Distance(double x, double y)
        { 
            if (bEmpty){
                 throw new System.Exception("Point is Empty");
                }
            // Euclidean distance in the plane: from (0,0) to (3,4) it gives 5.
            return System.Math.Sqrt((_coord.X - x) * (_coord.X - x) + (_coord.Y - y) * (_coord.Y - y));
            

        }
        public void Update(double x, double y)
        {
            _coord.X = x;
            _coord.Y = y;
            if (bEmpty == true) bEmpty = false;
        }
        public void Update(double x, double y,double rootRadious)
        {
            _coord.X = x;
            _coord.Y = y;
            _rootRadious = rootRadious;
            if (bEmpty == true) bEmpty = false;
        }
        /// <summary>
        /// Uses a fixed absolute tolerance of 1e-5 per axis, not MathEx.ZERO, so (1,2) matches
        /// (1.000004,2) but not (1.00002,2); reading pt.X also throws when pt is empty.
        /// </summary>
        public bool IsSame( SpcPoint pt){ 
        	if (bEmpty){
                 throw new System.Exception("Point is Empty");
        	}

            if( Math.Abs(_coord.X - pt.X) < 1e-5 && Math.Abs(_coord.Y - pt.Y)<1e-5 ){
				return true;
            }

			return false;
        }
        public bool IsEmpty()
        {
            return bEmpty;
        }
        private double _rootRadious;
        private Point2D _coord = new Point2D(0,0);
        private string _name = "A";
        private bool bEmpty = true;
    }
    /// <summary>
    /// Carries a Z component despite its name, and the two-argument constructor sets Z to 0.
    /// </summary>
    public struct Point2D
    {

        public double X;
        public double Y;
        public double Z;

        public Point2D(double _x, double _y)
        {
            X = _x;
            Y = _y;
            Z = 0;
        }
        public Point2D(double _x, double _y,double _z)
        {
            X = _x;
            Y = _y;
            Z = _z;
        }
		public Point2D Inverted()
{
			return -1 * this;
}
		/// <summary>
		/// Divides by the full 3D length and returns ZERO when MathEx.IsZero judges that length
		/// zero, so a division by zero never occurs.
		/// </summary>
		public Point2D Normalized()
{
		    double Length = this.Length();
			if (MathEx.IsZero(Length))
				return ZERO;
		    return 1 / Length * this;
}

		/// <summary>
		/// Purely planar, because GetMinus drops Z and GetL2Norm ignores it: (0,0,5) to (3,4,0)
		/// gives 5.
		/// </summary>
		public double GetL2Distance(Point2D P)
		{
			double d = GetMinus(P).GetL2Norm();
			return d;
		}
		public Point2D GetMinus(Point2D P)
		{
			Point2D Difference;
			Difference.X = this.X - P.X;
			Difference.Y = this.Y - P.Y;
			Difference.Z = 0;
			return Difference;
		}
		public double GetL2Norm()
		{
			return Math.Sqrt(X * X + Y * Y);
		}

		public double PointX { get { return X; } }
		public double PointY { get { return Y; } }


		/// <summary>
		/// Addition drops Z through the two-argument constructor, while scalar multiplication keeps
		/// all three components.
		/// </summary>
		public static Point2D operator +(Point2D Point1, Point2D Point2)
		{
			return new Point2D(Point1.X + Point2.X, Point1.Y + Point2.Y);
		}
		public static Point2D operator *(Double Scalar, Point2D Point)
		{
			return new Point2D(Scalar * Point.X, Scalar * Point.Y, Scalar * Point.Z);
		}

		/// <summary>
		/// Standard 3D cross product; for two points with Z of 0, only the Z result is nonzero, so
		/// UNITARY_X crossed with UNITARY_Y gives (0,0,1).
		/// </summary>
		public Point2D CrossBy(Point2D Point)
		{
            return new Point2D(Y * Point.Z - Z * Point.Y,
				                   Z * Point.X - X * Point.Z,
                                    X * Point.Y - Y * Point.X);
		}
		/// <summary>
		/// Parallel inputs give a zero cross product, which Normalized turns into ZERO.
		/// </summary>
		public Point2D CrossByU(Point2D Point)
		{
			return CrossBy(Point).Normalized();
		}
		public double Length()
		{
			return Math.Sqrt(X * X + Y * Y + Z * Z);
		}

        /// <summary>
        /// Passes MathEx.ZERO as the tolerance, and CloseTo adds MathEx.ZERO again, so each axis
        /// may differ by up to twice that value.
        /// </summary>
        public static bool operator != (Point2D Point1, Point2D Point2)
		{
			return !Point1.CloseTo(Point2, MathEx.ZERO);
		}
        public static bool operator == (Point2D Point1, Point2D Point2)
		{
			return Point1.CloseTo(Point2, MathEx.ZERO);
		}

		public override bool Equals(Object Point)
		{
			return Point is Point2D && CloseTo((Point2D)Point, MathEx.ZERO);
		}

		/// <summary>
		/// Truncates each component to an int and XORs the results: (2.7, 3.1, 0) hashes to 2 ^ 3 ^
		/// 0 = 1.
		/// </summary>
		public override int GetHashCode()
		{
			return (int)System.Math.Truncate(X) ^ (int)System.Math.Truncate(Y) ^ (int)System.Math.Truncate(Z);
		}

		public static readonly Point2D ZERO = new Point2D(0, 0);

		public static readonly Point2D UNITARY_X = new Point2D(1, 0, 0);
		public static readonly Point2D UNITARY_Y = new Point2D(0, 1, 0);
		public static readonly Point2D UNITARY_Z = new Point2D(0, 0, 1);

		/// <summary>
		/// The Z test always sees 0 because GetMinus zeroes Z, so Z never affects closeness or
		/// equality.
		/// </summary>
		public bool CloseTo(Point2D Point, double Tolerance)
		{
			Point2D Difference = GetMinus(Point);
			return System.Math.Abs(Difference.X) <= MathEx.ZERO + Tolerance &&
				System.Math.Abs(Difference.Y) <= MathEx.ZERO + Tolerance &&
				System.Math.Abs(Difference.Z) <= MathEx.ZERO + Tolerance;
		}


		/// <summary>
		/// Unit vector pointing from Point toward this point in the XY plane, or ZERO when the two
		/// coincide.
		/// </summary>
		public Point2D DifferenceU(Point2D Point)
		{
			return GetMinus(Point).Normalized();
		}
		/// <summary>
		/// Full 3D dot product, unlike the planar GetMinus.
		/// </summary>
		public double DotBy(Point2D Point)
		{
			return X * Point.X + Y * Point.Y + Z * Point.Z;
		}
		/// <summary>
		/// Rotates the line direction 90 degrees, (dx,dy) to (-dy,dx), and intersects the
		/// perpendicular through this point with the line; the result is 0 whenever
		/// CoplanarIntersection returns false. For L1 (0,0), L2 (4,0) and this (1,3), dir is (4,0)
		/// and p1 is (0,4), so the perpendicular runs through (1,7), and a foot at (1,0) gives 3.
		/// </summary>
		public double DistanceToLine(Point2D L1,Point2D L2)
        {
			Point2D dir = L2.GetMinus(L1);
            Point2D p1 = new Point2D(-dir.Y,dir.X);
            Point2D pt;
            if (MathXYZ.CoplanarIntersection(L1,L2, this, this + p1, out pt))
			{
                return pt.DistanceToPoint(this);
			}
            return 0.0;
        }
        public double DistanceToPoint(Point2D Point)
        {
            return GetMinus(Point).Length();
        }

		/// <summary>
		/// Fails when either vector is shorter than MathEx.ZERO, or when any axis where both
		/// components are nonzero shares a sign. Axes where either component is near zero are
		/// ignored, so (2,0,0) and (-3,5,0) count as opposite.
		/// </summary>
		public bool OppositeTo(Point2D Point)
		{
			if (Length() < MathEx.ZERO | Point.Length() < MathEx.ZERO)
				return false;
			if (System.Math.Abs(X) > MathEx.ZERO & System.Math.Abs(Point.X) > MathEx.ZERO &
				 System.Math.Sign(X) == System.Math.Sign(Point.X))
				return false;
			if (System.Math.Abs(Y) > MathEx.ZERO & System.Math.Abs(Point.Y) > MathEx.ZERO &
				System.Math.Sign(Y) == System.Math.Sign(Point.Y))
				return false;
			if (System.Math.Abs(Z) > MathEx.ZERO & System.Math.Abs(Point.Z) > MathEx.ZERO &
				System.Math.Sign(Z) == System.Math.Sign(Point.Z))
				return false;
			return true;
		}



    }
    /// <summary>
    /// The Add and Insert overloads create non-empty points with new GUID ids. Insert follows
    /// List.Insert and throws ArgumentOutOfRangeException for an index outside 0..Count.
    /// </summary>
    public class SpcPointList : List<SpcPoint>
    {
        public void Add(string Name, double x, double y)
        {
            SpcPoint pt = new SpcPoint(Name, x, y);
            base.Add(pt);
        }
        public void Add(string Name, double x, double y,double rootRadios)
        {
            SpcPoint pt = new SpcPoint(Name,x,y,rootRadios);
            base.Add(pt);
        }
        public void Insert(int Index, string Name, double x, double y)
        {
            SpcPoint pt = new SpcPoint(Name,x,y);
            base.Insert(Index, pt);
        }
        public void Insert(int Index, string Name, double x, double y, double rootRadious)
        {
            SpcPoint pt = new SpcPoint(Name, x, y, rootRadious);
            base.Insert(Index, pt);
        }


    }
}
