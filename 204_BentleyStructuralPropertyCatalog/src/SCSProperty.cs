/*
 * Models one catalog property: its identity (ID, DBID, display name), a string value that can be
 * locked, units kept per unit system, and a string attribute dictionary that also holds the
 * category and flag entries. CreateFromXml builds a property from an XML element's attributes and
 * child nodes, then optionally overlays a local convention entry; SaveToXML writes a smaller set
 * of fields back. UpdateProperty merges another property with the same ID into this one, and Clone
 * copies the dictionaries into new instances. GetFieldStringForSQL turns the property into a
 * column expression for a select list. The lock only guards the SValue setter, while merges and
 * deserialization write the value field directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// Category names matched against the Category attribute; UpdateProperty skips Other and
    /// Unknown when deciding whether to take an incoming category.
    /// </summary>
    public static class SCSPropertyCategory
    {
        public static string Unknown = "Unknown";
        public static string Common = "Common";
        public static string Elastic = "Elastic";
        public static string Plastic = "Plastic";
        public static string Design = "Design";
        public static string Other = "Other";
        public static string Geometric = "Geometric";
        public static string Detailing = "Detailing";
        
    }

	/// <summary>
	/// Category and UnitSystem are not data members themselves, so Category is serialized inside
	/// Attributes and UnitSystem is not serialized at all.
	/// </summary>
	[DataContract(Name = "SCSProperty")]
	public class SCSProperty : ICloneable
	{
		public SCSProperty()
		{
		}

		/// <summary>
		/// Seeds ID, DBID and display name with the same value; CreateFromXml may later replace
		/// DBID from the element's attributes.
		/// </summary>
		public SCSProperty(string UID)
		{
			this._strID = UID;
			this._strDBID = UID;
			this._strDisplayName = UID;
		}


		[DataMember]
		public Dictionary<string, string> Attributes
		{
			get { return _attributes; }
			set { _attributes = value; }
		}

		[DataMember]
		public string DisplayName
		{
			get { return _strDisplayName; }
			set { _strDisplayName = value; }
		}

		[DataMember]
		public string SqlFieldString
		{
			get { return _sqlFieldString; }
			set { _sqlFieldString = value; }
		}

		[DataMember]
		public string ID
		{
			get { return _strID; }
			set { _strID = value; }
		}

		[DataMember]
		public string DBID
		{
			get { return _strDBID; }
			set { _strDBID = value; }
		}

		/// <summary>
		/// Writes are silently dropped while locked, with no exception; after Lock(), assigning "5"
		/// leaves the previous value.
		/// </summary>
		public string SValue
		{
			get { return _stringValue; }
			set
			{
				if (!_bLocked)
					_stringValue = value;
			}

		}

		[DataMember]
		public SCSPropertyType PropertyType
		{
			get { return _dataType; }
			set { _dataType = value; }
		}

		[DataMember]
		public string Description
		{
			get { return _strDescription; }
			set { _strDescription = value; }
		}

		[DataMember]
		public string Unit
		{
			get { return _Unit; }
			set { _Unit = value; }
		}

		[DataMember]
		public string OutputUnit
		{
			get { return _strDisplayUnit; }
			set { _strDisplayUnit = value; }
		}

		public string UnitSystem
		{
			get { return _UnitSystem; }
			set { _UnitSystem = value; }
		}

		[DataMember]
		public string KindOfQuantity
		{
			get { return _strKindOfQuantity; }
			set { _strKindOfQuantity = value; }
		}

		/// <summary>
		/// Shares the lock flag with Locked, so both members carry the same value when serialized.
		/// </summary>
		[DataMember]
		public bool IsLocked
		{
			get
			{
				return _bLocked;
			}
			set
			{
				_bLocked = value;
			}
		}


		/// <summary>
		/// Kept as an entry in the attribute dictionary; assigning null or empty removes that
		/// entry, so the getter returns null afterwards.
		/// </summary>
		public string Category
		{
			get
			{
				if (_attributes != null && _attributes.ContainsKey(CategoryAttribute))
					return _attributes[CategoryAttribute];
				return null;

			}
			set
			{
				if (string.IsNullOrEmpty(value))
					RemoveAttribute(CategoryAttribute);
				else
					SetAttribute(CategoryAttribute, value);
			}
		}

		[DataMember]
		public int DisplayPriority
		{
			get { return _displayPriority; }
			set { _displayPriority = value; }
		}

		public void Lock()
		{
			_bLocked = true;
		}

		public void UnLock()
		{
			_bLocked = false;
		}

		[DataMember]
		public bool Locked
		{
			get { return _bLocked; }
			set { _bLocked = value; }
		}

		/// <summary>
		/// Replaces any existing unit for the system; with setAsDefault it also becomes the
		/// default, e.g. ("SI", "mm", true) makes GetUnit("SI") and Unit both "mm".
		/// </summary>
		public void SetSystemSpecificUnit(string unitSystem, string unit, bool setAsDefault)
		{
			if (_systemSpecificUnits == null)
				_systemSpecificUnits = new Dictionary<string, string>();
			if (_systemSpecificUnits.ContainsKey(unitSystem))
				_systemSpecificUnits[unitSystem] = unit;
			else
				_systemSpecificUnits.Add(unitSystem, unit);
			if (setAsDefault)
			{
				_Unit = unit;
				_UnitSystem = unitSystem;
			}
		}

		/// <summary>
		/// Falls back to the default unit when no map exists or the system has no entry.
		/// </summary>
		public string GetUnit(string strUnitSystem)
		{
			if (_systemSpecificUnits != null && _systemSpecificUnits.ContainsKey(strUnitSystem))
				return _systemSpecificUnits[strUnitSystem];
			return _Unit;
		}

		[DataMember]
		public Dictionary<string, string> SystemSpecificUnits
		{
			get { return _systemSpecificUnits; }
			set { _systemSpecificUnits = value; }
		}

		public double ConvertTo(string strUnitTo)
		{
			return 0;
		}

		/// <summary>
		/// Writes only ID, the input flag, description, type, value, default unit and kind of
		/// quantity; DBID, display name, priority, other attributes and system-specific units are
		/// not written. The input flag is written as the text of true.ToString(), and CreateFromXml
		/// reads it back as an ordinary attribute.
		/// </summary>
		public XmlElement SaveToXML(XmlDocument doc)
		{
			XmlElement element = doc.CreateElement("Property");
			element.SetAttribute("ID", this._strID);
			if (_attributes != null && _attributes.ContainsKey(SCSProperty.InputAttribute))
				element.SetAttribute("input", true.ToString());
			XmlNode node = doc.CreateNode(XmlNodeType.Element, "Description", null);
			node.InnerText = this._strDescription;
			element.AppendChild(node);

			node = doc.CreateNode(XmlNodeType.Element, "PropertyType", null);
			node.InnerText = this._dataType.ToString();
			element.AppendChild(node);

			node = doc.CreateNode(XmlNodeType.Element, "Value", null);
			node.InnerText = this._stringValue;
			element.AppendChild(node);

			node = doc.CreateNode(XmlNodeType.Element, "Unit", null);
			node.InnerText = this._Unit;
			element.AppendChild(node);

			node = doc.CreateNode(XmlNodeType.Element, "KindOfQuantity", null);
			node.InnerText = this._strKindOfQuantity;
			element.AppendChild(node);

			return element;
		}

		/// <summary>
		/// Only the exact, case-sensitive texts SCDouble and SCString are recognised; any other
		/// text gives SCUnknown.
		/// </summary>
		public static SCSPropertyType GetTypeFromString(string typestring)
		{
			SCSPropertyType type = SCSPropertyType.SCUnknown;
			switch (typestring)
			{
				case "SCDouble":
					type = SCSPropertyType.SCDouble;
					break;
				case "SCString":
					type = SCSPropertyType.SCString;
					break;
			}
			return type;
		}

		/// <summary>
		/// The element must have an ID attribute; otherwise the indexer returns null and reading
		/// its Value throws.
		/// </summary>
		public static SCSProperty CreateFromXml(string strUnitSystem, SCSLocalConvention localConvention, XmlElement elt)
		{
			SCSProperty p = new SCSProperty(elt.Attributes["ID"].Value);
			p.UnitSystem = strUnitSystem;
			// ID and DBID both write DBID, so the one that comes later in attribute order wins; a
			// non-empty DBID also adds a DBLinked attribute with an empty value.
			foreach (XmlAttribute attr in elt.Attributes)
			{
				if (attr.Name.Equals("ID"))
				{
					if (!string.IsNullOrEmpty(attr.Value))
						p.DBID = attr.Value;
				}
				else if (attr.Name.Equals("DBID"))
				{
					if (!string.IsNullOrEmpty(attr.Value))
					{
						p.DBID = attr.Value;
						p.SetAttribute(DBLinkAttribute, "");
					}
				}
				else if (attr.Name.Equals("DisplayPriority"))
				{
					// A non-numeric priority falls back to 100, while a missing attribute leaves
					// the default 0.
					int pri;
					if (Int32.TryParse(attr.Value, out pri))
						p.DisplayPriority = pri;
					else
						p.DisplayPriority = 100;
				}
				else
				{
					// Every other attribute, such as input or Category, is stored in the attribute
					// dictionary under its XML name.
					p.SetAttribute(attr.Name, attr.Value);
				}
			}

			foreach (XmlNode node in elt.ChildNodes)
			{
				switch (node.Name)
				{
					case "SQLFieldString":
						{
							p.SqlFieldString = node.InnerText;
							break;
						}
					case "Description":
						{
							p.Description = node.InnerText;
							break;
						}
					case "PropertyType":
						{
							p.PropertyType = GetTypeFromString(node.InnerText);
							break;
						}
					case "Value":
						{
							// The new property is never locked at this point, so the value is
							// always taken.
							p.SValue = node.InnerText;
							break;
						}
					case "Unit":
						{
							// A Unit node with a System attribute must also carry a Default
							// attribute that Convert.ToBoolean can parse; a Unit node without
							// System sets the default unit and the output unit together.
							XmlNode unitSystem = node.Attributes.GetNamedItem("System");
							if (unitSystem != null)
							{
								string system = node.Attributes["System"].Value.ToString();
								bool setAsDefault = Convert.ToBoolean(node.Attributes["Default"].Value);
								p.SetSystemSpecificUnit(system, node.InnerText, setAsDefault);
							}
							else
							{
								p.Unit = node.InnerText;
								p.OutputUnit = p.Unit;
							}
							break;
						}
					case "KindOfQuantity":
						{
							p.KindOfQuantity = node.InnerText;
							break;
						}
				}
			}
			// we found a local convention it should be used for properties not found in project convention
			if (localConvention != null)
			{
				// Applied after all XML fields, so the convention's values override what the
				// element supplied.
				p.UpdatePropertyInLocalConvention(strUnitSystem, localConvention);
			}
			return p;
		}

		/// <summary>
		/// The dictionaries are copied into new instances; the value is assigned before Lock, so a
		/// locked source still passes its value to the copy.
		/// </summary>
		public Object Clone()
		{
			SCSProperty p = new SCSProperty(this._strID);
			p.Description = this._strDescription;
			p.PropertyType = this._dataType;
			p.DBID = this._strDBID;
			p.DisplayName = this._strDisplayName;
			p.KindOfQuantity = this._strKindOfQuantity;
			p.SValue = this._stringValue;
			p.OutputUnit = this._strDisplayUnit;
			p.Unit = this._Unit;
			p.DisplayPriority = this._displayPriority;
			p.UnitSystem = this._UnitSystem;
			p.SqlFieldString = this._sqlFieldString;
			if (_attributes != null && _attributes.Count > 0)
			{
				foreach (string key in _attributes.Keys)
				{
					p.SetAttribute(key, _attributes[key]);
				}
			}
			if (_systemSpecificUnits != null)
			{
				p.SystemSpecificUnits = new Dictionary<string, string>();
				foreach (string key in _systemSpecificUnits.Keys)
				{
					p.SystemSpecificUnits.Add(key, _systemSpecificUnits[key]);
				}
			}
			if (_bLocked)
				p.Lock();
			return p;
		}

		/// <summary>
		/// Merges only when the IDs match exactly, case-sensitive. Display name and description
		/// come across only when the other's display name differs from its ID, though a non-empty
		/// description is taken either way. The value is written to the field, so a lock does not
		/// block it. Priority is only ever raised, and attributes are added or overwritten but
		/// never removed.
		/// </summary>
		public void UpdateProperty(SCSProperty p)
		{
			if (String.Compare(this._strID, p.ID, false, System.Globalization.CultureInfo.InvariantCulture) != 0)
				return;

			this._strDBID = p.DBID;
			if (p.ID != p.DisplayName)
			{
				this._strDisplayName = p.DisplayName;
				this._strDescription = p.Description;
			}
			if (!String.IsNullOrEmpty(p.Description))
				this._strDescription = p.Description;
			this._strDisplayUnit = p.OutputUnit;
			this._stringValue = p.SValue;
			this._Unit = p.Unit;
			this._UnitSystem = p.UnitSystem;
			if ((p.Category != null) && (p.Category != SCSPropertyCategory.Other) && (p.Category != SCSPropertyCategory.Unknown))
				this.Category = p.Category;
			if (_displayPriority < p.DisplayPriority)
				_displayPriority = p.DisplayPriority;
			_sqlFieldString = p.SqlFieldString;
			if (p.Attributes != null && p.Attributes.Count > 0)
			{
				foreach (string key in p.Attributes.Keys)
				{
					SetAttribute(key, p.Attributes[key]);
				}
			}
		}

		/// <summary>
		/// Acts only when the convention holds this ID. A null category on the convention entry
		/// removes this property's category. The output unit changes only when the convention's
		/// unit for the system differs from the default unit; for example, Unit "mm" and a
		/// convention unit "in" give OutputUnit "in", while a match keeps the current OutputUnit.
		/// </summary>
		public void UpdatePropertyInLocalConvention(string unitSystem, SCSLocalConvention localConvention)
		{
			if(localConvention.Properties.ContainsKey(_strID))
			{
				SCSProperty p=	localConvention[_strID];

				this._strID= p.ID;
				this._strDisplayName = p.DisplayName;
				this._strDescription = p.Description;
				this._strKindOfQuantity = p.KindOfQuantity;
				this._dataType = p.PropertyType;
				this.Category = p.Category;
				this.DisplayPriority = p.DisplayPriority;
				this._UnitSystem = unitSystem;
				String newOutputUnit = p.GetUnit(this._UnitSystem);
				if (String.Compare(_Unit, newOutputUnit, false, System.Globalization.CultureInfo.InvariantCulture) != 0)
				{
					this._strDisplayUnit = newOutputUnit;
				}
			}
		}

		/// <summary>
		/// A custom field string yields "expr as DBID". Otherwise string properties give
		/// RTRIM([DBID]) with an alias, such as "RTRIM([Name]) as Name", and other types give just
		/// "[Area]" with no alias; both branches of each inner test produce the same text.
		/// </summary>
		public string GetFieldStringForSQL()
		{
			if (!string.IsNullOrEmpty(this._sqlFieldString))
				return this._sqlFieldString+" as "+ this._strDBID;
			string strResult = "";
			this._strDisplayName.Replace(' ', '_');
			if (this._dataType == SCSPropertyType.SCString)
			{
				//  we have to do a workaround for ASTRA since ASTRA for some stange reason is appending SPACE in the end of GradeSteel table
				//  we ALWAYS needs to fix ASTRA integration issues in product code itself and we currently dont have consensus
				//  for work around on server side outside hack... the problem, e.g. is ASTRA appending a weird space to string sections or materials.
				// Another serious hack for property name to DB name.

				if (this._strDBID != this._strDisplayName)
				{
					strResult = "RTRIM([" + this._strDBID + "]) as " + this._strDBID;
				}
				else
				{
					strResult = "RTRIM([" + this._strDBID + "]) as " + this._strDBID;
				}

			}
			else
			{
				if (this._strDBID != this._strDisplayName)
				{
					strResult = "[" + this._strDBID + "]";
				}
				else
				{
					strResult = "[" + this._strDBID + "]";
				}
			}
			return strResult;
		}

		/// <summary>
		/// Adds the key or overwrites its value, creating the dictionary on first use.
		/// </summary>
		public void SetAttribute(string name, string value)
		{
			if (_attributes == null)
				_attributes = new Dictionary<string, string>();
			if (_attributes.ContainsKey(name))
				_attributes[name] = value;
			else
				_attributes.Add(name, value);
		}

		public void RemoveAttribute(string name)
		{
			if (_attributes != null)
			{
				if (_attributes.ContainsKey(name))
					_attributes.Remove(name);
			}
		}

		/// <summary>
		/// With val null or empty, tests only whether the key is present; otherwise requires an
		/// exact culture-invariant match of the stored value.
		/// </summary>
		public bool CheckAttribute(string name, string val = null)
		{
			if (_attributes != null)
			{
				if (_attributes.ContainsKey(name))
				{
					if (string.IsNullOrEmpty(val))
						return true;
					if (_attributes[name].Equals(val, System.StringComparison.InvariantCulture))
						return true;
				}
			}
			return false;
		}

		private string _strID = String.Empty;
		private string _strDBID = String.Empty;
		private string _strDisplayName = String.Empty;
		private string _strDescription = String.Empty;
		private string _strKindOfQuantity = String.Empty;
		private SCSPropertyType _dataType;
		private string _strDisplayUnit = String.Empty;
		// Serialized as the field, so a locked property keeps its value when read back.
		[DataMember(Name = "SValue")]
		private string _stringValue = String.Empty;
		private string _Unit = String.Empty;
		private string _UnitSystem = String.Empty;
		private string _sqlFieldString = String.Empty;
		private int _displayPriority;
		/// <summary>
		/// Null until the first SetSystemSpecificUnit call or a deserialized value; GetUnit handles
		/// the null case.
		/// </summary>
		private Dictionary<string, string> _systemSpecificUnits;
		private Boolean _bLocked = false;
		/// <summary>
		/// Null until SetAttribute creates it or deserialization supplies one, so every reader
		/// checks for null first.
		/// </summary>
		private Dictionary<string, string> _attributes;


		/// <summary>
		/// Well-known keys in the attribute dictionary; CreateFromXml adds DBLinked, and Category
		/// backs the Category property.
		/// </summary>
		static public string InputAttribute = "input";
		static public string OverriddenPropertyAttribute = "Override";
		static public string DBLinkAttribute = "DBLinked";
		static public string CategoryAttribute = "Category";
	};

}
