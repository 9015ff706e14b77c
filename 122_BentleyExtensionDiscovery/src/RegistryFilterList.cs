/*
 * Stores per-application, per-compatibility include and exclude lists of extension paths in the
 * current user's registry hive. Each list is the key
 * SOFTWARE\...\FilterLists\{application}\{compatibility}\{Include|Exclude}, and each entry in it
 * is a GUID-named subkey whose Location value holds one path. AddExtension appends an entry unless
 * the same path is already there, RemoveExtension deletes a matching entry, and GetExtensions
 * reads all paths back for the filters in FilterManager. All three validate their arguments first,
 * then reach the list through OpenFilterListKey and GetFilterSubkey.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Bentley.Exceptions;
using Microsoft.Win32;
using System.Globalization;

namespace Bentley.ExtensionDiscovery
{
    /// <summary>
    /// Selects the final segment of a list's key path, Include or Exclude.
    /// </summary>
    public enum ExtensionFilterType
    {
        Include,
        Exclude
    };
    
    public static class RegistryFilterList
    {
        /// <summary>
        /// The first four constants name the fixed chain of keys under HKEY_CURRENT_USER;
        /// LOCATION_KEY is the value name read from each entry.
        /// </summary>
        private const string SOFTWARE_KEY = "SOFTWARE";
        private const string BENTLEY_KEY = "Bentley";
        private const string EXTENSION_DISCOVERY_KEY = "Extension Discovery";
        private const string FILTER_LISTS_KEY = "FilterLists";
        private const string INCLUDE_KEY = "Include";
        private const string EXCLUDE_KEY = "Exclude";
        private const string LOCATION_KEY = "Location";
        
        private static RegistryKey OpenFilterListKey()
        {
            // CreateSubKey opens each level writable and creates it if missing, so even a call to
            // GetExtensions leaves this chain of keys behind.
            RegistryKey currentUserKey = Registry.CurrentUser;
            RegistryKey softwareKey = currentUserKey.CreateSubKey(SOFTWARE_KEY);
            RegistryKey bentleyKey = softwareKey.CreateSubKey(BENTLEY_KEY);
            RegistryKey extensionDiscoveryKey = bentleyKey.CreateSubKey(EXTENSION_DISCOVERY_KEY);
            RegistryKey filterListKey = extensionDiscoveryKey.CreateSubKey(FILTER_LISTS_KEY);
            
            return filterListKey;
        }

        private static string GetFilterSubkey(ExtensionFilterType extensionFilterType, string application, string compatibility)
        {
            StringBuilder path = new StringBuilder();

            // For example, application "App", compatibility "2.0" and Include give
            // "App\2.0\Include", a path relative to the FilterLists key; any other enum value
            // leaves the string empty.
            if (extensionFilterType == ExtensionFilterType.Include)
            {
                path.AppendFormat(CultureInfo.InvariantCulture,
                    @"{0}\{1}\{2}", application, compatibility, INCLUDE_KEY);
            }
            else if (extensionFilterType == ExtensionFilterType.Exclude)
            {
                path.AppendFormat(CultureInfo.InvariantCulture,
                    @"{0}\{1}\{2}", application, compatibility, EXCLUDE_KEY);
            }

            return path.ToString();
        }

        /// <summary>
        /// This method adds the extension's path to the include/exclude registry list for a specific application and compatibility.
        /// </summary>
        public static void AddExtension(ExtensionFilterType extensionFilterType, string application,
            string compatibility, string extension)
        {
            if (String.IsNullOrEmpty(application)) 
                throw ThrowingPolicy.Apply(new ArgumentNullException("application"));
            
            if (String.IsNullOrEmpty(compatibility)) 
                throw ThrowingPolicy.Apply(new ArgumentNullException("compatibility"));
            
            if (String.IsNullOrEmpty(extension)) 
                throw ThrowingPolicy.Apply(new ArgumentNullException("extension"));

            RegistryKey filterListKey = OpenFilterListKey();
            string filterSubkeyName = GetFilterSubkey(extensionFilterType, application, compatibility);
            // CreateSubKey builds the whole relative path at once, so the first Add for an
            // application and compatibility creates the list.
            RegistryKey filterKey = filterListKey.CreateSubKey(filterSubkeyName);
            bool found = false;
            
            foreach (string subKeyName in filterKey.GetSubKeyNames())
            {
                RegistryKey subKey = filterKey.OpenSubKey(subKeyName);
                object keyValue = subKey.GetValue(LOCATION_KEY);
                string location;
                
                // An entry without a Location compares as empty, which never matches because
                // extension was checked to be non-empty.
                if (keyValue != null)
                    location = keyValue.ToString();
                else
                    location = String.Empty;

                // The compare is exact and case-sensitive, so "C:\A.dll" and "c:\a.dll" become two
                // entries.
                if (location == extension)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                // A fresh GUID names the entry so its subkey name never clashes with an existing
                // one; the path is kept only in the Location value.
                RegistryKey newKey = filterKey.CreateSubKey(System.Guid.NewGuid().ToString());
                newKey.SetValue(LOCATION_KEY, extension);
            }
        }

        /// <summary>
        /// This function removes the extension's path from the include/exclude registry list for a specific application and compatibility.
        /// </summary>
        public static void RemoveExtension(ExtensionFilterType extensionFilterType, string application, string compatibility, string extension)
        {
            if (String.IsNullOrEmpty(application)) 
                throw ThrowingPolicy.Apply(new ArgumentNullException("application"));
            
            if (String.IsNullOrEmpty(compatibility)) 
                throw ThrowingPolicy.Apply(new ArgumentNullException("compatibility"));
            
            if (String.IsNullOrEmpty(extension)) 
                throw ThrowingPolicy.Apply(new ArgumentNullException("extension"));

            RegistryKey filterListKey = OpenFilterListKey();
            string filterSubkeyName = GetFilterSubkey(extensionFilterType, application, compatibility);
            // The key is opened writable because DeleteSubKey on it needs write access; a missing
            // list means there is nothing to remove.
            RegistryKey filterKey = filterListKey.OpenSubKey(filterSubkeyName, true);
            
            if (filterKey == null)
                return;

            foreach (string subKeyName in filterKey.GetSubKeyNames())
            {
                RegistryKey subKey = filterKey.OpenSubKey(subKeyName);
                object keyValue = subKey.GetValue(LOCATION_KEY);
                string location;
                
                if (keyValue != null)
                    location = keyValue.ToString();
                else
                    location = String.Empty;

                if (location == extension)
                {
                    // Only the first matching entry is deleted; AddExtension never writes a
                    // duplicate, so one is normally all there is.
                    filterKey.DeleteSubKey(subKeyName);
                    return;
                }
            }
        }
        
        /// <summary>
        /// This method retrieves the list of extensions that are in the extension include/exclude list
        /// for a particular application and compatibility
        /// </summary>
        public static IList<string> GetExtensions(ExtensionFilterType extensionFilterType, string application, string compatibility)
        {
            if (String.IsNullOrEmpty(application)) 
                throw ThrowingPolicy.Apply(new ArgumentNullException("application"));
            
            if (String.IsNullOrEmpty(compatibility)) 
                throw ThrowingPolicy.Apply(new ArgumentNullException("compatibility"));
            
            RegistryKey filterListKey = OpenFilterListKey();
            string filterSubkeyName = GetFilterSubkey(extensionFilterType, application, compatibility);
            // OpenSubKey returns null rather than creating the list, so a missing list yields null
            // here.
            RegistryKey filterKey = filterListKey.OpenSubKey(filterSubkeyName, true);
            
            if (filterKey == null)
                return null;

            List<string> filteredItems = new List<string>();

            foreach (string subKeyName in filterKey.GetSubKeyNames())
            {
                RegistryKey subKey = filterKey.OpenSubKey(subKeyName);
                object keyValue = subKey.GetValue(LOCATION_KEY);
                
                // Entries without a Location value are skipped instead of being returned as empty
                // strings.
                if (keyValue != null)
                    filteredItems.Add(keyValue.ToString());
            }

            // An empty list becomes null, so callers see no list and a list with no entries the
            // same way; IncludeFilter depends on this to pass everything.
            if (filteredItems.Count > 0)
                return filteredItems;
            
            return null;
        }
    }
}
