/* Stands in for the CAD platform's native library MstnPlatformDotNetNative: every entry point that Bentley.DgnPlatformNET (088)
   declares with DllImport("MstnPlatformDotNetNative") forwards to the managed implementation registered under its name through
   MstnPlatformDotNetNative_Register (the stand-in DgnPlatform assembly registers its own at start); an entry point with none registered
   returns 0 / does nothing.  Generated from 088's declarations; build: see build.sh. */
#include <stdint.h>
#include <string.h>
typedef struct { uint8_t b; } opaque1;
#define EXPORT __attribute__((visibility("default")))

static void* (*p_Bmk_ctor) (int32_t a0);
EXPORT void* Bmk_ctor (int32_t a0) { if (p_Bmk_ctor) return p_Bmk_ctor (a0); void* r = 0; return r; }
static uint32_t (*p_Bmk_getCapacity) (void* a0);
EXPORT uint32_t Bmk_getCapacity (void* a0) { if (p_Bmk_getCapacity) return p_Bmk_getCapacity (a0); uint32_t r = 0; return r; }
static void (*p_Bmk_setCapacity) (void* a0, uint32_t a1);
EXPORT void Bmk_setCapacity (void* a0, uint32_t a1) { if (p_Bmk_setCapacity) p_Bmk_setCapacity (a0, a1); }
static int32_t (*p_Bmk_getDefaultBitValue) (void* a0);
EXPORT int32_t Bmk_getDefaultBitValue (void* a0) { if (p_Bmk_getDefaultBitValue) return p_Bmk_getDefaultBitValue (a0); int32_t r = 0; return r; }
static void (*p_Bmk_setDefaultBitValue) (void* a0, int32_t a1);
EXPORT void Bmk_setDefaultBitValue (void* a0, int32_t a1) { if (p_Bmk_setDefaultBitValue) p_Bmk_setDefaultBitValue (a0, a1); }
static uint32_t (*p_Bmk_getNumberBitsSet) (void* a0);
EXPORT uint32_t Bmk_getNumberBitsSet (void* a0) { if (p_Bmk_getNumberBitsSet) return p_Bmk_getNumberBitsSet (a0); uint32_t r = 0; return r; }
static void* (*p_Bmk_clone) (void* a0);
EXPORT void* Bmk_clone (void* a0) { if (p_Bmk_clone) return p_Bmk_clone (a0); void* r = 0; return r; }
static opaque1 (*p_Bmk_ensureCapacity) (void* a0, uint32_t a1);
EXPORT opaque1 Bmk_ensureCapacity (void* a0, uint32_t a1) { if (p_Bmk_ensureCapacity) return p_Bmk_ensureCapacity (a0, a1); opaque1 r = {0}; return r; }
static uint8_t (*p_Bmk_test) (void* a0, void* a1);
EXPORT uint8_t Bmk_test (void* a0, void* a1) { if (p_Bmk_test) return p_Bmk_test (a0, a1); uint8_t r = 0; return r; }
static uint8_t (*p_Bmk_testBit) (void* a0, uint32_t a1);
EXPORT uint8_t Bmk_testBit (void* a0, uint32_t a1) { if (p_Bmk_testBit) return p_Bmk_testBit (a0, a1); uint8_t r = 0; return r; }
static opaque1 (*p_Bmk_setBit) (void* a0, uint32_t a1, int32_t a2);
EXPORT opaque1 Bmk_setBit (void* a0, uint32_t a1, int32_t a2) { if (p_Bmk_setBit) return p_Bmk_setBit (a0, a1, a2); opaque1 r = {0}; return r; }
static opaque1 (*p_Bmk_set) (void* a0, uint32_t a1);
EXPORT opaque1 Bmk_set (void* a0, uint32_t a1) { if (p_Bmk_set) return p_Bmk_set (a0, a1); opaque1 r = {0}; return r; }
static void (*p_Bmk_setAll) (void* a0);
EXPORT void Bmk_setAll (void* a0) { if (p_Bmk_setAll) p_Bmk_setAll (a0); }
static opaque1 (*p_Bmk_clear) (void* a0, uint32_t a1);
EXPORT opaque1 Bmk_clear (void* a0, uint32_t a1) { if (p_Bmk_clear) return p_Bmk_clear (a0, a1); opaque1 r = {0}; return r; }
static void (*p_Bmk_clearAll) (void* a0);
EXPORT void Bmk_clearAll (void* a0) { if (p_Bmk_clearAll) p_Bmk_clearAll (a0); }
static opaque1 (*p_Bmk_invert) (void* a0, uint32_t a1);
EXPORT opaque1 Bmk_invert (void* a0, uint32_t a1) { if (p_Bmk_invert) return p_Bmk_invert (a0, a1); opaque1 r = {0}; return r; }
static void (*p_Bmk_invertAll) (void* a0);
EXPORT void Bmk_invertAll (void* a0) { if (p_Bmk_invertAll) p_Bmk_invertAll (a0); }
static void (*p_Bmk_or) (void* a0, void* a1);
EXPORT void Bmk_or (void* a0, void* a1) { if (p_Bmk_or) p_Bmk_or (a0, a1); }
static void (*p_Bmk_and) (void* a0, void* a1);
EXPORT void Bmk_and (void* a0, void* a1) { if (p_Bmk_and) p_Bmk_and (a0, a1); }
static void (*p_Bmk_xOr) (void* a0, void* a1);
EXPORT void Bmk_xOr (void* a0, void* a1) { if (p_Bmk_xOr) p_Bmk_xOr (a0, a1); }
static void (*p_Bmk_nand) (void* a0, void* a1);
EXPORT void Bmk_nand (void* a0, void* a1) { if (p_Bmk_nand) p_Bmk_nand (a0, a1); }
static void (*p_Bmk_nor) (void* a0, void* a1);
EXPORT void Bmk_nor (void* a0, void* a1) { if (p_Bmk_nor) p_Bmk_nor (a0, a1); }
static opaque1 (*p_Bmk_setFromBitMask) (void* a0, void* a1);
EXPORT opaque1 Bmk_setFromBitMask (void* a0, void* a1) { if (p_Bmk_setFromBitMask) return p_Bmk_setFromBitMask (a0, a1); opaque1 r = {0}; return r; }
static uint8_t (*p_Bmk_equals) (void* a0, void* a1);
EXPORT uint8_t Bmk_equals (void* a0, void* a1) { if (p_Bmk_equals) return p_Bmk_equals (a0, a1); uint8_t r = 0; return r; }
static uint8_t (*p_Bmk_anyBitSet) (void* a0);
EXPORT uint8_t Bmk_anyBitSet (void* a0) { if (p_Bmk_anyBitSet) return p_Bmk_anyBitSet (a0); uint8_t r = 0; return r; }
static void (*p_Bmk_logicalOperation) (void* a0, void* a1, int32_t a2);
EXPORT void Bmk_logicalOperation (void* a0, void* a1, int32_t a2) { if (p_Bmk_logicalOperation) p_Bmk_logicalOperation (a0, a1, a2); }
static int32_t (*p_Pc_SetPointCloudProperties) (void* a0, void* a1, void* a2);
EXPORT int32_t Pc_SetPointCloudProperties (void* a0, void* a1, void* a2) { if (p_Pc_SetPointCloudProperties) return p_Pc_SetPointCloudProperties (a0, a1, a2); int32_t r = 0; return r; }
static int32_t (*p_Pc_SetPointCloudClipProperties) (void* a0, void* a1, void* a2);
EXPORT int32_t Pc_SetPointCloudClipProperties (void* a0, void* a1, void* a2) { if (p_Pc_SetPointCloudClipProperties) return p_Pc_SetPointCloudClipProperties (a0, a1, a2); int32_t r = 0; return r; }
static int32_t (*p_Rae_setAttachMoniker) (void* a0, void* a1, void* a2);
EXPORT int32_t Rae_setAttachMoniker (void* a0, void* a1, void* a2) { if (p_Rae_setAttachMoniker) return p_Rae_setAttachMoniker (a0, a1, a2); int32_t r = 0; return r; }
static int32_t (*p_Rae_setViewState) (void* a0, void* a1, int32_t a2, int32_t a3);
EXPORT int32_t Rae_setViewState (void* a0, void* a1, int32_t a2, int32_t a3) { if (p_Rae_setViewState) return p_Rae_setViewState (a0, a1, a2, a3); int32_t r = 0; return r; }
static int32_t (*p_Rae_setClipProperties) (void* a0, void* a1, void* a2);
EXPORT int32_t Rae_setClipProperties (void* a0, void* a1, void* a2) { if (p_Rae_setClipProperties) return p_Rae_setClipProperties (a0, a1, a2); int32_t r = 0; return r; }
static int32_t (*p_Raq_getViewState) (void* a0, void* a1, int32_t a2);
EXPORT int32_t Raq_getViewState (void* a0, void* a1, int32_t a2) { if (p_Raq_getViewState) return p_Raq_getViewState (a0, a1, a2); int32_t r = 0; return r; }
static void* (*p_Gpc_ctor) (void* a0);
EXPORT void* Gpc_ctor (void* a0) { if (p_Gpc_ctor) return p_Gpc_ctor (a0); void* r = 0; return r; }
static void* (*p_Gpc_getOrigin) (void* a0);
EXPORT void* Gpc_getOrigin (void* a0) { if (p_Gpc_getOrigin) return p_Gpc_getOrigin (a0); void* r = 0; return r; }
static opaque1 (*p_Pc_clearClipMaskPolygon) (void* a0);
EXPORT opaque1 Pc_clearClipMaskPolygon (void* a0) { if (p_Pc_clearClipMaskPolygon) return p_Pc_clearClipMaskPolygon (a0); opaque1 r = {0}; return r; }
static opaque1 (*p_Pc_clearClipMaskOrientedBox) (void* a0);
EXPORT opaque1 Pc_clearClipMaskOrientedBox (void* a0) { if (p_Pc_clearClipMaskOrientedBox) return p_Pc_clearClipMaskOrientedBox (a0); opaque1 r = {0}; return r; }
static opaque1 (*p_Pc_clearClipBoundaryPolygon) (void* a0);
EXPORT opaque1 Pc_clearClipBoundaryPolygon (void* a0) { if (p_Pc_clearClipBoundaryPolygon) return p_Pc_clearClipBoundaryPolygon (a0); opaque1 r = {0}; return r; }
static opaque1 (*p_Pc_clearClipBoundaryOrientedBox) (void* a0);
EXPORT opaque1 Pc_clearClipBoundaryOrientedBox (void* a0) { if (p_Pc_clearClipBoundaryOrientedBox) return p_Pc_clearClipBoundaryOrientedBox (a0); opaque1 r = {0}; return r; }
static opaque1 (*p_Pc_clearAllClip) (void* a0);
EXPORT opaque1 Pc_clearAllClip (void* a0) { if (p_Pc_clearAllClip) return p_Pc_clearAllClip (a0); opaque1 r = {0}; return r; }
static opaque1 (*p_Pc_setClipBoundary) (void* a0, void* a1, void* a2);
EXPORT opaque1 Pc_setClipBoundary (void* a0, void* a1, void* a2) { if (p_Pc_setClipBoundary) return p_Pc_setClipBoundary (a0, a1, a2); opaque1 r = {0}; return r; }
static void* (*p_Pc_getFileMoniker) (void* a0);
EXPORT void* Pc_getFileMoniker (void* a0) { if (p_Pc_getFileMoniker) return p_Pc_getFileMoniker (a0); void* r = 0; return r; }
static void (*p_Pc_setFileMoniker) (void* a0, void* a1);
EXPORT void Pc_setFileMoniker (void* a0, void* a1) { if (p_Pc_setFileMoniker) p_Pc_setFileMoniker (a0, a1); }
static void* (*p_Pc_getDescription) (void* a0);
EXPORT void* Pc_getDescription (void* a0) { if (p_Pc_getDescription) return p_Pc_getDescription (a0); void* r = 0; return r; }
static void* (*p_Pc_getTransformMaster) (void* a0);
EXPORT void* Pc_getTransformMaster (void* a0) { if (p_Pc_getTransformMaster) return p_Pc_getTransformMaster (a0); void* r = 0; return r; }
static void* (*p_Pc_getGlobalOriginMaster) (void* a0);
EXPORT void* Pc_getGlobalOriginMaster (void* a0) { if (p_Pc_getGlobalOriginMaster) return p_Pc_getGlobalOriginMaster (a0); void* r = 0; return r; }
static double (*p_Pc_getUorPerMeterMaster) (void* a0);
EXPORT double Pc_getUorPerMeterMaster (void* a0) { if (p_Pc_getUorPerMeterMaster) return p_Pc_getUorPerMeterMaster (a0); double r = 0; return r; }
static void (*p_Pc_setUorPerMeterMaster) (void* a0, double a1);
EXPORT void Pc_setUorPerMeterMaster (void* a0, double a1) { if (p_Pc_setUorPerMeterMaster) p_Pc_setUorPerMeterMaster (a0, a1); }
static float (*p_Pc_getViewDensity) (void* a0);
EXPORT float Pc_getViewDensity (void* a0) { if (p_Pc_getViewDensity) return p_Pc_getViewDensity (a0); float r = 0; return r; }
static void (*p_Pc_setViewDensity) (void* a0, float a1);
EXPORT void Pc_setViewDensity (void* a0, float a1) { if (p_Pc_setViewDensity) p_Pc_setViewDensity (a0, a1); }
static int32_t (*p_Pc_getLocate) (void* a0);
EXPORT int32_t Pc_getLocate (void* a0) { if (p_Pc_getLocate) return p_Pc_getLocate (a0); int32_t r = 0; return r; }
static void (*p_Pc_setLocate) (void* a0, int32_t a1);
EXPORT void Pc_setLocate (void* a0, int32_t a1) { if (p_Pc_setLocate) p_Pc_setLocate (a0, a1); }
static int32_t (*p_Pc_getLockedGeoreference) (void* a0);
EXPORT int32_t Pc_getLockedGeoreference (void* a0) { if (p_Pc_getLockedGeoreference) return p_Pc_getLockedGeoreference (a0); int32_t r = 0; return r; }
static void (*p_Pc_setLockedGeoreference) (void* a0, int32_t a1);
EXPORT void Pc_setLockedGeoreference (void* a0, int32_t a1) { if (p_Pc_setLockedGeoreference) p_Pc_setLockedGeoreference (a0, a1); }
static int32_t (*p_Pc_getViewState) (void* a0, int32_t a1);
EXPORT int32_t Pc_getViewState (void* a0, int32_t a1) { if (p_Pc_getViewState) return p_Pc_getViewState (a0, a1); int32_t r = 0; return r; }
static void (*p_Pc_setViewState) (void* a0, int32_t a1, int32_t a2);
EXPORT void Pc_setViewState (void* a0, int32_t a1, int32_t a2) { if (p_Pc_setViewState) p_Pc_setViewState (a0, a1, a2); }
static int32_t (*p_Raa_getTransparencyType) (void* a0);
EXPORT int32_t Raa_getTransparencyType (void* a0) { if (p_Raa_getTransparencyType) return p_Raa_getTransparencyType (a0); int32_t r = 0; return r; }
static void (*p_Raa_setTransparencyType) (void* a0, int32_t a1);
EXPORT void Raa_setTransparencyType (void* a0, int32_t a1) { if (p_Raa_setTransparencyType) p_Raa_setTransparencyType (a0, a1); }
static int32_t (*p_Raa_getNumberTransparentColors) (void* a0);
EXPORT int32_t Raa_getNumberTransparentColors (void* a0) { if (p_Raa_getNumberTransparentColors) return p_Raa_getNumberTransparentColors (a0); int32_t r = 0; return r; }
static void (*p_Raa_setNumberTransparentColors) (void* a0, int32_t a1);
EXPORT void Raa_setNumberTransparentColors (void* a0, int32_t a1) { if (p_Raa_setNumberTransparentColors) p_Raa_setNumberTransparentColors (a0, a1); }
static void (*p_Raa_initTransparentColorsCollection) (void* a0, int32_t a1);
EXPORT void Raa_initTransparentColorsCollection (void* a0, int32_t a1) { if (p_Raa_initTransparentColorsCollection) p_Raa_initTransparentColorsCollection (a0, a1); }
static int32_t (*p_Raa_getMaxRgbTransparentColor) (void* a0);
EXPORT int32_t Raa_getMaxRgbTransparentColor (void* a0) { if (p_Raa_getMaxRgbTransparentColor) return p_Raa_getMaxRgbTransparentColor (a0); int32_t r = 0; return r; }
static void* (*p_Raa_getRgbTransparentColor32) (void* a0, uint32_t a1);
EXPORT void* Raa_getRgbTransparentColor32 (void* a0, uint32_t a1) { if (p_Raa_getRgbTransparentColor32) return p_Raa_getRgbTransparentColor32 (a0, a1); void* r = 0; return r; }
static int32_t (*p_Raa_getMaxTransparentColor) (void* a0);
EXPORT int32_t Raa_getMaxTransparentColor (void* a0) { if (p_Raa_getMaxTransparentColor) return p_Raa_getMaxTransparentColor (a0); int32_t r = 0; return r; }
static void (*p_Raa_addTransparentColor) (void* a0, uint8_t a1, uint8_t a2);
EXPORT void Raa_addTransparentColor (void* a0, uint8_t a1, uint8_t a2) { if (p_Raa_addTransparentColor) p_Raa_addTransparentColor (a0, a1, a2); }
static int32_t (*p_Raa_equals) (void* a0, void* a1);
EXPORT int32_t Raa_equals (void* a0, void* a1) { if (p_Raa_equals) return p_Raa_equals (a0, a1); int32_t r = 0; return r; }
static void* (*p_RPB_ctor) (uint8_t a0);
EXPORT void* RPB_ctor (uint8_t a0) { if (p_RPB_ctor) return p_RPB_ctor (a0); void* r = 0; return r; }
static void (*p_RPB_dtor) (void* a0, uint8_t a1);
EXPORT void RPB_dtor (void* a0, uint8_t a1) { if (p_RPB_dtor) p_RPB_dtor (a0, a1); }
static uint8_t (*p_RPB_hasColor) (void* a0);
EXPORT uint8_t RPB_hasColor (void* a0) { if (p_RPB_hasColor) return p_RPB_hasColor (a0); uint8_t r = 0; return r; }
static uint32_t (*p_RPB_getColor) (void* a0);
EXPORT uint32_t RPB_getColor (void* a0) { if (p_RPB_getColor) return p_RPB_getColor (a0); uint32_t r = 0; return r; }
static void (*p_RPB_setColor) (void* a0, uint32_t a1);
EXPORT void RPB_setColor (void* a0, uint32_t a1) { if (p_RPB_setColor) p_RPB_setColor (a0, a1); }
static void (*p_RPB_clearColor) (void* a0);
EXPORT void RPB_clearColor (void* a0) { if (p_RPB_clearColor) p_RPB_clearColor (a0); }
static uint8_t (*p_RPB_isBold) (void* a0);
EXPORT uint8_t RPB_isBold (void* a0) { if (p_RPB_isBold) return p_RPB_isBold (a0); uint8_t r = 0; return r; }
static void (*p_RPB_setIsBold) (void* a0, uint8_t a1);
EXPORT void RPB_setIsBold (void* a0, uint8_t a1) { if (p_RPB_setIsBold) p_RPB_setIsBold (a0, a1); }
static uint8_t (*p_RPB_isItalics) (void* a0);
EXPORT uint8_t RPB_isItalics (void* a0) { if (p_RPB_isItalics) return p_RPB_isItalics (a0); uint8_t r = 0; return r; }
static void (*p_RPB_setIsItalics) (void* a0, uint8_t a1);
EXPORT void RPB_setIsItalics (void* a0, uint8_t a1) { if (p_RPB_setIsItalics) p_RPB_setIsItalics (a0, a1); }
static double (*p_RPB_getCustomSlantAngle) (void* a0);
EXPORT double RPB_getCustomSlantAngle (void* a0) { if (p_RPB_getCustomSlantAngle) return p_RPB_getCustomSlantAngle (a0); double r = 0; return r; }
static void (*p_RPB_setCustomSlantAngle) (void* a0, double a1);
EXPORT void RPB_setCustomSlantAngle (void* a0, double a1) { if (p_RPB_setCustomSlantAngle) p_RPB_setCustomSlantAngle (a0, a1); }
static uint8_t (*p_RPB_isUnderlined) (void* a0);
EXPORT uint8_t RPB_isUnderlined (void* a0) { if (p_RPB_isUnderlined) return p_RPB_isUnderlined (a0); uint8_t r = 0; return r; }
static void (*p_RPB_setIsUnderlined) (void* a0, uint8_t a1);
EXPORT void RPB_setIsUnderlined (void* a0, uint8_t a1) { if (p_RPB_setIsUnderlined) p_RPB_setIsUnderlined (a0, a1); }
static double (*p_RPB_getUnderlineOffset) (void* a0);
EXPORT double RPB_getUnderlineOffset (void* a0) { if (p_RPB_getUnderlineOffset) return p_RPB_getUnderlineOffset (a0); double r = 0; return r; }
static void (*p_RPB_setUnderlineOffset) (void* a0, double a1);
EXPORT void RPB_setUnderlineOffset (void* a0, double a1) { if (p_RPB_setUnderlineOffset) p_RPB_setUnderlineOffset (a0, a1); }
static uint8_t (*p_RPB_isOverlined) (void* a0);
EXPORT uint8_t RPB_isOverlined (void* a0) { if (p_RPB_isOverlined) return p_RPB_isOverlined (a0); uint8_t r = 0; return r; }
static void (*p_RPB_setIsOverlined) (void* a0, uint8_t a1);
EXPORT void RPB_setIsOverlined (void* a0, uint8_t a1) { if (p_RPB_setIsOverlined) p_RPB_setIsOverlined (a0, a1); }
static double (*p_RPB_getOverlineOffset) (void* a0);
EXPORT double RPB_getOverlineOffset (void* a0) { if (p_RPB_getOverlineOffset) return p_RPB_getOverlineOffset (a0); double r = 0; return r; }
static void (*p_RPB_setOverlineOffset) (void* a0, double a1);
EXPORT void RPB_setOverlineOffset (void* a0, double a1) { if (p_RPB_setOverlineOffset) p_RPB_setOverlineOffset (a0, a1); }
static double (*p_RPB_getCharacterSpacingValue) (void* a0);
EXPORT double RPB_getCharacterSpacingValue (void* a0) { if (p_RPB_getCharacterSpacingValue) return p_RPB_getCharacterSpacingValue (a0); double r = 0; return r; }
static void (*p_RPB_setCharacterSpacingValue) (void* a0, double a1);
EXPORT void RPB_setCharacterSpacingValue (void* a0, double a1) { if (p_RPB_setCharacterSpacingValue) p_RPB_setCharacterSpacingValue (a0, a1); }
static uint8_t (*p_RPB_isSubScript) (void* a0);
EXPORT uint8_t RPB_isSubScript (void* a0) { if (p_RPB_isSubScript) return p_RPB_isSubScript (a0); uint8_t r = 0; return r; }
static void (*p_RPB_setIsSubScript) (void* a0, uint8_t a1);
EXPORT void RPB_setIsSubScript (void* a0, uint8_t a1) { if (p_RPB_setIsSubScript) p_RPB_setIsSubScript (a0, a1); }
static uint8_t (*p_RPB_isSuperScript) (void* a0);
EXPORT uint8_t RPB_isSuperScript (void* a0) { if (p_RPB_isSuperScript) return p_RPB_isSuperScript (a0); uint8_t r = 0; return r; }
static void (*p_RPB_setIsSuperScript) (void* a0, uint8_t a1);
EXPORT void RPB_setIsSuperScript (void* a0, uint8_t a1) { if (p_RPB_setIsSuperScript) p_RPB_setIsSuperScript (a0, a1); }
static void* (*p_RPB_getRunOffset) (void* a0);
EXPORT void* RPB_getRunOffset (void* a0) { if (p_RPB_getRunOffset) return p_RPB_getRunOffset (a0); void* r = 0; return r; }
static void* (*p_RPB_getFont) (void* a0);
EXPORT void* RPB_getFont (void* a0) { if (p_RPB_getFont) return p_RPB_getFont (a0); void* r = 0; return r; }
static void (*p_RPB_setFont) (void* a0, void* a1);
EXPORT void RPB_setFont (void* a0, void* a1) { if (p_RPB_setFont) p_RPB_setFont (a0, a1); }
static void* (*p_RPB_getBigFont) (void* a0);
EXPORT void* RPB_getBigFont (void* a0) { if (p_RPB_getBigFont) return p_RPB_getBigFont (a0); void* r = 0; return r; }
static void (*p_RPB_setBigFont) (void* a0, void* a1);
EXPORT void RPB_setBigFont (void* a0, void* a1) { if (p_RPB_setBigFont) p_RPB_setBigFont (a0, a1); }
static void* (*p_RPB_getFontSize) (void* a0);
EXPORT void* RPB_getFontSize (void* a0) { if (p_RPB_getFontSize) return p_RPB_getFontSize (a0); void* r = 0; return r; }
static uint8_t (*p_RPB_shouldUseItalicTypeface) (void* a0);
EXPORT uint8_t RPB_shouldUseItalicTypeface (void* a0) { if (p_RPB_shouldUseItalicTypeface) return p_RPB_shouldUseItalicTypeface (a0); uint8_t r = 0; return r; }
static uint8_t (*p_RPB_shouldUseUnderlineStyle) (void* a0);
EXPORT uint8_t RPB_shouldUseUnderlineStyle (void* a0) { if (p_RPB_shouldUseUnderlineStyle) return p_RPB_shouldUseUnderlineStyle (a0); uint8_t r = 0; return r; }
static void (*p_RPB_setShouldUseUnderlineStyle) (void* a0, uint8_t a1);
EXPORT void RPB_setShouldUseUnderlineStyle (void* a0, uint8_t a1) { if (p_RPB_setShouldUseUnderlineStyle) p_RPB_setShouldUseUnderlineStyle (a0, a1); }
static uint8_t (*p_RPB_shouldUseOverlineStyle) (void* a0);
EXPORT uint8_t RPB_shouldUseOverlineStyle (void* a0) { if (p_RPB_shouldUseOverlineStyle) return p_RPB_shouldUseOverlineStyle (a0); uint8_t r = 0; return r; }
static void (*p_RPB_setShouldUseOverlineStyle) (void* a0, uint8_t a1);
EXPORT void RPB_setShouldUseOverlineStyle (void* a0, uint8_t a1) { if (p_RPB_setShouldUseOverlineStyle) p_RPB_setShouldUseOverlineStyle (a0, a1); }
static uint8_t (*p_RPB_shouldUseBackground) (void* a0);
EXPORT uint8_t RPB_shouldUseBackground (void* a0) { if (p_RPB_shouldUseBackground) return p_RPB_shouldUseBackground (a0); uint8_t r = 0; return r; }
static void (*p_RPB_setShouldUseBackground) (void* a0, uint8_t a1);
EXPORT void RPB_setShouldUseBackground (void* a0, uint8_t a1) { if (p_RPB_setShouldUseBackground) p_RPB_setShouldUseBackground (a0, a1); }
static uint8_t (*p_RPB_shouldIgnoreLSB) (void* a0);
EXPORT uint8_t RPB_shouldIgnoreLSB (void* a0) { if (p_RPB_shouldIgnoreLSB) return p_RPB_shouldIgnoreLSB (a0); uint8_t r = 0; return r; }
static void (*p_RPB_setShouldIgnoreLSB) (void* a0, uint8_t a1);
EXPORT void RPB_setShouldIgnoreLSB (void* a0, uint8_t a1) { if (p_RPB_setShouldIgnoreLSB) p_RPB_setShouldIgnoreLSB (a0, a1); }
static int32_t (*p_RPB_getCharacterSpacing) (void* a0);
EXPORT int32_t RPB_getCharacterSpacing (void* a0) { if (p_RPB_getCharacterSpacing) return p_RPB_getCharacterSpacing (a0); int32_t r = 0; return r; }
static void (*p_RPB_setCharacterSpacing) (void* a0, int32_t a1);
EXPORT void RPB_setCharacterSpacing (void* a0, int32_t a1) { if (p_RPB_setCharacterSpacing) p_RPB_setCharacterSpacing (a0, a1); }
static void* (*p_Scr_ctor) (void);
EXPORT void* Scr_ctor (void) { if (p_Scr_ctor) return p_Scr_ctor (); void* r = 0; return r; }
static opaque1 (*p_Scr_SetModelRef) (void* a0, void* a1);
EXPORT opaque1 Scr_SetModelRef (void* a0, void* a1) { if (p_Scr_SetModelRef) return p_Scr_SetModelRef (a0, a1); opaque1 r = {0}; return r; }
static void (*p_Scr_SetModelSections) (void* a0, int32_t a1);
EXPORT void Scr_SetModelSections (void* a0, int32_t a1) { if (p_Scr_SetModelSections) p_Scr_SetModelSections (a0, a1); }
static void (*p_Scr_SetPropertiesTest) (void* a0, uint16_t a1, uint16_t a2);
EXPORT void Scr_SetPropertiesTest (void* a0, uint16_t a1, uint16_t a2) { if (p_Scr_SetPropertiesTest) p_Scr_SetPropertiesTest (a0, a1, a2); }
static void (*p_Scr_SetElementTypeTest) (void* a0, void* a1, int32_t a2);
EXPORT void Scr_SetElementTypeTest (void* a0, void* a1, int32_t a2) { if (p_Scr_SetElementTypeTest) p_Scr_SetElementTypeTest (a0, a1, a2); }
static void (*p_Scr_SetClassTest) (void* a0, int32_t a1);
EXPORT void Scr_SetClassTest (void* a0, int32_t a1) { if (p_Scr_SetClassTest) p_Scr_SetClassTest (a0, a1); }
static void (*p_Scr_SetDrawnElements) (void* a0);
EXPORT void Scr_SetDrawnElements (void* a0) { if (p_Scr_SetDrawnElements) p_Scr_SetDrawnElements (a0); }
static void (*p_Scr_SetPriorityTest) (void* a0, uint32_t a1, uint32_t a2);
EXPORT void Scr_SetPriorityTest (void* a0, uint32_t a1, uint32_t a2) { if (p_Scr_SetPriorityTest) p_Scr_SetPriorityTest (a0, a1, a2); }

static const struct { const char* name; void** slot; } s_table[] = {
    { "Bmk_ctor", (void**)&p_Bmk_ctor },
    { "Bmk_getCapacity", (void**)&p_Bmk_getCapacity },
    { "Bmk_setCapacity", (void**)&p_Bmk_setCapacity },
    { "Bmk_getDefaultBitValue", (void**)&p_Bmk_getDefaultBitValue },
    { "Bmk_setDefaultBitValue", (void**)&p_Bmk_setDefaultBitValue },
    { "Bmk_getNumberBitsSet", (void**)&p_Bmk_getNumberBitsSet },
    { "Bmk_clone", (void**)&p_Bmk_clone },
    { "Bmk_ensureCapacity", (void**)&p_Bmk_ensureCapacity },
    { "Bmk_test", (void**)&p_Bmk_test },
    { "Bmk_testBit", (void**)&p_Bmk_testBit },
    { "Bmk_setBit", (void**)&p_Bmk_setBit },
    { "Bmk_set", (void**)&p_Bmk_set },
    { "Bmk_setAll", (void**)&p_Bmk_setAll },
    { "Bmk_clear", (void**)&p_Bmk_clear },
    { "Bmk_clearAll", (void**)&p_Bmk_clearAll },
    { "Bmk_invert", (void**)&p_Bmk_invert },
    { "Bmk_invertAll", (void**)&p_Bmk_invertAll },
    { "Bmk_or", (void**)&p_Bmk_or },
    { "Bmk_and", (void**)&p_Bmk_and },
    { "Bmk_xOr", (void**)&p_Bmk_xOr },
    { "Bmk_nand", (void**)&p_Bmk_nand },
    { "Bmk_nor", (void**)&p_Bmk_nor },
    { "Bmk_setFromBitMask", (void**)&p_Bmk_setFromBitMask },
    { "Bmk_equals", (void**)&p_Bmk_equals },
    { "Bmk_anyBitSet", (void**)&p_Bmk_anyBitSet },
    { "Bmk_logicalOperation", (void**)&p_Bmk_logicalOperation },
    { "Pc_SetPointCloudProperties", (void**)&p_Pc_SetPointCloudProperties },
    { "Pc_SetPointCloudClipProperties", (void**)&p_Pc_SetPointCloudClipProperties },
    { "Rae_setAttachMoniker", (void**)&p_Rae_setAttachMoniker },
    { "Rae_setViewState", (void**)&p_Rae_setViewState },
    { "Rae_setClipProperties", (void**)&p_Rae_setClipProperties },
    { "Raq_getViewState", (void**)&p_Raq_getViewState },
    { "Gpc_ctor", (void**)&p_Gpc_ctor },
    { "Gpc_getOrigin", (void**)&p_Gpc_getOrigin },
    { "Pc_clearClipMaskPolygon", (void**)&p_Pc_clearClipMaskPolygon },
    { "Pc_clearClipMaskOrientedBox", (void**)&p_Pc_clearClipMaskOrientedBox },
    { "Pc_clearClipBoundaryPolygon", (void**)&p_Pc_clearClipBoundaryPolygon },
    { "Pc_clearClipBoundaryOrientedBox", (void**)&p_Pc_clearClipBoundaryOrientedBox },
    { "Pc_clearAllClip", (void**)&p_Pc_clearAllClip },
    { "Pc_setClipBoundary", (void**)&p_Pc_setClipBoundary },
    { "Pc_getFileMoniker", (void**)&p_Pc_getFileMoniker },
    { "Pc_setFileMoniker", (void**)&p_Pc_setFileMoniker },
    { "Pc_getDescription", (void**)&p_Pc_getDescription },
    { "Pc_getTransformMaster", (void**)&p_Pc_getTransformMaster },
    { "Pc_getGlobalOriginMaster", (void**)&p_Pc_getGlobalOriginMaster },
    { "Pc_getUorPerMeterMaster", (void**)&p_Pc_getUorPerMeterMaster },
    { "Pc_setUorPerMeterMaster", (void**)&p_Pc_setUorPerMeterMaster },
    { "Pc_getViewDensity", (void**)&p_Pc_getViewDensity },
    { "Pc_setViewDensity", (void**)&p_Pc_setViewDensity },
    { "Pc_getLocate", (void**)&p_Pc_getLocate },
    { "Pc_setLocate", (void**)&p_Pc_setLocate },
    { "Pc_getLockedGeoreference", (void**)&p_Pc_getLockedGeoreference },
    { "Pc_setLockedGeoreference", (void**)&p_Pc_setLockedGeoreference },
    { "Pc_getViewState", (void**)&p_Pc_getViewState },
    { "Pc_setViewState", (void**)&p_Pc_setViewState },
    { "Raa_getTransparencyType", (void**)&p_Raa_getTransparencyType },
    { "Raa_setTransparencyType", (void**)&p_Raa_setTransparencyType },
    { "Raa_getNumberTransparentColors", (void**)&p_Raa_getNumberTransparentColors },
    { "Raa_setNumberTransparentColors", (void**)&p_Raa_setNumberTransparentColors },
    { "Raa_initTransparentColorsCollection", (void**)&p_Raa_initTransparentColorsCollection },
    { "Raa_getMaxRgbTransparentColor", (void**)&p_Raa_getMaxRgbTransparentColor },
    { "Raa_getRgbTransparentColor32", (void**)&p_Raa_getRgbTransparentColor32 },
    { "Raa_getMaxTransparentColor", (void**)&p_Raa_getMaxTransparentColor },
    { "Raa_addTransparentColor", (void**)&p_Raa_addTransparentColor },
    { "Raa_equals", (void**)&p_Raa_equals },
    { "RPB_ctor", (void**)&p_RPB_ctor },
    { "RPB_dtor", (void**)&p_RPB_dtor },
    { "RPB_hasColor", (void**)&p_RPB_hasColor },
    { "RPB_getColor", (void**)&p_RPB_getColor },
    { "RPB_setColor", (void**)&p_RPB_setColor },
    { "RPB_clearColor", (void**)&p_RPB_clearColor },
    { "RPB_isBold", (void**)&p_RPB_isBold },
    { "RPB_setIsBold", (void**)&p_RPB_setIsBold },
    { "RPB_isItalics", (void**)&p_RPB_isItalics },
    { "RPB_setIsItalics", (void**)&p_RPB_setIsItalics },
    { "RPB_getCustomSlantAngle", (void**)&p_RPB_getCustomSlantAngle },
    { "RPB_setCustomSlantAngle", (void**)&p_RPB_setCustomSlantAngle },
    { "RPB_isUnderlined", (void**)&p_RPB_isUnderlined },
    { "RPB_setIsUnderlined", (void**)&p_RPB_setIsUnderlined },
    { "RPB_getUnderlineOffset", (void**)&p_RPB_getUnderlineOffset },
    { "RPB_setUnderlineOffset", (void**)&p_RPB_setUnderlineOffset },
    { "RPB_isOverlined", (void**)&p_RPB_isOverlined },
    { "RPB_setIsOverlined", (void**)&p_RPB_setIsOverlined },
    { "RPB_getOverlineOffset", (void**)&p_RPB_getOverlineOffset },
    { "RPB_setOverlineOffset", (void**)&p_RPB_setOverlineOffset },
    { "RPB_getCharacterSpacingValue", (void**)&p_RPB_getCharacterSpacingValue },
    { "RPB_setCharacterSpacingValue", (void**)&p_RPB_setCharacterSpacingValue },
    { "RPB_isSubScript", (void**)&p_RPB_isSubScript },
    { "RPB_setIsSubScript", (void**)&p_RPB_setIsSubScript },
    { "RPB_isSuperScript", (void**)&p_RPB_isSuperScript },
    { "RPB_setIsSuperScript", (void**)&p_RPB_setIsSuperScript },
    { "RPB_getRunOffset", (void**)&p_RPB_getRunOffset },
    { "RPB_getFont", (void**)&p_RPB_getFont },
    { "RPB_setFont", (void**)&p_RPB_setFont },
    { "RPB_getBigFont", (void**)&p_RPB_getBigFont },
    { "RPB_setBigFont", (void**)&p_RPB_setBigFont },
    { "RPB_getFontSize", (void**)&p_RPB_getFontSize },
    { "RPB_shouldUseItalicTypeface", (void**)&p_RPB_shouldUseItalicTypeface },
    { "RPB_shouldUseUnderlineStyle", (void**)&p_RPB_shouldUseUnderlineStyle },
    { "RPB_setShouldUseUnderlineStyle", (void**)&p_RPB_setShouldUseUnderlineStyle },
    { "RPB_shouldUseOverlineStyle", (void**)&p_RPB_shouldUseOverlineStyle },
    { "RPB_setShouldUseOverlineStyle", (void**)&p_RPB_setShouldUseOverlineStyle },
    { "RPB_shouldUseBackground", (void**)&p_RPB_shouldUseBackground },
    { "RPB_setShouldUseBackground", (void**)&p_RPB_setShouldUseBackground },
    { "RPB_shouldIgnoreLSB", (void**)&p_RPB_shouldIgnoreLSB },
    { "RPB_setShouldIgnoreLSB", (void**)&p_RPB_setShouldIgnoreLSB },
    { "RPB_getCharacterSpacing", (void**)&p_RPB_getCharacterSpacing },
    { "RPB_setCharacterSpacing", (void**)&p_RPB_setCharacterSpacing },
    { "Scr_ctor", (void**)&p_Scr_ctor },
    { "Scr_SetModelRef", (void**)&p_Scr_SetModelRef },
    { "Scr_SetModelSections", (void**)&p_Scr_SetModelSections },
    { "Scr_SetPropertiesTest", (void**)&p_Scr_SetPropertiesTest },
    { "Scr_SetElementTypeTest", (void**)&p_Scr_SetElementTypeTest },
    { "Scr_SetClassTest", (void**)&p_Scr_SetClassTest },
    { "Scr_SetDrawnElements", (void**)&p_Scr_SetDrawnElements },
    { "Scr_SetPriorityTest", (void**)&p_Scr_SetPriorityTest },
    { 0, 0 } };

/* Registers fn as the implementation of the entry point of that name; 0 when there is no such entry point. */
EXPORT int32_t MstnPlatformDotNetNative_Register (const char* name, void* fn)
    {
    for (int i = 0; s_table[i].name; i++)
        if (0 == strcmp (s_table[i].name, name)) { *s_table[i].slot = fn; return 1; }
    return 0;
    }
