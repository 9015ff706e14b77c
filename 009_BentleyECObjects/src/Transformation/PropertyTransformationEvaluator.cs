using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Bentley.Collections;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Allows you to transform an IECProperty with a PropertyTransformationExpression custom attribute.
    /// </summary>
    public class PropertyTransformationEvaluator
        {
        private PropertyTransformationExpression m_expression;
        private ECContext m_sharedExpressionContext;
        private Bentley.ECObjects.Expressions.Node m_parsedExpression;

        /// <summary>
        /// Runs once per type, registering the transformation symbols with the global manager
        /// before any evaluator is built.
        /// </summary>
        static PropertyTransformationEvaluator()
            {
            // Add the ability to provide the ECObject symbol set for all evaluations;
            ECSymbolProviderManager.GlobalSymbolProviderManager.AddSymbolsProvider(new TransformationSymbolProvider());
            }

        /// <summary>
        /// Initializes a new instance of the PropertyTransformationEvaluator class
        /// </summary>
        /// <param name="property">An IECProperty which has the PropertyTransformationExpression custom attribute.</param>
        public PropertyTransformationEvaluator(IECProperty property)
            {
            if (null == property)
                throw ThrowingPolicy.Apply(new ArgumentNullException("property"));

            // The expression is read once here; PropertyTransformationExpression.PrepareToApplyTo
            // removes the cached evaluator so a changed attribute gets a new one.
            m_expression = EncapsulatedECCustomAttribute<IECProperty, PropertyTransformationExpression>.Get(property);

            if (null == m_expression)
                throw ThrowingPolicy.Apply(new ProgrammerException(string.Format(CultureInfo.CurrentCulture,
                    "Tried to construct a 'PropertyTransformationEvaluator' for the IECProperty '{0}:{1}.{2}' but this property does not have a PropertyTransformationExpression.",
                    property.ClassDefinition.Schema.FullName, property.ClassDefinition.Name, property.Name)));
            
            // Publish some commonly needed symbol sets to this evaluator.
            this.m_sharedExpressionContext = new ECContext();
            // Symbol sets named by the attribute go into the shared context; when the attribute
            // names none, only the built-in Transform set is added.
            AddRequiredSymbolSets(property);

            AddBuiltinSymbolSets(property);
            }

        private void AddRequiredSymbolSets(IECProperty property)
            {
            if (this.m_expression.RequiredSymbolSets == null)
                return;

            StringCollection requiredSymbolSets = new StringCollection();
            requiredSymbolSets.AddRange(this.m_expression.RequiredSymbolSets);
            ECSymbolProviderManager.GlobalSymbolProviderManager.PublishSymbols(m_sharedExpressionContext, property, requiredSymbolSets);
            }

        private void AddBuiltinSymbolSets(IECProperty property)
            {
            StringCollection requiredSymbolSets = new StringCollection();
            requiredSymbolSets.Add("Transform");
            ECSymbolProviderManager.GlobalSymbolProviderManager.PublishSymbols(m_sharedExpressionContext, property, requiredSymbolSets);
            }

        /// <summary>
        /// Allows you to retrieve the PropertyTransformationExpression associated with this evaluator.
        /// </summary>
        public PropertyTransformationExpression TransformationExpression
            {
            [DebuggerStepThrough]
            get { return this.m_expression; }
            }

        /// <summary>
        /// Attempts to retrieve (and create if necessary) a PropertyTransformationEvaluator from a IECPropertyProperty.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="evaluator"></param>
        public static bool TryGetFromProperty(IECProperty property, out PropertyTransformationEvaluator evaluator)
            {
            // A cached evaluator in the property's extended data is reused, so construction and
            // parsing happen once per property.
            if ( null == property)
                throw ThrowingPolicy.Apply(new ArgumentNullException("property"));
            
            // First, check for the existence of the NamedValueAccessor
            if (NamedValueAccessor<PropertyTransformationEvaluator, PropertyTransformationEvaluator>
                .TryGetFrom(property.ExtendedData, out evaluator))
                {
                return true;
                }

            // If no evaluator is preset, only return true if a PropertyTransformationExpression is found.
            if (!EncapsulatedECCustomAttribute<IECProperty, PropertyTransformationExpression>.ExistsOn(property))
                return false;

            // If the Evaluator attribute is not present create it and add it to the IECPropertys extended data.
            evaluator = new PropertyTransformationEvaluator(property);
            NamedValueAccessor<PropertyTransformationEvaluator, PropertyTransformationEvaluator>
                .SetIn(property.ExtendedDataValueSetter, evaluator);

            return true;
            }

        /// <summary>
        /// Attempts to evaluate a source property value and transform it into the value provided in
        /// the targetPropertyValue.
        /// </summary>
        /// <param name="sourcePropertyValue">The source property value to be evaluated.</param>
        /// <param name="targetPropertyValue">The target property value to update with the result.</param>
        /// <param name="failureException">On failure this will contain an exception (otherwise null).</param>
        /// <returns>True if the transformation succeeds (in which case failureException should be null, otherwise false).</returns>
        public bool TryTransformPropertyValue(PropertyMap propMap, IECInstance sourceInstance, IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue, out Exception failureException)
            {
            // Parsing is deferred to the first transform and the tree is then reused for every
            // value.
            if (null == this.m_parsedExpression)
                {
                m_parsedExpression = ECEvaluator.ParseValueExpressionAndCreateTree(m_expression.TransformationECExpression);
                }
            
            // Keep the shared symbols and add local symbols specific to this source and target
            ECContext localContext = new ECContext(m_sharedExpressionContext);
            localContext.AddSymbol(new PropertyValueSymbol("SourceValue", sourcePropertyValue));
            localContext.AddSymbol(new PropertyValueSymbol("TargetValue", targetPropertyValue));
            
            localContext.AddSymbol(new ValueSymbol("PropertyMap", propMap));

            localContext.PropertyDisplayMetadataCache = m_sharedExpressionContext.PropertyDisplayMetadataCache;

            // Add the IECPropertyProvider symbols.
            StringCollection symbolProviders = new StringCollection();
            symbolProviders.Add("Transform");
            symbolProviders.Add("Property");
            TransformationSymbolProvider tsp = new TransformationSymbolProvider();
            KeyValuePair<IECPropertyValue, IECPropertyValue> pair = new KeyValuePair<IECPropertyValue,IECPropertyValue>(sourcePropertyValue,targetPropertyValue);
            tsp.PublishSymbols(ref localContext, pair, symbolProviders);
            ECPropertyValueSymbolProvider propertySymbols = new ECPropertyValueSymbolProvider();
            propertySymbols.PublishSymbols(ref localContext, null,  symbolProviders);
            // Obtain the symbols for the parent object.
            if (null != sourceInstance)
                RegisterThisAndECObjectsProviders(sourceInstance, ref localContext, ref symbolProviders);

            failureException = null;

            ECEvaluationResult result = ECEvaluator.Evaluate(m_parsedExpression, localContext, new EvaluationOptions());
            // A null result returns false while failureException stays null, so callers cannot
            // rely on it being set on every failure.
            if (null == result)
                return false;

            if (result.IsException)
                {
                failureException = result.EvaluationException;
                return false;
                }

            // String results go through StringValue and all others through NativeValue, matching
            // the expression's result type.
            if (ECTypeHelper.IsString(result.ExpressionECType))
                targetPropertyValue.StringValue = result.StringValue;
            else
                targetPropertyValue.NativeValue = result.NativeValue;

            return true;
            }

        /// <summary>
        /// Adds the set names to the shared collection before each publish, so each provider sees
        /// its own name and the ones added earlier.
        /// </summary>
        private static void RegisterThisAndECObjectsProviders(IECInstance thisInstance, ref ECContext currentContext, ref StringCollection symbolSets)
            {
            symbolSets.Add("this");
            ECThisSymbolProvider thisSymbols = new ECThisSymbolProvider();
            thisSymbols.PublishSymbols(ref currentContext, thisInstance, symbolSets);

            symbolSets.Add("ECObjects");
            ECObjectsSymbolProvider objectsSymbols = new ECObjectsSymbolProvider();
            objectsSymbols.PublishSymbols(ref currentContext, null, symbolSets);
            }

        /// <summary>
        /// Attempts to evaluate a source property value and transform it into the value provided in
        /// the targetPropertyValue.
        /// </summary>
        /// <param name="sourcePropertyValue">The source property value to be evaluated.</param>
        /// <param name="targetPropertyValue">The target property value to update with the result.</param>
        /// <param name="failureException">On failure this will contain an exception (otherwise null).</param>
        /// <returns>True if the transformation succeeds (in which case failureException should be null, otherwise false).</returns>
        public bool TryTransformPropertyValue(PropertyMap propMap, IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue, out Exception failureException)
            {
            return TryTransformPropertyValue(propMap, null, sourcePropertyValue, targetPropertyValue, out failureException);
            }

        /// <summary>
        /// Allows you to remove the PropertyTransformationEvaluator from a IECPropertyProperty
        /// without raising an exception when there is nothing to remove.
        /// </summary>
        /// <param name="customAttributeHolder"></param>
        public static void RemoveFrom(IECProperty customAttributeHolder)
            {
            NamedValueAccessor<PropertyTransformationEvaluator, PropertyTransformationEvaluator>.RemoveFrom(customAttributeHolder);
            }

        /// <summary>
        /// Nested type for the named-value slot used to cache evaluators on properties.
        /// </summary>
        private class Accessor : NamedValueAccessor<PropertyTransformationEvaluator, PropertyTransformationEvaluator> { }
        }
    }
