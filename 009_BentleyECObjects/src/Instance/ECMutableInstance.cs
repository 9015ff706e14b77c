/*
 * Moves an instance in place onto a class from a target schema, either through caller-supplied
 * mapping delegates or, when none are given, by matching class and property names. ChangeClass
 * builds one InSituMappingContext that every later step reads and updates, remaps the class first,
 * and then walks the value tree so each value is pointed at a property of the new class. Struct
 * values are remapped and descended into, array values are descended into with the enclosing
 * class, and relationship classes can also have their constraint classes rebuilt. When a property
 * change alters a value's access string, the value is re-keyed in the instance's property value
 * collection.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Properties;
using Bentley.ECObjects.Standards;
using Bentley.Geometry.Common;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Internal;
namespace Bentley.ECObjects.Instance
    {
    public abstract class ECMutableInstance
        {        
        /// <summary>
        /// Class the instance currently conforms to; ChangeClass replaces it and then uses it as
        /// the class that property lookups resolve against.
        /// </summary>
        protected internal IECClass m_classDefinition;

        /// <summary>
        /// Precondition: m_classDefinition must be set, since its Schema becomes the source schema;
        /// the class is remapped before the values so property lookups use the new class.
        /// </summary>
        internal void ChangeClass(InSituClassMappingDelegate classMappingDelegate, InSituPropertyMappingDelegate propertyMappingDelegate, IECSchema targetSchema, bool remapConstraintClasses, object applicationContext)
            {
            InSituMappingContext mappingContext = new InSituMappingContext();
            mappingContext.TargetECSchema = targetSchema;
            mappingContext.SourceECSchema = this.m_classDefinition.Schema;
            // The 'as' cast leaves the context's instance null when the runtime type is not an
            // IECInstance.
            mappingContext.InstanceBeingProcessed = this as IECInstance;
            mappingContext.ApplicationContext = applicationContext;
            mappingContext.RemapRelationshipConstraintClasses = remapConstraintClasses;

            // Reference identity decides sameness, so two equal but separate schema objects count
            // as different and force name-based remapping of both class and values.
            bool schemasAreTheSame = object.ReferenceEquals (mappingContext.SourceECSchema, mappingContext.TargetECSchema);

            // Without mapping delegates and with the same schema there is nothing to remap
            if (null != classMappingDelegate || !schemasAreTheSame)
                m_classDefinition = RemapSourceClassToTargetClass (classMappingDelegate, propertyMappingDelegate, this.m_classDefinition, mappingContext);

            // Values are remapped against the already-updated m_classDefinition; with no property
            // delegate and the same schema they are left alone, even if a class delegate changed
            // the class.
            if (null != propertyMappingDelegate || !schemasAreTheSame)
                ChangePropertiesOfValuesInValueContainer (this as IECValueContainer, this.m_classDefinition, classMappingDelegate, propertyMappingDelegate, mappingContext);
            }

        /// <summary>
        /// Returns the delegate's choice, or the target schema's class with the same name when no
        /// delegate is given; for a relationship class with constraint remapping requested it then
        /// rebuilds both ends, calling back into this method for each constraint class.
        /// </summary>
        private IECClass RemapSourceClassToTargetClass (InSituClassMappingDelegate classMappingDelegate, InSituPropertyMappingDelegate propertyMappingDelegate, IECClass sourceClass, InSituMappingContext mappingContext)
            {
            IECClass newClass = null;
            IECRelationshipClass sourceRelationship = sourceClass as IECRelationshipClass;
            IECRelationshipConstraintClass[] sourceClassConstraints = null;
            IECRelationshipConstraintClass[] targetClassConstraints = null;
            bool remapConstraintClasses = (null != sourceRelationship) && mappingContext.RemapRelationshipConstraintClasses;
            if (remapConstraintClasses)
                {
                // We're going to create new constraint classes based on these one so we must save now.
                sourceClassConstraints = sourceRelationship.Source.GetClasses();
                targetClassConstraints = sourceRelationship.Target.GetClasses();
                }
            // map src -> target
            if (null != classMappingDelegate)
                newClass = classMappingDelegate( sourceClass, mappingContext );
            else         
                newClass = mappingContext.TargetECSchema[sourceClass.Name];

            // Constraints are applied only when the mapped class is itself a relationship;
            // otherwise the saved constraint lists are not used.
            if (remapConstraintClasses)
                {            
                IECRelationshipClass newRelationship = newClass as IECRelationshipClass;
                if (null != newRelationship)
                    {
                    ApplyNewConstraintClassesToConstraint (newRelationship.Source, sourceClassConstraints, classMappingDelegate, propertyMappingDelegate, mappingContext);
                    ApplyNewConstraintClassesToConstraint (newRelationship.Target, targetClassConstraints, classMappingDelegate, propertyMappingDelegate, mappingContext);                
                    }
                }

            return newClass;
            }

        /// <summary>
        /// Rebuilds one end of a relationship: for each saved constraint class it adds the remapped
        /// class and copies that entry's key property names onto the new entry, keeping the saved
        /// order.
        /// </summary>
        private void ApplyNewConstraintClassesToConstraint (IECRelationshipConstraint newRelationshipConstraint, IECRelationshipConstraintClass[] constraintClasses, InSituClassMappingDelegate classMappingDelegate, InSituPropertyMappingDelegate propertyMappingDelegate, InSituMappingContext mappingContext)
            {
            // Clearing first is why the caller saved the lists: if the mapped relationship is the
            // source object itself, clearing would also empty the list being copied.
            newRelationshipConstraint.ClearClasses();
            IECClass newConstraintClass = null;
            IECRelationshipConstraintClass newRelationshipConstraintClass = null;
            foreach (IECRelationshipConstraintClass relationshipConstraintClass in constraintClasses)
                {
                newConstraintClass = RemapSourceClassToTargetClass (classMappingDelegate, propertyMappingDelegate, relationshipConstraintClass.Class, mappingContext);
                newRelationshipConstraintClass = newRelationshipConstraint.AddClass (newConstraintClass);
                string[] keyProperties = relationshipConstraintClass.GetKeyProperties();
                foreach (string keyProperty in keyProperties)
                    {
                    newRelationshipConstraintClass.AddKeyProperty (keyProperty);
                    }
                }
            }
        

        private void ChangePropertiesOfValuesInValueContainer (IECValueContainer valueContainer, IECClass newClass, InSituClassMappingDelegate classMappingDelegate, InSituPropertyMappingDelegate propertyMappingDelegate, InSituMappingContext mappingContext)
            {            
            // The context is updated before any delegate call so delegates can see the container
            // being processed; recursive calls overwrite it and do not restore it.
            mappingContext.CurrentValueContainerBeingProcessed = valueContainer;
            // Values are copied into a list first because re-keying removes and adds entries in
            // the instance's collection while the loop below runs.
            List<IECPropertyValue> propertyValues = new List<IECPropertyValue>();
            foreach (IECPropertyValue propertyValue in valueContainer)
                {
                propertyValues.Add (propertyValue);
                }
            foreach (IECPropertyValue propertyValue in propertyValues)
                {
                string accessString = propertyValue.AccessString;
                // Struct members are mapped against the struct's remapped class and are processed
                // before the struct value's own property is changed below.
                if (propertyValue.Type is IECClass)
                    {
                    ECStructValue structValue = propertyValue as ECStructValue;
                    IECClass ecClass = RemapSourceClassToTargetClass (classMappingDelegate, propertyMappingDelegate, structValue.Type as IECClass, mappingContext);
                    structValue.ChangeClass ( ecClass );                    
                    ChangePropertiesOfValuesInValueContainer (structValue, ecClass, classMappingDelegate, propertyMappingDelegate, mappingContext);
                    }
                else if (propertyValue.Type is IECArrayType)
                    {
                    IECValueContainer arrayContainer = propertyValue.ContainedValues;
                    // Array members are resolved against the enclosing class, newClass, not
                    // against an element class.
                    ChangePropertiesOfValuesInValueContainer (arrayContainer, newClass, classMappingDelegate, propertyMappingDelegate, mappingContext);
                    }
                // Every value, struct and array values included, gets its property replaced and is
                // then re-keyed if its access string changed.
                IECProperty newProperty = ChangePropertyForPropertyValue (propertyValue, newClass, propertyMappingDelegate, mappingContext);
                ReAddPropertyValueToCollectionByAccessString (accessString, propertyValue, newProperty);
                }
            }

        /// <summary>
        /// Records the value in the context before the delegate runs so the delegate can inspect
        /// it; without a delegate the property is found by the old property's name in newClass, and
        /// the value is rebound to the result.
        /// </summary>
        private IECProperty ChangePropertyForPropertyValue (IECPropertyValue propertyValue, IECClass newClass, InSituPropertyMappingDelegate mapProperty, InSituMappingContext mappingContext)
            {
            mappingContext.CurrentPropertyValueBeingProcessed = propertyValue;

            IECProperty newProperty = null;
            if (null == mapProperty)
                newProperty = newClass[propertyValue.Property.Name];
            else
                newProperty = mapProperty (propertyValue.Property, newClass, mappingContext);            
            (propertyValue as ECPropertyValue).ChangeProperty (newProperty);
            return newProperty;
            }

        /// <summary>
        /// Does nothing unless the rebuilt access string differs, the value's instance is an
        /// ECInstance with both collection views, and the old key is present; then the entry moves
        /// to the new key, so access strings Len and Length move the entry from Len to Length.
        /// </summary>
        private static void ReAddPropertyValueToCollectionByAccessString (string existingAccessString, IECPropertyValue propertyValue, IECProperty newProperty)
            {
            // The parent is the value's container when that container is itself a property value,
            // and null for a value held directly by the instance.
            string newAccessString = ECPropertyValue.BuildAccessString (propertyValue, propertyValue.Container as IECPropertyValue, newProperty);
            if (newAccessString.CompareTo (existingAccessString) == 0)
                return;

            ECInstance ecInstance = propertyValue.Instance as ECInstance;
            if (null == ecInstance)
                return;
            IReadAndRemoveNamedValues<IECPropertyValue> propValueCollectionReadable = ecInstance.PropertyValueCollection;
            IWriteablePropertyValueCollection propValueCollectionWriteable = ecInstance.PropertyValueCollectionWriteable;
            if (null == propValueCollectionReadable || null == propValueCollectionWriteable)
                return;
            IECPropertyValue existingPropertyValue;
            if (!propValueCollectionReadable.TryGetValueAs<IECPropertyValue> (existingAccessString, out existingPropertyValue))
                return;
            // The stored entry, not propertyValue, is re-added, so whatever object the collection
            // held under the old key keeps its place under the new one.
            propValueCollectionReadable.Remove (existingAccessString);
            propValueCollectionWriteable.Add (newAccessString, existingPropertyValue);
            }
        }
    }
