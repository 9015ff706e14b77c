using System;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;

namespace Bentley.Axe
{
	/// <summary>
	/// SimpleNodeRenderer can be used to set properties for a single node in a document.
	/// </summary>
	/// <remarks>The generator parameters allows nodes to be identified by XPath expression.</remarks>
	[BriefDescription("Used to render XML elements, attributes, text nodes, comments, or CDATA, identified by name or content.")]
	[ConfigurationTemplate(@"<Extension  " + 
		"change-mask=' ' " +
		"render-mask=' ' " +
		"conceal-mask=' ' " +
		"priority=' ' " +
		"image=' ' " +
		"color=' ' " +
		"generator=' ' " +
		"parser=' ' " +
		"selector=' ' " +
		"/> " 
		)]
	public class SimpleNodeRenderer : INodeRenderer, INodeChanger
	{

		//config data members
		protected const string COLOR_ATTRIBUTE = "color";
		protected const string IMAGE_ATTRIBUTE = "image";
		protected const string GENERATOR_ATTRIBUTE = "generator";
		protected const string PARSER_ATTRIBUTE = "parser";
		protected const string SELECTOR_ATTRIBUTE = "selector";

		private int m_imageIndex;

		private Color m_color;
		private string m_generator;
		private string m_selector;
		private string m_parser;
		private IEditor m_editor;
		private XPathExpression m_genExpression; // XPathExpression compiled from m_generator
		private XmlDocument m_genExprDoc; // We must recompile XPathExpression if source document changes. This is source document for compiled m_genExpression
		
		/// <summary>
		/// This constructor is provided only for NUnit text fixture
		/// </summary>
		public SimpleNodeRenderer()
		{
		}
		
		/// <summary>
		/// Initializes the SimpleNodeRenderer.  
		/// <param name="editor">The editor implementation being used to initialize the extension.</param> 
		/// <param name="configurationData">This extension's configuration element node.</param> 
		/// </summary>

		public virtual void Init( IEditor editor, XmlElement configurationData  )
		{
			m_color = Color.Black;

			m_editor = editor;

			m_imageIndex = Utility.LoadImageByAttribute(editor,configurationData,IMAGE_ATTRIBUTE,true);

			if (configurationData.Attributes[COLOR_ATTRIBUTE] != null)
			{
				// Color.FromName accepts only known colour names; an unknown name yields a colour
				// with zero alpha rather than throwing.
				m_color = Color.FromName(configurationData.GetAttribute(COLOR_ATTRIBUTE));
			}	

			if (configurationData.Attributes[GENERATOR_ATTRIBUTE] != null)
			{
				// Only the generator is passed through editor expansion; parser and selector are
				// used as written.
				m_generator = editor.GetExpandedString(configurationData.GetAttribute(GENERATOR_ATTRIBUTE));
			}
			else
			{
				m_generator = null;
			}

			if (configurationData.Attributes[PARSER_ATTRIBUTE] != null)
			{
				m_parser = configurationData.GetAttribute(PARSER_ATTRIBUTE);
			}
			else
			{
				m_parser = null;
			}
			if (configurationData.Attributes[SELECTOR_ATTRIBUTE] != null)
			{
				m_selector = configurationData.GetAttribute(SELECTOR_ATTRIBUTE);
			}
			else
			{
				m_selector = null;
			}

	}

		/// <summary>
		/// Updates a single node representation (text/image).
		/// Called by the framework when changes occur.
		/// </summary>
		/// <param name="selection">The node to be updated.</param>
		/// <returns>Returns true if the entire tree requires a refresh.</returns>

		public virtual bool Update( ISelection selection)
		{
			XmlNode configNode = selection.XmlNode;

			selection.ForeColor = m_color;
			if (m_imageIndex >= 0)
			{
				selection.ImageIndex = m_imageIndex;
			}

			if (m_generator != null)
			{
				try
				{
					// FILE_RELOAD create XPathExpression only when first needed, or whenever configNode.OwnerDocument changes (for file re-load scenario)
					if (m_genExpression == null || configNode.OwnerDocument != m_genExprDoc)
					{
						XPathNavigator nav = configNode.CreateNavigator();
						if (nav != null)
						{
							// Compiled against this document's navigator and cached with that
							// document, so a reloaded file gets a fresh compile instead of reusing
							// one tied to the old document.
							m_genExpression = nav.Compile(m_generator);
							m_genExprDoc = configNode.OwnerDocument;
						}
					}
					if (m_genExpression != null)
					{
						// Returning here skips the name/value fallback below; any exception from
						// compiling or evaluating lands in the empty catch and falls through to
						// that fallback instead.
						selection.Text = Utility.StringFromXPath(configNode, m_genExpression, m_editor);
						return true;
					}
				}
				catch
				{
				}
			}

			// Fallback text: elements show their name, attributes show name = 'value', and other
			// nodes (text, comment, CDATA) show their raw Value.
			if (configNode  is XmlElement)
			{
				selection.Text = ((XmlElement)configNode ).Name;
			}
			else if (configNode is XmlAttribute)
			{
				selection.Text = ((XmlAttribute)configNode ).Name + " = '" + configNode .Value + "'";
			}
			else
			{
				selection.Text = configNode .Value;
			}			
			return true;
		}

		/// <summary>
		/// Changes a node in response to changes made by the active viewer in response to 
		/// a change made to the node's text.
		/// </summary>
		/// <param name="node">The node being updated.</param>
		/// <returns>Returns true if the tree requires refresh.</returns>

		public virtual bool Change( ISelection node)
		{
			XmlNode configNode = node.XmlNode;
			if (configNode == null)
				return false;

			// If null, then there is no way to update this configNode
			if (m_selector == null)
			{
				Update(node);
				return false;
			}

			XmlNode targetNode = null;
			if (m_editor.UndoManager != null)
				m_editor.UndoManager.Suspend();
			try
			{
				targetNode = configNode.SelectSingleNode(m_selector, m_editor.NamespaceManager);
			}
			finally
			{
				if (m_editor.UndoManager != null)
					m_editor.UndoManager.Resume();
			}
			// If selector does not match any node, then this extension cannot change anything
			if (targetNode == null)
			{
				// Rewrites the item from the XML so the user's edited text is discarded when
				// nothing can be written back.
				Update(node);	// make sure the tree view item refects no change
				return false;
			}

			try
			{
				if (m_parser != null)
				{
					// parse text into pieces, and only copy parsed value to the select target node
					//create RegEx 
					//only copy groups with "match" name to output
					Match matchObj = Regex.Match(node.Text, m_parser);
					if (matchObj != null && matchObj.Success)
					{
						// simple single-node update support
						if (matchObj.Groups["match"].Success)
							targetNode.Value = matchObj.Groups["match"].Value;	// assumes matchObj.Success is true
						else
							targetNode.Value = matchObj.Value;	// assumes matchObj.Success is true
						// True asks the caller to refresh; the displayed text is left as typed
						// rather than re-rendered here.
						return true;
					}
					// If no regex match, then leave configuration data unchanged
				}
				else
				{
					// copy entire input value to target Xml Node
					targetNode.Value = node.Text;
					return true;
				}
			}
			catch (Exception)
			{
				// Continue on to Update() below
			}

			// One or More errors occurred - turn function into no-op
			// update node to show no change occurs after action...
			Update(node);
			// Reached when the regex does not match or setting Value throws, for example on an
			// element node whose Value cannot be set; the item is re-rendered and configuration
			// data is unchanged.
			return false;
		}


	}


}
