/*
 * Builds one compound cross-section by copying the parts and openings of several other sections
 * into a single detailing model and then computing its properties. Each added section gets an
 * SCPartGroup keyed by a new GUID. The group holds the source section, the transforms queued by
 * Rotate, Move and Mirror, and the parts most recently copied for it. GenerateGeometryInternal
 * rebuilds the whole model from the source sections on each dirty pass, replays each group's
 * transforms on its fresh copies and sets insertion points. CalculateSectionPropertiesInternal
 * runs that first and then a finite-element calculation, and every public change sets both dirty
 * flags to force the next rebuild.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client.Sections
{
    /// <summary>
    /// Links one source section to the parts created for it in the compound model. The ID is fixed
    /// at construction and Parts is refilled on each rebuild. Operations only grows, so transforms
    /// are replayed in the order they were added.
    /// </summary>
    public class SCPartGroup
    {
        private string _groupID;
        private List<SpcPart> _parts;
        private List<SpcOperation> _operations = new List<SpcOperation>();
        /// <summary>
        /// The section whose profile is copied on each rebuild; the copy, not this section,
        /// receives the transforms.
        /// </summary>
        private SpcSection _refferedSection;

        public string ID
        {
            get
            {
                return _groupID;
            }
        }

        /// <summary>
        /// Rejects a part already in the list (found by List.Contains, so by Equals), returning
        /// false and leaving the list unchanged; otherwise appends it and returns true.
        /// </summary>
        public bool AddPart(SpcPart part)
        {
            if (_parts.Contains(part))
                return false;

            this._parts.Add(part);
            return true;
        }

        public List<SpcPart> Parts
        {
            get
            {
                return _parts;
            }
        }

        internal List<SpcOperation> Operations
        {
            get
            {
                return _operations;
            }
        }

        public SpcSection LinkedSection
        {
            get
            {
                return _refferedSection;
            }
        }

        public SCPartGroup(SpcSection section)
        {
            // A fresh GUID string per group, so two groups made from the same section still get
            // distinct dictionary keys.
            _groupID = Guid.NewGuid().ToString();
            _parts = new List<SpcPart>();
            _refferedSection = section;
        }
    }

    public class SpcCompoundSection : SpcSection
    {
        /// <summary>
        /// Groups keyed by their GUID string, one entry per AddSections call.
        /// </summary>
        private Dictionary<string, SCPartGroup> _partGroups = new Dictionary<string,SCPartGroup>();

        public SpcCompoundSection (SpcCatalogManager catalogManager, string strName): base(catalogManager, strName, SpcSectionCategory.SolidSection)
        {
            this.SectionTypeID = "Compound";
            CreateProperties();
        }

        /// <summary>
        /// Adding the same section twice creates two independent groups. The returned ID is the
        /// handle that Rotate, Move, Mirror and DeleteSections need.
        /// </summary>
        public string AddSections(SpcSection scSection)
        {
            SCPartGroup gr = new SCPartGroup(scSection);
            _partGroups.Add(gr.ID, gr);
            _bGeometryIsDirty = true;
            _bSectionPropertyIsDirty = true;
            return gr.ID;
        }

        /// <summary>
        /// Both flags are set even when the ID is unknown and Remove returns false.
        /// </summary>
        public bool DeleteSections(string sectionGrID)
        {
            _bGeometryIsDirty = true;
            _bSectionPropertyIsDirty = true;
            return _partGroups.Remove(sectionGrID);
        }

        internal override bool GenerateGeometryInternal()
        {
            if ((_properties == null) || (_properties.Count == 0))
                CreateProperties();

            // Clean geometry returns true without rebuilding, so the parts copied last time and
            // their transforms stay as they were.
            if (!_bGeometryIsDirty)
                return true;

            // The model is reused but emptied, so parts from earlier passes do not pile up.
            if (this._modelProfileDetailing == null)
            {
                _modelProfileDetailing = new SpcModel(false,this.GeometryUnit, this);
            }
            else
                _modelProfileDetailing.Clear();
            

            // The first group the dictionary enumerates sets the target centroid, and every later
            // group is shifted so its profile centroid lands on it. Example: first centroid (10,
            // 5) and later centroid (3, 2) give shift (7, 3), moving (3, 2) to (10, 5). The first
            // group keeps shift (0, 0).
            double maxX = 0.0, maxY = 0.0, shiftX=0.0,shiftY = 0.0;
            bool bFirst = true;
            SpcSection scSection;
            SpcPart part;
            foreach (SCPartGroup grps in _partGroups.Values)
            {
                scSection = grps.LinkedSection;
                // Dropping the previous pass's parts here makes the transforms below act only on
                // this pass's copies.
                grps.Parts.Clear();
                if (bFirst)
                {
                    maxX = scSection.Profile.Centroid.X;
                    maxY = scSection.Profile.Centroid.Y;
                    bFirst = false;
                }
                else
                {
                    shiftX = maxX - scSection.Profile.Centroid.X;
                    shiftY = maxY - scSection.Profile.Centroid.Y; 
                }
                // Each source part becomes a new model part with its boundary points shifted; root
                // radius and smoothening are copied as they are, and point names are left empty.
                foreach (SpcPart p in scSection.Profile.Parts.Values)
                {
                    part = this._modelProfileDetailing.NewPart();
                    grps.AddPart(part);
                    foreach (SpcConstructionPoint pt in p.ConstructionBoundary)
                    {
                        part.AddBoundaryConstructionPoint("", pt.X + shiftX, pt.Y + shiftY, pt.RootRadious, pt.Smoothening);
                    }
                    if (p.Openings.Count > 0)
                    {
                        foreach (SpcPart o in p.Openings.Values)
                        {
                            // Opening points are added to the opening returned by NewOpening.
                            var opening = _modelProfileDetailing.NewOpening(part);
                            foreach (SpcConstructionPoint pt in o.ConstructionBoundary)
                            {
                                opening.AddBoundaryConstructionPoint("", pt.X + shiftX, pt.Y + shiftY, pt.RootRadious, pt.Smoothening);
                            }
                        }
                    }
                }
 
                // Transforms run after the copy, in insertion order, and edit the copied points in
                // place. Because the copy is rebuilt from the source on each pass, no transform is
                // applied twice. A rotation pivots on the coordinate origin, so its result depends
                // on where the shift above placed the group.
                foreach(SpcOperation sp in grps.Operations)
                {
                    sp.DoOperation( grps);
                }
            }
        
            // On failure the geometry flag stays set, so the next call tries the rebuild again.
            if (_modelProfileDetailing.InitGeometry())
            {
                AddDefaultInsertionPoint();
                _bGeometryIsDirty = false;
                GeometryPropertyUpdated();
                return true;
            }
            return false;
        }


        internal override bool CalculateSectionPropertiesInternal()
        {
            // Geometry is brought up to date first; when it is already clean this call returns at
            // once.
            if (!GenerateGeometryInternal())
                return false;

            if (!_bSectionPropertyIsDirty)
                return true;

            if ((_properties == null) || (_properties.Count == 0))
                CreateProperties();

            // Area is written straight from the model with no unit conversion; if the calculator
            // returns a value for A, the loop below overwrites it.
            this["A"].DNativeData = _modelProfileDetailing.Area;
            SpcCalculator calcFE = new SpcCalculator(_modelProfileDetailing, this.CatalogManager.ClientInfo.UnitSystem);
            calcFE.ElementSize = _elementSize;
            calcFE.SolverType = this._solverTyepe;
            calcFE.A = _modelProfileDetailing.Area;
            calcFE.X = _modelProfileDetailing.Centroid.X;
            calcFE.Y = _modelProfileDetailing.Centroid.Y;
            calcFE.Calculate(CalculationMethod.FiniteElement);
            // Only properties the calculator returns with a value are converted from the
            // calculator's unit to the property's native unit; the rest keep their current value.
            foreach (SpcProperty p in _properties.Values)
            {
                if (calcFE[p.ID] != null)
                {
                    if (calcFE[p.ID].Data.HasValue)
                        p.DNativeData = this.CatalogManager.ClientInfo.UnitSystem.UnitConvert(calcFE[p.ID].Data, calcFE[p.ID].Unit, p.NativeUnit);
                }
            }
            this.CalculateMAXMINProperty();
            this.CalculateExtremeDistanceUVProperty();
            _bSectionPropertyIsDirty = false;
            return true;
        }

        public void Rotate(string grpID, double angleInDegree)
        {
            // An unknown group ID throws from the dictionary indexer before any flag is set. The
            // transform is only queued here and takes effect on the next geometry rebuild.
            this._partGroups[grpID].Operations.Add(new SCRotation(angleInDegree));
            _bGeometryIsDirty = true;
            _bSectionPropertyIsDirty = true;
        }

        public void Move(string grpID, double x, double y)
        {
            this._partGroups[grpID].Operations.Add(new SCTranslation(x, y));
            _bGeometryIsDirty = true;
            _bSectionPropertyIsDirty = true;
        }

        public void Mirror(string grpID, double x1, double y1, double x2, double y2)
        {
            this._partGroups[grpID].Operations.Add(new SCMirror(x1, y1, x2, y2));
            _bGeometryIsDirty = true;
            _bSectionPropertyIsDirty = true;
        }

        /// <summary>
        /// Returns false when the active convention has no STRUCT_CROSS_SECTION definition. An
        /// empty property set is filled from that definition with every value empty; a filled one
        /// has every value reset to null.
        /// </summary>
        private bool CreateProperties()
        {
            SpcLocalConventionDef convDef =this.CatalogManager.ActiveConvention["STRUCT_CROSS_SECTION"];
            if (convDef == null)
                return false;

            if ((this._properties == null) || (this._properties.Count == 0))
            {
                if (this._properties == null)
                    _properties = new SpcPropertyDictionary(_catalogManager);
                SpcProperty np;
                foreach (SpcProperty p in convDef.Properties.Values)
                {
                    np = this.AddProperty(null, p, this.CatalogManager.ClientInfo.UnitSystem);
                    np.DNativeData = null;
                }
            }
            else
            {
                foreach(SpcProperty p in this._properties.Values)
                {
                    p.DNativeData = null;
                }
            }
            return true;
        }
        
        private void AddDefaultInsertionPoint()
        {
            this.CreateDefaultInsertionPoints();
            // Bounding-box points: for MinX -50, MaxX 50, MinY 0 and MaxY 200, BC is (0, 0), MDC
            // is (0, 100) and TR is (50, 200).
            _InsertionPoints["BL"].Update(_modelProfileDetailing.MinX, _modelProfileDetailing.MinY);
            _InsertionPoints["BC"].Update((_modelProfileDetailing.MinX + _modelProfileDetailing.MaxX) / 2, _modelProfileDetailing.MinY);
            _InsertionPoints["BR"].Update(_modelProfileDetailing.MaxX, _modelProfileDetailing.MinY);
            _InsertionPoints["MDL"].Update(_modelProfileDetailing.MinX, (_modelProfileDetailing.MinY + _modelProfileDetailing.MaxY) / 2);
            _InsertionPoints["MDC"].Update((_modelProfileDetailing.MinX + _modelProfileDetailing.MaxX) / 2, (_modelProfileDetailing.MinY + _modelProfileDetailing.MaxY) / 2);
            _InsertionPoints["MDR"].Update(_modelProfileDetailing.MaxX, (_modelProfileDetailing.MinY + _modelProfileDetailing.MaxY) / 2);
            _InsertionPoints["TL"].Update(_modelProfileDetailing.MinX, _modelProfileDetailing.MaxY);
            _InsertionPoints["TC"].Update((_modelProfileDetailing.MinX + _modelProfileDetailing.MaxX) / 2, _modelProfileDetailing.MaxY);
            _InsertionPoints["TR"].Update(_modelProfileDetailing.MaxX, _modelProfileDetailing.MaxY);

            _InsertionPoints["GC"].Update(_modelProfileDetailing.Centroid.X, _modelProfileDetailing.Centroid.Y);
            _InsertionPoints["GCB"].Update(_modelProfileDetailing.Centroid.X, _modelProfileDetailing.MinY);
            _InsertionPoints["GCL"].Update(_modelProfileDetailing.MinX, _modelProfileDetailing.Centroid.Y);
            _InsertionPoints["GCR"].Update(_modelProfileDetailing.MaxX, _modelProfileDetailing.Centroid.Y);
            _InsertionPoints["GCT"].Update(_modelProfileDetailing.Centroid.X, _modelProfileDetailing.MaxY);

            // Shear-centre points come from the XB and YB properties converted to the insertion
            // points' length unit; when either has no value the five SC points are left unchanged.
            double? u = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["XB"].DNativeData, _properties["XB"].NativeUnit, _InsertionPoints.LengthUnit);
            double? v = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["YB"].DNativeData, _properties["YB"].NativeUnit, _InsertionPoints.LengthUnit);

            if (u.HasValue && v.HasValue)
            {
                _InsertionPoints["SC"].Update(u.Value, v.Value);
                _InsertionPoints["SCB"].Update(u.Value, _modelProfileDetailing.MinY);
                _InsertionPoints["SCL"].Update(_modelProfileDetailing.MinX, v.Value);
                _InsertionPoints["SCR"].Update(_modelProfileDetailing.MaxX, v.Value);
                _InsertionPoints["SCT"].Update(u.Value, _modelProfileDetailing.MaxY);
            }

        }

    }
}
