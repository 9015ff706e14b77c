using System;

namespace Bentley.Connect.Advisor.UI.EventArguments
{
    /// <summary>
    /// Represents all event arguments for RemoveItem feature
    /// </summary>
    public class RemoveItemEventArgs : EventArgs
    {
        /// <summary>
        /// The item type
        /// </summary>
        public string ItemType;

        /// <summary>
        /// The identifier
        /// </summary>
        public string ItemID;
    }
}
