using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Collections;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Internal;
using Bentley.ECObjects.Standards;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Class encapsulates logic for combining a partial EC schema with the base ECSchema.
    /// </summary>
    public sealed class SchemaMerger
        {
        private Dictionary<string, IECProperty> m_conflictingProperties;

        private ECSchema m_mergedSchema;

        /// <summary>
        /// Gets a list of conflicts encountered while merging schemas. The conflicts are encoded as a
        /// mapping of the concatenation of the class,property names to the property.
        /// </summary>
        /// <remarks>
        /// Official IECProperty types include primitive types and enum types (both for StandardValues and CustomList enums). 
        /// Property type conflicts would occur for these types. For array properties, StructArrays would also fall in the above check.
        /// Note that the ECProperty type (if specificied) will not be checked.
        /// </remarks>
        public Dictionary<string, IECProperty> ConflictingProperties
            {
            get { return m_conflictingProperties; }
            }

        /// <summary>
        /// Merges the specified list of partial schemas into one public schema.
        /// </summary>
        /// <param name="schemasList">A list of partial EC schemas.</param>
        /// <param name="mergedSchemaName">The name of the merged schema.</param>
        /// <param name="mergedSchemaNamespacePrefix">The namespace prefix for the merged schema.</param>
        /// <param name="mergedSchemaMajorVersion"> The major version for the merged schema </param>
        /// <param name="mergedSchemaMinorVersion"> The minor version for the merged schema </param>
        /// <returns> The merged ECSchema, or null if the partial schema list, merged schema name or merged schema name-space prefix are null. </returns>
        public IECSchema MergePartialSchemas (IList<IECSchema> schemasList, string mergedSchemaName, int mergedSchemaMajorVersion, int mergedSchemaMinorVersion, string mergedSchemaNamespacePrefix)
            {
            if (schemasList == null || mergedSchemaName == null || mergedSchemaNamespacePrefix == null)
                return null;

            // Create merged schema
            m_mergedSchema = new ECSchema (mergedSchemaName, mergedSchemaMajorVersion, mergedSchemaMinorVersion, mergedSchemaNamespacePrefix);
            if (m_mergedSchema == null)
                return null;

            // Conflicts are reset on every merge, so the dictionary only ever reports the
            // conflicts of the most recent call.
            m_conflictingProperties = new Dictionary<string, IECProperty>();

            IECClass copyClass;
            bool existingClass;

            // Loop through all loaded partial schema
            foreach (IECSchema schema in schemasList)
                {
                // Null entries and standard schemas are skipped entirely, so none of their classes
                // or attributes are copied in.
                if (schema == null || StandardSchemas.IsStandardSchema(schema.Name))
                    continue;

                // Schema-level custom attributes land on the merged schema; the first schema to
                // supply a given attribute class wins, and later ones are skipped.
                CopyCustomAttributes(schema, m_mergedSchema, schema);

                MergeExtendedData(schema, m_mergedSchema);

                // Loop through all classes in current schema
                foreach (IECClass ecClass in schema)
                    {
                    // This flag tells MergeProperties whether the relationship constraints of a
                    // freshly cloned class still need clearing.
                    existingClass = false;
                    // If not, clone the class
                    if (m_mergedSchema[ecClass.Name] == null)
                        {
                        copyClass = GetClassCopy(ecClass);

                        m_mergedSchema.AddClass(copyClass);
                        }
                    else
                        {
                        // When a class name repeats across partial schemas, the first copy is
                        // reused and later definitions only add what it lacks.
                        copyClass = m_mergedSchema[ecClass.Name];
                        existingClass = true;
                        }

                    // Copy the source class's base classes to the target class
                    MergeBaseClasses(schemasList, ecClass, copyClass);

                    MergeExtendedData(ecClass, copyClass);

                    CopyCustomAttributes(ecClass, copyClass, ecClass.Schema);

                    // Properties are merged last, so base classes and class attributes are already
                    // in place when struct properties and relationship constraints are rewired.
                    MergeProperties(ecClass, copyClass, existingClass);
                    }
                }

            return m_mergedSchema;
            }

        private void MergeBaseClasses (IList<IECSchema> schemasList, IECClass sourceClass, IECClass targetClass)
            {
            if (!sourceClass.HasBaseClasses)
                return;

            IECClass baseClassCopy;

            // A base class from a schema outside the merge list is linked as is, while one from a
            // schema being merged is copied first.
            foreach (IECClass baseClass in sourceClass.BaseClasses)
                {
                // If the base classes is loaded as part of one of the source partial schemas, then
                // we need to copy it over.
                if (!schemasList.Contains(baseClass.Schema))
                    {
                    if (!targetClass.HasBaseClasses || !ECClassHelper.Contains(targetClass.BaseClasses, baseClass))
                        {
                        targetClass.AddBaseClass(baseClass);
                        }
                    }
                else
                    {
                    if (!targetClass.HasBaseClasses || !ECClassHelper.Contains(targetClass.BaseClasses, baseClass))
                        {
                        // Reuse the merged copy of the base class, or copy it over.
                        baseClassCopy = m_mergedSchema[baseClass.Name];
                        if (baseClassCopy == null)
                            {
                            baseClassCopy = GetClassCopy(baseClass);
                            m_mergedSchema.AddClass(baseClassCopy);
                            }
                        targetClass.AddBaseClass(baseClassCopy);
                        }
                    }
                }
            }

        private void MergeProperties (IECClass sourceClass, IECClass targetClass, bool isExistingClass)
            {
            IList<IECProperty> modifiedStructProperties = new List<IECProperty> ();

            string classNameAndPropertyName;
            IECProperty copyProperty;
            IECType structType;

            // Loop through all properties in current class, to check if any of the properties need to be associated with the new schema.
            foreach (IECProperty ecProperty in sourceClass.Properties (false))
                {
                // The key uses the declaring class name, for example "Pipe:Diameter", which
                // matches the key format described for ConflictingProperties.
                classNameAndPropertyName = ecProperty.ClassDefinition.Name + ":" + ecProperty.Name;
                // Once a property has been recorded as conflicting, it is never added back by any
                // later partial schema.
                if (m_conflictingProperties.ContainsKey (classNameAndPropertyName))
                    continue;

                if (targetClass[ecProperty.Name] == null)
                    {
                    copyProperty = ECPropertyCopier.Copy (ecProperty, null);

                    MergeExtendedData (ecProperty, copyProperty);

                    targetClass.Add (copyProperty);
                    }
                else
                    {
                    copyProperty = targetClass[ecProperty.Name];
                    // The types are compared by reference; on a mismatch the property is dropped
                    // from the merged class altogether, rather than either type being kept.
                    if (copyProperty.Type != ecProperty.Type)
                        {
                        targetClass.Remove (ecProperty.Name);
                        m_conflictingProperties.Add (classNameAndPropertyName, ecProperty);
                        continue;
                        }
                    }

                // Transient only spreads one way: a property stays transient if any partial schema
                // marks it so.
                VerifyTransientFlag(ecProperty, copyProperty);

                CopyCustomAttributes (ecProperty, copyProperty, ecProperty.ClassDefinition.Schema);

                structType = null;
                // For an array, the element type is what gets checked for a struct; otherwise the
                // property's own type is checked.
                if (!ECTypeHelper.IsArray (copyProperty.Type, out structType))
                    structType = copyProperty.Type;

                // Setup struct properties for later processing, after we merge the actual classes.
                if (ECTypeHelper.IsStruct (structType) && (((IECClass)structType).Schema.FullName != m_mergedSchema.FullName))
                    {
                    modifiedStructProperties.Add (copyProperty);
                    }
                }

            IECRelationshipClass relationshipClass = sourceClass as IECRelationshipClass;
            IECRelationshipClass relationshipClassToCopyTo = targetClass as IECRelationshipClass;
            if (relationshipClassToCopyTo != null)
                {
                // A freshly cloned relationship still points at classes from the source schemas,
                // so it is cleared before being refilled with merged classes. An existing class
                // keeps its constraints, and the new ones are added to them.
                if (!isExistingClass)
                    {
                    // We must ensure that the relationship constraint do not contain any of the classes from the schemas
                    // we are currently merging
                    relationshipClassToCopyTo.Source.ClearClasses();
                    relationshipClassToCopyTo.Target.ClearClasses();
                    }

                // Source is never null here, because a relationship target is only produced by
                // cloning a relationship source or reusing a class copied from one.
                MergeRelationshipConstraint (relationshipClass.Source, relationshipClassToCopyTo.Source);
                MergeRelationshipConstraint (relationshipClass.Target, relationshipClassToCopyTo.Target);
                }

            // This runs after the relationship merge, so any struct classes copied by the
            // constraints are reused instead of being copied twice.
            ModifyStructProperties (sourceClass, targetClass, modifiedStructProperties);
            }

        private static void VerifyTransientFlag(IECProperty ecProperty, IECProperty targetProperty)
            {
            if (TransientPropertyAccessor.IsTransient(ecProperty) && !TransientPropertyAccessor.IsTransient(targetProperty))
                TransientPropertyAccessor.SetAsTransient(targetProperty);
            }

        private static void MergeExtendedData (IExtensibleMetadata sourceData, IExtensibleMetadata targetData)
            {
            // Copy the unknown unknown custom attributes over.
            UnknownXmlFragmentList value;
            UnknownXmlFragmentList existingValue;
            // Each kind of extended data is copied only when the target has none, so the first
            // value seen is kept and never merged.
            if (NamedValueAccessor<UnknownCustomAttributeAccessor, UnknownXmlFragmentList>.TryGetFrom(sourceData, out value) &&
                !NamedValueAccessor<UnknownCustomAttributeAccessor, UnknownXmlFragmentList>.TryGetFrom(targetData, out existingValue))
                {
                NamedValueAccessor<UnknownCustomAttributeAccessor, UnknownXmlFragmentList>.SetIn(targetData, value);
                }

            // Copy the unexpected attributes over.
            UnexpectedXmlAttributeContainer attributeValue;
            UnexpectedXmlAttributeContainer existingAttributeValue;
            if (NamedValueAccessor<UnexpectedXmlAttributeAccessor, UnexpectedXmlAttributeContainer>.TryGetFrom(sourceData, out attributeValue) &&
                !NamedValueAccessor<UnexpectedXmlAttributeAccessor, UnexpectedXmlAttributeContainer>.TryGetFrom(targetData, out existingAttributeValue))
                {
                NamedValueAccessor<UnexpectedXmlAttributeAccessor, UnexpectedXmlAttributeContainer>.SetIn(targetData, attributeValue);
                }

            // Copy the comments over.
            XmlCommentContainer commentValue;
            XmlCommentContainer existingCommentValue;
            if (NamedValueAccessor<XmlCommentAccessor, XmlCommentContainer>.TryGetFrom(sourceData, out commentValue) &&
                !NamedValueAccessor<XmlCommentAccessor, XmlCommentContainer>.TryGetFrom(targetData, out existingCommentValue))
                {
                NamedValueAccessor<XmlCommentAccessor, XmlCommentContainer>.SetIn(targetData, commentValue);
                }
            }

        private void MergeRelationshipConstraint (IECRelationshipConstraint constraintToCopyFrom, IECRelationshipConstraint constraintToCopyTo)
            {
            // A constraint with no classes leaves the target constraint unchanged.
            if (constraintToCopyFrom == null || constraintToCopyFrom.GetClassCount() == 0)
                return;

            IECClass copyClass, existingClass;
            foreach (IECRelationshipConstraintClass ecRelationshipClass in constraintToCopyFrom.GetClasses())
                {
                // Copy the custom attribute of the class into the targeted relationship first
                CopyCustomAttributes (ecRelationshipClass.Class, constraintToCopyTo, ecRelationshipClass.Class.Schema);

                copyClass = null;
                existingClass = m_mergedSchema[ecRelationshipClass.Class.Name];
                if (existingClass != null)
                    {
                    copyClass = existingClass;
                    }
                else
                    {
                    // Copy the class over.
                    copyClass = GetClassCopy(ecRelationshipClass.Class);
                    m_mergedSchema.AddClass (copyClass);
                    }

                // This check keeps a class from being listed twice when several partial schemas
                // name it in the same constraint.
                if (!constraintToCopyTo.ContainsClass (copyClass))
                    constraintToCopyTo.AddClass (copyClass);
                }
            }

        private void CopyCustomAttributes (IECCustomAttributeContainer sourceContainer, IECCustomAttributeContainer targetContainer, IECSchema sourceSchema)
            {
            if (sourceContainer == null || targetContainer == null)
                return;

            IList<IECInstance> sourceCustomAttributes = sourceContainer.GetLocalPrimaryCustomAttributes();
            if (sourceCustomAttributes == null)
                return;

            string customAttributeName;
            IECClass copyClass;
            IECInstance copyInstance;
            IEnumerable<string> instanceAsPropertyAccessors;

            foreach (IECInstance customAttribute in sourceCustomAttributes)
                {
                customAttributeName = customAttribute.ClassDefinition.Name;

                // We don't want to copy the MergedSchemInfo custom attribute over, especially since it may never appear in the schema.
                if (customAttributeName == "MergedSchemInfo")
                    continue;

                // An attribute class already on the target blocks a copy; there is no
                // value-by-value merge.
                if (targetContainer.GetLocalPrimaryCustomAttributes(customAttributeName) != null)
                    continue;

                // Make sure that we copy the associated class appropriately.
                copyClass = null;
                if (m_mergedSchema[customAttributeName] == null)
                    {
                    // The attribute class is only cloned into the merged schema when it comes from
                    // the schema being merged. A class from any other schema is referenced
                    // directly.
                    if (sourceSchema == customAttribute.ClassDefinition.Schema)
                        {
                        copyClass = GetClassCopy(customAttribute.ClassDefinition);
                        m_mergedSchema.AddClass(copyClass);
                        }
                    else
                        {
                        // This custom attribute is defined as part of a different schema
                        copyClass = customAttribute.ClassDefinition;
                        }
                    }
                else
                    {
                    copyClass = m_mergedSchema[customAttributeName];
                    }

                // Create a new custom attribute that wraps on the new CA class definition.
                copyInstance = copyClass.CreateInstance();
                copyInstance.InstanceId = customAttribute.InstanceId;   // Keep the instance id consistent, if the instance is shared.

                instanceAsPropertyAccessors = ECInstanceHelper.GetAsPropertyAccessors(customAttribute);
                ECInstanceHelper.CopyInstanceData(customAttribute, copyInstance, instanceAsPropertyAccessors);

                targetContainer.SetCustomAttribute(copyInstance);
                }
            }

        private static IECClass GetClassCopy (IECClass sourceClass)
            {
            ECPropertyCopyOptions propertyCopyOptions = new ECPropertyCopyOptions();
            // Transient flags are not carried over by the copier; VerifyTransientFlag applies them
            // per property during the merge.
            propertyCopyOptions.CopyTransient = false;
            IECClass copyClass = ECClassCopier.Copy (sourceClass, null, propertyCopyOptions, null);
            // The domain, custom-attribute and struct flags are set explicitly after copying.
            copyClass.IsDomainClass = sourceClass.IsDomainClass;
            copyClass.IsCustomAttribute = sourceClass.IsCustomAttribute;
            copyClass.IsStruct = sourceClass.IsStruct;

            return copyClass;
            }

        private void ModifyStructProperties (IECClass sourceClass, IECClass targetClass, IList<IECProperty> modifiedStructProperties)
            {
            if (modifiedStructProperties == null)
                return;

            IECClass baseStructClass, targetStructClass;
            IECType structType;
            IECProperty oldProperty, newProperty;
            IECArrayType arrayName;

            // Each struct property is rebuilt so its type refers to the struct copy in the merged
            // schema rather than to the source schema.
            foreach (IECProperty targetProperty in modifiedStructProperties)
                {
                // It must have been copied, otherwise we shouldn't modify the struct type to point to the merged schema struct.
                if (targetProperty.ClassDefinition.Schema != sourceClass.Schema)
                    continue;

                structType = null;
                if (ECTypeHelper.IsArray (targetProperty.Type, out structType))
                    baseStructClass = (IECClass)structType;
                else
                    baseStructClass = (IECClass)targetProperty.Type;

                if (baseStructClass.Schema != sourceClass.Schema)
                    continue;

                // Remove the property and then add it again...
                targetClass.Remove (targetProperty.Name);

                // Reusing a struct by name means two partial schemas that share a struct name
                // share one merged struct.
                if ((targetStructClass = m_mergedSchema[baseStructClass.Name]) == null)
                    {
                    targetStructClass = GetClassCopy(baseStructClass);
                    m_mergedSchema.AddClass(targetStructClass);
                    }

                // The original property is read from the source class, so its custom attributes
                // can be moved to the rebuilt property.
                oldProperty = sourceClass[targetProperty.Name];

                arrayName = targetProperty.Type as IECArrayType;
                if (arrayName != null)
                    {
                    // The array bounds are kept; only the element type is swapped for the merged
                    // struct.
                    newProperty = new ECProperty (targetProperty.Name, new ECArrayType (targetStructClass, arrayName.MinOccurs, arrayName.MaxOccurs));
                    }
                else
                    {
                    newProperty = new ECProperty (targetProperty.Name, targetStructClass);
                    }

                CopyCustomAttributes (oldProperty, newProperty, sourceClass.Schema);
                targetClass.Add (newProperty);
                }
            }
        }
    }
