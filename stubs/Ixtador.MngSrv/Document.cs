// Stand-in for the slope-design host's current document: the named settings (such as the unit
// system) that plug-ins read with Get, and that the host fills from its project; Parameters names them.
using System.Collections.Generic;

namespace Ixtador
{
    public static class Document
    {
        private static readonly Dictionary<string, string> settings = new Dictionary<string, string>();

        // The value of a document setting, or null where the document has none of that name.
        public static string Get(string name)
        {
            return settings.TryGetValue(name, out var value) ? value : null;
        }

        public static void Set(string name, string value)
        {
            settings[name] = value;
        }
    }

    // The names of the document settings that plug-ins read.
    public static class Parameters
    {
        public const string Unit = "Unit";
    }
}
