/* Stands in for the CAD platform's native library DgnPlatformNET: every entry point that Bentley.DgnPlatformNET (088)
   declares with DllImport("DgnPlatformNET") forwards to the managed implementation registered under its name through
   DgnPlatformNET_Register (the stand-in DgnPlatform assembly registers its own at start); an entry point with none registered
   returns 0 / does nothing.  Generated from 088's declarations; build: see build.sh. */
#include <stdint.h>
#include <string.h>
typedef struct { uint8_t b; } opaque1;
#define EXPORT __attribute__((visibility("default")))

static void* (*p_DgnFileMapAppData_Ensure) (void* a0, void* a1);
EXPORT void* DgnFileMapAppData_Ensure (void* a0, void* a1) { if (p_DgnFileMapAppData_Ensure) return p_DgnFileMapAppData_Ensure (a0, a1); void* r = 0; return r; }
static int32_t (*p_DgnFile_AddRef) (void* a0);
EXPORT int32_t DgnFile_AddRef (void* a0) { if (p_DgnFile_AddRef) return p_DgnFile_AddRef (a0); int32_t r = 0; return r; }
static double (*p_DgnFile_GetLastSaveTime) (void* a0);
EXPORT double DgnFile_GetLastSaveTime (void* a0) { if (p_DgnFile_GetLastSaveTime) return p_DgnFile_GetLastSaveTime (a0); double r = 0; return r; }
static int8_t (*p_DgnFile_IsTransactable) (void* a0);
EXPORT int8_t DgnFile_IsTransactable (void* a0) { if (p_DgnFile_IsTransactable) return p_DgnFile_IsTransactable (a0); int8_t r = 0; return r; }
static int8_t (*p_DgnFile_IsLoaded) (void* a0);
EXPORT int8_t DgnFile_IsLoaded (void* a0) { if (p_DgnFile_IsLoaded) return p_DgnFile_IsLoaded (a0); int8_t r = 0; return r; }
static int8_t (*p_DgnFile_IsOpen) (void* a0);
EXPORT int8_t DgnFile_IsOpen (void* a0) { if (p_DgnFile_IsOpen) return p_DgnFile_IsOpen (a0); int8_t r = 0; return r; }
static int8_t (*p_DgnFile_IsReadOnly) (void* a0);
EXPORT int8_t DgnFile_IsReadOnly (void* a0) { if (p_DgnFile_IsReadOnly) return p_DgnFile_IsReadOnly (a0); int8_t r = 0; return r; }
static int8_t (*p_DgnFile_IsIModel) (void* a0);
EXPORT int8_t DgnFile_IsIModel (void* a0) { if (p_DgnFile_IsIModel) return p_DgnFile_IsIModel (a0); int8_t r = 0; return r; }
static int8_t (*p_DgnFile_GetIsShareable) (void* a0);
EXPORT int8_t DgnFile_GetIsShareable (void* a0) { if (p_DgnFile_GetIsShareable) return p_DgnFile_GetIsShareable (a0); int8_t r = 0; return r; }
static void (*p_DgnFile_SetIsShareable) (void* a0, int8_t a1);
EXPORT void DgnFile_SetIsShareable (void* a0, int8_t a1) { if (p_DgnFile_SetIsShareable) p_DgnFile_SetIsShareable (a0, a1); }
static void (*p_DgnFile_SetDefaultModelId) (void* a0, uint64_t a1);
EXPORT void DgnFile_SetDefaultModelId (void* a0, uint64_t a1) { if (p_DgnFile_SetDefaultModelId) p_DgnFile_SetDefaultModelId (a0, a1); }
static uint64_t (*p_DgnFile_GetDefaultModelId) (void* a0);
EXPORT uint64_t DgnFile_GetDefaultModelId (void* a0) { if (p_DgnFile_GetDefaultModelId) return p_DgnFile_GetDefaultModelId (a0); uint64_t r = 0; return r; }
static uint64_t (*p_DgnFile_GetModelStateP) (void* a0);
EXPORT uint64_t DgnFile_GetModelStateP (void* a0) { if (p_DgnFile_GetModelStateP) return p_DgnFile_GetModelStateP (a0); uint64_t r = 0; return r; }
static int8_t (*p_DgnFile_HasPendingChanges) (void* a0);
EXPORT int8_t DgnFile_HasPendingChanges (void* a0) { if (p_DgnFile_HasPendingChanges) return p_DgnFile_HasPendingChanges (a0); int8_t r = 0; return r; }
static void* (*p_DgnFile_GetLevelCache) (void* a0);
EXPORT void* DgnFile_GetLevelCache (void* a0) { if (p_DgnFile_GetLevelCache) return p_DgnFile_GetLevelCache (a0); void* r = 0; return r; }
static uint32_t (*p_DgnFile_GetSignatureCount) (void* a0, int32_t a1);
EXPORT uint32_t DgnFile_GetSignatureCount (void* a0, int32_t a1) { if (p_DgnFile_GetSignatureCount) return p_DgnFile_GetSignatureCount (a0, a1); uint32_t r = 0; return r; }
static int32_t (*p_DgnFile_FillDictionaryModel) (void* a0);
EXPORT int32_t DgnFile_FillDictionaryModel (void* a0) { if (p_DgnFile_FillDictionaryModel) return p_DgnFile_FillDictionaryModel (a0); int32_t r = 0; return r; }
static int32_t (*p_DgnModel_FillSectionsFromModel) (void* a0, void* a1, int32_t a2, void* a3);
EXPORT int32_t DgnModel_FillSectionsFromModel (void* a0, void* a1, int32_t a2, void* a3) { if (p_DgnModel_FillSectionsFromModel) return p_DgnModel_FillSectionsFromModel (a0, a1, a2, a3); int32_t r = 0; return r; }
static int32_t (*p_DgnFile_Release) (void* a0);
EXPORT int32_t DgnFile_Release (void* a0) { if (p_DgnFile_Release) return p_DgnFile_Release (a0); int32_t r = 0; return r; }
static void* (*p_DgnFile_GetDictionaryModel) (void* a0);
EXPORT void* DgnFile_GetDictionaryModel (void* a0) { if (p_DgnFile_GetDictionaryModel) return p_DgnFile_GetDictionaryModel (a0); void* r = 0; return r; }
static void* (*p_DgnFile_FindLoadedModelById) (void* a0, uint64_t a1);
EXPORT void* DgnFile_FindLoadedModelById (void* a0, uint64_t a1) { if (p_DgnFile_FindLoadedModelById) return p_DgnFile_FindLoadedModelById (a0, a1); void* r = 0; return r; }
static int8_t (*p_DgnFile_HasDigitalRight) (void* a0, int32_t a1);
EXPORT int8_t DgnFile_HasDigitalRight (void* a0, int32_t a1) { if (p_DgnFile_HasDigitalRight) return p_DgnFile_HasDigitalRight (a0, a1); int8_t r = 0; return r; }
static void (*p_DgnFile_SetFullSaveFlag) (void* a0);
EXPORT void DgnFile_SetFullSaveFlag (void* a0) { if (p_DgnFile_SetFullSaveFlag) p_DgnFile_SetFullSaveFlag (a0); }
static void (*p_DgnFile_SetAbandonChangesFlag) (void* a0);
EXPORT void DgnFile_SetAbandonChangesFlag (void* a0) { if (p_DgnFile_SetAbandonChangesFlag) p_DgnFile_SetAbandonChangesFlag (a0); }
static void (*p_DgnFile_ClearAbandonChangesFlag) (void* a0);
EXPORT void DgnFile_ClearAbandonChangesFlag (void* a0) { if (p_DgnFile_ClearAbandonChangesFlag) p_DgnFile_ClearAbandonChangesFlag (a0); }
static int32_t (*p_DgnFile_ProcessChanges) (void* a0, int32_t a1, double a2);
EXPORT int32_t DgnFile_ProcessChanges (void* a0, int32_t a1, double a2) { if (p_DgnFile_ProcessChanges) return p_DgnFile_ProcessChanges (a0, a1, a2); int32_t r = 0; return r; }
static int32_t (*p_DgnFile_DoSaveAs) (void* a0, void* a1, int32_t a2, int8_t a3, int8_t a4);
EXPORT int32_t DgnFile_DoSaveAs (void* a0, void* a1, int32_t a2, int8_t a3, int8_t a4) { if (p_DgnFile_DoSaveAs) return p_DgnFile_DoSaveAs (a0, a1, a2, a3, a4); int32_t r = 0; return r; }
static void (*p_DgnFile_SetTransactable) (void* a0, int8_t a1);
EXPORT void DgnFile_SetTransactable (void* a0, int8_t a1) { if (p_DgnFile_SetTransactable) p_DgnFile_SetTransactable (a0, a1); }
static int32_t (*p_DgnModel_CopyModelContentsDo) (void* a0, void* a1, void* a2);
EXPORT int32_t DgnModel_CopyModelContentsDo (void* a0, void* a1, void* a2) { if (p_DgnModel_CopyModelContentsDo) return p_DgnModel_CopyModelContentsDo (a0, a1, a2); int32_t r = 0; return r; }
static int32_t (*p_DgnFile_DeleteModel) (void* a0, void* a1);
EXPORT int32_t DgnFile_DeleteModel (void* a0, void* a1) { if (p_DgnFile_DeleteModel) return p_DgnFile_DeleteModel (a0, a1); int32_t r = 0; return r; }
static void* (*p_DgnFile_GetColorMap) (void* a0);
EXPORT void* DgnFile_GetColorMap (void* a0) { if (p_DgnFile_GetColorMap) return p_DgnFile_GetColorMap (a0); void* r = 0; return r; }
static void* (*p_DgnFile_GetDgnFontMap) (void* a0);
EXPORT void* DgnFile_GetDgnFontMap (void* a0) { if (p_DgnFile_GetDgnFontMap) return p_DgnFile_GetDgnFontMap (a0); void* r = 0; return r; }
static void* (*p_DgnFile_GetLineStyleMap) (void* a0);
EXPORT void* DgnFile_GetLineStyleMap (void* a0) { if (p_DgnFile_GetLineStyleMap) return p_DgnFile_GetLineStyleMap (a0); void* r = 0; return r; }
static opaque1 (*p_DgnFile_GetViewGroups) (void* a0);
EXPORT opaque1 DgnFile_GetViewGroups (void* a0) { if (p_DgnFile_GetViewGroups) return p_DgnFile_GetViewGroups (a0); opaque1 r = {0}; return r; }
static opaque1 (*p_DgnFile_GetNamedViews) (void* a0);
EXPORT opaque1 DgnFile_GetNamedViews (void* a0) { if (p_DgnFile_GetNamedViews) return p_DgnFile_GetNamedViews (a0); opaque1 r = {0}; return r; }
static int32_t (*p_DoubleFormatterBase_GetPrecision) (void* a0);
EXPORT int32_t DoubleFormatterBase_GetPrecision (void* a0) { if (p_DoubleFormatterBase_GetPrecision) return p_DoubleFormatterBase_GetPrecision (a0); int32_t r = 0; return r; }
static void (*p_DoubleFormatterBase_SetPrecision) (void* a0, int32_t a1);
EXPORT void DoubleFormatterBase_SetPrecision (void* a0, int32_t a1) { if (p_DoubleFormatterBase_SetPrecision) p_DoubleFormatterBase_SetPrecision (a0, a1); }
static uint16_t (*p_DoubleFormatterBase_GetDecimalSeparator) (void* a0);
EXPORT uint16_t DoubleFormatterBase_GetDecimalSeparator (void* a0) { if (p_DoubleFormatterBase_GetDecimalSeparator) return p_DoubleFormatterBase_GetDecimalSeparator (a0); uint16_t r = 0; return r; }
static void (*p_DoubleFormatterBase_SetDecimalSeparator) (void* a0, uint16_t a1);
EXPORT void DoubleFormatterBase_SetDecimalSeparator (void* a0, uint16_t a1) { if (p_DoubleFormatterBase_SetDecimalSeparator) p_DoubleFormatterBase_SetDecimalSeparator (a0, a1); }
static int8_t (*p_DoubleFormatterBase_GetInsertThousands) (void* a0);
EXPORT int8_t DoubleFormatterBase_GetInsertThousands (void* a0) { if (p_DoubleFormatterBase_GetInsertThousands) return p_DoubleFormatterBase_GetInsertThousands (a0); int8_t r = 0; return r; }
static void (*p_DoubleFormatterBase_SetInsertThousands) (void* a0, int8_t a1);
EXPORT void DoubleFormatterBase_SetInsertThousands (void* a0, int8_t a1) { if (p_DoubleFormatterBase_SetInsertThousands) p_DoubleFormatterBase_SetInsertThousands (a0, a1); }
static uint16_t (*p_DoubleFormatterBase_GetThousandsSeparator) (void* a0);
EXPORT uint16_t DoubleFormatterBase_GetThousandsSeparator (void* a0) { if (p_DoubleFormatterBase_GetThousandsSeparator) return p_DoubleFormatterBase_GetThousandsSeparator (a0); uint16_t r = 0; return r; }
static void (*p_DoubleFormatterBase_SetThousandsSeparator) (void* a0, uint16_t a1);
EXPORT void DoubleFormatterBase_SetThousandsSeparator (void* a0, uint16_t a1) { if (p_DoubleFormatterBase_SetThousandsSeparator) p_DoubleFormatterBase_SetThousandsSeparator (a0, a1); }
static int8_t (*p_DoubleFormatterBase_GetLeadingZero) (void* a0);
EXPORT int8_t DoubleFormatterBase_GetLeadingZero (void* a0) { if (p_DoubleFormatterBase_GetLeadingZero) return p_DoubleFormatterBase_GetLeadingZero (a0); int8_t r = 0; return r; }
static void (*p_DoubleFormatterBase_SetLeadingZero) (void* a0, int8_t a1);
EXPORT void DoubleFormatterBase_SetLeadingZero (void* a0, int8_t a1) { if (p_DoubleFormatterBase_SetLeadingZero) p_DoubleFormatterBase_SetLeadingZero (a0, a1); }
static int8_t (*p_DoubleFormatterBase_GetTrailingZeros) (void* a0);
EXPORT int8_t DoubleFormatterBase_GetTrailingZeros (void* a0) { if (p_DoubleFormatterBase_GetTrailingZeros) return p_DoubleFormatterBase_GetTrailingZeros (a0); int8_t r = 0; return r; }
static void (*p_DoubleFormatterBase_SetTrailingZeros) (void* a0, int8_t a1);
EXPORT void DoubleFormatterBase_SetTrailingZeros (void* a0, int8_t a1) { if (p_DoubleFormatterBase_SetTrailingZeros) p_DoubleFormatterBase_SetTrailingZeros (a0, a1); }
static opaque1 (*p_DoubleFormatter_GetTypeFromPrecision) (int32_t a0);
EXPORT opaque1 DoubleFormatter_GetTypeFromPrecision (int32_t a0) { if (p_DoubleFormatter_GetTypeFromPrecision) return p_DoubleFormatter_GetTypeFromPrecision (a0); opaque1 r = {0}; return r; }
static uint32_t (*p_Viewport_GetBackgroundColor) (void* a0);
EXPORT uint32_t Viewport_GetBackgroundColor (void* a0) { if (p_Viewport_GetBackgroundColor) return p_Viewport_GetBackgroundColor (a0); uint32_t r = 0; return r; }
static uint32_t (*p_Viewport_GetContrastToBackgroundColor) (void* a0);
EXPORT uint32_t Viewport_GetContrastToBackgroundColor (void* a0) { if (p_Viewport_GetContrastToBackgroundColor) return p_Viewport_GetContrastToBackgroundColor (a0); uint32_t r = 0; return r; }
static uint32_t (*p_Viewport_GetHiliteColor) (void* a0);
EXPORT uint32_t Viewport_GetHiliteColor (void* a0) { if (p_Viewport_GetHiliteColor) return p_Viewport_GetHiliteColor (a0); uint32_t r = 0; return r; }
static uint32_t (*p_Viewport_GetComponentHiliteColor) (void* a0, void* a1);
EXPORT uint32_t Viewport_GetComponentHiliteColor (void* a0, void* a1) { if (p_Viewport_GetComponentHiliteColor) return p_Viewport_GetComponentHiliteColor (a0, a1); uint32_t r = 0; return r; }
static int8_t (*p_Viewport_IsActive) (void* a0);
EXPORT int8_t Viewport_IsActive (void* a0) { if (p_Viewport_IsActive) return p_Viewport_IsActive (a0); int8_t r = 0; return r; }
static int8_t (*p_Viewport_IsCameraOn) (void* a0);
EXPORT int8_t Viewport_IsCameraOn (void* a0) { if (p_Viewport_IsCameraOn) return p_Viewport_IsCameraOn (a0); int8_t r = 0; return r; }
static int8_t (*p_Viewport_IsGridOn) (void* a0);
EXPORT int8_t Viewport_IsGridOn (void* a0) { if (p_Viewport_IsGridOn) return p_Viewport_IsGridOn (a0); int8_t r = 0; return r; }
static int8_t (*p_Viewport_Is3dModel) (void* a0);
EXPORT int8_t Viewport_Is3dModel (void* a0) { if (p_Viewport_Is3dModel) return p_Viewport_Is3dModel (a0); int8_t r = 0; return r; }
static int8_t (*p_Viewport_IsSheetView) (void* a0);
EXPORT int8_t Viewport_IsSheetView (void* a0) { if (p_Viewport_IsSheetView) return p_Viewport_IsSheetView (a0); int8_t r = 0; return r; }
static int32_t (*p_Viewport_GetViewNumber) (void* a0);
EXPORT int32_t Viewport_GetViewNumber (void* a0) { if (p_Viewport_GetViewNumber) return p_Viewport_GetViewNumber (a0); int32_t r = 0; return r; }
static int32_t (*p_Viewport_GetScreenNumber) (void* a0);
EXPORT int32_t Viewport_GetScreenNumber (void* a0) { if (p_Viewport_GetScreenNumber) return p_Viewport_GetScreenNumber (a0); int32_t r = 0; return r; }
static double (*p_Viewport_GetActiveZRoot) (void* a0);
EXPORT double Viewport_GetActiveZRoot (void* a0) { if (p_Viewport_GetActiveZRoot) return p_Viewport_GetActiveZRoot (a0); double r = 0; return r; }
static uint32_t (*p_Viewport_AdjustColorForContrast) (void* a0, uint32_t a1, uint32_t a2);
EXPORT uint32_t Viewport_AdjustColorForContrast (void* a0, uint32_t a1, uint32_t a2) { if (p_Viewport_AdjustColorForContrast) return p_Viewport_AdjustColorForContrast (a0, a1, a2); uint32_t r = 0; return r; }
static uint32_t (*p_Viewport_MakeTrgbColor) (uint32_t a0, uint32_t a1, uint32_t a2, uint32_t a3);
EXPORT uint32_t Viewport_MakeTrgbColor (uint32_t a0, uint32_t a1, uint32_t a2, uint32_t a3) { if (p_Viewport_MakeTrgbColor) return p_Viewport_MakeTrgbColor (a0, a1, a2, a3); uint32_t r = 0; return r; }
static uint32_t (*p_Viewport_MakeColorTransparency) (uint32_t a0, uint32_t a1);
EXPORT uint32_t Viewport_MakeColorTransparency (uint32_t a0, uint32_t a1) { if (p_Viewport_MakeColorTransparency) return p_Viewport_MakeColorTransparency (a0, a1); uint32_t r = 0; return r; }
static uint32_t (*p_Viewport_MakeTransparentIfOpaque) (uint32_t a0, uint32_t a1);
EXPORT uint32_t Viewport_MakeTransparentIfOpaque (uint32_t a0, uint32_t a1) { if (p_Viewport_MakeTransparentIfOpaque) return p_Viewport_MakeTransparentIfOpaque (a0, a1); uint32_t r = 0; return r; }
static void (*p_Viewport_ResynchColorMap) (void* a0);
EXPORT void Viewport_ResynchColorMap (void* a0) { if (p_Viewport_ResynchColorMap) p_Viewport_ResynchColorMap (a0); }
static void (*p_Viewport_SetSymbologyRgb) (void* a0, uint32_t a1, uint32_t a2, int32_t a3, int32_t a4);
EXPORT void Viewport_SetSymbologyRgb (void* a0, uint32_t a1, uint32_t a2, int32_t a3, int32_t a4) { if (p_Viewport_SetSymbologyRgb) p_Viewport_SetSymbologyRgb (a0, a1, a2, a3, a4); }
static void* (*p_Viewport_GetRootModel) (void* a0);
EXPORT void* Viewport_GetRootModel (void* a0) { if (p_Viewport_GetRootModel) return p_Viewport_GetRootModel (a0); void* r = 0; return r; }
static void* (*p_Viewport_GetTargetModel) (void* a0);
EXPORT void* Viewport_GetTargetModel (void* a0) { if (p_Viewport_GetTargetModel) return p_Viewport_GetTargetModel (a0); void* r = 0; return r; }
static void* (*p_Viewport_GetViewInformationP) (void* a0);
EXPORT void* Viewport_GetViewInformationP (void* a0) { if (p_Viewport_GetViewInformationP) return p_Viewport_GetViewInformationP (a0); void* r = 0; return r; }
static void* (*p_Viewport_GetViewOrigin) (void* a0);
EXPORT void* Viewport_GetViewOrigin (void* a0) { if (p_Viewport_GetViewOrigin) return p_Viewport_GetViewOrigin (a0); void* r = 0; return r; }
static void* (*p_Viewport_GetViewDelta) (void* a0);
EXPORT void* Viewport_GetViewDelta (void* a0) { if (p_Viewport_GetViewDelta) return p_Viewport_GetViewDelta (a0); void* r = 0; return r; }
static void* (*p_Viewport_GetViewFlagsP) (void* a0);
EXPORT void* Viewport_GetViewFlagsP (void* a0) { if (p_Viewport_GetViewFlagsP) return p_Viewport_GetViewFlagsP (a0); void* r = 0; return r; }
static int32_t (*p_Viewport_SetNeedsRefresh) (void* a0);
EXPORT int32_t Viewport_SetNeedsRefresh (void* a0) { if (p_Viewport_SetNeedsRefresh) return p_Viewport_SetNeedsRefresh (a0); int32_t r = 0; return r; }
static void* (*p_Viewport_GetRotationP) (void* a0);
EXPORT void* Viewport_GetRotationP (void* a0) { if (p_Viewport_GetRotationP) return p_Viewport_GetRotationP (a0); void* r = 0; return r; }
static void* (*p_Viewport_GetScale) (void* a0);
EXPORT void* Viewport_GetScale (void* a0) { if (p_Viewport_GetScale) return p_Viewport_GetScale (a0); void* r = 0; return r; }
static void* (*p_Viewport_GetCameraRoot) (void* a0);
EXPORT void* Viewport_GetCameraRoot (void* a0) { if (p_Viewport_GetCameraRoot) return p_Viewport_GetCameraRoot (a0); void* r = 0; return r; }
static void* (*p_Viewport_GetClipBoundElement) (void* a0);
EXPORT void* Viewport_GetClipBoundElement (void* a0) { if (p_Viewport_GetClipBoundElement) return p_Viewport_GetClipBoundElement (a0); void* r = 0; return r; }
static void* (*p_Viewport_GetClipMaskElement) (void* a0);
EXPORT void* Viewport_GetClipMaskElement (void* a0) { if (p_Viewport_GetClipMaskElement) return p_Viewport_GetClipMaskElement (a0); void* r = 0; return r; }
static void* (*p_Viewport_GetRootToViewMap) (void* a0);
EXPORT void* Viewport_GetRootToViewMap (void* a0) { if (p_Viewport_GetRootToViewMap) return p_Viewport_GetRootToViewMap (a0); void* r = 0; return r; }
static void* (*p_Viewport_GetRootToNpcMap) (void* a0);
EXPORT void* Viewport_GetRootToNpcMap (void* a0) { if (p_Viewport_GetRootToNpcMap) return p_Viewport_GetRootToNpcMap (a0); void* r = 0; return r; }
static void* (*p_Viewport_GetActiveToRootMap) (void* a0);
EXPORT void* Viewport_GetActiveToRootMap (void* a0) { if (p_Viewport_GetActiveToRootMap) return p_Viewport_GetActiveToRootMap (a0); void* r = 0; return r; }
static int32_t (*p_Viewport_GetIndexedLineWidth) (void* a0, int32_t a1);
EXPORT int32_t Viewport_GetIndexedLineWidth (void* a0, int32_t a1) { if (p_Viewport_GetIndexedLineWidth) return p_Viewport_GetIndexedLineWidth (a0, a1); int32_t r = 0; return r; }
static uint32_t (*p_Viewport_GetIndexedLinePattern) (void* a0, int32_t a1);
EXPORT uint32_t Viewport_GetIndexedLinePattern (void* a0, int32_t a1) { if (p_Viewport_GetIndexedLinePattern) return p_Viewport_GetIndexedLinePattern (a0, a1); uint32_t r = 0; return r; }
static void (*p_Viewport_SetMinimumLOD) (void* a0, double a1);
EXPORT void Viewport_SetMinimumLOD (void* a0, double a1) { if (p_Viewport_SetMinimumLOD) p_Viewport_SetMinimumLOD (a0, a1); }
static int32_t (*p_Viewport_SynchWithViewInformation) (void* a0, int8_t a1, int8_t a2);
EXPORT int32_t Viewport_SynchWithViewInformation (void* a0, int8_t a1, int8_t a2) { if (p_Viewport_SynchWithViewInformation) return p_Viewport_SynchWithViewInformation (a0, a1, a2); int32_t r = 0; return r; }

static const struct { const char* name; void** slot; } s_table[] = {
    { "DgnFileMapAppData_Ensure", (void**)&p_DgnFileMapAppData_Ensure },
    { "DgnFile_AddRef", (void**)&p_DgnFile_AddRef },
    { "DgnFile_GetLastSaveTime", (void**)&p_DgnFile_GetLastSaveTime },
    { "DgnFile_IsTransactable", (void**)&p_DgnFile_IsTransactable },
    { "DgnFile_IsLoaded", (void**)&p_DgnFile_IsLoaded },
    { "DgnFile_IsOpen", (void**)&p_DgnFile_IsOpen },
    { "DgnFile_IsReadOnly", (void**)&p_DgnFile_IsReadOnly },
    { "DgnFile_IsIModel", (void**)&p_DgnFile_IsIModel },
    { "DgnFile_GetIsShareable", (void**)&p_DgnFile_GetIsShareable },
    { "DgnFile_SetIsShareable", (void**)&p_DgnFile_SetIsShareable },
    { "DgnFile_SetDefaultModelId", (void**)&p_DgnFile_SetDefaultModelId },
    { "DgnFile_GetDefaultModelId", (void**)&p_DgnFile_GetDefaultModelId },
    { "DgnFile_GetModelStateP", (void**)&p_DgnFile_GetModelStateP },
    { "DgnFile_HasPendingChanges", (void**)&p_DgnFile_HasPendingChanges },
    { "DgnFile_GetLevelCache", (void**)&p_DgnFile_GetLevelCache },
    { "DgnFile_GetSignatureCount", (void**)&p_DgnFile_GetSignatureCount },
    { "DgnFile_FillDictionaryModel", (void**)&p_DgnFile_FillDictionaryModel },
    { "DgnModel_FillSectionsFromModel", (void**)&p_DgnModel_FillSectionsFromModel },
    { "DgnFile_Release", (void**)&p_DgnFile_Release },
    { "DgnFile_GetDictionaryModel", (void**)&p_DgnFile_GetDictionaryModel },
    { "DgnFile_FindLoadedModelById", (void**)&p_DgnFile_FindLoadedModelById },
    { "DgnFile_HasDigitalRight", (void**)&p_DgnFile_HasDigitalRight },
    { "DgnFile_SetFullSaveFlag", (void**)&p_DgnFile_SetFullSaveFlag },
    { "DgnFile_SetAbandonChangesFlag", (void**)&p_DgnFile_SetAbandonChangesFlag },
    { "DgnFile_ClearAbandonChangesFlag", (void**)&p_DgnFile_ClearAbandonChangesFlag },
    { "DgnFile_ProcessChanges", (void**)&p_DgnFile_ProcessChanges },
    { "DgnFile_DoSaveAs", (void**)&p_DgnFile_DoSaveAs },
    { "DgnFile_SetTransactable", (void**)&p_DgnFile_SetTransactable },
    { "DgnModel_CopyModelContentsDo", (void**)&p_DgnModel_CopyModelContentsDo },
    { "DgnFile_DeleteModel", (void**)&p_DgnFile_DeleteModel },
    { "DgnFile_GetColorMap", (void**)&p_DgnFile_GetColorMap },
    { "DgnFile_GetDgnFontMap", (void**)&p_DgnFile_GetDgnFontMap },
    { "DgnFile_GetLineStyleMap", (void**)&p_DgnFile_GetLineStyleMap },
    { "DgnFile_GetViewGroups", (void**)&p_DgnFile_GetViewGroups },
    { "DgnFile_GetNamedViews", (void**)&p_DgnFile_GetNamedViews },
    { "DoubleFormatterBase_GetPrecision", (void**)&p_DoubleFormatterBase_GetPrecision },
    { "DoubleFormatterBase_SetPrecision", (void**)&p_DoubleFormatterBase_SetPrecision },
    { "DoubleFormatterBase_GetDecimalSeparator", (void**)&p_DoubleFormatterBase_GetDecimalSeparator },
    { "DoubleFormatterBase_SetDecimalSeparator", (void**)&p_DoubleFormatterBase_SetDecimalSeparator },
    { "DoubleFormatterBase_GetInsertThousands", (void**)&p_DoubleFormatterBase_GetInsertThousands },
    { "DoubleFormatterBase_SetInsertThousands", (void**)&p_DoubleFormatterBase_SetInsertThousands },
    { "DoubleFormatterBase_GetThousandsSeparator", (void**)&p_DoubleFormatterBase_GetThousandsSeparator },
    { "DoubleFormatterBase_SetThousandsSeparator", (void**)&p_DoubleFormatterBase_SetThousandsSeparator },
    { "DoubleFormatterBase_GetLeadingZero", (void**)&p_DoubleFormatterBase_GetLeadingZero },
    { "DoubleFormatterBase_SetLeadingZero", (void**)&p_DoubleFormatterBase_SetLeadingZero },
    { "DoubleFormatterBase_GetTrailingZeros", (void**)&p_DoubleFormatterBase_GetTrailingZeros },
    { "DoubleFormatterBase_SetTrailingZeros", (void**)&p_DoubleFormatterBase_SetTrailingZeros },
    { "DoubleFormatter_GetTypeFromPrecision", (void**)&p_DoubleFormatter_GetTypeFromPrecision },
    { "Viewport_GetBackgroundColor", (void**)&p_Viewport_GetBackgroundColor },
    { "Viewport_GetContrastToBackgroundColor", (void**)&p_Viewport_GetContrastToBackgroundColor },
    { "Viewport_GetHiliteColor", (void**)&p_Viewport_GetHiliteColor },
    { "Viewport_GetComponentHiliteColor", (void**)&p_Viewport_GetComponentHiliteColor },
    { "Viewport_IsActive", (void**)&p_Viewport_IsActive },
    { "Viewport_IsCameraOn", (void**)&p_Viewport_IsCameraOn },
    { "Viewport_IsGridOn", (void**)&p_Viewport_IsGridOn },
    { "Viewport_Is3dModel", (void**)&p_Viewport_Is3dModel },
    { "Viewport_IsSheetView", (void**)&p_Viewport_IsSheetView },
    { "Viewport_GetViewNumber", (void**)&p_Viewport_GetViewNumber },
    { "Viewport_GetScreenNumber", (void**)&p_Viewport_GetScreenNumber },
    { "Viewport_GetActiveZRoot", (void**)&p_Viewport_GetActiveZRoot },
    { "Viewport_AdjustColorForContrast", (void**)&p_Viewport_AdjustColorForContrast },
    { "Viewport_MakeTrgbColor", (void**)&p_Viewport_MakeTrgbColor },
    { "Viewport_MakeColorTransparency", (void**)&p_Viewport_MakeColorTransparency },
    { "Viewport_MakeTransparentIfOpaque", (void**)&p_Viewport_MakeTransparentIfOpaque },
    { "Viewport_ResynchColorMap", (void**)&p_Viewport_ResynchColorMap },
    { "Viewport_SetSymbologyRgb", (void**)&p_Viewport_SetSymbologyRgb },
    { "Viewport_GetRootModel", (void**)&p_Viewport_GetRootModel },
    { "Viewport_GetTargetModel", (void**)&p_Viewport_GetTargetModel },
    { "Viewport_GetViewInformationP", (void**)&p_Viewport_GetViewInformationP },
    { "Viewport_GetViewOrigin", (void**)&p_Viewport_GetViewOrigin },
    { "Viewport_GetViewDelta", (void**)&p_Viewport_GetViewDelta },
    { "Viewport_GetViewFlagsP", (void**)&p_Viewport_GetViewFlagsP },
    { "Viewport_SetNeedsRefresh", (void**)&p_Viewport_SetNeedsRefresh },
    { "Viewport_GetRotationP", (void**)&p_Viewport_GetRotationP },
    { "Viewport_GetScale", (void**)&p_Viewport_GetScale },
    { "Viewport_GetCameraRoot", (void**)&p_Viewport_GetCameraRoot },
    { "Viewport_GetClipBoundElement", (void**)&p_Viewport_GetClipBoundElement },
    { "Viewport_GetClipMaskElement", (void**)&p_Viewport_GetClipMaskElement },
    { "Viewport_GetRootToViewMap", (void**)&p_Viewport_GetRootToViewMap },
    { "Viewport_GetRootToNpcMap", (void**)&p_Viewport_GetRootToNpcMap },
    { "Viewport_GetActiveToRootMap", (void**)&p_Viewport_GetActiveToRootMap },
    { "Viewport_GetIndexedLineWidth", (void**)&p_Viewport_GetIndexedLineWidth },
    { "Viewport_GetIndexedLinePattern", (void**)&p_Viewport_GetIndexedLinePattern },
    { "Viewport_SetMinimumLOD", (void**)&p_Viewport_SetMinimumLOD },
    { "Viewport_SynchWithViewInformation", (void**)&p_Viewport_SynchWithViewInformation },
    { 0, 0 } };

/* Registers fn as the implementation of the entry point of that name; 0 when there is no such entry point. */
EXPORT int32_t DgnPlatformNET_Register (const char* name, void* fn)
    {
    for (int i = 0; s_table[i].name; i++)
        if (0 == strcmp (s_table[i].name, name)) { *s_table[i].slot = fn; return 1; }
    return 0;
    }
