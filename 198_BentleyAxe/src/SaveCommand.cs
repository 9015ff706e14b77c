using System;
using System.Xml;
using System.Windows.Forms;
namespace Bentley.Axe
{
    /// <summary>
    /// Command that saves node data to a file using an XSLT transformation if specified.
    /// XSLT defaults to "identity" transform if not specified.
    /// </summary>
    /// <remarks>
    /// XSLT files and output files can be specified as relative or absolute; relative
    /// file specifications are relative to the editor configuration file.
    /// </remarks>
    /// <example>
    /// Saves the current data to a file specified by user. <code>
    /// <![CDATA[
    /// <Extension  menu=' ' popup=' ' xslt=' ' filter=' ' /> 
    /// ]]>
    ///  </code>
    ///  Changed to only save the root element.</example>
    [ConfigurationTemplate("<Extension  menu=' ' popup=' ' xslt=' ' filter=' ' /> ")]
    [BriefDescription("Save data to file; optionally uses XSLT to tranform the data.")]
    public class SaveCommand : XsltExportCommand, IToolBarButtonInitializer
    {
        /// <summary>
        /// Create a new instance of <see cref="SaveCommand"/>
        /// </summary>
        public SaveCommand()
            : base()
        {
        }
        private XmlElement m_configurationData;         // save initialization data    
        private IEditor m_editor;                       // editor to be used in methods

        /// <summary>
        /// Init the XMLContentCommand
        /// </summary>
        /// <param name="editor">reference to the editor</param>
        /// <param name="configurationData">The command configuration data</param>
        public override void Init(IEditor editor, XmlElement configurationData)
        {
            // keep configurable data for lated
            m_configurationData = configurationData;
            // keep editor reference
            m_editor = editor;

            // call base method so that rest of data is saved
            base.Init(editor, configurationData);
        }

        /// <summary>
        /// Called when command (menu) invoked, passes control to base class after specifying
        /// the actual data to transform.
        /// If no filename, Save As...
        /// </summary>
        public override Control Invoke(ISelection node)
        {
            // Only the document with focus is saved, whatever the selection passed in.
            XmlDocument docToSave = m_editor.DocumentWithFocus;
            if (docToSave == null) 
            {
                return null;
            }
            XmlNode currentNode = docToSave.DocumentElement;
            if (currentNode == null)
            {
                return null;
            }

            string filename = m_editor.DocumentName;

            try
            {
                // A document with no name yet goes through the base command's save-as path.
                if (filename == null || filename.Length == 0)
                {
                    base.Invoke(node);    // call save as for parent class
                }
                else
                {
                   // The root element is saved rather than the whole document node.
                   SaveFile(filename, currentNode);
                }
            }
            catch (Exception ex)
            {
                m_editor.ReportException(new Exception("Save Failed", ex));
            }

            return null;
        }

        /// <summary>
        /// Override base class handler to use common code to enable/disable items.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected override void HandleMenuPopup(object sender, System.EventArgs args)
        {
            bool visible = false;
            try
            {
                if (m_editor.DocumentWithFocus == null)
                {
                    return;
                }
                if (m_editor.UndoManager != null)
                {
                    // Without an undo manager a modification cannot be detected, so any focused
                    // document counts as saveable.
                    if (!m_editor.UndoManager.IsModified(m_editor.DocumentWithFocus))
                    {
                        return;
                    }
                }
                visible = true;
            }
            catch (Exception ex)
            {
                m_editor.ReportException(new Exception("Error occurred while preparing menu.", ex));
            }
            finally
            {
                // Runs in finally so the items are updated on every path; the early returns leave
                // them disabled.
                foreach (MenuItem item in MenuItems)
                {
                    item.Enabled = visible;
                }
            }
        }

        private ToolBarButton m_button;
        /// <summary>
        /// Initialize specialized toolbar button.
        /// </summary>
        /// <param name="editor"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool ToolBarButtonInit(IEditor editor, ref ToolBarButton item)
        {
            // Save the item as a member
            m_button = item;
            if (item == null)
            {
                // Returning true when there is no button to set up.
                return true;
            }
            // Initialize button state
            m_button.Enabled = (m_editor.DocumentWithFocus != null);
            // Detect modifications
            if (m_editor.UndoManager != null)
            {
                m_editor.UndoManager.StateChanged += new DocumentStateChanged(HandeUndoManagerStateChanged);
            }
            // Detect added and removed documents
            m_editor.AfterAdd += new AfterAddHandler(HandleEditorAfterAdd);
            m_editor.AfterRemove += new AfterRemoveHandler(HandleEditorAfterRemove);
            return false;
        }

        private void HandeUndoManagerStateChanged(IUndoManager undoManager, XmlDocument document, bool modified)
        {
            if (m_button == null)
            {
                return;
            }
            if (m_editor.DocumentWithFocus == null)
            {
                m_button.Enabled = false;
                return;
            }
            // State changes from documents without focus must not change the button, which
            // reflects the focused document.
            if (document != m_editor.DocumentWithFocus)
            {
                // Ignore events from other documents
                return;
            }
            // Can save if the current document is modified
            m_button.Enabled = modified;
        }

        private void HandleEditorAfterAdd(IEditor sender, XmlDocument newDocument)
        {
            // Enable the button
            if (m_button != null && m_editor.UndoManager != null)
            {
                // A newly added document enables the button only if it already counts as modified.
                m_button.Enabled = m_editor.UndoManager.IsModified(newDocument);
            }
        }

        private void HandleEditorAfterRemove(IEditor sender, XmlDocument oldDocument)
        {
            // Disable the button
            if (m_button != null)
            {
                // After any removal the button is disabled until a later state change enables it
                // again.
                m_button.Enabled = false;
            }
        }
    }
}
