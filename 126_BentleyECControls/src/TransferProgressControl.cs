/*
 * Shows a per-thread file transfer progress dialog that runs its own message loop on a separate
 * thread, while transfer callbacks arrive on other threads. TransferStart, TransferUpdate and
 * TransferEnd write shared fields under lock(this) and queue UpdateProgress onto the form's thread
 * with BeginInvoke, which reads those fields and redraws. A one-shot open timer sets m_displayNow
 * after OpenDelay, so a transfer that finishes sooner never shows a window, and the controls are
 * built only on the first visible update. After TransferEnd a close timer waits CloseDelay; if no
 * new transfer started, it sets m_exit, removes the control from TransferProgressManager's table
 * and queues the update that closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.FileSystemResource;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Summary description for TransferProgressControl.
    /// </summary>
    internal class TransferProgressControl:System.Windows.Forms.Form
    {
        // Since our UI is a static on a separate thread from the app we use a delegate to call UpdateProgress
        private delegate void UpdateDelegate();

        // Default millisecond delay before the Progress Dialog is displayed, may be changed by backstage code
        static int s_openTimerDelay = 1000;
        // Default millisecond delay after the Progress Dialog is open  before it closes, may be changed by backstage code
        static int s_closeTimerDelay = 2000;
        // LocalizedStrings for messages
        const string LSID_Canceling = "Canceling";
        const string LSID_Downloading = "Downloading";
        const string LSID_Uploading = "Uploading";
        const string LSID_BytesTransfered = "BytesTransfered";

        System.Threading.Timer m_openTimer;
        System.Threading.Timer m_closeTimer;
        /// <summary>
        /// Set only by the open timer; until then Start and Update just store state and queue no UI
        /// work.
        /// </summary>
        bool m_displayNow = false;
        /// <summary>
        /// Set by the close timer; makes the next UpdateProgress close and dispose the form.
        /// </summary>
        bool m_exit = false;
        bool m_inProgress = false;
        /// <summary>
        /// Written on the UI thread by the cancel button and read without the lock by TransferStart
        /// and TransferUpdate.
        /// </summary>
        bool m_cancel = false;
        /// <summary>
        /// Raised by TransferStart so the next UpdateProgress resets the bar's minimum and step for
        /// the new file.
        /// </summary>
        bool m_newFile = false;
        string m_statusMessage;
        String m_fileName;
        int m_fileSize;
        int m_bytesReceived;
        /// <summary>
        /// 0 shows the downloading text, 1 the uploading text, any other value an empty status.
        /// </summary>
        int m_transferType;
        /// <summary>
        /// Key under which TransferProgressManager stores this control; passed back to
        /// RemoveControl on close.
        /// </summary>
        int m_threadID = -1;

        // Component icon and handler
        System.Drawing.Image m_image;
        /// <summary>
        /// Created once in the constructor so every BeginInvoke reuses the same delegate.
        /// </summary>
        UpdateDelegate m_updateHandler;

        private System.Windows.Forms.PictureBox m_transferPicture;
        private System.Windows.Forms.Label m_fileNameLabel;
        private System.Windows.Forms.Button m_cancelButton;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label m_bytesLabel;
        private System.Windows.Forms.Label m_statusLabel;
        private System.Windows.Forms.ProgressBar m_transferProgress;

        /// <summary>
		/// Controls the millisecond delay before the Progress Dialog is displayed.  Defaults to 1000.
		/// </summary>
		/// <remarks>Assign this value once when your final installation is known, as such it is Assembly wide and not thread safe.</remarks>
        public static int OpenDelay
        {
            get {return s_openTimerDelay;}
            set {s_openTimerDelay = value;}
        }

        /// <summary>
		/// Controls the millisecond delay after the Progress Dialog is open  before it closes.  Defaults to 2000.
		/// </summary>
		/// <remarks>Assign this value once when your final installation is known, as such it is Assembly wide and not thread safe.</remarks>
        public static int CloseDelay
        {
            get {return s_closeTimerDelay;}
            set {s_closeTimerDelay = value;}
        }
      
        #region Progress Control
        /// <summary>
        /// Runs on the dialog's own thread; InitializeComponent is deferred, and the form starts
        /// minimized and out of the taskbar so that starting its message loop shows nothing.
        /// </summary>
        internal TransferProgressControl(int threadID)
        {
            m_threadID = threadID;

            // Initialize handler
            m_updateHandler = new UpdateDelegate(UpdateProgress);

            // Events
            this.Load += new System.EventHandler(TransferProgressControl_Load);

            // Control properties
            WindowState = FormWindowState.Minimized;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// The icon image is only non-null once the controls were built in UpdateProgress.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (m_openTimer != null)
                {
                    m_openTimer.Dispose();
                    m_openTimer = null;
                }
                if (m_closeTimer != null)
                {
                    m_closeTimer.Dispose();
                    m_closeTimer = null;
                }
				if(m_image != null)
				{
					m_image.Dispose();
				}
                if(components != null)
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( TransferProgressControl ) );
            this.m_transferPicture = new System.Windows.Forms.PictureBox();
            this.m_statusLabel = new System.Windows.Forms.Label();
            this.m_fileNameLabel = new System.Windows.Forms.Label();
            this.m_transferProgress = new System.Windows.Forms.ProgressBar();
            this.m_bytesLabel = new System.Windows.Forms.Label();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_transferPicture
            // 
            this.m_transferPicture.AccessibleDescription = ( (string)( resources.GetString( "m_transferPicture.AccessibleDescription" ) ) );
            this.m_transferPicture.AccessibleName = ( (string)( resources.GetString( "m_transferPicture.AccessibleName" ) ) );
            this.m_transferPicture.Anchor = ( (System.Windows.Forms.AnchorStyles)( resources.GetObject( "m_transferPicture.Anchor" ) ) );
            this.m_transferPicture.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "m_transferPicture.BackgroundImage" ) ) );
            this.m_transferPicture.Dock = ( (System.Windows.Forms.DockStyle)( resources.GetObject( "m_transferPicture.Dock" ) ) );
            this.m_transferPicture.Enabled = ( (bool)( resources.GetObject( "m_transferPicture.Enabled" ) ) );
            this.m_transferPicture.Font = ( (System.Drawing.Font)( resources.GetObject( "m_transferPicture.Font" ) ) );
            this.m_transferPicture.Image = ( (System.Drawing.Image)( resources.GetObject( "m_transferPicture.Image" ) ) );
            this.m_transferPicture.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "m_transferPicture.ImeMode" ) ) );
            this.m_transferPicture.Location = ( (System.Drawing.Point)( resources.GetObject( "m_transferPicture.Location" ) ) );
            this.m_transferPicture.Name = "m_transferPicture";
            this.m_transferPicture.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "m_transferPicture.RightToLeft" ) ) );
            this.m_transferPicture.Size = ( (System.Drawing.Size)( resources.GetObject( "m_transferPicture.Size" ) ) );
            this.m_transferPicture.SizeMode = ( (System.Windows.Forms.PictureBoxSizeMode)( resources.GetObject( "m_transferPicture.SizeMode" ) ) );
            this.m_transferPicture.TabIndex = ( (int)( resources.GetObject( "m_transferPicture.TabIndex" ) ) );
            this.m_transferPicture.TabStop = false;
            this.m_transferPicture.Text = resources.GetString( "m_transferPicture.Text" );
            this.m_transferPicture.Visible = ( (bool)( resources.GetObject( "m_transferPicture.Visible" ) ) );
            // 
            // m_statusLabel
            // 
            this.m_statusLabel.AccessibleDescription = ( (string)( resources.GetString( "m_statusLabel.AccessibleDescription" ) ) );
            this.m_statusLabel.AccessibleName = ( (string)( resources.GetString( "m_statusLabel.AccessibleName" ) ) );
            this.m_statusLabel.Anchor = ( (System.Windows.Forms.AnchorStyles)( resources.GetObject( "m_statusLabel.Anchor" ) ) );
            this.m_statusLabel.AutoSize = ( (bool)( resources.GetObject( "m_statusLabel.AutoSize" ) ) );
            this.m_statusLabel.Dock = ( (System.Windows.Forms.DockStyle)( resources.GetObject( "m_statusLabel.Dock" ) ) );
            this.m_statusLabel.Enabled = ( (bool)( resources.GetObject( "m_statusLabel.Enabled" ) ) );
            this.m_statusLabel.Font = ( (System.Drawing.Font)( resources.GetObject( "m_statusLabel.Font" ) ) );
            this.m_statusLabel.Image = ( (System.Drawing.Image)( resources.GetObject( "m_statusLabel.Image" ) ) );
            this.m_statusLabel.ImageAlign = ( (System.Drawing.ContentAlignment)( resources.GetObject( "m_statusLabel.ImageAlign" ) ) );
            this.m_statusLabel.ImageIndex = ( (int)( resources.GetObject( "m_statusLabel.ImageIndex" ) ) );
            this.m_statusLabel.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "m_statusLabel.ImeMode" ) ) );
            this.m_statusLabel.Location = ( (System.Drawing.Point)( resources.GetObject( "m_statusLabel.Location" ) ) );
            this.m_statusLabel.Name = "m_statusLabel";
            this.m_statusLabel.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "m_statusLabel.RightToLeft" ) ) );
            this.m_statusLabel.Size = ( (System.Drawing.Size)( resources.GetObject( "m_statusLabel.Size" ) ) );
            this.m_statusLabel.TabIndex = ( (int)( resources.GetObject( "m_statusLabel.TabIndex" ) ) );
            this.m_statusLabel.Text = resources.GetString( "m_statusLabel.Text" );
            this.m_statusLabel.TextAlign = ( (System.Drawing.ContentAlignment)( resources.GetObject( "m_statusLabel.TextAlign" ) ) );
            this.m_statusLabel.Visible = ( (bool)( resources.GetObject( "m_statusLabel.Visible" ) ) );
            // 
            // m_fileNameLabel
            // 
            this.m_fileNameLabel.AccessibleDescription = ( (string)( resources.GetString( "m_fileNameLabel.AccessibleDescription" ) ) );
            this.m_fileNameLabel.AccessibleName = ( (string)( resources.GetString( "m_fileNameLabel.AccessibleName" ) ) );
            this.m_fileNameLabel.Anchor = ( (System.Windows.Forms.AnchorStyles)( resources.GetObject( "m_fileNameLabel.Anchor" ) ) );
            this.m_fileNameLabel.AutoSize = ( (bool)( resources.GetObject( "m_fileNameLabel.AutoSize" ) ) );
            this.m_fileNameLabel.Dock = ( (System.Windows.Forms.DockStyle)( resources.GetObject( "m_fileNameLabel.Dock" ) ) );
            this.m_fileNameLabel.Enabled = ( (bool)( resources.GetObject( "m_fileNameLabel.Enabled" ) ) );
            this.m_fileNameLabel.Font = ( (System.Drawing.Font)( resources.GetObject( "m_fileNameLabel.Font" ) ) );
            this.m_fileNameLabel.Image = ( (System.Drawing.Image)( resources.GetObject( "m_fileNameLabel.Image" ) ) );
            this.m_fileNameLabel.ImageAlign = ( (System.Drawing.ContentAlignment)( resources.GetObject( "m_fileNameLabel.ImageAlign" ) ) );
            this.m_fileNameLabel.ImageIndex = ( (int)( resources.GetObject( "m_fileNameLabel.ImageIndex" ) ) );
            this.m_fileNameLabel.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "m_fileNameLabel.ImeMode" ) ) );
            this.m_fileNameLabel.Location = ( (System.Drawing.Point)( resources.GetObject( "m_fileNameLabel.Location" ) ) );
            this.m_fileNameLabel.Name = "m_fileNameLabel";
            this.m_fileNameLabel.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "m_fileNameLabel.RightToLeft" ) ) );
            this.m_fileNameLabel.Size = ( (System.Drawing.Size)( resources.GetObject( "m_fileNameLabel.Size" ) ) );
            this.m_fileNameLabel.TabIndex = ( (int)( resources.GetObject( "m_fileNameLabel.TabIndex" ) ) );
            this.m_fileNameLabel.Text = resources.GetString( "m_fileNameLabel.Text" );
            this.m_fileNameLabel.TextAlign = ( (System.Drawing.ContentAlignment)( resources.GetObject( "m_fileNameLabel.TextAlign" ) ) );
            this.m_fileNameLabel.Visible = ( (bool)( resources.GetObject( "m_fileNameLabel.Visible" ) ) );
            // 
            // m_transferProgress
            // 
            this.m_transferProgress.AccessibleDescription = ( (string)( resources.GetString( "m_transferProgress.AccessibleDescription" ) ) );
            this.m_transferProgress.AccessibleName = ( (string)( resources.GetString( "m_transferProgress.AccessibleName" ) ) );
            this.m_transferProgress.Anchor = ( (System.Windows.Forms.AnchorStyles)( resources.GetObject( "m_transferProgress.Anchor" ) ) );
            this.m_transferProgress.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "m_transferProgress.BackgroundImage" ) ) );
            this.m_transferProgress.Dock = ( (System.Windows.Forms.DockStyle)( resources.GetObject( "m_transferProgress.Dock" ) ) );
            this.m_transferProgress.Enabled = ( (bool)( resources.GetObject( "m_transferProgress.Enabled" ) ) );
            this.m_transferProgress.Font = ( (System.Drawing.Font)( resources.GetObject( "m_transferProgress.Font" ) ) );
            this.m_transferProgress.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "m_transferProgress.ImeMode" ) ) );
            this.m_transferProgress.Location = ( (System.Drawing.Point)( resources.GetObject( "m_transferProgress.Location" ) ) );
            this.m_transferProgress.Name = "m_transferProgress";
            this.m_transferProgress.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "m_transferProgress.RightToLeft" ) ) );
            this.m_transferProgress.Size = ( (System.Drawing.Size)( resources.GetObject( "m_transferProgress.Size" ) ) );
            this.m_transferProgress.TabIndex = ( (int)( resources.GetObject( "m_transferProgress.TabIndex" ) ) );
            this.m_transferProgress.Text = resources.GetString( "m_transferProgress.Text" );
            this.m_transferProgress.Visible = ( (bool)( resources.GetObject( "m_transferProgress.Visible" ) ) );
            // 
            // m_bytesLabel
            // 
            this.m_bytesLabel.AccessibleDescription = ( (string)( resources.GetString( "m_bytesLabel.AccessibleDescription" ) ) );
            this.m_bytesLabel.AccessibleName = ( (string)( resources.GetString( "m_bytesLabel.AccessibleName" ) ) );
            this.m_bytesLabel.Anchor = ( (System.Windows.Forms.AnchorStyles)( resources.GetObject( "m_bytesLabel.Anchor" ) ) );
            this.m_bytesLabel.AutoSize = ( (bool)( resources.GetObject( "m_bytesLabel.AutoSize" ) ) );
            this.m_bytesLabel.Dock = ( (System.Windows.Forms.DockStyle)( resources.GetObject( "m_bytesLabel.Dock" ) ) );
            this.m_bytesLabel.Enabled = ( (bool)( resources.GetObject( "m_bytesLabel.Enabled" ) ) );
            this.m_bytesLabel.Font = ( (System.Drawing.Font)( resources.GetObject( "m_bytesLabel.Font" ) ) );
            this.m_bytesLabel.Image = ( (System.Drawing.Image)( resources.GetObject( "m_bytesLabel.Image" ) ) );
            this.m_bytesLabel.ImageAlign = ( (System.Drawing.ContentAlignment)( resources.GetObject( "m_bytesLabel.ImageAlign" ) ) );
            this.m_bytesLabel.ImageIndex = ( (int)( resources.GetObject( "m_bytesLabel.ImageIndex" ) ) );
            this.m_bytesLabel.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "m_bytesLabel.ImeMode" ) ) );
            this.m_bytesLabel.Location = ( (System.Drawing.Point)( resources.GetObject( "m_bytesLabel.Location" ) ) );
            this.m_bytesLabel.Name = "m_bytesLabel";
            this.m_bytesLabel.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "m_bytesLabel.RightToLeft" ) ) );
            this.m_bytesLabel.Size = ( (System.Drawing.Size)( resources.GetObject( "m_bytesLabel.Size" ) ) );
            this.m_bytesLabel.TabIndex = ( (int)( resources.GetObject( "m_bytesLabel.TabIndex" ) ) );
            this.m_bytesLabel.Text = resources.GetString( "m_bytesLabel.Text" );
            this.m_bytesLabel.TextAlign = ( (System.Drawing.ContentAlignment)( resources.GetObject( "m_bytesLabel.TextAlign" ) ) );
            this.m_bytesLabel.Visible = ( (bool)( resources.GetObject( "m_bytesLabel.Visible" ) ) );
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.AccessibleDescription = ( (string)( resources.GetString( "m_cancelButton.AccessibleDescription" ) ) );
            this.m_cancelButton.AccessibleName = ( (string)( resources.GetString( "m_cancelButton.AccessibleName" ) ) );
            this.m_cancelButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( resources.GetObject( "m_cancelButton.Anchor" ) ) );
            this.m_cancelButton.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "m_cancelButton.BackgroundImage" ) ) );
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Dock = ( (System.Windows.Forms.DockStyle)( resources.GetObject( "m_cancelButton.Dock" ) ) );
            this.m_cancelButton.Enabled = ( (bool)( resources.GetObject( "m_cancelButton.Enabled" ) ) );
            this.m_cancelButton.FlatStyle = ( (System.Windows.Forms.FlatStyle)( resources.GetObject( "m_cancelButton.FlatStyle" ) ) );
            this.m_cancelButton.Font = ( (System.Drawing.Font)( resources.GetObject( "m_cancelButton.Font" ) ) );
            this.m_cancelButton.Image = ( (System.Drawing.Image)( resources.GetObject( "m_cancelButton.Image" ) ) );
            this.m_cancelButton.ImageAlign = ( (System.Drawing.ContentAlignment)( resources.GetObject( "m_cancelButton.ImageAlign" ) ) );
            this.m_cancelButton.ImageIndex = ( (int)( resources.GetObject( "m_cancelButton.ImageIndex" ) ) );
            this.m_cancelButton.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "m_cancelButton.ImeMode" ) ) );
            this.m_cancelButton.Location = ( (System.Drawing.Point)( resources.GetObject( "m_cancelButton.Location" ) ) );
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "m_cancelButton.RightToLeft" ) ) );
            this.m_cancelButton.Size = ( (System.Drawing.Size)( resources.GetObject( "m_cancelButton.Size" ) ) );
            this.m_cancelButton.TabIndex = ( (int)( resources.GetObject( "m_cancelButton.TabIndex" ) ) );
            this.m_cancelButton.Text = resources.GetString( "m_cancelButton.Text" );
            this.m_cancelButton.TextAlign = ( (System.Drawing.ContentAlignment)( resources.GetObject( "m_cancelButton.TextAlign" ) ) );
            this.m_cancelButton.Visible = ( (bool)( resources.GetObject( "m_cancelButton.Visible" ) ) );
            this.m_cancelButton.Click += new System.EventHandler( this.m_cancelButton_Click );
            // 
            // TransferProgressControl
            // 
            this.AccessibleDescription = ( (string)( resources.GetString( "$this.AccessibleDescription" ) ) );
            this.AccessibleName = ( (string)( resources.GetString( "$this.AccessibleName" ) ) );
            this.AutoScaleBaseSize = ( (System.Drawing.Size)( resources.GetObject( "$this.AutoScaleBaseSize" ) ) );
            this.AutoScroll = ( (bool)( resources.GetObject( "$this.AutoScroll" ) ) );
            this.AutoScrollMargin = ( (System.Drawing.Size)( resources.GetObject( "$this.AutoScrollMargin" ) ) );
            this.AutoScrollMinSize = ( (System.Drawing.Size)( resources.GetObject( "$this.AutoScrollMinSize" ) ) );
            this.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "$this.BackgroundImage" ) ) );
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = ( (System.Drawing.Size)( resources.GetObject( "$this.ClientSize" ) ) );
            this.Controls.Add( this.m_cancelButton );
            this.Controls.Add( this.m_bytesLabel );
            this.Controls.Add( this.m_transferProgress );
            this.Controls.Add( this.m_fileNameLabel );
            this.Controls.Add( this.m_statusLabel );
            this.Controls.Add( this.m_transferPicture );
            this.Enabled = ( (bool)( resources.GetObject( "$this.Enabled" ) ) );
            this.Font = ( (System.Drawing.Font)( resources.GetObject( "$this.Font" ) ) );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "$this.ImeMode" ) ) );
            this.Location = ( (System.Drawing.Point)( resources.GetObject( "$this.Location" ) ) );
            this.MaximizeBox = false;
            this.MaximumSize = ( (System.Drawing.Size)( resources.GetObject( "$this.MaximumSize" ) ) );
            this.MinimumSize = ( (System.Drawing.Size)( resources.GetObject( "$this.MinimumSize" ) ) );
            this.Name = "TransferProgressControl";
            this.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "$this.RightToLeft" ) ) );
            this.StartPosition = ( (System.Windows.Forms.FormStartPosition)( resources.GetObject( "$this.StartPosition" ) ) );
            this.Text = resources.GetString( "$this.Text" );
            this.TopMost = true;
            this.ResumeLayout( false );

        }
        #endregion

        /// <summary>
        /// On Control Load
        /// </summary>
        private void TransferProgressControl_Load(object sender, System.EventArgs e)
        {
            // Hides the form as soon as the message loop shows it; the loop keeps running so
            // queued updates can still reach this thread.
            this.Visible = false;
        }
        #endregion

        #region Form event handlers
        /// <summary>
        /// Draws m_fileName over the label with path-ellipsis trimming, so a long path is shortened
        /// in the middle instead of wrapping; hooked up in UpdateProgress after the controls are
        /// built.
        /// </summary>
        protected void OnFileLabelPaint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            SolidBrush brush = new SolidBrush(System.Drawing.Color.Black);
            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Near;
            format.Trimming = StringTrimming.EllipsisPath;
            graphics.DrawString(m_fileName, m_fileNameLabel.Font, brush, m_fileNameLabel.ClientRectangle, format);
            brush.Dispose();
        }
        #endregion

        #region Functions to be handled on the UI thread
        /// <summary>
        /// Runs only on the form's thread. Checks run in order: exit first, then stay hidden until
        /// the open delay has passed, then build the controls lazily, then refresh bar and labels.
        /// </summary>
        private void UpdateProgress()
        {
            if (m_exit)
            {
                Close();
                base.Dispose();
                return;
            }
            if (!m_displayNow)
            {
                Visible = false;
                return;
            }
            // A null m_image is the test for whether the controls still need building and the
            // window still needs restoring and centering.
            if (m_image == null)
            {
                InitializeComponent();

                // Form events
                this.m_fileNameLabel.Paint +=new PaintEventHandler(OnFileLabelPaint);

                // Any exception while loading the icon is swallowed, so the dialog still appears
                // without a picture.
                try
                {
                    m_image   = Resource.FileCopy;
                    m_transferPicture.Image  = m_image;
                }
                catch (Exception )
                {
                }
                WindowState = FormWindowState.Normal;
                ShowInTaskbar = true;
                CenterToScreen();
                Visible = true;
            }

            if (m_newFile)
            {
                m_transferProgress.Minimum = 0;
                m_transferProgress.Step = 1;
                m_newFile = false;
            }
            bool maxChanged = false;
            // Maximum tracks the latest size; maxChanged forces the value and byte label to
            // refresh even if the byte count did not move.
            if (m_transferProgress.Maximum != m_fileSize)
            {
                m_transferProgress.Maximum = m_fileSize;
                maxChanged = true;
            }

            // While cancelling the bar is zeroed and the byte label cleared; progress values are
            // ignored.
            if (m_cancel)
            {
                m_statusLabel.Text = LocalizedStrings.Canceling;     // "Canceling"
                m_bytesLabel.Text = String.Empty;
                m_transferProgress.Value = 0;
            }
            else
            {
                // An explicit status message wins, then the transfer type while in progress; after
                // TransferEnd clears m_inProgress the status is blanked.
                if (m_statusMessage != null)
                {
                    m_statusLabel.Text = m_statusMessage;
                }
                else if (m_inProgress)
                {
                    if (m_transferType == 0)
                    {
                        m_statusLabel.Text = LocalizedStrings.Downloading;  // "Downloading"
                    }
                    else if (m_transferType == 1)
                    {
                        m_statusLabel.Text = LocalizedStrings.Uploading;    // "Uploading"
                    }
                    else
                    {
                        m_statusLabel.Text = String.Empty;
                    }
                }
                else
                {
					m_statusLabel.Text = String.Empty;
                }

                if (m_transferProgress.Value != m_bytesReceived || maxChanged)
                {
                    // The value is only applied when within Maximum, since a ProgressBar rejects
                    // larger values; 5000 bytes against a 4096 maximum leaves the bar as is while
                    // the label still updates.
                    if (m_bytesReceived <= m_transferProgress.Maximum)
                    {
                        m_transferProgress.Value = m_bytesReceived;
                    }
                    if (m_bytesReceived > 0)
                    {
                        m_bytesLabel.Text = String.Format(LocalizedStrings.BytesTransfered,    // "{0} of {1}"
                                                          GetByteLabel(m_bytesReceived), GetByteLabel(m_fileSize));
                    }
                    else
                    {
                        m_bytesLabel.Text = String.Empty;
                    }
                }
            }
            // Repaints the bar at once instead of waiting for the next paint message.
            m_transferProgress.Update();
        }

        /// <summary>
        /// Thresholds count in thousands while divisors are powers of 1024: 999 gives the byte
        /// format with 999, 1500 gives 1500/1024 = 1.46484375 KB, and 999999 gives about 976.56 KB.
        /// </summary>
        private string GetByteLabel(int bytes)
        {
            if (bytes < 1000)
            {
                return String.Format(LocalizedStrings.TransferProgressControl_B, bytes );     // "{0}B"
            }
            if (bytes < 1000000)
            {
                return String.Format(LocalizedStrings.TransferProgressControl_KB, bytes/1024.0 );     // "{0}KB"
            }
            return String.Format(LocalizedStrings.TransferProgressControl_MB, bytes/1048576.0 );   // "{0}MB"
        }
        #endregion

        #region IProgress Interface
        /// <summary>
        /// Handle transfer start
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fileSize"></param>
        /// <param name="transferType"></param>
        /// <returns>0 on cancel, 1 to continue</returns>
        public int TransferStart( String fileName, int fileSize, int transferType)
        {
            // The open timer is created once per control and never re-armed, so the delay counts
            // from the first transfer; a pending close timer is stopped so back-to-back transfers
            // reuse the same dialog.
            lock (this)     // CallOnHost may get in via another thread during this busy point
            {
                m_inProgress = true;

                if (m_openTimer == null)
                {
                    m_openTimer = new System.Threading.Timer(new TimerCallback(m_timer_Tick), null, OpenDelay, -1 );
                }
                if (m_closeTimer != null)
                {
                    m_closeTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }

                // Per-file state is reset here; a null status message lets UpdateProgress fall
                // back to the transfer-type text.
                m_newFile = true;
                m_fileName = fileName;
                m_fileSize = fileSize;
                m_bytesReceived = 0;
                m_transferType = transferType;
                m_statusMessage = null;

                // Before the open timer fires the values are only stored; the timer queues the
                // update that picks them up.
                if (m_displayNow)
                {
                    BeginInvoke(m_updateHandler);
                }
            }   // lock

            // m_cancel is never reset, so once cancel is pressed every later start or update on
            // this control returns 0.
            if (m_cancel)
            {
                return 0;
            }
            return 1;
        }
        /// <summary>
        /// Handle transfer update
        /// </summary>
        /// <param name="fileSize">Size of file being transferred</param>
        /// <param name="bytesReceived">Number of bytes completed</param>
        /// <param name="statusMessage">Optional override of status text</param>
        /// <returns>0 on cancel, 1 to continue</returns>
        public int TransferUpdate( int fileSize, int bytesReceived, String statusMessage)
        {
            // A null statusMessage clears any earlier override.
            lock (this)     // CallOnHost may get in via another thread during this busy point
            {
                m_fileSize = fileSize;
                m_bytesReceived = bytesReceived;
                m_statusMessage = statusMessage;

                if (m_displayNow)
                {
                    BeginInvoke(m_updateHandler);
                }
            }   // lock

            if (m_cancel)
            {
                return 0;
            }
            return 1;
        }
		/// <summary>
		/// Handle transfer end
		/// </summary>
		/// <param name="reason"></param>
		public void TransferEnd(int reason)
		{
			// Setting bytes to the file size shows the bar as full; an update is queued only if
			// the form is showing.
			lock(this)     // CallOnHost may get in via another thread during this busy point
			{
				m_inProgress = false;
                m_bytesReceived = m_fileSize;
                if (Visible)
                {
                    BeginInvoke(m_updateHandler);
                }
			}
            // Re-arms the existing one-shot close timer so the countdown starts over from this
            // end.
            if (m_closeTimer != null)
            {
                m_closeTimer.Change(Timeout.Infinite, Timeout.Infinite);
                m_closeTimer.Change( CloseDelay, Timeout.Infinite);
            }
            else
            {
                // A period of -1 makes the timer fire once.
                m_closeTimer = new System.Threading.Timer(new TimerCallback(m_closeTimer_Tick), null, CloseDelay, -1 );
            }
        }
        #endregion

        #region Timers
        /// <summary>
        /// Called during open delay wait, updates if there is transfer in progress
        /// </summary>
        private void m_timer_Tick(object state)
        {
            // Fires once on a thread-pool thread after OpenDelay; if no transfer is running, the
            // next TransferStart queues the first update instead.
            lock (this)
            {
                // Skips the work when the dialog is already closing or the timer was disposed.
                if (!m_exit && m_openTimer != null)
                {
                    m_openTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    m_displayNow = true;
                    if (m_inProgress)
                    {
                        BeginInvoke(m_updateHandler);
                    }
                }
            }   // lock
        }

        /// <summary>
        /// Close down the display
        /// </summary>
        private void m_closeTimer_Tick(object state)
        {
            // Locking the manager before this control matches the manager's start path, which
            // holds its own lock while calling TransferStart, so the in-progress check and removal
            // cannot interleave with a start that looks this control up.
            lock (TransferProgressManager.s_instance)       // needed to prevent race condition with TransferInProgress
            {
                lock (this)
                {
                    // If a transfer restarted after the end, the dialog stays open and the timer
                    // is left for the next TransferEnd to re-arm.
                    if (!m_inProgress)
                    {
                        m_closeTimer.Change(Timeout.Infinite, Timeout.Infinite);
                        m_closeTimer.Dispose();
                        m_closeTimer = null;
                        m_exit = true;
                        // Removed from the table before closing so the next transfer on this
                        // thread builds a fresh control.
                        TransferProgressManager.RemoveControl(m_threadID);
                        // UpdateProgress sees m_exit and closes the form, which ends this thread's
                        // message loop.
                        BeginInvoke(m_updateHandler);
                    }
                }   // lock
            }   // lock
        }
        #endregion

        /// <summary>
        /// Handle cancel button
        /// </summary>
        private void m_cancelButton_Click(object sender, System.EventArgs e)
        {
            // Only raises the flag: the transfer learns of it as a 0 from its next start or
            // update, and the dialog shows the cancelling text on its next refresh.
            m_cancel = true;
        }
    }
}
