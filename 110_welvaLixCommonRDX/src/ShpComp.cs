/*
 * Holds one shape component (seven text settings and three whole-number drawing values) and moves
 * it to and from XML. The XElement constructor fills every field from values read under fixed
 * names. GetXML writes those values back under a SHAPE_COMPONENT element using the same names, so
 * its output can be passed to the constructor again. Both constructors hand the instance to
 * Common.Init before doing anything else.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;

namespace welvaLix.Common.RDX
{
	[Serializable()]
	public class ShpComp
	{
		private string m_LegName;
		private string m_ElemType;
		private string m_Base;
		private string m_DimJustifyHorz;
		private string m_DimJustifyVert;
		private string m_Arrows;
		private string m_WitnessPlane;
		/// <summary>
		/// The three numeric fields are nullable, but their public getters cast to int, which
		/// throws InvalidOperationException while a field is still null.
		/// </summary>
		private int? m_DwgArcAngle;
		private int? m_DwgArcRadius;
		private int? m_ArcDirection;

		public ShpComp()
		{
			object self = this;
			Common.Init(ref self);
		}

		public ShpComp(System.Xml.Linq.XElement XElem)
		{
			object self = this;
			Common.Init(ref self);
			m_ElemType = Common.GetValue(XElem, "ElementType");
			m_Base = Common.GetValue(XElem, "Base");
			m_LegName = Common.GetValue(XElem, "LegName");
			m_DimJustifyHorz = Common.GetValue(XElem, "JustifyDimHorz");
			m_DimJustifyVert = Common.GetValue(XElem, "JustifyDimVert");
			m_Arrows = Common.GetValue(XElem, "Arrows");
			m_WitnessPlane = Common.GetValue(XElem, "WitnessPlane");
			// Conversions.ToInteger throws InvalidCastException on text that is not numeric, so
			// one bad value stops the whole object from being built.
			m_DwgArcAngle = Conversions.ToInteger(Common.GetValue(XElem, "DrawingArcAngle"));
			m_DwgArcRadius = Conversions.ToInteger(Common.GetValue(XElem, "DrawingArcRadius"));
			m_ArcDirection = Conversions.ToInteger(Common.GetValue(XElem, "ArcDirection"));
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

		public string ElemType
		{
			get
			{
				return m_ElemType;
			}
			set
			{
				m_ElemType = value;
			}
		}

		public string Base
		{
			get
			{
				return m_Base;
			}
			set
			{
				m_Base = value;
			}
		}

		public string DimJustifyHorz
		{
			get
			{
				return m_DimJustifyHorz;
			}
			set
			{
				m_DimJustifyHorz = value;
			}
		}

		public string DimJustifyVert
		{
			get
			{
				return m_DimJustifyVert;
			}
			set
			{
				m_DimJustifyVert = value;
			}
		}

		public string Arrows
		{
			get
			{
				return m_Arrows;
			}
			set
			{
				m_Arrows = value;
			}
		}

		public string WitnessPlane
		{
			get
			{
				return m_WitnessPlane;
			}
			set
			{
				m_WitnessPlane = value;
			}
		}

		public int DwgArcAngle
		{
			get
			{
				return (int)m_DwgArcAngle;
			}
			set
			{
				m_DwgArcAngle = value;
			}
		}

		public int DwgArcRadius
		{
			get
			{
				return (int)m_DwgArcRadius;
			}
			set
			{
				m_DwgArcRadius = value;
			}
		}

		public int ArcDirection
		{
			get
			{
				return (int)m_ArcDirection;
			}
			set
			{
				m_ArcDirection = value;
			}
		}

		/// <summary>
		/// Builds a new element on each call. A null string or null numeric field becomes an empty
		/// child element rather than being left out, so all ten children are always written, in
		/// this order.
		/// </summary>
		public System.Xml.Linq.XElement GetXML()
		{
			System.Xml.Linq.XElement Xml = new System.Xml.Linq.XElement("SHAPE_COMPONENT");
			Xml.Add(new System.Xml.Linq.XElement("ElementType", m_ElemType));
			Xml.Add(new System.Xml.Linq.XElement("Base", m_Base));
			Xml.Add(new System.Xml.Linq.XElement("LegName", m_LegName));
			Xml.Add(new System.Xml.Linq.XElement("JustifyDimHorz", m_DimJustifyHorz));
			Xml.Add(new System.Xml.Linq.XElement("JustifyDimVert", m_DimJustifyVert));
			Xml.Add(new System.Xml.Linq.XElement("Arrows", m_Arrows));
			Xml.Add(new System.Xml.Linq.XElement("WitnessPlane", m_WitnessPlane));
			// The nullable fields are passed as they are, so a value such as 45 is written as the
			// text 45.
			Xml.Add(new System.Xml.Linq.XElement("DrawingArcAngle", m_DwgArcAngle));
			Xml.Add(new System.Xml.Linq.XElement("DrawingArcRadius", m_DwgArcRadius));
			Xml.Add(new System.Xml.Linq.XElement("ArcDirection", m_ArcDirection));
			return Xml;
		}
	}
}
