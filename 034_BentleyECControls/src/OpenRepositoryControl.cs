using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.FileSystemResource;
using Bentley.ECSystem.Session;
using Bentley.Collections;
using Bentley.UI.Controls.WinForms;

//----------------------------------------------------------------------+
// OpenRepositoryControl
//----------------------------------------------------------------------+

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Component that opens and closes repository connections for a session. It can prompt the user
    /// or run with no user interface, and after a successful open it can create a working
    /// directory.
    /// </summary>
    public class OpenRepositoryControl : System.ComponentModel.Component
        {
        const string LSID_MustSelectWorkDir = "MustSelectWorkDir";

        /// <summary>
        /// Created on first read of Session when nothing has been assigned.
        /// </summary>
        private ECSession    m_session;
        /// <summary>
        /// Defaults to true, so a working directory is created after open unless the caller turns
        /// this off.
        /// </summary>
        private bool         m_createWorkingDirectory = true;
        /// <summary>
        /// When set, this becomes the user's shared root if creating in the existing shared root
        /// fails. It is only consulted in that case.
        /// </summary>
        private string       m_defaultWorkingDirectory;
        /// <summary>
        /// When true, no dialogs, wait forms or message boxes are shown, and open and close errors
        /// are rethrown to the caller.
        /// </summary>
        private bool         m_suppressGui;
        private bool         m_bDisplayWorkingDirectoryLocations;

        /// <summary>
        /// May stay null after the parameterless constructor. The ExtendedParameters getter creates
        /// it lazily, but the other members pass this field directly, so they can pass null.
        /// </summary>
        private IExtendedParameters m_extendedParameters;

        public OpenRepositoryControl()
            {
            }

        public OpenRepositoryControl (IExtendedParameters extendedParameters)
            {
            m_extendedParameters = extendedParameters;
            }


        public string DefaultWorkingDirectory { get { return m_defaultWorkingDirectory; } set { m_defaultWorkingDirectory = value; } }

        public bool CreateWorkingDirectoryIfNotExist { get { return m_createWorkingDirectory; } set { m_createWorkingDirectory = value; } }

        public bool DisplayWorkingDirectoryLocations { get { return m_bDisplayWorkingDirectoryLocations; } set { m_bDisplayWorkingDirectoryLocations = value; } }
             
        /// <summary>
        /// Ensures a working directory exists for a file-backable repository. The fallbacks run in
        /// this order: one that already exists, then creating it under the existing shared root,
        /// then the caller's default, then prompting the user. Each step returns as soon as it
        /// succeeds.
        /// </summary>
        private void CheckAndCreateWorkingDirectory (RepositoryConnection connection)
            {
            if (!CreateWorkingDirectoryIfNotExist)
                return;
            
            PersistenceService service = PersistenceServiceFactory.GetService();
            // Asks only for the FileBackable assertion. Repositories that are not file-backed
            // never get a working directory.
            PersistenceServicePolicy policy = service.GetRepositoryConnectionPolicy(connection, m_extendedParameters, PersistenceServicePolicy.PolicyAssertionNames.FileBackable );
            if ( !policy.FileBackable.Supported ) 
                return;
           
            // Find out if the repository already has a working directory.
            if ( WorkingDirectoryManager.Exists (connection))
                return;

            // The repository does not have a working file, try to create it in either the shared, or then machine root directory.
            string unused;
            // The out value is thrown away here, but it is still null when the prompt loop below
            // tests it. That null is what makes the loop run at least once.
            if (WorkingDirectoryManager.TryCreateInSharedRoot(connection, out unused))
                return;

            // The caller supplied a default working directory, so set that as the user's shared root, and use it.
            if (DefaultWorkingDirectory != null)
                {
                // This stores the default as the user's shared root under the connection's
                // UserLabel, so it is also used for later connections, not just this one.
                WorkingDirectoryManager.SetUserSharedRoot (connection.UserLabel, DefaultWorkingDirectory);
                WorkingDirectoryManager.CreateInSharedRoot(connection);
                return;
                }


            // In headless mode there is no way to choose a location, so this configuration is
            // treated as a caller error rather than failing silently.
            if (SuppressGui)
                throw new Bentley.Exceptions.ProgrammerException ("The OpenRepositoryControl can not create a working directory when a default is not defined and the caller has set SuppressGui because the user can not be prompted to select a location");

            /*--------------------------------------------------------------------------------------+
            | There is no shared root directory defined.  Prompt the user to find a directory that
            | they would like to use as the shared root, then create the repository directory under
            | it.
            +--------------------------------------------------------------------------------------*/
            WorkingDirectorySelectionDialog dialog = new WorkingDirectorySelectionDialog();
            // There is no way to cancel. The prompt repeats until a location is chosen, and after
            // the first refusal it shows the must-select message.
            while (null == unused)
                {
                unused = dialog.PromptForLocation();
                if (unused == null)
                    dialog.Description = LocalizedStrings.MustSelectWorkDir;
                }

            WorkingDirectoryManager.SetUserSharedRoot (connection.UserLabel, unused);
            WorkingDirectoryManager.CreateInSharedRoot (connection);
            }

        /// <summary>
        /// Gets or sets whether the user interface is suppressed.
        /// </summary>
        public bool SuppressGui
            {
            get { return m_suppressGui; }
            set { m_suppressGui = value; }
            }

        /// <summary>
        /// Získá nebo nastaví ECSession.
        /// </summary>
        public ECSession Session
            {
            // Lazily creates a session through the setter, so every caller of Session shares one
            // session per control.
            get
                {
                if (null == m_session)
                    Session = Bentley.ECSystem.Session.SessionManager.CreateSession();
                return m_session;
                }

            set
                {
                m_session = value;
                }
            }

        /// <summary>
        /// Opens a connection, either by prompting the user or with the provided 
        /// information.
        /// </summary>
        /// <returns>An opened connection.</returns>
        public RepositoryConnection Open ()
            {
            // With no connection info, the last overload always shows the dialog first, unless
            // SuppressGui is set.
            return this.Open (null, true, null, null);
            }

        /// <summary>
        /// Opens connection using the provided information or by prompting the user.
        /// </summary>
        /// <param name="pluginID">The ID of the plugin.</param>
        /// <param name="bAllowProviderChange">If false, the user is only allowed to connect with providers of type
        /// pluginID.  Specify true to allow the user to chang the type of repository.</param>
        /// <returns>An opened connection.</returns>
        public RepositoryConnection Open (string pluginID, bool bAllowProviderChange)
            {
            return this.Open (pluginID, bAllowProviderChange, null, null);
            }

        /// <summary>
        /// Opens connection using the provided information or by prompting the user.
        /// </summary>
        /// <remarks>
        /// If connection and pluginID are provided, the form will attempt to open the connection.
        /// If an error occurs, the form will allow the user to change the pluginId (if allowPluginIDChange)
        /// is true, and then attempt to open again.  If pluginId is not provided then the
        /// ECRepositoryPlugins.xml file is used to generate a list of connection types.
        /// If the pluginID is present the values for serverName and repositoryName will be checked
        /// to get a Repository Identifier.  If the processing them results in a non-null 
        /// repositoryIdentifier the value pluginID will be replaced by the pluginID properly
        /// associated with the Repository Identifier.
        /// After obtaining the plugin ID, this method attempts to open the connection.  If the connection
        /// fails to open the form presents with the values in place in an attempt to permit the
        /// user to fix the error.  The following messages are all handled in this fashion.
        ///     ProviderNotFoundException
        ///     ConnectionInfoInvalidException
        ///     AccessDeniedException
        ///     WsgNameInvalidException
        ///</remarks>
        /// <param name="pluginID">The ID of the plugin to open the connection with.</param>
        /// <param name="bAllowProviderChange">If false, the user is only allowed to connect with providers of type
        /// pluginID.  Specify true to allow the user to change the type of repository.</param>
        /// <param name="location">The server name.  On Windows, if the repository type is CPD and the information
        /// is not adequate for locating the appropriate server, this field is used by the dialog to generate
        /// a window to allow the user to pick a server.  If the connectionInfo is null, this value is
        /// used along with the pluginID to create the ConnectionInfo parameter which is then used to
        /// open the connection.</param>
        /// <param name="connection">An instance of ConnectionInfo that is used to open the connection.  If this
        /// is present it takes prescident over the serverName and pluginID parameters.</param>
        /// <returns>An opened connection.</returns>
        public RepositoryConnection Open (string pluginID, bool bAllowProviderChange, string location, ConnectionInfo connection)
            {
            // Tries a direct open before the dialog only when connection info was supplied.
            return this.Open (pluginID, bAllowProviderChange, location, connection, 
                              (connection != null) );
            }

        /// <summary>
        /// Opens connection using the provided information or by prompting the user.
        /// </summary>
        /// <remarks>
        /// If connection and pluginID are provided, the form will attempt to open the connection.
        /// If an error occurs, the form will allow the user to change the pluginId (if allowPluginIDChange)
        /// is true, and then attempt to open again.  If pluginId is not provided then the
        /// ECRepositoryPlugins.xml file is used to generate a list of connection types.
        /// If the pluginID is present the values for serverName and repositoryName will be checked
        /// to get a Repository Identifier.  If the processing them results in a non-null 
        /// repositoryIdentifier the value pluginID will be replaced by the pluginID properly
        /// associated with the Repository Identifier.
        /// After obtaining the plugin ID, this method attempts to open the connection.  If the connection
        /// fails to open the form presents with the values in place in an attempt to permit the
        /// user to fix the error.  The following messages are all handled in this fashion.
        ///     ProviderNotFoundException
        ///     ConnectionInfoInvalidException
        ///     AccessDeniedException
        ///     WsgNameInvalidException
        ///</remarks>
        /// <param name="pluginID">The ID of the plugin to open the connection with.</param>
        /// <param name="bAllowProviderChange">If false, the user is only allowed to connect with providers of type
        /// pluginID.  Specify true to allow the user to change the type of repository.</param>
        /// <param name="location">The server name.  On Windows, if the repository type is CPD and the information
        /// is not adequate for locating the appropriate server, this field is used by the dialog to generate
        /// a window to allow the user to pick a server.  If the connectionInfo is null, this value is
        /// used along with the pluginID to create the ConnectionInfo parameter which is then used to
        /// open the connection.</param>
        /// <param name="connectionInfo">An instance of ConnectionInfo that is used to open the connection.  If this
        /// is present it takes prescident over the serverName and pluginID parameters.</param>
        /// <param name="attemptOpenBeforeDialog">If <code>connectionInfo</code> is not <code>null</code> then the
        /// open operation will be attempted before the prompt is diplayed.
        /// </param>
        /// <returns>An opened connection.</returns>
        public RepositoryConnection Open (string pluginID, bool bAllowProviderChange, string location, ConnectionInfo connectionInfo, bool attemptOpenBeforeDialog)
            {
            return this.Open (pluginID, bAllowProviderChange, location, connectionInfo, attemptOpenBeforeDialog, true);
            }

        /// <summary>
        /// Opens connection using the provided information or by prompting the user.
        /// </summary>
        /// <remarks>
        /// If connection and pluginID are provided, the form will attempt to open the connection.
        /// If an error occurs, the form will allow the user to change the pluginId (if allowPluginIDChange)
        /// is true, and then attempt to open again.  If pluginId is not provided then the
        /// ECRepositoryPlugins.xml file is used to generate a list of connection types.
        /// If the pluginID is present the values for serverName and repositoryName will be checked
        /// to get a Repository Identifier.  If the processing them results in a non-null 
        /// repositoryIdentifier the value pluginID will be replaced by the pluginID properly
        /// associated with the Repository Identifier.
        /// After obtaining the plugin ID, this method attempts to open the connection.  If the connection
        /// fails to open the form presents with the values in place in an attempt to permit the
        /// user to fix the error.  The following messages are all handled in this fashion.
        ///     ProviderNotFoundException
        ///     ConnectionInfoInvalidException
        ///     AccessDeniedException
        ///     WsgNameInvalidException
        ///</remarks>
        /// <param name="pluginID">The ID of the plugin to open the connection with.</param>
        /// <param name="bAllowProviderChange">If false, the user is only allowed to connect with providers of type
        /// pluginID.  Specify true to allow the user to change the type of repository.</param>
        /// <param name="location">The server name.  On Windows, if the repository type is CPD and the information
        /// is not adequate for locating the appropriate server, this field is used by the dialog to generate
        /// a window to allow the user to pick a server.  If the connectionInfo is null, this value is
        /// used along with the pluginID to create the ConnectionInfo parameter which is then used to
        /// open the connection.</param>
        /// <param name="connectionInfo">An instance of ConnectionInfo that is used to open the connection.  If this
        /// is present it takes prescident over the serverName and pluginID parameters.</param>
        /// <param name="attemptOpenBeforeDialog">If <code>connectionInfo</code> is not <code>null</code> then the
        /// open operation will be attempted before the prompt is diplayed.
        /// </param>
        /// <param name="bAllowRepositoryChange">If false, the user is only allowed to connect to the repostiory specified by the
        /// <code>connectionInfo</code></param>
        /// <returns>An opened connection, or <code>null</code> if not successful.</returns>
        public RepositoryConnection Open (string pluginID, bool bAllowProviderChange, string location, ConnectionInfo connectionInfo, 
                        bool attemptOpenBeforeDialog, bool bAllowRepositoryChange)
            {
            // Retry loop. The dialog is built once and reused on each pass, so the user's entries
            // survive a failed attempt. A null return means the user cancelled the dialog.
            OpenRepositoryForm          form = null;
            RepositoryConnectionService serviceConnections = RepositoryConnectionServiceFactory.GetService();
            System.Windows.Forms.Cursor oldCursor = Cursor.Current;
            RepositoryConnection        repositoryResult = null;
            // Set after a ProviderNotFoundException so that, if the form still has to be built,
            // the location is not rewritten through GetIdentifier again.
            bool bLookupServer = false;

            // loop until the user cancels or we make the connection
            while (true)
                {
                try
                    {
                    /*--------------------------------------------------------------------------------------+
                    | There are two paths that we can take here.  One, if the caller has supplied a
                    | fully populated connectionInfo object, then we will attempt to open the connection
                    | with it as the first thing we do.  If that fails we fall through to an attempt
                    | to display the user interface and letting them choose alternates.  This is implimented
                    | by attemptOpenBeforeDialog
                    | 
                    | The second option is to prompt the user first (if there is no user interface
                    | then never).  The user can then change the pluginId if they desire,
                    | and then attempt to open again.  If pluginId is not passed, then the list
                    | of pluginId's is drawn from the ECRepositoryPlugins.xml file.
                    +--------------------------------------------------------------------------------------*/
                    if (!attemptOpenBeforeDialog || connectionInfo == null)
                        {
                        //*--------------------------------------------------------------------------------------+
                        // If the dialog is supressed, then simply skip this step.  If supressed the the
                        // connection must be created before hand.  The requirement that all parameters
                        // be specified is checked later.
                        //+--------------------------------------------------------------------------------------*/
                        if (!SuppressGui)
                            {
                            if (form == null)
                                {
                                // Replaces location with the identifier's location when the
                                // service can resolve one. The form is built only once, so this
                                // runs at most once.
                                if (null != pluginID)
                                    {
                                    if (null != location)
                                        {
                                        if (!bLookupServer)
                                            {
                                            RepositoryIdentifier id = serviceConnections.GetIdentifier(Session, pluginID, location, m_extendedParameters);
                                            if (null != id)
                                                location = id.Location;
                                            }
                                        }
                                    }
                                form = new OpenRepositoryForm (pluginID, location, connectionInfo, bAllowProviderChange, Session, bAllowRepositoryChange, m_extendedParameters);
                                }

                            // Apply the settings from this control and display the dialog.
                            form.DisplayWorkingDirectoryLocations = DisplayWorkingDirectoryLocations;
                            form.StartPosition = FormStartPosition.CenterScreen;

                            // Any result other than OK counts as a cancel, and the method then
                            // returns null without opening anything.
                            if (DialogResult.OK != form.ShowDialog ())
                                return null;

                            // Extract values from the dialog.
                            pluginID = form.PluginIdentifier.ECPluginID;
                            connectionInfo  = form.ConnectionInfo;
                            location = form.RepositoryLocation;
                            }
                        }
                    else
                        {
                        attemptOpenBeforeDialog = false;
                        }

                    // Now that we have what we have there has to be a pluginId
                    if (null == pluginID)
                        throw new Exception (LocalizedStrings.LoginMissingServerType);

                    /*--------------------------------------------------------------------------------------+
                    | Open the connection.
                    +--------------------------------------------------------------------------------------*/
                    Cursor.Current = Cursors.WaitCursor;
                    if (!SuppressGui)
                        Bentley.UI.Controls.WinForms.WaitForm.ShowForm (LocalizedStrings.WaitDialog_Title, LocalizedStrings.WaitDialog_Label);
                        // If this throws, the wait form and cursor are restored in the catch block
                        // rather than here.
                        repositoryResult = serviceConnections.Open (Session, pluginID, location, connectionInfo, m_extendedParameters);
                    if (!SuppressGui)
                        Bentley.UI.Controls.WinForms.WaitForm.CloseForm ();
                    Cursor.Current = oldCursor;

                    // Runs after the open succeeds. If it throws, the catch closes the connection
                    // just opened and then retries or rethrows.
                    CheckAndCreateWorkingDirectory (repositoryResult);
                    return repositoryResult;
                    }
                catch(Exception ex)
                    {
                    // Closes any connection left open by a failed working-directory step, so a
                    // retry never leaks it.
                    if (null != repositoryResult)
                        serviceConnections.Close (repositoryResult, m_extendedParameters);

                    repositoryResult = null;
                    if (SuppressGui)
                        throw;
                    /*--------------------------------------------------------------------------------------+
                    | Failed to open the connection.  Display whatever the error is, return to the dialog,
                    | letting the user fix any issue.
                    +--------------------------------------------------------------------------------------*/
                    Bentley.UI.Controls.WinForms.WaitForm.CloseForm ();
                    Cursor.Current = oldCursor;

                    // access denied is a special case.  It's almost certainly the result of a password that we cannot do anything about
                    // anyway, so don't even confuse the user with a screen that they can'f fix.
                    if (!(ex is AccessDeniedException ) || form != null)
                        {
                        RightToLeftAwareMessageBox.Show (ex.Message, LocalizedStrings.ErrorBoxTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        if (ex is ProviderNotFoundException)
                            {
                            // After a missing provider, a form built later skips identifier
                            // lookup. Without both kinds of change allowed, the user cannot fix
                            // the provider, so the error is rethrown.
                            bLookupServer = true;

                            // If we are not allowing repository change or provider change then simply rethrow.  This will usually 
                            // result in the only option presented to the user being "O"kay.                                             
                            if (!bAllowProviderChange || !bAllowRepositoryChange)
                                throw;
                            }
                        }

                    // If we are not allowing repository change or provider change then simply rethrow.  This will usually 
                    // result in the only option presented to the user being "O"kay.                                             
                    if (!bAllowRepositoryChange && !bAllowProviderChange && !(ex is AccessDeniedException))
                        throw;

                    continue;
                    }
                }
            }

        /// <summary>
        /// Close all open connections.
        /// </summary>
        public bool Close ()
            {
            RepositoryConnectionService serviceRepies = RepositoryConnectionServiceFactory.GetService();

            System.Collections.Generic.ICollection<RepositoryConnection> connections = serviceRepies.GetOpenConnections (Session, m_extendedParameters);
            foreach (RepositoryConnection connection in connections)
                {
                RepositoryConnectionServicePolicy policy = serviceRepies.GetRepositoryPolicy (connection.RepositoryIdentifier, m_extendedParameters, RepositoryConnectionServicePolicy.PolicyAssertionNames.Openable);
                if (policy.Openable.Supported)
                    Close (connection, false);
                }

            return true;
            }

        /// <summary>
        /// Attempts to close the connection.
        /// </summary>
        /// <param name="repository">The connection to close.</param>
        public bool Close (RepositoryConnection repository)
            {
            return this.Close (repository, true);
            }

        /// <summary>
        /// Attempts to close the connection.
        /// </summary>
        /// <param name="repository">The connection to close.</param>
        /// <param name="bConfirm">If <code>true</code>, then the user is prompted to verify that they wish to
        /// close the connection.</param>
        public bool Close (RepositoryConnection repository, bool bConfirm)
            {
            DialogResult result = DialogResult.Yes;

            // Confirmation is skipped in headless mode, so bConfirm has no effect when SuppressGui
            // is set.
            if (bConfirm && !SuppressGui)
                result = RightToLeftAwareMessageBox.Show (LocalizedStrings.LogoutConfirmLogout, LocalizedStrings.LogoutConfirmLogoutTitle, MessageBoxButtons.YesNo, MessageBoxIcon.None);

            if (DialogResult.Yes == result)
                {
                RepositoryConnectionService serviceConnections = RepositoryConnectionServiceFactory.GetService();

                try
                    {
                    serviceConnections.Close (repository, m_extendedParameters);
                    return true;
                    }
                catch (Exception eError)
                    {
                    // With a user interface, a failed close shows a message and returns false.
                    // Without one, the exception propagates.
                    if (!SuppressGui)
                        /*--------------------------------------------------------------------------------------+
                        | We failed to close the connection.  Display the error to the user.                                                                  
                        +--------------------------------------------------------------------------------------*/
                        RightToLeftAwareMessageBox.Show(eError.Message, LocalizedStrings.ErrorBoxTitle);
                    else
                        throw;
                    }
                }

            return false;
            }

        /// <summary>
        /// Gets the IExtendedParameters
        /// </summary>
        public IExtendedParameters ExtendedParameters 
            {
            get 
                {
                if (m_extendedParameters == null)
                    m_extendedParameters = Bentley.Collections.ExtendedParameters.Create();
                return m_extendedParameters; 
                }
            }
        }
    }


namespace Bentley.EC.Controls
    {
    /*--------------------------------------------------------------------------------------**/
    /// <summary>
    /// Base event class for the open repository control events.
    /// </summary>
    /*+===============+===============+===============+===============+===============+======*/
    public abstract class OpenRepositoryControlEvent : Bentley.ECSystem.Extensibility.ECEvent
    {
        /// <summary>
        /// The application for which this is an event.
        /// </summary>
        public static readonly string APPLICATION = "Bentley.EC.Controls.OpenRepositoryControlEvent";

        private Bentley.ECSystem.Session.ECSession m_session;
        private string m_authProvID;

        protected OpenRepositoryControlEvent (Bentley.ECSystem.Session.ECSession session, string authProviderID)
            {
            if (null == session)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply( new System.ArgumentNullException("session") );
                }
            if ( null == authProviderID )
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply( new System.ArgumentNullException("authProviderID") );
                }

            m_session = session;
            m_authProvID = authProviderID;
            }

        public override string Application
            {
            get
                {
                return APPLICATION;
                }
            }

        public Bentley.ECSystem.Session.ECSession Session
            {
            get
                {
                return m_session;
                }
            }

        public string AuthenticationProviderID
            {
            get 
                { 
                return m_authProvID; 
                }
            }

    }
    
    /// <summary>
    /// Event code 8. A plug-in adds its fields to Control. Connection, when not null, is an
    /// existing connection to render as not selectable.
    /// </summary>
    public class ConnectionInfoRenderEvent : OpenRepositoryControlEvent
        {
        public const int EVENTCODE = 8;
        public override int EventCode { get { return EVENTCODE; } }

        private Bentley.ECSystem.Repository.ConnectionFormatInfo m_connectionFormat;
        private System.Windows.Forms.Control m_control;
        private Bentley.ECSystem.Repository.ConnectionInfo m_connection;
        private bool m_allowRepChange;

        /// <summary>
        /// Get an instance of ConnectionFormatInfo that specifies the controls to display in the dialog
        /// box.
        /// </summary>
        public Bentley.ECSystem.Repository.ConnectionFormatInfo ConnectionFormat { get { return m_connectionFormat; } }

        /// <summary>
        /// The control into which to add fields.
        /// </summary>
        public System.Windows.Forms.Control Control { get { return m_control; } set { m_control = value; } }

        /// <summary>
        /// If not <code>null</code>, this is an existing connection that the provider should render as readonly
        /// (or not if the provider is able) and in a manner that is not selectable.
        /// </summary>
        public Bentley.ECSystem.Repository.ConnectionInfo Connection { get { return m_connection; } }

        public bool AllowRepositoryChange { get { return m_allowRepChange; } }

        /// <summary>
        /// Initializes an instance of the <code>ConnectionInfoRenderEvent</code>
        /// </summary>
        public ConnectionInfoRenderEvent (Bentley.ECSystem.Session.ECSession session, string authenticationProviderID, Bentley.ECSystem.Repository.ConnectionFormatInfo format, Bentley.ECSystem.Repository.ConnectionInfo connection, bool allowRepositoryChange)
            : base(session, authenticationProviderID)
            {
            if ( format == null )
                throw Bentley.Exceptions.ThrowingPolicy.Apply ( new System.ArgumentNullException ( "format" ) );
            m_connectionFormat = format;
            m_connection = connection;
            m_allowRepChange = allowRepositoryChange;
            }
        }


    /// <summary>
    /// This event allows an authentication plug in to specify a control to populate
    /// a settings page with a URL and type field.
    /// </summary>
    public class ConnectionInfoFieldRenderEvent : OpenRepositoryControlEvent
        {
        public const int EVENTCODE = 9;
        public override int EventCode { get { return EVENTCODE; } }

        private Bentley.ECSystem.Repository.ConnectionFormatFieldInfo m_connectionFormat;

        /// <summary>
        /// Get an instance of ConnectionFormatFieldInfo that specifies the controls to display in the dialog
        /// box.
        /// </summary>
        public Bentley.ECSystem.Repository.ConnectionFormatFieldInfo ConnectionFormat { get { return m_connectionFormat; } }

        /// <summary>
        /// Initializes an instance of the <code>ConnectionInfoFieldRenderEvent</code>
        /// </summary>
        public ConnectionInfoFieldRenderEvent (Bentley.ECSystem.Session.ECSession session, string authenticationProviderID, Bentley.ECSystem.Repository.ConnectionFormatFieldInfo format)
            : base(session, authenticationProviderID)
            {
            if ( format == null )
                throw Bentley.Exceptions.ThrowingPolicy.Apply ( new System.ArgumentNullException ( "format" ) );
            m_connectionFormat = format;
            }
        }


    /// <summary>
    /// This event allows an authentication plug in to extract information from a control.
    /// </summary>
    public class RetrieveConnectionFieldInfoFromControlEvent : OpenRepositoryControlEvent
        {
        public const int EVENTCODE = 10;
        public override int EventCode { get { return EVENTCODE; } }

        private System.Windows.Forms.Control m_control;
        private Bentley.ECSystem.Repository.ConnectionFieldInfo m_connection;

        /// <summary>
        /// Starts out null, because the constructor ignores its connection argument. The handler is
        /// expected to set it.
        /// </summary>
        public Bentley.ECSystem.Repository.ConnectionFieldInfo ConnectionFormat { get { return m_connection; } set { m_connection = value; } }
        public System.Windows.Forms.Control Control { get { return m_control; } }

        /// <summary>
        /// Initializes an instance of <code>RetrieveConnectionFieldInfoFromControlEvent</code>
        /// </summary>
        public RetrieveConnectionFieldInfoFromControlEvent (Bentley.ECSystem.Session.ECSession session, string authenticationProviderID, System.Windows.Forms.Control control, Bentley.ECSystem.Repository.ConnectionFieldInfo connection)
            : base(session, authenticationProviderID)
            {
            if (control == null)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("control"));
            m_control = control;
            m_connection = null;
            }
        }


    /// <summary>
    /// This event allows an authentication plug in to extract information from a control.
    /// </summary>
    public class RetrieveConnectionInfoEvent : OpenRepositoryControlEvent
        {
        public const int EVENTCODE = 11;
        public override int EventCode { get { return EVENTCODE; } }

        private System.Windows.Forms.Control m_control;
        private Bentley.ECSystem.Repository.ConnectionInfo m_connection;

        /// <summary>
        /// Starts out null, because the constructor ignores connectionInfo. Unlike its siblings,
        /// this constructor also accepts a null control.
        /// </summary>
        public Bentley.ECSystem.Repository.ConnectionInfo ConnectionInfo { get { return m_connection; } set { m_connection = value; } }
        public System.Windows.Forms.Control Control { get { return m_control; } }

        /// <summary>
        /// Initializes an instance of <code>RetrieveConnectionInfoEvent</code>
        /// </summary>
        public RetrieveConnectionInfoEvent ( Bentley.ECSystem.Session.ECSession session, string authenticationProviderID, System.Windows.Forms.Control control, Bentley.ECSystem.Repository.ConnectionInfo connectionInfo)
            : base(session, authenticationProviderID)
            {
            m_control = control;
            m_connection = null;
            }
        }


    /// <summary>
    /// This event is issued when the <code>OpenRepositoryControl</code> wants to validate the
    /// contents of a field.  If <code>Validated</code> is <code>true</code> the field has been
    /// validated by a plug in already and should not be processed by the caller.
    /// <code>InvalidValue</code> should be set to <code>true</code> if the field is invalid.
    /// </summary>
    public class ValidateFieldEvent : OpenRepositoryControlEvent
        {
        public const int EVENTCODE = 12;
        public override int EventCode { get { return EVENTCODE; } }

        private System.Windows.Forms.Control m_control;
        private bool m_invalidValue;
        private bool m_validated;

        public ValidateFieldEvent (Bentley.ECSystem.Session.ECSession session, string authenticationProviderId, System.Windows.Forms.Control control)
            : base(session, authenticationProviderId)
            {
            if (control == null)
                throw Bentley.Exceptions.ThrowingPolicy.Apply ( new System.ArgumentNullException ( "control" ) );
            m_control = control;
            }

        /// <summary>
        /// Set to <code>true</code> if the field or contents of the control are invalid.
        /// This requires that <code>Validated</code> also be <code>true</code>.
        /// </summary>
        public bool IsInvalidValue { get { return m_invalidValue; } set { m_invalidValue = value; } }

        /// <summary>
        /// IsInvalidValue only has meaning when this is also true. A caller should skip its own
        /// validation once a plug-in sets it.
        /// </summary>
        public bool Validated { get { return m_validated; } set { m_validated = value; } }

        public System.Windows.Forms.Control Control { get { return m_control; } }
        }


    /// <summary>
    /// This event is issued when the user requests that a file that contains a connection
    /// be opened.
    /// </summary>
    public class OpenRepositoryOpenFileEvent : OpenRepositoryControlEvent
        {
        public const int EVENTCODE = 13;
        public override int EventCode { get { return EVENTCODE; } }

        private bool m_handled;
        private string m_location;
        private string m_fileFilter = String.Empty;

        public OpenRepositoryOpenFileEvent (Bentley.ECSystem.Session.ECSession session, string authenticationProviderId, string fileFilter)
            : base (session, authenticationProviderId)
            {
            m_fileFilter = fileFilter;
            }

        /// <summary>
        /// The name of the file that was opened.
        /// </summary>
        public string Location { get { return m_location; } set { m_location = value; } }

        public string FileFilter { get { return m_fileFilter; } }
        /// <summary>
        /// Set by a handler that opened the file itself, with Location holding the result.
        /// </summary>
        public bool Handled { get { return m_handled; } set { m_handled = value; } }
        }
    }
