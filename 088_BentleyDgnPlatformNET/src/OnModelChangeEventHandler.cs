namespace Bentley.DgnPlatformNET
{
/// <summary>
///The event handler for TransactionManager.OnModelChange event.
/// </summary> 
    public delegate void  OnModelChangeEventHandler (object sender, OnModelChangeEventArgs onModelChangeEventArgs);
    /// <summary>
    /// Unlike OnModelChange, this event is raised with a null sender, so handlers must not depend
    /// on the sender argument.
    /// </summary>
    public delegate void  OnUndoRedoFinishedEventHandler (object sender, OnUndoRedoFinishedEventArgs undoRedoFinishedEventArgs);

} // Bentley.DgnPlatformNET
