/*
 * Fetches a JSON list of events from a URL and returns the ones dated from today through the next
 * 60 days, each with its event type added to its categories. One shared instance is handed out
 * through a lock-guarded property. If the network check fails, an empty list comes back and no
 * request is made. Request or parse errors are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.Model;
using Bentley.Connect.Advisor.UI.Properties;
using Newtonsoft.Json;

namespace Bentley.Connect.Advisor.UI.DataProviders
{
    public class EventsDataProvider
    {
        private static readonly object padlock = new object();
        private static EventsDataProvider instance = null;
        public static EventsDataProvider Instance
        {
            get
            {
                // The lock makes the null check and the creation one step, so threads that ask at
                // the same moment still share a single instance.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new EventsDataProvider();
                    }

                    return instance;
                }
            }
        }

        public List<CommonItem> DeserializeFromUrl(string eventsUrl)
        {
            List<CommonItem> toReturn = new List<CommonItem>();
            if (!Utilities.IsNetworkAvailable(false))
            {
                CALogger.Instance.Error("Network is not available, unable to ping www.bentley.example");
                // The caller gets an empty list here, the same result as a feed with no upcoming
                // events.
                return toReturn;
            }

            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    string userAgentString = "Bentley-CONNECT-WinClient/9.99.99.99 (Windows NT 6.2; Win64)";
                    httpClient.DefaultRequestHeaders.Add("User-Agent", userAgentString);
                    httpClient.DefaultRequestHeaders.Add("Accept-Language", "en");
                    // The setting is in seconds and the TimeSpan takes milliseconds, so a setting
                    // of 30 gives 30000 ms.
                    httpClient.Timeout = new TimeSpan(0, 0, 0, 0, Utilities.TimeoutForWebServicesInSeconds * 1000);
                    // Reading Result blocks the calling thread until the response and its body
                    // have arrived.
                    var getResponse = httpClient.GetAsync(eventsUrl).Result;
                    var eventsJson = getResponse.Content.ReadAsStringAsync().Result;
                    if (SmartAdvisorInformation.IsDeveloperMode)
                    {
                        CALogger.Instance.Debug("DeserializeFromFile for Events returned: " + eventsJson);
                    }

                    // A null or empty body skips parsing and leaves the list empty.
                    if (!string.IsNullOrEmpty(eventsJson))
                    {
                        List<EventItem> eventList = JsonConvert.DeserializeObject<List<EventItem>>(eventsJson);

                        // The date window is inclusive at both ends: an event dated today or 60
                        // days out is kept, while one 61 days out is dropped. Contains skips
                        // events already added, using EventItem's equality.
                        foreach (EventItem eventItem in eventList)
                        {
                            /// To fetch events in future, we need to rule out past events. 
                            /// This also has the advantage of not having to show existing links that have "expired", for cases when the events list goes missing
                            if (eventItem.Date >= DateTime.Now.Date)
                            {
                                /// Display only events from today to next 60 days.
                                if (eventItem.Date <= DateTime.Now.Date.AddDays(60) && !toReturn.Contains(eventItem))
                                {
                                    if (!string.IsNullOrEmpty(eventItem.EventType))
                                    {
                                        // Only a non-blank type is trimmed and added, so no empty
                                        // category is created.
                                        eventItem.Categories.Add(eventItem.EventType.Trim());
                                    }

                                    toReturn.Add(eventItem);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("Unable to deserialize events from url : " + Constants.EventsUrl + e.Message);
                // The rethrow passes the failure to the caller after logging, instead of returning
                // a partial list.
                throw;
            }

            return toReturn;
        }
    }
}
