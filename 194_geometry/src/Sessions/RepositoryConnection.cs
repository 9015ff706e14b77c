namespace Sessions  {
using System;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.DesignSync;

/// <summary>
/// The class which stores repository connection.
/// </summary>
public sealed class RepositoryConnection : IDisposable {
  /// <summary>
  /// The repository connection.
  /// </summary>
  private Bentley.ECSystem.Repository.RepositoryConnection connection_;

  /// <summary>
  /// Initialize RepositoryConnection.
  /// </summary>
  public RepositoryConnection() {
    connection_ = null;
  }

  /// <summary>
  /// Close the repository connection.
  /// </summary>
  private void closeConnection() {
    // A connection never set is skipped; the field is not cleared after closing.
    if (connection_ != null)
      DesignSyncHelper.Close(connection_);
  }

  /// <summary>
  /// Get/set the repository connection.
  /// </summary>
  public Bentley.ECSystem.Repository.RepositoryConnection Connection {
    get { return connection_; }
    set { connection_ = value; }
  }

  /// <summary>
  /// Indicate if the connection is valid.
  /// </summary>
  /// <returns></returns>
  public bool IsValid() {
    // Reports only that a connection object is set, not that it is still open.
    return (connection_ != null);
  }

  /// <summary>
  /// Close the connection when disposing.
  /// </summary>
  protected void Dispose(bool disposing) {
    // Closing happens only through Dispose(); there is no finalizer.
    if (disposing)
      closeConnection();
  }

  /// <summary>
  /// Dispose RepositoryConnection.
  /// </summary>
  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }
} 
}
