/*
 * Finds a project's local sync folder by looking up its id in the local sync database. The
 * constructor opens that database only if its directory exists. It stores the database in a static
 * field that all instances share. GetProjectFolderPath returns null if no database was opened or
 * no row lists the id.
 */
using System;
using System.Linq;
using System.IO;
using Bentley.Connect.Client.ProjectShareSync.Sync;


namespace Bentley.Connect.Client.ProjectShareSync.projectShareExtensions
{
    public class SyncProjectDbExtensions
    {
        private static SyncProjectsDb m_syncProjectDb;
        public SyncProjectDbExtensions()
        {
            string localSyncDbPath = UserConfiguration.GetLocalDbPath();

            if (Directory.Exists(localSyncDbPath))
            {
                m_syncProjectDb = new SyncProjectsDb(localSyncDbPath);
            }
        }

        public string GetProjectFolderPath(string projectId)
        {
            if (m_syncProjectDb == null)
            {
                return null;
            }

            var collection = m_syncProjectDb.GetSyncProjects();
            // Find returns the first matching row, or null when none match.
            var projectsWithProjectIdCol = collection.ToList().Find(delegate (System.Collections.Specialized.NameValueCollection row)
            {                
                // Rows with no "projectId" values do not match.
                return row.GetValues("projectId")?.Contains(projectId) == true;
            });

            if (projectsWithProjectIdCol != null && projectsWithProjectIdCol.Count > 0)
            {
                // A "withProjectId" value of exactly "1" sets the flag passed to
                // ProjectNameWrapper.Wrap. The wrapped name is joined under the local share
                // folder.
                return Path.Combine(UserConfiguration.GetLocalShareFolderPath(), ProjectNameWrapper.Wrap(projectsWithProjectIdCol?["projectname"], (projectsWithProjectIdCol?["withProjectId"] == "1"), projectsWithProjectIdCol?["projectid"]));
            }

            return null;
        }
    }
}
