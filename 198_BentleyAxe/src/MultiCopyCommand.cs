using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Security.Permissions;

namespace Bentley.Axe
{
    /// <summary>
    /// MultiCopyCommand copies selected nodes into the clipboard as xml text
    /// </summary>
    [BriefDescription("Copies XML of selected viewer nodes to clip board as text.")]
    [ConfigurationTemplate(
        "<Extension " +
        " view-menu=' '" +
        " view-popup=' '" +
        " enable-mask=' '" +
        " show-mask=' '" +
        " command-name=' '" +
        " shortcut=' ' /> ")]
    public class MultiCopyCommand : INodeCommand
    {
        /*
        * STATE
        */
        IEditor m_editor;

        /*
        *  INSTANCE METHODS
        */

        /// <summary>
        /// constructor
        /// </summary>
        public MultiCopyCommand()
        {
        }

        /// <summary>
        /// Handler to do any necessary INodeCommand setup
        /// </summary>
        /// <param name="editor">provides access to XML Direct Dialog functions</param>
        /// <param name="configurationData">part of the editor configuration data, specific to this extension instance.</param>
        public virtual void Init(IEditor editor, XmlElement configurationData)
        {
            m_editor = editor;
        }

        /// <summary>
        /// Handler for INodeCommand.Invoke method.
        /// </summary>
        /// <param name="node">currently selected node, is null if command is from main menu</param>
        /// <returns>can return a Control that will be displayed in place of the current window (multidocument), or null</returns>
        public virtual Control Invoke(ISelection node)
        {
            // The selection must not be null; only its view selection list is checked.
            if (node.ViewSelection == null)
            {
                return null;
            }

            try
            {
                string final = "";       // string to send to clipBoard
                // Walks the list from the end, each node's text going in front, so the clipboard
                // text keeps the nodes in order of selection.
                for (int i = node.ViewSelection.Count - 1; i >= 0; i--)
                {
                    ISelection invokedNode = (ISelection)node.ViewSelection[i];
                    XmlNode xmlNode = invokedNode.XmlNode;


                    if (xmlNode != null)
                    {
                        final = xmlNode.OuterXml + final;


                        // Send to clipboard
                        Clipboard.SetDataObject(final);

                    }
                } // for(Collection)

            }
            catch (Exception exception)
            {
                m_editor.ReportException(new Exception("Copy Failed", exception));
            }

            return null;
        }
    }
}
