using Bentley.Connect.Advisor.Entity.Globals;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    /// <summary>
    /// The HTML providers call the string helpers on the string itself (title.GetSafeString()); these hand on to
    /// BaseHtmlProvider's and 156's StringHelper.
    /// </summary>
    public static class StringExtensions
    {
        public static string GetSafeString(this string inputString) => BaseHtmlProvider.GetSafeString(inputString);

        public static string GetHtmlEncodedString(this string inputString) => BaseHtmlProvider.GetHtmlEncodedString(inputString);

        public static string GetRestrictedString(this string rawString, int restrictedLength) => StringHelper.GetRestrictedString(rawString, restrictedLength);

        public static string GetRestrictedTitle(this string rawString, int restrictedLength) => StringHelper.GetRestrictedTitle(rawString, restrictedLength);
    }
}
