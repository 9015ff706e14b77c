using System;
using System.Diagnostics;
using System.Threading;
using System.ServiceModel;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.SynchronizerSupport;
using Bentley.Structural.Ism.IpcServiceContract;
using System.Globalization;
using System.Windows.Forms;

namespace Bentley.Structural.Ism.Engine
{
    /// <summary>
    /// This static class provides all server functionality for the Structural Synchronizer.
    /// </summary>
    internal static class IsmEngineServer
    {
        #region Variables
        #region Set at startup

        /// <summary>
        /// Holds the ISM_IPC_VERSION value read when the service host is created; only "2.0" is
        /// accepted.
        /// </summary>
        private static string s_ipcContractVersionName;

        #endregion

        #region Shared between client and server thread

        /// <summary>
        /// Guards s_nextTaskToDo between the IPC client thread that posts a task and the main
        /// thread that runs and clears it.
        /// </summary>
        private static Object s_lock = new Object();

        /// <summary>
        /// Holds at most one pending task. The client thread sets it and the main thread clears it
        /// only after the task has run, so the client can rely on it being null again once the
        /// finished event fires.
        /// </summary>
        private static Action s_nextTaskToDo;
        private static bool s_closeFlag = false;
        private static bool s_pauseBeforeClosing = false;

        #endregion

        #region Used only in server thread

        private static int s_mainThreadId = 0;     // The thread the server is running in. (Only used for sanity check.)
        private static ManualResetEvent s_finishedTaskEvent;
        private static ManualResetEvent s_postedTaskEvent;

        private static Process s_applicationProcess;

        #endregion

        #region Used only in client thread

        /// <summary>
        /// Counter that the client thread updates with Interlocked so a second concurrent request
        /// is turned away instead of overwriting s_nextTaskToDo.
        /// </summary>
        private static int s_tasksBeingProcessed = 0; // In client, so that we can protect against multi-threading on DoTaskInMainThread

        #endregion
        #endregion
        #region Properties

        /// <summary>
        /// Tells the server, after it has completed the current task, to exit 
        /// its main loop, stop the IPC service and return from the Run method. 
        /// </summary>
        public static bool CloseServer
        {
            get { return s_closeFlag; }
        }

        /// <summary>
        /// Tells the server to add a delay before doing the actual closing of 
        /// the Engine, in order to give the system "a little time" to do any 
        /// other things that might be necessary before exiting the Engine 
        /// process.
        /// </summary>
        public static bool PauseBeforeClosing
        {
            get { return s_pauseBeforeClosing; }
        }

        /// <summary>
        /// Asks the server to shut down as soon as possible.
        /// </summary>
        public static void CloseServerASAP()
        {
            // These flags are written without s_lock. The main loop reads them after each task, so
            // a request made inside a task takes effect at the end of that task.
            s_closeFlag = true;
            s_pauseBeforeClosing = false;
        }

        /// <summary>
        /// Asks the server to shut down as soon as possible, but first to pause 
        /// a little, in order to allow for "any other things that might be 
        /// necessary before exiting the Engine process"...
        /// </summary>
        public static void CloseServerAfterPause()
        {
            s_closeFlag = true;
            s_pauseBeforeClosing = true;
        }

        /// <summary>
        /// Is the current thread the thread the server runs in?
        /// </summary>
        public static bool InMainThread
        {
            get
            {
                bool inMainThread =
                    (Thread.CurrentThread.ManagedThreadId == s_mainThreadId);

                return inMainThread;
            }
        }
        #endregion
        #region Main Structure

        /// <summary>
        /// Makes sure all static memebers are initialized as the contractor would do.
        /// </summary>
        static IsmEngineServer()
        {
            // Most of the static members are already initialized to what a constructor would do.
        }

        /// <summary>
        /// Initializes variables at start of Run method.
        /// </summary>
        /// <returns>true if and only if the server should continue</returns>
        private static bool InitializeForRun()
        {
            // Must be recorded before any IPC traffic starts, because DoTaskInMainThread compares
            // against this id to reject calls that come from the main thread.
            s_mainThreadId = Thread.CurrentThread.ManagedThreadId;
            s_finishedTaskEvent = new ManualResetEvent(false);
            s_postedTaskEvent = new ManualResetEvent(false);

            string pidName = Environment.GetEnvironmentVariable("ISM_APPLICATION_PID");
            if (pidName == null)
            {
                IsmExceptionHelper.Throw(new Exception("ISM_APPLICATION_PID environment variable not defined"));
            }

            int applicationPid;
            if (!Int32.TryParse(pidName, NumberStyles.Integer, CultureInfo.InvariantCulture, out applicationPid))
            {
                IsmExceptionHelper.Throw(new Exception("ISM_APPLICATION_PID environment variable \"" + pidName + "\" is not a number."));
            }

            try
            {
                // A launching application that has already exited makes GetProcessById throw
                // ArgumentException. That case is logged and ends Run quietly instead of failing.
                s_applicationProcess = Process.GetProcessById(applicationPid);
            }
            catch (ArgumentException ae)
            {
                IsmLogger.info("ISM_APPLICATION_PID environment variable does not correspond to a running process (ISM-linked application probably shut down). Exception: ", ae.Message);
                // Returning false makes Run return before any pipe is opened or any ready event is
                // signalled.
                return false;
            }

            IsmLogger.info("IsmEngine linked to application process " + applicationPid);

            return true;
        }

        /// <summary>
        /// Does the necessary cleaning up of variables at end of Run method.
        /// </summary>
        private static void CleanUpAfterRun()
        {
            if (s_finishedTaskEvent != null)
            {
                // Each event is set to null after Close so a repeated call finds nothing left to
                // close.
                s_finishedTaskEvent.Close();
                s_finishedTaskEvent = null;
            }

            if (s_postedTaskEvent != null)
            {
                s_postedTaskEvent.Close();
                s_postedTaskEvent = null;
            }
        }
        #endregion
        #region Starting up, Running and Closing Down

        /// <summary>
        /// Helper method that creates the correct IPC service object.
        /// </summary>
        /// <param name="service">Out-param service object, implementing IsmIpcService, that will be passed to ServiceHost constructor.</param>
        /// <param name="serviceContract">Out-param type that will be passed as first parameter to ServiceHost's AddServiceEndpoint method.</param>
        /// <param name="pipeNameSuffix">Out-param string that will be passed as third parameter to ServiceHost's AddServiceEndpoint method.</param>
        private static void CreateServiceForCorrectIpcVersion(out Object service, out Type serviceContract, out String pipeNameSuffix)
        {
            s_ipcContractVersionName = Environment.GetEnvironmentVariable("ISM_IPC_VERSION");
            if (s_ipcContractVersionName == null)
            {
                IsmExceptionHelper.Throw(new Exception("ISM_IPC_VERSION environment variable not defined."));
            }

            if (s_ipcContractVersionName.Equals("2.0"))
            {
                service = new IsmEngineIpcService();
                serviceContract = typeof(IIsmIpcServiceContract);
                pipeNameSuffix = "IIsmIpcServiceContract";
            }
            else
            {
                // IsmExceptionHelper.Throw is not known to the compiler to always throw, so the
                // out parameters below still have to be assigned.
                IsmExceptionHelper.Throw(new Exception("ISM_IPC_VERSION environment variable set to unknown version \"" + s_ipcContractVersionName + "\"."));
                service = null;
                serviceContract = null;
                pipeNameSuffix = null;
            }
        }

        /// <summary>
        /// Helper method for getting the pipe address part from the environment variables.
        /// </summary>
        /// <returns>the pipe address part</returns>
        private static string GetPipeAddress()
        {
            string pipeName = Environment.GetEnvironmentVariable("ISM_IPC_PIPE_NAME");
            if (pipeName == null)
            {
                IsmExceptionHelper.Throw(new Exception("ISM_IPC_PIPE_NAME environment variable not defined."));
            }

            string pipeAddressBase = "net.pipe://localhost/" + pipeName;
            return pipeAddressBase;
        }

        /// <summary>
        /// Creates the ServiceHost object encapsulating the IPC communication.
        /// </summary>
        /// <returns>the ServiceHost object</returns>
        private static ServiceHost CreateServiceHost()
        {
            string pipeAddressBase = GetPipeAddress();
            Uri[] baseAddress = { new Uri(pipeAddressBase) };

            Object service;
            Type serviceContract;
            string pipeNameSuffix;
            CreateServiceForCorrectIpcVersion(out service, out serviceContract, out pipeNameSuffix);

            ServiceHost host = new ServiceHost(service, baseAddress);

            // Both sides are on the local machine and use no transport security. Infinite receive
            // and send timeouts keep an idle channel, or one waiting on a long task, from being
            // dropped.
            NetNamedPipeBinding binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
            binding.CloseTimeout = new TimeSpan(0, 1, 0);
            binding.OpenTimeout = new TimeSpan(0, 1, 0);
            binding.ReceiveTimeout = System.TimeSpan.MaxValue;
            binding.SendTimeout = System.TimeSpan.MaxValue;

            host.AddServiceEndpoint(serviceContract, binding, pipeNameSuffix);

            return host;
        }

        /// <summary>
        /// Signals to the client that the server has completed its startup.
        /// </summary>
        private static void SignalServerReady()
        {
            string serverEventName = Environment.GetEnvironmentVariable("ISM_IPC_SERVER_EVENT_NAME");
            if (serverEventName == null)
            {
                IsmExceptionHelper.Throw(new Exception("ISM_IPC_SERVER_EVENT_NAME environment variable not defined."));
            }

            EventWaitHandle ewh = null;
            try
            {
                // The launching application creates this named event and waits on it. The server
                // only opens it, so a launcher that has already given up makes OpenExisting fail.
                ewh = EventWaitHandle.OpenExisting(serverEventName);
            }
            catch (WaitHandleCannotBeOpenedException) when (Type.GetType("Mono.Runtime") != null)
            {
                // Mono's named events do not reach other processes: its launcher waits for the
                // service to answer instead.
                IsmLogger.info("No server ready event \"" + serverEventName + "\" in this process: the launcher pings the service.");
                return;
            }
            catch (Exception e)
            {
                IsmExceptionHelper.Throw(new Exception("Could not open server ready event \"" + serverEventName + "\". (Probably Structural Synchronizer was too slow starting up.)", e));
            }

            try
            {
                // Set is called only after host.Open, so a client released by the event can
                // connect to the pipe straight away.
                ewh.Set();
            }
            catch (Exception ex2)
            {
                throw new Exception("Could not trigger (\"Set\") server ready event \"" + serverEventName + "\".", ex2);
            }
        }

        /// <summary>
        /// Runs the server. Queries application process regularly to see, if it is still running.
        /// Returns when the application process is no longer running or when the server has been asked to close.
        /// </summary>
        public static void Run()
        {
            bool ok = InitializeForRun();
            if (!ok)
            {
                return;
            }

            IsmLogger.info("CreateServiceHost");

            using (ServiceHost host = CreateServiceHost())
            {
                try
                {
                    // The pipe must be open before SignalServerReady, otherwise a waiting client
                    // could try to connect to an endpoint that does not exist yet.
                    host.Open();
                    SignalServerReady();

                    Action task;

                    do
                    {
                        IsmLogger.debug("In Server Loop - Application.DoEvents");
                        // Pumps Windows messages for any forms on this thread between tasks,
                        // because the loop otherwise blocks for up to five seconds in GetNextTask.
                        Application.DoEvents();

                        IsmLogger.debug("In Server Loop - GetNextTask");
                        task = GetNextTask();

                        IsmLogger.debug("In Server Loop - ProcessTask");
                        ProcessTask(task);

                        IsmLogger.debug("In Server Loop - TaskFinished");
                        // TaskFinished has to run before the close check so that the client
                        // waiting in DoTaskInMainThread is released even when the task asked the
                        // server to close.
                        TaskFinished(task);

                        if (CloseServer)
                        {
                            if (PauseBeforeClosing)
                            {
                                IsmLogger.info("Pausing before closing Engine");
                                // Gives roughly one second after the last task has been
                                // acknowledged before the host is closed.
                                Thread.Sleep(1000); // wait good time...
                            }

                            IsmLogger.info("Exiting Engine server loop normally");
                            return;
                        }
                    } while (task != null || !s_applicationProcess.HasExited);

                    IsmLogger.info("Exiting Engine server loop due to application process no longer running.");
                }
                catch (Exception ex)
                {
                    // The error is shown on screen as well as logged, then rethrown so that
                    // RunAsServer still uninitializes.
                    MessageBox.Show(ex.ToString(), "Exception in IsmIpcSynchronizerSide.Run");
                    IsmLogger.error(ex);
                    throw;
                }
                finally
                {
                    // The host is closed only if it reached Opened; a failed Open leaves the
                    // faulted host to the using block's Dispose.
                    if (host.State == CommunicationState.Opened)
                    {
                        IsmLogger.info("Exiting Engine server loop.");
                        host.Close();
                    }

                    CleanUpAfterRun();
                }
            }
        }

        /// <summary>
        /// Waits a limited time for a posted task and returns the task to do, or null if there is none.
        /// </summary>
        private static Action GetNextTask()
        {
            const int WAIT_TIMEOUT_S = 5;
            // The five-second timeout bounds how long the loop goes without checking whether the
            // application process has exited.
            bool taskPosted =
                s_postedTaskEvent.WaitOne(WAIT_TIMEOUT_S*1000, false);

            if (taskPosted)
            {
                // The posted event is manual-reset, so it has to be reset here, before the task is
                // taken, or the next wait would return straight away.
                s_postedTaskEvent.Reset();
            }

            Action nextTask;
            lock (s_lock)
            {
                // Read under the lock but not cleared here. The slot stays set until TaskFinished,
                // which stops a second post from replacing a task that is still running.
                nextTask = s_nextTaskToDo;
            }

            return nextTask;
        }

        /// <summary>
        /// Is called by the server loop to process a task, when one is available.
        /// The lock is not held while the task runs, since lock must not be held 
        /// during IPC.
        /// </summary>
        private static void ProcessTask(Action task)
        {
            if (task != null)
            {
                // Runs without s_lock held, so the task can itself make IPC calls that need the
                // lock.
                task();
            }
        }

        /// <summary>
        /// Clears the finished task and signals the waiting client thread.
        /// </summary>
        private static void TaskFinished(Action task)
        {
            if (task != null)
            {
                lock (s_lock)
                {
                    s_nextTaskToDo = null;
                }

                // Signalled only after the slot has been cleared under the lock, so a woken client
                // never sees its own finished task still pending.
                s_finishedTaskEvent.Set();
            }
        }

        /// <summary>
        /// Called from IPC Contract in client thread.
        /// </summary>
        public static void DoTaskInMainThread(Action task)
        {
            IsmExceptionHelper.CheckForNullArgument(task, "task");

            // A call from the main thread would wait on s_finishedTaskEvent, which only the main
            // thread can set, and would hang forever.
            if (InMainThread) // sanity check
            {
                IsmExceptionHelper.ThrowInternalError("Synchronizer is running DoTaskInMainProcess in main thread!");
            }

            // Only the caller that moves the count from 0 to 1 goes on. Any other caller
            // undoes its increment before failing, ahead of the try, so the finally below
            // decrements only for the caller that goes on.
            int tasksRunning = Interlocked.Increment(ref s_tasksBeingProcessed);
            if (tasksRunning != 1)
            {
                Interlocked.Decrement(ref s_tasksBeingProcessed);
                IsmExceptionHelper.ThrowInternalError("Synchronizer cannot be called to perform multiple tasks simultaneously.");
            }

            try
            {
                lock (s_lock)
                {
                    s_nextTaskToDo = task;
                }

                // SignalAndWait posts the task and starts waiting in one step, so a finish
                // signalled in between cannot be missed.
                WaitHandle.SignalAndWait(s_postedTaskEvent, s_finishedTaskEvent);
                // The finished event is manual-reset and has to be cleared before the next task is
                // posted.
                s_finishedTaskEvent.Reset();

                lock (s_lock)
                {
                    // This won't deadlock, since the Engine is guaranteed 
                    // to finish processing the task and get out of its locks.
                }
            }
            finally
            {
                Interlocked.Decrement(ref s_tasksBeingProcessed);
            }
        }

        /// <summary>
        /// Shows DLL versions as reported from the OS
        /// </summary>
        private static void LogOutDllVersions()
        {
            // Enumerating module version info can fail on a first try, so it is attempted up to
            // five times and stops after the first full pass.
            for (int iRetryCount = 0; iRetryCount < 5; iRetryCount++)
            {
                try
                {
                    Process currentProcess = Process.GetCurrentProcess();
                    foreach (ProcessModule module in currentProcess.Modules)
                    {
                        IsmLogger.error("Loaded DLL:" + module.ModuleName + " version = " + module.FileVersionInfo.FileVersion);
                    }
                    break;
                }
                catch (Exception)
                {
                    // Ignore; likely System.ComponentModel.Win32Exception
                }
            }
        }

        #endregion
    }
}
