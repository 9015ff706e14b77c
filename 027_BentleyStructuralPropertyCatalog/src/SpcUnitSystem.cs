/*
 * Holds one unit system's kinds of quantity and units, loaded lazily from a server, and converts
 * values between those units. Every public member except ID first calls IfReqUpdateFromServer.
 * When NeedUpdateFromServer is set and a UnitSystemReceiver delegate is assigned, that call
 * fetches the server's unit system by ID and copies it into client SpcKindOfQuantity and SpcUnit
 * objects. Kinds of quantity are copied before units because each unit looks up its kind by ID. A
 * conversion goes through the base unit: the source unit takes the value to base, then the target
 * unit takes it from base.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Bentley.Structural.PropertyCatalog.Client
{
    public class SpcUnitSystem
    {
        #region private data members

        string _unitSystemID = string.Empty;
        /// <summary>
        /// Set by callers through NeedUpdateFromServer and cleared only after a complete load;
        /// while it is false, the dictionaries are served as they stand.
        /// </summary>
        bool _bNeedUpdateFromServer;
        /// <summary>
        /// Keyed by kind-of-quantity ID; this dictionary and _units are the only cache and are
        /// filled only by IfReqUpdateFromServer.
        /// </summary>
        Dictionary<string, SpcKindOfQuantity> _kindOfQuantities = new Dictionary<string, SpcKindOfQuantity>();
        Dictionary<string, SpcUnit> _units = new Dictionary<string, SpcUnit>();

        internal GetUnitSystemFromServer UnitSystemReceiver;
        /// <summary>
        /// Takes the unit system ID and returns the server's form of the whole system; while no
        /// delegate is assigned, no load happens and the flag stays set.
        /// </summary>
        internal delegate ServiceContract.SCSUnitSystem GetUnitSystemFromServer(string strUnitSystemID);

        #endregion

        #region internal constructors
        
        internal SpcUnitSystem(string strID)
        {
            _unitSystemID = strID;
        }

        #endregion

        #region internal properties

        internal bool NeedUpdateFromServer
        {
            get { return _bNeedUpdateFromServer; }
            set { _bNeedUpdateFromServer = value; }
        }

        #endregion

        #region Private functions

        private SpcKindOfQuantity CreateClientKOSFromServerKOS(ServiceContract.SCSKindOfQuantity koq)
        {
            SpcKindOfQuantity oQty = new SpcKindOfQuantity(koq.ID);

            oQty.Description = koq.Description;
            oQty.DisplayName = koq.DisplayName;
            oQty.BaseUnit = koq.BaseUnit;
            oQty.AliasID = koq.AliasID;
            oQty.IDGenString = koq.IDGenString;
            oQty.Tolerance = koq.Tolerance;

            // Only unit IDs are stored here; GetAvailableUnits resolves them against _units later,
            // so each listed ID needs a matching loaded unit.
            foreach (string strUnitID in koq.PossibleUnits)
            {
                oQty.AddToPossibleUnitList(strUnitID);
            }
            
            return oQty;
        }

        private SpcUnit CreateClientUnitFromServerUnit(ServiceContract.SCSUnit unit)
        {
            SpcUnit oUnit = new SpcUnit(unit.ID);
            oUnit.ConversionFactorToBase = unit.ConversionFactorToBase;
            oUnit.ConversionExpressionFromBase = unit.ConversionExpressionFromBase;
            oUnit.ConversionExpressionToBase = unit.ConversionExpressionToBase;
            oUnit.Description = unit.Description;
            oUnit.DisplayName = unit.DisplayName;
            // The indexer throws KeyNotFoundException when the unit's kind ID is not among the
            // loaded kinds, which is why kinds are loaded first.
            oUnit.KindOfQuantity = _kindOfQuantities[unit.KindOfQuantityID];
            // Numeric cast, so the server's unit type maps to SpcUnitType by its underlying value.
            oUnit.UnitType = (SpcUnitType) unit.UnitType;

            return oUnit;
        }

        private void IfReqUpdateFromServer()
        {
            if (_bNeedUpdateFromServer && UnitSystemReceiver != null)
            {
                ServiceContract.SCSUnitSystem oServerUnitSystem = UnitSystemReceiver(_unitSystemID);
                foreach (ServiceContract.SCSKindOfQuantity oneKindOfQuantity in oServerUnitSystem.KindOfQuantities.Values)
                {
                    SpcKindOfQuantity oQty = CreateClientKOSFromServerKOS(oneKindOfQuantity);
                    // Add throws ArgumentException for an ID already present, so loading again
                    // into filled dictionaries stops at the first repeated ID.
                    _kindOfQuantities.Add(oQty.ID, oQty);
                }

                foreach (ServiceContract.SCSUnit unit in oServerUnitSystem.Units.Values)
                {
                    SpcUnit oUnit = CreateClientUnitFromServerUnit(unit);
                    _units.Add(oUnit.ID, oUnit);
                }

                // Cleared last, so if any step above threw, the fetch runs again on the next call,
                // adding to the partly filled dictionaries.
                _bNeedUpdateFromServer = false;
            }
        }

        #endregion

        #region Public properties

        public string ID
        {
            get { return _unitSystemID; }
        }


        #endregion

        #region Public Functions

        public List<SpcUnit> GetAvailableUnits(string strKindOfQuantity)
        {
            IfReqUpdateFromServer();
            List<SpcUnit> availableUnits = new List<SpcUnit>();

            // Both lookups use the indexer, so an unknown kind ID or an unloaded unit ID throws
            // KeyNotFoundException; the list keeps the order of PossibleUnits.
            foreach (string strUnit in _kindOfQuantities[strKindOfQuantity].PossibleUnits)
            {
                availableUnits.Add(_units[strUnit]);
            }

            return availableUnits;
        }

        public Dictionary<string, SpcKindOfQuantity> KindOfQuantities
        {
            // Returns the live dictionary, so changes the caller makes alter this system's cache.
            get { IfReqUpdateFromServer(); return _kindOfQuantities; }
        }

        public Dictionary<string, SpcUnit> Units
        {
            get { IfReqUpdateFromServer(); return _units; }
        }

        public string[] GetAllAvailableKindOfQuantityIDs()
        {
            IfReqUpdateFromServer();
            // Copied in the dictionary's enumeration order; an empty system gives an empty array.
            string[] strIDs = new string[_kindOfQuantities.Keys.Count];
            int i = 0;
            foreach (string ID in _kindOfQuantities.Keys)
            {
                strIDs[i] = ID;
                i++;
            }
            return strIDs;
        }

        public List<SpcKindOfQuantity> GetAllAvailableKindOfQuantity()
        {
            IfReqUpdateFromServer();
            // The list is new, but its items are the cached SpcKindOfQuantity objects themselves.
            List<SpcKindOfQuantity> koqList = new List<SpcKindOfQuantity>();
            try
            {
                int i = 0;
                foreach (SpcKindOfQuantity koq in _kindOfQuantities.Values)
                {
                    koqList.Add(koq);
                    i++;
                }
            }
            catch
            {
            }
            return koqList;
        }

        public SpcKindOfQuantity GetKindOfQuantity(string ID)
        {
            IfReqUpdateFromServer();
            // Returns null for an unknown ID, unlike UnitConvert, which throws for unknown unit
            // IDs.
            if (_kindOfQuantities.ContainsKey(ID))
            {
                return _kindOfQuantities[ID];
            }
            return null;
        }

        public SpcUnit this[string unitID]
        {
            get 
            {
                IfReqUpdateFromServer();
                // Follows the same null-on-unknown rule as GetKindOfQuantity.
                if (_units.ContainsKey(unitID))
                {
                    return _units[unitID];
                }
                return null;
            }
        }

        //Convert val from unit "from" to unit "to" and return converted val
        public double UnitConvert(double val, string unitFrom, string unitTo)
        {
            IfReqUpdateFromServer();
            // Case-sensitive comparison; when the two IDs are equal, the value comes back
            // unchanged without either unit being looked up, so even an unknown ID passes here.
            if (String.Compare(unitFrom, unitTo, false, CultureInfo.InvariantCulture) == 0)
            {
                return val;
            }
            SpcUnit fromUnit = _units[unitFrom];
            SpcUnit toUnit = _units[unitTo];

            // The two units' KindOfQuantity values must compare equal, so a conversion between
            // units of different kinds of quantity throws before any arithmetic.
            if (fromUnit.KindOfQuantity != toUnit.KindOfQuantity)
            {
                throw new Exception("Kind of quantity doesn't match");
            }

            // The explicit cast throws InvalidOperationException when the factor is null for a
            // linear unit; a nonlinear unit does not read the factor.
            double fromConversionFactor = fromUnit.NonlinearFactor ? 0 : (double)fromUnit.ConversionFactorToBase;
            double toConversionFactor = toUnit.NonlinearFactor ? 0 : (double)toUnit.ConversionFactorToBase;
            double convVal = 0;
            if (fromUnit.NonlinearFactor)
            {
                convVal = fromUnit.ConvertValueTobase(val); 
            }
            else
            {
                // Example: converting 250 from a unit with factor 0.001 to one with factor 0.01
                // gives 250 × 0.001 = 0.25 in base, then 0.25 ÷ 0.01 = 25.
                convVal = (val * fromConversionFactor);
            }
            if (toUnit.NonlinearFactor)
            {
                convVal = toUnit.ConvertValueFrombase(convVal);
            }
            else
            {
            	// Double division by a zero factor gives infinity or NaN rather than throwing.
            	convVal = (convVal / toConversionFactor);
            }
            return convVal;
        }

        //Convert val from unit "from" to unit "to" and return converted val
        public double? UnitConvert(double? val, string unitFrom, string unitTo)
        {
            double? convVal = null;
            IfReqUpdateFromServer();
            // A null value returns null before any unit lookup, so unknown or mismatched units are
            // not reported in that case.
            if (val.HasValue == false)
            {
                return null;
            }
            if (String.Compare(unitFrom, unitTo, false, CultureInfo.InvariantCulture) == 0)
            {
                return val;
            }
            SpcUnit fromUnit = _units[unitFrom];
            SpcUnit toUnit = _units[unitTo];

            if (fromUnit.KindOfQuantity != toUnit.KindOfQuantity)
            {
                throw new Exception("Units are not of same quantity");
            }

            double fromConversionFactor = fromUnit.NonlinearFactor ? 0 : (double)fromUnit.ConversionFactorToBase;
            double toConversionFactor = toUnit.NonlinearFactor ? 0 : (double)toUnit.ConversionFactorToBase;
            convVal = 0;
            if (fromUnit.NonlinearFactor)
            {
                convVal = fromUnit.ConvertValueTobase((double)val);
            }
            else
            {
                // Uses lifted nullable arithmetic; val has a value at this point, so the result
                // does too.
                convVal = (val * fromConversionFactor);
            }
            if (toUnit.NonlinearFactor)
            {
                convVal = toUnit.ConvertValueFrombase((double)convVal);
            }
            else
            {
                convVal = (convVal / toConversionFactor);
            }
            return convVal;
        }
        #endregion
    }
}
