using System;
using System.Collections.Generic;
using Bentley.Structural.PropertyCatalog.Calc;
using Bentley.Structural.PropertyCatalog.Client.Antenna;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Base antenna holding a property dictionary, insertion points and a geometry profile. Two
    /// dirty flags decide when the virtual hooks GenerateGeometryInternal and
    /// CalculateAntennaPropertiesInternal run. The base versions of these hooks do nothing and
    /// return false, so any real calculation depends on an override.
    /// </summary>
    public class CMSAntenna
    {
        #region Variables

        /// <summary>
        /// Set once by the constructor and returned by Name and ToString; an "sp" suffix decides
        /// whether the geometry unit is copied from the client at construction.
        /// </summary>
        protected string _name;
        protected SpcCatalogManager _catalogManager;
        protected SpcPropertyDictionary _properties;
        /// <summary>
        /// This class never assigns the profile, so Profile and OnUpdateGeometryProperty handlers
        /// receive null unless an override sets it.
        /// </summary>
        protected CMSAntennaModel _modelProfile = null;
        protected string _AntennaTypeID;
        /// <summary>
        /// Both dirty flags start true, so the first read of Properties recalculates even before
        /// any input has changed.
        /// </summary>
        protected bool _bGeometryIsDirty = true;
        protected bool _bAntennaPropertyIsDirty = true;
        /// <summary>
        /// ValidationError returns this list after running the geometry hook; this class only
        /// creates it empty and never fills it.
        /// </summary>
        protected List<string> _validationError = new List<string>();
        private string _geometryUnit = String.Empty;
        /// <summary>
        /// While true, Properties and the indexer return stored values without triggering geometry
        /// or property calculation, even when the dirty flags are set.
        /// </summary>
        private bool _InputMode;

        private bool _isPublished = false;
        private bool _isObsolete = false;

        /// <summary>
        /// When true, OnPropertyValueChanged ignores input changes and leaves both dirty flags
        /// untouched; StartInput clears it.
        /// </summary>
        protected bool LockOnChangeNotifications;

        /// <summary>
        /// The insertion points
        /// </summary>
        protected SpcInsertionPointDictionary _InsertionPoints = new SpcInsertionPointDictionary();

        #endregion

        #region Events

        // Delegate
        [Serializable()]
        public delegate void OnUpdateGeometryPropertyHandler(CMSAntennaModel scModel);

        // Event        
        public event OnUpdateGeometryPropertyHandler OnUpdateGeometryProperty;

        #endregion Events

        #region Event Dispatch methods

        protected void GeometryPropertyUpdated()
        {
            // The null check lets the event be raised safely when no handler is attached.
            if (OnUpdateGeometryProperty != null)
            {    
                OnUpdateGeometryProperty(_modelProfile);
            }
        }

        #endregion

        #region internal

        internal bool IsInInputMode()
        {
            return _InputMode;
        }

        #endregion

        #region public

        /// <summary>
        /// Enters input mode and clears any notification lock, so input changes made from now on
        /// still mark the antenna dirty; after EndInput the next Properties read recalculates if a
        /// change occurred.
        /// </summary>
        public void StartInput() 
        {
            _InputMode = true;
            if (LockOnChangeNotifications)
            {                                
                LockOnChangeNotifications = false;
            }                
        }

        public void EndInput()
        {
            _InputMode = false;            
        }

        public SpcCatalogManager CatalogManager { get { return _catalogManager; } }
        #region IsPublished

        public bool IsPublished 
        { 
            get { return _isPublished; } 
            internal set { _isPublished = value; } 
        }

        #endregion IsPublished

        #region IsObsolete

        public bool IsObsolete 
        { 
            get { return _isObsolete; } 
            internal set { _isObsolete = value; } 
        }

        #endregion Is Obsolete

        #region AntennaPropertyIsDirty
        public bool AntennaPropertyIsDirty
        {
            get
            {
                return _bAntennaPropertyIsDirty;
            }
            // Acts only on a real change. Going from false to true wipes derived values at once:
            // each property that is not DB-linked, not an input and lacks the "ShapeProperty"
            // attribute has its double data nulled or its string emptied; other property types
            // keep their values. Setting false only records the flag.
            internal set
            {
                if (_bAntennaPropertyIsDirty != value)
                {
                    _bAntennaPropertyIsDirty = value;
                    if (_bAntennaPropertyIsDirty)
                    {
                        foreach (SpcProperty p in _properties.Values)
                        {
                            if (!p.DBLinked && !p.IsInput && !p.CheckAttribute("ShapeProperty"))
                            {
                                if (p.PropertyType == SpcPropertyType.SCDouble)
                                {
                                    p.DNativeData = null;
                                }
                                else if (p.PropertyType == SpcPropertyType.SCString)
                                {
                                    p.SValue = string.Empty;
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region GeometryIsDirty

        ///<summary>
        /// Validation Errors. Geometry is built when validation errors are queried.
        ///</summary>
        ///<value>
        /// A List of error codes or descriptive error strings.
        ///</value>
        public List<string> ValidationError
        {
            get
            {
                // The hook runs on every read, whatever GeometryIsDirty holds, so skipping
                // unneeded work is left to the override.
                GenerateGeometryInternal();
                return _validationError;
            }
        }

        /// <summary>
        /// Geomtry is Dirty
        /// </summary>
        public bool GeometryIsDirty
        {
            get { return _bGeometryIsDirty; }
            // Unlike AntennaPropertyIsDirty, this setter only records the flag and clears nothing.
            internal set
            {
                if (_bGeometryIsDirty != value)
                {
                    _bGeometryIsDirty = value;
                }
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns the property dictionary. This method triggers antenna property calculation.
        /// </summary>
        public SpcPropertyDictionary Properties
        {
            get
            {
                // In input mode the dictionary is returned as is, so derived values may be stale
                // or cleared.
                if (!_InputMode)
                {
                    if (_bAntennaPropertyIsDirty)
                        CalculateAntennaPropertiesInternal();
                }
                return _properties;
            }
        }

        /// <summary>
        /// Returns the value of a property.
        /// </summary>
        /// <param name="propName">the name of the property</param>
        /// <returns>The value of the property</returns>
        public SpcProperty this[string propName]
        {
            get
            {
                SpcProperty p = null;
                // An unknown name leaves p null, so the indexer returns null and triggers nothing;
                // a known property triggers at most geometry generation, never property
                // calculation.
                _properties.TryGetValue(propName, out p);
                if ((p != null) && !_InputMode)
                    BeforeGetPropertyValue(p);
                return p;
            }
        }

        public CMSAntennaModel Profile
        {
            get
            {
                // The geometry hook runs on each read before the profile is returned.
                GenerateGeometryInternal();
                return _modelProfile;
            }
        }

        public string AntennaTypeID
        {
            get { return _AntennaTypeID; }
            set { _AntennaTypeID = value; }
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Returns a SpcInsertionPoint
        /// </summary>
        /// <param name="sID"></param>
        /// <returns></returns>
        public SpcPoint GetInsertionPoint(string sID)
        {
            SpcPoint p = null;
            // The hook runs before the lookup so an override can fill the point for this ID on
            // demand; an ID still missing afterwards yields null.
            BeforeGetInsertionPoints(sID);
            if (_InsertionPoints.TryGetValue(sID, out p))
            {
                return p;
            }
            return null;
        }

        /// <summary>
        /// Retrieves or sets the unit used to discretize the geometry. In fixed unit mode the value cannot be changed.
        /// </summary>
        public string GeometryUnit
        {
            get { return _geometryUnit; }
            set
            {
                // In fixed unit mode the new value is ignored, but the insertion points still get
                // their LengthUnit reassigned from the stored unit. For example, setting "mm" in
                // fixed mode keeps the old unit and reapplies it.
                if (!CatalogManager.ClientInfo.IsFixedUnitMode())
                {
                    _geometryUnit = value;
                }
                _InsertionPoints.LengthUnit = _geometryUnit;
            }
        }

        #endregion properties

        #region Methods

        internal virtual bool GenerateGeometryInternal()
        {
            return false;
        }

        public bool GenerateGeometry()
        {
            // Forcing the flag true makes the override rebuild even when the geometry was clean.
            _bGeometryIsDirty = true;
            return GenerateGeometryInternal();
        }

        public bool CalculateAntennaProperties()
        {
            // Going through the property setter means derived values are wiped first whenever the
            // flag was false.
            AntennaPropertyIsDirty = true;
            return CalculateAntennaPropertiesInternal();
        }

        #region Internal methods that should be overridden

        internal virtual void BeforeGetInsertionPoints(string strID)
        {
            // Designed to be overridden
        }

        internal virtual bool CalculateAntennaPropertiesInternal()
        {
            // Designed to be overridden
            return false;
        }

        /// <summary>
        /// This method is used to update properties without calling CalculateAntennaProperties,
        /// it can be overridden by subclasse. 
        /// </summary>
        /// <returns>false</returns>
        internal virtual bool ProcessAntennaPropertiesOverwriteOnly()
        {
            return false;
        }
        #endregion internal methods to overridde

        #endregion methods

        #region constructor

        public CMSAntenna(SpcCatalogManager catalogManager, string name)
        {
            _catalogManager = catalogManager;
            _name = name;

            // EndsWith is called on the name, so it must not be null. The client length unit is
            // used only for names ending in "sp" and only in fixed unit mode; otherwise the unit
            // stays empty.
            if (_name.EndsWith("sp"))
            {
                if (_catalogManager.ClientInfo.IsFixedUnitMode())
                {
                    _geometryUnit = CatalogManager.ClientInfo.LengthUnit;
                }
            }

            // The dictionary must exist before AddProperty, Properties or the indexer are used,
            // and each of them is only called after construction.
            _properties = new SpcPropertyDictionary(_catalogManager);
        }

        public SpcProperty AddProperty(SpcLocalConventionDef localConvention, SpcProperty p, SpcUnitSystem unitSystem)
        {
            // A duplicate ID returns null, leaving the existing entry and its change handler as
            // they were.
            if (!_properties.ContainsKey(p.ID))
            {
                string inputUnit = string.Empty;
                string outputUnit = string.Empty;

                //Gets the inputUnit of first property
                if (unitSystem == null)
                {
                    // The input unit is read from the passed-in property before it is added,
                    // either its native unit or its unit for the given unit system.
                    inputUnit = p.NativeUnit;
                }
                else
                {
                    inputUnit = p.GetUnit(unitSystem.ID);
                }

                // Units and the change handler are applied to m, the entry returned by the
                // dictionary, not to p.
                SpcProperty m =  _properties.AddProperty(localConvention, p, unitSystem);

                //update the cloned property to use correct units
                if (CatalogManager.ClientInfo.IsFixedUnitMode())
                {
                    SpcKindOfQuantity k = null;
                    CatalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue(m.KindOfQuantity, out k);
                    //get the allowed unit for the property based on the kind of quantity and the client unit system
                    string tempUnit = k == null ? null : k.CreateUnitID(CatalogManager.ClientInfo.LengthUnit, CatalogManager.ClientInfo.ForceUnit, CatalogManager.ClientInfo.TimeUnit, CatalogManager.ClientInfo.TemperatureUnit, CatalogManager.ClientInfo.AngleUnit);
                    // Falls back to the native unit when the client unit system has no matching
                    // kind of quantity or CreateUnitID returns null or empty.
                    if (string.IsNullOrEmpty(tempUnit))
                    {
                        tempUnit = p.NativeUnit;
                    }

                    // Fixed mode forces input and output to the same unit; the other branch sets
                    // only the input unit and leaves the output unit as the dictionary produced
                    // it.
                    m.InputUnit = tempUnit;
                    m.OutputUnit = tempUnit;
                }
                else
                {
                    m.InputUnit = inputUnit;
                }
                // This subscription is what makes later input changes on m mark the antenna dirty.
                m.OnPropertyValueChanged += OnPropertyValueChanged;
                return m;
            }
            return null;
        }

        #endregion constructor

        #region Property update methods

        private void BeforeGetPropertyValue(SpcProperty p)
        {
            // Geometry is generated only for non-input properties, only outside input mode, and
            // only while the geometry is dirty.
            if (p != null && !p.IsInput && !IsInInputMode())
            {
                if (_bGeometryIsDirty)
                {
                    GenerateGeometryInternal();
                }
            }
        }

        private void OnPropertyValueChanged(SpcProperty p)
        {
            // Changes to non-input properties are ignored, so writing calculated outputs does not
            // mark the antenna dirty again.
            if (p.IsInput && !LockOnChangeNotifications)
            {
                GeometryIsDirty = true;
                // If the flag was false, this wipes derived values at once, before any
                // recalculation.
                AntennaPropertyIsDirty = true;
            }
        }
        #endregion

        #region ToString

        public override string ToString()
        {
            return _name;
        }

        #endregion ToString

        #endregion
    }
}
