/*
 * Stores a metal deck's extra property values by property ID. Numbers are kept with the unit they
 * are held in, strings with the marker unit "NoUnit", and numbers are converted through the shared
 * UnitSystem. AddProperty must create an entry before SetProperty, either UpdateProperty overload
 * or a reader can affect it. For unknown IDs, the setters do nothing, the public getters return
 * null, and the internal getter and IsPropertyValueSpecified throw. CleanUp clears numbers and
 * units but keeps the keys and the string values. The virtual geometry, calculation, validation
 * and error-code members do nothing in this class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Bentley.Structural.PropertyCatalog.Client
{
    [ComVisible(false)]
    public class CMSMetalDeckExtension
    {
        #region Data Members

        public SpcUnitSystem UnitSystem;
        public CMSMetalDeck MetalDeck;
        /// <summary>
        /// One entry per property ID; the first add for an ID is kept.
        /// </summary>
        private Dictionary<string, SpcExtnProperty> _properties = new Dictionary<string, SpcExtnProperty>();

        #endregion

        #region Properties
        /// <summary>
        /// The live dictionary, not a copy.
        /// </summary>
        internal Dictionary<string, SpcExtnProperty> Properties
        {
            get { return this._properties; }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Only double and string properties get an entry. Any other type adds nothing, so later
        /// calls treat that ID as unknown. String values are read from SNativeData.
        /// </summary>
        internal void AddProperty(SpcProperty prop)
        {
            if (!_properties.ContainsKey(prop.ID))
            {
                if (prop.PropertyType == SpcPropertyType.SCDouble)
                {
                    SpcExtnProperty extProp = new SpcExtnProperty();
                    extProp.Data = prop.DNativeData;
                    extProp.Unit = prop.NativeUnit;
                    _properties.Add(prop.ID, extProp);
                }
                else if (prop.PropertyType == SpcPropertyType.SCString)
                {
                    SpcExtnProperty extProp = new SpcExtnProperty();
                    extProp.StringData = prop.SNativeData;
                    extProp.Unit = "NoUnit";
                    _properties.Add(prop.ID, extProp);
                }
            }
        }

        /// <summary>
        /// Refreshes an existing entry from prop; an unknown ID, or a type other than double or
        /// string, changes nothing.
        /// </summary>
        internal void SetProperty(SpcProperty prop)
        {
            if (_properties.ContainsKey(prop.ID))
            {
                if (prop.PropertyType == SpcPropertyType.SCDouble)
                {
                    SpcExtnProperty extProp = _properties[prop.ID];
                    extProp.Data = prop.DNativeData;
                    extProp.Unit = prop.NativeUnit;
                }
                else if (prop.PropertyType == SpcPropertyType.SCString)
                {
                    SpcExtnProperty extProp = _properties[prop.ID];
                    extProp.StringData = prop.SNativeData;
                    extProp.Unit = "NoUnit";
                }
            }
        }

        /// <summary>
        /// Clears the number and resets the unit to "NoUnit" on each entry, but leaves StringData
        /// as it was.
        /// </summary>
        internal void CleanUp()
        {
            foreach (SpcExtnProperty prop in _properties.Values)
            {
                prop.Data = null;
                prop.Unit = "NoUnit";
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Converts dvalue from the caller's unit into the entry's stored unit before saving it;
        /// the stored unit stays the same. With a stored unit of factor 1 and a caller unit of
        /// factor 1000, 0.4 is stored as 400.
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
        /// Sets the string directly, with no unit handling; an unknown ID is ignored.
        /// </summary>
        public void UpdateProperty(string strPropetyID, string svalue)
        {
            if (_properties.ContainsKey(strPropetyID))
            {
                SpcExtnProperty propToSet = _properties[strPropetyID];
                propToSet.StringData = svalue;
            }
        }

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
        /// Converts the stored number into the requested unit. Returns null when the ID is unknown
        /// or when no number is held.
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
        /// Returns the raw number in its stored unit; throws for an unknown ID.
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
        /// Checks only the number, so an entry holding just a string reports false; throws for an
        /// unknown ID.
        /// </summary>
        public bool IsPropertyValueSpecified(string strPropertyID)
        {
            if (_properties.ContainsKey(strPropertyID) == false)
            {
                string strMessage = strPropertyID + " proprty is not available";
                throw (new System.Exception(strMessage));
            }
            SpcExtnProperty prop = _properties[strPropertyID];
            if (prop.Data != null)
            {
                return true;
            }
            return false;
        }

        public virtual void GetErrorCodes(string strCulture, string strErrorCodeFile) { }

        public virtual void CreateGeometry(CMSMetalDeckModel model) 
        {
        }

        public virtual void CalculateProperties(CMSMetalDeckModel model) 
        {
        }

        /// <summary>
        /// Base validation reports success and adds nothing to errorStack.
        /// </summary>
        public virtual bool Validate(ref List<string> errorStack)
        {
            bool bError = false;
            
            return !bError;
        }

        #endregion
    }
}
