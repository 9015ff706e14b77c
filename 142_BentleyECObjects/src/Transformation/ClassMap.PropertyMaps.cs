#region Using Directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Globalization;

#endregion // using directives

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Encapsulates all of the mapping information between two classes, the source and target class.
    /// No assumptions should be made as to these classes. Both, one or even neither class will exist 
    /// in the ECSchemas that contain them.
    /// </summary>
    public partial class ClassMap : BaseMap
        {
        #region Private Members

        // The SchemaMap in which this class map is contained.
        IECSchemaMap m_schemaMap;

        #endregion // Private Members

        #region Properties

                /// <summary>
        /// Gets the <see cref="SchemaMap"/> in which this class map is contained.
        /// </summary>
        public IECSchemaMap SchemaMap
            {
            get { return m_schemaMap; }
            
            internal set
                {
                m_schemaMap = value;
                }
            }

        /// <summary>
        /// Gets all of the <see cref="PropertyMap">PropertyMaps</see>.
        /// </summary>
        public IList<PropertyMap> AllPropertyMappings
            {
            get
                {
                // Returns null rather than an empty list when no property map dictionary exists,
                // so callers that iterate it must check for null first.
                if (this.PropertyMaps == null)
                    {
                    return null;
                    }
                // Builds a fresh list on each call, so adding to or removing from the result never
                // changes this class map's dictionary.
                IList<PropertyMap> allPropertyMaps = new List<PropertyMap>();
                foreach (PropertyMap propertyMap in this.PropertyMaps.Values)
                    {
                    allPropertyMaps.Add(propertyMap);
                    }
                return allPropertyMaps;
                }
            }

        /// <summary>
        /// Gets a value indicating whether this Class Map requires transforms to migrate.
        /// </summary>
        public bool RequiresTransform
            {
            get
                {
                // A renamed or deleted class needs a transform whatever its properties say, so the
                // property loop is skipped in that case.
                if (Transformation.MappingType.Renamed == this.MappingType || Transformation.MappingType.Deleted == this.MappingType)
                    {
                    return true;
                    }

                // This throws if AllPropertyMappings returns null; the constructors always create
                // the dictionary, so that happens only if it was replaced.
                foreach (PropertyMap propertyMap in this.AllPropertyMappings)
                    {
                    if (propertyMap.RequiresTransform)
                        {
                        return true;
                        }
                    }
                return false;
                }
            }

        /// <summary>
        /// Gets a value indicating whether this class map contains at least one element 
        /// that requires to be created in the output file.
        /// </summary>
        public bool HasNewElements
            {
            get
                {
                // An added class counts as new output even when it has no property maps at all.
                if (MappingType.Added == this.MappingType)
                    {
                    return true;
                    }

                // One added property is enough to report new elements, even in a class whose own
                // mapping type is unchanged.
                foreach (PropertyMap propertyMap in this.AllPropertyMappings)
                    {
                    if (MappingType.Added == propertyMap.MappingType)
                        {
                        return true;
                        }
                    }

                return false;
                }
            }

        #endregion // Properties
        #region Constructors

        /// <summary>
        /// Constructor when all the mapping infromation is known.
        /// </summary>
        internal ClassMap
            (
            string sourceClassName,
            string targetClassName,
            IECSchemaMap containingSchemaMap,
            params PropertyMap[] propertyMaps
            )
            : this ()
            {
            // This replaces the dictionary that the chained constructor has just created; both are
            // empty, so nothing is lost.
            m_propertyMaps = new Dictionary<string, PropertyMap> ();
            SourceClassName = sourceClassName;
            TargetClassName = targetClassName;
            this.SchemaMap = containingSchemaMap;
            // Property maps are added last, after the names and containing schema map are set.
            AddPropertyMaps(propertyMaps);
            }

        /// <summary>
        /// Adds all of the given property maps to this class map's property maps.
        /// </summary>
        /// <param name="propertyMaps">The property maps.</param>
        private void AddPropertyMaps (params PropertyMap[] propertyMaps)
            {
            // A params argument can still be null when a caller passes null explicitly, so this
            // returns early instead of throwing.
            if (propertyMaps == null)
                return;
            foreach (PropertyMap propertyMap in propertyMaps)
                {
                // Maps without a target name get a key from SchemaMapFactory, so several of them
                // can share one class map. Named maps are keyed by target name, and Add throws on
                // a duplicate target name.
                if (string.IsNullOrEmpty(propertyMap.TargetPropertyName))
                    this.PropertyMaps.Add(SchemaMapFactory.GetPropertyMapKey(this.PropertyMaps), propertyMap);
                else
                    this.PropertyMaps.Add(propertyMap.TargetPropertyName, propertyMap);
                }
            }

        /// <summary>
        /// Constructor use when the full schema name information is know.
        /// </summary>
        internal ClassMap
            (
            string sourceClassName,
            string targetClassName,
            string sourceSchemaName,
            string targetSchemaName,
            IECSchemaMap containingSchemaMap,
            params PropertyMap[] propertyMaps
            )
            : this ()
            {
            // As in the other constructor, this dictionary replaces the empty one made by the
            // chained constructor.
            m_propertyMaps = new Dictionary<string, PropertyMap> ();
            SourceClassName = sourceClassName;
            TargetClassName = targetClassName;
            SourceSchemaFullName = sourceSchemaName;
            TargetSchemaFullName = targetSchemaName;
            this.SchemaMap = containingSchemaMap;
            AddPropertyMaps(propertyMaps);
            }

        #endregion
        #region Methods
        #region Internal/Private method

        /// <summary>
        /// Method create a PropertyMapping object using the node passed in
        /// </summary>
        /// <param name="propertyNode"></param>
        /// <returns></returns>
        internal static PropertyMap GetPropertyMapping
            (
            XmlNode propertyNode
            )
            {
            if (propertyNode == null || propertyNode.Attributes == null)
                {
                // A null node gives an empty map whose PropertyType is None, which IsPropertyNull
                // treats as absent.
                return new PropertyMap ();
                }
            PropertyMap propertyMapObj = new PropertyMap ();
            if (propertyNode.Attributes.GetNamedItem (TransformationConstants.SOURCE_PROPERTY_NAME) != null)
                {
                propertyMapObj.SourcePropertyName = propertyNode.Attributes.GetNamedItem (TransformationConstants.SOURCE_PROPERTY_NAME).Value.ToString ();
                }
            if (propertyNode.Attributes.GetNamedItem (TransformationConstants.TARGET_PROPERTY_NAME) != null)
                {
                propertyMapObj.TargetPropertyName = propertyNode.Attributes.GetNamedItem (TransformationConstants.TARGET_PROPERTY_NAME).Value.ToString ();
                }
            // The mere presence of the array attribute wins over the struct attribute, whatever
            // their values. Without either, the property is primitive.
            if (propertyNode.Attributes.GetNamedItem (TransformationConstants.IS_ARRAY) != null)
                {
                propertyMapObj.PropertyType = PropertyType.IsArray;
                }
            else if (propertyNode.Attributes.GetNamedItem (TransformationConstants.IS_STRUCT) != null)
                {
                propertyMapObj.PropertyType = PropertyType.IsStruct;
                }
            else
                {
                propertyMapObj.PropertyType = PropertyType.IsPrimitive;
                }
            return propertyMapObj;
            }

        /// <summary>
        /// Method of create a list of ClassMapping objects using the
        /// XmlNodeList passed in
        /// </summary>
        /// <param name="classesList"></param>
        /// <returns></returns>
        internal static List<ClassMap> GetClassesList
            (
            XmlNodeList classesList
            )
            {
            List<ClassMap> classesListObj = new List<ClassMap> ();
            // Nodes that are not class or relationship mappings return null and are dropped, so
            // the result may be shorter than the input.
            foreach (XmlNode classNode in classesList)
                {
                ClassMap classMapObj = GetClassMapping (classNode);
                if (classMapObj != null)
                    {
                    classesListObj.Add (classMapObj);
                    }
                }
            return classesListObj;
            }

        /// <summary>
        /// Return list of ClassMapping object using the list of nodes pased in
        /// </summary>
        /// <param name="classesList"></param>
        /// <returns></returns>
        internal static List<ClassMap> GetClassesList
            (
            List<XmlNode> classesList
            )
            {
            List<ClassMap> classesMapList = new List<ClassMap> ();
            foreach (XmlNode classNode in classesList)
                {
                ClassMap classMapObj = GetClassMapping (classNode);
                if (classMapObj != null)
                    {
                    classesMapList.Add (classMapObj);
                    }
                }
            return classesMapList;
            }

        /// <summary>
        /// Check the data of the PropertyMapping object.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public static bool IsPropertyNull
            (
            PropertyMap property
            )
            {
            if (property == null)
                {
                return true;
                }
            // A map counts as null unless it has both names and a known property type. For
            // example, a node with only a source name is rejected.
            if (string.IsNullOrEmpty (property.SourcePropertyName) ||
                PropertyType.None == property.PropertyType ||
                string.IsNullOrEmpty (property.TargetPropertyName)
                )
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Create a string representation of this class map.
        /// </summary>
        /// <returns></returns>
        public override string ToString ()
            {
            StringBuilder sb = new StringBuilder ();
            sb.AppendFormat (CultureInfo.CurrentCulture, "Class Type: '{0}'{1}", ClassType, Environment.NewLine);
            // The source and target lines are left out when a class name is empty, for added or
            // deleted classes.
            if (!string.IsNullOrEmpty (this.SourceClassName))
                sb.AppendFormat (CultureInfo.CurrentCulture, "Source Class:'{0}:{1}'{2}", this.SourceSchemaFullName, this.SourceClassName, Environment.NewLine);
            if (!string.IsNullOrEmpty (this.TargetClassName))
                sb.AppendFormat (CultureInfo.CurrentCulture, "Target Class:'{0}:{1}'{2}", this.TargetSchemaFullName, this.TargetClassName, Environment.NewLine);
            sb.AppendFormat (CultureInfo.CurrentCulture, "Mapping Type: '{0}'{1}", MappingType, Environment.NewLine);
            // This throws when PropertyMaps is null; the constructors never leave it null.
            sb.AppendFormat (CultureInfo.CurrentCulture, "Number of Property Maps:'{0}'{1}", this.PropertyMaps.Count, Environment.NewLine);

            return sb.ToString ();
            }
        #endregion // Internal/Private method
        #endregion // Methods
        }
    }
