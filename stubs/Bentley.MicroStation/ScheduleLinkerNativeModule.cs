// Stands in for the pieces of the CAD host that the schedule linker add-in (150, Bentley.ScheduleLinker) calls: the
// add-in's element-change events, and the host's native functions its Module1 (derived from ScheduleLinkerNativeModule)
// reaches: element refs and unions, display paths, element agendas, scans, model refs, timers, memory, the process,
// the main window, resource files, and the schedule linker's licence check. The stand-in host has no animator: no
// element is an animation actor and no element is a schedule table. Its licence check always refuses.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.DgnPlatform.Store;
using Bentley.Ustn;

namespace Bentley.MicroStation
    {
    public partial class AddIn
        {
        /// <summary>An element change: the old and new element descriptors (IntPtr.Zero where there is none).</summary>
        public partial class ElementChangedEventArgs : EventArgs
            {
            public Bentley.Internal.MicroStation.ChangeTrackKind Change { get; set; }
            public IntPtr OldElemDescr { get; set; }
            public IntPtr NewElemDescr { get; set; }
            }

        /// <summary>An element change undone or redone: the element's descriptor after it.</summary>
        public partial class ElementUndoRedoEventArgs
            {
            public IntPtr NewElemDescr { get; set; }
            }

        public delegate void ElementChangedEventHandler (AddIn sender, ElementChangedEventArgs eventArgs);

        /// <summary>Raised when an element changes (the stand-in host changes no elements itself).</summary>
        public event ElementChangedEventHandler ElementChangedEvent;

        /// <summary>Tells the add-in of an element change, as the host does after each one.</summary>
        public void RaiseElementChanged (ElementChangedEventArgs eventArgs)
            {
            ElementChangedEventHandler handler = ElementChangedEvent;
            if (null != handler)
                handler (this, eventArgs);
            }
        }

    /// <summary>The base of the schedule linker's Module1: its native calls reach these.</summary>
    public unsafe partial class ScheduleLinkerNativeModule : UstnNativeModule
        {
        protected ScheduleLinkerNativeModule () { }

        /// <summary>How an element changed, as the native module names the kinds (the values of the session's ChangeTrackKind).</summary>
        public enum ChangeTrackKind { Delete = 1, Add = 2, Modify = 3 }

        /// <summary>A list of elements, each with the model ref it was found through.</summary>
        public partial struct ElementAgenda { internal int handle; }

        static readonly List<List<KeyValuePair<IntPtr, IntPtr>>> s_agendas = new List<List<KeyValuePair<IntPtr, IntPtr>>> ();
        static readonly Dictionary<IntPtr, IntPtr> s_unions = new Dictionary<IntPtr, IntPtr> ();
        static readonly Dictionary<int, IntPtr> s_functions = new Dictionary<int, IntPtr> ();

        /// <summary>A new empty agenda (the host's ElementAgenda constructor).</summary>
        public static ElementAgenda* NewAgenda ()
            {
            ElementAgenda* agenda = (ElementAgenda*)Marshal.AllocHGlobal (sizeof (ElementAgenda));
            lock (s_agendas)
                {
                s_agendas.Add (new List<KeyValuePair<IntPtr, IntPtr>> ());
                agenda->handle = s_agendas.Count - 1;
                }
            return agenda;
            }

        /// <summary>The elements of an agenda, in order.</summary>
        public static List<KeyValuePair<IntPtr, IntPtr>> AgendaEntries (ElementAgenda* agenda) { return s_agendas[agenda->handle]; }

        // An entry's handle is its element ref's pointer: non-null for an entry, null for none.
        public static Bentley.Ustn.Element.EditElemHandle* InsertAgendaElement (ElementAgenda* agenda, IElementRef* elemRef, DgnModelRef* modelRef, bool atHead)
            {
            KeyValuePair<IntPtr, IntPtr> entry = new KeyValuePair<IntPtr, IntPtr> ((IntPtr)elemRef, (IntPtr)modelRef);
            if (atHead)
                AgendaEntries (agenda).Insert (0, entry);
            else
                AgendaEntries (agenda).Add (entry);
            return (Bentley.Ustn.Element.EditElemHandle*)elemRef;
            }

        /// <summary>The entry of the element and model between startIndex and endIndex (-1: the end), or null.</summary>
        public static Bentley.Ustn.Element.EditElemHandle* FindAgendaElement (ElementAgenda* agenda, IElementRef* elemRef, DgnModelRef* modelRef, uint startIndex, int endIndex)
            {
            List<KeyValuePair<IntPtr, IntPtr>> entries = AgendaEntries (agenda);
            int end = endIndex < 0 ? entries.Count - 1 : Math.Min (endIndex, entries.Count - 1);
            for (int i = (int)startIndex; i <= end; i++)
                if (entries[i].Key == (IntPtr)elemRef && entries[i].Value == (IntPtr)modelRef)
                    return (Bentley.Ustn.Element.EditElemHandle*)elemRef;
            return null;
            }

        static ElementData Element (IElementRef* elemRef) { return (ElementData)NativeObjects.Target (elemRef); }

        /// <summary>The element's union: its header (type, level, id), in a block kept for the element ref.</summary>
        public static msElementUnion* GetElementUnion (IElementRef* elemRef)
            {
            IntPtr block;
            lock (s_unions)
                if (!s_unions.TryGetValue ((IntPtr)elemRef, out block))
                    {
                    block = Marshal.AllocHGlobal (64);
                    for (int i = 0; i < 64; i += 8)
                        Marshal.WriteInt64 (block, i, 0);
                    s_unions[(IntPtr)elemRef] = block;
                    }
            ElementData e = Element (elemRef);
            msElementUnion* u = (msElementUnion*)block;
            u->ehdr.type = e.Type;
            u->ehdr.level = (int)e.Level;
            u->ehdr.uniqueId = e.Id;
            // The element id also where the host's header keeps it (16 bytes in), which the add-in reads for its trace.
            *(ulong*)((byte*)block + 16) = e.Id;
            return u;
            }

        public static int elementRef_getElemType (IElementRef* elemRef) { return Element (elemRef).Type; }
        public static int elementRef_isElementDeleted (IElementRef* elemRef) { return Element (elemRef).Deleted ? 1 : 0; }

        /// <summary>The stand-in host has no animator: no element is an animation actor.</summary>
        public static int mdlAnimate_isActorCell (msElementUnion* element) { return 0; }

        /// <summary>The stand-in host has no animator: no element is an animation schedule table.</summary>
        public static int mdlSchedule_isValidScheduleTable (msElementDescr* descr) { return 0; }

        public static DgnModelRef* mdlDisplayPath_getPathRoot (DisplayPath* displayPath) { return displayPath->GetPathRoot (); }
        public static IElementRef* mdlDisplayPath_getElem (DisplayPath* displayPath, int index) { return displayPath->GetElem (index); }

        /// <summary>A scan's model: scans of the stand-in host run over the active model.</summary>
        public static DgnModelRef* mdlScanCriteria_getModel (scanCriteria* criteria) { return mdlModelRef_getActive (); }

        /// <summary>The stand-in file has no references: every model is its own root.</summary>
        public static DgnModelRef* mdlModelRef_getRootParent (DgnModelRef* modelRef) { return modelRef; }

        /// <summary>The schedule linker's licence check: the stand-in of the licence service always refuses (0).</summary>
        public static int schedule_isValidLicense (bool showMessage) { return 0; }

        // ---- the host's timers, system functions, memory, process and windows
        /// <summary>Timers of the stand-in host never fire, so cancelling one has nothing to stop.</summary>
        public static int mdlSystem_cancelTimer (int timerHandle) { return 0; }

        /// <summary>Registers (or with null, removes) a function the host calls for a system event (the stand-in raises none).</summary>
        public static void* mdlSystem_setFunction (int type, void* function)
            {
            IntPtr old;
            lock (s_functions)
                {
                s_functions.TryGetValue (type, out old);
                if (null == function)
                    s_functions.Remove (type);
                else
                    s_functions[type] = (IntPtr)function;
                }
            return (void*)old;
            }

        public static void* getFunctionPointer (Delegate function) { return (void*)Marshal.GetFunctionPointerForDelegate (function); }
        public static void* malloc (uint size) { return (void*)Marshal.AllocHGlobal ((IntPtr)size); }
        public static void free (void* p) { if (null != p) Marshal.FreeHGlobal ((IntPtr)p); }
        public static void delete (void* p) { free (p); }
        public static void* GetCurrentProcess () { return (void*)System.Diagnostics.Process.GetCurrentProcess ().Handle; }
        public static int TerminateProcess (void* process, uint exitCode) { Environment.Exit ((int)exitCode); return 1; }

        /// <summary>The stand-in host has no main window.</summary>
        public static void* mdlWindow_getMainWindow () { return null; }
        public static bool mdlWindow_isMstnQueueMessageParented (void* window) { return false; }

        /// <summary>The host's message center: the stand-in host writes "Priority: brief" (and the detail) to standard output.</summary>
        public static void mdlOutput_messageCenter (string priority, string brief, string detailed, bool openAlertBox)
            {
            Console.WriteLine (priority + ": " + brief);
            if (!string.IsNullOrEmpty (detailed))
                Console.WriteLine ("  " + detailed);
            }

        /// <summary>Resource files are not opened by the stand-in host: closing one does nothing.</summary>
        public static int mdlResource_closeFile (uint handle) { return 0; }
        }
    }

namespace Bentley.MicroStation
    {
    /// <summary>
    /// The host's animator as the schedule linker reaches it. The stand-in host has no animator: there is no animation
    /// model (and none can be made), so there is no schedule, no task and no linker settings kept with one.
    /// </summary>
    public unsafe partial class ScheduleLinkerNativeModule
        {
        /// <summary>The status of a failed host call.</summary>
        public const int ERROR = 32768;

        /// <summary>The active animation model, or null: the stand-in host has none.</summary>
        public static void* mdlAnimate_getActiveModel () { return null; }

        /// <summary>Makes a default animation model: the stand-in host can't (ERROR).</summary>
        public static int mdlAnimate_createDefaultModel (void** model) { *model = null; return ERROR; }

        /// <summary>The active schedule of an animation model, or null.</summary>
        public static void* mdlAnimate_getActiveSchedule (void* model) { return null; }

        /// <summary>The linker settings (XML) kept with an animation model, or null.</summary>
        public static string mdlAnimate_getLinkerSettings (void* model) { return null; }

        public static int mdlAnimate_setLinkerSettings (void* model, string settings) { return ERROR; }

        /// <summary>The number of tasks of a schedule, and one task (null past the end).</summary>
        public static int mdlSchedule_getTaskCount (void* schedule) { return 0; }
        public static void* mdlSchedule_getTask (void* schedule, int index) { return null; }

        public static int mdlSchedule_isTaskManuallyLinked (void* schedule, uint taskId) { return 0; }
        public static int mdlSchedule_removeTaskElements (void* schedule, uint taskId) { return ERROR; }
        public static int mdlSchedule_addTaskElements (void* schedule, uint taskId, ElementAgenda* elements) { return ERROR; }
        }
    }
