/*
 * Holds setup state for the bootstrapper UI: the planned action, the result code, telemetry
 * key/value pairs and a timestamped log file path. It also passes Command, Engine and the bundle
 * layout directory through to the WiX BootstrapperApplication given to the constructor. The
 * version is read lazily from the running assembly's file version and goes into the user agent of
 * the web requests it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixtador.Setup.BA
{
    using System.IO;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using System.Net;

    ///<summary>
    ///Model class that represents the state of the setup and bridges to the Bootstrapper object.
    ///</summary>
    public class Model
    {
        Version version;
        string logFile;

        public Model(BootstrapperApplication bootstrapper)
        {
            this.Bootstrapper = bootstrapper;
            this.Telemetry = new List<KeyValuePair<string, string>>();
            // The path is fixed when the Model is built, so LogFile returns the same value for its
            // whole lifetime. The time part uses the 12-hour hh format.
            this.logFile = Path.Combine(Path.GetTempPath(), "GeoStudio Setup__" + DateTime.Now.ToString("yyyyMMdd_hhmmss") + ".txt");
        }

        public string LogFile
        {
            get { return this.logFile; }
        }

        public LaunchAction PlannedAction { get; set; }

        public List<KeyValuePair<string, string>> Telemetry { get; private set; }

        public int Result { get; set; }

        public Version Version
        {
            get
            {
                // The version is read on first access and then cached. new Version throws if
                // FileVersion is not a parseable dotted version string.
                if (null == this.version)
                {
                    System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    this.version = new Version(versionInfo.FileVersion);
                }

                return this.version;
            }
        }

        public BootstrapperApplication Bootstrapper { get; private set; }

        public Command Command
        {
            get { return this.Bootstrapper.Command; }
        }

        /// <summary>
        /// Gets the bootstrapper engine.
        /// </summary>
        /// <value>The bootstrapper engine.</value>
        public Engine Engine
        {
            get { return this.Bootstrapper.Engine; }
        }

        /// <summary>
        /// Gets or sets the directory used when downloading the bundle with default layout.
        /// </summary>
        /// <value>The directory used when downloading the bundle.</value>
        public String LayoutDirectory
        {
            get
            {
                // Returns null instead of throwing when the engine has no such variable.
                if (!this.Engine.StringVariables.Contains(BurnBundleLayoutDirectoryVariable))
                    return null;

                return this.Engine.StringVariables[BurnBundleLayoutDirectoryVariable];
            }

            set
            {
                // Stores the value in the engine's string variable, where later reads of this
                // property find it.
                this.Engine.StringVariables[BurnBundleLayoutDirectoryVariable] = value;
            }
        }

        public HttpWebRequest CreateWebRequest(string uri)
        {
            var webrequest = (HttpWebRequest) WebRequest.Create(uri);
            webrequest.UserAgent = IxtadorBA.GetLocalizedString("Title") + this.Version.ToString();
            return webrequest;
        }

        /// <summary>
        /// This is the name of the Burn engine variable that holds the layout directory.
        /// </summary>
        private const string BurnBundleLayoutDirectoryVariable = "WixBundleLayoutDirectory";
    }
}
