using System;
using System.Xml;
using System.Collections.Generic;
using System.Diagnostics;

using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using System.Text;
using System.Collections;
using System.Globalization;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Mapping for either a ECClass or a ECRelationshipClass.
    /// </summary>
    [DebuggerDisplay("ClassType:{ClassType}, SourceClassName:{SourceClassName}, TargetClassName:{TargetClassName}, #PropertyMaps:{PropertyMaps.Count}, MappingType:{MappingType}, RequiresTransform:{RequiresTransform}, HasNewElements:{HasNewElements}")]
    public class ClassMap : BaseMap
    {
        private string m_sourceSchemaName;
        private string m_targetSchemaName;
        private ClassType m_classType;
        private Dictionary<string, PropertyMap> m_propertyMaps;

        /// <summary>
        /// The name of the source class in the schema.
        /// </summary>
        public string SourceClassName
        {
            get { return SourceName; }
            set { SourceName = value; }
        }

        /// <summary>
        /// The name of the target class in the schema.
        /// </summary>
        public string TargetClassName
        {
            get { return TargetName; }
            set { TargetName = value; }
        }

        /// <summary>
        /// The full name of the source schema.
        /// </summary>
        public string SourceSchemaFullName
        {
            get { return m_sourceSchemaName; }
            set { m_sourceSchemaName = value; }
        }

        /// <summary>
        /// The full name of the target schema.
        /// </summary>
        public string TargetSchemaFullName
        {
            get { return m_targetSchemaName; }
            set { m_targetSchemaName = value; }
        }

        /// <summary>
        /// The class type of this mapping, either Entity or Relationship.
        /// </summary>
        public ClassType ClassType
        {
            get { return m_classType; }
            set { m_classType = value; }
        }

        /// <summary>
        /// Current PropertyMaps.
        /// </summary>
        public Dictionary<string, PropertyMap> PropertyMaps
        {
            get { return m_propertyMaps; }
        }

        /// <summary>
        /// All of the PropertyMap Mappings.
        /// </summary>
        public IList<PropertyMap> AllPropertyMappings
        {
            get
            {
                // Returns null rather than an empty list when there is no dictionary, but the
                // constructors always create one. The result is a fresh copy, so adding to it does
                // not change PropertyMaps.
                if (this.PropertyMaps == null) return null;

                IList<PropertyMap> propertyMapsList = new List<PropertyMap>();
                foreach (PropertyMap item in this.PropertyMaps.Values)
                {
                    propertyMapsList.Add(item);
                }
                return propertyMapsList;
            }
        }

        /// <summary>
        /// Indicates if the mapping requires any transform either in type, name or dropping the property.
        /// </summary>
        public bool RequiresTransform
        {
            get
            {
                // A class rename or delete forces a transform even when every property maps
                // unchanged.
                if (MappingType.Renamed == this.MappingType || MappingType.Deleted == this.MappingType)
                    return true;

                // Iterates AllPropertyMappings, which is null only when PropertyMaps is null. Both
                // constructors set PropertyMaps, so this loop does not see null.
                foreach (PropertyMap propertyMap in this.AllPropertyMappings)
                {
                    if (propertyMap.RequiresTransform)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Find if any new elements will need to be created (class or properties)
        /// </summary>
        public bool HasNewElements
        {
            get
            {
                // A new class counts as new even with no property maps. Otherwise any single new
                // property makes the whole class report new elements.
                if (MappingType == MappingType.New) return true; // the whole class is new

                foreach (PropertyMap propertyMap in this.AllPropertyMappings)
                {
                    if (propertyMap.MappingType == MappingType.New) return true;
                }

                return false;
            }
        }



        /// <summary>
        /// Default Constructor
        /// </summary>
        internal ClassMap()
        {
            m_propertyMaps = new Dictionary<string, PropertyMap>();
        }

        /// <summary>
        /// Create a ClassMap with optional Mapping (either a relationship or an entity).
        /// </summary>
        /// <param name="sourceClassName"></param>
        /// <param name="targetClassName"></param>
        /// <param name="propertyMaps"></param>
        internal ClassMap(string sourceClassName, string targetClassName, params PropertyMap[] propertyMaps)
            : this()
        {
            // This repeats the allocation already done by the chained default constructor. The
            // dictionary from this() is discarded before any entry is added, so nothing is lost.
            this.m_propertyMaps = new Dictionary<string, PropertyMap>();

            SourceClassName = sourceClassName;
            TargetClassName = targetClassName;

            AddPropertyMaps(propertyMaps);
        }

        private void AddPropertyMaps(PropertyMap[] propertyMaps)
        {
            // A params array is null only when the caller passes null explicitly. Calling with no
            // extra arguments gives an empty array, which the loop skips.
            if (propertyMaps == null) return;

            foreach (PropertyMap propertyMap in propertyMaps)
            {
                // Maps without a target name get a key from SchemaMapFactory so they can still be
                // stored. Named maps are keyed by target name, so two maps with the same target
                // make Add throw.
                if (String.IsNullOrEmpty(propertyMap.TargetPropertyName))
                    this.PropertyMaps.Add(SchemaMapFactory.GetPropertyMapKey(this.PropertyMaps), propertyMap);
                else
                    this.PropertyMaps.Add(propertyMap.TargetPropertyName, propertyMap);
            }
        }

        /// <summary>
        /// Create a ClassMap with optional Mapping (either a relationship or an entity).  
        /// </summary>
        /// <param name="sourceClassName"></param>
        /// <param name="targetClassName"></param>
        /// <param name="propertyMaps"></param>
        internal ClassMap(string sourceClassName, string targetClassName, string sourceSchemaName, string targetSchemaName, params PropertyMap[] propertyMaps)
            : this()
        {
            this.m_propertyMaps = new Dictionary<string, PropertyMap>();

            this.SourceClassName = sourceClassName;
            this.TargetClassName = targetClassName;

            this.SourceSchemaFullName = sourceSchemaName;
            this.TargetSchemaFullName = targetSchemaName;

            AddPropertyMaps(propertyMaps);
        }

        #region Methods used to build the Property Map from the XML file
        /// <summary>
        /// This is used to build a ClassMap from the XML File.  Therefore the node may contain relationship?
        /// </summary>
        /// <param name="classNode">This XML node must either be a ClassMap of a RelationshipMap.</param>
        /// <returns></returns>
        internal static ClassMap GetClassMapping(XmlNode classNode)
        {
            if (classNode == null)
                return null;

            ClassMap classMap = new ClassMap();

            // The relationship attributes are read after the class attributes. When a node carries
            // both, the relationship names win.
            if (null != classNode.Attributes.GetNamedItem(TransformationConstants.SOURCE_CLASS_NAME))
                classMap.SourceClassName = classNode.Attributes.GetNamedItem(TransformationConstants.SOURCE_CLASS_NAME).Value.ToString();

            if (null != classNode.Attributes.GetNamedItem(TransformationConstants.TARGET_CLASS_NAME))
                classMap.TargetClassName = classNode.Attributes.GetNamedItem(TransformationConstants.TARGET_CLASS_NAME).Value.ToString();

            if (null != classNode.Attributes.GetNamedItem(TransformationConstants.SOURCE_RELATIONSHIP_CLASS_NAME))
                classMap.SourceClassName = classNode.Attributes.GetNamedItem(TransformationConstants.SOURCE_RELATIONSHIP_CLASS_NAME).Value.ToString();

            if (null != classNode.Attributes.GetNamedItem(TransformationConstants.TARGET_RELATIONSHIP_CLASS_NAME))
                classMap.TargetClassName = classNode.Attributes.GetNamedItem(TransformationConstants.TARGET_RELATIONSHIP_CLASS_NAME).Value.ToString();

            // The element name alone decides the class type. Any other tag discards the partly
            // built map and returns null.
            if (classNode.Name.ToString().Equals(TransformationConstants.CLASS_MAPPING_TAG))
                classMap.m_classType = Bentley.ECObjects.Transformation.ClassType.ECClass;
            else if (classNode.Name.ToString().Equals(TransformationConstants.RELATIONSHIP_CLASS_MAPPING_TAG))
                classMap.m_classType = Bentley.ECObjects.Transformation.ClassType.ECRelationshipClass;
            else
                return null;

            // Every child node is tried as a property. Children that lack a source name or target
            // name are dropped by IsPropertyNull.
            XmlNode propertyNode = classNode.FirstChild;
            while (propertyNode != null)
            {
                PropertyMap propertyMap = GetPropertyMapping(propertyNode);
                if (!IsPropertyNull(propertyMap))
                {
                    // These maps are keyed by source name, while AddPropertyMaps keys by target
                    // name. A repeated source name in the XML makes Add throw.
                    classMap.m_propertyMaps.Add(propertyMap.SourcePropertyName, propertyMap);
                }
                propertyNode = propertyNode.NextSibling;
            }

            return classMap;
        }

        /// <summary>
        /// Gets a PropertyMap from a xml node from the XML file
        /// </summary>
        /// <param name="propertyNode"></param>
        /// <returns></returns>
        internal static PropertyMap GetPropertyMapping(XmlNode propertyNode)
        {
            // A null node yields an empty map, not null. Such a map has PropertyType None, so
            // IsPropertyNull rejects it.
            if (propertyNode == null)
                return new PropertyMap();

            PropertyMap propertyMap = new PropertyMap();

            if (propertyNode.Attributes.GetNamedItem(TransformationConstants.SOURCE_PROPERTY_NAME) != null)
                propertyMap.SourcePropertyName = propertyNode.Attributes.GetNamedItem(TransformationConstants.SOURCE_PROPERTY_NAME).Value.ToString();

            if (propertyNode.Attributes.GetNamedItem(TransformationConstants.TARGET_PROPERTY_NAME) != null)
                propertyMap.TargetPropertyName = propertyNode.Attributes.GetNamedItem(TransformationConstants.TARGET_PROPERTY_NAME).Value.ToString();

            // IS_ARRAY is checked before IS_STRUCT, so a node carrying both becomes an array. With
            // neither attribute present the property is primitive, and only the attribute's
            // presence matters, not its value.
            if (propertyNode.Attributes.GetNamedItem(TransformationConstants.IS_ARRAY) != null)
                propertyMap.PropertyType = PropertyType.IsArray;
            else if (propertyNode.Attributes.GetNamedItem(TransformationConstants.IS_STRUCT) != null)
                propertyMap.PropertyType = PropertyType.IsStruct;
            else
                propertyMap.PropertyType = PropertyType.IsPrimitive;

            return propertyMap;
        }

        internal static List<ClassMap> GetClassesList(XmlNodeList classesList)
        {
            List<ClassMap> classMapList = new List<ClassMap>();

            ClassMap classMap;
            foreach (XmlNode classNode in classesList)
            {
                classMap = GetClassMapping(classNode);

                // This tests the node, not the result of GetClassMapping. A node with an
                // unrecognised tag therefore adds a null entry to the list.
                if (classNode != null)
                    classMapList.Add(classMap);
            }
            return classMapList;
        }

        internal static List<ClassMap> GetClassesList(List<XmlNode> classesList)
        {
            List<ClassMap> classMapList = new List<ClassMap>();

            ClassMap classMap;
            foreach (XmlNode classNode in classesList)
            {
                classMap = GetClassMapping(classNode);

                if (classNode != null)
                    classMapList.Add(classMap);
            }
            return classMapList;
        }

        /// <summary>
        /// Checks if a Property Map is null.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public static bool IsPropertyNull(PropertyMap property)
        {
            if (property == null) return true;
            // A map counts as null unless it has a source name, a target name and a known property
            // type. A deletion or new item missing one of the names is therefore filtered out
            // here.
            if (string.IsNullOrEmpty(property.SourcePropertyName) || PropertyType.None == property.PropertyType || string.IsNullOrEmpty(property.TargetPropertyName)) return true;
            return false;
        }
        #endregion


        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat(CultureInfo.CurrentCulture, "Class Type: '{0}'{1}", this.ClassType, Environment.NewLine);
            // The class name lines are only written when the name is set. Their schema part may
            // still be empty.
            if (!string.IsNullOrEmpty(SourceClassName))
                sb.AppendFormat(CultureInfo.CurrentCulture, "Source Class:'{0}:{1}'{2}", this.SourceSchemaFullName, SourceClassName, Environment.NewLine);
            if (!string.IsNullOrEmpty(TargetClassName))
                sb.AppendFormat(CultureInfo.CurrentCulture, "Target Class:'{0}:{1}'{2}", this.TargetSchemaFullName, TargetClassName, Environment.NewLine);

            sb.AppendFormat(CultureInfo.CurrentCulture, "Mapping Type: '{0}'{1}", this.MappingType, Environment.NewLine);
            sb.AppendFormat(CultureInfo.CurrentCulture, "Number of Property Maps:'{0}'{1}", PropertyMaps.Count, Environment.NewLine);

            return sb.ToString();
        }
    }
}
