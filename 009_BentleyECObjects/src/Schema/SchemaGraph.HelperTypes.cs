using System;

using Bentley.Collections;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.XML;

#pragma warning disable 1591

namespace Bentley.ECObjects.Schema
    {
    #region Helper Delegate Types

    /// <summary>
    /// Determines how to interpret the logic of the supplemented Schema graph.
    /// </summary>
    public enum SchemaGraphFactorySupplementalMode
        {
        /// <summary>
        /// AlwaysAddToPrimaryNodes Mode- Always supplement the primary nodes with the supplemental nodes, provided one exists
        /// </summary>
        AlwaysAddToPrimaryNodes,
        /// <summary>
        /// NeverAddToPrimaryNodes Mode - Do not add the traversed supplemental schemas to the primary nodes' SchemaReferences, regardless of
        /// whether or not one exists.
        /// </summary>
        NeverAddToPrimaryNodes,
        /// <summary>
        /// OnlyAddToSupplementedPrimaryNodes Mode- Only add the supplemental schema to the primary nodes' SchemaReferences if the primary node
        /// was supplemented.
        /// </summary>
        OnlyAddToSupplementedPrimaryNodes,
        /// <summary>
        /// PreferChanged Mode- schemas read back from an editing repository, which hold the changed state: supplementals are
        /// added to their primary nodes as in AlwaysAddToPrimaryNodes.
        /// </summary>
        PreferChanged,
        }

    #region SearchedForSchemaArgs
    /// <summary>
    /// The members have implicit values: SchemaNotFound is 0 and DuplicateSchemaReference is 1.
    /// Reordering or inserting members changes these numbers for any code that stores or casts
    /// them, so append new members at the end.
    /// </summary>
    public enum SearchErrorType
        {
        /// <summary>
        /// This has the same name as SearchResult.SchemaNotFound but belongs to a separate enum
        /// with its own value. The two do not convert into each other, so always qualify it with
        /// the type name.
        /// </summary>
        SchemaNotFound,
        /// <summary>
        /// Kept second so that its value stays 1.
        /// </summary>
        DuplicateSchemaReference,
        }

    /// <summary>
    /// contains the match result status that is included with the SearchedForSchemaEventArgs object which is a 
    /// parameter to the SearchedForSchema handler delegate type.
    /// </summary>
    public enum SearchResult
        {
        /// <summary>
        /// The schema matching the fully specified name was found.
        /// </summary>
        ExactSchemaFound,
        /// <summary>
        /// A schema by the same name, compatible but of an earlier version, was found.
        /// </summary>
        LatestCompatibleFound,
        /// <summary>
        /// A schema by the same name but of an incompatible version was found.
        /// </summary>
        IncompatibleFound,
        /// <summary>
        /// No schema of the given name was found.
        /// </summary>
        SchemaNotFound
        }
    #endregion SearchedForSchemaArgs

    #region SchemaSearchedForHandler delegate types
    /// <summary>
    /// Type of the method that gets called when a schema has been searched for, regardless of whether it was found or not.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void SearchedForSchema(SchemaReferenceFinder sender, SearchedForSchemaEventArgs e);
    #endregion SchemaSearchedForHandler delegate types
    #endregion Helper Delegate Types

    #region SchemaGraphFactory and options

    /// <summary>
    /// This option can be set to control whether the output is always supplemented, never supplemented, or supplemented if the input was.
    /// </summary>
    public enum SchemaGraphCopyOption
        {
        /// <summary>
        /// The supplementSchemas option (this is the default)
        /// </summary>
        SupplementSchemas,

        /// <summary>
        /// The doNotSupplementSchemas option
        /// </summary>
        DoNotSupplementSchemas,

        /// <summary>
        /// The copy supplemented if supplemented option
        /// </summary>
        SupplementIfInputIsSupplemented,
        }
    #endregion

    /// <summary>
    /// Determines whether, and where, to get the supplemental schemas when supplementing the schema graph.
    /// </summary>
    public enum SupplementalSchemaLocationOption
        {
        /// <summary>
        /// Use existing
        /// </summary>
        UseExisting = 0x00,

        /// <summary>
        /// Get all supplemental schemas from the new supplemental schema meta-schema.
        /// </summary>
        GetAllNew = 0x01,

        /// <summary>
        /// Get only the supplemental schemas that need modifications from the new supplemental schema meta-schema.
        /// </summary>
        GetModifiedNew = 0x02,
        }

    /// <summary>
    /// A delegate type for a method that will be called when a schema is being searched for.
    /// </summary>
    /// <param name="sender">The object that is searching for a schema.</param>
    /// <param name="e">Arguments supplying more information about the schema.</param>
    public delegate void SearchingForSchema (SchemaReferenceFinder sender, SearchingForSchemaEventArgs e);    
    }
