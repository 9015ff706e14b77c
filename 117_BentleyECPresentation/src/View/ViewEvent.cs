/*
 * Defines the events that the view service raises. ViewEvent stores the session, source, event
 * hub, repository connection and view given at construction, and it reports one fixed Application
 * string. Each subclass supplies its own EventCode, and PreViewDisplayEvent adds nothing but the
 * code 1. Subclasses may later replace Session and View through protected setters.
 */
using System;

using Bentley.Collections;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;


namespace Bentley.EC.Presentation.View
{
    /// <summary>
    /// ViewEvent - the base class for all View service events.
    /// </summary>
    public abstract class ViewEvent : ECEvent
    {
        [CLSCompliant(false)]
        public static readonly string APPLICATION = "Bentley.EC.Presentation.View.ViewEvent";

        private ECSession m_session;
        private object m_source;
        private object m_eventHub;
        private RepositoryConnection m_connection;
        private ECView m_view;

        protected ViewEvent(ECSession session, object source, object eventHub, RepositoryConnection connection, ECView view)
        {
            // Only session is checked here, while source, eventHub, connection and view are stored
            // as given and may be null.
            if (session == null)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("session"));
            m_session = session;
            m_source = source;
            m_eventHub = eventHub;
            m_connection = connection;
            m_view = view;
        }

        public override string Application
        {
            get
            {
                return APPLICATION;
            }
        }

        public ECSession Session
        {
            get
            {
                return m_session;
            }

            // Unlike the constructor, this setter does not reject a null session.
            protected set
            {
                m_session = value;
            }
        }

        public object Source
        {
            get
            {
                return m_source;
            }
        }

        public object EventHub
        {
            get
            {
                return m_eventHub;
            }
        }

        public RepositoryConnection RepositoryConnection
        {
            get
            {
                return m_connection;
            }
        }

        public ECView View
        {
            get
            {
                return m_view;
            }

            // This lets a subclass swap the view after construction, and View then returns the new
            // object.
            protected set
            {
                m_view = value;
            }
        }
    } // ViewEvent

    /// <summary>
    /// PreViewDisplayEvent - specialized event class.
    /// </summary>
    public class PreViewDisplayEvent : ViewEvent
    {
        [CLSCompliant(false)]
        public const int EVENTCODE = 1;

        public override int EventCode
        {
            get
            {
                return EVENTCODE;
            }
        }

        /// <summary>
        /// PreViewDisplayEvent constructor
        /// </summary>
        /// <param name="session">The ECSession associated with the view</param>
        /// <param name="source">The view service</param>
        /// <param name="eventHub">The event hub</param>
        /// <param name="connection">The repository connection</param>
        /// <param name="view">The view</param>
        public PreViewDisplayEvent
        (
            ECSession session,
            object source,
            object eventHub,
            RepositoryConnection connection,
            ECView view
        )
            : base(session, source, eventHub, connection, view)
        {
        }
    } // PreViewDisplayEvent
}
