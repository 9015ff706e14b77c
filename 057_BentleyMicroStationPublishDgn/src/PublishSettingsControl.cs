using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

namespace Bentley.MicroStation.PublishDgn
    {
    /// <summary>
    /// This user control houses all the publishing settings controls.
    /// </summary>
    ///<remarks>
    /// It is the same object regardless of whether we are publishing
    /// a model or a sheet. However, there are a couple of controls that
    /// publishing configurations will load that are not applicable for
    /// sheets (because they're model properties).
    /// </remarks>
    public partial class PublishSettingsControl : UserControl
        {

        #region INSTANCEDATA
        private SettingsManager m_settingsManager;

        private CheckBox checkBoxFilterDesignHistory;
        private CheckBox checkBoxPublishDesignLinks;
        private CheckBox checkBoxRepublishAll;
        private ToolTip publishControlToolTip;
        private CheckBox checkBoxCacheVisibleEdges;

        private CheckBox checkBoxAcceptOutOfDateVECaches;
        private IContainer components;
        private HelpTextController m_helpTextController;

        
        bool m_loading;
        private Label labelPublish;
        private ComboBox cmbBoxPublishContent;
        private ComboBox cmbBoxSavedViews;

        #endregion

        #region RESOURCESTRING
        private static ResourceManager s_resources;
        #endregion
        
        /// <summary>
        /// Occurs when the current settings being displayed in the control are valid
        /// </summary>
        public event ValidPublishSettingsEventHandler ValidPublishSettings;

        private ComboBox cmbBoxViews;

        private void UpdateSavedViewControl(PublishContent contentSettings)
            {
            // Only one view combo is visible at a time: the saved view list, the active view list
            // or neither.
            if (contentSettings == PublishContent.SavedView)
                {
                //initialize Saved View list with the names of the saved views
                
                IList listControl = cmbBoxSavedViews.Items;
                IList namedViewList = GetNamedViewList ();
                
                foreach (object namedView in namedViewList)
                    {
                    String namedViewName = namedView.ToString();
                    // Names are added only once, so rebuilding the list each time Saved View is
                    // chosen does not duplicate entries; names no longer returned are not removed.
                    if(!listControl.Contains(namedViewName))
                        {
                        listControl.Add(namedViewName);
                        }
                    }

                //if we have a saved view in our list, normal status text
                //otherwise, let the user know we have no saved views
                if(cmbBoxSavedViews.Items.Count > 0)
                    {
                    // add 1 item to avoid the need to scroll
                    cmbBoxSavedViews.DropDownHeight = cmbBoxSavedViews.ItemHeight * (cmbBoxSavedViews.Items.Count + 1);

                    // A null text clears any earlier message about there being no saved views.
                    m_helpTextController.SetHelpTextForControl (cmbBoxSavedViews, null);
                    }
                else
                    {
                    // Define the status text message
                    string statusText = m_settingsManager.GetMessageFromStringList (89);
                    m_helpTextController.SetHelpTextForControl (cmbBoxSavedViews, statusText);
                    }
                cmbBoxSavedViews.Visible = true;
                cmbBoxViews.Visible = false;
                }
            else if (contentSettings == PublishContent.ActiveView)
                {
                cmbBoxSavedViews.Visible = false;
                cmbBoxViews.Visible = true;
                }
            else
                {
                cmbBoxSavedViews.Visible = false;
                cmbBoxViews.Visible = false;
                }
            }

        /// <summary>
        /// Get a localized string from our resources
        /// </summary>
        /// <param name="key">String key identifying the particular string to return</param>
        /// <returns>Localized string value for the provided key</returns>
        private string GetLocalizedString (string key)
            {
            string localizedString = null;
            // The resource manager is created once and shared by all instances through the static
            // field.
            if (null == s_resources)
                {
                s_resources = new ResourceManager ("Bentley.MicroStation.PublishDgn.LocalizableStrings", typeof (PublishSettingsControl).Assembly);
                }

            // A null key gives null rather than the marker string below.
            if (null == key)
                {
                return null;
                }

            try
                {
                if (null != s_resources)
                    {
                    localizedString = s_resources.GetString (key);
                    }
                }
            catch (Exception unexpectedEx)
                {
                // Any lookup failure is ignored and falls through to the marker string.
                unexpectedEx.ToString(); // just use the string
                }

            if (null != localizedString)
                {
                return localizedString;
                }
            // A missing key comes back as "XX-<key>-XX", for example "XX-<PBSC_SavedView>-XX", so
            // an untranslated string shows up on screen instead of as a blank.
            return string.Format (CultureInfo.CurrentCulture, "XX-<{0}>-XX", key);
            }

        /// <summary>
        /// Updates some internal settings depending upon what our target of publishing is.
        /// </summary>
        /// <param name="contentSettings">The mode of publish that has been chosen.
        /// Currently one of: All Content, Displayed Attachments Only, 
        /// Active View, and Saved View. Saved views come as individual entries.
        /// </param>
        private void UpdateControlSettings (PublishContent contentSettings)
            {
            //This attribute in the DGNPublish element tells the CIV DGN source to export all content from the DGN Model properties
            m_settingsManager.CurrentPublishSettings.PublishAllContent = false;
            m_settingsManager.CurrentPublishSettings.PublishDisplayAttachmentsOnly = false;
            m_settingsManager.CurrentPublishSettings.PublishActiveView = false;

            if (contentSettings == PublishContent.AllContent) //All Content
                {
                m_settingsManager.CurrentPublishSettings.PublishAllContent = true;
                }
            else if (contentSettings == PublishContent.DisplayedAttachmentsOnly) //Displayed Attachments Only
                {
                m_settingsManager.CurrentPublishSettings.PublishDisplayAttachmentsOnly = true;
                }
            else if (contentSettings == PublishContent.ActiveView) //Active View
                {
                m_settingsManager.CurrentPublishSettings.PublishActiveView = true;
                }
            else if (contentSettings == PublishContent.SavedView) //Saved View
                {
                // Saved View stores no flag of its own; it reuses the saved view combo handler to
                // store the current view name and revalidate.
                cmbBoxSavedViews_SelectedIndexChanged(this, null);
                }
            }

        /// <summary>
        /// Indicates to the parent form that the settings are valid (true) or
        /// invalid (false). For example, when "saved view" is the selected content
        /// type, it may be true that there are no saved views in the design.
        /// In this case, we can't publish (and don't want to allow the choice
        /// of this option), so we'd use this event to send a DENY message to
        /// the main form so it disables the publish button.
        /// </summary>
        public void ValidatePublishSettings ()
            {
            // The combo's index is cast straight to PublishContent, so the items added in
            // InitControls must stay in the enum's order: All Content, Displayed Attachments Only,
            // Active View, Saved View.
            PublishContent contentSettings = (PublishContent)Enum.ToObject (typeof (PublishContent), cmbBoxPublishContent.SelectedIndex);

            if(contentSettings == PublishContent.SavedView)
                {
                if(null == cmbBoxSavedViews.SelectedItem)
                    {
                    IsValidPublishSettings = false;
                    }
                else
                    {
                    string defaultComboText = GetLocalizedString ("PBSC_DefaultComboText");                    
                    // A selection that begins with the placeholder text counts as no saved view
                    // chosen, so publishing stays denied.
                    if(cmbBoxSavedViews.SelectedItem.ToString ().StartsWith (defaultComboText))
                        {
                        IsValidPublishSettings = false;
                        }
                    else
                        {
                        IsValidPublishSettings = true;
                        }
                    }
                }
            else if(contentSettings == PublishContent.ActiveView)
                {
                if(null == cmbBoxViews.SelectedItem)
                    {
                    IsValidPublishSettings = false;
                    }
                else
                    {
                    IsValidPublishSettings = true;
                    }
                }
            else
                {
                IsValidPublishSettings = true;
                }
            }

        /// <summary>
        /// Raise the ValidPublishSettings event
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected virtual void OnValidPublishSettings (PublishSettingsEventArgs e)
            {
            if (null != ValidPublishSettings)
                {
                ValidPublishSettings (this, e);
                }
            }

        /// <summary>
        /// Used internally by this class to raise the ValidPublishSettings event
        /// </summary>
        private bool IsValidPublishSettings
            {
            set
                {
                // The event is raised on every assignment, even when the value is unchanged, so
                // listeners must tolerate repeated notices.
                if (true == value)
                    {
                    OnValidPublishSettings (new PublishSettingsEventArgs (true));
                    }
                else
                    {
                    OnValidPublishSettings (new PublishSettingsEventArgs (false));
                    }
                }
            }

        /// <summary>
        /// Constructs the object that controls the controls on the UI
        /// </summary>
        public PublishSettingsControl (SettingsManager settingsManager)
            {
            bool success = false;
            try
                {
                // Both fields are set before InitControls, whose initial selection fires handlers
                // that use them.
                m_settingsManager = settingsManager;

                m_helpTextController = new HelpTextController ();

                InitializeComponent ();

                m_settingsManager.LoadingSettings +=new SettingsManager.SettingsEventHandler(SettingsManager_LoadingSettings);
                m_settingsManager.ResetUISettings += new SettingsManager.ResetUISettingsEventHandler (SettingsManager_ResetUISettings);

                InitControls ();

                success = true;

                }
            finally
                {
                // If construction throws part way through, the partly built control is disposed so
                // its child controls and components are released.
                if (!success)
                    {
                    base.Dispose (true);
                    }
                }
            }

        private void InitControls ()
            {
            // Free text/status bar text grab from resource file
            ComponentResourceManager factory = new ComponentResourceManager (typeof (PublishSettingsControl));

            //lay out the checkboxes according to the current design history checkbox visibility
            Point cacheVisibleEdgesLocation = checkBoxAcceptOutOfDateVECaches.Location;
            Point acceptOutOfDateCachesLocation = checkBoxCacheVisibleEdges.Location;

            // The offset is the vertical gap between the two cache checkboxes; the remaining
            // checkboxes are stacked below with the same gap.
            int offset = cacheVisibleEdgesLocation.Y - acceptOutOfDateCachesLocation.Y;

            checkBoxFilterDesignHistory.Location = new Point (checkBoxAcceptOutOfDateVECaches.Location.X, checkBoxAcceptOutOfDateVECaches.Location.Y + offset);
            checkBoxPublishDesignLinks.Location = new Point (checkBoxFilterDesignHistory.Location.X, checkBoxFilterDesignHistory.Location.Y + offset);
            checkBoxRepublishAll.Location = new Point (checkBoxPublishDesignLinks.Location.X, checkBoxPublishDesignLinks.Location.Y + offset);

            Size size = this.Size;
            int off = (int) Math.Floor ((double) offset);
            // The control's height ends one gap below the top of the publish content combo.
            this.Size = new Size (size.Width, cmbBoxPublishContent.Location.Y + off);

            m_helpTextController.SetHelpTextForControl (checkBoxCacheVisibleEdges, factory.GetString ("checkBoxCacheVisibleEdges_StatusText"));

            m_helpTextController.SetHelpTextForControl (checkBoxAcceptOutOfDateVECaches, factory.GetString ("checkBoxAcceptOutOfDateVECaches_StatusText"));

            // These three read the ToolTip resources, so their status text matches their tooltip.
            m_helpTextController.SetHelpTextForControl (checkBoxFilterDesignHistory, factory.GetString ("checkBoxFilterDesignHistory.ToolTip"));
            m_helpTextController.SetHelpTextForControl (checkBoxPublishDesignLinks, factory.GetString ("checkBoxPublishDesignLinks.ToolTip"));
            m_helpTextController.SetHelpTextForControl (checkBoxRepublishAll, factory.GetString ("checkBoxRepublishAll.ToolTip"));

            //Load Publish Content combo. This determines what the publisher will export.
            cmbBoxPublishContent.Items.Clear ();
            cmbBoxPublishContent.Items.Add (GetLocalizedString ("PBSC_AllContent"));
            cmbBoxPublishContent.Items.Add (GetLocalizedString ("PBSC_DisplayedAttachmentsOnly"));
            cmbBoxPublishContent.Items.Add (GetLocalizedString ("PBSC_ActiveView"));

            // Saved View must stay the fourth entry, because SelectedIndex 3 is read as
            // PublishContent.SavedView.
            cmbBoxPublishContent.Items.Add (GetLocalizedString ("PBSC_SavedView"));
            // Selecting the first item here raises SelectedIndexChanged, so the settings manager
            // and help text controller must already exist when this runs.
            cmbBoxPublishContent.SelectedItem = cmbBoxPublishContent.Items [0];

            }

        /// <summary>
        /// Used by the UI to retrieve and to set the settings manager
        /// </summary>
        public SettingsManager CurrentSettingsManager
            {
            get
                {
                return m_settingsManager;
                }
            set
                {
                m_settingsManager = value;

                // Handlers are attached to each manager assigned here so loading and reset events
                // reach this control.
                m_settingsManager.LoadingSettings += new SettingsManager.SettingsEventHandler(SettingsManager_LoadingSettings);
                m_settingsManager.ResetUISettings += new SettingsManager.ResetUISettingsEventHandler (SettingsManager_ResetUISettings);
                }
            }

        private void InitializeComponent()
            {
            this.components = new System.ComponentModel.Container ();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (PublishSettingsControl));
            this.checkBoxCacheVisibleEdges = new System.Windows.Forms.CheckBox ();
            this.checkBoxAcceptOutOfDateVECaches = new System.Windows.Forms.CheckBox ();
            this.checkBoxFilterDesignHistory = new System.Windows.Forms.CheckBox ();
            this.checkBoxPublishDesignLinks = new System.Windows.Forms.CheckBox ();
            this.checkBoxRepublishAll = new System.Windows.Forms.CheckBox ();
            this.publishControlToolTip = new System.Windows.Forms.ToolTip (components);
            this.labelPublish = new System.Windows.Forms.Label ();
            this.cmbBoxPublishContent = new System.Windows.Forms.ComboBox ();
            this.cmbBoxSavedViews = new System.Windows.Forms.ComboBox ();
            this.cmbBoxViews = new System.Windows.Forms.ComboBox ();
            this.SuspendLayout ();
            // 
            // checkBoxCacheVisibleEdges
            // 
            resources.ApplyResources (this.checkBoxCacheVisibleEdges, "checkBoxCacheVisibleEdges");
            this.checkBoxCacheVisibleEdges.Name = "checkBoxCacheVisibleEdges";
            this.publishControlToolTip.SetToolTip (this.checkBoxCacheVisibleEdges, resources.GetString ("checkBoxCacheVisibleEdges.ToolTip"));
            this.checkBoxCacheVisibleEdges.UseVisualStyleBackColor = true;
            this.checkBoxCacheVisibleEdges.CheckedChanged += new System.EventHandler (this.checkBoxCacheVisibleEdges_CheckedChanged);
            // 
            // checkBoxAcceptOutOfDateVECaches
            // 
            resources.ApplyResources (this.checkBoxAcceptOutOfDateVECaches, "checkBoxAcceptOutOfDateVECaches");
            this.checkBoxAcceptOutOfDateVECaches.Name = "checkBoxAcceptOutOfDateVECaches";
            this.publishControlToolTip.SetToolTip (this.checkBoxAcceptOutOfDateVECaches, resources.GetString ("checkBoxAcceptOutOfDateVECaches.ToolTip"));
            this.checkBoxAcceptOutOfDateVECaches.UseVisualStyleBackColor = true;
            this.checkBoxAcceptOutOfDateVECaches.CheckedChanged += new System.EventHandler (this.checkBoxAcceptOutOfDateVECaches_CheckedChanged);
            // 
            // checkBoxFilterDesignHistory
            // 
            resources.ApplyResources (this.checkBoxFilterDesignHistory, "checkBoxFilterDesignHistory");
            this.checkBoxFilterDesignHistory.Name = "checkBoxFilterDesignHistory";
            this.publishControlToolTip.SetToolTip (this.checkBoxFilterDesignHistory, resources.GetString ("checkBoxFilterDesignHistory.ToolTip"));
            this.checkBoxFilterDesignHistory.UseVisualStyleBackColor = true;
            this.checkBoxFilterDesignHistory.CheckedChanged += new System.EventHandler (this.CheckBoxFilterDesignHistory_CheckedChanged);
            // 
            // checkBoxPublishDesignLinks
            // 
            resources.ApplyResources (this.checkBoxPublishDesignLinks, "checkBoxPublishDesignLinks");
            this.checkBoxPublishDesignLinks.Name = "checkBoxPublishDesignLinks";
            this.publishControlToolTip.SetToolTip (this.checkBoxPublishDesignLinks, resources.GetString ("checkBoxPublishDesignLinks.ToolTip"));
            this.checkBoxPublishDesignLinks.UseVisualStyleBackColor = true;
            this.checkBoxPublishDesignLinks.CheckedChanged += new System.EventHandler (this.CheckBoxPublishDesignLinks_CheckedChanged);
            // 
            // checkBoxRepublishAll
            // 
            resources.ApplyResources (this.checkBoxRepublishAll, "checkBoxRepublishAll");
            this.checkBoxRepublishAll.Name = "checkBoxRepublishAll";
            this.publishControlToolTip.SetToolTip (this.checkBoxRepublishAll, resources.GetString ("checkBoxRepublishAll.ToolTip"));
            this.checkBoxRepublishAll.UseVisualStyleBackColor = true;
            this.checkBoxRepublishAll.CheckedChanged += new System.EventHandler (this.CheckBoxRepublishAll_CheckedChanged);
            // 
            // labelPublish
            // 
            resources.ApplyResources (this.labelPublish, "labelPublish");
            this.labelPublish.Name = "labelPublish";
            // 
            // cmbBoxPublishContent
            // 
            this.cmbBoxPublishContent.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.cmbBoxPublishContent.DropDownHeight = 80;
            this.cmbBoxPublishContent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoxPublishContent.DropDownWidth = 150;
            resources.ApplyResources (this.cmbBoxPublishContent, "cmbBoxPublishContent");
            this.cmbBoxPublishContent.Name = "cmbBoxPublishContent";
            this.cmbBoxPublishContent.MouseHover += new System.EventHandler (this.cmbBoxPublishContent_MouseHover);
            this.cmbBoxPublishContent.SelectedIndexChanged += new System.EventHandler (this.cmbBoxPublishContent_SelectedIndexChanged);
            this.cmbBoxPublishContent.KeyPress += new System.Windows.Forms.KeyPressEventHandler (this.cmbBoxPublishContent_KeyPress);
            // 
            // cmbBoxSavedViews
            // 
            this.cmbBoxSavedViews.FormattingEnabled = true;
            resources.ApplyResources (this.cmbBoxSavedViews, "cmbBoxSavedViews");
            this.cmbBoxSavedViews.Name = "cmbBoxSavedViews";
            this.cmbBoxSavedViews.SelectedIndexChanged += new System.EventHandler (this.cmbBoxSavedViews_SelectedIndexChanged);
            this.cmbBoxSavedViews.KeyPress += new System.Windows.Forms.KeyPressEventHandler (this.cmbBoxSavedViews_KeyPress);
            // 
            // cmbBoxViews
            // 
            this.cmbBoxViews.FormattingEnabled = true;
            resources.ApplyResources (this.cmbBoxViews, "cmbBoxViews");
            this.cmbBoxViews.Name = "cmbBoxViews";
            this.cmbBoxViews.SelectedIndexChanged += new System.EventHandler (this.cmbBoxViews_SelectedIndexChanged);
            this.cmbBoxViews.KeyPress += new System.Windows.Forms.KeyPressEventHandler (this.cmbBoxViews_KeyPress);
            // 
            // PublishSettingsControl
            // 
            this.Controls.Add (this.cmbBoxSavedViews);
            this.Controls.Add (this.cmbBoxViews);
            this.Controls.Add (this.checkBoxCacheVisibleEdges);
            this.Controls.Add (this.cmbBoxPublishContent);
            this.Controls.Add (this.labelPublish);
            this.Controls.Add (this.checkBoxAcceptOutOfDateVECaches);
            this.Controls.Add (this.checkBoxFilterDesignHistory);
            this.Controls.Add (this.checkBoxPublishDesignLinks);
            this.Controls.Add (this.checkBoxRepublishAll);
            resources.ApplyResources (this, "$this");
            this.Name = "PublishSettingsControl";
            this.Load += new System.EventHandler (this.PublishSettingsControl_Load);
            this.ResumeLayout (false);
            this.PerformLayout ();

            }

        /// <summary>
        /// When the checkbox for publishing design links is changed
        /// store the setting.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBoxPublishDesignLinks_CheckedChanged(object sender, System.EventArgs e)
            {
            // While settings are being loaded, a checkbox change is not written back and does not
            // mark the settings dirty.
            if (!m_loading)
                {
                m_settingsManager.CurrentPublishSettings.PublishDesignLinks = this.checkBoxPublishDesignLinks.Checked;
                m_settingsManager.IsDirty = true;
                }
            }

        /// <summary>
        /// Method to handle when the selection for the saved views combo box
        /// has changed. Note that this should only occur when the publish content
        /// mode is "Saved View" and should cause our DENY for publish (when no
        /// items are selected) to be dropped.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbBoxSavedViews_SelectedIndexChanged(object sender, EventArgs e)
            {
            // Selection changes made while loading are neither stored nor validated.
            if(!m_loading)
                {
                if (null != cmbBoxSavedViews.SelectedItem)
                    {
                    //get the saved view and save it in the settings
                    string defaultComboText = GetLocalizedString ("PBSC_DefaultComboText"); 
                    string viewName = cmbBoxSavedViews.SelectedItem.ToString ();

                    // The placeholder entry is never stored as a view name, but validation still
                    // runs below so the deny state is raised for it.
                    if (!viewName.StartsWith (defaultComboText))
                        {
                        m_settingsManager.CurrentPublishSettings.PublishSavedViewName = viewName;
                        m_settingsManager.IsDirty = true;
                        }

                    // Runs only when something is selected; with no selection no validity event is
                    // raised from here.
                    ValidatePublishSettings();
                    }
                }
            }
        
        /// <summary>
        /// Method to handle when the selection for the publish content combo box
        /// has changed. It may also be necessary to update the visibility of
        /// other controls on the UI.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbBoxPublishContent_SelectedIndexChanged(object sender, EventArgs e)
            {

            // During loading the content combo change does not update the view combos, the stored
            // flags or validity.
            if(!m_loading)
                {
                //get the saved view combobox content based on what the user has selected as
                //the publish content, this will populate with names of the saved views when
                //the option "Saved Views" is selected in the UI.
                PublishContent contentSettings = (PublishContent)Enum.ToObject (typeof (PublishContent), cmbBoxPublishContent.SelectedIndex);
                // The view combos are updated before the settings so the saved view list exists
                // when the Saved View branch reads its selection.
                UpdateSavedViewControl (contentSettings);

                //update UI settings appropriately
                UpdateControlSettings (contentSettings);

                //publishing settings may have changed
                m_settingsManager.IsDirty = true;
                ValidatePublishSettings ();
                }
            }

        private void cmbBoxPublishContent_MouseHover (object sender, EventArgs e)
            {
            // Hovering reapplies the current content mode to the settings without marking them
            // dirty or revalidating.
            PublishContent contentSettings = (PublishContent)Enum.ToObject (typeof (PublishContent), cmbBoxPublishContent.SelectedIndex);
            UpdateControlSettings (contentSettings);
            }

        private void cmbBoxSavedViews_KeyPress (object sender, KeyPressEventArgs e)
            {
            //we don't want any typing on this control, otherwise it will allow for adding of values
            e.Handled = true;
            }

        private void cmbBoxPublishContent_KeyPress (object sender, KeyPressEventArgs e)
            {
            //we don't want any typing on this control, otherwise it will allow for adding of values
            e.Handled = true;
            }
        
        private void cmbBoxViews_KeyPress (object sender, KeyPressEventArgs e)
            {
            //we don't want any typing on this control, otherwise it will allow for adding of values
            e.Handled = true;
            }

        #region DISPOSE
        /// <summary>
        /// Disposes the control
        /// </summary>
        /// <param name="disposing">true = we are disposing of the instance</param>
        protected override void Dispose (bool disposing)
            {
            if (disposing)
                {
                try
                    {
                    // The finally block makes sure the base class is disposed even if disposing
                    // the components throws.
                    OnDispose ();
                    }
                finally
                    {
                    base.Dispose (true);
                    }
                }
            else
                {
                base.Dispose (false);
                }
            }

        /// <summary>
        /// Dispose of our child controls.
        /// This method should be augmented as new child controls are added to the tree.
        /// </summary>
        private void OnDispose ()
            {
            // components is null if InitializeComponent never ran, as when construction failed
            // before it.
            if(null != components)
                {
                components.Dispose ();
                }
            }
        #endregion DISPOSE

        }
    }
