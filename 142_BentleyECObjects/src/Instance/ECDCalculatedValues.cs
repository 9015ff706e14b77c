using System;

using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    internal partial class ECDCalculatedBooleanValue
        {
        /// <summary>
        /// Stores a calculated (or assigned) value and records whether it came from a successful calculation;
        /// an unchanged non-null value raises no change notice.
        /// </summary>
        internal void SetCalculatedValue (bool calculatedValue, bool successfullyCalculated)
            {
            State = successfullyCalculated ? CalculatedPropertyState.Calculated : CalculatedPropertyState.FailedToCalculate;
            if (!ECDValueContainer.IsNullProperty (this) && calculatedValue == ECDValueContainer.GetBooleanValue (this))
                return;

            // the setter stores without the read-only check and raises the change notice
            InternalValueNoReadOnlyCheck = calculatedValue;
            }
        }

    internal partial class ECDCalculatedDateTimeValue
        {
        /// <summary>
        /// Stores a calculated (or assigned) value and records whether it came from a successful calculation;
        /// an unchanged non-null value raises no change notice.
        /// </summary>
        internal void SetCalculatedValue (DateTime calculatedValue, bool successfullyCalculated)
            {
            State = successfullyCalculated ? CalculatedPropertyState.Calculated : CalculatedPropertyState.FailedToCalculate;
            if (!ECDValueContainer.IsNullProperty (this) && calculatedValue == ECDValueContainer.GetDateTimeValue (this))
                return;

            // the setter stores without the read-only check and raises the change notice
            InternalValueNoReadOnlyCheck = calculatedValue;
            }
        }
    }
