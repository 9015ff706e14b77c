/*
 * Classifies feed URLs into ContentType values and shortens titles and descriptions for display.
 * Both shortening methods replace each HTML tag with a space, collapse whitespace runs to one
 * space, cut text longer than the limit and append "...", then trim; they differ only in where the
 * cut falls.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Text.RegularExpressions;

namespace Bentley.Connect.Advisor.Entity.Globals
{
    public static class StringHelper
    {
        /// <summary>
        /// Calculates the content type based on url
        /// </summary>
        /// <param name="url">Url</param>
        /// <returns>enum, of type, ContentType</returns>
        public static ContentType GetContentType(string url)
        {
            // An exact, case-sensitive match on the news URL wins first, then any URL containing
            // the communities host; every other URL, including an empty one, becomes RapidFeeds,
            // and a null url throws NullReferenceException.
            if (url.Equals(Constants.newsAndAnnouncementsUrl))
                return ContentType.News;
            else if (url.Contains(Constants.communitiesHostUrl))
                return ContentType.Communities;
            else
                return ContentType.RapidFeeds;
        }

        /// <summary>
        /// Returns the restricted length description with dots added
        /// </summary>
        /// <param name="rawString">Description</param>
        /// <param name="restrictedLength">restricted length</param>
        /// <returns>Restricted description</returns>
        public static string GetRestrictedString(string rawString, int restrictedLength)
        {
            if (string.IsNullOrEmpty(rawString))
                return string.Empty;

            string htmlTagRegularExpression = @"(<[^>]+>)";
            Regex htmlGexReplace = new Regex(htmlTagRegularExpression);
            string modifiedString = htmlGexReplace.Replace(rawString, " ");

            modifiedString = System.Text.RegularExpressions.Regex.Replace(modifiedString, @"\s+", " ", RegexOptions.Multiline);

            if (modifiedString.Length > restrictedLength)
            {
                // Moves the cut to the first space or punctuation at or after restrictedLength so
                // no word is split: "Hello world again" with limit 8 finds the space at index 11
                // and gives "Hello world...". With no break after the limit the cut stays at
                // restrictedLength, so results can exceed the limit, and a negative limit throws
                // ArgumentOutOfRangeException.
                int l = modifiedString.IndexOfAny(new char[] { ' ', ',', '.', ':', ';', '\r', '\n' }, restrictedLength);
                l = l == -1 ? restrictedLength : l;
                modifiedString = modifiedString.Substring(0, modifiedString.Length < l ? modifiedString.Length : l) + "...";
            }
            return modifiedString.Trim();
        }

        public static string GetRestrictedTitle(string rawString, int restrictedLength)
        {
            if (string.IsNullOrEmpty(rawString))
                return string.Empty;

            string htmlTagRegularExpression = @"(<[^>]+>)";
            Regex htmlGexReplace = new Regex(htmlTagRegularExpression);
            string modifiedString = htmlGexReplace.Replace(rawString, " ");

            modifiedString = System.Text.RegularExpressions.Regex.Replace(modifiedString, @"\s+", " ", RegexOptions.Multiline);

            if (modifiedString.Length > restrictedLength)
            {
                // Cuts exactly at restrictedLength even mid-word: "Hello world again" with limit 8
                // gives "Hello wo...".
                modifiedString = modifiedString.Substring(0, modifiedString.Length < restrictedLength ? modifiedString.Length : restrictedLength) + "...";
            }
            return modifiedString.Trim();
        }
    }
}
