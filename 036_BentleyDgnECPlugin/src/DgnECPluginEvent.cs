using System;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem.Repository;

namespace Bentley.DgnECPlugin
    {
    /// <summary>
    /// An event that is raised by the DGN ECPlugin
    /// </summary>
    public abstract class DgnECPluginEvent : AUIEvent
        {
        /// <summary>
        /// The name of the application raising the event.
        /// </summary>
        [CLSCompliant (false)]
        public const string APPLICATION = "Bentley.DgnECPlugin";
        /// <summary>
        /// Initializes a new instance of the <see cref="DgnECPluginEvent"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        protected DgnECPluginEvent (RepositoryConnection connection) : base (connection.Session, null, null, connection) {}

        /// <summary>
        /// Gets the name of the application publishing events.
        /// </summary>
        public override string Application
            {
            // Every subclass reports the same application name, so listeners can filter all plugin
            // events by this constant rather than by event type.
            get
                {
                // Returns the shared constant, so renaming it changes the value every subscriber
                // compares against.
                return DgnECPluginEvent.APPLICATION;
                }
            }

        }
    }
