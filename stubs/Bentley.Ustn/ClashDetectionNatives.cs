// Stands in for the host's C API types that the interference manager add-in (154) names in its callbacks: file-save,
// change-track and undo notifications, and the component view's display context. The stand-in host raises none of
// these notifications; and the host natives that its Module1 calls (ClashDetectionNativeModule).
using Bentley.DgnPlatform.Store;
namespace Bentley.Ustn
    {
    /// <summary>When a file-save notification comes: before or after the changes are written.</summary>
    public enum ProcessChangesWhen { Before = 0, After = 1 }

    /// <summary>Whether the file being saved has changes.</summary>
    public enum DgnFileChangesFlag { NoChanges = 0, HasChanges = 1 }

    /// <summary>Why a file is saved.</summary>
    public enum DgnSaveReasons { None = 0, UserInitiated = 1, FileClose = 2, FileSaveAs = 3, AutoSave = 4 }

    /// <summary>What an element change did (the first member of a change-track notification's info).</summary>
    public enum CHANGE_TRACK_Action { Add = 1, Delete = 2, Modify = 3, ModifyFence = 4 }

    /// <summary>Who undid or redid a change.</summary>
    public enum CHANGE_TRACK_Source { Undo = 0, Redo = 1 }

    /// <summary>The change-track notifications a task can ask for.</summary>
    public enum CHANGE_TRACK_Callbacks { Track = 1, Undo = 2 }

    /// <summary>A change-track notification's info: the action first.</summary>
    public partial struct changeTrackInfo { public CHANGE_TRACK_Action action; }
    }

namespace Bentley.ComponentView
    {
    /// <summary>The component view's display context (the elements a panel shows apart); the stand-in host draws nothing.</summary>
    public partial struct ComponentViewContext { internal int handle; }
    }

namespace Bentley.Ustn
    {
    /// <summary>An add-in's module descriptor (the host's mdlDesc).</summary>
    public partial struct mdlDesc { internal int handle; }

    /// <summary>A view monitor registered with the host's view manager.</summary>
    public partial struct IViewMonitor { internal int handle; }

    /// <summary>A session monitor registered with the host's session.</summary>
    public partial struct SessionMonitor { internal int handle; }

    /// <summary>The host's view manager (what view monitors register with).</summary>
    public partial struct IViewManager { internal int handle; }

    /// <summary>What a model's cache is: a persistent (dictionary) cache or a model's element cache.</summary>
    public enum DgnCacheType { Model = 0, Persistent = 1 }

    /// <summary>
    /// The base of the interference manager add-in's (154) Module1: the host natives its dialog and criteria caches
    /// call, named as the decompile left them (fy, fw, hu… are the host's file, model and view accessors). The stand-in
    /// host has no views, timers or notifications: the active model and master file are the file it opened.
    /// </summary>
    public unsafe class ClashDetectionNativeModule : UstnNativeModule
        {
        protected ClashDetectionNativeModule () { }

        static mdlDesc* s_currMdlDesc;

        /// <summary>The active model ref (fw, fo).</summary>
        public static DgnModelRef* fw () { return mdlModelRef_getActive (); }
        public static DgnModelRef* fo () { return mdlModelRef_getActive (); }

        /// <summary>The master (active) design file (fy, fq).</summary>
        public static MSDgnFile* fy () { return (MSDgnFile*)mdlDgnFileObj_getMasterFile (); }
        public static MSDgnFile* fq () { return (MSDgnFile*)mdlDgnFileObj_getMasterFile (); }

        /// <summary>The file a model ref belongs to.</summary>
        public static DgnFile* hm (DgnModelRef* modelRef)
            {
            return null == modelRef ? null : NativeObjects.Ptr<DgnFile> (((ModelData)NativeObjects.Target (modelRef)).File);
            }

        /// <summary>Whether the file is read-only (hu); whether it may be written (hl).</summary>
        public static bool hu (DgnFile* file) { return null != file && ((DesignFileData)NativeObjects.Target (file)).ReadOnly; }
        public static bool hl (DgnFile* file) { return null != file && !((DesignFileData)NativeObjects.Target (file)).ReadOnly; }

        /// <summary>Whether a file is an overlay of another: the stand-in opens none.</summary>
        public static int dgnFileObj_isOverlay (DgnFile* file) { return 0; }

        /// <summary>Makes the model ref the active one in the views (hn): the stand-in has no views.</summary>
        public static void hn (DgnModelRef* modelRef) { }

        /// <summary>Design models are 3D in the stand-in's files.</summary>
        public static int mdlModelRef_treatAs3D (DgnModelRef* modelRef) { return null == modelRef ? 0 : 1; }

        /// <summary>The model ref's cache (fp) and its type: every cache is a model's.</summary>
        public static DgnCache* fp (DgnModelRef* modelRef) { return mdlModelRef_getCache (modelRef); }
        public static DgnCacheType dgnCache_getCacheType (DgnCache* cache) { return DgnCacheType.Model; }

        public static mdlDesc* mdlSystem_setCurrMdlDesc (mdlDesc* desc) { mdlDesc* old = s_currMdlDesc; s_currMdlDesc = desc; return old; }

        /// <summary>The host's notification slots: the stand-in raises none, so setting one keeps nothing.</summary>
        public static int mdlSystem_setFunction (int type, int function) { return 0; }
        public static int mdlChangeTrack_setFunction (CHANGE_TRACK_Callbacks type, int function) { return 0; }
        public static int mdlView_setFunction (int type, int function) { return 0; }
        public static int mdlSystem_cancelTimer (int timerHandle) { return 0; }
        public static void mdlSystem_pumpMessages () { System.Windows.Forms.Application.DoEvents (); }
        public static int mdlViewGroup_getActive () { return 0; }

        /// <summary>The view manager (ht), dropping a view monitor (hs), dropping a session monitor (hr), freeing a native object.</summary>
        public static IViewManager* ht () { return null; }
        public static void hs (IViewManager* manager, IViewMonitor* monitor) { }
        public static void hr (SessionMonitor* monitor) { }
        public static void delete (void* p) { }
        }
    }

namespace Bentley.Ustn
    {
    /// <summary>A design file's name and read-only state, as the interference manager add-in (154) asks a file for them.</summary>
    public unsafe partial struct MSDgnFile
        {
        /// <summary>The file's path (a native string the caller copies).</summary>
        public char* GetFileName ()
            {
            fixed (MSDgnFile* file = &this)
                return (char*)System.Runtime.InteropServices.Marshal.StringToHGlobalUni (UstnNativeModule.GetFileName ((DgnFile*)file) ?? string.Empty);
            }

        public bool IsReadOnly ()
            {
            fixed (MSDgnFile* file = &this)
                return ((DesignFileData)NativeObjects.Target (file)).ReadOnly;
            }
        }
    }
