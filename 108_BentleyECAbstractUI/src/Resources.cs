/*
 * Builds one ResourceManager over this assembly's LocalizedStrings resources when the class is
 * first initialized, and LocalizedStrings returns that same instance.
 */
using System.Resources;
using System.Reflection;

namespace Bentley.EC.AbstractUI
    {
    internal static class Resources
        {
        private static ResourceManager s_localizedStrings = new ResourceManager ("LocalizedStrings", Assembly.GetExecutingAssembly ());
        public static ResourceManager LocalizedStrings { get { return s_localizedStrings; } }
        }
    }
