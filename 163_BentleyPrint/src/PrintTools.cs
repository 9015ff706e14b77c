using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Security;
using System.ServiceModel;
using System.Diagnostics;
using System.Resources;
using System.Collections.Generic;
using Bentley.Logging;
using Bentley.Exceptions;
using Microsoft.Win32;
using System.Threading;


namespace Bentley.Print
    {
    /// <summary>
    /// Provides utility methods for common print operations.
    /// </summary>
    public sealed partial class PrintTools
        {
        #region PrintTools Public Members

        private static ResourceManager s_localizableStringsRscManager;

        /// <summary>
        /// Delegate for ExpandConfigVariable events.
        /// </summary>
        public static ExpandConfigVariableDelegate OnExpandConfigVariable;
        #endregion

        /// <summary>
        /// Returns the localized resource string represented by the specified key.
        /// </summary>
        /// <param name="key">resource key</param>
        /// <returns>localized string</returns>
        public static string GetLocalizedString(string key)
            {
            // This overload always passes true as the second argument.
            return GetLocalizedString(key, true);
            }


        #region Error Handling Methods

        /// <summary>
        /// Builds a standard Bentley Software user message with the specified parameters.
        /// </summary>
        /// <param name="key"> Resource key of the error string.</param>
        /// <param name="args"> Optional arguments.</param>
        /// <returns>User message object.</returns>
        public static IUserMessage BuildErrorMessage(string key, params object[] args)
            {
            // The localized text is used as a format string, so braces in the resource text must
            // match the supplied args or String.Format throws a FormatException.
            string s = String.Format(PrintTools.GetLocalizedString(key), args);
            // The resource key is stored on the message together with the formatted text.
            return new UserMessage(UserMessageSeverity.Error, s, key);
            }

        /// <summary>
        /// Builds a standard Bentley Software user message with the specified parameters.
        /// </summary>
        /// <param name="key"> Resource key of the warning string.</param>
        /// <param name="args"> Optional arguments.</param>
        /// <returns>User message object.</returns>
        public static IUserMessage BuildWarningMessage(string key, params object[] args)
            {
            string s = String.Format(PrintTools.GetLocalizedString(key), args);
            return new UserMessage(UserMessageSeverity.Warning, s, key);
            }

        /// <summary>
        /// Builds a standard Bentley Software user message with the specified parameters.
        /// </summary>
        /// <param name="key"> Resource key of the information string.</param>
        /// <param name="args"> Optional arguments.</param>
        /// <returns>User message object.</returns>
        public static IUserMessage BuildInformationMessage(string key, params object[] args)
            {
            string s = String.Format(PrintTools.GetLocalizedString(key), args);
            return new UserMessage(UserMessageSeverity.Information, s, key);
            }
        #endregion
        };
    /// <summary>
    /// Options for creating MicroStation engines for printing.
    /// </summary>
    public sealed class MicroStationEngineOptions : ICloneable
        {
        #region options for ECF mode

        /// <summary>
        /// flag to determine if we are opening the engine in read-only mode
        /// </summary>
#pragma warning disable 0169, 0649
        public bool IsReadOnly;
#pragma warning restore 0169, 0649


        /// <summary>
        /// Options for Connect ECF not used for Online or desktop Components clients.
        /// ID of Connect Project Wise database to open in ECF mode.
        /// </summary>
        public int DmsConnectionID;

        /// <summary>
        /// Name of SharePoint server.
        /// </summary>
        public string SharePointServerName;

        /// <summary>
        /// Identifies the local user's printing workspace.
        /// For engines started in ECF mode, this points to the portion of the export workspace
        /// dedicated to the local user.
        /// If this field is empty, use the non-ECF values
        /// </summary>
        public string UserWorkspace;

        /// <summary>
        /// For engines started in ECF mode, this filed identifies the the root of the workspace used for the project
        /// If this field is empty, use the non-ECF values
        /// </summary>
        public string ProjectWorkspace;
        #endregion

        /// <summary>
        /// Initializes a new MicroStationEngineOptions instance.
        /// </summary>
        public MicroStationEngineOptions()
            {
            IsReadOnly          = true;
 
            // A value of -1 is the default when no connection id is given; IsSame compares it like
            // any other value.
            DmsConnectionID     = -1;


            HonorWorkspaces     = false;

            }
        #region required options
        /// <summary>
        /// Number of concurrent engine tasks allowed for engine with these options.
        /// 0 means 'no task limit'.
        /// </summary>
        public int MaxTasks;

        /// <summary>
        /// Option for Connect ECF mode not used in Online or desktop Components.
        /// If true, MaxTasks must be zero and IsReadOnly must be false.
        /// </summary>
        public bool IsRequiredPwWorkspaceAssigned;

        /// <summary>
        /// When used with components is client specific value used to determine whether client needs to show an setting pane before workspace is assigned.
        /// </summary>
        public bool HonorWorkspaces;
        #endregion
        #region IsSame

        /// <summary>
        /// Compares this instance with another instance.
        /// </summary>
        /// <param name="options"> Options to compare to.</param>
        /// <returns>
        ///   <see langword="true"/> if the options are the same <br/>
        ///   <see langword="false"/> otherwise
        /// </returns>
        [return :System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool IsSame(MicroStationEngineOptions options)
            {
            // Two option sets match only when every field is equal. The three string fields are
            // compared without regard to case, and String.Compare treats two nulls as equal.
            if (IsReadOnly != options.IsReadOnly)
                return false;


            if (this.HonorWorkspaces != options.HonorWorkspaces)
                return false;
            if (this.MaxTasks != options.MaxTasks)
                return false;
            if (this.DmsConnectionID != options.DmsConnectionID)
                return false;
            // A null and an empty string do not compare as equal here, so an engine started with
            // one and required with the other counts as having different options.
            if (0 != String.Compare(this.SharePointServerName, options.SharePointServerName, true))
                return false;
            if (0 != String.Compare(this.UserWorkspace, options.UserWorkspace, true))
                return false;
            if (0 != String.Compare(this.ProjectWorkspace, options.ProjectWorkspace, true))
                return false;

            return (this.IsRequiredPwWorkspaceAssigned == options.IsRequiredPwWorkspaceAssigned);
            }
        #endregion
        #region ICloneable Members

        /// <summary>
        /// Returns a copy of this instance.
        /// </summary>
        /// <returns> A copy of this instance.</returns>
        public object Clone()
            {
            // A shallow copy is enough here because every field is a value type or an immutable
            // string.
            return this.MemberwiseClone();
            }
        #endregion
        };
    /// <summary>
    /// Represents the environment of a MicroStation engine.
    /// MicroStationEngine can be used to build pools of MicroStation engines.
    /// Each engine is represented by a System.Diagnostics.Process object.
    /// Control over the properties of the MicroStation engine is available through
    /// the MicroStationEngine.MicroStationProcess property.
    /// </summary> 
    public partial class MicroStationEngine
        {
        #region private members

        private bool                                    m_isActive;
        private int                                     m_engineStartupTimeoutSec;
        private int                                     m_engineShutdownTimeoutSec;
        private int                                     m_numTasksCompleted;

        private MicroStationEngineOptions               m_currentOptions;
        private MicroStationEngineOptions               m_requiredOptions;

        private System.Diagnostics.Process              m_mstnProcess;
        private ManualResetEvent                        m_mstnReadyEvent;
        private ManualResetEvent                        m_mstnErrorEvent;
        private ManualResetEvent                        m_mstnTerminateEvent;
        private Dictionary<string, string>              m_environmentVariables;
        private string                                  m_commandLineArgs;
        private List<Thread>                            m_terminateMicroStationThreads;
        #endregion

        /// <summary>
        /// Delegate invoked for user messages raised by this engine.
        /// </summary>
        public UserMessageDelegate                      OnUserMessage;

        #region creation and finalization
        /// <summary>
        /// Default constructor.
        /// </summary>
        protected MicroStationEngine()
            {

            // Required options start with the defaults: read-only, connection id -1, no task limit
            // and workspaces not honored.
            m_requiredOptions = new MicroStationEngineOptions();

            m_environmentVariables = new Dictionary<string, string>();
            // The client's own process id is passed to the engine through its environment under
            // PrintServerClientProcess.
            int processId = Process.GetCurrentProcess().Id;
            AddEnvironmentVariable("PrintServerClientProcess", processId.ToString());

            m_terminateMicroStationThreads = new List<Thread>();

            // Determine if the MS_PLT_ENGINE_STARTUP_TIMEOUT configuration variable is defined
            string timeout_sec = PrintTools.CFGetenv("MS_PLT_ENGINE_STARTUP_TIMEOUT");
            // A missing, empty or unparsable setting leaves the value at 0, and TryParse also
            // writes 0 on failure; the check below then applies the 120-second default.
            if (!String.IsNullOrEmpty(timeout_sec))
                int.TryParse(timeout_sec, out m_engineStartupTimeoutSec);

            if (m_engineStartupTimeoutSec <= 0)
                m_engineStartupTimeoutSec = 120;

            //Determine if the MS_PLT_ENGINE_SHUTDOWN_TIMEOUT configuration variable is defined
            string shutdownTimeout_sec = PrintTools.CFGetenv("MS_PLT_ENGINE_SHUTDOWN_TIMEOUT");
            if (!String.IsNullOrEmpty(shutdownTimeout_sec))
                int.TryParse(shutdownTimeout_sec, out m_engineShutdownTimeoutSec);

            // The same rule applies here: 0, a negative value or unparsable text falls back to 5
            // seconds.
            if (m_engineShutdownTimeoutSec <= 0)
                m_engineShutdownTimeoutSec = 5;

            }

        #region Activate
        /// <summary>
        /// Starts a MicroStationEngine instance.
        /// This method starts the MicroStation executable.
        /// </summary>
        /// <returns>
        ///   <see langword="true"/> if the MicroStation executable and the user interface component started successfully <br/>
        /// </returns>
        [return :System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        protected bool StartMicroStationProcess()
            {
            PrintLogger.Trace("MicroStationEngine.StartMicroStationProcess");
            PrintLogger.Trace("  Executable = {0}", m_mstnProcess.StartInfo.FileName);
            PrintLogger.Trace("  Arguments = {0}", m_mstnProcess.StartInfo.Arguments);

            // Start the console process
            bool bSuccess = false;
            try
                {
                // Process.Start returns false when no new process was started, so both that result
                // and an exception lead to the StartProcessError message below.
                bSuccess = m_mstnProcess.Start();
                }
            catch (System.Exception e)
                {
                IUserMessage message = PrintTools.BuildErrorMessage("Exception", "Process.Start");
                message.Details = e.Message;
                InvokeUserMessageEvent(message);
                // A failed Start reports two messages: this exception message carrying the
                // exception text, and the StartProcessError message that follows.
                bSuccess = false;
                }

            if (false == bSuccess)
                {
                IUserMessage message = PrintTools.BuildErrorMessage("StartProcessError", m_mstnProcess.StartInfo.FileName);
                InvokeUserMessageEvent(message);

                // On a failed start all three handles are dropped, so ReadyEvent, ErrorEvent and
                // TerminateEvent return null afterwards.
                m_mstnReadyEvent = null;
                m_mstnErrorEvent = null;
                m_mstnTerminateEvent = null;
                return false;
                }

            // Wait for the console's ready event or error event to become signaled.
            WaitHandle[] waitHandles = new WaitHandle[2];
            waitHandles[0] = m_mstnReadyEvent;
            waitHandles[1] = m_mstnErrorEvent;

            // The default of 120 seconds gives a two-minute wait; a value of 0 or less set through
            // EngineStartupTimeoutSec after construction is passed here unchecked.
            TimeSpan timeout = TimeSpan.FromSeconds(this.m_engineStartupTimeoutSec);
            // WaitAny returns the index of the first signaled handle, so 0 means ready and 1 means
            // error; on timeout it returns WaitHandle.WaitTimeout, which the else branch below
            // treats as a startup timeout.
            int firstEvent = WaitHandle.WaitAny(waitHandles, timeout, false);
            // The ready and error handles are dropped right after the wait, whatever the outcome,
            // so ReadyEvent and ErrorEvent return null once startup has been decided.
            m_mstnReadyEvent = null;
            m_mstnErrorEvent = null;

            if (firstEvent == 1)
                {
                // An error occurred.
                IUserMessage message = PrintTools.BuildErrorMessage("ProcessStartupError", m_mstnProcess.StartInfo.FileName);
                InvokeUserMessageEvent(message);
                TerminateMicroStation();
                return false;
                }
            else if (firstEvent != 0)
                {
                // Timed out waiting for the application to complete its startup operation.
                IUserMessage message = PrintTools.BuildErrorMessage("ProcessReadyTimeoutExpired",
                    m_mstnProcess.StartInfo.FileName, m_engineStartupTimeoutSec);
                InvokeUserMessageEvent(message);
                TerminateMicroStation();
                return false;
                }

            // save current option settings
            m_currentOptions = (MicroStationEngineOptions)m_requiredOptions.Clone();
            // The task count restarts at zero for each newly started process, so the MaxTasks
            // limit applies per process and not over the life of this object.
            m_numTasksCompleted = 0;
            return true;
            }
        #endregion
        #region Close
        /// <summary>
        /// Terminates the MicroStation process, and signals the console to close the MicroStation if it has not
        /// already done so.
        /// </summary>
        protected virtual void TerminateMicroStation()
            {
            PrintLogger.Trace("MicroStationEngine.TerminateMicroStation begin");

            // State is reset before the process is checked, so even when no process exists the
            // engine reads as inactive, with no current options and no completed tasks.
            m_isActive = false;
            m_currentOptions = null;
            m_numTasksCompleted = 0;

            // The field is read once into a local so the null and HasExited checks act on the same
            // object even if the field is cleared meanwhile.
            Process mstnProcess = m_mstnProcess;
            if (null != mstnProcess)
                {
                if (false == mstnProcess.HasExited)
                    {
                    // The stop work runs on its own thread, and that thread is recorded so Close
                    // can wait for every stop that was started.
                    Thread thread = new Thread(TerminateMicroStationThreadProc);
                    m_terminateMicroStationThreads.Add(thread);
                    thread.Name = "TerminateMstn";
                    // The caller's culture is copied so messages built on the stop thread are
                    // localized the same way as on the calling thread.
                    thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                    thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    thread.Start();
                    // This loop only ends once m_mstnProcess becomes null, so the calling thread
                    // is blocked in 500 ms steps until something clears that field.
                    if (null != m_mstnProcess)
                        {
                        do
                            {
                            Thread.Sleep(500);
                            }
                        while (null != m_mstnProcess);
                        }
                    }
                // The end trace is only written when a process object exists.
                PrintLogger.Trace("MicroStationEngine.TerminateMicroStation end");
                }
            }
        #endregion
        #endregion

        #region public properties

        /// <summary>
        /// The maximum number of seconds to wait for the MicroStation process is initialize upon startup.
        /// </summary>
        public int EngineStartupTimeoutSec
            {
            get { return m_engineStartupTimeoutSec; }
            set { m_engineStartupTimeoutSec = value; }
            }

        /// <summary>
        /// The maximum number of seconds to wait for the MicroStation process to terminate upon request.
        /// </summary>
        public int EngineShutdownTimeoutSec
            {
            get { return m_engineShutdownTimeoutSec; }
            set { m_engineShutdownTimeoutSec = value; }
            }

        /// <summary>
        /// Returns the number of tasks completed while this MicroStation engine instance was active.
        /// </summary>
        public int NumTasksCompleted
            {
            get { return m_numTasksCompleted; }
            }
        /// <summary>
        /// Increments the number of tasks completed while this MicroStation engine instance was active.
        /// </summary>
        public void IncrementNumTasksCompleted()
            {
            // Only the caller advances this count, and it resets to zero on every start and every
            // termination.
            ++m_numTasksCompleted;
            }

        /// <summary>
        /// Returns the options currently used by a MicroStation engine instance.
        /// </summary>
        public MicroStationEngineOptions CurrentOptions
            {
            get { return m_currentOptions; }
            set { m_currentOptions = value; }
            }

        /// <summary>
        /// Gets or sets the options required by this MicroStation engine instance.
        /// </summary>
        public MicroStationEngineOptions RequiredOptions
            {
            get { return m_requiredOptions; }
            set { m_requiredOptions = value; }
            }

        /// <summary>
        /// Gets or set values to be used by the engine as environment variables.
        /// To add or delete environment variables, use the Add() and Remove() methods on this collection object.
        /// </summary>
        public Dictionary<string, string> EnvironmentVariables
            {
            get { return m_environmentVariables; }
            }

        /// <summary>
        /// Gets or set value to be passed to the MicroStation executable as command line arguments.
        /// </summary>
        public string CommandLineArgs
            {
            get { return m_commandLineArgs; }
            set { m_commandLineArgs = value; }
            }

        /// <summary>
        /// Returns the System.Diagnostics.Process object representing the MicroStation process.
        /// </summary>
        public System.Diagnostics.Process MicroStationProcess
            {
            get { return m_mstnProcess; }
            }

        /// <summary>
        /// Returns a value that indicates if the MicroStation process is currently running.
        /// </summary>
        public bool IsStarted
            {
            [return :System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
                {
                // get reference to console process
                System.Diagnostics.Process consProc = m_mstnProcess;
                // The field is copied to a local first, so a concurrent clear cannot cause a null
                // dereference between the two checks.
                return ((null != consProc) && (false == consProc.HasExited));
                }
            }

        /// <summary>
        /// Returns a value that indicates if this MicroStation engine instance is currently active for printing.
        /// If an exception or error is returned from the engine, this property may transition from true to false.
        /// </summary>
        public bool IsActive
            {
            [return :System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
                {
                // get reference to console process
                System.Diagnostics.Process consProc = m_mstnProcess;

                // Once the process has exited the active flag is cleared for good, so a later
                // restart has to go through Activate again to set it.
                if ((null == consProc) || consProc.HasExited)
                    m_isActive = false;

                return m_isActive;
                }
            }

        /// <summary>
        /// Returns a value that indicates if this engine is still usable.
        /// IsUsable is true if the current options of the engine match the required options
        /// and the MaxTasks option value has not been exceeded.
        /// </summary>
        public virtual bool IsUsable
            {
            [return :System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
                {
                if (false == IsActive)
                    return false;

                MicroStationEngineOptions requiredOptions = m_requiredOptions;

                // Determine if the console task limit has been reached
                int maxTasks = (int)requiredOptions.MaxTasks;
                // A MaxTasks of 0 or below means no limit. For example, with MaxTasks 3, the
                // engine stops being usable once the third task is counted.
                if (maxTasks > 0)
                    {
                    if (m_numTasksCompleted >= maxTasks)
                        return false;
                    }

                // CurrentOptions is only set on a successful start and is cleared on termination;
                // IsActive is checked first so this line is reached only after a successful
                // Activate.
                return m_currentOptions.IsSame(requiredOptions);
                }
            }

        /// <summary>
        /// Gets the System.Threading.ManualResetEvent that signals that the MicroStation process is ready to accept commands from this program
        /// </summary>
        public ManualResetEvent ReadyEvent
            {
            get { return this.m_mstnReadyEvent; }
            }

        /// <summary>
        /// Gets the System.Threading.ManualResetEvent that signals that the MicroStation process failed to start up
        /// </summary>
        public ManualResetEvent ErrorEvent
            {
            get { return this.m_mstnErrorEvent; }
            }

        /// <summary>
        /// Gets the System.Threading.ManualResetEvent that signals that the MicroStation process is ready to allow itself to be shut down via command
        /// </summary>
        public ManualResetEvent TerminateEvent
            {
            get { return this.m_mstnTerminateEvent; }
            }
        #endregion

        #region public methods
        /// <summary>
        /// Activates this instance of a MicroStation engine for use.
        /// </summary>
        /// <remarks>
        /// This method activate the MicroStation process using the options currently
        /// specified in the CurrentOptions property.
        /// </remarks>
        /// <returns>
        ///   <see langword="true"/> if activate successfully. <br/>
        ///   <see langword="false"/> otherwise.
        /// </returns>
        [return :System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        protected virtual bool Activate()
            {
            // The process must be configured before it is started, since StartMicroStationProcess
            // reads the process object's StartInfo.
            if (!ConfigureMicroStationProcess())
                return false;

            if (!StartMicroStationProcess())
                return false;

            // The engine is marked active only after the ready event has been signaled; every
            // failure path leaves it inactive.
            m_isActive = true;
            return true;
            }

        public void AddEnvironmentVariable(string variable, string value)
            {
            Debug.Assert(null != variable);
            // Null names or values are ignored in release builds; in debug builds the assert above
            // flags them first.
            if (null == variable)
                return;

            Debug.Assert(null != value);
            if (null == value)
                return;

            // An existing key is removed before the add, so the new value replaces the old one
            // instead of raising a duplicate-key exception.
            if (m_environmentVariables.ContainsKey(variable))
                m_environmentVariables.Remove(variable);

            m_environmentVariables.Add(variable, value);
            }
        /// <summary>
        /// Closes the MicroStation engine.
        /// </summary>       
        public void Close()
            {
            // The engine is terminated first so no new stop threads can be added while the
            // existing ones are being waited on.
            TerminateMicroStation();
            // Wait till all the terminate MicroStation threads are done.
            List<Thread> terminateThreads = m_terminateMicroStationThreads;
            if (null != terminateThreads)
                {
                foreach (Thread t in terminateThreads)
                    {
                    if (null != t)
                        {
                        // Each stop thread is polled in 500 ms steps until it has finished; there
                        // is no overall time limit on this wait.
                        while (t.IsAlive)
                            {
                            Thread.Sleep(500);
                            }
                        }
                    }
                m_terminateMicroStationThreads.Clear();
                // After Close the thread list is null, so a later TerminateMicroStation call that
                // starts a stop thread would fail on the Add.
                m_terminateMicroStationThreads = null;
                }
            }
        #endregion
        };
    /// <summary>
    /// Provides useful tools for debugging Print classes.
    /// </summary>
    public sealed class DebugTools
        {
        /// <summary>
        /// Allows a debug client to determine if a specified client debug flag is defined.
        /// </summary>
        /// <param name="flag">Name of the debug flag.</param>
        /// <returns>
        ///   <c>true</c> means that the debug flag IS defined.
        /// </returns>
        [return :System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool IsDebugOn(string flag)
            {
            // This returns true for any flag, including null.
            return true;
            }

        /// <summary>
        /// Allows a client to determine if a specified developer debug flag is defined.
        /// </summary>
        /// <param name="flag">Name of the debug flag.</param>
        /// <returns>
        ///   <c>true</c> means that the debug flag IS defined.
        /// </returns>
        [return :System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static bool IsDevDebugOn(string flag)
            {
            // This also returns true for any flag.
            return true;
            }
        };
    #region Delegates

    /// <summary>
    /// Delegate for ExpandConfigVariable events.
    /// </summary>
    /// <param name="variableName"> Name of configuration variable.</param>
    /// <returns> Expansion of variable. </returns>
    public delegate string ExpandConfigVariableDelegate(string variableName);

    /// <summary>
    /// Delegate for SelectFile event.
    /// </summary>   
    /// <param name="inputFspec">The FileSpec object of the file to process.</param>
    /// <param name="appData">Application data</param>
    /// <returns>
    /// FileSpec object that represents the path that the client to use to retrieve this file.
    /// </returns>
    public delegate FileSpec SelectFileDelegate(FileSpec inputFspec, object appData);

    /// <summary>
    /// Method prototype for user message event delegate.
    /// </summary>
    /// <param name="message"> Message object. </param>
    public delegate void UserMessageDelegate(IUserMessage message);

    /// <summary>
    /// Standard delegate for a method with no parameters and no return value.
    /// </summary>
    public delegate void VoidDelegate( );

    #endregion

    #region Enums

    /// <summary>
    /// Severity of a user message.
    /// </summary>
    public enum UserMessageSeverity
        {
        /// <summary>
        /// Debug = 4
        /// </summary>
        Debug       = 4,
        /// <summary>
        /// Error = 3
        /// </summary>
        Error       = 3,
        /// <summary>
        /// Warning = 2
        /// </summary>
        Warning     = 2,
        /// <summary>
        /// Information = 1
        /// </summary>
        Information = 1,
        /// <summary>
        /// Undefined = 0
        /// </summary>
        Undefined   = 0
        };

    /// <summary>
    /// File access mode for get and related methods.
    /// </summary>
    public enum FileGetMode
        {
        /// <summary>
        /// Checkout = 4
        /// </summary>
        CheckOut        = 4,

        /// <summary>
        /// MarkCheckedOut = 3
        /// </summary>
        MarkCheckedOut  = 3,

        /// <summary>
        /// CopyOut = 2
        /// </summary>
        CopyOut         = 2,

        /// <summary>
        /// Export = 1
        /// </summary>
        Export          = 1,

        /// <summary>
        /// GiveOut = 0
        /// </summary>
        GiveOut         = 0
        };

    #endregion

    public interface IUserMessage
        {
        #region Attributes

        /// <summary>
        /// <para>Gets or sets the text of this message.</para>
        /// <para>An empty string or null value means 'no text'.</para>
        /// </summary>
        string Text                   { get; set; }
        
		
        /// <summary>
        /// <para>Gets or sets additional detail text, up to a paragraph of text, of this message.</para>
        /// <para>An empty string or null string signifies no details.</para>
        /// </summary>
        string Details                { get; set; }

        /// <summary>
        /// Gets or sets the severity of this message.
        /// </summary>
        UserMessageSeverity Severity  { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates if an alert box should be displayed for this message.
        /// </summary>
        bool IsAlert
            {
            [return:System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get;
            [param:System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set;
            }

        /// <summary>
        /// Gets or sets the name of the message dictionary containing the error or information message. If this
        /// property is <c>null</c> or <c>empty</c>, <see cref="Severity"/> would be <see cref="UserMessageSeverity.Undefined"/>.
        /// </summary>
        string              Key        { get; set; }


        /// <summary>
        /// Gets or sets the value of a client custom tag. 
        /// Client side specific.  The engine side does not use this tag.
        /// </summary>
        string Tag { get; set; }

        bool IsDefinedManagedThreadId
            {
            [return:System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get;
            }

        int ManagedThreadId { get; }

        #endregion

        }    
    }
