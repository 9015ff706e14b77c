using Bentley.ECSystem.Repository;

namespace Bentley.DgnECPlugin
    {
    /// <summary>
    /// Manages the creation and management of repository connections
    /// Parameterized on the derived repository connection type to allow singleton management per-derived type of <see cref="RepositoryManager"/>
    /// </summary>
    public class DgnRepositoryManager : RepositoryManager<DgnRepositoryManager>
        {
        }
    }
