using System;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Progress of a long grid operation: which operation, whether it starts, goes on or ends,
    /// and how far it is.
    /// </summary>
    public class ProgressUpdateChangedEventArgs : EventArgs
    {
        public ProgressUpdateChangedEventArgs(ProgressOperationType operationType, ProgressUpdateType updateType, int current, int total)
        {
            OperationType = operationType;
            UpdateType = updateType;
            Current = current;
            Total = total;
        }

        public ProgressOperationType OperationType { get; private set; }

        public ProgressUpdateType UpdateType { get; private set; }

        public int Current { get; private set; }

        public int Total { get; private set; }

        /// <summary>Set by a listener to stop the operation.</summary>
        public bool Cancelled { get; set; }
    }
}
