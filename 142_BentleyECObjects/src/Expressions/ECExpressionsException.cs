using System;
using System.Runtime.Serialization;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Base class for all exceptions that may be thrown when parsing, compiling, or evaluating an expression.
    /// <para>
    /// Since ECExpressionsException inherits from ECObjectsException, when a ECExpressionsException
    /// exception is thrown, the ExceptionMessage which may be obtained from the ECObjectsException indicates where
    /// in the code the problem occurred.
    /// </para>
    /// <para>
    /// The ExceptionNode provides access to the node that was processed when the exception was thrown, providing
    /// insight into what part of the expresson is problematic.
    /// </para>
    /// </summary>
    [Serializable]
    public class ECExpressionsException : Bentley.ECObjects.ECObjectsException
        {
        /// <summary>
        /// The node is not serialized, so ExceptionNode is null on a deserialized copy of this
        /// exception.
        /// </summary>
        [NonSerialized]
        private Node m_node;
        
        /// <summary>
        /// Get/Set the node where the exception was detected.
        /// </summary>
        public Node ExceptionNode
            {
            get { return m_node; }
            set { m_node = value; }
            }
        public ECExpressionsException()
            {
            }
        public ECExpressionsException(string message)
            : base(message)
            {
            }
        public ECExpressionsException(string message, System.Exception innerException)
            : base(message, innerException)
            {
            }
        /// <summary>
        /// Serialization constructor; the subclasses below chain to it so they round-trip as well.
        /// </summary>
        protected ECExpressionsException(System.Runtime.Serialization.SerializationInfo serializationInfo,
                                        System.Runtime.Serialization.StreamingContext streamingContext) :
                                        base(serializationInfo, streamingContext)
            {
            }


        /// <summary>
        /// Used to report problems that occur during parsing of an expression.
        /// </summary>
        [Serializable]
        public class ParsingException : ECExpressionsException
            {
            public ParsingException()
                {
                }
            public ParsingException(string message)
                : base(message)
                {
                }
            public ParsingException(string message, System.Exception innerException)
                : base(message, innerException)
                {
                }
            protected ParsingException(System.Runtime.Serialization.SerializationInfo serializationInfo,
                                        System.Runtime.Serialization.StreamingContext streamingContext) :
                                        base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// Used to report exceptions that occurred in external methods invoked by expressions and returned an exception
        /// directly.
        /// </summary>
        [Serializable]
        public class ExternalException : ECExpressionsException
            {
            /// <summary>
            /// Always wraps an inner exception, because it reports a failure thrown by an external
            /// method that an expression called.
            /// </summary>
            public ExternalException(string message, System.Exception innerException)
                : base(message, innerException)
                {
                }
            protected ExternalException(System.Runtime.Serialization.SerializationInfo serializationInfo,
                                        System.Runtime.Serialization.StreamingContext streamingContext) :
                                        base(serializationInfo, streamingContext)
                {
                }
            }

        /// <summary>
        /// Used to report problems that occur when evaluating expressions, such as the use of improper operands.
        /// </summary>
        [Serializable]
        public class EvaluatorException : ECExpressionsException
            {
            public EvaluatorException()
                {
                }
            public EvaluatorException(string message)
                : base(message)
                {
                }
            public EvaluatorException(string message, System.Exception innerException)
                : base(message, innerException)
                {
                }
            protected EvaluatorException(System.Runtime.Serialization.SerializationInfo serializationInfo,
                                        System.Runtime.Serialization.StreamingContext streamingContext) :
                                        base(serializationInfo, streamingContext)
                {
                }
            }
        }
    }
