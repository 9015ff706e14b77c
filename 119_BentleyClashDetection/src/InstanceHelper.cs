/*
 * Decides whether two clash items are linked to the same EC instance by following relationships.
 * AreRelatedToCommonInstance fetches each item's instances and walks a list of relationship names
 * one step at a time for both sides together. It then compares the two final lists pairwise with
 * HaveCommonInstance. AreRelatedToCommonInstanceAlt instead starts from one class on each item,
 * requires at least one side to have a positive insulation thickness, and matches related
 * instances by InstanceId. Both methods return false as soon as any lookup fails or any list comes
 * up empty.
 */
using System.Collections.Generic;

using Bentley.Rules;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ClashDetection
{
    public partial class InstanceHelper
    {
        /// <summary>
        /// AreRelatedToCommonInstanceAlt reads this property on both source instances, and a value
        /// above zero on either item lets the comparison go ahead.
        /// </summary>
        internal const string InsulationThicknessPropertyName = "INSULATION_THICKNESS";

        public static bool AreRelatedToCommonInstance(ClashItemRuleSubject itemA, ClashItemRuleSubject itemB, params string[] relationshipPathToCommonInstance)
        {
            // The number of relationship names, or zero when the path is null, is passed to
            // GetInstances for both items.
            int pathLength = 0;
            if (null != relationshipPathToCommonInstance)
            {
                pathLength = relationshipPathToCommonInstance.Length;
            }

            // get instances
            IList<IECInstance> relatedInstancesList1 = itemA.GetInstances((uint)pathLength);
            if (null == relatedInstancesList1 || relatedInstancesList1.Count == 0)
            {
                return false;
            }

            IList<IECInstance> relatedInstancesList2 = itemB.GetInstances((uint)pathLength);
            if (null == relatedInstancesList2 || relatedInstancesList2.Count == 0)
            {
                return false;
            }

            // A path passed as null skips the walk. An empty path reaches the same direct
            // comparison because the loop below then has no steps.
            if (null == relationshipPathToCommonInstance)
            {
                return HaveCommonInstance(relatedInstancesList1, relatedInstancesList2);
            }

            // follow the relationship path
            foreach (string strRelationship in relationshipPathToCommonInstance)
            {
                // Each relationship name is resolved through the schema context. A name that does
                // not give a relationship class ends the check with false.
                IECRelationshipClass relClass = ClassAccessHelper.Current.GetOrCreateClassContainer(null, strRelationship, QueryHelper.GetSchemaContext()).Class as IECRelationshipClass;
                if (null == relClass)
                {
                    return false;
                }

                // Each list is replaced by the targets of this step. After a two-name path, each
                // list therefore holds the instances two hops away from the item's starting
                // instances.
                relatedInstancesList1 = GetRelatedInstances(relatedInstancesList1, relClass);
                if (relatedInstancesList1.Count == 0)
                {
                    return false;
                }
                relatedInstancesList2 = GetRelatedInstances(relatedInstancesList2, relClass);
                if (relatedInstancesList2.Count == 0)
                {
                    return false;
                }
            }

            return HaveCommonInstance(relatedInstancesList1, relatedInstancesList2);
        }

        public static bool AreRelatedToCommonInstanceAlt(ClashItemRuleSubject itemA, ClashItemRuleSubject itemB, string sourceClassAccessString, string relatedClassAccessString, string relatedClassAccessor)
        {
            if (null == itemA || null == itemB)
            {
                return false;
            }
            
            // get related instances
            List<IECInstance> relatedInstancesList1 = new List<IECInstance>();
            List<IECInstance> relatedInstancesList2 = new List<IECInstance>();

            ClassContainer relClassCtainer = ClassAccessHelper.Current.GetOrCreateClassContainer(null, relatedClassAccessString, QueryHelper.GetSchemaContext());
            if (null == relClassCtainer)
            {
                return false;
            }

            // Set when item A's source instance has an insulation thickness above zero. If it
            // stays false, item B's thickness must be above zero or the method returns false.
            bool treatPipeAsPipe = false;

            // find related instances
            IECInstance sourceInst1 = itemA.GetInstance(sourceClassAccessString);
            if (null == sourceInst1)
            {
                return false;
            }

            IECPropertyValue insulationProperty1 = sourceInst1[InstanceHelper.InsulationThicknessPropertyName];
            if ((null != insulationProperty1 && !insulationProperty1.IsNull) && insulationProperty1.DoubleValue > 0)
            {
                treatPipeAsPipe = true;
            }

            IECInstance sourceInst2 = itemB.GetInstance(sourceClassAccessString);
            if (null == sourceInst2)
            {
                return false;
            }

            IECPropertyValue insulationProperty2 = sourceInst2[InstanceHelper.InsulationThicknessPropertyName];
            // For example, a thickness of 0 on A and 25 on B passes. A thickness of 0 on both
            // items returns false, and so does a null value on A with the property missing on B.
            if (!treatPipeAsPipe && ((null == insulationProperty2 || insulationProperty2.IsNull) || !(insulationProperty2.DoubleValue > 0)))
            {
                return false;
            }
 
            // get related
            QueryHelper.GetRelatedInstances(ref relatedInstancesList1, sourceInst1, relClassCtainer.Class, relatedClassAccessor);
            if (relatedInstancesList1.Count == 0)
            {
                return false;
            }

            QueryHelper.GetRelatedInstances(ref relatedInstancesList2, sourceInst2, relClassCtainer.Class, relatedClassAccessor);
            if (relatedInstancesList2.Count == 0)
            {
                return false;
            }

            // check for related common instance
            foreach(IECInstance instance2 in relatedInstancesList2)
            {
                foreach (IECInstance instance1 in relatedInstancesList1)
                {
                    // A shared related instance counts only if it is neither item's own source
                    // instance. So two items that are related only directly to each other do not
                    // match.
                    if (instance1.InstanceId == instance2.InstanceId          // if indeed related
                        && instance2.InstanceId != sourceInst1.InstanceId     // and is not itself
                        && instance1.InstanceId != sourceInst2.InstanceId)    // and is not other itself
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Collects the target of every relationship instance of the given class whose source end
        /// is the current instance, so relationships are followed only from source to target.
        /// Duplicate targets are kept.
        /// </summary>
        private static IList<IECInstance> GetRelatedInstances(IList<IECInstance> sourceInstances, IECRelationshipClass relationshipClass)
        {
            List<IECInstance> targetInstances = new List<IECInstance>();
            foreach (IECInstance sourceInstance in sourceInstances)
            {
                foreach (IECRelationshipInstance relInstance in sourceInstance.GetRelationshipInstances())
                {
                    if (ECClassHelper.AreEqual(relInstance.ClassDefinition, relationshipClass)
                        && ECInstanceHelper.AreEqual(relInstance.Source, sourceInstance))
                    {
                        targetInstances.Add(relInstance.Target);
                    }
                }
            }

            return targetInstances;
        }

        /// <summary>
        /// Compares every pair with ECInstanceHelper.AreEqual and returns true at the first equal
        /// pair. It returns false when either list is empty.
        /// </summary>
        private static bool HaveCommonInstance(IList<IECInstance> instanceListA, IList<IECInstance> instanceListB)
        {
            foreach (IECInstance instanceA in instanceListA)
            {
                foreach (IECInstance instanceB in instanceListB)
                {
                    if (ECInstanceHelper.AreEqual(instanceA, instanceB))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
