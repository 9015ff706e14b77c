/*
 * Saves the document that has focus to a file, either as indented XML or as the output of a
 * configured XSLT. Invoke asks for the path with a Save dialog, while CommandLineInvoke takes it
 * from its argument; both hand the root element to SaveFile. After writing, SaveFile renames the
 * editor's document to the file, marks it saved in the undo manager, records it as a recent file
 * and shows a status message. The transform is loaded on the first call to Xslt. Menu items
 * registered through MenuItemInit are enabled only while a document has focus. LastDialogResult
 * exposes the dialog outcome, and CloseCommand reads it after calling Invoke to decide whether to
 * cancel a close.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace Bentley.Axe
{
    /// <summary>
    /// XsltExportCommand saves the document with focus to a file, optionally transforming it with XSLT
    /// </summary>
    [ConfigurationTemplate("<Extension " +
        " menu='&amp;File.Save &amp;As…'" +
        " popup=''" +
        " navigator-menu=''" +
        " navigator-popup=''" +
        " view-menu=''" +
        " view-popup=''" +
        " enable-mask=''" +
        " show-mask=''" +
        " command-name=''" +
        " shortcut=''" +
        " xslt='' /> ")]
    [BriefDescription("Export data to a file; optional XSLT is used to tranform the data.")]
    public class XsltExportCommand : INodeCommand, IMenuItemInitializer, ICommandLineCommand
    {
        /*
        * CONSTANTS
        */
        protected const string XSLT_ATTRIBUTE = "xslt";
        protected const string XMLELEM_CONFIG_SETTINGS = "Settings";
        /// <summary>
        /// Stylesheet parameter names, added with an empty namespace URI; an xsl:param with these
        /// names receives a node-set holding the configuration element or the selected node.
        /// </summary>
        private const string CONFIGURATION_DATA_PARAM = "configurationData";
        private const string SELECTED_NODE_PARAM = "selectedNode";
        /// <summary>
        /// Value uses SaveFileDialog filter syntax, alternating label and pattern separated by |.
        /// </summary>
        private const string FILTER_ATTRIBUTE = "filter";

        /*
        * STATE
        */
        private XslTransform m_xslt;
        private XmlElement m_configurationData;
        private IEditor m_editor;
        /// <summary>
        /// Shown before a transform starts.
        /// </summary>
        private string m_transformingMessage;
        /// <summary>
        /// Format strings in which {0} is replaced by the target file name.
        /// </summary>
        private string m_exportedMessage;
        private string m_savedMessage;
        /// <summary>
        /// Kept apart from m_xslt so that a null transform, meaning none configured, is not loaded
        /// again on each call.
        /// </summary>
        private bool m_xsltLoaded;
        /// <summary>
        /// Menu items whose Enabled state HandleMenuPopup updates.
        /// </summary>
        private ArrayList m_items;
        /// <summary>
        /// Set by Invoke from the Save dialog; CloseCommand also writes it with its own prompt
        /// result.
        /// </summary>
        private DialogResult m_lastDialogResult;

        /*
        * INSTANCE METHODS
        */

        /// <summary>
        /// menu items hooked by this command
        /// </summary>
        protected ArrayList MenuItems
        {
            get { return m_items; }
        }

        /// <summary>
        /// result of the last dialog shown
        /// </summary>
        protected DialogResult LastDialogResult
        {
            get { return m_lastDialogResult; }
            set { m_lastDialogResult = value; }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public XsltExportCommand()
        {
            // Created here so MenuItemInit can add items whenever it is called.
            m_items = new ArrayList();
        }

        /// <summary>
        /// Handler to do any necessary INodeCommand setup
        /// </summary>
        /// <param name="editor">provides access to XML Direct Dialog functions</param>
        /// <param name="configurationData">part of the editor configuration data, specific to this extension instance.</param>
        public virtual void Init(IEditor editor, XmlElement configurationData)
        {
            m_configurationData = configurationData;
            m_editor = editor;
            // Each message falls back to the built-in text when its attribute is absent and is
            // passed through the editor's string expansion.
            m_transformingMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "transforming-message", "Transforming document..."));
            m_exportedMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "exported-message", "Document exported to {0}"));
            m_savedMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "saved-message", "Document saved to {0}"));
        }

        /// <summary>
        /// Handler for INodeCommand.Invoke method.
        /// </summary>
        /// <param name="node">currently selected node, is null if command is from main menu</param>
        /// <returns>always null</returns>
        public virtual Control Invoke(ISelection node)
        {
            // With no focused document, or a document without a root element, no dialog is shown
            // and nothing is saved.
            XmlDocument document = m_editor.DocumentWithFocus;
            if (document == null)
            {
                return null;
            }

            XmlNode root = document.DocumentElement;
            if (root == null)
            {
                return null;
            }

            try
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.AddExtension = true;
                dialog.CheckPathExists = true;
                dialog.DefaultExt = ".xml";
                dialog.DereferenceLinks = true;
                dialog.Filter = m_configurationData.GetAttribute(FILTER_ATTRIBUTE);
                if (dialog.Filter.Length == 0)
                {
                    // Used only when the filter attribute is absent or empty.
                    dialog.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
                }
                dialog.FilterIndex = 0;
                // Pre-fills the dialog with the editor's current document name.
                dialog.FileName = m_editor.DocumentName;

                // A Cancel result is kept in m_lastDialogResult, so a caller such as CloseCommand
                // can tell that the save was abandoned.
                m_lastDialogResult = dialog.ShowDialog();
                if (DialogResult.Cancel == m_lastDialogResult)
                {
                    return null;
                }

                SaveFile(dialog.FileName, root);
            }
            catch (Exception exception)
            {
                // Errors from the dialog or from SaveFile are wrapped and reported, not rethrown.
                m_editor.ReportException(new Exception("Export Failed", exception));
            }

            return null;
        }

        /// <summary>
        /// writes the document owning the node to a file, transformed when XSLT is configured
        /// </summary>
        /// <param name="fileName">target file</param>
        /// <param name="xmlNode">selected node</param>
        protected virtual void SaveFile(string fileName, XmlNode xmlNode)
        {
            // The whole owning document is always written; the node itself matters only as the
            // selectedNode stylesheet parameter.
            XmlDocument document = xmlNode.OwnerDocument;
            Utility.CreateDirectory(fileName);

            if (Xslt != null)
            {
                XsltArgumentList arguments = new XsltArgumentList();
                // Select(".") gives a node-set containing just that one node.
                arguments.AddParam(CONFIGURATION_DATA_PARAM, string.Empty, m_configurationData.CreateNavigator().Select("."));
                arguments.AddParam(SELECTED_NODE_PARAM, string.Empty, xmlNode.CreateNavigator().Select("."));

                // Overwrites any existing file, using the editor's output encoding.
                StreamWriter writer = new StreamWriter(fileName, false, m_editor.OutputEncoding);
                ShowStatusMessage(m_transformingMessage, MessagePriority.Normal, true);
                Xslt.Transform(document, arguments, writer, null);
                writer.Close();

                // After an export, the document is marked saved under the exported file name, just
                // as after a plain save.
                m_editor.DocumentName = fileName;
                if (m_editor.UndoManager != null)
                {
                    m_editor.UndoManager.DocumentSaved(document, fileName);
                }
                RecentFileCommand.AddRecentFile(m_editor.Settings, fileName, 0);
                ShowStatusMessage(string.Format(m_exportedMessage, fileName), MessagePriority.Normal, true);
                // Returning here skips the plain XML save below.
                return;
            }

            XmlTextWriter xmlWriter = new XmlTextWriter(fileName, m_editor.OutputEncoding);
            // Plain saves are indented four spaces per level.
            xmlWriter.Formatting = Formatting.Indented;
            xmlWriter.Indentation = 4;
            document.Save(xmlWriter);
            xmlWriter.Close();

            m_editor.DocumentName = fileName;
            if (m_editor.UndoManager != null)
            {
                m_editor.UndoManager.DocumentSaved(document, fileName);
            }
            RecentFileCommand.AddRecentFile(m_editor.Settings, fileName, 0);
            ShowStatusMessage(string.Format(m_savedMessage, fileName), MessagePriority.Normal, true);
        }

        /// <summary>
        /// Hook onto the menu determined from the extension's configuration settings
        /// </summary>
        public virtual bool MenuItemInit(IEditor editor, ref MenuItem item)
        {
            // Hooks HandleMenuPopup to the parent menu's popup, so the Enabled state is recomputed
            // each time that menu opens.
            Utility.AddRemoveParentMenuPopupHandler(item, new EventHandler(HandleMenuPopup), false);
            m_items.Add(item);
            return true;
        }

        /// <summary>
        /// enables the menu items only when a document has focus
        /// </summary>
        protected virtual void HandleMenuPopup(object sender, EventArgs args)
        {
            // The same state is applied to every registered item.
            bool enabled = m_editor.DocumentWithFocus != null;

            foreach (MenuItem item in m_items)
            {
                item.Enabled = enabled;
            }
        }

        /// <summary>
        /// Handler for ICommandLineCommand.CommandLineInvoke method.
        /// </summary>
        /// <param name="arg">file name to save to</param>
        /// <returns>true if an error occurred</returns>
        public virtual bool CommandLineInvoke(string arg)
        {
            // Returns false on success, including when there is no document or root to save; any
            // exception returns true and is not reported.
            try
            {
                XmlDocument document = m_editor.DocumentWithFocus;
                if (document != null)
                {
                    XmlNode root = document.DocumentElement;
                    if (root != null)
                    {
                        SaveFile(arg, root);
                    }
                }
                return false;
            }
            catch
            {
                return true;
            }
        }

        private void ShowStatusMessage(string message, MessagePriority priority, bool doEvents)
        {
            Utility.ShowStatusMessage(m_editor, message, priority, doEvents);
        }

        /// <summary>
        /// transform loaded on first use from the configuration data
        /// </summary>
        public XslTransform Xslt
        {
            // The transform is loaded from the configuration only on first access, and that result
            // is reused afterwards, even when it is null.
            get
            {
                if (!m_xsltLoaded)
                {
                    m_xslt = Utility.LoadTransform(m_editor, m_configurationData);
                    m_xsltLoaded = true;
                }
                return m_xslt;
            }
        }
    }
}
