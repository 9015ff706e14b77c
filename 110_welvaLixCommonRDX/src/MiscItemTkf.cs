/*
 * Holds one miscellaneous record as string and numeric fields and exposes them to COM callers
 * through the dual _MiscItemTkf interface. An instance is filled either through property setters
 * after the default constructor, or from an XML element whose child elements are read by name.
 * GetXML writes the fields back out as a MISC_DETAIL element using the same child names, so its
 * output can be passed back to the XML constructor. Numeric fields are stored as nullable values
 * and read back as 0 when unset. The class derives from Validation and overrides its ID, Desc and
 * StringTypeNo members.
 */
using System;
using Microsoft.VisualBasic;
using System.Xml.Linq;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.InteropServices;
 
namespace welvaLix.Common.RDX
{
    /// <summary>
    /// The three GUIDs in ComClass must stay equal to the Guid attribute and to the ClassId,
    /// InterfaceId and EventsId constants below. Changing any of them gives the class a new COM
    /// identity that existing registrations and callers will not find.
    /// </summary>
    [Serializable]
    [ComClass("AFF24520-22A9-428b-9D10-0270E52A790F", "9D050F20-AAFE-45c9-9B37-A7D9029F7B1A", "6462C272-6FD5-43b7-A587-6D1A6B24897F")]
    [ClassInterface(ClassInterfaceType.None)]
	[Guid("AFF24520-22A9-428b-9D10-0270E52A790F")]
	public class MiscItemTkf : Validation, MiscItemTkf._MiscItemTkf
	{
        [Guid("9D050F20-AAFE-45c9-9B37-A7D9029F7B1A"), ComVisible(true)]
        public interface _MiscItemTkf
        {
            /// <summary>
            /// The DispId values 4 to 24 are the dispatch numbers that late-bound COM clients call
            /// by. Each getter and setter repeats its property's number, so renumbering or reusing
            /// one breaks existing clients.
            /// </summary>
            [DispId(4)]
            string ItemID {[DispId(4)]get;
[DispId(4)]set;}
            [DispId(5)]
            string ItemCode {[DispId(5)]get;
[DispId(5)]set;}
            [DispId(6)]
            int Qty {[DispId(6)]get;
[DispId(6)]set;}
            [DispId(7)]
            string QtyUM {[DispId(7)]get;
[DispId(7)]set;}
            [DispId(8)]
            string Mult1 {[DispId(8)]get;
[DispId(8)]set;}
            [DispId(9)]
            string Mult2 {[DispId(9)]get;
[DispId(9)]set;}
            [DispId(10)]
            string Notes {[DispId(10)]get;
[DispId(10)]set;}
            [DispId(11)]
            string PlacingNote {[DispId(11)]get;
[DispId(11)]set;}
            [DispId(12)]
            string PlanMark {[DispId(12)]get;
[DispId(12)]set;}
            [DispId(13)]
            string Sect {[DispId(13)]get;
[DispId(13)]set;}
            [DispId(14)]
            string ShopMsg {[DispId(14)]get;
[DispId(14)]set;}
            [DispId(15)]
            string FieldMsg {[DispId(15)]get;
[DispId(15)]set;}
            [DispId(16)]
            short Accum {[DispId(16)]get;
[DispId(16)]set;}
            [DispId(17)]
            short DirectShip {[DispId(17)]get;
[DispId(17)]set;}
            [DispId(18)]
            string SegID {[DispId(18)]get;
[DispId(18)]set;}
            [DispId(19)]
            string SubSegID {[DispId(19)]get;
[DispId(19)]set;}
            [Obsolete("This method is deprecated, use PlacingCodeID instead.")]
            [DispId(20)]
            string PlacingID {[DispId(20)]get;
[DispId(20)]set;}
            [DispId(21)]
            string PlacingCodeID {[DispId(21)]get;
[DispId(21)]set;}
            [DispId(22)]
            string UserDfndDesc {[DispId(22)]get;
[DispId(22)]set;}
            [DispId(23)]
            int LineNum {[DispId(23)]get;
[DispId(23)]set;}
            [DispId(24)]
            XElement GetXML();
        }
        
		
		public const string ClassId = "AFF24520-22A9-428b-9D10-0270E52A790F";
		
		
		public const string InterfaceId = "9D050F20-AAFE-45c9-9B37-A7D9029F7B1A";
		
		
		public const string EventsId = "6462C272-6FD5-43b7-A587-6D1A6B24897F";
		
		private string m_ItemID;
		
		private string m_ItemCode;
		
		/// <summary>
		/// Qty, Accum, DirectShip and LineNum are nullable, so a default-constructed instance holds
		/// null until a setter runs. The getters turn null into 0, while GetXML writes an empty
		/// element for null.
		/// </summary>
		private int? m_Qty;
		
		private string m_QtyUM;
		
		private string m_Mult1;
		
		private string m_Mult2;
		
		private string m_Notes;
		
		private string m_PlacingNote;
		
		private string m_PlanMark;
		
		private string m_Sect;
		
		private string m_ShopMsg;
		
		private string m_FieldMsg;
		
		private short? m_Accum;
		
		private short? m_DirectShip;
		
		private string m_SegID;
		
		private string m_SubSegID;
		
		private string m_PlacingID;
		
		private string m_UserDfndDesc;
		
		private int? m_LineNum;
		
		public MiscItemTkf()
		{
			// A local is needed because a ref argument must be a variable. If Init reassigns argo,
			// this object is unaffected.
			object argo = this;
			Common.Init(ref argo);
		}
		
		public MiscItemTkf(XElement XElem)
		{
			object argo = this;
			Common.Init(ref argo);
			// Conversions.ToInteger throws on text it cannot read as a number, so a non-numeric
			// LineNum, Qty, Accumulate or DirectShip makes this constructor fail. Otherwise each
			// of these nullable fields ends up holding a value.
			this.m_LineNum = Conversions.ToInteger(Common.GetValue(XElem, "LineNum"));
			m_ItemID = Common.GetValue(XElem, "ItemID");
			m_ItemCode = Common.GetValue(XElem, "ItemCode");
			this.m_Qty = Conversions.ToInteger(Common.GetValue(XElem, "Qty"));
			m_QtyUM = Common.GetValue(XElem, "QtyUM");
			// When the Multiplier1 lookup yields null, the element name Multipler1 is tried
			// instead. XML using either name therefore fills Mult1, and the same applies to Mult2.
			m_Mult1 = Common.GetValue(XElem, "Multiplier1") ?? Common.GetValue(XElem, "Multipler1");
			m_Mult2 = Common.GetValue(XElem, "Multiplier2") ?? Common.GetValue(XElem, "Multipler2");
			// Several XML element names differ from the property names: Note for Notes, Plan for
			// PlanMark, Section for Sect, and Accumulate for Accum. Any change here must match the
			// names used in GetXML.
			m_Notes = Common.GetValue(XElem, "Note");
			m_PlanMark = Common.GetValue(XElem, "Plan");
			m_Sect = Common.GetValue(XElem, "Section");
			m_ShopMsg = Common.GetValue(XElem, "ShopMessage");
			m_FieldMsg = Common.GetValue(XElem, "FieldMessage");
			this.m_Accum = Conversions.ToShort(Common.GetValue(XElem, "Accumulate"));
			this.m_DirectShip = Conversions.ToShort(Common.GetValue(XElem, "DirectShip"));
			m_SegID = Common.GetValue(XElem, "SegmentID");
			m_SubSegID = Common.GetValue(XElem, "SubSegmentID");
			// The PlacingCodeID element fills the one field that both PlacingID and PlacingCodeID
			// read.
			m_PlacingID = Common.GetValue(XElem, "PlacingCodeID");
			m_UserDfndDesc = Common.GetValue(XElem, "UserDefinedDesc");
		}
		
		public override int StringTypeNo { get
		{
			return 5;
		} }
		
		/// <summary>
		/// ID and Desc both return ItemID, so the Validation base sees the item ID as both the
		/// identifier and the description.
		/// </summary>
		public override string ID { get
		{
			return ItemID;
		}
		
		set
		{
		} }
		
		public override string Desc { get
		{
			return ItemID;
		}
		
		set
		{
		} }
		
		public string ItemID
		{
			get
			{
				return m_ItemID;
			}
			
			set
			{
				m_ItemID = value;
			}
		}
		
		public string ItemCode
		{
			get
			{
				return m_ItemCode;
			}
			
			set
			{
				m_ItemCode = value;
			}
		}
		
		public int Qty
		{
			get
			{
				// The nullable value is boxed, and Conversions.ToInteger returns 0 for a boxed
				// null. A default-constructed instance therefore reports Qty 0 until it is set.
				int Qty = Conversions.ToInteger(this.m_Qty);
				return Qty;
			}
			
			set
			{
                this.m_Qty = value;
			}
		}
		
		public string QtyUM
		{
			get
			{
				return m_QtyUM;
			}
			
			set
			{
				m_QtyUM = value;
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
		
		public string PlacingNote
		{
			get
			{
				return m_PlacingNote;
			}
			
			set
			{
				m_PlacingNote = value;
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
		
		public short Accum
		{
			get
			{
                // Convert.ToInt16 binds to its object overload here and returns 0 for null.
                // DirectShip and LineNum follow the same pattern.
                short Accum = Convert.ToInt16(m_Accum);
				return Accum;
			}
			
			set
			{
				m_Accum = Conversions.ToShort(value);
			}
		}
		
		public short DirectShip
		{
			get
			{
                short DirectShip = Convert.ToInt16(m_DirectShip);
				return DirectShip;
			}
			
			set
			{
				m_DirectShip = Conversions.ToShort(value);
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
		
		/// <summary>
		/// PlacingCodeID and the obsolete PlacingID read and write the same field m_PlacingID, so a
		/// value set through either property is returned by both.
		/// </summary>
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
		
		public int LineNum
		{
			get
			{
                int LineNum = Convert.ToInt32(m_LineNum);
				return LineNum;
			}
			
			set
			{
				m_LineNum = value;
			}
		}
		
		public XElement GetXML()
		{
			// Every child element is created in no namespace, in a fixed order starting with
			// LineNum. Adding a null string or an unset nullable adds no content, so that field
			// becomes an empty element such as <Qty />. Set nullables are written as their number
			// text, for example Qty 12 becomes <Qty>12</Qty>. Only the Multiplier1 and Multiplier2
			// names are written, and the XML constructor reads both of them first.
			XElement XResult = new XElement(XName.Get("MISC_DETAIL", ""));
			XElement xElem = new XElement(XName.Get("LineNum", ""));
			xElem.Add(this.m_LineNum);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("ItemID", ""));
			xElem.Add(m_ItemID);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("ItemCode", ""));
			xElem.Add(m_ItemCode);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("Qty", ""));
			xElem.Add(this.m_Qty);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("QtyUM", ""));
			xElem.Add(m_QtyUM);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("Multiplier1", ""));
			xElem.Add(m_Mult1);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("Multiplier2", ""));
			xElem.Add(m_Mult2);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("Note", ""));
			xElem.Add(m_Notes);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("Plan", ""));
			xElem.Add(m_PlanMark);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("Section", ""));
			xElem.Add(m_Sect);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("ShopMessage", ""));
			xElem.Add(m_ShopMsg);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("FieldMessage", ""));
			xElem.Add(m_FieldMsg);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("Accumulate", ""));
			xElem.Add(this.m_Accum);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("DirectShip", ""));
			xElem.Add(this.m_DirectShip);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("SegmentID", ""));
			xElem.Add(m_SegID);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("SubSegmentID", ""));
			xElem.Add(m_SubSegID);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("PlacingCodeID", ""));
			xElem.Add(m_PlacingID);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("UserDefinedDesc", ""));
			xElem.Add(m_UserDfndDesc);
			XResult.Add(xElem);
			return XResult;
		}
	}
}
