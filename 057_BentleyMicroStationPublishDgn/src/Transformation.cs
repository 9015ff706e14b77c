using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Bentley.ECObjects.Schema;

namespace Bentley.MicroStation.PublishDgn.TransformationControls
{
    /// <summary>
    /// One mapping of a published schema onto an evolved one. Mappings come only from a transformation workflow,
    /// which offers them through its helper; without one there are none.
    /// </summary>
    public class MapSchemaSettings
    {
        public IECSchema SourceSchema;
        public IECSchema EvolvedSchema;
        public string SourceSchemaFullName;
        public List<IECSchema> SourceSupplementalSchemas;
        public List<IECSchema> EvolvedSupplementalSchemas;

        /// <summary>Reads the mappings saved in a settings file (MapSchema elements); false when it holds none.</summary>
        public static bool LoadMapSchemaSettings(XmlDocument doc, List<MapSchemaSettings> list, List<IECSchema> handledSchemas, ref bool hideItemTypesWithNoItems)
        {
            XmlNodeList nodes = doc.SelectNodes("//MapSchema");
            foreach (XmlElement node in nodes)
                list.Add(new MapSchemaSettings { SourceSchemaFullName = node.GetAttribute("SourceSchema") });
            hideItemTypesWithNoItems = null != doc.SelectSingleNode("//HideItemTypesWithNoItems[.='true']");
            return 0 != nodes.Count;
        }

        /// <summary>Whether the schema is one of the EC standard schemas, which are never mapped.</summary>
        public static bool IsStandardSchema(IECSchema schema)
        {
            return schema.Name.EndsWith("_Standard", StringComparison.OrdinalIgnoreCase) || schema.Name.StartsWith("EditorCustomAttributes", StringComparison.Ordinal);
        }
    }
}

namespace Bentley.MicroStation.PublishDgn
{
    /// <summary>
    /// The schemas the registered persistence strategies handle; strategies register through a transformation
    /// workflow, which this session has none of.
    /// </summary>
    internal static class TransformUtility
    {
        internal static void CloseRepositoryConnectionAndSession()
        {
        }

        internal static List<IECSchema> GetSchemasHandledByRegisteredStrategies(SettingsManager settingsManager)
        {
            return new List<IECSchema>();
        }

        internal static List<IECSchema> GetAllHandledAndReferencedSchemas(List<IECSchema> handledSchemas)
        {
            return new List<IECSchema>(handledSchemas);
        }
    }

    /// <summary>The transformation settings panel of the publish dialog, shown only while transformations are available.</summary>
    public class TransformSettingsControl : UserControl
    {
        public TransformSettingsControl(SettingsManager settingsManager)
        {
            CurrentSettingsManager = settingsManager;
        }

        public SettingsManager CurrentSettingsManager { get; set; }
    }
}
