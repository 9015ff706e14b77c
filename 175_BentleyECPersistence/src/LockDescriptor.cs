using System;
using System.Collections.Generic;

using BE = Bentley.Exceptions;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// This accessor maps LockDescriptor to itself, like the other descriptor accessors.
    /// </summary>
    public class LockDescriptorAccessor : Bentley.Collections.NamedValueAccessor
            <LockDescriptor, LockDescriptor>
        { }

    /// <summary>
    /// Provides IDescribedByLock its Description of a lock.
    /// </summary>
    [Serializable]
    public class LockDescriptor : IExtendable
        {
        // Backing Store for Properties.
        private LockState m_currentState;
        private Boolean m_isTemporary;
        private Boolean m_holdsLock;
        /// <summary>
        /// The caller's collection is kept by reference, not copied, and may be null. Changes the
        /// caller makes later show through LockOwners.
        /// </summary>
        private System.Collections.Generic.ICollection<string> m_owners;
        /// <summary>
        /// Stays null unless the extended-data constructor is used or ExtendedDataValueSetter is
        /// read.
        /// </summary>
        private OptimizedDictionary<object> m_extendedData;

        /// <summary>
        /// Initializes a new instance of the <see cref="LockDescriptor"/> class.
        /// </summary>
        /// <param name="currentState">State of the current.</param>
        /// <param name="isTemporary">if set to <c>true</c> [is temporary].</param>
        /// <param name="holdsLock">if set to <c>true</c> [holds lock].</param>
        /// <param name="owners">The owners.</param>
        public LockDescriptor(LockState currentState, bool isTemporary, bool holdsLock, ICollection<string> owners)
            {
            m_currentState = currentState;
            m_isTemporary = isTemporary;
            m_holdsLock = holdsLock;
            // The four-argument constructor performs no null checks, so owners may be null.
            m_owners = owners;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:LockDescriptor"/> class.
        /// </summary>
        /// <param name="currentState">State of the current.</param>
        /// <param name="isTemporary">if set to <c>true</c> [is temporary].</param>
        /// <param name="holdsLock">if set to <c>true</c> [holds lock].</param>
        /// <param name="owners">The owners.</param>
        /// <param name="extendedData">The extended data.</param>
        /// <exception cref="T:System.ArgumentNullException">extendedData</exception>
        public LockDescriptor(LockState currentState, bool isTemporary, bool holdsLock, ICollection<string> owners, OptimizedDictionary<object> extendedData)
            : this(currentState, isTemporary, holdsLock, owners)
            {
            // Only this overload requires extended data. Use the other one when there is none.
            if (null == extendedData) throw BE.ThrowingPolicy.Apply(new ArgumentNullException("extendedData"));
            m_extendedData = extendedData;
            }

        /// <summary>
        /// Gets the current state.
        /// </summary>
        /// <value>The state.</value>
        public LockState CurrentState
            {
            get
                {
                return m_currentState;
                }
            }

        /// <summary>
        /// Gets a value indicating whether this <see cref="T:LockDescriptor"/> is temporary.
        /// </summary>
        /// <value><c>true</c> if temporary; otherwise, <c>false</c>.</value>
        public bool IsTemporaryLock
            {
            get
                {
                return m_isTemporary;
                }
            }

        /// <summary>
        /// Gets a value indicating whether [holds lock].
        /// </summary>
        /// <value><c>true</c> if [holds lock]; otherwise, <c>false</c>.</value>
        public bool ActiveUserHoldsLock
            {
            get
                {
                return m_holdsLock;
                }
            }

        /// <summary>
        /// Gets the lock owners.
        /// </summary>
        /// <value>The lock owners.</value>
        public ICollection<string> LockOwners
            {
            get
                {
                return m_owners;
                }
            }

        /// <summary>
        /// Gets the extended data value setter accessor.
        /// </summary>
        /// <value>The extended data setter accessor.</value>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get
                {
                // Passing the field by ref lets the helper create the dictionary when it is still
                // null, so reading this setter can allocate.
                return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData);
                }
            }

        /// <summary>
        /// Gets the extended data accessor.
        /// </summary>
        /// <value>The extended data accessor.</value>
        public IReadAndRemoveNamedValues<object> ExtendedData
            {
            get
                {
                // The field is passed by value, so reading this never creates the dictionary. It
                // must cope with a null field.
                return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData);
                }
            }
        }

    /// <summary>
    /// Raised as a ProgrammerException, so a missing lock descriptor signals an error in the
    /// calling code.
    /// </summary>
    [Serializable]
    public class LockDescriptorMissingException : Exceptions.ProgrammerException
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="LockDescriptorMissingException"/> class.
        /// </summary>
        public LockDescriptorMissingException()
            : base("LockDescriptorMissingException")
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="LockDescriptorMissingException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message.</param>
        public LockDescriptorMissingException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="LockDescriptorMissingException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public LockDescriptorMissingException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:LockDescriptorMissingException"/> class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="streamingContext">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult"/> is zero (0).</exception>
        /// <exception cref="T:System.ArgumentNullException">The info parameter is null. </exception>
        protected LockDescriptorMissingException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext)
            {
            }
        }
    }
