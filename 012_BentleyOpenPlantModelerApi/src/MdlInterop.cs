// The plant modeller API's interop class with the CAD host (MdlInterop; its C++/CLI source was not shipped), written
// from its callers: the active model and the instances stored in it (the CAD host stand-in's design file, see
// NativeMethods.cs and BMECApi.Native.cs), and the element handles that carry an element and its model (a native
// block of two pointers). Transient graphics and view flags drive the host's views: plain stand-ins.
using System;
using System.Runtime.InteropServices;
using Bentley.DgnPlatform;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;

namespace Bentley.OpenPlant.Modeler.Api
    {
    internal static unsafe class MdlInterop
        {
        /// <summary>The host's transient element (markers); none is kept.</summary>
        internal static long msTransientElmP = 0;

        internal static void mdlTransient_free (long transient, bool redraw) { }

        internal static DgnModelRef* GetActiveModelRef () { return Mstn.mdlModelRef_getActive (); }
        internal static bool IsActiveModelRef (DgnModelRef* modelRef) { return Mstn.mdlModelRef_isActiveModel (modelRef); }
        internal static bool IsActiveModelRefReadonly (DgnModelRef* modelRef) { return Mstn.mdlModelRef_isReadOnly (modelRef); }

        /// <summary>Every component instance stored in the active model (the connection is to the active model).</summary>
        internal static IECInstance[] GetEverything (RepositoryConnection connection)
            {
            return BMECApi.Instance.GetEverythingFromModel (GetActiveModelRef ());
            }

        internal static bool IsActiveAndDisplayable (void* dvs) { return false; }
        internal static int SetEdgeJointsFlag (void* dvs, bool showCenterlines) { return 0; }

        /// <summary>A handle on the element of that model.</summary>
        internal static EditElementHandle* NewEditElementHandle (ElementRefBase* elementRef, DgnModelRef* modelRef)
            {
            IntPtr* block = (IntPtr*)Marshal.AllocHGlobal (2 * IntPtr.Size);
            block[0] = (IntPtr)elementRef;
            block[1] = (IntPtr)modelRef;
            return (EditElementHandle*)block;
            }

        internal static ElementRefBase* GetElementRef (EditElementHandle* eh) { return null == eh ? null : (ElementRefBase*)((IntPtr*)eh)[0]; }
        internal static DgnModelRef* GetModelRef (EditElementHandle* eh) { return null == eh ? null : (DgnModelRef*)((IntPtr*)eh)[1]; }
        internal static void FreeEditElementHandle (EditElementHandle* eh) { if (null != eh) Marshal.FreeHGlobal ((IntPtr)eh); }
        }
    }
