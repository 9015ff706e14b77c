/*
 * Finds instances linked to a given instance through relationships of a named class, matching the
 * class by name and the ends by instance id. It can look up the first match for one class, the
 * first match for each class in a list, or every match for one class. When the optional bComplete
 * flag is set, each relationship it finds is also added to the other end's relationship
 * collection, unless that end already has a relationship of the same class pointing back to the
 * same instance id.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    internal class RelationshipHelper
    {
        /// <summary>
        /// haveSource tells which end of the relationship the caller started from. The id of that
        /// end is the one looked for among the other end's relationships. The relationship is added
        /// only when no relationship of the same class there has a matching end id, so calling this
        /// repeatedly does not add duplicates.
        /// </summary>
        private static void CompleteReferencing(IECRelationshipInstance relationship, bool haveSource)
        {
            string relationshipClass = relationship.ClassDefinition.Name;

            string instanceId;
            IECInstance target;
            if (haveSource)
            {
                instanceId = relationship.Source.InstanceId;
                target = relationship.Target;
            }
            else
            {
                instanceId = relationship.Target.InstanceId;
                target = relationship.Source;
            }
            if (null != target)
            {
                IECRelationshipInstanceCollection targetRelationships = target.GetRelationshipInstances();

                foreach (IECRelationshipInstance checkRel in targetRelationships)
                {
                    // Only the class name and the id of the starting end are compared, so any
                    // relationship of that class pointing back to the same id counts as already
                    // present, even one that is a different object.
                    if (checkRel.ClassDefinition.Name.Equals(relationshipClass))
                    {
                        if (haveSource)
                        {
                            if (checkRel.Source.InstanceId == instanceId)
                            {
                                return; // found one
                            }
                        }
                        else
                        {
                            if (checkRel.Target.InstanceId == instanceId)
                            {
                                return; // found one
                            }
                        }
                    }
                }
                // no complement found

                targetRelationships.Add(relationship);
            }
        }

        /// <summary>
        /// Returns the first relationship of the class whose source or target id equals the
        /// instance's id, giving back the opposite end. If the instance is both source and target,
        /// the source check runs first, so the target is returned. It returns null when nothing
        /// matches.
        /// </summary>
        public static IECInstance FindRelatedInstance(IECInstance instance, string relationshipClass, bool bComplete)
        {
            IECRelationshipInstanceCollection relationships = instance.GetRelationshipInstances();

            foreach (IECRelationshipInstance rel in relationships)
            {
                if (rel.ClassDefinition.Name.Equals(relationshipClass))
                {
                    if (rel.Source.InstanceId == instance.InstanceId)
                    {
                        if (bComplete)
                        {
                            CompleteReferencing(rel, true);
                        }

                        return rel.Target;
                    }
                    else if (rel.Target.InstanceId == instance.InstanceId)
                    {
                        if (bComplete)
                        {
                            CompleteReferencing(rel, false);
                        }

                        return rel.Source;
                    }
                }
            }
            return null;
        }

        public static IECInstance FindRelatedInstance(IECInstance instance, string relationshipClass)
        {
            return FindRelatedInstance(instance, relationshipClass, false);
        }

        /// <summary>
        /// The result list runs parallel to relationshipClasses. Slot i gets the first instance
        /// related through class i, and a slot with no match stays null, so callers must index the
        /// result by class position rather than test its length.
        /// </summary>
        public static List<IECInstance> FindRelatedInstances(IECInstance instance, IList<string> relationshipClasses, bool bComplete)
        {
            int nClasses = relationshipClasses.Count;
            List<IECInstance> results = new List<IECInstance>(nClasses);

            for (int i = 0; i < nClasses; i++)
            {
                results.Add(null);
            }
            IECRelationshipInstanceCollection relationships = instance.GetRelationshipInstances();

            foreach (IECRelationshipInstance rel in relationships)
            {
                for (int i = 0; i < nClasses; i++)
                {
                    IECInstance classInstance = results[i];

                    // A slot that is already filled keeps its first match. If the same class name
                    // appears twice in the list, the first matching relationship fills both slots
                    // with the same instance.
                    if (null != classInstance)
                    {
                        continue;
                    }
                    string relationshipClass = relationshipClasses[i];

                    if (rel.ClassDefinition.Name.Equals(relationshipClass))
                    {
                        if (rel.Source.InstanceId == instance.InstanceId)
                        {
                            if (bComplete)
                            {
                                CompleteReferencing(rel, true);
                            }

                            results[i] = rel.Target;
                        }
                        else if (rel.Target.InstanceId == instance.InstanceId)
                        {
                            if (bComplete)
                            {
                                CompleteReferencing(rel, false);
                            }

                            results[i] = rel.Source;
                        }
                    }
                }
            }
            return results;
        }

        public static List<IECInstance> FindRelatedInstances(IECInstance instance, IList<string> relationshipClasses)
        {
            return FindRelatedInstances(instance, relationshipClasses, false);
        }

        /// <summary>
        /// Collects every instance related through the class, in the order the relationships are
        /// enumerated.
        /// </summary>
        public static List<IECInstance> FindRelatedInstances(IECInstance instance, string relationshipClass, bool bComplete)
        {
            List<IECInstance> results = new List<IECInstance>();
            IECRelationshipInstanceCollection relationships = instance.GetRelationshipInstances();

            foreach (IECRelationshipInstance rel in relationships)
            {
                if (rel.ClassDefinition.Name.Equals(relationshipClass))
                {
                    if (rel.Source.InstanceId == instance.InstanceId)
                    {
                        if (bComplete)
                        {
                            CompleteReferencing(rel, true);
                        }

                        results.Add(rel.Target);
                    }
                    else if (rel.Target.InstanceId == instance.InstanceId)
                    {
                        if (bComplete)
                        {
                            CompleteReferencing(rel, false);
                        }

                        results.Add(rel.Source);
                    }
                }
            }
            // No match returns null, not an empty list. Callers such as ExpandVaryingSection treat
            // null as meaning nothing is related.
            return (0 < results.Count) ? results : null;
        }

        public static List<IECInstance> FindRelatedInstances(IECInstance instance, string relationshipClass)
        {
            return FindRelatedInstances(instance, relationshipClass, false);
        }
    }
}
