/*
 * Holds a placing note with a line number and a short version value, exposed to COM through the
 * nested _PlacingNote interface, and converts it to and from XML. The XElement constructor reads
 * the LineNum, Note and LongVersion children through Common.GetValue, and GetXML writes those same
 * three names under a PLACING_NOTE element, so the two must stay in step.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Xml.Linq;
using Microsoft.VisualBasic;
using System.Runtime.InteropServices;
using System.Diagnostics;
namespace welvaLix.Common.RDX
{
	[Serializable, Guid("8B8EE272-C9D8-4e1c-A021-FC8B7628A69D"), ComClass("8B8EE272-C9D8-4e1c-A021-FC8B7628A69D", "11355516-39FE-4496-83A2-D09820FC268A", "E2A56B2F-8A07-4952-96F3-6B40A5F6B0BD"), ClassInterface(ClassInterfaceType.None)]
	public class ReceiptNote : ReceiptNote._PlacingNote
	{
		public const string ClassId = "8B8EE272-C9D8-4e1c-A021-FC8B7628A69D";

		public const string InterfaceId = "11355516-39FE-4496-83A2-D09820FC268A";

		public const string EventsId = "E2A56B2F-8A07-4952-96F3-6B40A5F6B0BD";

		private string m_PlacingNote;

		/// <summary>
		/// Nullable backing fields let an unset value be told apart; the LongVer and LineNum
		/// getters read .Value, which throws InvalidOperationException until a value is assigned,
		/// as after the parameterless constructor.
		/// </summary>
		private short? m_LongVer;

		private int? m_LineNum;

		public string PlacingNote
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return m_PlacingNote;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				m_PlacingNote = value;
			}
		}

		public short LongVer
		{
			get
			{
				return m_LongVer.Value;
			}
			set
			{
				m_LongVer = value;
			}
		}

		public int LineNum
		{
			get
			{
				return m_LineNum.Value;
			}
			set
			{
				m_LineNum = value;
			}
		}

		public ReceiptNote()
		{
			object objectValue = this;
			// Common.Init receives the instance by reference before any field is filled.
			Common.Init(ref objectValue);
		}

		public ReceiptNote(XElement XElem)
		{
			object objectValue = this;
			Common.Init(ref objectValue);
			m_LineNum = Conversions.ToInteger(Common.GetValue(XElem, "LineNum"));
			m_PlacingNote = Common.GetValue(XElem, "Note");
			m_LongVer = Conversions.ToShort(Common.GetValue(XElem, "LongVersion"));
			// Missing values are only traced in the Debug or RTMDebug states; in other states the
			// object is built without any notice.
			if (!m_LineNum.HasValue || !m_LongVer.HasValue)
			{
				switch (Common.CurrentState)
				{
				case Common.State.Debug:
				case Common.State.RTMDebug:
					Trace.WriteLine("Some parameters are missing!!");
					break;
				}
			}
		}

		public XElement GetXML()
		{
			XElement xml = new XElement("PLACING_NOTE");
			// A null field gives an empty element, such as <LineNum />.
			xml.Add(new XElement("LineNum", m_LineNum));
			xml.Add(new XElement("Note", m_PlacingNote));
			xml.Add(new XElement("LongVersion", m_LongVer));
			return xml;
		}

		[Guid("11355516-39FE-4496-83A2-D09820FC268A"), ComVisible(true)]
		public interface _PlacingNote
		{
			[DispId(2)]
			short LongVer
			{
				[DispId(2)]
				get;
				[DispId(2)]
				set;
			}

			[DispId(3)]
			int LineNum
			{
				[DispId(3)]
				get;
				[DispId(3)]
				set;
			}

			[DispId(4)]
			XElement GetXML();
		}
	}
}
