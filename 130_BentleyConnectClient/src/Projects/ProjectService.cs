/*
 * Runs the user manager's project calls on background tasks so that callers can await them.
 * GetProjects keeps the last loaded list in a field, and AddProjectToMRUList looks up missing
 * project names in that list, so it can only resolve names after GetProjects has run. Loading and
 * searching log errors and return an empty list instead of throwing.
 */
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Cloud.Interface;
using Bentley.Connect.Client.Framework;
using Common.Logging;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bentley.Connect.Client.Projects
{
    public class ProjectService : IProjectService
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ProjectService));
        /// <summary>
        /// Replaced, not merged, by each successful GetProjects call, and read by
        /// AddProjectToMRUList to find project names.
        /// </summary>
        private List<IWSGProjectInfo> m_wsgProjects = new List<IWSGProjectInfo>();

        public async Task<IEnumerable<IWSGProjectInfo>> GetProjects(bool flushCache = false, bool myProjectsOnly = false)
        {
            try
            {
               if (flushCache)
                    m_wsgProjects.Clear();

                await Task.Run(() =>
                {
                    // The field is reloaded on every call whether or not flushCache is set, so
                    // clearing only matters if this load throws.
                    m_wsgProjects = Manager.GetManager().UserManager.GetProjects(myProjectsOnly);
                });

                return m_wsgProjects;
            }
            catch (System.Exception ex)
            {
                s_logger.Error("Error loading projects", ex);
            }
            // Reached only after a logged failure; the cached list keeps its earlier contents, or
            // stays empty if flushCache cleared it.
            return new List<IWSGProjectInfo>(); //dummy blank value
        }

        public async Task<IEnumerable<IWSGProjectInfo>> FindProject(string searchString)
        {
            try
            {
                List<IWSGProjectInfo> projects = new List<IWSGProjectInfo>();
                await Task.Run(() =>
                {
                    // Search results are not stored in the cached list, so they cannot supply
                    // names to AddProjectToMRUList.
                    projects = Manager.GetManager().UserManager.FindProject(searchString); ;
                });
                return projects;
            }
            catch (System.Exception ex)
            {
                s_logger.Error("Error loading projects", ex);
            }
            return new List<IWSGProjectInfo>(); //dummy blank value
        }


        public async Task UpdateProjectFavoriteValue(string projectId, bool isFavorite)
        {
            await Task.Run(() =>
            {
                //Add or remove as Favorite.
                if (isFavorite)
                {
                    // The timing logger is disposed when the block ends, so it measures only the
                    // manager call.
                    using (new OperationTimeLogger("Adding Project to Favorite"))
                    {
                        Manager.GetManager().UserManager.AddProjectToFavorite(projectId);
                    }
                }
                else
                {
                    using (new OperationTimeLogger("Removing Project from Favorite"))
                    {
                        Manager.GetManager().UserManager.RemoveProjectFromFavorite(projectId);
                    }
                }

                //also mark project in the MRU list - this will refresh the MRU list to make favourite last too                
                AddProjectToMRUList(projectId);
            });
        }

        public async Task AddProjectToMRUList(string projectId, string projectName = null)
        {
            await Task.Run(() =>
            {
                string name = projectName;
                // With no name given, the id must be in the last loaded list; for an id missing
                // from it, the method logs at debug level and returns without adding the project
                // to the recent list.
                if (null == name)
                {
                    //find from name in complete list.
                    var fullProject = m_wsgProjects.Where(p => p.Id == projectId).FirstOrDefault();

                    if (null == fullProject)
                    {
                        s_logger.Debug($"Project '{projectId}' could not be found in list. Need name for call.");
                        return;
                    }

                    name = fullProject.Name;
                }

                using (new OperationTimeLogger("Adding Project to Recent"))
                {
                    Manager.GetManager().UserManager.AddProjectToMRU(projectId, name);
                }
            });
        }
    }
}
