using System;
using System.Collections;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Tells the listeners of a list which kind of change happened and to which items (row
    /// indices, or the entries themselves for entry collections).
    /// </summary>
    public class ItemsChangedEventArgs : EventArgs
    {
        public ItemsChangedEventArgs(ItemChangeType changeType, IList itemIndices)
        {
            ItemChangeType = changeType;
            ItemIndices = itemIndices;
        }

        public ItemChangeType ItemChangeType { get; private set; }

        public IList ItemIndices { get; private set; }
    }
}
