/*
 * Holds one sub-system's part of a local convention: the convention ID, the sub-system ID, a
 * definition file and a dictionary of properties. Properties are either added by the caller or,
 * through CreateFixedUintConvention, copied from another convention. In that copy each unit is
 * rebuilt from one chosen set of length, force, time, temperature and angle units, and the object
 * switches into fixed-unit mode.
 */
using System;
using Bentley.Structural.PropertyCatalog.Client.ServiceContract;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// SpcLocalConventionDef is used to specify LocalConventioin of one subsystem
    /// </summary>
    public class SpcLocalConventionDef
    {
        private string _strID;
        private string _strSubSystemID;
        private string _strDefinitionFile;
        private SpcPropertyDictionary _properties;

        private string _strLengthUnit;
        private string _strForceUnit;
        private string _strTimeUnit;
        private string _strTemperatureUnit;
        /// <summary>
        /// Only the angle unit has a default. Neither constructor resets it, so it stays "deg"
        /// until CreateFixedUintConvention replaces it.
        /// </summary>
        private string _strAngleUnit = "deg";
        private bool _singleUnitMode;
        SpcCatalogManager _catalogManager;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="catalogManager">the catalog manager</param>
        internal SpcLocalConventionDef(SpcCatalogManager catalogManager)
        {
            _catalogManager = catalogManager;
            // Without a given ID a new GUID string is used, and the sub-system ID starts empty.
            _strID = Guid.NewGuid().ToString();
            _properties = new SpcPropertyDictionary(_catalogManager);
            _singleUnitMode = false;
            _strLengthUnit = "";
            _strForceUnit = "";
            _strTimeUnit = "";
            _strTemperatureUnit = "";
            _strSubSystemID = "";
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="catalogManager">the catalog manager</param>
        /// <param name="strID">the LocalConvention ID</param>
        /// <param name="strSubSystemID">the subSystem ID</param>
        internal SpcLocalConventionDef(SpcCatalogManager catalogManager, string strID, string strSubSystemID)
        {
            _catalogManager = catalogManager;
            _strID = strID;
            _strSubSystemID = strSubSystemID;
            _properties = new SpcPropertyDictionary(_catalogManager);
            _singleUnitMode = false;
            _strLengthUnit = "";
            _strForceUnit = "";
            _strTimeUnit = "";
            _strTemperatureUnit = "";
        }
        public SpcCatalogManager CatalogManager
        {
            get { return _catalogManager; }
        }
        /// <summary>
        /// ID of the local convention
        /// </summary>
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
        /// <summary>
        /// Properties of the sub system LocalConvention
        /// </summary>
        public SpcPropertyDictionary     Properties
        {
            get
            {
                return _properties;
            }
            set
            {
                _properties = value;
            }
        }
        /// <summary>
        /// Definition file of source part convention object
        /// </summary>
        public string DefinitionFile
        {
            get
            {
                return _strDefinitionFile;
            }
            set
            {
                _strDefinitionFile = value;
            }
        }
        /// <summary>
        /// Get property by ID
        /// </summary>
        /// <param name="strPropID">ID of the property</param>
        /// <returns>the matching property</returns>
        public SpcProperty this[string strPropID]
        {
            get
            {
                return _properties[strPropID];
            }
        }

        /// <summary>
        /// True only once CreateFixedUintConvention has run; nothing here sets it back to false.
        /// </summary>
        internal bool IsFixedUnitMode
        {
            get { return _singleUnitMode; }
        }
        
        /// <summary>
        /// Switches to fixed-unit mode and appends one property for each property of convention.
        /// Properties already in this object are kept, and the definition file is set to an empty
        /// string.
        /// </summary>
        public void CreateFixedUintConvention(string lengthUnitID, string forceUnitID, string timeUnitID, string temperatureUnitID, string angleUnitID, SpcLocalConventionDef convention)
        {
            _singleUnitMode = true;
            _strLengthUnit = lengthUnitID;
            _strForceUnit = forceUnitID;
            _strTimeUnit = timeUnitID;
            _strTemperatureUnit = temperatureUnitID;
            _strAngleUnit = angleUnitID;
            _strDefinitionFile = string.Empty;
            foreach (SpcProperty propDef in convention.Properties.Values)
            {
                SpcKindOfQuantity KoQ = null;
                // Each source property's kind of quantity is expected to be registered in the
                // client unit system, because KoQ is used below without a null check.
                _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue(propDef.KindOfQuantity, out KoQ);
                // CreateUnitID composes a unit from the five chosen base units. When it yields
                // null or empty, the source property's native unit is used instead.
                string unit = KoQ.CreateUnitID(_strLengthUnit, _strForceUnit, _strTimeUnit, _strTemperatureUnit, _strAngleUnit);
                if (string.IsNullOrEmpty(unit))
                    unit = propDef.NativeUnit;
                SpcProperty newProperty = new SpcProperty(_catalogManager.ClientInfo.UnitSystem, propDef.ID,  propDef.PropertyType, propDef.KindOfQuantity, unit);
                newProperty.Description = propDef.Description;
                // The copy keeps the definition (ID, type, kind, description, display name,
                // priority, category) but has no database link and no value.
                newProperty.DBID = string.Empty;
                newProperty.DisplayName = propDef.DisplayName;
                newProperty.DNativeData = null;
                newProperty.DisplayPriority = propDef.DisplayPriority;
                newProperty.Category = propDef.Category;

                // The output unit is set to the same unit that was passed to the constructor as
                // the native unit.
                newProperty.OutputUnit = unit;
                _properties.Add(newProperty.ID, newProperty);
            }
        }
    }
}
