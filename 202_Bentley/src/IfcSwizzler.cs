/*
 * Keeps the lookup tables that tie native IFC instances to ECObjects instances and element ids,
 * along with per-type class objects, presentation styles, openings and backward relationships.
 * Entries are registered through the Add methods and read back through the Get methods. The Get
 * methods return null or 0 for unknown keys rather than throwing. Inverse lookups are built lazily
 * per class and member name and then reused, and Clear empties every table at once.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley
{
    public sealed partial class IfcSwizzler
    {
        private bool m_classMapInitialized;
        private IntPtr m_pModelRef;
        /// Map ECClass.Name to ECProperty.Name to Instance.StepId
        private readonly Dictionary<String, Dictionary<String, Dictionary<Int32, IfcInstance>>> m_inverseMap = new Dictionary<String, Dictionary<String, Dictionary<Int32, IfcInstance>>>();
        /// <TiedUp> The target for a relationship. </TiedUp>
        private readonly Dictionary<IECInstance, List<IECRelationshipInstance>> m_backwardMap = new Dictionary<IECInstance, List<IECRelationshipInstance>>();
        /// Map ECInstance to IfcInstance (for type masters and properties)
        private readonly Dictionary<IECInstance, IfcInstance> m_instanceMap = new Dictionary<IECInstance, IfcInstance>();
        /// Map ECInstanceID to IfcInstance (for elements)
        private readonly Dictionary<String, IfcInstance> m_instanceIDMap = new Dictionary<String, IfcInstance>();
        /// Map IfcInstance to ECInstance (for type masters and properties)
        private readonly Dictionary<IfcInstance, IECInstance> m_instanceIMap = new Dictionary<IfcInstance, IECInstance>();
        /// Map ECInstance to IfcInstance for relationships
        private readonly Dictionary<IECInstance, IfcInstance> m_relationshipMap = new Dictionary<IECInstance, IfcInstance>(); 
        /// <summary>
        /// Element id per ECInstance; GetElementId reports 0 for instances not in it.
        /// </summary>
        private readonly Dictionary<IECInstance, UInt64> m_elementIdMap = new Dictionary<IECInstance, ulong>();
        /// SDAI class to IFC class.
        private readonly Dictionary<Int32, IfcClass> m_classMap = new Dictionary<Int32, IfcClass>();
        /// Map an IfcInstance to its Presentation Style.
        private readonly Dictionary<IfcInstance, IfcInstance> m_styleMap = new Dictionary<IfcInstance, IfcInstance>();
        /// Map an IfcInstance to its Openings (usually, walls).
        private readonly Dictionary<IfcInstance, List<IfcInstance>> m_openingMap = new Dictionary<IfcInstance, List<IfcInstance>>();
        private readonly Dictionary<IECSchema, Int32> m_schemaMap = new Dictionary<IECSchema, Int32>();

        public IfcSwizzler(IntPtr modelRef)
        {
            m_classMapInitialized = false;
            m_pModelRef = modelRef;
        }

        public IntPtr ModelRef
        {
            get { return m_pModelRef; }
        }

        private Dictionary<IECInstance, IfcInstance> RelationShipMap
        {
            get { return m_relationshipMap; }
        }

        #region accessors 
        /// <summary>
        /// Empties every map, including the cached IfcClass objects and inverse indexes, so later
        /// lookups rebuild them.
        /// </summary>
        public void Clear()
        {
            m_schemaMap.Clear();
            m_backwardMap.Clear();
            m_instanceIDMap.Clear();
            m_instanceMap.Clear();
            m_relationshipMap.Clear();
            m_inverseMap.Clear();
            m_instanceIMap.Clear();
            m_elementIdMap.Clear();
            m_classMap.Clear();
            m_styleMap.Clear();
            m_openingMap.Clear();
        }

        /// <swizzle>  Find an ifInstance based on predicate the target is related to through the given relationship. </swizzle>
        public IfcInstance GetIfcInverse(string className, string memberName, IfcInstance target)
        {
            Dictionary<string, Dictionary<int, IfcInstance>> memberToStepIdMap;
            Dictionary<int, IfcInstance> stepIdMap;
            // Both cache levels are created on demand. The target must not be null, since its
            // model and step id are read.
            if (!m_inverseMap.ContainsKey(className))
            {
                m_inverseMap[className] = new Dictionary<string, Dictionary<int, IfcInstance>>();
            }
            memberToStepIdMap = m_inverseMap[className];
            if (!memberToStepIdMap.ContainsKey(memberName))
            {
                // ComputeInverseIndex runs only on the first request for this class and member,
                // using the model of that first call's target; later targets reuse the same index.
                memberToStepIdMap[memberName] = ComputeInverseIndex(className, memberName, target.GetModel());
            }
            stepIdMap = memberToStepIdMap[memberName];
            // Targets are matched by step id; a step id absent from the index gives null.
            if (stepIdMap.ContainsKey(target.GetStepId()))
            {
                return stepIdMap[target.GetStepId()];
            }
            return null;
        }

        /// <swizzle> Find an ifcClass for a given Sdai class. </swizzle>
        public unsafe IfcClass GetIfcClass(Sdai_Id* sdaiClass, IfcModel model)
        {
            IfcClass ifcClass = null;
            if (null != sdaiClass)
            {
                int index;
                unsafe
                {
                    // The native class pointer, converted to int, is the cache key, so each native
                    // type maps to a single IfcClass built on first request.
                    index = (int)sdaiClass;
                    m_classMap.TryGetValue(index, out ifcClass);
                    if (null == ifcClass)
                    {
                        ifcClass = new IfcClass(sdaiClass, model);
                        m_classMap[index] = ifcClass;
                    }
                }
            }
            return ifcClass;
        }

        /// <swizzle> Find an IfcInstance for a given ECInstance. </swizzle>
        public IfcInstance GetIfcInstance(IECInstance ecInstance)
        {
            IfcInstance target = null;
            if (null != ecInstance)
            {
                m_instanceMap.TryGetValue(ecInstance, out target);
            }
            return target;
        }

        /// <swizzle> Find an IfcInstance for a given ECInstanceID. </swizzle>
        public IfcInstance GetIfcInstanceById(IECInstance ecInstance)
        {
            IfcInstance target = null;
            if (null != ecInstance)
            {
                // Matching is by InstanceId string, so a different ECInstance object with the same
                // id finds the same IfcInstance.
                m_instanceIDMap.TryGetValue(ecInstance.InstanceId, out target);
            }
            return target;
        }

        /// <swizzle> Find an ECInstance for a given IfcInstance. Only type masters and properties (no elements) are added to this. </swizzle>
        public IECInstance GetECInstance(IfcInstance ifcInstance)
        {
            IECInstance target = null;
            if (null != ifcInstance)
            {
                m_instanceIMap.TryGetValue(ifcInstance, out target);
            }
            return target;
        }

        /// <swizzle> Find a list of ECInstances for a list of IfcInstances. </swizzle>
        public List<IECInstance> GetECInstances(List<IfcInstance> ifcInstances)
        {
            // Unmapped instances are skipped, so the result can be shorter than the input or
            // empty; a null input gives null.
            List<IECInstance> results = null;
            if (null != ifcInstances)
            {
                results = new List<IECInstance>();
                foreach (IfcInstance ifcInstance in ifcInstances)
                {
                    var ecInstance = GetECInstance(ifcInstance);
                    if (null != ecInstance)
                    {
                        results.Add(ecInstance);
                    }
                }
            }
            return results;
        }

		public IfcInstance GetIfcRelation(IECInstance ecInstance)
		{
			IfcInstance target = null;
			if (null != ecInstance)
			{
				m_relationshipMap.TryGetValue(ecInstance, out target);
			}
			return target;
		}

        /// <swizzle> Record the Presentation Style for a given target IfcInstance. </swizzle>
        public int AddStyle(IfcInstance target, IfcInstance source)
        {
            // Only the first style recorded for a target is kept. Later styles and null arguments
            // are ignored, and 0 is returned in every case.
            if (null != target && null != source && !m_styleMap.ContainsKey(target)) // We might want to figure out if there are multiple styles for the same product.
            {
                m_styleMap.Add(target, source);
            }
            return 0;
        }
        /// <summary>
        /// Appends to the target's opening list, creating the list on first use; the same opening
        /// added twice appears twice.
        /// </summary>
        public int AddOpening(IfcInstance target, IfcInstance source)
        {
            if (null != target && null != source)
            {
				List<IfcInstance> openings = null;
                m_openingMap.TryGetValue(target, out openings);
                if (null == openings)
                {
                    openings = new List<IfcInstance>();
                    m_openingMap[target] = openings;
                }
                openings.Add(source);
            }
            return 0;
        }
        public ulong GetElementId(IECInstance ecInstance)
        {
            UInt64 elementId = 0;
            if (null != ecInstance)
            {
                // TryGetValue leaves 0 for unknown instances, so 0 also means not found.
                m_elementIdMap.TryGetValue(ecInstance, out elementId);
            }
            return elementId;
        }

        /// <summary>
        /// These Add methods use Dictionary.Add, so registering the same key twice throws
        /// ArgumentException; null arguments are ignored.
        /// </summary>
        public void AddInstanceEntry(IfcInstance ifcInstance, IECInstance ecInstance)
        {
            if (null != ecInstance && null != ifcInstance)
            {
                m_instanceIMap.Add(ifcInstance, ecInstance);
            }
        }
        /// <summary>
        /// Reverse direction of the previous overload; the argument order selects which map is
        /// filled.
        /// </summary>
        public void AddInstanceEntry(IECInstance ecInstance, IfcInstance ifcInstance)
        {
            if (null != ecInstance && null != ifcInstance)
            {
                m_instanceMap.Add(ecInstance, ifcInstance);
            }
        }

        /// <summary>
        /// Keyed by InstanceId, so two ECInstances with the same id cannot both be registered.
        /// </summary>
        public void AddInstanceIDEntry(IECInstance ecInstance, IfcInstance ifcInstance)
        {
            if (null != ecInstance && null != ifcInstance)
            {
                m_instanceIDMap.Add(ecInstance.InstanceId, ifcInstance);
            }
        }

        public void AddRelationEntry(IECInstance ecInstance, IfcInstance ifcInstance)
        {
            if (null != ecInstance && null != ifcInstance)
            {
                m_relationshipMap.Add(ecInstance, ifcInstance);
            }
        }

        /// <summary>
        /// Only the ECInstance is checked for null; an id of 0 is stored but reads back the same as
        /// a missing entry.
        /// </summary>
        public void AddElementIdEntry(IECInstance ecInstance, UInt64 id)
        {
            if (null != ecInstance)
            {
                m_elementIdMap.Add(ecInstance, id);
            }
        }

        public IfcInstance GetStyle(IfcInstance source)
        {
            IfcInstance target = null;
            if (null != source)
            {
                m_styleMap.TryGetValue(source, out target);
            }
            return target;
        }

		public List<IfcInstance> GetOpenings(IfcInstance target)
		{
			List<IfcInstance> source = null;
			if (null != target)
			{
				m_openingMap.TryGetValue(target, out source);
			}
			return source;
		}

        #endregion
        #region backward pointer stuff
		/// <summary>
		/// Groups relationships by their Target instance, creating the list on first use;
		/// duplicates are kept and 0 is always returned.
		/// </summary>
		public int AddBackwardRelationship(IECRelationshipInstance rel)
		{
			List<IECRelationshipInstance> rels = null;
			IECInstance target;
			if (null != rel)
			{
				target = rel.Target;
				rels = null;
				m_backwardMap.TryGetValue(target, out rels);
				if (null == rels)
				{
					rels = new List<IECRelationshipInstance>();
					m_backwardMap[target] = rels;
				}
				rels.Add(rel);
			}
			return 0;
		}

		/// <summary>
		/// Returns the stored list itself, so changes made by the caller alter the map; null when
		/// nothing targets the instance.
		/// </summary>
		public List<IECRelationshipInstance> GetBackwardRelationships(IECInstance target)
		{
			List<IECRelationshipInstance> rels = null;
			if (null != target)
			{
				m_backwardMap.TryGetValue(target, out rels);
			}
			return rels;
		}

		/// <summary>
		/// Copies the keys into a new list, so the result can be kept while further relationships
		/// are added.
		/// </summary>
		public List<IECInstance> GetBackwardTargets()
		{
			List<IECInstance> results = new List<IECInstance>();
			foreach (IECInstance target in m_backwardMap.Keys)
			{
				results.Add(target);
			}
			return results;
		}
		#endregion
    }
}
