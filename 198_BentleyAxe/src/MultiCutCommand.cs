using System;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Security.Permissions;

namespace Bentley.Axe
{
    /// <summary>
    /// MultiCutCommand cuts nodes under the viewer into the clipboard
    /// </summary>
    [BriefDescription("Cuts XML of selected viewer nodes from navigator model to clip board.")]
    [ConfigurationTemplate(
        "<Extension " +
        " view-menu=' '" +
        " view-popup=' '" +
        " enable-mask=' '" +
        " show-mask=' '" +
        " command-name=' '" +
        " shortcut=' ' /> ")]
    public class MultiCutCommand : NodeDeleteCommand
    {
        /*
        * CONSTRUCT/DESTRUCT
        */

        /// <summary>
        /// constructor
        /// </summary>
        public MultiCutCommand() : base()
        {
        }

        /// <summary>
        /// Handler for INodeCommand.Invoke method.
        /// </summary>
        /// <param name="node">currently selected node, is null if command is from main menu</param>
        /// <returns>can return a Control that will be displayed in place of the current window (multidocument), or null</returns>
        public override Control Invoke(ISelection node)
        {
            if (node.ViewSelection == null)
            {
                return null;
            }

            try
            {
                // Collects the text of each node before it is deleted, so the clipboard holds
                // everything cut.
                string final = "";	// string to send to clipBoard
                // Start at the end of the collection since each individual "delete" causes the Navigator to remove the
                // selection(s) from the Collection.
                for (int i = node.ViewSelection.Count - 1; i >= 0; i--)
                {
                    ISelection invokedNode = (ISelection)node.ViewSelection[i];

                    if (invokedNode.XmlNode != null)
                    {
                        final = invokedNode.XmlNode.OuterXml + final;

                        // Each node is deleted through the base command, so read-only nodes and
                        // masks still apply, though their text is still copied.
                        base.Invoke(invokedNode);
                        Clipboard.SetDataObject(final);
                    }
                }

                // Assigning the selection to itself makes the editor refresh after the deletions.
                Editor.Selection = Editor.Selection;
            }
            catch (Exception exception)
            {
                Editor.ReportException(new Exception("Cut Failed", exception));
            }

            return null;
        }
    }
}
