using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using Bentley.MstnPlatformNET.WPF;
using Xunit;

namespace Bentley.RibbonView.Tests
    {
    /// <summary>
    /// What the add-in's code loads from its own assembly: the theme dictionaries its [ThemeStyle] names for the host,
    /// the advisor icon, and the templates it looks up by name on the ribbon control and the options window. WPF does
    /// not run under Mono, so they are looked up in the compiled resources ("Bentley.RibbonView.g.resources").
    /// </summary>
    public class ResourceTests
        {
        static Dictionary<string, byte[]> Compiled ()
            {
            var assembly = typeof (RibbonViewApp).Assembly;
            var entries = new Dictionary<string, byte[]> ();
            using (var reader = new ResourceReader (assembly.GetManifestResourceStream ("Bentley.RibbonView.g.resources")))
                foreach (DictionaryEntry entry in reader)
                    using (var bytes = new MemoryStream ())
                        {
                        ((Stream)entry.Value).CopyTo (bytes);
                        entries[(string)entry.Key] = bytes.ToArray ();
                        }
            return entries;
            }

        static string Name (string uri)
            {
            string path = uri.Substring (uri.IndexOf ("component/", StringComparison.Ordinal) + "component/".Length);
            return path.ToLowerInvariant ().Replace (".xaml", ".baml");
            }

        /// <summary>Whether the compiled page holds the key, as the length-prefixed string BAML stores.</summary>
        static bool Holds (byte[] baml, string key)
            {
            return Encoding.UTF8.GetString (baml).Contains ((char)key.Length + key);
            }

        [Fact]
        public void Theme_dictionaries_icon_and_named_templates_are_compiled ()
            {
            var compiled = Compiled ();
            var uris = typeof (RibbonViewApp).GetCustomAttributes (typeof (ThemeStyleAttribute), false).Cast<ThemeStyleAttribute> ()
                .Select (t => "/" + t.AssemblyName + ";component/" + t.ResourcePath).ToList ();
            Assert.Equal (2, uris.Count);
            // RibbonViewModel.SmartAdvisorIcon (the view model can't be made: its fields are of WPF types Mono lacks).
            uris.Add ("pack://application:,,,/Bentley.RibbonView;component/Images/SmartAdvisor.ico");
            foreach (string uri in uris)
                Assert.True (compiled.ContainsKey (Name (uri)), uri);

            foreach (string key in new[] { "RecentFiles", "NewFile", "ButtonGrouping", "ButtonList", "GroupCustomLayout" })
                Assert.True (Holds (compiled["src/views/ribbonusercontrol.baml"], key + "Template"), key);
            foreach (string key in new[] { "ButtonSizeReadOnly", "ButtonSizeEditor", "PanelTypeReadOnly", "PanelTypeEditor",
                                           "ReadOnlyVisibilityExpression", "VisibilityExpressionEditor", "ReadOnlyEnableExpression",
                                           "EnableExpressionEditor", "ReadOnlySyncItemEvent", "SyncItemEventEditor", "TaskPath", "IconName",
                                           "AccessText", "DialogLauncherAccessText", "DialogLauncherKeyin", "DialogLauncherLabel",
                                           "DialogLauncherDescription", "PopupAccessText", "Label" })
                Assert.True (Holds (compiled["src/ribboncustomize/ribbonoptionswindow.baml"], key + "Template"), key);
            }
        }
    }
