/*
 * Looks up YouTube data through the YouTube Data API and returns plain lists. Featured channels
 * are read from a raw REST call. A channel ID is found by name and cached in
 * CASessionInformation.YoutubeChannelId. Video lists are mapped to YouTubeItem. The
 * single-argument GetYouTubeVideos first tries a feed from SELRABEXImplementation and falls back
 * to a date-ordered API search. That search resolves the channel through GetYoutubeChannelId, and
 * both methods read and write the same cached ID. The methods fail differently: they return null,
 * return an empty string or list, rethrow, or return null after a timeout.
 */
namespace Bentley.Connect.Advisor.Business.Services
{
    using Bentley.Connect.Advisor.Business.Common;
    using Bentley.Connect.Advisor.Business.Globals;
    using Bentley.Connect.Advisor.Entity;
    using Bentley.Connect.Advisor.Entity.FeaturedChannels;
    using Bentley.Connect.Advisor.Entity.Globals;
    using Bentley.Connect.Advisor.Entity.YouTubeModel;
    using Bentley.Connect.Advisor.Logging;
    using Google.Apis.Services;
    using Google.Apis.YouTube.v3;
    using Google.Apis.YouTube.v3.Data;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;
    using System.Web.Script.Serialization;

    /// <summary>
    /// Youtube Service
    /// </summary>
    public static class CAYouTubeService
    {
        /// <summary>
        /// Gets the featured channels from url.
        /// </summary>
        /// <param name="channelId">The Youtube channel identifier.</param>
        /// <returns>Returns list of featured channel URLs</returns>
        public static List<string> DeserializeYoutubeItemsFromUrl(string channelId)
        {
            try
            {
                using (var client = WebClients.GetHttpClient())
                {
                    // Sets the timeout in milliseconds from a setting given in seconds, so a
                    // setting of 30 gives 30000 ms.
                    client.Timeout = new TimeSpan(0, 0, 0, 0, ConnectAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);
                    List<string> featuredChannels = new List<string>();

                    // Get list of all featured channels
                    var url = string.Format("https://www.googleapis.com/youtube/v3/channels?part=brandingSettings&id={0}&key={1}", channelId, Utilities.GetRandomYoutubeKey());
                    // Blocks on .Result instead of awaiting, so the caller's thread waits for the
                    // whole round trip.
                    HttpResponseMessage response = client.GetAsync(url).Result;
                    String data = response.Content.ReadAsStringAsync().Result;
                    FeaturedChannels channelsJson = new JavaScriptSerializer().Deserialize<FeaturedChannels>(data);
                    // Puts the requested channel ID first, so a successful result always has at
                    // least one entry even when no featured channels exist.
                    featuredChannels.Add(channelId);
                    // Assumes the response has at least one item. An empty or missing items array
                    // throws, and the catch below turns that into a null return.
                    if (channelsJson.items[0].brandingSettings.channel.featuredChannelsUrls != null)
                    {
                        featuredChannels.AddRange(channelsJson.items[0].brandingSettings.channel.featuredChannelsUrls);
                    }

                    return featuredChannels;
                }
            }
            catch (Exception e)
            {
                Logger.OperationError("Deserialize Youtube Items URL", e);
                // Callers must treat null as a failure, which is different from a list holding
                // only the channel ID.
                return null;
            }
        }

        /// <summary>
        /// Gets the youtube channel identifier.
        /// </summary>
        /// <param name="ChannelName">Name of the channel.</param>
        /// <returns></returns>
        public static string GetYoutubeChannelId(string ChannelName)
        {
            string channelId = string.Empty;
            try
            {
                // The ID is searched for at most once per session. Later calls read the cached
                // value, which GetYouTubeVideos may also have set from its feed.
                if (string.IsNullOrEmpty(CASessionInformation.YoutubeChannelId))
                {
                    new PerformanceLogger("GetYoutubeChannelId");
                    YouTubeService youTubeService = new YouTubeService(new BaseClientService.Initializer()
                    {
                        ApiKey = Utilities.GetRandomYoutubeKey(),
                        HttpClientFactory = new ProxySupportedHttpClientFactory()
                    });

                    // Define parameters of request.
                    var searchListRequest = youTubeService.Search.List("snippet");
                    searchListRequest.Q = ChannelName;
                    // Only the first 20 search hits are checked, so a channel that ranks lower is
                    // not found and the default is used instead.
                    searchListRequest.MaxResults = 20;

                    var searchListResponse = searchListRequest.Execute();
                    foreach (var searchResult in searchListResponse.Items)
                    {
                        // Only channel results count, and the first one whose title equals the
                        // name ignoring case wins. For example, searching "MicroStation" matches a
                        // channel titled "microstation".
                        if (searchResult.Id.Kind == "youtube#channel")
                        {
                            if (searchResult.Snippet.Title.Equals(ChannelName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                channelId = searchResult.Snippet.ChannelId;
                                break;
                            }
                        }
                    }

                    // When nothing matches, a fixed default ID from the constants is used, so a
                    // completed search never yields an empty ID.
                    if (channelId == string.Empty)
                    {
                        channelId = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.youtubeDefaultChannelID;
                    }

                    // Caches whatever was chosen, including the default, so a miss is not searched
                    // again this session.
                    CASessionInformation.YoutubeChannelId = channelId;
                }
                else
                {
                    channelId = CASessionInformation.YoutubeChannelId;
                }
            }
            catch (Exception e)
            {
                // The error is logged but not rethrown. The ID is returned as it stood, normally
                // empty, and nothing is cached, so the next call searches again.
                Logger.OperationError("GetYoutubeChannelId", e);
            }
            return channelId;
        }

        /// <summary>
        /// Gets List of latest YouTube videos based on channel  name.
        /// </summary>
        /// <param name="ChannelName"> channel name to get feed</param>
        /// <returns></returns>    
        public static List<YouTubeItem> GetYouTubeVideos(string ChannelName)
        {
            List<YouTubeItem> results = new List<YouTubeItem>();
            new PerformanceLogger("GetYouTubeVideos");
            YouTubeItemList resultItem = new YouTubeItemList();

            // Without a network, this returns an empty list at once instead of throwing.
            if (!Utilities.IsNetworkAvailable(false))
            {
                Logger.Error("Network is not available, unable to ping www.bentley.com");
                return results;
            }
            try
            {
                try
                {
                    // If this feed call or its parsing throws, resultItem keeps the empty instance
                    // created above. That sends control to the API fallback below.
                    resultItem = JsonConvert.DeserializeObject<YouTubeItemList>(SELRABEXImplementation.GetDatafromPSService(ChannelName));
                }
                catch (Exception e)
                {
                    Logger.OperationError("Error to Get YouTube Videos List from Product setting Service", e);
                }
                if (resultItem.YouTubeItems != null && resultItem.YouTubeItems.Count > 0)
                {
                    // Overwrites the session channel ID with the feed's value, so a later
                    // GetYoutubeChannelId call returns it without searching.
                    CASessionInformation.YoutubeChannelId = resultItem.ChannelID;
                    // Caps the feed result at 20 items, matching the API request limit used in the
                    // fallback.
                    results = resultItem.YouTubeItems.Take(20).ToList();
                }
                else
                {
                    YouTubeService youTubeService = new YouTubeService(new BaseClientService.Initializer()
                    {
                        ApiKey = Utilities.GetRandomYoutubeKey(),
                        HttpClientFactory = new ProxySupportedHttpClientFactory()
                    });
                    string channelId = string.Empty;
                    // May return the cached ID, the default ID, or an empty string if the lookup
                    // failed. An empty string leaves the search unscoped to any channel.
                    channelId = GetYoutubeChannelId(ChannelName);

                    // Define parameters of request.
                    var searchListRequest = youTubeService.Search.List("snippet");
                    searchListRequest.MaxResults = 20;
                    searchListRequest.ChannelId = channelId;
                    // Date order puts the newest uploads first.
                    searchListRequest.Order = SearchResource.ListRequest.OrderEnum.Date;

                    var searchListResponse = searchListRequest.Execute();
                    foreach (var searchResult in searchListResponse.Items)
                    {
                        // Results that are not videos, such as playlists or the channel itself,
                        // are skipped, so the list can hold fewer than 20 items.
                        if (searchResult.Id.Kind == "youtube#video")
                        {
                            results.Add(new YouTubeItem
                            {
                                ProductName = searchResult.Snippet.ChannelTitle,
                                Title = searchResult.Snippet.Title,
                                Description = searchResult.Snippet.Description,
                                PublishedDate = searchResult.Snippet.PublishedAt.ToString(),
                                MP4URL = "https://www.youtube.com/watch?v=" + searchResult.Id.VideoId,
                                VideoId = searchResult.Id.VideoId,
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.OperationError("GetYouTubeVideos", e);
                // Unlike the network check, API failures are logged and then rethrown to the
                // caller.
                throw;
            }
            return results;
        }

        /// <summary>
        /// Gets list of latest YouTube videos based on search string.
        /// </summary>
        /// <param name="ChannelId">The channel identifier.</param>
        /// <param name="searchString">The search string.</param>
        /// <returns></returns>
        public static List<YouTubeItem> GetYouTubeVideos(string ChannelId, string searchString)
        {
            // Runs the search on a pool thread, so the wait below can bound how long the caller
            // blocks.
            Task<List<YouTubeItem>> getVideosTask = Task.Run(() =>
            {
                new PerformanceLogger("GetYouTubeVideos");
                List<YouTubeItem> results = new List<YouTubeItem>();

                if (!Utilities.IsNetworkAvailable(false))
                {
                    Logger.Error("Network is not available, unable to ping www.bentley.com");
                    return results;
                }
                try
                {
                    YouTubeService youTubeService = new YouTubeService(new BaseClientService.Initializer()
                    {
                        ApiKey = Utilities.GetRandomYoutubeKey(),
                        HttpClientFactory = new ProxySupportedHttpClientFactory()
                    });

                    // Define parameters of request.
                    var searchListRequest = youTubeService.Search.List("snippet");
                    searchListRequest.Q = searchString;
                    searchListRequest.MaxResults = 20;
                    searchListRequest.ChannelId = ChannelId;
                    // Results are ranked by relevance to searchString within the given channel,
                    // not by date.
                    searchListRequest.Order = SearchResource.ListRequest.OrderEnum.Relevance;

                    var searchListResponse = searchListRequest.Execute();
                    foreach (var searchResult in searchListResponse.Items)
                    {
                        if (searchResult.Id.Kind == "youtube#video")
                        {
                            results.Add(new YouTubeItem
                            {
                                ProductName = searchResult.Snippet.ChannelTitle,
                                Title = searchResult.Snippet.Title,
                                Description = searchResult.Snippet.Description,
                                PublishedDate = searchResult.Snippet.PublishedAt.ToString(),
                                MP4URL = "https://www.youtube.com/watch?v=" + searchResult.Id.VideoId,
                                VideoId = searchResult.Id.VideoId,
                            });
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.OperationError("GetYoutubeVideos", e);
                    throw;
                }

                return results;
            });

            try
            {
                // Waits at most 30 seconds. On a timeout, Wait returns false and the task keeps
                // running in the background, with its eventual result discarded.
                getVideosTask.Wait(30000);
            }
            catch (AggregateException)
            {
                // Already logged inside the task; the faulted status below yields null.
            }
            // Only a completed task yields a list. A timeout or a fault returns null, while no
            // network returns an empty list.
            if (getVideosTask.Status == TaskStatus.RanToCompletion)
            {
                return getVideosTask.Result;
            }
            else
            {
                return null;
            }
        }
    }
}
