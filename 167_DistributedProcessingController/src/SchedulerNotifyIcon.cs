/*
 * A hidden, taskbar-less form (opacity 0) whose only visible part is a tray icon with a context
 * menu. Each menu click, or a double-click on the icon, is forwarded to the shared controller to
 * show windows, exit, or change the processors' state. RefreshStatus copies the controller's state
 * string into a menu item and hops to the GUI thread first when called from another thread. The
 * form's Load event performs the first refresh.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Bentley.DistributedProcessing;

namespace DistributedProcessingController
{
    /// <summary>
    /// Summary description for SchedulerNotifyIcon.
    /// </summary>
    public class SchedulerNotifyIcon : System.Windows.Forms.Form
    {

        private delegate void UpdateDelegate();
        /// <summary>
        /// Set once in the constructor and read by every handler and by RefreshStatus, so it must
        /// not be null.
        /// </summary>
        DistributedProcessingController m_controller;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenu notifyIconMenu;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuItem openMenuItem;
        private System.Windows.Forms.MenuItem exitMenuItem;
        private System.Windows.Forms.MenuItem startAllMenuItem;
        private System.Windows.Forms.MenuItem stopAllMenuItem;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem resumeMenuItem;
        private System.Windows.Forms.MenuItem statusLabelMenuItem;
        private System.Windows.Forms.MenuItem statusMenuItem;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItem6;

        public SchedulerNotifyIcon(DistributedProcessingController controller)
        {
            // Assigned before InitializeComponent so the controller is in place before the Load
            // handler reads it through RefreshStatus.
            m_controller = controller;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

        }

        public void RefreshStatus()
        {

            // True when the caller is not on the thread that owns the form's handle; menu items
            // may only be changed on that thread, so the method re-enters itself there.
            if (InvokeRequired)
            {
                UpdateDelegate d = new UpdateDelegate(RefreshStatus);
                // This will be invoked on the secondary processing thread.
                // It will block until the GUI thread has run the delegate.
                Invoke(d);
                return;

            }

            // Fills the item at menu index 8, which sits under the status label item at index 7.
            statusMenuItem.Text = m_controller.ProcessorsStateString;

        }

        /// <summary>
        /// Clean up any resources being used.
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

            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchedulerNotifyIcon));
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.notifyIconMenu = new System.Windows.Forms.ContextMenu();
            this.openMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.startAllMenuItem = new System.Windows.Forms.MenuItem();
            this.stopAllMenuItem = new System.Windows.Forms.MenuItem();
            this.resumeMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.statusLabelMenuItem = new System.Windows.Forms.MenuItem();
            this.statusMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.exitMenuItem = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenu = this.notifyIconMenu;
            resources.ApplyResources(this.notifyIcon, "notifyIcon");
            this.notifyIcon.DoubleClick += new System.EventHandler(this.openMenuItem_Click);
            // 
            // notifyIconMenu
            // 
            this.notifyIconMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.openMenuItem,
            this.menuItem3,
            this.menuItem1,
            this.startAllMenuItem,
            this.stopAllMenuItem,
            this.resumeMenuItem,
            this.menuItem2,
            this.statusLabelMenuItem,
            this.statusMenuItem,
            this.menuItem6,
            this.exitMenuItem});
            // 
            // openMenuItem
            // 
            this.openMenuItem.Index = 0;
            resources.ApplyResources(this.openMenuItem, "openMenuItem");
            this.openMenuItem.Click += new System.EventHandler(this.openMenuItem_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 1;
            resources.ApplyResources(this.menuItem3, "menuItem3");
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 2;
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // startAllMenuItem
            // 
            this.startAllMenuItem.Index = 3;
            resources.ApplyResources(this.startAllMenuItem, "startAllMenuItem");
            this.startAllMenuItem.Click += new System.EventHandler(this.startAllMenuItem_Click);
            // 
            // stopAllMenuItem
            // 
            this.stopAllMenuItem.Index = 4;
            resources.ApplyResources(this.stopAllMenuItem, "stopAllMenuItem");
            this.stopAllMenuItem.Click += new System.EventHandler(this.stopAllMenuItem_Click);
            // 
            // resumeMenuItem
            // 
            this.resumeMenuItem.Index = 5;
            resources.ApplyResources(this.resumeMenuItem, "resumeMenuItem");
            this.resumeMenuItem.Click += new System.EventHandler(this.resumeMenuItem_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 6;
            resources.ApplyResources(this.menuItem2, "menuItem2");
            // 
            // statusLabelMenuItem
            // 
            resources.ApplyResources(this.statusLabelMenuItem, "statusLabelMenuItem");
            this.statusLabelMenuItem.Index = 7;
            // 
            // statusMenuItem
            // 
            resources.ApplyResources(this.statusMenuItem, "statusMenuItem");
            this.statusMenuItem.Index = 8;
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 9;
            resources.ApplyResources(this.menuItem6, "menuItem6");
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Index = 10;
            resources.ApplyResources(this.exitMenuItem, "exitMenuItem");
            this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
            // 
            // SchedulerNotifyIcon
            // 
            resources.ApplyResources(this, "$this");
            this.ContextMenu = this.notifyIconMenu;
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SchedulerNotifyIcon";
            this.Opacity = 0;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.SchedulerNotifyIcon_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void refreshMenuItem_Click(object sender, System.EventArgs e)
        {
            
        }

        private void openMenuItem_Click(object sender, System.EventArgs e)
        {

            m_controller.ShowScheduler();

        }

        private void exitMenuItem_Click(object sender, System.EventArgs e)
        {

            m_controller.Exit();

        }

        private void startAllMenuItem_Click(object sender, System.EventArgs e)
        {

            // If processors are already enabled, the click does nothing, so their current mode
            // (for example on schedule) is left unchanged.
            if (!m_controller.ProcessorsEnabled)
            {
                // All processors are stopped, so change the mode to manual.
                m_controller.ProcessorsState = ProcessorState.ManuallyStarted;
            }

        }

        private void stopAllMenuItem_Click(object sender, System.EventArgs e)
        {

            // The state is switched only when processors are enabled; the stop call below runs
            // either way.
            if (m_controller.ProcessorsEnabled)
            {
                // All processors are started, so change the mode to manual.
                m_controller.ProcessorsState = ProcessorState.ManuallyStopped;
            }

            // Runs even when processors were already disabled, so every click issues a stop.
            m_controller.StopProcessors();

        }

        private void resumeMenuItem_Click(object sender, System.EventArgs e)
        {

            // Change the mode to scheduled.
            m_controller.ProcessorsState = ProcessorState.OnSchedule;

            // Setting OnSchedule does not start anything here; if processors are disabled, they
            // are explicitly stopped.
            if (!m_controller.ProcessorsEnabled)
            {
                // Since no processors are currently running, we are actively ensuring
                // that they do not start, because they are still not allowed.
                m_controller.StopProcessors();
            }

        }

        private void SchedulerNotifyIcon_Load(object sender, System.EventArgs e)
        {

            // Fills the status text once when the form loads, before any later refresh.
            RefreshStatus();

        }

        private void menuItem3_Click(object sender, System.EventArgs e)
        {
            // The handler for the menu item at index 1; it opens the job monitor through the
            // controller.
            m_controller.ShowJobMonitor();
        }

    }

}
