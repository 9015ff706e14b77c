/*
 * Exposes the query options dialog's controls as typed properties. A caller sets starting values
 * before showing the form and reads the user's choices back after the OK or Cancel button closes
 * it with DialogResult.OK or Cancel. Each property reads or writes its control directly, so the
 * form keeps no separate state.
 */
using System.Windows.Forms;
using Bentley.UI.Attributes;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Form to present Query options.
    /// </summary>
    [DialogInformation
        (
        OpenKeyin = "NEEDSWORK_OPENKEYIN",
        CloseKeyin = "",
        EnglishTitle = "EC Query Options",
        FeatureTrackingId = "b9136425-3aa8-11e4-b3e8-6894231a2840",
        SourceFile = "$Source: ecservices/controls/query/OptionsForm.cs $"
        )]
    internal partial class OptionsForm : Form
        {

        public OptionsForm ()
            {
            // Must run first, because every property below dereferences the controls this creates.
            InitializeComponent();
            DialogInformation.FeatureTrackOpen(this);   // track the usage of this dialog
            }

        /// <summary>
        /// Starts false, since the designer never checks this box.
        /// </summary>
        public bool IsQueryCaseSensitive
            {
            get
                {
                return m_checkBoxCaseSensitive.Checked;
                }
            set
                {
                m_checkBoxCaseSensitive.Checked = value;
                }
            }

        /// <summary>
        /// The two radio buttons share one group box, so only one of them is checked at a time;
        /// whenever And is unchecked, the getter reports OR.
        /// </summary>
        public Bentley.EC.Persistence.Query.LogicalOperator DefaultLogicalOperator
            {
            get
                {
                if (m_radioButtonAnd.Checked)
                    return Bentley.EC.Persistence.Query.LogicalOperator.AND;
                else
                    return Bentley.EC.Persistence.Query.LogicalOperator.OR;
                }
            set
                {
                // Any value other than AND checks Or, and checking one radio button clears the
                // other.
                if (Bentley.EC.Persistence.Query.LogicalOperator.AND == value)
                    m_radioButtonAnd.Checked = true;
                else
                    m_radioButtonOr.Checked = true;
                }
            }

        public bool ShowClassesThatHaveInstances
            {
            get
                {
                return m_checkBoxShowClassesWithInstances.Checked;
                }
            set
                {
                m_checkBoxShowClassesWithInstances.Checked = value;
                }
            }
        public bool ShowHiddenComponentTypes
            {
            get
                {
                return m_checkBoxShowHiddenComponentTypes.Checked;
                }
            set
                {
                m_checkBoxShowHiddenComponentTypes.Checked = value;
                }
            }

        /// <summary>
        /// Disabling only greys out the box; ShowClassesThatHaveInstances still returns its Checked
        /// value.
        /// </summary>
        public bool ShowClassesWithInstancesEnabled
            {
            get
                {
                return m_checkBoxShowClassesWithInstances.Enabled;
                }
            set
                {
                m_checkBoxShowClassesWithInstances.Enabled = value;
                }
            }

        }

    }
