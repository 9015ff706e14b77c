using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using Bentley.Logging;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// The PropertyTransformationExpression is used to represent the ECCustomAttribute which can be
    /// associated with any ECProperty which wants to add a transformation algorithm to their property which
    /// will change the property when a new value is supplied.  This transformation acts more like
    /// the inverse of a Calculated property whrere the value provided during a set value is 'intercepted'
    /// and the calculated result is first derived and saved based on the transformation expression.
    /// </summary>
    public class PropertyTransformationExpression : EncapsulatedECCustomAttribute<IECProperty, PropertyTransformationExpression>
        {
        private string m_parserRegularExpression;
        private string m_transformationECExpression;
        private string[] m_requiredSymbolSets;
        private Regex m_parserRegex;

        /// <summary>
        /// The name of the 'ParserRegularExpression' property within the 'PropertyTransformationExpression'
        /// ECCustomAttributeClass
        /// </summary>
        public static readonly string ParserRegularExpressionPropertyName = "ParserRegularExpression";
        /// <summary>
        /// The name of the 'TransformationECExpression' property within the 'PropertyTransformationExpression'
        /// ECCustomAttributeClass
        /// </summary>
        public static readonly string TransformationECExpressionPropertyName = "TransformationECExpression";
        /// <summary>
        /// The name of the 'RequiredSymbolSets' property within the 'PropertyTransformationExpression'
        /// ECCustomAttributeClass
        /// </summary>
        public static readonly string RequiredSymbolSetsPropertyName = "RequiredSymbolSets";

        /// <summary>
        /// Initializes a new instance of the PropertyTransformationExpression class.
        /// </summary>
        public PropertyTransformationExpression()
            {
            }
        /// <summary>
        /// Initializes a new instance of the PropertyTransformationExpression class using the provided
        /// values.
        /// </summary>
        /// <remarks>
        /// Note that generally a parser regular expression should be supplied with named matches to
        /// EC Accessors or a match will be attempted against every instance of a property and **most**
        /// every transformation will fail.  Of course, providing a null regular expression will attempt
        /// to operate transformation against every instance of a given property.
        /// 
        /// If you wish for no property to be identified by the parser expression then make sure you pass
        /// a regular expression that will never be a match.
        /// </remarks>
        /// <param name="parserRegularExpression">A regular expression that will be used to extract parameters from the previous property's value.</param>
        /// <param name="transformationECExpression">An ECExpression that will be executed to create a new property value. You may use a ParserRegularExpression to identify elements within the input</param>
        /// <param name="requiredSymbolSets">An array of 0 or more Symbol Set names, typically 'Instance', that provides symbol names and values for the ECExpression.</param>
        public PropertyTransformationExpression(string parserRegularExpression, string transformationECExpression, params string[] requiredSymbolSets)
            {
            // Null and empty expressions are both rejected with ArgumentNullException.
            if (string.IsNullOrEmpty(transformationECExpression))
                throw ThrowingPolicy.Apply(new ArgumentNullException("transformationECExpression"));

            // Goes through the setter so the compiled Regex is built along with the string.
            ParserRegularExpression = parserRegularExpression;
            m_transformationECExpression = transformationECExpression;
            if (null != requiredSymbolSets)
                {
                // Copies the array so later changes to the caller's array do not reach this
                // attribute.
                m_requiredSymbolSets = new string[requiredSymbolSets.Length];
                requiredSymbolSets.CopyTo(this.m_requiredSymbolSets, 0);
                }
            }

        /// <summary>
        /// Overriden to cleanup any PropertyTransformationEvaluators that may have been previously
        /// attached to the customAttributeHolder to ensure that the PropertyTransformationExpression
        /// will be recreated during the next evaluation.
        /// </summary>
        /// <param name="customAttributeHolder">The ECProperty that will have a PropertyTransformationExpression attached.</param>
        public override void PrepareToApplyTo(IECProperty customAttributeHolder)
            {
            // Drops any cached evaluator so the next TryGetFromProperty builds one from the new
            // expression.
            PropertyTransformationEvaluator.RemoveFrom(customAttributeHolder);
            }

        /// <summary>
        /// Called by the PropertyTransformationExpression when it is being set onto an IECProperty so that its
        /// state can be persisted on the provided customAttributeInstance instance.
        /// </summary>
        /// <param name="customAttributeInstance">An ECCustomAttribute instance of type represented by NameOfECCustomAttributeClass.</param>
        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
            {
            // An empty pattern is stored as null rather than as an empty string.
            if (!string.IsNullOrEmpty(ParserRegularExpression))
                customAttributeInstance[ParserRegularExpressionPropertyName].StringValue = ParserRegularExpression;
            else
                {
                IECPropertyValue propVal = customAttributeInstance.GetPropertyValue(ParserRegularExpressionPropertyName);
                if (null != propVal)
                    propVal.SetToNull();
                }

            if (!string.IsNullOrEmpty(TransformationECExpression))
                customAttributeInstance[TransformationECExpressionPropertyName].StringValue = TransformationECExpression;
            else
                {
                IECPropertyValue propVal = customAttributeInstance.GetPropertyValue(TransformationECExpressionPropertyName);
                if (null != propVal)
                    propVal.SetToNull();
                }

            IECArrayValue arrayVal = customAttributeInstance[RequiredSymbolSetsPropertyName] as IECArrayValue;

            // Cleared first so entries from an earlier write do not stay behind the new ones.
            arrayVal.Clear();
            if (null != RequiredSymbolSets)
                {
                foreach (string symbolSetName in RequiredSymbolSets)
                    {
                    IECPropertyValue symbolSetVal = arrayVal.Add();
                    symbolSetVal.StringValue = symbolSetName;
                    }
                }
            }

        /// <summary>
        /// Called by the PropertyTransformationExpression when it is being retrieved from an ECProeprty so that its
        /// state can be built from the values in the customAttributeInstance.
        /// </summary>
        /// <param name="customAttributeHolder">This is a reference back to the ECProperty that the Attribute is attached to (to allow to attribute to validate itself in context).</param>
        /// <param name="customAttributeInstance">An ECCustomAttribute instance of type represented by NameOfECCustomAttributeClass.</param>
        protected override void PopulateFromECCustomAttribute(IECProperty customAttributeHolder, IECInstance customAttributeInstance)
            {
            // Uses the setter so the compiled Regex is rebuilt from the stored pattern.
            ParserRegularExpression = ECInstanceHelper.GetInstanceStringValue(customAttributeInstance, ParserRegularExpressionPropertyName, null);
            m_transformationECExpression = ECInstanceHelper.GetInstanceStringValue(customAttributeInstance, TransformationECExpressionPropertyName, null);
            m_requiredSymbolSets = ECInstanceHelper.GetInstanceStringArray(customAttributeInstance, RequiredSymbolSetsPropertyName, null);
            }

        /// <summary>
        /// Allows you to supply a regular expression to be applied against the source instance's property
        /// value that is used to extract parameter values.
        /// </summary>
        /// <remarks>
        /// If a match is found the TransformationECExpression is allowed execute with all of the matches
        /// added, otherwise an execution exception will be raised.
        /// </remarks>
        public string ParserRegularExpression
            {
            [DebuggerStepThrough]
            get { return m_parserRegularExpression; }
            // An empty or null pattern leaves the compiled Regex as it was, so ParserRegex may
            // still hold an earlier pattern. An invalid pattern throws from the Regex constructor.
            internal set
                {
                this.m_parserRegularExpression = value;
                // If the regular expression changes, update the compiled regular expression.
                if (!string.IsNullOrEmpty(this.m_parserRegularExpression))
                    this.m_parserRegex = new Regex(m_parserRegularExpression, RegexOptions.Compiled);
                }
            }

        /// <summary>
        /// Retrieves a regular expression object for the ParserRegularExpression to avoid constantly recreating it.
        /// </summary>
        public Regex ParserRegex
            {
            // Null until a non-empty pattern has been set.
            [DebuggerStepThrough]
            get { return m_parserRegex; }
            }

        /// <summary>
        /// Allows you to provide an expression in ECExpression syntax that will execute against an instance of the
        /// source IECProperty of the source ECClass and return a value suitable to set into the value of the
        /// given IECProperty, provided the value assignment of the expression represents a native value that
        /// is read compatible with the property.
        /// </summary>
        /// <remarks>
        /// You may reference matched elements of the ParserRegularExpression, if one is supplied, using the
        /// syntax 'GroupMatchName'. For example, if you pass the parser expression "nsip\|(?<author1>.*?)\|.*", 
        /// you may then reference it in your ECExpression by the syntax 'author1'. 
        /// 
        /// See the ECEvaluator, ECSymbolProviderManager and ECSymbolProvider classes for details.
        /// </remarks>
        /// <example>Transforming using a simple SetValue assignment expression<code>
        /// PropertyTransformationExpression expr = new PropertyTransformationExpression( 
        /// "^nsip\|(?&lt;author1&gt;.*?)\|.*", 
        /// "this.BookName = '{0} {1} {2}'.Format ( Instance.DisplayLabel, ' frankly my deal. and I don\'t give a damn about', author1 );" );
        /// </code></example>
        public string TransformationECExpression
            {
            [DebuggerStepThrough]
            get { return m_transformationECExpression; }
            }

        /// <summary>
        /// The names of the symbol set providers that must be applied.  By default the
        /// TransformEvaluator will provide "this", "Property", "ECObjects" and "Transform" 
        /// symbols.
        /// </summary>
        /// <remarks>
        /// Be sure to only include symbol providers which you need to avoid creation of unused 
        /// symbols which can cause bloat.
        /// </remarks>
        public string[] RequiredSymbolSets
            {
            [DebuggerStepThrough]
            get { return m_requiredSymbolSets; }
            }

        // The name of the ECCustomAttribute class being represented
        /// <summary>
        /// Name of the ECClass representing the PropertyTransformationExpression customAttribute
        /// </summary>
        [Obsolete("Use 'NameOfECCustomAttributeClass'", true)]
        public static string ClassName
            {
            // Marked obsolete as an error, so any use fails to compile;
            // NameOfECCustomAttributeClass gives the same name.
            get { return PropertyTransformationExpression.NameOfECCustomAttributeClass; }
            }
        }
    }
