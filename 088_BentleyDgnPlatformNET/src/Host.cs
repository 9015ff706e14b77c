using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Diagnostics.CodeAnalysis;
using Bentley.Exceptions;

using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// This is the equivalent of ECDb DgnPlatformLib::Host
    /// </summary>
    public class Host : DgnHost
        {
        ///<summary>Supply an implementation of NotificationAdministrator to be used by the Host</summary>
        public virtual NotificationAdministrator SupplyNotificationAdministrator()
            {
            // Returning null means the host supplies no administrator; overriders return their own
            // implementation here.
            return null;
            }
        };

    /// <summary>
    /// Interface for the host to implement. Used to output notifications
    /// </summary>
    public abstract class NotificationAdministrator
        {
        ///<summary>Called to output a notification message</summary>
        public virtual StatusInt OutputMessage(NotifyMessageDetails notification)
            {
            // Default reports success without showing anything, so a host that does not override
            // silently drops messages.
            return StatusInt.Success;
            }
        ///<summary>Called to open a message box</summary>
        public virtual NotificationManager.MessageBoxValue OpenMessageBox(NotificationManager.MessageBoxType boxType, string __unnamed001, NotificationManager.MessageBoxIconType iconType)
            {
            // Default answers Ok without showing a box, so callers asking a Yes/No question get Ok
            // back rather than Yes or No.
            return NotificationManager.MessageBoxValue.Ok;
            }
        ///<summary>Called to output a string to the prompt text window</summary>
        public virtual void OutputPrompt(string prompt)
            {
            }
        ///<summary>Called to output an error number.</summary>
        public virtual void OutputErrorNumber(int errorNumber)
            {
            }
        };
    };
