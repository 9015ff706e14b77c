using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Lightweight;

namespace Bentley.EC.Presentation.View
{
	/// <summary>
	/// Helper class providing function to create a StandardValueData class: used as a part of ListEditorStandardValues
	/// Sample:
	///         <ECClass typeName="OptionalGradeValueData" isCustomAttribute="True">
	///			    <ECProperty propertyName="MustBeFromList" typeName="boolean"/>
	///				<ECStructArrayProperty propertyName="ValueMap" typeName="ValueMap">
    ///				</ECStructArrayProperty>
	///			</ECClass>
	/// </summary>
	internal static class StandardValuesClassHelper
	{
		/// <summary>
		/// These names must match the class and property names the standard-values custom attribute
		/// is read by.
		/// </summary>
		public static readonly string STANDARDVALUEDATA_ATTRIBUTE_NAME = "StandardValues";
		public static readonly string VALUEMAP_CLASS_NAME     = "ValueMap";

		private const string EDITOR_SCHEMA_NAME = "EditorCustomAttributes";

		/// <summary>
		/// Builds an empty schema that copies name, version and namespace prefix from the located
		/// editor schema, so classes added to it look as if they came from that schema.
		/// </summary>
		internal static ECSchema CreateProxyEditorSchema()
		{
            IECSchema parentSchema = ECObjects.ECObjects.LocateSchema(EDITOR_SCHEMA_NAME, SchemaMatchType.Latest, null, null);
            // Without the editor schema there is nothing to copy the version from, so this throws
            // through the throwing policy.
            if (null == parentSchema)
            {
                throw ThrowingPolicy.Apply(new ECObjectsException.SchemaNotFound(EDITOR_SCHEMA_NAME));
            }

            return new ECSchema(EDITOR_SCHEMA_NAME, parentSchema.VersionMajor, parentSchema.VersionMinor, parentSchema.NamespacePrefix);
		}

		/// <summary>
		/// The count delegate supplies the value map array length when it is asked for, rather than
		/// a fixed size.
		/// </summary>
		internal static LightweightClass CreateStandardValuesClass(IECSchema schema, LightweightClass valueMapClass, LightweightArrayType.CountDelegate countDelegate)
		{
            LightweightClass sweClass = new LightweightClass(STANDARDVALUEDATA_ATTRIBUTE_NAME, false);

			//Add MustBeFromList 
			sweClass.Add(new ECProperty("MustBeFromList", ECObjects.ECObjects.BooleanType));

			//Add valuemap
			sweClass.Add
                (
				new LightweightProperty
                    (
						VALUEMAP_CLASS_NAME, 
						new LightweightArrayType((IECLightweightType)valueMapClass, countDelegate), null
					)
				);

			//This class represents a custom attribute
			sweClass.IsCustomAttribute = true;

			//Add the class to the schema and return the class
			schema.AddClass(sweClass);
			return sweClass;
		}
	}
}
