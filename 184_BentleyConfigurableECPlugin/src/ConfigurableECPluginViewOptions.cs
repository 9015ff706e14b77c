/*
 * Holds the choice of details view for each kind of selected node: schema, class, relationship
 * class, instance, several nodes at once, and search. Each choice is a plain field behind a
 * get/set property with no checks, so any value of the enum is stored as given. The class derives
 * from NamedValueAccessor, parameterised on itself, under the key given by the KeyName attribute.
 */
using Bentley.Collections;

namespace Bentley.ConfigurableECPlugin
    {
    /// <summary>
    /// The key string is the namespace-qualified name of this class.
    /// </summary>
    [KeyName("Bentley.ConfigurableECPlugin.ConfigurableECPluginViewOptions")]
    public class ConfigurableECPluginViewOptions : NamedValueAccessor<ConfigurableECPluginViewOptions, ConfigurableECPluginViewOptions>
        {
        /// <summary>
        /// Five of the six node kinds start out with the ECGrid view until a caller sets them.
        /// </summary>
        private ConfigurableECPluginDetailsType m_schemaNodeDetailsType = ConfigurableECPluginDetailsType.ECGrid;
        private ConfigurableECPluginDetailsType m_classNodeDetailsType = ConfigurableECPluginDetailsType.ECGrid;
        private ConfigurableECPluginDetailsType m_relationshipClassNodeDetailsType = ConfigurableECPluginDetailsType.ECGrid;
        /// <summary>
        /// Unlike the other five fields, this one has no initializer, so it starts at the enum's
        /// default value rather than ECGrid.
        /// </summary>
        private ConfigurableECPluginDetailsType m_instanceNodeDetailsType;
        private ConfigurableECPluginDetailsType m_multiSelectedNodesDetailsType = ConfigurableECPluginDetailsType.ECGrid;
        private ConfigurableECPluginDetailsType m_searchNodeDetailsType = ConfigurableECPluginDetailsType.ECGrid;

        public ConfigurableECPluginDetailsType SchemaNodeDetailsType
            {
            get
                {
                return m_schemaNodeDetailsType;
                }
            set
                {
                m_schemaNodeDetailsType = value;
                }
            }

        public ConfigurableECPluginDetailsType ClassNodeDetailsType
            {
            get
                {
                return m_classNodeDetailsType;
                }
            set
                {
                m_classNodeDetailsType = value;
                }
            }

        public ConfigurableECPluginDetailsType RelationshipClassNodeDetailsType
            {
            get
                {
                return m_relationshipClassNodeDetailsType;
                }
            set
                {
                m_relationshipClassNodeDetailsType = value;
                }
            }

        public ConfigurableECPluginDetailsType InstanceNodeDetailsType
            {
            get
                {
                return m_instanceNodeDetailsType;
                }
            set
                {
                m_instanceNodeDetailsType = value;
                }
            }

        public ConfigurableECPluginDetailsType MultiSelectedNodesDetailsType
            {
            get
                {
                return m_multiSelectedNodesDetailsType;
                }
            set
                {
                m_multiSelectedNodesDetailsType = value;
                }
            }
        /// <summary>
        /// Like the other setters, this one stores the value directly and raises no change
        /// notification.
        /// </summary>
        public ConfigurableECPluginDetailsType SearchNodeDetailsType
            {
            get
                {
                return m_searchNodeDetailsType;
                }
            set
                {
                m_searchNodeDetailsType = value;
                }
            }
        }
    }
