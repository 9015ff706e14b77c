/*
 * Defines the exceptions that persistence code raises, each built on one of three Bentley
 * exception categories. InsufficientPrivilegesException is a UserFriendlyException, and
 * DuplicateInstanceException and ResourceNotSupportedException are ProgrammerExceptions. The other
 * six are EnvironmentalExceptions. Every class has the same four constructors: a parameterless one
 * that uses the class name as the message, one that takes a message, one that takes a message and
 * an inner exception, and a protected serialization constructor.
 */
using System;
using Bentley.Exceptions;
using System.Runtime.Serialization;
using Bentley.ECSystem.Operations;

namespace Bentley.EC.Persistence.Operations
    {
    /// <summary>
    /// The only class here derived from UserFriendlyException, so handlers that catch that category
    /// see it while the other eight fall elsewhere.
    /// </summary>
    [Serializable]
    public class InsufficientPrivilegesException : UserFriendlyException
        {
        /// <summary>
        /// The class name is passed as the message, so an exception built this way never has an
        /// empty message.
        /// </summary>
        public InsufficientPrivilegesException ()
            : base ("InsufficientPrivilegesException")
            { }

        public InsufficientPrivilegesException (String message)
            : base (message)
            { }

        /// <summary>
        /// Keeps the caught cause as InnerException so the original failure is not lost when it is
        /// rethrown as this type.
        /// </summary>
        public InsufficientPrivilegesException (String message, Exception innerException)
            : base (message, innerException)
            { }

        /// <summary>
        /// Called by the runtime when a [Serializable] exception is rebuilt from serialized data;
        /// without it, deserializing this type would fail.
        /// </summary>
        protected InsufficientPrivilegesException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            { }
        }

    /// <summary>
    /// A ProgrammerException, so a duplicate is grouped with caller errors rather than with
    /// environmental conditions.
    /// </summary>
    [Serializable]
    public class DuplicateInstanceException : ProgrammerException
        {
        public DuplicateInstanceException ()
            : base ("DuplicateInstanceException")
            { }

        public DuplicateInstanceException (String message)
            : base (message)
            { }

        public DuplicateInstanceException (String message, Exception innerException)
            : base (message, innerException)
            { }

        protected DuplicateInstanceException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            { }
        }

    /// <summary>
    /// An EnvironmentalException: a missing instance is grouped with conditions of the repository
    /// rather than with caller mistakes.
    /// </summary>
    [Serializable]
    public class InstanceDoesNotExistException : EnvironmentalException
        {
        public InstanceDoesNotExistException ()
            : base ("InstanceDoesNotExistException")
            { }

        public InstanceDoesNotExistException (String message)
            : base (message)
            { }

        public InstanceDoesNotExistException (String message, Exception innerException)
            : base (message, innerException)
            { }

        protected InstanceDoesNotExistException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            { }
        }

    /// <summary>
    /// Also environmental, covering a relationship whose endpoint instance is absent.
    /// </summary>
    [Serializable]
    public class RelationshipEndpointNotExistException : EnvironmentalException
        {
        public RelationshipEndpointNotExistException ()
            : base ("RelationshipEndpointNotExistException")
            { }

        public RelationshipEndpointNotExistException (String message)
            : base (message)
            { }

        public RelationshipEndpointNotExistException (String message, Exception innerException)
            : base (message, innerException)
            { }

        protected RelationshipEndpointNotExistException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            { }
        }

    /// <summary>
    /// Constructors are listed in a different order from the classes above, but the set is the
    /// same: message, message with inner exception, default, serialization.
    /// </summary>
    [Serializable]
    public class LockRequiredException : EnvironmentalException
        {
        public LockRequiredException (String message)
            : base (message)
            {
            }

        public LockRequiredException (String message, Exception innerException)
            : base (message, innerException)
            {
            }

        public LockRequiredException ()
            : base ("LockRequiredException")
            { }

        protected LockRequiredException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            { }
        }

    /// <summary>
    /// Environmental, like the resource-missing exceptions below.
    /// </summary>
    [Serializable]
    public class SchemaNotSupportedException : EnvironmentalException
        {
        public SchemaNotSupportedException (String message)
            : base (message)
            {
            }

        public SchemaNotSupportedException (String message, Exception innerException)
            : base (message, innerException)
            {
            }

        public SchemaNotSupportedException ()
            : base ("SchemaNotSupportedException")
            { }

        protected SchemaNotSupportedException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            { }
        }

    /// <summary>
    /// The second ProgrammerException in this file; ResourceNotExistException and
    /// ResourceRequiredException below are environmental.
    /// </summary>
    [Serializable]
    public class ResourceNotSupportedException : ProgrammerException
        {
        public ResourceNotSupportedException (String message)
            : base (message)
            {
            }

        public ResourceNotSupportedException (String message, Exception innerException)
            : base (message, innerException)
            {
            }

        /// <summary>
        /// The default message is the class name, as in every other class here.
        /// </summary>
        public ResourceNotSupportedException ()
            : base ("ResourceNotSupportedException")
            { }

        protected ResourceNotSupportedException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            { }
        }

    /// <summary>
    /// Environmental, taking the same four constructors.
    /// </summary>
    [Serializable]
    public class ResourceNotExistException : EnvironmentalException
        {
        public ResourceNotExistException (String message)
            : base (message)
            {
            }

        public ResourceNotExistException (String message, Exception innerException)
            : base (message, innerException)
            {
            }

        public ResourceNotExistException ()
            : base ("ResourceNotExistException")
            { }

        protected ResourceNotExistException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            { }
        }

    /// <summary>
    /// Environmental; the parameterless form again uses the class name as its message.
    /// </summary>
    [Serializable]
    public class ResourceRequiredException : EnvironmentalException
        {
        public ResourceRequiredException (String message)
            : base (message)
            {
            }

        public ResourceRequiredException (String message, Exception innerException)
            : base (message, innerException)
            {
            }

        public ResourceRequiredException ()
            : base ("ResourceRequiredException")
            { }

        protected ResourceRequiredException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            { }
        }
    }
