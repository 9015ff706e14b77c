/*
 * Defines the integer error codes of the CONNECT Client API and an exception that carries one of
 * them. Every constructor of the exception leads into the three-argument one, which sets Code.
 * Serialization writes Code under the name "Code" next to the base exception data, and reading the
 * exception back restores it. Message is rebuilt from Code through the localized resources, so any
 * text given at construction can be read only through Detail.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Connect.Client.API;

namespace Bentley.Connect.Client.API
{
    /// <summary>
    /// The several codes representing an error status.
    /// </summary>
    public class ConnectClientAPIErrorCode
    {
        /// <summary>
        /// operation succeeded with no error
        /// </summary>
        public const int ERROR_SUCCESS = 0;

        /// <summary>
        /// User already logged in
        /// </summary>
        public const int USER_ALREADY_LOGGED_IN = 10001;

        /// <summary>
        /// User not logged in
        /// </summary>
        public const int USER_NOT_LOGGED_IN = 10002;

        /// <summary>
        /// Folder Not Found Exception
        /// </summary>
        public const int FOLDER_NOT_FOUND = 10003;

        /// <summary>
        /// Cannot Find Client Software
        /// </summary>
        public const int CLIENT_NOT_INSTALLED = 10004;

        /// <summary>
        /// CONNECT Client Not Running
        /// </summary>
        public const int CLIENT_NOT_RUNNING = 10005;

        /// <summary>
        /// The eula has not been accepted
        /// </summary>
        public const int USER_EULA_NOT_ACCEPTED = 10006;
        
        /// <summary>
        /// Unable to start CONNECT Client
        /// </summary>
        public const int UNABLE_TO_START_APP = 10007;

        /// <summary>
        /// API not supported or obsolete
        /// </summary>
        public const int API_OBSOLETE = 10008;

        /// <summary>
        /// Unhandled exception
        /// </summary>
        public const int UNHANDLED_EXCEPTION = 10009;

        /// <summary>
        /// Service Unavailable
        /// </summary>
        public const int SERVICE_UNAVAILABLE = 10010;

        /// <summary>
        /// User not affiliated
        /// </summary>
        public const int USER_NOT_AFFILIATED = 10011;
        
        /// <summary>
        /// The PrefSync plugin is not found
        /// </summary>
        public const int PREFSYNC_PLUGIN_NOT_FOUND = 11001;

        /// <summary>
        /// The application is not registered
        /// </summary>
        public const int PREFSYNC_APP_NOT_REGISTERED = 11002;

    }

    /// <summary>
    /// Connect Client API exceptions
    /// </summary>
    [ComVisible( true )]
    [Guid( "2D4CFF00-8386-450A-99D0-8B364EE6D96E" )]
    [ClassInterface( ClassInterfaceType.None )]
    [ProgId( "API.ConnectClientAPIException" )]
    [Serializable]
    public class ConnectClientAPIException : System.Exception, IConnectException
    {
        /// <summary>
        /// Settable after construction, and Message follows whatever value it holds when it is
        /// read.
        /// </summary>
        public int Code { get; set; }

        protected ConnectClientAPIException() : this( ConnectClientAPIErrorCode.ERROR_SUCCESS , null )
        {
        }

        public ConnectClientAPIException(string message) : this( ConnectClientAPIErrorCode.ERROR_SUCCESS , message)
        {
        }

        /// <summary>
        /// Copies the message and the inner exception of the given exception rather than keeping
        /// that exception as the inner one, and the code ends up as ERROR_SUCCESS; a null argument
        /// throws before any base constructor runs.
        /// </summary>
        public ConnectClientAPIException(Exception exception) : this(exception.Message, exception.InnerException )
        {
        }

        /// <summary>
        /// With no message passed, Detail returns the base class's default text.
        /// </summary>
        public ConnectClientAPIException(int code) : this( code , null , null )
        {
        }

        public ConnectClientAPIException(int code , string message ) : this( code , message , null )
        {
        }

        public ConnectClientAPIException( string message , Exception inner ) : this( ConnectClientAPIErrorCode.ERROR_SUCCESS , message , inner )
        {
        }

        /// <summary>
        /// Every other constructor ends here, so this is the one place where Code is assigned.
        /// </summary>
        public ConnectClientAPIException( int code, string message , Exception innerException ) : base( message , innerException )
        {
            Code = code;
        }

        public int GetErrorCode()
        {
            return Code;
        }

        /// <summary>
        /// Scans all serialized entries for one named "Code"; if there is none, Code stays 0
        /// (ERROR_SUCCESS).
        /// </summary>
        protected ConnectClientAPIException( System.Runtime.Serialization.SerializationInfo info , System.Runtime.Serialization.StreamingContext context ) : base( info , context )
        {
            foreach ( System.Runtime.Serialization.SerializationEntry entry in info )
            {
                // Convert.ToInt32 accepts the boxed int written by GetObjectData as well as other
                // convertible numeric forms.
                if ( entry.Name == "Code" )
                    Code = Convert.ToInt32( entry.Value );
            }
        }

        public override void GetObjectData( System.Runtime.Serialization.SerializationInfo info , System.Runtime.Serialization.StreamingContext context )
        {
            base.GetObjectData( info , context );
            // The name must match the one the deserializing constructor looks for, or Code is lost
            // on a round trip.
            info.AddValue( "Code" , Code );
        }

        /// <summary>
        /// Ignores the constructor's message text: new ConnectClientAPIException(10005, "pipe
        /// closed").Message gives the CLIENT_NOT_RUNNING resource text, and Detail gives "pipe
        /// closed".
        /// </summary>
        public override string Message
        {
            get
            {
                // Case labels are the literal values of the ConnectClientAPIErrorCode constants,
                // so a new constant also needs its own case here.
                switch ( Code )
                {
                    case 10001:
                        return Properties.Resources.USER_ALREADY_LOGGED_IN;
                    case 10002:
                        return Properties.Resources.USER_NOT_LOGGED_IN;
                    case 10003:
                        return Properties.Resources.FOLDER_NOT_FOUND;
                    case 10004:
                        return Properties.Resources.CLIENT_NOT_INSTALLED;
                    case 10005:
                        return Properties.Resources.CLIENT_NOT_RUNNING;
                    case 10006:
                        return Properties.Resources.USER_EULA_NOT_ACCEPTED;
                    case 10007:
                        return Properties.Resources.UNABLE_TO_START_APP;
                    case 10008:
                        return Properties.Resources.API_OBSOLETE;
                    case 10009:
                        return Properties.Resources.UNHANDLED_EXCEPTION;
                    case 10010:
                        return Properties.Resources.SERVICE_UNAVAILABLE;
                    // The two PrefSync codes map to resources named APP_NOT_REGISTERED and
                    // PLUGIN_NOT_FOUND, not to names that match their constants.
                    case 11002:
                        return Properties.Resources.APP_NOT_REGISTERED;
                    case 11001:
                        return Properties.Resources.PLUGIN_NOT_FOUND;
                    case 10011:
                        return Properties.Resources.USER_NOT_AFFILIATED;
                }

                // Reached for ERROR_SUCCESS (0) and for any code with no case, so an exception
                // built with only a message still reports the unknown-error text.
                return Properties.Resources.UNKNOWN_ERROR;
            }
        }

        public string Detail
        {
            // Exposes the text passed at construction, which the Message override hides.
            get { return base.Message; }
        }
        
        public string GetTest()
        {
            // Returns the FOLDER_NOT_FOUND text whatever the value of Code.
            return Properties.Resources.FOLDER_NOT_FOUND;
        }
    }
}
