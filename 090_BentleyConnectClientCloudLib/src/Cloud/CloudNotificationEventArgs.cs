/*
 * Event data holding a notification's title and message, both assigned by the constructor.
 */
using System;

namespace Bentley.Connect.Client.CloudLib.Cloud
    {
    public class CloudNotificationEventArgs : System.EventArgs
        {
        public CloudNotificationEventArgs(String title, String message)
            {
            this.Title = title;
            this.Message = message;
            }

        /// <summary>
        /// Internal setters mean only this assembly can change them afterwards.
        /// </summary>
        public String Title { get; internal set; }
        public String Message { get; internal set; }
        }
    }
