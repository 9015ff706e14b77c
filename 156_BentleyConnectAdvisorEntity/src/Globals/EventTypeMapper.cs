/*
 * Maps event sub-categories to one of four main categories (Bentley Event, Webinar, Seminar,
 * Industry Event) using a static dictionary filled by InitializeEventTypeMap. Until that method
 * runs, getEventMainCategory echoes its input unchanged.
 */
using Common.Logging;
using System;
using System.Collections.Generic;

namespace Bentley.Connect.Advisor.Entity.Globals
{
    public static class EventTypeMapper
    {
        private static Dictionary<string, string> s_eventTypeMap = null;

        private static ILog Logger = LogManager.GetLogger(typeof(EventTypeMapper));

        public static void InitializeEventTypeMap()
        {
            // A fresh dictionary is built on each call, so calling again replaces the map instead
            // of adding duplicate keys.
            s_eventTypeMap = new Dictionary<string, string>();
            s_eventTypeMap.Add("Bentley CONNECTION", "Bentley Event");
            s_eventTypeMap.Add("Bentley LEARNing Conference", "Bentley Event");
            s_eventTypeMap.Add("Year in Infrastructure", "Bentley Event");
            s_eventTypeMap.Add("Webinar", "Webinar");
            s_eventTypeMap.Add("SIGs", "Webinar");
            s_eventTypeMap.Add("Academic", "Webinar");
            s_eventTypeMap.Add("Seminar", "Seminar");
            s_eventTypeMap.Add("Channel Partner", "Industry Event");
            s_eventTypeMap.Add("Conference", "Industry Event");
            s_eventTypeMap.Add("User Group", "Industry Event");
        }

        public static string getEventMainCategory(string eventSubCategory)
        {
            string eventMainCategory = string.Empty;
            try
            {
                if (s_eventTypeMap != null)
                {
                    // Uses the default case-sensitive comparer, so "webinar" misses; on a miss
                    // TryGetValue sets the out value to null, which the fallback below catches.
                    s_eventTypeMap.TryGetValue(eventSubCategory, out eventMainCategory);
                }

                //even if no Category found, return the input string Sub category as category
                if (string.IsNullOrEmpty(eventMainCategory))
                {
                    // For example, "SIGs" gives "Webinar", while an unmapped "Trade Show" comes
                    // back as "Trade Show".
                    eventMainCategory =  eventSubCategory;
                }
            }
            catch (Exception ex)
            {
                // Once the map is loaded, a null sub-category throws ArgumentNullException in
                // TryGetValue; the exception is logged here and not rethrown.
                Logger.Error("Error in getEventMainCategory function", ex);
            }

            return eventMainCategory;
        }
    }
}
