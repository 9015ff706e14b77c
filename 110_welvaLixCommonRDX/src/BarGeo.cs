using System;
using System.Xml.Linq;

namespace welvaLix.Common.RDX
{
	/// <summary>
	/// One point of a mark's bar geometry: the leg it starts and its X, Y and Z position. The
	/// positions are read in the file's length unit and held in millimetres, as BendDim does.
	/// </summary>
	[Serializable()]
	public class BarGeo
	{
		private string m_LegName;
		private int? m_X;
		private int? m_Y;
		private int? m_Z;

		public BarGeo()
		{
			object self = this;
			Common.Init(ref self);
		}

		public BarGeo(XElement XElem, string LgthUOM)
		{
			object self = this;
			Common.Init(ref self);
			m_LegName = Common.GetValue(XElem, "LegName");
			string value = Common.GetValue(XElem, "X");
			m_X = Common.UMLToMM(ref value, LgthUOM);
			value = Common.GetValue(XElem, "Y");
			m_Y = Common.UMLToMM(ref value, LgthUOM);
			value = Common.GetValue(XElem, "Z");
			m_Z = Common.UMLToMM(ref value, LgthUOM);
		}

		public string LegName
		{
			get { return m_LegName; }
			set { m_LegName = value; }
		}

		public int? X
		{
			get { return m_X; }
			set { m_X = value; }
		}

		public int? Y
		{
			get { return m_Y; }
			set { m_Y = value; }
		}

		public int? Z
		{
			get { return m_Z; }
			set { m_Z = value; }
		}

		public XElement GetXML(string LgthUOM)
		{
			XElement Xml = new XElement("BAR_GEO");
			Xml.Add(new XElement("LegName", m_LegName));
			Xml.Add(new XElement("X", Common.mmToUML(m_X, LgthUOM)));
			Xml.Add(new XElement("Y", Common.mmToUML(m_Y, LgthUOM)));
			Xml.Add(new XElement("Z", Common.mmToUML(m_Z, LgthUOM)));
			return Xml;
		}
	}
}
