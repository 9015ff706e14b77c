using Bentley.ECSystem.Repository;

namespace Bentley.DGNECPlugin
{
    /// <summary>Which referenced models a connection reaches beside its own.</summary>
    public enum ReferenceModelScopeOptions
    {
        All,
        None,
        OnlyConnectionModel = None
    }

    /// <summary>Whether a connection looks for component types (schemas) when it opens.</summary>
    public enum DiscoverComponentTypesOptions
    {
        All,
        None,
        DiscoverOnlyGenericECPersistence,
        DiscoverOnlyMinimalECPersistence
    }

    /// <summary>How property enablers take part in searches on a connection.</summary>
    public enum PropertyEnablerSearchSupportOptions
    {
        None,
        Overwrite
    }

    /// <summary>
    /// The options of a connection to the DGN EC plug-in, carried to the repository service as a connection info,
    /// one field an option (the option's name as its value; Yes/No for the two switches).
    /// </summary>
    public partial class DgnECConnectionOptions
    {
        public DgnECConnectionOptions()
        {
            ReferenceModelScope = ReferenceModelScopeOptions.All;
            DiscoverComponentTypes = DiscoverComponentTypesOptions.All;
            PropertyEnablerSearchSupport = PropertyEnablerSearchSupportOptions.None;
            AllowEditing = true;
        }

        public ReferenceModelScopeOptions ReferenceModelScope { get; set; }
        public DiscoverComponentTypesOptions DiscoverComponentTypes { get; set; }
        public PropertyEnablerSearchSupportOptions PropertyEnablerSearchSupport { get; set; }
        public bool AllowEditing { get; set; }
        public bool ChangeNotifications { get; set; }

        /// <summary>A new connection info holding the options.</summary>
        public ConnectionInfo ConnectionInfoObject
        {
            get
            {
                ConnectionInfo info = new ConnectionInfo();
                info.Fields = new[]
                {
                    new ConnectionFieldInfo("ReferencedModels", ReferenceModelScope.ToString()),
                    new ConnectionFieldInfo("AllowEditing", AllowEditing ? "Yes" : "No"),
                    new ConnectionFieldInfo("ChangeNotifications", ChangeNotifications ? "Yes" : "No"),
                    new ConnectionFieldInfo("DiscoverComponentTypes", DiscoverComponentTypes.ToString()),
                    new ConnectionFieldInfo("PropertyEnablerSearchSupport", PropertyEnablerSearchSupport.ToString()),
                };
                return info;
            }
        }
    }
}
