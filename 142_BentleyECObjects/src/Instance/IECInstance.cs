using System;
using System.Collections;
using System.Collections.Generic;

using Bentley.ECObjects.Schema;
using Bentley.Collections;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Common behavior for all ECInstance or ECRelationshipInstances 
    /// </summary>
    public interface IECInstance : IECNamedValueContainer, IEnumerable<IECPropertyValue>, IECDump, ICloneable, IExtendable
        {
        #region Simple Properties

        /// <summary>
        /// Gets or sets the instance id.
        /// </summary>
        /// <value>The instance id.</value>
        string InstanceId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the instance is read only.
        /// </summary>
        /// <value>
        ///     <see langword="true"/> if the instance is read only; otherwise, <see langword="false"/>.
        /// </value>
        bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance contains any set property values or arrays with a non-zero length.
        /// </summary>
        /// <value>
        ///     <see langword="true"/> if this instance contains values; otherwise, <see langword="false"/>.
        /// </value>
        bool ContainsValues { get; }

        /// <summary>
        /// Gets or sets an object representing the ECInstance outside the realm of the ECObjects API.
        /// </summary>
        /// <value>The reference object.</value>
        object ReferenceObject { get; set; }

        /// <summary>
        /// Sets or returns the object that created the given ECInstance.
        /// </summary>
        /// <value>
        /// This object may be null, but must be an implementor of IECEnabler.  It may also be
        /// any object that gives meaning to a particular implementor of ECEnabler.
        /// </value>
        IECNamed Enabler { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Clears all the handlers for ECArrayCountChanged and ValueChanged.
        /// </summary>
        void ClearInstanceChangedEvents ();

        #region Event Handling
        
        /// <summary>
        /// Should be called to notify the instance that one of its contained property values has changed.
        /// </summary>
        /// <remarks>
        /// Primitive Value types of properties should call this anytime their propertyValue changes. Non-primitive types usually
        /// will not have to call this, since their notifications are passed up the heirarchy to the root IECInstance.
        /// <note>This does not validate that changedPropVal is not null.</note>
        /// </remarks>
        /// <param name="changedPropVal">The changed property value.</param>
        void OnECPropertyValueChanged (IECPropertyValue changedPropVal);

        /// <summary>
        /// This event is raised when OnECPropertyValueChanged is called.
        /// </summary>
        event ECPropertyValueChangedHandler ECPropertyValueChanged;

        /// <summary>
        /// Should be called to notify the instance that the size of an array has changed.
        /// </summary>
        /// <param name="changedArray">The array that has changed.</param>
        void OnECArrayCountChanged (IECArrayValue changedArray);
        
        /// <summary>
        /// This event is raised when OnECArrayCountChanged is called.
        /// </summary>
        event ECArrayCountChangedHandler ECArrayCountChanged;

        /// <summary>
        /// Should be called after changing the reference object via an interface other than the IECInstance itself.
        /// </summary>
        /// <remarks>
        /// Calling this method causes the ECReferenceObjectChanged event to be raised.
        /// </remarks>
        void OnECReferenceObjectChanged ();

        /// <summary>
        /// This event is raised when OnECReferenceObjectChanged is called.
        /// </summary>
        event ECReferenceObjectChangedHandler ECReferenceObjectChanged;
        
        /// <summary>
        /// Returns the collection of IECRelationshipInstances for this instance.
        /// </summary>
        IECRelationshipInstanceCollection GetRelationshipInstances ();
        #endregion

        #endregion
        }
    }
