using System;
using System.Xml;
using System.Windows.Forms;

namespace Bentley.Axe
{
    /// <summary>
    /// Command to paste the data on the clip board as a child  node of the selected node in the
    /// navigator tree. 
    /// </summary>
    /// <example> 
    /// Pastes XML element from clipboard as a child node of the selected node. <code>
    /// <![CDATA[
    /// <Extension  menu='&Edit.&Paste' popup='&Paste' view-menu='&Edit.&Paste' view-popup='&Paste' enable-mask='boolean(self::*)' show-mask='boolean(self::*)' paste-mask='root/*|root/text()' command-name=' ' shortcut='CtrlV' /> 
    /// ]]>
    ///  </code>
    /// </example>
    [BriefDescription("Pastes XML element from clipboard as a child node of the selected node.")]
    [ConfigurationTemplate("<Extension  menu='&amp;Edit.&amp;Paste' popup='&amp;Paste' view-menu='&amp;Edit.&amp;Paste' view-popup='&amp;Paste' enable-mask='boolean(self::*)' show-mask='boolean(self::*)' paste-mask='root/*|root/text()' command-name=' ' shortcut='CtrlV' /> ")]
    public class PasteChildCommand : INodeCommand
    {
        // Constants
        protected const string MENU_ATTRIBUTE = "menu";
        protected const string POPUP_ATTRIBUTE = "popup";
        private const string PASTE_MASK_ATTRIBUTE = "paste-mask";
        private const string PASTE_TO_PARENT = "paste-to-parent";

        //Fields
        private XmlElement m_configurationData;
        private IEditor m_editor;
        private bool m_pasteToParent;

        //Constructors
        /// <summary>
        /// Create a new instance of <see cref="PasteChildCommand"/>
        /// </summary>
        public PasteChildCommand()
        {
        }

        //Methods
        /// <summary>
        /// Saves the editor reference that is passed in as well as the command data
        /// </summary>
        /// <param name="editor">Editor to be used inside methods</param>
        /// <param name="configurationData">Xml data for the command</param>
        public virtual void Init(IEditor editor, XmlElement configurationData)
        {
            // keep configure data
            m_configurationData = configurationData;

            // keep a reference to the editor
            m_editor = editor;

            // determine if paste is to parent or to selected node
            m_pasteToParent = Utility.GetBoolAttribute(m_configurationData, PASTE_TO_PARENT, false);
        }

        /// <summary>
        /// Does the pasting of content from clip board to nodexml.
        /// </summary>
        /// <param name="xmlNode">Node xml as Xml node which will have content pasted into it</param>
        private void DoPaste(XmlNode xmlNode)
        {
            if (xmlNode == null)
            {
                return;     // do nothing if there is no node
            }
            IDataObject data = Clipboard.GetDataObject();
            string pasteData = null;

            if (data != null)
            {
                // Plain string data is tried first, then the Text format, and only when both are
                // missing is an attribute object looked for.
                pasteData = (string)data.GetData(DataFormats.StringFormat);
                if (pasteData == null)
                { 
                    pasteData = (string)data.GetData(DataFormats.Text);
                }
                if (pasteData == null)
                {
                    // An attribute object on the clipboard is recreated in the target document
                    // because a node cannot be appended across documents.
                    XmlAttribute att = data.GetData("System.Xml.XmlAttribute") as XmlAttribute;
                    if (att != null)
                    {
                        XmlAttribute newAtt = xmlNode.OwnerDocument.CreateAttribute(att.Prefix, att.LocalName, att.NamespaceURI);
                        if (newAtt != null)
                        {
                            newAtt.Value = att.Value;
                            // This assumes the target is an element; other node types have no
                            // attribute collection.
                            xmlNode.Attributes.Append(newAtt);
                            return;
                        }
                    }
                }
            }

            if (pasteData == null)
            {
                return;     // nothing to paste;
            }
            XmlDocumentFragment newNode = xmlNode.OwnerDocument.CreateDocumentFragment();
            // Assigning InnerXml to a fragment accepts several top-level nodes or bare text, so
            // clipboard content without one single root still pastes; malformed XML throws and is
            // reported as a paste failure.
            newNode.InnerXml = pasteData;
            xmlNode.AppendChild(newNode);
        }

        /// <summary>
        /// Invokes paste as child of node in Navigator.Selection
        /// </summary>
        /// <param name="node">Current selected node of navigator. Used to paste clip board contents into the model</param>
        public virtual Control Invoke(ISelection node)
        {
            if (node == null)
            {
                return null;        // if no node passed in then do nothing, normally already checked in Menu item
            }

            XmlNode targetNode = node.XmlNode;
            // The parent of the selection becomes the target, which may be null for a root or for
            // an attribute.
            if (m_pasteToParent && node.XmlNode != null)
            {
                targetNode = node.XmlNode.ParentNode;
            }
            if (targetNode == null)
            {
                return null;
            }

            try
            {
                DoPaste(targetNode);
            }
            catch (Exception ex)
            {
                // The original error is kept as the inner exception under a general message.
                m_editor.ReportException(new Exception("Paste Failed", ex));
            }
            return null;
        }
    }
}
