/*
 * Packs the settings that decide what an EC hash covers into a short hex code, and reads them back
 * out of that code. OptionsString maps the description flag, the read-only flag, the units flag,
 * the all-attributes flag and the hash type to bit values 1, 2, 4, 8, 16 and 32.
 * ParseOptionsFromHashString reverses this after ECHashCalculator.HashVersionMatches accepts the
 * prefix. The string constructor and TryGetOptionsFromHash share that parser: the constructor
 * throws on bad input and TryGetOptionsFromHash returns false. Each static preset builds a fresh
 * instance, so one caller's changes never reach another caller.
 */
using System;
using System.Globalization;
namespace Bentley.ECObjects
    {
    public class ECHashCalculatorOptions
        {
        /// <summary>
        /// With these defaults and units left on, OptionsString sets bits 2 and 4 (value 6) before
        /// it adds any hash-type bit.
        /// </summary>
        private bool m_useDescriptionFields = false;
        private bool m_useReadOnlyFields = true;
        private ECHashCustomAttributeOptions m_useCustomAttributes = new ECHashCustomAttributeOptions();
        private ECHashType m_hashType = new ECHashType();
        public static ECHashCalculatorOptions Default { get { return new ECHashCalculatorOptions(); } }
        public static ECHashCalculatorOptions NoUnits 
            { 
            get 
                { 
                ECHashCalculatorOptions options = new ECHashCalculatorOptions();
                options.CustomAttributes.IncludeUnits = false;
                return options;
                } 
            }
        /// <summary>
        /// Turning on IncludeAllAttributes also makes IncludeUnits read true, so this preset
        /// encodes bits 4 and 8 together.
        /// </summary>
        public static ECHashCalculatorOptions AllCustomAttributes 
            { 
            get 
                { 
                ECHashCalculatorOptions options = new ECHashCalculatorOptions();
                options.CustomAttributes.IncludeAllAttributes = true;
                return options;
                } 
            }
        public static ECHashCalculatorOptions AllSchemaElements 
            {
            get
                {
                ECHashCalculatorOptions options = new ECHashCalculatorOptions();
                options.CustomAttributes.IncludeAllAttributes = true;
                options.UseDescriptionFields = true;
                options.UseIsReadOnlyFields = true;
                return options;
                }
            }
        public ECHashCalculatorOptions() {}
        /// <summary>
        /// OverLoad that will initialize the ECHashCalculatorOptions from the hash string that was created with an existing ECHashCalculatorOptions.
        /// </summary>
        public ECHashCalculatorOptions(string ecHash)
            {
            // Null and empty input both raise ArgumentNullException, passed through
            // ThrowingPolicy.Apply.
            if (string.IsNullOrEmpty(ecHash))
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("ecHash"));
                }
            // Parses in throwing mode and writes the decoded flags straight into this instance,
            // replacing the field defaults.
            ParseOptionsFromHashString(ecHash, false, this);
            }
        /// <summary>
        /// In non-throwing mode, a bad version or unparsable hex returns false before any property
        /// is written, so parsedOptions keeps the values it already had.
        /// </summary>
        private static bool ParseOptionsFromHashString(string ecHash, bool doNotThrowExceptions, ECHashCalculatorOptions parsedOptions)
            {
            if (!ECHashCalculator.HashVersionMatches(ecHash))
                {
                if (doNotThrowExceptions)
                    return false;
                else
                    throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.ProgrammerException(
                        "The option string did not start with the correct version.  \nExpected Version: '{0}'\nActual Option String: '{1}'",
                        ECHashCalculator.HashVersion,
                        ecHash));
                }
            // Reads the characters at index 4 to 6, the same three-digit width that OptionsString
            // writes with X3. For example, "006" parses to 6, which turns read-only fields and
            // units on and description fields and all attributes off.
            string optionsString = ecHash.Substring(4, 3);
            UInt32 options;
            if (!UInt32.TryParse(optionsString, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out options))
                {
                if (doNotThrowExceptions)
                    return false;
                else
                    throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.ProgrammerException(
                        string.Format(CultureInfo.CurrentCulture, "The options cannot be parsed out of the input hash '{0}'", ecHash)));
                }
            parsedOptions.UseDescriptionFields = (options & 0x0001) == 0x0001;
            parsedOptions.UseIsReadOnlyFields = (options & 0x0002) == 0x0002;
            parsedOptions.CustomAttributes.IncludeUnits = (options & 0x0004) == 0x0004;
            parsedOptions.CustomAttributes.IncludeAllAttributes = (options & 0x0008) == 0x0008;
            // Bit 16 is checked before bit 32. If neither bit is set, HashType keeps its current
            // value instead of being reset.
            if ((options & 0x0010) == 0x0010)
                parsedOptions.HashType = ECHashType.ExactMatchHash;
            else
                if ((options & 0x0020) == 0x0020)
                parsedOptions.HashType = ECHashType.DataCompatibleHash;
            return true;
            }
        public bool UseDescriptionFields { get { return m_useDescriptionFields; } set { m_useDescriptionFields = value;} }
        public bool UseIsReadOnlyFields { get { return m_useReadOnlyFields; } set { m_useReadOnlyFields = value; } }
        public ECHashCustomAttributeOptions CustomAttributes { get { return m_useCustomAttributes; } set { m_useCustomAttributes = value; } }
        public ECHashType HashType { get { return m_hashType; } set { m_hashType = value; } }
        /// <summary>
        /// Creates a 4 character code that represents the current state of the options.
        /// The first 3 characters indicate the option states as hex values of a 32 bit field.
        /// The last character is a delimiter 'o' to indicate that this is the options section of the string.
        /// </summary>
        internal string OptionsString()
            {
            // The largest possible sum, 63, still fits in the three digits of X3, so the code
            // always has the fixed width that the parser expects.
            UInt32 options = 0;
            if (this.UseDescriptionFields) options += 1;
            if (this.UseIsReadOnlyFields) options += 2;
            // Reads through the IncludeUnits getter, so bit 4 is set whenever IncludeAllAttributes
            // is on, even if units were switched off.
            if (this.CustomAttributes.IncludeUnits) options += 4;
            if (this.CustomAttributes.IncludeAllAttributes) options += 8;
            if (this.HashType == ECHashType.ExactMatchHash) options += 16;
            if (this.HashType == ECHashType.DataCompatibleHash) options += 32;
            string hexOptions = options.ToString("X3", CultureInfo.InvariantCulture);
             
            // The trailing 'o' closes the options part and gives a four-character code such as
            // "006o".
            return hexOptions + "o";
            }
        /// <summary>
        /// Given an ecHash, parse out the options that make up the hash string.
        /// </summary>
        /// <param name="ecHash">String that was created by Hash Calculator.</param>
        /// <param name="ecHashOptions">out value that will be returned with the options that made up the input Hash.</param>
        /// <returns>True: if parsing succeeded, False if the ecHash could not be parsed for whatever reason.</returns>
        public static bool TryGetOptionsFromHash(string ecHash, out ECHashCalculatorOptions ecHashOptions)
            {
            // The out value is given a default instance first, so callers get a usable object even
            // when the method returns false.
            ecHashOptions = new ECHashCalculatorOptions();
            if (string.IsNullOrEmpty(ecHash))
                return false;
            return ParseOptionsFromHashString(ecHash, true, ecHashOptions);
            }
        }
    public class ECHashCustomAttributeOptions
        {
        private bool m_includeAllAttributes = false;

        private bool m_includeUnitAttributes = true;

        /// <summary>
        /// The getter ORs in IncludeAllAttributes, so setting IncludeUnits to false has no effect
        /// while IncludeAllAttributes is true.
        /// </summary>
        public bool IncludeUnits { get { return m_includeUnitAttributes || IncludeAllAttributes; } set { m_includeUnitAttributes = value; } }

        public bool IncludeAllAttributes { get { return m_includeAllAttributes; } set { m_includeAllAttributes = value; } }
        }
    }
