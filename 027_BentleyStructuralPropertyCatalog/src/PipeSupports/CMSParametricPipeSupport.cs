/*
 * Represents a pipe support whose geometry, insertion points and section properties come from a
 * calculation plugin tied to a template, not from stored data. The factories copy the template's
 * properties into a new instance inside a StartInput/EndInput bracket and mark it non-persistent.
 * GenerateGeometryInternal feeds inputs to the plugin, validates them, builds the detailing model
 * and fills geometric properties and the area A. CalculatePipeSupportPropertiesInternal reruns
 * that step when needed, then asks the plugin for the remaining properties and derives a weight.
 * BeforeGetInsertionPoints generates geometry and fills shear-centre insertion points from XB and
 * YB.
 */
using System;

namespace Bentley.Structural.PropertyCatalog.Client.PipeSupports
    {
    public class CMSParametricPipeSupport : CMSPipeSupport
        {
        /// <summary>
        /// Null when the support is built from a template alone; Template is set on both paths.
        /// </summary>
        private CMSPipeSupportType _type = null;
        private CMSPipeSupportTemplate _template = null;

        /// <summary>
        /// Set Flag so that API Client Done be effected by clients deleting Pipe Support.
        /// </summary>
        internal void SetPersistent()
            {
            _bPersistent = true;
            }

        /// <summary>
        /// Starts true, but both factories set it to false. While it is false, every geometry run
        /// recomputes the area A from the model.
        /// </summary>
        private bool _bPersistent = true;

        /// <summary>
        /// Constructors for the pipe Supports
        /// </summary>
        /// <param name="catalogManager"></param>
        /// <param name="strName"></param>
        /// <param name="sType"></param>
        internal CMSParametricPipeSupport(SpcCatalogManager catalogManager, string strName, CMSPipeSupportType sType)
            : base(catalogManager, strName, sType.Template.Category)
            {
            // sType must be non-null, since its template's category is read in the base
            // constructor call. The template, geometry unit, master and type ID all follow from
            // it.
            _type = sType;
            if (_type != null)
                {
                _template = _type.Template;
                GeometryUnit = _template.GeometryUnit;
                }
            _pipeSupportMaster = _template.PipeSupportMaster;
            PipeSupportTypeID = sType.ID;
            }

        /// <summary>
        /// Constructors for the pipe Supports
        /// </summary>
        /// <param name="catalogManager"></param>
        /// <param name="strName"></param>
        /// <param name="sTemplate"></param>
        internal CMSParametricPipeSupport(SpcCatalogManager catalogManager, string strName, CMSPipeSupportTemplate sTemplate)
            : base(catalogManager, strName, sTemplate.Category)
            {
            _type = null;
            _template = sTemplate;
            GeometryUnit = _template.GeometryUnit;
            _pipeSupportMaster = _template.PipeSupportMaster;
            // No catalog type exists on this path, so the type ID is the literal "Prismatic".
            PipeSupportTypeID = "Prismatic";
            }
        /// <summary>
        /// defines whether the PipeSupport is persistent
        /// </summary>
        public bool Persistent
            {
            get { return _bPersistent; }
            set { _bPersistent = value; }
            }
        public CMSPipeSupportTemplate Template
            {
            get { return _template; }
            }

        /// <summary>
        /// Checks if the parametric pipe support has segments
        /// </summary>
        /// <returns></returns>
        private bool IsSegmentModel()
            {
            bool bHasSegments = false;
            // Only the open and closed thin-walled categories give a segment-based model; every
            // other category returns false.
            if ((this.Category == CMSPipeSupportCategory.OpenThinWalledPipeSupport) || (this.Category == CMSPipeSupportCategory.ClosedThinWalledPipeSupport))
                bHasSegments = true;
            return bHasSegments;
            }

        /// <summary>
        /// Updates the insertion points that depend on the shear center
        /// </summary>
        private void UpdateShearCenterRelatedInsertionPoints()
            {
            // XB and YB are converted from their native units to the insertion points' length
            // unit. When either result has no value, no point is changed.
            double? dX = CatalogManager.ClientInfo.UnitSystem.
                         UnitConvert(_properties["XB"].DNativeData, _properties["XB"].NativeUnit, _InsertionPoints.LengthUnit);
            double? dY = CatalogManager.ClientInfo.UnitSystem.
                         UnitConvert(_properties["YB"].DNativeData, _properties["YB"].NativeUnit, _InsertionPoints.LengthUnit);
            if (dX.HasValue && dY.HasValue)
                {
                // SC sits at (XB, YB). SCB and SCT keep its X and take the profile's bottom and
                // top; SCL and SCR keep its Y and take the left and right extents. With YB 12,
                // MinX -50 and MaxX 50, that gives SCL (-50, 12) and SCR (50, 12).
                _InsertionPoints["SC"].Update(dX.Value, dY.Value);
                _InsertionPoints["SCB"].Update(dX.Value, _modelProfileDetailing.MinY);
                _InsertionPoints["SCL"].Update(_modelProfileDetailing.MinX, dY.Value);
                _InsertionPoints["SCR"].Update(_modelProfileDetailing.MaxX, dY.Value);
                _InsertionPoints["SCT"].Update(dX.Value, _modelProfileDetailing.MaxY);
                }
            }

        /// <summary>
        /// Creates the default insertion points from the profile extents
        /// </summary>
        private void AddDefaultInsertionPoint()
            {
            // Runs first; every default point below is then updated from the detailing model's
            // extents.
            this.CreateDefaultInsertionPoints();

            // Bottom, middle and top rows use MinY, the mean of MinY and MaxY, and MaxY. Left,
            // centre and right columns use MinX, the mean of MinX and MaxX, and MaxX. With MinX
            // -50, MaxX 50, MinY 0 and MaxY 200, MDC is (0, 100) and TR is (50, 200).
            _InsertionPoints["BL"].Update(_modelProfileDetailing.MinX, _modelProfileDetailing.MinY);
            _InsertionPoints["BC"].Update((_modelProfileDetailing.MinX + _modelProfileDetailing.MaxX) / 2, _modelProfileDetailing.MinY);
            _InsertionPoints["BR"].Update(_modelProfileDetailing.MaxX, _modelProfileDetailing.MinY);

            _InsertionPoints["MDL"].Update(_modelProfileDetailing.MinX, (_modelProfileDetailing.MinY + _modelProfileDetailing.MaxY) / 2);
            _InsertionPoints["MDC"].Update((_modelProfileDetailing.MinX + _modelProfileDetailing.MaxX) / 2, (_modelProfileDetailing.MinY + _modelProfileDetailing.MaxY) / 2);
            _InsertionPoints["MDR"].Update(_modelProfileDetailing.MaxX, (_modelProfileDetailing.MinY + _modelProfileDetailing.MaxY) / 2);

            _InsertionPoints["TL"].Update(_modelProfileDetailing.MinX, _modelProfileDetailing.MaxY);
            _InsertionPoints["TC"].Update((_modelProfileDetailing.MinX + _modelProfileDetailing.MaxX) / 2, _modelProfileDetailing.MaxY);
            _InsertionPoints["TR"].Update(_modelProfileDetailing.MaxX, _modelProfileDetailing.MaxY);

            // The GC points are tied to the coordinate origin rather than the extents: GC is (0,
            // 0), and each edge variant keeps one coordinate at zero.
            _InsertionPoints["GC"].Update(0, 0);
            _InsertionPoints["GCB"].Update(0, _modelProfileDetailing.MinY);
            _InsertionPoints["GCL"].Update(_modelProfileDetailing.MinX, 0);
            _InsertionPoints["GCR"].Update(_modelProfileDetailing.MaxX, 0);
            _InsertionPoints["GCT"].Update(0, _modelProfileDetailing.MaxY);

            // Shear-centre points are filled the same way as in
            // UpdateShearCenterRelatedInsertionPoints, and are skipped when XB or YB has no value.
            double? dX = CatalogManager.ClientInfo.UnitSystem.
                         UnitConvert(_properties["XB"].DNativeData, _properties["XB"].NativeUnit, _InsertionPoints.LengthUnit);
            double? dY = CatalogManager.ClientInfo.UnitSystem.
                         UnitConvert(_properties["YB"].DNativeData, _properties["YB"].NativeUnit, _InsertionPoints.LengthUnit);
            if (dX != null && dY != null)
                {
                _InsertionPoints["SC"].Update(dX.Value, dY.Value);
                _InsertionPoints["SCB"].Update(dX.Value, _modelProfileDetailing.MinY);
                _InsertionPoints["SCL"].Update(_modelProfileDetailing.MinX, dY.Value);
                _InsertionPoints["SCR"].Update(_modelProfileDetailing.MaxX, dY.Value);
                _InsertionPoints["SCT"].Update(dX.Value, _modelProfileDetailing.MaxY);
                }
            }

        /// <summary>
        /// Creates a parametric pipe support from the given type
        /// </summary>
        /// <param name="catalogManager"></param>
        /// <param name="strID"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static CMSParametricPipeSupport CreateParametricPipeSupport(SpcCatalogManager catalogManager, string strID, CMSPipeSupportType type)
            {
            // Input is opened before the copy, so geometry and property calculation return
            // immediately until EndInput.
            CMSParametricPipeSupport cmsPipeSupport = new CMSParametricPipeSupport(catalogManager, strID, type);
            cmsPipeSupport.StartInput();
            cmsPipeSupport.Persistent = false;
            // Template properties are copied as unlinked local properties, and double values are
            // cleared so they start empty.
            foreach (var prop in type.Template.Properties.Values)
                {
                SpcProperty newProp = cmsPipeSupport.AddProperty(null, prop, null); ;
                newProp.DBLinked = false;
                if (newProp.PropertyType == SpcPropertyType.SCDouble)
                    newProp.DNativeData = null;
                }
            // The given ID becomes the designation, and its input attribute is set to an empty
            // string; no gage lookup is done for pipe supports.
            cmsPipeSupport["Designation"].SNativeData = strID;
            cmsPipeSupport["Designation"].SetAttribute(SpcProperty.InputAttribute, "");
            cmsPipeSupport.EndInput();
            return cmsPipeSupport;
            }


        /// <summary>
        /// Creates a parametric pipe support from the given template.
        /// </summary>
        /// <param name="catalogManager"></param>
        /// <param name="strID"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        public static CMSParametricPipeSupport CreateParametricPipeSupport(SpcCatalogManager catalogManager, string strID, CMSPipeSupportTemplate template)
            {
            // Same steps as the type-based factory, with no type and the template's own
            // properties.
            CMSParametricPipeSupport cmsPipeSupport = new CMSParametricPipeSupport(catalogManager, strID, template);
            cmsPipeSupport.StartInput();
            cmsPipeSupport.Persistent = false;
            foreach (var prop in template.Properties.Values)
                {
                SpcProperty newProp = cmsPipeSupport.AddProperty(null, prop, null); ;
                newProp.DBLinked = false;
                if (newProp.PropertyType == SpcPropertyType.SCDouble)
                    newProp.DNativeData = null;
                }
            cmsPipeSupport["Designation"].SNativeData = strID;
            cmsPipeSupport["Designation"].SetAttribute(SpcProperty.InputAttribute, "");
            cmsPipeSupport.EndInput();
            return cmsPipeSupport;
            }

        internal override void ValidateInputInternal()
            {
            if (_bGeometryIsDirty)
                {
                bool bInInputMode = IsInInputMode();
                }
            }

        internal override bool GenerateGeometryInternal()
            {
            // Returns true at once when geometry is clean or input is open; this check comes
            // before the lock is touched.
            if (!_bGeometryIsDirty || this.IsInInputMode())
                return true;

            // The caller's lock is saved here and written back before each of the two return
            // statements below.
            var oldLockOnChangeNotifications = this.LockOnChangeNotifications;
            this.LockOnChangeNotifications = true;

            // The plugin is resolved once per instance. Without one, the dirty flag stays set and
            // the method returns false.
            if (_calcPlugin == null)
                {
                _calcPlugin = SCAssemblyLoader.GetExtensibilityObject(this._template);
                if (_calcPlugin != null)
                    {
                    this._calcPlugin.UnitSystem = this.CatalogManager.ClientInfo.UnitSystem;
                    this._calcPlugin.PipeSupport = this;
                    }
                }
            if (_bGeometryIsDirty && _calcPlugin != null)
                {
                if (_modelProfileDetailing != null)
                    _modelProfileDetailing.Clear();
                else
                    {
                    // The first run creates the model: it is segment-based for the thin-walled
                    // categories, and flagged closed when the template's category is closed
                    // thin-walled. Later runs clear and reuse it.
                    _modelProfileDetailing = new CMSPipeSupportModel(this.IsSegmentModel(), GeometryUnit, this);
                    if (_template.Category == CMSPipeSupportCategory.ClosedThinWalledPipeSupport)
                        {
                        _modelProfileDetailing.ClosedSegmentModel = true;
                        }
                    }
                // Double and string inputs are handed to the plugin before validation.
                foreach (var property in _properties.Values)
                    {
                    if (property.PropertyType == SpcPropertyType.SCDouble || property.PropertyType == SpcPropertyType.SCString)
                        _calcPlugin.SetProperty(property);
                    }

                _validationError.Clear();
                if (_calcPlugin.Validate(ref _validationError) == true)
                    {
                    // After drawing, geometric properties take the plugin's values: doubles
                    // through GetProperty and strings through GetStringProperty.
                    _calcPlugin.CreateGeometry(_modelProfileDetailing);
                    foreach (var property in _properties.Values)
                        {
                        if (property.Category == SpcPropertyCategory.Geometric)
                            {
                            if (property.PropertyType == SpcPropertyType.SCDouble)
                                property.DNativeData = _calcPlugin.GetProperty(property.ID);
                            else if (property.PropertyType == SpcPropertyType.SCString)
                                property.SNativeData = _calcPlugin.GetStringProperty(property.ID);
                            }
                        }
                    // The model is initialised once the geometry exists, and so is the design
                    // model when it is kept separately.
                    _modelProfileDetailing.InitGeometry();
                    if (_bDesignProfileIsSame == false)
                        _modelProfileDesign.InitGeometry();

                    //// calculate the Area
                    if (_bPersistent == false || _properties["A"].DNativeData == null || _properties["A"].DNativeData.Value == 0)
                        {
                        _properties["A"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_modelProfileDetailing.Area, _modelProfileDetailing.AreaUnit, _properties["A"].NativeUnit);
                        _calcPlugin.SetProperty(this._properties["A"]);
                        }
                    _calcPlugin.CleanUp();
                    // The dirty flag is cleared before GeometryPropertyUpdated runs, so a later
                    // call returns early until geometry is marked dirty again.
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
                        // Placeholders such as %H% are swapped for the DisplayName of property H.
                        // Each token is appended after a space, so every message starts "ERROR -
                        // " with two spaces. On this failure path the method then falls through to
                        // return false.
                        string[] strSplit = _validationError[iIndex].Split(' ');
                        string strError = "ERROR - ";
                        for (int iSplitIndex = 0; iSplitIndex < strSplit.Length; iSplitIndex++)
                            {
                            if (strSplit[iSplitIndex].Contains("%"))
                                strError = String.Format("{0} {1}", strError, _properties[strSplit[iSplitIndex].Trim('%')].DisplayName);
                            else
                                strError = String.Format("{0} {1}", strError, strSplit[iSplitIndex]);
                            }
                        _validationError[iIndex] = strError;
                        }
                    }
                }
            this.LockOnChangeNotifications = oldLockOnChangeNotifications;
            return false;
            }

        /// <summary>
        /// Generates the geometry and fills the shear center insertion points before they are read
        /// </summary>
        /// <param name="strID"></param>
        internal override void BeforeGetInsertionPoints(string strID)
            {
            // Geometry is generated first. The shear-centre points are filled only if the geometry
            // came out clean and at least one of the five points is still empty.
            GenerateGeometryInternal();
            if (!_bGeometryIsDirty)
                {
                if(_InsertionPoints["SC"].IsEmpty() || _InsertionPoints["SCB"].IsEmpty() || _InsertionPoints["SCL"].IsEmpty() || _InsertionPoints["SCR"].IsEmpty() || _InsertionPoints["SCT"].IsEmpty())
                    {
                    // Shear areas are calculated before the points are updated from XB and YB.
                    this.CalculateShearAreas(true);
                    this.UpdateShearCenterRelatedInsertionPoints();
                    }
                }
            }

        /// <summary>
        /// This routine decides whether the geometry generation is enough for the property to be calculated, or full geometry is needed. Used and defined in PSP and MD specializations
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        internal override bool IsGeometryGenerationEnough(string ID)
            {
            // Only these nine IDs return true. The invariant-culture comparison is case-sensitive,
            // so "a" or any other ID returns false.
            if (!ID.Equals("A", StringComparison.InvariantCulture) && !ID.Equals("X", StringComparison.InvariantCulture) && !ID.Equals("Y", StringComparison.InvariantCulture) && !ID.Equals("AXPLUS", StringComparison.InvariantCulture) && !ID.Equals("AXMINUS", StringComparison.InvariantCulture) && !ID.Equals("AYPLUS", StringComparison.InvariantCulture) && !ID.Equals("AYMINUS", StringComparison.InvariantCulture) && !ID.Equals("PINT", StringComparison.InvariantCulture) && !ID.Equals("PEXT", StringComparison.InvariantCulture))
                {
                return false;
                }
            return true;
            }

        internal override bool CalculatePipeSupportPropertiesInternal()
            {
            // Clean properties or open input return true without work.
            if (!this._bPipeSupportPropertyIsDirty || this.IsInInputMode())
                return true;

            // Geometry must be current first. If it is still dirty afterwards, false is returned
            // and nothing is calculated.
            GenerateGeometryInternal();
            if (_bGeometryIsDirty == true)
                return false;

            var oldLockOnChangeNotifications = this.LockOnChangeNotifications;
            this.LockOnChangeNotifications = true;

            // This lookup is needed because the geometry call returns before resolving a plugin
            // when geometry was already clean.
            if (this._calcPlugin == null)
                {
                _calcPlugin = SCAssemblyLoader.GetExtensibilityObject(this._template);
                if (_calcPlugin != null)
                    {
                    this._calcPlugin.UnitSystem = this.CatalogManager.ClientInfo.UnitSystem;
                    this._calcPlugin.PipeSupport = this;
                    }
                }

            if (this._calcPlugin != null && this._bPipeSupportPropertyIsDirty)
                {
                foreach (var property in this._properties.Values)
                    {
                    // Strings are passed to the plugin here as well as doubles.
                    if (property.PropertyType == SpcPropertyType.SCDouble || property.PropertyType == SpcPropertyType.SCString)
                        this._calcPlugin.SetProperty(property);
                    }

                this._validationError.Clear();
                if (_calcPlugin.Validate(ref _validationError) == true)
                    {
                    // The calculation works from the detailing model built by the geometry step.
                    _calcPlugin.CalculateStructuralPipeSupportProperties(_modelProfileDetailing);
                    foreach (var property in this._properties.Values)
                        {
                        // Unlinked properties always take the plugin's result. Linked ones take it
                        // only when their text value is null or empty, so stored values are kept.
                        if (property.DBLinked == false)
                            {
                            if (property.PropertyType == SpcPropertyType.SCDouble)
                                property.DNativeData = this._calcPlugin.GetProperty(property.ID);
                            else if (property.PropertyType == SpcPropertyType.SCString)
                                property.SNativeData = this._calcPlugin.GetStringProperty(property.ID);
                            }
                        else //// this can be the case where some other temlpate is using same calculation properties and they are filled, the dblinked and locked but since the templates are different they are not dblinked to the file
                            {
                            if (string.IsNullOrEmpty(property.SValue))
                                {
                                if (property.PropertyType == SpcPropertyType.SCDouble)
                                    property.DNativeData = this._calcPlugin.GetProperty(property.ID);
                                else if (property.PropertyType == SpcPropertyType.SCString)
                                    property.SNativeData = this._calcPlugin.GetStringProperty(property.ID);
                                }
                            }

                        }

                    // calculate the weight from the area when no weight is given
                    if (this._properties["W"].DNativeData == null)
                        {
                        if (this._properties["A"].DNativeData != null)
                            {
                            double dvalue = CatalogManager.ClientInfo.UnitSystem.UnitConvert(this._properties["A"].DNativeData, this._properties["A"].NativeUnit, "ft2").Value;
                            this._properties["W"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(dvalue * 489.746, "lbf/ft", this._properties["W"].NativeUnit);
                            }
                        }

                    this._calcPlugin.CleanUp();
                    // If the plugin is missing or validation fails, this flag stays set while true
                    // is still returned, so the next call tries again.
                    this._bPipeSupportPropertyIsDirty = false;
                    }
                }

            this.LockOnChangeNotifications = oldLockOnChangeNotifications;
            return true;
            }
        }
    }
