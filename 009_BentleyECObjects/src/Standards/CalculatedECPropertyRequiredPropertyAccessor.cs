/*
 * Wraps one ECProperty that a calculated property needs, with a record of whether it is reached
 * through related-class specifiers and, optionally, the calculation spec that makes the property
 * itself calculated. The constructor fixes the property and the related-path flag, and afterwards
 * only the calculation requirements can change, through their settable property. Equals and
 * GetHashCode let these accessors be compared and used as keys in hashed collections; the hash
 * comes from the property alone.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Standards
    {
    public class CalculatedECPropertyRequiredPropertyAccessor
        {
        IECProperty m_property;
        /// <summary>
        /// Left null when no specifiers are given, so RelatedPropertySpecifiers returns null for a
        /// direct property.
        /// </summary>
        IList<RelatedClassSpecifier> m_relatedPropertySpecifiers;
        bool m_isRelatedProperty;
        CalculatedECPropertySpecification m_calculatedPropertyRequirements;

        public CalculatedECPropertyRequiredPropertyAccessor(IECProperty property, IList<RelatedClassSpecifier> relatedPropertySpecifiers)
            {
            if (null == property)
                {
                throw ThrowingPolicy.Apply(new CalculatedECPropertyException ("CalculatedECPropertyRequiredPropertyAccessor can not be created with null property"));
                }

            m_property = property;
            // A null list and an empty list are treated the same: both give a direct property and
            // leave the specifier list null. For example, passing an empty list stores nothing,
            // and IsRelatedProperty reads false.
            if (null == relatedPropertySpecifiers || relatedPropertySpecifiers.Count == 0)
                {
                m_isRelatedProperty = false;
                }
            else
                {
                // The caller's list is kept by reference, so later changes the caller makes to it
                // are seen through RelatedPropertySpecifiers.
                m_relatedPropertySpecifiers = relatedPropertySpecifiers;
                m_isRelatedProperty = true;
                }
            }

        /// <summary>
        /// Shorthand for a direct property; the null specifiers take the empty-list branch of the
        /// main constructor.
        /// </summary>
        public CalculatedECPropertyRequiredPropertyAccessor (IECProperty property) : this(property, null)
            {
            }

        public IECProperty Property
            {
            get
                {
                return m_property;
                }
            }

        public IList<RelatedClassSpecifier> RelatedPropertySpecifiers
            {
            get
                {
                return m_relatedPropertySpecifiers;
                }
            }

        public bool IsRelatedProperty
            {
            get
                {
                return m_isRelatedProperty;
                }
            }

        public CalculatedECPropertySpecification CalculatedPropertyRequirements
            {
            get
                {
                return m_calculatedPropertyRequirements;
                }
            set
                {
                m_calculatedPropertyRequirements = value;
                }
            }

        public bool IsCalculatedProperty
            {
            get
                {
                // A property counts as calculated exactly when a specification has been assigned,
                // and setting CalculatedPropertyRequirements back to null turns that off.
                return null != m_calculatedPropertyRequirements;
                }
            }

        public override bool Equals(object obj)
            {
            // Any object that is not this accessor type, including null, compares unequal.
            CalculatedECPropertyRequiredPropertyAccessor o = obj as CalculatedECPropertyRequiredPropertyAccessor;
            if (null == o)
                {
                return false;
                }

            // If both properties are related properties, or neither is.
            if (this.IsRelatedProperty.Equals(o.IsRelatedProperty))
                {
                // If both or neither properties are calculated properties.
                if (this.IsCalculatedProperty.Equals(o.IsCalculatedProperty))
                    {
                    // And the properties are the same.
                    if (this.Property.Equals(o.Property))
                        {
                        // And the related property specifiers are the same.
                        if (this.RelatedPropertySpecifiers != null && this.RelatedPropertySpecifiers.Equals(o.RelatedPropertySpecifiers))
                            {
                            // Reached only when both flags match and the properties are equal; the
                            // specifier lists are then compared with the list's own Equals.
                            return true;
                            }
                        else if (this.RelatedPropertySpecifiers == null && o.RelatedPropertySpecifiers == null)
                            {
                            // Two direct properties both hold null lists, so they compare equal
                            // here.
                            return true;
                            }
                        }
                    }
                }

            return false;
            }

        /// <summary>
        /// Hashes only on Property, which Equals also requires to match, so accessors that Equals
        /// accepts share a hash as long as the property's own Equals and GetHashCode agree.
        /// </summary>
        public override int GetHashCode()
            {
            if (null == this.Property)
                {
                return 0;
                }

            return this.Property.GetHashCode(); //Good enough. Collisions unlikely.
            }
        }
    }
