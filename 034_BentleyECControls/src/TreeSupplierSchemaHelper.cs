namespace Bentley.EC.Controls
{
	using System.IO;					// required for Stream
	using System.Reflection;			// required for Assembly
	using Bentley.ECObjects.Schema;		// required for ECClass, ECProperty, ECSchema
	using Bentley.EC.Persistence.Query; // required for ECQuery
	using Bentley.ECObjects.XML;		// required for ECSchemaXmlStreamReader

	/// <summary>
	/// Class to provide the XML defining the TreeSupplier schema.
	/// </summary>
	public class TreeSupplierSchemaHelper : TreeDefinitionHelper
	{
		#region Constants
		/// <summary>The schema name.</summary>
		public const string TREE_DEFINITION_SCHEMA_NAME = "TreeSupplier";
		/// <summary>The class name.</summary>
		public const string TREE_DEFINITION_ECCLASS_NAME = "TreeDefinition";

		/// <summary>
		/// Instances of the TreeDefinition class are defined associated
		/// to this property with an 'int' value. The value is a enumerated
		/// value 'TreeType' for the specific TreeDefinition.
		/// </summary>
		public const string CONFIGURATION_INSTANCE_TREE_TYPE				= "TreeType";
		/// <summary>
		/// Instances of the TreeDefinition class which identify the TreeID.
		/// </summary>
		public const string CONFIGURATION_INSTANCE_TREEID					= "TreeID";
		/// <summary>
		/// Instances of the TreeDefinition class possesses this property with
		/// a string value that identifies the name of the tree.
		/// </summary>
		public const string CONFIGURATION_INSTANCE_LABEL					= "Label";
		/// <summary>
		/// This property defines the Default Instance that will be loaded
		/// at launch of the ECBrowserControl.
		/// </summary>
		public const string CONFIGURATION_INSTANCE_ISDEFAULT				= "IsDefault";
		/// <summary>
		/// Instances of TreeDefinition possess RepositoryIdentifier property type of 'struct'.
		/// The struct is described by RepsoitoryIdentifier.ecschema.xml. This struct aids
		/// ECBrowserControl in opening the Repository which the instances of the TreeDefinition
		/// were sourced from.
		/// </summary>
		public const string CONFIGURATION_INSTANCE_LOCATION					= "RepositoryIdentifier_Location";
		/// <summary>Instance property for description</summary>
		public const string CONFIGURATION_INSTANCE_DESCRIPTION				= "RepositoryIdentifier_Description";
		/// <summary>Instance property for DisplayLabel</summary>
		public const string CONFIGURATION_INSTANCE_DISPLAYLABEL				= "RepositoryIdentifier_DisplayLabel";
		/// <summary>Instance property for identifier.</summary>
		public const string CONFIGURATION_INSTANCE_ECPLUGINID				= "RepositoryIdentifier_ECPluginID";
		/// <summary>Instance property for ImageMoniker.</summary>
		public const string CONFIGURATION_INSTANCE_IMAGEMONIKER				= "RepositoryIdentifier_ImageMoniker";

		/// <summary>
		/// Instances of TreeDefinition possess ConnectionInfo property type of 'struct'.
		/// The struct is described by ConnectionInfo.ecschema.xml.
		/// </summary>
		public const string CONFIGURATION_INSTANCE_CONNECTION_INFO			= "ConnectionInfo";

		/// <summary>
		/// Instances of TreeDefinition possess Parameters property type of 'array'.
		/// The array is a 'struct' class, 'PARAMETER', which possesses properties
		/// 'Key' and 'Value'.
		/// </summary>
		public const string CONFIGURATION_INSTANCE_PARAMETERS				= "Parameters";
		/// <summary>
		/// Instances of Parameter 'struct' possess a 'Key' property, which
		/// verifies the key type of the Parameter 'struct'.
		/// </summary>
		public const string CONFIGURATION_INSTANCE_PARAMETERS_KEY			= "Key";
		/// <summary>
		/// Instances of Parameter 'struct' possess a 'Value' property, which possesses
		/// the string value of the relevant parameter.
		/// </summary>
		public const string CONFIGURATION_INSTANCE_PARAMETERS_VALUE			= "Value";

		/// <summary>
		/// Instances of TreeDefinition possess OrderID property type of 'int'.
		/// Used to indicate sorting order of the Tree in a list.
		/// </summary>
		public const string CONFIGURATION_INSTANCE_ORDER_ID					= "OrderId";

		/// <summary>
		/// Instances of TreeDefinition possess IsVisible property type of 'bool'.
		/// Used to indicate whether the tree is to be displayed or treated as hidden.
		/// </summary>
		public const string CONFIGURATION_INSTANCE_ISVISIBLE = "IsVisible";

		/// <summary>The TreeSupplier.Schema schema</summary>
		private static IECSchema s_localSchema;
		#endregion

		/// <summary>
		/// Returns the single ec schema that is the standard definition schema.
		/// </summary>
		public static IECSchema LocalSchema
		{
			// Lazy and not synchronized, so parallel first calls may each build and deserialize a
			// schema and the last write wins.
			get
			{
				if (null == s_localSchema)
				{
					// The name and version must match the embedded resource, since the stream
					// deserializes into this instance.
					s_localSchema = new ECSchema(TREE_DEFINITION_SCHEMA_NAME, 01, 00, "TTS");
					
					const string streamName = "Bentley.EC.Controls.navigation.TreeSupplier.01.00.ecschema.xml";

					// A missing or renamed resource gives a null stream, which reaches the reader.
					using (Stream fileStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(streamName))
					using (ECSchemaXmlStreamReader streamReader = new ECSchemaXmlStreamReader(fileStream))
					{
						streamReader.Deserialize(s_localSchema);
					}
				}

				return s_localSchema;
			}
		}

		/// <summary>
		/// Adds the specified class to the query if it is not already in there
		/// </summary>
		/// <param name="query">The query</param>
		/// <param name="classToAdd">The class to be potentially added</param>
		internal static void AddClassToQueryIfNotPresent(ECQuery query, IECClass classToAdd)
		{
			bool found = false;
			// Class identity is compared by reference, so an equal class from another schema
			// instance is still added.
			foreach (SearchClass searcheClasas in query.SearchClasses)
			{
				if (searcheClasas.Class == classToAdd)
				{
					found = true;
					break;
				}
			}

			if (!found)
			{
				query.AddSearchClass(classToAdd);
			}
		}
	}
}
