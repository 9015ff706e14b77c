/*
 * Turns structural plates, their modifiers and openings, spanning-member features and
 * reinforcement into IFC instances for export. A plate is built from a surface-member summary:
 * first its body, then one projection, recess or opening element per additive or subtractive
 * feature, each tied back to the plate by a projects or voids relationship instance.
 * Spanning-member feature additions and subtractions follow the same pattern, except that
 * half-plane subtractions clip the member's existing body in place instead of adding an opening.
 * Rebar export walks four rebar lists and reports progress per phase. Each per-item step logs its
 * own exceptions, and each element's product representation is built before the element that links
 * to it, so failed geometry leaves no half-made element.
 */
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Api_5_0;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Structural.Ism.IfcIO
    {
    internal partial class ExportSession : IDisposable
        {
        /// <summary>
        /// Returns null, creating no plate, when the summary is invalid or the main body cannot be
        /// represented. The plate instance must exist before modifiers and openings are added,
        /// because their relationships point at it.
        /// </summary>
        private ECObjects.Instance.IECInstance ProcessPlate(IsmSurfaceMember surfaceMember)
            {
            // The summary is passed to every later step: modifier and opening geometry is looked
            // up through it, and all extrusions use its plane.
            IsmSurfaceMemberSummary summary = new IsmSurfaceMemberSummary(surfaceMember);
            if (!summary.IsValid)
                return null;

            ECObjects.Instance.IECInstance productRepresentation = AddSurfacePartRepresentation(surfaceMember, summary);
            if (productRepresentation == null)
                return null;

            ECObjects.Instance.IECInstance plate = AddInstance("IfcPlate");
            SetBuildingElementCommonData(plate, productRepresentation, surfaceMember);
            SetMaterialOf(plate, surfaceMember);

            // Modifiers go before openings, so modifier-derived features and their relationships
            // are created first.
            AddModifierElements(plate, surfaceMember, summary);
            AddOpeningElements(plate, surfaceMember, summary);
            return plate;
            }

        private void AddModifierElements(ECObjects.Instance.IECInstance buildingElement, IsmSurfaceMember surfaceMember, IsmSurfaceMemberSummary summary)
            {
            // Each modifier is wrapped separately, so an exception in one is logged against that
            // modifier and the remaining modifiers and the openings are still exported.
            foreach (var modifier in surfaceMember.Modifiers)
                {
                try
                    {
                    AddModifierElement(modifier, buildingElement, surfaceMember, summary);
                    }
                catch (Exception ex)
                    {
                    LogException(modifier, ex);
                    }
                }
            }

        private void AddModifierElement(IsmSurfaceMemberModifier modifier, ECObjects.Instance.IECInstance buildingElement, IsmSurfaceMember surfaceMember, IsmSurfaceMemberSummary summary)
            {
            // A modifier that the summary has no info for is skipped silently.
            var surfaceMemberModifierInfo = summary.InfoFor(modifier);
            if (surfaceMemberModifierInfo == null)
                return;

            // The numbering only matters when the modifier yields more than one feature. With
            // FeatureCount 3, two additive and one subtractive, all succeeding, the elements and
            // relationships get numbers 0, 1 and 2. With FeatureCount 1 the value stays -1, which
            // makes the element's GlobalId come from the modifier alone.
            int featureCount = surfaceMemberModifierInfo.FeatureCount;
            bool multipleModifiers = featureCount > 1;
            int modifierNumber = multipleModifiers ? 0 : -1;

            // Additive features become projection elements and subtractive ones become recesses.
            // Both loops share modifierNumber, so numbering runs on from the additive features
            // into the subtractive ones.
            foreach (var surfaceMemberFeature in surfaceMemberModifierInfo.AdditiveFeatures)
                {
                ECObjects.Instance.IECInstance projectionElement = AddProjectionElement(surfaceMemberFeature, summary, modifier, modifierNumber, buildingElement);
                // The number advances only when an element was actually created, so a feature
                // whose geometry fails leaves no gap in the numbering.
                if (projectionElement != null)
                    {
                    ECObjects.Instance.IECInstance relationship = AddInstance("IfcRelProjectsElementProperties");
                    // The relationship's GlobalId is derived from the surface member and the
                    // modifier, plus the number when there are several features. This follows the
                    // same single or multiple choice as the feature element itself.
                    if (multipleModifiers)
                        SetGlobalId(relationship, surfaceMember, modifier, modifierNumber);
                    else
                        SetGlobalId(relationship, surfaceMember, modifier);
                    SetOwnerHistory(relationship);
                    AddRelationship("IfcRelProjectsElementProperties_RelatingElement", relationship, buildingElement);
                    AddRelationship("IfcRelProjectsElementProperties_RelatedFeatureElement", relationship, projectionElement);
                    modifierNumber++;
                    }
                }

            foreach (var surfaceMemberFeature in surfaceMemberModifierInfo.SubtractiveFeatures)
                {
                ECObjects.Instance.IECInstance recessElement = AddRecessElement(surfaceMemberFeature, summary, modifier, modifierNumber, buildingElement);
                if (recessElement != null)
                    {
                    // A recess is linked to the plate through the voids relationship, the same
                    // relationship class that real openings use.
                    ECObjects.Instance.IECInstance relationship = AddInstance("IfcRelVoidsElementProperties");
                    if (multipleModifiers)
                        SetGlobalId(relationship, surfaceMember, modifier, modifierNumber);
                    else
                        SetGlobalId(relationship, surfaceMember, modifier);
                    SetOwnerHistory(relationship);
                    AddRelationship("IfcRelVoidsElementProperties_RelatedOpeningElement", relationship, recessElement);
                    AddRelationship("IfcRelVoidsElementProperties_RelatingBuildingElement", relationship, buildingElement);
                    modifierNumber++;
                    }
                }
            }

        /// <summary>
        /// The feature is extruded on the summary's plane. The resulting element is placed relative
        /// to the plate, and the caller adds the relationship.
        /// </summary>
        private ECObjects.Instance.IECInstance AddProjectionElement(IsmSurfaceMemberSummary.Feature feature, IsmSurfaceMemberSummary summary, IsmSurfaceMemberModifier modifier, int index, ECObjects.Instance.IECInstance surfaceMemberElement)
            {
            ECObjects.Instance.IECInstance productRepresentation = AddSurfacePartRepresentation(feature, summary);
            if (productRepresentation == null)
                return null;

            ECObjects.Instance.IECInstance projectionElement = AddInstance("IfcProjectionElement");
            SetFeatureElementCommonData(projectionElement, productRepresentation, modifier, index, surfaceMemberElement);

            return projectionElement;
            }

        private ECObjects.Instance.IECInstance AddRecessElement(IsmSurfaceMemberSummary.Feature feature, IsmSurfaceMemberSummary summary, IsmSurfaceMemberModifier modifier, int index, ECObjects.Instance.IECInstance surfaceMemberElement)
            {
            ECObjects.Instance.IECInstance productRepresentation = AddSurfacePartRepresentation(feature, summary);
            if (productRepresentation == null)
                return null;

            ECObjects.Instance.IECInstance recessElement = AddInstance("IfcOpeningElement");
            SetFeatureElementCommonData(recessElement, productRepresentation, modifier, index, surfaceMemberElement);
            // ObjectType is the only thing that tells this recess apart from an opening, since
            // both are IfcOpeningElement instances.
            SetString(recessElement, "ObjectType", "Recess");

            return recessElement;
            }

        private void AddOpeningElements(ECObjects.Instance.IECInstance buildingElement, IsmSurfaceMember surfaceMember, IsmSurfaceMemberSummary summary)
            {
            // Exceptions are caught per opening, so one failing opening does not stop the others.
            foreach (var opening in surfaceMember.Openings)
                {
                try
                    {
                    AddOpeningElement(opening, buildingElement, surfaceMember, summary);
                    }
                catch (Exception ex)
                    {
                    LogException(opening, ex);
                    }
                }
            }

        private void AddOpeningElement(IsmSurfaceMemberOpening opening, ECObjects.Instance.IECInstance buildingElement, IsmSurfaceMember surfaceMember, IsmSurfaceMemberSummary summary)
            {
            // This calls the three-argument overload that builds the element. When it returns
            // null, no relationship is created.
            ECObjects.Instance.IECInstance openingElement = AddOpeningElement(opening, buildingElement, summary);
            if (openingElement != null)
                {
                ECObjects.Instance.IECInstance relationship = AddInstance("IfcRelVoidsElementProperties");
                // The relationship's GlobalId comes from the surface member and the opening, with
                // no number, because each opening yields at most one element.
                SetGlobalId(relationship, surfaceMember, opening);
                SetOwnerHistory(relationship);
                AddRelationship("IfcRelVoidsElementProperties_RelatedOpeningElement", relationship, openingElement);
                AddRelationship("IfcRelVoidsElementProperties_RelatingBuildingElement", relationship, buildingElement);
                }
            }

        /// <summary>
        /// The index passed is always -1, so the element's GlobalId is derived from the opening
        /// alone.
        /// </summary>
        private ECObjects.Instance.IECInstance AddOpeningElement(IsmSurfaceMemberOpening opening, ECObjects.Instance.IECInstance buildingElement, IsmSurfaceMemberSummary summary)
            {
            ECObjects.Instance.IECInstance productRepresentation = AddSurfacePartRepresentation(opening, summary);
            if (productRepresentation == null)
                return null;

            ECObjects.Instance.IECInstance openingElement = AddInstance("IfcOpeningElement");
            SetFeatureElementCommonData(openingElement, productRepresentation, opening, -1, buildingElement);
            SetString(openingElement, "ObjectType", "Opening");

            return openingElement;
            }

        /// <summary>
        /// Extrudes the feature's 2D shape between its bottom and top elevations on the summary
        /// plane, then wraps the resulting shape representation in a product representation. It
        /// returns null for a null feature, a null shape or a failed extrusion.
        /// </summary>
        private ECObjects.Instance.IECInstance AddSurfacePartRepresentation(IsmSurfaceMemberSummary.Feature feature, IsmSurfaceMemberSummary summary)
            {
            if (feature == null)
                return null;
            IsmShape2D shape = feature.Shape;
            if (shape == null)
                return null;

            ECObjects.Instance.IECInstance shapeRepresentation = AddSweptSolidShapeRepresentation(summary.Plane, shape, feature.BottomElevation, feature.TopElevation);
            if (shapeRepresentation == null)
                return null;

            ECObjects.Instance.IECInstance productRepresentation = AddInstance("IfcProductRepresentation");
            AddRelationship("IfcProductRepresentation_Representations", productRepresentation, shapeRepresentation);
            return productRepresentation;
            }

        /// <summary>
        /// A plate's body is taken only from the main feature of its summary info. Modifier and
        /// opening features are exported separately as feature elements.
        /// </summary>
        private ECObjects.Instance.IECInstance AddSurfacePartRepresentation(IsmSurfaceMember surfaceMember, IsmSurfaceMemberSummary summary)
            {
            var info = summary.InfoFor(surfaceMember);
            if (info == null)
                return null;

            return AddSurfacePartRepresentation(info.MainSurfaceMemberFeature(), summary);
            }

        private ECObjects.Instance.IECInstance AddSurfacePartRepresentation(IsmSurfaceMemberOpening opening, IsmSurfaceMemberSummary summary)
            {
            var info = summary.InfoFor(opening);
            if (info == null)
                return null;

            // An opening with zero features yields no representation at all.
            int featureCount = info.FeatureCount;
            if (featureCount == 0)
                return null;

            // Only the first subtractive feature is used, because the loop returns on its first
            // pass. When there are no subtractive features, the result is null.
            foreach (IsmSurfaceMemberSummary.Feature feature in info.SubtractiveFeatures)
                {
                return AddSurfacePartRepresentation(feature, summary);
                }
            return null;
            }

        private void SetMaterialOf(ECObjects.Instance.IECInstance ifcElement, IsmSurfaceMember ismMember)
            {
            // The material is cast to IsmObject so that it can serve as the key into the
            // ISM-to-IFC instance map.
            IsmObject ismMaterial = (IsmObject)ismMember.Material;
            if (ismMaterial == null)
                return; // no material

            // Special case for DSM.
            if (ismMaterial is IsmSteelDeck || ismMaterial is IsmCompositeDeck)
                return;

            // Only materials already present in the map are assigned, so the material's IFC
            // instance must have been created before this runs. An unmapped material is skipped
            // without any message.
            if (m_ismToIfcDictionary.ContainsKey(ismMaterial))
                {
                var ifcMaterial = m_ismToIfcDictionary[ismMaterial];
                SetMaterialOf(ifcElement, ifcMaterial, ismMaterial);
                }
            }

        #region ProcessFeatures and River
        // Defer extrusion-member features until after the CurveMember has been sorted out.
        private void ProcessFeatures(IsmSpanningMember modifiedMember, ECObjects.Instance.IECInstance modifiedElement)
            {
            // Each feature is dispatched by its runtime type. A feature that is neither an
            // addition nor a subtraction is ignored, and any exception is logged against that
            // feature alone.
            foreach (var ismFeature in modifiedMember.Features)
                {
                try
                    {
                    var featureAddition = ismFeature as IsmFeatureAddition;
                    var featureSubtraction = ismFeature as IsmFeatureSubtraction;
                    if (featureAddition != null)
                        ProcessFeatureAddition(featureAddition, modifiedMember, modifiedElement);
                    else if (featureSubtraction != null)
                        ProcessFeatureSubtraction(featureSubtraction, modifiedMember, modifiedElement);
                    }
                catch (Exception ex)
                    {
                    LogException(ismFeature, ex);
                    }
                }
            }

        private void ProcessFeatureAddition(IsmFeatureAddition featureAddition, IsmSpanningMember modifiedMember, ECObjects.Instance.IECInstance modifiedElement)
            {
            // Every listed use and the default case take the same path, so all additions are
            // exported the same way whatever their use.
            switch (featureAddition.Use)
                {
                case IsmFeatureAdditionUse.Concentric:
                case IsmFeatureAdditionUse.Corbel:
                case IsmFeatureAdditionUse.HalfStep:
                case IsmFeatureAdditionUse.Nib:
                case IsmFeatureAdditionUse.Overall:
                case IsmFeatureAdditionUse.Overhang:
                case IsmFeatureAdditionUse.ReturnFacade:
                case IsmFeatureAdditionUse.Soffit:
                case IsmFeatureAdditionUse.StartingFrom:
                case IsmFeatureAdditionUse.Undefined:
                    AddFeatureAddition(featureAddition, modifiedMember, modifiedElement);
                    break;
                default:
                    AddFeatureAddition(featureAddition, modifiedMember, modifiedElement);
                    break;
                }
            }

        /// <summary>
        /// For a curve member the geometry is moved from the member's start coordinate system into
        /// global coordinates. Other spanning members, or a curve member without such a system,
        /// keep the geometry as given.
        /// </summary>
        private ECObjects.Instance.IECInstance AddFeatureAddition(IsmFeatureAddition featureAddition, IsmSpanningMember modifiedMember, ECObjects.Instance.IECInstance modifiedElement)
            {
            IsmVolume3D geometry = featureAddition.Geometry;

            IsmCurveMember curveMember = modifiedMember as IsmCurveMember;
            if (curveMember != null)
                {
                IsmCoordinateSystem3D cs = curveMember.CoordinateSystemAtStart();
                if (cs != null)
                    geometry = geometry.InGlobalCoordinates(cs);
                }

            // When no solid can be built, neither the projection element nor its relationship is
            // created.
            ECObjects.Instance.IECInstance productRepresentation = AddFeatureRepresentation(geometry, modifiedMember);
            if (productRepresentation == null)
                return null;

            ECObjects.Instance.IECInstance projectionElement = AddInstance("IfcProjectionElement");
            // Index -1 means the element's GlobalId is derived from the feature addition alone,
            // and the element is placed relative to the modified member's element.
            SetFeatureElementCommonData(projectionElement, productRepresentation, featureAddition, -1, modifiedElement);

            ECObjects.Instance.IECInstance relationship = AddInstance("IfcRelProjectsElementProperties");
            SetGlobalId(relationship, modifiedMember, featureAddition);
            SetOwnerHistory(relationship);
            AddRelationship("IfcRelProjectsElementProperties_RelatingElement", relationship, modifiedElement);
            AddRelationship("IfcRelProjectsElementProperties_RelatedFeatureElement", relationship, projectionElement);
            return projectionElement;
            }

        private void ProcessFeatureSubtraction(IsmFeatureSubtraction featureSubtraction, IsmSpanningMember modifiedMember, ECObjects.Instance.IECInstance modifiedElement)
            {
            // LineGroove and ReturnRecess are labelled "Opening". Every other use, including
            // values not listed here, is labelled "Recess".
            switch (featureSubtraction.Use)
                {
                case IsmFeatureSubtractionUse.LineGroove:
                case IsmFeatureSubtractionUse.ReturnRecess:
                    AddFeatureSubtraction(featureSubtraction, "Opening", modifiedMember, modifiedElement);
                    break;
                case IsmFeatureSubtractionUse.Concentric:
                case IsmFeatureSubtractionUse.HalfStep:
                case IsmFeatureSubtractionUse.Nib:
                case IsmFeatureSubtractionUse.Overall:
                case IsmFeatureSubtractionUse.PocketRecess:
                case IsmFeatureSubtractionUse.StartingFrom:
                case IsmFeatureSubtractionUse.Undefined:
                    AddFeatureSubtraction(featureSubtraction, "Recess", modifiedMember, modifiedElement);
                    break;
                default:
                    AddFeatureSubtraction(featureSubtraction, "Recess", modifiedMember, modifiedElement);
                    break;
                }
            }

        private ECObjects.Instance.IECInstance AddFeatureSubtraction(IsmFeatureSubtraction featureSubtraction, string objectType, IsmSpanningMember modifiedMember, ECObjects.Instance.IECInstance modifiedElement)
            {

            // The same start-coordinate-system transform as for additions is applied, and it must
            // run before the half-plane test so that the clipping plane is in global coordinates.
            IsmSpace3D geometry = featureSubtraction.Geometry;

            IsmCurveMember curveMember = modifiedMember as IsmCurveMember;
            if (curveMember != null)
                {
                IsmCoordinateSystem3D cs = curveMember.CoordinateSystemAtStart();
                if (cs != null)
                    geometry = geometry.InGlobalCoordinates(cs);
                }

            // Special case for half-plane subtractions:
            // intersect the modified member's body representation with the half-plane and replace the body representation.
            if (geometry is IsmHalfPlaneSpace3D)
                {
                // The clipping edits the member's body directly, so no opening element exists. The
                // method returns null, just as it does when geometry fails.
                AddClippingToMember((IsmHalfPlaneSpace3D)geometry, modifiedMember, modifiedElement);
                return null;
                }

            ECObjects.Instance.IECInstance productRepresentation = AddFeatureRepresentation(geometry, modifiedMember);
            if (productRepresentation == null)
                return null;

            ECObjects.Instance.IECInstance openingElement = AddInstance("IfcOpeningElement");
            SetFeatureElementCommonData(openingElement, productRepresentation, featureSubtraction, -1, modifiedElement);
            SetString(openingElement, "ObjectType", objectType);

            ECObjects.Instance.IECInstance relationship = AddInstance("IfcRelVoidsElementProperties");
            SetGlobalId(relationship, modifiedMember, featureSubtraction);
            SetOwnerHistory(relationship);
            AddRelationship("IfcRelVoidsElementProperties_RelatedOpeningElement", relationship, openingElement);
            AddRelationship("IfcRelVoidsElementProperties_RelatingBuildingElement", relationship, modifiedElement);
            return openingElement;
            }

        /// <summary>
        /// Builds a single solid from the 3D geometry and wraps it in a "Body" shape representation
        /// inside a product representation. A null geometry or a failed solid returns null before
        /// any shape representation is created.
        /// </summary>
        private ECObjects.Instance.IECInstance AddFeatureRepresentation(IsmSpace3D geometry, IsmMember member)
            {
            if (geometry == null)
                return null;
            ECObjects.Instance.IECInstance solidModel = AddSolidModel(geometry);
            if (solidModel == null)
                return null;

            ECObjects.Instance.IECInstance shapeRepresentation = AddInstance("IfcShapeRepresentation");
            SetContextOfItems(shapeRepresentation);
            SetString(shapeRepresentation, "RepresentationIdentifier", "Body");
            AddRelationship("IfcRepresentation_Items", shapeRepresentation, solidModel);
            // This runs after the solid has been linked, so the shape representation already holds
            // its item at that point.
            DetectShapeRepresentationType(shapeRepresentation);

            ECObjects.Instance.IECInstance productRepresentation = AddInstance("IfcProductRepresentation");
            AddRelationship("IfcProductRepresentation_Representations", productRepresentation, shapeRepresentation);
            return productRepresentation;
            }

        /// <summary>
        /// Replaces every swept-area solid or boolean clipping result found in the element's "Body"
        /// shape representations with a DIFFERENCE result against the half-space. A body that
        /// already holds a clipping result can therefore be clipped again. Non-body representations
        /// and other item classes are left untouched.
        /// </summary>
        private void AddClippingToMember(IsmHalfPlaneSpace3D halfPlaneSpace, IsmSpanningMember modifiedMember, ECObjects.Instance.IECInstance modifiedElement)
            {
            // When the element has no product representation, the method returns before the
            // half-space solid is created, so nothing is left over.
            ECObjects.Instance.IECInstance productRepresentation = FindRelationshipTarget(modifiedElement, "IfcProduct_Representation");
            if (productRepresentation == null)
                return;
            ECObjects.Schema.IECClass IfcShapeRepresentationClass = IfcSchema["IfcShapeRepresentation"];
            ECObjects.Schema.IECClass IfcSweptAreaSolidClass = IfcSchema["IfcSweptAreaSolid"];
            ECObjects.Schema.IECClass IfcBooleanClippingResultClass = IfcSchema["IfcBooleanClippingResult"];
            // One half-space solid is shared as the second operand of every clipped body in this
            // call.
            ECObjects.Instance.IECInstance halfPlaneSpaceModel = AddSolidModel(halfPlaneSpace);

            bool addedRepresentation = false;

            List<ECObjects.Instance.IECInstance> representations = FindRelationshipTargets(productRepresentation, "IfcProductRepresentation_Representations");
            foreach (ECObjects.Instance.IECInstance representation in representations)
                {
                if (!representation.ClassDefinition.Is(IfcShapeRepresentationClass))
                    continue;
                if (representation["RepresentationIdentifier"].StringValue != "Body")
                    continue;
                List<ECObjects.Instance.IECInstance> representationItems = FindRelationshipTargets(representation, "IfcRepresentation_Items");
                foreach (ECObjects.Instance.IECInstance representationItem in representationItems)
                    {
                    // Only solids of these two classes are clipped. Any other item in a body
                    // representation stays as it is.
                    if (!representationItem.ClassDefinition.Is(IfcSweptAreaSolidClass) && !representationItem.ClassDefinition.Is(IfcBooleanClippingResultClass))
                        continue;
                    // Found a body.
                    ECObjects.Instance.IECInstance clippedBody = AddBooleanResult("DIFFERENCE", representationItem, halfPlaneSpaceModel);
                    if (clippedBody != null)
                        {
                        addedRepresentation = true;
                        // The original item is unlinked from the representation, and the boolean
                        // result is linked in its place. RepresentationType is then set to
                        // "Clipping" to match the new item.
                        RemoveRelationship("IfcRepresentation_Items", representation, representationItem);
                        AddRelationship("IfcRepresentation_Items", representation, clippedBody);
                        SetString(representation, "RepresentationType", "Clipping");
                        }
                    }
                }

            // When nothing was clipped, the unused half-space solid is removed so that it is not
            // written out unreferenced.
            if (!addedRepresentation)
                RemoveInstance(halfPlaneSpaceModel);
            }
        #endregion

        /// <summary>
        /// Index -1 selects a GlobalId derived from the object alone. Any other index mixes in that
        /// number, so that one object's several features get separate ids. Feature elements are
        /// placed relative to their primary element and are not put into the spatial structure.
        /// Their relationship instances connect them to that element.
        /// </summary>
        private void SetFeatureElementCommonData(ECObjects.Instance.IECInstance featureElement, ECObjects.Instance.IECInstance productRepresentation, IsmObject ismObject, int index, ECObjects.Instance.IECInstance primaryElement)
            {
            if (index == -1)
                SetGlobalId(featureElement, ismObject);
            else
                SetGlobalId(featureElement, ismObject, index);
            SetOwnerHistory(featureElement);
            SetName(featureElement, ismObject);
            PlaceInProduct(featureElement, primaryElement);
            AddRelationship("IfcProduct_Representation", featureElement, productRepresentation);
            }

        /// <summary>
        /// Unlike feature elements, building elements are placed in the building and assigned to
        /// the spatial structure, using the ISM object.
        /// </summary>
        private void SetBuildingElementCommonData(ECObjects.Instance.IECInstance buildingElement, ECObjects.Instance.IECInstance productRepresentation, IsmObject ismObject)
            {
            SetGlobalId(buildingElement, ismObject);
            SetOwnerHistory(buildingElement);
            SetName(buildingElement, ismObject);
            PlaceInBuilding(buildingElement);
            AddRelationship("IfcProduct_Representation", buildingElement, productRepresentation);
            SetInSpatialStructure(buildingElement, ismObject);
            }

        #region Rebar
        private void ProcessRebar()
            {
            // The four rebar kinds are exported in a fixed order: parallel, perpendicular,
            // concentrated surface, then area surface. Each kind starts its own progress phase
            // sized to its list count.
            List<IsmParallelRebar> ismParallelRebars = m_model.GetParallelRebars();
            m_modelWriter.Progress.StartPhase(Resources.Progress_ExpParallelRebars, ismParallelRebars.Count);
            foreach (IsmParallelRebar rebar in ismParallelRebars)
                {
                try
                    {
                    // The counter is advanced before the bar is added, so a bar that throws or is
                    // skipped still counts toward the phase total.
                    m_modelWriter.Progress.IncPahseCounter();
                    AddParallelRebar(rebar);
                    }
                catch (Exception ex)
                    {
                    LogException(rebar, ex);
                    }
                }

            List<IsmPerpendicularRebar> perpendicularRebars = m_model.GetPerpendicularRebars();
            m_modelWriter.Progress.StartPhase(Resources.Progress_ExpPerpendicularRebars, perpendicularRebars.Count);
            foreach (IsmPerpendicularRebar rebar in perpendicularRebars)
                {
                try
                    {
                    m_modelWriter.Progress.IncPahseCounter();
                    AddPerpendicularRebar(rebar);
                    }
                catch (Exception ex)
                    {
                    LogException(rebar, ex);
                    }
                }

            List<IsmConcentratedSurfaceRebar> concentratedSurfaceRebars = m_model.GetConcentratedSurfaceRebars();
            m_modelWriter.Progress.StartPhase(Resources.Progress_ExpSurfRebars, concentratedSurfaceRebars.Count);
            foreach (IsmConcentratedSurfaceRebar rebar in concentratedSurfaceRebars)
                {
                try
                    {
                    m_modelWriter.Progress.IncPahseCounter();
                    AddConcentratedSurfaceRebar(rebar);
                    }
                catch (Exception ex)
                    {
                    LogException(rebar, ex);
                    }
                }

            List<IsmAreaSurfaceRebar> areaSurfaceRebars = m_model.GetAreaSurfaceRebars();
            m_modelWriter.Progress.StartPhase(Resources.Progress_ExpAreaRebars, areaSurfaceRebars.Count);
            foreach (IsmAreaSurfaceRebar rebar in areaSurfaceRebars)
                {
                try
                    {
                    m_modelWriter.Progress.IncPahseCounter();
                    AddAreaSurfaceRebar(rebar);
                    }
                catch (Exception ex)
                    {
                    LogException(rebar, ex);
                    }
                }
            }

        private ECObjects.Instance.IECInstance AddParallelRebar(IsmParallelRebar parallelRebar)
            {
            // Geometry is generated from the rebar's EC instance. Unusable geometry returns null
            // without creating any IFC instance or logging anything.
            IsmParallelRebarGeometry rebarGeometry = IsmRebarGeometryBuilder.GenerateParallelRebarGeometry(parallelRebar.EcInstance);
            if (!rebarGeometry.IsUseable)
                return null;
            return AddParallelBarSet(rebarGeometry, parallelRebar);
            }

        private ECObjects.Instance.IECInstance AddParallelBarSet(IsmParallelRebarGeometry geometry, IsmParallelRebar parallelRebar)
            {
            // Zero curves means there are no bars to draw, so the method returns before any unit
            // conversion or instance creation.
            List<IsmCurve3D> curves = geometry.DetailedGlobalBarGeometries();
            int numberOfBars = curves.Count;
            if (numberOfBars <= 0)
                return null;

            // Scale from meters to document units.
            double metersToModelUnitsScale = IsmUnits.OneMeterInApiUnits();
            // Both the diameter and the curves are scaled by the same factor. For example, if one
            // meter were 1000 API units, a 0.02 m bar would become 20 units in diameter, and a
            // radius of 10 would be passed on.
            double BarDiameter = geometry.BarDiameter * metersToModelUnitsScale;
            List<IsmCurve3D> scaledGlobalBars = IsmCurve3D.ScaleCurves(curves, metersToModelUnitsScale);

            // When the bar representation cannot be built, no IfcReinforcingBar is created.
            ECObjects.Instance.IECInstance productRepresentation = AddBarProductRepresentation(scaledGlobalBars, BarDiameter / 2.0);
            if (productRepresentation == null)
                return null;

            ECObjects.Instance.IECInstance reinforcingBar = AddInstance("IfcReinforcingBar");
            SetReinforcingBarCommonData(reinforcingBar, productRepresentation, parallelRebar);
            return reinforcingBar;
            }

        private ECObjects.Instance.IECInstance AddPerpendicularRebar(IsmPerpendicularRebar perpendicularRebar)
            {
            // The same rule applies as for parallel rebar: unusable geometry produces nothing.
            IsmPerpendicularRebarGeometry rebarGeometry = IsmRebarGeometryBuilder.GeneratePerpendicularRebarGeometry(perpendicularRebar.EcInstance);
            if (!rebarGeometry.IsUseable)
                return null;
            return AddPerpendicularBarSet(rebarGeometry, perpendicularRebar);
            }

        private ECObjects.Instance.IECInstance AddPerpendicularBarSet(IsmPerpendicularRebarGeometry geometry, IsmPerpendicularRebar perpendicularRebar)
            {
            // This is the same curve-based path as for parallel bar sets, so any change to one
            // should probably be mirrored in the other.
            List<IsmCurve3D> curves = geometry.DetailedGlobalBarGeometries();
            int numberOfBars = curves.Count;
            if (numberOfBars <= 0)
                return null;

            // Scale from meters to document units.
            double metersToModelUnitsScale = IsmUnits.OneMeterInApiUnits();
            // The diameter is converted from meters to API units before it is halved to give the
            // bar radius.
            double BarDiameter = geometry.BarDiameter * metersToModelUnitsScale;
            List<IsmCurve3D> scaledGlobalBars = IsmCurve3D.ScaleCurves(curves, metersToModelUnitsScale);

            ECObjects.Instance.IECInstance productRepresentation = AddBarProductRepresentation(scaledGlobalBars, BarDiameter / 2.0);
            if (productRepresentation == null)
                return null;

            ECObjects.Instance.IECInstance reinforcingBar = AddInstance("IfcReinforcingBar");
            SetReinforcingBarCommonData(reinforcingBar, productRepresentation, perpendicularRebar);
            return reinforcingBar;
            }

        private ECObjects.Instance.IECInstance AddConcentratedSurfaceRebar(IsmConcentratedSurfaceRebar concentratedSurfaceRebar)
            {
            // Concentrated surface rebar is checked for usable geometry first, just like the two
            // kinds above, before its bar set is built.
            IsmConcentratedSurfaceRebarGeometry rebarGeometry = IsmRebarGeometryBuilder.GenerateConcentratedSurfaceRebarGeometry(concentratedSurfaceRebar.EcInstance);
            if (!rebarGeometry.IsUseable)
                return null;
            return AddConcentratedSurfaceBarSet(rebarGeometry, concentratedSurfaceRebar);
            }
        #endregion
        }
    }
