using System;
using System.Windows.Forms;
using System.Drawing;

using Bentley.MicroStation.WinForms;
using Bentley.MicroStation.WinForms.Controls;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Controls.WinForms.GroupPanel;
using Bentley.ResourceManagement;

namespace Bentley.ClashDetection
	{
	/// <summary>
	/// This dialog hosts the display settings control with OK and Cancel buttons.
	/// </summary>
	internal class DisplaySettingsDialog : Bentley.MicroStation.WinForms.Adapter, IClashDisplaySettings, IResizableParent
		{
		private DisplaySettingsControl  m_displaySettingsControl;
		private FlowLayoutPanel         m_okCancelContainer;

		/// <summary>
		/// FormClosed fires for every way of closing, including the title bar close box. Only the
		/// OK button sets this to true, so every other close reverts.
		/// </summary>
		private bool                    m_saveChanges;

		/// <summary>
        /// Constructor for the dialog.
        /// </summary>
        public DisplaySettingsDialog(ViewerState vs, IMatchLifetime addin)
			{
			// This attaches the form before any layout is set up.
			AttachAsTopLevelForm(addin, true);

            this.SuspendLayout();
            this.MinimumSize      = Utility.GetLocalizedSize("DisplaySettingsDialog_Size");
            this.MinimizeBox      = false;
            this.MaximizeBox      = false;
            this.FormBorderStyle  = FormBorderStyle.FixedSingle;
            this.SizeGripStyle    = SizeGripStyle.Hide;
            this.Margin           = new Padding(0);
            this.Padding          = new Padding(0);
            this.ShowInTaskbar    = false;
            this.StartPosition    = FormStartPosition.CenterParent;

            // Hook in the event to handle the closing
            // and saving of configurations
            this.FormClosed += new FormClosedEventHandler(formClose_Click);

            // Track whether or not to save changes when the form is closing
            m_saveChanges = false;

            // Configure icon used for 'ClashDetector' dialog...
            Size iconSize   = Utility.GetPreferredIconSize();
            // The icon is looked up by name and numeric ids; those ids are passed through as
            // given.
            Bentley.MicroStation.WinForms.Icon clashIcon  = new Bentley.MicroStation.WinForms.Icon("ClashDetector", (IconType)1464427374, (IconStyle)0, (ColorIndex)11, ref iconSize);
            this.Icon       = clashIcon.GetIcon();
            this.Text       = Utility.GetLocalizedString("Title_DisplaySettingsDialog");
            
            // Settings options control...            
            m_displaySettingsControl = new DisplaySettingsControl(vs);
            this.Controls.Add(m_displaySettingsControl);

            // Ok/Cancel buttons container
            m_okCancelContainer = CreateOkCancelContainer();
            this.Controls.Add(m_okCancelContainer);
            this.ResumeLayout();
            }
		
		/// <summary>
		/// Creates the flow layout panel, buttons, and events for this dialog
		/// </summary>
		private FlowLayoutPanel CreateOkCancelContainer()
			{
			FlowLayoutPanel container = new FlowLayoutPanel();
			container.SuspendLayout();

			// With right-to-left flow the first control added sits rightmost, so Cancel ends up to
			// the right of OK.
			container.FlowDirection = FlowDirection.RightToLeft;
			container.Height        = 32;
            container.Dock          = DockStyle.Bottom;
            
			Button buttonCancel     = new Button();
            buttonCancel.Text       = Utility.GetLocalizedString("Button_Cancel");
            buttonCancel.Click     += new EventHandler(cancelButton_Click);
            buttonCancel.TabIndex   = 1;
            container.Controls.Add(buttonCancel);

			Button buttonOk         = new Button();
			buttonOk.Text           = Utility.GetLocalizedString("Button_Ok");
			buttonOk.Click         += new EventHandler(okButton_Click);
			// OK takes tab index 0 so it gets focus before Cancel.
			buttonOk.TabIndex       = 0;
			container.Controls.Add(buttonOk);

			container.ResumeLayout(false);
			return container;
			}

	    private void okButton_Click(object sender, EventArgs e)
			{
			m_saveChanges = true;
			Close();
			}

		private void cancelButton_Click(object sender, EventArgs e)
			{
            m_saveChanges = false;            
			Close();
			}

        private void formClose_Click(object sender, EventArgs e)
            {
            // The viewer state already holds the edits, so closing without OK undoes them
            // explicitly instead of just discarding them.
            if (!m_saveChanges) CancelChanges();
            }

        /// <summary>
        /// This method reverts all the color and transparency settings back to what they were before the user clicked the options button.
        /// </summary>
        public void CancelChanges()
	        {
	        // This forwards to the hosted control, which holds the backup values.
	        m_displaySettingsControl.CancelChanges();
	        }

		#region IResizableParent Members

		public bool AllowParentResize
			{
			get { return true; }
			}

		public Size MaximumPossibleSize
			{
			get
				{
				// Override since this is a top level form: account for multiple screens...
				return Screen.FromPoint(Control.MousePosition).WorkingArea.Size;
				}
			}

		public void OnParentResizeRequested(Size requestedClientSize)
			{
			// Include our containers below...
			Size outerSize   = requestedClientSize;
			// Width stays as it is; only height grows to fit the requested content.
			outerSize.Width  = ClientSize.Width;
			// The button row's height plus 2 pixels is added. For example, a requested 300 with
			// the 32-high row gives 334.
			outerSize.Height = outerSize.Height + (m_okCancelContainer.Size.Height + 2);

			// Account for our screen when possible otherwise display at 0,0...
			Screen screen = Screen.FromControl(this);
			// The left edge is clamped so the right edge stays on the working area, but never past
			// its left edge. A dialog wider than the screen is therefore pinned to the left.
			Left = Math.Max(Math.Min(Left, screen.WorkingArea.Right - outerSize.Width),  screen.WorkingArea.Left);
			// The same clamp is applied vertically, so a dialog taller than the screen is pinned
			// to the top.
			Top  = Math.Max(Math.Min(Top,  screen.WorkingArea.Bottom - outerSize.Height), screen.WorkingArea.Top);
			// The final client size is limited to the working area of the screen the dialog is on.
			ClientSize = ControlUtilities.IntersectSizes(outerSize, screen.WorkingArea.Size, true);
			}
		#endregion
		}
	}
