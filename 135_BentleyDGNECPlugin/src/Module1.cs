using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.DGNECPlugin
{
    /// <summary>
    /// The plug-in's global functions that the ambiguity solver calls. An item is ambiguous when its instance id
    /// is carried by more than one EC instance of the model: a lookup by that id can't tell them apart. Solving
    /// keeps the id on its first instance and gives every other instance a new id.
    /// Instances are kept on the design file's elements as instance XML; their schemas are kept in the file's
    /// "ECSchema" table, an entry per schema full name (Name.MM.mm), or per name as 088 stores it, holding the schema XML as "Xml".
    /// </summary>
    internal class Module1
    {
        internal const string SchemaTable = "ECSchema";
        private static bool s_repositoryEventsDisabled;

        /// <summary>Stops repository change events until EnableRepositoryEvents.</summary>
        internal static void DisableRepositoryEvents()
        {
            s_repositoryEventsDisabled = true;
        }

        /// <summary>Switches repository change events back on and, when instances were converted, tells the listeners of the connection.</summary>
        internal static void EnableRepositoryEvents(RepositoryConnection connection, IDictionary<string, InstanceDesriptor> instanceDescriptors)
        {
            s_repositoryEventsDisabled = false;
            if (instanceDescriptors.Count > 0)
                RaiseRepositoryChanged(connection);
        }

        /// <summary>A new session's connection to the host's active model.</summary>
        internal static RepositoryConnection GetRepositoryConnection()
        {
            ECSession session = SessionManager.CreateSession();
            return RepositoryConnectionServiceFactory.GetService().Open(session, DgnECPersistence.PluginID, ECRepositoryConnectionHelper.ActiveModelLocation, null, null);
        }

        /// <summary>
        /// Adds a descriptor (of its first instance) for each ambiguous instance id of the connection's model; the id of
        /// an ambiguous instance that can't be written (its file is read-only) goes to readonlyInstances instead.
        /// </summary>
        internal static void CollectAmbiguousInstances(RepositoryConnection connection, IDictionary<string, InstanceDesriptor> instanceDescriptors, IList<string> readonlyInstances)
        {
            ModelData model = ECRepositoryConnectionHelper.GetModel(connection.RepositoryIdentifier.Location);
            Dictionary<string, IECInstance> first = new Dictionary<string, IECInstance>();
            foreach (ElementData element in model.LiveElements)
            {
                foreach (string xml in element.EcInstances)
                {
                    IECInstance instance = ReadInstance(model.File, xml);
                    string id = instance.InstanceId;
                    if (string.IsNullOrEmpty(id))
                        continue;
                    if (!first.ContainsKey(id))
                    {
                        first[id] = instance;
                        continue;
                    }
                    if (instanceDescriptors.ContainsKey(id) || readonlyInstances.Contains(id))
                        continue;
                    if (model.File.ReadOnly)
                        readonlyInstances.Add(id);
                    else
                        instanceDescriptors[id] = new InstanceDesriptor(first[id]);
                }
            }
        }

        /// <summary>Gives every instance but the first of each ambiguous id a new id, and saves the design file.</summary>
        internal static void ConvertInstances(RepositoryConnection connection, IDictionary<string, InstanceDesriptor> instanceDescriptors)
        {
            ModelData model = ECRepositoryConnectionHelper.GetModel(connection.RepositoryIdentifier.Location);
            HashSet<string> kept = new HashSet<string>();
            foreach (ElementData element in model.LiveElements)
            {
                for (int i = 0; i < element.EcInstances.Count; i++)
                {
                    XElement instance = XElement.Parse(element.EcInstances[i]);
                    string id = (string)instance.Attribute("instanceID");
                    if (null == id || !instanceDescriptors.ContainsKey(id) || kept.Add(id))
                        continue;
                    instance.SetAttributeValue("instanceID", Guid.NewGuid().ToString());
                    element.EcInstances[i] = instance.ToString(SaveOptions.DisableFormatting);
                }
            }
            if (instanceDescriptors.Count > 0)
            {
                model.File.Save();
                if (!s_repositoryEventsDisabled)
                    RaiseRepositoryChanged(connection);
            }
        }

        private static void RaiseRepositoryChanged(RepositoryConnection connection)
        {
            RepositoryChangeEventManager manager = new RepositoryChangeEventManager(connection);
            manager.OnRepositoryChanged(connection.RepositoryIdentifier);
            manager.TriggerRepositoryChangedEvent(RepositoryChangeClassification.Do);
        }

        /// <summary>An instance of the file, read with the schema its XML names (xmlns="Name.MM.mm") from the file's schema table.</summary>
        internal static IECInstance ReadInstance(DesignFileData file, string xml)
        {
            string schemaName = XElement.Parse(xml).Name.NamespaceName;
            Dictionary<string, Dictionary<string, string>> schemas;
            Dictionary<string, string> entry;
            string schemaXml;
            if (!file.Tables.TryGetValue(SchemaTable, out schemas) || !(schemas.TryGetValue(schemaName, out entry) || schemas.TryGetValue(schemaName.Split('.')[0], out entry)) || !entry.TryGetValue("Xml", out schemaXml))
                throw new InvalidOperationException("Schema " + schemaName + " is not in the design file.");
            IECSchema schema = new ECSchemaXmlStringReader(schemaXml).Deserialize();
            return new ECInstanceXmlStringReader(schema, xml).Deserialize();
        }
    }
}
