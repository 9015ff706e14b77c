/*-----------------------------------------------------------------------*\
 * FILE NAME:	SpcParametricSection.cs
 * 
 * CREATED: JULY 31TH, 2012
 * 
 * PROJECT NAME: DSG Structural - Property catalog
 * 
 * PURPOSE/NOTES: Property catalog parametric section class
\*-----------------------------------------------------------------------*/

using System;

using System.ServiceModel;
using Bentley.Structural.PropertyCatalog;


namespace Bentley.Structural.PropertyCatalog.Client.Sections
{
    /// <summary>
    /// Class for property catalog parametric section class
    /// </summary>
    public class SpcParametricSection : SpcSection
    {
        /// <summary>
        /// The section type
        /// </summary>
        private SpcSectionType _type;

        /// <summary>
        /// The section template
        /// </summary>
        private SpcSectionTemplate _template;

        ///<summary>
        ///Set section as a persistent section, this is True by default for sections imported or created from database
        ///</summary>
        internal void SetPersistent()
        {
            // Persistence controls the area step in GenerateGeometryInternal. A persistent section
            // keeps a stored non-zero area in A. A non-persistent one always takes the area
            // computed from the detailing model.
            _bPersistent = true;
        }

        /// <summary>
        /// A flag for whether the section is persistent
        /// Used in deciding the fate of the profile that are generated
        /// </summary>
        private bool _bPersistent = true;

        #region Constructors

        /// <summary>
        /// Class internal constructor
        /// </summary>
        /// <param name="catalogManager">Reference to catalog manager</param>
        /// <param name="strName">Section name</param>
        /// <param name="sType">Section type</param>
        internal SpcParametricSection(SpcCatalogManager catalogManager, string strName, SpcSectionType sType) : 
            base(catalogManager, strName, sType.Template.Category)
        {
            // The base constructor has already read sType.Template.Category, so the type's
            // template sets the category. The template, geometry unit and shape are then taken
            // from that same template, and the type is kept in _type.
            _type = sType;

            if (_type != null)
            {
                // The type's template becomes the section template. It is the one later handed to
                // SCAssemblyLoader to find the calculator plug-in.
                _template = _type.Template;

                GeometryUnit = _template.GeometryUnit;
            }

            // The section shape is copied from the template, so sections built from the same
            // template share its shape.
            _shape = _template.Shape;

            // The type's ID is recorded as SectionTypeID. The template-only constructor stores the
            // fixed text "Prismatic" there instead.
            SectionTypeID = sType.ID;
        }

        /// <summary>
        /// Class internal constructor
        /// </summary>
        /// <param name="catalogManager">Reference to catalog manager</param>
        /// <param name="strName">Section name</param>
        /// <param name="sTemplate">Section template</param>
        internal SpcParametricSection(SpcCatalogManager catalogManager, string strName, SpcSectionTemplate sTemplate) :
            base(catalogManager, strName, sTemplate.Category)
        {
            // No section type exists on this path. _type stays null, and the category, geometry
            // unit, shape and plug-in lookup all come from the template alone.
            _type = null;
            _template = sTemplate;

            GeometryUnit = _template.GeometryUnit;

            _shape = _template.Shape;

            // A section built straight from a template has no type ID of its own, so it is tagged
            // "Prismatic".
            SectionTypeID = "Prismatic";
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Section persistent flag
        /// </summary>
        public bool Persistent
        {
            get
            {
                return _bPersistent;
            }
            set
            {
                // The CreateParametricSection methods set this to false. The first geometry
                // generation then replaces A with the model area, even when A already holds a
                // value.
                _bPersistent = value;
            }
        }

        /// <summary>
        /// Section template
        /// </summary>
        public SpcSectionTemplate Template
        {
            get
            {
                // Returns the template picked by whichever constructor ran: the type's template,
                // or the template passed in directly.
                return _template;
            }
        }
        #endregion

        #region Private /Public Methods

        /// <summary>
        /// Check if the section is a segment model OR closed segment model
        /// </summary>
        /// <returns></returns>
        private bool IsSegmentModel()
        {
            // Open and closed thin-walled categories both count as segment models, and every other
            // category gives false. The result picks the kind of SpcModel built during geometry
            // generation. It also decides whether shear centre and shear area steps run in
            // CalculateSectionPropertiesInternal.
            bool bIsSegmentModel = false;
            if ((this.Category == SpcSectionCategory.OpenThinWalledSection) || (this.Category == SpcSectionCategory.ClosedThinWalledSection))
            {
                bIsSegmentModel = true;
            }
            return bIsSegmentModel;
        }

        /// <summary>
        /// Updated the shear center related insertion points
        /// </summary>
        private void UpdateShearCenterRelatedInsertionPoints()
        {
            // XB and YB hold the shear centre in their own native units. Both are converted to the
            // insertion point dictionary's length unit so that they line up with the bounding box
            // points.
            double? sc_x = this.CatalogManager.ClientInfo.UnitSystem.UnitConvert(this._properties["XB"].DNativeData, this._properties["XB"].NativeUnit, this._InsertionPoints.LengthUnit);
            double? sc_y = this.CatalogManager.ClientInfo.UnitSystem.UnitConvert(this._properties["YB"].DNativeData, this._properties["YB"].NativeUnit, this._InsertionPoints.LengthUnit);
            // UnitConvert gives a nullable result. If either coordinate is missing, none of the
            // five shear-centre points is touched and they keep their previous values.
            if (sc_x != null && sc_y != null)
            {
                // SC is the shear centre itself, and SCB, SCL, SCR and SCT project it onto the
                // bottom, left, right and top edges of the detailing model's box. Example: a shear
                // centre at (1, 2) in a box spanning X -3..3 and Y -5..5 gives SCB (1, -5), SCL
                // (-3, 2), SCR (3, 2) and SCT (1, 5).
                this._InsertionPoints["SC"].Update((double)sc_x, (double)sc_y);
                this._InsertionPoints["SCB"].Update((double)sc_x, this._modelProfileDetailing.MinY);
                this._InsertionPoints["SCL"].Update(this._modelProfileDetailing.MinX, (double)sc_y);
                this._InsertionPoints["SCR"].Update(this._modelProfileDetailing.MaxX, (double)sc_y);
                this._InsertionPoints["SCT"].Update((double)sc_x, this._modelProfileDetailing.MaxY);

            }
        }

        /// <summary>
        /// Adds the default insertion point.
        /// </summary>
        private void AddDefaultInsertionPoint()
        {
            // CreateDefaultInsertionPoints is called before any of the Update calls below look up
            // points by key.
            CreateDefaultInsertionPoints();

            //Fill in predefined insertion points
            this._InsertionPoints["BL"].Update(_modelProfileDetailing.MinX, _modelProfileDetailing.MinY);
            // The nine box points are built from the detailing model's bounds, and each centre
            // coordinate is the midpoint of its range. Example: X from -4 to 6 and Y from 0 to 10
            // gives BC at (1, 0), MDC at (1, 5) and TR at (6, 10).
            this._InsertionPoints["BC"].Update((_modelProfileDetailing.MinX + _modelProfileDetailing.MaxX) / 2.0, _modelProfileDetailing.MinY);
            this._InsertionPoints["BR"].Update(_modelProfileDetailing.MaxX, _modelProfileDetailing.MinY);
            this._InsertionPoints["MDL"].Update(_modelProfileDetailing.MinX, (_modelProfileDetailing.MinY + _modelProfileDetailing.MaxY) / 2.0);
            this._InsertionPoints["MDC"].Update((_modelProfileDetailing.MinX + _modelProfileDetailing.MaxX) / 2.0, (_modelProfileDetailing.MinY + _modelProfileDetailing.MaxY) / 2.0);
            this._InsertionPoints["MDR"].Update(_modelProfileDetailing.MaxX, (_modelProfileDetailing.MinY + _modelProfileDetailing.MaxY) / 2.0);
            this._InsertionPoints["TL"].Update(_modelProfileDetailing.MinX, _modelProfileDetailing.MaxY);
            this._InsertionPoints["TC"].Update((_modelProfileDetailing.MinX + _modelProfileDetailing.MaxX) / 2.0, _modelProfileDetailing.MaxY);
            this._InsertionPoints["TR"].Update(_modelProfileDetailing.MaxX, _modelProfileDetailing.MaxY);
            // GC is placed at the origin (0, 0) of the model coordinates. GCB, GCL, GCR and GCT
            // project that origin onto the bottom, left, right and top box edges, mirroring the
            // shear-centre family.
            this._InsertionPoints["GC"].Update(0.0, 0.0);
            this._InsertionPoints["GCB"].Update(0.0, _modelProfileDetailing.MinY);
            this._InsertionPoints["GCL"].Update(_modelProfileDetailing.MinX, 0.0);
            this._InsertionPoints["GCR"].Update(_modelProfileDetailing.MaxX, 0.0);
            this._InsertionPoints["GCT"].Update(0.0, _modelProfileDetailing.MaxY);

            // This repeats the step in UpdateShearCenterRelatedInsertionPoints. The five SC points
            // are filled only when both XB and YB convert to a value, so a section without a shear
            // centre keeps them empty.
            double? sc_x = this.CatalogManager.ClientInfo.UnitSystem.UnitConvert(this._properties["XB"].DNativeData, this._properties["XB"].NativeUnit, this._InsertionPoints.LengthUnit);
            double? sc_y = this.CatalogManager.ClientInfo.UnitSystem.UnitConvert(this._properties["YB"].DNativeData, this._properties["YB"].NativeUnit, this._InsertionPoints.LengthUnit);
            if (sc_x != null && sc_y != null)
            {
                this._InsertionPoints["SC"].Update((double)sc_x, (double)sc_y);
                this._InsertionPoints["SCB"].Update((double)sc_x, this._modelProfileDetailing.MinY);
                this._InsertionPoints["SCL"].Update(this._modelProfileDetailing.MinX, (double)sc_y);
                this._InsertionPoints["SCR"].Update(this._modelProfileDetailing.MaxX, (double)sc_y);
                this._InsertionPoints["SCT"].Update((double)sc_x, this._modelProfileDetailing.MaxY);

            }
        }
        #endregion

        #region Static Public Methods

        /// <summary>
        /// Create a parametric section (always parametric) - implementation of "New Section"
        /// </summary>
        public static SpcParametricSection CreateParametricSection(SpcCatalogManager catalogManager, string strID, SpcSectionType type)
        {
            // The type constructor is used, so the new section carries the type, its template and
            // the type's ID.
            SpcParametricSection section = new SpcParametricSection(catalogManager, strID, type);

            // StartInput and EndInput bracket every edit made here. ValidateInputInternal and the
            // generation and calculation methods all do nothing while IsInInputMode is true, so
            // nothing is computed until the properties are in place.
            section.StartInput();          
            // The section is made non-persistent. Its first geometry generation will then
            // overwrite A with the area computed from the model.
            section.Persistent = false;

            // Each property of the type's template is copied onto the section through AddProperty,
            // and the loop edits the copies, not the template's own properties.
            foreach (SpcProperty prop in type.Template.Properties.Values)
            {
                SpcProperty nProp = section.AddProperty(null, prop, null);
                nProp.DBLinked = false; //always make properties bound to XML data for new section templates
                if (nProp.PropertyType == SpcPropertyType.SCDouble)
                {
                    nProp.DNativeData = null;   //erase the default data before the user starts edit
                }  
            } // end do
            // The identifier passed in is written into Designation after the copy loop, so it
            // replaces any value the template supplied. The Designation property is then given an
            // input attribute with empty text.
            section["Designation"].SNativeData = strID;
            section["Designation"].SetAttribute(SpcProperty.InputAttribute, "");
            // Closing input here leaves a section whose double values are empty. Geometry and
            // properties stay unset until the user enters values and a later generation runs.
            section.EndInput();

            return section;
        }

        /// <summary>
        /// Create a parametric section (always parametric) - implementation of "New Section"
        /// </summary>
        public static SpcParametricSection CreateParametricSection(SpcCatalogManager catalogManager, string strID, SpcSectionTemplate template)
        {
            // The steps match the type overload, except that this constructor leaves the type null
            // and sets SectionTypeID to "Prismatic".
            SpcParametricSection section = new SpcParametricSection(catalogManager, strID, template);

            section.StartInput();
            section.Persistent = false; //we don't need this in memory at the end of session as this is a new temp section
            foreach (SpcProperty prop in template.Properties.Values)
            {
                // Copies start out unlinked, and double values are emptied. Every geometric input
                // must therefore be supplied before the plug-in can validate.
                SpcProperty nProp = section.AddProperty(null, prop, null);
                nProp.DBLinked = false; //always make properties bound to XML data for new section templates
                if (nProp.PropertyType == SpcPropertyType.SCDouble)
                {
                    nProp.DNativeData = null;   //erase the default data before the user starts edit
                }
            } // end do
            // The designation is set after the copy loop, so the template's own designation value
            // does not survive.
            section["Designation"].SNativeData = strID;
            section["Designation"].SetAttribute(SpcProperty.InputAttribute, "");
            section.EndInput();

            return section;
        }

        #endregion

        #region Internal Methods
        /// <summary>
        /// Internal method for validating the section
        /// </summary>
        internal override void ValidateInputInternal()
        {
            // Validation runs only when the geometry is dirty and no input block is open. It never
            // clears _bGeometryIsDirty, so a later GenerateGeometryInternal still rebuilds the
            // geometry even after a successful check.
            if (_bGeometryIsDirty && !IsInInputMode())
            {
                // Notifications are locked while calculated values are written back into
                // properties. The lock is then restored to its earlier state rather than simply
                // released, so a caller that already held the lock keeps it.
                bool bOrigOnChangeLock = LockOnChangeNotifications;
                LockOnChangeNotifications = true;

                //Need to get a specific implementation of ISectionCalculator for this section
                if (_calcPlugin == null)
                {
                    // The calculator plug-in is looked up from the template only when none is
                    // cached, and then kept in _calcPlugin for every later call. It is given the
                    // client's unit system and a reference back to this section. If no plug-in is
                    // found, the rest of the method does nothing.
                    _calcPlugin = SCAssemblyLoader.GetExtensibilityObject(_template);

                    if (_calcPlugin != null)
                    {
                        _calcPlugin.UnitSystem = CatalogManager.ClientInfo.UnitSystem;
                        _calcPlugin.Section = this;
                    }
                }

                if (_bGeometryIsDirty && _calcPlugin != null)
                {
                    // An existing detailing model is cleared and reused. Otherwise a new one is
                    // built as a segment model for thin-walled categories, and closed thin-walled
                    // templates also flag it as closed.
                    if (_modelProfileDetailing != null)
                    {
                        _modelProfileDetailing.Clear();
                    }
                    else
                    {
                        _modelProfileDetailing = new SpcModel(this.IsSegmentModel(), GeometryUnit, this);
                        if (this._template.Category == SpcSectionCategory.ClosedThinWalledSection)
                        {
                            _modelProfileDetailing.ClosedSegmentModel = true;
                        }
                    }


                    // Only double and string properties are handed to the plug-in. These are the
                    // values its Validate call checks.
                    foreach (SpcProperty prop in _properties.Values)
                    {
                        if ((prop.PropertyType == SpcPropertyType.SCDouble) || (prop.PropertyType == SpcPropertyType.SCString))
                        {
                            _calcPlugin.SetProperty(prop);
                        }
                    }

                    // Earlier errors are cleared before Validate fills the list again, so the list
                    // only ever describes the latest run.
                    _validationError.Clear();
                    if (!_calcPlugin.Validate(ref this._validationError))
                    {
                        //convert the error strings to the common format which uses prop display name
                        for (int i = 0; i < _validationError.Count; i++)
                        {
                            // Each message is split on spaces, and any token containing % is read
                            // as a property ID. The % signs are trimmed from its ends and the
                            // token is replaced by that property's display name. Example: "%H%
                            // must be positive", with H shown as Height, becomes "ERROR -  Height
                            // must be positive". There is a double space after the dash because
                            // the prefix already ends in a space.
                            string[] tokens = _validationError[i].Split(' ');
                            string ret = "ERROR - ";
                            for (int j = 0; j < tokens.Length; j++)
                            {
                                if (tokens[j].Contains("%"))
                                {
                                    ret = ret + " " + _properties[tokens[j].Trim('%')].DisplayName;
                                }
                                else
                                {
                                    ret = ret + " " + tokens[j];
                                }
                            }
                            _validationError[i] = ret;
                        }
                    }
                    else
                    {
                        // On success, only geometric properties are refreshed from the plug-in. No
                        // geometry is created here, and the detailing model stays cleared until
                        // GenerateGeometryInternal runs.
                        foreach (SpcProperty prop in _properties.Values)
                        {
                            if (prop.Category == SpcPropertyCategory.Geometric)
                            {
                                if (prop.PropertyType == SpcPropertyType.SCDouble)
                                {
                                    prop.DNativeData = _calcPlugin.GetProperty(prop.ID);
                                }
                                else if (prop.PropertyType == SpcPropertyType.SCString)
                                {
                                    prop.SNativeData = _calcPlugin.GetStringProperty(prop.ID);
                                }
                            }
                        }
                    }
                }//_bGeometryIsDirty
                // The lock is restored on both the success and the failure path.
                LockOnChangeNotifications = bOrigOnChangeLock;
            }
        }

        /// <summary>
        /// Internal method for creating section geometry
        /// </summary>
        internal override bool GenerateGeometryInternal()
        {
            // Returns true when there is nothing to do, because the geometry is clean or input is
            // open, and also when the geometry was rebuilt. Returns false when the plug-in is
            // missing or validation fails. In that case _bGeometryIsDirty stays set, which is how
            // callers detect the failure.
            if (_bGeometryIsDirty && !IsInInputMode())
            {
                bool bOrigOnChangeLock = LockOnChangeNotifications;
                LockOnChangeNotifications = true;

                //Need to get a specific implementation of ISectionCalculator for this section
                if (_calcPlugin == null)
                {
                    // The plug-in is found and cached exactly as in ValidateInputInternal, so
                    // whichever method runs first creates it.
                    _calcPlugin = SCAssemblyLoader.GetExtensibilityObject(_template);

                    if (_calcPlugin != null)
                    {
                        _calcPlugin.UnitSystem = CatalogManager.ClientInfo.UnitSystem;
                        _calcPlugin.Section = this;
                    }
                }

                if (_bGeometryIsDirty && _calcPlugin != null)
                {
                    // Clearing and reusing the model keeps the same SpcModel instance across
                    // rebuilds. A new model is created only the first time.
                    if (_modelProfileDetailing != null)
                    {
                        _modelProfileDetailing.Clear();
                    }
                    else
                    {
                        _modelProfileDetailing = new SpcModel(this.IsSegmentModel(), GeometryUnit, this);

                        if (this._template.Category == SpcSectionCategory.ClosedThinWalledSection)
                        {
                            _modelProfileDetailing.ClosedSegmentModel = true;
                        }
                    }

                    // The plug-in receives the current inputs before validation. CreateGeometry
                    // then works from these values.
                    foreach (SpcProperty prop in _properties.Values)
                    {
                        if ((prop.PropertyType == SpcPropertyType.SCDouble) || (prop.PropertyType == SpcPropertyType.SCString))
                        {
                            _calcPlugin.SetProperty(prop);
                        }
                    }

                    _validationError.Clear();
                    // Geometry is created into the cleared detailing model only after validation
                    // passes. On failure the model stays empty.
                    if (_calcPlugin.Validate(ref this._validationError))
                    {
                        _calcPlugin.CreateGeometry(_modelProfileDetailing);

                        // Geometric properties are read back after CreateGeometry so that they
                        // reflect the new model.
                        foreach (SpcProperty prop in _properties.Values)
                        {
                            if (prop.Category == SpcPropertyCategory.Geometric)
                            {
                                if (prop.PropertyType == SpcPropertyType.SCDouble)
                                {
                                    prop.DNativeData = _calcPlugin.GetProperty(prop.ID);
                                }
                                else if (prop.PropertyType == SpcPropertyType.SCString)
                                {
                                    prop.SNativeData = _calcPlugin.GetStringProperty(prop.ID);
                                }
                            }
                        }

                        // InitGeometry runs after the plug-in has added the geometry. The design
                        // profile is initialised separately only when it differs from the
                        // detailing profile.
                        this._modelProfileDetailing.InitGeometry();

                        if (!_bDesignProfileIsSame)
                        {
                            this._modelProfileDesign.InitGeometry();
                        }

                        // The model area overwrites A for non-persistent sections, or when A is
                        // empty or zero. A persistent section with a stored non-zero area keeps
                        // it. The new value is pushed back into the plug-in so that later
                        // calculations use it.
                        if (!_bPersistent || (this._properties["A"].DNativeData == null) || (this._properties["A"].DNativeData == 0.0))
                        {
                            _properties["A"].DNativeData = this.CatalogManager.ClientInfo.UnitSystem.UnitConvert(_modelProfileDetailing.Area, _modelProfileDetailing.AreaUnit, _properties["A"].NativeUnit);

                            _calcPlugin.SetProperty(_properties["A"]);
                        }

                        // Centroid coordinates are written only to properties not linked to the
                        // database. Each is converted from the model's length unit to the
                        // property's native unit and fed back to the plug-in.
                        if (!_properties["X"].DBLinked)
                        {
                            _properties["X"].DNativeData = this.CatalogManager.ClientInfo.UnitSystem.UnitConvert(_modelProfileDetailing.Centroid.X, _modelProfileDetailing.LengthUnit, _properties["X"].NativeUnit);

                            //We need to update _calcPlugin to be able to do calculations correctly again

                            _calcPlugin.SetProperty(_properties["X"]);
                        }

                        if (!_properties["Y"].DBLinked)
                        {
                            _properties["Y"].DNativeData = this.CatalogManager.ClientInfo.UnitSystem.UnitConvert(_modelProfileDetailing.Centroid.Y, _modelProfileDetailing.LengthUnit, _properties["Y"].NativeUnit);

                            //We need to update _calcPlugin to be able to do calculations correctly again
                            _calcPlugin.SetProperty(_properties["Y"]);
                        }

                        // Rolled sections also get extreme distances, taken as absolute bounding
                        // box values. For example, MinX = -3.5 gives AXMINUS 3.5 in model units
                        // before conversion. Database-linked values are left alone.
                        if (this._sectionCategory == SpcSectionCategory.RolledSection)
                        {
                            if (!_properties["AXPLUS"].DBLinked)
                            {
                                _properties["AXPLUS"].DNativeData = this.CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(_modelProfileDetailing.MaxX), _modelProfileDetailing.LengthUnit, _properties["AXPLUS"].NativeUnit);

                                //We need to update _calcPlugin to be able to do calculations correctly again
                                _calcPlugin.SetProperty(_properties["AXPLUS"]);
                            }

                            if (!_properties["AXMINUS"].DBLinked)
                            {
                                _properties["AXMINUS"].DNativeData = this.CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(_modelProfileDetailing.MinX), _modelProfileDetailing.LengthUnit, _properties["AXMINUS"].NativeUnit);

                                //We need to update _calcPlugin to be able to do calculations correctly again
                                _calcPlugin.SetProperty(_properties["AXMINUS"]);
                            }

                            if (!_properties["AYPLUS"].DBLinked)
                            {
                                _properties["AYPLUS"].DNativeData = this.CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(_modelProfileDetailing.MaxY), _modelProfileDetailing.LengthUnit, _properties["AYPLUS"].NativeUnit);

                                //We need to update _calcPlugin to be able to do calculations correctly again
                                _calcPlugin.SetProperty(_properties["AYPLUS"]);
                            }

                            if (!_properties["AYMINUS"].DBLinked)
                            {
                                _properties["AYMINUS"].DNativeData = this.CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(_modelProfileDetailing.MinY), _modelProfileDetailing.LengthUnit, _properties["AYMINUS"].NativeUnit);

                                //We need to update _calcPlugin to be able to do calculations correctly again
                                _calcPlugin.SetProperty(_properties["AYMINUS"]);
                            }

                            if (!_properties["PEXT"].DBLinked)
                            {
                                // The external perimeter comes straight from the model, and PEXT
                                // is looked up without a key check.
                                _properties["PEXT"].DNativeData = this.CatalogManager.ClientInfo.UnitSystem.UnitConvert(_modelProfileDetailing.Perimeter, _modelProfileDetailing.LengthUnit, _properties["PEXT"].NativeUnit);

                                //We need to update _calcPlugin to be able to do calculations correctly again
                                _calcPlugin.SetProperty(_properties["PEXT"]);
                            }

                            // PINT is optional and is set only when the section has that key,
                            // whereas PEXT above is looked up unconditionally.
                            if (this._properties.ContainsKey("PINT") && !_properties["PINT"].DBLinked)
                            {
                                _properties["PINT"].DNativeData = this.CatalogManager.ClientInfo.UnitSystem.UnitConvert(_modelProfileDetailing.InternalPerimeter, _modelProfileDetailing.LengthUnit, _properties["PINT"].NativeUnit);

                                //We need to update _calcPlugin to be able to do calculations correctly again
                                _calcPlugin.SetProperty(_properties["PINT"]);
                            }
                        }

                        // Default points are filled from the bounding box before the plug-in's
                        // points are merged. A plug-in point with the same ID therefore overwrites
                        // the default.
                        AddDefaultInsertionPoint();

                        // The plug-in writes its points into a fresh dictionary, which is moved to
                        // a centroid origin next.
                        SpcInsertionPointDictionary insertionPoints = new SpcInsertionPointDictionary();

                        _calcPlugin.CreateInsertionPoints(_modelProfileDetailing, insertionPoints);


                        //convert to centroid origin
                        insertionPoints.ShiftOrigin(-this._modelProfileDetailing.Centroid.X, -this._modelProfileDetailing.Centroid.Y);


                        // The plug-in's points have been shifted by the negative centroid, so a
                        // point at (5, 2) with the centroid at (1, 1) becomes (4, 1). Empty points
                        // are skipped. Unknown IDs are added, and known ones are updated in place,
                        // so existing references keep the same objects.
                        foreach (string strId in insertionPoints.Keys)
                        {
                            if (!insertionPoints[strId].IsEmpty())
                            {
                                if (_InsertionPoints[strId] == null)
                                {
                                    _InsertionPoints.Add(strId, insertionPoints[strId]);
                                }
                                else
                                {
                                    _InsertionPoints[strId].Update(insertionPoints[strId].X, insertionPoints[strId].Y);
                                }
                            }
                        }

                        // CleanUp runs and the dirty flag is cleared only on success. This early
                        // return restores the lock itself because it skips the restore at the end
                        // of the method.
                        _calcPlugin.CleanUp();
                        _bGeometryIsDirty = false;

                        // GeometryPropertyUpdated is called while notifications are still locked,
                        // before the original lock state returns.
                        GeometryPropertyUpdated();

                        this.LockOnChangeNotifications = bOrigOnChangeLock;

                        return true;
                    }
                    else
                    {
                        //convert the error strings to the common format which uses prop display name
                        for (int i = 0; i < _validationError.Count; i++)
                        {
                            // Failure messages get the same %-token rewrite as in
                            // ValidateInputInternal, giving them the display-name format.
                            string[] tokens = _validationError[i].Split(' ');
                            string ret = "ERROR - ";
                            for (int j = 0; j < tokens.Length; j++)
                            {
                                if (tokens[j].Contains("%"))
                                {
                                    ret = ret + " " + _properties[tokens[j].Trim('%')].DisplayName;
                                }
                                else
                                {
                                    ret = ret + " " + tokens[j];
                                }
                            }
                            _validationError[i] = ret;
                        }
                    }
                }//_bGeometryIsDirty
                // On the failure path the lock is restored, false is returned, and
                // _bGeometryIsDirty remains set.
                this.LockOnChangeNotifications = bOrigOnChangeLock;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Act before an insertion point is read
        /// </summary>
        internal override void BeforeGetInsertionPoints(string strID)
        {
            // Geometry is generated on demand before any point is read. If generation fails the
            // flag stays dirty, and the shear-centre step below is skipped.
            GenerateGeometryInternal();

            if (!_bGeometryIsDirty)
            {
                // The shear-centre points are filled lazily. When any of the five is still empty,
                // CalculateShearAreas(true) runs first, and the points are then rebuilt from XB
                // and YB.
                if (this._InsertionPoints["SC"].IsEmpty() || this._InsertionPoints["SCB"].IsEmpty() || this._InsertionPoints["SCL"].IsEmpty() || this._InsertionPoints["SCR"].IsEmpty() || this._InsertionPoints["SCT"].IsEmpty())
                {
                    CalculateShearAreas(true);
                    UpdateShearCenterRelatedInsertionPoints();
                }
            }
        }

        /// <summary>
        /// Check if the geometry generation is enough to get the specified property 
        /// Don't run FEA analysis and shear area related calculation if the geometry has been generated
        /// </summary>
        internal override bool IsGeometryGenerationEnough(string ID)
        {
            // These IDs are the properties written during GenerateGeometryInternal: area,
            // centroid, extreme distances and perimeters. Reading them therefore needs no section
            // property calculation. The comparison is case-sensitive, so "a" gives false.
            bool bIsGeometryGenerationEnough = false;
            if ((ID.Equals("A", StringComparison.InvariantCulture) == true) ||
                ((ID.Equals("X", StringComparison.InvariantCulture) == true)) ||
                ((ID.Equals("Y", StringComparison.InvariantCulture) == true)) ||
                ((ID.Equals("AXPLUS", StringComparison.InvariantCulture) == true)) ||
                ((ID.Equals("AXMINUS", StringComparison.InvariantCulture) == true)) ||
                ((ID.Equals("AYPLUS", StringComparison.InvariantCulture) == true)) ||
                ((ID.Equals("AYMINUS", StringComparison.InvariantCulture) == true)) ||
                ((ID.Equals("PINT", StringComparison.InvariantCulture) == true)) ||
                ((ID.Equals("PEXT", StringComparison.InvariantCulture) == true)))
            {
                bIsGeometryGenerationEnough = true;
            }            
            return bIsGeometryGenerationEnough;
        }

        /// <summary>
        /// Internal method for calculating section properties
        /// </summary>
        internal override bool CalculateSectionPropertiesInternal()
        {
            // Property calculation needs the geometry, so generation is tried first and a failure
            // returns false. In every other case the method returns true, even when the plug-in is
            // missing or validation fails; _bSectionPropertyIsDirty then stays set.
            if (_bSectionPropertyIsDirty && !IsInInputMode())
            {
                // First, see if we need to re-generate the geometry
                GenerateGeometryInternal();

                // Return false if we can't generate geometry
                if (_bGeometryIsDirty)
                {
                    return false;
                }

                // The lock is saved and set here, and it is restored once at the end of the dirty
                // branch.
                bool bOrigOnChangeLock = LockOnChangeNotifications;
                LockOnChangeNotifications = true;

                    //Need to get a specific implementation of ISectionCalculator for this section
                    if (_calcPlugin == null)
                    {
                        // This uses the same cached plug-in as geometry generation, which usually
                        // created it already.
                        _calcPlugin = SCAssemblyLoader.GetExtensibilityObject(_template);

                        if (_calcPlugin != null)
                        {
                            _calcPlugin.UnitSystem = CatalogManager.ClientInfo.UnitSystem;
                            _calcPlugin.Section = this;
                        }
                    }

                    if (_calcPlugin != null && _bSectionPropertyIsDirty)
                    {
                        // All double and string inputs are sent again, so the plug-in sees values
                        // that geometry generation may have changed, such as A, X and Y.
                        foreach (SpcProperty prop in _properties.Values)
                        {
                            if ((prop.PropertyType == SpcPropertyType.SCDouble) || (prop.PropertyType == SpcPropertyType.SCString))
                            {
                                _calcPlugin.SetProperty(prop);
                            }
                        }

                        _validationError.Clear();
                        // Results are written back only after validation passes. Otherwise
                        // properties keep their old values and the dirty flag stays set for a
                        // retry.
                        if (_calcPlugin.Validate(ref this._validationError))
                        {
                            // Thin-walled sections take their properties from RunFEAAnalysis_Thin
                            // followed by FillRestOfTheThinWalledProperties. All other sections
                            // use the plug-in calculation followed by a chain of derived-property
                            // steps.
                            if ((this._sectionCategory == SpcSectionCategory.OpenThinWalledSection) || (this._sectionCategory == SpcSectionCategory.ClosedThinWalledSection))
                            {
                                this.RunFEAAnalysis_Thin();

                                // A plug-in value overwrites a property unless it is
                                // database-linked. Linked properties are filled only when their
                                // SValue is empty, so stored catalogue values are kept.
                                foreach (SpcProperty prop in _properties.Values)
                                {
                                    if (!prop.DBLinked)
                                    {
                                        if (prop.PropertyType == SpcPropertyType.SCDouble)
                                        {
                                            prop.DNativeData = _calcPlugin.GetProperty(prop.ID);
                                        }
                                        else if (prop.PropertyType == SpcPropertyType.SCString)
                                        {
                                            prop.SNativeData = _calcPlugin.GetStringProperty(prop.ID);
                                        }
                                    }
                                    else if (string.IsNullOrEmpty(prop.SValue))
                                    {
                                        if (prop.PropertyType == SpcPropertyType.SCDouble)
                                        {
                                            prop.DNativeData = _calcPlugin.GetProperty(prop.ID);
                                        }
                                        else if (prop.PropertyType == SpcPropertyType.SCString)
                                        {
                                            prop.SNativeData = _calcPlugin.GetStringProperty(prop.ID);
                                        }
                                    }
                                }

                                FillRestOfTheThinWalledProperties();
                            }
                            else
                            {
                                // The plug-in calculates from the detailing model built in
                                // GenerateGeometryInternal.
                                _calcPlugin.CalculateStructuralSectionProperties(_modelProfileDetailing);

                                // The read-back rule matches the thin-walled branch: unlinked
                                // properties are overwritten, and linked ones only when empty.
                                foreach (SpcProperty prop in _properties.Values)
                                {
                                    if (!prop.DBLinked)
                                    {
                                        if (prop.PropertyType == SpcPropertyType.SCDouble)
                                        {
                                            prop.DNativeData = _calcPlugin.GetProperty(prop.ID);
                                        }
                                        else if (prop.PropertyType == SpcPropertyType.SCString)
                                        {
                                            prop.SNativeData = _calcPlugin.GetStringProperty(prop.ID);
                                        }
                                    }
                                    else if (string.IsNullOrEmpty(prop.SValue))
                                    {
                                        if (prop.PropertyType == SpcPropertyType.SCDouble)
                                        {
                                            prop.DNativeData = _calcPlugin.GetProperty(prop.ID);
                                        }
                                        else if (prop.PropertyType == SpcPropertyType.SCString)
                                        {
                                            prop.SNativeData = _calcPlugin.GetStringProperty(prop.ID);
                                        }
                                    }
                                }

                                // The derived properties are computed in this fixed sequence after
                                // the plug-in values have been read back.
                                CalculateMomentOfInertiaAndProductMomentOfInertia();
                                CalculateAlphaAndPrincipalMomentOfInertia();
                                CalculateExtremeDistanceUVProperty();
                                CalculateElasticModulus();
                                CalculateMAXMINProperty();
                                CalculateEqualAreaAxisXY();
                                CalculatePlasticMomentsXY();
                                CalculateRadiousOfGyrations();
                                CalculatePlasticNutralAxisAndRelatedProperties();
                                // Shear centre and shear area steps run only for non-segment
                                // models. Rolled sections also run FEA before them.
                                if (!this.IsSegmentModel())
                                {
                                    if (this._sectionCategory == SpcSectionCategory.RolledSection)
                                    {
                                        this.RunFEAAnalysis();
                                    }
                                    CalculateShearCenterRelatedProperties();
                                    CalculateShearAreas(true);
                                }
                            }
                            //weight is a special case; we have gone around base plug-in here
                            //the weight is calculated from area, as a standard according to section manual
                            if (_properties["W"].DNativeData == null) //prevent override if constant weights are introduced
                            {
                                // Weight is derived only when W is empty and A has a value. A is
                                // converted to ft2, multiplied by 489.746 to give lbf/ft, then
                                // converted to W's native unit. Example: A = 0.1 ft2 gives 48.9746
                                // lbf/ft.
                                if (_properties["A"].DNativeData != null)
                                {
                                    double dArea = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["A"].DNativeData, _properties["A"].NativeUnit, "ft2").Value;
                                    _properties["W"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(dArea * 489.746, "lbf/ft", _properties["W"].NativeUnit); //const from std from section manual and it is valid for steel 
                                }
                            } // end if (_properties["W"].DNativeData == null)                                    
                            // CleanUp and clearing the dirty flag happen only after validation
                            // succeeds.
                            _calcPlugin.CleanUp();
                            _bSectionPropertyIsDirty = false;
                        }
                    }
                
                // The lock is restored whether or not validation passed, and true is returned in
                // both cases.
                LockOnChangeNotifications = bOrigOnChangeLock;
                return true;
            }
            return true;
        }

        /// <summary>
        /// Runs a partial recalculation driven by _bSectionPropertyIsPartiallyDirty. Geometry is
        /// regenerated first, and only double properties go to the plug-in. After
        /// CalculateStructuralSectionProperties, results are read back only for rolled sections and
        /// only into unlinked properties. The derived-property chain, the FEA runs and the
        /// thin-walled steps are not used here.
        /// </summary>
        internal override bool ProcessSectionPropertiesOverwriteOnly()
        {
            if (_bSectionPropertyIsPartiallyDirty && !IsInInputMode())
            {
                // First, see if we need to re-generate the geometry
                GenerateGeometryInternal();

                // Return false if we can't generate geometry
                if (_bGeometryIsDirty)
                {
                    // A geometry failure is the only case that returns false.
                    return false;
                }

                // The lock follows the same save-and-restore pattern as the full calculation.
                bool bOrigOnChangeLock = this.LockOnChangeNotifications;
                this.LockOnChangeNotifications = true;

                //Need to get a specific implementation of ISectionCalculator for this section
                if (_calcPlugin == null)
                {
                    // The plug-in is found and cached here too when no earlier call created it.
                    _calcPlugin = SCAssemblyLoader.GetExtensibilityObject(_template);

                    if (_calcPlugin != null)
                    {
                        _calcPlugin.UnitSystem = CatalogManager.ClientInfo.UnitSystem;
                        _calcPlugin.Section = this;
                    }
                }

                // The work runs when the partial property flag is dirty, and that flag is
                // cleared afterwards.
                if (_calcPlugin != null && _bSectionPropertyIsPartiallyDirty)
                {
                    // Unlike the full calculation, string properties are not passed to the plug-in
                    // here.
                    foreach (SpcProperty prop in _properties.Values)
                    {
                        if (prop.PropertyType == SpcPropertyType.SCDouble)
                        {
                            _calcPlugin.SetProperty(prop);
                        }
                    }

                    _validationError.Clear();
                    // A failed validation leaves the partial flag set, so the next call tries
                    // again.
                    if (_calcPlugin.Validate(ref this._validationError))
                    {
                        _calcPlugin.CalculateStructuralSectionProperties(_modelProfileDetailing);

                        if (this._sectionCategory == SpcSectionCategory.RolledSection)
                        {
                            // Database-linked properties are never overwritten on this path, even
                            // when empty.
                            foreach (SpcProperty prop in _properties.Values)
                            {
                                if (!prop.DBLinked)
                                {
                                    if (prop.PropertyType == SpcPropertyType.SCDouble)
                                    {
                                        prop.DNativeData = _calcPlugin.GetProperty(prop.ID);
                                    }
                                    else if (prop.PropertyType == SpcPropertyType.SCString)
                                    {
                                        prop.SNativeData = _calcPlugin.GetStringProperty(prop.ID);
                                    }
                                }
                            }
                        }

                        //weight is a special case; we have gone around base plugin here
                        //the weight is calculated from area, as a standard according to section manual
                        if (_properties["W"].DNativeData == null) //prevent override if constant weights are introduced
                        {
                            // The weight rule matches the full calculation: W is filled from A
                            // only when W is empty.
                            if (_properties["A"].DNativeData != null)
                            {
                                double dArea = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["A"].DNativeData, _properties["A"].NativeUnit, "ft2").Value;
                                _properties["W"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(dArea * 489.746, "lbf/ft", _properties["W"].NativeUnit); //const from std from section manual and it is valid for steel 
                            }
                        } // end if (_properties["W"].DNativeData == null)    

                        // Only a successful validation clears the partial flag.
                        _calcPlugin.CleanUp();
                        _bSectionPropertyIsPartiallyDirty = false;
                    }

                }
                this.LockOnChangeNotifications = bOrigOnChangeLock;
            }
            // Returns true even when validation fails or no plug-in exists. Callers cannot tell
            // those cases apart from success.
            return true;
        }
        #endregion

    }
}
