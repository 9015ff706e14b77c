using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Text.RegularExpressions;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Expressions;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Encapsulated form of the CalculatedECPropertySpecification ECCustomAttribute.
    /// </summary>
    public partial class CalculatedECPropertySpecification : EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>
        {
        /// <summary>
        /// Matches "this." followed by a word and captures the word, e.g. "this.Width * 2" yields
        /// "Width".
        /// </summary>
        private static readonly Regex s_propertyNameMatcher =
            new Regex(@"this\.(\w+)", RegexOptions.Compiled);
        /// <summary>
        /// Matches the opening of a named group in a parser pattern and captures the name, e.g.
        /// "(?&lt;Width&gt;\d+)x(?&lt;Height&gt;\d+)" yields "Width" and "Height".
        /// </summary>
        private static readonly Regex s_parserPropertyMatcher =
            new Regex(@"\(\?\<(\w+)\>", RegexOptions.Compiled);

        //NOTE: ecExpression and parserRegularExpression may not be valid Regular Expressions individually.
        //For instance, some property names may contain characters not allowed in a .net group name (like number at start of name)
        //When used together it may be a valid regular expression and the name restrictions are removed.
        private string m_ecExpression;
        /// <summary>
        /// Null or empty means the property has no parser, so it cannot be set through a regular
        /// expression.
        /// </summary>
        private string m_parserRegularExpression;
        private string m_failureValue;
        private bool m_isDefaultValueOnly;
        private bool m_useLastValidValueOnFailure;
        private bool m_doNotUseECMAScript;
        private string[] m_requiredSymbolSets;

        /// <summary>
        /// Built from m_ecExpression. It is only recomputed when the attribute is populated or set
        /// on a property, so it goes stale if the expression text changes without that step.
        /// </summary>
        private IEnumerable<CalculatedECPropertyRequiredPropertyAccessor> m_requiredProperties;

        //Cached properties
        private Regex m_parserRegex;

        internal static string CAClassName = typeof(CalculatedECPropertySpecification).Name;
        internal static string PropertyName_ECExpression = "ECExpression";
        private static string PropertyName_FailureValue = "FailureValue";
        internal static string PropertyName_ParserRegularExpression = "ParserRegularExpression";
        private static string PropertyName_RequiredSymbolSets = "RequiredSymbolSets";
        internal static string PropertyName_IsDefaultValueOnly = "IsDefaultValueOnly";
        internal static string PropertyName_UseLastValidValueOnFailure = "UseLastValidValueOnFailure";
        internal static string PropertyName_DoNotUseECMAScript = "DoNotUseECMAScript";

        /// <summary>
        /// Shared by the public constructor and both factory methods. Only those callers decide the
        /// two flags. m_doNotUseECMAScript is never assigned here, so specifications built this way
        /// always compile their parser with ECMAScript.
        /// </summary>
        private CalculatedECPropertySpecification(string ecExpression, string failureValueAsString, string parserRegularExpression,
            bool isDefaultValueOnly, bool useLastValidValueOnFailure, params string[] requiredSymbolSets)
            {
            // An empty expression is accepted. Only null is rejected.
            if (null == ecExpression)
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecExpression"));

            m_ecExpression = ecExpression;
            m_failureValue = failureValueAsString;
            m_parserRegularExpression = parserRegularExpression;
            m_isDefaultValueOnly = isDefaultValueOnly;
            m_requiredSymbolSets = requiredSymbolSets;
            m_useLastValidValueOnFailure = useLastValidValueOnFailure;

            // Must run after m_parserRegularExpression is assigned, because the validation reads
            // the field rather than its argument.
            ValidateParserRegularExpression(parserRegularExpression);
            }

        /// <summary>
        /// Constructs the CalculatedECPropertySpecification with the given arguments
        /// </summary>
        /// <param name="ecExpression">The ECExpression to be evaluated when the ECProperty is accessed</param>
        /// <param name="failureValueAsString">The string value to set the property to if the expression fails to evaluate</param>
        /// <param name="parserRegularExpression">The string value of a standard regular expression to be used 
        /// when the ECProperty is set.  It must follow .Net semantics as specified in the .Net Framework Developers Guide
        /// and must contain named groups (?&lt;NameOfProperty&gt;regularExpressionToMatch) NameOfProperty
        /// may be "this" to set the value of this ECProperty or may be the name of any other ECProperty.</param>
        /// <param name="requiredSymbolSets">The names of additional EC Symbol Sets that need to be in scope
        /// in order for the ecExpression to evaluate successfully.</param>
        public CalculatedECPropertySpecification(string ecExpression, string failureValueAsString, 
            string parserRegularExpression, params string[] requiredSymbolSets) 
            : this (ecExpression, failureValueAsString, parserRegularExpression, false, false, requiredSymbolSets)
            {
            }
        /// <summary>
        /// Constructs a calculated ECProperty that has only default value (no setter)
        /// </summary>
        /// <param name="ecExpression">The ECExpression to be evaluated when the ECProperty is accessed</param>
        /// <param name="failureValueAsString">The string value to set the property to if the expression fails to evaluate</param>
        /// /// <param name="requiredSymbolSets">The names of additional EC Symbol Sets that need to be in scope
        /// in order for the ecExpression to evaluate successfully.</param>
        public static CalculatedECPropertySpecification CreateDefaultValueSpecification(
            string ecExpression, string failureValueAsString, params string[] requiredSymbolSets)
            {
            // A default-value-only specification never has a parser, so ParserRegex stays null and
            // IsReadOnly is true.
            return new CalculatedECPropertySpecification(ecExpression, failureValueAsString, null, true, false, requiredSymbolSets);
            }
        /// <summary>
        /// Constructs a calculated ECProperty that has no default value (no getter)
        /// </summary>
        /// <param name="ecExpression">The ECExpression to be evaluated when the ECProperty is accessed</param>
        /// <param name="failureValue">The string value to set the property to if the expression fails to evaluate</param>
        /// /// <param name="requiredSymbolSets">The names of additional EC Symbol Sets that need to be in scope
        /// in order for the ecExpression to evaluate successfully.</param>
        public static CalculatedECPropertySpecification CreateUseLastValidValueOnFailureSpecification(
            string ecExpression, string failureValue, params string[] requiredSymbolSets)
            {
            // Has no parser either. CanBeSet is true only because of the flag.
            return new CalculatedECPropertySpecification(ecExpression, failureValue, null, false, true, requiredSymbolSets);
            }

        /// <summary>
        /// Represents an empty or uninitialized <see cref="CalculatedECPropertySpecification"/>
        /// </summary>
        public CalculatedECPropertySpecification()
            {
            }

        /// <summary>
        /// Any change to the attribute invalidates the evaluator cached for the property. The spec
        /// argument is only there to fit the event signature.
        /// </summary>
        private static void RefreshEvaluator(IECProperty property, CalculatedECPropertySpecification spec)
            {
            CalculatedECPropertyEvaluator.RemoveFrom(property);
            }

        /// <summary>
        /// The subscription is made once per AppDomain, before the first use of this type. From
        /// then on, every removal of this attribute from a property drops that property's
        /// evaluator.
        /// </summary>
        static CalculatedECPropertySpecification()
            {
            EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>.Removed += RefreshEvaluator;
            }

        /// <summary>
        /// Returns whether the given expression could possibly be a valid expression as 
        /// far as syntax allows.
        /// </summary>
        /// <param name="expression">The expression to validate</param>
        /// <param name="propertyToApplyTo">The property that this expression wants to be applied to</param>
        /// <param name="errorMessage">When Syntax is invalid this will be set to the error returned by the parser.</param>
        /// <returns></returns>
        public static bool ValidateExpressionSyntax(string expression, IECProperty propertyToApplyTo, out string errorMessage)
            {
            errorMessage = null;
            // The evaluator is built without a context because only the syntax is checked here.
            var evaluator = new ECEvaluator(null);
            if (false == evaluator.TryParseValueExpression(expression, ref errorMessage))
                {
                // errorMessage has already been filled in by the parser.
                return false;
                }
            // The syntax is valid, but every property and related-class reference must also
            // resolve against the target property's class.
            return ValidateRequiredProperties(expression, propertyToApplyTo, ref errorMessage);
            }

        #region Encapsulated CustomAttribute implementation

        /// <summary>
        /// Sets the specification into the actual ECCustomAttribute instance
        /// </summary>
        /// <param name="property">The IECProperty to which the ECCustomAttribute is to be applied</param>
        /// <param name="calculatedECPropertySpecification">The IECInstance that represents the CalculatedECPropertySpecification ECCustomAttribute</param>
        protected override void SetValueOfECCustomAttribute(IECProperty property, IECInstance calculatedECPropertySpecification)
            {
            // Need to make sure to get rid of any cached items that rely on the ECExpression as some of their dependencies may be invalid now.
            CalculatedECPropertyEvaluator.RemoveFrom(property);
            // Writes the fields into the instance first, so the instance matches this object even
            // if the validation below throws.
            SetValueOfECCustomAttribute(calculatedECPropertySpecification);

            // Dependencies are resolved against the target property's class. Unknown properties or
            // bad related-class strings throw here.
            m_requiredProperties = GetRequiredProperties(property);

            // Depends on m_requiredProperties from the line above. Running it earlier would
            // iterate a null or stale collection.
            ValidateAgainstProperty(property);
            }

        /// <summary>
        /// Sets the specification into the actual ECCustomAttribute instance
        /// </summary>
        /// <param name="calculatedECPropertySpecification">The IECInstance that represents the CalculatedECPropertySpecification ECCustomAttribute</param>
        protected override void SetValueOfECCustomAttribute(IECInstance calculatedECPropertySpecification)
            {
            // Null optional values are stored as null rather than as empty strings, so that
            // reading back through SafelyGetValue gives null again.
            calculatedECPropertySpecification[PropertyName_ECExpression].StringValue = ECExpression;
            if (null != FailureValue)
                {
                calculatedECPropertySpecification[PropertyName_FailureValue].StringValue = FailureValue;
                }
            else
                {
                calculatedECPropertySpecification[PropertyName_FailureValue].SetToNull();
                }

            if (null != ParserRegularExpression)
                {
                calculatedECPropertySpecification[PropertyName_ParserRegularExpression].StringValue = ParserRegularExpression;
                }
            else
                {
                calculatedECPropertySpecification[PropertyName_ParserRegularExpression].SetToNull();
                }

            // DoNotUseECMAScript is not written back, so it survives a round trip only through the
            // instance value or the configuration setting.
            calculatedECPropertySpecification[PropertyName_IsDefaultValueOnly].NativeValue = IsDefaultValueOnly;
            calculatedECPropertySpecification[PropertyName_UseLastValidValueOnFailure].NativeValue = UseLastValidValueOnFailure;

            IECArrayValue requiredSymbolSetsValue = (IECArrayValue)calculatedECPropertySpecification[PropertyName_RequiredSymbolSets];
            // Cleared before refilling, so a shorter RequiredSymbolSets leaves no old entries
            // behind.
            requiredSymbolSetsValue.Clear();
            if (null != RequiredSymbolSets)
                {
                foreach (var symbolSet in RequiredSymbolSets)
                    {
                    IECPropertyValue element = ((IECArrayValue)calculatedECPropertySpecification[PropertyName_RequiredSymbolSets]).Add();
                    element.StringValue = symbolSet;
                    }
                }
            }

        /// <summary>
        /// Validates the calculated property specification against the given property to make sure that
        /// references within do not cause problems.
        /// </summary>
        /// <param name="property"></param>
        private void ValidateAgainstProperty(IECProperty property)
            {
            // Checks this specification's own references, then walks each calculated dependency
            // recursively.
            ValidateAgainstPropertyRequiredFields(this, property);
            }

        /// <summary>
        /// Validates a specification against a given property.
        /// </summary>
        /// <param name="calculatedECPropertySpecification">Spec to validate</param>
        /// <param name="property">Property to validate against</param>
        private void ValidateAgainstPropertyRequiredFields(CalculatedECPropertySpecification calculatedECPropertySpecification, IECProperty property)
            {
            // Direct self-dependency check: the expression may not read the property it is
            // attached to.
            foreach (CalculatedECPropertyRequiredPropertyAccessor reqProp in calculatedECPropertySpecification.RequiredPropertyCollection)
                {
                if (property == reqProp.Property)
                    {
                    throw ThrowingPolicy.Apply(new CalculatedECPropertyException("A CalculatedECPropertySpecification with ECExpression of \""
                        + ECExpression + "\" cannot be applied to the ECProperty \"" + property.Name + "\" because it is dependent on that ECProperty."));
                    }
                // A dependency that is itself calculated is parsed again here, against its own
                // expression.
                if (ExistsOn(reqProp.Property))
                    {
                    //Validate for circular references
                    IEnumerable<CalculatedECPropertyRequiredPropertyAccessor> subProperties = GetRequiredProperties(reqProp.Property, Get(reqProp.Property).ECExpression);
                    // Catches a two-step cycle, where A depends on B and B depends on A. Longer
                    // chains are reached through the recursive call below.
                    foreach (CalculatedECPropertyRequiredPropertyAccessor subProp in subProperties)
                        {
                        if (subProp.Property.Equals(property))
                            {
                            throw ThrowingPolicy.Apply(new CalculatedECPropertyException("A CalculatedECPropertySpecification with ECExpression of \""
                                + ECExpression + "\" cannot be applied to the ECProperty \"" + property.Name 
                                + "\" because it it will create a circular dependency with another ECProperty."));
                            }
                        }

                    //Validate sub-properties for dependency
                    if (reqProp.CalculatedPropertyRequirements != null)
                        {
                        // Recursion ends when a dependency has no calculated requirements. A cycle
                        // that does not pass through the target property is not caught by the
                        // check above.
                        ValidateAgainstPropertyRequiredFields(reqProp.CalculatedPropertyRequirements, property);
                        }
                    }
                }

            // A parser group named after the target property itself is rejected. The group "this"
            // is the allowed way to set the property's own value.
            foreach (var parserProperty in calculatedECPropertySpecification.ParserProperties)
                {
                if (property.Name == parserProperty)
                    {
                    throw ThrowingPolicy.Apply(new CalculatedECPropertyException("A CalculatedECPropertySpecification with ParserRegularExpression of \""
                        + ParserRegularExpression + "\" cannot be applied to the ECProperty \"" + property.Name
                        + "\" because the regular expression refers to that ECProperty."));
                    }
                }
            }

        /// <summary>
        /// Populates the values in the specialized CalculatedECPropertySpecification object from the ECCustomAttribute
        /// </summary>
        /// <param name="property">The IECProperty to which the ECCustomAttribute is to be applied</param>
        /// <param name="calculatedECPropertySpecification">The IECInstance that represents the CalculatedECPropertySpecification ECCustomAttribute</param>
        protected override void PopulateFromECCustomAttribute(IECProperty property, IECInstance calculatedECPropertySpecification)
            {
            IECPropertyValue ecExpressionValue = calculatedECPropertySpecification.GetPropertyValue(PropertyName_ECExpression);

            // ECExpression is the only mandatory value. Every other value falls back to null or
            // false.
            if (null == ecExpressionValue || ecExpressionValue.IsNull)
                {
                throw ThrowingPolicy.Apply(new ECObjectsException.InvalidCustomAttribute(string.Format(
                    "The {0} ECCustomAttribute must have a non-null value for its {1} property.", CAClassName, PropertyName_ECExpression)));
                }

            m_ecExpression = ecExpressionValue.StringValue;
            m_failureValue = SafelyGetValue(calculatedECPropertySpecification, PropertyName_FailureValue);
            m_parserRegularExpression = SafelyGetValue(calculatedECPropertySpecification, PropertyName_ParserRegularExpression);
            // Convert.ToBoolean(null) returns false, so a missing value means false.
            m_isDefaultValueOnly = Convert.ToBoolean(SafelyGetValue(calculatedECPropertySpecification, PropertyName_IsDefaultValueOnly));
            m_useLastValidValueOnFailure = Convert.ToBoolean(SafelyGetValue(calculatedECPropertySpecification, PropertyName_UseLastValidValueOnFailure));
            string fromConfig = null;
            // The application setting wins whenever it is present. If it does not parse as a
            // boolean, the instance value is tried next, and false is used as the last resort.
            if (null != (fromConfig = ConfigurationManager.AppSettings["DoNotUseECMAScript"]))
                {
                //Configuration setting always supercedes the property; falls back to the property and then to false if not a valid boolean.
                if ((false == bool.TryParse(fromConfig, out m_doNotUseECMAScript)) && (false == bool.TryParse(SafelyGetValue(calculatedECPropertySpecification, PropertyName_DoNotUseECMAScript), out m_doNotUseECMAScript)))
                    {
                    m_doNotUseECMAScript = false;
                    }
                }
            else
                {
                if (false == bool.TryParse(SafelyGetValue(calculatedECPropertySpecification, PropertyName_DoNotUseECMAScript), out m_doNotUseECMAScript))
                    {
                    m_doNotUseECMAScript = false;
                    }
                }
            // An absent or empty array both become null.
            m_requiredSymbolSets = GetRequiredSymbolSets(calculatedECPropertySpecification);

            // Runs after DoNotUseECMAScript is resolved above, because that flag chooses the regex
            // options.
            ValidateParserRegularExpression(m_parserRegularExpression);

            // The same ordering as in SetValueOfECCustomAttribute applies: dependencies first,
            // then validation against the property.
            m_requiredProperties = GetRequiredProperties(property);

            ValidateAgainstProperty(property);
            }

        /// <summary>
        /// Returns null both when the property is missing from the instance and when its value is
        /// null.
        /// </summary>
        private static string SafelyGetValue(IECInstance calculatedECPropertySpecification, string propertyName)
            {
            IECPropertyValue value = calculatedECPropertySpecification.GetPropertyValue(propertyName);
            if (null != value && !value.IsNull)
                {
                return value.StringValue;
                }
            return null;
            }
        private void ValidateParserRegularExpression(string parserRegularExpression)
            {
            // Reads the field, not the argument. Callers must assign m_parserRegularExpression
            // before calling this method.
            if (String.IsNullOrEmpty(m_parserRegularExpression))
                {
                return;
                }

            try
                {
                var options = RegexOptions.Compiled;
                if (false == DoNotUseECMAScript)
                    {
                    // ECMAScript restricts \w and \d to ASCII, so a parser pattern can match
                    // differently depending on this flag.
                    options |= RegexOptions.ECMAScript;
                    }
                m_parserRegex = new Regex(ParserRegularExpression, options);
                }
            catch (Exception e)
                {
                // The original exception goes through the handling policy before being wrapped.
                // The wrapper keeps it as the inner exception.
                HandlingPolicy.Apply(e);
                throw ThrowingPolicy.Apply(new ProgrammerException("The given Regular Expression \"" + parserRegularExpression + "\" was not valid.", e));
                }
            bool anyMatch = false;
            // .NET always reports group "0" for the whole match, and unnamed groups get numeric
            // names. Only a name that does not start with a digit counts as a named group. For
            // example, "(\d+)x(\d+)" reports "0", "1" and "2" and is rejected.
            foreach (string groupName in m_parserRegex.GetGroupNames())
                {
                if (!Char.IsDigit(groupName[0]))
                    {
                    anyMatch = true;
                    break;
                    }
                }
            if (!anyMatch)
                {
                throw ThrowingPolicy.Apply(new ProgrammerException("The ParserRegularExpression \"" + parserRegularExpression + "\"" +
                    "must contain at least one named group of the form (?<NameOfProperty>expression).  NameOfProperty can also be \"this\" to set the internal cached value of the CalculatedECProperty.  Otherwise, use a null or empty ParserRegularExpression."));
                }
            }

        #endregion

        #region Entities

        /// <summary>
        /// Gets the raw expression of the calculated ECProperty
        /// </summary>
        public string ECExpression
            {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_ecExpression; }
            }

        /// <summary>
        /// Gets the raw string value of the parser regular expression of the calculated ECProperty
        /// </summary>
        public string ParserRegularExpression
            {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_parserRegularExpression; }
            }

        /// <summary>
        /// Gets the string of the ParserRegularExpression Converted to Regex Object with Standard .Net Semantics
        /// </summary>
        public Regex ParserRegex
            {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_parserRegex; }
            }

        /// <summary>
        /// Gets the string to set the ECProperty if the ECExpression fails to be evaluated
        /// </summary>
        public string FailureValue
            {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_failureValue; }
            }

        /// <summary>
        /// Gets a boolean value indicating whether this is simply a default value (true) or a calculated property (false, default)
        /// </summary>
        public bool IsDefaultValueOnly
            {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_isDefaultValueOnly; }
            }

        /// <summary>
        /// Gets a boolean value indicating whether any failures to evaluate should result in the last
        /// calculated value being returned.  If there is not last calculated value then the failure string
        /// is returned.
        /// </summary>
        public bool UseLastValidValueOnFailure
            {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_useLastValidValueOnFailure; }
            }

        /// <summary>
        /// Gets a boolean value indicating whether or not ECMAScript option should be set on Regular Expressions parsed by
        /// this specification.  This option alters the definitions of \w.  For more information, see MSDN page
        /// --> http://msdn.microsoft.com/en-us/library/yd1hzczs(v=vs.80).aspx.
        /// </summary>
        public bool DoNotUseECMAScript
            {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_doNotUseECMAScript; }
            }

        /// <summary>
        /// Gets a boolean value indicating whether this Specfication can be set (ie, affects an ECProperty)
        /// </summary>
        public bool IsReadOnly
            {
            // Settable only when a parser exists. IsDefaultValueOnly and
            // UseLastValidValueOnFailure do not affect this property, unlike CanBeSet.
            get { return null == this.ParserRegex; }
            }

        /// <summary>
        /// Gets a boolean value indicating whether this Specification instance can be applied to make changes to an ECProperty.
        /// </summary>
        public bool CanBeSet
            {
            // True when a value can reach the property: through the parser, as a default value, or
            // as a retained last value.
            get { return this.ParserRegex != null || this.IsDefaultValueOnly || this.UseLastValidValueOnFailure; }
            }

        /// <summary>
        /// Returns whether or not this specification contains a reference to the given property 
        /// </summary>
        /// <param name="property">The property to find as a reference</param>
        public bool ReferencesProperty(IECProperty property)
            {
            if (property == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("property"));
                }
            foreach (var requiredProperty in RequiredPropertyCollection)
                {
                // A match requires both the same property and the same class. A property with the
                // same name on a related class is a different reference.
                if (ECClassHelper.AreEqual(property, requiredProperty.Property) &&
                    ECClassHelper.AreEqual(property.ClassDefinition, requiredProperty.Property.ClassDefinition))
                    {
                    return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Returns whether or not this specification contains a reference to the given class 
        /// </summary>
        /// <param name="ecClass">The class to find specifications for</param>
        public bool ReferencesClass(IECClass ecClass)
            {
            if (ecClass == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecClass"));
                }
            bool isRelationshipClass = ecClass is IECRelationshipClass;
            foreach (CalculatedECPropertyRequiredPropertyAccessor reqProp in RequiredPropertyCollection)
                {
                // Only references reached through GetRelatedInstance carry class specifiers. Plain
                // this-references never match a class.
                if (reqProp.IsRelatedProperty)
                    {
                    // A relationship class is compared with the relationship part of each
                    // specifier, and any other class with the related-class part.
                    if (isRelationshipClass)
                        {
                        foreach (var classSpec in reqProp.RelatedPropertySpecifiers)
                            {
                            if (ECClassHelper.AreEqual(ecClass, classSpec.RelationshipClass))
                                {
                                return true;
                                }
                            }
                        }
                    else
                        {
                        foreach (var classSpec in reqProp.RelatedPropertySpecifiers)
                            {
                            if (ECClassHelper.AreEqual(ecClass, classSpec.RelatedClass))
                                {
                                return true;
                                }
                            }
                        }
                    }
                }
            return false;
            }
        /// <summary>
        /// Changes all references of a given (list of) properties to a new property name.  This method can be used to
        /// change all references of a property when the property's name is changed, or change all references to a given Property to
        /// a different property either in the same Class or another Class.
        /// </summary>
        /// <param name="propertySpecIsAppliedTo">The property that has this CalculatedECPropertySpecification applied to it.</param>
        /// <param name="newPropertyNameToUse">The name of the property to replace the parameter with.  This must be a property that is accessible
        /// local to propertySpecIsAppliedTo, so this could be the name of a property located on another class that is accessible from a relationship
        /// to the class containing propertySpecIsAppliedTo.</param>
        /// <param name="propertyReferencesToRename">The references to these properties will be changed to newPropertyNameToUse.  They must be properties
        /// that are accessible from propertySpecIsAppliedTo.  They can be in any class as long as at least one of them exists in the same class as propertySpecIsAppliedTo.
        /// </param>
        /// <returns>True if one or more of the properties is referenced and renamed, or false if no properties in the list are referenced.</returns>
        public bool TryRenamePropertyReferences(IECProperty propertySpecIsAppliedTo, string newPropertyNameToUse, params IECProperty[] propertyReferencesToRename)
            {
            return TryRenamePropertyReferences(propertySpecIsAppliedTo, newPropertyNameToUse, (IEnumerable<IECProperty>)propertyReferencesToRename);
            }

        /// <summary>
        /// Changes all references of a given (list of) properties to a new property name.  This method can be used to
        /// change all references of a property when the property's name is changed, or change all references to a given Property to
        /// a different property either in the same Class or another Class.
        /// </summary>
        /// <param name="propertySpecIsAppliedTo">The property that has this CalculatedECPropertySpecification applied to it.</param>
        /// <param name="newPropertyNameToUse">The name of the property to replace the parameter with.  This must be a property that is accessible
        /// local to propertySpecIsAppliedTo, so this could be the name of a property located on another class that is accessible from a relationship
        /// to the class containing propertySpecIsAppliedTo.</param>
        /// <param name="propertyReferencesToRename">The references to these properties will be changed to newPropertyNameToUse.  They must be properties
        /// that are accessible from propertySpecIsAppliedTo.  They can be in any class as long as at least one of them exists in the same class as propertySpecIsAppliedTo.
        /// </param>
        /// <returns>True if one or more of the properties is referenced and renamed, or false if no properties in the list are referenced.</returns>
        public bool TryRenamePropertyReferences(IECProperty propertySpecIsAppliedTo, string newPropertyNameToUse, IEnumerable<IECProperty> propertyReferencesToRename)
            {
            // An empty name is rejected the same way as null, with ArgumentNullException.
            if (String.IsNullOrEmpty(newPropertyNameToUse))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("newPropertyNameToUse"));
                }

            bool isClassPropertiesIncluded;
            string nameOfClassPropertyToReplace;
            List<CalculatedECPropertyRequiredPropertyAccessor> requiredPropertiesToRename;

            GetAccessorsThatIncludeOneOrMoreProperties(propertySpecIsAppliedTo, propertyReferencesToRename,
                out isClassPropertiesIncluded, out nameOfClassPropertyToReplace, out requiredPropertiesToRename, false);

            // Each replacement changes the expression's length. The offsets of later accessors are
            // only valid if the splices happen in the order the comparer gives.
            requiredPropertiesToRename.Sort(new CalculatedECPropertyAccessorComparer());
            foreach (var requiredProperty in requiredPropertiesToRename)
                {
                ReplacePropertyReference(requiredProperty, newPropertyNameToUse);
                }
            // Set only when the parser actually contains a group to rename.
            bool anyThingFound = false;
            if (false == String.IsNullOrEmpty(ParserRegularExpression))
                {
                //ECProperties in parser are always from the same class, not supporting addition of property from relationship since
                //it does not make sense to do so.
                if (isClassPropertiesIncluded)
                    {
                    anyThingFound = true;
                    // Only one name is replaced in the parser: the first reference found in the
                    // target's own class. For example, with "<Width>" and the new name "W",
                    // "(?<Width>\d+)" becomes "(?<W>\d+)".
                    m_parserRegularExpression = m_parserRegularExpression.Replace("<" + nameOfClassPropertyToReplace + ">", "<" + newPropertyNameToUse + ">");
                    }
                }
            // The attribute instance and cache are touched only when the expression or parser
            // actually changed.
            if (anyThingFound || requiredPropertiesToRename.Count > 0)
                {
                UpdateCalculatedAttributeAndClearCache(propertySpecIsAppliedTo);
                return true;
                }
            return false;
            }

        /// <summary>
        /// Stops at the first accessor that matches. Parser groups are not considered.
        /// </summary>
        public bool ContainsPropertyReferences(IECProperty propertySpecIsAppliedTo, IEnumerable<IECProperty> propertyReferencesToLookFor)
            {
            bool isClassPropertiesIncluded;
            string nameOfClassPropertyToReplace;
            List<CalculatedECPropertyRequiredPropertyAccessor> requiredPropertiesToRename;
            GetAccessorsThatIncludeOneOrMoreProperties(propertySpecIsAppliedTo, propertyReferencesToLookFor,
                out isClassPropertiesIncluded, out nameOfClassPropertyToReplace, out requiredPropertiesToRename, true);
            return requiredPropertiesToRename.Count > 0;
            }

        private void GetAccessorsThatIncludeOneOrMoreProperties(IECProperty propertySpecIsAppliedTo, IEnumerable<IECProperty> propertyReferencesToLookFor,
            out bool aPropertyRefComesFromThisClass, out string matchedPropetyName, out List<CalculatedECPropertyRequiredPropertyAccessor> matchingAccessors, bool returnOnFirstMatch)
            {
            if (null == propertySpecIsAppliedTo)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("propertySpecIsAppliedTo"));
                }
            if (null == propertyReferencesToLookFor)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("propertyReferencesToLookFor"));
                }

            // These are reset on entry, so an empty reference list gives false, an empty name and
            // an empty list.
            aPropertyRefComesFromThisClass = false;
            matchedPropetyName = String.Empty;
            matchingAccessors = new List<CalculatedECPropertyRequiredPropertyAccessor>();

            foreach (var propertyReferenceToRename in propertyReferencesToLookFor)
                {
                bool matchMareOnOneAccessor = false;
                // Once a reference from the target's own class is found, its name is frozen. Until
                // then, the name tracks the latest reference checked, with the flag still false.
                if (false == aPropertyRefComesFromThisClass)
                    {
                    matchedPropetyName = propertyReferenceToRename.Name;
                    aPropertyRefComesFromThisClass = ECClassHelper.AreEqual(propertyReferenceToRename.ClassDefinition, propertySpecIsAppliedTo.ClassDefinition);
                    }
                foreach (var requiredProperty in RequiredPropertyCollection)
                    {
                    // A reference is added only once as a top-level accessor, even if several
                    // accessors in the collection match it. Struct members below are still scanned
                    // for every accessor.
                    if (matchMareOnOneAccessor == false && AccessorIsForProperty(propertyReferenceToRename, requiredProperty))
                        {
                        matchingAccessors.Add(requiredProperty);
                        if (returnOnFirstMatch)
                            {
                            return;
                            }
                        // Additional references are overlapping occurrences grouped under one
                        // accessor. They must be renamed too, or the expression would keep the old
                        // name at those offsets.
                        if (requiredProperty.HasAdditionalPropertyReferences)
                            {
                            foreach (var overloadReference in requiredProperty.AdditionalPropertyReferences)
                                {
                                matchingAccessors.Add(overloadReference);
                                }
                            }
                        matchMareOnOneAccessor = true;
                        }
                    if (requiredProperty.IsStructProperty)
                        {
                        // A struct path such as this["Pos"].X yields one accessor per bracketed
                        // member, in order. Each member can be renamed on its own.
                        for (int structInd = 0; structInd < requiredProperty.StructPropertyAccessors.Count; structInd++)
                            {
                            var structAccessor = requiredProperty.StructPropertyAccessors[structInd];
                            if (AccessorIsForProperty(propertyReferenceToRename, structAccessor))
                                {
                                matchingAccessors.Add(structAccessor);
                                if (returnOnFirstMatch)
                                    {
                                    return;
                                    }
                                if (requiredProperty.HasAdditionalPropertyReferences)
                                    {
                                    foreach (var overloadReference in requiredProperty.AdditionalPropertyReferences)
                                        {
                                        // The additional references were parsed from the same text
                                        // shape, so their struct accessors line up index for index
                                        // with this accessor's.
                                        matchingAccessors.Add(overloadReference.StructPropertyAccessors[structInd]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }



        private static bool AccessorIsForProperty(IECProperty propertyReferenceToRename, CalculatedECPropertyRequiredPropertyAccessor propAccessor)
            {
            // Both the property and its class must match, so a same-named property in a related
            // class is left alone.
            return (ECClassHelper.AreEqual(propertyReferenceToRename, propAccessor.Property) &&
                ECClassHelper.AreEqual(propertyReferenceToRename.ClassDefinition, propAccessor.Property.ClassDefinition));
            }

        private void ReplacePropertyReference(CalculatedECPropertyRequiredPropertyAccessor matchingProperty, string newPropertyNameToUse)
            {
            // This is a text splice. For example, with "this.A + 1", StartLocation 5, Length 1 and
            // the new name "Bee", the result is "this.Bee + 1".
            m_ecExpression = m_ecExpression.Substring(0, matchingProperty.StartLocation)
                + newPropertyNameToUse + m_ecExpression.Substring(matchingProperty.StartLocation + matchingProperty.Length);
            // A failure property is the default given inside GetRelatedInstance("...,Name"). It
            // holds the same name, so it is renamed together with the main reference.
            if (matchingProperty.HasFailureProperty)
                {
                m_ecExpression = m_ecExpression.Substring(0, matchingProperty.FailurePropertyStartLocation)
                    + newPropertyNameToUse + m_ecExpression.Substring(matchingProperty.FailurePropertyStartLocation + matchingProperty.FailurePropertyLength);
                }
            }


        /// <summary>
        /// Determine if a class exists together in a relationship with an accessor and ensure that all classes under
        /// that same accessor reflect the new class name.
        /// </summary>
        /// <param name="propertySpecIsAppliedTo"></param>
        /// <param name="newClassNameToUse"></param>
        /// <param name="classReferencesToRename"></param>
        /// <returns></returns>
        public bool TryRenameClassReferences(IECProperty propertySpecIsAppliedTo, string newClassNameToUse, params IECClass[] classReferencesToRename)
            {
            return TryRenameClassReferences(propertySpecIsAppliedTo, newClassNameToUse, (IEnumerable<IECClass>)classReferencesToRename);
            }
        /// <summary>
        /// Determine if a class exists together in a relationship with an accessor and ensure that all classes under
        /// that same accessor reflect the new class name.
        /// </summary>
        /// <param name="propertySpecIsAppliedTo"></param>
        /// <param name="newClassNameToUse"></param>
        /// <param name="classReferencesToRename"></param>
        /// <returns></returns>
        public bool TryRenameClassReferences(IECProperty propertySpecIsAppliedTo, string newClassNameToUse, IEnumerable<IECClass> classReferencesToRename)
            {
            if (String.IsNullOrEmpty(newClassNameToUse))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("newClassNameToUse"));
                }

            // Each class overwrites this value, so it ends up reflecting the last class passed.
            // Every specifier is then renamed using that kind, which means callers should pass
            // only relationship classes or only non-relationship classes at a time.
            bool isRelationshipClass; //discrete from class (expected to sometimes affect other implementations)
            List<RelatedClassSpecifier> matchingRelatedClasses;
            GetSpecifiersMatchingClasses(propertySpecIsAppliedTo, classReferencesToRename, out isRelationshipClass, out matchingRelatedClasses, false);

            // Sorted by descending StartLocation, so splicing from the end of the string leaves
            // the offsets of earlier specifiers valid.
            matchingRelatedClasses.Sort(delegate(RelatedClassSpecifier specA, RelatedClassSpecifier specB)
            {
                return specB.StartLocation - specA.StartLocation;
            });
            for (int i = 0; i < matchingRelatedClasses.Count; i++)
                {
                RelatedClassSpecifier relClassSpec = matchingRelatedClasses[i];
                RenameClassReferences(newClassNameToUse, isRelationshipClass, relClassSpec);
                }
            if (matchingRelatedClasses.Count > 0)
                {
                UpdateCalculatedAttributeAndClearCache(propertySpecIsAppliedTo);
                return true;
                }
            return false;
            }
        public bool ContainsClassReferences(IECProperty propertySpecIsAppliedTo, IEnumerable<IECClass> classReferencesToMatch)
            {
            bool isRelationshipClass; //discrete from class (expected to sometimes affect other implementations)
            List<RelatedClassSpecifier> matchingRelatedClasses;
            // With returnOnFirstMatch set, the method returns true at the first match. Otherwise
            // it always returns false.
            return GetSpecifiersMatchingClasses(propertySpecIsAppliedTo, classReferencesToMatch, out isRelationshipClass, out matchingRelatedClasses, true);
            }


        private bool GetSpecifiersMatchingClasses(IECProperty propertySpecIsAppliedTo, IEnumerable<IECClass> classReferencesToMatch,
            out bool isRelationshipClass, out List<RelatedClassSpecifier> matchingRelatedClasses, bool returnOnFirstMatch)
            {
            if (null == propertySpecIsAppliedTo)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("propertySpecIsAppliedTo"));
                }
            if (null == classReferencesToMatch)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("classReferencesToMatch"));
                }
            isRelationshipClass = false;
            matchingRelatedClasses = new List<RelatedClassSpecifier>();

            foreach (IECClass classToMatch in classReferencesToMatch)
                {
                isRelationshipClass = classToMatch is IECRelationshipClass;
                foreach (CalculatedECPropertyRequiredPropertyAccessor requiredProperty in RequiredPropertyCollection)
                    {
                    if (AddSpecifiersMatchingClass(classToMatch, isRelationshipClass, requiredProperty, matchingRelatedClasses, returnOnFirstMatch))
                        {
                        return true;
                        }
                    if (requiredProperty.HasAdditionalPropertyReferences)
                        {
                        foreach (CalculatedECPropertyRequiredPropertyAccessor overLoadedProperty in requiredProperty.AdditionalPropertyReferences)
                            {
                            if (AddSpecifiersMatchingClass(classToMatch, isRelationshipClass, overLoadedProperty, matchingRelatedClasses, returnOnFirstMatch))
                                {
                                return true;
                                }
                            }
                        }
                    }
                }

            return false;
            }

        private static bool AddSpecifiersMatchingClass(IECClass classToMatch, bool isRelationshipClass,
            CalculatedECPropertyRequiredPropertyAccessor propAccessorToScanForMatches, List<RelatedClassSpecifier> matchingClasses, bool returnOnFirstMatch)
            {
            // Accessors that do not come from GetRelatedInstance have no specifiers.
            if (propAccessorToScanForMatches.RelatedPropertySpecifiers != null)
                {
                foreach (RelatedClassSpecifier relatedSpecifier in propAccessorToScanForMatches.RelatedPropertySpecifiers)
                    {
                    if (ClassIsReferencedInSpecifier(classToMatch, isRelationshipClass, relatedSpecifier))
                        {
                        // Nothing is added in this mode. The caller only needs a yes or no.
                        if (returnOnFirstMatch)
                            {
                            return true;
                            }
                        matchingClasses.Add(relatedSpecifier);
                        }
                    }
                }
            return false;
            }


        private static bool ClassIsReferencedInSpecifier(IECClass classToMatch, bool isRelationshipClass, RelatedClassSpecifier classSpecifier)
            {
            if (isRelationshipClass)
                {
                return (ECClassHelper.AreEqual(classToMatch, classSpecifier.RelationshipClass));
                }
            return (ECClassHelper.AreEqual(classToMatch, classSpecifier.RelatedClass));
            }
        private void RenameClassReferences(string newClassNameToUse, bool isRelationshipClass, RelatedClassSpecifier relClassSpec)
            {
            // For determining what the caller wants to name each class in the particular related class specifier
            // If request is to change the className of a relationship class
            string relationshipClassName = isRelationshipClass ? newClassNameToUse : relClassSpec.RelationshipClass.Name;
            // if request is to change the className of a related class
            string relatedClassName = isRelationshipClass ? relClassSpec.RelatedClass.Name : newClassNameToUse;
            string relatedClassSpecifier = RelatedClassSpecifier.FormatString(relationshipClassName, relClassSpec.RelatedDirection, relatedClassName);

            // The whole specifier text is replaced, so its new length may differ from
            // relClassSpec.Length. This is why callers splice from the highest StartLocation
            // downwards.
            m_ecExpression = m_ecExpression.Substring(0, relClassSpec.StartLocation) + relatedClassSpecifier + m_ecExpression.Substring(relClassSpec.StartLocation + relClassSpec.Length);
            }
        /// <summary>
        /// This method allows only for calculated attribute properties to be set.  In addition it will overwrite existing information in Calculated Property
        /// with the possible side effect of destroying complicated formatting.  The reason for this overwrite is to ensure correct parser expression is maintained.
        /// </summary>
        /// <param name="propertySpecIsAppliedTo"></param>
        private void UpdateCalculatedAttributeAndClearCache(IECProperty propertySpecIsAppliedTo)
            {
            // The strings are written directly into the attribute. Any formatting the stored
            // expression had is replaced by m_ecExpression as it is now.
            IECInstance attrib = propertySpecIsAppliedTo.GetCustomAttributes(NameOfECCustomAttributeClass);
            attrib[PropertyName_ECExpression].StringValue = m_ecExpression;
            attrib[PropertyName_ParserRegularExpression].StringValue = m_parserRegularExpression;
            // The cached specification is dropped so the next Get re-reads the instance and parses
            // the new text again.
            EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>.ClearCached(propertySpecIsAppliedTo);
            }


        /// <summary>
        /// Gets an IDictionary containing the properties referred to in the ECExpression.
        /// The properties referenced can also have calculated properties and be plain properties.
        /// </summary>
        public IDictionary<IECProperty, CalculatedECPropertyRequiredPropertyAccessor> RequiredProperties
            {
            get
                {
                // Null until the attribute has been populated or set on a property.
                if (RequiredPropertyCollection == null)
                    {
                    return null;
                    }
                var properties = new Dictionary<IECProperty, CalculatedECPropertyRequiredPropertyAccessor>();
                foreach (var propAccessor in RequiredPropertyCollection)
                    {
                    // When a property is referenced more than once, the first accessor in the
                    // collection is kept.
                    if (!properties.ContainsKey(propAccessor.Property))
                        {
                        properties.Add(propAccessor.Property, propAccessor);
                        }
                    }
                return properties;
                }
            }

        /// <summary>
        /// Gets a collection of required properties by the expression
        /// </summary>
        public IEnumerable<CalculatedECPropertyRequiredPropertyAccessor> RequiredPropertyCollection
            {
            get { return m_requiredProperties; }
            }

        /// <summary>
        /// Gets an array of symbol set names for what symbol sets this expression requires in scope
        /// </summary>
        public string[] RequiredSymbolSets
            {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_requiredSymbolSets; }
            }

        private static string[] GetRequiredSymbolSets(IECInstance calculatedECPropertySpecification)
            {
            IECPropertyValue requiredSymbolSetsValue = calculatedECPropertySpecification.GetPropertyValue(PropertyName_RequiredSymbolSets);

            if (null == requiredSymbolSetsValue || requiredSymbolSetsValue.IsNull)
                {
                return null;
                }

            IECArrayValue arrayValue = requiredSymbolSetsValue as IECArrayValue;

            // An empty array is reported as null, so callers see the same value as for an absent
            // one.
            if (arrayValue.Count == 0)
                {
                return null;
                }

            string[] requiredSymbolSets = new string[arrayValue.Count];
            for (int ii = 0; ii < arrayValue.Count; ii++)
                {
                requiredSymbolSets[ii] = arrayValue[ii].StringValue;
                }

            return requiredSymbolSets;
            }

        #endregion

        #region Static Helpers

        private static bool ValidateRequiredProperties(string expression, IECProperty propertyToApplyTo, ref string errorMessage)
            {
            IEnumerable<CalculatedECPropertyRequiredPropertyAccessor> requiredProperties;
            Exception exception;
            bool isValid = TryGetRequiredProperties(expression, propertyToApplyTo, out requiredProperties, out exception);
            // isValid can be false without an exception only if a path returns false without one.
            // In that case errorMessage is left unchanged.
            if (!isValid && null != exception)
                {
                errorMessage = exception.Message;
                if (null != exception.InnerException)
                    {
                    errorMessage = errorMessage + "\n" + exception.InnerException.Message;
                    }
                }
            return isValid;
            }

        private static bool TryGetRequiredProperties(string expression, IECProperty propertyToApplyTo,
            out IEnumerable<CalculatedECPropertyRequiredPropertyAccessor> requiredProperties, out Exception exception)
            {
            // Created as a List so accessors can be appended below. The out parameter exposes it
            // only as an IEnumerable.
            requiredProperties = new List<CalculatedECPropertyRequiredPropertyAccessor>();
            List<CalculatedECPropertyRequiredPropertyAccessor> requiredPropertiesGenericList =
                requiredProperties as List<CalculatedECPropertyRequiredPropertyAccessor>; //This object should always be type List<T>
            exception = null;
            // Matches optional bracketed struct members followed by ".Name". For example, in
            // this["Pos"].X, StructPropertyAccessor is "Pos" and PropertyAccessor is "X". The
            // atomic group stops backtracking to a shorter word, and (?!\() then rejects method
            // calls such as this.GetRelatedInstance(...).
            string accessorPartOfExpressionWithoutRelClassAccessorNeedingClass =
                @"\s*(\[""(?<StructPropertyAccessor>\w+)""\])*\s*\.\s*(?>(?<PropertyAccessor>\w+)\s*)(?!\()",
                //Constructor above matches identifiers followed by a period and then another identifier (i.e. the accessor portion of our expression),
                //ignoring any words followed by an open paren, which would be a method call.  This allows to return the text of the accessor portion of the
                //expression and catalog it differently if it is .ThisProperty or if it is .Item["SomeProperty"].ThisProperty
                accessorPartOfExpressionNeedingClass = @"\bthis" + accessorPartOfExpressionWithoutRelClassAccessorNeedingClass,
                //Constructor above matches starting words by a period, the this (this is not optional because our constructor is not handling the Item["PropertyName"] type of accessor at this time).
                accessorPartOfExpressionWithRelClassAccessor = @"\s*(\.\s*GetRelatedInstance\(""(?<RelatedSpecifier>[^"",]+)(,(?<DefaultProperty>[^""]+))*""\))+" + accessorPartOfExpressionWithoutRelClassAccessorNeedingClass,
                fullAccessorPortionOfExpression = @"(" + accessorPartOfExpressionNeedingClass + @")|(" + accessorPartOfExpressionWithRelClassAccessor + @")";

            // No options are given, so \w here follows .NET Unicode rules regardless of
            // DoNotUseECMAScript.
            Regex matcher = new Regex(fullAccessorPortionOfExpression);

            Match matchRes = matcher.Match(expression);
            Group propertyAccessor = matchRes.Groups["PropertyAccessor"],
                startRelClassNoFailure = matchRes.Groups["RelatedSpecifier"],
                startRelClassFailure = matchRes.Groups["DefaultProperty"],
                structPropertiesGroup = matchRes.Groups["StructPropertyAccessor"];


            // A failed match has length 0, which ends the loop. Each iteration handles one
            // accessor occurrence.
            while (matchRes.Length > 0)
                {
                int startLocForRequiredProperty = -1, lengthOfDefinationForRequiredProperty = -1;
                bool hasFailureProperty = false;
                int failurePropertyStartLoc = -1, failurePropertyLength = -1;
                IECProperty requiredProperty = null;
                IList<RelatedClassSpecifier> relatedClassSpecifiers = new List<RelatedClassSpecifier>();
                IList<CalculatedECPropertyRequiredPropertyAccessor> structPropertyAccessors = new List<CalculatedECPropertyRequiredPropertyAccessor>();

                #region Related Class Accessor
                // The related-instance branch is checked first, because a relationship accessor
                // also fills PropertyAccessor.
                if (startRelClassNoFailure.Success)
                    {
                    RelatedClassSpecifier relatedClassSpecifier = null;
                    string relatedClassAccessor = null;
                    // The repeated group yields one capture per GetRelatedInstance call.
                    // relatedClassSpecifier ends up as the last one that parsed, and the property
                    // is then looked up on its class.
                    foreach (Capture classCapture in startRelClassNoFailure.Captures)
                        {
                        relatedClassAccessor = classCapture.Value; //The classAccessor text we are validating
                        try
                            {
                            relatedClassSpecifier = new RelatedClassSpecifier(
                                   propertyToApplyTo.ClassDefinition.Schema, null, relatedClassAccessor); //Constructing a RelatedClassSpecifier does validation of the string
                            relatedClassSpecifier.StartLocation = classCapture.Index;
                            relatedClassSpecifier.Length = classCapture.Length;
                            relatedClassSpecifiers.Add(relatedClassSpecifier);
                            }
                        catch (ECObjectsException ex)
                            {
                            // A capture that fails to parse is tolerated only when a default
                            // property was given. Otherwise the whole expression is rejected.
                            if (false == startRelClassFailure.Success)
                                {
                                exception = new CalculatedECPropertyException(string.Format(CultureInfo.CurrentCulture, "Unable to validate expression properties due to accessor string {0}.", relatedClassAccessor), ex);
                                return false;
                                }
                            }
                        //else, there are multiple GetRelated clauses, because there were successful captures (not null relatedClassSpecifier), skip processing of errors.
                        //This can occur as captures, are recursive, we get all matches of pattern.GetRelateInstance(one related instance).GetRelatedInstance(one related instance)
                        //but the regular expression also captures Match GetRelateInstance(one related instance) to get to the final GetRelatedInstance.  We want to exclude this 
                        //because the final GetRelatedInstace is the result of the full expression.
                        }
                    // Reached when no capture parsed at all, including when every failure was
                    // tolerated above.
                    if (relatedClassSpecifier == null)
                        {
                        exception = new CalculatedECPropertyException(string.Format(CultureInfo.CurrentCulture, "Unable to validate related class specifier from string '{0}'.", relatedClassAccessor));
                        return false;
                        }

                    IECClass currentClass = relatedClassSpecifier.RelatedClass;
                    if (structPropertiesGroup.Success)
                        {
                        if (false == TryGetStructPropertyAccessors(expression, structPropertiesGroup, structPropertyAccessors, ref currentClass, ref exception))
                            {
                            return false;
                            }
                        }
                    if (!TryGetProperty(expression, currentClass, propertyAccessor.Value, out requiredProperty, ref exception))
                        {
                        return false;
                        }
                    startLocForRequiredProperty = propertyAccessor.Index;
                    lengthOfDefinationForRequiredProperty = propertyAccessor.Length;
                    if (startRelClassFailure.Success)
                        {
                        hasFailureProperty = true;
                        failurePropertyStartLoc = startRelClassFailure.Index;
                        // The failure property's length runs from the start of DefaultProperty to
                        // the next ':' at or after it.
                        failurePropertyLength = expression.IndexOf(":", startRelClassFailure.Index, StringComparison.OrdinalIgnoreCase) - failurePropertyStartLoc;
                        }
                    }
                    #endregion

                #region Self Class Accessor
                else if (propertyAccessor.Success)    //Grab match based on current property accessor.
                    {
                    // Plain this-references resolve against the class that owns the target
                    // property.
                    IECClass currentClass = propertyToApplyTo.ClassDefinition;
                    if (structPropertiesGroup.Success)
                        {
                        if (false == TryGetStructPropertyAccessors(expression, structPropertiesGroup, structPropertyAccessors, ref currentClass, ref exception))
                            {
                            return false;
                            }
                        }
                    if (!TryGetProperty(expression, currentClass, propertyAccessor.Value, out requiredProperty, ref exception))
                        {
                        return false;
                        }
                    startLocForRequiredProperty = propertyAccessor.Index;
                    lengthOfDefinationForRequiredProperty = propertyAccessor.Length;
                    }

                #endregion

                // Stays null only when the match filled neither branch.
                if (null != requiredProperty)
                    {
                    CalculatedECPropertyRequiredPropertyAccessor accessorForThisProperty =
                        new CalculatedECPropertyRequiredPropertyAccessor(requiredProperty,
                            startLocForRequiredProperty, lengthOfDefinationForRequiredProperty,
                            hasFailureProperty, failurePropertyStartLoc, failurePropertyLength, relatedClassSpecifiers, structPropertyAccessors);

                    //With regular expressions, it is not possible to have non-overlpping matches with only one capture group
                    //(issue will only arise with relationship accessor syntax, when the named property is in same context as this.
                    //in a case like someRelAccessor.someProp + this.someProp, there will be an overlap.
                    //Is this desirable?  Per the spec, if the underlying class changed, the Accessor alone would not suffice (the 
                    //backing need not match in DEV on the same schema, but in reality with eventual consistency, deploys and redeploys of schemas, etc, this 
                    //could arise).  Therefore we check that the accessor starts are different and if not, group on the starting location as both
                    //expressions can be handled independently by SetValue/GetValue because it is just effectively two different properties with the same backing name
                    //and one overlap.
                    CalculatedECPropertyRequiredPropertyAccessor theMatchingAccessor = null;
                    // Repeated references to the same accessor are folded into the first one, so
                    // each occurrence keeps its own offsets for renaming.
                    if (TryGetMatchingAccessorFromList(accessorForThisProperty, requiredPropertiesGenericList, out theMatchingAccessor))
                        {
                        theMatchingAccessor.AddAdditionalPropertyReference(accessorForThisProperty);
                        }
                    else
                        {
                        requiredPropertiesGenericList.Add(accessorForThisProperty);
                        }

                    }

                // Groups belong to a single Match, so they must be fetched again after NextMatch.
                matchRes = matchRes.NextMatch();
                propertyAccessor = matchRes.Groups["PropertyAccessor"];
                startRelClassNoFailure = matchRes.Groups["RelatedSpecifier"];
                startRelClassFailure = matchRes.Groups["DefaultProperty"];
                structPropertiesGroup = matchRes.Groups["StructPropertyAccessor"];
                }

            return true;
            }

        private static bool TryGetStructPropertyAccessors(string expression, Group structProperties, IList<CalculatedECPropertyRequiredPropertyAccessor> structPropertyAccessors, ref IECClass currentClass, ref Exception exception)
            {
            IECProperty structProperty = null;
            CalculatedECPropertyRequiredPropertyAccessor accessorForStructProperty;
            foreach (Capture structCapture in structProperties.Captures)
                {
                // Each member is looked up on the class reached so far, starting from the owning
                // or related class.
                if (false == TryGetProperty(expression, currentClass, structCapture.Value, out structProperty, ref exception))
                    {
                    return false;
                    }
                accessorForStructProperty = new CalculatedECPropertyRequiredPropertyAccessor(structProperty, structCapture.Index, structCapture.Length);
                // The property's type must be a class for the next member or the final property to
                // be looked up on it. Primitive types end parsing with an error.
                currentClass = structProperty.Type as IECClass;
                if (null == currentClass)
                    {
                    exception = new CalculatedECPropertyException(
                        String.Format(CultureInfo.CurrentCulture, "Unable to validate expression because the property '{0}' is not a struct property.  Expression: '{1}'", 
                        structProperty.Name, expression));
                    return false;
                    }
                structPropertyAccessors.Add(accessorForStructProperty);
                }
            return true;
            }

        private static bool TryGetProperty(string expression, IECClass currentClass, string propertyName, out IECProperty property, ref Exception exception)
            {
            // A missing name gives null and is reported as PropertyNotFound, wrapped with the full
            // expression.
            property = currentClass[propertyName];
            if (null == property)
                {
                exception = new CalculatedECPropertyException(String.Format(CultureInfo.CurrentCulture, "Unable to validate expression properties for {0}.",
                    expression), new ECObjectsException.PropertyNotFound(currentClass, propertyName));
                return false;
                }
            return true;
            }

        private static bool TryGetMatchingAccessorFromList(CalculatedECPropertyRequiredPropertyAccessor accessorToMatch, List<CalculatedECPropertyRequiredPropertyAccessor> listOfAccessors, out CalculatedECPropertyRequiredPropertyAccessor matchingAccessor)
            {
            foreach (var accessorInList in listOfAccessors)
                {
                // Equality is defined by the accessor type. Whatever it treats as equal is grouped
                // as one reference.
                if (accessorInList.Equals(accessorToMatch))
                    {
                    matchingAccessor = accessorInList;
                    return true;
                    }
                }
            matchingAccessor = null;
            return false;
            }

        private static IEnumerable<CalculatedECPropertyRequiredPropertyAccessor> GetRequiredProperties(IECProperty property, string ecExpression)
            {
            IEnumerable<CalculatedECPropertyRequiredPropertyAccessor> requiredProperties;
            Exception exception;
            if (!TryGetRequiredProperties(ecExpression, property, out requiredProperties, out exception))
                {
                // Parse failures become exceptions here, unlike in ValidateExpressionSyntax, which
                // returns them as text.
                throw ThrowingPolicy.Apply(exception);
                }

            foreach (CalculatedECPropertyRequiredPropertyAccessor accessor in requiredProperties)
                {
                // Only dependencies that are themselves calculated get their specification
                // attached. Each calls Get, which may populate and validate that property's
                // attribute in turn.
                if (ExistsOn(accessor.Property))
                    {
                    CalculatedECPropertySpecification requiredSpecification = Get(accessor.Property);
                    if (requiredSpecification.RequiredPropertyCollection != null)
                        {
                        accessor.CalculatedPropertyRequirements = requiredSpecification;
                        }
                    }
                }
            return requiredProperties;
            }

        private IEnumerable<CalculatedECPropertyRequiredPropertyAccessor> GetRequiredProperties(IECProperty property)
            {
            return GetRequiredProperties(property, ECExpression);
            }

        private string[] ParserProperties
            {
            get
                {
                if (null == this.ParserRegularExpression)
                    {
                    // An empty parser string also gives no names, because nothing matches.
                    return new string[0];
                    }
                return GetPropertyNamesByRegexMatching(s_parserPropertyMatcher, this.ParserRegularExpression);
                }
            }

        private string[] GetPropertyNamesByRegexMatching(Regex matchingRegex, string input)
            {
            MatchCollection matches = matchingRegex.Matches(input);
            List<string> propertyNames = new List<string>(matches.Count);
            string matchValue;
            foreach (Match match in matches)
                {
                // Group 1 is the captured name. Duplicate names are kept once, in order of first
                // appearance.
                matchValue = match.Groups[1].Value;
                if (!propertyNames.Contains(matchValue))
                    {
                    propertyNames.Add(matchValue);
                    }
                }
            return propertyNames.ToArray();
            }
        #endregion
        }
    }
