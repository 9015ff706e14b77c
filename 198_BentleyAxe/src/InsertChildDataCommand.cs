using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Security.Permissions;

namespace Bentley.Axe
{
    /// <summary>
    /// InsertChildDataCommand inserts nodes from a configuration file into the selected node.
    /// </summary>
    [BriefDescription("Inserts data from config file as child of selected node.")]
    [ConfigurationTemplate(
        "<Extension " +
        " menu=' '" +
        " popup=' '" +
        " enable-mask=' '" +
        " show-mask=' '" +
        " command-name=' '" +
        " shortcut=' ' /> ")]
    public class InsertChildDataCommand : INodeCommand
    {
        /*
        * STATE
        */
        IEditor m_editor;

        private XmlElement m_configurationData;

        /*
        * CONSTRUCT/DESTRUCT
        */

        /// <summary>
        /// constructor
        /// </summary>
        public InsertChildDataCommand()
        {
        }

        /*
        * INSTANCE METHODS
        */

        /// <summary>
        /// Handler to do any necessary INodeCommand setup
        /// </summary>
        /// <param name="editor">provides access to XML Direct Dialog functions</param>
        /// <param name="configurationData">part of the editor configuration data, specific to this extension instance.</param>
        public virtual void Init(IEditor editor, XmlElement configurationData)
        {
            m_editor = editor;
            m_configurationData = configurationData;
        }

        /// <summary>
        /// Handler for INodeCommand.Invoke method.
        /// </summary>
        /// <param name="node">currently selected node, is null if command is from main menu</param>
        /// <returns>can return a Control that will be displayed in place of the current window (multidocument), or null</returns>
        public virtual Control Invoke(ISelection node)
        {
            try
            {
                // Nothing is inserted unless a node is selected.
                if ((node != null) && (node.XmlNode != null))
                {
                    XmlNode content = node.XmlNode;

                    // Every child element of the extension's configuration element is a template
                    // to insert.
                    XmlNodeList results = m_configurationData.SelectNodes("child::*");

                    foreach (XmlNode child in results)
                    {
                        // Strings are expanded in place on the configuration node, so later
                        // inserts see the already expanded text.
                        m_editor.ExpandStrings(child);
                        // ImportNode deep-copies each template into the target document, leaving
                        // the configuration copy behind.
                        content.AppendChild(content.OwnerDocument.ImportNode(child, true));
                    }
                }
            }
            catch (Exception exception)
            {
                m_editor.ReportException(new Exception("Insert Failed", exception));
            }

            return null;
        }
    }
}
