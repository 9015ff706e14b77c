/*
 * Moves an instance in place onto a class in a target schema, remapping its class and the
 * properties of its stored values. ChangeClass fills an InSituMappingContext, chooses the new
 * class through the class delegate or by name in the target schema, then walks the values: struct
 * values get their own class remapped and are walked in turn, array values have their contained
 * values walked, and each value then gets its new property and is re-keyed in the owning
 * ECInstance when its access string changes. For relationship classes the source and target
 * constraint classes can also be rebuilt from remapped classes. The context's current container
 * and current value are updated during the walk, so delegates see what is being processed.
 */
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Internal;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// ECMutableInstance class
    /// </summary>
    public abstract class ECMutableInstance
        {
        /// <summary>
        /// Underlying ECClass of this ECInstance.
        /// </summary>
        protected internal IECClass m_classDefinition;

        #region internal mapping support

        internal void ChangeClass (InSituClassMappingDelegate classMappingDelegate, InSituPropertyMappingDelegate propertyMappingDelegate, IECSchema targetSchema, bool remapConstraintClasses, object applicationContext)
            {
            InSituMappingContext mappingContext = new InSituMappingContext();
            mappingContext.TargetECSchema = targetSchema;
            mappingContext.SourceECSchema = this.m_classDefinition.Schema;
            mappingContext.InstanceBeingProcessed = this as IECInstance;
            mappingContext.ApplicationContext = applicationContext;
            mappingContext.RemapRelationshipConstraintClasses = remapConstraintClasses;

            bool schemasAreTheSame = object.ReferenceEquals (mappingContext.SourceECSchema, mappingContext.TargetECSchema);

            // With the same schema object and no class delegate the class is kept; a different
            // schema forces a remap even without a delegate, by name lookup. For example, same
            // schema, null class delegate and a property delegate remaps only properties, against
            // the existing class.
            if (classMappingDelegate != null || !schemasAreTheSame)
                {
                m_classDefinition = RemapSourceClassToTargetClass (
                    classMappingDelegate,
                    propertyMappingDelegate,
                    m_classDefinition,
                    mappingContext);
                }

            if (propertyMappingDelegate != null || !schemasAreTheSame)
                {
                // Runs after the class remap, so property lookups use the new m_classDefinition
                // rather than the old class.
                ChangePropertiesOfValuesInValueContainer (this as IECValueContainer, m_classDefinition, classMappingDelegate, propertyMappingDelegate, mappingContext);
                }
            }

        private IECClass RemapSourceClassToTargetClass (
            InSituClassMappingDelegate classMappingDelegate,
            InSituPropertyMappingDelegate propertyMappingDelegate,
            IECClass sourceClass,
            InSituMappingContext mappingContext)
            {
            IECClass targetClass = null;
            IECRelationshipClass sourceRelationshipClass = sourceClass as IECRelationshipClass;
            IECRelationshipConstraintClass[] sourceRelationshipConstraintClasses = null;
            IECRelationshipConstraintClass[] targetRelationshipConstraintClasses = null;

            // Constraint classes are read from the source relationship before the target is
            // chosen, because applying them first clears the target constraint; if the target is
            // the same relationship object, the lists would otherwise be lost.
            bool needConstraintCollections = sourceRelationshipClass != null && mappingContext.RemapRelationshipConstraintClasses;

            if (needConstraintCollections)
                {
                sourceRelationshipConstraintClasses = sourceRelationshipClass.Source.GetClasses ();
                targetRelationshipConstraintClasses = sourceRelationshipClass.Target.GetClasses ();
                }

            // A delegate, when given, fully decides the target; otherwise the class with the same
            // name in the target schema is taken.
            if (classMappingDelegate != null)
                targetClass = classMappingDelegate (sourceClass, mappingContext);
            else
                targetClass = mappingContext.TargetECSchema[sourceClass.Name];

            // Constraints are rebuilt only when the mapped target is itself a relationship class;
            // otherwise the captured lists go unused.
            if (needConstraintCollections)
                {
                // The constraints are rebuilt only when the target is a relationship class.
                IECRelationshipClass targetRelationshipClass = targetClass as IECRelationshipClass;
                if (targetRelationshipClass != null)
                    {
                    ApplyNewConstraintClassesToConstraint (targetRelationshipClass.Source, sourceRelationshipConstraintClasses, classMappingDelegate, propertyMappingDelegate, mappingContext);
                    ApplyNewConstraintClassesToConstraint (targetRelationshipClass.Target, targetRelationshipConstraintClasses, classMappingDelegate, propertyMappingDelegate, mappingContext);
                    }
                }

            return targetClass;
            }

        private void ApplyNewConstraintClassesToConstraint (IECRelationshipConstraint newRelationshipConstraint, IECRelationshipConstraintClass[] constraintClasses, InSituClassMappingDelegate classMappingDelegate, InSituPropertyMappingDelegate propertyMappingDelegate, InSituMappingContext mappingContext)
            {
            // The constraint is emptied first so it ends up holding exactly the remapped classes,
            // in source order.
            newRelationshipConstraint.ClearClasses ();

            IECClass targetClass = null;
            IECRelationshipConstraintClass targetConstraintClass = null;
            string[] keyProperties;

            foreach (IECRelationshipConstraintClass sourceConstraintClass in constraintClasses)
                {
                // Each constraint class is remapped through the same routine, so a relationship
                // constraint class is itself rebuilt when remapping of constraints is on.
                targetClass = RemapSourceClassToTargetClass (classMappingDelegate, propertyMappingDelegate, sourceConstraintClass.Class, mappingContext);
                targetConstraintClass = newRelationshipConstraint.AddClass (targetClass);

                keyProperties = sourceConstraintClass.GetKeyProperties ();

                // Key property names are copied as they stand, without passing through the
                // property delegate.
                foreach (string keyProperty in keyProperties)
                    {
                    targetConstraintClass.AddKeyProperty (keyProperty);
                    }
                }
            }

        private void ChangePropertiesOfValuesInValueContainer (
            IECValueContainer valueContainer,
            IECClass newClass,
            InSituClassMappingDelegate classMappingDelegate,
            InSituPropertyMappingDelegate propertyMappingDelegate,
            InSituMappingContext mappingContext)
            {
            mappingContext.CurrentValueContainerBeingProcessed = valueContainer;

            System.Collections.Generic.List<IECPropertyValue> newPropertyValues = new System.Collections.Generic.List<IECPropertyValue> ();

            // Values are copied into a list first because the loop below can remove and re-add
            // entries in the instance's value collection, which enumerating the instance reads
            // directly.
            foreach (IECPropertyValue propertyValue in valueContainer)
                {
                newPropertyValues.Add (propertyValue);
                }

            string existingAccessString;
            ECStructValue structValue;
            IECClass structClass;
            IECValueContainer arrayElementsAndStructMembers;
            IECProperty propertyModifiededMembers;

            foreach (IECPropertyValue propertyValue in newPropertyValues)
                {
                // Saved before the property changes, since the new access string is built from the
                // new property and both are needed to move the entry.
                existingAccessString = propertyValue.AccessString;

                if (propertyValue.Type is IECClass)
                    {
                    structValue = propertyValue as ECStructValue;
                    // The struct's class is remapped before its members are walked, so members are
                    // matched against the new struct class.
                    structClass = RemapSourceClassToTargetClass (classMappingDelegate, propertyMappingDelegate, structValue.Type as IECClass, mappingContext);
                    structValue.ChangeClass (structClass);
                    ChangePropertiesOfValuesInValueContainer (structValue, structClass, classMappingDelegate, propertyMappingDelegate, mappingContext);
                    }
                else if (propertyValue.Type is IECArrayType)
                    {
                    arrayElementsAndStructMembers = propertyValue.ContainedValues;
                    // Array contents are walked against the enclosing newClass, not a class of
                    // their own.
                    ChangePropertiesOfValuesInValueContainer (arrayElementsAndStructMembers, newClass, classMappingDelegate, propertyMappingDelegate, mappingContext);
                    }

                // The value's own property is swapped after its children are done, then the value
                // is re-keyed under its new access string.
                propertyModifiededMembers = ChangePropertyForPropertyValue (propertyValue, newClass, propertyMappingDelegate, mappingContext);
                ReAddPropertyValueToCollectionByAccessString (existingAccessString, propertyValue, propertyModifiededMembers);
                }
            }

        private IECProperty ChangePropertyForPropertyValue (IECPropertyValue propertyValue, IECClass newClass, InSituPropertyMappingDelegate mapProperty, InSituMappingContext mappingContext)
            {
            // Recorded on the context so a property delegate can see which value it is mapping.
            mappingContext.CurrentPropertyValueBeingProcessed = propertyValue;
            IECProperty targetProp = null;

            // Without a delegate the property with the same name in newClass is used.
            if (mapProperty == null)
                targetProp = newClass[propertyValue.Property.Name];
            else
                targetProp = mapProperty (propertyValue.Property, newClass, mappingContext);

            (propertyValue as ECPropertyValue).ChangeProperty(targetProp);

            return targetProp;
            }

        private static void ReAddPropertyValueToCollectionByAccessString (string existingAccessString, IECPropertyValue propertyValue, IECProperty newProperty)
            {
            string newAccessString = ECPropertyValue.BuildAccessString (propertyValue, propertyValue.Container as IECPropertyValue, newProperty);
            // An unchanged access string means the entry is already under the right key, so
            // nothing is moved; a property renamed from "Width" to "Breadth" would go on.
            if (newAccessString.CompareTo (existingAccessString) == 0)
                return;

            // Only values owned by an ECInstance are re-keyed; others keep their entry as is.
            ECInstance instance = propertyValue.Instance as ECInstance;
            if (instance == null)
                return;

            Bentley.Collections.IReadAndRemoveNamedValues<IECPropertyValue> readableCollection = instance.PropertyValueCollection;
            IWriteablePropertyValueCollection collection = instance.PropertyValueCollectionWriteable;
            if (null == readableCollection || null == collection)
                return;

            IECPropertyValue containedValue;
            // If no entry exists under the old key there is nothing to move.
            if (!readableCollection.TryGetValueAs<IECPropertyValue>(existingAccessString, out containedValue))
                return;

            // The same value object is removed under the old key and added under the new one, so
            // references held elsewhere stay valid.
            readableCollection.Remove (existingAccessString);
            collection.Add (newAccessString, containedValue);
            }
        #endregion
        }
    }
