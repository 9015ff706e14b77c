using System;
using Bentley.EC.Plugin;
using Bentley.Exceptions;

namespace Bentley.EC.Presentation.Content
    {
    /// <summary>
    /// This event is sent before ContentProvider.GetContents starts any processing. It can be used to set custom properties on a content provider
    /// (like setting extended data containing more data needed by the implemenation, system information, etc.)
    /// 
    /// If you are going to use this event, you need to create an event handler and assinging to the ContentProvider class using the
    /// EventHandlingSystem.RegisterHandler method.
    /// </summary>
    public class ContentProviderPreGetDatasetEvent : ContentEvent
        {
        /// <summary> The event code for this event type. </summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 0;

        /// <summary>
        /// The provider is never null, because the constructor rejects null.
        /// </summary>
        private ContentProvider m_provider;

        /// <summary> Gets the event code for this event type. </summary>
        public override int EventCode { get { return EVENTCODE; } }

        /// <summary>
        /// Gets the provider that is being created for use by the Presentation layer.
        /// </summary>
        public ContentProvider Provider { get { return m_provider; } }

        /// <summary>
        /// Constructs a new ContentProviderPreGetDatasetEvent. Used by the system when building the event for dispatching.
        /// </summary>
        /// <param name="provider">The provider instance that is about to be used by the presentation layer.</param>
        public ContentProviderPreGetDatasetEvent(ContentProvider provider)
            {
            // Handlers read Provider without checking it, so a null provider is rejected here.
            if (null == provider)
                throw ThrowingPolicy.Apply(new ArgumentNullException("provider"));

            m_provider = provider;
            }
        }
    }
