using System;
using System.Collections.Generic;
using System.Text;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

////////////////////////////////////////////////////////////////////////////////
//
//  This module handles the conversion of ISM structural models from one schema version to another.
//  --------------------------------------------
//  The instances are converted step by step, one major schema version at a time, until they
//  reach the current schema version.
//    
////////////////////////////////////////////////////////////////////////////////

namespace Bentley.Structural.Ism.ApiImp
  {
  /// <summary>Converts a list of original ISM instance objects to a given schema version.</summary>
  public  static class    IsmSchemaConverter
    {
    /// <summary>
    /// Converts the supplied list of IECInstance objects to the current schema version.
    /// Raises an internal error if the ECInstances passed could not be cleanly
    /// converted to the current schema.
    /// </summary>
    /// <param name="originalInstances">Instances in an older or the current ISM schema.</param>
    /// <returns>The instances converted to the current schema.</returns>
    public    static   List<IECInstance>            ConvertToCurrentSchema(ICollection<IECInstance> originalInstances)
      { 
      // An empty input returns at once, since the schema is read from the first instance and there
      // would be nothing to read it from.
      if (originalInstances.Count == 0)
        return new List<IECInstance>();

      IEnumerator<IECInstance> enumerator = originalInstances.GetEnumerator();
      enumerator.MoveNext();
      // Only the first instance is inspected; all instances are assumed to belong to the same
      // schema and are all run through the same chain of steps.
      IECInstance sampleInstance = enumerator.Current;
      IECSchema originalSchema = sampleInstance.ClassDefinition.Schema;

      String schemaName        = originalSchema.Name;
      int    majorVersion      = originalSchema.VersionMajor;
      int    minorVersion      = originalSchema.VersionMinor;

      if (schemaName != IsmSchema.EcSchemaName) // No other schemas are down-migratable
        {
        String errMsg = String.Format ("{0} is not a known ISM schema", originalSchema.ToString());
        IsmExceptionHelper.ThrowInternalError (errMsg);
        }

      // Version 5 is the target, so data from a later major version cannot be brought back to it.
      if (majorVersion > 5) // Newer schemas cannot be downgraded
        {
        String errMsg = String.Format ("Cannot downgrade ISM data from {0} to 5.0 schema", originalSchema.ToString());
        IsmExceptionHelper.ThrowInternalError (errMsg);
        }

      // Only releases with minor version 0 are accepted, because each step below starts from an
      // x.0 schema.
      if (minorVersion != 0)
        {
        String errMsg = String.Format ("Cannot convert internal development release schema {0} instances", originalSchema.ToString());
        IsmExceptionHelper.ThrowInternalError (errMsg);
        }

      // The copy keeps the caller's collection unchanged; each step replaces this list with its
      // own output.
      List<IECInstance> instances = new List<IECInstance>(originalInstances);
      IECSchema         currSchema = originalSchema;
      // These checks are not exclusive: version 1 data passes through every step in turn, 1 to 2,
      // 2 to 3, 3 to 4, then 4 to 5. Each step must take currSchema from the step before, so the
      // order cannot change.
      if (majorVersion < 2)
        {
        IECSchema v2schema = IsmSchema.GetHistoricSchema (2, 0);
        IsmSchemaConverter_1_to_2 converter_1_2 = new IsmSchemaConverter_1_to_2();
        instances = converter_1_2.Convert (instances, currSchema, v2schema);
        currSchema = v2schema;
        }
      if (majorVersion < 3)
        {
        IECSchema v3schema = IsmSchema.GetHistoricSchema (3, 0);
        IsmSchemaConverter_2_to_3 converter_2_3 = new IsmSchemaConverter_2_to_3();
        instances = converter_2_3.Convert (instances, currSchema, v3schema);
        currSchema = v3schema;
        }
      if (majorVersion < 4)
        {
        IECSchema v4schema = IsmSchema.GetHistoricSchema (4, 0);
        IsmSchemaConverter_3_to_4 converter_3_4 = new IsmSchemaConverter_3_to_4();
        instances = converter_3_4.Convert (instances, currSchema, v4schema);
        currSchema = v4schema;
        }
      if (majorVersion < 5)
        {
        IECSchema v5schema = IsmSchema.GetHistoricSchema (5, 0);
        IsmSchemaConverter_4_to_5 converter_4_5 = new IsmSchemaConverter_4_to_5();
        instances = converter_4_5.Convert (instances, currSchema, v5schema);
        currSchema = v5schema;
        }
      // Data that is already 5.0 runs no step and comes back as a copy of the input.
      return instances;
      }
    }

  }
