/*
 * Computes the properties of a section from its own detailing model, on demand. The constructors
 * pick the STRUCT_CROSS_SECTION convention and seed the property set. GenerateGeometryInternal
 * initialises the model, fills the geometry-derived properties and rebuilds the insertion points.
 * CalculateSectionPropertiesInternal resets computed values, forces that regeneration, then runs a
 * solid or thin-walled calculator chosen by category. BeforeGetInsertionPoints and
 * IsGeometryGenerationEnough let callers ask for only the work a given point or property needs,
 * and separate dirty flags for geometry, full properties and partial properties decide what each
 * call redoes.
 */
using System;
using System.Collections.Generic;
namespace Bentley.Structural.PropertyCatalog.Client.Sections
{
    public class SpcFreeformSection : SpcSection
    {
        private List<SpcConstructionPoint> _ConstructionBoundary = new List<SpcConstructionPoint>();
        private SpcLocalConventionDef _defaultConvetion;
        private bool _bUseCustomCalculator;

        /// <summary>
        /// The passed convention is used only when it is non-null and the client is not in
        /// fixed-unit mode; otherwise the catalog's active convention is used. If the lookup yields
        /// null, CreateProperties returns false and adds nothing.
        /// </summary>
        public SpcFreeformSection(SpcCatalogManager catalogManager, string strName, SpcLocalConvention convention, SpcSectionCategory category)
            : base(catalogManager, strName, category)
        {
            if (convention == null || catalogManager.ClientInfo.IsFixedUnitMode())
                _defaultConvetion = catalogManager.ActiveConvention["STRUCT_CROSS_SECTION"];
            else
                _defaultConvetion = convention["STRUCT_CROSS_SECTION"];

            CreateProperties();
        }

        public SpcFreeformSection(SpcCatalogManager catalogManager, string strName, SpcSectionCategory category)
            : base(catalogManager, strName, category)
        {

            _defaultConvetion = catalogManager.ActiveConvention["STRUCT_CROSS_SECTION"];
            CreateProperties();
        }

        /// <summary>
        /// When true, a solid section is calculated with the custom method instead of finite
        /// elements; thin-walled categories never read it.
        /// </summary>
        public bool UseCustomCalculator
        {
            set { _bUseCustomCalculator = value; }
            get { return _bUseCustomCalculator; }
        }

        /// <summary>
        /// Returns false when there is no convention. A missing or empty property set is built from
        /// the SOLID-FREE-FORM template when the category is solid and the catalog has that
        /// template, and otherwise from the convention, with every value starting empty. An
        /// existing set keeps its input properties and clears the rest, setting doubles to null and
        /// strings to empty.
        /// </summary>
        private bool CreateProperties()
        {
            if (_defaultConvetion == null)
                return false;

            if ((_properties == null) || (_properties.Count == 0))
            {
                if (_properties == null)
                    _properties = new SpcPropertyDictionary(_catalogManager);
                SpcProperty sp;
                SpcSectionTemplate secTemplate = null;
                switch (_sectionCategory)
                {
                    case SpcSectionCategory.SolidSection:
                        if (!_catalogManager.SectionTemplates.TryGetValue("SOLID-FREE-FORM", out secTemplate))
                            secTemplate = null;
                        break;
                    default:
                        secTemplate = null;
                        break;
                }
                if (secTemplate != null)
                {
                    foreach (SpcProperty p in secTemplate.Properties.Values)
                    {
                        sp = this.AddProperty(null, p, CatalogManager.ClientInfo.UnitSystem);
                        sp.DNativeData = null;
                        // Designation is marked as input and holds the section name, so the reset
                        // branch below leaves it untouched. The match is case-sensitive.
                        if (p.ID.Equals("Designation", StringComparison.InvariantCulture))
                        {
                            sp.IsInput = true;
                            sp.SValue = _name;
                        }
                    }
                }
                else
                {
                    foreach (SpcProperty p in _defaultConvetion.Properties.Values)
                    {
                        sp = this.AddProperty(null, p, CatalogManager.ClientInfo.UnitSystem);
                        sp.DNativeData = null;
                        if (p.ID.Equals("Designation", StringComparison.InvariantCulture))
                        {
                            sp.IsInput = true;
                            sp.SValue = _name;
                        }
                    }
                }
            }
            else
            {
                foreach (SpcProperty p in _properties.Values)
                {
                    if (!p.IsInput)
                    {
                        if (p.PropertyType == SpcPropertyType.SCDouble)
                            p.DNativeData = null;
                        else if (p.PropertyType == SpcPropertyType.SCString)
                            p.SValue = string.Empty;
                    }
                }

            }
            return true;
        }


        /// <summary>
        /// Converts XB and YB to the model's length unit and places the five shear-centre points;
        /// if either has no value, the points keep their previous positions.
        /// </summary>
        private void UpdateShearCenterRelatedInsertionPoints()
        {
            double? u = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["XB"].DNativeData, _properties["XB"].NativeUnit, _modelProfileDetailing.LengthUnit);
            double? v = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["YB"].DNativeData, _properties["YB"].NativeUnit, _modelProfileDetailing.LengthUnit);

            if (u.HasValue && v.HasValue)
            {
                _InsertionPoints["SC"].Update(u.Value, v.Value);
                _InsertionPoints["SCB"].Update(u.Value, _modelProfileDetailing.MinY);
                _InsertionPoints["SCL"].Update(_modelProfileDetailing.MinX, v.Value);
                _InsertionPoints["SCR"].Update(_modelProfileDetailing.MaxX, v.Value);
                _InsertionPoints["SCT"].Update(u.Value, _modelProfileDetailing.MaxY);
            }
        }

        private void AddDefaultInsertionPoint()
        {
            // Every current point, standard or user-defined, is copied aside before the clear so
            // that user points survive the rebuild.
            SpcInsertionPointDictionary userdefIns = new SpcInsertionPointDictionary();
            foreach (string key in _InsertionPoints.Keys)
            {
                userdefIns.Add(key, _InsertionPoints[key]);
            }
            this._InsertionPoints.Clear();
            this.CreateDefaultInsertionPoints();
            _InsertionPoints["BL"].Update(_modelProfileDetailing.MinX, _modelProfileDetailing.MinY);
            _InsertionPoints["BC"].Update((_modelProfileDetailing.MinX + _modelProfileDetailing.MaxX) / 2, _modelProfileDetailing.MinY);
            _InsertionPoints["BR"].Update(_modelProfileDetailing.MaxX, _modelProfileDetailing.MinY);
            _InsertionPoints["MDL"].Update(_modelProfileDetailing.MinX, (_modelProfileDetailing.MinY + _modelProfileDetailing.MaxY) / 2);
            _InsertionPoints["MDC"].Update((_modelProfileDetailing.MinX + _modelProfileDetailing.MaxX) / 2, (_modelProfileDetailing.MinY + _modelProfileDetailing.MaxY) / 2);
            _InsertionPoints["MDR"].Update(_modelProfileDetailing.MaxX, (_modelProfileDetailing.MinY + _modelProfileDetailing.MaxY) / 2);
            _InsertionPoints["TL"].Update(_modelProfileDetailing.MinX, _modelProfileDetailing.MaxY);
            _InsertionPoints["TC"].Update((_modelProfileDetailing.MinX + _modelProfileDetailing.MaxX) / 2, _modelProfileDetailing.MaxY);
            _InsertionPoints["TR"].Update(_modelProfileDetailing.MaxX, _modelProfileDetailing.MaxY);

            // The GC family uses 0 for the centroid coordinates, while the bounding-box points
            // above come from the model's extents.
            _InsertionPoints["GC"].Update(0, 0);
            _InsertionPoints["GCB"].Update(0, _modelProfileDetailing.MinY);
            _InsertionPoints["GCL"].Update(_modelProfileDetailing.MinX, 0);
            _InsertionPoints["GCR"].Update(_modelProfileDetailing.MaxX, 0);
            _InsertionPoints["GCT"].Update(0, _modelProfileDetailing.MaxY);

            // During a full calculation XB and YB have just been cleared, so this call skips the
            // shear-centre points and the calculation sets them again at its end.
            UpdateShearCenterRelatedInsertionPoints();

            // Saved points whose key is not a standard one are the user's and are added back; the
            // standard points keep the values recomputed above.
            foreach (string key in userdefIns.Keys)
            {
                if (_InsertionPoints[key] == null)
                {
                    _InsertionPoints.Add(key, userdefIns[key]);
                }
            }
        }

        internal override void BeforeGetInsertionPoints(string strID)
        {
            // A null or empty ID with stale properties triggers the full calculation, which also
            // regenerates geometry and every insertion point. With current properties, such an ID
            // matches no case below and nothing happens.
            if (string.IsNullOrEmpty(strID) && this._bSectionPropertyIsDirty)
            {
                CalculateSectionPropertiesInternal();
                return;
            }

            switch (strID)
            {
                // Bounding-box and centroid points need only geometry.
                case "BL":
                case "BC":
                case "BR":
                case "MDL":
                case "MDC":
                case "MDR":
                case "TL":
                case "TC":
                case "TR":
                case "GC":
                case "GCB":
                case "GCL":
                case "GCR":
                case "GCT":
                    GenerateGeometryInternal();
                    break;
                // Shear-centre points need XB and YB, so the partial property pass and the
                // shear-area calculation run before the points are moved.
                case "SC":
                case "SCR":
                case "SCL":
                case "SCT":
                case "SCB":
                    ProcessSectionPropertiesOverwriteOnly();
                    CalculateShearAreas(true);
                    UpdateShearCenterRelatedInsertionPoints();
                    break;
            }
        }

        /// <summary>
        /// Lists exactly the properties that GenerateGeometryInternal fills, so callers can skip
        /// the full calculation for them. The comparison is case-sensitive, and any other ID
        /// returns false.
        /// </summary>
        internal override bool IsGeometryGenerationEnough(string ID)
        {
            if (ID.Equals("A", StringComparison.InvariantCulture) ||
                ID.Equals("X", StringComparison.InvariantCulture) ||
                ID.Equals("Y", StringComparison.InvariantCulture) ||
                ID.Equals("AXPLUS", StringComparison.InvariantCulture) ||
                ID.Equals("AXMINUS", StringComparison.InvariantCulture) ||
                ID.Equals("AYPLUS", StringComparison.InvariantCulture) ||
                ID.Equals("AYMINUS", StringComparison.InvariantCulture) ||
                ID.Equals("PINT", StringComparison.InvariantCulture) ||
                ID.Equals("PEXT", StringComparison.InvariantCulture))
            {
                return true;
            }
            return false;
        }

        internal override bool CalculateSectionPropertiesInternal()
        {
            // Clean properties return at once, without checking geometry.
            if (!_bSectionPropertyIsDirty)
                return true;

            // Resets every non-input value, so any property the calculator does not return ends up
            // empty rather than stale.
            if (!CreateProperties())
                return false;

            // Forcing the geometry flag makes generation refill area, centroid, extents and
            // perimeters, which the reset above has just cleared. Without it, clean geometry would
            // return early and leave them null.
            this._bGeometryIsDirty = true;
            if (!GenerateGeometryInternal())
                return false;

            if (_sectionCategory == SpcSectionCategory.SolidSection)
            {
                // The solver receives the element size, Mu, and the area and centroid of the model
                // generated just above.
                SpcCalculator calcFE = new SpcCalculator(_modelProfileDetailing, CatalogManager.ClientInfo.UnitSystem);
                calcFE.ElementSize = _elementSize;
                calcFE.Mu = _Mu;
                calcFE.A = _modelProfileDetailing.Area;
                calcFE.X = _modelProfileDetailing.Centroid.X;
                calcFE.Y = _modelProfileDetailing.Centroid.Y;
                if (_bUseCustomCalculator == true)
                {
                    calcFE.Calculate(CalculationMethod.Custom);
                }
                else
                {
                    // Within this branch the category is SolidSection, so without the custom flag
                    // the finite-element method runs.
                    switch (_sectionCategory)
                    {
                        case SpcSectionCategory.SolidSection:
                            calcFE.Calculate(CalculationMethod.FiniteElement);
                            break;
                        case SpcSectionCategory.ClosedThinWalledSection:
                            calcFE.Calculate(CalculationMethod.ThinWalled);
                            break;
                        case SpcSectionCategory.OpenThinWalledSection:
                            calcFE.Calculate(CalculationMethod.ThinWalled);
                            break;
                    }
                }
                // The calculator's element size is stored back and used by the next calculation.
                _elementSize = calcFE.ElementSize;
                // Only properties the calculator returns with a value are updated, each converted
                // from the calculator's unit to the property's native unit.
                foreach (SpcProperty p in _properties.Values)
                {
                    if (calcFE[p.ID] != null)
                    {
                        double? c = calcFE[p.ID].Data;
                        if (c.HasValue)
                            p.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(calcFE[p.ID].Data, calcFE[p.ID].Unit, p.NativeUnit);
                    }

                }

            }
            else if (_sectionCategory == SpcSectionCategory.OpenThinWalledSection || _sectionCategory == SpcSectionCategory.ClosedThinWalledSection)
            {
                // Thin-walled sections use their own calculator, which gets no element size or Mu.
                SpcCalculatorThinWalled calcTWST = new SpcCalculatorThinWalled(_modelProfileDetailing, CatalogManager.ClientInfo.UnitSystem, null);
                calcTWST.Calculate(CalculationMethod.ThinWalled);
                foreach (SpcProperty p in _properties.Values)
                {
                    if (calcTWST[p.ID] != null)
                    {
                        if (calcTWST[p.ID].Data.HasValue)
                            p.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(calcTWST[p.ID].Data, calcTWST[p.ID].Unit, p.NativeUnit);
                    }
                }
            }

            // Shear-centre points are set here because XB and YB were empty when generation
            // rebuilt the insertion points. A category that is neither solid nor thin-walled gets
            // no calculator values but still reaches this point and clears the flag.
            UpdateShearCenterRelatedInsertionPoints();
            this.SectionPropertyIsDirty = false;
            return true;
        }

        internal override bool ProcessSectionPropertiesOverwriteOnly()
        {
            // Only the partial flag is checked. A partial pass just regenerates geometry and
            // clears the flag if that succeeds.
            if (!_bSectionPropertyIsPartiallyDirty)
                return true;

            if (!GenerateGeometryInternal())
                return false;

            this._bSectionPropertyIsPartiallyDirty = false;
            return true;
        }

        internal override bool GenerateGeometryInternal()
        {
            // The model is created even when generation is skipped below, so callers always get a
            // non-null model. ClosedSegmentModel is set only at creation, so it follows the
            // category in force at that moment.
            if (this._modelProfileDetailing == null)
            {
                 _modelProfileDetailing = new SpcModel(false, GeometryUnit, this);
                if(_sectionCategory == SpcSectionCategory.ClosedThinWalledSection)
                    _modelProfileDetailing.ClosedSegmentModel = true;
            }

            // Clean geometry or input mode returns true without touching properties or insertion
            // points.
            if (!_bGeometryIsDirty || base.IsInInputMode())
                return true;

            if (_modelProfileDetailing.InitGeometry())
            {
                // Each value is converted from the model's unit to the property's native unit. The
                // AX and AY values are absolute extents: MinX -40 and MaxX 60 give AXMINUS 40 and
                // AXPLUS 60.
                _properties["A"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_modelProfileDetailing.Area, _modelProfileDetailing.AreaUnit, _properties["A"].NativeUnit);
                _properties["X"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_modelProfileDetailing.Centroid.X, _modelProfileDetailing.LengthUnit, _properties["X"].NativeUnit);
                _properties["Y"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_modelProfileDetailing.Centroid.Y, _modelProfileDetailing.LengthUnit, _properties["Y"].NativeUnit);
                _properties["AXPLUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(_modelProfileDetailing.MaxX), _modelProfileDetailing.LengthUnit, _properties["AXPLUS"].NativeUnit);
                _properties["AXMINUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(_modelProfileDetailing.MinX), _modelProfileDetailing.LengthUnit, _properties["AXMINUS"].NativeUnit);
                _properties["AYPLUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(_modelProfileDetailing.MaxY), _modelProfileDetailing.LengthUnit, _properties["AYPLUS"].NativeUnit);
                _properties["AYMINUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(_modelProfileDetailing.MinY), _modelProfileDetailing.LengthUnit, _properties["AYMINUS"].NativeUnit);
                _properties["PEXT"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_modelProfileDetailing.Perimeter, _modelProfileDetailing.LengthUnit, _properties["PEXT"].NativeUnit);
                _properties["PINT"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_modelProfileDetailing.InternalPerimeter, _modelProfileDetailing.LengthUnit, _properties["PINT"].NativeUnit);
                // Insertion points are cleared before being rebuilt; AddDefaultInsertionPoint copies
                // the user points, clears, and then restores them.
                this.AddDefaultInsertionPoint();
                this._bGeometryIsDirty = false;
                this.GeometryPropertyUpdated();
                return true;
            }
            // On failure the flags, properties and insertion points are left as they were, so the
            // next call retries.
            return false;
        }
    }
}
