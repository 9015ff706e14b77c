using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Security.Permissions;

namespace Bentley.Axe
{
    /// <summary>
    /// CreateRootCommand is used as a menu action which does not require already open viewers.
    /// </summary>
    [BriefDescription("This command creates a new XML document and loads it into the editor.")]
    [ConfigurationTemplate(
        "<Extension " +
        " menu='&amp;File.&amp;New'" +
        " enable-mask=' '" +
        " show-mask=' '" +
        " command-name=' '" +
        " shortcut=' '" +
        " xslt=' '" +
        " href=' ' /> ")]
    public class CreateRootCommand : INodeCommand, IMenuItemInitializer
    {
        /*
        * CONSTANTS
        */
        protected const string HREF_ATTRIBUTE = "href";
        protected const string XSLT_ATTRIBUTE = "xslt";

        /*
        * STATE
        */
        XslTransform m_xslt;
        XmlElement  m_configurationData;
        IEditor  m_editor;
        ArrayList m_items;

        /*
        * CONSTRUCT/DESTRUCT
        */

        /// <summary>
        /// constructor
        /// </summary>
        public CreateRootCommand()
        {
        }

        /// <summary>
        /// handler for IExtension method
        /// </summary>
        /// <param name="editor"></param>
        /// <param name="configurationData"></param>
        public virtual void Init(IEditor editor, XmlElement configurationData)
        {
            m_configurationData = configurationData;

            m_editor = editor;

            m_items = new ArrayList();

            // The stylesheet is loaded once at setup, unlike the export command's lazy load.
            m_xslt = Utility.LoadTransform(editor, configurationData);
        }

        /// <summary>
        /// used with a main menu item as Click event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void HandleMainMenuClick(object sender, EventArgs args)
        {
            try
            {
                //  load the URL
                XmlDocument document = new XmlDocument();
                if (m_configurationData.Attributes[HREF_ATTRIBUTE] != null)
                {
                    // The href value is evaluated through StringFromXPath against an empty
                    // document, so it can compute the address.
                    string uriString = Utility.StringFromXPath(document, m_configurationData.Attributes[HREF_ATTRIBUTE].Value, m_editor);

                    XmlTextReader reader = new XmlTextReader(uriString);
                    // Clearing the resolver stops the reader fetching external DTDs or entities.
                    reader.XmlResolver = null;
                    document.Load(reader);
                }
                else
                {
                    // With no href a new document starts as a single empty root element.
                    document.LoadXml("<root/>");
                }

                if (m_xslt != null)
                {
                    // The transformed result replaces the loaded document before it reaches the
                    // editor.
                    document = Utility.TransformNode(document.DocumentElement, m_configurationData, m_xslt, m_editor.Resolver);
                }

                m_editor.Add(document);
            }
            catch (Exception exception)
            {
                m_editor.ReportException(new Exception("Operation Failed", exception));
            }
        }

        /// <summary>
        /// Handler to do any necessary INodeCommand setup
        /// </summary>
        /// <param name="editor">provides access to XML Direct Dialog functions</param>
        /// <param name="item">menu item being initialized</param>
        /// <returns>return false to indicate that menu item should be added</returns>
        public bool MenuItemInit(IEditor editor, ref MenuItem item)
        {
            item.Click += new EventHandler(HandleMainMenuClick);

            // Returns false so the menu item is still added; the click handler does the work while
            // Invoke does nothing.
            return false;
        }

        /// <summary>
        /// Handler for INodeCommand.Invoke method.
        /// </summary>
        /// <param name="node">currently selected node, is null if command is from main menu</param>
        /// <returns>can return a Control that will be displayed in place of the current window (multidocument), or null</returns>
        public Control Invoke(ISelection node)
        {
            return null;
        }
    }
}
