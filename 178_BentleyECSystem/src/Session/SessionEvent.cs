using System;
using System.Runtime.Serialization;
using Bentley.Exceptions;
using Bentley.ECSystem.Extensibility;

namespace Bentley.ECSystem.Session
{
    /// <summary>
    /// A set of events which apply to ECSessions.
    /// These events primarily express lifetime information for sessions.
    /// <seealso cref="SessionCreatedEvent"/>
    /// <seealso cref="SessionExpiredPreEvent"/>
    /// <seealso cref="SessionClosingEvent"/>
    /// </summary>
    [DataContract]
    public abstract class SessionEvent :
        ECEvent
    {
        /// <summary>The application string name for session events.</summary>
        [CLSCompliant(false)]
        public static readonly string APPLICATION = "Bentley.ECSystem.Session.SessionEvent";
        /// <summary>
        /// Never null after construction; only a derived class can replace it through the protected
        /// setter, and that setter does not check for null.
        /// </summary>
        private ECSession m_session;
        /// <summary>
        /// Base constructor for all SessionEvents
        /// </summary>
        /// <param name="session">The ECSession affected by the session processing.</param>
        protected SessionEvent (ECSession session)
        {
            if (session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
            m_session = session;
        }
        /// <summary>
        /// Gets the string name of the application.
        /// </summary>
        public override string Application
        {
            get { return SessionEvent.APPLICATION; }
        }
        /// <summary>
        /// Gets the session to which this event applies.
        /// </summary>
        public ECSession Session
        {
            get { return m_session; }
            // The setter accepts null, unlike the constructor.
            protected set { m_session = value; }
        }
    }

    /// <summary>
    /// This event is fired just after an ECSession has been created for the current process.
    /// <seealso cref="ECEventDispatcher.Dispatch"/>
    /// </summary>
    [DataContract]
    public class SessionCreatedEvent :
        SessionEvent
    {
        /// <summary>The event code for session created events.</summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 0;
        /// <summary>
        /// Gets the event code.
        /// </summary>
        public override int EventCode { get { return EVENTCODE; } }

        /// <summary>
        /// Construct an ECSessionCreatedEvent event.
        /// </summary>
        /// <param name="session">The ECSession object for the event.</param>
        public SessionCreatedEvent (ECSession session)
            : base (session)
        { }
    }

    /// <summary>
    /// This pre-dispatched event indicates that the current ECSession object will soon expire.
    /// <seealso cref="ECEventDispatcher.Dispatch"/>
    /// </summary>
    [DataContract]
    public class SessionExpiredPreEvent :
        SessionEvent
    {
        /// <summary>The event code for session pre-expire events.</summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 1;
        /// <summary>
        /// Gets the event code.
        /// </summary>
        public override int EventCode { get { return EVENTCODE; } }

        /// <summary>
        /// Construct an ECSessionExpirePreEvent event.
        /// </summary>
        /// <param name="session">The ECSession object for the event.</param>
        public SessionExpiredPreEvent (ECSession session)
            : base (session)
        { }
    }

    /// <summary>
    /// This event is fired just before an ECSession is getting closed.
    /// <seealso cref="ECEventDispatcher.Dispatch"/>
    /// </summary>
    [DataContract]
    public class SessionClosingEvent :
        SessionEvent
    {
        /// <summary>The event code for session closing events.</summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 2;
        /// <summary>
        /// Gets the event code.
        /// </summary>
        public override int EventCode { get { return EVENTCODE; } }

        /// <summary>
        /// Construct an ECSessionClosingEvent event.
        /// </summary>
        /// <param name="session">The ECSession object for the event.</param>
        public SessionClosingEvent (ECSession session)
            : base (session)
        { }
    }
}
