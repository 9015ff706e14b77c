using System;
using System.Runtime.Serialization;

namespace Bentley.ECSystem.Operations
    {
    /// <summary>
    /// Object that holds detailed error occurred during execution by the ECX
    /// </summary>
    [DataContract]
    public class ExecutionError
        {
        [DataMember]
        string m_errorMessage;
        [DataMember]
        Exception m_exception;
        /// <summary>
        /// -1 is the "not tied to an operation" value that ExecutionResult accepts.
        /// </summary>
        [DataMember]
        int m_errorIndex = -1;

        /// <summary>
        /// Constructs an instance of this class describing an error that has no inner exception.
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <param name="errorIndex"></param>
        public ExecutionError (string errorMessage, int errorIndex)
            {
            // The message is required; the exception may be null in the three-argument
            // constructor.
            if (errorMessage == null)
                throw Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("errorMessage"));
            m_errorIndex = errorIndex;
            m_errorMessage = errorMessage;
            }

        /// <summary>
        /// Constructs an instance of this class describing an error that was caused by an exception.
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <param name="errorIndex"></param>
        /// <param name="exception"></param>
        public ExecutionError (string errorMessage, int errorIndex, Exception exception)
            {
            if (errorMessage == null)
                throw Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("errorMessage"));
            m_errorIndex = errorIndex;
            m_errorMessage = errorMessage;
            m_exception = exception;
            }

        /// <summary>
        /// Constructs an instance of this class describing an error that was caused by an exception
        /// where the nessage is just the exception's Message.
        /// </summary>
        /// <param name="errorIndex"></param>
        /// <param name="exception"></param>
        public ExecutionError (int errorIndex, Exception exception)
            {
            if (exception == null)
                throw Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("exception"));
            m_errorIndex = errorIndex;
            // The message is taken from the exception, so it is never null here.
            m_errorMessage = exception.Message;
            m_exception = exception;
            }

        /// <summary>
        /// error message
        /// </summary>
        public string ErrorMessage {get {return m_errorMessage;}}
        /// <summary>
        /// The index of the operation that failed/threw an exception
        /// </summary>
        public int ErrorIndex {get {return m_errorIndex;}}
        /// <summary>
        /// exception caused by this error or null.
        /// </summary>
        public Exception InnerException {get {return m_exception;}}        
        }
    }
