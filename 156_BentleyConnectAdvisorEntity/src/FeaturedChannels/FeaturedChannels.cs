using System.Collections.Generic;

namespace Bentley.Connect.Advisor.Entity.FeaturedChannels
{
    /// <summary>
    /// A YouTube channels answer with the branding settings part: the channels that a channel features.
    /// </summary>
    public class FeaturedChannels
    {
        public List<FeaturedChannelItem> items { get; set; }
    }

    public class FeaturedChannelItem
    {
        public string id { get; set; }
        public BrandingSettings brandingSettings { get; set; }
    }

    public class BrandingSettings
    {
        public BrandingChannel channel { get; set; }
    }

    public class BrandingChannel
    {
        public string title { get; set; }
        public List<string> featuredChannelsUrls { get; set; }
    }
}
