namespace Sessions {
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Session;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;
using Bentley.ECSystem.Operations;
using Bentley.DgnPlatformNET;
using Bentley.DgnECPlugin;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.Collections;
using Bentley.DesignSync;
using Bentley.DesignSync.Interfaces;
using value;

/// <summary>
/// The class which create synchronization connection
/// between repository and ecdb.
/// </summary>
 public sealed class SyncConnection : IDisposable {
  /// <summary>
  /// Create DesignSyncConnection.
  /// </summary>
  private DesignSyncConnection connection_;

  /// <summary>
  /// The session.
  /// </summary>
  private Session m_session;

  /// <summary>
  /// The dgn repository connection.
  /// </summary>
  private RepositoryConnection dgn_connection_;

  /// <summary>
  /// The dgn repository sync connection.
  /// </summary>
  private Bentley.DesignSync.DesignSyncConnection m_dgn_sync_connection;

  /// <summary>
  /// The BatchExecutionController.
  /// </summary>
  private BatchExecutionController<IECInstance> m_batchExecutionController;

  /// <summary>
  /// Initialize SyncConnection.
  /// </summary>
  public SyncConnection(){
     connection_ = null;
     m_session = null;
     dgn_connection_ = null;
     m_dgn_sync_connection = null;
     m_batchExecutionController = null;
  }

  /// <summary>
  /// Release the connections when disposing.
  /// </summary>
  protected void Dispose(bool disposing) {
    if (disposing)
      release();
  }

  /// <summary>
  /// Dispose RepositoryConnection.
  /// </summary>
  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Release the session, the connection and the batch controller.
  /// </summary>
  private void release() {
    // The session is disposed before the repository connection; m_dgn_sync_connection and
    // connection_ are never disposed here.
    if (m_session != null)
      m_session.Dispose();
    if (dgn_connection_ != null)
      dgn_connection_.Dispose();
    // The controller is disposed only if it implements IDisposable; a null or non-disposable one
    // is skipped.
    IDisposable bec = m_batchExecutionController as IDisposable;
    if (bec != null) 
      bec.Dispose();
  }

  /// <summary>
  /// Execution result of the instance.
  /// </summary>
  /// <param name="sender"></param>
  /// <param name="e"></param>
  private void batchController_ExecutionResultAvailable(object sender, ExecutionResultAvailableEventArgs<IECInstance> e) {
    // Reports failures on the console without stopping the batch; successful results are ignored.
    ExecutionResult<IECInstance> result = e.Result;
    IECInstance instance = result.Item;    
    if (!e.Result.IsSuccess)
      Console.WriteLine("Error returned for the instance : " + instance.InstanceId.ToString() + " - " + result.Error.ErrorMessage);
  }

  /// <summary>
  /// Get DgnConnection.
  /// </summary>
  /// <returns></returns>
  public Bentley.ECSystem.Repository.RepositoryConnection DgnConnection() {
    // Throws if Open has not been called, because dgn_connection_ is still null.
    return dgn_connection_.Connection;
  }

  /// <summary>
  /// Get DgnDesignSyncService.
  /// </summary>
  /// <returns></returns>
  public Bentley.DesignSync.DesignSyncConnection DgnSyncConnection() {
    return m_dgn_sync_connection;
  }

  /// <summary>
  /// Query all instances from repository.
  /// </summary>
  /// <returns>The list of geometry instances.</returns>
  public IList<IECInstance> QueryAll() {
    // Queries instances of the Civil.01.01 class only, with no filter; Open must run first.
    return m_dgn_sync_connection.QueryAll(new string[] { "Civil.01.01" }, null);
  }

  /// <summary>
  /// Open the SyncConnection for a dgn file name.
  /// </summary>
  /// <param name="name">The name of the Dgn file.</param>
  /// <returns>true if the connection is valid, else false.</returns>
  public bool Open(string name) {
    // The order matters: the session must exist before DesignSyncHelper.Open, and the repository
    // connection before the sync service is made from it.
    m_batchExecutionController = new BatchExecutionController<IECInstance>(false);
    m_batchExecutionController.ExecutionResultAvailable += batchController_ExecutionResultAvailable;
    m_session = new Session();
    connection_ = new DesignSyncConnection();
    dgn_connection_ = new RepositoryConnection();
    // ConnectionInfo(0) and the final true are passed as given; the plugin is
    // Bentley.DgnECPlugin3.
    dgn_connection_.Connection = DesignSyncHelper.Open(m_session.session(), "Bentley.DgnECPlugin3", name, new Bentley.ECSystem.Repository.ConnectionInfo(0), true);
    m_dgn_sync_connection = DesignSyncConnectionServiceFactory.CreateInstance(connection_, dgn_connection_.Connection);
    // Only the repository connection is checked; the sync service created above is not.
    return dgn_connection_.IsValid();
  }

  /// <summary>
  /// Update the repository with the changeset.
  /// </summary>
  /// <param name="cgSet">The change set contain instances and old instances.</param>
  public void UpdateRepository(ChangeSet cgSet) {
    // A fixed title is passed because commit messages are mandatory.
    UpdateRepository(cgSet, "Populate repository");
  }

  /// <summary>
  /// Update the repository with the changeset.
  /// </summary>
  /// <param name="cgSet">The change set contain instances and old instances.</param>
  /// <param name="title">The title of the changed set.</param>
  public void UpdateRepository(ChangeSet cgSet, string title) {
    // Results go through the shared batch controller, so failures are only logged by the handler.
    m_dgn_sync_connection.UpdateRepository(cgSet, title, WriteModifiers.None, null, null, m_batchExecutionController, null, null, false);
  }

  /// <summary>
  /// Initialize changeset.
  /// </summary>
  /// <param name="name">The name of the new change set.</param>
  public void Initialize(string name) {
    m_dgn_sync_connection.Initialize(name);
  }

  /// <summary>
  /// Determine if this sync connection is valid.
  /// </summary>
  /// <returns>value</returns>
  public bool isValid() {
    // Safe to call before Open, since a null connection returns false.
    return (dgn_connection_ != null && dgn_connection_.IsValid() ? true : false);
  }
} 
}
