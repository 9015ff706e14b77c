// Stands in for the CAD platform's native core: text styles (088's DgnTextStyle). A text style is an
// entry of the design file's "TextStyle" named table (DesignFileData.Entry(table, name)): the enumeration opens
// each entry by name, a setting that is set is kept in the open copy, and Add / ReplaceSettings write it back.
using System;
using System.Globalization;
using Bentley.DgnPlatform.Store;

namespace Bentley.DgnPlatform
    {
    public static unsafe class TextStyleNatives
        {
        public const string Table = "TextStyle";

        static NamedStyleData S (DgnTextStyle* s) { return NamedStyleData.Of (s); }

        public static char* GetName (DgnTextStyle* s) { NamedStyleData d = S (s); return null == d ? null : NativeStore.String (d, "Name", d.Name); }
        public static ulong GetElementId (DgnTextStyle* s) { NamedStyleData d = S (s); return null == d ? 0 : d.Id; }
        public static DgnFile* GetFile (DgnTextStyle* s) { NamedStyleData d = S (s); return null == d || null == d.File ? null : NativeStore.FileP (d.File); }
        public static int SetProperty (DgnTextStyle* s, TextStyleProperty p, object value)
            {
            NamedStyleData d = S (s);
            if (null == d)
                return DgnPlatformNativeModule.ERROR;
            d.Set ("Property." + (int)p, value);
            return DgnPlatformNativeModule.SUCCESS;
            }
        public static int Add (DgnTextStyle* s, DgnFile* file) { return NamedStyleFile.Add (S (s), file, Table); }
        public static int ReplaceSettings (DgnTextStyle* s, DgnFile* file) { return NamedStyleFile.Replace (S (s), file, Table); }
        /// <summary>Copies the other style's settings (not its name or id).</summary>
        public static void CopyValues (DgnTextStyle* s, DgnTextStyle* other)
            {
            NamedStyleData d = S (s), o = S (other);
            if (null == d || null == o)
                return;
            foreach (var kv in o.Values)
                if (kv.Key.StartsWith ("Property.", StringComparison.Ordinal))
                    d.Values[kv.Key] = kv.Value;
            }
        }

    /// <summary>Writing a named style of a design file back to its table by name.</summary>
    public static unsafe class NamedStyleFile
        {
        static bool Exists (DesignFileData f, string table, string name) { return NamedStyleData.Names (f, table).Exists (n => string.Equals (n, name, StringComparison.OrdinalIgnoreCase)); }

        /// <summary>Adds the style to the file's table under its name; ERROR when the file already has one of that name.</summary>
        public static int Add (NamedStyleData d, DgnFile* file, string table)
            {
            DesignFileData f = NativeStore.File (file) ?? (null == d ? null : d.File);
            if (null == d || null == f || Exists (f, table, d.Name))
                return DgnPlatformNativeModule.ERROR;
            d.File = f;
            d.Values.Remove ("Id");
            return d.Write ();
            }
        /// <summary>Writes the style's settings over the file's entry of the same name; ERROR when there is none.</summary>
        public static int Replace (NamedStyleData d, DgnFile* file, string table)
            {
            DesignFileData f = NativeStore.File (file) ?? (null == d ? null : d.File);
            if (null == d || null == f || !Exists (f, table, d.Name))
                return DgnPlatformNativeModule.ERROR;
            d.File = f;
            return d.Write ();
            }
        }
    }
