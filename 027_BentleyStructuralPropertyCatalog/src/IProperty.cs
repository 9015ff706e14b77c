using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Spc unit type.
    /// </summary>
    [ComVisible(false)]
    public enum SpcUnitType
    {
        /// <summary>
        /// A basic unit is a single named unit, a compound unit is built from others, such as the
        /// %m4 and %m/m forms used for native data, and an alias is another name for an existing
        /// unit.
        /// </summary>
        SCBasic = 0,
        SCCompound = 1,
        SCAlias = 2
    } 

   /// <summary>
   /// Interface for a catalog property.
   /// </summary>
    public interface ISpcProperty
    {
        /// <summary>
        /// Set and Get the database id
        /// </summary>
        string DBID { get; set; }
        /// <summary>
        /// Set and Get whether the property is linked to the database
        /// </summary>
        bool DBLinked { get; set; }
        /// <summary>
        /// Set and Get the property id
        /// </summary>
        string ID { get; set; }
        /// <summary>
        /// Set and Get the property description.
        /// </summary>
        string Description { get; set;}
        /// <summary>
        /// Set and get the display name for UI
        /// </summary>
        string DisplayName { get; set; }
        /// <summary>
        /// Get the property type
        /// </summary>
        SpcPropertyType PropertyType { get;  }
        /// <summary>
        /// Get the attributes.
        /// </summary>
        Dictionary<string, string> Attributes { get; }

        /// <summary>
        /// Get the native unit name
        /// </summary>
        string NativeUnit { get; set; }
        /// <summary>
        /// Get and set the input Unit
        /// </summary>
        string InputUnit { get; set; }
        /// <summary>
        /// Get and set the output Unit
        /// </summary>
        string OutputUnit { get; set; }
        /// <summary>
        /// Check if the property is a variable which will be updated via updater
        /// </summary>
        bool IsVariableProperty { get;  }
        /// <summary>
        /// This function will return the appropriate unit for the specified system
        /// </summary>
        /// <param name="strUnitSystem">Unit system : English, Metric</param>
        /// <returns>Unit for the specified system. Native Unit if system not found</returns>
        string GetUnit(string strUnitSystem);       
        /// <summary>
        /// Set a unit for the specified system. If the system is null then the property sets the Native unit
        /// </summary>
        /// <param name="unitSystem">Unit system : English, Metric</param>
        /// <param name="unit">Unit for the specified system</param>
        /// <param name="setAsDefault">if set to <c>true</c> [set as default].</param>
        /// <exception cref="Bentley.Structural.PropertyCatalog.Client.SpcPropertyException"/>
        /// <remarks>When the SetAsDefault parameter is set to true the property will  be initialized using the supplied unit system</remarks>
        void SetSystemSpecificUnit(string unitSystem, string unit, bool setAsDefault);
        /// <summary>
        /// Gets the system specific units.
        /// </summary>
        /// <value>The system specific units.</value>
        Dictionary<string, string> SystemSpecificUnits { get; }

        /// <summary>
        /// The double value, the value copy from SValue will be converted based on the current input unit.
        /// </summary>
        double? DValue { get; set; }
        
        /// <summary>
        /// The double native data, return 0.0 for string type of property.
        /// </summary>
        double? DNativeData { get; set; }
        
        /// <summary>
        /// The string value, it will be %S compatible for double value, use UserInput and BackendBuilder to ensure the converion.
        /// </summary>
        string SValue { get; set; }
        
        /// <summary>
        /// The native string data, this string have to be %S compatible
        /// In case of Plant Spec, native string data is Piping unit which is %S compatible as double
        /// native data
        /// </summary>
        string SNativeData { get; set; }

        /// <summary>
        /// Set and read if the property contains an input value.
        /// </summary>
        bool IsInput { get; set; }

        /// <summary>
        /// Set and read the property category.
        /// </summary>
        string Category { get; set; }

        /// <summary>
        /// Set and read the display priority.
        /// </summary>
        int DisplayPriority { get; set; }

        /// <summary>
        /// Set and read the ReadOnly property.
        /// </summary>
        bool ReadOnly { get; set; }

        /// <summary>
        /// convert the value(TR#292745 econcal integration -need to Get value in different unit or same unit in subsequent Calling)
        /// </summary>
        Nullable<double> ConvertTo(string strUnitTo);
        
        /// <summary>
        /// Kind Of Quantity of this property
        /// </summary>
        string KindOfQuantity { get; }
        
        /// <summary>
        /// Serialize to Xml Element. The user parameter should be set to the UniqueIdentifier to which the parameter values belongs
        /// </summary>
        /// <param name="doc">XmlDocument Object</param>
        /// <returns>XML Element</returns>
        XmlElement SaveToXML(XmlDocument doc);

        /// <summary>
        /// Clone this property.
        /// </summary>
        object Clone();

        /// <summary>
        /// Empty the string value of the property.
        /// </summary>
        void SetNull();
        /// <summary>
        /// True if the string value is null.
        /// </summary>
        bool IsNull();

        /// <summary>
        /// Check to see if the fields exist in the section table.
        /// </summary>
        bool CheckAttribute(string name);
        /// <summary>
        /// Check to see if the fields and their native value match in the section table.
        /// </summary>
        bool CheckAttribute(string name, string val);
        /// <summary>
        /// Set the attribute value, if the attribute name does not exist in the section table, a new attribute will be added.
        /// </summary>
        void SetAttribute(string name, string value);
        /// <summary>
        /// Remove the attribute from the section table.
        /// </summary>
        void RemoveAttribute(string name);
        
        /// <summary>
        /// Updates the property in local convention. This function will convert the value of a property from master convention to a local convention.
        /// </summary>
        /// <param name="unitSystem">The unit system.</param>
        /// <param name="localConvention">The local convention.</param>
        void UpdatePropertyInLocalConvention(string unitSystem, SpcLocalConventionDef localConvention);
        
        /// <summary>
        /// User input will apply the converter to the native value according to the specified
        /// unit.
        /// Get the Native Value, and the specified unit, the converter will convert the Native Value 
        /// to the specified Unit.
        /// The necessary information is saved in this class, the BEngine will apply the necessary 
        /// converter according to the saved Kind of Quantity to recover the native value from the 
        /// inputed value and the specified Unit
        /// 
        /// SC native data are all defined in SI unit
        /// For SShape and RShape:
        /// L: m
        /// F: N
        /// FA: m2
        /// A: 0.
        /// K: m
        /// M: compound unit %m4
        /// M1: compound unit %m/m
        /// and For all the other String type and double type properties, the SNativeData are stored using this function.
        /// For user inputed value, it should be %S compatible. 
        /// </summary>
        /// <param name="strValue">User input value in %S format or double value </param>
        /// <param name="strUnit">Current input unit, should corresponding to one Unit conversion.</param>
        void UserInput(string strValue, string strUnit);

        /// <summary>
        /// Gets the field string for SQL.
        /// </summary>
        /// <returns></returns>
        string GetFieldStringForSQL();
    }

    /// <summary>
    /// Tracks unsaved changes and lets a caller silence change notifications while it applies a
    /// batch of updates; each LockAllNotification call is expected to be matched by
    /// UnLockAllNotification.
    /// </summary>
    internal interface ISCTrackable
    {
        /// <summary>
        /// True when the object has changed since the modified flag was last cleared with
        /// SetModified(false).
        /// </summary>
        bool IsModified();
        void SetModified(bool Modified);
        void LockAllNotification();
        void UnLockAllNotification();
    }
}
