namespace geometry {
using Bentley.Geometry.Common;
using Bentley.Collections;

/// <summary>
/// The class which store Names.
/// </summary>
public sealed class Names {
  /// <summary>
  /// The name.
  /// </summary>
  private string name_;

  /// <summary>
  /// The short name.
  /// </summary>
  private string shortName_;

  /// <summary>
  /// The feature name.
  /// </summary>
  private string featureName_;

  /// <summary>
  /// Initialize Names class with name.
  /// </summary>
  /// <param name="name">The name.</param>
  public Names(string name) {
    name_ = name;
    // Short and feature names start empty rather than null with this constructor; the
    // parameterless constructor leaves all three null.
    shortName_ = featureName_ = string.Empty;
  }

  /// <summary>
  /// Initialize Names class with name short name and feature name.
  /// </summary>
  /// <param name="name">The Name.</param>
  /// <param name="shortName">The short name.</param>
  /// <param name="featureName">The feature name.</param>
  public Names(string name, string shortName, string featureName) {
    name_ = name;
    shortName_ = shortName;
    featureName_ = featureName;
  }

  /// <summary>
  /// Initialize Names class.
  /// </summary>
  public Names() { }

  /// <summary>
  /// Get/set the name.
  /// </summary>
  public string Name {
    get { return name_; }
    set { name_ = value; }
  }

  /// <summary>
  /// Get/set the short name.
  /// </summary>
  public string ShortName {
    get { return shortName_; }
    set { shortName_ = value; }
  }

  /// <summary>
  /// Get/set the feature name.
  /// </summary>
  public string FeatureName {
    get { return featureName_; }
    set { featureName_ = value; }
  }

  /// <summary>
  /// Determine if it is a valid name.
  /// </summary>
  public bool IsValid {
    // Only the main name is checked; empty short or feature names still count as valid.
    get { return (!string.IsNullOrEmpty(name_) ? true : false); }
  }
}
}
