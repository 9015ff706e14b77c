/*
 * Shows the weekly schedule as 7 day rows of 24 hourly check boxes, loaded from the user's
 * Schedule string at one character per hour and written back whole on every change. UpdateSchedule
 * compares the cell for the current day and hour with the last known state and acts only when it
 * changes, stopping processors that run on schedule and asking the controller to refresh the GUI.
 * While m_loading is set, the change handlers ignore the values the constructor fills in, so
 * loading writes nothing back. RefreshStatus can be called from any thread and moves itself onto
 * the UI thread.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DistributedProcessingController.Localization;

namespace DistributedProcessingController
{
    /// <summary>
    /// The controller's main window: the weekly schedule of the hours in which the processors run,
    /// the number of processors to use, the processors' state and the way to the settings.
    /// </summary>
    public class SchedulerForm : Form
    {
        /// <summary>
        /// Signature matches RefreshStatus so it can be passed to Invoke.
        /// </summary>
        private delegate void UpdateDelegate();

        /// <summary>
        /// Schedule index h maps to row h / 24 (Sunday = 0) and column h % 24; for example, index
        /// 25 is Monday 1:00.
        /// </summary>
        private const int HoursPerWeek = 7 * 24;

        DistributedProcessingController m_controller;
        bool m_processorsEnabled;
        bool m_loading;

        private DataGridView scheduleGrid;
        private Label statusLabel;
        private Label processorCountLabel;
        private NumericUpDown processorCountUpDown;
        private Button settingsButton;
        private Button closeButton;

        public SchedulerForm(DistributedProcessingController controller)
        {
            m_controller = controller;
            InitializeComponent();

            m_loading = true;
            string schedule = controller.UserSettings.Schedule ?? string.Empty;
            for (int hour = 0; hour < HoursPerWeek; hour++)
            {
                // A shorter or empty schedule leaves the missing hours unchecked, and any
                // character other than '1' also means unchecked.
                scheduleGrid.Rows[hour / 24].Cells[hour % 24].Value = hour < schedule.Length && schedule[hour] == '1';
            }
            // Maximum is set before Value, since a Value outside Minimum..Maximum throws.
            processorCountUpDown.Maximum = Environment.ProcessorCount;
            processorCountUpDown.Value = controller.ProcessorCount;
            m_loading = false;

            // The starting state is only recorded, so nothing is stopped here; UpdateSchedule
            // reacts only to later changes.
            m_processorsEnabled = IsScheduled(DateTime.Now);
        }

        /// <summary>
        /// Gets a value indicating whether the schedule enables the processors at the last update.
        /// </summary>
        public bool ProcessorsEnabled
        {
            get { return m_processorsEnabled; }
        }

        /// <summary>
        /// Whether the schedule enables the processors at the given time.
        /// </summary>
        public bool IsScheduled(DateTime time)
        {
            DataGridViewCell cell = scheduleGrid.Rows[(int)time.DayOfWeek].Cells[time.Hour];
            // true.Equals treats a cell that was never set (null value) as unchecked.
            return true.Equals(cell.Value);
        }

        /// <summary>
        /// Checks the schedule against the clock. When the schedule turns the processors on or off,
        /// the status is refreshed, and processors running on schedule are stopped when it turns them off.
        /// </summary>
        public void UpdateSchedule()
        {
            bool enabled = IsScheduled(DateTime.Now);
            if (enabled == m_processorsEnabled)
            {
                return;
            }

            m_processorsEnabled = enabled;
            // Processors started or stopped by hand keep their state; only schedule-driven ones
            // are stopped.
            if (!enabled && ProcessorState.OnSchedule == m_controller.ProcessorsState)
            {
                m_controller.StopProcessors();
            }
            m_controller.RefreshGui();
        }

        /// <summary>
        /// Shows the controller's current processor state. Callable from any thread.
        /// </summary>
        public void RefreshStatus()
        {
            if (InvokeRequired)
            {
                // Invoke waits for the UI thread, where the call runs again with InvokeRequired
                // false.
                Invoke(new UpdateDelegate(RefreshStatus));
                return;
            }

            statusLabel.Text = I18N.GetString("BRIEF_Status") + " " + m_controller.ProcessorsStateString;
        }

        private void InitializeComponent()
        {
            scheduleGrid = new DataGridView();
            statusLabel = new Label();
            processorCountLabel = new Label();
            processorCountUpDown = new NumericUpDown();
            settingsButton = new Button();
            closeButton = new Button();

            scheduleGrid.AllowUserToAddRows = false;
            scheduleGrid.AllowUserToDeleteRows = false;
            scheduleGrid.AllowUserToResizeColumns = false;
            scheduleGrid.AllowUserToResizeRows = false;
            scheduleGrid.RowHeadersWidth = 90;
            scheduleGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            scheduleGrid.Location = new Point(12, 12);
            scheduleGrid.Size = new Size(700, 182);
            for (int hour = 0; hour < 24; hour++)
            {
                DataGridViewCheckBoxColumn column = new DataGridViewCheckBoxColumn();
                column.HeaderText = hour.ToString();
                column.Width = 25;
                scheduleGrid.Columns.Add(column);
            }
            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
            {
                int row = scheduleGrid.Rows.Add();
                scheduleGrid.Rows[row].HeaderCell.Value = day.ToString();
            }
            scheduleGrid.CurrentCellDirtyStateChanged += new EventHandler(scheduleGrid_CurrentCellDirtyStateChanged);
            scheduleGrid.CellValueChanged += new DataGridViewCellEventHandler(scheduleGrid_CellValueChanged);

            statusLabel.AutoSize = true;
            statusLabel.Location = new Point(12, 224);

            processorCountLabel.AutoSize = true;
            processorCountLabel.Location = new Point(12, 254);
            processorCountLabel.Text = I18N.GetString("BRIEF_ProcessorCount");

            processorCountUpDown.Location = new Point(200, 250);
            processorCountUpDown.Minimum = 1;
            processorCountUpDown.Width = 60;
            processorCountUpDown.ValueChanged += new EventHandler(processorCountUpDown_ValueChanged);

            settingsButton.Location = new Point(526, 250);
            settingsButton.Size = new Size(90, 25);
            settingsButton.Text = I18N.GetString("BRIEF_Settings");
            settingsButton.Click += new EventHandler(settingsButton_Click);

            closeButton.Location = new Point(622, 250);
            closeButton.Size = new Size(90, 25);
            closeButton.Text = I18N.GetString("BRIEF_Close");
            closeButton.Click += new EventHandler(closeButton_Click);

            ClientSize = new Size(724, 287);
            Controls.AddRange(new Control[] { scheduleGrid, statusLabel, processorCountLabel, processorCountUpDown, settingsButton, closeButton });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Text = I18N.GetString("BRIEF_SchedulerTitle");
            Load += new EventHandler(SchedulerForm_Load);
        }

        private void SchedulerForm_Load(object sender, EventArgs e)
        {
            RefreshStatus();
        }

        // A check box cell only changes its value when committed, so commit at once.
        private void scheduleGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (scheduleGrid.IsCurrentCellDirty)
            {
                scheduleGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void scheduleGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (m_loading)
            {
                return;
            }

            // The string is rebuilt from all 168 cells, and UpdateSchedule then applies an edit to
            // the current hour at once.
            StringBuilder schedule = new StringBuilder(HoursPerWeek);
            for (int hour = 0; hour < HoursPerWeek; hour++)
            {
                schedule.Append(true.Equals(scheduleGrid.Rows[hour / 24].Cells[hour % 24].Value) ? '1' : '0');
            }
            m_controller.UserSettings.Schedule = schedule.ToString();
            m_controller.UserSettings.Save();
            UpdateSchedule();
        }

        private void processorCountUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!m_loading)
            {
                // Skipped while loading, so filling in the stored count doesn't set it again.
                m_controller.ProcessorCount = (int)processorCountUpDown.Value;
            }
        }

        private void settingsButton_Click(object sender, EventArgs e)
        {
            m_controller.ShowSettingsDialog();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
