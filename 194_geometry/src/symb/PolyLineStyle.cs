namespace symb {
using System;
using System.Linq;
using belleno.ie;
using Bentley.Geometry.Common;
using Bentley.DgnPlatformNET;
using Bentley.Collections;

/// <summary>
/// The class which stores polyline style.
/// </summary>
public sealed class PolyLineStyle : BaseStyle {
  /// <summary>
  /// Initialize PolyLine class.
  /// </summary>
  /// <param name="style"></param>
  public PolyLineStyle(LevelDefinitionLineStyle style):base(style) { 
  }

  /// <summary>
  /// Initialize PolyLine class.
  /// </summary>
  /// <param name="geometry"></param>
  public PolyLineStyle(IGeometry geometry):base(geometry) {
  }

  /// <summary>
  /// Initialize polyline class.
  /// </summary>
  /// <param name="style"></param>
  /// <param name="is"></param>
  public PolyLineStyle(int style, bool @is):base(style, @is) { 
  }

  /// <summary>
  /// Convert from DexDrawLineProperties.EDashStyleType.
  /// </summary>
  /// <param name="type">The style type.</param>
  /// <returns></returns>
  public static int fromDex(DexDrawLineProperties.EDashStyleType type) {
    // Dash styles map to drawing line style codes 1, 2, 4 and 6; Solid and any unlisted type fall
    // through to 0.
    if (type == DexDrawLineProperties.EDashStyleType.EDashStyleType_Dash)
      return 1;
    else if (type == DexDrawLineProperties.EDashStyleType.EDashStyleType_Dot)
      return 2;
    else if (type == DexDrawLineProperties.EDashStyleType.EDashStyleType_DashDot)
      return 4;
    else if (type == DexDrawLineProperties.EDashStyleType.EDashStyleType_DashDotDot)
      return 6;
    // Zero is the fallback, so an unknown dash type is written as a solid line.
    return 0;
  }

  /// <summary>
  /// Convert from int.
  /// </summary>
  /// <param name="index">The index.</param>
  /// <returns></returns>
  public static DexDrawLineProperties.EDashStyleType fromInt(int index) {
    // This is not the inverse of fromDex: codes 3 and 5 also read as Dot and 7 as DashDotDot, so a
    // round trip of 3 gives 2.
    if (index == 0)
      return DexDrawLineProperties.EDashStyleType.EDashStyleType_Solid;
    else if (index == 1)
      return DexDrawLineProperties.EDashStyleType.EDashStyleType_Dash;
    else if (index == 2 || index == 3 || index == 5)
      return DexDrawLineProperties.EDashStyleType.EDashStyleType_Dot;
    else if (index == 4)
      return DexDrawLineProperties.EDashStyleType.EDashStyleType_DashDot;
    else if (index == 6 || index == 7)
      return DexDrawLineProperties.EDashStyleType.EDashStyleType_DashDotDot;
    // Negative codes and codes above 7 read as Solid.
    return DexDrawLineProperties.EDashStyleType.EDashStyleType_Solid;
  }

  /// <summary>
  /// Update polyline symbology.
  /// </summary>
  /// <param name="geom"></param>
  public sealed override void instanceSymbology(IGeometry geom) {
    // A null geometry is ignored, so no style keys are written for it.
    if (geom == null)
      return;
    updateSymbology(geom);
  }
}
}
