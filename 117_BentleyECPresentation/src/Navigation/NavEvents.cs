using System;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.EC.Plugin;
using Bentley.ECSystem.Extensibility;

namespace Bentley.EC.Presentation.Navigation
{
    /// <summary>
    /// Base class for all Navigation Events
    /// </summary>
    public abstract class NavigationEvent : ECEvent
    {
        /// <summary>
        /// Application name (used by ECEvents.PostEvent() and ECEvents.RegisterForEvents()).
        /// </summary>
        [CLSCompliant(false)]
        public static readonly string APPLICATION = "Bentley.EC.Presentation.Navigation.NavigationEvent";

        /// <summary>
        /// Returns the application of the event.
        /// </summary>
        public override string Application { get { return NavigationEvent.APPLICATION; } }

        /// <summary>
        /// Constructor
        /// </summary>
        protected NavigationEvent()
        {
        }
    }

    /// <summary>
    /// Posted By Navigation provider before it creates NavNodes. Can be used to modify values of NavNode properties after they were set by navigation provider.
    /// </summary>
    public class NavNodePreReturnEvent : NavigationEvent
    {
        /// <summary>Event code used by ECEvents.PostEvent() and ECEvents.RegisterForEvents().</summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 0;

        /// <summary>
        /// This is set once in the constructor and never null.
        /// </summary>
        private NavNode m_navNode;

        /// <summary>
        /// This may be null. The constructor does not check it.
        /// </summary>
        private IExtendedParameters m_extendedParameters;

        /// <summary>
        /// Returns the code of the event.
        /// </summary>
        public override int EventCode { get { return NavNodePreReturnEvent.EVENTCODE; } }

        /// <summary>
        /// Returns the NavNode associated with the event.
        /// </summary>
        public NavNode Node { get { return m_navNode; } }

        /// <summary>
        /// Gets extended parameters.
        /// </summary>
        public IExtendedParameters ExtendedParameters { get { return m_extendedParameters; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="NavNodePreReturnEvent" /> class.
        /// </summary>
        /// <param name="node">NavNode object</param>
        /// <param name="extendedParameters">Extended parameters.</param>
        public NavNodePreReturnEvent(NavNode node, IExtendedParameters extendedParameters)
        {
            // A null node is rejected, so handlers can read Node without checking it.
            if (null == node)
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

            m_navNode = node;
            m_extendedParameters = extendedParameters;
        }
    }

    /// <summary>
    /// Posted By Navigation Service before it calls the Navigation Provider for getting NavNodes.
    /// </summary>
    public class NavProviderPreGetChildrenEvent : NavigationEvent
    {
        /// <summary>Event code used by ECEvents.PostEvent() and ECEvents.RegisterForEvents().</summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 1;

        private NavigationProvider m_provider;

        /// <summary>
        /// Returns the code of the event.
        /// </summary>
        public override int EventCode { get { return NavProviderPreGetChildrenEvent.EVENTCODE; } }

        /// <summary>
        /// Returns the provider associated with the event.
        /// </summary>
        public NavigationProvider Provider { get { return m_provider; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="NavProviderPreGetChildrenEvent" /> class.
        /// </summary>
        /// <param name="provider">Provider of the event.</param>
        public NavProviderPreGetChildrenEvent(NavigationProvider provider)
        {
            // A null provider is rejected, so Provider is never null for handlers.
            if (null == provider)
                throw ThrowingPolicy.Apply(new ArgumentNullException("provider"));

            m_provider = provider;
        }
    }
}
