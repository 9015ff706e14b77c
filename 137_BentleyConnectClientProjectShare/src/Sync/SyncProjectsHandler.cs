/*
 * Matches the cloud list of sync projects against the local sync database, then runs one
 * synchronization per cloud project. Handle builds the services, database and folder state, and
 * passes a callback that creates a Synchronizer for one project and reports its statistics.
 * HandleSyncProjectsInternal adds, renames and removes local records and folders. Each project
 * gets a folder name, with its id as a suffix when another project already holds that name.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Bentley.Connect.Client.ProjectShareSync.DataModel;
using Bentley.Connect.Client.ProjectShareSync.DFT;
using System.Text.RegularExpressions;

namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
  public class SyncProjectsHandler
  {
    /// <summary>
    /// Handle the synchronization of all the sync projects.
    /// </summary>
    /// <param name="token">Access token with enough right to do the job</param>
    /// <param name="userId">User id of the person doing the synchronization</param>
    /// <param name="basePath">The root path in which to process the sync jobs</param>
    /// <param name="localDbPath">The local cache of information about review files for each project.</param>
    /// <param name="serviceUrl">The url of the local ProjectShare SignalR service</param>
    public static void Handle(string token, string userId, string basePath, string localDbPath, string serviceUrl, bool dftEnabled, ILimits limits, Action<string> logAction, Action<SyncStatistics, string> notificationHandler)
    {
      // The sync projects database is created inside localDbPath, so the folder must exist first.
      Directory.CreateDirectory(localDbPath);
      var fileService = new FileService();
      var blobService = new BlobService(fileService, new BlockBlobHelper());
      var evaluator = new Evaluator();
      var deltaEngine = new DeltaEngine(fileService, blobService, evaluator);
      var dft = new DFT.DFT(dftEnabled, deltaEngine, blobService, fileService, evaluator);

      var projectShareService = new ProjectShareService(new SyncRequest(token, logAction), userId, serviceUrl, logAction);
      
      var syncProjectsDb = new SyncProjectsDb(localDbPath);

      var syncProjectsDirectoryState = new SyncProjectsDirectoryState(basePath, logAction);

      HandleSyncProjectsInternal(projectShareService, syncProjectsDb, syncProjectsDirectoryState,
        (projectId, projectName, withProjectId) =>
        {
          // A fresh LocalDb and directory state are built for each project, while the services,
          // dft and limits are shared by all runs.
          var localDb = new LocalDb(localDbPath, projectId);
          var directoryState = new LocalDirectoryState(basePath, logAction) { ProjectName = projectName, WithProjectId = withProjectId };
          var synchronizer = new Synchronizer(localDb, projectShareService, directoryState, dft, limits, logAction);
          var syncStatistics = synchronizer.Process(projectId);
          notificationHandler(syncStatistics, projectName);
          localDb.Close();
        });
    }

    public static void HandleSyncProjectsInternal(IProjectShareService projectShareService, ISyncProjectsDb syncProjectsDb, ISyncProjectsDirectoryState syncProjectsDirectoryState, 
      Action<string, string, bool> createAndRunSync)
    {
      // Maps project id to its stored name and its suffix flag. localProjectNames holds names in
      // use without a suffix; a name found there forces the suffix on any later project.
      var localSyncProjects = new Dictionary<string, Tuple<string, bool>>();
      var localProjectNames = new HashSet<String>();
      var localDbPath = UserConfiguration.GetLocalDbPath();
      var unsupportedCharacters = new Regex("[:|?*\\\"]+");
      //Get sync projects from local Db. Delete sync projects with unsupported filename characters
      foreach (var localSyncProject in syncProjectsDb.GetSyncProjects())
      {
        // Records whose name contains : | ? * or a quote are dropped together with their db file.
        // They are then absent below, so a project the cloud still lists is added again.
        if (unsupportedCharacters.IsMatch(localSyncProject["projectname"]))
        {
          syncProjectsDb.DeleteSyncProject(localSyncProject["projectid"]);
          syncProjectsDirectoryState.DeleteProjectDbFile(localDbPath, localSyncProject["projectid"]);
        }
        else
        {
          // The flag is stored as an integer and read back as text, so "1" means true.
          localSyncProjects[localSyncProject["projectid"]] = new Tuple<string, bool>(localSyncProject["projectname"], localSyncProject["withProjectId"] == "1");
          if (localSyncProject["withProjectId"] == "0")
          {
            localProjectNames.Add(localSyncProject["projectname"]);
          }
        }
      }

      // Each cloud project found locally is removed from this copy, leaving only the projects gone
      // from the cloud.
      var projectsToRemove = new Dictionary<string, Tuple<string, bool>>(localSyncProjects);

      try
      {
        foreach (var projectId in projectShareService.GetSyncProjects())
        {
          projectShareService.ProjectId = projectId;
          var projectInfo = projectShareService.GetFolder(projectId);
          if (null == projectInfo)
            continue;

          // For example, "A:B?" becomes "AB_renamed".
          if(unsupportedCharacters.IsMatch(projectInfo.FolderName))
          {
            projectInfo.FolderName = unsupportedCharacters.Replace(projectInfo.FolderName, "") + "_renamed";
            localProjectNames.Add(projectInfo.FolderName);
          }

          var withProjectId = false;

          if (!localSyncProjects.ContainsKey(projectId))
          {
            // cloud project added
            withProjectId = localProjectNames.Contains(projectInfo.FolderName);
            syncProjectsDb.InsertSyncProject(projectId, projectInfo.FolderName, withProjectId);

            if (!withProjectId)
            {
              localProjectNames.Add(projectInfo.FolderName);
            }
          }
          else
          {
            withProjectId = localSyncProjects[projectId].Item2;
            if (localSyncProjects[projectId].Item1 != projectInfo.FolderName)
            {
              // cloud project renamed
              withProjectId = localProjectNames.Contains(projectInfo.FolderName);
              // The folder moves before the record is updated. If Move throws, the record keeps
              // the old name and the rename is tried again on the next pass.
              syncProjectsDirectoryState.Move(localSyncProjects[projectId].Item1, localSyncProjects[projectId].Item2, projectInfo.FolderName, withProjectId, projectId);
              syncProjectsDb.UpdateSyncProject(projectId, projectInfo.FolderName, withProjectId);
              if (!withProjectId)
              {
                localProjectNames.Add(projectInfo.FolderName);
              }
            }
            else if (withProjectId && !localProjectNames.Contains(projectInfo.FolderName))
            {
              // cloud tries to return back to original name
              withProjectId = false;
              syncProjectsDirectoryState.Move(localSyncProjects[projectId].Item1, localSyncProjects[projectId].Item2, projectInfo.FolderName, false, projectId);
              syncProjectsDb.UpdateSyncProject(projectId, projectInfo.FolderName, false);
              localProjectNames.Add(projectInfo.FolderName);
            }
            projectsToRemove.Remove(projectId);
          }

          createAndRunSync(projectId, projectInfo.FolderName, withProjectId);
        }
        // cloud project deleted
        foreach (var project in projectsToRemove)
        {
          // A SyncException thrown anywhere in the try ends the pass before this loop, so no local
          // project is deleted.
          syncProjectsDb.DeleteSyncProject(project.Key);
          syncProjectsDirectoryState.DeleteProjectDbFile(localDbPath, project.Key);
          syncProjectsDirectoryState.Delete(project.Value.Item1, project.Value.Item2, project.Key);
        }
      }
      catch (SyncException)
      {
        // error occurred during acquiring list of sync projects - could affect local projects
      }
    }
  }
}
