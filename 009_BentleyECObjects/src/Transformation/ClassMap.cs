using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;


namespace Bentley.ECObjects.Transformation
	{
	// debugger display traces that the ClassMap class displays when debugging
	[DebuggerDisplay("SourceClassName={SourceClassName}, TargetClassName:{TargetClassName}, #PropertyMaps:{PropertiesList.Count}, MappingType:{MappingType}, RequiresTransform:{RequiresTransformation}")]
	public class ClassMap : BaseMap
		{
		#region Data Members
		private string							m_sourceSchemaName;
		private string							m_targetSchemaName;
		private	ClassType						m_classType;
		private Dictionary<string, PropertyMap>	m_propertyMaps;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Name of the class above which properties to be renamed.
		/// </summary>
		public string SourceClassName {	get { return SourceName; } set { SourceName = value; } }
		/// <summary>
		/// Name of the class from which properties are to be copied
		/// </summary>
		public string TargetClassName {	get { return TargetName; } set { TargetName = value; } }
		/// <summary>
		/// Get and set the source ECSchema Full name
		/// </summary>
		public string SourceSchemaFullName { get { return m_sourceSchemaName; } set { m_sourceSchemaName = value; } }
		/// <summary>
		/// Get and set the target ECSchema Full name
		/// </summary>
		public string TargetSchemaFullName {	get { return m_targetSchemaName; } set { m_targetSchemaName = value; } }
		/// <summary>
		/// Get and set the ObjectType - EC3/DgnClass or Relationship
		/// </summary>
		public ClassType ClassType {	get { return m_classType; } set { m_classType = value; }	}
		/// <summary>
		/// Gets the mappings of the properties as a dictionary map.
		/// </summary>
		/// <value>The property maps.</value>
		public Dictionary<string, PropertyMap> PropertyMaps { get { return m_propertyMaps; } }
		/// <summary>
		/// Get list of all property mappings for this class.
		/// </summary>
		public IList<PropertyMap> AllPropertyMappings
			{
			get
				{
				if (null == PropertyMaps)
					return null;
				// A new list is built on each call, so adding to or removing from it never changes
				// PropertyMaps.
				IList<PropertyMap> ret = new List<PropertyMap>();
				foreach (PropertyMap pporpertyMap in PropertyMaps.Values)
					ret.Add(pporpertyMap);				
				return ret;
				}
			}
		/// <summary>
		/// Determines whether this map requires transformation in the sources.
		/// </summary>
		public bool RequiresTransformation
			{
			// A class rename alone is enough. Otherwise any property whose names differ marks the
			// class, and a class with equal names and no property maps returns false.
			get 
				{
				// determine whether the class names are not the same.
				if( this.SourceClassName != this.TargetClassName )
					return true; 
				// determine whether any of the property mappings require transformation.
				foreach( PropertyMap map in this.AllPropertyMappings )
					if( map.RequiresTransformation )
						{
						return true;
						}
				return false;
				}
			}
		#endregion
		
		#region Internal Constructors
		/// <summary>
		/// Every instance starts with an empty property dictionary, so PropertyMaps is never null
		/// for maps built through these constructors.
		/// </summary>
		internal ClassMap()	{m_propertyMaps = new Dictionary<string, PropertyMap>();	}

		internal ClassMap( string sourceClassName, string targetClassName, params PropertyMap [] propertyMaps ) :
			this()
			{
			m_propertyMaps = new Dictionary<string, PropertyMap>();
			this.SourceClassName = sourceClassName;
			this.TargetClassName = targetClassName;
			AddPropertyMaps( propertyMaps );
			}
		/// <summary>
		/// Maps are keyed by target property name. A map without a target name (a dropped property)
		/// gets a generated key such as "NewProperty0", so several of them can coexist.
		/// Dictionary.Add throws on a repeated target name.
		/// </summary>
		private void AddPropertyMaps( PropertyMap[] propertyMaps )
			{
			// A null params array is accepted and adds nothing.
			if( null == propertyMaps )
				return;
			foreach( PropertyMap propMap in propertyMaps )
				{
				if( string.IsNullOrEmpty( propMap.TargetPropertyName ) )
					this.PropertyMaps.Add( SchemaMapFactory.GetPropertyMapKey( PropertyMaps ), propMap );
				else
					this.PropertyMaps.Add( propMap.TargetPropertyName, propMap );
				}
			}
		internal ClassMap( string sourceClassName, string targetClassName, string sourceSchemaName, string targetSchemaName, params PropertyMap[] propertyMaps )
			: this()
			{
			m_propertyMaps = new Dictionary<string, PropertyMap>();
			this.SourceClassName = sourceClassName;
			this.TargetClassName = targetClassName;
			this.SourceSchemaFullName = sourceSchemaName;
			this.TargetSchemaFullName = targetSchemaName;

			AddPropertyMaps( propertyMaps );
			}

		#endregion

		#region Class Maps
		/// <summary>
		/// Gets the class mapping.
		/// </summary>
		/// <param name="classNode">The class node of the XmlDocument that holds the class definition for the class map.</param>
		/// <returns></returns>
		internal static ClassMap GetClassMapping( XmlNode classNode )
			{
			// A null node returns null, and so does an element whose name is neither the class nor
			// the relationship mapping tag.
			if( null == classNode )
				return null;
			ClassMap classMapping = new ClassMap();
			if( null != classNode.Attributes.GetNamedItem( Transformation.TransformationConstants.SOURCE_CLASS_NAME ) )
				classMapping.SourceClassName = classNode.Attributes.GetNamedItem( Transformation.TransformationConstants.SOURCE_CLASS_NAME ).Value.ToString();

			if( null != classNode.Attributes.GetNamedItem( Transformation.TransformationConstants.TARGET_CLASS_NAME ) )
				classMapping.TargetClassName = classNode.Attributes.GetNamedItem( Transformation.TransformationConstants.TARGET_CLASS_NAME ).Value.ToString();

			// Relationship attributes are read after the class attributes, so when a node carries
			// both, the relationship names win.
			if( null != classNode.Attributes.GetNamedItem( Transformation.TransformationConstants.SOURCE_RELATIONSHIP_CLASS_NAME ) )
				classMapping.SourceClassName = classNode.Attributes.GetNamedItem( Transformation.TransformationConstants.SOURCE_RELATIONSHIP_CLASS_NAME ).Value.ToString();

			if( null != classNode.Attributes.GetNamedItem( Transformation.TransformationConstants.TARGET_RELATIONSHIP_CLASS_NAME ) )
				classMapping.TargetClassName = classNode.Attributes.GetNamedItem( Transformation.TransformationConstants.TARGET_RELATIONSHIP_CLASS_NAME ).Value.ToString();

			// The type is decided after the names are read, and an unknown tag throws away the
			// partly filled map.
			if( classNode.Name.ToString().Equals( Transformation.TransformationConstants.CLASS_MAPPING_TAG ) )
				classMapping.m_classType = ClassType.ECClass;
			else if( classNode.Name.ToString().Equals( Transformation.TransformationConstants.RELATIONSHIP_CLASS_MAPPING_TAG ) )
				classMapping.m_classType = ClassType.ECRelationshipClass;
			else
				return null;

			// Every child node is tried. Children that do not form a complete property map are
			// skipped, not reported.
			XmlNode propNode = classNode.FirstChild;
			while( null != propNode )
				{
				// Get the property mapping from the XML node, only add to the propertyMaps if it is not null.
				PropertyMap prop = GetPropertyMapping( propNode );
				// Parsed maps always have a type, so in practice only a missing source or target
				// name causes a skip. Maps read from XML are keyed by source name, not target
				// name.
				if( IsPropertyNull(prop))
					{
					// The cursor must advance before continue, or the loop would revisit the same
					// node forever.
					propNode = propNode.NextSibling;
					continue;
					}
				// add into the class mapping..
				classMapping.m_propertyMaps.Add( prop.SourcePropertyName, prop );
				// move on to the next node...
				propNode = propNode.NextSibling;
				}
			return classMapping;
			}

		/// <summary>
		/// Gets the property mapping for a xml node. Note that this method does not ensure that the XmlNode is a valid property definition.
		/// </summary>
		/// <param name="propertyNode">The property node, which is the node starting with the tag- PropertyMapping and includes its children elements.</param>
		/// <returns></returns>
		internal static PropertyMap GetPropertyMapping( XmlNode propertyNode )
			{
			// A null node yields an empty map, which IsPropertyNull treats as null.
			if( null == propertyNode || null == propertyNode.Attributes )
				return new PropertyMap();
			PropertyMap propertyMap = new PropertyMap();
			if( null != propertyNode.Attributes.GetNamedItem( Transformation.TransformationConstants.SOURCE_PROPERTY_NAME ) )
				propertyMap.SourcePropertyName = propertyNode.Attributes.GetNamedItem( Transformation.TransformationConstants.SOURCE_PROPERTY_NAME ).Value.ToString();

			if( null != propertyNode.Attributes.GetNamedItem( Transformation.TransformationConstants.TARGET_PROPERTY_NAME ) )
				propertyMap.TargetPropertyName = propertyNode.Attributes.GetNamedItem( Transformation.TransformationConstants.TARGET_PROPERTY_NAME ).Value.ToString();

			// Only the presence of the attribute counts, not its value. The array flag is checked
			// first, so a node marked as both array and struct is an array.
			if( null != propertyNode.Attributes.GetNamedItem( Transformation.TransformationConstants.IS_ARRAY ) )
				propertyMap.PropertyType = PropertyType.IsArray;
			else if( null != propertyNode.Attributes.GetNamedItem( Transformation.TransformationConstants.IS_STRUCT ) )
				propertyMap.PropertyType = PropertyType.IsStruct;
			else
				propertyMap.PropertyType = PropertyType.IsPrimitive;

			return propertyMap;
			}
		/// <summary>
		/// Results keep the order of the input nodes.
		/// </summary>
		internal static List<ClassMap> GetClassesList( XmlNodeList classesList )
			{
			List<ClassMap> classMaps = new List<ClassMap>();
			foreach( XmlNode node in classesList )
				{
				ClassMap map = ClassMap.GetClassMapping( node );
				if( null != node )
					classMaps.Add( map );
				}

			return classMaps;
			}

		internal static List<ClassMap> GetClassesList( List<XmlNode> classesList )
			{
			List<ClassMap> classMaps = new List<ClassMap>();
			foreach( XmlNode node in classesList )
				{
				ClassMap map = ClassMap.GetClassMapping( node );
				if( null != node )
					classMaps.Add( map );
				}

			return classMaps;
			}

		/// <summary>
		/// A map counts as null when it lacks a source name, a target name or a type. Source-only
		/// or target-only maps made by SchemaMapFactory therefore count as null here.
		/// </summary>
		public static bool IsPropertyNull( PropertyMap property )
			{
			if( null == property )
				return true;
			if( string.IsNullOrEmpty( property.SourcePropertyName ) ||
					PropertyType.None == property.PropertyType ||
					string.IsNullOrEmpty( property.TargetPropertyName ))
				return true;
			return false;
			}
		#endregion
		}
	}
