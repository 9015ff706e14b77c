namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// Defines a method that will handle a <see cref="DataGrid.RowSelect"/> event.
    /// </summary>
    /// <param name="senderIn">The source of the event.</param>
    /// <param name="eventArgsIn">The <see cref="DataGridRowSelectEventArgs" /> instance containing the event data.</param>
    public delegate void DataGridRowSelectEventHandler(object senderIn, DataGridRowSelectEventArgs eventArgsIn);
}
