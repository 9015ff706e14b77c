/*
 * Bridges the add-in's raw-argument callbacks to managed events. Each public On... method wraps
 * its arguments, some of them char pointers or ref parameters, in one of the small argument
 * classes above the add-in class, then raises the matching event. Several of these methods read a
 * value back from the argument object after the event fires and return it through a ref parameter,
 * so handlers can supply a design link file name, a provenance URL or a dialog cancel flag. The
 * add-in keeps a static reference to the instance it last constructed. It builds a settings
 * manager whose load, save and reset events are re-raised through its own events. A Split helper
 * breaks delimited text while honouring a qualifier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Bentley.MicroStation.PublishDgn;
using PublishDgn.Interfaces.Transformation;

namespace Bentley.MicroStation.PublishDgn
{
    //
    // Define some events due to C++ Managed/Unmanaged interopability restrictions
    //
    public class PublishFileSetStartedEventArgs
    {
        private string m_dgnFileName;

        public PublishFileSetStartedEventArgs( string dgnFileName )
        {
            m_dgnFileName = dgnFileName;
        }

        public string DgnFileName
        {
            get
            {
                return m_dgnFileName;
            }
        }
    }

    /// <summary>
    /// Carries the four counts reported when a publish file set finishes; they pass through
    /// unchanged, so any totals or meaning come from whoever supplied them.
    /// </summary>
    public class PublishFileSetCompletedEventArgs
    {
        private int m_nSucceeded;
        private int m_nFailed;
        private int m_nUpToDate;
        private int m_nAlreadyPublished;

        public PublishFileSetCompletedEventArgs( int nSucceeded, int nFailed, int nUpToDate, int nAlreadyPublished )
        {
            m_nSucceeded = nSucceeded;
            m_nFailed = nFailed;
            m_nUpToDate = nUpToDate;
            m_nAlreadyPublished = nAlreadyPublished;
        }

        public int Succeeded
        {
            get
            {
                return m_nSucceeded;
            }
        }

        public int Failed
        {
            get
            {
                return m_nFailed;
            }
        }

        public int UpToDate
        {
            get
            {
                return m_nUpToDate;
            }
        }

        public int AlreadyPublished
        {
            get
            {
                return m_nAlreadyPublished;
            }
        }
    }

    public class PackageFileSetStartedEventArgs
    {
        private string m_packageFileName;

        public PackageFileSetStartedEventArgs( string packageFileName )
        {
            m_packageFileName = packageFileName;
        }

        public string PackageFileName
        {
            get
            {
                return m_packageFileName;
            }
        }
    }

    public class PackageFileSetCompletedEventArgs
    {
        private int m_status;

        public PackageFileSetCompletedEventArgs( int status )
        {
            m_status = status;
        }

        public int Status
        {
            get
            {
                return m_status;
            }
        }
    }

    /// <summary>
    /// Shared by the PackagingMasterFile and EmbeddingFile events; the class only stores the
    /// DgnFileP pointer and never reads through it.
    /// </summary>
    public class PackagingFileEventArgs
    {
        private IntPtr m_dgnFileP;
        private string m_originalFileName;
        private string m_packageMasterFileName;

        public PackagingFileEventArgs( IntPtr dgnFileP, string originalFileName, string packageMasterFileName )
        {
            m_dgnFileP = dgnFileP;
            m_originalFileName = originalFileName;
            m_packageMasterFileName = packageMasterFileName;
        }

        public IntPtr DgnFileP
        {
            get
            {
                return m_dgnFileP;
            }
        }

        public string OriginalFileName
        {
            get
            {
                return m_originalFileName;
            }
        }

        public string PackageMasterFileName
        {
            get
            {
                return m_packageMasterFileName;
            }
        }
    }

    /// <summary>
    /// A handler reads DesignLinkMoniker and writes DesingLinkFileName, and OnCollectDesignLinkFile
    /// copies that property back to its caller after the event.
    /// </summary>
    public class CollectDesignLinkFileEventArgs
    {
        private string m_designLinkDocMoniker;
        private string m_designLinkFileName;

        public CollectDesignLinkFileEventArgs( string designLinkDocMoniker )
        {
            m_designLinkDocMoniker = designLinkDocMoniker;
            // Starting from string.Empty means the caller gets an empty name, not null, when no
            // handler is subscribed or none assigns one.
            m_designLinkFileName = string.Empty;
        }

        public string DesignLinkMoniker
        {
            get
            {
                return m_designLinkDocMoniker;
            }
        }

        public string DesingLinkFileName
        {
            get
            {
                return m_designLinkFileName;
            }
            set
            {
                m_designLinkFileName = value;
            }
        }
    }

    public class OverrideProvenanceEventArgs
    {
        private string m_fileName;
        /// <summary>
        /// The constructor leaves this unassigned, so FileURL is null unless a handler sets it, and
        /// both provenance On methods hand that null back through their ref parameter.
        /// </summary>
        private string m_fileURL;

        public OverrideProvenanceEventArgs( string fileName )
        {
            m_fileName = fileName;
        }

        public string FileName
        {
            get
            {
                return m_fileName;
            }
        }

        public string FileURL
        {
            get
            {
                return m_fileURL;
            }
            set
            {
                m_fileURL = value;
            }
        }
    }

    public class ShowingPublishDialogEventArgs
    {
        private bool m_cancel;

        public ShowingPublishDialogEventArgs()
        {
            // Defaults to false, so the publish dialog is cancelled only if a handler opts in.
            m_cancel = false;
        }

        public bool Cancel
        {
            get
            {
                return m_cancel;
            }
            set
            {
                m_cancel = value;
            }
        }


    }

    /// <summary>
    /// Both names are fixed at construction and only readable, so handlers can observe the pair but
    /// cannot change either value.
    /// </summary>
    public class ExternalAttachmentFileNameEventArgs
    {
        string m_originalFileName;
        string m_newFileName;

        public ExternalAttachmentFileNameEventArgs( string originalFileName, string newFileName )
        {
            m_originalFileName = originalFileName;
            m_newFileName = newFileName;
        }

        public string OriginalFileName
        {
            get
            {
                return m_originalFileName;
            }
        }

        public string NewFileName
        {
            get
            {
                return m_newFileName;
            }

        }
    }


    [AddIn( KeyinTree = "publishdgn.commands.xml", MdlTaskID = "PUBLISHDGN",
            Password = "YOUR_ADDIN_PASSWORD" )]

    public partial class PublishDgnAddIn : Bentley.MicroStation.AddIn
    {
        /// <summary>
        /// Each delegate below types exactly one event in the region that follows; the packaging
        /// pair share PackagingFileEventArgs and the provenance pair share
        /// OverrideProvenanceEventArgs.
        /// </summary>
        public delegate void PublishFileSetStartedDelegate( object sender, PublishFileSetStartedEventArgs e );

        public delegate void PublishFileSetCompletedDelegate( object sender, PublishFileSetCompletedEventArgs e );

        public delegate void CollectDesignLinkFileEventHandler( object sender, CollectDesignLinkFileEventArgs e );

        public delegate void PackageFileSetStartedDelegate( object sender, PackageFileSetStartedEventArgs e );

        public delegate void PackageFileSetCompletedDelegate( object sender, PackageFileSetCompletedEventArgs e );

        public delegate void PackagingMasterFileDelegate( object sender, PackagingFileEventArgs e );

        public delegate void EmbeddingFileDelegate( object sender, PackagingFileEventArgs e );

        public delegate void OverrideProvenanceSourceEventHandler( object sender, OverrideProvenanceEventArgs e );

        public delegate void OverrideProvenanceTargetEventHandler( object sender, OverrideProvenanceEventArgs e );

        public delegate void ResetUISettingsDelegate( object sender, System.EventArgs e );

        public delegate void SavingSettingsDelegate( object sender, SettingsEventArgs e );

        public delegate void LoadingSettingsDelegate( object sender, SettingsEventArgs e );

        public delegate void ShowingPublishDialogDelegate( object sender, ShowingPublishDialogEventArgs e );

        public delegate void ExternalAttachmentFileNameDelegate( object sender, ExternalAttachmentFileNameEventArgs e );

        /// <summary>
        /// Main stores the argc and argv it receives here before converting them, so the
        /// unconverted native arguments stay reachable afterwards.
        /// </summary>
        public static int s_argc;
        public static unsafe sbyte** s_argv;

        /// <summary>
        /// Assigned by the private constructor, so Instance returns the most recently constructed
        /// add-in, or null before any exists.
        /// </summary>
        private static PublishDgnAddIn s_instance;
        private bool m_isInitialized;
        private bool m_resetPackageFileName;

        #region Managed/Unmanaged Events
        // Publish File Set Started Event
        public event PublishFileSetStartedDelegate PublishFileSetStarted;

        /// <summary>
        /// The null check makes raising a no-op when nothing is subscribed; every On method below
        /// uses the same guard.
        /// </summary>
        public void OnPublishFileSetStarted( string dgnFilename )
        {
            if( null != PublishFileSetStarted )
            {
                PublishFileSetStarted( this, new PublishFileSetStartedEventArgs( dgnFilename ) );
            }
        }

        //Publish File Set Completed Event
        public event PublishFileSetCompletedDelegate PublishFileSetCompleted;

        public void OnPublishFileSetCompleted( int nSucceeded, int nFailed, int nUpToDate, int nAlreadyPublished )
        {
            if( null != PublishFileSetCompleted )
            {
                PublishFileSetCompleted( this, new PublishFileSetCompletedEventArgs( nSucceeded, nFailed, nUpToDate, nAlreadyPublished ) );
            }
        }

        // Collect Design Link File
        public event CollectDesignLinkFileEventHandler CollectDesignLinkFile;

        /// <summary>
        /// Wraps the moniker, raises the event and then always overwrites designLinkFileName, even
        /// with no subscriber. Several subscribers share one args object, so the last one to set
        /// the name wins.
        /// </summary>
        public void OnCollectDesignLinkFile( ref string designLinkFileName, string linkMoniker )
        {
            CollectDesignLinkFileEventArgs args = new CollectDesignLinkFileEventArgs( linkMoniker );

            if( null != CollectDesignLinkFile )
            {
                CollectDesignLinkFile( this, args );
            }

            designLinkFileName = args.DesingLinkFileName;
        }

        // Package File Set Started Event
        public event PackageFileSetStartedDelegate PackageFileSetStarted;

        public void OnPackageFileSetStarted( string packageFilename )
        {
            if( null != PackageFileSetStarted )
                PackageFileSetStarted( this, new PackageFileSetStartedEventArgs( packageFilename ) );
        }

        // Package File Set Completed Event
        public event PackageFileSetCompletedDelegate PackageFileSetCompleted;

        public void OnPackageFileSetCompleted( int status )
        {
            if( null != PackageFileSetCompleted )
                PackageFileSetCompleted( this, new PackageFileSetCompletedEventArgs( status ) );
        }

        // Packaging Master File
        public event PackagingMasterFileDelegate PackagingMasterFile;

        /// <summary>
        /// Pointers are converted only when someone is subscribed. new string(char*) copies
        /// characters up to the first null terminator, so both name pointers must be valid and
        /// null-terminated during the call.
        /// </summary>
        public unsafe void OnPackagingMasterFile( Bentley.DgnFile* dgnFileP, char* originalFileName,
                                             char* packageMasterFileName )
        {
            if( null != PackagingMasterFile )
            {
                IntPtr intPtr = new IntPtr( dgnFileP );
                string iniFileName = new string( originalFileName );
                string newFileName = new string( packageMasterFileName );

                PackagingMasterFile( this, new PackagingFileEventArgs( intPtr, iniFileName, newFileName ) );
            }
        }

        // Embedding File during package
        public event EmbeddingFileDelegate EmbeddingFile;

        /// <summary>
        /// Same conversion as OnPackagingMasterFile, but raises EmbeddingFile; both events receive
        /// identically shaped arguments.
        /// </summary>
        public unsafe void OnEmbeddingFile( Bentley.DgnFile* dgnFileP, char* originalFileName,
                                            char* packageMasterFileName )
        {
            if( null != EmbeddingFile )
            {
                IntPtr intPtr = new IntPtr( dgnFileP );
                string iniFileName = new string( originalFileName );
                string newFileName = new string( packageMasterFileName );

                EmbeddingFile( this, new PackagingFileEventArgs( intPtr, iniFileName, newFileName ) );
            }
        }

        // Override Provenance Source
        public event OverrideProvenanceSourceEventHandler OverrideProvenanceSource;

        /// <summary>
        /// The caller's fileURL is always replaced, so any value passed in is discarded; for
        /// example, with no subscriber it comes back null.
        /// </summary>
        public void OnOverrideProvenanceSource( ref string fileURL, string fileName )
        {
            OverrideProvenanceEventArgs args = new OverrideProvenanceEventArgs( fileName );

            if( null != OverrideProvenanceSource )
            {
                OverrideProvenanceSource( this, args );
            }

            fileURL = args.FileURL;
        }

        // Override Provenance Target
        public event OverrideProvenanceTargetEventHandler OverrideProvenanceTarget;

        /// <summary>
        /// Mirrors OnOverrideProvenanceSource for the target side, with the same null result when
        /// no handler sets FileURL.
        /// </summary>
        public void OnOverrideProvenanceTarget( ref string fileURL, string fileName )
        {
            OverrideProvenanceEventArgs args = new OverrideProvenanceEventArgs( fileName );

            if( null != OverrideProvenanceTarget )
            {
                OverrideProvenanceTarget( this, args );
            }

            fileURL = args.FileURL;
        }

        // Reset User Interface Settings Stored
        public event ResetUISettingsDelegate ResetUISettings;

        /// <summary>
        /// Subscribed to the settings manager in PopulateSettingsManager. The incoming sender is
        /// dropped and the event is re-raised with this add-in as sender, passing e through
        /// unchanged; OnSavingSettings and OnLoadingSettings behave the same way.
        /// </summary>
        public void OnResetUISettings( object sender, System.EventArgs e )
        {
            if( null != ResetUISettings )
            {
                ResetUISettings( this, e );
            }
        }

        // User Interface Settings Saving
        public event SavingSettingsDelegate SavingSettings;

        public void OnSavingSettings( object sender, SettingsEventArgs e )
        {
            if( null != SavingSettings )
            {
                SavingSettings( this, e );
            }
        }

        // User Interface Settings Loading
        public event LoadingSettingsDelegate LoadingSettings;

        public void OnLoadingSettings( object sender, SettingsEventArgs e )
        {
            if( null != LoadingSettings )
            {
                LoadingSettings( this, e );
            }
        }

        // Showing Publish User Interface Dialog
        public event ShowingPublishDialogDelegate ShowingPublishDialog;

        /// <summary>
        /// cancel ends up false whenever no handler sets Cancel, whatever value the caller passed
        /// in.
        /// </summary>
        public void OnShowingPublishDialog( ref bool cancel )
        {
            ShowingPublishDialogEventArgs args = new ShowingPublishDialogEventArgs();

            if( null != ShowingPublishDialog )
            {
                ShowingPublishDialog( this, args );
            }

            cancel = args.Cancel;
        }

        // Customizing External Attachment File Name
        public event ExternalAttachmentFileNameDelegate ExternalAttachmentFileName;

        /// <summary>
        /// The args object is built only when there is a subscriber, and no value flows back to the
        /// caller afterwards.
        /// </summary>
        public void OnExternalAttachmentFileName( string originalfileName, string newFileName )
        {
            if( null != ExternalAttachmentFileName )
            {
                ExternalAttachmentFileNameEventArgs args = new ExternalAttachmentFileNameEventArgs( originalfileName,
                    newFileName );

                ExternalAttachmentFileName( this, args );
            }
        }
        #endregion

        /// <summary>
        /// Private, so code outside this class cannot create the add-in with new; each construction
        /// replaces s_instance.
        /// </summary>
        private PublishDgnAddIn( IntPtr mdlDesc )
            : base( mdlDesc )
        {
            s_instance = this;
        }

        /// <summary>
        /// PopulateSettingsManager reads this through Instance to decide how the settings manager
        /// is built.
        /// </summary>
        internal global::PublishDgn.Interfaces.Transformation.IWorkFlowHelperInterface WorkflowHelperInstance
        {
            get
            {
                return m_workflowHelperInstance;
            }
        }

        /// <summary>
        /// Copies each native argument into a managed string array, wraps the value from
        /// Module1.mdlSystem_getCurrMdlDesc as an IntPtr, and returns whatever Load returns for the
        /// two.
        /// </summary>
        public unsafe static int Main( int argc, sbyte** argv )
        {
            s_argc = argc;
            s_argv = argv;

            // create args
            string[] args = new string[argc];

            for( int i = 0; i < argc; i++ )
            {
                // Each argv element must point to a null-terminated ANSI string, because
                // PtrToStringAnsi reads up to the first zero byte.
                IntPtr stringPointer = new IntPtr( argv[i] );

                // copy string from char* to args
                args[i] = Marshal.PtrToStringAnsi( stringPointer );
            }
            IntPtr mdlDesc = new IntPtr( global::Module1.mdlSystem_getCurrMdlDesc() );

            return Load( args, mdlDesc );
        }

        #region Properties

        public static PublishDgnAddIn Instance
        {
            get
            {
                return s_instance;
            }
        }

        private global::PublishDgn.Interfaces.Transformation.IWorkFlowHelperInterface m_workflowHelperInstance;

        /// <summary>
        /// Throws ApplicationException instead of returning null, so any access before
        /// PopulateSettingsManager has run fails immediately.
        /// </summary>
        internal SettingsManager SettingsManagerInstance
        {
            get
            {
                if( null == m_settingsManager )
                {
                    throw new ApplicationException( "SettingsManagerInstance should not be null" );
                }

                return m_settingsManager;
            }
        }
        #endregion

        private SettingsManager m_settingsManager;

        private MainPublishDialog m_mainPublishDialog;

        #region Managed Interface Methods

        /// <summary>
        /// Does nothing while m_mainPublishDialog is null; panels requested before the dialog
        /// exists are not kept for later.
        /// </summary>
        public void AddGroupPanelToPublishDialog( string titleOfGroupPanel, Control controlToBeHosted )
        {
            if( null != m_mainPublishDialog )
            {
                m_mainPublishDialog.AddGroupPanel( titleOfGroupPanel, controlToBeHosted );
            }
        }

        /// <summary>
        /// Same null guard as AddGroupPanelToPublishDialog: removal is ignored when there is no
        /// dialog.
        /// </summary>
        public void RemoveGroupPanelFromPublishDialog( string titleOfGroupPanel )
        {
            if( null != m_mainPublishDialog )
            {
                m_mainPublishDialog.RemoveGroupPanel( titleOfGroupPanel );
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the settings manager in one of two ways. With a workflow helper it gets the user
        /// preferences folder and true; otherwise it gets an empty folder and false. Its load, save
        /// and reset events are then forwarded through this add-in's own events.
        /// </summary>
        private void PopulateSettingsManager()
        {
            // Reads through the static Instance rather than this, so the branch depends on
            // whichever add-in s_instance refers to.
            if( Instance.WorkflowHelperInstance != null )
            {
                string defaultFolder = global::Module1.P_Mdl_getUserPreferencesFolder();

                m_settingsManager = new SettingsManager( defaultFolder, null, true );
            }
            else
            {
                m_settingsManager = new SettingsManager( "", null, false );
            }

            //hook up managed events
            m_settingsManager.LoadingSettings += new SettingsManager.SettingsEventHandler( OnLoadingSettings );
            m_settingsManager.SavingSettings += new SettingsManager.SettingsEventHandler( OnSavingSettings );
            m_settingsManager.ResetUISettings += new SettingsManager.ResetUISettingsEventHandler( OnResetUISettings );
        }

        #endregion

        public static void CmdFeatureTrack( string unparsed )
        {
        }

        #region Utility methods

        /// <summary>
        /// Splits the specified string using the specified delimiter or qualifier into a string array.
        /// </summary>
        /// <param name="expression">The original string containing the delimiter and qualifiers.</param>
        /// <param name="delimiter">The delimiter between the fields of the string.</param>
        /// <param name="qualifier">The qualifier around fields that are containing the delimiters.</param>
        /// <param name="ignoreCase">Whether or not the string comparison should be case insensitive.</param>
        internal static string[] Split( string expression, string delimiter, string qualifier, bool ignoreCase )
        {
            int index;
            int lastIndex;
            // Collects the fields. Qualifiers are not stripped: with delimiter "," and qualifier a
            // double quote, the text "a,b",c yields the quoted "a,b" with its quotes, then c.
            ArrayList ret = new ArrayList();
            bool isQualified = false;

            lastIndex = 0;

            // The scan covers every character. Whatever is left after the last
            // delimiter is added after the loop.
            for( index = 0; index < expression.Length; index++ )
            {
                // The qualifier test runs first, so a position that matches both the qualifier and
                // the delimiter only toggles the quoted state.
                if( qualifier != null && string.Compare( expression, index, qualifier, 0,
                                                         qualifier.Length, ignoreCase ) == 0 )
                {
                    // The index is not advanced past a multi-character qualifier, so its later
                    // characters are tested again on the following iterations.
                    isQualified = !isQualified;
                }

                else if( delimiter != null && string.Compare( expression, index, delimiter, 0,
                                                              delimiter.Length, ignoreCase ) == 0 &&
                         !isQualified )
                {
                    ret.Add( expression.Substring( lastIndex, index - lastIndex ) );
                    // lastIndex moves past the delimiter. For example, "a,b" splits at index
                    // 1, lastIndex becomes 2, and the result is ["a", "b"].
                    lastIndex = index + delimiter.Length;
                    // Together with the loop increment, this lands on the first character after
                    // the delimiter; for "::" found at index 3, index becomes 4 and then 5.
                    index += delimiter.Length - 1;
                }
            }

            // Adds the tail field. Testing ret.Count > 0 keeps a trailing empty field, so "a,"
            // gives ["a", ""], while an empty expression gives an empty array rather than [""]. A
            // null expression throws at expression.Length before this point.
            if( lastIndex < expression.Length || ret.Count > 0 )
            {
                ret.Add( expression.Substring( lastIndex,
                                               expression.Length - lastIndex ) );
            }

            // Copies the untyped ArrayList into a string array sized to the field count.
            string[] retArray = new string[ret.Count];
            ret.CopyTo( retArray );

            return retArray;
        }

  
        #endregion
    }
}
