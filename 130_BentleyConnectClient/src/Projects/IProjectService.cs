// Written from its implementation (ProjectService) and caller (ProjectChooserViewModel): the user's projects,
// their search, favourites and recently used list.
using System.Collections.Generic;
using System.Threading.Tasks;
using Bentley.Connect.Cloud.Interface;

namespace Bentley.Connect.Client.Projects
{
    public interface IProjectService
    {
        Task<IEnumerable<IWSGProjectInfo>> GetProjects(bool flushCache = false, bool myProjectsOnly = false);
        Task<IEnumerable<IWSGProjectInfo>> FindProject(string searchString);
        Task UpdateProjectFavoriteValue(string projectId, bool isFavorite);
        Task AddProjectToMRUList(string projectId, string projectName = null);
    }
}
