using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Win32;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Bentley.DgnPlatform;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.XML;
using Bentley.Plant.TypeConverters;
using Bentley.Plant.OPPropertyEnabler;
using Bentley.PlantBIMECPlugin;

namespace Bentley.OpenPlant.Modeler.Api
{
	public partial class BMECInstanceManager : IDisposable
	{
		// Data
		static BMECInstanceManager s_instance = null;

		private string _path;
		private Hashtable _instances;
		private bool _readOnly;			
		private IECSchema _schema;
		private InstanceCacheManager _instanceCacheManager;
		private Dictionary<string, IECClass> _nozzleTypes;
		private Dictionary<string, string> _alwaysInitClasses;
		private List<string> _alwaysInitProperties;
        //This hashtable stores class names as keys and tag numbers as the values.
        //It is not persistent, and will be cleared with the session.
        private Hashtable _numberHashtable;

        //This string temporarily holds the tag number during the object construction process
        private string _codeValue;
        private bool _inTagBrowser;
        private IECInstance _browsedECInstance;

        // Create a hash table to cache GUIDs while translating OPModel
        //This caches the FeatureID or TagNumber of a GUID, to reduce traffic.
        public Dictionary<string, string> GuidCache;

		[DllImport("ustation.dll")]
		private static extern unsafe int mdlSystem_defineCfgVar(char* cfgVarName, char* cfgValue, ConfigurationVariableLevel level);

		[DllImport("ustation.dll")]
		private static extern unsafe int mdlSystem_rewriteCfgVarFile(long fileName, char* cfgVarName, char* cfgValue);

		/// <summary>
		/// Sets a primitive property value to the empty value of its type.
		/// </summary>
		/// <param name="propValue"></param>
		private void InitializePrimitivePropertyValue(Bentley.ECObjects.Instance.IECPropertyValue propValue)
		{
			Type primType;
			Exception exception = null;

			try
			{
				// The as-cast gives null for a non-primitive type. The resulting
				// NullReferenceException is reported and rethrown.
				primType = (propValue.Type as Bentley.ECObjects.Schema.IECPrimitiveType).NativeCLRType;
				// Double becomes 0.0, Int32 becomes 0, Boolean becomes false, DateTime is left
				// alone, and every other primitive gets an empty string.
				if (typeof(System.Double) == primType)
				{
					propValue.DoubleValue = 0.0;
				}
				else if (typeof(System.Int32) == primType)
				{
					propValue.IntValue = 0;
				}
				else if (typeof(System.Boolean) == primType)
				{
					propValue.NativeValue = false;
				}
				else if (typeof(System.DateTime) == primType)
				{
					// DateTime values are left as they are
				}
				else
					propValue.StringValue = String.Empty;
			}
			catch (Exception e)
			{
				// The error goes to the message center before rethrowing, so it is visible even if
				// a caller swallows it.
				exception = e;
				BMECApi.Instance.SendToMessageCenter(OutputMessagePriority.Error, exception.ToString());
				throw exception;
			}
		}

		/// <summary>
		/// Initializes every member of an array value.
		/// </summary>
		/// <param name="arrayPropValue"></param>
		private void InitializeArrayPropertyValue(Bentley.ECObjects.Instance.IECArrayValue arrayPropValue)
		{			
			// Only existing members are initialized. An empty array stays empty.
			for (int i = 0; i < arrayPropValue.Count; i++)
			{
				// Members go through InitializePropertyValue, so read-only and calculated members
				// are skipped.
				this.InitializePropertyValue(arrayPropValue[i]);
			}
		}

		/// <summary>
		/// Initializes every property of a struct value.
		/// </summary>
		/// <param name="structPropValue"></param>
		private void InitializeStructPropertyValue(Bentley.ECObjects.Instance.IECStructValue structPropValue)
		{
			foreach (IECProperty property in structPropValue.ClassDefinition)
			{
				// InitializeProperty leaves struct members that already have a value untouched.
				this.InitializeProperty(structPropValue, property);
			}
		}

		/// <summary>
		/// Registers the extended types with their type converters and editors.
		/// </summary>
		/// <param name="schema"></param>
		/// <returns></returns>
		private IECSchema SetUpTypeConverters(IECSchema schema)
		{
			// OpenPlant_DataTypes
			#region Edit Types from OpenPlant_DataTypes

			IECInstance extendedTypeInstance;

			// Bentley.Plant TypeConverter
			extendedTypeInstance = ECPropertyPane.CreateExtendedType("HEAD_TYPE_LIST");
			// Type converters supply drop-down values, while WinForms UI editors open a dialog.
			// The string has to match the extended type name used in the schema.
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(HeadTypeConverter));
			extendedTypeInstance = ECPropertyPane.CreateExtendedType("ShowPickListviewDataBase");
			ECPropertyPane.SetExtendedTypeWinFormUIEditor(extendedTypeInstance, typeof(ShowPickListviewDataBase));

            extendedTypeInstance = ECPropertyPane.CreateExtendedType("ShowPickListviewDataBaseForm");
            ECPropertyPane.SetExtendedTypeWinFormUIEditor(extendedTypeInstance, typeof(ShowPickListviewDataBaseForm));

            #region "OpenPlant_DataTypes TypeConverters"

            extendedTypeInstance = ECPropertyPane.CreateExtendedType("HEAD2_TYPE_LIST");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(Head2TypeConverter));

			extendedTypeInstance = ECPropertyPane.CreateExtendedType("ROOF_TYPE_LIST");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(RoofTypeConverter));

			extendedTypeInstance = ECPropertyPane.CreateExtendedType("FOUNDATION_TYPE_LIST");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(FoundationTypeConverter));

			extendedTypeInstance = ECPropertyPane.CreateExtendedType("LEG_TYPE_LIST");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(LegTypeConverter));

			extendedTypeInstance = ECPropertyPane.CreateExtendedType("SERVICE_LIST");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(ServiceTypeConverter));

			extendedTypeInstance = ECPropertyPane.CreateExtendedType("PIPELINE_LIST_WITH_BLANK_ENTRY");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(PipelineWithBlankEntryTypeConverter));

			extendedTypeInstance = ECPropertyPane.CreateExtendedType("SPEC_LIST");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(SpecificationTypeConverter));

			extendedTypeInstance = ECPropertyPane.CreateExtendedType("PIPELINE_LIST");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(PipeLineTypeConverter));

			extendedTypeInstance = ECPropertyPane.CreateExtendedType("DIAMETER_LIST");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(NominalDiameterTypeConverter));

			extendedTypeInstance = ECPropertyPane.CreateExtendedType("DEPTH_LIST");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(DepthTypeConverter));

			extendedTypeInstance = ECPropertyPane.CreateExtendedType("MAINDIA_LIST");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(HVACMainDiameterTypeConverter));

			extendedTypeInstance = ECPropertyPane.CreateExtendedType("MAINWIDTH_LIST");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(HVACWidthTypeConverter));

			extendedTypeInstance = ECPropertyPane.CreateExtendedType("MAINHEIGHT_LIST");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(HVACHeightTypeConverter));

			extendedTypeInstance = ECPropertyPane.CreateExtendedType("LOOKUP_VALUE_MAP");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(ValueMapLookupTypeConverter));

			extendedTypeInstance = ECPropertyPane.CreateExtendedType("LOOKUP_VALUE_MAP_USE_DISPLAY_LABEL");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(ValueMapLookupTypeConverterUseDL));

			extendedTypeInstance = ECPropertyPane.CreateExtendedType("UNIT_OF_MEASURE");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(DimTypeConverter));

			extendedTypeInstance = ECPropertyPane.CreateExtendedType("BEND_POINT_RADIUS_LIST");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(BendRadiusTypeConverter));

			// Both classification types use the same editor type. The instances are kept so the
			// loop below can attach them to properties by name.
			IECInstance KKSinstance = ECPropertyPane.CreateExtendedType("SYSTEM_CLASSIFICATION");
			ECPropertyPane.SetExtendedTypeWinFormUIEditor(KKSinstance, typeof(KKSSystemCodeTypeConverter));

			IECInstance kksInstanceExtended = ECPropertyPane.CreateExtendedType("UNIT_CLASSIFICATION");
			ECPropertyPane.SetExtendedTypeWinFormUIEditor(kksInstanceExtended, typeof(KKSSystemCodeTypeConverter));

			extendedTypeInstance = ECPropertyPane.CreateExtendedType("SQL_QUERY");
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(SQLQueryTypeConverter));

			IECInstance extendedDesigInstance = ECPropertyPane.CreateExtendedType("DESIGN_STATE");
			// DESIGN_STATE is attached directly, which requires that PLANT_BASE_OBJECT and its
			// DESIGN_STATE property exist.
			ECPropertyPane.SetExtendedType(schema["PLANT_BASE_OBJECT"]["DESIGN_STATE"], extendedDesigInstance);
			ECPropertyPane.SetExtendedTypeTypeConverter(extendedDesigInstance, typeof(PWDesignStateTypeConverter));
			#endregion
			#endregion
			// Additional Schemas requiring explicit extended types
			if(null != schema)
			{
				// Properties are matched by name in every class, whatever extended type they
				// declare.
				IECClass[] classCollection = schema.GetClasses();

				for (int ix = 0; ix < classCollection.Length; ix++)
				{
					// Loop over the properties of the class
					foreach (IECProperty property in classCollection[ix])
					{
						if ("SYSTEM_CLASSIFICATION" == property.Name)
						{
							ECPropertyPane.SetExtendedType(property, KKSinstance);
						}
						else if ("UNIT_CLASSIFICATION" == property.Name)
						{
							ECPropertyPane.SetExtendedType(property, kksInstanceExtended);
						}
					}
				}
			}

			// The same schema object is returned, changed in place.
			return schema;
		}

        /// <summary>
        /// Loads all instance files from the directory given by "OPM_DIR_INSTANCES".
        /// </summary>
        protected void LoadInstances()
        {
            DirectoryInfo directory;
            string p;

            // _path is stored even when empty or null. LoadInstanceFile and InstanceFiles build
            // paths from it.
            p = FindConfigVariableName("OPM_DIR_INSTANCES");
            _path = p;

            // A missing variable or folder leaves the table empty without reporting anything.
            if (null != p && "" != p)
            {
                directory = new DirectoryInfo(_path);
                if (directory.Exists)
                {
                    FileInfo[] files = directory.GetFiles();
                    for (int i = 0; i < files.Length; i++)
                    {
                        FileInfo fileInfo = files[i];
                        // Every file in the folder is parsed as instance XML, whatever its
                        // extension. An exception here propagates out of the constructor.
                        LoadInstanceFile(fileInfo.Name);
                    }
                }
            }
        }

		/// <summary>
		/// Reads the properties of an instance up to the closing "Properties" tag.
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="xmlReader"></param>
		protected void ReadProperties(BMECInstance instance, XmlTextReader xmlReader)
		{
			Hashtable properties;
			BMECProperty property;
			bool hasLines;

			// Get the hash table
			properties = instance.Properties;

			// The reader is on the Instance element. Reading continues until the closing
			// Properties tag or the end of the file.
			hasLines = xmlReader.Read();
			while (hasLines)
			{
				switch (xmlReader.NodeType)
				{
						// Property tag
					case XmlNodeType.Element:
						{
							if ("Property" == xmlReader.Name)
							{
								// Create the property
								property = new BMECProperty();

								// A missing attribute gives null. A repeated Name within one
								// instance, or a null Name, makes Hashtable.Add throw.
								property.Name = xmlReader.GetAttribute("Name");
								property.Value = xmlReader.GetAttribute("Value");

								// Add to the hashtable
								properties.Add(property.Name, property);
							}
							break;
						}
					case XmlNodeType.EndElement:
						{
							if ("Properties" == xmlReader.Name)
							{
								// The loop stops on the closing Properties tag, so the caller's
								// next Read moves past it.
								hasLines = false;
							}
							break;
						}
				}

				if (hasLines)
				{
					hasLines = xmlReader.Read();
				}
			}
		}


		/// <summary>
		/// Initializes a settable, non-calculated property value.
		/// </summary>
		/// <param name="propValue"></param>
		public void InitializePropertyValue(Bentley.ECObjects.Instance.IECPropertyValue propValue)
		{
			// Make sure this is a settable value
			if (null != propValue && false == propValue.IsReadOnly && null == (propValue as Bentley.ECObjects.Instance.IECCalculatedPropertyValue))
			{
				// Null, read-only and calculated values are never written. The rest are dispatched
				// by kind.
				if (propValue.IsPrimitive)
				{
					InitializePrimitivePropertyValue(propValue);
				}
				else if (propValue.IsArray)
				{
					InitializeArrayPropertyValue(propValue as Bentley.ECObjects.Instance.IECArrayValue);
				}
				else if (propValue.IsStruct)
				{
					InitializeStructPropertyValue(propValue as Bentley.ECObjects.Instance.IECStructValue);
				}
			}
		}

		/// <summary>
		/// Initializes a property that has no value yet.
		/// </summary>
		/// <param name="valueContainer"></param>
		/// <param name="property"></param>
		public 	void InitializeProperty(Bentley.ECObjects.Instance.IECValueContainer valueContainer, IECProperty property)
		{
			// Only initialize what has no defined value
			if (null == valueContainer.GetPropertyValue(property.Name))
			{
				// Only a property with no value yet is looked up and initialized. Existing values
				// stay.
				InitializePropertyValue(valueContainer.FindPropertyValue(property.Name, true, true, true));
			}
		}

		#region Constructor and Destructor

		/// <summary>
		/// The Constructor.
		/// </summary>
		public BMECInstanceManager()
		{           
			// The table has to exist before LoadInstances adds to it.
			_instances = new Hashtable();
			_instanceCacheManager = new InstanceCacheManager();

			// Loading runs during construction, so the first access to Instance reads the instance
			// folder.
			LoadInstances();
            // The numbering table is created on first use in SetCurrentTagNumber.
            _numberHashtable = null;
            GuidCache = new Dictionary<string, string>();
        }

		/// <summary>
		/// Releases the instance cache manager.
		/// </summary>
		private void ReleaseCacheManager()
		{
			if (null != _instanceCacheManager)
			{
				((IDisposable)_instanceCacheManager).Dispose();
				// Setting the field to null makes repeated Dispose calls do nothing.
				_instanceCacheManager = null;
			}
		}
		#endregion
    
        /// <summary>
        /// Sets 'NUMBER' from the offline numbering when the business key numbering did not succeed.
        /// </summary>
        /// <param name="instance"></param>
        public void SetNextNumber(IECInstance instance)
        {
            
            // Hub numbering is tried first. GetNumber returns NO_TAGCHAIN when offline or without
            // a business key, and that also leads to the offline fallback.
            if (GetNumber(instance) == BusinessKeyStatus.SUCCESS)
            {
                return;
            }
    
            IECPropertyValue numberPropertyValue;
            // Only NUMBER is filled. If the class has no NUMBER, or offline numbering returns
            // null, nothing changes.
            numberPropertyValue = instance.FindPropertyValue("NUMBER", true, false, false);
            if (null != numberPropertyValue)
            {
                string tagNumber = GetNumberOfflineMode(instance);
                if (null != tagNumber)
                {
                    numberPropertyValue.StringValue = tagNumber;
                }
            }
        }
		   
        /// <summary>
        /// Reserves 'NAME'.
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public bool ReserveTag(IECInstance instance)
        {
            // False means either not connected, no business key, or a failed reservation. The
            // caller cannot tell these apart.
            if (BMECApi.Instance.isConnectedToiModelHub && BusinessKeyUtility.HasBusinessKey(instance))
            {

                // This overload reserves the current NAME value. The other overload reserves
                // whatever value is passed.
                if (BIMAdapter.ReserveTag(instance, instance["NAME"].StringValue) != BusinessKeyStatus.SUCCESS)
                {
                    return false;
                }

                // Any non-blank value of OPM_TAG_LOGGING turns logging on.
                if (!string.IsNullOrWhiteSpace(FindConfigVariableName("OPM_TAG_LOGGING")))
                {
                    BMECApi.Instance.SendToMessageCenter(OutputMessagePriority.Info,
                                                         "Tag Reserved: " + instance[GetNumberingProperty(instance).Name].StringValue);
                }
                return true;
            }
            
            return false;
        }

		/// <summary>
		/// Reserves the given code value.
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="sCodeValue"></param>
		/// <returns></returns>
		public bool ReserveTag(IECInstance instance, string sCodeValue)
		{
            if (BMECApi.Instance.isConnectedToiModelHub && BusinessKeyUtility.HasBusinessKey(instance))
            {
                if (BIMAdapter.ReserveTag(instance, sCodeValue) != BusinessKeyStatus.SUCCESS)
                {
                    return false;
                }

                if (!string.IsNullOrWhiteSpace(FindConfigVariableName("OPM_TAG_LOGGING")))
                {
                    BMECApi.Instance.SendToMessageCenter(OutputMessagePriority.Info,
                                                         "Tag Reserved: " + instance[GetNumberingProperty(instance).Name].StringValue);
                }
                return true;
            }
            
			return false;
        }

        /// <summary>
        /// Gets and reserves the next tag.
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public bool GetNextTag(IECInstance instance)
        {
            if (BMECApi.Instance.isConnectedToiModelHub && BusinessKeyUtility.HasBusinessKey(instance))
            {
                if (BIMAdapter.GetNextTag(instance) != BusinessKeyStatus.SUCCESS)
                {
                    return false;
                }

                if (!string.IsNullOrWhiteSpace(FindConfigVariableName("OPM_TAG_LOGGING")))
                {
                    BMECApi.Instance.SendToMessageCenter(OutputMessagePriority.Info,
                                                         "Tag Reserved: " + instance[GetNumberingProperty(instance).Name].StringValue);
                }
                return true;
            }


            return false;
        }
        
        /// <summary>
        /// Releases 'NAME'.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="oldCodeValue"></param>
        /// <param name="setReservedProperty"></param>
        public void ReleaseTag(IECInstance instance, string oldCodeValue, bool setReservedProperty)
        {
            if (instance != null && BMECApi.Instance.isConnectedToiModelHub && BusinessKeyUtility.HasBusinessKey(instance))
            {
                // The release result is not checked, so logging happens even if the hub refused.
                BIMAdapter.ReleaseTag(instance, oldCodeValue, setReservedProperty);

                if (!string.IsNullOrWhiteSpace(FindConfigVariableName("OPM_TAG_LOGGING")))
                {
                    BMECApi.Instance.SendToMessageCenter(OutputMessagePriority.Info,
                                                         "Tag Released: " + instance[GetNumberingProperty(instance).Name].StringValue);
                }
            }
        }

        /// <summary>
        /// Forcibly sets the IsReserved property for numbering constituent.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="isReserved"></param>
        public void SetIsReserved(IECInstance instance, bool isReserved)
        {
            if (instance != null && BMECApi.Instance.isConnectedToiModelHub && BusinessKeyUtility.HasBusinessKey(instance))
            {
                BusinessKeyUtility.SetIsReserved(instance, isReserved);
            }
        }

		/// <summary>
		/// Checks if the IsReserved property is set for numbering constituent.
		/// </summary>
		/// <param name="instance"></param>
		/// <returns></returns>
		public bool IsReserved(IECInstance instance)
		{
            if (instance != null && BMECApi.Instance.isConnectedToiModelHub && BusinessKeyUtility.HasBusinessKey(instance))
            {
                return BusinessKeyUtility.IsReserved(instance);
			}
			
			return false;
		}

		public bool HasBusinessKey(IECInstance instance)
		{
            if (instance != null)
            {
                // Unlike the reservation methods, this does not require a hub connection.
                return BusinessKeyUtility.HasBusinessKey(instance);
            }

			return false;
		}

		public IECProperty GetNumberingProperty(IECInstance instance)
		{
            if (instance != null)
            {
                return BusinessKeyUtility.GetNumberingProperty(instance);
            }

			// A null instance gives null. The logging calls above dereference the result directly.
			return null;
		}

		public IList<IECProperty> GetConstituentProperties(IECInstance instance)
		{
            if (instance != null)
            {
                return BusinessKeyUtility.GetConstituentProperties(instance);
            }

            // Never returns null. A null instance gives an empty list.
            return new List<IECProperty>();
		}

		/// <summary>
		/// Gets the next tag for an instance with a business key.
		/// </summary>
		/// <param name="instance"></param>
		/// <returns></returns>
		public BusinessKeyStatus GetNumber(IECInstance instance)
		{
			// NO_TAGCHAIN is returned both when numbering was not attempted and when the hub
			// reported that status.
			BusinessKeyStatus status = BusinessKeyStatus.NO_TAGCHAIN; // error

            // Do numbering if there is a class with a valid business key and no tag
            if (instance != null && BMECApi.Instance.isConnectedToiModelHub && BusinessKeyUtility.HasBusinessKey(instance))
            {
                status = BIMAdapter.GetNextTag(instance);

                // The log line is written whatever the status, showing whatever value the
                // numbering property holds at that moment.
                if (!string.IsNullOrWhiteSpace(FindConfigVariableName("OPM_TAG_LOGGING")))
                {
                    BMECApi.Instance.SendToMessageCenter(OutputMessagePriority.Info,
                        "Next Tag Reserved: " + instance[GetNumberingProperty(instance).Name].StringValue);
                }
            }

            return status;
		}


        /// <summary>
        /// Loads the instances of an instance file.
        /// </summary>
        /// <param name="fileName"></param>
        public void LoadInstanceFile(string fileName)
        {
            XmlTextReader xmlReader;
            BMECInstance instance;
            bool hasLines;

            // _path is concatenated without a separator, so OPM_DIR_INSTANCES has to end with one.
            xmlReader = new XmlTextReader(_path + fileName);
            // With no resolver, external resources referenced by the document are not fetched.
            xmlReader.XmlResolver = null;
            // Dropping whitespace nodes leaves only elements and end elements for the switch
            // below.
            xmlReader.WhitespaceHandling = WhitespaceHandling.None;
            hasLines = xmlReader.Read();
            while (hasLines)
            {
                switch (xmlReader.NodeType)
                {
                    // Instances tag
                    case XmlNodeType.Element:
                        {
                            if ("Instance" == xmlReader.Name)
                            {
                                // Create the instance
                                instance = new BMECInstance();
                                instance.FileName = fileName;

                                // Instances go into one table keyed by Name, so a name repeated in
                                // any file of the folder makes Hashtable.Add throw. A missing Name
                                // attribute also throws, because a null key is rejected.
                                instance.Name = xmlReader.GetAttribute("Name");
                                instance.Shape = xmlReader.GetAttribute("Shape");
                                instance.SchemaName = xmlReader.GetAttribute("Schema");
                                instance.ClassName = xmlReader.GetAttribute("Class");
                                // Only the exact lowercase "true" marks a default. "True" gives
                                // false.
                                instance.Default = "true" == xmlReader.GetAttribute("Default");

                                // Load the properties
                                ReadProperties(instance, xmlReader);

                                // Add to the hashtable
                                _instances.Add(instance.Name, instance);
                            }
                            break;
                        }
                    case XmlNodeType.EndElement:
                        {
                            // Reading stops at the closing Instances tag. Anything after it in the
                            // file is ignored.
                            if ("Instances" == xmlReader.Name)
                            {
                                hasLines = false;
                            }
                            break;
                        }
                }

                if (hasLines)
                {
                    hasLines = xmlReader.Read();
                }
            }

            xmlReader.Close();
        }

		/// <summary>
		/// Writes the instances that belong to the given file.
		/// </summary>
		/// <param name="fileName"></param>
		public void SaveInstanceFile(string fileName)
		{
			// While _readOnly is set, saving silently writes nothing.
			if (false == _readOnly)
			{
				// FileMode.Create truncates an existing file. Only instances recorded against this
				// file name are written into it.
				FileStream stream = new FileStream(_path + fileName, FileMode.Create);
				// The file is written as UTF-16 (Encoding.Unicode), and the XML declaration states
				// that encoding.
				XmlTextWriter xmlWriter = new XmlTextWriter(stream, System.Text.Encoding.Unicode);
				BMECInstance instance;
				BMECProperty property;
				string defaultValue;

				xmlWriter.Indentation = 4;
				xmlWriter.IndentChar = ' ';
				xmlWriter.Formatting = Formatting.Indented;
				xmlWriter.WriteStartDocument();
				xmlWriter.WriteStartElement("Instances");

				// Hashtable order is not defined, so instances can come out in a different order
				// than they were loaded.
				foreach (DictionaryEntry entry in _instances)
				{
					instance = entry.Value as BMECInstance;

					// FileName is set by LoadInstanceFile, which ties each instance to the file it
					// was read from.
					if (instance.FileName == fileName)
					{
						xmlWriter.WriteStartElement("Instance");

						xmlWriter.WriteAttributeString("Name", instance.Name);
						xmlWriter.WriteAttributeString("Shape", instance.Shape);
						xmlWriter.WriteAttributeString("Schema", instance.SchemaName);
						xmlWriter.WriteAttributeString("Class", instance.ClassName);

						if (instance.Default)
						{
							defaultValue = "true";
						}
						else
						{
							defaultValue = "false";
						}

						xmlWriter.WriteAttributeString("Default", defaultValue);

						xmlWriter.WriteStartElement("Properties");

						foreach (DictionaryEntry propertyEntry in instance.Properties)
						{
							property = (BMECProperty)propertyEntry.Value;

							// Empty and "0" values are left out of the file and come back absent
							// on reload. "0" is dropped, but "0.0" is written.
							if (!String.IsNullOrEmpty(property.Value) && "0" != property.Value)
							{
								xmlWriter.WriteStartElement("Property");

								xmlWriter.WriteAttributeString("Name", property.Name);
								xmlWriter.WriteAttributeString("Value", property.Value);

								xmlWriter.WriteEndElement();
							}
						}

						xmlWriter.WriteEndElement();

						xmlWriter.WriteEndElement();
					}
				}

				xmlWriter.WriteEndElement();
				xmlWriter.WriteEndDocument();
				xmlWriter.Flush();
				xmlWriter.Close();
				stream.Close();
			}
		}

		/// <summary>
		/// Writes all instance files.
		/// </summary>
		public void SaveInstanceFiles()
		{
			if (false == _readOnly)
			{
				// Only files that still hold at least one loaded instance are rewritten. A file
				// whose instances were all removed keeps its old content.
				List<string> allFiles = new List<string>();

				// Loop over the names
				foreach (DictionaryEntry entry in _instances)
				{
					BMECInstance instance = entry.Value as BMECInstance;

					if (false == allFiles.Contains(instance.FileName))
					{
						allFiles.Add(instance.FileName);
					}
				}

				// Loop over all files
				foreach (string fileName in allFiles)
				{
					// Save individual file
					SaveInstanceFile(fileName);
				}
			}
		}

        #region Application Utilities

        /// <summary>
        /// Gets the ECSchema object using the ConfigVariable "OPM_PRIMARY_SCHEMA"
        /// </summary>
        /// <returns>IECSchema
        /// </returns>
        public static IECSchema GetApplicationSchema()
        {
            // All three accessors return the same schema. The first call builds it.
            return BMECInstanceManager.Instance.Schema;
        }

        /// <summary>
        /// Gets the application ECSchema object.
        /// </summary>
        /// <returns>IECSchema
        /// </returns>
        public static IECSchema GetApplicationInfoSchema()
        {
            return BMECInstanceManager.Instance.Schema;
        }

        /// <summary>
        /// Gets the application ECSchema object.
        /// </summary>
        /// <returns>IECSchema
        /// </returns>
        public static IECSchema GetModelingViewSchema()
        {
            return BMECInstanceManager.Instance.Schema;
        }
        
        /// <summary>
        /// Sets the ConfigVariable value.
        /// </summary>
        /// <param name="variable"></param>
        /// <param name="value"></param>
        /// <returns>Returns true if successful; otherwise false.
        /// </returns>
        public static bool SetConfigVariable(string variable, string value)
        {
            unsafe
            {
                // Both strings are copied to unmanaged UTF-16 buffers, matching the char*
                // parameters. The finally block frees them even if a native call fails.
                IntPtr buffer1 = Marshal.StringToHGlobalUni(variable);
                IntPtr buffer2 = Marshal.StringToHGlobalUni(value);
                try
                {
                    char* variableName = (char*)buffer1.ToPointer();
                    char* variableValue = (char*)buffer2.ToPointer();
                    // The file is rewritten only after the define succeeds, because &&
                    // short-circuits. Both calls must return 0 for the result to be true.
                    if (0 == mdlSystem_defineCfgVar(variableName, variableValue, ConfigurationVariableLevel.User) &&
                        0 == mdlSystem_rewriteCfgVarFile(0L, variableName, variableValue))
                        return true;
                    return false;
                }
                finally
                {
                    Marshal.FreeHGlobal(buffer1);
                    Marshal.FreeHGlobal(buffer2);
                }
            }
        }

        /// <summary>
        /// Sets the ToolState value
        /// </summary>
        /// <param name="name">The name of the toolstate.</param>
        /// <param name="state">The value of the toolstate.</param>
        public static void SetToolState(string name, string state)
        {
            Bentley.ApplicationFramework.Interfaces.IToolStateInstance instance = (Bentley.ApplicationFramework.Interfaces.IToolStateInstance)(BMECApi.Instance.ToolStateInstanceContainer[name]);
            // An unknown tool state name leaves everything unchanged.
            if (null != instance)
            {
                instance.Value = state;
            }
        }

        /// <summary>
        /// Finds the domain class whose instances are defined as the given class.
        /// </summary>
        /// <param name="className"></param>
        /// <returns></returns>
        public IECClass FindECClass(string className)
        {
            IECClass foundECClass = null;
            BMECApi instance = BMECApi.Instance;

            foreach (IECClass ecClass in Schema)
            {
                if (false == ecClass.IsCustomAttribute && true == ecClass.IsDomainClass)
                {
                    // A throwaway instance is created for every domain class until one matches.
                    // The first match in schema order wins, and the result is null when none
                    // matches.
                    IECInstance ecInstance = ecClass.CreateInstance(BMECInstanceFlag.IGNORE_ROLE_COLLECTIONS);

                    if (instance.InstanceDefinedAsClass(ecInstance, className, true))
                    {
                        foundECClass = ecClass;
                        break;
                    }                    
                }
            }

            return foundECClass;
        }      

        /// <summary>
        /// Applies the DEFAULT_VALUE custom attributes to the instance.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="overrideExistingValues"></param>
        public void SetDefaultValues(IECInstance instance, bool overrideExistingValues)
        {
            // Check the instance is not NULL
            if (null != instance)
            {
                try
                {
                    // Get the collection
                    IECClass ecClass = instance.ClassDefinition;

                    // Use the correct class
                    if (null != ecClass)
                    {
                        foreach (IECProperty property in ecClass)
                        {
                            // Get the given property
                            IECPropertyValue ecPropValue = instance.GetPropertyValue(property.Name);

                            // Is there a default value
                            IECInstance customAttribute = property.GetCustomAttributes("DEFAULT_VALUE");

                            if (null != customAttribute && null != customAttribute["VALUE"])
                            {
                                // Get the element property
                                if (null == ecPropValue)
                                {
                                    // When GetPropertyValue gives no value, it is looked up again
                                    // with FindPropertyValue. A property that still has none is
                                    // skipped.
                                    ecPropValue = instance.FindPropertyValue(property.Name, true, false, false);

                                    // If still NULL
                                    if (null == ecPropValue)
                                    {
                                        continue;
                                    }
                                }

                                // Is read only just continue
                                if (true == ecPropValue.IsReadOnly)
                                {
                                    continue;
                                }

                                // Get the value
                                string defaultValue = customAttribute["VALUE"].StringValue;

                                // String values
                                if (Bentley.ECObjects.ECObjects.StringType == ecPropValue.Type)
                                {
                                    // Only when not set or overridden
                                    if (true == overrideExistingValues || true == ecPropValue.IsNull || null == ecPropValue.StringValue || String.Empty == ecPropValue.StringValue)
                                    {
                                        ecPropValue.StringValue = defaultValue;
                                        continue;
                                    }
                                }

                                // Double values
                                if (Bentley.ECObjects.ECObjects.DoubleType == ecPropValue.Type &&
                                    !String.IsNullOrEmpty(defaultValue))
                                {
                                    // Only when not set or overridden
                                    if (true == overrideExistingValues || true == ecPropValue.IsNull || 0.0 == ecPropValue.DoubleValue)
                                    {
                                        // Invariant culture makes "1.5" parse as one and a half
                                        // whatever the user's locale is.
                                        ecPropValue.DoubleValue = Double.Parse(defaultValue, CultureInfo.InvariantCulture);
                                        continue;
                                    }
                                }

                                // Integer values
                                if (Bentley.ECObjects.ECObjects.IntegerType == ecPropValue.Type &&
                                    !String.IsNullOrEmpty(defaultValue))
                                {
                                    // Only when not set or overridden
                                    if (true == overrideExistingValues || true == ecPropValue.IsNull || 0 == ecPropValue.IntValue)
                                    {
                                        ecPropValue.IntValue = int.Parse(defaultValue);
                                        continue;
                                    }
                                }

                                // Boolean values
                                if (Bentley.ECObjects.ECObjects.BooleanType == ecPropValue.Type &&
                                    !String.IsNullOrEmpty(defaultValue))
                                {
                                    // Booleans are written whenever a default exists, whatever
                                    // overrideExistingValues says. bool.Parse accepts only "true"
                                    // or "false" in any case and throws otherwise.
                                    ecPropValue.NativeValue = bool.Parse(defaultValue);
                                }
                            }
                            else if (property.Name == "CREATE_TIMESTAMP")
                            {
                                // Get the element property
                                ecPropValue = instance.GetPropertyValue(property.Name);

                                // CREATE_TIMESTAMP is stamped with local time on every call, but
                                // only when the property has no DEFAULT_VALUE.
                                if (null != ecPropValue)
                                {
                                    DateTime dtWritten = System.DateTime.Now;
                                    ecPropValue.NativeValue = dtWritten;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    BMECApi api = BMECApi.Instance;

                    // Display message
                    api.SendToMessageCenter(OutputMessagePriority.Error, e.Message);
                    api.SendToMessageCenter(OutputMessagePriority.Error, e.StackTrace);
                    // The error is reported and then rethrown, so a single bad default stops the
                    // rest of the class from being processed.
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the default value of a property, or its current value when there is none.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="propName"></param>
        /// <returns></returns>
        public string GetDefaultValue(IECInstance instance, string propName)
        {
            string returnValue = null;
            IECClass ecClass = null;
            IECPropertyValue ecPropValue = null;
            IECProperty ecProperty = null;
            IECInstance customAttribute = null;

            Exception exception = null;

            // An empty string, not null, is returned for a null instance or class and for a
            // missing or read-only property.
            returnValue = string.Empty;

            if (null == instance)
            {
                return returnValue;
            }

			try
			{
				ecClass = (instance as IECNamedValueContainer).ClassDefinition;

				if (null == ecClass)
				{
					return returnValue;
				}

				ecPropValue = (instance as IECValueContainer).GetPropertyValue(propName);
				if (null != ecPropValue && false == ecPropValue.IsReadOnly)
				{
					ecProperty = (instance as IECNamedValueContainer).ClassDefinition[propName];
					customAttribute = ecProperty.GetCustomAttributes("DEFAULT_VALUE");
					// Without a DEFAULT_VALUE, the current value is returned.
					returnValue = ecPropValue.StringValue;

					if (null != customAttribute && null != customAttribute["VALUE"])
					{
						returnValue = customAttribute["VALUE"].StringValue;
					}
				}
			}
			catch (Exception e)
			{
				exception = e;
				BMECApi api = BMECApi.Instance;
				api.SendToMessageCenter(OutputMessagePriority.Error, exception.Message);
				api.SendToMessageCenter(OutputMessagePriority.Error, exception.StackTrace);
				throw;
			}
			return returnValue;
		}

        /// <summary>
        /// Builds the list of supplemental schemas named in the given config variable.
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        public ICollection<IECSchema> BuildSupplementalSchemaList(string config)
        {
            string supValue = FindConfigVariableName(config);
            IECSchema supSchema = null;

            // A missing variable gives null, while no schema found gives an empty collection.
            // Callers check both.
            if (null != supValue)
            {
                // Break apart the multiple schemas
                string[] opsArray = supValue.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);

                // The collection that we are going to be returning
                Dictionary<string, IECSchema> supCollection = new Dictionary<string, IECSchema>();
                // The schemas that already supplement the current schema
                ArrayList existingCollection = new ArrayList();

                if (null != _schema && true == _schema.IsSupplemented)
                {
                    // Schemas already supplementing _schema are skipped.
                    existingCollection.AddRange(_schema.SupplementalInformation.SupplementalSchemaNames);
                }

                for (int supPos = 0; supPos < opsArray.Length; supPos++)
                {
                    string opsSchemaName = opsArray[supPos];

                    if (false == existingCollection.Contains(opsSchemaName))
                    {
                        // Find it
                        if (false == supCollection.ContainsKey(opsSchemaName))
                        {
                            // Names are matched exactly. A schema that cannot be found is skipped
                            // silently.
                            supSchema = Bentley.ECObjects.ECObjects.LocateSchema(opsSchemaName, SchemaMatchType.Exact, null, null);
                            if (null != supSchema)
                            {
                                supCollection.Add(opsSchemaName, supSchema);
                            }
                        }
                    }
                }

                return supCollection.Values;
            }

            return null;
        }

        /// <summary>
        /// This is used in the UI when switching to an instance where 'NUMBER' is not set.
        /// The class numbering property is passed in
        /// </summary>
        /// <param name="instance"></param>
        public void SetCurrentTagNumber(IECInstance instance)
        {
            if (null != instance)
            {
                // if in connect with business keys do not use hashtable with current numbers.
                // Routine in TagBrowser instead
                if (BMECApi.Instance.isConnectedToiModelHub && BusinessKeyUtility.HasBusinessKey(instance))
                    return;

                if (null == _numberHashtable)
                {
                    _numberHashtable = new Hashtable();
                }

                IECPropertyValue numberPropertyValue = instance.GetPropertyValue("NUMBER");

                // The value has to be readable as an integer. Otherwise only a warning is shown
                // and the table is unchanged.
                if (null != numberPropertyValue && (false == numberPropertyValue.IsNull))
                {
                    int number = 0;
                    if (numberPropertyValue.TryGetIntValue(out number))
                    {
                        // Only the last number seen per class name is kept, not the highest. For
                        // example, visiting NUMBER 7 and then NUMBER 3 of the same class leaves 3.
                        _numberHashtable[instance.ClassDefinition.Name] = number;
                        if (instance.ClassDefinition.Name == "NOZZLE")
                        {
                            // The nozzle sub-counter restarts at 1 whenever a nozzle's number is
                            // recorded.
                            _numberHashtable[instance.ClassDefinition.Name + "_C"] = 1;
                        }
                    }
                    else
                    {
                        // Display a warning if number supposedly was auto generated.
                        BMECApi.Instance.SendToMessageCenter(
                            OutputMessagePriority.Warning,
                            BMECApi.Instance.GetLocalizedString("SetCurrentTagWarning"));
                    }
                }
            }
        }

        public string CodeValue
        {
            get { return _codeValue; }
            set { _codeValue = value; }
        }
        #endregion

        // Properties
        public static BMECInstanceManager Instance
		{
			get
			{
				// Created on first access. The constructor loads the instance files.
				if (null == s_instance)
				{
					s_instance = new BMECInstanceManager();
				}
				return s_instance;
			}
		}

		public InstanceCacheManager CacheManager
		{
			get
			{
				return _instanceCacheManager;
			}
		}

		public bool ReadOnly
		{
			get { return _readOnly; }
		}

		public bool InTagBrowser
		{
			get { return _inTagBrowser; }
			set { _inTagBrowser = value; }
		}

		public IECInstance BrowsedECInstance
		{
			get { return _browsedECInstance; }
			set { _browsedECInstance = value; }
		}

        public IECSchema Schema
        {
            get
            {
                SupplementalSchemaMetaData supMetaData = null;

                if (null == _schema)
                {
                    // The schema locator has to be set up before any LocateSchema call below.
                    BMECApi.Instance.SetUpSchemaLocator();

                    // Locate                               
                    ICollection<IECSchema> collection = null;
                    SupplementedSchemaBuilder supBuilder = new SupplementedSchemaBuilder();

                    // OpenPlant_3D
                    string primaryXD = FindConfigVariableName("OPM_PRIMARY_SCHEMA");

                    // If OPM_PRIMARY_SCHEMA is not set, this returns null and leaves _schema null,
                    // so every later access tries the build again.
                    if (string.IsNullOrEmpty(primaryXD))
                    {
                        return _schema;
                    }

                    IECSchema primarySchema = Bentley.ECObjects.ECObjects.LocateSchema(primaryXD, SchemaMatchType.Exact, null, null);

                    IECSchema[] opObjSchemaArray = primarySchema.GetReferencedSchemas();

                    // Check if we have other supplemental info
                    for (int opObjPos = 0; opObjPos < opObjSchemaArray.Length; opObjPos++)
                    {
                        IECSchema opObjSchema = opObjSchemaArray[opObjPos];

                        if (opObjSchema.Name == "OpenPlant")
                        {
                            SupplementedSchemaBuilder opModelSupBuilder = new SupplementedSchemaBuilder();
                            // _schema is still null while this runs, so
                            // BuildSupplementalSchemaList excludes nothing as already
                            // supplementing for the OpenPlant schema.
                            collection = BuildSupplementalSchemaList("OP_SUPPLEMENTAL_SCHEMA");
                            opModelSupBuilder.UpdateSchema(ref opObjSchema, collection, null);
                        }
                    }

                    // Extended types are attached to the primary schema before supplementation and
                    // again to the built schema at the end. That way SYSTEM_CLASSIFICATION and
                    // UNIT_CLASSIFICATION properties from supplemental schemas also get the
                    // editor.
                    SetUpTypeConverters(primarySchema);

                    collection = BuildSupplementalSchemaList("OPM_SUPPLEMENTAL_SCHEMA");
                    // Check if we have other supplemental info
                    if (null != collection && collection.Count > 0)
                    {
                        foreach (IECSchema opmSup in collection)
                        {
                            supMetaData = null;
                            if (true == SupplementalSchemaMetaData.TryGetFromSchema(opmSup, out supMetaData))
                            {
                                // if at all possible, do not meddle with the primaryschema
                                if (0 == string.Compare(supMetaData.PrimarySchemaName, primarySchema.Name, true))
                                {
                                    continue;
                                }
                                IECInstance supInstance = opmSup.GetCustomAttributes("SupplementalSchemaMetaData");
                                if (null == supInstance)
                                {
                                    continue;
                                }
                                // The metadata is rewritten to name the primary schema so the
                                // builder applies this supplement to it. Schemas without the
                                // attribute or the property are passed on unchanged.
                                IECPropertyValue propValue = supInstance.FindPropertyValue("PrimarySchemaName", false, false, false);
                                if (null == propValue)
                                {
                                    continue;
                                }
                                // Do not want to override any existing value right now.
                                // This is used to handle the case where a primary schema happens to have an supplemental meta info that is not equal
                                // to its own current primary schema name, so the supplementation in search is ineffective
                                // We try hard to put the required value
                                propValue.StringValue = primarySchema.Name;
                                opmSup.SetCustomAttribute(supInstance);
                            }
                        }
                        _schema = supBuilder.BuildSchema(primarySchema, collection);
                    }
                    else
                    {
                        _schema = primarySchema;
                    }

                    IECSchema newSchema = SetUpTypeConverters(_schema);
                    // The finished schema is also handed to the locater, so later lookups resolve
                    // to the supplemented schema.
                    _schema = newSchema;

                    // Set the schema for the locater
                    OPM3DSchemaLocater.Schema = newSchema;
                }

                return _schema;
            }
        }

		public string Path
		{
			get
			{
				return _path;
			}
			set
			{
				_path = value;
			}
		}

		public List<string> InstanceFiles
		{
			get
			{
				// The list is read from disk on every call, not from the loaded table. A missing
				// folder makes GetFiles throw.
				DirectoryInfo directory = new DirectoryInfo(_path);
				FileInfo[] fileArray = directory.GetFiles();
				List<string> localCollection = new List<string>();

				for (int ix = 0; ix < fileArray.Length; ix++)
				{
					FileInfo fileInfo = fileArray[ix];
					localCollection.Add(fileInfo.Name);
				}

				return localCollection;
			}
		}

		public Dictionary<string, IECClass> NozzleTypes
		{
			get
			{
				// Built once and cached, so later schema changes are not reflected.
				if (null == _nozzleTypes)
				{
					BMECApi instance = BMECApi.Instance;

					_nozzleTypes = new Dictionary<string, IECClass>();

					foreach (IECClass ecClass in Schema)
					{
						if (false == ecClass.IsCustomAttribute && true == ecClass.IsDomainClass)
						{
							if (instance.InstanceDefinedAsClass(ecClass, "NOZZLE_TYPE_MAP", true))
							{
								if ("NOZZLE_TYPE_MAP" != ecClass.Name)
								{
									if ("FREEFORM" != ecClass.Name)
									{
										// Keys are display labels, except FREEFORM, which is
										// stored as "Freeform". Two classes with the same label
										// make Add throw.
										_nozzleTypes.Add(ecClass.DisplayLabel, ecClass);
									}
									else
									{
										_nozzleTypes.Add("Freeform", ecClass);
									}
								}
							}
						}
					}
				}

				return _nozzleTypes;
			}
		}

		public Hashtable Instances
		{
			get
			{
				return _instances;
			}
			set
			{
				_instances = value;
			}
		}

		/// <summary>
		/// Finds a loaded instance by name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public BMECInstance FindInstance(string name)
		{
			foreach (DictionaryEntry entry in _instances)
			{
				BMECInstance instance;
				instance = entry.Value as BMECInstance;

				if (instance.Name == name)
				{
					return instance;
				}
			}

			return null;
		}

		/// <summary>
		/// Finds the default loaded instance of a class.
		/// </summary>
		/// <param name="className"></param>
		/// <returns></returns>
		public BMECInstance FindDefaultInstance(string className)
		{
			foreach (DictionaryEntry entry in _instances)
			{
				BMECInstance instance;
				instance = entry.Value as BMECInstance;

				// With several defaults for one class, which one is found depends on Hashtable
				// order.
				if (instance.ClassName == className && true == instance.Default)
				{
					return instance;
				}
			}

			return null;
		}

		/// <summary>
		/// Creates and initializes an instance of the given class.
		/// </summary>
		/// <param name="className"></param>
		/// <param name="setDefaultValues"></param>
		/// <returns></returns>
		public IECInstance CreateECInstance(string className, bool setDefaultValues)
		{
			IECInstance ecInstance = null;

			// Check the Schema is not NULL
			if (null != _schema)
			{
				if (null != _schema.GetClass(className))
				{
					ecInstance = _schema.GetClass(className).CreateInstance();

					if (null != ecInstance)
					{
						// This overload is called with false here. CreateECInstance(BMECInstance)
						// calls the one-argument form again afterwards.
						InitializeInstance(ecInstance, false);

						// Not sure this belongs here
						if (true == setDefaultValues)
						{
							SetDefaultValues(ecInstance, true);
						}

						// Every new instance gets this same id until it is persisted.
						ecInstance.InstanceId = "new instance";
					}
				}
			}

			return ecInstance;
		}

        /// <summary>
        /// Creates an instance of the given class with default values.
        /// </summary>
        /// <param name="className"></param>
        /// <returns></returns>
        public IECInstance CreateECInstance(string className)
        {
            return CreateECInstance(className, true);
        }

        /// <summary>
        /// Creates an instance from a loaded instance and synchronizes their property values.
        /// </summary>
        /// <param name="bmInstance"></param>
        /// <returns></returns>
        public IECInstance CreateECInstance(BMECInstance bmInstance)
        {
            Bentley.ECObjects.Instance.IECPropertyValue propValue;
            BMECProperty property;
            Bentley.ECObjects.Schema.IECProperty ecProperty;
            IECInstance ecInstance;
            // The loaded instance's table is changed in place. Properties missing from the file
            // are added with the new instance's current values, so a later save can write them.
            Hashtable properties = bmInstance.Properties;
            string className = bmInstance.ClassName;

			// The DEFAULT_VALUE defaults are applied first and then overwritten by the values
			// stored in the file, so stored values win wherever they exist.
			ecInstance = CreateECInstance(className, true);
			if (null != ecInstance)
			{
				InitializeInstance(ecInstance);

				// Loop over all properties
				foreach (IECProperty ecClass in ecInstance.ClassDefinition)
				{
					// Get the given property
					propValue = ecInstance.GetPropertyValue(ecClass.Name);

					// Find it in our hashtable
					property = properties[ecClass.Name] as BMECProperty;

					// Do we have a hashtable value
					if (null == property)
					{
						// Create a new one
						property = new BMECProperty();

						// Set the data
						property.Name = ecClass.Name;

						// Get the values
						if (null != propValue && true == propValue.IsPrimitive && false == propValue.IsNull && false == propValue.IsReadOnly)
						{
							property.Value = propValue.StringValue;
						}

						// Add to the hashtable
						properties.Add(property.Name, property);
					}
					else if (null != propValue && true == propValue.IsPrimitive)
					{
						bool readonlyOriginalState;
						ecProperty = ecClass;

						// Override the readonly value
						readonlyOriginalState = ecProperty.IsReadOnly;
						// The read-only flag is lifted on the property definition, not on the
						// value, so while it is off it applies to every instance of the class. It
						// is restored right after the single assignment.
						ecProperty.IsReadOnly = false;

						// Get the values
						propValue.StringValue = property.Value;

						// Reset the readonly value
						ecProperty.IsReadOnly = readonlyOriginalState;
					}
				}
			}

			return ecInstance;
		}

		/// <summary>
		/// Initializes the instance.
		/// </summary>
		/// <param name="instance"></param>
		public void InitializeInstance(IECInstance instance)
		{            
			InitializeInstance(instance, true);
		}

		/// <summary>
		/// Commits the instance as a new instance.
		/// </summary>
		/// <param name="instance"></param>
		public void CommitInstance(IECInstance instance)
		{
			ChangeSet changeSet;
			BMECApi instanceAPI = BMECApi.Instance;
			changeSet = new ChangeSet();

			// Add the new instance
			changeSet.Add(instance, ChangeSetElementState.New);

			try
			{
				// The instance is committed as AddNew. Errors are reported and rethrown.
				instanceAPI.Persistence.CommitChangeSet(changeSet);
            }
            catch (Exception e)
            {
				// Indicate what happened
				instanceAPI.SendToMessageCenter(OutputMessagePriority.Error, e.Message);
				instanceAPI.SendToMessageCenter(OutputMessagePriority.Error, e.StackTrace);

                throw;
            }
            finally
            {
                // The change set is disposed whether or not the commit succeeded.
                if (null != changeSet)
                {
                    ((IDisposable)changeSet).Dispose();
                }
            }
		}

		/// <summary>
		/// Gets the configured placeable class for a class, or picks the first child class.
		/// </summary>
		/// <param name="className"></param>
		/// <returns></returns>
		public string EvaluateClassName(string className)
		{
			string returnClass = className;
			// For example, "PUMP" gives the variable name "OPM_PUMP".
			string templateClass = String.Format("OPM_{0}", className);

			string schemaClass = FindConfigVariableName(templateClass);
			ArrayList classCollection = GetChildClasses(className);

			// A configured class is honoured only if it is among the placeable child classes.
			if (false == String.IsNullOrEmpty(schemaClass))
			{
				foreach (string cl in classCollection)
				{
					// Entries have the form "DisplayLabel|ClassName", so index 1 is the class
					// name.
					string schemaClass2 = cl.Split('|')[1];
					if (schemaClass == schemaClass2)
					{
						return schemaClass;
					}
				}
			}

			foreach (string x in classCollection)
			{
				// We have something, that we can return
				schemaClass = x.Split('|')[1];

				// With no valid configuration, the first child is chosen and saved at user level,
				// so later calls return it directly.
				SetConfigVariable(templateClass, schemaClass);
				return schemaClass;
			}

			// With no placeable children, the class name comes back unchanged.
			return returnClass;
		}

		/// <summary>
		/// Gets the placeable child classes as "DisplayLabel|ClassName" entries.
		/// </summary>
		/// <param name="className"></param>
		/// <returns></returns>
		public ArrayList GetChildClasses(string className)
		{
			ArrayList localCollection = new ArrayList();

			// Get the class
			IECClass ecClass = _schema.GetClass(className);
			if (null == ecClass)
			{
				return localCollection;
			}

			// Class has a placeable behavior
			IECInstance[] customCollection = ecClass.GetCustomAttributes();

			IECInstance modelItemCA = null;

			for (int ix = 0; ix < customCollection.Length; ix++)
			{
				IECInstance ca = customCollection[ix];
				// Only the first OpenPlant_3D_Placeable_Child_Classes attribute is used.
				if (ca.ClassDefinition.Name.Equals("OpenPlant_3D_Placeable_Child_Classes"))
				{
					modelItemCA = ca;
					break;
				}
			}

			if (null != modelItemCA)
			{
				IECArrayValue ecArray = (IECArrayValue)modelItemCA["EC_CLASS_NAME"];
				if (false == ecArray.IsNull)
				{
					ArrayList classCollection = new ArrayList();
					// The class itself is a candidate as well, listed first, and each name is
					// added only once.
					classCollection.Add(className);

					foreach (IECPropertyValue ecPropValue in ecArray)
					{
						// Add each class name once
						if (false == classCollection.Contains(ecPropValue.StringValue))
						{
							classCollection.Add(ecPropValue.StringValue);
						}
					}

					// Find the one specifed in the config file - Used to be "OPM_PLACEABLE_" using new name
					string basedClassName = FindConfigVariableName("OPM_PLACEABLE_CLASS_NAME");
					// OPM_PLACEABLE_CLASS_NAME is added as a candidate even if the attribute does
					// not list it.
					if (false == String.IsNullOrEmpty(basedClassName))
					{
						if (false == classCollection.Contains(basedClassName))
						{
							// Add it if it is missing
							classCollection.Add(basedClassName);
						}
					}

					foreach (string basedName in classCollection)
					{
						BMECApi api = BMECApi.Instance;
						// Each candidate is built with defaults and the current spec preferences.
						// It is kept only when the spec query returns at least one row.
						IECInstance instance = CreateECInstance(basedName, true);

						ISpecProcessor specProcessor = api.SpecProcessor;
						if (null != specProcessor)
						{
							specProcessor.FillCurrentPreferences(instance, true);
						}
						// Check if there are any items to that the item has a modeling role
						if (0 < api.RunSpecQuery(instance, false).Count)
						{
							localCollection.Add(_schema[basedName].DisplayLabel + "|" + basedName);
						}
					}
				}
			}

			return localCollection;
		}

		/// <summary>
		/// Removes every property not listed in propertyColl from the schema and its referenced plant schemas.
		/// </summary>
		/// <param name="schema"></param>
		/// <param name="propertyColl"></param>
		public void ShrinkSchema(IECSchema schema, Dictionary<string, int> propertyColl)
		{
			IECSchema[] arraySchema = schema.GetReferencedSchemas();
			for (int sIx = 0; sIx < arraySchema.Length; sIx++)
			{
				IECSchema subSchema = arraySchema[sIx];

				// Referenced OpenPlant and BentleyBase schemas are shrunk first, depth-first. A
				// schema referenced twice is visited twice, and the second pass finds nothing left
				// to remove.
				if (subSchema.Name.StartsWith("OpenPlant") ||
					subSchema.Name.StartsWith("BentleyBase"))
				{
					this.ShrinkSchema(subSchema, propertyColl);
				}
			}


			// Leave the primary schema alone
			if (schema.Name != "OpenPlant_3D")
			{
				// Loop over all classes
				List<IECClass> collection = new List<IECClass>();
				// The primary OpenPlant_3D schema keeps all its properties, although its
				// referenced schemas are still shrunk. Classes are copied out first because
				// properties are removed while iterating.
				collection.AddRange(schema);

				for (int ix = 0; ix < collection.Count; ix++)
				{
					// ASSOCIATED_ITEM_ classes, TRANSFORM3D, OPMS_DATA, OPMS_BLOBDATA and any
					// class whose name contains VALUE_MAP keep all their properties.
					IECClass ecClass = collection[ix];
					// You dont want to touch these special classes
					if (!ecClass.Name.StartsWith("ASSOCIATED_ITEM_")
						&& ecClass.Name != "TRANSFORM3D"
						&& ecClass.Name != "OPMS_DATA"
						&& ecClass.Name != "OPMS_BLOBDATA"
						&& !ecClass.Name.Contains("VALUE_MAP"))
					{
						// to remove
						List<Bentley.ECObjects.Schema.IECProperty> removeColl = new List<IECProperty>();

						// Get the collection of all properties
						IEnumerator<IECProperty> propertyEnumerator = ecClass.GetEnumerator(false);
						// Properties are collected into a list first, so the class is not changed
						// while it is being enumerated.
						while (propertyEnumerator.MoveNext())
						{
							// Add it to our local collection
							removeColl.Add(propertyEnumerator.Current);
						}

						// Loop over what is to be removed
						for (int pIx = 0; pIx < removeColl.Count; pIx++)
						{
							IECProperty ecProperty = removeColl[pIx];

							// Only the key is checked and the count is ignored. A name kept for
							// one class is kept in every class.
							if (!propertyColl.ContainsKey(ecProperty.Name))
							{
								Debug.WriteLine(String.Format("Removing \"{0}\" from \"{1}\"", ecProperty.Name, ecClass.Name));

								// Not sure about this, but remove it for now
								ecClass.Remove(ecProperty.Name);
							}
						}
					}
				}
			}
		}
		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only the cache manager is released. The loaded table and the schema stay as they
				// are.
				ReleaseCacheManager();
			}
		}

		public void Dispose()
		{
			// dont finalize later
			this.Dispose(true);
			// you are already cleaning it up, so no need to do it again.
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
