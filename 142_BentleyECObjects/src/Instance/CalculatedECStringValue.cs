/*
 * Holds a string property value that is computed on demand from a calculated-property expression
 * rather than stored. Reading StringValue gets the evaluator for the property and, unless m_state
 * or the specification allows it to be skipped, runs Calculate. Calculate stores its result
 * through SetInternalStringValue, which marks the state Calculated and notifies the owning
 * instance when the text changes. Writing is allowed only when the specification says the value
 * can be set; if the specification has a parser regex, the named groups of the new text are first
 * written to sibling properties of the same instance.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

using Bentley.Exceptions;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// This is an ECStringValue that is created on the fly from calculated expression for properties who's value is not persisted. ie calculatedPropertySpecification with the
    /// ECPropertyValueType = Subsequent
    /// </summary>
    public class CalculatedECStringValue : ECStringValue, IECCalculatedPropertyValue
        {
        /// <summary>
        /// Tells the StringValue getter whether it may return the cached InternalValue without
        /// evaluating; Calculate, SetInternalStringValue and the public State setter all change it.
        /// </summary>
        CalculatedPropertyState m_state;

        public CalculatedECStringValue(IECProperty property, IECValueContainer container, int arrayIndex) : base (property, container, arrayIndex)
            {

            }
        /// <summary>
        /// get/sets the value of this property from a string value. 
        /// </summary>
        public override string StringValue
            {
            get
                {
                CalculatedECPropertyEvaluator evaluator = CalculatedECPropertyEvaluator.GetFromProperty(this.Property);

                // Most of the time, we cannot avoid the expression calculations, but in this special case we can.
                if (this.m_state == CalculatedPropertyState.DoNotCalculate || (evaluator.Specification.IsDefaultValueOnly && this.m_state != CalculatedPropertyState.NotCalculatedYet))
                    return this.InternalValue != null ? this.InternalValue : string.Empty;

                // Evaluation may fail, in which case InternalValue holds either the last valid
                // value or the specification's FailureValue, so the getter still returns a string
                // and never null.
                this.Calculate(evaluator);
                return this.InternalValue != null ? this.InternalValue : string.Empty;
                }

            set
                {
                CalculatedECPropertyEvaluator evaluator = CalculatedECPropertyEvaluator.GetFromProperty(Property);
                // This equality check runs before CheckReadOnly, so assigning the current value is
                // a silent no-op even on a read-only property.
                if (value == this.InternalValue)
                    return;

                this.CheckReadOnly();
                this.Validate(value);

                if (!evaluator.Specification.CanBeSet)
                    throw ThrowingPolicy.Apply (new ECObjectsException.ReadOnly(this));

                // Without a regex the whole string is stored as is, and no other property is
                // touched.
                Regex regex = evaluator.Specification.ParserRegex;
                if (regex == null)
                    {
                    this.SetInternalStringValue(value);
                    return;
                    }

                try
                    {
                    this.ParseValueIntoPropertyValues(value, regex);
                    }
                catch (Exception e)
                    {
                    // Any failure while parsing is rethrown as CantChangeValue, with the property
                    // name, pattern and value in the localized message. This includes a failed
                    // match or an error setting a child property.
                    throw ThrowingPolicy.Apply(new ECObjectsException.CantChangeValue(string.Format(ECObjects.GetLocalizedString("Property_0_FailedToParseRegularExpression_1_For_2"), Property.Name, regex, value), e));
                    }
                }
            }

        /// <summary>
        /// A calculated string is never null; the getter substitutes an empty string for a null
        /// InternalValue.
        /// </summary>
        public override bool IsNull { [DebuggerStepThrough] get { return false; } }

        public override bool IsReadOnly
            {
            get
                {
                if (base.IsReadOnly)
                    return true;

                CalculatedECPropertyEvaluator evaluator = CalculatedECPropertyEvaluator.GetFromProperty (Property);
                return evaluator.Specification.IsReadOnly;
                }
            }

        /// <summary>
        /// State of Calculated Value
        /// </summary>
        public CalculatedPropertyState State
            {
            [DebuggerStepThrough]
            get { return m_state; }
            [DebuggerStepThrough]
            set { m_state = value; }
            }

        /// <summary>
        /// Returns true only when the expression evaluates. On failure with
        /// UseLastValidValueOnFailure set and a non-empty current value, nothing is changed,
        /// including the state. Otherwise FailureValue is stored.
        /// </summary>
        public bool Calculate(CalculatedECPropertyEvaluator evaluator)
            {
            string calculatedValue;
            if (evaluator.TryCalculateExpressionStringValue(this.Instance, out calculatedValue))
                {
                SetInternalStringValue(calculatedValue);
                return true;
                }

            if (evaluator.Specification.UseLastValidValueOnFailure && !String.IsNullOrEmpty(this.InternalValue))
                return false;

            this.SetInternalStringValue(evaluator.Specification.FailureValue);
            // This must follow SetInternalStringValue, which always sets the state to Calculated;
            // in the other order the failure state would be overwritten.
            this.m_state = CalculatedPropertyState.FailedToCalculate;

            return false;
            }

        /// <summary>
        /// Marks the value Calculated even when the text is unchanged, but raises
        /// OnECPropertyValueChanged only when it differs and an instance exists.
        /// </summary>
        internal void SetInternalStringValue(string calculatedValue)
            {
            this.m_state = CalculatedPropertyState.Calculated;
            if (calculatedValue == this.InternalValue)
                return;
            this.InternalValue = calculatedValue;
            if (null != this.Instance)
                this.Instance.OnECPropertyValueChanged (this);
            }

        private void ParseValueIntoPropertyValues(string value, Regex regex)
            {
            Match match = regex.Match(value);
            if (!match.Success)
                throw ThrowingPolicy.Apply (new EnvironmentalException("RegularExpression \"" + regex + "\" failed to match value \"" + value + "\"."));

            IECInstance instance = this.Instance;
            string[] groupNames = regex.GetGroupNames();

            // Index 0 is the whole match and is skipped. Example: pattern
            // (?<Width>\d+)x(?<Height>\d+) on "10x20" gives names 0, Width and Height, so Width is
            // set to "10", Height to "20", and then "10x20" is stored.
            for (int groupIndex = 1; groupIndex < groupNames.Length; ++groupIndex)
                {
                string groupName = groupNames[groupIndex];
                if (char.IsDigit(groupName[0]))
                    continue; // All matches without names are returned so we skip later to avoid returning duplicates

                IECPropertyValue childValue = instance[groupName];
                childValue.StringValue = match.Groups[groupIndex].Value;
                }

            this.SetInternalStringValue (value);
            }
        /// <summary>
        /// Copies the cached text and state directly, so the clone does no evaluation and raises no
        /// change notification.
        /// </summary>
        public override IECPropertyValue Clone(IECValueContainer container)
            {
            return new CalculatedECStringValue(this.Property, container, this.ArrayIndex)
                {
                m_state = this.m_state,
                InternalValue = this.InternalValue
                };
            }

        /// <summary>
        /// Routes through the StringValue getter so that base-class callers also trigger
        /// calculation.
        /// </summary>
        protected override string StringValueWithoutNullCheck { get { return StringValue; } }
        }
    }
