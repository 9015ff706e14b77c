/*
 * Defines the abstract base that persistence providers derive from, covering schema reads, schema
 * import and update, queries, change-set commits and operation execution on a
 * RepositoryConnection. Schema names, schema lookup, commits and both ExecuteOperations forms are
 * abstract, so every provider must supply them. The schema import and update defaults check their
 * arguments and then throw NotImplementedException. The query members come in pairs that convert
 * between one ECQuerySettings object and separate page size, load modifier and extended parameter
 * arguments. The batch forms run single queries one after another.
 */
using System;
using System.Collections.Generic;

using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Transformation;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.Exceptions;

namespace Bentley.EC.Plugin
    {
    public abstract class PersistenceProvider : ECProvider<PersistenceServicePolicy>
        {
        // Schema methods
        /// <summary>
        /// Gets the names of the schemas we have in the repository.
        /// </summary>
        public abstract string[] GetLocalSchemaNames (RepositoryConnection connection);

        /// <summary>
        /// A persistence-aware visitor gets VisitPersistenceProvider; any other visitor the base dispatch.
        /// </summary>
        public override void AcceptVisitor (IECProviderVisitor visitor)
            {
            ArgumentChecker.ThrowIfNull (visitor, "visitor");
            // The as cast yields null for visitors that do not implement the persistence
            // interface, and those visitors go to the base dispatch.
            IECPersistenceProviderVisitor persistenceVisitor = visitor as IECPersistenceProviderVisitor;
            if (null != persistenceVisitor)
                persistenceVisitor.VisitPersistenceProvider (this);
            else
                base.AcceptVisitor (visitor);
            }

        public abstract IECSchema GetSchema (RepositoryConnection connection, string schemaFullName);

        /// <summary>
        /// Both UpdateSchema overloads end here. By default this form checks connection and
        /// schemaGraph and then always throws NotImplementedException. A provider that supports
        /// schema update overrides this form or the schema-graph form.
        /// </summary>
        public virtual void UpdateSchema (RepositoryConnection connection, SchemaGraphNodeDictionary schemaGraph, SchemaMapCollection schemaMaps,
                                                   bool deleteSchemasMarkedForDeletion, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            if (null == connection)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }

            if (null == schemaGraph)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaGraph"));
                }
            // Reached only when both checked arguments are non-null; the schema maps, the deletion
            // flag and the extended parameters are never read.
            throw ThrowingPolicy.Apply(new NotImplementedException("Provider does not support schema update."));
            }

        /// <summary>
        /// Follows the UpdateSchema pattern: a null connection or schema raises
        /// ArgumentNullException, and otherwise NotImplementedException is thrown, so import works
        /// only where a provider overrides this.
        /// </summary>
        public virtual void ImportSchema (RepositoryConnection connection, IECSchema schema, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            if (null == connection)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }

            if (null == schema)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("schema"));
                }
            throw ThrowingPolicy.Apply(new NotImplementedException("Provider does not support schema import."));
            }

        /// <summary>
        /// The schema-graph form of UpdateSchema, which the persistence service calls; the default hands the
        /// graph's schemas to the node-dictionary form.
        /// </summary>
        public virtual void UpdateSchema (RepositoryConnection connection, SchemaGraph schemaGraph, SchemaMapCollection schemaMaps,
                                          bool deleteSchemasMarkedForDeletion, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            // Stays null when the graph is null, so the node-dictionary form reports that as
            // ArgumentNullException for schemaGraph.
            SchemaGraphNodeDictionary nodes = null;
            if (null != schemaGraph)
                {
                List<IECSchema> schemas = new List<IECSchema> ();
                // Flattens the graph: each node adds every schema in its PrimaryAndSupplementals
                // to one list, so two nodes holding two schemas each give a list of four.
                foreach (Bentley.ECObjects.Schema.SchemaGraphNode node in schemaGraph)
                    schemas.AddRange (node.PrimaryAndSupplementals);
                // Rebuilds a node dictionary from the flat list, which is the shape the other
                // overload takes.
                nodes = Bentley.ECObjects.Transformation.SchemaGraphFactory.Create (schemas);
                }
            UpdateSchema (connection, nodes, schemaMaps, deleteSchemasMarkedForDeletion, extendedParameters);
            }

        // Query methods
        // A provider overrides one of the two ExecuteQuery forms; each one's default calls the other.
        public virtual QueryResults ExecuteQuery (RepositoryConnection connection, ECQuery query, int pageSize, 
                                                   LoadModifiers loadModifiers, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            // Packs the three loose arguments into one ECQuerySettings and passes it to the
            // settings form.
            return ExecuteQuery (connection, query, new ECQuerySettings (pageSize, loadModifiers, extendedParameters));
            }

        /// <summary>
        /// The form the persistence service calls.
        /// </summary>
        public virtual QueryResults ExecuteQuery (RepositoryConnection connection, ECQuery query, ECQuerySettings querySettings)
            {
            // Rejects null settings here because the next line reads their members.
            if (null == querySettings)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("querySettings"));
            return ExecuteQuery (connection, query, querySettings.PageSize, querySettings.LoadModifiers, querySettings.ExtendedParameters);
            }

        /// <summary>
        /// The default runs the queries one by one through ExecuteQuery and returns the results in that order.
        /// </summary>
        public virtual ICollection<QueryResults> ExecuteQueries (RepositoryConnection connection, IEnumerable<ECQuery> queries, ECQuerySettings querySettings)
            {
            if (null == queries)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("queries"));
            // Holds one result per query, in input order. An empty sequence gives an empty list.
            // An exception from any query ends the loop, and the list is not returned.
            List<QueryResults> results = new List<QueryResults> ();
            foreach (ECQuery query in queries)
                results.Add (ExecuteQuery (connection, query, querySettings));
            return results;
            }

        /// <summary>
        /// Does the same job as the settings form but takes loose arguments: it checks queries the
        /// same way and calls the five-argument ExecuteQuery for each query, so the two batch forms
        /// do not call each other.
        /// </summary>
        public virtual ICollection<QueryResults> ExecuteQueries (RepositoryConnection connection, 
                                                                 IEnumerable<ECQuery> queries, int pageSize,
                                                                 LoadModifiers loadModifiers, Bentley.Collections.IExtendedParameters extendedParameters)
            {
        
            if (null == queries)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException("queries"));
                }
            List<QueryResults> results = new List<QueryResults>();

            foreach (ECQuery query in queries)
                {
                results.Add (ExecuteQuery (connection, query, pageSize, loadModifiers, extendedParameters));
                }
            return results;    
            
            }

        // Non-Query methods
        public abstract void CommitChangeSet (RepositoryConnection connection, ChangeSet changeSet, string comments, WriteModifiers writeModifiers,
                                              IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, 
                                              BatchExecutionController<IECInstance> batchExecutionController, Bentley.Collections.IExtendedParameters extendedParameters);

        /// <summary>
        /// The two ExecuteOperations forms differ only in where the instances come from: a
        /// PageableContainer here and an ECQuery in the next one.
        /// </summary>
        public abstract void ExecuteOperations (RepositoryConnection connection, PageableContainer<IECInstance> container, string comments,
                                                IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers,
                                                BatchExecutionController<IECInstance> batchExecutionController, Bentley.Collections.IExtendedParameters extendedParameters);

        public abstract void ExecuteOperations (RepositoryConnection connection, ECQuery query, string comments,
                                                IList<ECOperation> operationSequence, LoadModifiers loadModifiers, WriteModifiers writeModifiers,
                                                BatchExecutionController<IECInstance> batchExecutionController, Bentley.Collections.IExtendedParameters extendedParameters);
        }
    }
