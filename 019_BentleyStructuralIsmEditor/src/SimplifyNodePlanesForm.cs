/*
 * Asks the user for a plane tolerance and a node merging tolerance before node planes are
 * simplified, and returns them as doubles. The caller sets Units and Prompt to fill the labels,
 * shows the form, and reads PlaneTolerance and NodeMergingTolerance once the result is OK.
 * Clicking OK runs both validators, which parse the text boxes and store the values in the fields
 * that the read-only properties return. The form closes only when both checks pass.
 */
namespace Bentley.Structural.Ism.Editor
    {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Form to simplify (query) for user parameters to control node planes simplification.
    /// </summary>
    public partial class SimplifyNodePlanesForm : Form
        {
        #region Data members

        /// <summary>
        /// Set only by the validators, so it stays 0.0 until a parse succeeds, and after a failed
        /// check it can hold a parsed but rejected value such as -1.
        /// </summary>
        double m_planeToleranceDouble;
        double m_nodeMergingToleranceDouble;

        #endregion Data members

        #region Properties

        /// <summary>
        /// Plane tolerance parameter.
        /// </summary>
        public double PlaneTolerance
            {
            // Read this only after the dialog returned OK; otherwise it can hold a stale or
            // rejected value.
            get { return m_planeToleranceDouble; }
            }

        /// <summary>
        /// Node merging tolerance parameter.
        /// </summary>
        public double NodeMergingTolerance
            {
            get { return m_nodeMergingToleranceDouble; }
            }

        /// <summary>
        /// Set units GUI.
        /// </summary>
        public string Units
            {
            set
                {
                // Both tolerances share one unit, so the same text goes to each label.
                m_unitsLabel1.Text = value;
                m_unitsLabel2.Text = value;
                }
            }


        /// <summary>
        /// Introducing prompt.
        /// </summary>
        public string Prompt
            {
            set
                {
                m_prompt.Text = value;
                }
            }

        #endregion Properties

        #region Construction

        /// <summary>
        /// Constructor to set up form window.
        /// </summary>
        public SimplifyNodePlanesForm ()
            {
            InitializeComponent();
            }

        #endregion Construction

        #region Form Cleanup

        /// <summary>
        /// Standard Clean up GUI routine by Microsoft .
        /// </summary>
        protected override void Dispose (bool disposing)
            {
            if (disposing && (components != null))
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        #endregion Form Cleanup

        #region Parameter Validaters

        /// <summary>
        /// Plane tolerance validator.
        /// </summary>
        protected  bool ValidatePlaneTolerance ()
            {
                try
                {
                m_planeToleranceDouble         = double.Parse(m_planeToleranceTextBox.Text);

                // Zero is rejected here, unlike in the node merging check: "0" fails and "0.001"
                // passes.
                if (m_planeToleranceDouble <= 0.0)
                    {
                    System.Windows.Forms.MessageBox.Show(LocalizedStrings.PlaneToleranceMustBePositive);
                    return false;
                    }
                return true ;
                }
            catch (System.Exception)
                {
                // Any parse failure, such as empty text or "abc", lands here; double.Parse follows
                // the current culture, so the accepted decimal separator depends on it.
                System.Windows.Forms.MessageBox.Show(LocalizedStrings.PlaneToleranceMustBeNumber);
                return false;
                }
            }


        /// <summary>
        /// Node Merging tolerance validator.
        /// </summary>
        protected  bool ValidateNodeMergingTolerance ()
            {
                try
                {
                m_nodeMergingToleranceDouble = double.Parse(m_nodeMergingToleranceTextBox.Text);
                // Zero is allowed here, so "0" passes and "-0.5" fails.
                if (m_nodeMergingToleranceDouble < 0.0)
                    {
                    System.Windows.Forms.MessageBox.Show(LocalizedStrings.NodeMergingToleranceMustBeNonNegative);
                    return false;
                    }
                return true ;
                }
            catch (System.Exception)
                {
                System.Windows.Forms.MessageBox.Show(LocalizedStrings.NodeMergingToleranceMustBeNumber);
                return false;
                }
            }


        /// <summary>
        /// Validate all criteria from tolerance.
        /// </summary>
        bool ValidateAll    ()
            {
            // The && short-circuits, so a bad plane tolerance shows a single message and the node
            // merging box is not parsed at all.
            return ValidatePlaneTolerance() && ValidateNodeMergingTolerance();
            }


        #endregion Parameter Validaters


        #region Event handlers

        /// <summary>
        /// Event handler to Simplify Plane Generation.
        /// </summary>
        void OkButton_Click(object sender, EventArgs e)
            {
            if (ValidateAll())
                {
                DialogResult = DialogResult.OK;
                Close();
                }
            else
                {
                // The OK button's own DialogResult has already set the form's result to OK before
                // this handler runs. Resetting it to None keeps the modal dialog open so the user
                // can correct the input.
                DialogResult = DialogResult.None;
                }
            }


        #endregion Event handlers
        }
    }
