using System;
using Bentley.ECSystem.Extensibility;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// Super class for all navigation events. 
    /// </summary>
    public abstract class NavigationEvent : ECEvent
        {
        /// <summary> Name of the application of which this event belongs. </summary>
        [CLSCompliant(false)]
        public readonly static string APPLICATION = "Bentley.EC.Presentation.Navigation.NavigationEvent";

        /// <summary> Protected default constructor intended for use by subclasses </summary>
        protected NavigationEvent() {}

        /// <summary> Gets the application name to which this event type belongs.</summary>
        public override string Application { get { return APPLICATION; } }
        }
    }
