using System;

namespace Bentley.EC.ClassEditor.Persistence
    {
    /// <summary>
    /// Instance ids of the MetaSchema instances of the class editor. A schema, class or property definition has the id
    /// "N:Schema.01.00[:Class[:Property]]", where "N" becomes "S" when the schema is supplemented; a custom attribute
    /// has the id of its container followed by "|" and the full name of its class ("|Schema.01.00:Class").
    /// </summary>
    public static class InstanceIdWrapper
        {
        private const char Separator = ':';
        private const char CustomAttributeSeparator = '|';

        /// <summary>The id of a schema (empty class name), class (empty property name) or property definition.</summary>
        public static string CreateInstanceID (string schemaFullName, string className, string propertyName, bool isSupplemented)
            {
            string id = (isSupplemented ? "S" : "N") + Separator + schemaFullName;
            if (!string.IsNullOrEmpty (className))
                {
                id += Separator + className;
                if (!string.IsNullOrEmpty (propertyName))
                    id += Separator + propertyName;
                }
            return id;
            }

        /// <summary>The id of a property definition of the class definition with the given id.</summary>
        public static string CreateInstanceID (string classInstanceId, string propertyName)
            {
            return classInstanceId + Separator + propertyName;
            }

        /// <summary>The id of the custom attribute of the given class on the container with the given id.</summary>
        public static string CreateCustomAttributeInstanceID (string containerInstanceId, string customAttributeSchemaFullName, string customAttributeClassName)
            {
            return containerInstanceId + CustomAttributeSeparator + customAttributeSchemaFullName + Separator + customAttributeClassName;
            }

        /// <summary>The id of the custom attribute of the given class on a schema, class or property of an unsupplemented schema.</summary>
        public static string CreateCustomAttributeInstanceID (string schemaFullName, string className, string propertyName, string customAttributeSchemaFullName, string customAttributeClassName)
            {
            return CreateCustomAttributeInstanceID (CreateInstanceID (schemaFullName, className, propertyName, false), customAttributeSchemaFullName, customAttributeClassName);
            }

        /// <summary>
        /// Splits the id of a definition (or of a custom attribute, whose container is then split) into the full name of
        /// its schema and the names of its class and property (empty when the id does not name them).
        /// </summary>
        public static void ParseInstanceID (string instanceId, out string schemaFullName, out string className, out string propertyName)
            {
            if (null == instanceId)
                throw new ArgumentNullException ("instanceId");

            string[] parts = GetContainerInstanceId (instanceId).Split (Separator);
            schemaFullName = parts.Length > 1 ? parts[1] : string.Empty;
            className = parts.Length > 2 ? parts[2] : string.Empty;
            propertyName = parts.Length > 3 ? parts[3] : string.Empty;
            }

        /// <summary>True when the id is the id of a custom attribute.</summary>
        internal static bool IsCustomAttributeInstanceId (string instanceId)
            {
            return instanceId.IndexOf (CustomAttributeSeparator) >= 0;
            }

        /// <summary>The id of the container of a custom attribute; a definition's id is returned as it is.</summary>
        internal static string GetContainerInstanceId (string instanceId)
            {
            int separator = instanceId.IndexOf (CustomAttributeSeparator);
            return separator < 0 ? instanceId : instanceId.Substring (0, separator);
            }

        /// <summary>The id without its supplemented mark, so ids made before and after a schema was supplemented match.</summary>
        internal static string Normalize (string instanceId)
            {
            if (null != instanceId && instanceId.Length > 1 && instanceId[1] == Separator && (instanceId[0] == 'N' || instanceId[0] == 'S'))
                return instanceId.Substring (2);
            return instanceId;
            }
        }
    }
