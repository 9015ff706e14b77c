using System;
using System.Globalization;
using System.IO;

using System.Security.Cryptography;

namespace Bentley.ECObjects
{
    using System.Text;
    using Exceptions;
    using System.Collections.Generic;
    using Bentley.Collections;
    using Schema;
    using Instance;
    using XML;
    using Bentley.Units.Core;

    /// <summary>
    /// Builds a fingerprint string of the form version + three hex option digits + "o" + SHA-1 hex.
    /// The canonical text fed to SHA-1 sorts every collection, so the result does not depend on
    /// enumeration order.
    /// </summary>
    public static class ECHashCalculator 
    {
        /// <summary>
        /// Orders custom attribute instances by schema name followed by class name, using ordinal
        /// comparison, so attribute order in the hash is stable across cultures.
        /// </summary>
        private class InstanceClassComparer : IComparer<IECInstance>
        {
            #region IComparer<IECInstance> Members

            /// <summary>
            /// When either side is null the two compare as equal, so null entries keep no defined
            /// position after sorting.
            /// </summary>
            public int Compare( IECInstance x, IECInstance y )
            {
                if (x == null || y == null)
                    return 0;

                // The names are joined with no separator, so schema "AB" with class "C" sorts the
                // same as schema "A" with class "BC".
                return string.Compare(x.ClassDefinition.Schema.Name + x.ClassDefinition.Name, y.ClassDefinition.Schema.Name + y.ClassDefinition.Name, StringComparison.Ordinal);
            }

            #endregion
        }

        /// <summary>
        /// Every hash starts with this prefix. Changing it makes all stored hashes fail
        /// HashVersionMatches and ValidateHashVersion.
        /// </summary>
        private const string s_hashVersionString = "001v";
        /// <summary>
        /// This single instance is shared by all callers. HashAlgorithm.ComputeHash keeps internal
        /// state, so calls on it are serialized with a lock on this instance.
        /// </summary>
        private static HashAlgorithm hash = new SHA1CryptoServiceProvider();


        public static string HashVersion { get { return s_hashVersionString; } }

        /// <summary>
        /// Checks only the leading version prefix, with ordinal comparison. The option digits and
        /// digest that follow are not checked. A null or empty hash throws instead of returning
        /// false.
        /// </summary>
        public static bool HashVersionMatches(string hash)
        {
            if (string.IsNullOrEmpty(hash))
                throw ThrowingPolicy.Apply(new ArgumentNullException("hash"));

            return hash.StartsWith(HashVersion, StringComparison.Ordinal);
        }

        public static void ValidateHashVersion(string hash)
        {
            if (!HashVersionMatches(hash))
                throw ThrowingPolicy.Apply(new ECHashVersionMismatchException(hash, HashVersion));
        }

        /// <summary>
        /// Schema-level custom attributes are written first and then every class. The same schema
        /// with the same options always gives the same string.
        /// </summary>
        public static string GetHash(IECSchema ecSchema, ECHashCalculatorOptions options)
        {
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            SerializeCustomAttributes(ecSchema, sw, options);
            SerializeClasses(ecSchema.GetClasses(), sw, options);
            return CalculateHash(sw, options);
        }

        /// <summary>
        /// IncludeAllAttributes takes precedence. Otherwise only the single unit attribute is
        /// written: the plural-named unit attribute on a schema, the singular one on any other
        /// container.
        /// </summary>
        private static void SerializeCustomAttributes(IECCustomAttributeContainer ecCustomAttributeContainer, StringWriter sw, ECHashCalculatorOptions options)
        {
            if (options.CustomAttributes.IncludeAllAttributes)
            {
                IECInstance[] customAttributes = ecCustomAttributeContainer.GetCustomAttributes();
                if (null != customAttributes)
                {
                    // sort the list of custom attributes
                    List<IECInstance> sortedInstanceList = new List<IECInstance>(customAttributes);
                    // Sorting by schema and class name makes the hash independent of the order in
                    // which the attributes were declared.
                    sortedInstanceList.Sort(new InstanceClassComparer());

                    foreach (IECInstance attributeInstance in sortedInstanceList)
                    {
                        sw.Write(SerializeInstance(attributeInstance));
                    }
                }
            }
            else if (options.CustomAttributes.IncludeUnits)
            {
                IECInstance customAttribute = null;
                // A schema and its members carry different unit attributes, so the lookup key
                // depends on the container kind.
                if (ecCustomAttributeContainer is IECSchema)
                    customAttribute = ecCustomAttributeContainer.GetCustomAttributes( UnitsConstants.UnitSpecifications );
                else
                    customAttribute = ecCustomAttributeContainer.GetCustomAttributes( UnitsConstants.UnitSpecification );

                if (null != customAttribute)
                    sw.Write(SerializeInstance(customAttribute));
            }
            return;
        }

        private static string SerializeInstance( IECInstance caInstance )
        {
            ECInstanceXmlStringWriter icXmlStringWriter = new ECInstanceXmlStringWriter();
            return icXmlStringWriter.Serialize( caInstance );
        }

        public static string GetHash(IEnumerable<IECClass> ecClasses, ECHashCalculatorOptions options)
        {
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            SerializeClasses(ecClasses, sw, options);
            return CalculateHash(sw, options);
        }

        public static string GetHash(IECClass ecClass, ECHashCalculatorOptions options)
        {
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            SerializeClass(ecClass, sw, options);
            return CalculateHash(sw, options);
        }

        public static string GetHash(IECProperty ecProperty, ECHashCalculatorOptions options)
        {
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            SerializeProperty(ecProperty, sw, options);
            return CalculateHash(sw, options);
        }

        /// <summary>
        /// Property text is "%Name%", then optionally label and description, then optionally the
        /// read-only flag, then the array flag, then the type. Each field ends in '%' so that
        /// neighbouring values cannot merge.
        /// </summary>
        private static void SerializeProperty(IECProperty ecProperty, StringWriter sw, ECHashCalculatorOptions options)
        {
            SerializeCustomAttributes(ecProperty, sw, options);

            sw.Write("%" + ecProperty.Name + "%");
            if (options.UseDescriptionFields)
            {
                sw.Write(ecProperty.DisplayLabel + "%");
                sw.Write(ecProperty.Description + "%");
            }
            if (options.UseIsReadOnlyFields)
                sw.Write((ecProperty.IsReadOnly ? 1 : 0) + "%");
            // The array flag is always written, whatever the options, so toggling the options
            // never drops it.
            sw.Write((ecProperty is IECArrayType ? 1 : 0) + "%");
            SerializeType(ecProperty.Type, sw, options);
        }

        /// <summary>
        /// Array types contribute element type, MinOccurs and MaxOccurs. A type that is not an
        /// array contributes only its name.
        /// </summary>
        private static void SerializeType(IECType ecType, StringWriter sw, ECHashCalculatorOptions options)
        {
            var typeAsArray = ecType as IECArrayType;
            if (typeAsArray != null)
            {
                sw.Write(typeAsArray.ElementType.Name + "%");
                sw.Write(typeAsArray.MinOccurs + "%");
                sw.Write(typeAsArray.MaxOccurs + "%");
                return;
            }

            sw.Write(ecType.Name + "%");
        }

        /// <summary>
        /// Constraint class names are sorted before writing, so their declared order does not
        /// affect the hash. Cardinality is written as unbounded flag, lower limit, then upper
        /// limit; the upper limit is left empty when unbounded.
        /// </summary>
        private static void SerializeRelationshipConstraint(IECRelationshipConstraint ecRelationshipConstraint, StringWriter sw, ECHashCalculatorOptions options)
        {
            SerializeCustomAttributes(ecRelationshipConstraint, sw, options);

            if (ecRelationshipConstraint.GetClassCount() != 0)
            {
                List<string> classNameList = new List<string>();
                foreach (IECRelationshipConstraintClass relationshipConstraintClass in ecRelationshipConstraint.GetClasses())
                {
                    classNameList.Add(relationshipConstraintClass.Class.Name);
                }

                // Ordering uses the current culture's default string comparison, not an ordinal
                // one.
                classNameList.Sort();

                foreach (string className in classNameList)
                {
                    sw.Write(className + " ");
                }
            }

            bool isUpperLimitUnbounded = ecRelationshipConstraint.Cardinality.IsUpperLimitUnbounded();
            sw.Write("$" + (isUpperLimitUnbounded ? 1 : 0) + "$");
            sw.Write(ecRelationshipConstraint.Cardinality.LowerLimit + "$");
            if (!isUpperLimitUnbounded)
                sw.Write(ecRelationshipConstraint.Cardinality.UpperLimit);
            sw.Write("$" + (ecRelationshipConstraint.IsPolymorphic ? 1 : 0) + "$");
            sw.Write((ecRelationshipConstraint.IsMultiple ? 1 : 0) + "$");

            // No delimiter follows RoleLabel. The caller writes "#" after each constraint, and
            // that marks its end.
            if (options.UseDescriptionFields)
                sw.Write(ecRelationshipConstraint.RoleLabel);
        }

        private static void SerializeClass(IECClass ecClass, StringWriter sw, ECHashCalculatorOptions options)
        {
            SerializeCustomAttributes(ecClass, sw, options);

            sw.Write("@" + ecClass.Name + "@");
            sw.Write((ecClass.IsCustomAttribute ? 1 : 0) + "@");
            sw.Write((ecClass.IsDomainClass ? 1 : 0) + "@");
            sw.Write((ecClass.IsStruct ? 1 : 0) + "@");

            if (options.UseDescriptionFields)
            {
                sw.Write(ecClass.DisplayLabel + "@");
                sw.Write(ecClass.Description + "@");
            }

            IECRelationshipClass relationshipClass = ecClass as IECRelationshipClass;
            if (null != relationshipClass)
            {
                sw.Write("#" + relationshipClass.Strength + "#");

                sw.Write(relationshipClass.StrengthDirection + "#");

                sw.Write((relationshipClass.IsExplicit ? 1 : 0) + "#");

                SerializeRelationshipConstraint(relationshipClass.Source, sw, options);
                sw.Write("#");
                SerializeRelationshipConstraint(relationshipClass.Target, sw, options);
                sw.Write("#");
            }

            // begin base classes
            sw.Write("@");
            // Only an exact-match hash changes when base classes change. DataCompatibleHash and
            // the default hash type leave the base-class section empty.
            if (options.HashType == ECHashType.ExactMatchHash)
            {
                if (ecClass.HasBaseClasses)
                {
                    List<string> baseClassesList = new List<string>();
                    foreach (IECClass baseClass in ecClass.BaseClasses)
                    {
                        baseClassesList.Add(baseClass.Name);
                    }

                    baseClassesList.Sort();

                    foreach (string baseClass in baseClassesList)
                    {
                        sw.Write(baseClass + " ");
                    }
                }
            }

            // begin properties
            sw.Write("@");
            List<IECProperty> properties = new List<IECProperty>();

            foreach (IECProperty ecProperty in ecClass)
            {
                properties.Add(ecProperty);
            }

            // Properties are sorted with their default comparer, so declaration order does not
            // change the hash.
            properties.Sort();

            foreach (IECProperty property in properties)
            {
                SerializeProperty(property, sw, options);
            }
        }

        /// <summary>
        /// Classes are keyed by name in a SortedList. Two classes with the same name make Add
        /// throw.
        /// </summary>
        private static void SerializeClasses(IEnumerable<IECClass> ecClasses, StringWriter sw, ECHashCalculatorOptions options)
        {
            SortedList<string, IECClass> ecClassList = new SortedList<string, IECClass>();
            foreach (IECClass ecClass in ecClasses)
            {
                ecClassList.Add(ecClass.Name, ecClass);
            }

            foreach (string className in ecClassList.Keys)
            {
                SerializeClass(ecClassList[className], sw, options);
                // A newline separates the serialized classes, so the end of one class is not
                // confused with the start of the next.
                sw.Write("\n");
            }
        }

        /// <summary>
        /// The text is encoded with the writer's own encoding, which is UTF-16 for StringWriter.
        /// The 20-byte SHA-1 digest becomes 40 lowercase hex characters. Example: "001v" + "006o" +
        /// 40 hex characters.
        /// </summary>
        private static string CalculateHash(StringWriter sw, ECHashCalculatorOptions options)
        {
            string classesString = sw.ToString();

            byte[] bytesHashed;
            lock (hash)
            {
                bytesHashed = hash.ComputeHash(sw.Encoding.GetBytes(classesString));
            }

            StringBuilder builder = new StringBuilder();

            builder.Append(HashVersion);
            builder.Append(options.OptionsString());

            foreach (byte b in bytesHashed)
            {
                builder.Append(b.ToString("x2", CultureInfo.InvariantCulture));
            }

            return builder.ToString();
        }
    }

    /// <summary>
    /// This class represents options you can set in the Hashing process.
    /// </summary>
    public class ECHashCalculatorOptions
    {
        /// <summary>
        /// Builds the hash with the default options.
        /// </summary>
        public static ECHashCalculatorOptions Default { get { return new ECHashCalculatorOptions(); } }
        /// <summary>
        /// Builds the hash without the units custom attributes.
        /// </summary>
        public static ECHashCalculatorOptions NoUnits { get { return new ECHashCalculatorOptions() { CustomAttributes = { IncludeUnits = false } }; } }
        /// <summary>
        /// Includes all custom attributes in the generated hash.
        /// </summary>
        public static ECHashCalculatorOptions AllCustomAttributes { get { return new ECHashCalculatorOptions() { CustomAttributes = { IncludeAllAttributes = true } }; } }

        /// <summary>
        /// Construct a hash option with default boolean configurations.
        /// </summary>
        public ECHashCalculatorOptions()
        {
        }
        /// <summary>
        /// Constructor builds the hash option based on the contents of a hash from an ECSchema/ECClass/ECProperty
        /// </summary>
        /// <param name="ecHash">The hash generated by the ECHashCalculator.GetHash method.</param>
        public ECHashCalculatorOptions( string ecHash )
        {
            // A null or empty string throws here. The TryGetOptionsFromHash path returns false
            // instead.
            if (string.IsNullOrEmpty(ecHash))
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecHash"));

            ParseOptionsFromHashString(ecHash, false, this);
        }

        /// <summary>
        /// Reads the three hex digits that follow the version prefix. If doNotThrowExceptions is
        /// set, a failure returns false and leaves parsedOptions at its defaults.
        /// </summary>
        private static bool ParseOptionsFromHashString(string ecHash, bool doNotThrowExceptions, ECHashCalculatorOptions parsedOptions)
        {
            if (!ECHashCalculator.HashVersionMatches(ecHash))
            {
                if (doNotThrowExceptions)
                    return false;

                throw ThrowingPolicy.Apply(new ProgrammerException("The option string did not start with the correct version.  \nExpected Version: '{0}'\nActual Option String: '{1}'", 
                    ECHashCalculator.HashVersion, ecHash));
            }
            
            // parse out the three option digits after the version
            string numberString = ecHash.Substring(ECHashCalculator.HashVersion.Length, 3);
            uint number;

            // Substring throws ArgumentOutOfRangeException when fewer than three characters follow
            // the version, even when doNotThrowExceptions is set.
            if (!uint.TryParse(numberString, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out number))
            {
                if (doNotThrowExceptions)
                    return false;

                throw ThrowingPolicy.Apply(new ProgrammerException(string.Format(CultureInfo.CurrentCulture, "The options cannot be parsed out of the input hash '{0}'", ecHash)));
            }

            // Bit layout must match OptionsString: 0x1 descriptions, 0x2 read-only, 0x4 units, 0x8
            // all attributes, 0x10 exact match, 0x20 data compatible.
            parsedOptions.UseDescriptionFields = (number & 0x1) == 0x1;
            parsedOptions.UseIsReadOnlyFields = (number & 0x2) == 0x2;

            parsedOptions.CustomAttributes.IncludeUnits = (number & 0x4) == 0x4;
            parsedOptions.CustomAttributes.IncludeAllAttributes = (number & 0x8) == 0x8;
            // If neither hash-type bit is set, HashType keeps its current value.
            if ((number & 0x10) == 0x10)
                parsedOptions.HashType = ECHashType.ExactMatchHash;
            else if ((number & 0x20) == 0x20)
                parsedOptions.HashType = ECHashType.DataCompatibleHash;

            return true;
        }


        private bool m_useDescriptionFields;
        /// <summary>
        /// Read-only flags are included by default. Default options therefore encode as "006o": 0x2
        /// for read-only plus 0x4 for units.
        /// </summary>
        private bool m_useReadOnlyFields = true;
        private ECHashCustomAttributeOptions m_useCustomAttributes = new ECHashCustomAttributeOptions();
        private ECHashType m_hashType;

        /// <summary>
        /// Gets or sets a value indicating whether [use description fields].
        /// </summary>
        /// <value><c>true</c> if [use description fields]; otherwise, <c>false</c>.</value>
        public bool UseDescriptionFields { get { return m_useDescriptionFields; } set { m_useDescriptionFields = value; } }
        /// <summary>
        /// Gets or sets a value indicating whether [use is read only fields].
        /// </summary>
        /// <value><c>true</c> if [use is read only fields]; otherwise, <c>false</c>.</value>
        public bool UseIsReadOnlyFields { get { return m_useReadOnlyFields; } set { m_useReadOnlyFields = value; } }
        /// <summary>
        /// Gets or sets the use custom attribute option.
        /// </summary>
        /// <value>The custom attribute option.</value>
        public ECHashCustomAttributeOptions CustomAttributes { get { return m_useCustomAttributes; } set { m_useCustomAttributes = value; } }
        /// <summary>
        /// Gets or sets the type of the hash you are generating.
        /// </summary>
        /// <value>Type of the hash.</value>
        public ECHashType HashType { get { return m_hashType; } set { m_hashType = value; } }
        /// <summary>
        /// Produces three uppercase hex digits and an "o" terminator. Example: descriptions plus
        /// units plus exact match gives 0x15, which becomes "015o".
        /// </summary>
        internal string OptionsString()
        {
            uint number = 0x0;
            if (UseDescriptionFields)
                number |= 0x1;
            if (UseIsReadOnlyFields)
                number |= 0x2;
            if (this.CustomAttributes.IncludeUnits)
                number |= 0x4;
            if (CustomAttributes.IncludeAllAttributes)
                number |= 0x8;
            if (HashType == ECHashType.ExactMatchHash)
                number |= 0x10;
            if (HashType == ECHashType.DataCompatibleHash)
                number |= 0x20;

            return number.ToString("X3", CultureInfo.InvariantCulture) + "o"; // needed to identify the end of the options
        }
        /// <summary>
        /// Given a string which is a legitimate input hash from the ECHashCalculator, return the options that were passed into the Calculator to generate the hash.
        /// </summary>
        /// <param name="ecHash">Any input hash from ECHashCalculator.</param>
        /// <param name="ecHashOptions">The EC hash options.</param>
        /// <returns><c>true</c> if the options could be parsed; otherwise, <c>false</c>.</returns>
        public static bool TryGetOptionsFromHash(string ecHash, out ECHashCalculatorOptions ecHashOptions)
        {
            // The out parameter always gets a default instance, even when the method returns
            // false.
            ecHashOptions = new ECHashCalculatorOptions();
            if (String.IsNullOrEmpty(ecHash))
                return false;

            return ParseOptionsFromHashString(ecHash, true, ecHashOptions);
        }
    }

    /// <summary>
    /// Options controlling which custom attributes are included in the hash.
    /// </summary>
    public class ECHashCustomAttributeOptions
    {
        private bool m_includeUnitAttributes = true;
        private bool m_includeAllAttributes;

        /// <summary>
        /// Gets or sets a value indicating whether [include unit attributes].
        /// </summary>
        /// <value><c>true</c> if [include unit attributes]; otherwise, <c>false</c>.</value>
        public bool IncludeUnits 
        { 
            // When IncludeAllAttributes is set, IncludeUnits always reads true, whatever was
            // assigned to it.
            get { return m_includeUnitAttributes || IncludeAllAttributes; } 
            set { m_includeUnitAttributes = value; } 
        }
        /// <summary>
        /// Gets or sets a value indicating whether [include all attributes].
        /// </summary>
        /// <value><c>true</c> if [include all attributes]; otherwise, <c>false</c>.</value>
        public bool IncludeAllAttributes 
        { 
            get { return m_includeAllAttributes; } 
            set { m_includeAllAttributes = value; } 
        }
    }

    /// <summary>
    /// Caches EC hashes on extendable schema objects.
    /// </summary>
    internal class ECHashValueAccessor : NamedValueAccessor<ECHashValueAccessor, string>
    {
        /// <summary>
        /// Obtains the EC hash from the ECExtendable ObjectID value or caches it in there if there was no hash stored there yet.
        /// </summary>
        /// <param name="ecSchema">The ecSchema.</param>
        /// <param name="options">The options.</param>
        /// <returns>The EC hash.</returns>
        public static string ObtainECHash(IECSchema ecSchema, ECHashCalculatorOptions options)
        {
            // The hash cached on the object is returned only when its options part matches the
            // options passed now; else it is computed again.
            string hash = "";
            if (!TryGetFrom(ecSchema, out hash) || !hash.StartsWith(ECHashCalculator.HashVersion + options.OptionsString(), StringComparison.Ordinal))
            {
                hash = ECHashCalculator.GetHash(ecSchema, options);
                SetIn(ecSchema, hash);
            }
            return hash;
        }
        /// <summary>
        /// Obtains the EC hash from the ECExtendable ObjectID value or caches it in there if there was no hash stored there yet.
        /// </summary>
        /// <param name="ecClass">The ecClass.</param>
        /// <param name="options">The options.</param>
        /// <returns>The EC hash.</returns>
        public static string ObtainECHash(IECClass ecClass, ECHashCalculatorOptions options)
        {
            string hash = "";
            if (!TryGetFrom(ecClass, out hash) || !hash.StartsWith(ECHashCalculator.HashVersion + options.OptionsString(), StringComparison.Ordinal))
            {
                hash = ECHashCalculator.GetHash(ecClass, options);
                SetIn(ecClass, hash);
            }
            return hash;
        }
        /// <summary>
        /// Obtains the EC hash from the ECExtendable ObjectID value or caches it in there if there was no hash stored there yet.
        /// </summary>
        /// <param name="ecProperty">The ecProperty.</param>
        /// <param name="options">The options.</param>
        /// <returns>The EC hash.</returns>
        public static string ObtainECHash(IECProperty ecProperty, ECHashCalculatorOptions options)
        {
            string hash = "";
            if (!TryGetFrom(ecProperty, out hash) || !hash.StartsWith(ECHashCalculator.HashVersion + options.OptionsString(), StringComparison.Ordinal))
            {
                hash = ECHashCalculator.GetHash(ecProperty, options);
                SetIn(ecProperty, hash);
            }
            return hash;
        }
    }

    /// <summary>
    /// Exception to be thrown when the version of the ECHash doesn't match the expected version.
    /// </summary>
    [Serializable]
    public class ECHashVersionMismatchException : ProgrammerException
    {
        /// <summary>
        /// Constructs a new exception with the ECHash version mismatch information.
        /// </summary>
        /// <param name="mismatchHash">The hash that does not match the expected version.</param>
        /// <param name="expectedHashVersion">The expected version of hash calculation.</param>
        public ECHashVersionMismatchException(string mismatchHash, string expectedHashVersion)
            : base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ECHashVersionMismatch"), mismatchHash, expectedHashVersion))
        { }

        /// <summary>
        /// Constructs a new exception with the ECHash version mismatch information and an inner exception.
        /// </summary>
        /// <param name="mismatchHash">The hash that does not match the expected version.</param>
        /// <param name="expectedHashVersion">The expected version of hash calculation.</param>
        /// <param name="innerException">The exception that caused this exception.</param>
        public ECHashVersionMismatchException(string mismatchHash, string expectedHashVersion, Exception innerException)
            : base(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ECHashVersionMismatch"), mismatchHash, expectedHashVersion), innerException)
        { }

        #region Standard Exception Constructors
        /// <summary>
        /// Constructs a new exception.
        /// </summary>
        public ECHashVersionMismatchException()
        {
        }

        /// <summary>
        /// Constructs a new exception containing the specified message.
        /// </summary>
        /// <param name="message">The message for this exception.</param>
        public ECHashVersionMismatchException(string message) : base(message)
        {
        }

		/// <summary>
		/// Creates a new exception of type this type.
		/// </summary>
		/// <param name="message">The message for this exception.</param>
		/// <param name="innerException">The exception that caused this exception.</param>
        public ECHashVersionMismatchException(string message, Exception innerException) : base(message, innerException)
        {
        }
        /// <summary>
        /// Constructor needed for use in Message Queueing or Remoting.
        /// </summary>
        /// <param name="serializationInfo">The serialization information.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected ECHashVersionMismatchException( System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext )
            : base(serializationInfo, streamingContext) { }
        #endregion Standard Exception Constructors
    }
}
