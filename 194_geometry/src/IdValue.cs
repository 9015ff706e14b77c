using System;
using Bentley.DgnPlatformNET;

/// <summary>
/// The class which use as IdValue.
/// </summary>
public sealed class IdValue {
  /// <summary>
  /// ID Field name.
  /// </summary>
  private const string FIELD_NAME = "SyncId";

  /// <summary>
  /// ID value.
  /// </summary>
  private string value_;

  /// <summary>
  /// Create a new id.
  /// </summary>
  /// <returns>the IdValue class.</returns>
  public static IdValue initWithId() {
    IdValue id = new IdValue();
    // A new GUID string, so ids from separate calls are distinct.
    id.createNewId();
    return id;
  }

  /// <summary>
  /// Create a new id. 
  /// </summary>
  public void createNewId() {
    // Calling this again replaces any earlier value.
    Guid id = Guid.NewGuid();
    value_ = id.ToString();
  }

  /// <summary>
  /// Get/set the Id.
  /// </summary>
  public string Value {
    // A new IdValue has a null Value until createNewId or the setter runs.
    get { return value_; }
    set { value_ = value; }
  }
}
