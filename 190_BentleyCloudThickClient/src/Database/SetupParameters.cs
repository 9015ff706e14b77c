using System.Reflection;

namespace Bentley.Cloud.ThickClient.Database
{
    /// <summary>
    /// Names the schema script that DatabaseUpgrade runs and the schema whose version the EimVersion table keeps.
    /// </summary>
    public class SetupParameters
    {
        /// <param name="scriptFileName">file name of the script; as an embedded resource, the end of the resource name</param>
        /// <param name="scriptDirectory">folder holding the script file when it is not a resource (null: the current folder)</param>
        /// <param name="schemaName">the SchemaName row in EimVersion</param>
        /// <param name="scriptIsResource">true to read the script from ResourceAssembly</param>
        public SetupParameters(string scriptFileName, string scriptDirectory, string schemaName, bool scriptIsResource)
        {
            ScriptFileName = scriptFileName;
            ScriptDirectory = scriptDirectory;
            SchemaName = schemaName;
            ScriptIsResource = scriptIsResource;
        }

        public string ScriptFileName { get; }
        public string ScriptDirectory { get; }
        public string SchemaName { get; }
        public bool ScriptIsResource { get; }
        public Assembly ResourceAssembly { get; set; }
    }
}
