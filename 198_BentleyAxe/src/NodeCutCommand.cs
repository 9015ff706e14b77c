using System.Xml;
using System.Windows.Forms;

namespace Bentley.Axe
{
    /// <summary>
    /// Cuts the selected node from the navigator model to the clip board and deletes the node from the model
    /// This extends the NodeDeleteCommand
    /// </summary>
    /// <example> 
    /// Cuts XML of selected node from navigator model to clip board. <code>
    /// <![CDATA[
    /// <Extension  menu='&Edit.&Cut' popup='&Cut' enable-mask='boolean(parent::*)' show-mask=' ' command-name=' ' shortcut='CtrlX' /> 
    /// ]]>
    /// </code> 
    /// </example>
    [ConfigurationTemplate("<Extension  menu='&amp;Edit.&amp;Cut' popup='&amp;Cut' enable-mask='boolean(parent::*)' show-mask=' ' command-name=' ' shortcut='CtrlX' /> ")]
    [BriefDescription("Cuts XML of selected node from navigator model to clip board.")]

    public class NodeCutCommand : NodeDeleteCommand
    {
        /// <summary>
        /// Create a new instance of <see cref="NodeCutCommand"/>
        /// </summary>
        public NodeCutCommand()
        {
        }

        /// <summary>
        /// Invokes execution of the command
        /// </summary>
        /// <param name="node">Navigator.Selection node, this is the node that was clicked</param>
        override public Control Invoke(ISelection node)
        {
            // The clipboard is set before the base delete runs, since deleting detaches the node
            // from the model.
            if (node != null && node.XmlNode != null)
            {
                Clipboard.SetDataObject(node.XmlNode.OuterXml);
            }
            // Deletion runs even when there is nothing to copy; the base command applies its own
            // checks.
            base.Invoke(node);
            return null;
        }
    }
}
