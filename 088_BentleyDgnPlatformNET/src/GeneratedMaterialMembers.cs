// Members that Bentley.DgnPlatformNET's own classes call, with the signatures their call
// sites give (generated, then edited): a native object's settings are kept in its property bag
// (Bentley.DgnPlatform.Store.NativeBag), so what is set is read back; freeing a stand-in native block is left to the bag.
// Materials' texture and procedure work, views, rendering and printing stay plain (failure status / empty).
#pragma warning disable 0108, 0114
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class DgnTextStyle
        {
        void OnDispose () { }
        void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ElementAgenda
        {
        void OnDispose () { }
        void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LsDefinition
        {
        static global::Bentley.DgnPlatform.LsComponent* LsDefinition_getComponent (global::Bentley.DgnPlatform.LsDefinition* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { return default; }
        static int LsDefinition_getLocationType (global::Bentley.DgnPlatform.LsDefinition* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "LocationType"); }
        static int LsDefinition_getStyleNumber (global::Bentley.DgnPlatform.LsDefinition* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "StyleNumber"); }
        static double LsDefinition_getUnitsDefinition (global::Bentley.DgnPlatform.LsDefinition* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "UnitsDefinition"); }
        static int LsDefinition_getUnitsType (global::Bentley.DgnPlatform.LsDefinition* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "UnitsType"); }
        static bool LsDefinition_isContinuous (global::Bentley.DgnPlatform.LsDefinition* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "Continuous"); }
        static bool LsDefinition_isElement (global::Bentley.DgnPlatform.LsDefinition* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "Element"); }
        static bool LsDefinition_isPhysical (global::Bentley.DgnPlatform.LsDefinition* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "Physical"); }
        static bool LsDefinition_isSCScaleIndependent (global::Bentley.DgnPlatform.LsDefinition* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "SCScaleIndependent"); }
        static bool LsDefinition_isSnappable (global::Bentley.DgnPlatform.LsDefinition* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "Snappable"); }
        static bool LsDefinition_isUnitsDevice (global::Bentley.DgnPlatform.LsDefinition* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "UnitsDevice"); }
        static bool LsDefinition_isUnitsMaster (global::Bentley.DgnPlatform.LsDefinition* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "UnitsMaster"); }
        static bool LsDefinition_isUnitsUOR (global::Bentley.DgnPlatform.LsDefinition* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "UnitsUOR"); }
        static global::Bentley.DgnPlatform.LineStyleStatus LsDefinition_setComponent (global::Bentley.DgnPlatform.LsDefinition* a0, global::Bentley.DgnPlatform.LsComponent* a1) { return default; }
        static void LsDefinition_setIsContinuous (global::Bentley.DgnPlatform.LsDefinition* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Continuous", a1); }
        static void LsDefinition_setIsPhysical (global::Bentley.DgnPlatform.LsDefinition* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Physical", a1); }
        static void LsDefinition_setIsSCScaleIndependent (global::Bentley.DgnPlatform.LsDefinition* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "SCScaleIndependent", a1); }
        static void LsDefinition_setIsSnappable (global::Bentley.DgnPlatform.LsDefinition* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Snappable", a1); }
        static void LsDefinition_setUnitsDefinition (global::Bentley.DgnPlatform.LsDefinition* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "UnitsDefinition", a1); }
        static void LsDefinition_setUnitsType (global::Bentley.DgnPlatform.LsDefinition* a0, global::Bentley.DgnPlatform.LsUnits a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "UnitsType", (int)a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LsInternalComponent
        {
        static uint LsInternalComponent_getHardwareStyle (global::Bentley.DgnPlatform.LsInternalComponent* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<uint> (a0, "HardwareStyle"); }
        static uint LsInternalComponent_getLineCode (global::Bentley.DgnPlatform.LsInternalComponent* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<uint> (a0, "LineCode"); }
        static bool LsInternalComponent_isHardwareStyle (global::Bentley.DgnPlatform.LsInternalComponent* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "HardwareStyle"); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LsPointComponent
        {
        static global::Bentley.DgnPlatform.LsSymbolReference* LsPointComponent_appendSymbolForStroke (global::Bentley.DgnPlatform.LsPointComponent* a0, global::Bentley.DgnPlatform.LsSymbolComponent* a1, double a2, double a3, double a4, int a5) { return default; }
        static void LsPointComponent_deleteSymbolForStroke (global::Bentley.DgnPlatform.LsPointComponent* a0, global::Bentley.DgnPlatform.LsSymbolReference* a1) { }
        static uint LsPointComponent_getNumberSymbols (global::Bentley.DgnPlatform.LsPointComponent* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<uint> (a0, "NumberSymbols"); }
        static global::Bentley.DgnPlatform.LsStrokePatternComponent* LsPointComponent_getStrokeComponent (global::Bentley.DgnPlatform.LsPointComponent* a0) { return (global::Bentley.DgnPlatform.LsStrokePatternComponent*)Bentley.DgnPlatform.Store.NativeBag.Get<System.IntPtr> (a0, "StrokeComponent"); }
        static global::Bentley.DgnPlatform.LsSymbolReference* LsPointComponent_getSymbol (global::Bentley.DgnPlatform.LsPointComponent* a0, uint a1) { return default; }
        static global::Bentley.DgnPlatform.LsSymbolReference* LsPointComponent_getSymbolForStroke (global::Bentley.DgnPlatform.LsPointComponent* a0, int a1) { return default; }
        static global::Bentley.DgnPlatform.LsSymbolReference* LsPointComponent_getSymbolForVertex (global::Bentley.DgnPlatform.LsPointComponent* a0, global::Bentley.DgnPlatform.LsSymbolReference.VertexMask a1) { return default; }
        static void LsPointComponent_setStrokeComponent (global::Bentley.DgnPlatform.LsPointComponent* a0, global::Bentley.DgnPlatform.LsStrokePatternComponent* a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "StrokeComponent", (System.IntPtr)a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LsStroke
        {
        static int LsStroke_GetCapMode (global::Bentley.DgnPlatform.LsStroke* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "CapMode"); }
        static double LsStroke_getEndWidth (global::Bentley.DgnPlatform.LsStroke* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "EndWidth"); }
        static double LsStroke_getLength (global::Bentley.DgnPlatform.LsStroke* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "Length"); }
        static double LsStroke_getStartWidth (global::Bentley.DgnPlatform.LsStroke* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "StartWidth"); }
        static int LsStroke_GetWidthMode (global::Bentley.DgnPlatform.LsStroke* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "WidthMode"); }
        static bool LsStroke_isDash (global::Bentley.DgnPlatform.LsStroke* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "Dash"); }
        static bool LsStroke_isDashFirst (global::Bentley.DgnPlatform.LsStroke* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "DashFirst"); }
        static bool LsStroke_isDashLast (global::Bentley.DgnPlatform.LsStroke* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "DashLast"); }
        static bool LsStroke_isRigid (global::Bentley.DgnPlatform.LsStroke* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "Rigid"); }
        static bool LsStroke_isStretchable (global::Bentley.DgnPlatform.LsStroke* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "Stretchable"); }
        static bool LsStroke_isTaper (global::Bentley.DgnPlatform.LsStroke* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "Taper"); }
        static bool LsStroke_isTaperEnd (global::Bentley.DgnPlatform.LsStroke* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "TaperEnd"); }
        static void LsStroke_setIsDash (global::Bentley.DgnPlatform.LsStroke* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Dash", a1); }
        static void LsStroke_setIsDashFirst (global::Bentley.DgnPlatform.LsStroke* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "DashFirst", a1); }
        static void LsStroke_setIsDashLast (global::Bentley.DgnPlatform.LsStroke* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "DashLast", a1); }
        static void LsStroke_setIsRigid (global::Bentley.DgnPlatform.LsStroke* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Rigid", a1); }
        static void LsStroke_setIsStretchable (global::Bentley.DgnPlatform.LsStroke* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Stretchable", a1); }
        static void LsStroke_setIsTaper (global::Bentley.DgnPlatform.LsStroke* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Taper", a1); }
        static void LsStroke_setIsTaperEnd (global::Bentley.DgnPlatform.LsStroke* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "TaperEnd", a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class LsStrokePatternComponent
        {
        static double LsStrokePatternComponent_getAutoPhase (global::Bentley.DgnPlatform.LsStrokePatternComponent* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "AutoPhase"); }
        static int LsStrokePatternComponent_getIterationLimit (global::Bentley.DgnPlatform.LsStrokePatternComponent* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "IterationLimit"); }
        static uint LsStrokePatternComponent_getNumberStrokes (global::Bentley.DgnPlatform.LsStrokePatternComponent* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<uint> (a0, "NumberStrokes"); }
        static double LsStrokePatternComponent_getPhase (global::Bentley.DgnPlatform.LsStrokePatternComponent* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "Phase"); }
        static int LsStrokePatternComponent_getPhaseMode (global::Bentley.DgnPlatform.LsStrokePatternComponent* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "PhaseMode"); }
        static global::Bentley.DgnPlatform.LsStroke* LsStrokePatternComponent_getStroke (global::Bentley.DgnPlatform.LsStrokePatternComponent* a0, uint a1) { return default; }
        static bool LsStrokePatternComponent_hasIterationLimit (global::Bentley.DgnPlatform.LsStrokePatternComponent* a0) { return default; }
        static global::Bentley.DgnPlatform.LsStroke* LsStrokePatternComponent_insertStroke (global::Bentley.DgnPlatform.LsStrokePatternComponent* a0, double a1, double a2, double a3, global::Bentley.DgnPlatform.LsStroke.WidthMode a4, global::Bentley.DgnPlatform.LsStroke.CapMode a5) { return default; }
        static bool LsStrokePatternComponent_isSingleSegment (global::Bentley.DgnPlatform.LsStrokePatternComponent* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "SingleSegment"); }
        static void LsStrokePatternComponent_setAutoPhase (global::Bentley.DgnPlatform.LsStrokePatternComponent* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "AutoPhase", a1); }
        static void LsStrokePatternComponent_setCenterPhaseMode (global::Bentley.DgnPlatform.LsStrokePatternComponent* a0) { }
        static void LsStrokePatternComponent_setIterationLimit (global::Bentley.DgnPlatform.LsStrokePatternComponent* a0, int a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "IterationLimit", a1); }
        static bool LsStrokePatternComponent_setIterationMode (global::Bentley.DgnPlatform.LsStrokePatternComponent* a0, bool a1) { return default; }
        static void LsStrokePatternComponent_setPhase (global::Bentley.DgnPlatform.LsStrokePatternComponent* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Phase", a1); }
        static void LsStrokePatternComponent_setPhaseMode (global::Bentley.DgnPlatform.LsStrokePatternComponent* a0, int a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "PhaseMode", a1); }
        static void LsStrokePatternComponent_setSegmentMode (global::Bentley.DgnPlatform.LsStrokePatternComponent* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "SegmentMode", a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class Material
        {
        void dispose () { }
        void dtor () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MaterialAssignment
        {
        void dispose () { }
        void dtor () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MaterialFur
        {
        static void copy (global::Bentley.DgnPlatform.MaterialFur* a0, global::Bentley.DgnPlatform.MaterialFur* a1) { Bentley.DgnPlatform.Store.NativeBag.Copy (a0, a1); }
        static bool equals (global::Bentley.DgnPlatform.MaterialFur* a0, global::Bentley.DgnPlatform.MaterialFur* a1) { return Bentley.DgnPlatform.Store.NativeBag.Equal (a0, a1); }
        static int getBillboard (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "Billboard"); }
        static double getBlendAmount (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "BlendAmount"); }
        static double getBlendAngle (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "BlendAngle"); }
        static double getBumpAmplitude (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "BumpAmplitude"); }
        static double getClumpRange (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "ClumpRange"); }
        static double getClumpScale (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "ClumpScale"); }
        static double getCurls (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "Curls"); }
        static double getDirectionJitter (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "DirectionJitter"); }
        static bool getDoAdaptiveSampling (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "DoAdaptiveSampling"); }
        static bool getDoAutoFade (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "DoAutoFade"); }
        static bool getDoCull (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "DoCull"); }
        static bool getDoHairShade (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "DoHairShade"); }
        static bool getDoRemoveSurface (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "DoRemoveSurface"); }
        static bool getDoUseMaterial (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "DoUseMaterial"); }
        static double getFlex (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "Flex"); }
        static char* getFurMaterialName (global::Bentley.DgnPlatform.MaterialFur* a0) { return null; }
        static global::Bentley.DgnPlatform.PaletteInfo* getFurMaterialPalette (global::Bentley.DgnPlatform.MaterialFur* a0) { return null; }
        static double getGrowthJitter (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "GrowthJitter"); }
        static double getGuideLength (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "GuideLength"); }
        static double getGuideRange (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "GuideRange"); }
        static int getGuides (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "Guides"); }
        static double getLength (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "Length"); }
        static double getOffset (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "Offset"); }
        static double getPositionJitter (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "PositionJitter"); }
        static double getRate (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "Rate"); }
        static double getRootBend (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "RootBend"); }
        static uint getSegments (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<uint> (a0, "Segments"); }
        static double getSizeJitter (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "SizeJitter"); }
        static double getSpacing (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "Spacing"); }
        static double getStripRotation (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "StripRotation"); }
        static double getTaperScale (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "TaperScale"); }
        static int getType (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "Type"); }
        static double getWidthScale (global::Bentley.DgnPlatform.MaterialFur* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "WidthScale"); }
        static void initDefaults (global::Bentley.DgnPlatform.MaterialFur* a0) { Bentley.DgnPlatform.Store.NativeBag.Of (a0).Clear (); }
        static void setBillboard (global::Bentley.DgnPlatform.MaterialFur* a0, global::Bentley.DgnPlatform.MaterialFur.FurBillboard a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Billboard", (int)a1); }
        static void setBlendAmount (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "BlendAmount", a1); }
        static void setBlendAngle (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "BlendAngle", a1); }
        static void setBumpAmplitude (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "BumpAmplitude", a1); }
        static void setClumpRange (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ClumpRange", a1); }
        static void setClumpScale (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ClumpScale", a1); }
        static void setCurls (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Curls", a1); }
        static void setDirectionJitter (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "DirectionJitter", a1); }
        static void setDoAdaptiveSampling (global::Bentley.DgnPlatform.MaterialFur* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "DoAdaptiveSampling", a1); }
        static void setDoAutoFade (global::Bentley.DgnPlatform.MaterialFur* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "DoAutoFade", a1); }
        static void setDoCull (global::Bentley.DgnPlatform.MaterialFur* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "DoCull", a1); }
        static void setDoHairShade (global::Bentley.DgnPlatform.MaterialFur* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "DoHairShade", a1); }
        static void setDoRemoveSurface (global::Bentley.DgnPlatform.MaterialFur* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "DoRemoveSurface", a1); }
        static void setDoUseMaterial (global::Bentley.DgnPlatform.MaterialFur* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "DoUseMaterial", a1); }
        static void setFlex (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Flex", a1); }
        static void setGrowthJitter (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "GrowthJitter", a1); }
        static void setGuideLength (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "GuideLength", a1); }
        static void setGuideRange (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "GuideRange", a1); }
        static void setGuides (global::Bentley.DgnPlatform.MaterialFur* a0, global::Bentley.DgnPlatform.MaterialFur.FurGuides a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Guides", (int)a1); }
        static void setLength (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Length", a1); }
        static void setOffset (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Offset", a1); }
        static void setPositionJitter (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "PositionJitter", a1); }
        static void setRate (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Rate", a1); }
        static void setRootBend (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "RootBend", a1); }
        static void setSegments (global::Bentley.DgnPlatform.MaterialFur* a0, uint a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Segments", a1); }
        static void setSizeJitter (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "SizeJitter", a1); }
        static void setSpacing (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Spacing", a1); }
        static void setStripRotation (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "StripRotation", a1); }
        static void setTaperScale (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "TaperScale", a1); }
        static void setType (global::Bentley.DgnPlatform.MaterialFur* a0, global::Bentley.DgnPlatform.MaterialFur.FurType a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Type", (int)a1); }
        static void setWidthScale (global::Bentley.DgnPlatform.MaterialFur* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "WidthScale", a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MaterialMap
        {
        static void copy (global::Bentley.DgnPlatform.MaterialMap* a0, global::Bentley.DgnPlatform.MaterialMap* a1) { Bentley.DgnPlatform.Store.NativeBag.Copy (a0, a1); }
        void dispose () { }
        static bool equals (global::Bentley.DgnPlatform.MaterialMap* a0, global::Bentley.DgnPlatform.MaterialMap* a1) { return Bentley.DgnPlatform.Store.NativeBag.Equal (a0, a1); }
        void finalize () { }
        static int getLinkageType (global::Bentley.DgnPlatform.MaterialMap* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "LinkageType"); }
        static global::Bentley.DgnPlatform.MaterialMapLayerCollection* getMapLayers (global::Bentley.DgnPlatform.MaterialMap* a0) { return null; }
        static int getMapType (global::Bentley.DgnPlatform.MaterialMap* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "MapType"); }
        static global::Bentley.DgnPlatform.Material* getMaterial (global::Bentley.DgnPlatform.MaterialMap* a0) { return null; }
        static global::Bentley.DPoint3d* getProjectionOffset (global::Bentley.DgnPlatform.MaterialMap* a0) { return (global::Bentley.DPoint3d*)NativeChild.Of (a0, "ProjectionOffset"); }
        static global::Bentley.DPoint3d* getProjectionRotation (global::Bentley.DgnPlatform.MaterialMap* a0) { return (global::Bentley.DPoint3d*)NativeChild.Of (a0, "ProjectionRotation"); }
        static global::Bentley.DPoint3d* getProjectionScale (global::Bentley.DgnPlatform.MaterialMap* a0) { return (global::Bentley.DPoint3d*)NativeChild.Of (a0, "ProjectionScale"); }
        static double getValue (global::Bentley.DgnPlatform.MaterialMap* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "Value"); }
        static void initDefaults (global::Bentley.DgnPlatform.MaterialMap* a0) { Bentley.DgnPlatform.Store.NativeBag.Of (a0).Clear (); }
        static bool isEnabled (global::Bentley.DgnPlatform.MaterialMap* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "Enabled"); }
        static void setEnable (global::Bentley.DgnPlatform.MaterialMap* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Enabled", a1); }
        static void setLinkageType (global::Bentley.DgnPlatform.MaterialMap* a0, global::Bentley.DgnPlatform.MaterialMap.MapType a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "LinkageType", (int)a1); }
        static void setProjectionOffset (global::Bentley.DgnPlatform.MaterialMap* a0, double a1, double a2, double a3) { global::Bentley.DPoint3d* p = (global::Bentley.DPoint3d*)NativeChild.Of (a0, "ProjectionOffset"); if (null != p) { p->x = a1; p->y = a2; p->z = a3; } }
        static void setProjectionRotation (global::Bentley.DgnPlatform.MaterialMap* a0, double a1, double a2, double a3) { global::Bentley.DPoint3d* p = (global::Bentley.DPoint3d*)NativeChild.Of (a0, "ProjectionRotation"); if (null != p) { p->x = a1; p->y = a2; p->z = a3; } }
        static void setProjectionScale (global::Bentley.DgnPlatform.MaterialMap* a0, double a1, double a2, double a3) { global::Bentley.DPoint3d* p = (global::Bentley.DPoint3d*)NativeChild.Of (a0, "ProjectionScale"); if (null != p) { p->x = a1; p->y = a2; p->z = a3; } }
        static void setValue (global::Bentley.DgnPlatform.MaterialMap* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Value", a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MaterialMapCollection
        {
        static void copy (global::Bentley.DgnPlatform.MaterialMapCollection* a0, global::Bentley.DgnPlatform.MaterialMapCollection* a1) { Bentley.DgnPlatform.Store.NativeBag.Copy (a0, a1); }
        static void deleteMap (global::Bentley.DgnPlatform.MaterialMapCollection* a0, global::Bentley.DgnPlatform.MaterialMap.MapType a1) { }
        static bool equals (global::Bentley.DgnPlatform.MaterialMapCollection* a0, global::Bentley.DgnPlatform.MaterialMapCollection* a1) { return Bentley.DgnPlatform.Store.NativeBag.Equal (a0, a1); }
        static int getEnumCount (global::Bentley.DgnPlatform.MaterialMapCollection* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "EnumCount"); }
        static void initDefaults (global::Bentley.DgnPlatform.MaterialMapCollection* a0) { Bentley.DgnPlatform.Store.NativeBag.Of (a0).Clear (); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MaterialMapEnumerator
        {
        void FreeImpl () { }
        global::Bentley.DgnPlatformNET.MaterialMap GetMember () { return default; }
        bool MoveNextInternal () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MaterialMapLayerCollection
        {
        static global::Bentley.DgnPlatform.MaterialMapLayer* addLayer (global::Bentley.DgnPlatform.MaterialMapLayerCollection* a0) { return default; }
        static void copy (global::Bentley.DgnPlatform.MaterialMapLayerCollection* a0, global::Bentley.DgnPlatform.MaterialMapLayerCollection* a1) { Bentley.DgnPlatform.Store.NativeBag.Copy (a0, a1); }
        static bool equals (global::Bentley.DgnPlatform.MaterialMapLayerCollection* a0, global::Bentley.DgnPlatform.MaterialMapLayerCollection* a1) { return Bentley.DgnPlatform.Store.NativeBag.Equal (a0, a1); }
        static int getEnumCount (global::Bentley.DgnPlatform.MaterialMapLayerCollection* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "EnumCount"); }
        static global::Bentley.DgnPlatform.MaterialMapLayer* getLastDataLayer (global::Bentley.DgnPlatform.MaterialMapLayerCollection* a0) { return null; }
        static global::Bentley.DgnPlatform.MaterialMapLayer* getTopLayer (global::Bentley.DgnPlatform.MaterialMapLayerCollection* a0) { return null; }
        static void initDefaults (global::Bentley.DgnPlatform.MaterialMapLayerCollection* a0) { Bentley.DgnPlatform.Store.NativeBag.Of (a0).Clear (); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MaterialMapLayerEnumerator
        {
        void FreeImpl () { }
        global::Bentley.DgnPlatformNET.MaterialMapLayer GetMember () { return default; }
        bool MoveNextInternal () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MaterialPreview
        {
        void dispose () { }
        void dtor () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MaterialShader
        {
        static bool castsShadows (global::Bentley.DgnPlatform.MaterialShader* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "CastsShadows"); }
        static void copy (global::Bentley.DgnPlatform.MaterialShader* a0, global::Bentley.DgnPlatform.MaterialShader* a1) { Bentley.DgnPlatform.Store.NativeBag.Copy (a0, a1); }
        static bool equals (global::Bentley.DgnPlatform.MaterialShader* a0, global::Bentley.DgnPlatform.MaterialShader* a1) { return Bentley.DgnPlatform.Store.NativeBag.Equal (a0, a1); }
        static int getBlendMode (global::Bentley.DgnPlatform.MaterialShader* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "BlendMode"); }
        static double getDiMultiplier (global::Bentley.DgnPlatform.MaterialShader* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "DiMultiplier"); }
        static int getGiIlluminationType (global::Bentley.DgnPlatform.MaterialShader* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "GiIlluminationType"); }
        static double getGiMultiplier (global::Bentley.DgnPlatform.MaterialShader* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "GiMultiplier"); }
        static double getGiSaturation (global::Bentley.DgnPlatform.MaterialShader* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "GiSaturation"); }
        static double getOpacity (global::Bentley.DgnPlatform.MaterialShader* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "Opacity"); }
        static int getShaderEffect (global::Bentley.DgnPlatform.MaterialShader* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "ShaderEffect"); }
        static double getShadingRate (global::Bentley.DgnPlatform.MaterialShader* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "ShadingRate"); }
        static int getType (global::Bentley.DgnPlatform.MaterialShader* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "Type"); }
        static void initDefaults (global::Bentley.DgnPlatform.MaterialShader* a0) { Bentley.DgnPlatform.Store.NativeBag.Of (a0).Clear (); }
        static bool isEnabled (global::Bentley.DgnPlatform.MaterialShader* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "Enabled"); }
        static bool isInverted (global::Bentley.DgnPlatform.MaterialShader* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "Inverted"); }
        static bool isVisibleFromCamera (global::Bentley.DgnPlatform.MaterialShader* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "VisibleFromCamera"); }
        static bool isVisibleFromGiRay (global::Bentley.DgnPlatform.MaterialShader* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "VisibleFromGiRay"); }
        static bool isVisibleFromRflRay (global::Bentley.DgnPlatform.MaterialShader* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "VisibleFromRflRay"); }
        static bool isVisibleFromRfrRay (global::Bentley.DgnPlatform.MaterialShader* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "VisibleFromRfrRay"); }
        static bool receivesShadows (global::Bentley.DgnPlatform.MaterialShader* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "ReceivesShadows"); }
        static void setBlendMode (global::Bentley.DgnPlatform.MaterialShader* a0, global::Bentley.DgnPlatform.MaterialShader.BlendMode a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "BlendMode", (int)a1); }
        static void setCastsShadows (global::Bentley.DgnPlatform.MaterialShader* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "CastsShadows", a1); }
        static void setDiMultiplier (global::Bentley.DgnPlatform.MaterialShader* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "DiMultiplier", a1); }
        static void setEnable (global::Bentley.DgnPlatform.MaterialShader* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Enabled", a1); }
        static void setGiIlluminationType (global::Bentley.DgnPlatform.MaterialShader* a0, global::Bentley.DgnPlatform.MaterialShader.IlluminationType a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "GiIlluminationType", (int)a1); }
        static void setGiMultiplier (global::Bentley.DgnPlatform.MaterialShader* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "GiMultiplier", a1); }
        static void setGiSaturation (global::Bentley.DgnPlatform.MaterialShader* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "GiSaturation", a1); }
        static void setIsInverted (global::Bentley.DgnPlatform.MaterialShader* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Inverted", a1); }
        static void setIsVisibleFromCamera (global::Bentley.DgnPlatform.MaterialShader* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "VisibleFromCamera", a1); }
        static void setIsVisibleFromGiRay (global::Bentley.DgnPlatform.MaterialShader* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "VisibleFromGiRay", a1); }
        static void setIsVisibleFromRflRay (global::Bentley.DgnPlatform.MaterialShader* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "VisibleFromRflRay", a1); }
        static void setIsVisibleFromRfrRay (global::Bentley.DgnPlatform.MaterialShader* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "VisibleFromRfrRay", a1); }
        static void setOpacity (global::Bentley.DgnPlatform.MaterialShader* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Opacity", a1); }
        static void setReceivesShadows (global::Bentley.DgnPlatform.MaterialShader* a0, bool a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ReceivesShadows", a1); }
        static void setShaderEffect (global::Bentley.DgnPlatform.MaterialShader* a0, global::Bentley.DgnPlatform.MaterialShader.ShaderEffect a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ShaderEffect", (int)a1); }
        static void setShadingRate (global::Bentley.DgnPlatform.MaterialShader* a0, double a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ShadingRate", a1); }
        static void setType (global::Bentley.DgnPlatform.MaterialShader* a0, global::Bentley.DgnPlatform.MaterialShader.ShaderType a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Type", (int)a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MaterialShaderCollection
        {
        static global::Bentley.DgnPlatform.MaterialShader* addShader (global::Bentley.DgnPlatform.MaterialShaderCollection* a0) { return default; }
        static int getEnumCount (global::Bentley.DgnPlatform.MaterialShaderCollection* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "EnumCount"); }
        static global::Bentley.DgnPlatform.MaterialShader* getTopShader (global::Bentley.DgnPlatform.MaterialShaderCollection* a0) { return null; }
        static void initDefaults (global::Bentley.DgnPlatform.MaterialShaderCollection* a0) { Bentley.DgnPlatform.Store.NativeBag.Of (a0).Clear (); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MaterialShaderEnumerator
        {
        void FreeImpl () { }
        global::Bentley.DgnPlatformNET.MaterialShader GetMember () { return default; }
        bool MoveNextInternal () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MaterialStore
        {
        void Destroy () { }
        void FinalizeNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MaterialTable
        {
        void Destroy () { }
        void FinalizeNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ModelInfo
        {
        static void EnsureModelInfoChangeNotificationRegistered () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ModelThumbnail
        {
        void OnDispose () { }
        void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MultilineBreak
        {
        void Unmanaged_Dispose () { }
        void Unmanaged_Finalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MultilinePoint
        {
        void Unmanaged_Dispose () { }
        void Unmanaged_Finalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MultilineStyle
        {
        void OnDispose () { }
        void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MultilineStyleEnumerator
        {
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MultilineStylePropMask
        {
        void ReleaseManagedResources () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MultilineStylePropertyMask
        {
        void FreeMarshaller () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class MultilineSymbology
        {
        void OnDispose () { }
        void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedBoundary
        {
        void DisposeManaged () { }
        void ReleaseNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedBoundaryCollection
        {
        void DisposeManaged () { }
        void ReleaseNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedBoundaryEnumerator
        {
        void DisposeManaged () { }
        void FreeImpl () { }
        global::Bentley.DgnPlatformNET.NamedBoundary GetMember () { return default; }
        bool MoveNextInternal () { return default; }
        void ReleaseNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedBoundaryGroup
        {
        void DisposeManaged () { }
        void ReleaseNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedBoundaryGroupCollection
        {
        void DisposeManaged () { }
        void ReleaseNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedBoundaryGroupEnumerator
        {
        void DisposeManaged () { }
        void FreeImpl () { }
        global::Bentley.DgnPlatformNET.NamedBoundaryGroup GetMember () { return default; }
        bool MoveNextInternal () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedGroup
        {
        void Unmanaged_Dispose () { }
        void Unmanaged_Finalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedGroupCollection
        {
        void Unmanaged_Dispose () { }
        void Unmanaged_Finalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedGroupEnumerator
        {
        void FreeImpl () { }
        global::Bentley.DgnPlatformNET.NamedGroup GetMember () { return default; }
        bool MoveNextInternal () { return default; }
        void Unmanaged_Dispose () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedPresentation
        {
        void FreeManaged () { }
        void FreeUnmanaged () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedPresentationEnumerator
        {
        void FreeUnmanaged () { }
        global::Bentley.DgnPlatformNET.NamedPresentation GetMember () { return default; }
        bool MoveNextInternal () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedViewEnumerator
        {
        NamedView GetMember () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class NamedViewPropMask
        {
        static bool NamedViewPropMask_AnyBitSet (global::Bentley.DgnPlatform.NamedViewPropMask* a0) { foreach (object v in Bentley.DgnPlatform.Store.NativeBag.Of (a0).Values) if (true.Equals (v)) return true; return false; }
        static void NamedViewPropMask_Dump (global::Bentley.DgnPlatform.NamedViewPropMask* a0) { }
        static void NamedViewPropMask_From (global::Bentley.DgnPlatform.NamedViewPropMask* a0, global::Bentley.DgnPlatform.NamedViewPropMask* a1) { Bentley.DgnPlatform.Store.NativeBag.Copy (a0, a1); }
        static bool NamedViewPropMask_GetBit (global::Bentley.DgnPlatform.NamedViewPropMask* a0, global::Bentley.DgnPlatform.NamedViewProp a1) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "Bit." + (int)a1); }
        static int NamedViewPropMask_SetBit (global::Bentley.DgnPlatform.NamedViewPropMask* a0, global::Bentley.DgnPlatform.NamedViewProp a1, bool a2) { if (null == a0) return global::DgnPlatformNativeModule.ERROR; Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Bit." + (int)a1, a2); return global::DgnPlatformNativeModule.SUCCESS; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class OverrideMaterialSymbology
        {
        static uint Cs_getFillColor (global::Bentley.DgnPlatform.OvrMatSymb* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<uint> (a0, "FillColor"); }
        static int Cs_getFillColorIndex (global::Bentley.DgnPlatform.OvrMatSymb* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "FillColorIndex"); }
        static uint Cs_getFlags (global::Bentley.DgnPlatform.OvrMatSymb* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<uint> (a0, "Flags"); }
        static uint Cs_getLineColor (global::Bentley.DgnPlatform.OvrMatSymb* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<uint> (a0, "LineColor"); }
        static int Cs_getLineColorIndex (global::Bentley.DgnPlatform.OvrMatSymb* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "LineColorIndex"); }
        static uint Cs_getRasterPat (global::Bentley.DgnPlatform.OvrMatSymb* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<uint> (a0, "RasterPat"); }
        static uint Cs_getWidth (global::Bentley.DgnPlatform.OvrMatSymb* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<uint> (a0, "Width"); }
        static void Cs_setFillColor (global::Bentley.DgnPlatform.OvrMatSymb* a0, uint a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "FillColor", a1); }
        static void Cs_setFlags (global::Bentley.DgnPlatform.OvrMatSymb* a0, uint a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Flags", a1); }
        static void Cs_setIndexedFillColor (global::Bentley.DgnPlatform.OvrMatSymb* a0, int a1, uint a2) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "FillColorIndex", a1); Bentley.DgnPlatform.Store.NativeBag.Set (a0, "FillColor", a2); }
        static void Cs_setIndexedLineColor (global::Bentley.DgnPlatform.OvrMatSymb* a0, int a1, uint a2) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "LineColorIndex", a1); Bentley.DgnPlatform.Store.NativeBag.Set (a0, "LineColor", a2); }
        static void Cs_setLineColor (global::Bentley.DgnPlatform.OvrMatSymb* a0, uint a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "LineColor", a1); }
        static void Cs_setRasterPat (global::Bentley.DgnPlatform.OvrMatSymb* a0, uint a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "RasterPat", a1); }
        static void Cs_setTransparentFillColor (global::Bentley.DgnPlatform.OvrMatSymb* a0, uint a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "TransparentFillColor", a1); }
        static void Cs_setTransparentLineColor (global::Bentley.DgnPlatform.OvrMatSymb* a0, uint a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "TransparentLineColor", a1); }
        static void Cs_setWidth (global::Bentley.DgnPlatform.OvrMatSymb* a0, uint a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "Width", a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class PaletteInfo
        {
        void DisposeManaged () { }
        void ReleaseNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ParagraphIterator
        {
        Paragraph GetMember () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ParagraphProperties
        {
        void DisposeNative () { }
        void FinalizeNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ParameterDefinitions
        {
        void ReleaseManagedResources () { }
        void ReleaseNativeResources () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ParameterExpression
        {
        void ReleaseManagedResources () { }
        void ReleaseNativeResources () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ParameterSet
        {
        void ReleaseManagedResources () { }
        void ReleaseNativeResources () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class PickListLibrary
        {
        void Dispose__OfPickListLibrary () { }
        void Finalize__OfPickListLibrary () { }
        static void RegisterNativeFileMergedListener () { }
        static void RegisterNativePickListNameChangedListener () { }
        static void RegisterNativePickListValueChangedListener () { }
        static void RegisterNativeTransactionListener () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class PointCloudClipProperties
        {
        void DisposeInternals () { }
        void FinalizeInternals () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class PointCloudProperties
        {
        void DisposeInternals () { }
        void FinalizeInternals () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class PointFormatter
        {
        void FreeMarshaller () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class PointParser
        {
        void FreeMarshaller () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class RasterTransparentColorsCollection
        {
        void FreeNativeResources () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class RunIterator
        {
        Run GetMember () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class RunPropertiesBase
        {
        void DisposeInternals () { }
        void FinalizeInternals () { }
        void Init (global::Bentley.DgnPlatform.RunPropertiesBase* a0, object a1) { m_native = a0; m_container = a1; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class SharedCellDefinitionEnumerator
        {
        void FreeUnmanaged () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class SubEntity
        {
        void FreeManaged () { }
        void FreeUnmanaged () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class SurfaceParticleGenerator
        {
        void DisposeManaged () { }
        void ReleaseNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class TagReportTemplate
        {
        void DestroyNative () { }
        void FinalizeNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class TagSetEnumerator
        {
        void FreeUnmanaged () { }
        global::Bentley.DgnPlatformNET.Elements.TagSetElement GetMember () { return default; }
        bool MoveNextInternal () { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class TextBlock
        {
        void DoDispose () { }
        void DoUnmanagedDispose () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class TextBlockProperties
        {
        void DoDispose () { }
        void DoUnmanagedDispose () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class TextPartId
        {
        void InitializeFromPeer (global::Bentley.DgnPlatform.ITextPartId* a0, object a1) { m_native = a0; m_container = a1; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class TextStyleEnumerator
        {
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class TextStylePropertyMask
        {
        void OnDispose () { }
        void OnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class TextTableStyleLibrary
        {
        void Dispose__OfTextTableStyleLibrary () { }
        void Finalize__OfTextTableStyleLibrary () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class TextureReplicator
        {
        void DisposeManaged () { }
        void ReleaseNative () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class TransactionManager
        {
        static void EnsureNativeTxnMonitorRegistered () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class UnitDefinition
        {
        /// <summary>No base, no system and a zero scale: a definition that compares as no unit until Init.</summary>
        void SetInvalid () { m_base = UnitBase.None; m_system = UnitSystem.Undefined; m_numerator = 0; m_denominator = 0; m_label = null; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ViewGeomInfo
        {
        static void ViewGeomInfo_CopyVolume (global::Bentley.DgnPlatform.ViewGeomInfo* a0, global::Bentley.DgnPlatform.ViewGeomInfo* a1) { Bentley.DgnPlatform.Store.NativeBag.Copy (a0, a1); }
        static int ViewGeomInfo_SetCameraFocalLength (global::Bentley.DgnPlatform.ViewGeomInfo* a0, double a1) { return global::DgnPlatformNativeModule.ERROR; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ViewGroup
        {
        void ViewGroup_Dispose () { }
        void ViewGroup_Finalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ViewInfo
        {
        void DisposeManaged () { }
        static void ViewInfo_adjustAspectRatio (global::Bentley.DgnPlatform.ViewInfo* a0, double a1, bool a2) { }
        static void ViewInfo_clearViewInfo (global::Bentley.DgnPlatform.ViewInfo* a0) { Bentley.DgnPlatform.Store.NativeBag.Of (a0).Clear (); }
        static void ViewInfo_copyView (global::Bentley.DgnPlatform.ViewInfo* a0, global::Bentley.DgnPlatform.ViewInfo* a1, global::Bentley.DgnPlatform.ViewInfo.LevelMaskCloneOpts a2, bool a3, bool a4) { Bentley.DgnPlatform.Store.NativeBag.Copy (a0, a1); }
        static void ViewInfo_ensureLevelMaskCoverage (global::Bentley.DgnPlatform.ViewInfo* a0) { }
        static double ViewInfo_getActiveZ (global::Bentley.DgnPlatform.ViewInfo* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "ActiveZ"); }
        static double ViewInfo_getAspectRatioSkew (global::Bentley.DgnPlatform.ViewInfo* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "AspectRatioSkew"); }
        static global::Bentley.DgnPlatform.IAuxCoordSys* ViewInfo_getAuxCoordinateSystem (global::Bentley.DgnPlatform.ViewInfo* a0) { return (global::Bentley.DgnPlatform.IAuxCoordSys*)Bentley.DgnPlatform.Store.NativeBag.Get<System.IntPtr> (a0, "AuxCoordinateSystem"); }
        static void ViewInfo_getCamera (global::Bentley.DgnPlatform.ViewInfo* a0) { }
        static global::Bentley.DPoint3d* ViewInfo_getDelta (global::Bentley.DgnPlatform.ViewInfo* a0) { return null; }
        static global::Bentley.DgnPlatform.DisplayStyle* ViewInfo_getDisplayStyle (global::Bentley.DgnPlatform.ViewInfo* a0) { return null; }
        static global::Bentley.DPoint3d* ViewInfo_getOrigin (global::Bentley.DgnPlatform.ViewInfo* a0) { return null; }
        static global::Bentley.DgnPlatform.DgnFile* ViewInfo_getRootDgnFile (global::Bentley.DgnPlatform.ViewInfo* a0) { return null; }
        static global::Bentley.DgnPlatform.DgnModel* ViewInfo_getRootModel (global::Bentley.DgnPlatform.ViewInfo* a0, bool a1) { return default; }
        static ulong ViewInfo_getRootModelID (global::Bentley.DgnPlatform.ViewInfo* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<ulong> (a0, "RootModelID"); }
        static global::Bentley.GeometryNET.Structs.RotMatrix* ViewInfo_getRotation (global::Bentley.DgnPlatform.ViewInfo* a0) { return null; }
        static global::Bentley.DgnPlatform.DgnModelRef* ViewInfo_getTargetModelRef (global::Bentley.DgnPlatform.ViewInfo* a0) { return null; }
        static global::Bentley.DgnPlatform.ViewFlags* ViewInfo_getViewFlags (global::Bentley.DgnPlatform.ViewInfo* a0) { return null; }
        static global::Bentley.DgnPlatform.ViewGeomInfo* ViewInfo_getViewGeomInfo (global::Bentley.DgnPlatform.ViewInfo* a0) { return (global::Bentley.DgnPlatform.ViewGeomInfo*)Bentley.DgnPlatform.Store.NativeBag.Get<System.IntPtr> (a0, "ViewGeomInfo"); }
        static int ViewInfo_getViewNumber (global::Bentley.DgnPlatform.ViewInfo* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "ViewNumber"); }
        static void ViewInfo_initializeState (global::Bentley.DgnPlatform.ViewInfo* a0) { }
        static bool ViewInfo_isNamed (global::Bentley.DgnPlatform.ViewInfo* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "Named"); }
        static void ViewInfo_setAuxCoordinateSystem (global::Bentley.DgnPlatform.ViewInfo* a0, global::Bentley.DgnPlatform.IAuxCoordSys* a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "AuxCoordinateSystem", (System.IntPtr)a1); }
        static int ViewInfo_setRootModel (global::Bentley.DgnPlatform.ViewInfo* a0, global::Bentley.DgnPlatform.DgnModel* a1) { return global::DgnPlatformNativeModule.ERROR; }
        static int ViewInfo_setRootModelIDAndDgnFile (global::Bentley.DgnPlatform.ViewInfo* a0, ulong a1, global::Bentley.DgnPlatform.DgnFile* a2) { return global::DgnPlatformNativeModule.ERROR; }
        static int ViewInfo_setTargetModelRef (global::Bentley.DgnPlatform.ViewInfo* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { return global::DgnPlatformNativeModule.ERROR; }
        static void ViewInfo_setViewGeomInfo (global::Bentley.DgnPlatform.ViewInfo* a0, global::Bentley.DgnPlatform.ViewGeomInfo* a1) { Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ViewGeomInfo", (System.IntPtr)a1); }
        static bool ViewInfo_treatViewAs3D (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ViewInformation
        {
        void ReleaseOnDispose () { }
        void ReleaseOnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ViewPortInfo
        {
        void DisposeManaged () { }
        static void ViewPortInfo_clear (global::Bentley.DgnPlatform.ViewPortInfo* a0) { Bentley.DgnPlatform.Store.NativeBag.Of (a0).Clear (); }
        static void ViewPortInfo_from (global::Bentley.DgnPlatform.ViewPortInfo* a0, global::Bentley.DgnPlatform.ViewPortInfo* a1) { Bentley.DgnPlatform.Store.NativeBag.Copy (a0, a1); }
        static double ViewPortInfo_getAspectRatio (global::Bentley.DgnPlatform.ViewPortInfo* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "AspectRatio"); }
        static uint ViewPortInfo_getScreenNumber (global::Bentley.DgnPlatform.ViewPortInfo* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<uint> (a0, "ScreenNumber"); }
        static bool ViewPortInfo_isDefined (global::Bentley.DgnPlatform.ViewPortInfo* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "Defined"); }
        static bool ViewPortInfo_isEqual (global::Bentley.DgnPlatform.ViewPortInfo* a0, global::Bentley.DgnPlatform.ViewPortInfo* a1) { return Bentley.DgnPlatform.Store.NativeBag.Equal (a0, a1); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class ViewportInformation
        {
        void ReleaseOnDispose () { }
        void ReleaseOnFinalize () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class VolumeFormatter
        {
        void FreeMarshaller () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class VueSettings
        {
        void ReleaseManagedAndNativeResources () { }
        void ReleaseNativeResources () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class VueSetup
        {
        void ReleaseManagedAndNativeResources () { }
        void ReleaseNativeResources () { }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class WrapperHelper
        {
        static global::Bentley.DgnPlatformNET.LevelCache ConvertLevelCachePtrToManaged (global::Bentley.DgnPlatform.LevelCache* a0, object a1) { return Convert.LevelCacheToManaged (a0, a1); }
        static global::Bentley.DgnPlatformNET.Elements.Element WrapEditElementHandle (global::Bentley.DgnPlatform.EditElementHandle* a0) { return Convert.EditElementToManaged (a0); }
        static global::Bentley.DgnPlatformNET.Elements.Element WrapElementHandle (global::Bentley.DgnPlatform.ElementHandle* a0) { return Convert.ElementPtrToManaged (a0); }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class XmlFragment
        {
        void DoDispose () { }
        void DoUnmanagedDispose () { }
        void InitFromPeer (global::Bentley.DgnPlatform.XmlFragment* a0) { m_native = a0; }
        }
    }
namespace Bentley.DgnPlatformNET
    {
    unsafe partial class XmlFragmentList
        {
        void DoDispose () { }
        void DoUnmanagedDispose () { }
        void InitFromPeer (global::Bentley.DgnPlatform.XmlFragmentList* a0) { m_native = a0; }
        }
    }
