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
    public partial class InstanceTransformationFailureException : UserFriendlyException
        {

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

        #region Serialization members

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
