// Stands in for the CAD platform's native item-type objects: the renaming calls that 088's item-type library
// components make. Item-type libraries have no store of their own in this stand-in, so a rename is not kept.
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct CustomProperty { public void _SetName (char* name) { } }
    public unsafe partial struct CustomPropertyContainer { public void _SetName (char* name) { } }
    }

// The element lists of a model in the stand-in's design file: a model's graphic-element list is the model itself
// (every element the stand-in's store holds is graphic; it keeps no control elements).
public unsafe partial class DgnPlatformNativeModule
    {
    public static global::Bentley.DgnPlatform.PersistentElementRefList* DgnModel_GetGraphicElements (global::Bentley.DgnPlatform.DgnModel* model) { return (global::Bentley.DgnPlatform.PersistentElementRefList*)model; }
    }

// EC instance enablers: an enabler obtained for a file's class stores its instances on elements (as the element's
// EC instance XML, see StoreNatives.cs).
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnECInstanceEnabler { internal bool m_onElements; }
    }

public unsafe partial class DgnPlatformNativeModule
    {
    public static global::Bentley.DgnPlatform.DgnECInstanceEnabler* DgnECInstanceEnabler_ObtainForElements (global::Bentley.DgnPlatform.DgnFile* file, char* className)
        {
        if (null == file)
            return null;
        global::Bentley.DgnPlatform.DgnECInstanceEnabler* enabler = (global::Bentley.DgnPlatform.DgnECInstanceEnabler*)System.Runtime.InteropServices.Marshal.AllocHGlobal (sizeof (global::Bentley.DgnPlatform.DgnECInstanceEnabler));
        enabler->m_onElements = true;
        return enabler;
        }
    public static bool SupportsCreateInstanceOnElement (global::Bentley.DgnPlatform.DgnECInstanceEnabler* enabler) { return null != enabler && enabler->m_onElements; }
    }

// A native EC class's name, as the native string its callers read with c_str (the stand-in's native classes are
// unnamed: the string is empty).
namespace Bentley.ECN
    {
    public unsafe partial struct ECClass { public ECClassNameString GetName () { return default; } }
    public unsafe struct ECClassNameString { public char* c_str () { return (char*)global::Bentley.DgnPlatform.NativeStore.String (typeof (ECClassNameString), "Empty", ""); } }
    }

// A native value accessor's location: the enabler, property index and array index of one level.
namespace Bentley.EC
    {
    public unsafe partial struct ECValueAccessor { public unsafe partial struct Location { public ECEnabler* enabler; public int propertyIndex; public int arrayIndex; } }
    }

// The file of a native EC relationship change set: the stand-in's native change records carry no file.
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnECRelationshipChangeRecords { public DgnFile* File { get { return null; } } }
    }

// The native line style cache's mode enums, which the managed line style classes cast their own enums to.
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct LsCacheSymbolReference { public enum StrokeJustification { } public enum RotationMode { } public enum VertexMask { } }
    public unsafe partial struct LsCacheStroke { public enum WidthMode { } public enum CapMode { } }
    public unsafe partial struct LsCacheStrokePatternComponent { public enum PhaseMode { } }
    }

// The index of a design file's models: an iterator over the models the stand-in's file holds, one item per model.
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnIndexIterator
        {
        internal DgnFile* m_file;
        internal int m_next;
        internal DgnIndexItem m_item;
        public static DgnIndexIterator* Alloc (DgnFile* file)
            {
            DgnIndexIterator* it = (DgnIndexIterator*)System.Runtime.InteropServices.Marshal.AllocHGlobal (sizeof (DgnIndexIterator));
            it->m_file = file;
            it->m_next = 0;
            it->m_item = default (DgnIndexItem);
            return it;
            }
        public static void Free (DgnIndexIterator* it) { if (null != it) System.Runtime.InteropServices.Marshal.FreeHGlobal ((System.IntPtr)it); }
        public DgnIndexItem* GetNext ()
            {
            if (m_next >= global::DgnPlatformNativeModule.DgnFile_GetModelCount (m_file))
                return null;
            m_item.m_model = global::DgnPlatformNativeModule.DgnFile_GetModelAt (m_file, m_next++);
            fixed (DgnIndexItem* item = &m_item)
                return item;
            }
        }
    /// <summary>One model of a file's model index.</summary>
    public unsafe partial struct DgnIndexItem { public DgnModel* m_model; }
    }

// A native table cell index, and the native marshaller that releases what it handed out (the stand-in hands out
// blocks the garbage collector or NativeStore owns, so a release has nothing to free).
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct TableCellIndex { public uint m_row, m_col; }
    }
namespace Bentley.Interop.MarshalingNative
    {
    public unsafe partial struct ReleaseMarshaller
        {
        public void Release (void* native) { }
        public void SupressErrorsRelease (void* native) { }
        }
    }
