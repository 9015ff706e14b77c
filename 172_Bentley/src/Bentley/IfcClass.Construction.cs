using System;
using System.Collections.Generic;

namespace Bentley
{
    /// <summary>
    /// An entity of the model's schema, named as the toolkit names it (lower case), with its super class and the
    /// attributes looked up on it.
    /// </summary>
    public sealed partial class IfcClass
    {
        unsafe public IfcClass(Sdai_Id* pSdaiEntity, IfcModel model)
        {
            m_pSdaiEntity = pSdaiEntity;
            m_model = model;
            m_name = AdapterCLR.sdaiGetEntityName(pSdaiEntity);
            m_attrMap = new Dictionary<String, int>();
            m_super = model.Swizzler.GetIfcClass(AdapterCLR.sdaiGetEntitySupertype(pSdaiEntity), model);
        }

        /// <summary>
        /// The toolkit's attribute of that name on this entity, or null.
        /// </summary>
        unsafe public Sdai_Id* TryGetAttrBN(String name)
        {
            return null == name ? null : AdapterCLR.sdaiGetAttrDefinition(m_pSdaiEntity, name);
        }
    }
}
