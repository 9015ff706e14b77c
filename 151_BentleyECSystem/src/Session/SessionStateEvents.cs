using System;
using System.Runtime.Serialization;
using Bentley.ECSystem.Extensibility;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Session
    {
    /// <summary>
    /// Abstract base class for Session Related events.
    /// </summary>
    [DataContract]
    public abstract class SessionEvent : ECEvent
        {
        /// <summary>
        /// String constant that uniquely identifies this application area.
        /// </summary>
        [CLSCompliant(false)]
        public static readonly string APPLICATION = "Bentley.ECSystem.Session.SessionEvent";

        /// <summary>
        /// The session is required when the event is built, though a derived class may replace it
        /// later through the protected setter.
        /// </summary>
        private ECSession m_session;

        /// <summary>
        /// Creates a new instance of the session event class for the session provided.
        /// </summary>
        /// <param name="session">The session.</param>
        protected SessionEvent(ECSession session)
            {
            // Every session event must carry a session; handlers can read Session without checking
            // it for null unless a derived class clears it.
            if (null == session) throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            m_session = session;
            }

        /// <summary>
        /// Gets the name of the application area for this event.
        /// </summary>
        public override string Application
            {
            // All session events share one application area and are told apart only by EventCode:
            // created 0, expired-pre 1, closing 2.
            get { return APPLICATION; }
            }

        /// <summary>
        /// Gets or sets the session.
        /// </summary>
        /// <value>The session.</value>
        public ECSession Session
            {
            get { return m_session; }
            protected set { m_session = value; }
            }
        }

    /// <summary>
    /// Event raised when a session has been created.
    /// </summary>
    [DataContract]
    public class SessionCreatedEvent : SessionEvent
        {
        /// <summary>
        /// Constant code that uniquely identifies this event within the session app area.
        /// </summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 0;

        /// <summary>
        /// Creates a new instance of the event for the session provided.
        /// </summary>
        /// <param name="session">The session.</param>
        public SessionCreatedEvent(ECSession session)
            : base(session) { }

        /// <summary>
        /// Gets a locally unique code for this <see cref="SessionEvent"/>.
        /// </summary>
        public override int EventCode
            {
            get { return EVENTCODE; }
            }
        }

    /// <summary>
    /// Event raised before a session expires.
    /// </summary>
    [DataContract]
    public class SessionExpiredPreEvent : SessionEvent
        {
        /// <summary>
        /// Constant code that uniquely identifies this event within the session app area.
        /// </summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 1;

        /// <summary>
        /// Creates a new instance of the event for the session provided.
        /// </summary>
        /// <param name="session">The session.</param>
        public SessionExpiredPreEvent(ECSession session)
            : base(session) { }

        /// <summary>
        /// Gets a locally unique code for this <see cref="SessionEvent"/>.
        /// </summary>
        public override int EventCode
            {
            get { return EVENTCODE; }
            }
        }

    /// <summary>
    /// Event raised when a session is closing.
    /// </summary>
    [DataContract]
    public class SessionClosingEvent : SessionEvent
        {
        /// <summary>
        /// Constant code that uniquely identifies this event within the session app area.
        /// </summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 2;

        /// <summary>
        /// Creates a new instance of the event for the session provided.
        /// </summary>
        /// <param name="session">The session.</param>
        public SessionClosingEvent(ECSession session)
            : base(session) { }

        /// <summary>
        /// Gets a locally unique code for this <see cref="SessionEvent"/>.
        /// </summary>
        public override int EventCode
            {
            get { return EVENTCODE; }
            }
        }
    }
