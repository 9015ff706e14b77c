/*
 * Holds process-wide, static setup for the structural API: a write-once API version and
 * application name, the kind of process the code runs in, and a lazily created IsmApi instance.
 * Callers must run Initialize (or InitializeSmc) first. Initialize validates and stores the
 * version, classifies the process once, forces the logger, SPC and schema components to
 * initialize, and in an engine process primes EC with a throwaway repository read. Later accessors
 * such as Api and CreateModel check that a process kind was set and throw otherwise. Repeating
 * Initialize with matching arguments returns early, while conflicting arguments throw.
 */
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.FileSystemResource;
using Bentley.ECObjects.Schema;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;

namespace Bentley.Structural.Ism.ApiImp
{
  public static class IsmApiImplementation
    {
        #region initialization
        /// <summary>
        /// Zero means no version has been set yet; the getter treats it as uninitialized, and the
        /// setter accepts either a first value or a repeat of the same one.
        /// </summary>
        private static int s_ApiVersion = 0; // default unspecified while transition occurs
        public static int ApiVersion
        {
            get
            {
                if (s_ApiVersion == 0)
                {
                    string exceptionText = @"IIsmApi.Initialize needs to have been called before now.";
                    IsmExceptionHelper.ThrowInternalError(exceptionText);
                }
                return s_ApiVersion;
            }
            // Accepts only 3, 4 or 5, and once a version is stored, only that same value again;
            // for example, setting 4 after 5 throws, while setting 5 twice is allowed.
            set
            {
                if (value != 3 && value != 4 && value != 5) // right now 3, 4 + 5 are allowed values until we drop 3.0 support
                {
                    IsmExceptionHelper.ThrowArgumentInvalid(@"value", @"ApiVersion must be 3, 4 or 5.");
                }
                if (s_ApiVersion != 0 && s_ApiVersion != value)
                {
                    IsmExceptionHelper.ThrowInvalidOperation(@"ApiVersion cannot be set more than once.");
                }
                s_ApiVersion = value;
            }
        }

        /// <summary>
        /// Reads through the ApiVersion getter, so it throws before initialization; a version of 5
        /// gives "5.0", with the minor part fixed at zero.
        /// </summary>
        public static string ApiVersionDisplayString { get { return string.Format("{0}.{1}", ApiVersion.ToString(CultureInfo.InvariantCulture), 0); } }

        private static string s_applicationName;
        public static string ApplicationName
        {
            get
            {
                if (s_applicationName == null)
                {
                    string exceptionText = @"IIsmApi.SetApplicationName() needs to have been called before now.";
                    IsmExceptionHelper.ThrowInternalError(exceptionText);
                }
                return s_applicationName;
            }
            // Like ApiVersion, the name is write-once: a null or empty value is rejected, and a
            // second set is only allowed when it equals the stored name.
            set
            {
                if ((value == null) || (value == ""))
                {
                    IsmExceptionHelper.ThrowArgumentInvalid(@"value", @"Application Name cannot be null or blank.");
                }
                if (s_applicationName != null && ApplicationName != value)
                {
                    IsmExceptionHelper.ThrowInvalidOperation(@"ApplicationName cannot be set more than once.");
                }
                s_applicationName = value;
            }
        }

        private static IsmApi s_api;
        /// <summary>
        /// Built on first access, after EnsureInitialized confirms a process kind has been set, and
        /// the same instance is returned afterwards.
        /// </summary>
        public static IsmApi Api
        {
            get
            {
                EnsureApiCreated();
                return s_api;
            }
        }

        private enum IsmProcessLocation
        {
            Unset = 0,
            InNonMicrostationAppProcess, // not running inside microstation app process
            InMicrostationBasedAppProcess, // running inside the microstation app process
            InEngineProcess // running inside the engine hosted process
        };
        /// <summary>
        /// Starts as Unset (zero) and is assigned once by Initialize; every Ensure check and each
        /// process-kind property reads it.
        /// </summary>
        private static IsmProcessLocation m_processLocation;
        public static bool IsApplicationProcess
        {
            get { return (m_processLocation == IsmProcessLocation.InNonMicrostationAppProcess || m_processLocation == IsmProcessLocation.InMicrostationBasedAppProcess); }
        }
        public static bool IsEngineProcess
        {
            get { return (m_processLocation == IsmProcessLocation.InEngineProcess); }
        }
        /// <summary>
        /// Engine processes count as Microstation processes here, so only the non-Microstation
        /// application process returns false; an Unset location throws.
        /// </summary>
        public static bool IsMicrostationProcess
        {
            get
            {
                switch (m_processLocation)
                {
                case IsmProcessLocation.InMicrostationBasedAppProcess: return true;
                case IsmProcessLocation.InNonMicrostationAppProcess: return false;
                case IsmProcessLocation.InEngineProcess: return true;
                default:
                    IsmExceptionHelper.ThrowInternalError(@"Unknown m_process location");
                    return false;
                }
            }
        }
        
        /// <summary>
        /// Both arguments must agree with any earlier call: a differing apiVersion throws before
        /// anything else, and a repeat call whose process kind matches (engine versus application)
        /// returns early without re-running initialization.
        /// </summary>
        public static void Initialize(bool isApplicationProcess, int apiVersion)
        {
            if ((s_ApiVersion != 0) && (apiVersion != s_ApiVersion))
            {
                throw new ArgumentOutOfRangeException("apiVersion has different values in multiple calls to Initialize");
            }

            // The setter also rejects versions other than 3, 4 or 5, so an invalid first call
            // throws before any process location is recorded.
            ApiVersion = apiVersion;

            if (m_processLocation != IsmProcessLocation.Unset)
            {
                bool isInitializedAlreadyOK = true;
                switch (m_processLocation)
                {
                    // A stored engine location is compatible only with isApplicationProcess false,
                    // and either application location only with true, so both application
                    // locations count as the same kind.
                    case IsmProcessLocation.InEngineProcess: isInitializedAlreadyOK = !isApplicationProcess; break;
                    case IsmProcessLocation.InNonMicrostationAppProcess:
                    case IsmProcessLocation.InMicrostationBasedAppProcess: isInitializedAlreadyOK = isApplicationProcess; break;
                }
                if (isInitializedAlreadyOK)
                {
                    return;
                }

                throw new ArgumentOutOfRangeException("processLocation has different values in multiple calls to Initialize");
            }

            // The location must be assigned before ForegroundOrBackgroundInitialize, which reads
            // IsMicrostationProcess and IsEngineProcess; only application processes get the module
            // scan.
            m_processLocation = isApplicationProcess
                                    ? (IsThisProcessMicrostationBased()
                                           ? IsmProcessLocation.InMicrostationBasedAppProcess
                                           : IsmProcessLocation.InNonMicrostationAppProcess)
                                    : IsmProcessLocation.InEngineProcess;

            ForegroundOrBackgroundInitialize();

            // Engine processes and non-Microstation applications get a transient working directory
            // per connection; only a Microstation-based application process leaves this flag
            // alone.
            if (IsEngineProcess || !IsMicrostationProcess)
            {
                WorkingDirectoryManager.UseTransientWorkingDirectoryPerConnection = true;
            }
        }

        public static void InitializeSmc(bool isApplicationProcess, int apiVersion, IECSchema schema)
        {
            // The schema is assigned before Initialize runs, so it is already in place when
            // Initialize forces schema initialization; a null schema leaves ExternalSchema
            // untouched.
            if (schema != null)
                IsmSchema.ExternalSchema = schema;
            Initialize(isApplicationProcess, apiVersion);
        }

        private static bool IsThisProcessMicrostationBased()
        {
            // this needs to be robust so in case it does cause an exception it ends up defaulting
            // to true still (true is the more flexible alternative between the two options)
            for (int retry = 0; retry < 5; ++retry)
            {
                // Each attempt scans the modules loaded in the current process and returns true on
                // the first matching name, or false when none match; only an exception leads to
                // another attempt, up to five in all.
                try
                {
                    Process currentProcess = Process.GetCurrentProcess();
                    foreach (ProcessModule pm in currentProcess.Modules)
                    {
                        switch (pm.ModuleName)
                        {
                            case @"ustation.dll": // may only be present in Menu XM - new microstation-based app builds?
                            case @"Bentley.PowerPlatform.FeatureAspects.dll": // may only be present in Standard T SD 1 - existing microstation-based product?
                                return true;
                        }
                    }
                    return false;
                }
                catch (Exception e)
                {
                    IsmLogger.error("Unexpected Exception in IsmApiImplementation.IsThisProcessMicrostationBased() (details below)");
                    IsmLogger.error(e);
                }
            }
            return true;
        }

        private static void ForegroundOrBackgroundInitialize()
        {
            bool doBackground = (null == System.Environment.GetEnvironmentVariable(@"ISM_NO_THREADS"));
            doBackground = false;
            if (IsMicrostationProcess)
                doBackground = false;
            // In this path the logger, SPC and schema are initialized in this order on the calling
            // thread, so all three are ready when Initialize returns.
            if (doBackground==false)
            {
                IsmLogger.ForceInitialization();
                IsmSpc.ForceInitialization();
                IsmSchema.ForceInitialization();
            }
            else
            {
                Thread logThread = new Thread(IsmLogger.ForceInitialization);
                logThread.Start();

                Thread spcThread = new Thread(IsmSpc.ForceInitialization);
                spcThread.Start();

                Thread schemaThread = new Thread(IsmSchema.ForceInitialization);
                schemaThread.Start();
            }

            // Only engine processes prime EC, and this runs after the component initialization
            // above.
            if (IsEngineProcess)
            {
                InitializeEc();
            }
        }

        /// <summary>
        /// Creates a repository in a random temporary directory, commits an empty change set and
        /// reads the repository back to make EC load; any failure is logged and swallowed rather
        /// than failing Initialize.
        /// </summary>
        private static void InitializeEc()
        {
            // force ec to initialize by just doing a read
            string tempRepositoryPath = IsmUtilities.GenerateRandomTempPath(null, @"InitializeEc");

            try
            {
                using (IsmFileSystemRepository repository = new IsmFileSystemRepository(tempRepositoryPath)) // use something benign like CreateFile
                {
                    repository.CreateRepository(true);

                    using (ChangeSet changeSet = new ChangeSet()) // must be followed by a commit before another one can be started
                    {
                        repository.CommitChangeSet(changeSet, false);
                    }

                    repository.Read(null, true);
                }
            }
            catch (Exception e)
            {
                IsmLogger.error(@"Swallowing exception in IsmApiImplementation.InitializeEc constructor (exception details below)");
                IsmLogger.error(e);
            }
            finally
            {
                // Runs on success and failure alike, so directory removal is attempted even when
                // repository creation throws.
                IsmUtilities.RemoveDirectoryIfExists(tempRepositoryPath);
            }
        }

        #endregion

        /// <summary>
        /// Passes only when Initialize has set one of the three known locations; an Unset location
        /// throws.
        /// </summary>
        public static void EnsureInitialized()
        {
            if (m_processLocation != IsmProcessLocation.InEngineProcess &&
                m_processLocation != IsmProcessLocation.InMicrostationBasedAppProcess &&
                m_processLocation != IsmProcessLocation.InNonMicrostationAppProcess)
            {
                string exceptionText = @"IsmApiImplementation has not been initialized";
                IsmExceptionHelper.Throw(exceptionText);
            }
        }
        /// <summary>
        /// Engine processes fail this check; both application locations pass.
        /// </summary>
        public static void EnsureInAppProcess()
        {
            if (!IsApplicationProcess)
            {
                string exceptionText = @"This operation is unavailable outside of application process.";
                IsmExceptionHelper.Throw(exceptionText);
            }
        }
        /// <summary>
        /// Because IsMicrostationProcess is true for engine processes, this check passes there as
        /// well as in Microstation-based applications, and it throws when the location is Unset.
        /// </summary>
        public static void EnsureInMicrostationProcess()
        {
            if (!IsMicrostationProcess)
            {
                string exceptionText = @"This operation is unavailable outside of Microstation process.";
                IsmExceptionHelper.Throw(exceptionText);
            }
        }

        public static IsmApi GetApi()
        {
            return Api;
        }

        /// <summary>
        /// Checks initialization on every call, then builds the shared instance only the first
        /// time.
        /// </summary>
        private static void EnsureApiCreated()
        {
            EnsureInitialized();
            if (s_api == null)
            {
                s_api = new IsmApi();
            }
        }

        public static void BuildCaches()
        {
            //Not supported
        }
        
        public static void ClearCaches()
        {
            IsmSpc.ClearCaches();
        }

        /// <summary>
        /// Unlike Api, each call returns a new model rather than a shared instance, after the same
        /// initialization check.
        /// </summary>
        public static IsmModel CreateModel()
        {
            EnsureInitialized();
            return new IsmModel();
        }

        /// <summary>
        /// Combines the executing assembly's full name with its file version; for example, full
        /// name A and file version B give "A (B)".
        /// </summary>
        public static string ImplementationVersion()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            var fvi = FileVersionInfo.GetVersionInfo(myAssembly.Location);

            string assemblyVersion = myAssembly.GetName().FullName;
            string fileVersion = fvi.FileVersion;
            return string.Format("{0} ({1})", assemblyVersion, fileVersion);
        }

        public static string GetSpcServerVersion()
        {
            return IsmSpc.GetSpcServerVersion();
        }

        public static string GetSpcDataVersion()
        {
            return IsmSpc.GetSpcDataVersion();
        }

        /// <summary>
        /// The Conditional attribute drops calls to this method from builds where DEBUG is not
        /// defined.
        /// </summary>
        [Conditional("DEBUG")]
        private static void Debug_OneTimeChecks()
        {
            IList<string> propertyNames = Api_5_0.IsmPropName.GetAllPropertyNames();
        }
    }
}
