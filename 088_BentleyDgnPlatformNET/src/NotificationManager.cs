using System.Linq;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    ///  Data structure to hold the Notification message details.
    /// </summary>
    public class NotifyMessageDetails
        {
        /// <summary>
        /// Fields are plain storage; nothing is validated, so null messages and any enum value pass
        /// straight through to the administrator.
        /// </summary>
        private OutputMessagePriority m_priority;
        private OutputMessageAlert m_openAlert;
        private NotifyTextAttributes m_msgAttributes;
        private string m_briefMsg;
        private string m_detailedMsg;

        /// <summary>
        /// Creates data structure NotifyMessageDetails to hold notification details 
        /// </summary>
        public NotifyMessageDetails (OutputMessagePriority priority, string briefMessage, string detailedMessage, NotifyTextAttributes messageAttributes, OutputMessageAlert openAlert)
            {
            m_priority = priority;
            m_openAlert = openAlert;
            m_msgAttributes = messageAttributes;
            m_briefMsg = briefMessage;
            m_detailedMsg = detailedMessage;
            }

        /// <summary>
        ///  Priority Level of the message
        /// </summary>        
        public OutputMessagePriority Priority
            {
            get { return m_priority; }
            set { m_priority = value; }
            }
        /// <summary>
        ///  Method of notification ( Popup, Status bar, Message Center)
        /// </summary>        
        public OutputMessageAlert OpenAlert
            {
            get { return m_openAlert; }
            set { m_openAlert = value; }
            }

        /// <summary>
        ///  Formatting of notification message ( bold, highlight etc )
        /// </summary>        
        public NotifyTextAttributes MessageAttributes
            {
            get { return m_msgAttributes; }
            set { m_msgAttributes = value; }
            }
        /// <summary>
        ///  Brief notification message
        /// </summary>        
        public string BriefMessage
            {
            get { return m_briefMsg; }
            set { m_briefMsg = value; }
            }
        /// <summary>
        ///  Detailed notification message
        /// </summary>        
        public string DetailedMessage
            {
            get { return m_detailedMsg; }
            set { m_detailedMsg = value; }
            }
        };

    /// <summary>
    ///  As part of the new Notification framework inorder to offer unified seamless notification user interface, DgnPlatformNET classes can no longer show notification popup messagebox, bring up
    ///  message center weindow or flash notification messages on the status bar. These functions will be deferred back to the wrapper layer independent codes. The new Notification framework 
    ///  therefore requires the host codes to furnish an implentation of the NotificationAdministrator class.
    ///  There are three methods for the host to take in a message for notification -
    ///  (1) void OutputMessage(NotifyMessageDetails notification) : This method is to push message to the message center and/or to status bar
    ///  (2) MessageBoxValue OpenMessageBox ( MessageBoxType boxType ,    string message, MessageBoxIconType iconType); This method is to bring up a popup messagebox with buttons
    ///  depending on the ownerType
    ///  (3) void OutputPrompt(string prompt); This method is to push prompt message to the status bar
    /// </summary>
    public class NotificationManager
        {
        /// <summary>
        ///  MessageBox Types as Defined in Common Controls (.NET and WPF)
        /// </summary>       
        public enum MessageBoxType
            {
            /// <summary>
            /// Values are negative and non-contiguous, so they cannot be used as array indexes or
            /// iterated as a range.
            /// </summary>
            None = 0, // MessageBoxButtons.NONE

            OkCancel = -13, // MessageBoxButtons.OKCANCEL ( -13 )

            Ok = -97, // MessageBoxButtons.OK ( -97 )

            LargeOk = -119, // MessageBoxButtons.LARGE_OK ( -119 )

            MediumAlert = -112, // MessageBoxButtons.MEDIUM_ALERT ( -112 )

            YesNoCancel = -113, // MessageBoxButtons.YESNOCANCEL ( -113 )

            YesNo = -121, // MessageBoxButtons.YESNO ( -121 )
            };

        /// <summary>
        ///  MessageBox Value as Defined in Common Controls (.NET and WPF)
        /// </summary>   
        public enum MessageBoxValue
            {           
            /// <summary>
            /// Unlike MessageBoxType, these values run from zero upward in declaration order, so
            /// inserting a member shifts every later value.
            /// </summary>
            None = 0,       // MessageBoxResult.NONE
     
            Apply,          // MessageBoxResult.APPLY
     
            Reset,          // MessageBoxResult.RESET

            Ok,             // MessageBoxResult.OK

            Cancel,         // MessageBoxResult.CANCEL

            Default,        // MessageBoxResult.DEFAULT

            Yes,            // MessageBoxResult.YES

            No,             // MessageBoxResult.NO

            Retry,          // MessageBoxResult.RETRY

            Stop,           // MessageBoxResult.STOP

            Help,           // MessageBoxResult.HELP

            YesToAll,       // MessageBoxResult.YESTOALL

            NoToAll         // MessageBoxResult.NOTOALL    
            }; 

        /// <summary>
        ///   MessageBox Icons as Defined in Common Controls (.NET and WPF)
        /// </summary>   
        public enum MessageBoxIconType
            {
            /// <summary>
            /// NoSymbol is zero, so a default-initialized icon type means no icon.
            /// </summary>
            NoSymbol = 0,
            Information,        // MessageBoxIcons.INFORMATION
            Question,           // MessageBoxIcons.QUESTION
            Warning,            // MessageBoxIcons.WARNING
            Critical,           // MessageBoxIcons.CRITICAL
            };

        /// <summary>
        /// Set this property to true before displaying a MessageBox and back to false after closing it. This property is
        /// used to block MicroStation EC commands from starting a new interaction while a MessageBox is still opened.
        /// </summary>
        public static void SetDispatchEvents ([MarshalAs (UnmanagedType.U1)] bool value)
            {
            // Must be set to true before a box opens and back to false after it closes; a missed
            // reset keeps new interactions blocked.
            NotificationManagerNetLib.SetDispatchEvents (value);
            }
    };
    };
