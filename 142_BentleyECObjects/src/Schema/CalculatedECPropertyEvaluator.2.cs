using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Forward accessor implementations.  Should not be used from outside this file.
    /// </summary>
    public class SchemaContextAccessor : Bentley.Collections.NamedValueAccessor<SchemaContextAccessor, object>
        {
        public SchemaContextAccessor () { }
        }

    /// <summary>
    /// Provides the evaluation logic for the CalculatedProperty ECCustomAttribute/ECPropertyExtension
    //// Encapsulated as extended data of the associated IECProperty.
    /// </summary>
    public class CalculatedECPropertyEvaluator
        {
        #region Implementation -- private nested class
        private class Accessor : Bentley.Collections.NamedValueAccessor<CalculatedECPropertyEvaluator, CalculatedECPropertyEvaluator> { } // defines the private extendedData key for accessing us in the property
        #endregion Implementation -- private nested class

        #region Implementation -- members
        private CalculatedECPropertySpecification                       m_spec;
        private ECContext                                               m_sharedExpressionContext;  // holds symbols common to all instances of the property, e.g. GetRelatedInstance
        private Node                                                    m_parsedExpression;
        #endregion Implementation -- members

        #region Public Interface

        /// <summary>
        /// Construct and attach to the given property
        /// </summary>
        public CalculatedECPropertyEvaluator (IECProperty property)
            {
            if (null == property)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("property"));
            
            m_spec = EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>.Get(property);
            if (null == m_spec)
                throw ThrowingPolicy.Apply(new ProgrammerException("We should never construct a CalculatedECPropertyEvaluator for an IECProperty that is not known to be calculated"));

            // Create our ECContext
            m_sharedExpressionContext = new ECContext ();

            // Scan the expression for calls to our instanceListMethods.  Add each used method to the shared context as a symbol
            foreach (InstanceListMethodSymbol ssym in CalculatedECPropertyEvaluator.InstanceListMethodSymbols)
                {
                // A plain text match: a method name that appears only inside a string literal or
                // as a suffix of a longer name still adds the symbol, which is harmless because
                // the symbol goes unused.
                if (m_spec.ECExpression.Contains (ssym.Name + "("))
                    m_sharedExpressionContext.AddSymbol (ssym);
                }

            // Runs after the instance-list symbols are added, so published symbol sets are layered
            // into the same shared context.
            AddRequiredSymbolSets (property);
            }

        private void AddRequiredSymbolSets (IECProperty property)
            {
            // A null list means no symbol sets are published; an empty list still reaches
            // PublishSymbols with an empty collection.
            if (m_spec.RequiredSymbolSets == null)
                return;

            var symbolSetList = new StringCollection();
            foreach (var symbolSet in m_spec.RequiredSymbolSets)
                symbolSetList.Add(symbolSet);

            ECSymbolProviderManager.GlobalSymbolProviderManager.PublishSymbols(m_sharedExpressionContext, property, symbolSetList);
            }

        /// <summary>
        /// Get the specification associated with this calculated property.
        /// </summary>
        public CalculatedECPropertySpecification Specification
            {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_spec; }
            }

        public bool TryCalculateExpressionStringValue(IECInstance ecInstance, out string calculatedValue)
            {
            try
                {
                // The tree is parsed on first use and then reused for every instance, so changes
                // to the specification's expression after the first call have no effect.
                if (null == m_parsedExpression)
                    m_parsedExpression = ECEvaluator.ParseValueExpressionAndCreateTree (m_spec.ECExpression);

                // Create an InstanceListSymbol explicitly for the specified ecInstance
                ECInstanceList explicitECInstanceList = new ECInstanceList (1); // One instance after this code, so capacity = 1;
                // The caller's instance becomes the only entry, so GetRelatedInstance always sees
                // this object at index 0.
                explicitECInstanceList.Add (ecInstance);

                // Create a bridging context
                ECContext bridgingECContext = new ECContext (m_sharedExpressionContext, explicitECInstanceList);
                // The bridging context is new per call, so the shared display metadata cache is
                // copied in to avoid rebuilding it on every evaluation.
                bridgingECContext.PropertyDisplayMetadataCache = m_sharedExpressionContext.PropertyDisplayMetadataCache;

                // Add the right-hand-side symbol to the context: this refers to the instances explictly specified by the caller.
                bridgingECContext.AddSymbol (new InstanceListSymbol (PropertyIndicator, explicitECInstanceList));

                // Now evaluate the expressione
                ECEvaluationResult evalResult = ECEvaluator.Evaluate(m_parsedExpression, bridgingECContext);

                // Did we pass?
                if (null == evalResult)
                    {
                    // A null result counts as failure; the failure value from the specification is
                    // returned along with false.
                    ECObjects.Logger.error("Failed to calculate value for ECExpression \"" + Specification.ECExpression + "\" on ECInstance " + ecInstance.ToString());
                    calculatedValue = Specification.FailureValue;
                    return (false);
                    }
                
                // We passed!
                calculatedValue = evalResult.StringValue;
                return (true);
                }
            catch (Exception e)
                {
                // Any exception, including a parse failure, becomes the same failure value and
                // false, so callers never see an exception from evaluation. If the parse failed,
                // the next call tries it again.
                HandlingPolicy.Apply (e);
                ECObjects.Logger.error("Failed to calculate value for ECExpression \"" + Specification.ECExpression + "\" on ECInstance " + ecInstance.ToString());
                calculatedValue = Specification.FailureValue;
                return (false);
                }
            }

        /// <summary>
        /// Evaluates the expression for the instance that holds propertyValue; null if the evaluation failed or gave
        /// a null value.
        /// </summary>
        private ECEvaluationResult EvaluateFor (IECPropertyValue propertyValue)
            {
            IECInstance ecInstance = propertyValue.Instance;
            try
                {
                if (null == m_parsedExpression)
                    m_parsedExpression = ECEvaluator.ParseValueExpressionAndCreateTree (m_spec.ECExpression);

                ECInstanceList explicitECInstanceList = new ECInstanceList (1);
                explicitECInstanceList.Add (ecInstance);
                ECContext bridgingECContext = new ECContext (m_sharedExpressionContext, explicitECInstanceList);
                bridgingECContext.PropertyDisplayMetadataCache = m_sharedExpressionContext.PropertyDisplayMetadataCache;
                bridgingECContext.AddSymbol (new InstanceListSymbol (PropertyIndicator, explicitECInstanceList));

                ECEvaluationResult evalResult = ECEvaluator.Evaluate (m_parsedExpression, bridgingECContext);
                if (null != evalResult && !evalResult.IsNull)
                    return evalResult;
                }
            catch (Exception e)
                {
                HandlingPolicy.Apply (e);
                }
            ECObjects.Logger.error ("Failed to calculate value for ECExpression \"" + Specification.ECExpression + "\" on ECInstance " + ecInstance);
            return null;
            }

        /// <summary>
        /// Evaluates for propertyValue and reads the result as T. On failure the specification's failure value (read by
        /// parseFailureValue, null if it doesn't parse) is returned along with false.
        /// </summary>
        private bool TryCalculate<T> (IECPropertyValue propertyValue, Func<ECEvaluationResult, T> read, Func<string, T?> parseFailureValue, out T? calculatedValue) where T : struct
            {
            ECEvaluationResult evalResult = EvaluateFor (propertyValue);
            if (null != evalResult)
                {
                try
                    {
                    calculatedValue = read (evalResult);
                    return true;
                    }
                catch (Exception e)
                    {
                    if (!(e is FormatException || e is InvalidCastException || e is OverflowException))
                        throw;
                    ECObjects.Logger.error ("The value of ECExpression \"" + Specification.ECExpression + "\" has the wrong type: " + e.Message);
                    }
                }
            calculatedValue = string.IsNullOrEmpty (Specification.FailureValue) ? null : parseFailureValue (Specification.FailureValue);
            return false;
            }

        static T? Parse<T> (string text, Func<string, T> parse) where T : struct
            {
            try
                {
                return parse (text);
                }
            catch (Exception e)
                {
                if (e is FormatException || e is OverflowException || e is ECObjectsException)
                    return null;
                throw;
                }
            }

        static Bentley.Geometry.DPoint3d ReadPoint (ECEvaluationResult evalResult)
            {
            object value = evalResult.NativeValue;
            if (value is Bentley.Geometry.DPoint3d)
                return (Bentley.Geometry.DPoint3d) value;
            if (value is Bentley.Geometry.DPoint2d)
                {
                Bentley.Geometry.DPoint2d point2d = (Bentley.Geometry.DPoint2d) value;
                return new Bentley.Geometry.DPoint3d { x = point2d.x, y = point2d.y };
                }
            if (value is string)
                {
                Bentley.Geometry.DPoint3d point;
                ECObjects.StringToPoint (out point, (string) value);
                return point;
                }
            throw new InvalidCastException ("Not a point: " + value);
            }

        static Bentley.Geometry.DPoint3d ParsePoint (string text)
            {
            Bentley.Geometry.DPoint3d point;
            ECObjects.StringToPoint (out point, text);
            return point;
            }

        /// <summary>Calculates the value of an integer property; see <see cref="TryCalculateExpressionStringValue"/>.</summary>
        public bool TryCalculateExpressionValue (IECPropertyValue propertyValue, out int? calculatedValue)
            {
            return TryCalculate (propertyValue, r => r.IntValue, t => Parse (t, ECObjects.StringToInt), out calculatedValue);
            }

        /// <summary>Calculates the value of a long property.</summary>
        public bool TryCalculateExpressionValue (IECPropertyValue propertyValue, out long? calculatedValue)
            {
            return TryCalculate (propertyValue, r => r.LongValue, t => Parse (t, ECObjects.StringToInt64), out calculatedValue);
            }

        /// <summary>Calculates the value of a double property.</summary>
        public bool TryCalculateExpressionValue (IECPropertyValue propertyValue, out double? calculatedValue)
            {
            return TryCalculate (propertyValue, r => r.DoubleValue, t => Parse (t, ECObjects.StringToDouble), out calculatedValue);
            }

        /// <summary>Calculates the value of a boolean property.</summary>
        public bool TryCalculateExpressionValue (IECPropertyValue propertyValue, ref bool? calculatedValue)
            {
            bool? value;
            bool calculated = TryCalculate (propertyValue, r => r.BooleanValue, t => Parse (t, ECObjects.StringToBoolean), out value);
            calculatedValue = value;
            return calculated;
            }

        /// <summary>Calculates the value of a dateTime property.</summary>
        public bool TryCalculateExpressionValue (IECPropertyValue propertyValue, ref DateTime? calculatedValue)
            {
            DateTime? value;
            bool calculated = TryCalculate (propertyValue, r => r.DateTimeValue, t => Parse (t, text => { DateTime d; ECObjects.StringToDateTime (out d, text); return d; }), out value);
            calculatedValue = value;
            return calculated;
            }

        /// <summary>Calculates the value of a point2d property.</summary>
        public bool TryCalculateExpressionValue (IECPropertyValue propertyValue, out Bentley.GeometryNET.DPoint2d? calculatedValue)
            {
            Func<Bentley.Geometry.DPoint3d, Bentley.GeometryNET.DPoint2d> to2d = p => new Bentley.GeometryNET.DPoint2d (p.x, p.y);
            return TryCalculate (propertyValue, r => to2d (ReadPoint (r)), t => Parse (t, text => to2d (ParsePoint (text))), out calculatedValue);
            }

        /// <summary>Calculates the value of a point3d property.</summary>
        public bool TryCalculateExpressionValue (IECPropertyValue propertyValue, out Bentley.GeometryNET.DPoint3d? calculatedValue)
            {
            Func<Bentley.Geometry.DPoint3d, Bentley.GeometryNET.DPoint3d> to3d = p => new Bentley.GeometryNET.DPoint3d (p.x, p.y, p.z);
            return TryCalculate (propertyValue, r => to3d (ReadPoint (r)), t => Parse (t, text => to3d (ParsePoint (text))), out calculatedValue);
            }

        /// <summary>
        /// Try to get the calculated property evaluator from the property.  If the evaluator does not already exist,
        /// one will be constructed and encapsulated with the property (if the property is appropriately marked with the CalculatedProperty
        /// extension/ECCustomAttribute pair.
        /// </summary>
        public static CalculatedECPropertyEvaluator GetFromProperty(IECProperty property)
            {
            if (property == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("property"));

            CalculatedECPropertyEvaluator assessor;
            // A cached evaluator is returned before the custom attribute is checked, so an
            // attached evaluator is used even if the attribute is later taken off.
            if (Accessor.TryGetFrom(property.ExtendedData, out assessor))
                return assessor;

            // If not explicitly marked calculated, we can't actually evaluate the property and just return null.
            // We must perform this check after checking the property for an existing evaluator to avoid silently
            // skipping nonusable ECProperty instances
            if (!EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>.ExistsOn(property)) // is it marked as a CalculatedProperty + extension?
                return null;    

            // Construct an evaluator and attach it.
            assessor = new CalculatedECPropertyEvaluator (property);            
            // Stored in the property's extended data so later calls reuse the parsed tree and
            // shared context.
            Accessor.SetIn (property.ExtendedDataValueSetter, assessor);
            
            return assessor;
            }

        /// <summary>
        /// Remove the property evaluator from the given ECProperty, if one had been attached
        /// </summary>
        public static void RemoveFrom (IECProperty property)
            {
            // After removal the next GetFromProperty builds a fresh evaluator that re-reads the
            // specification.
            Accessor.RemoveFrom (property.ExtendedData);
            }

        /// <summary>
        /// Test the IECProperty to see if we should have a CalculatedECPropertyEvaluator.
        /// </summary>
        public static bool ExistsOn (IECProperty property)
            {
            // Just try to get and check for null
            CalculatedECPropertyEvaluator eval = GetFromProperty(property);
            // Calling this has a side effect: it constructs and attaches an evaluator when the
            // property is marked calculated.
            return (null != eval);
            }

        #endregion Public Interface

        #region InstanceListMethodSymbols and their supporting classes for parsing ECExpressions
        public static string GetRelatedInstanceMethodName = "GetRelatedInstance";

        public static string PropertyIndicator = "this";

        private static IList<InstanceListMethodSymbol> s_instanceListMethodSymbols = null;
        
        public static IList<InstanceListMethodSymbol> InstanceListMethodSymbols
            {
            get
                {
                // Lazy initialisation without a lock; two threads may both build a list, and
                // either may end up cached. Both lists hold an equivalent symbol, so either result
                // works.
                if (null != s_instanceListMethodSymbols)
                    return s_instanceListMethodSymbols;

                IList<InstanceListMethodSymbol> symList = new List<InstanceListMethodSymbol> ();
                // The symbol binds GetRelatedInstance by name to the static method on
                // CalculatedECPropertyGetRelatedInstance, so renaming that method breaks
                // expression evaluation.
                TypeIdentifier callerIdentifier = new TypeIdentifier (typeof (CalculatedECPropertyGetRelatedInstance));
                InstanceListMethodSymbol methodSym;
                methodSym = new InstanceListMethodSymbol (GetRelatedInstanceMethodName, callerIdentifier, GetRelatedInstanceMethodName);
                symList.Add (methodSym);

                // Now figure out if you can assign to our internally cached value...
                if (s_instanceListMethodSymbols == null)
                    s_instanceListMethodSymbols = symList; // make it the officially shared version.  Note:  this allows concurrent usage!

                return (s_instanceListMethodSymbols);
                }
            }
        #endregion InstanceListMethodSymbols and their supporting classes for parsing ECExpressions
        }
    }
