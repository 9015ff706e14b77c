/*
 * Represents a catalog metal deck whose geometry and derived properties are rebuilt lazily:
 * getters such as Profile, ValidationError, Properties and the indexer call the internal virtual
 * generation and calculation methods, which derived classes override. Three dirty flags, all true
 * at first, decide when rebuilding happens. AddProperty subscribes each added property so that
 * edits to input properties mark both geometry and properties dirty. StartInput and EndInput
 * bracket a phase in which reads skip recalculation. CMSMetalDeckDictionary keys decks by string
 * and keeps a modified flag that can call back when the flag is cleared.
 */
namespace Bentley.Structural.PropertyCatalog.Client
{
    #region using directives

    using System;
    using System.Collections.Generic;

    #endregion

    public abstract class CMSMetalDeck
    {
        #region Protected Members
        /// <summary>
        /// Set only in the constructor and returned by both Name and ToString.
        /// </summary>
        protected string _name;
        protected SpcCatalogManager _catalogManager;
        protected SpcPropertyDictionary _properties;
        protected bool _bDesignProfileIsSame = true;
        protected SpcInsertionPointDictionary _InsertionPoints = new SpcInsertionPointDictionary();
        protected CMSMetalDeckModel _modelProfileDetailing;
        protected CMSMetalDeckModel _modelProfileDesign;
        protected CMSMetalDeckMasterTemplate _shape;
        protected string _MetalDeckType;
        /// <summary>
        /// These flags start true, so the first read of geometry or properties triggers generation
        /// or calculation.
        /// </summary>
        protected bool _bGeometryIsDirty = true;
        protected bool _bMetalDeckPropertyIsDirty = true;
        protected bool _bMetalDeckPropertyIsPartiallyDirty = true;
        /// <summary>
        /// While true, OnPropertyValueChanged leaves the dirty flags alone; StartInput resets it to
        /// false.
        /// </summary>
        protected bool LockOnChangeNotifications = false;
        protected List<string> _validationError = new List<string>();
        #endregion

        #region Private Members
        /// <summary>
        /// While true, Properties and the indexer return values without recalculating, and
        /// BeforeGetPropertyValue returns at once.
        /// </summary>
        private bool _InputMode = false;
        private bool _isPublished = false;
        private bool _isObsolete = false;
        private SpcMaterial _material = null;
        /// <summary>
        /// Stays empty unless fixed unit mode supplies the client length unit in the constructor,
        /// or the GeometryUnit setter assigns it.
        /// </summary>
        private String _geometryUnit = String.Empty;
        protected double _elementSize = -1;
        protected double _Mu = 0.3;

        protected CMSMetalDeckExtension _calcPlugin;
        #endregion

        #region Event delegate for notify model change
        public delegate void OnUpdateGeometryPropertyHandler(
            CMSMetalDeckModel scModel);
        /// <summary>
        /// Raised by GeometryPropertyUpdated with the detailing model, never the design model.
        /// </summary>
        public event OnUpdateGeometryPropertyHandler OnUpdateGeometryProperty;
        #endregion // Event delegate for notify model change

        #region Private Function
        protected void GeometryPropertyUpdated()
        {
            if (OnUpdateGeometryProperty != null)
                OnUpdateGeometryProperty(_modelProfileDetailing);
        }
        internal bool IsInInputMode()
        {
            return _InputMode;
        }
        #endregion // Private Function


        #region Public Functions
        /// <summary>
        /// Each bound reads through Profile, so any access may first regenerate geometry if it is
        /// dirty.
        /// </summary>
        public double MaxX
        {
            get
            {
                return Profile.MaxX;
            }
        }
        public double MaxY
        {
            get
            {
                return Profile.MaxY;
            }
        }
        public double MinX
        {
            get
            {
                return Profile.MinX;
            }
        }
        public double MinY
        {
            get
            {
                return Profile.MinY;
            }
        }
        #endregion

        #region Public Member functions
        /// <summary>
        /// Clearing LockOnChangeNotifications here means input edits made during input mode still
        /// mark the deck dirty.
        /// </summary>
        public void StartInput()
        {
            _InputMode = true;
            if (LockOnChangeNotifications)
                LockOnChangeNotifications = false;
        }
        public void EndInput()
        {
            // No recalculation happens here; the next read of Properties or the indexer outside
            // input mode performs it.
            _InputMode = false;
        } 
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the material of shape
        /// </summary>
        public SpcMaterial Material
        {
            get
            {
                return _material;
            }
            set
            {
                _material = value;
            }
        }
        
        /// <summary>
        /// Gets the profile's catalog manager
        /// </summary>
        public SpcCatalogManager CatalogManager
        {
            get
            {
                return _catalogManager;
            }
        }

        /// <summary>
        /// Indicate whether this is published
        /// </summary>
        public bool IsPublished
        {
            get
            {
                return _isPublished;
            }
            internal set
            {
                _isPublished = value;
            }
        }

        /// <summary>
        /// Indicate whether this is obsolete
        /// </summary>
        public bool IsObsolete
        {
            get
            {
                return _isObsolete;
            }
            internal set
            {
                _isObsolete = value;
            }
        }

        public bool MetalDeckPropertyIsDirty
        {
            get
            {
                return _bMetalDeckPropertyIsDirty;
            }
            internal set
            {
                // Acts only on a real change. Setting true also marks the deck partially dirty and
                // blanks each computed value that is not database linked, not an input and has no
                // ShapeProperty attribute: doubles become null and strings become empty, while
                // other property types keep their values. Setting false clears the partially dirty
                // flag.
                if (_bMetalDeckPropertyIsDirty != value)
                {
                    _bMetalDeckPropertyIsDirty = value;
                    if (_bMetalDeckPropertyIsDirty)
                    {
                        _bMetalDeckPropertyIsPartiallyDirty = true;
                        // set the read-only's property to dirty
                        foreach (SpcProperty v in _properties.Values)
                        {
                            if (!v.DBLinked && !v.IsInput && !v.CheckAttribute("ShapeProperty"))
                            {
                                if (v.PropertyType == SpcPropertyType.SCDouble)
                                    v.DNativeData = null;
                                else if (v.PropertyType == SpcPropertyType.SCString)
                                    v.SValue = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        _bMetalDeckPropertyIsPartiallyDirty = false;
                    }
                }
            }
        }

        public List<String> ValidationError
        {
            get
            {
                // Make sure to have updated validation result.
                GenerateGeometryInternal();
                // The caller receives the live list instance held in the field, refreshed by the
                // generation call above.
                return _validationError;
            }
        }

        /// <summary>
        /// Gets or sets the profile type
        /// </summary>
        public string MetalDeckTypeID
        {
            get
            {
                return _MetalDeckType;
            }
            set
            {
                _MetalDeckType = value;
            }
        }

        /// <summary>
        /// Indicates whether need to regenerate detailing model
        /// </summary>
        public bool GeometryIsDirty
        {
            get
            {
                return _bGeometryIsDirty;
            }
            internal set
            {
                if (_bGeometryIsDirty != value)
                {
                    _bGeometryIsDirty = value;
                }
            }
        }

        /// <summary>
        /// The in the collection
        /// </summary>
        public SpcPropertyDictionary Properties
        {
            get
            {
                // Only property calculation is triggered here; geometry is regenerated only if the
                // derived calculation does it itself.
                if (!_InputMode && _bMetalDeckPropertyIsDirty)
                    CalculateMetalDeckPropertiesInternal();
                return _properties;
            }
        }

        // indexer for the properties
        public SpcProperty this[String propName]
        {
            get
            {
                // An unknown name yields null with no calculation; a known property is brought up
                // to date first unless in input mode.
                SpcProperty orgProp = null;
                _properties.TryGetValue(propName, out orgProp);
                if (orgProp != null && !_InputMode)
                    BeforeGetPropertyValue(orgProp);
                // The ProfileType codes are normalised to type names through CMSDeckPorfileType
                // when read, and the names are written back into the property.
                if (orgProp != null && orgProp.ID == "ProfileType" && CMSDeckPorfileType.CanbeUsedAS(orgProp.SValue))
                {
                    // The replacement is written into the stored property object, so later reads
                    // see the normalised names.
                    orgProp.SValue = CMSDeckPorfileType.GetProfileType(_properties["ProfileType"].SValue);
                }
                return orgProp;
            }
        }

        public CMSMetalDeckPart AddNewPart()
        {
            // Make sure to have updated precise model.
            this.GenerateGeometryInternal();

            return _modelProfileDetailing.NewPart();
        }

        /// <summary>
        /// Gets the collection of dimension lines defined for this section geometry
        /// </summary>
        public List<SpcDimensionLine> DimensionLines
        {
            get
            {
                // Unlike Profile, this reads the field without regenerating, so it reflects the
                // model as last generated.
                return _modelProfileDetailing.DimensionLines;
            }
        }

        public CMSMetalDeckMasterTemplate MasterTemplate
        {
            get
            {
                return _shape;
            }
            set
            {
                _shape = value;
            }
        }

        /// <summary>
        /// A protected alias for the same field behind MetalDeckTypeID.
        /// </summary>
        protected String _MetalDeckTypeID
        {
            get
            {
                return _MetalDeckType;
            }
            set
            {
                _MetalDeckType = value;
            }
        }
        #endregion

        #region Protected Members
        public CMSMetalDeckModel Profile
        {
            get
            {
                // if Geometry is dirty
                // call plugin to update mesh
                GenerateGeometryInternal();
                return _modelProfileDetailing;
            }
        }
        #endregion Protected Members

        // for reference purpose
        public String Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Get or set Geometry unit
        /// </summary>
        public String GeometryUnit
        {
            get
            {
                return _geometryUnit;
            }
            set
            {
                // In fixed unit mode the assigned value is ignored and the client length unit set
                // in the constructor stays; the insertion points' length unit is synchronised in
                // both cases.
                if (!CatalogManager.ClientInfo.IsFixedUnitMode())
                    _geometryUnit = value;
                _InsertionPoints.LengthUnit = _geometryUnit;
            }
        }

        internal virtual bool GenerateGeometryInternal()
        {
            // drived class holds it own implementation, because this approach is more efficient.
            return false;
        }
        public bool CanBeUsedAS(String ProfileType)
        {
            // ProfileType is a type name such as "Composite"; the property holds codes until read.
            string types = _properties["ProfileType"].SValue;
            return Array.IndexOf((CMSDeckPorfileType.CanbeUsedAS(types) ? CMSDeckPorfileType.GetProfileType(types) : types).Split(','), ProfileType) >= 0;
        }
        // recaluclate the shape geometry
        /// <summary>
        /// Calculate the shape's geometry
        /// and put all the analysis dimension, detailing dimension and graphic information
        /// </summary>
        /// <returns>true if the calculation successful</returns>
	    public bool GenerateGeometry()
        {
            // Forcing the flag makes the override regenerate even when the geometry was already
            // clean.
            GeometryIsDirty = true;
            return GenerateGeometryInternal();
        }
        public bool CalculateMetalDeckProperties()
        {
            // Assigns the field directly, bypassing the setter, so computed values are not blanked
            // and the partially dirty flag is unchanged before recalculating.
            _bMetalDeckPropertyIsDirty = true;
            return CalculateMetalDeckPropertiesInternal();
        }
        /// <summary>
        /// Before get insertion points
        /// </summary>
        /// <param name="strID">id of insertion point</param>
        internal virtual void BeforeGetInsertionPoints(String strID)
        {
        }
        internal virtual bool CalculateMetalDeckPropertiesInternal()
        {
            // The base version calculates nothing and reports failure.
            return false;
        }
        /// <summary>
        /// Process Overwrite only
        /// (for child)
        /// </summary>
        /// <returns></returns>
        internal virtual bool ProcessMetalDeckPropertiesOverwriteOnly()
        {
            // Derived decks return true when only overwritten values need processing; a true
            // result stops BeforeGetPropertyValue from running a full calculation.
            return false;
        }
        /// <summary>
        /// Check whether geometry generation is enough
        /// </summary>
        /// <param name="ID">id of property</param>
        /// <returns>whether geometry generation is enough</returns>
        internal virtual bool IsGeometryGenerationEnough(String ID)
        {
            // Derived decks return true for property IDs whose values come from geometry alone, so
            // no property calculation is needed for them.
            return false;
        }
        public CMSMetalDeck(SpcCatalogManager catalogManager, String name)
        {
            // The catalog manager is dereferenced straight away, so it must not be null.
            _catalogManager = catalogManager;
            _name = name;
            if (_catalogManager.ClientInfo.IsFixedUnitMode())
                _geometryUnit = CatalogManager.ClientInfo.LengthUnit;
            _properties = new SpcPropertyDictionary(_catalogManager);
        }
        public SpcProperty AddProperty(SpcLocalConventionDef localConvention, SpcProperty p, SpcUnitSystem unitSystem)
        {
            // A duplicate ID adds nothing and returns null; the caller's property is not
            // subscribed.
            if (!_properties.ContainsKey(p.ID))
            {
                string inputUnit = string.Empty;

                // The input unit comes from the given unit system, or from the native unit when
                // none is given. It is worked out before the property is added and is only applied
                // outside fixed unit mode.
                if (unitSystem == null)
                    inputUnit = p.NativeUnit;
                else
                    inputUnit = p.GetUnit(unitSystem.ID);

                SpcProperty pr = _properties.AddProperty(localConvention, p, unitSystem);

                if (CatalogManager.ClientInfo.IsFixedUnitMode())
                {
                    SpcKindOfQuantity kq = null;
                    CatalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue(pr.KindOfQuantity, out kq);

                    // In fixed unit mode the unit ID is built from the property's kind of quantity
                    // and the client's base units. It falls back to the native unit when that kind
                    // is not found or yields an empty ID, and it is used for both input and
                    // output.
                    string unitID = kq == null ? null : kq.CreateUnitID(
                                        CatalogManager.ClientInfo.LengthUnit,
                                        CatalogManager.ClientInfo.ForceUnit,
                                        CatalogManager.ClientInfo.TimeUnit,
                                        CatalogManager.ClientInfo.TemperatureUnit,
                                        CatalogManager.ClientInfo.AngleUnit);

                    if (string.IsNullOrEmpty(unitID))
                    {
                        unitID = p.NativeUnit;
                    }

                    pr.InputUnit = unitID;
                    pr.OutputUnit = unitID;
                }
                else
                {
                    pr.InputUnit = inputUnit;
                }

                // This subscription is what links value edits to the deck's dirty flags.
                pr.OnPropertyValueChanged += new PropertyValueChangedHandler(OnPropertyValueChanged);
                return pr;
            }
            return null;
        }
        private void BeforeGetPropertyValue(SpcProperty p)
        {

            // Input properties need no calculation, so they and input mode both return at once.
            if (p == null || p.IsInput || IsInInputMode())
                return;
            if (_bGeometryIsDirty)
                GenerateGeometryInternal();
            // Calculation runs only if generation cleared the geometry flag, the property is not
            // covered by geometry alone and properties are dirty. Because of short-circuiting, the
            // overwrite-only pass is invoked only after the first two checks pass, and its true
            // result skips the full calculation.
            if (!_bGeometryIsDirty
                && !IsGeometryGenerationEnough(p.ID) && !ProcessMetalDeckPropertiesOverwriteOnly()
                && _bMetalDeckPropertyIsDirty)
                CalculateMetalDeckPropertiesInternal();
        }
        private void OnPropertyValueChanged(SpcProperty p)
        {
            // Changes to computed properties are ignored, so writing calculated results does not
            // mark the deck dirty again.
            if (p.IsInput)
            {
                if (!LockOnChangeNotifications)
                {
                    GeometryIsDirty = true;
                    MetalDeckPropertyIsDirty = true;
                }
            }
        }
        public override string ToString()
        {
            return _name;
        }
        internal void CreateDefaultInsertionPoints()
        {
            // The unit is synchronised before clearing, so points added afterwards use the current
            // geometry unit.
            _InsertionPoints.LengthUnit = _geometryUnit;
            _InsertionPoints.Clear();
        }
    }

    /// <summary>
    /// Besides storing decks by key, it keeps a modified flag and optional callbacks supplied at
    /// construction.
    /// </summary>
    public class CMSMetalDeckDictionary : Dictionary<string, CMSMetalDeck>,
        ISCTrackable
    {
        public delegate void OnModified(
            int iOperation,
            String sID);
        public delegate void OnBeforeRemove();

        bool _bModified = false;
        bool _bLockEvent = false;

        private OnModified OnModifiedDelegate = null;
        private OnBeforeRemove OnBeforeRemoveDelegate = null;

        public CMSMetalDeckDictionary()
        {
        }

        public CMSMetalDeckDictionary(
            OnModified callback1,
            OnBeforeRemove callback2)
        {
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        #region ISCTrackable Members

        public bool IsModified()
        {
            return _bModified;
        }

        public void SetModified(bool Modified)
        {
            if (!_bLockEvent)
            {
                // The callback fires only when the flag goes from true to false, events are
                // unlocked and a callback exists. For example, SetModified(true) and then
                // SetModified(false) reports ObjectChanged with an empty ID once, while a repeated
                // false reports nothing.
                if (_bModified && (!Modified) && (OnModifiedDelegate != null))
                {
                    OnModifiedDelegate((int)SCTrackableOperation.ObjectChanged, "");
                }
            }
            // The flag is updated even while events are locked, so a lock suppresses only the
            // callback.
            _bModified = Modified;
        }

        public void LockAllNotification()
        {
            // While locked, SetModified changes the flag without calling back; a transition made
            // during the lock is not reported later.
            _bLockEvent = true;
        }

        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }
        #endregion
    }
}
