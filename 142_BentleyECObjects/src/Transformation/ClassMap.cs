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
    public partial class ClassMap : BaseMap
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

        #endregion
    }
}
