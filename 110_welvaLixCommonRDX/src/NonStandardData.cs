/*
 * Collects free-form name and value pairs as Element trees and renders them under one
 * NonStandardData element. PlacingCode owns one instance of it and appends its output to its own
 * XML.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic;
using System.Runtime.InteropServices;

namespace welvaLix.Common.RDX
{
    [Serializable]
    [Guid("D440C4FA-38DA-4c2b-9B0C-DBAA6FF62FE0")]
    [ClassInterface(ClassInterfaceType.None)]
	[ComClass("D440C4FA-38DA-4c2b-9B0C-DBAA6FF62FE0", "531EB95D-8B5A-4ba2-BF40-81218DD7FEF1", "F3D61FA4-857F-44e1-AFCF-2E13B16CA7B2")]
	public class NonStandardData : NonStandardData._NonStandardData
	{
        [Guid("531EB95D-8B5A-4ba2-BF40-81218DD7FEF1"), ComVisible(true)]
        public interface _NonStandardData
        {
            [DispId(1)]
            void AddElement(Element Elem);
            [DispId(2)]
            void AddElement(string ElementName, string Value);
            [DispId(3)]
            XElement GetXML();
        }

        public const string ClassId = "D440C4FA-38DA-4c2b-9B0C-DBAA6FF62FE0";
		public const string InterfaceId = "531EB95D-8B5A-4ba2-BF40-81218DD7FEF1";
		public const string EventsId = "F3D61FA4-857F-44e1-AFCF-2E13B16CA7B2";
		private List<Element> m_Elements;
		public NonStandardData()
		{
			m_Elements = new List<Element>();
			m_Elements = new List<Element>();
		}
		public void AddElement(Element Elem)
		{
			m_Elements.Add(Elem);
		}
		public void AddElement(string ElementName, string Value)
		{
            // Spaces are removed because an XML element name cannot contain them; for example "Bar
            // Size" becomes "BarSize".
            ElementName = ElementName.Replace(" ", "");
			m_Elements.Add(new Element(ElementName, Value));
		}
		public XElement GetXML()
		{
			// Returning null lets a caller pass the result straight to XElement.Add, which ignores
			// null, so no empty NonStandardData wrapper is written.
			if (m_Elements == null || m_Elements.Count == 0)
			{
				return null;
			}
			XElement XResult = new XElement(XName.Get("NonStandardData", ""));
			// Each stored Element renders its own subtree, and the results keep the order in which
			// they were added.
			XResult.Add(from e in m_Elements
			select e.GetElement());
			return XResult;
		}
	}
}
