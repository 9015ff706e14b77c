/*
 * Shows a dialog where the user picks a repository provider and a location, fills in the
 * connection fields that the provider's connection format describes, and gets the result back as a
 * ConnectionInfo. Choosing a provider rebuilds the field controls. The repository connection
 * service supplies the format, and event hooks may replace the whole field area or single fields.
 * Otherwise a text box or combo box is built per field, and advanced fields are held back until
 * the user expands them. Every built control is tracked in m_connectionInfoControls, which the
 * integrated-authentication checkbox, the ConnectionInfo setter and the OK handler all walk. OK
 * first checks required fields, then lets validation and retrieval events read each control, and
 * only on success sets DialogResult to OK.
 */
namespace Bentley.EC.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Bentley.Collections;
    using Bentley.ECSystem;
    using Bentley.ECSystem.Extensibility;
    using Bentley.ECSystem.Repository;
    using Bentley.ECSystem.Session;
    using Bentley.EC.Persistence.FileSystemResource;
    using Bentley.Exceptions;
    using Bentley.UI.Attributes;
    using Bentley.UI.Controls.WinForms;
    using Bentley.EC.Plugin;

    /// <summary> Open Dialog. </summary>
    [DialogInformationAttribute (
        OpenKeyin = "NEEDSWORK_OPENKEYIN",
        CloseKeyin = "",
        EnglishTitle = "EC Open Repository",
        FeatureTrackingId = "b873539d-3aa8-11e4-fenlerio7-6894231a2840",
        SourceFile = "$Source: ecservices/controls/authentication/OpenRepositoryForm.cs $"
        )]
    public class OpenRepositoryForm : Form
        {
        /// <summary>
        /// Name given to the integrated-authentication checkbox. It is the key used to find the
        /// checkbox in the authentication control and to skip it when field values are collected.
        /// </summary>
        private const string INTEGRATEDAUTHENTICATION = "IntegratedAuthentication";
        /// <summary>
        /// Tag passed to HelpRequestedEvent so help hooks can tell which dialog asked.
        /// </summary>
        private const string HELPTAG = "ECBrowserOpenRepository";
        private const string REQUIREDFIELDSYMBOL = "*";
        /// <summary>
        /// Provider list. Its selection drives the rest of the form, because changing it rebuilds
        /// the connection fields.
        /// </summary>
        private ComboBox m_repositoryTypeCombo = null;
        private HoverComboBox m_locationCombo = null;
        /// <summary>
        /// Result of the dialog. It starts as the constructor argument and is replaced by a newly
        /// built value when OK succeeds.
        /// </summary>
        private ConnectionInfo m_connectionInfo = null;
        private ECSession m_session = null;
        /// <summary>
        /// Filter for the file browser. Each provider change replaces it with the provider's format
        /// filter, and it is also handed to the open-file event hook.
        /// </summary>
        private string m_fileFilter = LocalizedStrings.OpenRepositoryForm_DefaultFileFilter;
        /// <summary>
        /// Every control built for the current provider's fields, in creation order. This includes
        /// the integrated-authentication checkbox, a custom renderer's control and advanced fields
        /// that are not currently shown. The list is cleared on each provider change.
        /// </summary>
        private List<Control> m_connectionInfoControls = new List<Control> ();
        /// <summary>
        /// True when a ConnectionInfoRenderEvent hook supplied one control for the whole field
        /// area. OK then reads the connection info from that control through events instead of
        /// field by field.
        /// </summary>
        private bool m_customRenderer = false;
        /// <summary>
        /// Current error balloon. Its Tag holds the control it points at, so the hide logic can
        /// detach the handlers added when it was shown. This first instance has no Tag, so the
        /// first hide call returns at once.
        /// </summary>
        private ToolTip m_toolTip = new ToolTip ();

        private bool m_bDisplayWorkingDirectoryLocations = false;
        private LocationUserControl m_locationUserControl = null;
        /// <summary>
        /// Browsing mode copied from the current provider's format. The browse click handler uses
        /// it to choose between a file dialog and a folder dialog, or neither.
        /// </summary>
        private ConnectionFormatInfo.LocationBrowsingType m_browseButtonState = ConnectionFormatInfo.LocationBrowsingType.NoBrowseButton;

        /// <summary>
        /// Passed through to every GetConnectionFormat call. It is null when one of the shorter
        /// constructors is used.
        /// </summary>
        private IExtendedParameters m_extendedParameters = null;

        /// <summary>
        /// Whether advanced fields are shown. The Expanded setter keeps the authentication control
        /// in step with it.
        /// </summary>
        private bool m_expanded = false;
        /// <summary>
        /// Controls for fields flagged IsAdvanced, kept out of the layout until the user expands.
        /// The list is rebuilt on each provider change and is null before the first one.
        /// </summary>
        private List<Control> m_listOfAdvancedOptions = null;

        /// <summary>
        /// Maps each text added to the location drop-down from the known repositories back to that
        /// repository's full location. This lets RepositoryLocation return a path even when the
        /// list shows a display label.
        /// </summary>
        private Dictionary<string, string> m_locationFullPaths = null;

       /// <summary> Constructor for OpenRepositoryForm. </summary>
       private OpenRepositoryForm ()
            {
            InitializeComponent ();

            // The provider combo is a pick-only list. Its selection handler is hooked here, before
            // the public constructor adds items and selects one, so that first selection already
            // builds the provider's fields.
            m_repositoryTypeCombo = new ComboBox ();
            m_repositoryTypeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            m_repositoryTypeCombo.Name = "m_repositoryTypeCombo";
            m_repositoryTypeCombo.SelectedIndexChanged += m_serverTypeCombo_SelectedIndexChanged;

            m_locationUserControl = new LocationUserControl ();
            m_locationUserControl.Name = "m_locationUserControl";
            m_locationUserControl.BrowseButton.Click += m_buttonBrowse_Click;

            // The location combo sits inside LocationUserControl next to the browse button. Its
            // items are filled lazily when the drop-down first opens.
            m_locationCombo = m_locationUserControl.LocationCombo;
            m_locationCombo.Name = "m_locationCombo";
            m_locationCombo.ShowToolTip = true;
            m_locationCombo.DropDown += m_locationCombo_DropDown;

            // Both fixed fields are marked required, and they stay in place for every provider.
            // Layout is suspended so the two additions are laid out once.
            SuspendLayout ();
            m_authenticationControl.AddField (LocalizedStrings.OpenRepositoryForm_RepositoryType, m_repositoryTypeCombo, true);
            m_authenticationControl.AddField (LocalizedStrings.OpenRepositoryForm_Location, m_locationUserControl, true);
            ResumeLayout ();

            DialogInformation.FeatureTrackOpen(this);
            }

       /// <summary> Constructor for OpenRepositoryForm. </summary>
       public OpenRepositoryForm (String pluginID, string location, ConnectionInfo connectionInfo, bool bAllowProviderChange, ECSession session)
          : this (pluginID, location, connectionInfo, bAllowProviderChange, session, true)
            {
            }

       /// <summary> Constructor for OpenRepositoryForm. </summary>
       public OpenRepositoryForm (string pluginID, string location, ConnectionInfo connectionInfo, bool bAllowProviderChange, ECSession session, bool bAllowRepositoryChange)
               : this (pluginID, location, connectionInfo, bAllowProviderChange, session, bAllowRepositoryChange, null)
            {
            }

        /// <summary> Constructor for OpenRepositoryForm. </summary> 
        public OpenRepositoryForm (string pluginID, string location, ConnectionInfo connectionInfo, bool bAllowProviderChange, ECSession session, bool bAllowRepositoryChange, IExtendedParameters extendedParameters)
            : this ()
            {
            // The steps run in a fixed order. Providers are listed and the connection info is
            // stored. Then the provider is selected, which builds its fields and writes the
            // format's default location. Last, the caller's location, enabling rules and
            // connection values are applied over those defaults. Reordering would let the defaults
            // overwrite the caller's values, or fill controls that do not exist yet.
            m_extendedParameters = extendedParameters;
            m_session = session;
            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService ();
            // Only providers whose policy says they can be opened and that are not hidden are
            // listed.
            ICollection<ECPluginIdentifier> providers = service.GetECPluginIdentifierCollection (session);
            foreach (ECPluginIdentifier ecPluginIdentifier in providers)
                {
                RepositoryConnectionServicePolicy providerPolicy = service.GetProviderPolicy (ecPluginIdentifier.ECPluginID, null);
                if (providerPolicy.Openable.Supported && !providerPolicy.Hidden.Supported)
                    m_repositoryTypeCombo.Items.Add (ecPluginIdentifier);
                }

            m_connectionInfo = connectionInfo;

            // Setting SelectedItem raises SelectedIndexChanged, which fetches the provider's
            // connection format and builds its field controls.
            if (null != pluginID)
                {
                m_repositoryTypeCombo.SelectedItem = service.GetECPluginIdentifier (session, pluginID);
                }
            // A locked provider combo still shows the preselected provider.
            if (!bAllowProviderChange)
                {
                m_repositoryTypeCombo.Enabled = false;
                }

            // Applied after the provider selection, so it overrides the default location that the
            // provider change just wrote into the combo.
            if (null != location)
                {
                m_locationCombo.Text = location;
                }

            // With no preselected provider, or when repository change is disallowed, the
            // location's enabled state comes straight from bAllowRepositoryChange; otherwise it
            // keeps what the format set through LocationIsReadOnly. For example, pluginID null
            // with true enables the location, while a given pluginID with false disables it even
            // if the format allows editing.
            if ((null == pluginID || false == bAllowRepositoryChange))
                {
                LocationEnabled = bAllowRepositoryChange;
                }

            // Applied last because the setter fills controls that exist only after a provider has
            // been selected.
            if (null != connectionInfo)
                {
                ConnectionInfo = connectionInfo;
                }
            }

        /// <summary>
        /// Property getter/setter to make RequiredSymbolVisible specify if the required symbol is visible.
        /// </summary>
        public bool RequiredSymbolVisible
            {
            // Passes straight through to the authentication control, where the designer sets it to
            // false.
            get { return m_authenticationControl.RequiredSymbolVisible; }
            set { m_authenticationControl.RequiredSymbolVisible = value; }
            }

        /// <summary>
        /// Property for show/hide advance options
        /// </summary>
        public bool Expanded
            {
            get { return m_expanded; }
            set
                {
                // Every assignment reruns ShowAdvancedOptions, so advanced controls are added or
                // removed at once, even when the value does not change.
                m_expanded = value;
                ShowAdvancedOptions ();
                }
            }

        /// <summary>
        /// The integrated authentication setting.
        /// </summary>
        public bool IntegratedChecked
            {
            get
                {
                // The getter and setter make the same three checks and throw a plain Exception
                // rather than returning a default. They throw when no provider is chosen, when the
                // provider's policy lacks integrated authentication, or when no checkbox exists,
                // as when a render hook owns the field area.
                if (null == PluginIdentifier)
                    {
                    throw new Exception ("A repository type has not been selected.");
                    }

                if (false == IsAuthenticationSupported (PluginIdentifier.ECPluginID))
                    {
                    throw new Exception ("Windows Integrated Authentication policy is not supported.");
                    }

                CheckBox checkbox = AuthenticationCheckBox;
                if (null == checkbox)
                    {
                    throw new Exception ("The Integrated Authentication checkbox has not been created.");
                    }

                return checkbox.Checked;
                }
            set
                {
                if (null == PluginIdentifier)
                    {
                    throw new Exception ("A repository type has not been selected.");
                    }

                if (false == IsAuthenticationSupported (PluginIdentifier.ECPluginID))
                    {
                    throw new Exception ("Windows Integrated Authentication policy is not supported.");
                    }

                CheckBox checkbox = AuthenticationCheckBox;
                if (null == checkbox)
                    {
                    throw new Exception ("The Integrated Authentication checkbox has not been created.");
                    }

                // Setting Checked raises CheckedChanged, so credential fields are re-enabled, or
                // cleared and disabled, immediately.
                checkbox.Checked = value;
                }
            }

        /// <summary>
        /// The connection info values.
        /// </summary>
        public ConnectionInfo ConnectionInfo
            {
            get
                {
                return m_connectionInfo;
                }
            set
                {
                // The getter returns the stored result, while this setter only pushes the given
                // values into the current field controls. Integrated authentication starts checked
                // and is switched off as soon as any credential-tagged field has a value in the
                // given info.
                CheckBox authCheckBox = AuthenticationCheckBox;
                if (null != authCheckBox)
                    {
                    authCheckBox.Checked = true;
                    }

                foreach (Control control in m_connectionInfoControls)
                    {
                    // Fields are matched by control Name, which is the field ID. Controls with no
                    // matching field keep their current text.
                    ConnectionFieldInfo connectionField = value.GetField (control.Name);
                    if (null != connectionField)
                        {
                        ConnectionFormatFieldInfo connectionFormatField = control.Tag as ConnectionFormatFieldInfo;
                        control.Text = connectionField.Value;

                        // Combos built here hold ValueDisplayLabelPair items, so the stored value
                        // is mapped back to its display label before being shown. For example,
                        // with Values {"1","2"} and DisplayValues {"One","Two"}, a stored "2" sets
                        // the text to "Two".
                        if (control is ComboBox && ((ComboBox)control).SelectedItem is ValueDisplayLabelPair)
                        {
                            for (int iVal = 0; iVal < connectionFormatField.Values.Length; ++iVal)
                            {
                                if (connectionField.Value == connectionFormatField.Values[iVal])
                                {
                                    control.Text = (null != connectionFormatField.DisplayValues) ? connectionFormatField.DisplayValues[iVal] : connectionFormatField.Values[iVal];
                                }
                            }
                        }

                        if (null != connectionFormatField)
                            {
                      
                            // Any credential field present in the given info turns integrated
                            // authentication off.
                            if (connectionFormatField.IsCredential)
                                {
                                if (null != authCheckBox)
                                    {
                                    authCheckBox.Checked = false;
                                    }
                                }
                            }
                        }
                    }

                if (null != authCheckBox)
                    {
                    // Called directly because assigning Checked its current value raises no
                    // CheckedChanged. The call makes the credential fields' enabled state match
                    // the final checkbox state.
                    m_integratedAuth_CheckedChanged (authCheckBox, EventArgs.Empty);
                    }
                }
            }

        /// <summary>
        /// The location of the repository.
        /// </summary>
        public string RepositoryLocation
            {
            get
                {
                // Entries picked from the known-repository list map back to their full location.
                // Typed text, working-directory entries and browsed paths are not keys and come
                // back unchanged.
                if (null != m_locationFullPaths && m_locationFullPaths.Count > 0 && m_locationFullPaths.ContainsKey (m_locationCombo.Text))
                    {
                    return m_locationFullPaths[m_locationCombo.Text];
                    }

                return m_locationCombo.Text;
                }
            // The setter writes raw text, so the value is returned as given unless it happens to
            // equal a key in the location map.
            set { m_locationCombo.Text = value; }
            }

        /// <summary>
        /// The plugin registration name for the repository provider.
        /// </summary>
        public ECPluginIdentifier PluginIdentifier
            {
            // Null until a provider is selected. Checks throughout the form treat null as "no
            // provider chosen".
            get { return m_repositoryTypeCombo.SelectedItem as ECPluginIdentifier; }
            }

        /// <summary>
        /// Set whether to display working directory locations or not.  Default ot false.
        /// </summary>
        public bool DisplayWorkingDirectoryLocations
            {
            // Read only when the location drop-down is filled, so a change takes effect only after
            // a provider change clears the list.
            get { return m_bDisplayWorkingDirectoryLocations; }
            set { m_bDisplayWorkingDirectoryLocations = value; }
            }

        /// <summary>
        /// Allows the location editbox and browse button to be enabled or disabled.
        /// </summary>
        public bool LocationEnabled
            {
            get { return m_locationUserControl.LocationCombo.Enabled; }
            set
                {
                // The editable combo and the browse button are always enabled or disabled
                // together.
                m_locationUserControl.LocationCombo.Enabled = value;
                m_locationUserControl.BrowseButton.Enabled = value;
                }
            }

        /// <summary>
        /// Event for when the Help Request button is clicked.
        /// </summary>
        private void OnHelpRequested (object sender, HelpEventArgs hlpevent)
            {
            // Help hooks receive the session, this form and the help tag. If their aggregate
            // result is nonzero, the request is marked handled so no further help handling takes
            // place.
            HelpRequestedEvent helpRequestedEvent = new HelpRequestedEvent (m_session, this, HELPTAG);
            if (0 != helpRequestedEvent.Trigger (false, EventHookManager.TriggerEventFlags.AggragateNonZero))
                {
                hlpevent.Handled = true;
                }
            }

        /// <summary>
        /// Event handler fired when the repository provider selection changes.
        /// </summary>
        private void m_serverTypeCombo_SelectedIndexChanged (object sender, EventArgs e)
            {
            // The balloon may point at a control that is about to be removed, so it is closed and
            // unhooked first.
            HideToolTip ();

            // The list is reset before the null check, so even without a provider it never holds
            // the previous provider's controls.
            m_listOfAdvancedOptions = new List<Control> ();

            ECPluginIdentifier provider = PluginIdentifier;
            if (null == provider)
                return;

            // Layout of both the form and the field container is suspended while controls are
            // removed and added, and resumed at the end.
            SuspendLayout ();
            m_authenticationControl.SuspendLayout ();

            // Removes and forgets the previous provider's controls. Clearing the location items
            // makes the next drop-down reload repositories for the new provider.
            ClearConnectionInfoFields ();
            m_locationCombo.Items.Clear ();
            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService ();
            Cursor originalCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // The wait cursor is shown only while the format is fetched. The caller's extended
            // parameters go along with the request.
            ConnectionFormatInfo formatInfo = service.GetConnectionFormat (m_session, provider.ECPluginID, true, m_extendedParameters);
            Cursor.Current = originalCursor;

            // The format decides whether the location is editable, its default text, whether a
            // browse button shows and what kind of browsing it does. This default text replaces
            // whatever the combo held.
            LocationEnabled = !formatInfo.LocationIsReadOnly;
            m_locationCombo.Text = formatInfo.Location;
            m_locationUserControl.ShowBrowseButton (ConnectionFormatInfo.LocationBrowsingType.NoBrowseButton != formatInfo.LocationBrowsing);
            m_browseButtonState = formatInfo.LocationBrowsing;

            m_fileFilter = formatInfo.FileFilter;

            // A hook can take over the whole field area. When it reports nonzero and supplies a
            // control, only that control is added: not required, labelled with its own Text. The
            // built-in fields are then skipped.
            ConnectionInfoRenderEvent infoRendererEvent = new ConnectionInfoRenderEvent (m_session, provider.ECPluginID, formatInfo, ConnectionInfo, LocationEnabled);
            int handled = infoRendererEvent.Trigger (false, EventHookManager.TriggerEventFlags.AggragateNonZero);
            if (0 != handled && null != infoRendererEvent.Control)
                {
                Control control = infoRendererEvent.Control;
                m_authenticationControl.AddField (control.Text, control, false);
                m_connectionInfoControls.Add (control);
                m_customRenderer = true;
                }
            else
                {
                // Built-in rendering puts an optional integrated-authentication checkbox first,
                // then one control per format field in format order.
                m_customRenderer = false;

                if (IsAuthenticationSupported (provider.ECPluginID))
                    {
                    CheckBox checkbox = CreateAuthenticationCheckBox ();
                    m_authenticationControl.AddField (LocalizedStrings.OpenRepositoryForm_Authentication, checkbox, false);
                    m_connectionInfoControls.Add (checkbox);
                    }

                foreach (ConnectionFormatFieldInfo connectionFieldInfo in formatInfo.Fields)
                    {
                    // Each field can be rendered by a hook. A nonzero result means the form
                    // creates and tracks nothing for that field, so OK collects no value for it.
                    ConnectionInfoFieldRenderEvent fieldRendererEvent = new ConnectionInfoFieldRenderEvent (m_session, provider.ECPluginID, connectionFieldInfo);
                    handled = fieldRendererEvent.Trigger (false, EventHookManager.TriggerEventFlags.AggragateNonZero);

                    if (0 == handled)
                        {
                        Control fieldControl;
                        // Fields with a value list become combo boxes and all others become text
                        // boxes. The control Name is set to the field ID, which is how values are
                        // later matched and validated.
                        if (null != connectionFieldInfo.Values)
                            {
                            ComboBox combobox = new ComboBox ();

                            combobox.Name = connectionFieldInfo.ID;

                            // AllowCustomValue chooses an editable drop-down over a pick-only
                            // list.
                            if (connectionFieldInfo.AllowCustomValue)
                                {
                                combobox.DropDownStyle = ComboBoxStyle.DropDown;
                                }
                            else
                                {
                                combobox.DropDownStyle = ComboBoxStyle.DropDownList;
                                }

                            for (int ii = 0; ii < connectionFieldInfo.Values.Length; ++ii)
                                {
                                ValueDisplayLabelPair comboboxItem = null;

                                // Each item carries a display label and the underlying value;
                                // without DisplayValues, both are the raw value. DisplayValues is
                                // read at the same index as Values, so it must be at least as
                                // long.
                                if (null != connectionFieldInfo.DisplayValues)
                                    {
                                    comboboxItem = new ValueDisplayLabelPair (connectionFieldInfo.DisplayValues[ii], connectionFieldInfo.Values[ii]);
                                    }
                                else
                                    {
                                    comboboxItem = new ValueDisplayLabelPair (connectionFieldInfo.Values[ii], connectionFieldInfo.Values[ii]);
                                    }
                              
                                // Items whose display value is the marker "**DO NOT DISPLAY IN
                                // GUI**" are left out of the list.
                                if ( connectionFieldInfo.DisplayValues == null || (connectionFieldInfo.DisplayValues != null && connectionFieldInfo.DisplayValues[ii] != "**DO NOT DISPLAY IN GUI**"))
                                    {
                                    combobox.Items.Add (comboboxItem);
                                    }

                                }
                                
                             // These name the ValueDisplayLabelPair properties used for the shown
                             // text and for the value.
                             combobox.DisplayMember = "DisplayLabel";
                             combobox.ValueMember = "Value";
                               
                             // The first listed item is preselected. At least one item must
                             // survive the marker filter above.
                             combobox.SelectedIndex = 0;

                            // Credential fields start disabled and empty because the
                            // integrated-authentication checkbox is created checked. Unchecking it
                            // re-enables them.
                            if (connectionFieldInfo.IsCredential)
                                {
                                combobox.Enabled = false;
                                combobox.Text = "";
                                }

                            // The Tag keeps the field's format so later code can read it back from
                            // the control: advanced layout, credential handling and value mapping.
                            combobox.Tag = connectionFieldInfo;
                          
                          
                            fieldControl = combobox;
                            }
                        else
                            {
                            TextBox textbox = new TextBox ();
                            textbox.Name = connectionFieldInfo.ID;
                            // Masked fields show an asterisk for each character.
                            if (connectionFieldInfo.Masked)
                                {
                                textbox.PasswordChar = '*';
                                }

                            if (connectionFieldInfo.IsCredential)
                                {
                                textbox.Enabled = false;
                                textbox.Text = "";
                                }

                            textbox.Tag = connectionFieldInfo;

                            fieldControl = textbox;
                            }

                        // A field flagged both advanced and required makes the form throw
                        // ProgrammerException naming the field ID.
                        if (connectionFieldInfo.IsAdvanced)
                            {

                            if (connectionFieldInfo.IsRequired)
                                {
                                throw new ProgrammerException ("A required field (" + connectionFieldInfo.ID + ") was flagged as Advanced Option.");
                                }
                            // Advanced controls are only listed here; ShowAdvancedOptions adds
                            // them to the layout when expanded. They are still tracked below, so
                            // OK collects their values even while hidden.
                            m_listOfAdvancedOptions.Add (fieldControl);
                            }
                        else
                            {
                            m_authenticationControl.AddField (connectionFieldInfo.DisplayName, fieldControl, connectionFieldInfo.IsRequired);
                            }
                     
                        m_connectionInfoControls.Add (fieldControl);
                        }
                    }
                }

            // With no advanced fields, the toggle button is hidden and the expanded state is
            // reset. Otherwise the button is shown and, if already expanded, the new advanced
            // controls are laid out right away.
            if (m_listOfAdvancedOptions.Count == 0)
                {
                if (Expanded)
                    {
                    Expanded = false;
                    }
                m_buttonAdvanced.Visible = false;
                }
            else
                {
                if (Expanded)
                    {
                    ShowAdvancedOptions ();
                    }
                m_buttonAdvanced.Visible = true;
                }
            m_authenticationControl.ResumeLayout ();
            ResumeLayout ();
            }

        /// <summary>
        /// Event handler fired when the location combo needs to be populated.
        /// </summary>
        private void m_locationCombo_DropDown (object sender, EventArgs e)
            {
            // Fills the list only the first time it opens for the current provider, and only once
            // a provider is chosen.
            if (0 < m_locationCombo.Items.Count || null == PluginIdentifier)
                return;
            // Keys are the texts shown in the list. A repository whose display label is already a
            // key is listed under its full location instead. For example, two repositories both
            // labelled "Plant", at C:\a and C:\b, appear as "Plant" and "C:\b", each mapping to
            // its own path.
            m_locationFullPaths = new Dictionary<string, string> ();
            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService ();
            Cursor originalCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            ICollection<RepositoryIdentifier> repos = service.GetKnownRepositories (m_session, PluginIdentifier.ECPluginID, null);
            Cursor.Current = originalCursor;
            foreach (RepositoryIdentifier repo in repos)
                {
                if (null != repo)
                    {
                    string locationToAdd;
                    if (!m_locationFullPaths.ContainsKey (repo.DisplayLabel))
                        {
                             locationToAdd = repo.DisplayLabel;
                        }
                    else
                        {
                        locationToAdd = repo.Location;
                        }
                    m_locationCombo.Items.Add (locationToAdd);
                    m_locationFullPaths.Add (locationToAdd, repo.Location);
                    }
                }

            // Working-directory locations for the same provider are appended when enabled and not
            // already listed. They get no map entry, so RepositoryLocation returns them as shown.
            if (DisplayWorkingDirectoryLocations)
                {
                foreach ( WorkingDirectoryManager.WorkingDirectoryDescriptor wrkDir in WorkingDirectoryManager.AllWorkingDirectories)
                    {
                    if ( wrkDir.PluginID == PluginIdentifier.ECPluginID && 
                         !m_locationCombo.Items.Contains(wrkDir.RepositoryLocation))
                        {
                        m_locationCombo.Items.Add(wrkDir.RepositoryLocation);
                        }
                    }
                }
            }

        private void m_buttonBrowse_Click (object sender, EventArgs e)
            {
            // An open-file hook gets the first chance to supply the location. When it reports
            // handled, its location is used and no dialog is shown.
            if (null != PluginIdentifier)
                {
                OpenRepositoryOpenFileEvent openFileEvent = new OpenRepositoryOpenFileEvent (m_session, PluginIdentifier.ECPluginID, m_fileFilter);
                openFileEvent.Trigger (false, EventHookManager.TriggerEventFlags.AggragateNonZero);
                if (openFileEvent.Handled)
                    {
                    m_locationCombo.Text = openFileEvent.Location;
                    return;
                    }
                }
            // Otherwise the provider's browsing mode chooses a file dialog with the provider's
            // filter or a folder dialog. Cancelling either leaves the location text unchanged.
            if (m_browseButtonState == ConnectionFormatInfo.LocationBrowsingType.BrowseFiles)
                {
                using (System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog ())
                    {
                    // AddExtension lets the dialog append the filter's default extension to a
                    // typed name that has none.
                    dialog.AddExtension = true;
                    dialog.Filter = m_fileFilter;
                    if (DialogResult.Cancel == dialog.ShowDialog ())
                        {
                        return;
                        }

                    m_locationCombo.Text = dialog.FileName;
                    }
                }
            else if (m_browseButtonState == ConnectionFormatInfo.LocationBrowsingType.BrowseFolders)
                {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog ())
                    {
                    if (DialogResult.Cancel == dialog.ShowDialog ())
                        {
                        return;
                        }

                    m_locationCombo.Text = dialog.SelectedPath;
                    }
                }
            }


        private void m_integratedAuth_CheckedChanged (object sender, EventArgs e)
            {
            // The sender must be the checkbox; this handler is also called directly by the
            // ConnectionInfo setter. When checked, every credential field is disabled and cleared.
            // When unchecked, they are only re-enabled, so cleared values are not restored.
            CheckBox checkBox = sender as CheckBox;

            foreach (Control control in m_connectionInfoControls)
                {
                ConnectionFormatFieldInfo connectionFieldInfo = control.Tag as ConnectionFormatFieldInfo;
                if (null != connectionFieldInfo && connectionFieldInfo.IsCredential)
                    {
                    if (checkBox.Checked)
                        {
                        control.Enabled = false;
                        control.Text = "";
                        }
                    else
                        {
                        control.Enabled = true;
                        }
                    }
                }
            }


        private void m_buttonOk_Click (object sender, EventArgs e)
            {

            //Field validation
            if (!ValidateRequiredFields ())
                {
                return;
                }

            // Required fields have passed at this point. The result is built one of two ways, and
            // any failed validation returns early, leaving the dialog open with its previous
            // result.
            if (m_customRenderer)
                {
                              
                // In the custom-renderer case, the list holds only the hook's control. So just the
                // first entry is validated and passed to RetrieveConnectionInfoEvent, whose
                // ConnectionInfo becomes the result as given.
                IEnumerator<Control> enumerator = m_connectionInfoControls.GetEnumerator ();
                if (enumerator.MoveNext ())
                    {
                    Control control = enumerator.Current as Control;
                      // Trigger the validation event
                    ValidateFieldEvent validationEvent = new ValidateFieldEvent (m_session, PluginIdentifier.ECPluginID, control);
                    validationEvent.Trigger (false, EventHookManager.TriggerEventFlags.AggragateNonZero);
                    if (validationEvent.IsInvalidValue)
                        {
                        return;
                        }

                    // pass the control to retrieve the connection info.
                    RetrieveConnectionInfoEvent retrieveEvt = new RetrieveConnectionInfoEvent (m_session, PluginIdentifier.ECPluginID, control, null);
                    retrieveEvt.Trigger (false, EventHookManager.TriggerEventFlags.AggragateNonZero);
                    m_connectionInfo = retrieveEvt.ConnectionInfo;
                    }
                }
            else
                {
                // The built-in case builds one ConnectionFieldInfo per control, in list order. It
                // skips labels, controls whose text is blank after trimming, and the
                // integrated-authentication checkbox. Blank optional fields, and credential fields
                // cleared by integrated authentication, therefore do not appear in the result.
                List<ConnectionFieldInfo> connectionInfoFields = new List<ConnectionFieldInfo> ();
                foreach (Control control in m_connectionInfoControls)
                    {
                    if (control is System.Windows.Forms.Label)
                    {
                    continue;
                    }

                    if (0 == control.Text.Trim ().Length)                   
                    {    
                        continue;
                        }

                    if (control.Name == INTEGRATEDAUTHENTICATION)
                        {
                        continue;
                        }

                    // Trigger the validation event
                    ValidateFieldEvent validationEvent = new ValidateFieldEvent (m_session, PluginIdentifier.ECPluginID, control);
                    // A hook that flags a value invalid stops the whole OK.
                    validationEvent.Trigger (false, EventHookManager.TriggerEventFlags.AggragateNonZero);
                    if (validationEvent.IsInvalidValue)
                        {
                        return;
                        }

                    // A hook can build the field from the control itself; a nonzero result uses
                    // its ConnectionFormat as the field.
                    RetrieveConnectionFieldInfoFromControlEvent retrieveControlEvent = new RetrieveConnectionFieldInfoFromControlEvent (m_session, PluginIdentifier.ECPluginID, control, null);
                    int handled = retrieveControlEvent.Trigger (false, EventHookManager.TriggerEventFlags.AggragateNonZero);

                    ConnectionFieldInfo connectionInfo = null;
                    if (0 != handled)
                        {
                        connectionInfo = retrieveControlEvent.ConnectionFormat;
                        }
                    else
                        {
                        // Otherwise a combo with a selected pair contributes the underlying value,
                        // not the label, so selecting "Two" stores "2". Other controls contribute
                        // their untrimmed text.
                        string value = "";
                        if (control is ComboBox && ((ComboBox)control).SelectedItem != null && ((ComboBox)control).SelectedItem is ValueDisplayLabelPair)
                            {
                                value = ((ValueDisplayLabelPair)((ComboBox)control).SelectedItem).Value;
                            }
                        else
                            {
                            value = control.Text;
                            }
                        
                        connectionInfo = new ConnectionFieldInfo (control.Name, value);
                        }
                    connectionInfoFields.Add (connectionInfo);
                    }

                // The result is replaced, not merged, so values from the constructor's
                // ConnectionInfo survive only if they are still shown in the controls.
                m_connectionInfo = new ConnectionInfo ();
                m_connectionInfo.Fields = connectionInfoFields.ToArray ();
                }

            // Setting DialogResult on a modally shown form also ends the dialog; Close covers the
            // form when it is not modal.
            DialogResult = DialogResult.OK;
            Close ();
            }

        private void Renderer_SizeChanged (object sender, EventArgs e)
            {
            // Keeps the client height equal to the bottom of the outer layout panel, so the form
            // grows and shrinks as fields are added or removed. Width may vary between 400 and 800
            // pixels while the height is pinned, so the user can only resize horizontally.
            int height = m_tableLayoutPanelOuter.Height + m_tableLayoutPanelOuter.Top;
            if ( height != ClientSize.Height)
                {
                ClientSize = new System.Drawing.Size (this.ClientRectangle.Width, height);
                MaximumSize = new System.Drawing.Size (800, RestoreBounds.Height);
                MinimumSize = new System.Drawing.Size (400, RestoreBounds.Height);
                }
            }


        /// <summary> handler for Mouse-over event on m_buttonAdvanced. </summary>
        private void ShowHideAdvanced_MouseEnter (object sender, EventArgs e)
            {
            // Image indexes follow the image list keys. 0 to 2 are the up arrows (plain, colour,
            // pressed), shown when expanded. 3 to 5 are the down arrows, shown when collapsed.
            // Hovering uses the colour image.
            m_buttonAdvanced.ImageIndex = Expanded ? 1 : 4;
            }

        /// <summary> handler for Mouse over event on m_buttonAdvanced. </summary>
        private void ShowHideAdvanced_MouseLeave (object sender, EventArgs e)
            {
            // Leaving the button returns to the plain image.
            m_buttonAdvanced.ImageIndex = Expanded ? 0 : 3;
            }

        /// <summary> handler for Mouse Up event on m_buttonAdvanced. </summary>
        private void ShowHideAdvanced_MouseUp (object sender, MouseEventArgs e)
            {
            // Releasing the mouse returns to the colour image.
            m_buttonAdvanced.ImageIndex = Expanded ? 1 : 4;
            }

        /// <summary> handler for Mouse Down event on m_buttonAdvanced. </summary>
        private void ShowHideAdvanced_MouseDown (object sender, MouseEventArgs e)
            {
            // Pressing shows the pressed image.
            m_buttonAdvanced.ImageIndex = Expanded ? 2 : 5;
            }

        /// <summary> handler for Click event on m_buttonAdvanced. </summary>
        private void ShowHideAdvanced_Click (object sender, EventArgs e)
            {
            // Toggling Expanded adds or removes the advanced controls. The caption then offers the
            // opposite action: hide when expanded, show when collapsed.
            Expanded = !Expanded;

            m_buttonAdvanced.Text = Expanded ? LocalizedStrings.OpenRepositoryForm_HideAdvanced : LocalizedStrings.OpenRepositoryForm_ShowAdvanced;
            }

        private bool ValidateRequiredFields ()
            {
            // Checks run in order and stop at the first failure: provider selected, then location,
            // then required connection fields. A balloon is shown on the failing control.
            if (-1 == m_repositoryTypeCombo.SelectedIndex)
                {
                ShowToolTip (m_authenticationControl.GetLabel (m_repositoryTypeCombo).Text, m_repositoryTypeCombo);
                return false;
                }

            // Trigger the validation event.
            ValidateFieldEvent validationEvent = new ValidateFieldEvent (m_session, PluginIdentifier.ECPluginID, m_locationUserControl);
            // A hook can judge the location control. IsInvalidValue stops here without a balloon,
            // and Validated lets an empty location pass.
            validationEvent.Trigger (false, EventHookManager.TriggerEventFlags.AggragateNonZero);

            if (validationEvent.IsInvalidValue)
                {
                return false;
                }

            // A location holding only spaces counts as empty.
            if (!validationEvent.Validated && m_locationCombo.Text.Trim () == string.Empty)
                {
                ShowToolTip (m_authenticationControl.GetLabel (m_locationUserControl).Text, m_locationCombo);
                return false;
                }


            CheckBox checkBox = AuthenticationCheckBox;

            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService ();
            // Required flags come from a fresh format query, and each control is found in the
            // authentication control by field ID. Fields whose control is not found are skipped.
            ConnectionFormatInfo formatInfo = service.GetConnectionFormat (m_session, PluginIdentifier.ECPluginID, true, m_extendedParameters);
            foreach (ConnectionFormatFieldInfo connectionFieldInfo in formatInfo.Fields)
                {
                if (!connectionFieldInfo.IsRequired)
                    continue;//nothing to validate if it's not required

                // While integrated authentication is checked, every required field is skipped, not
                // only the credential ones.
                if (null != checkBox && checkBox.Checked)
                    continue;//if you're logged in as current user, you don't need to validate fields authentication

                Control control = m_authenticationControl[connectionFieldInfo.ID];
                if (null != control && !Validate (control))
                    {
                    ShowToolTip (m_authenticationControl.GetLabel (control).Text, control);
                    return false;
                    }
                }
            return true;
            }

        private bool Validate (Control control)
            {
            // Only an exactly empty Text fails, so a value of spaces counts as filled here.
            if (control.Text == string.Empty)
                {
                return false;
                }
            return true;
            }

        private void ShowAdvancedOptions ()
            {
            // Advanced controls are added in list order with their format's display name and
            // required flag, or removed by control Name, which is the field ID. The list must
            // exist, which means a provider change has already run.
            SuspendLayout ();
            if (Expanded)
                {
                foreach (Control control in m_listOfAdvancedOptions)
                    {
                    ConnectionFormatFieldInfo connectionFieldInfo = (ConnectionFormatFieldInfo)control.Tag;
                    m_authenticationControl.AddField (connectionFieldInfo.DisplayName, control, connectionFieldInfo.IsRequired);
                    }
                }
            else
                {
                foreach (Control control in m_listOfAdvancedOptions)
                    {
                    m_authenticationControl.RemoveField (control.Name);
                    }
                }
            ResumeLayout ();
            }

        private void ClearConnectionInfoFields ()
            {
            // Removes each tracked control by reference, then forgets them all so the next
            // provider starts with an empty list.
            foreach (Control control in m_connectionInfoControls)
                {
                m_authenticationControl.RemoveField (control);
                }
            m_connectionInfoControls.Clear ();
            }

        private CheckBox AuthenticationCheckBox
            {
            // Found by its fixed Name. It is null when the provider lacks integrated
            // authentication or a hook rendered the field area.
            get { return m_authenticationControl[INTEGRATEDAUTHENTICATION] as CheckBox; }
            }

        private bool IsAuthenticationSupported (string pluginId)
            {
            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService ();
            // Asks the provider's policy for the integrated-authentication assertion only.
            RepositoryConnectionServicePolicy providerPolicy = service.GetProviderPolicy (pluginId, null, new string[] {RepositoryConnectionServicePolicy.PolicyAssertionNames.SupportsWindowsIntegratedAuthentication});
            return providerPolicy.SupportsWindowsIntegratedAuthentication.Supported;
            }
 
        private CheckBox CreateAuthenticationCheckBox ()
            {
            CheckBox checkbox = new CheckBox ();
            checkbox.Name = INTEGRATEDAUTHENTICATION;
            checkbox.AutoSize = true;
            // Starts checked, which is why credential fields are built disabled and empty.
            checkbox.Checked = true;
            checkbox.Text = LocalizedStrings.OpenRepositoryForm_IntegratedAuthentication;
            checkbox.CheckedChanged += m_integratedAuth_CheckedChanged;
            return checkbox;
            }

        private void ShowToolTip (string label, Control control)
            {
            // Beeps, replaces any open balloon, and shows an error balloon at the control's lower
            // right corner, with the field label formatted into the description.
            User32.MessageBeep (0);
            HideToolTip ();

            m_toolTip = new ToolTip ();
         
            // The Tag records the target so HideToolTip can detach the handlers attached below.
            m_toolTip.Tag = control;
            m_toolTip.Active = true;
            m_toolTip.IsBalloon = true;
            m_toolTip.ToolTipIcon = ToolTipIcon.Error;
            m_toolTip.ToolTipTitle = LocalizedStrings.OpenRepositoryForm_ToolTipLabel;
            m_toolTip.SetToolTip (control, "This is a test");

            m_toolTip.Show (string.Format (LocalizedStrings.OpenRepositoryForm_ToolTipDescription, label), control, control.Width - 1, control.Height - 1);
            
            // Any of these hides the balloon: the control losing focus, a click or key press on
            // it, or the form deactivating or starting a resize.
            control.LostFocus += ControlLostFocus;
            control.Click += GeneralEvent;
            control.KeyDown += KeyDownEvent;
            Deactivate += GeneralEvent;
            ResizeBegin += GeneralEvent;
            
            // Focus moves to the failing field so the user can correct it at once.
            control.Focus ();

            }

        private void HideToolTip ()
            {
            // Returns quietly when no balloon has been shown since the last hide; no handlers are
            // attached in that case.
            if (null == m_toolTip || null == m_toolTip.Tag)
                return;

            Control control = m_toolTip.Tag as Control;
            if (null == control || false == control.IsHandleCreated)
                return;

            control.LostFocus -= ControlLostFocus;
            control.Click -= GeneralEvent;
            control.KeyDown -= KeyDownEvent;
            Deactivate -= GeneralEvent;
            ResizeBegin -= GeneralEvent;

            // The tool tip is disposed and the field cleared, so a later call returns at the first
            // check.
            m_toolTip.Dispose ();
            m_toolTip = null;
            }

        private void ControlLostFocus (object sender, EventArgs e)
            {
            if (null == m_toolTip)
                return;

            Control control = m_toolTip.Tag as Control;
            if (null == control || false == control.IsHandleCreated)
                return;

            // ContainsFocus also counts child controls, so moving focus into a child of the
            // control keeps the balloon open.
            if (false == control.ContainsFocus)
                HideToolTip ();
            }

        private void GeneralEvent (object sender, EventArgs e)
            {
            HideToolTip ();
            }


        private void KeyDownEvent (object sender, KeyEventArgs e)
            {
            HideToolTip ();
            }


        /// <summary>
        /// Container for designer components such as the image list; it is disposed with the form.
        /// </summary>
        private IContainer components = null;

        private TableLayoutPanel m_tableLayoutPanelOuter;
        private TableLayoutPanel m_tableLayoutPanelInner;
  

         /// <summary> Disposes of the components. </summary>
        protected override void Dispose (bool disposing)
            {
            // Only the designer container is disposed here before the base disposal runs.
            if (disposing && (components != null))
                {
                components.Dispose ();
                }
            base.Dispose (disposing);
            }

        #region Windows Form Designer generated code

        /// <summary> Inits the openrepo form. </summary>
        private void InitializeComponent ()
            {
            // The layout comes from the form's resources. The outer panel holds the field area
            // above the button row, and the inner panel holds the advanced, OK and Cancel buttons
            // in columns 0, 1 and 2.
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenRepositoryForm));
            this.m_buttonOk = new System.Windows.Forms.Button();
            this.m_buttonCancel = new System.Windows.Forms.Button();
            this.m_tableLayoutPanelInner = new System.Windows.Forms.TableLayoutPanel();
            this.m_buttonAdvanced = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.m_tableLayoutPanelOuter = new System.Windows.Forms.TableLayoutPanel();
            this.m_authenticationControl = new AuthenticationControl();
            this.m_tableLayoutPanelInner.SuspendLayout();
            this.m_tableLayoutPanelOuter.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_buttonOk
            // 
            resources.ApplyResources(this.m_buttonOk, "m_buttonOk");
            this.m_buttonOk.Name = "m_buttonOk";
            this.m_buttonOk.UseVisualStyleBackColor = true;
            this.m_buttonOk.Click += new System.EventHandler(this.m_buttonOk_Click);
            // 
            // m_buttonCancel
            // 
            resources.ApplyResources(this.m_buttonCancel, "m_buttonCancel");
            // This DialogResult ends a modal dialog with Cancel without any handler.
            this.m_buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_buttonCancel.UseVisualStyleBackColor = true;
            // 
            // m_tableLayoutPanelInner
            // 
            resources.ApplyResources(this.m_tableLayoutPanelInner, "m_tableLayoutPanelInner");
            this.m_tableLayoutPanelInner.Controls.Add(this.m_buttonAdvanced, 0, 0);
            this.m_tableLayoutPanelInner.Controls.Add(this.m_buttonOk, 1, 0);
            this.m_tableLayoutPanelInner.Controls.Add(this.m_buttonCancel, 2, 0);
            this.m_tableLayoutPanelInner.Name = "m_tableLayoutPanelInner";
            // 
            // m_buttonAdvanced
            // 
            resources.ApplyResources(this.m_buttonAdvanced, "m_buttonAdvanced");
            this.m_buttonAdvanced.FlatAppearance.BorderSize = 0;
            this.m_buttonAdvanced.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.m_buttonAdvanced.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.m_buttonAdvanced.ImageList = this.imageList1;
            this.m_buttonAdvanced.Name = "m_buttonAdvanced";
            this.m_buttonAdvanced.UseVisualStyleBackColor = false;
            this.m_buttonAdvanced.MouseLeave += new System.EventHandler(this.ShowHideAdvanced_MouseLeave);
            this.m_buttonAdvanced.Click += new System.EventHandler(this.ShowHideAdvanced_Click);
            this.m_buttonAdvanced.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ShowHideAdvanced_MouseDown);
            this.m_buttonAdvanced.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ShowHideAdvanced_MouseUp);
            this.m_buttonAdvanced.MouseEnter += new System.EventHandler(this.ShowHideAdvanced_MouseEnter);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            // Fuchsia pixels in the arrow bitmaps are drawn transparent.
            this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList1.Images.SetKeyName(0, "arrow_up_bw.bmp");
            this.imageList1.Images.SetKeyName(1, "arrow_up_color.bmp");
            this.imageList1.Images.SetKeyName(2, "arrow_up_color_pressed.bmp");
            this.imageList1.Images.SetKeyName(3, "arrow_down_bw.bmp");
            this.imageList1.Images.SetKeyName(4, "arrow_down_color.bmp");
            this.imageList1.Images.SetKeyName(5, "arrow_down_color_pressed.bmp");
            this.imageList1.Images.SetKeyName(6, "green_arrow.bmp");
            // 
            // m_tableLayoutPanelOuter
            // 
            resources.ApplyResources(this.m_tableLayoutPanelOuter, "m_tableLayoutPanelOuter");
            this.m_tableLayoutPanelOuter.Controls.Add(this.m_authenticationControl, 0, 0);
            this.m_tableLayoutPanelOuter.Controls.Add(this.m_tableLayoutPanelInner, 0, 1);
            this.m_tableLayoutPanelOuter.Name = "m_tableLayoutPanelOuter";
            // Size changes of the outer panel drive the form's own height through
            // Renderer_SizeChanged.
            this.m_tableLayoutPanelOuter.SizeChanged += new System.EventHandler(this.Renderer_SizeChanged);
            // 
            // m_authenticationControl
            // 
            resources.ApplyResources(this.m_authenticationControl, "m_authenticationControl");
            // Labels use the shared control font family at 8 points.
            this.m_authenticationControl.LabelFont = new System.Drawing.Font(Bentley.UI.Controls.WinForms.ControlDefaults.Font.FontFamily, 8F);
            this.m_authenticationControl.Name = "m_authenticationControl";
            // Required markers start hidden; RequiredSymbolVisible can turn them on.
            this.m_authenticationControl.RequiredSymbolVisible = false;
            // 
            // OpenRepositoryForm
            // 
            this.AcceptButton = this.m_buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_buttonCancel;
            this.Controls.Add(this.m_tableLayoutPanelOuter);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenRepositoryForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            // F1 help requests go through OnHelpRequested.
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.m_tableLayoutPanelInner.ResumeLayout(false);
            this.m_tableLayoutPanelInner.PerformLayout();
            this.m_tableLayoutPanelOuter.ResumeLayout(false);
            this.m_tableLayoutPanelOuter.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

            }

        private Button m_buttonOk;
        private ImageList imageList1;
        private Button m_buttonCancel;
        /// <summary>
        /// The authentication control that laid out all the fields
        /// </summary>
        private AuthenticationControl m_authenticationControl;
        /// <summary>
        /// The button that allow user to show/hide the advance options
        /// </summary>
        private Button m_buttonAdvanced;
        #endregion
        }
    }
