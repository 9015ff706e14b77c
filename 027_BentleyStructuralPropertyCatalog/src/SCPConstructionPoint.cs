/*
 * Defines the geometry helpers for building a section outline. SpcConstructionPoint is a named 2D
 * construction point that carries either a root radius or a parabolic fit with two axis values,
 * plus a smoothing count. Line2D stores a segment's endpoints and the implicit line A·x + B·y + C
 * = 0. It derives offsets, perpendiculars, intersections and signed distances from those
 * coefficients. SpcSectionBoundary groups one outer closed region with optional inner ones counted
 * as openings.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.PropertyCatalog.Calc;

namespace Bentley.Structural.PropertyCatalog.Client
{
    public class SpcConstructionPoint : CMSConstructionGeom
    {
        /// <summary>
        /// Point2D is a value type here (Line2D declares one without new), so setting X and Y below
        /// changes this stored copy directly.
        /// </summary>
        Point2D _coord = new Point2D(0, 0);
        double _rootRadious;
        string _name = "A";
        int _noDeivition = 11;      // Smoothing between pts

        double _major;
        double _minor;
        bool _parabolicFit = false;

        /// <summary>
        /// Every constructor hands the base a fresh GUID string, so each point gets its own
        /// identifier even when names repeat.
        /// </summary>
        public SpcConstructionPoint(string name, double x, double y)
            : base(Guid.NewGuid().ToString(), CMSConstructionGeomType.cmsConstructionPoint)
        {
            _coord.X = x;
            _coord.Y = y;
            _rootRadious = 0.0;
            _name = name;
        }
        
        public SpcConstructionPoint(string name, double x, double y,double rootRadious)
            : base(Guid.NewGuid().ToString(), CMSConstructionGeomType.cmsConstructionPoint)
        {
            _coord.X = x;
            _coord.Y = y;
            _rootRadious = rootRadious;
            _name = name;
        }
        
        public SpcConstructionPoint(string name, double x, double y, double rootRadious, int nDivision)
            : base(Guid.NewGuid().ToString(), CMSConstructionGeomType.cmsConstructionPoint)
        {
            _coord.X = x;
            _coord.Y = y;
            _rootRadious = rootRadious;
            _noDeivition = nDivision;
            _name = name;
        }
        /// <summary>
        /// The constructors that take major and minor are the only place _parabolicFit becomes
        /// true, because ParabolicFit has no setter; in these _rootRadious keeps its default of 0.
        /// </summary>
        public SpcConstructionPoint(string name, double x, double y, double major, double minor, int nDivision)
            : base(Guid.NewGuid().ToString(), CMSConstructionGeomType.cmsConstructionPoint)
        {
            _coord.X = x;
            _coord.Y = y;
            _major = major;
            _minor = minor;
            _noDeivition = nDivision;
            _name = name;
            _parabolicFit = true;
        }
        

        /// <summary>
        /// Unlike the overload above, this one leaves the smoothing count at its default of 11.
        /// </summary>
        public SpcConstructionPoint(string name, double x, double y, double major, double minor)
            : base(Guid.NewGuid().ToString(), CMSConstructionGeomType.cmsConstructionPoint)
        {
            _coord.X = x;
            _coord.Y = y;
            _major = major;
            _minor = minor;
            _name = name;
            _parabolicFit = true;
        }
        

        /// <summary>
        /// The parameterless constructor is private and keeps the field defaults: name "A",
        /// coordinate (0,0), smoothing 11 and no parabolic fit.
        /// </summary>
        SpcConstructionPoint():base(Guid.NewGuid().ToString(),CMSConstructionGeomType.cmsConstructionPoint)
        {
        }
        /// <summary>
        /// Returns a copy of the coordinate, so changing the result does not move the point; use X
        /// and Y for that.
        /// </summary>
        public Point2D GetPoint2()
        {

            return _coord;
        }
        public double X
        {
            get { return _coord.X; }
            set { _coord.X = value; }
        }
        public double Y
        {
            get { return _coord.Y; }
            set { _coord.Y = value; }
        }
        public double RootRadious
        {
            get { return _rootRadious; }
            set { _rootRadious = value; }
        }
        public int Smoothening
        {
            get { return _noDeivition; }
            set { _noDeivition = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
       
        public double Parabola_X
        {
            get { return _major; }
            set { _major = value; }
        }
       
        public double Parabola_Y
        {
            get { return _minor; }
            set { _minor = value; }
        }


        public bool ParabolicFit
        {
            get { return _parabolicFit; }
        }
    }
    /// <summary>
    /// Lines built by CreatePerpendicularLine or CreateParallelLine set only A, B and C, so their
    /// P1, P2 and LEN stay zero.
    /// </summary>
    public struct Line2D
    {
        public Point2D P1;
        public Point2D P2;
        public double A;
        public double B;
        public double C;
        double LEN;
        public Line2D(Point2D _P1,Point2D _P2)
        {
            P1.X=_P1.X;
            P1.Y = _P1.Y;
            P1.Z = _P1.Z;

            P2.X = _P2.X;
            P2.Y = _P2.Y;
            P2.Z = _P2.Z;
            // For P1(0,0), P2(2,1) this gives A=-1, B=2, C=0, and both endpoints satisfy A·x + B·y
            // + C = 0.
            A = -(P2.Y -P1.Y );
            B = (P2.X -P1.X );
            C = -(P1.Y *(P2.X - P1.X) - P1.X*(P2.Y - P1.Y));
            LEN = Math.Sqrt((P2.X - P1.X) * (P2.X - P1.X) + (P2.Y - P1.Y) * (P2.Y - P1.Y));
        }
        public Line2D(double _P1X, double _P1Y, double _P2X, double _P2Y)
        {
            P1.X = _P1X;
            P1.Y = _P1Y;
            P1.Z = 0;

            P2.X = _P2X;
            P2.Y = _P2Y;
            P2.Z = 0;
            A = -(P2.Y - P1.Y);
            B = (P2.X - P1.X);
            C = -(P1.Y * (P2.X - P1.X) - P1.X * (P2.Y - P1.Y));
            LEN = Math.Sqrt((P2.X - P1.X) * (P2.X - P1.X) + (P2.Y - P1.Y) * (P2.Y - P1.Y));
        }
        public Point2D GetpointInTheLine(double ratio)
        {
            // ratio 0 gives P1 and 1 gives P2; values outside 0..1 extrapolate along the line.
            Point2D pt = new Point2D(P1.X * (1 - ratio) + P2.X * ratio,
                                     P1.Y * (1 - ratio) + P2.Y * ratio);
            return pt;
        }
        public Point2D GetPointInLineByDistFromStart(double dist)
        {
            // With a zero-length line (LEN 0) this divides by zero.
            double ratio = dist / LEN;
            Point2D pt = new Point2D(P1.X * (1 - ratio) + P2.X * ratio,
                                     P1.Y * (1 - ratio) + P2.Y * ratio);
            return pt;
        }
        public double GetLength()
        {
            return LEN;
        }
        /// <summary>
        /// Signed distance: for the line from (0,0) to (2,0), A=0, B=2, C=0, so point (1,3) gives
        /// 6/2 = 3 and (1,-3) gives -3.
        /// </summary>
        public double GetDistanceFrmPt(double x1,double y1)
        {
           return (A*x1+B*y1+C)/Math.Sqrt(A*A+B*B);
        }

        /// <summary>
        /// Swapping the coefficients turns the normal by 90°; C is then solved so the new line
        /// passes through (x, y).
        /// </summary>
        public Line2D CreatePerpendicularLine(double x, double y)
        {
            Line2D line = new Line2D();
            line.A = -B; 
            line.B = A; 
            line.C = -(line.A * x + line.B * y);
            return line;
        }
        public Line2D CreatePerpendicularLine(Point2D atPt)
        {
            Line2D line = new Line2D();
            line.A = -B;
            line.B = A;
            line.C = -(line.A * atPt.X + line.B * atPt.Y);
            return line;
        }

        /// <summary>
        /// Shifts the constant by dDist times the normal length. For the line from (0,0) to (2,0)
        /// with dDist 1, C becomes 2, giving y = -1, so the original points lie at distance +1 from
        /// the new line.
        /// </summary>
        public Line2D CreateParallelLine(double dDist)
        {
            return new Line2D() { A = A, B = B, C = C + dDist * Math.Sqrt(A * A + B * B) };
        }

        public Line2D CreateParallelLine(double x, double y)
        {
            Line2D line = new Line2D();
            line.A = A;
            line.B = B;
            line.C = -(line.A * x + line.B * y);
            return line;
        }
        /// <summary>
        /// Solves both line equations by Cramer's rule. A zero determinant means the lines are
        /// parallel or coincide, and x and y are left unchanged. Example: y=0 (0,2,0) against x=1
        /// (-1,0,1) gives determinant 2 and the point (1,0).
        /// </summary>
        public bool GetIntersection(Line2D L1,ref double x,ref double y)
        {
            if (A*L1.B-L1.A*B == 0)
                return false;
            x = (-C * L1.B + L1.C * B) / (A * L1.B - L1.A * B);
            y = (-(A * L1.C - L1.A * C)) / (A * L1.B - L1.A * B);
            return true;
        }
        /// <summary>
        /// The point counts as on the segment only when its distances to P1 and P2 add up to the
        /// segment length within 1e-12. When this returns false, x and y still hold the
        /// infinite-line intersection.
        /// </summary>
        public bool GetIntersectionLengthLimited(Line2D L1, ref double x, ref double y)
        {
            if (A * L1.B - L1.A * B == 0)
                return false;
            x = (-C * L1.B + L1.C * B) / (A * L1.B - L1.A * B);
            y = (-(A * L1.C - L1.A * C)) / (A * L1.B - L1.A * B);
            Point2D pt;
            pt.X = x; pt.Y = y; pt.Z = 0;
            double d1 = P1.GetL2Distance(pt);
            double d2 = P2.GetL2Distance(pt);
            if (Math.Abs(d1+d2- P1.GetL2Distance(P2)) >1e-12)
                return false;

            return true;
        }

        /// <summary>
        /// Also tests the point against L1's own endpoints, so L1 must have real P1 and P2 values,
        /// not a line from CreatePerpendicularLine.
        /// </summary>
        public bool GetIntersectionLengthLimited2(Line2D L1, ref double x, ref double y)
        {
            if (A * L1.B - L1.A * B == 0)
                return false;
            x = (-C * L1.B + L1.C * B) / (A * L1.B - L1.A * B);
            y = (-(A * L1.C - L1.A * C)) / (A * L1.B - L1.A * B);
            Point2D pt;
            pt.X = x; pt.Y = y; pt.Z = 0;
            double d1 = P1.GetL2Distance(pt);
            double d2 = P2.GetL2Distance(pt);

            double d3 = L1.P1.GetL2Distance(pt);
            double d4 = L1.P2.GetL2Distance(pt);

            if (Math.Abs(d1 + d2 - P1.GetL2Distance(P2)) > 1e-12 ||
                Math.Abs(d3 + d4 - L1.P1.GetL2Distance(L1.P2)) > 1e-12)
                return false;

            return true;
        }

        /// <summary>
        /// Vertical lines give π/2 and horizontal ones 0. Any other line returns -A/B, which is
        /// (y2-y1)/(x2-x1): 0.5 for (0,0)–(2,1).
        /// </summary>
        public double GetAngle()
        {
            if (B == 0)
                return Math.PI / 2;
            if (A == 0)
                return 0;
            return (-A / B);
               
        }
    }
    public class SpcSectionBoundary
    {
        SpcClosedRegion _outerBoundary;
        /// <summary>
        /// Stays null until assigned; OpeningCount treats null as zero openings.
        /// </summary>
        List<SpcClosedRegion> _innerBoundaries;
        public SpcClosedRegion OuterBoundary
        {
            get { return _outerBoundary; }
            internal set { _outerBoundary = value; }
        }
        public List<SpcClosedRegion> InnerBoundaries
        {
            get { return _innerBoundaries; }
            internal set { _innerBoundaries = value; }
        }
        public int OpeningCount
        {
            get
            {
                if(_innerBoundaries == null)
                    return 0;
                return _innerBoundaries.Count;
            }
        }
    }
}
