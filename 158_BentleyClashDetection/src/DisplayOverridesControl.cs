/*
 * Edits the color and transparency display overrides for the two elements of an interference,
 * working on either the clearance or the hard set of ViewerState values, chosen once by the
 * InterferenceType passed in. InitializeComponent builds a two-column, four-row grid of label and
 * picker pairs, loads each picker from its ViewerState value, and then stores backups of those
 * values. Each picker's change handler writes its new value straight back to ViewerState, so edits
 * take effect at once. CancelChanges writes the backups back to undo them.
 */
using System;

using System.Windows.Forms;
using System.Drawing;

using Bentley.MicroStation.WinForms.Controls;
using Bentley.Internal.MicroStation.Elements;

namespace Bentley.ClashDetection
    {
    /// <summary>
    ///  This control provides editing for the color and transparency assigned to interfering elements.
    /// </summary>
    internal class DisplayOverridesControl : ItemCreator, IClashDisplaySettings
        {
        private ViewerState             m_viewerState;
        /// <summary>
        /// Fixed at construction; every read and write below branches on it to pick the Clearance
        /// or Hard values, so one instance never touches the other set.
        /// </summary>
        private InterferenceType        m_interferenceType;

        private System.ComponentModel.IContainer components;

        private ColorPickerPopup            m_cppA;
        private ColorPickerPopup            m_cppB;
        private TransparencyPickerPopup     m_tppA;
        private TransparencyPickerPopup     m_tppB;

        /// <summary> Cache these values incase we need to cancel the settings changes on the dialog. </summary>
        private ElementColor                m_backupColorA;
        private ElementColor                m_backupColorB;
        /// <summary>
        /// Filled at the end of InitializeComponent, after the pickers hold their ViewerState
        /// values, so they match the state at the time the control was built.
        /// </summary>
        private int                         m_backupTransparencyA;
        private int                         m_backupTransparencyB;

        /// <summary>
        /// Constructor for the display overrides control.
        /// </summary>
        public DisplayOverridesControl(ViewerState vs, InterferenceType it)
            {
            m_viewerState = vs;
            m_interferenceType = it;
            // InitializeComponent reads m_viewerState and m_interferenceType, so both must be
            // assigned before this call.
            InitializeComponent();
            }

        /// <summary>
        ///  Clean up on destruction.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        /// <summary>
        ///  Configure everything for the control here.
        /// </summary>
        private void InitializeComponent()
            {
            this.SuspendLayout();

            this.Dock = DockStyle.Top;
            this.AutoSize = true;                

            this.ColumnCount = 2;
            this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));

            this.RowCount = 4;
            this.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            this.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            this.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            this.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            
            // Color controls
            Label lblColor = this.CreateLabel("Label_ElementAColor");                   
            this.Controls.Add(lblColor, 0, 0);
            
            m_cppA = CreateColorPicker();
            Color colorA;
            if (m_interferenceType == InterferenceType.Clearance) colorA = (System.Drawing.Color)m_viewerState.ClearanceColorA.GetValue();
            else                                                  colorA = (System.Drawing.Color)m_viewerState.HardColorA.GetValue();
            m_cppA.SelectedValue = new ElementColor(colorA.R, colorA.G, colorA.B);
            
            m_cppA.SelectedValue.ShowByLevelButton = false;
            m_cppA.SelectedValueChanged           += new System.EventHandler(ColorPickerA_SelectedValueChanged);
            m_cppA.TabStop                         = false;
            this.Controls.Add(m_cppA, 1, 0);

            // Transparency controls
            Label lblTrans = this.CreateLabel("Label_ElementATransparency");
            this.Controls.Add(lblTrans, 0, 1);    
            
            m_tppA = CreateTransparencyPicker();
            if (m_interferenceType == InterferenceType.Clearance) m_tppA.SelectedValue = (int)m_viewerState.ClearanceTransparencyA.GetValue();
            else                                                  m_tppA.SelectedValue = (int)m_viewerState.HardTransparencyA.GetValue();
            
            m_tppA.SelectedValueChanged += new System.EventHandler(TransPickerA_SelectedValueChanged);
            m_tppA.TabStop               = false;
            this.Controls.Add(m_tppA, 1, 1); 

            // Color controls
            Label lblColorB = this.CreateLabel("Label_ElementBColor");
            this.Controls.Add(lblColorB, 0, 2);

            m_cppB = CreateColorPicker();
            Color colorB;
            if (m_interferenceType == InterferenceType.Clearance) colorB = (System.Drawing.Color)m_viewerState.ClearanceColorB.GetValue();
            else                                                  colorB = (System.Drawing.Color)m_viewerState.HardColorB.GetValue();
            m_cppB.SelectedValue = new ElementColor(colorB.R, colorB.G, colorB.B);
            
            m_cppB.SelectedValue.ShowByLevelButton = false;
            m_cppB.SelectedValueChanged           += new System.EventHandler(ColorPickerB_SelectedValueChanged);
            m_cppB.TabStop                         = false;
            this.Controls.Add(m_cppB, 1, 2);

            // Transparency controls
            Label lblTransB = this.CreateLabel("Label_ElementBTransparency");
            this.Controls.Add(lblTransB, 0, 3);

            m_tppB = CreateTransparencyPicker();
            if (m_interferenceType == InterferenceType.Clearance) m_tppB.SelectedValue = (int)m_viewerState.ClearanceTransparencyB.GetValue();
            else                                                  m_tppB.SelectedValue = (int)m_viewerState.HardTransparencyB.GetValue();
            
            m_tppB.SelectedValueChanged += new System.EventHandler(TransPickerB_SelectedValueChanged);
            m_tppB.TabStop               = false;
            this.Controls.Add(m_tppB, 1, 3); 

            // For cancelling out if needed...
            m_backupColorA        = m_cppA.SelectedValue;
            m_backupColorB        = m_cppB.SelectedValue;
            m_backupTransparencyA = m_tppA.SelectedValue;
            m_backupTransparencyB = m_tppB.SelectedValue;

            this.ResumeLayout(false);
            }     

        #region Event Handlers

        /// <summary>
        /// Event handler for the color picker (element a).
        /// </summary>
        private void ColorPickerA_SelectedValueChanged(object sender, EventArgs e)
            {
            // ConvertColor fills c from the picker's ElementColor, reversing the R, G, B
            // construction used when the picker was loaded.
            Color c = new Color();
            ColorUtility.ConvertColor(out c, m_cppA.SelectedValue);

            // Both branches store the same converted color; only the target value differs.
            if (m_interferenceType == InterferenceType.Clearance) m_viewerState.ClearanceColorA.SetValue(c);
            else                                                  m_viewerState.HardColorA.SetValue(c);
            }

        /// <summary>
        /// Event handler for the color picker (element b).
        /// </summary>
        private void ColorPickerB_SelectedValueChanged(object sender, EventArgs e)
            {
            // Same conversion as the element A handler, but reading the element B picker.
            Color c = new Color();
            ColorUtility.ConvertColor(out c, m_cppB.SelectedValue);

            if (m_interferenceType == InterferenceType.Clearance) m_viewerState.ClearanceColorB.SetValue(c);
            else                                                  m_viewerState.HardColorB.SetValue(c);
            }

        /// <summary>
        /// Event handler for the transparency picker (element a).
        /// </summary>
        private void TransPickerA_SelectedValueChanged(object sender, EventArgs e)
            {
            // Passes the picker's integer straight through, matching the int cast used when
            // InitializeComponent loaded it.
            if (m_interferenceType == InterferenceType.Clearance) m_viewerState.ClearanceTransparencyA.SetValue(m_tppA.SelectedValue);
            else                                                  m_viewerState.HardTransparencyA.SetValue(m_tppA.SelectedValue);
            }

        /// <summary>
        /// Event handler for the transparency picker (element b).
        /// </summary>
        private void TransPickerB_SelectedValueChanged(object sender, EventArgs e)
            {
            // Mirrors the element A handler for the element B picker and values.
            if (m_interferenceType == InterferenceType.Clearance) m_viewerState.ClearanceTransparencyB.SetValue(m_tppB.SelectedValue);
            else                                                  m_viewerState.HardTransparencyB.SetValue(m_tppB.SelectedValue);
            }

        #endregion

        #region IClashDisplaySettings Members

        /// <summary>
        /// This method reverts all the color and transparency settings back to what they were before the user clicked the options button.
        /// </summary>
        public void CancelChanges()
	        {
            // The backups are ElementColor values, so they are converted to System.Drawing.Color
            // before being stored, just as the change handlers do.
            Color c = new Color(); ColorUtility.ConvertColor(out c, m_backupColorA);
            Color d = new Color(); ColorUtility.ConvertColor(out d, m_backupColorB);

            // Only the set that m_interferenceType selects is restored. The other set is left as
            // it is, because this control never edits it.
            if (m_interferenceType == InterferenceType.Clearance)
                {
                m_viewerState.ClearanceColorA.SetValue(c);
                m_viewerState.ClearanceColorB.SetValue(d);
                m_viewerState.ClearanceTransparencyA.SetValue(m_backupTransparencyA);
                m_viewerState.ClearanceTransparencyB.SetValue(m_backupTransparencyB);
                }
            else
                {
                m_viewerState.HardColorA.SetValue(c);
                m_viewerState.HardColorB.SetValue(d);
                m_viewerState.HardTransparencyA.SetValue(m_backupTransparencyA);
                m_viewerState.HardTransparencyB.SetValue(m_backupTransparencyB);
                }
        }
        #endregion
        }
	}
