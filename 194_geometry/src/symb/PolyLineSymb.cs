namespace symb {
using belleno.ie;
using Bentley.Geometry.Common;
using Bentley.DgnPlatformNET;
using Bentley.Collections;
using Bentley.DgnECPlugin;

/// <summary>
///  Polyline symbology.
/// </summary>
public sealed partial class PolyLineSymb : BaseSymb {
  /// <summary>
  /// Return the style of Level as LevelDefinitionLineStyle class.
  /// </summary>
  /// <param name="dgnConnection">The repository connection used to create the style definition.</param>
  /// <returns></returns>
  public LevelDefinitionLineStyle getLevelStyle(DgnRepositoryConnection dgnConnection) {
    // With no style set, code 0 is used, which fromInt reads as Solid.
    return new LevelDefinitionLineStyle((int) (Style != null  ? Style.Value : 0), null, dgnConnection.DgnFile);
  }
}
}
