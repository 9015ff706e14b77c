using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Internal
    {
    /// <summary>
    /// Represents the context for a mapping; usually the source schema and the property value being processed are used.
    /// </summary>
    public class InSituMappingContext
        {
        /// <summary>
        /// Holds the state of one reclassification step. Every setter is internal, so code outside
        /// this assembly can only read the context it is handed. Fields stay null or false until
        /// assigned.
        /// </summary>
        IECSchema m_sourceSchema;
        IECSchema m_targetSchema;
        IECInstance m_instanceBeingProcessed;
        IECValueContainer m_currentValueContainerBeingProcessed;
        IECPropertyValue m_currentPropertyValueBeingProcessed;
        object m_applicationContext;
        bool m_remapRelationshipConstraintsClasses;

        /// <summary>
        /// Gets the source ECSchema.
        /// </summary>
        public IECSchema SourceECSchema
            {
            get { return m_sourceSchema; }
            internal set { m_sourceSchema = value; }
            }
        /// <summary>
        /// Gets the target ECSchema.
        /// </summary>
        public IECSchema TargetECSchema
            {
            get { return m_targetSchema; }
            internal set { m_targetSchema = value; }
            }
        /// <summary>
        /// Gets the IECInstance being processed.
        /// </summary>
        public IECInstance InstanceBeingProcessed
            {
            get { return m_instanceBeingProcessed; }
            internal set { m_instanceBeingProcessed = value; }
            }
        /// <summary>
        /// Gets the IECValueContainer being processed.
        /// </summary>
        public IECValueContainer CurrentValueContainerBeingProcessed
            {
            get { return m_currentValueContainerBeingProcessed; }
            internal set { m_currentValueContainerBeingProcessed = value; }
            }
        /// <summary>
        /// Gets the IECPropertyValue being processed.
        /// </summary>
        public IECPropertyValue CurrentPropertyValueBeingProcessed
            {
            get { return m_currentPropertyValueBeingProcessed; }
            internal set { m_currentPropertyValueBeingProcessed = value; }
            }
        /// <summary>
        /// Gets the application specific context object.
        /// </summary>
        public object ApplicationContext
            {
            get { return m_applicationContext; }
            internal set { m_applicationContext = value; }
            }

        /// <summary>
        /// Gets whether relationship constraint classes should be remapped.
        /// </summary>
        public bool RemapRelationshipConstraintClasses
            {
            get { return m_remapRelationshipConstraintsClasses; }
            internal set { m_remapRelationshipConstraintsClasses = value; }
            }
        }

    /// <summary>
    /// used to reclassify an instance
    /// </summary>
    public class InSituReclassifier
        {
        /// <summary>
        /// Reclassify an instance to a new class.
        /// </summary>
        /// <param name="instance">The instance to reclassify.</param>
        /// <param name="classMappingDelegate">The delegate which determines the new class.</param>
        /// <param name="propertyMappingDelegate">The delegate which determines how to move values from the the old class to the new class.</param>
        /// <param name="targetECSchema">The target schema from which to get the new class.</param>
        /// <param name="applicationContext">An application supplied context object.</param>
        public void ReclassifyInstance (IECInstance instance, InSituClassMappingDelegate classMappingDelegate, InSituPropertyMappingDelegate propertyMappingDelegate, IECSchema targetECSchema, object applicationContext)
            {
            // Only an ECMutableInstance can change class. Any other instance, or null, is left as
            // it is, with no error and no signal to the caller. The class change is made in place
            // on the same object.
            ECMutableInstance ecInstance = instance as ECMutableInstance;
            if (ecInstance == null)
                {
                return;
                }

            ecInstance.ChangeClass (classMappingDelegate, propertyMappingDelegate, targetECSchema, false, applicationContext);
            }
        }
    }
