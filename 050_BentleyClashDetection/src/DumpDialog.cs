using System.Drawing;
using System.Windows.Forms;

using Bentley.UI.Controls.WinForms;
using Bentley.Logging;
using Bentley.MicroStation;

namespace Bentley.ClashDetection
	{
	/// <summary>
	/// Singleton MicroStation window that displays dumped text in a rich text box.
	/// </summary>
    public class DumpDialog : MicroStation.WinForms.Adapter
		{
		
        /// <summary>
        /// Holds the single live instance; it is cleared in Dispose so that CreateInstance can
        /// build a new one.
        /// </summary>
        private static DumpDialog s_instance;
        
        /// <summary>
		/// Text box that displays the dumped text.
		/// </summary>
        private RichTextBox      m_richTextBox;

        /// <summary>
        /// Private Constructor for singleton pattern
        /// </summary>
        private DumpDialog()
            {
            // The flag records whether construction finished, so the finally block can release a
            // half-built window.
            bool completed = false;
            
			// Create the Window
		    try
				{

                // The text box must exist before Size is set, because setting Size triggers
                // layout.
                InitializeComponent();

                // Set the initial size
                Size size = new System.Drawing.Size(500, 500);
                // The window starts at 500 by 500 pixels.
                Size = size;

			    // This is reached only if nothing above threw.
			    completed = true; 
				}
			finally
				{
				// If construction failed, the base window is disposed here, because no caller ever
				// gets a reference to it.
				if (!completed)
					base.Dispose (true);
				}
            }

        /// <summary>
        /// Singleton control for displaying the Dump Dialog
        /// </summary>
        /// <param name="hostingAddIn">
        /// The AddIn to which the lifetime of the dialog is bound; may be null.
        /// </param>
        /// <returns>The single instance of the dialog.</returns>
        public static DumpDialog CreateInstance(AddIn hostingAddIn)
            {
            // Only the first call creates the dialog; later calls return the same instance and
            // ignore hostingAddIn.
            if (null == s_instance)
                {
                s_instance = new DumpDialog();
                // With no add-in given, the dialog is created but not attached as a top-level
                // form.
                if (null != hostingAddIn)
                    {
                    // Attaching binds the window's lifetime to the add-in.
                    s_instance.AttachAsTopLevelForm(hostingAddIn, true);
                    }
                }
            // The instance may be disposed later, which sets s_instance back to null.
            return s_instance;
	    	}

        #region  Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
		    {
            SuspendLayout();

            // Define the RichTextBox used to capture debugging output.
            m_richTextBox = new System.Windows.Forms.RichTextBox();

            m_richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            
            Controls.Add(m_richTextBox);
            
            ResumeLayout();
		    }

        /// <summary>
        /// Append text to the dump dialog
        /// </summary>
        /// <param name="text">
        /// A string representing the text to append to the dump dialog text box.
        /// </param>
        public void AppendText(string text)
            {
            // The text is appended as given; no line break is added, so callers must supply their
            // own.
            m_richTextBox.AppendText(text);
            }
        
        /// <summary>
	    /// Called to clean-up any resources used by the DockableForm.
	    /// </summary>
	    /// <param name="disposing">
        /// <c>true</c> if the disposing process is underway.
        /// </param>
        protected override void Dispose(bool disposing)
		    {
		    // Only an explicit Dispose clears the singleton; the finalizer path leaves the static
		    // field alone.
		    if (disposing)
                {
				// The try block makes sure the base window is released even if clearing the
				// singleton throws.
				try
                    {
                    OnDispose();
                    }
				finally
                    {
			        // The base class gets true, which matches disposing on this path.
			        base.Dispose (true);
                    }
                }
		    else
                {
			    // During finalization only the base class runs its cleanup.
			    base.Dispose (false);
                }
		    }
		
        /// <summary>
        /// Clean up the instance of this dialog.
        /// </summary>
        private void OnDispose()
		    {
            // Clearing the static reference lets the next CreateInstance call build a new window
            // instead of returning a disposed one.
            s_instance = null;
            }
        #endregion
	    }
    }
