/*
 * Defines a COM-visible report note that holds note text and a sequence number and converts to and
 * from XML. Clients reach it through the _RptNote interface, whose GUID matches InterfaceId and
 * the ComClass attribute. Unlike the shape classes, GetXML takes its root element name from the
 * caller.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.InteropServices;

namespace welvaLix.Common
{
	namespace RDX
	{
		/// <summary>
		/// ClassInterfaceType.None means no class interface is generated, so the COM-facing members
		/// are the ones _RptNote declares: SeqNo and GetXML.
		/// </summary>
		[Serializable(), Guid("DCDBED7B-CB50-4b3c-8A96-8053202FBC80"), ClassInterface(ClassInterfaceType.None)]
		[ComClass("DCDBED7B-CB50-4b3c-8A96-8053202FBC80", "4DE194E2-D7BA-4013-9353-B266737297A1", "02A4D6D7-2E06-4a5c-9597-8FAE7CBE62EE")]
		public class ReportNote : ReportNote._RptNote
		{
			#region "COM GUIDs"
			// These  GUIDs provide the COM identity for this class 
			// and its COM interfaces. If you change them, existing 
			// clients will no longer be able to access the class.
			public const string ClassId = "DCDBED7B-CB50-4b3c-8A96-8053202FBC80";
			#endregion

			public const string InterfaceId = "4DE194E2-D7BA-4013-9353-B266737297A1";
			public const string EventsId = "02A4D6D7-2E06-4a5c-9597-8FAE7CBE62EE";
			private string m_RptNote;
			private int? m_SeqNo;

			/// <summary>
			/// Note text is exposed through these two methods rather than a property, and _RptNote
			/// does not declare them.
			/// </summary>
			public string get_RptNote()
			{
				return m_RptNote;
			}
			public void set_RptNote(string value)
			{
				m_RptNote = value;
			}


			public int SeqNo
			{
				get
				{
					return (int)m_SeqNo;
				}
				set
				{
					m_SeqNo = value;
				}
			}

			public ReportNote()
			{
				object self = this;
				Common.Init(ref self);
			}

			public ReportNote(System.Xml.Linq.XElement XElem)
			{
				object self = this;
				Common.Init(ref self);
				m_RptNote = Common.GetValue(XElem, "Note");
				// Non-numeric SequenceNo text makes Conversions.ToInteger throw.
				m_SeqNo = Conversions.ToInteger(Common.GetValue(XElem, "SequenceNo"));
			}

			public System.Xml.Linq.XElement GetXML(string name)
			{
				System.Xml.Linq.XElement Xml = new System.Xml.Linq.XElement(name);
				Xml.Add(new System.Xml.Linq.XElement("Note", m_RptNote));
				Xml.Add(new System.Xml.Linq.XElement("SequenceNo", m_SeqNo));
				return Xml;
			}

			[ComVisible(true), Guid("4DE194E2-D7BA-4013-9353-B266737297A1")]
			public interface _RptNote
			{
				[DispId(2)]
				int SeqNo
				{
					get;
					set;
				}
				[DispId(3)]
				System.Xml.Linq.XElement GetXML(string name);
			}
		}
	}
}
