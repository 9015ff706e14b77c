namespace icm {
using System;
using System.Collections.Generic;
using Bentley.DgnPlatformNET;
using layer;
using symb;

/// <summary>
/// The class which reads Dgn levels as layers.
/// </summary>
sealed class LayersExtractor : BaseLayers {
  /// <summary>
  /// Initialize LayersExtractor.
  /// </summary>
  /// <param name="connection">The synchronization connection.</param>
  public LayersExtractor(Sessions.SyncConnection connection) : base(connection) {
  }

  /// <summary>
  /// Read all visible levels with their symbology into the map of layers.
  /// </summary>
  public void extract() {
    // Leaves Layers null when init fails, so callers must check it before use.
    if (!init())
      return;
    Layers = new Dictionary<String, Layer>();
    foreach (LevelDefinitionHandle level in FileCache.GetHandles()) {
      Layer item = new Layer();
      // Hidden levels are skipped and never added to the map.
      if (level.Hidden)
        continue;
      item.Description = level.Description;
      item.Name = level.Name;
      item.Display = level.Display;
      // Looks up the by-level color once and shares it across the area, point and polyline
      // symbology.
      RgbColorDef color = ColorMap.GetColor((int) level.GetByLevelColor().Code);
      item.AreaSymb = new AreaSymb(level, color);
      item.PointSymb = new PointSymb(level, color);
      item.PolyLineSymb = new PolyLineSymb(level, color);
      // An empty or duplicate level name gets a generated name, so Add never throws on a duplicate
      // key.
      if (String.IsNullOrEmpty(item.Name) || Layers.ContainsKey(item.Name))
        item.Name = Util.createName("lev");
      Layers.Add(item.Name, item);
    }
  }
}
}
