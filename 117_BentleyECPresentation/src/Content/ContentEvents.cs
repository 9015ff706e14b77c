using System;
using Bentley.EC.Plugin;
using Bentley.ECSystem.Extensibility;


namespace Bentley.EC.Presentation.Content
{
    /// <summary>
    /// Base class for all Content Events
    /// </summary>
    public abstract class ContentEvent : ECEvent
    {
        /// <summary>
        /// Application name (used by ECEvents.PostEvent() and ECEvents.RegisterForEvents()).
        /// </summary>
        [CLSCompliant(false)]
        public static readonly string APPLICATION = "Bentley.EC.Presentation.Content.ContentEvent";

        /// <summary>
        /// Returns the application of the event.
        /// </summary>
        public override string Application { get { return ContentEvent.APPLICATION; } }

        /// <summary>
        /// Constructor
        /// </summary>
        protected ContentEvent()
        {
        }
    }

    /// <summary>
    /// Posted By Content Service before it calls the Content Provider for getting Content.
    /// </summary>
    public class ContentProviderPreGetDatasetEvent : ContentEvent
    {
        /// <summary>Event code used by ECEvents.PostEvent() and ECEvents.RegisterForEvents().</summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 0;

        private ContentProvider m_provider;

        /// <summary>
        /// Returns the code of the event.
        /// </summary>
        public override int EventCode { get { return ContentProviderPreGetDatasetEvent.EVENTCODE; } }

        /// <summary>
        /// Returns the provider associated with the event.
        /// </summary>
        public ContentProvider Provider { get { return m_provider; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentProviderPreGetDatasetEvent" /> class.
        /// </summary>
        /// <param name="provider">Provider of the event.</param>
        public ContentProviderPreGetDatasetEvent(ContentProvider provider)
        {
            // A null provider is rejected, so Provider is never null for handlers.
            if (null == provider)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("provider"));

            m_provider = provider;
        }
    }
}
