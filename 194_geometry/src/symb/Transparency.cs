namespace symb {
using System.Linq;
using belleno.ie;
using Bentley.Geometry.Common;
using Bentley.DgnPlatformNET;
using Bentley.Collections;

/// <summary>
/// The class which stores area transparency style.
/// </summary>
public sealed class Transparency {
  /// <summary>
  /// Transparency value.
  /// </summary>
  private short trans_ = 0;

  /// <summary>
  /// Does use transparency by layer.
  /// </summary>
  private bool is_ = true;

  /// <summary>
  /// Intialize area transaprency style.
  /// </summary>
  /// <param name="geom">The geometry contain area transparency style.</param>
  public Transparency(IGeometry geom) {
    // Without extended data the defaults stay: transparency 0, taken by level.
    if (geom != null && geom.ExtendedData != null) {
      // Returns 0 when the key is absent, matching the field default.
      trans_ = (short) ExtendedData.getInt16(geom, "selvatro_fillTransparencyStyle", 0);
      is_ = ExtendedData.getBool(geom, "selvatro_fillTransparencyByLevel", true);
    }
  }

  /// <summary>
  /// Initialize area transparency style class.
  /// </summary>
  /// <param name="t"></param>
  /// <param name="is"></param>
  public Transparency (short t, bool @is) {
    trans_ = t;
    is_ = @is;
  }

  /// <summary>
  /// Initialize area transparency style class.
  /// </summary>
  public Transparency() { }

  /// <summary>
  /// Get/set transaprency value.
  /// </summary>
  public short Value {
    get { return trans_; }
    set { trans_ = value; }
  }

  /// <summary>
  /// Get/set is transparency by layer.
  /// </summary>
  public bool IsTransparencyByLayer {
    get { return is_; }
    set { is_ = value; }
  }

  /// <summary>
  /// Create area transparency style and set symbology from geometry.
  /// </summary>
  /// <param name="geom">The geometry contain transparency symbology.</param>
  /// <returns>The area transparency style class, if it has symbology, else null.</returns>
  public static Transparency init(IGeometry geom) {
    // Only builds a style when both keys exist, so a geometry with just one of them yields null
    // rather than half-read values.
    if (geom != null && geom.ExtendedData != null && 
        ExtendedData.ContainsKeys(geom, "selvatro_fillTransparencyStyle", "selvatro_fillTransparencyByLevel"))
      return  new Transparency(geom);
    return null;
  }

  /// <summary>
  /// Instance transparency styles as symbology in geometry.
  /// </summary>
  /// <param name="geom">The geometry to instance.</param>
  public void instanceSymbology(IGeometry geom) {
    if (geom == null)
      return;
    // Writes both keys that init checks for, so a geometry instanced here is read back by init as
    // a style.
    geom.ExtendedDataValueSetter.Add("selvatro_fillTransparencyByLevel", is_);
    geom.ExtendedDataValueSetter.Add("selvatro_fillTransparencyStyle", trans_);
  }
}
}
