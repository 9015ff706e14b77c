/*
 * Holds one coordinate (a leg name, a coordinate type and X, Y and Z doubles) and converts it to
 * and from XML. The XElement constructor reads values under the same names that GetXML writes
 * beneath SHAPE_COORDINATE, so written output can be read back.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;

namespace welvaLix.Common.RDX
{
	[Serializable()]
	public class ShpCoord
	{
		private string m_LegName;
		private string m_CoordType;
		private double? m_X;
		private double? m_Y;
		private double? m_Z;

		public ShpCoord()
		{
			object self = this;
			Common.Init(ref self);
		}

		public ShpCoord(System.Xml.Linq.XElement XElem)
		{
			object self = this;
			Common.Init(ref self);
			m_LegName = Common.GetValue(XElem, "LegName");
			m_CoordType = Common.GetValue(XElem, "CoordinateType");
			m_X = Conversions.ToDouble(Common.GetValue(XElem, "X"));
			m_Y = Conversions.ToDouble(Common.GetValue(XElem, "Y"));
			m_Z = Conversions.ToDouble(Common.GetValue(XElem, "Z"));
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

		public string CoordType
		{
			get
			{
				return m_CoordType;
			}
			set
			{
				m_CoordType = value;
			}
		}

		/// <summary>
		/// Reading X, Y or Z while its field is still null throws InvalidOperationException from
		/// the nullable cast.
		/// </summary>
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
			System.Xml.Linq.XElement Xml = new System.Xml.Linq.XElement("SHAPE_COORDINATE");
			Xml.Add(new System.Xml.Linq.XElement("LegName", m_LegName));
			Xml.Add(new System.Xml.Linq.XElement("CoordinateType", m_CoordType));
			Xml.Add(new System.Xml.Linq.XElement("X", m_X));
			Xml.Add(new System.Xml.Linq.XElement("Y", m_Y));
			Xml.Add(new System.Xml.Linq.XElement("Z", m_Z));
			return Xml;
		}
	}
}
