/*
 * Builds a tree of named XML values in memory and turns it into LINQ to XML. Each Element holds a
 * name, an optional text value and a list of child Elements that callers fill through
 * AddChildElement or the Children property. GetElement walks the tree depth first, so one call on
 * the root gives the whole nested XElement. NonStandardData keeps a flat list of these trees and
 * renders each one the same way.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using System.Runtime.InteropServices;

namespace welvaLix.Common.RDX
{
    [Serializable]
    [Guid("CCFCFCC2-15A5-483f-952C-1C8016611339")]
    [ComClass("CCFCFCC2-15A5-483f-952C-1C8016611339", "C6B410D0-B0DE-4b70-B6B4-5F607B11BFBD", "51C901CC-D5D6-44f4-906B-8305F8264898")]
    [ClassInterface(ClassInterfaceType.None)]
	public class Element : Element._Element
	{
        [Guid("C6B410D0-B0DE-4b70-B6B4-5F607B11BFBD"), ComVisible(true)]
        public interface _Element
        {
            [DispId(1)]
            List<Element> Children {[DispId(1)]get;
[DispId(1)]set;}
            [DispId(2)]
            void AddChildElement(Element Element);
            [DispId(3)]
            void AddChildElement(string ElementName, string Value);
            [DispId(4)]
            XElement GetElement();
        }
        
		
		public const string ClassId = "CCFCFCC2-15A5-483f-952C-1C8016611339";
		
		
		public const string InterfaceId = "C6B410D0-B0DE-4b70-B6B4-5F607B11BFBD";
		
		
		public const string EventsId = "51C901CC-D5D6-44f4-906B-8305F8264898";
		
		
		private string m_ElementName;
		
		private string m_Value;
		
		/// <summary>
		/// Kept non-null by both constructors and by the Children setter, so GetElement and
		/// AddChildElement can use it without a null check. The getter hands out this same list, so
		/// changes a caller makes to it show up in later output.
		/// </summary>
		private List<Element> m_children;
		
		public List<Element> Children
		{
			get
			{
				return m_children;
			}
			set
			{
				// Assigning null gives an empty list instead, so a node can always be rendered
				// afterwards.
				m_children = value ?? new List<Element>();
			}
		}

		public Element(string ElementName)
		{
			m_children = new List<Element>();
			m_ElementName = ElementName;
		}
		
		public Element(string ElementName, string Value)
		{
			m_children = new List<Element>();
			m_ElementName = ElementName;
			m_Value = Value;
		}
		
		public void AddChildElement(Element Element)
		{
			m_children.Add(Element);
		}
		
		public void AddChildElement(string ElementName, string Value)
		{
			m_children.Add(new Element(ElementName, Value));
		}
		
		/// <summary>
		/// Recursive: each child renders its own subtree. For example, Element("Frame") with
		/// AddChildElement("Size", "10") gives
		/// &lt;Frame&gt;&lt;Size&gt;10&lt;/Size&gt;&lt;/Frame&gt;.
		/// </summary>
		public XElement GetElement()
		{
			if (m_children.Count == 0)
			{
				// A value is written only for a leaf. Once a node has any child, its own m_Value
				// is left out of the output.
				return new XElement(m_ElementName, m_Value);
			}
			else
			{
				XElement XResult = new XElement(m_ElementName);
				foreach (Element item in m_children)
				{
					XResult.Add(item.GetElement());
				}
				return XResult;
			}
		}
	}
}
