/*
 * Plain key, name and value holder with a flag for display.
 */
namespace Bentley.Connect.Client.Framework
{
    public class ProjectProperty
    {
        public bool Display { get; set; }

        public string Key { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
