namespace Bentley.Structural.Ism.EntryPoint_1_0
{
    using System;
    using System.Runtime.Remoting.Lifetime;
    using System.Runtime.InteropServices;
    using System.IO;
    using System.Security.Policy;

    /// <summary>
    /// MarshalByRefObject so that an instance created in the separate AppDomain can be used from
    /// the caller's domain through a proxy.
    /// </summary>
    internal class IsmEntryPointImpl : MarshalByRefObject
    {
        private static readonly string s_appDomainFriendlyName = "IsmAppDomain";

        private static IsmEntryPointImpl s_instance;

        /// <summary>
        /// AppDomain that will be [lazy] loaded after initialization
        /// </summary>
        private static System.AppDomain s_appDomain;

        /// <summary>
        /// True once InitializeEnvironment has completed.
        /// </summary>
        private static bool s_environmentInitialized;

        /// <summary>
        /// True once the ISM API implementation assembly and its methods have been loaded.
        /// </summary>
        private bool m_internalInitializationPerformed;

        private System.Reflection.Assembly m_ismApiImplAssembly;
        private Type m_ismApiImplementationType;
        private System.Reflection.MethodInfo m_initializeMethod;
        private System.Reflection.MethodInfo m_createApiMethod;

        /// <summary>
        /// Lazily created without locking; the first call decides whether the ISM runs in a new
        /// AppDomain or the current one.
        /// </summary>
        public static IsmEntryPointImpl Instance
        {
            get
            {
                if (s_instance != null)
                {
                    return s_instance;
                }

                /**
                 In some usages, the ISM should be loaded in a specific AppDomain.
                 In order for ISM API to work properly the below should happen
                    1.  We load IsmEntryPoint and call InitializeEnvironment from this AppDomain, meaning with the current thread when ISM is being initialized 
                        we will be in the current AppDomain of the assembly that called the Initialize method and load all DLLs there. 
                        The Initialization tries to load all assemblies into the new AppDomain we create while being in the current AppDomain.
                 **/

                if (IsAppDomainNeeded())
                {
                    // Environment variables and the resolver are set up in the calling domain
                    // before the new domain is created.
                    InitializeEnvironment();
                    AppDomainSetup setup = new AppDomainSetup();
                    // GetCallingAssembly here is this library when called through IsmEntryPoint,
                    // so the new domain's base is this folder.
                    setup.ApplicationBase = Path.GetDirectoryName(System.Reflection.Assembly.GetCallingAssembly().Location);

                    // The new AppDomain needs to use the same evidence as the current AppDomain
                    Evidence evidence = AppDomain.CurrentDomain.Evidence;

                    s_appDomain = AppDomain.CreateDomain(s_appDomainFriendlyName, evidence, setup);

                    string entryPointAssemblyName = System.Reflection.Assembly.GetCallingAssembly().FullName;
                    string typeName = typeof(IsmEntryPointImpl).FullName;
                    // Creates the implementation object inside the new domain; Unwrap returns a
                    // proxy to it.
                    System.Runtime.Remoting.ObjectHandle handle = s_appDomain.CreateInstance(entryPointAssemblyName, typeName);
                    s_instance = (IsmEntryPointImpl)handle.Unwrap();
                }
                else
                {
                    s_instance = new IsmEntryPointImpl();
                }

                return s_instance;
            }
        }

        public static string IsmApiInterfaceName
        {
            get
            {
                return "IIsmApi";
            }
        }
        /// <summary>
        /// Checks whether the currently process is 64-bit based on the size of the IntPtr data type.
        /// </summary>        
        public static bool IsCurrentProcessx64Bit()
        {
            // IntPtr is 8 bytes in a 64-bit process and 4 in a 32-bit one.
            return IntPtr.Size == 8;
        }

        /// <summary>
        /// This method will setup environment variables, assembly resolve and check the CLR policy setup.
        /// Note: must be called before assemblies are jitted/loaded to set the correct runtime policy.
        /// </summary>
        public static void InitializeEnvironment()
        {
            // Only set after every step succeeds, so a failure lets a later call retry the whole
            // setup.
            if (s_environmentInitialized)
            {
                return;
            }

            try
            {
                // We need to call this method before doing anything else.
                // IsmClrPolicyHelpers should be loaded before any other ISM assembly
                bool success = SetupClrPolicy();
                if (!success)
                {
                    throw new Exception("Internal exception: application is not compatible with ISM.\nPlease specify the attribute 'useLegacyV2RuntimeActivationPolicy='true'' in the startup element in application's configuration file");
                }

                // binaries directory based on the executing assembly's folder
                string binDirPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\";

                // Root folder of the installation
                string rootDirPath = binDirPath;

                // specific folders to test
                string ismWinx86Dir = rootDirPath + @"Winx86\";
                string ismSynchDir = rootDirPath + @"Synchronizer\";

                // The engine path
                string ismEnginePath = ismSynchDir + "StructuralSynchronizer.exe";

                 // Set to x86 folder or synchronizer folder
                string ismProcspecDir;
            
                // A 32-bit process uses Winx86 only when that folder exists; otherwise it falls
                // back to the Synchronizer folder.
                if (true == IsCurrentProcessx64Bit())
                {
                    ismProcspecDir = ismSynchDir;
                }
                else if (false == Directory.Exists(ismWinx86Dir))
                {
                    ismProcspecDir = ismSynchDir;
                }
                else
                {
                    ismProcspecDir = ismWinx86Dir;
                }

                // The resolver set up below reads ISM_BIN_DIR_PATH and ISM_BIN_DIR_PROCSPEC_PATH
                // back, so these must be set first.
                Environment.SetEnvironmentVariable("ISM_BIN_DIR_PATH", rootDirPath);
                Environment.SetEnvironmentVariable("ISM_SYNCHRONIZER_DIR_PATH", ismSynchDir);
                Environment.SetEnvironmentVariable("ISM_BIN_DIR_WINX86_PATH", ismWinx86Dir);
                Environment.SetEnvironmentVariable("ISM_BIN_DIR_PROCSPEC_PATH", ismProcspecDir);
                Environment.SetEnvironmentVariable("ISM_ENGINE_PATH", ismEnginePath);

                IsmSetupAssemblyResolver.Setup();
            }
            catch (Exception)
            {
                throw;
            }

            s_environmentInitialized = true;
        }

        public object GetInterface(string interfaceName, int majorVersionNumber, int minorVersionNumber)
        {
            try
            {
                // Validated before any loading, so an unsupported name or version fails without
                // touching the environment.
                EnsureVersionSupported(interfaceName, majorVersionNumber, minorVersionNumber);

                InitializeEnvironment();

                InitializeInternal();

                bool initialize = true;

                // Initialize is invoked with (true, major version); the order must match its
                // parameter list.
                object[] parameters = { initialize, majorVersionNumber };
                m_initializeMethod.Invoke(null, parameters);

                object ismUserApi = m_createApiMethod.Invoke(null, null);

                return ismUserApi;
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                string errorMessage = string.Format("Could not create ISM interface {0}.{1}", majorVersionNumber.ToString(), minorVersionNumber.ToString());
                throw new Exception(errorMessage, e.InnerException);
            }
            catch (Exception e)
            {
                string errorMessage = string.Format("Could not create ISM interface {0}.{1}", majorVersionNumber.ToString(), minorVersionNumber.ToString());
                throw new Exception(errorMessage, e);
            }
        }

        /// <summary>
        /// Returning null gives the remoted object an infinite lease, so the proxy stays valid for
        /// the domain's lifetime.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Evaluates whether the ISM API requires running in a separate appdomain
        /// </summary>
        private static bool IsAppDomainNeeded()
        {
            // Any value, even an empty string, enables the separate domain; only an unset variable
            // disables it.
            string useAppDomainVar = Environment.GetEnvironmentVariable("ISM_MULTI_APPLICATION_DOMAIN");

            if (useAppDomainVar != null)
            {
                return true;
            }

            return false;
        }

        private void EnsureVersionSupported(string interfaceName, int majorVersionNumber, int minorVersionNumber)
        {
            bool supportedInterfaceName = (IsmEntryPointImpl.IsmApiInterfaceName == interfaceName);
            bool supportedInterfaceVersion = false;
            // Only versions 3.0, 4.0 and 5.0 are accepted; 4.1, for example, is rejected.
            if ((majorVersionNumber == 3 && minorVersionNumber == 0) ||
                (majorVersionNumber == 4 && minorVersionNumber == 0) ||
                (majorVersionNumber == 5 && minorVersionNumber == 0))
            {
                supportedInterfaceVersion = true;
            }

            if (!supportedInterfaceName || !supportedInterfaceVersion)
            {
                string message = "ISM interface \"" + interfaceName + "\" version " + majorVersionNumber.ToString() + "." +minorVersionNumber 
                    + " is not supported by ISM implementation. Please check ISM installation " ;
                throw new Exception(message);
            }
        }

        private void InitializeInternal()
        {
            if (m_internalInitializationPerformed)
            {
                return;
            }

            string binDirPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\";

            string ismAssemblyPath = binDirPath + @"Bentley.Structural.Ism.ApiImp.dll";

            try
            {
                // LoadFile loads from this exact path, not through the resolver's search paths.
                m_ismApiImplAssembly = System.Reflection.Assembly.LoadFile(ismAssemblyPath);
            }
            catch (Exception e)
            {
                throw new Exception("Could not load file \"" + ismAssemblyPath + "\"", e);
            }

            // The true argument makes a missing type throw TypeLoadException instead of returning
            // null.
            m_ismApiImplementationType = m_ismApiImplAssembly.GetType(@"Bentley.Structural.Ism.ApiImp.IsmApiImplementation", true);

            m_initializeMethod = m_ismApiImplementationType.GetMethod("Initialize");
            if (m_initializeMethod == null)
            {
                throw new Exception("Internal exception occurred. Cannot invoke Bentley.Structural.Ism.ApiImp.IsmApiImplementation method Initialize.");
            }

            m_createApiMethod = m_ismApiImplementationType.GetMethod("GetApi");
            if (m_createApiMethod == null)
            {
                throw new Exception("Internal exception occurred. Cannot invoke Bentley.Structural.Ism.ApiImp.IsmApiImplementation method CreateApi.");
            }

            m_internalInitializationPerformed = true;
        }

        /// <summary>
        /// Method  SetupClrPolicy sets up the Common Language Runtime (CLR) version policy.
        /// For .NET 4.0 and beyond it enables the legacy v2 runtime activation policy.
        /// </summary>
        /// <returns>true if the policy was setup successfully</returns>
        private static bool SetupClrPolicy()
        {
            int dotNetMajorVersion = Environment.Version.Major;
            // Below runtime 4 no legacy activation policy is needed, so the helper is never
            // loaded.
            if (dotNetMajorVersion < 4)
            {
                return true;
            }

            try
            {
                string binDirPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\";
                string helperPath = binDirPath + @"Bentley.Structural.Ism.ClrPolicyHelper.dll";

                System.Reflection.Assembly helperAssembly = System.Reflection.Assembly.LoadFile(helperPath);
                Type helperType = helperAssembly.GetType(@"Bentley.Structural.Ism.ClrPolicyHelper.IsmClrPolicyHelper", true);
                System.Reflection.MethodInfo method = helperType.GetMethod("EnableLegacyV2Runtime");

                // A missing method makes method null and throws NullReferenceException, which
                // propagates to the caller.
                bool success = (bool)method.Invoke(null, null);
                return success;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
