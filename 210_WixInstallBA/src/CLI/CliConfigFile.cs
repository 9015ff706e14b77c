using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WixInstallBA.CLI
{
    /// <summary>
    /// The feature export page's file for command-line installs: the chosen features (Feature.AddLocal style
    /// "Id=1" for a feature to install, "Id=0" for one not to) and the setup's properties, one "name=value" a line.
    /// </summary>
    public static class CliConfigFile
    {
        public const string FileName = "SetupFeatures.cfg";

        private static readonly Dictionary<string, string> s_export = new Dictionary<string, string>();

        /// <summary>The folder the file is exported to.</summary>
        public static string ExportPath { get; set; } = string.Empty;

        /// <summary>Takes the features' check states and the layout's properties from the setup.</summary>
        public static void PopulateExportDictionary(SetupViewModel setupViewModel)
        {
            s_export.Clear();
            foreach (FeatureViewModel feature in setupViewModel.FlatenedFeatureList)
                s_export[feature.Id] = feature.IsChecked ? "1" : "0";
            foreach (Property property in WixInstallBA.SetupModel.LayoutSettings.Properties ?? new List<Property>())
                s_export[property.Id] = property.Value;
        }

        /// <summary>Writes the file into the export folder; returns what was written, or why it was not.</summary>
        public static string ExportFeaturesProperties()
        {
            try
            {
                Directory.CreateDirectory(ExportPath);
                string file = Path.Combine(ExportPath, FileName);
                File.WriteAllLines(file, s_export.Select(entry => entry.Key + "=" + entry.Value));
                return string.Format("{0} settings exported to {1}", s_export.Count, file);
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
