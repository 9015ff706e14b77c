/*
 * Builds the path of the current user's Links folder with a trailing backslash, using the
 * Favorites\Links layout when the OS major version is 5 and the profile's own Links folder
 * otherwise.
 */
using System;
using Bentley.Select.Shareable.Logging.V1;
using Microsoft.Win32;


namespace Bentley.Select.Shareable
{
    public class ProfileHelper
    {
        public static string GetUserLinksFolderPath()
        {
            int majorVersion = OSInfo.OSMajorVersion;
            string userPath = Environment.ExpandEnvironmentVariables("%UserProfile%");
            if (5 == majorVersion ) // for Windows XP
            {
                userPath = string.Format(@"{0}\Favorites\Links\", userPath);
            }
            else // For Windows 7 or later
            {
                userPath = string.Format(@"{0}\Links\", userPath);
            }
            return userPath;
        }
    }
}
