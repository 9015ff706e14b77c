using System;
using System.Collections;
using System.Collections.Generic;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// ExpandedMacro Entry class
    /// </summary>
    public class ExpandedMacroEntry
    {
        string		name;
        string      value;
        ConfigurationVariableLevel  level;
		public string		Name { get { return name; } set { name = value; } }

        public string Value { get { return value; } set { this.value = value; } }

        public ConfigurationVariableLevel Level {  get { return level; }  set { level = value; } }

    };
    public sealed class MacroConfigurationAdmin
    {
        #region NATIVE_INTEROP

        unsafe Bentley.DgnPlatform.MacroConfigurationAdmin* m_nativeAdmin;
        #endregion
        /// <summary>
        /// Constructor.
        /// </summary>
        public unsafe MacroConfigurationAdmin ()
        {
            // Memory is allocated first and the native constructor runs in place on it, so the
            // constructor returns the handle kept in m_nativeAdmin.
            Bentley.DgnPlatform.MacroConfigurationAdmin *  thisPtr = (Bentley.DgnPlatform.MacroConfigurationAdmin*)UnmanagedResourceHelper.malloc (sizeof(Bentley.DgnPlatform.MacroConfigurationAdmin));
            try
            {
                m_nativeAdmin = UnmanagedResourceHelper._MacroConfigurationAdminConstructor(thisPtr);
            }
            catch
            {
                // If the native constructor throws, the raw block is released here because no
                // handle was stored yet; the exception is then rethrown unchanged.
                UnmanagedResourceHelper.free(thisPtr);
                throw;
            }
        // Keeps this object reachable until construction finishes, so it cannot be collected while
        // the native pointer is being set up.
        GC.KeepAlive(this);

        }
        /// <summary>
        /// Intentionally internal.
        /// </summary>
        internal unsafe Bentley.DgnPlatform.MacroConfigurationAdmin * GetNative ()
        {
            return m_nativeAdmin;
        }
    };

    public sealed class MacroFileProcessor
    {
        unsafe Bentley.DgnPlatform.MacroFileProcessor *     m_macroFileProcessor;
        unsafe Bentley.DgnPlatform.MacroConfigurationAdmin* m_macroConfigAdmin;

        public unsafe MacroFileProcessor(MacroConfigurationAdmin managedAdmin)
        {
            try
            {
                // A null admin is rejected before any native memory is allocated, so nothing has
                // to be freed on this path.
                if (null == managedAdmin)
                    throw new Exception("INVALID ARGUMENT");

                // The admin's native pointer is kept alongside the processor, so the managed admin
                // must stay usable for as long as this processor is.
                m_macroConfigAdmin = managedAdmin.GetNative();
                Bentley.DgnPlatform.MacroFileProcessor* thisPtr = (Bentley.DgnPlatform.MacroFileProcessor*)UnmanagedResourceHelper.malloc(sizeof(Bentley.DgnPlatform.MacroFileProcessor));
                try
                {
                    // A null allocation leaves m_macroFileProcessor null instead of calling the
                    // native constructor; the processor is built with no root model admin and no
                    // document.
                    m_macroFileProcessor = thisPtr != null ? UnmanagedResourceHelper._MacroFileProcessorConstructor(thisPtr, (Bentley.DgnPlatform.MacroConfigurationAdmin*)managedAdmin.GetNative(), (Bentley.DgnPlatform.RootModelAdmin*)0, (Bentley.DgnPlatform.DgnDocument*)0) : (Bentley.DgnPlatform.MacroFileProcessor *)0;
                }
                catch
                {
                    // Frees the block only when construction fails; on success the block is owned
                    // through m_macroFileProcessor.
                    UnmanagedResourceHelper.free(thisPtr);
                    throw;
                }
            }
            catch (Exception exc)
            {
                // Rethrowing with throw (exc) resets the stack trace to this line.
                throw (exc);
            }
            GC.KeepAlive(this);
        }
    };

    /// <summary>
    /// A collection of all the named presentations of a DgnModel.
    /// </summary>
    ///
    /// <remarks>
    /// Standard C# pattern for enumerators: Call GetEnumerator to get an iterator, then call MoveNext and Current.
    /// </remarks>
    ///
    /// <see cref="NamedPresentation"/>
    public class NamedPresentationCollection : IEnumerable<NamedPresentation>
    {
        /// <summary>
        /// Only the model reference is held; presentations are read when enumeration runs, not when
        /// the collection is created.
        /// </summary>
        DgnModelRef m_modelRef;

        /// <summary>
        /// Instantiate a NamedPresentationCollection from a DgnModel. You normally do not do this directly, but instead you use DgnModel.IterateNamedPresentations.
        /// </summary>
        public NamedPresentationCollection(DgnModelRef modelRef)   { m_modelRef = modelRef; }

        /// <summary>
        /// Iterate the collection. You normally do not call this directly. Instead you use the language's iterator construct. E.g.:
        /// 
        /// foreach (NamedPresentation np in NamedPresentationCollection) { then we iterate here by calling GetEnumerator, etc. };
        /// </summary>
        public virtual IEnumerator RawGetEnumerator()   { return GetEnumerator(); }

        #region IEnumerable Members
        /// <summary>
        /// The non-generic enumerator is routed through the virtual RawGetEnumerator, so a subclass
        /// override of either method also affects this path.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() { return ((NamedPresentationCollection)this).RawGetEnumerator(); }
        #region IEnumerable<NamedPresentation> Members

        /// <summary>
        /// Get an IEnumerator that allows access to the elements of this collection. You do not normally call this directly. It is called by the iterator, in e.g. in foreach loops.
        /// </summary>
        public virtual IEnumerator<NamedPresentation> GetEnumerator()   { return new NamedPresentationEnumerator(m_modelRef); }
        #endregion
        #endregion
    }
    } // namespace Bentley.DgnPlatformNET

    namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>
    /// This class represents an immutable source-target-relationship triple.
    /// </summary>
    public class RelationshipInfo
    {
        /// <summary>
        /// All fields are set once in the internal constructor and exposed only through getters,
        /// which keeps instances immutable from outside the assembly.
        /// </summary>
        private Bentley.ECObjects.Schema.IECRelationshipClass m_relationClass;
        private Bentley.ECObjects.Schema.IECClass m_source;
        private Bentley.ECObjects.Schema.IECClass m_target;
        private string m_instanceId;
        private string m_sourceId;
        private string m_targetId;

        /// <summary>
        /// Constructor for RelationshipInfo.
        /// </summary>
        internal RelationshipInfo(
            Bentley.ECObjects.Schema.IECRelationshipClass relationClass, 
            Bentley.ECObjects.Schema.IECClass source, 
            Bentley.ECObjects.Schema.IECClass target, 
            string instanceId, 
            string sourceId, 
            string targetId)
        {
            m_relationClass = relationClass;
            m_source = source;
            m_target = target;
            m_instanceId = instanceId;
            m_sourceId = sourceId;
            m_targetId = targetId;
        }

        /// <summary>
        /// The relationship class for this relationship.
        /// </summary>
        public Bentley.ECObjects.Schema.IECRelationshipClass Relationship { get { return m_relationClass; } }

        /// <summary>
        /// The source class for this relationship.
        /// </summary>
        public Bentley.ECObjects.Schema.IECClass Source { get { return m_source; } }

        /// <summary>
        /// The target class for this relationship.
        /// </summary>
        public Bentley.ECObjects.Schema.IECClass Target { get { return m_target; } }

        /// <summary>
        /// The InstanceId of this relationship.
        /// </summary>
        public string RelationId { get { return m_instanceId; } }
        /// <summary>
        /// The InstanceId of the Source instance of this relationship
        /// </summary>
        public string SourceId { get { return m_sourceId; } }

        /// <summary>
        /// The InstanceId of the Target instance of this relationship
        /// </summary>
        public string TargetId { get { return m_targetId; } }
    }

    /// <summary>
    /// Compares listeners by priority.
    /// </summary>
    internal class ListenerComparer : Comparer<IDgnECNetChangeListener>
    {
        /// <summary>
        /// Compare listeners by priority.
        /// </summary>
        public override int Compare(IDgnECNetChangeListener x, IDgnECNetChangeListener y)
        {
            // Neither listener is checked for null; passing a null listener throws here.
            int xp = x.GetPriority();
            // Ascending order: a listener with priority 1 sorts before one with priority 5, and
            // equal priorities compare as 0, so their relative order depends on the sort used.
            return xp.CompareTo(y.GetPriority());
        }
    }
} // namespace Bentley.DgnPlatformNET.DgnEC
