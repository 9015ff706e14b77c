// Stand-in for the drawing-database toolkit's value types (AcDb*, AcCm*, AcGi*) and the ATL string type that the
// structures publish extension's (161) native half reads by offset: opaque, sized as the 32-bit toolkit lays them out.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)] public struct AcDbObjectId { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct AcCmEntityColor { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct AcCmTransparency { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct AcDbSubentId { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct AcGiStyleAttributes { }

namespace ATL
{
    /// <summary>The ATL string (one pointer to its characters).</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct bt { }
}

namespace Bentley.Ustn
    {
    using Bentley.DgnPlatform.Store;
    using Bentley.Ustn.Element;

    /// <summary>
    /// Stands in for the CAD host's natives that the structures publish extension's (161) Module1 calls: display paths
    /// (made by mdlDisplayPath_new: one element), memory blocks and element handles on element refs.
    /// </summary>
    public unsafe partial class ProStructuresNativeModule : UstnNativeModule
        {
        protected ProStructuresNativeModule () { }

        public static int mdlDisplayPath_getCount (DisplayPath* path) { return null == path || null == NativeObjects.Target (path) ? 0 : 1; }

        public static IElementRef* mdlDisplayPath_getElem (DisplayPath* path, int index)
            {
            return 0 == index && null != path ? NativeObjects.Ptr<IElementRef> (NativeObjects.Target (path)) : null;
            }

        public static DgnModelRef* mdlDisplayPath_getPathRoot (DisplayPath* path)
            {
            ElementData element = null == path ? null : NativeObjects.Target (path) as ElementData;
            return null == element ? null : NativeObjects.Ptr<DgnModelRef> (element.Model);
            }

        public static void* AllocateMemory2 (uint size) { return (void*)System.Runtime.InteropServices.Marshal.AllocHGlobal ((System.IntPtr)size); }

        /// <summary>Builds an element handle in the memory given and returns it.</summary>
        public static ElemHandle* CreateElemHandleFromRef (ElemHandle* memory, IElementRef* elementRef, DgnModelRef* modelRef)
            {
            *memory = ElemHandle.FromElementRef (elementRef, modelRef);
            return memory;
            }
        }
    }
