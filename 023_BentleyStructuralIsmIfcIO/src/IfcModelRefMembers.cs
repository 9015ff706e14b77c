using System.Collections.Generic;
using System.Diagnostics;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Structural.Ism.IfcIO
{
    /// <summary>
    /// Helper to find ECInstance member as members of an IfcModelRef instance
    /// </summary>
    /// <remarks>
    /// IfcModelRef is actually a dynamic member holder for partial definitions defined in anther section of the same file
    /// It can not have any real instance, so tey are collected as hanging objects. This class access them as relation destinational members from such object
    /// </remarks>
    internal class IfcModelRefMembers
    {
        /// <summary>
        /// Enumerated once per new class name; a lazy sequence would be re-evaluated each time.
        /// </summary>
        IEnumerable<IECInstance> AllInstances;

        public IfcModelRefMembers(IEnumerable<IECInstance> allInstances)
        {
            AllInstances = allInstances;
        }

        /// <summary>
        /// src2dst true follows relationships from source to target; false walks them backward.
        /// Returns an empty list when nothing matches.
        /// </summary>
        public List<IECInstance> GetArray(IECInstance instance, string class_member, bool src2dst = true)
        {
            List<IECInstance> array = new List<IECInstance>();

            IEnumerable<IECRelationshipInstance> rels = GetRelsByClass(class_member);
            foreach (IECRelationshipInstance rel in rels)
            {
                if (src2dst)
                {
                    // Comparison is by reference, so the instance must be the same object held by
                    // the relationship.
                    if (rel.Source == instance)
                        array.Add(rel.Target);
                }
                else
                {
                    if (rel.Target == instance)
                        array.Add(rel.Source);
                }
            }

            return array;
        }

        /// <summary>
        /// Returns the first match in the order of AllInstances, or null when none is linked.
        /// </summary>
        public IECInstance GetSingle(IECInstance instance, string class_member, bool src2dst = true)
        {
            IEnumerable<IECRelationshipInstance> rels = GetRelsByClass(class_member);
            foreach (IECRelationshipInstance rel in rels)
            {
                if (src2dst)
                {
                    if (rel.Source == instance)
                        return rel.Target;
                }
                else
                {
                    if (rel.Target == instance)
                        return rel.Source;
                }
            }

            return null;
        }

        Dictionary<string, List<IECRelationshipInstance>> RelationsByClasses = new Dictionary<string, List<IECRelationshipInstance>>();
        IEnumerable<IECRelationshipInstance> GetRelsByClass(string className)
        {
            List<IECRelationshipInstance> found;
            // Each relationship class name is scanned once; later calls reuse the cached list, so
            // instances added to AllInstances afterwards are never seen.
            if (RelationsByClasses.TryGetValue(className, out found))
                return found;

            found = new List<IECRelationshipInstance>();
            // The list is added to the cache before it is filled, so an empty result is also
            // cached and a name with no relationships is not rescanned.
            RelationsByClasses.Add(className, found);
            foreach (IECInstance i in AllInstances)
            {
                IECRelationshipInstance rel = i as IECRelationshipInstance;
                // Matching is by exact class name only, so relationships of derived or differently
                // cased classes are not found.
                if (rel != null  && rel.ClassDefinition.Name == className)
                    found.Add(rel);
            }
            return found;
        }
        #region DEBUG
        [Conditional("DEBUG")]
        void CollectStat(string className, IECInstance instance)
        {
        }
        [Conditional("DEBUG")]
        public void TraceStat()
        {
        }
        #endregion
    }
}
