// Stand-in for the AntiXSS library's HTML sanitizer (HtmlSanitizationLibrary), which no registry serves:
// the called member only, handing the work to the served HtmlSanitizer package.
namespace Microsoft.Security.Application
{
    /// <summary>
    /// Removes from HTML the elements, attributes and URLs that can run script.
    /// </summary>
    public static class Sanitizer
    {
        private static readonly Ganss.Xss.HtmlSanitizer s_sanitizer = new Ganss.Xss.HtmlSanitizer();

        /// <summary>
        /// The safe part of an HTML fragment; null gives an empty string.
        /// </summary>
        public static string GetSafeHtmlFragment(string input)
        {
            if (string.IsNullOrEmpty(input))
                return string.Empty;
            lock (s_sanitizer)
                return s_sanitizer.Sanitize(input);
        }
    }
}
