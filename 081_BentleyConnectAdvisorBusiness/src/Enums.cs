namespace Bentley.Connect.Advisor.Business
{
    /// <summary>
    /// Enumerations of the business layer.
    /// </summary>
    public static class Enums
    {
        /// <summary>
        /// Where the in-house hosted content cache is taken from: the advisor feed alone (the cache is cleared and
        /// rebuilt), or the feed with the cached results kept.
        /// </summary>
        public enum DataSource
        {
            ADVISOR_FEED_ONLY,
            ADVISOR_FEED_THEN_MMS_ARSN
        }
    }
}
