namespace layer {
using symb;

/// <summary>
/// The class which stores Layer information.
/// </summary>
public sealed class Layer {
  /// <summary>
  /// The unique Id of the Layer.
  /// </summary>
  private string id_;

  /// <summary>
  /// The name of the Layer.
  /// </summary>
  private string name_;

  /// <summary>
  /// The description of the Layer.
  /// </summary>
  private string desc_;

  /// <summary>
  /// The AreaSymb of the Layer.
  /// </summary>
  private AreaSymb area_;

  /// <summary>
  /// The PointSymb of the Layer.
  /// </summary>
  private PointSymb point_;

  /// <summary>
  /// The PolyLineSymb of the Layer.
  /// </summary>
  private PolyLineSymb line_;

  /// <summary>
  /// Does display the Layer.
  /// </summary>
  private bool display_ = true;

  /// <summary>
  /// Get/set the unique Id of the Layer.
  /// </summary>
  public string Id {
    // LayersExtractor uses Name, not Id, as the dictionary key, so Id need not be unique there.
    get { return id_; }
    set { id_ = value; } 
  }

  /// <summary>
  /// Get/set the name of the Layer.
  /// </summary>
  public string Name {
    // Used as the map key by LayersExtractor; it is replaced when it is empty or already taken.
    get { return name_; }
    set { name_ = value; }
  }

  /// <summary>
  /// Get/set the description of the Layer.
  /// </summary>
  public string Description {
    get { return desc_; }
    set { desc_ = value; }
  }

  /// <summary>
  /// Get/set does display the Layer.
  /// </summary>
  public bool Display {
    // Defaults to true; LayersExtractor copies the level display flag into it.
    get { return display_; }
    set { display_ = value; }
  }

  /// <summary>
  /// Get/set the AreaSymb of the Layer.
  /// </summary>
  public AreaSymb AreaSymb {
    get { return area_; }
    set { area_ = value; }
  }

  /// <summary>
  /// Get/set the PointSymb of the Layer.
  /// </summary>
  public PointSymb PointSymb {
    get { return point_; }
    set { point_ = value; }
  }

  /// <summary>
  /// Get/set the PolyLineSymb of the Layer.
  /// </summary>
  public PolyLineSymb PolyLineSymb {
    get { return line_; }
    set { line_ = value; }
  }
}
}
