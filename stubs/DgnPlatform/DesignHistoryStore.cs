// The CAD core's design history, as far as DesignSync (099) and the ICM tool (194) run through it: a file's history
// is its named table "DesignHistory", one entry a revision (its number, user, description and order); a commit adds
// the next number (1.0 first, then the next minor, or the next major .1), combining revisions keeps the first one.
// The stand-in records no element changes with a revision, so restoring one changes nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bentley.DgnPlatform.Store;

namespace Bentley.DgnPlatform.DgnHistory
    {
    public static unsafe class DesignHistoryStore
        {
        const string Table = "DesignHistory";

        static Dictionary<string, Dictionary<string, string>> Revisions (global::Bentley.DgnPlatform.DgnFile* file)
            {
            DesignFileData store = NativeStore.File (file);
            Dictionary<string, Dictionary<string, string>> table;
            return null != store && store.Tables.TryGetValue (Table, out table) ? table : null;
            }

        public static bool Contains (global::Bentley.DgnPlatform.DgnFile* file) { return null != Revisions (file); }

        public static bool Remove (global::Bentley.DgnPlatform.DgnFile* file)
            {
            DesignFileData store = NativeStore.File (file);
            if (null == store || !store.Tables.Remove (Table))
                return false;
            file->m_dirty = true;
            return true;
            }

        /// <summary>Starts an empty history; false when the file has one already.</summary>
        public static bool Initialize (global::Bentley.DgnPlatform.DgnFile* file)
            {
            DesignFileData store = NativeStore.File (file);
            if (null == store || Contains (file))
                return false;
            store.Tables[Table] = new Dictionary<string, Dictionary<string, string>> (StringComparer.OrdinalIgnoreCase);
            file->m_dirty = true;
            return true;
            }

        /// <summary>The revisions, oldest first: number, user, description.</summary>
        public static IList<string[]> List (global::Bentley.DgnPlatform.DgnFile* file)
            {
            var table = Revisions (file);
            if (null == table)
                return new List<string[]> ();
            return table.OrderBy (r => int.Parse (r.Value["Order"], CultureInfo.InvariantCulture))
                .Select (r => new[] { r.Key, r.Value["User"], r.Value["Description"] }).ToList ();
            }

        /// <summary>Adds the next revision and returns its number; null without a history.</summary>
        public static string Commit (global::Bentley.DgnPlatform.DgnFile* file, string user, string description, bool isMajor)
            {
            var table = Revisions (file);
            if (null == table)
                return null;
            IList<string[]> revisions = List (file);
            string number = "1.0";
            if (0 < revisions.Count)
                {
                int[] tip = revisions[revisions.Count - 1][0].Split ('.').Select (int.Parse).ToArray ();
                number = isMajor ? (tip[0] + 1) + ".1" : tip[0] + "." + (tip[1] + 1);
                }
            table[number] = new Dictionary<string, string> { { "Order", revisions.Count.ToString (CultureInfo.InvariantCulture) }, { "User", user ?? "" }, { "Description", description ?? "" } };
            file->m_dirty = true;
            return number;
            }

        /// <summary>Folds the revisions after first up to last into first, which takes the description.</summary>
        public static bool Combine (global::Bentley.DgnPlatform.DgnFile* file, string first, string last, string description)
            {
            var table = Revisions (file);
            IList<string[]> revisions = List (file);
            int from = revisions.ToList ().FindIndex (r => r[0] == first), to = revisions.ToList ().FindIndex (r => r[0] == last);
            if (null == table || from < 0 || to < from)
                return false;
            for (int i = from + 1; i <= to; i++)
                table.Remove (revisions[i][0]);
            table[first]["Description"] = description ?? "";
            file->m_dirty = true;
            return true;
            }
        }
    }
