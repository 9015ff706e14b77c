using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using Bentley.MicroStation.WinForms;
using Bentley.Ustn;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Microsoft.VisualC;

namespace Bentley.Ustn.Element
{
	[StructLayout(LayoutKind.Sequential, Size = 20), NativeCppClass, DebugInfoInPDB, 
	MiscellaneousBits(65)]
	internal partial struct XAttributeHandle
	{
		[SpecialName]
		public unsafe static void CopyFrom(XAttributeHandle* target, 
		    XAttributeHandle* source)
		{
			Module1.CopyXAttributeHandle(target, source);
		}

		[SpecialName]
		public unsafe static void Release(XAttributeHandle* handle)
		{
			Module1.FreeXAttributeHandle(handle);
		}
	}
}

namespace Bentley.Memory
{
	[NativeCppClass]
	[DebugInfoInPDB]
	[MiscellaneousBits(64)]
	internal struct NativeBuffer{
		[SpecialName]
		public unsafe static void CopyFrom(NativeBuffer* target, NativeBuffer* source)
		{
			Module1.AssignAllocator(target, source);
		}
	}
}

namespace Bentley.Markup
{
	/// <summary>The MarkupConfig class represents markup config property values.</summary>
	public sealed partial class MarkupConfigProperty
	{
		private const string AttributeDisplayLabel = "displayLabel";
		private const string AttributeConstrained = "constrained";
		private const string AttributeDefault = "default";

		private string m_displayLabel;
		private bool m_isConstrainedToValueList;
		private List<string> m_values;
		private string m_defaultValue;

		/// <summary>Gets the display label shown to users.</summary>
		public string DisplayLabel
		{
			get
			{
				return m_displayLabel;
			}
		}

		/// <summary>Indicates whether values are suggestions. If True, the UI will keep properties as editable combo-box otherwise disallow editing and just provide one of the listed values.</summary>
		public bool IsConstrainedToValueList
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_isConstrainedToValueList;
			}
		}

		/// <summary>List of values (suggestions if IsConstrainedToValueList is False)</summary>
		public IList<string> Values
		{
			get
			{
				return m_values;
			}
		}

		public string DefaultValue
		{
			get
			{
				return m_defaultValue;
			}
		}

		/// <summary>Constructor for reading settings from xml string.</summary>
		internal MarkupConfigProperty(System.Xml.XmlDocument xmlDoc, string propertyName)
		{
			Initialize();
			// For "Priority" this searches "//PrioritySettings", and the values come from
			// "//PrioritySettings/Priority".
			string xpathString = "//" + propertyName + "Settings";
			System.Xml.XmlNode settingsNode = xmlDoc.SelectSingleNode(xpathString);
			if (null != settingsNode)
			{
				// The property name is the fallback label, used when displayLabel is missing or
				// empty. When no settings node exists, the label stays empty.
				m_displayLabel = propertyName;
				string displayLabel = Module1.GetAttributeValue(settingsNode, AttributeDisplayLabel);
				if (!string.IsNullOrEmpty(displayLabel))
				{
					m_displayLabel = displayLabel;
				}
				// Defaults to constrained when the attribute is absent.
				m_isConstrainedToValueList = Module1.GetBoolAttributeValue(settingsNode, AttributeConstrained, true);

				xpathString = xpathString + "/" + propertyName;
				System.Xml.XmlNodeList nodeList = xmlDoc.SelectNodes(xpathString);
				bool firstNode = true;
				
                foreach(System.Xml.XmlNode node in nodeList)
				{
					m_values.Add(node.InnerText);
					// The first value becomes the default, and any later node marked
					// default="true" replaces it. If several are marked, the last one wins. For
					// example, values A, B(default), C(default) give C.
					if (firstNode || Module1.GetBoolAttributeValue(node, AttributeDefault, false))
					{
						m_defaultValue = node.InnerText;
						firstNode = false;
					}
				}

				// A constrained list with no values would leave nothing to choose, so it falls
				// back to free entry.
				if (m_isConstrainedToValueList && 0 == m_values.Count)
				{
					m_isConstrainedToValueList = false;
				}
			}
		}

		/// <summary>Constructor for defining the factory settings in code.</summary>
		internal MarkupConfigProperty()
		{
			Initialize();
		}

		internal void Initialize()
		{
			m_displayLabel = string.Empty;
			m_values = new List<string>();
			m_isConstrainedToValueList = false;
			m_defaultValue = string.Empty;
		}
	}

	/// <summary>The MarkupConfig class represents markup config property values. The class is factory only, meaning it reads config values from resource files defined in markup.mvba, and will not read anything from user settings. To read user settings, please use MarkupExtensionProperty.</summary>
	public sealed partial class MarkupConfig
	{
		private static List<string> s_propertyNameList;

		private Dictionary<string, MarkupConfigProperty> m_propertyMap;

		public const string Status = "Status";
		public const string Priority = "Priority";
		public const string User1 = "User1";
		public const string User2 = "User2";
		public const string User3 = "User3";
		public const string User4 = "User4";

		static MarkupConfig()
		{
			s_propertyNameList = new List<string>();
            s_propertyNameList.Add(Priority);
			s_propertyNameList.Add(Status);
			s_propertyNameList.Add(User1);
			s_propertyNameList.Add(User2);
			s_propertyNameList.Add(User3);
			s_propertyNameList.Add(User4);
		}

		private void EnsureAllPropertiesDefined()
		{
			foreach (string propertyName in s_propertyNameList)
			{
				if (!m_propertyMap.ContainsKey(propertyName))
				{
					// Matching ignores case, but the entries are stored under the canonical
					// constant keys. The unnamed numbers are resource ids for the factory values.
					if (0 == string.Compare(propertyName, Priority, true))
					{
						m_propertyMap[Priority] = new MarkupConfigProperty(Module1.g_rscHandle, 103u, 100u, 102u, 101u);
					}
                    else if (0 == string.Compare(propertyName, Status, true))
					{
						m_propertyMap[Status] = new MarkupConfigProperty(Module1.g_rscHandle, 102u, 100u, 104u, 100u);
					}
					else
					{
						// User1 to User4 get an empty, unconstrained property with no values.
						m_propertyMap[propertyName] = new MarkupConfigProperty();
					}
				}
			}
		}

		public static List<string> PropertyNames
		{
			get
			{
				return s_propertyNameList;
			}
		}

		[IndexerName("Property")]
		public MarkupConfigProperty this[string propertyName]
		{
			get
			{
				// Returns null for an unknown name instead of throwing.
				return m_propertyMap.ContainsKey(propertyName) ? m_propertyMap[propertyName] : null;
			}
		}
	}

	public partial class ManagedMarkupTxn : IDisposable
	{
		private unsafe MarkupTxn* m_nativeTxn;

		/// <summary>
		/// Frees native resources. If properlyDisposed is false only resources directly linked in this instance
		/// and not child instances may be freed.
		/// </summary>
		/// <param name="properlyDisposed"></param>
		private unsafe void FreeResources([MarshalAs(UnmanagedType.U1)] bool properlyDisposed)
		{
			MarkupTxn* native_txn = m_nativeTxn;
			if (!(0 == (nint)native_txn))
			{
				if (!properlyDisposed)
				{
					*((sbyte*)((nint)native_txn + 4)) = 0;
				}
				MarkupTxn* ptr = m_nativeTxn;
				if (ptr != null)
				{
					Module1.EndMarkupTransaction(ptr);
					Module1.delete((void*)ptr);
					m_nativeTxn = null;
				}
			}
		}

		public unsafe bool WillRollback
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				MarkupTxn* native_txn = m_nativeTxn;
				if (0 == (nint)native_txn)
				{
					return false;
				}
				// The flag lives at byte offset 4 of the native transaction. With no transaction,
				// the getter reports false and the setter does nothing.
				return *((byte*)((nint)native_txn + 4)) != 0;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				MarkupTxn* native_txn = m_nativeTxn;
				if (!(0 == (nint)native_txn))
				{
					*((bool*)((nint)native_txn + 4)) = value;
				}
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				FreeResources(true);
			}
			else
			{
				FreeResources(false);
			}
		}

		[SuppressMessage("Microsoft.Usage", "CA2215:CallBaseClassDisposeMethods", Justification = "CA2213: The project wants to safeguard against call chains that don't contain Dispose (GetObject e.g.) - therefore it doesn't call base.Dispose()")]
		[PermissionSet(SecurityAction.LinkDemand)]
		public void Dispose()
		{
			Dispose(true);
			// Dispose(true) has already freed the native transaction, so finalization is not
			// needed.
			System.GC.SuppressFinalize(this);
		}
	}
}

namespace Bentley.Markup
{
	/// <summary>Implements the Windows Form for Markup Extension property choices</summary>
	internal partial class PlaceFieldToolSettingsDialog : Adapter
	{
		private ListBox m_properties;

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager("PlaceFieldToolSettings", System.Reflection.Assembly.GetExecutingAssembly());
			this.m_properties = new System.Windows.Forms.ListBox();
			Label label = new System.Windows.Forms.Label();
			this.SuspendLayout();

			label.AutoSize = true;
			label.Dock = System.Windows.Forms.DockStyle.Top;
			label.Name = "label";
			label.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
			label.TabIndex = 0;
			label.Text = Module1.getLocalizedString(resources, "LABEL_MarkupProperty");

			this.m_properties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_properties.FormattingEnabled = true;
			this.m_properties.Name = "m_properties";
			this.m_properties.TabIndex = 1;
			this.m_properties.DisplayMember = "DisplayLabel";
			this.m_properties.SelectedIndexChanged += new System.EventHandler(this.OnPropertyChanged);

			this.ClientSize = Module1.getLocalizedSize(resources, "ClientSize");
			this.Controls.Add(this.m_properties);
            this.Controls.Add(label);
			this.Name = "PlaceFieldToolSettings";
			this.Padding = new System.Windows.Forms.Padding(8);
			this.Text = Module1.getLocalizedString(101u, 111u);

			this.ResumeLayout(false);
			this.AutoSize = true;
			this.PerformLayout();
		}

		private void PopulateList()
		{
			// Every Markup property is offered. From MarkupExtension, only those passing
			// IsPlacemarkLocationProperty are offered.
			foreach (Bentley.ECObjects.Schema.IECProperty p in MarkupECSchema.MarkupClass)
			{
				m_properties.Items.Add(p);
			}
			foreach (Bentley.ECObjects.Schema.IECProperty p in MarkupECSchema.MarkupExtensionClass)
			{
				if (Module1.IsPlacemarkLocationProperty(p))
				{
					m_properties.Items.Add(p);
				}
			}
			// Selects the first entry so that Property is non-null whenever the list has any
			// items.
			if (m_properties.Items.Count > 0)
			{
				m_properties.SelectedIndex = 0;
			}
		}

		public PlaceFieldToolSettingsDialog()
		{
			// Despite its name, this flag is true on success. The form is disposed only if
			// construction threw before the end of the try block.
			bool disposeObject = false;
			try
			{
				InitializeComponent();
				PopulateList();
				disposeObject = true;
			}
			finally
			{
				if (!disposeObject)
				{
					base.Dispose(true);
				}
			}
		}

		public Bentley.ECObjects.Schema.IECProperty Property
		{
			get
			{
				// Null when nothing is selected.
				return m_properties.SelectedItem as Bentley.ECObjects.Schema.IECProperty;
			}
		}
	}

	/// <summary>The schema loader class builds the embedded markup ecschema from an embedded resource stream supplied by the markup dll.</summary>
	internal sealed class SchemaLoader
	{
		private string m_name;
		private string m_prefix;
		private int m_majorVersion;
		private int m_minorVersion;

		private Bentley.ECObjects.Schema.IECSchema m_schema;

		private void LoadSchemaFromDll()
		{
			// The schema is created before deserialization fills it, and labels are localized
			// last, after the content exists.
			m_schema = new Bentley.ECObjects.Schema.ECSchema(m_name, m_majorVersion, m_minorVersion, m_prefix);

			// For example, ("Bentley_Markup", 1, 0) names the resource
			// "Bentley_Markup.01.00.ecschema.xml".
			string resourceName = String.Format("{0}.{1:00}.{2:00}.ecschema.xml", m_name, m_majorVersion, m_minorVersion);
			System.IO.Stream schemaStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
			Bentley.ECObjects.XML.ECSchemaXmlStreamReader deserializer = new Bentley.ECObjects.XML.ECSchemaXmlStreamReader(schemaStream);
			deserializer.Deserialize(m_schema);
			((System.IDisposable)deserializer).Dispose();
			if (schemaStream != null)
			{
				schemaStream.Dispose();
			}
			Module1.LocalizeSchemaLabels(m_schema);
		}

		/// <summary>Constructor</summary>
		public SchemaLoader(string name, int majorVersion, int minorVersion, string prefix)
		{
			m_name = name;
			m_prefix = prefix;
			m_majorVersion = majorVersion;
			m_minorVersion = minorVersion;
			m_schema = null;
		}

		/// <summary>Get the markup schema</summary>
		public Bentley.ECObjects.Schema.IECSchema GetSchema()
		{
			// Loaded lazily on first request and cached after that.
			if (null == m_schema)
			{
				LoadSchemaFromDll();
			}
			return m_schema;
		}
	}


	/// <summary>Encapsulates access to the markup schema</summary>
	internal sealed class MarkupECSchema
	{
		private static SchemaLoader s_markupSchema = new SchemaLoader("Bentley_Markup", 1, 0, "mkup");
		private static SchemaLoader s_markupExtensionSchema = new SchemaLoader("Bentley_MarkupExtension", 1, 1, "mkup2");
		private static Bentley.ECObjects.Schema.IECSchema s_futureMarkupExtensionSchemaFromMaster = null;

		/// <summary>Get the markup class</summary>
		public static Bentley.ECObjects.Schema.IECClass MarkupClass
		{
			get
			{
				return Module1.FindClass(s_markupSchema.GetSchema(), "Markup");
			}
		}

		/// <summary>Get the markup extension class</summary>
		public static Bentley.ECObjects.Schema.IECClass MarkupExtensionClass
		{
			get
			{
				// A newer schema supplied from the master takes priority over the built-in
				// extension schema.
				if (null != s_futureMarkupExtensionSchemaFromMaster)
				{
					return Module1.FindClass(s_futureMarkupExtensionSchemaFromMaster, "MarkupExtension");
				}
				Bentley.ECObjects.Schema.IECClass iECClass = Module1.FindClass(s_markupExtensionSchema.GetSchema(), "MarkupExtension");
				return iECClass;
			}
		}

		public static Bentley.ECObjects.Schema.IECClass AuditCommentClass
		{
			get
			{
				if (null != s_futureMarkupExtensionSchemaFromMaster)
				{
					return Module1.FindClass(s_futureMarkupExtensionSchemaFromMaster, "AuditComment");
				}
				Bentley.ECObjects.Schema.IECClass iECClass = Module1.FindClass(s_markupExtensionSchema.GetSchema(), "AuditComment");
				return iECClass;
			}
		}

		public static Bentley.ECObjects.Schema.IECSchema FutureMarkupExtensionSchemaFromMaster
		{
			get
			{
				return s_futureMarkupExtensionSchemaFromMaster;
			}
			set
			{
				// Any value that is not null and not newer than the built-in schema is ignored
				// silently, and the previous value is kept.
				if (null == value || IsFutureExtensionSchema(value))
				{
					s_futureMarkupExtensionSchemaFromMaster = value;
				}
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsOlderExtensionSchema(Bentley.ECObjects.Schema.IECSchema testSchema)
		{
			if (null == testSchema)
			{
				return false;
			}
			Bentley.ECObjects.Schema.IECSchema builtinSchema = s_markupExtensionSchema.GetSchema();
			// Compares the major version first and uses the minor version only when the majors are
			// equal. Against a built-in 1.1: 1.0 is older, 0.9 is older, and 2.0 is not.
			if (testSchema.VersionMajor < builtinSchema.VersionMajor)
			{
				return true;
			}
			if (testSchema.VersionMajor > builtinSchema.VersionMajor)
			{
				return false;
			}
            return (uint)(testSchema.VersionMinor < builtinSchema.VersionMinor ? 1 : 0) != 0;
		}

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsFutureExtensionSchema(Bentley.ECObjects.Schema.IECSchema testSchema)
        {
            if (null == testSchema)
            {
                return false;
            }
            Bentley.ECObjects.Schema.IECSchema builtinSchema = s_markupExtensionSchema.GetSchema();
            // Mirror of IsOlderExtensionSchema. Against a built-in 1.1: 1.2 and 2.0 are future
            // versions, while 1.1 and 1.5-versus-2.x majors decide by major first.
            if (testSchema.VersionMajor > builtinSchema.VersionMajor)
            {
                return true;
            }
            if (testSchema.VersionMajor < builtinSchema.VersionMajor)
            {
                return false;
            }
            return (uint)(testSchema.VersionMinor > builtinSchema.VersionMinor ? 1 : 0) != 0;
        }
    }

	/// <summary>Encapsulates access to the markup ecclass</summary>
	internal sealed class MarkupECClass
	{
		/// <summary>Name</summary>
		public const string Name = "Name";
		/// <summary>Description</summary>
		public const string Description = "Description";
		/// <summary>ReviewedModel</summary>
		public const string ReviewedModel = "ReviewModel";
		/// <summary>CreatedBy</summary>
		public const string CreatedBy = "Creator";
		/// <summary>CreatedOn</summary>
		public const string CreatedOn = "CreateDate";
		/// <summary>AssignedTo</summary>
		public const string AssignedTo = "AssignedTo";
		/// <summary>ApprovedBy</summary>
		public const string ApprovedBy = "ApprovedBy";
		/// <summary>Priority</summary>
		public const string Priority = "Priority";
		/// <summary>Status</summary>
		public const string Status = "Status";
		/// <summary>Template</summary>
		public const string Template = "Template";
		/// <summary>DueDate</summary>
		public const string DueDate = "DueDate";
		/// <summary>ReviewedBy</summary>
		public const string ReviewedBy = "ReviewedBy";
		/// <summary>PlacemarkLocation</summary>
		public const string PlacemarkLocation = "PlacemarkLocation";
		public const string User1 = "User1";
		public const string User2 = "User2";
		public const string User3 = "User3";
		public const string User4 = "User4";

		private static System.Collections.ArrayList s_originalProperties = null;

		/// <summary>Query if this property name belongs to the original markup class.</summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsOriginalProperty(string propertyName)
		{
			// Built once, then kept sorted case-insensitively so that BinarySearch works with the
			// same comparer.
			if (null == s_originalProperties)
			{
				s_originalProperties = new System.Collections.ArrayList();
				foreach (Bentley.ECObjects.Schema.IECProperty p in MarkupECSchema.MarkupClass)
				{
					s_originalProperties.Add(p.Name);
				}
				s_originalProperties.Sort(new System.Collections.CaseInsensitiveComparer());
			}
			int index = s_originalProperties.BinarySearch(propertyName, new System.Collections.CaseInsensitiveComparer());
			// A negative BinarySearch result means the name was not found.
			return (uint)((0 <= index) ? 1 : 0) != 0;
		}
	}

	/// <summary>Managed model helper class to support resource file access</summary>
	internal partial class MarkupModel : IDisposable
	{
		private unsafe DgnModelRef* m_model;

		private bool m_freeWorking;
		private bool m_discardChanges;
		
		/// <summary>
		/// Frees native resources. If properlyDisposed is false only resources directly linked in this instance
		/// and not child instances may be freed.
		/// </summary>
		/// <param name="properlyDisposed"></param>
		private unsafe void FreeResources([MarshalAs(UnmanagedType.U1)] bool properlyDisposed)
		{
			// Nothing is freed unless this instance owns the working model.
			if (m_freeWorking)
			{
				DgnFile* file = File;
				// Changes are saved before the model is freed, and only when the file exists,
				// discard is off and the file is writable. The file is released last, after its
				// model.
				if (!(0 == (nint)file) && !m_discardChanges && !IsReadOnly)
				{
					Module1.msDgnFile_saveChanges((DgnFile*)file);
				}
				DgnModelRef* native_model = m_model;
				if (!(0 == (nint)native_model))
				{
					Module1.mdlModelRef_freeWorking(native_model);
				}
				if (!(0 == (nint)file))
				{
					Module1.msDgnFile_release((DgnFile*)file);
				}
				m_model = null;
				m_freeWorking = false;
			}
		}

		public unsafe DgnModelRef* ModelRef
		{
			get
			{
				return m_model;
			}
		}

		public unsafe bool IsValid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return 0 != (nint)m_model;
			}
		}

		public unsafe bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Only an exact native return value of 1 counts as read-only.
				return 1 == Module1.dgnFileObj_isReadOnly(File);
			}
		}

		public bool DiscardChangesOnClose
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_discardChanges;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_discardChanges = value;
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				FreeResources(true);
			}
			else
			{
				FreeResources(false);
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	/// <summary>The PersistentSettings class represents persistent general settings.
	/// These are stored in the markup.settings.xml and mapped to a key/value dictionary.</summary>
	public sealed partial class PersistentSettings
	{
		private string m_file;
		private Dictionary<string, string> m_dictionary;

		// The settings of the file named, as Save last wrote them (none when it has not).
		public PersistentSettings(string file)
		{
			m_file = file;
			m_dictionary = Load(file);
		}

		/// <summary>sets the string value to dictionary.</summary>
		/// <param name="key">The key</param>
		/// <param name="strValue">The string value</param>
		public void SetStringValue(string key, string strValue)
		{
			// A null or empty key is ignored silently. A null value is stored as given.
			if (!string.IsNullOrEmpty(key))
			{
				m_dictionary[key] = strValue;
			}
		}

		/// <summary>Gets the string value from dictionary.</summary>
		/// <returns>If the value exists for the specified key, the value for that key in dictionary; Otherwise, the parameter of defaultValue.</returns>
		/// <param name="key">The key.</param>
		/// <param name="defaultValue">The default value.</param>
		public string GetStringValue(string key, string defaultValue)
		{
			string strVal = null;
			if (TryGetStringValue(key, out strVal))
			{
				return strVal;
			}
			return defaultValue;
		}

		/// <summary>Gets the string value from dictionary and whether this operation succeeded.</summary>
		/// <param name="key">The key.</param>
		/// <param name="result">The result.</param>
		/// <returns>True if the dictionary contains an element with the specified key; otherwise, False.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool TryGetStringValue(string key, out string result)
		{
			// A null key makes the Dictionary throw ArgumentNullException. An empty key is simply
			// never found.
			return m_dictionary.TryGetValue(key, out result);
		}

		/// <summary>Sets the int value to dictionary.</summary>
		/// <param name="key">The key.</param>
		/// <param name="intValue">The int value.</param>
		public void SetIntValue(string key, int intValue)
		{
			if (!string.IsNullOrEmpty(key))
			{
				int val = intValue;
				m_dictionary[key] = val.ToString();
			}
		}

		/// <summary>Gets the int value from dictionary.</summary>
		/// <returns>If the value exists for the specified key, the value for that key in dictionary; Otherwise, the parameter of defaultValue.</returns>
		/// <param name="key">The key.</param>
		/// <param name="defaultValue">The default value.</param>
		public int GetIntValue(string key, int defaultValue)
		{
			int intVal = 0;
			if (TryGetIntValue(key, out intVal))
			{
				return intVal;
			}
			return defaultValue;
		}

		/// <summary>Gets the int value from dictionary and whether this operation succeeded.</summary>
		/// <param name="key">The key.</param>
		/// <param name="result">The result.</param>
		/// <returns>True if the dictionary contains an element with the specified key; otherwise, False.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool TryGetIntValue(string key, out int result)
		{
			result = 0;
			string strVal = null;
			if (!TryGetStringValue(key, out strVal))
			{
				return false;
			}
			// A stored value that is not an integer, such as "abc", gives false and result 0, so
			// GetIntValue returns the default.
			return int.TryParse(strVal, out result);
		}

		/// <summary>Sets the bool value to dictionary.</summary>
		/// <param name="key">The key.</param>
		/// <param name="boolValue">If set to <c>true</c> [bool value].</param>
		public void SetBoolValue(string key, [MarshalAs(UnmanagedType.U1)] bool boolValue)
		{
            bool flag = true;
			if (!string.IsNullOrEmpty(key))
			{
				// Stored as the lowercase text "true" or "false".
				m_dictionary[key] = (boolValue == flag) ? "true" : "false";
			}
		}

		/// <summary>Gets the bool value from dictionary.</summary>
		/// <returns>If the value exists for the specified key, the value for that key in dictionary; Otherwise, the parameter of defaultValue.</returns>
		/// <param name="key">The key.</param>
		/// <param name="defaultValue">if set to <c>true</c> [default value].</param>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetBoolValue(string key, [MarshalAs(UnmanagedType.U1)] bool defaultValue)
		{
			bool boolVal = false;
			if (TryGetBoolValue(key, out boolVal))
			{
				return boolVal;
			}
			return defaultValue;
		}

		/// <summary>Gets the bool value from dictionary and whether this operation succeeded.</summary>
		/// <param name="key">The key.</param>
		/// <param name="result">The result.</param>
		/// <returns>True if the dictionary contains an element with the specified key; otherwise, False.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool TryGetBoolValue(string key, out bool result)
		{
			result = false;
			if (string.IsNullOrEmpty(key))
			{
				return false;
			}
			if (m_dictionary.Count > 0 && m_dictionary.ContainsKey(key))
			{
				// Any stored text other than "true" (in any letter case) reads as false but still
				// returns true. For example, "1" gives result false with success true.
				bool res = (0 == string.Compare(m_dictionary[key], "true", true)) ? true : false;
				result = res;
				return true;
			}
			return false;
		}

		/// <summary>Remove the specified key from dictionary.</summary>
		/// <returns>The value associated with the specified key. If the specified key is not found, the return value is false.</returns>
		/// <param name="key">The key to remove.</param>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool RemoveValue(string key)
		{
			// A null or empty key returns false, so Remove is never called with it.
			if (string.IsNullOrEmpty(key))
			{
				return false;
			}
			return m_dictionary.Remove(key);
		}
	}
}
