namespace symb {
using belleno.ie;

/// <summary>
/// The class which store SymbologyId symbology and style definition 
/// which are currently unsupported.
/// </summary>
 sealed class Symb {
  /// <summary>
  /// The name of symbology.
  /// </summary>
  private string name_;

  /// <summary>
  /// Get/set the name of symbology.
  /// </summary>
  public string Name {
    get { return name_; }
    set { name_ = value; }
  }

  /// <summary>
  /// Intialize symbology class.
  /// </summary>
  /// <param name="name"></param>
  public Symb(string name) {
    name_ = name;
    // The field initializer already made a PointSymb; this replaces it, so both constructors end
    // with a non-null Point.
    point_ = new PointSymb();
  }

  /// <summary>
  /// Intialize symbology class.
  /// </summary>
  public Symb() {
  }

  /// <summary>
  /// The PointSymb.
  /// </summary>
  private PointSymb point_ = new PointSymb();

  /// <summary>
  /// Get/set the PointSymb.
  /// </summary>
  public PointSymb Point {
    get { return point_; }
    set { point_ = value; }
  }
}
}
