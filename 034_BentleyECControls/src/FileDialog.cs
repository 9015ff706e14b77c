/*
 * Presents a modal Windows Forms open/save dialog that browses repository connections as
 * navigation trees and records the user's choice as navigation nodes plus a selection kind. The
 * constructor hands one parameter bag, one session and one event hub object to the look-in combo
 * and the content control. The provider filter and connection filter kept in that bag decide which
 * providers the toolbox and views offer. Selection events reach EventCallback, which fills the
 * file name box and notes which input the user touched last. The Open button then resolves either
 * the selected nodes or the typed name, fills the paired selection list and map, sets
 * SelectionType and DialogResult, raises FileOk and closes. The Filter string is parsed into
 * label/criteria entries, and the chosen entry drives both the content filter and the extensions
 * appended to typed names.
 */
namespace Bentley.EC.Controls
{
    #region Using Statements
    using System;
    using System.Drawing;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Bentley.EC.AbstractUI;
    using Bentley.EC.Persistence;
    using Bentley.EC.Persistence.FileSystemResource;
    using Bentley.EC.Plugin;
    using Bentley.EC.Presentation.Navigation;
    using Bentley.ECObjects;
    using Bentley.ECObjects.Schema;
    using Bentley.ECSystem;
    using Bentley.ECSystem.Extensibility;
    using Bentley.ECSystem.Operations;
    using Bentley.ECSystem.Session;
    using Bentley.Exceptions;
    using Bentley.UI.Attributes;
    using Bentley.UI.Controls;
    using Bentley.UI.Controls.WinForms;
    using NORLANIA.EC.Controls;
    using Bentley.ECObjects.Instance;
    using Bentley.ECSystem.Repository;
    using Bentley.Collections;
    using Bentley.EC.Persistence.Operations;
    #endregion

    /// <summary>
    /// File Open/Save dialog for EC metadata providers. The class behaves much like the VS.NET emulator,
    /// however there are some differences in behavior:
    /// DefaultExt was set to dgn if the user typed 'car' into the file name box. However in the EC file
    /// dialog, Name=car DefaultExt=dgn DefaultFullName=car.dgn.
    /// A filter of *.htm;*.html will default the extension to .htm, however in the EC file dialog the user must
    /// select a particular file type.
    /// </summary>
    [DialogInformation(
        OpenKeyin = "NEEDSWORK_OPENKEYIN",
        CloseKeyin = "",
        EnglishTitle = "EC File Open and Save",
        FeatureTrackingId = "b8ac3ddf-3aa8-11e4-890c-6894231a2840",
        SourceFile = "$Source: ecservices/controls/document/FileDialog.cs $")]

    public class FileDialog : Form, IEventHookHandler
    {
        internal const String LSID_AllFiles = "AllFiles";
        /// <summary>
        /// One label/criteria pair parsed from the Filter string, held as an item of the file type
        /// combo box; the combo box displays it through ToString, and its criteria feed both the
        /// content control's file filter and GetValidExtensions.
        /// </summary>
        private class FilterItem
        {
            internal string DisplayLabel = null;
            /// <summary>
            /// Criteria are split on ';' and each piece is trimmed, so "*.htm; *.html" becomes the
            /// two entries "*.htm" and "*.html"; an empty criteria string yields one empty entry,
            /// not an empty array.
            /// </summary>
            internal string[] Criteria = null;

            /// <summary>
            /// Null label or null criteria throw ArgumentException, while empty strings are
            /// accepted; the Filter setter trims both parts before calling this.
            /// </summary>
            public FilterItem(string displayLabel, string criteria)
            {
                if (displayLabel == null)
                    throw new ArgumentException();
                DisplayLabel = displayLabel;

                if (criteria == null)
                    throw new ArgumentException();
                Criteria = criteria.Split(';');
                for (int i = 0; i < Criteria.Length; i++)
                    Criteria[i] = Criteria[i].Trim();
            }

            /// <summary>
            /// Returning the label is what makes the file type combo box show the human-readable
            /// text rather than the type name.
            /// </summary>
            public override string ToString()
            {
                return DisplayLabel;
            }
        }//End Class FilterItem

        /// <summary>
        /// Characters that may not appear in a bare file name: both path separators, the drive
        /// colon, the wildcards, the quote, the angle brackets and the pipe. They decide whether
        /// typed text is a plain name, which DefaultExt values are rejected, and which filter
        /// extensions are dropped, so the criterion "*.*" yields ".*" and is discarded because of
        /// the '*'.
        /// </summary>
        private static readonly char[] InvalidFilenameChars = new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

        private NavigationCombo m_lookInCombo;
        private Panel panel1;
        private ToolBar toolBar1;
        private ImageList imageList1;
        private System.Windows.Forms.ToolBarButton m_navigateUpButton;
        private System.Windows.Forms.ToolBarButton m_viewButton;
        private ContextMenu contextMenu1;
        private System.Windows.Forms.ToolBarButton m_createFolderButton;
        private IContainer components;
        protected Toolbox m_providerToolbox;
        protected System.Windows.Forms.Panel m_contentPanel;
        protected System.Windows.Forms.Label m_fileTypeLabel;
        protected System.Windows.Forms.Label m_lookInLabel;
        protected System.Windows.Forms.MenuItem m_largeIconMenuItem;
        protected System.Windows.Forms.MenuItem m_SmallIconMenuItem;
        protected System.Windows.Forms.MenuItem m_ListMenuItem;
        protected System.Windows.Forms.MenuItem m_DetailsMenuItem;
        protected System.Windows.Forms.Button m_openButton;
        protected System.Windows.Forms.Button m_cancelButton;
        protected System.Windows.Forms.TextBox m_fileNameTextBox;
        protected System.Windows.Forms.ComboBox m_fileTypeComboBox;
        protected System.Windows.Forms.Label m_fileNameLabel;
        protected System.Windows.Forms.Panel m_mainPanel;
        protected ContentControl m_contentControl;

        /// <summary>
        /// Session supplied by the public constructors; EventCallback ignores selection events from
        /// any other session.
        /// </summary>
        private ECSession m_session;
        /// <summary>
        /// Identity token only: the same object is given to the look-in combo and the content
        /// control, and EventCallback drops events whose hub differs, so selections in other
        /// windows never change this dialog.
        /// </summary>
        private Object m_eventHub = new Object();
        /// <summary>
        /// Backs AllowNewFileSelection; when false, a typed name that resolves to no node is
        /// reported as not found instead of being accepted as a new file.
        /// </summary>
        private bool m_allowNonExistFileSelection = false;
        private SelectionTypes m_selectionType = SelectionTypes.None;
        /// <summary>
        /// Selected nodes, most recent first because AddSelectedItem inserts at index 0; kept in
        /// step with m_selectedMap, which holds the same nodes keyed by node Key for fast duplicate
        /// checks.
        /// </summary>
        private ArrayList m_selectedItems = new ArrayList();
        private Hashtable m_selectedMap = new Hashtable();
        /// <summary>
        /// Connection of the most recently added item; each add overwrites it, so with items from
        /// several connections only the last one's connection is kept.
        /// </summary>
        private RepositoryConnection m_selectedItemConnection = null;
        private bool m_addExtension = true;
        private string m_defaultExt = "";
        /// <summary>
        /// Whichever input the user last touched: the text box on any text change, the content
        /// control on a selection event. The Open button uses the list's selected nodes only when
        /// this is the content control.
        /// </summary>
        private Control m_activeInputControl;
        private IExtendedParameters m_extendedParameters = null;
        private bool m_restrictToRepository;
        /// <summary>
        /// Handlers attached through the FileOk event; OnOK invokes them and reads their Cancel
        /// flag.
        /// </summary>
        private CancelEventHandler eh;

        private string m_filter = null;
        /// <summary>
        /// Provider filter that was in effect before a toolbox item narrowed the view to one
        /// provider; toolbox_SelectionCleared restores it and sets this back to null.
        /// </summary>
        private ProviderFilter m_lastProviderFilter = null;
        //value dfor the Filename property when the Filename textbox isn't
        //yet instantiated
        private string m_fileNameValue = null;

        /// <summary>
        /// Builds only the parameter bag and the form's controls; it sets no session, registers no
        /// event hook and creates no content control, which is why DirectoryKey and DirectoryNode
        /// check m_contentControl for null.
        /// </summary>
        internal FileDialog()
        {
        m_extendedParameters = Bentley.Collections.ExtendedParameters.Create();
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();
        DialogInformation.FeatureTrackOpen(this);
        }

        public FileDialog(ECSession session) : this(session, null)
        {
        }

        /// <summary>
        /// The parameter bag must be assigned before InitializeComponent, because
        /// InitializeComponent passes it to the look-in combo's constructor; a null argument is
        /// replaced by a fresh empty bag.
        /// </summary>
        public FileDialog(ECSession session, IExtendedParameters extendedParameters)
        {
        if (extendedParameters == null)
            extendedParameters = Bentley.Collections.ExtendedParameters.Create();
        m_extendedParameters = extendedParameters;
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();
        m_session = session;
        // Registers with the event hook manager so EventCallback starts receiving selection
        // events; Dispose unregisters it.
        EventHookManager.RegisterEventHook(this);
        m_lookInCombo.Session = m_session;
        // Overwrites the hub value that InitializeComponent read from resources, tying the combo
        // to this dialog's shared hub token.
        m_lookInCombo.EventHub = m_eventHub;
        // The owner-drawn rows are one pixel taller than the small image list's images, so each
        // row fits its icon.
        m_lookInCombo.ItemHeight = ImageServiceImageList.SmallImageList.ImageSize.Height + 1;
        m_lookInCombo.DrawMode = DrawMode.OwnerDrawFixed;
        m_lookInCombo.MaxDropDownItems = 50;
        // Adding to components means the form's Dispose also disposes this combo.
        this.components.Add(m_lookInCombo);

        //The fileName textbox used to be an editable combo-box, but the
        //EditorBox class is now internal and so it can't be instantiated
        //nor can its reference-count be incremented.  Hence the current
        //textbox, which isn't a perfect match, but the [m] prefix is in
        //place to show that this is a member whose getters/setters might
        //be changed.

        m_contentControl = new ContentControl(ExtendedParameters);
            // Stores "FlexibleList" under the DisplayType key of the shared parameter bag, after
            // the content control has been built with that same bag.
            ExtendedParameters["DisplayType"] = "FlexibleList";
        m_contentControl.Name = "m_contentControl";
        m_contentControl.Dock = DockStyle.Fill;
        m_contentPanel.Controls.Add(m_contentControl);
        m_contentControl.Session = session;
        m_contentControl.EventHub = m_eventHub;
        m_contentControl.ListView = View.Details;
        //paths, browse, or other non-structured views aren't supported
        //because there are very few mechanisms which can browse files
        //without using a ITreeRepository structure, so the structure
        //choice was hardwired to ITreeRepository.
        m_contentControl.SetBaseNode(null, null);
        // Registered with components so Dispose disposes the content control together with the
        // form.
        this.components.Add(m_contentControl);

        m_providerToolbox.ImageList = ImageServiceImageList.LargeImageList;
        // Toolbox selection narrows the views to one provider; clearing the selection restores the
        // earlier filter.
        m_providerToolbox.ItemSelect += new Toolbox.ToolboxEventHandler(toolbox_ItemSelect);
        m_providerToolbox.SelectionCleared += new Toolbox.ToolboxEventHandler(toolbox_SelectionCleared);

        //apply the limits the repository types visible based on the current filter
        RepositoryTypeFilter = LimitToFileAccessProviders(RepositoryTypeFilter, m_session);
        // Redraws the toolbox a second time; the setter call above has already done so once.
        DrawProviderToolbox();

        //apply the default filter value, which allows all types.
        Filter = LocalizedStrings.AllFiles + "|*.*";
        FilterIndex = 1;

        // Checks the Details item to match the View.Details mode given to the content control
        // above.
        CheckViewMenuItem(m_DetailsMenuItem);
        // Each time the view drop-down opens, the checkmarks are resynchronised with the list
        // view's actual mode.
        contextMenu1.Popup += new EventHandler(contextMenu1_Popup);
        DialogInformation.FeatureTrackOpen(this);
        }

        /// <summary>
        /// Rebuilds the toolbox with one item per distinct provider ID among the open connections,
        /// using the hashtable only as a set of IDs already added; for example, three open
        /// connections from two providers give two items. Each item's ID is the provider ID, which
        /// toolbox_ItemSelect later stores as a single-provider filter, and the parameter bag,
        /// including any connection filter, is passed when listing connections.
        /// </summary>
        private void DrawProviderToolbox()
            {
            m_providerToolbox.Clear();
            Hashtable pluginIds = new Hashtable();
            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();
            foreach (RepositoryConnection connection in service.GetOpenConnections(Session, ExtendedParameters))
                {
                if (pluginIds.ContainsKey(connection.RepositoryIdentifier.ECPluginID))
                    continue;
                ECPluginIdentifier decs = ((ECService<RepositoryConnectionServicePolicy, RepositoryConnectionProvider>) RepositoryConnectionServiceFactory.GetService()).GetECPluginIdentifier(m_session, connection.RepositoryIdentifier.ECPluginID);
                m_providerToolbox.AddItem(decs.DisplayLabel, decs.ECPluginID, "", ImageServiceImageList.GetImageIndex(null, decs.ImageMoniker), null, null);
                pluginIds[connection.RepositoryIdentifier.ECPluginID] = null;
                }

            }
        
        /// <summary>
        /// Walks every provider registered with the persistence service and keeps those the given
        /// filter shows (all of them when the filter is null) whose policy reports FileBackable as
        /// supported. It returns a newly built filter rather than changing the argument; when no
        /// provider qualifies, the result lists no IDs.
        /// </summary>
        internal static ProviderFilter LimitToFileAccessProviders(ProviderFilter filter, ECSession session)
            {
            List<string> repoTypes = new List<string>();
            PersistenceService service = PersistenceServiceFactory.GetService();
            ICollection<Bentley.ECSystem.ECPluginIdentifier> pluginIds = ((ECService<PersistenceServicePolicy, PersistenceProvider>)service).GetECPluginIdentifierCollection(session);
            foreach (ECPluginIdentifier identifier in pluginIds)
                {
                if (filter == null || filter.IsVisible(identifier.ECPluginID))
                    {
                    PersistenceServicePolicy policy = ((ECService<PersistenceServicePolicy, PersistenceProvider>)service).GetProviderPolicy(identifier.ECPluginID, null, new String[] { PersistenceServicePolicy.PolicyAssertionNames.FileBackable } );
                    if (policy.FileBackable.Supported)
                        {
                        repoTypes.Add(identifier.ECPluginID);
                        }
                    }
                }
            return new ProviderFilter (true, repoTypes.ToArray ());
            }

        /// <summary>
        /// Gets or sets the ProviderFilter which controls the 
        /// available RepositoryType values for the dialog.  The from the Open Repository dialog
        /// is intentionally immutable, but the provider filter argument is mutable.  This 
        /// property allows access to the filter instance for mutation and also as a way to
        /// specify an initial value.
        /// </summary>
        public ProviderFilter RepositoryTypeFilter
            {
            // Returns null when the bag holds no provider filter, so callers must allow for a
            // missing value.
            get { return NamedValueAccessor<ProviderFilter, ProviderFilter>.IsContainedIn(ExtendedParameters) ? NamedValueAccessor<ProviderFilter, ProviderFilter>.GetFrom(ExtendedParameters) : null; }
            set
                {
                // Null removes the filter; any other value is replaced by a newly built, narrowed
                // filter, so the instance read back later is not the one that was assigned.
                if (value == null)
                    NamedValueAccessor<ProviderFilter, ProviderFilter>.RemoveFrom(ExtendedParameters);
                else
                    NamedValueAccessor<ProviderFilter, ProviderFilter>.SetIn(ExtendedParameters, LimitToFileAccessProviders(value, m_session));
                // Both views are reset to their top level and the toolbox is rebuilt so the new
                // filter shows at once.
                m_contentControl.SetBaseNode(null, null);
                m_lookInCombo.SelectNode(null, null);
                DrawProviderToolbox();

                }
            }

        /// <summary>
        /// Gets the <see cref="Bentley.Collections.IExtendedParameters"/> of the control.
        /// </summary>
        public IExtendedParameters ExtendedParameters
            {
            get { return m_extendedParameters; }
            }

        /// <summary>
        /// Gets or sets whether the user can use the control to select a file that is not in the currently
        /// active repository.
        /// </summary>
        public bool RestrictToActiveRepository
        {
            get { return m_restrictToRepository; }
            set 
                { 
                    m_restrictToRepository = value;
                    // A connection filter holding only the current selection's connection is
                    // stored only when the flag is true and something has already been selected;
                    // setting true before any selection stores nothing, and later selections do
                    // not update it.
                    if (m_restrictToRepository && SelectedRepositoryConnection != null)
                    {
                    RepositoryConnectionFilter filter = new RepositoryConnectionFilter (true, new RepositoryConnection[] {SelectedRepositoryConnection});
                    NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.SetIn(ExtendedParameters, filter);
                    }
                    else
                        {
                        NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.RemoveFrom(ExtendedParameters);
                        }
                    // Toolbox rebuilt so its provider list reflects the stored or removed
                    // connection filter.
                    DrawProviderToolbox();
                }
        }

        /// <summary>
        /// Gets the <see cref="Bentley.ECSystem.Session.ECSession"/> currently set for this dialog.
        /// </summary>
        public ECSession Session
        {
            get { return m_session; }
        }


        /// <summary>
        /// Unregistering first stops the hook manager from calling EventCallback on a disposing
        /// form; disposing components also disposes the look-in combo and content control added to
        /// it by the constructor.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                EventHookManager.UnregisterEventHook(this);
                if( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Creates every child control and reads its layout from the form's resources; it uses the
        /// parameter bag for the look-in combo, so the bag must be set before this runs. It also
        /// wires the Open click, text change, file type change, toolbar click and view menu
        /// handlers. The Open button's DialogResult of OK is reset to None at the start of its
        /// click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FileDialog));
            this.m_contentPanel = new Panel();
            this.m_openButton = new Button();
            this.m_cancelButton = new Button();
            this.m_fileNameLabel = new Label();
            this.m_fileTypeLabel = new Label();
            this.m_fileNameTextBox = new TextBox();
            this.m_fileTypeComboBox = new ComboBox();
            this.m_lookInLabel = new Label();
            this.m_lookInCombo = new NavigationCombo(m_extendedParameters);
            this.panel1 = new Panel();
            this.toolBar1 = new ToolBar();
            this.m_navigateUpButton = new System.Windows.Forms.ToolBarButton();
            this.m_createFolderButton = new System.Windows.Forms.ToolBarButton();
            this.m_viewButton = new System.Windows.Forms.ToolBarButton();
            this.contextMenu1 = new ContextMenu();
            this.m_largeIconMenuItem = new MenuItem();
            this.m_SmallIconMenuItem = new MenuItem();
            this.m_ListMenuItem = new MenuItem();
            this.m_DetailsMenuItem = new MenuItem();
            this.imageList1 = new ImageList(this.components);
            this.m_providerToolbox = new Toolbox();
            this.m_mainPanel = new Panel();
            this.panel1.SuspendLayout();
            this.m_mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_contentPanel
            // 
            this.m_contentPanel.AccessibleDescription = resources.GetString("m_contentPanel.AccessibleDescription");
            this.m_contentPanel.AccessibleName = resources.GetString("m_contentPanel.AccessibleName");
            this.m_contentPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_contentPanel.Anchor")));
            this.m_contentPanel.AutoScroll = ((bool)(resources.GetObject("m_contentPanel.AutoScroll")));
            this.m_contentPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_contentPanel.AutoScrollMargin")));
            this.m_contentPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_contentPanel.AutoScrollMinSize")));
            this.m_contentPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_contentPanel.BackgroundImage")));
            this.m_contentPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_contentPanel.Dock")));
            this.m_contentPanel.Enabled = ((bool)(resources.GetObject("m_contentPanel.Enabled")));
            this.m_contentPanel.Font = ControlDefaults.Font;
            this.m_contentPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_contentPanel.ImeMode")));
            this.m_contentPanel.Location = ((System.Drawing.Point)(resources.GetObject("m_contentPanel.Location")));
            this.m_contentPanel.Name = "m_contentPanel";
            this.m_contentPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_contentPanel.RightToLeft")));
            this.m_contentPanel.Size = ((System.Drawing.Size)(resources.GetObject("m_contentPanel.Size")));
            this.m_contentPanel.TabIndex = ((int)(resources.GetObject("m_contentPanel.TabIndex")));
            this.m_contentPanel.Text = resources.GetString("m_contentPanel.Text");
            this.m_contentPanel.Visible = ((bool)(resources.GetObject("m_contentPanel.Visible")));
            // 
            // m_openButton
            // 
            this.m_openButton.AccessibleDescription = resources.GetString("m_openButton.AccessibleDescription");
            this.m_openButton.AccessibleName = resources.GetString("m_openButton.AccessibleName");
            this.m_openButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_openButton.Anchor")));
            this.m_openButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_openButton.BackgroundImage")));
            this.m_openButton.DialogResult = DialogResult.OK;
            this.m_openButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_openButton.Dock")));
            this.m_openButton.Enabled = ((bool)(resources.GetObject("m_openButton.Enabled")));
            this.m_openButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_openButton.FlatStyle")));
            this.m_openButton.Font = ControlDefaults.Font;
            this.m_openButton.Image = ((System.Drawing.Image)(resources.GetObject("m_openButton.Image")));
            this.m_openButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_openButton.ImageAlign")));
            this.m_openButton.ImageIndex = ((int)(resources.GetObject("m_openButton.ImageIndex")));
            this.m_openButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_openButton.ImeMode")));
            this.m_openButton.Location = ((System.Drawing.Point)(resources.GetObject("m_openButton.Location")));
            this.m_openButton.Name = "m_openButton";
            this.m_openButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_openButton.RightToLeft")));
            this.m_openButton.Size = ((System.Drawing.Size)(resources.GetObject("m_openButton.Size")));
            this.m_openButton.TabIndex = ((int)(resources.GetObject("m_openButton.TabIndex")));
            this.m_openButton.Text = resources.GetString("m_openButton.Text");
            this.m_openButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_openButton.TextAlign")));
            this.m_openButton.Visible = ((bool)(resources.GetObject("m_openButton.Visible")));
            this.m_openButton.Click += new System.EventHandler(this.m_openButton_Click);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.AccessibleDescription = resources.GetString("m_cancelButton.AccessibleDescription");
            this.m_cancelButton.AccessibleName = resources.GetString("m_cancelButton.AccessibleName");
            this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_cancelButton.Anchor")));
            this.m_cancelButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_cancelButton.BackgroundImage")));
            this.m_cancelButton.DialogResult = DialogResult.Cancel;
            this.m_cancelButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_cancelButton.Dock")));
            this.m_cancelButton.Enabled = ((bool)(resources.GetObject("m_cancelButton.Enabled")));
            this.m_cancelButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_cancelButton.FlatStyle")));
            this.m_cancelButton.Font = ControlDefaults.Font;
            this.m_cancelButton.Image = ((System.Drawing.Image)(resources.GetObject("m_cancelButton.Image")));
            this.m_cancelButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_cancelButton.ImageAlign")));
            this.m_cancelButton.ImageIndex = ((int)(resources.GetObject("m_cancelButton.ImageIndex")));
            this.m_cancelButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_cancelButton.ImeMode")));
            this.m_cancelButton.Location = ((System.Drawing.Point)(resources.GetObject("m_cancelButton.Location")));
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_cancelButton.RightToLeft")));
            this.m_cancelButton.Size = ((System.Drawing.Size)(resources.GetObject("m_cancelButton.Size")));
            this.m_cancelButton.TabIndex = ((int)(resources.GetObject("m_cancelButton.TabIndex")));
            this.m_cancelButton.Text = resources.GetString("m_cancelButton.Text");
            this.m_cancelButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_cancelButton.TextAlign")));
            this.m_cancelButton.Visible = ((bool)(resources.GetObject("m_cancelButton.Visible")));
            // 
            // m_fileNameLabel
            // 
            this.m_fileNameLabel.AccessibleDescription = resources.GetString("m_fileNameLabel.AccessibleDescription");
            this.m_fileNameLabel.AccessibleName = resources.GetString("m_fileNameLabel.AccessibleName");
            this.m_fileNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_fileNameLabel.Anchor")));
            this.m_fileNameLabel.AutoSize = ((bool)(resources.GetObject("m_fileNameLabel.AutoSize")));
            this.m_fileNameLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_fileNameLabel.Dock")));
            this.m_fileNameLabel.Enabled = ((bool)(resources.GetObject("m_fileNameLabel.Enabled")));
            this.m_fileNameLabel.Font = ControlDefaults.Font;
            this.m_fileNameLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_fileNameLabel.Image")));
            this.m_fileNameLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_fileNameLabel.ImageAlign")));
            this.m_fileNameLabel.ImageIndex = ((int)(resources.GetObject("m_fileNameLabel.ImageIndex")));
            this.m_fileNameLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_fileNameLabel.ImeMode")));
            this.m_fileNameLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_fileNameLabel.Location")));
            this.m_fileNameLabel.Name = "m_fileNameLabel";
            this.m_fileNameLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_fileNameLabel.RightToLeft")));
            this.m_fileNameLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_fileNameLabel.Size")));
            this.m_fileNameLabel.TabIndex = ((int)(resources.GetObject("m_fileNameLabel.TabIndex")));
            this.m_fileNameLabel.Text = resources.GetString("m_fileNameLabel.Text");
            this.m_fileNameLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_fileNameLabel.TextAlign")));
            this.m_fileNameLabel.Visible = ((bool)(resources.GetObject("m_fileNameLabel.Visible")));
            // 
            // m_fileTypeLabel
            // 
            this.m_fileTypeLabel.AccessibleDescription = resources.GetString("m_fileTypeLabel.AccessibleDescription");
            this.m_fileTypeLabel.AccessibleName = resources.GetString("m_fileTypeLabel.AccessibleName");
            this.m_fileTypeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_fileTypeLabel.Anchor")));
            this.m_fileTypeLabel.AutoSize = ((bool)(resources.GetObject("m_fileTypeLabel.AutoSize")));
            this.m_fileTypeLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_fileTypeLabel.Dock")));
            this.m_fileTypeLabel.Enabled = ((bool)(resources.GetObject("m_fileTypeLabel.Enabled")));
            this.m_fileTypeLabel.Font = ControlDefaults.Font;
            this.m_fileTypeLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_fileTypeLabel.Image")));
            this.m_fileTypeLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_fileTypeLabel.ImageAlign")));
            this.m_fileTypeLabel.ImageIndex = ((int)(resources.GetObject("m_fileTypeLabel.ImageIndex")));
            this.m_fileTypeLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_fileTypeLabel.ImeMode")));
            this.m_fileTypeLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_fileTypeLabel.Location")));
            this.m_fileTypeLabel.Name = "m_fileTypeLabel";
            this.m_fileTypeLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_fileTypeLabel.RightToLeft")));
            this.m_fileTypeLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_fileTypeLabel.Size")));
            this.m_fileTypeLabel.TabIndex = ((int)(resources.GetObject("m_fileTypeLabel.TabIndex")));
            this.m_fileTypeLabel.Text = resources.GetString("m_fileTypeLabel.Text");
            this.m_fileTypeLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_fileTypeLabel.TextAlign")));
            this.m_fileTypeLabel.Visible = ((bool)(resources.GetObject("m_fileTypeLabel.Visible")));
            // 
            // m_fileNameTextBox
            // 
            this.m_fileNameTextBox.AccessibleDescription = resources.GetString("m_fileNameTextBox.AccessibleDescription");
            this.m_fileNameTextBox.AccessibleName = resources.GetString("m_fileNameTextBox.AccessibleName");
            this.m_fileNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_fileNameTextBox.Anchor")));
            this.m_fileNameTextBox.AutoSize = ((bool)(resources.GetObject("m_fileNameTextBox.AutoSize")));
            this.m_fileNameTextBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_fileNameTextBox.BackgroundImage")));
            this.m_fileNameTextBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_fileNameTextBox.Dock")));
            this.m_fileNameTextBox.Enabled = ((bool)(resources.GetObject("m_fileNameTextBox.Enabled")));
            this.m_fileNameTextBox.Font = ControlDefaults.Font;
            this.m_fileNameTextBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_fileNameTextBox.ImeMode")));
            this.m_fileNameTextBox.Location = ((System.Drawing.Point)(resources.GetObject("m_fileNameTextBox.Location")));
            this.m_fileNameTextBox.MaxLength = ((int)(resources.GetObject("m_fileNameTextBox.MaxLength")));
            this.m_fileNameTextBox.Multiline = ((bool)(resources.GetObject("m_fileNameTextBox.Multiline")));
            this.m_fileNameTextBox.Name = "m_fileNameTextBox";
            this.m_fileNameTextBox.PasswordChar = ((char)(resources.GetObject("m_fileNameTextBox.PasswordChar")));
            this.m_fileNameTextBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_fileNameTextBox.RightToLeft")));
            this.m_fileNameTextBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("m_fileNameTextBox.ScrollBars")));
            this.m_fileNameTextBox.Size = ((System.Drawing.Size)(resources.GetObject("m_fileNameTextBox.Size")));
            this.m_fileNameTextBox.TabIndex = ((int)(resources.GetObject("m_fileNameTextBox.TabIndex")));
            this.m_fileNameTextBox.Text = resources.GetString("m_fileNameTextBox.Text");
            this.m_fileNameTextBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_fileNameTextBox.TextAlign")));
            this.m_fileNameTextBox.Visible = ((bool)(resources.GetObject("m_fileNameTextBox.Visible")));
            this.m_fileNameTextBox.WordWrap = ((bool)(resources.GetObject("m_fileNameTextBox.WordWrap")));
            this.m_fileNameTextBox.TextChanged += new System.EventHandler(this.m_fileNameTextBox_TextChanged);
            // 
            // m_fileTypeComboBox
            // 
            this.m_fileTypeComboBox.AccessibleDescription = resources.GetString("m_fileTypeComboBox.AccessibleDescription");
            this.m_fileTypeComboBox.AccessibleName = resources.GetString("m_fileTypeComboBox.AccessibleName");
            this.m_fileTypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_fileTypeComboBox.Anchor")));
            this.m_fileTypeComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_fileTypeComboBox.BackgroundImage")));
            this.m_fileTypeComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_fileTypeComboBox.Dock")));
            this.m_fileTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_fileTypeComboBox.Enabled = ((bool)(resources.GetObject("m_fileTypeComboBox.Enabled")));
            this.m_fileTypeComboBox.Font = ControlDefaults.Font;
            this.m_fileTypeComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_fileTypeComboBox.ImeMode")));
            this.m_fileTypeComboBox.IntegralHeight = ((bool)(resources.GetObject("m_fileTypeComboBox.IntegralHeight")));
            this.m_fileTypeComboBox.ItemHeight = ((int)(resources.GetObject("m_fileTypeComboBox.ItemHeight")));
            this.m_fileTypeComboBox.Location = ((System.Drawing.Point)(resources.GetObject("m_fileTypeComboBox.Location")));
            this.m_fileTypeComboBox.MaxDropDownItems = ((int)(resources.GetObject("m_fileTypeComboBox.MaxDropDownItems")));
            this.m_fileTypeComboBox.MaxLength = ((int)(resources.GetObject("m_fileTypeComboBox.MaxLength")));
            this.m_fileTypeComboBox.Name = "m_fileTypeComboBox";
            this.m_fileTypeComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_fileTypeComboBox.RightToLeft")));
            this.m_fileTypeComboBox.Size = ((System.Drawing.Size)(resources.GetObject("m_fileTypeComboBox.Size")));
            this.m_fileTypeComboBox.TabIndex = ((int)(resources.GetObject("m_fileTypeComboBox.TabIndex")));
            this.m_fileTypeComboBox.Text = resources.GetString("m_fileTypeComboBox.Text");
            this.m_fileTypeComboBox.Visible = ((bool)(resources.GetObject("m_fileTypeComboBox.Visible")));
            this.m_fileTypeComboBox.SelectedIndexChanged += new EventHandler(m_fileTypeComboBox_SelectedIndexChanged);
            // 
            // m_lookInLabel
            // 
            this.m_lookInLabel.AccessibleDescription = resources.GetString("m_lookInLabel.AccessibleDescription");
            this.m_lookInLabel.AccessibleName = resources.GetString("m_lookInLabel.AccessibleName");
            this.m_lookInLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lookInLabel.Anchor")));
            this.m_lookInLabel.AutoSize = ((bool)(resources.GetObject("m_lookInLabel.AutoSize")));
            this.m_lookInLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lookInLabel.Dock")));
            this.m_lookInLabel.Enabled = ((bool)(resources.GetObject("m_lookInLabel.Enabled")));
            this.m_lookInLabel.Font = ControlDefaults.Font;
            this.m_lookInLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_lookInLabel.Image")));
            this.m_lookInLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lookInLabel.ImageAlign")));
            this.m_lookInLabel.ImageIndex = ((int)(resources.GetObject("m_lookInLabel.ImageIndex")));
            this.m_lookInLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lookInLabel.ImeMode")));
            this.m_lookInLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_lookInLabel.Location")));
            this.m_lookInLabel.Name = "m_lookInLabel";
            this.m_lookInLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lookInLabel.RightToLeft")));
            this.m_lookInLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_lookInLabel.Size")));
            this.m_lookInLabel.TabIndex = ((int)(resources.GetObject("m_lookInLabel.TabIndex")));
            this.m_lookInLabel.Text = resources.GetString("m_lookInLabel.Text");
            this.m_lookInLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lookInLabel.TextAlign")));
            this.m_lookInLabel.Visible = ((bool)(resources.GetObject("m_lookInLabel.Visible")));
            // 
            // m_lookInCombo
            // 
            this.m_lookInCombo.AccessibleDescription = resources.GetString("m_lookInCombo.AccessibleDescription");
            this.m_lookInCombo.AccessibleName = resources.GetString("m_lookInCombo.AccessibleName");
            this.m_lookInCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lookInCombo.Anchor")));
            this.m_lookInCombo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_lookInCombo.BackgroundImage")));
            this.m_lookInCombo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lookInCombo.Dock")));
            this.m_lookInCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.m_lookInCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_lookInCombo.Enabled = ((bool)(resources.GetObject("m_lookInCombo.Enabled")));
            this.m_lookInCombo.EventHub = resources.GetObject("m_lookInCombo.EventHub");
            this.m_lookInCombo.Font = ControlDefaults.Font;
            this.m_lookInCombo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lookInCombo.ImeMode")));
            this.m_lookInCombo.IntegralHeight = ((bool)(resources.GetObject("m_lookInCombo.IntegralHeight")));
            this.m_lookInCombo.ItemHeight = ((int)(resources.GetObject("m_lookInCombo.ItemHeight")));
            this.m_lookInCombo.Location = ((System.Drawing.Point)(resources.GetObject("m_lookInCombo.Location")));
            this.m_lookInCombo.MaxDropDownItems = ((int)(resources.GetObject("m_lookInCombo.MaxDropDownItems")));
            this.m_lookInCombo.MaxLength = ((int)(resources.GetObject("m_lookInCombo.MaxLength")));
            this.m_lookInCombo.Name = "m_lookInCombo";
            this.m_lookInCombo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lookInCombo.RightToLeft")));
            this.m_lookInCombo.ShowRepositoryRootNodes = true;
            this.m_lookInCombo.Size = ((System.Drawing.Size)(resources.GetObject("m_lookInCombo.Size")));
            this.m_lookInCombo.TabIndex = ((int)(resources.GetObject("m_lookInCombo.TabIndex")));
            this.m_lookInCombo.Text = resources.GetString("m_lookInCombo.Text");
            this.m_lookInCombo.Visible = ((bool)(resources.GetObject("m_lookInCombo.Visible")));
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = resources.GetString("panel1.AccessibleDescription");
            this.panel1.AccessibleName = resources.GetString("panel1.AccessibleName");
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panel1.Anchor")));
            this.panel1.AutoScroll = ((bool)(resources.GetObject("panel1.AutoScroll")));
            this.panel1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMargin")));
            this.panel1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMinSize")));
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this.toolBar1);
            this.panel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panel1.Dock")));
            this.panel1.Enabled = ((bool)(resources.GetObject("panel1.Enabled")));
            this.panel1.Font = ControlDefaults.Font;
            this.panel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel1.ImeMode")));
            this.panel1.Location = ((System.Drawing.Point)(resources.GetObject("panel1.Location")));
            this.panel1.Name = "panel1";
            this.panel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel1.RightToLeft")));
            this.panel1.Size = ((System.Drawing.Size)(resources.GetObject("panel1.Size")));
            this.panel1.TabIndex = ((int)(resources.GetObject("panel1.TabIndex")));
            this.panel1.Text = resources.GetString("panel1.Text");
            this.panel1.Visible = ((bool)(resources.GetObject("panel1.Visible")));
            // 
            // toolBar1
            // 
            this.toolBar1.AccessibleDescription = resources.GetString("toolBar1.AccessibleDescription");
            this.toolBar1.AccessibleName = resources.GetString("toolBar1.AccessibleName");
            this.toolBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBar1.Anchor")));
            this.toolBar1.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBar1.Appearance")));
            this.toolBar1.AutoSize = ((bool)(resources.GetObject("toolBar1.AutoSize")));
            this.toolBar1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBar1.BackgroundImage")));
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.m_navigateUpButton,
            this.m_createFolderButton,
            this.m_viewButton});
            this.toolBar1.ButtonSize = ((System.Drawing.Size)(resources.GetObject("toolBar1.ButtonSize")));
            this.toolBar1.Divider = false;
            this.toolBar1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBar1.Dock")));
            this.toolBar1.DropDownArrows = ((bool)(resources.GetObject("toolBar1.DropDownArrows")));
            this.toolBar1.Enabled = ((bool)(resources.GetObject("toolBar1.Enabled")));
            this.toolBar1.Font = ControlDefaults.Font;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBar1.ImeMode")));
            this.toolBar1.Location = ((System.Drawing.Point)(resources.GetObject("toolBar1.Location")));
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBar1.RightToLeft")));
            this.toolBar1.ShowToolTips = ((bool)(resources.GetObject("toolBar1.ShowToolTips")));
            this.toolBar1.Size = ((System.Drawing.Size)(resources.GetObject("toolBar1.Size")));
            this.toolBar1.TabIndex = ((int)(resources.GetObject("toolBar1.TabIndex")));
            this.toolBar1.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBar1.TextAlign")));
            this.toolBar1.Visible = ((bool)(resources.GetObject("toolBar1.Visible")));
            this.toolBar1.Wrappable = ((bool)(resources.GetObject("toolBar1.Wrappable")));
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolbar_Click);
            // 
            // m_navigateUpButton
            // 
            this.m_navigateUpButton.Enabled = ((bool)(resources.GetObject("m_navigateUpButton.Enabled")));
            this.m_navigateUpButton.ImageIndex = ((int)(resources.GetObject("m_navigateUpButton.ImageIndex")));
            this.m_navigateUpButton.Text = resources.GetString("m_navigateUpButton.Text");
            this.m_navigateUpButton.ToolTipText = resources.GetString("m_navigateUpButton.ToolTipText");
            this.m_navigateUpButton.Visible = ((bool)(resources.GetObject("m_navigateUpButton.Visible")));
            // 
            // m_createFolderButton
            // 
            this.m_createFolderButton.Enabled = ((bool)(resources.GetObject("m_createFolderButton.Enabled")));
            this.m_createFolderButton.ImageIndex = ((int)(resources.GetObject("m_createFolderButton.ImageIndex")));
            this.m_createFolderButton.Text = resources.GetString("m_createFolderButton.Text");
            this.m_createFolderButton.ToolTipText = resources.GetString("m_createFolderButton.ToolTipText");
            this.m_createFolderButton.Visible = ((bool)(resources.GetObject("m_createFolderButton.Visible")));
            // 
            // m_viewButton
            // 
            this.m_viewButton.DropDownMenu = this.contextMenu1;
            this.m_viewButton.Enabled = ((bool)(resources.GetObject("m_viewButton.Enabled")));
            this.m_viewButton.ImageIndex = ((int)(resources.GetObject("m_viewButton.ImageIndex")));
            this.m_viewButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.m_viewButton.Text = resources.GetString("m_viewButton.Text");
            this.m_viewButton.ToolTipText = resources.GetString("m_viewButton.ToolTipText");
            this.m_viewButton.Visible = ((bool)(resources.GetObject("m_viewButton.Visible")));
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_largeIconMenuItem,
            this.m_SmallIconMenuItem,
            this.m_ListMenuItem,
            this.m_DetailsMenuItem});
            this.contextMenu1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenu1.RightToLeft")));
            // 
            // m_largeIconMenuItem
            // 
            this.m_largeIconMenuItem.Enabled = ((bool)(resources.GetObject("m_largeIconMenuItem.Enabled")));
            this.m_largeIconMenuItem.Index = 0;
            this.m_largeIconMenuItem.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_largeIconMenuItem.Shortcut")));
            this.m_largeIconMenuItem.ShowShortcut = ((bool)(resources.GetObject("m_largeIconMenuItem.ShowShortcut")));
            this.m_largeIconMenuItem.Text = resources.GetString("m_largeIconMenuItem.Text");
            this.m_largeIconMenuItem.Visible = ((bool)(resources.GetObject("m_largeIconMenuItem.Visible")));
            this.m_largeIconMenuItem.Click += new System.EventHandler(this.m_largeIconMenuItem_Click);
            // 
            // m_SmallIconMenuItem
            // 
            this.m_SmallIconMenuItem.Enabled = ((bool)(resources.GetObject("m_SmallIconMenuItem.Enabled")));
            this.m_SmallIconMenuItem.Index = 1;
            this.m_SmallIconMenuItem.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_SmallIconMenuItem.Shortcut")));
            this.m_SmallIconMenuItem.ShowShortcut = ((bool)(resources.GetObject("m_SmallIconMenuItem.ShowShortcut")));
            this.m_SmallIconMenuItem.Text = resources.GetString("m_SmallIconMenuItem.Text");
            this.m_SmallIconMenuItem.Visible = ((bool)(resources.GetObject("m_SmallIconMenuItem.Visible")));
            this.m_SmallIconMenuItem.Click += new System.EventHandler(this.m_SmallIconMenuItem_Click);
            // 
            // m_ListMenuItem
            // 
            this.m_ListMenuItem.Enabled = ((bool)(resources.GetObject("m_ListMenuItem.Enabled")));
            this.m_ListMenuItem.Index = 2;
            this.m_ListMenuItem.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_ListMenuItem.Shortcut")));
            this.m_ListMenuItem.ShowShortcut = ((bool)(resources.GetObject("m_ListMenuItem.ShowShortcut")));
            this.m_ListMenuItem.Text = resources.GetString("m_ListMenuItem.Text");
            this.m_ListMenuItem.Visible = ((bool)(resources.GetObject("m_ListMenuItem.Visible")));
            this.m_ListMenuItem.Click += new System.EventHandler(this.m_ListMenuItem_Click);
            // 
            // m_DetailsMenuItem
            // 
            this.m_DetailsMenuItem.Enabled = ((bool)(resources.GetObject("m_DetailsMenuItem.Enabled")));
            this.m_DetailsMenuItem.Index = 3;
            this.m_DetailsMenuItem.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("m_DetailsMenuItem.Shortcut")));
            this.m_DetailsMenuItem.ShowShortcut = ((bool)(resources.GetObject("m_DetailsMenuItem.ShowShortcut")));
            this.m_DetailsMenuItem.Text = resources.GetString("m_DetailsMenuItem.Text");
            this.m_DetailsMenuItem.Visible = ((bool)(resources.GetObject("m_DetailsMenuItem.Visible")));
            this.m_DetailsMenuItem.Click += new System.EventHandler(this.m_DetailsIconMenuItem_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList1.ImageSize")));
            this.imageList1.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = Color.Transparent;
            // 
            // m_providerToolbox
            // 
            this.m_providerToolbox.AccessibleDescription = resources.GetString("m_providerToolbox.AccessibleDescription");
            this.m_providerToolbox.AccessibleName = resources.GetString("m_providerToolbox.AccessibleName");
            this.m_providerToolbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_providerToolbox.Anchor")));
            this.m_providerToolbox.AutoScroll = ((bool)(resources.GetObject("m_providerToolbox.AutoScroll")));
            this.m_providerToolbox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_providerToolbox.AutoScrollMargin")));
            this.m_providerToolbox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_providerToolbox.AutoScrollMinSize")));
            this.m_providerToolbox.BackColor = System.Drawing.SystemColors.ControlDark;
            this.m_providerToolbox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_providerToolbox.BackgroundImage")));
            this.m_providerToolbox.ButtonColor = System.Drawing.SystemColors.ControlDark;
            this.m_providerToolbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_providerToolbox.Dock")));
            this.m_providerToolbox.Enabled = ((bool)(resources.GetObject("m_providerToolbox.Enabled")));
            this.m_providerToolbox.Font = ControlDefaults.Font;
            this.m_providerToolbox.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.m_providerToolbox.ImageList = null;
            this.m_providerToolbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_providerToolbox.ImeMode")));
            this.m_providerToolbox.ItemHooverColor = System.Drawing.SystemColors.ControlDark;
            this.m_providerToolbox.ItemHoverBorder = System.Windows.Forms.Border3DStyle.RaisedOuter;
            this.m_providerToolbox.Location = ((System.Drawing.Point)(resources.GetObject("m_providerToolbox.Location")));
            this.m_providerToolbox.Name = "m_providerToolbox";
            this.m_providerToolbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_providerToolbox.RightToLeft")));
            this.m_providerToolbox.SelectionColor = System.Drawing.SystemColors.ControlDark;
            this.m_providerToolbox.Size = ((System.Drawing.Size)(resources.GetObject("m_providerToolbox.Size")));
            this.m_providerToolbox.TabIndex = ((int)(resources.GetObject("m_providerToolbox.TabIndex")));
            this.m_providerToolbox.Visible = ((bool)(resources.GetObject("m_providerToolbox.Visible")));
            // 
            // m_mainPanel
            // 
            this.m_mainPanel.AccessibleDescription = resources.GetString("m_mainPanel.AccessibleDescription");
            this.m_mainPanel.AccessibleName = resources.GetString("m_mainPanel.AccessibleName");
            this.m_mainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_mainPanel.Anchor")));
            this.m_mainPanel.AutoScroll = ((bool)(resources.GetObject("m_mainPanel.AutoScroll")));
            this.m_mainPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_mainPanel.AutoScrollMargin")));
            this.m_mainPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_mainPanel.AutoScrollMinSize")));
            this.m_mainPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_mainPanel.BackgroundImage")));
            this.m_mainPanel.Controls.Add(this.m_providerToolbox);
            this.m_mainPanel.Controls.Add(this.m_contentPanel);
            this.m_mainPanel.Controls.Add(this.m_fileTypeComboBox);
            this.m_mainPanel.Controls.Add(this.m_openButton);
            this.m_mainPanel.Controls.Add(this.m_cancelButton);
            this.m_mainPanel.Controls.Add(this.m_fileNameLabel);
            this.m_mainPanel.Controls.Add(this.m_fileTypeLabel);
            this.m_mainPanel.Controls.Add(this.m_fileNameTextBox);
            this.m_mainPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_mainPanel.Dock")));
            this.m_mainPanel.Enabled = ((bool)(resources.GetObject("m_mainPanel.Enabled")));
            this.m_mainPanel.Font = ControlDefaults.Font;
            this.m_mainPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_mainPanel.ImeMode")));
            this.m_mainPanel.Location = ((System.Drawing.Point)(resources.GetObject("m_mainPanel.Location")));
            this.m_mainPanel.Name = "m_mainPanel";
            this.m_mainPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_mainPanel.RightToLeft")));
            this.m_mainPanel.Size = ((System.Drawing.Size)(resources.GetObject("m_mainPanel.Size")));
            this.m_mainPanel.TabIndex = ((int)(resources.GetObject("m_mainPanel.TabIndex")));
            this.m_mainPanel.Text = resources.GetString("m_mainPanel.Text");
            this.m_mainPanel.Visible = ((bool)(resources.GetObject("m_mainPanel.Visible")));
            // 
            // FileDialog
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.m_mainPanel);
            this.Controls.Add(this.m_lookInCombo);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_lookInLabel);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ControlDefaults.Font;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "FileDialog";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.panel1.ResumeLayout(false);
            this.m_mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// On the first toolbox selection, the existing provider filter, if any, is kept in
        /// m_lastProviderFilter; later selections leave the saved value alone, so clearing restores
        /// the filter from before the first pick. When no filter existed before, nothing is saved,
        /// and a later clear leaves the single-provider filter in place.
        /// </summary>
        private void toolbox_ItemSelect(object sender, Toolbox.ToolBoxEventArgs e)
            {
            if (m_lastProviderFilter == null)
                {
                //save the filter, if there are any provider in the toolbox, save a copy because saving this
                //filter causes the toolbox to reload
                if (NamedValueAccessor<ProviderFilter, ProviderFilter>.IsContainedIn(this.ExtendedParameters))
                    m_lastProviderFilter = NamedValueAccessor<ProviderFilter, ProviderFilter>.GetFrom(this.ExtendedParameters);
                }
            // Limits the views to the one provider whose item was chosen, since toolbox item IDs
            // are provider IDs.
            ProviderFilter filter = new ProviderFilter (true, new string[] {e.ItemId});
            NamedValueAccessor<ProviderFilter, ProviderFilter>.SetIn(ExtendedParameters, filter);
            //Determine when the repo changes and selection happened
            if (!m_contentControl.SetBaseNode (null, null))
                m_contentControl.Refresh ();
            // The look-in combo is reset to its top so it matches the content control's reset base
            // node.
            m_lookInCombo.SelectNode(null, null);
            }

        /// <summary>
        /// Puts back the saved provider filter, clears the saved copy so the next toolbox pick
        /// saves afresh, and resets both views; with nothing saved, it does nothing.
        /// </summary>
        private void toolbox_SelectionCleared(object sender, Toolbox.ToolBoxEventArgs e)
            {
            if (m_lastProviderFilter != null)
                {
                NamedValueAccessor<ProviderFilter, ProviderFilter>.SetIn(ExtendedParameters, m_lastProviderFilter);
                m_lastProviderFilter = null;
                //Determine when the repo changes and selection happened
                if (!m_contentControl.SetBaseNode(null, null))
                    m_contentControl.Refresh();
                m_lookInCombo.SelectNode(null, null);
                }
            }

        /// <summary>
        /// Raises FileOk with Cancel initially false; if any handler sets Cancel, DialogResult goes
        /// back to None, so the Open handler does not close the form, though the selection it
        /// recorded stays in SelectedNodes.
        /// </summary>
        protected virtual void OnOK()
        {
            CancelEventArgs e = new CancelEventArgs(false);
            if (eh != null)
                eh(this, e);
            if (e.Cancel)
                DialogResult = DialogResult.None;
        }
        /// <summary>
        /// Derives extensions from the selected filter entry by taking each criterion from its
        /// first dot onward and dropping any result that contains invalid file name characters. For
        /// the criteria "*.dgn;*.*" it returns only ".dgn", and criteria without a dot are skipped.
        /// A file type must be selected, because the selected item is cast and used directly.
        /// </summary>
        protected string[] GetValidExtensions()
        {
            string extension;
            int dotIndex;
            ArrayList tmp = new ArrayList();
            foreach (string criteria in ((FilterItem)m_fileTypeComboBox.SelectedItem).Criteria)
            {
                dotIndex = criteria.IndexOf(".", StringComparison.OrdinalIgnoreCase);
                if (dotIndex != -1)
                {
                    extension = criteria.Substring(dotIndex);
                    if (extension.IndexOfAny(InvalidFilenameChars) <= -1)
                        tmp.Add(extension);
                }
            }
            return (string[])tmp.ToArray(typeof(String));
        }

        private void m_openButton_Click(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // In single-select mode every press starts from an empty selection; in
                // multi-select mode earlier picks build up across presses.
                if (!m_contentControl.MultiSelect)
                {
                    m_selectedItems.Clear();
                    m_selectedItemConnection = null;
                    m_selectedMap.Clear();
                }
                // Resetting here means an early return or an exception leaves the dialog open with
                // SelectionType None.
                m_selectionType = SelectionTypes.None;
                DialogResult = DialogResult.None;
                NavNode[] selectedItems = null;
                // Selected list nodes are used only when the list was the last input; once the
                // user types, the typed name takes over even if list items are still highlighted.
                if (m_activeInputControl == m_contentControl)
                {
                    selectedItems = m_contentControl.SelectedNodes;
                }

                string[] validExtensions = null;
                // Extensions are computed only when AddExtension is on, and every later use of
                // validExtensions is guarded by the same flag.
                if (m_addExtension)
                    validExtensions = GetValidExtensions();
                NavNode selectedItem = null;

                if (null == selectedItems || 0 == selectedItems.Length)
                {
                    // An empty name just returns, leaving the dialog open; the finally block still
                    // restores the cursor.
                    if (0 == FileName.Length)
                        return;
                    // Rejects URL-style names, drive-qualified names and any rooted path, while
                    // relative names such as "sub\car" pass on to attempt 2. The message is shown
                    // by the catch block below.
                    if (FileName.IndexOf("://") > -1 || FileName.IndexOf(@":\\") > -1 || Path.IsPathRooted(FileName))
                        throw new Exception(LocalizedStrings.AbsolutePathNotSupported);

                    //First attempt to find the item based on the unqualified file name.
                    if (FileName.IndexOfAny(InvalidFilenameChars) == -1)
                    {
                        //hash is of file lowercase names to NavNode.  Typically this dialog is
                        //constrained to files in a single directory.
                        Hashtable moniker2Node = m_contentControl.DisplayedNodeMap;
                        if (moniker2Node.Count > 0)
                        {
                            string fn = FileName.ToLower();
                            //Attempt 1 - treat the name as a file name
                            selectedItem = moniker2Node[fn] as NavNode;
                            // Example with FileName "car", filter "*.dgn" and DefaultExt "dgn":
                            // attempt 1 tries "car", then "car.dgn" from the filter, then
                            // "car.dgn" again from DefaultExt. When new files are allowed, only
                            // the first filter extension or else DefaultExt is tried.
                            if (null == selectedItem && m_addExtension)
                            {
                                if (false == m_allowNonExistFileSelection)
                                {
                                    foreach (string ext in validExtensions)
                                    {
                                        selectedItem = moniker2Node[fn + ext.ToLower()] as NavNode;
                                        if (null != selectedItem)
                                            break;
                                    }
                                    if (null == selectedItem && DefaultExt.Length > 0)
                                        selectedItem = moniker2Node[fn + "." + DefaultExt.ToLower()] as NavNode;
                                }
                                else
                                {
                                    if (0 < validExtensions.Length)
                                        selectedItem = moniker2Node[fn + validExtensions[0].ToLower()] as NavNode;
                                    else if (0 < DefaultExt.Length)
                                        selectedItem = moniker2Node[fn + "." + DefaultExt.ToLower()] as NavNode;
                                }
                            }
                        }
                    }
                    //Attempt 2 - search up the path for a non-file name match
                    if (null == selectedItem && null != m_contentControl.BaseNode)
                    {
                        //searching up the path is particularly unlikely to succeed for
                        //name only inputs
                        String moniker = NavigationServiceFactory.GetService().GetMonikerByNode(m_contentControl.BaseNodeRepositoryConnection, m_contentControl.BaseNode);
                        // When new files are allowed and the name has a directory part, for
                        // example "sub/car", slashes become backslashes, the "sub" node is looked
                        // up under the base node, the list navigates into it, and FileName is cut
                        // to "car". A missing directory throws MonikerNotFound.
                        if (m_allowNonExistFileSelection)
                        {
                            // Assigning FileName writes the text box, whose TextChanged handler
                            // makes the text box the active input.
                            FileName = FileName.Replace("/", "\\");
                            string directoryMoniker = Path.GetDirectoryName(FileName.Replace("/", "\\"));
                            if (null != directoryMoniker && 0 < directoryMoniker.Trim().Length)
                            {
                                moniker += "/" + directoryMoniker;
                                NavNode directoryNode = NavigationServiceFactory.GetService().GetNodeByMoniker(m_contentControl.BaseNodeRepositoryConnection, moniker);
                                if (directoryNode == null)
                                    throw new Exception(String.Format(CultureInfo.CurrentCulture, LocalizedStrings.MonikerNotFound, FileName));
                                this.m_contentControl.SetBaseNode(m_contentControl.BaseNodeRepositoryConnection, directoryNode);
                                FileName = Path.GetFileName(FileName);
                            }
                        }
                        // The moniker keeps any directory part added above, so "sub/car" is looked
                        // up as the base moniker plus "/sub/car".
                        moniker += "/" + FileName;
                        try
                        {
                            selectedItem = NavigationServiceFactory.GetService().GetNodeByMoniker(m_contentControl.BaseNodeRepositoryConnection, moniker);
                            if (null == selectedItem && null != moniker && m_addExtension)
                            {
                                if (false == m_allowNonExistFileSelection)
                                {
                                    foreach (string ext in validExtensions)
                                    {
                                        selectedItem = NavigationServiceFactory.GetService().GetNodeByMoniker(m_contentControl.BaseNodeRepositoryConnection, moniker + ext);
                                        if (null != selectedItem)
                                            break;
                                    }
                                    if (null == selectedItem && DefaultExt.Length > 0)
                                        selectedItem = NavigationServiceFactory.GetService().GetNodeByMoniker(m_contentControl.BaseNodeRepositoryConnection, moniker + "." + DefaultExt);
                                }
                                else
                                {
                                    if (0 < validExtensions.Length)
                                        selectedItem = NavigationServiceFactory.GetService().GetNodeByMoniker(m_contentControl.BaseNodeRepositoryConnection, moniker + validExtensions[0]);
                                    else if (0 < DefaultExt.Length)
                                        selectedItem = NavigationServiceFactory.GetService().GetNodeByMoniker(m_contentControl.BaseNodeRepositoryConnection, moniker + "." + DefaultExt);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            HandlingPolicy.Apply(ex);
                            selectedItem = null;
                        }
                    }
                    //Attempt 3 - Accept it as a new file
                    if (null == selectedItem)
                    {
                        if (m_addExtension)
                        {
                            if (false == m_allowNonExistFileSelection && 0 < DefaultExt.Length && false == FileName.EndsWith("." + DefaultExt, StringComparison.OrdinalIgnoreCase))
                                FileName = FileName + "." + DefaultExt;
                            else if (0 < validExtensions.Length && false == FileNameHasValidExtension(validExtensions))
                                FileName += validExtensions[0];
                            else if (0 < DefaultExt.Length && false == FileName.Contains("."))
                                FileName = FileName + "." + DefaultExt;
                        }
                        // Without new-file permission the extended name is reported as not found;
                        // with it, the current folder node is chosen, marking a new file to be
                        // created there.
                        if (false == m_allowNonExistFileSelection)
                            throw new Exception(String.Format(CultureInfo.CurrentCulture, LocalizedStrings.MonikerNotFound, FileName));

                        selectedItem = m_contentControl.BaseNode as NavNode;
                    }
                    // Only file-backed nodes are recorded here, so a folder found by name or the
                    // base node chosen for a new file is left to the checks below.
                    if (null != selectedItem)
                        if (selectedItem.IsFileBacked)
                            if (false == IsSelected(selectedItem))
                                AddSelectedFile(m_contentControl.BaseNodeRepositoryConnection, selectedItem);
                }
                else
                {
                    // Each highlighted node not already in the map is offered to AddSelectedFile,
                    // which ignores nodes that aren't file-backed. selectedItem still tracks that
                    // node, so choosing only a folder falls through to the navigation branch
                    // below.
                    foreach (NavNode item in selectedItems)
                    {
                        if (false == IsSelected(item.Key))
                        {
                            selectedItem = item;
                            AddSelectedFile(m_contentControl.BaseNodeRepositoryConnection, selectedItem);
                        }
                    }
                }
                // Any recorded selection counts as an existing-file result; in multi-select mode
                // this includes items kept from earlier presses even if nothing new was added.
                if (m_selectedItems.Count > 0)
                {
                    m_selectionType = SelectionTypes.ExistingFile;
                    DialogResult = DialogResult.OK;
                }
                else if (null != selectedItem)
                {
                    // The base node equals selectedItem only when attempt 3 chose it for a new
                    // file. The remaining name must be a bare name, and the folder node is stored
                    // through AddSelectedItem, which skips the file-backed check, so callers read
                    // the new file's name from FileName.
                    if (m_allowNonExistFileSelection && m_contentControl.BaseNode == selectedItem)
                    {
                        if (FileName.IndexOfAny(InvalidFilenameChars) > -1)
                            throw new Exception(String.Format(CultureInfo.CurrentCulture, LocalizedStrings.InvalidFileName, FileName));
                        AddSelectedItem(m_contentControl.BaseNodeRepositoryConnection, selectedItem);
                        m_selectionType = SelectionTypes.NewFile;
                        DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        // Any other resolved node is not file-backed, such as a folder, so the
                        // list navigates into it and the dialog stays open.
                        m_contentControl.SetBaseNode(m_contentControl.BaseNodeRepositoryConnection, selectedItem);
                    }
                }
                // FileOk is raised only for an accepted selection, and a cancelling handler resets
                // DialogResult so the close below is skipped.
                if (DialogResult == DialogResult.OK)
                    OnOK();
            }
            catch (Exception ex)
            {
                // All resolution errors end up here as a warning box, and the dialog stays open;
                // nodes recorded before the error remain in the selection.
                RightToLeftAwareMessageBox.Show(ex.Message, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            // Closing happens outside the try so the cursor has already been restored and a FileOk
            // cancel has been applied.
            if (DialogResult == DialogResult.OK)
                this.Close();
        }

        /// <summary>
        /// Case-insensitive suffix match of the trimmed text box value against each extension; for
        /// example, "CAR.DGN" matches ".dgn". An empty array gives false.
        /// </summary>
        protected bool FileNameHasValidExtension(string[] extensions)
        {
            foreach (string ext in extensions)
            {
                if (FileName.EndsWith(ext, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the specified Node to the SelectedItems array.  If an existing item with the same key
        /// is contained within the selected items, the method will do nothing.
        /// </summary>
        public virtual bool AddSelectedFile(RepositoryConnection connection, NavNode node)
        {
            if (null == node || false == node.IsFileBacked)
                return false;
            return AddSelectedItem(connection, node);
        }

        /// <summary>
        /// Skips nodes whose key is already present. In single-select mode the list, map and
        /// connection are cleared first, so at most one node is ever held. New nodes go to the
        /// front, which is why FileKey and FileNode return the most recent pick.
        /// </summary>
        private bool AddSelectedItem(RepositoryConnection connection, NavNode node)
        {
            if (null == node)
                return false;

            if (false == IsSelected(node))
            {
                if (false == m_contentControl.MultiSelect)
                {
                    m_selectedItems.Clear();
                    m_selectedItemConnection = null;
                    m_selectedMap.Clear();
                }
                m_selectedItems.Insert (0, node);
                m_selectedItemConnection = connection;
                m_selectedMap[node.Key] = node;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Indicates whether the specified item has been selected
        /// </summary>
        /// <param name="node">Node of item to test</param>
        /// <returns>True if already selected</returns>
        public bool IsSelected(NavNode node)
        {
            if (null == node)
                return false;
            if (m_selectedMap.ContainsKey(node.Key))
                return true;
            return false;
        }

        /// <summary>
        /// Indicates whether the specified item has been selected
        /// </summary>
        /// <param name="key">Key of item to test</param>
        /// <returns>True if already selected</returns>
        public bool IsSelected(ECTypedKey key)
        {
            // A null key is reported as not selected instead of being passed to the hashtable,
            // which would reject it.
            if (null == key)
                return false;
            if (m_selectedMap.ContainsKey(key))
                return true;
            return false;
        }

        /// <summary>
        /// Removes the item at the given index from the list of selected items.
        /// </summary>
        /// <param name="index">index of selected item, 0 is first item</param>
        /// <returns>True if removed</returns>
        public virtual bool RemoveSelectedItem(int index)
        {
            if (index < m_selectedItems.Count && 0 <= index)
            {
                m_selectedMap.Remove(((NavNode)m_selectedItems[index]).Key);
                m_selectedItems.RemoveAt(index);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Gets the list of <see cref="Bentley.EC.Presentation.Navigation.NavNode"/> in the SelectedItems list.
        /// </summary>
        public NavNode[] SelectedNodes
        {
            // Returns a new array on each call, most recently added node first.
            get { return (NavNode[])m_selectedItems.ToArray(typeof(NavNode)); }
        }

        /// <summary>
        /// Gets the repository connection of the selected items.
        /// </summary>
        public RepositoryConnection SelectedRepositoryConnection
        {
            get { return m_selectedItemConnection; }
        }

        /// <summary>
        /// Gets a ECKey value of the selected item.
        /// </summary>
        public ECTypedKey FileKey
        {
            // Key of the most recently added node, or null when nothing is selected.
            get { if (0 == m_selectedItems.Count) return null; return ((m_selectedItems[0] as NavNode)).Key; }
        }
        /// <summary>
        /// Sets the selected item by the provided key.  This will also cause the BaseNode
        /// to change to the folder which contains the file, and sets the Filename property
        /// to reflect the filename portion of the specified moniker.  This method has no 
        /// effect if either parameter is null.
        /// </summary>
        /// <param name="connection">Connection which contains the key</param>
        /// <param name="key">key to the a <see cref="Bentley.EC.Presentation.Navigation.NavNode"/></param>
        public void SetFileKey(RepositoryConnection connection, ECTypedKey key)
        {
            m_fileNameValue = null;
            if (null == key)
            {
                m_contentControl.SetBaseNode(connection, null);
                return;
            }
            NavNode selectedItem = null;
            selectedItem = NavigationServiceFactory.GetService().GetNodeFromKey (connection, key);
            if (null != selectedItem)
            {
                if (selectedItem.IsFileBacked)
                {
                    //paths, browse, or other non-structured views aren't supported
                    //because there are very few mechanisms which can browse files
                    //without using a ITreeRepository structure, so the structure
                    //choice was hardwired to ITreeRepository.
                    m_contentControl.SetBaseNode(connection, NavigationServiceFactory.GetService().GetParent(connection, selectedItem, ExtendedParameters) as NavNode);
                    m_contentControl.SelectedKey = key;
                    // Setting the text fires TextChanged, so the text box becomes the active input
                    // and Open resolves by name unless the user then picks in the list.
                    m_fileNameTextBox.Text = selectedItem.Label;
                }
                else
                {
                    //paths, browse, or other non-structured views aren't supported
                    //because there are very few mechanisms which can browse files
                    //without using a ITreeRepository structure, so the structure
                    //choice was hardwired to ITreeRepository.
                    m_contentControl.SetBaseNode(connection, selectedItem);
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="Bentley.EC.Presentation.Navigation.NavNode"/> of the selected item.
        /// </summary>
        public NavNode FileNode
        {
            get
            {
                if (0 == m_selectedItems.Count)
                    return null;
                return 0==m_selectedItems.Count ? null : m_selectedItems[0] as NavNode;
            }
        }
        /// <summary>
        /// Sets the selected item by the provided NavNode.  This will also cause the BaseNode
        /// to change to the folder which contains the file, and sets the Filename property
        /// to reflect the filename portion of the specified moniker.  This method has no 
        /// effect if either parameter is null.
        /// </summary>
        /// <param name="connection">Connection which contains the NavNode</param>
        /// <param name="node">The NavNode to be set</param>
        public void SetFileNode(RepositoryConnection connection, NavNode node)
        {
            m_fileNameValue = null;
            if (null == node)
            {
                m_contentControl.SetBaseNode(connection, null);
                return;
            }
            if (node.IsFileBacked)
            {
                //paths, browse, or other non-structured views aren't supported
                //because there are very few mechanisms which can browse files
                //without using a ITreeRepository structure, so the structure
                //choice was hardwired to ITreeRepository.
                m_contentControl.SetBaseNode(connection, NavigationServiceFactory.GetService().GetParent(connection, node, ExtendedParameters) as NavNode);
                m_contentControl.SelectedKey = node.Key;
                m_fileNameTextBox.Text = node.Label;
            }
            else
            {
                //paths, browse, or other non-structured views aren't supported
                //because there are very few mechanisms which can browse files
                //without using a ITreeRepository structure, so the structure
                //choice was hardwired to ITreeRepository.
                m_contentControl.SetBaseNode(connection, node);
            }
        }

        /// <summary>
        /// Gets a ECKey value of the directory or folder that is the current root for the 
        /// dialog contents.
        /// </summary>
        public ECTypedKey DirectoryKey
        {
            // Key of the list's current base node, or null when there is no content control or
            // base node.
            get
            {
                if (m_contentControl == null || null == m_contentControl.BaseNode)
                    return null;
                return m_contentControl.BaseNode.Key;
            }
        }
        /// <summary>
        /// Makes the specified dirctory or folder the current root for the 
        /// dialog contents.  This method has no effect if either parameter is null.
        /// </summary>
        /// <param name="connection">Connection which contains the key</param>
        /// <param name="key">Key the be set</param>
        public void SetDirectoryKey(RepositoryConnection connection, ECTypedKey key)
        {
            // Delegates to SetFileKey, so a file key moves to the file's parent folder and fills
            // the name box, while a folder key opens that folder.
            SetFileKey(connection, key);
        }

        /// <summary>
        /// gets a <see cref="Bentley.EC.Presentation.Navigation.NavNode"/> of the 
        /// directory or folder that is the current root for the dialog contents.
        /// </summary>
        public NavNode DirectoryNode
        {
            get
            {
                if (null == m_contentControl || null == m_contentControl.BaseNode)
                    return null;
                return m_contentControl.BaseNode;
            }
        }
        /// <summary>
        /// Makes the specified dirctory or folder the current root for the 
        /// dialog contents.  This method has no effect if either parameter is null.
        /// </summary>
        /// <param name="connection">Connection which contains the NavNode</param>
        /// <param name="node">NakNode the be set</param>
        public void SetDirectoryNode(RepositoryConnection connection, NavNode node)
        {
            // Delegates to SetFileNode, so a file node moves to its parent and a folder node
            // becomes the base node.
            SetFileNode(connection, node);
        }

        /// <summary>
        /// Gets or sets the name of the file to show, including the extension.
        /// </summary>
        public string FileName
        {
            // The getter trims, so leading and trailing spaces never take part in lookups or
            // extension checks.
            get { return m_fileNameTextBox.Text.Trim(); }
            set
            {
                // The value is also kept as pending so OnLoad reapplies it when the form loads;
                // null gives an empty box and nothing pending.
                m_fileNameValue = value;
                if (null == value)
                    m_fileNameTextBox.Text = "";
                else
                    m_fileNameTextBox.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the user is allowed to select non-existent files
        /// </summary>
        public bool AllowNewFileSelection
        {
            get {return m_allowNonExistFileSelection; }
            set { m_allowNonExistFileSelection = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box adds or
        /// removes an extension from the file name if the user fails to
        /// type an extension.  If true, the dialog box adds the appropriate
        /// extension if the user omits it; if false, the dialog box does not
        /// add an extension. Whether the file name is accepted or rejected
        /// depends on the setting of AllowNewFileSelection property.  The extension
        /// is taken from the current filter item or from DefaultExt.
        /// </summary>
        public bool AddExtension
        {
            // Read by the Open handler to decide whether extension probing and appending take
            // place.
            get { return m_addExtension; }
            set { m_addExtension = value; }
        }
        /// <summary>
        /// Gets or sets the default extension in the dialog if the user fails to provide one for 
        /// a filename.
        /// </summary>
        public string DefaultExt
        {
            // Stored without a leading dot: null becomes empty, and any dot or invalid file name
            // character throws ArgumentException, so "dgn" is accepted while ".dgn" throws. The
            // check runs before trimming, so " dgn " is stored as "dgn", and the Open handler
            // inserts the dot itself when appending.
            get { return m_defaultExt; }
            set 
            {
                if (null == value)
                    m_defaultExt = String.Empty;
                else
                {
                    if (value.IndexOfAny(InvalidFilenameChars) > -1)
                        throw new ArgumentException();
                    if (value.IndexOf(".") > -1)
                        throw new ArgumentException();
                    m_defaultExt = value.Trim();
                }
            }
        }
        /// <summary>
        /// Gets or sets the current file name filter string, which determines the choices
        /// that appear in the "Files of Type" box in the dialog box.
        /// </summary>
        public string Filter
        {
            get { return m_filter; }
            set
            {
                string tmpFilter;
                //default to allow any filetype
                if (null == value || string.Empty == value)
                    tmpFilter = LocalizedStrings.AllFiles + "|*.*";
                else
                    tmpFilter = value;
                //check to make sure the filter is in the format label|criteria|label|criteria...
                string[] tmpFilterItems = tmpFilter.Split('|');
                // The parts must pair up: "Text|*.txt|All|*.*" splits into four parts and gives
                // two entries, while "a|b|c" gives three and throws before any state changes.
                if (tmpFilterItems.Length % 2 > 0)
                    throw new ArgumentException();

                m_filter = tmpFilter;
                m_fileTypeComboBox.Items.Clear();
                for (int i = 0; i < tmpFilterItems.Length; i += 2)
                    m_fileTypeComboBox.Items.Add(new FilterItem(tmpFilterItems[i].Trim(), tmpFilterItems[i + 1].Trim()));
                //reset the current filter to the be the first one in the list.
                FilterIndex = 1;
            }
        }
        /// <summary>
        /// Gets or sets the index of the filter currently selected in the file dialog box.
        /// </summary>
        public int FilterIndex
        {
            // One-based like the standard file dialog; the getter returns 0 when no entry is
            // selected, and the setter throws IndexOutOfRangeException outside 1 to the item
            // count.
            get { return m_fileTypeComboBox.SelectedIndex + 1; }
            set
            {
                if (value > 0 && value <= m_fileTypeComboBox.Items.Count)
                    m_fileTypeComboBox.SelectedIndex = value - 1;
                else
                    throw new IndexOutOfRangeException();
            }
        }
        /// <summary>
        /// Gets the whether users selected an existing file, a new file that does not exist, or 
        /// did not make a selection with the dialog.
        /// </summary>
        public SelectionTypes SelectionType
        {
            // Set only by the Open handler: ExistingFile when nodes were recorded, NewFile for an
            // accepted new name, None otherwise.
            get { return m_selectionType; }
        }

        /// <summary>
        /// Radio-style marking: all four view items are unchecked, then only the given one is
        /// checked.
        /// </summary>
        private void CheckViewMenuItem(MenuItem menuItem)
        {
            m_largeIconMenuItem.Checked = false;
            m_SmallIconMenuItem.Checked = false;
            m_ListMenuItem.Checked = false;
            m_DetailsMenuItem.Checked = false;
            menuItem.Checked = true;

        }
        /// <summary>
        /// Walks every child control so the checked view item matches the list view's current mode
        /// each time the menu opens.
        /// </summary>
        private void contextMenu1_Popup(object sender, EventArgs e)
        {
            foreach (Control ctrl in this.Controls)
            {
                SetListViewMode(ctrl);
            }
        }
        /// <summary>
        /// Searches depth-first and matches only controls whose type is exactly ListViewEx, so
        /// derived types are not matched. If several match, the last one visited decides the
        /// checkmark, and a view mode other than the four listed changes nothing.
        /// </summary>
        private void SetListViewMode(Control control)
        {
            if (control.GetType() == typeof(ListViewEx))
            {
                if (((ListView)control).View == View.Details)
                    CheckViewMenuItem(m_DetailsMenuItem);
                else if (((ListView)control).View == View.List)
                    CheckViewMenuItem(m_ListMenuItem);
                else if (((ListView)control).View == View.SmallIcon)
                    CheckViewMenuItem(m_SmallIconMenuItem);
                else if (((ListView)control).View == View.LargeIcon)
                    CheckViewMenuItem(m_largeIconMenuItem);
            }
            else
            {
                foreach (Control ctrl in control.Controls)
                {
                    SetListViewMode(ctrl);
                }
            }
        }
        private void m_largeIconMenuItem_Click(object sender, EventArgs e)
        {
            // The content control's view mode is changed first and the menu checkmark then follows
            // it; the other three handlers below work the same way.
            m_contentControl.ListView = View.LargeIcon;
            CheckViewMenuItem(m_largeIconMenuItem);

        }

        /// <summary>
        /// The Up button moves the list to the parent of the look-in combo's node and resets the
        /// combo to its top when there is no node or no parent. The New Folder button checks in
        /// order that a connection exists, that a root node allows another folder, and that a
        /// non-root base key has a schema name. It then asks for a name and inserts the folder only
        /// if the repository has a folder class whose policy allows insertion. Each refusal shows
        /// an error box and returns.
        /// </summary>
        private void toolbar_Click(object sender, ToolBarButtonClickEventArgs e)
        {
            try
            {
                if (e.Button == m_navigateUpButton)
                {
                    NavNode parentNode = null;
                    RepositoryConnection parentConnection = null;
                    NavNode node = m_lookInCombo.SelectedNode as NavNode;
                    if (null != node)
                    {
                        parentNode = NavigationServiceFactory.GetService().GetParent(m_lookInCombo.SelectedNodeRepositoryConnection, node, ExtendedParameters) as NavNode;
                        if (null != parentNode)
                            parentConnection = m_lookInCombo.SelectedNodeRepositoryConnection;
                    }
                    m_contentControl.SetBaseNode(parentConnection, parentNode);
                    if (null == parentConnection)
                        m_lookInCombo.SelectNode(null, null);
                }
                else if (e.Button == m_createFolderButton)
                {
                    if (null != m_contentControl.BaseNodeRepositoryConnection)
                    {
                        if (null != m_contentControl.BaseNode)
                        {
                            // Only at a root node is the folder-parent cardinality rule checked,
                            // before the name dialog is shown.
                            if (NavigationHelper.IsRootNode(m_contentControl.BaseNode, Session))
                            {
                                if (FolderOperationHelper.CannotInsertDueToFolderParentCardinalityConstraints(m_contentControl.BaseNodeRepositoryConnection))
                                {
                                    RightToLeftAwareMessageBox.Show(this, LocalizedStrings.CannotInsetDueToFolderParentCardinalityConstraints, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                            }
                            else if (null != m_contentControl.BaseNode.Key && null == ((ECKey)m_contentControl.BaseNode.Key).SchemaName)
                            {
                                RightToLeftAwareMessageBox.Show(this, LocalizedStrings.CantInsertWhenNotInRepository, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                        NewFolderDialog newFolderDialog = new NewFolderDialog();
                        DialogResult dr = newFolderDialog.ShowDialog();
                        if (DialogResult.OK == dr)
                        {
                            // A blank or whitespace-only name closes the flow silently, with no
                            // message.
                            if (newFolderDialog.NewFolderName.Trim().Length > 0)
                            {
                                PersistenceServiceFactory.GetService();
                                IECClass folderClass = RepositoryStandardClassesHelper.FolderClass(m_contentControl.BaseNodeRepositoryConnection);
                                if (null != folderClass)
                                {
                                    PersistenceServicePolicy policy = ((ECService<PersistenceServicePolicy, PersistenceProvider>)PersistenceServiceFactory.GetService()).GetClassPolicy(m_contentControl.BaseNodeRepositoryConnection, folderClass, null, new String[] { PersistenceServicePolicy.PolicyAssertionNames.Insertable });
                                    if (policy.Insertable.Supported)
                                    {
                                        ECTypedKey baseKey = null;
                                        // With no base node there is no parent key, so no folder
                                        // is inserted and no message is shown.
                                        if (null != m_contentControl.BaseNode)
                                        {
                                            baseKey = m_contentControl.BaseNode.Key;
                                            try
                                            {
                                                FolderOperationHelper.InsertFolder(m_contentControl.BaseNodeRepositoryConnection, baseKey, newFolderDialog.NewFolderName.Trim(), "", null);
                                                m_contentControl.Refresh();
                                            }
                                            catch (BatchExecutionTerminatedException exc)
                                            {
                                                // For terminated batches, the inner exception's
                                                // message is shown when one exists, since it carries
                                                // the underlying cause.
                                                string message = exc.InnerException != null ? exc.InnerException.Message : exc.Message;
                                                RightToLeftAwareMessageBox.Show(this, message, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                return;
                                            }
                                            catch (Exception exc)
                                            {
                                                RightToLeftAwareMessageBox.Show(this, exc.Message, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                return;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        RightToLeftAwareMessageBox.Show(this, LocalizedStrings.FoldersOrInsertionNotSupported, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return;
                                    }
                                }
                                else
                                {
                                    RightToLeftAwareMessageBox.Show(this, LocalizedStrings.FoldersOrInsertionNotSupported, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        RightToLeftAwareMessageBox.Show(this, LocalizedStrings.CantInsertWhenNotInRepository, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure from either button is reported in an error box instead of
                // escaping the click handler.
                RightToLeftAwareMessageBox.Show(this, ex.Message, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void m_SmallIconMenuItem_Click(object sender, EventArgs e)
        {
            m_contentControl.ListView = View.SmallIcon;
            CheckViewMenuItem(m_SmallIconMenuItem);
        }

        private void m_ListMenuItem_Click(object sender, EventArgs e)
        {
            m_contentControl.ListView = View.List;
            CheckViewMenuItem(m_ListMenuItem);
        }

        private void m_DetailsIconMenuItem_Click(object sender, EventArgs e)
        {
            m_contentControl.ListView = View.Details;
            CheckViewMenuItem(m_DetailsMenuItem);
        }

        /// <summary>
        /// Gets therepository-related application types for this dialog
        /// </summary>
        public string[] ApplicationTypes
        {
            // Application names that this handler declares for event hooks: repository events and
            // AbstractUI events.
            get { return m_applTypes; }
        }

        private string[] m_applTypes = new string[] { RepositoryEvent.APPLICATION, AUIEvent.APPLICATION };
        /// <summary>
        /// Recieves repository and AbstractUI events that can affect the dialog.
        /// </summary>
        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
        {

            //Use AUIEvent hook to record when user has selected a tree or list item

            if (AUIEvent.APPLICATION == application)
            {
                if (0 == hookCode)
                {
                    KeySelectedEvent kse = (KeySelectedEvent)args;
                    if (kse.Session != m_session)
                        return false;

                    if (null != m_eventHub && kse.EventHub != m_eventHub)
                        return false;

                    ECTypedKey key = kse.TypedKey;
                    if (null == key)
                        return false;

                    NavNode selectedNode = kse.DisplayItem as NavNode;
                    // When the event carries no display item, the node is rebuilt from the event's
                    // connection and key.
                    if (null == selectedNode)
                        selectedNode = NavigationServiceFactory.GetService().GetNodeFromKey(kse.RepositoryConnection, key) as NavNode;

                    if (selectedNode.IsFileBacked)
                        m_fileNameTextBox.Text = selectedNode.Label;

                    // This must come after the text assignment, because that assignment's
                    // TextChanged handler has just made the text box the active input; this line
                    // restores the list so Open uses its selection.
                    m_activeInputControl = m_contentControl;
                    return true;

                }
                else if (2 == hookCode)
                {
                    KeyMultiSelectedEvent kms = args as KeyMultiSelectedEvent;
                    if (kms.Session != m_session)
                        return false;

                    if (null != m_eventHub && kms.EventHub != m_eventHub)
                        return false;

                    NavNode selectedNode = AUISelectionControlAdapter.GetFirstSelectedDisplayItem(kms.SelectionControl) as NavNode;

                    m_activeInputControl = m_contentControl;
                    if (null == selectedNode)
                        return true;
                    if (selectedNode.IsFileBacked)
                    {
                        m_fileNameTextBox.Text = selectedNode.Label;
                        // PerformClick runs the Open handler with the list as the active input, so
                        // the highlighted node is accepted and the form may close.
                        m_openButton.PerformClick();
                    }
                    else if (this.AllowNewFileSelection)
                    {
                        bool supportsFiles = true;
                        // Only a Boolean value under "SupportsFiles" is honoured; a missing key or
                        // a value of any other type leaves Open enabled.
                        if (selectedNode.ExtendedData.ContainsKey("SupportsFiles") && selectedNode.ExtendedData["SupportsFiles"] is Boolean)
                            supportsFiles = (Boolean)selectedNode.ExtendedData["SupportsFiles"];
                        m_openButton.Enabled = supportsFiles;
                    }
                    return true;
                }

            }
            return false;
        }

        private void m_fileNameTextBox_TextChanged(object sender, System.EventArgs e)
        {
            // Any text change, including changes made in code by FileName, SetFileKey or
            // EventCallback, marks the text box as the active input.
            m_activeInputControl = m_fileNameTextBox;
        }

        private void m_fileTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Pushes the chosen entry's criteria, such as {"*.dgn"}, to the content control so the
            // list shows only matching files.
            m_contentControl.FileFilter = ((FilterItem)m_fileTypeComboBox.SelectedItem).Criteria;
        }

        /// <summary>
        /// Gets the file extension of the file extension filter currently selected by the user.
        /// </summary>
        public string SelectedFileExtension
        {
            // Returns the label part of the selected entry, not a pattern: for the filter
            // "Text|*.txt" it yields "Text".
            get { return ((FilterItem)m_fileTypeComboBox.SelectedItem).DisplayLabel; }
        }

        /// <summary>
        /// Sets the default value of the file name when the dialog is shown, giving any other
        /// properties (i.e. folder or selected key) precedence.
        /// </summary>
        /// <exception cref="ObjectDisposedException">if the dialog instance disposed between setting the item value and showing the dialog 
        /// box, e.g. the dialog was already shown</exception>
        protected override void OnLoad(System.EventArgs e)
        {
            // Base loading runs first, and then a FileName assigned before the form was shown is
            // written to the text box; clearing it afterwards keeps a later load from reapplying
            // an old value.
            base.OnLoad(e);
            if (m_fileNameValue != null)
            {
                //if the textbox is disposed, this method throws an exception
                m_fileNameTextBox.Text = m_fileNameValue;
                m_fileNameValue = null;
            }

        }

        /// <summary>
        /// Occurs when users choose Open or Save in a file dialog box.
        /// </summary>
        public event CancelEventHandler FileOk
        {
            // Handlers are stored in eh, and OnOK calls them only after the Open button has
            // accepted a selection.
            add { eh += value; }
            remove { eh -= value; }
        }
    }//End Class FileDialog
}//End Namespace Bentley.EC.Controls
