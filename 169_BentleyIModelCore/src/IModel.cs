/*
 * Wraps a DGN-based i-model file behind a dynamic object. Static factory methods root relative
 * paths against the application base directory, run file checks, sign the user in where required,
 * open an EC repository connection, and cache the resulting instance by path in a shared
 * dictionary. An open instance lazily discovers the classes that have instances and the schemas
 * behind them. It exposes elements, levels, embedded documents and class-name dynamic members, and
 * when opened for augmentation it can import schemas and create elements and relationships. Close
 * turns an augmented file into an i-model, closes the connection and sets the cache entry to null.
 * The static constructor sets up assembly resolution, plugin loading and sign-in before any model
 * is built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Reflection;

using System.Security.Cryptography.X509Certificates;

using System.ServiceModel.Security;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;

using System.Security.Claims;

using System.Windows.Forms;

using System.Dynamic;

using Bentley.Collections;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;

using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Extensibility;
using Bentley.STS.Client;
using Bentley.STS.Client.Helpers;

using Bentley.IModel.Core.BusinessData;
using Bentley.IModel.Core.CustomAttribute;
using Bentley.IModel.Core.MetaData;
using Bentley.IModel.Core.Native;
using Bentley.IModel.Core.IMSLogin;

using Bentley.GeometryNET.Common;
using Bentley.GeometryNET;
using Coordinate = Bentley.GeometryNET.Common.Coordinate;
using ModelElementsCollection = Bentley.DgnPlatformNET.ModelElementsCollection;
using System.Collections.ObjectModel;


namespace Bentley.IModel.Core
{
    /// <summary>
    /// Derives from DynamicObject so that member access on an instance is resolved by TryGetMember
    /// against the class names found in the file, with GetDynamicMemberNames listing the same
    /// names.
    /// </summary>
    public class IModel : DynamicObject
    {
        #region Public Fields

        public String ActiveModel { get; set; }

        public Provenance Provenance;

        public IModelView Views;

        public bool IsSecure = false;


        #endregion

        #region Static Fields

        /// <summary>
        /// Shared by every instance and keyed by the rooted file path. Close sets entries to null
        /// rather than removing them, so every lookup tests both ContainsKey and a non-null value.
        /// </summary>
        static Dictionary<string, IModel> modelCache = new Dictionary<string, IModel>();

        /// <summary>
        /// Set only at the very end of Initialize; the instance constructor calls Initialize again
        /// only while this is still false.
        /// </summary>
        static bool isInitialized = false;

        #endregion

        #region Private Fields

        /// <summary>
        /// Memoizes IModelElement wrappers by element id so GetElement hands back the same wrapper
        /// for the same element; Elements and CreateElement build fresh wrappers without touching
        /// it.
        /// </summary>
        Dictionary<Bentley.DgnPlatformNET.ElementId, IModelElement> m_loadedElements = new Dictionary<Bentley.DgnPlatformNET.ElementId, IModelElement>();

        List<IModel> m_subModels = new List<IModel>();

        #endregion

        #region Internal Fields

        /// <summary>
        /// Keyed by schema name. It is filled lazily by Schemas, GetAvailableClassFromSchema and
        /// the ImportSchema methods, and its whole value set is passed to Schema.ImportSchemas on
        /// every import.
        /// </summary>
        internal Dictionary<string, IECSchema> LoadedSchemas = new Dictionary<string, IECSchema>();

        /// <summary>
        /// Holds captured relationship data; StartCaptureRelations clears it and
        /// AddRelationshipInstance reads it.
        /// </summary>
        internal InstanceCache Cache = new InstanceCache();

        /// <summary>
        /// READONLY or AUGMENT as set by the opening factory. It decides whether a cached instance
        /// is reused, whether CreateElement is allowed, and whether Close converts the file into an
        /// i-model.
        /// </summary>
        internal FileOpenOption m_openOption;

        #endregion

        #region Protected Fields

        /// <summary>
        /// Null until Classes is first read. After that it holds the classes found by the
        /// instance-count query and is not rebuilt, so classes added by later schema imports are
        /// not listed.
        /// </summary>
        List<Class> m_classes;

        /// <summary>
        /// Set true by the factories after they open a model and false by Close; Close throws when
        /// it is already false.
        /// </summary>
        internal bool _isOpen = false;

        /// <summary>
        /// Set by both sign-in callbacks once the sign-in flow has ended, whether it succeeded or
        /// not.
        /// </summary>
        static bool LoginReturned = false;

        /// <summary>
        /// Process-wide sign-in state; once true, later opens skip the login prompt.
        /// </summary>
        static bool hasSignedIn = false;

        /// <summary>
        /// Path passed to the constructor. It is the cache key that Close nulls, and it is the
        /// input path for SaveAs, CopyToDgn and document embedding.
        /// </summary>
        internal string _name;

        /// <summary>
        /// Toggled by StartCaptureRelations and StopCaptureRelations and exposed through
        /// IsCapturingRelations.
        /// </summary>
        bool m_capturingRelations;

        /// <summary>
        /// Generic EC repository connection used for the class query and closed in Close.
        /// DgnConnection is the DGN-specific view taken from it in the constructor and can be null
        /// when that lookup fails.
        /// </summary>
        internal RepositoryConnection Connection;
        internal DgnRepositoryConnection DgnConnection;
        internal Dictionary<string, List<IECSchema>> ActiveClassSchemaComplete;
        internal Dictionary<string, List<IECSchema>> InactiveClassSchemaComplete;

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once per process before the type is first used, so assembly resolution, plugin
        /// loading and sign-in configuration are in place before any model is constructed.
        /// </summary>
        static IModel()
        {
            Initialize();
        }

        /// <summary>
        /// Opens a repository connection through the DGN EC plugin on a new session. It never sets
        /// _isOpen to true and leaves that to the calling factory after its own checks. If
        /// service.Open returns null, DgnConnection stays null.
        /// </summary>
        private IModel(String filePathName)
        {
            if (!isInitialized)
            {
                Initialize();
            }

            _name = filePathName;

            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();
            ECSession session = SessionManager.CreateSession();
            Connection = service.Open(session, "Bentley.DgnECPlugin3", filePathName, null, null);
            if (Connection != null)
            {
                // TryGetFrom fills DgnConnection from the connection's named values. Open and
                // OpenWithoutCONNECTSignIn test DgnConnection for null to decide whether the open
                // succeeded.
                NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom(Connection, out DgnConnection);
            }
            else
            {
                _isOpen = false;
            }
        }

        /// <summary>
        /// Installs an AssemblyResolve handler that probes the candidate folders for a missing
        /// assembly. It then tries to load the DGN EC plugin from each candidate folder in turn and
        /// stops at the first that loads. Finally it configures the sign-in client.
        /// </summary>
        private static void Initialize()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => {
                // Candidate folders are recomputed on every resolve request, so a change to the
                // environment variable takes effect for later lookups.
                List<string> locations = GetPossibleAssemblyLocations();

                //This handler is called only when the common language runtime tries to bind to the assembly and fails.
                string strTempAssbPath = "";

                string assemblyName;

                if (args.Name.IndexOf(",") > 0)
                {
                    assemblyName = args.Name.Substring(0, args.Name.IndexOf(","));
                }
                else
                {
                    assemblyName = args.Name;
                }

                // Folders are tried in list order, the executing assembly's folder before the
                // environment variable folder, and the first existing file is loaded.
                foreach (string location in locations)
                {
                    strTempAssbPath = System.IO.Path.Combine(location, assemblyName + ".dll");
                    if (File.Exists(strTempAssbPath) == true)
                    {
                        //Load the assembly from the specified path.                    
                        return Assembly.LoadFrom(strTempAssbPath);
                    }
                }


                //Return null if loading fails.
                return null;
            };


            // If no folder yields a loadable plugin, the loop simply ends and Initialize goes on
            // without raising an error here.
            foreach (string location in GetPossibleAssemblyLocations())
            {
                string strTempAssbPath = System.IO.Path.Combine(location, "Bentley.DgnECPlugin3.dll");

                try
                {
                    ExtensionDirectory.LoadExtension(strTempAssbPath);
                    break;
                }
                catch (Exception) //error - we are not in the right directory
                {

                }
            }

            // Sign-in is only configured here; no login prompt appears until a factory calls
            // SignInToBentleyCONNECT.
            InitializeSTSClient();

            isInitialized = true;
        }

        /// <summary>
        /// Builds at most two folders: the directory of the executing assembly and, when it is set
        /// and non-empty, the path in the imodelSDKBinPath environment variable.
        /// </summary>
        private static List<string> GetPossibleAssemblyLocations()
        {
            List<string> possibleLocations = new List<string>();


            string currentAssemblyDirectoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            if (currentAssemblyDirectoryName != "")
            {
                // Drops the first six characters whenever "file:" occurs anywhere in the name,
                // e.g. "file:\C:\bin" becomes "C:\bin".
                if (currentAssemblyDirectoryName.IndexOf("file:") >= 0)
                {
                    currentAssemblyDirectoryName = currentAssemblyDirectoryName.Substring(6);
                }

                possibleLocations.Add(currentAssemblyDirectoryName);
            }

            string envForLocation = Environment.GetEnvironmentVariable("imodelSDKBinPath");

            if (envForLocation != null && envForLocation != "")
            {
                possibleLocations.Add(envForLocation);
            }

            return possibleLocations;
        }

        private static Assembly LoadFromSameFolder(object sender, ResolveEventArgs args)
        {

            String folderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string assemblyName;

            if (args.Name.IndexOf(",") > 0)
            {
                assemblyName = args.Name.Substring(0, args.Name.IndexOf(","));
            }
            else
            {
                assemblyName = args.Name;
            }

            string assemblyPath = Path.Combine(folderPath, assemblyName + ".dll");

            if (File.Exists(assemblyPath) == true)
            {
                return Assembly.LoadFrom(assemblyPath);
            }
            return null;
        }

        /// <summary>
        /// Sets static properties and handlers on the WSFed_SSO client: the STS root, the
        /// certificate expected by thumbprint, the modal sign-in, the token and error callbacks,
        /// and the browser host factory. It only configures the client; the login itself happens in
        /// DoLogin.
        /// </summary>
        static private void InitializeSTSClient()
        {
            // STS URL
            string sts_url = "https://ims.bentley.com/";

            // IMS Certificate Thumbprint
            string ims_thumbprint = "043349d0e3890dbb83208b52ad2b135a3d2c5042";

            // Set the properties needed to access the BentleyCONNECT STS service
            WSFed_SSO.AudienceUriValidationMode = AudienceUriMode.Never;
            WSFed_SSO.CertificateRevocationMode = X509RevocationMode.NoCheck;
            WSFed_SSO.CertificateValidationMode = X509CertificateValidationMode.None;

            // Specifies the BentleyCONNECT STS to be used for login
            WSFed_SSO.STSRoot = sts_url;

            // Specifies the ID of the product this component is a part of, which is obtained from Product Registration
            WSFed_SSO.ProductId = "<PRODUCT_ID>";

            // This setting specifies what certificate(s) are expected when the signin process communicates
            // with the BentleyCONNECT STS over the network.  Client applications can choose to specify multiple certificates so that
            // login will succeed even when the client system cannot reach the main STS host.
            WSFed_SSO.STSCertificates = new List<ImsCertificate>()
            {
                new ImsCertificate(){ IssuerName = sts_url, Thumbprint = ims_thumbprint }       
            };

            // Automatically launch the organization's signin page if it has one
            WSFed_SSO.OrganizationDomainAutoDetect = false;

            // Show the signin page as a model dialog that blocks the program's UI from being shown until the signin process completes
            WSFed_SSO.STSSignInModal = true;

            // This callback is fired when BentleyCONNECT has completed the signin process and has issued a token to the user
            WSFed_SSO.TokenReceived += new WSFed_SSO.TokenReceivedHandler(WSFed_SSO_TokenReceived);

            // This callback is fired when an error occurs during the signin process
            WSFed_SSO.ErrorOccurred += new EventHandler<Exception>(WSFed_SSO_ErrorOccurred);

            // This callback is fired when HTML content is received during the signin process
            WSFed_SSO.HtmlReceived += new EventHandler<string>(WSFed_SSO_HtmlReceived);

            // Specifies the callback to create the BentleyCONNECT STS HTML host form
            WSFed_SSO.BrowserHostProvider = ProvideBrowserHost;
        }

        /// <summary>
        /// Shows any HTML received during sign-in in a message box; null content is ignored.
        /// </summary>
        static void WSFed_SSO_HtmlReceived(object sender, string e)
        {
            if (e != null)
            {
                System.Windows.Forms.MessageBox.Show(e);
            }

        }


        /// <summary>
        /// Call WebLogin and pass an empty argument to require user to enter proper credentials.  Null is used to bypass login prompt if there is an existing windows session.
        /// </summary>
        static void DoLogin()
        {
            WSFed_SSO.WebLogin(null, "");
        }

        /// <summary>
        /// Handed to the sign-in client as its browser host factory. It returns a fixed-position,
        /// non-resizable-by-button form, gives back its browser control through the out parameter,
        /// and sets autoFormClose to true.
        /// </summary>
        static Form ProvideBrowserHost(out WebBrowser browser, out bool autoFormClose)
        {
            autoFormClose = true;


            Bentley.IModel.Core.IMSLogin.BrowserHost browserHost = new Bentley.IModel.Core.IMSLogin.BrowserHost();
            browserHost.StartPosition = FormStartPosition.Manual;
            browserHost.MaximizeBox = false;
            browserHost.MinimizeBox = false;
            browserHost.Text = "Bentley IMS";

            browser = browserHost.webBrowser1;

            return browserHost;
        }

        /// <summary>
        /// Marks the process as signed in only when the principal carries an identity. Otherwise it
        /// clears the flag and reports the failure in a message box. In both cases LoginReturned is
        /// set.
        /// </summary>
        static void WSFed_SSO_TokenReceived(SecurityToken token, ClaimsPrincipal cp)
        {
            if (cp != null && cp.Identity != null)
            {
                string message = "Hi " + cp.Identity.Name;
                hasSignedIn = true;
            }
            else
            {
                string message = "Error: No identity token returned from login process";
                hasSignedIn = false;
                System.Windows.Forms.MessageBox.Show(message);
            }
            LoginReturned = true;
        }

        /// <summary>
        /// Any sign-in error leaves hasSignedIn false for the check that follows DoLogin in
        /// SignInToBentleyCONNECT.
        /// </summary>
        private static void WSFed_SSO_ErrorOccurred(object sender, Exception e)
        {
            if (e != null)
            {
                string message = "Error: " + e.Message + "\r\nStackTrace: " + e.StackTrace;
            }

            hasSignedIn = false;
            LoginReturned = true;
        }

        /// <summary>
        /// Skips the prompt entirely when IModelApplication.CheckApplicationCode succeeds;
        /// otherwise it prompts only if no earlier sign-in in this process succeeded. hasSignedIn
        /// is read straight after DoLogin returns, so the callbacks must have run by then. If it is
        /// still false the whole process exits with code -1, so this method never returns false.
        /// </summary>
        private static bool SignInToBentleyCONNECT()
        {
            if (IModelApplication.CheckApplicationCode())
            {
                hasSignedIn = true;
                return true;
            }

            if (!hasSignedIn)
            {
                DoLogin();
            }

            if (!hasSignedIn)
            {
                System.Environment.Exit(-1);
            }
            return hasSignedIn;
        }

        #endregion

        #region Public Static methods

        /// <summary>
        /// Opens an existing read-only i-model or i-dgn file
        /// </summary>
        /// <param name="existingFilePathName"></param>
        /// <returns></returns>
        public static IModel Open(String existingFilePathName)
        {
            // Reuses a cached instance only if it was opened read-only. A path cached for
            // augmentation is reopened and its cache entry is replaced by the new read-only
            // instance. Sign-in and file checks run only on that uncached path. It returns null
            // when a new instance has no DGN connection, but that instance has already been
            // cached.
            IModel model = null;
            // Relative paths resolve against the application base directory, e.g. "data\a.i.dgn"
            // with base "C:\app\" becomes "C:\app\data\a.i.dgn". That rooted string is the cache
            // key.
            if (!System.IO.Path.IsPathRooted(existingFilePathName))
            {
                existingFilePathName = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, existingFilePathName);
            }
            if (modelCache.ContainsKey(existingFilePathName) && modelCache[existingFilePathName] != null && modelCache[existingFilePathName].m_openOption == FileOpenOption.READONLY)
            {
                model = modelCache[existingFilePathName];
            }
            else
            {
                SignInToBentleyCONNECT();

                Utilities.RunOpenIModelChecks(existingFilePathName, FileOpenOption.READONLY);

                model = new IModel(existingFilePathName);
                model.m_openOption = FileOpenOption.READONLY;
                modelCache[existingFilePathName] = model;
            }

            if (!model._isOpen && model.DgnConnection == null)
            {
                return null;
            }
            model._isOpen = true;

            // The value is discarded; the getter is called so that the class query and schema
            // discovery run now instead of on first use.
            var schemaDummy = model.Schemas;

            return model;
        }

        /// <summary>
        /// Opens a connection to a connection to an existing .i.dgn or .i.dgndb file so that augmentation to the existing file can be done and
        /// then stores this augmentation in a third .i.dgn/.i.dgndb file.  This leaves the existing file untouched.
        /// </summary>
        /// <param name="existingFilePathName"></param>
        /// <param name="augmentedFilePath"> The empty .i.dgn/.i.dgndb which is created is at this file path location.</param>
        /// <returns></returns>
        public static IModel OpenForAugmentation(String existingFilePathName, String augmentedFilePath)
        {
            // Signs in unconditionally, roots both paths and checks the source. An instance
            // already cached for the augmented path in AUGMENT mode is returned as it is.
            // Otherwise the source's DGN is saved to the augmented path, and that copy is opened
            // for augmentation.
            SignInToBentleyCONNECT();

            if (!System.IO.Path.IsPathRooted(existingFilePathName))
            {
                existingFilePathName = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, existingFilePathName);
            }

            if (!System.IO.Path.IsPathRooted(augmentedFilePath))
            {
                augmentedFilePath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, augmentedFilePath);
            }



            Utilities.RunOpenIModelChecks(existingFilePathName, FileOpenOption.AUGMENT);

            // This test comes after the source check, so a missing or inaccessible source throws
            // even when the augmented file is already open.
            if(modelCache.ContainsKey(augmentedFilePath) && modelCache[augmentedFilePath] != null && modelCache[augmentedFilePath].m_openOption == FileOpenOption.AUGMENT)
            {
                return modelCache[augmentedFilePath];
            }

            if (modelCache.ContainsKey(existingFilePathName) && modelCache[existingFilePathName] != null)
            {
                // Saves from the already-open source model and leaves it open, so other holders of
                // that cached instance can keep using it.
                StatusInt statusSaveTo = Bentley.IModel.Core.Native.Utilities.SaveTo(modelCache[existingFilePathName].DgnConnection.DgnFile, augmentedFilePath);
                if (statusSaveTo != StatusInt.Success)
                {
                    throw new AugmentedFileCreationException(augmentedFilePath);
                }
            }
            else
            {
                // A temporary read-only model is opened only to supply the DGN to copy; closing it
                // afterwards also nulls its cache entry.
                IModel existingModel = Open(existingFilePathName);
                StatusInt statusSaveTo = Bentley.IModel.Core.Native.Utilities.SaveTo(existingModel.DgnConnection.DgnFile, augmentedFilePath);
                if (statusSaveTo != StatusInt.Success)
                {
                  throw new AugmentedFileCreationException(augmentedFilePath);
                }
                existingModel.Close();
                
            }
            return OpenIDGNForAugment(augmentedFilePath);
        }

        /// <summary>
        /// Internal method for opening .idgn files for augmentation after the derived file has been created.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        internal static IModel OpenIDGNForAugment(string path)
        {
            // Unlike Open, it does not consult the cache before opening, and it overwrites any
            // cache entry for the path with the new instance. It throws ReadOnlyDGNException when
            // the DGN file reports itself read-only, and primes Schemas the same way Open does.
            Utilities.RunOpenIModelChecks(path, FileOpenOption.AUGMENT);

            IModel model = new IModel(path);

            if (model.DgnConnection.DgnFile.IsReadOnly)
            {
                throw new ReadOnlyDGNException("An attempt was made to open the file " + path + " for augmentation, but this file is read-only");
            }


            model.m_openOption = FileOpenOption.AUGMENT;
            modelCache[path] = model;
                
            model._isOpen = true;

            var schemaDummy = model.Schemas;

            return model;
        }


        /// <summary>
        /// Follows the same flow as Open but leaves out the sign-in step and the Schemas priming,
        /// so classes and schemas stay unloaded until they are first read.
        /// </summary>
        internal static IModel OpenWithoutCONNECTSignIn(String existingFilePathName)
        {           

            IModel model = null;
            if (!System.IO.Path.IsPathRooted(existingFilePathName))
            {
                existingFilePathName = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, existingFilePathName);
            }
            if (modelCache.ContainsKey(existingFilePathName) && modelCache[existingFilePathName] != null && modelCache[existingFilePathName].m_openOption == FileOpenOption.READONLY)
            {
                model = modelCache[existingFilePathName];
            }
            else
            {
                Utilities.RunOpenIModelChecks(existingFilePathName, FileOpenOption.READONLY);

                model = new IModel(existingFilePathName);
                model.m_openOption = FileOpenOption.READONLY;
                modelCache[existingFilePathName] = model;
            }

            if (!model._isOpen && model.DgnConnection == null)
            {
                return null;
            }
            model._isOpen = true;

            return model;
        }
        /// <summary>
        /// Returns any non-null cache entry for the path whatever its open option. Otherwise it
        /// opens with the third check argument set to false and without priming Schemas. The path
        /// is used as given, without rooting.
        /// </summary>
        internal static IModel OpenUnprotectedIDGNForAugment(String path)
        {
            IModel model;
            if (modelCache.ContainsKey(path) && modelCache[path] != null)
            {
                
                model = modelCache[path];
            }
            else
            {
                Utilities.RunOpenIModelChecks(path, FileOpenOption.AUGMENT, false);

                model = new IModel(path);

                if (model.DgnConnection.DgnFile.IsReadOnly)
                {
                    throw new ReadOnlyDGNException("An attempt was made to open the file " + path + " for augmentation, but this file is read-only");
                }


                model.m_openOption = FileOpenOption.AUGMENT;
                modelCache[path] = model;
                
                model._isOpen = true;
            }
            
            return model;
        }

        /// <summary>
        /// Creates an .i.dgn file. Seed file defaults to v8 3d file but is configurable by user
        /// </summary>
        /// <param name="newFilePathName"></param>
        /// <returns></returns>

        #region "Create overloads"
        public static IModel Create(String newFilePathName)
        {
            // Defaults to the 3D seed and refuses to overwrite an existing file.
            return Create(newFilePathName, IModelType.IMODEL3D, false);
        }

        /// <summary>
        /// Method to create an .i.dgn file type 3D or 2D.
        /// </summary>
        /// <param name="newFilePathName"></param>
        /// <param name="imodelType"></param>
        /// <returns></returns>
        public static IModel Create(String newFilePathName, IModelType imodelType)
        {
            return Create(newFilePathName, imodelType, false);
        }

        /// <summary>
        /// Looks for a Seed subfolder under each candidate folder. A later match replaces an
        /// earlier one, so the environment variable folder wins when both have one. The base
        /// directory's Seed folder is the fallback and is not checked here; the seed-file checks in
        /// the target overload catch a missing file. An IModelType other than 2D or 3D returns
        /// null.
        /// </summary>
        public static IModel Create(String newFilePathName, IModelType imodelType, bool overWriteFlag)
        {
            List<string> locations = GetPossibleAssemblyLocations();


            String baseFolder = System.AppDomain.CurrentDomain.BaseDirectory + "Seed\\";
            foreach (string location in locations)
            {
                if (Directory.Exists(location + "\\Seed\\"))
                {
                    baseFolder = location + "\\Seed\\";
                }
            }
            String defaultSeedFilePathName;
            switch (imodelType)
            {
                case IModelType.IMODEL2D:
                    defaultSeedFilePathName = System.IO.Path.Combine(baseFolder, "seed2d.dgn");
                    return Create(newFilePathName, defaultSeedFilePathName, overWriteFlag);
                case IModelType.IMODEL3D:
                    defaultSeedFilePathName = System.IO.Path.Combine(baseFolder, "seed3d.dgn");
                    return Create(newFilePathName, defaultSeedFilePathName, overWriteFlag);
                default:
                    return null;
            }
        }

        public static IModel Create(String newFilePathName, String seedFilePathName)
        {
            return Create(newFilePathName, seedFilePathName, false);
        }

        /// <summary>
        /// Validates in order: the target must not exist unless overwriting is allowed, and the
        /// seed must exist, be readable, not be an i-model and pass the seed check. It then creates
        /// the target folder if needed, copies the seed, clears the read-only attribute and opens
        /// the copy for augmentation.
        /// </summary>
        public static IModel Create(String newFilePathName, String seedFilePathName, bool overWriteFlag)
        {
            if (!overWriteFlag && (new FileInfo(newFilePathName)).Exists)
            {
                throw new IOException(String.Format("Cannot over-write file {0}.", newFilePathName));
            }


            Utilities.CheckIfFileExists(seedFilePathName);
            Utilities.CheckIfFileIsAccessible(seedFilePathName, FileOpenOption.READONLY);

            if (Utilities.IsIModel(seedFilePathName)) //seed file given is an i-model, requires a conversion.
            {
                throw new NotImplementedException(string.Format("{0} is an i-model.  Currently, seed files must be a .dgn.  Future versions may provide support for using i-models as seed files.", seedFilePathName));
            }

            if (Utilities.IsNotValidSeedFile(seedFilePathName)) //not a v8 3d file if it's 0  or 1 or 2d if it's 2
            {
                throw new NotValidSeedFileException(seedFilePathName);
            }

            DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(newFilePathName));
            if (!dir.Exists)
            {
                dir.Create();
            }


            // The same overwrite flag is passed, and the existence check above has already passed,
            // so an existing target is replaced only when overWriteFlag is true.
            File.Copy(seedFilePathName, newFilePathName, overWriteFlag); //temp fix.  this is because cannot rename the file on macs.

            FileAttributes attributes = File.GetAttributes(newFilePathName);
            //remove readonly flag
            if ((attributes & FileAttributes.ReadOnly) != 0)
            {
                // Clears only the ReadOnly bit and keeps the others, e.g. ReadOnly|Archive becomes
                // Archive, so a seed that is shipped read-only yields a writable copy.
                File.SetAttributes(newFilePathName, attributes & ~FileAttributes.ReadOnly);
            }

            // create an iModelFile object
            return OpenIDGNForAugment(newFilePathName);
        }

        #endregion
        #endregion

        /// <summary>
        /// Each call constructs a new view bound to this model; the result is not stored in Views.
        /// </summary>
        public IModelView LoadView(string viewFileName)
        {
            return new IModelView(this, viewFileName);
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }


        #region "File Conversion Methods"

        /// <summary>
        /// This method will convert an .i.dgn file to a .dgn file.  This file could then be brought into an application that is linked to the 
        /// MicroStation.dll instead of Bentley.DgnPlatformNET.dll.  This can also validate if any gaps still exist in external applications
        /// schema because the conversion will attempt to recreate all schema that cannot be resolved simply.
        /// </summary>
        public void CopyToDgn()
        {
            // Derives the output name by replacing every ".i.dgn", e.g. "C:\m\site.i.dgn" becomes
            // "C:\m\site.dgn". If the name has no such part, or the part starts at position zero,
            // the output path is the current file's own name.
            String FileName = Name;
            if (Name.IndexOf(".i.dgn") > 0)
            {
                FileName = Name.Replace(".i.dgn", ".dgn");
            }
            StatusInt statusSaveTo = Bentley.IModel.Core.Native.Utilities.SaveTo(DgnConnection.DgnFile, FileName);
        }


        /// <summary>
        /// Converts an iDGN or iDGNDb into an i-model file.  The output file type -- either i-DGN or i-DGNDb depends on the extension specified in the newFileName parameter.
        /// If the path of the output file exists, an exception is thrown.
        /// </summary>
        /// <param name="filePathName">The '.imodel' or '.idgndb' path name of the file to create -- the output file type depends on the extension specified in this parameter.</param>
        public void SaveAs(String filePathName)
        {
            SaveAs(filePathName, false);
        }

        /// <summary>
        /// If overwriteFlag is set to true, and the output file already exists, the output file will be over-written.
        /// Otherwise, if the outputfile already exists, an exception will be thrown.
        /// </summary>
        /// <param name="filePathName"></param>
        /// <param name="overWriteFlag"></param>
        public void SaveAs(String filePathName, bool overWriteFlag)
        {

            // The extension match is exact and case-sensitive: ".imodel" maps to "-z" and
            // ".idgndb" to "--output". Anything else, including ".IMODEL", throws
            // NotIModelFormatException before any file is touched.
            string extension = System.IO.Path.GetExtension(filePathName);


            if (extension == ".imodel")
            {
                SaveAs(filePathName, "-z", overWriteFlag); //i-model file
            }
            else if (extension == ".idgndb")
            {
                SaveAs(filePathName, "--output", overWriteFlag); // i-DGN file
            }
            else //bad extension
            {
                throw new NotIModelFormatException(filePathName);
            }
        }

        /// <summary>
        /// This method launches a proxy process that creates the output i-model file.  The output file type -- either i-DGN or i-DGNDb -- depends on
        /// the extension specified in the newFileName parameter to method SaveAs.  
        /// </summary>
        /// <param name="filePathName"></param>
        /// <param name="outputTypeFlag"></param>
        /// <param name="overWriteFlag"></param>
        private void SaveAs(String filePathName, string outputTypeFlag, bool overWriteFlag)
        {
            // The importer folder comes from the itgdgndbfolderPath environment variable when it
            // is set, otherwise from the default install locations.
            if (!overWriteFlag && (new FileInfo(filePathName)).Exists)
            {
                throw new IOException(String.Format("Cannot over-write file {0}.", filePathName));
            }

            string foldrPath = null;
            String execDir = System.Environment.GetEnvironmentVariable("itgdgndbfolderPath");
            if (execDir == null)
            {
                foldrPath = GetExecutableImporterDirectory();
            }
            else
            {
                foldrPath = execDir;
            }

            if (foldrPath == null)
            {
                throw new DirectoryNotFoundException("No directory specified for ItgDgnDbImporter.");
            }

            // The existence check throws if the chosen folder holds no converter executable.
            String processPath = foldrPath + @"\IDgnToIDgnDb.exe";
            Utilities.CheckIfFileExists(processPath);

            String arguments;
            // Produces e.g. -i "C:\m\a.i.dgn" "-z" "C:\out\a.imodel". Every argument is quoted so
            // that paths containing spaces stay intact.
            arguments = string.Format(@"-i ""{0}"" ""{1}"" ""{2}""", this.Name, outputTypeFlag, filePathName);


            ProcessStartInfo info = new ProcessStartInfo(processPath, arguments)
            {
                WorkingDirectory = foldrPath,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            // Blocks the caller until the converter exits; any nonzero exit code is turned into an
            // IOException naming the output file.
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new IOException(String.Format("Failed to create output file {0}.", filePathName));
                }
            }



        }

        /// <summary>
        /// Prefers the Program Files (x86) location and falls back to Program Files without
        /// checking that folder, so it never returns null.
        /// </summary>
        private string GetExecutableImporterDirectory()
        {
            string execDir = System.IO.Path.Combine("C:\\Program Files (x86)", @"Bentley\ItgDgnDbImporter 1.5");
            if (!Directory.Exists(execDir))
            {
                execDir = System.IO.Path.Combine("C:\\Program Files", @"Bentley\ItgDgnDbImporter 1.5");
            }
            return execDir;
        }

        #endregion

        /// <summary>
        /// Close closes the i-model
        /// </summary>
        public void Close()
        {
            // Closes, in order, the cached models of this model's DGN attachments other than
            // itself. For augmented files it then saves changes and converts the file into an
            // i-model. Finally it closes the repository connection and nulls this model's cache
            // entry.
            if (!_isOpen)
            {
                throw new IModelAlreadyClosedException();
            }

           
            foreach (DgnAttachment attachment in ((DgnModelRef)DgnConnection.DgnModel).GetDgnAttachments())
            {
                if (((DgnModelRef)attachment).GetDgnFile() != null)
                {
                    string aFilename = ((DgnModelRef)attachment).GetDgnFile().GetFileName();

                    // Skips this model's own file so Close is not re-entered on itself; attached
                    // models are closed and their cache entries nulled.
                    if (!aFilename.Equals(Name) && modelCache.ContainsKey(aFilename))
                    {
                        IModel aModel = modelCache[aFilename];
                        if (aModel != null)
                        {
                            aModel.Close();
                            modelCache[aFilename] = null;
                        }
                    }
                }
            }


            // Only augmented files are written back; a read-only model goes straight to closing
            // the connection.
            if (FileOpenOption.AUGMENT==m_openOption)
            {
                DgnConnection.DgnFile.SetFullSaveFlag();
                
                StatusInt statusProcessChanges = DgnConnection.DgnFile.ProcessChanges(DgnSaveReason.FileSave);
                // Starts as Error so that a failed ProcessChanges also takes the failure branch
                // below without calling MakeIModel.
                int statusMakeIModel = (int)StatusInt.Error;
                if (StatusInt.Error != statusProcessChanges)
                {
                    statusMakeIModel = Bentley.IModel.Core.Native.Utilities.MakeIModel(DgnConnection.DgnFile, IModelApplication.UserName);
                }
                if (StatusInt.Success != (StatusInt)statusMakeIModel)
                {
                    //most likely due to a lock on a schema file.  need to kill any excel/word/powerpoint tasks
                    //before deleting the file
                    try
                    {
                        // Deletes the partly converted file, ignoring any delete error, and then
                        // throws. The repository connection is not closed on this path and _isOpen
                        // stays true.
                        File.Delete(Name);
                    }
                    catch
                    {
                    }
                    throw new IOException(String.Format("Failed to properly close i-model file {0}.", Name));
                }
            }

            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();
            service.Close(this.Connection, null);


            // The entry is nulled rather than removed; the factories treat a null entry as absent
            // and open afresh.
            modelCache[_name] = null;
            _isOpen = false;
        }

        /// <summary>
        /// Locates a schema by exact name in the DGN file with SchemaMatchType.Identical and wraps
        /// it without caching. It returns null only when the DGN file itself is null, so an unknown
        /// name yields a Schema wrapping null, which callers such as GetObjects&lt;T&gt; detect
        /// through ECSchema.
        /// </summary>
        public Schema this[string schemaName]
        {
            get
            {
                if (DgnConnection.DgnFile == null)
                {
                    return null;
                }


                IECSchema ecSchema = DgnECManager.Manager.LocateSchema(DgnConnection, schemaName, 0, 0, SchemaMatchType.Identical);

                return new Schema(this, ecSchema);
            }
        }

        #region "schema methods"
        //Read from assembly, used primarily for generating the schema attribute from the list of classes with IModelClassAttributes, writes attributes from embedded EC XML file if one exists
        public void ImportSchemas(Assembly assembly)
        {

            // Schema.Create runs first, then the whole LoadedSchemas set, not only the schemas
            // from this assembly, is passed to the DGN file for import.
            Schema.Create(assembly, this);

            Schema.ImportSchemas(this.DgnConnection.DgnFile, this.LoadedSchemas.Values);
        }

        //Called when write() is called on an instance in a new class and the schema it points to hasn't been imported into this imodel yet
        public void ImportSchema(Schema schema)
        {

            // Skips the import when the file already holds a read-compatible version. Otherwise it
            // records or replaces the schema by name and imports the whole loaded set again.
            if (!DgnECManager.IsSchemaContainedWithinFile(DgnConnection.DgnFile, schema.ECSchema, SchemaMatchType.LatestReadCompatible))
            {

                LoadedSchemas[schema.ECSchema.Name] = schema.ECSchema;
                Schema.ImportSchemas(this.DgnConnection.DgnFile, this.LoadedSchemas.Values);

            }


        }

        public Schema ImportSchema(string filePathName, string referenceFolders)
        {
            IECSchema schema = Schema.Load(filePathName, referenceFolders);

            // Keyed only by schema name: if a schema with that name is already loaded, nothing is
            // imported, and the returned Schema wraps the newly loaded object rather than the one
            // kept in LoadedSchemas.
            if (!LoadedSchemas.ContainsKey(schema.Name))
            {
                LoadedSchemas[schema.Name] = schema;
                Schema.ImportSchemas(this.DgnConnection.DgnFile, this.LoadedSchemas.Values);
            }

            return new Schema(this, schema);

        }

        /// <summary>
        /// Schemas that have been imported
        /// </summary>
        /// <returns>List of schemas</returns>
        public List<Schema> Schemas
        {
            get
            {
                // Discovers schemas from Classes only while LoadedSchemas is empty. Once anything
                // is in it, e.g. after an import or a GetObjects call, schemas of other classes
                // are no longer added here. A fresh list of new Schema wrappers is built on every
                // read.
                if (LoadedSchemas.Count == 0)
                {
                    foreach (Class c in this.Classes)
                    {
                        if (!LoadedSchemas.ContainsKey(c.ECClass.Schema.Name))
                        {
                            LoadedSchemas[c.ECClass.Schema.Name] = c.ECClass.Schema;
                        }
                    }
                }


                List<Schema> schemaList = new List<Schema>();
                foreach (IECSchema s in this.LoadedSchemas.Values)
                {
                    schemaList.Add(new Schema(this, s));
                }
                return schemaList;
            }
        }
        #endregion
        #region classes and instances


        public List<Class> Classes
        {
            get
            {
                // Runs once. An instance-count query over the connection lists the classes that
                // have instances, and each class is resolved through GetClass and wrapped with its
                // schema.
                if (m_classes == null)
                {
                    m_classes = new List<Class>();

                    ECQuery q = InstanceCountHelper.CreateInstanceCountQuery(1);
                    QueryResults result = null;
                    // Waiting on Task.Run blocks the calling thread until the query finishes; an
                    // exception thrown inside surfaces from Wait as an AggregateException.
                    Task.Run(() => result = PersistenceServiceFactory.GetService().ExecuteQuery(this.Connection, q, new ECQuerySettings(200))).Wait(); //max page size
                    // A null result leaves m_classes as an empty, non-null list, so the query is
                    // not retried on later reads.
                    if (result == null)
                    {
                        return m_classes;
                    }
                    List<string> classNames = new List<string>();
                    foreach (IECInstance mv in result.ElementsInAllPages)
                    {

                        IECClass c = GetClass(mv["ECClassName"].StringValue, mv["ECSchemaName"].StringValue);


                        // Classes whose schema or class cannot be located are left out of the
                        // list.
                        if (c != null)
                        {
                            m_classes.Add(new Class(c, this[c.Schema.Name]));
                        }
                    }
                    result.Dispose();
                }

                return m_classes;
            }
        }

        public IEnumerable<string> LevelNames
        {
            get
            {

                // Lazily yields the valid level names of each loaded model's level cache, then the
                // level names of each direct attachment's model. Attachment levels are not
                // filtered by IsValid, and duplicates are not removed, so a name may appear more
                // than once.
                ReadOnlyCollection<DgnModel> models = DgnConnection.DgnFile.GetLoadedModelsCollection();
                foreach (DgnModel model in models)
                {
                    LevelCache levels = model.GetFileLevelCache();
                    foreach (LevelHandle level in levels.GetHandles())
                    {
                        if (level.IsValid)
                            yield return level.Name;
                    }

                    foreach (DgnAttachment attachment in model.GetDgnAttachments())
                    {
                        if (attachment == null || attachment.GetDgnModel() == null)
                            continue;
                        LevelCache attachedLevels = attachment.GetDgnModel().GetFileLevelCache();
                        foreach (LevelHandle level in attachedLevels.GetHandles())
                        {
                            yield return level.Name;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Linear search by exact, case-sensitive name across all schemas; when two schemas share a
        /// class name the first one in Classes wins.
        /// </summary>
        private Class GetAvailableClass(string n)
        {
            foreach (Class c in this.Classes)
            {
                if (c.Name.Equals(n))
                {
                    return c;
                }
            }
            return null;
        }
        private IECClass GetClass(string className, string schemaName)
        {
            // Keeps only the part before the first dot, e.g. "MySchema.01.00" becomes "MySchema".
            // A name that starts with a dot is left as it is.
            if (schemaName.IndexOf(".") > 0)
            {
                schemaName = schemaName.Substring(0, schemaName.IndexOf("."));
            }

            IECSchema IECSchema = DgnECManager.Manager.LocateSchema(DgnConnection, schemaName, 0, 0, SchemaMatchType.Identical);

            if (IECSchema != null)
            {
                return IECSchema[className];
            }
            return null;


        }

        /// <summary>
        /// Takes the class and schema names from the IModelClassAttribute on the object's runtime
        /// type.
        /// </summary>
        internal IECClass GetClass(object o)
        {
            IModelClassAttribute attrib = Class.GetIModelClassAttribute(o.GetType());

            return GetClass(attrib.Name, attrib.Schema);
        }

        public IEnumerable<T> GetObjects<T>() where T : BaseClass, new()
        {
            // When the attribute names a schema that the file holds, it queries the attribute's
            // class in that schema polymorphically. Otherwise it looks up the CLR type name, not
            // the attribute name, among Classes. Each result is converted with Cast<T> as it is
            // enumerated.
            IModelClassAttribute attrib = Class.GetIModelClassAttribute(typeof(T));
            string className = typeof(T).Name;
            if (attrib.Schema != "" && this[attrib.Schema].ECSchema != null)
            {
                Class c = this.GetAvailableClassFromSchema(attrib.Name, attrib.Schema);
                foreach (Dynamics i in this.GetObjects(c, true))
                {

                    yield return i.Cast<T>();
                }
            }
            else
            {
                foreach (var i in this.GetObjects(className))
                {
                    yield return i.Cast<T>();
                }

            }
        }

        /// <summary>
        /// Gets all objects of class name specified
        /// </summary>
        /// <param name="className">Name of the class</param>
        /// <returns>Enumerable of instances</returns>
        public IEnumerable<Dynamics> GetObjects(string className)
        {
            // Iteration is deferred until the caller enumerates; a name that matches no class
            // yields an empty sequence.
            Class c = this.GetAvailableClass(className);
            if (c != null)
            {
                DynamicObjects objects = new DynamicObjects(c);
                foreach (Dynamics i in objects)
                {
                    yield return i;
                }
            }
        }
        /// <summary>
        /// Gets all objects of the type specified polymorphically.  This method will also return instances of any subclasses of the type specified
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public IEnumerable<Dynamics> GetObjects(Class c)
        {
            return GetObjects(c, true);
        }


        public IEnumerable<Dynamics> GetObjects(Class c, bool polymorphic)
        {

            // A null class yields an empty sequence, and that is where unknown class or schema
            // names from the string overloads end up.
            if (c != null)
            {
                DynamicObjects objects = new DynamicObjects(c, polymorphic);
                foreach (Dynamics i in objects)
                {
                    yield return i;
                }
            }

        }
        /// <summary>
        /// Get all objects of the className specified from the specified schema
        /// </summary>
        /// <param name="className"></param>
        /// <param name="schemaName"></param>
        /// <returns>returns all instances of the type polymorphically.  This method will also return instances of any subclasses of the type specified</returns>
        public IEnumerable<Dynamics> GetObjects(string className, string schemaName)
        {
            return GetObjects(className, schemaName, true); //returns all instances of the type polymorphically 
        }

        public IEnumerable<Dynamics> GetObjects(string className, string schemaName, bool polymorphic)
        {
            Class archetypeClass = GetAvailableClassFromSchema(className, schemaName);
            return GetObjects(archetypeClass, polymorphic);
        }

        private Class GetAvailableClassFromSchema(string className, string schemaName)
        {

            // Adds the schema to LoadedSchemas on first use if the file holds it; an unknown
            // schema name returns null. Because of this addition, a later first read of Schemas
            // skips its class-based discovery.
            if (!this.LoadedSchemas.ContainsKey(schemaName))
            {
                if (this[schemaName].ECSchema != null)
                {
                    this.LoadedSchemas.Add(schemaName, this[schemaName].ECSchema);
                }
                else
                {
                    return null;
                }
            }

            Schema s = new Schema(this, this.LoadedSchemas[schemaName]);


            if (s[className] != null)
            {
                return s[className];
            }
            return null;

        }


        #endregion

        #region relationships and instance cache

        public bool IsCapturingRelations
        {
            get { return m_capturingRelations; }
        }

        /// <summary>
        /// Clears earlier captures before capture begins, so starting again without committing
        /// discards what was captured.
        /// </summary>
        public void StartCaptureRelations()
        {
            Cache.Clear();
            m_capturingRelations = true;
        }

        /// <summary>
        /// Does not stop capturing or clear the cache, so committing twice runs relationship
        /// creation a second time for the same captured pairs.
        /// </summary>
        public void CommitRelations()
        {
            AddRelationshipInstance();
        }

        public void StopCaptureRelations()
        {
            m_capturingRelations = false;
        }

        #region Adding Relationship Instance
        /// <summary>
        /// For each key in Cache.Relationships and each source/relationship pair recorded under it,
        /// searches every instance dictionary the cache returns for that relationship. It links the
        /// pair's source to each instance stored under the same key.
        /// </summary>
        private void AddRelationshipInstance()
        {

            IDgnECInstance instance = null;
            // The initial list only serves as the out target of TryGetValue and is replaced on
            // each successful lookup.
            List<SourceRelationshipInstancePair> sourcerelInstancePair = new List<SourceRelationshipInstancePair>();
            {
                foreach (object key in Cache.Relationships.Keys)
                {
                    if (Cache.Relationships.TryGetValue(key, out sourcerelInstancePair))
                    {
                        foreach (SourceRelationshipInstancePair pair in sourcerelInstancePair)
                        {
                            foreach (Dictionary<object, IDgnECInstance> dictionary in Cache.GetInstances(pair.RelationshipInstance))
                            {
                                if (dictionary.TryGetValue(key, out instance))
                                {
                                    CreateRelationshipInstance(pair.Source, instance, pair.RelationshipInstance);
                                }
                            }
                        }
                    }
                }

            }

        }

        internal void CreateRelationshipInstance(IDgnECInstance sourceinstance, IDgnECInstance targetinstance, IECRelationshipClass rel)
        {

            // The enabler is obtained for this model's DGN file and the given relationship class,
            // and the relationship runs from the source instance to the target.
            DgnECRelationshipEnabler enabler = DgnECManager.Manager.ObtainDgnECRelationshipEnabler(this.DgnConnection.DgnFile, rel);
            enabler.CreateRelationshipOnElement(sourceinstance, targetinstance);

        }

        #endregion
        #endregion

       
        #region Elements

        public IEnumerable<IModelElement> Elements
        {
            get
            {
                // Lazily yields fresh wrappers, not the memoized ones from GetElement. It covers
                // the graphic elements of every loaded model, then those of that model's
                // attachments, nested ones included.
                ReadOnlyCollection<DgnModel> models = DgnConnection.DgnFile.GetLoadedModelsCollection();
                foreach (DgnModel model in models)
                {
                    // Each model gets its own list, so an attachment reachable from two models is
                    // visited once per model, but no more than once within a model.
                    List<DgnAttachment> dgnAttachmentsList = new List<DgnAttachment>();
                    ModelElementsCollection eleCol = model.GetGraphicElements();
                    foreach (Element ele in eleCol)
                    {
                        yield return new IModelElement(this, ele);
                    }

                    CreateDgnAttachmentsList(model.GetDgnAttachments(), ref dgnAttachmentsList);

                    foreach (DgnAttachment attachment in dgnAttachmentsList)
                    {
                        if (attachment != null && attachment.GetDgnModel() != null)
                        {
                            ModelElementsCollection attEleCol = attachment.GetDgnModel().GetGraphicElements();
                            foreach (Element ele in attEleCol)
                            {
                                yield return new IModelElement(this, ele);
                            }
                        }
                    }


                }
            }
        }

        /// <summary>
        /// Depth-first: each attachment is added if it is not already present, then its own
        /// attachments are walked, e.g. A attaching B, which attaches C, gives [A, B, C].
        /// </summary>
        private static void CreateDgnAttachmentsList(DgnAttachmentCollection dgnAttachements, ref List<DgnAttachment> dgnAttachmentsList)
        {
            if (dgnAttachements != null)
            {
                foreach (DgnAttachment dgnAttachment in dgnAttachements)
                {
                    if (!dgnAttachmentsList.Contains(dgnAttachment))
                    {
                        dgnAttachmentsList.Add(dgnAttachment);
                    }
                    CreateDgnAttachmentsList(dgnAttachment.GetDgnAttachments(), ref dgnAttachmentsList);
                }
            }
        }

        /// <summary>
        /// Returns the same wrapper for a given element id on every call on this model.
        /// </summary>
        internal IModelElement GetElement(Element ele)
        {
            if(!m_loadedElements.ContainsKey(ele.ElementId))
            {
                m_loadedElements[ele.ElementId] = new IModelElement(this, ele);
            }
            return m_loadedElements[ele.ElementId];
        }

        public IModelElement GetElementByID(long id)
        {
            // Builds the ElementId from the raw 64-bit id; the result is null when no loaded model
            // contains that element.
            ElementId eleId = new ElementId(ref id);
            return GetIModelElementByElementID(eleId);
        }

        internal IModelElement GetIModelElementByElementID(ElementId id)
        {
            Element ele = FindElementInDGNByID(id);
            if (ele != null)
            {
                return GetElement(ele);
            }
            return null;
        }

        internal Element FindElementInDGNByID(ElementId id)
        {
            Element ele;

            // Searches the loaded models in collection order and returns the first match; models
            // that are not loaded are not searched.
            foreach (var dgnModel in this.DgnConnection.DgnFile.GetLoadedModelsCollection())
            {
                ele = dgnModel.FindElementById(id);

                if (ele != null)
                {
                    return ele;
                }

            }

            return null;
        }



        public IModelElement CreateElement(IGeometry geometry)
        {
            // Only READONLY is rejected, so a model in any other open mode may add elements. The
            // geometry is converted for the connection's model and added at once, and the new
            // wrapper is not registered with GetElement's memo.
            if (m_openOption == FileOpenOption.READONLY)
            {
                throw new ReadOnlyDGNException("Cannot add element to an i-model opened for read-only");
            }
            Element ele = DgnCommonGeometry.IGeometryToElement(this.DgnConnection.DgnModel, geometry);
            ele.AddToModel();

            return new IModelElement(this, ele);
        }

        public IModelElement CreateElement()
        {
            if (m_openOption == FileOpenOption.READONLY)
            {
                throw new ReadOnlyDGNException("Cannot add element to an i-model opened for read-only");
            }
            // Delegates to the geometry overload with a Coordinate at the origin (0, 0, 0).
            Coordinate origin = new Coordinate(new Bentley.GeometryNET.DPoint3d(0.0, 0.0, 0.0));

            return CreateElement(origin);
        }

        #endregion


        //I-Model Dynamic Properties

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            // Reports the names from Classes, so listing dynamic members triggers the class query
            // if it has not run yet.
            List<string> classNames = new List<string>();
            foreach (var c in this.Classes)
            {
                classNames.Add(c.Name);
            }

            return classNames;
        }
        /// <summary>
        /// A dynamic member such as model.Pipe resolves to all objects of a class named exactly
        /// "Pipe". An unknown name returns false, which makes the runtime binder throw.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            bool success = false;
            result = null;
            Class c = this.GetAvailableClass(binder.Name);

            if (c != null)
            {
                result = new DynamicObjects(c);
                success = true;
            }
            return success;
        }

        internal IECClass TryGetClass(string p)
        {
            string className = "";
            string schemaName = null;

            // Splits a qualified name into schema and class. A schema already in LoadedSchemas is
            // consulted directly; otherwise every schema in Schemas is scanned and the first one
            // that defines the class wins.
            Class.ParseClassName(p, out schemaName, out className);
            if (this.LoadedSchemas.ContainsKey(schemaName))
            {
                return this.LoadedSchemas[schemaName][className];
            }

            foreach (Schema schema in this.Schemas)
            {
                IECSchema ecSchema = schema.ECSchema;
                if (ecSchema.GetClass(className) != null)
                {
                    return ecSchema[className];
                }
            }

            return null;

        }

        public List<EmbeddedDocument> Documents
        {
            get
            {
                // Built from this model's file name on every access rather than cached.
                return EmbeddedDocument.GetEmbeddedDocuments(this.Name);
            }
        }
        /// <summary>
        /// Stamps the document with this model's name only when embedding succeeds; on failure the
        /// document is left unchanged and false is returned.
        /// </summary>
        internal bool EmbedDocument(EmbeddedDocument doc)
        {
            if (EmbeddedDocument.EmbedDocument(this.Name, doc))
            {
                doc.IModelName = this.Name;
                return true;
            }

            return false;
        }

    }
}
