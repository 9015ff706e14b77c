/*
 * Models one bar mark as a serializable, COM-visible record and moves it to and from a
 * BAR_MARK_DETAIL XML element. The XML constructor reads each named child through Common.GetValue,
 * and GetXML writes the same names back in the same order, so the two must be changed together.
 * Lengths are converted with the supplied unit string: UMLToMM on read, mmToUML on write. Bending
 * dimensions, vary details and bar geometries are nested sections read into lists and written by
 * the private helpers. A third constructor builds a vary mark by copying a parent mark and then
 * overlaying the vary's own values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.Common.RDX.Interfaces;
// End of using statements

namespace welvaLix.Common.RDX
{
	/// <summary>
	/// The three GUIDs in ComClass and Guid repeat ClassId, InterfaceId and EventsId below, and the
	/// interface GUID is repeated on _BarMark; a change to one must be made to all of them.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), Guid("856DC497-B942-4e16-9E8D-866CAF2898BD"), ComClass("856DC497-B942-4e16-9E8D-866CAF2898BD", "C1E3048A-4D30-4724-8558-7B1B30724C28", "C90327CB-137B-4a79-BB12-3CEFF20E706D")]
	[Serializable]
	public class RDXMark : Validation, RDXMark._BarMark, iaSaMark
	{
		#region System Stuff
		public const string ClassId = "856DC497-B942-4e16-9E8D-866CAF2898BD";
		public const string InterfaceId = "C1E3048A-4D30-4724-8558-7B1B30724C28";
		public const string EventsId = "C90327CB-137B-4a79-BB12-3CEFF20E706D";
		#endregion

		#region Internal Variables
		// Item Variables
		private string m_BarMark;
		private string m_MatTypeID;
		private string m_BarSzID;
		private string m_ShpNameID;
		/// <summary>
		/// Length fields are nullable so an absent XML value can stay null; the typed getters below
		/// cast them directly, and that cast throws InvalidOperationException while the field is
		/// null.
		/// </summary>
		private int? m_LgthCut;
		private int? m_LgthPay;
		private int? m_LgthTheor;
		private string m_GrdID;
		private string m_CtgID;
		private string m_LeftEPID;
		private string m_LeftEPCode;
		private string m_RightEPID;
		private string m_RightEPCode;
		private int? m_BendDed;
		private short? m_BendDedOverride;
		private short? m_FieldBent;
		private int? m_PinSz;
		private string m_ShpMsg;
		private string m_FldMsg;
		private string m_ShpTypeID;
		private string m_SpacerTypeID;
		private string m_VaryCodeID;
		private int? m_VaryIncreLgth;
		private int? m_VaryNoEach;
		private int? m_VarySecondLgthTheor;
		private int? m_VarySecondLgthCut;
		private int? m_VarySecondLgthPay;
		private string m_VarySecondBarMark;
		private string m_BVBS;

		// Sub Collections
		private List<BendDim> m_BendDims;
		private List<BarGeo> m_BarGeos;
		private List<VaryDetl> m_VaryDetls;

		// Other Variables
		private int? m_ShpNameKey;
		private short? m_FailedValidation;
		/// <summary>
		/// Each constructor sets these keys to -1, the same value ShpNameKey reports when its key
		/// is unset.
		/// </summary>
		private int m_BarSzKey;
		private int m_GrdKey;
		private int m_CtgKey;
		private int m_RightEPKey;
		private int m_LeftEPKey;
		private string m_ShapeError;
		#endregion

		#region New

		public RDXMark()
		{
			// Lists and the -1 keys are set before Common.Init is handed this object, so Init sees
			// them already assigned.
			m_BendDims = new List<BendDim>();
			m_BarGeos = new List<BarGeo>();
			m_VaryDetls = new List<VaryDetl>();

			m_BarSzKey = -1;
			m_GrdKey = -1;
			m_CtgKey = -1;
			m_RightEPKey = -1;
			m_LeftEPKey = -1;
			object self = this;
			Common.Init(ref self);
		}

		/// <summary>
		/// Reads an XML item created by the GetXML function
		/// </summary>
		public RDXMark(XElement XElem, string LgthUOM)
		{
			// This constructor sets the same defaults as the parameterless one before any XML
			// value is read.
			m_BendDims = new List<BendDim>();
			m_BarGeos = new List<BarGeo>();
			m_VaryDetls = new List<VaryDetl>();
			m_BarSzKey = -1;
			m_GrdKey = -1;
			m_CtgKey = -1;
			m_RightEPKey = -1;
			m_LeftEPKey = -1;

			object self = this;
			Common.Init(ref self);

			// Each element name here must match the one GetXML writes, or a value written out will
			// not come back in.
			m_BarMark = Common.GetValue(XElem, "BarMark");
			m_MatTypeID = Common.GetValue(XElem, "MaterialTypeID");
			m_BarSzID = Common.GetValue(XElem, "BarSize");
			m_ShpNameID = Common.GetValue(XElem, "ShapeName");
			string value = Common.GetValue(XElem, "CutLength");
			// The length fields (cut, pay, theoretical, BCD, pin size, vary increment and the second lengths) pass
			// through UMLToMM with LgthUOM. Other numeric fields are parsed as written.
			m_LgthCut = Common.UMLToMM(ref value, LgthUOM);
			value = Common.GetValue(XElem, "PayLength");
			m_LgthPay = Common.UMLToMM(ref value, LgthUOM);
			value = Common.GetValue(XElem, "TheoreticalLength");
			m_LgthTheor = Common.UMLToMM(ref value, LgthUOM);
			m_GrdID = Common.GetValue(XElem, "GradeID");
			m_CtgID = Common.GetValue(XElem, "CoatingID");
			m_LeftEPID = Common.GetValue(XElem, "LeftEPID");
			m_LeftEPCode = Common.GetValue(XElem, "LeftEPCode");
			m_RightEPID = Common.GetValue(XElem, "RightEPID");
			m_RightEPCode = Common.GetValue(XElem, "RightEPCode");
			value = Common.GetValue(XElem, "BCD");
			m_BendDed = Common.UMLToMM(ref value, LgthUOM);
			// BCDOverride, FieldBent and VaryNumberEach are converted with the VB Conversions
			// helpers, so their text must be numeric; no unit conversion applies.
			m_BendDedOverride = Conversions.ToShort(Common.GetValue(XElem, "BCDOverride"));
			m_FieldBent = Conversions.ToShort(Common.GetValue(XElem, "FieldBent"));
			value = Common.GetValue(XElem, "PinSize");
			m_PinSz = Common.UMLToMM(ref value, LgthUOM);
			m_ShpMsg = Common.GetValue(XElem, "ShopMessage");
			m_FldMsg = Common.GetValue(XElem, "FieldMessage");

			m_SpacerTypeID = Common.GetValue(XElem, "SpacerTypeID");
			m_VaryCodeID = Common.GetValue(XElem, "VaryCodeID");
			value = Common.GetValue(XElem, "VaryIncrementLength");
			m_VaryIncreLgth = Common.UMLToMM(ref value, LgthUOM);
			m_VaryNoEach = Conversions.ToInteger(Common.GetValue(XElem, "VaryNumberEach"));
			value = Common.GetValue(XElem, "VarySecondLengthTheor");
			m_VarySecondLgthTheor = Common.UMLToMM(ref value, LgthUOM);
			value = Common.GetValue(XElem, "VarySecondLengthCut");
			m_VarySecondLgthCut = Common.UMLToMM(ref value, LgthUOM);
			value = Common.GetValue(XElem, "VarySecondLengthPay");
			m_VarySecondLgthPay = Common.UMLToMM(ref value, LgthUOM);
			m_VarySecondBarMark = Common.GetValue(XElem, "VarySecondBarMark");
			m_BVBS = Common.GetValue(XElem, "BVBS");

			// Read Sub Collections

			m_BendDims = new List<BendDim>();

			// Elements("BENDING_DIMENSIONS").Elements() yields the children of every matching
			// section, and nothing when the section is absent, which is how GetXML writes an empty
			// list.
			var tempList = XElem.Elements("BENDING_DIMENSIONS").Elements();
			foreach (XElement element in tempList)
			{
				m_BendDims.Add(new BendDim(element, LgthUOM));
			}

			// Each child element is handed to the VaryDetl constructor with the same LgthUOM so
			// nested lengths convert consistently.
			m_VaryDetls = new List<VaryDetl>();

			var tempList2 = XElem.Elements("VARY_DETAILS").Elements();
			foreach (XElement element in tempList2)
			{
				m_VaryDetls.Add(new VaryDetl(element, LgthUOM));
			}

			m_BarGeos = new List<BarGeo>();

			var tempList3 = XElem.Elements("BAR_GEOS").Elements();
			foreach (XElement element in tempList3)
			{
				m_BarGeos.Add(new BarGeo(element, LgthUOM));
			}
		}

		/// <summary>
		/// Creates a RDXMark from a ParentMark and a VaryMark (parent and its vary)
		/// </summary>
		public RDXMark(RDXMark ParentMark, VaryDetl VaryMark)
		{
			m_BendDims = new List<BendDim>();
			m_BarGeos = new List<BarGeo>();
			m_VaryDetls = new List<VaryDetl>();
			m_BarSzKey = -1;
			m_GrdKey = -1;
			m_CtgKey = -1;
			m_RightEPKey = -1;
			m_LeftEPKey = -1;

			object self = this;
			// The parent's values are copied first; the lines after it then override bar mark, the
			// three lengths and the bending dimensions with the vary's values.
			Utilities.Copy(ParentMark, ref self, false);

			BarMark = VaryMark.BarMark;
			LgthCut = VaryMark.LgthCut;
			LgthPay = VaryMark.LgthPay;
			LgthTheor = VaryMark.LgthTheor;
			// A new list is built from the vary's array, so later adds or removes on this mark's
			// list leave VaryMark.BendDims unchanged.
			BendDims = new List<BendDim>(VaryMark.BendDims.ToArray());
		}
		#endregion

		#region Private Methods
		#region Add Items
		/// <summary>
		/// Appends bd unless an item already in the list compares equal through Utilities.IsEqual;
		/// returns true when added and false for a duplicate, and the first item is added without
		/// comparison.
		/// </summary>
		public bool AddBendDim(BendDim bd)
		{
			if (m_BendDims == null) m_BendDims = new List<BendDim>();

			if (m_BendDims.Count == 0)
			{
				m_BendDims.Add(bd);
				return true;
			}

			// Every element is compared, so the cost grows with the list length on each add.
			int count = m_BendDims.Where(bendDim => Utilities.IsEqual(bendDim, bd)).Count();
			if (count == 0)
			{
				m_BendDims.Add(bd);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same rule as AddBendDim: duplicates by Utilities.IsEqual are rejected and reported with
		/// false.
		/// </summary>
		public bool AddBarGeo(BarGeo bg)
		{
			if (m_BarGeos == null) m_BarGeos = new List<BarGeo>();

			if (m_BarGeos.Count == 0)
			{
				m_BarGeos.Add(bg);
				return true;
			}

			int count = m_BarGeos.Where(barGeo => Utilities.IsEqual(barGeo, bg)).Count();
			if (count == 0)
			{
				m_BarGeos.Add(bg);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same rule as AddBendDim, applied to the vary details.
		/// </summary>
		public bool AddVaryDetl(VaryDetl vd)
		{
			if (m_VaryDetls == null) m_VaryDetls = new List<VaryDetl>();

			if (m_VaryDetls.Count == 0)
			{
				m_VaryDetls.Add(vd);
				return true;
			}

			int count = m_VaryDetls.Where(varyDetl => Utilities.IsEqual(varyDetl, vd)).Count();
			if (count == 0)
			{
				m_VaryDetls.Add(vd);
				return true;
			}
			return false;
		}
		#endregion
		#endregion

		#region Properties

		/// <summary>
		/// Returns a fixed number for this type through the base class override.
		/// </summary>
		public override int StringTypeNo
		{
			get
			{
				return 369;
			}
		}

		/// <summary>
		/// The identifier is always the bar mark; assignments to ID are ignored, so set BarMark
		/// instead.
		/// </summary>
		public override string ID
		{
			get
			{
				return BarMark;
			}
			set
			{ }
		}

		/// <summary>
		/// Built fresh on each read by joining four fields with spaces; a null field contributes an
		/// empty string, and assignments are ignored.
		/// </summary>
		public override string Desc
		{
			get
			{
				return ShpNameID + " " + BarSzID + " " + GrdID + " " + CtgID;
			}
			set
			{ }
		}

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

		/// <summary>
		/// Second name for the same field as BarMark, the one exposed through the COM interface at
		/// DispId 8.
		/// </summary>
		public string BarMarkStr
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

		public string MatTypeID
		{
			get
			{
				return m_MatTypeID;
			}
			set
			{
				m_MatTypeID = value;
			}
		}

		public string BarSzID
		{
			get
			{
				return m_BarSzID;
			}
			set
			{
				m_BarSzID = value;
			}
		}

		public string ShpNameID
		{
			get
			{
				return m_ShpNameID;
			}
			set
			{
				m_ShpNameID = value;
			}
		}

		public int LgthCut
		{
			get
			{
				// A stored cut length counts only when it is above zero; otherwise the theoretical
				// length minus the bend deduction is used, and 0 when neither applies. For
				// example, with m_LgthCut null, m_LgthTheor 3000 and Utilities.vInt giving 150 for
				// m_BendDed, the getter returns 2850.
				if ((m_LgthCut != null && m_LgthCut > 0))
				{ return (int)m_LgthCut; }
				else
				{
					if ((m_LgthTheor != null && m_LgthTheor > 0))
					{ return (int)(m_LgthTheor - Utilities.vInt(m_BendDed)); }
					return 0;
				}
			}
			set
			{
				// The setter stores the value as given, so setting 0 makes the getter fall back to
				// the theoretical calculation.
				m_LgthCut = value;
			}
		}

		public int LgthPay
		{
			get
			{
				// Unlike LgthCut there is no fallback here: the value must have been set before it
				// is read.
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

		public string GrdID
		{
			get
			{
				return m_GrdID;
			}
			set
			{
				m_GrdID = value;
			}
		}

		public string CtgID
		{
			get
			{
				return m_CtgID;
			}
			set
			{
				m_CtgID = value;
			}
		}

		public string LeftEPID
		{
			get
			{
				return m_LeftEPID;
			}
			set
			{
				m_LeftEPID = value;
			}
		}

		public string LeftEPCode
		{
			get
			{
				return m_LeftEPCode;
			}
			set
			{
				m_LeftEPCode = value;
			}
		}

		public string RightEPID
		{
			get
			{
				return m_RightEPID;
			}
			set
			{
				m_RightEPID = value;
			}
		}

		public string RightEPCode
		{
			get
			{
				return m_RightEPCode;
			}
			set
			{
				m_RightEPCode = value;
			}
		}

		public int BendDed
		{
			get
			{
				return (int)m_BendDed;
			}
			set
			{
				m_BendDed = value;
			}
		}

		public short BendDedOverride
		{
			get
			{
				return (short)m_BendDedOverride;
			}
			set
			{
				m_BendDedOverride = value;
			}
		}

		public short FieldBent
		{
			get
			{
				return (short)m_FieldBent;
			}
			set
			{
				m_FieldBent = value;
			}
		}

		public int PinSz
		{
			get
			{
				return (int)m_PinSz;
			}
			set
			{
				m_PinSz = value;
			}
		}

		public string ShpMsg
		{
			get
			{
				return m_ShpMsg;
			}
			set
			{
				m_ShpMsg = value;
			}
		}

		public string FldMsg
		{
			get
			{
				return m_FldMsg;
			}
			set
			{
				m_FldMsg = value;
			}
		}

		public string ShpTypeID
		{
			get
			{
				return m_ShpTypeID;
			}
			set
			{
				m_ShpTypeID = value;
			}
		}

		public string SpacerTypeID
		{
			get
			{
				return m_SpacerTypeID;
			}
			set
			{
				m_SpacerTypeID = value;
			}
		}

		public string VaryCodeID
		{
			get
			{
				return m_VaryCodeID;
			}
			set
			{
				m_VaryCodeID = value;
			}
		}

		public int VaryIncreLgth
		{
			get
			{
				return (int)m_VaryIncreLgth;
			}
			set
			{
				m_VaryIncreLgth = value;
			}
		}

		public int VaryNoEach
		{
			get
			{
				return (int)m_VaryNoEach;
			}
			set
			{
				m_VaryNoEach = value;
			}
		}

		public int VarySecondLgthTheor
		{
			get
			{
				return (int)m_VarySecondLgthTheor;
			}
			set
			{
				m_VarySecondLgthTheor = value;
			}
		}

		public int VarySecondLgthCut
		{
			get
			{
				return (int)m_VarySecondLgthCut;
			}
			set
			{
				m_VarySecondLgthCut = value;
			}
		}

		public int VarySecondLgthPay
		{
			get
			{
				return (int)m_VarySecondLgthPay;
			}
			set
			{
				m_VarySecondLgthPay = value;
			}
		}

		public string VarySecondBarMark
		{
			get
			{
				return m_VarySecondBarMark;
			}
			set
			{
				m_VarySecondBarMark = value;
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

		public List<BarGeo> BarGeos
		{
			get
			{
				return m_BarGeos;
			}
			set
			{
				m_BarGeos = value;
			}
		}

		public List<VaryDetl> VaryDetls
		{
			get
			{
				return m_VaryDetls;
			}
			set
			{
				m_VaryDetls = value;
			}
		}

		public int ShpNameKey
		{
			get
			{
				// A null key is reported as -1 rather than cast.
				if ((m_ShpNameKey == null))
				{
					return -1;
				}
				else
				{
					return (int)m_ShpNameKey;
				}
			}
			set
			{
				m_ShpNameKey = value;
			}
		}

		public short FailedValidation
		{
			get
			{
				// A null value is reported as 0.
				if ((m_FailedValidation == null))
				{
					return (short)(0);
				}
				else
				{
					return (short)m_FailedValidation;
				}
			}
			set
			{
				m_FailedValidation = value;
			}
		}

		public int BarSzKey
		{
			get
			{
				return (int)m_BarSzKey;
			}
			set
			{
				m_BarSzKey = value;
			}
		}

		public int GrdKey
		{
			get
			{
				return (int)m_GrdKey;
			}
			set
			{
				m_GrdKey = value;
			}
		}

		public int CtgKey
		{
			get
			{
				return (int)m_CtgKey;
			}
			set
			{
				m_CtgKey = value;
			}
		}

		public int RightEPKey
		{
			get
			{
				return (int)m_RightEPKey;
			}
			set
			{
				m_RightEPKey = value;
			}
		}

		public int LeftEPKey
		{
			get
			{
				return (int)m_LeftEPKey;
			}
			set
			{
				m_LeftEPKey = value;
			}
		}

		public string ShapeError
		{
			get
			{
				return m_ShapeError;
			}
			set
			{
				m_ShapeError = value;
				// Clearing the error, whether to null, empty or whitespace only, also resets
				// m_FailedValidation to 0; a non-empty error leaves it as it was. The
				// IsNullOrEmpty check runs first so Trim is never called on null.
				if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(value.Trim())) m_FailedValidation = (short)0;
			}
		}
		#endregion

		#region rdxMark Methods

		/// <summary>
		/// Writes every scalar field as a child element in a fixed order, then appends the three
		/// nested sections. Null values give empty elements, and ShpTypeID is not written.
		/// </summary>
		public XElement GetXML(string LgthUOM)
		{

			XElement ParentElem = new XElement("BAR_MARK_DETAIL");
			XElement xChild;

			xChild = new XElement("BarMark");
			xChild.Add(m_BarMark);
			ParentElem.Add(xChild);
			xChild = new XElement("MaterialTypeID");
			xChild.Add(m_MatTypeID);
			ParentElem.Add(xChild);
			xChild = new XElement("BarSize");
			xChild.Add(m_BarSzID);
			ParentElem.Add(xChild);
			xChild = new XElement("ShapeName");
			xChild.Add(m_ShpNameID);
			ParentElem.Add(xChild);
			xChild = new XElement("CutLength");
			// Lengths go through mmToUML with the caller's unit, mirroring the UMLToMM calls in
			// the XML constructor.
			xChild.Add(Common.mmToUML(m_LgthCut, LgthUOM));
			ParentElem.Add(xChild);
			xChild = new XElement("PayLength");
			xChild.Add(Common.mmToUML(m_LgthPay, LgthUOM));
			ParentElem.Add(xChild);
			xChild = new XElement("TheoreticalLength");
			xChild.Add(Common.mmToUML(m_LgthTheor, LgthUOM));
			ParentElem.Add(xChild);
			xChild = new XElement("GradeID");
			xChild.Add(m_GrdID);
			ParentElem.Add(xChild);
			xChild = new XElement("CoatingID");
			xChild.Add(m_CtgID);
			ParentElem.Add(xChild);
			xChild = new XElement("LeftEPID");
			xChild.Add(m_LeftEPID);
			ParentElem.Add(xChild);
			xChild = new XElement("LeftEPCode");
			xChild.Add(m_LeftEPCode);
			ParentElem.Add(xChild);
			xChild = new XElement("RightEPID");
			xChild.Add(m_RightEPID);
			ParentElem.Add(xChild);
			xChild = new XElement("RightEPCode");
			xChild.Add(m_RightEPCode);
			ParentElem.Add(xChild);
			xChild = new XElement("BCD");
			xChild.Add(Common.mmToUML(m_BendDed, LgthUOM));
			ParentElem.Add(xChild);
			xChild = new XElement("BCDOverride");
			// BCDOverride and FieldBent are written as raw numbers with no unit conversion.
			xChild.Add(m_BendDedOverride);
			ParentElem.Add(xChild);
			xChild = new XElement("FieldBent");
			xChild.Add(m_FieldBent);
			ParentElem.Add(xChild);
			xChild = new XElement("PinSize");
			xChild.Add(Common.mmToUML(m_PinSz, LgthUOM));
			ParentElem.Add(xChild);
			xChild = new XElement("ShopMessage");
			xChild.Add(m_ShpMsg);
			ParentElem.Add(xChild);
			xChild = new XElement("FieldMessage");
			xChild.Add(m_FldMsg);
			ParentElem.Add(xChild);

			xChild = new XElement("SpacerTypeID");
			xChild.Add(m_SpacerTypeID);
			ParentElem.Add(xChild);
			xChild = new XElement("VaryCodeID");
			xChild.Add(m_VaryCodeID);
			ParentElem.Add(xChild);
			xChild = new XElement("VaryIncrementLength");
			xChild.Add(Common.mmToUML(m_VaryIncreLgth, LgthUOM));
			ParentElem.Add(xChild);
			xChild = new XElement("VaryNumberEach");
			xChild.Add(m_VaryNoEach);
			ParentElem.Add(xChild);
			xChild = new XElement("VarySecondLengthTheor");
			xChild.Add(Common.mmToUML(m_VarySecondLgthTheor, LgthUOM));
			ParentElem.Add(xChild);
			xChild = new XElement("VarySecondLengthCut");
			xChild.Add(Common.mmToUML(m_VarySecondLgthCut, LgthUOM));
			ParentElem.Add(xChild);
			xChild = new XElement("VarySecondLengthPay");
			xChild.Add(Common.mmToUML(m_VarySecondLgthPay, LgthUOM));
			ParentElem.Add(xChild);
			xChild = new XElement("VarySecondBarMark");
			xChild.Add(m_VarySecondBarMark);
			ParentElem.Add(xChild);
			xChild = new XElement("BVBS");
			xChild.Add(m_BVBS);
			ParentElem.Add(xChild);
			// The helpers return null for an empty list and XElement.Add ignores null, so empty
			// collections produce no section at all.
			ParentElem.Add(GetBendingXML(LgthUOM));
			ParentElem.Add(GetVaryXML(LgthUOM));
			ParentElem.Add(GetBarGeoXML(LgthUOM));

			return ParentElem;

		}

		/// <summary>
		/// Joins the names of the bending dimensions, each followed by a comma, so a non-empty
		/// result keeps a trailing comma and an empty list gives "".
		/// </summary>
		public string GetLegNames()
		{
			string ReturnStr = "";
			foreach (var BendDim in BendDims)
			{
				// A dimension named G is skipped only when the shape name is Y or X. For example,
				// dimensions A, B, G on shape Y give "A,B,", while on any other shape they give
				// "A,B,G,".
				if (!(m_ShpNameID == "Y" || m_ShpNameID == "X") || !(BendDim.DimName == "G")) ReturnStr += BendDim.DimName + ",";
			}

			return ReturnStr;
		}


		/// <summary>
		/// Uses the same filter as GetLegNames, so the nth value here belongs to the nth name
		/// there.
		/// </summary>
		public string GetLegLengths()
		{
			string ReturnStr = "";
			foreach (var BendDim in BendDims)
			{
				if (!(m_ShpNameID == "Y" || m_ShpNameID == "X") || !(BendDim.DimName == "G")) ReturnStr += BendDim.KeyIn + ",";
			}
			return ReturnStr;
		}


		private XElement GetBendingXML(string LgthUOM)
		{
			// Returning null rather than an empty element keeps the section out of the output XML.
			if (m_BendDims == null || m_BendDims.Count == 0) return null;

			XElement ParentElem = new XElement("BENDING_DIMENSIONS");

			// The query is enumerated by Add when it runs, so each BendDim serializes itself with
			// the given unit at that moment.
			ParentElem.Add(from BendDim in this.BendDims
			select BendDim.GetXML(LgthUOM));

			return ParentElem;
		}

		private XElement GetBarGeoXML(string LgthUOM)
		{
			if (m_BarGeos == null || m_BarGeos.Count == 0) return null;

			XElement ParentElem = new XElement("BAR_GEOS");

			ParentElem.Add(from BarGeo in this.BarGeos
			select BarGeo.GetXML(LgthUOM));

			return ParentElem;
		}

		/// <summary>
		/// Public, unlike the other two section helpers, because it is also exposed through the COM
		/// interface.
		/// </summary>
		public XElement GetVaryXML(string LgthUOM)
		{
			if (m_VaryDetls == null || m_VaryDetls.Count == 0) return null;

			var outerElem = new XElement("VARY_DETAILS");

			outerElem.Add(from varyDetl in this.VaryDetls
			select varyDetl.GetXML(LgthUOM));

			return outerElem;
		}
		#endregion

		#region COM Interface
		/// <summary>
		/// Late-bound COM callers find members by these DispIds, so existing numbers must not
		/// change; members not declared here, such as LgthCut or BarMark, are not reachable through
		/// this interface.
		/// </summary>
		[Guid("C1E3048A-4D30-4724-8558-7B1B30724C28"), ComVisible(true)]
		public interface _BarMark
		{
			[DispId(1)]
			bool AddBendDim(BendDim bd);

			[DispId(2)]
			bool AddBarGeo(BarGeo bg);

			[DispId(3)]
			bool AddVaryDetl(VaryDetl vd);

			[DispId(8)]
			string BarMarkStr { [DispId(8)] get; [DispId(8)] set; }

			[DispId(17)]
			string LeftEPID { [DispId(17)] get; [DispId(17)] set; }

			[DispId(18)]
			string LeftEPCode { [DispId(18)] get; [DispId(18)] set; }

			[DispId(19)]
			string RightEPID { [DispId(19)] get; [DispId(19)] set; }

			[DispId(20)]
			string RightEPCode { [DispId(20)] get; [DispId(20)] set; }

			[DispId(21)]
			int BendDed { [DispId(21)] get; [DispId(21)] set; }

			[DispId(22)]
			short BendDedOverride { [DispId(22)] get; [DispId(22)] set; }

			[DispId(23)]
			short FieldBent { [DispId(23)] get; [DispId(23)] set; }

			[DispId(25)]
			string ShpMsg { [DispId(25)] get; [DispId(25)] set; }

			[DispId(26)]
			string FldMsg { [DispId(26)] get; [DispId(26)] set; }

			[DispId(27)]
			string ShpTypeID { [DispId(27)] get; [DispId(27)] set; }

			[DispId(28)]
			string SpacerTypeID { [DispId(28)] get; [DispId(28)] set; }

			[DispId(29)]
			string VaryCodeID { [DispId(29)] get; [DispId(29)] set; }

			[DispId(30)]
			int VaryIncreLgth { [DispId(30)] get; [DispId(30)] set; }

			[DispId(31)]
			int VaryNoEach { [DispId(31)] get; [DispId(31)] set; }

			[DispId(32)]
			int VarySecondLgthTheor { [DispId(32)] get; [DispId(32)] set; }

			[DispId(33)]
			int VarySecondLgthCut { [DispId(33)] get; [DispId(33)] set; }

			[DispId(34)]
			int VarySecondLgthPay { [DispId(34)] get; [DispId(34)] set; }

			[DispId(35)]
			string VarySecondBarMark { [DispId(35)] get; [DispId(35)] set; }

			[DispId(36)]
			string BVBS { [DispId(36)] get; [DispId(36)] set; }

			[DispId(39)]
			List<VaryDetl> VaryDetls { [DispId(39)] get; [DispId(39)] set; }

			[DispId(48)]
			XElement GetXML(string LgthUOM);

			[DispId(49)]
			string GetLegNames();

			[DispId(50)]
			string GetLegLengths();

			[DispId(51)]
			XElement GetVaryXML(string LgthUOM);
		}
		#endregion
	}
}
