namespace symb {
using belleno.ie;
using Bentley.Geometry.Common;
using Bentley.DgnPlatformNET;
using Bentley.Collections;

/// <summary>
/// The class which stores symbology and style for area and its
/// boundaries.
/// </summary>
public sealed partial class AreaSymb : BaseSymb {
  /// <summary>
  /// The area style.
  /// </summary>
  private AreaStyle astyle_;

  /// <summary>
  /// The area transparency style.
  /// </summary>
  private Transparency trans_;

  /// <summary>
  /// Get/set the area style.
  /// </summary>
  public AreaStyle FillStyle {
    get { return astyle_; }
    set { astyle_ = value; }
  }

  /// <summary>
  /// Get/set the area transparency style.
  /// </summary>
  public Transparency Transparency {
    get { return trans_; }
    set { trans_ = value; }
  }

  /// <summary>
  /// Instance symbology and styles of area with the given geometry.
  /// </summary>
  /// <param name="geom">The geometry to instance.</param>
  public sealed override void instance(IGeometry geom) {
    // A null geometry is skipped before the base symbology is written.
    if (geom == null)
      return;
    // Base symbology is written first, then fill and transparency keys are added on top.
    base.instance(geom);
    if (astyle_ != null)
      astyle_.instanceSymbology(geom);
    if (trans_ != null)
      trans_.instanceSymbology(geom);
  }

  /// <summary>
  /// Determine if the area has a fill style or a transparency style.
  /// </summary>
  /// <returns>true if any of them is set, else false.</returns>
  public bool isDexDrawAreaPropertiesValid() {
    // A border-only area with neither style returns false.
    return (astyle_ != null || trans_ != null);
  }
}
}
