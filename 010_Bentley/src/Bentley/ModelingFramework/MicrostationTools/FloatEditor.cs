namespace Bentley.ModelingFramework.MicrostationTools
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// A little GUI class for editing values on the fly.
  /// Start the edit box in a not visible state, then load and position.
  /// Finally set it to visible.
	/// </summary>
	public class FloatEditor : System.Windows.Forms.Form
  {
    /// <summary>
    /// Set in KeyDown and read in the KeyPress that follows, because KeyPress alone cannot tell the
    /// virtual key code.
    /// </summary>
    private bool nonNumberEntered;
    private System.Windows.Forms.TextBox Dimension_text;
    private double m_distance;
    private System.Drawing.Point m_offSetPoint;
    private System.ComponentModel.Container components;
    private int m_displayPrecision;

		/// <summary>
		/// Constructor. Initializes default values and GUI.
		/// </summary>
    public FloatEditor(int precision)
    {
      m_offSetPoint.X = 0;
      m_offSetPoint.Y = -15;
      m_displayPrecision = precision;
      InitializeComponent();
    }

    /// <summary>
    /// Constructor. Initializes default values and GUI.
    /// </summary>
    public FloatEditor()
    {
      m_offSetPoint.X = 0;
      m_offSetPoint.Y = -15;
      m_displayPrecision = 3;
      InitializeComponent();
    }

		/// <summary>
		/// String representation of the value making up this edit box.
		/// Will parse into a valid double, or the default value.
		/// </summary>
		public double PropertyValue
		{
			get 
			{
        // If parsing fails the value becomes 0, and an empty box returns the last value set; text
        // that does not parse returns 0 rather than the stored value.
        double val = 0.0;
        double.TryParse(Dimension_text.Text, out val);
        if ((val == 0.0) && (Dimension_text.Text.Length == 0))
        {
          val = m_distance;
        }
        return val;
			}
			set
			{
        // Builds a format such as {0:F3} for precision 3, so 2.5 is shown as "2.500".
        string forPrecision = string.Format("0:F{0:D}", m_displayPrecision);
        Dimension_text.Text = string.Format("{" + forPrecision + "}", value); 
				m_distance = value;
			} 
		}

		/// <summary>
		/// Offset the magnitude text box from its normal display location in the upper left of the text box.
		/// </summary>
		public Point OffSetPosition
		{
			get {return m_offSetPoint;}
			set {m_offSetPoint = value;}
		}

		/// <summary>
		/// Get the top left corner of this window.
		/// </summary>
		public Point globalLocation
		{
			get {return this.Location;}
			set
			{
				// The offset (default 0,-15) is added to the given screen point, and the result is
				// used as this form's location. The getter returns the
				// screen location without removing the offset, so it does not round-trip.
				value.X = m_offSetPoint.X + value.X;
				value.Y = m_offSetPoint.Y + value.Y;

        Point scrLoc = value;
        value = scrLoc;

        this.Location = scrLoc;
			}
		}
		/// <summary>
		/// An other worldly cleanup method.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.Dimension_text = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // Dimension_text
      // 
      // The edit box is docked to the form and should fill it.
      this.Dimension_text.Dock = System.Windows.Forms.DockStyle.Fill;
      this.Dimension_text.Name = "Dimension_text";
      this.Dimension_text.Size = this.ClientSize;
      this.Dimension_text.TabIndex = 0;
      this.Dimension_text.BackColor = this.BackColor;
      this.Dimension_text.Enter += new System.EventHandler(this.Dimension_text_Enter);
      this.Dimension_text.KeyDown += new KeyEventHandler(this.Dimension_text_KeyDown);
      this.Dimension_text.KeyPress += new KeyPressEventHandler(Dimension_text_KeyPress);
      this.Dimension_text.LostFocus +=new EventHandler(Dimension_text_LostFocus);
      // 
      this.Size = new System.Drawing.Size(98, 20);
      // FloatEditor
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(98, 20);
      this.MaximumSize = new System.Drawing.Size(98, 20);
      this.Controls.Add(this.Dimension_text);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.WindowState = System.Windows.Forms.FormWindowState.Normal;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ResizeRedraw = false;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.AutoScaleBaseSize = new System.Drawing.Size(1, 1);
      this.BackColor = System.Drawing.Color.Gray;
      this.Name = "FloatEditor";
      this.ShowIcon = false;
      this.Text = "FloatEditor";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
		private void Dimension_text_LostFocus(object sender, EventArgs e)
		{
			this.Close();
		}
		/// <summary>
		/// Only numbers please.
		/// </summary>
		private void Dimension_text_KeyDown(object sender, KeyEventArgs e)
		{
			// Cleared on every key so that one rejected key does not block the next one.
			nonNumberEntered = false; 

			//check keypress for "Enter" and "Escape":   

			if (e.KeyCode == Keys.Return) 
			{
				this.Close(); 
			}

			if (e.KeyCode == Keys.Escape) 
			{
				this.Close();
			}
			
			//check if key is below 0 (0x30) or above 9 (0x39) (numbers on keyboard):
			if ((e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9) ) 
			{
				if ((e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9) ) 
				{
					if ((e.KeyCode != Keys.Back)) 
					{
						nonNumberEntered = true;
					}
				}
			}

			// This covers the negative sign.
			if (e.KeyCode == Keys.Subtract) 
			{
				nonNumberEntered = false;
			}

			if (e.KeyCode == Keys.OemMinus) 
			{
				nonNumberEntered = false;
			}

      if (e.KeyCode == Keys.OemPeriod)
      {
        nonNumberEntered = false;
      }

      if (e.KeyCode == Keys.Decimal)
      {
        nonNumberEntered = false;
      }

      // Equality means only Shift alone blocks; Shift combined with Ctrl or Alt is not caught
      // here.
      if (ModifierKeys == Keys.Shift)
      {
        nonNumberEntered = true;
      }
    }

		/// <summary>
		/// Only numbers please twice.
		/// </summary>
    private void Dimension_text_KeyPress(object sender, KeyPressEventArgs e)
    { 
      if(nonNumberEntered==true) 
      {                      
        //if a non-number key was entered we will cancle the key 
        //and the keypress will not be handled or displayed.
        e.Handled = true;
      }  
		}
		private void Dimension_text_Enter(object sender, System.EventArgs e)
		{
			// Selects all existing text so that typing replaces the value.
			if (!string.IsNullOrEmpty(Dimension_text.Text))
			{
				this.Dimension_text.SelectionStart = 0;
				this.Dimension_text.SelectionLength = this.Dimension_text.Text.Length;
			}
		}
		/// <summary>
		/// A right click closes the edit box.
		/// </summary>
		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				this.Close();
			}
		}
  }
}
