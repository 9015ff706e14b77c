using System;
using System.Xml;
using System.Windows.Forms;

namespace Bentley.Axe
{
    /// <summary>
    /// Updates the contents of a node with the XML fetched from a URL.
    /// </summary>
    /// <example>
    /// The menu command will take the value of the href to fetch xml into the node of the current
    /// selected item of the navigator. <code>
    /// <![CDATA[
    /// <Extension  menu='&File.&Update' popup='&Update' view-menu='&File.&Update' view-popup='&Update' enable-mask='@self'  show-mask='boolean(attribute::*)' command-name=' ' href='http://example.org/update.cgi?id=30270/' /> 
    /// ]]>
    ///  </code>
    /// </example>
    [ConfigurationTemplate("<Extension  menu=' ' popup=' ' navigator-menu=' ' navigator-popup=' ' view-menu=' ' view-popup=' ' enable-mask=' ' show-mask=' ' command-name=' ' shortcut=' ' href=' ' select-mask=' ' replace-mask=' ' /> ")]
    [BriefDescription("Updates the contents of a node with the XML fetched from a URL.")]
    public class UpdateNodeFromUrlCommand : INodeCommand
    {
        // Constants
        protected const string HREF_ATTRIBUTE = "href";
        protected const string SELECT_MASK_ATTRIBUTE = "select-mask";
        protected const string REPLACE_MASK_ATTRIBUTE = "replace-mask";

        //Fields
        private IEditor m_editor;
        private XmlNode m_configurationData;

        //Constructors
        /// <summary>
        /// Create a new instance of <see cref="UpdateNodeFromUrlCommand"/>
        /// </summary>
        public UpdateNodeFromUrlCommand()
        {
        }

        //Methods
        /// <summary>
        /// Saves references to the editor and the settings.
        /// </summary>
        /// <param name="editor">Current editor.</param>
        /// <param name="configurationData">Settings for the command.</param>
        public virtual void Init(IEditor editor, XmlElement configurationData)
        {
            m_editor = editor;
            m_configurationData = configurationData;
        }


        /// <summary>
        /// Invokes execution of updating from a URL
        /// </summary>
        /// <param name="node">Navigator.Selection node, this is the node that was clicked</param>
        virtual public Control Invoke(ISelection node)
        {
            if (node == null)
            {
                return null;        // if no node passed in then do nothing, normally already checked in Menu item
            }
            XmlNode currentNode = node.XmlNode;
            if (currentNode == null)
            {
                return null;
            }
            XmlNode parent = currentNode.ParentNode;

            // An attribute has no parent node, so its owner element stands in as the parent.
            if (parent == null && (currentNode is XmlAttribute))
            {
                parent = ((XmlAttribute)currentNode).OwnerElement;     // Find owner of attribute
            }

            if (parent == null)
            {
                return null;        // if there is no parent then there is nothing to update
            }


            try
            {
                // The href is evaluated against the current node, so it can be a fixed address or
                // an XPath built from node values.
                string focusURL = Utility.StringFromXPath(currentNode, m_configurationData.Attributes[HREF_ATTRIBUTE].Value, m_editor);
                // A relative address is resolved against the base URI of the document being
                // edited.
                Uri navURI = new Uri(new Uri(currentNode.OwnerDocument.BaseURI), focusURL, false);

                XmlDocument doc = new XmlDocument();
                XmlTextReader reader = new XmlTextReader(navURI.AbsoluteUri);
                // With no resolver, external entities and DTDs in the fetched XML are not
                // resolved.
                reader.XmlResolver = null;
                doc.Load(reader);

                string selectMask = "*";
                if (m_configurationData.Attributes[SELECT_MASK_ATTRIBUTE] != null)
                {
                    selectMask = m_configurationData.Attributes[SELECT_MASK_ATTRIBUTE].Value;
                }

                XmlDocument docToSave = currentNode.OwnerDocument;

                XmlNode newNode = null;
                // Suspending the undo manager keeps the selection query out of the undo history;
                // the finally block resumes it even when the query throws.
                if (m_editor.UndoManager != null)
                {
                    m_editor.UndoManager.Suspend();
                }
                try
                {
                    // With no select mask the first element child of the fetched document, its
                    // root, supplies the new content.
                    newNode = doc.SelectSingleNode(selectMask, m_editor.NamespaceManager);
                }
                finally
                {
                    if (m_editor.UndoManager != null)
                    {
                        m_editor.UndoManager.Resume();
                    }
                }
                if (newNode != null)
                {
                    // At this point, we have the new node to copy the contents from.
                    if (m_configurationData.Attributes[REPLACE_MASK_ATTRIBUTE] != null)
                    {
                        // replace only on match to mask
                        XmlNodeList nodesToReplace = null;
                        if (m_editor.UndoManager != null)
                        {
                            m_editor.UndoManager.Suspend();
                        }
                        try
                        {
                            nodesToReplace = currentNode.SelectNodes(m_configurationData.Attributes[REPLACE_MASK_ATTRIBUTE].Value, m_editor.NamespaceManager);
                        }
                        finally
                        {
                            if (m_editor.UndoManager != null)
                            {
                                m_editor.UndoManager.Resume();
                            }
                        }
                        // Only the nodes that match the mask are removed; other content stays and
                        // the new content is appended after it.
                        foreach (XmlNode replaceNode in nodesToReplace)
                        {
                            if (replaceNode is XmlAttribute)
                            {
                                ((XmlAttribute)replaceNode).OwnerElement.RemoveAttributeNode(replaceNode as XmlAttribute);
                            }
                            else if (replaceNode.ParentNode != null)
                            {
                                replaceNode.ParentNode.RemoveChild(replaceNode);
                            }
                        }
                    }
                    else
                    {
                        // Remove everything
                        currentNode.RemoveAll();
                    }

                    // Add everything in newNode into old one
                    foreach (XmlAttribute att in newNode.Attributes)
                    {
                        // Imported nodes belong to the edited document; appending a node from the
                        // fetched document directly would throw.
                        currentNode.Attributes.Append((XmlAttribute)docToSave.ImportNode(att, true));
                    }
                    foreach (XmlNode child in newNode.ChildNodes)
                    {
                        currentNode.AppendChild(docToSave.ImportNode(child, true));
                    }
                }
            }
            catch (Exception ex)
            {
                m_editor.ReportException(new Exception("Update Failed", ex));
            }
            return null;
        }
    }    

    
}
