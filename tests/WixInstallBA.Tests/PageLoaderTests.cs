using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Xml.Serialization;
using Xunit;

namespace WixInstallBA.Tests
{
    /// <summary>
    /// The pages the setup's view loads (SetupView.EndInit): the standard pages from SetupPagesLib.dll and the
    /// layout's pages from the assemblies they name, each as the compiled component "/Assembly;vX;component/Xaml"
    /// (which Application.LoadComponent reads from the assembly's "Assembly.g.resources") holding the Grid the view
    /// finds by name. WPF does not run under Mono, so the components are looked up in the assemblies' resources.
    /// </summary>
    public class PageLoaderTests
    {
        private static readonly string s_folder = Path.GetDirectoryName(typeof(PageLoaderTests).Assembly.Location);

        /// <summary>The compiled page (BAML) of the component, or null when the assembly holds none.</summary>
        private static byte[] Component(string assemblyFile, string xaml)
        {
            Assembly assembly = Assembly.LoadFrom(Path.Combine(s_folder, assemblyFile));
            using (Stream resources = assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources"))
            using (var reader = new ResourceReader(resources))
            {
                foreach (DictionaryEntry entry in reader)
                {
                    if ((string)entry.Key != xaml.ToLowerInvariant().Replace(".xaml", ".baml"))
                        continue;
                    using (var bytes = new MemoryStream())
                    {
                        ((Stream)entry.Value).CopyTo(bytes);
                        return bytes.ToArray();
                    }
                }
            }
            return null;
        }

        private static bool Holds(byte[] baml, string name)
        {
            return Encoding.UTF8.GetString(baml).Contains(name);
        }

        [Fact]
        public void StandardAndLayoutPagesAreFoundWithTheirGrids()
        {
            foreach (string page in new[] { "Cancel", "Progress", "Finish", "Initializing" })
            {
                byte[] baml = Component("SetupPagesLib.dll", page + "UserControl.xaml");
                Assert.True(baml != null, page + "UserControl.xaml");
                Assert.True(Holds(baml, page + "Page"), page + "Page");
            }

            LayoutSettings layout;
            using (var reader = new StreamReader(Path.Combine(s_folder, SetupModel.LayoutSettingsFileName)))
                layout = (LayoutSettings)new XmlSerializer(typeof(LayoutSettings)).Deserialize(reader);
            Assert.Equal(2, layout.Pages.Count);
            foreach (Dialog page in layout.Pages)
            {
                byte[] baml = Component(page.Source, page.Xaml);
                Assert.True(baml != null, page.Source + " " + page.Xaml);
                Assert.True(Holds(baml, page.Name), page.Name);
            }
        }
    }
}
