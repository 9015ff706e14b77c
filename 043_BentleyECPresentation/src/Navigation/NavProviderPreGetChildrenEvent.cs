using Bentley.EC.Plugin;
using Bentley.Exceptions;
using System;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// This event is sent before NavigationProvider.GetChildren starts any processing. It can be used to set custom properties on a navigation provider
    /// (like setting extended data containing more data needed by the implemenation, system information, etc.)
    /// </summary>
    /// <remarks>
    /// If you are going to use this event, you need to create an event handler and assinging to the <see cref="NavigationProvider"/> class using the
    /// <see cref="Bentley.ECSystem.Extensibility.EventHandlingSystem.RegisterHandler(string, int, Bentley.ECSystem.Extensibility.ECEventSequence, Bentley.ECSystem.Extensibility.ECEvent.HandlerDelegate)"/> method.
    /// </remarks>
    public class NavProviderPreGetChildrenEvent : NavigationEvent
        {
        /// <summary> The event code for this event type. </summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 1;

        /// <summary>
        /// The provider is never null, because the constructor rejects null.
        /// </summary>
        private NavigationProvider m_provider;

        /// <summary> Gets the event code for this event type. </summary>
        public override int EventCode { get { return EVENTCODE; } }

        /// <summary>
        /// Gets the provider that is being created for use by the Presentation layer.
        /// </summary>
        public NavigationProvider Provider { get { return m_provider; } }

        /// <summary>
        /// Constructs a new NavProviderPreGetChildrenEvent. Used by the system when building the event for dispatching.
        /// </summary>
        /// <param name="provider">The provider instance that is about to be used by the presentation layer.</param>
        public NavProviderPreGetChildrenEvent(NavigationProvider provider)
            {
            // Handlers read Provider without checking it, so a null provider is rejected here.
            if (null == provider)
				throw ThrowingPolicy.Apply(new ArgumentNullException("provider"));
           
			m_provider = provider;
            }
        }
    }
