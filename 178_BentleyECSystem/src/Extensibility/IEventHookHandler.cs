namespace Bentley.ECSystem.Extensibility
    {
    /// <summary>
    /// Interface that all plugins that want to consume ECSystem hooked events must implement.  If they specify a
    /// ECExtensionAttribute, the application names matching the EventHookManager.TriggerEvent's appType property can
    /// cause any events defined in s_applicationTypes to be triggered.
    /// </summary>
    public interface IEventHookHandler
        {
        /// <summary>
        /// When an EventHook is triggered via EventHookManager.TriggerEvent, this method will be invoked if the
        /// appType parameter to TriggerEvent matches any of the ApplicationTypes defined in this interface 
        /// (so appType == s_applicationTypes[n]).
        /// </summary>
        /// <param name="application">The application type triggering the event.</param>
        /// <param name="hookCode">The EventHook type triggering the event.</param>
        /// <param name="args">Custom data that will be passed to the event consumer triggered by appType/hookCode.</param>
        /// <param name="returnCode">Return value of the first event handler in the EventHookManager ChainCall to consume the event.</param>
        /// <returns>True, if the event was consumed.</returns>
        bool EventCallback(string application, int hookCode, object args, ref int returnCode);

        /// <summary>
        /// All plugins that have implemented this interface must return a collection of the ApplicationTypes stored in
        /// the ECExtension attribute (of type string[]) or [if no ECExtension attribute is specified], a single ApplicationType
        /// of type "Bentley.ECSystem.Extensibility.ExtensionDirectoryEvent"
        /// </summary>
        string[] ApplicationTypes { get; }
        }  // IEventHookHandler
    }
