using System;
using System.Collections.Generic;

using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using StringCollection = System.Collections.Specialized.StringCollection;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Provides transformation of a property locals using a transformation expression on a property.
    /// </summary>
    public class PropertyTransformationEvaluator
        {
        /// <summary>
        /// Read once in the constructor from the property's custom attribute; this evaluator never
        /// refreshes it, which is why the expression type drops cached evaluators before a new
        /// attribute is applied.
        /// </summary>
        private PropertyTransformationExpression        m_expression;
        /// <summary>
        /// Holds the symbols published once per property; each evaluation builds a child context
        /// over it so per-call symbols never leak into the shared one.
        /// </summary>
        private ECContext                               m_sharedExpressionContext;

        // Keeping track of the parsed expression saves a lot of time since we won't need to parse when transforming target properties.  
        private Node                                    m_parsedExpression;    
        
        
        /// <summary>
        /// Registers the transformation provider globally once per process, before any instance
        /// publishes symbol sets by name through the global manager.
        /// </summary>
        static PropertyTransformationEvaluator ()
            {
            ECSymbolProviderManager.GlobalSymbolProviderManager.AddSymbolsProvider (new TransformationSymbolProvider ());
            }

        /// <summary>
        /// Creates a PropertyTransformationEvaluator from the input IECProperty.
        /// </summary>
        /// <param name="property">The IECProperty to create the PropertyTransformationEvaluator for.  This IECProperty must have a ECCustomAttribute of type 'PropertyTransformationExpression'.</param>
        public PropertyTransformationEvaluator (IECProperty property)
            {
            // Null is rejected before the attribute lookup, which would otherwise dereference it.
            if (null == property)
                throw ThrowingPolicy.Apply (new ArgumentNullException("property"));
                
            // A property without the attribute is a caller error; TryGetFromProperty checks
            // ExistsOn first so it never reaches this throw.
            m_expression = PropertyTransformationExpression.Get (property);
            if (null == m_expression)
                throw ThrowingPolicy.Apply (new ProgrammerException 
                    (String.Format (System.Globalization.CultureInfo.CurrentCulture, "Tried to construct a 'PropertyTransformationEvaluator' for the IECProperty '{0}:{1}.{2}' but this property does not have a PropertyTransformationExpression.",
                    property.ClassDefinition.Schema.FullName,
                    ((IECNamed)property.ClassDefinition).Name,
                    ((IECNamed)property).Name)));

            // The shared context must exist before either symbol set is published into it.
            m_sharedExpressionContext = new ECContext ();
            AddRequiredSymbolSets (property);
            
            // Always add symbols from the built-in symbol providers
            AddBuiltinSymbolSets (property);
            }
        
        /// <summary>
        /// Publishes the symbol sets the attribute names; a null list publishes none, leaving only
        /// the built-in set.
        /// </summary>
        private void AddRequiredSymbolSets (IECProperty property)
            {
            if (null == m_expression.RequiredSymbolSets)
                return;
                
            // The global manager takes a StringCollection, so the attribute's string array is
            // copied into one.
            StringCollection requiredSymbolSets = new StringCollection ();
            requiredSymbolSets.AddRange (m_expression.RequiredSymbolSets);
            ECSymbolProviderManager.GlobalSymbolProviderManager.PublishSymbols (m_sharedExpressionContext, property, requiredSymbolSets);
            }

        /// <summary>
        /// Always publishes the transformation set, so its helper methods are available even when
        /// the attribute lists no required sets.
        /// </summary>
        private void AddBuiltinSymbolSets (IECProperty property)
            {
            StringCollection requiredSymbolSets = new StringCollection ();
            requiredSymbolSets.Add (TransformationSymbolProvider.SymbolSet);
            ECSymbolProviderManager.GlobalSymbolProviderManager.PublishSymbols (m_sharedExpressionContext, property, requiredSymbolSets);
            }
        
        /// <summary>
        /// Returns the PropertyTransformationExpression this PropertyTransformationEvaluator is evaluating.
        /// </summary>
        public PropertyTransformationExpression TransformationExpression
            {
            get 
                { 
                return m_expression;
                }
            }

        /// <summary>
        /// Stores one evaluator per property in the property's extended data, so repeated lookups
        /// share the cached parse.
        /// </summary>
        private class Accessor : NamedValueAccessor <PropertyTransformationEvaluator, PropertyTransformationEvaluator> { }
        /// <summary>
        /// Finds the PropertyTransformationEvaluator associated with the input IECProperty.
        /// </summary>
        /// <param name="property">The property to get the property transformation evaluator for.</param>
        /// <param name="evaluator">PropertyTransformationEvaluator object associated with the input property, if the method returns true, otherwise null.</param>
        /// <returns>True if a PropertyTransformationEvaluator was found, otherwise false.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="property"/> is null.</exception>
        public static bool TryGetFromProperty (IECProperty property, out PropertyTransformationEvaluator evaluator)
            {
            if (null == property)
                throw ThrowingPolicy.Apply (new ArgumentNullException("property"));

            // A cached evaluator wins without re-reading the attribute.
            if (Accessor.TryGetFrom (property.ExtendedData, out evaluator))
                return true;

            // No attribute means no evaluator; the out value stays null from the failed cache
            // lookup.
            if (!PropertyTransformationExpression.ExistsOn (property))
                return false;

            // Built only after ExistsOn succeeds, so the constructor's missing-attribute throw is
            // not hit here, and cached for later calls.
            evaluator = new PropertyTransformationEvaluator (property);
            Accessor.SetIn (property.ExtendedDataValueSetter, evaluator);

            return true;
            }
            
        /// <summary>
        /// Evaluates the property transformation and sets the target property value by applying the transformation to the source and target property values.
        /// </summary>
        /// <param name="propMap">PropertyMap parameter that gets passed into the transformation method that provides context for the transformation (more specifically the PropertyMapContext and SchemaMapContext).</param>
        /// <param name="sourcePropertyValue">IECPropertyValue of the source IECInstance to be transformed.</param>
        /// <param name="targetPropertyValue">IECPropertyValue of the target IECInstance to be transformed.</param>
        /// <param name="failureException">Diagnostic information regarding why the call failed.</param>
        /// <returns>
        /// True if the target value was successfully constructed from the source value with the the transformation.  
        /// <br>False if there was a failure setting the target property class with the supplied PropertyMap and the diagnostic information regarding why the transformation failed is in the "failureException".  </br>
        /// </returns>
        public bool TryTransformPropertyValue (PropertyMap propMap, IECPropertyValue sourcePropertyValue, IECPropertyValue targetPropertyValue, out Exception failureException)
            {
            // Not guarded by a lock, so concurrent first calls may each parse; the last assignment
            // wins.
            if (null == m_parsedExpression)
                m_parsedExpression = ECEvaluator.ParseValueExpressionAndCreateTree (m_expression.TransformationECExpression);

            // We don't want to re-parse the expression so we have a cache of the m_sharedExpressionContext;
            ECContext context = new ECContext (m_sharedExpressionContext);

            // Add the source and target property values.
            context.AddSymbol (new PropertyValueSymbol ("SourceValue", sourcePropertyValue));
            // The helper methods look these symbols up by these exact names; renaming them here
            // breaks the helpers' lookups.
            context.AddSymbol (new PropertyValueSymbol ("TargetValue", targetPropertyValue));
            // Supplies the PropertyMap that GetMappedValue walks to find named value maps.
            context.AddSymbol (new ValueSymbol ("PropertyMap", propMap));

            // Shares the metadata cache with the parent so per-call child contexts reuse it.
            context.PropertyDisplayMetadataCache = m_sharedExpressionContext.PropertyDisplayMetadataCache;

            // Add the symbols specifically for this target/source combo
            StringCollection requiredSymbolSets = new StringCollection ();
            // Requests the transformation set and the property value set for this source and
            // target pair.
            requiredSymbolSets.Add (TransformationSymbolProvider.SymbolSet);
            requiredSymbolSets.Add ("Property");
            TransformationSymbolProvider transformationSymbolProvider = new TransformationSymbolProvider ();
            // Adds the transformation namespace to the per-call context; the pair passed as
            // context object is not read by this provider.
            transformationSymbolProvider.PublishSymbols (ref context, new KeyValuePair<IECPropertyValue, IECPropertyValue> (sourcePropertyValue, targetPropertyValue), requiredSymbolSets);
            ECPropertyValueSymbolProvider propertySymbolProvider = new ECPropertyValueSymbolProvider ();
            propertySymbolProvider.PublishSymbols (ref context, null, requiredSymbolSets);

            // Set before evaluation so every return path leaves it assigned; a null result returns
            // false with it still null.
            failureException = null;
            // Helper exceptions are expected to come back as an exception result rather than
            // propagate.
            ECEvaluationResult result = ECEvaluator.Evaluate (m_parsedExpression, context, new EvaluationOptions ());

            if (null == result)
                return false;

            if (result.IsException)
                {
                failureException = result.EvaluationException;
                return false;
                }

            // The target is written only on success; on any failure it keeps its previous value.
            targetPropertyValue.NativeValue = result.NativeValue;

            return true;
            }

        /// <summary>
        /// Removes the PropertyTransformationEvaluator from the input customAttributeHolder.
        /// </summary>
        /// <param name="customAttributeHolder">The IECCustomAttributeHolder from which to remove the PropertyTransformationEvaluator.</param>
        public static void RemoveFrom (IECProperty customAttributeHolder)
            {
            // Drops the cached evaluator so the next TryGetFromProperty rebuilds it from the
            // current attribute.
            Accessor.RemoveFrom (customAttributeHolder);
            }
        }
    }
