// Stands in for the CAD platform's native core: multiline styles (088's MultilineStyle). A multiline
// style is an entry of the design file's "MultilineStyle" named table (DesignFileData.Entry(table, name)): the
// enumeration opens each entry by name, a setting that is set is kept in the open copy, and Add / ReplaceSettings
// write it back. Profiles and caps (the drawn lines) are not kept: the stand-in draws nothing.
using System;
using System.Globalization;
using Bentley.DgnPlatform.Store;

namespace Bentley.DgnPlatform
    {
    public static unsafe class MultilineStyleNatives
        {
        public const string Table = "MultilineStyle";

        static NamedStyleData S (MultilineStyle* s) { return NamedStyleData.Of (s); }

        public static double GetDouble (MultilineStyle* s, string key) { NamedStyleData d = S (s); double v; return null != d && double.TryParse (d.Get (key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; }
        public static uint GetUInt (MultilineStyle* s, string key) { NamedStyleData d = S (s); return null == d ? 0 : (uint)d.GetLong (key); }
        public static bool GetBool (MultilineStyle* s, string key) { NamedStyleData d = S (s); return null != d && d.Get (key) == "True"; }
        public static void Set (MultilineStyle* s, string key, object value) { NamedStyleData d = S (s); if (null != d) d.Set (key, value); }
        public static ulong GetId (MultilineStyle* s) { NamedStyleData d = S (s); return null == d ? 0 : d.Id; }
        public static DgnFile* GetFile (MultilineStyle* s) { NamedStyleData d = S (s); return null == d || null == d.File ? null : NativeStore.FileP (d.File); }
        public static void CopyValues (MultilineStyle* s, MultilineStyle* other) { NamedLibrary.CopyValues (s, other); }
        public static int Add (MultilineStyle* s, DgnFile* file) { return NamedStyleFile.Add (S (s), file, Table); }
        public static int ReplaceSettings (MultilineStyle* s, DgnFile* file) { return NamedStyleFile.Replace (S (s), file, Table); }
        }
    }
