/*
 * Keeps the lookup tables that tie IFC instances read through SDAI to the EC instances created
 * from them, along with caches keyed by IFC data. Callers record pairs with the Add methods and
 * read them back with the Get methods, which return null or 0 when nothing was recorded. The
 * inverse-attribute index and the schema element refs are instead filled lazily on first request.
 * Clear empties every table except the presentation layer assignments, which survive it.
 */
using System;
using System.Collections.Generic;

using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Ustn;

namespace Bentley
{
    public sealed partial class IfcSwizzler
    {
        bool m_classMapInitialized = false;
        nint m_pModelRef = (nint) 0;
        /// <summary>
        /// Three levels: class name, then attribute name, then the target's step id, giving the
        /// instance that refers to that target.
        /// </summary>
        readonly Dictionary<string, Dictionary<string, Dictionary<int, IfcInstance>>> m_inverseMap = new Dictionary<string, Dictionary<string, Dictionary<int, IfcInstance>>>();
        readonly Dictionary<IECInstance, List<IECRelationshipInstance>> m_backwardMap = new Dictionary<IECInstance, List<IECRelationshipInstance>>();
        readonly Dictionary<IECInstance, IfcInstance> m_instanceMap = new Dictionary<IECInstance, IfcInstance>();
        readonly Dictionary<string, IfcInstance> m_instanceIDMap = new Dictionary<string, IfcInstance>();
        readonly Dictionary<IfcInstance, IECInstance> m_instanceIMap = new Dictionary<IfcInstance, IECInstance>();
        readonly Dictionary<IECInstance, IfcInstance> m_relationshipMap = new Dictionary<IECInstance, IfcInstance>();
        readonly Dictionary<IECInstance, UInt64> m_elementIdMap = new Dictionary<IECInstance, UInt64>();
        /// <summary>
        /// Keyed by the SDAI class pointer value cast to int, so each class handle gets one
        /// IfcClass wrapper.
        /// </summary>
        readonly Dictionary<int, IfcClass> m_classMap = new Dictionary<int, IfcClass>();
        readonly Dictionary<IfcInstance, IfcInstance> m_styleMap = new Dictionary<IfcInstance, IfcInstance>();
        /// <summary>
        /// Each target maps to every source added for it, in the order added; duplicates are kept.
        /// </summary>
        readonly Dictionary<IfcInstance, List<IfcInstance>> m_openingMap = new Dictionary<IfcInstance, List<IfcInstance>>();
        /// <summary>
        /// Holds the found element refs at full pointer width; a failed lookup is not cached.
        /// </summary>
        readonly Dictionary<IECSchema, nint> m_schemaMap = new Dictionary<IECSchema, nint>();
        readonly Dictionary<int, string> m_presentationLayerAssignments = new Dictionary<int, string>();

        public IfcSwizzler(nint modelRef)
        {
            m_classMapInitialized = false;
            m_pModelRef = modelRef;
        }

        public nint ModelRef
        {
            get{ return m_pModelRef; }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made through it affect
        /// GetIfcRelation.
        /// </summary>
        Dictionary<IECInstance, IfcInstance>RelationShipMap
        {
            get{ return m_relationshipMap; }
        }
        
        /// <summary>
        /// m_presentationLayerAssignments and m_classMapInitialized are left untouched.
        /// </summary>
        public void Clear ()
        {
            m_schemaMap.Clear ();
            m_backwardMap.Clear ();
            m_instanceIDMap.Clear ();
            m_instanceMap.Clear();
            m_relationshipMap.Clear ();
            m_inverseMap.Clear ();
            m_instanceIMap.Clear ();
            m_elementIdMap.Clear ();
            m_classMap.Clear ();
            m_styleMap.Clear ();
            m_openingMap.Clear ();
        }

        /// <summary>
        /// The index for a class and member pair is built once, from the model of the first target
        /// asked about, and reused for every later target. A target whose step id is not in it
        /// yields null.
        /// </summary>
        public IfcInstance GetIfcInverse (string className, string memberName, IfcInstance target)
        {
            if (m_inverseMap.ContainsKey (className) == false)
                m_inverseMap[className] = new Dictionary<string, Dictionary<int, IfcInstance>> ();
            Dictionary<string, Dictionary<int, IfcInstance>> classLevel = m_inverseMap[className];
            if (false == classLevel.ContainsKey (memberName))
                classLevel [memberName] = ComputeInverseIndex (className, memberName, target.GetModel());
            Dictionary<int, IfcInstance> memberLevel = classLevel [memberName];
            if (true == memberLevel.ContainsKey (target.GetStepId ()))
                return memberLevel [target.GetStepId ()];
            return null;
        }

        public unsafe IfcClass GetIfcClass (Sdai_Id* sdaiClass, IfcModel model)
        {
            IfcClass ifcClass = null;
            // A null class handle returns null without touching the cache; otherwise the wrapper
            // is created on the first request for that handle and reused afterwards.
            if (sdaiClass != null)
            {
                m_classMap.TryGetValue ((int)sdaiClass, out ifcClass);
				if (null == ifcClass)
				{
                    ifcClass = new IfcClass (sdaiClass, model);
                    m_classMap [(int)sdaiClass] = ifcClass;
				}
			}
            return ifcClass;
        }

        public IfcInstance GetIfcInstance (IECInstance ecInstance)
        {
            IfcInstance pInstance = null;
            if (null != ecInstance)
                m_instanceMap.TryGetValue(ecInstance, out pInstance);
            return pInstance;
        }

        public IfcInstance GetIfcInstanceById (IECInstance ecInstance)
        {
            IfcInstance pInstance = null;
            // Matches on the InstanceId string, so a different IECInstance object with the same id
            // finds the same IfcInstance.
            if (null != ecInstance)
                m_instanceIDMap.TryGetValue(ecInstance.InstanceId, out pInstance);
            return pInstance;
        }

        public IECInstance GetECInstance (IfcInstance ifcInstance)
        {
            IECInstance pInstance = null;
            if (null != ifcInstance)
                m_instanceIMap.TryGetValue(ifcInstance, out pInstance);
            return pInstance;
        }

        public List<IECInstance> GetECInstances (List<IfcInstance> ifcInstances)
        {
            List<IECInstance> pInstances = null;
            // A null list gives null. Entries with no EC counterpart are skipped, so the result
            // can be shorter than the input while keeping its order.
            if (null != ifcInstances)
            {
                pInstances = new List<IECInstance>();
                foreach (IfcInstance ifcInstance in ifcInstances)
                {
                    IECInstance ecInstance = GetECInstance(ifcInstance);
                    if (null != ecInstance)
                        pInstances.Add(ecInstance);
                }
            }
            return pInstances;
        }

        public IfcInstance GetIfcRelation (IECInstance ecInstance)
        {
            IfcInstance pInstance = null;
            if (null != ecInstance)
                m_relationshipMap.TryGetValue(ecInstance, out pInstance);
            return pInstance;
        }

        public int AddStyle (IfcInstance target, IfcInstance source)
        {
            // The first style recorded for a target wins and later ones are ignored; the return
            // value is always 0.
            if (null != target && null != source && false == m_styleMap.ContainsKey (target))
                m_styleMap.Add (target, source);
            return 0;
        }

        public int AddOpening (IfcInstance target, IfcInstance source)
        {
            // Null pairs are ignored; the same source can be added to a target more than once.
            if ((null != target) && (null != source))
            {
                List<IfcInstance> openings = null;
                m_openingMap.TryGetValue (target, out openings);
                if (null == openings)
                {
                    openings = new List<IfcInstance>();
                    m_openingMap[target] = openings;
                }
                openings.Add(source);
            }
            return 0;
        }

        public UInt64 GetElementId (IECInstance ecInstance)
        {
            // Returns 0 both for a null argument and for an unrecorded instance, so a stored id of
            // 0 cannot be told apart from a miss.
            UInt64 eltid = 0;
            if (null != ecInstance)
                m_elementIdMap.TryGetValue(ecInstance, out eltid);
            return eltid;
        }

        /// <summary>
        /// The Add methods use Dictionary.Add, so recording the same key twice throws
        /// ArgumentException instead of replacing the entry; null arguments are silently ignored.
        /// The argument order picks the table: this overload fills the IFC-to-EC map, the next one
        /// the EC-to-IFC map.
        /// </summary>
        public void AddInstanceEntry (IfcInstance ifcInstance, IECInstance ecInstance)
        {
           if (null != ecInstance && null != ifcInstance)
                m_instanceIMap.Add (ifcInstance, ecInstance);
        }

        public void AddInstanceEntry (IECInstance ecInstance, IfcInstance ifcInstance)
        {
            if (null != ecInstance && null != ifcInstance)
                m_instanceMap.Add(ecInstance, ifcInstance);
        }

        public void AddInstanceIDEntry (IECInstance ecInstance, IfcInstance ifcInstance)
        {
            if (null != ecInstance && null != ifcInstance)
                m_instanceIDMap.Add(ecInstance.InstanceId, ifcInstance);
        }

        public void AddRelationEntry (IECInstance ecInstance, IfcInstance ifcInstance)
        {
            if (null != ecInstance && null != ifcInstance)
                m_relationshipMap.Add(ecInstance, ifcInstance);
        }

        public void AddElementIdEntry (IECInstance ecInstance, UInt64 id)
        {
            // Only the instance is checked for null; recording the same instance twice throws
            // ArgumentException.
            if (null != ecInstance)
                m_elementIdMap.Add(ecInstance, id);
        }

        public IfcInstance GetStyle (IfcInstance source)
        {
            IfcInstance retValue = null;
            if (null != source)
                m_styleMap.TryGetValue (source, out retValue);
            return retValue;
        }

        public List<IfcInstance> GetOpenings (IfcInstance target)
        {
            List<IfcInstance> retValue = null;
            if (null != target)
                m_openingMap.TryGetValue (target, out retValue);
            return retValue;
        }

        public int AddBackwardRelationship (IECRelationshipInstance rel)
        {
            List<IECRelationshipInstance> backwardList = null;
            if ( null != rel)
            {
                // Relationships are grouped by their target; a null Target makes the dictionary
                // lookup throw ArgumentNullException.
                IECInstance target = rel.Target;

                backwardList = null;
                m_backwardMap.TryGetValue (target, out backwardList);
                if (null == backwardList)
                {
                    backwardList = new List<IECRelationshipInstance>();
                    m_backwardMap[target] = backwardList;
                }
                backwardList.Add (rel);
            }
            return 0;
        }

        public List<IECRelationshipInstance> GetBackwardRelationships (IECInstance target)
        {
            List<IECRelationshipInstance> backwardList = null;
            if (null != target)
                m_backwardMap.TryGetValue (target, out backwardList);
            return backwardList;
        }

        public List<IECInstance> GetBackwardTargets()
        {
            // Builds a new list of the targets, so callers may change it without affecting the
            // map.
            List<IECInstance> backwardList = new List<IECInstance>();

            foreach (IECInstance target in m_backwardMap.Keys)
            {
                backwardList.Add(target);
            }

            return backwardList;
        }

        public unsafe IElementRef* GetSchemaElementRef (IECSchema ecSchema)
        { 
            IElementRef* pRet;
            nint tempIntRet = 0;
            // The cache is tried first; on a miss the schema is searched in the model's cache by
            // name and major and minor version.
            m_schemaMap.TryGetValue(ecSchema, out tempIntRet);
            if (tempIntRet != 0)
                return (IElementRef*)tempIntRet;

            pRet = (IElementRef*)Bentley.ECXAttributes.ECXAttributes.FindStoredSchemaElementRef (new IntPtr ((void*)Module1.mdlModelRef_getCache ((DgnModelRef*) m_pModelRef)), ecSchema.Name, ecSchema.VersionMajor, ecSchema.VersionMinor);
            if (null != pRet){
                m_schemaMap.Add(ecSchema, (nint)pRet);
            }
            return pRet;
        }

        public void AddPresentationLayerAssignment (int stepId, string className)
        {
            // Overwrites any earlier class name stored for the same step id.
            m_presentationLayerAssignments[stepId] = className;
        }

        public string GetPresentationLayerAssignment (int stepId)
        {
            string retValue = null;
            m_presentationLayerAssignments.TryGetValue (stepId, out retValue);
            return retValue;
        }

        public void ChangePresentationLayerAssignment (int stepIdOld, int stepIdNew)
        {
            // Moves an entry to a new step id: {5: "A"} with (5, 9) becomes {9: "A"}. If the old
            // id has no entry nothing changes, and an entry already at the new id is replaced.
            string retValue = null;
            m_presentationLayerAssignments.TryGetValue(stepIdOld, out retValue);
            if (retValue != null)
            {
                m_presentationLayerAssignments.Remove (stepIdOld);
                m_presentationLayerAssignments[stepIdNew] = retValue;
            }
        }
    }
}
