using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Security.Permissions;

namespace Bentley.Axe
{
    /// <summary>
    /// MultiDeleteCommand removes XML data as part of the editor's NavigatorModel.
    /// </summary>
    [BriefDescription("Removes selected viewer nodes from navigator model.")]
    [ConfigurationTemplate(
        "<Extension " +
        " view-menu=' '" +
        " view-popup=' '" +
        " enable-mask=' '" +
        " show-mask=' '" +
        " command-name=' '" +
        " shortcut=' ' /> ")]
    public class MultiDeleteCommand : INodeCommand
    {
        /*
        * STATE
        */
        private IEditor m_editor;

        /*
        * CONSTRUCT/DESTRUCT
        */

        /// <summary>
        /// constructor
        /// </summary>
        public MultiDeleteCommand()
        {
        }

        /// <summary>
        /// editor object
        /// </summary>
        protected IEditor Editor
        {
            get { return m_editor; }
            set { m_editor = value; }
        }


        /*
        * INSTANCE METHODS
        */

        /// <summary>
        /// Handler for INodeCommand.Init method.
        /// </summary>
        /// <param name="editor"></param>
        /// <param name="configurationData"></param>
        public virtual void Init(IEditor editor, XmlElement configurationData)
        {
            m_editor = editor;
        }

        /// <summary>
        /// protected method to remove a node
        /// </summary>
        /// <param name="node"></param>
        protected virtual void Delete(ISelection node)
        {
            if (node == null)
            {
                return;
            }

            XmlNode xmlNode = node.XmlNode;

            try
            {
                if (xmlNode != null)
                {
                    // Unlike the node delete command, no read-only or mask check is made here.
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
                        xmlNode.ParentNode.RemoveChild(xmlNode);
                    }
                }
            }
            catch (Exception exception)
            {
                // A failure on one node is reported and the loop goes on with the rest.
                m_editor.ReportException(new Exception("Delete Failed", exception));
            }
        }

        /// <summary>
        /// Handler for INodeCommand.Invoke method.
        /// </summary>
        /// <param name="node">selection on which to operate</param>
        /// <returns>currently not used in this class</returns>
        public virtual Control Invoke(ISelection node)
        {
            if (node.ViewSelection == null)
            {
                return null;
            }

            try
            {
                // Start at the end of the collection since each individual "delete" causes the Navigator to remove the
                // selection(s) from the Collection.
                for (int i = node.ViewSelection.Count - 1; i >= 0; i--)
                {
                    ISelection child = (ISelection)node.ViewSelection[i];

                    if (child.XmlNode != null)
                    {
                        Delete(child);
                    }
                }

                // Reassigning the selection makes the editor refresh its views after the removals.
                m_editor.Selection = m_editor.Selection;
            }
            catch (Exception exception)
            {
                m_editor.ReportException(new Exception("Delete Failed", exception));
            }

            return null;
        }
    }
}
