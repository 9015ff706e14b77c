using System;

namespace Bentley.GeometryNET.Common
{
// Hidden structure to carry a scan line
struct ScanLine
{
    /// <summary>
    /// Counts of crossings left and right of the reference point along the scan line, plus
    /// degeneracy counts.
    /// </summary>
    int mNumLeft;
    int mNumRight;
    int mNumVertexOnScanLine;
	int mNumEdgeHit;
    int mNumVertexThisLoop;
    int mNumVertexTotal;

    DPoint3d mFirstPoint;
    DPoint3d mOldPoint;


    double mOldAltitude;
    double mTolerance;
    int mErrors;

    double mSlope;
    DPoint3d mRefPoint;


    public ScanLine(DPoint3d refPoint)
    {
        mRefPoint = refPoint;
        mNumLeft = mNumRight = mNumVertexOnScanLine = mNumEdgeHit = mNumVertexThisLoop =  mNumVertexTotal = 0;
        mOldPoint = mFirstPoint = DPoint3d.Zero;
        mSlope = 0.0;
        mRefPoint = refPoint;
        mOldAltitude = 0.0;
        // Fixed absolute tolerance, separate from ToleranceManager.
        mTolerance = 1.0e-10;
        mErrors = 0;
    }

    public void NewLoop ()
    {
        // Called at the start of each loop so the per-loop vertex count restarts while the total
        // keeps earlier loops.
        mNumVertexTotal += mNumVertexThisLoop;
        mNumVertexThisLoop = 0;
    }

    public void BadType (IGeometry geometry)
    {
        mErrors++;
    }

    public int Errors { get { return mErrors; } }

    // Return true iff scanLine has a positive hit on a vertex.
    public bool HasEdgeHits { get { return mNumEdgeHit > 0; } }

    // Return true iff scanLine has a hit on a polyline or polygon vertex.  This is a degeneracy condition that should cause the caller to
    // abandon this scanline and try again at a new slope.
    public bool HasVertexHits { get { return mNumVertexOnScanLine > 0; } }

    public void ClearAtSlope(double slope)
    {
        mNumLeft = mNumRight = mNumVertexOnScanLine = mNumEdgeHit = mNumVertexThisLoop = mNumVertexTotal = 0;
        mOldPoint = DPoint3d.Zero;
        mSlope = slope;
        mOldAltitude = 0.0;
        mErrors = 0;
    }

    public void ClearAtNewSlope()
    {
    // This slope has been chosen to be distincatly different from 0,, 11.30, and 45deg slopes thay may occur in rectangular grids.
    double fakeRandom = -mSlope * System.Math.Sqrt(1.0872323) + System.Math.Sqrt(0.0138978971);
    this.ClearAtSlope(fakeRandom);
    }


    // Analyze scanline, reply with IN, OUT, ON, or BAD.
    public InOnOut Analyze()
    {
        if (mNumVertexOnScanLine > 0)
            return InOnOut.Unknown;

        // This loop is either a point or segment?
        if (mNumVertexThisLoop < 2)
            return InOnOut.Unknown;

        // Any hit on the reference point itself ranks above the parity result.
        if (mNumEdgeHit > 0)
            return InOnOut.On;

        // Successful scanline requires equal numbers of left and right crossings.
        // Take low order bit as parity indicator.
        int leftParity = mNumLeft & 1;
        int rightParity = mNumRight & 1;
        if (leftParity != rightParity)
            return InOnOut.Unknown;

        if (leftParity == 1)
            return InOnOut.In;

        return InOnOut.Out;
    }

    // Return signed altitude of xyz with respect to the line through refPoint with given slope
    public double Altitude(ref DPoint3d xyz)
    {
        // Zero on the scan line through the reference point; the sign tells which side xyz lies
        // on.
        return xyz.Y - mRefPoint.Y - (xyz.X - mRefPoint.X) * mSlope;
    }

    public bool RecordRefPointHit(ref DPoint3d xyz)
    {
    if (System.Math.Abs(xyz.X - mRefPoint.X) <= mTolerance
        && System.Math.Abs(xyz.Y - mRefPoint.Y) <= mTolerance)
        {
        mNumEdgeHit++;
        return true;
        }
    return false;
    }

    public void RecordXCrossing(double x)
    {
    if (x > mRefPoint.X + mTolerance)
        mNumRight++;
    else if (x < mRefPoint.X - mTolerance)
        mNumLeft++;
    else
        mNumEdgeHit++;
    }

    // Record vertex y and relation to vertical scanline through reference point.
    // return true iff vertex is on the line.
    public bool RecordVertexConditions(ref DPoint3d xyz)
    {
    if (System.Math.Abs(xyz.Y - mRefPoint.Y) <= mTolerance)
        {
        mNumVertexOnScanLine++;
        if (System.Math.Abs(xyz.X - mRefPoint.X) <= mTolerance)
            mNumEdgeHit++;
        return true;
        }
    return false;
    }

    public void TestDEllipse3d(ref DEllipse3d ellipse)
    {
    DPlane3d plane = new DPlane3d(this.mRefPoint.X, this.mRefPoint.Y, this.mRefPoint.Z, - this.mSlope, 1, 0);
    double[] fraction = new double[2];
    DPoint3d startPoint, endPoint;
    DPoint3d [] intersectionPoints = new DPoint3d[2];
    int numIntersection = 0;

    startPoint = ellipse.PointAtFraction(0);
    endPoint = ellipse.PointAtFraction(1);
    // The start point with no prior edge, then the end point without an edge to it, so only the
    // ellipse intersections below give crossings for the arc itself.
    TestPoint (startPoint, true);
    TestPoint(endPoint, false);
        if (DEllipse3d.Intersect (ellipse, plane, fraction, intersectionPoints, out numIntersection))
        {
        for (int i = 0; i < numIntersection; i++)
            {
            // Intersections outside the arc's own sweep are dropped.
            if (Geometry.FractionInBounds (fraction[i], ParameterExtensionCode.None))
                this.RecordXCrossing(intersectionPoints[i].X);
            }
        }

    }

    // Update scanline analysis with the point, identified by its (x,y) relative to the scanline reference point.
    public void TestPoint(DPoint3d xyz, bool considerEdgeFromPriorPoint)
    {
    // nb: do NOT change argument to "ref r3d xyz" -- we don't want to alter the original point.
    double altitude = Altitude(ref xyz);
    bool isHit = System.Math.Abs(altitude) <= mTolerance;
    if (isHit)
        {
        // A vertex on the scan line makes the slope unusable, so the caller retries at another
        // slope.
        mNumVertexOnScanLine++;
        if (System.Math.Abs(xyz.X - mRefPoint.X) <= mTolerance)
            mNumEdgeHit++;
        // Hits where xy coordinates are in reflex intervals count AS HITS BUT DO NOT RESULT IN CROSSINGS !!!
        if (mOldAltitude == 0.0
            && (mRefPoint.X - xyz.X) * (mRefPoint.X - mOldPoint.X) < 0.0)
            mNumEdgeHit++;
        }

    // The first point of a loop has no prior edge; it is kept so FinishLoop can close back to it.
    if (0 == mNumVertexThisLoop++)
        mFirstPoint = xyz;
    else if (isHit)
        altitude = 0.0;         // Reset the x-crossing flag if current (not prior)
    else if (considerEdgeFromPriorPoint
            && (altitude * mOldAltitude) < 0.0)
        {
        // Linear interpolation to where the edge meets the scan line, e.g. altitudes -1 then 3
        // give df 0.25.
        double df = -mOldAltitude / (altitude - mOldAltitude);
        double dx = mOldPoint.X + df * (xyz.X - mOldPoint.X);
        RecordXCrossing(dx);
        }
    mOldPoint = xyz;
    mOldAltitude = altitude;
    }

    // Close the loop from current point to first point
    public void FinishLoop()
    {
    // Skipped for an empty loop so no zero point is added.
    if (mNumVertexThisLoop > 0)
        TestPoint(mFirstPoint, true);
    }

    // Test all points of a linestring (open or closed)
    public void TestLineString(ILineString linestring)
    {
    foreach(DPoint3d xyz in linestring.Points())
        TestPoint(xyz, true);
    }


    // Test all points of a linestring (open or closed), as though a loop
    public void TestPolygon(IPolygon polygon)
    {
    this.NewLoop();
    foreach(DPoint3d xyz in polygon.PointsWithClosure())
        TestPoint(xyz, true);
    }

    public void TestLineSegment(ILineSegment lineSegment)
    {
    DPoint3d P0, P1;
        lineSegment.GetLineSegment(out P0, out P1);
        TestPoint(P0, true);
        TestPoint(P1, true);
    }

    public void TestCircularArc(ICircularArc circularArc)
    {
        DEllipse3d ellipse = Curve.AsDEllipse3d(circularArc);
        TestDEllipse3d(ref ellipse);
    }
    public void TestEllipticArc(IEllipticArc ellipticArc)
    {
        DEllipse3d ellipse = Curve.AsDEllipse3d(ellipticArc);
        TestDEllipse3d(ref ellipse);
    }

    public void TestCurveChainAsLoop(ICurveChain chain)
    {
    this.NewLoop();
    foreach(ICurve outerCurve in chain.Curves())
        {
        ILineSegment lineSegment;
        ILineString lineString;
        ICircularArc circularArc;
        IEllipticArc ellipticArc;
        if (null != (lineSegment = outerCurve as ILineSegment))
            this.TestLineSegment(lineSegment);
        else if (null != (lineString = outerCurve as ILineString))
            this.TestLineString(lineString);
        else if (null != (circularArc = outerCurve as ICircularArc))
            this.TestCircularArc(circularArc);
        else if (null != (ellipticArc = outerCurve as IEllipticArc))
            this.TestEllipticArc(ellipticArc);
        else
            this.BadType(outerCurve);
        }

    // Should be a final return to closure point ==> isFinal = false.
    this.FinishLoop();
    }

/// <summary>
/// * Test a point for inside or outside a surface.
/// </summary> 
    public InOnOut Classify(ISurface surface)
    {
        if (null == surface)
            return InOnOut.Unknown;
        IPolygon polygon = surface as IPolygon;
        ISurfacePatch patch = null;
    
    if (null != polygon)
    {
        this.ClearAtSlope(0.0);
        // Gives up after 20 slopes and returns Unknown if every attempt met a vertex or an
        // unsupported curve type.
        for (int i = 0; i < 20; i++)
	    	{
            this.TestPolygon(polygon);
            if (HasEdgeHits)
                return InOnOut.On;
            if (!HasVertexHits && this.Errors == 0)
                return Analyze();

            ClearAtNewSlope();
            this.ClearAtNewSlope();
            }
    }
    else if (null != (patch = surface as ISurfacePatch))
    {
        this.ClearAtSlope(0.0);
        for (int i = 0; i < 20; i++)
            {
            // The exterior and hole loops go into the same counts, so a point in a hole ends up
            // with even parity and reads as Out.
            this.TestCurveChainAsLoop(patch.GetExteriorLoop());
            foreach(ICurveChain holeLoop in patch.HoleLoops())
                {
                this.TestCurveChainAsLoop(holeLoop);
                }

            if (HasEdgeHits)
                return InOnOut.On;

            if (!HasVertexHits && this.Errors == 0)
                return Analyze();
            ClearAtNewSlope();
            }
    }
   
   

        return InOnOut.Unknown;
    }
    }
}
