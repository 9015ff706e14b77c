/*
 * Shows a progress dialog for the file transfers of one thread. The dialog runs its own message
 * loop on a separate thread. Transfer callbacks arrive on other threads through TransferStart,
 * TransferUpdate and TransferEnd. Each one writes the shared fields under lock(this) and then
 * queues UpdateProgress onto the dialog thread with BeginInvoke, which copies those fields into
 * the controls. A one-shot open timer waits OpenDelay ms before the dialog may show, so a transfer
 * that ends before then never brings it up. TransferEnd arms a close timer. If no new transfer
 * starts within CloseDelay, the close timer removes the dialog from the manager and sets the exit
 * flag, and the next UpdateProgress closes the form, which ends its message loop.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using Bentley.Exceptions;
using Bentley.EC.Persistence.FileSystemResource;
using Bentley.UI.Attributes;

namespace Bentley.EC.Controls
{
    [DialogInformation (OpenKeyin="NEEDSWORK_OPENKEYIN", CloseKeyin="", EnglishTitle="EC Transfer Progress", 
            FeatureTrackingId="b8c54411-3aa8-11e4-8868-6894231a2840", SourceFile="$Source: ecservices/controls/document/TransferProgressControl.cs $")]
    class TransferProgressControl : System.Windows.Forms.Form
    {
        private System.Windows.Forms.PictureBox m_transferPicture;
        private System.Windows.Forms.Label m_fileNameLabel;
        private System.Windows.Forms.Button m_cancelButton;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label m_bytesLabel;
        private System.Windows.Forms.Label m_statusLabel;
        private System.Windows.Forms.ProgressBar m_transferProgress;

        /// <summary>
        /// Milliseconds passed as the due time of the one-shot open timer; static, so it applies to
        /// every dialog created afterwards.
        /// </summary>
        public static int OpenDelay { get { return s_openTimerDelay; } set { s_openTimerDelay = value; } }
        /// <summary>
        /// Milliseconds between TransferEnd and the close check; TransferEnd restarts the full
        /// delay each time it is called.
        /// </summary>
        public static int CloseDelay { get { return s_closeTimerDelay; } set { s_closeTimerDelay = value; } }

        private const string            LSID_Canceling                      = "Canceling";
        private const string            LSID_Downloading                    = "Downloading";
        private const string            LSID_Uploading                      = "Uploading";
        private const string            LSID_BytesTransfered                = "BytesTransfered";

        private static int              s_openTimerDelay = 1000;
        private static int              s_closeTimerDelay = 2000;

        /// <summary>
        /// Key under which the manager stores this dialog; passed back to RemoveControl when the
        /// dialog shuts down.
        /// </summary>
        private int                     m_threadID = -1;

        /// <summary>
        /// Created by the first TransferStart only and never re-armed, so the open delay applies
        /// once per dialog, not per file.
        /// </summary>
        private System.Threading.Timer  m_openTimer;
        private System.Threading.Timer  m_closeTimer;
        /// <summary>
        /// Set by the open timer tick; until then TransferStart and TransferUpdate do not queue any
        /// UI update.
        /// </summary>
        private bool                    m_displayNow;

        /// <summary>
        /// Set only by the close timer tick; the next UpdateProgress then closes the form instead
        /// of refreshing it.
        /// </summary>
        private bool                    m_exit;

        private bool                    m_inProgress;
        private bool                    m_cancel;
        /// <summary>
        /// Tells UpdateProgress to reset the bar's minimum and step for the file that TransferStart
        /// just recorded.
        /// </summary>
        private bool                    m_newFile;

        private string                  m_statusMessage;
        private string                  m_fileName;
        private int                     m_fileSize;
        private int                     m_bytesReceived;
        /// <summary>
        /// 0 shows the downloading text and 1 the uploading text; any other value leaves the status
        /// blank.
        /// </summary>
        private int                     m_transferType;

        /// <summary>
        /// Also marks whether the controls have been built, because UpdateProgress runs
        /// InitializeComponent only while this is null.
        /// </summary>
        private Image                   m_image;

        private UpdateDelegate          m_updateHandler;

        /// <summary>
        /// Does not build the child controls; that waits for the first visible UpdateProgress. The
        /// minimized, taskbar-less state keeps the window from appearing when the manager's thread
        /// calls Application.Run on it.
        /// </summary>
        internal TransferProgressControl (int threadID)
        {
            m_threadID = threadID;
            m_updateHandler = new UpdateDelegate (UpdateProgress);

            this.Load += new System.EventHandler (this.TransferProgressControl_Load);

            this.WindowState    = FormWindowState.Minimized;
            this.ShowInTaskbar  = false;

            DialogInformation.FeatureTrackOpen (this);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only managed resources are released here, and only when called from Dispose.
            if (disposing)
            {
                if (null != m_openTimer)
                    {
                    m_openTimer.Dispose();
                    m_openTimer = null;
                    }
                if (null != m_closeTimer)
                    {
                    m_closeTimer.Dispose();
                    m_closeTimer = null;
                    }
                if (null != m_image)
                    {
                    m_image.Dispose();
                    }
                if( components != null )
                    components.Dispose();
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TransferProgressControl));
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
            this.m_transferPicture.AccessibleDescription = resources.GetString("m_transferPicture.AccessibleDescription");
            this.m_transferPicture.AccessibleName = resources.GetString("m_transferPicture.AccessibleName");
            this.m_transferPicture.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_transferPicture.Anchor")));
            this.m_transferPicture.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_transferPicture.BackgroundImage")));
            this.m_transferPicture.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_transferPicture.Dock")));
            this.m_transferPicture.Enabled = ((bool)(resources.GetObject("m_transferPicture.Enabled")));
            this.m_transferPicture.Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;
            this.m_transferPicture.Image = ((System.Drawing.Image)(resources.GetObject("m_transferPicture.Image")));
            this.m_transferPicture.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_transferPicture.ImeMode")));
            this.m_transferPicture.Location = ((System.Drawing.Point)(resources.GetObject("m_transferPicture.Location")));
            this.m_transferPicture.Name = "m_transferPicture";
            this.m_transferPicture.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_transferPicture.RightToLeft")));
            this.m_transferPicture.Size = ((System.Drawing.Size)(resources.GetObject("m_transferPicture.Size")));
            this.m_transferPicture.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("m_transferPicture.SizeMode")));
            this.m_transferPicture.TabIndex = ((int)(resources.GetObject("m_transferPicture.TabIndex")));
            this.m_transferPicture.TabStop = false;
            this.m_transferPicture.Text = resources.GetString("m_transferPicture.Text");
            this.m_transferPicture.Visible = ((bool)(resources.GetObject("m_transferPicture.Visible")));
            //
            // m_statusLabel
            //
            this.m_statusLabel.AccessibleDescription = resources.GetString("m_statusLabel.AccessibleDescription");
            this.m_statusLabel.AccessibleName = resources.GetString("m_statusLabel.AccessibleName");
            this.m_statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_statusLabel.Anchor")));
            this.m_statusLabel.AutoSize = ((bool)(resources.GetObject("m_statusLabel.AutoSize")));
            this.m_statusLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_statusLabel.Dock")));
            this.m_statusLabel.Enabled = ((bool)(resources.GetObject("m_statusLabel.Enabled")));
            this.m_statusLabel.Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;
            this.m_statusLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_statusLabel.Image")));
            this.m_statusLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_statusLabel.ImageAlign")));
            this.m_statusLabel.ImageIndex = ((int)(resources.GetObject("m_statusLabel.ImageIndex")));
            this.m_statusLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_statusLabel.ImeMode")));
            this.m_statusLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_statusLabel.Location")));
            this.m_statusLabel.Name = "m_statusLabel";
            this.m_statusLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_statusLabel.RightToLeft")));
            this.m_statusLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_statusLabel.Size")));
            this.m_statusLabel.TabIndex = ((int)(resources.GetObject("m_statusLabel.TabIndex")));
            this.m_statusLabel.Text = resources.GetString("m_statusLabel.Text");
            this.m_statusLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_statusLabel.TextAlign")));
            this.m_statusLabel.Visible = ((bool)(resources.GetObject("m_statusLabel.Visible")));
            //
            // m_fileNameLabel
            //
            this.m_fileNameLabel.AccessibleDescription = resources.GetString("m_fileNameLabel.AccessibleDescription");
            this.m_fileNameLabel.AccessibleName = resources.GetString("m_fileNameLabel.AccessibleName");
            this.m_fileNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_fileNameLabel.Anchor")));
            this.m_fileNameLabel.AutoSize = ((bool)(resources.GetObject("m_fileNameLabel.AutoSize")));
            this.m_fileNameLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_fileNameLabel.Dock")));
            this.m_fileNameLabel.Enabled = ((bool)(resources.GetObject("m_fileNameLabel.Enabled")));
            this.m_fileNameLabel.Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;
            this.m_fileNameLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_fileNameLabel.Image")));
            this.m_fileNameLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_fileNameLabel.ImageAlign")));
            this.m_fileNameLabel.ImageIndex = ((int)(resources.GetObject("m_fileNameLabel.ImageIndex")));
            this.m_fileNameLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_fileNameLabel.ImeMode")));
            this.m_fileNameLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_fileNameLabel.Location")));
            this.m_fileNameLabel.Name = "m_fileNameLabel";
            this.m_fileNameLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_fileNameLabel.RightToLeft")));
            this.m_fileNameLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_fileNameLabel.Size")));
            this.m_fileNameLabel.TabIndex = ((int)(resources.GetObject("m_fileNameLabel.TabIndex")));
            this.m_fileNameLabel.Text = resources.GetString("m_fileNameLabel.Text");
            this.m_fileNameLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_fileNameLabel.TextAlign")));
            this.m_fileNameLabel.Visible = ((bool)(resources.GetObject("m_fileNameLabel.Visible")));
            //
            // m_transferProgress
            //
            this.m_transferProgress.AccessibleDescription = resources.GetString("m_transferProgress.AccessibleDescription");
            this.m_transferProgress.AccessibleName = resources.GetString("m_transferProgress.AccessibleName");
            this.m_transferProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_transferProgress.Anchor")));
            this.m_transferProgress.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_transferProgress.BackgroundImage")));
            this.m_transferProgress.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_transferProgress.Dock")));
            this.m_transferProgress.Enabled = ((bool)(resources.GetObject("m_transferProgress.Enabled")));
            this.m_transferProgress.Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;
            this.m_transferProgress.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_transferProgress.ImeMode")));
            this.m_transferProgress.Location = ((System.Drawing.Point)(resources.GetObject("m_transferProgress.Location")));
            this.m_transferProgress.Name = "m_transferProgress";
            this.m_transferProgress.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_transferProgress.RightToLeft")));
            this.m_transferProgress.Size = ((System.Drawing.Size)(resources.GetObject("m_transferProgress.Size")));
            this.m_transferProgress.TabIndex = ((int)(resources.GetObject("m_transferProgress.TabIndex")));
            this.m_transferProgress.Text = resources.GetString("m_transferProgress.Text");
            this.m_transferProgress.Visible = ((bool)(resources.GetObject("m_transferProgress.Visible")));
            //
            // m_bytesLabel
            //
            this.m_bytesLabel.AccessibleDescription = resources.GetString("m_bytesLabel.AccessibleDescription");
            this.m_bytesLabel.AccessibleName = resources.GetString("m_bytesLabel.AccessibleName");
            this.m_bytesLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_bytesLabel.Anchor")));
            this.m_bytesLabel.AutoSize = ((bool)(resources.GetObject("m_bytesLabel.AutoSize")));
            this.m_bytesLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_bytesLabel.Dock")));
            this.m_bytesLabel.Enabled = ((bool)(resources.GetObject("m_bytesLabel.Enabled")));
            this.m_bytesLabel.Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;
            this.m_bytesLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_bytesLabel.Image")));
            this.m_bytesLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_bytesLabel.ImageAlign")));
            this.m_bytesLabel.ImageIndex = ((int)(resources.GetObject("m_bytesLabel.ImageIndex")));
            this.m_bytesLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_bytesLabel.ImeMode")));
            this.m_bytesLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_bytesLabel.Location")));
            this.m_bytesLabel.Name = "m_bytesLabel";
            this.m_bytesLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_bytesLabel.RightToLeft")));
            this.m_bytesLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_bytesLabel.Size")));
            this.m_bytesLabel.TabIndex = ((int)(resources.GetObject("m_bytesLabel.TabIndex")));
            this.m_bytesLabel.Text = resources.GetString("m_bytesLabel.Text");
            this.m_bytesLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_bytesLabel.TextAlign")));
            this.m_bytesLabel.Visible = ((bool)(resources.GetObject("m_bytesLabel.Visible")));
            //
            // m_cancelButton
            //
            this.m_cancelButton.AccessibleDescription = resources.GetString("m_cancelButton.AccessibleDescription");
            this.m_cancelButton.AccessibleName = resources.GetString("m_cancelButton.AccessibleName");
            this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_cancelButton.Anchor")));
            this.m_cancelButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_cancelButton.BackgroundImage")));
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_cancelButton.Dock")));
            this.m_cancelButton.Enabled = ((bool)(resources.GetObject("m_cancelButton.Enabled")));
            this.m_cancelButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_cancelButton.FlatStyle")));
            this.m_cancelButton.Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;
            this.m_cancelButton.Image = ((System.Drawing.Image)(resources.GetObject("m_cancelButton.Image")));
            this.m_cancelButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_cancelButton.ImageAlign")));
            this.m_cancelButton.ImageIndex = ((int)(resources.GetObject("m_cancelButton.ImageIndex")));
            this.m_cancelButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_cancelButton.ImeMode")));
            this.m_cancelButton.Location = ((System.Drawing.Point)(resources.GetObject("m_cancelButton.Location")));
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_cancelButton.RightToLeft")));
            this.m_cancelButton.Size = ((System.Drawing.Size)(resources.GetObject("m_cancelButton.Size")));
            this.m_cancelButton.TabIndex = ((int)(resources.GetObject("m_cancelButton.TabIndex")));
            this.m_cancelButton.Text = resources.GetString("m_cancelButton.Text");
            this.m_cancelButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_cancelButton.TextAlign")));
            this.m_cancelButton.Visible = ((bool)(resources.GetObject("m_cancelButton.Visible")));
            this.m_cancelButton.Click += new System.EventHandler(this.m_cancelButton_Click);
            //
            // TransferProgressControl
            //
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_bytesLabel);
            this.Controls.Add(this.m_transferProgress);
            this.Controls.Add(this.m_fileNameLabel);
            this.Controls.Add(this.m_statusLabel);
            this.Controls.Add(this.m_transferPicture);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "TransferProgressControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.TopMost = true;
            this.ResumeLayout(false);

            }
        /// <summary>
        /// Application.Run shows the form on start, so Load hides it again until the open delay has
        /// passed.
        /// </summary>
        private void TransferProgressControl_Load(object sender, System.EventArgs e)
            {
            this.Visible = false;
            }
        #endregion

        /// <summary>
        /// Draws the file name itself with path trimming, so a long path keeps its start and its
        /// file name and loses the middle to an ellipsis, on one line with no wrapping.
        /// </summary>
        protected void OnFileLabelPaint (object sender, System.Windows.Forms.PaintEventArgs e)
            {
            Graphics g = e.Graphics;
            SolidBrush brush = new SolidBrush (Color.Black);
            StringFormat format = new StringFormat (StringFormatFlags.NoWrap);
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Near;
            format.Trimming = StringTrimming.EllipsisPath;
            g.DrawString (m_fileName, this.m_fileNameLabel.Font, brush, this.m_fileNameLabel.ClientRectangle, format);
            brush.Dispose();
            }
            
        /// <summary>
        /// Runs on the dialog thread through BeginInvoke, reading fields that the transfer threads
        /// wrote.
        /// </summary>
        private void UpdateProgress()
            {
            // Checked first, so a queued update that arrives after the close tick shuts the form
            // down and touches no control.
            if (this.m_exit)
                {
                this.Close();
                base.Dispose();
                return;
                }

            if (false == this.m_displayNow)
                {
                this.Visible = false;
                return;
                }

            // Runs once on the first display. A failure to load the picture is swallowed so that
            // the dialog still appears.
            if (null == m_image)
                {
                this.InitializeComponent();
                this.m_fileNameLabel.Paint += new PaintEventHandler (this.OnFileLabelPaint);

                try
                    {
                    m_image = Resource.FileCopy;
                    m_transferPicture.Image = m_image;
                    }
                catch (Exception) { }

                this.WindowState    = FormWindowState.Normal;
                this.ShowInTaskbar  = true;

                this.CenterToScreen();
                this.Visible = true;
                }

            if (m_newFile)
                {
                m_transferProgress.Minimum = 0;
                m_transferProgress.Step = 1;
                m_newFile = false;
                }
            bool newRange = false;
            // Maximum must change before Value is assigned below, and newRange forces the value
            // and label to refresh even when the byte count is unchanged.
            if (m_transferProgress.Maximum != m_fileSize)
                {
                m_transferProgress.Maximum = m_fileSize;
                newRange = true;
                }

            if (m_cancel)
                {
                m_statusLabel.Text          = LocalizedStrings.Canceling;
                m_bytesLabel.Text           = string.Empty;
                m_transferProgress.Value    = 0;
                }
            else
                {
                // An explicit status message from TransferUpdate takes priority over the download
                // or upload text; a null message falls back to that text.
                if (m_statusMessage != null)
                    {
                    m_statusLabel.Text      = m_statusMessage;
                    }
                else if (m_inProgress)
                    {
                    if (m_transferType == 0)
                        {
                        m_statusLabel.Text      = LocalizedStrings.Downloading;
                        }
                    else if (m_transferType == 1)
                        {
                        m_statusLabel.Text      = LocalizedStrings.Uploading;
                        }
                    else
                        {
                        m_statusLabel.Text      = string.Empty;
                        }
                    }
                else
                    {
                    m_statusLabel.Text      = string.Empty;
                    }

                if (m_transferProgress.Value != m_bytesReceived || newRange)
                    {
                    // If the count exceeds the maximum, the bar keeps its old value but the label
                    // below still shows the new count.
                    if (m_bytesReceived <= m_transferProgress.Maximum)
                        m_transferProgress.Value    = m_bytesReceived;    // can't set it to a value out of range

                    if (m_bytesReceived > 0)
                        {
                        m_bytesLabel.Text       = string.Format (LocalizedStrings.BytesTransfered, GetByteLabel (m_bytesReceived), GetByteLabel (m_fileSize));
                        }
                    else
                        {
                        m_bytesLabel.Text       = string.Empty;
                        }
                    }
                }
            m_transferProgress.Update();
            }

        /// <summary>
        /// Chooses the unit by decimal thresholds but divides by 1024. For example, 1500 bytes
        /// gives about 1.46 to the KB format and 2,000,000 gives about 1.91 to the MB format.
        /// </summary>
        private string GetByteLabel (int bytes)
            {
            if (bytes < 1000)
                {
                return string.Format (LocalizedStrings.TransferProgressControl_B, bytes);
                }
            else if (bytes < 1000000)
                {
                return string.Format (LocalizedStrings.TransferProgressControl_KB, (double)bytes / (double) 1024.0);
                }
            else
                {
                return string.Format (LocalizedStrings.TransferProgressControl_MB, (double)bytes / (double) (1024.0 * 1024.0));
                }
            }

        /// <summary>
        /// Called under the manager's lock from its start event. It returns 0 once the user has
        /// pressed Cancel and 1 otherwise, and the manager passes this back as the hook's return
        /// code.
        /// </summary>
        public int TransferStart (string fileName, int fileSize, int transferType)
            {
            lock (this)
                {
                m_inProgress = true;

                if (null == m_openTimer)
                    m_openTimer = new System.Threading.Timer (new TimerCallback (this.m_timer_Tick), null, OpenDelay, -1);

                // Stops a pending close, so a dialog that is waiting to close between files stays
                // alive for this transfer.
                if (null != m_closeTimer)
                    m_closeTimer.Change (-1, -1);
                m_newFile       = true;
                m_fileName      = fileName;
                m_fileSize      = fileSize;
                m_bytesReceived = 0;
                m_transferType  = transferType;
                m_statusMessage = null;
                if (m_displayNow)
                    BeginInvoke (this.m_updateHandler);
                }
            if (m_cancel)
                return 0;
            else
                return 1;
            }

        /// <summary>
        /// fileSize may differ from the value given to TransferStart; UpdateProgress resizes the
        /// bar when it does.
        /// </summary>
        public int TransferUpdate (int fileSize, int bytesReceived, string statusMessage)
            {
            lock (this)
                {
                m_fileSize      = fileSize;
                m_bytesReceived = bytesReceived;
                m_statusMessage = statusMessage;
                if (m_displayNow)
                    BeginInvoke (this.m_updateHandler);
                }
            if (m_cancel)
                return 0;
            else
                return 1;
            }

        /// <summary>
        /// Setting the received count to the file size makes the last update show the bar as full.
        /// </summary>
        public void TransferEnd (int reason)
            {
            lock (this)
                {
                m_inProgress = false;
                m_bytesReceived = m_fileSize;
                if (Visible)
                    BeginInvoke (this.m_updateHandler);
                }

            // This runs outside the lock, and the timer is stopped before being re-armed, so each
            // end waits a full CloseDelay from now.
            if (null != m_closeTimer)
                {
                m_closeTimer.Change (-1, -1);
                m_closeTimer.Change (CloseDelay, -1);
                }
            else
                {
                m_closeTimer = new System.Threading.Timer (new TimerCallback (m_closeTimer_Tick), null, CloseDelay, -1);
                }
            }

        /// <summary>
        /// Fires once; the Change call keeps the timer from firing again. It queues an update only
        /// while a transfer is active; otherwise the next TransferStart shows the dialog.
        /// </summary>
        private void m_timer_Tick (object state)
            {
            lock (this)
                {
                if (false == m_exit && null != m_openTimer)
                    {
                    m_openTimer.Change (-1, -1);
                    m_displayNow    = true;
                    if (m_inProgress)
                        BeginInvoke (this.m_updateHandler);
                    }
                }
            }

        private void m_closeTimer_Tick (object state)
            {
            // The close timer first grabs the manager's monitor so the control can be
            // removed from the manager. We then need to grab the local control monitor
            // before we set exit and close down the control thread. When we leave the
            // manager's monitor a new control can be launched for the next transfer.
            lock (TransferProgressManager.s_instance)
                {
                lock (this)
                    {
                    // A tick that was already running when TransferStart stopped the timer finds a
                    // transfer in progress and does nothing.
                    if (false == m_inProgress)
                        {
                        m_closeTimer.Change (-1, -1);
                        m_closeTimer.Dispose();
                        m_closeTimer = null;

                        this.m_exit = true;
                        TransferProgressManager.RemoveControl (this.m_threadID);
                        BeginInvoke (this.m_updateHandler);
                        }
                    }
                }
            }

        /// <summary>
        /// Has no arguments, matching UpdateProgress, so one instance is reused for every
        /// BeginInvoke.
        /// </summary>
        private delegate void UpdateDelegate ();

        /// <summary>
        /// Only sets the flag. The running transfer sees it through the 0 returned by TransferStart
        /// or TransferUpdate, and UpdateProgress shows the canceling text.
        /// </summary>
        private void m_cancelButton_Click (object sender, System.EventArgs e)
            {
            m_cancel = true;
            }
        }
    }
