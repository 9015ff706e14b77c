/*
 * Converts point mark styles between the drawing enum and integer codes, and writes a point style
 * into a geometry's extended data. fromDex and fromInt form a paired table for codes 1 to 15, so
 * converting a listed mark type to a code and back returns the same type. The constructors hand
 * their arguments to BaseStyle. instanceSymbology then writes the stored value under a fixed key.
 */
namespace symb {
using System;
using System.Linq;
using belleno.ie;
using Bentley.Geometry.Common;
using Bentley.DgnPlatformNET;
using Bentley.Collections;

/// <summary>
/// The class which store point styles.
/// </summary>
public sealed class PointStyle : BaseStyle {
  /// <summary>
  /// Initialize PointStyle class.
  /// </summary>
  /// <param name="style"></param>
  public PointStyle(LevelDefinitionLineStyle style):base(style) { 
  }

  /// <summary>
  /// Initialize PointStyle class.
  /// </summary>
  /// <param name="style"></param>
  /// <param name="is"></param>
  public PointStyle(int style, bool @is):base(style, @is) { 
  }

  /// <summary>
  /// Convert from DexDrawPointProperties.EMarkStyleType.
  /// </summary>
  /// <param name="type">The DEX type of mark style.</param>
  /// <returns></returns>
  public static int fromDex(DexDrawPointProperties.EMarkStyleType type) {
    // Each of the fifteen listed mark types maps to its own code from 1 to 15, in the order of
    // these checks. For example, Circle gives 3 and Pentagon gives 15.
    if (type == DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Plus)
      return 1;
    else if (type == DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Asterisk)
      return 2;
    else if (type == DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Circle)
      return 3;
    else if (type == DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Square)
      return 4;
    else if (type == DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Ex)
      return 5;
    else if (type == DexDrawPointProperties.EMarkStyleType.EMarkStyleType_V)
      return 6;
    else if (type == DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Diamond)
      return 7;
    else if (type == DexDrawPointProperties.EMarkStyleType.EMarkStyleType_InvertedV)
      return 8;
    else if (type == DexDrawPointProperties.EMarkStyleType.EMarkStyleType_TriangleAbove)
      return 9;
    else if (type == DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Paralellogram)
      return 10;
    else if (type == DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Hexagon)
      return 11;
    else if (type == DexDrawPointProperties.EMarkStyleType.EMarkStyleType_TriangleBelow)
      return 12;
    else if (type == DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Trapezoid)
      return 13;
    else if (type == DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Octagon)
      return 14;
    else if (type == DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Pentagon)
      return 15;
    // Any mark type not listed above falls through to 0, a code that no branch of fromInt accepts.
    return 0;
  }

  /// <summary>
  /// Convert from int.
  /// </summary>
  /// <param name="index">The type of mark style.</param>
  /// <returns></returns>
  public static DexDrawPointProperties.EMarkStyleType fromInt(int index) {
    // This is the inverse of fromDex for codes 1 to 15. For example, fromInt(3) returns Circle,
    // and fromDex of that result gives 3 again.
    if (index == 1)
      return DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Plus;
    else if (index == 2)
      return DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Asterisk;
    else if (index == 3)
      return DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Circle;
    else if (index == 4)
      return DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Square;
    else if (index == 5)
      return DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Ex;
    else if (index == 6)
      return DexDrawPointProperties.EMarkStyleType.EMarkStyleType_V;
    else if (index == 7)
      return DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Diamond; 
    else if (index == 8)
      return DexDrawPointProperties.EMarkStyleType.EMarkStyleType_InvertedV;
    else if (index == 9)
      return DexDrawPointProperties.EMarkStyleType.EMarkStyleType_TriangleAbove;
    else if (index == 10)
      return DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Paralellogram;
    else if (index == 11)
      return DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Hexagon;
    else if (index == 12)
      return DexDrawPointProperties.EMarkStyleType.EMarkStyleType_TriangleBelow;
    else if (index == 13)
      return DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Trapezoid;
    else if (index == 14)
      return DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Octagon;
    else if (index == 15)
      return DexDrawPointProperties.EMarkStyleType.EMarkStyleType_Pentagon;
    // Any index outside 1 to 15, including 0 or a negative number, returns the enum's zero value,
    // because the literal 0 converts to the enum implicitly.
    return 0;
  }

  /// <summary>
  /// Instance point style as symbology in geometry.
  /// </summary>
  /// <param name="geom">The geometry to instance.</param>
  public sealed override void instanceSymbology(IGeometry geom) {
    // A null geometry is ignored, so nothing is written and no exception is raised.
    if (geom == null)
      return;
    // The by-level flag is always written as false for points, whatever bool was passed to the
    // constructor.
    geom.ExtendedDataValueSetter.Add("styleByLevel", false); // Point has no ByLevel.
    // The stored style code, such as one produced by fromDex, is written under the key that the
    // point style is read back from.
    geom.ExtendedDataValueSetter.Add("selvatro_style", Value);
  }
}
}
