/*
 * Edits the point-cloud display overrides held in the shared ViewerState: a color override
 * checkbox with a color picker, a transparency picker, and a line weight picker.
 * InitializeComponent reads the current values into backup fields and uses them to fill the
 * pickers. Each handler writes its new value to ViewerState immediately, and CancelChanges writes
 * the backups back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MSElementColor = Bentley.Internal.MicroStation.Elements.ElementColor;
using Bentley.Internal.MicroStation.Elements;


namespace Bentley.ClashDetection
    {
    internal class PointcloudDisplayOverridesControl : ItemCreator, IClashDisplaySettings
        {
        /// <summary>
        /// Must be set before InitializeComponent runs, because that method reads every starting
        /// value from it.
        /// </summary>
        private ViewerState m_viewerState;

        private System.ComponentModel.IContainer components;
        private Bentley.MicroStation.WinForms.Controls.ColorPickerPopup m_cpp;
        private Bentley.MicroStation.WinForms.Controls.LineWeightPickerPopup m_wpp;
        private Bentley.MicroStation.WinForms.Controls.TransparencyPickerPopup m_tpp;

        /// <summary>
        /// Captured once in InitializeComponent. The color is rebuilt from the R, G and B channels
        /// of the stored System.Drawing.Color.
        /// </summary>
        private MSElementColor m_backupNoColor;
        private int m_backupTransparency;
        private int m_backupWeight;
        private bool m_backupNoColorEnabled;

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="vs">The viewer state</param>
        public PointcloudDisplayOverridesControl(ViewerState vs)
            {
            m_viewerState = vs;
            InitializeComponent();
            }

        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))    // clean up any resources being used
                components.Dispose();
            base.Dispose(disposing);
            }

        #region Component Designer generated code

        /// <summary>
        /// This method is required for Windows.Forms Designer support - do not
        /// modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
            {
            this.SuspendLayout();

            this.Dock = DockStyle.Top;
            this.AutoSize = true;

            this.ColumnCount = 2;
            this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));

            this.RowCount = 5;
            this.RowStyles.Add(new RowStyle(SizeType.Absolute, 20));
            this.RowStyles.Add(new RowStyle(SizeType.Absolute, 25));
            this.RowStyles.Add(new RowStyle(SizeType.Absolute, 25));
            this.RowStyles.Add(new RowStyle(SizeType.Absolute, 20));
            this.RowStyles.Add(new RowStyle(SizeType.Absolute, 25));

            Label label = CreateLabel("Label_NonClashingPoints");
            this.Controls.Add(label, 0, 0);

            m_backupNoColorEnabled = (bool)m_viewerState.PointCloudNoClashColorEnabled.GetValue();
            System.Drawing.Color color = (System.Drawing.Color)m_viewerState.PointCloudNoClashColor.GetValue();
            m_backupNoColor = new MSElementColor(color.R, color.G, color.B);
            m_backupTransparency = (int)m_viewerState.PointCloudNoClashTransparency.GetValue();
            m_backupWeight = (int)m_viewerState.PointCloudClashWeight.GetValue();

            CheckBox checkbox = CreateCheckBox("CheckBox_OverrideColor");
            checkbox.Checked = m_backupNoColorEnabled;
            checkbox.CheckStateChanged += new System.EventHandler(this.OverrideColor_CheckStateChanged);
            int padding = 15;
            checkbox.Padding = new Padding(padding, 0, 0, 0);
            this.Controls.Add(checkbox, 0, 1);

            m_cpp = CreateColorPicker();

            m_cpp.SelectedValue = m_backupNoColor;
            m_cpp.SelectedValue.ShowByLevelButton = false; // Force color to not show as "By Level;
            m_cpp.SelectedValueChanged += new System.EventHandler(this.ColorPicker_SelectedValueChanged);
            m_cpp.TabStop = false;

            this.Controls.Add(m_cpp, 1, 1);

            Label trans = CreateLabel("Label_Transparency");
            trans.Padding = new Padding(padding, 0, 0, 0);
            this.Controls.Add(trans, 0, 2);

            m_tpp = CreateTransparencyPicker();

            m_tpp.SelectedValue = m_backupTransparency;
            m_tpp.SelectedValueChanged += new System.EventHandler(this.TransPicker_SelectedValueChanged);
            m_tpp.TabStop = false;

            this.Controls.Add(m_tpp, 1, 2);

            Label strong1 = CreateLabel("Label_ClashingPoints");
            this.Controls.Add(strong1, 0, 3);

            Label weightLabel = CreateLabel("Label_Weight");
            weightLabel.Padding = new Padding(padding, 0, 0, 0);
            this.Controls.Add(weightLabel, 0, 4);

            m_wpp = CreateLineWeightPicker();

            m_wpp.SelectedValue = m_backupWeight;
            m_wpp.SelectedValueChanged += new System.EventHandler(this.WeightPicker_SelectedValueChanged);
            m_wpp.TabStop = false;

            this.Controls.Add(m_wpp, 1, 4);

            this.ResumeLayout(false);
            }

        #endregion


        private void OverrideColor_CheckStateChanged(object sender, EventArgs e)
            {
            // The checkbox is not kept in a field, so the event sender is used to read its state.
            CheckBox PcOverrideColor = (CheckBox)sender;
            m_viewerState.PointCloudNoClashColorEnabled.SetValue(PcOverrideColor.Checked);
            }

        private void ColorPicker_SelectedValueChanged(object sender, EventArgs e)
            {
            // ConvertColor fills col through its out parameter, turning the picker's element color
            // back into a System.Drawing.Color for ViewerState.
            System.Drawing.Color col = new Color();
            ColorUtility.ConvertColor(out col, m_cpp.SelectedValue);
            m_viewerState.PointCloudNoClashColor.SetValue(col);
            }

        private void TransPicker_SelectedValueChanged(object sender, EventArgs e)
            {
            m_viewerState.PointCloudNoClashTransparency.SetValue(m_tpp.SelectedValue);
            }

        private void WeightPicker_SelectedValueChanged(object sender, EventArgs e)
            {
            m_viewerState.PointCloudClashWeight.SetValue(m_wpp.SelectedValue);
            }

        /// <summary>
        /// Cancel the changes
        /// </summary>
        public void CancelChanges()
            {
            // Converts the backed-up element color the same way as the picker handler; only
            // ViewerState is restored, and the pickers keep their shown values.
            System.Drawing.Color col = new Color();
            ColorUtility.ConvertColor(out col, m_backupNoColor);
            m_viewerState.PointCloudNoClashColor.SetValue(col);
            m_viewerState.PointCloudNoClashColorEnabled.SetValue(m_backupNoColorEnabled);
            m_viewerState.PointCloudNoClashTransparency.SetValue(m_backupTransparency);
            m_viewerState.PointCloudClashWeight.SetValue(m_backupWeight);
            }
        }
    }
