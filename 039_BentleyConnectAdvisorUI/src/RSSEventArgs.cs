/*
 * Event payload that carries a collection of RSS items to handlers. The constructor stores the
 * given collection reference, and ItemList returns that same reference.
 */
using System;

namespace Bentley.Connect.Advisor.UI
{
    using Bentley.Connect.Advisor.Entity;

    public class RSSEventArgs : EventArgs
    {
        private AsyncObservableCollection<RSSItem> m_rssItemList;

        public RSSEventArgs(AsyncObservableCollection<RSSItem> rssItemList)
        {
            m_rssItemList = rssItemList;
        }

        public AsyncObservableCollection<RSSItem> ItemList
        {
            get
            {
                return m_rssItemList;
            }
        }
    }
}
