/*
 * Exception type layered on EnvironmentalException. The overloads that take a UnitSpecification
 * add that specification's multi-line ToString dump to the caller's message.
 */
using System;
using Bentley.Exceptions;

namespace Bentley.Units.Core
    {
    [Serializable]
    public class MalformedUnitSpecificationException : EnvironmentalException
        {
        public MalformedUnitSpecificationException() 
            {
            }

        public MalformedUnitSpecificationException(string message) 
            : base(message)
            {
            }

        public MalformedUnitSpecificationException(string message, Exception innerException)
            : base(message, innerException)
            {
            }

        /// <summary>
        /// For example, message "Bad spec" gives "Bad spec  UnitSpecification: ClassName: ..."
        /// followed by the other newline-separated fields. The overload below joins the two parts
        /// without the two spaces.
        /// </summary>
        public MalformedUnitSpecificationException(string message, UnitSpecification unitSpec) 
            : base(message + "  UnitSpecification: " + unitSpec.ToString())
            {
            }

        public MalformedUnitSpecificationException(string message, UnitSpecification unitSpec, Exception innerException) 
            : base(message + "UnitSpecification: " + unitSpec.ToString(), innerException)
            {
            }

        /// <summary>
        /// Needed for [Serializable]: the runtime calls this constructor to rebuild the exception
        /// during deserialization.
        /// </summary>
        protected MalformedUnitSpecificationException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
            {
            }
        }
    }
