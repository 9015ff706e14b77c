/*
 * Holds an accounting code's ID and description, read from an XML element or set through
 * properties, and writes them back as an ACCOUNTING_CODE element. The ID and Desc overrides
 * forward to AcctCodeID and AcctCodeDesc, so both pairs of names reach the same two fields. Extra
 * values go into a NonStandardData holder through AddNonStandardElement, and that holder's XML is
 * appended last in GetXML's output.
 */
using System;
using welvaLix.Common.RDX.Interfaces;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.VisualBasic;

namespace welvaLix.Common.RDX
{
	[Serializable()]
	[ComClass(ClassId, InterfaceId, EventsId)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid(ClassId)]
	public class AccountingCode : Validation, iNonStandardData
	{
		#region  IL2C-support 

		/// <summary>
		/// These identifiers feed the ComClass and Guid attributes above, so changing them changes
		/// the class's COM identity.
		/// </summary>
		public const string ClassId = "d87f8df9-afde-49aa-8bc6-b796526afe0a";
		public const string InterfaceId = "d42e0717-d621-41f3-8d6d-71ee60c59446";
		public const string EventsId = "88f0dcb7-34e7-4554-882d-15d7491832b7";
		#endregion

		private string m_AcctCodeID;
		private string m_AcctCodeDesc;
		private NonStandardData m_NonStandardData;

		public AccountingCode()
		{
			m_NonStandardData = new NonStandardData();
		}

		/// <summary>
		/// Only AccountingCodeID and AccountingCodeDesc are read from XElem. The source file name
		/// is added to the inherited FileName list, which the parameterless constructor leaves
		/// untouched.
		/// </summary>
		public AccountingCode(XElement XElem, string FileName)
		{
			m_NonStandardData = new NonStandardData();
			this.FileName.Add(FileName);
			m_AcctCodeID = Common.GetValue(XElem, "AccountingCodeID");
			m_AcctCodeDesc = Common.GetValue(XElem, "AccountingCodeDesc");
		}

#region Validation Properties

		public override int StringTypeNo => 1342;

		public override string ID
		{
			get
			{
				return AcctCodeID;
			}
			set
			{
				AcctCodeID = value;
			}
		}

		public override string Desc
		{
			get
			{
				return AcctCodeDesc;
			}
			set
			{
				AcctCodeDesc = value;
			}
		}
#endregion

		#region Properties

		public string AcctCodeID
		{
			get
			{
				return m_AcctCodeID;
			}
			set
			{
				m_AcctCodeID = value;
			}
		}


		public string AcctCodeDesc
		{
			get
			{
				return m_AcctCodeDesc;
			}
			set
			{
				m_AcctCodeDesc = value;
			}
		}

		public NonStandardData NonStandardElements
		{
			get
			{
				return m_NonStandardData;
			}
			set
			{
				m_NonStandardData = value;
			}
		}

		#endregion

		/// <summary>
		/// A null ID or description yields an empty child element rather than an omitted one.
		/// </summary>
		public XElement GetXML()
		{
			XElement Elem = new XElement("ACCOUNTING_CODE");
			Elem.Add(new XElement("AccountingCodeID", m_AcctCodeID));
			Elem.Add(new XElement("AccountingCodeDesc", m_AcctCodeDesc));
			Elem.Add(m_NonStandardData.GetXML());

			return Elem;
		}

		public void AddNonStandardElement(string ElementName, string Value)
		{
			m_NonStandardData.AddElement(ElementName, Value);
		}
	}
}
