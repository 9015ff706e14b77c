/*
 * Holds one level entry (name, id, nesting depth) and renders it indented by depth for list
 * display.
 */
namespace Bentley.ClashDetection
{
    internal sealed class LevelFilter
    {
        public LevelFilter(string name)
        {
            Name = name;
            // uint.MaxValue marks an entry built from a name alone, such as the "None" filter.
            Id = uint.MaxValue;
            Depth = 0;
        }

        public unsafe LevelFilter(char* name, uint id, uint depth)
        {
            // Copies the null-terminated character data into a managed string.
            Name = new string(name);
            Id = id;
            Depth = depth;
        }

        public sealed override string ToString()
        {
            // Indents three spaces per depth level: depth 2 gives six spaces before the name.
            return string.Format("{0}{1}", new string(' ', (int)Depth * 3), Name);
        }

        public string Name;
        public uint Id;
        public uint Depth;
    }
}
