using System.Xml;
using System.Windows.Forms;

namespace Bentley.Axe
{
    /// <summary>
    /// Copies the current node to clip board as text for use in other applications
    /// </summary>
    /// <example>
    /// Copies selected XML text to clip board. <code>
    /// <![CDATA[
    /// <Extension  menu='&Edit.&Copy' popup='&Copy' enable-mask=' ' show-mask=' ' command-name=' ' shortcut='CtrlC' /> 
    /// ]]>
    /// </code> 
    /// </example>
    [BriefDescription("Copies XML of selected navigator node to clip board as text.")]
    [ConfigurationTemplate("<Extension  menu='&amp;Edit.&amp;Copy' popup='&amp;Copy' enable-mask=' ' show-mask=' ' command-name=' ' shortcut='CtrlC' /> ")]

    public class NodeCopyCommand : INodeCommand
    {
        private IEditor m_editor;

        /// <summary>
        /// Create a new instance of <see cref="NodeCopyCommand"/>
        /// </summary>
        public NodeCopyCommand()
        {
        }

        /// <summary>
        /// Save the editor reference.
        /// </summary>
        /// <param name="editor"></param>
        /// <param name="configurationData"></param>
        public virtual void Init(IEditor editor, XmlElement configurationData)
        {
            m_editor = editor;
        }

        /// <summary>
        /// Invokes execution of the command
        /// </summary>
        /// <param name="node">Navigator.Selection node, this is the node that was clicked</param>
        public virtual Control Invoke(ISelection node)
        {
            // Menu enabling normally prevents a null selection, but the command can also be
            // invoked directly.
            if (node == null)
            {
                return null;        // if no node passed in then do nothing, normally already checked in Menu item
            }
            XmlNode currentNode = node.XmlNode;
            if (currentNode != null)
            {
                // Attributes and other nodes both go to the clipboard as their OuterXml text, so
                // an attribute is copied as name="value".
                if (currentNode is XmlAttribute)
                {
                    // Only the text of the attribute is placed on the clipboard, not the attribute
                    // object.
                    Clipboard.SetDataObject(currentNode.OuterXml);
                }
                else
                {
                    Clipboard.SetDataObject(currentNode.OuterXml);
                }
            }
            return null;
        }
    }
}
