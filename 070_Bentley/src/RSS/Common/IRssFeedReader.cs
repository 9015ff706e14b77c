/*
 * Feed reader contract: initialize, process feeds, and report results through an event.
 */
using System;

namespace Bentley.RSS.Common
{
    public interface IRssFeedReader
    {
        void InitializeRSS();

        void ProcessRSSFeeds();

        event EventHandler<RSSEventArgs> OnRSSFeedProcessEventHandler;
    }
}
