/*
 * Builds the client assembly and cache report as a string array, so it can be produced inside
 * another AppDomain and handed back to SpcDiagnostics, which raises each line as a message. It
 * writes the same lines as SpcDiagnostics.RunClientDllDiagnostics, and for each cached DLL it also
 * loads the file and lists the assemblies it references.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Bentley.Structural.PropertyCatalog.Diagnostics
{
    /// <summary>
    /// Derives from MarshalByRefObject so that an instance created through CreateInstanceAndUnwrap
    /// stays in its own domain and is called through a proxy.
    /// </summary>
    public class SpcDllDiag : MarshalByRefObject
    {
        public String[] RunClientDllDiagnostics(string appName)
        {
            List<string> msgList = new List<string>();

            string curAssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            msgList.Add("Loaded SPC Client Assembly : " + Assembly.GetExecutingAssembly().FullName);
            System.Diagnostics.FileVersionInfo fv = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            msgList.Add("Loaded SPC Client File Version : " + fv.FileVersion);
            //retrieve the referenced assemblies
            AssemblyName[] referencedAssemblies = Assembly.GetExecutingAssembly().GetReferencedAssemblies();

            // Display each name and the version of each assembly.
            foreach (AssemblyName assembly in referencedAssemblies)
            {
                msgList.Add("-------> " + assembly.ToString());
            }

            //print details of all local cached assemblies. this will give the version numbers of all DLLs that has referenced the SPC.
            string localAppDataDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (localAppDataDir[localAppDataDir.Length - 1] != '\\')
                localAppDataDir += "\\";

            string cacheDirectory = localAppDataDir + "Bentley\\SPCCache\\" + appName + "\\" + curAssemblyVersion + "\\";
            msgList.Add("Cache Directory : " + cacheDirectory);

            // Uses nested else branches instead of early returns so that the collected list is
            // always returned.
            if (!Directory.Exists(cacheDirectory))
                msgList.Add("Cache Directory does not exists, will be created at the time of initialization");
            else
            {
                string assemblyCacheDirectory = cacheDirectory + "Assembly\\";
                msgList.Add("Assembly Cache Directory : " + assemblyCacheDirectory);

                if (!Directory.Exists(assemblyCacheDirectory))
                    msgList.Add("Assembley Cache Directory does not exists, will be created at the time of initialization");
                else
                {
                    string[] assemblyDLLs = Directory.GetFiles(assemblyCacheDirectory, "*.dll");
                    foreach (string dll in assemblyDLLs)
                    {
                        msgList.Add(Path.GetFileName(dll));

                        // LoadFrom loads the file into the current domain, which is the separate
                        // one when called through SpcDiagnostics. A file that can't be loaded
                        // throws out of this method, and the caller reports it.
                        Assembly cachedAssembly = Assembly.LoadFrom(dll);

                        AssemblyName[] cachedRefAssemblies = cachedAssembly.GetReferencedAssemblies();

                        // Display each name and the version of each assembly.
                        foreach (AssemblyName cachedAssemblyName in cachedRefAssemblies)
                        {
                            // Each referenced assembly is indented under the cached file name
                            // listed just before it.
                            msgList.Add("-------> " + cachedAssemblyName.ToString());
                        }
                    }
                }
            }

            return msgList.ToArray();
        }
    }
}
