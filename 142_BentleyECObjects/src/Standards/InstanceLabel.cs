using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Collections;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// This class provides a label to display for a specific instance or the class as a whole.
    /// </summary>
    /// <remarks>
    /// Implementation notes:
    /// <code>
    /// Get:    This might return null and caller has to deal with null.
    /// Set:    There is no need to provide a Set method because instances and IECTypes
    ///         have a NameValuePair collection where a "Label" property can be stored.
    /// </code>
    /// </remarks>
    public class InstanceLabel
        {
        /// <summary>
        /// These shared strategies carry no specification. DetermineStrategy returns them for every
        /// class that uses them, so they must never be mutated.
        /// </summary>
        private static CachedStrategy s_namePropertyStrategy = new CachedStrategy (Strategy.NameProperty, null);
        private static CachedStrategy s_NAMEPropertyStrategy = new CachedStrategy (Strategy.NAMEProperty, null);
        private static CachedStrategy s_classDisplayLabelStrategy = new CachedStrategy (Strategy.ClassDisplayLabel, null);

        ///<summary>Gets the label to use for the provided instance.</summary>
        ///<exception cref="ArgumentNullException">If ecInstance is null.</exception>
        ///<exception cref="ProgrammerException">If the ClassDefinition of instance is null.</exception>
        public static string Get (IECInstance instance)
            {
            if(null == instance)
                throw ThrowingPolicy.Apply (new ArgumentNullException("instance"));

            IECClass ecClass = instance.ClassDefinition;
            if(null == ecClass)
                throw ThrowingPolicy.Apply (new ProgrammerException("The IECInstance must have a non-null ClassDefinition"));


            CachedStrategy cachedStrategy;
            // The strategy is computed once for each class and cached in its extended data. It is
            // dropped when a label or business-key specification is removed from or set on the
            // class.
            if(false == NamedValueAccessor<CachedStrategy, CachedStrategy>.TryGetFrom (instance.ClassDefinition, out cachedStrategy))
                {
                cachedStrategy = DetermineStrategy(instance.ClassDefinition);
                NamedValueAccessor<CachedStrategy, CachedStrategy>.SetIn (instance.ClassDefinition.ExtendedDataValueSetter, cachedStrategy);
                }

            string label = GetLabelFromInstanceUsingStrategy (instance, cachedStrategy);
            // An empty string also falls back to the class display label, and not only null. So a
            // blank Name value shows the class label instead.
            if (string.IsNullOrEmpty (label))
                {
                label = GetLabelFromInstanceUsingStrategy (instance, s_classDisplayLabelStrategy);
                }
            return label;
            }

        /// <summary>
        /// Precedence is InstanceLabelSpecification, then BusinessKeySpecification, then a property
        /// called "Name", then one called "NAME", and finally the class display label. This order
        /// decides which label wins when a class qualifies for several.
        /// </summary>
        private static CachedStrategy DetermineStrategy (IECClass ecClass)
            {
            InstanceLabelSpecification instanceLabelSpec = InstanceLabelSpecification.Get (ecClass);
            if (null != instanceLabelSpec)
                {
                return new CachedStrategy (Strategy.InstanceLabelSpecification, instanceLabelSpec);
                }

            BusinessKeySpecification bus = BusinessKeySpecification.Get (ecClass);
            if (null != bus)
                {
                return new CachedStrategy (Strategy.BusinessKeySpecification, bus);
                }

            // The lookups are case sensitive. "Name" is tried before "NAME", so a class with both
            // uses "Name".
            if (null != ecClass["Name"])
                return s_namePropertyStrategy;

            if (null != ecClass["NAME"])
                return s_NAMEPropertyStrategy;

            // This is never null, so Get always has a strategy to apply.
            return s_classDisplayLabelStrategy;
            }

        private static string GetLabelFromInstanceUsingStrategy (IECInstance instance, CachedStrategy cachedStrategy)
            {
            switch(cachedStrategy.m_strategy)
                {
                case Strategy.InstanceLabelSpecification:
                case Strategy.BusinessKeySpecification:
                    {
                    string propertyName = cachedStrategy.m_specification.PropertyName;
                    IECPropertyValue ecProperty = instance[propertyName];
                    if ((null != ecProperty) && (false == ecProperty.IsNull))
                        return ecProperty.StringValue;

                    // A specification that names a property with no value is unexpected, so it is
                    // logged before the fallback. A missing Name or NAME value is not logged.
                    if (ECObjects.Logger.isSeverityEnabled (Logging.SEVERITY.LOG_WARNING))
                        ECObjects.Logger.warning ("Found " + Enum.GetName (typeof (Strategy), cachedStrategy.m_strategy) + " for " + instance + ", but the \"" + propertyName + "\" ECProperty it specifies was not found or was Null.");

                    // Every strategy that reads a property falls back to the class display label.
                    // The recursion ends there because that strategy reads no property.
                    return GetLabelFromInstanceUsingStrategy (instance, s_classDisplayLabelStrategy);
                    }
                case Strategy.NameProperty:
                    {
                    IECPropertyValue ecProperty = instance["Name"];//case sensitive
                    if ((null != ecProperty) && (false == ecProperty.IsNull))
                        return ecProperty.StringValue;

                    return GetLabelFromInstanceUsingStrategy (instance, s_classDisplayLabelStrategy);
                    }
                case Strategy.NAMEProperty:
                    {
                    IECPropertyValue ecProperty = instance["NAME"];//case sensitive
                    if ((null != ecProperty) && (false == ecProperty.IsNull))
                        return ecProperty.StringValue;

                    return GetLabelFromInstanceUsingStrategy (instance, s_classDisplayLabelStrategy);
                    }
                case Strategy.ClassDisplayLabel:
                default:
                    // The default branch also covers any strategy value not handled above.
                    return instance.ClassDefinition.DisplayLabel;
                }
            }

        /// <summary>
        /// Extended-data entry that records how a class supplies its label. m_specification is set
        /// only for the two specification strategies.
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
            InstanceLabelSpecification,
            BusinessKeySpecification,
            NameProperty,
            NAMEProperty,
            ClassDisplayLabel,
            }

        ///<summary>Gets the property name that is used to provide the instance label in the provided ECClass.</summary>
        ///<param name="ecClass">IECClass to get the property name of the instance label from.</param>
        ///<exception cref="ArgumentNullException">ecClass is null.</exception>
        public static string GetPropertyName (IECClass ecClass)
            {
            if(null == ecClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException("ecClass"));

            CachedStrategy cachedStrategy;
            if(false == NamedValueAccessor<CachedStrategy, CachedStrategy>.TryGetFrom (ecClass, out cachedStrategy))
                {
                cachedStrategy = DetermineStrategy(ecClass);
                NamedValueAccessor<CachedStrategy, CachedStrategy>.SetIn (ecClass.ExtendedDataValueSetter, cachedStrategy);
                }

            return GetPropertyName (ecClass, cachedStrategy);
            }

        /// <summary>
        /// Returns null when the label comes from the class display label, because no property
        /// supplies it in that case.
        /// </summary>
        private static string GetPropertyName (IECClass ecClass, CachedStrategy cachedStrategy)
            {
            switch(cachedStrategy.m_strategy)
                {
                case Strategy.InstanceLabelSpecification:
                case Strategy.BusinessKeySpecification:
                    return cachedStrategy.m_specification.PropertyName;
                case Strategy.NameProperty:
                    return "Name";
                case Strategy.NAMEProperty:
                    return "NAME";
                case Strategy.ClassDisplayLabel:
                default:
                    return null;
                }
            }

        ///<summary>Allows a client to cause GetPropertyName to re-determine what property should be used as the instance label.</summary>
        ///<param name="ecClass">IECClass to remove the cached instance label strategy from.</param>
        public static void RefreshCachedStrategy (IECClass ecClass)
            {
            // This is also called automatically when a label or business-key specification is set
            // on or removed from the class.
            NamedValueAccessor<CachedStrategy, CachedStrategy>.RemoveFrom (ecClass.ExtendedData);
            }
        }
    }
