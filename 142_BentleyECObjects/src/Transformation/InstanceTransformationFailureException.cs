using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
{
    /***************************************************************************
    * This exception may be thrown by methods that copy or transform multiple
    * ECInstances if one or more of the instance property copy/transform attempts
    * fail.  The failures will be
    * included and contained in this exception.
    ***************************************************************************/
    [Serializable]
    public class InstanceTransformationFailureException : UserFriendlyException
    {
        //****************************************************************************
        // Exception serialization parameters
        //****************************************************************************
        private const string s_propCopyExString = "PropertyTransformationFailures";

        //****************************************************************************
        // Lifetime
        //****************************************************************************
        private IEnumerable<PropertyTransformationFailureInfo> m_propertyTransformationFailures;

        //****************************************************************************
        // Public Properties
        //****************************************************************************
        public IEnumerable<PropertyTransformationFailureInfo> PropertyTransformationFailures
        {
            // Holds whatever sequence the caller passed in, without copying it. It is null unless
            // the constructor that takes failures was used.
            get { return m_propertyTransformationFailures; }
        }

        /// <summary>
        /// These three constructors leave PropertyTransformationFailures null. Callers must check
        /// for null before enumerating.
        /// </summary>
        public InstanceTransformationFailureException()
        {
        }

        public InstanceTransformationFailureException(string failureMessage) : base(failureMessage)
        {
        }

        public InstanceTransformationFailureException(string failureMessage, Exception innerException) : base(failureMessage, innerException)
        {
        }

        /// <summary>
        /// The sequence is stored as it is, not enumerated. A lazy sequence is evaluated each time
        /// it is read.
        /// </summary>
        public InstanceTransformationFailureException(string failureMessage, IEnumerable<PropertyTransformationFailureInfo> propertyTransformationFailures) : base(failureMessage)
        {
            m_propertyTransformationFailures = propertyTransformationFailures;
        }

        protected InstanceTransformationFailureException(SerializationInfo serializationInfo, StreamingContext streamingContext) : 
            base (serializationInfo, streamingContext)
        {
            // The key must match the one written in GetObjectData. The stored sequence must have
            // been serializable when it was written.
            m_propertyTransformationFailures = (IEnumerable<PropertyTransformationFailureInfo>)serializationInfo.GetValue(s_propCopyExString, typeof(IEnumerable<PropertyTransformationFailureInfo>));
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.NoFlags | SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Adds this subclass's value before the base class writes its own state, so the base
            // exception's fields are also round-tripped.
            info.AddValue(s_propCopyExString, m_propertyTransformationFailures);
            base.GetObjectData(info, context);
        }
    }
}
