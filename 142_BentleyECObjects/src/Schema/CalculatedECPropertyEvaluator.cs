/*
 * Evaluates the ECExpression of a calculated property specification against one ECInstance and
 * yields either the result's string value or the specification's failure value. The constructor
 * builds one ECContext per property. That context holds the instance-list method symbols whose
 * name followed by "(" appears in the expression, the specification's required symbol sets and the
 * "ECObjects" set. Each evaluation wraps this shared context with a one-instance list and a fresh
 * "this" symbol provider. The evaluation options and parsed expression tree are created on first
 * evaluation and reused afterwards. GetFromProperty caches evaluators in the property's extended
 * data, and RemoveFrom discards them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using Bentley.ECObjects;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;
using Bentley.Collections;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Does all the real work of calculated EC
    /// </summary>
    public class CalculatedECPropertyEvaluator
        {
        /// <summary>
        /// Calculated-property custom attribute read from the property; the constructor throws
        /// rather than leave it null, so later members use it without checks.
        /// </summary>
        CalculatedECPropertySpecification m_spec;        
        /// <summary>
        /// Symbols common to every instance evaluated for this property; per-call contexts are
        /// layered on top of it and never change it.
        /// </summary>
        private ECContext m_sharedExpressionContext;
        private EvaluationOptions m_evaluationOptions = null;
        /// <summary>
        /// Parsed once with m_evaluationOptions on the first TryCalculateExpressionStringValue call
        /// and reused for every later instance.
        /// </summary>
        Node m_parsedExpression;
        public static string GetRelatedInstanceMethodName = "GetRelatedInstance";
        public static string PropertyIndicator = "this";

        /// <summary>
        /// Registers the ECObjects symbol provider with the global manager at type initialization,
        /// before any constructor publishes the "ECObjects" set in AddBuiltinSymbolSets.
        /// </summary>
        static CalculatedECPropertyEvaluator()
            {
            ECSymbolProviderManager.GlobalSymbolProviderManager.AddSymbolsProvider(new ECObjectsSymbolProvider());
            }

        public CalculatedECPropertyEvaluator(IECProperty property)
            {
            if (property == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("property"));

            m_spec = EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>.Get(property);
            if (m_spec == null)
                throw ThrowingPolicy.Apply(new ProgrammerException("We should never construct a CalculatedECPropertyEvaluator for an IECProperty that is not known to be calculated"));

            // Build shared expression context for this calculated property
            // (we can share this context across all ECInstances that will calc this property, all we need to do is fixup the instance list, which can be done quickly).
            m_sharedExpressionContext = new ECContext();
            // The match is plain text: a symbol named "Foo" is added only when the expression
            // contains "Foo(".
            foreach (InstanceListMethodSymbol instanceListMethodSymbol in InstanceListMethodSymbols)
                {
                if (m_spec.ECExpression.Contains(instanceListMethodSymbol.Name + "("))
                    m_sharedExpressionContext.AddSymbol(instanceListMethodSymbol);
                }

            AddRequiredSymbolSets(property);

            AddBuiltinSymbolSets();            
            }

        private void AddRequiredSymbolSets (IECProperty property)
            {
            // Publishes nothing when the specification lists no required sets.
            if (m_spec.RequiredSymbolSets == null)
                return;
            StringCollection symSetCollection = new StringCollection();
            foreach (string symSet in m_spec.RequiredSymbolSets)
                symSetCollection.Add(symSet);
            // The property is passed as the context object, unlike the built-in sets, which are
            // published with null.
            ECSymbolProviderManager.GlobalSymbolProviderManager.PublishSymbols(m_sharedExpressionContext, property, symSetCollection);

            }

        /// <summary>
        /// Runs after AddRequiredSymbolSets, so the built-in "ECObjects" symbols are published into
        /// the context last.
        /// </summary>
        private void AddBuiltinSymbolSets ()
            {
            StringCollection builtinSymSetCollection = new StringCollection();
            builtinSymSetCollection.Add("ECObjects");
            // collect
            ECSymbolProviderManager.GlobalSymbolProviderManager.PublishSymbols(m_sharedExpressionContext, null, builtinSymSetCollection);
            }

        /// <summary>
        /// Return our specification
        /// </summary>
        public CalculatedECPropertySpecification Specification
            {
            [DebuggerStepThrough]
            get { return m_spec; }
            }

        /// <summary>
        /// returns whether calculated value is valide and sets it, otherwise calc value is set to the failure value and returns false all is logged.
        /// </summary>
        /// <param name="ecInstance"></param>
        /// <param name="calculatedValue"></param>
        /// <returns></returns>
        public bool TryCalculateExpressionStringValue (IECInstance ecInstance, out string calculatedValue)
            {
            try
                {
                // Options must exist before parsing, because the tree is built with them;
                // AllowNull is switched on for the legacy options.
                if (m_evaluationOptions == null)
                    {
                    m_evaluationOptions = EvaluationOptions.CreateLegacyOptions();
                    m_evaluationOptions.AllowNull = true;
                    }
                if (m_parsedExpression == null)
                    {
                    m_parsedExpression = ECEvaluator.ParseValueExpressionAndCreateTree(m_spec.ECExpression, m_evaluationOptions);
                    }
                // A new single-entry list per call keeps each instance out of the shared context,
                // which would otherwise keep the previous instance.
                ECInstanceList ecInstanceList = new ECInstanceList(1);   // reusing expressionContext, we need to clear out instance list.
                ecInstanceList.Add(ecInstance);

                ECContext expressionContext = new ECContext(m_sharedExpressionContext, ecInstanceList);
                // The display metadata cache is carried over from the shared context.
                expressionContext.PropertyDisplayMetadataCache = m_sharedExpressionContext.PropertyDisplayMetadataCache;


                // The expressionContext is shared so we have to put in the right this symbol provider
                ECThisSymbolProvider thisSymProv = new ECThisSymbolProvider();
                StringCollection thisSymbolSetName = new StringCollection();
                thisSymbolSetName.Add("this");
                // "this" depends on the instance being evaluated, so it is published into the
                // per-call context on every call rather than once in the constructor.
                thisSymProv.PublishSymbols(ref expressionContext, ecInstance, thisSymbolSetName);

                // calculate
                ECEvaluationResult result = ECEvaluator.Evaluate(m_parsedExpression, expressionContext, m_evaluationOptions);
                // A null result, a null value or an exception result all count as failure: a
                // warning is logged, the failure value is returned, and the method returns false.
                if (result == null || result.IsNull || result.IsException)
                    {
                    ECObjects.Logger.warning("Failed to calculate value for ECExpression \"" + Specification.ECExpression + "\" on ECInstance " + ecInstance.ToString());
                    calculatedValue = Specification.FailureValue;
                    return false;
                    }

                calculatedValue = result.StringValue;
                return true;
                }
            catch (Exception ex)
                {
                // Any exception thrown while parsing or evaluating is logged, with the brief
                // message at debug level, and turned into the failure value instead of
                // propagating.
                ECObjects.Logger.warning("Failed to calculate value for ECExpression \"" + Specification.ECExpression + "\" on ECInstance " + ecInstance.ToString());
                string briefMessage, detailMessage;
                HandlingPolicy.BuildStandardExceptionMessages(ex, new StackTrace(), out briefMessage, out detailMessage);
                ECObjects.Logger.debug(briefMessage);
                calculatedValue = Specification.FailureValue;
                }

            // Reached only through the catch block; every successful path returns earlier.
            return false;
            }

        /// <summary>
        /// Create or return an evaluator for a property
        /// </summary>
        public static CalculatedECPropertyEvaluator GetFromProperty (IECProperty property)
            {
            if (property == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("property"));

            // Use the property's extendedData as the storage for the evaluator so that we don't take up space in the property for the evaluator
            // until it's needed.
            CalculatedECPropertyEvaluator evaluator;
            // An evaluator already attached to the property is returned without rechecking the
            // custom attribute.
            if (Accessor.TryGetFrom(property.ExtendedData, out evaluator))
                return evaluator;

            // Return null if property is not calculated            
            if (!EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>.ExistsOn(property))
                {
                // Nothing is cached for a non-calculated property, so each later call repeats the
                // custom attribute check.
                return null;
                }

            // Create and attach the evaluator.
            evaluator = new CalculatedECPropertyEvaluator(property);
            // Attaching the evaluator makes later calls for this property reuse its shared context
            // and parsed tree.
            Accessor.SetIn(property.ExtendedDataValueSetter, evaluator);
            return evaluator;
            }

        public static void RemoveFrom (IECProperty property)
            {
            Accessor.RemoveFrom(property.ExtendedData);
            }

        static public bool ExistsOn (IECProperty property)
            {
            CalculatedECPropertyEvaluator calculatedECPropertyEvaluator = GetFromProperty(property);
            // Creates and attaches an evaluator as a side effect when the property is calculated.
            return null == calculatedECPropertyEvaluator ? false : true;
            }

        static IList<InstanceListMethodSymbol> s_instanceListMethodSymbols = null;
        static public IList<InstanceListMethodSymbol> InstanceListMethodSymbols
            {
            get
                {
                // Returns the stored list once set; otherwise it creates an empty list and stores
                // it, so every caller gets the same list instance.
                if (s_instanceListMethodSymbols != null)
                    return s_instanceListMethodSymbols;
                    {
                    IList<InstanceListMethodSymbol> instanceListMethodSymbols = new List<InstanceListMethodSymbol>();
                        {
                        if (s_instanceListMethodSymbols == null)
                            s_instanceListMethodSymbols = instanceListMethodSymbols;
                        }
                    }
                return s_instanceListMethodSymbols;
                }
            }

        /// <summary>
        /// Typed slot in a property's extended data, read by GetFromProperty, written on creation
        /// and cleared by RemoveFrom.
        /// </summary>
        private class Accessor : NamedValueAccessor<CalculatedECPropertyEvaluator, CalculatedECPropertyEvaluator>
            {
            }
        }
    }
