/*
 * Runs a calculation delegate for the nullable primitive value it owns and writes the result back
 * into that owner. Calculate calls the delegate and then takes one of three paths: it stores the
 * result, keeps the old value when the specification allows that, or marks the calculation as
 * failed and stores the delegate's fallback or null. Reading CalculatedValue recalculates,
 * depending on State and the specification. Its setter rejects changes the specification does not
 * allow. State is shared by all of these paths and records the outcome of the last calculation or
 * assignment.
 */
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Instance
{
    /// <summary>
    /// A class to perform calculation logic for primitive types.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class PrimitiveValueCalculator<T> where T : struct
        {
        internal delegate bool CalculationDelegate(CalculatedECPropertyEvaluator evaluator, IECPropertyValue pv, out T? nullable);

        private CalculationDelegate m_calculationDelegate;

        private ECNullablePrimitiveValue<T> Owner { get; set; }
        internal CalculatedPropertyState State { get; set; }

        internal T InternalValue
            {
            set
                {
                // CheckReadOnly runs first. On a read-only property it throws once the owner
                // already holds a value, even if the new value is equal.
                Owner.CheckReadOnly();
                Owner.Validate(value);
                State = CalculatedPropertyState.Calculated;

                // The owner is written and notified only when it is null or holds a different
                // value, so assigning an equal value is silent. State is still set to Calculated.
                if (!Owner.HasValue || !value.Equals(Owner.InternalValueWithoutNullCheck))
                    {
                    Owner.InternalValueWithoutNullCheck = value;
                    if (Owner.Instance != null)
                        {
                        Owner.Instance.OnECPropertyValueChanged(Owner);
                        }
                    }
                }
            }

        internal PrimitiveValueCalculator(ECNullablePrimitiveValue<T> owner, CalculationDelegate del)
            {
            Owner = owner;
            m_calculationDelegate = del;
            }

        internal bool Calculate(CalculatedECPropertyEvaluator evaluator)
            {
            bool hasCalculatedValue = false;
            T? newValue;

            // When the delegate returns false, it may still leave a fallback in newValue, which
            // the failure branch below uses.
            if (m_calculationDelegate(evaluator, Owner, out newValue))
                {
                InternalValue = newValue.Value;
                hasCalculatedValue = true;
                }

            else if (evaluator.Specification.UseLastValidValueOnFailure && Owner.HasValue)
                {
                // keep the old value...
                }

            else
                {
                // This branch runs when the calculation failed and either the specification does
                // not ask to keep the last valid value or the owner has no value to keep.
                State = CalculatedPropertyState.FailedToCalculate;

                if (newValue.HasValue)
                    InternalValue = newValue.Value;
                else
                    Owner.SetToNull();

                return false;
                }

            return hasCalculatedValue;
            }

        internal T CalculatedValue
            {
            get
                {
                CalculatedECPropertyEvaluator evaluator = CalculatedECPropertyEvaluator.GetFromProperty(Owner.Property);

                // With IsDefaultValueOnly set, only the first read (NotCalculatedYet) calculates.
                // Later reads return the stored value, and DoNotCalculate never calculates.
                if (State != CalculatedPropertyState.DoNotCalculate
                    && (!evaluator.Specification.IsDefaultValueOnly || State == CalculatedPropertyState.NotCalculatedYet))
                    Calculate(evaluator);

                return Owner.InternalValueWithoutNullCheck;
                }

            set
                {
                // Equal values are skipped before CanBeSet is checked, so assigning the current
                // value again does not throw.
                if (!Owner.HasValue || !value.Equals(Owner.InternalValueWithoutNullCheck))
                    {
                    CalculatedECPropertyEvaluator evaluator = CalculatedECPropertyEvaluator.GetFromProperty(Owner.Property);
                    if (!evaluator.Specification.CanBeSet)
                        {
                        throw ThrowingPolicy.Apply(new ECObjectsException.ReadOnly(Owner)); // SubType will have already claimed property is not read only
                        }

                    InternalValue = value;
                    }
                }
            }

        internal bool IsReadOnly
            {
            get
                {
                CalculatedECPropertyEvaluator evaluator = CalculatedECPropertyEvaluator.GetFromProperty(Owner.Property);
                return !(evaluator.Specification.IsReadOnly == false);
                }
            }
        }
}
