/*
 * Exposes an advisor dialog and its settings to COM clients through a dual interface and a class
 * registered under a ProgId. Most methods forward directly to static members of UIController or
 * ContextualAdvisorDatabase and return their int status or value unchanged. The initialize and
 * show methods first subscribe an AssemblyResolve handler, so dependent assemblies that the
 * runtime cannot find by normal probing are loaded from the folder holding this assembly.
 * AF_ErrorCode lists int status values, with zero for success and failures numbered 3001 to 3021.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using Bentley.Connect.Advisor.UI;
using System.IO;
using Bentley.Connect.Advisor.Business.Database;

namespace Bentley.Advisory.Framework.API1
{
    /// <summary>
    /// A dual interface lets COM callers bind either through the vtable or late through IDispatch,
    /// and the fixed Guid keeps the interface identity the same wherever the assembly is
    /// registered.
    /// </summary>
    [ComVisible(true)]
    [Guid("C4CE0E6A-F4DC-4B16-B102-9171136BEC3E")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAdvisoryComObject
    {
        /// <summary>
        /// Only this member carries an explicit dispatch ID.
        /// </summary>
        [DispId(1)]
        int initializeAdvisorDialog(int productID, string BuddiName, string Generation, string locale, string YoutubeChannelName);
        int initializeAdvisorDialog1(int productID, string generation=null, string cultureInfo=null, string releaseLabel=null);
        int initializeAndShowAdvisorDialog(int productID, string generation, string cultureInfo, string releaseLabel, IntPtr ParentWindowHandle);
        int ShowAdvisorDialog(IntPtr ParentWindowHandle, string searchStr = null);
        int ShowAdvisorDialogIfNeeded(IntPtr ParentWindowHandle, string searchStr = null);
        int searchAdvisor(string searchStr);
        int UpdateContextualSuggestions(string CommandNameStr);
        int DisplayLiveRecommendations(IntPtr ParentWindowHandle, string guids, string helpTopic, string keyInCommand);
        int SetWhatsNewTags(string tags, bool openCAOnWhatsNew);
        int closeAdvisorDialog();
        bool isAdvisorDialogOpen();
        int saveUserSettingstoDB();
        string GetInvalidGuidsList();
        string GetValidGuidsList();
        int setCurrentProductVersion(string ProductVersion);
        int SetConnectedProjectGuid(string projectGuid);
        string getCurrentProductVersion();
        IntPtr getAdvisorDialogHandle();
        int setProductDocumentationDirectory(string ProductDocumentationDirectory);
        string getProductDocumentationDirectory();
        int getCurrentAdvisorProduct();
        int setAdvisorProduct(int productID);
        string getCurrentAdvisorProductName();
        int setAdvisorProductName(string ProductName);

    }
    /// <summary>
    /// ClassInterfaceType.None generates no class interface, so COM clients reach this object only
    /// through IAdvisoryComObject, and the ProgId lets late-bound clients create it by name.
    /// </summary>
    [ProgId("Advisory.Framework.API.ComObject")]
    [ComVisible(true)]
    [Guid("CA7C0EBD-EF54-48D8-8000-73EE30503E5D")]
    [ClassInterface(ClassInterfaceType.None)]
    public class AdvisoryComObject : IAdvisoryComObject
    {
        private Assembly AssemblyResolver(object sender, ResolveEventArgs args)
        {

            try
            {
                //get the assembly path
                string assemblyname = args.Name.Substring(0, args.Name.IndexOf(','));
                // CodeBase is a file URI, so UriBuilder extracts its path and UnescapeDataString
                // turns escapes such as %20 back into real characters before the path is used on
                // disk.
                string CodeBase = Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(CodeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                // Drops the file name, leaving only the directory of this assembly.
                path = Path.GetDirectoryName(path);

                // A trailing backslash, as GetDirectoryName leaves on a drive root such as "C:\",
                // is removed so the join below does not produce a double separator.
                if (path.EndsWith("\\"))
                {
                    path = path.Substring(0, path.LastIndexOf('\\'));
                }

                string resolvedPath = path + "\\" + assemblyname + ".dll";
                if (File.Exists(resolvedPath))
                {
                    {
                        // LoadFile loads from exactly this path rather than searching the probing
                        // paths again.
                        Assembly ret = Assembly.LoadFile(resolvedPath);
                        if (null != ret)
                        {
                            return ret;
                        }

                    }
                }

            }
            catch (Exception)
            {

                return null;
            }

            return null;
        }

        public int ShowAdvisorDialog(IntPtr ParentWindowHandle, string searchStr)
        {
            // The handler stays subscribed after this call, so it also serves assembly loads made
            // later; each call adds one more subscription.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolver);
            return UIController.ShowAdvisorDialog(ParentWindowHandle, searchStr);
        }

        public int ShowAdvisorDialogIfNeeded(IntPtr ParentWindowHandle, string searchStr)
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolver);
            return UIController.ShowAdvisorDialogIfNeeded(ParentWindowHandle, searchStr);
        }

        public int initializeAdvisorDialog1(int productID, string generation, string cultureInfo, string releaseLabel)
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolver);
            // InitializeCA takes a generation, culture and release label, unlike the Initialize
            // call used by initializeAdvisorDialog.
            return UIController.InitializeCA(productID, generation, cultureInfo, releaseLabel);
        }

        public int initializeAndShowAdvisorDialog(int productID, string generation, string cultureInfo, string releaseLabel, IntPtr ParentWindowHandle)
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolver);
            // Initialization and showing happen in one UIController call, with the resolver
            // already in place for both.
            return UIController.InitializeAndShowCA(productID, generation, cultureInfo, releaseLabel, ParentWindowHandle);
        }
        /// <summary>
        /// Recommendations are forwarded only while the dialog is open; a closed dialog returns 0,
        /// the same value as AF_ErrorCode.SUCCESS, so callers cannot tell a skipped call from a
        /// shown one by the result.
        /// </summary>
        public int DisplayLiveRecommendations(IntPtr ParentWindowHandle, string commaSeparatedFeatureGuidsStr, string helpTopic, string keyInCommand)
        {
            if (UIController.isDialogOpen())
            {
                return UIController.showRecommendation(commaSeparatedFeatureGuidsStr, helpTopic, keyInCommand);
            }
            else
            {
                return 0;
            }

        }

        public int SetWhatsNewTags(string tags, bool openCAOnWhatsNew)
        {
            return UIController.SetWhatsNewTags(tags, openCAOnWhatsNew);
        }

        /// <summary>
        /// Both GUID list methods return strings from the database layer with no change here.
        /// </summary>
        public string GetInvalidGuidsList()
        {
            return ContextualAdvisorDatabase.GetInvalidGuids();
        }

        public string GetValidGuidsList()
        {
            return ContextualAdvisorDatabase.GetValidGuids();
        }

        /// <summary>
        /// Takes a name, generation, locale and channel name and passes them unchanged to
        /// UIController.Initialize.
        /// </summary>
        public int initializeAdvisorDialog(int productID, string BuddiName, string Generation, string locale, string YoutubeChannelName)
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolver);

            return UIController.Initialize(productID, BuddiName, Generation, locale, YoutubeChannelName);
        }

        /// <summary>
        /// Shows the dialog with IntPtr.Zero as its parent; unlike ShowAdvisorDialog it subscribes
        /// no AssemblyResolve handler.
        /// </summary>
        public int searchAdvisor(string searchStr)
        {
            return UIController.ShowAdvisorDialog(IntPtr.Zero, searchStr);
        }

        /// <summary>
        /// The command name goes to UIController unchanged, and its return value is passed back as
        /// is.
        /// </summary>
        public int UpdateContextualSuggestions(string CommandNameStr)
        {
            return UIController.UpdateContextualSuggestions(CommandNameStr);
        }

        public int closeAdvisorDialog()
        {
            return UIController.CloseAdvisorDialog();
        }

        /// <summary>
        /// Persists user settings through UIController and returns its status.
        /// </summary>
        public int saveUserSettingstoDB()
        {
            return UIController.saveUserSettingstoDB();
        }

        public int setCurrentProductVersion(string ProductVersion)
        {
            return UIController.setCurrentProductVersion(ProductVersion);
        }

        public string getCurrentProductVersion()
        {
            return UIController.getCurrentProductVersion();
        }

        public int setProductDocumentationDirectory(string productDocumentationDirectory)
        {
            return UIController.setProductDocumentationDirectory(productDocumentationDirectory);
        }

        public string getProductDocumentationDirectory()
        {
            return UIController.getProductDocumentationDirectory();
        }

        public int getCurrentAdvisorProduct()
        {
            return UIController.getCurrentAdvisorProduct();
        }

        public int setAdvisorProduct(int productID)
        {
            return UIController.setAdvisorProduct(productID);
        }

        public string getCurrentAdvisorProductName()
        {
            return UIController.getCurrentAdvisorProductName();
        }

        public int setAdvisorProductName(string ProductName)
        {
            return UIController.setAdvisorProductName(ProductName);
        }

        /// <summary>
        /// Returns the dialog's window handle as UIController reports it.
        /// </summary>
        public IntPtr getAdvisorDialogHandle()
        {
            return UIController.getAdvisorDialogHandle();
        }

        /// <summary>
        /// Uses the same UIController.isDialogOpen check that DisplayLiveRecommendations relies on.
        /// </summary>
        public bool isAdvisorDialogOpen()
        {
            return UIController.isDialogOpen();
        }
        public int SetConnectedProjectGuid(string projectGuid)
        {
            return UIController.SetConnectedProjectGuid(projectGuid);
        }
    }

    /// <summary>
    /// Status values for the API: 0 means success, and each failure has its own consecutive number
    /// from 3001 to 3021.
    /// </summary>
    public static class AF_ErrorCode
    {
        public const int SUCCESS = 0;
        public const int UnDefinedError = 3001;
        public const int AdvisorDialogNotOpen = 3002;
        public const int AdvisorDialogAlreadyOpen = 3003;
        public const int ConnectionClientNotInstalled = 3004;
        public const int CacheBuildError = 3005;
        public const int ServiceUnavailable = 3006;
        public const int UnableToClose = 3007;
        public const int UnableToInitialize = 3008;
        public const int UnableToParseString = 3009;
        public const int UnableToRebuild = 3010;
        public const int UnableToRefresh = 3011;
        public const int UnableToShowDialog = 3012;
        public const int InvalidBuddiName = 3013;
        public const int InvalidCache = 3014;
        public const int InvalidGeneration = 3015;
        public const int InvalidInput = 3016;
        public const int InvalidLocale = 3017;
        public const int InvalidProductId = 3018;
        public const int InvalidProductName = 3019;
        public const int InvalidYouTubeChannel = 3020;
        public const int AdvisorAlreadyInitialized = 3021;
    }


}
