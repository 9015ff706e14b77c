/*
 * Process-wide cache of leaf lists keyed by string, plus a separate set of keys marked invalid.
 * Invalidating only marks a key and never removes its entry; Discard removes both the entry and
 * its mark. The static Get creates the shared instance lazily, and Clear drops it so the next Get
 * starts empty.
 */
using System;
using System.Collections.Generic;

namespace Bentley.DesignLinks
{
	internal class FilesCache
	{
		public Dictionary<String, String> m_invalidated;
		public Dictionary<String, List<ILinkTreeLeaf>> m_files;

		public static FilesCache s_cache;

		public FilesCache()
		{
			m_invalidated = new Dictionary<String, String>();
			m_files = new Dictionary<String, List<ILinkTreeLeaf>>();
		}

		public static FilesCache Get()
		{
			if (null == s_cache)
			{
				s_cache = new FilesCache();
			}

			return s_cache;
		}

		public List<ILinkTreeLeaf> Get(String str)
		{
			List<ILinkTreeLeaf> paths = null;

			if (false == m_files.TryGetValue(str, out paths))
			{
				return null;
			}

			return paths;
		}

		public void Discard(String str)
		{
			m_files.Remove(str);
			m_invalidated.Remove(str);
		}

		public void Invalidate(String configVar)
		{
			// The dictionary is used as a set: only the key matters. Marking the same key twice is
			// harmless, and a key can be marked even when no list is stored under it.
			m_invalidated[configVar] = "";
		}

		public unsafe void Invalidate(DgnFile* file)
		{
            // The string found at a fixed offset in the native file structure is compared with
            // each cached key, and only an exact match is marked.
            String path = new String(*(char**)((byte*)file + 2276));

			foreach (KeyValuePair<String, List<ILinkTreeLeaf>> x in m_files)
			{
				if (String.Equals(path, x.Key))
				{
					m_invalidated[x.Key] = "";
				}
			}
		}

		public Boolean IsInvalid(String configVar)
		{
			return m_invalidated.ContainsKey(configVar);
		}

		public void Add(String str, List<ILinkTreeLeaf> tree)
		{
			// Dictionary.Add throws if the key is already present, so an existing entry has to be
			// discarded before a new list is stored under the same key.
			m_files.Add(str, tree);
		}

		public static void Clear()
		{
			s_cache = null;
		}
	}
}
