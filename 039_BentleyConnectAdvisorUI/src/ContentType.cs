/*
 * Enumerates seven kinds of content, numbered consecutively from 0 to 6.
 */
namespace Bentley.Connect.Advisor.UI
{
    public enum ContentType
    {
        Communities = 0,
        LEARN = 1,
        YouTube = 2,
        RapidFeeds = 3,
        News = 4,
        ProductDocumentation = 5,
        Events = 6
    }
}
