namespace Bentley.Markup
{
    using System;
    using System.Runtime.InteropServices;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.IO;
    using System.Xml;

    using Bentley.Internal.MicroStation;
    using Bentley.Internal.MicroStation.Interop;
    using Bentley.Interop.MicroStationDGN;
    using Bentley.Logging;
    using Bentley.MicroStation;
    using Bentley.Ustn;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.Instance;
    using Bentley.Geometry;
    using Bentley.General;
    using static Bentley.General.Switchboard;
    using System.Collections.Generic;
    using Bentley.Internal.MicroStation.Elements;
    using System.Collections.Specialized;
    using Bentley.MicroStation.Configuration;
    using Bentley.ECXAttributes;

    /****************************************************************************************
    *   MarkupAddin
    *****************************************************************************************/

    /// <summary>
    /// The MarkupAddin class is the root entry point to this MicroStation .Net addin. It 
    /// maps all the .NET MDL Library entrypoints to the methods of this class.
    /// </summary>
    [AddInAttribute(KeyinTree = "markup.commands.xml", MdlTaskID = "MARKUP",
        Password = "ADDIN_PASSWORD_PLACEHOLDER")]
    public partial class MarkupAddin : AddIn
    {
        static int s_argc;
        static unsafe sbyte** s_argv;
        static MarkupAddin s_instance = null;
        static PersistentSettings s_settings = null;
        static MarkupConfig s_config = null;
        static ILogger s_log;

        static IECSchema s_markupSchema;
        static IECClass s_markupClass;
        /// <summary>
        /// These in-progress flags make OnModelChanged skip events for deletes, renames and
        /// description or flag changes this add-in makes itself, so they are not handled twice.
        /// </summary>
        static bool s_deleteInProgress;
        static bool s_renameInProgress;
        static bool s_savedViewRenameInProgress;
        static bool s_setDescriptionInProgress;
        static bool s_setModelFlagInProgress;
        /// <summary>
        /// Holds the overlay files with unsaved updates. Null and empty both mean nothing is
        /// uncommitted.
        /// </summary>
        static List<string> m_updatedOverlayFiles;

        static StringCollection s_priorityStrings;
        static StringCollection s_statusStrings;
        static string s_defaultPriority;
        static string s_defaultStatus;
        /// <summary>
        /// Set once the status and priority lists have been filled. After that, config changes are
        /// not picked up until the add-in is reloaded.
        /// </summary>
        static bool s_arePriorityAndStatusStringsLoaded;
        static bool s_isFeatureTracked;

        /// <summary>
        /// Routes model events to their handlers. Rename, Description and Delete events are ignored
        /// while this add-in is making that change itself (see the in-progress flags). Only the
        /// first matching change type is handled.
        /// </summary>
        static private unsafe void OnModelChanged(AddIn addIn, AddIn.ModelChangedEventArgs e)
        {
            if (null != e)
            {
                if (ModelChangedEventArgs.ChangeType.Open == e.Change)
                {
                    if (0 == Module1.mdlModelRef_getChildrenLoaded((DgnModelRef*)e.ModelReference.DgnModelRefPtr) || 
                        0 == Module1.mdlModelRef_getRasterRefsLoaded((DgnModelRef*)e.ModelReference.DgnModelRefPtr))
                    {
                        // Only when the child or raster references are not loaded yet, loads the
                        // reference models of the newly opened model.
                        Module1.mdlModelRef_loadReferenceModelsEx((DgnModelRef*)e.ModelReference.DgnModelRefPtr, 1, 0, 1, 0);
                    }
                    // Open with override [Read-Only] checkbox cleared can change the active state in MicroStation
                    SetActiveOverlayReadonly(false);
                }
                else if (ModelChangedEventArgs.ChangeType.Activate == e.Change)
                {
                    // Activating a model detaches markups and reapplies the user-access read-only
                    // state.
                    HandleModelChange(e);
                }
                else if (ModelChangedEventArgs.ChangeType.Rename == e.Change && !s_renameInProgress)
                {
                    HandleModelNameChange(e);
                }
                else if (ModelChangedEventArgs.ChangeType.Description == e.Change && !s_setDescriptionInProgress && !s_setModelFlagInProgress)
                {
                    // Description changes are skipped while markup model creation is in progress,
                    // because SetModelCreationInProgress sets the model-flag guard.
                    HandleModelPropertyChange(e);
                }
                else if (ModelChangedEventArgs.ChangeType.Delete == e.Change && !s_deleteInProgress)
                {
                    HandleModelDelete(e);
                }
                else if (ModelChangedEventArgs.ChangeType.UnCreate == e.Change)
                {
                    HandleModelUnCreate(e);
                }
                else if (ModelChangedEventArgs.ChangeType.UnDelete == e.Change)
                {
                    HandleModelUnDelete(e);
                }
                else if (ModelChangedEventArgs.ChangeType.UnRename == e.Change ||
                        ModelChangedEventArgs.ChangeType.UndoRename == e.Change)
                {
                    HandleModelUnRename(e);
                }
            }
        }

        /// <summary>
        /// Handles activation of a model. Detaching comes first, so markups of the previously
        /// active model are never left attached.
        /// </summary>
        static private unsafe void HandleModelChange(AddIn.ModelChangedEventArgs e)
        {
            DgnModelRef* modelRef = (DgnModelRef*)e.ModelReference.DgnModelRefPtr;

            if (Module1.IsModelUsable(modelRef))
            {
                DetachAllMarkups();
            }

            // if we're in auditor mode (UserAccess is enforced) keep track of whether markup is readonly
            if (IsUserAccessEnforced())
            {
                // In auditor mode the new model becomes read-only unless the active user created
                // it.
                HandleModelChangeUserAccess(modelRef);
            }

            // Update UI to reflect current state of active model
            SetTaskGroup();
        }

        /// <summary>
        /// Passes the element's state from before the undo or redo to change tracking. The last
        /// argument marks the call as coming from undo/redo.
        /// </summary>
        private static unsafe void OnElementUndoRedo(AddIn addIn, AddIn.ElementUndoRedoEventArgs e)
        {
            if (null != e)
            {
	            IElementRef* elementRef;
	            DgnModelRef* modelRef;
	            IntPtr pElementDescrOld;

                elementRef = (IElementRef*)(e.OldElementRef.ToPointer());
                modelRef = (DgnModelRef*)(e.OldModelRef.ToPointer());
                pElementDescrOld = e.OldElemDescr;

                OnChangeTrack(e.NewElement, elementRef, modelRef, pElementDescrOld, true);
            }
        }

        /// <summary>
        /// Fills the status and priority lists from the "Status" and "Priority" config properties
        /// on first use. Later calls return at once. Every path returns Success, so callers' error
        /// branches are never reached from here.
        /// </summary>
        static BentleyStatus InsurePriorityAndStatusStringsLoaded()
        {
            if (s_arePriorityAndStatusStringsLoaded)
                return BentleyStatus.Success;

            MarkupConfig config = Config;

            // Initialize Status Strings
            MarkupConfigProperty prop = config["Status"];
            // The default may be null when the configuration gives none, as the
            // GetPriorityAndStatusStrings docs note.
            s_defaultStatus = prop.DefaultValue;
            s_statusStrings = new StringCollection();
            foreach (String value in prop.Values)
            {
                s_statusStrings.Add(value);
            }

            // Initialize Priority Strings
            prop = config["Priority"];
            s_defaultPriority = prop.DefaultValue;
            s_priorityStrings = new StringCollection();
            foreach (String value in prop.Values)
            {
                s_priorityStrings.Add(value);
            }

            s_arePriorityAndStatusStringsLoaded = true;
            return BentleyStatus.Success;
        }

        /// <summary>
        /// Indicates that markup model creation is in progress
        /// </summary>
        internal static void SetModelCreationInProgress([MarshalAs(UnmanagedType.U1)] bool inProgress)
        {
            // Set by callers around model creation so OnModelChanged ignores the description
            // events it produces.
            s_setModelFlagInProgress = inProgress;
        }

        /// <summary>
        /// Gets the singleton MarkupAddin instance.
        /// </summary>
        /// <returns>The singleton MarkupAddin instance.</returns> 
        internal static MarkupAddin GetAddInInstance()
        {
            return s_instance;
        }


        /****************************************************************************************
         * Methods that mirror Markup API exported to MDL and .Net apps
         *****************************************************************************************/

        /// <summary>
        /// Sets the data of a specified markup.
        /// </summary>
        /// <param name="file">The name of the file that contains the markup model. The file must be
        /// an overlay file of the active model and must be registered with MicroStation's overlay manager
        /// or the method fails. May be null, in which case the master file is assumed.</param>
        /// <param name="markup">The name of the markup model. Cannot be null or empty.</param>
        /// <param name="data">The data to set. Properties not set in this object are unchanged.</param>
        /// <returns>A SetDataStatus value indicating Success or the reason for failure.</returns>
        public static unsafe SetDataStatus SetMarkupData(String file, String markup, MarkupData data)
        {
            // A null data object or an empty markup name fails before any model is opened.
            if (null != data && !String.IsNullOrEmpty(markup))
            {
                using (MarkupModel model = new MarkupModel(file, markup, false, true))
                {
                    if (!model.IsValid)
                        return SetDataStatus.InvalidUrl;

                    if (model.IsReadOnly)
                        return SetDataStatus.ReadOnly;

                    SetDataStatus status;
                    status = SetMarkupData(model.ModelRef, data, true);
                    // Changes are kept only on Success. Any failure discards the model's edits
                    // when it is disposed.
                    model.DiscardChangesOnClose = (SetDataStatus.Success != status);

                    return status;
                }
            }
            else
                return SetDataStatus.InvalidArgument;
        }

        /// <summary>
        /// Sets the data of a markup.
        /// </summary>
        /// <param name="strFileName">The name of the file that contains the markup model. The
        /// file must be an overlay file of the active model and must be registered with
        /// MicroStation's overlay manager. Otherwise, the markup file is not accessed.
        /// Use null if the markup model is in the master file of the active model.</param>
        /// <param name="strName">The name of the existing markup model.</param>
        /// <param name="strDescription">The new description for the model.</param>
        /// <param name="strStatus">The new status for the model.</param>
        /// <param name="strAssignedTo">The new username to whom the markup task has been assigned.</param>
        /// <param name="strApprovedBy">The new username that approved the markup task.</param>
        /// <param name="strPriority">The new priority for the model.</param>
        /// <param name="strReviewModel">The path of the reviewed model.</param>
        /// <returns>BentleyStatus::SUCCESS if the properties were set successfully, or
        /// BentleyStatus::ERROR if not.</returns>
        [Obsolete("Use SetMarkupData(String^ file, String^ markup, MarkupData^ data) instead")]
        public static int SetMarkupData(string strFileName, string strName, string strDescription, string strStatus, string strAssignedTo, string strApprovedBy, string strPriority, string strReviewModel)
        {
            // Only description, status, the two username fields and review model are copied.
            // strPriority is accepted but never set.
            MarkupData data = new MarkupData();
            data.Description = strDescription;
            data.Status = strStatus;

            // username properties are different from other string properties
            data.SetUsernameStringProperty("AssignedTo", strAssignedTo);
            data.SetUsernameStringProperty("ApprovedBy", strApprovedBy);
            // review model is special string (file reference) as well
            data.SetStringProperty("ReviewModel", strReviewModel);

            // Folds every SetDataStatus failure into a single Error code.
            return ((SetDataStatus.Success != SetMarkupData(strFileName, strName, data)) ? ((int)BentleyStatus.Error) : ((int)BentleyStatus.Success));
        }

        /// <summary>
        /// Loads the Markup AddIn.
        /// </summary>
        /// <param name="argc">Number of command line arguments.</param>
        /// <param name="argv">A buffer with the command line arguments.</param>
        /// <returns>The result of loading the AddIn.</returns>
        public static unsafe int Main(int argc, sbyte** argv)
        {
            // The raw arguments are kept in statics so they stay available after Load.
            s_argc = argc;
            s_argv = argv;

            int i;
            String[] stringArgv = new String[argc];
            for (i = 0; i < argc; i++)
            {
                IntPtr pArgv = new IntPtr(argv[i]);
                // Arguments are read as ANSI strings, one per argv entry.
                stringArgv[i] = Marshal.PtrToStringAnsi(pArgv);
            }

            // Create a logger so AddIn.Load() will not create a default logger
            s_log = LoggerFactory.createLogger("Markup");

            global::Bentley.ECXAttributes.ECXAttributes.Initialize();

            IntPtr hInstance = new IntPtr(Module1.mdlSystem_getCurrMdlDesc());
            return AddIn.Load(stringArgv, hInstance);
        }


        //************************************************************************************
        // Dotnet equivalents of Key-in Command Actions listed in markup.commands.xml
        //************************************************************************************

        public static void CmdComment(String unparsed)
        {
            // Files that were read-only when opened cannot take comments. Message 121 is the same
            // read-only message SetMarkupDataUI shows.
            if (IsActiveFileOriginallyReadonly())
            {
                Module1.displayErrorMessage(121u);
                return;
            }

            String[] strings = GetStringArgs(unparsed);
            // Expects exactly two arguments, the markup name then the comment text. Any other
            // count is silently ignored.
            if (2 == strings.Length)
            {
                AddComment(null, strings[0], strings[1], null);
            }
        }

        public static void CmdDescription(String unparsed)
        {
            Module1.SetStringPropertyFromArgs("Description", unparsed, true);
        }

        public static void CmdFeatureTrack(String unparsed)
        {
        }

        public static void CmdPriority(String unparsed)
        {
            // The false and true flags passed to these helpers differ per property. Description
            // and Template pass true, the others pass false.
            Module1.SetConfiguredPropertyFromArgs("Priority", unparsed, false);
        }
        
        public static void CmdReviewMode(String unparsed)
        {
            Module1.ToggleReviewMode();
            TrackMarkupFeatureUsage();
        }

        public static void CmdStatus(String unparsed)
        {
            Module1.SetConfiguredPropertyFromArgs("Status", unparsed, false);
        }

        public static void CmdAssignedTo(String unparsed)
        {
            Module1.SetStringPropertyFromArgs("AssignedTo", unparsed, false);
        }

        public static void CmdApprovedBy(String unparsed)
        {
            Module1.SetStringPropertyFromArgs("ApprovedBy", unparsed, false);
        }

        public static void CmdApplyTemplate(String unparsed)
        {
            Module1.SetStringPropertyFromArgs("Template", unparsed, true);
        }

        /// <summary>
        /// Sets the due date from "markup date". An empty date clears it to NullDateTimeValue.
        /// </summary>
        public static void CmdDueDate(String unparsed)
        {
            DateTimeFormatInfo dateTimeFormatInfo = null;
            CultureInfo culture = null;

            if (IsActiveFileOriginallyReadonly())
            {
                Module1.displayErrorMessage(121u);
                return;
            }

            String[] strings = GetStringArgs(unparsed);
            if (2 == strings.Length)
            {
                DateTime dueDate = MarkupData.NullDateTimeValue;

                if (!String.IsNullOrEmpty(strings[1]))
                {
                    try
                    {
                        // The invariant culture is used so the parse does not depend on the user's
                        // regional settings.
                        culture = new CultureInfo(String.Empty);
                        dateTimeFormatInfo = culture.DateTimeFormat;
                        // The format has no zero padding. For example, "2024/3/7" and "2024/03/07"
                        // both parse to 7 March 2024. "7/3/2024" fails and shows message 152.
                        dueDate = DateTime.ParseExact(strings[1], "yyyy/M/d", dateTimeFormatInfo);
                    }
                    catch (FormatException)
                    {
                        Module1.displayErrorMessage(152u);
                        return;
                    }
                }

                MarkupData data = new MarkupData();
                data.SetDateTimeProperty("DueDate", dueDate);
                // Goes through the UI path, so the change is undoable and the user-access checks
                // apply.
                SetMarkupDataUI(null, strings[0], data);
            }
        }

        public static void CmdReviewedBy(string unparsed)
        {
            Module1.SetStringPropertyFromArgs("ReviewedBy", unparsed, false);
        }

        public static void CmdUser1(string unparsed)
        {
            Module1.SetConfiguredPropertyFromArgs("User1", unparsed, false);
        }

        public static void CmdUser2(string unparsed)
        {
            Module1.SetConfiguredPropertyFromArgs("User2", unparsed, false);
        }

        public static void CmdUser3(string unparsed)
        {
            Module1.SetConfiguredPropertyFromArgs("User3", unparsed, false);
        }

        public static void CmdUser4(string unparsed)
        {
            Module1.SetConfiguredPropertyFromArgs("User4", unparsed, false);
        }

        public static void CmdAttachMarkup(String unparsed)
        {
            String[] strings = GetStringArgs(unparsed);
            if (2 == strings.Length)
            {
                AttachMarkup(strings[0], strings[1]);
            }
        }

        public static void CmdDetachMarkup(String unparsed)
        {
            String[] strings = GetStringArgs(unparsed);
            if (2 == strings.Length)
            {
                DetachMarkup(strings[0], strings[1]);
            }
        }

        public static void CmdDetachAllMarkups(String unparsed)
        {
            DetachAllMarkups();
        }

        /// <summary>
        /// Sets the model data when client wants msdialog dimming/undo/null checking. Replaces SetMarkupData
        /// </summary>
        [Obsolete("Use SetMarkupDataUI(String^ file, String^ markup, MarkupData^ data) instead")]
        public static int SetMarkupData2(string strFileName, string strName, string strDescription, string strStatus, string strAssignedTo, string strApprovedBy, string strPriority, string strReviewModel)
        {
            MarkupData data = new MarkupData();
            data.Description = strDescription;
            data.Status = strStatus;

            // username properties are different from other string properties
            data.SetUsernameStringProperty("AssignedTo", strAssignedTo);
            data.SetUsernameStringProperty("ApprovedBy", strApprovedBy);
            // review model is special string (file reference) as well
            data.SetStringProperty("ReviewModel", strReviewModel);

            // Same as SetMarkupData, except it uses the UI path with a transaction and error
            // messages.
            return ((SetDataStatus.Success != SetMarkupDataUI(strFileName, strName, data)) ? ((int)BentleyStatus.Error) : ((int)BentleyStatus.Success));
        }

        /// <summary>
        /// Gets the data of a markup.
        /// </summary>
        /// <param name="strFileName">The name of the file that contains the markup model. The file must be
        /// an overlay file of the active model and must be registered with MicroStation's overlay manager.
        /// Otherwise, the method fails. May be null.</param>
        /// <param name="strName">The name of the markup model.</param>
        /// <param name="strDescription"> Location to store the returned description of the model.</param>
        /// <param name="strStatus">Location to store the returned status of the model.</param>
        /// <param name="strCreator">Location to store the returned creator of the model.</param>
        /// <param name="strCreateDate">Location to store the returned creation date of the model.</param>
        /// <param name="strAssignedTo">Location to store the returned username of the assignment.</param>
        /// <param name="strApprovedBy">Location to store the returned username of the approval.</param>
        /// <param name="strPriority">Location to store the returned priority of the model.</param>
        /// <param name="strReviewModel">Location to store the returned path of the reviewed model.</param>
        /// <returns>BentleyStatus::SUCCESS if the properties were returned successfully, otherwise
        /// BentleyStatus::ERROR.</returns>
        [Obsolete("Use GetMarkupData(String^ file, String^ markup) instead")]
        public static int GetMarkupData(string strFileName, string strName, out string strReviewModel, out string strMarkupId, out string strDescription, out string strStatus, out string strCreator, out string strCreateDate, out string strAssignedTo, out string strApprovedBy, out string strPriority,
                                        [MarshalAs(UnmanagedType.U1)] bool closeOverlayFile)
        {
            // When the markup cannot be read, every out value is set to null, as C# requires,
            // before Error is returned. closeOverlayFile is not used.
            MarkupData markupData = GetMarkupData(strFileName, strName);
            
            if ((null == markupData))
            {
                strReviewModel = null;
                strMarkupId = null;
                strDescription = null;
                strStatus = null;
                strCreator = null;
                strCreateDate = null;
                strAssignedTo = null;
                strApprovedBy = null;
                strPriority = null;
                return ((int)BentleyStatus.Error);
            }

            strMarkupId = markupData.Id;
            strDescription = markupData.Description;
            strStatus = markupData.Status;
            strPriority = markupData.Priority;
            strCreator = markupData.CreatedBy;
            strAssignedTo = markupData.AssignedTo;
            strApprovedBy = markupData.ApprovedBy;
            strReviewModel = markupData.ReviewedModelName;
            // The creation date is stored in UTC and returned in local time.
            strCreateDate = FormatUtcToLocal(markupData.CreatedOn);
            return ((int)BentleyStatus.Success);
        }

        public static unsafe ECInstanceList GetCommentInstances(string strFileName, string strName)
        {
            // Returns an empty list rather than null when the model cannot be opened.
            using (MarkupModel model = new MarkupModel(strFileName, strName, true, true))
            {
                if (!model.IsValid)
                    return new ECInstanceList();

                // When audit comments are hidden, only user comments are collected.
                CommentType type = Module1.ShouldHideAuditComments() ? CommentType.User : CommentType.Both;
                CommentCollector collector = new CommentCollector(type);
                collector.CollectFromModelHeader(model.ModelRef);
                Module1.SetUniqueMarkupInstance(collector.Comments);
                return collector.Comments;
            }
        }

        /// <summary>
        /// Indicates if a markup model is being activated. 
        /// </summary>
        /// <returns>TRUE if an activation is in progress.</returns> 
        [return : MarshalAs(UnmanagedType.U1)]
        public static bool IsActivatingModel()
        {
            return Module1.g_isActivatingModel;
        }

        /// <summary>
        /// Indicates if the active model is a markup model. 
        /// </summary>
        /// <returns>TRUE if the active model is a markup model.</returns> 
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsActiveModelInOverlay()
        {
            return (0 != Module1.markup_isActiveModelInOverlay());
        }

        /// <summary>
        /// Determines if a file is the active master file. 
        /// </summary>
        /// <param name="strFileName">The full path name of the file to check.</param>
        /// <returns>TRUE if the specified file is the master file
        /// or if the given path name is null.</returns> 
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsOverlayFileActive(String strFileName)
        {
            // The file-name comparison ignores case, matching Windows paths. Null means the master
            // file, so it counts as active.
            if ((null != strFileName) && (0 != String.Compare(strFileName, new string(Module1.dgnFileObj_wGetName(Module1.mdlDgnFileObj_getMasterFile())), true)))
                return false;

            return true;
        }

        /// <summary>
        /// Determines if an uncommitted overlay update exists.
        /// </summary>
        /// <returns>TRUE if at least one overlay file has an unsaved update</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsAnyUncommitedOverlayUpdate()
        {
            return (null != m_updatedOverlayFiles && 0 != m_updatedOverlayFiles.Count);
        }

        /// <summary>
        /// Gets valid priority and status strings for markups.
        /// </summary>
        /// <param name="priorityStrings">Location to store list of valid priorities</param>
        /// <param name="statusStrings">Location to store list of valid statuses</param>
        /// <param name="defaultPriority">Location to store the default priority, which may be NULL if unspecified</param>
        /// <param name="defaultStatus">Location to store the default status, which may be NULL if unspecified</param>
        /// <returns>SUCCESS if the strings were loaded from the markup configuration.</returns>
        public static int GetPriorityAndStatusStrings(out StringCollection priorityStrings, out StringCollection statusStrings, out string defaultPriority, out string defaultStatus)
        {
            // Loads the lists on demand. Callers get references to the shared collections, so
            // changing them changes what every later caller sees.
            int status = (int)InsurePriorityAndStatusStringsLoaded();

            if (BentleyStatus.Success != (BentleyStatus)status)
            {
                priorityStrings = null;
                statusStrings = null;
                defaultPriority = null;
                defaultStatus = null;
                return status; // Error occurred during status strings initialization
            }

            priorityStrings = s_priorityStrings;
            statusStrings = s_statusStrings;
            defaultPriority = s_defaultPriority;
            defaultStatus = s_defaultStatus;

            return (int)BentleyStatus.Success;
        }

        /// <summary>
        /// Creates and attaches a new markup model in overlay input file.
        /// </summary>
        /// <param name="name">Name to be assigned to the new markup model.</param>
        /// <param name="description">Description to be assigned to the new markup model.</param>
        /// <param name="viewNumber">The view number (1-8) containing the markup data point, 'dataPoint'.</param>
        /// <param name="priority">The priority to be assigned, unrestricted unless enforced in UI</param>
        /// <param name="markupStatus">The status to be assigned, unrestricted unless enforced in UI</param>
        /// <param name="assignedTo">The person assigned to the task of completing the markup.</param>
        /// <param name="dataPoint">The data point in the master model coordinates.</param>
        /// <param name="noSwitch">if TRUE, the markup model should not be activated</param>
        /// <param name="noItemSetCopy">if TRUE, and there is no active item set, don't copy the current base item set</param>
        /// <returns>The status returned by CreateMarkup(CreateMarkupParams).</returns>
        [Obsolete("Use CreateMarkup(CreateMarkupParams ^params) instead")]
        public static int CreateMarkup(string name, string description, int viewNumber, string priority, string markupStatus, string assignedTo, ref DPoint3d dataPoint, [MarshalAs(UnmanagedType.U1)] bool noSwitch, [MarshalAs(UnmanagedType.U1)] bool noItemSetCopy)
        {
            // IsClashMarkup is always false on this legacy path.
            CreateMarkupParams markupParms = new CreateMarkupParams();

            markupParms.MarkupProps.Name = name;
            markupParms.MarkupProps.Description = description;
            markupParms.ViewNumber = viewNumber;
            markupParms.MarkupProps.Priority = priority;
            markupParms.MarkupProps.Status = markupStatus;
            markupParms.MarkupProps.SetUsernameStringProperty("AssignedTo", assignedTo);
            markupParms.Location = dataPoint;
            markupParms.NoSwitch = noSwitch;
            markupParms.NoItemSetCopy = noItemSetCopy;
            markupParms.IsClashMarkup = false;

            return CreateMarkup(markupParms);
        }

        //************************************************************************************
        // Non-Mdl Methods
        //************************************************************************************
        public static unsafe string GetTaskPath(string taskId)
        {
            // Searches each file listed in MS_TASKMAPFILES, in order, and returns the first path
            // mapped to taskId. Returns null if the variable is unset or nothing matches.
            bool bIsFile = true;
            string strFullFilePath;
            string strFileName;
            // Accepts only absolute drive paths ("C:...") or UNC paths ("\\...") that end in a
            // name with an extension-like part. Relative entries are skipped.
            Regex regEx = new Regex(@"([a-zA-Z]:|\\{2})+[^/:*?<>|]+.[^/:*?<>|]+$");

            // Use config variable to determine where the mapping file is.
            string strPath = MdlConfigVar.GetExpandedConfigVar("MS_TASKMAPFILES");

            if (null != strPath)
            {
                char[] arrSplit = new char[1];
                arrSplit[0] = ';';
                // Entries are separated by semicolons. An empty entry fails the pattern and is
                // skipped.
                string[] mapFiles = strPath.Split(arrSplit);

                // Loop through each mapping file until we find what we need.
                for (int i = 0; i < mapFiles.Length; i++)
                {
                    strFullFilePath = mapFiles[i];
                    if (regEx.IsMatch(strFullFilePath))
                    {
                        try
                        {
                            FileInfo fi = new FileInfo(strFullFilePath);
                            FileAttributes attr = File.GetAttributes(strFullFilePath);

                            // Directories are skipped. GetAttributes throws for a missing path,
                            // which ends the whole search in the catch below.
                            if ((null != fi) && (bIsFile == fi.Exists) && ((attr & FileAttributes.Directory) != FileAttributes.Directory))
                            {
                                strFileName = GetTaskPathFromFile(strFullFilePath, taskId);

                                if (strFileName != null)
                                    return strFileName;
                            }
                        }
                        catch (Exception)
                        {
                            // Any failure on one entry stops the search and returns null, even
                            // when later files might have matched.
                            return null;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the path for the specified markup task given the mapping file.
        /// This method will return the file name for the task that has been mapped
        /// based on the task path in the mapping file.
        /// </summary>
        /// <param name="fullFileName">The full path of the mapping file.</param>
        /// <param name="taskId">The name of the markup task in the form MARKUPXYZ where "XYZ" is a three-letter code
        /// that is used to distinguish the task from the base markup task "MARKUP". For example, the markup
        /// task might be "MARKUPENU" or "MARKUPPLC" (Plot Creator)</param>
        /// <returns>The full file name of the task passed if found, null if not found.</returns>
        public static string GetTaskPathFromFile(string fullFileName, string taskId)
        {
            // Returns the inner text of the first //TaskMaps/task element whose id attribute
            // equals taskId exactly, with case counting. Returns null if none match.
            string taskPath = null;

            try
            {
                FileStream fs = new FileStream(fullFileName, FileMode.Open, FileAccess.Read);
                XmlDocument doc = new XmlDocument();
                // A null resolver stops external entities and DTDs in the mapping file from being
                // fetched.
                doc.XmlResolver = null;
                doc.Load(fs);

                foreach (XmlNode xmlNodeItem in doc.SelectNodes("//TaskMaps/task"))
                {
                    // A task element without an id attribute makes GetNamedItem return null and
                    // throws NullReferenceException, which the IOException handler does not catch.
                    if (taskId.Equals(xmlNodeItem.Attributes.GetNamedItem("id").Value))
                    {
                        taskPath = xmlNodeItem.InnerText;
                        break;
                    }
                }

                // The stream is only closed on success. An exception leaves it open until it is
                // finalized.
                fs.Close();

                return taskPath;
            }
            catch (IOException)
            {
                // Only I/O errors map to null. XML parse errors propagate to the caller;
                // GetTaskPath catches them and returns null.
                return null;
            }
        }

        /// <summary>
        /// Determines if user access is enforced, so that users can modify only their own markup models.
        /// </summary>
        /// <returns>TRUE if user access is enforced.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsUserAccessEnforced()
        {
            return Module1.GetUserAccessEnforced();
        }

        /// <summary>
        /// Makes the active markup model read only for MicroStation auditor users.
        /// Markup elements in overlay models cannot be modified or deleted.
        /// </summary>
        /// <param name="readonly">TRUE when the active model should be readonly</param>
        public static void SetActiveOverlayReadonly([MarshalAs(UnmanagedType.U1)] bool @readonly)
        {
            // Files that were read-only when opened keep their state. This setting never changes
            // them.
            if (!IsActiveFileOriginallyReadonly())
                Module1.ApplyActiveOverlayReadonly(@readonly);
        }

        /// <summary>
        ///  Determines if the active file was originally read-only.
        ///  Reviewers are not allowed to make changes to such files.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsActiveFileOriginallyReadonly()
        {
            return Module1.g_isActiveFileOriginallyReadonly;
        }

        /// <summary>
        /// Determines if a specific markup model was created by the active user.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsMarkupCreatedByActiveUser(DgnModelRef* markup)
        {
            // Creator names are compared ignoring case under the current culture.
            return (0 == string.Compare(MarkupData.FromModel(markup).CreatedBy, GetActiveUserName(), StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Handles writable/readonly markup model transitions for user access enforcement.
        /// </summary>
        public static unsafe void HandleModelChangeUserAccess(DgnModelRef* markup)
        {
            // An unusable model is always left writable.
            if (Module1.IsModelUsable(markup))
            {
                SetActiveOverlayReadonly(!IsMarkupCreatedByActiveUser(markup));
            }
            else
            {
                SetActiveOverlayReadonly(false);
            }
        }

        /// <summary>
        /// Retrieves the active user name.
        /// </summary>
        public static String GetActiveUserName()
        {
            return Module1.GetReviewerName();
        }

        /// <summary>
        /// Determines whether or not the active model is a read-only model.
        /// </summary>
        /// <returns>TRUE if there is no active model or the active model is read-only.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsActiveModelReadOnly()
        {
            // No active model counts as read-only.
            if ((null != Bentley.Internal.MicroStation.ModelReference.Active) && !Bentley.Internal.MicroStation.ModelReference.Active.IsReadOnly)
                return false;
            return true;
        }

        /// <summary>
        /// Sets the data of a markup, usually in response to UI events.
        /// </summary>
        /// <param name="file">The name of the file that contains the markup model. The file must be
        /// an overlay file of the active model and must be registered with MicroStation's overlay manager,
        /// otherwise the method fails. May be null in which case the master file is assumed.</param>
        /// <param name="markup">The name of the markup model. Cannot be null or empty.</param>
        /// <param name="data"> The data to set. Properties not set are left unchanged.</param>
        /// <returns>A SetDataStatus value indicating Success or the reason for failure.</returns>
        public static unsafe SetDataStatus SetMarkupDataUI(String file, String markup, MarkupData data)
        {
            // Wraps SetMarkupData in an undo transaction and reports failures to the user.
            if (null == data)
                return SetDataStatus.InvalidArgument;

            ManagedMarkupTxn txn = null;
            bool madeWriteable = false;

            // In auditor mode the active file may be read-only only because of user access. In
            // that case a markup in the master file is unlocked for this call and relocked
            // afterwards.
            if (IsUserAccessEnforced() && IsActiveModelReadOnly() && !IsActiveFileOriginallyReadonly())
            {
                using (MarkupModel model = new MarkupModel(file, markup, false, true))
                {
                    if (!model.IsValid)
                        return SetDataStatus.InvalidUrl;

                    DgnFile* dgnFile = Module1.mdlModelRef_getDgnFile(model.ModelRef);

                    if (null != dgnFile && 0 == Module1.wcsicmp(Module1.dgnFileObj_wGetName(dgnFile), Module1.dgnFileObj_wGetName(Module1.mdlDgnFileObj_getMasterFile())))
                    {
                        // The markup is in the master file: make it writeable while the data is set
                        SetActiveOverlayReadonly(false);
                        // Records that this call unlocked the file, so only this call restores it.
                        madeWriteable = true;
                    }
                }
            }

            // The transaction rolls back by default. It is kept only on Success, so failed edits
            // leave no undo entry.
            using (txn = new ManagedMarkupTxn(data.GetActionName()))
            {
                SetDataStatus status = SetMarkupData(file, markup, data);

                if (SetDataStatus.Success != status)
                {
                    if (SetDataStatus.ReadOnly == status)
                    {
                        // Message 121 is shown for read-only failures and message 145 for all
                        // other failures.
                        Module1.displayErrorMessage(121u);
                    }
                    else
                    {
                        Module1.displayErrorMessage(145u);
                    }
                }
                else
                {
                    // We made a change worth recording...don't roll back
                    txn.WillRollback = false;
                }

                // Restores the lock before the transaction is disposed, on both success and
                // failure.
                if (madeWriteable)
                {
                    // Restore the read-only state of the active markup file.
                    SetActiveOverlayReadonly(true);
                }

                return status;
            }
        }

        /// <summary>
        /// Gets the collection of status values from the markup configuration.
        /// </summary>
        /// <value>list of valid status strings</value>
        public static StringCollection StatusValues
        {
            get
            {
                InsurePriorityAndStatusStringsLoaded();

                return s_statusStrings;
            }
        }


        /// <summary>
        /// Gets the collection of priority values from the markup configuration.
        /// </summary>
        /// <value>list of valid priority strings</value>
        public static StringCollection PriorityValues
        {
            get
            {
                InsurePriorityAndStatusStringsLoaded();

                return s_priorityStrings;
            }
        }

        /// <summary>
        /// Gets the collection of all audit comment strings for a specified markup.
        /// </summary>
        /// <param name="file">The file name containing the specified markup. This file must be an overlay
        /// of the active model. It may be null or an empty string, in which case the master file is assumed.</param>
        /// <param name="markup">The name of the markup (must not be null or empty).</param>
        /// <returns>An ECInstanceList object containing all the audit comment strings.</returns>
        public static ECInstanceList GetAuditComments(String file, String markup)
        {
            return Module1.CollectModelComments(file, markup, CommentType.Audit);
        }

        /// <summary>
        /// Gets the collection of all user comment strings for a specified markup.
        /// </summary>
        /// <param name="file">The file name containing the specified markup. This file must be an overlay
        /// of the active model. It may be null or an empty string, in which case the master file is assumed.</param>
        /// <param name="markup">The name of the markup (must not be null or empty).</param>
        /// <returns>An ECInstanceList object containing all the user comment strings.</returns>
        public static ECInstanceList GetUserComments(String file, String markup)
        {
            return Module1.CollectModelComments(file, markup, CommentType.User);
        }

        /// <summary>
        /// Access to the persisted settings on disk (e.g. Writer Rules)
        /// </summary>
        public static PersistentSettings PersistentSettings
        {
            get
            {
                if (null == s_settings)
                {
                    // Created on first access at MarkupsSettings.xml in the local user application
                    // data folder.
                    s_settings = new PersistentSettings(Path.Combine(StandardFileLocations.LocalUserApplicationDataPath,
                                        "MarkupsSettings.xml"));
                }

                return s_settings;
            }
        }

        /// <summary>
        /// Configuration data for the Markup AddIn. 
        /// </summary>
        public static MarkupConfig Config
        {
            get
            {
                if (null == s_config)
                {
                    s_config = new MarkupConfig();
                }

                return s_config;
            }
        }

        /// <summary>
        /// Builds the list of markup name expressions for a list box: a "no selection" entry, then
        /// a blank separator, then the expressions sorted by label with duplicate labels removed.
        /// </summary>
        public static IList<ExpressionInfo> MarkupNameExpressions
        {
            get
            {
                List<ExpressionInfo> exprList = new List<ExpressionInfo>();
                StringCollection exprNames = NamedExpressionManager.LoadNamedExpressionsForListBox(true, true, "Markup");

                if (null != exprNames)
                {
                    foreach (string name in exprNames)
                    {
                        // "-" is a separator entry in the loaded list, not an expression.
                        if (string.Equals("-", name))
                            continue;

                        NamedExpression expr = NamedExpressionManager.GetExpressionByName(name);
                        exprList.Add(new ExpressionInfo(expr.Name, expr.Label));
                    }
                }

                // Sorting first puts equal labels next to each other, so checking only neighbours
                // finds all duplicates.
                exprList.Sort(Module1.CompareExpressionLabels);

                // Remove entries with duplicate labels after sorting
                int i = exprList.Count - 1;
                while (i > 0)
                {
                    int j = i - 1;
                    if (0 == Module1.CompareExpressionLabels(exprList[i], exprList[j]))
                        exprList.RemoveAt(i);
                    i = j;
                }

                // Insert <no selection> item, blank separator line if any named expressions are found
                exprList.Insert(0, new ExpressionInfo(String.Empty, Module1.getStringFromResourceList(149u)));

                // The blank separator is added only when there is at least one expression. An
                // empty result has just the "no selection" entry.
                if (1 < exprList.Count)
                    exprList.Insert(1, new ExpressionInfo());

                return exprList;
            }
        }

        public static unsafe IList<String> DocumentRepositoryUsers 
        {
            get
            {
                DocumentRepository* repository = Module1.GetDocumentRepository();
                // Loads the repository users before counting them.
                Module1.InitializeRepositoryUsers(repository, true);

                List<String> users;

                uint repository_usersSize = Module1.GetCjCount((UserCollection*)(repository));
                users = new List<string>();

                for (uint i = 0; i < repository_usersSize; ++i)
                {
                    DocumentRepositoryUser* user = Module1.GetRepositoryUser(repository, i);
                    // Each entry is the user's repository path string.
                    users.Add(new string(Module1.GetRepositoryPath(user)));
                }
                return users;
            }
        }
    }

    /// <summary>
    /// Applies the values set in a new MarkupData to a target MarkupData. It collects an audit
    /// comment for each change and records whether anything changed. The target is changed in
    /// place.
    /// </summary>
    internal partial class MarkupDataUpdater
    {
        bool m_hasChange;
        List<String> m_auditComments;
        MarkupData m_updates;
        MarkupData m_target;

        public MarkupDataUpdater(MarkupData newData, MarkupData oldData)
        {
            m_hasChange = false;
            m_auditComments = new List<string>();
            m_updates = newData;
            m_target = oldData;
        }

        public List<String> AuditComments
        {
            get { return m_auditComments; }
        }

        public bool HasTargetChanged
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_hasChange; }
        }

        public MarkupData UpdateData
        {
            get { return m_updates; }
        }

        public MarkupData TargetData
        {
            get { return m_target; }
        }

        public enum UpdateStatus
        {
            NotSet = 0,
            SameValue = 1,
            DifferentValue = 2
        };

        /// <summary>
        /// A null new value means the property was not set and is left alone. Case sensitivity
        /// applies only to this comparison.
        /// </summary>
        public UpdateStatus UpdateProperty(String propertyName, [MarshalAs(UnmanagedType.U1)] bool caseSensitive,
                [MarshalAs(UnmanagedType.U1)] bool addAuditComment)
        {
            String newValue = m_updates.GetStringProperty(propertyName);

            if (null == newValue)
                return UpdateStatus.NotSet;

            String targetValue = m_target.GetStringProperty(propertyName);

            StringComparison comparison = caseSensitive ? StringComparison.CurrentCulture
                                        : StringComparison.CurrentCultureIgnoreCase;

            if (String.Equals(targetValue, newValue, comparison))
            {
                // Applying the same template again still logs an audit comment, though nothing
                // changes and HasTargetChanged stays false.
                if ("Template" == propertyName && addAuditComment)
                    m_auditComments.Add(Module1.FormatTemplateMessage(newValue));
                return UpdateStatus.SameValue;
            }

            if (addAuditComment)
                m_auditComments.Add(Module1.FormatPropertyChangeMessage(propertyName, targetValue, newValue));

            m_hasChange = true;
            m_target.SetStringProperty(propertyName, newValue);

            return UpdateStatus.DifferentValue;
        }

        /// <summary>
        /// Raw values are compared with case counting, but the audit comment shows the username
        /// form of the old and new values.
        /// </summary>
        public UpdateStatus UpdateUsernameProperty(String propertyName, [MarshalAs(UnmanagedType.U1)] bool addAuditComment)
        {
            String newValue = m_updates.GetStringProperty(propertyName);
            
            if (null == newValue)
                return UpdateStatus.NotSet;

            String targetValue = m_target.GetStringProperty(propertyName);

            if (String.Equals(targetValue, newValue, StringComparison.CurrentCulture))
                return UpdateStatus.SameValue;

            if (addAuditComment)
            {
                String oldName = m_target.GetUsernameStringProperty(propertyName);
                String newName = m_updates.GetUsernameStringProperty(propertyName);
                m_auditComments.Add(Module1.FormatPropertyChangeMessage(propertyName, oldName, newName));
            }

            m_hasChange = true;
            m_target.SetStringProperty(propertyName, newValue);
            return UpdateStatus.DifferentValue;
        }
    }
}
