using System;
using System.Drawing;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// PointList of closed area
    /// </summary>
    public class SpcClosedRegion
    {
        internal SpcClosedRegionType closedRegionType;
        internal SpcPointList regionPoints;
        internal double A;
        internal double B;
        internal double Thickness;
        internal bool Opening;
        internal SpcPoint _center;
        internal double maxX;
        internal double maxY;
        internal double minX;
        internal double minY;

        ///<summary>
        /// Initializes a new instance of the <see cref="SpcClosedRegion"/> class.
        /// This is an empty closed region class.  It has only a property 
        /// named regionPoints which the user can use to set the coordinates.
        /// </summary>
        /// <param name="type">ClosedRegionType</param>
        public SpcClosedRegion(SpcClosedRegionType type)
        {
            closedRegionType = type;
            regionPoints = new SpcPointList();
            _center = new SpcPoint("CENTER", 0, 0);
        }

        /// <summary>Gets the points that make up the closed region</summary>
        /// <value>Closed region coordinates</value>
        public SpcPointList Points
        {
            // The boundary is built on first access, from whatever A, B, Thickness, Opening and
            // center hold at that moment. Once points exist they are never rebuilt, so changing
            // Radius afterwards does not change Points.
            get
            {
                if (regionPoints.Count == 0)
                {
                    CreateBoundary();
                }

                return regionPoints;
            }
        }

        /// <summary>
        /// Get the type of the specified closed region
        /// </summary>
        /// <value>Type of the specified closed region</value>
        public SpcClosedRegionType RegionType
        {
            get { return closedRegionType; }
        }

        /// <summary>
        /// To get the origin of our closed region.
        /// </summary>
        /// <value>Center</value>
        public SpcPoint Center
        {
            get { return _center; }
        }

        /// <summary>
        /// To get the radius
        /// </summary>
        /// <value>Radius of closed region</value>
        public double Radius
        {
            get { return A; }
            set { A = value; }
        }

        /// <summary>
        /// To get the major radius
        /// </summary>
        /// <value>Major radius</value>
        public double MajorRadius
        {
            get { return A; }
        }

        /// <summary>
        /// To get the minor radius
        /// </summary>
        /// <value>Minor radius</value>
        public double MinorRadius
        {
            get { return B; }
        }

        /// <summary>
        /// Returns an array of PointF for drawing to controls
        /// </summary>
        /// <value>Array of points</value>
        public PointF[] PointsArray
        {
            get
            {
                // For a Polygon region, CreateBoundary adds nothing, so the array can still be
                // empty.
                if (regionPoints.Count == 0)
                {
                    // initialize our points so the array has
                    // at least one element
                    CreateBoundary();
                }

                PointF[] ptsArray = new PointF[regionPoints.Count];

                int i = 0;
                foreach (SpcPoint pt in regionPoints)
                {
                    // Coordinates are narrowed from double to float for System.Drawing, so some
                    // precision is lost.
                    ptsArray[i] = new PointF(Convert.ToSingle(pt.X), Convert.ToSingle(pt.Y));
                    i++;
                }

                return ptsArray;
            }
        }

        /// <summary>
        /// Count of SpcPoint
        /// </summary>
        /// <value>Total count</value>
        public int Count
        {
            get { return regionPoints.Count; }
        }

        /// <summary>
        /// Gets the specified SpcPoint
        /// </summary>
        ///
        /// <param name="index">Index of the SpcPoint</param>
        ///
        /// <value>SpcPoint at specified index</value>
        public SpcPoint this[int index]
        {
            get { return regionPoints[index]; }
        }

        /// <summary>
        /// Creates a general closed region shape.  Simply an area that has n sides.  
        /// </summary>
        /// <param name="pointList">List of point</param>
        public void Create(SpcPointList pointList)
        {
            // The extents start at the opposite extremes so that the first point sets all four.
            // With an empty list they stay at MinValue and MaxValue.
            maxX = maxY = double.MinValue;
            minX = minY = double.MaxValue;

            foreach (SpcPoint pt in pointList)
            {
                // Each point is copied before it is stored, so later shifts do not move the
                // caller's points. The new points are appended, so calling Create twice joins both
                // lists.
                SpcPoint newPoint = new SpcPoint(pt.Name, pt.X, pt.Y, pt.RootRadious);
                regionPoints.Add(newPoint);

                minX = Math.Min(minX, pt.X);
                maxX = Math.Max(maxX, pt.X);
                minY = Math.Min(minY, pt.Y);
                maxY = Math.Max(maxY, pt.Y);
            }
        }

        /// <summary>Shifts origin of the closed region</summary>
        ///
        /// <param name="x">Ammount of x shifting</param>
        /// <param name="y">Ammount of y shifting</param>
        public void ShiftOrigin(double x, double y)
        {
            // The extents start at the opposite extremes and are recomputed by the branch that
            // matches the region type.
            maxX = maxY = double.MinValue;
            minX = minY = double.MaxValue;

            if (closedRegionType == SpcClosedRegionType.Polygonal)
            {
                // Polygon points are moved in place, and the extents are recomputed from the
                // shifted coordinates.
                foreach (SpcPoint pt in regionPoints)
                {
                    pt.X += x;
                    pt.Y += y;

                    minX = Math.Min(minX, pt.X);
                    maxX = Math.Max(maxX, pt.X);
                    minY = Math.Min(minY, pt.Y);
                    maxY = Math.Max(maxY, pt.Y);
                }
            }
            else if (closedRegionType == SpcClosedRegionType.Circular)
            {
                // Only the center moves here. Points that were already generated are not shifted,
                // so a built circle or ellipse stays where it was while its extents move.
                _center.X += x;
                _center.Y += y;

                // Max and Min are used so the extents stay correctly ordered even if A is
                // negative. For example, a center at (10, 0) with A = 5 gives MinX 5 and MaxX 15.
                maxX = Math.Max(_center.X + A, _center.X - A);
                minX = Math.Min(_center.X + A, _center.X - A);
                maxY = Math.Max(_center.Y + A, _center.Y - A);
                minY = Math.Min(_center.Y + A, _center.Y - A);
            }
            else if (closedRegionType == SpcClosedRegionType.Elliptical)
            {
                _center.X += x;
                _center.Y += y;

                maxX = Math.Max(_center.X + A, _center.X - A);
                minX = Math.Min(_center.X + A, _center.X - A);
                // An ellipse uses A for its X half-width and B for its Y half-height.
                maxY = Math.Max(_center.Y + B, _center.Y - B);
                minY = Math.Min(_center.Y + B, _center.Y - B);
            }
            else if (closedRegionType == SpcClosedRegionType.CircularShell)
            {
                _center.X += x;
                _center.Y += y;

                double shellRadius = A + Thickness / 2.0;
                maxX = Math.Max(_center.X + shellRadius, _center.X - shellRadius);
                minX = Math.Min(_center.X + shellRadius, _center.X - shellRadius);
                maxY = Math.Max(_center.Y + shellRadius, _center.Y - shellRadius);
                minY = Math.Min(_center.Y + shellRadius, _center.Y - shellRadius);
            }
        }

        /// <summary>
        /// A Circular region is built as an ellipse with B forced equal to A. A CircularShell
        /// region also copies A into B. A Polygon region gets no points here; its points only come
        /// from Create.
        /// </summary>
        protected virtual void CreateBoundary()
        {
            switch (closedRegionType)
            {
                case SpcClosedRegionType.Circular:
                    {
                        B = A;
                        CreateEllipticalRegionBoundary();
                        break;
                    }
                case SpcClosedRegionType.Elliptical:
                    {
                        CreateEllipticalRegionBoundary();
                        break;
                    }
                case SpcClosedRegionType.CircularShell:
                    {
                        B = A;
                        CreateCircularShellBoundary();
                        break;
                    }
            }
        }

        /// <summary>
        /// Builds 60 points evenly spaced in angle around the center, with semi-axis A along X and
        /// B along Y. The rotation is fixed at zero, so cosAlpha is 1 and sinAlpha is 0, and each
        /// point reduces to (center.X + A·cos θ, center.Y + B·sin θ).
        /// </summary>
        private void CreateEllipticalRegionBoundary()
        {
            const double angleOfRotation = 0;

            // The extents are reset here and updated by the loop from each generated point.
            maxX = maxY = double.MinValue;
            minX = minY = double.MaxValue;

            int numSides = 60;

            int n = numSides;

            // Create a general Closed REGION shape:

            regionPoints.Clear();

            // Converts degrees to radians. Since the angle is zero, the result is always 0 here.
            double angleAlpha = -angleOfRotation * 0.0174532925199433;

            // The cos and sin of angleAlpha are required in the LOOP; moved them here.

            double cosAlpha = Math.Cos(angleAlpha);
            double sinAlpha = Math.Sin(angleAlpha);
            double angleStep = 2 * Math.PI / n;

            for (int i = 0; i < n; i++)
            {
                double sinOut = Math.Sin(angleStep * i);
                double cosOut = Math.Cos(angleStep * i);

                double newX = _center.X + (A * cosOut * cosAlpha - B * sinOut * sinAlpha);
                double newY = _center.Y + (A * cosOut * sinAlpha + B * sinOut * cosAlpha);

                minX = Math.Min(minX, newX);
                maxX = Math.Max(maxX, newX);
                minY = Math.Min(minY, newY);
                maxY = Math.Max(maxY, newY);

                // An opening is built by inserting each point at the front, so its points end up
                // in reverse order to an outer boundary built with Add.
                if (Opening)
                {
                    // Point names come from the characters with codes 1 to 60, not from digits.
                    regionPoints.Insert(0, Convert.ToChar(i + 1).ToString(), newX, newY);
                }
                else
                {
                    regionPoints.Add(Convert.ToChar(i + 1).ToString(), newX, newY);
                }
            }
        }

        /// <summary>
        /// Builds a single 60-point circle on the mid-thickness radius. For example, A = 50 and
        /// Thickness = 4 give a radius of 52.
        /// </summary>
        private void CreateCircularShellBoundary()
        {
            // The CenterPoint is the origin of our shell section.
            //
            // Create a circle of n points. The only way we got here is
            // this is a circular shell bulk -- n represents the number
            // of sides of the polygon we will use to approximate a nice
            //  round circular shell.

            const double angleOfRotation = 0;

            maxX = maxY = double.MinValue;
            minX = minY = double.MaxValue;

            const int n = 60;

            regionPoints.Clear();

            // Half the thickness is added, so the circle follows the shell wall's centre line and
            // not its inner face.
            double dblRadius = A + Thickness / 2.0;
            double angleAlpha = -angleOfRotation * 0.0174532925199433;

            // Note: the reason we want the sine and cosine BEFORE the loop is we don't
            // need to do this calc EVERY time thru the loop:

            double cosAlpha = Math.Cos(angleAlpha);
            double sinAlpha = Math.Sin(angleAlpha);
            double angleStep = 2 * Math.PI / n;

            for (int i = 0; i < n; i++)
            {
                double cosOut = Math.Cos(angleStep * i);
                double sinOut = Math.Sin(angleStep * i);

                double newX = _center.X + (dblRadius * cosOut * cosAlpha - dblRadius * sinOut * sinAlpha);
                double newY = _center.Y + (dblRadius * cosOut * sinAlpha + dblRadius * sinOut * cosAlpha);

                minX = Math.Min(minX, newX);
                maxX = Math.Max(maxX, newX);
                minY = Math.Min(minY, newY);
                maxY = Math.Max(maxY, newY);

                regionPoints.Add(Convert.ToChar(i + 1).ToString(), newX, newY);
            }
        }

        /// <summary>
        /// Max X coordinate of closed region
        /// </summary>
        /// <value>Max x coordinate of closed region</value>
        public double MaxX
        {
            get { return maxX; }
        }

        /// <summary>
        /// Max y coordinate of closed region
        /// </summary>
        /// <value>Max y coordinate of closed region</value>
        public double MaxY
        {
            get { return maxY; }
        }

        /// <summary>
        /// Min X coordinate of closed region
        /// </summary>
        /// <value>Min x coordinate of closed region</value>
        public double MinX
        {
            get { return minX; }
        }

        /// <summary>
        /// Min y coordinate of closed region
        /// </summary>
        /// <value>Min y coordinate of closed region</value>
        public double MinY
        {
            get { return minY; }
        }
    }
}
