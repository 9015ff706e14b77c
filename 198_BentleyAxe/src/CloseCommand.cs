using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Security.Policy;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Xml;
using System.Xml.Xsl;

namespace Bentley.Axe
{
    /// <summary>
    /// CloseCommand lets you save or discard a document in the XML Direct Dialog
    /// </summary>
    [BriefDescription("Close the currently open document.")]
    [ConfigurationTemplate("<Extension " +
        " menu='&amp;File.&amp;Close'" +
        " popup=' '" +
        " navigator-menu=' '" +
        " navigator-popup=' '" +
        " view-menu=' '" +
        " view-popup=' '" +
        " enable-mask=' '" +
        " show-mask=' '" +
        " command-name=' '" +
        " shortcut=' '" +
        " xslt=' ' /> ")]
    public class CloseCommand : XsltExportCommand
    {
        /*
        * STATE
        */

        IEditor m_editor;

        /// <summary>
        /// Title used as the message box caption only when the editor has no main form.
        /// </summary>
        string m_title;

        string m_prompt;

        /*
        * INSTANCE METHODS
        */

        /// <summary>
        /// constructor
        /// </summary>
        public CloseCommand()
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

        /// <summary>
        /// title of dialog
        /// </summary>
        protected string Title
        {
            get { return m_title; }
            set { m_title = value; }
        }

        /// <summary>
        /// dialog prompt
        /// </summary>
        protected string Prompt
        {
            get { return m_prompt; }
            set { m_prompt = value; }
        }

        /// <summary>
        /// Handler to do any necessary INodeCommand setup
        /// </summary>
        /// <param name="editor">provides access to XML Direct Dialog functions</param>
        /// <param name="configurationData">part of the editor configuration data, specific to this extension instance.</param>
        public override void Init(IEditor editor, XmlElement configurationData)
        {
            // Keeps its own editor reference because the base class field is private.
            m_editor = editor;
            m_title = editor.GetExpandedString(Utility.GetAttribute(configurationData, "title", "Document Closing"));
            m_prompt = editor.GetExpandedString(Utility.GetAttribute(configurationData, "prompt", "Document has been modified.  Do you want to save it before closing?"));

            // Hooks BeforeRemove so every removal, from any command, asks to save a modified
            // document first.
            m_editor.BeforeRemove += new BeforeRemoveHandler(HandleRemoveRequest);

            // Base setup runs last and reads the same configuration for the save dialog and
            // stylesheet.
            base.Init(editor, configurationData);
        }

        /// <summary>
        /// Handler for INodeCommand.Invoke method.
        /// </summary>
        /// <param name="node"></param>
        /// <returns>can return a Control that will be displayed in place of the current window (multidocument),</returns>
        public override Control Invoke(ISelection node)
        {
            XmlDocument document = m_editor.DocumentWithFocus;
            if (document == null)
            {
                return null;
            }

            try
            {
                // Remove fires BeforeRemove, so the save prompt and a possible cancel happen
                // inside this call.
                m_editor.Remove(document);
                return null;
            }
            catch (Exception e)
            {
                m_editor.ReportException(e);
            }

            return null;
        }

        /// <summary>
        /// protected handler for removing document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="document"></param>
        /// <param name="cancel"></param>
        protected virtual void HandleRemoveRequest(IEditor sender, ref XmlDocument document, ref bool cancel)
        {
            // Without an undo manager there is no way to tell if the document changed, so it is
            // always treated as modified.
            IUndoManager manager = m_editor.UndoManager;
            bool modified;

            if (manager == null)
            {
                modified = true;
            }
            else
            {
                modified = manager.IsModified(document);
            }

            if (modified)
            {
                string caption;
                if (m_editor.Form != null)
                {
                    caption = m_editor.Form.Text;
                }
                else
                {
                    caption = m_title;
                }

                // The result is stored in the shared LastDialogResult, which the base save also
                // overwrites below.
                LastDialogResult = MessageBox.Show(
                    m_editor.Form,
                    m_prompt,
                    caption,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning);

                // Cancel here tells the editor to keep the document open; No lets removal go ahead
                // without saving.
                if (DialogResult.Cancel == LastDialogResult)
                {
                    cancel = true;
                }
                else if (DialogResult.Yes == LastDialogResult)
                {
                    // Wraps the document being removed as a selection for the save.
                    DocumentSelection selection = new DocumentSelection(document);

                    // The base save writes the document with focus, which may not be the one being
                    // removed.
                    base.Invoke(selection);

                    // Re-checked after the save because the base Invoke stores the save dialog's
                    // result; cancelling that dialog also keeps the document open.
                    if (DialogResult.Cancel == LastDialogResult)
                    {
                        cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Handler for ICommandLineCommand.CommandLineInvoke method.
        /// </summary>
        /// <param name="arg">command line arguments for EXE - passed to ICommandLineCommand.CommandLineInvoke method</param>
        /// <returns>true if an error occurred</returns>
        public override bool CommandLineInvoke(string arg)
        {
            // Returns true only when removal throws.
            bool error = false;

            try
            {
                //   prevent prompt to save from appearing if modified
                m_editor.BeforeRemove -= new BeforeRemoveHandler(HandleRemoveRequest);

                XmlDocument doc = m_editor.DocumentWithFocus;
                if (doc != null)
                {
                    // The prompt handler is detached above, so a modified document is closed
                    // without saving.
                    m_editor.Remove(doc);
                }
            }
            catch
            {
                error = true;
            }
            finally
            {
                //  turn prompting back on
                m_editor.BeforeRemove += new BeforeRemoveHandler(HandleRemoveRequest);
            }
            return error;
        }

        /// <summary>
        /// DocumentSelection is used to pass a document and it's DocumentElement to the XsltExportCommand.Invoke method
        /// </summary>
        protected internal class DocumentSelection : ISelection
        {
            /*
            * STATE
            */

            private XmlNode m_xmlNode;

            /*
            * CONSTRUCT/DESTRUCT
            */

            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="doc">document</param>
            public DocumentSelection(XmlDocument doc)
            {
                // Holds only the root element; the other members return fixed values and ignore
                // assignments.
                m_xmlNode = doc.DocumentElement;
            }


            /*
            * ISELECTION IMPLEMENTATION
            */

            /// <summary>
            /// Data related to the substance of a viewer.
            /// </summary>
            [Category("Appearance"),
            Description("Foreground color for text.")]
            public Color ForeColor
            {
                get
                {
                    return Color.FromKnownColor(KnownColor.Black);
                }
                set
                {
                }
            }

            /// <summary>
            /// Data related to the substance of a viewer.
            /// </summary>
            [Category("Appearance"),
            Description("Background color for text.")]
            public Color BackColor
            {
                get
                {
                    return Color.FromKnownColor(KnownColor.Control);
                }
                set
                {
                }
            }

            /// <summary>
            /// Data related to the substance of a viewer.
            /// </summary>
            [Category("Appearance"),
            Description("Value of text.")]
            public string Text
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }

            /// <summary>
            /// Data related to the substance of a viewer.
            /// </summary>
            [Category("Appearance"),
            Description("Value of text.")]
            public int ImageIndex
            {
                get
                {
                    return 0;
                }
                set
                {
                }
            }

            /// <summary>
            /// Data that is meaningful to an XmlNodeNavigatorControl.
            /// </summary>
            [Category("Data"),
            Description("Associated XmlNode.")]
            public XmlNode XmlNode
            {
                get
                {
                    return m_xmlNode;
                }
            }

            /// <summary>
            /// Data that is meaningful to an XmlNodeViewerControl.
            /// </summary>
            [Category("Data"),
            Description("Selections made by active viewer.")]
            public System.Collections.IList ViewSelection
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }

            /// <summary>
            /// Other data associated with the selection.
            /// </summary>
            [Category("Data"),
            Description("User data.")]
            public object Tag
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }
        }
    }
}
