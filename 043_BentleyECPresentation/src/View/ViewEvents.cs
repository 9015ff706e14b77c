using System;
using Bentley.Collections;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;

namespace Bentley.EC.Presentation.View
    {
/// <summary>
/// ViewEvent is the base class for all Events in the
/// Bentley.EC.Presentation.View namespace.  It simplifies the
/// retrieval of these event objects.
/// </summary>
public abstract class ViewEvent : ECEvent
    {
    /// <summary>
    /// The ECEvent 'application' value for this ECEvent type.
    /// </summary>
    /// <seealso cref="ECEvent.Application">ECEvent.Application</seealso>
    [CLSCompliant(false)]
    public static readonly String APPLICATION = "Bentley.EC.Presentation.View.ViewEvent";
    
    private  ECSession m_session;
    private  object m_source;
    private  object m_eventHub;
    private  RepositoryConnection m_connection;
    private  ECView m_view;

    /// <summary>
    /// Constructor for subclasses.
    /// </summary>
    /// <param name="session">An ECSession</param>
    /// <param name="source">An implementor of activation and activities unique to the service, which is raising the event i.e. HDPBridge </param>
    /// <param name="eventHub">An implementor optionally associated with the origin hub for this event i.e. hub reference into DgnFile </param>
    protected ViewEvent(ECSession session, object source, object eventHub, RepositoryConnection connection, ECView view)
        {
        if (null == session)
            throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

        m_session = session;
        m_source = source;
        m_eventHub = eventHub;
        m_connection = connection;
        m_view = view;
        }

    /// <summary>
    /// Get the String representing the 'application' for ViewEvents.
    /// </summary>
    /// <seealso cref="ECEvent.Application">ECEvent.Application</seealso>
    public override String Application { get { return ViewEvent.APPLICATION; } }

    /// <value>Gets or sets the ECSession for the event</value>
    
    public ECSession Session
        {
        get
            {
            return m_session;
            }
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
        protected set
            {
            m_view = value;
            }
        }
        
    }

/// <summary>
/// This event occurs before the GetView() function is
/// called inside a ViewService. This allows the handlers to
/// modify the View passed in to the function,  before is re-creation inside the function.
/// </summary>
/// <seealso cref="Bentley.EC.Presentation.View.ViewService">ViewService</seealso>
public class PreViewDisplayEvent : ViewEvent
    {
    /// <summary>
    /// Event code for PreViewDisplayEvent.  VERY IMPORTANT!  If you register for an
    /// ViewEvent, you MUST check the EventCode with this constant to verify that you
    /// are being called correctly.
    /// </summary>
    [CLSCompliant(false)]
    public const int EVENTCODE = 1;

    /// <summary>
    /// Get the event code of the 'concrete' instance.
    /// </summary>
    /// <seealso cref="ECEvent.EventCode">ECEvent.EventCode</seealso>
    public override int EventCode { get { return PreViewDisplayEvent.EVENTCODE; } }

    /// <summary>
    /// Generic constructor for passing in the required session
    /// </summary>
    public PreViewDisplayEvent(ECSession session, object source, object eventHub, RepositoryConnection connection, ECView view) : base(session, source, eventHub, connection, view)
        {
        // Nothing to do here, as all of the constructor
        // parameters are handled by the superclass
        }
    }

}
