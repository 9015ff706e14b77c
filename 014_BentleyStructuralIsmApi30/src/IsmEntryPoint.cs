using System;
using System.Reflection;
using System.Windows.Forms;

using Microsoft.Win32;

// Access: {MAJOR_VER}_{MINOR_VER}
// The 4.0, 5.0 and 7.0 interface assemblies build this same file with API_4_0, API_5_0 or API_7_0 defined.
#if API_7_0
namespace Bentley.Structural.Ism.Api_7_0
#elif API_5_0
namespace Bentley.Structural.Ism.Api_5_0
#elif API_4_0
namespace Bentley.Structural.Ism.Api_4_0
#else
namespace Bentley.Structural.Ism.Api_3_0
#endif
{
    #region IsmEntryPoint
    /// <summary>
    /// Contains static methods to allow you to gain access to the interfaces
    /// </summary>
    public static class IsmEntryPoint
    {
        //=====================================================================================
        #region Private
#if API_7_0
        private const int MajorVer = 7;
#elif API_5_0
        private const int MajorVer = 5;
#elif API_4_0
        private const int MajorVer = 4;
#else
        private const int MajorVer = 3;
#endif

        private enum ProcessArchitecture : short
        {
            /// <summary>
            /// GetCurrentProcessArchtecture returns Undefined for any pointer size other than 4 or
            /// 8. Both callers throw on it before any path lookup is tried.
            /// </summary>
            Undefined = 0,
            x86 = 1,
            x64 = 2,
        }

        // A static IsmApi. This is used as an optimization such that when users keep getting this API it does not require another 
        // trip into the underlying api implementation
        private static IIsmApi s_cachedApi = null; 

        /// <summary>
        /// Set only after the assembly is loaded, the type is found and GetInterface passes
        /// ValidateMethod. A failed attempt leaves it false, so the next call retries every step
        /// from the start.
        /// </summary>
        private static bool s_initializationSuccessful = false;

        /// <summary>Contains the Api_{MAJOR_VER}_{MINOR_VER}.dll that has the 'real' implementation of all classes and interfaces</summary>
        private static Assembly s_implementationAssembly = null; 

        /// <summary>The type of the class EntryPoint_{MAJOR_VER}_{MINOR_VER}.IsmEntryPoint inside the file Api_{MAJOR_VER}_{MINOR_VER}.dll</summary>
        private static Type s_ismEntryPointType = null;

        /// <summary>Pointer to the method "GetInterface" on the class EntryPoint_{MAJOR_VER}_{MINOR_VER}.IsmEntryPoint that will allow us
        /// to retrieve a method using "FindInterface"</summary>
        private static MethodInfo s_getInterfaceMethod = null; 

        /// <summary>The lock for host access</summary> 
        static object s_lock = new object();

        private static ProcessArchitecture GetCurrentProcessArchtecture()
        {
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one. This reports the bitness
            // of the running process, not of the operating system.
            switch (IntPtr.Size)
            {
                case 4:
                    return ProcessArchitecture.x86;

                case 8:
                    return ProcessArchitecture.x64;
            }

            return ProcessArchitecture.Undefined;
        }

        /// <summary>
        /// Binds GetInterface once per process, under s_lock, which also guards every other static
        /// field here. GetIsmApi and the background startup already hold s_lock when they reach
        /// this. C# lock is reentrant on the same thread, so they do not block themselves.
        /// </summary>
        private static void EnsureInitialized()
        {
            lock (s_lock)
            {
                if (s_initializationSuccessful)
                {
                    return;
                }

                // Fields assigned before a failing step keep their values. The next attempt
                // reassigns all of them, because s_initializationSuccessful stays false.
                try
                {
                    //---------------------------------------------------------------------------
                    ProcessArchitecture pa = GetCurrentProcessArchtecture();
                    if (pa == ProcessArchitecture.Undefined)
                    {
                        throw new Exception("Unsupported process architecture detected");
                    }

                    //---------------------------------------------------------------------------
                    string entryPointAssemblyPath = GetEntryPointAssemblyPath(pa);
                    // Null means neither the environment variable nor either registry value is
                    // set.
                    if (entryPointAssemblyPath == null)
                    {
                        throw new Exception("\"ISM_ENTRYPOINT_PATH_" + MajorVer + "_0\" environment variable needs to be set in ISM configuration file");
                    }

                    //---------------------------------------------------------------------------
                    try
                    {
                        // Load the Api{MAJOR_VER}_{MINOR_VER}.dll
                        s_implementationAssembly = Assembly.LoadFile(entryPointAssemblyPath);
                    }
                    catch (Exception exc)
                    {
                        // The path is added to the message and the loader's own error is kept as
                        // InnerException.
                        throw new Exception("Could not load file \"" + entryPointAssemblyPath + "\"", exc);
                    }

                    //---------------------------------------------------------------------------
                    // Get the type of class "IsmEntryPoint" in the assembly we just loaded
                    s_ismEntryPointType = s_implementationAssembly.GetType("Bentley.Structural.Ism.EntryPoint_1_0.IsmEntryPoint", true);

                    //---------------------------------------------------------------------------
                    // GetInterface is the method we will invoke to ask for interface pointers
                    s_getInterfaceMethod = s_ismEntryPointType.GetMethod("GetInterface");

                    //---------------------------------------------------------------------------
                    // Ensure that GetInterface has the expected signature
                    ValidateMethod(
                        s_ismEntryPointType,
                        "GetInterface",
                        new string[]      {"interfaceName", "majorVersionNumber", "minorVersionNumber" }, /*parameter names*/
                        new Type[]        {typeof(string),  typeof(Int32),        typeof(Int32)        }, /*parameter types*/
                        new ParameterAttributes[] {ParameterAttributes.None,        ParameterAttributes.None,        ParameterAttributes.None             }, /*parameter attributes*/
                        typeof(object) /* return type */);
                }
                catch (Exception)
                {
                    // Errors from any step propagate as thrown, and the success flag below is not
                    // set.
                    throw; // Re-throw
                }

                // If we get this far it means that everything was able to initialize successfully....

                s_initializationSuccessful = true;

                // Subsequent invocations of EnsureInitialized will simply return
            }
        }
        
        /// <summary>
        /// Returns full path to the "EntryPoint_X.dll" file used to gain access to the ISM API
        /// </summary>
        /// <param name="pa"></param>
        /// <returns></returns>
        private static string GetEntryPointAssemblyPath(ProcessArchitecture pa)
        {
            // Get path from environment variable - this will usually be set within ISM's Sandbox environment
            string entryPointPath = System.Environment.GetEnvironmentVariable("ISM_ENTRYPOINT_PATH_" + MajorVer + "_0");
            // A set environment variable takes precedence over the registry and is returned
            // unchecked, even when empty. A bad value only fails later, in Assembly.LoadFile.
            if (entryPointPath != null)
            {
                return entryPointPath;
            }

            // We will get the path from the registry here (don't want people messing with the environment variable of their OS)
            entryPointPath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Bentley\ISM", "IsmEntryPointPath_" + MajorVer + "_0", null) as string;
            // A 64-bit process reads the 64-bit registry view first. A value written by a 32-bit
            // installer lives under Wow6432Node, so that key is the fallback. A 32-bit process is
            // redirected there by Windows automatically.
            if (entryPointPath == null && ProcessArchitecture.x64 == pa)
            {
                entryPointPath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Bentley\ISM", "IsmEntryPointPath_" + MajorVer + "_0", null) as string;
            }
            // Null here is what IsIsmInstalled reports as not installed.
            return entryPointPath;
        }

        /// <summary>
        /// Checks the target against an expected signature so a mismatched implementation assembly
        /// fails here with a specific message, not later inside Invoke. The three arrays are
        /// matched by position and must all be as long as paramName.
        /// </summary>
        private static void ValidateMethod(Type type, string methodName, string[] paramName, Type[] paramType, ParameterAttributes[] paramAttributes, Type returnType)
        {
            MethodInfo getInterfaceMethod = type.GetMethod(methodName);
            if (getInterfaceMethod == null)
            {
                throw new Exception("Method \"" + methodName + "\" does not exist for type \"" + type.Name + "\"");
            }

            //-------------------------
            MethodAttributes methodAttribs = getInterfaceMethod.Attributes;
            if ((methodAttribs & MethodAttributes.Public) == 0)
            {
                throw new Exception("Method \"" + methodName + "\" is not public");
            }
            // Invoke is later called with a null target, which works only for a static method.
            if ((methodAttribs & MethodAttributes.Static) == 0)
            {
                throw new Exception("Method \"" + methodName + "\" is not static");
            }

            //-------------------------
            ParameterInfo[] parameterInfos = getInterfaceMethod.GetParameters();
            // The count is checked first so the indexed loop below cannot run past parameterInfos.
            if (parameterInfos.Length != paramName.Length)
            {
                throw new Exception("Method \"" + methodName + "\" does not have " + paramName.Length.ToString(System.Globalization.CultureInfo.CurrentCulture) + " parameters");
            }
            for (int i = 0; i < paramName.Length; i++)
            {
                ParameterInfo parameterInfo = parameterInfos[i];
                // Names are compared case-sensitively. Renaming a parameter in the implementation
                // fails the load even when the types still match.
                if (!parameterInfo.Name.Equals(paramName[i]))
                {
                    throw new Exception("Method \"" + methodName + "\" parameter name mis-match: \"" + paramName[i] + "\" vs. \"" + parameterInfo.Name + "\"");
                }
                if (!parameterInfo.ParameterType.Equals(paramType[i]))
                {
                    throw new Exception("Method \"" + methodName + "\" parameter type mis-match: \"" + paramType[i].ToString() + "\" vs. \"" + parameterInfo.ParameterType.ToString() + "\"");
                }
                // ParameterAttributes.None rules out out, optional and defaulted parameters.
                if (!parameterInfo.Attributes.Equals(paramAttributes[i]))
                {
                    throw new Exception("Method \"" + methodName + "\" parameter attribute mis-match: \"" + paramAttributes[i].ToString() + "\" vs. \"" + parameterInfo.Attributes.ToString() + "\"");
                }
            }
            
            //-------------------------
            ParameterInfo returnParamInfo = getInterfaceMethod.ReturnParameter;
            if (returnParamInfo == null && returnType != null)
            {
                throw new Exception("Method \"" + methodName + "\" missing return parameter");
            }
            if (returnParamInfo != null && returnType == null)
            {
                throw new Exception("Method \"" + methodName + "\" no return parameter expected (one found)");
            }

            if (!returnParamInfo.ParameterType.Equals(returnType))
            {
                throw new Exception("Method \"" + methodName + "\" return type mis-match: \"" + returnType.ToString() + "\" vs. \"" + returnParamInfo.ParameterType.ToString() + "\"");
            }
        }
        #endregion
        //=====================================================================================
        #region Public stuff
        /// <summary>The version of the API (form MAJOR_VER.MINOR_VER. So if the version is 3.0 this means that this file is named Api_3_0.dll. See the "EnvRegistry.xml"
        /// file in the environment "ISM_APIS_LOCAL_ENVS" variable</summary>
        public static int ApiMajorVersion { get { return MajorVer; } }
        /// <summary>See ApiMajorVersion</summary>
        public static int ApiMinorVersion { get { return 0; } }
        
        /// <summary>
        /// This only warns. After the box is closed, control returns and GetIsmApi carries on. The
        /// environment variable just suppresses the box.
        /// </summary>
        private static void CheckDotNetVersion()
        {
            // Check that we are running the DotNet Framework 4.0
            Int32 major = Environment.Version.Major;
            // Environment.Version is the CLR version, so .NET 4.5 and later also report major
            // version 4.
            if (major >= 4)
            {
                return;
            }

            // If the user has explicity avoided requiring dotnet 4 by defining this environment variable let it go
            if (Environment.GetEnvironmentVariable("ISM3_DONT_REQUIRE_DOTNET4") != null)
            {
                return;
            }

            string msg = "The ISM 3.0 API requires the 4.0 DotNet Framework. You can temporarily avoid this error by defining the enviroment variable ISM3_DONT_REQUIRE_DOTNET4.";
            string title = "Incorrect Dot Net Version";

            MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// This will return a value indicating whether ISM is installed
        /// </summary>
        /// <returns></returns>
        public static Boolean IsIsmInstalled()
        {
            // Only checks that a path is configured. The file is not loaded or checked for
            // existence. An unknown architecture throws instead of returning false.
            ProcessArchitecture pa = GetCurrentProcessArchtecture();
            if (pa == ProcessArchitecture.Undefined)
            { 
                throw new Exception("Unsupported process architecture detected");
            }

            string entryPointAssemblyPath = GetEntryPointAssemblyPath(pa);
            return entryPointAssemblyPath != null;
        }

        /// <summary>
        /// This method assists applications in a graceful exit when ISM is not properly installed in the system
        /// Good applications should call this function somewhere at initialization and exit gracefully if ISM is
        /// not properly installed. Calling any other function of this class peforms this check, but exits 
        /// by throw an exception instead.
        /// </summary>
        /// <returns></returns>
        public static void CheckIsmInstallation()
        {
            // Fails on the same conditions as the first load in GetIsmApi. The API object is not
            // created and the DotNet version is not checked.
            EnsureInitialized();
        }

        /// <summary>
        /// Retrieves the API object. Once you have this you can begin to traverse the object hierarchy. 
        /// The documentation in the Ism.Api.dll Chm file lists what interfaces are serviced by this API
        /// </summary>
        /// <returns></returns>
        public static IIsmApi GetIsmApi()
        {
            // It is important to make sure that the API is not too old or not too new compared to what the 
            // Ism.Api.dll file was compiled with
            CheckDotNetVersion();

            //---------------------------
            IIsmApi ismApi;
            // s_lock is shared with the background startup. If a warm-up is running, this waits
            // for it and then gets the same cached instance.
            lock (s_lock)
            {
                InternalGetIsmApi();
                ismApi = s_cachedApi;
            }
            return ismApi;
        }

        /// <summary>
        /// Spins up a background thread that will load ISM into memory and do much performance caching. Use this method
        /// when you have spare cycles in your code and you are about to use ISM but haven't quite started to use it.
        /// Calling this function before the first call to GetIsmApi or IsIsmInstalled is optional, but if it is called,
        /// then it should be called once.
        /// </summary>
        public static void BackgroundStartup(string applicationName)
        {
            // Fire and forget: errors in the worker are swallowed. A failed warm-up only shows up
            // when GetIsmApi repeats the load and throws.
            System.Threading.ThreadPool.QueueUserWorkItem(InternalBackgroundStartup, applicationName);
        }

        private static void InternalBackgroundStartup(Object state)
        {
            lock (s_lock)
            {
                try
                {
                    string applicationName = (string)state;

                    // If GetIsmApi created the API first, the application name is never set and
                    // BuildCaches never runs. A second call after success does nothing.
                    if (s_cachedApi == null)
                    {
                        InternalGetIsmApi();
                        s_cachedApi.SetApplicationName(applicationName);
                        s_cachedApi.BuildCaches();
                    }
                }
                catch (Exception)
                {
                    // Ignored for now
                }
            }
        }

        /// <summary>
        /// The caller must hold s_lock. On normal return, s_cachedApi holds whatever GetInterface
        /// returned, cast to IIsmApi.
        /// </summary>
        private static void InternalGetIsmApi()
        {
            // Already cached by us...
            if (s_cachedApi != null)
            {
                return;
            }

            // Ensure that the GetIsmApi method returns something non-null...
            EnsureInitialized();

            // Invoke the method
            object[] parameters = new object[] { "IIsmApi", ApiMajorVersion, ApiMinorVersion };
            try
            {
                // GetInterface is static, so the target is null. The argument order matches the
                // names checked by ValidateMethod: "IIsmApi", 3, 0.
                object possiblyApi = s_getInterfaceMethod.Invoke(null, parameters);

                try
                {
                    IIsmApi api_1_0 = (IIsmApi)possiblyApi;

                    s_cachedApi = api_1_0;
                }
                catch (Exception exc)
                {
                    // A failing cast means the engine returned an object that does not implement
                    // this assembly's IIsmApi.
                    throw new Exception("Error casting to IIsmApi - probably a version mis-match between Ism.Api.dll and the installed version", exc);
                }
            }
            catch (TargetInvocationException tie)
            {
                // Reflection wraps anything the invoked method throws in
                // TargetInvocationException, and nested reflective calls add further layers. The
                // loop peels them off, e.g. TIE(TIE(IOException)) throws the IOException.
                Exception exception = tie; // we can assume it wasn't null
                while (exception.InnerException != null)
                {
                    if (exception.InnerException is TargetInvocationException)
                    {
                        exception = exception.InnerException; // we can assume the .InnerException was non-null
                        continue;
                    }

                    throw exception.InnerException;
                }

                // Reached only when the innermost TargetInvocationException has no inner
                // exception.
                throw exception;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion
    }
    #endregion
}
