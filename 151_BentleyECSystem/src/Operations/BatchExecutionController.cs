using System;
using Bentley.Exceptions;
using System.Runtime.Serialization;

namespace Bentley.ECSystem.Operations
    {
    /// <summary>
    /// Object used to control batch execution of ECOperations. Operation sequences may be
    /// executed against cooperating data sources in a batch. Cooperating data sources will take
    /// what advantages they can potentially possess being in a batch to execute the operations
    /// against the underlying data source in a more efficient way. That criteria is probably
    /// at least one of two things:
    /// 1) The data source may physically support doing this as a batch (I.e. SQL Server XML Updategrams)
    /// 2) The data source may support taking advantage of physical locality (i.e. a consecutive 
    ///    set of inserts to the same table affecting the same page where the place the data on disk
    ///    is physically ordered to fit on the same page and are sorted in the batch for simplicity)
    /// </summary>
	[DataContract]
	public class BatchExecutionController<T>
        {
        /// <summary>
        /// Stored setting; the property below also needs a handler attached to report success.
        /// </summary>
        [DataMember (Name="RaiseOnSuccessResult")]
		bool m_raiseOnSuccessResult;
		
        bool m_executionResultHandlerAvailable, m_continuingBatchHandlerAvailable;

        /// <summary>
        /// Each controller gets a new GUID key by default, which a setter may replace.
        /// </summary>
        [DataMember]
		public string Key {get {return m_key;} set {m_key = value;}}
		string m_key;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="raiseOnSuccessResult">indicates whether an execution result should be returned on success.</param>
        public BatchExecutionController(bool raiseOnSuccessResult)
            {
            m_raiseOnSuccessResult = raiseOnSuccessResult;
            m_key = Guid.NewGuid().ToString();
            }

        /// <summary>
        /// indicates whether successful execution results should be returned or not.
        /// </summary>
        public virtual bool RaiseOnSuccessResult {get { if(null == ExecutionResultAvailable) return false; return m_raiseOnSuccessResult;}}

        /// <summary>
        /// Raised when an execution result is available. If no event handler is set, an unsuccessful
        /// result is propagated as a BatchExecutionTerminatedException.
        /// </summary>
        public event EventHandler<ExecutionResultAvailableEventArgs<T>> ExecutionResultAvailable;
		
		/// <summary>
		/// This method is used to encourage clients of this class to report partial results to this controller and to insure
		/// that the handling of the partial results to ECX may be shared.
		/// </summary>
		/// <param name="result"></param>
		/// <remarks>
		/// Implementations of BatchExecutionController may override this controller to 
		/// report activities to the event log or otherwise monitor ECX activity.
		/// </remarks>
		public virtual void RaiseExecutionResultAvailable (ExecutionResult<T> result)
		    {
		    // Successful results are dropped unless a handler is attached and success reporting
		    // was requested.
		    if (result.IsSuccess && !RaiseOnSuccessResult)
	            return;
	        // Copy the delegate so a handler removed on another thread between check and call
	        // cannot cause a null call.
	        EventHandler<ExecutionResultAvailableEventArgs<T>> raiseExecutionResultAvailable = this.ExecutionResultAvailable;
	        if (raiseExecutionResultAvailable != null)
	            raiseExecutionResultAvailable (this, new ExecutionResultAvailableEventArgs<T> (result));
	        else
	            {
	            // With no handler a failure must not be lost, so it is thrown; successes are
	            // silently dropped.
	            if (!result.IsSuccess)
	                {
                    string message = "Exception occurred while no ExecutionResultAvailable event handler was set, so the InnerException is being " +
                        "propagated. Use a BatchExecutionController and set its ExecutionResultAvailable event handler in order to allow continued " +
                        "processing after encountering an exception.";
                    // Result.Error is non-null here, because IsSuccess is false only when Error is
                    // set.
                    if(null != result.Error.InnerException)
                        message += "\nInner Exception:\n" + result.Error.InnerException.Message + "\n" + result.Error.InnerException.StackTrace;
                    else
                        message += "\nError:\n" + result.Error.ErrorMessage;
	                throw ThrowingPolicy.Apply (new BatchExecutionTerminatedException (message, result.Error.InnerException));
	                }
	            }
		    }

        #region Batch Control
        /// <summary>
        /// This event may be attached to in order to determine if it is possible to cancel
        /// an ongoing batch in order to keep the plugin from hogging the system and in order
        /// to check that a plugin is not running too long. Attach to this event and set the
        /// Cancel flag in the parameters if you wish to stop the batch.
        /// </summary>
        /// <remarks>
        /// The plug-in reads this value after certain "atomic" actions have taken place for
        /// the batch, so it may or may not actually respect the cancel.
        /// </remarks>
         public event EventHandler<ContinuingBatchEventArgs> ContinuingBatch;
         
        /// <summary>
        /// This method exists on the controller class to encourage the adapter to invoke an event to be notified
        /// that the system should continue executing the boxcar. This method must be called on annonymous executions
        /// as well as on exceutions that were launched with explicit boxcars.
        /// </summary>
        /// <param name="reasonForCancel">Provides the reason the system was shut down.</param>
        /// <returns>True if the system may continue processing, otherwise false</returns>.
        public virtual bool CanContinue (out string reasonForCancel)
            {
            // Without handlers the batch always continues and the reason is null.
            EventHandler<ContinuingBatchEventArgs> continuingBatch = this.ContinuingBatch;
            if (continuingBatch != null)
                {
                ContinuingBatchEventArgs args = new ContinuingBatchEventArgs ();
                continuingBatch (this, args);
                if (args.Cancel)
                    {
                    // The reason may be empty if the handler cancelled without setting it.
                    reasonForCancel = args.ReasonForCancel;
                    return false;
                    }
                }
            reasonForCancel = null;
            return true;
            }

        /// <summary>
        /// This method asks the system whether we should continue executing a boxcar. If the boxcar is
        /// supposed to be cancelled, it will throw a BatchExecutionTerminatedException. Most adapters
        /// should use this method instead of the CanContinue method as it handles the typical case
        /// of shutting down a boxcar in a simpler methodology.
        /// </summary>
        public virtual void ThrowIfCanceled ()
            {
            string reasonForCancel;
            if (!CanContinue (out reasonForCancel))
                throw new BatchExecutionTerminatedException (reasonForCancel);
            }
        #endregion
        
        /// <summary>
        /// Indicates whether this controller is capable of indicating an execution result is available, in the first place.
        /// </summary>
        [DataMember]
		public bool ExecutionResultHandlerAvailable { get{ return m_executionResultHandlerAvailable || ExecutionResultAvailable != null;} private set{ m_executionResultHandlerAvailable = value;} }
        
        /// <summary>
        /// Indicates whether this controller will respond to a client canceling or continuing the boxcar operation.
        /// </summary>
        [DataMember]
		public bool ContinuingBatchHandlerAvailable { get{ return m_continuingBatchHandlerAvailable || ContinuingBatch != null;} private set{ m_continuingBatchHandlerAvailable = value;} }
        }

    /// <summary>
    /// May be thrown as a user exception object to stop a batch with a reason that will 
    /// be roundtripped via transactions.
    /// </summary>
    [Serializable]
    public class BatchExecutionTerminatedException : ProgrammerException
        {
        /// <summary>
        /// basic constructor
        /// </summary>
        public BatchExecutionTerminatedException() {}
        /// <summary>
        /// constructor for bubble-up exceptions
        /// </summary>
        /// <param name="message"></param>
        public BatchExecutionTerminatedException(string message) : base(message) {}
        /// <summary>
        /// constructor for inner exceptions
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public BatchExecutionTerminatedException(string message, Exception innerException) : base (message, innerException) {}

        /// <summary>
        /// constructor used when deserializinng and exception
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected BatchExecutionTerminatedException (System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext) : base (serializationInfo, streamingContext) {}
        }
    }
