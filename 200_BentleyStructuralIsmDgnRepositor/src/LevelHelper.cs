using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.Structural.Ism.ApiImp;
using System;
using System.Collections.Generic;
using DgnFile = Bentley.DgnPlatformNET.DgnFile;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    public partial class LevelHelper
    {
#region static data/methods
		/// <summary>
		/// Formats the level name from levelNameFormat with a single argument, for example
		/// "Grid-{0}" with "A" gives "Grid-A". A null format or a null argument gives
		/// LevelId.Default instead of a lookup.
		/// </summary>
		public static LevelId GetIDFromName(string levelNameFormat, string levelNameArg, DgnFile dgnFile, bool doCreate)
        {
            if (null != levelNameFormat && null != levelNameArg)
                return GetIDFromName(string.Format(levelNameFormat, levelNameArg), dgnFile, doCreate);
            else
                return LevelId.Default;
		}
		
		/// <summary>
		/// Returns the id of the named level if it exists. Otherwise it returns LevelId.Default,
		/// unless doCreate is set, in which case the level is created. A null name gives
		/// LevelId.Default before the file is checked, so a null file is only rejected when there
		/// is a name.
		/// </summary>
		public static LevelId GetIDFromName (string levelName, DgnFile dgnFile, bool doCreate)
			{
			if (null == levelName)
				{
				return LevelId.Default;
				}
			
			if (null == dgnFile)
				{
				throw new System.ArgumentNullException ("dgnFile");
				}
			
			FileLevelCache cache = dgnFile.GetLevelCache ();
			LevelDefinitionHandle def = cache.GetLevelByName (levelName);
			if (null != def && def.IsValid)
				{
				return (def.GetLevelId ());
				}
			else if (!doCreate)
				{
				return LevelId.Default;
				}
			else
				{
				// Creating a level inherently has to make the level cache dirty because you are
				// obviously adding a level. this is not quite what we want because we want to know 
				// if we only create a level.. With a failed call to Write if our transaction rolls
				// back we don't want the Save() method below to fail. So 
				// create a flag to let us know if it is safe to do a readonly save the
				// level cache..
				LevelDefinitionEditHandle editHandle = cache.CreateLevel (levelName);

				// Creating a level may not work because there is a limit on the number 
				// of levels per file. With (legacy) DGN files we can have no more than 255 levels. 
				// There is no particularly good reason for it except that it is a constraint 
				// given away by the fact that when we issue a legacy elem ref we search the level 
				// table which strictly only allows for 255 entries.

				if (null == editHandle || ! editHandle.IsValid)
					return LevelId.Default;

				// Marks the level cache for the next SaveChanges; the new level is not written to
				// the file here.
				s_cacheNeedsRewrite = true;
				s_filesNeedingRewrite.Add (dgnFile);

				return editHandle.GetLevelId ();
				}
			}

		/// <summary>
		/// Removes every level that nothing in the file uses, except the default level.
		/// </summary>
		public static void DeleteUnusedLevels (DgnFile dgnFile)
			{
			if (null == dgnFile)
				{
				throw  new System.ArgumentNullException ("dgnFile");
				}
			
			List<LevelDefinitionHandle> activeHandles = new List<LevelDefinitionHandle> ();
			FileLevelCache cache = dgnFile.GetLevelCache ();
			foreach (LevelDefinitionHandle handle in cache.GetHandles ())
				{
				LevelId id = handle.GetLevelId ();
				// Matching levels are collected first and removed in a second pass, so the cache
				// is not changed while it is being enumerated.
				if (LevelId.Default != id && ! cache.IsLevelUsedInFile (id))
					{
					activeHandles.Add (handle);
					}
				}

			foreach (LevelDefinitionHandle handle in activeHandles)
				{
				cache.RemoveLevel (null, handle);
				s_cacheNeedsRewrite = true;
				s_filesNeedingRewrite.Add (dgnFile);
				}

			return;
			}
		#endregion

		static bool s_cacheNeedsRewrite = false;
		static HashSet<DgnFile> s_filesNeedingRewrite = new HashSet<DgnFile> ();

		/// <summary>
		/// Commit changes made to the dgnFile since the last time SaveChanges() was called.
		/// This Save will always make the levelCache stick. We could also write a Save() or
		/// OnTransactionAbort() that will not save unless it has >just< created a level.
		/// </summary>
		public static bool SaveChanges (DgnFile dgnFile)
			{
			// Checked before dgnFile, so a null file is accepted while nothing is pending. The
			// flag is static and shared by all files, so changes made to one file also cause a
			// write of whichever file is passed here.
			if (!s_cacheNeedsRewrite)
				{
				return true;
				}

			if (null == dgnFile)
				{
				throw new System.ArgumentNullException ("dgnFile");
				}

			FileLevelCache cache = dgnFile.GetLevelCache ();
			if (cache.IsDirty)
				{
				LevelCacheErrorCode errorStatus = cache.Write ();
				if (errorStatus != 0)
					{
					IsmLogger.warning (string.Format ("DgnGrfx : FileLevelCache::Write failed, status={0:D}", errorStatus));
					return false;
					}
				}
			s_filesNeedingRewrite.Remove (dgnFile);
			s_cacheNeedsRewrite = s_filesNeedingRewrite.Count > 0;

			return true;
			}
    }
}
