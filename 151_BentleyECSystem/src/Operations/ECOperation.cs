using Bentley.Collections;
using System.Runtime.Serialization;

namespace Bentley.ECSystem.Operations
    {
    /// <summary>
    /// Base class defining a persistence operation.
    /// </summary>
    [DataContract]
    public abstract class ECOperation: IExtendable
        {
		/// <summary>
		/// Created lazily by the setter accessor through ref, so operations with no extended data
		/// allocate nothing.
		/// </summary>
		OptimizedDictionary<object> m_extendedData;

		/// <summary>
		///  If set to true, a plug-in should simply ignore the operation if it is not supported.
		/// By definition, this results in the semantics of ADD --> UPDATE and the semantics
		/// of DELETE --> NoOp (if the element is not found).
		/// </summary>
        [DataMember (Name="IgnoreIfNotSupported")]
		bool m_ignoreIfNotSupported;
        /// <summary>
        /// Constructor
        /// </summary>
        public ECOperation() {}
        
        /// <summary>
        /// Assigns through the property, so a subclass overriding nothing sees the same field.
        /// </summary>
        public ECOperation (bool ignoreIfNotSupported)
            {
            IgnoreIfNotSupported = ignoreIfNotSupported;
            }

        /// <summary>
        /// Gets/Sets IgnoreIfNotSupported. See m_ignoreIfNotSupported.
        /// </summary>
        public bool IgnoreIfNotSupported {get {return m_ignoreIfNotSupported;} set { m_ignoreIfNotSupported = value;}}

        /// <summary>
        /// Gets an interface that may be used to set named values (i.e. extended data).
        /// </summary>
        public Bentley.Collections.IAddAndSetNamedValues<object> ExtendedDataValueSetter{[System.Diagnostics.DebuggerStepThrough] get {return OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref m_extendedData);}}

        /// <summary>
        /// Gets an interface that may be used to read/remove named values (i.e. extended data)
        /// </summary>
        public Bentley.Collections.IReadAndRemoveNamedValues<object> ExtendedData {[System.Diagnostics.DebuggerStepThrough] get {return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (m_extendedData);}}
        }
    }
