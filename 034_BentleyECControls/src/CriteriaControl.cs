/*
 * A WinForms control that edits one query criterion. It shows a label button with
 * "Class.Property", an optional relational-operator combo box, a value editor and a close button.
 * The constructor fills the combo with six operators and assigns Property, which sets up the
 * editor and shows the combo for int, double, long and DateTime properties. Operator changes,
 * whether made in code or in the combo, go into m_operator and raise OperatorChanged. Editor text
 * changes raise ValueChanged and the close button raises CancelClick. A timer started on mouse
 * enter hides the close button once the cursor is outside the control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects.Schema;
using System.Drawing;
using Bentley.EC.Persistence.Query;

namespace Bentley.EC.Controls
{
    public class CriteriaControl :UserControl
    {
        IECProperty m_property = null;
        IECClass m_class = null;
        /// <summary>
        /// Polls the cursor position while the close button is visible; created in the constructor
        /// and disposed and nulled in Dispose.
        /// </summary>
        private Timer m_timer = null;
        private RelationalOperator m_operator = RelationalOperator.EQ;
        /// <summary>
        /// Keeps repeated MouseHover events from calling Show again while the label tooltip is
        /// already up.
        /// </summary>
        private bool m_isTooltipShown = false;
        
        /// <summary>
        /// These are public delegate fields, not events, so callers assign or combine handlers
        /// directly; every raise site checks for null first.
        /// </summary>
        public EventHandler CancelClick = null;
        public EventHandler ValueChanged = null;
        public EventHandler OperatorChanged = null;
        
        /// <summary>
        /// CriteriaControl
        /// </summary>
        /// <param name="property"></param>
        /// <param name="ecClass"></param>
        public CriteriaControl(IECProperty property, IECClass ecClass)
        {
            // Checked before InitializeComponent, so a null property fails before any child
            // control is created.
            if (null == property)
                throw new ArgumentNullException("property");

            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();

            // The order is EQ, NE, LT, LTEQ, GT, GTEQ, so SelectedIndex 0 is EQ and matches the
            // m_operator default. Each item's Tag holds its operator, and the Operator setter and
            // the combo handler cast Tag back to RelationalOperator.
            this.m_comboBox.Items.Add(new IconComboItem(String.Empty, 0, GetRelationalOperatorImage(RelationalOperator.EQ), RelationalOperator.EQ));
            this.m_comboBox.Items.Add(new IconComboItem(String.Empty, 0, GetRelationalOperatorImage(RelationalOperator.NE), RelationalOperator.NE));
            this.m_comboBox.Items.Add(new IconComboItem(String.Empty, 0, GetRelationalOperatorImage(RelationalOperator.LT), RelationalOperator.LT));
            this.m_comboBox.Items.Add(new IconComboItem(String.Empty, 0, GetRelationalOperatorImage(RelationalOperator.LTEQ), RelationalOperator.LTEQ));
            this.m_comboBox.Items.Add(new IconComboItem(String.Empty, 0, GetRelationalOperatorImage(RelationalOperator.GT), RelationalOperator.GT));
            this.m_comboBox.Items.Add(new IconComboItem(String.Empty, 0, GetRelationalOperatorImage(RelationalOperator.GTEQ), RelationalOperator.GTEQ));
            this.m_comboBox.SelectedIndex = 0;
            this.m_comboBox.ItemHeight = ScalingHelper.GetScaledInt(18);
            // Combo and editor take the label's height so the three sit on one row.
            this.m_comboBox.Height = m_buttonLabel.Height;
            this.m_editorControl.Height = m_buttonLabel.Height;
            // m_class must be set before Property, because the Property setter calls UpdateLabel;
            // assigning the field directly does not refresh the label.
            m_class = ecClass;
            this.Property = property;
            this.Operator = RelationalOperator.EQ;
            
            this.m_timer = new Timer();
            this.m_timer.Tick +=new EventHandler(Timer_Tick);
            // At 100 ms the close button disappears within about a tenth of a second after the
            // cursor leaves.
            this.m_timer.Interval = 100;
        }

        #region Properties
        /// <summary>
        /// Gets or sets the text associated with this control.
        /// </summary>
        public string Text
        {
            get{ return m_buttonLabel.Text; }
            set{ m_buttonLabel.Text =value; }
        }

        public bool ShowRelationalOperator
        {
            get { return this.m_comboBox.Visible; }
            set 
            { 
                this.m_comboBox.Visible = value;
                // PerformLayout runs OnLayout, which moves the editor into or next to the combo's
                // slot.
                this.PerformLayout();
            }
        }

        /// <summary>
        /// Gets or sets the PropertySchemaDef.
        /// </summary>
        public IECProperty Property
        {
            get { return m_property; }
            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }
                // If InitializeControl throws ArgumentNullException, it is swallowed and the combo
                // is not touched. The finally block stores the property and refreshes the label in
                // every case, including when another exception is about to propagate.
                try
                {
                    this.m_editorControl.InitializeControl(value);

                    if (value.Type is IECPrimitiveType)
                    {
                        Type t = ((IECPrimitiveType)value.Type).NativeCLRType;

                        // A string property, for example, skips this, so the combo keeps its
                        // designer default of hidden and only equality-style editing is offered.
                        if ((typeof(int) == t || typeof(double) == t || typeof(long) == t || typeof(DateTime) == t))
                        {
                            ShowRelationalOperator = true;
                        }
                    }
                }
                catch (ArgumentNullException)
                {
                    //No editor attribute on the property - do nothing
                }
                finally
                {
                    m_property = value;
                    UpdateLabel(); 
                }
            }
        }
       
        /// <summary>
        /// Gets or sets the ECClassDef
        /// </summary>
        public IECClass Class
        {
            get { return m_class; }
            set
            {
                m_class = value;
                UpdateLabel();
            }
        }

        /// <summary>
        /// Gets or sets the typed value
        /// </summary>
        public object Value
        {
            // Validate runs before the read so the editor can commit its pending text into Value.
            get { m_editorControl.Validate(); return m_editorControl.Value; }
            set{ m_editorControl.Value =value;}
        }

        /// <summary>
        /// Gets the String representation of the value
        /// </summary>
        public string StringValue
        {
            get { return m_editorControl.Text;}
        }

        /// <summary>
        /// Gets whether the value is non-empty
        /// </summary>
        public bool IsValidValue
        {
            // For example, "   " trims to length 0 and is invalid, as is a null string.
            get { return (StringValue != null && StringValue.Trim().Length != 0); }
        }

        public RelationalOperator Operator
        {
            get { return m_operator; }
            set
            {
                // If no item's Tag equals value, the selection stays as it was, but m_operator
                // still takes the new value.
                foreach (IconComboItem item in this.m_comboBox.Items)
                {
                    if (value == (RelationalOperator)item.Tag)
                    {
                        // Changing SelectedItem fires ComboBox_SelectedIndexChanged, which also
                        // sets m_operator and raises OperatorChanged, so listeners can be notified
                        // from both places.
                        this.m_comboBox.SelectedItem = item;
                        break;
                    }
                }

                m_operator = value;

                if (OperatorChanged != null)
                {
                    this.OperatorChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the display name of the opeator
        /// </summary>
        public string OperatorString
        {
            get 
            {
                // Any value not listed falls back to "=", matching the EQ fallback image.
                switch (Operator)
                {
                    case RelationalOperator.EQ:
                        return "=";
                    case RelationalOperator.NE:
                        return "!=";
                    case RelationalOperator.LT:
                        return "<";
                    case RelationalOperator.LTEQ:
                        return "<=";
                    case RelationalOperator.GT:
                        return ">";
                    case RelationalOperator.GTEQ:
                        return ">=";
                    default:
                        return "=";
                }
            }
        }

        /// <summary>
        /// Gets or Sets the context menu strip for the control
        /// </summary>
        public ContextMenuStrip ContextMenuStrip
        {
            get { return this.m_buttonLabel.ContextMenuStrip; }
            set { this.m_buttonLabel.ContextMenuStrip = value; }
        }

        public bool DropDownEnabled
        {
            get { return m_buttonLabel.Arrow == RibbonButton.ArrowStyle.ToDown; }
            set 
            {
                // The arrow and the enabled state are always set together, so disabling the
                // drop-down also disables the label button.
                m_buttonLabel.Arrow = value ? RibbonButton.ArrowStyle.ToDown : RibbonButton.ArrowStyle.None;
                m_buttonLabel.Enabled = value;
            }
        }

        #region Overrides & Helpers
        /// <summary>
        /// Handles setting the size and position of child controls
        /// </summary>
        /// <param name="levent"></param>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            //To make the layout look right the editor should either cover the label or be next to it
            m_editorControl.Left = this.m_comboBox.Visible ? this.m_comboBox.Right + 2 : this.m_comboBox.Left;
            // With the designer positions, a visible combo at 147 with width 42 puts the editor at
            // 191. A hidden combo puts it at 147. The width always runs up to the close button's
            // left edge, which is 322, giving 131 or 175.
            m_editorControl.Width = this.m_buttonClose.Left - this.m_editorControl.Left;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Focus given to the control is forwarded to the value editor so typing goes straight
            // into it.
            this.m_editorControl.Focus();
        }

        #endregion
        
        #endregion
        #region Event Handling
        private void Criteria_PreKeyDown(object sender, KeyEventArgs e)
        {
            //Do not allow further key delegation when the value is invalid 
            if (!IsValidValue)
            {
                // While the editor text is empty or whitespace, the key is marked handled in
                // PreKeyDown.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Raises the KeyDown event that occurs when the user do user actions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Criteria_KeyDown(object sender, KeyEventArgs e)
        {
            // Re-raises the editor's KeyDown as this control's own KeyDown so the container sees
            // keys typed into the value.
            OnKeyDown(e);
        }

        /// <summary>
        /// Handle the label display
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Control_MouseHover(object sender, EventArgs e)
        {
            // Cursor.Position is in screen coordinates, so it is converted into the label's client
            // coordinates before the bounds test.
            System.Drawing.Point location = this.m_buttonLabel.PointToClient(Cursor.Position);
            
            if (this.m_buttonLabel.Bounds.Contains(location))
            {
                // The tooltip appears only when the label text is clipped and no tooltip is
                // showing, placed 20 pixels below the cursor.
                if (false == m_isTooltipShown &&  this.m_buttonLabel.IsClipped())
                {
                    m_buttonLabel.ToolTipControl.Show(m_buttonLabel.Text, m_buttonLabel, location.X, location.Y + 20);
                    m_isTooltipShown = true;
                }
            }
            else
            {
                m_buttonLabel.ToolTipControl.Hide(m_buttonLabel);
                m_isTooltipShown = false;
            }
        }

        private void Control_MouseLeave(object sender, EventArgs e)
        {
            m_buttonLabel.ToolTipControl.Hide(m_buttonLabel);
            m_isTooltipShown = false;
        }

        private void Label_MouseDown(object sender, MouseEventArgs e)
        {
            m_buttonLabel.ToolTipControl.Hide(m_buttonLabel);
            m_isTooltipShown = false;
        }
    
        /// <summary>
        /// Handle Mouse Enter Evt
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Control_MouseEnter(object sender, EventArgs e)
        {
            // Entering the label, the editor, its inner TextBox, the close button or the control
            // itself all land here, so the close button stays visible while moving between
            // children.
            m_buttonClose.Visible = true;
            m_timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // ClientRectangle is converted to screen coordinates to compare with Cursor.Position.
            // The timer stops itself only once the cursor is outside, so it keeps ticking while
            // the mouse stays over the control.
            if (false == RectangleToScreen(ClientRectangle).Contains(Cursor.Position))
            {
                m_buttonClose.Visible = false;
                m_timer.Stop();
            }
        }

        private void Criteria_TextChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            if (CancelClick != null )
            {
                CancelClick(this, e);
            }
        }


        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            IconComboItem item = m_comboBox.SelectedItem as IconComboItem;

            if (item != null)
            {
                // A null SelectedItem leaves m_operator unchanged, but OperatorChanged is still
                // raised.
                this.m_operator = (RelationalOperator)item.Tag;
            }

            if (OperatorChanged != null)
            {
                this.OperatorChanged(this, EventArgs.Empty);
            }
        }

        private void menuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Going through the Operator setter keeps the combo, m_operator and OperatorChanged in
            // step. The clicked item's Tag must be a RelationalOperator or the cast throws.
            Operator = (RelationalOperator)e.ClickedItem.Tag;
        }

        #endregion
        #region Private Methods
        private static Image GetRelationalOperatorImage(RelationalOperator relOperator)
        {
            Image image = null;
            // A new resource manager is created on every call. Images are looked up by resource
            // name, and unknown operators get the Equal image.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CriteriaControl));

            switch (relOperator)
            {
                case RelationalOperator.EQ:
                    image = (Image)resources.GetObject("Equal.Image");
                    break;
                case RelationalOperator.NE:
                    image = (Image)resources.GetObject("NotEqual.Image");
                    break;
                case RelationalOperator.GT:
                    image = (Image)resources.GetObject("GreaterThan.Image");
                    break;
                case RelationalOperator.GTEQ:
                    image = (Image)resources.GetObject("GreaterEqual.Image");
                    break;
                case RelationalOperator.LT:
                    image = (Image)resources.GetObject("LessThan.Image");
                    break;
                case RelationalOperator.LTEQ:
                    image = (Image)resources.GetObject("LessEqual.Image");
                    break;

                default:
                    image = (Image)resources.GetObject("Equal.Image");
                    break;

            }

            return image;
        }

        /// <summary>
        /// Sets the text of the label.
        /// </summary>
        private void UpdateLabel()
        {
            // Without a property the label keeps its current text.
            if (null == m_property)
            {
                return;
            }

            if (null == m_class)
            {
                // With no class, the "DropDown_All" resource string takes the class position. For
                // a property labelled "Name" this gives "<that string>.Name" instead of
                // "Class.Name".
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CriteriaControl));

                Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}", 
                    (string)resources.GetObject("DropDown_All"), Property.DisplayLabel);

            }
            else
            {
                // Invariant culture keeps the "{0}.{1}" join independent of the user's locale.
                Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}", 
                    Class.DisplayLabel, Property.DisplayLabel);
            }
        }

        #endregion

        /// <summary>
        /// Free resources 
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.m_timer != null)
                {
                    // The timer is disposed and nulled only when disposing is true, and only once.
                    this.m_timer.Dispose();
                    this.m_timer = null;
                }
                
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CriteriaControl));
            this.m_buttonLabel = new Bentley.EC.Controls.RibbonButton();
            this.m_editorControl = new Bentley.EC.Controls.ECPropertyValueEditorControl();
            this.m_comboBox = new Bentley.UI.Controls.WinForms.IconComboBox();
            this.m_buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_button
            // 
            this.m_buttonLabel.Arrow = Bentley.EC.Controls.RibbonButton.ArrowStyle.ToDown;
            this.m_buttonLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_buttonLabel.ColorBase = System.Drawing.Color.FromArgb(((int)(((byte)(186)))), ((int)(((byte)(209)))), ((int)(((byte)(240)))));
            this.m_buttonLabel.ColorBaseStroke = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(187)))), ((int)(((byte)(213)))));
            this.m_buttonLabel.ColorOn = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(214)))), ((int)(((byte)(78)))));
            this.m_buttonLabel.ColorOnStroke = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(177)))), ((int)(((byte)(118)))));
            this.m_buttonLabel.ColorPress = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.m_buttonLabel.ColorPressStroke = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.m_buttonLabel.FadingSpeed = 20;
            this.m_buttonLabel.FlatAppearance.BorderSize = 0;
            this.m_buttonLabel.FlatStyle = FlatStyle.Flat;
            this.m_buttonLabel.Font = new System.Drawing.Font(Bentley.UI.Controls.WinForms.ControlDefaults.Font.FontFamily, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,((byte)(0)));
            this.m_buttonLabel.ForeColor = System.Drawing.Color.DarkBlue;
            this.m_buttonLabel.GroupPos = Bentley.EC.Controls.RibbonButton.GroupPosition.None;
            this.m_buttonLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_buttonLabel.ImageLocation = Bentley.EC.Controls.RibbonButton.ImageLocationPosition.Left;
            this.m_buttonLabel.ImageOffset = 2;
            this.m_buttonLabel.IsPressed = false;
            this.m_buttonLabel.KeepPress = false;
            this.m_buttonLabel.Location = new System.Drawing.Point(0, 0);
            this.m_buttonLabel.MaxImageSize = new System.Drawing.Point(0, 0);
            this.m_buttonLabel.MenuPos = new System.Drawing.Point(0, 0);
            this.m_buttonLabel.Name = "m_button";
            this.m_buttonLabel.Radius = 2;
            this.m_buttonLabel.ShowBase = Bentley.EC.Controls.RibbonButton.ShowBaseStyle.No;
            this.m_buttonLabel.Size = new System.Drawing.Size(145, 21);
            this.m_buttonLabel.SplitButton = Bentley.EC.Controls.RibbonButton.SplitButtonStyle.No;
            this.m_buttonLabel.SplitDistance = 14;
            this.m_buttonLabel.TabIndex = 3;
            this.m_buttonLabel.TabStop = false;
            this.m_buttonLabel.Text = "";
            this.m_buttonLabel.Title = "";
            this.m_buttonLabel.UseVisualStyleBackColor = true;
            this.m_buttonLabel.MouseEnter +=new EventHandler(Control_MouseEnter);
            this.m_buttonLabel.MouseHover += new EventHandler(Control_MouseHover);
            this.m_buttonLabel.MouseLeave +=new EventHandler(Control_MouseLeave);
            this.m_buttonLabel.MouseDown += new MouseEventHandler(Label_MouseDown);
            // 
            // m_comboBox
            // 
            this.m_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_comboBox.FormattingEnabled = true;
            this.m_comboBox.FlatStyle = FlatStyle.Standard;
            this.m_comboBox.Location = new System.Drawing.Point(147, 0);
            this.m_comboBox.Name = "comboBox1";
            this.m_comboBox.Size = new System.Drawing.Size(42, 21);
            this.m_comboBox.TabIndex = 2;
            this.m_comboBox.Visible = false;
            this.m_comboBox.SelectedIndexChanged += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // m_editorControl
            // 
            this.m_editorControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_editorControl.AutoSize = false;
            this.m_editorControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_editorControl.Location = new System.Drawing.Point(180, 0);
            this.m_editorControl.Name = "m_editorControl";
            this.m_editorControl.Size = new System.Drawing.Size(155, 21);
            this.m_editorControl.TabIndex = 1;
            this.m_editorControl.TabStop = true;
            this.m_editorControl.TextChanged +=new EventHandler(Criteria_TextChanged);
            this.m_editorControl.MouseEnter += new EventHandler(Control_MouseEnter);
            this.m_editorControl.TextBox.MouseEnter += new EventHandler(Control_MouseEnter);
            this.m_editorControl.KeyDown +=new KeyEventHandler(Criteria_KeyDown);
            this.m_editorControl.PreKeyDown += new EventHandler<KeyEventArgs>(Criteria_PreKeyDown);

            // 
            // m_buttonClose
            // 
            this.m_buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_buttonClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_buttonClose.Image = (System.Drawing.Image)resources.GetObject("Cancel.Image");
            this.m_buttonClose.Location = new System.Drawing.Point(322, 2);
            this.m_buttonClose.Name = "m_buttonCancel";
            this.m_buttonClose.Size = new System.Drawing.Size(15, 16);
            this.m_buttonClose.TabIndex = 4;
            this.m_buttonClose.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.m_buttonClose.UseVisualStyleBackColor = true;
            this.m_buttonClose.Visible = false;
            this.m_buttonClose.Click += new EventHandler(Cancel_Click);
            this.m_buttonClose.MouseEnter += new EventHandler(Control_MouseEnter);
            // 
            // CriteriaControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_comboBox);
            this.Controls.Add(this.m_editorControl);
            this.Controls.Add(this.m_buttonClose);
            this.Controls.Add(this.m_buttonLabel);
            this.Margin = new Padding(3, 5, 8, 0);
            this.Name = "CriteriaControl";
            this.Size = new System.Drawing.Size(336, 21);
            this.MouseEnter += new EventHandler(Control_MouseEnter);
            this.MouseHover += new EventHandler(Control_MouseHover);
            this.MouseLeave += new EventHandler(Control_MouseLeave);
            this.MouseDown += new MouseEventHandler(Label_MouseDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
                
        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The label button shows the "Class.Property" text and owns the tooltip and the
        /// ContextMenuStrip exposed by this control.
        /// </summary>
        private RibbonButton m_buttonLabel;
        private System.Windows.Forms.Button m_buttonClose;
        /// <summary>
        /// The value editor supplies Value, the text behind StringValue and IsValidValue, and the
        /// key and text events this control forwards.
        /// </summary>
        private ECPropertyValueEditorControl m_editorControl;
        private IconComboBox m_comboBox;
    }
}
