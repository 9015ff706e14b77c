/*
 * Exposes static entry points that native code calls to open managed dialogs, query and update EC
 * schema data, and manage GC handles. Most ecR5Interop_ functions forward to a partner method with
 * the shared GoTDS pointer. ecR5Interop_createInstance allocates that pointer and
 * ecR5Interop_releaseInstance frees it, so forwarders called after a release pass null. Modal
 * tools follow a get-instance, show, delete-instance, collect order. The navigation, raceway
 * routing, preference and router-part tools instead keep one wrapper from getInstance across
 * separate create, show, update and close calls. Forwarders pass back their target's result; the
 * other int methods return 1, except that a cancelled iModel import, an unavailable persistence
 * schema and a failed EC instance update yield 0.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using Bentley.RCM;
using Bentley.RCM.TDS;
using Bentley.RCM.UI;
using static Bentley.MstnPlatformNET.InteropServices.Utilities;

internal partial class Module1
{
    #region "iModel Import"
    /// <summary>
    /// Seeds the import dialog with the native XML string in *pio_cXmlValues. Only on OK does it
    /// save the active design file and write the dialog's updated XML back through the same
    /// pointer. A cancel leaves the caller's buffer untouched and returns 0. The tds argument is
    /// not read.
    /// </summary>
    internal static unsafe int ImportIModel(besTheDarkSide* tds, char** pio_cXmlValues)
    {
        DiModelImport importDialog = new DiModelImport(ReadNativeString(*pio_cXmlValues));
        if (importDialog.ShowDialog() != DialogResult.OK)
        {
            // Disposing here is needed because this early return skips the dispose on the OK path
            // below.
            importDialog.Dispose();
            System.GC.Collect();
            return 0;
        }

        // The save runs before the XML is written back, so if Save throws, *pio_cXmlValues still
        // holds the caller's original string.
        ComApp.ActiveDesignFile.Save();
        ToRefString(importDialog.___cXmlValues, pio_cXmlValues);
        importDialog.Dispose();
        System.GC.Collect();
        return 1;
    }
    #endregion

    /// <summary>
    /// Clears the cached EC schema held by the persistence singleton;
    /// ecR5Interop_updateECDisplayUnits makes the same call.
    /// </summary>
    internal static unsafe int ResetECSchemaCache(besTheDarkSide* tds)
    {
        ECPersistence.getECPersistence().___ResetSchemaCache();
        return 1;
    }

    /// <summary>
    /// Maps the static schema check to the 1/0 convention used by native callers;
    /// ecR5Interop_isPersistenceSchemaAvailable does the same without a tds argument.
    /// </summary>
    internal static unsafe int IsSchemaAvailable(besTheDarkSide* tds)
    {
        return (!ECPersistence.___s_IsPersistenceSchemaAvailable()) ? 0 : 1;
    }

    internal static unsafe int ReturnSuccess(besTheDarkSide* tds)
    {
        return 1;
    }

    #region "Navigation Dialog"
    /// <summary>
    /// The navigation wrapper comes from getInstance and no ___DeleteInstance is called for it,
    /// unlike the modal launchers. The dialog created here is therefore reached again by the show,
    /// update and close methods and by their ecR5Interop_ twins, which use the same accessor.
    /// </summary>
    internal static unsafe int CreateNavigationDialog(besTheDarkSide* tds)
    {
        ecManagedNavigationWrapper.getInstance().___CreateDialog();
        return 1;
    }

    /// <summary>
    /// Passes the manager pointer and the int show flag to the wrapper unchanged; the forced
    /// collection runs whatever the flag's value.
    /// </summary>
    internal static unsafe int ShowNavigationDialog(besTheDarkSide* tds, ecR5NavigationToolManager* pi_opManager, int pi_bIsShow)
    {
        ecManagedNavigationWrapper.getInstance().___ShowDialog(pi_opManager, pi_bIsShow);
        System.GC.Collect();
        return 1;
    }

    internal static unsafe int CloseNavigationDialog(besTheDarkSide* tds)
    {
        ecManagedNavigationWrapper.getInstance().___CloseDialog();
        System.GC.Collect();
        return 1;
    }

    internal static unsafe int UpdateNavigationDialog(besTheDarkSide* tds)
    {
        ecManagedNavigationWrapper.getInstance().___UpdateDialog();
        return 1;
    }
    #endregion

    #region "AutoPreCheckRouterEP"
    /// <summary>
    /// Sets the caption from dlgName and swaps the help context to the pre-check entry. It then
    /// shows the dialog, puts back the help id saved beforehand and deletes the wrapper instance.
    /// ecR5Interop_launchAutoRouterEP uses the same wrapper type without the caption or help
    /// changes.
    /// </summary>
    internal static unsafe int ShowAutoPreCheckRouterEP(besTheDarkSide* tds, ecTree* pi_opMgrTree, ATL.NativeValue* dlgName)
    {
        // new string(char*) copies characters up to the first null, so the text at the span's
        // first character must be null-terminated.
        string title = new string(GetSpanCharAt((ATL.StringSpan*)dlgName, 0));
        ecManagedAutoRouterEPWrapper autoPreCheckRouterEP = ecManagedAutoRouterEPWrapper.___GetInstance();
        autoPreCheckRouterEP._overwriteDialogCaption(title);

        //To change the help id for Precheck
        String initialHelpId = autoPreCheckRouterEP.___getHelpContextId();
        autoPreCheckRouterEP.___setHelpContextId(Bentley.RCM.UI.Common.HelpContextIds.AutoRouting_Pre_Check_Entry_Points);

        autoPreCheckRouterEP.___ShowDialog(pi_opMgrTree);
        // Restoring the id read before the swap confines the pre-check help context to this one
        // showing of the dialog.
        autoPreCheckRouterEP.___setHelpContextId(initialHelpId);
        ecManagedAutoRouterEPWrapper.___DeleteInstance();
        System.GC.Collect();
        return 1;
    }
    #endregion

    #region "---InstanceManager Services---"
    //
    // These are the exported functions
    //
    internal static unsafe int ecR5Interop_createInstance()
    {
        // A one-byte native block is allocated, and only its address is used here. That address
        // becomes GoTDS and is handed as tds to every forwarding entry point.
        besTheDarkSide* tds = (besTheDarkSide*)AllocateMemory(1ul);
        if (tds != null)
        {
            // If either GetInstance call throws, the block is freed before the exception is
            // rethrown. A failed create therefore leaves GoTDS as it was and does not keep the
            // allocation. The returned objects themselves are not stored.
            try
            {
                Project prj = Project.GetInstance();
                Bentley.RCM.TDS.Common com = Bentley.RCM.TDS.Common.GetInstance();
            }
            catch
            {
                DeleteMemory(tds, 1ul);
                throw;
            }
        }
        GoTDS = tds;

        return 1;
    }

    /// <summary>
    /// Frees the block with the same one-byte size used at allocation and then nulls GoTDS. A
    /// second call finds null and does nothing, and forwarders called afterwards pass null as tds.
    /// </summary>
    internal static unsafe int ecR5Interop_releaseInstance()
    {
        if (GoTDS != null)
        {
            DeleteMemory(GoTDS, 1ul);
        }
        GoTDS = null;
        return 1;
    }
    #endregion

    #region "EC Services"
    /// <summary>
    /// Like the other ecR5Interop_ forwarders, this passes the shared GoTDS pointer as tds and
    /// returns the target's result unchanged.
    /// </summary>
    internal static unsafe int ecR5Interop_harvestIModel(char** po_cResult, char* pi_wFileName)
    {
        return HarvestIModel(GoTDS, po_cResult, pi_wFileName);
    }

    internal static unsafe int ecR5Interop_harvestOpenPlantIModel(char** po_cResult, char* pi_wFileName)
    {
        return HarvestOpenPlantIModel(GoTDS, po_cResult, pi_wFileName);
    }

    /// <summary>
    /// pi_cVal must have come from Marshal.AllocHGlobal or an equivalent global-heap allocation,
    /// since FreeHGlobal releases only such blocks. The method returns 1 without any status from
    /// the release.
    /// </summary>
    internal static unsafe int ecR5Interop_freeString(char* pi_cVal)
    {
        Marshal.FreeHGlobal((IntPtr)pi_cVal);
        return 1;
    }

    /// <summary>
    /// The CBitmap pointer-to-pointer lets the target hand a preview back to the caller; width and
    /// height are forwarded unchanged.
    /// </summary>
    internal static unsafe int ecR5Interop_drawElement(void* pi_vpDescr, int pi_iWidth, int pi_iHeight, CBitmap** po_oppPreview)
    {
        return CreatePreviewBitmap(GoTDS, pi_vpDescr, pi_iWidth, pi_iHeight, po_oppPreview);
    }

    internal static unsafe int ecR5Interop_getECClassName(char* pi_cAppClassName, char** po_cECClassName)
    {
        return ResolveECClassName(GoTDS, pi_cAppClassName, po_cECClassName);
    }

    internal static unsafe int ecR5Interop_getConcreteECClassName(void* pi_opPart, char** po_cECClassName)
    {
        // pi_opPart arrives untyped and is reinterpreted as ecR5ObjectConcretePart, so it must
        // really point to one; any other object would be read with the wrong layout.
        return ResolveConcreteECClassName(GoTDS, (ecR5ObjectConcretePart*)pi_opPart, po_cECClassName);
    }

    internal static unsafe int ecR5Interop_getRWECClassName(void* pi_opPart, char** po_cECClassName)
    {
        // pi_opPart must point to an ecR5ObjectRWPart, the type it is cast to before forwarding.
        return ResolveRWECClassName(GoTDS, (ecR5ObjectRWPart*)pi_opPart, po_cECClassName);
    }

    internal static unsafe int ecR5Interop_getECClassCategory(long pi_elementID, void* pi_eleRef, void* pi_modelRef, ATL.NativeValue* pi_cCategory, ATL.NativeValue* pi_cSubClass)
    {
        return ResolveECClassCategory(GoTDS, pi_elementID, pi_eleRef, pi_modelRef, pi_cCategory, pi_cSubClass);
    }

    internal static unsafe int ecR5Interop_getECPropertyName(char* pi_cClassName, char* pi_cBRCMPropertyName, char** po_cECPropertyName)
    {
        return ResolveECPropertyName(GoTDS, pi_cClassName, pi_cBRCMPropertyName, po_cECPropertyName);
    }

    internal static unsafe int ecR5Interop_getUDANameByECProperty(char* pi_cClassName, char* pi_cECropertyName, char** po_cUDAName)
    {
        return ResolveUDANameByECProperty(GoTDS, pi_cClassName, pi_cECropertyName, po_cUDAName);
    }

    /// <summary>
    /// Unlike ecR5Interop_updateECInstance2, this does not use GoTDS. It copies the null-terminated
    /// XML and calls the persistence singleton directly. The unsigned id is reinterpreted as
    /// signed, so 18446744073709551615 becomes -1, and any id above 9223372036854775807 turns
    /// negative.
    /// </summary>
    internal static unsafe int ecR5Interop_updateECInstance(char* pi_cXml, ulong pi_liElementId)
    {
        string xml = new string(pi_cXml);
        return ECPersistence.getECPersistence().UpdateECInstance(xml, (long)pi_liElementId) ? 1 : 0;
    }

    internal static unsafe int ecR5Interop_updateECInstance2(char* pi_cXml, void* pi_liElementRef, void* pi_liModelRef)
    {
        return UpdateEcInstanceFromElement(GoTDS, pi_cXml, pi_liElementRef, pi_liModelRef);
    }

    internal static unsafe int ecR5Interop_updateECProperty(void* pi_liElementRef, void* pi_liModelRef, char* pi_cPropertyName, char* pi_cValue)
    {
        return SetEcPropertyValue(GoTDS, pi_liElementRef, pi_liModelRef, pi_cPropertyName, pi_cValue);
    }

    internal static unsafe int ecR5Interop_readFromECInstance(char** pio_cXml, void* pi_liElementRef, void* pi_liModelRef)
    {
        return ReadEcInstanceIntoString(GoTDS, pio_cXml, pi_liElementRef, pi_liModelRef);
    }
    #endregion

    #region Equipment Managers
    internal static unsafe int ecR5Interop_launchEquipmentManager(
        void *pi_opMgrTree, 
        void *pi_opCreateTree, 
        char *pi_otherParameter
    )
    {
        return ShowEquipmentManagerDialog(GoTDS, (ecTree*)pi_opMgrTree, (ecTree*)pi_opCreateTree, pi_otherParameter);
    }
    #endregion

    #region Panel Manager
    internal static unsafe int ecR5Interop_launchIDManager(
        void    *pi_opMgrTree, 
        int     pi_bConceptual
    )
    {
        return ShowIdManagerDialog(GoTDS, (ecTree*)pi_opMgrTree, pi_bConceptual);
    }
    #endregion

    #region "Equipment Number Tool"

    /// <summary>
    /// Gets the wrapper, shows it with the cast tree pointer, then deletes the instance and forces
    /// a collection. The cable, display, drum, status, auto-router, trench, hanger, raceway fill
    /// and output manager launchers use the same get, show, delete and collect order.
    /// </summary>
    internal static unsafe int ecR5Interop_launchFindEquipmentNoCable(void* pi_opMgrTree)
    {
        ecManagedFindEquipmentNoCableWrapper findEqpNo = ecManagedFindEquipmentNoCableWrapper.___GetInstance();
        findEqpNo.___ShowDialog((ecTree*)pi_opMgrTree);
        ecManagedFindEquipmentNoCableWrapper.___DeleteInstance();
        System.GC.Collect();
        return 1;
    }
    #endregion

    #region "Cable Manager"

    internal static unsafe int ecR5Interop_launchCableManager(
        void *pi_opMgrTree
    )
    {
        ecManagedCableManagerWrapper cableManager = ecManagedCableManagerWrapper.___GetInstance();
        cableManager.___ShowDialog((ecTree*)pi_opMgrTree);
        ecManagedCableManagerWrapper.___DeleteInstance();
        System.GC.Collect();

        return 1;
    }

    #endregion "---Manager Services---"

    #region "Drawing Managers"

    #region "Drawing Display Manager"

    internal static unsafe int ecR5Interop_launchDisplayManager(void *pi_opMgrTree)
    {
        ecManagedDisplayManagerWrapper displayMgr = ecManagedDisplayManagerWrapper.___GetInstance();
        displayMgr.___ShowDialog((ecTree*)pi_opMgrTree);

        ecManagedDisplayManagerWrapper.___DeleteInstance();
        System.GC.Collect();
        return 1;
    }

    #endregion

    #region "Collaboration Manager"

    internal static unsafe int ecR5Interop_launchCollaborationManager(void* pi_opMgrTree)
    {
        return ShowCollaborationManagerDialog(GoTDS, (ecTree*)pi_opMgrTree);
    }
    #endregion
    #endregion
    #region "---Reports---"

    #region "Equipment Schedule"
    internal static unsafe int ecR5Interop_launchCableDrums(void *pi_opMgrTree)
    {
        ecManagedCableDrumsWrapper cableDrum = ecManagedCableDrumsWrapper.___GetInstance();
        cableDrum.___ShowDialog((ecTree*)pi_opMgrTree);
        ecManagedCableDrumsWrapper.___DeleteInstance();
        System.GC.Collect();

        return 1;
    }
    #endregion

    #region "Status Report"

    internal static unsafe int ecR5Interop_launchStatusManager(void *pi_opMgrTree)
    {
        // Gets the wrapper and shows it in one expression, then deletes the instance like the
        // other modal launchers.
        ecManagedStatusManagerWrapper.___GetInstance().___ShowDialog((ecTree*)pi_opMgrTree);
        ecManagedStatusManagerWrapper.___DeleteInstance();
        System.GC.Collect();

        return 1;
    }
    #endregion

    #region "Cable Sizing-Management"

    internal static unsafe int ecR5Interop_launchCableSizing(
        void *pi_opMgrTree
    )
    {
        return ShowCableSizingDialog(GoTDS, (ecTree*)pi_opMgrTree);
    }

    #endregion

    #region "AutoRouterEP Mgr"

    internal static unsafe int ecR5Interop_launchAutoRouterEP(void *pi_opMgrTree)
    {
        ecManagedAutoRouterEPWrapper autoRouterEP = ecManagedAutoRouterEPWrapper.___GetInstance();
        autoRouterEP.___ShowDialog((ecTree*)pi_opMgrTree);
        ecManagedAutoRouterEPWrapper.___DeleteInstance();
        System.GC.Collect();
        return 1;
    }

    internal static unsafe int ecR5Interop_launchAutoPreCheckRouterEP(void* pi_opMgrTree, ATL.NativeValue* dlgName)
    {
        return ShowAutoPreCheckRouterEP(GoTDS, (ecTree*)pi_opMgrTree, dlgName);
    }

    #endregion

    #region "Cable Size Lookup Table"

    internal static unsafe int ecR5Interop_launchCableSizeLookupTable(
        void *pi_opMgrTree
    )
    {
        return ShowCableSizeLookupDialog(GoTDS, (ecTree*)pi_opMgrTree);
    }

    #endregion

    #region "Auto Router"

    internal static unsafe int ecR5Interop_launchAutoRouter(void* pi_opMgrTree)
    {
        return ShowRoutingManagerDialog(GoTDS, (ecTree*)pi_opMgrTree);
    }

    #endregion

    #region "Panel Manager"

    internal static unsafe int ecR5Interop_launchPanelManager(
        void *pi_opMgrTree
    )
    {
        return ShowPanelManagerDialog(GoTDS, (ecTree*)pi_opMgrTree);
    }

    #endregion
    #endregion

    #region "Raceway Scheduled Fill Information"

    /// <summary>
    /// The fill calculator and object reference are untyped native pointers cast to ecCableFillCalc
    /// and ecObjectRef, so they must point to those types. pi_bRModel goes through as an int flag.
    /// The inner braces end the wrapper variable's scope before the collection runs.
    /// </summary>
    internal static unsafe int ecR5Interop_launchRacewayFillInfo(void* pi_CFC, void* pi_ObjectRef, int pi_bRModel)
    {
        //show dialog
        {
            ecManagedRacewayFillInfoWrapper managerWrapper = ecManagedRacewayFillInfoWrapper.___GetInstance();

            managerWrapper.___ShowDialog((ecCableFillCalc*)pi_CFC, (ecObjectRef*)pi_ObjectRef, pi_bRModel);
            ecManagedRacewayFillInfoWrapper.___DeleteInstance();
        }
        System.GC.Collect();

        return 1;
    }
    #endregion

    internal static unsafe int ecR5Interop_getValueFromGrid(char* pi_cCallDialogName, char* pi_cGridName, char* pi_cFunctionName, int row, int col, char** pio_cValue)
    {
        return GetGridValue(GoTDS, pi_cCallDialogName, pi_cGridName, pi_cFunctionName, row, col, pio_cValue);
    }

    #region "CP Edit Tool"

    internal static unsafe int ecR5Interop_launchCPEditTool(
        void    *pi_opCPDataManager,
        void    *pi_opTree, 
        char   **pio_cSupportParameters
    )
    {
        // The CP edit tool wrapper comes from getInstance and is not deleted afterwards, unlike
        // the launchers that call ___DeleteInstance. pio_cSupportParameters is a char**, which the
        // dialog may write through.
        var cpEditTool = ecCPEditToolWrapper.getInstance();
        cpEditTool.___ShowDialog(
            (ecR5CPDataManager*)pi_opCPDataManager,
            (ecTree*)pi_opTree,
            pio_cSupportParameters
        );

        System.GC.Collect();
        return 1;
    }

    /// <summary>
    /// pi_bForEdit is forwarded unchanged as an int flag. As with the first CP edit tool, no
    /// instance is deleted here.
    /// </summary>
    internal static unsafe int ecR5Interop_launchCPEditTool2(void *pi_opCPDataManager, int pi_bForEdit)
    {
        var cpEditTool2 = ecCPEditTool2Wrapper.getInstance();
        cpEditTool2.___ShowDialog((ecR5CPDataManager*)pi_opCPDataManager, pi_bForEdit);
        System.GC.Collect();
        return 1;
    }

    #endregion

    #region "Trench Support Placement"

    /// <summary>
    /// The char** input goes to the dialog before the instance is deleted, so anything written
    /// through it stays with the caller.
    /// </summary>
    internal static unsafe int ecR5Interop_launchTrenchSupportPlacement(char** pio_cInputValue)
    {
        var tsp = ecTrenchSupportPlacementWrapper.___GetInstance();
        tsp.___ShowDialog(pio_cInputValue);
        ecTrenchSupportPlacementWrapper.___DeleteInstance();
        System.GC.Collect();

        return 1;
    }
    #endregion

    #region "Design File Register"
    internal static unsafe int ecR5Interop_launchDesignFileRegister(int *pio_iType)
    {
        return ShowDesignFileRegisterDialog(GoTDS, pio_iType);
    }
    #endregion

    #region  "Raceway Hanger Placement"

    internal static unsafe int ecR5Interop_launchRacewayHangerPlacement(void *pi_opTree, char **pio_cInputValue)
    {
        var rhp = ecRacewayHangerPlacementWrapper.___GetInstance();
        rhp.___ShowDialog((ecTree*)pi_opTree, pio_cInputValue);
        ecRacewayHangerPlacementWrapper.___DeleteInstance();
        System.GC.Collect();

        return 1;
    }
    #endregion

    #region "Import XLS"
    internal static unsafe int ecR5Interop_launchXlsImport(char** pio_cXmlValues, char* pi_cImportType, int pi_bConceptual)
    {
        return ShowXlsImportDialog(GoTDS, pio_cXmlValues, pi_cImportType, pi_bConceptual);
    }

    #endregion

    #region "iModel Import"
    internal static unsafe int ecR5Interop_launchIModelImport(char** pio_cXmlValues)
    {
        return ImportIModel(GoTDS, pio_cXmlValues);
    }
    #endregion

    #region "DB Connect"
    internal static unsafe int ecR5Interop_launchDbConfig()
    {
        return ShowDbConfigDialog(GoTDS);
    }
    #endregion
    #region "Display Dialogs and Managers"

    /// <summary>
    /// Display unit changes are handled only by clearing the persistence schema cache, the same
    /// call ResetECSchemaCache makes.
    /// </summary>
    internal static int ecR5Interop_updateECDisplayUnits()
    {
        ECPersistence.getECPersistence().___ResetSchemaCache();

        return 1;
    }

    internal static int ecR5Interop_isPersistenceSchemaAvailable()
    {
        return (!ECPersistence.___s_IsPersistenceSchemaAvailable()) ? 0 : 1;
    }
    #region "Navigation"
    /// <summary>
    /// These ecR5Interop_ navigation functions repeat CreateNavigationDialog and its siblings
    /// without a tds parameter. They call the same getInstance accessor, so both sets drive one
    /// wrapper.
    /// </summary>
    internal static int ecR5Interop_createNavigationTool()
    {
        ecManagedNavigationWrapper.getInstance().___CreateDialog();
        return 1;
    }

    internal static unsafe int ecR5Interop_launchNavigationTool(
        void* pi_opTree,
        int   pi_bIsShow
    )
    {
        // pi_opTree must point to an ecR5NavigationToolManager, the type it is cast to.
        ecManagedNavigationWrapper.getInstance().___ShowDialog((ecR5NavigationToolManager*)pi_opTree, pi_bIsShow);
        System.GC.Collect();
        return 1;
    }

    internal static int ecR5Interop_closeNavigationTool()
    {
        ecManagedNavigationWrapper.getInstance().___CloseDialog();
        System.GC.Collect();
        return 1;
    }

    internal static int ecR5Interop_updateNavigationTool()
    {
        ecManagedNavigationWrapper.getInstance().___UpdateDialog();
        return 1;
    }
    #endregion
    #endregion
    internal static unsafe int ecR5Interop_MarkFeatureToTrack(char* pi_cFeatureID, char* pi_aParameters)
    {
        return 1;
    }

    #region "Symbols Provider"
    /// <summary>
    /// Returns void, so native callers get no success flag from the registration.
    /// </summary>
    internal static void ecR5Interop_registerSymbolsProvider()
    {
        RegisterSymbolsProvider();
    }
    #endregion

    #region  "Set Equipment Name Tool"

    internal static unsafe int ecR5Interop_launchSetEquipmentName(void* pio_apEquipmentsWithInvalidName, void* pi_opEQPTree)
    {
        // The equipment pointer is cast to OpaqueBlock40L, the same type the Excel differencing
        // imports use for equipment arrays.
        return ShowSetEquipmentNameDialog(GoTDS, (OpaqueBlock40L*)pio_apEquipmentsWithInvalidName, (ecTree*)pi_opEQPTree);
    }

    #endregion "enable set Equipment Name"

    #region "Labelling2"

    internal static unsafe int ecR5Interop_launchLabelingTool2(char** pio_cLabelSettings)
    {

        return ShowLabelingDialog(GoTDS, pio_cLabelSettings);

    }

    #endregion "Labelling2"

    #region "Import DB And Excel Equipments"

    internal static unsafe int ecR5Interop_launchDifferencingImportExcel(
        void* pi_pEquipments,
        void* pi_aEquipmentsImport,
        void* pio_aChangedEquipments)
    {
        return ShowDifferencingImportExcelDialog(
            GoTDS,
            (OpaqueBlock40L*)(pi_pEquipments),
            (OpaqueBlock40L*)(pi_aEquipmentsImport),
            (OpaqueBlock40L*)(pio_aChangedEquipments));
    }

    internal static unsafe int ecR5Interop_launchDifferencingImport(
        void* pi_aDBCables,
        void* pi_aXLSCables,
        void* po_aChangedCables,
        void* pi_pEquipments,
        void* pi_aEquipmentsImport,
        void* pio_aChangedEquipments)
    {
        // Cable arrays are cast to OpaqueBlock40K and equipment arrays to OpaqueBlock40L. Because
        // all six arrive as void*, they must be supplied in this exact order; swapping two of the
        // same kind goes undetected.
        return ShowDifferencingImportDialog(
            GoTDS,
            (OpaqueBlock40K*)(pi_aDBCables),
            (OpaqueBlock40K*)(pi_aXLSCables),
            (OpaqueBlock40K*)(po_aChangedCables),
            (OpaqueBlock40L*)(pi_pEquipments),
            (OpaqueBlock40L*)(pi_aEquipmentsImport),
            (OpaqueBlock40L*)(pio_aChangedEquipments));
    }

    #endregion

    #region "Import DB And OpenPlant Equipments"

    internal static unsafe int ecR5Interop_launchDifferencingImportOpenPlant(
        void* pio_aChangedEquipments,
        void* pi_mCables,
        char** po_cCableResult,
        void* po_aEquipmentMaps,
        int iType)
    {
        // Here changed equipments use OpaqueBlock40Q and equipment maps OpaqueBlock40M, unlike the
        // Excel variants. iType is forwarded unchanged, and the cable result comes back through
        // po_cCableResult.
        return ShowDifferencingImportOpenPlantDialog(
            GoTDS,
            (OpaqueBlock40Q*)(pio_aChangedEquipments),
            (Native.CableMap*)(pi_mCables),
            po_cCableResult,
            (OpaqueBlock40M*)(po_aEquipmentMaps),
            iType
            );
    }
    #endregion

    /// <summary>
    /// Returns void, so native callers get no status from the post-import synchronization.
    /// </summary>
    internal static unsafe void ecR5Interop_updateECInstanceAfterImportFromOpenPlant()
    {
        SynchronizeAfterOpenPlantImport(GoTDS);
    }

    #region "Import DB And Excel EquipmentMaps"

    internal static unsafe int ecR5Interop_launchEqpMapImport(
        void* pi_aDBEqpMaps,
        void* pi_aXLSEqpMaps,
        void* po_aChangedEqpMaps)
    {
        // All three map arrays share OpaqueBlock40M, so the database, spreadsheet and changed
        // arrays are told apart only by their position.
        return ShowEqpMapImportDialog(
            GoTDS,
            (OpaqueBlock40M*)(pi_aDBEqpMaps),
            (OpaqueBlock40M*)(pi_aXLSEqpMaps),
            (OpaqueBlock40M*)(po_aChangedEqpMaps));
    }

    #endregion
    #region "Import Options"

    internal static unsafe int ecR5Interop_launchOptions()
    {
        return ShowOptionsDialog(GoTDS);
    }
    #endregion

    #region "Raceway Creation Tool"
    internal static unsafe int ecR5Interop_launchRacewayCreationManager(char *pi_wLibPath, char **po_wTempFile)
    {
        return ShowRacewayCreationDialog(GoTDS, pi_wLibPath, po_wTempFile);
    }
    #endregion

    #region "Raceway Routing Tool"

    internal static unsafe int ecR5Interop_launchRacewayRoutingTool(
        void   *pi_opManager,
        int     pi_bIsModel,
        int     pi_bIsShow
    )
    {
        // The routing tool wrapper is used like the navigation one: show, ___RefreshGrid and
        // ___CloseDialog all go through getInstance, and no instance is deleted.
        ecManagedRacewayRoutingToolWrapper.getInstance().___ShowDialog((ecR5RoutingBaseDataManager*)pi_opManager, pi_bIsModel, pi_bIsShow);
        System.GC.Collect();
        return 1;
    }

    internal static int ecR5Interop_updateRacewayRoutingTool(int pi_iGridID)
    {
        // pi_iGridID is forwarded unchanged to ___RefreshGrid, and the method returns 1 whatever
        // grid id is given.
        ecManagedRacewayRoutingToolWrapper.getInstance().___RefreshGrid(pi_iGridID);
        return 1;
    }

    internal static int ecR5Interop_closeRacewayRoutingTool()
    {
        ecManagedRacewayRoutingToolWrapper.getInstance().___CloseDialog();
        System.GC.Collect();
        return 1;
    }
    #endregion

    #region "Raceway Preference"

    internal static int ecR5Interop_createRacewayRoutingPref()
    {
        // The preference dialog entry points follow the same create, show, update and close split
        // used for navigation, all on the getInstance wrapper.
        ecManagedRacewayPreferenceWrapper.getInstance().___CreateDialog();
        return 1;
    }

    internal static unsafe int ecR5Interop_launchRacewayRoutingPref(
        void   *pi_opTree,
        int     pi_bIsShow
    )
    {
        // pi_opTree must point to an ecRWPreferencesManager, the type it is cast to.
        ecManagedRacewayPreferenceWrapper.getInstance().___ShowDialog((ecRWPreferencesManager*)pi_opTree, pi_bIsShow);
        System.GC.Collect();
        return 1;
    }

    internal static int ecR5Interop_closeRacewayRoutingPref()
    {
        ecManagedRacewayPreferenceWrapper.getInstance().___CloseDialog();
        System.GC.Collect();
        return 1;
    }

    internal static int ecR5Interop_updateRacewayRoutingPref()
    {
        ecManagedRacewayPreferenceWrapper.getInstance().___UpdateDialog();
        return 1;
    }
    #endregion

    #region "Raceway Routing Part"
    internal static unsafe int ecR5Interop_launchRacewayRoutingPart(
        void   *pi_opManager,
        int     pi_bIsModel,
        int     pi_bIsShow
    )
    {
        ecManagedRWRouterPartWrapper.getInstance().___ShowDialog((ecR5RWRouterPartManager*)pi_opManager, pi_bIsModel, pi_bIsShow);
        System.GC.Collect();
        return 1;
    }

    internal static int ecR5Interop_createRacewayRoutingPart()
    {
        ecManagedRWRouterPartWrapper.getInstance().___CreateDialog();
        return 1;
    }

    internal static int ecR5Interop_closeRacewayRoutingPart()
    {
        ecManagedRWRouterPartWrapper.getInstance().___CloseDialog();
        System.GC.Collect();
        return 1;
    }

    /// <summary>
    /// Selects the update direction: 0 calls ___UpdateDialog and 1 calls ___UpdateFromDialog. Any
    /// other value, such as 2, calls neither and still returns 1.
    /// </summary>
    internal static int ecR5Interop_updateRacewayRoutingPart(int pi_bDirection)
    {
        if (pi_bDirection == 0)
        {
            ecManagedRWRouterPartWrapper.getInstance().___UpdateDialog();
        }
        else if (pi_bDirection == 1)
        {
            ecManagedRWRouterPartWrapper.getInstance().___UpdateFromDialog();
        }

        return 1;
    }

    internal static unsafe int ecR5Interop_showRacewayRoutingPartMB(
        char    *cTitle,
        char    *cMsg,
        int      iType,
        int     *iRet
    )
    {
        // iRet is passed as a pointer for the wrapper to use. This method's own return is 1
        // whatever iRet ends up holding.
        ecManagedRWRouterPartWrapper.getInstance().___ShowMessageBox(cTitle, cMsg, iType, iRet);
        return 1;
    }
    #endregion

    internal static unsafe int ecR5Interop_getValueFromGridByAlloc(
        char* pi_cName, char* pi_cGridName, char* pi_cFunName,
        int pi_iRowid, int pi_iColid, char* pio_cValue
    )
    {
        // Unlike ecR5Interop_getValueFromGrid, which takes a char** output, this passes a single
        // char* buffer pointer to GetGridValueByAlloc.
        return GetGridValueByAlloc(GoTDS, pi_cName, pi_cGridName, pi_cFunName,
                                 pi_iRowid, pi_iColid, pio_cValue);
    }
    #region "Test"
    internal static int ecR5Interop_testEvent()
    {
        return 1;
    }
    #endregion

    #region "Launch Output Manager"

    internal static int ecR5Interop_launchOutputManager()
    {
        // The output manager wrapper takes no tree. It follows the same get, show, delete and
        // collect order as the other modal launchers.
        ecManagedOutputManagerWrapper _outMgr =
            ecManagedOutputManagerWrapper.___GetInstance();
        _outMgr.___ShowDialog();
        ecManagedOutputManagerWrapper.___DeleteInstance();
       System.GC.Collect();

        return 1;
    }
    #endregion

    #region "Log Service"

    internal static unsafe void ecR5Interop_Log(char* pi_cCatName, char* pi_cType, char* pi_cMsg)
    {
        // Each argument is read as a null-terminated UTF-16 string. PtrToStringUni turns a null
        // pointer into a null string, which reaches the logger as-is.
        string cMsg = Marshal.PtrToStringUni((IntPtr)pi_cMsg);
        string cType = Marshal.PtrToStringUni((IntPtr)pi_cType);
        string cCatName = Marshal.PtrToStringUni((IntPtr)pi_cCatName);

        RCMLog.___Log(cCatName, cType, cMsg);

        return ;
    }
    #endregion

    #region "Managed Handles"

    /// <summary>
    /// The slot holds a 64-bit GCHandle value written by AllocStringHandle, and the handle must
    /// still be allocated. A zeroed slot, as left by FreeStringHandle, makes FromIntPtr throw, and
    /// a non-string target makes the cast throw InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe string ReadHandleString(HandleSlot* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)slot));
        return (string)handle.Target;
    }

    /// <summary>
    /// Frees the handle so its string is no longer kept alive, then zeroes the slot. Freeing the
    /// same slot twice reaches FromIntPtr with zero, which throws.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeStringHandle(HandleSlot* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)slot));
        handle.Free();
        *(long*)slot = 0L;
    }

    /// <summary>
    /// GCHandle.Alloc without a type argument creates a normal handle that keeps value reachable
    /// until FreeStringHandle releases it. The handle's address is stored in the slot as a 64-bit
    /// value, and the same slot pointer is returned unchanged.
    /// </summary>
    internal static unsafe HandleSlot* AllocStringHandle(HandleSlot* slot, string value)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(value));
        *(long*)slot = (long)handle;
        return slot;
    }

    /// <summary>
    /// Decodes the slot as ReadHandleString does, but casts the target to ecTDSManaged, so the slot
    /// must hold a live handle to that type.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ecTDSManaged GetTdsManagedHandle(TdsHandleSlot* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)slot));
        return (ecTDSManaged)handle.Target;
    }

    /// <summary>
    /// Same free-and-zero sequence as FreeStringHandle, so the same rules apply: free the slot
    /// once, and do not read it after it is zeroed.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeTdsHandle(TdsHandleSlot* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)slot));
        handle.Free();
        *(long*)slot = 0L;
    }
    #endregion

    #region "Native Strings"

    #endregion
}
