/*
 * Supports member features: FeatureAddition and FeatureSubtraction instances related to a member
 * through Feature_Member. One part builds query criteria and finds members affected by changed
 * features. The other part wraps the shared MemberFeaturesManager singleton, so the expected order
 * is LoadMemberFeatures while nothing is loaded, then GetMemberFeatures or
 * ApplyFeatureSubtractions, then UnloadMemberFeatures. The two query methods return null or false
 * when no features are loaded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.GeometryNET;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    /// <summary>
    /// Stateless apart from the MemberFeaturesManager singleton it delegates to.
    /// </summary>
    internal class FeaturesHelper
    {
        /// <summary>
        /// Set up the bindings the DgnQuery needs in order to find the relevant Feature instances related to a solidMember.
        /// </summary>
        public static List<RelatedInstanceSelectCriteria> SetupRelatedInstancesSelection(IECSchema ismSchema)
        {
            // Capacity two fits the at most two top-level criteria, one for additions and one for
            // subtractions.
            List<RelatedInstanceSelectCriteria> criteria = new List<RelatedInstanceSelectCriteria>(2);

            // Features to be added.
            RelatedInstanceSelectCriteria featureAdditionCriteria = DgnQueryHelper.SetupRelatedInstanceSelection(ismSchema, IsmSchemaConstants.Feature_Member, false, IsmSchemaConstants.FeatureAddition, false, true);
            // A criterion that cannot be built is left out rather than failing the whole setup.
            // The returned list can therefore hold one entry or none.
            if (null != featureAdditionCriteria)
            {
                criteria.Add(featureAdditionCriteria);

                // Do not forget the Features' Materials...
                RelatedInstanceSelectCriteria materialCriteria = DgnQueryHelper.SetupRelatedInstanceSelection(ismSchema, IsmSchemaConstants.FeatureAddition_Material, true, IsmSchemaConstants.Material, true, false);
                if (null != materialCriteria)
                {
                    // Material selection is nested under the addition criterion, so materials are
                    // fetched through their feature. Subtractions get no material.
                    featureAdditionCriteria.SelectedRelatedInstances.Add(materialCriteria);
                }
            }

            // Features to be subtracted.
            RelatedInstanceSelectCriteria featureSubtractionCriteria = DgnQueryHelper.SetupRelatedInstanceSelection(ismSchema, IsmSchemaConstants.Feature_Member, false, IsmSchemaConstants.FeatureSubtraction, false, true);
            if (null != featureSubtractionCriteria)
            {
                criteria.Add(featureSubtractionCriteria);
            }

            // Finish
            return criteria;

        } // SetupRelatedInstancesSelection()


        /// <summary>
        /// Returns the ids of members related to feature instances whose geometry or priority
        /// changed, or whose material relationship changed for additions. Returns null when no such
        /// feature changed.
        /// </summary>
        public static List<string> FindMembersImpactedByChangedFeatures(ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema, string memberClassName)
        {
            // The trick here is that we need to look at both the Feature instances added and subtracted, but we don't know
            // whether they are both the same type or not.  For more efficient access, we're going to have to look in two 
            // different places.

            // Feature Additions...
            ChangeSetHelper.InstancesToFind featureAdditions = new ChangeSetHelper.InstancesToFind(ChangeSetHelper.InstanceChangeState.Modified);
            featureAdditions.ClassNames.Add(IsmSchemaConstants.FeatureAddition);
            // Only the listed properties count, so changes to other feature properties do not mark
            // members as impacted.
            featureAdditions.AnyModifiedProperty = false;
            featureAdditions.PropertyNames.Add(IsmSchemaConstants.Geometry);
            featureAdditions.PropertyNames.Add(IsmSchemaConstants.Priority);
            featureAdditions.RelationshipNames.Add(IsmSchemaConstants.FeatureAddition_Material);

            // Solid members which might have changed...
            List<string> memberInstanceIds = new List<string>();

            IList<string> featureAdditionInstanceIds = ChangeSetHelper.FindInstances(changeSet, featureAdditions);
            if (null != featureAdditionInstanceIds && 0 < featureAdditionInstanceIds.Count)
            {
                // Despite its name, this list holds feature ids until the final query maps them to
                // members.
                memberInstanceIds.AddRange(featureAdditionInstanceIds);
            }

            // Feature Subtractions...
            ChangeSetHelper.InstancesToFind featureSubtractions = new ChangeSetHelper.InstancesToFind(ChangeSetHelper.InstanceChangeState.Modified);
            featureSubtractions.ClassNames.Add(IsmSchemaConstants.FeatureSubtraction);
            featureSubtractions.AnyModifiedProperty = false;
            featureSubtractions.PropertyNames.Add(IsmSchemaConstants.Geometry);
            featureSubtractions.PropertyNames.Add(IsmSchemaConstants.Priority);

            IList<string> featureSubtractionInstanceIds = ChangeSetHelper.FindInstances(changeSet, featureSubtractions);
            if (null != featureSubtractionInstanceIds && 0 < featureSubtractionInstanceIds.Count)
            {
                memberInstanceIds.AddRange(featureSubtractionInstanceIds);
            }

            // This returns null rather than an empty list, so callers must handle null.
            if (0 == memberInstanceIds.Count)
            {
                // Nothing of interest.
                return null;
            }

            // Now go find the related member instances.
            return DgnQueryHelper.FindRelatedInstances(memberInstanceIds, dgnModel, ismSchema, IsmSchemaConstants.Feature_Member, true, memberClassName, false, true);

        } // FindMembersImpactedByChangedFeatures()


        public static void LoadMemberFeatures(DgnModel dgnModel, IECInstance member, ref DTransform3d toWorld)
        {
            // Loading while features are already active is treated as a programming error, since
            // the singleton holds one member's features at a time.
            Debug.Assert(!MemberFeaturesManager.GetInstance().IsActive);

            List<IECInstance> relatedFeatures = RelationshipHelper.FindRelatedInstances(member, IsmSchemaConstants.Feature_Member, true);

            // toWorld is passed through to the manager and is not used here.
            MemberFeaturesManager.GetInstance().LoadFeatures(dgnModel, relatedFeatures, ref toWorld);

        } // LoadMemberFeatures()


        public static bool AreMemberFeaturesLoaded()
        {
            return MemberFeaturesManager.GetInstance().IsActive;
        }


        public static List<IECInstance> GetMemberFeatures()
        {
            if (!AreMemberFeaturesLoaded())
            {
                return null;
            }

            // Returns the manager's own list, so changes to it affect the loaded state.
            return MemberFeaturesManager.GetInstance().FeatureInstances;
        }


        /// <summary>
        /// Returns false without touching memberSolids when no features are loaded.
        /// </summary>
        public static unsafe bool ApplyFeatureSubtractions(Bentley.bentley_containers.SolidVector* memberSolids)
        {
            if (!AreMemberFeaturesLoaded())
            {
                return false;
            }

            return MemberFeaturesManager.GetInstance().ApplySubtractions (memberSolids);
        }

        /// <summary>
        /// Called unconditionally, so the check for whether features are loaded is left to the
        /// manager.
        /// </summary>
        public static void UnloadMemberFeatures()
        {
            MemberFeaturesManager.GetInstance().UnloadFeatures();
        }
    } // FeaturesHelper
}
