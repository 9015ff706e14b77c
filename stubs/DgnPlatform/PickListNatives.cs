// Stands in for the CAD platform's native core: pick lists and text table styles, their libraries and comparisons,
// that 088 calls. A pick list is an entry of the design file's "PickList" named table, a text table
// style one of its "TextTableStyle" table (DesignFileData.Entry(table, name)); a library holds the open copies of a
// file's entries, and saving it writes each back by name. Two objects kept as named-table entries compare by their settings (the id
// only when judgeId, the file only when judgeDgnFile); other native objects compare by their property bags.
using System.Linq;
using Bentley.DgnPlatform.Store;

namespace Bentley.DgnPlatform.Store
    {
    public static unsafe class NativeCompare
        {
        public static bool Equal (void* a, void* b, bool judgeId, bool judgeDgnFile)
            {
            if (a == b)
                return true;
            if (null == a || null == b)
                return false;
            NamedStyleData x = NamedStyleData.Of (a), y = NamedStyleData.Of (b);
            if (null == x || null == y)
                return NativeBag.Equal (a, b);
            if (judgeDgnFile && x.File != y.File)
                return false;
            var xv = x.Values.Where (kv => judgeId || kv.Key != "Id").ToList ();
            var yv = y.Values.Where (kv => judgeId || kv.Key != "Id").ToList ();
            return xv.Count == yv.Count && xv.All (kv => y.Values.ContainsKey (kv.Key) && y.Values[kv.Key] == kv.Value);
            }
        }
    }

namespace Bentley.DgnPlatform
    {
    /// <summary>A file's library of named entries of one table (pick lists, text table styles): each entry is opened by
    /// name into the library's list, and saving the library writes each back under its name.</summary>
    public static unsafe class NamedLibrary
        {
        static System.Collections.Generic.List<System.IntPtr> Lists (void* lib)
            {
            var lists = NativeBag.Get<System.Collections.Generic.List<System.IntPtr>> (lib, "Lists");
            if (null == lists && null != lib)
                NativeBag.Set (lib, "Lists", lists = new System.Collections.Generic.List<System.IntPtr> ());
            return lists ?? new System.Collections.Generic.List<System.IntPtr> ();
            }
        public static uint Count (DgnFile* file, string table) { return (uint)NamedStyleData.Names (NativeStore.File (file), table).Count; }
        /// <summary>Removes all the file's entries of the table; false for a read-only or missing file.</summary>
        public static bool DeleteAll (DgnFile* file, string table)
            {
            DesignFileData f = NativeStore.File (file);
            if (null == f || f.ReadOnly)
                return false;
            f.Tables.Remove (table);
            return true;
            }
        public static uint CountIn (void* lib) { return (uint)Lists (lib).Count; }
        /// <summary>Opens each of the file's entries of the table into the library, by name.</summary>
        public static void Load (DgnFile* file, void* lib, string table)
            {
            DesignFileData f = NativeStore.File (file);
            if (null == f || null == lib)
                return;
            var lists = Lists (lib);
            lists.Clear ();
            foreach (string name in NamedStyleData.Names (f, table))
                lists.Add ((System.IntPtr)NamedStyleData.Open (f, table, name));
            }
        /// <summary>Writes each entry of the library to the file under its name; false when one cannot be written.</summary>
        public static bool Save (DgnFile* file, void* lib)
            {
            DesignFileData f = NativeStore.File (file);
            if (null == f || null == lib)
                return false;
            bool ok = true;
            foreach (System.IntPtr p in Lists (lib))
                {
                NamedStyleData d = NamedStyleData.Of ((void*)p);
                if (null == d)
                    continue;
                if (d.File != f)
                    d.Values.Remove ("Id");
                d.File = f;
                ok &= DgnPlatformNativeModule.SUCCESS == d.Write ();
                }
            return ok;
            }
        public static uint IdOf (void* entry) { NamedStyleData d = NamedStyleData.Of (entry); return null == d ? 0 : (uint)d.Id; }
        public static void* FileOf (void* entry) { NamedStyleData d = NamedStyleData.Of (entry); return null == d || null == d.File ? null : NativeStore.FileP (d.File); }
        /// <summary>Copies the other entry's settings (not its name or id).</summary>
        public static int CopyValues (void* entry, void* other)
            {
            NamedStyleData d = NamedStyleData.Of (entry), o = NamedStyleData.Of (other);
            if (null == d || null == o)
                return DgnPlatformNativeModule.ERROR;
            foreach (var kv in o.Values)
                if (kv.Key != "Id" && kv.Key != "Name")
                    d.Values[kv.Key] = kv.Value;
            return DgnPlatformNativeModule.SUCCESS;
            }
        }

    public static class PickListStore { public const string Table = "PickList"; }
    public static class TextTableStyleStore { public const string Table = "TextTableStyle"; }

    public unsafe partial struct PickList { public unsafe partial struct NativeMethods {
        public static bool Equals (PickList* a0, PickList* a1, bool judgeId, bool judgeDgnFile) { return NativeCompare.Equal (a0, a1, judgeId, judgeDgnFile); } } }
    public unsafe partial struct PickListLibrary { public unsafe partial struct NativeMethods {
        public static bool Equals (PickListLibrary* a0, PickListLibrary* a1, bool judgeId, bool judgeDgnFile) { return NativeCompare.Equal (a0, a1, judgeId, judgeDgnFile); }
        /// <summary>Plain: the stand-in's item type schemas are managed only, so no pick list is known to be referenced by one.</summary>
        public static void ImportReferencedPickLists (void* schema, DgnFile* dgnFile, DgnFile* srcDgnFile) { } } }
    public unsafe partial struct TextTableStyle { public unsafe partial struct NativeMethods {
        public static bool Equals (TextTableStyle* a0, TextTableStyle* a1, bool judgeId, bool judgeDgnFile) { return NativeCompare.Equal (a0, a1, judgeId, judgeDgnFile); } } }
    public unsafe partial struct TextTableStyleLibrary { public unsafe partial struct NativeMethods {
        public static bool Equals (TextTableStyleLibrary* a0, TextTableStyleLibrary* a1, bool judgeId, bool judgeDgnFile) { return NativeCompare.Equal (a0, a1, judgeId, judgeDgnFile); } } }
    }
