/*
 * Converts a list of EC instances from one schema to another in two passes. The first pass
 * creates, for each non-relationship instance, a new instance of the same-named class in the new
 * schema and copies its property values. The second pass recreates outbound relationships between
 * the converted instances. Each step raises an event (CreateInstance, CopyProperty or
 * CreateRelationshipInstance) whose handlers can do the work and set Processed; a default step
 * runs only when no handler did. Derived converters subscribe handlers in Setup, which runs once
 * per non-empty Convert call before any instance is touched.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Holds the per-call state that the instance pass and the relationship pass share, so one
    /// converter object runs only one Convert call at a time.
    /// </summary>
    internal abstract class IsmSchemaConverterBase
    {
        /// <summary>
        /// Maps an original InstanceId to its converted instance. Both passes fill it, and
        /// ToNewInstance reads it to find relationship endpoints. Because it is keyed by id, two
        /// originals with the same id leave only the later conversion.
        /// </summary>
        private Dictionary<string, IECInstance> m_originalInstanceToNewInstance;
        /// <summary>
        /// Collects the converted non-relationship instances in input order; this is the list
        /// Convert returns. Converted relationships are not added here; they are reached through
        /// the relationship collections of their new endpoints.
        /// </summary>
        private List<IECInstance> m_createdInstances;

        /// <summary>
        /// Handlers receive the args and may set NewInstance and Processed; when no handler sets
        /// Processed, DefaultCreateInstance runs.
        /// </summary>
        public event CreateInstanceHandler CreateInstance;
        public event CreateRelationshipInstanceHandler CreateRelationshipInstance;
        /// <summary>
        /// Handlers are called once with a null access string for the whole instance and once for
        /// each property or element access string. All subscribed handlers run in subscription
        /// order, so each one checks Processed to leave an earlier handler's work alone.
        /// </summary>
        public event CopyPropertyHandler CopyProperty;

        public virtual List<IECInstance> Convert(List<IECInstance> originalInstances, IECSchema originalSchema, IECSchema newSchema)
        {
            // Both fields are replaced on every call, so earlier results are not carried into a
            // new conversion.
            m_originalInstanceToNewInstance = new Dictionary<string, IECInstance>(originalInstances.Count);
            m_createdInstances = new List<IECInstance>(originalInstances.Count);

            // An empty input returns an empty list without running Setup, so no handlers are
            // registered.
            if (originalInstances.Count == 0)
            {
                return m_createdInstances;
            }

            this.Setup(originalSchema, newSchema);

            // Both passes receive the full list and filter it for what they need.
            this.ProcessRegularInstances(originalInstances, originalSchema, newSchema);
            // This must follow ProcessRegularInstances, because relationship conversion finds the
            // new endpoints through the id map. An endpoint not yet converted would be treated as
            // dropped.
            this.ProcessRelationshipInstances(originalInstances, originalSchema, newSchema);

            return m_createdInstances;
        }

        protected virtual void Setup(IECSchema fromSchema, IECSchema toSchema)
        {
        }

        /// <summary>
        /// Returns null when the original was not converted, which makes the default relationship
        /// step drop any relationship that touches it.
        /// </summary>
        protected virtual IECInstance ToNewInstance(IECInstance originalInstance)
        {
            string instanceId = originalInstance.InstanceId;

            if (!m_originalInstanceToNewInstance.ContainsKey(instanceId))
            {
                return null;
            }

            return m_originalInstanceToNewInstance[instanceId];
        }

        protected virtual void ProcessRegularInstances(ICollection<IECInstance> originalInstances, IECSchema originalSchema, IECSchema newSchema)
        {
            foreach (IECInstance instance in originalInstances)
            {
                // Relationship instances in the list are skipped here; the second pass reaches
                // them only through their source instance.
                if (instance is IECRelationshipInstance)
                {
                    continue;
                }

                this.ProcessRegularInstance(instance, originalSchema, newSchema);
            }
        }

        protected virtual void ProcessRegularInstance(IECInstance originalInstance, IECSchema originalSchema, IECSchema newSchema)
        {
            CreateInstanceArgs args = new CreateInstanceArgs(originalInstance, originalSchema, newSchema);

            if (this.CreateInstance != null)
            {
                CreateInstance(args);
            }

            // A handler that sets Processed but leaves NewInstance null causes the instance to be
            // dropped without the default step.
            if (!args.Processed)
            {
                this.DefaultCreateInstance(args);
            }

            // With no new instance the original is dropped: it is neither returned nor mapped, so
            // relationships to it are skipped too.
            if (null == args.NewInstance)
            {
                return;
            }


            // Keeps the original id when the creator assigned none, so the id survives the
            // conversion and matches the map key.
            if (string.IsNullOrEmpty(args.NewInstance.InstanceId))
            {
                args.NewInstance.InstanceId = originalInstance.InstanceId;
            }

            m_createdInstances.Add(args.NewInstance);
            m_originalInstanceToNewInstance[args.OriginalInstance.InstanceId] = args.NewInstance;

            // A null access string starts the whole-instance copy, which recurses down to each
            // primitive value.
            this.CopyInstanceProperty(args.OriginalInstance, args.NewInstance, originalSchema, newSchema, null);
        }

        /// <summary>
        /// Per call, the order is: handlers, then DefaultCopyProperty (primitives only), then, if
        /// the property is still unprocessed, recursion into its children. A handler that marks an
        /// array or struct processed therefore stops its elements from being copied one by one. An
        /// unprocessed array, for example, is visited again once per element, and each element
        /// reaches the default step on its own.
        /// </summary>
        protected virtual void CopyInstanceProperty(
            IECInstance originalInstance, IECInstance newInstance,
            IECSchema originalSchema, IECSchema newSchema,
            string propertyAccessString)
        {
            CopyPropertyArgs args = new CopyPropertyArgs(
                originalInstance, newInstance, propertyAccessString,
                originalSchema, newSchema);

            if (this.CopyProperty != null)
            {
                this.CopyProperty(args);
            }

            if (args.Processed)
            {
                return;
            }

            this.DefaultCopyProperty(args);

            if (args.Processed)
            {
                return;
            }


            // In the whole-instance pass, after the handlers have seen the null string, each
            // top-level property with a non-null value is copied separately. Null values are
            // skipped and keep the new instance's default.
            if (null == propertyAccessString)
            {
                IECClass originalClass = originalInstance.ClassDefinition;

                foreach (IECProperty property in originalClass)
                {
                    string propName = property.Name;

                    IECPropertyValue propertyValue = originalInstance[propName];
                    if (null == propertyValue || propertyValue.IsNull)
                    {
                        continue;
                    }

                    this.CopyInstanceProperty(originalInstance, newInstance, originalSchema, newSchema, propName);

                }

                return;
            }

            IECPropertyValue pv = originalInstance[propertyAccessString];
            // A primitive still unprocessed here was not copied, for example because the default
            // assignment threw; nothing more is done with it.
            if (pv.IsPrimitive)
            {
                return;
            }
            else if (pv.IsArray)
            {
                // Each element is copied through its own access string, so handlers can claim
                // single elements.
                IECArrayValue av = (IECArrayValue)pv;
                for (int i = 0; i < av.Count; i++)
                {
                    this.CopyInstanceProperty(originalInstance, newInstance, originalSchema, newSchema, av[i].AccessString);
                }

                return;
            }
            else if (pv.IsStruct)
            {
                // Members are enumerated from the struct's class, and each is copied by its full
                // access string.
                IECStructValue structValue = (IECStructValue)pv;
                IECClass structClass = (IECClass)structValue.Type;
                foreach (IECProperty property in structClass)
                {
                    IECPropertyValue memberValue = structValue.FindPropertyValue(property.Name, false, false, false);
                    this.CopyInstanceProperty(originalInstance, newInstance, originalSchema, newSchema, memberValue.AccessString);
                }

                return;
            }

            // NavigationTraps are not relevant here because we are enumerating properties, 
            // and the target of a navigation property is not going to be given as a separate property.
        }

        /// <summary>
        /// Converts only the relationships whose source is the current instance, so a relationship
        /// between two listed instances is handled once. A relationship whose source is not in the
        /// list is not handled at all.
        /// </summary>
        protected virtual void ProcessRelationshipInstances(ICollection<IECInstance> originalInstances, IECSchema originalSchema, IECSchema newSchema)
        {
            foreach (IECInstance instance in originalInstances)
            {
                if (instance is IECRelationshipInstance)
                {
                    continue;
                }

                //Load each relationship outbound only                                
                IECRelationshipInstanceCollection relationships = instance.GetRelationshipInstances();
                foreach (IECRelationshipInstance o in relationships)
                {
                    if (o.Source != instance)
                    {
                        continue;
                    }
                    this.ProcessRelationshipInstance(o, originalSchema, newSchema);
                }
            }
        }

        /// <summary>
        /// Resolves both endpoints to their converted instances (null if dropped) and passes them
        /// to handlers through the args. The resulting relationship is recorded in the id map but
        /// not in the returned list.
        /// </summary>
        protected virtual void ProcessRelationshipInstance(IECRelationshipInstance originalInstance, IECSchema originalSchema, IECSchema newSchema)
        {
            IECInstance newSourceInstance = this.ToNewInstance(originalInstance.Source);
            IECInstance newTargetInstance = this.ToNewInstance(originalInstance.Target);

            CreateRelationshipInstanceArgs args = new CreateRelationshipInstanceArgs(
                originalInstance, newSourceInstance, newTargetInstance,
                originalSchema, newSchema);

            if (this.CreateRelationshipInstance != null)
            {
                this.CreateRelationshipInstance(args);
            }

            if (!args.Processed)
            {
                this.DefaultCreateRelationshipInstance(args);
            }

            if (null == args.NewInstance)
            {
                return;
            }

            if (String.IsNullOrEmpty(args.NewInstance.InstanceId))
            {
                args.NewInstance.InstanceId = originalInstance.InstanceId;
            }

            m_originalInstanceToNewInstance[args.OriginalInstance.InstanceId] = args.NewInstance;
        }

        /// <summary>
        /// Uses the same class name in the new schema. When that class is missing, is not a domain
        /// class, or is a relationship class, NewInstance stays null and Processed false, so the
        /// instance is dropped.
        /// </summary>
        protected virtual void DefaultCreateInstance(CreateInstanceArgs args)
        {
            IECClass classDef = args.OriginalInstance.ClassDefinition;

            IECClass newClass = args.NewSchema[classDef.Name];
            if (null == newClass)
            {
                return;
            }

            if (!newClass.IsDomainClass)
            {
                return;
            }

            if (newClass is IECRelationshipClass)
            {
                return;
            }

            args.NewInstance = newClass.CreateInstance();
            args.Processed = true;
        }

        /// <summary>
        /// Builds the relationship only when both endpoints were converted and the same-named new
        /// class is a domain relationship class. The new relationship is then added to the
        /// relationship collections of both new endpoints.
        /// </summary>
        private void DefaultCreateRelationshipInstance(CreateRelationshipInstanceArgs args)
        {
            if (null == args.DefaultNewSourceInstance || null == args.DefaultNewTargetInstance)
            {
                return;
            }

            IECClass classDef = args.OriginalInstance.ClassDefinition;

            IECClass newClass = args.NewSchema[classDef.Name];
            if (null == newClass)
            {
                return;
            }

            if (!newClass.IsDomainClass)
            {
                return;
            }

            if (!(newClass is IECRelationshipClass))
            {
                return;
            }

            // Any exception while creating or linking the relationship leaves Processed false.
            try
            {
                args.NewInstance = (IECRelationshipInstance)newClass.CreateInstance(); ;
                args.NewInstance.Source = args.DefaultNewSourceInstance;
                args.NewInstance.Target = args.DefaultNewTargetInstance;
                args.DefaultNewSourceInstance.GetRelationshipInstances().Add(args.NewInstance);
                args.DefaultNewTargetInstance.GetRelationshipInstances().Add(args.NewInstance);
                args.Processed = true;
            }
            catch (Exception)
            {
                // If we don't handle the relationship properly the instance is effectively deleted
                args.NewInstance = null;
            }
        }

        /// <summary>
        /// Handles only primitive leaves. For a null access string or a non-primitive value it
        /// returns with Processed false, which lets CopyInstanceProperty recurse.
        /// </summary>
        protected virtual void DefaultCopyProperty(CopyPropertyArgs args)
        {
            string propName = args.PropertyAccessString;
            if (null == propName)
            {
                return;
            }

            IECPropertyValue srcValue = args.OriginalInstance[propName];
            if (!srcValue.IsPrimitive)
            {
                return;
            }

            IECPropertyValue destValue = null;

            // If locating or assigning the destination throws, the destination is set to null when
            // it was found, and Processed stays false.
            try
            {
                destValue = args.NewInstance.FindPropertyValue(propName, true, true, true);
                destValue.NativeValue = srcValue.NativeValue;
                args.Processed = true;
            }
            catch (Exception)
            {
                if (null != destValue)
                {
                    destValue.SetToNull();
                }
            }
        }

    }
}
