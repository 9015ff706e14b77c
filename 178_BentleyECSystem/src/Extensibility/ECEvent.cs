using System;
using System.Collections.Generic;
using Bentley.Collections;
using System.Runtime.Serialization;

namespace Bentley.ECSystem.Extensibility
{
    /// <summary>
    /// Represents an event which is sent through the <see cref="EventHookManager"/>.
    /// </summary>
    [DataContract]
    public abstract class ECEvent : IExtendable
    {
        /// <summary>
        /// Stays null until a value is first added through ExtendedDataValueSetter, which allocates
        /// it by ref.
        /// </summary>
        private OptimizedDictionary<object> m_extendedData = null;

        /// <summary>
        /// Returns the name of the application this event belongs to.
        /// </summary>
        /// <returns>The application identifier</returns>
        public abstract string Application
        {
            get;
        }

        /// <summary>
        /// Returns the event code for this particular event.
        /// </summary>
        public abstract int EventCode
        {
            get;
        }

        /// <summary>
        /// Gets access to an interface which allows for reading
        /// and removal of named values attached to this object.
        /// </summary>
        ///<remarks>Any class may, at key points in their lifecycle or processing, attach additional data to this event.
        ///Upon completion of their processing, however, they remove those name values from this event.</remarks>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData); }
        }

        /// <summary>
        /// Retrieves the extended data values objects.
        /// </summary>
        /// <remarks>Any class may, at key points in their lifecycle or processing, attach additional data to this event.
        ///Upon completion of their processing, however, they remove those name values from this event.</remarks>
        public IReadAndRemoveNamedValues<object> ExtendedData
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData); }
        }

        /// <summary>
        /// Performs shortcut to trigger an event using the save's application type and event code.
        /// This avoids having to pass an instance of your event to EventHookManager.TriggerEvent(appName, eventCode, this, throwException).
        /// </summary>
        /// <param name="throwException">True if exceptions are thrown when the event returns.</param>
        public void Trigger(bool throwException)
        {
            // Uses IgnoreReturnCode, so the hooks' return values are discarded.
            EventHookManager.TriggerEvent(Application,
                                          EventCode,
                                          this,
                                          throwException);
        }

        /// <summary>
        /// Performs a shortcut to trigger an event using the save's application type and event code.
        /// This avoids having to pass an instance of your event to EventHookManager.TriggerEvent(appName, eventCode, this, throwException)
        /// and allows specifying flags to TriggerEvent.
        /// </summary>
        /// <param name="throwException">True if exceptions are thrown when the event returns.</param>
        /// <param name="flags">Flags controlling invocation behavior.</param>
        /// <returns>
        /// If all hooks return 0 and TriggerEventFlags is not AggregateNonZero or AggregateZero,
        /// eventCallback will return 0. Otherwise, it depends on the value of flags.
        /// </returns>
        public int Trigger(bool throwException, EventHookManager.TriggerEventFlags flags)
        {
            return EventHookManager.TriggerEvent(Application,
                                          EventCode,
                                          this,
                                          throwException,
                                          flags);
        }
    }

    /// <summary>
    /// This class serves as an abstract class and common ancestor to all events that
    /// deal with the extension directory loading and unloading.
    /// </summary>
    public abstract class ExtensionDirectoryEvent : ECEvent
    {
        #region Public Fields
        /// <summary>
        /// The "application" around which events related to <see cref="ExtensionDirectory"/>,
        /// which are parameterized by the event codes, are grouped.
        /// </summary>
        [CLSCompliant(false)]
        public static readonly string APPLICATION = "Bentley.ECSystem.Extensibility.ExtensionDirectoryEvent";
        #endregion

        /// <summary>
        /// The "application" around which events related to <see cref="ExtensionDirectory"/>,
        /// which are parameterized by the event codes, are grouped.
        /// </summary>
        public override string Application
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return APPLICATION; }
        }
    }

    /// <summary>
    /// This event is raised when the extension directory has been loaded and all of the plugins
    /// have been discovered
    /// </summary>
    public class ExtensionDirectoryLoadedEvent : ExtensionDirectoryEvent
    {
        #region Public Fields
        /// <summary>
        /// The event code, used by the system when triggering event hooks, is used to distinguish
        /// events which share the same context (this application). Having common functional
        /// groupings of different events share the same context/application and then specific 
        /// event codes reduces the proliferation of unique applications (namespaces).
        /// </summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 0x00;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs an event which indicates that the ExtensionDirectory
        /// has loaded.
        /// </summary>
        /// <param name="extensionAssemblies"></param>
        /// <param name="extensionInterfaces"></param>
        /// <param name="supportingPaths"></param>
        public ExtensionDirectoryLoadedEvent(
            ICollection<System.Reflection.Assembly> extensionAssemblies,
            ICollection<Type> extensionInterfaces,
            ICollection<string> supportingPaths
            )
        {
            // Each collection is stored by reference, not copied, so later changes by the caller
            // show through the properties.
            if (null == extensionAssemblies)
            {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("extensionAssemblies"));
            }

            if (null == extensionInterfaces)
            {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("extensionInterfaces"));
            }

            if (null == supportingPaths)
            {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("supportingPaths"));
            }

            m_extensionAssemblies = extensionAssemblies;
            m_extensionInterfaces = extensionInterfaces;
            m_supportingPaths = supportingPaths;
        }

        #endregion

        #region Public properties
        /// <summary>
        /// Gets a collection of the fully-loaded assemblies in the
        /// extension directory.
        /// </summary>
        public ICollection<System.Reflection.Assembly> ExtensionAssemblies
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_extensionAssemblies; }
        }

        /// <summary>
        /// Gets a collection of all the interfaces which correspond to the
        /// extension plugins in this directory. This can be used when
        /// determining which plugins we have.
        /// </summary>
        public ICollection<Type> ExtensionInterfaces
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_extensionInterfaces; }
        }

        /// <summary>
        /// Gets a collection of all the locations in the extension directory
        /// structure which are assigned to hold support DLLs.
        /// </summary>
        public ICollection<string> SupportingPaths
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_supportingPaths; }
        }
        #endregion

        #region Private properties and fields
        private ICollection<System.Reflection.Assembly> m_extensionAssemblies;
        private ICollection<Type> m_extensionInterfaces;
        private ICollection<string> m_supportingPaths;
        #endregion

        #region Event properties and methods
        /// <summary>
        /// The event code, used by the system when triggering event hooks, is used to distinguish
        /// events which share the same context (this application). Having common functional
        /// groupings of different events share the same context/application and then specific 
        /// event codes reduces the proliferation of unique applications (namespaces).
        /// </summary>
        public override int EventCode
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return EVENTCODE; }
        }
        #endregion
    }

    /// <summary>
    /// This event is raised when the ExtensionDirectory is about to shut down.
    /// </summary>
    public class ExtensionDirectoryShuttingDownEvent : ExtensionDirectoryEvent
    {
        #region Public fields
        /// <summary>
        /// The event code, used by the system when triggering event hooks, is used to distinguish
        /// events which share the same context (this application). Having common functional
        /// groupings of different events share the same context/application and then specific 
        /// event codes reduces the proliferation of unique applications (namespaces).
        /// </summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 0x01;
        #endregion

        #region Event properties and methods
        /// <summary>
        /// The event code, used by the system when triggering event hooks, is used to distinguish
        /// events which share the same context (this application). Having common functional
        /// groupings of different events share the same context/application and then specific 
        /// event codes reduces the proliferation of unique applications (namespaces).
        /// </summary>
        public override int EventCode
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return EVENTCODE; }
        }
        #endregion
    }
}
