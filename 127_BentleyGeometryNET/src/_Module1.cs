using System.Runtime.InteropServices;

internal partial class Module1
    {
    /// <summary>
    /// Only sources that are CurvePrimitive instances can be cloned, because the copy is made from
    /// their native object; any other IPrimitiveCurve implementation gives null rather than an
    /// exception.
    /// </summary>
    internal static unsafe Bentley.GeometryNET.Common.IPrimitiveCurve CloneCurve(Bentley.GeometryNET.Common.IPrimitiveCurve source)
        {
        Bentley.GeometryNET.CurvePrimitive curvePrimitive = source as Bentley.GeometryNET.CurvePrimitive;
        if (null != curvePrimitive)
            return CloneCurve(curvePrimitive.m_native);
        return null;
        }

    /// <summary>
    /// Builds a new chain whose curves are copies, so later changes to the returned chain leave the
    /// source chain untouched. Curve order follows the order in which source.Curves() yields them.
    /// </summary>
    internal static Bentley.GeometryNET.CurveChain ToCurveChain(Bentley.GeometryNET.Common.ICurveChain source)
        {
        Bentley.GeometryNET.CurveChain chain = new Bentley.GeometryNET.CurveChain();
        foreach (Bentley.GeometryNET.Common.IPrimitiveCurve curve in source.Curves())
            {
            // A curve that is not a CurvePrimitive clones to null, and that null is still passed
            // to AddCurve, so the chain's count matches the source's.
            Bentley.GeometryNET.Common.IPrimitiveCurve copy = CloneCurve(curve);
            chain.AddCurve(copy);
            }
        return chain;
        }
    }

namespace Bentley.GeometryNET
{
/// <summary>
/// Represents a floating point color.
/// </summary>
/// <title>Struct FloatRgb</title>
[StructLayout(LayoutKind.Sequential)]
public struct FloatRgb
    {
    /// <summary>
    /// Red fraction between 0.0 and 1.0.
    /// </summary>
    public float Red;
    /// <summary>
    /// Green fraction between 0.0 and 1.0.
    /// </summary>
    public float Green;
    /// <summary>
    /// Blue fraction between 0.0 and 1.0.
    /// </summary>
    public float Blue;

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatRgb"/> structure.
    /// </summary>
    /// <param name="red">Red fraction between 0.0 and 1.0.</param>
    /// <param name="green">Green fraction between 0.0 and 1.0.</param>
    /// <param name="blue">Blue fraction between 0.0 and 1.0.</param>
    public FloatRgb(float red, float green, float blue)
        {
        // No clamping is done here, so values outside the 0.0 to 1.0 range given in the
        // documentation are stored as passed.
        Red = red;
        Green = green;
        Blue = blue;
        }

    /// <summary>
    /// Zero.
    /// </summary>
    public static readonly FloatRgb Zero = new FloatRgb(0.0f, 0.0f, 0.0f);
    }

/// <summary>
/// Relative amounts of red, green, and blue.
/// </summary>
/// <title>Struct RgbFactor</title>
[StructLayout(LayoutKind.Sequential)]
public struct RgbFactor
    {
    /// <summary>
    /// Red factor.
    /// </summary>
    public double Red;
    /// <summary>
    /// Green factor.
    /// </summary>
    public double Green;
    /// <summary>
    /// Blue factor.
    /// </summary>
    public double Blue;

    /// <summary>
    /// Initializes a new instance of the <see cref="RgbFactor"/> structure.
    /// </summary>
    /// <param name="red">Red factor.</param>
    /// <param name="green">Green factor.</param>
    /// <param name="blue">Blue factor.</param>
    public RgbFactor(double red, double green, double blue)
        {
        // Factors are stored as given, with no range check and no normalisation.
        Red = red;
        Green = green;
        Blue = blue;
        }
    /// <summary>
    /// Zero.
    /// </summary>
    public static readonly RgbFactor Zero = new RgbFactor(0.0, 0.0, 0.0);
    }
}
