/*
 * Shows one markup's stored properties in a dialog and writes back only the values the user
 * changed when OK is pressed. The constructor loads the markup through MarkupAddin, keeps copies
 * of the original values in the m_ fields, and fills the controls. It also picks between a combo
 * box and a text box for each configurable field, and disables controls for read-only or
 * non-active markups. okButton_Click compares each control with its stored original and copies
 * only differing values into a fresh MarkupData. It then renames the markup if needed and saves
 * through MarkupAddin.SetMarkupDataUI. If validation fails, it sets m_cancel, which
 * HandleDialogClosing reads to keep the dialog open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.Markup;
using Bentley.Internal.MicroStation.Interop;

namespace Bentley.MarkupManager
{
    /// <summary>
    /// Defines a form for editing a markup's properties. For read-only markups,
    /// the form shows the properties but does not allow editing.
    /// </summary>
    public class MarkupEditForm : Bentley.MicroStation.WinForms.Adapter
    {
        /// <summary>
        /// Full path of the markup file; the constructor shows only its last segment in the UI, but
        /// the full path is used for fetching and saving in okButton_Click.
        /// </summary>
        string m_fileName;

        /// <summary>
        /// Name the markup had when the dialog opened; okButton_Click compares the trimmed name box
        /// against it to decide whether to validate and rename.
        /// </summary>
        string m_name;
        /// <summary>
        /// These string fields keep the values loaded in the constructor so okButton_Click can tell
        /// which controls changed; each is compared with Equals there, so each must be non-null.
        /// </summary>
        string m_description;
        string m_status;
        string m_priority;
        string m_assignedTo;
        /// <summary>
        /// Null here means the markup has no due date; otherwise it holds a DateTime, which the
        /// constructor and HandleDueDateAfterOkButtonClick unbox with a cast.
        /// </summary>
        object m_boxedDueDate;              // Intentionally boxed object.  See MarkupData.DueDate member for more info.
        string m_reviewedBy;
        string m_approvedBy;
        string m_template;
        string m_placemarkLocation;
        string m_user1;
        string m_user2;
        string m_user3;
        string m_user4;

        /// <summary>
        /// Set by okButton_Click when name validation fails and read once by HandleDialogClosing to
        /// cancel the pending close; it is reset after each read.
        /// </summary>
        bool m_cancel;
        /// <summary>
        /// When true, the constructor disables the editable controls and okButton_Click closes
        /// without validating or saving anything.
        /// </summary>
        bool m_readonly;

        /// <summary>
        /// One collection of repository user names, shared by the three username text boxes and by
        /// NormalizeAutoCompleteString; it stays empty for read-only markups.
        /// </summary>
        AutoCompleteStringCollection m_usernameAutoCompleteStrings;

        System.ComponentModel.IContainer components;
        Label nameLabel;
        TextBox nameTextBox;
        Label descriptionLabel;
        Button okButton;
        Button cancelButton;
        Label reviewModelLabel;
        TextBox reviewModelTextBox;
        TextBox createdByTextBox;
        Label createdByLabel;
        Label dateCreatedLabel;
        Label statusLabel;
        ComboBox statusComboBox;
        TextBox descriptionTextBox;
        TextBox dateCreatedTextBox;
        Label assignedToLabel;
        TextBox assignedToTextBox;
        Label approvedByLabel;
        TextBox approvedByTextBox;
        ComboBox priorityComboBox;
        Label priorityLabel;
        TextBox fileNameTextBox;
        Label fileNameLabel;
        TemplateComboBox m_templateComboBox;
        DateTimePicker dueDatePicker;
        Label dueDateLabel;
        Label reviewedByLabel;
        TextBox reviewedByTextBox;
        TextBox locationTextBox;
        Label locationLabel;
        Label user1Label;
        Label user2Label;
        Label user3Label;
        Label user4Label;
        /// <summary>
        /// For each of the four user-defined fields, a combo box and a text box share one spot;
        /// SetUpUserDefinedControls shows only one of them depending on whether the config supplies
        /// a value list.
        /// </summary>
        ComboBox user1ComboBox;
        ComboBox user2ComboBox;
        ComboBox user3ComboBox;
        ComboBox user4ComboBox;
        TextBox user1TextBox;
        TextBox user2TextBox;
        TextBox user3TextBox;
        TextBox user4TextBox;

        #region Ctor

        /// <summary>
        /// strName is both the shown name and the key used with strFileName to load the markup.
        /// isActiveModelInOverlay and isReadOnly decide which controls stay editable. Everything is
        /// filled in here, before the window is shown.
        /// </summary>
        public MarkupEditForm (string strFileName, string strName, bool isActiveModelInOverlay, bool isReadOnly)
        {
            InitializeComponent ();

            m_fileName = strFileName;               // used to retrieve markup data in HandleDialogClosing

            m_name = strName;

            // When no markup matches, an empty MarkupData is used so the rest of the constructor
            // still runs and the dialog opens with blank fields.
            MarkupData data = MarkupAddin.GetMarkupData (strFileName, strName);
            if (null == data)
                data = new MarkupData ();
            // Runs before the string properties are copied into the fields; okButton_Click calls
            // Equals on those copies, and a null copy would throw there.
            data.ConvertNullStrings (String.Empty);

            // Because the setting properties are not valid until the window is visible,
            // we store the local copy of the old strings here
            m_description = data.Description;
            m_status = data.Status;
            m_priority = data.Priority;
            m_assignedTo = data.AssignedTo;
            m_boxedDueDate = data.DueDate;
            m_reviewedBy = data.ReviewedBy;
            m_approvedBy = data.ApprovedBy;
            m_cancel = false;
            m_readonly = isReadOnly;
            m_template = data.TemplateName;
            m_placemarkLocation = data.PlacemarkLocationString;
            m_user1 = data.User1;
            m_user2 = data.User2;
            m_user3 = data.User3;
            m_user4 = data.User4;

            // Update the UI
            nameTextBox.Text = strName;
            descriptionTextBox.Text = m_description;
            reviewModelTextBox.Text = data.ReviewedModelName;
            // LastIndexOf returns -1 when there is no backslash, so the +1 gives 0 and the whole
            // string is shown; with "dir\\file" it gives "file".
            fileNameTextBox.Text = strFileName.Substring (strFileName.LastIndexOf ('\\') + 1);     // We don't want to show the full pathname in the UI
            createdByTextBox.Text = data.CreatedBy;
            dateCreatedTextBox.Text = MarkupAddin.FormatUtcToLocal (data.CreatedOn);
            assignedToTextBox.Text = m_assignedTo;
            reviewedByTextBox.Text = m_reviewedBy;
            approvedByTextBox.Text = m_approvedBy;
            locationTextBox.Text = m_placemarkLocation;

            // Deal with a possible null DueDate
            if (null == m_boxedDueDate)
            {
                // The picker still needs a Value, so today's date is used, and the unchecked box
                // records that there is no due date; HandleDueDateAfterOkButtonClick reads Checked
                // back to tell the cases apart.
                dueDatePicker.Value = DateTime.Today;
                dueDatePicker.Checked = false;
            }
            else
            {
                dueDatePicker.Value = (DateTime) m_boxedDueDate;
                dueDatePicker.Checked = true;
            }

            //======= Set up the config driven properties ============
            SetUpMarkupConfigPropertyCombo (statusComboBox, "Status", m_status);
            SetUpMarkupConfigPropertyCombo (priorityComboBox, "Priority", m_priority);

            // Each call relabels the field from the config and sets up the value list or plain
            // text box; a missing config property leaves the three controls as the designer made
            // them.
            SetUpUserDefinedControls (user1Label, user1ComboBox, user1TextBox, "User1", m_user1);
            SetUpUserDefinedControls (user2Label, user2ComboBox, user2TextBox, "User2", m_user2);
            SetUpUserDefinedControls (user3Label, user3ComboBox, user3TextBox, "User3", m_user3);
            SetUpUserDefinedControls (user4Label, user4ComboBox, user4TextBox, "User4", m_user4);

            // Begin all the stuff related to bind to the current list of users.
            m_usernameAutoCompleteStrings = new AutoCompleteStringCollection ();
            if (!isReadOnly)
            {
                // Filling must come before SetUpUsernameAutoComplete, which only attaches the list
                // when it already has at least one entry.
                this.PopulateUsernameAutoCompleteStrings();
                // Now that the list has been created, attach it to the text boxes.
                SetUpUsernameAutoComplete (assignedToTextBox);
                SetUpUsernameAutoComplete (reviewedByTextBox);
                SetUpUsernameAutoComplete (approvedByTextBox);
            }

            // Selects the stored template name in the template combo; okButton_Click later
            // compares the combo's Text with m_template to detect a change.
            m_templateComboBox.SelectTemplate (m_template, true);

            // Finally deal with the case of a read-only markup
            if (m_readonly)
            {
                // Read-only display: every editable control is disabled, while the
                // designer-read-only boxes such as file name, location and creation info need no
                // change.
                nameTextBox.Enabled = false;
                descriptionTextBox.Enabled = false;
                statusComboBox.Enabled = false;
                priorityComboBox.Enabled = false;
                assignedToTextBox.Enabled = false;
                dueDatePicker.Enabled = false;
                reviewedByTextBox.Enabled = false;
                approvedByTextBox.Enabled = false;
                m_templateComboBox.Enabled = false;
                user1ComboBox.Enabled = false;
                user2ComboBox.Enabled = false;
                user3ComboBox.Enabled = false;
                user4ComboBox.Enabled = false;
                user1TextBox.Enabled = false;
                user2TextBox.Enabled = false;
                user3TextBox.Enabled = false;
                user4TextBox.Enabled = false;
            }
            // For non read-only markups
            else
            {
                // For non-active model overlays, only allow changing some properties
                if (! isActiveModelInOverlay || ! MarkupAddin.IsOverlayFileActive (strFileName))
                {
                    // Unless the markup belongs to the active model and its overlay file is
                    // active, name and description are locked while the other fields stay
                    // editable.
                    nameTextBox.Enabled = false;
                    descriptionTextBox.Enabled = false;
                }
            }

            // Hooked here so a failed validation in okButton_Click can stop the close that the OK
            // button's DialogResult would otherwise cause.
            Closing += new System.ComponentModel.CancelEventHandler (HandleDialogClosing);

            // Gives the dialog's help request the expanded values of the two config variables for
            // the help namespace and tag.
            SetHelpInfo (MdlConfigVar.GetExpandedConfigVar ("_USTN_HELPNAMESPACE"), MdlConfigVar.GetExpandedConfigVar ("_USTN_HELPTAG_MARKUP_PROPERTIES"));
        }

        #endregion

        #region Utility Functions

        /// <summary>
        /// Routine to configure various markup properties from the Markup Config file.
        /// </summary>
        /// <param name="comboBox">ComboBox to configure.</param>
        /// <param name="propertyName">Property that the control is attached to.</param>
        /// <param name="currentValue">Existing value for the markup for the property.</param>
        private void SetUpMarkupConfigPropertyCombo (ComboBox comboBox, string propertyName, string currentValue)
        {
            // Looked up by name in MarkupAddin.Config; a null result means the config has no such
            // property, so the combo is left untouched.
            MarkupConfigProperty property = MarkupAddin.Config[propertyName];

            // It is not a problem having a property whose always NULL, but if it does not exist, we are done.
            if (null == property)
                return;

            comboBox.Items.Clear ();
            // Items are cleared first, so a property with zero values leaves an empty combo;
            // SetUpUserDefinedControls uses that same zero count to show the text box instead.
            int count = property.Values.Count;

            // Nothing we can do in this case...
            if (0 == count)
                return;

            // The config values are copied into an array so they can be added to the combo in one
            // AddRange call.
            string[] items = new string[count];
            property.Values.CopyTo (items, 0);

            comboBox.Items.AddRange (items);
            // A stored value missing from the config list is appended so it can still be shown and
            // selected; with values Open and Closed and a stored Deferred, the list becomes Open,
            // Closed, Deferred. An empty value is never appended.
            if(!String.IsNullOrEmpty (currentValue) && comboBox.FindStringExact (currentValue) < 0)
                comboBox.Items.Add (currentValue);

            // Both Text and SelectedText are set to the stored value so the combo opens showing
            // it, whether or not it is an item.
            comboBox.Text = currentValue;
            comboBox.SelectedText = currentValue;
            // Applied last: a constrained property allows only list items (DropDownList),
            // otherwise typing is allowed too (DropDown). This overrides the DropDownList style
            // set in InitializeComponent.
            comboBox.DropDownStyle = property.IsConstrainedToValueList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        }

        /// <summary>
        /// Fills one user-defined field from config: combo values come from
        /// SetUpMarkupConfigPropertyCombo, and a property with no values switches the field to a
        /// free-text box holding currentValue.
        /// </summary>
        private void SetUpUserDefinedControls (Label label, ComboBox comboBox, TextBox textBox, string propertyName, string currentValue)
        {
            MarkupConfigProperty property = MarkupAddin.Config[propertyName];
            if (null == property)
                return;

            // Called even when the count is zero so the combo's items are cleared before it is
            // hidden.
            SetUpMarkupConfigPropertyCombo (comboBox, propertyName, currentValue);
            int count = property.Values.Count;
            bool isNoVals = (0 == count);

            // Exactly one of the two controls is visible, which is the state
            // GetUserDefinedControlText relies on to know where to read the value.
            textBox.Visible = isNoVals;
            comboBox.Visible = !isNoVals;
            if (isNoVals)
                textBox.Text = currentValue;
            // Replaces the designer caption with the config's display label, if it has one.
            ChangeLabel (label, property.DisplayLabel);
        }

        /// <summary>
        /// Sets a label's caption while keeping its right edge fixed; null controls and empty text
        /// leave the label unchanged.
        /// </summary>
        private void ChangeLabel (Label labelControl, string labelText)
        {
            if (null == labelControl || String.IsNullOrEmpty(labelText))
                return;

            // A trailing colon is added to match the other captions, so "Cost" becomes "Cost:" and
            // "Cost:" stays as is.
            if (!labelText.EndsWith(":"))
                labelText += ":";

            // The width is read before the text changes so the difference can be measured
            // afterwards.
            int oldWidth = labelControl.Width;

            labelControl.Text = labelText;

            // Adjust the position to continue right-justifying the label
            labelControl.Left += oldWidth - labelControl.Width;
        }

        /// <summary>
        /// Reads a user-defined field from whichever of its two controls SetUpUserDefinedControls
        /// made visible; the combo is checked first.
        /// </summary>
        private string GetUserDefinedControlText (ComboBox comboBox, TextBox textBox)
        {
            if (comboBox.Visible)
                return comboBox.Text;
            else if (textBox.Visible)
                return textBox.Text;

            // Reached only when neither control is visible, giving an empty value that
            // okButton_Click compares like any other.
            return String.Empty;
        }

        /// <summary>
        /// Internal helper function to build up the list of usernames.
        /// </summary>
        private void PopulateUsernameAutoCompleteStrings ()
        {
            // Repository user names come from MarkupAddin and are added in their given order; an
            // empty list leaves autocomplete off.
            IList<string> usernamesToAutoComplete = MarkupAddin.DocumentRepositoryUsers;
            foreach ( string username in usernamesToAutoComplete )
            {
                m_usernameAutoCompleteStrings.Add ( username );
            }
        }

        private void SetUpUsernameAutoComplete ( TextBox textBox )
        {
            // With no names there is nothing to suggest, so the text box keeps its default
            // autocomplete settings.
            if (m_usernameAutoCompleteStrings.Count > 0)
            {
                // CustomSource makes the box suggest only from the shared collection, and
                // SuggestAppend both shows a drop-down and completes the typed text inline.
                textBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
                textBox.AutoCompleteCustomSource = m_usernameAutoCompleteStrings;
                textBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            }
        }

        /// <summary>
        /// Internal helper function to take strings that have been autocompleted and
        /// make them match the case of their unmanaged strings element in the appropriate
        /// case.  This must be called explictly at the end of each text box control
        /// whose autocompletion behaviors we have replaced.
        /// </summary>
        private string NormalizeAutoCompleteString ( string inString )
        {
            // Linear search over the shared collection; the loop condition stops at the first
            // match, so with duplicate names the earliest one's casing wins.
            int index = -1; // Initialize the lookup to a failure.
            for (int i = 0; i < m_usernameAutoCompleteStrings.Count && -1 == index; ++i)
            {
                // String.Compare is used because it features built-in control over case
                // sensitivity whereas the Equals method does not.
                if (string.Compare( inString, m_usernameAutoCompleteStrings[i], true ) == 0)
                {
                    index = i;
                }
            }
            // If we found the index of a matching item in the string collection strings,
            // we return the correct case, otherwise we just return the string we were
            // handed.
            if (-1 != index)
            {
                // Returns the stored spelling, so "jsmith" becomes "JSmith"; without a match the
                // typed text is returned unchanged.
                return m_usernameAutoCompleteStrings[index];
            }
            return inString;
        }

        #endregion

        #region Form Callbacks

        /// <summary>
        /// Uses m_cancel as a one-shot flag: the close is cancelled only once per failed
        /// validation, then later close attempts go through.
        /// </summary>
        private void HandleDialogClosing (object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Clearing the flag right after reading it keeps an earlier validation failure from
            // blocking the next close after the user corrects the name.
            e.Cancel = m_cancel;
            m_cancel = false;
        }

        /// <summary>
        /// This event handler method normalizes the input into the usernameTextBoxes.
        /// </summary>
        /// <param name="sender">TextBox to process.</param>
        /// <param name="e">Standard event arguments.</param>
        private void usernameTextBox_LostFocus ( object sender, EventArgs e )
        {
            // Wired in InitializeComponent to the assigned-to, reviewed-by and approved-by boxes,
            // so the sender is one of those text boxes.
            TextBox textBox = sender as TextBox;
            // This method will only do anything if the autocomplete list has been set
            // in place for the current TextBox, otherwise the method returns and does
            // nothing.
            textBox.Text = NormalizeAutoCompleteString ( textBox.Text );
        }

        /// <summary>
        /// Function that contains the OK logic.
        /// </summary>
        private void okButton_Click (object sender, EventArgs e)
        {
            // Read-only markups are never saved, so OK only closes the dialog.
            if (m_readonly)
            {
                Close ();
                return;
            }

            // The name is trimmed before it is compared, validated and saved, so a name that
            // differs only by surrounding spaces counts as unchanged.
            string newName = nameTextBox.Text.Trim ();

            // If we are changing the name
            if (!m_name.Equals (newName))
            {
                // Check the validity and the uniqueness of the new name
                if (!MarkupAddin.IsValidMarkupName (newName))
                {
                    // Both checks show an error and set m_cancel so HandleDialogClosing keeps the
                    // dialog open for the user to correct the name; nothing is saved.
                    MessageBox.Show (MarkupManagerAddIn.GetLocalizedString ("ERR_MarkupNotValid"),
                            MarkupManagerAddIn.GetLocalizedString ("STR_Error"), MessageBoxButtons.OK);
                    m_cancel = true;
                    return;
                }
                else if (!MarkupAddin.IsUniqueMarkupName (newName))
                {
                    MessageBox.Show (MarkupManagerAddIn.GetLocalizedString ("ERR_MarkupNotUnique"),
                            MarkupManagerAddIn.GetLocalizedString ("STR_Error"), MessageBoxButtons.OK);
                    m_cancel = true;
                    return;
                }
            }

            // Create a MarkupData that will contain the updated info
            MarkupData data = new MarkupData ();
            // Only properties whose control differs from the stored original are assigned to this
            // fresh MarkupData, and changed records whether any was.
            bool changed = false;

            // Each check compares the control's current text with the value captured in the
            // constructor; Equals is case-sensitive, so a change in casing alone counts as a
            // change.
            if (!m_description.Equals (descriptionTextBox.Text))
            {
                data.Description = descriptionTextBox.Text;
                changed = true;
            }
            if (!m_status.Equals (statusComboBox.Text))
            {
                data.Status = statusComboBox.Text;
                changed = true;
            }
            if (!m_priority.Equals (priorityComboBox.Text))
            {
                data.Priority = priorityComboBox.Text;
                changed = true;
            }
            if (!m_assignedTo.Equals (assignedToTextBox.Text))
            {
                data.AssignedTo = assignedToTextBox.Text;
                changed = true;
            }
            if (!m_reviewedBy.Equals (reviewedByTextBox.Text))
            {
                data.ReviewedBy = reviewedByTextBox.Text;
                changed = true;
            }
            if (!m_approvedBy.Equals (approvedByTextBox.Text))
            {
                data.ApprovedBy = approvedByTextBox.Text;
                changed = true;
            }
            if (!m_template.Equals (m_templateComboBox.Text))
            {
                data.TemplateName = m_templateComboBox.Text;
                changed = true;
            }

            // The due date needs extra handling because the stored value may be null and the
            // picker uses its check box for that; the helper writes into the same data object.
            if (HandleDueDateAfterOkButtonClick (data))
                changed = true;

            // Deal with changes to the user penned fields
            string labelText = GetUserDefinedControlText (user1ComboBox, user1TextBox);
            // User-defined fields are read through GetUserDefinedControlText because the value
            // lives in whichever control is visible.
            if (!m_user1.Equals (labelText))
            {
                data.User1 = labelText;
                changed = true;
            }

            labelText = GetUserDefinedControlText (user2ComboBox, user2TextBox);
            if (!m_user2.Equals (labelText))
            {
                data.User2 = labelText;
                changed = true;
            }

            labelText = GetUserDefinedControlText (user3ComboBox, user3TextBox);
            if (!m_user3.Equals (labelText))
            {
                data.User3 = labelText;
                changed = true;
            }

            labelText = GetUserDefinedControlText (user4ComboBox, user4TextBox);
            if (!m_user4.Equals (labelText))
            {
                data.User4 = labelText;
                changed = true;
            }

            // Rename the markup if needed
            if (!m_name.Equals (newName))
            {
                // Each name is wrapped in double quotes so names with spaces stay single
                // arguments; renaming A to B gives "A" "B".
                string commandString = string.Format ("\"{0}\" \"{1}\"", m_name, newName);
                // The rename runs before the data is saved, and SetMarkupDataUI below is called
                // with newName, so the markup must already have its new name.
                MarkupAddin.CmdRename (commandString);
            }

            // If something changed, update the file
            if (changed)
            {
                bool overlayRefChanged;
                // The file is fetched before saving; if the fetch fails the data is not written,
                // but the manager is still refreshed and the dialog still closes.
                if (MarkupManagerAddIn.FetchFile (m_fileName, false, out overlayRefChanged))
                {
                    // Writes only the fields that were assigned above, under the markup's current
                    // (possibly new) name.
                    MarkupAddin.SetMarkupDataUI (m_fileName, newName, data);

                    // Record the change of overlay reference if needed
                    if (overlayRefChanged)
                        MarkupAddin.AddUpdatedOverlayFileToList (m_fileName);
                }

                // Refresh the Manager
                MarkupManagerAddIn.ShowMainForm (false, false);
            }

            // With m_cancel still false, HandleDialogClosing lets this close go through.
            Close ();
        }

        /// <summary>
        /// Encapsulate the updating of the MarkupData if needed of the DueDate field
        /// </summary>
        /// <param name="data">A MarkupData that will contain the updated info</param>
        /// <returns>Whether the field was changed</returns>
        private bool HandleDueDateAfterOkButtonClick (MarkupData data)
        {
            // Returns true and fills data.DueDate in three cases: a date checked where there was
            // none, a checked date different from the stored one, or an unchecked box where a date
            // existed.
            bool changed = false;
            if (dueDatePicker.Checked)
            {
                // This property is only optionally valid, so the value stored previously might have been null.
                if (null == m_boxedDueDate)
                {
                    // No earlier date existed, so any checked date is new; the stored value cannot
                    // be unboxed here because it is null.
                    data.DueDate = dueDatePicker.Value;
                    changed = true;
                }
                else if (!((DateTime) m_boxedDueDate).Equals (dueDatePicker.Value))
                {
                    data.DueDate = dueDatePicker.Value;
                    changed = true;
                }
            }
            else if (null != m_boxedDueDate)
            {
                // Unchecking the box clears an existing due date by storing MarkupData's null date
                // value; unchecked with no earlier date changes nothing.
                data.DueDate = MarkupData.NullDateTimeValue;
                changed = true;
            }
            return changed;
        }

        #endregion

        #region Designer

        /// <summary>
        /// Disposes the components container when disposing is true, then lets the base adapter
        /// release the rest.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (disposing && null != components)
                components.Dispose ();
            base.Dispose (disposing);
        }

        /// <summary>
        /// Creates every control, applies the localized layout resources and adds the controls to
        /// the form; it must run before the constructor touches any control.
        /// </summary>
        private void InitializeComponent ()
        {
            // The template caption is never used after setup, so it stays a local instead of a
            // field.
            Label templateLabel;
            // Sizes, positions, captions and visibility come from the form's resources via
            // ApplyResources, so the code below only sets names, behavior and event hooks.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (MarkupEditForm));
            nameLabel = new Label ();
            nameTextBox = new TextBox ();
            descriptionLabel = new Label ();
            okButton = new Button ();
            cancelButton = new Button ();
            reviewModelLabel = new Label ();
            reviewModelTextBox = new TextBox ();
            createdByTextBox = new TextBox ();
            createdByLabel = new Label ();
            dateCreatedLabel = new Label ();
            statusLabel = new Label ();
            statusComboBox = new ComboBox ();
            descriptionTextBox = new TextBox ();
            dateCreatedTextBox = new TextBox ();
            assignedToTextBox = new TextBox ();
            assignedToLabel = new Label ();
            approvedByTextBox = new TextBox ();
            approvedByLabel = new Label ();
            priorityComboBox = new ComboBox ();
            priorityLabel = new Label ();
            fileNameTextBox = new TextBox ();
            fileNameLabel = new Label ();
            m_templateComboBox = new TemplateComboBox ();
            dueDatePicker = new DateTimePicker ();
            dueDateLabel = new Label ();
            reviewedByLabel = new Label ();
            reviewedByTextBox = new TextBox ();
            locationTextBox = new TextBox ();
            locationLabel = new Label ();
            user1Label = new Label ();
            user1ComboBox = new ComboBox ();
            user1TextBox = new TextBox ();
            user2Label = new Label ();
            user2ComboBox = new ComboBox ();
            user2TextBox = new TextBox ();
            user3Label = new Label ();
            user3ComboBox = new ComboBox ();
            user3TextBox = new TextBox ();
            user4Label = new Label ();
            user4ComboBox = new ComboBox ();
            user4TextBox = new TextBox ();
            templateLabel = new Label ();
            // Layout is suspended while the controls are set up and resumed at the end to avoid
            // relayout after each change.
            SuspendLayout ();

            // templateLabel
            resources.ApplyResources (templateLabel, "templateLabel");
            templateLabel.Name = "templateLabel";

            // nameLabel
            resources.ApplyResources (nameLabel, "nameLabel");
            nameLabel.Name = "nameLabel";

            // nameTextBox
            resources.ApplyResources (nameTextBox, "nameTextBox");
            nameTextBox.Name = "nameTextBox";

            // descriptionLabel
            resources.ApplyResources (descriptionLabel, "descriptionLabel");
            descriptionLabel.Name = "descriptionLabel";

            // okButton
            resources.ApplyResources (okButton, "okButton");
            // With DialogResult set, clicking OK also closes the dialog; HandleDialogClosing can
            // cancel that close after okButton_Click runs.
            okButton.DialogResult = DialogResult.OK;
            okButton.Name = "okButton";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new EventHandler (okButton_Click);

            // cancelButton
            resources.ApplyResources (cancelButton, "cancelButton");
            // Cancel has no click handler: it just closes with DialogResult.Cancel, so nothing is
            // saved.
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            cancelButton.UseVisualStyleBackColor = true;

            // reviewModelLabel
            resources.ApplyResources (reviewModelLabel, "reviewModelLabel");
            reviewModelLabel.Name = "reviewModelLabel";

            // reviewModelTextBox
            resources.ApplyResources (reviewModelTextBox, "reviewModelTextBox");
            reviewModelTextBox.Name = "reviewModelTextBox";
            // Reviewed model, creator, creation date, file name and location are shown read-only
            // and skipped by Tab, since okButton_Click never saves them.
            reviewModelTextBox.ReadOnly = true;
            reviewModelTextBox.TabStop = false;

            // createdByTextBox
            resources.ApplyResources (createdByTextBox, "createdByTextBox");
            createdByTextBox.Name = "createdByTextBox";
            createdByTextBox.ReadOnly = true;
            createdByTextBox.TabStop = false;

            // createdByLabel
            resources.ApplyResources (createdByLabel, "createdByLabel");
            createdByLabel.Name = "createdByLabel";

            // dateCreatedLabel
            resources.ApplyResources (dateCreatedLabel, "dateCreatedLabel");
            dateCreatedLabel.Name = "dateCreatedLabel";

            // statusLabel
            resources.ApplyResources (statusLabel, "statusLabel");
            statusLabel.Name = "statusLabel";

            // statusComboBox
            statusComboBox.AllowDrop = true;
            // DropDownList is only the default here; SetUpMarkupConfigPropertyCombo switches to
            // DropDown when the config does not constrain the values.
            statusComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            statusComboBox.FormattingEnabled = true;
            resources.ApplyResources (statusComboBox, "statusComboBox");
            statusComboBox.Name = "statusComboBox";

            // descriptionTextBox
            resources.ApplyResources (descriptionTextBox, "descriptionTextBox");
            descriptionTextBox.Name = "descriptionTextBox";

            // dateCreatedTextBox
            resources.ApplyResources (dateCreatedTextBox, "dateCreatedTextBox");
            dateCreatedTextBox.Name = "dateCreatedTextBox";
            dateCreatedTextBox.ReadOnly = true;
            dateCreatedTextBox.TabStop = false;

            // assignedToTextBox
            resources.ApplyResources (assignedToTextBox, "assignedToTextBox");
            assignedToTextBox.Name = "assignedToTextBox";
            // The three username boxes share one LostFocus handler, which fixes the casing of a
            // typed name to match the user list.
            assignedToTextBox.LostFocus += new EventHandler (usernameTextBox_LostFocus);

            // assignedToLabel
            resources.ApplyResources (assignedToLabel, "assignedToLabel");
            assignedToLabel.Name = "assignedToLabel";

            // approvedByTextBox
            resources.ApplyResources (approvedByTextBox, "approvedByTextBox");
            approvedByTextBox.Name = "approvedByTextBox";
            approvedByTextBox.LostFocus += new EventHandler (usernameTextBox_LostFocus);

            // approvedByLabel
            resources.ApplyResources (approvedByLabel, "approvedByLabel");
            approvedByLabel.Name = "approvedByLabel";

            // priorityComboBox
            priorityComboBox.AllowDrop = true;
            priorityComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            priorityComboBox.FormattingEnabled = true;
            resources.ApplyResources (priorityComboBox, "priorityComboBox");
            priorityComboBox.Name = "priorityComboBox";

            // priorityLabel
            resources.ApplyResources (priorityLabel, "priorityLabel");
            priorityLabel.Name = "priorityLabel";

            // fileNameTextBox
            resources.ApplyResources (fileNameTextBox, "fileNameTextBox");
            fileNameTextBox.Name = "fileNameTextBox";
            fileNameTextBox.ReadOnly = true;
            fileNameTextBox.TabStop = false;

            // fileNameLabel
            resources.ApplyResources (fileNameLabel, "fileNameLabel");
            fileNameLabel.Name = "fileNameLabel";

            // m_templateComboBox
            m_templateComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_templateComboBox.FormattingEnabled = true;
            resources.ApplyResources (m_templateComboBox, "m_templateComboBox");
            m_templateComboBox.Name = "m_templateComboBox";

            // dueDatePicker
            dueDatePicker.Format = DateTimePickerFormat.Short;
            resources.ApplyResources (dueDatePicker, "dueDatePicker");
            dueDatePicker.Name = "dueDatePicker";
            // The check box lets the picker express "no due date", which the constructor and
            // HandleDueDateAfterOkButtonClick map to a null stored value.
            dueDatePicker.ShowCheckBox = true;

            // dueDateLabel
            resources.ApplyResources (dueDateLabel, "dueDateLabel");
            dueDateLabel.Name = "dueDateLabel";

            // reviewedByLabel
            resources.ApplyResources (reviewedByLabel, "reviewedByLabel");
            reviewedByLabel.Name = "reviewedByLabel";

            // reviewedByTextBox
            resources.ApplyResources (reviewedByTextBox, "reviewedByTextBox");
            reviewedByTextBox.Name = "reviewedByTextBox";
            reviewedByTextBox.LostFocus += new EventHandler (usernameTextBox_LostFocus);

            // locationTextBox
            resources.ApplyResources (locationTextBox, "locationTextBox");
            locationTextBox.Name = "locationTextBox";
            locationTextBox.ReadOnly = true;
            locationTextBox.TabStop = false;

            // locationLabel
            resources.ApplyResources (locationLabel, "locationLabel");
            locationLabel.Name = "locationLabel";

            // user1Label
            resources.ApplyResources (user1Label, "user1Label");
            user1Label.Name = "user1Label";

            // user1ComboBox
            user1ComboBox.AllowDrop = true;
            // Like status and priority, each user combo starts as DropDownList and may be switched
            // to DropDown by the config setup.
            user1ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            user1ComboBox.FormattingEnabled = true;
            resources.ApplyResources (user1ComboBox, "user1ComboBox");
            user1ComboBox.Name = "user1ComboBox";

            // user1TextBox
            resources.ApplyResources (user1TextBox, "user1TextBox");
            user1TextBox.Name = "user1TextBox";

            // user2Label
            resources.ApplyResources (user2Label, "user2Label");
            user2Label.Name = "user2Label";

            // user2ComboBox
            user2ComboBox.AllowDrop = true;
            user2ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            user2ComboBox.FormattingEnabled = true;
            resources.ApplyResources (user2ComboBox, "user2ComboBox");
            user2ComboBox.Name = "user2ComboBox";

            // user2TextBox
            resources.ApplyResources (user2TextBox, "user2TextBox");
            user2TextBox.Name = "user2TextBox";

            // user3Label
            resources.ApplyResources (user3Label, "user3Label");
            user3Label.Name = "user3Label";

            // user3ComboBox
            user3ComboBox.AllowDrop = true;
            user3ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            user3ComboBox.FormattingEnabled = true;
            resources.ApplyResources (user3ComboBox, "user3ComboBox");
            user3ComboBox.Name = "user3ComboBox";

            // user3TextBox
            resources.ApplyResources (user3TextBox, "user3TextBox");
            user3TextBox.Name = "user3TextBox";

            // user4Label
            resources.ApplyResources (user4Label, "user4Label");
            user4Label.Name = "user4Label";

            // user4ComboBox
            user4ComboBox.AllowDrop = true;
            user4ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            user4ComboBox.FormattingEnabled = true;
            resources.ApplyResources (user4ComboBox, "user4ComboBox");
            user4ComboBox.Name = "user4ComboBox";

            // user4TextBox
            resources.ApplyResources (user4TextBox, "user4TextBox");
            user4TextBox.Name = "user4TextBox";

            // MarkupEditForm
            AcceptButton = okButton;
            resources.ApplyResources (this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            // Together with AcceptButton set just above, Enter triggers OK and Esc triggers
            // Cancel.
            CancelButton = cancelButton;
            // All controls are added directly to the form; each user field's combo box and text
            // box are both added, and only their Visible flags decide which one shows.
            Controls.Add (dueDateLabel);
            Controls.Add (dueDatePicker);
            Controls.Add (templateLabel);
            Controls.Add (m_templateComboBox);
            Controls.Add (fileNameTextBox);
            Controls.Add (fileNameLabel);
            Controls.Add (user4ComboBox);
            Controls.Add (user3ComboBox);
            Controls.Add (user2ComboBox);
            Controls.Add (user1ComboBox);
            Controls.Add (priorityComboBox);
            Controls.Add (priorityLabel);
            Controls.Add (approvedByTextBox);
            Controls.Add (approvedByLabel);
            Controls.Add (user4TextBox);
            Controls.Add (user3TextBox);
            Controls.Add (user2TextBox);
            Controls.Add (user1TextBox);
            Controls.Add (reviewedByTextBox);
            Controls.Add (reviewedByLabel);
            Controls.Add (assignedToTextBox);
            Controls.Add (assignedToLabel);
            Controls.Add (locationTextBox);
            Controls.Add (dateCreatedTextBox);
            Controls.Add (descriptionTextBox);
            Controls.Add (statusComboBox);
            Controls.Add (statusLabel);
            Controls.Add (dateCreatedLabel);
            Controls.Add (createdByTextBox);
            Controls.Add (user4Label);
            Controls.Add (user3Label);
            Controls.Add (user2Label);
            Controls.Add (user1Label);
            Controls.Add (locationLabel);
            Controls.Add (createdByLabel);
            Controls.Add (reviewModelTextBox);
            Controls.Add (reviewModelLabel);
            Controls.Add (cancelButton);
            Controls.Add (okButton);
            Controls.Add (descriptionLabel);
            Controls.Add (nameTextBox);
            Controls.Add (nameLabel);
            // Fixed border, no maximize or minimize box and a hidden size grip keep the dialog at
            // the size set in resources.
            FormBorderStyle = FormBorderStyle.Fixed3D;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MarkupEditForm";
            ShowIcon = false;
            SizeGripStyle = SizeGripStyle.Hide;
            // Resumes layout without an immediate pass, then PerformLayout applies the pending
            // layout once.
            ResumeLayout (false);
            PerformLayout ();
        }

        #endregion
    }
}
