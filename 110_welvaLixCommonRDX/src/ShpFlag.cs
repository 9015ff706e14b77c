/*
 * Holds one typed flag for a leg with a short value, and writes it as a SHAPE_FLAG element whose
 * child names match those the XElement constructor reads.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;

namespace welvaLix.Common.RDX
{
	[Serializable()]
	public class ShpFlag
	{
		private string m_LegName;
		private string m_FlagType;
		private short? m_FlagValue;

		public ShpFlag()
		{
			object self = this;
			Common.Init(ref self);
		}

		public ShpFlag(System.Xml.Linq.XElement XElem)
		{
			object self = this;
			Common.Init(ref self);
			m_LegName = Common.GetValue(XElem, "LegName");
			m_FlagType = Common.GetValue(XElem, "FlagType");
			// Conversions.ToShort needs numeric text within -32768 to 32767; anything else throws
			// during construction.
			m_FlagValue = Conversions.ToShort(Common.GetValue(XElem, "FlagValue"));
		}

		public string LegName
		{
			get
			{
				return m_LegName;
			}
			set
			{
				m_LegName = value;
			}
		}

		public string FlagType
		{
			get
			{
				return m_FlagType;
			}
			set
			{
				m_FlagType = value;
			}
		}

		public short FlagValue
		{
			get
			{
				// The cast throws InvalidOperationException while m_FlagValue is null.
				return (short)m_FlagValue;
			}
			set
			{
				m_FlagValue = value;
			}
		}

		public System.Xml.Linq.XElement GetXML()
		{
			System.Xml.Linq.XElement Xml = new System.Xml.Linq.XElement("SHAPE_FLAG");
			Xml.Add(new System.Xml.Linq.XElement("LegName", m_LegName));
			Xml.Add(new System.Xml.Linq.XElement("FlagType", m_FlagType));
			Xml.Add(new System.Xml.Linq.XElement("FlagValue", m_FlagValue));
			return Xml;
		}
	}
}
