/*
 * Level filter entry with a name, an id and a nesting depth; a name-only entry gets Id
 * uint.MaxValue and depth 0.
 */
using System;

namespace Bentley.ClashDetection
{
	internal sealed class LevelFilter
	{
		public string Name;
		public uint Id;
		public uint Depth;

		public LevelFilter (string name)
		{
			Name = name;
			Id = uint.MaxValue;
			Depth = 0;
		}

        public unsafe LevelFilter(char *name, uint id, uint depth)
        {
            Name = new string (name);
            Id = id;
            Depth = depth;
        }

        public sealed override string ToString()
		{
			// Indents three spaces per depth level, so depth 2 gives six leading spaces.
			return String.Format ("{0}{1}", new string (' ', (int)Depth * 3), Name);
		}
	}
}
