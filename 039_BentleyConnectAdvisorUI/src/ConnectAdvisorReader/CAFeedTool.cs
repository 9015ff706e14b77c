namespace Bentley.Connect.Advisor.UI.ConnectAdvisorReader
{
    /// <summary>
    /// The advisor reader's name for the feed tool: the category, region and version rules of RssFeedTool, which
    /// CAFeedReader and the view model call under this name.
    /// </summary>
    public class CAFeedTool : RssFeedTool
    {
    }
}
