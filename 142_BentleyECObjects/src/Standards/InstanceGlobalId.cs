using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Collections;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// This class was created to EXPLICITLY and UNIQUELY identify objects for all time no matter the
    /// state of the tags placed on them (like for versioning). It is ok if a specific instance of an IECType has
    /// one Global Id but other instances of the class have different tags.
    /// Whereas tags of an instance may change, the global id of an instance should not change.
    /// </summary>
    public sealed class InstanceGlobalId
        {
        /// <summary>
        /// Only static members are used, so no instances are created.
        /// </summary>
        private InstanceGlobalId ()
            {
            }

        /// <summary>
        /// Gets the global Id, which is like a type BUT has a specific identifier for the instance.
        /// </summary>
        /// <param name="instance">The IECInstance from which the global Id will be obtained.</param>
        /// <returns>Either null or the non-null value of <see cref="GetProperty"/>().StringValue.</returns>
        /// <exception cref="ArgumentNullException">If ecInstance is null.</exception>
        public static string Get (IECInstance instance)
            {
            if (null == instance)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("instance"));

            IECPropertyValue globalIdProperty = GetProperty(instance);
            // Both a class with no global Id property and a null value of that property give null.
            // Callers cannot tell these two cases apart from the result.
            if ((null != globalIdProperty) && !globalIdProperty.IsNull)
                {
                return globalIdProperty.StringValue;
                }

            return null;
            }

        /// <summary>
        /// GetProperty (IECInstance ecInstance) is used in cases where the client needs not just the value
        /// of the global Id (which <see cref="Get"/> does), but also wants the IECPropertyValue.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Example:
        /// </para>
        /// <code>
        /// IECPropertyValue  globalIdProperty = InstanceGlobalId.GetProperty (myInstance);
        /// if (null != globalIdProperty)
        ///    {
        ///    globalIdProperty.StringValue = "some value";
        ///    }
        /// </code>
        /// </remarks>
        /// <param name="instance">The IECInstance from which the globla Id IECPropertyValue will be obtained.</param>
        /// <returns>Either null or the non-null value of <see cref="IECValueContainer.GetPropertyValue(string)"/>.</returns>
        /// <exception cref="ArgumentNullException">If ecInstance is null.</exception>
        /// <exception cref="ProgrammerException">If the ClassDefinition of instance is null.</exception>
        public static IECPropertyValue GetProperty (IECInstance instance)
            {
            if (null == instance)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("instance"));

            IECClass ecClass = instance.ClassDefinition;
            // The strategy is cached per class, so an instance without a class definition cannot
            // be resolved.
            if (null == ecClass)
                throw ThrowingPolicy.Apply (new ProgrammerException ("The IECInstance must have a non-null ClassDefinition"));

            string globalIdPropertyName = GetPropertyName (ecClass);
            // A null name means neither a GlobalIdSpecification nor a GlobalId property applies to
            // the class.
            if (null == globalIdPropertyName)//if null...
                return null; //this IECInstance does not apply

            // Returns the live property value, so callers can assign the Id through it.
            return instance[globalIdPropertyName];//return the IECPropertyValue which means ecInstance contains the Global Id
            }

        /// <summary>
        /// Precedence is an explicit GlobalIdSpecification first, then a property named exactly
        /// "GlobalId". If neither is found the result is null.
        /// </summary>
        private static CachedStrategy DetermineStrategy (IECClass ecClass)
            {
            GlobalIdSpecification gid = GlobalIdSpecification.Get (ecClass);
            if (null != gid)
                {
                return new CachedStrategy (Strategy.GlobalIdSpecification, gid);
                }

            // Classes without the specification share one strategy object, so a cached strategy is
            // not allocated for each class.
            if (null != ecClass["GlobalId"])
                return s_globalIdPropertyStrategy;

            return null;
            }

        ///<summary>Gets the property name for the global Id property in the provided ECClass.</summary>
        ///<param name="ecClass">IECClass to get the property name of the global Id from.</param>
        /// <returns>Either null if ECClass does not contain the Global Id property or the name of the Global Id property.</returns>
        ///<exception cref="ArgumentNullException">ecClass is null.</exception>
        public static string GetPropertyName (IECClass ecClass)
            {
            if (null == ecClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecClass"));

            CachedStrategy strategy;
            // The strategy is computed once for each class and stored in the class's extended
            // data. Later calls read the cached value until RefreshCachedStrategy removes it.
            if (false == NamedValueAccessor<CachedStrategy, CachedStrategy>.TryGetFrom (ecClass, out strategy))
                {
                strategy = DetermineStrategy (ecClass);
                // A null strategy is stored too, when the class has no global Id.
                NamedValueAccessor<CachedStrategy, CachedStrategy>.SetIn (ecClass.ExtendedDataValueSetter, strategy);
                }

            return GetPropertyName (strategy);
            }

        private static string GetPropertyName (CachedStrategy cachedStrategy)
            {
            // A null strategy means the class has no global Id property.
            if (null == cachedStrategy)
                return null;

            switch (cachedStrategy.m_strategy)
                {
                case Strategy.GlobalIdSpecification:
                    return cachedStrategy.m_specification.PropertyName;
                case Strategy.GlobalIdProperty:
                    return "GlobalId";
                default:
                    return null;
                }
            }

        /// <summary>
        /// Extended-data entry that records how a class supplies its global Id. m_specification is
        /// set only for the GlobalIdSpecification strategy.
        /// </summary>
        private class CachedStrategy : NamedValueAccessor<CachedStrategy, CachedStrategy>
            {
            protected internal Strategy m_strategy;
            protected internal ISinglePropertyBasedSpecification m_specification;

            protected internal CachedStrategy (Strategy strategy, ISinglePropertyBasedSpecification specification)
                {
                m_strategy = strategy;
                m_specification = specification;
                }
            }
        
        private enum Strategy
            {
            GlobalIdSpecification,
            GlobalIdProperty,
            }
        /// <summary>
        /// Shared by every class that relies on a GlobalId property. It has no specification, so it
        /// must never be mutated.
        /// </summary>
        private static CachedStrategy s_globalIdPropertyStrategy = new CachedStrategy (Strategy.GlobalIdProperty, null);

        ///<summary>Allows a client to cause GetPropertyName to re-determine what property should be used as the global Id.</summary>
        ///<param name="ecClass">IECClass to remove the cached global Id property name from.</param>
        public static void RefreshCachedStrategy (IECClass ecClass)
            {
            // Call this after adding or removing a GlobalIdSpecification on the class, because
            // nothing in this file does it automatically.
            NamedValueAccessor<CachedStrategy, CachedStrategy>.RemoveFrom (ecClass.ExtendedData);
            }
        }
    }
