namespace icm {
using System;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.Operations;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using symb;

/// <summary>
/// The class which create Dgn levels.
/// </summary>
sealed partial class LayersCreator : BaseLayers {
  /// <summary>
  /// The default Level name.
  /// </summary>
  private string def_name_ = null;

  /// <summary>
  /// Initialize LayersCreator.
  /// </summary>
  /// <param name="connection">The synchronization connection.</param>
  public LayersCreator(Sessions.SyncConnection connection) : base(connection) { 
  }

  /// <summary>
  /// Get the default Level name.
  /// </summary>
  public string DefaultName {
    get { return def_name_; }
    set { def_name_ = value; }
  }

  /// <summary>
  /// Determine if the Level name is the default Level name of not.
  /// </summary>
  /// <param name="name">The Level name.</param>
  /// <returns>true if it is a default Level name, false otherwise.</returns>
  private bool isDefaultLevel(string name) {
    // An empty or null default name never matches, so no level is then treated as the default.
    return (!String.IsNullOrEmpty(def_name_) && name == def_name_ ? true : false); 
  }
    
  /// <summary>
  /// Create Level for key.
  /// </summary>
  /// <param name="key">The Name of the level to be created.</param>
  private LevelDefinitionEditHandle createLevel(string key) {
    string name;

    // The name DEFAULT in any case is renamed to TDefault, so no ordinary level is created under
    // that name.
    if (key.ToUpper() == "DEFAULT")
      name = "TDefault";
    else
      name = key;

    // The original key, not the renamed one, is compared with DefaultName.
    if (isDefaultLevel(key)) {
      LevelId id = (LevelId) LevelId.Default;
      LevelDefinitionHandle level = FileCache.GetLevel(id);
      // Reuses the file default level if it exists, else creates it.
      return (level != null ? level.GetEditHandle() : FileCache.CreateDefaultLevel());
    } else
      return FileCache.CreateLevel(name);
  }

  /// <summary>
  /// Get transparency of given area.
  /// </summary>
  /// <param name="val">The given area symbology.</param>
  /// <returns>If transparency not null, return transparency value, else 0. </returns>
  private double getTransparency(AreaSymb val) {
    // Returns 0 when the area or its transparency is missing.
    return (val != null && val.Transparency != null ? val.Transparency.Value : 0);
  }

  /// <summary>
  /// Get width of given polyline.
  /// </summary>
  /// <param name="val">The given polyline.</param>
  /// <returns>If width not null, return width value, else 0. </returns>
  private unsafe int getWidth(PolyLineSymb val) {
    // The width value is truncated to int.
    return (int) (val.op_Implicit() != null && val.Width != null ? val.Width.Value : 0);
  }

  /// <summary>
  /// Get LevelDefinitionLineStyle of polyline.
  /// </summary>
  /// <param name="val">The PolyLine.</param>
  /// <returns>If style not null, return style, else null.</returns>
  private unsafe LevelDefinitionLineStyle getLineStyle(PolyLineSymb val) {
    return (val.op_Implicit() != null ? val.getLevelStyle(Connection) : null);
  }

  /// <summary>
  /// Get LevelDefinitionColor of symbology color.
  /// </summary>
  /// <param name="cindex">The last color index used.</param>
  /// <param name="val">The PolyLine object.</param>
  /// <returns>If color not null, return color, else null.</returns>
  private unsafe LevelDefinitionColor getColor(int* cindex, PolyLineSymb val) {
    if (val.op_Implicit() != null && val.Color != null) {
      // ClosestId returns -1 when no color in the map matches.
      int index = val.Color.ClosestId(ColorMap);
      if (index == -1) {
        RgbColorDef rgb = val.Color.op_Implicit();
        // A new color takes the next free index after the last used one; the caller's counter is
        // advanced so the next new color does not overwrite it. Example: with the counter at 20,
        // the new color is stored at 21.
        ++*cindex;
        int cin = *cindex;
        ColorMap.SetColor(cin, rgb);
        return new LevelDefinitionColor((uint) *cindex, Connection.DgnFile);
      }
      // An existing map entry is reused and the counter is left unchanged.
      return new LevelDefinitionColor((uint) index, Connection.DgnFile);
    }
    return null;
  }
}
}
