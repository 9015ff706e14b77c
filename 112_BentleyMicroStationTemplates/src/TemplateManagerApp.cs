/*
 * Hooks the template add-in into MicroStation session events and turns undo/redo activity into
 * cache and data-tree reloads. Run subscribes each handler and keeps the delegate in a field so
 * AppUnloadedEvent can detach that same instance. During an undo or redo, AppElementUndoRedo and
 * AppXAttributeUndoRedo only record what changed: two hashtables keyed by element pointer, plus an
 * icon flag. AppUndoRedoFinished then acts once on the whole batch and clears that state. A
 * compress flag, set between the Before and After compress events, makes cache-unloading
 * notifications that arrive in that window return without action.
 */
namespace Bentley.MicroStation.Templates
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Windows.Forms;

    using Bentley.MicroStation;
    using Bentley.Internal.MicroStation;
    using Session = Bentley.Internal.MicroStation.Session;
    using Bentley.Internal.MicroStation.Elements;
    using Bentley.MicroStation.Templates.Support;

    [AddInAttribute(MdlTaskID = "TEMPLATEMANAGER", KeyinTree = "TemplateManagerApp.commands.xml.Deflate", Password="<ADDIN_PASSWORD>")]
    public class TemplateManagerApp : AddIn
        {
        #region private instance fields of the TemplateManagerApp
        /// <summary>
        /// XAttribute major ID that is paired with each data tree key as the minor ID to find which
        /// data tree an element's XAttribute belongs to.
        /// </summary>
        private const int TemplateRefMajorId = 22587;
        /// <summary>
        /// Major ID of XAttributes whose undo or redo sets m_DgnIconUndoneRedone.
        /// </summary>
        private const int DgnIconMajorId = 22278;
        /// <summary>
        /// Set by the constructor and returned by TemplateManagerAddIn.
        /// </summary>
        private static TemplateManagerApp s_templateManagerApp;
        /// <summary>
        /// Created on first use; keys are element pointers, so each element holds at most one entry
        /// per undo/redo batch.
        /// </summary>
        private Hashtable m_undoRedoList;                               //HashTable of UndoRedoEntry
        /// <summary>
        /// Used as a set whose keys are reference attachment element pointers and whose values are
        /// null; drained in AppUndoRedoFinished.
        /// </summary>
        private Hashtable m_undoRedoRefReloadList;                      //HashTable of ElementRef               //Handle undo redo of Reference attachments
        /// <summary>
        /// True only between the Before and After compress events.
        /// </summary>
        private Boolean m_DgnCompressing;
        /// <summary>
        /// Set while undo/redo events arrive and cleared in AppUndoRedoFinished once the icon list
        /// has been refreshed.
        /// </summary>
        private Boolean m_DgnIconUndoneRedone;                          // Handle undo redo of the icon attachment element
        private System.String m_PreviousFileName;
        /// <summary>
        /// Each delegate field holds the exact instance added in Run, because removing a newly
        /// constructed delegate would not match by reference in every case.
        /// </summary>
        private ElementUndoRedoEventHandler m_ElementUndoRedoDelegate;
        private XAttributeUndoRedoEventHandler m_XAttributeUndoRedoDelegate;
        private UndoRedoFinishedEventHandler m_UndoRedoFinishedDelegate;
        private NewDesignFileEventHandler m_NewDesignFileDelegate;
        private EventHandler m_ExitDesignFileDelegate;
        private ReferenceAttachedEventHandler m_ReferenceReloadDelegate;
        private ModelChangedEventHandler m_ModelChangedDelegate;
        private DgnCacheUnloadingEventHandler m_DgnCacheUnloadingEventDelegate;
        private CompressDesignFileEventHandler m_CompressDesignFileEventDelegate;
        #endregion

        #region private TemplateManagerApp(System.IntPtr mdlDesc)
        ///<summary>
        ///Constructor for the Template Manager Application of the form
        ///of <c>TemplateManagerApp</c> singleton; this method is private, and
        ///Bentley.MicroStation.AddIn native code is responsible for creating the instance via
        ///the private constructor.
        ///</summary>
        ///<param name="mdlDesc">
        ///opaque handle to the MicroStation mdldesc struct
        ///</param>
        private TemplateManagerApp (System.IntPtr mdlDesc) : base(mdlDesc)
            {
            m_PreviousFileName = String.Empty;
            m_DgnIconUndoneRedone = false;
            // Stored before any event can fire, so TemplateManagerAddIn returns this instance from
            // the start.
            s_templateManagerApp = this;
            m_DgnCompressing = false;
            // Gives the extension manager the add-in instance it works with.
            TemplateExtensionManager.Instance.TemplateManagerAddin = ((AddIn)(this));
            }
        #endregion

        #region public override int Run()
        /// <summary>
        /// Runs the AddIn class.
        /// </summary>
        /// <param name="commandLine">The command line that is passed by Microstation when the AddIn is run.</param>
        public override int Run(String[] commandLine)
            {
            // Each handler is subscribed and stored in one expression; the stored delegate is what
            // AppUnloadedEvent later removes.
            ElementUndoRedoEvent += m_ElementUndoRedoDelegate = new ElementUndoRedoEventHandler(AppElementUndoRedo);
            XAttributeUndoRedoEvent += m_XAttributeUndoRedoDelegate = new XAttributeUndoRedoEventHandler(AppXAttributeUndoRedo);
            UndoRedoFinishedEvent += m_UndoRedoFinishedDelegate = new UndoRedoFinishedEventHandler(AppUndoRedoFinished);
            ExitDesignFileStateEvent += m_ExitDesignFileDelegate = new EventHandler(AppExitDesignFileStateEvent);
            NewDesignFileEvent += m_NewDesignFileDelegate = new NewDesignFileEventHandler(AppNewDesignFileEvent);
            ReferenceAttachedEvent += m_ReferenceReloadDelegate = new ReferenceAttachedEventHandler(AppReferenceAttachedEvent);
            UnloadedEvent += new UnloadedEventHandler(AppUnloadedEvent);
            ModelChangedEvent += this.m_ModelChangedDelegate = new ModelChangedEventHandler(AppModelChangedEvent);
            DgnCacheUnloadingEvent += m_DgnCacheUnloadingEventDelegate = new DgnCacheUnloadingEventHandler(AppDgnCacheUnloadingEvent);
            CompressDesignFileEvent += m_CompressDesignFileEventDelegate = new CompressDesignFileEventHandler(AppCompressDesignFileEvent);
            // The manager is initialized before the registered extenders are loaded into it.
            TemplateManager.Instance.Initialize();
            // Load all the Extenders that have been registered in the config file.
            TemplateManager.Instance.LoadRegisteredExtenders();

            // The render settings file is named through the MS_VECTORICONSETTINGS configuration
            // variable.
            VectorIconHelper.LoadRenderSettingsFile("$(MS_VECTORICONSETTINGS)");
            return 0;
            }
        #endregion

        #region private void AppCompressDesignFileEvent(AddIn sender, AddIn.CompressDesignFileEventArgs eventArgs)
        /// <summary>
        /// Any WhenCode other than Before or After leaves the flag as it is, so the flag spans
        /// exactly one compress.
        /// </summary>
        private void AppCompressDesignFileEvent(AddIn sender, AddIn.CompressDesignFileEventArgs eventArgs)
            {
            if (eventArgs.WhenCode == CompressDesignFileEventArgs.When.Before)
                m_DgnCompressing = true;

            if (eventArgs.WhenCode == CompressDesignFileEventArgs.When.After)
                m_DgnCompressing = false;
            }
        #endregion

        #region private void AppNewDesignFileEvent(AddIn sender, AddIn.NewDesignFileEventArgs eventArgs)
        /// <summary>
        /// Every phase of a design file open or close goes to both kinds of extender first. After
        /// that, AfterDesignFileOpen returns with nothing more to do, and only
        /// BeforeDesignFileClose triggers PrepareToCloseFile.
        /// </summary>
        private void AppNewDesignFileEvent(AddIn sender, AddIn.NewDesignFileEventArgs eventArgs)
            {
            TemplateExtensionManager.InformExtenderOfDesignFileEvent(eventArgs);
            TemplateExtensionManager.InformStyleExtenderOfDesignFileEvent(eventArgs);

            if (NewDesignFileEventArgs.When.AfterDesignFileOpen == eventArgs.WhenCode)
            {
                return;
            }

            if (NewDesignFileEventArgs.When.BeforeDesignFileClose == eventArgs.WhenCode)
                TemplateExtensionManager.PrepareToCloseFile();
            }
        #endregion

        #region private void AppExitDesignFileStateEvent(AddIn sender, EventArgs e)
        /// <summary>
        /// Leaving the design file state clears the active element template, so no template from
        /// the previous file remains active.
        /// </summary>
        private void AppExitDesignFileStateEvent(AddIn sender, EventArgs e)
            {
            TemplateExtensionManager.ActiveElementTemplate = null;
            }
        #endregion

        #region private void AppReferenceAttachedEvent(AddIn sender, AddIn.ReferenceAttachedEventArgs eventArgs)
        /// <summary>
        /// Acts only when a reference is opened and its model reference is not in the master file;
        /// in that case the cached data kept under the attached file's name is emptied.
        /// </summary>
        private void AppReferenceAttachedEvent(AddIn sender, AddIn.ReferenceAttachedEventArgs eventArgs)
            {
            if ((ReferenceAttachedEventArgs.AttachCause.RefOpen == eventArgs.Cause)
                &&
                (!((ModelReference) eventArgs.ReferenceAttachment).IsInMaster))
                {
                // Set it in the cache if the reference doesn't already exist.
                String sourceFilename = eventArgs.ReferenceAttachment.FileName;

                TemplateExtensionManager.EmptyFileCaches(sourceFilename);
                }
            }
            #endregion

        #region Static property TemplateManagerAddIn
        ///<summary>
        /// Gets the TemplateManagerAddIn addin used by TemplateExtensionManager.
        ///</summary>
        public static AddIn TemplateManagerAddIn
            {
            get
                {
                return s_templateManagerApp;
                }
            }
        #endregion

        #region private void AppDgnCacheUnloadingEvent(AddIn sender, DgnCacheUnloadingEventArgs eventArgs)
        /// <summary>
        /// While a compress is in progress the unload is ignored; otherwise the manager is told
        /// which cache pointer is going away.
        /// </summary>
        private void AppDgnCacheUnloadingEvent (AddIn sender, DgnCacheUnloadingEventArgs eventArgs)
            {
            if (m_DgnCompressing)
                return;

            TemplateExtensionManager.HandleDgnCacheUnloading(eventArgs.DgnCachePtr);
            }
        #endregion

        #region private void AppModelChangedEvent(AddIn sender, ModelChangedEventArgs eventArgs)
        /// <summary>
        /// Nothing happens unless the command window is open. Of the change types, only Refresh
        /// acts: it refreshes task tools and records the active file name.
        /// </summary>
        private void AppModelChangedEvent(AddIn sender, ModelChangedEventArgs eventArgs)
            {
            if (!TemplateExtensionManager.IsCommandWindowOpen())
                {
                return;
                }
            switch (eventArgs.Change)
                {
                case AddIn.ModelChangedEventArgs.ChangeType.None:
                    break;
                case AddIn.ModelChangedEventArgs.ChangeType.Refresh:
                    TemplateExtensionManager.RefreshTaskTools();
                    m_PreviousFileName = Session.Instance.GetActiveFileName();
                    break;
                case AddIn.ModelChangedEventArgs.ChangeType.ModelCopySettings:
                    break;
                case AddIn.ModelChangedEventArgs.ChangeType.ChangeTrackChange:
                    break;
                default:
                    break;
                }
                
            }
        #endregion

        #region private void AppUnloadedEvent(AddIn sender, UnloadedEventArgs eventArgs)
        /// <summary>
        /// Application state is saved before anything is torn down, then each stored handler is
        /// detached, and finally icon data and all caches are emptied.
        /// </summary>
        private void AppUnloadedEvent (AddIn sender, UnloadedEventArgs eventArgs)
            {
            TemplateExtensionManager.ApplicationState.Save();

            ElementUndoRedoEvent -= m_ElementUndoRedoDelegate;
            XAttributeUndoRedoEvent -= m_XAttributeUndoRedoDelegate;
            UndoRedoFinishedEvent -= m_UndoRedoFinishedDelegate;
            ExitDesignFileStateEvent -= m_ExitDesignFileDelegate;
            NewDesignFileEvent -= m_NewDesignFileDelegate;
            ReferenceAttachedEvent -= m_ReferenceReloadDelegate;
            ModelChangedEvent -= this.m_ModelChangedDelegate;
            DgnCacheUnloadingEvent -= m_DgnCacheUnloadingEventDelegate;
            CompressDesignFileEvent -= m_CompressDesignFileEventDelegate;

            TemplateExtensionManager.EmptyMdlIconDataFromCache();
            TemplateExtensionManager.EmptyAllCaches(true);
            }
        #endregion

        #region private void AddEntryToUndoRedoList(System.IntPtr elementRefPtr, System.Int32 handlerMinorID, System.Boolean ecxattrChange, System.Boolean headerChange)
        /// <summary>
        /// Records one pending data-tree reload per element pointer. The first call for a pointer
        /// fixes the entry's handler minor ID; a later call for that pointer matters only when
        /// headerChange is true, which clears ECXAttributeChange. Example: an XAttribute undo adds
        /// (p, 5, true, false), and an element undo on p then leaves minor ID 5 and HeaderChange
        /// false but sets ECXAttributeChange to false.
        /// </summary>
        private void AddEntryToUndoRedoList (IntPtr elementRefPtr, int handlerMinorID, bool ecxattrChange, bool headerChange)
            {
            if (m_undoRedoList == null)
                {
                m_undoRedoList = new Hashtable();
                }

            if (m_undoRedoList.ContainsKey(elementRefPtr))
                {
                if (headerChange)
                    {
                    UndoRedoEntry undoRedoEntry = (UndoRedoEntry) m_undoRedoList[elementRefPtr];
                    undoRedoEntry.ECXAttributeChange = false;
                    }
                }
            else
                {
                m_undoRedoList.Add(elementRefPtr, new UndoRedoEntry(handlerMinorID, elementRefPtr, ecxattrChange, headerChange));
                }
            }
        #endregion

        #region private void AddEntryToUndoRedoRefReloadList(System.IntPtr elementRefPtr)
        /// <summary>
        /// Adding a pointer that is already present does nothing, so each reference is reloaded
        /// once per batch.
        /// </summary>
        private void AddEntryToUndoRedoRefReloadList (IntPtr elementRefPtr)
            {
            if (m_undoRedoRefReloadList == null)
                {
                m_undoRedoRefReloadList = new Hashtable();
                }

            if (!m_undoRedoRefReloadList.ContainsKey(elementRefPtr))
                {
                m_undoRedoRefReloadList.Add(elementRefPtr, null);
                }
            }
        #endregion

        #region private void AppUndoRedoFinished(AddIn sender, AddIn.UndoRedoFinishedEventArgs eventArgs)
        /// <summary>
        /// Runs once after a whole undo or redo and acts on what the per-element handlers recorded.
        /// Icon and reference work comes before the data-tree checks, so it still happens when no
        /// data-tree entries were recorded.
        /// </summary>
        private void AppUndoRedoFinished(AddIn sender, AddIn.UndoRedoFinishedEventArgs eventArgs)
            {
            if (m_DgnIconUndoneRedone)
                {
                // The icon list view is refreshed only if the customize dialog exists, but the
                // flag is cleared either way.
                if (null != TemplateManager.CustomizeDialog)
                    {
                    TemplateManager.CustomizeDialog.IconEditorUserControl.RefreshListView();
                    }
                m_DgnIconUndoneRedone = false;
                }

            if (m_undoRedoRefReloadList != null)
                {
                foreach (IntPtr elementRefPtr in m_undoRedoRefReloadList.Keys)
                    {
                    TemplateExtensionManager.ReloadReference(elementRefPtr);
                    }
                // Cleared after the loop rather than inside it, because a Hashtable cannot change
                // while its keys are enumerated.
                m_undoRedoRefReloadList.Clear();
                }

            if (m_undoRedoList == null)
                {
                return;
                }

            if (m_undoRedoList.Count < 1)
                {
                return;
                }

            ECXDataTree ecxDataTree;
            // One keyin lists every affected tree name, each followed by a bar. Example: entries
            // with minor IDs 5, 5 and 7 whose trees are named A and B give "CUSTOMIZE
            // ACTIVEFILEDATARELOAD A|B|".
            String keyin = "CUSTOMIZE ACTIVEFILEDATARELOAD ";

            // Only reload the DataTree once no matter how many instances have changed.
            Dictionary<Int32, Boolean> reloadedDataTree = new Dictionary<Int32,Boolean>();

            foreach (UndoRedoEntry undoRedoEntry in m_undoRedoList.Values)
                {
                if (!reloadedDataTree.ContainsKey(undoRedoEntry.HandlerMinorID))
                    {
                    // Keys are stored as int but the tree lookup takes a ushort, hence the cast. A
                    // null tree adds no name and is not marked, so it is looked up again for the
                    // next entry with that ID.
                    ecxDataTree = TemplateExtensionManager.DataTrees[(ushort) undoRedoEntry.HandlerMinorID];
                    if (null != ecxDataTree)
                        {
                        reloadedDataTree.Add(undoRedoEntry.HandlerMinorID, true);
                        keyin += String.Format("{0}|", ecxDataTree.TreeName);
                        }
                    }
                }

            // The reload is queued as a keyin rather than run directly inside this event.
            Session.Instance.EnqueueKeyinFrom(keyin, Session.InputSource.PrimitiveAddin, false);

            // Cleared so the next undo/redo batch starts empty.
            m_undoRedoList.Clear();
            }
            #endregion

        #region private void AppXAttributeUndoRedo(AddIn sender, AddIn.XAttributeUndoRedoEventArgs eventArgs)
        /// <summary>
        /// Ignores XAttributes on elements outside the active file. For a template-reference or
        /// ECXAttributes XAttribute, a reference attachment element is queued for reload, and the
        /// first data tree whose minor ID the element carries is recorded as an XAttribute-only
        /// change. An icon XAttribute only sets the flag read by AppUndoRedoFinished.
        /// </summary>
        private void AppXAttributeUndoRedo(AddIn sender, AddIn.XAttributeUndoRedoEventArgs eventArgs)
            {
            if (!TemplateExtensionManager.ElementIsInActiveFile(eventArgs.XAttribute.ElemRefPtr))
                {
                return;
                }

            // The second test matches XAttributes whose handler ID is built from the ECXAttributes
            // handler major ID and external schema ID.
            if (eventArgs.XAttribute.MajorId == TemplateRefMajorId
                ||
                eventArgs.XAttribute.HandlerId == Bentley.Internal.MicroStation.Elements.XAttribute.GetHandlerId(Bentley.ECXAttributes.ECXAttributes.GetHandlerMajorId(), Bentley.ECXAttributes.ECXAttributes.GetHandlerExternalSchemaId()))
                {
                if (TemplateExtensionManager.IsReferenceAttachmentElement(eventArgs.XAttribute.ElemRefPtr))
                    {
                    AddEntryToUndoRedoRefReloadList (eventArgs.XAttribute.ElemRefPtr);
                    }

                foreach (KeyValuePair<int, ECXDataTree> kvp in TemplateExtensionManager.DataTrees)
                    {
                    int handledMinorId = kvp.Key;

                    if (XAttribute.ContainsXAttribute (eventArgs.XAttribute.ElemRefPtr, TemplateRefMajorId, handledMinorId))
                        {
                        AddEntryToUndoRedoList(eventArgs.XAttribute.ElemRefPtr, handledMinorId, true, false);
                        // Stops at the first match, so an element carrying several tree IDs is
                        // recorded only under the first key in enumeration order.
                        break;
                        }
                    }
                }
            else if (eventArgs.XAttribute.MajorId == DgnIconMajorId)
                {
                m_DgnIconUndoneRedone = true;
                }
            }
        #endregion

        #region private void AppElementUndoRedo(AddIn sender, AddIn.ElementUndoRedoEventArgs eventArgs)
        /// <summary>
        /// Only modifications are handled. The old element is checked first; if it lies outside the
        /// active file, or if it matches a data tree, the method returns. The new element is
        /// therefore examined only when there is no old element or the old one matched no tree.
        /// Matches are recorded with headerChange set, which clears ECXAttributeChange on an
        /// existing entry.
        /// </summary>
        private void AppElementUndoRedo(AddIn sender, AddIn.ElementUndoRedoEventArgs eventArgs)
            {
            if (ChangeTrackKind.TrackModified != eventArgs.Change)
                {
                return;
                }

            if (IntPtr.Zero != eventArgs.OldElementRef)
                {
                if (!TemplateExtensionManager.ElementIsInActiveFile(eventArgs.OldElementRef))
                    {
                    return;
                    }

                foreach (KeyValuePair<int, ECXDataTree> kvp in TemplateExtensionManager.DataTrees)
                    {
                    int handledMinorId = kvp.Key;

                    if (XAttribute.ContainsXAttribute (eventArgs.OldElementRef, TemplateRefMajorId, handledMinorId))
                        {
                        AddEntryToUndoRedoList(eventArgs.OldElementRef, handledMinorId, true, true);
                        return;
                        }
                    }
                }

            if (IntPtr.Zero != eventArgs.NewElementRef)
                {
                if (!TemplateExtensionManager.ElementIsInActiveFile(eventArgs.NewElementRef))
                    {
                    return;
                    }

                foreach (KeyValuePair<int, ECXDataTree> kvp in TemplateExtensionManager.DataTrees)
                    {
                    int handledMinorId = kvp.Key;

                    if (XAttribute.ContainsXAttribute (eventArgs.NewElementRef, TemplateRefMajorId, handledMinorId))
                        {
                        AddEntryToUndoRedoList(eventArgs.NewElementRef, handledMinorId, true, true);
                        return;
                        }
                    }
                }
            }
            #endregion

        #region public class UndoRedoEntry

        /// <summary>
        /// Pending reload for one element: the data tree handler minor ID it belongs to, and
        /// whether the change came from an ECXAttribute or from an element header.
        /// </summary>
        public class UndoRedoEntry
            {
            #region Public instance fields of UndoRedoEntry
            public int HandlerMinorID;
            public IntPtr ElementRefPtr;
            public Boolean ECXAttributeChange;
            public Boolean HeaderChange;
            #endregion

            #region public UndoRedoEntry(System.Int32 handlerMinorID, System.IntPtr elementRefPtr, System.Boolean ecXAttributeChange, System.Boolean headerChange)
            public UndoRedoEntry(int handlerMinorID, IntPtr elementRefPtr, Boolean ecXAttributeChange, Boolean headerChange)
                {
                HandlerMinorID = handlerMinorID;
                ElementRefPtr = elementRefPtr;
                ECXAttributeChange = ecXAttributeChange;
                HeaderChange = headerChange;
                }
            #endregion

            /// <summary>
            /// Two entries are equal when they refer to the same element.
            /// </summary>
            /// <param name="obj">
            /// A <see cref="System.Object"/>
            /// </param>
            /// <returns>
            /// A <see cref="System.Boolean"/>
            /// </returns>
            public override bool Equals (object obj)
                {
                if (obj == null)
                    {
                    return false;
                    }

                // Requires an exact type match, so an instance of a subclass never equals a base
                // instance.
                if (GetType () != obj.GetType ())
                    {
                    return false;
                    }

                UndoRedoEntry o = (UndoRedoEntry) obj;
                if (o.ElementRefPtr == ElementRefPtr)
                    {
                    return true;
                    }

                return false;
                }

            /// <summary>
            /// Serves as the default hash function .
            /// </summary>
            /// <returns>A hash code for the current object.</returns>
            public override int GetHashCode ()
                {
                // The hash comes from the element pointer alone, which matches Equals, since that
                // compares only ElementRefPtr.
                return (int) ElementRefPtr;
                }
            }
            #endregion
        }
}
