using Bentley.Collections;
using Bentley.Exceptions;
using System;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// This event is sent right before the call to NavigationProvider.GetChildren returns. It can be used to set properties on navigation nodes (like navigation
    /// node ExtendedData values) based on any provider; you should consider using this event over defining you own WSAddOn because all providers to which the AddOn
    /// applies would have to loaded/or instantiated at the same time - which can cause fiquent crashed with big applications; you should try to load the minimum
    /// number of providers your AddOn needs.
    /// </summary>
    /// <remarks>
    /// If you are going to use this event, you need to create an event handler and assinging to the <see cref="NavigationProvider"/> class using the
    /// <see cref="Bentley.ECSystem.Extensibility.EventHandlingSystem.RegisterHandler(string, int, Bentley.ECSystem.Extensibility.ECEventSequence, Bentley.ECSystem.Extensibility.ECEvent.HandlerDelegate)"/> method.
    /// </remarks>
    public class NavNodePreReturnEvent : NavigationEvent
        {
        /// <summary> The event code for this event type. </summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 0;
        /// <summary>
        /// The node is never null, because the constructor rejects null; the extended parameters
        /// may be null.
        /// </summary>
        private NavNode m_navNode;
        private IExtendedParameters m_extendedParameters;

        /// <summary> Gets the event code for this event type.</summary>
        public override int EventCode { get { return EVENTCODE; } }

        /// <summary>
        /// Gets the navigation node that will be returned by the provider; All properties set on the node before this post request, will be returned to the Presentation Layer.
        /// </summary>
        public NavNode Node { get { return m_navNode; } }

        /// <summary>
        /// Gets any extended parameters passed to the navigation system.
        /// </summary>
        public IExtendedParameters ExtendedParameters { get { return m_extendedParameters; } }

        /// <summary>
        /// Constructs a new NavNodePreReturnEvent instance. Used by the system when building the event for dispatching.
        /// </summary>
        /// <param name="node"> The navigation node that will be returned by the provider.</param>
        /// <param name="extendedParameters">The parameters sent by the caller for this navigation call</param>
        public NavNodePreReturnEvent(NavNode node, IExtendedParameters extendedParameters)
            {
            // Handlers read Node without checking it, so a null node is rejected here.
            if (null == node)
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

            m_navNode = node;
            // The extended parameters are passed through as given and may be null.
            m_extendedParameters = extendedParameters;
            }
        }
    }
