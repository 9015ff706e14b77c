// Stands in for the CAD platform's native core: the native functions that Bentley.DgnPlatformNET (088) calls,
// with the signatures its call sites give (generated). Each gives a plain result (default value, no effect);
// the design-file, model, element, XAttribute and EC functions that do real work over Bentley.DgnPlatform.Store
// are written by hand in DgnPlatformNativeModule.cs and the Store*.cs files.
#pragma warning disable 0108, 0114
public unsafe partial class DgnPlatformNativeModule
    {
    public static void _app_exit_callback () { }
    public static void _cexit () { }
    public static void _exit_callback () { }
    public static global::Bentley.DgnPlatform.DgnHost.Key* @new (ulong a0) { return default; }
    public static int AppendComponent (global::Bentley.DgnPlatform.LsCacheCompoundComponent* a0, global::Bentley.DgnPlatform.LsCacheComponent* a1, double a2) { return default; }
    public static int AppendSymbolForStroke (global::Bentley.DgnPlatform.LsCachePointComponent* a0, global::Bentley.DgnPlatform.LsCacheSymbolComponent* a1, double a2, double a3, double a4, int a5) { return default; }
    public static void bentleyAllocator_deleteRefCounted (void* a0, ulong a1) { }
    public static void bfo (global::Bentley.ReleaseMarshaller* a0, global::Bentley.IRefCounted* a1) { }
    public static bool bfq (global::Bentley.DgnPlatform.LsComponentsEnumerator* a0) { return default; }
    public static bool buc (global::Bentley.DgnPlatform.LsCacheComponents* a0) { return default; }
    public static int cbx (global::Bentley.DgnPlatform.LsComponent* a0) { return default; }
    public static int cdc (global::Bentley.DgnPlatform.ElementHandle* a0) { return default; }
    public static int cdd (global::Bentley.DgnPlatform.ElementHandle* a0) { return default; }
    public static void chw (global::Bentley.ECN.SchemaNameClassNamePair* a0) { }
    public static global::Bentley.EC.ECEnabler* cki (global::Bentley.EC.IECInstance* a0) { return default; }
    public static bool cpr (global::Bentley.DgnPlatform.InstanceIterationState* a0) { return default; }
    public static bool cps (global::Bentley.DgnPlatform.InstanceIterationState* a0) { return default; }
    public static int cwo (global::Bentley.DgnPlatform.LsCacheComponent* a0) { return default; }
    public static bool czn () { return default; }
    public static bool czo () { return default; }
    public static void czr () { }
    public static void dai () { }
    public static void dav (object a0) { }
    public static int daw () { return default; }
    public static void dax () { }
    public static void dbs (global::Bentley.NativeBlock132* a0) { }
    public static void dcc (global::Bentley.DgnPlatform.DgnECHostRelationshipSpecification* a0) { }
    public static void dcd (long a0) { }
    public static void delete (global::Bentley.DgnPlatform.DgnECHostRelationshipSpecification* a0, uint a1) { }
    public static void delete (global::Bentley.DgnPlatform.DgnHost.Key* a0, ulong a1) { }
    public static void delete (global::Bentley.DgnPlatform.ModelIndexItem* a0, uint a1) { }
    public static void delete (global::Bentley.DgnPlatform.ParagraphRange* a0, ulong a1) { }
    public static void delete (global::Bentley.DgnPlatform.RunRange* a0, ulong a1) { }
    public static void delete (global::Bentley.DgnPlatform.SchemaInfo* a0, uint a1) { }
    public static void delete (global::Bentley.DgnPlatform.SearchClass* a0, uint a1) { }
    public static void delete (global::Bentley.ECN.SchemaKey* a0, uint a1) { }
    public static void delete (global::Bentley.ECN.SchemaNameClassNamePair* a0, uint a1) { }
    public static void delete (global::Bentley.NativeBlock037* a0, uint a1) { }
    public static void delete (global::Bentley.NativeBlock132* a0, uint a1) { }
    public static void delete (void* a0, ulong a1) { }
    public static void DeleteSymbolForStroke (global::Bentley.DgnPlatform.LsCachePointComponent* a0, global::Bentley.DgnPlatform.LsCacheSymbolReference* a1) { }
    public static int DgnECInstanceGetEnabler (global::Bentley.DgnPlatform.DgnECInstance* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnFont* DgnFontManager_GetDecoratorFont () { return default; }
    public static global::Bentley.DgnPlatform.DgnFont* DgnFontManager_GetDefaultRscFont () { return default; }
    public static global::Bentley.DgnPlatform.DgnFont* DgnFontManager_GetDefaultShxBigFont () { return default; }
    public static global::Bentley.DgnPlatform.DgnFont* DgnFontManager_GetDefaultShxFont () { return default; }
    public static global::Bentley.DgnPlatform.DgnFont* DgnFontManager_GetDefaultTrueTypeFont () { return default; }
    public static global::Bentley.DgnPlatform.DgnFont* DgnFontManager_GetFontByNumber (uint a0, global::Bentley.DgnPlatform.DgnFile* a1) { return default; }
    public static global::Bentley.DgnPlatform.DgnFont* DgnFontManager_GetFontForCodePage (uint a0, uint a1, global::Bentley.DgnPlatform.DgnFile* a2) { return default; }
    public static global::Bentley.DgnPlatform.DgnFont* DgnFontManager_ResolveFontNumber (uint a0, global::Bentley.DgnPlatform.DgnFile* a1) { return default; }
    public static int DgnGlyph_GetGPA (global::Bentley.DgnPlatform.DgnGlyph* a0, global::Bentley.GPArray* a1) { return default; }
    public static int DgnLinkManager_AddNodeChangeHandler (global::Bentley.DgnPlatform.DgnLinkNodeChangeHandler* a0) { return default; }
    public static int DgnLinkManager_AddTreeChangeHandler (global::Bentley.DgnPlatform.DgnLinkTreeChangeHandler* a0) { return default; }
    public static int DgnLinkManager_DeleteProjectTree (global::Bentley.DgnPlatform.DgnLinkTreeSpec* a0) { return default; }
    public static int DgnLinkManager_RemoveNodeChangeHandler (global::Bentley.DgnPlatform.DgnLinkNodeChangeHandler* a0) { return default; }
    public static int DgnLinkManager_RemoveTreeChangeHandler (global::Bentley.DgnPlatform.DgnLinkTreeChangeHandler* a0) { return default; }
    public static int DgnLinkManager_WriteLinkTree (global::Bentley.DgnPlatform.DgnLinkTree* a0) { return default; }
    public static int DgnLinkNodeChangeEvent_GetChangeType (global::Bentley.DgnPlatform.DgnLinkNodeChangeEvent* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnLinkTreeNode* DgnLinkTree_FindNodeById (global::Bentley.DgnPlatform.DgnLinkTree* a0, uint a1) { return default; }
    public static int DgnLinkTree_GetRoot (global::Bentley.DgnPlatform.DgnLinkTree* a0) { return default; }
    public static int DgnLinkTree_GetTreeId (global::Bentley.DgnPlatform.DgnLinkTree* a0) { return default; }
    public static int DgnLinkTreeBranch_AddChild (global::Bentley.DgnPlatform.DgnLinkTreeBranch* a0, global::Bentley.DgnPlatform.DgnLinkTreeNode* a1, ulong a2) { return default; }
    public static int DgnLinkTreeBranch_DropChild (global::Bentley.DgnPlatform.DgnLinkTreeBranch* a0, ulong a1) { return default; }
    public static global::Bentley.DgnPlatform.DgnLinkTreeNode* DgnLinkTreeBranch_GetChild (global::Bentley.DgnPlatform.DgnLinkTreeBranch* a0, ulong a1) { return default; }
    public static int DgnLinkTreeBranch_GetChildCount (global::Bentley.DgnPlatform.DgnLinkTreeBranch* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnLinkSet* DgnLinkTreeBranch_GetLinkSet (global::Bentley.DgnPlatform.DgnLinkTreeBranch* a0) { return default; }
    public static int DgnLinkTreeChangeEvent_GetActionProgress (global::Bentley.DgnPlatform.DgnLinkTreeChangeEvent* a0) { return default; }
    public static int DgnLinkTreeChangeEvent_GetChangeType (global::Bentley.DgnPlatform.DgnLinkTreeChangeEvent* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnLinkTreeSpec* DgnLinkTreeChangeEvent_GetTreeSpec (global::Bentley.DgnPlatform.DgnLinkTreeChangeEvent* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnLinkTreeNode* DgnLinkTreeLeafNative_GetNode (global::Bentley.DgnPlatform.DgnLinkTreeLeafNative* a0) { return default; }
    public static int DgnLinkTreeNode_GetNodeId (global::Bentley.DgnPlatform.DgnLinkTreeNode* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnLinkTreeNode* DgnLinkTreeNode_GetParent (global::Bentley.DgnPlatform.DgnLinkTreeNode* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnLinkTree* DgnLinkTreeNode_GetTree (global::Bentley.DgnPlatform.DgnLinkTreeNode* a0) { return default; }
    public static bool DgnLinkTreeNode_IsDirty (global::Bentley.DgnPlatform.DgnLinkTreeNode* a0) { return default; }
    public static int DgnLinkTreeSpec_Compare (global::Bentley.DgnPlatform.DgnLinkTreeSpec* a0, global::Bentley.DgnPlatform.DgnLinkTreeSpec* a1) { return default; }
    public static ulong DgnLinkTreeSpec_GetElementId (global::Bentley.DgnPlatform.DgnLinkTreeSpec* a0) { return default; }
    public static int DgnLinkTreeSpec_GetTypeKey (global::Bentley.DgnPlatform.DgnLinkTreeSpec* a0) { return default; }
    public static global::Bentley.DgnPlatform.PersistentElementRefList* DgnModel_GetControlElements (global::Bentley.DgnPlatform.DgnModel* a0) { return default; }
    public static uint DgnModel_GetControlElementStart (global::Bentley.DgnPlatform.DgnModel* a0) { return default; }
    public static uint DgnModel_GetGraphicElementStart (global::Bentley.DgnPlatform.DgnModel* a0) { return default; }
    public static void* DgnModel_GetReferencedBy (global::Bentley.DgnPlatform.DgnModel* a0) { return default; }
    public static int dhz () { return default; }
    public static void dio (global::Bentley.IRefCounted* a0) { }
    public static ulong dip (global::Bentley.DgnPlatform.DgnFontList* a0) { return default; }
    public static int DisplayPath_GetCount (global::Bentley.DgnPlatform.DisplayPath* a0) { return default; }
    public static global::Bentley.DgnPlatform.ElementRefBase* DisplayPath_GetCursorElement (global::Bentley.DgnPlatform.DisplayPath* a0) { return default; }
    public static global::Bentley.DgnPlatform.ElementRefBase* DisplayPath_GetHeadElement (global::Bentley.DgnPlatform.DisplayPath* a0) { return default; }
    public static global::Bentley.DgnPlatform.ElementRefBase* DisplayPath_GetPathElement (global::Bentley.DgnPlatform.DisplayPath* a0, int a1) { return default; }
    public static global::Bentley.DgnPlatform.DgnModelRef* DisplayPath_GetRoot (global::Bentley.DgnPlatform.DisplayPath* a0) { return default; }
    public static global::Bentley.DgnPlatform.ElementRefBase* DisplayPath_GetTailElement (global::Bentley.DgnPlatform.DisplayPath* a0) { return default; }
    public static global::Bentley.DgnPlatform.ElementRefBase* DisplayPath_PopPathElement (global::Bentley.DgnPlatform.DisplayPath* a0) { return default; }
    public static void DisplayPath_SetCursorIndex (global::Bentley.DgnPlatform.DisplayPath* a0, int a1) { }
    public static void DisplayPath_SetRoot (global::Bentley.DgnPlatform.DisplayPath* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { }
    public static byte dix (global::Bentley.DgnPlatform.UnitSystemMask* a0) { return default; }
    public static void dji (global::Bentley.NativeBlock037* a0) { }
    public static void dju (global::Bentley.ReleaseMarshaller* a0, global::Bentley.IRefCounted* a1) { }
    public static global::Bentley.ReleaseMarshaller* djv () { return default; }
    public static void dlk (global::Bentley.DgnPlatform.ModelIndexItem* a0) { }
    public static void dnb (global::Bentley.StandardCpp.StdBlock8Part01* a0, global::Bentley.StandardCpp.StdBlock8Part01* a1) { }
    public static double dom (global::Bentley.ECN.ECValue* a0) { return default; }
    public static long don (global::Bentley.ECN.ECValue* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnModel* dpz (global::Bentley.DgnPlatform.DgnModelRef* a0) { return (global::Bentley.DgnPlatform.DgnModel*)a0; }
    public static void dqu (global::Bentley.NativeCollectionBase* a0) { }
    public static global::Bentley.DgnPlatform.DgnFile* dsr (global::Bentley.DgnPlatform.DgnModelRef* a0) { return DgnModel_GetDgnFile ((global::Bentley.DgnPlatform.DgnModel*)a0); }
    public static void dsu (global::Bentley.DgnPlatform.EditElementHandle* a0) { }
    public static void dup (global::Bentley.ECN.SchemaKey* a0) { }
    public static void dxl (global::Bentley.StandardCpp.StdBlock24Part24* a0) { }
    public static void ebb (global::Bentley.DgnPlatform.SchemaInfo* a0) { }
    public static int ECInstanceGetClass (global::Bentley.ECN.IECInstance* a0) { return default; }
    public static global::Bentley.StandardCpp.StdBlock8Part01* ECSchemaGetFullSchemaName (global::Bentley.ECN.ECSchema* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnPlatformLib.Host* ect () { return global::Bentley.DgnPlatform.HostNatives.Current; }
    public static bool EditLevelHandle_CopyLevelData (global::Bentley.DgnPlatform.EditLevelHandle* a0, global::Bentley.DgnPlatform.LevelHandle* a1, global::Bentley.BitMask* a2) { return default; }
    public static bool EditLevelHandle_GetDirty (global::Bentley.DgnPlatform.EditLevelHandle* a0) { return default; }
    public static void EditLevelHandle_SetByCell (global::Bentley.DgnPlatform.EditLevelHandle* a0, bool a1) { }
    public static void EditLevelHandle_SetByLevelWeight (global::Bentley.DgnPlatform.EditLevelHandle* a0, uint a1) { }
    public static void EditLevelHandle_SetDisplay (global::Bentley.DgnPlatform.EditLevelHandle* a0, bool a1) { }
    public static void EditLevelHandle_SetDisplayPriority (global::Bentley.DgnPlatform.EditLevelHandle* a0, int a1) { }
    public static void EditLevelHandle_SetFrozen (global::Bentley.DgnPlatform.EditLevelHandle* a0, bool a1) { }
    public static void EditLevelHandle_SetHidden (global::Bentley.DgnPlatform.EditLevelHandle* a0, bool a1) { }
    public static void EditLevelHandle_SetLocate (global::Bentley.DgnPlatform.EditLevelHandle* a0, bool a1) { }
    public static void EditLevelHandle_SetOverrideColorOn (global::Bentley.DgnPlatform.EditLevelHandle* a0, bool a1) { }
    public static void EditLevelHandle_SetOverrideLineStyleOn (global::Bentley.DgnPlatform.EditLevelHandle* a0, bool a1) { }
    public static void EditLevelHandle_SetOverrideMaterialOn (global::Bentley.DgnPlatform.EditLevelHandle* a0, bool a1) { }
    public static void EditLevelHandle_SetOverrideWeight (global::Bentley.DgnPlatform.EditLevelHandle* a0, uint a1) { }
    public static void EditLevelHandle_SetOverrideWeightOn (global::Bentley.DgnPlatform.EditLevelHandle* a0, bool a1) { }
    public static void EditLevelHandle_SetPlot (global::Bentley.DgnPlatform.EditLevelHandle* a0, bool a1) { }
    public static void EditLevelHandle_SetSnap (global::Bentley.DgnPlatform.EditLevelHandle* a0, bool a1) { }
    public static void EditLevelHandle_SetTransparency (global::Bentley.DgnPlatform.EditLevelHandle* a0, double a1) { }
    public static bool eeg (global::Bentley.ECN.SchemaKey* a0, global::Bentley.ECN.SchemaKey* a1, global::Bentley.ECN.SchemaMatchType a2) { return default; }
    public static int ElemDisplayParams_GetElementClass (global::Bentley.DgnPlatform.ElemDisplayParams* a0) { return default; }
    public static int ElemDisplayParams_GetElementDisplayPriority (global::Bentley.DgnPlatform.ElemDisplayParams* a0) { return default; }
    public static uint ElemDisplayParams_GetFillColor (global::Bentley.DgnPlatform.ElemDisplayParams* a0) { return default; }
    public static uint ElemDisplayParams_GetFillColorTBGR (global::Bentley.DgnPlatform.ElemDisplayParams* a0) { return default; }
    public static int ElemDisplayParams_GetFillDisplay (global::Bentley.DgnPlatform.ElemDisplayParams* a0) { return default; }
    public static int ElemDisplayParams_GetGradient (global::Bentley.DgnPlatform.ElemDisplayParams* a0) { return default; }
    public static uint ElemDisplayParams_GetLevel (global::Bentley.DgnPlatform.ElemDisplayParams* a0) { return default; }
    public static uint ElemDisplayParams_GetLineColor (global::Bentley.DgnPlatform.ElemDisplayParams* a0) { return default; }
    public static uint ElemDisplayParams_GetLineColorTBGR (global::Bentley.DgnPlatform.ElemDisplayParams* a0) { return default; }
    public static int ElemDisplayParams_GetLineStyle (global::Bentley.DgnPlatform.ElemDisplayParams* a0) { return default; }
    public static int ElemDisplayParams_GetLineStyleParams (global::Bentley.DgnPlatform.ElemDisplayParams* a0) { return default; }
    public static global::Bentley.DgnPlatform.Material* ElemDisplayParams_GetMaterial (global::Bentley.DgnPlatform.ElemDisplayParams* a0) { return default; }
    public static double ElemDisplayParams_GetTransparency (global::Bentley.DgnPlatform.ElemDisplayParams* a0) { return default; }
    public static int ElemDisplayParams_GetWeight (global::Bentley.DgnPlatform.ElemDisplayParams* a0) { return default; }
    public static bool ElemDisplayParams_IsFillColorTBGR (global::Bentley.DgnPlatform.ElemDisplayParams* a0) { return default; }
    public static bool ElemDisplayParams_IsLineColorTBGR (global::Bentley.DgnPlatform.ElemDisplayParams* a0) { return default; }
    public static global::Bentley.ReleaseMarshaller* ElemDisplayParams_ReleaseManaged () { return default; }
    public static bool ElemDisplayParams_ResolveByLevel (global::Bentley.DgnPlatform.ElemDisplayParams* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { return default; }
    public static void ElementAgenda_BuildFromViewport (global::Bentley.DgnPlatform.ElementAgenda* a0, global::Bentley.DgnPlatform.Viewport* a1) { }
    public static int ElementAgenda_GetSource (global::Bentley.DgnPlatform.ElementAgenda* a0) { return default; }
    public static global::Bentley.DgnPlatform.EditElementHandle* ElementAgenda_InsertPath (global::Bentley.DgnPlatform.ElementAgenda* a0, global::Bentley.DgnPlatform.DisplayPath* a1, bool a2, bool a3, bool a4) { return default; }
    public static void ElementAgenda_SetCapacity (global::Bentley.DgnPlatform.ElementAgenda* a0, int a1) { }
    public static uint ElemMatSymb_GetFillColor (global::Bentley.DgnPlatform.ElemMatSymb* a0) { return default; }
    public static int ElemMatSymb_GetFillColorIndex (global::Bentley.DgnPlatform.ElemMatSymb* a0) { return default; }
    public static int ElemMatSymb_GetGradient (global::Bentley.DgnPlatform.ElemMatSymb* a0) { return default; }
    public static uint ElemMatSymb_GetLineColor (global::Bentley.DgnPlatform.ElemMatSymb* a0) { return default; }
    public static int ElemMatSymb_GetLineColorIndex (global::Bentley.DgnPlatform.ElemMatSymb* a0) { return default; }
    public static global::Bentley.DgnPlatform.LineStyleSymb* ElemMatSymb_GetLineStyleSymb (global::Bentley.DgnPlatform.ElemMatSymb* a0) { return default; }
    public static uint ElemMatSymb_GetRasterPat (global::Bentley.DgnPlatform.ElemMatSymb* a0) { return default; }
    public static uint ElemMatSymb_GetWidth (global::Bentley.DgnPlatform.ElemMatSymb* a0) { return default; }
    public static bool ElemMatSymb_HasTrueWidth (global::Bentley.DgnPlatform.ElemMatSymb* a0) { return default; }
    public static bool ElemMatSymb_IsBlankingRegion (global::Bentley.DgnPlatform.ElemMatSymb* a0) { return default; }
    public static bool ElemMatSymb_IsFilled (global::Bentley.DgnPlatform.ElemMatSymb* a0) { return default; }
    public static void ElemMatSymb_SetFillColor (global::Bentley.DgnPlatform.ElemMatSymb* a0, uint a1) { }
    public static void ElemMatSymb_SetIndexedFillColor (global::Bentley.DgnPlatform.ElemMatSymb* a0, int a1, uint a2) { }
    public static void ElemMatSymb_SetIndexedLineColor (global::Bentley.DgnPlatform.ElemMatSymb* a0, int a1, uint a2) { }
    public static void ElemMatSymb_SetIsBlankingRegion (global::Bentley.DgnPlatform.ElemMatSymb* a0, bool a1) { }
    public static void ElemMatSymb_SetIsFilled (global::Bentley.DgnPlatform.ElemMatSymb* a0, bool a1) { }
    public static void ElemMatSymb_SetLineColor (global::Bentley.DgnPlatform.ElemMatSymb* a0, uint a1) { }
    public static void ElemMatSymb_SetRasterPat (global::Bentley.DgnPlatform.ElemMatSymb* a0, uint a1) { }
    public static void ElemMatSymb_SetWidth (global::Bentley.DgnPlatform.ElemMatSymb* a0, uint a1) { }
    public static void emd (global::Bentley.NativeBlock003* a0) { }
    public static void emy (global::Bentley.NativeBlock028* a0) { }
    public static void* EncodePointer (void* a0) { return default; }
    public static bool ept (global::Bentley.DgnPlatform.IDisplayRuleAction* a0, global::Bentley.DgnPlatform.IDisplayRuleAction* a1) { return default; }
    public static int epu (global::Bentley.DgnPlatform.IDisplayRuleAction* a0) { return default; }
    public static uint esg (global::Bentley.DgnPlatform.EachColorArg* a0) { return default; }
    public static double fcv (global::Bentley.DgnPlatform.LsCompoundComponent* a0, uint a1) { return default; }
    public static bool fcw (global::Bentley.DgnPlatform.DgnModelRef* a0) { return default; }
    public static int fcw (global::Bentley.DgnPlatform.LsCompoundComponent* a0, global::Bentley.DgnPlatform.LsComponent* a1, double a2) { return default; }
    public static int fcx (global::Bentley.DgnPlatform.DgnModelRef* a0) { return default; }
    public static global::Bentley.DgnPlatform.LsComponent* fcx (global::Bentley.DgnPlatform.LsCompoundComponent* a0, uint a1) { return default; }
    public static uint fcy (global::Bentley.DgnPlatform.LsCompoundComponent* a0) { return default; }
    public static void fcz (global::Bentley.DgnPlatform.LsSymbolReference* a0, global::Bentley.DgnPlatform.LsSymbolComponent* a1) { }
    public static global::Bentley.DgnPlatform.LsSymbolComponent* fda (global::Bentley.DgnPlatform.LsSymbolReference* a0) { return default; }
    public static void fdb (global::Bentley.DgnPlatform.LsSymbolReference* a0, global::Bentley.DgnPlatform.LsSymbolReference.VertexMask a1) { }
    public static int fdc (global::Bentley.DgnPlatform.LsSymbolReference* a0) { return default; }
    public static void fdd (global::Bentley.DgnPlatform.LsSymbolReference* a0, global::Bentley.DgnPlatform.LsSymbolReference.RotationMode a1) { }
    public static int fde (global::Bentley.DgnPlatform.LsSymbolReference* a0) { return default; }
    public static void fdf (global::Bentley.DgnPlatform.LsSymbolReference* a0, int a1) { }
    public static int fdg (global::Bentley.DgnPlatform.LsSymbolReference* a0) { return default; }
    public static void fdh (global::Bentley.DgnPlatform.LsSymbolReference* a0, double a1) { }
    public static double fdi (global::Bentley.DgnPlatform.LsSymbolReference* a0) { return default; }
    public static void fdj (global::Bentley.DgnPlatform.LsSymbolReference* a0, double a1) { }
    public static double fdk (global::Bentley.DgnPlatform.LsSymbolReference* a0) { return default; }
    public static void fdl (global::Bentley.DgnPlatform.LsSymbolReference* a0, double a1) { }
    public static double fdm (global::Bentley.DgnPlatform.LsSymbolReference* a0) { return default; }
    public static void fdn (global::Bentley.DgnPlatform.LsSymbolReference* a0, global::Bentley.DgnPlatform.LsSymbolReference.StrokeJustification a1) { }
    public static int fdo (global::Bentley.DgnPlatform.LsSymbolReference* a0) { return default; }
    public static void fdp (global::Bentley.DgnPlatform.LsSymbolReference* a0, bool a1) { }
    public static bool fdq (global::Bentley.DgnPlatform.LsSymbolReference* a0) { return default; }
    public static void fdr (global::Bentley.DgnPlatform.LsSymbolReference* a0, bool a1) { }
    public static bool fds (global::Bentley.DgnPlatform.LsSymbolReference* a0) { return default; }
    public static void fdt (global::Bentley.DgnPlatform.LsSymbolReference* a0, bool a1) { }
    public static bool fdu (global::Bentley.DgnPlatform.LsSymbolReference* a0) { return default; }
    public static void fdv (global::Bentley.DgnPlatform.LsSymbolReference* a0, bool a1) { }
    public static bool fdw (global::Bentley.DgnPlatform.LsSymbolReference* a0) { return default; }
    public static void fdw (global::Bentley.NativeBlock122* a0) { }
    public static void fdx (global::Bentley.DgnPlatform.LsSymbolReference* a0, bool a1) { }
    public static bool fdy (global::Bentley.DgnPlatform.LsSymbolReference* a0) { return default; }
    public static void fdz (global::Bentley.DgnPlatform.LsSymbolReference* a0, bool a1) { }
    public static bool fea (global::Bentley.DgnPlatform.LsSymbolReference* a0) { return default; }
    public static bool fem (global::Bentley.DgnPlatform.LsSymbolComponent* a0) { return default; }
    public static void fen (global::Bentley.DgnPlatform.LsSymbolComponent* a0, bool a1) { }
    public static bool feo (global::Bentley.DgnPlatform.LsSymbolComponent* a0) { return default; }
    public static double fep (global::Bentley.DgnPlatform.LsSymbolComponent* a0) { return default; }
    public static void feq (global::Bentley.DgnPlatform.LsSymbolComponent* a0, double a1) { }
    public static double fer (global::Bentley.DgnPlatform.LsSymbolComponent* a0) { return default; }
    public static bool fes (global::Bentley.DgnPlatform.LsSymbolComponent* a0) { return default; }
    public static uint ffd (global::Bentley.DgnPlatform.LsComponent* a0) { return default; }
    public static int fff (global::Bentley.DgnPlatform.LsComponent* a0) { return default; }
    public static int ffg (global::Bentley.DgnPlatform.LsComponent* a0) { return default; }
    public static int ffh (global::Bentley.DgnPlatform.LsComponent* a0) { return default; }
    public static ulong ffi (global::Bentley.DgnPlatform.LsComponent* a0) { return default; }
    public static void fge (global::Bentley.StandardCpp.StdBlock24Part38* a0) { }
    public static void flp (global::Bentley.StandardCpp.StdBlock24Part13* a0) { }
    public static void fmr (global::Bentley.DgnPlatform.Caret* a0) { }
    public static void fms (global::Bentley.DgnPlatform.Caret* a0) { }
    public static int fok (global::Bentley.DgnPlatform.Caret* a0) { return default; }
    public static int fol (global::Bentley.DgnPlatform.Caret* a0) { return default; }
    public static int fom (global::Bentley.DgnPlatform.Caret* a0) { return default; }
    public static int fon (global::Bentley.DgnPlatform.Caret* a0) { return default; }
    public static int foo (global::Bentley.DgnPlatform.Caret* a0) { return default; }
    public static int fop (global::Bentley.DgnPlatform.Caret* a0) { return default; }
    public static int foq (global::Bentley.DgnPlatform.Caret* a0) { return default; }
    public static int fos (global::Bentley.DgnPlatform.Caret* a0) { return default; }
    public static int fot (global::Bentley.DgnPlatform.Caret* a0) { return default; }
    public static int fou (global::Bentley.DgnPlatform.Caret* a0) { return default; }
    public static bool fov (global::Bentley.DgnPlatform.Caret* a0, global::Bentley.DgnPlatform.Caret* a1) { return default; }
    public static bool fow (global::Bentley.DgnPlatform.Caret* a0, global::Bentley.DgnPlatform.Caret* a1) { return default; }
    public static bool fox (global::Bentley.DgnPlatform.Caret* a0, global::Bentley.DgnPlatform.Caret* a1) { return default; }
    public static bool foy (global::Bentley.DgnPlatform.Caret* a0, global::Bentley.DgnPlatform.Caret* a1) { return default; }
    public static bool foz (global::Bentley.DgnPlatform.Caret* a0, global::Bentley.DgnPlatform.Caret* a1) { return default; }
    public static char fpb (global::Bentley.DgnPlatform.Caret* a0) { return default; }
    public static char fpc (global::Bentley.DgnPlatform.Caret* a0) { return default; }
    public static bool fpd (global::Bentley.DgnPlatform.Caret* a0) { return default; }
    public static bool fpe (global::Bentley.DgnPlatform.Caret* a0) { return default; }
    public static bool fpf (global::Bentley.DgnPlatform.Caret* a0) { return default; }
    public static void fpt (global::Bentley.StandardCpp.StdBlock24Part10* a0) { }
    public static void fwh (int a0) { }
    public static int fwi () { return default; }
    public static int fwj () { return default; }
    public static void fwk (bool a0) { }
    public static void fwo () { }
    public static int fwp () { return default; }
    public static void fxb (global::Bentley.DgnPlatform.DgnHistory.RevisionInfo* a0) { }
    public static void fya (global::Bentley.DgnPlatform.DgnHistory.RevisionNumber* a0) { }
    public static int geh () { return default; }
    public static bool gej (global::Bentley.DgnPlatform.DgnFolder* a0, global::Bentley.DgnPlatform.DgnDocument* a1) { return default; }
    public static bool gel (global::Bentley.DgnPlatform.DgnFolder* a0) { return default; }
    public static bool GetAllowHideRepeatedValues (global::Bentley.DgnPlatform.ReportResults* a0) { return default; }
    public static double GetAngle (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0) { return default; }
    public static int GetCapMode (global::Bentley.DgnPlatform.LsCacheStroke* a0) { return default; }
    public static bool GetClipPartial (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0) { return default; }
    public static int GetComponent (global::Bentley.DgnPlatform.LsCacheCompoundComponent* a0, uint a1) { return default; }
    public static char* GetDetailingSymbolStyleClassName () { return default; }
    public static char* GetDetailingSymbolStyleSchemaName () { return default; }
    public static char* GetDgnlibUserInterfaceClassName () { return default; }
    public static char* GetDgnlibUserInterfaceSchemaName () { return default; }
    public static double GetDistancePhase (global::Bentley.DgnPlatform.LsCacheStrokePatternComponent* a0) { return default; }
    public static char* GetECReportSchemaName () { return default; }
    public static int GetElementRef (global::Bentley.DgnPlatform.ElementHandle* a0) { return default; }
    public static char* GetElementTemplateClassName () { return default; }
    public static char* GetElementTemplateSchemaName () { return default; }
    public static double GetEndWidth (global::Bentley.DgnPlatform.LsCacheStroke* a0) { return default; }
    public static double GetFractionPhase (global::Bentley.DgnPlatform.LsCacheStrokePatternComponent* a0) { return default; }
    public static uint GetHardwareStyle (global::Bentley.DgnPlatform.LsCacheInternalComponent* a0) { return default; }
    public static int GetIterationLimit (global::Bentley.DgnPlatform.LsCacheStrokePatternComponent* a0) { return default; }
    public static int GetJustification (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0) { return default; }
    public static double GetLength (global::Bentley.DgnPlatform.LsCacheStroke* a0) { return default; }
    public static uint GetLineCode (global::Bentley.DgnPlatform.LsCacheInternalComponent* a0) { return default; }
    public static int GetModelRef (global::Bentley.DgnPlatform.ElementHandle* a0) { return default; }
    public static bool GetNoPartial (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0) { return default; }
    public static bool GetNoScale (global::Bentley.DgnPlatform.LsCacheSymbolComponent* a0) { return default; }
    public static uint GetNumberComponents (global::Bentley.DgnPlatform.LsCacheCompoundComponent* a0) { return default; }
    public static uint GetNumberStrokes (global::Bentley.DgnPlatform.LsCacheStrokePatternComponent* a0) { return default; }
    public static uint GetNumberSymbols (global::Bentley.DgnPlatform.LsCachePointComponent* a0) { return default; }
    public static double GetOffsetToComponent (global::Bentley.DgnPlatform.LsCacheCompoundComponent* a0, uint a1) { return default; }
    public static int GetPhaseMode (global::Bentley.DgnPlatform.LsCacheStrokePatternComponent* a0) { return default; }
    public static bool GetProject (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0) { return default; }
    public static int GetRotationMode (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0) { return default; }
    public static double GetStartWidth (global::Bentley.DgnPlatform.LsCacheStroke* a0) { return default; }
    public static double GetStoredUnitScale (global::Bentley.DgnPlatform.LsCacheSymbolComponent* a0) { return default; }
    public static bool GetStretchable (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0) { return default; }
    public static int GetStroke (global::Bentley.DgnPlatform.LsCacheStrokePatternComponent* a0, uint a1) { return default; }
    public static int GetStrokeComponent (global::Bentley.DgnPlatform.LsCachePointComponent* a0) { return default; }
    public static int GetStrokeNumber (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0) { return default; }
    public static int GetSymbol (global::Bentley.DgnPlatform.LsCachePointComponent* a0, uint a1) { return default; }
    public static int GetSymbolComponent (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0) { return default; }
    public static int GetSymbolForStroke (global::Bentley.DgnPlatform.LsCachePointComponent* a0, int a1) { return default; }
    public static double GetUnitScale (global::Bentley.DgnPlatform.LsCacheSymbolComponent* a0) { return default; }
    public static bool GetUseElementColor (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0) { return default; }
    public static bool GetUseElementWeight (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0) { return default; }
    public static int GetVertexMask (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0) { return default; }
    public static int GetWidthMode (global::Bentley.DgnPlatform.LsCacheStroke* a0) { return default; }
    public static double GetXOffset (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0) { return default; }
    public static double GetYOffset (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0) { return default; }
    public static void gey (global::Bentley.DgnPlatform.DgnDocument* a0, bool a1) { }
    public static void gez (global::Bentley.DgnPlatform.DgnDocument* a0, bool a1) { }
    public static int gfc (global::Bentley.DgnPlatform.DgnDocument* a0, long a1) { return default; }
    public static int gfd (global::Bentley.DgnPlatform.DgnDocument* a0) { return default; }
    public static bool gfe (global::Bentley.DgnPlatform.DgnDocument* a0, global::Bentley.DgnPlatform.DgnDocument* a1) { return default; }
    public static bool gff (global::Bentley.DgnPlatform.DgnDocument* a0, global::Bentley.DgnPlatform.DgnDocument* a1) { return default; }
    public static int gfh (global::Bentley.DgnPlatform.DgnDocument* a0) { return default; }
    public static int gfj (global::Bentley.DgnPlatform.DgnDocument* a0, global::Bentley.DgnPlatform.DgnDocument.FetchMode a1, global::Bentley.DgnPlatform.DgnDocument.FetchOptions a2) { return default; }
    public static bool gfq (global::Bentley.DgnPlatform.DgnDocument* a0) { return default; }
    public static bool gfr (global::Bentley.DgnPlatform.DgnDocument* a0) { return default; }
    public static int gft (global::Bentley.DgnPlatform.DgnDocument* a0) { return default; }
    public static int gfu (global::Bentley.DgnPlatform.DgnDocument* a0) { return default; }
    public static int gfv (global::Bentley.DgnPlatform.DgnDocument* a0) { return default; }
    public static int gfw (global::Bentley.DgnPlatform.DgnDocument* a0) { return default; }
    public static int gfx (global::Bentley.DgnPlatform.DgnDocument* a0) { return default; }
    public static bool gfy (global::Bentley.DgnPlatform.DgnDocument* a0) { return default; }
    public static bool gfz (global::Bentley.DgnPlatform.DgnDocument* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnHost.Key* gjb (global::Bentley.DgnPlatform.DgnHost.Key* a0) { return default; }
    public static int gjd (global::Bentley.DgnPlatform.DgnFontList* a0, ulong a1) { return default; }
    public static global::Bentley.GPArray* gjf () { return default; }
    public static global::Bentley.DgnPlatform.DgnFont* gjy (global::Bentley.DgnPlatform.DgnFontNumMap* a0, uint a1) { return default; }
    public static int gjz (global::Bentley.DgnPlatform.DgnFontNumMap* a0, uint a1) { return default; }
    public static global::Bentley.DgnPlatform.DgnGlyph* gke (global::Bentley.DgnPlatform.DgnFont* a0, ushort a1) { return default; }
    public static ushort gkg (global::Bentley.DgnPlatform.DgnFont* a0, uint a1, uint a2, bool a3) { return default; }
    public static char* gkh (global::Bentley.DgnPlatform.DgnFont* a0) { return default; }
    public static bool gki (global::Bentley.DgnPlatform.DgnFont* a0, ushort a1) { return default; }
    public static ushort gkj (global::Bentley.DgnPlatform.DgnFont* a0) { return default; }
    public static ushort gkk (global::Bentley.DgnPlatform.DgnFont* a0) { return default; }
    public static int gkl (global::Bentley.DgnPlatform.DgnFont* a0) { return default; }
    public static uint gkm (global::Bentley.DgnPlatform.DgnFont* a0) { return default; }
    public static ushort gkn (global::Bentley.DgnPlatform.DgnFont* a0) { return default; }
    public static ushort gko (global::Bentley.DgnPlatform.DgnFont* a0) { return default; }
    public static ushort gkp (global::Bentley.DgnPlatform.DgnFont* a0) { return default; }
    public static int gkq (global::Bentley.DgnPlatform.DgnFont* a0) { return default; }
    public static bool gkr (global::Bentley.DgnPlatform.DgnFont* a0) { return default; }
    public static bool gks (global::Bentley.DgnPlatform.DgnFont* a0) { return default; }
    public static bool gkt (global::Bentley.DgnPlatform.DgnFont* a0) { return default; }
    public static bool gku (global::Bentley.DgnPlatform.DgnFont* a0) { return default; }
    public static bool gkv (global::Bentley.DgnPlatform.DgnFont* a0) { return default; }
    public static bool gkw (global::Bentley.DgnPlatform.DgnFont* a0) { return default; }
    public static bool gkx (global::Bentley.DgnPlatform.DgnFont* a0) { return default; }
    public static global::Bentley.DgnPlatform.LevelCache* gmy (global::Bentley.DgnPlatform.DgnModelRef* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnAttachment* gmz (global::Bentley.DgnPlatform.DgnModelRef* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnModel* gna (global::Bentley.DgnPlatform.DgnModelRef* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnFile* gnc (global::Bentley.DgnPlatform.DgnModelRef* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnModelRef* gnd (global::Bentley.DgnPlatform.DgnModelRef* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnAttachment* gne (global::Bentley.DgnPlatform.DgnModelRef* a0, ulong a1) { return default; }
    public static bool gnh (global::Bentley.DgnPlatform.DgnModelRef* a0) { return default; }
    public static int gni (global::Bentley.DgnPlatform.DgnModelRef* a0) { return default; }
    public static bool gnj (global::Bentley.DgnPlatform.DgnModelRef* a0) { return default; }
    public static bool gnk (global::Bentley.DgnPlatform.DgnModelRef* a0) { return default; }
    public static bool gnl (global::Bentley.DgnPlatform.DgnModelRef* a0) { return default; }
    public static bool gnm (global::Bentley.DgnPlatform.DgnModelRef* a0) { return default; }
    public static bool gnn (global::Bentley.DgnPlatform.DgnModelRef* a0) { return default; }
    public static void gob (global::Bentley.DgnPlatform.DgnHost.IHostObject* a0) { }
    public static void gol (global::Bentley.NativeSetBase* a0) { }
    public static void goo (global::Bentley.NativeMapBase* a0) { }
    public static bool gou (global::Bentley.DgnPlatform.ProvenanceManager* a0) { return default; }
    public static int gov (global::Bentley.DgnPlatform.ProvenanceManager* a0) { return default; }
    public static int gox (global::Bentley.DgnPlatform.ProvenanceManager* a0) { return default; }
    public static int goz (global::Bentley.DgnPlatform.ProvenanceManager* a0) { return default; }
    public static global::Bentley.GPArray* GPArray_new () { return default; }
    public static bool gpw (global::Bentley.DgnPlatform.Source* a0) { return default; }
    public static int gqa (global::Bentley.DgnPlatform.Source* a0) { return default; }
    public static int gqb (global::Bentley.DgnPlatform.Source* a0) { return default; }
    public static bool HasIterationLimit (global::Bentley.DgnPlatform.LsCacheStrokePatternComponent* a0) { return default; }
    public static void hkn (global::Bentley.DgnPlatform.FenceParams* a0) { }
    public static void hkp (global::Bentley.DgnPlatform.FenceParams* a0) { }
    public static int hln (global::Bentley.DgnPlatform.FenceParams* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { return default; }
    public static bool hlo (global::Bentley.DgnPlatform.FenceParams* a0) { return default; }
    public static global::Bentley.DgnPlatform.Viewport* hlr (global::Bentley.DgnPlatform.FenceParams* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnModelRef* hls (global::Bentley.DgnPlatform.FenceParams* a0) { return default; }
    public static void hlw (global::Bentley.DgnPlatform.FenceParams* a0, global::Bentley.DgnPlatform.LocateSurfacesPref a1) { }
    public static void hly (global::Bentley.DgnPlatform.FenceParams* a0, bool a1) { }
    public static void hlz (global::Bentley.DgnPlatform.FenceParams* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { }
    public static void hma (global::Bentley.DgnPlatform.FenceParams* a0, global::Bentley.DgnPlatform.Viewport* a1) { }
    public static bool hmb (global::Bentley.DgnPlatform.FenceParams* a0) { return default; }
    public static double hmc (global::Bentley.DgnPlatform.FenceParams* a0) { return default; }
    public static bool hmd (global::Bentley.DgnPlatform.FenceParams* a0) { return default; }
    public static int hmf (global::Bentley.DgnPlatform.FenceParams* a0) { return default; }
    public static bool hmo (global::Bentley.GPArray* a0, int a1) { return default; }
    public static int hmp (global::Bentley.GPArray* a0, int a1) { return default; }
    public static void hmv (global::Bentley.GPArray* a0, global::Bentley.MSBsplineCurve* a1) { }
    public static void hmw (global::Bentley.GPArray* a0) { }
    public static void hmx (global::Bentley.GPArray* a0) { }
    public static bool hmy (global::Bentley.GPArray* a0, global::Bentley.GPArray* a1) { return default; }
    public static bool hmz (global::Bentley.GPArray* a0, global::Bentley.GPArray* a1) { return default; }
    public static void hnb (global::Bentley.GPArray* a0, double a1) { }
    public static double hnf (global::Bentley.GPArray* a0) { return default; }
    public static void hng (global::Bentley.GPArray* a0) { }
    public static void hnh (global::Bentley.GPArray* a0) { }
    public static int hni (global::Bentley.GPArray* a0) { return default; }
    public static void hnj (global::Bentley.GPArray* a0) { }
    public static bool hol (global::Bentley.DgnPlatform.IAreaFillPropertiesEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, int a2) { return default; }
    public static bool hom (global::Bentley.DgnPlatform.IAreaFillPropertiesEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1) { return default; }
    public static bool hon (global::Bentley.DgnPlatform.IAreaFillPropertiesEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, bool a2) { return default; }
    public static void hwb (global::Bentley.NativeBlock088* a0) { }
    public static uint hzz (global::Bentley.DgnPlatform.LsCacheComponent* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnFile* iab (global::Bentley.DgnPlatform.LsCacheComponent* a0) { return default; }
    public static int iac (global::Bentley.DgnPlatform.LsCacheComponent* a0) { return default; }
    public static int iad (global::Bentley.DgnPlatform.LsCacheComponent* a0) { return default; }
    public static ulong iae (global::Bentley.DgnPlatform.LsCacheComponent* a0) { return default; }
    public static void IDrawGeom_ActivateMatSymbology (global::Bentley.DgnPlatform.IDrawGeom* a0, global::Bentley.DgnPlatform.ElemMatSymb* a1) { }
    public static void IDrawGeom_ActivateOverrideMatSymbology (global::Bentley.DgnPlatform.IDrawGeom* a0, global::Bentley.DgnPlatform.OvrMatSymb* a1) { }
    public static int IDrawGeom_DrawBody (global::Bentley.DgnPlatform.IDrawGeom* a0, global::Bentley.DgnPlatform.ISolidKernelEntity* a1, global::Bentley.DgnPlatform.Material* a2, double a3) { return default; }
    public static void IDrawGeom_DrawBSplineCurve (global::Bentley.DgnPlatform.IDrawGeom* a0, global::Bentley.MSBsplineCurve* a1, bool a2) { }
    public static void IDrawGeom_DrawBSplineCurve2d (global::Bentley.DgnPlatform.IDrawGeom* a0, global::Bentley.MSBsplineCurve* a1, bool a2, double a3) { }
    public static void IDrawGeom_DrawBSplineSurface (global::Bentley.DgnPlatform.IDrawGeom* a0, global::Bentley.MSBsplineSurface* a1) { }
    public static void IDrawGeom_DrawCurveVector (global::Bentley.DgnPlatform.IDrawGeom* a0, global::Bentley.CurveVector* a1, bool a2) { }
    public static void IDrawGeom_DrawCurveVector2d (global::Bentley.DgnPlatform.IDrawGeom* a0, global::Bentley.CurveVector* a1, bool a2, double a3) { }
    public static void IDrawGeom_DrawSolidPrimitive (global::Bentley.DgnPlatform.IDrawGeom* a0, global::Bentley.ISolidPrimitive* a1) { }
    public static global::Bentley.DgnPlatform.ViewFlags* IDrawGeom_GetDrawViewFlags (global::Bentley.DgnPlatform.IDrawGeom* a0) { return default; }
    public static void iio (global::Bentley.DgnPlatform.LightSetupCollection* a0, ulong a1) { }
    public static global::Bentley.DgnPlatform.LightSetup* iiq (global::Bentley.DgnPlatform.LightSetupCollection* a0, ulong a1) { return default; }
    public static int iir (global::Bentley.DgnPlatform.LightSetupCollection* a0) { return default; }
    public static void iis (global::Bentley.DgnPlatform.LightSetupCollection* a0, global::Bentley.DgnPlatform.LightSetupCollection* a1) { }
    public static bool iit (global::Bentley.DgnPlatform.LightSetupCollection* a0, global::Bentley.DgnPlatform.LightSetupCollection* a1) { return default; }
    public static global::Bentley.DgnPlatform.LightSetupEntryCollection* iiy (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static int iiz (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static int ija (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static int ijb (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static int ijc (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static void ijd (global::Bentley.DgnPlatform.LightSetup* a0, global::Bentley.DgnPlatform.LightSetup* a1) { }
    public static bool ije (global::Bentley.DgnPlatform.LightSetup* a0, global::Bentley.DgnPlatform.LightSetup* a1) { return default; }
    public static int ijg (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static void ijh (global::Bentley.DgnPlatform.LightSetup* a0, double a1) { }
    public static int iji (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static void ijj (global::Bentley.DgnPlatform.LightSetup* a0, double a1) { }
    public static int ijk (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static void ijl (global::Bentley.DgnPlatform.LightSetup* a0, double a1) { }
    public static int ijm (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static void ijn (global::Bentley.DgnPlatform.LightSetup* a0, double a1) { }
    public static int ijo (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static void ijp (global::Bentley.DgnPlatform.LightSetup* a0, double a1) { }
    public static int ijq (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static void ijr (global::Bentley.DgnPlatform.LightSetup* a0, bool a1) { }
    public static bool ijs (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static ulong ijt (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static ulong iju (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static bool ijv (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static bool ijw (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static void ijx (global::Bentley.DgnPlatform.LightSetup* a0, bool a1) { }
    public static bool ijy (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static void ijz (global::Bentley.DgnPlatform.LightSetup* a0, bool a1) { }
    public static bool ika (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static void ikb (global::Bentley.DgnPlatform.LightSetup* a0, bool a1) { }
    public static bool ikc (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static void ikd (global::Bentley.DgnPlatform.LightSetup* a0) { }
    public static void ike (global::Bentley.DgnPlatform.LightSetup* a0, double a1) { }
    public static int ikf (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static void ikg (global::Bentley.DgnPlatform.LightSetup* a0, double a1) { }
    public static int ikh (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static void iki (global::Bentley.DgnPlatform.LightSetup* a0, double a1) { }
    public static int ikj (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static void ikk (global::Bentley.DgnPlatform.LightSetup* a0, double a1) { }
    public static int ikl (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static void ikm (global::Bentley.DgnPlatform.LightSetup* a0, double a1) { }
    public static int ikn (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static void iko (global::Bentley.DgnPlatform.LightSetup* a0, double a1) { }
    public static int ikp (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static char* ikr (global::Bentley.DgnPlatform.LightSetup* a0) { return default; }
    public static void ikt (global::Bentley.DgnPlatform.LightSetupEntryCollection* a0, global::Bentley.DgnPlatform.DgnModelRef* a1, bool a2) { }
    public static void iku (global::Bentley.DgnPlatform.LightSetupEntryCollection* a0, ulong a1) { }
    public static int ikx (global::Bentley.DgnPlatform.LightSetupEntryCollection* a0) { return default; }
    public static void iky (global::Bentley.DgnPlatform.LightSetupEntryCollection* a0, global::Bentley.DgnPlatform.LightSetupEntryCollection* a1) { }
    public static bool ikz (global::Bentley.DgnPlatform.LightSetupEntryCollection* a0, global::Bentley.DgnPlatform.LightSetupEntryCollection* a1) { return default; }
    public static void ila (global::Bentley.DgnPlatform.LightSetupEntryCollection* a0) { }
    public static void ild (global::Bentley.DgnPlatform.LightSetupEntry* a0, global::Bentley.DgnPlatform.LightSetupEntry* a1) { }
    public static bool ile (global::Bentley.DgnPlatform.LightSetupEntry* a0, global::Bentley.DgnPlatform.LightSetupEntry* a1) { return default; }
    public static void ilf (global::Bentley.DgnPlatform.LightSetupEntry* a0) { }
    public static void ilg (global::Bentley.DgnPlatform.LightSetupEntry* a0, double a1) { }
    public static int ilh (global::Bentley.DgnPlatform.LightSetupEntry* a0) { return default; }
    public static void ili (global::Bentley.DgnPlatform.LightSetupEntry* a0, bool a1) { }
    public static bool ilj (global::Bentley.DgnPlatform.LightSetupEntry* a0) { return default; }
    public static void ill (global::Bentley.DgnPlatform.ModelingLightCollection* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { }
    public static global::Bentley.DgnPlatform.DgnModelRef* ilm (global::Bentley.DgnPlatform.LightElementCollection* a0) { return default; }
    public static int iln (global::Bentley.DgnPlatform.LightElementCollection* a0) { return default; }
    public static int IMultilineEdit_Impl_ApplyStyle (global::Bentley.DgnPlatform.IMultilineEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, global::Bentley.DgnPlatform.MultilineStyle* a2, double a3) { return default; }
    public static int IMultilineEdit_Impl_DeleteBreak (global::Bentley.DgnPlatform.IMultilineEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, uint a2, uint a3) { return default; }
    public static int IMultilineEdit_Impl_DeletePoint (global::Bentley.DgnPlatform.IMultilineEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, uint a2) { return default; }
    public static int IMultilineEdit_Impl_InsertBreak (global::Bentley.DgnPlatform.IMultilineEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, global::Bentley.DgnPlatform.MultilineBreak* a2, uint a3) { return default; }
    public static int IMultilineEdit_Impl_SetClosed (global::Bentley.DgnPlatform.IMultilineEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, bool a2) { return default; }
    public static int IMultilineEdit_Impl_SetEndAngle (global::Bentley.DgnPlatform.IMultilineEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, double a2) { return default; }
    public static int IMultilineEdit_Impl_SetEndCap (global::Bentley.DgnPlatform.IMultilineEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, global::Bentley.DgnPlatform.MultilineSymbology* a2) { return default; }
    public static int IMultilineEdit_Impl_SetMidCap (global::Bentley.DgnPlatform.IMultilineEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, global::Bentley.DgnPlatform.MultilineSymbology* a2) { return default; }
    public static int IMultilineEdit_Impl_SetOriginAngle (global::Bentley.DgnPlatform.IMultilineEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, double a2) { return default; }
    public static int IMultilineEdit_Impl_SetOriginCap (global::Bentley.DgnPlatform.IMultilineEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, global::Bentley.DgnPlatform.MultilineSymbology* a2) { return default; }
    public static int IMultilineEdit_Impl_SetPlacementOffset (global::Bentley.DgnPlatform.IMultilineEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, double a2) { return default; }
    public static int IMultilineEdit_Impl_SetProfile (global::Bentley.DgnPlatform.IMultilineEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, uint a2, global::Bentley.DgnPlatform.MultilineProfile* a3) { return default; }
    public static uint IMultilineQuery_Impl_GetBreakCount (global::Bentley.DgnPlatform.IMultilineQuery* a0, global::Bentley.DgnPlatform.ElementHandle* a1) { return default; }
    public static double IMultilineQuery_Impl_GetEndAngle (global::Bentley.DgnPlatform.IMultilineQuery* a0, global::Bentley.DgnPlatform.ElementHandle* a1) { return default; }
    public static bool IMultilineQuery_Impl_GetIsClosed (global::Bentley.DgnPlatform.IMultilineQuery* a0, global::Bentley.DgnPlatform.ElementHandle* a1) { return default; }
    public static double IMultilineQuery_Impl_GetOriginAngle (global::Bentley.DgnPlatform.IMultilineQuery* a0, global::Bentley.DgnPlatform.ElementHandle* a1) { return default; }
    public static uint IMultilineQuery_Impl_GetPointCount (global::Bentley.DgnPlatform.IMultilineQuery* a0, global::Bentley.DgnPlatform.ElementHandle* a1) { return default; }
    public static uint IMultilineQuery_Impl_GetProfileCount (global::Bentley.DgnPlatform.IMultilineQuery* a0, global::Bentley.DgnPlatform.ElementHandle* a1) { return default; }
    public static double IMultilineQuery_Impl_GetStyleScale (global::Bentley.DgnPlatform.IMultilineQuery* a0, global::Bentley.DgnPlatform.ElementHandle* a1) { return default; }
    public static global::Bentley.DgnPlatform.LightMapCollection* ipi (global::Bentley.DgnPlatform.AdvancedLight* a0) { return default; }
    public static global::Bentley.RgbFactor ipk (global::Bentley.DgnPlatform.AdvancedLight* a0) { return default; }
    public static void ipl (global::Bentley.DgnPlatform.AdvancedLight* a0, global::Bentley.DgnPlatform.AdvancedLight.ShadowType a1) { }
    public static int ipm (global::Bentley.DgnPlatform.AdvancedLight* a0) { return default; }
    public static void ipn (global::Bentley.DgnPlatform.AdvancedLight* a0, bool a1) { }
    public static global::Bentley.RgbFactor ipp (global::Bentley.DgnPlatform.AdvancedLight* a0) { return default; }
    public static void ipq (global::Bentley.DgnPlatform.AdvancedLight* a0, bool a1) { }
    public static bool ipr (global::Bentley.DgnPlatform.AdvancedLight* a0) { return default; }
    public static void ips (global::Bentley.DgnPlatform.AdvancedLight* a0, uint a1) { }
    public static uint ipt (global::Bentley.DgnPlatform.AdvancedLight* a0) { return default; }
    public static void ipu (global::Bentley.DgnPlatform.AdvancedLight* a0, double a1) { }
    public static int ipv (global::Bentley.DgnPlatform.AdvancedLight* a0) { return default; }
    public static void ipw (global::Bentley.DgnPlatform.AdvancedLight* a0, double a1) { }
    public static int ipx (global::Bentley.DgnPlatform.AdvancedLight* a0) { return default; }
    public static void ipy (global::Bentley.DgnPlatform.AdvancedLight* a0, double a1) { }
    public static int ipz (global::Bentley.DgnPlatform.AdvancedLight* a0) { return default; }
    public static void iqa (global::Bentley.DgnPlatform.AdvancedLight* a0, double a1) { }
    public static int iqb (global::Bentley.DgnPlatform.AdvancedLight* a0) { return default; }
    public static void iqc (global::Bentley.DgnPlatform.AdvancedLight* a0, double a1) { }
    public static int iqd (global::Bentley.DgnPlatform.AdvancedLight* a0) { return default; }
    public static void iqe (global::Bentley.DgnPlatform.AdvancedLight* a0, double a1) { }
    public static int iqf (global::Bentley.DgnPlatform.AdvancedLight* a0) { return default; }
    public static void iqg (global::Bentley.DgnPlatform.AdvancedLight* a0, double a1) { }
    public static int iqh (global::Bentley.DgnPlatform.AdvancedLight* a0) { return default; }
    public static void iqi (global::Bentley.DgnPlatform.AdvancedLight* a0, double a1) { }
    public static int iqj (global::Bentley.DgnPlatform.AdvancedLight* a0) { return default; }
    public static void iqk (global::Bentley.DgnPlatform.AdvancedLight* a0, double a1) { }
    public static int iql (global::Bentley.DgnPlatform.AdvancedLight* a0) { return default; }
    public static void iqm (global::Bentley.DgnPlatform.AdvancedLight* a0, double a1) { }
    public static int iqn (global::Bentley.DgnPlatform.AdvancedLight* a0) { return default; }
    public static void iqo (global::Bentley.DgnPlatform.AdvancedLight* a0, uint a1) { }
    public static uint iqp (global::Bentley.DgnPlatform.AdvancedLight* a0) { return default; }
    public static int iqt (global::Bentley.DgnPlatform.LightMapCollection* a0) { return default; }
    public static void iqu (global::Bentley.DgnPlatform.LightMapCollection* a0, global::Bentley.DgnPlatform.LightMapCollection* a1) { }
    public static bool iqv (global::Bentley.DgnPlatform.LightMapCollection* a0, global::Bentley.DgnPlatform.LightMapCollection* a1) { return default; }
    public static void iqw (global::Bentley.DgnPlatform.LightMapCollection* a0) { }
    public static void iqz (global::Bentley.DgnPlatform.LightMap* a0) { }
    public static int ira (global::Bentley.DgnPlatform.LightMap* a0, global::Bentley.DgnPlatform.LxoProcedure.ProcedureType a1) { return default; }
    public static int irb (global::Bentley.DgnPlatform.LightMap* a0) { return default; }
    public static global::Bentley.DPoint3d* ird (global::Bentley.DgnPlatform.LightMap* a0) { return default; }
    public static global::Bentley.DPoint3d* irf (global::Bentley.DgnPlatform.LightMap* a0) { return default; }
    public static void irg (global::Bentley.DgnPlatform.LightMap* a0, global::Bentley.DgnPlatform.LightMap* a1) { }
    public static bool irh (global::Bentley.DgnPlatform.LightMap* a0, global::Bentley.DgnPlatform.LightMap* a1) { return default; }
    public static void iri (global::Bentley.DgnPlatform.LightMap* a0) { }
    public static char* irk (global::Bentley.DgnPlatform.LightMap* a0) { return default; }
    public static void irl (global::Bentley.DgnPlatform.LightMap* a0, double a1) { }
    public static double irm (global::Bentley.DgnPlatform.LightMap* a0) { return default; }
    public static int iro (global::Bentley.DgnPlatform.LightMap* a0) { return default; }
    public static int irq (global::Bentley.DgnPlatform.LightMap* a0) { return default; }
    public static int irs (global::Bentley.DgnPlatform.LightMap* a0) { return default; }
    public static int iru (global::Bentley.DgnPlatform.LightMap* a0) { return default; }
    public static int irw (global::Bentley.DgnPlatform.LightMap* a0) { return default; }
    public static void irx (global::Bentley.DgnPlatform.LightMap* a0, bool a1) { }
    public static bool iry (global::Bentley.DgnPlatform.LightMap* a0) { return default; }
    public static int irz (global::Bentley.DgnPlatform.LightMap* a0) { return default; }
    public static bool Is3d (global::Bentley.DgnPlatform.LsCacheSymbolComponent* a0) { return default; }
    public static global::Bentley.DPoint3d* isb (global::Bentley.DgnPlatform.ModelDistantLight* a0) { return default; }
    public static void isc (global::Bentley.DgnPlatform.SkyDomeLight* a0, bool a1) { }
    public static void isd (global::Bentley.DgnPlatform.SkyDomeLight* a0, bool a1) { }
    public static bool IsDash (global::Bentley.DgnPlatform.LsCacheStroke* a0) { return default; }
    public static bool ise (global::Bentley.DgnPlatform.SkyDomeLight* a0) { return default; }
    public static int isf (uint a0) { return default; }
    public static bool IsHardwareStyle (global::Bentley.DgnPlatform.LsCacheInternalComponent* a0) { return default; }
    public static int isi (global::Bentley.DgnPlatform.Light* a0) { return default; }
    public static bool isj (global::Bentley.DgnPlatform.Light* a0) { return default; }
    public static global::Bentley.RgbFactor isl (global::Bentley.DgnPlatform.Light* a0) { return default; }
    public static void ism (global::Bentley.DgnPlatform.Light* a0, global::Bentley.DgnPlatform.Light* a1) { }
    public static bool isn (global::Bentley.DgnPlatform.Light* a0, global::Bentley.DgnPlatform.Light* a1, bool a2) { return default; }
    public static void iso (global::Bentley.DgnPlatform.Light* a0) { }
    public static void isp (global::Bentley.DgnPlatform.Light* a0, uint a1) { }
    public static uint isq (global::Bentley.DgnPlatform.Light* a0) { return default; }
    public static void isr (global::Bentley.DgnPlatform.Light* a0, uint a1) { }
    public static bool IsRigid (global::Bentley.DgnPlatform.LsCacheStroke* a0) { return default; }
    public static uint iss (global::Bentley.DgnPlatform.Light* a0) { return default; }
    public static bool IsSingleSegment (global::Bentley.DgnPlatform.LsCacheStrokePatternComponent* a0) { return default; }
    public static bool IsStretchable (global::Bentley.DgnPlatform.LsCacheStroke* a0) { return default; }
    public static void ist (global::Bentley.DgnPlatform.Light* a0, double a1) { }
    public static double isu (global::Bentley.DgnPlatform.Light* a0) { return default; }
    public static void isv (global::Bentley.DgnPlatform.Light* a0, bool a1) { }
    public static bool IsV7 (global::Bentley.DgnPlatform.LsCacheSymbolComponent* a0) { return default; }
    public static bool isw (global::Bentley.DgnPlatform.Light* a0) { return default; }
    public static void isx (global::Bentley.DgnPlatform.Light* a0, double a1) { }
    public static double isy (global::Bentley.DgnPlatform.Light* a0) { return default; }
    public static int isz (global::Bentley.DgnPlatform.Light* a0) { return default; }
    public static global::Bentley.RgbFactor ivh (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor> (a0, "ivh"); }
    public static global::Bentley.RgbFactor ivj (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor> (a0, "ivj"); }
    public static void ivk (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0, bool a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ivl", a1); }
    public static bool ivl (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<bool> (a0, "ivl"); }
    public static void ivm (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0, uint a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ivn", a1); }
    public static uint ivn (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<uint> (a0, "ivn"); }
    public static int ivp (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "ivp"); }
    public static void ivq (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ivr", a1); }
    public static double ivr (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "ivr"); }
    public static void ivs (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ivt", a1); }
    public static double ivt (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "ivt"); }
    public static void ivu (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ivv", a1); }
    public static double ivv (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "ivv"); }
    public static void ivw (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ivx", a1); }
    public static double ivx (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "ivx"); }
    public static void ivy (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ivz", a1); }
    public static double ivz (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "ivz"); }
    public static void iwa (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iwb", a1); }
    public static double iwb (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "iwb"); }
    public static void iwc (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iwd", a1); }
    public static double iwd (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "iwd"); }
    public static void iwe (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iwf", a1); }
    public static double iwf (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "iwf"); }
    public static void iwg (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iwh", a1); }
    public static double iwh (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "iwh"); }
    public static void iwi (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iwj", a1); }
    public static double iwj (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "iwj"); }
    public static global::Bentley.RgbFactor iwl (global::Bentley.DgnPlatform.LxoAdvancedWoodProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor> (a0, "iwl"); }
    public static global::Bentley.RgbFactor iwn (global::Bentley.DgnPlatform.LxoAdvancedWoodProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor> (a0, "iwn"); }
    public static global::Bentley.RgbFactor iwp (global::Bentley.DgnPlatform.LxoWavesProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor> (a0, "iwp"); }
    public static global::Bentley.RgbFactor iwr (global::Bentley.DgnPlatform.LxoWavesProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor> (a0, "iwr"); }
    public static global::Bentley.RgbFactor iwt (global::Bentley.DgnPlatform.LxoWaterProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor> (a0, "iwt"); }
    public static void iwu (global::Bentley.DgnPlatform.LxoWaterProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iwv", a1); }
    public static double iwv (global::Bentley.DgnPlatform.LxoWaterProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "iwv"); }
    public static void iww (global::Bentley.DgnPlatform.LxoWaterProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iwx", a1); }
    public static double iwx (global::Bentley.DgnPlatform.LxoWaterProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "iwx"); }
    public static void iwy (global::Bentley.DgnPlatform.LxoWaterProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iwz", a1); }
    public static double iwz (global::Bentley.DgnPlatform.LxoWaterProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "iwz"); }
    public static void ixa (global::Bentley.DgnPlatform.LxoWaterProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ixb", a1); }
    public static double ixb (global::Bentley.DgnPlatform.LxoWaterProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "ixb"); }
    public static void ixc (global::Bentley.DgnPlatform.LxoWaterProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ixd", a1); }
    public static double ixd (global::Bentley.DgnPlatform.LxoWaterProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "ixd"); }
    public static void ixe (global::Bentley.DgnPlatform.LxoWaterProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ixf", a1); }
    public static double ixf (global::Bentley.DgnPlatform.LxoWaterProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "ixf"); }
    public static void ixg (global::Bentley.DgnPlatform.LxoWaterProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ixh", a1); }
    public static double ixh (global::Bentley.DgnPlatform.LxoWaterProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "ixh"); }
    public static global::Bentley.RgbFactor ixj (global::Bentley.DgnPlatform.LxoTurfProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor> (a0, "ixj"); }
    public static global::Bentley.RgbFactor ixl (global::Bentley.DgnPlatform.LxoTurfProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor> (a0, "ixl"); }
    public static void ixm (global::Bentley.DgnPlatform.LxoTurbulenceProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ixn", a1); }
    public static double ixn (global::Bentley.DgnPlatform.LxoTurbulenceProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "ixn"); }
    public static global::Bentley.RgbFactor ixp (global::Bentley.DgnPlatform.LxoStoneProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor> (a0, "ixp"); }
    public static global::Bentley.RgbFactor ixr (global::Bentley.DgnPlatform.LxoStoneProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor> (a0, "ixr"); }
    public static void ixs (global::Bentley.DgnPlatform.LxoStoneProcedure* a0, int a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ixt", a1); }
    public static int ixt (global::Bentley.DgnPlatform.LxoStoneProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "ixt"); }
    public static void ixu (global::Bentley.DgnPlatform.LxoStoneProcedure* a0, int a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ixv", a1); }
    public static int ixv (global::Bentley.DgnPlatform.LxoStoneProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "ixv"); }
    public static void ixw (global::Bentley.DgnPlatform.LxoStoneProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ixx", a1); }
    public static double ixx (global::Bentley.DgnPlatform.LxoStoneProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "ixx"); }
    public static void ixy (global::Bentley.DgnPlatform.LxoStoneProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ixz", a1); }
    public static double ixz (global::Bentley.DgnPlatform.LxoStoneProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "ixz"); }
    public static global::Bentley.RgbFactor iyb (global::Bentley.DgnPlatform.LxoSandProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor> (a0, "iyb"); }
    public static global::Bentley.RgbFactor iyd (global::Bentley.DgnPlatform.LxoSandProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor> (a0, "iyd"); }
    public static void iye (global::Bentley.DgnPlatform.LxoSandProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iyf", a1); }
    public static double iyf (global::Bentley.DgnPlatform.LxoSandProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "iyf"); }
    public static global::Bentley.RgbFactor iyh (global::Bentley.DgnPlatform.LxoMarbleProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor> (a0, "iyh"); }
    public static global::Bentley.RgbFactor iyj (global::Bentley.DgnPlatform.LxoMarbleProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<global::Bentley.RgbFactor> (a0, "iyj"); }
    public static void iyk (global::Bentley.DgnPlatform.LxoMarbleProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iyl", a1); }
    public static double iyl (global::Bentley.DgnPlatform.LxoMarbleProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "iyl"); }
    public static void iym (global::Bentley.DgnPlatform.LxoMarbleProcedure* a0, double a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "iyn", a1); }
    public static double iyn (global::Bentley.DgnPlatform.LxoMarbleProcedure* a0) { return global::Bentley.DgnPlatform.Store.NativeBag.Get<double> (a0, "iyn"); }
    public static void iyo (global::Bentley.DgnPlatform.LxoFogProcedure* a0, double a1, double a2, double a3) { }
    public static global::Bentley.RgbFactor iyp (global::Bentley.DgnPlatform.LxoFogProcedure* a0) { return default; }
    public static void iyq (global::Bentley.DgnPlatform.LxoFogProcedure* a0, double a1) { }
    public static double iyr (global::Bentley.DgnPlatform.LxoFogProcedure* a0) { return default; }
    public static void iys (global::Bentley.DgnPlatform.LxoFogProcedure* a0, double a1) { }
    public static double iyt (global::Bentley.DgnPlatform.LxoFogProcedure* a0) { return default; }
    public static void iyu (global::Bentley.DgnPlatform.LxoFogProcedure* a0, double a1) { }
    public static double iyv (global::Bentley.DgnPlatform.LxoFogProcedure* a0) { return default; }
    public static void iyw (global::Bentley.DgnPlatform.LxoFogProcedure* a0, double a1) { }
    public static double iyx (global::Bentley.DgnPlatform.LxoFogProcedure* a0) { return default; }
    public static void iyy (global::Bentley.DgnPlatform.LxoFogProcedure* a0, double a1) { }
    public static double iyz (global::Bentley.DgnPlatform.LxoFogProcedure* a0) { return default; }
    public static void iza (global::Bentley.DgnPlatform.LxoFogProcedure* a0, double a1) { }
    public static double izb (global::Bentley.DgnPlatform.LxoFogProcedure* a0) { return default; }
    public static void izc (global::Bentley.DgnPlatform.LxoFogProcedure* a0, double a1) { }
    public static double izd (global::Bentley.DgnPlatform.LxoFogProcedure* a0) { return default; }
    public static void ize (global::Bentley.DgnPlatform.LxoFlameProcedure* a0, double a1, double a2, double a3) { }
    public static global::Bentley.RgbFactor izf (global::Bentley.DgnPlatform.LxoFlameProcedure* a0) { return default; }
    public static void izg (global::Bentley.DgnPlatform.LxoFlameProcedure* a0, double a1) { }
    public static double izh (global::Bentley.DgnPlatform.LxoFlameProcedure* a0) { return default; }
    public static void izi (global::Bentley.DgnPlatform.LxoFlameProcedure* a0, double a1) { }
    public static double izj (global::Bentley.DgnPlatform.LxoFlameProcedure* a0) { return default; }
    public static void izk (global::Bentley.DgnPlatform.LxoFlameProcedure* a0, double a1) { }
    public static double izl (global::Bentley.DgnPlatform.LxoFlameProcedure* a0) { return default; }
    public static void izm (global::Bentley.DgnPlatform.LxoFlameProcedure* a0, double a1) { }
    public static double izn (global::Bentley.DgnPlatform.LxoFlameProcedure* a0) { return default; }
    public static void izo (global::Bentley.DgnPlatform.LxoFlameProcedure* a0, double a1) { }
    public static double izp (global::Bentley.DgnPlatform.LxoFlameProcedure* a0) { return default; }
    public static void izq (global::Bentley.DgnPlatform.LxoCloudsProcedure* a0, double a1, double a2, double a3) { }
    public static global::Bentley.RgbFactor izr (global::Bentley.DgnPlatform.LxoCloudsProcedure* a0) { return default; }
    public static void izs (global::Bentley.DgnPlatform.LxoCloudsProcedure* a0, double a1, double a2, double a3) { }
    public static global::Bentley.RgbFactor izt (global::Bentley.DgnPlatform.LxoCloudsProcedure* a0) { return default; }
    public static void izu (global::Bentley.DgnPlatform.LxoCloudsProcedure* a0, bool a1) { }
    public static bool izv (global::Bentley.DgnPlatform.LxoCloudsProcedure* a0) { return default; }
    public static void izw (global::Bentley.DgnPlatform.LxoCloudsProcedure* a0, double a1) { }
    public static double izx (global::Bentley.DgnPlatform.LxoCloudsProcedure* a0) { return default; }
    public static void izy (global::Bentley.DgnPlatform.LxoCloudsProcedure* a0, double a1) { }
    public static double izz (global::Bentley.DgnPlatform.LxoCloudsProcedure* a0) { return default; }
    public static void jaa (global::Bentley.DgnPlatform.LxoCloudsProcedure* a0, double a1) { }
    public static double jab (global::Bentley.DgnPlatform.LxoCloudsProcedure* a0) { return default; }
    public static void jac (global::Bentley.DgnPlatform.LxoChecker3dProcedure* a0, double a1, double a2, double a3) { }
    public static global::Bentley.RgbFactor jad (global::Bentley.DgnPlatform.LxoChecker3dProcedure* a0) { return default; }
    public static void jae (global::Bentley.DgnPlatform.LxoChecker3dProcedure* a0, double a1, double a2, double a3) { }
    public static global::Bentley.RgbFactor jaf (global::Bentley.DgnPlatform.LxoChecker3dProcedure* a0) { return default; }
    public static void jag (global::Bentley.DgnPlatform.LxoChecker3dProcedure* a0, double a1) { }
    public static double jah (global::Bentley.DgnPlatform.LxoChecker3dProcedure* a0) { return default; }
    public static void jai (global::Bentley.DgnPlatform.LxoBrickProcedure* a0, double a1, double a2, double a3) { }
    public static global::Bentley.RgbFactor jaj (global::Bentley.DgnPlatform.LxoBrickProcedure* a0) { return default; }
    public static void jak (global::Bentley.DgnPlatform.LxoBrickProcedure* a0, double a1, double a2, double a3) { }
    public static global::Bentley.RgbFactor jal (global::Bentley.DgnPlatform.LxoBrickProcedure* a0) { return default; }
    public static void jam (global::Bentley.DgnPlatform.LxoBrickProcedure* a0, bool a1) { }
    public static bool jan (global::Bentley.DgnPlatform.LxoBrickProcedure* a0) { return default; }
    public static void jao (global::Bentley.DgnPlatform.LxoBrickProcedure* a0, int a1) { }
    public static int jap (global::Bentley.DgnPlatform.LxoBrickProcedure* a0) { return default; }
    public static void jaq (global::Bentley.DgnPlatform.LxoBrickProcedure* a0, int a1) { }
    public static int jar (global::Bentley.DgnPlatform.LxoBrickProcedure* a0) { return default; }
    public static void jas (global::Bentley.DgnPlatform.LxoBrickProcedure* a0, global::Bentley.DgnPlatform.LxoBrickProcedure.BrickBondType a1) { }
    public static int jat (global::Bentley.DgnPlatform.LxoBrickProcedure* a0) { return default; }
    public static void jau (global::Bentley.DgnPlatform.LxoBrickProcedure* a0, double a1) { }
    public static double jav (global::Bentley.DgnPlatform.LxoBrickProcedure* a0) { return default; }
    public static void jaw (global::Bentley.DgnPlatform.LxoBrickProcedure* a0, double a1) { }
    public static double jax (global::Bentley.DgnPlatform.LxoBrickProcedure* a0) { return default; }
    public static void jay (global::Bentley.DgnPlatform.LxoBrickProcedure* a0, double a1) { }
    public static double jaz (global::Bentley.DgnPlatform.LxoBrickProcedure* a0) { return default; }
    public static void jba (global::Bentley.DgnPlatform.LxoBrickProcedure* a0, double a1) { }
    public static double jbb (global::Bentley.DgnPlatform.LxoBrickProcedure* a0) { return default; }
    public static void jbc (global::Bentley.DgnPlatform.LxoBrickProcedure* a0, double a1) { }
    public static double jbd (global::Bentley.DgnPlatform.LxoBrickProcedure* a0) { return default; }
    public static void jbe (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0, double a1, double a2, double a3) { }
    public static global::Bentley.RgbFactor jbf (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0) { return default; }
    public static void jbg (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0, double a1, double a2, double a3) { }
    public static global::Bentley.RgbFactor jbh (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0) { return default; }
    public static void jbi (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0, int a1) { }
    public static int jbj (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0) { return default; }
    public static void jbk (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0, int a1) { }
    public static int jbl (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0) { return default; }
    public static void jbm (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0, int a1) { }
    public static int jbn (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0) { return default; }
    public static void jbo (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0, double a1) { }
    public static double jbp (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0) { return default; }
    public static void jbq (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0, double a1) { }
    public static double jbr (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0) { return default; }
    public static void jbs (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0, double a1) { }
    public static double jbt (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0) { return default; }
    public static void jbu (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0, double a1) { }
    public static double jbv (global::Bentley.DgnPlatform.LxoBoardsProcedure* a0) { return default; }
    public static global::Bentley.DgnPlatform.LxoFloatEnvelope* jbw (global::Bentley.DgnPlatform.LxoGradientProcedure* a0) { return default; }
    public static global::Bentley.DgnPlatform.LxoFloatEnvelope* jbx (global::Bentley.DgnPlatform.LxoGradientProcedure* a0) { return default; }
    public static global::Bentley.DgnPlatform.LxoFloatEnvelope* jby (global::Bentley.DgnPlatform.LxoGradientProcedure* a0) { return default; }
    public static global::Bentley.DgnPlatform.LxoFloatEnvelope* jbz (global::Bentley.DgnPlatform.LxoGradientProcedure* a0) { return default; }
    public static global::Bentley.DgnPlatform.LxoFloatEnvelope* jca (global::Bentley.DgnPlatform.LxoGradientProcedure* a0) { return default; }
    public static void jcb (global::Bentley.DgnPlatform.LxoGradientProcedure* a0, global::Bentley.DgnPlatform.LxoGradientProcedure.GradientInput a1) { }
    public static int jcc (global::Bentley.DgnPlatform.LxoGradientProcedure* a0) { return default; }
    public static global::Bentley.DgnPlatform.LxoFloatEnvelopeComponentCollection* jcd (global::Bentley.DgnPlatform.LxoFloatEnvelope* a0) { return default; }
    public static bool jce (global::Bentley.DgnPlatform.LxoFloatEnvelope* a0, global::Bentley.DgnPlatform.LxoFloatEnvelope* a1) { return default; }
    public static void jcf (global::Bentley.DgnPlatform.LxoFloatEnvelope* a0, global::Bentley.DgnPlatform.LxoFloatEnvelope* a1) { }
    public static void jcg (global::Bentley.DgnPlatform.LxoFloatEnvelope* a0) { }
    public static void jch (global::Bentley.DgnPlatform.LxoFloatEnvelope* a0, global::Bentley.DgnPlatform.LxoFloatEnvelope.EndBehavior a1) { }
    public static int jci (global::Bentley.DgnPlatform.LxoFloatEnvelope* a0) { return default; }
    public static void jcj (global::Bentley.DgnPlatform.LxoFloatEnvelope* a0, global::Bentley.DgnPlatform.LxoFloatEnvelope.EndBehavior a1) { }
    public static int jck (global::Bentley.DgnPlatform.LxoFloatEnvelope* a0) { return default; }
    public static int jcl (global::Bentley.DgnPlatform.LxoFloatEnvelopeComponentCollection* a0) { return default; }
    public static global::Bentley.DgnPlatform.LxoFloatEnvelopeComponent* jcn (global::Bentley.DgnPlatform.LxoFloatEnvelopeComponentCollection* a0) { return default; }
    public static bool jco (global::Bentley.DgnPlatform.LxoFloatEnvelopeComponentCollection* a0, global::Bentley.DgnPlatform.LxoFloatEnvelopeComponentCollection* a1) { return default; }
    public static void jcp (global::Bentley.DgnPlatform.LxoFloatEnvelopeComponentCollection* a0, global::Bentley.DgnPlatform.LxoFloatEnvelopeComponentCollection* a1) { }
    public static void jcq (global::Bentley.DgnPlatform.LxoFloatEnvelopeComponentCollection* a0) { }
    public static bool jct (global::Bentley.DgnPlatform.LxoFloatEnvelopeComponent* a0, global::Bentley.DgnPlatform.LxoFloatEnvelopeComponent* a1) { return default; }
    public static void jcu (global::Bentley.DgnPlatform.LxoFloatEnvelopeComponent* a0, global::Bentley.DgnPlatform.LxoFloatEnvelopeComponent* a1) { }
    public static global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* jcv (global::Bentley.DgnPlatform.LxoFloatEnvelopeComponent* a0) { return default; }
    public static global::Bentley.DgnPlatform.LxoEnvelopeTangentIn* jcw (global::Bentley.DgnPlatform.LxoFloatEnvelopeComponent* a0) { return default; }
    public static global::Bentley.DgnPlatform.LxoFloatEnvelopeKey* jcx (global::Bentley.DgnPlatform.LxoFloatEnvelopeComponent* a0) { return default; }
    public static void jcy (global::Bentley.DgnPlatform.LxoFloatEnvelopeComponent* a0) { }
    public static void jcz (global::Bentley.DgnPlatform.LxoFloatEnvelopeComponent* a0, uint a1) { }
    public static uint jda (global::Bentley.DgnPlatform.LxoFloatEnvelopeComponent* a0) { return default; }
    public static bool jdb (global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* a0, global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* a1) { return default; }
    public static void jdc (global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* a0, global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* a1) { }
    public static void jdd (global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* a0) { }
    public static void jde (global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* a0, double a1) { }
    public static double jdf (global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* a0) { return default; }
    public static void jdg (global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* a0, double a1) { }
    public static double jdh (global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* a0) { return default; }
    public static void jdi (global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* a0, double a1) { }
    public static double jdj (global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* a0) { return default; }
    public static int jdl (global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* a0) { return default; }
    public static int jdn (global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* a0) { return default; }
    public static int jdp (global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* a0) { return default; }
    public static bool jdq (global::Bentley.DgnPlatform.LxoEnvelopeTangentIn* a0, global::Bentley.DgnPlatform.LxoEnvelopeTangentIn* a1) { return default; }
    public static void jdr (global::Bentley.DgnPlatform.LxoEnvelopeTangentIn* a0, global::Bentley.DgnPlatform.LxoEnvelopeTangentIn* a1) { }
    public static void jds (global::Bentley.DgnPlatform.LxoEnvelopeTangentIn* a0) { }
    public static void jdt (global::Bentley.DgnPlatform.LxoEnvelopeTangentIn* a0, double a1) { }
    public static double jdu (global::Bentley.DgnPlatform.LxoEnvelopeTangentIn* a0) { return default; }
    public static void jdv (global::Bentley.DgnPlatform.LxoEnvelopeTangentIn* a0, double a1) { }
    public static double jdw (global::Bentley.DgnPlatform.LxoEnvelopeTangentIn* a0) { return default; }
    public static void jdx (global::Bentley.DgnPlatform.LxoEnvelopeTangentIn* a0, double a1) { }
    public static double jdy (global::Bentley.DgnPlatform.LxoEnvelopeTangentIn* a0) { return default; }
    public static int jea (global::Bentley.DgnPlatform.LxoEnvelopeTangentIn* a0) { return default; }
    public static int jec (global::Bentley.DgnPlatform.LxoEnvelopeTangentIn* a0) { return default; }
    public static void jed (global::Bentley.DgnPlatform.LxoFloatEnvelopeKey* a0, double a1, double a2) { }
    public static global::Bentley.DPoint2d* jee (global::Bentley.DgnPlatform.LxoFloatEnvelopeKey* a0) { return default; }
    public static bool jef (global::Bentley.DgnPlatform.LxoFloatEnvelopeKey* a0, global::Bentley.DgnPlatform.LxoFloatEnvelopeKey* a1) { return default; }
    public static void jeg (global::Bentley.DgnPlatform.LxoFloatEnvelopeKey* a0, global::Bentley.DgnPlatform.LxoFloatEnvelopeKey* a1) { }
    public static void jeh (global::Bentley.DgnPlatform.LxoFloatEnvelopeKey* a0) { }
    public static void job (global::Bentley.NativeBlock074* a0) { }
    public static bool kkf (global::Bentley.DgnPlatform.IDgnProjectInfo* a0, global::Bentley.DgnPlatform.IDgnProjectInfo* a1, bool a2) { return default; }
    public static int ksl (global::Bentley.DgnPlatform.NamedBoundaryGroup* a0) { return default; }
    public static int ksm (global::Bentley.DgnPlatform.NamedBoundaryGroup* a0, bool a1) { return default; }
    public static uint ksn (global::Bentley.DgnPlatform.NamedBoundaryGroup* a0) { return default; }
    public static int ksp (global::Bentley.DgnPlatform.NamedBoundaryGroup* a0, bool a1) { return default; }
    public static global::Bentley.DgnPlatform.DgnModelRef* kss (global::Bentley.DgnPlatform.NamedBoundaryGroup* a0) { return default; }
    public static global::Bentley.DgnPlatform.ElementRefBase* kst (global::Bentley.DgnPlatform.NamedBoundaryGroup* a0) { return default; }
    public static int kth (global::Bentley.DgnPlatform.NamedBoundary* a0) { return default; }
    public static int kti (global::Bentley.DgnPlatform.NamedBoundary* a0) { return default; }
    public static void ktm (global::Bentley.DgnPlatform.NamedBoundary* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { }
    public static global::Bentley.DgnPlatform.DgnModelRef* ktn (global::Bentley.DgnPlatform.NamedBoundary* a0) { return default; }
    public static global::Bentley.DgnPlatform.ElementRefBase* kto (global::Bentley.DgnPlatform.NamedBoundary* a0) { return default; }
    public static void ktp (global::Bentley.DgnPlatform.NamedBoundary* a0, double a1) { }
    public static void LevelHandle_Copy (global::Bentley.DgnPlatform.LevelHandle* a0, global::Bentley.DgnPlatform.LevelHandle* a1) { }
    public static bool LevelHandle_EqualLevelData (global::Bentley.DgnPlatform.LevelHandle* a0, global::Bentley.BitMask* a1, global::Bentley.DgnPlatform.LevelHandle* a2, global::Bentley.BitMask* a3) { return default; }
    public static bool LevelHandle_EqualSameCode (global::Bentley.DgnPlatform.LevelHandle* a0, global::Bentley.DgnPlatform.LevelHandle* a1) { return default; }
    public static bool LevelHandle_GetByCell (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static uint LevelHandle_GetByLevelWeight (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static bool LevelHandle_GetCodeAutoGenerated (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static sbyte* LevelHandle_GetDescription (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static bool LevelHandle_GetDisplay (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static int LevelHandle_GetDisplayPriority (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static int LevelHandle_GetElementAccess (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static bool LevelHandle_GetFrozen (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static bool LevelHandle_GetHidden (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static global::Bentley.DgnPlatform.LevelCache* LevelHandle_GetLevelCache (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static uint LevelHandle_GetLevelCode (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static uint LevelHandle_GetLevelId (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static bool LevelHandle_GetLocate (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static sbyte* LevelHandle_GetName (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static bool LevelHandle_GetOverrideColorOn (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static bool LevelHandle_GetOverrideLineStyleOn (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static bool LevelHandle_GetOverrideMaterialOn (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static uint LevelHandle_GetOverrideWeight (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static bool LevelHandle_GetOverrideWeightOn (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static bool LevelHandle_GetPlot (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static bool LevelHandle_GetReadOnly (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static bool LevelHandle_GetSnap (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static int LevelHandle_GetStatus (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static double LevelHandle_GetTransparency (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static bool LevelHandle_IsAlias (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static bool LevelHandle_IsValid (global::Bentley.DgnPlatform.LevelHandle* a0) { return default; }
    public static global::Bentley.DgnPlatform.LevelHandle* LevelHandle_New1 (global::Bentley.DgnPlatform.LevelHandle* a0, global::Bentley.DgnPlatform.LevelHandle* a1) { return default; }
    public static double LineStyleSymb_GetAutoPhase (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static double LineStyleSymb_GetDashScale (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static global::Bentley.DPoint3d* LineStyleSymb_GetEndTangent (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static double LineStyleSymb_GetEndWidth (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static double LineStyleSymb_GetGapScale (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static double LineStyleSymb_GetMaxCompressGlobal (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static double LineStyleSymb_GetMaxWidth (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static int LineStyleSymb_GetNIterations (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static double LineStyleSymb_GetOrgWidth (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static double LineStyleSymb_GetPhaseShift (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static double LineStyleSymb_GetScale (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static global::Bentley.DPoint3d* LineStyleSymb_GetStartTangent (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnModelRef* LineStyleSymb_GetStyleModelRef (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static double LineStyleSymb_GetTotalLength (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static bool LineStyleSymb_HasDashScale (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static bool LineStyleSymb_HasEndTangent (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static bool LineStyleSymb_HasEndWidth (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static bool LineStyleSymb_HasGapScale (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static bool LineStyleSymb_HasIterationLimit (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static bool LineStyleSymb_HasOrgWidth (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static bool LineStyleSymb_HasPhaseShift (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static bool LineStyleSymb_HasPlane (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static bool LineStyleSymb_HasStartTangent (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static bool LineStyleSymb_HasTrueWidth (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static bool LineStyleSymb_IsAutoPhase (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static bool LineStyleSymb_IsCenterPhase (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static bool LineStyleSymb_IsCosmetic (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static bool LineStyleSymb_IsCurve (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static bool LineStyleSymb_IsElementClosed (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static bool LineStyleSymb_IsScaled (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static bool LineStyleSymb_IsTreatAsSingleSegment (global::Bentley.DgnPlatform.LineStyleSymb* a0) { return default; }
    public static void LineStyleSymb_SetAutoPhase (global::Bentley.DgnPlatform.LineStyleSymb* a0, bool a1, double a2) { }
    public static void LineStyleSymb_SetCenterPhase (global::Bentley.DgnPlatform.LineStyleSymb* a0, bool a1) { }
    public static void LineStyleSymb_SetEndWidth (global::Bentley.DgnPlatform.LineStyleSymb* a0, double a1) { }
    public static void LineStyleSymb_SetOrgWidth (global::Bentley.DgnPlatform.LineStyleSymb* a0, double a1) { }
    public static void LineStyleSymb_SetPhaseShift (global::Bentley.DgnPlatform.LineStyleSymb* a0, bool a1, double a2) { }
    public static void LineStyleSymb_SetScale (global::Bentley.DgnPlatform.LineStyleSymb* a0, double a1) { }
    public static void LineStyleSymb_SetTreatAsSingleSegment (global::Bentley.DgnPlatform.LineStyleSymb* a0, bool a1) { }
    public static void LineStyleSymb_SetWidth (global::Bentley.DgnPlatform.LineStyleSymb* a0, double a1) { }
    public static void ljx (global::Bentley.DgnPlatform.OrientedBox* a0) { }
    public static uint lpq (global::Bentley.DgnPlatform.EachColorArg* a0) { return default; }
    public static void lpr (global::Bentley.DgnPlatform.EachColorArg* a0, uint a1) { }
    public static uint lps (global::Bentley.DgnPlatform.EachLevelArg* a0) { return default; }
    public static void lpt (global::Bentley.DgnPlatform.EachLevelArg* a0, uint a1) { }
    public static uint lpu (global::Bentley.DgnPlatform.EachLevelArg* a0) { return default; }
    public static global::Bentley.DgnPlatform.CharStream* lrg (global::Bentley.DgnPlatform.Fraction* a0) { return default; }
    public static int lri (global::Bentley.DgnPlatform.Fraction* a0) { return default; }
    public static int lrj (global::Bentley.DgnPlatform.Fraction* a0) { return default; }
    public static int lrk (global::Bentley.DgnPlatform.EdfCharStream* a0) { return default; }
    public static global::Bentley.DgnPlatform.RunProperties* lrn (global::Bentley.DgnPlatform.Run* a0) { return default; }
    public static void lro (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lrp (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lrq (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lrr (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lrs (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lrt (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lru (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lrv (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lrw (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lrx (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lry (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lrz (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lsa (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lsb (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lsc (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lsd (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lse (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lsf (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lsg (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lsh (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lsi (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lsj (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lsk (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lsl (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lsm (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lsn (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lso (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lsp (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lsq (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lsr (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lss (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static void lst (global::Bentley.DgnPlatform.RunProperties* a0) { }
    public static global::Bentley.DgnPlatform.DgnModel* lsu (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static global::Bentley.DgnPlatform.IDgnTextStyleApplyable* lsx (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool lsy (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool lsz (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool lta (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltb (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltc (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltd (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool lte (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltf (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltg (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool lth (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool lti (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltj (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltk (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltl (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltm (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltn (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool lto (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltp (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltq (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltr (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool lts (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltt (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltu (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltv (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltw (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltx (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool lty (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool ltz (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool lua (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool lub (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool luc (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool lud (global::Bentley.DgnPlatform.RunProperties* a0) { return default; }
    public static bool lvq (global::Bentley.DgnPlatform.IDgnProjectInfo* a0) { return default; }
    public static bool lvr (global::Bentley.DgnPlatform.IDgnProjectInfo* a0) { return default; }
    public static void lwk (global::Bentley.DgnPlatform.UnitSystemMask* a0, byte a1) { }
    public static void LxoProcedure_Copy (global::Bentley.DgnPlatform.LxoProcedure* a0, global::Bentley.DgnPlatform.LxoProcedure* a1) { }
    public static bool LxoProcedure_Equals (global::Bentley.DgnPlatform.LxoProcedure* a0, global::Bentley.DgnPlatform.LxoProcedure* a1) { return default; }
    public static int LxoProcedure_GetType (global::Bentley.DgnPlatform.LxoProcedure* a0) { return default; }
    public static void LxoProcedure_InitDefaults (global::Bentley.DgnPlatform.LxoProcedure* a0) { }
    public static int MaterialManager_GetManager () { return default; }
    public static global::Bentley.DgnPlatform.DgnDocumentMoniker* MaterialStore_GetStoreMoniker (global::Bentley.DgnPlatform.IMaterialStore* a0) { return default; }
    public static bool MaterialStore_IsWriteable (global::Bentley.DgnPlatform.IMaterialStore* a0) { return default; }
    public static void MaterialTable_AddAssignment (global::Bentley.DgnPlatform.MaterialTable* a0, global::Bentley.DgnPlatform.MaterialAssignment* a1) { }
    public static void MaterialTable_AddPalette (global::Bentley.DgnPlatform.MaterialTable* a0, global::Bentley.DgnPlatform.PaletteInfo* a1) { }
    public static void MaterialTable_Copy (global::Bentley.DgnPlatform.MaterialTable* a0, global::Bentley.DgnPlatform.MaterialTable* a1) { }
    public static int MaterialTable_DeleteAssignment (global::Bentley.DgnPlatform.MaterialTable* a0, global::Bentley.DgnPlatform.MaterialAssignment* a1) { return default; }
    public static bool MaterialTable_Equals (global::Bentley.DgnPlatform.MaterialTable* a0, global::Bentley.DgnPlatform.MaterialTable* a1) { return default; }
    public static char* MaterialTable_GetDescription (global::Bentley.DgnPlatform.MaterialTable* a0) { return default; }
    public static char* MaterialTable_GetName (global::Bentley.DgnPlatform.MaterialTable* a0) { return default; }
    public static void* MaterialTable_GetPaletteList (global::Bentley.DgnPlatform.MaterialTable* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnFile* MaterialTable_GetRenderDgn (global::Bentley.DgnPlatform.MaterialTable* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnDocumentMoniker* MaterialTable_GetSource (global::Bentley.DgnPlatform.MaterialTable* a0) { return default; }
    public static void MaterialTable_InitDefaults (global::Bentley.DgnPlatform.MaterialTable* a0) { }
    public static void MaterialTable_SetRenderDgn (global::Bentley.DgnPlatform.MaterialTable* a0, global::Bentley.DgnPlatform.DgnFile* a1) { }
    public static void MaterialTable_SetSource (global::Bentley.DgnPlatform.MaterialTable* a0, global::Bentley.DgnPlatform.DgnDocumentMoniker* a1) { }
    public static void mfi (global::Bentley.DgnPlatform.TextModifier* a0) { }
    public static void mfj (global::Bentley.DgnPlatform.TextModifier* a0, global::Bentley.DgnPlatform.ElementAgenda* a1) { }
    public static void mfk (global::Bentley.DgnPlatform.TextModifier* a0) { }
    public static global::Bentley.DgnPlatform.TextModifier* mfl (global::Bentley.DgnPlatform.TextModifier* a0, global::Bentley.DgnPlatform.DgnModelRef* a1, global::Bentley.DgnPlatform.TextModifierOptions* a2) { return default; }
    public static global::Bentley.DgnPlatform.TextModifier* mfl (global::Bentley.DgnPlatform.TextModifier* a0, global::Bentley.DgnPlatform.ElementAgenda* a1, global::Bentley.DgnPlatform.TextModifierOptions* a2) { return default; }
    public static global::Bentley.DgnPlatform.TextModifierOptions* mfm (global::Bentley.DgnPlatform.TextModifierOptions* a0, global::Bentley.DgnPlatform.TextModifierOptions.SearchLocation a1, bool a2, global::Bentley.DgnPlatform.DgnModelSections a3) { return default; }
    public static global::Bentley.DPoint3d* mft (global::Bentley.DgnPlatform.TextString* a0) { return default; }
    public static bool mfu (global::Bentley.DgnPlatform.TextString* a0) { return default; }
    public static bool mfv (global::Bentley.DgnPlatform.TextString* a0) { return default; }
    public static bool mfw (global::Bentley.DgnPlatform.TextString* a0) { return default; }
    public static global::Bentley.DgnPlatform.TextStringProperties* mfx (global::Bentley.DgnPlatform.TextString* a0) { return default; }
    public static bool mfy (global::Bentley.DgnPlatform.TextString* a0) { return default; }
    public static double mfz (global::Bentley.DgnPlatform.TextString* a0) { return default; }
    public static double mgb (global::Bentley.DgnPlatform.TextString* a0) { return default; }
    public static int mgg (global::Bentley.DgnPlatform.TextStringProperties* a0) { return default; }
    public static int mgh (global::Bentley.DgnPlatform.TextStringProperties* a0) { return default; }
    public static bool mgi (global::Bentley.DgnPlatform.TextStringProperties* a0) { return default; }
    public static bool mgj (global::Bentley.DgnPlatform.TextStringProperties* a0) { return default; }
    public static int mgl (global::Bentley.DgnPlatform.TextStringProperties* a0) { return default; }
    public static void mgm (global::Bentley.DgnPlatform.TextStringProperties* a0, bool a1) { }
    public static bool mgn (global::Bentley.DgnPlatform.TextStringProperties* a0) { return default; }
    public static bool mgo (global::Bentley.DgnPlatform.TextStringProperties* a0) { return default; }
    public static void mgp (global::Bentley.DgnPlatform.TextStringProperties* a0, bool a1) { }
    public static bool mgq (global::Bentley.DgnPlatform.TextStringProperties* a0) { return default; }
    public static void mgr (global::Bentley.DgnPlatform.TextStringProperties* a0, bool a1) { }
    public static bool mgs (global::Bentley.DgnPlatform.TextStringProperties* a0) { return default; }
    public static void mgt (global::Bentley.DgnPlatform.TextStringProperties* a0, bool a1) { }
    public static bool mgu (global::Bentley.DgnPlatform.TextStringProperties* a0) { return default; }
    public static void mig (global::Bentley.NativeBlock104* a0) { }
    public static int ModelThumbnail_GetFormat (global::Bentley.DgnPlatform.ModelThumbnail* a0) { return default; }
    public static uint ModelThumbnail_GetHeight (global::Bentley.DgnPlatform.ModelThumbnail* a0) { return default; }
    public static uint ModelThumbnail_GetWidth (global::Bentley.DgnPlatform.ModelThumbnail* a0) { return default; }
    public static bool MultilinePoint_IsAssociative (global::Bentley.DgnPlatform.MultilinePoint* a0) { return default; }
    public static double MultilineProfile_GetDistance (global::Bentley.DgnPlatform.MultilineProfile* a0) { return default; }
    public static void MultilineProfile_ScaleDistance (global::Bentley.DgnPlatform.MultilineProfile* a0, double a1) { }
    public static void MultilineProfile_SetDistance (global::Bentley.DgnPlatform.MultilineProfile* a0, double a1) { }
    public static void MultilineStyle_ClearProfiles (global::Bentley.DgnPlatform.MultilineStyle* a0) { }
    public static void MultilineStyle_CopyValues (global::Bentley.DgnPlatform.MultilineStyle* a0, global::Bentley.DgnPlatform.MultilineStyle* a1) { Bentley.DgnPlatform.MultilineStyleNatives.CopyValues (a0, a1); }
    public static double MultilineStyle_GetEndAngle (global::Bentley.DgnPlatform.MultilineStyle* a0) { return Bentley.DgnPlatform.MultilineStyleNatives.GetDouble (a0, "EndAngle"); }
    public static global::Bentley.DgnPlatform.DgnFile* MultilineStyle_GetFile (global::Bentley.DgnPlatform.MultilineStyle* a0) { return Bentley.DgnPlatform.MultilineStyleNatives.GetFile (a0); }
    public static uint MultilineStyle_GetFillColor (global::Bentley.DgnPlatform.MultilineStyle* a0) { return Bentley.DgnPlatform.MultilineStyleNatives.GetUInt (a0, "FillColor"); }
    public static bool MultilineStyle_GetFilled (global::Bentley.DgnPlatform.MultilineStyle* a0) { return Bentley.DgnPlatform.MultilineStyleNatives.GetBool (a0, "Filled"); }
    public static ulong MultilineStyle_GetId (global::Bentley.DgnPlatform.MultilineStyle* a0) { return Bentley.DgnPlatform.MultilineStyleNatives.GetId (a0); }
    public static double MultilineStyle_GetOriginAngle (global::Bentley.DgnPlatform.MultilineStyle* a0) { return Bentley.DgnPlatform.MultilineStyleNatives.GetDouble (a0, "OriginAngle"); }
    public static uint MultilineStyle_GetProfileLineCount (global::Bentley.DgnPlatform.MultilineStyle* a0) { return default; }
    public static int MultilineStyle_RemoveProfile (global::Bentley.DgnPlatform.MultilineStyle* a0, uint a1) { return default; }
    public static void MultilineStyle_Scale (global::Bentley.DgnPlatform.MultilineStyle* a0, double a1) { }
    public static void MultilineStyle_SetEndAngle (global::Bentley.DgnPlatform.MultilineStyle* a0, double a1) { Bentley.DgnPlatform.MultilineStyleNatives.Set (a0, "EndAngle", a1); }
    public static void MultilineStyle_SetEndCap (global::Bentley.DgnPlatform.MultilineStyle* a0, global::Bentley.DgnPlatform.MultilineSymbology* a1) { }
    public static void MultilineStyle_SetFillColor (global::Bentley.DgnPlatform.MultilineStyle* a0, uint a1) { Bentley.DgnPlatform.MultilineStyleNatives.Set (a0, "FillColor", a1); }
    public static void MultilineStyle_SetFilled (global::Bentley.DgnPlatform.MultilineStyle* a0, bool a1) { Bentley.DgnPlatform.MultilineStyleNatives.Set (a0, "Filled", a1); }
    public static void MultilineStyle_SetMidCap (global::Bentley.DgnPlatform.MultilineStyle* a0, global::Bentley.DgnPlatform.MultilineSymbology* a1) { }
    public static void MultilineStyle_SetOriginAngle (global::Bentley.DgnPlatform.MultilineStyle* a0, double a1) { Bentley.DgnPlatform.MultilineStyleNatives.Set (a0, "OriginAngle", a1); }
    public static void MultilineStyle_SetOriginCap (global::Bentley.DgnPlatform.MultilineStyle* a0, global::Bentley.DgnPlatform.MultilineSymbology* a1) { }
    public static void MultilineSymbology_Copy (global::Bentley.DgnPlatform.MultilineSymbology* a0, global::Bentley.DgnPlatform.MultilineSymbology* a1) { }
    public static int MultilineSymbology_GetClass (global::Bentley.DgnPlatform.MultilineSymbology* a0) { return default; }
    public static uint MultilineSymbology_GetColor (global::Bentley.DgnPlatform.MultilineSymbology* a0) { return default; }
    public static uint MultilineSymbology_GetLevel (global::Bentley.DgnPlatform.MultilineSymbology* a0) { return default; }
    public static int MultilineSymbology_GetLinestyle (global::Bentley.DgnPlatform.MultilineSymbology* a0) { return default; }
    public static int MultilineSymbology_GetLinestyleParams (global::Bentley.DgnPlatform.MultilineSymbology* a0) { return default; }
    public static bool MultilineSymbology_GetUseCapColorFromSegment (global::Bentley.DgnPlatform.MultilineSymbology* a0) { return default; }
    public static bool MultilineSymbology_GetUseCapInnerArc (global::Bentley.DgnPlatform.MultilineSymbology* a0) { return default; }
    public static bool MultilineSymbology_GetUseCapLine (global::Bentley.DgnPlatform.MultilineSymbology* a0) { return default; }
    public static bool MultilineSymbology_GetUseCapOuterArc (global::Bentley.DgnPlatform.MultilineSymbology* a0) { return default; }
    public static bool MultilineSymbology_GetUseClass (global::Bentley.DgnPlatform.MultilineSymbology* a0) { return default; }
    public static bool MultilineSymbology_GetUseColor (global::Bentley.DgnPlatform.MultilineSymbology* a0) { return default; }
    public static bool MultilineSymbology_GetUseLinestyle (global::Bentley.DgnPlatform.MultilineSymbology* a0) { return default; }
    public static bool MultilineSymbology_GetUseWeight (global::Bentley.DgnPlatform.MultilineSymbology* a0) { return default; }
    public static uint MultilineSymbology_GetWeight (global::Bentley.DgnPlatform.MultilineSymbology* a0) { return default; }
    public static void MultilineSymbology_SetColor (global::Bentley.DgnPlatform.MultilineSymbology* a0, uint a1) { }
    public static void MultilineSymbology_SetLevel (global::Bentley.DgnPlatform.MultilineSymbology* a0, uint a1) { }
    public static void MultilineSymbology_SetLinestyle (global::Bentley.DgnPlatform.MultilineSymbology* a0, int a1) { }
    public static void MultilineSymbology_SetUseCapColorFromSegment (global::Bentley.DgnPlatform.MultilineSymbology* a0, bool a1) { }
    public static void MultilineSymbology_SetUseCapInnerArc (global::Bentley.DgnPlatform.MultilineSymbology* a0, bool a1) { }
    public static void MultilineSymbology_SetUseCapLine (global::Bentley.DgnPlatform.MultilineSymbology* a0, bool a1) { }
    public static void MultilineSymbology_SetUseCapOuterArc (global::Bentley.DgnPlatform.MultilineSymbology* a0, bool a1) { }
    public static void MultilineSymbology_SetUseClass (global::Bentley.DgnPlatform.MultilineSymbology* a0, bool a1) { }
    public static void MultilineSymbology_SetUseColor (global::Bentley.DgnPlatform.MultilineSymbology* a0, bool a1) { }
    public static void MultilineSymbology_SetUseLinestyle (global::Bentley.DgnPlatform.MultilineSymbology* a0, bool a1) { }
    public static void MultilineSymbology_SetUseWeight (global::Bentley.DgnPlatform.MultilineSymbology* a0, bool a1) { }
    public static void MultilineSymbology_SetWeight (global::Bentley.DgnPlatform.MultilineSymbology* a0, uint a1) { }
    public static bool MultilineSymbology_UsesLevel (global::Bentley.DgnPlatform.MultilineSymbology* a0) { return default; }
    public static bool mya (global::Bentley.DgnPlatform.ViewPortInfo* a0, global::Bentley.DgnPlatform.ViewPortInfo* a1) { return default; }
    public static void myb (global::Bentley.DgnPlatform.ViewPortInfo* a0) { }
    public static void myc (global::Bentley.DgnPlatform.ViewPortInfo* a0, global::Bentley.DgnPlatform.ViewPortInfo* a1) { }
    public static double myd (global::Bentley.DgnPlatform.ViewPortInfo* a0) { return default; }
    public static bool mye (global::Bentley.DgnPlatform.ViewPortInfo* a0) { return default; }
    public static uint myf (global::Bentley.DgnPlatform.ViewPortInfo* a0) { return default; }
    public static void myn (global::Bentley.DgnPlatform.ViewInfo* a0) { }
    public static int myo (global::Bentley.DgnPlatform.ViewInfo* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { return default; }
    public static int myr (global::Bentley.DgnPlatform.ViewInfo* a0, global::Bentley.DgnPlatform.DgnModel* a1) { return default; }
    public static int myr (global::Bentley.DgnPlatform.ViewInfo* a0, ulong a1, global::Bentley.DgnPlatform.DgnFile* a2) { return default; }
    public static global::Bentley.DgnPlatform.ViewDisplayOverrides* mys (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
    public static global::Bentley.DgnPlatform.DisplayStyle* myt (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
    public static void myu (global::Bentley.DgnPlatform.ViewInfo* a0, global::Bentley.DgnPlatform.ViewInfo* a1, global::Bentley.DgnPlatform.ViewInfo.LevelMaskCloneOpts a2, bool a3, bool a4) { }
    public static void myv (global::Bentley.DgnPlatform.ViewInfo* a0) { }
    public static void myw (global::Bentley.DgnPlatform.ViewInfo* a0, global::Bentley.DgnPlatform.IAuxCoordSys* a1) { }
    public static global::Bentley.DgnPlatform.IAuxCoordSys* myx (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
    public static bool myy (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
    public static void myz (global::Bentley.DgnPlatform.ViewInfo* a0, double a1, bool a2) { }
    public static void mzc (global::Bentley.DgnPlatform.ViewInfo* a0, global::Bentley.DgnPlatform.ViewGeomInfo* a1) { }
    public static global::Bentley.DgnPlatform.DgnModelRef* mzd (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnFile* mze (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnModel* mzf (global::Bentley.DgnPlatform.ViewInfo* a0, bool a1) { return default; }
    public static global::Bentley.DgnPlatform.ViewFlags* mzg (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
    public static global::Bentley.DgnPlatform.ViewGeomInfo* mzh (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
    public static global::Bentley.DgnPlatform.CameraInfo* mzi (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
    public static int mzj (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
    public static global::Bentley.DPoint3d* mzk (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
    public static global::Bentley.DPoint3d* mzl (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
    public static void mzm (global::Bentley.DgnPlatform.ViewInfo* a0) { }
    public static double mzn (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
    public static bool mzo (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
    public static ulong mzp (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
    public static double mzq (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
    public static int mzr (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
    public static void mzu (global::Bentley.DgnPlatform.ViewGeomInfo* a0, global::Bentley.DgnPlatform.ViewGeomInfo* a1) { }
    public static int mzv (global::Bentley.DgnPlatform.ViewGeomInfo* a0, double a1) { return default; }
    public static bool NamedGroup_ContainsGroups (global::Bentley.DgnPlatform.NamedGroup* a0) { return default; }
    public static int NamedGroup_DeleteFromFile (global::Bentley.DgnPlatform.NamedGroup* a0) { return default; }
    public static void NamedGroup_DoneOperation () { }
    public static uint NamedGroup_GetContainedGroupCount (global::Bentley.DgnPlatform.NamedGroup* a0) { return default; }
    public static uint NamedGroup_GetDefaultMemberFlags (global::Bentley.DgnPlatform.NamedGroup* a0) { return default; }
    public static char* NamedGroup_GetDescription (global::Bentley.DgnPlatform.NamedGroup* a0) { return default; }
    public static global::Bentley.DgnPlatform.ElementRefBase* NamedGroup_GetElement (global::Bentley.DgnPlatform.NamedGroup* a0) { return default; }
    public static uint NamedGroup_GetFlags (global::Bentley.DgnPlatform.NamedGroup* a0) { return default; }
    public static global::Bentley.DgnPlatform.NamedGroupMember* NamedGroup_GetMember (global::Bentley.DgnPlatform.NamedGroup* a0, uint a1) { return default; }
    public static char* NamedGroup_GetName (global::Bentley.DgnPlatform.NamedGroup* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnModelRef* NamedGroup_GetRootModelRef (global::Bentley.DgnPlatform.NamedGroup* a0) { return default; }
    public static char* NamedGroup_GetType (global::Bentley.DgnPlatform.NamedGroup* a0) { return default; }
    public static int NamedGroup_RemoveAllMembers (global::Bentley.DgnPlatform.NamedGroup* a0) { return default; }
    public static int NamedGroup_RemoveMember (global::Bentley.DgnPlatform.NamedGroup* a0, uint a1) { return default; }
    public static int NamedGroup_WriteToFile (global::Bentley.DgnPlatform.NamedGroup* a0, bool a1) { return default; }
    public static global::Bentley.DgnPlatform.DgnModelRef* NamedGroupCollection_GetModelRef (global::Bentley.DgnPlatform.NamedGroupCollection* a0) { return default; }
    public static global::Bentley.DgnPlatform.ElementRefBase* NamedGroupMember_GetElement (global::Bentley.DgnPlatform.NamedGroupMember* a0) { return default; }
    public static ulong NamedGroupMember_GetElementId (global::Bentley.DgnPlatform.NamedGroupMember* a0) { return default; }
    public static uint NamedGroupMember_GetFlags (global::Bentley.DgnPlatform.NamedGroupMember* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnModelRef* NamedGroupMember_GetModelRef (global::Bentley.DgnPlatform.NamedGroupMember* a0) { return default; }
    public static bool NamedGroupMember_IsDirectFarReference (global::Bentley.DgnPlatform.NamedGroupMember* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { return default; }
    public static bool NamedGroupMember_IsFarReference (global::Bentley.DgnPlatform.NamedGroupMember* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { return default; }
    public static bool nat (global::Bentley.DgnPlatform.IDgnWorkSetInfo* a0, global::Bentley.DgnPlatform.IDgnWorkSetInfo* a1) { return default; }
    public static int NativeTreeNodeHandle_Get (global::Bentley.DgnPlatform.NativeTreeNodeHandle* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnLinkTreeNode* NativeTreeNodeHandle_GetNode (global::Bentley.DgnPlatform.NativeTreeNodeHandle* a0) { return default; }
    public static int nbp (global::Bentley.DgnPlatform.DgnWorkSet* a0) { return default; }
    public static bool nbq (global::Bentley.DgnPlatform.DgnWorkSet* a0, global::Bentley.DgnPlatform.DgnWorkSet* a1) { return default; }
    public static global::Bentley.DgnPlatform.DgnWorkSpace* nbt (global::Bentley.DgnPlatform.DgnWorkSet* a0) { return default; }
    public static bool nbw (global::Bentley.DgnPlatform.DgnWorkSpace* a0, global::Bentley.DgnPlatform.DgnWorkSet* a1) { return default; }
    public static void nbz (global::Bentley.DgnPlatform.DgnWorkSet* a0, global::Bentley.DgnPlatform.IDgnWorkSetInfo* a1) { }
    public static bool ndr (global::Bentley.DgnPlatform.TextModifierOptions* a0) { return default; }
    public static bool nds (global::Bentley.DgnPlatform.TextModifierOptions* a0) { return default; }
    public static void ndt (global::Bentley.DgnPlatform.TextModifierOptions* a0, bool a1) { }
    public static int ndu (global::Bentley.DgnPlatform.TextModifierOptions* a0) { return default; }
    public static bool ndv (global::Bentley.DgnPlatform.TextModifierOptions* a0) { return default; }
    public static bool ndw (global::Bentley.DgnPlatform.TextModifier* a0) { return default; }
    public static bool ndy (global::Bentley.DgnPlatform.IDgnWorkSetInfo* a0) { return default; }
    public static bool ndz (global::Bentley.DgnPlatform.IDgnWorkSetInfo* a0) { return default; }
    public static bool ned (global::Bentley.DgnPlatform.DgnWorkSet* a0) { return default; }
    public static bool nee (global::Bentley.DgnPlatform.DgnWorkSet* a0) { return default; }
    public static int nef (global::Bentley.DgnPlatform.Caret* a0) { return default; }
    public static void neh (global::Bentley.DgnPlatform.DgnWorkSpace* a0) { }
    public static void nek (global::Bentley.DgnPlatform.TextModifierOptions* a0) { }
    public static void nen (global::Bentley.DgnPlatform.TextModifierOptions* a0) { }
    public static void OperatorDelete (void* a0, ulong a1) { }
    public static global::Bentley.DgnPlatform.LevelHandle* OperatorNew (ulong a0) { return default; }
    public static int OvrMatSymb_GetFillColorIndex (global::Bentley.DgnPlatform.OvrMatSymb* a0) { return default; }
    public static uint OvrMatSymb_GetFillColorTBGR (global::Bentley.DgnPlatform.OvrMatSymb* a0) { return default; }
    public static int OvrMatSymb_GetFlags (global::Bentley.DgnPlatform.OvrMatSymb* a0) { return default; }
    public static int OvrMatSymb_GetLineColorIndex (global::Bentley.DgnPlatform.OvrMatSymb* a0) { return default; }
    public static uint OvrMatSymb_GetLineColorTBGR (global::Bentley.DgnPlatform.OvrMatSymb* a0) { return default; }
    public static global::Bentley.DgnPlatform.Material* OvrMatSymb_GetMaterial (global::Bentley.DgnPlatform.OvrMatSymb* a0) { return default; }
    public static uint OvrMatSymb_GetRasterPattern (global::Bentley.DgnPlatform.OvrMatSymb* a0) { return default; }
    public static int OvrMatSymb_GetRasterPatternIndex (global::Bentley.DgnPlatform.OvrMatSymb* a0) { return default; }
    public static uint OvrMatSymb_GetWidth (global::Bentley.DgnPlatform.OvrMatSymb* a0) { return default; }
    public static void OvrMatSymb_SetFillColorTBGR (global::Bentley.DgnPlatform.OvrMatSymb* a0, uint a1) { }
    public static void OvrMatSymb_SetFlags (global::Bentley.DgnPlatform.OvrMatSymb* a0, uint a1) { }
    public static void OvrMatSymb_SetIndexedFillColorTBGR (global::Bentley.DgnPlatform.OvrMatSymb* a0, int a1, uint a2) { }
    public static void OvrMatSymb_SetIndexedLineColorTBGR (global::Bentley.DgnPlatform.OvrMatSymb* a0, int a1, uint a2) { }
    public static void OvrMatSymb_SetIndexedRasterPattern (global::Bentley.DgnPlatform.OvrMatSymb* a0, int a1, uint a2) { }
    public static void OvrMatSymb_SetLineColorTBGR (global::Bentley.DgnPlatform.OvrMatSymb* a0, uint a1) { }
    public static void OvrMatSymb_SetMaterial (global::Bentley.DgnPlatform.OvrMatSymb* a0, global::Bentley.DgnPlatform.Material* a1, void* a2) { }
    public static void OvrMatSymb_SetProxy (global::Bentley.DgnPlatform.OvrMatSymb* a0, bool a1, bool a2) { }
    public static void OvrMatSymb_SetRasterPattern (global::Bentley.DgnPlatform.OvrMatSymb* a0, uint a1) { }
    public static void OvrMatSymb_SetTransparentFillColor (global::Bentley.DgnPlatform.OvrMatSymb* a0, uint a1) { }
    public static void OvrMatSymb_SetTransparentLineColor (global::Bentley.DgnPlatform.OvrMatSymb* a0, uint a1) { }
    public static void OvrMatSymb_SetUnderlay (global::Bentley.DgnPlatform.OvrMatSymb* a0) { }
    public static void OvrMatSymb_SetWidth (global::Bentley.DgnPlatform.OvrMatSymb* a0, uint a1) { }
    public static global::Bentley.DgnPlatform.ParagraphRange* ParagraphRange_constructors_1 (global::Bentley.DgnPlatform.ParagraphRange* a0, global::Bentley.DgnPlatform.TextBlock* a1) { return default; }
    public static global::Bentley.DgnPlatform.ParagraphRange* ParagraphRange_constructors_2 (global::Bentley.DgnPlatform.ParagraphRange* a0, global::Bentley.DgnPlatform.Caret* a1, global::Bentley.DgnPlatform.Caret* a2) { return default; }
    public static void ParagraphRange_destroy (global::Bentley.DgnPlatform.ParagraphRange* a0, uint a1) { }
    public static global::Bentley.DgnPlatform.Caret* ParagraphRange_GetEndCaret (global::Bentley.DgnPlatform.ParagraphRange* a0) { return default; }
    public static global::Bentley.DgnPlatform.Caret* ParagraphRange_GetStartCaret (global::Bentley.DgnPlatform.ParagraphRange* a0) { return default; }
    public static global::Bentley.ReleaseMarshaller* ReleaseMarshaller_Create () { return default; }
    public static void ReleaseMarshaller_ReleasePeer (global::Bentley.ReleaseMarshaller* a0, global::Bentley.IRefCounted* a1) { }
    public static double Round (double a0, global::Bentley.Rounding.RoundingMode a1, double a2, double a3) { return default; }
    public static global::Bentley.DgnPlatform.RunRange* RunRange_constructors_1 (global::Bentley.DgnPlatform.RunRange* a0, global::Bentley.DgnPlatform.TextBlock* a1) { return default; }
    public static global::Bentley.DgnPlatform.RunRange* RunRange_constructors_2 (global::Bentley.DgnPlatform.RunRange* a0, global::Bentley.DgnPlatform.Caret* a1, global::Bentley.DgnPlatform.Caret* a2) { return default; }
    public static void RunRange_destroy (global::Bentley.DgnPlatform.RunRange* a0, uint a1) { }
    public static global::Bentley.DgnPlatform.Caret* RunRange_GetEndCaret (global::Bentley.DgnPlatform.RunRange* a0) { return default; }
    public static global::Bentley.DgnPlatform.Caret* RunRange_GetStartCaret (global::Bentley.DgnPlatform.RunRange* a0) { return default; }
    public static void SetAllowHideRepeatedValues (global::Bentley.DgnPlatform.ReportResults* a0, bool a1) { }
    public static void SetAngle (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0, double a1) { }
    public static void SetCenterPhaseMode (global::Bentley.DgnPlatform.LsCacheStrokePatternComponent* a0) { }
    public static void SetClipPartial (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0, bool a1) { }
    public static void SetDistancePhase (global::Bentley.DgnPlatform.LsCacheStrokePatternComponent* a0, double a1) { }
    public static void SetFractionPhase (global::Bentley.DgnPlatform.LsCacheStrokePatternComponent* a0, double a1) { }
    public static void SetIsDash (global::Bentley.DgnPlatform.LsCacheStroke* a0, bool a1) { }
    public static void SetIsRigid (global::Bentley.DgnPlatform.LsCacheStroke* a0, bool a1) { }
    public static void SetIsStretchable (global::Bentley.DgnPlatform.LsCacheStroke* a0, bool a1) { }
    public static void SetIterationLimit (global::Bentley.DgnPlatform.LsCacheStrokePatternComponent* a0, int a1) { }
    public static bool SetIterationMode (global::Bentley.DgnPlatform.LsCacheStrokePatternComponent* a0, bool a1) { return default; }
    public static void SetNoPartial (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0, bool a1) { }
    public static void SetNoScale (global::Bentley.DgnPlatform.LsCacheSymbolComponent* a0, bool a1) { }
    public static void SetProject (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0, bool a1) { }
    public static void SetSegmentMode (global::Bentley.DgnPlatform.LsCacheStrokePatternComponent* a0, bool a1) { }
    public static void SetStoredUnitScale (global::Bentley.DgnPlatform.LsCacheSymbolComponent* a0, double a1) { }
    public static void SetStretchable (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0, bool a1) { }
    public static void SetStrokeComponent (global::Bentley.DgnPlatform.LsCachePointComponent* a0, global::Bentley.DgnPlatform.LsCacheStrokePatternComponent* a1) { }
    public static void SetStrokeNumber (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0, int a1) { }
    public static void SetSymbolComponent (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0, global::Bentley.DgnPlatform.LsCacheSymbolComponent* a1) { }
    public static void SetUseElementColor (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0, bool a1) { }
    public static void SetUseElementWeight (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0, bool a1) { }
    public static void SetXOffset (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0, double a1) { }
    public static void SetYOffset (global::Bentley.DgnPlatform.LsCacheSymbolReference* a0, double a1) { }
    public static ulong SheetDefinition_GetBorderAttachmentId (global::Bentley.DgnPlatform.SheetDef* a0) { return default; }
    public static bool SheetDefinition_GetIsEnabled (global::Bentley.DgnPlatform.SheetDef* a0) { return default; }
    public static double SheetDefinition_GetPlotScaleFactor (global::Bentley.DgnPlatform.SheetDef* a0) { return default; }
    public static double SheetDefinition_GetRotation (global::Bentley.DgnPlatform.SheetDef* a0) { return default; }
    public static uint SheetDefinition_GetSheetNumber (global::Bentley.DgnPlatform.SheetDef* a0) { return default; }
    public static void SheetDefinition_SetBorderAttachmentId (global::Bentley.DgnPlatform.SheetDef* a0, ulong a1) { }
    public static void SheetDefinition_SetIsEnabled (global::Bentley.DgnPlatform.SheetDef* a0, bool a1) { }
    public static void SheetDefinition_SetMargins (global::Bentley.DgnPlatform.SheetDef* a0, double a1, double a2, double a3, double a4) { }
    public static void SheetDefinition_SetPlotScaleFactor (global::Bentley.DgnPlatform.SheetDef* a0, double a1) { }
    public static void SheetDefinition_SetRotation (global::Bentley.DgnPlatform.SheetDef* a0, double a1) { }
    public static void SheetDefinition_SetSheetNumber (global::Bentley.DgnPlatform.SheetDef* a0, uint a1) { }
    public static void SheetDefinition_SetSize (global::Bentley.DgnPlatform.SheetDef* a0, double a1, double a2) { }
    public static bool SupportsCreateInstanceAsElement (global::Bentley.DgnPlatform.DgnECInstanceEnabler* a0) { return default; }
    public static bool SupportsCreateInstanceOnFile (global::Bentley.DgnPlatform.DgnECInstanceEnabler* a0) { return default; }
    public static bool SupportsCreateInstanceOnModel (global::Bentley.DgnPlatform.DgnECInstanceEnabler* a0) { return default; }
    public static void ViewContext_ActivateOverrideMatSymbology (global::Bentley.DgnPlatform.ViewContext* a0) { }
    public static bool ViewContext_CheckStop (global::Bentley.DgnPlatform.ViewContext* a0) { return default; }
    public static void ViewContext_CookDisplayParameters (global::Bentley.DgnPlatform.ViewContext* a0) { }
    public static void ViewContext_CookDisplayParametersOverrides (global::Bentley.DgnPlatform.ViewContext* a0) { }
    public static void ViewContext_DrawStyledBSplineCurve2d (global::Bentley.DgnPlatform.ViewContext* a0, global::Bentley.MSBsplineCurve* a1, double a2) { }
    public static void ViewContext_DrawStyledBSplineCurve3d (global::Bentley.DgnPlatform.ViewContext* a0, global::Bentley.MSBsplineCurve* a1) { }
    public static void ViewContext_DrawStyledCurveVector2d (global::Bentley.DgnPlatform.ViewContext* a0, global::Bentley.CurveVector* a1, double a2) { }
    public static void ViewContext_DrawStyledCurveVector3d (global::Bentley.DgnPlatform.ViewContext* a0, global::Bentley.CurveVector* a1) { }
    public static global::Bentley.DgnPlatform.ElemDisplayParams* ViewContext_GetCurrentDisplayParameters (global::Bentley.DgnPlatform.ViewContext* a0) { return default; }
    public static uint ViewContext_GetCurrentFillColor (global::Bentley.DgnPlatform.ViewContext* a0) { return default; }
    public static uint ViewContext_GetCurrentLineColor (global::Bentley.DgnPlatform.ViewContext* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnModelRef* ViewContext_GetCurrentModel (global::Bentley.DgnPlatform.ViewContext* a0) { return default; }
    public static uint ViewContext_GetCurrentWidth (global::Bentley.DgnPlatform.ViewContext* a0) { return default; }
    public static double ViewContext_GetDisplayPriority (global::Bentley.DgnPlatform.ViewContext* a0) { return default; }
    public static int ViewContext_GetDrawPurpose (global::Bentley.DgnPlatform.ViewContext* a0) { return default; }
    public static global::Bentley.DgnPlatform.ElemMatSymb* ViewContext_GetElementMatSymbology (global::Bentley.DgnPlatform.ViewContext* a0) { return default; }
    public static global::Bentley.DgnPlatform.IDrawGeom* ViewContext_GetIDrawGeometry (global::Bentley.DgnPlatform.ViewContext* a0) { return default; }
    public static uint ViewContext_GetIndexedColor (global::Bentley.DgnPlatform.ViewContext* a0, int a1) { return default; }
    public static uint ViewContext_GetIndexedLinePattern (global::Bentley.DgnPlatform.ViewContext* a0, int a1) { return default; }
    public static uint ViewContext_GetIndexedLineWidth (global::Bentley.DgnPlatform.ViewContext* a0, int a1) { return default; }
    public static global::Bentley.DgnPlatform.IViewDraw* ViewContext_GetIViewDraw (global::Bentley.DgnPlatform.ViewContext* a0) { return default; }
    public static global::Bentley.DgnPlatform.OvrMatSymb* ViewContext_GetOverrideMatSymbology (global::Bentley.DgnPlatform.ViewContext* a0) { return default; }
    public static global::Bentley.DgnPlatform.ViewFlags* ViewContext_GetViewFlags (global::Bentley.DgnPlatform.ViewContext* a0) { return default; }
    public static global::Bentley.DgnPlatform.Viewport* ViewContext_GetViewport (global::Bentley.DgnPlatform.ViewContext* a0) { return default; }
    public static bool ViewContext_Is3dView (global::Bentley.DgnPlatform.ViewContext* a0) { return default; }
    public static bool ViewContext_IsCameraOn (global::Bentley.DgnPlatform.ViewContext* a0) { return default; }
    public static bool ViewContext_IsViewIndependent (global::Bentley.DgnPlatform.ViewContext* a0) { return default; }
    public static void ViewContext_PopTransformClip (global::Bentley.DgnPlatform.ViewContext* a0) { }
    public static void ViewContext_PushClipPlanes (global::Bentley.DgnPlatform.ViewContext* a0, global::Bentley.ClipPlaneSet* a1) { }
    public static void ViewContext_SetIndexedFillColor (global::Bentley.DgnPlatform.ViewContext* a0, global::Bentley.DgnPlatform.ElemMatSymb* a1, int a2) { }
    public static void ViewContext_SetIndexedFillColor (global::Bentley.DgnPlatform.ViewContext* a0, global::Bentley.DgnPlatform.OvrMatSymb* a1, int a2) { }
    public static void ViewContext_SetIndexedLineColor (global::Bentley.DgnPlatform.ViewContext* a0, global::Bentley.DgnPlatform.ElemMatSymb* a1, int a2) { }
    public static void ViewContext_SetIndexedLineColor (global::Bentley.DgnPlatform.ViewContext* a0, global::Bentley.DgnPlatform.OvrMatSymb* a1, int a2) { }
    public static void ViewContext_SetIndexedLinePattern (global::Bentley.DgnPlatform.ViewContext* a0, global::Bentley.DgnPlatform.ElemMatSymb* a1, int a2) { }
    public static void ViewContext_SetIndexedLinePattern (global::Bentley.DgnPlatform.ViewContext* a0, global::Bentley.DgnPlatform.OvrMatSymb* a1, int a2) { }
    public static void ViewContext_SetIndexedLineWidth (global::Bentley.DgnPlatform.ViewContext* a0, global::Bentley.DgnPlatform.ElemMatSymb* a1, int a2) { }
    public static void ViewContext_SetIndexedLineWidth (global::Bentley.DgnPlatform.ViewContext* a0, global::Bentley.DgnPlatform.OvrMatSymb* a1, int a2) { }
    public static void ViewGroup_EnsureLevelMaskCoverage (global::Bentley.DgnPlatform.ViewGroup* a0, global::Bentley.DgnPlatform.DgnModelRef* a1, bool a2) { }
    public static uint ViewGroup_GetActiveColor (global::Bentley.DgnPlatform.ViewGroup* a0) { return default; }
    public static uint ViewGroup_GetActiveLevel (global::Bentley.DgnPlatform.ViewGroup* a0) { return default; }
    public static int ViewGroup_GetActiveStyle (global::Bentley.DgnPlatform.ViewGroup* a0) { return default; }
    public static uint ViewGroup_GetActiveWeight (global::Bentley.DgnPlatform.ViewGroup* a0) { return default; }
    public static char* ViewGroup_GetDescription (global::Bentley.DgnPlatform.ViewGroup* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnFile* ViewGroup_GetDgnFile (global::Bentley.DgnPlatform.ViewGroup* a0) { return default; }
    public static ulong ViewGroup_GetElementId (global::Bentley.DgnPlatform.ViewGroup* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnModel* ViewGroup_GetFirstRootModel (global::Bentley.DgnPlatform.ViewGroup* a0) { return default; }
    public static char* ViewGroup_GetName (global::Bentley.DgnPlatform.ViewGroup* a0) { return default; }
    public static uint ViewGroup_GetUIDisplayOrder (global::Bentley.DgnPlatform.ViewGroup* a0) { return default; }
    public static global::Bentley.DgnPlatform.ViewInfo* ViewGroup_GetViewInformation (global::Bentley.DgnPlatform.ViewGroup* a0, uint a1) { return default; }
    public static global::Bentley.DgnPlatform.ViewPortInfo* ViewGroup_GetViewportInformation (global::Bentley.DgnPlatform.ViewGroup* a0, uint a1) { return default; }
    public static bool ViewGroup_IsTransient (global::Bentley.DgnPlatform.ViewGroup* a0) { return default; }
    public static bool ViewGroup_MatchesModel (global::Bentley.DgnPlatform.ViewGroup* a0, ulong a1, bool a2, int a3) { return default; }
    public static void ViewGroup_ResetEffectiveLevelMasks (global::Bentley.DgnPlatform.ViewGroup* a0) { }
    public static void ViewGroup_ResetEffectiveLevelMasksForChildren (global::Bentley.DgnPlatform.ViewGroup* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { }
    public static void ViewGroup_ResetEffectiveLevelMasksForModel (global::Bentley.DgnPlatform.ViewGroup* a0, global::Bentley.DgnPlatform.DgnModelRef* a1, bool a2) { }
    public static int ViewGroup_SaveChanges (global::Bentley.DgnPlatform.ViewGroup* a0) { return default; }
    public static void ViewGroup_SetActiveColor (global::Bentley.DgnPlatform.ViewGroup* a0, uint a1) { }
    public static void ViewGroup_SetActiveLevel (global::Bentley.DgnPlatform.ViewGroup* a0, uint a1) { }
    public static void ViewGroup_SetActiveStyle (global::Bentley.DgnPlatform.ViewGroup* a0, int a1) { }
    public static void ViewGroup_SetActiveWeight (global::Bentley.DgnPlatform.ViewGroup* a0, uint a1) { }
    public static void ViewGroup_SetIsTransient (global::Bentley.DgnPlatform.ViewGroup* a0, bool a1) { }
    public static void ViewGroup_SetUIDisplayOrder (global::Bentley.DgnPlatform.ViewGroup* a0, uint a1) { }
    public static void ViewGroup_SetViewInformation (global::Bentley.DgnPlatform.ViewGroup* a0, global::Bentley.DgnPlatform.ViewInfo* a1, uint a2) { }
    public static void ViewGroup_SetViewportInformation (global::Bentley.DgnPlatform.ViewGroup* a0, global::Bentley.DgnPlatform.ViewPortInfo* a1, uint a2) { }
    public static void ViewGroup_SynchViewDisplay (global::Bentley.DgnPlatform.ViewGroup* a0, uint a1, bool a2, bool a3, bool a4) { }
    public static int ViewGroup_WriteImmediatelyToFile (global::Bentley.DgnPlatform.ViewGroup* a0) { return default; }
    public static int ViewGroupCollection_Add (global::Bentley.DgnPlatform.ViewGroupCollection* a0, global::Bentley.DgnPlatform.ViewGroup* a1) { return default; }
    public static int ViewGroupCollection_Delete (global::Bentley.DgnPlatform.ViewGroupCollection* a0, global::Bentley.DgnPlatform.ViewGroup* a1) { return default; }
    public static global::Bentley.DgnPlatform.ViewGroup* ViewGroupCollection_GetActive (global::Bentley.DgnPlatform.ViewGroupCollection* a0) { return default; }
    public static global::Bentley.DgnPlatform.ViewInfo* ViewGroupCollection_GetActiveViewInformation (global::Bentley.DgnPlatform.ViewGroupCollection* a0, uint a1) { return default; }
    public static global::Bentley.DgnPlatform.ViewPortInfo* ViewGroupCollection_GetActiveViewportInformation (global::Bentley.DgnPlatform.ViewGroupCollection* a0, uint a1) { return default; }
    public static global::Bentley.DgnPlatform.DgnFile* ViewGroupCollection_GetDgnFile (global::Bentley.DgnPlatform.ViewGroupCollection* a0) { return default; }
    public static int ViewGroupCollection_MakeActive (global::Bentley.DgnPlatform.ViewGroupCollection* a0, global::Bentley.DgnPlatform.ViewGroup* a1, bool a2) { return default; }
    public static int ViewGroupCollection_SaveChanges (global::Bentley.DgnPlatform.ViewGroupCollection* a0) { return default; }
    public static int ViewGroupCollection_Size (global::Bentley.DgnPlatform.ViewGroupCollection* a0) { return default; }
    public static void VueSettings_Copy (global::Bentley.DgnPlatform.VueSettings* a0, global::Bentley.DgnPlatform.VueSettings* a1) { }
    public static bool VueSettings_Equals (global::Bentley.DgnPlatform.VueSettings* a0, global::Bentley.DgnPlatform.VueSettings* a1) { return default; }
    public static double VueSettings_GetAlbedoScale (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static double VueSettings_GetAlignmentQuality (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static double VueSettings_GetAmbientOcclusionRange (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static global::Bentley.DgnPlatform.VueSettings.AntiAliasStrategy VueSettings_GetAntiAliasStrategy (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static global::Bentley.DgnPlatform.VueSettings.BlurMethod VueSettings_GetBlurMethod (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static global::Bentley.DgnPlatform.VueSettings.CameraProjection VueSettings_GetCameraProjection (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static uint VueSettings_GetCausticPhotons (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static double VueSettings_GetContinuityQuality (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static double VueSettings_GetContrastQuality (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static double VueSettings_GetConvergenceDistance (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static global::Bentley.DgnPlatform.VueSettings.Denoiser VueSettings_GetDenoiser (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static double VueSettings_GetDepthOfFieldBlurLensToFocalLengthPercentage (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoAdaptiveSampling (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoCreateNormalAlbedoPasses (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoDepthOfField (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoGenerateAllCaustics (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoMotionBlur (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoObjectAntiAlias (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoRadiosityIndirectAtmospherics (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoRadiosityIndirectSkyLighting (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoRadiosityOptimizeForOutdoor (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoReflections (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoRegularSubPixelSampling (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoRenderClouds (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoShadows (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoShowSamples (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoStopAfterMaxSamples (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoStopAfterMaxTime (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoStopAfterMinQuality (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoTextureAntiAlias (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetDoTransparency (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static uint VueSettings_GetGatherCausticPhotons (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static double VueSettings_GetGatherCausticRadiusMeters (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static uint VueSettings_GetGatherRadiosityPhotons (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static double VueSettings_GetGatherRadiosityRadiusMeters (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static double VueSettings_GetGeometryQualityThreshold (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static global::Bentley.DgnPlatform.VueSettings.GlobalShadowQuality VueSettings_GetGlobalShadowQuality (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static double VueSettings_GetHarmonicDistanceQuality (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static uint VueSettings_GetIndirectSamples (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static double VueSettings_GetInterocularDistance (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetIsForceDoubleSided (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetIsIgnoreDefaultLighting (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetIsIgnoreLinear (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetIsRenderAll (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetIsStereo (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetIsUseFocalLengthForConvergence (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetIsUseToleranceOverride (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static global::Bentley.DgnPlatform.VueSettings.JitterBucketSize VueSettings_GetJitterBucketSize (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static global::Bentley.DgnPlatform.VueSettings.JitterMode VueSettings_GetJitterMode (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static global::Bentley.DgnPlatform.VueSettings.LightingModel VueSettings_GetLightingModel (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static uint VueSettings_GetMaxAASamples (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static uint VueSettings_GetMaxCausticTraceLevel (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static uint VueSettings_GetMaxRadiosityTraceLevel (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static uint VueSettings_GetMaxRenderTimeMinutes (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static uint VueSettings_GetMaxSamplesPerPixel (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static uint VueSettings_GetMinAASamples (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static uint VueSettings_GetMinQualityThreshold (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static double VueSettings_GetPhotonDecay (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static double VueSettings_GetQualityThreshold (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static uint VueSettings_GetRadiosityPhotons (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static bool VueSettings_GetRayTraceConvertPBRToLegacy (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static uint VueSettings_GetReflectDepth (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static uint VueSettings_GetRefractDepth (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static ulong VueSettings_GetRenderOutputChannels (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static uint VueSettings_GetTexelsPerRayMax (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static uint VueSettings_GetTexelsPerRayMin (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static double VueSettings_GetTextureFiltering (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static double VueSettings_GetTextureQualityThreshold (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static double VueSettings_GetPixelStrokeTolerance (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static double VueSettings_GetToleranceOverrideMeters (global::Bentley.DgnPlatform.VueSettings* a0) { return default; }
    public static void VueSettings_SetAlbedoScale (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static void VueSettings_SetAlignmentQuality (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static void VueSettings_SetAmbientOcclusionRange (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static void VueSettings_SetAntiAliasStrategy (global::Bentley.DgnPlatform.VueSettings* a0, global::Bentley.DgnPlatform.VueSettings.AntiAliasStrategy a1) { }
    public static void VueSettings_SetBlurMethod (global::Bentley.DgnPlatform.VueSettings* a0, global::Bentley.DgnPlatform.VueSettings.BlurMethod a1) { }
    public static void VueSettings_SetCameraProjection (global::Bentley.DgnPlatform.VueSettings* a0, global::Bentley.DgnPlatform.VueSettings.CameraProjection a1) { }
    public static void VueSettings_SetCausticPhotons (global::Bentley.DgnPlatform.VueSettings* a0, uint a1) { }
    public static void VueSettings_SetContinuityQuality (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static void VueSettings_SetContrastQuality (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static void VueSettings_SetConvergenceDistance (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static void VueSettings_SetDefaultSettings (global::Bentley.DgnPlatform.VueSettings* a0, global::Bentley.DgnPlatform.DgnFile* a1) { }
    public static void VueSettings_SetDenoiser (global::Bentley.DgnPlatform.VueSettings* a0, global::Bentley.DgnPlatform.VueSettings.Denoiser a1) { }
    public static void VueSettings_SetDepthOfFieldBlurLensToFocalLengthPercentage (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static void VueSettings_SetDoAdaptiveSampling (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoCreateNormalAlbedoPasses (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoDepthOfField (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoGenerateAllCaustics (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoMotionBlur (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoObjectAntiAlias (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoRadiosityIndirectAtmospherics (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoRadiosityIndirectSkyLighting (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoRadiosityOptimizeForOutdoor (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoReflections (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoRegularSubPixelSampling (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoRenderClouds (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoShadows (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoShowSamples (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoStopAfterMaxSamples (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoStopAfterMaxTime (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoStopAfterMinQuality (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoTextureAntiAlias (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetDoTransparency (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetGatherCausticPhotons (global::Bentley.DgnPlatform.VueSettings* a0, uint a1) { }
    public static void VueSettings_SetGatherCausticRadiusMeters (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static void VueSettings_SetGatherRadiosityPhotons (global::Bentley.DgnPlatform.VueSettings* a0, uint a1) { }
    public static void VueSettings_SetGatherRadiosityRadiusMeters (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static void VueSettings_SetGeometryQualityThreshold (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static void VueSettings_SetGlobalShadowQuality (global::Bentley.DgnPlatform.VueSettings* a0, global::Bentley.DgnPlatform.VueSettings.GlobalShadowQuality a1) { }
    public static void VueSettings_SetHarmonicDistanceQuality (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static void VueSettings_SetIndirectSamples (global::Bentley.DgnPlatform.VueSettings* a0, uint a1) { }
    public static void VueSettings_SetInterocularDistance (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static void VueSettings_SetIsForceDoubleSided (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetIsIgnoreDefaultLighting (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetIsIgnoreLinear (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetIsRenderAll (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetIsStereo (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetIsUseFocalLengthForConvergence (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetIsUseToleranceOverride (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetJitterBucketSize (global::Bentley.DgnPlatform.VueSettings* a0, global::Bentley.DgnPlatform.VueSettings.JitterBucketSize a1) { }
    public static void VueSettings_SetJitterMode (global::Bentley.DgnPlatform.VueSettings* a0, global::Bentley.DgnPlatform.VueSettings.JitterMode a1) { }
    public static void VueSettings_SetLightingModel (global::Bentley.DgnPlatform.VueSettings* a0, global::Bentley.DgnPlatform.VueSettings.LightingModel a1) { }
    public static void VueSettings_SetMaxAASamples (global::Bentley.DgnPlatform.VueSettings* a0, uint a1) { }
    public static void VueSettings_SetMaxCausticTraceLevel (global::Bentley.DgnPlatform.VueSettings* a0, uint a1) { }
    public static void VueSettings_SetMaxRadiosityTraceLevel (global::Bentley.DgnPlatform.VueSettings* a0, uint a1) { }
    public static void VueSettings_SetMaxRenderTimeMinutes (global::Bentley.DgnPlatform.VueSettings* a0, uint a1) { }
    public static void VueSettings_SetMaxSamplesPerPixel (global::Bentley.DgnPlatform.VueSettings* a0, uint a1) { }
    public static void VueSettings_SetMinAASamples (global::Bentley.DgnPlatform.VueSettings* a0, uint a1) { }
    public static void VueSettings_SetMinQualityThreshold (global::Bentley.DgnPlatform.VueSettings* a0, uint a1) { }
    public static void VueSettings_SetPhotonDecay (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static void VueSettings_SetQualityThreshold (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static void VueSettings_SetRadiosityPhotons (global::Bentley.DgnPlatform.VueSettings* a0, uint a1) { }
    public static void VueSettings_SetRayTraceConvertPBRToLegacy (global::Bentley.DgnPlatform.VueSettings* a0, bool a1) { }
    public static void VueSettings_SetReflectDepth (global::Bentley.DgnPlatform.VueSettings* a0, uint a1) { }
    public static void VueSettings_SetRefractDepth (global::Bentley.DgnPlatform.VueSettings* a0, uint a1) { }
    public static void VueSettings_SetRenderOutputChannels (global::Bentley.DgnPlatform.VueSettings* a0, ulong a1) { }
    public static void VueSettings_SetTexelsPerRayMax (global::Bentley.DgnPlatform.VueSettings* a0, uint a1) { }
    public static void VueSettings_SetTexelsPerRayMin (global::Bentley.DgnPlatform.VueSettings* a0, uint a1) { }
    public static void VueSettings_SetTextureFiltering (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static void VueSettings_SetTextureQualityThreshold (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static void VueSettings_SetPixelStrokeTolerance (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static void VueSettings_SetToleranceOverrideMeters (global::Bentley.DgnPlatform.VueSettings* a0, double a1) { }
    public static global::Bentley.DgnPlatform.VueSettings* VueSetup_GetSettings (global::Bentley.DgnPlatform.VueSetup* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnFileLink* WordBookmarkLink_GetFileLink (global::Bentley.DgnPlatform.WordBookmarkLink* a0) { return default; }
    public static int WordBookmarkLink_GetMatch (global::Bentley.DgnPlatform.WordBookmarkLink* a0) { return default; }
    public static int WordBookmarkLink_GetTargetType (global::Bentley.DgnPlatform.WordBookmarkLink* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnFileLink* WordHeadingLink_GetFileLink (global::Bentley.DgnPlatform.WordHeadingLink* a0) { return default; }
    public static int WordHeadingLink_GetMatch (global::Bentley.DgnPlatform.WordHeadingLink* a0) { return default; }
    public static int WordHeadingLink_GetTargetType (global::Bentley.DgnPlatform.WordHeadingLink* a0) { return default; }
    public static void WordHeadingLink_SetBranch (global::Bentley.DgnPlatform.WordHeadingLink* a0, global::Bentley.DgnPlatform.DgnLinkTreeBranch* a1) { }
    public static char* WStringGetWCharCP (global::Bentley.StandardCpp.StdBlock8Part01* a0) { return default; }
    public static bool XDataTreeOwnerNodeIsReferenced (global::Bentley.DgnPlatform.XDataTreeOwner* a0, ulong a1) { return default; }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct ColorBook
        {
        public sbyte* GetName () { return default; }
        public int GetNumEntries () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct CustomProperty
        {
        public uint _GetIStyle () { return default; }
        public static uint GetId (global::Bentley.DgnPlatform.CustomProperty* a0) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct CustomPropertyContainer
        {
        public int _GetECClass () { return default; }
        public char* _GetInternalName () { return default; }
        public char* _GetName () { return default; }
        public uint _GetPropertyCount () { return default; }
        public uint _GetStyle () { return default; }
        public bool _RemoveProperty (uint a0) { return default; }
        public static uint GetId (global::Bentley.DgnPlatform.CustomPropertyContainer* a0) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct CustomPropertyType
        {
        public bool _CompareTo (global::Bentley.DgnPlatform.CustomPropertyType* a0) { return default; }
        public bool _IsReferenced () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DetailingSymbolStyle
        {
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnAttachment
        {
        public static bool DoesLevelControlDisplay (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static int DoNotDisplayAsNested (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static sbyte* GetAttachDescription (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static uint GetAttachmentLevel (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static sbyte* GetAttachModelName (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static double GetBackClipDepth (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static global::Bentley.DgnPlatform.DgnAttachment* GetBaseDgnAttachment (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static ulong GetClipElementId (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static uint GetClipPointCount (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static int GetClipRotMatrix (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static double GetDisplayScale (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static ulong GetElementId (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static double GetFrontClipDepth (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static int GetLocateStatus (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static sbyte* GetLogicalName (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static int GetNestDepth (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static global::Bentley.DgnPlatform.DgnAttachment* GetParentDgnAttachment (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static global::Bentley.DgnPlatform.DgnModelRef* GetParentDgnModelRef (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static global::Bentley.DPoint3d* GetRefOrigin (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static bool GetRotateClipping (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static int GetRotation (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static int GetScaleMode (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static double GetStoredScale (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static int GetSynchWithNamedView (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static bool HasBackClip (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static bool HasFrontClip (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static bool IsClipped (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static bool IsDisplayed (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static bool IsHighlighted (global::Bentley.DgnPlatform.DgnAttachment* a0, bool a1) { return default; }
        public static bool IsLocateLocked (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static bool IsMissingFile (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static bool IsMissingGeoCoordApp (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static bool IsMissingGeoCoordSys (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static bool IsMissingModel (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static bool IsRevisionNotAvailable (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static bool IsRightNotGranted (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static bool IsSnapLocked (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static int MoveNestedAttachmentsToParent (global::Bentley.DgnPlatform.DgnAttachment* a0, int a1, global::Bentley.DgnPlatform.ViewGroup* a2) { return default; }
        public static int Rewrite (global::Bentley.DgnPlatform.DgnAttachment* a0, bool a1, bool a2) { return default; }
        public static void SetAttachmentLevel (global::Bentley.DgnPlatform.DgnAttachment* a0, uint a1) { }
        public static void SetAttachMoniker (global::Bentley.DgnPlatform.DgnAttachment* a0, global::Bentley.DgnPlatform.DgnDocumentMoniker* a1) { }
        public static void SetBackClipDepth (global::Bentley.DgnPlatform.DgnAttachment* a0, double a1) { }
        public static void SetClipElementId (global::Bentley.DgnPlatform.DgnAttachment* a0, ulong a1) { }
        public static void SetDisplayScale (global::Bentley.DgnPlatform.DgnAttachment* a0, double a1) { }
        public static void SetDoNotDisplayAsNested (global::Bentley.DgnPlatform.DgnAttachment* a0, bool a1) { }
        public static void SetFrontClipDepth (global::Bentley.DgnPlatform.DgnAttachment* a0, double a1) { }
        public static void SetIsDisplayed (global::Bentley.DgnPlatform.DgnAttachment* a0, bool a1, bool a2, bool a3) { }
        public static void SetLevelControlsDisplay (global::Bentley.DgnPlatform.DgnAttachment* a0, bool a1) { }
        public static void SetLocateLock (global::Bentley.DgnPlatform.DgnAttachment* a0, bool a1) { }
        public static void SetNestDepth (global::Bentley.DgnPlatform.DgnAttachment* a0, ushort a1) { }
        public static void SetRotateClipping (global::Bentley.DgnPlatform.DgnAttachment* a0, bool a1) { }
        public static void SetScaleMode (global::Bentley.DgnPlatform.DgnAttachment* a0, global::Bentley.DgnPlatform.DgnAttachment.ScaleMode a1) { }
        public static void SetSnapLock (global::Bentley.DgnPlatform.DgnAttachment* a0, bool a1) { }
        public static void SetStoredScale (global::Bentley.DgnPlatform.DgnAttachment* a0, double a1) { }
        public static void SetUniqueLogical (global::Bentley.DgnPlatform.DgnAttachment* a0) { }
        public static bool StoredInSpatialSolution (global::Bentley.DgnPlatform.DgnAttachment* a0) { return default; }
        public static int WriteToModel (global::Bentley.DgnPlatform.DgnAttachment* a0, bool a1, bool a2) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnAttachmentArray
        {
        public global::Bentley.DgnPlatform.DgnAttachment* GetAt (uint a0) { return default; }
        public uint GetNumberItems () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnAttachmentLevelCache
        {
        public global::Bentley.DgnPlatform.DgnAttachment* _GetDgnAttachment () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnColorMap
        {
        public static global::Bentley.DgnPlatform.DgnColorMap* GetForDisplay (global::Bentley.DgnPlatform.DgnModelRef* a0) { return default; }
        public static global::Bentley.DgnPlatform.DgnColorMap* GetForFile (global::Bentley.DgnPlatform.DgnFile* a0) { return default; }
        public static int* InternalPtr (global::Bentley.DgnPlatform.DgnColorMap* a0, int a1) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnECInstance
        {
        public global::Bentley.DgnPlatform.DgnFile* GetDgnFile () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnECUnit
        {
        public char* GetECUnitName () { return default; }
        public int GetWorkingUnit () { return default; }
        public bool IsECUnit () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnECUnitsPreferences
        {
        public uint GetCount () { return default; }
        public bool IsEmpty () { return default; }
        }
    }
namespace Bentley.DgnPlatform.DgnHistory
    {
    public unsafe partial struct DgnHistory
        {
        public static bool ContainsHistory (global::Bentley.DgnPlatform.DgnFile* a0) { return DesignHistoryStore.Contains (a0); }
        public static int RemoveHistory (global::Bentley.DgnPlatform.DgnFile* a0) { return DesignHistoryStore.Remove (a0) ? 0 : 1; }
        }
    }
namespace Bentley.DgnPlatform.DgnHistory
    {
    public unsafe partial struct DgnHistoryRestore
        {
        public static int GetUndoPosition () { return default; }
        public static int IsRestoreInProgress (global::Bentley.DgnPlatform.DgnFile* a0) { return default; }
        }
    }
namespace Bentley.DgnPlatform.DgnHistory
    {
    public unsafe partial struct RevisionInfo
        {
        public double _GetTime () { return default; }
        public static void Delete (void* a0) { }
        public static void* New () { return default; }
        public static global::Bentley.DgnPlatform.DgnHistory.RevisionInfo* RevisionInfoConstructor (void* a0) { return default; }
        public static global::Bentley.DgnPlatform.DgnHistory.RevisionInfo* RevisionInfoCopyConstruct (void* a0, global::Bentley.DgnPlatform.DgnHistory.RevisionInfo* a1) { return default; }
        public static void RevisionInfoRelease (global::Bentley.DgnPlatform.DgnHistory.RevisionInfo* a0) { }
        }
    }
namespace Bentley.DgnPlatform.DgnHistory
    {
    public unsafe partial struct RevisionNumber
        {
        public bool _IsRecent () { return default; }
        public bool _IsValid () { return default; }
        public static void Delete (void* a0) { }
        public static void* New () { return default; }
        public static global::Bentley.DgnPlatform.DgnHistory.RevisionNumber* RevisionNumberCopyConstruct (void* a0, global::Bentley.DgnPlatform.DgnHistory.RevisionNumber* a1) { return default; }
        public static void RevisionNumberRelease (global::Bentley.DgnPlatform.DgnHistory.RevisionNumber* a0) { }
        public static bool operator < (RevisionNumber a0, RevisionNumber a1) { return default; }
        public static bool operator > (RevisionNumber a0, RevisionNumber a1) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnIndexIterator
        {
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnLinkTreeNode
        {
        public int GetBranch () { return default; }
        public int GetLeaf () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnModelRef
        {
        public global::Bentley.DgnPlatform.DgnAttachmentArray* GetAttachmentsP () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnPlatformLib
        {
        public static global::Bentley.DgnPlatform.DgnPlatformLib.Host* GetHost () { return global::Bentley.DgnPlatform.HostNatives.Current; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnTextStyle
        {
        public int Add (global::Bentley.DgnPlatform.DgnFile* a0) { fixed (DgnTextStyle* p = &this) return TextStyleNatives.Add (p, a0); }
        public void CopyValues (global::Bentley.DgnPlatform.DgnTextStyle* a0) { fixed (DgnTextStyle* p = &this) TextStyleNatives.CopyValues (p, a0); }
        public ulong GetElementId () { fixed (DgnTextStyle* p = &this) return TextStyleNatives.GetElementId (p); }
        public global::Bentley.DgnPlatform.DgnFile* GetFile () { fixed (DgnTextStyle* p = &this) return TextStyleNatives.GetFile (p); }
        public char* GetName () { fixed (DgnTextStyle* p = &this) return TextStyleNatives.GetName (p); }
        public static int ReplaceSettings (global::Bentley.DgnPlatform.DgnTextStyle* a0, global::Bentley.DgnPlatform.DgnFile* a1) { return TextStyleNatives.ReplaceSettings (a0, a1); }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DimensionStyle
        {
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DimensionTextPartId
        {
        public static uint GetPartSegment (global::Bentley.DgnPlatform.DimensionTextPartId* a0) { return default; }
        public static int GetPartSubType (global::Bentley.DgnPlatform.DimensionTextPartId* a0) { return default; }
        public static int GetPartType (global::Bentley.DgnPlatform.DimensionTextPartId* a0) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DimStylePropMask
        {
        public bool AnyBitSet () { return default; }
        public void ClearAllBits () { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct EachDimStyleArg
        {
        public global::Bentley.DgnPlatform.EachPropertyBaseArg* _GetEachPropertyBaseArgP () { return default; }
        public int GetDimStyleId () { return default; }
        public int GetRemappingAction () { return default; }
        public void SetDimStyleId (ulong a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct EachDisplayPriorityArg
        {
        public global::Bentley.DgnPlatform.EachPropertyBaseArg* _GetEachPropertyBaseArgP () { return default; }
        public int GetDisplayPriority () { return default; }
        public int GetEffectiveDisplayPriority () { return default; }
        public void SetDisplayPriority (int a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct EachElementClassArg
        {
        public global::Bentley.DgnPlatform.EachPropertyBaseArg* _GetEachPropertyBaseArgP () { return default; }
        public int GetEffectiveElementClass () { return default; }
        public int GetElementClass () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct EachElementTemplateArg
        {
        public global::Bentley.DgnPlatform.EachPropertyBaseArg* _GetEachPropertyBaseArgP () { return default; }
        public bool GetApplyDefaultSymbology () { return default; }
        public int GetElementTemplateId () { return default; }
        public void SetApplyDefaultSymbology (bool a0) { }
        public void SetElementTemplateId (ulong a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct EachFontArg
        {
        public global::Bentley.DgnPlatform.EachPropertyBaseArg* _GetEachPropertyBaseArgP () { return default; }
        public uint GetFontId () { return default; }
        public void SetFontId (uint a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct EachLineStyleArg
        {
        public global::Bentley.DgnPlatform.EachPropertyBaseArg* _GetEachPropertyBaseArgP () { return default; }
        public int GetEffectiveLineCode () { return default; }
        public int GetLineCode () { return default; }
        public int GetLineStyleParamsCP () { return default; }
        public bool GetParamsModified () { return default; }
        public void SetLineCode (int a0) { }
        public int SetParamsModified () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct EachMaterialArg
        {
        public global::Bentley.DgnPlatform.EachPropertyBaseArg* _GetEachPropertyBaseArgP () { return default; }
        public int GetMaterialId () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct EachMLineStyleArg
        {
        public global::Bentley.DgnPlatform.EachPropertyBaseArg* _GetEachPropertyBaseArgP () { return default; }
        public int GetMlineStyleId () { return default; }
        public int GetRemappingAction () { return default; }
        public void SetMlineStyleId (ulong a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct EachTextStyleArg
        {
        public global::Bentley.DgnPlatform.EachPropertyBaseArg* _GetEachPropertyBaseArgP () { return default; }
        public int GetRemappingAction () { return default; }
        public uint GetTextStyleId () { return default; }
        public void SetTextStyleId (uint a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct EachThicknessArg
        {
        public global::Bentley.DgnPlatform.EachPropertyBaseArg* _GetEachPropertyBaseArgP () { return default; }
        public bool GetAlwaysUseDirection () { return default; }
        public bool GetCapped () { return default; }
        public double GetThickness () { return default; }
        public void SetAlwaysUseDirection (bool a0) { }
        public void SetCapped (bool a0) { }
        public void SetThickness (double a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct EachTransparencyArg
        {
        public global::Bentley.DgnPlatform.EachPropertyBaseArg* _GetEachPropertyBaseArgP () { return default; }
        public double GetTransparency () { return default; }
        public void SetTransparency (double a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct EachWeightArg
        {
        public global::Bentley.DgnPlatform.EachPropertyBaseArg* _GetEachPropertyBaseArgP () { return default; }
        public uint GetEffectiveWeight () { return default; }
        public uint GetWeight () { return default; }
        public void SetWeight (uint a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct ElementCopyContext
        {
        public static global::Bentley.DgnPlatform.ElementCopyContext* Constructor (global::Bentley.DgnPlatform.ElementCopyContext* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { return default; }
        public static void Destructor (global::Bentley.DgnPlatform.ElementCopyContext* a0) { }
        public static bool GetAssignNewGraphicGroups (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static bool GetAssignNewNodes (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static bool GetCopyingReferences (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static bool GetCreatingSharedCellDef (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static global::Bentley.DgnPlatform.DgnModel* GetDestinationModel (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static global::Bentley.DgnPlatform.DgnModelRef* GetDestinationModelRef (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static double GetDictionaryModelUnitScale (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static bool GetDisableAnnotationScaling (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static bool GetDoNotPlaceTagsInGraphicGroup (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static bool GetForceDependentsToRemap (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static bool GetIsFromSaveAs (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static bool GetKeepRefColorIndexOnCopy (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static bool GetMatchDimToDestination (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static bool GetPreserveElementIds (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static bool GetScaleReferenceDimensions (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static int GetSharedCellNameConflicts (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static bool GetTransformToDestination (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static global::Bentley.DgnPlatform.Viewport* GetViewport (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static bool GetWriteElements (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static bool IsCopyFromReference (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static uint RemapColorIndex (global::Bentley.DgnPlatform.ElementCopyContext* a0, uint a1) { return default; }
        public static uint RemapFontNumber (global::Bentley.DgnPlatform.ElementCopyContext* a0, uint a1) { return default; }
        public static uint RemapGraphicGroupNumber (global::Bentley.DgnPlatform.ElementCopyContext* a0, uint a1) { return default; }
        public static uint RemapTextNodeNumber (global::Bentley.DgnPlatform.ElementCopyContext* a0) { return default; }
        public static void SetAssignNewGraphicGroups (global::Bentley.DgnPlatform.ElementCopyContext* a0, bool a1) { }
        public static void SetAssignNewNodes (global::Bentley.DgnPlatform.ElementCopyContext* a0, bool a1) { }
        public static void SetCopyingReferences (global::Bentley.DgnPlatform.ElementCopyContext* a0, bool a1) { }
        public static void SetCreatingSharedCellDef (global::Bentley.DgnPlatform.ElementCopyContext* a0, bool a1) { }
        public static void SetDestinationModelRef (global::Bentley.DgnPlatform.ElementCopyContext* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { }
        public static void SetDisableAnnotationScaling (global::Bentley.DgnPlatform.ElementCopyContext* a0, bool a1) { }
        public static void SetDoNotPlaceTagsInGraphicGroup (global::Bentley.DgnPlatform.ElementCopyContext* a0, bool a1) { }
        public static void SetForceDependentsToRemap (global::Bentley.DgnPlatform.ElementCopyContext* a0, bool a1) { }
        public static void SetFromSaveAs (global::Bentley.DgnPlatform.ElementCopyContext* a0, bool a1) { }
        public static void SetKeepRefColorIndexOnCopy (global::Bentley.DgnPlatform.ElementCopyContext* a0, bool a1) { }
        public static void SetMatchDimToDestination (global::Bentley.DgnPlatform.ElementCopyContext* a0, bool a1) { }
        public static void SetPreserveElementIds (global::Bentley.DgnPlatform.ElementCopyContext* a0, bool a1) { }
        public static void SetScaleReferenceDimensions (global::Bentley.DgnPlatform.ElementCopyContext* a0, bool a1) { }
        public static void SetSharedCellNameConflicts (global::Bentley.DgnPlatform.ElementCopyContext* a0, global::Bentley.DgnPlatform.ElementCopyContext.SharedCellNameConflicts a1) { }
        public static void SetSourceModelRef (global::Bentley.DgnPlatform.ElementCopyContext* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { }
        public static void SetTransformToDestination (global::Bentley.DgnPlatform.ElementCopyContext* a0, bool a1) { }
        public static void SetViewport (global::Bentley.DgnPlatform.ElementCopyContext* a0, global::Bentley.DgnPlatform.Viewport* a1) { }
        public static void SetWriteElements (global::Bentley.DgnPlatform.ElementCopyContext* a0, bool a1) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct ElementPropertiesGetter
        {
        public uint GetColor () { return default; }
        public int GetDisplayPriority () { return default; }
        public int GetElementClass () { return default; }
        public uint GetLevel () { return default; }
        public int GetLineStyle (void* a0) { return default; }
        public double GetTransparency () { return default; }
        public uint GetWeight () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct ElementPropertiesSetter
        {
        public void SetChangeEntireElement (bool a0) { }
        public void SetColor (uint a0) { }
        public void SetDisplayPriority (int a0) { }
        public void SetFillColor (uint a0) { }
        public void SetFont (global::Bentley.DgnPlatform.DgnFont* a0) { }
        public void SetLevel (uint a0) { }
        public void SetLinestyle (int a0, global::Bentley.DgnPlatform.LineStyleParams* a1) { }
        public void SetThickness (double a0, double* a1, bool a2, bool a3) { }
        public void SetTransparency (double a0) { }
        public void SetWeight (uint a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct FileLevelCache
        {
        public global::Bentley.DgnPlatform.DgnFile* _GetDgnFile () { return default; }
        public uint GetHighestUsedLevelCode () { return default; }
        public uint GetHighestUsedLevelId (bool a0) { return default; }
        public bool IsLevelUsedInFile (uint a0) { return default; }
        public bool IsLevelUsedInModel (global::Bentley.DgnPlatform.DgnModelRef* a0, uint a1) { return default; }
        public int RemoveLevel (global::Bentley.DgnPlatform.LevelHandle* a0, global::Bentley.DgnPlatform.LevelHandle* a1) { return default; }
        public bool SetLevelReadOnly (global::Bentley.DgnPlatform.LevelHandle* a0, bool a1) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct IBRepQuery
        {
        public static double GetSolidKernelToUORScale (global::Bentley.DgnPlatform.DgnModel* a0) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct IConeQuery
        {
        public bool GetIsSolid (global::Bentley.DgnPlatform.ElementHandle a0) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct IDgnComponentDefinitionHandler
        {
        public global::Bentley.DgnPlatform.DgnModel* GetModel () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct IDgnComponentDefinitionModelHandler
        {
        public int CreateCellDefinition (global::Bentley.DgnPlatform.DgnFile* a0) { return default; }
        public int DeleteParameterSet (global::Bentley.DgnPlatform.IParameterSet* a0) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct IDgnECProvider
        {
        public int _GetHostType () { return default; }
        public ushort _GetId () { return default; }
        public char* _GetName () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct IDimensionEdit
        {
        public static void ApplyDimensionStyle (global::Bentley.DgnPlatform.IDimensionEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, global::Bentley.DgnPlatform.DimensionStyle* a2, bool a3) { }
        public static int DeletePoint (global::Bentley.DgnPlatform.IDimensionEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, int a2) { return default; }
        public static void SetAngularDimensionClockWiseSweep (global::Bentley.DgnPlatform.IDimensionEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, bool a2) { }
        public static int SetHeight (global::Bentley.DgnPlatform.IDimensionEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, double a2) { return default; }
        public static int SetWitnessUseAltSymbology (global::Bentley.DgnPlatform.IDimensionEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, int a2, bool a3) { return default; }
        public static int SetWitnessVisibility (global::Bentley.DgnPlatform.IDimensionEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, int a2, bool a3) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct IEditParameterDefinitions
        {
        public bool Clear () { return default; }
        public int SetDomainParameters (global::Bentley.ECN.IECInstance* a0) { return default; }
        public int SetDomainParameters (void* a0) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct IndentationData
        {
        public double GetFirstLineIndent () { return default; }
        public double GetHangingIndent () { return default; }
        public int GetTabStops () { return default; }
        public void SetFirstLineIndent (double a0) { }
        public void SetHangingIndent (double a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct IParameterDefinitions
        {
        public int ApplyParameters (global::Bentley.DgnPlatform.IParameterValues* a0) { return default; }
        public uint GetLocalParameterCount () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct IParameterSet
        {
        public int GetSortOrder () { return default; }
        public void SetSortOrder (int a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct IPyramidQuery
        {
        public bool GetIsSolid (global::Bentley.DgnPlatform.ElementHandle a0) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct ISweptProfileQuery
        {
        public bool GetIsProjection (global::Bentley.DgnPlatform.ElementHandle a0) { return default; }
        public bool GetIsRevolution (global::Bentley.DgnPlatform.ElementHandle a0) { return default; }
        public bool GetIsSolid (global::Bentley.DgnPlatform.ElementHandle a0) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct ItemType
        {
        public bool _CompareTo (global::Bentley.DgnPlatform.ItemType* a0) { return default; }
        public bool _IsIdentifyingItem () { return default; }
        public void _SetIsIdentifyingItem (bool a0) { }
        public void _SetLabelProperty (global::Bentley.DgnPlatform.CustomProperty* a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct ItemTypeLibrary
        {
        public bool _CompareTo (global::Bentley.DgnPlatform.ItemTypeLibrary* a0) { return default; }
        public bool _DeleteAllInstances () { return default; }
        public int _DeleteStyle () { return default; }
        public uint _GetCustomTypeCount () { return default; }
        public void* _GetDgnFileP () { return default; }
        public ulong _GetElementId () { return default; }
        public char* _GetInternalName () { return default; }
        public uint _GetItemTypeCount () { return default; }
        public char* _GetName () { return default; }
        public bool _HasItemInstancesInFile () { return default; }
        public bool _IsDwgAttributeDefinitionsLibrary () { return default; }
        public bool _IsModified () { return default; }
        public bool _IsPersisted () { return default; }
        public void _MakeAttributeDefinitionsLibrary (bool a0) { }
        public bool _RemoveCustomType (uint a0) { return default; }
        public bool _RemoveItemType (uint a0) { return default; }
        public bool _Revert () { return default; }
        public bool _Write () { return default; }
        public static global::Bentley.DgnPlatform.CustomPropertyContainer* GetPropertyContainerById (uint a0, global::Bentley.DgnPlatform.ItemTypeLibrary* a1) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct ITorusQuery
        {
        public bool GetIsSolid (global::Bentley.DgnPlatform.ElementHandle a0) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct IViewClipElement
        {
        public bool GetHasClip (global::Bentley.DgnPlatform.ElementHandle a0) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct LevelCache
        {
        public uint ComputeHighestUsedLevelCode () { return default; }
        public uint ComputeHighestUsedLevelId () { return default; }
        public uint GetLevelCount (bool a0) { return default; }
        public uint GetLowestAvailableLevelCode () { return default; }
        public uint GetLowestAvailableLevelId () { return default; }
        public bool IsReadOnly () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct Paragraph
        {
        public global::Bentley.DgnPlatform.ParagraphProperties* GetProperties () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct ParagraphProperties
        {
        public void ClearIsFullJustifiedOverride () { }
        public void ClearJustificationOverride () { }
        public void ClearLineSpacingTypeOverride () { }
        public void ClearLineSpacingValueOverride (double a0) { }
        public global::Bentley.DgnPlatform.DgnModel* GetDgnModelP () { return default; }
        public global::Bentley.DgnPlatform.IDgnTextStyleApplyable* GetIDgnTextStyleApplyable () { return default; }
        public global::Bentley.DgnPlatform.IndentationData* GetIndentationData () { return default; }
        public bool GetIsFullJustified () { return default; }
        public bool GetIsFullJustifiedOverridden () { return default; }
        public bool GetIsJustificationOverridden () { return default; }
        public bool GetIsLineSpacingTypeOverridden () { return default; }
        public bool GetIsLineSpacingValueOverridden () { return default; }
        public int GetJustification () { return default; }
        public int GetLineSpacingType () { return default; }
        public double GetLineSpacingValue () { return default; }
        public void SetIndentationData (global::Bentley.DgnPlatform.IndentationData* a0) { }
        public void SetIsFullJustified (bool a0) { }
        public void SetLineSpacingValue (double a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct ParameterDefinition
        {
        public char* GetAccessString () { return default; }
        public char* GetDisplayLabel () { return default; }
        public bool IsCalculated () { return default; }
        public bool IsDefinitionScope () { return default; }
        public bool IsDomainParameter () { return default; }
        public bool IsHidden () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct PersistentLevelCache
        {
        public bool IsDirty () { return default; }
        public int Write () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct PickList
        {
        public unsafe partial struct NativeMethods
            {
            public static void* GetDgnFileP (global::Bentley.DgnPlatform.PickList* a0) { return NamedLibrary.FileOf (a0); }
            public static uint GetPickListId (global::Bentley.DgnPlatform.PickList* a0) { return NamedLibrary.IdOf (a0); }
            public static uint GetValueCount (global::Bentley.DgnPlatform.PickList* a0) { return default; }
            public static bool HasDoubleValues (global::Bentley.DgnPlatform.PickList* a0) { return default; }
            public static bool HasIntegerValues (global::Bentley.DgnPlatform.PickList* a0) { return default; }
            public static bool RemoveAllValues (global::Bentley.DgnPlatform.PickList* a0) { return default; }
            public static void SortValues (global::Bentley.DgnPlatform.PickList* a0, bool a1) { }
            }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct PickListLibrary
        {
        public unsafe partial struct NativeMethods
            {
            public static void ClearDgnLibList () { }
            public static bool DeletePickListLibFromDgn (global::Bentley.DgnPlatform.DgnFile* a0) { return NamedLibrary.DeleteAll (a0, PickListStore.Table); }
            public static uint GetCountOfPickListInDgn (global::Bentley.DgnPlatform.DgnFile* a0) { return NamedLibrary.Count (a0, PickListStore.Table); }
            public static uint GetPickListCount (global::Bentley.DgnPlatform.PickListLibrary* a0) { return NamedLibrary.CountIn (a0); }
            public static void GetPickListLibFromDgn (global::Bentley.DgnPlatform.DgnFile* a0, global::Bentley.DgnPlatform.PickListLibrary* a1) { NamedLibrary.Load (a0, a1, PickListStore.Table); }
            public static bool IsDgnLibInList (global::Bentley.DgnPlatform.DgnFile* a0) { return default; }
            public static bool IsPickListExistInDgnLibFiles () { return default; }
            public static bool IsPickListUsedByElements (uint a0, global::Bentley.DgnPlatform.DgnFile* a1) { return default; }
            public static bool SavePickListLibToDgn (global::Bentley.DgnPlatform.DgnFile* a0, global::Bentley.DgnPlatform.PickListLibrary* a1, bool a2) { return NamedLibrary.Save (a0, a1); }
            }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct PickListValue
        {
        public unsafe partial struct NativeMethods
            {
            public static uint GetValueId (global::Bentley.DgnPlatform.PickListValue* a0) { return default; }
            }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct ReportResults
        {
        public global::Bentley.NativeBlock8Part13* GetIterator () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct SpriteLocation
        {
        public void Deactivate () { }
        public int IsActive () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct TableSymbologyValues
        {
        public static bool FillColorIsValid (global::Bentley.DgnPlatform.TableSymbologyValues* a0) { return default; }
        public static bool FillVisibleIsValid (global::Bentley.DgnPlatform.TableSymbologyValues* a0) { return default; }
        public static uint GetFillColor (global::Bentley.DgnPlatform.TableSymbologyValues* a0) { return default; }
        public static bool GetFillVisible (global::Bentley.DgnPlatform.TableSymbologyValues* a0) { return default; }
        public static uint GetLineColor (global::Bentley.DgnPlatform.TableSymbologyValues* a0) { return default; }
        public static int GetLineStyle (global::Bentley.DgnPlatform.TableSymbologyValues* a0) { return default; }
        public static bool GetLineVisible (global::Bentley.DgnPlatform.TableSymbologyValues* a0) { return default; }
        public static uint GetLineWeight (global::Bentley.DgnPlatform.TableSymbologyValues* a0) { return default; }
        public static bool LineColorIsValid (global::Bentley.DgnPlatform.TableSymbologyValues* a0) { return default; }
        public static bool LineStyleIsValid (global::Bentley.DgnPlatform.TableSymbologyValues* a0) { return default; }
        public static bool LineVisibleIsValid (global::Bentley.DgnPlatform.TableSymbologyValues* a0) { return default; }
        public static bool LineWeightIsValid (global::Bentley.DgnPlatform.TableSymbologyValues* a0) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct TextStylePropertyMask
        {
        public bool AnyBitSet () { return default; }
        public void ResetFlags () { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct TextTable
        {
        public int DeleteColumn (uint a0) { return default; }
        public int DeleteRow (uint a0) { return default; }
        public double GetBreakLength () { return default; }
        public int GetBreakPosition () { return default; }
        public int GetBreakType () { return default; }
        public uint GetColumnCount () { return default; }
        public int GetDefaultCellAlignment () { return default; }
        public int GetDefaultCellOrientation () { return default; }
        public double GetDefaultColumnWidth () { return default; }
        public uint GetDefaultLineColor () { return default; }
        public int GetDefaultLineStyle () { return default; }
        public uint GetDefaultLineWeight () { return default; }
        public double GetDefaultRowHeight () { return default; }
        public uint GetFooterColumnCount () { return default; }
        public uint GetFooterRowCount () { return default; }
        public uint GetHeaderColumnCount () { return default; }
        public uint GetHeaderRowCount () { return default; }
        public double GetHeight () { return default; }
        public uint GetRowCount () { return default; }
        public uint GetTitleRowCount () { return default; }
        public double GetWidth () { return default; }
        public void SetBreakLength (double a0) { }
        public void SetDefaultColumnWidth (double a0) { }
        public void SetDefaultGridColor (uint a0) { }
        public void SetDefaultGridStyle (int a0) { }
        public void SetDefaultGridWeight (uint a0) { }
        public void SetDefaultRowHeight (double a0) { }
        public void SetHeight (double a0) { }
        public void SetRepeatFooters (bool a0) { }
        public void SetRepeatHeaders (bool a0) { }
        public void SetWidth (double a0) { }
        public bool ShouldRepeatFootersOnBreak () { return default; }
        public bool ShouldRepeatHeadersOnBreak () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct TextTableCell
        {
        public void ClearContents () { }
        public uint GetColumnSpan () { return default; }
        public uint GetRowSpan () { return default; }
        public int GetTableCellAlignment () { return default; }
        public int GetTableCellOrientation () { return default; }
        public int GetTableRegion () { return default; }
        public bool HasNoText () { return default; }
        public void Unmerge () { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct TextTableColumn
        {
        public double ComputeMinimumWidth () { return default; }
        public int GetHeaderFooterType () { return default; }
        public uint GetIndex () { return default; }
        public double GetWidth () { return default; }
        public bool IsWidthLocked () { return default; }
        public void SetMinimumWidth () { }
        public void SetWidth (double a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct TextTableRow
        {
        public double ComputeMinimumHeight () { return default; }
        public int GetHeaderFooterType () { return default; }
        public double GetHeight () { return default; }
        public uint GetIndex () { return default; }
        public bool IsHeightLocked () { return default; }
        public void SetHeight (double a0) { }
        public void SetMinimumHeight () { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct TextTableStyle
        {
        public unsafe partial struct NativeMethods
            {
            public static int CopyPropertiesFrom (global::Bentley.DgnPlatform.TextTableStyle* a0, global::Bentley.DgnPlatform.TextTableStyle* a1) { return NamedLibrary.CopyValues (a0, a1); }
            public static void* GetDgnFileP (global::Bentley.DgnPlatform.TextTableStyle* a0) { return NamedLibrary.FileOf (a0); }
            public static uint GetTextTableStyleId (global::Bentley.DgnPlatform.TextTableStyle* a0) { return NamedLibrary.IdOf (a0); }
            }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct TextTableStyleLibrary
        {
        public unsafe partial struct NativeMethods
            {
            public static void ClearDgnLibList () { }
            public static bool DeleteTextTableStyleLibFromDgn (global::Bentley.DgnPlatform.DgnFile* a0) { return NamedLibrary.DeleteAll (a0, TextTableStyleStore.Table); }
            public static uint GetCountOfTextTableStyleInDgn (global::Bentley.DgnPlatform.DgnFile* a0) { return NamedLibrary.Count (a0, TextTableStyleStore.Table); }
            public static uint GetTextTableStyleCount (global::Bentley.DgnPlatform.TextTableStyleLibrary* a0) { return NamedLibrary.CountIn (a0); }
            public static void GetTextTableStyleLibFromDgn (global::Bentley.DgnPlatform.DgnFile* a0, global::Bentley.DgnPlatform.TextTableStyleLibrary* a1) { NamedLibrary.Load (a0, a1, TextTableStyleStore.Table); }
            public static bool IsDgnLibInList (global::Bentley.DgnPlatform.DgnFile* a0) { return default; }
            public static bool IsTextTableStyleExistInDgnLibFiles () { return default; }
            public static bool SaveTextTableStyleLibToDgn (global::Bentley.DgnPlatform.DgnFile* a0, global::Bentley.DgnPlatform.TextTableStyleLibrary* a1) { return NamedLibrary.Save (a0, a1); }
            public static void SortTableStyles (global::Bentley.DgnPlatform.TextTableStyleLibrary* a0, bool a1) { }
            }
        }
    }
namespace Bentley.EC
    {
    public unsafe partial struct ECValueAccessor
        {
        public uint GetDepth () { return default; }
        public global::Bentley.EC.ECValueAccessor.Location* GetLocation (uint a0) { return default; }
        }
    }
namespace Bentley.ECN
    {
    public unsafe partial struct ECClass
        {
        public global::Bentley.ECN.ECSchema* GetSchema () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct GeoPoint
        {
        public void Init (double a0, double a1, double a2) { }
        }
    }
namespace Bentley
    {
    public unsafe partial struct GeoPoint2d
        {
        public void Init (double a0, double a1) { }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock002
        {
        public global::Bentley.DgnPlatform.DisplayPath* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock005
        {
        public void* Get () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock025
        {
        public global::Bentley.DgnPlatform.IAuxCoordSys* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock035
        {
        public int GetP () { return default; }
        public bool IsNull () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock040
        {
        public int GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock049
        {
        public global::Bentley.DgnPlatform.LsResourceFileMap* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock057
        {
        public global::Bentley.DgnPlatform.MaterialTable* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock061
        {
        public global::Bentley.DgnPlatform.MultilineBreak* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock062
        {
        public global::Bentley.DgnPlatform.MultilinePoint* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock063
        {
        public global::Bentley.DgnPlatform.MultilineProfile* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock064
        {
        public global::Bentley.DgnPlatform.MultilineStyle* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock065
        {
        public global::Bentley.DgnPlatform.MultilineStylePropMask* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock068
        {
        public global::Bentley.DgnPlatform.NamedBoundaryGroup* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock070
        {
        public global::Bentley.DgnPlatform.NamedGroup* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock071
        {
        public global::Bentley.DgnPlatform.NamedGroupCollection* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock072
        {
        public global::Bentley.DgnPlatform.NamedView* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock075
        {
        public global::Bentley.DgnPlatform.ParagraphProperties* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock079
        {
        public global::Bentley.DgnPlatform.PointCloudClipProperties* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock080
        {
        public global::Bentley.DgnPlatform.PointCloudProperties* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock088
        {
        public global::Bentley.DgnPlatform.RasterClip* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock090
        {
        public global::Bentley.DgnPlatform.RasterClipProperties* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock091
        {
        public global::Bentley.DgnPlatform.RasterTransparentColorsCollection* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock097
        {
        public global::Bentley.DgnPlatform.RunProperties* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock106
        {
        public global::Bentley.DgnPlatform.TextBlockProperties* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock107
        {
        public global::Bentley.DgnPlatform.TextString* GetP () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock108
        {
        public global::Bentley.DgnPlatform.TextStringProperties* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock109
        {
        public global::Bentley.DgnPlatform.TextStylePropertyMask* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock116
        {
        public global::Bentley.DgnPlatform.ViewInfo* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock117
        {
        public global::Bentley.DgnPlatform.ViewPortInfo* GetP () { return default; }
        public bool IsValid () { return default; }
        }
    }
namespace Bentley
    {
    public unsafe partial struct NativeBlock8Part13
        {
        public void Increment () { }
        }
    }
namespace Bentley.StandardCpp
    {
    public unsafe partial struct BoolVectorNative
        {
        public bool* GetAt (int a0) { return default; }
        public int GetSize () { return default; }
        }
    }
namespace Bentley.StandardCpp
    {
    public unsafe partial struct ByteVectorNative
        {
        public byte* GetAt (int a0) { return default; }
        public int GetSize () { return default; }
        }
    }
namespace Bentley.StandardCpp
    {
    public unsafe partial struct IntVectorNative
        {
        public int* GetAt (int a0) { return default; }
        public int GetSize () { return default; }
        }
    }
namespace Bentley.StandardCpp
    {
    public unsafe partial struct NativeChildList
        {
        public int at (ulong a0) { return default; }
        public static void Delete (global::Bentley.StandardCpp.NativeChildList* a0) { }
        public ulong size () { return default; }
        }
    }
namespace Bentley.StandardCpp
    {
    public unsafe partial struct SizeVectorNative
        {
        public ulong* GetAt (int a0) { return default; }
        public int GetSize () { return default; }
        }
    }
namespace Bentley.StandardCpp
    {
    public unsafe partial struct StdBlock24Part12
        {
        public global::Bentley.DPoint2d* GetAt (int a0) { return default; }
        public int GetSize () { return default; }
        }
    }
namespace Bentley.StandardCpp
    {
    public unsafe partial struct StdBlock24Part13
        {
        public global::Bentley.DPoint3d* GetAt (int a0) { return default; }
        public int GetSize () { return default; }
        }
    }
namespace Bentley.StandardCpp
    {
    public unsafe partial struct StdBlock24Part29
        {
        public global::Bentley.DgnPlatform.ElementRefBase** GetAt (uint a0) { return default; }
        public int GetSize () { return default; }
        }
    }
namespace Bentley.StandardCpp
    {
    public unsafe partial struct StdBlock24Part41
        {
        public string GetAt (uint a0) { return default; }
        public int GetSize () { return default; }
        }
    }
namespace Bentley.StandardCpp
    {
    public unsafe partial struct StdBlock24Part45
        {
        public int GetAt (uint a0) { return default; }
        public int GetSize () { return default; }
        }
    }
public unsafe partial class DgnPlatformNativeModule
    {
    public static int DgnECEnablerGetProviderId (int a0) { return default; }
    public static int gei (int a0, global::Bentley.DgnPlatform.DgnDocument* a1, global::Bentley.DgnPlatform.DgnDocumentManager.DeleteOptions a2) { return default; }
    public static int hwg (int a0) { return default; }
    public static void hwh (int a0) { }
    public static void hwl (int a0, bool a1) { }
    public static void hwm (int a0) { }
    public static void hwn (int a0, bool a1) { }
    public static void hwo (int a0, int a1, bool a2) { }
    public static bool hwp (int a0) { return default; }
    public static void hwq (int a0) { }
    public static void hwr (int a0) { }
    public static void hws (int a0, bool a1) { }
    public static bool hwt (int a0) { return default; }
    public static bool hwu (int a0) { return default; }
    public static bool hwv (int a0) { return default; }
    public static bool MaterialManager_PalettePersistenceRequiresFlush (int a0, global::Bentley.DgnPlatform.PaletteInfo* a1) { return default; }
    public static global::Bentley.DgnPlatform.NativeTreeNodeHandle* NativeTreeNodeHandle_Construct (global::Bentley.DgnPlatform.NativeTreeNodeHandle* a0, int a1) { return default; }
    }
public unsafe partial class DgnPlatformNativeModule
    {
    public static void AddAllColorIndices (global::Bentley.DgnPlatform.MaterialColorMask* a0) { }
    public static global::BentleyStatus AddColor (global::Bentley.DgnPlatform.MaterialColorMask* a0, uint a1, global::Bentley.DgnPlatform.DgnFile* a2) { return default; }
    public static void AddColorMask (global::Bentley.DgnPlatform.MaterialColorMask* a0, global::Bentley.DgnPlatform.MaterialColorMask* a1) { }
    public static global::Bentley.DgnPlatform.MaterialFur* AddFur (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static void AddToModel (global::Bentley.DgnPlatform.EditElementHandle* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { }
    public static global::Bentley.DgnPlatform.DgnAttachment* AsDgnAttachmentP (global::Bentley.DgnPlatform.DgnModelRef* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnModel* AsDgnModelP (global::Bentley.DgnPlatform.DgnModelRef* a0) { return default; }
    public static bool* At (global::Bentley.bentley_containers.BoolVector* a0, uint a1) { return default; }
    public static byte* At (global::Bentley.bentley_containers.ByteVector* a0, uint a1) { return default; }
    public static int* At (global::Bentley.bentley_containers.IntVector* a0, uint a1) { return default; }
    public static uint* At (global::Bentley.bentley_containers.SizeVector* a0, uint a1) { return default; }
    public static bool ContainsAllColorIndices (global::Bentley.DgnPlatform.MaterialColorMask* a0) { return default; }
    public static bool ContainsColor (global::Bentley.DgnPlatform.MaterialColorMask* a0, uint a1, global::Bentley.DgnPlatform.DgnFile* a2) { return default; }
    public static void Copy (global::Bentley.DgnPlatform.Material* a0, global::Bentley.DgnPlatform.Material* a1) { }
    public static void Copy (global::Bentley.DgnPlatform.MaterialAssignment* a0, global::Bentley.DgnPlatform.MaterialAssignment* a1) { }
    public static void Copy (global::Bentley.DgnPlatform.MaterialColorMask* a0, global::Bentley.DgnPlatform.MaterialColorMask* a1) { }
    public static void Copy (global::Bentley.DgnPlatform.MaterialSettings* a0, global::Bentley.DgnPlatform.MaterialSettings* a1) { }
    public static void Delete (void* a0, int a1) { }
    public static void DeleteFur (global::Bentley.DgnPlatform.MaterialSettings* a0) { }
    public static void DeletePresetData (global::Bentley.DgnPlatform.MaterialSettings* a0) { }
    public static int FillSectionCache (global::Bentley.DgnPlatform.EditElementHandle* a0) { return default; }
    public static global::Bentley.DgnPlatform.Caret* Get (global::Bentley.DgnPlatform.CaretPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.Caret**)a0; }
    public static global::Bentley.DgnPlatform.DgnColorMap* Get (global::Bentley.DgnPlatform.DgnColorMapPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.DgnColorMap**)a0; }
    public static global::Bentley.DgnPlatform.DgnDocumentMoniker* Get (global::Bentley.DgnPlatform.DgnDocumentMonikerPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.DgnDocumentMoniker**)a0; }
    public static global::Bentley.DgnPlatform.DgnDocument* Get (global::Bentley.DgnPlatform.DgnDocumentPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.DgnDocument**)a0; }
    public static global::Bentley.DgnPlatform.DgnFolderMoniker* Get (global::Bentley.DgnPlatform.DgnFolderMonikerPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.DgnFolderMoniker**)a0; }
    public static global::Bentley.DgnPlatform.DgnFontList* Get (global::Bentley.DgnPlatform.DgnFontListPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.DgnFontList**)a0; }
    public static global::Bentley.DgnPlatform.DgnTextStyle* Get (global::Bentley.DgnPlatform.DgnTextStylePtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.DgnTextStyle**)a0; }
    public static global::Bentley.DgnPlatform.DimensionStyle* Get (global::Bentley.DgnPlatform.DimensionStylePtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.DimensionStyle**)a0; }
    public static global::Bentley.DgnPlatform.DimStylePropMask* Get (global::Bentley.DgnPlatform.DimStylePropMaskPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.DimStylePropMask**)a0; }
    public static global::Bentley.DgnPlatform.DisplayPath* Get (global::Bentley.DgnPlatform.DisplayPathPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.DisplayPath**)a0; }
    public static void* Get (global::Bentley.DgnPlatform.DisplayStylePtr* a0) { return default; }
    public static global::Bentley.DgnPlatform.IAuxCoordSys* Get (global::Bentley.DgnPlatform.IAuxCoordSysPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.IAuxCoordSys**)a0; }
    public static global::Bentley.DgnPlatform.IndentationData* Get (global::Bentley.DgnPlatform.IndentationDataPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.IndentationData**)a0; }
    public static global::Bentley.DgnPlatform.LsCompoundComponent* Get (global::Bentley.DgnPlatform.LsCompoundComponentPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.LsCompoundComponent**)a0; }
    public static global::Bentley.DgnPlatform.LsInternalComponent* Get (global::Bentley.DgnPlatform.LsInternalComponentPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.LsInternalComponent**)a0; }
    public static global::Bentley.DgnPlatform.LsPointComponent* Get (global::Bentley.DgnPlatform.LsPointComponentPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.LsPointComponent**)a0; }
    public static global::Bentley.DgnPlatform.LsResourceFileMap* Get (global::Bentley.DgnPlatform.LsResourceFileMapPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.LsResourceFileMap**)a0; }
    public static global::Bentley.DgnPlatform.LsStrokePatternComponent* Get (global::Bentley.DgnPlatform.LsStrokePatternComponentPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.LsStrokePatternComponent**)a0; }
    public static global::Bentley.DgnPlatform.LsSymbolComponent* Get (global::Bentley.DgnPlatform.LsSymbolComponentPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.LsSymbolComponent**)a0; }
    public static global::Bentley.DgnPlatform.LsSymbolGraphicsCreator* Get (global::Bentley.DgnPlatform.LsSymbolGraphicsCreatorPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.LsSymbolGraphicsCreator**)a0; }
    public static global::Bentley.DgnPlatform.MultilinePoint* Get (global::Bentley.DgnPlatform.MultilinePointPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.MultilinePoint**)a0; }
    public static global::Bentley.DgnPlatform.MultilineProfile* Get (global::Bentley.DgnPlatform.MultilineProfilePtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.MultilineProfile**)a0; }
    public static global::Bentley.DgnPlatform.MultilineStylePropMask* Get (global::Bentley.DgnPlatform.MultilineStylePropMaskPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.MultilineStylePropMask**)a0; }
    public static global::Bentley.DgnPlatform.MultilineStyle* Get (global::Bentley.DgnPlatform.MultilineStylePtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.MultilineStyle**)a0; }
    public static global::Bentley.DgnPlatform.NamedGroupCollection* Get (global::Bentley.DgnPlatform.NamedGroupCollectionPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.NamedGroupCollection**)a0; }
    public static global::Bentley.DgnPlatform.NamedGroup* Get (global::Bentley.DgnPlatform.NamedGroupPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.NamedGroup**)a0; }
    public static global::Bentley.DgnPlatform.NamedView* Get (global::Bentley.DgnPlatform.NamedViewPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.NamedView**)a0; }
    public static global::Bentley.DgnPlatform.ParagraphProperties* Get (global::Bentley.DgnPlatform.ParagraphPropertiesPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.ParagraphProperties**)a0; }
    public static global::Bentley.DgnPlatform.RunProperties* Get (global::Bentley.DgnPlatform.RunPropertiesPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.RunProperties**)a0; }
    public static global::Bentley.DgnPlatform.TextBlockProperties* Get (global::Bentley.DgnPlatform.TextBlockPropertiesPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.TextBlockProperties**)a0; }
    public static global::Bentley.DgnPlatform.TextBlock* Get (global::Bentley.DgnPlatform.TextBlockPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.TextBlock**)a0; }
    public static global::Bentley.DgnPlatform.TextStringProperties* Get (global::Bentley.DgnPlatform.TextStringPropertiesPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.TextStringProperties**)a0; }
    public static global::Bentley.DgnPlatform.TextString* Get (global::Bentley.DgnPlatform.TextStringPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.TextString**)a0; }
    public static global::Bentley.DgnPlatform.TextStylePropertyMask* Get (global::Bentley.DgnPlatform.TextStylePropertyMaskPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.TextStylePropertyMask**)a0; }
    public static global::Bentley.DgnPlatform.ViewGroup* Get (global::Bentley.DgnPlatform.ViewGroupPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.ViewGroup**)a0; }
    public static global::Bentley.DgnPlatform.ViewInfo* Get (global::Bentley.DgnPlatform.ViewInfoPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.ViewInfo**)a0; }
    public static global::Bentley.DgnPlatform.ViewPortInfo* Get (global::Bentley.DgnPlatform.ViewPortInfoPtr* a0) { return null == a0 ? null : *(global::Bentley.DgnPlatform.ViewPortInfo**)a0; }
    public static double GetAbsorptionDistance (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static double GetAdaptationFromWardScale (double a0) { return default; }
    public static double GetAmbientIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static double GetAnisotropyAmount (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static int GetBackFaceCulling (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static global::Bentley.RgbFactor GetBaseColor (global::Bentley.DgnPlatform.MaterialSettings* a0) { return TripleColor (a0, "BaseColor"); }
    public static bool GetBlurReflections (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool GetBlurRefractions (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool GetCastsShadows (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static double GetClearcoatAmount (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static global::Bentley.DgnPlatform.MaterialColorMask* GetColorMask (global::Bentley.DgnPlatform.MaterialAssignment* a0) { return default; }
    public static char* GetCutSectionMaterialName (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static global::Bentley.DgnPlatform.PaletteInfo* GetCutSectionMaterialPalette (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static double GetDiffuseIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static double GetDispersionAmount (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static double GetDisplacementDistanceInMillimeters (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static double GetDissolveAmount (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static global::Bentley.RgbFactor GetExitColor (global::Bentley.DgnPlatform.MaterialSettings* a0) { return TripleColor (a0, "ExitColor"); }
    public static double GetFinishScale (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static double GetFrontWeightingAmount (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static global::Bentley.DgnPlatform.MaterialFur* GetFur (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static global::Bentley.RgbFactor GetGlowColor (global::Bentley.DgnPlatform.MaterialSettings* a0) { return TripleColor (a0, "GlowColor"); }
    public static double GetGlowIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool GetHasCustomSpecular (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static char* GetLevelName (global::Bentley.DgnPlatform.MaterialAssignment* a0) { return default; }
    public static bool GetLockEfficiency (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool GetLockFinishAndSpecular (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool GetLockFresnelToReflect (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool GetLockRefractionRoughnessToFinish (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool GetLockSpecularAndBase (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool GetLockSpecularAndReflect (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static global::ManagedSingletonsImpl* GetManagedSingletons () { return ManagedSingletonsImpl.Instance; }
    public static global::Bentley.DgnPlatform.MaterialMapCollection* GetMaps (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static char* GetName (global::Bentley.DgnPlatform.Material* a0) { return default; }
    public static global::Bentley.DgnPlatform.PaletteInfo* GetPalette (global::Bentley.DgnPlatform.Material* a0) { return default; }
    public static uint GetPresetDataSize (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static global::Bentley.RgbFactor GetReflectColor (global::Bentley.DgnPlatform.MaterialSettings* a0) { return TripleColor (a0, "ReflectColor"); }
    public static double GetReflectIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static double GetReflectionFresnel (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static int GetReflectionRays (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static double GetRefractIndex (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static int GetRefractionRays (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static double GetRefractionRoughness (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static global::Bentley.DgnPlatform.LsResourceType GetResourceType (global::Bentley.DgnPlatform.LsComponent* a0) { return default; }
    public static double GetScatterDistance (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static global::Bentley.DgnPlatform.MaterialSettings* GetSettings (global::Bentley.DgnPlatform.Material* a0) { return default; }
    public static global::Bentley.DgnPlatform.MaterialShaderCollection* GetShaders (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static void* GetSize (global::Bentley.DgnPlatform.MaterialPreview* a0) { return default; }
    public static global::Bentley.RgbFactor GetSpecularColor (global::Bentley.DgnPlatform.MaterialSettings* a0) { return TripleColor (a0, "SpecularColor"); }
    public static double GetSpecularIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static int GetSubsurfaceSamples (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static global::Bentley.RgbFactor GetTranslucencyColor (global::Bentley.DgnPlatform.MaterialSettings* a0) { return TripleColor (a0, "TranslucencyColor"); }
    public static double GetTranslucencyScale (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static global::Bentley.RgbFactor GetTransmitColor (global::Bentley.DgnPlatform.MaterialSettings* a0) { return TripleColor (a0, "TransmitColor"); }
    public static double GetTransmitIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool GetUseCutSectionMaterial (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool HasBaseColor (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool HasDiffuseIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool HasExitColor (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool HasFinishScale (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool HasGlowColor (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool HasReflectColor (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool HasReflectIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool HasRefractIndex (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool HasSpecularColor (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool HasSpecularIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool HasTranslucencyColor (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool HasTransmitColor (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool HasTransmitIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static bool ImportMethod1 (global::Bentley.DgnPlatform.TextBlock* a0) { return default; }
    public static void ImportMethod1 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { }
    public static void ImportMethod10 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { }
    public static void ImportMethod11 (global::Bentley.DgnPlatform.TextBlock* a0) { }
    public static bool ImportMethod11 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { return default; }
    public static void ImportMethod12 (global::Bentley.DgnPlatform.TextBlock* a0, global::Bentley.DgnPlatform.RunProperties* a1) { }
    public static bool ImportMethod12 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { return default; }
    public static global::Bentley.DgnPlatform.RunProperties* ImportMethod13 (global::Bentley.DgnPlatform.TextBlock* a0) { return default; }
    public static bool ImportMethod13 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { return default; }
    public static void ImportMethod14 (global::Bentley.DgnPlatform.TextBlock* a0, global::Bentley.DgnPlatform.ParagraphProperties* a1) { }
    public static bool ImportMethod14 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { return default; }
    public static global::Bentley.DgnPlatform.ParagraphProperties* ImportMethod15 (global::Bentley.DgnPlatform.TextBlock* a0) { return default; }
    public static bool ImportMethod15 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { return default; }
    public static global::Bentley.DgnPlatform.TextBlockProperties* ImportMethod16 (global::Bentley.DgnPlatform.TextBlock* a0) { return default; }
    public static bool ImportMethod16 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnModel* ImportMethod17 (global::Bentley.DgnPlatform.TextBlock* a0) { return default; }
    public static void ImportMethod17 (global::Bentley.DgnPlatform.TextBlockProperties* a0, bool a1) { }
    public static void ImportMethod18 (global::Bentley.DgnPlatform.TextBlock* a0, global::Bentley.DgnPlatform.TextBlockProperties* a1) { }
    public static uint ImportMethod18 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { return default; }
    public static void ImportMethod19 (global::Bentley.DgnPlatform.TextBlockProperties* a0, uint a1) { }
    public static void ImportMethod2 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { }
    public static void ImportMethod20 (global::Bentley.DgnPlatform.TextBlock* a0, global::Bentley.DgnPlatform.Caret* a1) { }
    public static void ImportMethod20 (global::Bentley.DgnPlatform.TextBlockProperties* a0, double a1) { }
    public static void ImportMethod21 (global::Bentley.DgnPlatform.TextBlock* a0, global::Bentley.DgnPlatform.Caret* a1) { }
    public static double ImportMethod21 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { return default; }
    public static void ImportMethod22 (global::Bentley.DgnPlatform.TextBlock* a0, global::Bentley.DgnPlatform.Caret* a1) { }
    public static double ImportMethod22 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { return default; }
    public static bool ImportMethod23 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { return default; }
    public static void ImportMethod24 (global::Bentley.DgnPlatform.TextBlockProperties* a0, double a1) { }
    public static global::Bentley.DgnPlatform.IDgnTextStyleApplyable* ImportMethod25 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { return default; }
    public static void ImportMethod26 (global::Bentley.DgnPlatform.TextBlock* a0) { }
    public static global::Bentley.DgnPlatform.DgnModel* ImportMethod26 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { return default; }
    public static void ImportMethod27 (global::Bentley.DgnPlatform.TextBlock* a0) { }
    public static void ImportMethod28 (global::Bentley.DgnPlatform.TextBlock* a0) { }
    public static void ImportMethod3 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { }
    public static bool ImportMethod4 (global::Bentley.DgnPlatform.TextBlock* a0) { return default; }
    public static void ImportMethod4 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { }
    public static void ImportMethod5 (global::Bentley.DgnPlatform.TextBlockProperties* a0, bool a1) { }
    public static void ImportMethod6 (global::Bentley.DgnPlatform.TextBlockProperties* a0, bool a1) { }
    public static void ImportMethod7 (global::Bentley.DgnPlatform.TextBlockProperties* a0, bool a1) { }
    public static bool ImportMethod8 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { return default; }
    public static bool ImportMethod9 (global::Bentley.DgnPlatform.TextBlockProperties* a0) { return default; }
    public static void InitDefaults (global::Bentley.DgnPlatform.Material* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { }
    public static void InitDefaults (global::Bentley.DgnPlatform.MaterialColorMask* a0) { }
    public static void InitDefaults (global::Bentley.DgnPlatform.MaterialSettings* a0) { }
    public static void InitializeDefaults (global::Bentley.DgnPlatform.MaterialAssignment* a0) { }
    public static bool IsEmpty (global::Bentley.DgnPlatform.MaterialColorMask* a0) { return default; }
    public static bool IsValid (global::Bentley.DgnPlatform.DgnColorMapPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.DgnDocumentMonikerPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.DgnFolderMonikerPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.DgnFontListPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.DgnTextStylePtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.DimensionStylePtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.DimStylePropMaskPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.DisplayPathPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.IAuxCoordSysPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.IndentationDataPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.LsCompoundComponentPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.LsInternalComponentPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.LsPointComponentPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.LsResourceFileMapPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.LsStrokePatternComponentPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.LsSymbolGraphicsCreatorPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.MultilinePointPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.MultilineProfilePtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.MultilineStylePropMaskPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.MultilineStylePtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.NamedGroupCollectionPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.NamedGroupPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.NamedViewPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.ParagraphPropertiesPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.RunPropertiesPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.TextBlockPropertiesPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.TextStringPropertiesPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.TextStylePropertyMaskPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.ViewInfoPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsValid (global::Bentley.DgnPlatform.ViewPortInfoPtr* a0) { return null != a0 && null != *(void**)a0; }
    public static bool IsVisible (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    public static global::Bentley.DgnPlatform.LxoProcedure* MaterialMapLayerAddLxoProcedure (global::Bentley.DgnPlatform.MaterialMapLayer* a0, global::Bentley.DgnPlatform.LxoProcedure.ProcedureType a1) { return default; }
    public static void MaterialMapLayerClearLxoProcedure (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { }
    public static void MaterialMapLayerClearTextureReplicator (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { }
    public static void MaterialMapLayerCopyFrom (global::Bentley.DgnPlatform.MaterialMapLayer* a0, global::Bentley.DgnPlatform.MaterialMapLayer* a1) { }
    public static bool MaterialMapLayerEqual (global::Bentley.DgnPlatform.MaterialMapLayer* a0, global::Bentley.DgnPlatform.MaterialMapLayer* a1) { return default; }
    public static double MaterialMapLayerGetAntialiasStrength (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static bool MaterialMapLayerGetEnabled (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static int MaterialMapLayerGetFilterType (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static bool MaterialMapLayerGetFlipU (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static bool MaterialMapLayerGetFlipV (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static double MaterialMapLayerGetGamma (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static double MaterialMapLayerGetHighValue (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static bool MaterialMapLayerGetIsAntialiasing (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static bool MaterialMapLayerGetIsBackgroundTransparent (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static bool MaterialMapLayerGetIsCapped (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static bool MaterialMapLayerGetIsInverted (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static bool MaterialMapLayerGetIsProjectionLocked (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static bool MaterialMapLayerGetIsSnappable (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static bool MaterialMapLayerGetLockSize (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static double MaterialMapLayerGetLowValue (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static global::Bentley.DgnPlatform.LxoProcedure* MaterialMapLayerGetLxoProcedure (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static double MaterialMapLayerGetMinimumSpot (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static bool MaterialMapLayerGetMirrorU (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static bool MaterialMapLayerGetMirrorV (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static int MaterialMapLayerGetMode (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static global::Bentley.DPoint3d* MaterialMapLayerGetOffset (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return TriplePoint (a0, "Offset"); }
    public static double MaterialMapLayerGetOpacity (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static global::Bentley.RgbFactor MaterialMapLayerGetOperatorColorValue (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return TripleColor (a0, "OperatorColorValue"); }
    public static double MaterialMapLayerGetOperatorDoubleValue (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static char* MaterialMapLayerGetOperatorStringValue (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static bool MaterialMapLayerGetRepeatU (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static bool MaterialMapLayerGetRepeatV (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static double MaterialMapLayerGetRotation (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static global::Bentley.DPoint3d* MaterialMapLayerGetScale (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return TriplePoint (a0, "Scale"); }
    public static int MaterialMapLayerGetType (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static int MaterialMapLayerGetUnits (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static bool MaterialMapLayerGetUseCellColors (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { return default; }
    public static void MaterialMapLayerInitDefaults (global::Bentley.DgnPlatform.MaterialMapLayer* a0) { }
    public static void MaterialMapLayerSetAntialiasStrength (global::Bentley.DgnPlatform.MaterialMapLayer* a0, double a1) { }
    public static void MaterialMapLayerSetEnabled (global::Bentley.DgnPlatform.MaterialMapLayer* a0, bool a1) { }
    public static void MaterialMapLayerSetFilterType (global::Bentley.DgnPlatform.MaterialMapLayer* a0, global::Bentley.DgnPlatform.MaterialMapLayer.TextureFilterType a1) { }
    public static void MaterialMapLayerSetFlipU (global::Bentley.DgnPlatform.MaterialMapLayer* a0, bool a1) { }
    public static void MaterialMapLayerSetFlipV (global::Bentley.DgnPlatform.MaterialMapLayer* a0, bool a1) { }
    public static void MaterialMapLayerSetGamma (global::Bentley.DgnPlatform.MaterialMapLayer* a0, double a1) { }
    public static void MaterialMapLayerSetHighValue (global::Bentley.DgnPlatform.MaterialMapLayer* a0, double a1) { }
    public static void MaterialMapLayerSetIsAntialiasing (global::Bentley.DgnPlatform.MaterialMapLayer* a0, bool a1) { }
    public static void MaterialMapLayerSetIsBackgroundTransparent (global::Bentley.DgnPlatform.MaterialMapLayer* a0, bool a1) { }
    public static void MaterialMapLayerSetIsCapped (global::Bentley.DgnPlatform.MaterialMapLayer* a0, bool a1) { }
    public static void MaterialMapLayerSetIsInverted (global::Bentley.DgnPlatform.MaterialMapLayer* a0, bool a1) { }
    public static void MaterialMapLayerSetIsProjectionLocked (global::Bentley.DgnPlatform.MaterialMapLayer* a0, bool a1) { }
    public static void MaterialMapLayerSetIsSnappable (global::Bentley.DgnPlatform.MaterialMapLayer* a0, bool a1) { }
    public static void MaterialMapLayerSetLockSize (global::Bentley.DgnPlatform.MaterialMapLayer* a0, bool a1) { }
    public static void MaterialMapLayerSetLowValue (global::Bentley.DgnPlatform.MaterialMapLayer* a0, double a1) { }
    public static void MaterialMapLayerSetMinimumSpot (global::Bentley.DgnPlatform.MaterialMapLayer* a0, double a1) { }
    public static void MaterialMapLayerSetMirrorU (global::Bentley.DgnPlatform.MaterialMapLayer* a0, bool a1) { }
    public static void MaterialMapLayerSetMirrorV (global::Bentley.DgnPlatform.MaterialMapLayer* a0, bool a1) { }
    public static void MaterialMapLayerSetOpacity (global::Bentley.DgnPlatform.MaterialMapLayer* a0, double a1) { }
    public static void MaterialMapLayerSetOperatorDoubleValue (global::Bentley.DgnPlatform.MaterialMapLayer* a0, double a1) { }
    public static void MaterialMapLayerSetRepeatU (global::Bentley.DgnPlatform.MaterialMapLayer* a0, bool a1) { }
    public static void MaterialMapLayerSetRepeatV (global::Bentley.DgnPlatform.MaterialMapLayer* a0, bool a1) { }
    public static void MaterialMapLayerSetRotation (global::Bentley.DgnPlatform.MaterialMapLayer* a0, double a1) { }
    public static void MaterialMapLayerSetType (global::Bentley.DgnPlatform.MaterialMapLayer* a0, global::Bentley.DgnPlatform.MaterialMapLayer.LayerType a1) { }
    public static void MaterialMapLayerSetUseCellColors (global::Bentley.DgnPlatform.MaterialMapLayer* a0, bool a1) { }
    public static void ModelInfo_Dispose (global::Bentley.DgnPlatform.ModelInfo* a0) { }
    public static void ModelInfo_DisposeFinalize (global::Bentley.DgnPlatform.ModelInfo* a0) { }
    public static bool ModelInfo_Get3d (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static int ModelInfo_GetAngularMode (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static int ModelInfo_GetAngularPrecision (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static double ModelInfo_GetAnnotationScale (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static double ModelInfo_GetAzimuth (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static int ModelInfo_GetCellType (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static sbyte* ModelInfo_GetDefaultRefLogical (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static sbyte* ModelInfo_GetDescription (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static double ModelInfo_GetDirectionBaseDir (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static bool ModelInfo_GetDirectionClockwise (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static global::Bentley.DPoint3d* ModelInfo_GetGlobalOrigin (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static double ModelInfo_GetGridAngle (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static global::Bentley.DPoint2d* ModelInfo_GetGridBase (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static double ModelInfo_GetGridRatio (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static uint ModelInfo_GetGridsPerRef (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static bool ModelInfo_GetIsAutoUpdateFieldsOn (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static bool ModelInfo_GetIsDrawMasterModelLastOn (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static bool ModelInfo_GetIsMarkup (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static int ModelInfo_GetIsoPlane (global::Bentley.DgnPlatform.ModelInfo* a0) { return Bentley.DgnPlatform.Store.NativeBag.Get<int> (a0, "IsoPlane"); }
    public static int ModelInfo_GetLinearPrecisionMode (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static int ModelInfo_GetLinearUnitMode (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static double ModelInfo_GetLineStyleScale (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static global::Bentley.DgnPlatform.UnitDefinition* ModelInfo_GetMasterUnit (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static int ModelInfo_GetModelLineStyleScaleMode (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static int ModelInfo_GetModelType (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static sbyte* ModelInfo_GetName (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static bool ModelInfo_GetPropagateAnnotationScale (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static double ModelInfo_GetRoundOffRatio (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static double ModelInfo_GetRoundOffUnit (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static global::Bentley.DgnPlatform.SheetDef* ModelInfo_GetSheetDefinition (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static double ModelInfo_GetSolidExtent (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static global::Bentley.DgnPlatform.UnitDefinition* ModelInfo_GetStorageUnit (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static global::Bentley.DgnPlatform.UnitDefinition* ModelInfo_GetSubUnit (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static double ModelInfo_GetTransparency (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static bool ModelInfo_GetTreatAs3d (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static double ModelInfo_GetUOR_per_Grid (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static double ModelInfo_GetUOR_per_Master (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static double ModelInfo_GetUOR_per_Meter (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static double ModelInfo_GetUOR_per_StorageUnit (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static double ModelInfo_GetUOR_per_Sub (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static bool ModelInfo_HasSameName (global::Bentley.DgnPlatform.ModelInfo* a0, global::Bentley.DgnPlatform.ModelInfo* a1) { return default; }
    public static bool ModelInfo_IsAcsLocked (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static bool ModelInfo_IsAnnotationCell (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static bool ModelInfo_IsEqual (global::Bentley.DgnPlatform.ModelInfo* a0, global::Bentley.DgnPlatform.ModelInfo* a1) { return default; }
    public static bool ModelInfo_IsGridLocked (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static bool ModelInfo_IsHidden (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static bool ModelInfo_IsInCellList (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static bool ModelInfo_IsIsoGridOn (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static bool ModelInfo_IsIsoLocked (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static bool ModelInfo_IsNameCharValid (char a0) { return default; }
    public static bool ModelInfo_IsUnitLocked (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static bool ModelInfo_IsUseAnnotationScaleOn (global::Bentley.DgnPlatform.ModelInfo* a0) { return default; }
    public static void ModelInfo_Set3d (global::Bentley.DgnPlatform.ModelInfo* a0, bool a1) { }
    public static void ModelInfo_SetAnnotationScaleFactor (global::Bentley.DgnPlatform.ModelInfo* a0, double a1) { }
    public static void ModelInfo_SetAzimuth (global::Bentley.DgnPlatform.ModelInfo* a0, double a1) { }
    public static void ModelInfo_SetDirectionBaseDir (global::Bentley.DgnPlatform.ModelInfo* a0, double a1) { }
    public static void ModelInfo_SetDirectionClockwise (global::Bentley.DgnPlatform.ModelInfo* a0, bool a1) { }
    public static void ModelInfo_SetIsAcsLocked (global::Bentley.DgnPlatform.ModelInfo* a0, bool a1) { }
    public static void ModelInfo_SetIsAnnotationCell (global::Bentley.DgnPlatform.ModelInfo* a0, bool a1) { }
    public static void ModelInfo_SetIsAutoUpdateFieldsOn (global::Bentley.DgnPlatform.ModelInfo* a0, bool a1) { }
    public static void ModelInfo_SetIsDrawMasterModelLastOn (global::Bentley.DgnPlatform.ModelInfo* a0, bool a1) { }
    public static void ModelInfo_SetIsGridLocked (global::Bentley.DgnPlatform.ModelInfo* a0, bool a1) { }
    public static void ModelInfo_SetIsHidden (global::Bentley.DgnPlatform.ModelInfo* a0, bool a1) { }
    public static void ModelInfo_SetIsInCellList (global::Bentley.DgnPlatform.ModelInfo* a0, bool a1) { }
    public static void ModelInfo_SetIsIsoGridOn (global::Bentley.DgnPlatform.ModelInfo* a0, bool a1) { }
    public static void ModelInfo_SetIsIsoLocked (global::Bentley.DgnPlatform.ModelInfo* a0, bool a1) { }
    public static void ModelInfo_SetIsMarkup (global::Bentley.DgnPlatform.ModelInfo* a0, bool a1) { }
    public static void ModelInfo_SetIsUnitLocked (global::Bentley.DgnPlatform.ModelInfo* a0, bool a1) { }
    public static void ModelInfo_SetIsUseAnnotationScaleOn (global::Bentley.DgnPlatform.ModelInfo* a0, bool a1) { }
    public static void ModelInfo_SetLinearPrecision (global::Bentley.DgnPlatform.ModelInfo* a0, global::Bentley.PrecisionFormat a1) { }
    public static void ModelInfo_SetLineStyleScale (global::Bentley.DgnPlatform.ModelInfo* a0, double a1) { }
    public static void ModelInfo_SetPropagateAnnotationScale (global::Bentley.DgnPlatform.ModelInfo* a0, bool a1) { }
    public static void ModelInfo_SetSolidExtent (global::Bentley.DgnPlatform.ModelInfo* a0, double a1) { }
    public static void ModelInfo_SetTransparency (global::Bentley.DgnPlatform.ModelInfo* a0, double a1) { }
    public static void ModelInfo_SetUOR_per_StorageUnit (global::Bentley.DgnPlatform.ModelInfo* a0, double a1) { }
    public static int NamedView_ConvertToFile (global::Bentley.DgnPlatform.NamedView* a0, global::Bentley.DgnPlatform.DgnFile* a1) { return default; }
    public static void NamedView_CopySettingsFromSeedView (global::Bentley.DgnPlatform.NamedView* a0, global::Bentley.DgnPlatform.NamedView* a1) { }
    public static int NamedView_DeleteFromFile (global::Bentley.DgnPlatform.NamedView* a0) { return default; }
    public static void NamedView_Dispose (global::Bentley.DgnPlatform.NamedView* a0) { }
    public static void NamedView_DisposeFinalize (global::Bentley.DgnPlatform.NamedView* a0) { }
    public static char* NamedView_GetDescription (global::Bentley.DgnPlatform.NamedView* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnFile* NamedView_GetDgnFile (global::Bentley.DgnPlatform.NamedView* a0) { return default; }
    public static global::Bentley.DgnPlatform.ElementRefBase* NamedView_GetElement (global::Bentley.DgnPlatform.NamedView* a0) { return default; }
    public static ulong NamedView_GetElementId (global::Bentley.DgnPlatform.NamedView* a0) { return default; }
    public static sbyte* NamedView_GetIcon (global::Bentley.DgnPlatform.NamedView* a0) { return default; }
    public static char* NamedView_GetName (global::Bentley.DgnPlatform.NamedView* a0) { return default; }
    public static char* NamedView_GetNameSpace (global::Bentley.DgnPlatform.NamedView* a0) { return default; }
    public static int NamedView_GetViewGraphicsType (global::Bentley.DgnPlatform.NamedView* a0) { return default; }
    public static global::Bentley.DgnPlatform.ViewInfo* NamedView_GetViewInfo (global::Bentley.DgnPlatform.NamedView* a0) { return default; }
    public static global::Bentley.DgnPlatform.ViewPortInfo* NamedView_GetViewportInformation (global::Bentley.DgnPlatform.NamedView* a0) { return default; }
    public static int NamedView_WriteToFile (global::Bentley.DgnPlatform.NamedView* a0) { return default; }
    public static uint NamedViewCollection_Size (global::Bentley.DgnPlatform.NamedViewCollection* a0) { return default; }
    public static bool NamedViewPropMask_AnyBitSet (global::Bentley.DgnPlatform.NamedViewPropMask* a0) { return default; }
    public static void NamedViewPropMask_CopyFrom (global::Bentley.DgnPlatform.NamedViewPropMask* a0, global::Bentley.DgnPlatform.NamedViewPropMask* a1) { }
    public static void NamedViewPropMask_Dispose (global::Bentley.DgnPlatform.NamedViewPropMask* a0) { }
    public static void NamedViewPropMask_DisposeFinalize (global::Bentley.DgnPlatform.NamedViewPropMask* a0) { }
    public static void NamedViewPropMask_Dump (global::Bentley.DgnPlatform.NamedViewPropMask* a0) { }
    public static void PaletteInfoCopy (global::Bentley.DgnPlatform.PaletteInfo* a0, global::Bentley.DgnPlatform.PaletteInfo* a1) { }
    public static bool PaletteInfoEqual (global::Bentley.DgnPlatform.PaletteInfo* a0, global::Bentley.DgnPlatform.PaletteInfo* a1, bool a2) { return default; }
    public static global::Bentley.DgnPlatform.DgnDocumentMoniker* PaletteInfoGetLibrary (global::Bentley.DgnPlatform.PaletteInfo* a0) { return default; }
    public static char* PaletteInfoGetName (global::Bentley.DgnPlatform.PaletteInfo* a0) { return default; }
    public static global::Bentley.DgnPlatform.DgnDocumentMoniker* PaletteInfoGetSource (global::Bentley.DgnPlatform.PaletteInfo* a0) { return default; }
    public static int PaletteInfoGetType (global::Bentley.DgnPlatform.PaletteInfo* a0) { return default; }
    public static void PaletteInfoSetLibrary (global::Bentley.DgnPlatform.PaletteInfo* a0, global::Bentley.DgnPlatform.DgnDocumentMoniker* a1) { }
    public static void PaletteInfoSetSource (global::Bentley.DgnPlatform.PaletteInfo* a0, global::Bentley.DgnPlatform.DgnDocumentMoniker* a1) { }
    public static void PaletteInfoSetType (global::Bentley.DgnPlatform.PaletteInfo* a0, global::Bentley.DgnPlatform.PaletteInfo.PaletteType a1) { }
    public static int PCValidateDataStatus () { return default; }
    public static void RemoveColor (global::Bentley.DgnPlatform.MaterialColorMask* a0, uint a1, global::Bentley.DgnPlatform.DgnFile* a2) { }
    public static void RemoveColorMask (global::Bentley.DgnPlatform.MaterialColorMask* a0, global::Bentley.DgnPlatform.MaterialColorMask* a1) { }
    public static void SetAbsorptionDistance (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetAmbientIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetAnisotropyAmount (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetBackFaceCulling (global::Bentley.DgnPlatform.MaterialSettings* a0, global::Bentley.DgnPlatform.MaterialSettings.BackFaceCulling a1) { }
    public static void SetBlurReflections (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetBlurRefractions (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetCastsShadows (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetClearcoatAmount (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetDiffuseIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetDispersionAmount (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetDisplacementDistanceInMillimeters (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetDissolveAmount (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetFinishScale (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetFrontWeightingAmount (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetGlowIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetHasBaseColor (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetHasCustomSpecular (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetHasDiffuseIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetHasExitColor (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetHasFinishScale (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetHasGlowColor (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetHasReflectColor (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetHasReflectIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetHasRefractIndex (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetHasSpecularColor (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetHasSpecularIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetHasTranslucencyColor (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetHasTransmitColor (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetHasTransmitIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetIsVisible (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetLockEfficiency (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetLockFinishAndSpecular (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetLockFresnelToReflect (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetLockRefractionRoughnessToFinish (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetLockSpecularAndBase (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetLockSpecularAndReflect (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetMaterialElementId (global::Bentley.DgnPlatform.MaterialAssignment* a0, ulong a1) { }
    public static void SetModelRef (global::Bentley.DgnPlatform.Material* a0, global::Bentley.DgnPlatform.DgnModelRef* a1) { }
    public static void SetReflectIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetReflectionFresnel (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetReflectionRays (global::Bentley.DgnPlatform.MaterialSettings* a0, int a1) { }
    public static void SetRefractIndex (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetRefractionRays (global::Bentley.DgnPlatform.MaterialSettings* a0, int a1) { }
    public static void SetRefractionRoughness (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetScatterDistance (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetSpecularIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetSubsurfaceSamples (global::Bentley.DgnPlatform.MaterialSettings* a0, int a1) { }
    public static void SetTranslucencyScale (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetTransmitIntensity (global::Bentley.DgnPlatform.MaterialSettings* a0, double a1) { }
    public static void SetUseCutSectionMaterial (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static void SetUseFur (global::Bentley.DgnPlatform.MaterialSettings* a0, bool a1) { }
    public static int Size (global::Bentley.bentley_containers.BoolVector* a0) { return default; }
    public static int Size (global::Bentley.bentley_containers.ByteVector* a0) { return default; }
    public static int Size (global::Bentley.bentley_containers.ElementRefVector* a0) { return default; }
    public static int Size (global::Bentley.bentley_containers.IntVector* a0) { return default; }
    public static int Size (global::Bentley.bentley_containers.SizeVector* a0) { return default; }
    public static void SurfaceParticleGeneratorCopyFrom (global::Bentley.DgnPlatform.SurfaceParticleGenerator* a0, global::Bentley.DgnPlatform.SurfaceParticleGenerator* a1) { }
    public static bool SurfaceParticleGeneratorEqual (global::Bentley.DgnPlatform.SurfaceParticleGenerator* a0, global::Bentley.DgnPlatform.SurfaceParticleGenerator* a1) { return default; }
    public static double SurfaceParticleGeneratorGetAverageSpacingInMillimeters (global::Bentley.DgnPlatform.SurfaceParticleGenerator* a0) { return default; }
    public static uint SurfaceParticleGeneratorGetMaximumParticles (global::Bentley.DgnPlatform.SurfaceParticleGenerator* a0) { return default; }
    public static double SurfaceParticleGeneratorGetMinimumSpacingInMillimeters (global::Bentley.DgnPlatform.SurfaceParticleGenerator* a0) { return default; }
    public static double SurfaceParticleGeneratorGetParticleDensity (global::Bentley.DgnPlatform.SurfaceParticleGenerator* a0) { return default; }
    public static uint SurfaceParticleGeneratorGetRandomSeed (global::Bentley.DgnPlatform.SurfaceParticleGenerator* a0) { return default; }
    public static double SurfaceParticleGeneratorGetScaleFactor (global::Bentley.DgnPlatform.SurfaceParticleGenerator* a0) { return default; }
    public static void SurfaceParticleGeneratorInitDefaults (global::Bentley.DgnPlatform.SurfaceParticleGenerator* a0) { }
    public static void SurfaceParticleGeneratorSetAverageSpacingInMillimeters (global::Bentley.DgnPlatform.SurfaceParticleGenerator* a0, double a1) { }
    public static void SurfaceParticleGeneratorSetMaximumParticles (global::Bentley.DgnPlatform.SurfaceParticleGenerator* a0, uint a1) { }
    public static void SurfaceParticleGeneratorSetMinimumSpacingInMillimeters (global::Bentley.DgnPlatform.SurfaceParticleGenerator* a0, double a1) { }
    public static void SurfaceParticleGeneratorSetParticleDensity (global::Bentley.DgnPlatform.SurfaceParticleGenerator* a0, double a1) { }
    public static void SurfaceParticleGeneratorSetRandomSeed (global::Bentley.DgnPlatform.SurfaceParticleGenerator* a0, uint a1) { }
    public static void SurfaceParticleGeneratorSetScaleFactor (global::Bentley.DgnPlatform.SurfaceParticleGenerator* a0, double a1) { }
    public static global::Bentley.DgnPlatform.SurfaceParticleGenerator* TextureReplicatorAddSurfaceParticleGenerator (global::Bentley.DgnPlatform.TextureReplicator* a0) { return default; }
    public static void TextureReplicatorCopyFrom (global::Bentley.DgnPlatform.TextureReplicator* a0, global::Bentley.DgnPlatform.TextureReplicator* a1) { }
    public static void TextureReplicatorDeleteSurfaceParticleGenerator (global::Bentley.DgnPlatform.TextureReplicator* a0) { }
    public static bool TextureReplicatorEqual (global::Bentley.DgnPlatform.TextureReplicator* a0, global::Bentley.DgnPlatform.TextureReplicator* a1) { return default; }
    public static double TextureReplicatorGetFallOffBias (global::Bentley.DgnPlatform.TextureReplicator* a0) { return default; }
    public static double TextureReplicatorGetFallOffGain (global::Bentley.DgnPlatform.TextureReplicator* a0) { return default; }
    public static bool TextureReplicatorGetLocalNormalAttenuation (global::Bentley.DgnPlatform.TextureReplicator* a0) { return default; }
    public static bool TextureReplicatorGetLocalProjection (global::Bentley.DgnPlatform.TextureReplicator* a0) { return default; }
    public static double TextureReplicatorGetParticleSize (global::Bentley.DgnPlatform.TextureReplicator* a0) { return default; }
    public static double TextureReplicatorGetRandomRotation (global::Bentley.DgnPlatform.TextureReplicator* a0) { return default; }
    public static double TextureReplicatorGetRandomSize (global::Bentley.DgnPlatform.TextureReplicator* a0) { return default; }
    public static double TextureReplicatorGetRotation (global::Bentley.DgnPlatform.TextureReplicator* a0) { return default; }
    public static void TextureReplicatorInitDefaults (global::Bentley.DgnPlatform.TextureReplicator* a0) { }
    public static void TextureReplicatorSetFallOffBias (global::Bentley.DgnPlatform.TextureReplicator* a0, double a1) { }
    public static void TextureReplicatorSetFallOffGain (global::Bentley.DgnPlatform.TextureReplicator* a0, double a1) { }
    public static void TextureReplicatorSetLocalNormalAttenuation (global::Bentley.DgnPlatform.TextureReplicator* a0, bool a1) { }
    public static void TextureReplicatorSetLocalProjection (global::Bentley.DgnPlatform.TextureReplicator* a0, bool a1) { }
    public static void TextureReplicatorSetParticleSize (global::Bentley.DgnPlatform.TextureReplicator* a0, double a1) { }
    public static void TextureReplicatorSetRandomRotation (global::Bentley.DgnPlatform.TextureReplicator* a0, double a1) { }
    public static void TextureReplicatorSetRandomSize (global::Bentley.DgnPlatform.TextureReplicator* a0, double a1) { }
    public static void TextureReplicatorSetRotation (global::Bentley.DgnPlatform.TextureReplicator* a0, double a1) { }
    public static int UnitDefinition_BaseFromInt (uint a0) { return default; }
    public static int UnitDefinition_CompareRatios (double a0, double a1, double a2, double a3) { return default; }
    public static int UnitDefinition_Getbase (global::Bentley.DgnPlatform.UnitDefinition* a0) { return default; }
    public static double UnitDefinition_Getdenominator (global::Bentley.DgnPlatform.UnitDefinition* a0) { return default; }
    public static char* UnitDefinition_Getlabel (global::Bentley.DgnPlatform.UnitDefinition* a0) { return default; }
    public static double UnitDefinition_Getnumerator (global::Bentley.DgnPlatform.UnitDefinition* a0) { return default; }
    public static int UnitDefinition_Getsystem (global::Bentley.DgnPlatform.UnitDefinition* a0) { return default; }
    public static int UnitDefinition_SystemFromInt (uint a0) { return default; }
    public static bool UseFur (global::Bentley.DgnPlatform.MaterialSettings* a0) { return default; }
    }
public unsafe partial class DgnPlatformNativeModule
    {
    public static uint PCDeleteUnusedDefinitions (int a0, global::Bentley.DgnPlatform.DgnFile* a1) { return default; }
    public static void SetCutSectionMaterialPalette (global::Bentley.DgnPlatform.PaletteInfo* a0, global::Bentley.DgnPlatform.PaletteInfo* a1) { }
    }
public unsafe partial class DgnPlatformNativeModule
    {
    public static void EditLevelHandle_SetElementAccess (global::Bentley.DgnPlatform.EditLevelHandle* a0, global::Bentley.DgnPlatform.LevelElementAccess a1) { }
    public static void ElementAgenda_SetSource (global::Bentley.DgnPlatform.ElementAgenda* a0, global::Bentley.DgnPlatform.ModifyElementSource a1) { }
    public static void hme (global::Bentley.DgnPlatform.FenceParams* a0, global::Bentley.DgnPlatform.FenceClipMode a1) { }
    public static void IDrawElementAgenda_DrawElementAgenda (global::Bentley.DgnPlatform.IDrawElementAgenda* a0, global::Bentley.DgnPlatform.ElementAgenda* a1, global::Bentley.DgnPlatform.DgnDrawMode a2, global::Bentley.DgnPlatform.DrawPurpose a3) { }
    public static void ijf (global::Bentley.DgnPlatform.LightSetup* a0, global::Bentley.DgnPlatform.ToneMappingMode a1) { }
    public static int IMultilineEdit_Impl_SetOffsetMode (global::Bentley.DgnPlatform.IMultilineEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, global::Bentley.DgnPlatform.MlineOffsetMode a2) { return default; }
    public static void irr (global::Bentley.DgnPlatform.LightMap* a0, global::Bentley.DgnPlatform.MapUnits a1) { }
    public static void irv (global::Bentley.DgnPlatform.LightMap* a0, global::Bentley.DgnPlatform.MapMode a1) { }
    public static void jdk (global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* a0, global::Bentley.DgnPlatform.LxoEnvelopeWeightType a1) { }
    public static void jdm (global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* a0, global::Bentley.DgnPlatform.LxoEnvelopeSlopeType a1) { }
    public static void jdo (global::Bentley.DgnPlatform.LxoEnvelopeTangentOut* a0, global::Bentley.DgnPlatform.LxoEnvelopeBreak a1) { }
    public static void jdz (global::Bentley.DgnPlatform.LxoEnvelopeTangentIn* a0, global::Bentley.DgnPlatform.LxoEnvelopeWeightType a1) { }
    public static void jeb (global::Bentley.DgnPlatform.LxoEnvelopeTangentIn* a0, global::Bentley.DgnPlatform.LxoEnvelopeSlopeType a1) { }
    public static void lrh (global::Bentley.DgnPlatform.Fraction* a0, global::Bentley.DgnPlatform.StackedFractionAlignment a1) { }
    public static void MaterialMapLayerSetMode (global::Bentley.DgnPlatform.MaterialMapLayer* a0, global::Bentley.DgnPlatform.MapMode a1) { }
    public static void MaterialMapLayerSetUnits (global::Bentley.DgnPlatform.MaterialMapLayer* a0, global::Bentley.DgnPlatform.MapUnits a1) { }
    public static void mgk (global::Bentley.DgnPlatform.TextStringProperties* a0, global::Bentley.DgnPlatform.TextElementJustification a1) { }
    public static void ModelInfo_SetAngleMode (global::Bentley.DgnPlatform.ModelInfo* a0, global::Bentley.DgnPlatform.AngleMode a1) { }
    public static void ModelInfo_SetAnglePrecision (global::Bentley.DgnPlatform.ModelInfo* a0, global::Bentley.DgnPlatform.AnglePrecision a1) { }
    public static void ModelInfo_SetCellType (global::Bentley.DgnPlatform.ModelInfo* a0, global::Bentley.DgnPlatform.CellLibraryType a1) { }
    public static void ModelInfo_SetLinearUnitMode (global::Bentley.DgnPlatform.ModelInfo* a0, global::Bentley.DgnPlatform.DgnUnitFormat a1) { }
    public static void ModelInfo_SetModelType (global::Bentley.DgnPlatform.ModelInfo* a0, global::Bentley.DgnPlatform.DgnModelType a1) { }
    public static void MultilineSymbology_SetClass (global::Bentley.DgnPlatform.MultilineSymbology* a0, global::Bentley.DgnPlatform.DgnElementClass a1) { }
    public static global::Bentley.DgnPlatform.NamedGroupStatus NamedGroup_PrepareForOperation (global::Bentley.DgnPlatform.DgnModelRef* a0, global::Bentley.DgnPlatform.MemberTraverseType a1) { return default; }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnAttachment
        {
        public static int ApplyStandardView (global::Bentley.DgnPlatform.DgnAttachment* a0, global::Bentley.DgnPlatform.StandardView a1, double a2, double a3) { return default; }
        public static void SetSynchWithNamedView (global::Bentley.DgnPlatform.DgnAttachment* a0, global::Bentley.DgnPlatform.ReferenceSynchOption a1) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnTextStyle
        {
        public int SetProperty (global::Bentley.DgnPlatform.TextStyleProperty a0, bool a1) { fixed (DgnTextStyle* p = &this) return TextStyleNatives.SetProperty (p, a0, a1); }
        public int SetProperty (global::Bentley.DgnPlatform.TextStyleProperty a0, double a1) { fixed (DgnTextStyle* p = &this) return TextStyleNatives.SetProperty (p, a0, a1); }
        public int SetProperty (global::Bentley.DgnPlatform.TextStyleProperty a0, global::Bentley.DgnPlatform.DgnFont* a1) { fixed (DgnTextStyle* p = &this) return TextStyleNatives.SetProperty (p, a0, (System.IntPtr)a1); }
        public int SetProperty (global::Bentley.DgnPlatform.TextStyleProperty a0, int a1) { fixed (DgnTextStyle* p = &this) return TextStyleNatives.SetProperty (p, a0, a1); }
        public int SetProperty (global::Bentley.DgnPlatform.TextStyleProperty a0, uint a1) { fixed (DgnTextStyle* p = &this) return TextStyleNatives.SetProperty (p, a0, a1); }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DimensionStyle
        {
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DimStylePropMask
        {
        public bool GetPropertyBit (global::Bentley.DgnPlatform.DimStyleProp a0) { return default; }
        public bool GetTemplateBit (global::Bentley.DgnPlatform.DimStyleProp a0, global::Bentley.DgnPlatform.DimensionType a1) { return default; }
        public int SetPropertyBit (global::Bentley.DgnPlatform.DimStyleProp a0, bool a1) { return default; }
        public int SetTemplateBit (global::Bentley.DgnPlatform.DimStyleProp a0, bool a1, global::Bentley.DgnPlatform.DimensionType a2) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DisplayStyleHandlerManager
        {
        public static void dgnPlatformNET_copySettingsTo (global::Bentley.DgnPlatform.DisplayStyle* a0, global::Bentley.DgnPlatform.ViewInfo* a1, global::Bentley.DgnPlatform.DgnFile* a2) { }
        public static int dgnPlatformNET_ensureDisplayStyleHandlerWith1 (global::Bentley.DgnPlatform.DisplayStyle* a0, global::Bentley.DgnPlatform.DgnFile* a1) { return default; }
        public static global::Bentley.DgnPlatform.DisplayStyle* dgnPlatformNET_ensureDisplayStyleIsInFile (global::Bentley.DgnPlatform.DisplayStyle* a0, global::Bentley.DgnPlatform.DgnFile* a1) { return default; }
        public static bool dgnPlatformNET_equals (global::Bentley.DgnPlatform.DisplayStyle* a0, global::Bentley.DgnPlatform.DisplayStyle* a1, bool a2) { return default; }
        public static bool dgnPlatformNET_equals (global::Bentley.DgnPlatform.DisplayStyle* a0, global::Bentley.DgnPlatform.DisplayStyle* a1) { return default; }
        public static int dgnPlatformNET_getDisplayMode (global::Bentley.DgnPlatform.DisplayStyle* a0) { return default; }
        public static char* dgnPlatformNET_getEnvironmentName (global::Bentley.DgnPlatform.DisplayStyle* a0) { return default; }
        public static int dgnPlatformNET_getEnvironmentTypeDisplayed (global::Bentley.DgnPlatform.DisplayStyle* a0) { return default; }
        public static global::Bentley.DgnPlatform.DgnFile* dgnPlatformNET_getFile (global::Bentley.DgnPlatform.DisplayStyle* a0) { return default; }
        public static global::Bentley.DgnPlatform.DisplayStyleFlags dgnPlatformNET_getFlags (global::Bentley.DgnPlatform.DisplayStyle* a0) { return default; }
        public static global::Bentley.DgnPlatform.DisplayStyleGroundPlane* dgnPlatformNET_getGroundPlane (global::Bentley.DgnPlatform.DisplayStyle* a0) { return default; }
        public static global::Bentley.RgbFactor dgnPlatformNET_getGroundPlaneColor (global::Bentley.DgnPlatform.DisplayStyleGroundPlane* a0) { return default; }
        public static double dgnPlatformNET_getGroundPlaneHeight (global::Bentley.DgnPlatform.DisplayStyleGroundPlane* a0) { return default; }
        public static bool dgnPlatformNET_getGroundPlaneShowFromBelow (global::Bentley.DgnPlatform.DisplayStyleGroundPlane* a0) { return default; }
        public static double dgnPlatformNET_getGroundPlaneTransparency (global::Bentley.DgnPlatform.DisplayStyleGroundPlane* a0) { return default; }
        public static int dgnPlatformNET_getIndex (global::Bentley.DgnPlatform.DisplayStyle* a0) { return default; }
        public static char* dgnPlatformNET_getName (global::Bentley.DgnPlatform.DisplayStyle* a0) { return default; }
        public static global::Bentley.DgnPlatform.ViewDisplayOverrides* dgnPlatformNET_getOverrides (global::Bentley.DgnPlatform.DisplayStyle* a0) { return default; }
        public static global::Bentley.DgnPlatform.DisplayStyle* dgnPlatformNET_getSettingsForViewInfo (global::Bentley.DgnPlatform.ViewInfo* a0) { return default; }
        public static bool dgnPlatformNET_groundPlaneDirectCallMethod (global::Bentley.DgnPlatform.DisplayStyleGroundPlane* a0, global::Bentley.DgnPlatform.DisplayStyleGroundPlane* a1) { return default; }
        public static bool dgnPlatformNET_isFromFile (global::Bentley.DgnPlatform.DisplayStyle* a0) { return default; }
        public static bool dgnPlatformNET_isFromHardCodedDefault (global::Bentley.DgnPlatform.DisplayStyle* a0) { return default; }
        public static bool dgnPlatformNET_isInFile (global::Bentley.DgnPlatform.DisplayStyle* a0, global::Bentley.DgnPlatform.DgnFile* a1) { return default; }
        public static bool dgnPlatformNET_isOverrideElementColor (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0) { return default; }
        public static bool dgnPlatformNET_isOverrideElementLineStyle (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0) { return default; }
        public static bool dgnPlatformNET_isOverrideElementWeight (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0) { return default; }
        public static bool dgnPlatformNET_isOverrideHiddenEdgeLineStyle (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0) { return default; }
        public static bool dgnPlatformNET_isOverrideHiddenEdgeMaterialColors (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0) { return default; }
        public static bool dgnPlatformNET_isOverrideHiddenEdgeTransparency (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0) { return default; }
        public static bool dgnPlatformNET_isOverrideHiddenEdgeWeight (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0) { return default; }
        public static bool dgnPlatformNET_isOverrideMaterial (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0) { return default; }
        public static bool dgnPlatformNET_isOverrideSmoothIgnoreLights (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0) { return default; }
        public static bool dgnPlatformNET_isOverrideUseTransparency (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0) { return default; }
        public static bool dgnPlatformNET_isOverrideVisibleEdgeColor (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0) { return default; }
        public static bool dgnPlatformNET_isOverrideVisibleEdgeLineStyle (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0) { return default; }
        public static bool dgnPlatformNET_isOverrideVisibleEdgeWeight (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0) { return default; }
        public static bool dgnPlatformNET_isUsableForClipVolumes (global::Bentley.DgnPlatform.DisplayStyle* a0) { return default; }
        public static bool dgnPlatformNET_isUsableForViews (global::Bentley.DgnPlatform.DisplayStyle* a0) { return default; }
        public static bool dgnPlatformNET_isUseDisplayHandler (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0) { return default; }
        public static bool dgnPlatformNET_isValidForViewport (global::Bentley.DgnPlatform.DisplayStyle* a0, global::Bentley.DgnPlatform.Viewport* a1) { return default; }
        public static int dgnPlatformNET_LsDefinitionGetOverallStyleNumber (global::Bentley.DgnPlatform.LsEntry* a0) { return default; }
        public static int dgnPlatformNET_LsDefinitionGetType (global::Bentley.DgnPlatform.LsDefinition* a0) { return default; }
        public static bool dgnPlatformNET_LsDefinitionIsPhysical (global::Bentley.DgnPlatform.LsDefinition* a0) { return default; }
        public static bool dgnPlatformNET_LsDefinitionIsSnappable (global::Bentley.DgnPlatform.LsDefinition* a0) { return default; }
        public static global::Bentley.DgnPlatform.LsEntry* dgnPlatformNET_LsMapGetMapEntry (global::Bentley.DgnPlatform.LsMap* a0, int a1) { return default; }
        public static int dgnPlatformNET_LsMapGetType (global::Bentley.DgnPlatform.LsMap* a0) { return default; }
        public static global::Bentley.DgnPlatform.LsSystemMap* dgnPlatformNET_LsSystemMapCallStaticMethod () { return default; }
        public static bool dgnPlatformNET_matchesViewInfoData (global::Bentley.DgnPlatform.DisplayStyle* a0, global::Bentley.DgnPlatform.ViewInfo* a1) { return default; }
        public static void dgnPlatformNET_setDisplayMode (global::Bentley.DgnPlatform.DisplayStyle* a0, global::Bentley.DgnPlatform.MSRenderMode a1) { }
        public static void dgnPlatformNET_setEnvironmentTypeDisplayed (global::Bentley.DgnPlatform.DisplayStyle* a0, global::Bentley.DgnPlatform.EnvironmentDisplay a1) { }
        public static void dgnPlatformNET_setGroundPlaneHeight (global::Bentley.DgnPlatform.DisplayStyleGroundPlane* a0, double a1) { }
        public static void dgnPlatformNET_setGroundPlaneShowFromBelow (global::Bentley.DgnPlatform.DisplayStyleGroundPlane* a0, bool a1) { }
        public static void dgnPlatformNET_setGroundPlaneTransparency (global::Bentley.DgnPlatform.DisplayStyleGroundPlane* a0, double a1) { }
        public static void dgnPlatformNET_setOverrideElementColor (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, bool a1) { }
        public static void dgnPlatformNET_setOverrideElementLineStyle (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, bool a1) { }
        public static void dgnPlatformNET_setOverrideElementWeight (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, bool a1) { }
        public static void dgnPlatformNET_setOverrideHiddenEdgeLineStyle (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, bool a1) { }
        public static void dgnPlatformNET_setOverrideHiddenEdgeMaterialColors (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, bool a1) { }
        public static void dgnPlatformNET_setOverrideHiddenEdgeTransparency (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, bool a1) { }
        public static void dgnPlatformNET_setOverrideHiddenEdgeWeight (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, bool a1) { }
        public static void dgnPlatformNET_setOverrideMaterial (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, bool a1) { }
        public static void dgnPlatformNET_setOverrides (global::Bentley.DgnPlatform.DisplayStyle* a0, global::Bentley.DgnPlatform.ViewDisplayOverrides* a1, global::Bentley.DgnPlatform.DgnFile* a2) { }
        public static void dgnPlatformNET_setOverrideSmoothIgnoreLights (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, bool a1) { }
        public static void dgnPlatformNET_setOverrideUseTransparency (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, bool a1) { }
        public static void dgnPlatformNET_setOverrideVisibleEdgeColor (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, bool a1) { }
        public static void dgnPlatformNET_setOverrideVisibleEdgeLineStyle (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, bool a1) { }
        public static void dgnPlatformNET_setOverrideVisibleEdgeWeight (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, bool a1) { }
        public static void dgnPlatformNET_setUsableForClipVolumes (global::Bentley.DgnPlatform.DisplayStyle* a0, bool a1) { }
        public static void dgnPlatformNET_setUsableForViews (global::Bentley.DgnPlatform.DisplayStyle* a0, bool a1) { }
        public static void dgnPlatformNET_setUseDisplayHandler (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, bool a1) { }
        public static bool dgnPlatformNET_ViewDisplayOverridesAreFlagsEqual (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, global::Bentley.DgnPlatform.ViewDisplayOverrides* a1) { return default; }
        public static bool dgnPlatformNET_ViewDisplayOverridesEquals (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, global::Bentley.DgnPlatform.ViewDisplayOverrides* a1, global::Bentley.DgnPlatform.DgnFile* a2, global::Bentley.DgnPlatform.DgnFile* a3) { return default; }
        public static bool dgnPlatformNET_ViewDisplayOverridesEquals (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, global::Bentley.DgnPlatform.ViewDisplayOverrides* a1) { return default; }
        public static void dgnPlatformNET_ViewDisplayOverridesGetDisplayStyleHandlerId (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, global::Bentley.DgnPlatform.XAttributeHandlerId* a1) { }
        public static void dgnPlatformNET_ViewDisplayOverridesResolveDisplayStyleHandler (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0) { }
        public static void dgnPlatformNET_ViewDisplayOverridesSetDisplayStyleHandlerById (global::Bentley.DgnPlatform.ViewDisplayOverrides* a0, global::Bentley.DgnPlatform.XAttributeHandlerId a1) { }
        public static global::Bentley.DgnPlatform.DisplayStyle* dgnPlatformNET_writeDisplayStyleToFile (global::Bentley.DgnPlatform.DisplayStyle* a0, global::Bentley.DgnPlatform.DgnFile* a1) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct EachDimStyleArg
        {
        public void SetRemappingAction (global::Bentley.DgnPlatform.StyleParamsRemapping a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct EachElementClassArg
        {
        public void SetElementClass (global::Bentley.DgnPlatform.DgnElementClass a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct EachMLineStyleArg
        {
        public void SetRemappingAction (global::Bentley.DgnPlatform.StyleParamsRemapping a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct EachTextStyleArg
        {
        public void SetRemappingAction (global::Bentley.DgnPlatform.StyleParamsRemapping a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct ElementCopyContext
        {
        public static void SetLevelHandling (global::Bentley.DgnPlatform.ElementCopyContext* a0, global::Bentley.DgnPlatform.CopyContextLevelOption a1) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct ElementPropertiesSetter
        {
        public void SetElementClass (global::Bentley.DgnPlatform.DgnElementClass a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct IDimensionEdit
        {
        public static int SetJustification (global::Bentley.DgnPlatform.IDimensionEdit* a0, global::Bentley.DgnPlatform.EditElementHandle* a1, int a2, global::Bentley.DgnPlatform.DimStyleProp_Text_Justification a3) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct IViewClipElement
        {
        public bool IsClipVolumePassValid (global::Bentley.DgnPlatform.ElementHandle a0, global::Bentley.DgnPlatform.ClipVolumePass a1) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct LxoSetupNetLib
        {
        public static global::Bentley.DgnPlatform.DgnFile* GetFile (global::Bentley.DgnPlatform.RenderStore* a0) { return default; }
        public static char* GetName (global::Bentley.DgnPlatform.RenderStore* a0) { return default; }
        public static int GetSetupManager () { return default; }
        public static bool IsInFile (global::Bentley.DgnPlatform.RenderStore* a0, global::Bentley.DgnPlatform.DgnFile* a1) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct ManagedResourceMarshaller
        {
        public static global::Bentley.ReleaseMarshaller* CreateNativeResourceMarshaller () { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct ParagraphProperties
        {
        public void SetJustification (global::Bentley.DgnPlatform.TextElementJustification a0) { }
        public void SetLineSpacingType (global::Bentley.DgnPlatform.DgnLineSpacingType a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct TextStylePropertyMask
        {
        public bool GetPropertyFlag (global::Bentley.DgnPlatform.TextStyleProperty a0) { return default; }
        public bool SetPropertyFlag (global::Bentley.DgnPlatform.TextStyleProperty a0, bool a1) { return default; }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct TextTable
        {
        public static ulong GetTextStyleId (global::Bentley.DgnPlatform.TextTable* a0, global::Bentley.DgnPlatform.TextTableRegion a1) { return default; }
        public int InsertColumn (uint a0, global::Bentley.DgnPlatform.TableInsertDirection a1) { return default; }
        public int InsertRow (uint a0, global::Bentley.DgnPlatform.TableInsertDirection a1) { return default; }
        public void SetBreakPosition (global::Bentley.DgnPlatform.TableBreakPosition a0) { }
        public void SetBreakType (global::Bentley.DgnPlatform.TableBreakType a0) { }
        public void SetDefaultCellAlignment (global::Bentley.DgnPlatform.TableCellAlignment a0) { }
        public void SetDefaultCellOrientation (global::Bentley.DgnPlatform.TableCellOrientation a0) { }
        public static void SetTextStyleId (global::Bentley.DgnPlatform.TextTable* a0, ulong a1, global::Bentley.DgnPlatform.TextTableRegion a2) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct TextTableCell
        {
        public void SetTableCellAlignment (global::Bentley.DgnPlatform.TableCellAlignment a0) { }
        public void SetTableCellOrientation (global::Bentley.DgnPlatform.TableCellOrientation a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct TextTableColumn
        {
        public void SetHeaderFooterType (global::Bentley.DgnPlatform.TableHeaderFooterType a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct TextTableRow
        {
        public void SetHeaderFooterType (global::Bentley.DgnPlatform.TableHeaderFooterType a0) { }
        }
    }
namespace Bentley.DgnPlatform
    {
    public unsafe partial struct LxoSetupNetLib
        {
        public static sbyte* GetCurrentSetupName (int a0) { return default; }
        public static int ImportLxoSetup (int a0, global::Bentley.DgnPlatform.DgnFile* a1, global::Bentley.DgnPlatform.DgnFile* a2, int a3, void* a4) { return default; }
        }
    }
public unsafe partial class DgnPlatformNativeModule
    {
    public static void iqq (global::Bentley.DgnPlatform.LightMapCollection* a0, global::Bentley.DgnPlatform.LightMap.MapType a1) { }
    public static void irn (global::Bentley.DgnPlatform.LightMap* a0, global::Bentley.DgnPlatform.LightMap.WrapMode a1) { }
    public static void irp (global::Bentley.DgnPlatform.LightMap* a0, global::Bentley.DgnPlatform.LightMap.WrapMode a1) { }
    public static void irt (global::Bentley.DgnPlatform.LightMap* a0, global::Bentley.DgnPlatform.LightMap.MapStyle a1) { }
    public static uint isg (global::Bentley.DgnPlatform.Light.ShadowQuality a0) { return default; }
    public static void ish (global::Bentley.DgnPlatform.Light* a0, global::Bentley.DgnPlatform.Light.ShadowQuality a1) { }
    public static void ivo (global::Bentley.DgnPlatform.LxoOcclusionProcedure* a0, global::Bentley.DgnPlatform.LxoOcclusionProcedure.OcclusionType a1) { global::Bentley.DgnPlatform.Store.NativeBag.Set (a0, "ivp", a1); }
    }
