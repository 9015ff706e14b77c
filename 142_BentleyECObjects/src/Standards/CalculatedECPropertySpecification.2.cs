using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Remoting;
using System.Text.RegularExpressions;
using System.Linq;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// An encapsulation of the ECCustomAttribute of the class <b>CalculatedECPropertySpecification</b>.
    /// </summary>
    /// <remarks>This class is used to get/set values on the set .NET custom attribute. When an instance of this class is created, the values of the .NET attribute made availble, thereafter, use public properties to get and set data. Once you have made changes to the object and you are ready to permanently apply them to the custom attribute, call the public ApplyChanges() method.  Without this call, no updates will be applied</remarks>
    public class CalculatedECPropertySpecification : EncapsulatedECCustomAttribute<Bentley.ECObjects.Schema.IECProperty, Bentley.ECObjects.Standards.CalculatedECPropertySpecification>
        {
        /// <summary>
        /// Matches "this.Name" references. Group 1 holds the bare property name, so "this.Length +
        /// this.Width" yields "Length" and "Width".
        /// </summary>
        private static Regex s_propertyNameMatcher = new Regex ("this\\.(\\w+)", RegexOptions.Compiled);
        /// <summary>
        /// Matches the opening of a named group such as "(?&lt;Length&gt;" in a parser pattern.
        /// Group 1 holds the name, which ValidateAgainstPropertyRequiredFields compares with the
        /// host property's name.
        /// </summary>
        private static Regex s_parserPropertyMatcher = new Regex (@"\(\?\<(\w+)\>", RegexOptions.Compiled);
        private string                                                          m_ecExpression;
        private string                                                          m_parserRegularExpression;
        private string                                                          m_failureValue;
        private bool m_isDefaultValueOnly;
        private string[] m_requiredSymbolSets;
        private IDictionary<Bentley.ECObjects.Schema.IECProperty, CalculatedECPropertyRequiredPropertyAccessor> m_requiredProperties;
        private Regex                                                           m_parserRegex;
        private static string CAClassName_CalculatedECPropertySpecification = typeof (CalculatedECPropertySpecification).Name;
        private static string PropertyName_ECExpression = "ECExpression";
        private static string PropertyName_FailureValue = "FailureValue";
        private static string PropertyName_ParserRegularExpression = "ParserRegularExpression";
        private static string PropertyName_RequiredSymbolSets = "RequiredSymbolSets";
        private static string PropertyName_IsDefaultValueOnly = "IsDefaultValueOnly";

        /// <summary>
        /// Shared by the public constructor and CreateDefaultValueSpecification. A null expression
        /// is rejected here. A null failure value, parser pattern or symbol set list is kept as
        /// null.
        /// </summary>
        private CalculatedECPropertySpecification (string ecExpression, string failureValueAsString, string parserRegularExpression, bool isDefaultValueOnly, params string[] requiredSymbolSets)
            {
            if (ecExpression == null)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecExpression"));
                }
            m_ecExpression = ecExpression;
            m_failureValue = failureValueAsString;
            m_parserRegularExpression = parserRegularExpression;
            m_isDefaultValueOnly = isDefaultValueOnly;
            m_requiredSymbolSets = requiredSymbolSets;
            // Runs after the fields are assigned, because validation reads
            // m_parserRegularExpression and ParserRegularExpression rather than its argument.
            ValidateParserRegularExpression (parserRegularExpression);
            }

        /// <summary>
        /// Initializes a new instance of the <b>CalculatedECPropertySpecification</b> class.
        /// </summary>
        /// <param name="ecExpression"></param>
        /// <param name="failureValueAsString"></param>
        /// <param name="parserRegularExpression"></param>
        /// <param name="requiredSymbolSets"></param>
        public CalculatedECPropertySpecification (string ecExpression, string failureValueAsString, string parserRegularExpression, params string[] requiredSymbolSets)
            : this (ecExpression, failureValueAsString, parserRegularExpression, false, requiredSymbolSets)
            {

            }

        /// <summary>
        /// Creates a new CalculatedECPropertySpecification designed for properties who only need their value calculated when they are set to valid values.
        /// </summary>
        /// <param name="ecExpression"></param>
        /// <param name="failureValueAsString"></param>
        /// <param name="requiredSymbolSets"></param>
        /// <returns></returns>
        public static CalculatedECPropertySpecification CreateDefaultValueSpecification (string ecExpression, string failureValueAsString, params string[] requiredSymbolSets)
            {
            // A default-value specification never carries a parser pattern, so ParserRegex stays
            // null for it.
            return new CalculatedECPropertySpecification (ecExpression, failureValueAsString, null, true, requiredSymbolSets);
            }

        /// <summary>
        /// Any removal of this attribute also drops the cached evaluator on that property, so a
        /// stale expression is not evaluated later.
        /// </summary>
        static CalculatedECPropertySpecification ()
            {
            Removed += RefreshEvaluator;
            }
        /// <summary>
        /// Initializes a new, default instance of the <b>CalculatedECPropertySpecification</b> class.
        /// </summary>
        public CalculatedECPropertySpecification ()
            {

            }

        private static void RefreshEvaluator (IECProperty property, CalculatedECPropertySpecification spec)
            {
            CalculatedECPropertyEvaluator.RemoveFrom (property);
            }

        /// <summary>
        /// Copies the data from this object to the ECCustomAttribute. 
        /// </summary>
        /// <param name="property">Assumed to be the holder of <b>calculatedECPropertySpecification</b>.</param>
        /// <param name="calculatedECPropertySpecification">The encapsulated custom attribute.</param>
        /// <remarks>This method is called by the ApplyChanges() method</remarks>
        protected override void SetValueOfECCustomAttribute (IECProperty property, IECInstance calculatedECPropertySpecification)
            {
            // The cached evaluator is dropped before the new values are written, so it cannot
            // outlive the old expression.
            CalculatedECPropertyEvaluator.RemoveFrom (property); // Reset cached evaluator instance
            SetValueOfECCustomAttribute ((IECInstance) calculatedECPropertySpecification);
            // Required properties are computed again from the new expression before validation,
            // because ValidateAgainstProperty walks this dictionary.
            m_requiredProperties = GetRequiredProperties (property);
            ValidateAgainstProperty(property);

            }

        /// <summary>
        /// Copies the data from this object to the ECCustomAttribute. 
        /// </summary>
        /// <param name="calculatedECPropertySpecification">The encapsulated custom attribute.</param>
        /// <remarks>This method is called by the ApplyChanges() method</remarks>
        protected override void SetValueOfECCustomAttribute (IECInstance calculatedECPropertySpecification)
            {
            ((IECInstance) calculatedECPropertySpecification)[PropertyName_ECExpression].StringValue = ECExpression;
            // A null failure or parser value is stored as an explicit null, so any value written
            // earlier is cleared rather than left in place.
            if (FailureValue != null)
                {
                ((IECInstance) calculatedECPropertySpecification)[PropertyName_FailureValue].StringValue = FailureValue;
                }
            else
                {
                ((IECInstance) calculatedECPropertySpecification)[PropertyName_FailureValue].SetToNull ();
                }
            if (ParserRegularExpression != null)
                {
                ((IECInstance) calculatedECPropertySpecification)[PropertyName_ParserRegularExpression].StringValue = ParserRegularExpression;
                }
            else
                {
                ((IECInstance) calculatedECPropertySpecification)[PropertyName_ParserRegularExpression].SetToNull ();
                }
            ((IECInstance) calculatedECPropertySpecification)[PropertyName_IsDefaultValueOnly].NativeValue = IsDefaultValueOnly;
            var requiredArray = (IECArrayValue) ((IECInstance) calculatedECPropertySpecification)[PropertyName_RequiredSymbolSets];
            // The array is emptied first, so a shorter or null list replaces the stored list
            // rather than merging with it.
            requiredArray.Clear();
            if (RequiredSymbolSets == null)
                {
                // A null list leaves the stored array empty. Reading it back through
                // GetRequiredSymbolSets yields null, not an empty array.
                return;
                }
            foreach (string symbolSet in RequiredSymbolSets)
                {
                IECPropertyValue addedElementValue = ((IECArrayValue) ((IECInstance) calculatedECPropertySpecification)[PropertyName_RequiredSymbolSets]).Add ();
                addedElementValue.StringValue = symbolSet;
                }
            }

        private void ValidateAgainstProperty (IECProperty property)
            {
            ValidateAgainstPropertyRequiredFields(this, property);
            }

        /// <summary>
        /// Rejects a specification that depends on the host property, either directly or through a
        /// chain of calculated properties. It also rejects a parser pattern whose named group has
        /// the host property's name. The method recurses into CalculatedPropertyRequirements, so a
        /// chain A→B→C that leads back to the host is caught at any depth.
        /// </summary>
        private void ValidateAgainstPropertyRequiredFields (CalculatedECPropertySpecification calculatedECPropertySpecification, IECProperty property)
            {
            foreach (CalculatedECPropertyRequiredPropertyAccessor requiredPropertyAccessor in calculatedECPropertySpecification.RequiredProperties.Values)
                {
                // Direct self-reference, for example an expression on Length that reads
                // this.Length.
                if (property == requiredPropertyAccessor.Property)
                    {
                    throw ThrowingPolicy.Apply (new CalculatedECPropertyException ("A CalculatedECPropertySpecification with ECExpression of \"" + this.ECExpression + "\" cannot be applied to the ECProperty \"" + property.Name + "\" because it is dependent on that ECProperty."));
                    }
                if (ExistsOn(requiredPropertyAccessor.Property))
                    {
                    // Gets the dependencies of the required property's own expression. If the host
                    // property appears among them, the two properties would compute each other.
                    IDictionary<IECProperty, CalculatedECPropertyRequiredPropertyAccessor> propertiesToCheck = GetRequiredProperties (requiredPropertyAccessor.Property, requiredPropertyAccessor.CalculatedPropertyRequirements.ECExpression);
                    if (propertiesToCheck.Count != 0)
                        {
                        if (propertiesToCheck.ContainsKey (property))
                            {
                            throw ThrowingPolicy.Apply (new CalculatedECPropertyException ("A CalculatedECPropertySpecification with ECExpression of \"" + this.ECExpression + "\" cannot be applied to the ECProperty \"" + property.Name + "\" because it it will create a circular dependency with another ECProperty."));
                            }
                        else
                            {
                            if (requiredPropertyAccessor.CalculatedPropertyRequirements != null)
                                {
                                ValidateAgainstPropertyRequiredFields (requiredPropertyAccessor.CalculatedPropertyRequirements, property);
                                }
                            }
                        }
                    }
                }
            // A parser group named after the host property would write the parsed value back into
            // the same property it parses.
            foreach (var parserReferencedProperty in calculatedECPropertySpecification.ParserProperties)
                {
                if (property.Name == parserReferencedProperty)
                    {
                    throw ThrowingPolicy.Apply(new CalculatedECPropertyException("A CalculatedECPropertySpecification with ParserRegularExpression of \"" + this.ParserRegularExpression + "\" cannot be applied to the ECProperty \"" + property.Name + "\" because the regular expression refers to that ECProperty."));
                    }
                }
            }

        /// <summary>
        /// Copies the data from the ECCustomAttribute to this object. 
        /// </summary>
        /// <param name="property">Assumed to be the holder of the given attribute.</param>
        /// <param name="calculatedECPropertySpecification">The custom attribute instance to copy the data from</param>
        protected override void PopulateFromECCustomAttribute (IECProperty property, IECInstance calculatedECPropertySpecification)
            {

            var ecExpressionProperty = ((IECInstance) calculatedECPropertySpecification).GetPropertyValue (PropertyName_ECExpression);
            // The expression is mandatory. The other fields fall back to null or false through
            // SafelyGetValue.
            if (ecExpressionProperty == null || ecExpressionProperty.IsNull)
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.InvalidCustomAttribute ("The " + CAClassName_CalculatedECPropertySpecification + " ECCustomAttribute must have a non-null value for its " + PropertyName_ECExpression + " property."));
                }

            m_ecExpression = ecExpressionProperty.StringValue;
            m_failureValue = SafelyGetValue (calculatedECPropertySpecification, PropertyName_FailureValue);
            m_parserRegularExpression = SafelyGetValue(calculatedECPropertySpecification, PropertyName_ParserRegularExpression);
            // A missing flag arrives as null, and Convert.ToBoolean turns null into false.
            m_isDefaultValueOnly = Convert.ToBoolean(SafelyGetValue(calculatedECPropertySpecification, PropertyName_IsDefaultValueOnly));
            m_requiredSymbolSets = GetRequiredSymbolSets (calculatedECPropertySpecification);


            // Validation runs in this order: pattern first, then dependency discovery, then cycle
            // checks. The cycle checks need the dependency dictionary.
            ValidateParserRegularExpression(m_parserRegularExpression);
            m_requiredProperties = GetRequiredProperties (property);
            ValidateAgainstProperty(property);
            }

        /// <summary>
        /// Returns null for an absent or null value, so optional fields need no per-field null
        /// checks.
        /// </summary>
        private static string SafelyGetValue(IECInstance calculatedECPropertySpecification, string propertyName)
            {
            IECPropertyValue value = ((IECInstance) calculatedECPropertySpecification).GetPropertyValue (propertyName);
            if (value != null && !value.IsNull)
                return value.StringValue;

            return null;
            }

        private void ValidateParserRegularExpression (string parserRegularExpression)
            {
            // The check uses the field, not the argument. Both constructors and
            // PopulateFromECCustomAttribute assign the field first, so the two are equal. A null
            // or empty pattern means no parser, and m_parserRegex stays unassigned.
            if (String.IsNullOrEmpty(m_parserRegularExpression))
                return;

            try
                {
                // ECMAScript mode limits the pattern syntax. Any construction error is rethrown as
                // a ProgrammerException that quotes the pattern.
                m_parserRegex = new Regex(ParserRegularExpression, RegexOptions.Compiled | RegexOptions.ECMAScript);
                }
            catch (Exception ex)
                {
                HandlingPolicy.Apply(ex);
                throw ThrowingPolicy.Apply(new ProgrammerException("The given Regular Expression \"" + parserRegularExpression + "\" was not valid.",ex));
                }

            bool matched = false;
            // .NET reports unnamed groups under numeric names such as "0". A name that does not
            // start with a digit proves that at least one named group exists.
            foreach (var groupName in m_parserRegex.GetGroupNames())
                {
                if (!Char.IsDigit(groupName[0]))
                    {
                    matched = true;
                    break;
                    }
                }

            if(!matched)
                {
                throw ThrowingPolicy.Apply(new ProgrammerException("The ParserRegularExpression \"" + parserRegularExpression + "\"must contain at least one named group of the form (?<NameOfProperty>expression).  NameOfProperty can also be \"this\" to set the internal cached value of the CalculatedECProperty.  Otherwise, use a null or empty ParserRegularExpression."));
                }
            }

        /// <summary>
        /// Gets the ECExpression that represents the value of the encapsulated CalculatedECPropertySpecification.
        /// </summary>
        public String ECExpression
            {
            [DebuggerStepThrough]
            get
                {
                return m_ecExpression;
                }
            }

        /// <summary>
        /// Gets the stringified RegularExpression that represents the value of the encapsulated CalculatedECPropertySpecification.
        /// </summary>
        public String ParserRegularExpression
            {
            [DebuggerStepThrough]
            get
                {
                return m_parserRegularExpression;
                }
            }

        /// <summary>
        /// Gets the Regex object that represents the parsed value of the encapsulated CalculatedECPropertySpecification.
        /// </summary>
        public Regex ParserRegex
            {
            [DebuggerStepThrough]
            get
                {
                return m_parserRegex;
                }
            }

        /// <summary>
        /// Gets the value that should be used when the ECExpression cannot provide a successful value, such as an InvalidCastException.
        /// </summary>
        public string FailureValue
            {
            [DebuggerStepThrough]
            get
                {
                return m_failureValue;
                }
            }

        /// <summary>
        /// Gets whether or not this specification is only to be used for use in setting a CalculatedPropertySpecification only when the
        /// property is set and not left null
        /// </summary>
        public bool IsDefaultValueOnly
            {
            [DebuggerStepThrough]
            get
                {
                return m_isDefaultValueOnly;
                }
            }

        /// <summary>
        /// Gets the properties referenced by the ECExpression, each with the accessor used to reach it.
        /// </summary>
        public IDictionary<Bentley.ECObjects.Schema.IECProperty, CalculatedECPropertyRequiredPropertyAccessor> RequiredProperties
            {
            get
                {
                return m_requiredProperties;
                }
            }

        /// <summary>
        /// Gets the value that denotes whether or not this ECExpression can be complied with the given list of SymbolSets.  If none of
        /// the given SymbolSets satisfies any one of the strings in the list, then this ECExpression will be ignored.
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
        /// An absent, null or empty array returns null, never an empty array, so callers test for
        /// null only.
        /// </summary>
        private static string[] GetRequiredSymbolSets(IECInstance calculatedECPropertySpecification)
            {
            IECPropertyValue requiredSymbolSetExpressionsProperty = ((IECInstance)calculatedECPropertySpecification).GetPropertyValue(PropertyName_RequiredSymbolSets);
            if (requiredSymbolSetExpressionsProperty == null || requiredSymbolSetExpressionsProperty.IsNull)
                {
                return null;
                }
            IECArrayValue arrayValue = requiredSymbolSetExpressionsProperty as IECArrayValue;

            if (arrayValue.Count == 0)
                {
                return null;
                }

            var symbolSets = new string[arrayValue.Count];

            for (int i = 0; i < arrayValue.Count; i++)
                {
                symbolSets[i] = arrayValue[i].StringValue;
                }

            return symbolSets;
            }

        /// <summary>
        /// Scans the expression for "this." references. A plain "this.X" resolves X on the host
        /// class. "this.GetRelatedInstance(...)" resolves X on the related class. Each property is
        /// recorded once, with its accessor path. The same property reached again by another path
        /// keeps the first accessor.
        /// </summary>
        private static IDictionary<IECProperty, CalculatedECPropertyRequiredPropertyAccessor> GetRequiredProperties(IECProperty property, string ecExpression)
            {
            var requiredProperties = new Dictionary<IECProperty, CalculatedECPropertyRequiredPropertyAccessor>();
            var thisPropertyIndicator = CalculatedECPropertyEvaluator.PropertyIndicator + ".";
            var relatedInstanceMethodName = CalculatedECPropertyEvaluator.GetRelatedInstanceMethodName + "(";


            //A trailing space terminates the last property name in the expression.
            var expression = ecExpression + " ";
            for (int i = 0; i <= expression.Length - thisPropertyIndicator.Length; i++)
                {
                IList<RelatedClassSpecifier> specifiers = null;
                IECProperty foundProperty = null;
                string currentSubString = expression.Substring(i, thisPropertyIndicator.Length);
                if (currentSubString == thisPropertyIndicator)
                    {
                    // The length test keeps the Substring call inside the string before the method
                    // name is compared.
                    if (expression.Length > (i + thisPropertyIndicator.Length + relatedInstanceMethodName.Length) && expression.Substring(i + thisPropertyIndicator.Length, relatedInstanceMethodName.Length) == relatedInstanceMethodName) // .GetRelatedInstance (
                        {
                        //Get next segment referenced
                        int tempEndIndex;
                        foundProperty = getNextRelatedPropertyFromExpression(i, expression, property.ClassDefinition.Schema, out tempEndIndex, out specifiers);
                        i = tempEndIndex; //reinitialize our search after the property name to avoid rematching the ".property" elements.
                        }
                    else
                        {
                        // Takes the text up to the next space and strips ")", "," and "/". For
                        // example, "this.Width)," becomes "Width". An operator written without
                        // surrounding spaces stays part of the name, and the lookup then fails.
                        var propertyName = removeSpecialCharacters(expression.Substring(i + thisPropertyIndicator.Length, expression.IndexOf(" ", i + thisPropertyIndicator.Length, StringComparison.OrdinalIgnoreCase) - (i + thisPropertyIndicator.Length)));
                        // Moving i to the terminating space prevents the name from being scanned
                        // again.
                        i = expression.IndexOf(" ", i + thisPropertyIndicator.Length, StringComparison.OrdinalIgnoreCase);

                        if (property.ClassDefinition[propertyName] == null)
                            {
                            throw ThrowingPolicy.Apply(new CalculatedECPropertyException(String.Format(CultureInfo.CurrentCulture, "Unable to validate expression properties for {0}.", expression), new ECObjectsException.PropertyNotFound(propertyName)));
                            }
                        foundProperty = property.ClassDefinition[propertyName];
                        }
                    }
                if (foundProperty != null && !requiredProperties.ContainsKey(foundProperty))
                    {
                    var requiredPropertyAccessor = new CalculatedECPropertyRequiredPropertyAccessor(foundProperty, specifiers);
                    requiredProperties.Add(foundProperty, requiredPropertyAccessor);
                    // Linking a required property's own specification lets
                    // ValidateAgainstPropertyRequiredFields follow the dependency chain.
                    if (EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>.ExistsOn(foundProperty))
                        {
                        CalculatedECPropertySpecification calcSpec = EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>.Get(foundProperty);
                        if (calcSpec.RequiredProperties != null)
                            {
                            requiredPropertyAccessor.CalculatedPropertyRequirements = calcSpec;
                            }
                        }
                    }
                }
            return requiredProperties;
            }

        private IDictionary<Bentley.ECObjects.Schema.IECProperty, CalculatedECPropertyRequiredPropertyAccessor> GetRequiredProperties(IECProperty property)
            {
            return GetRequiredProperties(property, this.ECExpression);
            }

        /// <summary>
        /// Follows one or more chained GetRelatedInstance("spec", ...) calls. It collects one
        /// RelatedClassSpecifier per call and resolves the final ".Name" on the last related class.
        /// Text after a comma inside the quoted argument is ignored. endIndex points just past the
        /// property name, so the caller resumes scanning there.
        /// </summary>
        private static IECProperty getNextRelatedPropertyFromExpression (int startIndex, string expression, IECSchema schema, out int endIndex, out IList<RelatedClassSpecifier> specifiers)
            {
            IECProperty prop = null;
            RelatedClassSpecifier relatedClassSpecifier = null;
            string returnString;
            string relatedClassSpecifierString;
            var endBracketAndParen = 0;
            specifiers = new List<RelatedClassSpecifier> ();
            var relatedInstanceMethodName = CalculatedECPropertyEvaluator.GetRelatedInstanceMethodName + "(";
            endIndex = 0;
            for (int i = startIndex; i <= expression.Length; i++)
                {
                if (expression.Substring (i, relatedInstanceMethodName.Length) == relatedInstanceMethodName)
                    {
                    i = expression.IndexOf ("\"", i + relatedInstanceMethodName.Length) + 1;
                    var temp = expression.Substring (i, expression.IndexOf ("\"", i) - i);
                    relatedClassSpecifierString = (temp.Contains(","))?  temp.Substring(0,temp.IndexOf(",")):temp;
                    try
                        {
                        relatedClassSpecifier = new RelatedClassSpecifier (schema, null, relatedClassSpecifierString);
                        specifiers.Add(relatedClassSpecifier);
                        }
                    catch (Exception ex)
                        {
                        throw ThrowingPolicy.Apply (new CalculatedECPropertyException (String.Format ("Unable to validate expression properties due to accessor string {0}.", relatedClassSpecifierString), ex));
                        }
                    finally
                        {
                        if (relatedClassSpecifier == null)
                            {
                            ThrowingPolicy.Apply (new CalculatedECPropertyException (String.Format ("Unable to validate expression properties due to accessor string {0}.", relatedClassSpecifierString), new ECObjectsException("Null RelatedClassSpecifier")));
                            }
                        }
                    //The expression may have multiple .GetRelatedInstance
                    i = expression.IndexOf (").", i);
                    // Skips the ")." that closes the call. What follows is either another
                    // GetRelatedInstance call or the property name.
                    endBracketAndParen = i + 2;
                    // If the text does not continue with another GetRelatedInstance call, it must
                    // be the property name.
                    if ((expression.Length <= (endBracketAndParen + relatedInstanceMethodName.Length + 2) || (expression.Substring (endBracketAndParen, relatedInstanceMethodName.Length) != relatedInstanceMethodName))) // .GetRelatedInstance (
                        {
                        returnString = removeSpecialCharacters (expression.Substring (endBracketAndParen, expression.IndexOf (" ", endBracketAndParen) - endBracketAndParen));
                        if (relatedClassSpecifier.RelatedClass[returnString] == null)
                            {
                            throw ThrowingPolicy.Apply (new CalculatedECPropertyException (String.Format ("Unable to validate expression properties due to accessor string {0}.", relatedClassSpecifierString), new ECObjectsException.PropertyNotFound (returnString)));
                            }
                        prop = relatedClassSpecifier.RelatedClass[returnString];
                        endIndex = endBracketAndParen + returnString.Length;
                        return prop;
                        }
                    }
                }
            return prop;
            }

        private static string removeSpecialCharacters(string input)
            {
            return (Regex.Replace(input, @"\)|,|/", ""));
            }

        /// <summary>
        /// Gives the names of all named groups in the parser pattern, without duplicates. A null
        /// pattern gives an empty array.
        /// </summary>
        private string[] ParserProperties
            {
            get
                {
                if (this.ParserRegularExpression == null)
                    return new string[0];

                return GetPropertyNamesByRegexMatching (s_parserPropertyMatcher, this.ParserRegularExpression);
                }
            }

        /// <summary>
        /// Returns the group-1 captures in first-seen order, with duplicates removed.
        /// </summary>
        private string[] GetPropertyNamesByRegexMatching (Regex matchingRegex, string input)
            {
            MatchCollection matchCollection = matchingRegex.Matches (input);
            List<string> strings = new System.Collections.Generic.List<string> (matchCollection.Count);

            foreach (Match match in matchCollection)
                {
                string propertyName = match.Groups[1].Value;
                if (!strings.Contains (propertyName))
                    {
                    strings.Add (propertyName);
                    }
                }

            return strings.ToArray ();
            }
        }
    }
