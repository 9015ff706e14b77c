/*
 * Builds an index of the classes in a set of ECSchemas and in every schema they reference,
 * recording for each class the relationship classes that can point to or from it and the classes
 * derived from it. The constructor first walks the schemas to create one ECClassDescriptor per
 * class and register each schema, then optionally attaches relationships, and finally links base
 * classes to derived classes. Relationships can only attach to descriptors that already exist, and
 * the derived-class pass needs every base class already indexed. Static helpers flatten a schema
 * list with its references, independently of any analyzer instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.Diagnostics;
using Bentley.Exceptions;
using Bentley.ECObjects.XML;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Analyzes a collection of Schemas to determine how classes are associated with each other by 
    /// relationships.
    /// </summary>
    public class ECSchemaAnalyzer
        {
        /// <summary>
        /// Maps a "schema===class" key to its class; the first class added under a key keeps it.
        /// </summary>
        private IDictionary<string, IECClass> m_classes;
        /// <summary>
        /// One descriptor per class, compared through ECClassComparer rather than the default
        /// equality.
        /// </summary>
        private IDictionary<IECClass, ECClassDescriptor> m_classDescriptors;
        /// <summary>
        /// Every distinct schema seen while adding classes, including a second instance whose name
        /// is already taken in m_schemasByName.
        /// </summary>
        private IDictionary<IECSchema, IECSchema> m_schemasBySchema;
        /// <summary>
        /// Holds only the first schema instance seen for each name; AddSchemasRelationships starts
        /// its walk from these.
        /// </summary>
        private IDictionary<string, IECSchema> m_schemasByName;

        /// <summary>
        /// Constructs a new ECSchemaAnalyzer containing the specified ECSchemas. 
        /// </summary>
        /// <param name="schemas"></param>
        public ECSchemaAnalyzer( params IECSchema[] schemas )
            : this( true, schemas )
            {
            }

        /// <summary>
        /// Constructs a new ECSchemaAnalyzer containing the specified ECSchemas. If includeRelationships is true AddSchemasRelationships() will
        /// be called.
        /// </summary>
        /// <param name="addRelationships"></param>
        /// <param name="schemas"></param>
        public ECSchemaAnalyzer( bool addRelationships, params IECSchema[] schemas )
            {
            NamedTimer perfLogger = new NamedTimer( "ECSchemaAnalyzer" );
            using( NamedTimer timer = perfLogger.Start() )
                {
                // The descriptor map must exist before AddAllClasses runs, because AddClass writes
                // into both class maps and the schema maps.
                m_classDescriptors = new Dictionary<IECClass, ECClassDescriptor>( new ECClassComparer() );
                m_classes = new Dictionary<string, IECClass>();

                m_schemasBySchema = new Dictionary<IECSchema, IECSchema>();
                m_schemasByName = new Dictionary<string, IECSchema>();

                // Shared across all the given schemas, so a schema referenced by several of them
                // is walked only once.
                ArrayList visitedSchemas = new ArrayList();

                foreach( IECSchema schema in schemas )
                    AddAllClasses( schema, visitedSchemas );

                // Relationships are attached after all classes exist, because AddRelationshipClass
                // only considers classes that already have a descriptor.
                if( addRelationships )
                    AddSchemasRelationships();

                // Runs last so that every base class has a descriptor; a base class whose schema
                // was never reached makes this throw.
                BuildDerivedListForAllClasses();
                }

            ECObjects.Logger.debug( "ECSchemaAnalyzer constructed with " + schemas.Length + " ECSchemas in " + perfLogger.ElapsedSeconds + " seconds." );
            }

        /// <summary>
        /// Adds the ECRelationships in the previously specified ECSchemas to the analysis.
        /// </summary>
        public void AddSchemasRelationships()
            {
            // A new visited list is used on each call, so calling this again, or after
            // constructing with addRelationships true, appends every directed relationship to the
            // descriptors a second time.
            ArrayList visitedSchemas = new ArrayList();
            foreach( IECSchema schema in m_schemasByName.Values )
                AddAllRelationships( schema, visitedSchemas );
            }

        /// <summary>
        /// Gets the ECClassDescriptor of the specified ECClass.
        /// </summary>
        public ECClassDescriptor GetClassDescriptor( IECClass cl )
            {
            // The lookup uses ECClassComparer, so an equal but different class object can also be
            // found here.
            if( !m_classDescriptors.ContainsKey( cl ) )
                throw ThrowingPolicy.Apply( new ProgrammerException( "The ECClass " + cl.Name + " is not contained in any of the ECSchemas being managed by this ECSchemaAnalyzer." ) );

            return m_classDescriptors[cl];
            }

        /// <summary>
        /// Gets the ECClassDescriptor of the ECClass with the specified schema and class names.
        /// </summary>
        public ECClassDescriptor GetClassDescriptor( string schemaName, string className )
            {
            IECClass cl = null;
            // The class is resolved by schema Name and class name, not by schema FullName; if two
            // versions of a schema were loaded, the class from the first one added is returned.
            if( !m_classes.TryGetValue( KeyString( schemaName, className ), out cl ) )
                throw ThrowingPolicy.Apply( new KeyNotFoundException( "The ECClass " + schemaName + ":" + className + " is not contained in any of the ECSchemas being managed by this ECSchemaAnalyzer." ) );

            // Only reached if a class key exists without a descriptor, which AddClass does not
            // produce, since it adds to both maps together.
            if( !m_classDescriptors.ContainsKey( cl ) )
                throw ThrowingPolicy.Apply( new ProgrammerException( "The ECClass " + schemaName + ":" + className + " is not contained in any of the ECSchemas being managed by this ECSchemaAnalyzer." ) );

            return m_classDescriptors[cl];
            }

        /// <summary>
        /// Returns true if the specified ECSchema is managed by this ECSchemaAnalyzer.
        /// </summary>
        public bool ContainsSchema( IECSchema schema )
            {
            return m_schemasBySchema.ContainsKey( schema );
            }

        /// <summary>
        /// Returns true if an ECSchema with the specified name is managed by this ECSchemaAnalyzer.
        /// </summary>
        public bool ContainsSchema( string schemaName )
            {
            return m_schemasByName.ContainsKey( schemaName );
            }

        /// <summary>
        /// Gets the ECClassDescriptors of all ECClasses managed by this ECSchemaAnalyzer.
        /// </summary>
        public IEnumerable<ECClassDescriptor> GetClasses()
            {
            // Enumerates lazily, in the dictionary's order; the descriptors returned are the live
            // objects, not copies.
            foreach( ECClassDescriptor classDescriptor in m_classDescriptors.Values )
                yield return classDescriptor;
            }

        /// <summary>
        /// Safe to call more than once for the same class: each map is only written when its key is
        /// missing, and the schema is then registered.
        /// </summary>
        private void AddClass( IECClass cl )
            {
            ECClassDescriptor clsDesc;

            if( !m_classDescriptors.ContainsKey( cl ) )
                {
                clsDesc = new ECClassDescriptor( cl );
                m_classDescriptors.Add( cl, clsDesc );
                }

            string namePair = KeyString( cl );

            if( !m_classes.ContainsKey( namePair ) )
                m_classes.Add( namePair, cl );

            AddSchema( cl.Schema );
            }

        private static string KeyString( IECClass cl )
            {
            return KeyString( cl.Schema.Name, cl.Name );
            }

        /// <summary>
        /// Example: schema "Plant" and class "Pump" give the key "Plant===Pump".
        /// </summary>
        private static string KeyString( string schemaName, string className )
            {
            return schemaName + "===" + className;
            }

        /// <summary>
        /// Tests every indexed class against both ends of the relationship, so classes must be
        /// added before relationships are.
        /// </summary>
        private void AddRelationshipClass( IECRelationshipClass cl )
            {
            foreach( ECClassDescriptor clsDesc in m_classDescriptors.Values )
                {
                // A class matched by the source end gets a Forward entry, and one matched by the
                // target end gets a Backward entry; a class matched by both ends gets two entries
                // for the same relationship class.
                if( cl.Source.SupportsClass( clsDesc.ECClass ) )
                    {
                    DirectedRelationship directedRel = new DirectedRelationship( cl, RelatedInstanceDirection.Forward );
                    clsDesc.AddRelation( directedRel );
                    }

                if( cl.Target.SupportsClass( clsDesc.ECClass ) )
                    {
                    DirectedRelationship directedRel = new DirectedRelationship( cl, RelatedInstanceDirection.Backward );
                    clsDesc.AddRelation( directedRel );
                    }
                }
            }

        /// <summary>
        /// Depth-first walk: a schema's own classes are added before its references are visited.
        /// </summary>
        private void AddAllClasses( IECSchema schema, ArrayList visitedSchema )
            {
            // Stops cycles and repeated references; the visited test uses ArrayList.Contains, so
            // it relies on the schema's Equals.
            if( visitedSchema.Contains( schema ) )
                return;

            visitedSchema.Add( schema );
            foreach( IECClass cl in schema.GetClasses() )
                {
                AddClass( cl );
                }

            foreach( IECSchema refSchema in schema.GetReferencedSchemas() )
                AddAllClasses( refSchema, visitedSchema );
            }

        /// <summary>
        /// Uses the same walk as AddAllClasses, but adds relationship classes instead of classes.
        /// </summary>
        private void AddAllRelationships( IECSchema schema, ArrayList visitedSchema )
            {
            if( visitedSchema.Contains( schema ) )
                return;

            visitedSchema.Add( schema );
            foreach( IECRelationshipClass relClass in schema.GetRelationshipClasses() )
                {
                // Relationship classes named "RelationRoot" are skipped, so they never show up as
                // directed relationships.
                if( relClass.Name != "RelationRoot" )
                    AddRelationshipClass( relClass );
                }

            foreach( IECSchema refSchema in schema.GetReferencedSchemas() )
                AddAllRelationships( refSchema, visitedSchema );
            }

        /// <summary>
        /// A schema new to m_schemasBySchema whose name is already registered only triggers a
        /// warning; the first instance stays the one that m_schemasByName and
        /// ContainsSchema(string) return.
        /// </summary>
        private void AddSchema( IECSchema schema )
            {
            if( !m_schemasBySchema.ContainsKey( schema ) )
                {
                m_schemasBySchema.Add( schema, schema );

                IECSchema otherSchema;
                if( m_schemasByName.TryGetValue( schema.Name, out otherSchema ) )
                    {
                    string message = "ECSchemaAnalyzer encountered two in-memory instances of the ECSchema named " + schema.Name + ".\n" +
                            "This could cause the ECSchemaAnalyzer to give wrong answers.";
                    ECObjects.Logger.warning( message );
                    // The creation callstacks are only read when debug logging is on, and only
                    // logged if a schema stores one in its ExtendedData under
                    // "ConstructorCallstack".
                    if( ECObjects.Logger.isSeverityEnabled( Bentley.Logging.SEVERITY.LOG_DEBUG ) )
                        {
                        string callstack;

                        if( otherSchema.ExtendedData.TryGetValueAs<string>( "ConstructorCallstack", out callstack ) )
                            ECObjects.Logger.debug( "Callstack of existing ECSchema:\n" + callstack );

                        if( schema.ExtendedData.TryGetValueAs<string>( "ConstructorCallstack", out callstack ) )
                            ECObjects.Logger.debug( "Callstack of new ECSchema:\n" + callstack );
                        }

                    // This will reduce exceptions in the common case of 2 versions of a schema being added, but they're apparently functionally equal and can
                    // be treated as such for our purposes, since we don't support versions here at all anyway.
                    return;
                    }

                m_schemasByName.Add( schema.Name, schema );
                }
            }

        /// <summary>
        /// Every descriptor ends up holding only its direct subclasses; GetDerivedClasses builds
        /// the indirect ones from these links. A class with two base classes is added to both
        /// bases' lists.
        /// </summary>
        private void BuildDerivedListForAllClasses()
            {
            foreach( ECClassDescriptor clsDesc in m_classDescriptors.Values )
                {
                if( true == clsDesc.ECClass.HasBaseClasses )
                    {
                    foreach( IECClass baseCls in clsDesc.ECClass.BaseClasses )
                        {
                        ECClassDescriptor baseDesc;
                        // TryGetValue leaves baseDesc null when the base class was never indexed,
                        // which is then turned into an exception.
                        m_classDescriptors.TryGetValue( baseCls, out baseDesc );
                        if( null == baseDesc )
                            {
                            string error = string.Format( "Class '{0}//{1}' is base class of '{2}//{3}', but schema '{4}' is not loaded.",
                                                           baseCls.Schema.FullName, baseCls.Name,
                                                           clsDesc.ECClass.Schema.FullName, clsDesc.ECClass.Name,
                                                           baseCls.Schema.FullName );
                            throw ThrowingPolicy.Apply( new ProgrammerException( error ) );
                            }

                        baseDesc.AddDerivedClassDescription( clsDesc );
                        }
                    }
                }
            }


        /// <summary>
        /// Gets an array of all IECSchemas along with the IECSchemas which they reference.
        /// </summary>
        /// <param name="ecSchemas">ECSchemas <b>and</b> their references.</param>
        public static IECSchema[] GetAllReferencedSchemas( IECSchema[] ecSchemas )
            {
            if( null == ecSchemas )
                throw ThrowingPolicy.Apply( new ArgumentNullException( "ecSchemas" ) );

            Dictionary<string, IECSchema> processedSchemas = new Dictionary<string, IECSchema>();

            // Removes duplicates by FullName, so two versions of a schema with the same name both
            // appear in the result.
            BuildFlatSchemaList( ecSchemas, processedSchemas );

            // The array has one entry per distinct FullName, the given schemas and all transitive
            // references together.
            IECSchema[] finalSchemas = new IECSchema[processedSchemas.Count];
            processedSchemas.Values.CopyTo( finalSchemas, 0 );

            return finalSchemas;
            }

        /// <summary>
        /// Gets an array of all IECSchemas along with the IECSchemas which they reference.
        /// </summary>
        /// <param name="ecSchemaNames">List of ECSchema names</param>
        /// <param name="schemaContext">SchemaContext to use for locating referenced ECSchemas.</param>
        /// <returns></returns>
        public static IECSchema[] GetAllReferencedSchemas( string[] ecSchemaNames, object schemaContext )
            {
            // Names are resolved one by one, and the first name that cannot be found throws before
            // any flattening happens.
            List<IECSchema> schemaSet = new List<IECSchema>();

            IECSchema schema;
            foreach( string schemaName in ecSchemaNames )
                {
                // Asks for an exact version match with the given context; a null result means the
                // schema could not be located.
                schema = ECObjects.LocateSchema( schemaName, SchemaMatchType.Exact, null, schemaContext );

                if( null == schema )
                    throw ThrowingPolicy.Apply( new ECObjectsException.SchemaNotFound( schemaName ) );

                schemaSet.Add( schema );
                }
            return GetAllReferencedSchemas( schemaSet.ToArray() );
            }

        /// <summary>
        /// Gets an array of all IECSchemas along with the IECSchemas which they reference.
        /// </summary>
        /// <param name="ecSchema">ECSchema and its references.</param>
        public static IECSchema[] GetAllReferencedSchemas( IECSchema ecSchema )
            {
            if( null == ecSchema )
                throw ThrowingPolicy.Apply( new ArgumentNullException( "ecSchema" ) );

            // Wraps the single schema in an array and uses the array overload, so the schema is
            // included in the result along with its references.
            return GetAllReferencedSchemas( new IECSchema[] { ecSchema } );
            }

        /// <summary>
        /// Gets an array of all IECSchemas along with the IECSchemas which they reference.
        /// </summary>
        /// <param name="ecSchemaName">ECSchema name to internal cache.</param>
        /// <param name="schemaContext">SchemaContext to use for locating referenced ECSchemas.</param>
        /// <returns></returns>
        public static IECSchema[] GetAllReferencedSchemas( string ecSchemaName, object schemaContext )
            {
            if( null == ecSchemaName )
                throw ThrowingPolicy.Apply( new ArgumentNullException( "ecSchemaName" ) );

            // Builds a one-element name array, so location and flattening follow the same path as
            // the multi-name overload.
            return GetAllReferencedSchemas( new string[] { ecSchemaName }, schemaContext );
            }

        /// <summary>
        /// Recursive pre-order walk; a schema is recorded before its references are visited, so
        /// reference cycles end at the ContainsKey check.
        /// </summary>
        private static void BuildFlatSchemaList( IECSchema[] ecSchemas, Dictionary<string, IECSchema> processedSchemas )
            {
            if( null == ecSchemas )
                throw ThrowingPolicy.Apply( new ArgumentNullException( "ecSchemas" ) );

            foreach( IECSchema ecSchema in ecSchemas )
                {
                if( processedSchemas.ContainsKey( ecSchema.FullName ) )
                    continue;

                processedSchemas.Add( ecSchema.FullName, ecSchema );
                // Referenced schemas go through the same null check, so a schema that returns null
                // here throws.
                BuildFlatSchemaList( ecSchema.GetReferencedSchemas(), processedSchemas );
                }
            }

        /// <summary>
        /// Contains information computed by ECSchemaAnalyzer on a particular class.
        /// </summary>
        public class ECClassDescriptor
            {
            private IECClass m_ecClass;
            /// <summary>
            /// All directed relationships of the class; the two arrays below hold subsets of the
            /// same entries, and one entry may appear in both.
            /// </summary>
            private DirectedRelationship[] m_relationships;
            private DirectedRelationship[] m_isEmbeddedByDirectedRelationships;
            private DirectedRelationship[] m_isHeldByDirectedRelationships;
            /// <summary>
            /// Direct subclasses only, filled by BuildDerivedListForAllClasses.
            /// </summary>
            private List<ECClassDescriptor> m_derivedClassDescriptors;

            internal ECClassDescriptor( IECClass ecClass )
                {
                m_ecClass = ecClass;
                m_relationships = new DirectedRelationship[0];
                m_isEmbeddedByDirectedRelationships = new DirectedRelationship[0];
                m_isHeldByDirectedRelationships = new DirectedRelationship[0];
                // Arrays start empty instead of null, so the enumerating properties work on
                // classes that have no relationships.
                m_derivedClassDescriptors = new List<ECClassDescriptor>( 1 );
                }



            /// <summary>
            /// This method is internal and will soon change to being an Add/Remove or similar API.
            /// </summary>
            /// <param name="clsDesc"></param>
            internal void AddDerivedClassDescription( ECClassDescriptor clsDesc )
                {
                m_derivedClassDescriptors.Add( clsDesc );
                }

            /// <summary>
            /// Each array is replaced by a copy one element longer rather than changed in place, so
            /// a foreach already running over the old array does not see the new entry and does not
            /// throw.
            /// </summary>
            internal void AddRelation( DirectedRelationship rel )
                {
                DirectedRelationship[] newRelations = new DirectedRelationship[m_relationships.Length + 1];
                m_relationships.CopyTo( newRelations, 0 );
                newRelations[m_relationships.Length] = rel;
                m_relationships = newRelations;

                // Sorts the entry into the embedded-by list and, on its own, into the held-by
                // list; both tests can be true for one entry.
                if( rel.IsEmbeddedBy )
                    {
                    newRelations = new DirectedRelationship[m_isEmbeddedByDirectedRelationships.Length + 1];
                    m_isEmbeddedByDirectedRelationships.CopyTo( newRelations, 0 );
                    newRelations[m_isEmbeddedByDirectedRelationships.Length] = rel;
                    m_isEmbeddedByDirectedRelationships = newRelations;
                    }

                if( rel.IsHeldBy )
                    {
                    newRelations = new DirectedRelationship[m_isHeldByDirectedRelationships.Length + 1];
                    m_isHeldByDirectedRelationships.CopyTo( newRelations, 0 );
                    newRelations[m_isHeldByDirectedRelationships.Length] = rel;
                    m_isHeldByDirectedRelationships = newRelations;
                    }
                }

            public IECClass ECClass
                {
                get { return m_ecClass; }
                }

            /// <summary>
            /// Returns direct and indirect descendants.
            /// </summary>
            public List<IECClass> GetDerivedClasses()
                {
                return GetDerivedClasses( true );
                }

            /// <summary>
            /// With returnIndirectDescendants each direct subclass is followed by its own
            /// descendants, depth-first, and duplicates keep their first position. Example: A has
            /// subclasses B and C, and D derives from both B and C; the result for A is B, D, C,
            /// because D is skipped when C's list repeats it.
            /// </summary>
            public List<IECClass> GetDerivedClasses( bool returnIndirectDescendants )
                {
                List<IECClass> derivedClasses;
                derivedClasses = new List<IECClass>( m_derivedClassDescriptors.Count );

                List<IECClass> derivedClasses2;

                foreach( ECClassDescriptor clsDescriptors in m_derivedClassDescriptors )
                    {
                    derivedClasses.Add( clsDescriptors.ECClass );

                    if( returnIndirectDescendants )
                        {
                        derivedClasses2 = clsDescriptors.GetDerivedClasses( true );

                        // Add the classes while maintaining the first occurrence
                        foreach( IECClass derivedClass in derivedClasses2 )
                            {
                            // List.Contains is linear, so the removal of duplicates costs
                            // quadratic time in the number of descendants.
                            if( !derivedClasses.Contains( derivedClass ) )
                                derivedClasses.Add( derivedClass );
                            }
                        }
                    }

                return derivedClasses;
                }

            /// <summary>
            /// Defines the signature of a callback for filtering relationship classes in order
            /// to exclude unwanted relationship classes when calling GetDirectedRelationships.
            /// </summary>
            public delegate bool FilterRelationshipClassCallback( IECClass relationshipClass );

            /// <summary>
            /// Returns a collection of DirectedRelationship objects that are (indirectly) related to this ECClass.
            /// </summary>
            public IEnumerable<DirectedRelationship> GetDirectedRelationships( FilterRelationshipClassCallback callback )
                {
                // A null callback lets every relationship through; otherwise the callback decides
                // per relationship class, and entries are produced lazily in the order they were
                // added.
                foreach( DirectedRelationship dr in m_relationships )
                    {
                    // Ensure if there is a callback that the relationship is permitted
                    if( null != callback && !callback( dr.RelationshipClass ) )
                        continue;
                    yield return dr;
                    }
                }

            /// <summary>
            /// Unfiltered view of all directed relationships; it is the same as calling
            /// GetDirectedRelationships with a null callback.
            /// </summary>
            public IEnumerable<DirectedRelationship> DirectedRelationships
                {
                get
                    {
                    foreach( DirectedRelationship dr in m_relationships )
                        yield return dr;
                    }
                }

            public IEnumerable<DirectedRelationship> IsEmbeddedByDirectedRelationships
                {
                get
                    {
                    foreach( DirectedRelationship dr in m_isEmbeddedByDirectedRelationships )
                        yield return dr;
                    }
                }

            public IEnumerable<DirectedRelationship> IsHeldByDirectedRelationships
                {
                get
                    {
                    foreach( DirectedRelationship dr in m_isHeldByDirectedRelationships )
                        yield return dr;
                    }
                }
            }
        }
    }
