using Bentley.DesignSync.Interfaces;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Logging;
using Bentley.Exceptions;
using Bentley.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.DesignSync
{
    /// <summary>
    /// Manages transformation of domain data that is being considered for synchronization.
    /// </summary>
    /// <remarks>
    /// TransformManager instances are created for all operations when accepting
    /// and considering changes.  TransformManager classes use the configured
    /// transform handler to transfrom the domain to ModelClient instances.
    /// 
    /// TransformedInstanceTracker instances are used to track and avoid re-transforming
    /// already transformed source instances.  They also remember the target instance mapping
    /// so that relationship linkages can be maintained.
    /// </remarks>
    class TransformManager
    {
        #region Constructor
        /// <summary>
        /// Constructs a new instance of the <see cref="TransformManager"/> class.
        /// </summary>
        ///<param name="transformHandler">
        /// The ITransformHandler object responsible for transforming source
        /// domain instances into ModelClient transform subjects.
        /// </param>
        public TransformManager(ITransformHandler transformHandler)
        {
            m_logger.info("In TransformManager constructor... ");
            if (transformHandler == null)
            {
                m_logger.error("transforHandler is Null");
                // The null check runs before the handler is stored, so every later transform can
                // call m_TransformHandler without testing it.
                throw ThrowingPolicy.Apply(new ArgumentNullException("transformHandler"));
            }

            m_TransformHandler = transformHandler;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Performs an ecoem transformation from one set of transform subjects to another.  It then
        /// returns a list of new ECInstance objects.
        /// </summary>
        /// <param name="sourceList">
        /// The list of ecoem transform subject objects you want to transform.
        /// </param>
        /// <remarks>
        /// The source list of objects you want to transform is likely to be dependant on one another
        /// so you will usually just need to examine/transform one single object and the result
        /// will navigate to all otjects that are dependant on that object.
        /// </remarks>
        /// <remarks>
        /// The return is a list of new objects on which transformation has been performed and
        /// no ids are set yet. It is their job to keep calling this process until the the
        /// transformed objects are completely generic and meet the requirements of the service
        /// being used
        /// </remarks>
        /// <returns>Returns a list of transformed EC::Objects which are generic to a particular schema</returns>
        public List<IECInstance> TransformObjectSet(IEnumerable<IECInstance> sourceList)
        {
            m_logger.info("In TransformObjectSet method ...");
            if (sourceList == null)
            {
                m_logger.error("sourceList is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceList"));
            }

            List<IECInstance> targetList = new List<IECInstance>();

            // A fresh tracker per call means instances transformed in an earlier call are
            // transformed again rather than reused.
            m_InstanceTracker = new TransformedInstanceTracker();
            m_NullTransforms = new System.Runtime.Serialization.ObjectIDGenerator();

            foreach (IECInstance sourceInstance in sourceList)
            {
                IECInstance targetInstance = TransformECInstance(sourceInstance);
                if (targetInstance != null)
                {
                    DgnPlatformNET.DgnEC.DgnECDInstance sourceDgnInstance = sourceInstance as DgnPlatformNET.DgnEC.DgnECDInstance;
                    if (sourceDgnInstance != null)
                    {
                        DgnPlatformNET.Elements.Element sourceElement = sourceDgnInstance.Element;
                        // The source element is attached under KEY_ELEMENT only for DgnECDInstance
                        // sources; other sources produce targets without it.
                        targetInstance.ExtendedDataValueSetter.Add("KEY_ELEMENT", sourceElement);
                    }
                    // Sources whose handler returns null are dropped, so the result can be shorter
                    // than the source list.
                    targetList.Add(targetInstance);
                }
            }

            return targetList;
        }

        /// <summary>
        /// Performs an Ecoem transformation on ECInstance objects embedded in a
        /// ModelClientChangeSet.  Returns a new ChangeSet containing new ECInstances.
        /// </summary>
        /// <param name="sourceChangeSet">
        /// The ModelClientChangeSet containing ECInstances you wish to transform.
        /// </param>
        /// <returns>A ModelClientChangeSet containing new transformed ECInstances.</returns>
        public ChangeSet TransformChangeSet(ChangeSet sourceChangeSet)
        {
            m_logger.info("In TransformChangeSet method ...");
            if (sourceChangeSet == null)
            {
                m_logger.error("sourceChangeSet is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceChangeSet"));
            }

            m_InstanceTracker = new TransformedInstanceTracker();
            m_NullTransforms = new System.Runtime.Serialization.ObjectIDGenerator();
            ChangeSet targetChangeSet = new ChangeSet(false);
            // The first pass transforms everything, including related instances, before any state
            // is copied, so the second pass can look up every target.
            foreach (IECInstance sourceInstance in sourceChangeSet)
            {
                TransformECInstance(sourceInstance);
            }

            foreach (IECInstance sourceInstance in sourceChangeSet)
            {
                // Instances the handler refused to transform are never marked and are left out of
                // the target changeset.
                if (m_InstanceTracker.IsTransformed(sourceInstance))
                {
                    IECInstance targetInstance = m_InstanceTracker.GetTransformedInstance(sourceInstance);

                    // Several sources can map to one target, for example a relationship and an
                    // instance it reaches; only the first occurrence in the source order sets the
                    // state.
                    if (!targetChangeSet.InChangeSet(targetInstance))
                    {
                        CopyExtendedData(sourceInstance, targetInstance);

                        ChangeSetElementState changeSetState = sourceChangeSet.GetState(sourceInstance);
                        if (changeSetState == ChangeSetElementState.Modified)
                        {
                            List<IECPropertyValue> targetPropertyList = new List<IECPropertyValue>();
                            IEnumerator<IECPropertyValue> sourcePropertyList = sourceChangeSet.GetChangedPropertiesEnumerator(sourceInstance);
                            while (sourcePropertyList.MoveNext())
                            {
                                IECPropertyValue sourceProperty = sourcePropertyList.Current;
                                // Changed properties are matched by name; a changed property with
                                // no same-named target property is silently dropped from the
                                // modified list.
                                IECPropertyValue targetProperty = targetInstance.GetPropertyValue(sourceProperty.Property.Name);
                                if (targetProperty != null)
                                {
                                    targetPropertyList.Add(targetProperty);
                                }
                            }
                            targetChangeSet.MarkModified(targetInstance, targetPropertyList);
                        }
                        else
                        {
                            targetChangeSet.Add(targetInstance, changeSetState);
                        }
                    }
                }
            }
            return targetChangeSet;
        }

        /// <summary>
        /// Copies extended data from one ECInstance to another.
        /// </summary>
        /// <param name="sourceInstance">The instance to copy extended data from.</param>
        /// <param name="targetInstance">The instance to copy extended data to.</param>
        private static void CopyExtendedData(IECInstance sourceInstance, IECInstance targetInstance)
        {
            // Either side being null is treated as nothing to copy instead of an error.
            if (sourceInstance == null || targetInstance == null)
            {
                return;
            }

            foreach (string key in sourceInstance.ExtendedData.Keys)
            {
                // Add is used for every key, so a key that already exists on the target may clash
                // depending on how the setter handles duplicates.
                targetInstance.ExtendedDataValueSetter.Add(key, sourceInstance.ExtendedData[key]);
            }
        }

        /// <summary>
        /// Performs an ecoem transformation on a single ECStandard::ECInstance object.
        /// </summary>
        /// <param name="source">The ECStandard::ECInstance object to transform.</param>
        /// <remarks>
        /// This will traverse the full graph of ECInstances related to the instance you initially wish
        /// to transform (e.g. if you wish to only transform a sutructural model then you will also be 
        /// converting all the parts and other models that relate directly or indirectly to the structural model).
        /// 
        /// Since this is an initial test it doesn't expect the source to be too complicated but it is something
        /// that you should be aware of.
        /// </remarks>
        /// <returns>An ECStandard::ECInstance instance with values assigned that can be manaped in ecoem.</returns>
        private IECInstance TransformECInstance(IECInstance sourceInstance)
        {
            m_logger.info("In TransformECInstance method ...");
            if (sourceInstance == null)
            {
                m_logger.error("sourceInstance is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceInstance"));
            }

            // This check also stops endless recursion when relationships lead back to an instance
            // already visited.
            if (m_InstanceTracker.IsTransformed(sourceInstance))
            {
                return m_InstanceTracker.GetTransformedInstance(sourceInstance);
            }

            bool firstNull;
            if (m_NullTransforms.HasId(sourceInstance, out firstNull) != 0)
            {
                return null;
            }
            
            IECInstance targetInstance = null;
            IECRelationshipInstance sourceRelationshipInstance = sourceInstance as IECRelationshipInstance;
            if (sourceRelationshipInstance != null)
            {
                IECInstance sourceSource = sourceRelationshipInstance.Source;
                IECInstance sourceTarget = sourceRelationshipInstance.Target;

                IECInstance targetSource = null;
                IECInstance targetTarget = null;

                // Relationship ends are transformed first so the handler receives the already
                // transformed source and target; a missing end is passed as null.
                if (sourceSource != null)
                {
                    targetSource = TransformECInstance(sourceSource);
                }
                if (sourceTarget != null)
                {
                    targetTarget = TransformECInstance(sourceTarget);
                }
                if (m_InstanceTracker.IsTransformed(sourceInstance))
                {
                    return m_InstanceTracker.GetTransformedInstance(sourceInstance);
                }
                targetInstance = m_TransformHandler.GetTransformedRelationshipInstance(sourceRelationshipInstance, targetSource, targetTarget);
            }
            else
            {
                targetInstance = m_TransformHandler.GetTransformedInstance(sourceInstance);
            }

            // Successful transforms are recorded in the tracker; a null result is remembered
            // separately so the same source is not tried again.
            if (targetInstance != null)
            {
                m_InstanceTracker.MarkTransformed(sourceInstance, targetInstance);
            }
            else
            {
                m_NullTransforms.GetId(sourceInstance, out firstNull);
            }

            // Child relationships are transformed even when this instance's target is null, so
            // related instances still end up in the tracker.
            foreach (IECRelationshipInstance childSourceRelationship in sourceInstance.GetRelationshipInstances())
            {
                IECRelationshipInstance childTargetRelationship = TransformECInstance(childSourceRelationship)
                    as IECRelationshipInstance;
                if (childTargetRelationship != null && targetInstance != null)
                {
                    targetInstance.GetRelationshipInstances().Add(childTargetRelationship);
                }
            }
            return targetInstance;
        }

        #endregion

        #region Member Variables
        private ITransformHandler m_TransformHandler;
        private TransformedInstanceTracker m_InstanceTracker;
        private System.Runtime.Serialization.ObjectIDGenerator m_NullTransforms;
        /// <summary>
        /// Unlike the tracker's logger this is per instance and uses the short name
        /// "TransformManager".
        /// </summary>
        private ILogger m_logger = LoggerManager.CreateLogger("TransformManager");
        #endregion
    }

    /// <summary>
    /// Tracks an already transformed set of ModelClient transform subjects.
    /// </summary>
    /// <remarks>
    /// ModelClient::ECInstance does not support the GetHashCode implementation so ObjectIdGenerator
    /// is used to generate a unique id for each ModelClient::ECInstance instance.
    /// </remarks>
    public class TransformedInstanceTracker
    {
        #region Constructor
        /// <summary>
        /// Constructs a new mpty instance of the TransformedInstanceTracker class.
        /// </summary>
        public TransformedInstanceTracker()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Marks a given EC::Instance as transformed.
        /// </summary>
        /// <param name="sourceInstance">An instance you are about to transform. You can use IsTransformed with the same instance to check that it has not already been transformed.</param>
        /// <param name="targetInstance">An instance to associate with the sourceInstance so that, in the future, you can pass only the sourceInstance to <see cref="GetTransformedInstance"/> to get the ModelClient::ECInstance.</param>
        public void MarkTransformed(IECInstance sourceInstance, IECInstance targetInstance)
        {
            // An instance must not be marked twice; Dictionary.Add throws on a repeated id.
            s_logger.info("In MarkTransformed method ...");
            if (sourceInstance == null)
            {
                s_logger.error("sourceInstance is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceInstance"));
            }

            if (targetInstance == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetInstance"));
            }

            bool firstOccurence;
            // ObjectIDGenerator ids are based on reference identity, so equal-valued but distinct
            // instances get different keys.
            long key = m_InstanceTracker.GetId(sourceInstance, out firstOccurence);
            m_TransformedTargets.Add(key, targetInstance);
        }

        /// <summary>
        /// Checks is a given EC::Instance has been transformed before.
        /// </summary>
        /// <param name="sourceInstance">The EC::Instance object to check whether it being tracked or not.</param>
        /// <returns>True if the object has been transformed before.  False otherwise.</returns>
        public bool IsTransformed(IECInstance sourceInstance)
        {
            s_logger.info("In IsTransformed method ...");
            if (sourceInstance == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceInstance"));
            }

            // HasId sets firstOccurrance to true when the object has no id yet, which means it was
            // never marked.
            bool firstOccurrance = false;
            m_InstanceTracker.HasId(sourceInstance, out firstOccurrance);
            if (firstOccurrance == true)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the transformed ModelClient::ECInstance that was associated with the sourceInstance.
        /// </summary>
        /// <param name="sourceInstance">The instance to look up the transformed instance for.</param>
        /// <returns>The ModelClient::ECInstance associated with the sourceInstance in MarkTransformed.</returns>
        /// <remarks>You should call IsTransformed on the sourceInstance first to ensure that is has been transformed since this method will through an exception if the object could not be found.</remarks>
        public IECInstance GetTransformedInstance(IECInstance sourceInstance)
        {
            s_logger.info("In GetTransformedInstance method ...");
            if (sourceInstance == null)
            {
                s_logger.error("sourceInstance is Null");
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceInstance"));
            }

            long objectId = 0;
            bool firstOccurrance;
            // HasId returns 0 for an object it has not seen, so zero means not marked. An object
            // can still hold an id without a target in the dictionary; that case throws from the
            // indexer below.
            objectId = m_InstanceTracker.HasId(sourceInstance, out firstOccurrance);
            if (objectId == 0)
            {
                throw ThrowingPolicy.Apply(new System.Collections.Generic.KeyNotFoundException());
            }

            return m_TransformedTargets[objectId];
        }

        #endregion

        #region Member Variables
        private static ILogger s_logger = LoggerManager.CreateLogger("Bentley.DesignSync.TransformedInstanceTracker");
        /// <summary>
        /// The generator holds strong references to every source it has seen, so those instances
        /// live as long as this tracker.
        /// </summary>
        private System.Runtime.Serialization.ObjectIDGenerator m_InstanceTracker = new System.Runtime.Serialization.ObjectIDGenerator();
        private Dictionary<long, IECInstance> m_TransformedTargets = new Dictionary<long, IECInstance>();
        #endregion
    }
}
