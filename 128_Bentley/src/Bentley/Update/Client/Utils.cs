using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Xml;
using System.IO;

using System.Drawing;
using System.Drawing.Imaging;
using System.Configuration;
using SharpBits.Base;
using Bentley.Discovery.Buddi;
using Bentley.QueryWindowsInstaller;
using Bentley.AppInstall;
using Bentley.AppInstall.Helper;
using System.Security.Principal;

namespace Bentley.Update.Client
    {
    // Inside this namespace the name alone finds the namespace Bentley.QueryWindowsInstaller.
    using QueryWindowsInstaller = Bentley.QueryWindowsInstaller.QueryWindowsInstaller;
    /// <summary>
    /// Contains various utility methods for manipulating UpdateData objects.
    /// </summary>
    public static class Utils
        {
        /// <summary>
        /// Disposes the given object if it implements IDisposable
        /// </summary>
        /// <param name="objectToDispose">object to be disposed</param>
        public static void CheckAndDispose (object objectToDispose)
            {
            // Null is accepted and ignored, and an object that does not implement IDisposable is
            // left alone, so callers can pass any field without checking it first.
            if (objectToDispose != null)
                {
                IDisposable disposable = objectToDispose as IDisposable;
                if (disposable != null)
                    {
                    disposable.Dispose ();
                    }
                }
            }

        /// <summary>
        /// Gets the file name part of the url without any query string
        /// </summary>
        /// <param name="remoteName">remote url</param>
        /// <returns>file name or null</returns>
        public static string GetFileNameFromUrl (string remoteName)
            {
            if (string.IsNullOrEmpty (remoteName))
                {
                LoggerManager.GetLogger ().Error ("GetFileNameFromUrl() passed NULL or String Empty for remote file name. Returning null");
                return null;
                }
            // Splitting on '/' means a URL that ends in a slash yields an empty last part, and
            // that empty string is returned, not null.
            string[] parts = remoteName.Split (new char[] { '/' });
            string lastPart = parts.Last ();
            if (!lastPart.Contains ('?'))
                {
                return lastPart;
                }
            // Only the query string is stripped. A fragment after '#' stays, so
            // "a/b/setup.exe?x=1" gives "setup.exe" but "a/b/setup.exe#top" gives "setup.exe#top".
            return lastPart.Substring (0, lastPart.IndexOf ('?'));
            }

        /// <summary>
        /// Returns the text of the exception
        /// </summary>
        /// <param name="e">exception</param>
        /// <returns>exception text</returns>
        public static string PrintAllExceptions (Exception e)
            {
            StringBuilder builder = new StringBuilder ();
            builder.Append (e.ToString ());
            return builder.ToString ();
            }

        /// <summary>
        /// Switches ftp links of the build server to http and adds a missing protocol
        /// </summary>
        /// <param name="originalUriString">original link</param>
        /// <returns>fixed link or null</returns>
        public static string FixUri (string originalUriString)
            {
            if (string.IsNullOrEmpty (originalUriString))
                {
                LoggerManager.GetLogger ().Error ("FixUri passed NULL or Empty String for Uri. Returning null");
                return null;
                }
            string[] ftpProtocols = new string[] { "ftp://", "ftps://" };
            foreach (string protocol in ftpProtocols)
                {
                if (originalUriString.StartsWith (protocol))
                    {
                    Uri uri = new Uri (originalUriString);
                    // Only the two build server host names are switched to http. An ftp link to
                    // any other host falls through and is returned as it is.
                    if (string.Compare (uri.Host, "builds.example", true) == 0 || string.Compare (uri.Host, "builds", true) == 0)
                        {
                        LoggerManager.GetLogger ().Warn ("ftp link detected. switching protocol to http. Original link [{0}].", originalUriString);
                        return "http://" + originalUriString.Substring (protocol.Length);
                        }
                    }
                }
            // Any string that already carries a scheme separator is returned untouched, whatever
            // the scheme.
            if (originalUriString.IndexOf ("://") != -1)
                {
                return originalUriString;
                }
            LoggerManager.GetLogger ().Warn ("No protocol found in link, inserting \"http\",  Original link [{0}].", originalUriString);
            return "http://" + originalUriString;
            }

        /// <summary>
        /// Create WPF ImageSource from System.Drawing.Icon
        /// </summary>
        /// <param name="systemIcon">System.Drawing.Icon instance</param>
        /// <returns>WPF imageSource object</returns>
        public static BitmapImage GetSystemImage (System.Drawing.Icon systemIcon)
            {
            try
                {
                BitmapImage image = new BitmapImage ();
                using (System.IO.MemoryStream stream = new MemoryStream ())
                    {
                    // The icon is encoded as PNG into memory because BitmapImage cannot read a
                    // System.Drawing.Icon directly.
                    systemIcon.ToBitmap().Save (stream, ImageFormat.Png);
                    // The stream must be rewound after Save, otherwise the decoder starts reading
                    // at the end and finds no data.
                    stream.Position = 0;
                    image.BeginInit ();
                    image.StreamSource = stream;
                    // OnLoad makes EndInit read all the pixels right away, so the image stays
                    // usable after the using block disposes the stream.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.EndInit ();
                    }
                return image;
                }
            catch (Exception e)
                {
                // If systemIcon is null, this ToString call throws again from inside the catch,
                // and that exception reaches the caller.
                LoggerManager.GetLogger ().Error ("Cannot load {0} image. Error {1}", systemIcon.ToString (), PrintAllExceptions (e));
                }
            return null;
            }

        /// <summary>
        /// Get detailed description of the error code
        /// </summary>
        /// <param name="errorCode">error code number</param>
        /// <returns>string with detail error description</returns>
        public static string GetErrorDescription (Int32 errorCode)
            {
            try
                {
                // A failure to create the BITS manager or to look up the code is logged, and an
                // empty string is returned instead of an exception.
                return new BitsManager ().GetErrorDescription (errorCode);
                }
            catch (Exception e)
                {
                LoggerManager.GetLogger ().Error (string.Format ("GetErrorDescription ({0}): Failed to get the error description with error  {1}", errorCode, PrintAllExceptions (e)));
                }
            return string.Empty;
            }

        /// <summary>
        /// This static list tracks paths already handed out for downloads in this process, so two
        /// downloads with the same file name that have not reached the disk yet still get different
        /// paths. It is compared in lower case.
        /// </summary>
        private static List<string> sFilePaths = new List<string> ();

        /// <summary>
        /// Appends a FilePath item to Filepath list
        /// </summary>
        /// <param name="filePath"> filePath to be added to filepath list</param>
        public static void AppendFilePathList (string filePath)
            {
            // Paths are stored in lower case to match the case-insensitive Windows file system.
            // IsPathListed lowers its input the same way.
            sFilePaths.Add (filePath.ToLower ());
            }

        /// <summary>
        /// checks whether filePath is in list
        /// </summary>
        /// <param name="filePath"> filePath to be checked from filepath list</param>
        /// <returns></returns>
        public static bool IsPathListed (string filePath)
            {
            var lowerFp = filePath.ToLower ();
            bool contains = sFilePaths.Contains (lowerFp);
            return contains;
            }

        /// <summary>
        /// Clearing lets later sessions reuse names that were handed out before. Call it only when
        /// no download still relies on a listed path.
        /// </summary>
        public static void ClearDownloadFileList ()
            {
            sFilePaths.Clear ();
            }

        /// <summary>
        /// Finds a local folder and file name for a download that is not used yet
        /// </summary>
        /// <param name="folderName">download folder</param>
        /// <param name="fileName">file name</param>
        /// <returns>folder and file name to use</returns>
        public static Tuple<string, string> GenerateLocalDownloadFilePath (string folderName, string fileName)
            {
            string filePath = Path.Combine (folderName, fileName);
            // A path is free only if it is missing on disk and has not already been handed out in
            // this process. A chosen path is recorded at once, so the next caller cannot get it
            // too.
            if (!File.Exists (filePath) && !IsPathListed (filePath))
                {
                AppendFilePathList (Path.Combine (folderName, fileName));
                return new Tuple<string, string> (folderName, fileName);
                }
            // When the name is taken, the download goes into a new GUID subfolder under the same
            // folder, and the file name is kept unchanged. This method does not create that
            // folder.
            string uniqueFolder = Path.Combine (folderName, Guid.NewGuid ().ToString ());
            string uniqueFilePath = Path.Combine (uniqueFolder, fileName);
            if (!File.Exists (uniqueFilePath) && !IsPathListed (uniqueFilePath))
                {
                AppendFilePathList (Path.Combine (uniqueFolder, fileName));
                return new Tuple<string, string> (uniqueFolder, fileName);
                }
            // A GUID collision is practically impossible, so this retry almost never runs. Each
            // retry generates a fresh GUID.
            return GenerateLocalDownloadFilePath (folderName, fileName);
            }

        /// <summary>
        /// Creates the directory if it does not exist
        /// </summary>
        /// <param name="directory">directory to create</param>
        /// <returns>true if the directory exists or was created</returns>
        public static bool CreateDirectory (string directory)
            {
            try
                {
                if (!Directory.Exists (directory))
                    {
                    Directory.CreateDirectory (directory);
                    }
                return true;
                }
            catch (Exception e)
                {
                LoggerManager.GetLogger ().Error ("CreateDirectory failed for {0} with error {1}", directory, PrintAllExceptions (e));
                return false;
                }
            }


        const string CONNECT_REGISTRATION_COMPONENT = "{474CE8D8-15C9-4AFB-B916-17963EFB9F46}";
        const string CONNECT_REGISTRATION_BUNDLE = "BentleyRegistration";
        public static readonly string APPSETTINGS_KEY_LOCAL_RESPONSE = "LocalUpdateResponse";

        /// <summary>
        /// Get a list of all Bentley products and children across all applications.
        /// </summary>
        /// <returns></returns>
        internal static ICollection<IProduct> GetInstalledProductList ()
            {
            // When a test package file is configured, it completely replaces the Windows Installer
            // query.
            ICollection<IProduct> testProductList = GetTestProductList ();
            if (testProductList != null)
                {
                return testProductList;
                }

            // This list stays empty, so AddFromList filters nothing here and every product with a
            // readable version is added.
            List<string> upgradeCodes = new List<string> ();
            List<IProduct> productList = new List<IProduct> ();
            ICollection<MsiProduct> clients = QueryWindowsInstaller.GetComponentClients (CONNECT_REGISTRATION_COMPONENT);
            // Component clients and bundles are added in turn into one list. The same product can
            // appear more than once if it is reported by both queries.
            AddFromList (productList, clients.ToList<IProduct> (), upgradeCodes);

            ICollection<BundleProduct> bentleyBundles = QueryWindowsInstaller.GetBentleyBundles (CONNECT_REGISTRATION_BUNDLE);
            AddFromList (productList, bentleyBundles.ToList<IProduct> (), upgradeCodes);

            return productList;
            }

        /// <summary>
        /// Loads test package list from xml file.
        /// </summary>
        static ICollection<IProduct> GetTestProductList ()
            {
            string packageTestFile = ConfigurationManager.AppSettings["UpdateServiceTestPackages"];
            // A missing or empty "UpdateServiceTestPackages" setting returns null, which selects
            // the real installed-product query.
            if (string.IsNullOrEmpty (packageTestFile))
                {
                return null;
                }

            List<IProduct> testPackageList = new List<IProduct> ();
            try
                {
                XmlDocument xmldoc = new XmlDocument ();
                // Turning off the resolver stops the XML file from pulling in external DTDs or
                // entities.
                xmldoc.XmlResolver = null;
                xmldoc.Load (packageTestFile);
                XmlNodeList nodeList = xmldoc.GetElementsByTagName ("Product");
                if (nodeList != null)
                    {
                    foreach (var node in nodeList)
                        {
                        try
                            {
                            // A node that is not an XmlElement is passed as null, and TestProduct
                            // rejects it. That one entry is logged and skipped, and the rest still
                            // load.
                            testPackageList.Add (new TestProduct (node as XmlElement));
                            }
                        catch (Exception e)
                            {
                            LoggerManager.GetLogger ().Error ("Error loading local packages - {0}", e.Message);
                            }
                        }
                    }
                }
            catch
                {
                }
            // If the file cannot be loaded, the error is swallowed and an empty list comes back.
            // Test mode then runs with no products at all, instead of falling back to the
            // installed ones.
            return testPackageList;
            }

        /// <summary>
        /// Adds a list of products to main product list (based on exception upgrade list).
        /// It also adds the childrens
        /// </summary>
        /// <param name="mainProductList"> main product list</param>
        /// <param name="productList"> product list to be appended</param>
        /// <param name="upgradeCodes">exception list based on upgradecode</param>
        static void AddFromList (List<IProduct> mainProductList, List<IProduct> productList, List<string> upgradeCodes)
            {
            if (productList == null)
                return;
            if (upgradeCodes == null)
                return;
            foreach (var product in productList)
                {
                Version version;
                // A product whose version cannot be read is skipped together with all its
                // children.
                if (product.GetVersion (out version))
                    {
                    LoggerManager.GetLogger ().Info ("AddFromList (UpgradeCode={0}, Name={1}, Version={2}): Adding Product", product.GetUpgradeCode (), product.GetName (), version.ToString ());
                    // The upgrade-code list only filters out the product itself. Its children are
                    // still walked and added.
                    if (!upgradeCodes.Contains (product.GetUpgradeCode ()))
                        {
                        mainProductList.Add (product);
                        }
                    LoggerManager.GetLogger ().Info ("AddChild (UpgradeCode={0}: Adding Child products", product.GetUpgradeCode ());
                    var children = product.GetChildren ();
                    if (children != null)
                        {
                        // Recursion has no depth limit and no cycle check, so it relies on child
                        // graphs being finite and acyclic.
                        AddFromList (mainProductList, children.ToList<IProduct> (), upgradeCodes);
                        }
                    }
                }
            }

        /// <summary>
        /// Checks the pending reboot
        /// sets the reboot type and returns true if reboot is pending
        /// </summary>
        public static bool IsPendingReboot (out PendingRebootType pendingRebootType)
            {
            // Any non-empty value of "UpdateClientSkipPendingRebootCheck", even "false", skips the
            // check.
            string skipPendingRebootCheck = ConfigurationManager.AppSettings["UpdateClientSkipPendingRebootCheck"];
            Boolean isRebootRequired = false;
            // The out value is set before either branch, so it is always None when the check is
            // skipped.
            pendingRebootType = PendingRebootType.None;
            if (string.IsNullOrEmpty (skipPendingRebootCheck))
                {
                pendingRebootType = Bentley.AppInstall.AppInstall.IsPendingSystemReboot ();
                if (pendingRebootType != PendingRebootType.None)
                    {
                    isRebootRequired = true;
                    LoggerManager.GetLogger ().Error ("Utils::IsPendingReboot (): A pending restart is detected of type={0}.",
                        pendingRebootType.ToString ());
                    }
                }
            else
                {
                isRebootRequired = false;
                LoggerManager.GetLogger ().Error ("Utils::IsPendingReboot (): Skipping pending reboot check UpdateClientSkipPendingRebootCheck={0}.",
                    skipPendingRebootCheck);
                }
            return isRebootRequired;
            }

        }
    }
