using System;
using Microsoft.Win32;


namespace Bentley.Structural.Ism.EntryPoint_1_0
{
    /// <summary>
    /// This static class is used to configure the AssemblyResolve event in the application domain
    /// hosting the ISM
    /// </summary>
    static class IsmSetupAssemblyResolver
    {
    /// <summary>
    /// The entry point 
    /// </summary>
    public static void Setup()
        {
            // These environment variables were already set in IsmEntryPointImpl.InitializeEnvironment
            string ismBinPath = Environment.GetEnvironmentVariable("ISM_BIN_DIR_PATH");
            // Either value null makes AddSearchPath throw, so InitializeEnvironment must have set
            // both first.
            string ismBinDirProcspecPath = Environment.GetEnvironmentVariable("ISM_BIN_DIR_PROCSPEC_PATH");

            // Activate the resolver
            IsmAssemblyResolver resolver = new IsmAssemblyResolver();

            // Add search path for the ISM bin folder
            resolver.AddSearchPath(ismBinPath);
  
            // Add search path for the processor specific folder
            resolver.AddSearchPath(ismBinDirProcspecPath);
  
            // This resolver is separate from the default one, and each call to Setup adds another
            // activated handler.
            resolver.Activate();
        }
    }
}
