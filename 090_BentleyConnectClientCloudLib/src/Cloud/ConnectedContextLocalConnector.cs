/*
 * Serves project lists from local JSON files through the IProjectSpaceConnector interface.
 * GetProjects and GetMyProjects read the file named by the LocalProjectDataFile app setting, or
 * its _MyProjects sibling. They turn each deserialized ProjectContext into a WSGProjectInfo and
 * hand the list to GetFavoriteAndMRUProjects, which reads the _Favorite and _Recent siblings to
 * flag or append entries. No project data is kept between calls, so every call rereads the files.
 * The other interface members throw NotSupportedException, and disposal only sets a flag.
 */
#define LOGGING_COMMON

#region Using directives

using System;
using System.IO;

using Common.Logging;
using Newtonsoft.Json;

using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Configuration;
using System.Net.Http;
using Bentley.Discovery.Buddi.Client;
using Bentley.Cloud.ThickClient.Util;
using Microsoft.AspNet.SignalR.Client;
using Bentley.Cloud.ThickClient;
using Bentley.Connect.Cloud.Interface;
using System.IdentityModel;
using System.IdentityModel.Tokens;
using System.Linq;
using Bentley.Connect.Advisor.Entity;
using System.Runtime.Caching;
using Bentley.Connect.Client.CloudLib.Model;

using System.Net.Http.Headers;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using System.Globalization;

#endregion Using directives

namespace Bentley.Connect.Client.CloudLib.Cloud
{
    internal class ConnectedContextLocalConnector : IProjectSpaceConnector
    {
        #region ICloudServiceConnector

        #region IDisposable

        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ConnectedContextLocalConnector));

        /// <summary>
        /// Lets Dispose(bool) run its body once; later calls find it set and do nothing.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// The connector holds no resources, so whichever way it is called, its only effect is
        /// setting disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed 
                // and unmanaged resources. 
                if (disposing)
                {
                    // Dispose managed resources.
                }

                // Note disposing has been done.
                disposed = true;
            }
        }

        #endregion IDisposable

        #endregion ICloudServiceConnector

        public ConnectedContextLocalConnector() { }

        public ClientUserAgent UserAgent
        {
            // Throws on every read, so callers cannot use UserAgent with this connector.
            get { throw new NotSupportedException(); }
        }

        public CultureInfo UICulture
        {
            // Returns a new en-US culture on every read, whatever the machine or user culture is.
            get { return new CultureInfo("en-US"); }
        }

        public event EventHandler<CloudNotificationEventArgs> CloudNotificationEvent;

        /// <summary>
        /// Favorites and recent projects can only be read from files here; adding or removing
        /// through the interface throws.
        /// </summary>
        public void AddProjectToFavorite(string projectId)
        {
            throw new NotSupportedException();
        }

        public void AddProjectToMRU(string projectId, string projectName)
        {
            throw new NotSupportedException();
        }

        #region IDisposable

        /// <summary>
        /// Runs the shared dispose logic, then tells the runtime to skip finalization for this
        /// object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable

        public List<IWSGProjectInfo> FindProject(string name)
        {
            throw new NotSupportedException();
        }

        public SecurityToken GetAlternateRelyingPartyToken(SecurityToken bootstrapToken, string relyingPartyUrl)
        {
            throw new NotSupportedException();
        }

        public HttpClient GetClient()
        {
            throw new NotSupportedException();
        }

        public HttpClient GetClient(string relyingParty)
        {
            throw new NotSupportedException();
        }

        public HttpClient GetClient(SecurityToken token)
        {
            throw new NotSupportedException();
        }

        public IWSGProjectInfo GetProject(string id)
        {
            throw new NotSupportedException();
        }

        public Dictionary<string, string> GetProjectProperties(string projectId)
        {
            throw new NotSupportedException();
        }

        public Dictionary<string, string> GetProjectPropertyNames()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns an empty, non-null instances list when the file is missing or when reading or
        /// parsing throws. The exception is logged and swallowed, so callers cannot tell an
        /// unreadable file from an absent one.
        /// </summary>
        private ContextProjectList LoadLocalProjects(string testDataFilePath)
        {
            ContextProjectList projectList = new ContextProjectList();
            projectList.instances = new List<ProjectContext>();
            try
            {
                if ( false == System.IO.File.Exists(testDataFilePath))
                {
                    return projectList;
                }

                string jsonData = System.IO.File.ReadAllText(testDataFilePath);
                // The empty list built above is replaced only if deserialization returns; if it
                // throws, that empty list is what is returned below.
                projectList = JsonConvert.DeserializeObject<ContextProjectList>(jsonData);
                return projectList;
            }
            catch (Exception e)
            {
                s_logger.Error("Error loading test project data", e);
            }
            return projectList;
        }

        /// <summary>
        /// Builds the favorites path next to the main data file, so data\projects.json gives
        /// data\projects_Favorite.json. Returns null when the setting is absent or the main file
        /// does not exist, even if the favorites file itself exists.
        /// </summary>
        private string GetFavoritesFilePath()
        {
            string filePath = ConfigurationManager.AppSettings["LocalProjectDataFile"];
            if (null == filePath || false == System.IO.File.Exists(filePath))
            {
                return null;
            }
            return (System.IO.Path.GetDirectoryName(filePath) + "\\" + System.IO.Path.GetFileNameWithoutExtension(filePath) + "_Favorite" + System.IO.Path.GetExtension(filePath));
        }

        /// <summary>
        /// Same rule as GetFavoritesFilePath with the _Recent suffix: data\projects.json gives
        /// data\projects_Recent.json.
        /// </summary>
        private string GetRecentFilePath()
        {
            string filePath = ConfigurationManager.AppSettings["LocalProjectDataFile"];
            if (null == filePath || false == System.IO.File.Exists(filePath))
            {
                return null;
            }
            return (System.IO.Path.GetDirectoryName(filePath) + "\\" + System.IO.Path.GetFileNameWithoutExtension(filePath) + "_Recent" + System.IO.Path.GetExtension(filePath));
        }

        /// <summary>
        /// Same rule with the _MyProjects suffix; the result is null unless the main data file
        /// exists.
        /// </summary>
        private string GetMyProjectsFilePath()
        {
            string filePath = ConfigurationManager.AppSettings["LocalProjectDataFile"];
            if (null == filePath || false == System.IO.File.Exists(filePath))
            {
                return null;
            }
            return (System.IO.Path.GetDirectoryName(filePath) + "\\" + System.IO.Path.GetFileNameWithoutExtension(filePath) + "_MyProjects" + System.IO.Path.GetExtension(filePath));
        }

        /// <summary>
        /// Get all projects from the local project data file
        /// </summary>
        /// <returns>List of the local projects, with favorite and MRU flags set</returns>
        public List<IWSGProjectInfo> GetProjects()
        {
            List<WSGProjectInfo> projectList = new List<WSGProjectInfo>();
            ContextProjectList projectListDto = new ContextProjectList();
            projectListDto.instances = new List<ProjectContext>();

            // The setting is reread on each call. A null or missing path leaves the list empty,
            // and the result stays empty because GetFavoriteAndMRUProjects does nothing for an
            // empty list.
            string filePath = ConfigurationManager.AppSettings["LocalProjectDataFile"];
            if (null != filePath && System.IO.File.Exists(filePath))
            {
                s_logger.Debug("Loading Local Project Data from file '" + filePath + "'");
                projectListDto = LoadLocalProjects(filePath);
            }

            foreach (var project in projectListDto.instances)
            {
                projectList.Add(ProjectExtensions.ProjectToWSG(project));
            }
            // Changes projectList in place: it flags matching entries and may append favorite or
            // recent projects that are not in the main file.
            GetFavoriteAndMRUProjects(projectList);
            // ToList with the interface type argument copies into a new List<IWSGProjectInfo>,
            // since a List<WSGProjectInfo> cannot be returned as that type directly.
            return projectList.ToList<IWSGProjectInfo>();
        }

        /// <summary>
        /// Get the projects from the local "my projects" data file
        /// </summary>
        /// <returns>List of the local projects marked as invited, with favorite and MRU flags set</returns>
        public List<IWSGProjectInfo> GetMyProjects()
        {
            List<WSGProjectInfo> projectList = new List<WSGProjectInfo>();
            ContextProjectList projectListDto = new ContextProjectList();
            projectListDto.instances = new List<ProjectContext>();

            string filePath = GetMyProjectsFilePath();
            if (null != filePath && System.IO.File.Exists(filePath))
            {
                s_logger.Debug("Loading Local Project Data from file '" + filePath + "'");
                projectListDto = LoadLocalProjects(filePath);
            }

            foreach (var project in projectListDto.instances)
            {
                WSGProjectInfo projInfo = ProjectExtensions.ProjectToWSG(project);
                // Every project read from the _MyProjects file is marked as an invitation.
                // Projects appended afterwards from the favorite or recent files are not marked.
                projInfo.HasInvitedMe = true;
                projectList.Add(projInfo);
            }
            GetFavoriteAndMRUProjects(projectList);
            return projectList.ToList<IWSGProjectInfo>();
        }

        /// <summary>
        /// Reads the _Favorite sibling file and returns an empty list when it is missing,
        /// unreadable or not resolvable.
        /// </summary>
        private List<IWSGProjectInfo> GetFavoriteProjects()
        {
            List<IWSGProjectInfo> projectList = new List<IWSGProjectInfo>();
            ContextProjectList projectListDto = new ContextProjectList();
            projectListDto.instances = new List<ProjectContext>();

            string filePath = GetFavoritesFilePath();
            if (null != filePath && System.IO.File.Exists(filePath))
            {
                s_logger.Debug("Loading Local Project Favorites Data from file '" + filePath + "'");
                projectListDto = LoadLocalProjects(filePath);
            }

            projectListDto.instances.ForEach(pctxt => projectList.Add(ProjectExtensions.ProjectToWSG(pctxt)));
            
            return projectList.ToList<IWSGProjectInfo>();
        }
        /// <summary>
        /// Reads the _Recent sibling file under the same empty-list rules as GetFavoriteProjects.
        /// </summary>
        private List<IWSGProjectInfo> GetMRUProjects()
        {
            List<IWSGProjectInfo> projectList = new List<IWSGProjectInfo>();
            ContextProjectList projectListDto = new ContextProjectList();
            projectListDto.instances = new List<ProjectContext>();

            string filePath = GetRecentFilePath();
            if (null != filePath && System.IO.File.Exists(filePath))
            {
                s_logger.Debug("Loading Local Project MRU Data from file '" + filePath + "'");
                projectListDto = LoadLocalProjects(filePath);
            }

            projectListDto.instances.ForEach(pctxt => projectList.Add(ProjectExtensions.ProjectToWSG(pctxt)));

            return projectList.ToList<IWSGProjectInfo>();
        }

        /// <summary>
        /// Merges the favorite and recent files into the given list by Id: a match gets its flag
        /// set, and an unmatched project is flagged and appended. Favorites are merged first, so a
        /// recent entry can match a favorite appended just before. For example, list [A], favorites
        /// [A, B] and recent [B, C] give A favorite, B favorite and MRU, and C MRU, in the order A,
        /// B, C.
        /// </summary>
        private void GetFavoriteAndMRUProjects(List<WSGProjectInfo> projectInfoList)
        {
            // An empty input list is left unchanged, so projects found only in the favorite or
            // recent files never appear.
            if (0 < projectInfoList.Count)
            {
                List<IWSGProjectInfo> favoriteProjectsList = GetFavoriteProjects();

                foreach (var proj in favoriteProjectsList)
                {
                    // FindIndex returns the first entry with this Id, so when Ids are duplicated
                    // only that first entry is flagged.
                    int foundid = projectInfoList.FindIndex(x => x.Id == proj.Id);
                    if (-1 != foundid)
                    {
                        projectInfoList[foundid].IsFavorite = true;
                    }
                    else
                    {
                        // Only objects that are concrete WSGProjectInfo can be appended, because
                        // that is the list's element type; any other entry is skipped.
                        WSGProjectInfo protoProj = proj as WSGProjectInfo;
                        if (null != protoProj)
                        {
                            protoProj.IsFavorite = true;
                            projectInfoList.Add(protoProj);
                        }
                    }
                }
                
                List<IWSGProjectInfo> mruProjectsList = GetMRUProjects();

                foreach (var proj in mruProjectsList)
                {
                    // This search also covers favorites appended in the loop above, so a project
                    // in both files is added once and carries both flags.
                    int foundid = projectInfoList.FindIndex(x => x.Id == proj.Id);
                    if (-1 != foundid)
                    {
                        projectInfoList[foundid].IsMRU = true;
                    }
                    else
                    {
                        WSGProjectInfo protoProj = proj as WSGProjectInfo;
                        if (null != protoProj)
                        {
                            protoProj.IsMRU = true;
                            projectInfoList.Add(protoProj);
                        }
                    }
                }
            }
        }

        public string ICloudServiceConnectorGetServiceRelyingPartyFromUrl(string url)
        {
            throw new NotSupportedException();
        }

        public bool ProjectExists(string name)
        {
            throw new NotSupportedException();
        }

        public string RegisterProject(string number, string name, string location, double latitude, double longitude, int industryId, int assetId)
        {
            throw new NotSupportedException();
        }

        public void RemoveProjectFromFavorite(string projectId)
        {
            throw new NotSupportedException();
        }

        public void SendNotificationMessage(string title, string message)
        {
            throw new NotSupportedException();
        }

        public void UnregisterProject(string projectGuid)
        {
            throw new NotSupportedException();
        }
    }
}
