using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Exception for reporting Transformation failures related to source data.
    /// </summary>
    /// <remarks>
    /// This <see cref="InstanceTransformationFailureException"/> is used when a source instance fails during Transformation
    /// and the service settings specify that Transformations should continue after such failures.
    /// At the conclusion of the service, an instance of this exception with all the registered failures will be thrown.
    /// </remarks>
    [Serializable()]
    public class InstanceTransformationFailureException : UserFriendlyException
        {
        /// <summary>
        /// Key under which the failure list is stored when the exception is serialized.
        /// </summary>
        private const string s_propCopyExString = "PropertyTransformationFailures";

        /// <summary>
        /// Initializes a new instance of the <see cref="InstanceTransformationFailureException"/> class.
        /// </summary>
        public InstanceTransformationFailureException()
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstanceTransformationFailureException"/> class.
        /// </summary>
        /// <param name="failureMessage">The failure message.</param>
        public InstanceTransformationFailureException(string failureMessage)
            : base(failureMessage)
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstanceTransformationFailureException"/> class.
        /// </summary>
        /// <param name="failureMessage">The failure message.</param>
        /// <param name="innerException">The inner exception.</param>
        public InstanceTransformationFailureException(string failureMessage, Exception innerException)
            : base(failureMessage, innerException)
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstanceTransformationFailureException"/> class.
        /// </summary>
        /// <param name="failureMessage">The failure message.</param>
        /// <param name="propertyTransformationFailures">The property Transformation failures.</param>
        public InstanceTransformationFailureException(string failureMessage, IEnumerable<PropertyTransformationFailureInfo> propertyTransformationFailures)
                : base(failureMessage)
            {
            // The sequence is stored as given and not copied, so a lazy or changing sequence is
            // read again on every enumeration.
            this.m_propertyTransformationFailures = propertyTransformationFailures;
            }

        private IEnumerable<PropertyTransformationFailureInfo> m_propertyTransformationFailures;
        /// <summary>
        /// Gets the property Transformation failures.
        /// </summary>
        /// <value>
        /// The property Transformation failures.
        /// </value>
        public IEnumerable<PropertyTransformationFailureInfo> PropertyTransformationFailures
            {
            get { return m_propertyTransformationFailures; }
            }

        #region Serialization members
        /// <summary>
        /// Initializes a new instance of the <see cref="InstanceTransformationFailureException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected InstanceTransformationFailureException(SerializationInfo serializationInfo, StreamingContext streamingContext)
                : base (serializationInfo, streamingContext)
            {
            // Reads back what GetObjectData stored; an exception built without a failure list
            // round-trips as null.
            m_propertyTransformationFailures = (IEnumerable<PropertyTransformationFailureInfo>)serializationInfo.GetValue(s_propCopyExString, typeof(IEnumerable<PropertyTransformationFailureInfo>));
            }

        /// <summary>
        /// Stores the serialized data.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The context.</param>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
            // The failure sequence is written as the object it is, so its concrete type and each
            // element must be serializable.
            info.AddValue(s_propCopyExString, m_propertyTransformationFailures);
            base.GetObjectData(info, context);
            }
        #endregion
        }
    }
