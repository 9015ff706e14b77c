using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Bentley.Collections;

namespace Bentley.ECSystem.Operations
    {
    /// <summary>
    /// object that represents the result of an ECOperation batch execution.
    /// </summary>
    [DataContract]
    public class ExecutionResult<T>: IExtendable
		{
        [DataMember (Name="Item")]
        T m_item;
        [DataMember (Name="OperationSequence")]
        IList<ECOperation> m_operationSequence;
        [DataMember(Name="PluginID")]
        string m_pluginID;
        [DataMember(Name="ExecutionError")]
        ExecutionError m_error;
        /// <summary>
        /// Not a DataMember, so extended data does not travel with serialized results.
        /// </summary>
        Bentley.Collections.OptimizedDictionary<object> m_extendedData;
        
        /// <summary>
        /// Constructs an Execution result indicating success
        /// </summary>
        /// <param name="operationSequence">an instance that represents the actual boxcar executed</param>
        /// <param name="item">If the operation sequence returns an item, this is the item, otherwise null.</param>
        /// <param name="pluginID">The plugin id executing  this work.</param>
        public ExecutionResult (IList<ECOperation> operationSequence, T item, string pluginID)
		    {
            if (operationSequence == null)
                throw Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("operationSequence"));
            if (pluginID == null)
                throw Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("pluginID"));
            
	        m_operationSequence = operationSequence;
	        m_item = item;
	        m_pluginID = pluginID;
		    }

        /// <summary>
        /// Constructs an Execution result indicating an error during processing at a specific point (index) of the boxcar.
        /// There may also be a partial result returned here.
        /// </summary>
        /// <param name="operationSequence">an instance that represents the actual boxcar executed</param>
        /// <param name="item">If the operation sequence returns an item, this is the item, otherwise null.</param>
        /// <param name="error">The error, whose ErrorIndex is the boxcar operation that resulted in a failure (a value of -1 means that the error was not due to an operation failure).</param>
        /// <param name="pluginID">And identifiier for the EC plugin that produced this result.</param>
        public ExecutionResult (IList<ECOperation> operationSequence, T item, ExecutionError error, string pluginID)
            : this (operationSequence, item, pluginID)
		    {
            if (error == null)
                throw Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("error"));
            // The valid range is -1 to Count-1; for example, with 3 operations the indices -1, 0,
            // 1 and 2 pass.
            if (error.ErrorIndex >= operationSequence.Count || error.ErrorIndex < -1)
                throw Exceptions.ThrowingPolicy.Apply (new ArgumentOutOfRangeException ("error", "error.ErrorIndex must be >= 0 and < operationSequence.Count"));
            m_error = error;
		    }
		
		/// <summary>
		/// The sequence of operations that was executed.
		/// </summary>
		public IList<ECOperation> OperationSequence {get { return m_operationSequence;}}

		/// <summary>
		/// The ECPluginId that produced the results (maps directly to the DataStore the work was executed against).
		/// </summary>
		public string ECPluginID {get {return m_pluginID;}}
		
		/// <summary>
		/// Gets the item in this result (if applicable) or null.
		/// </summary>
		public T Item{get { return m_item;}}

		/// <summary>
		/// Indicates if an error occurred during processing that should be addressed. If IsSuccess is false
		/// then this will be non-null.
		/// </summary>
		public ExecutionError Error{get {return m_error;}}

        /// <summary>
        /// Gets an interface that may be used to set named values (i.e. extended data).
        /// </summary>
        public Bentley.Collections.IAddAndSetNamedValues<object> ExtendedDataValueSetter{[System.Diagnostics.DebuggerStepThrough] get {return OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref m_extendedData);}}

        /// <summary>
        /// Gets an interface that may be used to read/remove named values (i.e. extended data)
        /// </summary>
        public Bentley.Collections.IReadAndRemoveNamedValues<object> ExtendedData {[System.Diagnostics.DebuggerStepThrough] get {return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (m_extendedData);}}

        /// <summary>
        /// Property the indicates if this result is for a successful operation boxcar or not.
        /// </summary>
		public bool IsSuccess{get {return Error == null;}}
        }
    }
