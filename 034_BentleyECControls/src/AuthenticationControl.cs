using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.EC.Controls
    {
    /*--------------------------------------------------------------------------------------**/
    /// <summary>
    /// A <see cref="TableLayoutPanel"/> designed for authentication control use.
    /// </summary>
    /*+===============+===============+===============+===============+===============+======*/
    public class AuthenticationControl : TableLayoutPanel
        {
        /// <summary>Label name.</summary>
        private const string LABEL_NAME = "AUTHENTICATION_LABEL";

        /*--------------------------------------------------------------------------------------+
        | Members
        +--------------------------------------------------------------------------------------*/
        private bool m_showRequiredSymbol = false;
        /// <summary>
        /// Used by labels created after a change. Labels that already exist keep the font they were
        /// given.
        /// </summary>
        private Font m_fontLabel = SystemFonts.DialogFont;

        /*--------------------------------------------------------------------------------------**/
        /// <summary>
        /// Create an instance of <see cref="AuthenticationControl"/>.
        /// </summary>
        /*+===============+===============+===============+===============+===============+======*/
        public AuthenticationControl ()
            {
            this.DoubleBuffered = true;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ColumnCount = 2;
            ColumnStyles.Add ( new ColumnStyle() );
            ColumnStyles.Add ( new ColumnStyle ( SizeType.Percent, 100f ) );
            }

        /*--------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets and sets if the required field symbol is visible (blood red asterisk).
        /// </summary>
        /*+===============+===============+===============+===============+===============+======*/
        public bool RequiredSymbolVisible
            {
            get { return m_showRequiredSymbol; }

            set
                {
                /*--------------------------------------------------------------------------------------+
                | Save and update all labels.
                +--------------------------------------------------------------------------------------*/
                m_showRequiredSymbol = value;
                foreach ( Control control in this.Controls )
                    {
                    // Every label made by CreateLabel shares one Name, so this finds all field
                    // labels. Twenty pixels of right padding leave room for the asterisk painted
                    // in label_Paint.
                    if ( control is Label && control.Name == LABEL_NAME )
                        {
                        int pad = value ? 20 : 0;
                        control.Padding = new Padding ( 0, 0, pad, 0 );
                        control.Invalidate();
                        }
                    }
                }
            }

        /*--------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets and sets the font used for labels that <see cref="AddField"/> creates.
        /// </summary>
        /*+===============+===============+===============+===============+===============+======*/
        public Font LabelFont
            {
            get { return m_fontLabel; }
            set { m_fontLabel = value; }
            }

        /*--------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets the <see cref="Label"/> that is associated with the specified control.  Will not
        /// necessarily return a <see cref="Label"/>.
        /// </summary>
        /// <param name="control">Control label is associated with.</param>
        /// <returns>Associated label.</returns>
        /*+===============+===============+===============+===============+===============+======*/
        public Label GetLabel ( Control control )
            {
            if ( control == null )
                {
                throw new ArgumentNullException ( "control" );
                }
            if ( !this.Controls.Contains ( control ) )
                {
                throw new Exception ( "Control was not found." );
                }
            // This assumes each row holds exactly two controls, a label then a field, added in
            // that order. Row 2 with two columns maps to index 4, the label.
            int index = GetRow ( control ) * ColumnCount;
            return this.Controls[index] as Label;
            }

        /// <summary>
        /// Add a label which corresponds to controlName, and the control itself, in the next available
        /// line of the table.
        /// </summary>
        /// <param name="label">The text of the label.</param>
        /// <param name="control">The control inserted into the table.</param>
        /// <param name="isRequired">If <code>true</code> then add a required field indicator.</param>
        public void AddField ( string label, Control control, bool isRequired )
            {
            if ( control == null )
                {
                throw new ArgumentNullException ( "control" );
                }

            SuspendLayout();

            // Add a label and control to the table.
            RowCount += 1;
            // The label goes in column 0 of the new last row, before the field, so that GetLabel's
            // index arithmetic stays correct.
            this.Controls.Add ( CreateLabel ( label, isRequired ), 0, RowCount - 1 );

            // Set some styles and add to the control.
            int margin = 5;
            if ( control is ComboBox || control is TextBox )
                {
                control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                }
            else if ( control is CheckBox )
                {
                control.BackColor = Color.Transparent;
                control.Dock = DockStyle.Fill;
                }
            else if ( control is LocationUserControl )
                {
                control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                control.BackColor = Color.Transparent;
                // A location control gets a 2-pixel margin. All other controls get 5.
                margin = 2;
                }
            else
                {
                control.BackColor = Color.Transparent;
                control.Dock = DockStyle.Fill;
                }

            control.Location = new Point ( Width, Height );
            control.Margin = new Padding ( margin );
            this.Controls.Add ( control, 1, RowCount - 1 );

            ResumeLayout();
            }

        /*--------------------------------------------------------------------------------------**/
        /// <summary>
        /// Removes the row however the row is determined based on the controls position.
        /// That is, to remove a row the <paramref name="controlName"/> must be in that row.
        /// </summary>
        /// <param name="controlName">The name of a control in the row to remove.</param>
        /*+===============+===============+===============+===============+===============+======*/
        public void RemoveField ( string controlName )
            {
            SuspendLayout();
            // Controls are looked up by name, so an unnamed control or a duplicate name can remove
            // the wrong row, and an unknown name does nothing.
            Control control = this.Controls[controlName];
            if ( control != null )
                {
                RemoveRow ( GetRow ( control ) );
                }
            ResumeLayout();
            }

        /*--------------------------------------------------------------------------------------**/
        /// <summary>
        /// Removes the row however the row is determined based on the controls position.
        /// That is, to remove a row the <paramref name="control"/> must be in that row.
        /// </summary>
        /// <param name="control">A control in the row to remove.</param>
        /*+===============+===============+===============+===============+===============+======*/
        public void RemoveField ( Control control )
            {
            if ( control == null )
                {
                throw new ArgumentNullException ( "control" );
                }
            SuspendLayout();
            if ( this.Controls.Contains ( control ) )
                {
                RemoveRow ( GetRow ( control ) );
                }
            ResumeLayout();
            }

        /// <summary>
        /// Gets a control based on it's name since control names must be unique.
        /// </summary>
        /// <param name="control">Name of control.</param>
        /// <returns>If a control with the specified name is found, the control, else <code>null</code>.</returns>
        /// <remarks>This uses the control name.</remarks>
        public Control this [Control control]
            {
            get
                {
                return this[control.Name];
                }
            }

        /// <summary>
        /// Gets a control based on it's name since control names must be unique.
        /// </summary>
        /// <param name="name">Name of control.</param>
        /// <returns>If a control with the specified name is found, the control, else <code>null</code>.</returns>
        public Control this [string name]
            {
            get
                {
                return this.Controls[name];
                }
            }

        /// <summary>
        /// Gets the number of child controls.
        /// </summary>
        public int Count
            {
            get
                {
                return this.Controls.Count;
                }
            }

        private void label_Paint ( object sender, PaintEventArgs e )
            {
            if ( RequiredSymbolVisible )
                {
                Label lbl = sender as Label;
                // The Tag always holds a bool, set by CreateLabel.
                bool required = (bool) lbl.Tag;
                if ( required )
                    {
                    Rectangle rect = lbl.ClientRectangle;
                    // The asterisk is drawn just past the measured width of the text, inside the
                    // padding reserved for it.
                    rect.X = rect.X + TextRenderer.MeasureText ( lbl.Text, lbl.Font ).Width;
                    e.Graphics.DrawString ( "*", SystemFonts.DialogFont, Brushes.Red, rect );
                    }
                }
            }

        /// <summary>
        /// Keeps a label's enabled state in step with its field. Nothing shown here subscribes this
        /// handler.
        /// </summary>
        private void control_EnabledChanged ( object sender, EventArgs e )
            {
            Control control = sender as Control;
            Control label = GetLabel ( control );
            label.Enabled = control.Enabled;
            }

        private Control CreateLabel ( string text, bool isRequired )
            {
            Label lbl = new Label();
            lbl.Text = text;
            lbl.Tag = isRequired;
            lbl.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            lbl.AutoSize = true;
            lbl.Font = LabelFont;
            lbl.Margin = new Padding ( 0, 0, 0, 0 );
            int pad = RequiredSymbolVisible ? 20 : 0;
            lbl.Padding = new Padding ( 0, 0, pad, 0 );
            lbl.Name = LABEL_NAME;
            lbl.Paint += new PaintEventHandler ( label_Paint );
            return lbl;
            }

        private void RemoveRow ( int row )
            {
            int index = row * ColumnCount;
            RowCount -= 1;
            // Removing at the same index twice takes out the label and then the field that slid
            // into its place. The rows after it are then shifted up by one.
            this.Controls.RemoveAt ( index );
            this.Controls.RemoveAt ( index );
            for ( int i = index; i < this.Controls.Count; i++ )
                {
                SetRow ( this.Controls[i], GetRow ( this.Controls[i] ) - 1 );
                }
            }
        }
    }
