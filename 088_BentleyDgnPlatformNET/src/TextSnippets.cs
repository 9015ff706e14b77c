// Text snippets and their categories: named entries of the design file's "TextSnippet" and "TextSnippetCategory"
// tables, made by name (Create), stored by Add / Replace, removed by Delete, and enumerated by DgnTextSnippetIterator.
// A snippet's text block is the text engine's (not kept by the stand-in core).
using System;
using System.Collections.Generic;
using Bentley.DgnPlatform.Store;

namespace Bentley.DgnPlatformNET
    {
    public partial class DgnTextSnippet
        {
        internal const string Table = "TextSnippet";

        internal unsafe DgnTextSnippet (string name, DgnFile file)
            {
            m_nativeTextSnippet = (Bentley.DgnPlatform.DgnTextSnippet*)NamedStyleData.Open (Bentley.DgnPlatform.NativeStore.File (file.GetDgnFileP ()), Table, name);
            }

        unsafe void Disposing (bool disposing)
            {
            NamedStyleData.Free (m_nativeTextSnippet);
            m_nativeTextSnippet = null;
            }
        }

    public partial class DgnTextSnippetCategory
        {
        internal const string Table = "TextSnippetCategory";

        internal unsafe DgnTextSnippetCategory (string name, DgnFile file)
            {
            m_nativeTextSnippetCategory = (Bentley.DgnPlatform.DgnTextSnippetCategory*)NamedStyleData.Open (Bentley.DgnPlatform.NativeStore.File (file.GetDgnFileP ()), Table, name);
            }

        unsafe void FreeManaged () { FreeUnmanaged (); }

        unsafe void FreeUnmanaged ()
            {
            NamedStyleData.Free (m_nativeTextSnippetCategory);
            m_nativeTextSnippetCategory = null;
            }
        }

    public partial class DgnTextSnippetIterator
        {
        List<string> m_names;
        int m_index = -1;

        unsafe bool MoveNextInternal ()
            {
            if (null == m_names)
                m_names = NamedStyleData.Names (null == m_dgnFile ? null : Bentley.DgnPlatform.NativeStore.File (m_dgnFile.GetDgnFileP ()), DgnTextSnippet.Table);
            return ++m_index < m_names.Count;
            }

        unsafe DgnTextSnippet GetMember ()
            {
            if (null == m_names || m_index < 0 || m_index >= m_names.Count)
                return null;
            return new DgnTextSnippet ((Bentley.DgnPlatform.DgnTextSnippet*)NamedStyleData.Open (Bentley.DgnPlatform.NativeStore.File (m_dgnFile.GetDgnFileP ()), DgnTextSnippet.Table, m_names[m_index]));
            }

        void FreeUnmanaged () { m_names = null; m_index = -1; }
        }

    /// <summary>The native entry points of text snippets, over the snippet's named-table entry.</summary>
    internal unsafe partial class DgnExtendedObjectsNative
        {
        internal unsafe partial class Methods : global::DgnPlatformNativeModule
            {
            internal static Bentley.DgnPlatform.DgnFile* GetFile (Bentley.DgnPlatform.DgnTextSnippet* s) { NamedStyleData d = NamedStyleData.Of (s); return null == d ? null : Bentley.DgnPlatform.NativeStore.FileP (d.File); }
            internal static ulong GetID (Bentley.DgnPlatform.DgnTextSnippet* s) { NamedStyleData d = NamedStyleData.Of (s); return null == d ? 0 : d.Id; }
            /// <summary>The text block is laid out by the text engine, which the stand-in core lacks: nothing is kept.</summary>
            internal static void SetSnippetText (Bentley.DgnPlatform.DgnTextSnippet* s, Bentley.DgnPlatform.TextBlock* text) { }
            internal static int Add (Bentley.DgnPlatform.DgnTextSnippet* s, Bentley.DgnPlatform.DgnFile* file) { NamedStyleData d = NamedStyleData.Of (s); return null == d ? ERROR : d.Add (Bentley.DgnPlatform.NativeStore.File (file)); }
            internal static void CopyValues (Bentley.DgnPlatform.DgnTextSnippet* s, Bentley.DgnPlatform.DgnTextSnippet* source) { NamedStyleData d = NamedStyleData.Of (s); if (null != d) d.CopyValues (NamedStyleData.Of (source)); }
            internal static bool IsPersisted (Bentley.DgnPlatform.DgnTextSnippet* s) { NamedStyleData d = NamedStyleData.Of (s); return null != d && d.IsPersisted; }
            }
        }

    /// <summary>The native entry points of text snippet categories, over the category's named-table entry.</summary>
    internal unsafe partial class DgnTextSnippetCategoryNative
        {
        internal unsafe partial class VirtualMethods : global::DgnPlatformNativeModule
            {
            internal static Bentley.DgnPlatform.DgnFile* GetFile (Bentley.DgnPlatform.DgnTextSnippetCategory* c) { NamedStyleData d = NamedStyleData.Of (c); return null == d ? null : Bentley.DgnPlatform.NativeStore.FileP (d.File); }
            /// <summary>Two categories are the same when they name one entry of one file.</summary>
            internal static bool IsSame (Bentley.DgnPlatform.DgnTextSnippetCategory* a, Bentley.DgnPlatform.DgnTextSnippetCategory* b)
                {
                NamedStyleData x = NamedStyleData.Of (a), y = NamedStyleData.Of (b);
                return null != x && null != y && x.File == y.File && string.Equals (x.Name, y.Name, StringComparison.OrdinalIgnoreCase);
                }
            internal static int Add (Bentley.DgnPlatform.DgnTextSnippetCategory* c, Bentley.DgnPlatform.DgnFile* file) { NamedStyleData d = NamedStyleData.Of (c); return null == d ? ERROR : d.Add (Bentley.DgnPlatform.NativeStore.File (file)); }
            internal static int Replace (Bentley.DgnPlatform.DgnTextSnippetCategory* c, Bentley.DgnPlatform.DgnFile* file) { NamedStyleData d = NamedStyleData.Of (c); return null == d ? ERROR : d.Replace (Bentley.DgnPlatform.NativeStore.File (file)); }
            internal static int Delete (Bentley.DgnPlatform.DgnTextSnippetCategory* c, Bentley.DgnPlatform.DgnFile* file) { NamedStyleData d = NamedStyleData.Of (c); return null == d ? ERROR : d.Delete (Bentley.DgnPlatform.NativeStore.File (file)); }
            }
        }
    }
