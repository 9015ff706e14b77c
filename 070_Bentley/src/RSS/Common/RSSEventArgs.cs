/*
 * Carries the list of RSS items passed along with an event, stored as given at construction and
 * exposed read-only through ItemList.
 */
using System;
using System.Collections.Generic;

namespace Bentley.RSS.Common
{
    public class RSSEventArgs : EventArgs
    {
        private List<RSSItem> m_itemList;

        public RSSEventArgs(List<RSSItem> itemList)
        {
            m_itemList = itemList;
        }

        public List<RSSItem> ItemList
        {
            get { return m_itemList; }
        }
    }
}
