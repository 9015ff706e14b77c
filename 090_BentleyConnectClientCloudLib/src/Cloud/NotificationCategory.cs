using System;

#region Using directives

#endregion Using directives
namespace Bentley.Connect.Client.CloudLib.Cloud
{
    /// <summary>
    /// One notification category. The _localized fields hold text for the culture given in Culture,
    /// and TopicID stays a string rather than a parsed GUID.
    /// </summary>
    public class NotificationCategory
    {
        /// <summary>
        /// Display title for notification localized for culture
        /// </summary>
        public string TopicName_localized { get; set; }
        /// <summary>
        /// Sub-Title for notification UI giving more details 
        /// about the type of notifiocations within the category.
        /// </summary>
        public string TopicDescription_localized { get; set; }
        /// <summary>
        /// String containg category identifier GUID
        /// </summary>
        public string TopicID { get; set; }
        /// <summary>
        /// IETP 3166 culture code
        /// </summary>
        public string Culture { get; set; }
    }

}
