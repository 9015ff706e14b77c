using System;

namespace Bentley.Connect.Advisor.UI.EventArguments
{
    /// <summary>
    /// Represents all event arguments for AddFavorite feature
    /// </summary>
    public class AddFavoriteEventArgs : EventArgs
    {
        /// <summary>
        /// Item type of the favorite item.
        /// </summary>
        public string ItemType;

        /// <summary>
        /// ID of the favorite item.
        /// </summary>
        public string ItemID;
    }
}
