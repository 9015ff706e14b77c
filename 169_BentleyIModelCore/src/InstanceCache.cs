/*
 * Caches EC instances used when building relationships. Target instances are stored per EC class,
 * each class holding a dictionary from a key object to its instance, and relationship lists are
 * keyed by object as well. AddTargetInstance fills the nested dictionaries. ContainsInstance and
 * GetInstances look up the dictionaries whose class can be a target of a given relationship class,
 * and Clear empties both maps.
 */
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.ECObjects.Schema;
using System.Collections.Generic;

namespace Bentley.IModel.Core
    {
    /// <summary>
    /// Holds a source instance together with a relationship class; both fields are public and can
    /// be changed after construction.
    /// </summary>
    class SourceRelationshipInstancePair
        {
        public IDgnECInstance Source;
        public IECRelationshipClass RelationshipInstance;

        public SourceRelationshipInstancePair (IDgnECInstance source, IECRelationshipClass relationshipInstance)
            {
            Source = source;
            RelationshipInstance = relationshipInstance;
            }
        }

    class InstanceCache
        {
        public void Clear ()
            {
            Relationships.Clear ();
            TargetInstances.Clear ();
            }

        /// <summary>
        /// The per-class dictionary is created on first use. A repeated key for the same class
        /// overwrites the earlier instance instead of throwing.
        /// </summary>
        internal void AddTargetInstance (object key, IDgnECInstance instance)
            {
            if (!TargetInstances.ContainsKey (instance.ClassDefinition))
                    TargetInstances[instance.ClassDefinition] = new Dictionary<object, IDgnECInstance> ();

            TargetInstances[instance.ClassDefinition][key] = instance;
            }

        /// <summary>
        /// Answers from the first class dictionary, in enumeration order, whose class is a
        /// supported target of rc. Later matching classes are not checked, so a key held only in
        /// one of them gives false.
        /// </summary>
        internal bool ContainsInstance (IECRelationshipClass rc, object key)
            {
            foreach (var pair in TargetInstances)
                {
                if (ECClassHelper.IsClassSupported (pair.Key, rc, RelationshipEndpoint.Target))
                    {
                    return pair.Value.ContainsKey(key);
                    }
                }

            return false;
            }

        /// <summary>
        /// Returns the target instance dictionaries whose class is supported as a target of the given relationship class.
        /// </summary>
        internal List<Dictionary<object, IDgnECInstance>> GetInstances (IECRelationshipClass rc)
            {
            List<Dictionary<object, IDgnECInstance>> returned = new List<Dictionary<object, IDgnECInstance>> ();

            foreach (var key in TargetInstances.Keys)
                {
                if (ECClassHelper.IsClassSupported (key, rc, RelationshipEndpoint.Target))
                    {
                    returned.Add (TargetInstances[key]);
                    }
                }

            return returned;
            }

        public Dictionary<object, List<SourceRelationshipInstancePair>> Relationships = new Dictionary<object, List<SourceRelationshipInstancePair>> ();
        /// <summary>
        /// Maps each EC class to its key-to-instance dictionary and is filled only through
        /// AddTargetInstance.
        /// </summary>
        Dictionary<IECClass, Dictionary<object, IDgnECInstance>> TargetInstances = new Dictionary<IECClass, Dictionary<object, IDgnECInstance>> ();

		public InstanceCache()
			{
			}
		}
    }
