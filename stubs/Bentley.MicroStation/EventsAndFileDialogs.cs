// Stands in for the pieces of the CAD host's add-in API that the template manager add-in (112) and its support
// library call: the session's active element settings and selection set (over the stand-in design file: the
// selection is the elements that a "CHOOSE ALL" selected, or that a caller put in it), the host's undo marks
// (the stand-in host has no undo: a mark only records whether it was modified), and the host's message center
// (messages are written to the console).
using System;
using System.Collections.Generic;
using Bentley.DgnPlatform.Store;

namespace Bentley.MicroStation
    {
    public partial class Session
        {
        private readonly Dictionary<string, string> m_activeSettings = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
        private readonly List<ElementData> m_selectionSet = new List<ElementData> ();

        /// <summary>The active element settings (level, colour, weight, style) by name, as the host keeps them for new elements.</summary>
        public IDictionary<string, string> ActiveSettings { get { return m_activeSettings; } }

        /// <summary>The elements of the selection set.</summary>
        public List<ElementData> SelectionSet { get { return m_selectionSet; } }
        }
    }

namespace Bentley.Internal.MicroStation
    {
    /// <summary>An undo mark of the host: the changes made while it is open undo as one step (the stand-in host has no undo).</summary>
    public partial class UndoMark
        {
        public UndoMark (string name, bool modified = false)
            {
            Name = name;
            Modified = modified;
            }

        public string Name { get; private set; }

        /// <summary>Whether anything was changed under the mark.</summary>
        public bool Modified { get; set; }

        public void Clear ()
            {
            }
        }

    public partial class Session
        {
        public enum InputSource
            {
            Unassigned = 0,
            Command = 1,
            CommandLine = 2,
            FromMenu = 3,
            PrimitiveAddin = 4,
            Application = 5,
            Blank2 = 6,
            Blank = 7,
            KeyinTree = 8,
            InSourceUserInterface = 9,
            }

        private bool? m_graphicsInitialized;

        /// <summary>The stand-in host has no graphics of its own: its add-ins' WinForms are its graphics, so true when it runs on a display (DISPLAY set, e.g. under Xvfb), unless a caller says otherwise.</summary>
        public bool IsGraphicsInitialized
            {
            get { return m_graphicsInitialized ?? !string.IsNullOrEmpty (System.Environment.GetEnvironmentVariable ("DISPLAY")); }
            set { m_graphicsInitialized = value; }
            }

        /// <summary>The path of the active design file, or "" when none is open.</summary>
        public string GetActiveFileName ()
            {
            Bentley.DgnPlatform.Store.DesignFileData file = Bentley.MicroStation.Session.Instance.ActiveDesignFile;
            return null == file ? string.Empty : file.Path;
            }

        /// <summary>Queues a key-in; the stand-in host runs it at once.</summary>
        public void EnqueueKeyinFrom (string keyin, InputSource source, bool atFront = false)
            {
            if (!Bentley.MicroStation.Session.Instance.Keyin (keyin))
                Console.WriteLine ("Unknown command: " + keyin.Trim ());
            }

        /// <summary>Dependent elements are updated at once in the stand-in design file: nothing is pending.</summary>
        public void ProcessDependencies ()
            {
            }

        /// <summary>The stand-in host runs no interactive command to restart.</summary>
        public void RestartCurrentCommand ()
            {
            }
        }
    }

namespace Bentley.MicroStation
    {
    /// <summary>The host's design-file, reference, model and undo/redo events of an add-in. The stand-in host has no undo,
    /// references or compression, so only what it does raises them.</summary>
    public partial class AddIn
        {
        public partial class CompressDesignFileEventArgs : EventArgs
            {
            public enum When { Before = 0, After = 1 }
            public When WhenCode { get; set; }
            }

        public partial class NewDesignFileEventArgs : EventArgs
            {
            public enum When { BeforeDesignFileClose = 0, AfterDesignFileOpen = 1, Before = BeforeDesignFileClose, After = AfterDesignFileOpen }
            public When WhenCode { get; set; }
            public string Name { get; set; }
            }

        public partial class ReferenceAttachedEventArgs : EventArgs
            {
            public enum AttachCause { RefOpen = 0, NewAttachment = 1 }
            public AttachCause Cause { get; set; }
            public Bentley.Internal.MicroStation.ModelReference ReferenceAttachment { get; set; }
            }

        public partial class DgnCacheUnloadingEventArgs : EventArgs
            {
            public IntPtr DgnCachePtr { get; set; }
            }

        public partial class ModelChangedEventArgs : EventArgs
            {
            public enum ChangeType { None = 0, Refresh = 1, ModelCopySettings = 2, ChangeTrackChange = 3, Open, Activate, Rename, Description, Delete, UnCreate, UnDelete, UnRename, UndoRename, Activated, Deactivated, Deleted, Created, AddedToOverlay, NamedGroupModified }
            public ChangeType Change { get; set; }
            }

        public partial class UndoRedoFinishedEventArgs : EventArgs
            {
            }

        public partial class XAttributeUndoRedoEventArgs : EventArgs
            {
            public Bentley.Internal.MicroStation.Elements.XAttribute XAttribute { get; set; }
            }

        public partial class ElementUndoRedoEventArgs : EventArgs
            {
            public Bentley.Internal.MicroStation.ChangeTrackKind Change { get; set; }
            public IntPtr OldElementRef { get; set; }
            public IntPtr NewElementRef { get; set; }
            }

        public delegate void CompressDesignFileEventHandler (AddIn sender, CompressDesignFileEventArgs eventArgs);
        public delegate void NewDesignFileEventHandler (AddIn sender, NewDesignFileEventArgs eventArgs);
        public delegate void ReferenceAttachedEventHandler (AddIn sender, ReferenceAttachedEventArgs eventArgs);
        public delegate void DgnCacheUnloadingEventHandler (AddIn sender, DgnCacheUnloadingEventArgs eventArgs);
        public delegate void ModelChangedEventHandler (AddIn sender, ModelChangedEventArgs eventArgs);
        public delegate void UndoRedoFinishedEventHandler (AddIn sender, UndoRedoFinishedEventArgs eventArgs);
        public delegate void XAttributeUndoRedoEventHandler (AddIn sender, XAttributeUndoRedoEventArgs eventArgs);
        public delegate void ElementUndoRedoEventHandler (AddIn sender, ElementUndoRedoEventArgs eventArgs);

        public event CompressDesignFileEventHandler CompressDesignFileEvent;
        public event NewDesignFileEventHandler NewDesignFileEvent;
        public event ReferenceAttachedEventHandler ReferenceAttachedEvent;
        public event DgnCacheUnloadingEventHandler DgnCacheUnloadingEvent;
        public event ModelChangedEventHandler ModelChangedEvent;
        public event UndoRedoFinishedEventHandler UndoRedoFinishedEvent;
        public event XAttributeUndoRedoEventHandler XAttributeUndoRedoEvent;
        public event ElementUndoRedoEventHandler ElementUndoRedoEvent;
        }
    }

namespace Bentley.Internal.MicroStation
    {
    public enum ChangeTrackKind
        {
        TrackDelete = 1,
        TrackAdd = 2,
        TrackModified = 3,
        }

    public partial class ModelReference
        {
        /// <summary>The stand-in design file has no references: every model is in the master file.</summary>
        public bool IsInMaster { get { return true; } }

        public string FileName { get { return null == Model ? string.Empty : Model.File.Path; } }
        }
    }

namespace Bentley.Internal.MicroStation.Elements
    {
    /// <summary>An XAttribute of an element, as the host hands it to undo/redo handlers.</summary>
    public partial class XAttribute
        {
        public IntPtr ElemRefPtr { get; set; }
        public uint MajorId { get; set; }
        public uint HandlerId { get; set; }

        /// <summary>The handler id of a major and minor id, as the host packs them (major in the high half).</summary>
        public static uint GetHandlerId (int majorId, int minorId)
            {
            return ((uint)majorId << 16) | ((uint)minorId & 0xFFFF);
            }

        /// <summary>Whether the element holds an XAttribute of the ids.</summary>
        public static unsafe bool ContainsXAttribute (IntPtr elementRef, int majorId, int minorId)
            {
            Bentley.DgnPlatform.Store.ElementData element = IntPtr.Zero == elementRef ? null : Bentley.Ustn.NativeObjects.Target ((void*)elementRef) as Bentley.DgnPlatform.Store.ElementData;
            return null != element && element.XAttributes.Exists (x => x.HandlerMajor == (uint)majorId && x.HandlerMinor == (uint)minorId);
            }
        }
    }

// More of the host API for 112: the host's file-open dialog parameters and document dialogs (over WinForms file
// dialogs), file name lists read from configuration variables (lists of paths separated by ';'), the queue
// positions and extended key-in queueing, the preferred icon size, element lists and cells of the stand-in file,
// and which add-ins are loaded.
namespace Bentley.Internal.MicroStation
    {
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    public enum FileListAttr
        {
        SingleSelect = 0,
        MultiSelect = 1,
        NoStateDrawingSheetMultiSelect = 2,
        // The dialog flags the markup manager (166) asks for.
        FILELIST_ATTR_DISPLAY_DIALOG = 0x10,
        FILELIST_ATTR_NOT_EXIST_MSG_OFF = 0x20,
        FILELIST_ATTR_PROMPT_OVERWRITE = 0x40,
        FILELIST_ATTR_NOERASE_CONFIRM = 0x80,
        ONLY_DIRECTORIES = 0x100,
        WITH_DGN_EXTENSION = 0x200,
        WITH_NON_DGNLIB_EXTENSION = 0x400,
        IGNORE_EXTENSION = 0x800,
        INCLUDE_OUTSIDE_SPECIFIED_DIRECTORY = 0x1000,
        }

    public enum FindFileType
        {
        XmlFile = 1,
        IconIco = 2,
        IconDgnlib = 3,
        AppIconDllExe = 4,
        AppIconRscSym = 5,
        }

    public enum MSDocumentCreateOptions
        {
        Default = 0,
        NoOpen = 1,
        // The options the markup manager (166) names.
        MSDOCUMENT_CREATE_OPTIONS_NONE = Default,
        MSDOCUMENT_CREATE_OPTIONS_COPY_RSC_DATA = 2,
        }

    /// <summary>What the host's file dialogs show: title, filter, suggested name and folder.</summary>
    public partial class MSDocumentOpenDialogParams : IDisposable
        {
        internal string Title, Filter, FilterInfo, SuggestedFileName, DefaultDir;
        internal FileListAttr OpenCreate;

        public void SetDialogTitle (string title) { Title = title; }
        public void SetDefaultFilter (string filter) { Filter = filter; }
        public void SetFilterInfoString (string info) { FilterInfo = info; }
        public void SetSuggestedFileName (string name) { SuggestedFileName = name; }
        public void SetDefaultDir (string dir) { DefaultDir = dir; }
        public void SetDefFileId (int id) { }
        public void SetOpenCreate (FileListAttr attr) { OpenCreate = attr; }
        public void SetPreIncludeCADFileOpenFilters (bool include) { }
        public void Dispose () { }

        internal T Fill<T> (T dialog) where T : FileDialog
            {
            dialog.Title = Title;
            dialog.FileName = SuggestedFileName;
            dialog.InitialDirectory = DefaultDir;
            if (!string.IsNullOrEmpty (Filter))
                dialog.Filter = (FilterInfo ?? Filter) + "|" + Filter;
            return dialog;
            }
        }

    public static class MSDocumentDialogs
        {
        /// <summary>Asks for a file to open; null when cancelled.</summary>
        public static MSDocument OpenDocumentDialog (this MSDocumentManager manager, MSDocumentOpenDialogParams parameters, FileListAttr attr, Bentley.Ustn.MSDocumentOpenMode mode)
            {
            using (OpenFileDialog dialog = parameters.Fill (new OpenFileDialog ()))
                return DialogResult.OK == dialog.ShowDialog () ? new MSDocument (new MSDocumentMoniker (dialog.FileName)) : null;
            }

        /// <summary>Asks for a file to create; null when cancelled.</summary>
        public static MSDocument CreateNewDocumentDialog (this MSDocumentManager manager, MSDocumentOpenDialogParams parameters, MSDocumentCreateOptions options)
            {
            using (SaveFileDialog dialog = parameters.Fill (new SaveFileDialog ()))
                return DialogResult.OK == dialog.ShowDialog () ? new MSDocument (new MSDocumentMoniker (dialog.FileName)) : null;
            }

        /// <summary>Asks for files to open; null when cancelled.</summary>
        public static MSDocumentList OpenDocumentListEditDialog (this MSDocumentManager manager, MSDocumentOpenDialogParams parameters, object initialList, FileListAttr attr, string initialFile, string suggestedFileName, Bentley.Ustn.MSDocumentOpenMode mode)
            {
            using (OpenFileDialog dialog = parameters.Fill (new OpenFileDialog { Multiselect = FileListAttr.SingleSelect != attr }))
                return DialogResult.OK == dialog.ShowDialog () ? new MSDocumentList (dialog.FileNames) : null;
            }

        /// <summary>Tells the document manager that the document's file was made (nothing to track in the stand-in host).</summary>
        public static int OnNewFileCreated (this MSDocument document)
            {
            return 0;
            }
        }

    /// <summary>Documents picked in a file dialog.</summary>
    public partial class MSDocumentList : IDisposable
        {
        private readonly string[] m_files;
        public MSDocumentList (string[] files) { m_files = files; }
        public int GetCount () { return m_files.Length; }
        public MSDocument GetEntry (int index) { return new MSDocument (new MSDocumentMoniker (m_files[index])); }
        public void Dispose () { }
        }

    public static partial class Environment
        {
        public static bool IsVariableDefined (string name)
            {
            return null != System.Environment.GetEnvironmentVariable (name);
            }
        }

    /// <summary>The host's named tools: a provider (the template manager) registers to give them.</summary>
    public static partial class NamedTools
        {
        public static object Provider { get; private set; }
        public static void RegisterProvider (object provider) { Provider = provider; }
        }

    public static partial class SessionSymbols
        {
        /// <summary>Whether the active model can't be changed (none open counts as read-only).</summary>
        public static bool IsActiveModelReadOnly ()
            {
            Bentley.DgnPlatform.Store.DesignFileData file = Bentley.MicroStation.Session.Instance.ActiveDesignFile;
            return null == file || file.ReadOnly;
            }
        }

    /// <summary>A file name of a list: as stored in the configuration, and expanded.</summary>
    public partial class FileName
        {
        public FileName (string name) { StoredName = name; }
        public string StoredName { get; private set; }
        public string FullName { get { return Path.GetFullPath (StoredName); } }
        public override string ToString () { return StoredName; }
        }

    /// <summary>A list of files named by configuration variables (paths, folders or patterns separated by ';').</summary>
    public partial class FileNameList : List<FileName>
        {
        private static IEnumerable<string> Expand (string variable)
            {
            foreach (string entry in Environment.ExpandVariable (variable).Split (new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                string path = entry.Trim ();
                if (Directory.Exists (path))
                    foreach (string file in Directory.GetFiles (path, "*.dgnlib"))
                        yield return file;
                else if (path.IndexOfAny (new[] { '*', '?' }) >= 0 && Directory.Exists (Path.GetDirectoryName (path) ?? "."))
                    foreach (string file in Directory.GetFiles (Path.GetDirectoryName (path) ?? ".", Path.GetFileName (path)))
                        yield return file;
                else if (File.Exists (path))
                    yield return path;
                }
            }

        public void LoadUsingCfgVariable (string variable, bool unique)
            {
            foreach (string file in Expand (variable))
                if (!unique || !this.Any (f => string.Equals (f.StoredName, file, StringComparison.OrdinalIgnoreCase)))
                    Add (new FileName (file));
            }

        public void RemoveFromListUsingCfgVariable (string variable, bool unused)
            {
            HashSet<string> remove = new HashSet<string> (Expand (variable), StringComparer.OrdinalIgnoreCase);
            RemoveAll (f => remove.Contains (f.StoredName));
            }

        public void Sort (bool ignoreCase)
            {
            Sort ((a, b) => string.Compare (a.StoredName, b.StoredName, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));
            }
        }

    public partial class Session
        {
        public enum InputQueuePosition
            {
            InputQueueFront = 0,
            InputQueueBack = 1,
            }


        /// <summary>Whether elements are selected.</summary>
        public bool IsSelectionSetActive { get { return Bentley.MicroStation.Session.Instance.SelectionSet.Count > 0; } }

        /// <summary>Queues a tool's command (number, task, arguments): the stand-in host runs the arguments as a key-in.</summary>
        public void EnqueueCmd (uint commandNumber, string taskId, string unparsed, bool fromMenu)
            {
            EnqueueKeyinFrom (unparsed, InputSource.FromMenu);
            }

        public void EnqueueKeyinFromExtended (string keyin, bool unused, InputQueuePosition position, string taskId, InputSource source, bool unused2, bool unused3)
            {
            EnqueueKeyinFrom (keyin, source, InputQueuePosition.InputQueueFront == position);
            }
        }

    public partial class ModelReference
        {
        public bool TreatAs3D { get { return null != Model && Model.Is3d; } }
        }
    }

namespace Bentley.Internal.MicroStation.Elements
    {
    /// <summary>Walks the elements of a list or of a cell.</summary>
    public interface IIterator
        {
        bool MoveNextElement ();
        Element CurrentElement { get; }
        }

    internal class ListIterator : IIterator
        {
        private readonly IEnumerator<Bentley.DgnPlatform.Store.ElementData> m_elements;
        public ListIterator (IEnumerable<Bentley.DgnPlatform.Store.ElementData> elements) { m_elements = elements.GetEnumerator (); }
        public bool MoveNextElement () { return m_elements.MoveNext (); }
        /// <summary>The current element, around its native element ref as the host hands elements out.</summary>
        public unsafe Element CurrentElement { get { return new Element ((IntPtr)Bentley.Ustn.NativeObjects.Ptr<Bentley.IElementRef> (m_elements.Current), IntPtr.Zero); } }
        }

    /// <summary>A list of elements: the selection set's.</summary>
    public partial class List
        {
        private readonly List<Bentley.DgnPlatform.Store.ElementData> m_elements;
        private List (List<Bentley.DgnPlatform.Store.ElementData> elements) { m_elements = elements; }

        /// <summary>The selected elements, or null when none is selected.</summary>
        public static List FromSelectionSet ()
            {
            List<Bentley.DgnPlatform.Store.ElementData> selection = Bentley.MicroStation.Session.Instance.SelectionSet;
            return 0 == selection.Count ? null : new List (new List<Bentley.DgnPlatform.Store.ElementData> (selection));
            }

        public IIterator GetIterator () { return new ListIterator (m_elements); }
        }

    /// <summary>A cell: the stand-in file's elements have no children, so no element is one (a cast gives null).</summary>
    public partial class Cell : Element
        {
        public enum CellDisplayType { Normal = 0, PointCell = 1 }
        private Cell () : base (null) { }
        public CellDisplayType CellType { get { return CellDisplayType.Normal; } }
        public IIterator GetChildrenIterator () { return null; }
        }

    public partial class Element
        {
        /// <summary>The element's data: given, or found from its element ref.</summary>
        internal unsafe Bentley.DgnPlatform.Store.ElementData ResolvedData
            {
            get { return Data ?? (IntPtr.Zero == ElementRef ? null : Bentley.Ustn.NativeObjects.Target ((void*)ElementRef) as Bentley.DgnPlatform.Store.ElementData); }
            }

        public bool IsInActiveFile
            {
            get { Bentley.DgnPlatform.Store.ElementData data = ResolvedData; return null != data && ReferenceEquals (data.Model.File, Bentley.MicroStation.Session.Instance.ActiveDesignFile); }
            }
        }
    }

namespace Bentley.MicroStation
    {
    public partial class AddIn
        {
        /// <summary>Whether an add-in of the task id is loaded in the stand-in host.</summary>
        public static bool IsAddInLoaded (string taskId)
            {
            return Session.Instance.IsAddInLoaded (taskId);
            }

        /// <summary>Loads an add-in library by name: the stand-in host loads only the add-ins named on its command line; returns non-zero.</summary>
        public static int LoadLibraryAddIn (string assemblyName, string taskId, string domain, string arguments)
            {
            return 1;
            }

        /// <summary>Loads the assemblies a configuration variable lists (add-ins of the task): the stand-in host loads only those named on its command line.</summary>
        public static void LoadAssemblyListByConfigVar (string variable, string taskId, Type attributeType)
            {
            }
        }
    }

namespace Bentley.MicroStation
    {
    public partial class Session
        {
        /// <summary>Whether an add-in of the task id is loaded.</summary>
        public bool IsAddInLoaded (string taskId)
            {
            return m_addIns.Exists (a => string.Equals (a.TaskId, taskId, StringComparison.OrdinalIgnoreCase));
            }
        }
    }

namespace Bentley.MicroStation.WinForms
    {
    public partial class Adapter
        {
        /// <summary>Attaches the form to the host window of the add-in that owns it.</summary>
        public void AttachAsTopLevelForm (Bentley.ResourceManagement.IMatchLifetime owner, bool savePosition, string name)
            {
            AttachAsTopLevelForm ((AddIn)owner, savePosition, name);
            }
        }
    }
