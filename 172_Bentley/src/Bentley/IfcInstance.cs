/*
 * Wraps one native SDAI instance pointer together with its owning IfcModel, and reads its
 * attributes, aggregates and references through AdapterCLR calls. GetClass resolves the instance's
 * class once and caches it, and most reads go through that class to turn an attribute name into a
 * native attribute handle. The Where overloads narrow the target with GetCandidates, which passes
 * a linked list of where clauses through ResolveCandidates one at a time, and then read from the
 * first candidate. MakeElementVisible climbs the class chain until a mapped creator name matches,
 * and UsedIn follows inverse relations through the model's swizzler. Most integer results are 0
 * for success and 32768 for an error.
 */
using System;
using System.Collections.Generic;
using Bentley.Internal.MicroStation.Elements;
using Bentley.ECObjects.Instance;
using System.Runtime.InteropServices;
using Bentley.Internal.MicroStation;
using Bentley.ECObjects.Schema;
using Bentley.Ustn;

namespace Bentley
{
    public partial class IfcInstance
    {
		/// <summary>
		/// Native instance handle used by every AdapterCLR call here; GetSdaiInstance exposes it,
		/// and IfcModel uses it as its cache key.
		/// </summary>
		unsafe protected Sdai_Id* m_pInstance;
		protected IfcModel m_model;
		/// <summary>
		/// Stays null until GetClass first resolves it through the model's swizzler.
		/// </summary>
		protected IfcClass m_class;
		public bool m_parseComplete;

		//the pivotal element for building a bridge from generic bim object to IFC content
		unsafe public IfcInstance(Sdai_Id* pInstance, IfcModel pModel)
		{
			m_parseComplete = false;
			m_pInstance = pInstance;
			m_model = pModel;
			// Left null so that GetClass resolves the class on first use and not at construction.
			m_class = null;
		}

		//utilities for getting content of data
		unsafe public int GetAttrBN(string attrName, int* value)
		{
			int result;
			// The class maps the attribute name to a native attribute handle, and the BOOLEAN
			// value is written straight into the caller's buffer. A null return from sdaiGetAttr
			// is the only failure signal.
			Sdai_Id* attrPtr = AdapterCLR.sdaiGetAttr(m_pInstance, GetClass().GetAttrBN(attrName), SdaiPrimitiveType.BOOLEAN, value);
            if (attrPtr == null)
                result = 32768;//BSIERROR
            else
                result = 0;

			return result;

		}
		/// <summary>
		/// Reads a boolean aggregate into a newly allocated native block of 4 bytes per member, and
		/// reports the block through pValues and the member count through count. An empty aggregate
		/// sets count to 0 and returns the error code without allocating. A missing aggregate
		/// returns the error code and leaves count untouched.
		/// </summary>
		unsafe public int GetAggrBN(string attrName, int** pValues, int* count)
		{
			int result;
			Sdai_Id_aggr *pAggr = GetAggrBN(attrName);
			if (pAggr != null)
			{
				int i;
				*count = i = AdapterCLR.sdaiGetMemberCount(pAggr);
				if (i > 0)
				{
					uint cbInstance;
					uint memberCount = (uint) i;
					// Counts up to 0x3fffffff are the largest whose times-four size fits in a
					// uint; larger counts take the maximum size instead of wrapping. Example: 10
					// members shift to 40 bytes.
					if ( memberCount <= 0x3fffffff)
					{
						cbInstance = memberCount << 2;
					}
					else
					{
						cbInstance = 0xffffffff;
					}

					// The block address goes to the caller through pValues, and iPtr keeps the
					// same address as the base for the per-member offsets below.
					int iPtr = *(int*)pValues = AdapterCLR.AllocateNativeBlock(cbInstance);

					Sdai_ItrId *pItr = AdapterCLR.sdaiCreateIterator(pAggr);
                    // After the rewind, sdaiNext must succeed before the first read, so each loop
                    // pass reads the member the last advance moved to.
                    AdapterCLR.sdaiBeginning(pItr);
					if (AdapterCLR.sdaiNext(pItr) != 0)
					{
						i = 0;
						do
						{
							// i now serves as a byte offset stepping 4 per member, so member 0
							// lands at offset 0 and member 2 at offset 8.
							int value = iPtr + i;

							AdapterCLR.sdaiGetAggrByIterator(pItr, SdaiPrimitiveType.BOOLEAN, value);

							i += 4;
						} while (AdapterCLR.sdaiNext(pItr) != 0);
					}

					// The iterator is deleted only after every member has been read.
					AdapterCLR.sdaiDeleteIterator(pItr);

					result = 0;
				}
				else
				{
					result = 32768;//BSIERROR
				}
			}
			else
			{
				result = 32768;//BSIERROR
			}

			return result;
		}
		/// <summary>
		/// This is the REAL form of the boolean reader above, using 8 bytes per member. 0x1fffffff
		/// is the largest count whose times-eight size fits in a uint. Example: 3 members need 24
		/// bytes at offsets 0, 8 and 16.
		/// </summary>
		unsafe public int GetAggrBN(string attrName, double** pValues, int* count)
		{
			int result;
			Sdai_Id_aggr *pAggr = GetAggrBN(attrName);
			if (pAggr != null)
			{
				int i;
				*count = i = AdapterCLR.sdaiGetMemberCount(pAggr);

				if (i > 0)
				{
					uint cbInstance;

					uint memberCount = (uint) i;
					if ((uint) i <= 0x1fffffff)
					{
						cbInstance = memberCount << 3;
					}
					else
					{
						cbInstance = 0xffffffff;
					}

					IntPtr iPtr = new IntPtr((void *) AdapterCLR.AllocateNativeBlock(cbInstance));
					*(int *)pValues = iPtr.ToInt32();

					Sdai_ItrId *pItr = AdapterCLR.sdaiCreateIterator(pAggr);

                    AdapterCLR.sdaiBeginning(pItr);
					if (AdapterCLR.sdaiNext(pItr) != 0)
					{
						i = 0;
						do
						{
							int value = iPtr.ToInt32() + i;
							AdapterCLR.sdaiGetAggrByIterator(pItr, SdaiPrimitiveType.REAL, value);
							i += 8;
						} while (AdapterCLR.sdaiNext(pItr) != 0);
					}

					AdapterCLR.sdaiDeleteIterator(pItr);

					result = 0;
				}
				else
				{
					result = 32768;//BSIERROR
				}
			}
			else
			{
				result = 32768;//BSIERROR
			}

			return result;
		}
		/// <summary>
		/// Reads the attribute as a LOGICAL rather than a BOOLEAN and uses the same 0 or 32768
		/// status.
		/// </summary>
		unsafe public int GetAttrBNLOGICAL(string attrName, int *value)
		{
			int result;
			if (AdapterCLR.sdaiGetAttr(m_pInstance, GetClass().GetAttrBN(attrName), SdaiPrimitiveType.LOGICAL, value) == null)
			{
                result = 32768;
			}
			else
			{
				result = 0;
			}

			return result;
		}

		/// <summary>
		/// With no where clause it reads this instance. Otherwise it reads only the first instance
		/// GetCandidates yields, and any further matches are ignored.
		/// </summary>
		unsafe public int GetAttrBNWhere(String attrName, bool *value, IfcWhereClauseList whereClause)
		{
			int result;
			if (null == whereClause)
			{
				result = GetAttrBN(attrName, value);
			}
			else
			{
				List<IfcInstance> candidates = GetCandidates(whereClause);
				if (null != candidates)
				{
					result = candidates[0].GetAttrBN(attrName, value);
				}
				else
					result = 32768;//BSIERROR
			}

			return result;
		}
		unsafe public int GetAttrBNWhere(String attrName, int *value, IfcWhereClauseList whereClause)
		{
			int result;
			if (null == whereClause)
			{
				result = GetAttrBN(attrName, value);
			}
			else
			{
				List<IfcInstance> candidates = GetCandidates(whereClause);
				if (null != candidates)
				{
					result = candidates[0].GetAttrBN(attrName, value);
				}
				else
					result = 32768;//BSIERROR
			}

			return result;
		}
		/// <summary>
		/// Unlike the numeric overloads, this one signals a missing candidate list with null
		/// instead of an error code.
		/// </summary>
		unsafe public String GetAttrBNWhere(String attrName, IfcWhereClauseList whereClause)
		{
			if (null == whereClause)
				return GetAttrBN(attrName);

			List<IfcInstance> candidates = GetCandidates(whereClause);

			if (null != candidates)
				return candidates[0].GetAttrBN(attrName);

			return null;
		}
		unsafe public int GetAttrBNWhere(String attrName, double *value, IfcWhereClauseList whereClause)
		{
			int result;

			if (null == whereClause)
			{
				result = GetAttrBN(attrName, value);
			}
			else
			{
				List<IfcInstance> candidates = GetCandidates(whereClause);
				if (null != candidates)
				{
					result = candidates[0].GetAttrBN(attrName, value);
				}
				else
					result = 32768;//BSIERROR
			}

			return result;
		}
		unsafe public int GetAttrBNWhere(String attrName, int *enm, ECArrayValue choices, IfcWhereClauseList whereClause)
		{
			if (null == whereClause)
				return GetAttrBN(attrName, enm, choices);

			List<IfcInstance> candidates = GetCandidates(whereClause);

			if (null != candidates)
				return candidates[0].GetAttrBN(attrName, enm, choices);

			// As in the other overloads, a null candidate list returns 32768.
			return 32768;//BSIERROR
		}
		unsafe public String GetClassName()
		{
			return GetClass().Name;
		}
		/// <summary>
		/// Copies the ANSI form of the string, terminator included, into the caller's buffer, which
		/// must be large enough because no length is checked. A null string writes an empty string,
		/// and a null buffer writes nothing.
		/// </summary>
		unsafe public static void MarshalString(String pSystemString, sbyte* pString)
		{
			if (pString != null)
			{
				if (pSystemString != null)
				{
                    IntPtr iPtr = Marshal.StringToHGlobalAnsi(pSystemString);
					sbyte* ptr = (sbyte*)iPtr.ToPointer();
					if (ptr != null)
					{
						sbyte* source = ptr;
						// offset is the distance from the source buffer to the destination, so
						// writing at source + offset copies each byte across, including the
						// terminating zero.
						long offset = pString - ptr;
						sbyte character;
						do
						{
							*(source + offset) = character = *(source++);
						}
						while (character != 0);
					}
					else
					{
						*pString = 0;
					}
					// The temporary global buffer is released only after the copy has finished.
					Marshal.FreeHGlobal(iPtr);

				}
				else
				{
					*pString = 0;
				}
			}
		}
		/// <summary>
		/// Works like the ANSI copy above, but moves UTF-16 code units one 16-bit value at a time,
		/// up to and including the zero unit.
		/// </summary>
		unsafe public static void MarshalString(String pSystemString, char *pUNIString)
		{
			if (pUNIString != null)
			{
				if (pSystemString != null)
				{
                    IntPtr iPtr = Marshal.StringToHGlobalUni(pSystemString);
					char* ptr = (char*)iPtr.ToPointer();
					if (ptr != null)
					{
						char* source = ptr;
						// Subtracting two char pointers gives a count of elements, not bytes, so
						// source + offset lands at the matching destination character.
						long offset = pUNIString - ptr;
						short character;
						do
						{
							character = *((short*) source);
							*((short*) ((source + offset))) = character;
							source = source + 1;
						}
						while (character != 0);
					}
					else
					{
						*((short*) pUNIString) = 0;
					}
					Marshal.FreeHGlobal(iPtr);

				}
				else
				{
					*((short*) pUNIString) = 0;
				}
			}
		}
		unsafe public Sdai_Id* GetSdaiInstance()
		{
			return m_pInstance;
		}
		public IfcModel GetModel()
		{
			return m_model;
		}
		public IfcInstance GetRefBN(String attrName)
		{
			return GetRefBN(attrName, false);
		}
		unsafe public List<IfcInstance> GetRefsBN(String attrName)
		{
			return GetRefsBN(attrName, false, null);
		}
		/// <summary>
		/// Drops repeated references and keeps the order in which each was first seen, using the
		/// dictionary as a set. Example: A, B, A, C gives A, B, C. A null or empty input gives
		/// null, not an empty list.
		/// </summary>
		unsafe public List<IfcInstance> GetRefsBNUnique(String attrName, bool onlyIfCached, bool *pIncomplete)
		{
			List<IfcInstance> list = null;

			List<IfcInstance> allRefs = GetRefsBN(attrName, onlyIfCached, pIncomplete);
			if ((null != allRefs) && (allRefs.Count > 0))
			{
				list = new List<IfcInstance>();
				Dictionary<IfcInstance, IfcInstance> dictionary = new Dictionary<IfcInstance, IfcInstance>();

				foreach (IfcInstance ifcRef in allRefs)
				{
					if (!dictionary.ContainsKey(ifcRef))
					{
						dictionary.Add(ifcRef, ifcRef);
						list.Add(ifcRef);
					}
				}
			}
			return list;
		}
		/// <summary>
		/// Starts at this instance's class and climbs through Super. At each level the transform
		/// maps the class name to a creator name, and the first name that matches one of the
		/// branches below builds the element and stops the loop. A null name, or a name not listed
		/// here, moves on to the superclass. The result is null if no level matches.
		/// </summary>
		unsafe public Element MakeElementVisible(IfcTransform transform, DgnModelRef *pModelRef)
		{
			Element element = null;
			IfcClass ifcClass;
			String classMethodName;

			for (ifcClass = GetClass(); null != ifcClass; ifcClass = ifcClass.Super)
			{
				classMethodName = transform.ClassElementMethod(transform.GetClassMapIValue(ifcClass.Name));

				if (null != classMethodName)
				{
					if ("IfcSpace_getElement2x" == classMethodName)
					{
						element = AdapterCLR.IfcSpace_getElement2x(m_pInstance, m_model, pModelRef);
						break;
					}
					if ("IfcBeam_getElement2x" == classMethodName)
					{
						element = AdapterCLR.IfcBeam_getElement2x(m_pInstance, m_model, pModelRef);
						break;
					}
					if ("IfcWallStandardCase_getElement2x" == classMethodName)
					{
						element = AdapterCLR.IfcWallStandardCase_getElement2x(m_pInstance, m_model, pModelRef);
						break;
					}
					if ("IfcWall_getElement2x" == classMethodName)
					{
						element = AdapterCLR.IfcWall_getElement2x(m_pInstance, m_model, pModelRef);
						break;
					}
					if ("IfcSite_getElement2x" == classMethodName)
					{
						element = AdapterCLR.IfcSite_getElement2x(m_pInstance,m_model,pModelRef);
						break;
					}
					if ("IfcProduct_getElement2x" == classMethodName)
					{
						element = AdapterCLR.IfcProduct_getElement2x(m_pInstance,m_model,pModelRef);
						break;
					}
					if ("IfcAnnotation_getElement2x" == classMethodName)
					{
						element = AdapterCLR.IfcAnnotation_getElement( m_pInstance,m_model,pModelRef);
						break;
					}
					if ("IfcRelSpaceBoundary_getElement2x" == classMethodName)
					{
						// This branch passes the wrapper itself rather than the native pointer and
						// model.
						element = AdapterCLR.CreateSpaceBoundaryElement( this,pModelRef);
						break;
					}
					if ("IfcGrid_getElement2x" == classMethodName)
					{
						element = AdapterCLR.IfcGrid_getElement(m_pInstance,m_model,pModelRef);
						break;
					}
					if ("IfcGridAxis_getElement2x" == classMethodName)
					{
						element = AdapterCLR.IfcGridAxis_getElement(m_pInstance,m_model,pModelRef);
						break;
					}
				}
			}

			return element;
		}
		/// <summary>
		/// Returns 0 when there is no native instance to ask.
		/// </summary>
		unsafe public int GetStepId()
		{
			if (m_pInstance != null)
			{
                return AdapterCLR.SdaiInstance_getStepId(m_pInstance);
			}

			return 0;
		}
		/// <summary>
		/// The list begins with the instance's own class name and continues up to the root
		/// superclass. It is empty when the class cannot be resolved.
		/// </summary>
		public List<String> GetSuperClassNames()
		{
			List<String> superNames = new List<String>();
            IfcClass ifcClass;
            for (ifcClass = GetClass();  null != ifcClass; ifcClass = ifcClass.Super)
			{
                superNames.Add(ifcClass.Name);
			}

			return superNames;
		}
		/// <summary>
		/// Each term has the form attribute::type. Each step replaces result with the inverse
		/// instance the swizzler finds from the current result. A term without "::" yields null,
		/// the first null result stops the walk, and an empty list returns this instance.
		/// </summary>
		public IfcInstance UsedIn(List<String> whereUsedInQuery)
		{
			IfcInstance result = this;

			// The query path is ordered from the end to the beginning...

			foreach (String term in whereUsedInQuery)
			{
				int dotPosition = term.IndexOf("::");
				if (-1 == dotPosition)
				{
					result = null;
					break;
				}

				String relatingAttributeName = term.Substring(0, dotPosition);
				// Example: for the term Attr::Type, dotPosition is 4, giving Attr and Substring(6,
				// 10 - 2 - 4), which is Type.
				String ifcTypeNameWithArticulation = term.Substring(dotPosition + 2, term.Length - 2 - dotPosition);
				result = m_model.Swizzler.GetIfcInverse(relatingAttributeName, ifcTypeNameWithArticulation, result);
				if (null == result)
				{
					break;
				}
			}

			return result;
		}
        /// <summary>
        /// Splits the query on "." into terms and reverses them, so the last segment is resolved
        /// first. Example: a::X.b::Y becomes b::Y, then a::X. A null query returns this instance,
        /// and so does an empty one, because its term list is empty.
        /// </summary>
        public IfcInstance UsedIn(String whereUsedInQuery)
		{
			if (null != whereUsedInQuery)
			{
				List<String> whereUsedInQueryPath = new List<String>();
				int pos, prevPos;
				prevPos = 0;
				if (0 < whereUsedInQuery.Length)
				{
					do
					{
						// Once prevPos reaches the length the count is 0 and IndexOf returns -1. A
						// trailing dot therefore adds an empty final term, which has no "::" and
						// makes UsedIn return null.
						pos = whereUsedInQuery.IndexOf(".", prevPos, whereUsedInQuery.Length-prevPos);
						if (-1 == pos)
							pos = whereUsedInQuery.Length;

					   whereUsedInQueryPath.Add(whereUsedInQuery.Substring(prevPos, pos-prevPos));
					   prevPos = pos+1;
					}while (pos < whereUsedInQuery.Length);
				}

				whereUsedInQueryPath.Reverse();
				return UsedIn(whereUsedInQueryPath);
			}

			return this;
		}
		/// <summary>
		/// The base hook hands the element back unchanged.
		/// </summary>
		public virtual Element PostParse(Element element, IECInstance ecInstance)
		{
			return element;
		}
		/// <summary>
		/// The base import hook does nothing and reports the error code.
		/// </summary>
		public virtual int PostImport(IfcTransform transform)
		{
			return 32768;//BSIERROR
		}
		unsafe public Element MakeElementHidden(IfcTransform transform, DgnModelRef *pModelRef)
		{
			return AdapterCLR.IfcProduct_getInvisibleElement2x(this, pModelRef);
		}
		/// <summary>
		/// Clause terms are a type name, an attribute name and an optional value. Candidates of
		/// that type are kept when the attribute string equals the value. When no value is given,
		/// they are replaced by the instances their attribute references, gathered across all
		/// candidates. The result is null if either input is null or nothing qualifies.
		/// </summary>
		public List<IfcInstance> ResolveCandidates(List<IfcInstance> candidates, IfcWhereClause whereClause)
		{
			List<IfcInstance> matches = null;
			if ((null != candidates) && (null != whereClause))
			{
				List<IfcInstance> members;
				foreach (IfcInstance candidate in candidates)
				{
					if (candidate.IsKindOfBN(whereClause.m_term[0]))
					{
						if (null != whereClause.m_term[2])
						{
							String[] term = whereClause.m_term;
							if (candidate.GetAttrBN(term[1]) == term[2])
							{
								if (null == matches)
								{
									matches = new List<IfcInstance>();
								}
								matches.Add(candidate);
							}
						}
						else
						{
							members = candidate.GetRefsBNDesperately(whereClause.m_term[1]);
							if (null == matches)
							{
								// matches becomes that same list object, so members from later
								// candidates are appended to it.
								matches = members;
							}
							else
							{
								if (null != members)
								{
									foreach (IfcInstance member in members)
									{
										matches.Add(member);
									}
								}
							}
						}
					}
				}
			}

			return matches;
		}
		/// <summary>
		/// Starts from this instance alone and applies each clause in turn. With no clause list it
		/// returns a list holding only this instance. Once a step yields null, every later step
		/// also yields null.
		/// </summary>
		public List<IfcInstance> GetCandidates(IfcWhereClauseList whereClause)
		{
			List<IfcInstance> result;
			List<IfcInstance> candidates = new List<IfcInstance>();
			candidates.Add(this);
			if (null != whereClause)
			{
				do
				{
					candidates = ResolveCandidates(candidates, whereClause.m_clause);
					whereClause = whereClause.m_next;
				} while (null != whereClause);
			}

			result = candidates;

			return result;
		}
		/// <summary>
		/// Compares each resolved candidate with the given instance using ==, and returns false
		/// when the clauses resolve to nothing.
		/// </summary>
		public bool HasCandidate(IfcWhereClauseList whereClause, IfcInstance candidate)
		{
			bool found;

			List<IfcInstance> list = GetCandidates(whereClause);

			if (list != null)
			{
				foreach (IfcInstance current in list)
				{
					if (current == candidate)
					{
						found = true;
						return found;
					}
				}
			}
			found = false;
			return found;
		}
		/// <summary>
		/// Tries the attribute as a list of references first. Failing that, it wraps a single
		/// reference in a one-item list, and it returns null when neither exists.
		/// </summary>
		public virtual List<IfcInstance> GetRefsBNDesperately(String attrName)
		{
			List<IfcInstance> result;
			List<IfcInstance> list = GetRefsBN(attrName);
			if (null == list)
			{
				IfcInstance refBN = GetRefBN(attrName);
				if (null != refBN)
				{
					list = new List<IfcInstance>();
					list.Add(refBN);
				}
			}

			result = list;

			return result;
		}
		/// <summary>
		/// If the native type lookup returns null, m_class stays null and the lookup is tried again
		/// on the next call.
		/// </summary>
		unsafe public IfcClass GetClass()
		{
			if (m_class == null)
			{
                Sdai_Id* pTypeSchema = AdapterCLR.sdaiGetInstanceType(m_pInstance);
				if (pTypeSchema != null)
				{
					IfcModel ifcModel = m_model;
					m_class = ifcModel.Swizzler.GetIfcClass(pTypeSchema, ifcModel);
				}
			}
			return m_class;
		}
		/// <summary>
		/// Compares names exactly, walking from the instance's own class upward. The result is true
		/// as soon as any class in the chain has the given name, and false when the class is
		/// unknown.
		/// </summary>
		public bool IsKindOfBN(String sdaiTypeName)
		{
			IfcClass super = GetClass();
			bool result;
			if (super != null)
			{
				while (super.Name != sdaiTypeName)
				{
					super = super.Super;
					if (super == null)
					{
						break;
					}
				}

				result = (null != super);
			}
			else
			{
				result = false;
			}

			return result;
		}
		unsafe public int GetAttrBNLOGICALWhere(string attrName, int *value, IfcWhereClauseList whereClause)
		{
			int result;

			if (null == whereClause)
			{
				result = GetAttrBNLOGICAL(attrName, value);

			}
			else
			{
				List<IfcInstance> candidates = GetCandidates(whereClause);
				if (null != candidates)
				{
					result = candidates[0].GetAttrBNLOGICAL(attrName, value);
				}
				else
					result = 32768;//BSIERROR
			}
			return result;
		}
		/// <summary>
		/// Acts only when the descriptor exists, the instance is a surface style and it has a
		/// non-empty Name. The material name is Name followed by the step id of pStyle, or of this
		/// instance when pStyle is null. The model's material is tried first, then the style's, and
		/// a zero id from both means failure.
		/// </summary>
		unsafe public int applyRenderingMaterial(
			msElementDescr** ppElmdscr,
			IfcInstance pStyle)
		{
			if (ppElmdscr != null && *ppElmdscr != null && IsKindOfBN("ifcsurfacestyle"))
			{
				String styleName = GetAttrBN("Name");
				if (!String.IsNullOrEmpty(styleName))
				{
					int styleId = null != pStyle ? pStyle.GetStepId() : GetStepId();
					String concatId = System.Convert.ToString(styleId);
					styleName = styleName + concatId;

					if (styleName.Length >= 30)
					{
						int skipIndex = concatId.Length;
						// Names of 30 or more characters are cut to 29, always keeping the whole
						// id. Example: a 28-character name plus 12345 is 33 long, so Substring(0,
						// 24) plus 12345 gives 29.
						styleName = styleName.Substring(0, (29 - skipIndex)) + concatId;
					}

					ulong materialId = AdapterCLR.GetRenderMaterialId(m_model, styleName);
					if (materialId == 0ul)
					{
						materialId = AdapterCLR.GetStyleRenderMaterialId(pStyle, styleName);
						if (materialId == 0ul)
							return 32768; // BSIERROR
					}

					return AdapterCLR.mdlElmdscr_setMaterialId(ppElmdscr, materialId);
				}
			}
			return 32768;
		}
	}
}
