/*
 * Request bodies for an MRU entry and a favorite. Their constructors pre-fill the nested instance
 * with schemaName "GlobalSchema" and a fixed className, so callers set only the project data or
 * the instanceId.
 */
#define LOGGING_VS

using Newtonsoft.Json;

#region Using directives

#endregion Using directives
namespace Bentley.Connect.Client.CloudLib.Cloud
{
    internal class MRURestObject
    {
        internal class Instance
        {
            public Instance()
            {
                schemaName = "GlobalSchema";
                className = "ProjectMRU";
                // Created up front so callers can set ProjectName and ProjectGuid without a null
                // check.
                properties = new Properties();
            }

            public string schemaName { get; set; }

            public string className { get; set; }

            public Properties properties { get; set; }
        }

        public class Properties
        {
            public string ProjectName { get; set; }

            public string ProjectGuid { get; set; }

        }

        public MRURestObject()
        {
            instance = new Instance();
        }

        public Instance instance { get; set; }
    };

    internal class FavoriteRestObject
    {
        internal class Instance
        {
            public Instance()
            {
                schemaName = "GlobalSchema";
                className = "ProjectFavorite_V5";
            }

            public string schemaName { get; set; }

            public string className { get; set; }
            /// <summary>
            /// Not set by the constructor, so it stays null until a caller assigns it.
            /// </summary>
            public string instanceId { get; set; }
        }

        public FavoriteRestObject()
        {
            instance = new Instance();
        }

        public Instance instance { get; set; }
    };
}
