/*
 * Keeps a machine-wide index of extension files in the Windows registry and lets callers add, find
 * and remove entries in it. Each entry is a subkey named by a braced GUID under
 * HKEY_LOCAL_MACHINE\SOFTWARE\Bentley\Extension Discovery\Extensions\<category>\<compatibility>,
 * holding the values Location, AssemblyVersion and CategoryVersion. The public methods check and
 * trim their arguments, then hand each category to a private worker that opens the root key,
 * builds the category/compatibility path and walks the GUID subkeys. Lookups open the root
 * read-only and return null when the root key is absent, while adds and removals create the root
 * key chain, so they need write access to HKEY_LOCAL_MACHINE. A single GUID can appear under
 * several categories when one file is registered for each of them.
 */
namespace Bentley.ExtensionDiscovery
{
	using Microsoft.Win32;
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;

	using Bentley.Exceptions;

	/// <summary>
	/// Provides access to a machine-level extension registry.
	/// </summary>
	public static class RegistryIndex
		{
		/// <summary>
		/// Path segments and value names of the registry layout; changing any of them orphans
		/// entries already written under the old names.
		/// </summary>
		private const string SOFTWARE_KEY = "SOFTWARE";
		private const string BENTLEY_KEY = "Bentley";
		private const string EXTENSION_DISCOVERY_KEY = "Extension Discovery";
		private const string EXTENSION_KEY = "Extensions";
		private const string LOCATION_KEY = "Location";
		private const string ASSEMBLY_VERSION_KEY = "AssemblyVersion";
		private const string CATEGORY_VERSION_KEY = "CategoryVersion";

		private const string NULLOREMPTYERROR = "Value can not be null or empty";

		/// <summary>
		/// The caller owns and must dispose the returned key. Read-only mode returns null when the
		/// key chain does not exist yet, while write mode creates every missing level, so only
		/// read-only callers ever see a null here.
		/// </summary>
		private static RegistryKey OpenExtensionDiscoveryKey (bool readOnly)
			{
			if (readOnly)
				{
				using (RegistryKey localKey = Microsoft.Win32.Registry.LocalMachine)
					return localKey.OpenSubKey (SOFTWARE_KEY + '\\' + BENTLEY_KEY + '\\' + EXTENSION_DISCOVERY_KEY, false);
				}
			else
				{
				using (RegistryKey localKey = Microsoft.Win32.Registry.LocalMachine)
					using (RegistryKey softwareKey = localKey.CreateSubKey (SOFTWARE_KEY))
						using (RegistryKey bentleyKey = softwareKey.CreateSubKey (BENTLEY_KEY))
							return bentleyKey.CreateSubKey (EXTENSION_DISCOVERY_KEY);
				}
			}

		/// <summary>
		/// Builds the path relative to the root key, e.g. category "Tools" and compatibility "1.0"
		/// give "Extensions\Tools\1.0"; a backslash inside either argument adds further key levels.
		/// </summary>
		private static string MakeCompatibilityKeyString (string category, string compatibility)
			{
			return string.Format (CultureInfo.InvariantCulture, "{0}\\{1}\\{2}", EXTENSION_KEY, category, compatibility);
			}

		/// <summary>
		/// Returns the trimmed Location value of one GUID subkey, or null when that subkey or value
		/// is missing; ToString lets non-string registry values through as text.
		/// </summary>
		private static string GetLocation (RegistryKey compatibilityKey, string extensionId)
			{
			using (RegistryKey extensionKey = compatibilityKey.OpenSubKey (extensionId, false))
				{
				if (null == extensionKey)
					return null;
				object o = extensionKey.GetValue (LOCATION_KEY);
				if (null == o)
					return null;
				return o.ToString().Trim();
				}
			}

		/// <summary>
		/// Same lookup pattern as GetLocation, reading the AssemblyVersion value instead.
		/// </summary>
		private static string GetAssemblyVersion (RegistryKey compatibilityKey, string extensionId)
			{
			using (RegistryKey extensionKey = compatibilityKey.OpenSubKey (extensionId, false))
				{
				if (null == extensionKey)
					return null;
				object o = extensionKey.GetValue (ASSEMBLY_VERSION_KEY);
				if (null == o)
					return null;
				return o.ToString().Trim();
				}
			}

		/// <summary>
		/// Same lookup pattern as GetLocation, reading the CategoryVersion value instead.
		/// </summary>
		private static string GetCategoryVersion (RegistryKey compatibilityKey, string extensionId)
			{
			using (RegistryKey extensionKey = compatibilityKey.OpenSubKey (extensionId, false))
				{
				if (null == extensionKey)
					return null;
				object o = extensionKey.GetValue (CATEGORY_VERSION_KEY);
				if (null == o)
					return null;
				return o.ToString().Trim();
				}
			}

		/// <summary>
		/// Worker for all adds. If the same location is already listed under this category and
		/// compatibility, only its two versions are rewritten and the existing GUID is returned, so
		/// extensionId is then ignored; otherwise a new subkey named by extensionId is written and
		/// extensionId is returned.
		/// </summary>
		private static Guid AddExtension (string category, string categoryVersion, string compatibility, string assemblyVersion, string extension, Guid extensionId)
			{
			if (string.IsNullOrEmpty (category))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "category"));
			if (string.IsNullOrEmpty (categoryVersion))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "categoryVersion"));
			if (string.IsNullOrEmpty (compatibility))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "compatibility"));
			if (string.IsNullOrEmpty (assemblyVersion))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "assemblyVersion"));
			if (string.IsNullOrEmpty (extension))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "extension"));
			if (extensionId.Equals (Guid.Empty))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "extensionId"));

			// Version parsing needs at least major.minor, so "2" throws while "2.1" passes;
			// versions are stored normalized through ToString, e.g. "02.1" is saved as "2.1".
			Version assemblyVer = new Version (assemblyVersion);
			Version categoryVer = new Version (categoryVersion);
			string extensionLocation = CleanAndCheckExtension (extension);

			using (RegistryKey root = OpenExtensionDiscoveryKey (false))
				{
				// Unreachable in practice, because write mode creates the root key rather than
				// returning null.
				if (null == root)
					return Guid.Empty;
				using (RegistryKey compatibilityKey = root.CreateSubKey (MakeCompatibilityKeyString (category, compatibility)))
					{
					// Check if this extension already exists
					foreach (string subKeyName in compatibilityKey.GetSubKeyNames())
						{
						string location = GetLocation (compatibilityKey, subKeyName);
						if (string.IsNullOrEmpty (location))
							continue;
						// This duplicate test is an exact, case-sensitive comparison, while the
						// find and remove methods compare locations ignoring case.
						if (extensionLocation == location)
							{
							using (RegistryKey instanceKey = compatibilityKey.OpenSubKey (subKeyName, true))
								{
								instanceKey.SetValue (ASSEMBLY_VERSION_KEY, assemblyVer.ToString());
								instanceKey.SetValue (CATEGORY_VERSION_KEY, categoryVer.ToString());
								}
							// The subkey name is parsed back into a Guid, which throws if a subkey
							// under this path is not GUID-shaped.
							return new Guid (subKeyName);
							}
						}

					// Write extension into registry
					using (RegistryKey instanceKey = compatibilityKey.CreateSubKey (extensionId.ToString ("B")))
						{
						instanceKey.SetValue (LOCATION_KEY, extensionLocation);
						instanceKey.SetValue (ASSEMBLY_VERSION_KEY, assemblyVer.ToString());
						instanceKey.SetValue (CATEGORY_VERSION_KEY, categoryVer.ToString());
						}
					}
				}
			return extensionId;
			}

		/// <summary>
		/// Deletes one entry by GUID. Throws ExtensionIsNotRegisteredException when either the
		/// category/compatibility key or the GUID subkey is missing; compatibility is used as
		/// given, without trimming.
		/// </summary>
		private static void RemoveExtension (string category, string compatibility, Guid extensionId)
			{
			if (string.IsNullOrEmpty (compatibility))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "compatibility"));
			if (string.IsNullOrEmpty (category))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "category"));
			if (Guid.Empty == extensionId)
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "extensionId"));

			string cleanCat = category.Trim();
			if (string.IsNullOrEmpty (cleanCat))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "category"));

			string sExtensionId = extensionId.ToString ("B");
			using (RegistryKey root = OpenExtensionDiscoveryKey (false))
				{
				if (null == root)
					return;
				using (RegistryKey compatibilityKey = root.OpenSubKey (MakeCompatibilityKeyString (cleanCat, compatibility), true))
					{
					if (null == compatibilityKey)
						throw ThrowingPolicy.Apply (new ExtensionIsNotRegisteredException (category, compatibility, sExtensionId));

					// The instance key is opened only to prove it exists before the delete.
					using (RegistryKey instanceKey = compatibilityKey.OpenSubKey (extensionId.ToString ("B"), false))
						{
						if (null == instanceKey)
							throw ThrowingPolicy.Apply (new ExtensionIsNotRegisteredException (category, compatibility, sExtensionId));
						compatibilityKey.DeleteSubKey (sExtensionId);
						}
					}
				}
			}

		/// <summary>
		/// Trims each category, drops empty ones and removes exact, case-sensitive duplicates while
		/// keeping first-seen order, e.g. [" A", "A ", "", "a"] becomes ["A", "a"]. An input of
		/// only blank names yields an empty list.
		/// </summary>
		private static List<string> CleanCategoryList (IList<string> categories)
			{
			List<string> cleanCategories = new List<string>();
			foreach (string category in categories)
				{
				string cleanCategory = category.Trim();
				if (!string.IsNullOrEmpty (cleanCategory))
					{
					// Check if item already exists in list
					bool found = false;
					foreach (string cat in cleanCategories)
						{
						if (cat.Equals (cleanCategory))
							{
							found = true;
							break;
							}
						}

					// Add new item
					if (!found)
						cleanCategories.Add (cleanCategory);
					}
				}

			return cleanCategories;
			}

		/// <summary>
		/// Returns the trimmed path only if it is rooted and its file name has an extension, e.g.
		/// "C:\Ext\Tool.dll" passes while "Tool.dll" and "C:\Ext\" throw ArgumentException.
		/// </summary>
		private static string CleanAndCheckExtension (string extension)
			{
			string cleanExtension = extension.Trim();
			if (string.IsNullOrEmpty (cleanExtension))
				throw ThrowingPolicy.Apply (new ArgumentException ("extension is empty"));

			string extensionFilename = Path.GetFileName (cleanExtension);
			if (string.IsNullOrEmpty (extensionFilename) || !Path.HasExtension (extensionFilename))
				throw ThrowingPolicy.Apply (new ArgumentException ("extension filename not found"));

			if (!Path.IsPathRooted (cleanExtension))
				throw ThrowingPolicy.Apply (new ArgumentException ("extension path is not rooted"));

			return cleanExtension;
			}

		/// <summary>
		/// Appends to the caller's list rather than returning one, so several categories can
		/// collect into a single list. Entries lacking any of the three values are skipped, and
		/// locations are matched ignoring case.
		/// </summary>
		private static void FindExtensions (string category, string compatibility, string extension, IList<ExtensionDescriptor> extensionList)
			{
			if (null == category)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("category"));

			if (null == compatibility)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("compatibility"));

			if (null == extension)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("extension"));

			if (null == extensionList)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("extensionList"));

			string cleanCategory = category.Trim();
			if (string.IsNullOrEmpty (cleanCategory))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "category"));

			string cleanExtension = CleanAndCheckExtension (extension);
			using (RegistryKey root = OpenExtensionDiscoveryKey (true))
				{
				// A machine where nothing was ever registered has no root key; this is treated as
				// no matches rather than as an error.
				if (null == root)
					return;
				using (RegistryKey compatibilityKey = root.OpenSubKey (MakeCompatibilityKeyString (cleanCategory, compatibility)))
					{
					if (null != compatibilityKey)
						{
						foreach (string subKeyName in compatibilityKey.GetSubKeyNames())
							{
							string location = GetLocation (compatibilityKey, subKeyName);
							string versionString = GetAssemblyVersion (compatibilityKey, subKeyName);
							string categoryVersionString = GetCategoryVersion (compatibilityKey, subKeyName);
							if (string.IsNullOrEmpty (location) || string.IsNullOrEmpty (versionString) || string.IsNullOrEmpty (categoryVersionString))
								continue;

							if (0 == string.Compare (location, cleanExtension, StringComparison.OrdinalIgnoreCase))
								{
								// The descriptor records the trimmed category that was searched,
								// so one GUID registered under several categories yields one
								// descriptor per category.
								extensionList.Add (new ExtensionDescriptor (cleanCategory, new Version (categoryVersionString), compatibility, new Version (versionString), new Guid (subKeyName), location));
								}
							}
						}
					}
				}
			}

		/// <summary>
		/// Add new extension to registry index.
		/// This method generates a new id and calls AddExtension().
		/// </summary>
		/// <param name="category">Extension category.</param>
		/// <param name="categoryVersion">Category version.</param>
		/// <param name="compatibility">Extension compatibility string.</param>
		/// <param name="assemblyVersion">Assembly version, of the extension dll.</param>
		/// <param name="extension">Filename of the extension.</param>
		/// <returns>Extension id.</returns>
		public static Guid AddExtension (string category, string categoryVersion, string compatibility, string assemblyVersion, string extension)
			{
			// A fresh GUID is generated, but if the file is already registered here the existing
			// GUID comes back instead.
			return AddExtension (category, categoryVersion, compatibility, assemblyVersion, extension, Guid.NewGuid());
			}

		/// <summary>
		/// Register an extension several times under a list of categories.
		/// A new ID is generated for the first item in the list. Later items are linked to this id.
		/// </summary>
		/// <param name="categories">List of extension categories.</param>
		/// <param name="categoryVersion">Category version.</param>
		/// <param name="compatibility">Extension compatibility string.</param>
		/// <param name="assemblyVersion">Extension version.</param>
		/// <param name="extension">Path to extension file.</param>
		/// <returns>Extension id.</returns>
		public static Guid AddExtension (IList<string> categories, string categoryVersion, string compatibility, string assemblyVersion, string extension)
			{
			if (null == categories || categories.Count < 1)
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "categories"));

			if (string.IsNullOrEmpty (compatibility))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "compatibility"));

			if (string.IsNullOrEmpty (assemblyVersion))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "assemblyVersion"));

			if (string.IsNullOrEmpty (extension))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "extension"));

			// If every category is blank the cleaned list is empty, and indexing element 0 throws
			// ArgumentOutOfRangeException.
			List<string> cleanCategories = CleanCategoryList (categories);
			// The first category decides the shared id; it is either the new GUID or the GUID of
			// an existing registration of the same file.
			Guid id = AddExtension (cleanCategories[0], categoryVersion, compatibility, assemblyVersion, extension);
			for (int i = 1; i < cleanCategories.Count; i++)
				AddExtension (cleanCategories[i], categoryVersion, compatibility, assemblyVersion, extension, id);

			return id;
			}

		/// <summary>
		/// Remove specified extensions from registry index.
		/// </summary>
		/// <param name="categories">List of extension categories.</param>
		/// <param name="compatibility">Extension compatibility string.</param>
		/// <param name="extension">Extension file name.</param>
		/// <returns>Number of removed registrations.</returns>
		[CLSCompliant (false)]
		public static uint RemoveExtension (IList<string> categories, string compatibility, string extension)
			{
			if (null == categories || categories.Count < 1)
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "categories"));

			if (string.IsNullOrEmpty (compatibility))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "compatibility"));

			if (string.IsNullOrEmpty (extension))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "extension"));

			List<string> cleanCategories = CleanCategoryList (categories);

			// Sums removals over all cleaned categories; e.g. two categories each holding one
			// match return 2.
			uint removed = 0;
			foreach (string category in cleanCategories)
				{
				// A category without a category/compatibility key throws and stops the loop, and
				// deletions already made in earlier categories stay in place.
				removed += RemoveExtension (category, compatibility, extension);
				}
			return removed;
			}

		/// <summary>
		/// Remove specified extension from registry index.
		/// Throws if the category and compatibility are not registered.
		/// </summary>
		/// <param name="category">Extension category.</param>
		/// <param name="compatibility">Extension compatibility.</param>
		/// <param name="extension">Extension file name.</param>
		/// <returns>Number of removed registrations.</returns>
		[CLSCompliant (false)]
		public static uint RemoveExtension (string category, string compatibility, string extension)
			{
			// Unlike the GUID-based overload, a missing GUID subkey is not an error here; zero
			// matches simply return 0.
			if (null == category)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("category"));

			if (null == compatibility)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("compatibility"));

			if (null == extension)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("extension"));

			string cleanCategory = category.Trim();
			if (string.IsNullOrEmpty (cleanCategory))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "category"));

			string cleanExtension = CleanAndCheckExtension (extension);
			uint removed = 0;
			using (RegistryKey root = OpenExtensionDiscoveryKey (false))
				{
				if (null == root)
					return 0;
				using (RegistryKey compatibilityKey = root.OpenSubKey (MakeCompatibilityKeyString (cleanCategory, compatibility), true))
					{
					if (null == compatibilityKey)
						throw ThrowingPolicy.Apply (new ExtensionIsNotRegisteredException (cleanCategory, compatibility, cleanExtension));
					// GetSubKeyNames returns an array snapshot, so deleting subkeys inside the
					// loop does not disturb the enumeration.
					foreach (string subKeyName in compatibilityKey.GetSubKeyNames())
						{
						string location = GetLocation (compatibilityKey, subKeyName);
						if (string.IsNullOrEmpty (location))
							continue;
						// Every subkey whose location matches ignoring case is deleted, so the
						// count can exceed one when the same file was added under differently
						// cased paths.
						if (0 == string.Compare (location, cleanExtension, StringComparison.OrdinalIgnoreCase))
							{
							compatibilityKey.DeleteSubKey (subKeyName);
							removed++;
							}
						}
					}
				}
			return removed;
			}

		/// <summary>
		/// Removes the given extension registrations from the index.
		/// </summary>
		/// <param name="extensions">List of ExtensionDescriptors to remove.</param>
		public static void RemoveExtensions (IList<ExtensionDescriptor> extensions)
			{
			if (null == extensions)
				throw ThrowingPolicy.Apply (new ArgumentNullException ("extensions"));

			foreach (ExtensionDescriptor ext in extensions)
				{
				RemoveExtension (ext.Category, ext.Compatibility, ext.ID);
				}
			}

		/// <summary>
		/// Get a list of extension descriptors for extensions with specific category, compatibility and dll name.
		/// </summary>
		/// <param name="categories">List of extension categories.</param>
		/// <param name="compatibility">Compatibility string.</param>
		/// <param name="extension">Extension dll name.</param>
		/// <returns>List of matching ExtensionDescriptors.</returns>
		public static IList<ExtensionDescriptor> FindExtensions (IList<string> categories, string compatibility, string extension)
			{
			if (null == categories || categories.Count < 1)
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "categories"));

			if (string.IsNullOrEmpty (compatibility))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "compatibility"));

			if (string.IsNullOrEmpty (extension))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "extension"));

			List<string> cleanCategories = CleanCategoryList (categories);
			// The list from CleanCategoryList is never null, so this catches the case where every
			// category was blank after trimming.
			if (cleanCategories == null || cleanCategories.Count < 1)
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "categories"));

			List<ExtensionDescriptor> extensionList = new List<ExtensionDescriptor>();
			foreach (string category in cleanCategories)
				{
				FindExtensions (category, compatibility, extension, extensionList);
				}
			if (extensionList.Count > 0)
				return extensionList;
			// No match returns null rather than an empty list, so callers must test for null.
			return null;
			}

		/// <summary>
		/// Get a list of extension descriptors for extensions with specific category, compatibility and dll name.
		/// </summary>
		/// <param name="category">Extension category.</param>
		/// <param name="compatibility">Compatibility string.</param>
		/// <param name="extension">Extension dll name.</param>
		/// <returns>List of matching ExtensionDescriptors.</returns>
		public static IList<ExtensionDescriptor> FindExtensions (string category, string compatibility, string extension)
			{
			List<ExtensionDescriptor> extensionList = new List<ExtensionDescriptor>();
			FindExtensions (category, compatibility, extension, extensionList);
			if (extensionList.Count > 0)
				return extensionList;
			return null;
			}

		/// <summary>
		/// Get a list of extension descriptors for extensions with specific category and compatibility.
		/// </summary>
		/// <param name="category">Extension category.</param>
		/// <param name="compatibility">Compatibility string.</param>
		/// <returns>List of ExtensionDescriptors.</returns>
		public static IList<ExtensionDescriptor> FindExtensions (string category, string compatibility)
			{
			if (string.IsNullOrEmpty (category))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "category"));
			if (string.IsNullOrEmpty (compatibility))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "compatibility"));

			string cleanCategory = category.Trim();
			if (string.IsNullOrEmpty (cleanCategory))
				throw ThrowingPolicy.Apply (new ArgumentException (NULLOREMPTYERROR, "category"));

			List<ExtensionDescriptor> extensionList = new List<ExtensionDescriptor>();
			using (RegistryKey root = OpenExtensionDiscoveryKey (true))
				{
				// With no root key this returns null, the same result as finding nothing.
				if (null == root)
					return null;
				using (RegistryKey compatibilityKey = root.OpenSubKey (MakeCompatibilityKeyString (cleanCategory, compatibility)))
					{
					if (null != compatibilityKey)
						{
						foreach (string subKeyName in compatibilityKey.GetSubKeyNames())
							{
							string location = GetLocation (compatibilityKey, subKeyName);
							string versionString = GetAssemblyVersion (compatibilityKey, subKeyName);
							string categoryVersionString = GetCategoryVersion (compatibilityKey, subKeyName);
							if (string.IsNullOrEmpty (location) || string.IsNullOrEmpty (versionString) || string.IsNullOrEmpty (categoryVersionString))
								continue;

							// Throws FormatException if a subkey name is not a GUID, and fails on
							// malformed stored version strings, which aborts the whole listing.
							extensionList.Add (new ExtensionDescriptor (cleanCategory, new Version (categoryVersionString), compatibility, new Version (versionString), new Guid (subKeyName), location));
							}
						}
					}
				}
			if (extensionList.Count > 0)
				return extensionList;
			return null;
			}

		/// <summary>
		/// Check if a specific extension is registered in this machine.
		/// </summary>
		/// <param name="category">Category of the extension.</param>
		/// <param name="compatibility">Compatibility string of the extension.</param>
		/// <param name="extension">Filename of the extension.</param>
		/// <returns>True, if the extension is registered.</returns>
		public static bool ExtensionExists (string category, string compatibility, string extension)
			{
			IList<ExtensionDescriptor> extensions = FindExtensions (category, compatibility, extension);
			if (null != extensions && extensions.Count > 0)
				return true;
			return false;
			}
		}
	}
