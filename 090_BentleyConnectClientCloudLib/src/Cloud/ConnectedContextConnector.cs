using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.CloudLib.Model;
using Bentley.Connect.Cloud.Interface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Bentley.Connect.Client.CloudLib.Cloud
{
    /// <summary>
    /// The user's projects (connected contexts) through the web service gateway, in the same instance format that
    /// the local connector reads from files: the repository "{gateway}/v2.5/Repositories/ConnectedContext/ConnectedContext"
    /// answers "Project" (all), "Project?isMember=true" (the user's), "Project?isFavorite=true" and "Project?isMRU=true",
    /// "Project/{id}", "Project?$filter=Name+eq+'…'" and "ProjectPropertyTranslation"; a project is registered by a
    /// POST of a ProjectUpdate to "Project", marked favourite or recent by a POST of its CustomOptions to
    /// "Project/{id}", and unregistered by a DELETE of "Project/{id}".
    /// </summary>
    public class ConnectedContextConnector : CloudServiceConnector, IProjectSpaceConnector
    {
        public ConnectedContextConnector(string gatewayUrl, RequestTokenDelegate tokenRequestFunction, ClientUserAgent userAgent)
            : base(gatewayUrl, tokenRequestFunction, userAgent)
        {
        }

        private string Repository => BaseURL + "/v2.5/Repositories/ConnectedContext/ConnectedContext";

        private string Get(string path)
        {
            return GetJson(Repository + "/" + path);
        }

        private List<ProjectContext> Projects(string path)
        {
            return JsonConvert.DeserializeObject<ContextProjectList>(Get(path))?.instances ?? new List<ProjectContext>();
        }

        private string Post(string path, object body)
        {
            return PostJson(Repository + "/" + path, body);
        }

        public List<IWSGProjectInfo> GetProjects()
        {
            return WithFavoritesAndRecent(Projects("Project").Select(p => p.ProjectToWSG()).ToList());
        }

        public List<IWSGProjectInfo> GetMyProjects()
        {
            var mine = Projects("Project?isMember=true").Select(p => p.ProjectToWSG()).ToList();
            mine.ForEach(p => p.HasInvitedMe = true);
            return WithFavoritesAndRecent(mine);
        }

        /// <summary>Marks the favourite and recently used projects in the list, adding those it lacks.</summary>
        private List<IWSGProjectInfo> WithFavoritesAndRecent(List<WSGProjectInfo> projects)
        {
            foreach (var mark in new[] { Tuple.Create("Project?isFavorite=true", true), Tuple.Create("Project?isMRU=true", false) })
            {
                foreach (WSGProjectInfo marked in Projects(mark.Item1).Select(p => p.ProjectToWSG()))
                {
                    WSGProjectInfo project = projects.FirstOrDefault(p => p.Id == marked.Id);
                    if (project == null)
                        projects.Add(project = marked);
                    if (mark.Item2)
                        project.IsFavorite = true;
                    else
                        project.IsMRU = true;
                }
            }
            return projects.ToList<IWSGProjectInfo>();
        }

        public IWSGProjectInfo GetProject(string id)
        {
            return Projects("Project/" + Uri.EscapeDataString(id)).Select(p => p.ProjectToWSG()).FirstOrDefault();
        }

        public List<IWSGProjectInfo> FindProject(string name)
        {
            return Projects("Project?$filter=Name+eq+'" + Uri.EscapeDataString((name ?? string.Empty).Replace("'", "''")) + "'")
                .Select(p => p.ProjectToWSG()).ToList<IWSGProjectInfo>();
        }

        public bool ProjectExists(string name)
        {
            return FindProject(name).Any();
        }

        /// <summary>The project's properties as texts, by property name.</summary>
        public Dictionary<string, string> GetProjectProperties(string projectId)
        {
            JObject project = (JObject)JObject.Parse(Get("Project/" + Uri.EscapeDataString(projectId)))["instances"]?.FirstOrDefault();
            var properties = new Dictionary<string, string>();
            if (project?["properties"] is JObject values)
                foreach (JProperty p in values.Properties())
                    properties[p.Name] = p.Value.Type == JTokenType.Null ? null : p.Value.ToString();
            return properties;
        }

        /// <summary>The display names of the project properties, in the user's language, by property name.</summary>
        public Dictionary<string, string> GetProjectPropertyNames()
        {
            TranslatedRoot root = JsonConvert.DeserializeObject<TranslatedRoot>(Get("ProjectPropertyTranslation"));
            return (root?.instances ?? new List<TranslatedPropertyInstance>())
                .Where(i => i.properties?.Key != null)
                .GroupBy(i => i.properties.Key)
                .ToDictionary(g => g.Key, g => g.First().properties.DisplayName);
        }

        public string RegisterProject(string number, string name, string location, double latitude, double longitude, int industryId, int assetId)
        {
            var update = new ProjectUpdate
            {
                instance = new ProjectContext
                {
                    schemaName = "ConnectedContext",
                    className = "Project",
                    properties = new ProjectContextProperties
                    {
                        Number = number, Name = name, Location = location,
                        Latitude = latitude.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        Longitude = longitude.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        Industry = industryId.ToString(), Type = assetId.ToString(), Status = 1
                    }
                }
            };
            var reply = JsonConvert.DeserializeAnonymousType(Post("Project", update), new { changedInstance = new { instanceAfterChange = new { instanceId = "" } } });
            return reply?.changedInstance?.instanceAfterChange?.instanceId;
        }

        public void UnregisterProject(string projectGuid)
        {
            DeleteResource(Repository + "/Project/" + Uri.EscapeDataString(projectGuid));
        }

        public void AddProjectToFavorite(string projectId) => Mark(projectId, null, new CustomOptions { isFavorite = true });
        public void RemoveProjectFromFavorite(string projectId) => Mark(projectId, null, new CustomOptions { isFavorite = false });
        public void AddProjectToMRU(string projectId, string projectName) => Mark(projectId, projectName, new CustomOptions { isMRU = true });

        private void Mark(string projectId, string projectName, CustomOptions options)
        {
            var update = new ProjectUpdate
            {
                instance = new ProjectContext
                {
                    instanceId = projectId, schemaName = "ConnectedContext", className = "Project",
                    properties = projectName == null ? null : new ProjectContextProperties { Name = projectName }
                },
                requestOptions = new RequestOptions { CustomOptions = options }
            };
            Post("Project/" + Uri.EscapeDataString(projectId), update);
        }
    }
}
