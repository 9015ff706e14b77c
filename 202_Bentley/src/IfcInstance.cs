/*
 * Wraps one native SDAI instance pointer together with its owning model and reads its attributes,
 * aggregates and references through the native Module1 calls. The class is resolved once from the
 * native instance type and cached, and type tests and superclass listing walk that cached class's
 * Super chain. The Where variants first pass this instance through a chain of where clauses, where
 * each clause narrows the candidates by type and attribute value or follows references. They then
 * read the attribute from the first surviving candidate. UsedIn follows inverse references through
 * the model's Swizzler, one "Class::member" step at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley
{
	public partial class IfcInstance
	{
		/// <summary>
		/// Native handle all attribute reads go through; GetStepId returns 0 while it is null.
		/// </summary>
		protected unsafe Sdai_Id* m_pInstance;
		protected IfcModel m_model;
		protected IfcClass m_class;
		/// <summary>
		/// Starts false in the constructor and is public, so any caller can set it.
		/// </summary>
		public bool m_parseComplete;
		/// <summary>
		/// The class is not looked up here; GetClass resolves it lazily on first use.
		/// </summary>
		public unsafe IfcInstance(Sdai_Id* pInstance, IfcModel  pModel)
        {
			m_parseComplete = false;
			m_pInstance = pInstance;
			m_model = pModel;
			m_class = null;
		}
        /// <summary>
        /// Copies an integer aggregate into a new malloc buffer handed back through pValues, which
        /// this method never frees. It returns 0 only when the aggregate has at least one member.
        /// An empty aggregate sets count to 0 but returns 32768 and leaves pValues unset. A missing
        /// aggregate touches neither output.
        /// </summary>
        public unsafe System.Int32 GetAggrBN(System.String attrName, System.Int32** pValues, System.Int32* count)
		{
			Sdai_ItrId* pIterator;
			int index = 0, memberCount;
			Sdai_Id_aggr* pAggregate = GetAggrBN(attrName);
			if (null != pAggregate)
			{
				memberCount = Module1.sdaiGetMemberCount(pAggregate);
				*count = memberCount;
				if (memberCount > 0)
				{
					ulong size;
					ulong count1 = (ulong)memberCount;
					// Clamps the byte size to ulong.MaxValue instead of letting the product wrap;
					// for example, 3 members give 3 × 4 = 12 bytes.
					if (count1 <= ulong.MaxValue / sizeof(System.Int32))
					{
						size = count1 * sizeof(System.Int32);
					}
					else
					{
						size = ulong.MaxValue;
					}
					*pValues = (System.Int32*)Module1.malloc(size);
					index = 0;
					pIterator = Module1.sdaiCreateIterator(pAggregate);
					Module1.sdaiBeginning(pIterator);
					// The first sdaiNext moves onto the first member, so the do/while reads every
					// member once and an iterator with no members writes nothing.
					if (Module1.sdaiNext(pIterator) != 0)
					{
						do
						{
							unsafe
							{
								System.IntPtr at = new System.IntPtr((byte*)*pValues);
								// Slot address for the current member: with 3 members, the writes
								// go to offsets 0, 4 and 8 bytes.
								System.Int32* targetPtr = (System.Int32*)(at.ToPointer()) + index;
								index = index + 1;
								Module1.sdaiGetAggrByIterator(pIterator, SdaiPrimitiveType.SDAI_INTEGER, (System.Int64)targetPtr);
							}
						} while (Module1.sdaiNext(pIterator) != 0);
					}
					Module1.sdaiDeleteIterator(pIterator);
					return 0;
				}
			}
			return 32768;
		}
        /// <summary>
        /// Same contract as the integer overload, but it reads SDAI_REAL members into 8-byte slots.
        /// </summary>
        public unsafe System.Int32 GetAggrBN(System.String attrName, System.Double** pValues, System.Int32* count)
		{
			Sdai_ItrId* pIterator;
			int index = 0, memberCount;
			Sdai_Id_aggr* pAggregate = GetAggrBN(attrName);
			if (null != pAggregate)
			{
				memberCount = Module1.sdaiGetMemberCount(pAggregate);
				*count = memberCount;
				if (memberCount > 0)
				{
					ulong size_1;
					ulong count1_1 = (ulong)memberCount;
					if (count1_1 <= ulong.MaxValue / sizeof(System.Double))
					{
						size_1 = count1_1 * sizeof(System.Double);
					}
					else
					{
						size_1 = ulong.MaxValue;
					}
					*pValues = (System.Double*)Module1.malloc(size_1);
					index = 0;
					pIterator = Module1.sdaiCreateIterator(pAggregate);
					Module1.sdaiBeginning(pIterator);
					if (Module1.sdaiNext(pIterator) != 0)
					{
						do
						{
							unsafe
							{
								System.IntPtr at_1 = new System.IntPtr((byte*)*pValues);
								System.Double* targetPtr = (System.Double*)(at_1.ToPointer()) + index;
								index = index + 1;
								Module1.sdaiGetAggrByIterator(pIterator, SdaiPrimitiveType.SDAI_REAL, (System.Int64)targetPtr);
							}
						} while (Module1.sdaiNext(pIterator) != 0);
					}
					Module1.sdaiDeleteIterator(pIterator);
					return 0;
				}
			}
			return 32768;
		}
        /// <summary>
        /// With no clause list, the value comes from this instance. Otherwise it comes from the
        /// first instance left after GetCandidates applies every clause. A null candidate list
        /// leaves the 32768 result.
        /// </summary>
        public unsafe System.Int32 GetAttrBNWhere(System.String attrName, System.Boolean* value, IfcWhereClauseList whereClause)
		{
			int result = 32768;
			if (null == whereClause)
			{
				result = GetAttrBN(attrName, value);
			}
			else
			{
				List<IfcInstance> targets = GetCandidates(whereClause);
				if (null != targets)
				{
					result = targets[0].GetAttrBN(attrName, value);
				}
			}
			return result;
		}
        public unsafe System.Int32 GetAttrBNWhere(System.String attrName, System.Int32* value, IfcWhereClauseList whereClause)
       		{
			int result = 32768;
			if (null == whereClause)
			{
				result = GetAttrBN(attrName, value);
			}
			else
			{
				List<IfcInstance> targets = GetCandidates(whereClause);
				if (null != targets)
				{
					result = targets[0].GetAttrBN(attrName, value);
				}
			}
			return result;
		}
        /// <summary>
        /// Same clause resolution as the other overloads, but it returns the string value or null
        /// when no candidate survives.
        /// </summary>
        public System.String GetAttrBNWhere(System.String attrName, IfcWhereClauseList whereClause)
		{
			if (null == whereClause)
			{
				return GetAttrBN(attrName);
			}
			else
			{
				List<IfcInstance> targets = GetCandidates(whereClause);
				if (null != targets)
				{
					return targets[0].GetAttrBN(attrName);
				}
			}
			return null;
		}
        public unsafe System.Int32 GetAttrBNWhere(System.String attrName, System.Double* value, IfcWhereClauseList whereClause)
       		{
			int result = 32768;
			if (null == whereClause)
			{
				result = GetAttrBN(attrName, value);
			}
			else
			{
				List<IfcInstance> targets = GetCandidates(whereClause);
				if (null != targets)
				{
					result = targets[0].GetAttrBN(attrName, value);
				}
			}
			return result;
		}
        /// <summary>
        /// The enumeration overload passes choices through unchanged to the resolved instance's
        /// GetAttrBN.
        /// </summary>
        public unsafe System.Int32 GetAttrBNWhere(System.String attrName, System.Int32* enm, Bentley.ECObjects.Instance.ECArrayValue choices, IfcWhereClauseList whereClause)
       		{
			if (null == (IfcWhereClauseList) whereClause)
			{
				return GetAttrBN(attrName, enm, choices);
			}
			else
			{
				List<IfcInstance> targets = GetCandidates(whereClause);
				if (null != targets)
				{
					return targets[0].GetAttrBN(attrName, enm, choices);
				}
			}
			return 32768;
		}
        public System.String GetClassName()
        {
            return GetClass().Name;
        }
		#region prolog and epilog wrappers

		/// <summary>
		/// Copies the managed string as ANSI into the caller's buffer, which must hold every
		/// character plus the terminator. A null buffer does nothing, and a null source writes an
		/// empty string. The temporary unmanaged copy is always released before returning.
		/// </summary>
		public static unsafe void MarshalString(System.String pSystemString, System.SByte* @string)
        {
			if (null != @string)
			{
				if (null != pSystemString)
				{
					sbyte* test;
					IntPtr unmanagedString = Marshal.StringToHGlobalAnsi(pSystemString);
					void* voidPtr;
					voidPtr = (void*)(unmanagedString.ToPointer());
					test = (sbyte*)voidPtr;
					if (null != test)
					{
						Module1.__insecure_strcpy(@string, test);
					}
					else
					{
						*@string = (sbyte) '\0';
					}
					Marshal.FreeHGlobal(unmanagedString);
				}
				else
				{
					*@string = (sbyte) '\0';
				}
			}
		}
        public unsafe Sdai_Id* GetSdaiInstance()
        {
            return m_pInstance;
        }
        public IfcModel GetModel()
        {
            return m_model;
        }
        public IfcInstance GetRefBN(System.String attrName)
        {
            return GetRefBN(attrName, false);
        }
        public unsafe List<IfcInstance> GetRefsBN(System.String attrName)
        {
            return GetRefsBN(attrName, false, null);
        }
        // This function eliminates duplicates, such as those found in the backward references from the IfcProduct to IfcRelVoidsElement.
        // Since GetRefsBN caches its result as a list, the "Unique" function does the extra work of removing duplicates.
        public unsafe List<IfcInstance> GetRefsBNUnique(System.String attrName, [MarshalAs(UnmanagedType.U1)] System.Boolean onlyIfCached, System.Boolean* pIncomplete)
        {
            List<IfcInstance> output = null;
            // Duplicates are dropped by keeping the first occurrence of each instance, so the
            // order of first appearance is preserved. Both null and empty inputs return null, not
            // an empty list.
            List<IfcInstance> targets = GetRefsBN(attrName, onlyIfCached, pIncomplete);
            if (null != targets && targets.Count > 0)
            {
                output = new List<IfcInstance>();
                Dictionary<IfcInstance, IfcInstance> map = new Dictionary<IfcInstance, IfcInstance>();                
                foreach (IfcInstance target in targets)
                {
                    if (!map.ContainsKey(target))
                    {
                        map.Add(target, target);
                        output.Add(target);
                    }
                }
            }
            return output;
        }
        public unsafe DgnPlatformNET.Elements.Element MakeElementVisible(IfcTransform transform, DgnPlatform.DgnModelRef* pModelRef)
        {
            // Only fills the class cache; no element is produced.
            GetClass();
            return null;
        }
        public unsafe System.Int32 GetStepId()
        {
            Sdai_Id* _args = m_pInstance;
            if (null != _args)
            {
                return Module1.SdaiInstance_getStepId(_args);
            }
            return 0;
        }

        /// <summary>
        /// Lists the instance's own class first, then each ancestor up the Super chain. Without a
        /// resolved class the list is empty.
        /// </summary>
        public System.Collections.Generic.List<System.String> GetSuperClassNames()
        {
            IfcClass test;
            List<String> result = new List<string>();
            test = GetClass();
            if (null != test)
            {
                do
                {
                    result.Add(test.Name);
                    test = test.Super;
                } while (null != test);
            }
            return result;
        }
        /// <summary>
        /// Each term must have the form "Class::member". A term without "::" makes the whole query
        /// return null, and the first failed inverse lookup stops the walk and returns null.
        /// </summary>
        public IfcInstance UsedIn(List<string> whereUsedInQuery)
        {
            string query, className, memberName;
            int delimPos;
            IfcInstance target = this;
            foreach (string term in whereUsedInQuery)
            {
                query = term;
                delimPos = query.IndexOf("::");
                if (-1 == delimPos)
                {
                    return null;
                }
                className = query.Substring(0, delimPos);
                // The length skips the two delimiter characters. For "B::y", delimPos is 1, so the
                // substring starts at 3 with length 4 - 2 - 1 = 1, giving "y".
                memberName = query.Substring(delimPos + 2, (query.Length - 2) - delimPos);
                // Each step starts from the previous step's result, so the terms run in list order
                // from this instance outward.
                target = m_model.Swizzler.GetIfcInverse(className, memberName, target);
                if (null == target)
                {
                    break;
                }
            }
            return target;
        }
        /// <summary>
        /// Splits a dotted path and reverses it, so the last segment is resolved first. For
        /// example, "A::x.B::y" becomes ["B::y", "A::x"]. A trailing dot adds an empty term, which
        /// has no "::" and so yields null. Null or empty input returns this instance.
        /// </summary>
        public IfcInstance UsedIn(System.String whereUsedInQuery)
        {
            if (null != whereUsedInQuery)
            {
                int start, stop;
                List<string> whereUsedInComponents = new List<string>();
                start = 0;
                if (0 < whereUsedInQuery.Length)
                {
                    do
                    {
                        stop = whereUsedInQuery.IndexOf(".", start);
                        if (-1 == stop)
                        {
                            stop = whereUsedInQuery.Length;
                        }
                        whereUsedInComponents.Add(whereUsedInQuery.Substring(start, stop - start));
                        start = stop + 1;
                    } while (stop < whereUsedInQuery.Length);
                }
                whereUsedInComponents.Reverse();
                return UsedIn(whereUsedInComponents);
            }
            return this;
        }
        #endregion
        /// <summary>
        /// Hook for subclasses; by default it returns the element unchanged and ignores the EC
        /// instance.
        /// </summary>
        public virtual DgnPlatformNET.Elements.Element PostParse(DgnPlatformNET.Elements.Element element, IECInstance ecInstance)
       {
           return element;
       }
       /// <summary>
       /// The default returns 32768, the same status the getters return when they find nothing.
       /// </summary>
       public virtual Int32 PostImport(IfcTransform transform)
        {
            return 32768;
        }
        public unsafe DgnPlatformNET.Elements.Element MakeElementHidden(IfcTransform transform, DgnPlatform.DgnModelRef* pModelRef)
        {
            return Module1.MakeHiddenElement(this, pModelRef);
        }
        /// <summary>
        /// The term layout is [type, attribute, value]. The type is checked only on the first
        /// candidate, and a type mismatch gives null. With a value present, this keeps candidates
        /// whose string attribute equals it. Without a value, it replaces each candidate with the
        /// instances its attribute references. The result is null when nothing survives.
        /// </summary>
        public List<IfcInstance> ResolveCandidates(List<IfcInstance> candidates, IfcWhereClause whereClause)
        {
			List<IfcInstance> result = null;
            if ((null != candidates) && (null != whereClause) && candidates[0].IsKindOfBN(whereClause.m_term[0]))
            {
                foreach (IfcInstance target in candidates)
                {
					string[] whereTerm;
                    if (null != whereClause.m_term[2])
                    {
						whereTerm = whereClause.m_term;
                        if (target.GetAttrBN(whereTerm[1]) == whereTerm[2])
                        {
                            if (null == result)
                            {
                                result = new List<IfcInstance>();
                            }
                            result.Add(target);
                        }
                    }
                    else
                    {
                        var segment = target.GetRefsBNDesperately(whereClause.m_term[1]);
                        if (null == result)
                        {
                            // The first segment becomes the result list itself, and later segments
                            // are appended to it.
                            result = segment;
                        }
                        else if (null != segment)
                        {
                            foreach (IfcInstance inst in segment)
                            {
                                result.Add(inst);
                            }
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Starts from this instance and feeds each clause's output into the next. Once a step
        /// returns null, every later step also returns null, so the final result is null.
        /// </summary>
        public List<IfcInstance> GetCandidates(IfcWhereClauseList whereClause)
        {
            List<IfcInstance> result = new List<IfcInstance>();
            result.Add(this);
            if (null != whereClause)
            {
                do
                {
                    result = ResolveCandidates(result, whereClause.m_clause);
                    whereClause = whereClause.m_next;
                } while (null != whereClause);
            }
            return result;
        }
        /// <summary>
        /// Reads the attribute as a list of references first. If that yields null, it wraps a
        /// single reference in a one-item list. It returns null only when both reads find nothing.
        /// </summary>
        public virtual List<IfcInstance> GetRefsBNDesperately(System.String attrName)
        {
            List<IfcInstance> segment = GetRefsBN(attrName);
            if (null == segment)
            {
                IfcInstance target = GetRefBN(attrName);
                if (null != target)
                {
                    segment = new List<IfcInstance>();
                    segment.Add(target);
                }
            }
            return segment;
        }
        /// <summary>
        /// Caches the class after the first successful lookup. If the native type is null, the
        /// cache stays empty and the lookup repeats on the next call.
        /// </summary>
        public unsafe IfcClass GetClass()
        {
            if (m_class == null)
            {
                Sdai_Id* sdaiClass = Module1.sdaiGetInstanceType(m_pInstance);
                if (null != sdaiClass)
                {
                    var model = m_model;
                    m_class = (IfcClass)(model.Swizzler.GetIfcClass(sdaiClass, model));
                }
            }
            return m_class;
        }
        /// <summary>
        /// Walks from the instance's class up through Super, comparing names with exact string
        /// equality. It is true on the first match and false when the chain ends or no class
        /// resolves.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsKindOfBN(System.String sdaiTypeName)
        {
            IfcClass test = GetClass();
            if (null != test)
            {
                while (test.Name != sdaiTypeName)
                {
                    test = test.Super;
                    if (null == test)
                    {
                        break;
                    }
                }
                if (null != test)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Follows the same clause handling as GetAttrBNWhere, but reads the value through
        /// GetAttrBNLOGICAL.
        /// </summary>
        public unsafe System.Int32 GetAttrBNLOGICALWhere(System.String attrName, System.Int32* value, IfcWhereClauseList whereClause)
        {
            int result = 32768;
            if (null == whereClause)
            {
                result = GetAttrBNLOGICAL(attrName, value);
            }
            else
            {
                List<IfcInstance> targets = GetCandidates(whereClause);
                if (null != targets)
                {
                    // The resolved target reads the value as LOGICAL, as this instance does
                    // without clauses.
                    result = targets[0].GetAttrBNLOGICAL(attrName, value);
                }
            }
            return result;
        }
	}
}
