/*
 * Turns workspace schemas into MetaSchema instances and writes committed edits back. Build walks
 * each schema, its classes and their local properties, making one definition per item with an id
 * from InstanceIdWrapper and adding clones of each item's local custom attributes. Dictionaries
 * keyed by the schema objects let a second pass add the supplemental, base-class and all-property
 * relationships once every definition exists. Write drops relationship instances from a change set
 * and applies the rest in a fixed order. Every writer finds its target through FindContainer, and
 * every field it reads goes through GetString or GetBool, which fall back to a default when the
 * value is null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Bentley.EC.Persistence;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;

namespace Bentley.EC.ClassEditor.Persistence
    {
    /// <summary>
    /// Turns the schemas of a workspace into MetaSchema instances (ECSchemaDef, ECSupplementalSchemaDef, ECClassDef,
    /// ECRelationshipClassDef, ECPropertyDef, and copies of the custom attributes with their containers' ids), related
    /// as the MetaSchema relationships say; and writes committed instances back into the schemas.
    /// Both run while the workspace is unsupplemented, so a container shows only its own custom attributes.
    /// </summary>
    internal static class MetaInstances
        {
        /// <summary>
        /// The text stored in MaxOccurs for an array whose MaxOccurs is uint.MaxValue; GetType
        /// turns it back into uint.MaxValue, so both directions must use this same string.
        /// </summary>
        private const string Unbounded = "unbounded";

        #region Reading

        /// <summary>Every MetaSchema instance of the workspace, with its relationships.</summary>
        internal static List<IECInstance> Build (ECClassEditorWorkspace workspace)
            {
            List<IECInstance> instances = new List<IECInstance> ();
            // These map each schema, class and property to the instance made for it, so the later
            // passes can find definitions by object; Add throws on a duplicate key, so each object
            // may appear only once.
            Dictionary<IECSchema, IECInstance> schemaDefs = new Dictionary<IECSchema, IECInstance> ();
            Dictionary<IECClass, IECInstance> classDefs = new Dictionary<IECClass, IECInstance> ();
            Dictionary<IECProperty, IECInstance> propertyDefs = new Dictionary<IECProperty, IECInstance> ();

            foreach (IECSchema schema in workspace.AllSchemas)
                {
                // The mark goes into every id under this schema, including property ids, which are
                // built from the class id. For example, schema "A.01.00", class "C" and property
                // "P" with a supplemental give "S:A.01.00:C:P".
                bool supplemented = workspace.GetSupplementals (schema).Count > 0;
                // A schema that has a primary is itself a supplemental, so it gets the
                // supplemental definition class.
                IECInstance schemaDef = MetaSchema.Class (null == workspace.GetPrimary (schema) ? "ECSchemaDef" : "ECSupplementalSchemaDef").CreateInstance ();
                schemaDef.InstanceId = InstanceIdWrapper.CreateInstanceID (schema.FullName, string.Empty, string.Empty, supplemented);
                SetNamed (schemaDef, schema.Name, schema.DisplayLabel, schema.Description);
                schemaDef["NameSpacePrefix"].StringValue = schema.NamespacePrefix;
                schemaDef["VersionMajor"].IntValue = schema.VersionMajor;
                schemaDef["VersionMinor"].IntValue = schema.VersionMinor;
                schemaDefs.Add (schema, schemaDef);
                AddContainer (instances, schemaDef, schema);

                foreach (IECClass ecClass in schema.GetClasses ())
                    {
                    bool isRelationship = ecClass is IECRelationshipClass;
                    IECInstance classDef = MetaSchema.Class (isRelationship ? "ECRelationshipClassDef" : "ECClassDef").CreateInstance ();
                    classDef.InstanceId = InstanceIdWrapper.CreateInstanceID (schema.FullName, ecClass.Name, string.Empty, supplemented);
                    SetNamed (classDef, ecClass.Name, ecClass.DisplayLabel, ecClass.Description);
                    classDef["Schema"].StringValue = schema.FullName;
                    classDef["IsCustomAttributeClass"].NativeValue = ecClass.IsCustomAttribute;
                    classDef["IsDomainClass"].NativeValue = ecClass.IsDomainClass;
                    classDef["IsRelationshipClass"].NativeValue = isRelationship;
                    classDef["IsStruct"].NativeValue = ecClass.IsStruct;
                    classDef["HasBaseClasses"].NativeValue = ecClass.HasBaseClasses;
                    classDefs.Add (ecClass, classDef);
                    AddContainer (instances, classDef, ecClass);

                    // Only local properties get a definition, so each property has exactly one, in
                    // the class that declares it.
                    foreach (IECProperty property in Properties (ecClass, false))
                        {
                        IECInstance propertyDef = MetaSchema.Class ("ECPropertyDef").CreateInstance ();
                        propertyDef.InstanceId = InstanceIdWrapper.CreateInstanceID (classDef.InstanceId, property.Name);
                        SetNamed (propertyDef, property.Name, property.DisplayLabel, property.Description);
                        SetType (propertyDef, property.Type);
                        if (null != property.BaseProperty && null != property.BaseProperty.ClassDefinition)
                            {
                            IECClass baseClass = property.BaseProperty.ClassDefinition;
                            // The reference is always built with the unsupplemented mark, whatever
                            // the base class's schema is; for example, "N:B.01.00:Base:P".
                            propertyDef["BaseProperty"].StringValue = InstanceIdWrapper.CreateInstanceID (InstanceIdWrapper.CreateInstanceID (baseClass.Schema.FullName, baseClass.Name, string.Empty, false), property.BaseProperty.Name);
                            }
                        propertyDefs.Add (property, propertyDef);
                        AddContainer (instances, propertyDef, property);
                        Relate ("ClassHasLocalProperty", classDef, propertyDef);
                        }
                    }
                }

            // This runs after every schema has a definition; the indexer throws if a supplemental
            // is not among the workspace's schemas.
            foreach (KeyValuePair<IECSchema, IECInstance> schemaDef in schemaDefs)
                {
                foreach (IECSchema supplemental in workspace.GetSupplementals (schemaDef.Key))
                    Relate ("SupplementedSchemaHasSupplementalSchema", schemaDef.Value, schemaDefs[supplemental]);
                }

            foreach (KeyValuePair<IECClass, IECInstance> classDef in classDefs)
                {
                IECInstance baseDef;
                // A null base-class list counts as none, and base classes outside the workspace
                // have no definition and are skipped.
                foreach (IECClass baseClass in classDef.Key.BaseClasses ?? new IECClass[0])
                    {
                    if (classDefs.TryGetValue (baseClass, out baseDef))
                        Relate ("ClassHasBaseClass", classDef.Value, baseDef);
                    }

                // every property a class has, inherited ones through the definition in the class that defines them
                IECInstance propertyDef;
                foreach (IECProperty property in Properties (classDef.Key, true))
                    {
                    // A class's own properties get both this and the local relationship; inherited
                    // properties from classes outside the workspace have no definition and are
                    // left out.
                    if (propertyDefs.TryGetValue (property, out propertyDef))
                        Relate ("ClassHasProperty", classDef.Value, propertyDef);
                    }
                }

            return instances;
            }

        /// <summary>The properties of a class, local or with the inherited ones.</summary>
        internal static IEnumerable<IECProperty> Properties (IECClass ecClass, bool includeBaseClassProperties)
            {
            // The enumerator is pulled one item at a time, so nothing is read from the class until
            // the result is enumerated.
            IEnumerator<IECProperty> properties = ecClass.GetEnumerator (includeBaseClassProperties);
            while (properties.MoveNext ())
                yield return properties.Current;
            }

        /// <summary>
        /// Used for schema, class and property definitions alike, so each of those MetaSchema
        /// classes must carry these three properties.
        /// </summary>
        private static void SetNamed (IECInstance definition, string name, string displayLabel, string description)
            {
            definition["Name"].StringValue = name;
            definition["DisplayLabel"].StringValue = displayLabel;
            definition["Description"].StringValue = description;
            }

        private static void SetType (IECInstance propertyDef, IECType type)
            {
            IECArrayType arrayType = type as IECArrayType;
            IECType elementType = null == arrayType ? type : arrayType.ElementType;
            IECClass structClass = elementType as IECClass;
            // For an array the element type is named; a struct is written as its schema's
            // namespace prefix, a colon and the class name, which GetType splits again. For
            // example, an array of struct Point in a schema with prefix "geo" and MaxOccurs
            // uint.MaxValue gives "geo:Point", IsArray true, MinOccurs "0" and MaxOccurs
            // "unbounded".
            propertyDef["TypeName"].StringValue = null == structClass ? elementType.Name : structClass.Schema.NamespacePrefix + ":" + structClass.Name;
            propertyDef["IsArray"].NativeValue = null != arrayType;
            // A non-array writes "1" for both bounds; the invariant culture lets uint.Parse in
            // GetType read them back.
            propertyDef["MinOccurs"].StringValue = null == arrayType ? "1" : arrayType.MinOccurs.ToString (CultureInfo.InvariantCulture);
            propertyDef["MaxOccurs"].StringValue = null == arrayType ? "1" : (arrayType.MaxOccurs == uint.MaxValue ? Unbounded : arrayType.MaxOccurs.ToString (CultureInfo.InvariantCulture));
            }

        /// <summary>Adds a definition and copies of its container's own custom attributes.</summary>
        private static void AddContainer (List<IECInstance> instances, IECInstance definition, IECCustomAttributeContainer container)
            {
            // The definition goes into the list before its custom attributes.
            instances.Add (definition);
            IList<IECInstance> customAttributes = container.GetLocalCustomAttributes ();
            // A container with a null list is treated as having no custom attributes.
            if (null == customAttributes)
                return;
            foreach (IECInstance customAttribute in customAttributes)
                {
                // The new id and the relationship are set on the clone, not on the instance the
                // container holds.
                IECInstance copy = (IECInstance) customAttribute.Clone ();
                // For example, an attribute of class Attr from "B.01.00" on class "C" gives
                // "N:A.01.00:C|B.01.00:Attr".
                copy.InstanceId = InstanceIdWrapper.CreateCustomAttributeInstanceID (definition.InstanceId, customAttribute.ClassDefinition.Schema.FullName, customAttribute.ClassDefinition.Name);
                instances.Add (copy);
                Relate ("CustomAttributeContainerHasLocalCustomAttribute", definition, copy);
                }
            }

        private static void Relate (string relationshipClassName, IECInstance source, IECInstance target)
            {
            IECRelationshipInstance relationship = (IECRelationshipInstance) MetaSchema.Relationship (relationshipClassName).CreateInstance ();
            relationship.Source = source;
            relationship.Target = target;
            // The relationship is added to both ends so it can be followed from either instance.
            source.GetRelationshipInstances ().Add (relationship);
            target.GetRelationshipInstances ().Add (relationship);
            }

        #endregion

        #region Writing

        /// <summary>
        /// Writes the instances of a committed change set into the workspace: new classes and properties first, then
        /// custom attributes (found by their container's id while the names in the ids are still the old ones), then the
        /// other property and class changes and last the schemas.
        /// </summary>
        internal static void Write (ECClassEditorWorkspace workspace, ChangeSet changeSet)
            {
            List<KeyValuePair<IECInstance, ChangeSetElementState>> changes = new List<KeyValuePair<IECInstance, ChangeSetElementState>> ();
            foreach (IECInstance instance in changeSet)
                {
                // Relationships are never written back; only definitions and custom attributes
                // are.
                if (!(instance is IECRelationshipInstance))
                    changes.Add (new KeyValuePair<IECInstance, ChangeSetElementState> (instance, changeSet.GetState (instance)));
                }

            // Any instance whose class is not from MetaSchema is treated as a custom attribute.
            Func<KeyValuePair<IECInstance, ChangeSetElementState>, bool> isDefinition = change => MetaSchema.Schema == change.Key.ClassDefinition.Schema;
            Func<KeyValuePair<IECInstance, ChangeSetElementState>, string, bool> isDefinitionOf = (change, className) => isDefinition (change) && change.Key.ClassDefinition.Is (MetaSchema.Class (className));

            // New classes come first, so new properties and custom attributes placed on them find
            // their class.
            foreach (var change in changes.Where (c => isDefinitionOf (c, "ECClassDef") && c.Value == ChangeSetElementState.New))
                WriteClass (workspace, change.Key, change.Value);
            foreach (var change in changes.Where (c => isDefinitionOf (c, "ECPropertyDef") && c.Value == ChangeSetElementState.New))
                WriteProperty (workspace, change.Key, change.Value);
            // Custom attributes are written before any rename, while the names in their container
            // ids still match the schemas.
            foreach (var change in changes.Where (c => !isDefinition (c)))
                WriteCustomAttribute (workspace, change.Key, change.Value);
            // Changed and deleted properties come after the custom attributes, so a rename here
            // cannot hide a container.
            foreach (var change in changes.Where (c => isDefinitionOf (c, "ECPropertyDef") && c.Value != ChangeSetElementState.New))
                WriteProperty (workspace, change.Key, change.Value);
            foreach (var change in changes.Where (c => isDefinitionOf (c, "ECClassDef") && c.Value != ChangeSetElementState.New))
                WriteClass (workspace, change.Key, change.Value);
            // Schemas come last, since every earlier id is looked up by schema full name; within
            // each pass the change set's order holds.
            foreach (var change in changes.Where (c => isDefinitionOf (c, "ECSchemaDef")))
                WriteSchema (workspace, change.Key, change.Value);
            }

        /// <summary>
        /// The schema, class or property that a definition id names. In a supplemental schema a missing class or
        /// property is made (as the primary schema has it) when <paramref name="createInSupplemental"/> is set, since a
        /// supplemental schema holds the classes and properties it puts custom attributes on.
        /// </summary>
        internal static IECCustomAttributeContainer FindContainer (ECClassEditorWorkspace workspace, string instanceId, bool createInSupplemental)
            {
            string schemaFullName, className, propertyName;
            // The id is split on ':' only, so a custom attribute id must be reduced to its
            // container first; the "N" or "S" mark is ignored here.
            InstanceIdWrapper.ParseInstanceID (instanceId, out schemaFullName, out className, out propertyName);
            IECSchema schema = workspace.GetSchemaFromWholeList (schemaFullName);
            if (null == schema)
                throw ThrowingPolicy.Apply (new ECObjectsException.SchemaNotFound (schemaFullName));
            // An id with no class part names the schema itself.
            if (string.IsNullOrEmpty (className))
                return schema;

            // A primary is only found for a supplemental schema, so nothing is ever made in a
            // primary schema.
            IECSchema primary = createInSupplemental ? workspace.GetPrimary (schema) : null;
            IECClass ecClass = schema[className];
            if (null == ecClass && null != primary && null != primary[className])
                {
                // The made class copies only the primary class's IsStruct and IsCustomAttribute
                // settings.
                ecClass = new ECClass (className, primary[className].IsStruct);
                ecClass.IsCustomAttribute = primary[className].IsCustomAttribute;
                schema.AddClass (ecClass);
                }
            if (null == ecClass)
                throw ThrowingPolicy.Apply (new ECObjectsException.ClassNotFound (className, schemaFullName));
            if (string.IsNullOrEmpty (propertyName))
                return ecClass;

            IECProperty property = ecClass.FindLocalProperty (propertyName);
            if (null == property && null != primary && null != primary[className][propertyName])
                {
                // The made property takes the primary property's type and nothing else.
                property = new ECProperty (propertyName, primary[className][propertyName].Type);
                ecClass.Add (property);
                }
            if (null == property)
                throw ThrowingPolicy.Apply (new ECObjectsException.PropertyNotFound (ecClass, propertyName));
            return property;
            }

        private static void WriteCustomAttribute (ECClassEditorWorkspace workspace, IECInstance customAttribute, ChangeSetElementState state)
            {
            // A deletion never makes a class or property, so it throws if the container is
            // missing.
            IECCustomAttributeContainer container = FindContainer (workspace, InstanceIdWrapper.GetContainerInstanceId (customAttribute.InstanceId), ChangeSetElementState.Deleted != state);
            if (ChangeSetElementState.Deleted == state)
                {
                container.RemoveCustomAttribute (customAttribute.ClassDefinition);
                return;
                }
            // The old attribute of the same class is removed first, so New and changed both end as
            // a replacement.
            container.RemoveCustomAttribute (customAttribute.ClassDefinition);
            container.SetCustomAttribute (CopyValues (customAttribute));
            }

        /// <summary>
        /// A copy of an instance's values only: a committed instance carries the change set's handlers and the
        /// MetaSchema relationships, which a schema's custom attribute must not keep.
        /// </summary>
        private static IECInstance CopyValues (IECInstance instance)
            {
            // The attribute is rebuilt from its XML against its own class's schema, and its id is
            // then taken from the committed instance.
            string xml = new ECInstanceXmlStringWriter ().Serialize (instance);
            IECInstance copy = new ECInstanceXmlStringReader (instance.ClassDefinition.Schema, xml).Deserialize ();
            copy.InstanceId = instance.InstanceId;
            return copy;
            }

        private static void WriteSchema (ECClassEditorWorkspace workspace, IECInstance schemaDef, ChangeSetElementState state)
            {
            // A schema id has no class part, so FindContainer returns the schema itself.
            IECSchema schema = (IECSchema) FindContainer (workspace, schemaDef.InstanceId, false);
            if (ChangeSetElementState.Deleted == state)
                {
                workspace.RemoveSchema (schema);
                return;
                }
            // A null value keeps the current one, here and for the other text fields below.
            SetName (schema, GetString (schemaDef, "Name", schema.Name));
            schema.DisplayLabel = GetString (schemaDef, "DisplayLabel", schema.DisplayLabel);
            schema.Description = GetString (schemaDef, "Description", schema.Description);
            schema.NamespacePrefix = GetString (schemaDef, "NameSpacePrefix", schema.NamespacePrefix);
            // Null version numbers also keep the schema's current values.
            schema.VersionMajor = schemaDef["VersionMajor"].IsNull ? schema.VersionMajor : schemaDef["VersionMajor"].IntValue;
            schema.VersionMinor = schemaDef["VersionMinor"].IsNull ? schema.VersionMinor : schemaDef["VersionMinor"].IntValue;
            }

        private static void WriteClass (ECClassEditorWorkspace workspace, IECInstance classDef, ChangeSetElementState state)
            {
            string schemaFullName, className, ignore;
            // For a New class the name in the id is only a fallback; the Name value replaces it.
            InstanceIdWrapper.ParseInstanceID (classDef.InstanceId, out schemaFullName, out className, out ignore);
            IECClass ecClass;
            if (ChangeSetElementState.New == state)
                {
                // With a null class name this builds a schema id such as "N:A.01.00", so the
                // schema is returned.
                IECSchema schema = (IECSchema) FindContainer (workspace, InstanceIdWrapper.CreateInstanceID (schemaFullName, null, null, false), false);
                className = GetString (classDef, "Name", className);
                // The relationship or plain kind is chosen only at creation; IsRelationshipClass
                // is never applied to an existing class.
                ecClass = GetBool (classDef, "IsRelationshipClass") ? new ECRelationshipClass (className) : new ECClass (className);
                schema.AddClass (ecClass);
                }
            else
                {
                ecClass = (IECClass) FindContainer (workspace, classDef.InstanceId, false);
                if (ChangeSetElementState.Deleted == state)
                    {
                    ecClass.Schema.RemoveClass (ecClass);
                    return;
                    }
                SetName (ecClass, GetString (classDef, "Name", ecClass.Name));
                }
            ecClass.DisplayLabel = GetString (classDef, "DisplayLabel", ecClass.DisplayLabel);
            ecClass.Description = GetString (classDef, "Description", ecClass.Description);
            // Unlike the text fields, a null flag clears the setting, since GetBool returns false
            // for null.
            ecClass.IsStruct = GetBool (classDef, "IsStruct");
            ecClass.IsCustomAttribute = GetBool (classDef, "IsCustomAttributeClass");
            ecClass.IsDomainClass = GetBool (classDef, "IsDomainClass");
            }

        private static void WriteProperty (ECClassEditorWorkspace workspace, IECInstance propertyDef, ChangeSetElementState state)
            {
            string schemaFullName, className, propertyName;
            InstanceIdWrapper.ParseInstanceID (propertyDef.InstanceId, out schemaFullName, out className, out propertyName);
            // The class is found through its own id; the supplemented mark does not matter, since
            // parsing ignores it.
            IECClass ecClass = (IECClass) FindContainer (workspace, InstanceIdWrapper.CreateInstanceID (schemaFullName, className, null, false), false);
            if (ChangeSetElementState.Deleted == state)
                {
                // Deletion uses the property name from the id, not the Name value.
                ecClass.Remove (propertyName);
                return;
                }

            // The type is resolved before anything changes, so an unknown type throws with the
            // class untouched.
            IECType type = GetType (workspace, ecClass.Schema, propertyDef);
            IECProperty property = ChangeSetElementState.New == state ? null : ecClass.FindLocalProperty (propertyName);
            if (null == property && ChangeSetElementState.New != state)
                throw ThrowingPolicy.Apply (new ECObjectsException.PropertyNotFound (ecClass, propertyName));
            // A New property, or one whose type changed, is built afresh under the name from the
            // id.
            if (ChangeSetElementState.New == state || !ECTypeHelper.AreEqual (type, property.Type))
                {
                // the type of a property is fixed, so a new type means a new property in the old one's place
                IECProperty replaced = property;
                property = new ECProperty (propertyName, type);
                if (null != replaced)
                    {
                    // The old property's local custom attributes move to the new one, and it is
                    // removed before the Add so the name is free.
                    foreach (IECInstance customAttribute in replaced.GetLocalCustomAttributes () ?? new IECInstance[0])
                        property.SetCustomAttribute (customAttribute);
                    ecClass.Remove (propertyName);
                    }
                ecClass.Add (property);
                }
            // Defaults come from the current property, so a replaced property loses its old label
            // when the definition holds null. For example, id "...:C:Len" with Name "Length" makes
            // or finds "Len" and then renames it.
            SetName (property, GetString (propertyDef, "Name", property.Name));
            property.DisplayLabel = GetString (propertyDef, "DisplayLabel", property.DisplayLabel);
            property.Description = GetString (propertyDef, "Description", property.Description);
            }

        /// <summary>The type a property definition names: a primitive type, or a struct "prefix:Class" of a workspace schema.</summary>
        private static IECType GetType (ECClassEditorWorkspace workspace, IECSchema schema, IECInstance propertyDef)
            {
            string typeName = GetString (propertyDef, "TypeName", null);
            // Primitive type names are tried first; only an unknown name is read as a struct.
            IECType type = ECObjects.ECObjects.GetKnownType (typeName);
            if (null == type && null != typeName)
                {
                string[] parts = typeName.Split (':');
                string className = parts[parts.Length - 1];
                // A name without a prefix is looked up in the property's own schema; otherwise the
                // first workspace schema with that namespace prefix is used.
                IECSchema structSchema = parts.Length == 1 ? schema : workspace.AllSchemas.FirstOrDefault (s => s.NamespacePrefix == parts[0]);
                type = null == structSchema ? null : structSchema[className];
                }
            if (null == type)
                throw ThrowingPolicy.Apply (new ProgrammerException (string.Format (CultureInfo.CurrentCulture, "The type '{0}' of the property '{1}' is not known.", typeName, GetString (propertyDef, "Name", null))));
            if (!GetBool (propertyDef, "IsArray"))
                return type;

            // Missing bounds default to 0 and unbounded. For example, "0" and "unbounded" give an
            // array of 0 to uint.MaxValue. A non-numeric or negative bound makes uint.Parse throw.
            uint minOccurs = uint.Parse (GetString (propertyDef, "MinOccurs", "0"), CultureInfo.InvariantCulture);
            string maxOccurs = GetString (propertyDef, "MaxOccurs", Unbounded);
            return new ECArrayType (type, minOccurs, maxOccurs == Unbounded ? uint.MaxValue : uint.Parse (maxOccurs, CultureInfo.InvariantCulture));
            }

        /// <summary>Renames only when the name differs, since a schema refuses to take a class name it already holds.</summary>
        private static void SetName (IECNamed named, string name)
            {
            if (named.Name != name)
                named.Name = name;
            }

        private static string GetString (IECInstance instance, string propertyName, string defaultValue)
            {
            IECPropertyValue value = instance[propertyName];
            // A property the instance's class lacks, and a null value, both give the default.
            return null == value || value.IsNull ? defaultValue : value.StringValue;
            }

        private static bool GetBool (IECInstance instance, string propertyName)
            {
            IECPropertyValue value = instance[propertyName];
            // A non-null value must hold a bool, or the cast throws.
            return null != value && !value.IsNull && (bool) value.NativeValue;
            }

        #endregion
        }
    }
