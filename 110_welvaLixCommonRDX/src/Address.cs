using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace welvaLix.Common.RDX
{
	/// <summary>
	/// A bill-to or ship-to address of a job bid item or a bar list. Its lines are kept as the
	/// child elements they were read from, so an address read from a file is written back
	/// unchanged under the element name the owner gives. A missing address element gives an
	/// empty address.
	/// </summary>
	[Serializable()]
	public class Address
	{
		private List<XElement> m_Lines;

		public Address()
		{
			m_Lines = new List<XElement>();
		}

		public Address(XElement XElem) : this()
		{
			if (XElem != null)
				m_Lines.AddRange(XElem.Elements().Select(e => new XElement(e)));
		}

		public XElement GetXML(string name)
		{
			return new XElement(XName.Get(name, ""), m_Lines);
		}
	}
}
