/*
 * Holds a bar mark, item number, quantity, three lengths, a BVBS string and a list of bending
 * dimensions, and converts them from and to a VARY_DETAIL XML element. Lengths are read through
 * Common.UMLToMM with the caller's length unit and written through Common.mmToUML, so the same
 * unit must be passed on both sides for a round trip. Bending dimensions are built as one BendDim
 * per child of BENDING_DIMENSIONS and written back under that same element name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.Common.RDX
{
	[Serializable()]
	[ComClass(ClassId, InterfaceId, EventsId)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid(ClassId)]
	public class VaryDetl : VaryDetl._VaryDetl
	{
		#region  IL2C-support 

		/// <summary>
		/// InterfaceId is also the Guid of the nested _VaryDetl interface. Because no class
		/// interface is generated, COM clients reach the members only through _VaryDetl.
		/// </summary>
		public const string ClassId = "8561CC18-8A27-4452-985A-227B976C4BDE";
		public const string InterfaceId = "C6E262BF-E2F7-4a62-A2BC-2E51A304ADD5";
		public const string EventsId = "0F791947-CD22-46fa-BE3B-4A724C66CBD7";
		#endregion

		private string m_BarMark;
		/// <summary>
		/// These numbers are nullable, and each int property getter casts with (int), which throws
		/// InvalidOperationException while the field holds null.
		/// </summary>
		private int? m_VaryItemNo;
		private int? m_TkfQty;
		private int? m_LgthCut;
		private int? m_LgthPay;
		private int? m_LgthTheor;
		private string m_BVBS;
		private List<BendDim> m_BendDims;

		public VaryDetl()
		{
			m_BendDims = new List<BendDim>();
			object Self = this;
			Common.Init(ref Self);
		}

		public VaryDetl(XElement XElem, string LgthUOM)
		{
			m_BendDims = new List<BendDim>();
			object Self = this;
			// Common.Init runs before the XML values are read, so anything it assigns to these
			// fields is overwritten by the values taken from XElem.
			Common.Init(ref Self);

			m_BarMark = Common.GetValue(XElem, "BarMark");
			m_VaryItemNo = Conversions.ToInteger(Common.GetValue(XElem, "VaryItemNo"));
			m_TkfQty = Conversions.ToInteger(Common.GetValue(XElem, "Qty"));
			string Value = Common.GetValue(XElem, "CutLength");
			// CutLength is read as text, passed with LgthUOM to Common.UMLToMM, and the result is
			// stored. PayLength and TheoreticalLength follow the same path and reuse Value.
			m_LgthCut = Common.UMLToMM(ref Value, LgthUOM);
			Value = Common.GetValue(XElem, "PayLength");
			m_LgthPay = Common.UMLToMM(ref Value, LgthUOM);
			Value = Common.GetValue(XElem, "TheoreticalLength");
			m_LgthTheor = Common.UMLToMM(ref Value, LgthUOM);
			m_BVBS = Common.GetValue(XElem, "BVBS");
			m_BendDims = new List<BendDim>();
			foreach (var BendDimElem in XElem.Elements("BENDING_DIMENSIONS").Elements())
				m_BendDims.Add(new BendDim(BendDimElem, LgthUOM));
		}

		#region Properties

		public string BarMark
		{
			get
			{
				return m_BarMark;
			}
			set
			{
				m_BarMark = value;
			}
		}

		public int VaryItemNo
		{
			get
			{
				return (int)m_VaryItemNo;
			}
			set
			{
				m_VaryItemNo = value;
			}
		}

		public int TkfQty
		{
			get
			{
				return (int)m_TkfQty;
			}
			set
			{
				m_TkfQty = value;
			}
		}

		public int LgthCut
		{
			get
			{
				return (int)m_LgthCut;
			}
			set
			{
				m_LgthCut = value;
			}
		}

		public int LgthPay
		{
			get
			{
				return (int)m_LgthPay;
			}
			set
			{
				m_LgthPay = value;
			}
		}

		public int LgthTheor
		{
			get
			{
				return (int)m_LgthTheor;
			}
			set
			{
				m_LgthTheor = value;
			}
		}

		public string BVBS
		{
			get
			{
				return m_BVBS;
			}
			set
			{
				m_BVBS = value;
			}
		}

		public List<BendDim> BendDims
		{
			get
			{
				return m_BendDims;
			}
			set
			{
				m_BendDims = value;
			}
		}
		#endregion

		public XElement GetXML(string LgthUOM)
		{
			XElement Elem = new XElement("VARY_DETAIL");
			Elem.Add(new XElement("BarMark", m_BarMark));
			// A null nullable field is written as an empty element, so the element is present even
			// when unset.
			Elem.Add(new XElement("VaryItemNo", m_VaryItemNo));
			Elem.Add(new XElement("Qty", m_TkfQty));
			Elem.Add(new XElement("CutLength", Common.mmToUML(m_LgthCut, LgthUOM)));
			Elem.Add(new XElement("PayLength", Common.mmToUML(m_LgthPay, LgthUOM)));
			Elem.Add(new XElement("TheoreticalLength", Common.mmToUML(m_LgthTheor, LgthUOM)));
			Elem.Add(new XElement("BVBS", m_BVBS));

			Elem.Add(GetBendDimXML(LgthUOM));

			return Elem;
		}

		/// <summary>
		/// Returns null for a null or empty list. XElement.Add ignores null, so GetXML then emits
		/// no BENDING_DIMENSIONS element at all.
		/// </summary>
		private XElement GetBendDimXML(string LgthUOM)
		{
			if (m_BendDims == null || m_BendDims.Count == 0)
				return null;

			XElement Elem = new XElement("BENDING_DIMENSIONS");
			Elem.Add(m_BendDims.Select(BendDim => BendDim.GetXML(LgthUOM)));

			return Elem;
		}

		[ComVisible(true), Guid(InterfaceId)]
		public interface _VaryDetl
		{
			string BarMark { get; set; }
			int VaryItemNo { get; set; }
			int TkfQty { get; set; }
			int LgthCut { get; set; }
			int LgthPay { get; set; }
			int LgthTheor { get; set; }
			string BVBS { get; set; }
			List<BendDim> BendDims { get; set; }


			XElement GetXML(string LgthUOM);
		}
	}
}
