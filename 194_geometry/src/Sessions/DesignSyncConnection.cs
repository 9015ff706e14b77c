namespace Sessions  {
using System.IO;
using Bentley.DesignSync.Interfaces;
using Bentley.ECSystem.Session;
using Bentley.DesignSync;

/// <summary>
/// The class which overrides the default behaviour
/// of the Synchronization service.
/// </summary>
public sealed class DesignSyncConnection : IHostAppDesignSyncConnection {
  /// <summary>
  /// Get the working directory.
  /// </summary>
  /// <returns>The temporary directory.</returns>
  public sealed override string GetWorkingDirectory() {
    // Working files go to the user temp directory.
    return Path.GetTempPath();
  }
  
  /// <summary>
  /// The consumer must create transaction log entries each time an iModel is updated.
  /// </summary>
  /// <value>true</value>
  public override bool CreateTransactionLogEntries {
    // Always true, so every repository update also logs a transaction entry.
    get { return true; }
  }
  
  /// <summary>
  /// Determine if commit messages are mandatory when updating repositories.
  /// </summary>
  /// <value>true</value>
  public override bool MandateCommitMessages { 
    // Always true, so updates need a title; UpdateRepository(ChangeSet) supplies one for that
    // reason.
    get { return true; }
  }

  /// <summary>
  /// Nam for always rejected.
  /// </summary>
  /// <returns></returns>
  public sealed override string GetApplicationNameForAlwaysRejected() {
    // Fixed name passed to the synchronization service for this hook.
    return "Selvatro";
  }
}
}
