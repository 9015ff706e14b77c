namespace Bentley.UI.Controls.WinForms
{
    using System;

    /// <summary>
    /// Defines a method that will handle an action performed on a combo box tree node.
    /// </summary>
    /// <param name="senderIn">The source of the event.</param>
    /// <param name="eventArgsIn">The <see cref="System.EventArgs" /> instance containing the event data.</param>
    public delegate void ComboBoxTreeNodeSelectEventHandler(object senderIn, EventArgs eventArgsIn);
}
