/*
 * Keeps the list of processing groups as keys in a shared XML groups file, each stored with an
 * empty value, through FileUtility. Overloads without a directory pass null as the alternate
 * shared directory to GetGroupsFilePath. Adding and deleting log any failure instead of throwing,
 * and reading returns a sorted array of names or null.
 */
using System;
using System.Collections;

namespace Bentley.DistributedProcessing
{
    public static class Groups
    {
        public static void AddGroup(String name)
        {
            AddGroup(name, null);
        }

        public static void AddGroup(String name, String altSharedDirectory)
        {
            try
            {
                // The group name is the key and the value is left empty. Only the keys are read
                // back by GetAvailableGroups.
                FileUtility.WriteValueToXmlFile(FileUtility.GetGroupsFilePath(altSharedDirectory), name, String.Empty);
            }
            catch (Exception exception)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to add group: " + exception);
            }
        }

        public static void DeleteGroup(String name)
        {
            DeleteGroup(name, null);
        }

        public static void DeleteGroup(String name, String altSharedDirectory)
        {
            try
            {
                FileUtility.DeleteValueFromXmlFile(FileUtility.GetGroupsFilePath(altSharedDirectory), name);
            }
            catch (Exception exception)
            {
                Log.Ref.Error(DPLog.Namespaces.Core, "Failed to delete group: " + exception);
            }
        }

        public static string[] AvailableGroups
        {
            get { return GetAvailableGroups(null); }
        }

        public static string[] GetAvailableGroups(String altSharedDirectory)
        {
            Hashtable groupsTable = null;

            try
            {
                groupsTable = FileUtility.GetValuesFromXmlFile(FileUtility.GetGroupsFilePath(altSharedDirectory));
                // An empty table is handled like a missing file, so callers get null rather than a
                // zero-length array.
                if (null != groupsTable && groupsTable.Count > 0)
                {
                    var groups = new string[groupsTable.Keys.Count];
                    int index = 0;
                    foreach (String key in groupsTable.Keys)
                    {
                        groups[index++] = key;
                    }

                    // Array.Sort orders the names with the default string comparer, so keys read
                    // as "B", "A" come back as "A", "B".
                    Array.Sort(groups);
                    return groups;
                }
            }
                // Bad file. Don't throw exception.
            catch (Exception)
            {
            }
            // If no file or fail to read file, return null.
            return null;
        }
    }
}
