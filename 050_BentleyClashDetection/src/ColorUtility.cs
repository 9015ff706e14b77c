using System;
using System.Drawing;
using Bentley.Internal.MicroStation.Elements;

namespace Bentley.ClashDetection {
  #region ColorRGB structure
  /// <summary>
  /// Every setter and the constructor clamp components to 0..255, so out-of-range arithmetic
  /// saturates instead of failing.
  /// </summary>
  public struct ColorRGB {
    public static ColorRGB Empty;

    private int m_red;
    private int m_green;
    private int m_blue;

    public int  Red {
      get {
        return m_red;
      }
      set {
        if (value > 255)
          m_red = 255;
        else if (value < 0)
          m_red = 0;
        else
          m_red = value;
      }
    }

    public int Green {
      get {
        return m_green;
      }
      set {
        if (value > 255)
          m_green = 255;
        else if (value < 0)
          m_green = 0;
        else
          m_green = value;
      }
    }

    public int Blue {
      get {
        return m_blue;
      }
      set {
        if (value > 255)
          m_blue = 255;
        else if (value < 0)
          m_blue = 0;
        else
          m_blue = value;
      }
    }

    public ColorRGB(int R, int G, int B) {
      if (R > 255)
        m_red = 255;
      else if (R < 0)
        m_red = 0;
      else
        m_red = R;

      if (G > 255)
        m_green = 255;
      else if (G < 0)
        m_green = 0;
      else
        m_green = G;

      if (B > 255)
        m_blue = 255;
      else if (B < 0)
        m_blue = 0;
      else
        m_blue = B;
    }
  }
  #endregion

  #region ColorCIEXYZ structure
  /// <summary>
  /// Components are clamped to the D65 white point, X 0..0.9505, Y 0..1, Z 0..1.089, so no value
  /// exceeds reference white.
  /// </summary>
  public struct ColorCIEXYZ {
    public static ColorCIEXYZ Empty;

    /// <summary>
    /// D65 reference white point defined by the CIE (International Commission on Illumination)
    /// </summary>
    public static readonly ColorCIEXYZ D65 = new ColorCIEXYZ(0.9505, 1.0000, 1.0890);

    #region Private data members
    private double m_x;
    private double m_y;
    private double m_z;
    #endregion

    public double X {
      get {
        return m_x;
      }
      set {
        if (value > 0.9505)
          m_x = 0.9505;
        else if (value < 0.0f)
          m_x = 0.0f;
        else
          m_x = value;
      }
    }

    public double Y {
      get {
        return m_y;
      }
      set {
        if (value > 1.0f)
          m_y = 1.0f;
        else if (value < 0.0f)
          m_y = 0.0f;
        else
          m_y = value;
      }
    }

    public double Z {
      get {
        return m_z;
      }
      set {
        if (value > 1.0890)
          m_z = 1.0890;
        else if (value < 0.0f)
          m_z = 0.0f;
        else
          m_z = value;
      }
    }

    public ColorCIEXYZ(double x, double y, double z) {
      if (x > 0.9505)
        m_x = 0.9505;
      else if (x < 0.0f)
        m_x = 0.0f;
      else
        m_x = x;

      if (y > 1.0f)
        m_y = 1.0f;
      else if (y < 0.0f)
        m_y = 0.0f;
      else
        m_y = y;

      if (z > 1.0890)
        m_z = 1.0890;
      else if (z < 0.0f)
        m_z = 0.0f;
      else
        m_z = z;
    }
  }
  #endregion

  #region ColorCIELab
  /// <summary>
  /// Lab values are stored unclamped; range limits apply only after conversion back to XYZ.
  /// </summary>
  public struct ColorCIELab {
    public static ColorCIELab Empty;

    #region Private data members
    private double m_l;
    private double m_a;
    private double m_b;
    #endregion

    public double L { get { return m_l; } set { m_l = value; } }

    public double A { get { return m_a; } set { m_a = value; } }

    public double B { get { return m_b; } set { m_b = value; } }

    #region Constructor
    public ColorCIELab(double l, double a, double b) {
      m_l = l;
      m_a = a;
      m_b = b;
    }
    #endregion
  }
  #endregion

  /// <summary>
  /// Utility class used for color convertions.
  /// </summary>
  public abstract class ColorUtility {
    /// <summary>
    /// Takes bits 16-23 as red, 8-15 as green and 0-7 as blue from the ARGB value; alpha is
    /// dropped.
    /// </summary>
    public static void ConvertColor(out ElementColor elementColor, System.Drawing.Color color) {
      int colorValue = color.ToArgb();
      elementColor = new ElementColor((byte)(colorValue >> 0x10), (byte)(colorValue >> 8), (byte)colorValue);
    }

    public static void ConvertColor(out System.Drawing.Color color, ElementColor elementColor) {
      System.Drawing.Color outColor = System.Drawing.Color.FromArgb(elementColor.Red, elementColor.Green, elementColor.Blue);
      color = outColor;
    }

    public static void ConvertColor(out int colorInt, System.Drawing.Color color) {
      int colorValue = color.ToArgb();
      // Swaps the red and blue bytes into the red-low layout used by the integer overloads. Red
      // 0x12, green 0x34, blue 0x56 gives 0x563412.
      colorInt = (colorValue >> 0x10 & 0xff) | (colorValue & 0xff) << 0x10 | (colorValue & 0xff00);
    }

    public static void ConvertColor(out System.Drawing.Color color, int colorInt) {
      // Reads red from the low byte, the reverse of the packing above; alpha becomes 255.
      System.Drawing.Color outColor = System.Drawing.Color.FromArgb(colorInt & 0xff, (colorInt >> 8) & 0xff, (colorInt >> 16) & 0xff);

      color = outColor;
    }

    #region Internal conversions

    /// <summary>
    /// Mixes two colors in CIELab space.
    /// </summary>
    /// <param name="colorInt1">First color as integer.</param>
    /// <param name="colorInt2">Second color as integer.</param>
    /// <returns>The mixed color as integer.</returns>
    public static int MixColors(int colorInt1, int colorInt2) {
      // Integer colours here are red in bits 0-7, green 8-15, blue 16-23, the same as the integer
      // ConvertColor overloads.
      ColorRGB result;
      ColorCIEXYZ tempXyz;

      ColorCIELab tmpColorLab;
      ColorCIELab lab0 = ColorUtility.RGBtoLab((colorInt1 & 0xff), (colorInt1 >> 8) & 0xff, (colorInt1 >> 16) & 0xff);
      ColorCIELab lab1 = ColorUtility.RGBtoLab((colorInt2 & 0xff), (colorInt2 >> 8) & 0xff, (colorInt2 >> 16) & 0xff);

      // calculate mix
      tmpColorLab = new ColorCIELab();
      // Averaging in Lab gives a more even perceptual midpoint than averaging RGB bytes; the
      // result is symmetric in its two arguments.
      tmpColorLab.L = (lab1.L + lab0.L) * 0.5;
      tmpColorLab.A = (lab1.A + lab0.A) * 0.5;
      tmpColorLab.B = (lab1.B + lab0.B) * 0.5;

      // convert mix back to RGB space
      tempXyz = ColorUtility.LabtoXYZ(tmpColorLab.L, tmpColorLab.A, tmpColorLab.B);
      result = ColorUtility.XYZtoRGB(ref tempXyz);
      // Packs the result back as blue, green, red from high to low byte, with the upper byte zero.
      return ((result.Blue & 0xff) << 8 | result.Green & 0xff) << 8 | result.Red & 0xff;
    }

    /// <summary>
    /// Callers must pass three valid writable pointers.
    /// </summary>
    private static unsafe void SplitColorComponents(int* red, int* green, int* blue, int colorInt) {
      *red   = colorInt & 0xff;
      *green = (colorInt >> 8) & 0xff;
      *blue  = (colorInt >> 16) & 0xff;
    }

    private static void CombineColorComponents(ref int colorInt, int red, int green, int blue) {
      colorInt = ((((blue & 0xff) << 8) | (green & 0xff)) << 8) | (red & 0xff);
    }

    private static ColorCIELab RGBtoLab(int red, int green, int blue) {
      ColorCIEXYZ tmpColorXyz = ColorUtility.RGBtoXYZ(red, green, blue);
      return ColorUtility.XYZtoLab(ref tmpColorXyz);
    }

    /// <summary>
    /// RGB to XYZ conversion with the following matrix[
    ///    [Xs]		[3.241 -1.5374 -0.4986]  [R]
    ///    [Ys] = [-0.9692  1.876  0.0416] x[G]
    ///    [Zs]		[0.0556  - 0.204  1.7057]  [B]
    ///
    ///    [X]		[0.4124 0.3576  0.1805]  [R]
    ///    [Y]     =  [0.2126 0.7152  0.0722]  [G]
    ///    [Z]		[0.0193 0.1192  0.9505]  [B]
    /// ]
    /// </summary>
    /// <param name="red">Element red component.</param>
    /// <param name="green">Element green component.</param>
    /// <param name="blue">Element blue component.</param>
    /// <returns>
    /// New ColorCIEXYZ structure.
    /// </returns>
    private static ColorCIEXYZ RGBtoXYZ(int red, int green, int blue) {
      // normalize red, green, blue values
      double rLinear = (double)red * (1.0 / 255.0);
      double gLinear = (double)green * (1.0 / 255.0);
      double bLinear = (double)blue * (1.0 / 255.0);

      // convert to a sRGB form
      double r = (rLinear > 0.04045) ? Math.Pow((rLinear + 0.055) * (1 / 1.055), 2.4) : (rLinear * (1 / 12.92));
      double g = (gLinear > 0.04045) ? Math.Pow((gLinear + 0.055) * (1 / 1.055), 2.4) : (gLinear * (1 / 12.92));
      double b = (bLinear > 0.04045) ? Math.Pow((bLinear + 0.055) * (1 / 1.055), 2.4) : (bLinear * (1 / 12.92));

      // converstion
      double x = g * 0.3576 + r * 0.4124 + b * 0.1805;
      double y = r * 0.2126 + b * 0.0722 + g * 0.7152;
      // Z can reach 1.0895 for white, so the constructor clamps it to 1.089.
      double z = g * 0.1192 + b * (0.9505) + r * 0.0193;
      return new ColorCIEXYZ(x, y, z);
    }

    /// <summary>
    ///    [L]   [0    116  0] [Yn] [16.0]
    ///    [a] = [500 - 500  0] [Xn] [ 0.0]
    ///    [b]   [0    200 - 200] [Zn] [ 0.0]
    /// 
    /// L = { if (Yr > 0.008856), 116 * pow (Yr, 1/3) - 16; else 903.3 * Yr }
    ///    
    ///    { if (Yr > 0.008856), 0.00862068965517241*(I + 16);
    ///    L = {
    ///    { else, 0.00111683594961241*I }
    /// </summary>
    /// <param name="x"> X - is the x, y ,z tristimulus of color.</param>
    /// <param name="y"> Y - is the x, y, z tristimulus of color.</param>
    /// <param name="z"> Z - is the x, y ,z tristimulus of color.</param>
    /// <returns>
    /// Returns the color in CIELab space.
    /// </returns>
    private static ColorCIELab XYZtoLab(double x, double y, double z) {
      ColorCIELab tmpColorLab = ColorCIELab.Empty;
      // Fxyz is applied to values scaled by the D65 white, so white gives L 100 and a, b near 0.
      tmpColorLab.L = (ColorUtility.Fxyz((y / ColorCIEXYZ.D65.Y)) * 116.0) - 16.0;
      tmpColorLab.A = (ColorUtility.Fxyz((x / ColorCIEXYZ.D65.X)) - ColorUtility.Fxyz((y / ColorCIEXYZ.D65.Y))) * 500.0;
      tmpColorLab.B = (ColorUtility.Fxyz((y / ColorCIEXYZ.D65.Y)) - ColorUtility.Fxyz((z / ColorCIEXYZ.D65.Z))) * 200.0;
      return tmpColorLab;
    }
    private static ColorCIELab XYZtoLab(ref ColorCIEXYZ xyz) {
      return ColorUtility.XYZtoLab(xyz.X, xyz.Y, xyz.Z);
    }

    static double Fxyz(double t) {
      // Below 0.008856 a linear segment is used so dark values avoid the steep cube root. For
      // example t = 0 gives 16/116, which makes L 0.
      return ((t > 0.008856) ? (Math.Pow(t, (1.0 / 3.0))) : (t * 7.787 + 16.0 / 116.0));
    }

    /// <summary>
    /// Converts the CIELab color to RGB space.
    /// </summary>
    /// <param name="l">Color L component.</param>
    /// <param name="a">Color A component.</param>
    /// <param name="b">Color B component.</param>
    /// <returns>
    /// Returns the ColorRGB structure.
    /// </returns>
    private static ColorRGB LabToRGB(double l, double a, double b) {
      ColorCIEXYZ xyz = ColorUtility.LabtoXYZ(l, a, b);
      return ColorUtility.XYZtoRGB(ref xyz);
    }

    /// <summary>
    /// Converts the CIELab color to CIEXYZ color.
    /// </summary>
    /// <param name="l">Color L component.</param>
    /// <param name="a">Color A component.</param>
    /// <param name="b">Color B component.</param>
    /// <returns>
    /// New ColorCIEXYZ structure.
    /// </returns>
    private static ColorCIEXYZ LabtoXYZ(double l, double a, double b) {
      // Undoes XYZtoLab: fy is f(Y), fx is f(X) and fz is f(Z) before the white-point
      // scaling.
      double fy = (l + 16.0) / 116.0;
      double fx = (a / 500.0) + fy;
      double fz = fy - (b / 200.0);

      // 6/29 (about 0.2069) is where the cube and the linear segment meet, which matches the
      // 0.008856 threshold in Fxyz.
      double x = (fx > 6.0 / 29.0) ? (ColorCIEXYZ.D65.X * (fx * fx * fx)) : (ColorCIEXYZ.D65.X * (fx - 16.0 / 116.0) * (1 / 7.787));
      double y = (fy > 6.0 / 29.0) ? (ColorCIEXYZ.D65.Y * (fy * fy * fy)) : (ColorCIEXYZ.D65.Y * (fy - 16.0 / 116.0) * (1 / 7.787));
      double z = (fz > 6.0 / 29.0) ? (ColorCIEXYZ.D65.Z * (fz * fz * fz)) : (ColorCIEXYZ.D65.Z * (fz - 16.0 / 116.0) * (1 / 7.787));

      return new ColorCIEXYZ(x, y, z);
    }

    /// <summary>
    /// XYZ to RGB conversion with the following:
    /// [R]            [3.241 -1.5374 -0.4986] [Xs]
    /// [G] = [-0.9692  1.876 0.0416] x
    /// [Ys]
    /// [B]			   [
    /// ]
    /// </summary>
    /// <param name="x"> x-eq.</param>
    /// <param name="y"> y-eq.</param>
    /// <param name="z"> z-eq.</param>
    /// <returns>
    /// Returns the ColorRGB structure.
    /// </returns>
    private static ColorRGB XYZtoRGB(double x, double y, double z) {
      double[] adjustColor = new double[3];

      // Convert XYZ to RGB
      adjustColor[0] = x * 3.241 - y * 1.5374 - z * 0.4986;
      adjustColor[1] = y * 1.876 - x * 0.9692 + z * 0.0416;
      // The blue row uses 1.0570 as its Z factor.
      adjustColor[2] = x * 0.0556 - y * 0.204 + z * (1.0570);

      for (int i = 0; i < 3; i++) {
        // This is the inverse sRGB curve: values at or below 0.0031308 are linear, the rest use a
        // 1/2.4 power. Negative values stay negative here and are clamped to 0 by ColorRGB.
        adjustColor[i] = (adjustColor[i] > 0.0031308) ? 1.055 * Math.Pow(adjustColor[i], (1 / 2.4)) - 0.055 : adjustColor[i] * 12.92;
      }

      // The value is rounded to two decimals by formatting, then rounded again by Convert.ToInt32
      // to the nearest even integer. Formatting and parsing use the current culture, and ColorRGB
      // clamps the result to 0..255.
      ColorRGB result = new ColorRGB(Convert.ToInt32(double.Parse(string.Format("{0:0.00}", adjustColor[0] * 255.0))),
                                     Convert.ToInt32(double.Parse(string.Format("{0:0.00}", adjustColor[1] * 255.0))),
                                     Convert.ToInt32(double.Parse(string.Format("{0:0.00}", adjustColor[2] * 255.0))));
      return result;
    }
    private static ColorRGB XYZtoRGB(ref ColorCIEXYZ xyz) {
      return XYZtoRGB(xyz.X, xyz.Y, xyz.Z);
    }
    #endregion
  }
}
