/*
 * Rewrites the sections of an ISM model so that they line up with the sections of its shadow
 * model, and moves every user of a replaced section onto its replacement. Per-type worklists are
 * built from both models. Each regular section is first looked up by Id among the shadow sections.
 * Table sections are then paired by catalog strings, and the other kinds by type-specific
 * geometric comparison under distance, thickness and angle tolerances, narrowed by a bisection
 * when several candidates fit. A chosen shadow section is recreated in the model, or an existing
 * object with its Id is reused; ReplaceSection then repoints curve members, built-up components
 * and varying segments, and the regular section is removed. Resolved sections drop out of the
 * worklists, so the order of the passes decides which shadow type wins.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Holds no state of its own. Every method works only on the lists and the model handed to it,
    /// so concurrent calls share nothing here beyond the models they are given.
    /// </summary>
    public static class IsmSectionShadowMapper
    {
        /// <summary>
        /// The three tolerances are absolute limits for the geometric comparisons, and they also
        /// bound the bisection in FindBestSectionMatch. The table-section identity pass ignores
        /// them and compares with zero tolerances. Throws when model is null. Returns without
        /// touching anything when the model has no shadow model.
        /// </summary>
        public static void MakeSectionsShadowModelCompatible(IsmModel model, double distanceTolerance, double thicknessTolerance, double angleTolerance)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model cannot be null");
            }

            // With no shadow model there is nothing to match against, so the model is left exactly
            // as it was.
            IsmModel shadowModel = model.ShadowModel;
            if (shadowModel == null)
            {
                return;
            }

            // Each regular list serves as a mutable worklist. The helpers call RemoveAt on entries
            // that are resolved, so a section matched in one pass is not offered to any later
            // pass, and the same list object is shared by every call below that names it.
            IList<IsmObject> regularTableSections = model.GetObjects(IsmObjectType.TableSection);
            IList<IsmObject> regularFixedParametricSections = model.GetObjects(IsmObjectType.FIXED_PARAMETRIC_SECTION);
            IList<IsmObject> regularCustomSections = model.GetObjects(IsmObjectType.CustomSection);
            IList<IsmObject> regularBuiltUpSections = model.GetObjects(IsmObjectType.BuiltUpSection);
            IList<IsmObject> regularVaryingSections = model.GetObjects(IsmObjectType.VaryingSection);

            // The shadow lists are only read here. Shadow sections are never removed, so one
            // shadow section can be picked as the match for several regular sections.
            IList<IsmObject> shadowTableSections = shadowModel.GetObjects(IsmObjectType.TableSection);
            IList<IsmObject> shadowFixedParametricSections = shadowModel.GetObjects(IsmObjectType.FIXED_PARAMETRIC_SECTION);
            IList<IsmObject> shadowCustomSections = shadowModel.GetObjects(IsmObjectType.CustomSection);
            IList<IsmObject> shadowBuiltUpSections = shadowModel.GetObjects(IsmObjectType.BuiltUpSection);
            IList<IsmObject> shadowVaryingSections = shadowModel.GetObjects(IsmObjectType.VaryingSection);

            // The identity pass runs before any geometric pass. Table sections it resolves are
            // removed from regularTableSections, so the three geometric passes that follow only
            // see table sections that catalog matching could not place.
            MakeTableSectionsShadowModelCompatible(regularTableSections, shadowTableSections, model);

            // Each regular type is tried first against the shadow sections of its own type and
            // then against other types. Because resolved entries leave the worklist, the first
            // pass that produces a match decides the replacement. For example, a custom section
            // that matches both a shadow custom section and a shadow table section gets the custom
            // one, since that pass runs first.
            MakeSectionsShadowModelCompatible(regularTableSections, shadowTableSections, model, distanceTolerance, thicknessTolerance, angleTolerance);
            MakeSectionsShadowModelCompatible(regularTableSections, shadowFixedParametricSections, model, distanceTolerance, thicknessTolerance, angleTolerance);
            MakeSectionsShadowModelCompatible(regularTableSections, shadowCustomSections, model, distanceTolerance, thicknessTolerance, angleTolerance);

            MakeSectionsShadowModelCompatible(regularFixedParametricSections, shadowFixedParametricSections, model, distanceTolerance, thicknessTolerance, angleTolerance);
            MakeSectionsShadowModelCompatible(regularFixedParametricSections, shadowTableSections, model, distanceTolerance, thicknessTolerance, angleTolerance);
            MakeSectionsShadowModelCompatible(regularFixedParametricSections, shadowCustomSections, model, distanceTolerance, thicknessTolerance, angleTolerance);

            // Custom sections are the only kind also offered to shadow built-up sections. This
            // runs before the regular built-up passes, so replaced constant sections already carry
            // their new references when built-up sections are compared.
            MakeSectionsShadowModelCompatible(regularCustomSections, shadowCustomSections, model, distanceTolerance, thicknessTolerance, angleTolerance);
            MakeSectionsShadowModelCompatible(regularCustomSections, shadowTableSections, model, distanceTolerance, thicknessTolerance, angleTolerance);
            MakeSectionsShadowModelCompatible(regularCustomSections, shadowFixedParametricSections, model, distanceTolerance, thicknessTolerance, angleTolerance);
            MakeSectionsShadowModelCompatible(regularCustomSections, shadowBuiltUpSections, model, distanceTolerance, thicknessTolerance, angleTolerance);

            // Built-up components are compared by the Id of the section they reference. The
            // earlier passes can already have repointed those components to sections created under
            // shadow Ids, which is what lets an Id comparison against shadow components succeed
            // here.
            MakeSectionsShadowModelCompatible(regularBuiltUpSections, shadowBuiltUpSections, model, distanceTolerance, thicknessTolerance, angleTolerance);
            MakeSectionsShadowModelCompatible(regularBuiltUpSections, shadowTableSections, model, distanceTolerance, thicknessTolerance, angleTolerance);
            MakeSectionsShadowModelCompatible(regularBuiltUpSections, shadowFixedParametricSections, model, distanceTolerance, thicknessTolerance, angleTolerance);
            MakeSectionsShadowModelCompatible(regularBuiltUpSections, shadowCustomSections, model, distanceTolerance, thicknessTolerance, angleTolerance);
            MakeSectionsShadowModelCompatible(regularBuiltUpSections, shadowBuiltUpSections, model, distanceTolerance, thicknessTolerance, angleTolerance);
            MakeSectionsShadowModelCompatible(regularBuiltUpSections, shadowBuiltUpSections, model, distanceTolerance, thicknessTolerance, angleTolerance);

            // Varying sections run last and only against shadow varying sections. Their segments
            // compare start and end sections by Id, which relies on the constant-section passes
            // above having already moved the segments onto sections that carry the shadow Ids.
            MakeSectionsShadowModelCompatible(regularVaryingSections, shadowVaryingSections, model, distanceTolerance, thicknessTolerance, angleTolerance);
        }

        /* Table sections are handled specially as we are not (yet) restricting ourselves to sections
         * which are supported by the ism shadow library (there are new tables/shapes appearing
         * that we won't correctly support by using shadows). And there are lots of catalog lookups
         * that aren't supported by the shadows. So we don't want to do table sections by matching
         * other kinds of sections.
         * 
         * Instead, we're matching table sections entirely by identifying information (this is intended
         * to be compatible with XIsmSectionShadowMapper, which handles the other section types.)
         */
        private static void MakeTableSectionsShadowModelCompatible(
            IList<IsmObject> regularSections,
            IList<IsmObject> shadowSections,
            IsmModel model)
        {
            // Iterates from the end so that RemoveAt(i) only shifts entries that were already
            // visited. For example, with three entries, removing index 2 leaves indices 0 and 1
            // untouched for the next iterations.
            int count = regularSections.Count;
            for (int i = count - 1; i >= 0; --i)
            {
                IsmTableSection regularSection = (IsmTableSection)regularSections[i];
                // A shadow section with the same Id means this section already corresponds to the
                // shadow. It is only dropped from the worklist, and the model is not changed.
                IsmSection sectionIdMatch = FindSectionIdMatch(regularSection, shadowSections);
                if (sectionIdMatch != null)
                {
                    regularSections.RemoveAt(i);
                    continue;
                }

                String regularOrganization = regularSection.StandardsOrganization;
                String regularRevision = regularSection.Revision;
                String regularManufacturer = regularSection.Manufacturer;
                String regularSectionName = regularSection.SectionName;

                IsmTableSection shadowSection = null;
                // Starting at zero makes any candidate that passes the organization and name
                // filter, whose score is at least 1, better than no match.
                int bestMatchValue = 0;
                for (int j = 0, shadowSectionsCount = shadowSections.Count; j < shadowSectionsCount; j++)
                {
                    IsmTableSection possibleSection = (IsmTableSection)shadowSections[j];

                    String shadowOrganization = possibleSection.StandardsOrganization;
                    String shadowRevision = possibleSection.Revision;
                    String shadowManufacturer = possibleSection.Manufacturer;
                    String shadowSectionName = possibleSection.SectionName;

                    // Disqualify sections from other organizations or with a different section name
                    if (regularOrganization != shadowOrganization || regularSectionName != shadowSectionName)
                    {
                        continue;
                    }

                    // Scoring: 1 as a base for the same organization and name, plus 2 for the same
                    // revision, plus 1 for the same manufacturer. Revision therefore outweighs
                    // manufacturer: revision only scores 3, manufacturer only scores 2, both score
                    // 4. The strict > below keeps the earliest candidate when scores tie.
                    int matchValue = 1;

                    if (regularRevision == shadowRevision)
                    {
                        matchValue += 2;
                    }

                    if (regularManufacturer == shadowManufacturer)
                    {
                        matchValue += 1;
                    }

                    if (matchValue > bestMatchValue)
                    {
                        shadowSection = possibleSection;
                        bestMatchValue = matchValue;
                    }
                }

                // The zero tolerances only matter if creation fails and an existing object with
                // the shadow's Id has to be checked, and then only an exact equivalence lets that
                // object be reused. The entry leaves the worklist only when the handling succeeds;
                // otherwise it falls through to the geometric passes.
                if (shadowSection != null)
                {
                    if (HandleBestMatchingSection(regularSection, shadowSection, model, 0, 0, 0))
                    {
                        regularSections.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Shared pass for one pair of regular and shadow lists. It walks backwards for the same
        /// reason as the table pass, and it leaves unresolved sections in place for later passes
        /// with other shadow types.
        /// </summary>
        private static void MakeSectionsShadowModelCompatible(
            IList<IsmObject> regularSections,
            IList<IsmObject> shadowSections,
            IsmModel model,
            double distanceTolerance,
            double thicknessTolerance,
            double angleTolerance)
        {
            int count = regularSections.Count;
            for (int i = count - 1; i >= 0; --i)
            {
                IsmSection regularSection = (IsmSection)regularSections[i];
                if (MakeSectionShadowModelCompatible(regularSection, shadowSections, model, distanceTolerance, thicknessTolerance, angleTolerance))
                {
                    regularSections.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Returns true when the regular section is already represented by a shadow Id, or when it
        /// was replaced and removed from the model. It returns false only when nothing in
        /// shadowSections is close enough or the replacement could not be made, and in that case
        /// the model is unchanged.
        /// </summary>
        private static bool MakeSectionShadowModelCompatible(
            IsmSection regularSection,
            IList<IsmObject> shadowSections,
            IsmModel model,
            double distanceTolerance,
            double thicknessTolerance,
            double angleTolerance)
        {
            // First, we see whether the shadow model has one with a matching ID.
            IsmSection idMatch = FindSectionIdMatch(regularSection, shadowSections);
            // An Id match needs no change to the model. The caller only drops the section from its
            // worklist.
            if (idMatch != null)
            {
                return true;
            }

            IsmSection bestShadowSection = FindBestSectionMatch(regularSection, shadowSections,
                distanceTolerance, thicknessTolerance, angleTolerance);

            // Nothing lies within even the full tolerances, so no replacement is attempted.
            if (bestShadowSection == null)
            {
                return false;
            }

            return HandleBestMatchingSection(regularSection, bestShadowSection, model, distanceTolerance, thicknessTolerance, angleTolerance);
        }

        /// <summary>
        /// Tries to create a model section equivalent to the chosen shadow section. When creation
        /// yields null, the object that already carries the shadow's Id is reused, but only if it
        /// is equivalent to the regular section within the tolerances. On success, all users move
        /// to the replacement and the regular section is removed from the model. A true result
        /// means the regular section is gone from the model.
        /// </summary>
        private static bool HandleBestMatchingSection(
            IsmSection regularSection,
            IsmSection bestShadowSection,
            IsmModel model,
            double distanceTolerance,
            double thicknessTolerance,
            double angleTolerance)
        {
            // For non-table kinds this returns null when the model already holds an object with
            // the shadow's Id; it also returns null for table sections the catalog cannot add and
            // for parametric kinds it cannot handle.
            IsmSection shadowEquivalent = CreateMatchingSection(bestShadowSection, model);
            if (shadowEquivalent == null)
            {
                // We know that we're going to have the ID problem here. The code in
                // CreateMatchingSection ensures that we don't create any conflicts.
                IsmSection existingSameName = model.FindObject(bestShadowSection.Id) as IsmSection;
                if (existingSameName == null)
                {
                    return false;
                }

                // The equivalence check stops the code from reusing an unrelated object that only
                // happens to share the shadow's Id.
                if (SectionsAreEquivalent(regularSection, existingSameName, distanceTolerance, thicknessTolerance, angleTolerance) ==
                    false)
                {
                    return false;
                }

                // ReplaceSection runs before RemoveFromModel, so curve members, components and
                // segments already point at the replacement when the regular section leaves the
                // model.
                ReplaceSection(regularSection, existingSameName);
                regularSection.RemoveFromModel();
                return true;
            }
            else
            {
                // The new section stands in for the regular one; the same ordering applies as in
                // the reuse branch above.
                ReplaceSection(regularSection, shadowEquivalent);
                regularSection.RemoveFromModel();
            }

            return true;
        }

        /// <summary>
        /// Linear scan that returns the first shadow section with an equal Id, or null for an empty
        /// list or no match. The foreach casts each element to IsmSection, so the list is expected
        /// to hold sections only.
        /// </summary>
        private static IsmSection FindSectionIdMatch(IsmSection regularSection, IList<IsmObject> shadowSections)
        {
            foreach (IsmSection shadowSection in shadowSections)
            {
                if (regularSection.Id == shadowSection.Id)
                {
                    return shadowSection;
                }
            }

            return null;
        }

        /* We look for matches within the supplied tolerances first. If there is a unique
         * match, we use it. If there are multiple candidates, an exact match is preferred;
         * failing that, we narrow the tolerances to find the closest candidate.
         */ 
        private static IsmSection FindBestSectionMatch(IsmSection regularSection, IList<IsmObject> shadowSections,
            double distanceTolerance, double thicknessTolerance, double angleTolerance)
        {
            // Check for an unique match using the supplied tolerances.
            IList<IsmSection> matches = FindSectionMatches(regularSection, shadowSections,
                distanceTolerance, thicknessTolerance, angleTolerance);

            // Null rather than an empty list signals that nothing fits even at the full
            // tolerances.
            if (matches == null)
            {
                return null;
            }

            // A single candidate at full tolerance is taken directly, without further narrowing.
            if (matches.Count == 1)
            {
                return matches[0];
            }

            // With several candidates, an exact match wins.
            IList<IsmSection> exactMatches = FindSectionMatches(regularSection, shadowSections, 0, 0, 0);
            // Among several exact matches, the first in shadow-list order is taken.
            if (exactMatches != null)
            {
                return exactMatches[0];
            }

            /* If we have more than one match, let's do a binary search for a unique
             * match within the given tolerances. The closest match that we find here
             * is the one we will chose (or if we have a unique match with the given tolerances,
             * it should be that).
             * 
             * This will converge quickly: if our range is [0, 1] and we do a binary
             * search to 0.01, that's a max of 7 iterations.
             */
            IList<IsmSection> bestMatches = matches;
            // The search runs over a scale factor applied equally to all three tolerances.
            // Reaching this point means scale 0 matched nothing, because exactMatches was null,
            // and scale 1 matched several. The loop keeps that invariant: localMinimum always
            // yields no match and localMaximum yields at least two.
            double localMaximum = 1;
            double localMinimum = 0;
            do
            {
                // Worked trace: with bounds 1 and 0, the first estimate is 0.5. If two sections
                // still match at half tolerance, the maximum drops to 0.5 and the next estimate is
                // 0.25. If none match, the minimum rises to 0.5 and the next estimate is 0.75.
                double estimate = (localMaximum + localMinimum) / 2;

                matches = FindSectionMatches(regularSection, shadowSections,
                    estimate * distanceTolerance, estimate * thicknessTolerance, estimate * angleTolerance);

                if (matches != null)
                {
                    if (matches.Count == 1)
                    {
                        return matches[0];
                    }

                    localMaximum = estimate;
                    // bestMatches always holds the candidate list from the tightest scale seen
                    // that still matched more than one section.
                    bestMatches = matches;
                }
                else
                {
                    localMinimum = estimate;
                }
            } while (localMaximum - localMinimum >= 0.01);

            // bestMatches starts as the full-tolerance list and is replaced only by non-null
            // lists, so it always has at least two entries. The first one, in shadow-list order,
            // is returned.
            return bestMatches[0];
        }

        /// <summary>
        /// Collects every shadow section that is equivalent within the given tolerances, in
        /// shadow-list order. The list is created lazily, so the result is either null or has at
        /// least one entry, and callers test for null rather than for Count == 0.
        /// </summary>
        private static IList<IsmSection> FindSectionMatches(IsmSection regularSection, IList<IsmObject> shadowSections,
            double distanceTolerance, double thicknessTolerance, double angleTolerance)
        {
            IList<IsmSection> result = null;
            foreach (IsmSection shadowSection in shadowSections)
            {
                if (SectionsAreEquivalent(regularSection, shadowSection, distanceTolerance, thicknessTolerance, angleTolerance))
                {
                    if (result == null)
                    {
                        result = new List<IsmSection>();
                    }

                    result.Add(shadowSection);
                }
            }

            return result;
        }

        /// <summary>
        /// Dispatches on the runtime types of both sections. A pair only compares when both fall
        /// into the same family, so a parametric section against a custom one, for example, reaches
        /// the final false. Two nulls count as equivalent.
        /// </summary>
        private static bool SectionsAreEquivalent(IsmSection section1, IsmSection section2,
            double distanceTolerance, double thicknessTolerance, double angleTolerance)
        {
            if (section1 == null)
            {
                return section2 == null;
            }
            if (section2 == null)
            {
                return false;
            }

            IsmFixedParametricSection parametric1 = section1 as IsmFixedParametricSection;
            IsmFixedParametricSection parametric2 = section2 as IsmFixedParametricSection;
            if (parametric1 != null && parametric2 != null)
            {
                return ParametricSectionsAreEquivalent(parametric1, parametric2, distanceTolerance, thicknessTolerance, angleTolerance);
            }

            IsmCustomSection custom1 = section1 as IsmCustomSection;
            IsmCustomSection custom2 = section2 as IsmCustomSection;
            // Custom shapes are compared with distanceTolerance alone; the thickness and angle
            // tolerances play no part for this pair.
            if (custom1 != null && custom2 != null)
            {
                return CustomSectionsAreEquivalent(custom1, custom2, distanceTolerance);
            }

            IsmBuiltUpSection builtUp1 = section1 as IsmBuiltUpSection;
            IsmBuiltUpSection builtUp2 = section2 as IsmBuiltUpSection;
            // For a built-up pair only a positive comparison returns here; a negative one
            // continues on to the later type tests.
            if (builtUp1 != null && builtUp2 != null)
            {
                if (BuiltUpSectionsAreEquivalent(builtUp1, builtUp2, distanceTolerance, thicknessTolerance, angleTolerance))
                {
                    return true;
                }
            }

            IsmVaryingSection varying1 = section1 as IsmVaryingSection;
            IsmVaryingSection varying2 = section2 as IsmVaryingSection;
            if (varying1 != null && varying2 != null)
            {
                return VaryingSectionsAreEquivalent(varying1, varying2, distanceTolerance, thicknessTolerance, angleTolerance);
            }

            IsmConstantSection constant1 = section1 as IsmConstantSection;
            IsmConstantSection constant2 = section2 as IsmConstantSection;
            // Constant pairs not caught by the earlier tests are compared purely by their 2D
            // shapes.
            if (constant1 != null && constant2 != null)
            {
                return ConstantSectionsAreEquivalent(constant1, constant2, distanceTolerance);
            }

            return false;
        }

        /// <summary>
        /// Sections referenced from built-up components and varying segments are compared by Id,
        /// not by geometry. This is why the constant-section passes must have moved those
        /// references onto shadow-Id sections first.
        /// </summary>
        private static bool ReferencedSectionsAreEquivalent(IsmSection section1, IsmSection section2)
        {
            if (section1 == null)
            {
                return section2 == null;
            }
            if (section2 == null)
            {
                return false;
            }

            return section1.Id == section2.Id;
        }

        private static bool ParametricSectionsAreEquivalent(IsmFixedParametricSection section1, IsmFixedParametricSection section2,
            double distanceTolerance, double thicknessTolerance, double angleTolerance)
        {
            // An unknown kind can never match, even against another section of unknown kind.
            IsmParametricShapeKind? kind = section1.ParametricShapeKind();
            if (kind == null)
            {
                return false;
            }

            if (section1.ParametricShapeKind() != section2.ParametricShapeKind())
            {
                return false;
            }

            // See comment in GetParametricDimensions about this!
            double[] distancesX, thicknessesX, anglesX;
            // Both sections are unpacked into the same array layout. Because the kinds are equal
            // at this point, the arrays of the two sections have the same lengths.
            bool validTypeX = GetParametricDimensions(section1, out distancesX, out thicknessesX, out anglesX);
            double[] distancesY, thicknessesY, anglesY;
            bool validTypeY = GetParametricDimensions(section2, out distancesY, out thicknessesY, out anglesY);
            if (validTypeX == false || validTypeY == false)
            {
                return false;
            }

            // GetParametricDimensions starts every array as an empty one rather than null. A shape
            // without angles therefore gives zero-length arrays, and its loop below compares
            // nothing and passes.
            if (distancesX == null || distancesY == null)
            {
                return false;
            }

            if (thicknessesX == null || thicknessesY == null)
            {
                return false;
            }

            if (anglesX == null || anglesY == null)
            {
                return false;
            }

            // Each dimension must lie within the absolute tolerance for its category. For example,
            // distances 300 and 300.4 with distanceTolerance 0.5 differ by 0.4 and pass, while 300
            // and 300.6 fail. A difference exactly equal to the tolerance still passes.
            for (int i = 0; i < distancesX.Length; ++i)
            {
                double diff = Math.Abs(distancesX[i] -
                    distancesY[i]);
                if (diff > distanceTolerance)
                {
                    return false;
                }
            }

            for (int i = 0; i < thicknessesX.Length; ++i)
            {
                double diff = Math.Abs(thicknessesX[i] - thicknessesY[i]);
                if (diff > thicknessTolerance)
                {
                    return false;
                }
            }

            for (int i = 0; i < anglesX.Length; ++i)
            {
                double diff = Math.Abs(anglesX[i] -
                    anglesY[i]);
                if (diff > angleTolerance)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A null shape on either side never matches. The comparison is delegated to
        /// IsmShape2D.Equals, with zero in the argument named absoluteTolerance and
        /// distanceTolerance in the one named relativeTolerance.
        /// </summary>
        private static bool CustomSectionsAreEquivalent(IsmCustomSection section1, IsmCustomSection section2, double distanceTolerance)
        {
            IsmShape2D shape1 = section1.Shape;
            IsmShape2D shape2 = section2.Shape;
            if (shape1 == null || shape2 == null)
            {
                return false;
            }

            double absoluteTolerance = 0;
            double relativeTolerance = distanceTolerance;
            return shape1.Equals(shape2, absoluteTolerance, relativeTolerance);
        }

        /// <summary>
        /// Same shape comparison as for custom sections, used for any pair of constant sections not
        /// matched by a more specific type test.
        /// </summary>
        private static bool ConstantSectionsAreEquivalent(IsmConstantSection section1, IsmConstantSection section2, double distanceTolerance)
        {
            IsmShape2D shape1 = section1.Shape;
            IsmShape2D shape2 = section2.Shape;
            if (shape1 == null || shape2 == null)
            {
                return false;
            }

            double absoluteTolerance = 0;
            double relativeTolerance = distanceTolerance;
            return shape1.Equals(shape2, absoluteTolerance, relativeTolerance);
        }

        // We compare built up sections by comparing whether they have the same
        // number of equivalent components.
        private static bool BuiltUpSectionsAreEquivalent(IsmBuiltUpSection section1, IsmBuiltUpSection section2, 
            double distanceTolerance, double thicknessTolerance, double angleTolerance)
        {
            // Components are compared pairwise by position in index order, so two sections with
            // the same components listed in a different order do not match.
            IList<IsmBuiltUpSectionComponent> components1 = section1.ComponentsInIndexOrder;
            IList<IsmBuiltUpSectionComponent> components2 = section2.ComponentsInIndexOrder;

            if (components1.Count != components2.Count)
            {
                return false;
            }

            // Two built-up sections with no components are never treated as equivalent, so an
            // empty section never replaces another empty one.
            if (components1.Count == 0)
            {
                return false;
            }

            for (int i = 0, count = components1.Count; i < count; ++i)
            {
                if (!BuiltUpSectionComponentsAreEquivalent(components1[i], components2[i],
                    distanceTolerance, thicknessTolerance, angleTolerance))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool BuiltUpSectionComponentsAreEquivalent(
            IsmBuiltUpSectionComponent component1, IsmBuiltUpSectionComponent component2,
            double distanceTolerance, double thicknessTolerance, double angleTolerance)
        {
            // The sub-section check is by Id only, and a null sub-section matches only a null one.
            if (ReferencedSectionsAreEquivalent(component1.Section, component2.Section) == false)
            {
                return false;
            }

            // The placement point must be identical; no tolerance applies to it.
            if (component1.PlacementPoint != component2.PlacementPoint)
            {
                return false;
            }

            if (PointsAreEquivalent(component1.Offset, component2.Offset,
                distanceTolerance) == false)
            {
                return false;
            }

            // Rotations are nullable: two missing rotations match, one missing rotation does not,
            // and otherwise the absolute difference must be at most angleTolerance.
            if (DoublesAreEquivalent(component1.Rotation, component2.Rotation,
                angleTolerance) == false)
            {
                return false;
            }

            return true;
        }

        // We compare varying sections by comparing whether they have the same
        // number of equivalent segments.
        private static bool VaryingSectionsAreEquivalent(IsmVaryingSection section1, IsmVaryingSection section2,
            double distanceTolerance, double thicknessTolerance, double angleTolerance)
        {
            // Segments are compared pairwise in order, with the same rules as built-up components:
            // the counts must agree and an empty list never matches.
            IList<IsmVaryingSectionSegment> segments1 = section1.SegmentsInOrder;
            IList<IsmVaryingSectionSegment> segments2 = section2.SegmentsInOrder;

            if (segments1.Count != segments2.Count)
            {
                return false;
            }

            if (segments1.Count == 0)
            {
                return false;
            }

            for (int i = 0, count = segments1.Count; i < count; ++i)
            {
                if (!VaryingSectionSegmentsAreEquivalent(segments1[i], segments2[i],
                    distanceTolerance, thicknessTolerance, angleTolerance))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Segment equivalence uses no tolerance at all. The start and end sections must have the
        /// same Ids (or both be null), and the transitions must be exactly equal.
        /// </summary>
        private static bool VaryingSectionSegmentsAreEquivalent(
            IsmVaryingSectionSegment segment1, IsmVaryingSectionSegment segment2,
            double distanceTolerance, double thicknessTolerance, double angleTolerance)
        {
            if (ReferencedSectionsAreEquivalent(segment1.EndSection, segment2.EndSection) == false)
            {
                return false;
            }

            if (ReferencedSectionsAreEquivalent(segment1.StartSection, segment2.StartSection) ==
                false)
            {
                return false;
            }

            if (segment1.Transition != segment2.Transition)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Picks the creation routine by the runtime type of the shadow section, trying table
        /// first. Any other type yields null, which HandleBestMatchingSection treats as a request
        /// to reuse an existing object with the shadow's Id.
        /// </summary>
        private static IsmSection CreateMatchingSection(IsmSection shadowSection, IsmModel model)
        {
            IsmTableSection table = shadowSection as IsmTableSection;
            if (table != null)
            {
                return CreateMatchingTableSection(table, model);
            }
            
            IsmParametricSection parametric = shadowSection as IsmParametricSection;
            if (parametric != null)
            {
                return CreateMatchingParametricSection(parametric, model);
            }
            
            IsmCustomSection custom = shadowSection as IsmCustomSection;
            if (custom != null)
            {
                return CreateMatchingCustomSection(custom, model);
            }

            IsmBuiltUpSection builtUp = shadowSection as IsmBuiltUpSection;
            if (builtUp != null)
            {
                return CreateMatchingBuiltUpSection(builtUp, model);
            }

            IsmVaryingSection varying = shadowSection as IsmVaryingSection;
            if (varying != null)
            {
                return CreateMatchingVaryingSection(varying, model);
            }

            return null;
        }

        /// <summary>
        /// Unlike the other creators, this one returns an existing object with the shadow's Id
        /// instead of null, cast to IsmTableSection (null if that object is not a table section). A
        /// new table section is added through the model's own catalog calls, which take no Id, so
        /// it does not carry the shadow's Id.
        /// </summary>
        private static IsmTableSection CreateMatchingTableSection(IsmTableSection shadowSection, IsmModel model)
        {
            IsmObject existing = model.FindObject(shadowSection.Id);
            if (existing != null)
            {
                return existing as IsmTableSection;
            }

            IsmTableSection result = null;

            // The full catalog lookup by organization, revision, manufacturer and name is tried
            // first. Only when that is unsupported does the code fall back to a shadow table
            // section identified by section name alone.
            if (model.IsTableSectionSupported(shadowSection.StandardsOrganization, shadowSection.Revision,
                shadowSection.Manufacturer, shadowSection.SectionName))
            {
                result = model.AddTableSection(
                    shadowSection.StandardsOrganization, shadowSection.Revision,
                    shadowSection.Manufacturer, shadowSection.SectionName);
            }
            else if (model.IsShadowTableSectionSupported(shadowSection.SectionName))
            {
                result = model.AddShadowTableSection(shadowSection.SectionName);
            }

            if (result == null)
            {
                return null;
            }

            // Only the display name is copied from the shadow section; all other data comes from
            // the catalog entry.
            result.Name = shadowSection.Name;
            return result;
        }

        private static IsmParametricSection CreateMatchingParametricSection(IsmParametricSection shadowSection, IsmModel model)
        {
            // An existing object with this Id makes the method return null.
            // HandleBestMatchingSection then decides whether that object can be reused.
            if (model.FindObject(shadowSection.Id) != null)
            {
                return null;
            }

            IsmParametricShapeKind? kind = shadowSection.ParametricShapeKind();
            if (kind == null)
            {
                return null;
            }

            // The new section takes the shadow's Id, so later lookups by shadow Id, such as those
            // for built-up components, find it.
            IsmParametricSection result = model.AddParametricSection(shadowSection.Id, kind.Value);

            // There are many different combinations, so it's easier to write a series of 
            // accessor methods to get the shape dimensions of the section.
            double[] distances;
            double[] thicknesses;
            double[] angles;
            // Kinds that have no case in GetParametricDimensions yield false here, and the method
            // returns null.
            if (GetParametricDimensions(shadowSection, out distances, out thicknesses, out angles) == false)
            {
                // There is at least one shape that we couldn't handle - probably
                // because we haven't coded it into the shadow library.
                return null;
            }

            // The arrays are unpacked in exactly the layout GetParametricDimensions packed them,
            // so both switches must change together. BentPlate as a worked case: Get packs
            // distances {leg1, leg2}, thicknesses {thickness} and angles {angle}. Set then passes
            // distances[0], thicknesses[0], angles[0] and distances[1], which is leg1, thickness,
            // angle, leg2, the same order the getter uses.
            SetParametricDimensions(result, kind.Value, distances, thicknesses, angles);

            result.Name = shadowSection.Name;
            return result;
        }

        private static IsmCustomSection CreateMatchingCustomSection(IsmCustomSection shadowSection, IsmModel model)
        {
            if (model.FindObject(shadowSection.Id) != null)
            {
                return null;
            }
            
            // Created under the shadow's Id, and the shape is assigned from the shadow section in
            // a single property set.
            IsmCustomSection result = model.AddCustomSection(shadowSection.Id);
            result.Name = shadowSection.Name;
            result.Shape = shadowSection.Shape;

            return result;
        }

        private static IsmBuiltUpSection CreateMatchingBuiltUpSection(IsmBuiltUpSection shadowSection, IsmModel model)
        {
            if (model.FindObject(shadowSection.Id) != null)
            {
                return null;
            }

            // Created under the shadow's Id. Components are added in the shadow's index order, so
            // the index-order comparison in BuiltUpSectionsAreEquivalent lines up with the shadow.
            IsmBuiltUpSection result = model.AddBuiltUpSection(shadowSection.Id);
            result.Name = shadowSection.Name;

            IList<IsmBuiltUpSectionComponent> componentsInIndexOrder = shadowSection.ComponentsInIndexOrder;
            foreach (IsmBuiltUpSectionComponent shadowComponent in componentsInIndexOrder)
            {
                IsmBuiltUpSectionComponent component = result.AddComponent();
                component.Name = shadowComponent.Name;
                component.Offset = shadowComponent.Offset;
                component.PlacementPoint = shadowComponent.PlacementPoint;
                component.Rotation = shadowComponent.Rotation;

                IsmConstantSection shadowSubSection = shadowComponent.Section;
                if (shadowSubSection == null)
                {
                    component.Section = null;
                }
                else
                {
                    // The sub-section is looked up in the target model by the shadow sub-section's
                    // Id. If no such object exists, or it is not a constant section, the component
                    // is left with a null Section. This works only when an earlier pass has placed
                    // a section with that Id in the model.
                    IsmConstantSection subSection = model.FindObject(shadowSubSection.Id) as IsmConstantSection; 
                    component.Section = subSection;
                }
            }

            // Called after all components and their sections are set, so the rebuilt shape
            // reflects the complete component list.
            result.RebuildShape();
            return result;
        }

        private static IsmVaryingSection CreateMatchingVaryingSection(IsmVaryingSection shadowSection, IsmModel model)
        {
            if (model.FindObject(shadowSection.Id) != null)
            {
                return null;
            }

            // Same pattern as for built-up sections: the section is created under the shadow's Id
            // and segments are added in the shadow's order. Start and end sections are resolved by
            // Id in the target model, and any that are missing become null. No shape rebuild
            // follows.
            IsmVaryingSection result = model.AddVaryingSection(shadowSection.Id);
            result.Name = shadowSection.Name;

            IList<IsmVaryingSectionSegment> segmentsInOrder = shadowSection.SegmentsInOrder;
            foreach (IsmVaryingSectionSegment shadowSegment in segmentsInOrder)
            {
                IsmVaryingSectionSegment segment = result.AddSegment();
                segment.Name = shadowSegment.Name;
                segment.Transition = shadowSegment.Transition;

                IsmConstantSection shadowStartSection = shadowSegment.StartSection;
                if (shadowStartSection == null)
                {
                    segment.StartSection = null;
                }
                else
                {
                    IsmConstantSection startSection = model.FindObject(shadowStartSection.Id) as IsmConstantSection;
                    segment.StartSection = startSection;
                }

                IsmConstantSection shadowEndSection = shadowSegment.EndSection;
                if (shadowEndSection == null)
                {
                    segment.EndSection = null;
                }
                else
                {
                    IsmConstantSection endSection = model.FindObject(shadowEndSection.Id) as IsmConstantSection;
                    segment.EndSection = endSection;
                }
            }

            return result;
        }

        /// <summary>
        /// Public helper that moves every user of oldSection onto newSection; it neither deletes
        /// nor adds sections. Both sections must be non-null and must belong to the same model.
        /// Curve members are always moved; component and segment slots are moved only when both
        /// sections are constant sections.
        /// </summary>
        public static void ReplaceSection(IsmSection oldSection, IsmSection newSection)
        {
            if (oldSection == null)
            {
                throw new ArgumentNullException("oldSection cannot be null");
            }
            if (newSection == null)
            {
                throw new ArgumentNullException("newSection cannot be null");
            }

            if (oldSection.Model == null)
            {
                throw new ArgumentException("oldSection must be part of a model");
            }
            if (newSection.Model != oldSection.Model)
            {
                throw new ArgumentException("newSection and oldSection must be part of the same model");
            }

            // Component and segment slots hold IsmConstantSection only, so a constant section that
            // is still used in such a slot cannot be swapped for a non-constant one. The check
            // runs before any reference is changed, so a throw here leaves the model untouched.
            if (oldSection is IsmConstantSection && newSection is IsmConstantSection == false)
            {
                IsmConstantSection oldConstant = (IsmConstantSection)oldSection;
                if (oldConstant.UsedByBuiltUpSectionComponents.Count > 0 ||
                    oldConstant.UsedByVaryingSectionSegmentsAtEnd.Count > 0 ||
                    oldConstant.UsedByVaryingSectionSegmentsAtStart.Count > 0)
                {
                    throw new ArgumentException("oldSection is IsmConstantSection, but newSection is not (and IsmConstantSection is required for substitution)");
                }
            }

            // Curve members accept any section type, so they are repointed whatever the kinds of
            // the two sections.
            IList<IsmCurveMember> curveMembers = oldSection.UsedByCurveMembers;
            foreach (IsmCurveMember curveMember in curveMembers)
            {
                curveMember.Section = newSection;
            }

            // When oldSection is not a constant section, it has no component or segment users to
            // move. When newSection is not constant, the guard above has already ensured that no
            // such users exist.
            if (oldSection is IsmConstantSection && newSection is IsmConstantSection)
            {
                IsmConstantSection oldConstant = (IsmConstantSection)oldSection;
                IsmConstantSection newConstant = (IsmConstantSection)newSection;

                // Built-up components and the start and end slots of varying segments are all
                // moved. This is why later Id comparisons of those references see the
                // replacement's Id.
                IList<IsmBuiltUpSectionComponent> builtUpComponents = oldConstant.UsedByBuiltUpSectionComponents;
                foreach (IsmBuiltUpSectionComponent builtUpComponent in builtUpComponents)
                {
                    builtUpComponent.Section = newConstant;
                }

                IList<IsmVaryingSectionSegment> startSections = oldConstant.UsedByVaryingSectionSegmentsAtStart;
                foreach (IsmVaryingSectionSegment startSection in startSections)
                {
                    startSection.StartSection = newConstant;
                }

                IList<IsmVaryingSectionSegment> endSections = oldConstant.UsedByVaryingSectionSegmentsAtEnd;
                foreach (IsmVaryingSectionSegment endSection in endSections)
                {
                    endSection.EndSection = newConstant;
                }
            }
        }

        /* If the method returns true, the dimensions have been successfully
         * obtained. If the method returns false, the out arrays shouldn't be used.
         * 
         * Order of the dimensions:
         * BentPlate:
         * 0: LEG1
         * 1: THICKNESS
         * 2: ANGLE
         * 3: LEG2
         * 
         * CShape:
         * 0: TOTALDEPTH
         * 1: WEBTHICKNESS
         * 2: FLANGEWIDTH
         * 3: FLANGETHICKNESS
         * 
         * RoundedC:
         * 
         * 0: OUTERRADIUS
         * 1: INNERRADIUS
         * 2: THICKNESS
         * 3: FLANGEWIDTH
         * All radii are used for distances
         * 
         * RoundedHollowRectangle:
         * 0: HEIGHT
         * 1: WIDTH,
         * 2: WALLTHICKNESS,
         * 3: OUTERRADIUS,
         * 
         * RoundedLippedC:
         * 0: TOTALDEPTH,
         * 1: FLANGEWIDTH,
         * 2: WIDTH,
         * 3: THICKNESS,
         * 4: OUTERRADIUS,
         * 
         * RoundedLippedZ:
         * 0: TOTALDEPTH,
         * 1: FLANGEWIDTH,
         * 2: WIDTH,
         * 3: THICKNESS,
         * 4: OUTERRADIUS,
         * 
         * RoundedZ:
         * 0: TOTALDEPTH,
         * 1: FLANGEWIDTH,
         * 2: THICKNESS,
         * 3: OUTERRADIUS,
         * 
         * DoubleLShape:
         * 0: TOTALDEPTH,
         * 1: FLANGEWIDTH,
         * 2: THICKNESS,
         * 3: FRAMETHICKNESS,
         * 
         * HollowCircle:
         * 0: OUTERRADIUS,
         * 1: THICKNESS,
         * 
         * HollowRectangle:
         * 0: HEIGHT,
         * 1: WIDTH,
         * 2: WALLTHICKNESS,
         * 
         * IShape:
         * 0: TOTALDEPTH,
         * 1: WEBTHICKNESS,
         * 2: FLANGEWIDTH,
         * 3: FLANGETHICKNESS,
         * 
         * LShape:
         * 0: TOTALDEPTH,
         * 1: FLANGEWIDTH,
         * 2: THICKNESS,
         * 
         * SchifflerizedL:
         * 0: TOTALDEPTH,
         * 1: THICKNESS,
         * 
         * SolidCircle:
         * 0: OUTERRADIUS,
         * 
         * SolidRectangle:
         * 0: HEIGHT,
         * 1: WIDTH,
         * 
         * TShape:
         * 0: TOTALDEPTH,
         * 1: WEBTHICKNESS,
         * 2: FLANGEWIDTH,
         * 3: FLANGETHICKNESS,
         * 4: TOPFLANGEWIDTH,
         * 
         * DoubleTShape:
         * 0: TOTALDEPTH,
         * 1: WEBTHICKNESS,
         * 2: FLANGEWIDTH,
         * 3: TOPFLANGEWIDTH,
         * 4: FLANGETHICKNESS,
         * 5: TOPFLANGETHICKNESS,
         * 
         * DoubleZShape: (only available in 06.08.XX)
         * 0: TOTALDEPTH,
         * 1: WEBZTHICKNESS,
         * 2: FLANGEWIDTH,
         * 3: FLANGETHICKNESS,
         * 4: WEBCHANELTHICKNESS,
         * 5: FLANGECHANNELTHICKNESS,
         * 6: WEBFLUSHTHICKNESS,
         * 7: FLANGEFLUSHTHICKNESS
         */
        private static bool GetParametricDimensions(IsmFixedParametricSection section, out double[] distances, out double[] thicknesses, out double[] angles)
        {
            // Assigning empty arrays first satisfies the out parameters on every path, including
            // the false returns. It also gives shapes that lack a category a zero-length array
            // rather than null.
            distances = new double[0];
            thicknesses = new double[0];
            angles = new double[0];

            IsmParametricShapeKind? kind = section.ParametricShapeKind();
            if (kind == null)
            {
                return false;
            }

            /* Every single shape type needs to be included in this list. If we don't handle
             * one that shows up in the model, then we won't handle it properly. The list
             * of sections are all of the IsmParametricShapeKind values, which are in the 
             * same order as the comment above. If XIsmFixedParametricSection ever uses a non-
             * contiguous list of enum values, this needs to change - at the least, it will
             * need to return false if the type isn't handled.
             */
            switch(kind.Value)
            {
                case IsmParametricShapeKind.BentPlate:
                {
                    double leg1;
                    double leg2;
                    double thickness;
                    double angle;

                    // The arguments follow the getter's own order, which is leg1, thickness,
                    // angle, leg2, matching index 0 to 3 in the table above.
                    section.GetBentPlateDimensions(out leg1, out thickness, out angle, out leg2);

                    distances = new double[]{ leg1, leg2 };
                    thicknesses = new double[]{ thickness };
                    angles = new double[]{ angle };

                    return true;
                }
                case IsmParametricShapeKind.C:
                {
                    double totalDepth;
                    double webThickness;
                    double flangeWidth;
                    double flangeThickness;

                    section.GetCShapeDimensions(out totalDepth, out webThickness, out flangeWidth, out flangeThickness);
            
                    // Widths and depths go to distances and the plate thicknesses to thicknesses,
                    // so each value is checked against the tolerance of its own category. The C
                    // shape has no angles, so that array stays empty.
                    distances = new double[]{ totalDepth, flangeWidth };
                    thicknesses = new double[]{ webThickness, flangeThickness };

                    return true;
                }
                case IsmParametricShapeKind.RoundedC:
                {
                    double outerRadius;
                    double innerRadius;
                    double thickness;
                    double flangeWidth;

                    section.GetRoundedCDimensions(out outerRadius, out innerRadius, out thickness, out flangeWidth);
            
                    // Both arrays receive the same four values. A RoundedC pair is therefore
                    // checked on each value against distanceTolerance and again against
                    // thicknessTolerance, and SetParametricDimensions reads only the distances
                    // copy.
                    distances = new double[]{ outerRadius, innerRadius, thickness, flangeWidth };
                    thicknesses = new double[]{ outerRadius, innerRadius, thickness, flangeWidth };

                    return true;
                }
                case IsmParametricShapeKind.RoundedHollowRectangle:
                {
                    double height;
                    double width;
                    double wallThickness;
                    double outerRadius;

                    section.GetRoundedHollowRectangleDimensions(out height, out width, out wallThickness, out outerRadius);
            
                    // The outer radius is treated as a distance. Set reads it back from
                    // distances[2] and the wall thickness from thicknesses[0].
                    distances = new double[]{ height, width, outerRadius };
                    thicknesses = new double[]{ wallThickness };

                    return true;
                }
                case IsmParametricShapeKind.RoundedLippedC:
                {
                    double totalDepth;
                    double flangeWidth;
                    double web;
                    double thickness;
                    double outerRadius;

                    section.GetRoundedLippedCDimensions(out totalDepth, out flangeWidth, out web,  out thickness, out outerRadius);

                    // The getter's third output fills the slot that the table above lists as
                    // WIDTH. It is kept as distances[2], and Set passes it back in the same
                    // position.
                    distances = new double[]{ totalDepth, flangeWidth, web, outerRadius };
                    thicknesses = new double[]{ thickness };

                    return true;
                }
                case IsmParametricShapeKind.RoundedLippedZ:
                {
                    double totalDepth;
                    double flangeWidth;
                    double web;
                    double thickness;
                    double outerRadius;

                    section.GetRoundedLippedZDimensions(out totalDepth, out flangeWidth, out web,  out thickness, out outerRadius);

                    distances = new double[]{ totalDepth, flangeWidth, web, outerRadius };
                    thicknesses = new double[]{ thickness };

                    return true;
                }
                case IsmParametricShapeKind.RoundedZ:
                {
                    double totalDepth;
                    double flangeWidth;
                    double thickness;
                    double outerRadius;

                    section.GetRoundedZDimensions(out totalDepth, out flangeWidth, out thickness, out outerRadius);

                    distances = new double[]{ totalDepth, flangeWidth, outerRadius };
                    thicknesses = new double[]{ thickness };

                    return true;
                }
                case IsmParametricShapeKind.DoubleL:
                {
                    double totalDepth;
                    double flangeWidth;
                    double thickness;
                    double frameThickness;

                    section.GetDoubleLShapeDimensions(out totalDepth, out flangeWidth, out thickness, out frameThickness);

                    // The frame thickness is grouped with the distances, not the thicknesses, so
                    // it is compared with distanceTolerance and restored from distances[2].
                    distances = new double[]{ totalDepth, flangeWidth, frameThickness };
                    thicknesses = new double[]{ thickness };

                    return true;
                }
                case IsmParametricShapeKind.HollowCircle:
                {
                    double outerRadius;
                    double thickness;

                    section.GetHollowCircleDimensions(out outerRadius, out thickness);

                    distances = new double[]{ outerRadius };
                    thicknesses = new double[]{ thickness };

                    return true;
                }
                case IsmParametricShapeKind.HollowRectangle:
                {
                    double height;
                    double width;
                    double wallThickness;

                    section.GetHollowRectangleDimensions(out height, out width, out wallThickness);

                    distances = new double[]{ height, width };
                    thicknesses = new double[]{ wallThickness };

                    return true;
                }
                case IsmParametricShapeKind.I:
                {
                    double totalDepth;
                    double webThickness;
                    double flangeWidth;
                    double flangeThickness;

                    section.GetIShapeDimensions(out totalDepth, out webThickness, out flangeWidth, out flangeThickness);

                    distances = new double[]{ totalDepth, flangeWidth };
                    thicknesses = new double[]{ webThickness, flangeThickness };

                    return true;
                }
                case IsmParametricShapeKind.L:
                {
                    double totalDepth;
                    double flangeWidth;
                    double thickness;

                    section.GetLShapeDimensions(out totalDepth, out flangeWidth, out thickness);

                    distances = new double[]{ totalDepth, flangeWidth };
                    thicknesses = new double[]{ thickness };

                    return true;
                }
                case IsmParametricShapeKind.SchifflerizedL:
                {
                    double totalDepth;
                    double thickness;

                    section.GetSchifflerizedLDimensions(out totalDepth, out thickness);

                    distances = new double[]{ totalDepth };
                    thicknesses = new double[]{ thickness };

                    return true;
                }
                case IsmParametricShapeKind.SolidCircle:
                {
                    double outerRadius;

                    section.GetSolidCircleDimensions(out outerRadius);

                    // A solid circle has no thickness or angle, so only the distances array is
                    // filled.
                    distances = new double[]{ outerRadius };

                    return true;
                }
                case IsmParametricShapeKind.SolidRectangle:
                {
                    double height;
                    double width;

                    section.GetSolidRectangleDimensions(out height, out width);

                    distances = new double[]{ height, width };

                    return true;
                }
                case IsmParametricShapeKind.T:
                {
                    double totalDepth;
                    double webThickness;
                    double flangeWidth;
                    double flangeThickness;
                    double topFlangeWidth;

                    section.GetTShapeDimensions(out totalDepth, out webThickness, out flangeWidth, out flangeThickness, out topFlangeWidth);

                    distances = new double[]{ totalDepth, flangeWidth };
                    // topFlangeWidth sits in thicknesses[2], so it is compared with
                    // thicknessTolerance. SetTShapeDimensions receives it back from that slot as
                    // its last argument.
                    thicknesses = new double[]{ webThickness, flangeThickness, topFlangeWidth };

                    return true;
                }
                case IsmParametricShapeKind.DoubleT:
                {
                    double totalDepth;
                    double flangeWidth;
                    double webThickness;
                    double topFlangeWidth;
                    double flangeThickness;
                    double topFlangeThickness;

                    // The getter fills its outputs in the order totalDepth, webThickness,
                    // flangeWidth, topFlangeWidth, flangeThickness, topFlangeThickness. Set passes
                    // d0, t0, d1, d2, t1, t2, which restores that same order.
                    section.GetDoubleTShapeDimensions(out totalDepth, out webThickness, out flangeWidth, out topFlangeWidth, out flangeThickness, out topFlangeThickness);

                    distances = new double[]{ totalDepth, flangeWidth, topFlangeWidth };
                    thicknesses = new double[]{ webThickness, flangeThickness, topFlangeThickness };

                    return true;
                }
                /* DoubleZShapes are not handled: the accessor for their dimensions is only
                 * available in 06.08.XX, and this code needs to compile on 06.07.XX.
                 */
                case IsmParametricShapeKind.Unknown:
                    // Unknown, and any kind without a case above, report false, so equivalence
                    // fails and no parametric section is created for them.
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Precondition: the arrays come from a successful GetParametricDimensions for the same
        /// kind, so each index read here exists. With no default case, a kind not listed leaves the
        /// section's dimensions untouched.
        /// </summary>
        private static void SetParametricDimensions(
            IsmParametricSection section,
            IsmParametricShapeKind shapeKind,
            double[] distances,
            double[] thicknesses,
            double[] angles)
        {
            switch(shapeKind)
            {
                case IsmParametricShapeKind.BentPlate:
                    section.SetBentPlateDimensions(
                        distances[0],
                        thicknesses[0],
                        angles[0],
                        distances[1]);
                    break;
                case IsmParametricShapeKind.C:
                    section.SetCShapeDimensions(
                        distances[0],
                        thicknesses[0],
                        distances[1],
                        thicknesses[1]);
                    break;
                case IsmParametricShapeKind.RoundedC:
                    section.SetRoundedCDimensions(
                        distances[0],
                        distances[1], 
                        distances[2],
                        distances[3]);
                    break;
                case IsmParametricShapeKind.RoundedHollowRectangle:
                    section.SetRoundedHollowRectangleDimensions(
                        distances[0],
                        distances[1],
                        thicknesses[0],
                        distances[2]);
                    break;
                case IsmParametricShapeKind.RoundedLippedC:
                    section.SetRoundedLippedCDimensions(
                        distances[0],
                        distances[1],
                        distances[2],
                        thicknesses[0],
                        distances[3]);
                    break;
                case IsmParametricShapeKind.RoundedLippedZ:
                    section.SetRoundedLippedZDimensions(
                        distances[0],
                        distances[1],
                        distances[2],
                        thicknesses[0],
                        distances[3]);
                    break;
                case IsmParametricShapeKind.RoundedZ:
                    section.SetRoundedZDimensions(
                        distances[0],
                        distances[1],
                        thicknesses[0],
                        distances[2]);
                    break;
                case IsmParametricShapeKind.DoubleL:
                    section.SetDoubleLShapeDimensions(
                        distances[0],
                        distances[1],
                        thicknesses[0],
                        distances[2]);
                    break;
                case IsmParametricShapeKind.HollowCircle:
                    section.SetHollowCircleDimensions(
                        distances[0],
                        thicknesses[0]);
                    break;
                case IsmParametricShapeKind.HollowRectangle:
                    section.SetHollowRectangleDimensions(
                        distances[0],
                        distances[1],
                        thicknesses[0]);
                    break;
                case IsmParametricShapeKind.I:
                    section.SetIShapeDimensions(
                        distances[0],
                        thicknesses[0],
                        distances[1],
                        thicknesses[1]);
                    break;
                case IsmParametricShapeKind.L:
                    section.SetLShapeDimensions(
                        distances[0],
                        distances[1],
                        thicknesses[0]);
                    break;
                case IsmParametricShapeKind.SchifflerizedL:
                    section.SetSchifflerizedLDimensions(
                        distances[0],
                        thicknesses[0]);
                    break;
                case IsmParametricShapeKind.SolidCircle:
                    section.SetSolidCircleDimensions(
                        distances[0]);
                    break;
                case IsmParametricShapeKind.SolidRectangle:
                    section.SetSolidRectangleDimensions(
                        distances[0],
                        distances[1]);
                    break;
                case IsmParametricShapeKind.T:
                    section.SetTShapeDimensions(
                        distances[0],
                        thicknesses[0],
                        distances[1],
                        thicknesses[1],
                        thicknesses[2]);
                    break;
                case IsmParametricShapeKind.DoubleT:
                    section.SetDoubleTShapeDimensions(
                        distances[0],
                        thicknesses[0],
                        distances[1],
                        distances[2],
                        thicknesses[1],
                        thicknesses[2]);
                    break;
            }
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are removed from builds that
        /// do not define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        private static void Debug_CheckParametricImplementation()
        {
            Array values = Enum.GetValues(typeof(IsmParametricShapeKind));
        }

        /// <summary>
        /// Two missing points match and one missing point does not. Otherwise the comparison is
        /// delegated to IsmPoint2D.Equals, with zero in the argument named relativeTolerance and
        /// the caller's distance tolerance in the other one.
        /// </summary>
        private static bool PointsAreEquivalent(IsmPoint2D point1, IsmPoint2D point2, double absoluteTolerance)
        {
            if (point1 == null)
            {
                return point2 == null;
            }
            if (point2 == null)
            {
                return false;
            }

            double relativeTolerance = 0;
            return point1.Equals(point2, relativeTolerance, absoluteTolerance);
        }

        /// <summary>
        /// Null-aware absolute comparison with an inclusive bound. For example, 90 and 90.5 with
        /// tolerance 0.5 differ by exactly 0.5 and match, while 90 and 90.6 do not.
        /// </summary>
        private static bool DoublesAreEquivalent(double? value1, double? value2, double absoluteTolerance)
        {
            if (value1 == null)
            {
                return value2 == null;
            }
            if (value2 == null)
            {
                return false;
            }

            double diff = Math.Abs(value1.Value - value2.Value);
            return diff <= absoluteTolerance;
        }
    }
}
