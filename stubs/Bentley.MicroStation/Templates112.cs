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
        public UndoMark (string name, bool modified)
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
            }

        /// <summary>The stand-in host has no graphics of its own: false, unless the WinForms of the add-ins run (under Xvfb) and a caller says so.</summary>
        public bool IsGraphicsInitialized { get; set; }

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
            public enum When { BeforeDesignFileClose = 0, AfterDesignFileOpen = 1 }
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
            public enum ChangeType { None = 0, Refresh = 1, ModelCopySettings = 2, ChangeTrackChange = 3 }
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
        public static uint GetHandlerId (uint majorId, uint minorId)
            {
            return (majorId << 16) | (minorId & 0xFFFF);
            }

        /// <summary>Whether the element holds an XAttribute of the ids.</summary>
        public static unsafe bool ContainsXAttribute (IntPtr elementRef, int majorId, int minorId)
            {
            Bentley.DgnPlatform.Store.ElementData element = IntPtr.Zero == elementRef ? null : Bentley.Ustn.NativeObjects.Target ((void*)elementRef) as Bentley.DgnPlatform.Store.ElementData;
            return null != element && element.XAttributes.Exists (x => x.HandlerMajor == (uint)majorId && x.HandlerMinor == (uint)minorId);
            }
        }
    }
