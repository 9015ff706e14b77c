/*
 * Produces graphics for surface member instances and decides which members must be redrawn after a
 * change set. FindWhatNeedsUpdating collects IDs of members that changed directly. It adds members
 * reached through moved openings, changed modifiers, deck changes that affect a material, and
 * changed features. GetRelatedInstancesCriteria builds, once per producer, the query tree that
 * loads a member with its materials, openings, modifiers (with their materials) and features.
 * GetDependentInstances returns modifiers and loaded member features, and
 * NotifyProcessedDependentInstances unloads those features afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using Bentley.ECSystem;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Extensibility;

using Bentley.Geometry;
using Bentley.Geometry.Common;

using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET.Elements;

using Bentley.Structural.Ism.Api;
using Bentley.Structural.Ism.GeometryUtils;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
  {
  [ECExtension]
  public partial class IsmSurfaceMemberGraphics : IsmGraphicsProducer, IIsmRootInstanceGraphicsProducer
    {
    /// <summary>
    /// Built on the first GetRelatedInstancesCriteria call from the schema passed then; later calls
    /// return it unchanged, whatever schema they pass.
    /// </summary>
    private SelectCriteria m_relatedInstanceCriteria;

    public override string ECClassName
      {
      get { return IsmSchemaConstants.SurfaceMember; }
      }
    public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer
      {
      get { return this; }
      }

    /// <summary>
    /// Rebuilds from the instance on every call without reading existingEh or changeSet; the choice
    /// of which members to update is made in FindWhatNeedsUpdating.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual unsafe bool UpdateGraphicRepresentation (DgnPlatform.EditElementHandle* eeh, DgnPlatform.ElementHandle* existingEh, DgnModel dgnModel, IECInstance instance, ChangeSet changeSet)
      {
      return CreateGraphicRepresentation (eeh, dgnModel, instance);
      }

    /// <summary>
    /// Returns IDs of surface members to regenerate. Direct hits are new or modified members with a
    /// change in one of the listed properties or relationships; indirect hits come from openings,
    /// modifiers, deck-affected materials and features. Both sets are united when non-empty,
    /// indirect hits alone are de-duplicated, and with no indirect hits the direct list is returned
    /// as is, possibly null.
    /// </summary>
    public virtual IList <string> FindWhatNeedsUpdating (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
      {
      ChangeSetHelper.InstancesToFind whatToFind1 = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.NewOrModified);
      whatToFind1.ClassNames.Add (this.ECClassName);
      // With AnyModifiedProperty off, the match is limited to the property names listed below.
      whatToFind1.AnyModifiedProperty = false;
      // Capacity 7 matches the seven property names added next.
      whatToFind1.PropertyNames.Capacity = 7;
      whatToFind1.PropertyNames.Add (IsmSchemaConstants.Location);
      whatToFind1.PropertyNames.Add (IsmSchemaConstants.PlacementSurface);
      whatToFind1.PropertyNames.Add (IsmSchemaConstants.Thickness);
      whatToFind1.PropertyNames.Add (IsmSchemaConstants.Offset);
      whatToFind1.PropertyNames.Add (IsmSchemaConstants.RAxisOrientation);
      whatToFind1.PropertyNames.Add (IsmSchemaConstants.SystemKind);
      whatToFind1.PropertyNames.Add (IsmSchemaConstants.Use);
      // A changed material, opening, modifier or feature relationship also counts as a direct
      // change to the member.
      whatToFind1.RelationshipNames.Add (IsmSchemaConstants.SurfaceMember_Material);
      whatToFind1.RelationshipNames.Add (IsmSchemaConstants.SurfaceMemberOpening_SurfaceMember);
      whatToFind1.RelationshipNames.Add (IsmSchemaConstants.SurfaceMemberModifier_SurfaceMember);
      whatToFind1.RelationshipNames.Add (IsmSchemaConstants.Feature_Member);

      IList <string> current = ChangeSetHelper.FindInstances (changeSet, whatToFind1);

      List <string> impactedInstanceIds = new List <string>();

      // Materials are found first because the deck-affected material IDs feed both the modifier
      // search and the member-by-material lookup below.
      IList <string> materialIds = FindMaterialsImpactedByChangedSteelDeck (changeSet, dgnModel, ismSchema);

      IList <string> impactedMemberIds = FindMembersImpactedByChangedOpenings (changeSet, dgnModel, ismSchema);
      if (null != impactedMemberIds && 0 < impactedMemberIds.Count)
        impactedInstanceIds.AddRange (impactedMemberIds);

      impactedMemberIds = FindMembersImpactedByChangedModifiers (changeSet, dgnModel, ismSchema, materialIds);
      if (null != impactedMemberIds && 0 < impactedMemberIds.Count)
        impactedInstanceIds.AddRange (impactedMemberIds);

      if (null != materialIds && 0 < materialIds.Count)
        {
        // Finds the surface members related to the affected materials through
        // SurfaceMember_Material.
        impactedMemberIds = DgnQueryHelper.FindRelatedInstances (materialIds, dgnModel, ismSchema, IsmSchemaConstants.SurfaceMember_Material, false, IsmSchemaConstants.SurfaceMember, false, false);
        if (null != impactedMemberIds && 0 < impactedMemberIds.Count)
          impactedInstanceIds.AddRange (impactedMemberIds);
        }

      // FeaturesHelper is given this class name so the features it reports are matched to surface
      // members.
      IList <String> featureMembers = FeaturesHelper.FindMembersImpactedByChangedFeatures (changeSet, dgnModel, ismSchema, this.ECClassName);
      if (null != featureMembers && 0 < featureMembers.Count)
        impactedInstanceIds.AddRange (featureMembers);

      // Example: current {A, B} with impacted {B, C, C} gives {A, B, C}; current empty with
      // impacted {C, C} gives {C}; with impacted empty, current is returned unchanged.
      if (null != impactedInstanceIds && 0 != impactedInstanceIds.Count)
        {
        if (null != current && 0 != current.Count)
          return current.Union (impactedInstanceIds).ToList <string>();

        return impactedInstanceIds.Distinct <string>().ToList <string>();
        }

      return current;
      }

    /// <summary>
    /// The tree holds member materials, openings, and modifiers at the root, with each modifier
    /// nesting its own materials, and feature selections added last. Any sub-selection the helper
    /// returns as null is left out.
    /// </summary>
    public virtual SelectCriteria GetRelatedInstancesCriteria (IECSchema ismSchema)
      {
      if (null == m_relatedInstanceCriteria)
        {
        m_relatedInstanceCriteria = new SelectCriteria (true);

        List<RelatedInstanceSelectCriteria>  selectedMaterialCriteria = SetupRelatedMaterialSelection (ismSchema, IsmSchemaConstants.SurfaceMember_Material);
        m_relatedInstanceCriteria.SelectedRelatedInstances.AddRange (selectedMaterialCriteria);

        RelatedInstanceSelectCriteria selectOpening = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, IsmSchemaConstants.SurfaceMemberOpening_SurfaceMember, false, IsmSchemaConstants.SurfaceMemberOpening, false, true);
        if (null != selectOpening)
          m_relatedInstanceCriteria.SelectedRelatedInstances.Add (selectOpening);

        RelatedInstanceSelectCriteria selectModifier = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, IsmSchemaConstants.SurfaceMemberModifier_SurfaceMember, false, IsmSchemaConstants.SurfaceMemberModifier, false, true);
        if (null != selectModifier)
          {
          m_relatedInstanceCriteria.SelectedRelatedInstances.Add (selectModifier);

          // Modifier materials hang under the modifier selection, not the root, so they are loaded
          // for each related modifier.
          selectedMaterialCriteria = SetupRelatedMaterialSelection (ismSchema, IsmSchemaConstants.SurfaceMemberModifier_Material);
          selectModifier.SelectedRelatedInstances.AddRange (selectedMaterialCriteria);
          }

        // Feature selections sit at the root, next to the material, opening and modifier
        // selections.
        List<RelatedInstanceSelectCriteria> featuresCriteria = FeaturesHelper.SetupRelatedInstancesSelection (ismSchema);
        m_relatedInstanceCriteria.SelectedRelatedInstances.AddRange (featuresCriteria);
        }

      return m_relatedInstanceCriteria;
      }

    /// <summary>
    /// Modifiers come first, followed by the member features that FeaturesHelper holds, which are
    /// not filtered by this instance. When either list is null or empty the other is returned
    /// alone, and that list can be null.
    /// </summary>
    public virtual List <IECInstance> GetDependentInstances (IECInstance instance)
      {
      List <IECInstance> modifiers = RelationshipHelper.FindRelatedInstances (instance, IsmSchemaConstants.SurfaceMemberModifier_SurfaceMember, true);
      List <IECInstance> members = FeaturesHelper.GetMemberFeatures();
      if (null != members && 0 != members.Count)
        {
        if (null != modifiers && 0 != modifiers.Count)
          return modifiers.Concat<IECInstance> (members).ToList <IECInstance>();

        return members;
        }

      return modifiers;
      }
    public virtual void NotifyProcessingDependentInstances ()
    {
    }
    /// <summary>
    /// Unloads the member features that GetDependentInstances handed out.
    /// </summary>
    public virtual void NotifyProcessedDependentInstances ()
      {
      FeaturesHelper.UnloadMemberFeatures();
      }

    /// <summary>
    /// Only openings whose Location changed count. Returns null when there are none; otherwise
    /// returns the surface members linked to them through SurfaceMemberOpening_SurfaceMember.
    /// </summary>
    IList <string> FindMembersImpactedByChangedOpenings (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
      {
      ChangeSetHelper.InstancesToFind whatToFind = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.Modified);
      whatToFind.ClassNames.Add (IsmSchemaConstants.SurfaceMemberOpening);
      whatToFind.AnyModifiedProperty = false;
      whatToFind.PropertyNames.Add(IsmSchemaConstants.Location);

      IList <string> openings = ChangeSetHelper.FindInstances (changeSet, whatToFind);
      if (null != openings && 0 != openings.Count)
        {
        // find the SurfaceMembers that comprise an impacted member.
        return DgnQueryHelper.FindRelatedInstances (openings, dgnModel, ismSchema, IsmSchemaConstants.SurfaceMemberOpening_SurfaceMember, true, IsmSchemaConstants.SurfaceMember, false, true);
        }

      return null;
      }

    /// <summary>
    /// Collects modifiers whose priority, geometry properties or material link changed, plus
    /// modifiers whose material is in modifiedDeckMaterials. The union keeps each modifier once.
    /// Returns null when none are found; otherwise returns the surface members those modifiers are
    /// attached to.
    /// </summary>
    IList <string> FindMembersImpactedByChangedModifiers (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema, IList <string> modifiedDeckMaterials)
      {
      List <string> impactingIds = new List <string>();

      ChangeSetHelper.InstancesToFind instancesToFind = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.Modified);
      instancesToFind.ClassNames.Add(IsmSchemaConstants.SurfaceMemberModifier);
      instancesToFind.AnyModifiedProperty = false;
      // Capacity 6 matches the six property names added next.
      instancesToFind.PropertyNames.Capacity = 6;
      instancesToFind.PropertyNames.Add(IsmSchemaConstants.ModificationPriority);
      instancesToFind.PropertyNames.Add(IsmSchemaConstants.Location);
      instancesToFind.PropertyNames.Add(IsmSchemaConstants.PlacementSurface);
      instancesToFind.PropertyNames.Add(IsmSchemaConstants.Thickness);
      instancesToFind.PropertyNames.Add(IsmSchemaConstants.Offset);
      instancesToFind.PropertyNames.Add(IsmSchemaConstants.RAxisOrientation);
      instancesToFind.RelationshipNames.Add(IsmSchemaConstants.SurfaceMemberModifier_Material);

      IList <string> instanceIds = ChangeSetHelper.FindInstances (changeSet, instancesToFind);
      if (null != instanceIds && 0 < instanceIds.Count)
          impactingIds.AddRange (instanceIds);

      if (null != modifiedDeckMaterials && 0 < modifiedDeckMaterials.Count)
        {
        instanceIds = DgnQueryHelper.FindRelatedInstances (modifiedDeckMaterials, dgnModel, ismSchema, IsmSchemaConstants.SurfaceMemberModifier_Material, false, IsmSchemaConstants.SurfaceMemberModifier, false, false);
        if (null != instanceIds && 0 < instanceIds.Count)
          impactingIds = impactingIds.Union (instanceIds).ToList <string>();
        }

      if (0 == impactingIds.Count)
        return null;

      // find the SurfaceMembers that comprise an impacted member.
      return DgnQueryHelper.FindRelatedInstances (impactingIds, dgnModel, ismSchema, IsmSchemaConstants.SurfaceMemberModifier_SurfaceMember, true, IsmSchemaConstants.SurfaceMember, false, true);
      }

    /// <summary>
    /// Returns composite decks whose steel-deck link changed and composite decks holding a steel
    /// deck whose depth or profile changed, plus those steel decks; the list is never null but may
    /// be empty. Example: deck D1 relinked and steel deck S1 (held by D2) deepened give {D1} united
    /// with {D2}, then S1 appended, so {D1, D2, S1}.
    /// </summary>
    IList <string> FindMaterialsImpactedByChangedSteelDeck (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
      {
      List <string> impactingIds = new List <string>();

      // look through changes to CompositeDecks to find shifts between StandardSteelDeck or SineWaveSteelDeck.
      ChangeSetHelper.InstancesToFind whatToFind1 = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.Modified);
      whatToFind1.ClassNames.Add (IsmSchemaConstants.CompositeDeck);
      whatToFind1.AnyModifiedProperty = false;
      whatToFind1.RelationshipNames.Add (IsmSchemaConstants.CompositeDeck_SteelDeck);

      IList <string> impactedInstanceIds = ChangeSetHelper.FindInstances (changeSet, whatToFind1);
      if (null != impactedInstanceIds && 0 < impactedInstanceIds.Count)
        impactingIds.AddRange (impactedInstanceIds);

      // look through changes to SteelDecks to find depth changes or shifts to or from CustomSteelDeck.
      List <string> impactedSteelDeckIds = new List <string>();

      ChangeSetHelper.InstancesToFind whatToFind2 = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.Modified);
      whatToFind2.ClassNames.Add (IsmSchemaConstants.StandardSteelDeck);
      whatToFind2.ClassNames.Add (IsmSchemaConstants.SineWaveSteelDeck);
      whatToFind2.AnyModifiedProperty = false;
      whatToFind2.PropertyNames.Add (IsmSchemaConstants.Depth);

      impactedInstanceIds = ChangeSetHelper.FindInstances (changeSet, whatToFind2);
      if (null != impactedInstanceIds && 0 < impactedInstanceIds.Count)
        impactedSteelDeckIds.AddRange (impactedInstanceIds);

      ChangeSetHelper.InstancesToFind whatToFind3 = new ChangeSetHelper.InstancesToFind (ChangeSetHelper.InstanceChangeState.Modified);
      whatToFind3.ClassNames.Add (IsmSchemaConstants.CustomSteelDeck);
      whatToFind3.AnyModifiedProperty = false;
      whatToFind3.PropertyNames.Add (IsmSchemaConstants.Profile);

      impactedInstanceIds = ChangeSetHelper.FindInstances (changeSet, whatToFind3);
      if (null != impactedInstanceIds && 0 < impactedInstanceIds.Count)
        impactedSteelDeckIds.AddRange (impactedInstanceIds);

      if (null != impactedSteelDeckIds && 0 < impactedSteelDeckIds.Count)
        {
        impactedInstanceIds = DgnQueryHelper.FindRelatedInstances (impactedSteelDeckIds, dgnModel, ismSchema, IsmSchemaConstants.CompositeDeck_SteelDeck, false, IsmSchemaConstants.CompositeDeck, false, false);
        if (null != impactedInstanceIds && 0 < impactedInstanceIds.Count)
          impactingIds = impactingIds.Union (impactedInstanceIds).ToList <string>();

        // The changed steel decks are appended after their composite decks.
        impactingIds.AddRange (impactedSteelDeckIds);
        }

      return impactingIds;
      }

    /// <summary>
    /// Builds one related-instance selection for each material class reachable through the given
    /// relationship and skips any the helper returns as null. The capacity of 8 matches the eight
    /// candidates. A composite deck also gets a nested selection of its steel deck through
    /// CompositeDeck_SteelDeck.
    /// </summary>
    List <RelatedInstanceSelectCriteria> SetupRelatedMaterialSelection (IECSchema ismSchema, string materialRelationshipName)
      {
      List <RelatedInstanceSelectCriteria> list = new List <RelatedInstanceSelectCriteria>(8);

      RelatedInstanceSelectCriteria selectConcrete = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, materialRelationshipName, true, IsmSchemaConstants.Concrete, false, false);
      if (null != selectConcrete)
        list.Add (selectConcrete);

      RelatedInstanceSelectCriteria selectMasonry = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, materialRelationshipName, true, IsmSchemaConstants.Masonry, false, false);
      if (null != selectMasonry)
        list.Add (selectMasonry);

      RelatedInstanceSelectCriteria selectTimber = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, materialRelationshipName, true, IsmSchemaConstants.Timber, false, false);
      if (null != selectTimber)
        list.Add (selectTimber);

      RelatedInstanceSelectCriteria selectSteel = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, materialRelationshipName, true, IsmSchemaConstants.Steel, false, false);
      if (null != selectSteel)
        list.Add (selectSteel);

      RelatedInstanceSelectCriteria selectAluminum = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, materialRelationshipName, true, IsmSchemaConstants.Aluminum, false, false);
      if (null != selectAluminum)
        list.Add (selectAluminum);

      RelatedInstanceSelectCriteria selectOtherMaterial = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, materialRelationshipName, true, IsmSchemaConstants.OtherMaterial, false, false);
      if (null != selectOtherMaterial)
        list.Add (selectOtherMaterial);

      // Steel deck is requested with both trailing flags set, unlike concrete through other
      // material, which pass false for both.
      RelatedInstanceSelectCriteria selectSteelDeck = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, materialRelationshipName, true, IsmSchemaConstants.SteelDeck, true, true);
      if (null != selectSteelDeck)
        list.Add (selectSteelDeck);

      RelatedInstanceSelectCriteria selectCompositeDeck = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, materialRelationshipName, true, IsmSchemaConstants.CompositeDeck, false, true);
      if (null != selectCompositeDeck)
        {
        list.Add (selectCompositeDeck);

        RelatedInstanceSelectCriteria selectSteelDeck2 = DgnQueryHelper.SetupRelatedInstanceSelection (ismSchema, IsmSchemaConstants.CompositeDeck_SteelDeck, true, IsmSchemaConstants.SteelDeck, true, true);
        if (null != selectSteelDeck2)
          selectCompositeDeck.SelectedRelatedInstances.Add (selectSteelDeck2);
        }

      return list;
      }
    }
  }
