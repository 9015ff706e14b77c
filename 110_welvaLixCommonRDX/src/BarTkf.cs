/*
 * Holds one bar takeoff item as a serializable, COM-visible object: nullable backing fields, typed
 * properties over them, and a list of VaryDetl children. The XML constructor fills the fields from
 * named child elements of one XElement, converting length fields with Common.UMLToMM and the
 * caller's unit string, then builds one VaryDetl per vary item. GetXML walks the same fields the
 * other way, converting lengths with Common.mmToUML and appending vary details through GetVaryXML.
 * The nested _BarTkf interface fixes the dispatch IDs COM clients reach the properties and GetXML
 * through. Numeric properties cast their nullable fields, so each must hold a value before it is
 * read.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System.Runtime.InteropServices;

namespace welvaLix.Common.RDX
{
	[Guid("6E549F74-2F7B-4ca0-8EBB-9CE2DB75C03B"), ClassInterface(ClassInterfaceType.None), ComClass("6E549F74-2F7B-4ca0-8EBB-9CE2DB75C03B", "F68A6AAC-48AD-4a0b-A937-BF6F18ABF01C", "081ED2AE-13FE-401a-A8E9-38D2469A4888"), Serializable()]
	public class BarTkf : Validation, BarTkf._BarTkf
	{
		
		#region "COM GUIDs"
		// These  GUIDs provide the COM identity for this class 
		// and its COM interfaces. If you change them, existing 
		// clients will no longer be able to access the class.
        public const string ClassId = "6E549F74-2F7B-4ca0-8EBB-9CE2DB75C03B";
        public const string InterfaceId = "F68A6AAC-48AD-4a0b-A937-BF6F18ABF01C";
        public const string EventsId = "081ED2AE-13FE-401a-A8E9-38D2469A4888";
		#endregion
		
			/// <summary>
			/// Every field from here through m_LineNum except m_VaryDetls maps to one child element
			/// of the item XML. Numeric fields are nullable, so an object built by the default
			/// constructor starts with no value in them.
			/// </summary>
			private string m_MatTypeID;
			private int? m_Qty;
			private string m_Mult1;
			private string m_Mult2;
			private string m_BarSzID;
			/// <summary>
			/// The cut, pay and theoretical lengths, m_BendDed and the four vary length fields are
			/// the only fields passed through the unit conversion in both directions; all other
			/// numbers are read and written as plain integers.
			/// </summary>
			private int? m_LgthCut;
			private int? m_LgthPay;
			private int? m_LgthTheor;
			private string m_BarMark;
			private string m_GrdID;
			private string m_CtgID;
			private string m_LeftEPID;
			private string m_LeftEPCode;
			private string m_RightEPID;
			private string m_RightEPCode;
			private int? m_BendDed;
			private string m_Notes;
			private string m_PlanMark;
			private string m_Sect;
			private string m_Label;
			private int? m_MaxBndlPcs;
			/// <summary>
			/// The short fields are filled with Conversions.ToShort, so a value outside
			/// -32768..32767 in the XML makes the constructor throw OverflowException.
			/// </summary>
			private short? m_ExactBndlPcs;
			private short? m_Unrestricted;
			private int? m_BndlGroup;
			private short? m_BCDOverride;
			private string m_ItemTagColor1ID;
			private string m_ItemTagColor2ID;
			private string m_ItemTagShp1ID;
			private string m_ItemTagShp2ID;
			private string m_MBTagColor1ID;
			private string m_MBTagColor2ID;
			private string m_MBTagShp1ID;
			private string m_MBTagShp2ID;
			private string m_ShopMsg;
			private string m_FieldMsg;
			private string m_SegID;
			private string m_SubSegID;
			private string m_PlacingID;
			private string m_UserDfndDesc;
			private short? m_RecutOverride;
			private int? m_ManualRecutGroup;
			private short? m_ManualRecutIsStck;
			private string m_VaryCodeID;
			private int? m_VaryIncreLgth;
			private int? m_VaryNoEach;
			private int? m_VarySecondLgthCut;
			private int? m_VarySecondLgthPay;
			private int? m_VarySecondLgthTheor;
			/// <summary>
			/// The VaryDetls setter replaces this list rather than merging into it; a null stored
			/// here makes GetVaryXML return null.
			/// </summary>
			private List<VaryDetl> m_VaryDetls;
			private int? m_LineNum;
			/// <summary>
			/// Plain int, not nullable, and never read from or written to XML; both constructors
			/// leave -1 here until a caller sets it.
			/// </summary>
			private int m_BarSzKey;
		
        /// <summary>
        /// Leaves every nullable numeric field null and every string null, so the numeric getters
        /// throw until their setters have run; the vary list starts empty and BarSzKey at -1.
        /// </summary>
        public BarTkf() : base() 
		{
			m_VaryDetls = new List<VaryDetl>();
			m_BarSzKey = -1;
			
			object self = this;
			// Common.Init takes its argument by ref, and a class cannot pass this by ref, so the
			// object goes through a local object variable.
			Common.Init(ref self);
		}
		
		/// <summary>
		/// Reads each field by child element name from XElem. LgthUOM is the unit string of the
		/// length elements and is handed unchanged to Common.UMLToMM and to each VaryDetl.
		/// Common.Init runs first, so whatever it does to the object happens before any XML value
		/// is assigned.
		/// </summary>
		public BarTkf(XElement XElem, string LgthUOM) : base()
		{
			m_VaryDetls = new List<VaryDetl>();
			m_BarSzKey = -1;
			
			object self = this;
			Common.Init(ref self);
			
			// Conversions.ToInteger follows VB conversion rules: text that is not numeric throws
			// InvalidCastException, and the constructor then throws with no object returned.
			m_LineNum =  Conversions.ToInteger(Common.GetValue(XElem, "LineNum"));
			m_MatTypeID =  Common.GetValue(XElem, "MaterialTypeID");
			m_Qty =  Conversions.ToInteger(Common.GetValue(XElem, "Qty"));
			// Element names here must match those in GetXML exactly, so Multipler1 and Multipler2
			// are written the same way in both places.
			m_Mult1 =  Common.GetValue(XElem, "Multipler1");
			m_Mult2 =  Common.GetValue(XElem, "Multipler2");
			m_BarSzID =  Common.GetValue(XElem, "BarSize");
			// lgthText exists because UMLToMM takes a ref string; it is reassigned from GetValue
			// before each later conversion, so nothing carries over between lengths.
			string lgthText = Common.GetValue(XElem, "CutLength");
			m_LgthCut =  Common.UMLToMM(ref lgthText, LgthUOM);
			lgthText = Common.GetValue(XElem, "PayLength");
			m_LgthPay =  Common.UMLToMM(ref lgthText, LgthUOM);
			lgthText = Common.GetValue(XElem, "TheoreticalLength");
			m_LgthTheor =  Common.UMLToMM(ref lgthText, LgthUOM);
			m_BarMark =  Common.GetValue(XElem, "BarMark");
			m_GrdID =  Common.GetValue(XElem, "GradeID");
			m_CtgID =  Common.GetValue(XElem, "CoatingID");
			m_LeftEPID =  Common.GetValue(XElem, "LeftEPID");
			m_LeftEPCode =  Common.GetValue(XElem, "LeftEPCode");
			m_RightEPID =  Common.GetValue(XElem, "RightEPID");
			m_RightEPCode =  Common.GetValue(XElem, "RightEPCode");
			// The bend deduction is stored under the element name BCD and converted as a length
			// like the cut lengths.
			lgthText = Common.GetValue(XElem, "BCD");
			m_BendDed =  Common.UMLToMM(ref lgthText, LgthUOM);
			m_Notes =  Common.GetValue(XElem, "Note");
			m_PlanMark =  Common.GetValue(XElem, "Plan");
			m_Sect =  Common.GetValue(XElem, "Section");
			m_Label =  Common.GetValue(XElem, "Label");
			m_MaxBndlPcs =  Conversions.ToInteger(Common.GetValue(XElem, "PiecesPerBundle"));
			m_ExactBndlPcs =  Conversions.ToShort(Common.GetValue(XElem, "ExactBundlePieces"));
			m_Unrestricted =  Conversions.ToShort(Common.GetValue(XElem, "Unrestricted"));
			m_BndlGroup =  Conversions.ToInteger(Common.GetValue(XElem, "BundleGroup"));
			m_BCDOverride =  Conversions.ToShort(Common.GetValue(XElem, "BCDOverride"));
			m_ItemTagColor1ID =  Common.GetValue(XElem, "ItemTagColor1");
			m_ItemTagColor2ID =  Common.GetValue(XElem, "ItemTagColor2");
			m_ItemTagShp1ID =  Common.GetValue(XElem, "ItemTagShape1");
			m_ItemTagShp2ID =  Common.GetValue(XElem, "ItemTagShape2");
			m_MBTagColor1ID =  Common.GetValue(XElem, "MBTagColor1");
			m_MBTagColor2ID =  Common.GetValue(XElem, "MBTagColor2");
			m_MBTagShp1ID =  Common.GetValue(XElem, "MBTagShape1");
			m_MBTagShp2ID =  Common.GetValue(XElem, "MBTagShape2");
			m_ShopMsg =  Common.GetValue(XElem, "ShopMessage");
			m_FieldMsg =  Common.GetValue(XElem, "FieldMessage");
			m_SegID =  Common.GetValue(XElem, "SegmentID");
			m_SubSegID =  Common.GetValue(XElem, "SubSegmentID");
			m_PlacingID =  Common.GetValue(XElem, "PlacingCodeID");
			m_UserDfndDesc =  Common.GetValue(XElem, "UserDefinedDesc");
			m_RecutOverride =  Conversions.ToShort(Common.GetValue(XElem, "RecutOverride"));
			m_ManualRecutGroup =  Conversions.ToInteger(Common.GetValue(XElem, "ManualRecutGroup"));
			m_ManualRecutIsStck =  Conversions.ToShort(Common.GetValue(XElem, "ManualRecutIsStock"));
			m_VaryCodeID =  Common.GetValue(XElem, "VaryCodeID");
			// VaryIncrementLength is a length, so it passes through UMLToMM like the other lengths.
			lgthText = Common.GetValue(XElem, "VaryIncrementLength");
			m_VaryIncreLgth =  Common.UMLToMM(ref lgthText, LgthUOM);
			m_VaryNoEach =  Conversions.ToInteger(Common.GetValue(XElem, "VaryNumberEach"));
			lgthText = Common.GetValue(XElem, "VarySecondLengthCut");
			m_VarySecondLgthCut =  Common.UMLToMM(ref lgthText, LgthUOM);
			lgthText = Common.GetValue(XElem, "VarySecondLengthPay");
			m_VarySecondLgthPay =  Common.UMLToMM(ref lgthText, LgthUOM);
			lgthText = Common.GetValue(XElem, "VarySecondLengthTheor");
			m_VarySecondLgthTheor =  Common.UMLToMM(ref lgthText, LgthUOM);
			
			// Starts a fresh empty list before adding children, so only items from this XElem end
			// up in it.
			m_VaryDetls = new List<VaryDetl>();
			
			
			// Elements() applied to the sequence from Elements("BAR_TAKEOFF_VARY_ITEMS") yields
			// the children of every such element in document order, whatever their names. With no
			// such element the list stays empty; one BAR_TAKEOFF_VARY_ITEMS with three children
			// gives three VaryDetl objects.
			foreach (XElement v_CSElement in XElem.Elements("BAR_TAKEOFF_VARY_ITEMS").Elements())
			{
				
				m_VaryDetls.Add(new VaryDetl(v_CSElement, LgthUOM));
				
			}
			
			
		}
		
		/// <summary>
		/// Fixed type number reported through the Validation override; it does not depend on any
		/// field.
		/// </summary>
		public override int StringTypeNo { get
		{
			return 480;
		} }
		
		
		#region "Extension Methods"
		/// <summary>
		/// ID reads through to BarMark, so two items with the same bar mark report the same ID. The
		/// setter discards its value, so assigning ID changes nothing; BarMark has to be set
		/// instead.
		/// </summary>
		public override string ID { get
		{
			return BarMark;
		}
		
		set
		{
		} }
		
		/// <summary>
		/// Joins four fields with single spaces, and C# concatenation turns null strings into empty
		/// text. BarMark "B12", BarSzID "16", GrdID "500" and CtgID null give "B12 16 500 " with a
		/// trailing space. The setter ignores its value.
		/// </summary>
		public override string Desc { get
		{
			return BarMark + " " + BarSzID + " " + GrdID + " " + CtgID;
		}
		
		set
		{
		} }
		#endregion
		
		
		#region "Member Fields"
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
		
		/// <summary>
		/// The cast from int? throws InvalidOperationException when m_Qty is null, which is its
		/// state after the default constructor; the same holds for every int and short property
		/// below except BarSzKey.
		/// </summary>
		public int Qty
		{
			get
			{
                int functionReturnValue =  (int)m_Qty;return functionReturnValue;
			}
			set
			{
				m_Qty = value;
			}
		}
		
		public string Mult1
		{
			get
			{
				return m_Mult1;
			}
			set
			{
				m_Mult1 = value;
			}
		}
		
		public string Mult2
		{
			get
			{
				return m_Mult2;
			}
			set
			{
				m_Mult2 = value;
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
		
		/// <summary>
		/// Holds the value as it comes out of Common.UMLToMM, not in the XML text's unit. A caller
		/// setting it directly has to use that converted unit, because GetXML runs it back through
		/// mmToUML.
		/// </summary>
		public int LgthCut
		{
			get
			{
                int functionReturnValue =  (int)m_LgthCut;return functionReturnValue;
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
                int functionReturnValue =  (int)m_LgthPay;return functionReturnValue;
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
                int functionReturnValue =  (int)m_LgthTheor;return functionReturnValue;
			}
			set
			{
				m_LgthTheor = value;
			}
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
		
		/// <summary>
		/// Backed by the BCD element and converted like the other lengths.
		/// </summary>
		public int BendDed
		{
			get
			{
                int functionReturnValue =  (int)m_BendDed;return functionReturnValue;
			}
			set
			{
				m_BendDed = value;
			}
		}
		
		public string Notes
		{
			get
			{
				return m_Notes;
			}
			set
			{
				m_Notes = value;
			}
		}
		
		public string PlanMark
		{
			get
			{
				return m_PlanMark;
			}
			set
			{
				m_PlanMark = value;
			}
		}
		
		public string Sect
		{
			get
			{
				return m_Sect;
			}
			set
			{
				m_Sect = value;
			}
		}
		
		public string Label
		{
			get
			{
				return m_Label;
			}
			set
			{
				m_Label = value;
			}
		}
		
		public int MaxBndlPcs
		{
			get
			{
                int functionReturnValue =  (int)m_MaxBndlPcs;return functionReturnValue;
			}
			set
			{
				m_MaxBndlPcs = value;
			}
		}
		
		public short ExactBndlPcs
		{
			get
			{
                short functionReturnValue =  (short)m_ExactBndlPcs;return functionReturnValue;
			}
			set
			{
				m_ExactBndlPcs = value;
			}
		}
		
		public short Unrestricted
		{
			get
			{
                short functionReturnValue =  (short)m_Unrestricted;return functionReturnValue;
			}
			set
			{
				m_Unrestricted = value;
			}
		}
		
		public int BndlGroup
		{
			get
			{
                int functionReturnValue =  (int)m_BndlGroup;return functionReturnValue;
			}
			set
			{
				m_BndlGroup = value;
			}
		}
		
		public short BCDOverride
		{
			get
			{
                short functionReturnValue =  (short)m_BCDOverride;return functionReturnValue;
			}
			set
			{
				m_BCDOverride = value;
			}
		}
		
		public string ItemTagColor1ID
		{
			get
			{
				return m_ItemTagColor1ID;
			}
			set
			{
				m_ItemTagColor1ID = value;
			}
		}
		
		public string ItemTagColor2ID
		{
			get
			{
				return m_ItemTagColor2ID;
			}
			set
			{
				m_ItemTagColor2ID = value;
			}
		}
		
		public string ItemTagShp1ID
		{
			get
			{
				return m_ItemTagShp1ID;
			}
			set
			{
				m_ItemTagShp1ID = value;
			}
		}
		
		public string ItemTagShp2ID
		{
			get
			{
				return m_ItemTagShp2ID;
			}
			set
			{
				m_ItemTagShp2ID = value;
			}
		}
		
		public string MBTagColor1ID
		{
			get
			{
				return m_MBTagColor1ID;
			}
			set
			{
				m_MBTagColor1ID = value;
			}
		}
		
		public string MBTagColor2ID
		{
			get
			{
				return m_MBTagColor2ID;
			}
			set
			{
				m_MBTagColor2ID = value;
			}
		}
		
		public string MBTagShp1ID
		{
			get
			{
				return m_MBTagShp1ID;
			}
			set
			{
				m_MBTagShp1ID = value;
			}
		}
		
		public string MBTagShp2ID
		{
			get
			{
				return m_MBTagShp2ID;
			}
			set
			{
				m_MBTagShp2ID = value;
			}
		}
		
		public string ShopMsg
		{
			get
			{
				return m_ShopMsg;
			}
			set
			{
				m_ShopMsg = value;
			}
		}
		
		public string FieldMsg
		{
			get
			{
				return m_FieldMsg;
			}
			set
			{
				m_FieldMsg = value;
			}
		}
		
		public string SegID
		{
			get
			{
				return m_SegID;
			}
			set
			{
				m_SegID = value;
			}
		}
		
		public string SubSegID
		{
			get
			{
				return m_SubSegID;
			}
			set
			{
				m_SubSegID = value;
			}
		}
		
		/// <summary>
		/// Shares m_PlacingID with PlacingCodeID, so reading or writing either property sees the
		/// same value; the XML uses only the PlacingCodeID element name.
		/// </summary>
		[Obsolete("This method is deprecated, use PlacingCodeID instead.")]
		public string PlacingID
		{
			get
			{
				return m_PlacingID;
			}
			set
			{
				m_PlacingID = value;
			}
		}
		
		public string PlacingCodeID
		{
			get
			{
				return m_PlacingID;
			}
			set
			{
				m_PlacingID = value;
			}
		}
		
		public string UserDfndDesc
		{
			get
			{
				return m_UserDfndDesc;
			}
			set
			{
				m_UserDfndDesc = value;
			}
		}
		
		public short RecutOverride
		{
			get
			{
                short functionReturnValue =  (short)m_RecutOverride;return functionReturnValue;
			}
			set
			{
				m_RecutOverride = value;
			}
		}
		
		public int ManualRecutGroup
		{
			get
			{
                int functionReturnValue =  (int)m_ManualRecutGroup;return functionReturnValue;
			}
			set
			{
				m_ManualRecutGroup = value;
			}
		}
		
		public short ManualRecutIsStck
		{
			get
			{
                short functionReturnValue =  (short)m_ManualRecutIsStck;return functionReturnValue;
			}
			set
			{
				m_ManualRecutIsStck = value;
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
                int functionReturnValue =  (int)m_VaryIncreLgth;return functionReturnValue;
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
                int functionReturnValue =  (int)m_VaryNoEach;return functionReturnValue;
			}
			set
			{
				m_VaryNoEach = value;
			}
		}
		
		public int VarySecondLgthCut
		{
			get
			{
                int functionReturnValue =  (int)m_VarySecondLgthCut;return functionReturnValue;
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
                int functionReturnValue =  (int)m_VarySecondLgthPay;return functionReturnValue;
			}
			set
			{
				m_VarySecondLgthPay = value;
			}
		}
		
		public int VarySecondLgthTheor
		{
			get
			{
                int functionReturnValue =  (int)m_VarySecondLgthTheor;return functionReturnValue;
			}
			set
			{
				m_VarySecondLgthTheor = value;
			}
		}
		
		/// <summary>
		/// Hands out the live list, so items a caller adds are what GetXML writes next time.
		/// Assigning null makes GetVaryXML return null, and then no VARY_DETAILS element is
		/// written.
		/// </summary>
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
		
		/// <summary>
		/// Read first by the constructor and written first by GetXML; otherwise carried as a plain
		/// integer.
		/// </summary>
		public int LineNum
		{
			get
			{
                int functionReturnValue =  (int)m_LineNum;return functionReturnValue;
			}
			set
			{
				m_LineNum = value;
			}
		}
		
		/// <summary>
		/// Returns the field with no cast, so unlike the other numeric properties it never throws;
		/// -1 is its value until set.
		/// </summary>
		public int BarSzKey
		{
			get
			{
				return m_BarSzKey;
			}
			set
			{
				m_BarSzKey = value;
			}
		}
		#endregion
		
		#region "Member Methods"
		/// <summary>
		/// Builds a new BAR_ITEM element on each call. Its children follow the constructor's reads
		/// in the same order, plus an empty BVBS element and, when there are vary items, a
		/// VARY_DETAILS element. Null fields produce empty elements because XElement treats null
		/// content as none: an unset m_Qty writes &lt;Qty /&gt; rather than throwing as the Qty
		/// property would.
		/// </summary>
		public XElement GetXML(string LgthUOM)
		{
			XElement functionReturnValue = null;
            functionReturnValue = new XElement("BAR_ITEM");
            functionReturnValue.Add(new XElement("LineNum", m_LineNum));
            functionReturnValue.Add(new XElement("MaterialTypeID", m_MatTypeID));
            functionReturnValue.Add(new XElement("Qty", m_Qty));
            functionReturnValue.Add(new XElement("Multipler1", m_Mult1));
            functionReturnValue.Add(new XElement("Multipler2", m_Mult2));
            functionReturnValue.Add(new XElement("BarSize", m_BarSzID));
            // Lengths are written through Common.mmToUML with the caller's unit, the reverse of
            // the UMLToMM calls in the constructor. Passing a different LgthUOM from the one the
            // item was read with changes the numbers written.
            functionReturnValue.Add(new XElement("CutLength", Common.mmToUML(m_LgthCut, LgthUOM)));
            functionReturnValue.Add(new XElement("PayLength", Common.mmToUML(m_LgthPay, LgthUOM)));
            functionReturnValue.Add(new XElement("TheoreticalLength", Common.mmToUML(m_LgthTheor, LgthUOM)));
            functionReturnValue.Add(new XElement("BarMark", m_BarMark));
            functionReturnValue.Add(new XElement("GradeID", m_GrdID));
            functionReturnValue.Add(new XElement("CoatingID", m_CtgID));
            functionReturnValue.Add(new XElement("LeftEPID", m_LeftEPID));
            functionReturnValue.Add(new XElement("LeftEPCode", m_LeftEPCode));
            functionReturnValue.Add(new XElement("RightEPID", m_RightEPID));
            functionReturnValue.Add(new XElement("RightEPCode", m_RightEPCode));
            functionReturnValue.Add(new XElement("BCD", Common.mmToUML(m_BendDed, LgthUOM)));
            functionReturnValue.Add(new XElement("Note", m_Notes));
            functionReturnValue.Add(new XElement("Plan", m_PlanMark));
            functionReturnValue.Add(new XElement("Section", m_Sect));
            functionReturnValue.Add(new XElement("Label", m_Label));
            functionReturnValue.Add(new XElement("PiecesPerBundle", m_MaxBndlPcs));
            functionReturnValue.Add(new XElement("ExactBundlePieces", m_ExactBndlPcs));
            functionReturnValue.Add(new XElement("Unrestricted", m_Unrestricted));
            functionReturnValue.Add(new XElement("BundleGroup", m_BndlGroup));
            functionReturnValue.Add(new XElement("BCDOverride", m_BCDOverride));
            functionReturnValue.Add(new XElement("ItemTagColor1", m_ItemTagColor1ID));
            functionReturnValue.Add(new XElement("ItemTagColor2", m_ItemTagColor2ID));
            functionReturnValue.Add(new XElement("ItemTagShape1", m_ItemTagShp1ID));
            functionReturnValue.Add(new XElement("ItemTagShape2", m_ItemTagShp2ID));
            functionReturnValue.Add(new XElement("MBTagColor1", m_MBTagColor1ID));
            functionReturnValue.Add(new XElement("MBTagColor2", m_MBTagColor2ID));
            functionReturnValue.Add(new XElement("MBTagShape1", m_MBTagShp1ID));
            functionReturnValue.Add(new XElement("MBTagShape2", m_MBTagShp2ID));
            functionReturnValue.Add(new XElement("ShopMessage", m_ShopMsg));
            functionReturnValue.Add(new XElement("FieldMessage", m_FieldMsg));
            functionReturnValue.Add(new XElement("SegmentID", m_SegID));
            functionReturnValue.Add(new XElement("SubSegmentID", m_SubSegID));
            // Written under PlacingCodeID, the same name the constructor reads, from the field
            // both placing properties share.
            functionReturnValue.Add(new XElement("PlacingCodeID", m_PlacingID));
            functionReturnValue.Add(new XElement("UserDefinedDesc", m_UserDfndDesc));
            functionReturnValue.Add(new XElement("RecutOverride", m_RecutOverride));
            functionReturnValue.Add(new XElement("ManualRecutGroup", m_ManualRecutGroup));
            functionReturnValue.Add(new XElement("ManualRecutIsStock", m_ManualRecutIsStck));
            functionReturnValue.Add(new XElement("VaryCodeID", m_VaryCodeID));
            functionReturnValue.Add(new XElement("VaryIncrementLength", Common.mmToUML(m_VaryIncreLgth, LgthUOM)));
            functionReturnValue.Add(new XElement("VaryNumberEach", m_VaryNoEach));
            functionReturnValue.Add(new XElement("VarySecondLengthCut", Common.mmToUML(m_VarySecondLgthCut, LgthUOM)));
            functionReturnValue.Add(new XElement("VarySecondLengthPay", Common.mmToUML(m_VarySecondLgthPay, LgthUOM)));
            functionReturnValue.Add(new XElement("VarySecondLengthTheor", Common.mmToUML(m_VarySecondLgthTheor, LgthUOM)));
            // BVBS is always written empty; no field backs it and the constructor does not read
            // it.
            functionReturnValue.Add(new XElement("BVBS", string.Empty));
			// GetVaryXML may return null, and XElement.Add ignores null content, so an item with
			// no vary details simply has no VARY_DETAILS child.
			functionReturnValue.Add(GetVaryXML(LgthUOM));
			return functionReturnValue;
		}
		
		/// <summary>
		/// Returns null for a null or empty list. Otherwise it returns one VARY_DETAILS element
		/// that holds each VaryDetl's own GetXML output in list order.
		/// </summary>
		private XElement GetVaryXML(string LgthUOM)
		{
			{
				var withBlock1 = m_VaryDetls;
				// withBlock1 is only an alias of m_VaryDetls; the null check matters because the
				// public setter can store null.
				if (withBlock1 == null || withBlock1.Count == 0)
				{
					return null;
				}
				var withBlock = new XElement("VARY_DETAILS");
				// The range variable is named VaryDetl like the type. Add enumerates the query at
				// once, so later changes to m_VaryDetls do not alter the element already built.
				withBlock.Add(from VaryDetl in m_VaryDetls select VaryDetl.GetXML(LgthUOM));
				return withBlock;
			}
		}
		#endregion
		
		#region "COM Registration Functions"
		#endregion
		
		#region "Extra Code"
		/// <summary>
		/// Dispatch IDs run from 4 for MatTypeID to 56 for GetXML, one per member. Late-bound COM
		/// callers depend on these numbers, so renumbering or reusing one breaks them. The Guid
		/// here matches InterfaceId.
		/// </summary>
		[ComVisible(true), Guid("F68A6AAC-48AD-4a0b-A937-BF6F18ABF01C")]
		public interface _BarTkf
		{
				#region "Member Fields"
				// ReSharper disable UnusedMember.Global
				
				[DispId(4)]
				string MatTypeID {[DispId(4)] get;[DispId(4)] set;}
				
				[DispId(5)]
				int Qty {[DispId(5)] get;[DispId(5)] set;}
				
				[DispId(6)]
				string Mult1 {[DispId(6)] get;[DispId(6)] set;}
				
				[DispId(7)]
				string Mult2 {[DispId(7)] get;[DispId(7)] set;}
				
				[DispId(8)]
				string BarSzID {[DispId(8)] get;[DispId(8)] set;}
				
				[DispId(9)]
				int LgthCut {[DispId(9)] get;[DispId(9)] set;}
				
				[DispId(10)]
				int LgthPay {[DispId(10)] get;[DispId(10)] set;}
				
				[DispId(11)]
				int LgthTheor {[DispId(11)] get;[DispId(11)] set;}
				
				[DispId(12)]
				string BarMark {[DispId(12)] get;[DispId(12)] set;}
				
				[DispId(13)]
				string GrdID {[DispId(13)] get;[DispId(13)] set;}
				
				[DispId(14)]
				string CtgID {[DispId(14)] get;[DispId(14)] set;}
				
				[DispId(15)]
				string LeftEPID {[DispId(15)] get;[DispId(15)] set;}
				
				[DispId(16)]
				string LeftEPCode {[DispId(16)] get;[DispId(16)] set;}
				
				[DispId(17)]
				string RightEPID {[DispId(17)] get;[DispId(17)] set;}
				
				[DispId(18)]
				string RightEPCode {[DispId(18)] get;[DispId(18)] set;}
				
				[DispId(19)]
				int BendDed {[DispId(19)] get;[DispId(19)] set;}
				
				[DispId(20)]
				string Notes {[DispId(20)] get;[DispId(20)] set;}
				
				[DispId(21)]
				string PlanMark {[DispId(21)] get;[DispId(21)] set;}
				
				[DispId(22)]
				string Sect {[DispId(22)] get;[DispId(22)] set;}
				
				[DispId(23)]
				string Label {[DispId(23)] get;[DispId(23)] set;}
				
				[DispId(24)]
				int MaxBndlPcs {[DispId(24)] get;[DispId(24)] set;}
				
				[DispId(25)]
				short ExactBndlPcs {[DispId(25)] get;[DispId(25)] set;}
				
				[DispId(26)]
				short Unrestricted {[DispId(26)] get;[DispId(26)] set;}
				
				[DispId(27)]
				int BndlGroup {[DispId(27)] get;[DispId(27)] set;}
				
				[DispId(28)]
				short BCDOverride {[DispId(28)] get;[DispId(28)] set;}
				
				[DispId(29)]
				string ItemTagColor1ID {[DispId(29)] get;[DispId(29)] set;}
				
				[DispId(30)]
				string ItemTagColor2ID {[DispId(30)] get;[DispId(30)] set;}
				
				[DispId(31)]
				string ItemTagShp1ID {[DispId(31)] get;[DispId(31)] set;}
				
				[DispId(32)]
				string ItemTagShp2ID {[DispId(32)] get;[DispId(32)] set;}
				
				[DispId(33)]
				string MBTagColor1ID {[DispId(33)] get;[DispId(33)] set;}
				
				[DispId(34)]
				string MBTagColor2ID {[DispId(34)] get;[DispId(34)] set;}
				
				[DispId(35)]
				string MBTagShp1ID {[DispId(35)] get;[DispId(35)] set;}
				
				[DispId(36)]
				string MBTagShp2ID {[DispId(36)] get;[DispId(36)] set;}
				
				[DispId(37)]
				string ShopMsg {[DispId(37)] get;[DispId(37)] set;}
				
				[DispId(38)]
				string FieldMsg {[DispId(38)] get;[DispId(38)] set;}
				
				[DispId(39)]
				string SegID {[DispId(39)] get;[DispId(39)] set;}
				
				[DispId(40)]
				string SubSegID {[DispId(40)] get;[DispId(40)] set;}
				
				/// <summary>
				/// DispIds 41 and 42 both reach the same field through PlacingID and PlacingCodeID.
				/// </summary>
				[DispId(41), Obsolete("This method is deprecated, use PlacingCodeID instead.")]
				string PlacingID {[DispId(41)] get;[DispId(41)] set;}
				
				[DispId(42)]
				string PlacingCodeID {[DispId(42)] get;[DispId(42)] set;}
				
				[DispId(43)]
				string UserDfndDesc {[DispId(43)] get;[DispId(43)] set;}
				
				[DispId(44)]
				short RecutOverride {[DispId(44)] get;[DispId(44)] set;}
				
				[DispId(45)]
				int ManualRecutGroup {[DispId(45)] get;[DispId(45)] set;}
				
				[DispId(46)]
				short ManualRecutIsStck {[DispId(46)] get;[DispId(46)] set;}
				
				[DispId(47)]
				string VaryCodeID {[DispId(47)] get;[DispId(47)] set;}
				
				[DispId(48)]
				int VaryIncreLgth {[DispId(48)] get;[DispId(48)] set;}
				
				[DispId(49)]
				int VaryNoEach {[DispId(49)] get;[DispId(49)] set;}
				
				[DispId(50)]
				int VarySecondLgthCut {[DispId(50)] get;[DispId(50)] set;}
				
				[DispId(51)]
				int VarySecondLgthPay {[DispId(51)] get;[DispId(51)] set;}
				
				[DispId(52)]
				int VarySecondLgthTheor {[DispId(52)] get;[DispId(52)] set;}
				
				[DispId(53)]
				List<VaryDetl> VaryDetls {[DispId(53)] get;[DispId(53)] set;}
				
				[DispId(54)]
				int LineNum {[DispId(54)] get;[DispId(54)] set;}
				
				/// <summary>
				/// BarSzKey is exposed to COM like the other properties even though it never
				/// appears in the XML.
				/// </summary>
				[DispId(55)]
				int BarSzKey {[DispId(55)] get;[DispId(55)] set;}
				#endregion
				
				#region "Member Methods"
				/// <summary>
				/// GetXML is the only method on the interface; GetVaryXML stays private and is
				/// reached through it.
				/// </summary>
				[DispId(56)]
				XElement GetXML(string LgthUOM);
				#endregion
				#pragma warning restore
		}
		#endregion
	}
	
}
