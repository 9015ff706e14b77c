/*
 * Keeps one shared cache of link trees, each stored under a string key. Invalidation does not
 * remove a tree. It records the key in m_invalidated, so callers can check IsInvalid and call
 * Discard to drop both the tree and its flag. Whenever an invalidation happens, every registered
 * listener gets OnInvalidation. The listener list is static and separate from the instance, so
 * Clear keeps the listeners.
 */
using System;
using System.Collections.Generic;

namespace Bentley.DesignLinks
{
	internal partial class HarvestCache
	{
		public static HarvestCache s_cache;

		public Dictionary<String, String> m_invalidated;
		public Dictionary<String, ILinkTree> m_trees;


		public static List<IConfigrationVariableInvalidationAsynch> s_invalAsynchs;

		/// <summary>
		/// The listener list is created on the first registration. The same listener added twice is
		/// notified twice.
		/// </summary>
		public static void AddIConfigrationVariableInvalidationAsynch(IConfigrationVariableInvalidationAsynch a)
		{

			if (s_invalAsynchs == null)
			{
				s_invalAsynchs = new List<IConfigrationVariableInvalidationAsynch>();
			}

			s_invalAsynchs.Add (a);

		}

		public static void CallICacheInvalidationAsynch()
		{
			if (s_invalAsynchs != null)
			{
				foreach (IConfigrationVariableInvalidationAsynch inv in s_invalAsynchs)
				{

					inv.OnInvalidation();

				}
			}

		}


		public HarvestCache()
		{
			m_trees = new Dictionary<String, ILinkTree>();
			m_invalidated = new Dictionary<String, String>();
		}

		/// <summary>
		/// The instance is created lazily on first use. After Clear, the next call builds a new,
		/// empty cache.
		/// </summary>
		public static HarvestCache Get()
		{
			if (null == s_cache)
			{
				s_cache = new HarvestCache();
			}

			return s_cache;
		}


		public ILinkTree Get(String str)
		{
			ILinkTree tree = null;

			if (false == m_trees.TryGetValue(str, out tree))
			{
				return null;
			}

			return tree;
		}

		public void Discard(String str)
		{
			m_trees.Remove(str);
			m_invalidated.Remove(str);
		}

		/// <summary>
		/// Dictionary.Add throws when the key already exists, so an old entry must be discarded
		/// before it is replaced.
		/// </summary>
		public void Add(String str, ILinkTree tree)
		{
			m_trees.Add(str, tree);
		}

		/// <summary>
		/// The key is flagged even if no tree is stored under it, and the listeners are always
		/// notified.
		/// </summary>
		public void Invalidate(String key)
		{
			m_invalidated[key] = "";

			CallICacheInvalidationAsynch();
		}

		public unsafe void Invalidate(DgnFile* file, LinkTypeFilter f)
		{
			/*Now in invalidation it all depends on model and file as well. So  if a command triggers a change for a file, ALL caches based on the file are invalidated. In addition, ALL caches based on all MODELS of that file must also be invalidated.*/

			bool doall = false;
			
			string f2 = null;
			if (f != null)
			{
				f2 = f.Format();
			}
			else
			{
				f2 = "";
			}

			// Builds a string from a char pointer read at a fixed byte offset inside the native
			// file structure. It is compared with each key's tree-key part.
			String path = new String (*(char**)((byte*) file + 2276));

			String modelname = null;
			String ltkey = null;
			foreach (KeyValuePair<String, ILinkTree> x in m_trees)
			{

				// Splits each cache key into its tree key and model name.
				HarvestCommon.GetLinkTreeKeyAndModelName (ref ltkey, ref modelname, x.Key);
				
				// An entry is flagged only when the formatted filter begins with its model name
				// and its tree key equals the path. The listeners are notified once, and only if
				// at least one entry was flagged.
				if (f2.StartsWith (modelname))
				{
					if (String.Equals(path, ltkey))
					{
						m_invalidated[x.Key] = "";
						doall = true;
					}
				}
			}

			if (doall)
			{
				CallICacheInvalidationAsynch();
			}
		}

		public Boolean IsInvalid(String key)
		{
			return m_invalidated.ContainsKey(key);
		}

		public static void Clear()
		{
			s_cache = null;
		}
	}
}
