using System;
using System.Drawing;
using System.Windows.Forms;
using Bentley.ECSystem;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// A control that provides the UI for authentication.
    /// </summary>
    public class AuthenticationControl : TableLayoutPanel
        {
        /// <summary>
        /// Every label gets this same name; RequiredSymbolVisible finds labels by this name
        /// together with the Label type.
        /// </summary>
        private const string LABEL_NAME = "AUTHENTICATION_LABEL";
        private Font m_fontLabel = SystemFonts.DialogFont;
        private bool m_showRequiredSymbol;

        /// <summary>
        /// Creates a new <see cref="AuthenticationControl"/>
        /// </summary>
        public AuthenticationControl()
            {
            DoubleBuffered = true;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // Column 0 sizes to the labels; column 1 takes the remaining width.
            this.ColumnCount = 2;
            this.ColumnStyles.Add(new ColumnStyle());
            this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            }

        /// <summary>
        /// Gets or sets if the * will be visible
        /// </summary>
        public bool RequiredSymbolVisible
            {
            get { return m_showRequiredSymbol; }
            set
                {
                m_showRequiredSymbol = value;

                foreach (Control ctl in this.Controls)
                    {
                    if (ctl is Label && ctl.Name == LABEL_NAME)
                        {
                        Label label = (Label)ctl;
                        // 20 pixels of right padding leave room for the red asterisk that
                        // label_Paint draws after the text; CreateLabel uses the same value.
                        int padding = value ? 20 : 0;
                        label.Padding = new Padding(0, 0, padding, 0);
                        label.Invalidate();
                        }
                    }
                }
            }

        /// <summary>
        /// Gets or sets the label font
        /// </summary>
        public Font LabelFont
            {
            get { return m_fontLabel; }
            // Read only when a label is created, so a new font affects fields added afterwards,
            // not existing labels.
            set { m_fontLabel = value; }
            }

        /// <summary>
        /// Gets the label that was added for the control. The label can be used to determine visibility or enabled state
        /// </summary>
        /// <param name="control">The control for which to get a label</param>
        /// <returns></returns>
        public Label GetLabel(Control control)
            {
            if (null == control)
                throw new ArgumentNullException("control");

            if (!this.Controls.Contains(control))
                throw new Exception("Control was not found.");

            // Relies on each row adding its label then its control to Controls, and on RemoveRow
            // keeping that order; e.g. a control in row 2 has its label at index 2 * 2 = 4.
            int row = this.GetRow(control);
            int labelindex = row * ColumnCount;
            return this.Controls[labelindex] as Label;
            }

        /// <summary>
        /// Adds a control with its label.
        /// </summary>
        /// <param name="label">Text to label the component with.</param>
        /// <param name="control">The control to add.</param>
        /// <param name="isRequired">If would be required or not</param>
        public void AddField(string label, Control control, bool isRequired)
            {
            if (null == control)
                throw new ArgumentNullException("control");

            this.SuspendLayout();

            // The row count grows first, so the new field goes into row RowCount - 1; the third
            // field added goes into row 2.
            RowCount += 1;
            this.Controls.Add(CreateLabel(label, isRequired), 0, RowCount - 1);

            // Fields get a 5-pixel margin on all sides; a LocationUserControl gets 2.
            int margin = 5;
            if (control is ComboBox || control is TextBox)
                {
                control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                }
            else if (control is CheckBox)
                {
                control.BackColor = Color.Transparent;
                control.Dock = DockStyle.Fill;
                }
            else if (control is LocationUserControl)
                {
                control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                control.BackColor = Color.Transparent;
                margin = 2;
                }
            else
                {
                control.BackColor = Color.Transparent;
                control.Dock = DockStyle.Fill;
                }
            control.Location = new Point(Width, Height);
            control.Margin = new Padding(margin);

            Controls.Add(control, 1, RowCount - 1);
            this.ResumeLayout();
            }

        /// <summary>
        /// Removes a control and its label
        /// </summary>
        /// <param name="controlName">Name of the control to remove</param>
        public void RemoveField(string controlName)
            {
            this.SuspendLayout();

            // Lookup is by Name: the first control with that name is removed with its row, and a
            // name that matches nothing removes nothing.
            Control childControl = this.Controls[controlName];
            if (null != childControl)
                {
                RemoveRow(this.GetRow(childControl));
                }

            this.ResumeLayout();
            }

        /// <summary>
        /// Removes a control and its label
        /// </summary>
        /// <param name="control">The control to remove</param>
        public void RemoveField(Control control)
            {
            if (null == control)
                throw new ArgumentNullException("control");

            RemoveField(control.Name);
            }

        /// <summary>
        /// Access controls by their name.
        /// </summary>
#pragma warning disable CA1023 // Indexers should not be multidimensional
        public Control this[Control control]
            {
            get { return this[control.Name]; }
            }
#pragma warning restore CA1023 // Indexers should not be multidimensional

        /// <summary>
        /// Access controls by their name.
        /// </summary>
#pragma warning disable CA1023 // Indexers should not be multidimensional
        public new Control this[string name]
            {
            get { return Controls[name]; }
            }
#pragma warning restore CA1023 // Indexers should not be multidimensional

        /// <summary>
        /// Gets the number of controls including the labels.
        /// So if 10 controls were added it will be a count of 20.
        /// 2 for each control.
        /// </summary>
        public new int Count
            {
            get { return Controls.Count; }
            }

        /// <summary>
        /// Event handler.
        /// </summary>
        private void label_Paint(object sender, PaintEventArgs e)
            {
            if (RequiredSymbolVisible)
                {
                Label label = sender as Label;
                // Tag holds the bool set in CreateLabel; the unboxing cast throws for a label
                // whose Tag is not a bool.
                bool required = (bool)label.Tag;
                if (required)
                    {
                    Rectangle rect = label.ClientRectangle;
                    // The asterisk starts where the measured text ends, inside the padding
                    // reserved for it.
                    rect.X = rect.X + TextRenderer.MeasureText(label.Text, label.Font).Width;
                    e.Graphics.DrawString("*", SystemFonts.DialogFont, Brushes.Red, rect);
                    }
                }
            }

        /// <summary>
        /// Event handler.
        /// </summary>
        private void control_EnabledChanged(object sender, EventArgs e)
            {
            Control control = sender as Control;
            Control label = GetLabel(control);
            label.Enabled = control.Enabled;
            }

        private Control CreateLabel(string text, bool isRequired)
            {
            Label label = new Label();
            label.Text = text;
            label.Tag = isRequired;
            label.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            label.AutoSize = true;
            label.Font = LabelFont;
            label.Margin = new Padding(0, 0, 0, 0);
            int padding = RequiredSymbolVisible ? 20 : 0;
            label.Padding = new Padding(0, 0, padding, 0);
            label.Name = LABEL_NAME;
            label.Paint += new PaintEventHandler(label_Paint);

            return label;
            }

        private void RemoveRow(int row)
            {
            // For row r the label sits at index r * 2 and its control right after it.
            int startIndex = row * ColumnCount;
            this.RowCount -= 1;
            // Removing twice at the same index takes the label, then the control that shifts into
            // its place.
            this.Controls.RemoveAt(startIndex);
            this.Controls.RemoveAt(startIndex);
            // Every later control moves up one row; e.g. removing row 1 of 3 moves the former row
            // 2 pair to row 1.
            for (int i = startIndex; i < this.Controls.Count; i++)
                {
                SetRow(this.Controls[i], GetRow(this.Controls[i]) - 1);
                }
            }
        }
    }
