using System;
using System.Runtime.Serialization;

namespace Bentley.ECSystem.Operations
    {
    /// <summary>
    /// Event args for an execution result available event. Any client wishing to handle
    /// results and partial results may simply attach a handler to an object that supports
    /// this event.
    /// </summary>
    [DataContract]
    public class ExecutionResultAvailableEventArgs<T>: EventArgs
        {
        [DataMember (Name="ExecutionResult")]
        ExecutionResult<T> m_executionResult;
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="result">result to return through the args</param>
        public ExecutionResultAvailableEventArgs(ExecutionResult<T> result)
            {
            // Null results are rejected here so handlers can always read Result.
            if (result == null)
                throw Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("result"));
            m_executionResult = result;
            }

        /// <summary>
        /// The execution result.
        /// </summary>
        public ExecutionResult<T> Result {get {return m_executionResult;}}
        }
    }
