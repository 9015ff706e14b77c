/*
 * Runs a dialog where the user picks up to four sort properties, each with an ascending or
 * descending direction, for the query held by an AUIQueryBuilder. The constructor fills the four
 * combo boxes from the properties common to the builder's classes, then preloads them from the
 * query's existing OrderBy criterion. The combo boxes cascade: a "None" slot forces every later
 * slot to "None" and disables their group boxes. OK rejects repeated properties before closing,
 * and SortOrder reads the chosen slots back as a new criterion. For non-class searches the header
 * link lets the user change the classes, which rebuilds the property lists and keeps any
 * selections that still apply.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.EC.AbstractUI;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.UI;
using Bentley.UI.Attributes;

namespace Bentley.EC.Controls
    {
    [DialogInformationAttribute ( OpenKeyin = "NEEDSWORK_OPENKEYIN", CloseKeyin = "", EnglishTitle = "EC Query Order By", FeatureTrackingId = "b9169875-3aa8-11e4-bf74-6894231a2840", SourceFile = "$Source: ecservices/controls/query/OrderByForm.cs $" )]
    internal partial class OrderByForm : Form
        {
        /// <summary>
        /// Shared by the constructor, the class picker and UpdateProperties. Header_LinkClicked
        /// replaces its Classes, which changes the properties offered here.
        /// </summary>
        private AUIQueryBuilder m_queryBuilder;
        /// <summary>
        /// Not used by this form's own logic. It is only handed on to SelectClassesForm when the
        /// header link is clicked.
        /// </summary>
        private bool m_allowNoSelectedProperties;

        public OrderByForm ( AUIQueryBuilder queryBuilder )
            {
            if ( queryBuilder == null )
                {
                throw new ArgumentNullException ( "queryBuilder" );
                }

            InitializeComponent ();
            m_queryBuilder = queryBuilder;
            // The current cursor is saved so it can be restored after the property lists are built
            // and the criteria are loaded.
            Cursor cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            if ( m_queryBuilder.SearchType == SearchType.Class )
                {
                m_headerPanel.Text = LocalizedStrings.SortByForm_Label;
                // An empty link area leaves nothing to click, so single-class searches cannot change
                // classes.
                m_headerPanel.LinkLabel.LinkArea = new LinkArea ( 0, 0 );
                }
            else
                {
                // The lower-case items word is formatted into the header text and then searched
                // for, so that only that span becomes the clickable link. If it is not found, the
                // link area keeps its designer value.
                m_headerPanel.Text = string.Format ( System.Globalization.CultureInfo.CurrentCulture, LocalizedStrings.SortByForm_LabelItems_MainString, LocalizedStrings.ItemsString_Lower );
                int idx = m_headerPanel.Text.IndexOf ( LocalizedStrings.ItemsString_Lower, StringComparison.CurrentCulture );
                if ( -1 < idx )
                    {
                    m_headerPanel.LinkLabel.LinkArea = new LinkArea ( idx, LocalizedStrings.ItemsString_Lower.Length );
                    }
                }

            // This must run before the criteria are preloaded, because selecting a property needs
            // the combo box items to exist already.
            UpdateProperties ();

            // Only the first four criterion items are shown. With a Count of 2, slots 1 and 2 are
            // filled and slots 3 and 4 stay at their defaults. Any item past the fourth is
            // ignored.
            OrderByCriterion oByCriterion = m_queryBuilder.Query.OrderBy;
            if ( 0 < oByCriterion.Count )
                {
                SelectProperty ( m_comboBox1, m_radioButtonAsc1, m_radioButtonDesc1, oByCriterion.GetAt ( 0 ) );
                }

            if ( 1 < oByCriterion.Count )
                {
                SelectProperty ( m_comboBox2, m_radioButtonAsc2, m_radioButtonDesc2, oByCriterion.GetAt ( 1 ) );
                }

            if ( 2 < oByCriterion.Count )
                {
                SelectProperty ( m_comboBox3, m_radioButtonAsc3, m_radioButtonDesc3, oByCriterion.GetAt ( 2 ) );
                }

            if ( 3 < oByCriterion.Count )
                {
                SelectProperty ( m_comboBox4, m_radioButtonAsc4, m_radioButtonDesc4, oByCriterion.GetAt ( 3 ) );
                }

            Cursor.Current = cursor;

            // Attempt undocked feature usage tracking
            Bentley.UI.Attributes.DialogInformation.FeatureTrackOpen ( this );
            }

        public OrderByCriterion SortOrder
            {
            get
                {
                // Each call builds a fresh criterion in slot order and skips slots whose selection
                // is null ("None"). For example, slot 1 set to Name ascending, slot 2 to Date
                // descending and the rest None gives two items: Name ascending, then Date
                // descending.
                OrderByCriterion oByCriterion = new OrderByCriterion ();

                IECProperty ecProperty = m_comboBox1.SelectedProperty;
                if ( ecProperty != null )
                    {
                    oByCriterion.Add ( new OrderByItem ( ecProperty.Name, m_radioButtonAsc1.Checked ) );
                    }

                ecProperty = m_comboBox2.SelectedProperty;
                if ( ecProperty != null )
                    {
                    oByCriterion.Add ( new OrderByItem ( ecProperty.Name, m_radioButtonAsc2.Checked ) );
                    }

                ecProperty = m_comboBox3.SelectedProperty;
                if ( ecProperty != null )
                    {
                    oByCriterion.Add ( new OrderByItem ( ecProperty.Name, m_radioButtonAsc3.Checked ) );
                    }

                ecProperty = m_comboBox4.SelectedProperty;
                if ( ecProperty != null )
                    {
                    oByCriterion.Add ( new OrderByItem ( ecProperty.Name, m_radioButtonAsc4.Checked ) );
                    }

                return oByCriterion;
                }
            set
                {
                // Only slots covered by value are changed, so slots beyond value.Count keep their
                // current selection. EnableControls then applies the None cascade and the group
                // enabling.
                if ( 0 < value.Count )
                    {
                    SelectProperty ( m_comboBox1, m_radioButtonAsc1, m_radioButtonDesc1, value.GetAt ( 0 ) );
                    }

                if ( 1 < value.Count )
                    {
                    SelectProperty ( m_comboBox2, m_radioButtonAsc2, m_radioButtonDesc2, value.GetAt ( 1 ) );
                    }

                if ( 2 < value.Count )
                    {
                    SelectProperty ( m_comboBox3, m_radioButtonAsc3, m_radioButtonDesc3, value.GetAt ( 2 ) );
                    }

                if ( 3 < value.Count )
                    {
                    SelectProperty ( m_comboBox4, m_radioButtonAsc4, m_radioButtonDesc4, value.GetAt ( 3 ) );
                    }

                EnableControls ();
                }
            }

        public bool AllowNoSelectedProperties
            {
            get { return m_allowNoSelectedProperties; }
            set { m_allowNoSelectedProperties = value; }
            }


        /// <summary>
        /// Wired to SelectionChangeCommitted on all four combo boxes, so it runs when the user
        /// commits a choice, not when code sets the selection.
        /// </summary>
        private void ComboBox_SelectedIndexChanged ( object sender, EventArgs e )
            {
            EnableControls ();
            }

        private void buttonOK_Click ( object sender, EventArgs e )
            {
            // Verify that all selected properties are unique.
            IECProperty ecProperty1 = m_comboBox1.SelectedProperty;
            IECProperty ecProperty2 = m_comboBox2.SelectedProperty;
            IECProperty ecProperty3 = m_comboBox3.SelectedProperty;
            IECProperty ecProperty4 = m_comboBox4.SelectedProperty;

            // Null slots are never treated as duplicates. Properties are compared with ==, which
            // on interface references compares object identity. The first clash found is reported
            // and the dialog stays open.
            if ( ecProperty2 != null && ecProperty2 == ecProperty1 )
                {
                ReportError ( ecProperty2 );
                return;
                }

            if ( ecProperty3 != null )
                {
                if ( ecProperty3 == ecProperty2 || ecProperty3 == ecProperty1 )
                    {
                    ReportError ( ecProperty3 );
                    return;
                    }
                }

            if ( ecProperty4 != null )
                {
                if ( ecProperty4 == ecProperty3 || ecProperty4 == ecProperty2 || ecProperty4 == ecProperty1 )
                    {
                    ReportError ( ecProperty4 );
                    return;
                    }
                }

            // OK closes with DialogResult.OK only after every check passes. The Cancel button gets
            // DialogResult.Cancel from its designer setting.
            DialogResult = DialogResult.OK;
            Close ();
            }

        private void Header_LinkClicked ( object sender, LinkLabelLinkClickedEventArgs e )
            {
            // Every potential class is offered, and it starts checked only if the builder already
            // contains it. Cancelling leaves the builder's classes and the property lists
            // unchanged.
            SelectClassesForm selectClassesDialog = new SelectClassesForm ( m_queryBuilder );
            selectClassesDialog.AllowNoSelectedProperties = AllowNoSelectedProperties;
            foreach ( IECClass ecClass in m_queryBuilder.GetPotentialClasses () )
                {
                bool contains = ECClassHelper.Contains ( m_queryBuilder.Classes, ecClass );
                selectClassesDialog.AddClass ( ecClass, contains );
                }

            if ( selectClassesDialog.ShowDialog () == DialogResult.Cancel )
                {
                return;
                }

            m_queryBuilder.Classes = selectClassesDialog.CheckedClasses;

            UpdateProperties ();
            }

        private void UpdateProperties ()
            {
            // The current selections are captured first because Items.Clear drops them. Each one
            // is restored afterwards only if the new common-property list still contains a
            // property with the same name.
            IList<IECProperty> commonProperties = ECClassHelper.GetCommonProperties ( m_queryBuilder.Classes);
            IECProperty ecProperty1 = m_comboBox1.SelectedProperty;
            IECProperty ecProperty2 = m_comboBox2.SelectedProperty;
            IECProperty ecProperty3 = m_comboBox3.SelectedProperty;
            IECProperty ecProperty4 = m_comboBox4.SelectedProperty;

            foreach ( ComboBox comboBox in new ComboBox[] { m_comboBox1, m_comboBox2, m_comboBox3, m_comboBox4 } )
                {
                comboBox.Items.Clear ();
                // Index 0 is always the "None" entry. EnableControls relies on SelectedIndex 0
                // meaning "None".
                comboBox.Items.Add ( new PropertyItem ( LocalizedStrings.SortByForm_None ) );
                foreach ( IECProperty ecProperty in commonProperties )
                    {
                    // Properties that ECPropertyPane reports as hidden are left out of every list.
                    if ( ECPropertyPane.IsHidden ( ecProperty ) )
                        {
                        continue;
                        }

                    // The image index starts at 1 and becomes 0 for string primitives, 2 for
                    // DateTime primitives, 3 for arrays and 4 for class-typed properties.
                    // PropertyFirst searches add 5, so a DateTime property there gets 7.
                    int imageIndex = 1;
                    if ( ecProperty.Type is IECPrimitiveType )
                        {
                        if ( ((IECPrimitiveType) ecProperty.Type).NativeCLRType == typeof ( DateTime ) )
                            {
                            imageIndex = 2;
                            }
                        else if ( ((IECPrimitiveType) ecProperty.Type).NativeCLRType == typeof ( string ) )
                            {
                            imageIndex = 0;
                            }
                        }
                    else if ( ecProperty.Type is IECArrayType )
                        {
                        imageIndex = 3;
                        }
                    else if ( ecProperty.Type is IECClass )
                        {
                        imageIndex = 4;
                        }

                    if ( m_queryBuilder.SearchType == SearchType.PropertyFirst )
                        {
                        imageIndex += 5;
                        }

                    comboBox.Items.Add ( new PropertyItem ( ecProperty, imageIndex ) );
                    }
                }

            SelectProperty ( m_comboBox1, ecProperty1 );
            SelectProperty ( m_comboBox2, ecProperty2 );
            SelectProperty ( m_comboBox3, ecProperty3 );
            SelectProperty ( m_comboBox4, ecProperty4 );
            }

        private void ReportError ( IECProperty property )
            {
            string title = LocalizedStrings.QueryForm_Title;
            // The message is built from the clashing property's display label, not its internal
            // name.
            string message = String.Format ( LocalizedStrings.SortByForm_Error, property.DisplayLabel );
            Bentley.UI.Controls.WinForms.RightToLeftAwareMessageBox.Show ( this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Information );
            }

        /// <summary>
        /// The cascade runs in slot order so that one "None" spreads down the chain. If slot 1 is
        /// None, slot 2 is set to 0, which then sets slot 3, which then sets slot 4. Group box 1 is
        /// never disabled here.
        /// </summary>
        private void EnableControls ()
            {
            // Set selection to "None" if the previous selection is set to "None".
            if ( m_comboBox1.SelectedIndex == 0 )
                {
                m_comboBox2.SelectedIndex = 0;
                }

            if ( m_comboBox2.SelectedIndex == 0 )
                {
                m_comboBox3.SelectedIndex = 0;
                }

            if ( m_comboBox3.SelectedIndex == 0 )
                {
                m_comboBox4.SelectedIndex = 0;
                }

            m_groupBox2.Enabled = m_comboBox1.SelectedIndex > 0;
            m_groupBox3.Enabled = m_comboBox2.SelectedIndex > 0;
            m_groupBox4.Enabled = m_comboBox3.SelectedIndex > 0;
            }

        /// <summary>
        /// The property is chosen through the combo box's Select with the item's PropertyAccessor,
        /// and the radio button matching SortAscending is checked. Checking one radio button in a
        /// group unchecks its partner.
        /// </summary>
        private void SelectProperty ( IECPropertyComboBox comboBox, RadioButton radioButtonAsc, RadioButton radioButtonDesc, OrderByItem orderItem )
            {
            comboBox.Select ( orderItem.PropertyAccessor );

            if ( orderItem.SortAscending )
                {
                radioButtonAsc.Checked = true;
                }
            else
                {
                radioButtonDesc.Checked = true;
                }
            }

        /// <summary>
        /// Restores a previously chosen property when a same-named one is still listed; otherwise
        /// the slot is cleared to null.
        /// </summary>
        private void SelectProperty ( IECPropertyComboBox comboBox, IECProperty property )
            {
            if ( property != null && Contains ( comboBox, property ) )
                {
                comboBox.SelectedProperty = property;
                }
            else
                {
                comboBox.SelectedProperty = null;
                }
            }

        /// <summary>
        /// Matches by Name rather than by object identity, so a same-named property from a newly
        /// loaded class counts as present. The "None" item has a null Property and is skipped. On a
        /// match this also sets the combo box's SelectedProperty before returning true.
        /// </summary>
        private bool Contains ( IECPropertyComboBox comboBox, IECProperty property )
            {
            foreach ( PropertyItem item in comboBox.Items )
                {
                if ( item.Property != null && item.Property.Name == property.Name )
                    {
                    comboBox.SelectedProperty = property;
                    return true;
                    }
                }

            return false;
            }
        }
    }
