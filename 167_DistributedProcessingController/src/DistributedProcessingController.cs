/*
 * Runs a tray-resident Windows Forms controller that takes queued jobs from a shared job store and
 * launches one external executable per free processor slot to run each job's keyins. Main lets
 * only one instance run, applies a culture read from a config file, builds the controller and runs
 * the message loop on its notify icon. The constructor validates the shared directory, loads a
 * snapshot of the job list, which JobListener events then keep current, and starts a licensing
 * thread and a job thread. On each pass the job thread pairs a free slot from GetFreeProcess with
 * a job from GetNextJob, writes a keyin script with CreateKeyinFile, builds the command line and
 * starts the process; p_Exited later marks the job's machine entry inactive and records abnormal
 * ends. Access to the job list is serialized by locking on the list itself, and
 * m_isActiveProcessMultiThreaded holds back new launches while it is set.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using Bentley.DistributedProcessing;
using DistributedProcessingController.Localization;
using Bentley.SelectServer.Client;

namespace DistributedProcessingController
{
    /// <summary>
    /// Main application class for the Distributed Processing Controller.
    /// </summary>
    public class DistributedProcessingController
    {
        /// <summary>
        /// Set only by Exit; while it is false, a user closing either form just hides that form
        /// (see the FormClosing handlers).
        /// </summary>
        private static bool s_allowWindowsToClose = false;
        /// <summary>
        /// Path read from the OverrideProduct app setting; when it names an existing file, the job
        /// thread launches it instead of resolving a product from job data.
        /// </summary>
        private static string s_overrideProduct = string.Empty;
        /// <summary>
        /// Passed to every launched process, quoted, with the -wa prefix.
        /// </summary>
        private static string s_initApp = "Bentley.DistributedProcessingApp";

        /// <summary>
        /// Product IDs passed to the licensing client: the controller ID is checked out as a server
        /// license at start-up and on each renewal, the processor ID as a desktop license after
        /// each process start.
        /// </summary>
        private const int m_controllerLicenseID = 1650;
        private const int m_processorLicenseID = 1651;
        private const int WS_SHOWNORMAL = 1;

        /// <summary>
        /// Last status returned by StartServerLicense; it keeps its initial value if the controller
        /// license is not configured.
        /// </summary>
        static LicenseStatus m_licenseStatus = LicenseStatus.LICENSE_UNCONFIGURED;
        /// <summary>
        /// File version of this assembly, filled in by StartControllerLicensing before any license
        /// call reads it.
        /// </summary>
        private static string m_version = string.Empty;

        /// <summary>
        /// One slot per logical processor, created in the constructor; a slot counts as free when
        /// its process is null or has exited, and only the first ProcessorCount slots are handed
        /// out.
        /// </summary>
        private MyProcess[] m_processList;
        /// <summary>
        /// Shared by the job thread and the JobListener handlers; code that enumerates or changes
        /// it locks on the list itself.
        /// </summary>
        private ArrayList m_jobList;
        private Thread m_jobThread;
        private JobListener m_listener;
        private SchedulerForm m_schedulerForm;
        private JobMonitor m_jobMonitor;
        private SchedulerNotifyIcon m_schedulerNotifyIcon;
        private ProcessorState m_processorState;
        private UserSettings m_userSettings;

        /// <summary>
        /// Set by the job thread when a job carries IsMultiThreadProcess and cleared in p_Exited;
        /// while it is set, GetFreeProcess reports no free slot, so no further process starts until
        /// a launched process exits.
        /// </summary>
        bool m_isActiveProcessMultiThreaded;

        /// <summary>
        /// Win32 calls used only by IsOnlyControllerActive to restore and bring forward the window
        /// of an instance that is already running.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Constructor.
        /// </summary>
        public DistributedProcessingController()
        {
            // Settings must exist first because Exit, which the catch below can reach, saves them.
            m_userSettings = new UserSettings();

            // Licensing starts before the shared-directory check, so the background licensing
            // thread is already running even when construction ends in Exit.
            StartControllerLicensing();

            try
            {
                m_isActiveProcessMultiThreaded = false;
                // Throws SharedDirectoryDoesNotExistException after showing a message box; the
                // catch turns that into Exit and skips the rest of the set-up, so the forms, the
                // icon and the job thread are never created.
                Initialize();

                try
                {
                    // AppSettings gives null for a missing key; the job thread treats null and
                    // empty the same, as no override.
                    s_overrideProduct = ConfigurationManager.AppSettings["OverrideProduct"];
                }
                catch (System.Exception e)
                {
                    Log.Ref.Error(DPLog.Namespaces.Controller, "Unable to get application settings.", e);
                }

                // An untyped list of Job objects; the Created and Deleted handlers keep it in step
                // with jobs that appear or vanish after this snapshot.
                m_jobList = new ArrayList();
                //Put all of the current jobs into our list
                m_jobList.AddRange(Job.GetAllJobs());

                //Now listen for any changes to jobs...
                m_listener = JobListener.Instance;
                // Created adds a job that is not listed yet; Deleted removes a listed job by Id.
                m_listener.Created += new JobCreatedEventHandler(m_listener_Created);
                m_listener.Deleted += new JobDeletedEventHandler(m_listener_Deleted);

                // Slot count equals the logical processor count; the ProcessorCount property never
                // returns more than this, so the first ProcessorCount slots are always in range.
                m_processList = new MyProcess[Environment.ProcessorCount];
                for (int i = 0; i < m_processList.Length; i++)
                {
                    MyProcess myProcess = new MyProcess();
                    myProcess.process = null;
                    myProcess.number = i;
                    myProcess.job = null;
                    m_processList[i] = myProcess;
                }

                m_jobMonitor = new JobMonitor();
                // A close by the user becomes a hide, so these forms last for the whole run and
                // ShowJobMonitor and ShowScheduler reuse them.
                m_jobMonitor.FormClosing += new FormClosingEventHandler(m_jobMonitor_FormClosing);

                m_schedulerForm = new SchedulerForm(this);
                m_schedulerForm.FormClosing += new FormClosingEventHandler(m_schedulerForm_FormClosing);

                // Main passes this object to Application.Run, so the message loop lives as long as
                // it does.
                m_schedulerNotifyIcon = new SchedulerNotifyIcon(this);

                //Now start a background thread to check for jobs to work on.
                m_jobThread = new Thread(new ThreadStart(this.JobThreadRun));
                m_jobThread.Name = "JobThread";
                // A background thread, so it never keeps the process alive once the message loop
                // has ended.
                m_jobThread.IsBackground = true;

                // Copies the culture that SetProductCultureInfo set on the main thread, so
                // localized strings logged from the job thread use it too.
                m_jobThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                m_jobThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;

                m_jobThread.Start();

                // UpdateSchedule then runs on the UI thread each time the message queue goes idle.
                Application.Idle += new EventHandler(Application_Idle);
            }
            catch (SharedDirectoryDoesNotExistException)
            {
                // Saves the settings and clears s_runNotifyIcon, which makes Main skip
                // Application.Run and return.
                Exit();
            }
        }

        /// <summary>
        /// When application is idle, update the scheduler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Application_Idle(object sender, EventArgs e)
        {
            if (m_schedulerForm != null)
            {
                // Runs on every idle cycle of the UI thread, keeping the schedule view current
                // without involving the job thread.
                m_schedulerForm.UpdateSchedule();
            }
        }

        void m_schedulerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user is intercepted; closes from Application.Exit or shutdown,
            // and any close after Exit has set s_allowWindowsToClose, go through.
            if ((CloseReason.UserClosing == e.CloseReason) && (!s_allowWindowsToClose))
            {
                e.Cancel = true;
                m_schedulerForm.Visible = false;
            }
        }

        void m_jobMonitor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Same rule as the scheduler form: the monitor is hidden rather than closed, so
            // ShowJobMonitor can show it again.
            if ((CloseReason.UserClosing == e.CloseReason) && (!s_allowWindowsToClose))
            {
                e.Cancel = true;
                m_jobMonitor.Visible = false;
            }
        }

        /// <summary>
        /// Checks out the controller license only when the licensing client reports it configured;
        /// otherwise it logs the problem and leaves m_licenseStatus unchanged.
        /// </summary>
        void GetControllerLicense()
        {
            if (!LicenseClient.IsConfigured(m_controllerLicenseID, m_version, null))
            {
                Log.Ref.Error(DPLog.Namespaces.Controller, "Controller license is not configured.");
                return;
            }
            // The result is kept in the static status field and written to the log together with
            // the product ID.
            m_licenseStatus = LicenseClient.StartServerLicense(m_controllerLicenseID, m_version, LicenseClient.LICCLIENT_DURATION_Server, null, null, null, null);
            Log.Ref.Info(DPLog.Namespaces.Controller, string.Format("Controller license for product {0} has value {1}.", m_controllerLicenseID, m_licenseStatus.ToString()));
        }
        /// <summary>
        /// Same pattern for the processor license, which is checked out as a desktop license after
        /// each process the job thread starts; its status is only logged.
        /// </summary>
        void GetProcessorLicense()
        {
            if (!LicenseClient.IsConfigured(m_processorLicenseID, m_version, null))
            {
                Log.Ref.Error(DPLog.Namespaces.Controller, "Processor license is not configured.");
                return;
            }
            LicenseStatus licenseStatus = LicenseClient.StartDesktopLicense(m_processorLicenseID, m_version, LicenseClient.LICCLIENT_DURATION_Desktop, null);
            Log.Ref.Info(DPLog.Namespaces.Controller, string.Format("Processor license for product {0} has value {1}.", m_processorLicenseID, licenseStatus.ToString()));
        }
        /// <summary>
        /// Runs on the licensing thread for the life of the process and renews the controller
        /// license every LICCLIENT_DURATION_Server minutes; if that constant were 5, each sleep
        /// would last 300000 ms.
        /// </summary>
        void LicensingThreadRun()
        {
            while (true)
            {
                Thread.Sleep(60000 * LicenseClient.LICCLIENT_DURATION_Server);
                GetControllerLicense();
            }
        }
        void StartControllerLicensing()
        {
            // The license version is this assembly's file version, and both license kinds use it.
            Assembly A = Assembly.GetExecutingAssembly();
            m_version = FileVersionInfo.GetVersionInfo(A.Location).FileVersion;

            // The first checkout runs synchronously on the constructing thread; the thread below
            // handles only renewals.
            GetControllerLicense();

            m_licensingThread = new Thread(new ThreadStart(this.LicensingThreadRun));
            m_licensingThread.Name = "LicensingThread";
            // A background thread, so the endless renewal loop never blocks process exit.
            m_licensingThread.IsBackground = true;

            m_licensingThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            m_licensingThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;

            m_licensingThread.Start();
        }
        /// <summary>
        /// ValidateSharedDirectory is called with false; on failure the user sees a message before
        /// the exception unwinds the constructor.
        /// </summary>
        private void Initialize()
        {
            if (!Util.ValidateSharedDirectory(false))
            {
                MessageBox.Show(I18N.GetString("DETAIL_InvalidSharedDirectoryExiting"),
                    I18N.GetString("BRIEF_InvalidSharedDirectory"));
                throw new SharedDirectoryDoesNotExistException();
            }
        }

        /// <summary>
        /// Show the scheduler configuration dialog box.
        /// </summary>
        public void ShowSettingsDialog()
        {
            // Modal over the scheduler form; nothing is stored unless the dialog returns OK.
            ConfigurationSettingsForm configurationSettingsForm = new ConfigurationSettingsForm(this);
            if (DialogResult.OK == configurationSettingsForm.ShowDialog(m_schedulerForm))
            {
                // Copies the listed groups into a string array and sorts it before storing it;
                // GetNextJob scans this array with string Equals to match a job's group.
                String[] groupCopy = new String[configurationSettingsForm.listBoxMyGroups.Items.Count];
                for (int i = 0; i < groupCopy.Length; i++)
                {
                    groupCopy[i] = ((string)configurationSettingsForm.listBoxMyGroups.Items[i]);
                }

                Array.Sort(groupCopy);
                m_userSettings.Groups = groupCopy;

                m_userSettings.Domain = configurationSettingsForm.domainTextBox.Text;
                m_userSettings.UserName = configurationSettingsForm.userNameTextBox.Text;
                // An empty box stores an empty password, which the job thread treats as no
                // password; anything else is stored only in encrypted form and decrypted at each
                // process launch.
                if (string.Empty == configurationSettingsForm.passwordTextBox.Text ||
                    null == configurationSettingsForm.passwordTextBox.Text)
                {
                    m_userSettings.Password = "";
                }
                else
                {
                    Crypto crypto = new Crypto();
                    m_userSettings.Password = crypto.Encrypt(configurationSettingsForm.passwordTextBox.Text);
                }

                // The settings are saved at once, so the next job launch uses the new groups and
                // credentials.
                m_userSettings.Save();
            }
        }

        /// <summary>
        /// Gets the user's settings.
        /// </summary>
        public UserSettings UserSettings
        {
            get { return m_userSettings; }
        }

        /// <summary>
        /// Gets the Distributed Processing framework settings.
        /// </summary>
        public Settings Settings
        {
            get
            {
                return Settings.Instance;
            }
        }

        /// <summary>
        /// Gets or sets the state of the processors.
        /// </summary>
        public ProcessorState ProcessorsState
        {
            get
            {
                return m_processorState;
            }

            set
            {
                m_processorState = value;
                // Setting the state refreshes the status text of the scheduler form and tray icon;
                // the job thread picks up the new value through ProcessorsEnabled on its next
                // GetFreeProcess call.
                RefreshGui();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the processors are currently enabled.
        /// </summary>
        public bool ProcessorsEnabled
        {
            get
            {
                //To avoid synchronization issues, only check fields whose values we can set.
                if (ProcessorState.ManuallyStarted == m_processorState)
                {
                    return true;
                }
                else if (ProcessorState.OnSchedule == m_processorState &&
                    m_schedulerForm.ProcessorsEnabled)
                {
                    return true;
                }

                // ManuallyStopped, any other state, or a schedule that currently disables
                // processors all give false, and GetFreeProcess then reports no free slot.
                return false;
            }
        }

        /// <summary>
        /// Gets/sets the number of processors.
        /// </summary>
        public int ProcessorCount
        {
            get
            {
                int processorCount = m_userSettings.ProcessorCount;
                // A stored -1, or a value above the machine's count, falls back to half plus one:
                // 8 logical processors give 8/2+1 = 5, 2 give 2, and 1 gives 1. A stored 3 on an
                // 8-processor machine returns 3 unchanged; a stored 0 returns 0, so GetFreeProcess
                // hands out no slot.
                if (-1 == processorCount || processorCount > Environment.ProcessorCount)
                {
                    //We're conservative and use half + 1 by default since using ALL processors
                    //easily overworks a machine w.r.t. memory and we end up using MORE virtual memory.
                    if (1 != Environment.ProcessorCount)
                    {
                        return (Environment.ProcessorCount / 2) + 1;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return processorCount;
                }
            }
            set
            {
                // Stores the raw value and saves it at once; the getter applies the range rule on
                // every read.
                m_userSettings.ProcessorCount = value;
                m_userSettings.Save();
            }
        }

        /// <summary>
        /// Returns a string describing the CURRENT processor's state.
        /// </summary>
        public string ProcessorsStateString
        {
            get
            {
                switch (m_processorState)
                {
                    case ProcessorState.ManuallyStarted:
                        return I18N.GetString("BRIEF_ManuallyStarted");
                    case ProcessorState.ManuallyStopped:
                        return I18N.GetString("BRIEF_ManuallyStopped");
                    case ProcessorState.OnSchedule:
                        // OnSchedule gives one of two strings depending on whether the scheduler
                        // form says the schedule currently allows processing.
                        if (m_schedulerForm.ProcessorsEnabled)
                        {
                            return I18N.GetString("BRIEF_StartedBySchedule");
                        }
                        else
                        {
                            return I18N.GetString("BRIEF_StoppedBySchedule");
                        }
                    // A state not listed here yields an empty string.
                    default:
                        //NEVER EVER HIT THIS
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Show the Scheduler form.
        /// </summary>
        public void ShowScheduler()
        {
            // Show runs only when the form is hidden; Activate, Focus and the Normal window state
            // then bring a visible but minimized or covered form to the front.
            if (!m_schedulerForm.Visible)
            {
                m_schedulerForm.Show();
            }
            m_schedulerForm.Activate();
            m_schedulerForm.Focus();
            m_schedulerForm.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Show the Job Monitor form.
        /// </summary>
        public void ShowJobMonitor()
        {
            if (!m_jobMonitor.Visible)
            {
                m_jobMonitor.Show();
            }
            // Same sequence as ShowScheduler, applied to the job monitor.
            m_jobMonitor.Activate();
            m_jobMonitor.Focus();
            m_jobMonitor.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Stop the app-wide processing and exit the application.
        /// </summary>
        public void Exit()
        {
            //Make sure stuff is saved.
            m_userSettings.Save();

            // Lets the FormClosing handlers pass, so Application.Exit closes the forms instead of
            // hiding them.
            s_allowWindowsToClose = true;
            // Clearing this before Main reaches Application.Run stops the message loop from
            // starting at all.
            s_runNotifyIcon = false;

            Application.Exit();
        }

        /// <summary>
        /// Tell controls to refresh their text, etc...
        /// </summary>
        public void RefreshGui()
        {
            // Each control is null-checked, so a call made before the constructor has created it
            // is skipped.
            if (m_schedulerForm != null)
            {
                m_schedulerForm.RefreshStatus();
            }

            if (m_schedulerNotifyIcon != null)
            {
                m_schedulerNotifyIcon.RefreshStatus();
            }
        }

        void m_listener_Deleted(object sender, JobDeletedEventArgs eventArgs)
        {
            // Scans by Id and removes only the first match; the lock is held for the removal,
            // which keeps it from interleaving with GetNextJob's locked enumeration.
            for (int i = 0; i < m_jobList.Count; i++)
            {
                if (((Job)m_jobList[i]).Id.Equals(eventArgs.JobId))
                {
                    lock (m_jobList)
                    {
                        m_jobList.RemoveAt(i);
                    }
                    break;
                }
            }
        }

        void m_listener_Created(object sender, JobCreatedEventArgs eventArgs)
        {
            // An Id that is already listed is ignored, so a job in the start-up snapshot that the
            // listener also announces is not added twice; otherwise the job is fetched by Id and
            // appended under the lock.
            foreach (Job job in m_jobList)
            {
                if (job.Id.Equals(eventArgs.JobId))
                {
                    return;
                }
            }
            lock (m_jobList)
            {
                m_jobList.Add(Job.GetJob(eventArgs.JobId));
            }
        }

        /// <summary>
        /// Returns null while a multi-threaded job is active or while processors are disabled;
        /// otherwise it returns the first of the first ProcessorCount slots whose process is null
        /// or has exited. A slot whose process has exited keeps its old Process and Job until the
        /// job thread overwrites them.
        /// </summary>
        MyProcess GetFreeProcess()
        {
            if (m_isActiveProcessMultiThreaded)
            {
                return null;
            }

            if (ProcessorsEnabled)
            {
                for (int i = 0; i < m_processList.Length && i < ProcessorCount; i++)
                {
                    if (null == m_processList[i].process || m_processList[i].process.HasExited)
                    {
                        return m_processList[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Matches each slot's current Process by reference, so a slot is found only while it has
        /// not yet been given a newer process.
        /// </summary>
        MyProcess GetProcess(Process process)
        {
            foreach (MyProcess myProcess in m_processList)
            {
                if (myProcess.process == process)
                {
                    return myProcess;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the next Job that wants to be worked on.
        /// Returns null if there aren't any.
        /// </summary>
        /// <returns></returns>
        Job GetNextJob()
        {
            // Holds the list lock for the whole scan, so the listener handlers wait until a job is
            // chosen; jobs are tried in list order and the first to pass every check is returned.
            lock (m_jobList)
            {
                foreach (Job job in m_jobList)
                {
                    try
                    {
                        //Validate...
                        if (null == job.Group)
                        {
                            // A job with no group is never picked.
                            continue;
                        }
                        else if (!job.Group.Equals(Constants.AllGroup))
                        {
                            // A job in a named group other than Constants.AllGroup is taken only
                            // if the user's settings list that group; for example, groups {A, B}
                            // accept a job in A and reject one in C.
                            bool found = false;
                            foreach (string group in m_userSettings.Groups)
                            {
                                if (group.Equals(job.Group))
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                continue;
                            }
                        }

                        // A job with no type passes; a job with a type passes only when the type
                        // is exactly this string.
                        if (null != job.Type && !job.Type.Equals("MicroStationKeyin"))
                        {
                            continue;
                        }

                        // Finished jobs, whether they succeeded or failed, are skipped; every
                        // other status is eligible.
                        JobStatus status = job.Status;
                        if (JobStatus.Success == status || JobStatus.Failure == status)
                        {
                            continue;
                        }

                        // The job is skipped once this machine's entry for it is inactive, which
                        // the job thread and p_Exited set after a launch problem or a process
                        // exit.
                        MachineStatus machineStatus = job.GetMachine(Environment.MachineName).Status;
                        if (MachineStatus.Inactive == machineStatus)
                        {
                            continue;
                        }

                        // Called last, after every other check has passed, so a rejected job never
                        // reaches it; a false result skips the job.
                        if (!job.DecrementLimit())
                        {
                            continue;
                        }

                        return job;
                    }
                    catch (Exception e)
                    {
                        // An exception from any check skips only that job, and the scan goes on
                        // with the next one.
                        Log.Ref.Error(DPLog.Namespaces.Controller, "Unable to get job to work on.", e);
                    }
                }
            }

            //Didn't find a job
            return null;
        }

        /// <summary>
        /// Concatenates a string to a string of arguments, adding quotes and spaces if necessary.
        /// </summary>
        /// <param name="argumentString"></param>
        /// <param name="value"></param>
        void AddArgument(ref string argumentString, string value, string prefix, bool wantQuotes)
        {
            // A null or empty value adds nothing. Otherwise a separating space is added unless the
            // string already ends with one, then the prefix and value are appended, inside one
            // pair of quotes when asked, with any quotes removed from the value. For example, an
            // empty string plus prefix -S and value C:\a b.txt, quoted, gives a space followed by
            // "-SC:\a b.txt".
            if (null != value && string.Empty != value)
            {
                if (string.Empty == argumentString || !argumentString.EndsWith(" "))
                {
                    //We need the arguments at least be space-separated
                    argumentString += " ";
                }

                if (wantQuotes)
                {
                    argumentString += string.Format("\"{0}{1}\"", prefix, value.Replace("\"", string.Empty));
                }
                else
                {
                    argumentString += string.Format("{0}{1}", prefix, value);
                }
            }
        }

        void AddArgumentFromData(ref string argumentString, JobData data, string key, string prefix, bool wantQuotes)
        {
            // A null result for the key adds nothing; each value becomes its own argument with the
            // same prefix, so two Project values give two -wp arguments.
            String[] values = data[key];
            if (null == values)
            {
                return;
            }
            foreach (string value in values)
            {
                AddArgument(ref argumentString, value, prefix, wantQuotes);
            }
        }

        /// <summary>
        /// Returns true if the specified Job's files can be accessed.
        /// </summary>
        bool AreJobFilesAccessible(JobData data)
        {
            // The presence of NoFilesNeeded, whatever its value, makes every file check pass.
            if (null != data["NoFilesNeeded"])
            {
                return true;
            }

            // WorkspaceRoot is optional, but when present, its first value must name an existing
            // directory.
            string[] values = data["WorkspaceRoot"];
            if (null != values && !Directory.Exists(values[0]))
            {
                return false;
            }

            // DesignFile is required; a missing key, or a first value that is not an existing
            // file, fails the check.
            values = data["DesignFile"];
            if (null == values || !File.Exists(values[0]))
            {
                return false;
            }

            return true;
        }
        private Thread m_licensingThread;

        /// <summary>
        /// Runs forever on the job thread. Each pass starts at most one process, then sleeps five
        /// seconds, unless a process was just started or the job had no data, in which cases it
        /// loops again at once.
        /// </summary>
        void JobThreadRun()
        {
            //Wait 10 seconds before getting going.
            Thread.Sleep(10 * 1000);
            while (true)
            {
                MyProcess myProcess = GetFreeProcess();
                if (null != myProcess)
                {
                    Job job = GetNextJob();
                    if (null != job)
                    {
                        try
                        {
                            // StartTime is set only on a job's first launch, while the Active
                            // status is set on every launch, before the data and file checks run.
                            if (JobStatus.NotStarted == job.Status)
                            {
                                job.StartTime = DateTime.Now;
                            }
                            job.Status = JobStatus.Active;

                            JobData jobData = job.Data;

                            if (null == jobData)
                            {
                                // Loops back at once, without the five-second pause.
                                continue;
                            }

                            // When the job's files can't be reached, this machine's entry is
                            // marked inactive, so GetNextJob skips the job on later passes, and a
                            // localized error is logged against that entry.
                            if (!AreJobFilesAccessible(jobData))
                            {
                                Machine machine = job.GetMachine(Environment.MachineName);
                                machine.Status = MachineStatus.Inactive;
                                machine.LogMessage(new LogMessage(LoggingSeverity.Error,
                                    I18N.GetString("ERROR_JobFilesCouldNotBeAccessed"), DateTime.Now));

                                //So the user has a chance to read this, we'll freeze up things for a bit.
                                Thread.Sleep(5000);
                                continue;
                            }

                            // The keyin script is written before the product is chosen; a missing
                            // DesignFile or Model passes null, and Keyins and RequiredApps must
                            // both be present because CreateKeyinFile enumerates them.
                            string keyinFile = CreateKeyinFile(null != jobData["DesignFile"] ? jobData["DesignFile"][0] : null, null != jobData["Model"] ? jobData["Model"][0] : null,
                                jobData["Keyins"], jobData["RequiredApps"], null != jobData["NoFilesNeeded"]);

                            //Use the configured override product if it exists, otherwise the controller's product.
                            string strProductToRun = null;
                            // An override path is used only when it names an existing file;
                            // otherwise the job's Product value must be non-empty, or the
                            // exception goes to the catch below.
                            if (null != s_overrideProduct && string.Empty != s_overrideProduct && File.Exists(s_overrideProduct))
                            {
                                strProductToRun = s_overrideProduct;
                            }
                            else
                            {
                                string product = jobData.GetSingleValue("Product");

                                strProductToRun = product;
                                if (null == strProductToRun || string.Empty == strProductToRun)
                                {
                                    throw new DistributedProcessingException("Product cannot be empty.");
                                }

                                //resolve version
                                Version[] versions = Util.ResolveVersion(strProductToRun);

                                //change default to controller product (beside this program's own file: under Mono the main module is the runtime)
                                strProductToRun = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ustation.exe");
                                if (!File.Exists(strProductToRun))
                                    throw new DistributedProcessingException("Cannot find a DR processor product.");

                                //extract assembly version of exespace product
                                FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                                Version strCurrentProdVersion = new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
                                if (strCurrentProdVersion < versions[0] || strCurrentProdVersion > versions[1])
                                {
                                    Log.Ref.Error(DPLog.Namespaces.Controller, "No acceptable product was found in the range of " + versions[0] + " and " + versions[1] + ".");

                                    Machine machine = job.GetMachine(Environment.MachineName);
                                    machine.Status = MachineStatus.Inactive;
                                    machine.LogMessage(new LogMessage(LoggingSeverity.Error, I18N.GetString("ERROR_RequiredApplicationInvalid"), DateTime.Now));

                                    //So the user has a chance to read this, we'll freeze up things for a bit.
                                    Thread.Sleep(5000);
                                    continue;
                                }
                            }

                            // Arguments are added in a fixed order: workspace root, user and
                            // project only when files are needed, then the quoted script path
                            // (-S), the quoted job Id (-I), any AdditionalParameters with no
                            // prefix or quotes, and the init app (-wa) last.
                            string commandLineArguments = string.Empty;

                            if (null == jobData["NoFilesNeeded"])
                            {
                                AddArgumentFromData(ref commandLineArguments, jobData, "WorkspaceRoot", "-wr", true);
                                AddArgumentFromData(ref commandLineArguments, jobData, "User", "-wu", true);
                                AddArgumentFromData(ref commandLineArguments, jobData, "Project", "-wp", true);
                            }

                            if (null != jobData["IsMultiThreadProcess"])
                            {
                                // Set before the launch, so GetFreeProcess returns null from the
                                // next pass onward until p_Exited clears the flag.
                                m_isActiveProcessMultiThreaded = true;
                            }

                            AddArgument(ref commandLineArguments, keyinFile, "-S", true);
                            AddArgument(ref commandLineArguments, job.Id, "-I", true);
                            AddArgumentFromData(ref commandLineArguments, jobData, "AdditionalParameters", string.Empty, false);
                            AddArgument(ref commandLineArguments, s_initApp, "-wa", true);

                            // A new Process replaces any exited one in the slot; UseShellExecute
                            // must be false for the UserName, Domain and Password settings below
                            // to take effect.
                            myProcess.process = new Process();
                            myProcess.process.StartInfo.FileName = strProductToRun;
                            myProcess.process.StartInfo.Arguments = commandLineArguments;
                            myProcess.process.StartInfo.UseShellExecute = false;
                            // The working directory is the folder that holds the executable.
                            myProcess.process.StartInfo.WorkingDirectory = Directory.GetParent(strProductToRun).ToString();

                            // An empty user name or domain leaves that StartInfo field unset.
                            if (null != m_userSettings.UserName && string.Empty != m_userSettings.UserName)
                            {
                                myProcess.process.StartInfo.UserName = m_userSettings.UserName;
                            }
                            if (null != m_userSettings.Domain && string.Empty != m_userSettings.Domain)
                            {
                                myProcess.process.StartInfo.Domain = m_userSettings.Domain;
                            }
                            // The stored password is decrypted at each launch. If the result is
                            // non-empty and the credentials fail validation, this machine's entry
                            // is marked inactive, the unstarted Process is dropped so the slot
                            // stays free, and the thread pauses.
                            if (null != m_userSettings.Password && string.Empty != m_userSettings.Password)
                            {
                                Crypto crypto = new Crypto();
                                string password = crypto.Decrypt(m_userSettings.Password);
                                if (string.Empty != password && !Util.AreCredentialsValid(m_userSettings.Domain,
                                    m_userSettings.UserName, password))
                                {
                                    Machine machine = job.GetMachine(Environment.MachineName);
                                    machine.Status = MachineStatus.Inactive;
                                    machine.LogMessage(new LogMessage(LoggingSeverity.Error,
                                        I18N.GetString("BRIEF_InvalidUserCredentials"), DateTime.Now));

                                    myProcess.process = null;

                                    //So the user has a chance to read this, we'll freeze up things for a bit.
                                    Thread.Sleep(5000);
                                    continue;
                                }
                                else if (null != password && string.Empty != password)
                                {
                                    // StartInfo.Password takes a SecureString, so the decrypted
                                    // text is copied into one character by character.
                                    SecureString secureString = new SecureString();
                                    foreach (char c in password.ToCharArray())
                                    {
                                        secureString.AppendChar(c);
                                    }
                                    myProcess.process.StartInfo.Password = secureString;
                                }
                            }

                            // Exited is raised only when EnableRaisingEvents is true; p_Exited
                            // then finds the slot through GetProcess, which depends on this same
                            // Process object staying in the slot.
                            myProcess.process.Exited += new EventHandler(p_Exited);
                            myProcess.process.EnableRaisingEvents = true;
                            myProcess.job = job;
                            // WaitToStart is called before Start, and the processor license is
                            // requested only after the process has started.
                            job.WaitToStart();
                            myProcess.process.Start();
                            GetProcessorLicense();
                            // Skips the five-second sleep so another free slot can be filled at
                            // once.
                            continue;
                        }
                        catch (System.Exception e)
                        {
                            // Any exception while preparing or starting, such as an empty product
                            // or a missing executable, is logged to the controller log and against
                            // this machine's job entry. The slot's Process is cleared so the slot
                            // counts as free, and the entry is not marked inactive here.
                            Log.Ref.Error(DPLog.Namespaces.Controller, "Error starting process for job.", e);
                            job.GetMachine(Environment.MachineName).LogMessage(new LogMessage(LoggingSeverity.Error,
                                I18N.GetString("ERROR_CouldNotStartProcess") + " " + e.Message, DateTime.Now));
                            if (null != myProcess.process)
                            {
                                myProcess.process = null;
                            }

                            //So the user has a chance to read this, we'll freeze up things for a bit.
                            Thread.Sleep(5000);
                            continue;
                        }
                    }
                }

                // Reached when no slot is free or no job qualifies; the loop polls again after
                // five seconds.
                Thread.Sleep(5000);
            }
        }

        /// <summary>
        /// Externally-called method to manage stopping active jobs.
        /// </summary>
        public void StopProcessors()
        {
            if (null != m_processList)
            {
                // Interrupts every job still recorded in a slot and sets this machine's entry to
                // idle. p_Exited does not clear a slot's job, so this also covers jobs whose
                // process has already exited.
                foreach (MyProcess myProcess in m_processList)
                {
                    if (null != myProcess)
                    {
                        if (null != myProcess.job)
                        {
                            myProcess.job.Interrupt(JobInterruptType.Immediate, Environment.MachineName);
                            myProcess.job.GetMachine(Environment.MachineName).Status = MachineStatus.Idle;
                        }
                    }
                }
            }
        }

        //Process ended.
        void p_Exited(object sender, EventArgs e)
        {
            // Looks up the slot by the exited Process object; if the slot has already been given a
            // new process, the result is null and only the flag reset below happens.
            MyProcess myProcess = GetProcess((Process)sender);
            if (null != myProcess)
            {
                if (null != myProcess.job)
                {
                    // The worker is found by machine name and process Id; a worker still marked
                    // active when its process ends counts as an abnormal end and is marked failed
                    // with a localized message.
                    Worker worker = myProcess.job.GetWorker(Environment.MachineName, myProcess.process.Id);
                    if (null != worker && WorkerStatus.Active == worker.Status)
                    {
                        worker.Status = WorkerStatus.Failure;
                        worker.LogMessage(new LogMessage(LoggingSeverity.Error,
                            I18N.GetString("ERROR_MicroStationTerminatedAbnormally"), DateTime.Now));

                        // After such an end, a job whose limit has reached 0 has it set back to 1.
                        if (0 == myProcess.job.Limit)
                        {
                            myProcess.job.Limit = 1;
                        }

                    }
                    // Every exit, normal or not, marks this machine's entry inactive, so
                    // GetNextJob skips the job on this machine from then on.
                    myProcess.job.GetMachine(Environment.MachineName).Status = MachineStatus.Inactive;
                }
            }
            // Any exit clears the flag, not only the exit of the multi-threaded process, which
            // lets GetFreeProcess hand out slots again.
            if (m_isActiveProcessMultiThreaded)
            {
                m_isActiveProcessMultiThreaded = false;
            }
        }

        /// <summary>
        /// Creates a UCF file to key in the designated design file and model, and keyin the
        /// specified keyins.
        /// </summary>
        /// <param name="designFile"></param>
        /// <param name="modelName"></param>
        /// <param name="keyins"></param>
        /// <returns></returns>
        static string CreateKeyinFile(string designFile, string modelName, string[] keyins, string[] apps, bool noFilesNeeded)
        {
            // Writes a script to a new temporary file and returns its path; the file is not
            // deleted here. The lines are, in order: one MDL LOAD line per non-empty app, an
            // RD=file,model line unless no files are needed, each non-empty keyin, then EXIT. For
            // example, apps {x}, design d.dgn, model M and keyins {k1, ""} give MDL LOAD x,
            // RD=d.dgn,M, k1, EXIT.
            string fileName = Path.GetTempFileName();
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(File.OpenWrite(fileName));
                // A null apps or keyins array throws here, and the job thread's catch logs the
                // error against the job.
                foreach (string app in apps)
                {
                    if (app != string.Empty)
                    {
                        sw.WriteLine(string.Format("MDL LOAD {0}", app));
                    }
                }
                if (!noFilesNeeded)
                {
                    // A null design file or model is written as an empty field, so a missing model
                    // gives RD=d.dgn, with nothing after the comma.
                    sw.WriteLine(string.Format("RD={0},{1}", designFile, modelName));
                }

                foreach (string keyin in keyins)
                {
                    if (string.Empty != keyin)
                    {
                        sw.WriteLine(keyin);
                    }
                }

                sw.WriteLine("EXIT");
            }
            finally
            {
                // The writer is closed even when a write throws, so the temporary file is not left
                // open.
                if (sw != null)
                {
                    sw.Close();
                }
            }
            return fileName;
        }

        /// <summary>
        /// Hooked to ProcessExit in Main only when the message loop runs; stops the job listener's
        /// polling threads as the process ends.
        /// </summary>
        public static void ExitHandler(object sender, EventArgs args)
        {
            JobListener.Instance.StopPollingThreads();
        }

        /// <summary>
        /// Returns true if it is only the controller that is currently active (contains command-line validation logic).
        /// This will show the existing controller if it is active.
        /// We have issues when multiple controls are active w.r.t. records being held open.
        /// </summary>
        /// <returns></returns>
        static bool IsOnlyControllerActive()
        {
            // Compares the name each running process gets from ProcessNames.Of with this process's
            // name, ignoring case. A match with a different Id counts as another instance: its
            // main window, if it has one, is restored and brought forward, and the method returns
            // false.
            Process[] processes = Process.GetProcesses();

            Process currentProcess = Process.GetCurrentProcess();
            string currentProcessName = currentProcess.ProcessName;
            foreach (Process process in processes)
            {
                if (ProcessNames.Of(process).Equals(currentProcessName, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (!process.Id.Equals(currentProcess.Id))
                    {
                        //ProcessorController just got hit...show active one and don't allow this to run.
                        if (IntPtr.Zero != process.MainWindowHandle) //none under Mono, which has no User32
                        {
                            // 1 is the Win32 show-normal command, which restores a minimized
                            // window.
                            ShowWindowAsync(process.MainWindowHandle, WS_SHOWNORMAL);
                            SetForegroundWindow(process.MainWindowHandle);
                        }

                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Reads config\system\dotnetlocaleset.cfg beside this assembly and applies its culture
        /// settings to the main thread; the constructor later copies them onto the job and
        /// licensing threads.
        /// </summary>
        static void SetProductCultureInfo()
        {
            StreamReader sr = null;

            try
            {
                String dotnetlocaleset = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "config\\system\\dotnetlocaleset.cfg");
                sr = new StreamReader(dotnetlocaleset);

                string line;
                string cultureString = null;
                string uiCultureString = null;
                // Reading stops once both values are found or the file ends; a key repeated before
                // the other key appears overwrites its earlier value.
                while ((cultureString == null || uiCultureString == null) && (line = sr.ReadLine()) != null)
                {
                    if (-1 != line.IndexOf("MS_ClrUICulture"))
                    {
                        // The value is everything after the first colon, trimmed, so a line
                        // MS_ClrUICulture : fr-FR yields fr-FR.
                        uiCultureString = line.Substring(line.IndexOf(":") + 1).Trim();
                    }
                    else if (-1 != line.IndexOf("MS_ClrCulture"))
                    {
                        cultureString = line.Substring(line.IndexOf(":") + 1).Trim();
                    }

                }

                // A key that never appears leaves that culture unchanged; an unknown culture name
                // throws, and any setting after it is not applied.
                if (null != cultureString)
                {
                    CultureInfo cultureInfo = new CultureInfo(cultureString);
                    Thread.CurrentThread.CurrentCulture = cultureInfo;
                }

                if (null != uiCultureString)
                {
                    CultureInfo uiCultureInfo = new CultureInfo(uiCultureString);
                    Thread.CurrentThread.CurrentUICulture = uiCultureInfo;
                }
            }
            catch (Exception e)
            {
                // A missing file or a bad name is only logged, and start-up continues with the
                // cultures already in place.
                Log.Ref.Error(DPLog.Namespaces.Controller, "Error setting product culture: " + e.ToString());
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }
        }

        /// <summary>
        /// Cleared by Exit; Main reads it after construction to decide whether to run the message
        /// loop.
        /// </summary>
        public static bool s_runNotifyIcon = true;

        [STAThread]
        static void Main(string[] args)
        {
            // A second instance brings the first one forward and returns before any settings,
            // licensing or forms are created.
            if (!IsOnlyControllerActive())
            {
                return;
            }

            // The culture is applied before the controller is built, so the threads started in the
            // constructor copy it.
            SetProductCultureInfo();
            Application.EnableVisualStyles();
            Application.DoEvents();

            // Construction starts the licensing and job threads; if the shared-directory check
            // failed, it has already called Exit.
            DistributedProcessingController controller = new DistributedProcessingController();
            
            if (s_runNotifyIcon)
            {  
                AppDomain.CurrentDomain.ProcessExit += new EventHandler(ExitHandler);
                // Blocks until Application.Exit ends the loop; ProcessExit then runs ExitHandler.
                Application.Run(controller.m_schedulerNotifyIcon);
            }
        }
    }
}
