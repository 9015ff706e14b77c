using System;
using System.IO;
using System.Reflection;

namespace Bentley.IModel.Core
{
    /// <summary>Used by the i-model connector framework, not recommended for direct use.</summary>
    public class Provenance
        {
        /// <summary>@SUPPRESS_UHT@</summary>
        public DateTime TimeStamp;
        /// <summary>@SUPPRESS_UHT@</summary>
        public string Source;

        /// <summary>@SUPPRESS_UHT@</summary>
        /// <param name="sender">@SUPPRESS_UHT@</param>
        /// <param name="args">@SUPPRESS_UHT@</param>
        /// <returns>@SUPPRESS_UHT@</returns>
        public static Assembly LoadFromSameFolder(object sender, ResolveEventArgs args)
            {
            //Get the assembly requested and make sure it is in the same directory as the Core assembly
            string folderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            String assemblyName;
            if (args.Name.IndexOf(",") > 0)
                assemblyName = args.Name.Substring(0, args.Name.IndexOf(","));
            else
                assemblyName = args.Name;

            string assemblyPath = Path.Combine(folderPath, assemblyName + ".dll");

            //Load the assemlby from same directory as the core assembly 
            if (File.Exists(assemblyPath) == false)
                {
                // Returning null lets other resolvers or the default failure handle names not
                // found beside this assembly.
                return null;
                }

            Assembly assembly = Assembly.LoadFrom(assemblyPath);
            return assembly;
            }
        }
}
