/*
 * Stores synced projects locally: their id, name and whether the folder name includes the id, with
 * insert, update and delete by project id.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Bentley.Connect.Client.ProjectShareSync.DataModel;

namespace Bentley.Connect.Client.ProjectShareSync.Sync
{

    public interface ISyncProjectsDb
    {
        IEnumerable<NameValueCollection> GetSyncProjects();

        void InsertSyncProject(string projectId, string projectName, bool withProjectId);
        void UpdateSyncProject(string projectId, string projectName, bool withProjectId);
        void DeleteSyncProject(string projectId);
    }

}
