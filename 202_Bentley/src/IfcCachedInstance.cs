/*
 * Remembers the last argument and result of each of two attribute lookups, so a repeated call with
 * the same name skips the base query. Each cache holds a single entry that a call with a different
 * name replaces. Both stored arguments start null, so a first call with a null name returns the
 * null stored result without querying the base.
 */
using System.Collections.Generic;

namespace Bentley
{
    public class IfcCachedInstance : IfcInstance
    {
        public unsafe IfcCachedInstance(Sdai_Id* pInstance, IfcModel model)
        : base(pInstance, model)
        {
            
            this.m_GetRefsBNDesperatelyArg1 = null;
            this.m_GetRefsBNDesperatelyResult = null;
            this.m_GetAttrBNArg1 = null;
            this.m_GetAttrBNResult = null;
        }
        private string m_GetRefsBNDesperatelyArg1;
        private List<IfcInstance> m_GetRefsBNDesperatelyResult;

        private string m_GetAttrBNArg1;
        private string m_GetAttrBNResult;

        public override string GetAttrBN(string attrName)
        {
            if (this.m_GetAttrBNArg1 == attrName)
            {
                return this.m_GetAttrBNResult;
            }
            this.m_GetAttrBNArg1 = attrName;
            string tmp = base.GetAttrBN(attrName);
            this.m_GetAttrBNResult = tmp;
            return tmp;
        }
        /// <summary>
        /// A cache hit hands back the same List object as before, so a caller that changes the
        /// returned list also changes what later calls with that name receive.
        /// </summary>
        public override List<IfcInstance> GetRefsBNDesperately(string attrName)
        {
            if (this.m_GetRefsBNDesperatelyArg1 == attrName)
            {
                return m_GetRefsBNDesperatelyResult;
            }
            m_GetRefsBNDesperatelyArg1 = attrName;
            List<IfcInstance> tmp = base.GetRefsBNDesperately(attrName);
            m_GetRefsBNDesperatelyResult = tmp;
            return tmp;
        }
    }
}
