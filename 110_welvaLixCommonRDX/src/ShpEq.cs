/*
 * Holds one shape equation (a rule number, a leg name, an error level and the equation text) and
 * converts it to and from XML. The XElement constructor reads the same names that GetXML writes
 * under SHAPE_EQUATION, and both constructors call Common.Init first.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;

namespace welvaLix.Common.RDX
{
	[Serializable()]
	public class ShpEq
	{
		private int? m_RuleNum;
		private string m_LegName;
		private string m_ErrorLevel;
		private string m_Equation;

		public ShpEq()
		{
			object self = this;
			Common.Init(ref self);
		}

		public ShpEq(System.Xml.Linq.XElement XElem)
		{
			object self = this;
			Common.Init(ref self);
			m_LegName = Common.GetValue(XElem, "LegName");
			// The rule number must be numeric text; otherwise Conversions.ToInteger throws and the
			// object is not built.
			m_RuleNum = Conversions.ToInteger(Common.GetValue(XElem, "RuleNumber"));
			m_ErrorLevel = Common.GetValue(XElem, "ErrorLevel");
			m_Equation = Common.GetValue(XElem, "Equation");
		}

		public int RuleNum
		{
			get
			{
				// Throws InvalidOperationException if m_RuleNum is still null.
				return (int)m_RuleNum;
			}
			set
			{
				m_RuleNum = value;
			}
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

		public string ErrorLevel
		{
			get
			{
				return m_ErrorLevel;
			}
			set
			{
				m_ErrorLevel = value;
			}
		}

		public string Equation
		{
			get
			{
				return m_Equation;
			}
			set
			{
				m_Equation = value;
			}
		}

		public System.Xml.Linq.XElement GetXML()
		{
			System.Xml.Linq.XElement Xml = new System.Xml.Linq.XElement("SHAPE_EQUATION");
			Xml.Add(new System.Xml.Linq.XElement("LegName", m_LegName));
			Xml.Add(new System.Xml.Linq.XElement("RuleNumber", m_RuleNum));
			Xml.Add(new System.Xml.Linq.XElement("ErrorLevel", m_ErrorLevel));
			Xml.Add(new System.Xml.Linq.XElement("Equation", m_Equation));
			return Xml;
		}
	}
}
