using System;
using System.Runtime.InteropServices;
using Bentley.Connect.Client.API.V2.Interface;

namespace Bentley.Connect.Client.API.V2
{
    /// <summary>
    /// COM-visible notification. The Guid and ProgId are the COM identity that clients bind to, so
    /// changing either breaks existing registrations. ClassInterfaceType.None exposes only the
    /// members of INotification.
    /// </summary>
    [ComVisible(true)]
    [Guid("3D58B14A-37E8-4053-AC03-F76568D57D26")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("API.V2.Notification")]
    public class Notification : Bentley.Connect.Client.API.V2.Interface.INotification
    {

        /// <summary>
        /// Notification Message Id
        /// </summary>
        public string MessageId { get; set; }

        /// <summary>
        /// Notification Message Content
        /// </summary>
        public string MessageContent { get; set; }

        /// <summary>
        /// Notification Created Date
        /// </summary>
        public string CreatedDate { get; set; }

        /// <summary>
        /// Notification IsRead flag
        /// </summary>
        public bool IsRead { get; set; }

        ///<summary>
        ///Subject
        ///</summary>
        public string Subject { get; set; }

        /// <summary>
        /// Notification Topic Name
        /// </summary>
        public string TopicName { get; set; }

        /// <summary>
        /// Redirect URL
        /// </summary>
        public string Url { get; set; }
    }
}
