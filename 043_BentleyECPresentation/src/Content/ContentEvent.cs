using System;
using Bentley.ECSystem.Extensibility;

namespace Bentley.EC.Presentation.Content
    {
    /// <summary>
    /// Super class for all content events. 
    /// </summary>
    public abstract class ContentEvent : ECEvent
        {
        /// <summary> Name of the application of which this event belongs. </summary>
        [CLSCompliant(false)]
        public readonly static string APPLICATION = "Bentley.EC.Presentation.Content.ContentEvent";

        /// <summary> Protected default constructor intended for use by subclasses </summary>
        protected ContentEvent() {}

        /// <summary> Gets the application name to which this event type belongs.</summary>
        public override string Application { get { return APPLICATION; } }
        }
    }
