/*
 * Converts a sequence of EC instances into an IFC model and saves it as a .ifc file. Write opens a
 * session, loads the transform file and gets a model backed by a temporary .stp file. WriteModel
 * then makes two passes: the first creates an IFC instance for each mapped EC instance and records
 * the pairing in the swizzler. The second turns EC relationships into IFC attributes, aggregates
 * or relationship objects by looking both ends up in that swizzler. The model, swizzler and
 * transform fields are shared by every write helper and are set only by Write, which must run
 * before any of them or before Clear.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence.Query;
using Bentley.ECXAttributes;
using System.IO;

namespace Bentley
{
  public sealed partial class IfcWriter
  {
    public IfcWriter(IECSchema schema, String transformFilePath, String roseFolder)
    {
      m_schema = schema;
      m_transformFilePath = transformFilePath;
      m_roseFolder = roseFolder;
    }

    public int Write(String outFileName, IntPtr modelRef, IFCVERSION ifcVersion, IfcProgress progress, IEnumerable<IECInstance> modelInstances)
    {
      // An invalid version is rejected before any session or file is created, and the call returns
      // the FAILURE constant.
      if (IFCVERSION.IFCInvalidVersion == ifcVersion)
        return FAILURE;

      IfcSession pSession = new IfcSession(ifcVersion, modelRef, m_roseFolder);
      pSession.Open();

      m_transform = new IfcTransform(m_transformFilePath, modelRef, false);

      // GetTempFileName gives a unique name; swapping .tmp for .stp gives the model a file name
      // with a step extension next to it.
      String ifcTempFileName = Path.GetTempFileName();
      ifcTempFileName = ifcTempFileName.Replace(".tmp", ".stp");
      IfcModel pIfcModel = pSession.GetModel(ifcTempFileName);

      m_model = pIfcModel;

      if (null == pIfcModel)
        return FAILURE;

      m_swizzler = pIfcModel.Swizzler;

      // Everything is written into the model first; SaveChanges then writes it out to the
      // temporary .stp file, and the session is closed before that file is moved.
      WriteModel(pIfcModel, progress, modelInstances);
      m_model.SaveChanges();

      /// Close...
      pSession.Close();

      /// Copy to final destination...
      if ((null != outFileName) && (outFileName.Length > 0))
      {
        String finalName = outFileName;
        // ".ifc" is appended only when it appears nowhere in the name: "model" becomes
        // "model.ifc", while "model.ifc.bak" is kept as it is.
        if (-1 == outFileName.IndexOf(".ifc"))
          finalName = outFileName + ".ifc";

        // File.Move fails when the destination exists, so an existing output file is deleted first
        // and thus overwritten.
        if(File.Exists(finalName))
          File.Delete(finalName);
        
        File.Move(ifcTempFileName, finalName);
      }

      Clear();

      return (int)IFCFileReturnCodes.SUCCESS;
    }

    /// <summary>
    /// Needs the three fields that Write assigns, so it can only follow a Write that got as far as
    /// creating the model.
    /// </summary>
    public void Clear()
    {
      m_model.Clear();
      m_swizzler.Clear();
      m_transform.Clear();
    }

    private int WriteInstance(IfcModel pIfcModel, IECInstance ecInstance)
    {
      // Null and internal instances are skipped without error; internal targets are later written
      // as type-select values by the Ref and RefList writers.
      if ((null == ecInstance) || Dgn.IsInternal(ecInstance))
        return (int)IFCFileReturnCodes.SUCCESS;

      String ecClassname = ecInstance.ClassDefinition.Name;

      // The transform maps the EC class name to an IFC class name; without a mapping the instance
      // gets only a warning and the method still reports SUCCESS.
      String ifcClassname = m_transform.ClassMapValue(ecClassname);
      if(null != ifcClassname)
      {
        /// Determine if this instance should be written out...
        if (ShouldWriteInstance(ecInstance))
        {
          /// Create the appropriate IFC instance
          IfcInstance pIfcInstance = pIfcModel.CreateInstanceBN(ifcClassname);

          /// Need to initialize all aggregates for a mandatory relationship!?
          InitAggregates(pIfcInstance, ifcClassname);

          /// Store this instance in the swizzler...
          m_swizzler.AddInstanceIDEntry(ecInstance, pIfcInstance);

          /// Write all properties into an IFC instance...
          IEnumerator<IECProperty> properties = ecInstance.ClassDefinition.GetEnumerator(true);
          // Each property in the class enumeration is handed to WriteInstanceProperty; a class
          // with no properties still produces an empty IFC instance.
          if (properties.MoveNext())
          {
            do
            {
              WriteInstanceProperty(pIfcModel, pIfcInstance, ecInstance, properties.Current);
            } while (properties.MoveNext());
          }
        }
        else
          IfcLogger.Warning("No instance not written : ", ecInstance.ClassDefinition.Name);
      }
      else
        IfcLogger.Warning("No class mapping found for : ", ecClassname);

      return (int)IFCFileReturnCodes.SUCCESS;
    }

    // Writes all relationships for the given Ec instance, i.e arrows in the rose abstract..
    private int WriteRelation(IfcModel pIfcModel, IECInstance ecInstance)
    {
      if((null != ecInstance) && (null != pIfcModel))
      {
        // Get the map key from IECInstance
        String ecRelationClassname = ecInstance.ClassDefinition.Name;
        // Relationships are only written for instances whose class has a class mapping, the same
        // test WriteInstance uses.
        if (null != m_transform.ClassMapValue(ecRelationClassname))
        {
          // Get all the relationships
          foreach (IECRelationshipInstance rel in ecInstance.GetRelationshipInstances())
          {
            // Create a container class and ID class as given in the ismapping file for
            //  this instance. Prepulate the instances with all the fields which had an
            //  constant expression.
            if (rel.ClassDefinition.Is(m_schema.GetClass("Ref")))
              WriteRelationRef(pIfcModel, rel);
            else if (rel.ClassDefinition.Is(m_schema.GetClass("RefList")))
              WriteRelationRefList(pIfcModel, rel);
            else if (rel.ClassDefinition.Is(m_schema.GetClass("RefSet")))
              WriteRelationRefList(pIfcModel, rel);
            else // relationship type/class
              WriteRelationRel(pIfcModel, rel);
          }
        }
        return (int)IFCFileReturnCodes.SUCCESS;
      }
      return (int)IFCFileReturnCodes.SUCCESS;
    }

    private int WriteRelationRel(IfcModel pIfcModel, IECRelationshipInstance rel)
    {
      if ((null != rel) && (null != pIfcModel))
      {
        String ecRelationClassname = rel.ClassDefinition.Name;

        // Get the map key from IECInstance
        IfcInstance pIfcRelInstance;

        // Nothing is written unless the relationship class has a relation mapping and both ends
        // were already created in the instance pass.
        String ifcRelclassname = m_transform.RelMapValue(ecRelationClassname);
        if (ifcRelclassname != null)
        {
          IfcInstance pIfcSourceInstance = m_swizzler.GetIfcInstanceById(rel.Source);
          IfcInstance pIfcTargetInstance = m_swizzler.GetIfcInstanceById(rel.Target);

          // Only progress if we have a source and target..
          if ((pIfcSourceInstance != null) && (pIfcTargetInstance != null))
          {
            // The IFC relationship instance is looked up by the source instance alone, so later
            // relationships from the same source reuse it, keep the same source attribute and add
            // their targets to its aggregate.
            pIfcRelInstance = m_swizzler.GetIfcRelation(rel.Source);
            if (pIfcRelInstance == null)
            {
              /// Create the appropriate IFC relationship instance
              pIfcRelInstance = pIfcModel.CreateInstanceBN(ifcRelclassname);
              m_swizzler.AddRelationEntry(rel.Source, pIfcRelInstance);
            }

            IECRelationshipClass ecRelClass = rel.ClassDefinition as IECRelationshipClass;
            if (ecRelClass != null)
            {
              IECClass currEcClass = ecRelClass as IECClass;
              // Walks up the first base class at each level until a class has none, applying
              // transform directives for each class in the chain.
              do
              {
                IEnumerator<IECProperty> rlat = currEcClass.GetEnumerator(false);
                if (rlat.MoveNext())
                {
                  do
                  {
                    IECProperty relprop = rlat.Current;

                    /// Get the rose abstract definition for this property...
                    String relPropertyBaseName = (currEcClass.Name + '.') + (relprop.Name);
                    String pRep = m_transform.RelMapValue(relPropertyBaseName);

                    /// MakeStringGlobalId?
                    if ((null != pRep) && (pRep == "MakeStringGlobalId"))
                    {
                      pIfcRelInstance.PutAttrBN(relprop.Name, pIfcModel.MakeStringGlobalId());
                    }
                  } while (rlat.MoveNext());
                }

                // Entries are pairs of IFC attribute name and directive; only
                // "MakeReferenceToStaticOwnerHistory" is handled, storing an owner history
                // reference under the name in element 0.
                List<String[]> classMissingMembers = m_transform.ClassMissingMembers(currEcClass.Name);
                if (null != classMissingMembers)
                {
                  IEnumerator<String[]> missingMember = classMissingMembers.GetEnumerator();
                  if (missingMember.MoveNext())
                  {
                    do
                    {
                      if (missingMember.Current[1] == "MakeReferenceToStaticOwnerHistory")
                        pIfcRelInstance.PutAttrBN(missingMember.Current[0], pIfcModel.MakeReferenceToStaticOwnerHistory());
                    } while (missingMember.MoveNext());
                  }
                }

                if (currEcClass.HasBaseClasses)
                  currEcClass = currEcClass.BaseClasses[0];
                else
                  currEcClass = null;

              } while (null != currEcClass);

              // The source role label names a single-valued attribute, while the target role label
              // names an aggregate, so repeated targets accumulate.
              pIfcRelInstance.PutAttrBN(ecRelClass.Source.RoleLabel, pIfcSourceInstance);
              pIfcRelInstance.AddAggrBN(ecRelClass.Target.RoleLabel, pIfcTargetInstance);
            }
          }
        }
      }
      return (int)IFCFileReturnCodes.SUCCESS;
    }

    private int WriteRelationRef(IfcModel pIfcModel, IECRelationshipInstance rel)
    {
      if ((null != rel) && (null != pIfcModel))
      {
        // Get the map key from IECInstance
        String ecInstancename = rel.ClassDefinition.Name;
        String[] pRep = m_transform.RefMapValue(ecInstancename);
        if (pRep != null)
        {
          // Element 0 of the ref map value is the IFC attribute that receives the reference.
          String ifcMemberName = pRep[0];

          /// Find origin and target iFC instances...
          IfcInstance pIfcRelatingInstance = m_swizzler.GetIfcInstanceById(rel.Source);
          IfcInstance pIfcRelatedInstance = m_swizzler.GetIfcInstanceById(rel.Target);

          /// Found!
          if (pIfcRelatingInstance != null)
          {
            // A mapped target is stored as an instance reference; an internal target, which never
            // became an IFC instance, is written as a type-select value instead; any other
            // unresolved target is dropped.
            if (pIfcRelatedInstance != null)
              pIfcRelatingInstance.PutAttrBN(ifcMemberName, pIfcRelatedInstance);
            else if (Dgn.IsInternal(rel.Target))
              pIfcRelatingInstance.PutAttrTypeSelect(rel.Target, ifcMemberName);
          }
        }
      }
      return (int)IFCFileReturnCodes.SUCCESS;
    }

    private int WriteRelationRefList(IfcModel pIfcModel, IECRelationshipInstance rel)
    {
      if ((null != rel) && (null != pIfcModel))
      {
        // Get the map key from IECInstance
        String ecInstancename = rel.ClassDefinition.Name;

        // Get the value part from the map... 
        String[] pRep = m_transform.RefListMapValue(ecInstancename);
        if (pRep != null)
        {
          String ifcMemberName = pRep[0];

          IfcInstance pIfcRelatingInstance = m_swizzler.GetIfcInstanceById(rel.Source);
          IfcInstance pIfcRelatedInstance = m_swizzler.GetIfcInstanceById(rel.Target);

          /// Found!
          if (pIfcRelatingInstance != null)
          {
            // When elements 1 and 2 of the map value are both set, the four-argument AddAggrBN
            // overload is used; this needs the map value to have at least three elements.
            if (pIfcRelatedInstance != null)
            {
              // Assumes signature (name, instance, FieldIndex, SubFieldIndex)..
              if (pRep[1] != null && pRep[2] != null)
                pIfcRelatingInstance.AddAggrBN(ifcMemberName, pIfcRelatedInstance, pRep[1], pRep[2]);
              else
                pIfcRelatingInstance.AddAggrBN(ifcMemberName, pIfcRelatedInstance);
            }
            else if (Dgn.IsInternal(rel.Target))
              pIfcRelatingInstance.AddAttrTypeSelect(rel.Target, ifcMemberName);
          }
        }
      }
      return (int)IFCFileReturnCodes.SUCCESS;
    }

    private int WriteInstanceList(IfcModel pIfcModel, IList<IECInstance> instanceList)
    {
      // A null list is treated as empty; each element goes through WriteInstance with its skip
      // rules.
      if (null == instanceList)
        return (int)IFCFileReturnCodes.SUCCESS;

      foreach (IECInstance ecInstance in instanceList)
      {
        WriteInstance(pIfcModel, ecInstance);
      }
      
      return (int)IFCFileReturnCodes.SUCCESS;
    }

    private void WriteModel(IfcModel ifcModel, IfcProgress progress, IEnumerable<IECInstance> modelInstances)
    {
      // Progress jumps 10, 75 and 100 between phases and does not advance inside the loops.
      progress.ReportProgress("TransformingInstances", 10);

      int noOfInstancesCreated = 0;
      int noOfRelationshipsCreated = 0;

      // modelInstances is enumerated three times (indexing, instances, relationships), so it must
      // yield the same sequence each time.
      m_transform.BuildDimensionalityIndices(modelInstances, m_schema);

      /// Loop through instances....
      foreach (IECInstance ecInstance in modelInstances)
      {
        WriteInstance(ifcModel, ecInstance);
        // Counts every enumerated instance, including ones WriteInstance skipped, so the reported
        // number is the size of the input.
        noOfInstancesCreated++;
      }
      progress.ReportCount("NoOfInstancesCreated", noOfInstancesCreated);

      progress.ReportProgress("TransformingRelationships", 75);

      // Loop through instances and create the relationships
      foreach (IECInstance ecInstance in modelInstances)
      {
        WriteRelation(ifcModel, ecInstance);
        noOfRelationshipsCreated++;
      }
      progress.ReportCount("NoOfRelationshipsCreated", noOfRelationshipsCreated);

      progress.ReportProgress("Done", 100);
    }

    private unsafe ECQuery GetECQuery(RepositoryConnection connection, IntPtr modelRef)
    {
      var query = new ECQuery();

      List<String> schemaNames = m_transform.GetSchemas();
      if (null != schemaNames)
      {
        foreach(String schemaName in schemaNames)
        {
          // Takes the text before the first '.', so "Name.01.00" gives "Name"; a schema name with
          // no '.' makes IndexOf return -1, and Substring then throws.
          String schemaNamePrefix = schemaName.Substring(0, schemaName.IndexOf('.'));
          IntPtr modelRefIntPtr = new IntPtr(Dgn.getPointerFromDgnModelRef((DgnPlatform.DgnModelRef*)modelRef.ToPointer()));
          IECSchema iecSchema = ECXAttributes.ECXAttributes.LocateSchema(modelRefIntPtr, true, schemaNamePrefix, 1, 0, SchemaMatchType.Latest);
          if (null != iecSchema)
          {
            IECClass[] classes = iecSchema.GetClasses();
            if (null != classes)
            {
              for (int index = 0; index < classes.Length; ++index)
              {
                var ecClass = classes[index];
                // Only classes without base classes are added as search classes, each with the
                // flag set to true.
                if (!ecClass.HasBaseClasses)
                  query.AddSearchClass(ecClass, true);
              }
            }
          }
        }
      }

      query.SelectClause.SelectAllProperties = true;
      
      QueryHelper.SelectAllRelatedInstances(query, connection, true, 1);

      return query;
    }

    private int InitAggregates(IfcInstance ifcInstance, String ecClassname)
    {
      // Get all non-optional egde classes of the class...
      List<String> reqClasses = m_transform.RefListIMapValue(ecClassname);
      // The transform lists relationship classes for this class name; each is cast to
      // IECRelationshipClass and used without a null check.
      if (null != reqClasses)
      {
        foreach (String ecReqclassname in reqClasses)
        {
          IECRelationshipClass reqClass = m_schema.GetClass(ecReqclassname) as IECRelationshipClass;
          // Only relationships whose source cardinality has a lower limit of 1 get an aggregate
          // initialised.
          if (reqClass.Source.Cardinality.LowerLimit == 1)
          {
            // Read the transform file to identify how to init the aggregate on the IfcInstance..
            String[] pRep = m_transform.RefListMapValue(ecReqclassname);
            if (pRep != null)
            {
              // Passing null adds the aggregate member named in element 0 of the map value without
              // adding an element to it.
              ifcInstance.AddAggrBN(pRep[0], null);
            }
          }
        }
      }
      return (int)IFCFileReturnCodes.SUCCESS;
    }

    private const int FAILURE = 32768;

    private IfcModel m_model;
    private IECSchema m_schema;
    private IfcSwizzler m_swizzler;
    private IfcTransform m_transform;
    private String m_roseFolder;
    private String m_transformFilePath;
  };
}
