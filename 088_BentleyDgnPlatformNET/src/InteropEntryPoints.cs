// The native entry points that 088's own classes call through interop holder classes
// (generated from their call sites, then edited): a setting that is set is kept in the native object's
// property bag (Bentley.DgnPlatform.Store.NativeBag) and read back; raster clips, sub-entities, presentations
// and notifications stay plain (the stand-in has no renderer, solid kernel or notification centre).
#pragma warning disable 0108, 0114
using Bentley.DgnPlatform.Store;

namespace Bentley.DgnPlatformNET
    {
    internal partial class Methods
        {
        internal unsafe partial class MultilineStylePropMaskInterop : global::DgnPlatformNativeModule
            {
            internal static bool AnyBitSet (global::Bentley.DgnPlatform.MultilineStylePropMask* a0) { return WrapperMethods.AnyMlinePropertiesSet (a0); }
            internal static void ClearAllBits (global::Bentley.DgnPlatform.MultilineStylePropMask* a0) { WrapperMethods.InitMlineProperties (a0); }
            internal static void CopyValues (global::Bentley.DgnPlatform.MultilineStylePropMask* a0, global::Bentley.DgnPlatform.MultilineStylePropMask* a1) { WrapperMethods.CopyMlinePropMask (a0, a1); }
            internal static bool GetCapBit (global::Bentley.DgnPlatform.MultilineStylePropMask* a0, MultilineCapType a1, uint a2) { return WrapperMethods.GetMlineCapStyleProperty (a0, (uint)a1, a2); }
            internal static bool GetGeneralBit (global::Bentley.DgnPlatform.MultilineStylePropMask* a0, uint a1) { return WrapperMethods.GetMlineStyleProperty (a0, a1); }
            internal static bool GetProfileBit (global::Bentley.DgnPlatform.MultilineStylePropMask* a0, uint a1, uint a2) { return WrapperMethods.GetMlineSymProperty (a0, a1, a2); }
            internal static int SetCapBit (global::Bentley.DgnPlatform.MultilineStylePropMask* a0, MultilineCapType a1, uint a2, bool a3) { return WrapperMethods.SetMlineCapStyleProperty (a0, (uint)a1, a2, a3); }
            internal static int SetGeneralBit (global::Bentley.DgnPlatform.MultilineStylePropMask* a0, uint a1, bool a2) { return WrapperMethods.SetMlineStyleProperty (a0, a1, a2); }
            internal static int SetProfileBit (global::Bentley.DgnPlatform.MultilineStylePropMask* a0, uint a1, uint a2, bool a3) { return WrapperMethods.SetMlineSymProperty (a0, a1, a2, a3); }
            }
        internal unsafe partial class PointFormatterInterop : global::DgnPlatformNativeModule
            {
            internal static global::Bentley.DgnPlatform.IAuxCoordSys* GetAuxCoordSys (global::Bentley.DgnPlatform.PointFormatter* a0) { return (global::Bentley.DgnPlatform.IAuxCoordSys*)NativeBag.Get<System.IntPtr> (a0, "AuxCoordSys"); }
            internal static global::Bentley.DgnPlatform.DistanceFormatter* GetDistanceFormatter (global::Bentley.DgnPlatform.PointFormatter* a0) { return (global::Bentley.DgnPlatform.DistanceFormatter*)NativeChild.Of (a0, "DistanceFormatter"); }
            internal static bool GetIs3d (global::Bentley.DgnPlatform.PointFormatter* a0) { return NativeBag.Get<bool> (a0, "Is3d"); }
            internal static void SetAuxCoordSys (global::Bentley.DgnPlatform.PointFormatter* a0, global::Bentley.DgnPlatform.IAuxCoordSys* a1) { NativeBag.Set (a0, "AuxCoordSys", (System.IntPtr)a1); }
            internal static void SetDistanceFormatter (global::Bentley.DgnPlatform.PointFormatter* a0, global::Bentley.DgnPlatform.DistanceFormatter* a1) { NativeBag.Copy (NativeChild.Of (a0, "DistanceFormatter"), a1); }
            internal static void SetIs3d (global::Bentley.DgnPlatform.PointFormatter* a0, bool a1) { NativeBag.Set (a0, "Is3d", a1); }
            }
        internal unsafe partial class PointParserInterop : global::DgnPlatformNativeModule
            {
            internal static global::Bentley.DgnPlatform.DistanceParser* GetDistanceParser (global::Bentley.DgnPlatform.PointParser* a0) { return (global::Bentley.DgnPlatform.DistanceParser*)NativeChild.Of (a0, "DistanceParser"); }
            internal static bool GetIs3d (global::Bentley.DgnPlatform.PointParser* a0) { return NativeBag.Get<bool> (a0, "Is3d"); }
            internal static void SetIs3d (global::Bentley.DgnPlatform.PointParser* a0, bool a1) { NativeBag.Set (a0, "Is3d", a1); }
            }
        }
    internal unsafe partial class WrapperMethods : global::DgnPlatformNativeModule
            {
        static string Key (string kind, uint a, uint b) { return kind + "." + a + "." + b; }
        internal static bool AnyMlinePropertiesSet (global::Bentley.DgnPlatform.MultilineStylePropMask* a0) { foreach (object v in NativeBag.Of (a0).Values) if (true.Equals (v)) return true; return false; }
        internal static void CopyMlinePropMask (global::Bentley.DgnPlatform.MultilineStylePropMask* a0, global::Bentley.DgnPlatform.MultilineStylePropMask* a1) { NativeBag.Copy (a0, a1); }
        internal static bool GetMlineCapStyleProperty (global::Bentley.DgnPlatform.MultilineStylePropMask* a0, uint a1, uint a2) { return NativeBag.Get<bool> (a0, Key ("Cap", a1, a2)); }
        internal static bool GetMlineStyleProperty (global::Bentley.DgnPlatform.MultilineStylePropMask* a0, uint a1) { return NativeBag.Get<bool> (a0, Key ("Style", a1, 0)); }
        internal static bool GetMlineSymProperty (global::Bentley.DgnPlatform.MultilineStylePropMask* a0, uint a1, uint a2) { return NativeBag.Get<bool> (a0, Key ("Profile", a1, a2)); }
        internal static void InitMlineProperties (global::Bentley.DgnPlatform.MultilineStylePropMask* a0) { NativeBag.Of (a0).Clear (); }
        internal static void NativeIRefCountedMarshallerCleanup (global::Bentley.ReleaseMarshaller* a0, global::Bentley.ECObjects.IRefCounted* a1) { NativeBag.Forget (a1); }
        internal static int SetMlineCapStyleProperty (global::Bentley.DgnPlatform.MultilineStylePropMask* a0, uint a1, uint a2, bool a3) { NativeBag.Set (a0, Key ("Cap", a1, a2), a3); return SUCCESS; }
        internal static int SetMlineStyleProperty (global::Bentley.DgnPlatform.MultilineStylePropMask* a0, uint a1, bool a2) { NativeBag.Set (a0, Key ("Style", a1, 0), a2); return SUCCESS; }
        internal static int SetMlineSymProperty (global::Bentley.DgnPlatform.MultilineStylePropMask* a0, uint a1, uint a2, bool a3) { NativeBag.Set (a0, Key ("Profile", a1, a2), a3); return SUCCESS; }
            }
    internal unsafe partial class XmlFragmentInterop : global::DgnPlatformNativeModule
            {
        internal static ushort ImportMethod11 (global::Bentley.DgnPlatform.XmlFragment* a0) { return NativeBag.Get<ushort> (a0, "AppID"); }
        internal static ushort ImportMethod13 (global::Bentley.DgnPlatform.XmlFragment* a0) { return NativeBag.Get<ushort> (a0, "AppType"); }
        internal static bool ImportMethod14 (global::Bentley.DgnPlatform.XmlFragment* a0) { return NativeBag.Get<bool> (a0, "IsCompressed"); }
        internal static char* ImportMethod15 (global::Bentley.DgnPlatform.XmlFragment* a0) { return NativeChild.String (a0, "SchemaURN"); }
        internal static char* ImportMethod17 (global::Bentley.DgnPlatform.XmlFragment* a0) { return NativeChild.String (a0, "Text"); }
        internal static void ImportMethod51 (global::Bentley.DgnPlatform.XmlFragment* a0, ushort a1) { NativeBag.Set (a0, "AppType", a1); }
        internal static void ImportMethod52 (global::Bentley.DgnPlatform.XmlFragment* a0, bool a1) { NativeBag.Set (a0, "IsCompressed", a1); }
        internal static void ImportMethod53 (global::Bentley.DgnPlatform.XmlFragment* a0, ushort a1) { NativeBag.Set (a0, "AppID", a1); }
            }
    internal unsafe partial class XmlFragmentListInterop : global::DgnPlatformNativeModule
            {
        /// <summary>The fragments of a list, in order.</summary>
        static System.Collections.Generic.List<System.IntPtr> Items (global::Bentley.DgnPlatform.XmlFragmentList* list)
            {
            var items = NativeBag.Get<System.Collections.Generic.List<System.IntPtr>> (list, "Items");
            if (null == items)
                NativeBag.Set (list, "Items", items = new System.Collections.Generic.List<System.IntPtr> ());
            return items;
            }
        internal static int ImportMethod4 (global::Bentley.DgnPlatform.XmlFragmentList* a0, global::Bentley.DgnPlatform.XmlFragment* a1) { if (null == a0 || null == a1) return ERROR; Items (a0).Add ((System.IntPtr)a1); return SUCCESS; }
        internal static int ImportMethod6 (global::Bentley.DgnPlatform.XmlFragmentList* a0, global::Bentley.DgnPlatform.XmlFragment* a1) { if (null == a0 || null == a1) return ERROR; Items (a0).Insert (0, (System.IntPtr)a1); return SUCCESS; }
        internal static int ImportMethod7 (global::Bentley.DgnPlatform.XmlFragmentList* a0, uint a1) { var items = Items (a0); if (a1 >= items.Count) return ERROR; items.RemoveAt ((int)a1); return SUCCESS; }
        internal static int ImportMethod9 (global::Bentley.DgnPlatform.XmlFragmentList* a0) { return null == a0 ? 0 : Items (a0).Count; }
            }
    internal unsafe partial class RasterClipManaged : global::DgnPlatformNativeModule
            {
        internal static bool InvokeAreEqual (global::Bentley.DgnPlatform.RasterClip* a0, global::Bentley.DgnPlatform.RasterClip* a1) { return NativeBag.Equal (a0, a1); }
        internal static global::Bentley.DgnPlatform.RasterClipCollection* InvokeGetMaskCollection (global::Bentley.DgnPlatform.RasterClipProperties* a0) { return null; }
        internal static bool InvokeHasPolygon (global::Bentley.DgnPlatform.RasterClipProperties* a0) { return false; }
        internal static void InvokeInvalidate (global::Bentley.DgnPlatform.RasterClip* a0) { NativeBag.Set (a0, "Invalid", true); }
        internal static bool InvokeIsValid (global::Bentley.DgnPlatform.RasterClip* a0) { return null != a0 && !NativeBag.Get<bool> (a0, "Invalid"); }
            }
    internal unsafe partial class GCHandleUtilities : global::DgnPlatformNativeModule
            {
        internal static void FreeMarshaller (RasterClipEnumeratorData* a0) { }
            }
    internal unsafe partial class NotificationManagerNetLib : global::DgnPlatformNativeModule
            {
        internal static bool DispatchEvents;
        internal static void SetDispatchEvents (bool a0) { DispatchEvents = a0; }
            }
    internal static partial class SubEntityNative { internal unsafe partial class VirtualMethods : global::DgnPlatformNativeModule
        {
        internal static int GetEntitySubType (global::Bentley.DgnPlatform.ISubEntity* a0) { return NativeBag.Get<int> (a0, "SubType"); }
        internal static bool IsEqual (global::Bentley.DgnPlatform.ISubEntity* a0, global::Bentley.DgnPlatform.ISubEntity* a1) { return NativeBag.Equal (a0, a1); }
        } }
    internal static partial class NamedPresentationNative { internal unsafe partial class VirtualMethods : global::DgnPlatformNativeModule
        {
        internal static int __InitTable (global::Bentley.DgnPlatform.DgnModelRef* a0) { return ERROR; }
        internal static ulong GetPresentationId (global::Bentley.DgnPlatform.NamedPresentation* a0) { return NativeBag.Get<ulong> (a0, "Id"); }
        } }
    public partial class TagReportTemplate { internal unsafe partial class EntryPointAccessors : global::DgnPlatformNativeModule
        {
        internal static char* TagReportTemplate_getReportName (global::Bentley.DgnPlatform.TagReportTemplate* a0) { return NativeChild.String (a0, "ReportName"); }
        internal static char* TagReportTemplate_getTagSetName (global::Bentley.DgnPlatform.TagReportTemplate* a0) { return NativeChild.String (a0, "TagSetName"); }
        internal static bool TagReportTemplate_includesNonTaggedElements (global::Bentley.DgnPlatform.TagReportTemplate* a0) { return NativeBag.Get<bool> (a0, "IncludesNonTaggedElements"); }
        } }

    /// <summary>Native blocks and strings that a native object owns, kept in its property bag under a name.</summary>
    internal static unsafe class NativeChild
        {
        /// <summary>The child block of that name (made at first use, zeroed; room for a point or a colour).</summary>
        internal static void* Of (void* owner, string name)
            {
            System.IntPtr p = NativeBag.Get<System.IntPtr> (owner, name + "*");
            if (System.IntPtr.Zero == p && null != owner)
                {
                NativeBag.Set (owner, name + "*", p = System.Runtime.InteropServices.Marshal.AllocHGlobal (64));
                for (int i = 0; i < 64; i++)
                    ((byte*)p)[i] = 0;
                }
            return (void*)p;
            }
        /// <summary>The string setting of that name as a native string (null when unset); a copy that lives as long as the setting.</summary>
        internal static char* String (void* owner, string name)
            {
            string v = NativeBag.Get<string> (owner, name);
            if (null == v)
                return null;
            string cachedFor = NativeBag.Get<string> (owner, name + "#");
            System.IntPtr p = NativeBag.Get<System.IntPtr> (owner, name + "$");
            if (System.IntPtr.Zero == p || cachedFor != v)
                {
                p = System.Runtime.InteropServices.Marshal.StringToHGlobalUni (v);
                NativeBag.Set (owner, name + "$", p);
                NativeBag.Set (owner, name + "#", v);
                }
            return (char*)p;
            }
        }
    }

namespace Bentley.Internal.DgnPlatformNET
    {
    internal unsafe partial class MarshalerHelpers : global::DgnPlatformNativeModule
        {
        internal static void ReleaseComOwnedUnmanagedObject (global::Bentley.ReleaseMarshaller* a0, global::Bentley.IRefCounted* a1) { }
        }
    }
