/*
 * Defines a serializable ProgrammerException subtype for hash version mismatches, whose
 * constructors all forward to the base.
 */
using System;
using Bentley.Exceptions;

namespace Bentley.ECObjects
    {
    [Serializable]
    public class ECHashVersionMismatchException : Bentley.Exceptions.ProgrammerException
        {
        public ECHashVersionMismatchException() { }
        public ECHashVersionMismatchException(string message) : base(message) { }
        public ECHashVersionMismatchException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// The [Serializable] attribute needs this constructor to rebuild the exception from
        /// SerializationInfo.
        /// </summary>
        protected ECHashVersionMismatchException(
            System.Runtime.Serialization.SerializationInfo serializationInfo,
            System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
            {
            }
        }
    }
