using System;
using System.Text.RegularExpressions;

using Bentley.Exceptions;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Transformation
    { 
    /// <summary>
    /// Describes how to transform an IECProperty's value using a expression evaluated by the <see cref="PropertyTransformationEvaluator"/>.
    /// </summary>
    public class PropertyTransformationExpression : EncapsulatedECCustomAttribute <IECProperty, PropertyTransformationExpression>
        {
        /// <summary>
        /// The name of the ECCustomAttribute property that contains the parser regular expression of the PropertyTransformationExpression.
        /// </summary>
        public static readonly string ParserRegularExpressionPropertyName = "ParserRegularExpression";
        /// <summary>
        /// The name of the ECCustomAttribute property that contains the transformation ECExpression of the PropertyTransformationExpression.
        /// </summary>
        public static readonly string TransformationECExpressionPropertyName = "TransformationECExpression";
        /// <summary>
        /// The name of the ECCustomAttribute property that contains the required symbol sets of the PropertyTransformationExpression.
        /// </summary>
        public static readonly string RequiredSymbolSetsPropertyName = "RequiredSymbolSets";

        /// <summary>
        /// Compile-time error on use, since the flag is true; kept only for the name.
        /// </summary>
        [Obsolete ("Use 'NameOfECCustomAttributeClass'", true)]
        public static string            ClassName { get { return NameOfECCustomAttributeClass; } }

        /// <summary>
        /// Setting this through the property setter also rebuilds m_parserRegex.
        /// </summary>
        private string                  m_parserRegularExpression;
        private string                  m_transformationECExpression;
        private string[]                m_requiredSymbolSets;
        /// <summary>
        /// Stays at its previous value when the pattern is set to null or empty, since only a
        /// non-empty pattern replaces it.
        /// </summary>
        private Regex                   m_parserRegex;
        
        /// <summary>
        /// Creates a new PropertyTransformationExpression (not populated with any values).
        /// </summary>
        public PropertyTransformationExpression ()
            {
            }
        
        /// <summary>
        /// Creates a new PropertyTransformationExpression.
        /// </summary>
        /// <param name="parserRegularExpression">The regular expression string that's passed into Regex to create the Parser.  May be null or empty.</param>
        /// <param name="transformationECExpression">The transformation expression to use for the transformation and gets passed into the Expression Evaluator.</param>
        /// <param name="requiredSymbolSets">List of symbol sets to use to evaluate the transformation expression.  May be null or empty.</param>
        public PropertyTransformationExpression (string parserRegularExpression, string transformationECExpression, params string[] requiredSymbolSets)
            {
            // Null and empty are both rejected, even though the exception type names only null.
            if (String.IsNullOrEmpty (transformationECExpression))
                throw ThrowingPolicy.Apply (new ArgumentNullException ("transformationECExpression"));

            // Assigned through the setter so a non-empty pattern is compiled now; an invalid
            // pattern throws here.
            ParserRegularExpression = parserRegularExpression;
            m_transformationECExpression = transformationECExpression;
            if (null != requiredSymbolSets)
                {
                // Copied so later changes to the caller's array do not alter this attribute.
                m_requiredSymbolSets = new String[requiredSymbolSets.Length];
                requiredSymbolSets.CopyTo (m_requiredSymbolSets, 0);
                }
            }

        /// <summary>
        /// This method gets called by the EncapsulatedECCustomAttribute::Set() method before applying the IECCustomAttributeHolder.
        /// </summary>
        /// <param name="customAttributeHolder">The IECCustomAttributeHolder that this PropertyTransformationExpression is about to be applied to.</param>
        public override void PrepareToApplyTo (IECProperty customAttributeHolder)
            {
            // Remove any PropertyTransformationEvaluator that may have been created using this PropertyTransformationExpression
            PropertyTransformationEvaluator.RemoveFrom (customAttributeHolder);
            }

        /// <summary>
        /// Called when an <see cref="IECCustomAttributeInstance"/> representing this PropertyTransformationExpression is created.
        /// </summary>
        /// <param name="customAttributeInstance">The IECInstance that identifies this PropertyTransformationExpression as an IECProperty custom attribute.</param>
        protected override void SetValueOfECCustomAttribute (IECInstance customAttributeInstance)
            {
            // ParserExpression
			if (!String.IsNullOrEmpty (ParserRegularExpression))
                customAttributeInstance[ParserRegularExpressionPropertyName].StringValue = ParserRegularExpression;
            else
                {
                // An empty pattern is stored as null rather than an empty string.
                IECPropertyValue parserProp = customAttributeInstance.GetPropertyValue (ParserRegularExpressionPropertyName);
                if (null != parserProp)
                    parserProp.SetToNull ();
				}

            // TransformationExpression
			if (!String.IsNullOrEmpty (TransformationECExpression))
                customAttributeInstance[TransformationECExpressionPropertyName].StringValue = TransformationECExpression;
            else
				{
                // An empty expression is stored as null, mirroring the parser pattern.
                IECPropertyValue transformationExpressionProp = customAttributeInstance.GetPropertyValue (TransformationECExpressionPropertyName);
                if (null != transformationExpressionProp)
                    transformationExpressionProp.SetToNull ();				
				}

            // Required symbol sets
            IECArrayValue symbolSets = customAttributeInstance[RequiredSymbolSetsPropertyName] as IECArrayValue;
            // Assumes the instance has this array property; cleared first so re-applying does not
            // append duplicates.
            symbolSets.Clear ();
            // A null list leaves the array empty.
            if (null != RequiredSymbolSets)
                {
                foreach (string symbolSet in RequiredSymbolSets)
                    {
                    IECPropertyValue value = symbolSets.Add ();
                    value.StringValue = symbolSet;
                    }
                }     
            }

        /// <summary>
        /// Called when an <see cref="IECCustomAttributeInstance"/> representing this PropertyTransformationExpression is passed into this PropertyTransformationExpression class.
        /// </summary>
        /// <param name="customAttributeHolder">The IECProperty to populate from the <paramref name="customAttributeInstance"/></param>
        /// <param name="customAttributeInstance">The IECInstance that identifies this PropertyTransformationExpression as an IECProperty custom attribute.</param>
        protected override void PopulateFromECCustomAttribute (IECProperty customAttributeHolder, IECInstance customAttributeInstance)
            {
            // ParserRegularExpression
			ParserRegularExpression = ECInstanceHelper.GetInstanceStringValue (customAttributeInstance,ParserRegularExpressionPropertyName, null);
			

            // TransformationExpression
			m_transformationECExpression = ECInstanceHelper.GetInstanceStringValue (customAttributeInstance,TransformationECExpressionPropertyName, null);
			
			// Required symbols sets
			m_requiredSymbolSets = ECInstanceHelper.GetInstanceStringArray (customAttributeInstance,RequiredSymbolSetsPropertyName, null);
			}
        
        /// <summary>
        /// Returns the parser regular expression for this PropertyTransformationExpression.
        /// </summary>
        public string ParserRegularExpression
            {
            // Null when the attribute defines no parser pattern.
            get 
				{ 
				return m_parserRegularExpression;
				}
            // Compiling here means GetParsed never has to build the regex for each value.
            internal set
                {
				m_parserRegularExpression = value;                
				// Null or empty skips compilation, so GetParsed then reports that no parser is
				// defined.
				if (!String.IsNullOrEmpty (m_parserRegularExpression))
					m_parserRegex = new Regex (m_parserRegularExpression, RegexOptions.Compiled);
                }
			}
            
        /// <summary>
        /// Returns the parser for this PropertyTransformationExpression.
        /// </summary>
        public Regex ParserRegex
            {
            // Null when no pattern is set, unless a former non-empty pattern left its regex in
            // place.
            get 
				{ 
				return m_parserRegex;
				}
			}
        
        /// <summary>
        /// Gets the transformation ECExpression for this PropertyTransformationExpression.
        /// </summary>
        public string TransformationECExpression
            {
            // May be null when read from an attribute instance that lacks the value.
            get 
				{ 
				return m_transformationECExpression;
				}
			}
        
        /// <summary>
        /// Gets a list of the required symbol sets for this PropertyTransformationExpression.
        /// </summary>
        public string[] RequiredSymbolSets
            {
            // Returned without copying, so a caller's edits change this attribute's list.
            get 
				{ 
				return m_requiredSymbolSets;
				}
			}
        }
    }
