using System.Collections.Generic;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Schema
  {
  /// <summary>
  /// Provides additional options used when creating a <see cref="SchemaGraph"/> .
  /// </summary>
  public class SchemaGraphCreationOptions
    {
    /// <summary>
    /// Initializes a new instance of the <see cref="SchemaGraphCreationOptions"/> class.
    /// </summary>
    public SchemaGraphCreationOptions ()
      {
      // Supplementals are attached to matching primary nodes unless told otherwise.
      // MergeDuplicatePrimarySchemaNodes defaults to false, so duplicate non-standard primaries
      // throw during Create.
      SupplementationMode = SchemaGraphFactorySupplementalMode.AlwaysAddToPrimaryNodes;
      // Starts empty rather than null, so callers can add locaters without allocating the list.
      SchemaLocaters = new List<IECSchemaLocater> ();
      }

    /// <summary>
    /// Determines the behavior of supplemental schemas when building the graph
    /// </summary>
    public SchemaGraphFactorySupplementalMode SupplementationMode { get; set; }

    /// <summary>
    /// Allow duplicate primary schema with a given name
    /// </summary>
    public bool MergeDuplicatePrimarySchemaNodes { get; set; }

    /// <summary>
    /// Gets or sets the schema locaters associated with this <see cref="SchemaGraph"/> .  Schema locaters will be used to locate a supplemental schema that has not be supplied.  Locater are expected in order of preference and once a locater is successful in locating a schema, the locaters will no longer be used.
    /// </summary>
    /// <value>
    /// The schema locaters.
    /// </value>
    public IList<IECSchemaLocater> SchemaLocaters { get; set; }
    }
  }
