using ECN = Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
{
    /// <summary>
    /// A primitive value that gets its value from an expression calculation of another ECProperty
    /// </summary>
    public class CalculatedECDPoint2dValue : ECDPoint2dValue, IECCalculatedPropertyValue
        {
        /// <summary>
        /// Holds both the stored value and the calculation state; every value access in this class
        /// goes through it.
        /// </summary>
        private PrimitiveValueCalculator<Bentley.GeometryNET.DPoint2d> m_calculator;

        /// <summary>
        /// Construct an instance of a CalculatedECDPoint2dValue
        /// </summary>
        /// <param name="property">The ECProperty that defines this primitive value</param>
        /// <param name="container">The ECValueContainer in which this primitive value is found</param>
        /// <param name="arrayIndex">The index of this value in the containing array if it's an array element (or Immediate.NoArrayIndex if it's a simple value)</param>
        public CalculatedECDPoint2dValue (ECN.IECProperty property, IECValueContainer container, int arrayIndex)
            : base (property, container, arrayIndex)
            {
            // The delegate lets the generic calculator call the evaluator overload for DPoint2d,
            // since the calculator itself cannot pick the typed overload.
            m_calculator = new PrimitiveValueCalculator<Bentley.GeometryNET.DPoint2d> (this, (ECN.CalculatedECPropertyEvaluator evaluator, IECPropertyValue value, out Bentley.GeometryNET.DPoint2d? v) => { return evaluator.TryCalculateExpressionValue (value, out v); });
            }

        /// <summary>
        /// Reading goes through CalculatedValue, so base-class code that reads InternalValue also
        /// sees the calculated result.
        /// </summary>
        internal override Bentley.GeometryNET.DPoint2d InternalValue
            {
            get { return m_calculator.CalculatedValue; }
            // Writes the raw stored value, unlike DPoint2dValue, whose setter goes through
            // CalculatedValue.
            set { m_calculator.InternalValue = value; }
            }

        /// <summary>
        /// Get or set the CalculatedPropertyState of this value
        /// </summary>
        public ECN.CalculatedPropertyState State
            {
            get { return m_calculator.State; }
            set { m_calculator.State = value; }
            }

        /// <summary>
        /// method called to recalculate an expression-calculated value
        /// </summary>
        public bool Calculate (ECN.CalculatedECPropertyEvaluator evaluator) { return m_calculator.Calculate (evaluator); }

        /// <summary>
        /// Get or Set IECPrimitiveValue.DPoint2dValue
        /// </summary>
        public override Bentley.GeometryNET.DPoint2d DPoint2dValue
            {
            get { return m_calculator.CalculatedValue; }
            set { m_calculator.CalculatedValue = value; }
            }

        /// <summary>
        /// Gets a boolean value indicating whether this IECPropertyValue is readonly.
        /// </summary>
        public override bool IsReadOnly { get { return base.IsReadOnly || m_calculator.IsReadOnly; } }

        /// <summary>
        /// Gets a boolean value indicating whether the value is NULL.
        /// </summary>
        public override bool IsNull
            {
            // The getter reads DPoint2dValue first so that any pending calculation runs before
            // base.IsNull is checked; without it an uncalculated value could report the wrong null
            // state.
            get
                {
                // may cause the value to be calculated
                var calcedValue = DPoint2dValue;
                return base.IsNull;
                }
            }

        /// <summary>
        /// Returns a clone of this IECPropertyValue contained in the specified container
        /// </summary>
        public override IECPropertyValue Clone (IECValueContainer container)
            {
            // State is set before InternalValue, so the clone carries the same state and stored
            // point as this value.
            return new CalculatedECDPoint2dValue (Property, container, ArrayIndex) { State = State, InternalValue = InternalValue };
            }
        }
    }
