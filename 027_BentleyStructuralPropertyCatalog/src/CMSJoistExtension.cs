/*
 * Holds a joist's extra property values keyed by property ID. Each value is either a number with
 * the unit it is stored in or a string, and numbers are converted through the shared UnitSystem.
 * AddProperty creates entries, SetProperty refreshes them and CleanUp blanks their values while
 * keeping the keys, so a property must be added before it can be set, updated or read. UnitSystem
 * must be assigned before any converting reader or UpdateProperty is called. The virtual geometry,
 * calculation, validation and error-code members do nothing here and can be overridden.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Bentley.Structural.PropertyCatalog.Client
{
    [ComVisible(false)]
    public class CMSJoistExtension
    {
        #region Data Members

        public SpcUnitSystem UnitSystem;
        public CMSJoist Joist;
        
        /// <summary>
        /// One entry per property ID; when an ID is added twice, the first entry is kept.
        /// </summary>
        private Dictionary<string, SpcExtnProperty> _properties = new Dictionary<string, SpcExtnProperty>();

        #endregion

        #region Properties

        
        /// <summary>
        /// Returns the live dictionary rather than a copy, so changes made through it affect every
        /// reader of this object.
        /// </summary>
        internal Dictionary<string, SpcExtnProperty> Properties
        {
            get { return this._properties; }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Adds an entry only for an ID not yet present; a repeated ID is ignored rather than
        /// overwritten. Doubles keep their native value and unit, and strings get the marker unit
        /// "NoUnit". Any other property type still gets an entry, with default fields.
        /// </summary>
        internal void AddProperty(SpcProperty prop)
        {
            if (!_properties.ContainsKey(prop.ID))
            {
                SpcExtnProperty extProp = new SpcExtnProperty();
                if (prop.PropertyType == SpcPropertyType.SCDouble)
                {
                    extProp.Data = prop.DNativeData;
                    extProp.Unit = prop.NativeUnit;
                }
                else if (prop.PropertyType == SpcPropertyType.SCString)
                {
                    extProp.StringData = prop.SValue;
                    extProp.Unit = "NoUnit";
                }

                _properties.Add(prop.ID, extProp);
            }
        }

        /// <summary>
        /// Overwrites only an entry that AddProperty already created; an unknown ID is ignored.
        /// </summary>
        internal void SetProperty(SpcProperty prop)
        {
            if (_properties.ContainsKey(prop.ID))
            {
                SpcExtnProperty extProp = _properties[prop.ID];
                if (prop.PropertyType == SpcPropertyType.SCDouble)
                {
                    extProp.Data = prop.DNativeData;
                    extProp.Unit = prop.NativeUnit;
                }
                else if (prop.PropertyType == SpcPropertyType.SCString)
                {
                    extProp.StringData = prop.SValue;
                    extProp.Unit = "NoUnit";       
                }
            }
        }

        /// <summary>
        /// Blanks the string, number and unit of every entry but keeps the keys, so
        /// IsPropertyValueSpecified then reports false until SetProperty refills them.
        /// </summary>
        internal void CleanUp()
        {
            foreach (SpcExtnProperty prop in _properties.Values)
            {
                prop.StringData = string.Empty;
                prop.Data = null;
                prop.Unit = "NoUnit";
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Converts dvalue from the caller's unit into the entry's stored unit and saves it,
        /// leaving the stored unit unchanged. With a stored unit of base factor 1 and a caller unit
        /// of factor 0.001, 2500 is stored as 2.5. An unknown ID is ignored.
        /// </summary>
        public void UpdateProperty(string strPropetyID, double dvalue, string unit)
        {
            if (_properties.ContainsKey(strPropetyID))
            {
                SpcExtnProperty propToSet = _properties[strPropetyID];
                double dconvertedValue = UnitSystem.UnitConvert(dvalue, unit, propToSet.Unit);
                propToSet.Data = dconvertedValue;
            }
        }

        /// <summary>
        /// Returns the stored number converted into the requested unit. Returns null for an unknown
        /// ID, and also when the entry holds no number.
        /// </summary>
        public double? GetProperty(string strPropertyID, string unit)
        {
            if (_properties.ContainsKey(strPropertyID))
            {
                SpcExtnProperty prop = _properties[strPropertyID];
                return UnitSystem.UnitConvert(prop.Data, prop.Unit, unit);
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unknown ID, whereas the internal GetProperty and
        /// IsPropertyValueSpecified throw instead.
        /// </summary>
        public string GetStringProperty(string strPropertyID)
        {
            if (_properties.ContainsKey(strPropertyID))
            {
                SpcExtnProperty prop = _properties[strPropertyID];
                return prop.StringData;
            }
            return null;
        }

        /// <summary>
        /// Returns the raw number in its stored unit, with no conversion; throws for an unknown ID.
        /// </summary>
        internal double? GetProperty(string strPropertyID)
        {
            if (_properties.ContainsKey(strPropertyID) == false)
            {
                string strMessage = strPropertyID + " proprty is not available";
                throw (new System.Exception(strMessage));
            }
            SpcExtnProperty prop = _properties[strPropertyID];
            return prop.Data;
        }

        /// <summary>
        /// True when the entry holds either a number or a non-empty string.
        /// </summary>
        public bool IsPropertyValueSpecified(string strPropertyID)
        {
            if (_properties.ContainsKey(strPropertyID) == false)
            {
                string strMessage = strPropertyID + " proprty is not available";
                throw (new System.Exception(strMessage));
            }
            SpcExtnProperty prop = _properties[strPropertyID];
            if (prop.Data != null || !string.IsNullOrEmpty(prop.StringData))
            {
                return true;
            }
            return false;
        }
        
        public virtual void GetErrorCodes(string strCulture, string strErrorCodeFile) { }

        public virtual void CreateGeometry(CMSJoistModel model) 
        { 
        }

        public virtual void CalculateStructuralJoistProperties(CMSJoistModel model) 
        {
        }

        public virtual void CalculateStructuralJoistDependentProperties(CMSJoistModel model) 
        {
        }

        /// <summary>
        /// The base check finds no errors, leaves errorStack untouched and returns true.
        /// </summary>
        public virtual bool Validate(ref List<string> errorStack)
        {
            bool bError = false;
            return !bError;
        }

        /// <summary>
        /// Delegates directly to UnitSystem, which must therefore be set.
        /// </summary>
        public double UnitConvert(double val, string inpUnit, string desiredUnit)
        {
            double convVal = UnitSystem.UnitConvert(val, inpUnit, desiredUnit);
            return convVal;
        }
        #endregion
    }
}
