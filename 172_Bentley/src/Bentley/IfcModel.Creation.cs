using System;
using System.Collections.Generic;

namespace Bentley
{
    public sealed partial class IfcModel
    {
        const string GlobalIdDigits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_$";

        /// <summary>
        /// Wraps a model the toolkit opened or created. The unit factors start at 1 (SI units): the model's own unit
        /// assignment is not read.
        /// </summary>
        unsafe public IfcModel(Sdai_Id* pModel, IntPtr modelRef)
        {
            m_pModel = pModel;
            m_pModelRef = modelRef;
            m_instances = new Dictionary<int, IfcInstance>();
            m_swizzler = new IfcSwizzler(modelRef);
            m_metersPerLengthMeasure = 1.0;
            m_squareMetersPerAreaMeasure = 1.0;
            m_cubicMetersPerVolumeMeasure = 1.0;
            m_radiansPerAngleMeasure = 1.0;
            m_kelvinPerTemperatureMeasure = 1.0;
            m_secondsPerTimeMeasure = 1.0;
            IfcProduct = AdapterCLR.sdaiGetEntity(pModel, "IfcProduct");
        }

        /// <summary>
        /// A new instance of the entity, registered with the model; null (logged) when the toolkit refuses the name.
        /// </summary>
        unsafe public IfcInstance CreateInstanceBN(string entityName)
        {
            Sdai_Id* pInstance = AdapterCLR.sdaiCreateInstanceBN(m_pModel, entityName);
            if (null == pInstance)
            {
                IfcLogger.Error("Cannot create instance of : ", entityName);
                return null;
            }
            return GetInstance(pInstance);
        }

        /// <summary>
        /// A new IFC GlobalId: a fresh GUID's 128 bits written as 22 characters of the IFC base-64 alphabet, the
        /// first character carrying the top two bits.
        /// </summary>
        public string MakeStringGlobalId()
        {
            string hex = Guid.NewGuid().ToString("N");
            ulong hi = Convert.ToUInt64(hex.Substring(0, 16), 16);
            ulong lo = Convert.ToUInt64(hex.Substring(16), 16);
            char[] id = new char[22];
            for (int i = 21; i >= 0; i--)
            {
                id[i] = GlobalIdDigits[(int)(lo & 63)];
                lo = (lo >> 6) | (hi << 58);
                hi >>= 6;
            }
            return new string(id);
        }

        /// <summary>
        /// The one IfcOwnerHistory that every written instance refers to, made on first use.
        /// </summary>
        unsafe public IfcInstance MakeReferenceToStaticOwnerHistory()
        {
            if (null == m_ownerHist)
            {
                IfcInstance ownerHistory = CreateInstanceBN("IfcOwnerHistory");
                if (null == ownerHistory)
                    return null;
                ownerHistory.PutAttrBN("CreationDate", (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds, SdaiPrimitiveType.INTEGER);
                m_ownerHist = ownerHistory.GetSdaiInstance();
            }
            return GetInstance(m_ownerHist);
        }
    }
}
