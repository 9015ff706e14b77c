using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Security.Permissions;

namespace Bentley.Axe
{
    /// <summary>
    /// InsertNodeFromXpathCommand easy to write functionality to insert a node data
	/// from configuration file.
    /// </summary>
    [BriefDescription("Inserts data from config file as child of selected node.")]
    [ConfigurationTemplate(
        "<Extension " +
        " menu=' '" +
        " popup=' '" +
        " enable-mask=' '" +
        " show-mask=' '" +
        " command-name=' '" +
        " xpath=' '" +
		" sourceDom='configXml or outputXml'" +
        "shortcut=' ' /> ")]
    public class InsertNodeFromXpathCommand : INodeCommand
    {
        /*
        * CONSTANTS
        */
        protected const string XPATH_ATTRIBUTE = "xpath";
        protected const string SOURCEDOM_ATTRIBUTE = "sourceDom";
        
        /*
        * STATE
        */
        IEditor m_editor;
        XmlElement m_configurationData;


        /*
        *  INSTANCE METHODS
        */
        /// <summary>
        /// constructor
        /// </summary>
        public InsertNodeFromXpathCommand()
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
                if ((node != null) && (node.XmlNode != null))
                {
                    XmlNode content = node.XmlNode;

                    // Both xpath and sourceDom attributes are required; a missing one throws and
                    // is reported as an insert failure.
                    string select = m_configurationData.Attributes[XPATH_ATTRIBUTE].Value;
                    string sourceDom = m_configurationData.Attributes[SOURCEDOM_ATTRIBUTE].Value;

					XmlNodeList results;
					// Only the exact value configXml queries the configuration document; any other
					// value queries the document being edited.
					if (sourceDom == "configXml")
						results = m_configurationData.OwnerDocument.SelectNodes(select);
					else   // Default to outputXml
						results = content.OwnerDocument.SelectNodes(select);
								
					// When the query matches nothing, the configuration element's own children are
					// inserted instead.
					if (results.Count == 0) 
						results = m_configurationData.SelectNodes("child::*");

                    foreach (XmlNode child in results)
                    {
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
