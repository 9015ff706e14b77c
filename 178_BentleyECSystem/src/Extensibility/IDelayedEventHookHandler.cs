using System;
using System.Collections.Generic;

namespace Bentley.ECSystem.Extensibility
    {
    /// <summary>
    /// Optional interface that may be used in conjunction with IEventHandler that allows plugins to consume events
    /// asynchronously (least) after they occur.
    /// </summary>
    public interface IDelayedEventHookHandler
        {
        /// <summary>
        /// When an EventCallback was stored and the appropriate thread made the call into the host app, this is
        /// triggered, which is supposed to trigger the DelayedEventCallback functionality of the handler.
        /// </summary>
        /// <param name="application">The delayed event application type.</param>
        /// <param name="hookCode">The even hookcode.</param>
        /// <param name="args">The EventHook's args submitted to the host app.</param>
        /// <returns>True, if the event was consumed.</returns>
        bool DelayedEventCallback(string application, int hookCode, Object args);

        /// <summary>
        /// All plugins that have implemented this interface must return a collection of the ApplicationTypes stored in
        /// the ECExtension attribute (of type string[]) or [if no ECExtension attribute is specified], a single ApplicationType
        /// of type "Bentley.ECSystem.Extensibility.ExtensionDirectoryEvent"
        /// </summary>
        ICollection<string> DelayedApplicationTypes { get; }
        } // IDelayedEventHookHandler 
    }
