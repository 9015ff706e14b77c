/*
 * Represents one placing code with an ID, a description, a parent ID and an installed flag. It can
 * be loaded from an XElement and written back as a PLACING_CODE element. Any extra name and value
 * pairs are stored in an owned NonStandardData instance. These pairs reach that instance through
 * AddNonStandardElement, either directly, through the COM interface or through iNonStandardData,
 * and GetXML appends them last.
 */
using System;
using System.Xml.Linq;
using welvaLix.Common.RDX.Interfaces;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.InteropServices;


namespace welvaLix.Common.RDX
{
    [Serializable]
    [Guid("72A68A2C-4E73-4ad3-93BC-435D32F22E16")]
    [ClassInterface(ClassInterfaceType.None)]
	[ComClass("72A68A2C-4E73-4ad3-93BC-435D32F22E16", "82B5383C-9709-494d-AEA3-99371E5F82A5", "C7FC9579-FDCD-49b2-9A97-A777B13D4057")]
	public class PlacingCode : Validation, PlacingCode._PlacingCode, welvaLix.Common.RDX.Interfaces.iNonStandardData
	{
        [Guid("82B5383C-9709-494d-AEA3-99371E5F82A5"), ComVisible(true)]
        public interface _PlacingCode
        {
            [DispId(4)]
            string PlacingDesc {[DispId(4)]get;
[DispId(4)]set;}
            [DispId(5)]
            string PlacingID {[DispId(5)]get;
[DispId(5)]set;}
            [DispId(6)]
            string ParentPlacingID {[DispId(6)]get;
[DispId(6)]set;}
            [DispId(7)]
            short Installed {[DispId(7)]get;
[DispId(7)]set;}
            [DispId(9)]
            XElement GetXML();
            [DispId(10)]
            void AddNonStandardElement(string ElementName, string Value);
        }
        
		
		public const string ClassId = "72A68A2C-4E73-4ad3-93BC-435D32F22E16";
		
		
		public const string InterfaceId = "82B5383C-9709-494d-AEA3-99371E5F82A5";
		
		
		public const string EventsId = "C7FC9579-FDCD-49b2-9A97-A777B13D4057";
		
		private string m_PlacingDesc;
		
		private string m_PlacingID;
		
		private string m_ParentPlacingID;
		
		/// <summary>
		/// Nullable so that an unset flag is written as an empty Installed element while the
		/// property still reads 0.
		/// </summary>
		private short? m_Installed;
		
		private NonStandardData m_NonStandardData;
		
		/// <summary>
		/// A fixed number that this class reports to the Validation base; MiscItemTkf reports 5.
		/// </summary>
		public override int StringTypeNo { get
		{
			return 805;
		} }
		
		/// <summary>
		/// ID and Desc forward to PlacingID and PlacingDesc, so the base class and callers share
		/// the same storage.
		/// </summary>
		public override string ID { get
		{
			return PlacingID;
		}
		
		set
		{
			PlacingID = value;
		} }
		
		public override string Desc { get
		{
			return PlacingDesc;
		}
		
		set
		{
			PlacingDesc = value;
		} }
		
		public string PlacingDesc
		{
			get
			{
				return m_PlacingDesc;
			}
			
			set
			{
				m_PlacingDesc = value;
			}
		}
		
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
		
		public string ParentPlacingID
		{
			get
			{
				return m_ParentPlacingID;
			}
			
			set
			{
				m_ParentPlacingID = value;
			}
		}
		
		public short Installed
		{
			get
			{
                // Convert.ToInt16 maps a null object to 0, so an unset flag reads back as 0.
                short Installed = Convert.ToInt16(m_Installed);
				return Installed;
			}
			
			set
			{
				m_Installed = Conversions.ToShort(value);
			}
		}
		
		/// <summary>
		/// A getter and setter written as methods instead of a property. The container returned or
		/// assigned here is the one that GetXML and AddNonStandardElement use.
		/// </summary>
		public NonStandardData get_NonStandardElements()
		{
			return m_NonStandardData;
		}
		
		public void set_NonStandardElements(NonStandardData value)
		{
			m_NonStandardData = value;
		}
		
		/// <summary>
		/// Both constructors create the container, so GetXML and AddNonStandardElement can use it
		/// straight away.
		/// </summary>
		public PlacingCode()
		{
			m_NonStandardData = new NonStandardData();
		}
		
		/// <summary>
		/// Records the source file name in the inherited FileName collection, then reads each field
		/// from the child elements of XElem.
		/// </summary>
		public PlacingCode(XElement XElem, string FileName)
		{
			m_NonStandardData = new NonStandardData();
			this.FileName.Add(FileName);
			m_PlacingID = Common.GetValue(XElem, "PlacingCodeID");
			m_PlacingDesc = Common.GetValue(XElem, "PlacingCodeDesc");
			m_ParentPlacingID = Common.GetValue(XElem, "ParentPlacingCode");
			this.m_Installed = Conversions.ToShort(Common.GetValue(XElem, "Installed"));
		}
		
		/// <summary>
		/// The four fields are written in a fixed order. The non-standard block is added after
		/// them, and only when it contains any elements.
		/// </summary>
		public XElement GetXML()
		{
			XElement XResult = new XElement(XName.Get("PLACING_CODE", ""));
			XElement xElem = new XElement(XName.Get("PlacingCodeID", ""));
			xElem.Add(m_PlacingID);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("PlacingCodeDesc", ""));
			xElem.Add(m_PlacingDesc);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("ParentPlacingCode", ""));
			xElem.Add(m_ParentPlacingID);
			XResult.Add(xElem);
			xElem = new XElement(XName.Get("Installed", ""));
			xElem.Add(this.m_Installed);
			XResult.Add(xElem);
			// Adds nothing when no non-standard elements exist, because NonStandardData.GetXML
			// returns null in that case.
			XResult.Add(this.m_NonStandardData.GetXML());
			return XResult;
		}
		
		public void AddNonStandardElement(string ElementName, string Value)
		{
			m_NonStandardData.AddElement(ElementName, Value);
		}
		
        /// <summary>
        /// Both explicit interface members forward to the public method, so every route stores its
        /// pairs in the same NonStandardData.
        /// </summary>
        void _PlacingCode.AddNonStandardElement(string ElementName, string Value)
        {
            this.AddNonStandardElement(ElementName, Value);
        }

        void iNonStandardData.AddNonStandardElement(string ElementName, string Value)
        {
            this.AddNonStandardElement(ElementName, Value);
        }


    }
}
