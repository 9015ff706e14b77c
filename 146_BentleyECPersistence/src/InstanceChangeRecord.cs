using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// A class that contains all the information for a change to an <see cref="IECInstance"/> or an <see cref="IECRelationshipInstance"/>
    /// that has taken place in the system since the last load or save (the last unlock).
    /// </summary>
    public class InstanceChangeRecord : IExtendable
        {
        // The extended data for this InstanceChangeRecord
        private OptimizedDictionary<object> m_extendedData;

        // Member variables
        private ChangeSetElementState m_instanceChangeType;
        /// <summary>
        /// The id is never null or empty and the class never null; the main constructor enforces
        /// both.
        /// </summary>
        private string m_instanceIdBeforeChange;
        private IECClass m_classOfInstance;

        /// <summary>
        /// Can be null if instance is deleted.
        /// </summary>
        private IECInstance m_instanceAfterChange;

        /// <summary>
        /// Can be null if instance is not deleted.
        /// </summary>
        private IECInstance m_deletedInstance;

        /// <summary>
        /// Starts as Existing and changes only through the ResourceChangeType setter.
        /// </summary>
        private ChangeSetElementState m_resourceChangeType;
        private IList<PropertyValueDifference> m_propertyValueDifferences;

        /// <summary>
        /// Creates an instance of the InstanceChangeRecord class
        /// </summary>
        /// <param name="instanceChangeType"></param>
        /// <param name="classOfInstance"></param>
        /// <param name="instanceIdBeforeChange"></param>
        /// <param name="propertyValueDifferences">Can be null if not looking at an instance modified event.</param>
        public InstanceChangeRecord (ChangeSetElementState instanceChangeType, IECClass classOfInstance
                                                , string instanceIdBeforeChange, IList<PropertyValueDifference> propertyValueDifferences)
            {
            // Class and id are checked here; every other constructor chains to this one.
            if (classOfInstance == null)
                {
                throw ThrowingPolicy.Apply<ArgumentNullException> (new ArgumentNullException ("classOfInstance"));
                }

            if (string.IsNullOrEmpty (instanceIdBeforeChange))
                {
                throw ThrowingPolicy.Apply<ArgumentNullException> (new ArgumentNullException ("instanceIdBeforeChange"));
                }

            m_instanceChangeType = instanceChangeType;
            m_classOfInstance = classOfInstance;
            m_instanceIdBeforeChange = instanceIdBeforeChange;
            m_resourceChangeType = ChangeSetElementState.Existing;
            // Property differences are kept only for Deleted and Modified records and dropped for
            // any other state; for example an Added record always ends up with null.
            m_propertyValueDifferences = (instanceChangeType == ChangeSetElementState.Deleted ||
                                                            instanceChangeType == ChangeSetElementState.Modified)
                                                            ? propertyValueDifferences : null;
            }

        /// <summary>
        /// Creates an instance of the InstanceChangeRecord class
        /// </summary>
        /// <param name="instanceChangeType"></param>
        /// <param name="classOfInstance"></param>
        /// <param name="instanceIdBeforeChange"></param>
        public InstanceChangeRecord (ChangeSetElementState instanceChangeType, IECClass classOfInstance, string instanceIdBeforeChange)
            : this (instanceChangeType, classOfInstance, instanceIdBeforeChange, null)
            {
            }

        /// <summary>
        /// Creates an instance of the InstanceChangeRecord class
        /// </summary>
        /// <param name="instanceChangeType"></param>
        /// <param name="instanceIdBeforeChange"></param>
        /// <param name="instanceAfterChange"></param>
        /// <param name="propertyValueDifferences"></param>
        public InstanceChangeRecord (ChangeSetElementState instanceChangeType, string instanceIdBeforeChange, IECInstance instanceAfterChange,
                                                            IList<PropertyValueDifference> propertyValueDifferences)
            : this (instanceChangeType, instanceIdBeforeChange, instanceAfterChange, propertyValueDifferences, false)
            {
            }

        /// <summary>
        /// The class is read from the instance before the null check below runs, so a null instance
        /// fails in that cast rather than with ArgumentNullException.
        /// </summary>
        internal InstanceChangeRecord (
                        ChangeSetElementState instanceChangeType,
                        string subjectInstanceId, IECInstance subjectInstance,
                        IList<PropertyValueDifference> propertyValueDifferences,
                        bool allowOverrideForDelete)
            : this (instanceChangeType, ((IECNamedValueContainer)subjectInstance).ClassDefinition, subjectInstanceId, propertyValueDifferences)
            {
            if (subjectInstance == null)
                {
                throw ThrowingPolicy.Apply<ArgumentNullException> (new ArgumentNullException ("subjectInstance"));
                }

            // Public callers cannot pass Deleted here; only internal code that sets
            // allowOverrideForDelete can record a deleted instance.
            if (ChangeSetElementState.Deleted == instanceChangeType && !allowOverrideForDelete)
                {
                throw ThrowingPolicy.Apply<ProgrammerException> (new ProgrammerException ("Deleted state in this constructor is not supported."));
                }

            // Exactly one of DeletedInstance and InstanceAfterChange is set, chosen by the change
            // type.
            if (ChangeSetElementState.Deleted == instanceChangeType)
                {
                m_deletedInstance = subjectInstance;
                m_instanceAfterChange = null;
                }
            else
                {
                m_instanceAfterChange = subjectInstance;
                m_deletedInstance = null;
                }
            }

        /// <summary>
        /// Creates an instance of the InstanceChangeRecord class
        /// </summary>
        /// <param name="instanceChangeType"></param>
        /// <param name="instanceIdBeforeChange"></param>
        /// <param name="instanceAfterChange"></param>
        public InstanceChangeRecord (ChangeSetElementState instanceChangeType, string instanceIdBeforeChange, IECInstance instanceAfterChange)
            :
            this (instanceChangeType, instanceIdBeforeChange, instanceAfterChange, null)
            {
            }

        #region Property Getters and Setters

        /// <summary>
        /// Gets accessor for the <see cref="IExtendable.ExtendedData"/>
        /// </summary>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref m_extendedData); }
            }

        /// <summary>
        /// Gets the <see cref="IExtendable.ExtendedData"/>
        /// </summary>
        public IReadAndRemoveNamedValues<object> ExtendedData
            {
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (m_extendedData); }
            }

        public ChangeSetElementState InstanceChangeType
            {
            get { return m_instanceChangeType; }
            }

        public ChangeSetElementState ResourceChangeType
            {
            get { return m_resourceChangeType; }
            set
                {
                m_resourceChangeType = value;
                }
            }

        public string InstanceIdBeforeChange
            {
            get { return m_instanceIdBeforeChange; }
            }

        public IECInstance InstanceAfterChange
            {
            get { return m_instanceAfterChange; }
            }

        /// <summary>
        /// The setter lets a deleted instance be attached after a record is built from class and id
        /// alone.
        /// </summary>
        public IECInstance DeletedInstance
            {
            get { return m_deletedInstance; }
            set { m_deletedInstance = value; }
            }

        public IECClass ClassOfInstance
            {
            get { return m_classOfInstance; }
            }

        #endregion

        public override string ToString ()
            {
            // The old and new ids are both shown only when an after-instance exists and its id
            // differs, for example "Modified::Pipe::old:A::new:B::Resource-Existing".
            if (InstanceAfterChange != null && InstanceIdBeforeChange != InstanceAfterChange.InstanceId)
                {
                return InstanceChangeType.ToString () + "::" + ClassOfInstance.Name + "::" + "old:" + InstanceIdBeforeChange + "::new:" + InstanceAfterChange.InstanceId + "::Resource-" + ResourceChangeType.ToString ();
                }

            return InstanceChangeType.ToString () + "::" + ClassOfInstance.Name + "::" + InstanceIdBeforeChange + "::Resource-" + ResourceChangeType.ToString ();
            }

        /// <summary>
        /// Gets the <see cref="PropertyValueDifference"/> instances in this <see cref="InstanceChangeRecord"/>.  Note that if you need
        /// to enlist the whole instance in the change, use the <see cref="InstanceAfterChange"/> instead of using <see cref="RepositoryXMLConverter.FromECInstance"/>
        /// to get the XML as this method does not retrieve member values that are defaulted.
        /// </summary>
        public IList<PropertyValueDifference> PropertyValueDifferences
            {
            get { return m_propertyValueDifferences; }
            }

        /// <summary>
        /// This replaces the list for any change type, unlike the constructor, which keeps
        /// differences only for Deleted and Modified.
        /// </summary>
        public void SetPropertyValueDifferences (IList<PropertyValueDifference> propertyValueDifferences)
            {
            m_propertyValueDifferences = propertyValueDifferences;
            }
        }
    }
