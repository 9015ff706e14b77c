/*
 * Holds a home point as X, Y and Z doubles and converts it to and from a SHAPE_HOME element whose
 * children carry the same names the XElement constructor reads.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;

namespace welvaLix.Common.RDX
{
	[Serializable()]
	public class ShpHome
	{
		private double? m_X;
		private double? m_Y;
		private double? m_Z;

		public ShpHome()
		{
			object self = this;
			Common.Init(ref self);
		}

		public ShpHome(System.Xml.Linq.XElement XElem)
		{
			object self = this;
			Common.Init(ref self);
			m_X = Conversions.ToDouble(Common.GetValue(XElem, "X"));
			m_Y = Conversions.ToDouble(Common.GetValue(XElem, "Y"));
			m_Z = Conversions.ToDouble(Common.GetValue(XElem, "Z"));
		}

		public double X
		{
			get
			{
				return (double)m_X;
			}
			set
			{
				m_X = value;
			}
		}

		public double Y
		{
			get
			{
				return (double)m_Y;
			}
			set
			{
				m_Y = value;
			}
		}


		public double Z
		{
			get
			{
				return (double)m_Z;
			}
			set
			{
				m_Z = value;
			}
		}

		public System.Xml.Linq.XElement GetXML()
		{
			System.Xml.Linq.XElement Xml = new System.Xml.Linq.XElement("SHAPE_HOME");
			// A null axis is written as an empty X, Y or Z element.
			Xml.Add(new System.Xml.Linq.XElement("X", m_X));
			Xml.Add(new System.Xml.Linq.XElement("Y", m_Y));
			Xml.Add(new System.Xml.Linq.XElement("Z", m_Z));
			return Xml;
		}
	}
}
