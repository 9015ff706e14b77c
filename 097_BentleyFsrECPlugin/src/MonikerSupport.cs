using System;
using System.IO;
using System.Text.RegularExpressions;

using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;

namespace Bentley.FsrECPlugin
    {
    /// <summary>
    /// Monikers of the file system repository. A location moniker is the path of a file or folder
    /// inside the repository. A permanent moniker names an instance whatever its path:
    /// "fsr:&lt;repository location&gt;|&lt;schema&gt;|&lt;class&gt;|&lt;instance id&gt;".
    /// </summary>
    internal static class MonikerSupport
        {
        /// <summary>The name of the regular-expression group that holds the repository location.</summary>
        internal const string RepositoryLocationKey = "location";

        private const string Prefix = "fsr:";
        private static readonly Regex s_permanentMoniker = new Regex ("^fsr:(?<location>[^|]*)\\|(?<schema>[^|]*)\\|(?<class>[^|]*)\\|(?<id>.*)$", RegexOptions.IgnoreCase);

        internal static bool IsPermanentMoniker (string moniker)
            {
            Match match;
            return IsPermanentMoniker (moniker, out match);
            }

        internal static bool IsPermanentMoniker (string moniker, out Match match)
            {
            match = (null == moniker) ? null : s_permanentMoniker.Match (moniker);
            return null != match && match.Success;
            }

        internal static string BuildPermanentMoniker (string repositoryLocation, IECInstance instance)
            {
            return Prefix + repositoryLocation + "|" + instance.ClassDefinition.Schema.Name + "|" + instance.ClassDefinition.Name + "|" + instance.InstanceId;
            }

        internal static string BuildPermanentMoniker (RepositoryIdentifier repository, ECTypedKey key)
            {
            return Prefix + repository.Location + "|" + key.SchemaName + "|" + key.ClassName + "|" + key.InstanceId;
            }

        /// <summary>
        /// The key a permanent moniker names; null when the string is no permanent moniker or names
        /// another repository.
        /// </summary>
        internal static ECTypedKey ConvertPermanentMonikerToKey (string repositoryLocation, string moniker)
            {
            Match match;
            if (!IsPermanentMoniker (moniker, out match) || !String.Equals (match.Groups[RepositoryLocationKey].Value, repositoryLocation, StringComparison.OrdinalIgnoreCase))
                return null;
            return Bentley.EC.Persistence.Utility.CreateECObjectsKey (match.Groups["schema"].Value, match.Groups["class"].Value, match.Groups["id"].Value);
            }

        internal static ECTypedKey ConvertPermanentMonikerToKey (RepositoryIdentifier repository, string moniker)
            {
            return ConvertPermanentMonikerToKey (repository.Location, moniker);
            }

        /// <summary>
        /// True when the moniker is the path of the repository folder or of something inside it.
        /// </summary>
        internal static bool ValidateLocationMoniker (string repositoryLocation, string moniker)
            {
            if (String.IsNullOrEmpty (moniker) || String.IsNullOrEmpty (repositoryLocation) || IsPermanentMoniker (moniker))
                return false;
            string root = Path.GetFullPath (repositoryLocation).TrimEnd (Path.DirectorySeparatorChar);
            string path = Path.GetFullPath (moniker).TrimEnd (Path.DirectorySeparatorChar);
            return String.Equals (path, root, StringComparison.OrdinalIgnoreCase) || path.StartsWith (root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
