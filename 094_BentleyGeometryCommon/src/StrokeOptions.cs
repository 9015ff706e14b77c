using System;

namespace Bentley.Geometry.Common
    {
/// <summary>
/// Control arguments for point generation in 
///     stroke goemetry operations,
/// Methods on this class produce numerical results.
/// </summary>
public class StrokeOptions : IStrokeOptions
    {
    // The fields hold the actual stroke options . . .
    private int mMinEdgesInSmoothInterval;
    private int mMaxEdgesInSmoothInterval;
    private double mMaxChordError;
    private Angle mMaxAngle;
    private double mMaxEdgeLength;
    /// <summary>
    /// Minimum number of edges to allow in a stroked curve.
    /// </summary>
    public int MinEdgesInSmoothInterval
        {
        get
            {
            return this.mMinEdgesInSmoothInterval;
            }
        set 
            {
            this.mMinEdgesInSmoothInterval = value;
            // Values below 1 are clamped to 1, so a stroked curve always has at least one edge.
            if (this.mMinEdgesInSmoothInterval < 1)
                this.mMinEdgesInSmoothInterval = 1;
            }
        }
    /// <summary>
    /// Maximum number of edges to allow in a stroked curve.
    /// </summary>
    public int MaxEdgesInSmoothInterval
        {
        get
            {
            return this.mMaxEdgesInSmoothInterval;
            }
        set
            {
            this.mMaxEdgesInSmoothInterval = value;
            }
        }
    /// <summary>
    /// Allowable gap between the curve and its strokes (chord error).
    /// </summary>
    public double MaxChordError
        {
        get
            {
            return this.mMaxChordError;
            }
        set
            {
             this.mMaxChordError = value;
            }
        }
    /// <summary>
    /// Maximum angle between edges.
    /// </summary>
    public Angle MaxAngle
        {
        get
            {
            return this.mMaxAngle;
            }
        set
            {
            this.mMaxAngle = value;
            }
        }
    /// <summary>
    /// Maximum stroke length.
    /// </summary>
    public double MaxEdgeLength
        {
        get
            {
            return this.mMaxEdgeLength;
            }
        set
            {
            this.mMaxEdgeLength = value;
            }
        }
    /// <summary>
    /// Constructor. Initializes to default values.
    /// </summary>
    public StrokeOptions ()
        {
        // These defaults amount to at least 2 and at most 50 edges with a 30 degree turn limit;
        // chord error and edge length are off at zero.
        this.MinEdgesInSmoothInterval = 2;
        this.MaxEdgesInSmoothInterval = 50;
        this.MaxChordError = 0.0;
        this.MaxEdgeLength = 0.0;
        this.MaxAngle = Angle.FromDegrees (30.0);
        }
    /// <summary>
    /// Raises count to the smallest edge count whose per-edge share of value does not exceed
    /// maxValue; it never lowers count. A maxValue of zero or less disables the criterion, which is
    /// why the default chord error and edge length of 0.0 impose nothing.
    /// </summary>
    private static void ReviseCountUpwardsOnly
                        (
                        ref int count,
                        double value,
                        double maxValue
                        )
        {
        if (maxValue <= 0.0)
            return;
        // The 0.9999 offset acts as a ceiling that tolerates tiny overshoot. Example: value 1.0,
        // maxValue 0.3 gives 3.33+0.9999, so n is 4; value 0.6, maxValue 0.3 gives exactly 2.
        int n = (int)Math.Abs (0.9999 + value / maxValue);
        if (n > count)
            count = n;
        }
    /// <summary>
    /// Computation of stroke count.
    /// </summary>
    /// <param name="options">default to StrokeOptions.Defaults if null.</param>
    /// <param name="arcLength">distance along arc.</param>
    /// <param name="sweep">arc sweep angle.</param>
    /// <returns>Computed StrokeCount.</returns>
    public static int StrokeCountFromArcLengthAndTurningAngle
                (
                IStrokeOptions options,
                double arcLength,
                Angle sweep
                )
        {
        double radius;
        // Radius is arc length divided by sweep. With a zero sweep SafeDivide supplies the 0.0
        // fallback, and a zero radius then skips the chord error test in StrokeCount.
        Geometry.SafeDivide (out radius, arcLength, sweep.Radians, 0.0);
        return StrokeCount (options, radius, sweep, arcLength);
        }
    /// <summary>
    /// Computation of stroke count.
    /// </summary>
    /// <param name="options">default to StrokeOptions.Defaults if null.</param>
    /// <param name="radius">circle radius.</param>
    /// <param name="sweep">arc sweep angle.</param>
    /// <returns>Computed StrokeCount.</returns>
    public static int StrokeCountFromRadiusAndAngle
                (
                IStrokeOptions options,
                double radius,
                Angle sweep
                )
        {
        return StrokeCount (options, radius, sweep, radius * sweep.Radians);
        }

    /// <summary>
    /// Builds the shared instance that stands in for null options in StrokeCount and
    /// StrokeCountFromEdgeLength.
    /// </summary>
    static StrokeOptions ()
        {
        Defaults = new StrokeOptions();
        }
    private static IStrokeOptions Defaults;

    /// <summary>
    /// The count starts at the minimum edge count and only rises. Each active criterion may raise
    /// it, then the result is clamped to the maximum and finally to at least 1. Because the lower
    /// bound of 1 is applied last, it overrides a maximum below 1.
    /// </summary>
    internal static int StrokeCount
                (
                IStrokeOptions options,
                double radius,
                Angle sweep,
                double arcLength
                )
        {
        if (options == null)
            options = Defaults;
        // The option values are self contained,
        // i.e. no dependencies on global settings or angular measure state.
        // The individual values are copied to locals here so they can be modified below.
        double maxEdgeLength = options.MaxEdgeLength;
        double maxChordError = options.MaxChordError;
        double maxRadians = options.MaxAngle.Radians;
        int maxEdgesInArc = options.MaxEdgesInSmoothInterval;
        int minEdgesInArc = options.MinEdgesInSmoothInterval;
        // Negative inputs are folded to their magnitudes.
        radius = Math.Abs (radius);
        double alpha = Math.Abs (sweep.Radians);
        arcLength = Math.Abs (arcLength);
        // Each criteria forces UP the number of strokes to the amount that would
        //   just satisfy the criterion.
        // Start with conditions that do not depends on circle size.
        ReviseCountUpwardsOnly (ref minEdgesInArc, alpha, maxRadians);
        ReviseCountUpwardsOnly (ref minEdgesInArc, arcLength, maxEdgeLength);
        if (maxChordError > 0.0)
            {
            double absRadius = System.Math.Abs (radius);
            // The chord error only applies when it is smaller than the radius; otherwise any
            // single chord already fits and Acos would be given a value outside its domain.
            if (maxChordError < absRadius)
                {
                // A chord spanning angle t sits r(1-cos(t/2)) inside the arc. Solving for the
                // error gives the largest allowed sweep per edge. Example: r 10, error 0.1 gives
                // acos(0.99)*2, about 0.283 rad, so a pi/2 sweep needs 6 edges.
                double quantity1 = (absRadius - maxChordError) / absRadius;
                double chordErrorMaxSweep = Math.Acos (quantity1) * 2;
                ReviseCountUpwardsOnly (ref minEdgesInArc, alpha, chordErrorMaxSweep);
                }
            }
        // The maximum is applied after all criteria, so it wins over every accuracy demand,
        // including the minimum itself.
        if (minEdgesInArc > maxEdgesInArc)
            minEdgesInArc = maxEdgesInArc;
        if (minEdgesInArc < 1)
            minEdgesInArc = 1;
        return minEdgesInArc;
        }

    /// <summary>
    /// Compute a stroke count based on an edge length.
    /// </summary>
    /// <param name="options">StrokeOptions.</param>
    /// <param name="edgeLength">edge length.</param>
    /// <returns></returns>
    public static int StrokeCountFromEdgeLength(IStrokeOptions options, double edgeLength)
    {
    if (null == options)
        options = StrokeOptions.Defaults;
    double maxEdgeLength = options.MaxEdgeLength;
    int numEdge = options.MaxEdgesInSmoothInterval;

    edgeLength = System.Math.Abs (edgeLength);

    int minEdgesInArc = options.MinEdgesInSmoothInterval;
    ReviseCountUpwardsOnly(ref minEdgesInArc, edgeLength, maxEdgeLength);
    if (minEdgesInArc > numEdge)
        minEdgesInArc = numEdge;
    if (minEdgesInArc < 1)
        minEdgesInArc = 1;

    return minEdgesInArc;
    }
    }
}
