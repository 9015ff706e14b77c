/*
 * Builds the IFC spatial hierarchy, unit assignment, material and profile-definition instances for
 * one export session. Each is created through AddInstance and linked by named relationships. The
 * site is aggregated under the project, the building under the site, and each storey under the
 * building, so AddIfcSiteSingleton, AddIfcBuildingSingleton and ProcessStories must run in that
 * order: the building call stores the building, its storey aggregation and its contents relation
 * in fields that story export reads. Materials and storeys are recorded in m_ismToIfcDictionary
 * for later lookup. Profile definitions are cached per section and placement point in
 * m_sectionProfileDefDictionary, where a centroid profile is made first and is the base for
 * derived ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.IfcIO
    {
    // IFC Schema: http://www.buildingsmart-tech.org/ifc/IFC2x3/Add2/html/annex/annex-c.htm
    internal partial class ExportSession : IDisposable
        {
        /// <summary>
        /// Creates the single IfcSite and attaches it to the given project through an
        /// IfcRelAggregates relation, returning the site so the building can be placed and
        /// aggregated under it.
        /// </summary>
        private IECInstance AddIfcSiteSingleton (IECInstance project)
            {
            IECInstance instance = AddInstance ("IfcSite");
            // The site GlobalId is derived from a fixed key rather than a model object id, because
            // there is exactly one site per export; GuidToString64 then turns the Guid into the
            // compressed text form written as GlobalId.
            Guid guid = GuidFromIsmId ("{SITE}");
            string ifcGuid64 = GuidIFC.GuidToString64 (guid);
            SetString (instance, "GlobalId", ifcGuid64);

            SetOwnerHistory (instance);
            // The site is placed globally, while the building and storeys are placed relative to
            // their parent product, so the site is the root of the placement chain.
            PlaceGlobally (instance);
            SetInt (instance, "CompositionType", 1); // ELEMENT

            IECInstance relAggregates = AddInstance ("IfcRelAggregatesProperties");
            // The relation key concatenates the parent and child keys, so the project-site
            // aggregation gets its own GlobalId distinct from both objects.
            Guid relGuid = GuidFromIsmId ("{PROJECT}{SITE}");
            string ifcRelGuid64 = GuidIFC.GuidToString64 (relGuid);
            SetString (relAggregates, "GlobalId", ifcRelGuid64);
            SetOwnerHistory (relAggregates);
            // RelatingObject is the parent (project) and RelatedObjects the child (site); swapping
            // the two would invert the hierarchy.
            AddRelationship ("IfcRelDecomposesProperties_RelatingObject", relAggregates, project);
            AddRelationship ("IfcRelDecomposesProperties_RelatedObjects", relAggregates, instance);
            return instance;
            }

        /// <summary>
        /// Creates the single IfcBuilding under the given site, plus the relations that storeys and
        /// building contents are attached to later, and stores them in fields instead of returning
        /// them.
        /// </summary>
        private void AddIfcBuildingSingleton (IECInstance site)
            {
            IECInstance instance = AddInstance ("IfcBuilding");
            Guid guid = GuidFromIsmId ("{BUILDING}");
            string ifcGuid64 = GuidIFC.GuidToString64 (guid);
            SetString (instance, "GlobalId", ifcGuid64);

            SetOwnerHistory (instance);
            // Placing relative to the site means a later change of site placement moves the
            // building with it.
            PlaceInProduct (instance, site); // Placement is relative to the site on which building is located
            SetInt (instance, "CompositionType", 1); // ELEMENT

            IECInstance relDecomposes = AddInstance ("IfcRelAggregatesProperties");
            Guid relDecomposesGuid = GuidFromIsmId ("{SITE}{BUILDING}");
            string ifcRelGuid64 = GuidIFC.GuidToString64 (relDecomposesGuid);
            SetString (relDecomposes, "GlobalId", ifcRelGuid64);
            SetOwnerHistory (relDecomposes);
            AddRelationship ("IfcRelDecomposesProperties_RelatingObject", relDecomposes, site);
            AddRelationship ("IfcRelDecomposesProperties_RelatedObjects", relDecomposes, instance);

            // Stories
            if (m_model.GetStories().Any())
                {
                m_relDecomposesBuildingSingleton = AddInstance ("IfcRelAggregatesProperties");
                Guid relGuid2 = GuidFromIsmId ("{BUILDING}{FLOORS}");
                string ifcRelGuid642 = GuidIFC.GuidToString64 (relGuid2);
                SetString (m_relDecomposesBuildingSingleton, "GlobalId", ifcRelGuid642);
                SetOwnerHistory (m_relDecomposesBuildingSingleton);
                // Only the parent side is linked here; each storey is added as a RelatedObjects
                // target by ProcessStory.
                AddRelationship ("IfcRelDecomposesProperties_RelatingObject", m_relDecomposesBuildingSingleton, instance);
                }

            // Objects in building
            IECInstance relContainedInSpatialStructure = AddInstance ("IfcRelContainedInSpatialStructureProperties");
            Guid relContainedInSpatialStructureGuid = GuidFromIsmId ("{BUILDING}{CONTENTS}");
            string ifcRelContainedInSpatialStructureGuid64 = GuidIFC.GuidToString64 (relContainedInSpatialStructureGuid);
            SetString (relContainedInSpatialStructure, "GlobalId", ifcRelContainedInSpatialStructureGuid64);
            SetOwnerHistory (relContainedInSpatialStructure);
            AddRelationship ("IfcRelContainedInSpatialStructureProperties_RelatingStructure", relContainedInSpatialStructure, instance);

            // Set instance variables for easy access when creating stories and later to add contents to building
            m_buildingSingleton = instance;
            m_relContainedInBuildingSingleton = relContainedInSpatialStructure;
            }

        /// <summary>
        /// Builds an IfcUnitAssignment from the units reported by IsmUnits.GetApiUnits and links
        /// the length and angle unit instances to it.
        /// </summary>
        private IECInstance ProcessUnitsInContext()
            {
            IsmLengthUnit apiLengthUnit;
            IsmForceUnit apiForceUnit;
            IsmMassUnit apiMassUnit;
            IsmAngleUnit apiAngleUnit;
            IsmTemperatureUnit apiTemperatureUnit;
            IsmUnits.GetApiUnits (out apiLengthUnit, out apiForceUnit, out apiMassUnit, out apiAngleUnit, out apiTemperatureUnit);

            IECInstance unitAssignment = AddInstance ("IfcUnitAssignment");
            // Each call creates new unit instances, so calling this method twice would produce
            // duplicate unit definitions in the output.
            AddRelationship ("IfcUnitAssignment_Units", unitAssignment, ProcessLengthUnit (apiLengthUnit));
            AddRelationship ("IfcUnitAssignment_Units", unitAssignment, ProcessAngleUnit (apiAngleUnit));

            return unitAssignment;
            }

        /// <summary>
        /// Returns an IfcSIUnit for metres when the model length unit is Meter. For any other
        /// length unit it returns an IfcConversionBasedUnit named inch, defined as a ratio of that
        /// SI metre.
        /// </summary>
        private IECInstance ProcessLengthUnit (IsmLengthUnit apiLengthUnit)
            {
            // First create the instance for the standard unit (meter, in this case)
            IECInstance siUnit = AddInstance ("IfcSIUnit");
            SetInt (siUnit, "UnitType", 15); // LENGTHUNIT
            SetInt (siUnit, "Name", 15); // METRE
            if (apiLengthUnit == IsmLengthUnit.Meter)
                return siUnit;

            // Inch:
            IECInstance conversionBasedUnit = AddInstance ("IfcConversionBasedUnit");
            IECInstance dimensionalExponents = AddInstance ("IfcDimensionalExponents");
            // Length has dimension L^1 and every other base exponent is zero, which marks the
            // conversion unit as a length.
            SetInt (dimensionalExponents, "LengthExponent", 1);
            SetInt (dimensionalExponents, "MassExponent", 0);
            SetInt (dimensionalExponents, "TimeExponent", 0);
            SetInt (dimensionalExponents, "ElectricCurrentExponent", 0);
            SetInt (dimensionalExponents, "ThermodynamicTemperatureExponent", 0);
            SetInt (dimensionalExponents, "AmountOfSubstanceExponent", 0);
            SetInt (dimensionalExponents, "LuminousIntensityExponent", 0);
            AddRelationship ("IfcNamedUnit_Dimensions", conversionBasedUnit, dimensionalExponents);

            SetInt (conversionBasedUnit, "UnitType", 15); // LENGTHUNIT
            // The name is fixed to inch whatever non-metre unit was passed in.
            SetString (conversionBasedUnit, "Name", "inch");

            IECInstance measureWithUnit = AddInstance ("IfcMeasureWithUnit");
            IECInstance ratioMeasure = AddInstance ("IfcRatioMeasure");
            // One inch equals 0.0254 metre, so a value of 10 in the file corresponds to 0.254 m.
            SetDouble (ratioMeasure, "Value", 0.0254);
            AddRelationship ("IfcMeasureWithUnit_ValueComponent", measureWithUnit, ratioMeasure);
            AddRelationship ("IfcMeasureWithUnit_UnitComponent", measureWithUnit, siUnit);

            // Links the conversion unit to its factor: value 0.0254 measured in the SI metre
            // created above.
            AddRelationship ("IfcConversionBasedUnit_ConversionFactor", conversionBasedUnit, measureWithUnit);

            return conversionBasedUnit;
            }

        /// <summary>
        /// Always emits angles as degrees, defined as a conversion-based unit over an SI radian;
        /// the apiAngleUnit argument does not change the result.
        /// </summary>
        private IECInstance ProcessAngleUnit (IsmAngleUnit apiAngleUnit)
            {
            // First create the instance for the standard unit (radian, in this case)
            IECInstance siUnit = AddInstance ("IfcSIUnit");
            SetInt (siUnit, "UnitType", 21); // PLANEANGLEUNIT
            SetInt (siUnit, "Name", 20); // RADIAN

            IECInstance conversionBasedUnit = AddInstance ("IfcConversionBasedUnit");
            IECInstance dimensionalExponents = AddInstance ("IfcDimensionalExponents");
            // Plane angle is dimensionless, so all seven exponents are zero; only UnitType
            // distinguishes it from other dimensionless units.
            SetInt (dimensionalExponents, "LengthExponent", 0);
            SetInt (dimensionalExponents, "MassExponent", 0);
            SetInt (dimensionalExponents, "TimeExponent", 0);
            SetInt (dimensionalExponents, "ElectricCurrentExponent", 0);
            SetInt (dimensionalExponents, "ThermodynamicTemperatureExponent", 0);
            SetInt (dimensionalExponents, "AmountOfSubstanceExponent", 0);
            SetInt (dimensionalExponents, "LuminousIntensityExponent", 0);
            AddRelationship ("IfcNamedUnit_Dimensions", conversionBasedUnit, dimensionalExponents);

            SetInt (conversionBasedUnit, "UnitType", 21); // PLANEANGLEUNIT
            SetString (conversionBasedUnit, "Name", "degree");

            IECInstance measureWithUnit = AddInstance ("IfcMeasureWithUnit");
            IECInstance ratioMeasure = AddInstance ("IfcRatioMeasure");
            // Radians per degree, pi / 180, so 90 degrees in the file correspond to about 1.5708
            // rad.
            SetDouble (ratioMeasure, "Value", 0.017453292519943295);
            AddRelationship ("IfcMeasureWithUnit_ValueComponent", measureWithUnit, ratioMeasure);
            AddRelationship ("IfcMeasureWithUnit_UnitComponent", measureWithUnit, siUnit);

            AddRelationship ("IfcConversionBasedUnit_ConversionFactor", conversionBasedUnit, measureWithUnit);

            return conversionBasedUnit;
            }

        /// <summary>
        /// Exports materials one category at a time, so each category gets its own progress phase.
        /// </summary>
        private void ProcessMaterials ()
            {
            ProcessMaterials (IsmObjectType.Concrete);
            ProcessMaterials (IsmObjectType.Steel);
            ProcessMaterials (IsmObjectType.Aluminum);
            ProcessMaterials (IsmObjectType.Masonry);
            ProcessMaterials (IsmObjectType.Timber);
            ProcessMaterials (IsmObjectType.OtherMaterial);
            }

        /// <summary>
        /// Fetches the materials of one category and creates an IfcMaterial for each used one. A
        /// category not handled by GetMaterialsForExport yields null and is skipped without
        /// starting a phase.
        /// </summary>
        private void ProcessMaterials (IsmObjectType materialType)
            {
            string message;
            List<IsmMaterial> materialList = GetMaterialsForExport (materialType, out message);
            if (materialList == null)
                return;

            m_modelWriter.Progress.StartPhase (message, materialList.Count);
            foreach (IsmMaterial material in materialList)
                {
                try
                    {
                    // The counter is advanced before processing, so progress still moves when
                    // ProcessMaterial throws for this material.
                    m_modelWriter.Progress.IncPahseCounter();
                    ProcessMaterial (material);
                    }
                catch (Exception e)
                    {
                    // A failure on one material is logged against that material and the loop
                    // continues, so one bad material does not stop the export of the rest.
                    this.LogException (material, e);
                    }
                }
            }

        /// <summary>
        /// Creates one IfcMaterial per used material and records the mapping from the ISM material
        /// to it, so other exported objects can find their material instance later.
        /// </summary>
        private void ProcessMaterial (IsmMaterial material)
            {
            // Note: Isolated materials are included.
            if (!material.IsUsed())
                return;

            IECInstance instance = AddInstance ("IfcMaterial");
            // A material without a name falls back to its ISM type text, so the IFC Name is filled
            // even when Name is null.
            SetString (instance, "Name", material.Name ?? material.IsmType.ToString());
            // The indexer replaces any earlier entry for the same material instead of throwing.
            m_ismToIfcDictionary [material] = instance;
            }

        /// <summary>
        /// Maps a material category to the model's material list for it and the progress text for
        /// its phase. Any other category returns null with an empty message, which the caller
        /// treats as nothing to export.
        /// </summary>
        private List<IsmMaterial> GetMaterialsForExport (IsmObjectType materialType, out string logMessage)
            {
            logMessage = string.Empty;
            switch (materialType)
                {
                case IsmObjectType.Concrete:
                    logMessage = Resources.Progress_ExpConcretes;
                    // Cast is needed because each getter returns a collection of a specific
                    // material type, while the caller works with the IsmMaterial base type.
                    return m_model.GetConcretes().Cast<IsmMaterial>().ToList();

                case IsmObjectType.Steel:
                    logMessage = Resources.Progress_ExpSteels;
                    return m_model.GetSteels().Cast<IsmMaterial>().ToList();

                case IsmObjectType.Aluminum:
                    logMessage = Resources.Progress_ExpAluminums;
                    return m_model.GetAluminums().Cast<IsmMaterial>().ToList();

                case IsmObjectType.Masonry:
                    logMessage = Resources.Progress_ExpMasonries;
                    return m_model.GetMasonries().Cast<IsmMaterial>().ToList();

                case IsmObjectType.Timber:
                    logMessage = Resources.Progress_ExpTimbers;
                    return m_model.GetTimbers().Cast<IsmMaterial>().ToList();

                case IsmObjectType.OtherMaterial:
                    logMessage = Resources.Progress_ExpOtherMaterials;
                    return m_model.GetOtherMaterials().Cast<IsmMaterial>().ToList();
                }
            return null;
            }

        private void ProcessSections ()
            {
            }

        /// <summary>
        /// Starts one progress phase sized to the number of stories and exports them in model
        /// order. It depends on AddIfcBuildingSingleton having set the building and its storey
        /// aggregation relation.
        /// </summary>
        private void ProcessStories ()
            {
            m_modelWriter.Progress.StartPhase (Resources.Progress_ExpStories, m_model.GetStories().Count);
            foreach (IsmStory ismStory in m_model.GetStories())
                {
                m_modelWriter.Progress.IncPahseCounter();
                ProcessStory (ismStory);
                }
            }

        /// <summary>
        /// Creates an IfcBuildingStorey placed relative to the building, adds it to the building's
        /// storey aggregation, and creates the containment relation that holds the storey's
        /// contents.
        /// </summary>
        private void ProcessStory (IsmStory ismStory)
            {
            IECInstance instance = AddInstance ("IfcBuildingStorey");
            // Unlike the site and building, the storey GlobalId is derived from the story's own
            // id, so each storey gets a distinct GlobalId.
            Guid guid = GuidFromIsmId (ismStory.Id);
            string ifcGuid64 = GuidIFC.GuidToString64 (guid);
            SetString (instance, "GlobalId", ifcGuid64);

            SetOwnerHistory (instance);
            SetString (instance, "Name", ismStory.Name);
            SetString (instance, "Description", ismStory.TypeAndIdString);
            SetString (instance, "LongName", ismStory.UserTypeName);

            PlaceInProduct (instance, m_buildingSingleton); // Placement is relative to the building in which story is located
            SetString (instance, "LongName", ismStory.Name); // for display purposes
            SetInt (instance, "CompositionType", 1); // ELEMENT
            // ReferenceElevation is written as given, in the model length unit chosen by
            // ProcessLengthUnit.
            SetDouble (instance, "Elevation", ismStory.ReferenceElevation);

            AddRelationship ("IfcRelDecomposesProperties_RelatedObjects", m_relDecomposesBuildingSingleton, instance);

            IECInstance relContainedInSpatialStructure = AddInstance ("IfcRelContainedInSpatialStructureProperties");
            // Appending {CONTENTS} to the story id keeps this relation's GlobalId distinct from
            // the storey's own GlobalId derived from the bare id.
            Guid relContainedInSpatialStructureGuid = GuidFromIsmId (ismStory.Id + "{CONTENTS}");
            string ifcRelContainedInSpatialStructureGuid64 = GuidIFC.GuidToString64 (relContainedInSpatialStructureGuid);
            SetString (relContainedInSpatialStructure, "GlobalId", ifcRelContainedInSpatialStructureGuid64);
            SetOwnerHistory (relContainedInSpatialStructure);
            AddRelationship ("IfcRelContainedInSpatialStructureProperties_RelatingStructure", relContainedInSpatialStructure, instance);

            // The dictionary maps the story to its containment relation, not to the storey
            // instance, so code that later looks up a story gets the relation that elements are
            // attached to.
            m_ismToIfcDictionary.Add (ismStory, relContainedInSpatialStructure);
            }

        /// <summary>
        /// Returns the profile definition for a section at a placement point, mirrored or not,
        /// creating and caching it on first request. Returns null when the section is null or no
        /// centroid profile can be built for it.
        /// </summary>
        private IECInstance FindProfileDef (IsmConstantSection section, IsmSectionPlacementPoint placementPoint, bool mirrored, IsmCurveMemberUse? curveMemberUse)
            {
            if (section == null)
                return null;

            // On the first request for a section, the centroid profile is built and cached under
            // the Centroid key. Every derived profile for that section uses it as its base.
            if (!m_sectionProfileDefDictionary.ContainsKey (section))
                {
                // Add a profile with the section centroid as placement point for the profile lacking.
                IECInstance instace = AddCentroidRegularProfileDef (section, curveMemberUse);
                // Nothing is cached when the base profile cannot be built, so a later call for the
                // same section tries again.
                if (instace == null)
                    return null;
                ProfileDefs newDefs = new ProfileDefs();
                newDefs.Regular = instace;

                var placementProfiles = new Dictionary<IsmSectionPlacementPoint, ProfileDefs>();
                placementProfiles [IsmSectionPlacementPoint.Centroid] = newDefs;
                m_sectionProfileDefDictionary [section] = placementProfiles;
                }

            Dictionary<IsmSectionPlacementPoint, ProfileDefs> profilePlacementPointLookup = m_sectionProfileDefDictionary [section];
            // We always add a record for a placement point in IfcProfile_Position dictionary.
            // A IfcProfile_Position is AddProfileDef beased on the predefined placement point.
            if (!profilePlacementPointLookup.ContainsKey (placementPoint))
                profilePlacementPointLookup [placementPoint] = new ProfileDefs();
            ProfileDefs profileDef = profilePlacementPointLookup [placementPoint];

            if (mirrored)
                {
                if (profileDef.Mirrored == null)
                    {
                    // A mirrored profile uses the mirrored location of the placement point and is
                    // kept apart from the regular one, so both variants can coexist for the same
                    // point.
                    IsmPoint2D apiplacementPnt = section.MirroredPlacementPointLocation (placementPoint);
                    IECInstance baseProfileDef = m_sectionProfileDefDictionary [section] [IsmSectionPlacementPoint.Centroid].Regular;
                    profileDef.Mirrored = AddDerivedProfileDef (baseProfileDef, apiplacementPnt, placementPoint, mirrored);
                    }
                return profileDef.Mirrored;
                }

            // For placementPoint Centroid and not mirrored, Regular already holds the base
            // profile, so the base itself is returned and no derived profile is made.
            if (profileDef.Regular == null)
                {
                IsmPoint2D apiplacementPnt = section.PlacementPointLocation (placementPoint);
                IECInstance baseProfileDef = m_sectionProfileDefDictionary [section] [IsmSectionPlacementPoint.Centroid].Regular;
                profileDef.Regular = AddDerivedProfileDef (baseProfileDef, apiplacementPnt, placementPoint, mirrored);
                }

            return profileDef.Regular;
            }

        /// <summary>
        /// Builds the base centroid profile for a section, or returns null when the section has no
        /// shape, so AddProfileDef never reads a missing shape on this path.
        /// </summary>
        private IECInstance AddCentroidRegularProfileDef (IsmConstantSection section, IsmCurveMemberUse? curveMemberUse)
            {
            // IFC requires CENTROID position info to be part of a profile.
            IsmShape2D ismShape2D = section.Shape;
            if (ismShape2D == null)
                return null;

            IECInstance instance = AddProfileDef (section.Name, section, curveMemberUse);
            return instance;
            }

        /// <summary>
        /// Chooses the profile form from the number of surfaces in the section shape. Zero surfaces
        /// gives null, one gives a parametric profile, and two or more give an
        /// IfcCompositeProfileDef with one child profile per surface.
        /// </summary>
        private IECInstance AddProfileDef (string name, IsmConstantSection section, IsmCurveMemberUse? curveMemberUse)
            {
            if (section == null)
                return null;

            int count = section.Shape.SurfaceCount;
            if (count == 0)
                return null;

            if (1 == count)
                return AddParametricProfileDef (name, section, curveMemberUse);

            IsmShape2D ismShape2D = section.Shape;

            // Composite
            IECInstance instance = AddInstance ("IfcCompositeProfileDef");
            SetInt (instance, "ProfileType", 1); // AREA
            SetString (instance, "ProfileName", name);

            // Child profiles are created in surface index order and receive no name; only the
            // composite carries the section name.
            for (int i = 0; i < count; i++)
                {
                IECInstance profileDef = AddProfileDef (null, ismShape2D.Surface (i));
                AddRelationship ("IfcCompositeProfileDef_Profiles", instance, profileDef);
                }
            return instance;
            }

        /// <summary>
        /// Returns the centre of the perimeter's bounding box, not its area centroid: with min
        /// (0,0) and max (4,10) it gives (2,5).
        /// </summary>
        private void GetLocationOfCenter (IsmCurve2D perimeter, out double x, out double y)
            {
            IsmPoint2D maxPoint = (IsmPoint2D)((IsmGeometric2D)perimeter).BoundingBox.MaxPoint;
            IsmPoint2D minPoint = (IsmPoint2D)((IsmGeometric2D)perimeter).BoundingBox.MinPoint;
            x = (maxPoint.X + minPoint.X) / 2;
            y = (maxPoint.Y + minPoint.Y) / 2;
            }

        /// <summary>
        /// Copies the named section properties onto a C-shaped parameterized profile. Each
        /// GetProperty result is unboxed to double, so a missing or non-double property throws
        /// here.
        /// </summary>
        private IECInstance SetCShapeDimensions (IsmConstantSection section, IECInstance profileDef)
            {
            // ISM property names differ from IFC attribute names, e.g. FlangeWidth becomes Width
            // and LipLength becomes Girth.
            SetDouble (profileDef, "Depth", (double)section.GetProperty ("Depth"));
            SetDouble (profileDef, "Width", (double)section.GetProperty ("FlangeWidth"));
            SetDouble (profileDef, "WallThickness", (double)section.GetProperty ("Thickness"));
            SetDouble (profileDef, "Girth", (double)section.GetProperty ("LipLength"));
            SetDouble (profileDef, "InternalFilletRadius", (double)section.GetProperty ("Radius"));
            return profileDef;
            }

        private IECInstance SetIshapeDimensions (IsmConstantSection section, IECInstance profileDef)
            {
            SetDouble (profileDef, "OverallDepth", (double)section.GetProperty ("Depth"));
            SetDouble (profileDef, "OverallWidth", (double)section.GetProperty ("FlangeWidth"));
            SetDouble (profileDef, "FlangeThickness", (double)section.GetProperty ("FlangeThickness"));
            SetDouble (profileDef, "WebThickness", (double)section.GetProperty ("WebThickness"));
            return profileDef;
            }

        private IECInstance SetLShapeDimensions (IsmConstantSection section, IECInstance profileDef)
            {
            SetDouble (profileDef, "Depth", (double)section.GetProperty ("Depth"));
            SetDouble (profileDef, "Width", (double)section.GetProperty ("Width"));
            SetDouble (profileDef, "Thickness", (double)section.GetProperty ("Thickness"));
            return profileDef;
            }

        private IECInstance SetCircleHollowDimensions (IsmConstantSection section, IECInstance profileDef)
            {
            // IFC circle profiles take a radius while the section stores a diameter, so a diameter
            // of 300 is written as a radius of 150.
            SetDouble (profileDef, "Radius", ((double)(section.GetProperty ("Diameter"))) / 2);
            SetDouble (profileDef, "WallThickness", (double)section.GetProperty ("Thickness"));
            return profileDef;
            }

        private IECInstance SetUShapeDimensions (IsmConstantSection section, IECInstance profileDef)
            {
            SetDouble (profileDef, "Depth", (double)section.GetProperty ("Depth"));
            SetDouble (profileDef, "FlangeThickness", (double)section.GetProperty ("FlangeThickness"));
            SetDouble (profileDef, "FlangeWidth", (double)section.GetProperty ("FlangeWidth"));
            SetDouble (profileDef, "WebThickness", (double)section.GetProperty ("WebThickness"));
            return profileDef;
            }

        private IECInstance SetCircleShapeDimensions (IsmConstantSection section, IECInstance profileDef)
            {
            SetDouble (profileDef, "Radius", ((double)(section.GetProperty ("Diameter"))) / 2);
            return profileDef;
            }

        private IECInstance SetHollowRectangleShapeDimensions (IsmConstantSection section, IECInstance profileDef)
            {
            SetDouble (profileDef, "XDim", (double)section.GetProperty ("Width"));
            SetDouble (profileDef, "YDim", (double)section.GetProperty ("Depth"));
            SetDouble (profileDef, "WallThickness", (double)section.GetProperty ("Thickness"));
            // The section has a single Radius property, and it is written to both the outer and
            // the inner fillet radius.
            SetDouble (profileDef, "OuterFilletRadius", (double)section.GetProperty ("Radius"));
            SetDouble (profileDef, "InnerFilletRadius", (double)section.GetProperty ("Radius"));
            return profileDef;
            }

        /// <summary>
        /// Turns separate top and bottom web thicknesses into a mean WebThickness and a WebSlope
        /// equal to half their difference: top 10 and bottom 6 give WebThickness 8 and WebSlope 2.
        /// </summary>
        private IECInstance SetTShapeDimensions (IsmConstantSection section, IECInstance profileDef)
            {
            double webThicknessTop = (double)section.GetProperty ("WebThicknessTop");
            double webThicknessBottom = (double)section.GetProperty ("WebThicknessBottom");
            SetDouble (profileDef, "FlangeWidth", (double)section.GetProperty ("FlangeWidth"));
            SetDouble (profileDef, "Depth", (double)section.GetProperty ("Depth"));
            SetDouble (profileDef, "FlangeThickness", (double)section.GetProperty ("FlangeThickness"));
            SetDouble (profileDef, "WebThickness", (webThicknessBottom + webThicknessTop) / 2);
            SetDouble (profileDef, "WebSlope", (webThicknessTop - webThicknessBottom) / 2);
            return profileDef;
            }

        private IECInstance SetZShapeDimensions (IsmConstantSection section, IECInstance profileDef)
            {
            SetDouble (profileDef, "FilletRadius", (double)section.GetProperty ("Radius"));
            SetDouble (profileDef, "Depth", (double)section.GetProperty ("Depth"));
            // The Z section has one Thickness property, which is written to both web and flange
            // thickness.
            SetDouble (profileDef, "WebThickness", (double)section.GetProperty ("Thickness"));
            SetDouble (profileDef, "FlangeThickness", (double)section.GetProperty ("Thickness"));
            SetDouble (profileDef, "FlangeWidth", (double)section.GetProperty ("FlangeWidth"));
            return profileDef;
            }

        private IECInstance SetRectangleDimensions (IsmConstantSection section, IECInstance profileDef)
            {
            SetDouble (profileDef, "XDim", (double)section.GetProperty ("Width"));
            SetDouble (profileDef, "YDim", (double)section.GetProperty ("Depth"));
            return profileDef;
            }

        /// <summary>
        /// Gives a C-shape profile a placement at the perimeter's bounding-box centre, with an X
        /// direction (RefDirection) built from the perimeter's StartDirection in the section plane,
        /// then attaches that placement to the profile.
        /// </summary>
        private IECInstance SetLocationCShape (
            IsmCurve2D perimeter,
            IECInstance profileDef,
            IsmCurveMemberUse? curveMemberUse)
            {
            IECInstance axis2Placement3D = GetAxis2PlacementWithLocation (perimeter);
            // Despite its type, StartDirection is used as a 2D direction vector, not as a
            // location.
            IsmPoint2D startPoint = perimeter.StartDirection;
            // For the Upper use the direction is rotated 90 degrees counter-clockwise; otherwise
            // its components are swapped. A StartDirection of (0,1) gives RefDirection (-1,0,0)
            // for Upper and (1,0,0) otherwise.
            if (curveMemberUse.HasValue && curveMemberUse.Value == IsmCurveMemberUse.Upper)
                {
                // Y-Direction is the same as Section.Orient
                // Cross Product of RefDirection(Normalized Section.Orient * End Face Vector) and Section.Orient = Z-Axis
                // X-Axis would be modified by 90 degree to keep the right-hand coordinate sysem.
                // Note a cross section viewed from XZ plane will be mirrored sharply if the description above fails.
                SetDPoint3d (axis2Placement3D, "RefDirection", -startPoint.Y, startPoint.X, 0);
                }
            else
                {
                // Y-direction is opposite direction to Section.Orient
                // Cross Product of RefDirection(Normalized Section.Orient * Start Face Vector) and Section.Orient = Z-Axis
                // X-Axis would be modified by 90 degree to keep the right-hand coordinate sysem.
                // Note a cross section viewed from XZ plane will be mirrored sharply if the description above fails.
                SetDPoint3d (axis2Placement3D, "RefDirection", startPoint.Y, startPoint.X, 0);
                }

            return SetProfileDefPlacementRelationship (profileDef, axis2Placement3D);
            }

        /// <summary>
        /// Links a profile definition to its IfcAxis2Placement3D through a Position relationship
        /// instance created by AddInstance. Returns the profile so callers can chain the call.
        /// </summary>
        private IECInstance SetProfileDefPlacementRelationship (IECInstance profileDef, IECInstance axis2Placement3D)
            {
            IECRelationshipInstance inst = (IECRelationshipInstance)AddInstance ("IfcParameterizedProfileDef_Position");
            inst.Source = profileDef;
            inst.Target = axis2Placement3D;

            // The relationship is added to both endpoints' relationship collections, so it can be
            // reached from the profile and from the placement.
            profileDef.GetRelationshipInstances ().Add (inst);
            axis2Placement3D.GetRelationshipInstances ().Add (inst);

            return profileDef;
            }
        }
    }
