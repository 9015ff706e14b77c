/*
 * Reads and writes the name of the property that holds a class's persisted geometry. The name is
 * kept in a DGNPersistedGeometry custom attribute on the ECClass and mirrored in the class's
 * extended data. GetNameOfGeometryProperty tries the extended-data entry first, falls back to the
 * custom attribute and stores what it finds. SetNameOfGeometryProperty writes both stores, and a
 * null name removes the attribute and clears the entry. Keeping the two stores in step lets later
 * reads skip the attribute lookup.
 */
using System;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;

namespace Bentley.ECObjects.Standards
    {
    public class DGNPersistedGeometry
        {
        /// <summary>
        /// Key under which the resolved name is cached in the class's extended data; it is separate
        /// from the attribute class and property names below.
        /// </summary>
        private static string KeyForExtendedData = "DGNPersistedGeometry.NameOfGeometryProperty";
        private static string CAClass_DGNPersistedGeometry = "DGNPersistedGeometry";
        private static string NameOfGeometryProperty = "NameOfGeometryProperty";

        public static string GetNameOfGeometryProperty(IECClass ecClass)
            {
            if (null == ecClass)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecClass"));
                }

            string geomPropName;
            if (ecClass.ExtendedData.TryGetValueAs(KeyForExtendedData, out geomPropName))
                {
                return geomPropName;
                }

            // Cache miss: the name is read from the attribute and stored, and it is null when the
            // class carries no such attribute.
            string nameOfGeometryProperty = GetNameOfGeometryProperytFromECCustomAttribute(ecClass);
            ecClass.ExtendedDataValueSetter[KeyForExtendedData] = nameOfGeometryProperty;
            return nameOfGeometryProperty;
            }

        private static string GetNameOfGeometryProperytFromECCustomAttribute(IECClass ecClass)
            {
            if (null == ecClass)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecClass"));
                }

            IECInstance ca = ecClass.GetCustomAttributes(CAClass_DGNPersistedGeometry);
            if (null == ca)
                {
                // A class without the attribute yields null rather than an error; only an
                // attribute that exists but lacks a string value for the property throws below.
                return null;
                }
            IECPropertyValue propValue = ca.GetPropertyValue(NameOfGeometryProperty);
            string propName;
            if (null == propValue || !propValue.TryGetStringValue(out propName))
                {
                throw ThrowingPolicy.Apply(new EnvironmentalException("The ECCustomAttribute " + CAClass_DGNPersistedGeometry + " on ECClass \"" + ecClass.Name + "\" does not contain a value for " + NameOfGeometryProperty + "."));
                }

            return propName;
            }

        public static void SetNameOfGeometryProperty(IECClass ecClass, string nameOfGeometryProperty)
            {
            if (null == ecClass)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecClass"));
                }

            if (null == nameOfGeometryProperty)
                {
                // A null name means the class should no longer declare geometry, so both the
                // attribute and the cached entry are cleared.
                RemoveECCustomAttribute(ecClass);
                return;
                }

            IECInstance ca = ecClass.GetCustomAttributes(CAClass_DGNPersistedGeometry);
            if (null == ca)
                {
                // The attribute class comes from the standard custom-attributes schema, whose
                // property throws if that schema cannot be located.
                IECClass caClass = StandardSchemas.Bentley_Standard_CustomAttributes[CAClass_DGNPersistedGeometry];
                if (null == caClass)
                    {
                    throw ThrowingPolicy.Apply(new EnvironmentalException("The ECClass \"" + CAClass_DGNPersistedGeometry + "\" was not found in the ECSchema \"Bentley_Standard_CustomAttributes\"."));
                    }

                ca = caClass.CreateInstance();
                ecClass.SetCustomAttribute(ca);
                }
            // The existing or new attribute instance is updated in place, then the extended data
            // is set to the same name so the next Get returns it without reading the attribute.
            ca[NameOfGeometryProperty].StringValue = nameOfGeometryProperty;

            ecClass.ExtendedDataValueSetter[KeyForExtendedData] = nameOfGeometryProperty;
            }

        public static void RemoveECCustomAttribute(IECClass ecClass)
            {
            if (null == ecClass)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecClass"));
                }

            // Both stores are cleared, so a later Get cannot return the old name from either.
            ecClass.RemoveCustomAttribute(CAClass_DGNPersistedGeometry);

            // remove the extended data
            ecClass.ExtendedDataValueSetter[KeyForExtendedData] = null;
            }
        }
    }
