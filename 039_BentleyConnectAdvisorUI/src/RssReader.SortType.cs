namespace Bentley.Connect.Advisor.UI
{
    public partial class RssReader : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Each sort key comes in an ascending and a descending variant.
        /// </summary>
        public enum SortType
        {
            ByAuthorAscending,
            ByAuthorDescending,
            ByDateAscending,
            ByDateDescending,
            ByRelevanceAscending,
            ByRelevanceDescending,
            ByTitleAscending,
            ByTitleDescending
        }
    }
}
