using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Control provides ability to page through records or chunks of data.  Similar to text box and buttons.
    /// </summary>
	public class PagingControl : System.Windows.Forms.UserControl
	{
        #region Member variables...

        //Nav Pane Control

        ToolStrip m_navigationPager;
        ToolStripButton m_buttonMoveFirst;
        ToolStripButton m_buttonMovePrevious;
        ToolStripButton m_buttonMoveNext;
        ToolStripButton m_buttonMoveLast;

        ToolStripLabel m_countItem;
        ToolStripLabel m_toolStripLabelRow;
        ToolStripTextBox m_textPosition;
        ToolStripSeparator toolStripSeparator1;
        ToolStripSeparator toolStripSeparator2;
        ToolStripSeparator toolStripSeparator3;

        private int m_pageCount;
        /// <summary>
        /// Last accepted value. The Value getter falls back to it when the text is not a
        /// number, and ValidatePage restores it.
        /// </summary>
        private int m_oldValue;
        /// <summary>
        /// Empty until the first PageCount set, which takes the count label's text as the format.
        /// </summary>
        private string m_pageCountFormat    =   string.Empty;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Raised when the current page is changed through the control.
        /// </summary>
        public event System.EventHandler    ValueChanged;

        #endregion

        #region Constructors and destructors...
		
        /// <summary>
        /// Creates the paging control.
        /// </summary>
		public PagingControl()
		{
			InitializeComponent();

            m_navigationPager.RenderMode = ToolStripRenderMode.Professional;
            m_navigationPager.Renderer = new BorderToolStripProfessionalRenderer();

            // Value is set first; 0 is always allowed, so this passes before any page count
            // exists.
            Value = 0;
            PageCount = 0;
            // The control is sized to the tool strip.
            this.Height = m_navigationPager.Height;

            ToolStripTextBoxDisposeHelper.CreateToolStripDisposeHelpers(m_navigationPager);
		}

        #endregion

        #region Properties...

        /// <summary>
        /// defines the current value of PagingControl
        /// </summary>
        public int Value
        {
            get 
            {
                int number;
                // Empty or non-numeric text reads as the last value set.
                if (!Int32.TryParse(m_textPosition.Text, out number))
                    number = m_oldValue;
                return number;
            }
            set
            {
                // Zero is always accepted; any other value above the page count throws.
                if (value != 0 && value > m_pageCount)
                    throw new Exception("The current value must be less than the 'Maximum'.");
                m_textPosition.Text = Convert.ToString(value);
                // Setting Value does not raise ValueChanged; only InternalSetValue does.
                m_oldValue = value;

                EnableButtonStates();
            }
        }

        /// <summary>
        /// Specifies the number of pages loaded in PagingControl. When PageCount is set, If the previous Value is greater than the new PageCount, Value is set to PageCount.
        /// </summary>
		public int PageCount
		{
			get
            {
                return m_pageCount;
            }
            set
            {
                // Value is lowered before the count is stored. The check against the old count
                // passes because the new Value is smaller.
                if (value < Value)
                    Value = value;

                m_pageCount = value;
                if (string.IsNullOrEmpty(m_pageCountFormat))
                {
                    // The label's resource text becomes the format; the count appears where it
                    // holds {0}.
                    m_pageCountFormat = m_countItem.Text;
                }
                m_countItem.Text = string.Format(CultureInfo.CurrentCulture, m_pageCountFormat, m_pageCount );
                EnableButtonStates();
            }
        }

        /// <summary>
        /// Specifies string formatting used when displaying the number of pages. The number of pages is passed as the format argument.
        /// </summary>
        public string PageCountFormat
        {
            get
            {
                return m_pageCountFormat;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                
                // A format with a placeholder other than {0} makes string.Format throw
                // FormatException.
                m_pageCountFormat = value;
                m_countItem.Text = string.Format(CultureInfo.CurrentCulture, m_pageCountFormat, m_pageCount);
            }
        }

        /// <summary>
        /// Specifies label for the box x of y boxes
        /// </summary>
        public string Label
        {
            get
            {
                return m_toolStripLabelRow.Text;
            }
            set
            {
                m_toolStripLabelRow.Text = value;
            }
        }
        #endregion

        #region Event Handlers...

        /// <summary>
        /// Invokes when the Value is changed from start, back one, forward one, or end button clicks
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_buttonMoveFirst_Click(object sender, EventArgs e)
        {
            // InternalSetValue ignores out-of-range targets, so with no pages this does nothing.
            InternalSetValue(1);
        }

        /// <summary>
        /// Invokes when the Value is changed from start, back one, forward one, or end button clicks
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_buttonMoveLast_Click(object sender, EventArgs e)
        {
            InternalSetValue(m_pageCount);
        }

        /// <summary>
        /// Invokes when the Value is changed from start, back one, forward one, or end button clicks
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_buttonMovePrevious_Click(object sender, EventArgs e)
        {
            // Typed text is validated first, so an invalid entry is reset before the step is taken
            // from it.
            ValidatePage();
            InternalSetValue(Value - 1);
        }

        /// <summary>
        /// Invokes when the Value is changed from start, back one, forward one, or end button clicks
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_buttonMoveNext_Click(object sender, EventArgs e)
        {
            ValidatePage();
            InternalSetValue(Value + 1);
        }

        private void m_textPosition_Validating(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Invokes when the "Enter" or Return key is pressed after validating the existing value.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_textPosition_KeyDown(object sender, KeyEventArgs e)
        {
            // Subscribed to the text box's KeyUp event.
            if (e.KeyCode == Keys.Return)
                ValidatePage();
        }

        /// <summary>
        /// Invokes when the textposition is out of focus and reset with the previous value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_textPosition_LostFocus(object sender, EventArgs e)
        {
            ValidatePage();
        }

        /// <summary>
        /// Overriden the key press by accepting only the numeric values and backspace.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_textPosition_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace get through; text that still does not parse reads as the
            // last value set.
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != Convert.ToChar(Keys.Back, CultureInfo.CurrentCulture))
                e.Handled = true;
        }
        #endregion

        #region Private Methods...

        /// <summary>
        /// Validated the Navigation tool strip for enabling  and disbling Buttons based on the PageCount
        /// </summary>
        private void EnableButtonStates()
        {
            // Example: page 1 of 5 disables First and Previous and enables Next and Last. With no
            // pages, everything including the text box is disabled.
            m_buttonMoveFirst.Enabled = m_buttonMovePrevious.Enabled = Value > 1;
            m_buttonMoveLast.Enabled = m_buttonMoveNext.Enabled = Value < PageCount;
            m_textPosition.Enabled = !(PageCount == 0);
        }

        protected void InternalSetValue(int value)
        {
            // Out-of-range values are dropped silently. An accepted value raises ValueChanged even
            // if the page did not change.
            if (value < 1 || value > PageCount)
                return;
            m_textPosition.Text = Convert.ToString(value);
            m_oldValue = value;
            OnValueChanged();
            EnableButtonStates();
        }

        /// <summary>
        /// Fires OnValueChanged event
        /// </summary>
        protected void OnValueChanged()
        {
            if (null != ValueChanged)
                ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Validation is used to check the correctness of the value in the TextBox, on leaving and entering a new value.
        /// Performed validation will ensure that, the new value should  be within the Range.
        /// </summary>
        private void ValidatePage()
        {
            // Example: with 10 pages, typing 15 or clearing the box restores the last accepted
            // value.
            int newValue = m_oldValue;
            if (!String.IsNullOrEmpty(m_textPosition.Text) && Value >= 1 && Value <= PageCount)
            {
                newValue = Value;
            }
            
            // If the value is valid move to a new value of reset back to old value.
            InternalSetValue(newValue);
        }

        #endregion

        #region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                // Releases the designer-created components.
                if(components != null)
				    components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PagingControl));
            this.m_navigationPager = new System.Windows.Forms.ToolStrip();
            this.m_toolStripLabelRow = new System.Windows.Forms.ToolStripLabel();
            this.m_buttonMoveFirst = new System.Windows.Forms.ToolStripButton();
            this.m_buttonMovePrevious = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_textPosition = new System.Windows.Forms.ToolStripTextBox();
            this.m_countItem = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_buttonMoveNext = new System.Windows.Forms.ToolStripButton();
            this.m_buttonMoveLast = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_navigationPager.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_navigationPager
            // 
            this.m_navigationPager.AllowMerge = false;
            this.m_navigationPager.CanOverflow = false;
            this.m_navigationPager.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_navigationPager.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_toolStripLabelRow,
            this.m_buttonMoveFirst,
            this.m_buttonMovePrevious,
            this.toolStripSeparator3,
            this.m_textPosition,
            this.m_countItem,
            this.toolStripSeparator1,
            this.m_buttonMoveNext,
            this.m_buttonMoveLast,
            this.toolStripSeparator2});
            resources.ApplyResources(this.m_navigationPager, "m_navigationPager");
            this.m_navigationPager.Name = "m_navigationPager";
            // 
            // m_toolStripLabelRow
            // 
            this.m_toolStripLabelRow.Margin = new System.Windows.Forms.Padding(3, 1, 0, 2);
            this.m_toolStripLabelRow.Name = "m_toolStripLabelRow";
            resources.ApplyResources(this.m_toolStripLabelRow, "m_toolStripLabelRow");
            // 
            // m_buttonMoveFirst
            // 
            this.m_buttonMoveFirst.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonMoveFirst, "m_buttonMoveFirst");
            this.m_buttonMoveFirst.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.m_buttonMoveFirst.Name = "m_buttonMoveFirst";
            this.m_buttonMoveFirst.Click += new System.EventHandler(this.m_buttonMoveFirst_Click);
            // 
            // m_buttonMovePrevious
            // 
            this.m_buttonMovePrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonMovePrevious, "m_buttonMovePrevious");
            this.m_buttonMovePrevious.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.m_buttonMovePrevious.Name = "m_buttonMovePrevious";
            this.m_buttonMovePrevious.Click += new System.EventHandler(this.m_buttonMovePrevious_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // m_textPosition
            // 
            resources.ApplyResources(this.m_textPosition, "m_textPosition");
            this.m_textPosition.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.m_textPosition.Name = "m_textPosition";
            this.m_textPosition.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_textPosition_KeyDown);
            this.m_textPosition.Validating += new System.ComponentModel.CancelEventHandler(this.m_textPosition_Validating);
            this.m_textPosition.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_textPosition_KeyPress);
            this.m_textPosition.LostFocus += new System.EventHandler(this.m_textPosition_LostFocus);
            // 
            // m_countItem
            // 
            this.m_countItem.Name = "m_countItem";
            resources.ApplyResources(this.m_countItem, "m_countItem");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // m_buttonMoveNext
            // 
            this.m_buttonMoveNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonMoveNext, "m_buttonMoveNext");
            this.m_buttonMoveNext.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.m_buttonMoveNext.Name = "m_buttonMoveNext";
            this.m_buttonMoveNext.Click += new System.EventHandler(this.m_buttonMoveNext_Click);
            // 
            // m_buttonMoveLast
            // 
            this.m_buttonMoveLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_buttonMoveLast, "m_buttonMoveLast");
            this.m_buttonMoveLast.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.m_buttonMoveLast.Name = "m_buttonMoveLast";
            this.m_buttonMoveLast.Click += new System.EventHandler(this.m_buttonMoveLast_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // PagingControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_navigationPager);
            this.Name = "PagingControl";
            this.m_navigationPager.ResumeLayout(false);
            this.m_navigationPager.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Draws borders on tool strip
        /// </summary>
        internal class BorderToolStripProfessionalRenderer : ToolStripProfessionalRenderer
        {
            public BorderToolStripProfessionalRenderer()
            {
                // Square corners match the 3D border drawn around the whole strip.
                RoundedEdges = false;
            }

            protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
            {
                ControlPaint.DrawBorder3D(e.Graphics, e.AffectedBounds);
            }
        }

        #endregion

	}
}
