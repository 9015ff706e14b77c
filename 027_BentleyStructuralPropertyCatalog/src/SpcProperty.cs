/*
 * Holds one catalogue value in its native unit and converts it through the attached SpcUnitSystem
 * whenever it is read in the output unit or written in the input unit or a caller-given unit.
 * Double properties keep the number in _dValue and other types keep text in _sValue. The typed
 * setters route through DNativeData or SNativeData, which raise OnPropertyValueChanged, while
 * SetNull and Clone assign the fields directly and raise nothing. Boolean flags and the category
 * live in a lazily created attribute dictionary, and a second dictionary maps unit-system IDs to
 * the unit each system shows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// A catalogue property on the client: its value is kept in the native unit (DNativeData, SNativeData),
    /// read in the output unit (DValue) and written in the input unit.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), ComVisible(false)]
    public class SpcProperty : ISpcProperty, ICloneable
    {
        /// <summary>
        /// Keys of the attribute dictionary; the flag properties store their key with an empty
        /// value and test only whether it is present.
        /// </summary>
        static public string InputAttribute = "input";
        static public string OverriddenPropertyAttribute = "Override";
        static public string DBLinkAttribute = "DBLinked";
        static public string CategoryAttribute = "Category";
        static public string VariablePropertyAttribute = "VariablePropertyTable";

        private SpcUnitSystem _unitSystem;
        private string _strID = string.Empty;
        private string _strDBID = string.Empty;
        private string _strDisplayName = string.Empty;
        private string _strDescription = string.Empty;
        private string _strKindOfQuantity = string.Empty;
        private SpcPropertyType _dataType;
        private string _nativeUnit = string.Empty;
        private string _inputUnit = string.Empty;
        private string _outputUnit = string.Empty;
        private double? _dValue;
        private string _sValue = string.Empty;
        private int _displayPriority;
        private bool _readOnly;
        /// <summary>
        /// Both dictionaries stay null until the first SetAttribute or SetSystemSpecificUnit, so
        /// Attributes and SystemSpecificUnits can return null.
        /// </summary>
        private Dictionary<string, string> _attributes;
        private Dictionary<string, string> _systemSpecificUnits;

        public event PropertyValueChangedHandler OnPropertyValueChanged;

        /// <summary>
        /// ID, database ID and display name all start as UID, and the input and output units both
        /// start as the native unit, so DValue reads and writes unconverted values until the units
        /// are changed.
        /// </summary>
        public SpcProperty(SpcUnitSystem unitSystem, string UID, SpcPropertyType type, string kindOfQuantity, string nativeUnit)
        {
            _unitSystem = unitSystem;
            _strID = UID;
            _strDBID = UID;
            _strDisplayName = UID;
            _dataType = type;
            _strKindOfQuantity = kindOfQuantity;
            _nativeUnit = nativeUnit;
            _inputUnit = nativeUnit;
            _outputUnit = nativeUnit;
        }

        public string ID { get { return _strID; } set { _strID = value; } }
        public string DBID { get { return _strDBID; } set { _strDBID = value; } }
        public string DisplayName { get { return _strDisplayName; } set { _strDisplayName = value; } }
        public string Description { get { return _strDescription; } set { _strDescription = value; } }
        public SpcPropertyType PropertyType { get { return _dataType; } }
        public string KindOfQuantity { get { return _strKindOfQuantity; } }
        public Dictionary<string, string> Attributes { get { return _attributes; } }
        public Dictionary<string, string> SystemSpecificUnits { get { return _systemSpecificUnits; } }
        public int DisplayPriority { get { return _displayPriority; } set { _displayPriority = value; } }
        public bool ReadOnly { get { return _readOnly; } set { _readOnly = value; } }
        /// <summary>
        /// With no unit system, Convert hands every value back unchanged.
        /// </summary>
        internal SpcUnitSystem UnitSystem { get { return _unitSystem; } set { _unitSystem = value; } }

        public string NativeUnit { get { return _nativeUnit; } set { _nativeUnit = value; } }
        public string InputUnit { get { return _inputUnit; } set { _inputUnit = value; } }
        public string OutputUnit { get { return _outputUnit; } set { _outputUnit = value; } }

        public bool DBLinked
        {
            get { return CheckAttribute(DBLinkAttribute); }
            set { if (value) SetAttribute(DBLinkAttribute, ""); else RemoveAttribute(DBLinkAttribute); }
        }

        public bool IsInput
        {
            get { return CheckAttribute(InputAttribute); }
            set { if (value) SetAttribute(InputAttribute, ""); else RemoveAttribute(InputAttribute); }
        }

        public bool IsVariableProperty
        {
            get { return CheckAttribute(VariablePropertyAttribute); }
        }

        /// <summary>
        /// A null or empty category removes the entry, so the getter then gives null, not an empty
        /// string.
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

        /// <summary>
        /// Value in the native unit; a change raises OnPropertyValueChanged.
        /// </summary>
        public double? DNativeData
        {
            get { return _dValue; }
            set
            {
                // The event fires on every assignment, even of the same value, including the null
                // that a failed parse produces.
                _dValue = value;
                if (OnPropertyValueChanged != null)
                    OnPropertyValueChanged(this);
            }
        }

        /// <summary>
        /// The value as text in the native unit; for a double property the text is parsed into DNativeData
        /// (empty or not a number gives null).
        /// </summary>
        public string SNativeData
        {
            get
            {
                // Example: a stored 0.25 reads as "0.25"; no value reads as an empty string.
                if (_dataType == SpcPropertyType.SCDouble)
                    return _dValue.HasValue ? _dValue.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
                return _sValue;
            }
            set
            {
                if (_dataType == SpcPropertyType.SCDouble)
                {
                    double d;
                    // NumberStyles.Float allows no group separators, so "1e3" gives 1000 but "0,5"
                    // or "abc" gives null; the value goes through DNativeData, so the event fires
                    // once.
                    DNativeData = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : (double?)null;
                    return;
                }
                _sValue = value;
                if (OnPropertyValueChanged != null)
                    OnPropertyValueChanged(this);
            }
        }

        /// <summary>
        /// Reads in the output unit, writes from the input unit.
        /// </summary>
        public double? DValue
        {
            // Example, with a unit system that converts mm to m by dividing by 1000: native unit
            // "m", input and output units "mm"; assigning 250 stores 0.25, and reading gives 250
            // again.
            get { return Convert(_dValue, _nativeUnit, _outputUnit); }
            set { DNativeData = Convert(value, _inputUnit, _nativeUnit); }
        }

        /// <summary>
        /// The text of the value: a string property's text, or a double written in the output unit.
        /// </summary>
        public string SValue
        {
            get
            {
                if (_dataType == SpcPropertyType.SCDouble)
                {
                    double? d = DValue;
                    return d.HasValue ? d.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
                }
                return _sValue;
            }
            set
            {
                if (_dataType == SpcPropertyType.SCDouble)
                {
                    double d;
                    // Text that is not a number clears the value, unlike UserInput, which then
                    // keeps the old one.
                    if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                        DValue = d;
                    else
                        DNativeData = null;
                }
                else
                    SNativeData = value;
            }
        }

        private double? Convert(double? val, string from, string to)
        {
            // An empty unit name on either side means no conversion, as does a missing value.
            if (!val.HasValue || _unitSystem == null || string.IsNullOrEmpty(from) || string.IsNullOrEmpty(to))
                return val;
            return _unitSystem.UnitConvert(val, from, to);
        }

        /// <summary>
        /// Reads the stored value in any unit without changing the property.
        /// </summary>
        public double? ConvertTo(string strUnitTo)
        {
            return Convert(_dValue, _nativeUnit, strUnitTo);
        }

        public void UserInput(string strValue, string strUnit)
        {
            if (_dataType == SpcPropertyType.SCDouble)
            {
                double d;
                // strUnit is the unit the text is in, not necessarily InputUnit; an unparsable
                // number leaves the value as it is and raises no event.
                if (double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    DNativeData = Convert(d, strUnit, _nativeUnit);
            }
            else
                SNativeData = strValue;
        }

        public string GetUnit(string strUnitSystem)
        {
            // A null or unknown unit system falls back to the native unit.
            if (_systemSpecificUnits != null && strUnitSystem != null && _systemSpecificUnits.ContainsKey(strUnitSystem))
                return _systemSpecificUnits[strUnitSystem];
            return _nativeUnit;
        }

        public void SetSystemSpecificUnit(string unitSystem, string unit, bool setAsDefault)
        {
            if (_systemSpecificUnits == null)
                _systemSpecificUnits = new Dictionary<string, string>();
            _systemSpecificUnits[unitSystem] = unit;
            // Only the unit name changes: the stored number is not converted, and it is then read
            // as being in the new native unit.
            if (setAsDefault)
                _nativeUnit = unit;
        }

        /// <summary>
        /// Clears both fields directly, so no OnPropertyValueChanged is raised.
        /// </summary>
        public void SetNull()
        {
            _dValue = null;
            _sValue = string.Empty;
        }

        public bool IsNull()
        {
            // For non-double types an empty string counts as null, the same as no value.
            return _dataType == SpcPropertyType.SCDouble ? !_dValue.HasValue : string.IsNullOrEmpty(_sValue);
        }

        public bool CheckAttribute(string name)
        {
            return CheckAttribute(name, null);
        }

        public bool CheckAttribute(string name, string val)
        {
            if (_attributes == null || !_attributes.ContainsKey(name))
                return false;
            // A null or empty val asks only whether the attribute is present; otherwise the stored
            // text must match val, case included.
            return string.IsNullOrEmpty(val) || _attributes[name].Equals(val, StringComparison.InvariantCulture);
        }

        public void SetAttribute(string name, string value)
        {
            if (_attributes == null)
                _attributes = new Dictionary<string, string>();
            _attributes[name] = value;
        }

        public void RemoveAttribute(string name)
        {
            if (_attributes != null)
                _attributes.Remove(name);
        }

        /// <summary>
        /// Takes name, description, category, priority and output unit from the convention's entry of this ID.
        /// </summary>
        public void UpdatePropertyInLocalConvention(string unitSystem, SpcLocalConventionDef localConvention)
        {
            SpcProperty p = null;
            if (localConvention == null || !localConvention.Properties.TryGetValue(_strID, out p) || p == null)
                return;
            _strDisplayName = p.DisplayName;
            _strDescription = p.Description;
            // Set through Category so that an empty convention category removes the entry rather
            // than storing an empty string.
            Category = p.Category;
            _displayPriority = p.DisplayPriority;
            // With a null unit system this is the convention entry's native unit; the current
            // output unit is kept only when that comes back empty.
            string unit = p.GetUnit(unitSystem);
            if (!string.IsNullOrEmpty(unit))
                _outputUnit = unit;
        }

        public string GetFieldStringForSQL()
        {
            // Example: DBID "W" gives "RTRIM([W]) as W" for a string, so trailing blanks are
            // dropped while the column keeps its name, and "[W]" for any other type.
            if (_dataType == SpcPropertyType.SCString)
                return "RTRIM([" + _strDBID + "]) as " + _strDBID;
            return "[" + _strDBID + "]";
        }

        public XmlElement SaveToXML(XmlDocument doc)
        {
            XmlElement element = doc.CreateElement("Property");
            element.SetAttribute("ID", _strID);
            // Of all the attributes, only the input flag is written; bool's ToString writes it as
            // "True".
            if (IsInput)
                element.SetAttribute("input", true.ToString());
            // Children are written in this fixed order, with the value in the native unit and in
            // the invariant culture.
            string[,] nodes = { { "Description", _strDescription }, { "PropertyType", _dataType.ToString() },
                                { "Value", _dataType == SpcPropertyType.SCDouble ? (_dValue.HasValue ? _dValue.Value.ToString(CultureInfo.InvariantCulture) : "") : _sValue },
                                { "Unit", _nativeUnit }, { "KindOfQuantity", _strKindOfQuantity } };
            for (int i = 0; i < nodes.GetLength(0); i++)
            {
                XmlElement node = doc.CreateElement(nodes[i, 0]);
                node.InnerText = nodes[i, 1];
                element.AppendChild(node);
            }
            return element;
        }

        public object Clone()
        {
            // The attribute and unit dictionaries are copied into new instances, so the clone's
            // flags change on their own; the unit system reference is shared, and no event
            // handlers are carried over.
            SpcProperty p = new SpcProperty(_unitSystem, _strID, _dataType, _strKindOfQuantity, _nativeUnit);
            p._strDBID = _strDBID;
            p._strDisplayName = _strDisplayName;
            p._strDescription = _strDescription;
            p._inputUnit = _inputUnit;
            p._outputUnit = _outputUnit;
            p._dValue = _dValue;
            p._sValue = _sValue;
            p._displayPriority = _displayPriority;
            p._readOnly = _readOnly;
            if (_attributes != null)
                p._attributes = new Dictionary<string, string>(_attributes);
            if (_systemSpecificUnits != null)
                p._systemSpecificUnits = new Dictionary<string, string>(_systemSpecificUnits);
            return p;
        }

        /// <summary>
        /// The .NET type of a data column holding a property of the given SpcPropertyType name.
        /// </summary>
        public static Type GetSystemType(string propertyType)
        {
            // Only the name of SCDouble maps to double; any other name, or null, gives string.
            return propertyType == SpcPropertyType.SCDouble.ToString() ? typeof(double) : typeof(string);
        }

        public override string ToString()
        {
            return _strID;
        }
    }

    /// <summary>
    /// A property as a section, material or deck extension plug-in sees it: a value and its unit.
    /// </summary>
    public class SpcExtnProperty
    {
        public double? Data { get; set; }
        public string StringData { get; set; }
        public string Unit { get; set; }
    }
}
