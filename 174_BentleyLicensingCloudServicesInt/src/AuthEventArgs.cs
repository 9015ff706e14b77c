using System;
using System.IdentityModel.Tokens;

namespace Bentley.Licensing.CloudServices.Interfaces
{
    /// <summary>
    /// AuthEventArgs carries one of the four event codes together with free-form text, and both
    /// properties stay settable after the event is raised.
    /// </summary>
    public class AuthEventArgs : EventArgs
    {
        // types of events
        public const int APP_STARTUP = 1;
        /// <summary>
        /// The event codes are plain integers rather than an enum, so EventId can hold any value
        /// and handlers should ignore codes they do not recognise.
        /// </summary>
        public const int APP_SHUTDOWN = 2;
        public const int LOGIN = 3;
        public const int LOGOUT = 4;

        /// <summary>
        /// Use this constructor to create a new event.
        /// </summary>
        /// <param name="id">The type of event.</param>
        /// <param name="data">Data on the event.</param>
        public AuthEventArgs(int id, string data)
        {
            // The constructor does no checking, so data may be null and id need not match one of
            // the constants above.
            EventId = id;
            EventData = data;
        }

        /// <summary>
        /// Type of event being passed
        /// </summary>
        public int EventId { get; set; }

        /// <summary>
        /// Event details.
        /// </summary>
        public string EventData { get; set; }
    }
}
