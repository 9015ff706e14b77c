/*
 * Records where units custom attributes should be stored during a schema edit, and provides an
 * editor that finds schemas, classes and properties in a SchemaGraph before changing their unit
 * specifications. AttributeSaveLocation works like a small value type: four shared instances stand
 * for the storage choices, and SpecificSupplementalSchema builds more instances that also carry a
 * schema-name postfix. A location travels with an edit by being stored in a ChangeOptions under a
 * fixed key with SetAsCustomOption and read back with TryGetFromCustomOptions. The
 * SchemaGraphUnitsEditor methods throw on missing arguments, but a schema, class or property that
 * cannot be found comes back as a failed ChangeResult built by ChangeResult.Failure.
 */
using System;
using System.Linq;
using System.Diagnostics;
using Bentley.ECObjects.Units;
using Bentley.Units.Core;
using Bentley.ECObjects.Schema;
using System.Globalization;

namespace Bentley.ECObjects.Schema.Editing
    {
    /// <summary>
    /// Indicates where to save extended units custom attributes.
    /// </summary>
    [DebuggerDisplay ("{Location}")]
    public class AttributeSaveLocation
        {
        /// <summary>
        /// The private constructors keep callers from creating locations directly, so every
        /// instance comes from the static properties or from SpecificSupplementalSchema.
        /// </summary>
        private AttributeSaveLocation ()
            {
            }
    
            /// <summary>
            /// These numeric values are also the hash codes returned by GetHashCode, so renumbering
            /// them changes hashing but not equality.
            /// </summary>
            private enum SaveLocation
            {
            DoNotSave = 0,
            SupplementalSchema = 1,
            PrimarySchema = 2,
            UseDefault = 3,
            }

        private AttributeSaveLocation(SaveLocation location)
            {
            Location = location;
            }
        
        /// <summary>
        /// Equality, hashing and the DebuggerDisplay text all read only this value.
        /// </summary>
        private SaveLocation Location
            {
            get;
            set;
            }
        
        /// <summary>
        /// If a custom attribute storage location option is stored in the ChangeOptions with the CustomOptionKey, this method will return a value generated from that option.
        /// </summary>
        public static bool TryGetFromCustomOptions(ChangeOptions options, out AttributeSaveLocation saveLocation)
            {
            if (null == options)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("options"));
        
            // The ChangeOptions indexer gives null for a missing key, and the as cast gives null
            // for an entry of any other type, so both cases return false with saveLocation set to
            // null instead of throwing.
            saveLocation = options[CustomOptionKey] as AttributeSaveLocation;
            return null != saveLocation;
            }

            /// <summary>
            /// Sets this AttributeSaveLocation as a custom option in the given ChangeOptions with the given key, CustomOptionKey.
            /// </summary>
            public void SetAsCustomOption (ChangeOptions options)
                {
                if (null == options)
                    throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("options")); 
                
                // Replaces any location already stored under the key. The instance itself is
                // stored, so a ChangeOptions copied with its copy constructor refers to the same
                // location object.
                options[CustomOptionKey] = this;
                }

            /// <summary>
            /// TryGetFromCustomOptions and SetAsCustomOption both use this key, and an entry
            /// written under any other key is never found by the lookup.
            /// </summary>
            internal static string CustomOptionKey { [DebuggerStepThrough]get { return "Bentley.ECObjects.Schema.Editing.AttributeSaveLocation"; } } // some unique value

            public static AttributeSaveLocation DoNotSave { [DebuggerStepThrough]get { return s_doNotSave; } }

            public static AttributeSaveLocation SupplementalSchema { [DebuggerStepThrough]get { return s_supplementalSchema; } }
        
        public static AttributeSaveLocation PrimarySchema { [DebuggerStepThrough]get { return s_primarySchema; } }
        
        /// <summary>
        /// Being internal, code outside the assembly can choose DoNotSave, SupplementalSchema or
        /// PrimarySchema, but not UseDefault.
        /// </summary>
        internal static AttributeSaveLocation UseDefault { [DebuggerStepThrough]get { return s_useDefault; } }

        /// <summary>
        /// Use a specific postfix when creating/getting a supplemental schema for storing attributes. The ECPrefix will always be prefexed. The postfix can be Empty, but
        /// it must not be null.
        /// </summary>
        public static AttributeSaveLocation SpecificSupplementalSchema(string supplementalSchemaNamePostfix, bool createIfNotFound)
            {
            // Putting "C" in front means an empty postfix is checked as the one-character name "C"
            // rather than as an empty name, and any other postfix is checked with a leading letter
            // before it.
            ECNameValidation.Validate("C" + supplementalSchemaNamePostfix);
            // The result has the SupplementalSchema kind, so it compares equal to the shared
            // SupplementalSchema instance whatever its postfix or create flag.
            return new AttributeSaveLocation(SaveLocation.SupplementalSchema) {SupplementalSchemaNamePostfix = supplementalSchemaNamePostfix, CreateSupplementalSchema = createIfNotFound};
            }

        /// <summary>
        /// If non-null or non-empty, save the unitschema attributes in the supplemental schema specified by the following naming convention:
        /// {PrimarySchemaNameWithExactCaseAndWithoutECPrefix}_{SupplementalSchemaNamePostfix}
        /// </summary>
        public string SupplementalSchemaNamePostfix { get; private set; }

        /// <summary>
        /// If SupplementalSchemaNamePostfix is used, set this to true to create the supplemental schema if not found.
        /// </summary>
        public bool CreateSupplementalSchema { get; private set; }
        
        /// <summary>
        /// True only for a postfix of at least one character; the shared instances never set the
        /// postfix and so return false.
        /// </summary>
        public bool HasCustomPostfixSet { get { return !string.IsNullOrEmpty(SupplementalSchemaNamePostfix); } }
        
        
        public override bool Equals (object obj)
            {
            var otherLocation = obj as AttributeSaveLocation;
            
            // An argument that is not an AttributeSaveLocation becomes null through the as cast,
            // and the typed overload then returns false.
            return (Equals(otherLocation));
            }

        public bool Equals(AttributeSaveLocation otherLocation)
            {
            if (null == otherLocation)
                return false;
                            
            // Only the kind is compared; SupplementalSchemaNamePostfix and
            // CreateSupplementalSchema are ignored, so two specific supplemental locations with
            // postfixes "A" and "B" count as equal.
            return (Location == otherLocation.Location);
            }

        public override int GetHashCode ()
            {
            // Agrees with Equals by hashing only the kind: a supplemental location hashes to 1
            // whatever its postfix.
            return (int)Location;
            }

        public static bool operator == (AttributeSaveLocation locationA, AttributeSaveLocation locationB)
            {
            // Checking reference equality first covers both the same instance and the case where
            // both sides are null.
            if (object.ReferenceEquals(locationA, locationB))
                return true;
            
            // At this point exactly one side is null, which makes them unequal without calling
            // Equals on a null reference.
            if (object.ReferenceEquals(null, locationA) || object.ReferenceEquals(null, locationB))
                return false;
            
            return locationA.Equals(locationB);
            }

        public static bool operator != (AttributeSaveLocation locationA, AttributeSaveLocation locationB)
            {
            return !(locationA == locationB);
            }


            /// <summary>
            /// Shared instances handed out by the static properties, so repeated reads of DoNotSave
            /// return the same object.
            /// </summary>
            private static AttributeSaveLocation s_doNotSave = new AttributeSaveLocation(SaveLocation.DoNotSave);
            private static AttributeSaveLocation s_supplementalSchema = new AttributeSaveLocation(SaveLocation.SupplementalSchema);
            private static AttributeSaveLocation s_primarySchema = new AttributeSaveLocation(SaveLocation.PrimarySchema);
            private static AttributeSaveLocation s_useDefault = new AttributeSaveLocation(SaveLocation.UseDefault);
        }

    /// <summary>
    /// Edits the units *SpecificationAttribute information.
    /// </summary>
    public class SchemaGraphUnitsEditor
        {
        /// <summary>
        /// Blocks construction without a graph; the public constructor below is the only other way
        /// to create an editor.
        /// </summary>
        private SchemaGraphUnitsEditor() 
            { }            

        public SchemaGraphUnitsEditor (SchemaGraph graph)
            {
            if (null == graph)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("graph"));
            // Graph is set only here, so every editor method works on the graph given at
            // construction.
            Graph = graph;
            }
        
        public SchemaGraph Graph          { get; private set; }

        /// <summary>
        /// SchemaUnitsManager for Schema
        /// </summary>
        public ECSchemaUnitsManager this [string schemaFullName]
            {
            get
                {
                // Unlike the editing methods this indexer does not go through TryGetValue, so the
                // result for an unknown name is whatever the SchemaGraph indexer does.
                var schemaNode = Graph[schemaFullName];
                // The units manager is found through the node's primary schema, not through the
                // name that was passed in.
                return ECSchemaUnitsManager.GetManagerForSchema (schemaNode.PrimarySchema);
                }
            }

        #region SetUnitSpecification {Property, EntityClass, Schema}
        /// <summary>
        /// Change the specified property UnitSpecification.
        /// </summary>
        public ChangeResult SetPropertyUnitSpecification (string schemaFullName, string className, string propertyName, UnitSpecification unitSpec, AttributeSaveLocation attributeSaveLocation)
            {
            // Empty strings are rejected with ArgumentNullException, the same as null ones.
            if (string.IsNullOrEmpty(schemaFullName))
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("schemaFullName"));

            if (string.IsNullOrEmpty(className))
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("className"));

            if (string.IsNullOrEmpty(propertyName))
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("propertyName"));

            if (null == unitSpec)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("unitSpec"));

            SchemaGraphNode schemaNode;
            
            // A name missing from the graph is reported in the result rather than thrown, unlike
            // the argument checks above.
            if (!Graph.TryGetValue(schemaFullName, out schemaNode))
                return ChangeResult.Failure(FailureIdentifier.SchemaNotFound, "Cannot find the schema '{0}'", schemaFullName);

            // Only the node's primary schema is searched for the class.
            var ecClass = schemaNode.PrimarySchema[className];
            
            if (null == ecClass)
                return ChangeResult.Failure(FailureIdentifier.ClassNotFound, "Cannot find the class {0}", className);
            
            // A null from the class indexer is treated as a missing property and reported with
            // PropertyNotFound.
            var property = ecClass[propertyName];

            if (null == property)
                return ChangeResult.Failure(FailureIdentifier.PropertyNotFound, "Cannot find the property {0}", propertyName);
            
            throw new NotImplementedException(attributeSaveLocation.ToString());
            }

        /// <summary>
        /// Change the specified schema UnitSpecification.
        /// </summary>
        public ChangeResult SetSchemaUnitSpecification (string schemaFullName, UnitSpecification unitSpec, AttributeSaveLocation attributeSaveLocation)
            {
            // Schema-level changes need only the schema lookup; no class or property is resolved.
            if (string.IsNullOrEmpty(schemaFullName))
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("schemaFullName"));
        
            if (null == unitSpec)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("unitSpec"));

            SchemaGraphNode schemaNode;
            
            if (!Graph.TryGetValue(schemaFullName, out schemaNode))
                return ChangeResult.Failure(FailureIdentifier.SchemaNotFound, "Cannot find the schema '{0}'", schemaFullName);

            throw new NotImplementedException(attributeSaveLocation.ToString());
            }

        /// <summary>
        /// Change the specified property DisplayUnitSpecification.
        /// </summary>
        public ChangeResult SetPropertyDisplayUnitSpecification (string schemaFullName, string className, string propertyName, DisplayUnitSpecification displayUnitSpec, AttributeSaveLocation attributeSaveLocation)
            {
            if (string.IsNullOrEmpty(schemaFullName))
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("schemaFullName"));

            if (string.IsNullOrEmpty(className))
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("className"));

            if (string.IsNullOrEmpty(propertyName))
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("propertyName"));

            if (null == displayUnitSpec)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("displayUnitSpec"));

            SchemaGraphNode schemaNode;
            
            // The failure order matches SetPropertyUnitSpecification: schema, then class, then
            // property, returning the first one that is missing.
            if (!Graph.TryGetValue(schemaFullName, out schemaNode))
                return ChangeResult.Failure(FailureIdentifier.SchemaNotFound, "Cannot find the schema '{0}'", schemaFullName);

            var ecClass = schemaNode.PrimarySchema[className];
            
            if (null == ecClass)
                return ChangeResult.Failure(FailureIdentifier.ClassNotFound, "Cannot find the class {0}", className);
            
            var property = ecClass[propertyName];

            if (null == property)
                return ChangeResult.Failure(FailureIdentifier.PropertyNotFound, "Cannot find the property {0}", propertyName);
            throw new NotImplementedException(attributeSaveLocation.ToString());
            }

        /// <summary>
        /// Change the specified schema's DisplayUnitSpecification.
        /// </summary>
        public ChangeResult SetSchemaDisplayUnitSpecification (string schemaFullName, DisplayUnitSpecification displayUnitSpec, AttributeSaveLocation attributeSaveLocation)
            {
            if (string.IsNullOrEmpty(schemaFullName))
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("schemaFullName"));
            
            if (null == displayUnitSpec)
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentNullException("displayUnitSpec"));

            SchemaGraphNode schemaNode;
            
            if (!Graph.TryGetValue(schemaFullName, out schemaNode))
                return ChangeResult.Failure(FailureIdentifier.SchemaNotFound, "Cannot find the schema '{0}'", schemaFullName);

            throw new NotImplementedException(attributeSaveLocation.ToString());
            }
        #endregion SetUnitSpecification

        #region RemoveUnitSpecification {Property, Schema}
        /// <summary>
        /// Makes the same argument checks and schema, class and property lookups as
        /// SetPropertyUnitSpecification, and returns the first failure it finds.
        /// </summary>
        public ChangeResult RemovePropertyUnitSpecification(string schemaFullName, string className, string propertyName)
            {
            if (string.IsNullOrEmpty(schemaFullName))
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("schemaFullName"));

            if (string.IsNullOrEmpty(className))
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("className"));

            if (string.IsNullOrEmpty(propertyName))
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("propertyName"));

            SchemaGraphNode schemaNode;
            
            if (!Graph.TryGetValue(schemaFullName, out schemaNode))
                return ChangeResult.Failure(FailureIdentifier.SchemaNotFound, "Cannot find the schema '{0}'", schemaFullName);

            var ecClass = schemaNode.PrimarySchema[className];
            
            if (null == ecClass)
                return ChangeResult.Failure(FailureIdentifier.ClassNotFound, "Cannot find the class {0}", className);
            
            var property = ecClass[propertyName];

            if (null == property)
                return ChangeResult.Failure(FailureIdentifier.PropertyNotFound, "Cannot find the property {0}", propertyName);
        
            throw new NotImplementedException();
            }

        /// <summary>
        /// Takes only a key rather than a schema, class and property, so it checks the key before
        /// anything else and does no graph lookups.
        /// </summary>
        public ChangeResult RemoveSchemaUnitSpecification(string unitSpecificationKey)
            {
            if (string.IsNullOrEmpty(unitSpecificationKey))
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("unitSpecificationKey"));

            if (null == Graph)
                throw new NotImplementedException();
                    
            throw new NotImplementedException();
            }

        /// <summary>
        /// Same checks and lookup order as RemovePropertyUnitSpecification; this overload is told
        /// apart from the key-only one by its three string parameters.
        /// </summary>
        public ChangeResult RemoveDisplayUnitSpecification(string schemaFullName, string className, string propertyName)
            {
            if (string.IsNullOrEmpty(schemaFullName))
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("schemaFullName"));

            if (string.IsNullOrEmpty(className))
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("className"));

            if (string.IsNullOrEmpty(propertyName))
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("propertyName"));

            SchemaGraphNode schemaNode;
            
            if (!Graph.TryGetValue(schemaFullName, out schemaNode))
                return ChangeResult.Failure(FailureIdentifier.SchemaNotFound, "Cannot find the schema '{0}'", schemaFullName);

            var ecClass = schemaNode.PrimarySchema[className];
            
            if (null == ecClass)
                return ChangeResult.Failure(FailureIdentifier.ClassNotFound, "Cannot find the class {0}", className);
            
            var property = ecClass[propertyName];

            if (null == property)
                return ChangeResult.Failure(FailureIdentifier.PropertyNotFound, "Cannot find the property {0}", propertyName);
        
            throw new NotImplementedException();
            }

        public ChangeResult RemoveDisplayUnitSpecification(string displayUnitSpecKey)
            {
            if (string.IsNullOrEmpty(displayUnitSpecKey))
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("displayUnitSpecKey"));

            if (null == Graph)
                throw new NotImplementedException();

            throw new NotImplementedException();
            }
        #endregion RemoveUnitSpecification
        }

    public class ChangeResult
        {
        /// <summary>
        /// A result built directly with this constructor has a null FailureMessage and the default
        /// FailureId; Failure is the path that fills in both.
        /// </summary>
        public ChangeResult(bool success)
            {
            Success = success;
            }        
        
        public static ChangeResult Failure (FailureIdentifier failureId, string failureMessage, params object[] parameters)
            {
            // The message is formatted with the current culture, so "Cannot find the class {0}"
            // with "Pipe" becomes "Cannot find the class Pipe"; if the placeholders refer to more
            // parameters than were given, String.Format throws FormatException.
            return new ChangeResult(false) {FailureMessage = String.Format(CultureInfo.CurrentCulture, failureMessage, parameters), FailureId = failureId};
            }
        
        public bool Success           { get; internal set; }
        
        /// <summary>
        /// Unlike Success and FailureId, the message has a public setter, so code outside the
        /// assembly can change it after the result is created.
        /// </summary>
        public string FailureMessage  { get; set; }

        public FailureIdentifier FailureId    { get; internal set; }
        }
    }
