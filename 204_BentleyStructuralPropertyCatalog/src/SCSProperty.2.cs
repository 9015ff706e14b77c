/*
 * Holds one catalog property's identity, value, units, type, display data and free-form string
 * attributes, and moves it to and from XML, merge sources and SQL. CreateFromXml builds a property
 * from a "Property" element and can then apply a local convention through
 * UpdatePropertyInLocalConvention, which overwrites naming, type and category and may change the
 * output unit. UpdateProperty merges another property with the same ID into this one. SetAttribute
 * and RemoveAttribute create or edit the attribute dictionary that Category, CheckAttribute and
 * the XML input flag all read. A lock blocks SValue writes, but deserialization and the direct
 * field writes in UpdateProperty get past it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.Runtime.Serialization;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// Category names that UpdateProperty compares with Other and Unknown, where it refuses to
    /// overwrite a category with either value.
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

    [DataContract(Name = "SCSProperty")]
    public class SCSProperty : ICloneable
    {
        /// <summary>
        /// Attribute keys in the Attributes dictionary; a key's presence, not its value, marks
        /// input and DB-linked properties (CreateFromXml stores DBLinked with an empty value).
        /// </summary>
        public static string InputAttribute = "input";
        public static string OverriddenPropertyAttribute = "Override";
        public static string DBLinkAttribute = "DBLinked";
        public static string CategoryAttribute = "Category";


        /// <summary>
        /// ID identifies the property in collections and merges, while DBID names the database
        /// column; the UID constructor sets both to the same value.
        /// </summary>
        private string _strID = string.Empty;
        private string _strDBID = string.Empty;
        private string _strDisplayName = string.Empty;
        private string _strDescription = string.Empty;
        private string _strKindOfQuantity = string.Empty;
        private string _strDisplayUnit = string.Empty;
        private string _stringValue = string.Empty;
        private string _Unit = string.Empty;
        private SCSPropertyType _dataType;
        private string _UnitSystem = string.Empty;
        private string _sqlFieldString = string.Empty;
        private int _displayPriority;
        /// <summary>
        /// Unit per unit-system name; created on the first SetSystemSpecificUnit call, so it stays
        /// null until then.
        /// </summary>
        Dictionary<string, string> _systemSpecificUnits;
        Dictionary<string, string> _attributes;

        private bool _bLocked = false;
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks, so SValue can be
        /// restored even if IsLocked or Locked was deserialized first; DataContractSerializer
        /// orders unordered members alphabetically, which puts both before SValue.
        /// </summary>
        private bool _bDeserializing = false;

        [OnDeserializing]
        private void OnDeserializingMethod(StreamingContext context)
        {
            _bDeserializing = true;
        }

        [OnDeserialized]
        private void OnDeserializedMethod(StreamingContext context)
        {
            _bDeserializing = false;
        }

        public SCSProperty()
        {
        }

        /// <summary>
        /// ID, DBID and DisplayName all start as UID, which UpdateProperty relies on when it treats
        /// DisplayName equal to ID as "no real display name".
        /// </summary>
        public SCSProperty(string UID)
        {
            _strID = UID;
            _strDBID = UID;
            _strDisplayName = UID;
        }

        [DataMemberAttribute]
        public Dictionary<string, string> Attributes
        {
            get
            {
                return _attributes;
            }
            set
            {
                _attributes = value;
            }
        }

        [DataMemberAttribute]
        public string DisplayName
        {
            get
            {
                return _strDisplayName;
            }
            set
            {
                _strDisplayName = value;
            }
        }

        [DataMemberAttribute]
        public string SqlFieldString
        {
            get
            {
                return _sqlFieldString;
            }
            set
            {
                _sqlFieldString = value;
            }
        }

        [DataMemberAttribute]
        public string ID
        {
            get
            {
                return _strID;
            }
            set
            {
                _strID = value;
            }
        }

        [DataMemberAttribute]
        public string DBID
        {
            get
            {
                return _strDBID;
            }
            set
            {
                _strDBID = value;
            }
        }

        /// <summary>
        /// Writes are silently ignored while the property is locked, except during
        /// deserialization.
        /// </summary>
        [DataMemberAttribute]
        public string SValue
        {
            get
            {
                return _stringValue;
            }
            set
            {
                if (!IsLocked || _bDeserializing)
                    _stringValue = value;
            }
        }

        [DataMemberAttribute]
        public SCSPropertyType PropertyType
        {
            get
            {
                return _dataType;
            }
            set
            {
                _dataType = value;
            }
        }

        [DataMemberAttribute]
        public string Description
        {
            get
            {
                return _strDescription;
            }
            set
            {
                _strDescription = value;
            }
        }

        [DataMemberAttribute]
        public string Unit
        {
            get
            {
                return _Unit;
            }
            set
            {
                _Unit = value;  
            }
        }

        [DataMemberAttribute]
        public string OutputUnit
        {
            get
            {
                return _strDisplayUnit;
            }
            set
            {
                _strDisplayUnit = value;
            }
        }

        /// <summary>
        /// Not a data member, so the unit system is lost on DataContract serialization, unlike Unit
        /// and the system-specific unit table.
        /// </summary>
        public string UnitSystem
        {
            get
            {
                return _UnitSystem;
            }
            set
            {
                _UnitSystem = value;
            }
        }

        [DataMemberAttribute]
        public string KindOfQuantity
        {
            get
            {
                return _strKindOfQuantity;
            }
            set
            {
                _strKindOfQuantity = value;
            }
        }

        [DataMemberAttribute]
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
        /// Stored in the attribute dictionary rather than a field, so it is serialized through
        /// Attributes and copied wherever attributes are copied; it reads null when there are no
        /// attributes or no Category key.
        /// </summary>
        public string Category
        {
            get
            {
                if ( _attributes != null)
                {
                    if ( _attributes.ContainsKey(CategoryAttribute))
                    {
                        return _attributes[CategoryAttribute];
                    }
                }
                return null;
            }
            set
            {
                // Null or empty clears the category by removing the key, so a later read gives
                // null and not an empty string.
                if ( string.IsNullOrEmpty(value) == false)
                {
                    SetAttribute(CategoryAttribute, value);
                }
                else
                {
                    RemoveAttribute(CategoryAttribute);
                }
            }
        }

        [DataMemberAttribute]
        public int DisplayPriority
        {
            get
            {
                return _displayPriority;
            }
            set
            {
                _displayPriority = value;

            }
        }

        public void Lock()
        {
            _bLocked = true;
        }
        public void UnLock()
        {
            _bLocked = false;
        }
       
        /// <summary>
        /// Second name for the same lock flag as IsLocked; both are data members, so the flag
        /// appears twice in serialized data.
        /// </summary>
        [DataMemberAttribute]
        public bool Locked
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
        /// Inserts or replaces the unit for unitSystem; with setAsDefault it also makes that unit
        /// the plain Unit and that system the current UnitSystem, so GetUnit for any unlisted
        /// system then returns it.
        /// </summary>
        public void SetSystemSpecificUnit(string unitSystem, string unit, bool setAsDefault)
        {
            if (_systemSpecificUnits == null)
            {
                _systemSpecificUnits = new Dictionary<string, string>();
            }
            if (_systemSpecificUnits.ContainsKey(unitSystem))
            {
                _systemSpecificUnits[unitSystem] = unit;
            }
            else
            {
                _systemSpecificUnits.Add(unitSystem, unit);
            }

            if (setAsDefault == true)
            {
                _Unit = unit;
                _UnitSystem = unitSystem;
            }
        }

        /// <summary>
        /// Falls back to the plain Unit when no table exists or the system is not listed, e.g. a
        /// table holding only "SI" → "mm" answers GetUnit("US") with Unit.
        /// </summary>
        public string GetUnit(string strUnitSystem)
        {
            if (_systemSpecificUnits != null && _systemSpecificUnits.ContainsKey(strUnitSystem))
            {
                return _systemSpecificUnits[strUnitSystem];
            }
            return _Unit;
        }

        [DataMemberAttribute]
        public Dictionary<string, string> SystemSpecificUnits
        {
            set
            {
                _systemSpecificUnits = value;
            }
            get
            {
                return _systemSpecificUnits;
            }
        }

        public double ConvertTo(string strUnitTo)
        {
            return 0.0;
        }


       

        /// <summary>
        /// Writes only ID, the input flag and the Description, PropertyType, Value, Unit and
        /// KindOfQuantity children; DBID, DisplayPriority, SqlFieldString, other attributes and
        /// system-specific units are not written.
        /// </summary>
        public System.Xml.XmlElement SaveToXML(System.Xml.XmlDocument doc)
        {
            XmlElement e = doc.CreateElement("Property");
            e.SetAttribute("ID", _strID);
            if (_attributes != null && _attributes.ContainsKey(InputAttribute))
            {
                // Any presence of the input key, whatever its value, is written as
                // bool.ToString(), i.e. "True".
                e.SetAttribute("input", true.ToString());
            }

            XmlNode childnode = doc.CreateNode(XmlNodeType.Element, "Description", null);
            childnode.InnerText =  _strDescription;
            e.AppendChild(childnode);
            childnode = doc.CreateNode(XmlNodeType.Element, "PropertyType", null);
            childnode.InnerText = _dataType.ToString();
            e.AppendChild(childnode);
            childnode = doc.CreateNode(XmlNodeType.Element, "Value", null);
            childnode.InnerText = _stringValue;
            e.AppendChild(childnode);
            childnode = doc.CreateNode(XmlNodeType.Element, "Unit", null);
            childnode.InnerText = _Unit;
            e.AppendChild(childnode);
            childnode = doc.CreateNode(XmlNodeType.Element, "KindOfQuantity", null);
            childnode.InnerText = _strKindOfQuantity;
            e.AppendChild(childnode);

            return e;
        }

        /// <summary>
        /// Exact, case-sensitive match on the enum names; anything other than "SCString" or
        /// "SCDouble" yields SCUnknown.
        /// </summary>
        public static SCSPropertyType GetTypeFromString(string typestring)
        {
            SCSPropertyType iType;
            iType = SCSPropertyType.SCUnknown;
            switch (typestring)
            {
                case "SCString":
                    iType = SCSPropertyType.SCString;
                    break;
                case "SCDouble":
                    iType= SCSPropertyType.SCDouble;
                    break;
            }
            return iType;
        }

        /// <summary>
        /// Attributes are read before child elements, and the local convention is applied last so
        /// it can override names, type and category read from the XML.
        /// </summary>
        public static SCSProperty CreateFromXml(string strUnitSystem, SCSLocalConvention localConvention, XmlElement elt)
        {
            SCSProperty p = new SCSProperty(elt.Attributes["ID"].Value);
            p.UnitSystem = strUnitSystem;

            foreach (XmlAttribute a in elt.Attributes)
            {
                // The ID attribute resets DBID to the same value; because attributes are handled
                // in document order, a DBID attribute keeps its value only when it comes after ID.
                if (a.Name.Equals("ID"))
                {
                    // we don't overwrite ID, do so will lose info quering cached table for DBLinked properties
                    string strValue = a.Value; 
                    if ( string.IsNullOrEmpty(strValue) == false)
                    {
                        p.DBID = a.Value;
                    }
                }
                else if (a.Name.Equals("DBID"))
                {
                    string strValue = a.Value; 
                    if ( string.IsNullOrEmpty(strValue) == false)
                    {
                        p.DBID = a.Value;
                        // Marks the property as DB-linked by key presence; the empty value is
                        // enough for CheckAttribute(DBLinked, null) to return true.
                        p.SetAttribute(SCSProperty.DBLinkAttribute, "");
                    }
                }
                else if (a.Name.Equals("DisplayPriority"))
                {
                    int val;
                    if (Int32.TryParse(a.Value, out val))
                    {
                        p.DisplayPriority = val;
                    }
                    else
                    {
                        // An unparsable priority such as "high" becomes 100, while a missing
                        // attribute leaves the default 0.
                        p.DisplayPriority = 100;
                    }
                }
                else
                {
                    // Every other attribute, including input and Category, goes into the attribute
                    // dictionary, which is how Category gets set from XML.
                    p.SetAttribute(a.Name, a.Value);
                }

            }

            foreach (XmlNode childnode in elt.ChildNodes)
            {
                switch (childnode.Name)
                {
                    case "SQLFieldString":
                        p.SqlFieldString = childnode.InnerText;
                        break;
                    case "Description":
                        p.Description = childnode.InnerText;
                        break;
                    case "PropertyType":
                        p.PropertyType = GetTypeFromString(childnode.InnerText);
                        break;
                    case "Value":
                        // A freshly built property is unlocked, so this write is never blocked by
                        // the lock check.
                        p.SValue = childnode.InnerText;
                        break;

                    case "Unit":
                        // A Unit element with a System attribute fills the per-system table and
                        // may also replace the default unit and the UnitSystem set above; one
                        // without it sets both Unit and OutputUnit.
                        if (childnode.Attributes.GetNamedItem("System") != null)
                        {
                            string unitSystem, unit;
                            unit = childnode.InnerText;
                            unitSystem = childnode.Attributes["System"].Value.ToString();
                            bool setAsDefault = Convert.ToBoolean(childnode.Attributes["Default"].Value);
                            p.SetSystemSpecificUnit(unitSystem, unit, setAsDefault);
                        }
                        else
                        {
                            p.Unit = childnode.InnerText;
                            p.OutputUnit = p.Unit;
                        }
                        break;

                    case "KindOfQuantity":
                        p.KindOfQuantity = childnode.InnerText;
                        break;

                    default:
                        break;
                }
            }
            if (localConvention != null)
            {
                p.UpdatePropertyInLocalConvention(strUnitSystem, localConvention);
            }

            return p;
        }



        /// <summary>
        /// Produces an independent copy: attributes and system-specific units are copied entry by
        /// entry into new dictionaries, not shared.
        /// </summary>
        public object Clone()
        {
            SCSProperty retval = new SCSProperty(this._strID);
            retval.Description = _strDescription;
            retval.PropertyType = _dataType;
            retval.DBID = _strDBID;
            retval.DisplayName = this._strDisplayName;
            retval.KindOfQuantity = _strKindOfQuantity;
            // SValue is copied before Lock is applied below, so a locked source still yields a
            // clone with the same value.
            retval.SValue = this._stringValue;
            retval.OutputUnit = _strDisplayUnit;
            retval.Unit = this._Unit;
            retval.DisplayPriority = _displayPriority;
            retval.UnitSystem = _UnitSystem;
            retval.SqlFieldString = _sqlFieldString;
            if (_attributes != null)
            {
                if (_attributes.Count > 0)
                {
                    foreach (string key in this._attributes.Keys)
                    {
                        retval.SetAttribute(key, this._attributes[key]);
                    }
                }
            }
            if ( _systemSpecificUnits != null)
            {
                retval.SystemSpecificUnits = new Dictionary<string, string>();
                foreach(string key in _systemSpecificUnits.Keys)
                {
                    retval.SystemSpecificUnits.Add(key, _systemSpecificUnits[key]);
                }
            }
            if (this._bLocked == true)
                retval.Lock();

            return retval;
        }


        /// <summary>
        /// Merges p into this property only when the IDs match in a case-sensitive
        /// invariant-culture comparison; KindOfQuantity, PropertyType and the lock flag are never
        /// taken from p.
        /// </summary>
        public void UpdateProperty(SCSProperty p)
        {
            if (string.Compare(_strID, p.ID, false, CultureInfo.InvariantCulture) != 0)
                return;

            _strDBID = p.DBID;
            // DisplayName differing from ID means p has its own display name; then its description
            // is taken too, even if empty.
            if (p.ID != p.DisplayName)
            {
                _strDisplayName = p.DisplayName;
                _strDescription = p.Description;
            }

            // A non-empty description always wins, so an empty one replaces this description only
            // through the branch above.
            if ( string.IsNullOrEmpty(p.Description) == false)
            {
                _strDescription = p.Description;
            }

            _strDisplayUnit = p.OutputUnit;
            // Writes the field directly, so the value is replaced even when this property is
            // locked.
            _stringValue = p.SValue;
            _Unit = p.Unit;
            _UnitSystem = p.UnitSystem;

            if ( p.Category != null)
            {
                // Other and Unknown are treated as no information and never overwrite an existing
                // category.
                if (SCSPropertyCategory.Other != p.Category &&
                    SCSPropertyCategory.Unknown != p.Category)
                {
                    Category = p.Category;
                }
            }

            // Keeps the larger priority, e.g. 10 merged with 50 gives 50 and 50 merged with 10
            // stays 50.
            if (p.DisplayPriority > _displayPriority)
            {
                _displayPriority = p.DisplayPriority;
            }

            _sqlFieldString = p.SqlFieldString;

            // Attributes are merged: keys in p overwrite or add, and keys only in this property
            // are kept.
            if (p.Attributes != null)
            {
                if (p.Attributes.Count > 0)
                {
                    foreach (string key in p.Attributes.Keys)
                    {
                        SetAttribute(key, p.Attributes[key]);
                    }
                }
            }
        }


        /// <summary>
        /// Does nothing unless the convention has an entry under this property's current ID; when
        /// found, the ID itself may be replaced by the entry's ID.
        /// </summary>
        public void UpdatePropertyInLocalConvention(string unitSystem, SCSLocalConvention localConvention)
        {
            if (localConvention.Properties.ContainsKey(_strID))
            {
                SCSProperty p = localConvention[_strID];

                _strID = p.ID;
                _strDisplayName = p.DisplayName;
                _strDescription = p.Description;
                _strKindOfQuantity = p.KindOfQuantity;
                _dataType = p.PropertyType;

                // Uses the Category setter, so a null or empty convention category removes this
                // property's category.
                Category = p.Category;

                _displayPriority = p.DisplayPriority;

                _UnitSystem = unitSystem;
                string strUnit = p.GetUnit(_UnitSystem);
                // The output unit changes only when the convention's unit for unitSystem differs
                // from the stored Unit, e.g. Unit "mm" and convention unit "m" makes OutputUnit
                // "m"; on a match OutputUnit keeps its earlier value.
                if (string.Compare(this._Unit, strUnit, false, CultureInfo.InvariantCulture) != 0)
                {
                    _strDisplayUnit = strUnit;
                }
            }
        }

        /// <summary>
        /// Bracket-quotes a SQL Server identifier and doubles any closing bracket, e.g. "a]b"
        /// becomes "[a]]b]" and null becomes "[]".
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Builds one SELECT-list item: a custom SqlFieldString expression aliased as DBID, else an
        /// RTRIM of the DBID column aliased to itself for string properties, else the bare quoted
        /// column; e.g. a string property with DBID "Depth" gives "RTRIM([Depth]) as [Depth]".
        /// </summary>
        public string GetFieldStringForSQL()
        {
            if ( string.IsNullOrEmpty(_sqlFieldString) == false)
            {
                return _sqlFieldString + " as " + QuoteIdentifier(_strDBID);
            }


            System.String strSqlSelectString = "";
            string temp = _strDisplayName;
            temp.Replace(' ', '_');
            if (this._dataType == SCSPropertyType.SCString)
            {
                if (_strDBID != _strDisplayName)
                    strSqlSelectString = "RTRIM(" + QuoteIdentifier(_strDBID) + ") as " + QuoteIdentifier(_strDBID);
                else
                    strSqlSelectString = "RTRIM(" + QuoteIdentifier(_strDBID) + ") as " + QuoteIdentifier(_strDBID);

            }
            else
            {
                if (_strDBID != _strDisplayName)
                    strSqlSelectString = QuoteIdentifier(_strDBID);
                else
                    strSqlSelectString = QuoteIdentifier(_strDBID);
            }


            return strSqlSelectString;
        }


        /// <summary>
        /// Inserts or replaces, and creates the dictionary on first use, so callers need not check
        /// for null attributes.
        /// </summary>
        public void SetAttribute(string name, string value)
        {

            if (_attributes == null)
            {
                _attributes = new Dictionary<string, string>();
            }

            if (_attributes.ContainsKey(name))
            {
                _attributes[name] = value;
            }
            else
            {
                _attributes.Add(name, value);
            }
        }

        public void RemoveAttribute(string name)
        {
            if (_attributes != null)
            {
                if (_attributes.ContainsKey(name))
                {
                    _attributes.Remove(name);
                }
            }
        }

        /// <summary>
        /// An empty or null val only tests that the key exists; otherwise the stored value must
        /// equal val under a case-sensitive invariant-culture comparison, e.g. a stored "True" does
        /// not match "true".
        /// </summary>
        public bool CheckAttribute(string name, string val)
        {
            if (_attributes != null)
            {
                if (_attributes.ContainsKey(name))
                {
                    if (string.IsNullOrEmpty(val))
                    {
                        return true;
                    }

                    if ( _attributes[name].Equals(val,StringComparison.InvariantCulture))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

    }
}
