using System;
using System.Collections.Generic;

using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Operations
    {
    /// <summary>
    /// Represents an exception that is thrown when an operation is not supported by an ECPluginService.
    /// </summary>
    [Serializable()]
    public class OperationNotSupportedException : ProgrammerException
        {
        IList<ECOperation>  m_operationSequence;
        int                 m_index;

        ///<summary>
        /// Initializes a new instance of the OperationNotSupportedException class.
        /// </summary>
        public OperationNotSupportedException() : base () { }

        /// <summary>
        ///  Initializes a new instance of the OperationNotSupportedException class with a specified error message.
        /// </summary>
        /// <param name="message">We do not yet implement localization</param>            
        public OperationNotSupportedException(String message) : base (message) 
            { 
            m_operationSequence = new List<ECOperation>();
            m_index = -1;
            }

        /// <summary>
        /// Initializes a new instance of the OperationNotSupportedException class with a specified error message 
        ///  and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">We do not yet implement localization</param>
        /// <param name="innerException"></param>
        public OperationNotSupportedException(String message, Exception innerException) : base (message, innerException) 
            { 
            m_operationSequence = new List<ECOperation>();
            m_index = -1;
            }

        /// <summary>
        /// Initializes a new instance of the OperationNotSupportedException class with a specified OperationSequence sequence,
        /// Index,and error message.
        /// </summary>
        /// <param name="message">We do not yet implement localization</param>
        /// <param name="operationSequence">Operation Sequence Generation by ECPluginService</param>
        /// <param name="index">Index Position of Operation</param>
        public OperationNotSupportedException(String message, IList<ECOperation> operationSequence, int index) 
            : base (message) 
            {
            if (null == operationSequence)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("operationSequence"));
                }
            m_operationSequence = operationSequence;
            m_index = index;
            }

        /// <summary>
        /// Initializes a new instance of the OperationNotSupportedException class with a specified Sequence, 
        /// Index position error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">We do not yet implement localization</param>
        /// <param name="innerException"></param>
        /// <param name="operationSequence">Operation Sequence Generation by ECPluginService</param>
        /// <param name="index">Index Position of Operation</param>
        public OperationNotSupportedException(String message, IList<ECOperation> operationSequence, int index, Exception innerException) 
            : base (message, innerException) 
            {
            if (null == operationSequence)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("operationSequence"));
                }
            m_operationSequence = operationSequence;
            m_index = index;
            }
        
        /// <summary>
        /// Initializes a new instance of the OperationNotSupportedException class with serialized data.
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected OperationNotSupportedException(SerializationInfo serializationInfo, StreamingContext streamingContext) 
            : base(serializationInfo, streamingContext)
            {
            m_index = (int) serializationInfo.GetValue("index", typeof(int));
            m_operationSequence = (IList<ECOperation>)serializationInfo.GetValue("operationSequence", typeof(IList<ECOperation>));
            }

        /// <summary>
        /// Gets Operation Sequence of the exception
        /// </summary>
        public IList<ECOperation> OperationSequence
            {
            get {return m_operationSequence;}
            }

        /// <summary>
        /// Gets Index position of exception
        /// </summary>
        public int Index
            {
            get {return m_index;}
            }
        
        /// <summary>
        /// Populates the specified <see cref="SerializationInfo"/> with the data needed 
        /// to serialize the target object.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
            info.AddValue("operationSequence", OperationSequence);
            info.AddValue("index", Index);
            base.GetObjectData(info, context);
            }
        }

#if ECSYSTEM_151_REPEATS // InvalidOperationSequenceException and OperationSequenceHelper stand again, built, in 178/src/Operations
    /// <summary>
    /// Represents an exception that is thrown when an operation sequence is not valid and/or cannot be fixed.
    /// </summary>
    [Serializable()]
    public class InvalidOperationSequenceException : ProgrammerException
        {
        IList<ECOperation> m_operationSequence;

        /// <summary>
        /// Initializes a new instance of the InvalidOperationSequenceException class.
        /// </summary>
        public InvalidOperationSequenceException() : base () {}


        /// <summary>
        ///  Initializes a new instance of the InvalidOperationSequenceException class.
        /// </summary>
        /// <param name="message">We do not yet implement localization</param>
        public InvalidOperationSequenceException(String message) : base (message) 
            {
            m_operationSequence = new List<ECOperation>();
            }

        /// <summary>
        /// Initializes a new instance of the InvalidOperationSequenceException class with a specified error message 
        ///  and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">We do not yet implement localization</param>
        /// <param name="innerException"></param>
        public InvalidOperationSequenceException(String message, Exception innerException) : base (message, innerException) 
            {
            m_operationSequence = new List<ECOperation>();
            }

        /// <summary>
        /// Initializes a new instance of the InvalidOperationSequenceException class with a specified OperationSequence sequence,
        /// and error message
        /// </summary>
        /// <param name="message"></param>
        /// <param name="operationSequence"></param>
        public InvalidOperationSequenceException(String message, IList<ECOperation> operationSequence) 
            : base (message) 
            {
            if (null == operationSequence)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("operationSequence"));
                }
            m_operationSequence = operationSequence;
            }

        /// <summary>
        /// Initializes a new instance of the InvalidOperationSequenceException class with a specified OperationSequence sequence,
        /// error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="operationSequence"></param>
        /// <param name="innerException"></param>
        public InvalidOperationSequenceException(String message, IList<ECOperation> operationSequence, Exception innerException) 
            : base (message, innerException) 
            {
            if (null == operationSequence)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("operationSequence"));
                }
            m_operationSequence = operationSequence;
            }
        
        /// <summary>
        /// Initializes a new instance of the InvalidOperationSequenceException class with serialized data.
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected InvalidOperationSequenceException(SerializationInfo serializationInfo, StreamingContext streamingContext) 
            : base(serializationInfo, streamingContext)
            {
            m_operationSequence = (IList<ECOperation>)serializationInfo.GetValue("operationSequence", typeof(IList<ECOperation>));
            }

         /// <summary>
        /// Gets Operation Sequence
        /// </summary>
        public IList<ECOperation> OperationSequence
            {
            get {return m_operationSequence;}
            }

        /// <summary>
        /// Populates the specified <see cref="SerializationInfo"/> with the data needed 
        /// to serialize the target object.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
            info.AddValue("operationSequence", OperationSequence);
            base.GetObjectData(info, context);
            }
        }

    /// <summary>
    /// Helper methods for building operation sequences.
    /// </summary>
    public static class OperationSequenceHelper
        {
        /// <summary>
        /// Create Operation Sequence
        /// </summary>
        /// <param name="operations"></param>
        /// <returns>the sequence of operations to be executed</returns>
        public static IList<ECOperation> CreateSequence(params ECOperation[] operations)
            {
            return new List<ECOperation>(operations);
            }
        }
#endif
    }
