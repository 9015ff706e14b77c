// Module-level helpers of Bentley.DgnPlatformNET that its decompiled functions call and whose signatures name its own
// types (generated from the call sites): plain results, no effect.
#pragma warning disable 0108, 0114
namespace Bentley.DgnPlatformNET
    {
    internal unsafe partial class NativeMethods
        {
        internal static bool DgnLinkManager_ValidateLinkTarget (global::Bentley.DgnPlatform.DgnLink* a0, global::Bentley.DgnPlatform.DgnLinkValidationCenter* a1) { return default; }
        internal static global::Bentley.DgnPlatform.DgnLink* DgnLinkTreeLeaf_GetLink (global::Bentley.DgnPlatform.DgnLinkTreeLeaf* a0) { return default; }
        internal static int DgnLinkTreeLeaf_GetSequenceNumber (global::Bentley.DgnPlatform.DgnLinkTreeLeaf* a0) { return default; }
        internal static bool DgnLinkTreeLeaf_GetValidFlag (global::Bentley.DgnPlatform.DgnLinkTreeLeaf* a0) { return default; }
        internal static void DgnLinkTreeLeaf_SetValidFlag (global::Bentley.DgnPlatform.DgnLinkTreeLeaf* a0, bool a1) { }
        internal static global::Bentley.DgnPlatform.DgnModelStatus DgnModel_SetModelInfo (global::Bentley.DgnPlatform.DgnModel* a0, global::Bentley.DgnPlatform.ModelInfo* a1) { return default; }
        internal static global::Bentley.DgnPlatformNET.BentleyStatus MaterialStore_ReloadFile (global::Bentley.DgnPlatform.IMaterialStore* a0) { return default; }
        internal static global::Bentley.DgnPlatformNET.BentleyStatus MultilineStyle_Add (global::Bentley.DgnPlatform.MultilineStyle* a0, global::Bentley.DgnPlatform.DgnFile* a1) { return (global::Bentley.DgnPlatformNET.BentleyStatus)global::Bentley.DgnPlatform.MultilineStyleNatives.Add (a0, a1); }
        internal static global::Bentley.DgnPlatformNET.BentleyStatus MultilineStyle_InsertProfile (global::Bentley.DgnPlatform.MultilineStyle* a0, global::Bentley.DgnPlatform.MultilineProfile* a1, uint a2) { return default; }
        internal static global::Bentley.DgnPlatformNET.BentleyStatus MultilineStyle_ReplaceProfile (global::Bentley.DgnPlatform.MultilineStyle* a0, global::Bentley.DgnPlatform.MultilineProfile* a1, uint a2) { return default; }
        internal static global::Bentley.DgnPlatformNET.BentleyStatus MultilineStyle_ReplaceSettings (global::Bentley.DgnPlatform.MultilineStyle* a0, global::Bentley.DgnPlatform.DgnFile* a1) { return (global::Bentley.DgnPlatformNET.BentleyStatus)global::Bentley.DgnPlatform.MultilineStyleNatives.ReplaceSettings (a0, a1); }
        internal static global::Bentley.DgnPlatform.DgnFile* RenderStore_GetFile (global::Bentley.DgnPlatform.RenderStore* a0) { return default; }
        internal static int RenderStore_GetIndex (global::Bentley.DgnPlatform.RenderStore* a0) { return default; }
        internal static global::Bentley.WString* RenderStore_GetName (global::Bentley.DgnPlatform.RenderStore* a0) { return default; }
        internal static bool RenderStore_IsInFile (global::Bentley.DgnPlatform.RenderStore* a0, global::Bentley.DgnPlatform.DgnFile* a1) { return default; }
        internal static bool VueSetup_Equals (global::Bentley.DgnPlatform.VueSetup* a0, global::Bentley.DgnPlatform.RenderStore* a1, bool a2) { return default; }
        }
    }
internal unsafe partial class Module1
    {
    internal static global::Bentley.EC.MemoryECInstanceBase* ckx (global::Bentley.EC.IECInstance* a0) { return default; }
    internal static bool cvl (global::Bentley.ECObjects.Instance.IECStructValue a0, global::Bentley.ECObjects.Instance.IECPropertyValue a1) { return default; }
    internal static void cxp (global::Bentley.ReleaseMarshaller* a0, global::Bentley.DgnPlatform.IRefCounted* a1) { }
    internal static void cxv (global::Bentley.EC.MemoryECInstanceBase* a0) { }
    internal static void daf (global::Startup.LanguageSupport* a0) { }
    internal static void dbl (std.exception* a0) { }
    internal static void dbm (NativeAtHandle* a0) { }
    internal static void dbo (global::Bentley.WString* a0) { }
    internal static void dbp (global::Bentley.WString* a0, global::Bentley.WString* a1) { }
    internal static void dcj (NativeTxnMonitorBase* a0) { }
    internal static void delete (global::Bentley.DgnPlatformNET.ParagraphEnumeratorImpl* a0, ulong a1) { }
    internal static void delete (global::Bentley.DgnPlatformNET.RunEnumeratorImpl* a0, ulong a1) { }
    internal static void delete (global::Bentley.WString* a0, uint a1) { }
    internal static void delete (global::NativeLiBase* a0, uint a1) { }
    internal static void dko (global::Bentley.NativeDtBase* a0) { }
    internal static void dmq (global::Bentley.NativeBlock8Part32* a0) { }
    internal static void dmt (global::Bentley.NativeBlock8Part31* a0) { }
    internal static void dmv (global::Bentley.NativeBlock8Part30* a0) { }
    internal static void dop (global::Bentley.SharedRef* a0) { }
    internal static void dos (global::Bentley.NativeBlock8Part02* a0) { }
    internal static void dpt (global::Bentley.NativeBlock134* a0) { }
    internal static void dvd (global::Bentley.NativeBlock042* a0) { }
    internal static void dvo (global::Bentley.NativeBlock131* a0) { }
    internal static void eea (global::Bentley.NativeBlock8Part29* a0) { }
    internal static void efg (global::NativeLiBase* a0) { }
    internal static int esh (global::Bentley.DgnPlatform.EachPropertyBaseArg* a0) { return default; }
    internal static void ewt (global::Bentley.RefCountedBase* a0) { }
    internal static void fff (global::Bentley.NativeBlock096* a0) { }
    internal static StdWString* fqz (StdWString* a0) { return default; }
    internal static StdWString* fra () { return default; }
    internal static int ggk (global::Bentley.DgnPlatform.DgnBaseMoniker* a0, global::Bentley.DgnPlatform.DgnBaseMoniker* a1) { return default; }
    internal static int ggl (global::Bentley.DgnPlatform.DgnBaseMoniker* a0, global::Bentley.DgnPlatform.DgnBaseMoniker* a1) { return default; }
    internal static bool ggt (global::Bentley.DgnPlatform.DgnBaseMoniker* a0) { return default; }
    internal static void gjm (global::Bentley.DgnPlatform.DgnFontVisitor* a0) { }
    internal static void hfi (global::Bentley.DgnPlatform.ElemAgendaEntry* a0, global::Bentley.DgnPlatform.ElemAgendaEntry* a1) { }
    internal static global::Bentley.DgnPlatformNET.BentleyStatus hmv (global::Bentley.GPArray* a0, global::Bentley.CurveVector* a1, bool a2) { return default; }
    internal static void jna (global::Bentley.NativeBlock8Part33* a0) { }
    internal static void kiy (global::Bentley.DgnPlatform.IModelInfoChangeNotification* a0) { }
    internal static void lal (global::Bentley.NativeBlock034* a0) { }
    internal static void lbk (global::Bentley.NativeBlock030* a0) { }
    internal static void ldq (global::Bentley.NativeBlock8Part27* a0) { }
    internal static void lee (global::Bentley.DgnPlatform.ParameterCsvSectionPresenceFlags* a0, global::Bentley.DgnPlatform.ParameterCsvSectionPresenceFlags* a1) { }
    internal static void lem (global::Bentley.NativeBlock031* a0) { }
    internal static void llo (global::Bentley.NativeBlock8Part26* a0) { }
    internal static StdWString* lrl (global::Bentley.DgnPlatform.CharStream* a0) { return default; }
    internal static global::Bentley.GeometryNET.Structs.RotMatrix* mfp (global::Bentley.DgnPlatform.TextString* a0) { return default; }
    internal static StdWString* mfq (global::Bentley.DgnPlatform.TextString* a0) { return default; }
    internal static void mhl (global::Bentley.NativeBlock111* a0) { }
    internal static void mhz (global::Bentley.NativeBlock110* a0) { }
    internal static void ndp (global::Bentley.DgnPlatform.IMaterialListener* a0) { }
    internal static void ndq (global::Bentley.DgnPlatform.ILightListener* a0) { }
    internal static bool ParagraphEnumeratorImpl_MoveNext (global::Bentley.DgnPlatformNET.ParagraphEnumeratorImpl* a0) { return default; }
    internal static void pyv (global::Bentley.SharedRef* a0, global::Bentley.SharedRef* a1) { }
    internal static bool RunEnumeratorImpl_MoveNext (global::Bentley.DgnPlatformNET.RunEnumeratorImpl* a0) { return default; }
    }
namespace Bentley.DgnPlatformNET
    {
    internal unsafe partial class NativeMethods
        {
        internal static global::Bentley.DgnPlatformNET.BentleyStatus MaterialManager_CopyGeometryMapSharedCellDefs (int a0, global::Bentley.DgnPlatform.DgnModelRef* a1, global::Bentley.DgnPlatform.DgnModelRef* a2) { return default; }
        internal static global::Bentley.DgnPlatformNET.BentleyStatus MaterialManager_CreateEmptyPaletteFile (int a0, global::Bentley.DgnPlatform.DgnDocumentMoniker* a1) { return default; }
        internal static global::Bentley.DgnPlatformNET.BentleyStatus MaterialManager_DeleteTableById (int a0, global::Bentley.DgnPlatform.DgnFile* a1, uint a2) { return default; }
        internal static global::Bentley.DgnPlatformNET.BentleyStatus MaterialManager_FlushPalette (int a0, global::Bentley.DgnPlatform.PaletteInfo* a1, global::Bentley.DgnPlatform.DgnModelRef* a2) { return default; }
        internal static global::Bentley.DgnPlatformNET.BentleyStatus MaterialManager_SaveTable (int a0, global::Bentley.DgnPlatform.MaterialTable* a1) { return default; }
        internal static global::Bentley.DgnPlatformNET.BentleyStatus MaterialManager_SetActiveTable (int a0, global::Bentley.DgnPlatform.MaterialTable* a1, global::Bentley.DgnPlatform.DgnModel* a2) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    internal unsafe partial class Methods
        {
        internal static int NamedView_SetViewInfo (global::Bentley.DgnPlatform.NamedView* a0, global::Bentley.DgnPlatform.ViewInfo* a1) { return default; }
        internal static int NamedView_SetViewportInformation (global::Bentley.DgnPlatform.NamedView* a0, global::Bentley.DgnPlatform.ViewPortInfo* a1) { return default; }
        internal static int NamedViewPropMask_SetBit (global::Bentley.DgnPlatform.NamedViewPropMask* a0, global::Bentley.DgnPlatformNET.NamedViewProp a1, bool a2) { return default; }
        internal static bool NamedViewPropMask_TestBit (global::Bentley.DgnPlatform.NamedViewPropMask* a0, global::Bentley.DgnPlatformNET.NamedViewProp a1) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    internal unsafe partial class NativeInterop
        {
        internal static global::Bentley.DgnPlatform.ElementRefBase** At (global::Bentley.bentley_containers.ElementRefVector* a0, uint a1) { return default; }
        internal static char* CStr (global::Bentley.WString* a0) { return default; }
        internal static ManagedSingletonsImpl* GetManagedSingletons () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    internal unsafe partial class NativeMethods
        {
        internal static global::Bentley.DgnPlatformNET.BentleyStatus MaterialManager_UnloadPalette (int a0, global::Bentley.DgnPlatform.PaletteInfo* a1, global::Bentley.DgnPlatform.PaletteUnloadOption a2, global::Bentley.DgnPlatform.DgnModel* a3) { return default; }
        }
    }
