namespace Bentley.EC.Controls {
    using System;

    /// <summary>
    /// ComboBoxTreeExNodeSelectEventHandler is sent when a node is slected in the tree.  It returns the
    /// node that is slected so the app can determine how ot process the node
    /// </summary>
    public delegate void ComboBoxTreeExNodeSelectEventHandler(object senderIn, System.EventArgs eventArgsIn);
}
