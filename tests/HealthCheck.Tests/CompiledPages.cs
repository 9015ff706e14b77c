using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace Wpf.Pages.Tests
{
    /// <summary>
    /// A WPF program's page URIs as its compiled code names them (App's StartupUri, which WPF resolves from the
    /// assembly root as App.xaml holds no resources, and each view's "/Assembly;component/page.xaml" that
    /// InitializeComponent loads), each with the compiled page (BAML) of the assembly's "Assembly.g.resources" that
    /// it finds. WPF does not run under Mono, so the assembly is read, not loaded.
    /// </summary>
    internal static class CompiledPages
    {
        private static T Read<T>(string assemblyFile, Func<ModuleDefinition, Dictionary<string, string>, T> read)
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(CompiledPages).Assembly.Location), assemblyFile);
            using (ModuleDefinition module = ModuleDefinition.ReadModule(file))
            {
                var resources = (EmbeddedResource)module.Resources.Single(r => r.Name == module.Assembly.Name.Name + ".g.resources");
                using (var reader = new ResourceReader(resources.GetResourceStream()))
                    return read(module, reader.Cast<DictionaryEntry>().ToDictionary(e => (string)e.Key, e => new StreamReader((Stream)e.Value, Encoding.UTF8).ReadToEnd()));
            }
        }

        /// <summary>"uri -> page" for every page URI of the program, sorted; the page is "missing" where none is compiled.</summary>
        public static string[] Of(string assemblyFile) => Read(assemblyFile, (module, pages) =>
        {
            string component = "/" + module.Assembly.Name.Name + ";component/";
            return module.GetTypes().SelectMany(t => t.Methods).Where(m => m.HasBody).SelectMany(m => m.Body.Instructions)
                .Where(i => i.OpCode == OpCodes.Ldstr && ((string)i.Operand).EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Select(i => (string)i.Operand).Distinct()
                .Select(uri =>
                {
                    // A navigation's relative URI ("../Views/Page.xaml") climbs no higher than the assembly root.
                    string page = Regex.Replace(uri.StartsWith(component) ? uri.Substring(component.Length) : uri, @"^(\.\./)+", "").ToLowerInvariant();
                    page = page.Substring(0, page.Length - ".xaml".Length) + ".baml";
                    return uri + " -> " + (pages.ContainsKey(page) ? page : "missing");
                })
                .OrderBy(s => s, StringComparer.Ordinal).ToArray();
        });

        /// <summary>The compiled page's text (its names, property paths and strings among the BAML records).</summary>
        public static string Text(string assemblyFile, string page) => Read(assemblyFile, (module, pages) => pages[page]);
    }
}
