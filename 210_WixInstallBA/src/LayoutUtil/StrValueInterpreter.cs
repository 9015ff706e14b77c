using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace WixInstallBA.LayoutUtil
{
    /// <summary>
    /// A class used for interpreting layout settings that is represented in form of strings.
    /// </summary>
    public class StrValueInterpreter
    {
        #region Constants

        const string Yes = "yes";
        const string No = "no";

        #endregion

        /// <summary>
        /// This method converts a string representation of a yes/no value into a bool value.
        /// </summary>
        /// <param name="value">
        /// Value to be converted.
        /// This must not be null; it is true when it starts with the Yes value.
        /// </param>
        public static bool YesNoToBool(string value)
        {
            // Prefix match without regard to case: "Yes", "YES" and "yesplease" all give true,
            // while "y", "" and "no" give false. A null value throws.
            return value.StartsWith(Yes, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// This method converts a string representation of a version number into a version object.
        /// </summary>
        public static Version StringToVersion(string versionStr, Version defaultReturn)
        {
            // Null or empty input returns the caller's default without trying to parse.
            if (string.IsNullOrEmpty(versionStr))
            {
                return defaultReturn;
            }
            try
            {
                // Version needs two to four numeric parts, so "5" or "1.a" throws and the catch
                // returns defaultReturn; "10.0.1" parses.
                var returnValue = new Version(versionStr);
                if (returnValue != null)
                {
                    return returnValue;
                }
            }
            catch
            {
            }
            return defaultReturn;
        }

        /// <summary>
        /// This method converts a bool value into a string representation of yes nor no.
        /// </summary>
        public static string BoolToYesNo(bool value)
        {
            if (value)
            {
                return Yes;
            }
            return No;
        }

        public static Display StrToDisplay(string value)
        {
            // Matching ignores case and surrounding spaces, so " Passive " maps to
            // Display.Passive; anything unrecognized becomes Display.Unknown. A null value throws.
            value = value.ToLower().Trim();
            switch (value)
            {
                case "full":
                    return Display.Full;
                case "embedded":
                    return Display.Embedded;
                case "none":
                    return Display.None;
                case "passive":
                    return Display.Passive;
                default:
                    return Display.Unknown;
            } 
        }

        public static string DisplayToStr(Display value)
        {
            // Gives lowercase names that StrToDisplay reads back to the same value.
            switch (value)
            {
                case Display.Embedded:
                    return "embedded";

                case Display.Full:
                    return "full";

                case Display.None:
                    return "none";

                case Display.Passive:
                    return "passive";

                default:
                    return "unknown";
            } 
        }

        public static LaunchAction StrToAction(string action)
        {
            // Input is trimmed and made lowercase, so "UpdateReplace" and " updatereplace" both
            // match.
            action = action.ToLower().Trim();
            switch (action)
            {
                case "install":
                    return LaunchAction.Install;
                case "layout":
                    return LaunchAction.Layout;
                case "modify":
                    return LaunchAction.Modify;
                case "repair":
                    return LaunchAction.Repair;
                case "uninstall":
                    return LaunchAction.Uninstall;
                case "updatereplace":
                    return LaunchAction.UpdateReplace;
                case "updatereplaceembedded":
                    return LaunchAction.UpdateReplaceEmbedded;
                default:
                    return LaunchAction.Unknown;
            }            
        }

        public static string ActionToStr(LaunchAction action)
        {
            // Gives PascalCase names; StrToAction lowercases its input, so these names map back to
            // the same action.
            switch (action)
            {
                case LaunchAction.Install:
                    return "Install";
                case LaunchAction.Layout:
                    return "Layout";
                case LaunchAction.Modify:
                    return "Modify";
                case LaunchAction.Repair:
                    return "Repair";
                case LaunchAction.Uninstall:
                    return "Uninstall";
                case LaunchAction.Unknown:
                    return "Unknown";
                case LaunchAction.UpdateReplace:
                    return "UpdateReplace";
                case LaunchAction.UpdateReplaceEmbedded:
                    return "UpdateReplaceEmbedded";
                // Actions with no case here are written as "Unknown", the same text
                // LaunchAction.Unknown gets.
                default:
                    return "Unknown";
            }
        }
    }
}
