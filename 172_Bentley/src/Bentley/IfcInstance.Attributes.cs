using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley
{
    /// <summary>
    /// The attribute reads and writes of an instance, by attribute name, over the toolkit's SDAI calls. Reads
    /// return 0 or the BSIERROR 32768 as the rest of the class does; writes do nothing for an unknown attribute.
    /// </summary>
    public partial class IfcInstance
    {
        unsafe Sdai_Id* Attr(string attrName)
        {
            IfcClass ifcClass = GetClass();
            return null == ifcClass || null == attrName ? null : ifcClass.GetAttrBN(attrName);
        }

        /// <summary>
        /// The text of a string, enumeration or number attribute; null when unset.
        /// </summary>
        public unsafe virtual string GetAttrBN(string attrName)
        {
            Sdai_Id* attr = Attr(attrName);
            char* text = null;
            if (null == attr || null == AdapterCLR.sdaiGetAttr(m_pInstance, attr, SdaiPrimitiveType.STRING, &text))
                return null;
            string result = new string(text);
            Marshal.FreeHGlobal((IntPtr)text);
            return result;
        }

        unsafe public int GetAttrBN(string attrName, bool* value)
        {
            int flag;
            int result = GetAttrBN(attrName, &flag);
            if (0 == result)
                *value = 0 != flag;
            return result;
        }

        unsafe public int GetAttrBN(string attrName, double* value)
        {
            Sdai_Id* attr = Attr(attrName);
            return null != attr && null != AdapterCLR.sdaiGetAttr(m_pInstance, attr, SdaiPrimitiveType.REAL, value) ? 0 : 32768;
        }

        /// <summary>
        /// The index of the enumeration value among the choices (compared without case).
        /// </summary>
        unsafe public int GetAttrBN(string attrName, int* enm, ECArrayValue choices)
        {
            string value = GetAttrBN(attrName);
            if (null != value && null != choices)
            {
                for (int i = 0; i < choices.Count; i++)
                {
                    if (string.Equals(choices[i].StringValue, value, StringComparison.OrdinalIgnoreCase))
                    {
                        *enm = i;
                        return 0;
                    }
                }
            }
            return 32768;//BSIERROR
        }

        unsafe public Sdai_Id_aggr* GetAggrBN(string attrName)
        {
            Sdai_Id* attr = Attr(attrName);
            Sdai_Id_aggr* aggr = null;
            if (null == attr || null == AdapterCLR.sdaiGetAttr(m_pInstance, attr, SdaiPrimitiveType.AGGR, &aggr))
                return null;
            return aggr;
        }

        /// <summary>
        /// The instance the attribute refers to. With onlyIfCached only an instance already registered with the model
        /// (one that was read) is returned.
        /// </summary>
        unsafe public IfcInstance GetRefBN(string attrName, bool onlyIfCached)
        {
            Sdai_Id* attr = Attr(attrName);
            Sdai_Id* target = null;
            if (null == attr || null == AdapterCLR.sdaiGetAttr(m_pInstance, attr, SdaiPrimitiveType.INSTANCE, &target))
                return null;
            return onlyIfCached ? m_model.GetInstanceCached(target) : m_model.GetInstanceUnRegistered(target);
        }

        /// <summary>
        /// The instances of an aggregate attribute, in order; an unset attribute gives an empty list and one that is
        /// not an aggregate gives null. With onlyIfCached, members not yet registered are left out and pIncomplete
        /// is set.
        /// </summary>
        unsafe public List<IfcInstance> GetRefsBN(string attrName, bool onlyIfCached, bool* pIncomplete)
        {
            Sdai_Id* attr = Attr(attrName);
            if (null == attr)
                return null;
            List<IfcInstance> list = new List<IfcInstance>();
            if (0 == AdapterCLR.sdaiTestAttr(m_pInstance, attr))
                return list;
            Sdai_Id_aggr* aggr = GetAggrBN(attrName);
            if (null == aggr)
                return null;
            Sdai_ItrId* itr = AdapterCLR.sdaiCreateIterator(aggr);
            AdapterCLR.sdaiBeginning(itr);
            while (AdapterCLR.sdaiNext(itr) != 0)
            {
                Sdai_Id* member = null;
                if (null == AdapterCLR.sdaiGetAggrByIterator(itr, SdaiPrimitiveType.INSTANCE, &member))
                    continue;
                IfcInstance ifcMember = onlyIfCached ? m_model.GetInstanceCached(member) : m_model.GetInstanceUnRegistered(member);
                if (null != ifcMember)
                    list.Add(ifcMember);
                else if (null != pIncomplete)
                    *pIncomplete = true;
            }
            AdapterCLR.sdaiDeleteIterator(itr);
            return list;
        }

        /// <summary>
        /// The defined type (lower case EXPRESS name) of a select attribute's value, such as "ifclabel".
        /// </summary>
        unsafe public string GetSelectTypeBN(string attrName)
        {
            Sdai_Id* attr = Attr(attrName);
            return null == attr ? null : AdapterCLR.sdaiGetAttrType(m_pInstance, attr);
        }

        /// <summary>
        /// An instance of the EC type class holding the value of a select attribute.
        /// </summary>
        public IECInstance GetAttrTypeSelect(IECClass ecTypeClass, string attrName)
        {
            IECProperty valueProperty = TypeValueProperty(ecTypeClass);
            string value = GetAttrBN(attrName);
            if (null == valueProperty || null == value)
                return null;
            IECInstance ecType = ecTypeClass.CreateInstance();
            ecType[valueProperty.Name].StringValue = value;
            return ecType;
        }

        /// <summary>
        /// The property of an EC type class that holds its value: "Value" or else its first property.
        /// </summary>
        static IECProperty TypeValueProperty(IECClass ecTypeClass)
        {
            if (null == ecTypeClass)
                return null;
            IECProperty first = null;
            foreach (IECProperty property in ecTypeClass)
            {
                if (property.Name == "Value")
                    return property;
                if (null == first)
                    first = property;
            }
            return first;
        }

        static SdaiPrimitiveType PrimitiveKind(IECType type)
        {
            if (type == ECObjects.ECObjects.IntegerType || type == ECObjects.ECObjects.LongType)
                return SdaiPrimitiveType.INTEGER;
            if (type == ECObjects.ECObjects.DoubleType)
                return SdaiPrimitiveType.REAL;
            if (type == ECObjects.ECObjects.BooleanType)
                return SdaiPrimitiveType.BOOLEAN;
            return SdaiPrimitiveType.STRING;
        }

        unsafe public void PutAttrBN(string attrName, string value)
        {
            Sdai_Id* attr = Attr(attrName);
            if (null != attr)
                AdapterCLR.sdaiPutAttr(m_pInstance, attr, SdaiPrimitiveType.STRING, value);
        }

        unsafe public void PutAttrBN(string attrName, double value)
        {
            Sdai_Id* attr = Attr(attrName);
            if (null != attr)
                AdapterCLR.sdaiPutAttr(m_pInstance, attr, SdaiPrimitiveType.REAL, value);
        }

        /// <summary>
        /// Writes an INTEGER, or a BOOLEAN when the type says so.
        /// </summary>
        unsafe public void PutAttrBN(string attrName, int value, SdaiPrimitiveType type)
        {
            Sdai_Id* attr = Attr(attrName);
            if (null != attr)
                AdapterCLR.sdaiPutAttr(m_pInstance, attr, type, value);
        }

        unsafe public void PutAttrBN(string attrName, IfcInstance target)
        {
            Sdai_Id* attr = Attr(attrName);
            if (null != attr)
                AdapterCLR.sdaiPutAttr(m_pInstance, attr, SdaiPrimitiveType.INSTANCE, null == target ? null : target.GetSdaiInstance());
        }

        unsafe Sdai_Id_aggr* GetOrCreateAggrBN(string attrName)
        {
            Sdai_Id_aggr* aggr = GetAggrBN(attrName);
            if (null == aggr)
            {
                Sdai_Id* attr = Attr(attrName);
                if (null != attr)
                    aggr = AdapterCLR.sdaiCreateAggr(m_pInstance, attr);
            }
            return aggr;
        }

        /// <summary>
        /// Appends the target to the aggregate attribute, creating it first; a null target only creates it.
        /// </summary>
        unsafe public void AddAggrBN(string attrName, IfcInstance target)
        {
            Sdai_Id_aggr* aggr = GetOrCreateAggrBN(attrName);
            if (null != aggr && null != target)
                AdapterCLR.sdaiAdd(aggr, SdaiPrimitiveType.INSTANCE, target.GetSdaiInstance());
        }

        /// <summary>Appends a REAL to the aggregate attribute, creating it first.</summary>
        unsafe public void AddAggrBN(string attrName, double value)
        {
            Sdai_Id_aggr* aggr = GetOrCreateAggrBN(attrName);
            if (null != aggr)
                AdapterCLR.sdaiAdd(aggr, SdaiPrimitiveType.REAL, value);
        }

        /// <summary>The REALs of an aggregate attribute, in order; an unset one gives an empty list.</summary>
        unsafe public List<double> GetAggrRealsBN(string attrName)
        {
            List<double> list = new List<double>();
            Sdai_Id_aggr* aggr = GetAggrBN(attrName);
            if (null == aggr)
                return list;
            Sdai_ItrId* itr = AdapterCLR.sdaiCreateIterator(aggr);
            AdapterCLR.sdaiBeginning(itr);
            double d;
            while (AdapterCLR.sdaiNext(itr) != 0)
                if (null != AdapterCLR.sdaiGetAggrByIterator(itr, SdaiPrimitiveType.REAL, &d))
                    list.Add(d);
            AdapterCLR.sdaiDeleteIterator(itr);
            return list;
        }

        /// <summary>
        /// The same, for a reference list whose map gives its select and where options; the member is appended as
        /// by the plain form.
        /// </summary>
        public void AddAggrBN(string attrName, IfcInstance target, string select, string where)
        {
            AddAggrBN(attrName, target);
        }

        /// <summary>
        /// Writes the value of an EC type instance (a defined type such as IfcLabel) into a select attribute.
        /// </summary>
        unsafe public void PutAttrTypeSelect(IECInstance ecType, string attrName)
        {
            Sdai_Id* attr = Attr(attrName);
            IECProperty valueProperty = null == ecType ? null : TypeValueProperty(ecType.ClassDefinition);
            if (null == attr || null == valueProperty || ecType[valueProperty.Name].IsNull)
                return;
            AdapterCLR.sdaiPutAttrTyped(m_pInstance, attr, ecType.ClassDefinition.Name, PrimitiveKind(valueProperty.Type), ecType[valueProperty.Name].XmlStringValue);
        }

        /// <summary>
        /// Appends the value of an EC type instance to an aggregate of select values.
        /// </summary>
        unsafe public void AddAttrTypeSelect(IECInstance ecType, string attrName)
        {
            IECProperty valueProperty = null == ecType ? null : TypeValueProperty(ecType.ClassDefinition);
            if (null == valueProperty || ecType[valueProperty.Name].IsNull)
                return;
            Sdai_Id_aggr* aggr = GetOrCreateAggrBN(attrName);
            if (null != aggr)
                AdapterCLR.sdaiAddTyped(aggr, ecType.ClassDefinition.Name, PrimitiveKind(valueProperty.Type), ecType[valueProperty.Name].XmlStringValue);
        }

        /// <summary>
        /// The EC class this instance maps to: for its class, then each super class, the transform's classes
        /// mapped from that entity; a class whose where pair matches this instance wins over one without a where
        /// pair. Inactive classes count only when wantInActive is set.
        /// </summary>
        public string GetECClassName(IfcTransform transform, bool wantInActive)
        {
            for (IfcClass ifcClass = GetClass(); null != ifcClass; ifcClass = ifcClass.Super)
            {
                List<string> ecClassNames = transform.GetClassMapIValues(ifcClass.Name);
                if (null == ecClassNames)
                    continue;
                string unqualified = null;
                foreach (string ecClassName in ecClassNames)
                {
                    if (!wantInActive && !transform.ClassIsActive(ecClassName))
                        continue;
                    string attrName = null, attrVal = null;
                    if (0 == transform.ClassWhere(ecClassName, ref attrName, ref attrVal))
                    {
                        if (string.Equals(GetAttrBN(attrName), attrVal, StringComparison.OrdinalIgnoreCase))
                            return ecClassName;
                    }
                    else if (null == unqualified)
                        unqualified = ecClassName;
                }
                if (null != unqualified)
                    return unqualified;
            }
            return null;
        }
    }
}
