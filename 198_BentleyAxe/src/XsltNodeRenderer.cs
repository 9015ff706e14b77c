using System;
using System.Xml;
using System.Xml.Xsl;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.IO;

namespace Bentley.Axe
{
	/// <summary>
	/// XsltNodeRenderer defines an INodeRenderer using an XSLT style-sheet to define
	/// node appearance.
	/// </summary>
	[BriefDescription("Used to render XML elements, attributes, text nodes, comments, or CDATA, identified by name or content.")]
	[ConfigurationTemplate(@"<Extension  " + 
		"render-mask=' ' " +
		"priority=' ' " +
		"xslt=' ' /> " 
		)]
	public class XsltNodeRenderer : INodeRenderer
	{
		// config data members
		
		protected const string XSLT_ATTRIBUTE = "xslt";
		
		// output attributes
		
		protected const string FORECOLOR_ATTRIBUTE = "forecolor";
		protected const string BACKCOLOR_ATTRIBUTE = "backcolor";
		protected const string IMAGE_ATTRIBUTE = "image";
		protected const string TEXT_ATTRIBUTE = "text";
		
		// output element
		
		protected const string NODE_ELEMENT = "node";

		private Hashtable m_imageTable;
		private XslTransform m_transform;
		private IEditor m_editor;
		private XmlElement m_configurationData;
		private string m_basePath; // folder location of style-sheet - for image paths
		
		/// <summary>
		/// Initializes the XsltRenderer.
		/// </summary>
		/// <param name="editor">The editor implementation being used to initialize the extension.</param>
		/// <param name="configurationData">This extension's configuration element node.</param> 
		public virtual void Init(IEditor editor, XmlElement configurationData)
		{
			m_editor = editor;
			m_configurationData = configurationData;
			m_imageTable = new Hashtable();
			m_basePath = Path.GetDirectoryName(editor.GetConfigurationFilePath(configurationData));
		    // Path ends with a separator here, and Update adds another before the image path,
		    // giving a doubled separator in the built path.
		    m_basePath += Path.DirectorySeparatorChar;
			m_transform = Utility.LoadTransform(editor,configurationData);
			if (m_transform == null)
			{
				m_editor.ReportException(new Exception("Unable to load mandatory style sheet"));
			}
		}

		/// <summary>
		/// Updates a single node representation (text/image/colours).
		/// Called by the framework when changes occur.
		/// </summary>
		/// <param name="selection">The node to be updated.</param>
		/// <returns>Returns true if the entire tree requires a refresh.</returns>
		public virtual bool Update(ISelection selection)
		{
			XmlNode configNode = selection.XmlNode;
				
			if (m_transform == null)
			{
				return false;
			}

			//do the tranform...
			XmlDocument doc = Utility.TransformNode(configNode,m_configurationData,m_transform,m_editor.Resolver);
			
			XmlElement nodeElement = doc.DocumentElement;
			
			// The stylesheet must emit a root element named node; otherwise the selection is left
			// untouched and no refresh is requested.
			if (NODE_ELEMENT != nodeElement.LocalName)
			{
				//return node not valid...
				return false;
			}
			
			// Missing forecolor or backcolor attributes give an empty name, so the colour becomes
			// an unnamed, fully transparent one.
			selection.ForeColor = Color.FromName(nodeElement.GetAttribute(FORECOLOR_ATTRIBUTE));
			
			selection.BackColor = Color.FromName(nodeElement.GetAttribute(BACKCOLOR_ATTRIBUTE));
			
			selection.Text = nodeElement.GetAttribute(TEXT_ATTRIBUTE);
			
			string imagePath = nodeElement.GetAttribute(IMAGE_ATTRIBUTE);
			
			// No image attribute keeps the current image index while colours and text are still
			// applied.
			if (String.Empty == imagePath)
			{
				return true;
			}
			
			if (m_imageTable.ContainsKey(imagePath))
			{
				selection.ImageIndex = (int)m_imageTable[imagePath];
			}
			else
			{
				Image image = Image.FromFile(m_basePath + Path.DirectorySeparatorChar + Environment.ExpandEnvironmentVariables(imagePath));					
				// The new image's index is the list count taken before Add, so it points at the
				// image appended next.
				selection.ImageIndex = m_editor.NavigatorImageList.Images.Count;
				m_editor.NavigatorImageList.Images.Add(image);
				// Each image path string is loaded once and its index reused afterwards; paths
				// differing only in spelling are loaded again.
				m_imageTable.Add(imagePath, selection.ImageIndex);
			}
						
			return true;
		
		}
	}

}
