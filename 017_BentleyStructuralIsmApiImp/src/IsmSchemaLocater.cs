using System;
using System.Reflection;
using System.IO;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Finds schema files in a Schemas folder one level above the folder of the running assembly.
    /// </summary>
    internal class IsmSchemaLocater : IECSchemaLocater
    {
        private readonly ECXmlSearchPathSchemaFileLocater m_schemaLocater;
        private readonly int m_priority;

        public IsmSchemaLocater(bool register)
        {
            // Schemas are looked up in the ..\\Schemas directory relative to this assembly
            string currentAssemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string grandParentDirectory = Path.GetDirectoryName(currentAssemblyDirectory);
            // For example, an assembly in C:\App\bin uses C:\App\Schemas\.
            string schemaDir = grandParentDirectory + "\\Schemas\\";

            m_schemaLocater = new ECXmlSearchPathSchemaFileLocater(schemaDir);
            m_priority = 0;

            if (register)
                Register();
        }

        public void Register()
        {
            // The check avoids registering the same locater twice.
            if (!ECObjects.ECObjects.IsSchemaLocaterRegistered(this))
                ECObjects.ECObjects.AddSchemaLocater(this);
        }

        public void Unregister()
        {
            if (ECObjects.ECObjects.IsSchemaLocaterRegistered(this))
                ECObjects.ECObjects.RemoveSchemaLocater(this);
        }

        public IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema = null, object context = null)
        {
            IECSchema schema = m_schemaLocater.LocateSchema(schemaName, versionMajor, versionMinor, matchType, parentSchema, context);
            return schema;
        }

        //
        // Returns the priority for the locater. The locater that returns the lowest value for a given context 
        // will be the first one asked to find a schema.
        //
        // Params:
        // context - Context passed in from ECObjects.CreateSchemaCache
        //
        public virtual int GetPriority(Object context)
        {
            // Always 0, so under the lowest-first rule this locater ranks ahead of any locater
            // with a higher priority.
            return m_priority;
        }

    }
}
