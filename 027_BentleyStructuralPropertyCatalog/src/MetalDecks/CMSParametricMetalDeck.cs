/*
 * Represents a metal deck whose dimensions and section properties are computed by a calculation
 * plugin resolved from a template, not read from stored data. The static factories build an
 * instance from a type or a bare template, copy the template's properties inside a
 * StartInput/EndInput bracket and mark it non-persistent. GenerateGeometryInternal pushes property
 * values into the plugin, validates them, lets it draw into the detailing model and copies
 * geometric results back. CalculateMetalDeckPropertiesInternal first forces that geometry step and
 * then asks the plugin for the remaining section properties. Both share the lazily created
 * _calcPlugin, the dirty flags and the validation error list, and neither does any work while
 * input mode is on.
 */
using System;

namespace Bentley.Structural.PropertyCatalog.Client.MetalDecks
    {
    public class CMSParametricMetalDeck : CMSMetalDeck
        {
        /// <summary>
        /// The catalog type this deck was built from. It stays null when the deck is built straight
        /// from a template, so Template is the member that is set on both paths.
        /// </summary>
        private CMSMetalDeckType _type = null;
        /// <summary>
        /// Supplies the geometry unit and the master shape, and is the key SCAssemblyLoader uses to
        /// find the calculation plugin.
        /// </summary>
        private CMSMetalDeckTemplate _template = null;

        /// <summary>
        /// Set Flag so that API Client Done be effected by clients deleting metal deck.
        /// </summary>
        internal void SetPersistent()
            {
            _bPersistent = true;
            }

        /// <summary>
        /// Starts true, but both factories switch it to false; only SetPersistent or the Persistent
        /// setter turn it back on.
        /// </summary>
        private bool _bPersistent = true;

        /// <summary>
        /// Constructors for the Metaldeck
        /// </summary>
        /// <param name="catalogManager"></param>
        /// <param name="strName"></param>
        /// <param name="mType"></param>
        internal CMSParametricMetalDeck(SpcCatalogManager catalogManager, string strName, CMSMetalDeckType mType)
            : base(catalogManager, strName)
            {
            _type = mType;
            // The template, and with it the geometry unit, comes from the type; the master shape
            // and type ID are then read from that template and type.
            if (_type != null)
                {
                _template = _type.Template;
                GeometryUnit = _template.GeometryUnit;
                }
            _shape = _template.MasterTemplate;
            _MetalDeckTypeID = mType.ID;
            }

        /// <summary>
        /// Constructors for the Metaldeck
        /// </summary>
        /// <param name="catalogManager"></param>
        /// <param name="strName"></param>
        /// <param name="mTemplate"></param>
        internal CMSParametricMetalDeck(SpcCatalogManager catalogManager, string strName, CMSMetalDeckTemplate mTemplate)
            : base(catalogManager, strName)
            {
            _type = null;
            _template = mTemplate;
            GeometryUnit = _template.GeometryUnit;
            _shape = _template.MasterTemplate;
            // No catalog type exists on this path, so the type ID is the literal "Prismatic".
            _MetalDeckTypeID = "Prismatic";
            }
        /// <summary>
        /// defines whether the Metaldeck is persistent
        /// </summary>
        public bool Persistent
            {
            get { return _bPersistent; }
            set { _bPersistent = value; }
            }

        /// <summary>
        /// Read-only; fixed by the constructor and used to resolve the calculation plugin.
        /// </summary>
        public CMSMetalDeckTemplate Template
            {
            get { return _template; }
            }

        /// <summary>
        /// Creates a parametric metal deck from the given type
        /// </summary>
        /// <param name="catalogManager"></param>
        /// <param name="mtype"></param>
        /// <param name="strID"></param>
        /// <returns></returns>
        public static CMSParametricMetalDeck CreateParametricMetalDeck(SpcCatalogManager catalogManager, string strID, CMSMetalDeckType mtype)
            {
            CMSParametricMetalDeck cmsmetaldeck = new CMSParametricMetalDeck(catalogManager, strID, mtype);
            // Input mode is opened before any property is added, so geometry and property
            // calculation return at once while the copy is under way; EndInput closes it again.
            cmsmetaldeck.StartInput();
            cmsmetaldeck.Persistent = false;
            // Each template property is copied as a local, unlinked property, and double values
            // are cleared so they start empty and get their numbers from the plugin calculations.
            foreach (var prop in mtype.Template.Properties.Values)
                {
                SpcProperty newProp = cmsmetaldeck.AddProperty(null, prop, null); ;
                newProp.DBLinked = false;
                if (newProp.PropertyType == SpcPropertyType.SCDouble)
                    newProp.DNativeData = null;
                }
            // The ID given to the factory becomes the designation, and its input attribute is set
            // to an empty string.
            cmsmetaldeck["Designation"].SNativeData = strID;
            cmsmetaldeck["Designation"].SetAttribute(SpcProperty.InputAttribute, "");
            // With a non-empty Gage, T is filled from the catalog manager's gage lookup; with an
            // empty Gage, T keeps the null set in the loop above.
            if (cmsmetaldeck["Gage"].SValue != "")
                cmsmetaldeck["T"].SNativeData = catalogManager.GetThicknessFromGage(cmsmetaldeck["Gage"].SValue);
            cmsmetaldeck.EndInput();
            return cmsmetaldeck;
            }

        /// <summary>
        /// Creates a parametric metal deck from the given template
        /// </summary>
        /// <param name="catalogManager"></param>
        /// <param name="strID"></param>
        /// <param name="mtemplate"></param>
        /// <returns></returns>
        public static CMSParametricMetalDeck CreateParametricMetalDeck(SpcCatalogManager catalogManager, string strID, CMSMetalDeckTemplate mtemplate)
            {
            // Same steps as the type-based factory, but the deck has no type and takes its
            // properties from the template directly.
            CMSParametricMetalDeck cmsmetaldeck = new CMSParametricMetalDeck(catalogManager, strID, mtemplate);
            cmsmetaldeck.StartInput();
            cmsmetaldeck.Persistent = false;
            foreach (var prop in mtemplate.Properties.Values)
                {
                SpcProperty newProp = cmsmetaldeck.AddProperty(null, prop, null); ;
                newProp.DBLinked = false;
                if (newProp.PropertyType == SpcPropertyType.SCDouble)
                    newProp.DNativeData = null;
                }
            cmsmetaldeck["Designation"].SNativeData = strID;
            cmsmetaldeck["Designation"].SetAttribute(SpcProperty.InputAttribute, "");
            if (cmsmetaldeck["Gage"].SValue != "")
                cmsmetaldeck["T"].SNativeData = catalogManager.GetThicknessFromGage(cmsmetaldeck["Gage"].SValue);
            cmsmetaldeck.EndInput();
            return cmsmetaldeck;
            }



        internal override bool GenerateGeometryInternal()
            {
            // The caller's lock state is saved first and written back on every return path,
            // including the catch block, so the lock set below does not outlast this call.
            var oldLockOnChangeNotifications = this.LockOnChangeNotifications;
            try
                {
                // Nothing to do when geometry is clean or input is still open; both cases count as
                // success.
                if (!_bGeometryIsDirty || this.IsInInputMode())
                    return true;

                this.LockOnChangeNotifications = true;

                // The plugin is resolved once per instance and kept. If none is found, the dirty
                // flag stays set and the method falls through to return false.
                if (_calcPlugin == null)
                    {
                    _calcPlugin = SCAssemblyLoader.GetExtensibilityObject(_template);
                    if (_calcPlugin != null)
                        {
                        _calcPlugin.UnitSystem = this.CatalogManager.ClientInfo.UnitSystem;
                        _calcPlugin.MetalDeck = this;
                        }
                    }

                _validationError.Clear();
                if (_bGeometryIsDirty && _calcPlugin != null)
                    {
                    // An existing detailing model is cleared and reused; the first run creates it
                    // in the deck's geometry unit.
                    if (_modelProfileDetailing != null)
                        _modelProfileDetailing.Clear();
                    else
                        _modelProfileDetailing = new CMSMetalDeckModel(GeometryUnit, this);
                    // Double and string properties are handed to the plugin before validation, so
                    // it checks the current inputs.
                    foreach (var property in _properties.Values)
                        {
                        if (property.PropertyType == SpcPropertyType.SCDouble || property.PropertyType == SpcPropertyType.SCString)
                            _calcPlugin.SetProperty(property);
                        }
                    // Validate fills _validationError, which was cleared above, so only this run's
                    // messages remain.
                    if (_calcPlugin.Validate(ref _validationError) == true)
                        {
                        // The detailing model is initialised before the plugin draws and again
                        // after the geometric values are read back. The design model gets the same
                        // treatment when it is kept separately.
                        _modelProfileDetailing.InitGeometry();
                        if (_bDesignProfileIsSame == false)
                            _modelProfileDesign.InitGeometry();
                        _calcPlugin.CreateGeometry(_modelProfileDetailing);

                        // Only geometric doubles are overwritten with plugin results here; other
                        // categories are left to CalculateMetalDeckPropertiesInternal.
                        foreach (var property in _properties.Values)
                            {
                            if (property.Category == SpcPropertyCategory.Geometric && property.PropertyType == SpcPropertyType.SCDouble)
                                {
                                property.DNativeData = _calcPlugin.GetProperty(property.ID);
                                }
                            }

                        _modelProfileDetailing.InitGeometry();
                        if (_bDesignProfileIsSame == false)
                            _modelProfileDesign.InitGeometry();
                        _calcPlugin.CleanUp();
                        // The flag is cleared before GeometryPropertyUpdated runs, so a later call
                        // returns early until something marks the geometry dirty again.
                        _bGeometryIsDirty = false;
                        GeometryPropertyUpdated();
                        this.LockOnChangeNotifications = oldLockOnChangeNotifications;
                        return true;
                        }
                    else
                        {
                        //// replace the property IDs with DisplayNames
                        for (int iIndex = 0; iIndex < _validationError.Count; iIndex++)
                            {
                            // Each message is split on spaces, and any token holding a % is
                            // treated as a property ID. For example, %H% trims to H and is
                            // replaced by that property's DisplayName. Every token is appended
                            // after a space, so "%H% must be positive" becomes "ERROR -  " (with
                            // two spaces) followed by H's display name and " must be positive".
                            string[] strSplit = _validationError[iIndex].Split(' ');
                            string strError = "ERROR - ";
                            for (int iSplitIndex = 0; iSplitIndex < strSplit.Length; iSplitIndex++)
                                {
                                if (strSplit[iSplitIndex].Contains("%"))
                                    strError = strError + " " + _properties[strSplit[iSplitIndex].Trim('%')].DisplayName;
                                else
                                    strError = strError + " " + strSplit[iSplitIndex];
                                }
                            _validationError[iIndex] = strError;
                            }
                        this.LockOnChangeNotifications = oldLockOnChangeNotifications;
                        return false;
                        }
                    }
                this.LockOnChangeNotifications = oldLockOnChangeNotifications;
                return false;
                }
            catch
                {
                // Any exception from the plugin or from the error rewriting ends in false, with
                // the caller's lock state restored.
                this.LockOnChangeNotifications = oldLockOnChangeNotifications;
                return false;
                }
            }

        /// <summary>
        /// Generates the geometry before the insertion points are read
        /// </summary>
        /// <param name="strID"></param>
        internal override void BeforeGetInsertionPoints(string strID)
            {
            // strID is not used; each request simply brings the geometry up to date first.
            GenerateGeometryInternal();
            }


        /// <summary>
        /// This routine decides whether the geometry generation is enough for the property to be calculated, or full geometry is needed. Used and defined in PSP and MD specializations
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        internal override bool IsGeometryGenerationEnough(string ID)
            {
            // For a metal deck, every property ID counts as covered by geometry generation.
            return true;
            }

        internal override bool CalculateMetalDeckPropertiesInternal()
            {
            // Returns true without work when properties are clean or input is open.
            if (!this._bMetalDeckPropertyIsDirty || this.IsInInputMode())
                return true;

            // Geometry must be current first, because the plugin calculates from the detailing
            // model. If geometry is still dirty afterwards, no property is calculated and false is
            // returned.
            GenerateGeometryInternal();
            if (_bGeometryIsDirty == true)
                return false;

            var oldLockOnChangeNotifications = this.LockOnChangeNotifications;
            this.LockOnChangeNotifications = true;

            // This lookup is needed even after the geometry call, because when geometry was
            // already clean that call returns before resolving a plugin.
            if (this._calcPlugin == null)
                {
                _calcPlugin = SCAssemblyLoader.GetExtensibilityObject(this._template);
                if (_calcPlugin != null)
                    {
                    this._calcPlugin.UnitSystem = this.CatalogManager.ClientInfo.UnitSystem;
                    this._calcPlugin.MetalDeck = this;
                    }
                }

            if (this._calcPlugin != null && this._bMetalDeckPropertyIsDirty)
                {
                foreach (var property in this._properties.Values)
                    {
                    // Unlike the geometry step, only double properties are passed in here.
                    if (property.PropertyType == SpcPropertyType.SCDouble)
                        this._calcPlugin.SetProperty(property);
                    }

                this._validationError.Clear();
                if (_calcPlugin.Validate(ref _validationError) == true)
                    {
                    _calcPlugin.CalculateProperties(_modelProfileDetailing);
                    foreach (var property in this._properties.Values)
                        {
                        // Database-linked values are kept; only unlinked doubles take the plugin's
                        // results.
                        if (property.DBLinked == false && property.PropertyType == SpcPropertyType.SCDouble)
                            property.DNativeData = this._calcPlugin.GetProperty(property.ID);
                        }
                    this._calcPlugin.CleanUp();
                    // If the plugin is missing or validation fails, this flag stays set while the
                    // method still returns true, so the next call tries again.
                    this._bMetalDeckPropertyIsDirty = false;
                    }
                }

            this.LockOnChangeNotifications = oldLockOnChangeNotifications;
            return true;
            }

        }


    }
