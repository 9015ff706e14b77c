/*
 * A DPoint3d property value computed on demand by the evaluator attached to its property. Reads of
 * IsNull and DPoint3dValue go through EnsureCalculated, which chooses whether to recalculate and
 * runs Calculate while a flag blocks recursion. Calculate obtains a result from the evaluator and
 * then stores it via SetCalculatedValue, sets the value to null, or leaves the previous value in
 * place. SetCalculatedValue updates State every time, but writes the point and fires
 * OnECPropertyValueChanged only on a real change. Assigning DPoint3dValue directly checks
 * read-only status and validates before storing the point as a successful calculation.
 */
using System.Runtime.InteropServices;
using Bentley.GeometryNET;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    [System.Reflection.DefaultMember("Item")] // rename indexer property to normal name for full-trust wrappers
    internal class ECDCalculatedPoint3dValue : ECDDPoint3dValue, IECCalculatedPropertyValue
        {
        internal ECDCalculatedPoint3dValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        /// <summary>
        /// Current calculation status; reading State may turn NotCalculatedYet into Calculated on
        /// its own.
        /// </summary>
        private CalculatedPropertyState m_state;
        /// <summary>
        /// Set during Calculate, so reads of this value made by the evaluator return the stored
        /// point rather than recursing into another calculation.
        /// </summary>
        private bool m_calculating;

        // Gets the ECPropertyEvaluator
        protected CalculatedECPropertyEvaluator Evaluator
            {
            get
                {
                return CalculatedECPropertyEvaluator.GetFromProperty (Property);
                }
            }

        // Determines whether the calculation has been performed yet, and if not, performs it, validates it, and assures that an exception is thrown if it fails
        protected void EnsureCalculated ()
            {
            if (!m_calculating && State != CalculatedPropertyState.DoNotCalculate)
                {
                CalculatedECPropertyEvaluator evaluator = CalculatedECPropertyEvaluator.GetFromProperty (Property);
                // Default-value-only specifications are evaluated only while NotCalculatedYet; all
                // others are evaluated again on each read.
                if (State == CalculatedPropertyState.NotCalculatedYet || !evaluator.Specification.IsDefaultValueOnly)
                    {
                    m_calculating = true;
                    // Resetting in finally keeps the guard from staying set after an exception,
                    // which would disable calculation for good.
                    try { this.Calculate (evaluator); }
                    finally { m_calculating = false; }
                    }
                }
            }

        // Sets a calculated value into this property value
        internal void SetCalculatedValue (DPoint3d calculatedValue, [MarshalAs (UnmanagedType.U1)] bool successfullyCalculated)
            {
            // Success or failure is recorded even when the point turns out unchanged.
            State = successfullyCalculated ? CalculatedPropertyState.Calculated : CalculatedPropertyState.FailedToCalculate;
            // A null slot skips the comparison, so the first stored point is always written and
            // announced.
            if (!ECDValueContainer.IsNullProperty (this))
                {
                DPoint3d oldValue = this.InternalValue;
                if (calculatedValue == oldValue)
                    return;
                }

            this.InternalValue = calculatedValue;
            if (null != Instance)
                Instance.OnECPropertyValueChanged (this);
            }

        #region IECCalculatedPropertyValue implementation
        /// <inheritdoc />
        public virtual CalculatedPropertyState State
            {
            get
                {
                // A stored non-null value for a default-value-only specification is taken as
                // already Calculated, so no evaluation runs.
                if (m_state == CalculatedPropertyState.NotCalculatedYet &&
                    this.Evaluator.Specification.IsDefaultValueOnly &&
                    !ECDValueContainer.IsNullProperty (this))
                    {
                    m_state = CalculatedPropertyState.Calculated;
                    }
                return m_state;
                }
            set
                {
                m_state = value;
                }
            }
        #endregion
        
        #region IECPropertyValueObject optional properties
        /// <inheritdoc />
        public override bool IsReadOnly
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                return base.IsReadOnly || Evaluator.Specification.IsReadOnly ? true : false;
                }
            }

        /// <inheritdoc />
        public override bool IsNull
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                // Calculates before answering, so nullness matches the current result.
                EnsureCalculated ();
                return base.IsNull;
                }
            }
        #endregion
        #region IECPrimitiveValue implementation
        /// <inheritdoc />
        public override DPoint3d DPoint3dValue
            {
            get
                {
                EnsureCalculated ();
                return base.InternalValue;
                }

            set
                {
                // Re-assigning the current non-null point exits before CheckReadOnly, so no
                // read-only exception occurs in that case.
                if (!ECDValueContainer.IsNullProperty (this))
                    {
                    DPoint3d oldValue = base.InternalValue;
                    if (value == oldValue)
                        return;
                    }

                this.CheckReadOnly ();
                this.Validate (value);

                // Treated as a successful calculation, so State becomes Calculated.
                SetCalculatedValue (value, true);
                }
            }
        #endregion

        // Calculate this property
        /// <inheritdoc />
        [return: MarshalAs (UnmanagedType.U1)]
        public virtual bool Calculate (CalculatedECPropertyEvaluator evaluator)
            {
            DPoint3d? result = null;
            bool success = evaluator.TryCalculateExpressionValue (this, out result);
            // The stored point is replaced on success, when the specification does not ask to keep
            // the last valid value, or when the slot is null. A failure under
            // UseLastValidValueOnFailure with an existing point changes neither point nor State.
            if (success || !evaluator.Specification.UseLastValidValueOnFailure || ECDValueContainer.IsNullProperty (this))
                {
                // A non-null result from a failed evaluation is still stored, with State
                // FailedToCalculate; a null result sets the value to null.
                if (result != null)
                    SetCalculatedValue (result.Value, success);
                else
                    SetToNull();
                }

            return success;
            }
        }
    }
