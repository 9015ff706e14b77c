/*
 * Deletes the selected node, or each node in the viewer's multi-selection, from the XML model.
 * Each node must pass the enable and show XPath masks and the editor's read-only check. Init reads
 * both masks, and an empty mask becomes true(). Invoke uses the view selection when it is
 * non-empty and the single selected node otherwise. Both paths call DeleteNode, which picks how to
 * detach a node by its kind. After a multi-delete, the removed items are dropped from the editor's
 * selection list and the editor is told the view selection changed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Security.Permissions;

namespace Bentley.Axe
{
    /// <summary>
    /// NodeDeleteCommand removes XML data as part of the editor's NavigatorModel.
    /// </summary>
    [BriefDescription("Removes the selected node from the navigator model.")]
    [ConfigurationTemplate("<Extension " +
        " menu='&amp;Edit.&amp;Delete'" +
        " popup='&amp;Delete'" +
        " enable-mask='boolean(parent::*)'" +
        " show-mask=' '" +
        " command-name=' '" +
        " shortcut='Del' /> ")]
    public class NodeDeleteCommand : INodeCommand
    {
        /*
        * STATE
        */
        string m_enableMask = string.Empty;

        /// <summary>
        /// XPath that must also hold for a node to be deleted; it is tested just like the enable
        /// mask.
        /// </summary>
        string m_showMask = string.Empty;

        IEditor m_editor;

        /*
        * INSTANCE METHODS
        */

        /// <summary>
        /// constructor
        /// </summary>
        public NodeDeleteCommand()
        {
        }

        /// <summary>
        /// editor
        /// </summary>
        protected IEditor Editor
        {
            // Exposed so subclasses can reach the editor; MultiCutCommand uses it to report errors
            // and refresh the selection.
            get { return m_editor; }
            set { m_editor = value; }
        }

        /// <summary>
        /// Handler for INodeCommand.Init method.
        /// </summary>
        /// <param name="editor"></param>
        /// <param name="configurationData"></param>
        public virtual void Init(IEditor editor, XmlElement configurationData)
        {
            m_editor = editor;

            // GetAttribute yields an empty string when the attribute is absent.
            m_enableMask = configurationData.GetAttribute("enable-mask");
            if (m_enableMask.Length == 0)
            {
                // true() lets every node pass; with the template's boolean(parent::*), the root
                // element fails because its parent is the document node, not an element.
                m_enableMask = "true()";
            }

            m_showMask = configurationData.GetAttribute("show-mask");
            if (m_showMask.Length == 0)
            {
                m_showMask = "true()";
            }
        }

        /// <summary>
        /// removes a node unless it is read-only
        /// </summary>
        /// <param name="xmlNode"></param>
        private bool DeleteNode(XmlNode xmlNode)
        {
            // A false return tells Invoke the node was not removed, so it stays selected.
            if (xmlNode == null)
            {
                return false;
            }

            // Read-only nodes are skipped without raising an error.
            if (m_editor.IsNodeReadOnly(xmlNode))
            {
                return false;
            }

            // Deleting the root element removes the whole document from the editor instead of
            // leaving an empty document.
            if (xmlNode == xmlNode.OwnerDocument.DocumentElement)
            {
                m_editor.Remove(xmlNode.OwnerDocument);
            }
            else if (xmlNode is XmlAttribute)
            {
                ((XmlAttribute)xmlNode).OwnerElement.RemoveAttributeNode(xmlNode as XmlAttribute);
            }
            else if (xmlNode.ParentNode != null)
            {
                // Attributes have no ParentNode, which is why they are handled separately above; a
                // node with no parent reaches no branch but still returns true.
                xmlNode.ParentNode.RemoveChild(xmlNode);
            }

            return true;
        }

        /// <summary>
        /// Handler for INodeCommand.Invoke method.
        /// </summary>
        /// <param name="node">selection on which to operate</param>
        /// <returns>not used in this class</returns>
        public virtual Control Invoke(ISelection node)
        {
            if (node == null)
            {
                return null;
            }

            try
            {
                // A non-empty view selection takes priority over the navigator's single selected
                // node.
                if ((node.ViewSelection != null) && (node.ViewSelection.Count > 0))
                {
                    // Both masks are compiled once against the first item's navigator, and the
                    // compiled expressions are reused for every item.
                    ISelection basis = node.ViewSelection[0] as ISelection;

                    if ((basis == null) || (basis.XmlNode == null))
                    {
                        return null;
                    }

                    XPathExpression enableExpression = basis.XmlNode.CreateNavigator().Compile(m_enableMask);
                    XPathExpression showExpression = basis.XmlNode.CreateNavigator().Compile(m_showMask);

                    // Removal from the editor's selection list waits until the foreach ends, so
                    // the list is not changed while it is being enumerated.
                    ArrayList toDelete = new ArrayList();

                    foreach (ISelection item in node.ViewSelection)
                    {
                        if ((item.XmlNode != null) &&
                            (Utility.TestMask(item.XmlNode, enableExpression, m_editor)) &&
                            (Utility.TestMask(item.XmlNode, showExpression, m_editor)))
                        {
                            // Items that fail a mask or are read-only are neither deleted nor
                            // added here.
                            if (DeleteNode(item.XmlNode))
                            {
                                toDelete.Add(item);
                            }
                        }
                    }

                    if (toDelete.Count > 0)
                    {
                        foreach (ISelection item in toDelete)
                        {
                            m_editor.Selection.ViewSelection.Remove(item);
                        }

                        // An emptied list is replaced by null, the same "no view selection" state
                        // that Invoke and other commands test for.
                        if (m_editor.Selection.ViewSelection.Count == 0)
                        {
                            m_editor.Selection.ViewSelection = null;
                        }

                        // The editor is told about the change only when at least one item was
                        // deleted.
                        m_editor.ViewSelectionChanged();
                    }
                }
                else
                {
                    if (node.XmlNode == null)
                    {
                        return null;
                    }

                    // The single-node path passes the mask strings to the TestMask overload that
                    // takes text instead of compiled expressions.
                    if (Utility.TestMask(node.XmlNode, m_enableMask, m_editor) &&
                        Utility.TestMask(node.XmlNode, m_showMask, m_editor))
                    {
                        // The result is ignored here, because the single path has no selection
                        // list to update.
                        DeleteNode(node.XmlNode);
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors from mask evaluation or from removal are wrapped and reported; the method
                // still returns null.
                m_editor.ReportException(new Exception("Delete Failed", exception));
            }

            return null;
        }
    }
}
