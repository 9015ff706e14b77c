using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Schema.PropertyCategory;
using Bentley.Exceptions;
using Bentley.ECObjects.XML;
using Bentley.Units.Core;

namespace Bentley.ECObjects
    {
    /// <summary>
    /// Class implementation for calculating the Hash value of a ECSchema
    /// </summary>
    public static class ECHashCalculator
        {
        /// <summary>
        /// This is a single SHA-1 instance shared by every call to CalculateHash.
        /// </summary>
        private static HashAlgorithm hash = new SHA1CryptoServiceProvider();
        /// <summary>
        /// Every hash string starts with this prefix. Any change to what is serialized or how it is
        /// hashed must change it, or old and new hashes will compare as if comparable.
        /// </summary>
        private const string s_hashVersionString = "001v";
        /// <summary>
        /// Get the hash version in force.  If we change the algorithm used to compute the hash value the version will change.
        /// </summary>
        public static string HashVersion { get { return s_hashVersionString; } }

        /// <summary>
        /// Determines whether the hash value was calculated with the same version of this code.
        /// </summary>
        /// <param name="hash">A hash value computed by ECHashCalculator.GetHash.</param>
        /// <returns>True if <paramref name="hash"/> was created with the same version of code used to compute this hash.</returns>
        public static bool HashVersionMatches(string hash)
            {
            if (string.IsNullOrEmpty(hash))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("hash"));
                }

            // Only the version prefix is compared, ordinally. The options part and the digest that
            // follow are not checked.
            return hash.StartsWith(HashVersion, StringComparison.Ordinal);
            }

        /// <summary>
        /// Tests that <paramref name="hash"/> was calculated by the same version of code used to compute this hash value.
        /// </summary>
        /// <param name="hash">A hash value, presumably computed by ECHashCalculator.GetHash.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="hash"/> is null or empty.</exception>
        public static void ValidateHashVersion(string hash)
            {
            // A null or empty hash throws ArgumentNullException from HashVersionMatches, not a
            // version mismatch.
            if (!HashVersionMatches(hash))
                {
                throw ThrowingPolicy.Apply(new ECHashVersionMismatchException(hash, HashVersion));
                }
            }

        /// <summary>
        /// Returns the hash value of a given ECSchema after applying hashing using the guidelines of options.
        /// 
        /// Any CustomAttributes in the schema will be hashed using the options specified.
        /// </summary>
        /// <param name="ecSchema">ECSchema to compute the hash value from.</param>
        /// <param name="options">options that give guidelines to how the hash is to be computed.</param>
        /// <returns>Hash value.</returns>
        public static string GetHash(IECSchema ecSchema, ECHashCalculatorOptions options)
            {
            // An invariant culture keeps number formatting in the serialized text, and so the
            // hash, the same across machine locales.
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);

            // Schema-level attributes are written before the classes. Changing this order changes
            // every schema hash.
            SerializeCustomAttributes(ecSchema, sw, options);

            SerializeClasses(ecSchema.GetClasses(), sw, options);

            return CalculateHash(sw, options);
            }

        private static void SerializeCustomAttributes(IECCustomAttributeContainer ecCustomAttributeContainer, StringWriter sw, ECHashCalculatorOptions options)
            {
            // IncludeAllAttributes takes precedence. IncludeUnits is consulted only when it is
            // off.
            if (options.CustomAttributes.IncludeAllAttributes)
                {
                IECInstance[] attributes = ecCustomAttributeContainer.GetCustomAttributes();
                if (null != attributes)
                    {
                    List<IECInstance> attributeCopy = new List<IECInstance>(attributes);
                    // The attributes are sorted by schema name plus class name, so the order the
                    // container returns them in does not affect the hash.
                    attributeCopy.Sort(new InstanceClassComparer());
                    foreach (IECInstance attribute in attributeCopy)
                        {
                        sw.Write(SerializeInstance(attribute));
                        }
                    }
                }
            else if (options.CustomAttributes.IncludeUnits)
                {
                IECInstance instance = null;
                // A schema carries the plural units attribute, while classes, properties and
                // constraints carry the singular one.
                if (ecCustomAttributeContainer is IECSchema)
                    instance = ecCustomAttributeContainer.GetCustomAttributes(UnitsConstants.UnitSpecifications);
                else
                    instance = ecCustomAttributeContainer.GetCustomAttributes(UnitsConstants.UnitSpecification);

                if (instance != null)
                    sw.Write(SerializeInstance(instance));
                }
            }

        private static string SerializeInstance(IECInstance caInstance)
            {
            ECInstanceXmlStringWriter caXMLWriter = new ECInstanceXmlStringWriter();
            return caXMLWriter.Serialize(caInstance);
            }

        /// <summary>
        /// Returns the hash value of a list of ECClasses after applying hashing using the guidlines of options.
        /// </summary>
        /// <param name="ecClasses">List of ECClasses to compute the hash value from.</param>
        /// <param name="options">options that give guidelines to how the hash is to be computed.</param>
        /// <returns>Hash value.</returns>
        public static string GetHash(IEnumerable<IECClass> ecClasses, ECHashCalculatorOptions options)
            {
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            SerializeClasses(ecClasses, sw, options);
            return CalculateHash(sw, options);
            }

        /// <summary>
        /// Returns the hash value of ECClass after applying hashing using the guidlines of options.
        /// </summary>
        /// <param name="ecClass">ECClass to compute the hash value from.</param>
        /// <param name="options">options that give guidelines to how the hash is to be computed.</param>
        /// <returns>Hash value.</returns>
        public static string GetHash(IECClass ecClass, ECHashCalculatorOptions options)
            {
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            SerializeClass(ecClass, sw, options);
            return CalculateHash(sw, options);
            }

        /// <summary>
        /// Returns the hash value of a ECProperty after applying hashing using the guidlines of options.
        /// </summary>
        /// <param name="ecProperty">ECProperty to compute the hash value from.</param>
        /// <param name="options">options that give guidelines to how the hash is to be computed.</param>
        /// <returns>Hash value.</returns>
        public static string GetHash(IECProperty ecProperty, ECHashCalculatorOptions options)
            {
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            SerializeProperty(ecProperty, sw, options);
            return CalculateHash(sw, options);
            }

        private static void SerializeProperty(IECProperty ecProperty, StringWriter sw, ECHashCalculatorOptions options)
            {
            SerializeCustomAttributes(ecProperty, sw, options);

            // The '%' separators keep adjacent fields from running together. For example, name
            // "ab" with label "c" must not hash like name "a" with label "bc".
            sw.Write("%" + ecProperty.Name + "%");
            if (options.UseDescriptionFields)
                {
                sw.Write(ecProperty.DisplayLabel + "%");
                sw.Write(ecProperty.Description + "%");
                }
            if (options.UseIsReadOnlyFields)
                {
                // Read-only and description fields count only when the options ask for them, so
                // hashes made with different options differ in content as well as in prefix.
                sw.Write((ecProperty.IsReadOnly ? 1 : 0) + "%");
                }

            // The array flag is written separately from the type, so an array and a scalar of the
            // same element type hash differently.
            sw.Write((ecProperty is IECArrayType ? 1 : 0) + "%");
            SerializeType(ecProperty.Type, sw, options);
            }

        private static void SerializeType(IECType ecType, StringWriter sw, ECHashCalculatorOptions options)
            {
            IECArrayType arrayType = ecType as IECArrayType;
            if (arrayType != null)
                {
                sw.Write(arrayType.ElementType.Name + "%");
                // MinOccurs and MaxOccurs are part of an array type's identity for hashing.
                sw.Write(arrayType.MinOccurs + "%");
                sw.Write(arrayType.MaxOccurs + "%");
                }
            else
                {
                sw.Write(ecType.Name + "%");
                }
            }

        private static void SerializeRelationshipConstraint(IECRelationshipConstraint ecRelationshipConstraint, StringWriter sw, ECHashCalculatorOptions options)
            {
            SerializeCustomAttributes(ecRelationshipConstraint, sw, options);

            List<string> relationshipClassNames;
            if (0 != ecRelationshipConstraint.GetClassCount())
                {
                relationshipClassNames = new List<string>();

                foreach (IECRelationshipConstraintClass constraintClass in ecRelationshipConstraint.GetClasses())
                    relationshipClassNames.Add(constraintClass.Class.Name);

                // Constraint class names are sorted so declaration order does not change the hash.
                // The names are separated by spaces.
                relationshipClassNames.Sort();

                foreach (string className in relationshipClassNames)
                    sw.Write(className + " ");
                }

            bool isLimitUnbounded = ecRelationshipConstraint.Cardinality.IsUpperLimitUnbounded();

            sw.Write("$" + (isLimitUnbounded ? 1 : 0) + "$");
            sw.Write(ecRelationshipConstraint.Cardinality.LowerLimit + "$");

            // The upper limit is written only when bounded, and the leading unbounded flag keeps
            // the two cases distinct.
            if (!isLimitUnbounded)
                {
                sw.Write(ecRelationshipConstraint.Cardinality.UpperLimit);
                }

            sw.Write("$" + (ecRelationshipConstraint.IsPolymorphic ? 1 : 0) + "$");
            sw.Write((ecRelationshipConstraint.IsMultiple ? 1 : 0) + "$");
            if (options.UseDescriptionFields)
                {
                sw.Write(ecRelationshipConstraint.RoleLabel);
                }
            }

        private static void SerializeClass(IECClass ecClass, StringWriter sw, ECHashCalculatorOptions options)
            {
            SerializeCustomAttributes(ecClass, sw, options);

            // Custom attributes come first, then the '@'-delimited name and the class kind flags.
            sw.Write("@" + ecClass.Name + "@");
            sw.Write((ecClass.IsCustomAttribute ? 1 : 0) + "@");
            sw.Write((ecClass.IsDomainClass ? 1 : 0) + "@");
            sw.Write((ecClass.IsStruct ? 1 : 0) + "@");
            if (options.UseDescriptionFields)
                {
                sw.Write(ecClass.DisplayLabel + "@");
                sw.Write(ecClass.Description + "@");
                }
            IECRelationshipClass ecRelationshipClass = ecClass as IECRelationshipClass;
            // Relationship data is fenced with '#' so it cannot be confused with the base class
            // section that follows.
            if (ecRelationshipClass != null)
                {
                sw.Write("#" + ecRelationshipClass.Strength + "#");
                sw.Write(ecRelationshipClass.StrengthDirection + "#");
                sw.Write((ecRelationshipClass.IsExplicit ? 1 : 0) + "#");
                SerializeRelationshipConstraint(ecRelationshipClass.Source, sw, options);
                sw.Write("#");
                SerializeRelationshipConstraint(ecRelationshipClass.Target, sw, options);
                sw.Write("#");
                }

            sw.Write("@");
            // Base class names count only for the InheritanceProperties hash type. The surrounding
            // '@' markers are written either way, so the layout stays fixed.
            if (options.HashType == ECHashCalculatorOptions.HashTypeOption.InheritanceProperties && ecClass.HasBaseClasses)
                {
                List<string> baseClassNames = new List<string>();

                foreach (IECClass baseClass in ecClass.BaseClasses)
                    baseClassNames.Add(baseClass.Name);

                baseClassNames.Sort();

                foreach (string baseClassName in baseClassNames)
                    sw.Write(baseClassName + " ");
                }

            sw.Write("@");

            List<IECProperty> ecProperties = new List<IECProperty>();
            foreach (IECProperty ecProperty in ecClass)
                {
                ecProperties.Add(ecProperty);
                }

            // Properties are sorted by their own comparison so that enumeration order does not
            // affect the hash.
            ecProperties.Sort();

            foreach (IECProperty ecProperty in ecProperties)
                {
                SerializeProperty(ecProperty, sw, options);
                }
            }

        private static void SerializeClasses(IEnumerable<IECClass> ecClasses, StringWriter sw, ECHashCalculatorOptions options)
            {
            SortedList<string, IECClass> ecClassSortedList = new SortedList<string, IECClass>();

            // Classes are ordered by name. A repeated class name throws ArgumentException from
            // SortedList.Add.
            foreach (IECClass ecClass in ecClasses)
                ecClassSortedList.Add(ecClass.Name, ecClass);

            foreach (string ecClassKey in ecClassSortedList.Keys)
                {
                SerializeClass(ecClassSortedList[ecClassKey], sw, options);
                // A newline ends each class, so class boundaries stay distinct in the text.
                sw.Write("\n");
                }
            }

        private class InstanceClassComparer : IComparer<IECInstance>
            {
            public int Compare(IECInstance x, IECInstance y)
                {
                // A null on either side compares as equal rather than throwing.
                if (x == null || y == null)
                    {
                    return 0;
                    }

                return string.Compare(x.ClassDefinition.Schema.Name + x.ClassDefinition.Name, y.ClassDefinition.Schema.Name + y.ClassDefinition.Name, StringComparison.Ordinal);
                }
            }

        private static string CalculateHash(StringWriter sw, ECHashCalculatorOptions options)
            {
            string serializedECSchemaString = sw.ToString();

            // StringWriter.Encoding is UTF-16, so the text is hashed as UTF-16 bytes. Switching
            // writers or encodings changes every hash.
            byte[] serializedECSchemaHash;
            lock (hash)
                {
                serializedECSchemaHash = hash.ComputeHash(sw.Encoding.GetBytes(serializedECSchemaString));
                }

            // The result is the version prefix, then the options string, then the 20 SHA-1 bytes
            // as 40 lowercase hex characters. For example, "001v" + options + "a94a8fe5...".
            StringBuilder calculatedHash = new StringBuilder();
            calculatedHash.Append(HashVersion);
            calculatedHash.Append(options.OptionsString());
            foreach (byte b in serializedECSchemaHash)
                {
                calculatedHash.Append(b.ToString("x2", CultureInfo.InvariantCulture));
                }

            return calculatedHash.ToString();
            }
        }
    }
