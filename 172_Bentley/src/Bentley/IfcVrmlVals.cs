/*
 * Defines IfcInstance subclasses whose constructors register relationships with the model's
 * swizzler as each instance is created, plus one subclass that memoizes two lookups.
 */
using System.Collections.Generic;
using Bentley.DGNECPlugin;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence.Operations;

namespace Bentley
{

    public class IfcRelVoidsElement : IfcInstance
    {
        public unsafe IfcRelVoidsElement (Sdai_Id* pInstance, IfcModel model)
            : base(pInstance, model)
            {
                // Records the opening under the element it voids; AddOpening ignores the pair if
                // either reference is null.
                model.Swizzler.AddOpening (GetRefBN ("RelatingBuildingElement"), GetRefBN ("RelatedOpeningElement"));
            }
    }

    public class IfcStyledItem : IfcInstance
    {
        public unsafe IfcStyledItem(Sdai_Id* pInstance, IfcModel model)
            : base(pInstance, model)
        {
            // Registers this styled item as the style of its Item; only the first style recorded
            // for an item is kept.
            model.Swizzler.AddStyle(GetRefBN("Item"), this);
        }
    }

    public class IfcCachedInstance : IfcInstance
    {
        public unsafe IfcCachedInstance (Sdai_Id* pInstance, IfcModel model)
            : base(pInstance, model)
        {
            m_GetRefsBNDesperatelyArg1 = null;
            m_GetRefsBNDesperatelyResult = null;
            m_GetAttrBNArg1 = null;
            m_GetAttrBNResult = null;
        }

        // Cached GetAttrBN
        string m_GetAttrBNArg1;
        string m_GetAttrBNResult;
        /// <summary>
        /// Caches only the latest argument, so alternating between two names calls the base every
        /// time. A null result is cached like any other, and because the cached argument starts
        /// null, a first call with a null name returns null without calling the base.
        /// </summary>
        public override string GetAttrBN(string attrName)
        {
            if (m_GetAttrBNArg1 == attrName)
            {
                return m_GetAttrBNResult;
            }
            m_GetAttrBNArg1 = attrName;
            string result = base.GetAttrBN (attrName);
            m_GetAttrBNResult = result;
            return result;
        }

        // Cached GetRefsBNDesperately
        string m_GetRefsBNDesperatelyArg1;
        List<IfcInstance> m_GetRefsBNDesperatelyResult;
        /// <summary>
        /// Uses the same one-entry cache. The cached list object itself is returned, so a caller
        /// that modifies it changes what later calls get.
        /// </summary>
        public override List<IfcInstance> GetRefsBNDesperately (string attrName)
        {
            if (m_GetRefsBNDesperatelyArg1 == attrName)
            {
                return m_GetRefsBNDesperatelyResult;
            }
            m_GetRefsBNDesperatelyArg1 = attrName;
            List<IfcInstance> result = base.GetRefsBNDesperately (attrName);
            m_GetRefsBNDesperatelyResult = result;
            return result;
        }
    }
}
