using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.ComponentModel;

using Bentley.EC.AbstractUI;

using Bentley.ECObjects;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
 
namespace Bentley.EC.Presentation.View
{
	using System.Collections.Generic;

	/// <summary>
	/// Display information for the field
	/// </summary>
	[DataContract]
	[DebuggerDisplay("FieldDisplayInfo: {Name} ({Label})")]
	public class FieldDisplayInfo : AUIColumn
	{
		/// <summary>
		/// Key name only. Nothing in this class reads it.
		/// </summary>
		public static readonly string DEFAULT_VALUE = "DefaultValue";

		[DataMember] private string                m_propertyAccessorSyntax;
		[DataMember] private string                m_propertyAccessor;
		[DataMember] private bool                  m_isRelationshipModifier;
		[DataMember] private Hashtable             m_customAttributes;
		[DataMember] private Hashtable             m_fieldDisplayInfos;
		[DataMember] private ECAlign               m_align;
		/// <summary>
		/// Cached result of comparing PropertyAccessorSyntax with the ECExpression syntax. It is
		/// not a data member, so after deserialization it is null and gets recomputed on first
		/// read.
		/// </summary>
		private Nullable<bool>                     m_isECExpressionPropertyAccessor;
		/// <summary>
		/// Static and keyed by field Name, so every FieldDisplayInfo with the same Name shares one
		/// callback. A later CreateCustomField with the same name replaces the earlier callback for
		/// all of them.
		/// </summary>
		private static Dictionary<string, Func<FieldDisplayInfo, IECInstance, string>> m_customValueGetCallbacks;

		public FieldDisplayInfo() { }

		/// <summary>
		/// Constructs a FieldDisplayInfo 
		/// </summary>
		/// <param name="name">Unique identifier for the field.  May be the same as propAccessor or a unique 'redefinition' of the propAccessor.  It should not be null.  If you are redefining the property access then it is recommended that you prefix the {propAccessor} with 'Redefined'</param>
		/// <param name="label">Display name for the field.</param>
		/// <param name="visible">Whether or not this field will be visible by default. </param>
		/// <param name="readOnly">Whether or not this field will be readOnly.</param>
		/// <param name="propAccessor">The property access for the field</param>
		/// <param name="propAccessorSyntax">The syntax type for the property accessor</param>
		/// <param name="type">Type of field.</param>
		public FieldDisplayInfo( string name, string label, bool visible, bool readOnly, string propAccessor, string propAccessorSyntax, Type type )
			: this( name, label, visible, true, readOnly, propAccessor, propAccessorSyntax, type)
		{
		}

		/// <summary>
		/// Constructs a FieldDisplayInfo 
		/// </summary>
		/// <param name="name">Unique identifier for the field.  May be the same as propAccessor or a unique 'redefinition' of the propAccessor.  It should not be null.  If you are redefining the property access then it is recommended that you prefix the {propAccessor} with 'Redefined'</param>
		/// <param name="label">Display name for the field.</param>
		/// <param name="visible">Whether or not this field will be visible by default. </param>
		/// <param name="allowShowHide">Whether or not we will allow one to show or hide this field through the UI. </param>
		/// <param name="readOnly">Whether or not this field will be readOnly.</param>
		/// <param name="propAccessor">The property access for the field</param>
		/// <param name="propAccessorSyntax">The syntax type for the property accessor</param>
		/// <param name="type">Type of field.</param>
		public FieldDisplayInfo( string name, string label, bool visible, bool allowShowHide, bool readOnly, string propAccessor, string propAccessorSyntax, Type type )
			: base (name, label, visible, readOnly, allowShowHide, type)
		{
			m_propertyAccessor = propAccessor;
			m_propertyAccessorSyntax = propAccessorSyntax;
		}

		/// <summary>
		/// Constructs a FieldDisplayInfo 
		/// </summary>
		public FieldDisplayInfo( IECProperty property )
			: this(property, null, null, null)
		{
		}

		/// <summary>
		/// Constructs a FieldDisplayInfo 
		/// </summary>
		public FieldDisplayInfo( IECProperty property, string name, string label, string propertyAccessor )
		{
			// A null name, label or accessor falls back to the property's own Name or
			// DisplayLabel. An empty string is kept as given.
			if (name != null)
				this.Name = name;
			else
				this.Name = property.Name;
			
			if (label != null)
				this.Label = label;
			else
				this.Label = property.DisplayLabel;

			if (propertyAccessor != null)
				m_propertyAccessor = propertyAccessor;
			else
				m_propertyAccessor = property.Name;

			// A hidden property starts invisible and also cannot be shown through the UI, because
			// both flags take the same value.
			this.Visible = this.AllowShowHide = !ECPropertyPane.IsHidden (property);
			this.ReadOnly = property.IsReadOnly;
			this.m_propertyAccessorSyntax = PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION;
			this.Type = ConvertECTypeToCLRType(property.Type);

			// Standard-value and ExtendType properties show a display string that differs from the
			// stored value, so sorting uses the shown text.
			if (	null != property.GetCustomAttributes(StandardValuesClassHelper.STANDARDVALUEDATA_ATTRIBUTE_NAME) ||
					null != property.GetCustomAttributes("ExtendType") )
			{
				this.SortByDisplayString = true;
			}
		}

		/// <summary>
		/// Maps an EC type to the CLR type of the column. Arrays map element-wise, so an array of
		/// int becomes int[]. IGeometry types and unknown kinds yield null, and so does an array
		/// whose element type maps to null.
		/// </summary>
		private Type ConvertECTypeToCLRType (IECType ecType)
		{
			if (ecType is IECPrimitiveType)
			{
				IECPrimitiveType type = ecType as IECPrimitiveType;
				if (typeof (Bentley.Geometry.Common.IGeometry).IsAssignableFrom (type.NativeCLRType))
				{
					string message = "IECType \"" + ecType.Name + "\" is an IGeometry type, which cannot be displayed as a field.";
					// It logs and asserts but does not throw, so control falls through and the
					// method returns null.
					Bentley.ECSystem.Logging.LoggerManager.LogErrorAndAssert (Logger.Instance, message);
				}
				else
				{
					return type.NativeCLRType;
				}
			}
			else if (ecType is IECClass)
			{
				return typeof (IECClass);
			}
			else if (ecType is IECArrayType)
			{
				IECArrayType arrayType = ecType as IECArrayType;
				IECType elementType = arrayType.ElementType;
				Type elementCLRType = ConvertECTypeToCLRType (elementType);
				if (elementCLRType != null)
				{
					return elementCLRType.MakeArrayType();
				}
			}

			return null;
		}

		/// <summary>
		/// the property accessor of the field to be displayed
		/// </summary>
		public string PropertyAccessor
		{
			[DebuggerStepThrough]
			get { return m_propertyAccessor; }
			[DebuggerStepThrough]
			set { m_propertyAccessor = value; }
		}

		/// <summary>
		/// the property accessor syntax of the field to be displayed
		/// </summary>
		public string PropertyAccessorSyntax
		{
			[DebuggerStepThrough]
			get { return m_propertyAccessorSyntax; }
			[DebuggerStepThrough]
			set
			{
				m_propertyAccessorSyntax = value;
				// Clears the cache so that IsECExpressionPropertyAccessor compares against the new
				// syntax on its next read.
				m_isECExpressionPropertyAccessor = null;
			}
		}

		/// <summary>
		///  Returns if the property access syntax is ECExpression type
		/// </summary>
		public bool IsECExpressionPropertyAccessor
		{
			[DebuggerStepThrough]
			get
			{
				// The value is computed once and cached. Only the PropertyAccessorSyntax setter
				// clears it.
				if (true == m_isECExpressionPropertyAccessor.HasValue)
				{
					return m_isECExpressionPropertyAccessor.Value;
				}
				m_isECExpressionPropertyAccessor = (PropertyAccessorSyntax == PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION);
				return m_isECExpressionPropertyAccessor.Value;
			}
		}

		/// <summary>
		/// horizontal alignment of text
		/// </summary>
		public ECAlign Align
		{
			[DebuggerStepThrough]
			get { return m_align; }
			[DebuggerStepThrough]
			set { m_align = value; }
		}

		/// <summary>
		///  Accessor to see if this is a relationship modifier field.
		/// </summary>
		public bool					RelationshipModifier
		{ 
			get { return m_isRelationshipModifier; }
			set { m_isRelationshipModifier = value; }
		}

		/// <summary>
		/// Gets the table of custom attributes for this column.
		/// </summary>
		public Hashtable				CustomAttributes
		{
			// Created on first read, so reading this property never yields null. Use
			// HasCustomAttributes to test for entries without allocating a table.
			get
			{
				if (m_customAttributes == null)
				{
					m_customAttributes = new Hashtable();
				}

				return m_customAttributes;
			}
		}

		/// <summary>
		///  Returns true if there are any custom attributes
		/// </summary>
		public bool HasCustomAttributes
		{
			get 
			{ 
				if (m_customAttributes == null || m_customAttributes.Count == 0)
				{
					return false;
				}

				return true;
			}
		}


		/// <summary>
		/// Gets/Sets the field info if this is a struct
		/// </summary>
		public Hashtable				FieldDisplayInfoTable
		{
			// Created lazily like CustomAttributes. HasFieldDisplayInfoTable checks for entries
			// without allocating.
			get
			{
				if (m_fieldDisplayInfos == null)
				{
					m_fieldDisplayInfos = new Hashtable();
				}

				return m_fieldDisplayInfos;
			}
		}

		
		/// <summary>
		///  Returns true if there are any field display infos
		/// </summary>
		public bool HasFieldDisplayInfoTable
		{
			get 
			{ 
				if (m_fieldDisplayInfos == null || m_fieldDisplayInfos.Count == 0)
				{
					return false;
				}

				return true;
			}
		}


		/// <summary>
		///  Returns true if we can consider this the instanceLabelField.
		/// </summary>
		public bool IsInstanceLabelField
		{
			get { return (PropertyAccessor == "InstanceLabel"); }
		}

		/// <summary>
		/// Returns true if this is an image field.
		/// </summary>
		public bool IsImageField
		{
			// Reading CustomAttributes here allocates an empty table when none exists yet.
			get { return CustomAttributes.Contains (PresentationConstants.FIELDATTRIBUTE_IMAGEMONIKER); }
		}

		public bool IsCustomField 
		{ 
			// Custom fields are recognised by this fixed accessor string, which CreateCustomField
			// assigns.
			get { return "CustomValueField" == PropertyAccessor; }
		}

		/// <summary>
		/// Create a field that gets the value of the instance label. Specific to the ECPresentationManager.
		/// </summary>
		public static FieldDisplayInfo CreateInstanceLabelField ()
		{
			FieldDisplayInfo instanceLabelField = new FieldDisplayInfo
			{
				Name = "InstanceLabel",
				PropertyAccessor = "InstanceLabel",
				Label = Resources.LocalizedStrings.GetString (PresentationConstants.LSID_FIELDLABEL_INSTANCELABEL),
				Visible = true,
				ReadOnly = true
			};

			return instanceLabelField;
		}


		/// <summary>
		/// Creates an image field definition.  Image fields return a custom implementation of IECPrimitiveType that will 
		/// retrieve an image given a moniker/id.  The underlying field will store an integer type.
		/// </summary>
		public static FieldDisplayInfo CreateImageField (string fieldName)
		{
			// An empty accessor is passed on, so the resulting field has no property to read.
			return CreateImageFieldByPropertyAccessor(fieldName, string.Empty);
		}


		/// <summary>
		/// Creates an image field definition.  Image fields return a custom implementation of IECPrimitiveType that will 
		/// retrieve an image given a moniker/id.
		/// </summary>
		public static FieldDisplayInfo CreateImageFieldByPropertyAccessor(string fieldName, string propertyAccessor)
		{
			FieldDisplayInfo fieldDef = new FieldDisplayInfo();
			fieldDef.Name = fieldName;
			fieldDef.Label = fieldName;
			// The presence of this key is what makes IsImageField true. The stored "true" value
			// itself is not checked.
			fieldDef.CustomAttributes[PresentationConstants.FIELDATTRIBUTE_IMAGEMONIKER] = "true";
			fieldDef.PropertyAccessor = propertyAccessor;
			fieldDef.Visible = true;
			fieldDef.ReadOnly = true;
			fieldDef.PropertyAccessorSyntax = PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION;
			return fieldDef;
		}


		/// <summary>
		/// Creates a custom field.  The value of this field will be implemented by running the specified callback.
		/// </summary>
		public static FieldDisplayInfo CreateCustomField(string name, string label, Func<FieldDisplayInfo, IECInstance, string> valueGetCallback)
		{
			FieldDisplayInfo fieldDef = new FieldDisplayInfo();
			fieldDef.Name = name;
			fieldDef.PropertyAccessor = "CustomValueField";
			fieldDef.Label = label;
			fieldDef.Visible = true;
			fieldDef.ReadOnly = true;

			if (null == m_customValueGetCallbacks)
			{
				m_customValueGetCallbacks = new Dictionary<string, Func<FieldDisplayInfo, IECInstance, string>>();
			}
			// Registration is global and is never removed. A null callback makes
			// GetCustomFieldValue return null.
			m_customValueGetCallbacks[name] = valueGetCallback;

			return fieldDef;
		}


		/// <summary>
		/// Get the value of this custom field for a specified instance.
		/// </summary>
		public string GetCustomFieldValue(IECInstance instance)
		{
			// Returns null when no callback is registered under this field's Name, or when the
			// callback is null.
			Func<FieldDisplayInfo, IECInstance, string> callback = null;
			if	(	null != m_customValueGetCallbacks &&
					m_customValueGetCallbacks.TryGetValue(this.Name, out callback) &&
					null != callback )
			{
				return callback(this, instance);
			}

			return null;
		}
	}
}
