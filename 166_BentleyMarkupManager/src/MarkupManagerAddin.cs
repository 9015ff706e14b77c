// Description:
//
//  This addin displays all available markups for the current 
//  dynamically loadable reference model or the current overlay. 
//  Markups can be placed in a folder containing multiple markup 
//  overlay files and can be associated with specific reference 
//  models using the Bentley Map Publisher and Bentley Markup 
//  Tools. This addin requires that the markup overlay component 
//  of Bentley Markup Tools be configured with the path to the 
//  folders containing markups.
//
using System;
using System.IO;
using System.Drawing;
using System.Collections.Specialized;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using Bentley.MicroStation;
using Bentley.MicroStation.WinForms;
using Bentley.MicroStation.Print;

using Bentley.Windowing;

using Bentley.Markup;
using Bentley.PowerPlatform;

#region namespaces
namespace Bentley.MarkupManager
{
#endregion

    /// <summary>
    /// Registers the class as a MicroStation addin whose key-in tree resource defines the commands;
    /// the constructor stores the instance in s_app so that every static member below can reach the
    /// shared state.
    /// </summary>
    [AddIn(MdlTaskID="MarkupManager", 
    KeyinTree="Bentley.MarkupManager.commands.xml",
    Password="YOUR_ADDIN_PASSWORD")]
    public class MarkupManagerAddIn : Bentley.MicroStation.AddIn
    {
        /// <summary>
        /// Created lazily by GetLocalizedString on the first lookup and then reused for all later
        /// lookups.
        /// </summary>
        private static ResourceManager s_stringResourceManager = null;
        /// <summary>
        /// Set only by the constructor; every static member dereferences it, so they can only be
        /// used once the host has constructed the addin.
        /// </summary>
        private static MarkupManagerAddIn s_app = null;

        /// <summary>
        /// Stays null until CreateMainForm runs and is reset to null by mainForm_Disposed;
        /// ShowMainForm tests this to decide whether to build and dock a new form.
        /// </summary>
        private MarkupManagerForm m_mainForm = null;
        /// <summary>
        /// Armed by OpenMainForm; its tick calls ShowMainForm with focus requested. Both timers are
        /// Windows Forms timers, so their ticks run on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer m_openTimer = null;
        /// <summary>
        /// Armed by RefreshMainForm and by ShowMainForm while a model activation is in progress;
        /// its tick repopulates the form without taking focus.
        /// </summary>
        private System.Windows.Forms.Timer m_refreshTimer = null;
        /// <summary>
        /// The docked panel that hosts the form; focus, minimize, auto-hide and close requests go
        /// through it rather than through the form.
        /// </summary>
        private WindowContent m_windowContent = null;

        /// <summary>
        /// Cached state of the active model, captured in CreateMainForm and refreshed by the file
        /// and model change callbacks; the static properties below return these cached values
        /// rather than querying the host again.
        /// </summary>
        private bool m_isActiveModelInOverlay = false;
        private bool m_isActiveModel3D = false;
        private bool m_isMarkupBrowserMode = false;
        private bool m_isActiveModelReadOnly = false;
        private bool m_isActiveModelOriginallyReadOnly = false;
        private bool m_isActiveFileDmsDocument = false;
        /// <summary>
        /// Records which cache was filled last: true means m_relatedMarkupHarvestList holds the
        /// current results, false means m_markupHarvestList does.
        /// </summary>
        private bool m_justRelatedMarkupsHarvested = false;
        /// <summary>
        /// Starts true and is set again by ClearMarkupHarvestList, forcing the next aggregated
        /// population to harvest again; PopulateAggregatedMarkups clears it after harvesting.
        /// </summary>
        private bool m_refreshMarkupHarvestList = true;
        /// <summary>
        /// Set by the cancel handlers of the progress forms and polled inside the harvest loops;
        /// the End methods reset them so a cancel never carries into the next operation.
        /// </summary>
        private bool m_cancelMarkupHarvest = false;
        private bool m_cancelMarkupDelete = false;

        /// <summary>
        /// A one-shot flag: the next file-opened or matching model-change event skips its refresh
        /// and clears the flag instead.
        /// </summary>
        private bool m_suspendRefresh = false;
        /// <summary>
        /// Each entry is a semicolon-separated record read in PopulateAggregatedMarkups: folder,
        /// overlay file, model name, then any number of file names compared with the master file's
        /// source URLs.
        /// </summary>
        private StringCollection m_markupHarvestList = null;
        private StringCollection m_relatedMarkupHarvestList = null;
        /// <summary>
        /// Registered from outside through the static property; OnStatusHandler forwards operation
        /// status to it while it is set.
        /// </summary>
        private PrintProgressAndCancel m_printProgressAndCancel = null;
        /// <summary>
        /// The managed id of the thread that constructed the addin, recorded once in the
        /// constructor.
        /// </summary>
        private int m_mainManagedThreadId;
        /// <summary>
        /// Set by the file-opened callback so the next refresh tick calls ActiveFileChanged on the
        /// form before repopulating it.
        /// </summary>
        private bool m_isMainFormRefreshDueToFileChange = false;
        /// <summary>
        /// Guard flags that keep each Begin/End pair from showing a progress form twice or ending
        /// one that was never started.
        /// </summary>
        private bool m_isHarvestProgressFormInUse = false;
        private bool m_isDeleteStatusFormInUse = false;
        private bool m_isUserAccessEnforced = false;

        /// <summary>
        /// Runs the form as a standalone Windows Forms application with its own message loop; no
        /// addin instance is constructed on this path.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MarkupManagerForm());
        }


        /// <summary>
        /// Both timers start disabled with a 500 ms interval, so opens and refreshes always run on
        /// a later tick rather than inside the caller. Browser mode is read from the feature
        /// aspects only once, here.
        /// </summary>
        public MarkupManagerAddIn(System.IntPtr mdlDesc) : base(mdlDesc)
        {
            s_app = this;

            m_openTimer = new System.Windows.Forms.Timer();
            m_openTimer.Interval = 500;
            m_openTimer.Tick += new System.EventHandler(OnMainFormOpen);
            m_openTimer.Enabled = false;

            m_refreshTimer = new System.Windows.Forms.Timer();
            m_refreshTimer.Interval = 500;
            m_refreshTimer.Tick += new System.EventHandler(OnMainFormRefresh);
            m_refreshTimer.Enabled = false;

            m_isMarkupBrowserMode = 
                PowerPlatform.FeatureAspects.IsAllowed(
                PowerPlatform.AspectID.MARKUP_MANAGER_BROWSING);

            m_markupHarvestList = new StringCollection();
            m_relatedMarkupHarvestList = new StringCollection();

            m_mainManagedThreadId = Thread.CurrentThread.ManagedThreadId;
        }


        /// <summary>
        /// Returns the instance recorded by the constructor, or null if none has been constructed.
        /// </summary>
        public static MarkupManagerAddIn GetInstance()
        {
            return s_app;
        }


        internal static MarkupManagerForm MainForm
        {
            get { return s_app.m_mainForm; }
        }


        internal static PrintProgressAndCancel PrintProgressAndCancel
        {
            get { return s_app.m_printProgressAndCancel; }
            set { s_app.m_printProgressAndCancel = value; }
        }


        internal static int MainManagedThreadId
        {
            get { return s_app.m_mainManagedThreadId; }
        }


        /// <summary>
        /// Does nothing when the addin is not constructed or no progress object is registered;
        /// otherwise the status is passed on unchanged.
        /// </summary>
        public static void OnStatusHandler(OperationStatus status)
        {
            if (s_app == null)
            {
                return;
            }

            if (PrintProgressAndCancel != null)
            {
                PrintProgressAndCancel.UpdateStatus(status);
            }
        }


        /// <summary>
        /// Empties both caches and sets the refresh flag, so the next PopulateAggregatedMarkups
        /// harvests the folders again instead of reusing stale entries.
        /// </summary>
        internal static void ClearMarkupHarvestList()
        {
            s_app.m_refreshMarkupHarvestList = true;
            s_app.m_justRelatedMarkupsHarvested = false;
            s_app.m_markupHarvestList.Clear();
            s_app.m_relatedMarkupHarvestList.Clear();
        }


        /// <summary>
        /// Builds an MDL application icon of the requested size and returns it as a
        /// System.Drawing.Icon; the host wrapper is disposed after extraction. The size is passed
        /// by reference to the wrapper, but any change it makes is not returned to the caller.
        /// </summary>
        internal static System.Drawing.Icon GetIconByName(string name, Size iconSize)
        {
            Bentley.MicroStation.WinForms.Icon tempIcon = 
                new Bentley.MicroStation.WinForms.Icon (
                    name,
                    Bentley.MicroStation.WinForms.IconType.MDLApplication,
                    Bentley.MicroStation.WinForms.IconStyle.ColorNormal,
                    Bentley.MicroStation.WinForms.ColorIndex.Default,
                    ref iconSize);

            if (tempIcon == null)
            {
                return null;
            }

            System.Drawing.Icon retVal = tempIcon.GetIcon();
            tempIcon.Dispose();

            return retVal;
        }


        /// <summary>
        /// Prefers converting the extracted icon to a bitmap and falls back to the wrapper's own
        /// bitmap when no icon is available; returns null only when the wrapper itself is null.
        /// </summary>
        internal static Bitmap GetIconBitmapByName(string name, Size iconSize)
        {
            Bitmap retVal = null;

            Bentley.MicroStation.WinForms.Icon tempIcon = 
                new Bentley.MicroStation.WinForms.Icon (
                    name,
                    Bentley.MicroStation.WinForms.IconType.MDLApplication,
                    Bentley.MicroStation.WinForms.IconStyle.ColorNormal,
                    Bentley.MicroStation.WinForms.ColorIndex.Default,
                    ref iconSize);

            if (tempIcon != null)
            {
                System.Drawing.Icon tempIcon2 = tempIcon.GetIcon();

                if (tempIcon2 != null)
                {
                    retVal = tempIcon2.ToBitmap();
                }
                else
                {
                    retVal = tempIcon.GetBitmap();
                }

                tempIcon.Dispose();
            }

            return retVal;
        }


        /// <summary>
        /// Returns the value cached at the last CreateMainForm or model/file change event.
        /// </summary>
        internal static bool IsActiveModelInOverlay
        {
            get { return s_app.m_isActiveModelInOverlay; }
        }


        internal static bool IsActiveModel3D
        {
            get { return s_app.m_isActiveModel3D; }
        }


        /// <summary>
        /// Passes through to the settings object owned by MarkupAddin; mainForm_Disposed saves this
        /// same object.
        /// </summary>
        internal static PersistentSettings PersistentSettings
        {
            get { return MarkupAddin.PersistentSettings; }
        }


        internal static bool IsMarkupBrowserMode
        {
            get { return s_app.m_isMarkupBrowserMode; }
        }


        internal static bool IsActiveModelReadOnly
        {
            get { return s_app.m_isActiveModelReadOnly; }
        }


        internal static bool IsActiveModelOriginallyReadOnly
        {
            get { return s_app.m_isActiveModelOriginallyReadOnly; }
        }


        internal static bool IsUserAccessEnforced
        {
            get { return s_app.m_isUserAccessEnforced; }
        }


        /// <summary>
        /// Opens the form through the same key-in handler a user would invoke, passing an empty
        /// argument, and always reports 0.
        /// </summary>
        public override int Run(string[] commandLineArgs)
        {
			KeyinCommands.Open(String.Empty);
            return 0;
        }


        /// <summary>
        /// Captures the active model state before the form is constructed so the static properties
        /// are current from the start. The six host event subscriptions made here are removed one
        /// for one in mainForm_Disposed, which keeps a later re-creation from attaching duplicate
        /// handlers.
        /// </summary>
        internal static void CreateMainForm()
        {
            s_app.m_isActiveModelInOverlay = MarkupAddin.IsActiveModelInOverlay();
            s_app.m_isActiveModel3D = MarkupAddin.IsActiveModel3D();
            s_app.m_isActiveModelReadOnly = Internal.MicroStation.ModelReference.Active.IsReadOnly;
            s_app.m_isActiveModelOriginallyReadOnly = MarkupAddin.IsActiveFileOriginallyReadonly();
            s_app.m_isActiveFileDmsDocument = IsActiveFileDmsDocument();
            s_app.m_isUserAccessEnforced = MarkupAddin.IsUserAccessEnforced();

            s_app.m_mainForm = new MarkupManagerForm();
            if (s_app.m_mainForm == null)
            {
                return;
            }

            s_app.UnloadedEvent += new UnloadedEventHandler(s_app.app_UnloadedEvent);
            s_app.ReloadEvent += new ReloadEventHandler(s_app.app_ReloadEvent);
            s_app.ElementChangedEvent += new ElementChangedEventHandler(s_app.app_ElementChangeCallback);
            s_app.NewDesignFileEvent += new NewDesignFileEventHandler(s_app.app_FileChangeCallback);
            s_app.ModelChangedEvent += new ModelChangedEventHandler(s_app.app_ModelChangedCallback);
            s_app.ElementUndoRedoEvent += new ElementUndoRedoEventHandler(s_app.app_OnElementUndoRedo);

            // Ties the teardown of state and event handlers to the lifetime of the form rather
            // than to the docking panel.
            MainForm.Disposed += new System.EventHandler(s_app.mainForm_Disposed);
        }


        /// <summary>
        /// Closes the docking panel and drops the reference to it; the check is on the form, so it
        /// assumes the panel exists whenever the form does.
        /// </summary>
        internal static void CloseMainForm()
        {
            if (MainForm != null)
            {
                s_app.m_windowContent.Close();
                s_app.m_windowContent = null;
            }
        }


        /// <summary>
        /// Saves the persistent settings, forgets the form and panel, empties both caches and
        /// detaches the host events. Removing with newly built delegates works because delegate
        /// equality compares target and method.
        /// </summary>
        private void mainForm_Disposed(object sender, System.EventArgs e)
        {
            MarkupAddin.PersistentSettings.Save();

            m_mainForm = null;
            m_windowContent = null;
            m_markupHarvestList.Clear();
            m_relatedMarkupHarvestList.Clear();

            s_app.UnloadedEvent -= new UnloadedEventHandler(s_app.app_UnloadedEvent);
            s_app.ReloadEvent -= new ReloadEventHandler(s_app.app_ReloadEvent);
            s_app.ElementChangedEvent -= new ElementChangedEventHandler(s_app.app_ElementChangeCallback);
            s_app.NewDesignFileEvent -= new NewDesignFileEventHandler(s_app.app_FileChangeCallback);
            s_app.ModelChangedEvent -= new ModelChangedEventHandler(s_app.app_ModelChangedCallback);
            s_app.ElementUndoRedoEvent -= new ElementUndoRedoEventHandler(s_app.app_OnElementUndoRedo);

            // Only the refresh timer is disposed here; the open timer is kept.
            if (m_refreshTimer != null)
            {
                m_refreshTimer.Dispose();
            }
        }


        /// <summary>
        /// Stopping first prevents the tick from firing again while ShowMainForm is running.
        /// </summary>
        public void OnMainFormOpen(object sender, System.EventArgs e)
        {
            m_openTimer.Stop();

            if (ShowMainForm(true, false))
            {
                m_openTimer.Enabled = false;
            }
        }


        /// <summary>
        /// If an open is still pending, the refresh is skipped because the open will perform a full
        /// ShowMainForm itself.
        /// </summary>
        public void OnMainFormRefresh(object sender, System.EventArgs e)
        {
            m_refreshTimer.Stop();

            if (!m_openTimer.Enabled)
            {
                // The flag is consumed here, so ActiveFileChanged runs only once per file change,
                // before the list is rebuilt.
                if (m_isMainFormRefreshDueToFileChange)
                {
                    MainForm.ActiveFileChanged();
                    m_isMainFormRefreshDueToFileChange = false;
                }

                ShowMainForm(false, false);
            }

            m_refreshTimer.Enabled = false;
        }


        /// <summary>
        /// Prepares a markup file for use and reports in isDmsDocument whether it is managed by a
        /// document management system. The master file returns true at once because it is already
        /// open. Other files are resolved to a document; non-DMS files succeed, and DMS files are
        /// checked out for reading or reserved for editing. Any exception yields false, and the
        /// moniker and document are always released.
        /// </summary>
        internal static bool FetchFile(string fileName, bool readOnly, out bool isDmsDocument)
        {
            bool retVal = false;
            isDmsDocument = false;

            // The name comparison ignores case using the current culture.
            if (fileName.Equals (
                Internal.MicroStation.DgnFileObject.GetMasterFile().Filename,
                StringComparison.CurrentCultureIgnoreCase))
            {
                if (s_app.m_isActiveFileDmsDocument)
                {
                    isDmsDocument = true;
                    MainForm.EnableMarkupCommitButton();
                }

                return true;
            }

            Internal.MicroStation.MSDocumentManager docManager = 
                Internal.MicroStation.MSDocumentManager.GetInstance();

            Internal.MicroStation.MSDocumentMoniker moniker = null;
            Internal.MicroStation.MSDocument msDocument = null;

            try
            {
                moniker = docManager.MonikerFromFileName(fileName, null, null);

                if (moniker != null)
                {
                    msDocument = docManager.DocumentFromMoniker(
                        moniker, 
                        0, 
                        Bentley.Ustn.MSDocumentOpenMode.ReadOnly);

                    if (msDocument != null)
                    {
                        if (msDocument.IsDMSDocument())
                        {
                            isDmsDocument = true;

                            // Read-only use needs only a checkout fetch; a non-zero status leaves
                            // the result false without any message.
                            if (readOnly)
                            {
                                int sts = msDocument.Fetch(
                                    Internal.MicroStation.MSDocumentFetchMode.msDocumentFetchMode_Checkout);

                                if (sts == 0)   // FETCH_OK
                                {
                                    retVal = true;
                                }
                            }
                            else // If editing is desired
                            {
                                // Get user's current document access level
                                Internal.MicroStation.MSDocumentAccess userAccess = 
                                    msDocument.GetCurrentUserAccess();

                                // If no write or admin access, try to reserve the file
                                if (userAccess <= Internal.MicroStation.MSDocumentAccess.msDocumentAccess_Read)
                                {
                                    // Determine the max document access level available to the user
                                    Internal.MicroStation.MSDocumentAccess availableAccess = 
                                        msDocument.GetAvailableAccess();

                                    // A reserve is attempted only when the user could gain more
                                    // than read access. Example: current access Read and available
                                    // access Write leads to a reserve fetch; if the status is 0,
                                    // the method returns true and enables the commit button.
                                    if (availableAccess > 
                                        Internal.MicroStation.MSDocumentAccess.msDocumentAccess_Read)
                                    {
                                        int sts = msDocument.Fetch(
                                            Internal.MicroStation.MSDocumentFetchMode.msDocumentFetchMode_Reserve);

                                        // Determine success of reserve operation
                                        if (0 == sts)   // FETCH_OK
                                        {
                                            retVal = true;
                                            MainForm.EnableMarkupCommitButton();

                                            // fetch is asynch; wait until reserved
                                            Thread.Sleep(500);
                                        }
                                        else
                                        {
                                            MessageBox.Show (
                                                GetLocalizedString("ERR_MarkupNotWritable"),
                                                GetLocalizedString("STR_Error"),
                                                MessageBoxButtons.OK);
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show (
                                            GetLocalizedString("ERR_MarkupNotWritable"),
                                            GetLocalizedString("STR_Error"),
                                            MessageBoxButtons.OK);
                                    }
                                }
                                else
                                {
                                    // The user already has more than read access, so no fetch is
                                    // needed.
                                    retVal = true;
                                }
                            }
                        }
                        else
                        {
                            // A file that is not under document management needs no fetch.
                            retVal = true;  // File is non-DMS
                        }
                    }
                }
            }
            catch
            {
            }

            // Cleanup comes after the try block so the moniker and document are released even when
            // an exception was swallowed.
            if (moniker != null)
            {
                moniker.Dispose();
            }

            if (msDocument != null)
            {
                msDocument.Dispose();
            }

            return retVal;
        }


        /// <summary>
        /// Uses the same lookup as FetchFile, applied to the master file; returns false when no
        /// moniker or document is found or when any call throws.
        /// </summary>
        internal static bool IsActiveFileDmsDocument()
        {
            bool retVal = false;

            Internal.MicroStation.MSDocumentManager docManager = 
                Internal.MicroStation.MSDocumentManager.GetInstance();

            Internal.MicroStation.MSDocumentMoniker moniker = null;
            Internal.MicroStation.MSDocument msDocument = null;

            try
            {
                moniker = docManager.MonikerFromFileName (
                    Internal.MicroStation.DgnFileObject.GetMasterFile().Filename,
                    null, 
                    null);

                if (moniker != null)
                {
                    msDocument = docManager.DocumentFromMoniker(
                        moniker, 
                        0, 
                        Bentley.Ustn.MSDocumentOpenMode.ReadOnly);

                    if (msDocument != null)
                    {
                        if (msDocument.IsDMSDocument())
                        {
                            retVal = true;
                        }
                    }
                }
            }
            catch
            {
            }

            if (moniker != null)
            {
                moniker.Dispose();
            }

            if (msDocument != null)
            {
                msDocument.Dispose();
            }

            return retVal;
        }


        /// <summary>
        /// For the active overlay, the answer is the cached read-only flag of the active model; for
        /// any other overlay file, MarkupAddin is asked directly.
        /// </summary>
        internal static bool IsFileReadOnly(string fileName)
        {
            bool retVal = false;

            if (MarkupAddin.IsOverlayFileActive(fileName))
            {
                if (IsActiveModelReadOnly)
                {
                    retVal = true;
                }
            }
            else
            {
                if (MarkupAddin.IsNonactiveOverlayReadonly(fileName))
                {
                    retVal = true;
                }
            }

            return retVal;
        }


        /// <summary>
        /// Lists every markup model stored in the master file under the display name of its folder.
        /// The folder is the text before the last backslash, so "x\y\plan.dgn" gives "x\y". If no
        /// folder moniker is found, the name stays empty.
        /// </summary>
        internal static void PopulateActiveMarkups()
        {
            Internal.MicroStation.DgnFileObject masterFile = 
                Internal.MicroStation.DgnFileObject.GetMasterFile();

            if (masterFile == null)
            {
                return;
            }

            Internal.MicroStation.MSDocumentManager docManager = 
                Internal.MicroStation.MSDocumentManager.GetInstance();

            Internal.MicroStation.MSFolderMoniker folderMoniker = null;

            string folderName = "";
            string filename = masterFile.Filename;
            string path = filename.Substring(0, filename.LastIndexOf('\\'));

            if (path.Length > 0)
            {
                folderMoniker = docManager.MonikerFromFolderName(
                    path,
                    null,
                    null);

                if (folderMoniker != null)
                {
                    folderName = folderMoniker.GetDisplayName();
                    folderMoniker.Dispose();
                    folderMoniker = null;
                }
            }

            Internal.MicroStation.ModelIterator masterFileModels = 
                masterFile.CreateModelIterator();

            Internal.MicroStation.ModelItem model;

            while ((model = masterFileModels.GetNext()) != null)
            {
                if (MarkupAddin.IsMarkupModel(model.ModelName))
                {
                    MarkupData data = MarkupAddin.GetMarkupData(null, model.ModelName);
                    // Passes true as the match flag, the same value PopulateAggregatedMarkups uses
                    // for entries that match the master file.
                    MainForm.AddMarkupToList(folderName, data, true);
                }
            }

            masterFileModels.Dispose();
        }


        /// <summary>
        /// Collects the display names of the master file's folder and, when the active model is in
        /// an overlay, the folder of the reviewed file, skipping any already present in
        /// ignorePaths. An exception ends the collection early, and the paths gathered so far are
        /// still returned.
        /// </summary>
        internal static PathList GetActiveOverlayAndReviewFilePaths(PathList ignorePaths)
        {
            PathList retVal = new PathList();
            string pathName = "";

            // If master file folder not already on useable path path list, add it
            Internal.MicroStation.MSDocumentManager docManager =
                Internal.MicroStation.MSDocumentManager.GetInstance();

            Internal.MicroStation.MSFolderMoniker folderMoniker = null;

            try
            {
                Internal.MicroStation.DgnFileObject masterFile =
                    Internal.MicroStation.DgnFileObject.GetMasterFile();

                string filename = masterFile.Filename;
                string path = filename.Substring(0, filename.LastIndexOf('\\'));
                if (path.Length > 0)
                {
                    folderMoniker = docManager.MonikerFromFolderName(
                        path,
                        null,
                        null);

                    if (folderMoniker != null)
                    {
                        pathName = folderMoniker.GetDisplayName();

                        if ((pathName != null) && (pathName.Length > 0))
                        {
                            // Skipping folders already on the configured list keeps the same
                            // folder from being harvested twice.
                            if (!ignorePaths.Contains(pathName, true))
                            {
                                retVal.Add(pathName);
                            }
                        }

                        folderMoniker.Dispose();
                        folderMoniker = null;
                    }
                }

                // If overlay is active with review file, be sure to add the review file folder
                // if it is not already on useable path path list
                if (s_app.m_isActiveModelInOverlay)
                {
                    filename = MarkupAddin.GetReviewedFileNameOfActiveOverlay();
                    path = filename.Substring(0, filename.LastIndexOf('\\'));
                    if (path.Length > 0)
                    {
                        folderMoniker = docManager.MonikerFromFolderName(
                            path,
                            null,
                            null);

                        if (folderMoniker != null)
                        {
                            pathName = folderMoniker.GetDisplayName();

                            if ((pathName != null) && (pathName.Length > 0))
                            {
                                if (!ignorePaths.Contains(pathName, true))
                                {
                                    retVal.Add(pathName);
                                }
                            }

                            folderMoniker.Dispose();
                            folderMoniker = null;
                        }
                    }
                }
            }
            catch
            {
            }

            if (folderMoniker != null)
            {
                folderMoniker.Dispose();
            }

            return retVal;
        }


        /// <summary>
        /// Walks each folder and picks documents whose names end in ".overlay.dgn". Each one is
        /// fetched with a partial checkout, and MarkupAddin appends its markups to
        /// m_markupHarvestList. Subfolders are handled by recursion when includeSubfolders is set.
        /// The cancel flag is checked for every path and every document. An exception ends the walk
        /// of this call's remaining paths, and the cleanup below then releases whatever was still
        /// held.
        /// </summary>
        internal static void HarvestMarkupsInPath(PathList markupPathList, bool includeSubfolders)
        {
            if (markupPathList.Count == 0)
            {
                return;
            }

            Internal.MicroStation.MSDocumentManager docManager =
                Internal.MicroStation.MSDocumentManager.GetInstance();

            Internal.MicroStation.MSDocumentMoniker docMoniker = null;
            Internal.MicroStation.MSDocument msDocument = null;
            Internal.MicroStation.MSFolderMoniker folderMoniker = null;
            Internal.MicroStation.MSFolder folder = null;
            Internal.MicroStation.MSDocumentMonikerList docList = null;
            Internal.MicroStation.MSFolderMonikerList subFolderList = null;
            
            try
            {
                foreach (string path in markupPathList)
                {
                    if (s_app.m_cancelMarkupHarvest)
                    {
                        break;
                    }

                    if (path.Length == 0)
                    {
                        continue;
                    }

                    folderMoniker = docManager.MonikerFromFolderName(
                        path,
                        null,
                        null);

                    if (folderMoniker == null)
                    {
                        continue;
                    }

                    folder = docManager.FolderFromMoniker(folderMoniker);
                    folderMoniker.Dispose();
                    folderMoniker = null;

                    if (folder == null)
                    {
                        continue;
                    }

                    docList = folder.GetDocuments("*");

                    if (docList != null)
                    {
                        int count = docList.GetCount();

                        for (int index=0; index<count; index++)
                        {
                            if (s_app.m_cancelMarkupHarvest)
                            {
                                break;
                            }

                            // Progress restarts for each folder and counts its documents: the
                            // third of four documents reports 0.75.
                            double percentComplete = (double)(index+1) / (double)count;
                            HarvestProgressAndCancel.SetPercentComplete(percentComplete);

                            docMoniker = docList.GetEntry(index);

                            string docFileName = docMoniker.GetFileName();

                            if (docFileName != null)
                            {
                                string[] parts = docFileName.Split('.');

                                // The name must have at least three dot-separated parts:
                                // "site.overlay.dgn" splits into "site", "overlay", "dgn" and
                                // matches, while "overlay.dgn" has only two parts and is skipped.
                                if ((parts.Length >= 3) &&
                                    (parts[parts.Length-2].Equals("overlay", StringComparison.CurrentCultureIgnoreCase)) &&
                                    (parts[parts.Length-1].Equals("dgn", StringComparison.CurrentCultureIgnoreCase)))
                                {
                                    msDocument = docManager.DocumentFromMoniker(
                                        docMoniker,
                                        0,
                                        Bentley.Ustn.MSDocumentOpenMode.ReadOnly);
                                    
                                    msDocument.FetchByOptions(
                                        Internal.MicroStation.MSDocumentFetchOptions.
                                        msDocumentFetchOptions_PartialCheckout);

                                    MarkupAddin.GetMarkupsInOverlay(
                                        path,
                                        msDocument.GetFileName(),
                                        s_app.m_markupHarvestList);

                                    msDocument.Dispose();
                                    msDocument = null;
                                }

                                docMoniker.Dispose();
                                docMoniker = null;
                            }
                        }

                        docList.Dispose();
                        docList = null;
                    }

                    // The subfolder list is read before the folder is disposed, because it comes
                    // from that folder object.
                    subFolderList = folder.GetSubFolders("*");
                    folder.Dispose();
                    folder = null;

                    if (subFolderList != null)
                    {
                        if (includeSubfolders)
                        {
                            PathList pathList = new PathList();

                            for (int index=0; index<subFolderList.GetCount(); index++)
                            {
                                folderMoniker = subFolderList.GetEntry(index);

                                if (folderMoniker != null)
                                {
                                    pathList.Add(folderMoniker.GetDisplayName());

                                    folderMoniker.Dispose();
                                    folderMoniker = null;
                                }
                            }

                            // Recursive calls always include their own subfolders and have their
                            // own exception handling, so a failure deep in the tree does not stop
                            // the walk at this level.
                            HarvestMarkupsInPath(pathList, true);
                        }

                        subFolderList.Dispose();
                        subFolderList = null;
                    }
                }
            }
            catch
            {
            }

            if (docMoniker != null)
            {
                docMoniker.Dispose();
            }

            if (msDocument != null)
            {
                msDocument.Dispose();
            }

            if (docList != null)
            {
                docList.Dispose();
            }

            if (subFolderList != null)
            {
                subFolderList.Dispose();
            }

            if (folder != null)
            {
                folder.Dispose();
            }

            if (folderMoniker != null)
            {
                folderMoniker.Dispose();
            }
        }


        /// <summary>
        /// Asks MarkupAddin for the overlay files related to the master file across the given
        /// folders and adds their markups to m_relatedMarkupHarvestList, using each file's
        /// directory as the folder. A status of 0 counts as success. This path neither polls the
        /// cancel flag nor reports progress, and any exception is swallowed.
        /// </summary>
        internal static void HarvestRelatedDmsMarkupsInPath(PathList markupPathList, bool includeSubfolders)
        {
            if (markupPathList.Count == 0)
            {
                return;
            }

            try
            {
                StringCollection docManagerPaths = new StringCollection();

                foreach (string path in markupPathList)
                {
                    docManagerPaths.Add(path);
                }

                Internal.MicroStation.DgnFileObject masterFile =
                    Internal.MicroStation.DgnFileObject.GetMasterFile();
                
                StringCollection relatedFilePaths;

                if(MarkupAddin.GetRelatedDmsOverlayFiles(
                    out relatedFilePaths,
                    masterFile.Filename,
                    docManagerPaths,
                    includeSubfolders) == 0)
                {
                    foreach (string path in relatedFilePaths)
                    {
                        string directory = Path.GetDirectoryName(path);

                        MarkupAddin.GetMarkupsInOverlay(
                            directory,
                            path,
                            s_app.m_relatedMarkupHarvestList);
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Repeated calls do nothing until EndHarvestStatusForm runs, so nested or repeated
        /// harvests share one progress form.
        /// </summary>
        internal static void BeginHarvestStatusForm()
        {
            if (s_app.m_isHarvestProgressFormInUse)
            {
                return;
            }

            HarvestProgressAndCancel.BeginHarvestProgress();
            // EndHarvestStatusForm assigns null to this delegate, which drops every handler
            // attached to it, not only this one.
            HarvestProgressAndCancel.OnHarvestCancelled += new HarvestCancelledDelegate(HarvestCancelledHandler);
            s_app.m_isHarvestProgressFormInUse = true;
        }


        /// <summary>
        /// The cancel flag is reset even when no form is in use, so a cancel requested during one
        /// harvest cannot stop the next one.
        /// </summary>
        internal static void EndHarvestStatusForm()
        {
            s_app.m_cancelMarkupHarvest = false;

            if (!s_app.m_isHarvestProgressFormInUse)
            {
                return;
            }

            HarvestProgressAndCancel.EndHarvestProgress();
            HarvestProgressAndCancel.OnHarvestCancelled = null;

            s_app.m_isHarvestProgressFormInUse = false;
        }


        internal static void HarvestCancelledHandler()
        {
            s_app.m_cancelMarkupHarvest = true;
        }


        /// <summary>
        /// Mirrors BeginHarvestStatusForm for delete operations, with its own in-use guard and
        /// cancel flag.
        /// </summary>
        internal static void BeginDeleteStatusForm()
        {
            if (s_app.m_isDeleteStatusFormInUse)
            {
                return;
            }

            DeleteProgressAndCancel.BeginDeleteProgress();
            DeleteProgressAndCancel.OnDeleteCancelled += new DeleteCancelledDelegate(DeleteCancelledHandler);
            s_app.m_isDeleteStatusFormInUse = true;
        }


        /// <summary>
        /// Resets the delete cancel flag before the guard check, so it is cleared even when no form
        /// was shown.
        /// </summary>
        internal static void EndDeleteStatusForm()
        {
            s_app.m_cancelMarkupDelete = false;

            if (!s_app.m_isDeleteStatusFormInUse)
            {
                return;
            }

            DeleteProgressAndCancel.EndDeleteProgress();
            DeleteProgressAndCancel.OnDeleteCancelled = null;

            s_app.m_isDeleteStatusFormInUse = false;
        }


        internal static void DeleteCancelledHandler()
        {
            s_app.m_cancelMarkupDelete = true;
        }


        /// <summary>
        /// Read by callers during a delete to decide whether to stop early; it stays true until
        /// EndDeleteStatusForm.
        /// </summary>
        internal static bool GetCancelMarkupDelete()
        {
            return s_app.m_cancelMarkupDelete;
        }


        /// <summary>
        /// Builds the search path list from the configuration variable and dialog sources enabled
        /// in the settings, adds the master and review folders, and harvests again only when the
        /// cache is stale. It then lists the cached entries, marking or filtering them by whether
        /// they reference one of the master file's source URLs. Any exception is swallowed, and the
        /// progress form is still ended.
        /// </summary>
        internal static void PopulateAggregatedMarkups(bool justRelatedMarkups)
        {
            try
            {
                MarkupSettings markupSettings = new MarkupSettings(MarkupAddin.PersistentSettings);
                PathList useablePathList = new PathList();

                if ((markupSettings.SearchPathSource & PathSource.CfgVar) != 0)
                {
                    useablePathList.Add(markupSettings.CfgVarPaths);
                }

                if ((markupSettings.SearchPathSource & PathSource.Dialog) != 0)
                {
                    useablePathList.Add(markupSettings.DialogPaths);
                }

                PathList overlayAndReviewFilePaths = GetActiveOverlayAndReviewFilePaths(useablePathList);

                // With no folders at all, the method returns before a progress form is shown.
                if ((useablePathList.Count == 0) && (overlayAndReviewFilePaths.Count == 0))
                {
                    return;
                }

                BeginHarvestStatusForm();

                // Harvests again when the refresh flag is set, when switching from a related-only
                // cache to all markups, or when switching to related markups while MarkupAddin
                // supports related lookups. For example, with a fresh full cache and
                // justRelatedMarkups true but no support, nothing is harvested and the full cache
                // is filtered below.
                if (s_app.m_refreshMarkupHarvestList || 
                    ((!justRelatedMarkups && s_app.m_justRelatedMarkupsHarvested) || 
                     (justRelatedMarkups && !s_app.m_justRelatedMarkupsHarvested && 
                      MarkupAddin.IsGetRelatedDmsOverlayFilesSupported())))
                {
                    if (justRelatedMarkups && !s_app.m_justRelatedMarkupsHarvested && 
                        MarkupAddin.IsGetRelatedDmsOverlayFilesSupported())
                    {
                        // The related harvest is wrapped in a batch of file access; the full
                        // harvest below is not.
                        MarkupAddin.BeginBatchFileAccess();
                        s_app.m_relatedMarkupHarvestList.Clear();

                        HarvestRelatedDmsMarkupsInPath(useablePathList, true);
                        HarvestRelatedDmsMarkupsInPath(overlayAndReviewFilePaths, false);

                        MarkupAddin.EndBatchFileAccess();

                        s_app.m_justRelatedMarkupsHarvested = true;
                    }
                    else
                    {
                        s_app.m_markupHarvestList.Clear();
                        HarvestMarkupsInPath(useablePathList, true);
                        // The review and master folders are harvested without subfolders, while
                        // the configured paths include them.
                        HarvestMarkupsInPath(overlayAndReviewFilePaths, false);

                        s_app.m_justRelatedMarkupsHarvested = false;
                    }

                    s_app.m_refreshMarkupHarvestList = false;
                }

                StringCollection fileNames = null;

                // When the related cache is in use, fileNames stays null; it is never read in that
                // case, because each entry is treated as a match directly.
                if (!s_app.m_justRelatedMarkupsHarvested)
                {
                    Internal.MicroStation.DgnFileObject masterFile = 
                        Internal.MicroStation.DgnFileObject.GetMasterFile();

                    // With no master file, a failing status or no source URLs, the progress form
                    // is ended and no aggregated entries are added, even for the all-markups
                    // filter.
                    if ((masterFile == null) ||
                        (MarkupAddin.GetSourceURLs(out fileNames, masterFile.Filename) != (int)PWStatus.OK) ||
                        (fileNames == null) ||
                        (fileNames.Count == 0))
                    {
                        EndHarvestStatusForm();
                        return;
                    }
                }

                StringCollection harvestList = null;

                if (justRelatedMarkups && s_app.m_justRelatedMarkupsHarvested)
                {
                    harvestList = s_app.m_relatedMarkupHarvestList;
                }
                else
                {
                    harvestList = s_app.m_markupHarvestList;
                }

                int count = harvestList.Count;
                double currentMarkup = 0.0;

                foreach (string str in harvestList)
                {
                    if (s_app.m_cancelMarkupHarvest)
                    {
                        break;
                    }

                    currentMarkup++;
                    // The loop body runs only when count is at least 1, so there is no division by
                    // zero: the second of eight entries reports 0.25.
                    double percentComplete = currentMarkup / count;
                    HarvestProgressAndCancel.SetPercentComplete(percentComplete);

                    string[] parts = str.Split (';');

                    // Entries with fewer than three fields are skipped; fields from the fourth on
                    // are the file names to match.
                    if (parts.Length >= 3)
                    {
                        bool fileMatch = false;

                        if (justRelatedMarkups && s_app.m_justRelatedMarkupsHarvested)
                        {
                            fileMatch = true;
                        }
                        else
                        {
                            foreach (string fileName in fileNames)
                            {
                                // Example: the entry "F;a.overlay.dgn;M1;ref.dgn" matches the
                                // source URL "REF.DGN", because the comparison ignores case.
                                for (int index=3; index<parts.Length; index++)
                                {
                                    if (parts[index].Equals(fileName, StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        fileMatch = true;
                                        break;
                                    }
                                }

                                if (fileMatch)
                                {
                                    break;
                                }
                            }
                        }

                        // For the related filter, entries that do not match are left out; for all
                        // markups, they are still added but with a false match flag.
                        if (justRelatedMarkups && !fileMatch)
                        {
                            continue;
                        }

                        string folderName = parts[0];
                        string overlayFileName = parts[1];
                        string modelName = parts[2];

                        MarkupData data = MarkupAddin.GetMarkupData(overlayFileName, modelName);

                        MainForm.AddMarkupToList(folderName, data, fileMatch);
                    }
                }
            }
            catch
            {
            }

            // Placed after the catch block so the progress form is closed even when the harvest
            // threw.
            EndHarvestStatusForm();
        }


        /// <summary>
        /// While a referenced model is being activated, the call is retried later through the
        /// refresh timer and returns false. On first use it creates and docks the form. When focus
        /// is requested and the form already existed, it adjusts the panel and returns true without
        /// repopulating. Otherwise it rebuilds the markup list for the selected filter and updates
        /// the form's controls.
        /// </summary>
        internal static bool ShowMainForm(bool setFocus, bool closeIfOpen)
        {
            bool formNotDockedBeforeCall = false;

            // Return false if referenced model activation in progress
            if (MarkupAddin.IsActivatingModel())
            {
                s_app.m_refreshTimer.Start();
                return false;
            }

            if (MainForm == null)
            {
                CreateMainForm();

                if (MainForm == null)
                {
                    return false;
                }

                // Attach form as a top-level form tied to the addin's lifetime
                MainForm.AttachAsTopLevelForm(s_app, true);

                // Set main form icon
                MainForm.IconName = "MarkupDialog";

                // Use the window manager to dock the form
                WindowManager wm = WindowManager.GetForMicroStation();
                // The same 100 by 100 size is passed as both size arguments of DockPanel.
                Size defaultSize = new Size (100, 100);

                s_app.m_windowContent = wm.DockPanel(
                    MainForm,
                    "MarkupManager",
                    MainForm.Text,
                    DockLocation.Right,
                    defaultSize,
                    defaultSize);

                s_app.m_windowContent.CanDockHorizontally = true;
                s_app.m_windowContent.Icon = MainForm.Icon;

                // Mark it as Net Dockable and set which keyin opens it
                MainForm.NETDockable = true;

                // In browser mode the form does not reopen automatically; otherwise the host
                // reopens it with the load key-in.
                if (IsMarkupBrowserMode)
                {
                    MainForm.AutoOpen = false;
                }
                else
                {
                    MainForm.AutoOpen = true;
                    MainForm.AutoOpenKeyin = "mdl load Bentley.MarkupManager";
                }

                // Allow slider control to change sizes after dock is established
                MainForm.InitializeSplitter();

                // A newly created form starts with empty caches, so its first population always
                // harvests.
                ClearMarkupHarvestList();

                formNotDockedBeforeCall = true;
            }

            // Only the first matching state is handled. A minimized panel is restored, an inactive
            // tab is focused, and auto-hide toggles between collapsed and expanded. An already
            // visible panel is closed only when closeIfOpen is set and the form existed before
            // this call; after closing, m_windowContent is null.
            if ((setFocus) && (s_app.m_windowContent != null))
            {
                // Restore, activate, focus docked form if not being opened
                if (s_app.m_windowContent.Minimized)
                {
                    MainForm.Restore();
                    MainForm.Activate();
                }
                else if (s_app.m_windowContent.Tabbed && !s_app.m_windowContent.Active)
                {
                    s_app.m_windowContent.Focus();
                }
                else if (s_app.m_windowContent.AutoHideCollapsed)
                {
                    s_app.m_windowContent.AutoHideExpand();
                }
                else if (s_app.m_windowContent.AutoHideExpanded)
                {
                    s_app.m_windowContent.AutoHideCollapse();
                }
                else if (closeIfOpen && !formNotDockedBeforeCall)
                {
                    s_app.m_windowContent.Close();
                    s_app.m_windowContent = null;
                }

                // An existing form that was only focused is not repopulated; a newly docked form
                // falls through and is filled below.
                if (!formNotDockedBeforeCall)
                {
                    return true;
                }
            }

            // Bail out if there is no active model
            if (Internal.MicroStation.ModelReference.Active == null)
            {
                return false;
            }

            MainForm.ClearMarkupList();
            string markupFilter = MainForm.GetSelectedMarkupFilter();

            // Captured before PopulateAggregatedMarkups can clear the refresh flag. Right after
            // ClearMarkupHarvestList with the all-markups filter, it is false, so
            // PopulateActiveMarkups is skipped on that pass; the active-markups filter forces it
            // to true.
            bool refreshHarvestListDone = !s_app.m_refreshMarkupHarvestList;

            // If "All markups" is selected in the filter combo box, populate aggregated markups
            if (markupFilter.Equals(GetLocalizedString("LABEL_AllMarkups")))
            {
                PopulateAggregatedMarkups(false);
            }
            // Else if "Related markups" is selected in the filter combo box,
            // populate only related aggregated markups
            else if (markupFilter.Equals(GetLocalizedString("LABEL_RelatedMarkups")))
            {
                PopulateAggregatedMarkups(true);
            }
            // Else if "Active markups" is selected in the filter combo box, 
            // only active markups are populated and there is no need
            // to refresh the harvest list
            else if (markupFilter.Equals(GetLocalizedString("LABEL_ActiveMarkups")))
            {
                refreshHarvestListDone = true;
            }

            if (s_app.m_isActiveModelInOverlay)
            {
                if (refreshHarvestListDone)
                {
                    PopulateActiveMarkups();
                }
            }

            MainForm.SelectOpenMarkup(false);

            // The two buttons are always set to opposite states: a markup model enables review
            // mode, and any other model enables creating a new markup.
            bool isActiveModelMarkup = MarkupAddin.IsMarkupModel(null);
            MainForm.EnableNewMarkupButton(!isActiveModelMarkup);
            MainForm.EnableReviewModeButton(isActiveModelMarkup);

            MainForm.UpdateCommentList();
            MainForm.UpdateMarkupControls(false);
            MainForm.EnsureSelectedListViewItemsAreVisible();
            MainForm.Show();

            // A newly docked form receives focus only after its first population has completed.
            if (formNotDockedBeforeCall)
            {
                s_app.m_windowContent.Focus();
            }

            return true;
        }


        /// <summary>
        /// Requires the docking panel to exist, that is, the form must already be shown.
        /// </summary>
        internal static void SetFocus()
        {
            s_app.m_windowContent.Focus();
        }


        /// <summary>
        /// Uses the LocalizableStrings resources of this assembly. A missing key is returned as
        /// "XX-key-XX", for example "XX-STR_Error-XX", so the gap is visible instead of producing
        /// null.
        /// </summary>
        internal static string GetLocalizedString(string key)
        {
            // Create and initialize the resource manager if it
            // hasn't already been done
            if (s_stringResourceManager == null)
            {
                s_stringResourceManager = new System.Resources.ResourceManager(
                    "Bentley.MarkupManager.LocalizableStrings",
                    System.Reflection.Assembly.GetExecutingAssembly());
            }

            // Look up the localized version
            string retString = s_stringResourceManager.GetString(key);

            // if no localized version exists
            if (retString == null)
            {
                // Use temporary string do indicate that
                // localized string value wasn't found
                retString = string.Format("XX-{0}-XX", key);
            }

            // Return the results
            return retString;
        }


        /// <summary>
        /// Closes the docking panel when the addin is unloaded.
        /// </summary>
        private void app_UnloadedEvent(
            AddIn sender, 
            AddIn.UnloadedEventArgs eventArgs)
        {
            CloseMainForm();
        }


        /// <summary>
        /// Defers the refresh to the timer instead of repopulating inside the event.
        /// </summary>
        private void app_ReloadEvent(
            AddIn sender, 
            AddIn.ReloadEventArgs eventArgs)
        {
            RefreshMainForm();
        }


        /// <summary>
        /// In a document-managed file, any element change enables committing the markup.
        /// </summary>
        private void app_ElementChangeCallback(
            AddIn sender,
            AddIn.ElementChangedEventArgs eventArgs)
        {
            // If active document is DMS, enable commit
            if (s_app.m_isActiveFileDmsDocument)
            {
                MainForm.EnableMarkupCommitButton();
            }
        }


        /// <summary>
        /// After a file opens, the cached model flags are updated. Unless refresh is suspended, the
        /// caches are cleared and a deferred refresh is scheduled that first notifies the form of
        /// the file change. Before a file closes, any in-place edit is ended and a pending refresh
        /// is cancelled.
        /// </summary>
        private void app_FileChangeCallback(
            AddIn sender, 
            AddIn.NewDesignFileEventArgs eventArgs)
        {
            // When a file has been opened
            if (eventArgs.WhenCode == AddIn.NewDesignFileEventArgs.When.After)
            {
                m_isActiveModelInOverlay = MarkupAddin.IsActiveModelInOverlay();
                m_isActiveModel3D = MarkupAddin.IsActiveModel3D();
                m_isActiveModelReadOnly = Internal.MicroStation.ModelReference.Active.IsReadOnly;
                m_isActiveModelOriginallyReadOnly = Internal.MicroStation.ModelReference.Active.IsReadOnly;

                // The suspend flag is consumed here, so it skips exactly one file-opened refresh.
                if (!s_app.m_suspendRefresh)
                {
                    ClearMarkupHarvestList();
                    m_isMainFormRefreshDueToFileChange = true;
                    RefreshMainForm();
                    MainForm.SelectOpenMarkup(true);
                }
                else
                {
                    m_suspendRefresh = false;
                }

                // The DMS flag is recomputed after the refresh has been scheduled; since the
                // refresh runs on a later timer tick, it already sees the new value.
                m_isActiveFileDmsDocument = IsActiveFileDmsDocument();
            }
            else if (eventArgs.WhenCode == AddIn.NewDesignFileEventArgs.When.Before)
            {
                MainForm.EndInplaceEdit();
                m_refreshTimer.Stop();
                m_refreshTimer.Enabled = false;
                // Cleared so that element changes while the file is switching do not enable the
                // commit button.
                m_isActiveFileDmsDocument = false;
            }
        }


        /// <summary>
        /// Activation updates the cached flags; while refresh is suspended, only the buttons and
        /// controls are updated, right away. For the listed change types, a refresh is scheduled
        /// unless refresh is suspended, in which case the flag is consumed instead. Activation
        /// appears in both blocks, so a suspended activation updates the buttons and then clears
        /// the flag.
        /// </summary>
        private void app_ModelChangedCallback(
            AddIn sender, 
            AddIn.ModelChangedEventArgs eventArgs)
        {
            if (eventArgs.Change == AddIn.ModelChangedEventArgs.ChangeType.Activated)
            {   m_isActiveModelInOverlay = MarkupAddin.IsActiveModelInOverlay();
                m_isActiveModel3D = MarkupAddin.IsActiveModel3D();
                m_isActiveModelReadOnly = Internal.MicroStation.ModelReference.Active.IsReadOnly;

                if (m_suspendRefresh)
                {
                    bool isActiveModelMarkup = MarkupAddin.IsMarkupModel(null);
                    MainForm.EnableNewMarkupButton(!isActiveModelMarkup);
                    MainForm.EnableReviewModeButton(isActiveModelMarkup);

                    MainForm.UpdateMarkupControls(false);
                }
            }

            if ((eventArgs.Change == AddIn.ModelChangedEventArgs.ChangeType.Deleted) ||
                (eventArgs.Change == AddIn.ModelChangedEventArgs.ChangeType.Deactivated) || 
                (eventArgs.Change == AddIn.ModelChangedEventArgs.ChangeType.Created) || 
                (eventArgs.Change == AddIn.ModelChangedEventArgs.ChangeType.AddedToOverlay) || 
                (eventArgs.Change == AddIn.ModelChangedEventArgs.ChangeType.NamedGroupModified) || 
                (eventArgs.Change == AddIn.ModelChangedEventArgs.ChangeType.Activated))
            {
                if (!s_app.m_suspendRefresh)
                {
                    RefreshMainForm();
                    MainForm.SelectOpenMarkup(true);
                }
                else
                {
                    m_suspendRefresh = false;
                }
            }
        }


        /// <summary>
        /// Any undo or redo of elements schedules a refresh, because markup content may have
        /// changed.
        /// </summary>
        private void app_OnElementUndoRedo(AddIn sender,AddIn.ElementUndoRedoEventArgs eventArgs)
        {
            RefreshMainForm();
        }


        /// <summary>
        /// Does nothing while no form exists; otherwise the refresh runs on a later tick through
        /// ShowMainForm without focus.
        /// </summary>
        public void RefreshMainForm()
        {
            if (MainForm != null)
            {
                m_refreshTimer.Enabled = true;
                m_refreshTimer.Start();
            }
        }


        /// <summary>
        /// Disabling before starting restarts the 500 ms delay, so the open happens on a later tick
        /// with focus requested.
        /// </summary>
        public void OpenMainForm()
        {
            m_openTimer.Enabled = false;
            m_openTimer.Start();
        }


        /// <summary>
        /// Sets the one-shot flag that the next file-opened event or matching model-change event
        /// consumes instead of refreshing.
        /// </summary>
        public static void SuspendRefresh(bool value)
        {               
            s_app.m_suspendRefresh = value;
        }
    }
}
