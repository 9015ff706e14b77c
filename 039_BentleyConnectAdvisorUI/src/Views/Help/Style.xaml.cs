/*
 * Holds static string identifiers for help links and the assembly version, plus a method that
 * appends to a saved string collection. All of these properties are read-only except AppName,
 * which starts with the same value as AppVersion.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Advisor.UI.Views.Help
{
    public class Style
    {
        public static string License { get; } = "linkLicence";
        public static string IssueNotification { get; } = "linkIssue";
        public static string Version { get; } = "assemblyVersion";

        public static string Author { get; } = "linkAuthor";
        public static string AppVersion { get; } = "linkApplication";
        public static string AppName { get; set; } = "linkApplication";
        public static string AbautBentley { get; } = "linkBentley";

        public static string HyperLinkPostFix { get; } = "5";

        public static string LinkHistory { get; } = "linkhistory";
        /// <summary>
        /// Each call adds another copy of the same entry to the BrokenCollection setting and then
        /// saves all settings.
        /// </summary>
        public static void SaveBroken()
        {
            List<string> local = Properties.Settings.Default.BrokenCollection;
            local.Add("some other string");
            Properties.Settings.Default.Save();
        }
    }

}
