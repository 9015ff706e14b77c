/*
 * Wraps one SDAI entity with its name and parent class. GetAttrBN and HasAttrBN both look up
 * attribute handles by name through TryGetAttrBN; GetAttrBN also logs an error naming the
 * attribute and class when the lookup returns null.
 */
using System;
using System.Collections.Generic;

namespace Bentley
{
	public sealed partial class IfcClass
    {
        private String m_name;
        private IfcClass m_super;
        private IfcModel m_model;
        unsafe private Sdai_Id* m_pSdaiEntity;
        private readonly Dictionary<String, int> m_attrMap;

		unsafe public Sdai_Id* GetSdaiEntity()
		{
			return m_pSdaiEntity;
		}
		public String Name
		{
			get
			{
				return m_name;
			}
		}
		public IfcClass Super
		{
			get
			{
				return m_super;
			}
		}
		unsafe public Sdai_Id* GetAttrBN(String name)
		{
			Sdai_Id* attrBN = TryGetAttrBN(name);
			if (attrBN == null)
			{
				IfcLogger.Error("Unknown property found :", name + " on class " + m_name);
			}
			return attrBN;
		}
		unsafe public bool HasAttrBN(String attrName)
		{
			return TryGetAttrBN(attrName) != null;
		}
    }
}
