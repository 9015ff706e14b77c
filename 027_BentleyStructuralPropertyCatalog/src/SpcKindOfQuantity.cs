/*
 * Describes one kind of quantity: its IDs, display text, base unit, tolerance and the list of unit
 * IDs allowed for it. It also builds unit IDs from a template. SpcUnitSystem fills these fields
 * from server data, including the internal template IDGenString that CreateUnitID substitutes unit
 * names into.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Bentley.Structural.PropertyCatalog.Client
{
    [ComVisible(false)]
    public class SpcKindOfQuantity
    {
        string _strID;
        string _strDisplayName = "";
        string _strDescription = "";
        string _strBaseUnit;
        double _tolerance;
        string _strAliasID = "";
        string _strIDGenString = "";

        /// <summary>
        /// Unit IDs in the order they were added; duplicates are not filtered out.
        /// </summary>
        List<string> _unitList = new List<string>();

        public SpcKindOfQuantity() { }

        public SpcKindOfQuantity(string UID)
        { 
            _strID = UID; 
        }
        
        public string ID
        {
            get { return _strID; }
            set { _strID = value; }
        }

        public string AliasID
        {
            get { return _strAliasID; }
            set { _strAliasID = value; }
        }

        public string DisplayName
        {
            get { return _strDisplayName; }
            set { _strDisplayName = value; }
        }

        public string Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }

        public string BaseUnit
        {
            get { return _strBaseUnit; }
            set { _strBaseUnit = value; }
        }

        public double Tolerance 
        {
            get { return _tolerance; }
            set { _tolerance = value; }
        }

        /// <summary>
        /// Returns the live list, so a caller that adds to it changes this quantity.
        /// </summary>
        public List<string> PossibleUnits
        {
            get { return _unitList; }
        }

        public void AddToPossibleUnitList(string strUnitID)
        {
            _unitList.Add(strUnitID);
        }

        /// <summary>
        /// Fills in only the Length placeholder; any other placeholder words in the template remain
        /// as they are.
        /// </summary>
        public string CreateUnitID(string lengthUnit)
        {
            return CreateUnitID(lengthUnit, null, null, null, null);
        }

        /// <summary>
        /// Replaces the words Length, Force, Time, Temperature and Angle in the template with the
        /// given unit names. Null or empty names are skipped, except for length, which is always
        /// substituted; a null length removes the word. Replacements are ordinal and
        /// case-sensitive, and each runs on the text already changed by the earlier ones. For a
        /// template "Force/Length" with "KN" and "M", the result is "KN/M". An empty template gives
        /// an empty string.
        /// </summary>
        public string CreateUnitID(string lengthUnit, string forceUnit, string timeUnit, string temperatureUnit, string angleUnit)
        {
            string strID = string.Empty;
            if (!string.IsNullOrEmpty(this._strIDGenString))
            {
                string strIDTemp = this._strIDGenString.Replace("Length", lengthUnit);
                if (!string.IsNullOrEmpty(forceUnit))
                {
                    strIDTemp = strIDTemp.Replace("Force", forceUnit);
                }
                if (!string.IsNullOrEmpty(timeUnit))
                {
                    strIDTemp = strIDTemp.Replace("Time", timeUnit);
                }
                if (!string.IsNullOrEmpty(temperatureUnit))
                {
                    strIDTemp = strIDTemp.Replace("Temperature", temperatureUnit);
                }
                if (!string.IsNullOrEmpty(angleUnit))
                {
                    strIDTemp = strIDTemp.Replace("Angle", angleUnit);
                }
                strID = strIDTemp;
            }
            return strID;
        }

        internal string IDGenString
        {
            get { return _strIDGenString; }
            set{ _strIDGenString = value; }
        }
    }
}
