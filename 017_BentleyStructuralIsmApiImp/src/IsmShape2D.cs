/*
 * Base for 2D section shapes made of one or more surfaces, each with a perimeter and optional
 * holes. Scaling, moving, rotating, mirroring and line intersection are passed to abstract members
 * that subclasses supply. Area, union, intersection, subtraction, offsetting and cross-hatching
 * convert the shape into a region from the shared region factory and back again. A shape's region
 * is cached on first use under a lock, and shapes built from a region get that region cached at
 * once, so chained boolean operations do not rebuild it. Explicit implementations of the 3.0, 4.0
 * and 5.0 shape interfaces all forward to the same public members.
 */
using Bentley.Geometry.Common;
using System.Collections.Generic;
using System.Diagnostics;
using Api = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{ 
    public abstract class IsmShape2D : IsmGeometric2D,
        Api_5_0.IIsmShape2D, Bentley.Structural.Ism.Api_3_0.IIsmShape2D, Bentley.Structural.Ism.Api_4_0.IIsmShape2D
    {
        /// <summary>
        /// Orders points by one coordinate, X or Y, and treats values within m_tol of each other as
        /// equal. When a reference point is set, it orders instead by the absolute difference from
        /// that point's same coordinate, which is a distance along one axis, not a straight-line
        /// distance. Example by X with tol 0.01: 5.000 and 5.005 compare as 0, and 6 against 5
        /// gives 1. With a reference X of 4, points at 6 and 3 have distances 2 and 1, so the point
        /// at 3 sorts first.
        /// </summary>
        private class PointsComparer : IComparer<IsmPoint2D>
        {
            private bool m_byX;
            private double m_tol;

            /// <summary>
            /// Null means plain coordinate order; it is set through SortByDistanceTo before
            /// sorting.
            /// </summary>
            public IsmPoint2D m_byDistanceTo;
            public PointsComparer(bool byX, double tol)
            {
                m_byX = byX;
                m_tol = tol;
            }


            public void SortByDistanceTo(IsmPoint2D pt)
            {
                m_byDistanceTo = pt;
            }

            public int Compare(IsmPoint2D p1, IsmPoint2D p2)
            {
                double p1Value = m_byX ? p1.X : p1.Y;
                double p2Value = m_byX ? p2.X : p2.Y;
                if (m_byDistanceTo != null)
                {
                    double distancePtValue = m_byX ? m_byDistanceTo.X : m_byDistanceTo.Y;
                    p1Value = System.Math.Abs(p1Value - distancePtValue);
                    p2Value = System.Math.Abs(p2Value - distancePtValue);
                }
                if (p1Value - p2Value > m_tol)
                {
                    return 1;
                }
                else if (p2Value - p1Value > m_tol)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Static, so a single lock guards cache filling for every shape instance and serialises
        /// region building across all shapes, not just within one.
        /// </summary>
        private static object m_regionCacheLock = new object();
        /// <summary>
        /// Built lazily by EnsureCachedRegion or assigned by ShapeFromRegion. This class never
        /// resets it, so it reflects the geometry as it was when first filled.
        /// </summary>
        private IIsmRegion m_cachedRegion = null;
        public abstract Api_5_0.IsmShape2DType ShapeType { get; }

        /// <summary>
        /// Surfaces are indexed from 0 to SurfaceCount - 1, and the equality, region and offset
        /// code reads every surface through these two members.
        /// </summary>
        public abstract IsmSurface2D Surface(int index);
        public abstract int SurfaceCount { get; }

        /// <summary>
        /// Any geometric that is not a shape compares unequal; a shape goes on to the
        /// surface-by-surface overload.
        /// </summary>
        public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            IsmShape2D otherShape = other as IsmShape2D;
            if (otherShape == null)
            {
                return false;
            }
            return Equals(otherShape, proportionalTolerance, absoluteTolerance);
        }

        /// <summary>
        /// Each public transform routes to a protected abstract *_Shape method, so subclasses
        /// override only those.
        /// </summary>
        public override IsmGeometric Scaled_Geometric(double scaleFactor)
        {
            return Scaled_Shape(scaleFactor);
        }

        public IsmShape2D Offset(IsmPoint2D offset)
        {
            return Offset_Shape(offset);
        }

        public IsmShape2D Rotated(double angle)
        {
            return Rotated_Shape(angle);
        }

        public IsmShape2D RotatedAbout(IsmPoint2D center, double angle)
        {
            return RotatedAbout_Shape(center, angle);
        }

        /// <summary>
        /// Reflect a 2D shape about the + Y axis
        /// </summary>
        /// <returns>new shape that is the reflection of this one.</returns>
        public IsmShape2D MirroredAboutYAxis()
        {
            return MirroredAboutYAxis_Shape();
        }

        public IsmShape2D Scaled(double scaleFactor)
        {
            return Scaled_Shape(scaleFactor);
        }

        /// <summary>
        /// Surfaces are compared pairwise in index order after the counts match. Two shapes holding
        /// the same surfaces in a different order therefore compare unequal.
        /// </summary>
        public virtual bool Equals(IsmShape2D other, double proportionalTolerance, double absoluteTolerance)
        {
            if (other == null)
            {
                return false;
            }

            int surfaceCount = this.SurfaceCount;
            if (surfaceCount != other.SurfaceCount)
            {
                return false;
            }

            for (int i = 0; i < surfaceCount; i++)
            {
                if (!this.Surface(i).Equals(other.Surface(i), proportionalTolerance, absoluteTolerance))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Concatenates the surfaces of both shapes without merging them, so overlaps remain as
        /// separate surfaces, unlike Union. The result is always a new IsmMultiSurface2D, and other
        /// must not be null because its SurfaceCount is read directly.
        /// </summary>
        public IsmShape2D Plus(IsmShape2D other)
        {
            List<IsmSurface2D> surfaces = new List<IsmSurface2D>();
            for (int i = 0, iCount = this.SurfaceCount; i < iCount; i++)
            {
                surfaces.Add(this.Surface(i));
            }
            for (int i = 0, iCount = other.SurfaceCount; i < iCount; i++)
            {
                surfaces.Add(other.Surface(i));
            }
            return new IsmMultiSurface2D(surfaces.ToArray());
        }

        /// <summary>
        /// Calculates the intersection points of a line between pt1 and pt2 to the perimeter of the shape.
        /// If pt1 and pt2 are the same point or if the points do not intersect the shape then null is returned.
        /// The true intersection points are always returned but extra points may be returned if any part of the
        /// line is tangential to the surface, for degenerate shapes including holes.
        /// If not on the surface, any points returned will alternate in/out.
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="tolerance"></param>
        /// <param name="withHoles">If true include surfaces that are in holes.</param>
        /// <returns></returns>
        public IsmPoint2D[] LineIntersection(IsmPoint2D pt1, IsmPoint2D pt2, double tolerance, bool withHoles)
        {
            // The subclass fills the list and it is returned as an array, which is empty rather
            // than null when nothing is found.
            List<IsmPoint2D> intersections = new List<IsmPoint2D>();
            LineIntersection(pt1, pt2, intersections, tolerance, withHoles);
            return intersections.ToArray();
        }

        /// <summary>
        /// Creates a line segment from the two points bounding the part of the line into or out of the surface nearest the
        /// start point.
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="tolerance"></param>
        /// <param name="closest"></param>
        /// <returns>bounding segment </returns>
        public IsmLineSegment2D LineIntersectionSegment(IsmPoint2D pt1, IsmPoint2D pt2, double tolerance, bool closest)
        {
            List<IsmPoint2D> intersections = new List<IsmPoint2D>();

            // Holes are left out here because withHoles takes its default of false.
            this.LineIntersection(pt1, pt2, intersections, tolerance);

            if (intersections.Count == 0)
            {
                return null;
            }

            // One intersection gives both ends the same point, a zero-length segment; with two,
            // the ends keep the order in which the subclass found them.
            if (intersections.Count <= 2)
            {
                return new IsmLineSegment2D(intersections[0], intersections[intersections.Count - 1]);
            }
            else
            {
                //---Sort intersections by x or y, depending on which is greater.  This is so that when comparing
                //---points that should be equal except for different rounding errors we can write a comparer that 
                //---allows for some difference.  If we directly compare two numbers that should
                //---be the same to allow for error, we can't write a function that, say a < b and b < c implies a < c.
                PointsComparer comparer;
                // Example: pt1 (0, 0) and pt2 (10, 2) give |dx| 10, greater than |dy| 2, so the
                // points are sorted by X. A tie sorts by Y.
                if (System.Math.Abs(pt1.X - pt2.X) > System.Math.Abs(pt1.Y - pt2.Y))
                {
                    //---mostly x difference - sort by x
                    comparer = new PointsComparer(true, tolerance);
                }
                else
                {
                    //---mostly y difference - sort by y
                    comparer = new PointsComparer(false, tolerance);
                }
                if (closest)
                {
                    //---Sort by distance to pt1, and return the two closest intersecting points.
                    comparer.SortByDistanceTo(pt1);
                }
                intersections.Sort(comparer);
                // Without closest, the sort is by raw coordinate, so the first entry has the
                // smallest X or Y and need not be the one nearest pt1. The segment then runs from
                // the smallest to the largest intersection along that axis.
                pt1 = intersections[0];
                if (closest)
                {
                    // After the distance sort the two nearest entries come first: for
                    // intersections at X 2, 5 and 9 with pt1 at X 0, the segment runs from 2 to 5.
                    pt2 = intersections[1];
                }
                else
                {
                    pt2 = intersections[intersections.Count - 1];
                }
                return new IsmLineSegment2D(pt1, pt2);
            }
        }

        /// <summary>
        /// Works from the cached region; AreaAndCentroid also returns a centroid, which is thrown
        /// away here.
        /// </summary>
        public double Area()
        {
            EnsureCachedRegion();
            IIsmRegion region = this.m_cachedRegion;
            double a = 0.0;
            double x = 0.0;
            double y = 0.0;
            region.AreaAndCentroid(ref a, ref x, ref y);
            return a;
        }

        /// <summary>
        /// A null argument returns this same instance, not a copy. Otherwise both shapes get their
        /// cached regions, and the result is rebuilt from the combined region as a single surface,
        /// a multisurface, or null when empty.
        /// </summary>
        public IsmShape2D Union(IsmShape2D otherShape)
        {
            if (otherShape == null)
            {
                return this;
            }
            EnsureCachedRegion();
            otherShape.EnsureCachedRegion();
            IIsmRegion thisRegion = this.m_cachedRegion;
            IIsmRegion otherRegion = otherShape.m_cachedRegion;
            IIsmRegion newRegion = thisRegion.Union(otherRegion);
            return ShapeFromRegion(newRegion);
        }

        /// <summary>
        /// Unlike Union and Subtract, a null argument gives null. An intersection region with no
        /// solids also comes back as null through ShapeFromRegion.
        /// </summary>
        public IsmShape2D Intersection(IsmShape2D otherShape)
        {
            if (otherShape == null)
            {
                return null;
            }
            EnsureCachedRegion();
            otherShape.EnsureCachedRegion();
            IIsmRegion thisRegion = this.m_cachedRegion;
            IIsmRegion otherRegion = otherShape.m_cachedRegion;
            IIsmRegion newRegion = thisRegion.Intersection(otherRegion);
            return ShapeFromRegion(newRegion);
        }

        /// <summary>
        /// Null means there is nothing to remove, so this same instance is returned.
        /// </summary>
        public IsmShape2D Subtract(IsmShape2D shapeToSubtract)
        {
            if (shapeToSubtract == null)
            {
                return this;
            }
            EnsureCachedRegion();
            shapeToSubtract.EnsureCachedRegion();
            IIsmRegion thisRegion = this.m_cachedRegion;
            IIsmRegion otherRegion = shapeToSubtract.m_cachedRegion;
            IIsmRegion newRegion = thisRegion.Subtract(otherRegion);
            return ShapeFromRegion(newRegion);
        }

        /// <summary>
        /// A positive number will produce an outward offset.
        /// A negative number will produce an inward offset, which could collapse the shape.
        /// </summary>
        /// <param name="offsetDistance"></param>
        /// <returns></returns>
        public IsmShape2D Offset(double offsetDistance)
        {
            // Collects the union of every surface's offset material. It stays null if every
            // surface collapses, and the method then returns null.
            IIsmRegion solidRegion = null;
            IIsmRegionFactory regionFactory = IsmRegionFactorySingleton.Instance;
            for (int i = 0, iCount = SurfaceCount; i < iCount; ++i)
            {
                IsmSurface2D surface = Surface(i);
                IsmCurve2D surfaceBoundary = surface.Perimeter;
                // The sign follows the perimeter's winding: with offsetDistance 2, a
                // counter-clockwise perimeter is offset by +2 and a clockwise one by -2.
                double surfaceSense = (surfaceBoundary.IsCcw()) ? 1.0 : -1.0;
                double newSurfaceOffset = surfaceSense * offsetDistance;
                IIsmRegion boundaryRegion = regionFactory.CreateRegion(
                    (ICurve)surfaceBoundary.CommonGeometry(), null
                    );
                // The offset applies to a region built from the bare perimeter, with no holes;
                // holes are offset on their own and subtracted below.
                boundaryRegion = boundaryRegion.Offset(newSurfaceOffset);
                // A null result means the offset removed this surface entirely, so the surface and
                // its holes are skipped.
                if (boundaryRegion != null)
                {
                    for (int holeIx = 0, holeCount = surface.HoleCount; holeIx < holeCount; ++holeIx)
                    {
                        IsmCurve2D holeBoundary = surface.HolePerimeter(holeIx);
                        // Hole signs run opposite to the perimeter's: with offsetDistance 2, a
                        // counter-clockwise hole is offset by -2 and a clockwise one by +2.
                        double holeSense = (holeBoundary.IsCcw()) ? -1.0 : 1.0;
                        double newHoleOffset = holeSense * offsetDistance;
                        IIsmRegion holeRegion = regionFactory.CreateRegion(
                            (ICurve)holeBoundary.CommonGeometry(), null
                            );
                        holeRegion = holeRegion.Offset(newHoleOffset);
                        if (holeRegion != null)
                        {
                            boundaryRegion = boundaryRegion.Subtract(holeRegion);
                            // Once subtracting holes leaves nothing, the remaining holes are not
                            // processed and this surface adds no material.
                            if (boundaryRegion == null)
                            {
                                break;
                            }
                        }
                    }
                    if (boundaryRegion != null)
                    {
                        if (solidRegion == null)
                        {
                            solidRegion = boundaryRegion;
                        }
                        else
                        {
                            solidRegion = solidRegion.Union(boundaryRegion);
                        }
                    }
                }
            }
            // Builds a fresh shape from the collected region, so the offset result carries that
            // region in its cache.
            return ShapeFromRegion(solidRegion);
        }

        /// <summary>
        /// Produce a List of IsmLineSegment2D, which will be in Xmit units.
        /// </summary>
        /// <param name="angle">the angle in [0..180) degrees</param>
        /// <param name="spacing">spacing between lines in xmit units</param>
        /// <returns>List of line segments, may be empty, not null</returns>
        public List<IsmLineSegment2D> CrossHatchLines(double angle, double spacing)
        {
            // Hatching is computed on the cached region, and each returned segment is converted
            // and cast. The cast requires the conversion to yield an IsmLineSegment2D for every
            // segment.
            EnsureCachedRegion();
            List<ILineSegment> xyLines = m_cachedRegion.CrossHatchLines(angle, spacing);
            List<IsmLineSegment2D> dlLines = new List<IsmLineSegment2D>();
            foreach (ILineSegment xyLine in xyLines) {
                dlLines.Add((IsmLineSegment2D)IsmGeometryHelper.ConvertUntaggedEcCurve2D(xyLine));
            }
            return dlLines;
        }

        /// <summary>
        /// Subclass hooks behind the public Offset(IsmPoint2D), Rotated, RotatedAbout,
        /// MirroredAboutYAxis and Scaled members.
        /// </summary>
        protected abstract IsmShape2D Offset_Shape(IsmPoint2D offset);
        protected abstract IsmShape2D Rotated_Shape(double angle);
        protected abstract IsmShape2D RotatedAbout_Shape(IsmPoint2D center, double angle);
        protected abstract IsmShape2D MirroredAboutYAxis_Shape();
        protected abstract IsmShape2D Scaled_Shape(double scaleFactor);

        /// <summary>
        /// Subclasses add intersection points to the supplied list, which callers pass in empty.
        /// LineIntersectionSegment relies on withHoles defaulting to false.
        /// </summary>
        protected abstract void LineIntersection(IsmPoint2D pt1, IsmPoint2D pt2,
            List<IsmPoint2D> intersections, double tolerance, bool withHoles = false);

        #region testing
        /// <summary>
        /// Runs union, intersection, subtraction and cross-hatching on two circular-arc surfaces
        /// and writes each result to Trace for inspection by hand; nothing is checked.
        /// </summary>
        public static void TestRegions()
        {
            IsmCircularArc2D arc = new IsmCircularArc2D(0, 0, 100, 0, System.Math.PI * 2);
            IsmCircularArc2D arc2 = new IsmCircularArc2D(100, 0, 100, 0, System.Math.PI * 2);

            IsmPerimeterSurface2D surface = new IsmPerimeterSurface2D(arc);
            IsmPerimeterSurface2D surface2 = new IsmPerimeterSurface2D(arc2);
            IsmShape2D shape = surface.Union(surface2);

            Trace.WriteLine("Union");
            Trace.WriteLine(shape.ToString());

         
            IsmShape2D shape2 = surface.Intersection(surface2);
            Trace.WriteLine("Intersection");
            Trace.WriteLine(shape2.ToString());
            
            IsmShape2D shape3 = surface.Subtract(surface2);
            Trace.WriteLine("Subtract");
            Trace.WriteLine(shape3.ToString());
            
            // A new surface is built so hatching starts without the region cached by the earlier
            // union.
            surface = new IsmPerimeterSurface2D(arc);
            List<IsmLineSegment2D> lines = surface.CrossHatchLines(0.0, 10.0);
            Trace.WriteLine("HatchLines");
            foreach (IsmLineSegment2D line in lines)
            {
                Trace.WriteLine(line);
            }
        }


        /// <summary>
        /// Double-checked locking: the unlocked test skips the lock once the cache is filled. The
        /// second test inside the lock stops a thread that was waiting from rebuilding a region
        /// that another thread has just stored.
        /// </summary>
        private void EnsureCachedRegion()
        {
            if (m_cachedRegion == null)
            {
                lock (m_regionCacheLock)
                {
                    if (m_cachedRegion == null)
                    {
                        m_cachedRegion = RegionFromShape(this);
                    }
                }
            }
        }

        /// <summary>
        /// A shape with zero surfaces yields null. With three surfaces the result is (s0 union s1)
        /// union s2, so overlapping surfaces merge into one region.
        /// </summary>
        private static IIsmRegion RegionFromShape(IsmShape2D shape)
        {
            if (shape == null)
            {
                return null;
            }
            int surfaceCount = shape.SurfaceCount;
            if (surfaceCount == 0)
            {
                return null;
            }
            if (surfaceCount == 1)
            {
                //---Simple case - one surface to convert to a region
                return RegionFromSurface(shape.Surface(0));
            }
            //---But if shape has multiple surfaces we convert them to one big region by unioning the regions together.
            IIsmRegion regionAccum = RegionFromSurface(shape.Surface(0));
            for (int i = 1; i < surfaceCount; i++)
            {
                IIsmRegion newRegion = RegionFromSurface(shape.Surface(i));
                regionAccum = regionAccum.Union(newRegion);
            }
            return regionAccum;
        }

        private static IIsmRegion RegionFromSurface(IsmSurface2D surface)
        {
            if (surface == null)
            {
                return null;
            }
            IsmCurve2D boundary = surface.Perimeter;
            if (!boundary.IsCcw())
            {
                //---Region factory needs ccw
                boundary = boundary.Reversed();
            }
            ICurve boundaryXyCurve = (ICurve)boundary.CommonGeometry();
            int holeCount = surface.HoleCount;
            ICurve[] holeBoundaries = null;
            // Left null when there are no holes, and the factory receives that null for a plain
            // surface.
            if (holeCount > 0)
            {
                holeBoundaries = new ICurve[holeCount];

                for (int i = 0; i < holeCount; i++)
                {
                    IsmCurve2D holeBoundary = surface.HolePerimeter(i);
                    if (holeBoundary.IsCcw())
                    {
                        //---Region factory needs cw, opposite of our basis for holes.
                        holeBoundary = holeBoundary.Reversed();
                    }
                    holeBoundaries[i] = (ICurve)holeBoundary.CommonGeometry();
                }
            }
            //---Return the resulting region.
            return IsmRegionFactorySingleton.Instance.CreateRegion(boundaryXyCurve, holeBoundaries);
        }

        /// <summary>
        /// Private members are reachable across instances of the same class, which lets this method
        /// put the source region into the new shape's cache. Zero solids give null, one solid gives
        /// a bare surface, and several give a multisurface.
        /// </summary>
        private static IsmShape2D ShapeFromRegion(IIsmRegion region)
        {
            if (region == null)
            {
                return null;
            }
            int solidCount = region.SolidCount();
            if (solidCount == 0)
            {
                return null;
            }
            if (solidCount == 1)
            {
                //---Simple case - one solid to convert to a surface, and one surface returned as shape.
                IsmSurface2D surface = SurfaceFromRegion(region, 0);
                surface.m_cachedRegion = region;
                return surface;
            }
            //---But if region has multiple solids we convert them to separate surfaces and return a multisurface shape.
            IsmSurface2D[] surfaces = new IsmSurface2D[solidCount];
            for (int i = 0; i < solidCount; i++)
            {
                surfaces[i] = SurfaceFromRegion(region, i);
            }
            IsmShape2D multiSurface = new IsmMultiSurface2D(surfaces);
            multiSurface.m_cachedRegion = region;
            return multiSurface;
        }

        /// <summary>
        /// Each boundary from the region is converted back and cast to IsmCurve2D. The result is
        /// always an IsmPerimeterSurface2D, whatever subclass the source shapes were.
        /// </summary>
        private static IsmSurface2D SurfaceFromRegion(IIsmRegion region, int solidIndex)
        {
            ICurve boundaryXyCurve = region.OuterBoundary(solidIndex);
            IsmCurve2D boundary = (IsmCurve2D) IsmGeometryHelper.ConvertUntaggedEcCurve2D(boundaryXyCurve);
            int holeCount = region.HoleCount(solidIndex);
            if (holeCount == 0)
            {
                //---Simple case - no holes
                IsmSurface2D surface = new IsmPerimeterSurface2D(boundary);
                return surface;
            } 
            else
            {
                //---Surface has holes.  Convert outer boundary, and then convert each inner boundary.
                IsmCurve2D[] holeBoundaries = new IsmCurve2D [holeCount];
                for (int i = 0; i < holeCount; i++)
                {
                    ICurve holeBoundaryXyCurve = region.HoleBoundary(solidIndex, i);
                    IsmCurve2D holeBoundary = (IsmCurve2D)IsmGeometryHelper.ConvertUntaggedEcCurve2D(holeBoundaryXyCurve);
                    holeBoundaries[i] = holeBoundary;
                }
                IsmSurface2D surface =new IsmPerimeterSurface2D(boundary, holeBoundaries);
                return surface;
            }
        }

        /// <summary>
        /// Write shape geometric data to Trace.
        /// This is helpful for debugging.
        /// </summary>
        /// <param name="label"></param>
        public void Debug_WriteCommonGeometryToTrace(string label)
        {
            Trace.WriteLine(label);
            // Plain text and serialized XML share one StringWriter: labels are written straight to
            // output, while geometry goes through the XmlTextWriter that wraps it.
            System.IO.StringWriter output = new System.IO.StringWriter();
            System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(output);
            int surfaceCount = this.SurfaceCount;
            output.WriteLine("\t" + surfaceCount.ToString() + " Surfaces");
            //---output boundaries.
            for (int i = 0; i < surfaceCount; i++)
            {
                output.WriteLine("\t\tSurface #" + i.ToString());
                IsmSurface2D surface = this.Surface(i);
                IsmCurve2D boundary = surface.Perimeter;
                Bentley.Geometry.Common.IGeometry boundaryGeom = boundary.CommonGeometry();
                output.WriteLine("\t\t\tBoundary:");
                output.Write("\t\t\t");
                Bentley.Serialization.DynamicXmlSerializer.Serialize(writer, null, boundaryGeom);
                // Flushing pushes the serialized XML into output before the next plain text is
                // written there, keeping the two in order.
                writer.Flush();
                output.WriteLine("");
                int holeCount = surface.HoleCount;
                output.Write("\t\t\t" + holeCount.ToString() + " Holes\n");
                for (int h = 0; h < holeCount; h++)
                {
                    output.WriteLine("\t\t\t\tHole " + h.ToString() + " Boundary:");
                    output.Write("\t\t\t\t");
                    IsmCurve2D hole = surface.HolePerimeter(h);
                    Bentley.Geometry.Common.IGeometry holeGeom = hole.CommonGeometry();
                    Bentley.Serialization.DynamicXmlSerializer.Serialize(writer, null, holeGeom);
                    writer.Flush();
                    output.WriteLine("");
                }
            }
            writer.Flush();
            Trace.WriteLine(output.ToString());
        }

        #endregion testing

        #region IIsmGeometric2D Members

        //---3.0
        bool Bentley.Structural.Ism.Api_3_0.IIsmShape2D.Equals(Bentley.Structural.Ism.Api_3_0.IIsmShape2D other, double proportionalTolerance, double absoluteTolerance)
        {
            // Each 3.0 member forwards to the public member of the same name, passing interface
            // arguments through SC.Cast first. This version implements no Area or boolean
            // operations.
            return Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        Bentley.Structural.Ism.Api_3_0.IIsmShape2D Bentley.Structural.Ism.Api_3_0.IIsmShape2D.MirroredAboutYAxis()
        {
            return MirroredAboutYAxis();
        }

        Bentley.Structural.Ism.Api_3_0.IIsmShape2D Bentley.Structural.Ism.Api_3_0.IIsmShape2D.Offset(Bentley.Structural.Ism.Api_3_0.IIsmPoint2D distance)
        {
            // This Offset takes a point, so it maps to the translating Offset(IsmPoint2D), not the
            // distance-based Offset(double).
            return Offset(SC.Cast(distance));
        }

        Bentley.Structural.Ism.Api_3_0.IIsmShape2D Bentley.Structural.Ism.Api_3_0.IIsmShape2D.Rotated(double angle)
        {
            return Rotated(angle);
        }

        Bentley.Structural.Ism.Api_3_0.IIsmShape2D Bentley.Structural.Ism.Api_3_0.IIsmShape2D.RotatedAbout(Bentley.Structural.Ism.Api_3_0.IIsmPoint2D center, double angle)
        {
            return RotatedAbout(SC.Cast(center), angle);
        }

        Bentley.Structural.Ism.Api_3_0.IsmShape2DType Bentley.Structural.Ism.Api_3_0.IIsmShape2D.ShapeType
        {
            get { return SC.Cast3(ShapeType); }
        }

        Bentley.Structural.Ism.Api_3_0.IIsmSurface2D Bentley.Structural.Ism.Api_3_0.IIsmShape2D.Surface(int index)
        {
            return Surface(index);
        }

        int Bentley.Structural.Ism.Api_3_0.IIsmShape2D.SurfaceCount
        {
            get { return SurfaceCount; }
        }

        //---4.0
        bool Bentley.Structural.Ism.Api_4_0.IIsmShape2D.Equals(Bentley.Structural.Ism.Api_4_0.IIsmShape2D other, double proportionalTolerance, double absoluteTolerance)
        {
            return Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        Bentley.Structural.Ism.Api_4_0.IIsmShape2D Bentley.Structural.Ism.Api_4_0.IIsmShape2D.MirroredAboutYAxis()
        {
            return MirroredAboutYAxis();
        }

        Bentley.Structural.Ism.Api_4_0.IIsmShape2D Bentley.Structural.Ism.Api_4_0.IIsmShape2D.Offset(Bentley.Structural.Ism.Api_4_0.IIsmPoint2D distance)
        {
            return Offset(SC.Cast(distance));
        }

        Bentley.Structural.Ism.Api_4_0.IIsmShape2D Bentley.Structural.Ism.Api_4_0.IIsmShape2D.Rotated(double angle)
        {
            return Rotated(angle);
        }

        Bentley.Structural.Ism.Api_4_0.IIsmShape2D Bentley.Structural.Ism.Api_4_0.IIsmShape2D.RotatedAbout(Bentley.Structural.Ism.Api_4_0.IIsmPoint2D center, double angle)
        {
            return RotatedAbout(SC.Cast(center), angle);
        }

        Bentley.Structural.Ism.Api_4_0.IsmShape2DType Bentley.Structural.Ism.Api_4_0.IIsmShape2D.ShapeType
        {
            get { return SC.Cast4(ShapeType); }
        }

        Bentley.Structural.Ism.Api_4_0.IIsmSurface2D Bentley.Structural.Ism.Api_4_0.IIsmShape2D.Surface(int index)
        {
            return Surface(index);
        }

        int Bentley.Structural.Ism.Api_4_0.IIsmShape2D.SurfaceCount
        {
            get { return SurfaceCount; }
        }

            double Bentley.Structural.Ism.Api_4_0.IIsmShape2D.Area
        {
            // Exposed as a property but recomputed by Area() on every read, which uses the cached
            // region.
            get { return Area(); }
        }

        Bentley.Structural.Ism.Api_4_0.IIsmShape2D Bentley.Structural.Ism.Api_4_0.IIsmShape2D.Union(Bentley.Structural.Ism.Api_4_0.IIsmShape2D otherShape)
        {
            return Union(SC.Cast(otherShape));
        }

        Bentley.Structural.Ism.Api_4_0.IIsmShape2D Bentley.Structural.Ism.Api_4_0.IIsmShape2D.Intersection(Bentley.Structural.Ism.Api_4_0.IIsmShape2D otherShape)
        {
            return Intersection(SC.Cast(otherShape));
        }

        Bentley.Structural.Ism.Api_4_0.IIsmShape2D Bentley.Structural.Ism.Api_4_0.IIsmShape2D.Subtract(Bentley.Structural.Ism.Api_4_0.IIsmShape2D otherShape)
        {
            return Subtract(SC.Cast(otherShape));
        }

        //---5.0
        bool Api_5_0.IIsmShape2D.Equals(Api_5_0.IIsmShape2D other, double proportionalTolerance, double absoluteTolerance)
        {
            // The 5.0 members mirror the 4.0 set one for one, including Area and the boolean
            // operations.
            return Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        Api_5_0.IIsmShape2D Api_5_0.IIsmShape2D.MirroredAboutYAxis()
        {
            return MirroredAboutYAxis();
        }

        Api_5_0.IIsmShape2D Api_5_0.IIsmShape2D.Offset(Api_5_0.IIsmPoint2D distance)
        {
            return Offset(SC.Cast(distance));
        }

        Api_5_0.IIsmShape2D Api_5_0.IIsmShape2D.Rotated(double angle)
        {
            return Rotated(angle);
        }

        Api_5_0.IIsmShape2D Api_5_0.IIsmShape2D.RotatedAbout(Api_5_0.IIsmPoint2D center, double angle)
        {
            return RotatedAbout(SC.Cast(center), angle);
        }

        Api_5_0.IsmShape2DType Api_5_0.IIsmShape2D.ShapeType
        {
            get { return SC.Cast5(ShapeType); }
        }

        Api_5_0.IIsmSurface2D Api_5_0.IIsmShape2D.Surface(int index)
        {
            return Surface(index);
        }

        int Api_5_0.IIsmShape2D.SurfaceCount
        {
            get { return SurfaceCount; }
        }

        double Api_5_0.IIsmShape2D.Area
        {
            get { return Area(); }
        }

        Api_5_0.IIsmShape2D Api_5_0.IIsmShape2D.Union(Api_5_0.IIsmShape2D otherShape)
        {
            return Union(SC.Cast(otherShape));
        }

        Api_5_0.IIsmShape2D Api_5_0.IIsmShape2D.Intersection(Api_5_0.IIsmShape2D otherShape)
        {
            return Intersection(SC.Cast(otherShape));
        }

        Api_5_0.IIsmShape2D Api_5_0.IIsmShape2D.Subtract(Api_5_0.IIsmShape2D otherShape)
        {
            return Subtract(SC.Cast(otherShape));
        }


        #endregion
    }

}
