namespace icm {
using System;
using System.Collections.Generic;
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
using geometry;
using layer;

/// <summary>
/// The base class which create and get layers.
/// </summary>
class BaseLayers {
  /// <summary>
  /// The synchronization connection.
  /// </summary>
  private Sessions.SyncConnection sync_;

  /// <summary>
  /// The Dgn color map.
  /// </summary>
  private DgnColorMap color_map_;

  /// <summary>
  /// The file level cache.
  /// </summary>
  private FileLevelCache cache_;

  /// <summary>
  /// the repository connection.
  /// </summary>
  private Bentley.DgnECPlugin.DgnRepositoryConnection conn_;

  /// <summary>
  /// The map of layers.
  /// </summary>
  private Dictionary<String, Layer> layers_ = null;

  /// <summary>
  /// Initialize base layers class.
  /// </summary>
  /// <param name="connection">The repository connection.</param>
  public BaseLayers(Sessions.SyncConnection connection) {
    sync_ = connection;
    color_map_ = null;
    cache_ = null;
    conn_ = null;
    layers_ = null;
  }

  /// <summary>
  /// Get the synchronization connection.
  /// </summary>
  public Sessions.SyncConnection SyncConnection {
    get { return sync_; }
  }

  /// <summary>
  /// Get DgnColorMap.
  /// </summary>
  public DgnColorMap ColorMap {
    get { return color_map_; }
  }

  /// <summary>
  /// Get FileLevelCache.
  /// </summary>
  public FileLevelCache FileCache {
    get { return cache_; }
  }

  /// <summary>
  /// Get Repository connection.
  /// </summary>
  public Bentley.DgnECPlugin.DgnRepositoryConnection Connection {
    get { return conn_; }
  }

  /// <summary>
  /// Get/set the map of layers.
  /// </summary>
  public Dictionary<String, Layer> Layers {
    get {  return layers_; }
    set { layers_ = value; }
  }

  /// <summary>
  /// Initailie FileLevelCache and ColorMap.
  /// </summary>
  /// <returns>false if connection or connection DgnModel or DgnFile is null.</returns>
  protected bool init() {
    // The accessor instance is not used; TryGetFrom is called statically.
    Bentley.DgnECPlugin.DgnRepositoryConnectionAccessor accessor = new Bentley.DgnECPlugin.DgnRepositoryConnectionAccessor();
    // Recovers the Dgn specific connection from the generic one; fails if the sync connection was
    // opened with another plugin.
    if (Bentley.Collections.NamedValueAccessor<Bentley.DgnECPlugin.DgnRepositoryConnectionAccessor, 
                                                    Bentley.DgnECPlugin.DgnRepositoryConnection>.TryGetFrom(sync_.DgnConnection(), out conn_))
    {
      // Model and file are both needed, for the level cache and the color map.
      if (conn_ != null && conn_.DgnModel != null && conn_.DgnFile != null) {
        cache_ = conn_.DgnModel.GetFileLevelCache();
        color_map_ = conn_.DgnFile.GetColorMap();
        // Returns true only when both the cache and the color map were obtained; callers must call
        // init before using FileCache, ColorMap or Connection.
        return (cache_ != null && color_map_ != null ? true : false);
      }
    }
    return false;
  }
}
}
