/*
 * Defines the exception that carries the per-property failures gathered while copying or
 * transforming several ECInstances. The message and inner exception go unchanged to
 * UserFriendlyException. The failures are exposed read-only through
 * PropertyTransformationFailures. The serialization constructor restores that collection from the
 * entry keyed by s_propCopyExString, so whatever writes that entry must use the same key and a
 * compatible type.
 */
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
    public partial class InstanceTransformationFailureException : UserFriendlyException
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
            // Returns the stored reference itself. None of the three public constructors assigns
            // the field, so right after construction through them this returns null rather than an
            // empty sequence.
            get { return m_propertyTransformationFailures; }
        }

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
        /// Runs when a serialized instance is read back. The base constructor restores the standard
        /// exception state first, and then the failure list is read.
        /// </summary>
        protected InstanceTransformationFailureException(SerializationInfo serializationInfo, StreamingContext streamingContext) : 
            base (serializationInfo, streamingContext)
        {
            // SerializationInfo.GetValue throws if no entry has this key or if the stored value
            // cannot be converted to the requested type. A stored null gives a null collection.
            m_propertyTransformationFailures = (IEnumerable<PropertyTransformationFailureInfo>)serializationInfo.GetValue(s_propCopyExString, typeof(IEnumerable<PropertyTransformationFailureInfo>));
        }
    }
}
