// Stand-in for the YouTube Data API v3 client library (Google.Apis.YouTube.v3, not served): the search list request
// that the advisor makes (part, q, channelId, maxResults, order, type, key) and the fields of its JSON answer that
// it reads, sent through the served Google.Apis client. BaseClientService.Initializer.BaseUri points it at another
// server.
using System.Collections.Generic;
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;
using Google.Apis.YouTube.v3.Data;

namespace Google.Apis.YouTube.v3
{
    public class YouTubeService : BaseClientService
    {
        public YouTubeService(Initializer initializer) : base(initializer)
        {
            Search = new SearchResource(this);
        }

        public SearchResource Search { get; }

        public override IList<string> Features => new string[0];
        public override string Name => "youtube";
        public override string BaseUri => BaseUriOverride ?? "https://youtube.googleapis.com/";
        public override string BasePath => "";
        public override string BatchUri => BaseUri + "batch";
        public override string BatchPath => "batch";
    }

    public class SearchResource
    {
        private readonly IClientService m_service;

        public SearchResource(IClientService service)
        {
            m_service = service;
        }

        public virtual ListRequest List(string part) => new ListRequest(m_service, part);

        public class ListRequest : ClientServiceRequest<SearchListResponse>
        {
            public ListRequest(IClientService service, string part) : base(service)
            {
                Part = part;
                InitParameters();
            }

            public enum OrderEnum
            {
                [StringValue("date")] Date,
                [StringValue("rating")] Rating,
                [StringValue("relevance")] Relevance,
                [StringValue("title")] Title,
                [StringValue("videoCount")] VideoCount,
                [StringValue("viewCount")] ViewCount
            }

            [RequestParameter("part", RequestParameterType.Query)]
            public virtual string Part { get; private set; }

            [RequestParameter("q", RequestParameterType.Query)]
            public virtual string Q { get; set; }

            [RequestParameter("channelId", RequestParameterType.Query)]
            public virtual string ChannelId { get; set; }

            [RequestParameter("maxResults", RequestParameterType.Query)]
            public virtual long? MaxResults { get; set; }

            [RequestParameter("order", RequestParameterType.Query)]
            public virtual OrderEnum? Order { get; set; }

            [RequestParameter("type", RequestParameterType.Query)]
            public virtual string Type { get; set; }

            public override string MethodName => "list";
            public override string HttpMethod => "GET";
            public override string RestPath => "youtube/v3/search";

            protected override void InitParameters()
            {
                base.InitParameters();
                foreach (string name in new[] { "part", "q", "channelId", "maxResults", "order", "type" })
                    RequestParameters.Add(name, new Parameter { Name = name, IsRequired = name == "part", ParameterType = "query" });
            }
        }
    }
}

namespace Google.Apis.YouTube.v3.Data
{
    public class SearchListResponse : IDirectResponseSchema
    {
        [Newtonsoft.Json.JsonProperty("items")]
        public virtual IList<SearchResult> Items { get; set; }

        [Newtonsoft.Json.JsonProperty("nextPageToken")]
        public virtual string NextPageToken { get; set; }

        public virtual string ETag { get; set; }
    }

    public class SearchResult : IDirectResponseSchema
    {
        [Newtonsoft.Json.JsonProperty("id")]
        public virtual ResourceId Id { get; set; }

        [Newtonsoft.Json.JsonProperty("snippet")]
        public virtual SearchResultSnippet Snippet { get; set; }

        public virtual string ETag { get; set; }
    }

    public class ResourceId : IDirectResponseSchema
    {
        [Newtonsoft.Json.JsonProperty("kind")]
        public virtual string Kind { get; set; }

        [Newtonsoft.Json.JsonProperty("videoId")]
        public virtual string VideoId { get; set; }

        [Newtonsoft.Json.JsonProperty("channelId")]
        public virtual string ChannelId { get; set; }

        [Newtonsoft.Json.JsonProperty("playlistId")]
        public virtual string PlaylistId { get; set; }

        public virtual string ETag { get; set; }
    }

    public class SearchResultSnippet : IDirectResponseSchema
    {
        [Newtonsoft.Json.JsonProperty("channelId")]
        public virtual string ChannelId { get; set; }

        [Newtonsoft.Json.JsonProperty("channelTitle")]
        public virtual string ChannelTitle { get; set; }

        [Newtonsoft.Json.JsonProperty("title")]
        public virtual string Title { get; set; }

        [Newtonsoft.Json.JsonProperty("description")]
        public virtual string Description { get; set; }

        [Newtonsoft.Json.JsonProperty("publishedAt")]
        public virtual System.DateTime? PublishedAt { get; set; }

        public virtual string ETag { get; set; }
    }
}
