namespace Bentley.ECSystem.Extensibility
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reflection;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Bentley.Collections;
    using Bentley.Exceptions;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Base class for <see cref="EventHookManager"/> events.
    /// </summary>
    [DataContract]
    public abstract class ECEvent : IExtendable
        {
        /// <summary>
        /// Gets the name of the application area for this event.
        /// </summary>
        [SuppressMessage ("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification="There is no point in changing CLSCompliant types to events and this is an abstract property")]
        public abstract string Application { get; }
        /// <summary>
        /// Gets an locally unique code for this <see cref="ExtensionDirectoryEvent"/>.
        /// </summary>
        public abstract int EventCode { get; }

        /// <summary>
        /// Stays null until ExtendedDataValueSetter is first read, so an event that never receives
        /// extended data allocates no dictionary.
        /// </summary>
        private OptimizedDictionary<object> m_extendedData;

        /// <summary>
        /// Gets the value setter interface for the extended data
        /// </summary>
        /// <remarks>
        /// This is used if you want to create <see cref="ECEvent"/> with extended data
        /// in order to call <see cref="EventHookManager.TriggerEvent(string,int,object)"/>
        /// </remarks>
        /// <seealso cref="EventHookManager.TriggerEvent(string,int,object)"/>
        /// <seealso cref="EventHookManager.TriggerEvent(string,int,object,bool)"/>
        /// <seealso cref="EventHookManager.TriggerEvent(string,int,object,bool,TriggerEventFlags)"/>
        /// <seealso cref="ExtendedData"/>
        [SuppressMessage ("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification="Stands alone")]
        [SuppressMessage ("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly", Justification="Stands alone")]
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            { [DebuggerStepThrough] get {return OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref m_extendedData);} }
        /// <summary>
        /// Gets the extended data as a read only name/value object list.
        /// </summary>
        /// <seealso cref="EventHook.Execute(object)"/>
        /// <seealso cref="EventHook.TryExecute(object,bool)"/>
        public IReadAndRemoveNamedValues<object> ExtendedData
            {[DebuggerStepThrough] get {return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (m_extendedData);} }

        /// <summary>
        /// Attempts to trigger this event through calling <see cref="EventHookManager.TriggerEvent(Bentley.ECSystem.Extensibility.ECEvent,bool)"/>
        /// </summary>
        /// <seealso cref="EventHookManager.TriggerEvent(Bentley.ECSystem.Extensibility.ECEvent,bool)"/>
        /// <seealso cref="EventHookManager.TriggerEvent(Bentley.ECSystem.Extensibility.ECEvent,bool,EventHookManager.TriggerEventFlags)"/>
        public void Trigger (bool throwException)
            {EventHookManager.TriggerEvent (Application, EventCode, this, throwException);}
        /// <summary>
        /// Attempts to trigger this event through calling <see cref="EventHookManager.TriggerEvent(Bentley.ECSystem.Extensibility.ECEvent,bool,EventHookManager.TriggerEventFlags)"/>
        /// </summary>
        /// <seealso cref="EventHookManager.TriggerEvent(Bentley.ECSystem.Extensibility.ECEvent,bool)"/>
        /// <seealso cref="EventHookManager.TriggerEvent(Bentley.ECSystem.Extensibility.ECEvent,bool,EventHookManager.TriggerEventFlags)"/>
        public int Trigger (bool throwException, EventHookManager.TriggerEventFlags flags)
            {return EventHookManager.TriggerEvent (Application, EventCode, this, throwException, flags);}
        }

    /// <summary>
    /// Base class for Extension Directory Events.
    /// </summary>
    public abstract class ExtensionDirectoryEvent : ECEvent
        {
        /// <summary>
        /// String constant that uniquely identifies this application area.
        /// </summary>
        [CLSCompliant (false)]
        public static readonly string APPLICATION = "Bentley.ECSystem.Extensibility.ExtensionDirectoryEvent";

        /// <summary>
        /// Gets the name of the application area for this event.
        /// </summary>
        /// <value>The string value of APPLICATION.</value>
        public override string Application
            {[DebuggerStepThrough] get {return APPLICATION;}}
        }

    /// <summary>
    /// Implement this event if you need to do something once the extensions directory has been loaded.
    /// </summary>
    /// <remarks>
    /// You should only need to intercept this event if your extension requires being loaded after all other extensions.
    /// As loading the extensions directory loads all extensions that Implement <see cref="ECExtensionAttribute"/> anyway, this
    /// event should only happen after all other extensions have been loaded, unless your extension has been loaded by code.
    /// </remarks>
    public class ExtensionDirectoryLoadedEvent : ExtensionDirectoryEvent
        {
        /// <summary>
        /// Constant code that uniquely identifies this event within the EC app area.
        /// </summary>
        [CLSCompliant (false)]
        public const int EVENTCODE = 0;

        /// <summary>
        /// The three collections are kept as passed in, not copied, so changes the caller makes
        /// afterwards show through these properties.
        /// </summary>
        private ICollection<Assembly> m_extensionAssemblies;
        private ICollection<Type> m_extensionInterfaces;
        private ICollection<string> m_supportingPaths;

        /// <summary>
        /// Gets an locally unique code for this <see cref="ExtensionDirectoryEvent"/>.
        /// </summary>
        public override int EventCode
            {[DebuggerStepThrough] get {return EVENTCODE;}}

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        /// <param name="extensionAssemblies">An array of any extension assemblies detected as loaded.</param>
        [SuppressMessage ("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification="Just a class constructor")]
        public ExtensionDirectoryLoadedEvent (ICollection<Assembly> extensionAssemblies, ICollection<Type> extensionInterfaces, ICollection<string> supportingPaths)
            {
            // All three collections are required; pass an empty collection rather than null when
            // nothing was found.
            if (null == extensionAssemblies) throw ThrowingPolicy.Apply (new ArgumentNullException ("extensionAssemblies"));
            if (null == extensionInterfaces) throw ThrowingPolicy.Apply (new ArgumentNullException ("extensionInterfaces"));
            if (null == supportingPaths) throw ThrowingPolicy.Apply (new ArgumentNullException ("supportingPaths"));

            // Each value is stored as given, so a handler that reads ExtendedAssemblies sees the
            // same collection object the loader holds.
            m_extensionAssemblies    = extensionAssemblies;
            m_extensionInterfaces    = extensionInterfaces;
            m_supportingPaths        = supportingPaths;
            }
            
        /// <summary>
        /// Gets assemblies that have been loaded so far
        /// </summary>
        public ICollection<Assembly> ExtensionAssemblies
            {[DebuggerStepThrough]get {return m_extensionAssemblies;}}

        /// <summary>
        /// Gets extension interfaces registered so far.
        /// </summary>
        public ICollection<Type> ExtensionInterfaces
            {[DebuggerStepThrough] get {return m_extensionInterfaces;}}

        /// <summary>
        /// Returns an array of supporting paths that have been loaded so far.
        /// </summary>
        public ICollection<string> SupportingPaths
            {[DebuggerStepThrough] get {return m_supportingPaths;}}
        }

    /// <summary>
    /// This is called by the <see cref="ECExtensionsManager"/> when it is being unloaded and encountering the unloading of types that may have an extension type.
    /// </summary>
    /// <remarks>This event can be safely ignored unless you have cached references to the ECExtensionsManager and need to clean them up.</remarks>
    public class ExtensionDirectoryShuttingDownEvent : ExtensionDirectoryEvent
        {
        /// <summary>
        /// Constant code that uniquely identifies this event within the EC app area.
        /// </summary>
        [CLSCompliant (false)]
        public const int EVENTCODE = 1;

        /// <summary>
        /// Gets an locally unique code for this <see cref="ExtensionDirectoryEvent"/>.
        /// </summary>
        public override int EventCode
            {[DebuggerStepThrough] get {return EVENTCODE;}}
        }
    }
