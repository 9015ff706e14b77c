using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECExchange.Synchronization;
using Bentley.ECObjects;
using Bentley.Collections;
using System.Collections;
using Bentley.ECObjects.Internal;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.Exceptions;

namespace Bentley.ECExchange
    {
    /// <summary>
    /// This chain of classes used to perform a sequence of transformations on an instance
    /// that will make the instance ready to write to the target repository.
    /// This class directly implements the two most important transformations - 
    /// managing intra-instance identity (that is, regenerating an appropriate ID so that
    /// the instance can be persisted in the target repository) and schema reclassification (which
    /// is needed if the target repository does not have a compatible schema to record the actual schema
    /// of the instance). You can use derived classes of InstanceTransformationChain to implement other
    /// behaviors, and to replace the default behavior here.
    /// </summary>
    public class InstanceTransformationChain
      {
      private RepositoryConnection m_sourceRepositoryConnection;
      private RepositoryConnection m_targetRepositoryConnection;

      /// <summary>
      /// Does target have an equivalent schema for every source schema ?
      /// </summary>
      private bool m_targetNeedsOwnSchema;
      private bool m_reclassifyToTargetSchema;

      private List<IInstanceTransformer> m_transformers = new List<IInstanceTransformer> ();
      private IInstanceTransformer m_toTargetSchemeReclassifier = new ToTargetSchemaClassTransformer ();
      // all schemas in the target that the source uses
      private Dictionary<string, IECSchema> m_targetSchemas = new Dictionary<string, IECSchema> ();
      /// <summary>
      /// a subset of m_targetSchemas, only a subset of schemas target supports
      /// </summary>
      private Dictionary<string, IECSchema> m_schemasToReclassify = new Dictionary<string, IECSchema> ();

      ProcessedInstanceTracker _processedTracker = new ProcessedInstanceTracker ();

      /// <summary>
      /// Constructor
      /// </summary>
      public InstanceTransformationChain ()
        {
        }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="src">Source repository</param>
      /// <param name="tgt">Target repository</param>
      public InstanceTransformationChain (RepositoryConnection src, RepositoryConnection tgt)
        {
        if (src == null)
          throw ThrowingPolicy.Apply (new ArgumentNullException ("src", LocalizedStrings.SourceRepositoryConnectionIsNull));
        if (tgt == null)
          throw ThrowingPolicy.Apply (new ArgumentNullException ("tgt", LocalizedStrings.TargetRepositoryConnectionIsNull));
        m_sourceRepositoryConnection = src;
        m_targetRepositoryConnection = tgt;

        GrabTargetRepositoryInfo ();
        }

      /// <summary>
      /// The current connection
      /// </summary>
      public RepositoryConnection SourceRepositoryConnection
        {
        get { return m_sourceRepositoryConnection; }
        set { m_sourceRepositoryConnection = value; }
        }

      /// <summary>
      /// Indicates whether we should reclassify the instance to a proper schema version (not necessarily the same version that the 
      /// instance uses from the source repository)
      /// </summary>
      public bool ReclassifyInstancesToTargetSchema
        {
        get { return m_reclassifyToTargetSchema; }
        set { m_reclassifyToTargetSchema = value; }
        }

      /// <summary>
      /// the target repository we are writing to.  Set this if you want schema reclassification to
      /// be part of the transformation.
      /// </summary>
      public RepositoryConnection TargetRepositoryConnection
        {
        get { return m_targetRepositoryConnection; }
        set
          {
          m_targetRepositoryConnection = value;
          GrabTargetRepositoryInfo ();
          }
        }

      void GrabTargetRepositoryInfo ()
        {
        m_targetSchemas.Clear ();
        m_schemasToReclassify.Clear ();
        if (m_targetRepositoryConnection == null)
          return;

        // Find out if the repository is one that requires an exact match on all
        // the schemas it contains.  If not, we might need to reclassify the instance after the change has been made.
        PersistenceServicePolicy policy = PersistenceServiceFactory.GetService ().GetRepositoryConnectionPolicy (
            m_targetRepositoryConnection, null);

        m_targetNeedsOwnSchema = policy.RequiresOwnSchemas.Supported;

        // Find out all of the schemas supported by the target repository connection.
        // For those that are present, remember that reclassification is not needed.
        // For those that are not, remember them because we may need to reclassify them.
        string[] schemaFullNames = PersistenceServiceFactory.GetService ().GetSchemaFullNames (m_sourceRepositoryConnection);
        foreach (string fullName in schemaFullNames)
          {
          IECSchema schema = PersistenceServiceFactory.GetService ().LocateSchema (m_targetRepositoryConnection, fullName, SchemaMatchType.Exact);
          string name;
          int versionMajor;
          int versionMinor;
          Bentley.ECObjects.ECObjects.ParseFullSchemaName (out name, out versionMajor, out versionMinor, fullName);
          // supplemental schemas do not need to be reclassified
          SupplementalSchemaMetaData supplementalMetaData;
          if (null != schema && !SupplementalSchemaMetaData.TryGetFromSchema (schema, out supplementalMetaData))
            {
            m_targetSchemas.Add (fullName, schema);
            if (null == PersistenceServiceFactory.GetService ().SupportsSchema (
                m_targetRepositoryConnection,
                m_targetRepositoryConnection.RepositoryIdentifier.ECPluginID,
                name,
                versionMajor, versionMinor,
                SchemaMatchType.Identical))
              m_schemasToReclassify.Add (fullName, schema);
            }
          }
        }

      /// <summary>
      /// A list of transformers to be applied for each instance.  For the minimal case, these should
      /// be the differencing ones that adjust the ID or the type only.
      /// </summary>
      public List<IInstanceTransformer> Transformers
        {
        get { return m_transformers; }
        }


      /// <summary>
      /// True if there's nothing to do. Typically the user creates a chain, only checks for emptiness, then throws it away.
      /// </summary>
      public bool Empty
        {
        get { return m_transformers.Count == 0 && !m_targetNeedsOwnSchema && m_schemasToReclassify.Count == 0; }
        }

      /// <summary>
      /// setup standard transformers to handle differencing behavior
      /// </summary>
      /// <param name="definition"></param>
      public void SetupStandardTransformers (Definition definition)
        {
        ReclassifyInstancesToTargetSchema = definition.Options.ReclassifyInstancesToTargetSchema;
        Transformers.Clear ();
        if (definition.Options.TransferOwnership)
          {
          IDRegenerator regenerator = new IDRegenerator ();
          regenerator.RegenerateSyncID = definition.Options.ApplySyncID;
          Transformers.Add (regenerator);
          }
        }

      /// <summary>
      /// Apply transformations to each instance in set of instances
      /// </summary>
      /// <param name="instances"></param>
      public void Apply (System.Collections.Generic.IEnumerable<IECInstance> instances)
        {
        foreach (IECInstance instance in instances)
          {
          Apply (instance);
          }
        }

      /// <summary>
      /// Apply transformations to each instance in set of instances
      /// </summary>
      /// <param name="ecInstance"></param>
      public void Apply (IECInstance ecInstance)
        {
        if (m_targetRepositoryConnection == null || m_sourceRepositoryConnection == null)
          throw ThrowingPolicy.Apply (new ProgrammerException (LocalizedStrings.CannotApplyTransformationsWhenTheSourceOrTargetRepositoryIsNotSet));

        if (Empty)
          return;

        // Have we already seen this instance?
        if (_processedTracker.IsProcessed (ecInstance))
          return;

        _processedTracker.MarkProcessed (ecInstance);
        foreach (IInstanceTransformer transformer in m_transformers)
          {
          transformer.Transform (ecInstance, m_targetSchemas);
          }

        if (m_targetNeedsOwnSchema)   // always reclassify to a writeable schema
          m_toTargetSchemeReclassifier.Transform (ecInstance, m_targetSchemas);
        else if (m_reclassifyToTargetSchema)  // reclassify only if the source writeable schema is not available to the target
          m_toTargetSchemeReclassifier.Transform (ecInstance, m_schemasToReclassify);

        IECRelationshipInstanceCollection relationshipInstances = ecInstance.GetRelationshipInstances ();
        if (relationshipInstances == null)
          return; // done
        foreach (IECRelationshipInstance rel in relationshipInstances)
          {
          IECInstance related;
          if (ecInstance == rel.Source)
            related = rel.Target;
          else
            related = rel.Source;

          // apply to the relationship instance itself in case we need a new ID
          Apply (rel);

          // apply to the related instance  
          Apply (related);
          }
        }

      /// <summary>
      /// Clears the record of instances that have already been processed.
      /// </summary>
      public void ClearVisitedInstances ()
        {
        _processedTracker = new ProcessedInstanceTracker ();
        }
      }

    ///<summary>
    /// transformer to reclassify an IECInstance to a proper schema as needed
    /// </summary>
    public class ToTargetSchemaClassTransformer : IInstanceTransformer
      {
      private InSituReclassifier m_isr = new InSituReclassifier ();

      public void Transform (IECInstance ecInstance, IDictionary<string, IECSchema> targetSchemas)
        {
        if (targetSchemas.ContainsKey (ecInstance.ClassDefinition.Schema.FullName))  // which is a writeable full schema in the target
          m_isr.ReclassifyInstance (ecInstance, null, null, targetSchemas[ecInstance.ClassDefinition.Schema.FullName], targetSchemas);
        }
      }


    /// <summary>
    /// used to regenerate IDs
    /// IDRegenerator handles the recording of the map between old and new ids.
    /// </summary>
    public class IDRegenerator : IInstanceTransformer
      {
      bool _applySyncID;

      /// <summary>
      /// Indicator of whether we should actually modify the ID of the instance, or just remember what the new ID was
      /// for other instances that may refer to this one.
      /// </summary>
      public bool RegenerateSyncID
        {
        get { return _applySyncID; }
        set { _applySyncID = value; }
        }

      // set the id so that identical keys get identical ids
      // set the SyncID property to the new id, if the class uses it
      public virtual void Transform (IECInstance ecInstance, IDictionary<string, IECSchema> targetSchemas)
        {
        ECKey key = new ECKey (ecInstance);
        string newId;
        if (!_idMap.TryGetValue (key, out newId))
          {
          newId = DoGenerateID (ecInstance);
          _idMap.Add (key, newId);
          }
        ecInstance.InstanceId = newId;

        if (RegenerateSyncID)
          {
          if (SyncIDAccessor.HasSyncIDProperty (ecInstance.ClassDefinition))
            SyncIDAccessor.SetSyncID (ecInstance, newId);
          }
        }


      /// <summary>
      /// subscribe to this to indicate how each regenerated ID should be generated.
      /// If you don't subscribe or don't fill in the args, a standard guid will be used
      /// </summary>
      public event EventHandler<GenerateIDEventArgs> GenerateID;

      /// <summary>
      /// override this to generate the ID a different way.
      /// </summary>
      /// <param name="instance"></param>
      /// <returns></returns>
      protected virtual string DoGenerateID (IECInstance instance)
        {
        if (null != GenerateID)
          {
          GenerateIDEventArgs args = new GenerateIDEventArgs (instance);
          GenerateID (this, args);
          if (!string.IsNullOrEmpty (args.ID))
            return args.ID;
          }
        return Guid.NewGuid ().ToString ();
        }

      private Dictionary<ECKey, string> _idMap = new Dictionary<ECKey, string> (1000);
      }

    /// <summary>
    /// Event args for the IDRegenerator.GenerateID event.
    /// </summary>
    public class GenerateIDEventArgs : EventArgs
      {
      private IECInstance _instance;

      /// <summary>
      /// Returns the ECInstance that the Instance ID is being regenerated for.
      /// </summary>
      public IECInstance Instance { get { return _instance; } }

      /// <summary>
      /// The ID that will be used for the IECInstance
      /// </summary>
      public string ID
        {
        get
          {
          if (null != _id)
            return _id;
          return string.Empty;
          }
        set { _id = value; }
        }
      private string _id;

      /// <summary>
      /// Constructor to create a new instance of the GenerateIDArgs
      /// </summary>
      /// <param name="instance"></param>
      public GenerateIDEventArgs (IECInstance instance)
        {
        _instance = instance;
        }
      }


    }
