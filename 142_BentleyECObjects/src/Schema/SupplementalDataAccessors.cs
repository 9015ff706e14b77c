/*
 * Keeps small markers in the extended data of IExtendable objects, each under its own fixed string
 * key: a flag that a supplemental schema was duplicated, the full name of the schema that a custom
 * attribute came from, and a flag that an object is transient. Setters write through
 * ExtendedDataValueSetter, and readers query ExtendedData. The two flags are judged only by
 * whether their key is present, never by the stored value. Every method throws the exception
 * returned by ThrowingPolicy.Apply when given a null target.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using IECSchema = Bentley.ECObjects.Schema.IECSchema;

using Bentley.Collections;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Schema
{
    /// <summary>
    /// Collection of static methods used only by core to cache duplicated/detached ECSchemas on IECInstances.
    /// </summary>
    internal class DuplicatedSupplementalSchemaAccessor
    {
        /// <summary>
        /// Only the presence of this key is ever tested, so the value stored with it carries no
        /// meaning.
        /// </summary>
        private const string DUPLICATED_SUPPLEMENTAL_SCHEMA_MARKER = "DuplicatedSupplementalSchema";

        /// <summary>
        /// The private constructor stops instances from being created, so only the static methods
        /// are used.
        /// </summary>
        private DuplicatedSupplementalSchemaAccessor() { }

        internal static void SetAsDuplicated(IExtendable extendableData)
        {
            if (null == extendableData)
                throw ThrowingPolicy.Apply(new ArgumentNullException("extendableData"));

            // Storing null is enough, because IsDuplicated checks only for the key.
            extendableData.ExtendedDataValueSetter.Add(DUPLICATED_SUPPLEMENTAL_SCHEMA_MARKER, null);
        }

        internal static bool IsDuplicated(IExtendable extendableData)
        {
            if (null == extendableData)
                throw ThrowingPolicy.Apply(new ArgumentNullException("extendableData"));

            return extendableData.ExtendedData.ContainsKey(DUPLICATED_SUPPLEMENTAL_SCHEMA_MARKER);
        }
    }

    /// <summary>
    /// Collection of static methods used only by core to cache schema origins for custom attributes that would otherwise be lost as custom attributes are distributed among duplicated/detached ECSchema.
    /// Manipulation of this particular data is dangerous and/or esoteric
    /// </summary>
    internal class CustomAttributeOriginAccessor
    {
        private const string CUSTOM_ATTRIBUTE_ORIGIN_KEY = "SupplementalCustomAttributeOrigin";

        private CustomAttributeOriginAccessor() { }

        /// <summary>
        /// The first origin recorded wins. It returns true when the name was stored, and false when
        /// an origin was already present, which is left unchanged. A null or empty name is rejected
        /// as an ArgumentNullException.
        /// </summary>
        internal static bool SetOrigin(IExtendable extendableData, string schemaFullName)
        {
            if (null == extendableData)
                throw ThrowingPolicy.Apply(new ArgumentNullException("extendableData"));

            if (string.IsNullOrEmpty(schemaFullName))
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaFullName"));

            if (!extendableData.ExtendedData.ContainsKey(CUSTOM_ATTRIBUTE_ORIGIN_KEY))
            {
                extendableData.ExtendedDataValueSetter.Add(CUSTOM_ATTRIBUTE_ORIGIN_KEY, schemaFullName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads back the name stored by SetOrigin, and the result is whatever TryGetValueAs
        /// reports for the origin key.
        /// </summary>
        internal static bool TryGetOrigin(IExtendable extendableData, out string schemaFullName)
        {
            if (null == extendableData)
                throw ThrowingPolicy.Apply(new ArgumentNullException("extendableData"));

            return extendableData.ExtendedData.TryGetValueAs<string>(CUSTOM_ATTRIBUTE_ORIGIN_KEY, out schemaFullName);
        }

        internal static void RemoveOrigin(IExtendable extendableData)
        {
            if (null == extendableData)
                throw ThrowingPolicy.Apply(new ArgumentNullException("extendableData"));

            // Removing the key lets a later SetOrigin store a new origin, which SetOrigin
            // otherwise refuses to do.
            extendableData.ExtendedData.Remove(CUSTOM_ATTRIBUTE_ORIGIN_KEY);
        }
    }

    /// <summary>
    /// Collection of static methods used only by core to mark memory instances as being transient.
    /// </summary>
    internal class TransientPropertyAccessor
    {
        private const string TRANSIENT_ELEMENT_MARKER = "TransientElementMarker";

        #region IECInstance transient value methods
        internal static void SetAsTransient(IExtendable extendableData)
        {
            if (null == extendableData)
                throw ThrowingPolicy.Apply(new ArgumentNullException("extendableData"));

            // A new accessor object is stored only so the key holds something, since IsTransient
            // checks the key and not the value.
            extendableData.ExtendedDataValueSetter.Add(TRANSIENT_ELEMENT_MARKER, new TransientPropertyAccessor());
        }

        internal static bool IsTransient(IExtendable extendableData)
        {
            if (null == extendableData)
                throw ThrowingPolicy.Apply(new ArgumentNullException("extendableData"));

            return extendableData.ExtendedData.ContainsKey(TRANSIENT_ELEMENT_MARKER);
        }
        #endregion IECInstance transient value methods
    }
}
