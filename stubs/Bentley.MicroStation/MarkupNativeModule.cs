// Stands in for the CAD host's named expressions (Bentley.MicroStation.Configuration) that the markup add-in (153)
// offers as markup name expressions: the stand-in host defines none, so the lists it loads are empty.
using System;
using System.Collections.Specialized;

namespace Bentley.MicroStation.Configuration
    {
    public partial class NamedExpression
        {
        public string Name { get; set; }
        public string Label { get; set; }
        }

    public static partial class NamedExpressionManager
        {
        /// <summary>The names of the named expressions of a category (with "-" separators between groups); none here.</summary>
        public static StringCollection LoadNamedExpressionsForListBox (bool includeSystem, bool includeUser, string category)
            {
            return new StringCollection ();
            }

        /// <summary>The named expression of that name, or null.</summary>
        public static NamedExpression GetExpressionByName (string name)
            {
            return null;
            }
        }
    }

namespace Bentley.MicroStation
    {
    // What the markup add-in (153) reads of the host's model and element undo/redo events.
    public abstract partial class AddIn
        {
        public partial class ModelChangedEventArgs
            {
            /// <summary>The model that changed.</summary>
            public Bentley.Internal.MicroStation.ModelReference ModelReference { get; set; }
            }

        public partial class ElementUndoRedoEventArgs
            {
            /// <summary>The model of the element before the undo or redo.</summary>
            public IntPtr OldModelRef { get; set; }
            /// <summary>The element's descriptor before the undo or redo.</summary>
            public IntPtr OldElemDescr { get; set; }
            /// <summary>The element after the undo or redo.</summary>
            public Bentley.Internal.MicroStation.Elements.Element NewElement { get; set; }
            }
        }
    }

namespace Bentley.MicroStation
    {
    using System.Linq;
    using System.Runtime.InteropServices;
    using Bentley.DgnPlatform.Store;
    using Bentley.Ustn;

    public partial class Session
        {
        /// <summary>Makes a model of the active file the active model (the host's model activation).</summary>
        internal void ActivateModel (ModelData model)
            {
            ActiveDesignFile = model.File;
            ActiveModel = model;
            }
        }

    /// <summary>
    /// Stands in for the CAD host's natives that the markup add-in's (153) Module1 calls: models and files by name, the
    /// active model and its activation, name checks, string conversions, the undo manager and the document
    /// repository. The stand-in host has no views, named views, named groups, HUD markers, references or undo
    /// history: the active model and master file are the session's; what a view would give is the active model.
    /// </summary>
    public unsafe partial class MarkupNativeModule : UstnNativeModule
        {
        protected MarkupNativeModule () { }

        /// <summary>The host's generic failure status.</summary>
        public const int ERROR = 32768;

        static ModelData Model (DgnModelRef* modelRef) { return null == modelRef ? null : (ModelData)NativeObjects.Target (modelRef); }
        static DesignFileData FileData (DgnFile* file) { return null == file ? null : (DesignFileData)NativeObjects.Target (file); }

        public static void* mdlSystem_getCurrMdlDesc () { return Session.Instance.CurrentMdlDescriptor.ToPointer (); }

        // ---- the active model and master file: the session's
        public static new DgnModelRef* mdlModelRef_getActive () { return null == Session.Instance.ActiveModel ? null : NativeObjects.Ptr<DgnModelRef> (Session.Instance.ActiveModel); }
        public static new DgnFile* mdlDgnFileObj_getMasterFile () { return null == Session.Instance.ActiveDesignFile ? null : NativeObjects.Ptr<DgnFile> (Session.Instance.ActiveDesignFile); }
        public static DgnModelRef* DgnModelRefCurrent () { return mdlModelRef_getActive (); }
        public static int mdlModelRef_isActiveModel (DgnModelRef* modelRef) { return null != modelRef && ReferenceEquals (Model (modelRef), Session.Instance.ActiveModel) ? 1 : 0; }
        public static int mdlModelRef_activateAndDisplay (DgnModelRef* modelRef)
            {
            if (null == modelRef)
                return ERROR;
            Session.Instance.ActivateModel (Model (modelRef));
            return 0;
            }
        /// <summary>No view is selected in the stand-in host.</summary>
        public static int mdlWindow_getSelectedViewIndex () { return -1; }
        /// <summary>Every view shows the active model.</summary>
        public static DgnModelRef* mdlView_getRootModel (int viewIndex) { return mdlModelRef_getActive (); }
        public static ViewInfo* mdlView_getViewInfo (int viewIndex) { return null; }
        public static void* MstnHudManagerInstance () { return null; }
        public static int ViewInfoGetDynamicSettings (ViewInfo* viewInfo) { return 0; }
        public static void HUDMarkerCategorySetVisible (HUDMarkerCategory* category, bool visible, int settings) { }

        // ---- files and models
        public static DgnFile* mdlModelRef_getDgnFile (DgnModelRef* modelRef) { ModelData m = Model (modelRef); return null == m ? null : NativeObjects.Ptr<DgnFile> (m.File); }
        public static int dgnFileObj_isReadOnly (DgnFile* file) { DesignFileData f = FileData (file); return null != f && f.ReadOnly ? 1 : 0; }
        /// <summary>Whether a file is an overlay (markup) file of the master: the stand-in host attaches none.</summary>
        public static new int dgnFileObj_isOverlay (DgnFile* file) { return 0; }
        /// <summary>Files stay open while the stand-in host runs: releasing one keeps it.</summary>
        public static void msDgnFile_release (DgnFile* file) { }
        public static void mdlModelRef_freeWorking (DgnModelRef* modelRef) { }
        public static int mdlWorkDgn_closeFile (DgnModelRef* modelRef) { return 0; }

        /// <summary>The model of that name in the file (its model ref in *modelRef), else ERROR.</summary>
        public static int msDgnFile_modelRefFromModelName (DgnModelRef** modelRef, int modelId, DgnFile* file, char* name, void* parent, int loadCache, void* cacheType)
            {
            DesignFileData f = FileData (file);
            ModelData m = null == f || null == name ? null : f.FindModel (new string (name));
            *modelRef = null == m ? null : NativeObjects.Ptr<DgnModelRef> (m);
            return null == m ? ERROR : 0;
            }

        /// <summary>A model's flag; flag 9 (the model can be used) is set on every model of an open file.</summary>
        public static int mdlModelRef_getModelFlag (DgnModelRef* modelRef, int flag) { return null != Model (modelRef) && 9 == flag ? 1 : 0; }
        public static int mdlModelRef_getChildrenLoaded (DgnModelRef* modelRef) { return 1; }
        public static int mdlModelRef_getRasterRefsLoaded (DgnModelRef* modelRef) { return 1; }
        public static int mdlModelRef_loadReferenceModelsEx (DgnModelRef* modelRef, int loadCaches, int loadRasterRefs, int loadUndisplayed, int loadNested) { return 0; }
        public static referenceFile* DgnModelRefGetReferenceFile (DgnModelRef* modelRef) { return null; }
        public static MSDgnFile* DgnModelRefGetMSDgnFileHandle (DgnModelRef* modelRef) { return (MSDgnFile*)mdlModelRef_getDgnFile (modelRef); }
        public static Bentley.Ustn.Text.FontNumMap* MSDgnFileGetFontNumMap (MSDgnFile* file) { return null; }

        /// <summary>A model name is valid when it is not empty and holds no control character or any of \/:*?"&lt;&gt;|.</summary>
        public static int mdlModel_nameIsValid (char* name)
            {
            string s = null == name ? null : new string (name);
            return !string.IsNullOrEmpty (s) && s.Trim ().Length == s.Length && s.IndexOfAny ("\\/:*?\"<>|".ToCharArray ()) < 0 && !s.Any (char.IsControl) ? 1 : 0;
            }
        public static int mdlView_isNamedViewNameValid (char* name) { return mdlModel_nameIsValid (name); }
        /// <summary>Finds a named view: the stand-in host has none, so it answers "not found" (non-zero).</summary>
        public static int mdlView_findNamed (int viewIndex, int flags, char* name, DgnModelRef* modelRef) { return ERROR; }

        // ---- named groups, element descriptors, display paths: none in the stand-in host
        public static NamedGroupMember* mdlNamedGroup_getMember (NamedGroup* group, uint index) { return null; }
        public static int mdlNamedGroupMember_getFlags (NamedGroupMember* member) { return 0; }
        public static int mdlNamedGroup_addMember (NamedGroup* group, ulong elementId, DgnModelRef* modelRef, int flags) { return ERROR; }
        public static DgnModelRef* mdlDisplayPath_getPathRoot (DisplayPath* path) { return null; }
        public static IElementRef* mdlDisplayPath_getElem (DisplayPath* path, int index) { return DisplayPathTarget (path); }
        public static void mdlElmdscr_freeAll (msElementDescr** descr) { *descr = null; }
        public static int mdlElmdscr_copy (msElementDescr** descr, int source, int destination, int context) { return 0; }
        public static void mdlCopyContext_free (copyContext** context) { *context = null; }
        public static void ElemHandleRelease (Bentley.Ustn.Element.ElemHandle* handle) { }
        public static void DestroyElemHandle (Bentley.Ustn.Element.ElemHandle* handle) { }
        public static int mdlUnits_compare (unitinfo* a, unitinfo* b) { return 0; }
        public static void Vec3dSetXYZ (_dVec3d* v, double x, double y, double z) { v->x = x; v->y = y; v->z = z; }
        public static void Vec2dFromPoints (_dVec2d* v, _dPoint2d* end, _dPoint2d* start) { v->x = end->x - start->x; v->y = end->y - start->y; }

        // ---- dialog callbacks registered by name, and the host's allocator
        public static void UnregisterCallbackName (int owner, char* name) { }
        public static void ReleaseCallbackName (int owner, char* name) { }
        public static void ReleaseCallbackPath (int owner, char* path) { }
        public static void ResetCallbackBase (std.CallbackBase* callback) { }
        public static void dlmSystem_mdlFree (void* p) { memutil_free (p); }

        // ---- the host's undo manager: the stand-in keeps no undo history
        public static ITxnManager* TxnManagerInstance () { return GetTransactionManager (); }
        public static void TxnManagerReverse (ITxnManager* manager) { }
        public static void TxnManagerReinstate (ITxnManager* manager, TxnPos position, bool deleteRedo) { }
        public static void TxnManagerBeginGroup (ITxnManager* manager, bool isUserAction) { }
        public static void mdlState_setCurrentCommandName (char* name) { }

        /// <summary>Shows a message in the host's status field (the stand-in host's output).</summary>
        public static void mdlOutput_status (char* message) { Console.WriteLine (new string (message)); }

        /// <summary>Adds a model of that name to the file (its model ref in *modelRef): 0, or ERROR when the name is taken or the file read-only.</summary>
        public static int mdlModel_create (DgnModelRef** modelRef, DgnFile* file, char* name, char* description, int is3d)
            {
            DesignFileData f = FileData (file);
            string n = new string (name);
            *modelRef = null;
            if (null == f || f.ReadOnly || null != f.FindModel (n))
                return ERROR;
            ModelData model = f.AddModel (n, 0 != is3d);
            model.Description = null == description ? "" : new string (description);
            *modelRef = NativeObjects.Ptr<DgnModelRef> (model);
            return 0;
            }

        // ---- character conversions (the host's multibyte is the ANSI code page)
        public static int mdlCnv_convertUnicodeToMultibyte (char* source, int count, sbyte* destination, int destinationSize)
            {
            byte[] bytes = System.Text.Encoding.Default.GetBytes (new string (source, 0, count));
            int n = System.Math.Min (bytes.Length, destinationSize);
            Marshal.Copy (bytes, 0, (System.IntPtr)destination, n);
            return n;
            }
        public static void CharToMSWChar (char* destination, sbyte* source, uint size)
            {
            string s = new string (source);
            int n = (int)System.Math.Min ((uint)s.Length, size - 1);
            for (int i = 0; i < n; i++)
                destination[i] = s[i];
            destination[n] = '\0';
            }
        public static void MSWCharToChar (sbyte* destination, char* source, uint size)
            {
            byte[] bytes = System.Text.Encoding.Default.GetBytes (new string (source));
            int n = (int)System.Math.Min ((uint)bytes.Length, size - 1);
            Marshal.Copy (bytes, 0, (System.IntPtr)destination, n);
            destination[n] = 0;
            }

        // ---- the host's document repository (its users): the stand-in host is connected to none
        public static DocumentRepository* ConstructDocumentRepository (DocumentRepository* repository)
            {
            for (int i = 0; i < 68; i++)
                ((byte*)repository)[i] = 0;
            return repository;
            }
        public static void InitializeRepositoryUsers (DocumentRepository* repository, bool load) { }
        public static DocumentRepositoryUser* GetRepositoryUser (DocumentRepository* repository, uint index) { return null; }
        }
    }
