/*
 * Computes cross-section properties of a shape from the model's high-resolution boundary loops,
 * and stores each result as a named, unit-tagged value that the indexer reads back. Calculate runs
 * RunFEA, which works in stages. It first gets area and second moments from polygon edge sums,
 * then the principal moments and angle. It then finds plastic neutral axes by Newton iteration on
 * areas clipped against halves of the bounding box, followed by the elastic and plastic moduli.
 * Last, a SectionPropertyCalculator solve supplies torsion and warping values, and its mesh is
 * copied into the model. The plastic helpers read the shared field A, computing it only when it is
 * still zero, and write the XP, YP and Z fields that RunFEA reads afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Structural.PropertyCatalog.Calc;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Class for SPC calculations
    /// </summary>
    internal class SpcCalculator
    {
        /// <summary>
        /// Source of the boundary loops, bounding box, centroid and perimeters. RunFEA also clears
        /// and refills its MeshNodes and MeshElements.
        /// </summary>
        private SpcModel _model;
        /// <summary>
        /// Supplies the kinds of quantity whose unit IDs are attached to each stored result. Every
        /// kind name passed to AddCalculatedProperty must exist here.
        /// </summary>
        private SpcUnitSystem _unitSystem;
        /// <summary>
        /// Results keyed by property name, such as "IX" or "ZU". Entries are added with
        /// Dictionary.Add, so a name already present throws ArgumentException. A second Calculate
        /// on the same instance therefore fails at the first name it adds again.
        /// </summary>
        private Dictionary<string, SpcExtnProperty> _calculatedProperties = new Dictionary<string, SpcExtnProperty>();

        /// <summary>
        /// Element size
        /// </summary>
        public double ElementSize = -1;
        /// <summary>
        /// Solver type passed to the FEA calculator
        /// </summary>
        public int SolverType = 1;
        /// <summary>
        /// Poisson ratio of the material of the section
        /// </summary>
        public double Mu = 0.3;

        /// <summary>
        /// Path to access section property catalog log files
        /// </summary>
        public string LogPath = string.Empty;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="model">Section property catalog model</param>
        /// <param name="unitSystem">Section property catalog unit system</param>
        public SpcCalculator(SpcModel model, SpcUnitSystem unitSystem)
        {
            // Only stores the references; nothing is computed until Calculate runs.
            _model = model;
            _unitSystem = unitSystem;
        }

        /// <summary>
        /// Gets a specific calculated property
        /// </summary>
        public SpcExtnProperty this[string strResID]
        {
            get
            {
                // Unknown names, including every name before any calculation has run, yield null
                // rather than throwing.
                if (_calculatedProperties.ContainsKey(strResID))
                    return _calculatedProperties[strResID];

                return null;
            }
        }

        #region Method

        /// <summary>
        /// Method for calculating properties
        /// </summary>
        /// <param name="method">Method of calculation</param>
        public bool Calculate(CalculationMethod method)
        {
            bool bSolve = false;
            switch (method)
            {
                // RunFEA fills every stored property and copies the finite-element mesh into the
                // model; its return value becomes the result.
                case CalculationMethod.FiniteElement:
                    //run FEA
                    bSolve = RunFEA();
                    break;
                case CalculationMethod.ThinWalled:
                    break;
                case CalculationMethod.Custom:
                    break;
            }

            return bSolve;
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Calculated area property
        /// </summary>
        public double A;
        /// <summary>
        /// Calculated x coordinate of centroid
        /// </summary>
        public double X;
        /// <summary>
        /// Calculated y coordinate of centroid
        /// </summary>
        public double Y;
        /// <summary>
        /// Calculated ixx moment of inertia property
        /// </summary>
        public double IX;
        /// <summary>
        /// Calculated iyy moment of inertia property
        /// </summary>
        public double IY;
        /// <summary>
        /// Calculated ixy moment of inertia property
        /// </summary>
        public double IXY;
        /// <summary>
        /// Calculated polar moment of inertia property
        /// </summary>
        private double IPC;
        /// <summary>
        /// Calculated polar moment of inertia property
        /// </summary>
        private double IPS;
        /// <summary>
        /// Calculated x axis radii of gryation property
        /// </summary>
        private double RX;
        /// <summary>
        /// Calculated y axis radii of gryation property
        /// </summary>
        private double RY;
        /// <summary>
        /// Calculated polar radii of gryation property
        /// </summary>
        private double RT;
        /// <summary>
        /// Calculated positive x section modulus property
        /// </summary>
        private double SXPLUS;
        /// <summary>
        /// Calculated negative x section modulus property
        /// </summary>
        private double SXMINUS;
        /// <summary>
        /// Calculated positive y section modulus property
        /// </summary>
        private double SYPLUS;
        /// <summary>
        /// Calculated negative y section modulus property
        /// </summary>
        private double SYMINUS;
        /// <summary>
        /// Calculated maximum x section modulus property
        /// </summary>
        private double SXMAX;
        /// <summary>
        /// Calculated minimum x section modulus property
        /// </summary>
        private double SXMIN;
        /// <summary>
        /// Calculated maximum y section modulus property
        /// </summary>
        private double SYMAX;
        /// <summary>
        /// Calculated minimum y section modulus property
        /// </summary>
        private double SYMIN;
        /// <summary>
        /// Calculated iuu moment of inertia property
        /// </summary>
        private double IU;
        /// <summary>
        /// Calculated ivv moment of inertia property
        /// </summary>
        private double IV;
        /// <summary>
        /// Calculated u axis radii of gryation property
        /// </summary>
        private double RU;
        /// <summary>
        /// Calculated v axis radii of gryation property
        /// </summary>
        private double RV;
        /// <summary>
        /// Calculated positive u section modulus property
        /// </summary>
        private double SUPLUS;
        /// <summary>
        /// Calculated negative u section modulus property
        /// </summary>
        private double SUMINUS;
        /// <summary>
        /// Calculated positive v section modulus property
        /// </summary>
        private double SVPLUS;
        /// <summary>
        /// Calculated negative v section modulus property
        /// </summary>
        private double SVMINUS;
        /// <summary>
        /// Calculated maximum u section modulus property
        /// </summary>
        private double SUMAX;
        /// <summary>
        /// Calculated minimum u section modulus property
        /// </summary>
        private double SUMIN;
        /// <summary>
        /// Calculated maximum v section modulus property
        /// </summary>
        private double SVMAX;
        /// <summary>
        /// Calculated minimum v section modulus property
        /// </summary>
        private double SVMIN;
        /// <summary>
        /// Calculated u axis ploar distancce property
        /// </summary>
        private double AUPLUS;
        /// <summary>
        /// Calculated u axis polar distance property
        /// </summary>
        private double AUMINUS;
        /// <summary>
        /// Calculated v axis polar distance property
        /// </summary>
        private double AVPLUS;
        /// <summary>
        /// Calculated v axis polar distance property
        /// </summary>
        private double AVMINUS;
        /// <summary>
        /// Calculated x axis polar distance property
        /// </summary>
        private double AXPLUS;
        /// <summary>
        /// Calculated x axis polar distance property
        /// </summary>
        private double AXMINUS;
        /// <summary>
        /// Calculated y axis polar distance property
        /// </summary>
        private double AYPLUS;
        /// <summary>
        /// Calculated y axis polar distance property
        /// </summary>
        private double AYMINUS;



        /// <summary>
        /// Calculated x coordinate of plastic neutral axis
        /// </summary>
        private double XP;
        /// <summary>
        /// Calculated y coordinate of plastic neutral axis
        /// </summary>
        private double YP;
        /// <summary>
        /// Calculated u coordinate of plastic neutral axis
        /// </summary>
        private double UP;
        /// <summary>
        /// Calculated v coordinate of plastic neutral axis
        /// </summary>
        private double VP;
        /// <summary>
        /// Calculated u plastic section modulus property
        /// </summary>
        private double ZU;
        /// <summary>
        /// Calculated v plastic section modulus property
        /// </summary>
        private double ZV;
        /// <summary>
        /// Calculated x plastic section modulus property
        /// </summary>
        private double ZX;
        /// <summary>
        /// Calculated y plastic section modulus property
        /// </summary>
        private double ZY;

        /// <summary>
        /// Calculated St property
        /// </summary>
        private double ST;
        /// <summary>
        /// Calculated ro property
        /// </summary>
        private double RO;


        /// <summary>
        /// Method for reinitializing calculated variables
        /// </summary>
        private void Init()
        {
            // Clears only the moment fields. A, XP, YP and the moduli keep their earlier values
            // until RunFEA overwrites them.
            IX = 0.0;
            IY = 0.0;
            IXY = 0.0;
            IU = 0.0;
            IV = 0.0;
        }

        /// <summary>
        /// Gets the polygon consisting of intersection of a user defined line and bounding rectangle
        /// </summary>
        /// <param name="xAxis"></param>
        /// <param name="ptX"></param>
        /// <param name="ptY"></param>
        /// <returns>Polygon</returns>
        private SpcPointList GetBoundingRectIntersects(Line2D xAxis, double ptX, double ptY)
        {
            // Splits the bounding box along the line and returns whichever half has (ptX, ptY)
            // among its vertices, matched within 1e-6 on each coordinate; when no vertex of polyA
            // matches, polyB is returned. Callers pass a box corner, so this picks the half
            // holding that corner; for a vertical line, (MaxX, MaxY) selects the right-hand half.
            SpcPointList polyA = new SpcPointList();
            SpcPointList polyB = new SpcPointList();
            GetBoundingRectIntersects(xAxis, ref polyA, ref polyB);
            bool bAIsOnIntersection = false;
            foreach (SpcPoint pt in polyA)
            {
                if (Math.Abs(pt.X - ptX) < 1e-6 && Math.Abs(pt.Y - ptY) < 1e-6)
                {
                    bAIsOnIntersection = true;
                    break;
                }
            }

            if (bAIsOnIntersection) return polyA;

            return polyB;
        }

        /// <summary>
        /// Gets the polygon consisting of intersection of a user defined line and bounding rectangle
        /// </summary>
        /// <param name="xAxis"></param>
        /// <param name="polyA"></param>
        /// <param name="polyB"></param>
        private void GetBoundingRectIntersects(Line2D xAxis, ref SpcPointList polyA, ref SpcPointList polyB)
        {
            // Walks the box corners in the order A (MinX, MaxY), B (MinX, MinY), C (MaxX, MinY), D
            // (MaxX, MaxY). The line's crossing on each edge is inserted between that edge's end
            // corners, so the list forms one closed loop around the box with the crossings in
            // place.
            SpcPointList lstIntersections = new SpcPointList();
            double dXPos = 0.0;
            double dYPos = 0.0;

            // intLoc records the list positions of the crossings, and only its first two slots are
            // used to split the loop. Because it starts as 0..3, positions 0 and 1 act as split
            // points when fewer than two crossings are recorded.
            int[] intLoc = new int[4];
            for (int iCount = 0; iCount < 4; iCount++)
                intLoc[iCount] = iCount;

            // Each edge runs from one corner to the next in walk order: lnMinXLine is A to B,
            // lnMinYLine B to C, lnMaxXLine C to D and lnMaxYLine D to A.
            Line2D lnMinYLine = new Line2D(_model.MinX, _model.MinY, _model.MaxX, _model.MinY);
            Line2D lnMaxXLine = new Line2D(_model.MaxX, _model.MinY, _model.MaxX, _model.MaxY);
            Line2D lnMaxYLine = new Line2D(_model.MaxX, _model.MaxY, _model.MinX, _model.MaxY);
            Line2D lnMinXLine = new Line2D(_model.MinX, _model.MaxY, _model.MinX, _model.MinY);

            SpcPoint ptBef = new SpcPoint("B", _model.MinX, _model.MinY);
            SpcPoint ptCef = new SpcPoint("C", _model.MaxX, _model.MinY);
            SpcPoint ptDef = new SpcPoint("D", _model.MaxX, _model.MaxY);
            SpcPoint ptAef = new SpcPoint("A", _model.MinX, _model.MaxY);

            int iIntersectIndex = 0;

            // Assume A, B, C, D as the rectangle defined by bounding rect

            dXPos = 0.0;
            dYPos = 0.0;

            // Edge A-B: a crossing at A becomes the first point; a crossing at B follows A and is
            // recorded; anywhere else it sits between A and B. Without a crossing, both corners
            // are added plainly.
            if (lnMinXLine.GetIntersectionLengthLimited(xAxis, ref dXPos, ref dYPos))
            {
                SpcPoint ptAB = new SpcPoint("AB", dXPos, dYPos);
                if (ptAef.IsSame(ptAB))
                {
                    lstIntersections.Add(ptAB);
                    intLoc[iIntersectIndex] = 0;
                    iIntersectIndex++;
                }
                else if (ptBef.IsSame(ptAB))
                {
                    lstIntersections.Add(ptAef);
                    lstIntersections.Add(ptAB);
                    intLoc[iIntersectIndex] = lstIntersections.Count - 1;
                    iIntersectIndex++;
                }
                else
                {
                    lstIntersections.Add(ptAef);
                    lstIntersections.Add(ptAB);
                    intLoc[iIntersectIndex] = lstIntersections.Count - 1;
                    iIntersectIndex++;
                    lstIntersections.Add(ptBef);
                }
            }
            else
            {
                lstIntersections.Add(ptAef);
                lstIntersections.Add(ptBef);
            }

            dXPos = 0.0;
            dYPos = 0.0;

            // Edge B-C: a crossing equal to B was already placed by edge A-B, so only C is added.
            // A crossing at C stands in for C itself.
            if (lnMinYLine.GetIntersectionLengthLimited(xAxis, ref dXPos, ref dYPos))
            {
                SpcPoint ptBC = new SpcPoint("BC", dXPos, dYPos);
                if (ptBef.IsSame(ptBC))
                    lstIntersections.Add(ptCef);
                else if (ptCef.IsSame(ptBC))
                {
                    lstIntersections.Add(ptBC);
                    intLoc[iIntersectIndex] = lstIntersections.Count - 1;
                    iIntersectIndex++;
                }
                else
                {
                    lstIntersections.Add(ptBC);
                    intLoc[iIntersectIndex] = lstIntersections.Count - 1;
                    iIntersectIndex++;
                    lstIntersections.Add(ptCef);
                }
            }
            else
                lstIntersections.Add(ptCef);

            dXPos = 0.0;
            dYPos = 0.0;

            // Edge C-D: a crossing equal to C was already recorded as the end of B-C, so it is not
            // added again. A crossing at D stands in for D.
            if (lnMaxXLine.GetIntersectionLengthLimited(xAxis, ref dXPos, ref dYPos))
            {
                SpcPoint ptCD = new SpcPoint("CD", dXPos, dYPos);
                if (!ptCef.IsSame(ptCD))
                {
                    if (ptDef.IsSame(ptCD))
                    {
                        lstIntersections.Add(ptCD);
                        intLoc[iIntersectIndex] = lstIntersections.Count - 1;
                        iIntersectIndex++;
                    }
                    else
                    {
                        lstIntersections.Add(ptCD);
                        intLoc[iIntersectIndex] = lstIntersections.Count - 1;
                        iIntersectIndex++;
                        lstIntersections.Add(ptDef);
                    }
                }
            }
            else
                lstIntersections.Add(ptDef);

            dXPos = 0.0;
            dYPos = 0.0;

            // Edge D-A closes the loop. Crossings at D or A were recorded by the neighbouring
            // edges, and A is the list's first point, so only an interior crossing is added and no
            // corner is appended.
            if (lnMaxYLine.GetIntersectionLengthLimited(xAxis, ref dXPos, ref dYPos))
            {
                SpcPoint ptDA = new SpcPoint("DA", dXPos, dYPos);
                if (!ptDef.IsSame(ptDA) && !ptAef.IsSame(ptDA))
                {
                    lstIntersections.Add(ptDA);
                    intLoc[iIntersectIndex] = lstIntersections.Count - 1;
                    iIntersectIndex++;
                }
            }

            // Worked example: the line y = 0 on a box with x from -1 to 1 and y from -2 to 2 gives
            // the list A, (-1,0), B, C, (1,0), D, with crossings at positions 1 and 4. polyA
            // becomes A, (-1,0), (1,0), D (the upper half), and polyB becomes (-1,0), B, C, (1,0)
            // (the lower half).
            bool bIsOnRightOrBottom = false;

            for (int iLstCount = 0; iLstCount < lstIntersections.Count; iLstCount++)
            {
                // Each crossing toggles the side and goes into both halves, so the halves share
                // the cut edge. Points between the two crossings go to polyB; the rest go to
                // polyA.
                if (intLoc[0] == iLstCount || intLoc[1] == iLstCount)
                {
                    if (bIsOnRightOrBottom)
                        bIsOnRightOrBottom = false;
                    else
                        bIsOnRightOrBottom = true;

                    polyA.Add(lstIntersections[iLstCount]);
                    polyB.Add(lstIntersections[iLstCount]);
                }
                else if (bIsOnRightOrBottom)
                    polyB.Add(lstIntersections[iLstCount]);
                else
                    polyA.Add(lstIntersections[iLstCount]);
            }
        }

        /// <summary>
        /// Sums the shoelace cross products x_i*y_(i+1) - x_(i+1)*y_i over each clipped contour,
        /// closing it from the last point back to the first. Solid contours add the absolute value
        /// and openings subtract it, so winding direction does not matter. Halving gives the area:
        /// a unit square contour sums to 2 and yields 1.
        /// </summary>
        private double GetResultantArea(PolygonClipper pc)
        {
            double dArea = 0.0;

            int iConturCount = pc.GetResultantConturCount();

            double dx = 0.0, dy = 0.0;

            for (int cCount = 0; cCount < iConturCount; cCount++)
            {
                SpcSectionBoundary sbTemp = null;
                sbTemp = new SpcSectionBoundary();
                sbTemp.OuterBoundary = new SpcClosedRegion(SpcClosedRegionType.Polygonal);
                SpcPointList pytemp = new SpcPointList();
                int ptCount = pc.GetPointsCount(cCount);
                double dTempArea = 0.0;
                for (int pCount = 0; pCount < ptCount; pCount++)
                {
                    SpcPoint pyt = new SpcPoint();
                    pc.GetCoordinate(cCount, pCount, ref dx, ref dy);
                    pyt.X = dx;
                    pyt.Y = dy;
                    pytemp.Add(pyt);

                    // Edge from the previous point to this one; the first point has no predecessor
                    // yet.
                    if (pCount > 0)
                    {
                        double dPolarArea = pytemp[pCount - 1].X * pytemp[pCount].Y - pytemp[pCount].X * pytemp[pCount - 1].Y;
                        dTempArea += dPolarArea;
                    }

                    // On the last point, add the closing edge back to point 0. With a single point
                    // this term is zero.
                    if (pCount == ptCount - 1)
                    {
                        double dPolarArea = pytemp[pCount].X * pytemp[0].Y - pytemp[0].X * pytemp[pCount].Y;
                        dTempArea += dPolarArea;
                    }
                }

                // IsOpening returning 0 marks a solid contour; any other value is treated as a
                // hole.
                if (pc.IsOpening(cCount) == 0)
                {
                    dArea += Math.Abs(dTempArea);
                    sbTemp.OuterBoundary.Create(pytemp);
                }
                else
                    dArea -= Math.Abs(dTempArea);
            }

            return dArea / 2;
        }

        /// <summary>
        /// Gets the centroid of the resultant of clipper
        /// </summary>
        /// <param name="pc"></param>
        /// <returns></returns>
        private void GetCentroidOfResultant(PolygonClipper pc, ref double cx, ref double cy)
        {
            // Accumulates the polygon centroid sums (x_i + x_(i+1)) times each edge's cross
            // product, and the same for y, alongside twice the signed area. It then divides by six
            // times the area. cx and cy are added to rather than assigned, so callers must pass
            // them in as zero.
            double dArea = 0.0;

            int iConturCount = pc.GetResultantConturCount();

            double dx = 0.0, dy = 0.0;

            for (int cCount = 0; cCount < iConturCount; cCount++)
            {
                SpcPointList pytemp = new SpcPointList();
                int ptCount = pc.GetPointsCount(cCount);
                double dTempArea = 0.0;
                double dTempX = 0.0;
                double dTempY = 0.0;

                for (int pCount = 0; pCount < ptCount; pCount++)
                {
                    SpcPoint pyt = new SpcPoint();
                    pc.GetCoordinate(cCount, pCount, ref dx, ref dy);
                    pyt.X = dx;
                    pyt.Y = dy;
                    pytemp.Add(pyt);

                    if (pCount > 0)
                    {
                        double dPolarArea = pytemp[pCount - 1].X * pytemp[pCount].Y - pytemp[pCount].X * pytemp[pCount - 1].Y;
                        dTempArea += dPolarArea;

                        dTempX += (pytemp[pCount - 1].X + pytemp[pCount].X) * dPolarArea;
                        dTempY += (pytemp[pCount - 1].Y + pytemp[pCount].Y) * dPolarArea;
                    }

                    if (pCount == ptCount - 1)
                    {
                        double dPolarArea = pytemp[pCount].X * pytemp[0].Y - pytemp[0].X * pytemp[pCount].Y;
                        dTempArea += dPolarArea;

                        dTempX += (pytemp[pCount].X + pytemp[0].X) * dPolarArea;
                        dTempY += (pytemp[pCount].Y + pytemp[0].Y) * dPolarArea;
                    }
                }

                // When a solid contour's area sum is negative, its three sums are negated together
                // so it counts as positive. Openings are forced negative the same way, so contours
                // of mixed winding combine consistently.
                if (pc.IsOpening(cCount) == 0)
                {
                    if (dTempArea < 0.0)
                    {
                        dArea -= dTempArea;
                        cx -= dTempX;
                        cy -= dTempY;
                    }
                    else
                    {
                        dArea += dTempArea;
                        cx += dTempX;
                        cy += dTempY;
                    }
                }
                else
                {
                    if (dTempArea < 0.0)
                    {
                        dArea += dTempArea;
                        cx += dTempX;
                        cy += dTempY;
                    }
                    else
                    {
                        dArea -= dTempArea;
                        cx -= dTempX;
                        cy -= dTempY;
                    }
                }
            }

            // Example: a unit square contour gives area sum 2 and x sum 3, so dArea becomes 1 and
            // cx = 3 / 6 = 0.5. A zero clipped area makes these divisions produce NaN or infinity
            // instead of throwing.
            dArea /= 2.0;
            cx /= 6 * dArea;
            cy /= 6 * dArea;
        }

        /// <summary>
        /// Calculates the area where x axis passes through a point at a distance from centroid
        /// </summary>
        /// <param name="axis"></param>
        /// <param name="perpAxis"></param>
        /// <param name="shift"></param>
        /// <param name="ptX"></param>
        /// <param name="ptY"></param>
        /// <returns></returns>
        private double CalculateArea(Line2D axis, Line2D perpAxis, double shift, double ptX, double ptY)
        {
            // Returns the section area on the (ptX, ptY) side of a line parallel to axis, shifted
            // by moving shift along perpAxis from its start. The chosen half of the bounding box
            // is clipped against the section, and GetResultantArea measures the overlap.
            double dArea = 0.0;

            PolygonClipper pc = new PolygonClipper();

            Point2D ptInPerpLine = perpAxis.GetPointInLineByDistFromStart(shift);

            Line2D lnAxisShifted = axis.CreateParallelLine(ptInPerpLine.X, ptInPerpLine.Y);

            SpcPointList lstIntersections = new SpcPointList();

            lstIntersections = GetBoundingRectIntersects(lnAxisShifted, ptX, ptY);

            // Polygon A is the single box half, with its points in the loop order built by
            // GetBoundingRectIntersects.
            pc.AddPolygonA(1);
            pc.AddConturA(0, false, lstIntersections.Count);
            int iPtCount;
            for (iPtCount = 0; iPtCount < lstIntersections.Count; iPtCount++)
            {
                pc.AddConturPointsA(0, iPtCount, lstIntersections[iPtCount].X, lstIntersections[iPtCount].Y);
            }

            // Polygon B needs its contour total before any contours are added: one per boundary
            // plus one per opening. For example, two boundaries, one of them with three openings,
            // give 5.
            int iOuterInnerCount = 0;

            foreach (SpcSectionBoundary sb in _model.HighResBoundaries)
            {
                if (sb.InnerBoundaries != null)
                    iOuterInnerCount += sb.InnerBoundaries.Count + 1;
                else
                    iOuterInnerCount++;
            }

            pc.AddPolygonB(iOuterInnerCount);

            int iPolygonCount = 0;

            foreach (SpcSectionBoundary sb in _model.HighResBoundaries)
            {
                // Each outer loop is added as a solid contour, followed by its openings flagged
                // true. iPolygonCount is the running contour index and must stay below the total
                // passed to AddPolygonB.
                pc.AddConturB(iPolygonCount, false, sb.OuterBoundary.Count);

                SpcPointList ptList = sb.OuterBoundary.Points;

                for (iPtCount = 0; iPtCount < sb.OuterBoundary.Count; iPtCount++)
                {
                    pc.AddConturPointsB(iPolygonCount, iPtCount, ptList[iPtCount].X, ptList[iPtCount].Y);
                }

                iPolygonCount = iPolygonCount + 1;

                if (sb.InnerBoundaries != null)
                {
                    foreach (SpcClosedRegion cr in sb.InnerBoundaries)
                    {
                        SpcPointList crptList = cr.Points;

                        pc.AddConturB(iPolygonCount, true, cr.Count);

                        for (int iCount = 0; iCount < cr.Count; iCount++)
                        {
                            pc.AddConturPointsB(iPolygonCount, iCount, crptList[iCount].X, crptList[iCount].Y);
                        }

                        iPolygonCount++;
                    }
                }
            }

            // The result contours are read by GetResultantArea before Dispose releases the
            // clipper, so Dispose has to come last.
            pc.PerformIntesection();

            dArea = GetResultantArea(pc);
            pc.Dispose();

            return dArea;
        }

        /// <summary>
        /// Same clipping as CalculateArea, but with a caller-supplied polygon, giving the centroid
        /// of the section part inside it. cx and cy accumulate, so pass them in as zero.
        /// </summary>
        private void GetCentroidOfIntersection(SpcPointList poly, ref double cx, ref double cy)
        {
            PolygonClipper pc = new PolygonClipper();

            pc.AddPolygonA(1);
            pc.AddConturA(0, false, poly.Count);
            int iPtCount;
            for (iPtCount = 0; iPtCount < poly.Count; iPtCount++)
            {
                pc.AddConturPointsA(0, iPtCount, poly[iPtCount].X, poly[iPtCount].Y);
            }

            int iOuterInnerCount = 0;

            foreach (SpcSectionBoundary sb in _model.HighResBoundaries)
            {
                if (sb.InnerBoundaries != null)
                    iOuterInnerCount += sb.InnerBoundaries.Count + 1;
                else
                    iOuterInnerCount++;
            }

            pc.AddPolygonB(iOuterInnerCount);

            int iPolygonCount = 0;

            foreach (SpcSectionBoundary sb in _model.HighResBoundaries)
            {
                pc.AddConturB(iPolygonCount, false, sb.OuterBoundary.Count);

                SpcPointList ptList = sb.OuterBoundary.Points;

                for (iPtCount = 0; iPtCount < sb.OuterBoundary.Count; iPtCount++)
                {
                    pc.AddConturPointsB(iPolygonCount, iPtCount, ptList[iPtCount].X, ptList[iPtCount].Y);
                }

                iPolygonCount = iPolygonCount + 1;

                if (sb.InnerBoundaries != null)
                {
                    foreach (SpcClosedRegion cr in sb.InnerBoundaries)
                    {
                        SpcPointList crptList = cr.Points;

                        pc.AddConturB(iPolygonCount, true, cr.Count);

                        for (int iCount = 0; iCount < cr.Count; iCount++)
                        {
                            pc.AddConturPointsB(iPolygonCount, iCount, crptList[iCount].X, crptList[iCount].Y);
                        }

                        iPolygonCount++;
                    }
                }

            }

            pc.PerformIntesection();

            GetCentroidOfResultant(pc, ref cx, ref cy);

            pc.Dispose();
        }

        private void CalculateCentroids(Line2D axis, Line2D perpAxis, double shift, ref double cxA, ref double cyA, ref double cxB, ref double cyB)
        {
            // Splits the box along the shifted line and gives the section centroid on each side.
            // (cxA, cyA) is for polyA, which holds the points outside the two crossings; (cxB,
            // cyB) is for the part between them.
            Point2D ptInPerpLine = perpAxis.GetPointInLineByDistFromStart(shift);

            Line2D lnAxisShifted = axis.CreateParallelLine(ptInPerpLine.X, ptInPerpLine.Y);

            SpcPointList lstIntersectionsA = new SpcPointList();
            SpcPointList lstIntersectionsB = new SpcPointList();

            GetBoundingRectIntersects(lnAxisShifted, ref lstIntersectionsA, ref lstIntersectionsB);

            GetCentroidOfIntersection(lstIntersectionsA, ref cxA, ref cyA);
            GetCentroidOfIntersection(lstIntersectionsB, ref cxB, ref cyB);
        }

        /// <summary>
        /// Clculates the area according to high resolution points provided by user
        /// </summary>
        /// <returns></returns>
        private double CalculateModelAreaAccoringToHighResPoints()
        {
            // Signed shoelace area over every outer and opening loop, all added under the same
            // sign rule. An opening reduces the total only when it is wound opposite to its outer
            // loop, and a clockwise outer loop contributes negatively. Example: the square
            // (0,0),(2,0),(2,2),(0,2) sums to 8 and yields 4.
            double dArea = 0.0;

            double p1x, p1y, p2x, p2y;
            double dPolarArea;

            foreach (SpcSectionBoundary sb in _model.HighResBoundaries)
            {
                SpcPointList outerPts = sb.OuterBoundary.Points;

                for (int i = 0; i < outerPts.Count(); i++)
                {
                    SpcPoint current = null;
                    SpcPoint next = null;

                    if (i == outerPts.Count() - 1)
                    {
                        current = outerPts[i];
                        next = outerPts[0];
                    }
                    else
                    {
                        current = outerPts[i];
                        next = outerPts[i + 1];
                    }

                    p1x = current.X;
                    p1y = current.Y;

                    p2x = next.X;
                    p2y = next.Y;

                    dPolarArea = (p1x * p2y - p2x * p1y);

                    dArea += dPolarArea;
                }

                if (sb.OpeningCount > 0)
                {
                    foreach (SpcClosedRegion innerRegion in sb.InnerBoundaries)
                    {
                        outerPts = innerRegion.Points;

                        for (int i = 0; i < outerPts.Count(); i++)
                        {
                            SpcPoint current = null;
                            SpcPoint next = null;

                            if (i == outerPts.Count() - 1)
                            {
                                current = outerPts[i];
                                next = outerPts[0];
                            }
                            else
                            {
                                current = outerPts[i];
                                next = outerPts[i + 1];
                            }

                            p1x = current.X;
                            p1y = current.Y;

                            p2x = next.X;
                            p2y = next.Y;

                            dPolarArea = (p1x * p2y - p2x * p1y);

                            dArea += dPolarArea;
                        }
                    }
                }
            }

            dArea = dArea / 2;

            return dArea;
        }

        /// <summary>
        /// Calculates equal x & y axis passing through an area equal to half of total area of section
        /// </summary>
        public bool CalculateEqualAreaAxisXY()
        {
            // Counts Newton iterations. Each search stops after the pass where this exceeds 50,
            // even if the area is not yet balanced.
            int iCount = 0;

            // When A is still zero, it falls back to the signed high-resolution area. RunFEA sets
            // A beforehand, so the fallback serves direct callers.
            if (A == 0)
                A = CalculateModelAreaAccoringToHighResPoints();

            double dX, dXNew, dAf, derdXf, dRootFX;

            // AxisX is the horizontal line through the origin and baxis the vertical one. Each
            // trial line is parallel to baxis, placed dX along AxisX from its start.
            Line2D AxisX = new Line2D(0.0, 0.0, 1, 0);

            dXNew = 0.0;
            dX = 0.0;
            dAf = 0.0;

            Line2D baxis = new Line2D(0.0, 0.0, 0, 1);
            // Distances from the vertical axis to the box's max and min corners. They decide when
            // a Newton step is damped.
            double dYMaxPos = Math.Abs(baxis.GetDistanceFrmPt(_model.MaxX, _model.MaxY));
            double dYMinPos = Math.Abs(baxis.GetDistanceFrmPt(_model.MinX, _model.MinY));

            double minAbsCoord = Math.Min(Math.Min(Math.Abs(_model.MaxX), Math.Abs(_model.MinX)),
                    Math.Min(Math.Abs(_model.MaxY), Math.Abs(_model.MinY)));

            // xDelta is 1e-4 of the smallest absolute bounding coordinate, or of the smaller
            // bounding-box side when a bound lies exactly at 0.
            if (minAbsCoord == 0)
                minAbsCoord = Math.Min(_model.MaxX - _model.MinX, _model.MaxY - _model.MinY);
            // Example: a box with x from -50 to 50 and y from -100 to 100 gives minAbsCoord 50 and
            // xDelta 0.005. A box from (0,0) to (100,200) falls back to side 100 and xDelta 0.01.
            double xDelta = minAbsCoord * 0.0001;

            #region CALCULATE -- DISTANCE AND AREA DISTRIBUTION SLICING WITH A VERTICAL AXIS
            do
            {
                double tempArea1;
                double tempArea2;
                double tempDerX;

                // An infinite or NaN position, as after a runaway step, ends the search with
                // false. XP, YP and their stored properties are then left untouched.
                if (double.IsNaN(dXNew) || double.IsNegativeInfinity(dXNew) || double.IsPositiveInfinity(dXNew))
                {
                    return false;
                }
                dX = dXNew;
                // f(dX) is the section area on the (MaxX, MaxY) side of the trial line minus half
                // the total. Its root is the plastic neutral axis, where each side holds A/2.
                dAf = CalculateArea(baxis, AxisX, dX, _model.MaxX, _model.MaxY);
                dRootFX = dAf - A / 2.0;
                double dAppRootFX = Math.Abs(dRootFX);

                // The search has converged when the imbalance is under 1e-9 area units. Hitting
                // the iteration cap also breaks out, keeping the last dX without reporting
                // failure.
                if (dAppRootFX < 0.000000001 || iCount > 50) break;

                // Central difference: the areas at dX plus and minus xDelta give the slope
                // (f(dX+xDelta) - f(dX-xDelta)) / (2*xDelta).
                tempArea1 = CalculateArea(baxis, AxisX, dX + xDelta, _model.MaxX, _model.MaxY);
                tempArea2 = CalculateArea(baxis, AxisX, dX - xDelta, _model.MaxX, _model.MaxY);

                tempDerX = (tempArea1 - tempArea2) / (2 * xDelta);

                // A zero slope means the area does not change across plus or minus xDelta, as when
                // the trial line misses the section. Halving dX pulls the line toward the origin
                // instead of dividing by zero.
                if (Math.Abs(tempDerX) == 0)
                {
                    dXNew = dX / 2.0;
                    dX = dXNew;
                }
                else
                {
                    // Newton step is f / f'. The step is cut to a tenth if the candidate |dX -
                    // step| would lie beyond the min-side distance less xDelta, or otherwise
                    // beyond the max-side distance plus xDelta. This shortens jumps far outside
                    // the box.
                    derdXf = dRootFX / tempDerX;

                    if (Math.Abs(dX - derdXf) > dYMinPos - xDelta)
                        derdXf = derdXf / 10;
                    else if (Math.Abs(dX - derdXf) > dYMaxPos + xDelta)
                        derdXf = derdXf / 10;

                    dXNew = dX - derdXf;

                    dX = dXNew;
                }

                iCount = iCount + 1;
            }
            while (1 == 1);
            #endregion

            iCount = 0;

            double dY = 0.0, dYNew = 0.0, derdYf;
            // The second search uses a horizontal trial line, shifted dY along baxis, and measures
            // the area on the (MinX, MaxY) side. It reuses xDelta and the same stopping rules.
            Line2D maxAxis = new Line2D(0.0, 0.0, 1, 0);
            // Distances from the horizontal axis to (MinX, MaxY) and (MaxX, MinY) play the damping
            // role that dYMinPos and dYMaxPos played in the vertical search.
            double dXMaxPos = Math.Abs(maxAxis.GetDistanceFrmPt(_model.MinX, _model.MaxY));
            double dYMaxNeg = Math.Abs(maxAxis.GetDistanceFrmPt(_model.MaxX, _model.MinY));

            #region CALCULATE -- DISTANCE AND AREA DISTRIBUTION SLICING WITH A HORIZONTAL AXIS
            do
            {
                double tempAreaX1;
                double tempAreaX2;
                double tempDerY;

                if (double.IsNaN(dYNew) || double.IsNegativeInfinity(dYNew) || double.IsPositiveInfinity(dYNew))
                {
                    return false;
                }
                dY = dYNew;
                dAf = CalculateArea(maxAxis, baxis, dY, _model.MinX, _model.MaxY);
                dRootFX = dAf - A / 2.0;

                double dAppRootFX = Math.Abs(dRootFX);

                if (dAppRootFX < 0.000000001 || iCount > 50) break;

                tempAreaX1 = CalculateArea(maxAxis, baxis, dY + xDelta, _model.MinX, _model.MaxY);
                tempAreaX2 = CalculateArea(maxAxis, baxis, dY - xDelta, _model.MinX, _model.MaxY);
                tempDerY = (tempAreaX1 - tempAreaX2) / (2 * xDelta);

                if (Math.Abs(tempDerY) == 0)
                {
                    dYNew = dY / 2.0;
                    dY = dYNew;
                }
                else
                {
                    // Same damped Newton step as the vertical search, with limits taken from the
                    // horizontal axis.
                    derdYf = dRootFX / tempDerY;

                    if (Math.Abs(dY - derdYf) > dYMaxNeg - xDelta)
                        derdYf = derdYf / 10;
                    else if (Math.Abs(dY - derdYf) > dXMaxPos + xDelta)
                        derdYf = derdYf / 10;

                    dYNew = dY - derdYf;

                    dY = dYNew;
                }

                iCount = iCount + 1;
            }
            while (1 == 1);
            #endregion

            // Both coordinates are kept in fields, where CalculatePlasticMomentsXY and the u-v
            // mapping in RunFEA read them, and are also stored as length properties.
            XP = dX;
            YP = dY;

            AddCalculatedProperty("Length", "XP", XP);
            AddCalculatedProperty("Length", "YP", YP);

            return true;
        }

        /// <summary>
        /// Calculates the plastic moments
        /// </summary>
        /// <param name="XP"></param>
        /// <param name="YP"></param>
        public void CalculatePlasticMomentsXY(double XP, double YP)
        {
            // The XP and YP parameters hide the fields of the same names; RunFEA passes the field
            // values it has just found.
            if (A == 0)
                A = CalculateModelAreaAccoringToHighResPoints();

            double Cy1 = 0.0, Cy2 = 0.0, CX1 = 0.0, CX2 = 0.0, yLGreater, xLLesser, yLLesser, xLGreater, dYDelta, dXDelta;
            Line2D xAxis = new Line2D(0.0, 0.0, 1, 0);

            // CalculateCentroids accumulates into these, so each group is zeroed before every
            // call.
            Cy1 = 0.0;
            Cy2 = 0.0;
            CX1 = 0.0;
            CX2 = 0.0;

            Line2D yaxis = new Line2D(0.0, 0.0, 0, 1);

            // Splits the section along the horizontal line at YP, found by shifting xAxis along
            // yaxis, and returns each half's centroid.
            CalculateCentroids(xAxis, yaxis, YP, ref CX1, ref Cy1, ref CX2, ref Cy2);

            Line2D lnLlessThanPlYL;
            lnLlessThanPlYL = xAxis.CreateParallelLine(XP, YP);
            // Distances of the two half centroids from the plastic axis. Once YP has converged,
            // each half holds A/2, so ZX = (A/2)(d1 + d2). Example: a rectangle 2 wide and 4 high,
            // centred on the origin, has A = 8 and half centroids at y = ±1, so ZX = 4 * 2 = 8,
            // matching b*h*h/4.
            yLGreater = lnLlessThanPlYL.GetDistanceFrmPt(CX1, Cy1);
            yLLesser = lnLlessThanPlYL.GetDistanceFrmPt(CX2, Cy2);
            dYDelta = Math.Abs(yLGreater) + Math.Abs(yLLesser);

            ZX = dYDelta * (A / 2.0);

            Cy1 = 0.0;
            Cy2 = 0.0;
            CX1 = 0.0;
            CX2 = 0.0;

            // Same construction across the vertical line at XP. For the 2-by-4 rectangle, the half
            // centroids sit at x = ±0.5, giving ZY = 4 * 1 = 4.
            CalculateCentroids(yaxis, xAxis, XP, ref CX1, ref Cy1, ref CX2, ref Cy2);

            Line2D lnGgreaterThanPlXL;
            lnGgreaterThanPlXL = yaxis.CreateParallelLine(XP, YP);
            xLLesser = lnGgreaterThanPlXL.GetDistanceFrmPt(CX1, Cy1);
            xLGreater = lnGgreaterThanPlXL.GetDistanceFrmPt(CX2, Cy2);
            dXDelta = Math.Abs(xLGreater) + Math.Abs(xLLesser);

            ZY = dXDelta * (A / 2.0);

            AddCalculatedProperty("SectionModulus", "ZX", ZX);
            AddCalculatedProperty("SectionModulus", "ZY", ZY);
        }

        /// <summary>
        /// Calculates plastic neutral axis, plastic uv coordinates and several related properties
        /// </summary>
        /// <returns></returns>
        public bool CalculatePlasticNutralAxisAndRelatedProperties(double sinAlpha, double cosAlpha)
        {
            // Same fallback for A as in the x-y search.
            if (A == 0)
                A = CalculateModelAreaAccoringToHighResPoints();

            double dXnew = 0.0, dX = 0.0, dAr = 0.0;

            int iCount = 0;

            // lnOrgU points along the principal u direction (cosAlpha, sinAlpha), and baTemp along
            // v, which is u rotated 90 degrees counterclockwise. Both pass through the origin.
            Line2D lnOrgU = new Line2D(0.0, 0.0, cosAlpha, sinAlpha);

            Line2D baTemp = new Line2D(0.0, 0.0, -sinAlpha, cosAlpha);
            // Distances from the v line to the max and min corners; they limit the u search steps.
            double dYMaxPos = Math.Abs(baTemp.GetDistanceFrmPt(_model.MaxX, _model.MaxY));
            double dYMinPos = Math.Abs(baTemp.GetDistanceFrmPt(_model.MinX, _model.MinY));

            double minAbsCoord = Math.Min(Math.Min(Math.Abs(_model.MaxX), Math.Abs(_model.MinX)),
                        Math.Min(Math.Abs(_model.MaxY), Math.Abs(_model.MinY)));

            if (minAbsCoord == 0)
                minAbsCoord = Math.Min(_model.MaxX - _model.MinX, _model.MaxY - _model.MinY);
            double xDelta = minAbsCoord * 0.0001;

            #region CALCULATE -- DISTANCE AND AREA DISTRIBUTION SLICING WITH A VERTICAL AXIS
            iCount = 0;
            do
            {
                double dBfI, dXDiv, tempDerTP1, tempDerTP2;

                // NaN or infinity aborts with false before any of UP, VP, XP, YP or the moduli are
                // written.
                if (double.IsNaN(dX) || double.IsNegativeInfinity(dX) || double.IsPositiveInfinity(dX))
                {
                    return false;
                }
                // Area on the (MaxX, MaxY) side of a line parallel to v, at distance dX along u.
                // Its balance with A/2 gives the plastic axis position in u.
                dAr = CalculateArea(baTemp, lnOrgU, dX, _model.MaxX, _model.MaxY);
                dBfI = dAr - A / 2.0;

                double dAppRoot = Math.Abs(dBfI);

                if (dAppRoot < 0.000000001 || iCount > 50) break;

                tempDerTP1 = CalculateArea(baTemp, lnOrgU, dX + xDelta, _model.MaxX, _model.MaxY);
                tempDerTP2 = CalculateArea(baTemp, lnOrgU, dX - xDelta, _model.MaxX, _model.MaxY);

                // There is no zero-slope branch here. A flat area makes the step infinite, and the
                // check at the top of the next pass turns that into a false return.
                tempDerTP1 = (tempDerTP1 - tempDerTP2) / (2 * xDelta);

                dXDiv = dBfI / tempDerTP1;

                // Damping here compares against the corner distances without the xDelta margin
                // used in the x-y search.
                if (Math.Abs(dX - dXDiv) > dYMinPos)
                    dXDiv = dXDiv / 10;
                else if (Math.Abs(dX - dXDiv) > dYMaxPos)
                    dXDiv = dXDiv / 10;

                dXnew = dX - dXDiv;

                dX = dXnew;

                iCount++;

            }
            while (1 == 1);
            #endregion

            double dY = 0.0, dYNew = 0.0;

            iCount = 0;

            // Distances from the v line to (MinX, MaxY) and (MaxX, MinY); they limit the v search
            // steps.
            double dXMaxPos = Math.Abs(baTemp.GetDistanceFrmPt(_model.MinX, _model.MaxY));
            double dYMaxNeg = Math.Abs(baTemp.GetDistanceFrmPt(_model.MaxX, _model.MinY));

            double dAf, derdXf, dRootFX;

            #region CALCULATE -- DISTANCE AND AREA DISTRIBUTION SLICING WITH A HORIZONTAL AXIS
            do
            {
                double tempDer2, tempDerF;

                // dY is checked before being refreshed from dYNew, which it already equals after
                // each step, so a bad step is caught on the following pass.
                if (double.IsNaN(dY) || double.IsNegativeInfinity(dY) || double.IsPositiveInfinity(dY))
                {
                    return false;
                }
                dY = dYNew;
                // Area on the (MinX, MaxY) side of a line parallel to u, at distance dY along v.
                dAf = CalculateArea(lnOrgU, baTemp, dY, _model.MinX, _model.MaxY);

                dRootFX = dAf - A / 2.0;

                double dAppRootFX = Math.Abs(dRootFX);

                if (dAppRootFX < 0.000000001 || iCount > 50) break;

                //Calculate dFx/dx
                tempDerF = CalculateArea(lnOrgU, baTemp, dY + xDelta, _model.MinX, _model.MaxY);
                tempDer2 = CalculateArea(lnOrgU, baTemp, dY - xDelta, _model.MinX, _model.MaxY);

                tempDerF = (tempDerF - tempDer2) / (2 * xDelta);

                derdXf = dRootFX / tempDerF;

                if (Math.Abs(dY - derdXf) > dYMaxNeg)
                    derdXf = derdXf / 10;
                else if (Math.Abs(dY - derdXf) > dXMaxPos)
                    derdXf = derdXf / 10;

                dYNew = dY - derdXf;

                dY = dYNew;

                iCount++;

            }
            while (1 == 1);
            #endregion

            // UP and VP are the u and v coordinates; XP and YP rotate them back to x-y as x = u
            // cos - v sin and y = u sin + v cos. For example, alpha 90 degrees with u = 3 and v =
            // 1 gives XP = -1 and YP = 3. The stored XP and YP properties keep the earlier values.
            UP = dX;
            VP = dY;
            XP = dX * cosAlpha - dY * sinAlpha;
            YP = dX * sinAlpha + dY * cosAlpha;

            double Cy1 = 0.0;
            double Cy2 = 0.0;
            double CX1 = 0.0;
            double CX2 = 0.0;

            // ZU comes from the halves on either side of the line parallel to u at dY. Centroid
            // distances are measured from the parallel through (XP, YP), as in
            // CalculatePlasticMomentsXY.
            CalculateCentroids(lnOrgU, baTemp, dY, ref CX1, ref Cy1, ref CX2, ref Cy2);

            Line2D lnLlessThanPlYL;
            lnLlessThanPlYL = lnOrgU.CreateParallelLine(XP, YP);
            double yLGreater = lnLlessThanPlYL.GetDistanceFrmPt(CX1, Cy1);
            double yLLesser = lnLlessThanPlYL.GetDistanceFrmPt(CX2, Cy2);
            double dYDelta = Math.Abs(yLGreater) + Math.Abs(yLLesser);

            ZU = dYDelta * (A / 2.0);

            Cy1 = 0.0;
            Cy2 = 0.0;
            CX1 = 0.0;
            CX2 = 0.0;

            // ZV comes from the split along the line parallel to v at dX.
            CalculateCentroids(baTemp, lnOrgU, dX, ref CX1, ref Cy1, ref CX2, ref Cy2);

            Line2D lnGgreaterThanPlXL;
            lnGgreaterThanPlXL = baTemp.CreateParallelLine(XP, YP);
            double xLLesser = lnGgreaterThanPlXL.GetDistanceFrmPt(CX1, Cy1);
            double xLGreater = lnGgreaterThanPlXL.GetDistanceFrmPt(CX2, Cy2);
            double dXDelta = Math.Abs(xLGreater) + Math.Abs(xLLesser);

            ZV = dXDelta * (A / 2.0);

            AddCalculatedProperty("Length", "UP", XP);
            AddCalculatedProperty("Length", "VP", YP);
            AddCalculatedProperty("SectionModulus", "ZU", ZU);
            AddCalculatedProperty("SectionModulus", "ZV", ZV);

            return true;
        }

        #region RunPartialFEAAnalysis(...)

        public bool RunPartialFEAAnalysis()
        {
            // Computes area and origin-based second moments with the same edge sums as RunFEA, and
            // hands them with the boundaries to a fresh SectionPropertyCalculator. It stores J and
            // C, plus the warping-related values for a single boundary, then rebuilds the model
            // mesh. A, IX, IY and IXY are left unset, and Calculate is called without SolverType.
            SectionPropertyCalculator secPropertyCalculator = new SectionPropertyCalculator();

            #region CALCULATE SECTION PROPERTIES only A, Ixx, Iyy, Ixy

            double xy1Ixx = 0.0;
            double xy1Iyy = 0.0;
            double xy1Ixy = 0.0;
            double xy1Area = 0.0;

            double x1, y1, x2, y2;

            foreach (SpcSectionBoundary sb in _model.HighResBoundaries)
            {
                SpcPointList outerPts = sb.OuterBoundary.Points;

                for (int i = 0; i < outerPts.Count(); i++)
                {
                    SpcPoint current = null;
                    SpcPoint next = null;

                    if (i == outerPts.Count() - 1)
                    {
                        current = outerPts[i];
                        next = outerPts[0];
                    }
                    else
                    {
                        current = outerPts[i];
                        next = outerPts[i + 1];
                    }

                    x1 = current.X;
                    y1 = current.Y;

                    x2 = next.X;
                    y2 = next.Y;

                    // Green's theorem edge terms with c = x1*y2 - x2*y1. Ixx sums c*(y1² + y1*y2 +
                    // y2²) / 12, and Iyy is the x counterpart. Ixy sums c*(2*x1*y1 + x1*y2 + x2*y1
                    // + 2*x2*y2) / 24, and the area is the sum of c / 2. All are about the
                    // coordinate origin.
                    xy1Ixx += (x1 * y2 - x2 * y1) * ((y1 * y1) + (y1 * y2) + (y2 * y2));
                    xy1Iyy += (x1 * y2 - x2 * y1) * ((x1 * x1) + (x1 * x2) + (x2 * x2));
                    xy1Ixy += (x1 * y2 - x2 * y1) * ((2 * x1 * y1) + (x1 * y2) + (x2 * y1) + (2 * x2 * y2));
                    xy1Area += (x1 * y2 - x2 * y1);
                }

                if (sb.OpeningCount > 0)
                {
                    foreach (SpcClosedRegion innerRegion in sb.InnerBoundaries)
                    {
                        outerPts = innerRegion.Points;

                        for (int i = 0; i < outerPts.Count(); i++)
                        {
                            SpcPoint current = null;
                            SpcPoint next = null;

                            if (i == outerPts.Count() - 1)
                            {
                                current = outerPts[i];
                                next = outerPts[0];
                            }
                            else
                            {
                                current = outerPts[i];
                                next = outerPts[i + 1];
                            }

                            x1 = current.X;
                            y1 = current.Y;

                            x2 = next.X;
                            y2 = next.Y;

                            xy1Ixx += (x1 * y2 - x2 * y1) * ((y1 * y1) + (y1 * y2) + (y2 * y2));
                            xy1Iyy += (x1 * y2 - x2 * y1) * ((x1 * x1) + (x1 * x2) + (x2 * x2));
                            xy1Ixy += (x1 * y2 - x2 * y1) * ((2 * x1 * y1) + (x1 * y2) + (x2 * y1) + (2 * x2 * y2));
                            xy1Area += (x1 * y2 - x2 * y1);
                        }
                    }
                }
            }

            // For a 2-by-4 rectangle centred on the origin and wound counterclockwise, this gives
            // Area 8, Ixx 10.667, Iyy 2.667 and Ixy 0.
            xy1Ixx = xy1Ixx / 12;
            xy1Iyy = xy1Iyy / 12;
            xy1Ixy = xy1Ixy / 24;
            xy1Area = xy1Area / 2;

            #endregion

            #region INITIALISE FEA

            double iXCoord;
            double iYCoord;
            double clForMaxDist = 0.0;

            int iPartNo;
            int iShapeNo;

            foreach (SpcSectionBoundary sb in _model.HighResBoundaries)
            {
                // Each boundary becomes one calculator part, with its openings added as numbered
                // openings of that part.
                iPartNo = secPropertyCalculator.AddPart();

                // ADD OUTER BOUNDARY
                SpcPointList outerPts = sb.OuterBoundary.Points;
                for (int nOtP = 0; nOtP < outerPts.Count(); nOtP++)
                {
                    iXCoord = outerPts[nOtP].X;
                    iYCoord = outerPts[nOtP].Y;
                    secPropertyCalculator.Parts[iPartNo].AddBoundaryPoint(iXCoord, iYCoord, 0.0);

                    // clForMaxDist tracks the largest distance of an outer point from the origin;
                    // it divides J to give C.
                    double dTempDist = Math.Sqrt(outerPts[nOtP].X * outerPts[nOtP].X + outerPts[nOtP].Y * outerPts[nOtP].Y);
                    clForMaxDist = Math.Max(clForMaxDist, dTempDist);
                }

                if (sb.OpeningCount > 0)
                {
                    foreach (SpcClosedRegion innerRegion in sb.InnerBoundaries)
                    {
                        iShapeNo = secPropertyCalculator.Parts[iPartNo].AddOpening();
                        
                        outerPts = innerRegion.Points;

                        for (int nOtP = 0; nOtP < outerPts.Count(); nOtP++)
                        {
                            iXCoord = outerPts[nOtP].X;
                            iYCoord = outerPts[nOtP].Y;
                            secPropertyCalculator.Parts[iPartNo].AddOpeningPoint(iShapeNo, iXCoord, iYCoord, 0.0);
                        }
                    }
                }
            }

            // INITIALISE SectionPropertyCalculator
            secPropertyCalculator.Area = xy1Area;
            secPropertyCalculator.Ixx = xy1Ixx;
            secPropertyCalculator.Iyy = xy1Iyy;
            secPropertyCalculator.Ixy = xy1Ixy;

            #endregion

            #region FEA calculation

            {
                double dThick;

                // An ElementSize of -1 means unset. It becomes one twentieth of the smaller
                // bounding-box side, e.g. 5 for a 100-by-200 box, and the field keeps that value
                // for later runs.
                if (-1 == ElementSize)
                {
                    dThick = Math.Min(Math.Sqrt((_model.MaxX - _model.MinX) * (_model.MaxX - _model.MinX)), Math.Sqrt((_model.MaxY - _model.MinY) * (_model.MaxY - _model.MinY)));
                    ElementSize = dThick / 20;
                }

                secPropertyCalculator.Calculate(ElementSize, Mu);

                AddCalculatedProperty("MomentOfInertia", "J", secPropertyCalculator.J);
                AddCalculatedProperty("SectionModulus", "C", secPropertyCalculator.J / clForMaxDist);

                // Warping, shear-centre and shear-area results are stored here only when there is
                // a single boundary.
                if (_model.HighResBoundaries.Count == 1)
                {
                    // SET PROPERTIES
                    AddCalculatedProperty("WarpingConstant", "CW", secPropertyCalculator.Cw);
                    AddCalculatedProperty("Length", "XB", secPropertyCalculator.xs);
                    AddCalculatedProperty("Length", "YB", secPropertyCalculator.ys);
                    AddCalculatedProperty("Length", "TXB", secPropertyCalculator.Trefftzxs);
                    AddCalculatedProperty("Length", "TYB", secPropertyCalculator.Trefftzys);
                    AddCalculatedProperty("WarpingConstant", "SectMI", secPropertyCalculator.sectorialMI);
                    AddCalculatedProperty("2ndMomentOfArea", "SectA", secPropertyCalculator.sectorialArea);
                    AddCalculatedProperty("3rdMomentOfArea", "SectMoAX", secPropertyCalculator.sectorialProductAreaX);
                    AddCalculatedProperty("3rdMomentOfArea", "SectMoAY", secPropertyCalculator.sectorialProductAreaY);
                    AddCalculatedProperty("UnitLess", "ALPHASX", secPropertyCalculator.alphaxx);
                    AddCalculatedProperty("UnitLess", "ALPHASY", secPropertyCalculator.alphayy);
                    AddCalculatedProperty("Area", "AX", secPropertyCalculator.Axx);
                    AddCalculatedProperty("Area", "AY", secPropertyCalculator.Ayy);
                }
            }

            #endregion

            // Nodes of all parts are appended into one list, and each part's element indices are
            // shifted by point_number_prev, the node count of earlier parts. For example, if part
            // 0 has 10 nodes, part 1's local node 0 becomes 10.
            int point_number_prev = 0;
            int point_number = 1;
            int element_number = 1;

            // Clearing first makes the model mesh reflect only this run.
            _model.MeshNodes.Clear();
            _model.MeshElements.Clear();

            int pnCount;
            int iPtCount;
            int iEleCount;
            for (pnCount = 0; pnCount < secPropertyCalculator.Parts.Count; pnCount++)
            {
                // Add Points from partial result
                for (iPtCount = 0; iPtCount < secPropertyCalculator.Parts[pnCount].PointsCount; iPtCount++)
                {
                    _model.MeshNodes.Add(new Point2D(secPropertyCalculator.Parts[pnCount].Points[iPtCount].X, secPropertyCalculator.Parts[pnCount].Points[iPtCount].Y));
                    point_number++;
                }

                // Add Elements from the partial result
                for (iEleCount = 0; iEleCount < secPropertyCalculator.Parts[pnCount].ElementCount; iEleCount++)
                {
                    _model.MeshElements.Add(new SpcElement2D(secPropertyCalculator.Parts[pnCount].Elements[iEleCount].A + point_number_prev,
                                                                secPropertyCalculator.Parts[pnCount].Elements[iEleCount].B + point_number_prev,
                                                                secPropertyCalculator.Parts[pnCount].Elements[iEleCount].C + point_number_prev,
                                                                secPropertyCalculator.Parts[pnCount].Elements[iEleCount].D + point_number_prev));
                    element_number++;
                }

                point_number_prev = point_number - 1;
            }

            return true;
        }

        #endregion

        #endregion
        #region Aditional Methods

        /// <summary>
        /// Wraps a value with a unit ID built from the named kind of quantity and the model length
        /// unit. If the kind is missing, TryGetValue leaves koq null and the CreateUnitID call
        /// throws NullReferenceException. A duplicate property name makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        private void AddCalculatedProperty(string strKoq, string strPropName, double value)
        {
            SpcKindOfQuantity koq = null;
            _unitSystem.KindOfQuantities.TryGetValue(strKoq, out koq);

            string strUnitID = koq.CreateUnitID(_model.LengthUnit, null, null, null, "deg");

            SpcExtnProperty property = new SpcExtnProperty();
            property.Data = value;
            property.Unit = strUnitID;

            _calculatedProperties.Add(strPropName, property);
        }
        #endregion

        #region Calculation of section properties using FEA

        #region RunFEA
        private bool RunFEA()
        {
            // LogPath is replaced by the SPCLOGPATH environment variable on every run, and becomes
            // null when that variable is not set.
            LogPath = System.Environment.GetEnvironmentVariable("SPCLOGPATH");

            bool isCompleted = false;

            // One calculator instance serves the whole run; its parts are added only after the
            // plastic properties are done.
            SectionPropertyCalculator secPropertyCalculator = new SectionPropertyCalculator();


            Init();

            #region CALCULATE SECTION PROPERTIES only A, Ixx, Iyy, Ixy

            // Same edge sums as RunPartialFEAAnalysis. The results become the A, IX, IY and IXY
            // fields that everything below reads, so they must be set before the plastic searches.
            double xy1Ixx = 0.0;
            double xy1Iyy = 0.0;
            double xy1Ixy = 0.0;
            double xy1Area = 0.0;

            foreach (SpcSectionBoundary sb in _model.HighResBoundaries)
            {
                SpcPointList outerPts = sb.OuterBoundary.Points;

                for (int i = 0; i < outerPts.Count(); i++)
                {
                    SpcPoint current = null;
                    SpcPoint next = null;

                    if (i == outerPts.Count() - 1)
                    {
                        current = outerPts[i];
                        next = outerPts[0];
                    }
                    else
                    {
                        current = outerPts[i];
                        next = outerPts[i + 1];
                    }

                    double x1 = current.X;
                    double y1 = current.Y;

                    double x2 = next.X;
                    double y2 = next.Y;

                    xy1Ixx += (x1 * y2 - x2 * y1) * ((y1 * y1) + (y1 * y2) + (y2 * y2));
                    xy1Iyy += (x1 * y2 - x2 * y1) * ((x1 * x1) + (x1 * x2) + (x2 * x2));
                    xy1Ixy += (x1 * y2 - x2 * y1) * ((2 * x1 * y1) + (x1 * y2) + (x2 * y1) + (2 * x2 * y2));
                    xy1Area += (x1 * y2 - x2 * y1);
                }

                if (sb.OpeningCount > 0)
                {
                    foreach (SpcClosedRegion innerRegion in sb.InnerBoundaries)
                    {
                        outerPts = innerRegion.Points;

                        for (int i = 0; i < outerPts.Count(); i++)
                        {
                            SpcPoint current = null;
                            SpcPoint next = null;

                            if (i == outerPts.Count() - 1)
                            {
                                current = outerPts[i];
                                next = outerPts[0];
                            }
                            else
                            {
                                current = outerPts[i];
                                next = outerPts[i + 1];
                            }

                            double x1 = current.X;
                            double y1 = current.Y;

                            double x2 = next.X;
                            double y2 = next.Y;

                            xy1Ixx += (x1 * y2 - x2 * y1) * ((y1 * y1) + (y1 * y2) + (y2 * y2));
                            xy1Iyy += (x1 * y2 - x2 * y1) * ((x1 * x1) + (x1 * x2) + (x2 * x2));
                            xy1Ixy += (x1 * y2 - x2 * y1) * ((2 * x1 * y1) + (x1 * y2) + (x2 * y1) + (2 * x2 * y2));
                            xy1Area += (x1 * y2 - x2 * y1);
                        }
                    }
                }
            }

            xy1Ixx = xy1Ixx / 12;
            xy1Iyy = xy1Iyy / 12;
            xy1Ixy = xy1Ixy / 24;
            xy1Area = xy1Area / 2;

            // IX, IY and IXY are about the coordinate origin. The region below treats them as
            // centroidal, which holds only when the boundary points are given relative to the
            // centroid.
            A = xy1Area;
            IX = xy1Ixx;
            IY = xy1Iyy;
            IXY = xy1Ixy;

            #endregion

            #region SECTION PROPERTIES ABOUT CENTROIDAL AXIS

            // Principal moments are (IX + IY)/2 plus or minus sqrt((IY - IX)² + 4*IXY²)/2.
            // Example: IX 10, IY 4 and IXY 4 give a root of 10, so IU is 12 and IV is 2. IPC = IU
            // + IV always equals IX + IY.
            IU = (IX + IY + Math.Sqrt((IY - IX) * (IY - IX) + 4 * IXY * IXY)) / 2;
            IV = (IX + IY - Math.Sqrt((IY - IX) * (IY - IX) + 4 * IXY * IXY)) / 2;

            IPC = IU + IV;

            // Radii of gyration are sqrt(I / A); a zero A makes them infinite or NaN.
            RX = Math.Sqrt(IX / A);
            RY = Math.Sqrt(IY / A);
            RT = Math.Sqrt(IPC / A);

            RU = Math.Sqrt(IU / A);
            RV = Math.Sqrt(IV / A);

            #endregion

            #region CALCULATE ORIENTATION OF THE PRINCIPAL AXIS

            double dAngleRad;
            double dAngleDeg;
            double dSinAlpha;
            double dCosAlpha;

            // The tolerance for the special angle cases scales with the section, e.g. 1e-6 for a
            // 100-by-200 box.
            double tempEdge = Math.Min(_model.MaxX - _model.MinX, _model.MaxY - _model.MinY) / 100000000;

            double tempSQrt = Math.Sqrt((IY - IX) * (IY - IX) + 4 * IXY * IXY);

            // u runs along x when the larger moment equals IX and there is no product term; it
            // runs along y when the larger moment equals IY.
            if (Math.Abs(IU - IX) <= tempEdge && Math.Abs(IXY) <= tempEdge)
            {
                dSinAlpha = 0;
                dCosAlpha = 1;
                dAngleRad = 0;
                dAngleDeg = 0;
            }
            else if (Math.Abs(IU - IY) <= tempEdge && Math.Abs(IXY) <= tempEdge)
            {
                dSinAlpha = 1;
                dCosAlpha = 0;
                dAngleRad = Math.PI / 2;
                dAngleDeg = 90;
            }
            else if (Math.Abs(IX - IY) <= tempEdge)
            {
                // Equal moments with a nonzero product term put the principal axes at 45 degrees;
                // the sign of IXY chooses 45 or 135.
                if (IXY < 0.0)
                {
                    dSinAlpha = 1.0 / Math.Sqrt(2.0);
                    dCosAlpha = 1.0 / Math.Sqrt(2.0);
                    dAngleRad = Math.PI / 4;
                    dAngleDeg = 45;
                }
                else
                {
                    dSinAlpha = 1.0 / Math.Sqrt(2.0);
                    dCosAlpha = -1.0 / Math.Sqrt(2.0);
                    dAngleRad = 3 * Math.PI / 4;
                    dAngleDeg = 135;
                }
            }
            else
            {
                // The signs of these two values pick the quadrant of twice the angle, and halving
                // keeps alpha in [0, pi). Example: IX 10, IY 4 and IXY 4 give a negative sine
                // term, a nonnegative cosine term and tan -1.333. Alpha is then (2*pi +
                // atan(-1.333)) / 2, about 153.43 degrees.
                double dSinAlpha_OLD = -IXY / tempSQrt;
                double dCosAlpha_OLD = (IX - IY) / (2 * tempSQrt);
                double TANTheta = -2 * IXY / (IX - IY);

                if (dSinAlpha_OLD >= 0.0 && dCosAlpha_OLD >= 0.0)
                    dAngleRad = Math.Atan(TANTheta) / 2.0;
                else if (dSinAlpha_OLD >= 0.0 && dCosAlpha_OLD < 0.0)
                    dAngleRad = (Math.PI + Math.Atan(TANTheta)) / 2.0;
                else if (dSinAlpha_OLD < 0.0 && dCosAlpha_OLD < 0.0)
                    dAngleRad = (Math.PI + Math.Atan(TANTheta)) / 2.0;
                else
                    dAngleRad = (2.0 * Math.PI + Math.Atan(TANTheta)) / 2.0;

                dAngleDeg = dAngleRad * 180 / Math.PI;

                dSinAlpha = Math.Sin(dAngleRad);
                dCosAlpha = Math.Cos(dAngleRad);
            }

            #endregion

            #region CALCULATE -- PLASTIC NEUTRAL AXIS : x & y

            // The plastic x-y axis is found first. ZX, ZY and the u-v plastic values are computed
            // and stored only if that search succeeds; otherwise none of them appear.
            if (CalculateEqualAreaAxisXY())
            {
                CalculatePlasticMomentsXY(XP, YP);

                // Within 1e-10, alpha 0 maps u to x and v to y, and alpha 90 swaps them. Any other
                // angle runs the rotated search, whose return value is ignored here.
                if (Math.Abs(dSinAlpha) < 0.0000000001 && Math.Abs(dCosAlpha - 1) < 0.0000000001)
                {
                    UP = XP;
                    VP = YP;

                    ZU = ZX;
                    ZV = ZY;

                    AddCalculatedProperty("Length", "UP", UP);
                    AddCalculatedProperty("Length", "VP", VP);
                    AddCalculatedProperty("SectionModulus", "ZU", ZU);
                    AddCalculatedProperty("SectionModulus", "ZV", ZV);
                }
                else if (Math.Abs(dCosAlpha) < 0.0000000001 && Math.Abs(dSinAlpha - 1) < 0.0000000001)
                {
                    UP = YP;
                    VP = XP;

                    ZU = ZY;
                    ZV = ZX;

                    AddCalculatedProperty("Length", "UP", UP);
                    AddCalculatedProperty("Length", "VP", VP);
                    AddCalculatedProperty("SectionModulus", "ZU", ZU);
                    AddCalculatedProperty("SectionModulus", "ZV", ZV);
                }
                else
                    CalculatePlasticNutralAxisAndRelatedProperties(dSinAlpha, dCosAlpha);
            }

            #endregion

            // X, Y and both perimeters are read from the model rather than computed in this class.
            AddCalculatedProperty("Area", "A", A);
            AddCalculatedProperty("Length", "PEXT", _model.Perimeter);
            AddCalculatedProperty("Length", "PINT", _model.InternalPerimeter);

            AddCalculatedProperty("Length", "X", _model.Centroid.X);
            AddCalculatedProperty("Length", "Y", _model.Centroid.Y);
            AddCalculatedProperty("MomentOfInertia", "IX", IX);
            AddCalculatedProperty("MomentOfInertia", "IY", IY);
            AddCalculatedProperty("MomentOfInertia", "IXY", IXY);
            AddCalculatedProperty("MomentOfInertia", "IPC", IPC);
            AddCalculatedProperty("Length", "RX", RX);
            AddCalculatedProperty("Length", "RY", RY);
            AddCalculatedProperty("Length", "RT", RT);

            AddCalculatedProperty("MomentOfInertia", "IU", IU);
            AddCalculatedProperty("MomentOfInertia", "IV", IV);
            AddCalculatedProperty("Length", "RU", RU);
            AddCalculatedProperty("Length", "RV", RV);

            AddCalculatedProperty("Angle", "ALPHA", dAngleDeg);
            // Math.Tan of pi/2 returns a huge finite number, so an angle of 90 degrees is stored
            // as positive infinity instead.
            if (Math.Abs(dAngleDeg - 90) < 0.0000000001)
                AddCalculatedProperty("UnitLess", "TAN_ALPHA", double.PositiveInfinity);
            else
                AddCalculatedProperty("UnitLess", "TAN_ALPHA", Math.Tan(dAngleRad));

            {
                double DAMinX = _model.MinX;
                double DAMaxX = _model.MaxX;
                double DAMaxY = _model.MaxY;
                double DAMinY = _model.MinY;
                // Extreme-fibre distances for x and y are the absolute bounding-box coordinates,
                // that is, the distances from the origin to each box side.
                AXPLUS = Math.Abs(DAMaxX);
                AXMINUS = Math.Abs(DAMinX);
                AYPLUS = Math.Abs(DAMaxY);
                AYMINUS = Math.Abs(DAMinY);

                AddCalculatedProperty("Length", "AXPLUS", AXPLUS);
                AddCalculatedProperty("Length", "AXMINUS", AXMINUS);

                AddCalculatedProperty("Length", "AYPLUS", AYPLUS);
                AddCalculatedProperty("Length", "AYMINUS", AYMINUS);

                // Within 1e-10, alpha 0 reuses the x-y distances, a cosine of -1 swaps plus and
                // minus, and a sine of plus or minus 1 exchanges the roles of x and y.
                if (Math.Abs(dSinAlpha) < 0.0000000001 && Math.Abs(dCosAlpha - 1) < 0.0000000001)
                {
                    AUPLUS = Math.Abs(DAMaxX);
                    AUMINUS = Math.Abs(DAMinX);

                    AVPLUS = Math.Abs(DAMaxY);
                    AVMINUS = Math.Abs(DAMinY);
                }
                else if (Math.Abs(dSinAlpha) < 0.0000000001 && Math.Abs(dCosAlpha + 1) < 0.0000000001)
                {
                    AUPLUS = Math.Abs(DAMinX);
                    AUMINUS = Math.Abs(DAMaxX);

                    AVPLUS = Math.Abs(DAMinY);
                    AVMINUS = Math.Abs(DAMaxY);
                }
                else if (Math.Abs(dCosAlpha) < 0.0000000001 && Math.Abs(dSinAlpha - 1) < 0.0000000001)
                {
                    AUPLUS = Math.Abs(DAMaxY);
                    AUMINUS = Math.Abs(DAMinY);

                    AVPLUS = Math.Abs(DAMinX);
                    AVMINUS = Math.Abs(DAMaxX);
                }
                else if (Math.Abs(dCosAlpha) < 0.0000000001 && Math.Abs(dSinAlpha + 1) < 0.0000000001)
                {
                    AUPLUS = Math.Abs(DAMinY);
                    AUMINUS = Math.Abs(DAMaxY);

                    AVPLUS = Math.Abs(DAMaxX);
                    AVMINUS = Math.Abs(DAMinX);

                }
                else
                {
                    // Minimum trackers start at positive infinity and maximum trackers at negative
                    // infinity, so the first projected point sets each one.
                    double dUMax = double.PositiveInfinity;
                    double dUMin = double.PositiveInfinity;
                    double dVMax = double.NegativeInfinity;
                    double dVMin = double.NegativeInfinity;

                    double uValue = 0.0;
                    double vValue = 0.0;

                    #region LOOP THROUGH ALL POINTS TO FIND THE EXTREME U AND V COORDINATES

                    // Only outer boundary points are projected; opening points are not visited.
                    foreach (SpcSectionBoundary sb in _model.HighResBoundaries)
                    {
                        foreach (SpcPoint pt in sb.OuterBoundary.Points)
                        {
                            // Projections onto the principal axes are u = x cos + y sin and v = y
                            // cos - x sin. Example: alpha 45 degrees and point (1, 1) give u =
                            // 1.414 and v = 0.
                            uValue = pt.X * dCosAlpha + pt.Y * dSinAlpha;
                            vValue = pt.Y * dCosAlpha - pt.X * dSinAlpha;

                            if (uValue > dVMax)
                                dVMax = uValue; //dU_POSITIVE
                            if (uValue < dUMax)
                                dUMax = uValue;//dU_NEGATIVE

                            if (vValue > dVMin)
                                dVMin = vValue;//dV_POSITIVE
                            if (vValue < dUMin)
                                dUMin = vValue;//dV_NEGATIVE
                        }
                    }

                    AUPLUS = Math.Abs(dVMax); // DISTANCE = PositiveMaxU
                    AUMINUS = Math.Abs(dUMax);// DISTANCE = PositiveMinU

                    AVPLUS = Math.Abs(dVMin);//DISTANCE = PositiveMaxV
                    AVMINUS = Math.Abs(dUMin);//DISTANCE = PositiveMinV

                    #endregion
                }

                AddCalculatedProperty("Length", "AUPLUS", AUPLUS);
                AddCalculatedProperty("Length", "AUMINUS", AUMINUS);
                AddCalculatedProperty("Length", "AVPLUS", AVPLUS);
                AddCalculatedProperty("Length", "AVMINUS", AVMINUS);

                // Each elastic modulus divides a moment by the extreme distance measured across
                // its axis: u moduli use the v distances and x moduli the y ones. For the 2-by-4
                // rectangle, SXPLUS = 10.667 / 2 = 5.333. A zero distance gives infinity.
                SUPLUS = IU / AVPLUS;
                SUMINUS = IU / AVMINUS;

                SUMAX = Math.Max(SUPLUS, SUMINUS);
                SUMIN = Math.Min(SUPLUS, SUMINUS);

                SVPLUS = IV / AUPLUS;
                SVMINUS = IV / AUMINUS;

                SVMAX = Math.Max(SVPLUS, SVMINUS);
                SVMIN = Math.Min(SVPLUS, SVMINUS);

                SXPLUS = IX / AYPLUS;
                SXMINUS = IX / AYMINUS;

                SXMAX = Math.Max(SXPLUS, SXMINUS);
                SXMIN = Math.Min(SXPLUS, SXMINUS);

                SYPLUS = IY / AXPLUS;
                SYMINUS = IY / AXMINUS;

                SYMAX = Math.Max(SYPLUS, SYMINUS);
                SYMIN = Math.Min(SYPLUS, SYMINUS);

                AddCalculatedProperty("SectionModulus", "SUPLUS", SUPLUS);
                AddCalculatedProperty("SectionModulus", "SUMINUS", SUMINUS);
                AddCalculatedProperty("SectionModulus", "SUMAX", SUMAX);
                AddCalculatedProperty("SectionModulus", "SUMIN", SUMIN);

                AddCalculatedProperty("SectionModulus", "SVPLUS", SVPLUS);
                AddCalculatedProperty("SectionModulus", "SVMINUS", SVMINUS);
                AddCalculatedProperty("SectionModulus", "SVMAX", SVMAX);
                AddCalculatedProperty("SectionModulus", "SVMIN", SVMIN);

                AddCalculatedProperty("SectionModulus", "SXPLUS", SXPLUS);
                AddCalculatedProperty("SectionModulus", "SXMINUS", SXMINUS);
                AddCalculatedProperty("SectionModulus", "SXMAX", SXMAX);
                AddCalculatedProperty("SectionModulus", "SXMIN", SXMIN);

                AddCalculatedProperty("SectionModulus", "SYPLUS", SYPLUS);
                AddCalculatedProperty("SectionModulus", "SYMINUS", SYMINUS);
                AddCalculatedProperty("SectionModulus", "SYMAX", SYMAX);
                AddCalculatedProperty("SectionModulus", "SYMIN", SYMIN);

                // clForMaxDist restarts here and is rebuilt while the parts are added.
                double iXCoord;
                double iYCoord;
                double clForMaxDist = 0.0;

                #region OLD METHOD
                {
                    int iPartNo;
                    int iShapeNo;

                    // Each boundary becomes one calculator part with its openings, as in
                    // RunPartialFEAAnalysis.
                    foreach (SpcSectionBoundary sb in _model.HighResBoundaries)
                    {
                        iPartNo = secPropertyCalculator.AddPart();

                        // ADD OUTER BOUNDARY
                        SpcPointList outerPts = sb.OuterBoundary.Points;
                        for (int nOtP = 0; nOtP < outerPts.Count(); nOtP++)
                        {
                            iXCoord = outerPts[nOtP].X;
                            iYCoord = outerPts[nOtP].Y;
                            secPropertyCalculator.Parts[iPartNo].AddBoundaryPoint(iXCoord, iYCoord, 0.0);

                            double dTempDist = Math.Sqrt(outerPts[nOtP].X * outerPts[nOtP].X + outerPts[nOtP].Y * outerPts[nOtP].Y);
                            clForMaxDist = Math.Max(clForMaxDist, dTempDist);
                        }

                        if (sb.OpeningCount > 0)
                        {
                            foreach (SpcClosedRegion innerRegion in sb.InnerBoundaries)
                            {
                                iShapeNo = secPropertyCalculator.Parts[iPartNo].AddOpening();

                                outerPts = innerRegion.Points;

                                for (int nOtP = 0; nOtP < outerPts.Count(); nOtP++)
                                {
                                    iXCoord = outerPts[nOtP].X;
                                    iYCoord = outerPts[nOtP].Y;
                                    secPropertyCalculator.Parts[iPartNo].AddOpeningPoint(iShapeNo, iXCoord, iYCoord, 0.0);
                                }
                            }
                        }
                    }

                    // INITIALISE SectionPropertyCalculator
                    secPropertyCalculator.Area = A;
                    // The calculator receives the origin-based area and moments found above before
                    // Calculate runs.
                    secPropertyCalculator.Ixx = IX;
                    secPropertyCalculator.Iyy = IY;
                    secPropertyCalculator.Ixy = IXY;

                    #region CALCULATE SECTION PROPERTIES ABOUT PRINCIPAL AXIS USING FEA

                    {
                        double dThick;

                        // Same default element-size rule as RunPartialFEAAnalysis; the computed
                        // size persists in the field.
                        if (-1 == ElementSize)
                        {
                            dThick = Math.Min(Math.Sqrt((_model.MaxX - _model.MinX) * (_model.MaxX - _model.MinX)), Math.Sqrt((_model.MaxY - _model.MinY) * (_model.MaxY - _model.MinY)));
                            ElementSize = dThick / 20;
                        }

                        // This call also passes SolverType. Mu is the Poisson ratio field, 0.3
                        // unless the caller changes it.
                        secPropertyCalculator.Calculate(ElementSize, Mu, SolverType);

                        AddCalculatedProperty("MomentOfInertia", "J", secPropertyCalculator.J);
                        AddCalculatedProperty("SectionModulus", "C", secPropertyCalculator.J / clForMaxDist);

                        // Warping and shear-centre values are stored here for one or two
                        // boundaries.
                        if (_model.HighResBoundaries.Count == 1 || _model.HighResBoundaries.Count == 2)
                        {
                            AddCalculatedProperty("WarpingConstant", "CW", secPropertyCalculator.Cw);
                            AddCalculatedProperty("Length", "XB", secPropertyCalculator.xs);
                            AddCalculatedProperty("Length", "YB", secPropertyCalculator.ys);
                            AddCalculatedProperty("Length", "TXB", secPropertyCalculator.Trefftzxs);
                            AddCalculatedProperty("Length", "TYB", secPropertyCalculator.Trefftzys);
                            AddCalculatedProperty("WarpingConstant", "SectMI", secPropertyCalculator.sectorialMI);
                            AddCalculatedProperty("2ndMomentOfArea", "SectA", secPropertyCalculator.sectorialArea);
                            AddCalculatedProperty("3rdMomentOfArea", "SectMoAX", secPropertyCalculator.sectorialProductAreaX);
                            AddCalculatedProperty("3rdMomentOfArea", "SectMoAY", secPropertyCalculator.sectorialProductAreaY);
                            AddCalculatedProperty("Area", "AX", secPropertyCalculator.Axx);
                            AddCalculatedProperty("Area", "AY", secPropertyCalculator.Ayy);
                            AddCalculatedProperty("UnitLess", "ALPHASX", secPropertyCalculator.alphaxx);
                            AddCalculatedProperty("UnitLess", "ALPHASY", secPropertyCalculator.alphayy);
                            // IPS shifts the polar moment to the point (xs, ys) with the
                            // parallel-axis term A*(xs² + ys²), and RO = sqrt(IPS / A). Example:
                            // IPC 13.333, A 8 and xs = ys = 0 give IPS 13.333 and RO 1.291.
                            IPS = IPC + A * (secPropertyCalculator.xs * secPropertyCalculator.xs + secPropertyCalculator.ys * secPropertyCalculator.ys);
                            RO = Math.Sqrt(IPS / A);

                            AddCalculatedProperty("MomentOfInertia", "IPS", IPS);
                            AddCalculatedProperty("Length", "RO", RO);
                        }

                        // ST divides the polar moment by the largest distance of an outer point
                        // from the origin, which is also stored as RDMAX. For the 2-by-4 rectangle
                        // that distance is sqrt(5), about 2.236, so ST is about 5.963.
                        ST = IPC / clForMaxDist;

                        AddCalculatedProperty("Length", "RDMAX", clForMaxDist);
                        AddCalculatedProperty("SectionModulus", "ST", ST);
                    }

                    #endregion

                    // Mesh copy as in RunPartialFEAAnalysis: node lists are appended part by part,
                    // and element indices are offset by the node count of earlier parts.
                    int point_number_prev = 0;
                    int point_number = 1;
                    int element_number = 1;

                    _model.MeshNodes.Clear();
                    _model.MeshElements.Clear();

                    int pnCount;
                    int iPtCount;
                    int iEleCount;
                    for (pnCount = 0; pnCount < secPropertyCalculator.Parts.Count; pnCount++)
                    {
                        // Add Points from partial result
                        for (iPtCount = 0; iPtCount < secPropertyCalculator.Parts[pnCount].PointsCount; iPtCount++)
                        {
                            _model.MeshNodes.Add(new Point2D(secPropertyCalculator.Parts[pnCount].Points[iPtCount].X, secPropertyCalculator.Parts[pnCount].Points[iPtCount].Y));
                            point_number++;
                        }

                        // Add Elements from the partial result
                        for (iEleCount = 0; iEleCount < secPropertyCalculator.Parts[pnCount].ElementCount; iEleCount++)
                        {
                            _model.MeshElements.Add(new SpcElement2D(secPropertyCalculator.Parts[pnCount].Elements[iEleCount].A + point_number_prev,
                                                                        secPropertyCalculator.Parts[pnCount].Elements[iEleCount].B + point_number_prev,
                                                                        secPropertyCalculator.Parts[pnCount].Elements[iEleCount].C + point_number_prev,
                                                                        secPropertyCalculator.Parts[pnCount].Elements[iEleCount].D + point_number_prev));
                            element_number++;
                        }

                        point_number_prev = point_number - 1;
                    }

                    isCompleted = true;
                }

                // Every path that reaches this point without throwing returns true, even when a
                // plastic-axis search returned false.
                return isCompleted;

                #endregion
            }
        }
        #endregion

        #endregion
    }
}
