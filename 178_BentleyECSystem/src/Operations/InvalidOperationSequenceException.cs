using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Operations
    {
    /// <summary>
    /// Reports an attempt to execute an operation sequence that is problematic or impossible
    /// to execute.  This is normally caused by incorrect, invalid or inconsistent information
    /// forming an operation sequence.
    /// </summary>
    [Serializable]
    public class InvalidOperationSequenceException : ProgrammerException
        {
        /// <summary>
        /// Stays null only when the parameterless constructor is used; every other constructor
        /// assigns it.
        /// </summary>
        private IList<ECOperation> m_operationSequence;

        /// <summary>
        /// Creates an empty <see cref="InvalidOperationSequenceException" /> instance.
        /// </summary>
        public InvalidOperationSequenceException ()
            {
            }

        /// <summary>
        /// Creates an <see cref="InvalidOperationSequenceException" /> instance 
        /// with the specified message.
        /// </summary>
        /// <param name="message">Exception message</param>
        public InvalidOperationSequenceException (String message)
            : base (message)
            {
            // The message-only overloads start with an empty list instead of null, so callers can
            // enumerate OperationSequence without a null check.
            m_operationSequence = new List<ECOperation> ();
            }

        /// <summary>
        /// Creates an <see cref="InvalidOperationSequenceException" /> instance 
        /// with the specified message and inner exception.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">Inner exception</param>
        public InvalidOperationSequenceException (String message, Exception innerException)
            : base (message, innerException)
            {
            m_operationSequence = new List<ECOperation> ();
            }

        /// <summary>
        /// Creates an <see cref="InvalidOperationSequenceException" /> instance 
        /// with the specified message and the provided operation sequence.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="operationSequence">Operation sequence that is invalid</param>
        public InvalidOperationSequenceException (String message, IList<ECOperation> operationSequence)
            : base (message)
            {
            // A null sequence is refused here, so these overloads always leave OperationSequence
            // non-null.
            if (null == operationSequence)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("operationSequence"));
                }

            // The caller's list is kept by reference, so later changes to it show up through
            // OperationSequence.
            m_operationSequence = operationSequence;
            }

        /// <summary>
        /// Creates an <see cref="InvalidOperationSequenceException" /> instance 
        /// with the specified message, inner exception and the provided operation sequence.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="operationSequence">Operation sequence that is invalid</param>
        /// <param name="innerException">Inner exception</param>
        public InvalidOperationSequenceException (String message, IList<ECOperation> operationSequence, Exception innerException)
            : base (message, innerException)
            {
            if (null == operationSequence)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("operationSequence"));
                }

            m_operationSequence = operationSequence;
            }

        /// <summary>
        /// Creates an <see cref="InvalidOperationSequenceException" /> instance from the 
        /// specified <see cref="SerializationInfo" /> and <see cref="StreamingContext" />.
        /// </summary>
        /// <param name="serializationInfo">Serialization info</param>
        /// <param name="streamingContext">Streaming context</param>
        protected InvalidOperationSequenceException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            {
            // Reads back the list that GetObjectData stored under the same "operationSequence"
            // key, so the two key strings must stay identical.
            m_operationSequence = (IList<ECOperation>)serializationInfo.GetValue ("operationSequence", typeof (IList<ECOperation>));
            }

        /// <summary>
        /// The logical operation sequence that is invalid.
        /// </summary>
        public IList<ECOperation> OperationSequence
            {
            get { return m_operationSequence; }
            }

        /// <summary>
        /// Populates the specified <see cref="SerializationInfo" />
        /// with the <see cref="Exception" />'s data.
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        public override void GetObjectData (SerializationInfo info, StreamingContext context)
            {
            // The list goes into the serialized payload, so every element must itself be
            // serializable or serializing the exception fails.
            info.AddValue ("operationSequence", OperationSequence);
            base.GetObjectData (info, context);
            }
        }
    }
