// Stand-in for the CAD host's native layouts that the markup add-in (153, Bentley.Markup) names only through
// pointers: the native std:: container and iterator layouts its decompiled C++/CLI half walks, and the host's
// native value holders, tool and event records. Opaque here: the add-in reaches them through pointers only.
namespace std
    {
    public partial struct Callback { }
    public partial struct CharVector { }
    public partial struct DescrPointerVector { }
    public partial struct ElementDescrCursor { }
    public partial struct ElementDescrList { }
    public partial struct ElementDescrPosition { }
    public partial struct ElementDescrVector { }
    public partial struct ExpressionList { }
    public partial struct ExpressionListBase { public partial struct const_iterator { } }
    public partial struct ExpressionVector { }
    public partial struct IntVector { }
    public partial struct MapContainer { }
    public partial struct MapNodeAllocator { }
    public partial struct MapNodeTraits { public partial struct _Node { } }
    public partial struct NativeMap { public partial struct iterator { } public partial struct const_iterator { } }
    public partial struct NativeMarker { }
    public partial struct NativePlaceholder { }
    public partial struct NativeSet { public partial struct iterator { } public partial struct const_iterator { } }
    public partial struct NativeSlot { }
    public partial struct NativeTag { }
    public partial struct NativeToken { }
    public partial struct NativeTree { public partial struct iterator { } public partial struct const_iterator { } }
    public partial struct NativeValueHolder { }
    public partial struct NodeAllocator { }
    public partial struct NodeTree { public partial struct iterator { } public partial struct const_iterator { } }
    public partial struct NodeTreeBase { public partial struct _Node { } }
    public partial struct OwnedBuffer { }
    public partial struct OwnedObject { }
    public partial struct SequenceConstIterator { }
    public partial struct SetContainer { }
    public partial struct SetNodeAllocator { }
    public partial struct SetNodeTraits { public partial struct _Node { } }
    public partial struct TreeContainer { }
    public partial struct TreeNodeAllocator { }
    public partial struct TreeNodeTraits { public partial struct _Node { } }
    public partial struct UInt64Less { }
    public partial struct UpdateSequenceVector { }
    public partial struct UserCollection { }
    public partial struct UserConstIterator { }
    public partial struct UserIterator { }
    public partial struct WStringIterator { }
    public partial struct WideString { }
    public partial struct _Nonscalar_ptr_iterator_tag { }
    public partial struct _Range_checked_iterator_tag { }
    public partial struct _Scalar_ptr_iterator_tag { }
    public partial struct _Undefined_move_tag { }
    public partial struct bidirectional_iterator_tag { }
    public partial struct CallbackBase { }
    public partial struct random_access_iterator_tag { }
    }

namespace Bentley
    {
    public partial struct NativeInt { }
    public partial struct HandleHolder { }
    public partial struct NativeHandleHolder { }
    public partial struct NativeObjectHolder { }
    public partial struct NativeRefHolder { }
    public partial struct ClearableValue { }
    public partial struct ResettableValue { }
    }

namespace Bentley.Memory
    {
    public partial struct IntAllocator { }
    }

namespace Bentley.Ustn
    {
    public partial struct MstnTool { }
    public partial struct MstnButtonEvent { }
    public partial struct Mstn3DInputEvent { }
    public partial struct MstnMouseWheelEvent { }
    public partial struct UstnRefCountedBase { }
    public partial struct WorkingFileHolder { }
    public partial struct WorkingModelHolder { }
    public partial struct TxnPos { }
    public partial struct ViewInfo { }
    public partial struct DocumentRepositoryUser { }
    public partial struct DocumentRepository { }
    public partial struct DialogHandle { }
    public partial struct NativeContext { }
    }

namespace Bentley.Ustn.Text
    {
    public partial struct FontNumMap { }
    }

namespace Bentley.Ustn.Element
    {
    public partial struct EditElemHandle { }
    }

namespace Bentley.Ustn
    {
    /// <summary>Types of the host's C API that the markup add-in's Module1 (derived from this module) names.</summary>
    public unsafe partial class UstnNativeModule
        {
        // The C runtime and memory functions of the host that the markup add-in's Module1 calls.
        public static int _wcsicmp (char* a, char* b) { return string.Compare (new string (a), new string (b), System.StringComparison.OrdinalIgnoreCase); }
        public static int wcsicmp (char* a, char* b) { return _wcsicmp (a, b); }
        public static int _wcsnicmp (char* a, char* b, long count)
            {
            string x = new string (a), y = new string (b);
            return string.Compare (x.Substring (0, (int)System.Math.Min (count, x.Length)), y.Substring (0, (int)System.Math.Min (count, y.Length)), System.StringComparison.OrdinalIgnoreCase);
            }
        public static uint WideStringLength (char* s) { uint n = 0; while (0 != s[n]) n++; return n; }
        public static int memmove_s (void* dest, long destSize, void* src, long count)
            {
            if (count > destSize)
                return 34; // ERANGE
            System.Buffer.MemoryCopy (src, dest, destSize, count);
            return 0;
            }
        public static void* memutil_malloc (long size, int tag) { return (void*)System.Runtime.InteropServices.Marshal.AllocHGlobal ((System.IntPtr)size); }
        public static void memutil_free (void* p) { if (null != p) System.Runtime.InteropServices.Marshal.FreeHGlobal ((System.IntPtr)p); }

        public partial struct NativeExpressionInfo { }
        public partial struct ScopedString { }
        public partial struct KeyCompare { }
        public partial struct MSFileNameW { }
        public partial struct MSFileNameA { }
        public partial struct NamedGroup { }
        public partial struct viewGroup { }
        public partial struct sheetSizeInfo { }
        public partial struct HUDMarkerCategory { }
        public partial struct NamedGroupMember { }
        public partial struct copyContext { }
        public partial struct referenceFile { }
        public partial struct unitinfo { }
        public partial struct _dVec2d { public double x, y; }
        public partial struct _dVec3d { public double x, y, z; }
        public partial struct _dRange2d { public _dVec2d low, high; }
        public enum VIEWGROUP_ChangeType { BeforeApply, CreateApply }
        public enum Orientation { Portrait, Landscape }
        }
    }
