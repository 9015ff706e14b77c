/*
 * Builds a new ECClass from an existing class, copying its flags, description, display label,
 * properties and custom attributes. Relationship classes become ECRelationshipClass objects whose
 * strength, direction and both end constraints are copied through the private CopyTo helper.
 * Properties go through ECPropertyCopier and custom attributes through
 * ECCustomAttributeContainerCopier, with the same extended parameters passed to each. Transient
 * properties are skipped when the source class belongs to a supplemented schema.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.Collections;

namespace Bentley.ECObjects.Internal
    {
    /// <summary>
    /// Copies ECClass
    /// </summary>
    public static class ECClassCopier
        {
        /// <summary>
        /// Used by every call that passes null class options, so all such calls share this one
        /// instance.
        /// </summary>
        static ECClassCopyOptions s_defaultOptions = new ECClassCopyOptions ();

        /// <summary>
        /// This copies a class making no changes to name or other attributes.
        /// </summary>
        public static IECClass Copy (IECClass sourceClass, IExtendedParameters parameters)
            {
            // Null class and property options; the class options then fall back to
            // s_defaultOptions.
            return Copy (sourceClass, null, null, parameters);
            }

        /// <summary>
        /// Copies a class, excluding properties or custom attributes based on the options provided.
        /// </summary>
        /// <param name="sourceClass">The ECClass to copy.</param>
        /// <param name="classCopyOptions">The options to determine what class properties are copied.</param>
        /// <param name="propertyCopyOptions">The options to determine what property properties are copied.</param>
        /// <param name="parameters">Parameters that will be passed to Property and Custom Attribute copiers.</param>
        /// <exception cref="ArgumentNullException">Thrown if Source class is null.</exception>
        public static IECClass Copy (IECClass sourceClass, ECClassCopyOptions classCopyOptions, ECPropertyCopyOptions propertyCopyOptions, IExtendedParameters parameters)
            {
            if (null == sourceClass)
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("Source Class"));

            if (null == classCopyOptions)
                classCopyOptions = s_defaultOptions;

            ECClass newClass;
            // A relationship source is rebuilt as an ECRelationshipClass so that its
            // relationship-only members can be set; any other source becomes a plain ECClass.
            IECRelationshipClass sourceRelationshipClass = sourceClass as IECRelationshipClass;
            if (null != sourceRelationshipClass)
                {
                ECRelationshipClass newRelationshipClass = new ECRelationshipClass (sourceRelationshipClass.Name);

                newRelationshipClass.Strength = sourceRelationshipClass.Strength;
                newRelationshipClass.StrengthDirection = sourceRelationshipClass.StrengthDirection;

                // The class copy options also serve as the custom attribute options for each
                // constraint's own attributes.
                CopyTo (sourceRelationshipClass.Source, newRelationshipClass.Source, classCopyOptions, parameters);
                CopyTo (sourceRelationshipClass.Target, newRelationshipClass.Target, classCopyOptions, parameters);

                newClass = newRelationshipClass;
                }
            else
                {
                newClass = new ECClass (sourceClass.Name);
                }

            newClass.IsCustomAttribute = sourceClass.IsCustomAttribute;
            newClass.IsDomainClass = sourceClass.IsDomainClass;
            newClass.IsStruct = sourceClass.IsStruct;

            IECNamedDisplayLabelDefined definedDisplayLabel = sourceClass as IECNamedDisplayLabelDefined;
            // The label is copied when the source reports an explicitly defined label, or when it
            // cannot report this at all; otherwise the new class's label is left unset.
            if (null == definedDisplayLabel || definedDisplayLabel.IsDisplayLabelDefined)
                {
                newClass.DisplayLabel = sourceClass.DisplayLabel;
                }

            newClass.Description = sourceClass.Description;

            bool shouldCopyTransients;
            // A class with no schema cannot be supplemented, so all of its properties are copied.
            if (null == sourceClass.Schema)
                {
                shouldCopyTransients = true;
                }
            else
                {
                shouldCopyTransients = !sourceClass.Schema.IsSupplemented;
                }

            // Properties
            IEnumerator<IECProperty> propertyEnum = sourceClass.GetEnumerator (false);
            while (propertyEnum.MoveNext ())
                {
                // Example: in a supplemented schema, a property that TransientPropertyAccessor
                // reports as transient is left out, while all other properties are copied.
                if (shouldCopyTransients || !TransientPropertyAccessor.IsTransient (propertyEnum.Current))
                    newClass.Add (ECPropertyCopier.Copy (propertyEnum.Current, propertyCopyOptions, parameters));
                }

            // Custom attributes are copied after the properties, once the new class is fully
            // built.
            ECCustomAttributeContainerCopier.CopyTo (sourceClass, newClass, classCopyOptions, parameters);

            return newClass;
            }


        /// <summary>
        /// Copies one relationship end: its role label (under the same defined-label rule used for
        /// class labels), cardinality, polymorphism, custom attributes, and each constrained class
        /// with its key properties.
        /// </summary>
        private static void CopyTo (IECRelationshipConstraint fromRelationshipConstraint, IECRelationshipConstraint toRelationshipConstraint, ECCustomAttributeContainerCopyOptions copyOptions, IExtendedParameters extendedParameters)
            {
            IECRelationshipConstraintRoleLabelDefined definedLabel = fromRelationshipConstraint as IECRelationshipConstraintRoleLabelDefined;
            if (null == definedLabel || definedLabel.IsRoleLabelDefined)
                toRelationshipConstraint.RoleLabel = fromRelationshipConstraint.RoleLabel;

            // A new RelationshipCardinality is built from the source's lower and upper limits
            // rather than assigning the source's cardinality object.
            toRelationshipConstraint.Cardinality = new RelationshipCardinality (fromRelationshipConstraint.Cardinality.LowerLimit, fromRelationshipConstraint.Cardinality.UpperLimit);
            toRelationshipConstraint.IsPolymorphic = fromRelationshipConstraint.IsPolymorphic;

            ECCustomAttributeContainerCopier.CopyTo (fromRelationshipConstraint, toRelationshipConstraint, copyOptions, extendedParameters);

            foreach (IECRelationshipConstraintClass appliesToClass in fromRelationshipConstraint.GetClasses ())
                {
                // The source's own class object is passed here; no copy of that class is made.
                IECRelationshipConstraintClass newAppliesTo = toRelationshipConstraint.AddClass (appliesToClass.Class);
                string[] appliesToKeyProperties = appliesToClass.GetKeyProperties ();
                foreach (string keyProperty in appliesToKeyProperties)
                    newAppliesTo.AddKeyProperty (keyProperty);
                }
            }
        }
    }
