/*
 * Carries the data for schema search events: before a search, the wanted schema reference, a match
 * type and a settable Skip flag; after it, the result, the found file path and the alternate
 * search paths.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Bentley.ECObjects.Schema
    {
    public class SearchingForSchemaEventArgs : EventArgs
        {
        public bool Skip { get; set; }
        public SchemaReferenceInfo DesiredSchema { get; private set; }
        public SchemaMatchType MatchType { get; set; }
        
        internal SearchingForSchemaEventArgs(SchemaReferenceInfo desiredSchema)
            {
            DesiredSchema = desiredSchema;
            // With no match type given, the search matches the latest compatible version and is
            // not skipped.
            MatchType = SchemaMatchType.LatestCompatible;
            Skip = false;
            }

        /// <summary>
        /// Chains to the one-argument constructor, so Skip still starts false before the given
        /// match type replaces the default.
        /// </summary>
        internal SearchingForSchemaEventArgs(SchemaReferenceInfo desiredSchema, SchemaMatchType matchType): this(desiredSchema)
            {
            MatchType = matchType;
            }
        }

    public class SearchedForSchemaEventArgs : EventArgs
        {
        public SearchResult Result{ get; private set; }
        public string SchemaFilePath { get; set; }
        public SchemaReferenceInfo DesiredSchema { get; private set; }
        public IEnumerable<string> AlternateSearchPaths{ get; private set; }
        
        internal SearchedForSchemaEventArgs(SchemaReferenceInfo desiredSchema, string foundSearchPath, IEnumerable<string> alternateSearchPaths, SearchResult searchResult)
            {
            DesiredSchema = desiredSchema;
            SchemaFilePath = foundSearchPath;
            Result = searchResult;
            
            // A null path list becomes an empty list, so AlternateSearchPaths can be enumerated
            // without a null check.
            if (alternateSearchPaths != null)
                AlternateSearchPaths = alternateSearchPaths;
            else
                AlternateSearchPaths = new List<string>();
            
            }
        }
    }
