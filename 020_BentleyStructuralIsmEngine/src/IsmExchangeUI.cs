/*
 * Runs a modal review dialog that sets the difference between a source object set and a working
 * repository beside a 3D viewer of that repository. The differencing control sits in the left
 * split panel and the viewer in the right. ShowUI checks its inputs, builds the full change set
 * and opens the repository connection, writable only in Review mode. It then builds the form,
 * shows it modally, rolls back any uncommitted preview writes and reports whether the user
 * accepted. Preview and display-model buttons write a change set into the repository and reload
 * the viewer, and the viewer's pre-display event then puts back the saved view, transparency,
 * details, units and drawing levels. Toolbar commands reach ExecuteCommand while the form is
 * registered as a command executor, from InitializeForm until FormClosed.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

using Bentley.DesignSync.Controls;
using Bentley.DesignSync.Differencing;
using Bentley.DesignSync.Interfaces;
using Bentley.DesignSync.Interfaces.DifferencingControlInterfaces;
using Bentley.DesignSync.Support;

using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;
using Bentley.Structural.Ism.Engine.Support;
using Bentley.Structural.Ism.Engine.Tasks;
using Bentley.Structural.Ism.SynchronizerSupport;

using Bentley.DgnNavigator;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET.DgnEC;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;

using Bentley.EC.AbstractUI;

using Bentley.Collections;

namespace Bentley.Structural.Ism.Engine
{
    /// <summary>
    /// The form serves two roles for the toolbar. It is the navigator adapter that hands out its
    /// viewer, and it is the command executor that handles the DeckDetail, Transparent and
    /// LevelDisplay commands.
    /// </summary>
    [Bentley.ECSystem.Extensibility.ECExtension]
    internal class IsmExchangeUI : Form, IDgnNavigatorControlAdapter, IAUICommandExecutorExtension
    {
        #region Member variables

        /// <summary>
        /// Cast from the working repository to IsmEcRepository, so it throws if WorkingRepository
        /// is another type. InitializeForm passes it to the viewer so that both use the same
        /// session.
        /// </summary>
        private ECSession Session { get { return ((IsmEcRepository)WorkingRepository).RepositoryConnection.Session; } }
        /// <summary>
        /// True only while RefreshDgnNavigatorControl runs, between SaveViewInfo and its finally
        /// block. A PreGraphicsViewDisplay raised inside that window restores the saved view and
        /// skips fit-view, and one raised at any other time sees false.
        /// </summary>
        private bool m_dncViewSaved = false;
        /// <summary>
        /// Optional override for TargetRepositoryPath. A null or empty value falls back to the
        /// working repository's own path.
        /// </summary>
        private string m_repositoryPath;
        /// <summary>
        /// Optional override for RepositoryDisplayVersion. A null or empty value falls back to the
        /// version string of the connection schema.
        /// </summary>
        private string m_repositoryVersion;
        private DgnNavigatorControl m_dgnNavigatorControl;
        private IsmDncToolbarProvider m_ismDncToolbarProvider;

        /// <summary>
        /// Created in the constructor, so UseAlwaysReject can be set before ShowUI. Its Settings
        /// store holds the window placement keys, the commit form icon and the level form's
        /// settings.
        /// </summary>
        private IsmHostDifferencingControl m_hostDifferencingControl;
        /// <summary>
        /// Created in InitializeForm with the connection schema. It colours components by status
        /// and reports the transparency state that SyncWithNavigatorSettings compares against the
        /// viewer.
        /// </summary>
        private IsmViewHandler m_componentViewHandler;
        /// <summary>
        /// Every change from the source object set, created by ShowUI and disposed in its finally
        /// block. Preview and Accept either use it directly or derive a commit change set from it
        /// and the user's selection.
        /// </summary>
        private ChangeSet m_fullChangeSet;

        private IContainer components;
        private DifferencingControl2 m_differencingControl;

        private ImageList m_toolsImageList;
        private ImageList m_menuImageList;
        /// <summary>
        /// Desired detail display. Menu items and the DeckDetail command set it, and it is
        /// reapplied after every viewer reload because reinitialising the view can reset it.
        /// </summary>
        private bool m_showDetails;
        /// <summary>
        /// Desired transparency, reapplied after every viewer reload in the same way as
        /// m_showDetails.
        /// </summary>
        private bool m_applyTransparent;
        /// <summary>
        /// Last captured drawing visibility per level. It is null until UpdateDrawingLevelsCache
        /// first runs, and RestoreDrawingLevels writes it back after a reload.
        /// </summary>
        private Dictionary<LevelId, bool> m_levelData;
        /// <summary>
        /// Re-entrancy guard for the three units CheckedChanged handlers. Setting Checked inside a
        /// handler raises CheckedChanged on the same or other items, and the guard makes those
        /// nested calls return at once.
        /// </summary>
        private bool m_userUnitsUpdating;
        /// <summary>
        /// Makes the status-colour start state apply only on the first synchronized refresh. Later
        /// refreshes keep whatever the user has chosen.
        /// </summary>
        private bool m_firstSynchronizedSettingsRefresh = true;
        /// <summary>
        /// Keys queued by PropertyRowAdding for CustomProperties rows and turned into XML by
        /// AddUserRows, which clears the queue after a successful build.
        /// </summary>
        private List<IECKey> m_InstancesWithCustomUserProperty = new List<IECKey>();

        /// <summary>
        /// Registered with the command manager in InitializeForm and unregistered in FormClosed, so
        /// it is only active while the form exists.
        /// </summary>
        private IsmDncCommandManagerExtension m_ismDncCommandManagerExtension;

        private MenuStrip m_mainMenuStrip;
        private ToolStripMenuItem m_fileDropDownMenu;
        private ToolStripMenuItem m_ismVersionMenuItem;
        private ToolStripSeparator m_fileMenuSeparator1;
        private ToolStripMenuItem m_publishIModelMenuItem;
        private ToolStripMenuItem m_exportDropDownMenu;
        private ToolStripMenuItem m_exportIfcMenuItem;
        private ToolStripSeparator m_fileMenuSeparator2;
        private ToolStripMenuItem m_printMenuItem;
        private ToolStripSeparator m_fileMenuSeparator3;
        private ToolStripMenuItem m_closeMenuItem;
        private ToolStripMenuItem m_unitsDropDownMenu;
        private ToolStripMenuItem m_siUnitsMenuItem;
        private ToolStripMenuItem m_metricUnitsMenuItem;
        private ToolStripMenuItem m_imperialUnitsMenuItem;
        private ToolStripMenuItem m_toolsDropDownMenu;
        private ToolStripMenuItem m_selectMenuItem;
        private ToolStripSeparator m_toolsMenuSeparator1;
        private ToolStripMenuItem m_panViewMenuItem;
        private ToolStripMenuItem m_walkCameraMenuItem;
        private ToolStripMenuItem m_flyCameraMenuItem;
        private ToolStripMenuItem m_rotateViewMenuItem;
        private ToolStripSeparator m_toolsMenuSeparator2;
        private ToolStripMenuItem m_zoomViewMenuItem;
        private ToolStripMenuItem m_windowAreaMenuItem;
        private ToolStripMenuItem m_fitViewMenuItem;
        private ToolStripSeparator m_toolsMenuSeparator3;
        private ToolStripMenuItem m_viewPreviousMenuItem;
        private ToolStripMenuItem m_viewNextMenuItem;
        private ToolStripSeparator m_toolsMenuSeparator4;
        private ToolStripMenuItem m_detailsDropDownMenu;
        private ToolStripMenuItem m_detailsOnMenuItem;
        private ToolStripMenuItem m_detailsOffMenuItem;
        private ToolStripMenuItem m_transparencyDropDownMenu;
        private ToolStripMenuItem m_transparencyOnMenuItem;
        private ToolStripMenuItem m_transparencyOffMenuItem;
        private ToolStripMenuItem m_levelsMenuItem;
        private ToolStripSeparator m_toolsMenuSeparator5;
        private ToolStripMenuItem m_measureMenuItem;
        private ToolStripMenuItem m_helpDropDownMenu;
        private ToolStripMenuItem m_helpContentsMenuItem;
        private ToolStripSeparator m_helpMenuSeparator1;
        private ToolStripMenuItem m_aboutSSMenuItem;
        private SplitContainer m_splitContainer;
        private Panel m_viewPanel;
        private ToolStripMenuItem m_updateSSMenuItem;
        private ToolStripMenuItem m_pwPropertiesMenuItem;
        private ToolStripMenuItem m_contextHelpMenu;

        #endregion
        
        /// <summary>
        /// Parses the custom key/value pair XML of a property value into user properties.
        /// </summary>
        /// <param name="e"></param>
        private void DifferencingControl_PopulateUserProperties(object sender, PopulateUserPropertiesFromPropertyValueEventArgs e)
        {
            // The parsed key/value pairs become the user properties that the differencing control
            // shows for this property value.
            e.UserProperties = IsmUiUtilities.ParseIsmCustomKeyValuePairXML(e.PropertyValue);
        }

        /// <summary>
        /// Validating member adding. If validation fails in another class the member needs to cancel its own addition.
        /// </summary>
        /// <param name="e"></param>
        private void DifferencingControl_PropertyRowAdding(object sender, PropertyRowAddingEventArgs e)
        {
            string propertyName = e.PropertyName;
            var cancel = false;
            // A single decision covers all selected instances. One hidden or custom hit cancels
            // the row for all of them, and one auto hit makes it read-only for all of them.
            foreach (IECKey ecKey in e.SelectedECKeys)
            {
                if (null == ecKey)
                {
                    // A null key ends the handler before e.Cancel is assigned, so the row keeps
                    // the cancel value it arrived with.
                    return;
                }

                string className = ecKey.ClassName;

                // Store the key for user properties only button is tied to the change, not the updater,
                // so we can't internally know that Custom Properties was the final property associated 
                // with the updated button.
                if (String.CompareOrdinal(propertyName, "CustomProperties") == 0)
                {
                    // Queued before the hidden/custom check below. If that check breaks, later
                    // selected keys are not queued for this row.
                    m_InstancesWithCustomUserProperty.Add(ecKey);
                    cancel = true;
                }

                // Validate custom user properties
                if (IsmUiUtilities.IsHiddenProperty(className, propertyName) || IsmUiUtilities.IsCustomProperty(propertyName))
                {
                    cancel = true;
                    break;
                }
                else if (IsmUiUtilities.IsAutoProperty(className, propertyName))
                {               
                    e.SetReadOnly = true;
                    break;
                }              
            }

            // A CustomProperties row is always cancelled as a normal row. Its data reaches the
            // control only through the XML that AddUserRows builds.
            e.Cancel = cancel;
        }

        /// <summary>
        /// Fires when UserProperties button is pressed.  Saves XML.
        /// </summary>
        private void DifferencingControl_AddUserRows(object sender, UserRowAddingEventArgs e)
        {
            try
            {
                // Empty by default, so an empty queue produces no user rows.
                e.InnerXml = string.Empty;

                // If the queue holds keys but none of their instances has a CustomProperties
                // value, the result is still a document, with an empty ECInstances element.
                if (m_InstancesWithCustomUserProperty.Count != 0)
                {
                    const string CustusePropName = "CustomProperties";

                    var xdoc = new XmlDocument();
                    // XmlDocument.InsertBefore with a null reference node appends. DocumentElement
                    // is still null at this point, so the declaration becomes the first node.
                    var xdcl = xdoc.CreateXmlDeclaration("1.0", "utf-16", null);
                    var root = xdoc.DocumentElement;
                    xdoc.InsertBefore(xdcl, root);

                    // <UserRows> + <ECInstaces>
                    var userRows = xdoc.CreateElement(string.Empty, "UserRows", string.Empty);
                    xdoc.AppendChild(userRows);
                    var ecInstaces = xdoc.CreateElement(string.Empty, "ECInstances", string.Empty);
                    userRows.AppendChild(ecInstaces);

                    // <ECInstance> + attributes (ClassName, InstanceId, SchemaName, PropertyAccessor)
                    foreach (var ecKey in m_InstancesWithCustomUserProperty)
                    {
                        IECInstance instance = SourceObjectSet.GetInstance(ecKey);
                        // Instances whose CustomProperties value is null get no ECInstance
                        // element.
                        IECPropertyValue customUserProperty = instance.GetPropertyValue(CustusePropName);
                        if (customUserProperty != null)
                        {
                            var ecInstanceElm = xdoc.CreateElement(string.Empty, "ECInstance", string.Empty);
                            ecInstaces.AppendChild(ecInstanceElm);
                            // ClassName, InstanceId and SchemaName identify the instance, and
                            // PropertyAccessor names the property whose XML holds the key/value
                            // pairs.
                            ecInstanceElm.SetAttribute("ClassName", ecKey.ClassName);
                            ecInstanceElm.SetAttribute("InstanceId", ecKey.InstanceId);
                            ecInstanceElm.SetAttribute("SchemaName", ecKey.SchemaName);
                            ecInstanceElm.SetAttribute("PropertyAccessor", CustusePropName);
                        }
                    }
                    
                    // The result has the shape <UserRows><ECInstances><ECInstance ClassName
                    // InstanceId SchemaName
                    // PropertyAccessor="CustomProperties"/>…</ECInstances></UserRows>, preceded by
                    // a UTF-16 declaration.
                    e.InnerXml = xdoc.InnerXml;
                }
            }
            catch (XmlException)
            {
                // On an XmlException the handler returns before the clear below, so the queued
                // keys stay for the next raise of this event.
                return;
            }

            // Cleared so the next press of the user-properties button starts from the rows queued
            // after this one.
            m_InstancesWithCustomUserProperty.Clear();
        }

        #region XAttributeHandler members

        /// <summary>
        /// Must be set before ShowUI. It is the repository that previews are written to and that
        /// the viewer displays.
        /// </summary>
        public IsmDgnRepository WorkingRepository { get; set; }

        /// <summary>
        /// Must be set before ShowUI. It supplies the full change set and the instances looked up
        /// by key.
        /// </summary>
        public ISourceObjectSet SourceObjectSet { get; set; }

        /// <summary>
        /// When set, it replaces the repository name and version in the window title.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Review, the constructor's default, is the only mode that opens the repository for
        /// writing, rolls back on exit and starts with status colours on.
        /// </summary>
        public DifferencingControlDisplayMode DisplayMode { get; set; }

        /// <summary>
        /// When true, ShowUI marks every object as accepted and builds the preview before the
        /// dialog opens.
        /// </summary>
        public bool StartAllAccepted { get; set; }
        /// <summary>
        /// Passed straight through to the host differencing control, so it can be set before
        /// ShowUI.
        /// </summary>
        public bool UseAlwaysReject { get { return m_hostDifferencingControl.UseAlwaysReject; } set { m_hostDifferencingControl.UseAlwaysReject = value; } }

        public string TargetRepositoryPath
        {
            get
            {
                if (!String.IsNullOrEmpty(m_repositoryPath))
                    return m_repositoryPath;

                return WorkingRepository.Path;
            }
            set { m_repositoryPath = value; }
        }
        public string RepositoryDisplayVersion
        {
            get
            {
                if (!String.IsNullOrEmpty(m_repositoryVersion))
                    return m_repositoryVersion;

                return IsmSchema.GetVersionString(WorkingRepository.ConnectionSchema);
            }
            set { m_repositoryVersion = value; }
        }
        public bool ShowCommitMessage { get; set; }

        /// <summary>
        /// Null unless the user accepted. ShowUI resets it, Reject and Close clear it, and Accept
        /// sets it from GetChangeSetToCommit.
        /// </summary>
        public ChangeSet AcceptedChangeSet { get; private set; }

        /// <summary>
        /// Only updated when the commit message form closes with OK, so a cancelled form leaves the
        /// earlier value.
        /// </summary>
        public string CommitMessageText { get; private set; }

        public bool IsMajorChange { get; private set; }

        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public IsmExchangeUI()
        {
            // Review mode with a commit prompt is the default, and callers change these properties
            // before ShowUI.
            DisplayMode = DifferencingControlDisplayMode.Review;
            ShowCommitMessage = true;

            // Created here rather than in InitializeForm, so UseAlwaysReject and Settings are
            // usable before the form is built.
            m_hostDifferencingControl = new IsmHostDifferencingControl();
        }

        /// <summary>
        /// Shows the UI and returns if the call succeded
        /// </summary>
        /// <returns>true if the call succeded</returns>
        /// <exception cref="Bentley.Structural.Ism.ApiImp.Exceptions.IsmArgumentNullException">
        /// Thrown when de WorkingRepository or the SourceObjectSet is not provided.
        /// </exception>
        public bool ShowUI()
        {
            IsmExceptionHelper.CheckForNullArgument(WorkingRepository, "WorkingRepository");
            IsmExceptionHelper.CheckForNullArgument(SourceObjectSet, "sourceObjectSet");

            try
            {
                // Reset so that an instance shown a second time does not report the previous
                // session's accepted set.
                this.AcceptedChangeSet = null;
                m_fullChangeSet = SourceObjectSet.CreateChangeSet(false);

                // Only Review mode writes preview changes into the repository. Every other mode
                // opens it without changes.
                var changesMode = DifferencingControlDisplayMode.Review == this.DisplayMode;
                // Review opens the connection writable because previews commit into it. Any other
                // mode opens it without changes.
                this.WorkingRepository.VerifyConnectionOpen(changesMode);

                // Must run before LoadApplicationSettings, which sets the split container that
                // InitializeComponent creates. It must also run before InitializeControl, which
                // needs m_differencingControl.
                InitializeForm();
                this.Text = GetWindowDisplayTitle();

                LoadApplicationSettings();
                m_differencingControl.InitializeControl(m_hostDifferencingControl, SourceObjectSet, this.DisplayMode);

                // synchronize the selection of the component view with the differencing control.
                m_differencingControl.ComponentViewToolBar.SynchronizeSelection = true;

                // Marks every object as accepted and draws the full change set, so the dialog
                // opens with everything applied.
                if (StartAllAccepted)
                {
                    foreach (var objectStatus in m_differencingControl.ObjectStatusCollection)
                    {
                        objectStatus.AcceptedState = AcceptState.Accepted;
                    }

                    this.m_differencingControl.CreatePreview(this.m_fullChangeSet);
                }

                // Blocks until Accept, Reject or Close sets DialogResult, or until the window is
                // closed another way.
                var dialogResult = ShowDialog();

                // Undo uncommitted changes if working in changes mode, and return based on user selection
                if (changesMode)
                {
                    // Preview commits are always undone, whether the user accepted or not.
                    // Accepted work leaves this method only through AcceptedChangeSet.
                    IsmDgnRepositoryHistory.RollbackUncommittedChanges(this.WorkingRepository);
                }
                return (dialogResult == DialogResult.OK);
            }
            finally
            {
                // Disposed on every exit path, including an exception from ShowDialog or earlier
                // setup.
                if (null != this.m_fullChangeSet)
                    this.m_fullChangeSet.Dispose();
            }
        }

        /// <summary>
        /// Rolls back uncommitted changes and applies the given changeset.
        /// </summary>
        /// <param name="changeSet"></param>
        /// <returns></returns>
        private bool UpdateWorkingRepository(ChangeSet changeSet)
        {
            // Undoes the previous preview and then applies changeSet. The return value tells the
            // caller whether the viewer needs reloading.
            IsmExceptionHelper.CheckForNullArgument(this.WorkingRepository, "WorkingRepository");

            try
            {
                // ISM Repository connection must be open
                this.WorkingRepository.VerifyConnectionOpen(true);

                bool hasChanges = false;
                // The |= keeps a true from either step. A rollback of an earlier preview with an
                // empty change set still returns true, so the viewer is redrawn at the original
                // model.
                hasChanges |= IsmDgnRepositoryHistory.RollbackUncommittedChanges(this.WorkingRepository);

                // A null change set, or one without changes, skips the commit and leaves only the
                // rollback's result.
                if (null != changeSet && changeSet.HasChanges)
                    hasChanges |= WorkingRepository.CommitWithoutTransactionLog(changeSet, true);

                return hasChanges;
            }
            catch (System.Exception e)
            {
                SynchronizerUiUtils.ShowExceptionMessageBox(e);
                return false;
            }
        }

        private string GetRepositoryDisplayName()
        {
            // Use the ProjectWise document name when available, otherwise the repository path.
            bool docAdded;
            bool docExists;
            // Only the return value matters here. The out flags are ignored, and a non-document
            // path is shown as it is.
            if (!IsmPwIntegration.Instance.IsProjectWiseDocument(TargetRepositoryPath, out docAdded, out docExists))
            {
                return TargetRepositoryPath;
            }

            string docName, docDescription;
            // If the document properties cannot be read, the window still shows the path.
            if (!IsmPwIntegration.Instance.GetDocumentProperties(TargetRepositoryPath, out docName, out docDescription))
            {
                return TargetRepositoryPath;
            }

            // Only the document name is used. The description read above is not shown.
            var displayName = String.Format(Resources.ProjectWiseDocumentTitile, docName);
            return displayName;
        }

        /// <summary>
        /// With Caption "Review" the title is "Review - &lt;product&gt;". Without a caption it is
        /// "&lt;name&gt; [ISM &lt;version&gt;] - &lt;product&gt;".
        /// </summary>
        private string GetWindowDisplayTitle()
        {
            if (!String.IsNullOrEmpty(Caption))
            {
                return string.Format("{0} - {1}", Caption, SynchronizerUiUtils.GetProductName());
            }
            else
            {
                return String.Format("{0} [ISM {1}] - {2}", GetRepositoryDisplayName(), RepositoryDisplayVersion, SynchronizerUiUtils.GetProductName());
            }
        }

        private bool ShowCommitMessageForm()
        {
            // The icon is taken from the host control's image service so the prompt matches the
            // application.
            var commitMessageForm = new CommitMessage();
            commitMessageForm.Icon = (Icon)m_hostDifferencingControl.Settings.ImageService.ApplicationIcon;
            // A cancel returns false and leaves CommitMessageText and IsMajorChange as they were.
            // AcceptButton_Clicked then cancels the accept.
            if (commitMessageForm.ShowDialog(this) != DialogResult.OK)
            {
                return false;
            }

            this.CommitMessageText = commitMessageForm.CommitMessageText;
            this.IsMajorChange = commitMessageForm.IsMajorChange;

            return true;
        }

        /// <summary>
        /// Chooses the help topic registered for this form. The choice depends on whether the
        /// dialog can change the repository.
        /// </summary>
        private IsmHelpManager.Topic GetHelpTopic()
        {
            // Every mode other than Review uses the read-only help topic.
            if (this.DisplayMode != DifferencingControlDisplayMode.Review)
            {
                return IsmHelpManager.Topic.EngineIntegrationReadOnly;
            }

            return IsmHelpManager.Topic.EngineIntegrationChanges;
        }

        /// <summary>
        /// Reads the window bounds and splitter position written by SaveApplicationSettings. Any
        /// missing, empty or unparseable value leaves the designer default.
        /// </summary>
        private void LoadApplicationSettings()
        {
            try
            {
                var settings = this.m_hostDifferencingControl.Settings;

                // "45/98" splits into two invariant-culture integers and gives Location (45,98).
                // StartPosition must be Manual, or the form ignores Location when it is shown.
                if (settings.ContainsKey("ExchangeUI.Location"))
                {
                    string locationXY = (string)settings["ExchangeUI.Location"];
                    if (!String.IsNullOrEmpty(locationXY))
                    {
                        //Expect x and y indexes separated by /, Ex. "45/98"
                        int locationX = 0;
                        int locationY = 0;
                        var locationData = locationXY.Split('/');
                        if (locationData.Length == 2 &&
                            Int32.TryParse(locationData[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out locationX) &&
                            Int32.TryParse(locationData[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out locationY))
                        {
                            this.StartPosition = FormStartPosition.Manual;
                            this.Location = new Point(locationX, locationY);
                        }
                    }
                }

                // Width and height must both be positive. "0/500" or "800" (one part) is ignored.
                if (settings.ContainsKey("ExchangeUI.Size"))
                {
                    string sizeWH = (string)settings["ExchangeUI.Size"];
                    if (!String.IsNullOrEmpty(sizeWH))
                    {
                        //Expect width and height indexes separated by /, Ex. "45/98"
                        int sizeW = 0;
                        int sizeH = 0;
                        var sizeData = sizeWH.Split('/');
                        if (sizeData.Length == 2 &&
                            Int32.TryParse(sizeData[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out sizeW) &&
                            Int32.TryParse(sizeData[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out sizeH)&&
                            sizeW > 0 && sizeH > 0)
                        {
                            this.Width = sizeW;
                            this.Height = sizeH;
                        }
                    }
                }

                // A value the split container rejects throws into the catch below. Location and
                // size set before it are kept.
                if (settings.ContainsKey("ExchangeUI.SplitterDistance"))
                {
                    int splitterDistance = 0;
                    string splitterDist = (string)settings["ExchangeUI.SplitterDistance"];
                    if (Int32.TryParse(splitterDist, NumberStyles.Integer, CultureInfo.InvariantCulture, out splitterDistance))
                    {
                        this.m_splitContainer.SplitterDistance = splitterDistance;
                    }
        
                }
            }
            catch (Exception e)
            {
                // Failures are only logged, so the dialog still opens with default placement.
                IsmLogger.error("Exception loading ExchangeUI application settings (detailsd below)");
                IsmLogger.error(e, (string)null);
            }
        }

        /// <summary>
        /// Writes the same three keys in the "a/b" invariant format that LoadApplicationSettings
        /// parses.
        /// </summary>
        private void SaveApplicationSettings()
        {
            try
            {
                var settings = this.m_hostDifferencingControl.Settings;

                // Example: a form at (45,98) is stored as "45/98".
                string locationXY = String.Format("{0}/{1}",
                                                Location.X.ToString(CultureInfo.InvariantCulture),
                                                Location.Y.ToString(CultureInfo.InvariantCulture));
                settings["ExchangeUI.Location"] = locationXY;

                string sizeWH = String.Format("{0}/{1}",
                                                this.Width.ToString(CultureInfo.InvariantCulture),
                                                this.Height.ToString(CultureInfo.InvariantCulture));
                settings["ExchangeUI.Size"] = sizeWH;
                settings["ExchangeUI.SplitterDistance"] = this.m_splitContainer.SplitterDistance.ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                IsmLogger.error("Exception saving ExchangeUI application settings (detailsd below)");
                IsmLogger.error(e, (string)null);
            }
        }

        #region Dispose

        /// <summary>
        /// Disposes the designer components, the differencing control and the viewer, then lets the
        /// base form dispose itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                if (null != m_differencingControl)
                {
                    m_differencingControl.Dispose();
                }
                if (null != m_dgnNavigatorControl)
                {
                    m_dgnNavigatorControl.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Builds the designer controls, then the differencing control and viewer, wires their
        /// events, registers the toolbar extensions and sets the starting menu state. ShowUI calls
        /// it once per showing.
        /// </summary>
        private void InitializeForm()
        {
            // Must run first, because every step below uses menu items or panels that it creates.
            InitializeComponent();

            SetToolsImages();
            SetMenuImages();

            // --------------------------------
            // The menus only support readonly.
            // --------------------------------
            if (this.DisplayMode != DifferencingControlDisplayMode.RevisionData)
            {
                m_publishIModelMenuItem.Visible = false;
                m_exportDropDownMenu.Visible = false;
                m_fileMenuSeparator2.Visible = false;
                m_unitsDropDownMenu.Visible = false;
            }

            if (this.DisplayMode == DifferencingControlDisplayMode.Review)
            {
                m_unitsDropDownMenu.Visible = true;
            }

            // -----------------------
            // Set the Ism Engine icon
            // -----------------------
            this.Icon = SynchronizerUiUtils.GetIsmIcon();

            // --------------------------
            // Create the differencing control
            // --------------------------
            m_differencingControl = new DifferencingControl2();
            m_differencingControl.Dock = DockStyle.Fill;
            // The preview button stays on because previews drive the viewer. The hierarchy button
            // is hidden.
            m_differencingControl.ShowPreviewButton = true;
            m_differencingControl.ShowHierarchyButton = false;

            // Event Registration
            m_differencingControl.AcceptButtonClicked += new DifferencingAcceptClickedEventHandler(AcceptButton_Clicked);
            m_differencingControl.RejectButtonClicked += new DifferencingRejectClickedEventHandler(RejectButton_Clicked);
            m_differencingControl.PreviewButtonClicked += new DifferencingPreviewClickedEventHandler(PreviewButton_Clicked);
            m_differencingControl.DisplayModelButtonClicked += new DifferencingDisplayModelClickedEventHandler(DisplayModelButton_Clicked);

            // The property row, user row and user-property events work together. Rows are filtered
            // and CustomProperties keys queued, XML is built from the queue, and that XML is
            // parsed back into user properties.
            m_differencingControl.PropertyRowAdding += new EventHandler<PropertyRowAddingEventArgs>(DifferencingControl_PropertyRowAdding);
            m_differencingControl.UserPropertyRowsAdding += new EventHandler<UserRowAddingEventArgs>(DifferencingControl_AddUserRows);
            m_differencingControl.PopulateUserPropertiesFromPropertyValue += new EventHandler<PopulateUserPropertiesFromPropertyValueEventArgs>(DifferencingControl_PopulateUserProperties);
            

            // Add it to the panel
            m_splitContainer.Panel1.Controls.Add(m_differencingControl);

            // --------------------------
            // Create the viewer control and pass in its instance of ECSession used by ISM
            // --------------------------

            bool makeMarker = true;
            bool makePath = true;

            // Shares the repository's session so the viewer works on the same data the previews
            // commit.
            m_dgnNavigatorControl = new DgnNavigatorControl(Session, makeMarker, makePath);
            m_dgnNavigatorControl.Dock = DockStyle.Fill;

            m_dgnNavigatorControl.AlwaysHideStatusBar = false;
            m_dgnNavigatorControl.HideProgressIndicator = true;
            m_dgnNavigatorControl.MarkupEnabled = false;
            m_dgnNavigatorControl.PrintingEnabled = false;
            m_dgnNavigatorControl.SearchBoxVisible = false;

            // Fires before each view is drawn after a load. It restores the saved view and
            // reapplies display settings.
            m_dgnNavigatorControl.PreGraphicsViewDisplay += new EventHandler<DgnNavigatorControl.PreGraphicsViewDisplayEventArgs>(m_dgnNavigatorControl_PreGraphicsViewDisplay);

            m_viewPanel.Controls.Add(m_dgnNavigatorControl);

            // Needed for Toolbar services
            ExtensionDirectory.AddInterfaceImplementation(typeof(IECToolBarProvider), typeof(IsmDncToolbarProvider));
            IEnumerable ecTbProviders = ExtensionDirectory.GetSharedImplementationsOf<IsmDncToolbarProvider>();
            foreach (IsmDncToolbarProvider provider in ecTbProviders)
            {
                if("IsmEngine.DncToolbarProvider" == provider.Name)
                {
                    m_ismDncToolbarProvider = provider;
                }
            }
            

            // Multi Item Command Manager
            // setup the ExchangeUI as the listener for the toolbar commands.
            m_ismDncCommandManagerExtension = new IsmDncCommandManagerExtension();
            AUICommandManager.GetInstance().RegisterExtension(m_ismDncCommandManagerExtension);
            // Registering the form lets ExecuteCommand receive toolbar command IDs. FormClosed
            // removes both registrations.
            AUICommandExecutor.GetInstance().RegisterExtension(this);


            // -------------------
            // Create the handlers
            // -------------------

            this.m_componentViewHandler = new IsmViewHandler(this, WorkingRepository.ConnectionSchema);

            // Keeps the component view's selection in step with the differencing control.
            this.m_componentViewHandler.SynchronizeSelection = true;

            // Gives the host control the view handler it needs for component display.
            m_hostDifferencingControl.SetComponentViewHandler(m_componentViewHandler);

            // --------------------------
            // Initial State
            // --------------------------

            bool projectWise;
            bool offline;
            // The return value is ignored. Only the first out value decides whether the document
            // properties item is enabled.
            IsmPwIntegration.Instance.IsProjectWiseDocument(TargetRepositoryPath, out projectWise, out offline);
            // File menu
            m_pwPropertiesMenuItem.Enabled = projectWise;

            // ------------------
            // Register for help.
            // ------------------
            IsmHelpManager.RegisterForm(this, this.GetHelpTopic());
        }

        /// <summary>
        /// Gives the context help item, which sits on the main menu strip, its image from a
        /// separate list.
        /// </summary>
        private void SetMenuImages()
        {
            m_menuImageList = new ImageList();
            m_menuImageList.ColorDepth = ColorDepth.Depth32Bit;
            m_contextHelpMenu.Owner.ImageList = m_menuImageList;

            m_menuImageList.Images.Add(Resources.CtxHelp);
            // The index is Count - 1 right after the add, so it points at the image just added.
            m_contextHelpMenu.ImageIndex = m_menuImageList.Images.Count - 1;
        }

        /// <summary>
        /// The Tools and File drop-downs share one image list. Each add is followed by Count - 1,
        /// so indexes follow the add order: Select 0, Pan 1 and so on up to Print 14.
        /// </summary>
        private void SetToolsImages()
        {
            m_toolsImageList = new ImageList();
            m_toolsImageList.ColorDepth = ColorDepth.Depth32Bit;
            // Both owners get the same list, so the indexes set below are valid for items in
            // either drop-down.
            m_selectMenuItem.Owner.ImageList = m_toolsImageList;
            m_printMenuItem.Owner.ImageList = m_toolsImageList;

            m_toolsImageList.Images.Add(Resources.Select);
            m_selectMenuItem.ImageIndex = m_toolsImageList.Images.Count - 1;

            m_toolsImageList.Images.Add(Resources.Pan);
            m_panViewMenuItem.ImageIndex = m_toolsImageList.Images.Count - 1;

            m_toolsImageList.Images.Add(Resources.Walk);
            m_walkCameraMenuItem.ImageIndex = m_toolsImageList.Images.Count - 1;

            m_toolsImageList.Images.Add(Resources.Fly);
            m_flyCameraMenuItem.ImageIndex = m_toolsImageList.Images.Count - 1;

            m_toolsImageList.Images.Add(Resources.Rotate);
            m_rotateViewMenuItem.ImageIndex = m_toolsImageList.Images.Count - 1;

            m_toolsImageList.Images.Add(Resources.Zoom);
            m_zoomViewMenuItem.ImageIndex = m_toolsImageList.Images.Count - 1;

            m_toolsImageList.Images.Add(Resources.WindowArea);
            m_windowAreaMenuItem.ImageIndex = m_toolsImageList.Images.Count - 1;

            m_toolsImageList.Images.Add(Resources.Fit);
            m_fitViewMenuItem.ImageIndex = m_toolsImageList.Images.Count - 1;

            m_toolsImageList.Images.Add(Resources.ViewPrevious);
            m_viewPreviousMenuItem.ImageIndex = m_toolsImageList.Images.Count - 1;

            m_toolsImageList.Images.Add(Resources.ViewNext);
            m_viewNextMenuItem.ImageIndex = m_toolsImageList.Images.Count - 1;

            m_toolsImageList.Images.Add(Resources.DeckDetail);
            m_detailsDropDownMenu.ImageIndex = m_toolsImageList.Images.Count - 1;

            m_toolsImageList.Images.Add(Resources.Transparent);
            m_transparencyDropDownMenu.ImageIndex = m_toolsImageList.Images.Count - 1;

            m_toolsImageList.Images.Add(Resources.LevelDisplay);
            m_levelsMenuItem.ImageIndex = m_toolsImageList.Images.Count - 1;

            m_toolsImageList.Images.Add(Resources.Measure);
            m_measureMenuItem.ImageIndex = m_toolsImageList.Images.Count - 1;

            m_toolsImageList.Images.Add(Resources.Print);
            m_printMenuItem.ImageIndex = m_toolsImageList.Images.Count - 1;

        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(IsmExchangeUI));
            this.m_mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.m_fileDropDownMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ismVersionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_pwPropertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_fileMenuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_publishIModelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_exportDropDownMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.m_exportIfcMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_fileMenuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_printMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_fileMenuSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_closeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_unitsDropDownMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.m_siUnitsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_metricUnitsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_imperialUnitsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolsDropDownMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.m_selectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolsMenuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_panViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_walkCameraMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_flyCameraMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_rotateViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolsMenuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_zoomViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_windowAreaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_fitViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolsMenuSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_viewPreviousMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_viewNextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolsMenuSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_measureMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolsMenuSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.m_detailsDropDownMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.m_detailsOnMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_detailsOffMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_transparencyDropDownMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.m_transparencyOnMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_transparencyOffMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_levelsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_helpDropDownMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.m_helpContentsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_updateSSMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_helpMenuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_aboutSSMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_contextHelpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.m_splitContainer = new System.Windows.Forms.SplitContainer();
            this.m_viewPanel = new System.Windows.Forms.Panel();
            this.m_mainMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainer)).BeginInit();
            this.m_splitContainer.Panel2.SuspendLayout();
            this.m_splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_mainMenuStrip
            // 
            this.m_mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_fileDropDownMenu,
            this.m_unitsDropDownMenu,
            this.m_toolsDropDownMenu,
            this.m_helpDropDownMenu,
            this.m_contextHelpMenu});
            resources.ApplyResources(this.m_mainMenuStrip, "m_mainMenuStrip");
            this.m_mainMenuStrip.Name = "m_mainMenuStrip";
            this.m_mainMenuStrip.ShowItemToolTips = true;
            // 
            // m_fileDropDownMenu
            // 
            this.m_fileDropDownMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ismVersionMenuItem,
            this.m_pwPropertiesMenuItem,
            this.m_fileMenuSeparator1,
            this.m_publishIModelMenuItem,
            this.m_exportDropDownMenu,
            this.m_fileMenuSeparator2,
            this.m_printMenuItem,
            this.m_fileMenuSeparator3,
            this.m_closeMenuItem});
            this.m_fileDropDownMenu.Name = "m_fileDropDownMenu";
            resources.ApplyResources(this.m_fileDropDownMenu, "m_fileDropDownMenu");
            // 
            // m_ismVersionMenuItem
            // 
            this.m_ismVersionMenuItem.Name = "m_ismVersionMenuItem";
            resources.ApplyResources(this.m_ismVersionMenuItem, "m_ismVersionMenuItem");
            this.m_ismVersionMenuItem.Click += new System.EventHandler(this.IsmVersionTool_Click);
            // 
            // m_pwPropertiesMenuItem
            // 
            this.m_pwPropertiesMenuItem.Name = "m_pwPropertiesMenuItem";
            resources.ApplyResources(this.m_pwPropertiesMenuItem, "m_pwPropertiesMenuItem");
            this.m_pwPropertiesMenuItem.Click += new System.EventHandler(this.PwPropertiesTool_Click);
            // 
            // m_fileMenuSeparator1
            // 
            this.m_fileMenuSeparator1.Name = "m_fileMenuSeparator1";
            resources.ApplyResources(this.m_fileMenuSeparator1, "m_fileMenuSeparator1");
            // 
            // m_publishIModelMenuItem
            // 
            this.m_publishIModelMenuItem.Name = "m_publishIModelMenuItem";
            resources.ApplyResources(this.m_publishIModelMenuItem, "m_publishIModelMenuItem");
            this.m_publishIModelMenuItem.Click += new System.EventHandler(this.PublishIModelTool_Click);
            // 
            // m_exportDropDownMenu
            // 
            this.m_exportDropDownMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_exportIfcMenuItem});
            this.m_exportDropDownMenu.Name = "m_exportDropDownMenu";
            resources.ApplyResources(this.m_exportDropDownMenu, "m_exportDropDownMenu");
            // 
            // m_exportIfcMenuItem
            // 
            this.m_exportIfcMenuItem.Name = "m_exportIfcMenuItem";
            resources.ApplyResources(this.m_exportIfcMenuItem, "m_exportIfcMenuItem");
            this.m_exportIfcMenuItem.Click += new System.EventHandler(this.ExportIfcTool_Click);
            // 
            // m_fileMenuSeparator2
            // 
            this.m_fileMenuSeparator2.Name = "m_fileMenuSeparator2";
            resources.ApplyResources(this.m_fileMenuSeparator2, "m_fileMenuSeparator2");
            // 
            // m_printMenuItem
            // 
            this.m_printMenuItem.Name = "m_printMenuItem";
            resources.ApplyResources(this.m_printMenuItem, "m_printMenuItem");
            this.m_printMenuItem.Click += new System.EventHandler(this.PrintTool_Click);
            // 
            // m_fileMenuSeparator3
            // 
            this.m_fileMenuSeparator3.Name = "m_fileMenuSeparator3";
            resources.ApplyResources(this.m_fileMenuSeparator3, "m_fileMenuSeparator3");
            // 
            // m_closeMenuItem
            // 
            this.m_closeMenuItem.Name = "m_closeMenuItem";
            resources.ApplyResources(this.m_closeMenuItem, "m_closeMenuItem");
            this.m_closeMenuItem.Click += new System.EventHandler(this.CloseMenuitem_Click);
            // 
            // m_unitsDropDownMenu
            // 
            this.m_unitsDropDownMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_siUnitsMenuItem,
            this.m_metricUnitsMenuItem,
            this.m_imperialUnitsMenuItem});
            this.m_unitsDropDownMenu.Name = "m_unitsDropDownMenu";
            resources.ApplyResources(this.m_unitsDropDownMenu, "m_unitsDropDownMenu");
            // 
            // m_siUnitsMenuItem
            // 
            this.m_siUnitsMenuItem.CheckOnClick = true;
            this.m_siUnitsMenuItem.Name = "m_siUnitsMenuItem";
            resources.ApplyResources(this.m_siUnitsMenuItem, "m_siUnitsMenuItem");
            this.m_siUnitsMenuItem.CheckedChanged += new System.EventHandler(this.SIUnitsMenuItem_CheckedChanged);
            // 
            // m_metricUnitsMenuItem
            // 
            this.m_metricUnitsMenuItem.CheckOnClick = true;
            this.m_metricUnitsMenuItem.Name = "m_metricUnitsMenuItem";
            resources.ApplyResources(this.m_metricUnitsMenuItem, "m_metricUnitsMenuItem");
            this.m_metricUnitsMenuItem.CheckedChanged += new System.EventHandler(this.MetricUnitsMenuItem_CheckedChanged);
            // 
            // m_imperialUnitsMenuItem
            // 
            this.m_imperialUnitsMenuItem.CheckOnClick = true;
            this.m_imperialUnitsMenuItem.Name = "m_imperialUnitsMenuItem";
            resources.ApplyResources(this.m_imperialUnitsMenuItem, "m_imperialUnitsMenuItem");
            this.m_imperialUnitsMenuItem.CheckedChanged += new System.EventHandler(this.ImperialUnitsMenuItem_CheckedChanged);
            // 
            // m_toolsDropDownMenu
            // 
            this.m_toolsDropDownMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_selectMenuItem,
            this.m_toolsMenuSeparator1,
            this.m_panViewMenuItem,
            this.m_walkCameraMenuItem,
            this.m_flyCameraMenuItem,
            this.m_rotateViewMenuItem,
            this.m_toolsMenuSeparator2,
            this.m_zoomViewMenuItem,
            this.m_windowAreaMenuItem,
            this.m_fitViewMenuItem,
            this.m_toolsMenuSeparator3,
            this.m_viewPreviousMenuItem,
            this.m_viewNextMenuItem,
            this.m_toolsMenuSeparator4,
            this.m_measureMenuItem,
            this.m_toolsMenuSeparator5,
            this.m_detailsDropDownMenu,
            this.m_transparencyDropDownMenu,
            this.m_levelsMenuItem});
            this.m_toolsDropDownMenu.Name = "m_toolsDropDownMenu";
            resources.ApplyResources(this.m_toolsDropDownMenu, "m_toolsDropDownMenu");
            // 
            // m_selectMenuItem
            // 
            this.m_selectMenuItem.Name = "m_selectMenuItem";
            resources.ApplyResources(this.m_selectMenuItem, "m_selectMenuItem");
            this.m_selectMenuItem.Click += new System.EventHandler(this.SelectTool_Click);
            // 
            // m_toolsMenuSeparator1
            // 
            this.m_toolsMenuSeparator1.Name = "m_toolsMenuSeparator1";
            resources.ApplyResources(this.m_toolsMenuSeparator1, "m_toolsMenuSeparator1");
            // 
            // m_panViewMenuItem
            // 
            this.m_panViewMenuItem.Name = "m_panViewMenuItem";
            resources.ApplyResources(this.m_panViewMenuItem, "m_panViewMenuItem");
            this.m_panViewMenuItem.Click += new System.EventHandler(this.PanViewTool_Click);
            // 
            // m_walkCameraMenuItem
            // 
            this.m_walkCameraMenuItem.Name = "m_walkCameraMenuItem";
            resources.ApplyResources(this.m_walkCameraMenuItem, "m_walkCameraMenuItem");
            this.m_walkCameraMenuItem.Click += new System.EventHandler(this.WalkTool_Click);
            // 
            // m_flyCameraMenuItem
            // 
            this.m_flyCameraMenuItem.Name = "m_flyCameraMenuItem";
            resources.ApplyResources(this.m_flyCameraMenuItem, "m_flyCameraMenuItem");
            this.m_flyCameraMenuItem.Click += new System.EventHandler(this.FlyTool_Click);
            // 
            // m_rotateViewMenuItem
            // 
            this.m_rotateViewMenuItem.Name = "m_rotateViewMenuItem";
            resources.ApplyResources(this.m_rotateViewMenuItem, "m_rotateViewMenuItem");
            this.m_rotateViewMenuItem.Click += new System.EventHandler(this.RotateViewTool_Click);
            // 
            // m_toolsMenuSeparator2
            // 
            this.m_toolsMenuSeparator2.Name = "m_toolsMenuSeparator2";
            resources.ApplyResources(this.m_toolsMenuSeparator2, "m_toolsMenuSeparator2");
            // 
            // m_zoomViewMenuItem
            // 
            this.m_zoomViewMenuItem.Name = "m_zoomViewMenuItem";
            resources.ApplyResources(this.m_zoomViewMenuItem, "m_zoomViewMenuItem");
            this.m_zoomViewMenuItem.Click += new System.EventHandler(this.ZoomTool_Click);
            // 
            // m_windowAreaMenuItem
            // 
            this.m_windowAreaMenuItem.Name = "m_windowAreaMenuItem";
            resources.ApplyResources(this.m_windowAreaMenuItem, "m_windowAreaMenuItem");
            this.m_windowAreaMenuItem.Click += new System.EventHandler(this.WindowAreaTool_Click);
            // 
            // m_fitViewMenuItem
            // 
            this.m_fitViewMenuItem.Name = "m_fitViewMenuItem";
            resources.ApplyResources(this.m_fitViewMenuItem, "m_fitViewMenuItem");
            this.m_fitViewMenuItem.Click += new System.EventHandler(this.FitViewTool_Click);
            // 
            // m_toolsMenuSeparator3
            // 
            this.m_toolsMenuSeparator3.Name = "m_toolsMenuSeparator3";
            resources.ApplyResources(this.m_toolsMenuSeparator3, "m_toolsMenuSeparator3");
            // 
            // m_viewPreviousMenuItem
            // 
            this.m_viewPreviousMenuItem.Name = "m_viewPreviousMenuItem";
            resources.ApplyResources(this.m_viewPreviousMenuItem, "m_viewPreviousMenuItem");
            this.m_viewPreviousMenuItem.Click += new System.EventHandler(this.ViewPreviousTool_Click);
            // 
            // m_viewNextMenuItem
            // 
            this.m_viewNextMenuItem.Name = "m_viewNextMenuItem";
            resources.ApplyResources(this.m_viewNextMenuItem, "m_viewNextMenuItem");
            this.m_viewNextMenuItem.Click += new System.EventHandler(this.ViewNextTool_Click);
            // 
            // m_toolsMenuSeparator4
            // 
            this.m_toolsMenuSeparator4.Name = "m_toolsMenuSeparator4";
            resources.ApplyResources(this.m_toolsMenuSeparator4, "m_toolsMenuSeparator4");
            // 
            // m_measureMenuItem
            // 
            this.m_measureMenuItem.Name = "m_measureMenuItem";
            resources.ApplyResources(this.m_measureMenuItem, "m_measureMenuItem");
            this.m_measureMenuItem.Click += new System.EventHandler(this.MeasureTool_Click);
            // 
            // m_toolsMenuSeparator5
            // 
            this.m_toolsMenuSeparator5.Name = "m_toolsMenuSeparator5";
            resources.ApplyResources(this.m_toolsMenuSeparator5, "m_toolsMenuSeparator5");
            // 
            // m_detailsDropDownMenu
            // 
            this.m_detailsDropDownMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_detailsOnMenuItem,
            this.m_detailsOffMenuItem});
            this.m_detailsDropDownMenu.Name = "m_detailsDropDownMenu";
            resources.ApplyResources(this.m_detailsDropDownMenu, "m_detailsDropDownMenu");
            // 
            // m_detailsOnMenuItem
            // 
            this.m_detailsOnMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.m_detailsOnMenuItem.Name = "m_detailsOnMenuItem";
            resources.ApplyResources(this.m_detailsOnMenuItem, "m_detailsOnMenuItem");
            this.m_detailsOnMenuItem.Click += new System.EventHandler(this.DetailsOnMenuItem_Click);
            // 
            // m_detailsOffMenuItem
            // 
            this.m_detailsOffMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.m_detailsOffMenuItem.Name = "m_detailsOffMenuItem";
            resources.ApplyResources(this.m_detailsOffMenuItem, "m_detailsOffMenuItem");
            this.m_detailsOffMenuItem.Click += new System.EventHandler(this.DetailsOffMenuItem_Click);
            // 
            // m_transparencyDropDownMenu
            // 
            this.m_transparencyDropDownMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_transparencyOnMenuItem,
            this.m_transparencyOffMenuItem});
            this.m_transparencyDropDownMenu.Name = "m_transparencyDropDownMenu";
            resources.ApplyResources(this.m_transparencyDropDownMenu, "m_transparencyDropDownMenu");
            // 
            // m_transparencyOnMenuItem
            // 
            this.m_transparencyOnMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.m_transparencyOnMenuItem.Name = "m_transparencyOnMenuItem";
            resources.ApplyResources(this.m_transparencyOnMenuItem, "m_transparencyOnMenuItem");
            this.m_transparencyOnMenuItem.Click += new System.EventHandler(this.TransparencyOnMenuItem_Click);
            // 
            // m_transparencyOffMenuItem
            // 
            this.m_transparencyOffMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.m_transparencyOffMenuItem.Name = "m_transparencyOffMenuItem";
            resources.ApplyResources(this.m_transparencyOffMenuItem, "m_transparencyOffMenuItem");
            this.m_transparencyOffMenuItem.Click += new System.EventHandler(this.TransparencyOffMenuItem_Click);
            // 
            // m_levelsMenuItem
            // 
            this.m_levelsMenuItem.Name = "m_levelsMenuItem";
            resources.ApplyResources(this.m_levelsMenuItem, "m_levelsMenuItem");
            this.m_levelsMenuItem.Click += new System.EventHandler(this.LevelsTool_Click);
            // 
            // m_helpDropDownMenu
            // 
            this.m_helpDropDownMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_helpContentsMenuItem,
            this.m_updateSSMenuItem,
            this.m_helpMenuSeparator1,
            this.m_aboutSSMenuItem});
            this.m_helpDropDownMenu.Name = "m_helpDropDownMenu";
            resources.ApplyResources(this.m_helpDropDownMenu, "m_helpDropDownMenu");
            // 
            // m_helpContentsMenuItem
            // 
            this.m_helpContentsMenuItem.Name = "m_helpContentsMenuItem";
            resources.ApplyResources(this.m_helpContentsMenuItem, "m_helpContentsMenuItem");
            this.m_helpContentsMenuItem.Click += new System.EventHandler(this.HelpContentsTool_Click);
            // 
            // m_updateSSMenuItem
            // 
            this.m_updateSSMenuItem.Name = "m_updateSSMenuItem";
            resources.ApplyResources(this.m_updateSSMenuItem, "m_updateSSMenuItem");
            this.m_updateSSMenuItem.Click += new System.EventHandler(this.CheckForUpdatesTool_Click);
            // 
            // m_helpMenuSeparator1
            // 
            this.m_helpMenuSeparator1.Name = "m_helpMenuSeparator1";
            resources.ApplyResources(this.m_helpMenuSeparator1, "m_helpMenuSeparator1");
            // 
            // m_aboutSSMenuItem
            // 
            this.m_aboutSSMenuItem.Name = "m_aboutSSMenuItem";
            resources.ApplyResources(this.m_aboutSSMenuItem, "m_aboutSSMenuItem");
            this.m_aboutSSMenuItem.Click += new System.EventHandler(this.AboutSSTool_Click);
            // 
            // m_contextHelpMenu
            // 
            this.m_contextHelpMenu.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.m_contextHelpMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_contextHelpMenu.Name = "m_contextHelpMenu";
            resources.ApplyResources(this.m_contextHelpMenu, "m_contextHelpMenu");
            this.m_contextHelpMenu.Click += new System.EventHandler(this.ContextHelpMenuItem_Click);
            // 
            // m_splitContainer
            // 
            resources.ApplyResources(this.m_splitContainer, "m_splitContainer");
            this.m_splitContainer.Name = "m_splitContainer";
            // 
            // m_splitContainer.Panel2
            // 
            this.m_splitContainer.Panel2.Controls.Add(this.m_viewPanel);
            // 
            // m_viewPanel
            // 
            resources.ApplyResources(this.m_viewPanel, "m_viewPanel");
            this.m_viewPanel.Name = "m_viewPanel";
            // 
            // IsmExchangeUI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_splitContainer);
            this.Controls.Add(this.m_mainMenuStrip);
            this.MainMenuStrip = this.m_mainMenuStrip;
            this.Name = "IsmExchangeUI";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IsmEngineUI_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.IsmExchangeUI_FormClosed);
            this.Load += new System.EventHandler(this.IsmEngineUI_Load);
            this.m_mainMenuStrip.ResumeLayout(false);
            this.m_mainMenuStrip.PerformLayout();
            this.m_splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainer)).EndInit();
            this.m_splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        
        #region IDgnNavigatorControlAdapter

        /// <summary>
        /// Navigator adapter entry point. It returns null until InitializeForm has created the
        /// viewer.
        /// </summary>
        public DgnNavigatorControl GetDgnNavigatorControl()
        {
            return m_dgnNavigatorControl;
        }

        #endregion
        
        #region Properties

        public DgnNavigatorControl DgnNavigatorControl { get { return m_dgnNavigatorControl; } }
        
        #endregion

        #region Event Handlers

        /// <summary>
        /// Loads the repository into the viewer, turns the camera off and fits the view. It then
        /// brings the dialog forward and closes the wait form shown while the dialog opened.
        /// </summary>
        private void IsmEngineUI_Load(object sender, EventArgs e)
        {
            RefreshDgnNavigatorControl();
            IsmDncHelper.ApplyNoCamera(DgnNavigatorControl);
            IsmDncHelper.DoFitView(DgnNavigatorControl);
            
            // Set the focus on us
            Activate();
            this.Focus();

            SynchronizerWaitForm.CloseForm();
        }

        /// <summary>
        /// Bounds are saved only in the Normal window state, so a maximised or minimised window
        /// keeps the last normal bounds. A save failure is reported but does not stop the close.
        /// </summary>
        private void IsmEngineUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (FormWindowState.Normal == WindowState)
                {
                    SaveApplicationSettings();
                    this.m_hostDifferencingControl.SaveApplicationSettings();
                }
            }
            catch (Exception exc)
            {
                SynchronizerUiUtils.ShowExceptionMessageBox(new Exception(Resources.Error_SavingAppSettings, exc));
            }
        }

        /// <summary>
        /// Unregisters the executor and command manager extension so toolbar commands no longer
        /// reach this form once it is closed.
        /// </summary>
        private void IsmExchangeUI_FormClosed(object sender, FormClosedEventArgs e)
        {
            AUICommandExecutor.GetInstance().UnregisterExtension(this);
            AUICommandManager.GetInstance().UnregisterExtension(m_ismDncCommandManagerExtension);
        }

        #region "Help & Resources" menu
        private void IsmVersionTool_Click(object sender, EventArgs e)
        {
            var text = string.Format(Resources.Message_IsmSchemaVersion, GetRepositoryDisplayName(), RepositoryDisplayVersion);
            // The caption is the clicked item's text, or an empty string when the sender is not a
            // ToolStripItem.
            var caption = (sender as ToolStripItem)?.Text ?? "";
            MessageBox.Show(text, caption);
        }

        private void PwPropertiesTool_Click(object sender, EventArgs e)
        {
            IsmPwIntegration.Instance.DocumentPropertiesDlg(this.TargetRepositoryPath);
        }
        
        private void PublishIModelTool_Click(object sender, EventArgs e)
        {
            // Publishes from the working repository's file. A failure shows the command's last
            // exception, and the dialog stays open.
            var cmd = new WriteIModelWithUi();
            cmd.IsDgn = true;
            cmd.TxrOrDgnPath = WorkingRepository.Path;

            if (!cmd.Execute(false))
            {
                SynchronizerUiUtils.ShowExceptionMessageBox(cmd.LastException, false);
            }
        }

        private void ExportIfcTool_Click(object sender, EventArgs e)
        {
            // Exports from the working repository's file. A failure is reported the same way as
            // publishing.
            var cmd = new WriteIfc();
            cmd.IsDgn = true;
            cmd.TxrOrDgnPath = WorkingRepository.Path;

            if (!cmd.Execute(false))
            {
                SynchronizerUiUtils.ShowExceptionMessageBox(cmd.LastException, false);
            }
        }

        #endregion
        #region "File" menu

        private void PrintTool_Click(object sender, EventArgs e)
        {
            IsmDncHelper.DoPrint(DgnNavigatorControl);
        }

        private void CloseMenuitem_Click(object sender, EventArgs e)
        {
            // Same outcome as Reject. No accepted change set is returned, and ShowUI returns
            // false.
            this.AcceptedChangeSet = null;
            this.DialogResult = DialogResult.Cancel;
            Close();
        }
        
        private void ContextHelpMenuItem_Click(object sender, EventArgs e)
        {
            IsmHelpManager.ShowContextualHelp(this);
        }

        private void InitializeUnitsMenu()
        {
            // Checks the item for the current units. A value outside the three cases leaves all
            // items as they are.
            switch (IsmUnits.GetUserUnits())
            {
                case IsmUserUnits.SI:
                    m_siUnitsMenuItem.Checked = true;
                    break;

                case IsmUserUnits.Metric:
                    m_metricUnitsMenuItem.Checked = true;
                    break;

                case IsmUserUnits.Imperial:
                    m_imperialUnitsMenuItem.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// CheckOnClick unchecks an item that is clicked while already checked. The handler sets
        /// Checked back to true, so a units choice can't be cleared. With Metric active, clicking
        /// SI makes HandleUserUnitsChanged uncheck Metric, and the Metric handler returns early
        /// because of the guard.
        /// </summary>
        private void SIUnitsMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (m_userUnitsUpdating)
            {
                return;
            }
            try
            {
                m_userUnitsUpdating = true;
                m_siUnitsMenuItem.Checked = true;
                UpdateUserUnits(IsmUserUnits.SI);
            }
            finally
            {
                // Reset in finally so that an exception from the unit change does not leave the
                // menu dead.
                m_userUnitsUpdating = false;
            }
        }

        /// <summary>
        /// Same pattern as the SI handler, for metric units.
        /// </summary>
        private void MetricUnitsMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (m_userUnitsUpdating)
            {
                return;
            }
            try
            {
                m_userUnitsUpdating = true;
                m_metricUnitsMenuItem.Checked = true;
                UpdateUserUnits(IsmUserUnits.Metric);
            }
            finally
            {
                m_userUnitsUpdating = false;
            }
        }

        /// <summary>
        /// Same pattern as the SI handler, for imperial units.
        /// </summary>
        private void ImperialUnitsMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (m_userUnitsUpdating)
            {
                return;
            }
            try
            {
                m_userUnitsUpdating = true;
                m_imperialUnitsMenuItem.Checked = true;
                UpdateUserUnits(IsmUserUnits.Imperial);
            }
            finally
            {
                m_userUnitsUpdating = false;
            }
        }

        #endregion
        #region "Tools" menu

        /// <summary>
        /// Each Tools item starts the matching viewer tool through IsmDncHelper, with no state kept
        /// in the form.
        /// </summary>
        private void SelectTool_Click(object sender, EventArgs e)
        {
            IsmDncHelper.StartSelection(DgnNavigatorControl);
        }

        private void PanViewTool_Click(object sender, EventArgs e)
        {
            IsmDncHelper.StartPanView(DgnNavigatorControl);
        }

        private void WalkTool_Click(object sender, EventArgs e)
        {
            IsmDncHelper.StartWalk(DgnNavigatorControl);
        }

        private void FlyTool_Click(object sender, EventArgs e)
        {
            IsmDncHelper.StartFly(DgnNavigatorControl);
        }

        private void RotateViewTool_Click(object sender, EventArgs e)
        {
            IsmDncHelper.StartRotateView(DgnNavigatorControl);
        }

        private void ZoomTool_Click(object sender, EventArgs e)
        {
            IsmDncHelper.StartZoomView(DgnNavigatorControl);
        }

        private void WindowAreaTool_Click(object sender, EventArgs e)
        {
            IsmDncHelper.StartWindowArea(DgnNavigatorControl);
        }

        private void FitViewTool_Click(object sender, EventArgs e)
        {
            IsmDncHelper.DoFitView(DgnNavigatorControl);
        }

        /// <summary>
        /// A previous view can show different levels, so the level form is refreshed only when the
        /// cached visibility has changed.
        /// </summary>
        private void ViewPreviousTool_Click(object sender, EventArgs e)
        {
            IsmDncHelper.DoViewPrevious(DgnNavigatorControl);
            if (UpdateDrawingLevelsCache())
            {
                RefreshLevelsDisplayForm();
            }
        }

        /// <summary>
        /// Same check as for View Previous, after moving forward in the view history.
        /// </summary>
        private void ViewNextTool_Click(object sender, EventArgs e)
        {
            IsmDncHelper.DoViewNext(DgnNavigatorControl);
            if (UpdateDrawingLevelsCache())
            {
                RefreshLevelsDisplayForm();
            }
        }

        /// <summary>
        /// The flag is stored as well as applied, so RefreshAllSynchronizedSettings can reapply it
        /// after a reload.
        /// </summary>
        private void DetailsOnMenuItem_Click(object sender, EventArgs e)
        {
            m_showDetails = true;
            HandleDetailsModeChanged();
        }

        private void DetailsOffMenuItem_Click(object sender, EventArgs e)
        {
            m_showDetails = false;
            HandleDetailsModeChanged();
        }

        /// <summary>
        /// The flag is stored so transparency survives viewer reloads.
        /// </summary>
        private void TransparencyOnMenuItem_Click(object sender, EventArgs e)
        {
            m_applyTransparent = true;
            HandleTransparencyModeChanged();
        }

        private void TransparencyOffMenuItem_Click(object sender, EventArgs e)
        {
            m_applyTransparent = false;
            HandleTransparencyModeChanged();
        }
        
        private void LevelsTool_Click(object sender, EventArgs e)
        {
            ShowLevelForm();
        }
        
        private void MeasureTool_Click(object sender, EventArgs e)
        {
            IsmDncHelper.StartMeasure(DgnNavigatorControl);
        }

        /// <summary>
        /// Unhooks both handlers from the closing form and clears the toolbar's level toggle, so a
        /// later ShowLevelForm starts from a fresh form.
        /// </summary>
        private void levelDisplayForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            LevelDisplayForm form = sender as LevelDisplayForm;
            if (null != form)
            {
                form.LevelsUpdated -= levelDisplayForm_LevelsUpdatedEvent;
                form.FormClosed -= levelDisplayForm_FormClosed;
            }

            m_ismDncToolbarProvider.ShowLevelDisplayChecked = false;
        }

        /// <summary>
        /// Keeps m_levelData current after the user edits levels, so a reload restores their
        /// choice. The change flag it returns is not needed here.
        /// </summary>
        private void levelDisplayForm_LevelsUpdatedEvent(object sender, EventArgs e)
        {
            UpdateDrawingLevelsCache();
        }

        #endregion
        #region "Help" menu

        private void HelpContentsTool_Click(object sender, EventArgs e)
        {
            IsmHelpManager.ShowHelpContents(this);
        }

        private void AboutSSTool_Click(object sender, EventArgs e)
        {
            // Shows the target path and version, using the same overrides as the window title.
            var aboutForm = new AboutForm();
            aboutForm.CurrentFilePath = TargetRepositoryPath;
            aboutForm.CurrentFileVersion = RepositoryDisplayVersion;
            aboutForm.ShowDialog(this);
        }

        private void CheckForUpdatesTool_Click(object sender, EventArgs e)
        {
            var cmd = new CheckForUpdates();
            // Runs the check interactively. A failure shows the command's last exception.
            cmd.InteractiveMode = true;

            if (!cmd.Execute(false))
            {
                SynchronizerUiUtils.ShowExceptionMessageBox(cmd.LastException, false);
            }
        }

        #endregion
        #region Differencing Control Button Event Handlers

        /// <summary>
        /// A cancelled commit prompt sets e.Cancel and leaves the dialog open. Otherwise the
        /// selection is combined with the full change set, OK is returned and the form closes. The
        /// change set passed in is disposed on every path, including the cancel.
        /// </summary>
        private void AcceptButton_Clicked(ChangeSet changeSet, CancelEventArgs e)
        {
            try
            {
                if (this.ShowCommitMessage)
                {
                    if (!ShowCommitMessageForm())
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                using (new SynchronizerWaitForm(Resources.ExchangeUiWait_ExtractingChanges))
                {
                    // The result is built under the wait form because extracting changes can take
                    // a while.
                    AcceptedChangeSet = IsmExchangeUIChangeSetProcessing.GetChangeSetToCommit(m_fullChangeSet, changeSet);
                    DialogResult = DialogResult.OK;
                }
                Close();
            }
            finally
            {
                if (null != changeSet)
                {
                    changeSet.Dispose();
                }
            }
        }

        /// <summary>
        /// Ends the dialog with no accepted changes, so ShowUI returns false.
        /// </summary>
        private void RejectButton_Clicked()
        {
            this.AcceptedChangeSet = null;
            this.DialogResult = DialogResult.Cancel;

            Close();
        }

        private void PreviewButton_Clicked(ChangeSet changeSet)
        {
            // The handler owns every change set the control passes except m_fullChangeSet, which
            // ShowUI disposes.
            bool changeSetSeparatelyDisposed = true;
            try
            {
                // The full changeset is owned by this form and must not be disposed here.
                if (changeSet == m_fullChangeSet)
                {
                    changeSetSeparatelyDisposed = false;
                    this.UpdateGraphicsPreview(this.m_fullChangeSet);
                }
                else
                {
                    // A partial selection is turned into a commit change set for the preview, and
                    // that set is disposed when the using block ends.
                    using (var form = new SynchronizerWaitForm(Resources.ExchangeUiWait_UpdatingPreview))
                    using (var changeSetToCommit = IsmExchangeUIChangeSetProcessing.GetChangeSetToCommit(m_fullChangeSet, changeSet))
                    {
                        UpdateGraphicsPreview(changeSetToCommit);
                    }
                }
            }
            finally
            {
                if (changeSetSeparatelyDisposed && null != changeSet)
                {
                    changeSet.Dispose();
                }
            }
        }

        /// <summary>
        /// Switches the viewer between the new and the old model.
        /// </summary>
        private void DisplayModelButton_Clicked(bool isNewModel)
        {
            ChangeSet changeSet = null;
            try
            {
                // Display the new model with the full changeset, or the old model with an empty changeset.
                changeSet = isNewModel ?
                    SourceObjectSet.CreateChangeSet(false) :
                    new ChangeSet();

                UpdateGraphicsPreview(changeSet);
            }
            finally
            {
                if (null != changeSet)
                {
                    changeSet.Dispose();
                }
            }
        }

        #endregion
        #region Dgn Navigator Control Event Handlers

        /// <summary>
        /// Raised when the viewer toolbar changes. It mirrors the viewer's state back into the form
        /// and the toolbar toggles.
        /// </summary>
        private void dgnNavigatorPanel_ViewToolBarUpdated(object sender, EventArgs e)
        {
            SyncWithNavigatorSettings();
        }

        private void m_dgnNavigatorControl_PreGraphicsViewDisplay(object sender, DgnNavigatorControl.PreGraphicsViewDisplayEventArgs e)
        {
            // Unsubscribed while settings are reapplied so those changes don't run
            // SyncWithNavigatorSettings. The -= before += leaves exactly one subscription, even on
            // the first call.
            m_dgnNavigatorControl.DgnNavigatorPanel.ViewToolBarUpdated -= dgnNavigatorPanel_ViewToolBarUpdated;

            // Restore saved view if present. this is so zooming controls can maintain the prior view when the model size
            // changes.

            if (m_dncViewSaved)
            {
                // Keeps the zoom and rotation from before the reload instead of fitting to the new
                // model extents.
                DgnNavigatorControl.RestoreViewInfo();
                if (null != e)
                {
                    e.CancelFitView = true;
                }
            }

            // Drawing levels are restored only for reloads made by RefreshDgnNavigatorControl,
            // because only those set the flag.
            RefreshAllSynchronizedSettings(m_dncViewSaved); // only set at refresh, so we never get called in response to the individual methods

            m_dgnNavigatorControl.DgnNavigatorPanel.ViewToolBarUpdated += new EventHandler(dgnNavigatorPanel_ViewToolBarUpdated);
        }

        #endregion

        /// <summary>
        /// Returns true only for DeckDetail, Transparent and LevelDisplay, so other IDs go on to
        /// other executors. The two toggles invert the viewer's current state rather than the
        /// stored flag.
        /// </summary>
        public bool ExecuteCommand(RepositoryConnection connection, string commandID, IExtendedParameters parameters)
        {
            bool toolIsMine = true;

            if (commandID == "DeckDetail")
            {
                m_showDetails = !IsmDncHelper.IsShowingDetail(this.m_dgnNavigatorControl);
                HandleDetailsModeChanged();
            }
            else if (commandID == "Transparent")
            {
                m_applyTransparent = !IsmDncHelper.IsShowingTransparent(this.m_dgnNavigatorControl);
                HandleTransparencyModeChanged();
            }
            else if (commandID == "LevelDisplay")
            {
                ShowLevelForm();
            }
            else
            {
                toolIsMine = false;
            }

            return toolIsMine;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Allows only one level form. If one is already shown it is brought forward, and the
        /// toolbar toggle is checked in either case.
        /// </summary>
        private void ShowLevelForm()
        {
            m_ismDncToolbarProvider.ShowLevelDisplayChecked = true;

            var formLevelDisplay = LevelDisplayForm.GetShownForm();
            if (null != formLevelDisplay)
            {
                formLevelDisplay.BringToFront();
                return;
            }

            formLevelDisplay = new LevelDisplayForm(m_hostDifferencingControl.Settings);
            // Handlers are attached before Show so that no update or close is missed.
            // levelDisplayForm_FormClosed detaches them again.
            formLevelDisplay.LevelsUpdated += levelDisplayForm_LevelsUpdatedEvent;
            formLevelDisplay.FormClosed += levelDisplayForm_FormClosed;
            formLevelDisplay.DgnRepository = WorkingRepository;    // setting this also fetches the dictionary of level names
            formLevelDisplay.NavigatorPanel = DgnNavigatorControl.DgnNavigatorPanel;
            formLevelDisplay.Show(this);
        }

        /// <summary>
        /// Static because it only needs the form that LevelDisplayForm tracks, not this dialog's
        /// state.
        /// </summary>
        private static void RefreshLevelsDisplayForm()
        {
            var formLevelDisplay = LevelDisplayForm.GetShownForm();
            if (null != formLevelDisplay)
            {
                formLevelDisplay.RefreshContent(true);
            }
        }

        /// <summary>
        /// Pulls state from the viewer. Status colours are redrawn only when the viewer's
        /// transparency differs from the view handler's. The three toolbar toggles then mirror the
        /// viewer and whether a level form is open.
        /// </summary>
        private void SyncWithNavigatorSettings()
        {
            try
            {
                bool appTransparency = IsmDncHelper.IsShowingTransparent(this.DgnNavigatorControl);
                if (appTransparency != this.m_componentViewHandler.ApplyStatusColorTransparency)
                {
                    m_componentViewHandler.RefreshColorCodedComponents(appTransparency);
                    m_differencingControl.ComponentViewToolBar.UpdateView();
                }

                m_ismDncToolbarProvider.ShowDetailsChecked = IsmDncHelper.IsShowingDetail(this.DgnNavigatorControl);
                m_ismDncToolbarProvider.ShowTransparentChecked = appTransparency;

                // get Level form's current state on show/hide
                bool appLevels = true;
                // The toggle is checked exactly when a level form is currently shown.
                if (LevelDisplayForm.GetShownForm() == null)
                {
                    appLevels = false;
                }
                m_ismDncToolbarProvider.ShowLevelDisplayChecked = appLevels;
            }
            catch(Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Call this method whenever an action occurs that may have been undone or replaced by zoom or rotate or other
        /// command.
        /// </summary>
        private void RefreshAllSynchronizedSettings(bool restoreDrawingLevels)
        {
            // On the first call in Review mode without StartAllAccepted, status colours start on
            // in both the toolbar and the handler. Later calls never change them.
            if (m_firstSynchronizedSettingsRefresh)
            {
                if (!this.StartAllAccepted && DifferencingControlDisplayMode.Review == this.DisplayMode)
                {
                    // colored status starting state is on.
                    m_differencingControl.ComponentViewToolBar.DisplayStatusColors = true;
                    m_componentViewHandler.DisplayStatusColors = true;
                }

                m_firstSynchronizedSettingsRefresh = false;
            }

            // restore the following settings after they might be changed by the DNC view initializing process.
            IsmDncHelper.SetSnapNearestKeyPoint(m_dgnNavigatorControl);
            HandleTransparencyModeChanged();
            HandleDetailsModeChanged();
            HandleUserUnitsChanged();
            if (restoreDrawingLevels)
            {
                // Writes the cached level mask back and points any open level form at the reloaded
                // repository and panel before refreshing it.
                RestoreDrawingLevels();
                var formLevelDisplay = LevelDisplayForm.GetShownForm();
                if (null != formLevelDisplay)
                {
                    formLevelDisplay.DgnRepository = WorkingRepository;    // setting this also fetches the dictionary of level names
                    formLevelDisplay.NavigatorPanel = DgnNavigatorControl.DgnNavigatorPanel;
                    formLevelDisplay.RefreshContent(false);
                }
            }
        }

        /// <summary>
        /// Applies the stored detail flag to the viewer.
        /// </summary>
        private void HandleDetailsModeChanged()
        {
            IsmDncHelper.ApplyDetailDisplay(DgnNavigatorControl, m_showDetails);
        }

        /// <summary>
        /// Applies the stored transparency flag to the viewer.
        /// </summary>
        private void HandleTransparencyModeChanged()
        {
            IsmDncHelper.ApplyTransparent(DgnNavigatorControl, m_applyTransparent);
        }

        /// <summary>
        /// Applies the current user units to measuring and to the property display. The menu checks
        /// are set explicitly so that exactly one of the three items is checked for each known
        /// unit.
        /// </summary>
        private void HandleUserUnitsChanged()
        {
            IsmUserUnits userUnits = IsmUnits.GetUserUnits();
            IsmDncHelper.SetMeasureUnits(DgnNavigatorControl, userUnits);
            // The control's views are refreshed so the differencing control shows property values
            // in the new units.
            m_differencingControl.RefreshView();

            if (IsmUserUnits.Imperial == userUnits)
            {
                m_imperialUnitsMenuItem.Checked = true;
                m_siUnitsMenuItem.Checked = false;
                m_metricUnitsMenuItem.Checked = false;
            }
            else if (IsmUserUnits.SI == userUnits)
            {
                m_imperialUnitsMenuItem.Checked = false;
                m_siUnitsMenuItem.Checked = true;
                m_metricUnitsMenuItem.Checked = false;
            }
            else if (IsmUserUnits.Metric == userUnits)
            {
                m_imperialUnitsMenuItem.Checked = false;
                m_siUnitsMenuItem.Checked = false;
                m_metricUnitsMenuItem.Checked = true;
            }
        }

        /// <summary>
        /// Returns early when the units are unchanged, which avoids a needless refresh of the
        /// differencing control.
        /// </summary>
        private void UpdateUserUnits(IsmUserUnits newUserUnits)
        {
            if (newUserUnits == IsmUnits.GetUserUnits())
            {
                return; // no change
            }

            IsmUnits.SetUserUnits(newUserUnits);
            HandleUserUnitsChanged();
        }

        /// <summary>
        /// Build the current drawing levels list and compare to the previous list;
        /// </summary>
        /// <returns></returns>
        private bool UpdateDrawingLevelsCache()
        {
            var newDict = new Dictionary<LevelId, bool>();
            Bitmask drawingLevelsMask = DgnNavigatorControl.DgnNavigatorPanel.GetDrawingLevelsMask(WorkingRepository.DgnModel);
            FileLevelCache levelCache = this.WorkingRepository.DgnFile.GetLevelCache();
            LevelHandleCollection handles = levelCache.GetHandles();
            foreach (LevelHandle handle in handles)
            {
                LevelId levelId = handle.LevelId;
                // LevelId 1 tests bit 0, and LevelId 5 tests bit 4.
                uint bitNum = (uint)levelId - 1;    //---- LEVEL_ID is one-based, so the bit number needs to be one lower.
                newDict[levelId] = drawingLevelsMask.Test(bitNum);
            }

            if (m_levelData == null)
            {
                m_levelData = newDict;
                return false;
            }

            // Checks old entries against the new map. Levels that exist only in the new map are
            // caught by the count check below.
            bool discoveredChange = false;
            foreach (KeyValuePair<LevelId, bool> entry in m_levelData)
            {
                bool val;
                if (newDict.TryGetValue(entry.Key, out val))
                {
                    if (entry.Value != val)
                    {
                        discoveredChange = true;
                    }
                }
                else
                {
                    discoveredChange = true;    // level present in old dictionary but no longer present in new
                }

                if (discoveredChange)
                {
                    break;
                }
            }

            // Example: old {1:on, 2:off} and new {1:on, 2:off, 3:on} give no mismatch in the loop,
            // but 2 ≠ 3 reports a change.
            if (m_levelData.Count != newDict.Count)
            {
                discoveredChange = true;    // the dictionaries are different sizes
            }

            // Replaced on every call, so the next comparison is against this capture.
            m_levelData = newDict;
            return discoveredChange;
        }

        /// <summary>
        /// Does nothing until a level map has been captured.
        /// </summary>
        private void RestoreDrawingLevels()
        {
            if (m_levelData != null)
            {
                DgnNavigatorControl.DgnNavigatorPanel.SetDrawingLevels(m_levelData, WorkingRepository.DgnModel);
            }
        }

        /// <summary>
        /// Commits the change set and reloads the viewer only when the repository actually changed.
        /// </summary>
        private void UpdateGraphicsPreview(ChangeSet changeSet)
        {
            if (UpdateWorkingRepository(changeSet))
            {
                RefreshDgnNavigatorControl();
            }
        }

        /// <summary>
        /// Saves the current view, reloads the viewer from the repository path and clears the view
        /// history. The flag set here lets PreGraphicsViewDisplay restore the saved view during the
        /// reload.
        /// </summary>
        private void RefreshDgnNavigatorControl()
        {
            try
            {
                DgnNavigatorControl nc = DgnNavigatorControl;

                // The view is saved only when the viewer already has a panel. Without one there is
                // no view to keep and the flag stays false.
                if (null != nc.DgnNavigatorPanel)
                {
                    m_dncViewSaved = true;
                    nc.DgnNavigatorPanel.SaveViewInfo();
                }

                nc.DgnPath = WorkingRepository.Path;

                // Clears the view undo history through IsmDncHelper after the reload.
                IsmDncHelper.ClearViewUndo(nc);
            }
            finally
            {
                // Reset in finally so a later draw, or a failed load, never restores a stale view.
                m_dncViewSaved = false;
            }
        }

        #endregion
    }
}
