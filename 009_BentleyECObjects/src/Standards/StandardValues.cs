/*
 * Wraps custom attributes on ECSchema items in typed objects, converting both ways between a typed
 * specification and its ECCustomAttribute instance. CalculatedECPropertySpecification holds an
 * ECExpression and its options. When it is attached to a property, either by populating from an
 * instance or by writing one, it scans the expression with a regex to find the properties it
 * reads. It then links any of those that are calculated themselves to their own specifications,
 * and rejects self-references, cycles and parser patterns that write back to the target. Both
 * attach paths must build the required-property list before validating, because validation walks
 * that list. The label and Global Id specifications store a single property name, which must exist
 * on the holding class. Static constructors hook removal so cached evaluators and label strategies
 * are dropped.
 */
namespace Bentley.ECObjects.Standards
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Diagnostics;
    using System.Text.RegularExpressions;

    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.Expressions;
    using Bentley.Exceptions;

	/// <summary>
    /// Specifies that a Property on an ECClass will behave as a Calculated Property
    /// </summary>
    public class CalculatedECPropertySpecification : EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>
    {
        #region Static Members

        /// <summary>
        /// Captures the word characters after a literal "this." in group 1; for "this.Length * 2"
        /// the capture is "Length".
        /// </summary>
        private static Regex s_propertyNameMatcher =
            new Regex("this\\.(\\w+)", RegexOptions.Compiled);
        /// <summary>
        /// Matches the opening "(?&lt;Name&gt;" of a named group and captures Name in group 1;
        /// ParserProperties uses it so "(?&lt;Width&gt;\d+)x(?&lt;Height&gt;\d+)" yields Width and
        /// Height.
        /// </summary>
        private static Regex s_parserPropertyMatcher =
            new Regex("\\(\\?\\<(\\w+)\\>", RegexOptions.Compiled);

        #endregion

        #region Private Members

        private string m_ecExpression;
        private string m_parserRegularExpression;
        private string m_failureValue;
        private bool m_isDefaultValueOnly;
        private bool m_useLastValidValueOnFailure;
        private string[] m_requiredSymbolSets;
        /// <summary>
        /// Filled only by GetRequiredProperties when the specification is attached to a property; a
        /// specification built by a constructor keeps null here until then, so RequiredProperties
        /// returns null for it.
        /// </summary>
        private IEnumerable<CalculatedECPropertyRequiredPropertyAccessor> m_requiredProperties;
        /// <summary>
        /// Compiled parser pattern built in ValidateParserRegularExpression; stays null whenever
        /// the parser expression is null or empty.
        /// </summary>
        private Regex m_parserRegex;

        /// <summary>
        /// Used only to name the custom attribute class in error text.
        /// </summary>
        private static string CAClassName_CalculatedECPropertySpecification = typeof(CalculatedECPropertySpecification).Name;
        /// <summary>
        /// These names must match the property names of the ECCustomAttribute class, since both
        /// reading and writing index the instance by them.
        /// </summary>
        private static string PropertyName_ECExpression = "ECExpression";
        private static string PropertyName_FailureValue = "FailureValue";
        private static string PropertyName_ParserRegularExpression = "ParserRegularExpression";
        private static string PropertyName_RequiredSymbolSets = "RequiredSymbolSets";
        private static string PropertyName_IsDefaultValueOnly = "IsDefaultValueOnly";
        private static string PropertyName_UseLastValidValueOnFailure = "UseLastValidValueOnFailure";

        #endregion

        #region Constructors

        /// <summary>
        /// Shared by the public constructor and both factories; the two flags pick the mode, and
        /// only the expression itself is mandatory.
        /// </summary>
        private CalculatedECPropertySpecification (string ecExpression, 
            string failureValueAsString, 
            string parserRegularExpression,
            bool isDefaultValueOnly,
            bool useLastValidValueOnFailure,
            params string[] requiredSymbolSets)
        {
            if (null == ecExpression)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecExpression"));
            }
            m_ecExpression = ecExpression;
            m_failureValue = failureValueAsString;
            m_parserRegularExpression = parserRegularExpression;
            m_isDefaultValueOnly = isDefaultValueOnly;
            m_requiredSymbolSets = requiredSymbolSets;
            m_useLastValidValueOnFailure = useLastValidValueOnFailure;
            // Must run after the fields are assigned, because the check tests
            // m_parserRegularExpression and compiles from the ParserRegularExpression property,
            // not from the argument.
            ValidateParserRegularExpression(parserRegularExpression);
        }

        /// <summary>
        /// Creates a specification whose CalculatedECProperty is evaluated from the given ECExpression.
        /// </summary>
        /// <param name="ecExpression">The ECExpression to use to evaluate the CalculatedECProperty
        /// </param>
        /// <param name="failureValueAsString">The string value to use if the ecExpression fails to evaluate.
        /// </param>
        /// <param name="parserRegularExpression">An optional Regular Expression that must contain at least one
        /// named group of the form (?&lt;NameOfProperty&gt;expression). Use null or empty for none.
        /// </param>
        /// <param name="requiredSymbolSets">The names of symbol sets that the ECExpression uses in its
        /// evaluation.
        /// </param>
        public CalculatedECPropertySpecification(string ecExpression,
            string failureValueAsString,
            string parserRegularExpression,
            params string[] requiredSymbolSets)
            : this(ecExpression, failureValueAsString, parserRegularExpression, false,
            false, requiredSymbolSets)
        {
        }

        /// <summary>
        /// Creates a specification whose CalculatedECProperty uses the ECExpression only as its default value
        /// </summary>
        /// <param name="ecExpression">The ECExpression to use to evaluate the CalculatedECProperty
        /// </param>
        /// <param name="failureValueAsString">The string value to use if the ecExpression fails to evaluate. 
        /// </param>
        /// <param name="requiredSymbolSets">The names of symbol sets that the ECExpression uses in its
        /// evaluation.
        /// </param>
        public static CalculatedECPropertySpecification CreateDefaultValueSpecification(string ecExpression,
            string failureValueAsString,
            params string[] requiredSymbolSets)
        {
            // A default-value specification never has a parser pattern, so null is passed and no
            // regex is compiled.
            return new CalculatedECPropertySpecification(ecExpression, failureValueAsString,
                null, true, false, requiredSymbolSets);
        }
        
        /// <summary>
        /// Creates a specification whose CalculatedECProperty uses its last valid value when an evaluation fails
        /// </summary>
        /// <param name="ecExpression">The ECExpression to use to evaluate the CalculatedECProperty
        /// </param>
        /// <param name="failureValue">The string value to use if the ecExpression fails to evaluate.
        /// </param>
        /// <param name="requiredSymbolSets">The names of symbol sets that the ECExpression uses in its
        /// evaluation.
        /// </param>
        public static CalculatedECPropertySpecification CreateUseLastValidValueOnFailureSpecification(string ecExpression,
            string failureValue,
            params string[] requiredSymbolSets)
        {
            // Same as the default-value factory except for the flags: IsDefaultValueOnly is false
            // and UseLastValidValueOnFailure is true.
            return new CalculatedECPropertySpecification(ecExpression, failureValue,
               null, false, true, requiredSymbolSets);
        }

        /// <summary>
        /// Parameterless constructor, used when the specification is populated from an ECCustomAttribute instance.
        /// </summary>
        public CalculatedECPropertySpecification()
        {

        }

        /// <summary>
        /// Removal handler; it drops any cached evaluator for the property so a later evaluation
        /// cannot use the removed specification. The spec argument is ignored.
        /// </summary>
        private static void RefreshEvaluator(IECProperty property, CalculatedECPropertySpecification spec)
        {
            CalculatedECPropertyEvaluator.RemoveFrom(property);
        }

        static CalculatedECPropertySpecification()
        {
            // Registered in the static constructor, which the runtime runs once before the type is
            // first used.
            CalculatedECPropertySpecification.Removed+=new RemovedHandler(RefreshEvaluator);
        }
        #endregion Constructors

        /// <summary>
        /// Call this method to validate the syntax of the expression and its property references
        /// </summary>
        public static bool ValidateExpressionSyntax(string expression,IECProperty propertyToApplyTo,out string errorMessage)
        {
            // Stays null on success; on failure it holds the message from whichever stage rejected
            // the expression.
            errorMessage = null;
            // The evaluator is only used to parse here, so no instance or symbol set is needed;
            // property references are checked only once parsing succeeds.
            ECEvaluator expressionEvaluator = new ECEvaluator(null);
            if (!expressionEvaluator.TryParseValueExpression(expression, ref errorMessage))
            {
                return false;
            }
            // Checks only that every this.X and GetRelatedInstance(...) reference resolves to a
            // property; self-reference and cycle checks happen only when the attribute is
            // attached.
            return ValidateRequiredProperties(expression, propertyToApplyTo, ref errorMessage);
        }

        #region Implementation of abstract members of parent class EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>

        /// <summary>
        /// Steps in order: clear the property's cached evaluator, write this specification into the
        /// instance, then build m_requiredProperties, then validate. ValidateAgainstProperty
        /// iterates that list, so it cannot run first.
        /// </summary>
        protected override void SetValueOfECCustomAttribute(IECProperty property, IECInstance calculatedECPropertySpecification)
        {
            CalculatedECPropertyEvaluator.RemoveFrom(property);

            SetValueOfECCustomAttribute(calculatedECPropertySpecification);

            m_requiredProperties = GetRequiredProperties(property);
            ValidateAgainstProperty(property);
        }

        /// <summary>
        /// Writes each field to the instance; null strings become null property values rather than
        /// empty strings.
        /// </summary>
        protected override void SetValueOfECCustomAttribute(IECInstance calculatedECPropertySpecification)
        {
            // No checks necessary, direct set
            calculatedECPropertySpecification[PropertyName_ECExpression].StringValue = this.ECExpression;

            if (this.FailureValue != null)
            {
                calculatedECPropertySpecification[PropertyName_FailureValue].StringValue = this.FailureValue;
            }
            else
            {
                calculatedECPropertySpecification[PropertyName_FailureValue].SetToNull();
            }

            if (this.ParserRegularExpression != null)
            {
                calculatedECPropertySpecification[PropertyName_ParserRegularExpression].StringValue = this.ParserRegularExpression;
            }
            else
            {
                calculatedECPropertySpecification[PropertyName_ParserRegularExpression].SetToNull();
            }

            calculatedECPropertySpecification[PropertyName_IsDefaultValueOnly].NativeValue = this.IsDefaultValueOnly;
            calculatedECPropertySpecification[PropertyName_UseLastValidValueOnFailure].NativeValue = this.UseLastValidValueOnFailure;

            IECArrayValue requiredSymbolSetsArray = (IECArrayValue)calculatedECPropertySpecification[PropertyName_RequiredSymbolSets];
            // Clearing first makes a repeated write replace the old entries instead of appending;
            // a null RequiredSymbolSets leaves the array empty.
            requiredSymbolSetsArray.Clear();
            if (this.RequiredSymbolSets != null)
            {
                foreach (string symbolSet in this.RequiredSymbolSets)
                {
                    IECPropertyValue arrayValue =
                        ((IECArrayValue)calculatedECPropertySpecification[PropertyName_RequiredSymbolSets]).Add();
                    arrayValue.StringValue = symbolSet;
                }
            }
        }

        /// <summary>
        /// Validates starting from this specification; the recursive helper takes the specification
        /// as an argument so it can descend into linked ones.
        /// </summary>
        private void ValidateAgainstProperty(IECProperty property)
        {
            ValidateAgainstPropertyRequiredFields(this, property);
        }

        /// <summary>
        /// Throws on a direct self-reference, on a two-step cycle, and on deeper cycles through
        /// linked specifications. Example: applying "this.B + 1" to A, where B is calculated from
        /// "this.A * 2", fails at the circular check because B's expression reads A.
        /// </summary>
        private void ValidateAgainstPropertyRequiredFields(CalculatedECPropertySpecification calculatedECPropertySpecification, IECProperty property)
        {
            // The collection must already be filled, which both attach paths do before calling; on
            // recursion this is the linked specification's own list.
            foreach (CalculatedECPropertyRequiredPropertyAccessor requiredPropertyAccessor in
                calculatedECPropertySpecification.RequiredPropertyCollection)
            {
                // The expression reads the same property it is meant to calculate.
                if (property == requiredPropertyAccessor.Property)
                {
                    throw ThrowingPolicy.Apply(new CalculatedECPropertyException(
                        "A CalculatedECPropertySpecification with ECExpression of \"" + ECExpression +
                        "\" cannot be applied to the ECProperty \"" + property.Name +
                        "\" because it is dependent on that ECProperty."));
                }
                // When the referenced property is itself calculated, its expression is parsed
                // again against that property to find what it reads directly.
                if (ExistsOn(requiredPropertyAccessor.Property))
                {
                    IEnumerable<CalculatedECPropertyRequiredPropertyAccessor> requiredPropertyAccessors =
                        GetRequiredProperties(requiredPropertyAccessor.Property,
                        Get(requiredPropertyAccessor.Property).ECExpression);
                    foreach (CalculatedECPropertyRequiredPropertyAccessor subRequiredPropertyAccessor in
                        requiredPropertyAccessors)
                    {
                        if (subRequiredPropertyAccessor.Property.Equals(property))
                        {
                            throw ThrowingPolicy.Apply(new CalculatedECPropertyException(
                                "A CalculatedECPropertySpecification with ECExpression of \"" + ECExpression +
                                "\" cannot be applied to the ECProperty \"" + property.Name +
                                "\" because it it will create a circular dependency with another ECProperty."));
                        }
                    }
                    // Set by GetRequiredProperties only when the referenced specification has its
                    // own list. Recursing through these links catches chains longer than two, such
                    // as A reading B, B reading C and C reading A.
                    if (requiredPropertyAccessor.CalculatedPropertyRequirements != null)
                    {
                        ValidateAgainstPropertyRequiredFields(requiredPropertyAccessor.CalculatedPropertyRequirements, property);
                    }
                }
            }

            // Every named group in the parser pattern names a property the parser writes to, so
            // the target property must not be one of them.
            string[] parserProperties = calculatedECPropertySpecification.ParserProperties;
            foreach (string parserProperty in parserProperties)
            {
                if (property.Name == parserProperty)
                {
                    throw ThrowingPolicy.Apply(new CalculatedECPropertyException(
                        "A CalculatedECPropertySpecification with ParserRegularExpression of \"" + ParserRegularExpression +
                        "\" cannot be applied to the ECProperty \"" + property.Name +
                        "\" because the regular expression refers to that ECProperty."));
                }
            }
        }

        /// <summary>
        /// Reads the instance into the fields, with ECExpression mandatory and the rest optional.
        /// After the parser check it follows the same order as the write path: build required
        /// properties, then validate.
        /// </summary>
        protected override void PopulateFromECCustomAttribute(IECProperty property, IECInstance calculatedECPropertySpecification)
        {
            IECPropertyValue ecExpressionValue = calculatedECPropertySpecification.GetPropertyValue(PropertyName_ECExpression);
            if ((ecExpressionValue == null) || ecExpressionValue.IsNull)
            {
                throw ThrowingPolicy.Apply(new ECObjectsException.InvalidCustomAttribute("The " + CAClassName_CalculatedECPropertySpecification + " ECCustomAttribute must have a non-null value for its " + PropertyName_ECExpression + " property."));
            }
            m_ecExpression = ecExpressionValue.StringValue;
            m_failureValue = SafelyGetValue(calculatedECPropertySpecification, PropertyName_FailureValue);
            m_parserRegularExpression = SafelyGetValue(calculatedECPropertySpecification, PropertyName_ParserRegularExpression);
            // SafelyGetValue returns null for a missing or null flag, and Convert.ToBoolean on a
            // null string gives false, so absent flags mean false. Text other than "True" or
            // "False" (any case) throws FormatException.
            m_isDefaultValueOnly = Convert.ToBoolean(SafelyGetValue(calculatedECPropertySpecification, PropertyName_IsDefaultValueOnly));
            m_useLastValidValueOnFailure = Convert.ToBoolean(SafelyGetValue(calculatedECPropertySpecification, PropertyName_UseLastValidValueOnFailure));

            // Null when the array is missing, null or empty.
            m_requiredSymbolSets = GetRequiredSymbolSets(calculatedECPropertySpecification);

            // Runs after m_parserRegularExpression is set, because the check reads the field.
            ValidateParserRegularExpression(m_parserRegularExpression);

            m_requiredProperties = GetRequiredProperties(property);
            ValidateAgainstProperty(property);
        }

        /// <summary>
        /// Returns null both when the instance lacks the property and when its value is null, so
        /// optional properties never throw here.
        /// </summary>
        private static string SafelyGetValue(IECInstance calculatedECPropertySpecification, string propertyName)
        {
            IECPropertyValue propValue = calculatedECPropertySpecification.GetPropertyValue(propertyName);
            if ((propValue != null) && (!propValue.IsNull))
            {
                return propValue.StringValue;
            }
            return null;
        }

        /// <summary>
        /// Does nothing for a null or empty pattern. Otherwise it compiles the pattern and requires
        /// at least one named group, throwing ProgrammerException on a bad pattern or one with no
        /// named group.
        /// </summary>
        private void ValidateParserRegularExpression(string parserRegularExpression)
        {
            if (string.IsNullOrEmpty(m_parserRegularExpression))
            {
                return;
            }

            try
            {
                // With ECMAScript, \w and \d match ASCII only; that option may be combined only
                // with IgnoreCase, Multiline and Compiled.
                m_parserRegex = new Regex(ParserRegularExpression, RegexOptions.Compiled | RegexOptions.ECMAScript );
            }
            catch (Exception ex)
            {
                // The original parse error goes to HandlingPolicy and is then kept as the inner
                // exception of the thrown ProgrammerException.
                HandlingPolicy.Apply(ex);
                throw ThrowingPolicy.Apply(
                    new ProgrammerException("The given Regular Expression \"" +
                        parserRegularExpression +
                        "\" was not valid.", ex)
                    );
            }

            // GetGroupNames lists numbered groups as digit strings, always including "0" for the
            // whole match, and named groups by name. For "(\d+)-(?<this>\w+)" it returns "0", "1"
            // and "this", so the loop finds "this".
            bool foundName = false;
            foreach (string groupName in m_parserRegex.GetGroupNames())
            {
                if (!Char.IsDigit(groupName[0]))
                {
                    foundName = true;
                    break;
                }
            }

            // A pattern with only unnamed groups, such as "(\d+)", ends up here.
            if (!foundName)
            {
                throw ThrowingPolicy.Apply(
                    new ProgrammerException("The ParserRegularExpression \"" +
                        parserRegularExpression +
                        "\"must contain at least one named group of the form (?<NameOfProperty>expression)." +
                        "  NameOfProperty can also be \"this\" to set the internal cached value of the CalculatedECProperty." +
                        "  Otherwise, use a null or empty ParserRegularExpression.")
                   );
            }
        }

        #endregion

        #region Public Methods and Constructors

        public string ECExpression
        {
            [DebuggerStepThrough]
            get
            {
                return m_ecExpression;
            }
        }

        public string ParserRegularExpression
        {
            [DebuggerStepThrough]
            get
            {
                return m_parserRegularExpression;
            }
        }

        /// <summary>
        /// Null when there is no parser expression, so callers must check before matching.
        /// </summary>
        public Regex ParserRegex
        {
            [DebuggerStepThrough]
            get
            {
                return m_parserRegex;
            }
        }

        public string FailureValue
        {
            [DebuggerStepThrough]
            get
            {
                return m_failureValue;
            }
        }

        public bool IsDefaultValueOnly
        {
            [DebuggerStepThrough]
            get
            {
                return m_isDefaultValueOnly;
            }
        }

        public bool UseLastValidValueOnFailure
        {
            [DebuggerStepThrough]
            get
            {
                return m_useLastValidValueOnFailure;
            }
        }

        /// <summary>
        /// Gets a dictionary of the properties this calculated property needs to actually do its calculation.  
        /// The dictionary is keyed by IECProperty and holds the matching CalculatedECPropertyRequiredPropertyAccessor
        /// </summary>
        public IDictionary<IECProperty, CalculatedECPropertyRequiredPropertyAccessor> RequiredProperties
        {
            // Builds a new dictionary on each call. If two accessors reach the same property
            // through different related-class paths, only the first is kept. Returns null before
            // the specification is attached.
            get
            {
                if (RequiredPropertyCollection == null)
                {
                    return null;
                }
                Dictionary<IECProperty, CalculatedECPropertyRequiredPropertyAccessor> requiredProperties =
                    new Dictionary<IECProperty, CalculatedECPropertyRequiredPropertyAccessor>();
                foreach (CalculatedECPropertyRequiredPropertyAccessor requiredProperty in RequiredPropertyCollection)
                {
                    if (!requiredProperties.ContainsKey(requiredProperty.Property))
                    {
                        requiredProperties.Add(requiredProperty.Property, requiredProperty);
                    }
                }
                return requiredProperties;
            }
        }

        /// <summary>
        /// Gets a collection of the properties this calculated property needs to actually do its calculation.
        /// </summary>
        public IEnumerable<CalculatedECPropertyRequiredPropertyAccessor> RequiredPropertyCollection
        {
            get
            {
                return m_requiredProperties;
            }
        }

        /// <summary>
        /// Gets the name(s) of the symbol set(s) this calculated property needs in order to find the symbols for its ECExpression calculation.
        /// </summary>
        public string[] RequiredSymbolSets
        {
            [DebuggerStepThrough]
            get
            {
                return m_requiredSymbolSets;
            }
        }

        /// <summary>
        /// Reads the RequiredSymbolSets array of the ECCustomAttribute instance; returns null when it is null or empty.
        /// </summary>
        private static string[] GetRequiredSymbolSets(IECInstance calculatedECPropertySpecification)
        {
            IECPropertyValue requiredSymbolSetValue = calculatedECPropertySpecification.GetPropertyValue(PropertyName_RequiredSymbolSets);
            if ((requiredSymbolSetValue == null) || (requiredSymbolSetValue.IsNull))
            {
                return null;
            }
            // The schema defines this property as an array, so the cast result is used without a
            // null check.
            IECArrayValue requiredSymbolSets = requiredSymbolSetValue as IECArrayValue;
            if (requiredSymbolSets.Count == 0)
            {
                return null;
            }
            // Copies element values by index into a plain array.
            string[] symbolSetsArray = new string[requiredSymbolSets.Count];
            for (int i = 0; i < requiredSymbolSets.Count; i++)
            {
                symbolSetsArray[i] = requiredSymbolSets[i].StringValue;
            }
            return symbolSetsArray;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Turns the exception from TryGetRequiredProperties into text, adding the inner message on
        /// a new line so that, for example, the PropertyNotFound detail follows the "Unable to
        /// validate" line.
        /// </summary>
        private static bool ValidateRequiredProperties(string expression, IECProperty propertyToApplyTo, ref string errorMessage)
        {
            IEnumerable<CalculatedECPropertyRequiredPropertyAccessor> requiredProperties;
            Exception ex;
            bool result = TryGetRequiredProperties(expression,propertyToApplyTo,out requiredProperties,out ex);
            if (!result && ex != null)
            {
                errorMessage = ex.Message;
                if (null != ex.InnerException)
                {
                    errorMessage = errorMessage + "\n" + ex.InnerException.Message;
                }
            }
            return result;
        }

        /// <summary>
        /// Scans the expression for property reads and resolves each one to an IECProperty,
        /// collecting accessors in the order found. On the first reference that cannot be resolved
        /// it returns false with the exception set. An expression with no references gives an empty
        /// list and true.
        /// </summary>
        private static bool TryGetRequiredProperties(string expression,
            IECProperty propertyToApplyTo, 
            out IEnumerable<CalculatedECPropertyRequiredPropertyAccessor> requiredProperties,
            out Exception exception)
        {
            requiredProperties = new List<CalculatedECPropertyRequiredPropertyAccessor>();
            List<CalculatedECPropertyRequiredPropertyAccessor> requiredPropertiesList = requiredProperties as List<CalculatedECPropertyRequiredPropertyAccessor>;
            exception = null;
            // Owner form: "this", any spacing, one character, then a name. The atomic group
            // together with (?!\() rejects method calls, because the name cannot backtrack to a
            // shorter prefix. "this.Width" captures Width, while "this.Foo()" and "this.Foo ()"
            // give no match.
            string ownerAccessorRegex = "\\bthis\\s*.\\s*(?>(?<PropertyAccessor>\\w+)\\s*)(?!\\()";
            // Related form: one or more ".GetRelatedInstance("S")." segments, each adding a
            // capture to RelatedSpecifier, with an optional ",D" inside the quotes captured as
            // DefaultProperty, followed by the property name. ".GetRelatedInstance("S").Name"
            // gives RelatedSpecifier S and RelatedProperty Name.
            string relatedAccessorRegex = "\\s*\\.\\s*(GetRelatedInstance\\(\"(?<RelatedSpecifier>[^\",]+)(,(?<DefaultProperty>[^\"]+))*\"\\)\\s*\\.\\s*)+(?>(?<RelatedProperty>\\w+)\\s*)(?!\\()";
            // The two forms are joined as alternatives, so each match fills the groups of exactly
            // one of them.
            Regex propertyAccessorRegex = new Regex("(" + ownerAccessorRegex + ")|(" + relatedAccessorRegex + ")");

            Match match = propertyAccessorRegex.Match(expression);
            Group propertyAccessorGroup = match.Groups["PropertyAccessor"];
            Group relatedClassSpecifierGroup = match.Groups["RelatedSpecifier"];
            Group relatedPropertyGroup = match.Groups["RelatedProperty"];
            Group defaultPropertyGroup = match.Groups["DefaultProperty"];
            // After the last real match, NextMatch returns a failed match of length 0, which ends
            // the loop.
            while (match.Length > 0)
            {
                IECProperty ecProperty = null;
                IList<RelatedClassSpecifier> relatedClassSpecifiers = new List<RelatedClassSpecifier>();
                // An owner reference is resolved against the class that holds the target property;
                // an unknown name fails the whole scan.
                if (propertyAccessorGroup.Success)
                {
                    if ((ecProperty = propertyToApplyTo.ClassDefinition[propertyAccessorGroup.Value]) == null)
                    {
                        exception = new CalculatedECPropertyException(
                            string.Format(CultureInfo.CurrentCulture, "Unable to validate expression properties for {0}.", expression),
                            new ECObjectsException.PropertyNotFound(propertyToApplyTo.ClassDefinition, propertyAccessorGroup.Value));
                        return false;
                    }
                }
                else if (relatedClassSpecifierGroup.Success)
                {
                    RelatedClassSpecifier relatedClassSpecifier = null;
                    string relatedClassName = null;
                    // Each chained segment is parsed against the target property's schema. The
                    // last one that parses decides which class the property is looked up on, and
                    // every parsed segment is kept as the path.
                    foreach (Capture capture in relatedClassSpecifierGroup.Captures)
                    {
                        relatedClassName = capture.Value;
                        try
                        {
                            relatedClassSpecifier = new RelatedClassSpecifier(propertyToApplyTo.ClassDefinition.Schema, null, relatedClassName);
                            relatedClassSpecifiers.Add(relatedClassSpecifier);
                        }
                        catch (ECObjectsException ex)
                        {
                            // A segment that fails to parse is skipped only when this match
                            // captured a DefaultProperty; otherwise the scan fails.
                            if (!defaultPropertyGroup.Success)
                            {
                                exception = new CalculatedECPropertyException(
                                    string.Format(CultureInfo.CurrentCulture, "Unable to validate expression properties due to accessor string {0}.", relatedClassName),
                                    ex);
                                return false;
                            }
                        }
                    }
                    // Reached when every segment failed but was excused by a default property,
                    // leaving no class to look the property up on.
                    if (relatedClassSpecifier == null)
                    {
                        exception = new CalculatedECPropertyException(string.Format(CultureInfo.CurrentCulture, "Unable to validate related class specifier from string '{0}'.", relatedClassName));
                        return false;
                    }
                    // The class indexer yields null for an unknown property name, which fails the
                    // scan.
                    if ((ecProperty = relatedClassSpecifier.RelatedClass[relatedPropertyGroup.Value]) == null)
                    {
                        exception = new CalculatedECPropertyException(
                            string.Format(CultureInfo.CurrentCulture, "Unable to validate expression properties."),
                            new ECObjectsException.PropertyNotFound(relatedClassSpecifier.RelatedClass, relatedPropertyGroup.Value));
                        return false;
                    }
                }
                if (ecProperty != null)
                {
                    CalculatedECPropertyRequiredPropertyAccessor requiredProperty = new CalculatedECPropertyRequiredPropertyAccessor(ecProperty, relatedClassSpecifiers);
                    // Repeated references are dropped by the accessor's own equality, so the list
                    // keeps first-seen order.
                    if (!requiredPropertiesList.Contains(requiredProperty))
                    {
                        requiredPropertiesList.Add(requiredProperty);
                    }
                }
                // Groups belong to a single Match, so all four group references are refreshed from
                // the new match.
                match= match.NextMatch();
                propertyAccessorGroup = match.Groups["PropertyAccessor"];
                relatedClassSpecifierGroup = match.Groups["RelatedSpecifier"];
                relatedPropertyGroup = match.Groups["RelatedProperty"];
                defaultPropertyGroup = match.Groups["DefaultProperty"];
            }
            return true;
        }

        /// <summary>
        /// Gets the properties referred to by the given ECExpression and links each one that is itself
        /// a CalculatedECProperty to its own specification.
        /// </summary>
        private static IEnumerable<CalculatedECPropertyRequiredPropertyAccessor> GetRequiredProperties(IECProperty property, string ecExpression)
        {
            IEnumerable<CalculatedECPropertyRequiredPropertyAccessor> requiredProperties;
            Exception ex;
            // Throws the collected exception instead of returning false, so both attach paths stop
            // with that error.
            if (!TryGetRequiredProperties(ecExpression, property, out requiredProperties, out ex))
            {
                throw ThrowingPolicy.Apply(ex);
            }

            CalculatedECPropertySpecification requiredCalculatedPropertyRequirements;
            foreach (CalculatedECPropertyRequiredPropertyAccessor requiredPropertyAccessor in requiredProperties)
            {
                if (ExistsOn(requiredPropertyAccessor.Property))
                {
                    requiredCalculatedPropertyRequirements =
                        Get(requiredPropertyAccessor.Property);
                    // A link is made only when the referenced specification already has its own
                    // list, so a chain is followed only through specifications that are themselves
                    // attached.
                    if (requiredCalculatedPropertyRequirements.RequiredPropertyCollection != null)
                    {
                        requiredPropertyAccessor.CalculatedPropertyRequirements = requiredCalculatedPropertyRequirements;
                    }
                }
            }
            return requiredProperties;
        }

        /// <summary>
        /// Uses this specification's expression against the given property.
        /// </summary>
        private IEnumerable<CalculatedECPropertyRequiredPropertyAccessor> GetRequiredProperties(IECProperty property)
        {
            return GetRequiredProperties(property, ECExpression);
        }

        /// <summary>
        /// Returns an empty array rather than null so callers can loop over it directly; an empty
        /// pattern also yields no names.
        /// </summary>
        private string[] ParserProperties
        {
            get
            {
                if (null == this.ParserRegularExpression)
                {
                    return new string[]{};
                }
                return GetPropertyNamesByRegexMatching(s_parserPropertyMatcher, this.ParserRegularExpression);
            }
        }

        /// <summary>
        /// Collects group 1 of every match without repeats, in first-seen order;
        /// "(?&lt;A&gt;\d)(?&lt;A&gt;x)" gives just "A".
        /// </summary>
        private string[] GetPropertyNamesByRegexMatching( Regex matchingRegex, string input){
            MatchCollection matches = matchingRegex.Matches(input);
            List<string> parserProperties = new List<string>(matches.Count);
            foreach(Match match in matches){
                string parserProperty = match.Groups[1].Value;
                if(!parserProperties.Contains(parserProperty)){
                    parserProperties.Add(parserProperty);
                }
            }
            return parserProperties.ToArray();
        }
        #endregion
    }

    /// <summary>
    /// Represents an exception that extends EnvironmentalException and can be thrown to signify Environmental error conditions
    /// </summary>
    [Serializable]
    public class CalculatedECPropertyException : Bentley.Exceptions.EnvironmentalException
    {
        #region Public Constructors
        /// <summary>
        /// Constructs an instance of the CalculatedECPropertyException class
        /// </summary>
        public CalculatedECPropertyException() : base() { }
        /// <summary>
        /// Constructs an instance of the CalculatedECPropertyException class using a custom message
        /// </summary>
        /// <param name="message">Custom message</param>
        public CalculatedECPropertyException(string message) : base(message) { }
        /// <summary>
        /// Constructs an instance of the CalculatedECPropertyException class using a custom message and an inner exception
        /// </summary>
        /// <param name="message">Custom message</param>
        /// <param name="innerException">Inner exception</param>
        public CalculatedECPropertyException(string message, Exception innerException) : base(message, innerException) { }
        #endregion

        #region Protected Constructors
        /// <summary>
        /// Constructs an instance of the CalculatedECPropertyException class
        /// </summary>
        /// <param name="serializationInfo">SerializationInfo</param>
        /// <param name="streamingContext">StreamingContext</param>
        protected CalculatedECPropertyException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
        #endregion
    }

    /// <summary>
    /// Defines a specification that is an attribute significant in being used on ECClasses with ECInstanceLabels
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class SpecificationThatAffectsInstanceLabel<T> : EncapsulatedECCustomAttribute<IECClass, T>, ISinglePropertyBasedSpecification
        where T : EncapsulatedECCustomAttribute<IECClass, T>, new()
    {
        #region Private Members
        /// <summary>
        /// Set by the constructor or by populating from an instance; null for a default-constructed
        /// object until it is populated.
        /// </summary>
        private string m_propertyName;

        private static string PropertyName_PropertyName = "PropertyName";
        #endregion

        #region Public Constructors
        /// <summary>
        /// Null is checked first, so the IsNullOrEmpty test here catches only the empty string.
        /// </summary>
        protected SpecificationThatAffectsInstanceLabel(string propertyName)
        {
            if (null == propertyName)
            {
                throw ThrowingPolicy.Apply(new ProgrammerException(this.GetType().Name + " must have a non-null value for PropertyName"));
            }
            if (string.IsNullOrEmpty(propertyName))
            {
                throw ThrowingPolicy.Apply(new ProgrammerException(this.GetType().Name + " cannot have an empty PropertyName"));
            }
            m_propertyName = propertyName;
        }
        #endregion

        /// <summary>
        /// Because Extended Attributes are created as needed, this constructor is required so they can be easily created as needed.
        /// </summary>
        protected SpecificationThatAffectsInstanceLabel()
        {
        }

        /// <summary>
        /// Removal handler; it refreshes the class's cached label strategy so the removed
        /// specification stops affecting labels. The spec argument is ignored.
        /// </summary>
        private static void RefreshInstanceLabel(IECClass ecClass, T spec)
        {
            InstanceLabel.RefreshCachedStrategy(ecClass);
        }

        /// <summary>
        /// A static constructor in a generic type runs once for each closed type, so each T gets
        /// its own handler registration.
        /// </summary>
        static SpecificationThatAffectsInstanceLabel()
        {
            SpecificationThatAffectsInstanceLabel<T>.Removed += new RemovedHandler(RefreshInstanceLabel);
        }

        #region Overridden Members from parent EncapsulatedECCustomAttribute<IECClass,T>

        /// <summary>
        /// The PropertyName value must be non-null and must name a property of the class. The field
        /// is assigned only after validation, so it keeps its old value when either check throws.
        /// </summary>
        protected override void PopulateFromECCustomAttribute(IECClass ecClass, IECInstance calculatedECPropertySpecification)
        {
            IECPropertyValue propertyNameValue = calculatedECPropertySpecification.GetPropertyValue(PropertyName_PropertyName);
            if ((propertyNameValue == null) || propertyNameValue.IsNull)
            {
                throw ThrowingPolicy.Apply(new ECObjectsException.InvalidCustomAttribute("The " + NameOfECCustomAttributeClass + " ECCustomAttribute must have a non-null value for its " + PropertyName_PropertyName + " property."));
            }
            string propertyName = propertyNameValue.StringValue;
            ValidatePropertyName(ecClass, propertyName);
            m_propertyName = propertyName; 
        }

        /// <summary>
        /// Validates before writing, then refreshes the cached label strategy so it uses the new
        /// property name.
        /// </summary>
        protected override void SetValueOfECCustomAttribute(IECClass customAttributeHolder, IECInstance customAttributeInstance)
        {
            ValidatePropertyName(customAttributeHolder, PropertyName);
            SetValueOfECCustomAttribute(customAttributeInstance);
            
            InstanceLabel.RefreshCachedStrategy(customAttributeHolder);
        }

        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
        {
            customAttributeInstance[PropertyName_PropertyName].StringValue = this.PropertyName;
        }
        #endregion

        #region Public Members of the SpecificationThatAffectsInstanceLabel class
        /// <summary>
        /// Gets the string name of the property on the ECClass to which the specification is being applied.
        /// </summary>
        public string PropertyName
        {
            [DebuggerStepThrough]
            get
            {
                return m_propertyName;
            }
        }
        #endregion

        /// <summary>
        /// The class indexer returning null means no property with that name exists on the class.
        /// </summary>
        private static void ValidatePropertyName(IECClass ecClass, string propertyName)
        {
            if (ecClass[propertyName] == null)
            {
                throw ThrowingPolicy.Apply(new ProgrammerException("The " + NameOfECCustomAttributeClass + "'s " + PropertyName_PropertyName + " of \"" + propertyName + "\" does not exist on the ECClass \"" + ecClass.Name + "\"."));
            }
        }
    }

    /// <summary>
    /// Defines the specification used to set the property that is used for Global Ids
    /// </summary>
    public class GlobalIdSpecification : EncapsulatedECCustomAttribute<IECClass, GlobalIdSpecification>, ISinglePropertyBasedSpecification
    {
        #region Private Members
        /// <summary>
        /// Set by the constructor or by populating from an instance; null for a default-constructed
        /// object until it is populated.
        /// </summary>
        private string m_propertyName;

        private static string PropertyName_PropertyName = "PropertyName";
        #endregion

        #region Public Constructors
        /// <summary>
        /// Null is checked first, so the second check rejects only the empty string.
        /// </summary>
        public GlobalIdSpecification(string propertyName)
        {
            if (null == propertyName)
            {
                throw ThrowingPolicy.Apply(new ProgrammerException(this.GetType().Name + " must have a non-null value for PropertyName"));
            }
            if (string.IsNullOrEmpty(propertyName))
            {
                throw ThrowingPolicy.Apply(new ProgrammerException(this.GetType().Name + " cannot have an empty PropertyName"));
            }
            m_propertyName = propertyName;
        }
        #endregion

        /// <summary>
        /// Because Extended Attributes are created as needed, this constructor is required so they can be easily created as needed.
        /// </summary>
        public GlobalIdSpecification()
        {

        }

        #region Overridden Members from parent EncapsulatedECCustomAttribute<IECClass,GlobalIdSpecification>

        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
        {
            customAttributeInstance[PropertyName_PropertyName].StringValue = this.PropertyName;
        }

        /// <summary>
        /// Validates the name against the holding class before writing. Unlike the label
        /// specifications, this path refreshes no cache.
        /// </summary>
        protected override void SetValueOfECCustomAttribute(IECClass customAttributeHolder, IECInstance customAttributeInstance)
        {
            ValidatePropertyName(customAttributeHolder, PropertyName);
            SetValueOfECCustomAttribute(customAttributeInstance);
        }

        /// <summary>
        /// Requires a non-null PropertyName that names a property of the holding class, and assigns
        /// the field only after both checks pass.
        /// </summary>
        protected override void PopulateFromECCustomAttribute(IECClass customAttributeHolder, IECInstance customAttributeInstance)
        {
            IECPropertyValue propertyNameValue = customAttributeInstance.GetPropertyValue(PropertyName_PropertyName);
            if ((propertyNameValue == null) || propertyNameValue.IsNull)
            {
                throw ThrowingPolicy.Apply(new ECObjectsException.InvalidCustomAttribute("The " + NameOfECCustomAttributeClass + " ECCustomAttribute must have a non-null value for its " + PropertyName_PropertyName + " property."));
            }
            string propertyName = propertyNameValue.StringValue;
            ValidatePropertyName(customAttributeHolder, propertyName);
            m_propertyName = propertyName;
        }
        #endregion

        #region Public Members of the GlobalIdSpecification class
        public string PropertyName
        {
            [DebuggerStepThrough]
            get
            {
                return m_propertyName;
            }
        }
        #endregion

        /// <summary>
        /// Same rule as the label specifications: the name must resolve through the class indexer.
        /// </summary>
        private static void ValidatePropertyName(IECClass ecClass, string propertyName)
        {
            if (ecClass[propertyName] == null)
            {
                throw ThrowingPolicy.Apply(new ProgrammerException("The " + NameOfECCustomAttributeClass + "'s " + PropertyName_PropertyName + " of \"" + propertyName + "\" does not exist on the ECClass \"" + ecClass.Name + "\"."));
            }
        }
    }
}
