/*
 * Gives each process one shared SessionMutex that, at creation, tries to take a named system Mutex
 * so that only one setup session runs a layout or install at a time. GetSessionMutex builds the
 * instance on first call; the constructor skips the Mutex when the engine string variable
 * BeSkipSessionMutex exists. Callers read IsMutexOwned to learn whether this process got the
 * Mutex, and end ownership through ReleaseMutex or Dispose.
 */
namespace WixInstallBA
{
    using System;
    using System.Threading;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    /// <summary>
    /// Used to create a process wide Mutex, named after the bundle provider key, so that
    /// only one instance of setup runs a layout or an install action at a time.
    /// </summary>
    public class SessionMutex : IDisposable
    {
        // The setup's model, which the bootstrapper application holds.
        static SetupModel SetupModel => WixInstallBA.SetupModel;
        private static SessionMutex sSessionMutex;
        private bool m_isDisposed;
        /// <summary>
        /// Starts true, so the skip path and the success path both report ownership unless the
        /// Mutex constructor says otherwise.
        /// </summary>
        private bool m_isMutexOwned = true;
        private Mutex m_sessionMutex;

        private SessionMutex()
        {
            if (!SetupModel.Engine.StringVariables.Contains("BeSkipSessionMutex"))
            {
                try
                {
                    string mutexname = string.Empty;

                    if (SetupModel.PlannedAction == LaunchAction.Layout)
                    {
                        mutexname = "LayoutMutex";
                    }
                    else
                    {
                        mutexname = "InstallMutex";
                    }

                    // For a provider key "K" and a non-layout action this gives "K-InstallMutex",
                    // so layout and install sessions of one bundle use separate locks.
                    string instanceMutex = string.Format("{0}-{1}", SetupModel.Engine.StringVariables["WixBundleProviderKey"], mutexname);

                    SetupModel.Engine.Log(
                         LogLevel.Standard,
                         string.Format("SessionMutex: Creating Mutex with Name={0}", instanceMutex));

                    // Requests initial ownership; the out value is false when the name already
                    // existed, which marks this process as not owning the lock.
                    this.m_sessionMutex = new Mutex(true, instanceMutex, out this.m_isMutexOwned);
                }
                catch (Exception ex)
                {
                    SetupModel.Engine.Log(LogLevel.Error, string.Format("SessionMutex: Failed to create mutex with error {0}", ex.ToString()));
                }
            }
            else
            {
                this.m_isMutexOwned = true;
                SetupModel.Engine.Log(LogLevel.Error, string.Format("SessionMutex: Skipping checking Mutex as BeSkipSessionMutex is defined", new object[] { }));
            }
        }

        public bool IsMutexOwned
        {
            get
            {
                return this.m_isMutexOwned;
            }
        }

        /// <summary>
        /// The Mutex name is fixed by PlannedAction at the first call; later calls return the same
        /// instance.
        /// </summary>
        public static SessionMutex GetSessionMutex()
        {
            if (sSessionMutex == null)
            {
                SetupModel.Engine.Log(LogLevel.Standard, string.Format("SessionMutex: Creating new SessionMutex"));
                sSessionMutex = new SessionMutex();
                SetupModel.Engine.Log(LogLevel.Standard, string.Format("SessionMutex: Created new SessionMutex with IsMutexOwned={0}", sSessionMutex.IsMutexOwned));
            }

            return sSessionMutex;
        }

        public void Dispose()
        {
            // Makes repeated Dispose calls do nothing after the first.
            if (m_isDisposed)
            {
                return;
            }

            m_isDisposed = true;
            ReleaseMutex();
        }

        public void ReleaseMutex()
        {
            try
            {
                if (this.m_sessionMutex != null)
                {
                    this.m_sessionMutex.ReleaseMutex();
                    // Clearing the reference makes later release calls skip the Mutex.
                    this.m_sessionMutex = null;
                }
            }
            catch (Exception ex)
            {
                // Release errors are logged, not thrown.
                SetupModel.Engine.Log(LogLevel.Error, string.Format("Cannot release Mutex with error {0}", ex.ToString()));
            }
        }
    }
}
