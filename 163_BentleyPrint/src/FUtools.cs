/*
 * Provides string helpers for file and folder specifications: replacing the first case-insensitive
 * match of a substring, testing for DMS-style prefixes, and converting between a folder path and
 * its components. GetFullFolderComponents splits a path on either slash, returns full paths as
 * split, and hands other paths to NormalizeComponents along with the source file.
 * GetFolderNameFromComponents rebuilds a path from such an array.
 */
using System;
using System.IO;
using System.Windows.Forms;
namespace Bentley.Print
{
    public sealed partial class FUTools
    {
        /// <summary>
        /// Replaces only the first case-insensitive match, and ufs must not be null. It returns
        /// null, not the input, when oldValue is empty, newValue is null or nothing matches.
        /// Example: C:\Data\a.dgn with "data" replaced by "Work" gives prefix C:\ and suffix
        /// \a.dgn, so the result is C:\Work\a.dgn.
        /// </summary>
        public static string ReplaceString(string ufs, string oldValue, string newValue)
        {
            if (String.IsNullOrEmpty(oldValue))
            {
                return null;
            }
            if (null == newValue)
            {
                return null;
            }
            int startIndex = ufs.IndexOf(oldValue, StringComparison.InvariantCultureIgnoreCase);
            if (-1 == startIndex)
            {
                return null;
            }
            String   prefix;
            if (startIndex > 0)
            {
                prefix = ufs.Substring(0, startIndex);
            }
            else
            {
                prefix = String.Empty;
            }
            String   suffix;
            int suffixIndex = oldValue.Length + startIndex;
            if (suffixIndex < ufs.Length)
            {
                suffix = ufs.Substring(suffixIndex);
            }
            else
            {
                suffix = String.Empty;
            }
            return (prefix + newValue + suffix);
        }

        public static bool IsDmsDocument(string ufs)
        {
            // The prefix test is case-sensitive, so a path starting "PW:" or "HTTP:" is not
            // treated as a DMS document.
            return (ufs.StartsWith(@"pw:") || ufs.StartsWith(@"http:"));
        }

        public static string[] GetFullFolderComponents(string inputFolderName, string fullyQualifiedSourceFile)
        {
            if (String.IsNullOrEmpty(inputFolderName))
            {
                return null;
            }
            // Empty entries are dropped, so a doubled or trailing slash adds no empty component.
            string[] comps = inputFolderName.Split(new char[] {'\\', '/'}, StringSplitOptions.RemoveEmptyEntries);
            if (null != comps && comps.Length >= 1)
            {
                // Splitting removes the UNC double backslash, so it is put back on the first
                // component: \\server\share yields \\server and share.
                if (inputFolderName.Length > 2 && '\\' == inputFolderName[0] && '\\' == inputFolderName[1])
                {
                    comps[0] = @"\\" + comps[0];
                }
                if (FUTools.IsFullHfs(inputFolderName))
                {
                    return comps;
                }
                // comps is non-empty here, so the string has at least one character to test.
                bool leadingSlash = (('\\' == inputFolderName[0]) || ('/' == inputFolderName[0]));
                return FUTools.NormalizeComponents(comps, fullyQualifiedSourceFile, leadingSlash);
            }
            return null;
        }

        public static string GetFolderNameFromComponents(string[] components)
        {
            if (null == components)
            {
                return null;
            }
            string   folderName = null;
            for (int compIndex = 0; compIndex < components.Length; ++compIndex)
            {
                string comp = components[compIndex];
                if (null == folderName)
                {
                    // Only the first component gets a separator: "pw:" gets two backslashes and
                    // anything else gets one. For example, {"C:", "a", "b"} becomes C:\ and then
                    // C:\a\b. An empty array returns null.
                    if (0 == String.Compare(comp, @"pw:", true))
                    {
                        folderName = comp + @"\\";
                    }
                    else
                    {
                        folderName = comp + @"\";
                    }
                    continue;
                }
                else
                {
                    folderName = Path.Combine(folderName, comp);
                }
            }
            return folderName;
        }
    }
}
