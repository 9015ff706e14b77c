/*
 * Supplies inputs for XSLT transforms run through an IEditor. TransformParameterList reads param
 * elements from configuration into TransformParameter wrappers, then turns each one into an
 * XsltArgumentList entry: either a node set selected from the current node or a string, which may
 * itself be computed by XPath. EditorXPathDocument and EditorXPathNavigator wrap an XPathDocument
 * so that node values can optionally pass through IEditor.GetExpandedString. EditorResolver loads
 * external resources through the base URL resolver, falls back to files supplied by the editor,
 * and can expand strings in the stream it returns. LoadConfigData must run before GetArgumentList,
 * because it stores the editor that generated values are evaluated with.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.IO;
using System.Collections;

namespace Bentley.Axe
{
	/// <summary>
	/// Reads its attributes from the element on every access; a missing attribute yields an empty
	/// string from XmlElement.GetAttribute.
	/// </summary>
	public class TransformParameter
	{
		protected XmlElement m_elem;
		public TransformParameter( XmlElement elem )
		{
			m_elem = elem;
		}
		
		public string ParameterName
		{
			get{return m_elem.GetAttribute("name");}
		}
		
		public string Xpath
		{
			get{return m_elem.GetAttribute("xpath");}
		}
		
		public string Value
		{
			get{return m_elem.GetAttribute("value");}
		}
		
		public bool ValueGenerated
		{
			get
			{
				// XmlConvert.ToBoolean accepts "true", "1", "false" and "0"; a missing or other
				// value throws, the exception is swallowed, and the result stays false.
				bool retval = false;
				try
				{
					retval = XmlConvert.ToBoolean(m_elem.GetAttribute("value-generated"));
				}
				catch{}
				return retval;
			}
		}
	}
	
	public class TransformParameterList : System.Collections.CollectionBase
	{
		/// <summary>
		/// Stays null until LoadConfigData runs; GetParamValue hands it to Utility.StringFromXPath.
		/// </summary>
		protected IEditor m_editor;
		#region Constructor
		public TransformParameterList()
		{
		}
		#endregion
		
		#region Indexer
		public TransformParameter this[int index] 
		{
			get 
			{
				return ((TransformParameter)(List[index]));
			}
			set 
			{
				List[index] = value;
			}
		}
		#endregion
		
		#region Add
		public int Add(TransformParameter value) 
		{
			return List.Add(value);
		}
		#endregion
		
		#region IndexOf
		public int IndexOf(TransformParameter value) 
		{
			return List.IndexOf(value);
		}
		#endregion
		
		#region Insert
		public void Insert(int index, TransformParameter value) 
		{
			List.Insert(index, value);
		}
		#endregion
		
		#region Remove
		public void Remove(TransformParameter value) 
		{
			List.Remove(value);
		}
		#endregion
		
		#region Contains
		public bool Contains(TransformParameter value) 
		{
			return List.Contains(value);
		}

		#endregion

		public static TransformParameterList FromConfigData( XmlElement configData, IEditor editor )
		{
			TransformParameterList retval = new TransformParameterList();
			retval.LoadConfigData(configData, editor);
			return retval;
		}
		
		/// <summary>
		/// Subclasses can override this to build derived parameter types from the same elements.
		/// </summary>
		protected virtual TransformParameter NewParameter( XmlElement elem )
		{
			return new TransformParameter( elem );
		}
		
		public void LoadConfigData( XmlElement configData, IEditor editor )
		{
			m_editor = editor;
			XmlNodeList list = configData.SelectNodes("*/param", editor.NamespaceManager);
			if(list.Count > 0)
			{
				foreach(XmlElement elem in list)
				{
					Add(NewParameter( elem ));
				}
			}
		}

		protected virtual string GetParamValue( TransformParameter param, XmlNode selectedNode )
		{
			string val = param.Value;
			if(param.ValueGenerated)
			{
				// The value attribute is taken as an XPath expression and wrapped in string(), so
				// "@id" becomes "string(@id)", evaluated against selectedNode.
				val = Utility.StringFromXPath( selectedNode, "string(" + param.Value + ")", m_editor);
			}
			return val;
		}
		
		protected virtual XPathNodeIterator GetNodeIterator( TransformParameter param, XmlNode selectedNode )
		{
			// The expression is evaluated from selectedNode's position, so relative paths select
			// relative to the current node.
			return selectedNode.CreateNavigator().Select(param.Xpath);
		}
		
		/// <summary>
		/// An xpath attribute takes precedence over value. Returns true only when no argument was
		/// added, that is when both attributes are empty or the iterator is null; GetArgumentList
		/// ignores the result.
		/// </summary>
		protected bool AddParam( XsltArgumentList args, TransformParameter param, XmlNode selectedNode )
		{
			bool isValue = true;
			if(param.Xpath.Length > 0)
			{
				XPathNodeIterator iter = GetNodeIterator(param, selectedNode);
				if(iter != null)
				{
					// An empty namespace URI matches an xsl:param declared without a namespace.
					// XsltArgumentList throws if the same name is added twice, so duplicate
					// parameter names fail here.
					args.AddParam( param.ParameterName, string.Empty, iter );
					isValue = false;
				}
			}
			else if(param.Value.Length > 0)
			{
				// A value of "" is never added, so the stylesheet falls back to the param's own
				// default.
				args.AddParam( param.ParameterName, string.Empty, GetParamValue(param, selectedNode) );
				isValue = false;
			}
			
			return isValue;
		}

		public virtual XsltArgumentList GetArgumentList( XmlNode selectedNode )
		{
			XsltArgumentList retval = null;
			// With no parameters loaded, callers get null rather than an empty argument list.
			if(Count > 0)
			{
				retval = new XsltArgumentList();
				
				foreach(TransformParameter param in this)
				{
					AddParam(retval, param, selectedNode);
				}
			}
			
			return retval;
		}
	}
	
	/// <summary>
	/// The flag is copied into each navigator when it is created, so changing ExpandStrings affects
	/// only navigators created afterwards.
	/// </summary>
	public class EditorXPathDocument : IXPathNavigable
	{
		private IEditor m_editor;
		private XPathDocument m_doc;
		private bool m_expand;
		public EditorXPathDocument( IEditor editor, Stream stream )
		{
			m_editor = editor;
			m_doc = new XPathDocument( stream );
		}
		
		public EditorXPathDocument( IEditor editor, string fileName )
		{
			m_editor = editor;
			m_doc = new XPathDocument( fileName );
		}
		
		public EditorXPathDocument( IEditor editor, XmlReader reader )
		{
			m_editor = editor;
			m_doc = new XPathDocument(reader);
		}
		
		public bool ExpandStrings
		{
			get{return m_expand;}
			set{m_expand = value;}
		}
		
		#region IXPathNavigable Members

		public XPathNavigator CreateNavigator()
		{
			XPathNavigator nav = m_doc.CreateNavigator();
			return  new EditorXPathNavigator(m_editor, nav, ExpandStrings);
		}

		#endregion
	}
	
	/// <summary>
	/// Forwards every member to the wrapped navigator, except Value, which can apply editor string
	/// expansion.
	/// </summary>
	public class EditorXPathNavigator : XPathNavigator
	{
		private const string HTTP_STRING = "http://";
		private const string URN_STRING = "urn:";
		private IEditor m_editor;
		private XPathNavigator m_proxy;
		private bool m_expand;
		public EditorXPathNavigator(IEditor editor, XPathNavigator proxy, bool expand)
		{
			m_editor = editor;
			m_proxy = proxy;
			m_expand = expand;
		}
		
		#region Overridden member access
		public override string BaseURI
		{
			get
			{
				return m_proxy.BaseURI;
			}
		}


		public override XPathNavigator Clone()
		{
			// Cloning keeps the wrapper and flag, so the navigators XPath evaluation clones
			// internally still expand values.
			return new EditorXPathNavigator(m_editor, m_proxy.Clone(), m_expand);
		}

		public override string GetAttribute(string localName, string namespaceURI)
		{
			return m_proxy.GetAttribute (localName, namespaceURI);
		}

		public override string GetNamespace(string name)
		{
			return m_proxy.GetNamespace (name);
		}

		public override bool HasAttributes
		{
			get
			{
				return m_proxy.HasAttributes;
			}
		}

		public override bool HasChildren
		{
			get
			{
				return m_proxy.HasChildren;
			}
		}

		public override bool IsEmptyElement
		{
			get
			{
				return m_proxy.IsEmptyElement;
			}
		}

		public override bool IsSamePosition(XPathNavigator other)
		{
			// Unwraps the other navigator, so the inner navigator compares against an object of
			// its own kind rather than the wrapper.
			EditorXPathNavigator wrapped = other as EditorXPathNavigator;
			if(wrapped != null)
			{
				other = wrapped.m_proxy;
			}
			return m_proxy.IsSamePosition (other);
		}

		public override string LocalName
		{
			get
			{
				return m_proxy.LocalName;
			}
		}

		public override bool MoveTo(XPathNavigator other)
		{
			// Same unwrapping as IsSamePosition, so moving to another wrapper's position moves the
			// inner navigator.
			EditorXPathNavigator wrapped = other as EditorXPathNavigator;
			if(wrapped != null)
			{
				other = wrapped.m_proxy;
			}
			return m_proxy.MoveTo (other);
		}

		public override bool MoveToAttribute(string localName, string namespaceURI)
		{
			return m_proxy.MoveToAttribute (localName, namespaceURI);
		}

		public override bool MoveToFirst()
		{
			return m_proxy.MoveToFirst ();
		}

		public override bool MoveToFirstAttribute()
		{
			return m_proxy.MoveToFirstAttribute ();
		}

		public override bool MoveToFirstChild()
		{
			return m_proxy.MoveToFirstChild ();
		}

		public override bool MoveToFirstNamespace(XPathNamespaceScope namespaceScope)
		{
			return m_proxy.MoveToFirstNamespace (namespaceScope);
		}

		public override bool MoveToId(string id)
		{
			return m_proxy.MoveToId (id);
		}

		public override bool MoveToNamespace(string name)
		{
			return m_proxy.MoveToNamespace (name);
		}

		public override bool MoveToNext()
		{
			return m_proxy.MoveToNext ();
		}

		public override bool MoveToNextAttribute()
		{
			return m_proxy.MoveToNextAttribute ();
		}

		public override bool MoveToNextNamespace(XPathNamespaceScope namespaceScope)
		{
			return m_proxy.MoveToNextNamespace (namespaceScope);
		}

		public override bool MoveToParent()
		{
			return m_proxy.MoveToParent ();
		}

		public override bool MoveToPrevious()
		{
			return m_proxy.MoveToPrevious ();
		}

		public override void MoveToRoot()
		{
			m_proxy.MoveToRoot ();
		}

		public override string Name
		{
			get
			{
				return m_proxy.Name;
			}
		}

		public override string NamespaceURI
		{
			get
			{
				return m_proxy.NamespaceURI;
			}
		}

		public override XmlNameTable NameTable
		{
			get
			{
				return m_proxy.NameTable;
			}
		}

		public override XPathNodeType NodeType
		{
			get
			{
				return m_proxy.NodeType;
			}
		}

		public override string Prefix
		{
			get
			{
				return m_proxy.Prefix;
			}
		}

		public override string Value
		{
			get
			{
				string s = m_proxy.Value;
				if(!m_expand || s.StartsWith(HTTP_STRING) || s.StartsWith(URN_STRING))
				{
					return s;
				}
				return m_editor.GetExpandedString(m_proxy.Value);
			}
		}

		public override string XmlLang
		{
			get
			{
				return m_proxy.XmlLang;
			}
		}
		#endregion
		
		/// <summary>
		/// Clones made after changing this flag inherit the new setting.
		/// </summary>
		public bool ExpandStrings
		{
			get{return m_expand;}
			set{m_expand = value;}
		}
	}
	
	public class EditorResolver : XmlUrlResolver
	{
		private IEditor m_editor;
		private string m_prefix;
		private bool m_expandStrings;
		private System.Text.Encoding m_defaultEncoding;
		public EditorResolver( IEditor editor, string prefix, System.Text.Encoding defaultEncoding )
		{
			m_editor = editor;
			m_prefix = prefix;
			m_defaultEncoding = defaultEncoding;
		}
		
		#region Overrides
		public override object GetEntity(Uri absoluteUri, string role, System.Type ofObjectToReturn)
		{
			object retval = null;
			try
			{
				// Any failure of the base resolver is swallowed, so a missing resource falls
				// through to the editor lookup below.
				retval = base.GetEntity (absoluteUri, role, ofObjectToReturn);
			}
			catch{}
			
			// Do not get file from the editor if base succeeds
			if(null == retval && m_editor != null)
			{
				string fName = string.Empty;
				if( absoluteUri.IsFile )
				{
					fName = absoluteUri.LocalPath;
				}
				else
				{
					fName = absoluteUri.ToString();
				}
				object o = m_editor.GetFile( fName, m_editor.Configuration.DocumentElement, m_prefix);
				if(null == o && absoluteUri.IsFile)
				{
					// Retries with the bare file name, for example "a.xsl", when the full path was
					// not found.
					o = m_editor.GetFile( Path.GetFileName(fName), m_editor.Configuration.DocumentElement, m_prefix);
				}
				// GetFile may return an open stream or a path to open; null or any other type
				// leaves the result null.
				if( o is Stream)
				{
					retval = o ;
				}
				else if(o is string)
				{
					retval = new FileStream( o as string, FileMode.Open, FileAccess.Read, FileShare.Read );
				}
			}
			
			// Expansion applies to streams from either the base resolver or the editor.
			if( ExpandStrings && retval is Stream )
			{
				retval = ExpandStreamStrings(m_editor, retval as Stream, m_defaultEncoding);
			}
			return retval;
		}
		#endregion
		
		/// <summary>
		/// Gets/sets whether strings are expanded.
		/// <note type="note">Default is <c>false</c> because unknown formats will cause errors.</note>
		/// </summary>
		public bool ExpandStrings
		{
			get{return m_expandStrings;}
			set{m_expandStrings = value;}
		}
		
		public static Stream ExpandStreamStrings( IEditor editor, Stream stream, System.Text.Encoding defaultEncoding )
		{
			// With byte-order-mark detection on, a BOM in the stream overrides defaultEncoding,
			// and CurrentEncoding reflects that after reading.
			StreamReader reader = new StreamReader( stream, defaultEncoding, true );
			string expanded = editor.GetExpandedString( reader.ReadToEnd() );
			MemoryStream mStm = new MemoryStream();
			// Writing with the detected encoding keeps the expanded text in the encoding the
			// source was read with.
			StreamWriter writer = new StreamWriter( mStm, reader.CurrentEncoding );
			writer.Write(expanded);
			writer.Flush();
			// Closing the reader also closes the source stream, so the caller gets only the new
			// memory stream.
			reader.Close();
			// Rewinds so the consumer reads the expanded text from the beginning.
			mStm.Position = 0;
			return mStm;
		}
	}
	
}
