using System;
using System.Text;
using System.IO;
using System.Web;

using System.Xml;
using System.Diagnostics;
using System.Reflection;

using Bentley.Logging;
using Bentley.Logging.Provider;

namespace Bentley.Connect.Client.Common
{
    /// <summary>
    /// The Utils class.
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// Locate the configuration file.
        /// </summary>
        /// <remarks>
        /// Uses "Web.config" in a web context, otherwise the config file of the entry executable,
        /// falling back to "Web.config" if that does not exist.
        /// </remarks>
        public static string LocateConfigFile()
        {
            string configFilename = null;
            string filename = null;

            // now this is going to either be a web page "Web.config" or a service "any.exe.config"
            string exeName = "";
            HttpContext context = HttpContext.Current;
            if (context != null)
            {
                // Is there a web context we are talking to
                configFilename = "Web.config";
            }
            else
            {
                if (Assembly.GetEntryAssembly() != null)
                {
                    exeName = Assembly.GetEntryAssembly().GetName().Name;
                }
                else
                {
                    exeName = Process.GetCurrentProcess().MainModule.ModuleName;
                }
                
                if(exeName.LastIndexOf(".exe") == -1) exeName+=".exe";
                configFilename = string.Format("{0}.config", exeName);
            }

            // now that we have our name, we can look for it in the application base directory
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            filename = Path.Combine(baseDir, configFilename);

            if (!File.Exists(filename))
                filename = Path.Combine(baseDir, "Web.config");

            return filename;
        }

        /// <summary>
        /// Method to print the entire exception chain
        /// </summary>
        /// <param name="e">exception</param>
        /// <param name="sb">StringBuilder object to recursively append exceptions to</param>
        public static void PrintAllExceptions(Exception e, StringBuilder sb)
        {
            if (sb == null)
                sb = new StringBuilder();

            sb.Append(e.Message + "\n");
            sb.Append(e.StackTrace + "\n");

            if (e.InnerException != null)
            {
                PrintAllExceptions(e.InnerException, sb);
            }
        }

        /// <summary>
        /// Method to print the entire exception chain
        /// </summary>
        /// <param name="e">exception</param>
        /// <returns>A string which includes all nested exceptions.</returns>
        public static string PrintAllExceptions(Exception e)
        {
            return e.ToString();
        }

        /// <summary>
        /// Method to Pretty Print an XML file.
        /// </summary>
        /// <param name="XML">The original xml.</param>
        /// <returns>A pretty printed xml.</returns>
        public static string PrettyPrintXML(string XML)
        {
            // Pretty printed XML.
            string ppXML = XML;

            // Build the output stream.
            MemoryStream mStream = new MemoryStream();

            // Build the output xml writer.
            XmlTextWriter tWriter = new XmlTextWriter(mStream, Encoding.Unicode);

            // Create a document for the original xml.
            XmlDocument docXML = new XmlDocument();
            docXML.XmlResolver = null;

            // Try to format.
            try
            {
                // Load the original xml into the document.
                docXML.LoadXml(XML);

                // Set the formatting for the original xml. 
                tWriter.Formatting = System.Xml.Formatting.Indented;

                // Write the original xml with the formatting.
                docXML.WriteContentTo(tWriter);

                // Flush out the formatting.
                tWriter.Flush();

                // Flush out the memory stream.
                mStream.Flush();

                // Set the position in the memory streame to 0.
                mStream.Position = 0;

                // Load the stream into a reader.
                StreamReader sReader = new StreamReader(mStream);

                // Read to the end of the stream, obtaining the pretty printed xml.
                String formattedXML = sReader.ReadToEnd();

                // Copy it out to the returned string.
                ppXML = formattedXML;

            }
            catch (System.Xml.XmlException)
            {
                // We will ignore this since our intent is to return the original string
                // we were sent, we just didn't make it pretty.
            }

            // Close the Xml writer.
            tWriter.Close();

            // Close the memory stream.
            mStream.Close();

            // Return the pretty printed xml.
            return ppXML;
        }

        /// <summary>
        /// Sets the logging provider to log4net using the default config file.  This method will not replace an existing
        /// provider.
        /// </summary>
        public static void SetLogProvider()
        {
            try
            {
                // do nothing if we're already set up for this.
                if (LoggerConfig.isInterfaceRegistered())
                    return;

                Log4netProvider log4net = null;

                log4net = new Log4netProvider(LocateConfigFile());

                LoggerConfig.registerLogInterface(log4net);
            } 
            catch (Exception e)
            {
                // report to the console
                Console.WriteLine("Exception occurred starting the logger: {0} {1}", e.GetType(), e.Message);
            }
        }
    }
}
