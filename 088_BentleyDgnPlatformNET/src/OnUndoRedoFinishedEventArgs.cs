using System;

namespace Bentley.DgnPlatformNET
{
/// <summary>
/// The event argument object sent with TransactionManager.OnUndoRedoFinished event
/// </summary> 
    public class OnUndoRedoFinishedEventArgs : System.EventArgs
    {
        //  Private datamembers.
        private bool     m_isUndo;

        //  Constructor.
        internal OnUndoRedoFinishedEventArgs (bool isUndo)
        {
            // Only one flag is kept, so an instance always reports exactly one of undo or redo and
            // never neither.
            m_isUndo = isUndo;
        }

        /// <summary>  Return IsUndo.</summary>
        public bool     IsUndo     { get { return m_isUndo; }}
        /// <summary>  Return IsRedo.</summary>
        public bool     IsRedo     { get { return !m_isUndo; }}

    }; // OnUndoRedoFinishedEventArgs

} // Bentley.DgnPlatformNET
