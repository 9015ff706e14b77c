/*
 * Opens a new tree navigator rooted at the selected element, and saves and restores such
 * navigators for each document in the editor settings. Init subscribes to the editor's add and
 * remove events and reads the attribute names used to pick out the selected element. Invoke
 * deep-clones the focused TreeViewNavigator's configuration and sets its root-node to an XPath
 * built from the element's full path and an attribute predicate. It then loads the navigator
 * through LoadNavigator, which records it in m_navigators and m_configData. Before a document is
 * removed, its settings entry is rebuilt from the recorded navigators still in the editor; after a
 * document is added, the entries saved under its name are loaded again.
 */
using System;
using System.Xml;
using System.Collections;
using System.Windows.Forms;
using System.Text;

namespace Bentley.Axe
{
	public class OpenNewTreeNavigator : INodeCommand, IExtension, IMenuItemInitializer
	{
		#region Member Variables
		private const string SETTINGS_NODE = "TreeViewNavigator";
		private const string FILE_ATTRIBUTE = "file";
		private IEditor m_editor;
		/// <summary>
		/// Maps each parent menu item to this command's item, so the parent's popup handler can
		/// find the item it controls.
		/// </summary>
		private System.Collections.Hashtable m_items = new System.Collections.Hashtable();
		private System.Collections.ArrayList m_navigators = new System.Collections.ArrayList();
		/// <summary>
		/// Keyed by navigator, holding the configuration element it was loaded from;
		/// HandleBeforeRemove writes these into the settings.
		/// </summary>
		private System.Collections.Hashtable m_configData = new System.Collections.Hashtable();
		/// <summary>
		/// When this list is empty, every attribute of the selected element is matched instead of
		/// just the named ones.
		/// </summary>
		private System.Collections.ArrayList m_uniqueAttribs = new System.Collections.ArrayList(); 
		#endregion

		#region Constructor
		public OpenNewTreeNavigator()
		{
		}
		#endregion

		#region IExtension...
				
		public void Init(IEditor editor, XmlElement configurationData)
		{
			m_editor = editor;
			m_editor.AfterRemove += new AfterRemoveHandler(HandleAfterRemove);
			m_editor.AfterAdd += new AfterAddHandler(HandleEditorAfterAdd);
			m_editor.BeforeRemove += new BeforeRemoveHandler(HandleBeforeRemove);
			string value;
			// Child elements whose name attribute is missing or empty are skipped, since
			// GetAttribute returns an empty string for a missing attribute.
			foreach(XmlElement attrib in configurationData.SelectNodes("child::*" , editor.NamespaceManager))
			{
				value = attrib.GetAttribute("name");
				if (value.Length > 0)
					m_uniqueAttribs.Add(value);
			}
		}
		#endregion
		
		
		#region INodeCommand...
		/// <summary>
		/// XPath 1.0 string literals have no escape character, so the quote type is chosen from the
		/// content; a"b'c has both quotes and becomes concat("a", '"', "b'c"). A null value becomes
		/// "".
		/// </summary>
		private static string XPathLiteral(string value)
		{
			if (value == null)
				value = string.Empty;
			if (value.IndexOf('"') < 0)
				return "\"" + value + "\"";
			if (value.IndexOf('\'') < 0)
				return "'" + value + "'";
			return "concat(\"" + value.Replace("\"", "\", '\"', \"") + "\")";
		}

		private string CreateAttributeCriteria(XmlAttribute attr)
		{
			//"@name='classname' and @...'"
			StringBuilder  sb = new StringBuilder();
			sb.Append("@");
			// A prefixed attribute is matched by local name and namespace URI.
			if (attr.NamespaceURI.Length > 0)
			{
				sb.Append("*[local-name()=");
				sb.Append(XPathLiteral(attr.LocalName));
				sb.Append(" and namespace-uri()=");
				sb.Append(XPathLiteral(attr.NamespaceURI));
				sb.Append("]");
			}
			else
				sb.Append(attr.LocalName);
			sb.Append("=");
			sb.Append(XPathLiteral(attr.Value));
			return sb.ToString();
		}

		private string CreateAllAttributesCriteria(XmlNode node)
		{
			StringBuilder  sb = new StringBuilder();

			bool first = true;
			// Matching on every attribute pins the new root to elements identical in all attribute
			// values.
			foreach(XmlAttribute attr in node.Attributes)
			{
				// Namespace declarations are not attributes in XPath.
				if (attr.Prefix == "xmlns" || attr.Name == "xmlns")
					continue;
				if (!first)
					sb.Append(" and ");
				first = false;

				sb.Append(CreateAttributeCriteria(attr));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Returns an empty string when none of the configured names is present, and the caller
		/// then adds no predicate.
		/// </summary>
		private string CreateAttributesCriteria(XmlNode node)
		{
			if (m_uniqueAttribs.Count == 0)
			{
				return CreateAllAttributesCriteria(node);
			}
			StringBuilder  sb = new StringBuilder();
			bool first = true;
			XmlAttribute attr;
			foreach(string name in m_uniqueAttribs)
			{
				attr = node.Attributes[name];
				if (attr != null)
				{
					if (!first)
						sb.Append(" and ");
					first = false;

					sb.Append(CreateAttributeCriteria(attr));
				}
			}

			return sb.ToString();
		}
		/// <summary>
		/// Acts only when the focused navigator is a TreeViewNavigator, and returns null in every
		/// case.
		/// </summary>
		public Control Invoke(ISelection node)
		{
			INavigator navigator = m_editor.NavigatorWithFocus;
			if (navigator == null)
				return null;
			
			if (navigator is TreeViewNavigator)
			{
				TreeViewNavigator treeNav = (TreeViewNavigator)navigator;
				// The clone keeps the source navigator's own configuration unchanged while the
				// copy gets a new name and root.
				XmlElement configData = (XmlElement)treeNav.ConfigurationData.CloneNode(true);
				configData.SetAttribute("navigator-name", node.Text );
				StringBuilder sb = new StringBuilder();
				sb.Append(Utility.GetFullPath(node.XmlNode)) ;
				string value;
				// if selected element has attributes, create criteria for them and test whether
				// this old element is found within the new tree.
				if (node.XmlNode.Attributes != null && node.XmlNode.Attributes.Count > 0)
				{
					value = CreateAttributesCriteria(node.XmlNode);
					if (value.Length > 0)
					{
						sb.Append("[");
						sb.Append(value);
						sb.Append("]");
					}
				}
				value = sb.ToString();
				configData.SetAttribute(
							"root-node",
							sb.ToString() );
				// Because LoadNavigator records the navigator, it is saved with the document when
				// the document is removed.
				TreeViewNavigator newNav = LoadNavigator(configData);
				// Fills the new tree from the focused document only when one exists.
				if (m_editor.DocumentWithFocus != null)
					newNav.AfterAdd(m_editor, m_editor.DocumentWithFocus);
				m_editor.NavigatorWithFocus = newNav;
			}
			return null;
		}
		
		//used on MSXML4
		//should not be necessary becauce using System.Xml becuase this 
		//is .NET
		public static string EscapeXmlString(string strToEscape, bool isAttribValue)
		{
			StringBuilder ret = new StringBuilder();
			ret.Append(strToEscape);
			ret = ret.Replace("&", "&amp;");
			ret = ret.Replace("&amp;amp;", "&amp;");
			ret = ret.Replace("&amp;lt;", "&lt;");
			ret = ret.Replace("&amp;gt;", "&gt;");
			ret = ret.Replace("<", "&lt;");
			ret = ret.Replace(">", "&gt;");

			if (isAttribValue == true)
			{
				ret = ret.Replace("\"", "&quot;");
				ret = ret.Replace("'", "&apos;");
			}		
			return ret.ToString();
		}

		#endregion

		#region Implementation

		private TreeViewNavigator LoadNavigator(XmlElement configData)
		{
			TreeViewNavigator newNav = new TreeViewNavigator();
			// The navigator is recorded only after LoadAndInitExtension returns, so an exception
			// there leaves no entry.
			m_editor.LoadAndInitExtension(newNav, configData);
			m_navigators.Add(newNav);
			m_configData[newNav] = configData;
			return newNav;
		}
		
		#endregion
		
		#region IMenuItemInitialize
		/// <summary>
		/// Registers the popup handler on the item's parent and always reports success.
		/// </summary>
		public bool MenuItemInit(IEditor editor, ref MenuItem item)
		{
			if (Utility.AddRemoveParentMenuPopupHandler(item, new System.EventHandler(HandleParentPopup), false))
			{
				m_items[item.Parent] = item; // hashtable is used to get menu item the popup event works on		
			}

			return true;
		}
		/// <summary>
		/// Only ever hides the item, when focus is not on a tree navigator; an item that is already
		/// hidden is left alone.
		/// </summary>
		private void HandleParentPopup(object sender, EventArgs e)
		{
			MenuItem myMenuItem = (MenuItem)m_items[sender];
			if ((myMenuItem == null) || (!myMenuItem.Visible))
			{
				return;
			}

			INavigator navigator = m_editor.NavigatorWithFocus;
			if (!(navigator is TreeViewNavigator))
			{
				myMenuItem.Visible = false;
			}
		}
		#endregion
		
		#region Event handling code
		/// <summary>
		/// Documents without a name are skipped because the saved entries are keyed by the file
		/// attribute.
		/// </summary>
		private void HandleEditorAfterAdd(IEditor editor, XmlDocument newDocument)
		{
			if ( (editor.DocumentName == null) ||(editor.DocumentName.Length == 0)) 
				return;

			XmlElement navigators 
				= (XmlElement)editor.Settings.DocumentElement.SelectSingleNode("//" + SETTINGS_NODE + "[@" + FILE_ATTRIBUTE + "=" + XPathLiteral(editor.DocumentName) + "]"); 
			if (navigators != null)
			{			
				
				foreach(XmlElement ext in navigators.SelectNodes("child::Extension", editor.NamespaceManager))
				{
					try
					{
						// Each saved Extension element serves as the configuration itself, and a
						// failing entry is ignored so the others still load.
						TreeViewNavigator nav = LoadNavigator(ext);
						nav.AfterAdd(m_editor, m_editor.DocumentWithFocus);
					}
					catch
					{
					}
				}
			}
		}
		
		/// <summary>
		/// Unloads only the recorded navigators the editor still holds, then clears the list in
		/// every case.
		/// </summary>
		private void HandleAfterRemove(IEditor editor, XmlDocument oldDocument)
		{
			// dont' leak, be kind, remove navs initialized within the prior editor.
			foreach(TreeViewNavigator nav in m_navigators)
			{
				if (editor.Navigators.Contains(nav))
				{
					// nav doesn't belong in this editor anymore, and since this
					// specific nav is loaded on a document-level, kill it off permanently
					// there is another navigator that manages navigators added on a per
					// user basis at runtime.
					editor.UnloadExtension(nav);
				}
			}
			m_navigators.Clear();
		}
		
		/// <summary>
		/// Runs before the document goes away, so the configurations can be saved before
		/// HandleAfterRemove unloads the navigators.
		/// </summary>
		private void HandleBeforeRemove(IEditor editor, ref XmlDocument oldDocument, ref bool cancel)
		{
			if ( (editor.Settings == null) ||(editor.Settings.DocumentElement == null) || (editor.DocumentName == null) || (editor.DocumentName.Length == 0)) 
				return;

			// clean out the previous 
			String xpath =	"//" + SETTINGS_NODE +"[@" + FILE_ATTRIBUTE + "=" + XPathLiteral(editor.DocumentName) + "]";
			XmlElement root 
				= (XmlElement)editor.Settings.DocumentElement.SelectSingleNode(xpath); 
			if (root != null)
			{			
				// Dropping the old entry means the saved set reflects only the navigators open
				// now.
				root.ParentNode.RemoveChild(root);
			}
			
			// save the configurations of all the navigators.			
			root = null;
			if (m_navigators.Count > 0)
			{
				XmlElement configData;
				XmlNode newNode;
				// save out the current configData
				foreach(TreeViewNavigator nav in m_navigators)
				{
					// only save out the config data if we are unloading
					// this nav, otherwise the hashtable contains stale
					// data that we don't want.
					if (editor.Navigators.Contains(nav))
					{
						// The element is created only when it is first needed, so nothing is
						// appended when no recorded navigator remains.
						if (root == null)
						{
							root = editor.Settings.CreateElement(SETTINGS_NODE);
							root.SetAttribute(FILE_ATTRIBUTE, editor.DocumentName);
						}
						configData = (XmlElement)m_configData[nav];
						if (configData != null)
						{
							// ImportNode copies the configuration into the settings document,
							// since that element may belong to another document.
							newNode = editor.Settings.ImportNode(configData, true);
							root.AppendChild(newNode);
						}
					}
				}
				
				if(root !=null)
				{
					editor.Settings.DocumentElement.AppendChild(root);
				}
			}
		}
		#endregion
	}
}
