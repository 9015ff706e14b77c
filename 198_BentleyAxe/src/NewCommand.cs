using System;
using System.Xml;
using System.IO;
using System.Windows.Forms;
namespace Bentley.Axe
{
    /// <summary>
    /// Creates a new document in the editor and you can specify a template for the document
    /// </summary>
    /// <example>
    /// A new document is created with the seed attribute as the configuration points to the file
    ///  EmptyDoc.xml <code>
    /// <![CDATA[
    /// <Extension  menu='&File.&New' seed='EmptyDoc.xml' /> 
    /// ]]>
    /// </code> 
    /// </example>
    [ConfigurationTemplate("<Extension  menu='&amp;File.&amp;New' seed=' ' /> ")]
    [BriefDescription("Create a new configuration in the editor (close current, if one is open).")]
    public class NewCommand : INodeCommand, IMenuItemInitializer, ICommandLineCommand
    {
        //
        // Constants
        //

        protected const string SEED_ATTRIBUTE = "seed";
        
        //
        // Fields
        //

        private XmlDocument m_seedDocument;             // seed xml
        private XmlElement m_configurationData;         // save initialization data    
        private IEditor m_editor;                       // editor to be used in methods

        protected IEditor Editor
        {
            get { return m_editor; }
            set { m_editor = value; }
        }
             
        //
        // Constructors
        //
        
        /// <summary>
        /// Create a new instance of <see cref="NewCommand"/>
        /// </summary>
        public NewCommand()
        {
        }

        //
        // Methods
        //
        
        /// <summary>
        /// Init the command - called by the editor before any commands are invoked
        /// </summary>
        /// <param name="editor">reference to the editor, used for reporting exceptions</param>
        /// <param name="configurationData">The command configuration data</param>
        public virtual void Init(IEditor editor, XmlElement configurationData)
        {
            m_editor = editor;                    // keep editor for command

            // keep configuration data for later actions
            m_configurationData = configurationData;

            m_seedDocument = new XmlDocument();    // Create the seed XML Document

            // load the seed document, required to create new documents
            if (m_configurationData.Attributes[SEED_ATTRIBUTE] == null)
            {
                // Without a seed attribute every new document starts as a single empty element, so
                // a document always has a root.
                m_seedDocument.LoadXml("<empty/>");     // seed doc not configured
            }
            else
            {
                string seed = m_configurationData.Attributes[SEED_ATTRIBUTE].Value;   
                // The editor resolves the seed relative to the configuration and may hand back
                // either a file name or an open stream, so both forms are handled below.
                object input = editor.GetFile(seed, configurationData);	// relative path and just data or a stream
                if (input != null)
                {
                    // Any other kind of returned object matches neither branch and leaves the seed
                    // document empty, which makes the OuterXml copied later an empty string.
                    if (input is string)
                    {
                        m_seedDocument.Load((string)input);			// seed document filename
                    }
                    else if (input is Stream)
                    {
                        m_seedDocument.Load((Stream)input);			// seed document stream
                    }
                }
                else
                {
                    // A seed that cannot be resolved falls back to the same empty root element as
                    // a missing attribute.
                    m_seedDocument.LoadXml("<empty/>");
                }
            }
        }
        
        /// <summary>
        /// This creates a new document within the editor based on the seed document
        /// </summary>
        private void NewDocument()
        {
            XmlDocument newDocument = new XmlDocument();
            // The seed is reparsed from its text on every call, so each new document is
            // independent and edits never reach the seed or earlier documents.
            newDocument.LoadXml(m_seedDocument.OuterXml);   // we copy to the new document
            m_editor.Add(newDocument);
        }

        /// <summary>
        /// This is called whenever the command is invoked. If the command is part of a menu
        /// then the menu item HandleClick method calls Invoke.
        /// </summary>
        /// <inherit/>
        public virtual Control Invoke(ISelection node)
        {
            try
            {
                NewDocument();
            }
            catch (Exception ex)
            {
                // Failures are reported to the editor rather than thrown, so a menu click never
                // propagates an exception.
                m_editor.ReportException(ex);
            }
            return null;
        }

        /// <summary>
        /// Called as part of the MenuItem.Click event processing. Simply calls the Invoke method.
        /// </summary>
        /// <param name="sender">The MenuItem that is the sender of the click</param>
        /// <param name="args">Event argument for the click event</param>
        protected virtual void HandleClick(Object sender, EventArgs args)
        {
            // Menu clicks carry no selection, which NewDocument does not need.
            Invoke(null);
        }

        /// <summary>
        /// This is called when the menu item is first created, it hooks in for Click events.
        /// </summary>
        /// <param name="editor">Reference to the current editor.</param>
        /// <param name="item">Reference to the item that has just been created.</param>
        /// <returns>False if the menu item and its children are always visible, otherwise true.</returns>
        public virtual bool MenuItemInit(IEditor editor, ref MenuItem item)
        { 
            item.Click += new System.EventHandler(HandleClick);
            // Returning false tells the editor this item does not depend on the selection for
            // visibility.
            return false;
        }

        /// <summary>
        /// Invokes creation of new document from command line
        /// </summary>
        /// <param name="arg">Command line argument passed to application</param>
        /// <returns>Value indicating whether or not the program should exit.</returns>
        public bool CommandLineInvoke(string arg)
        {
            try
            {
                // Returning false keeps the program running after a successful creation.
                NewDocument();
                return false;
            }
            catch
            {
                // Any failure asks the program to exit, since there is no document to show.
                return true;
            }
        }


    }
}
