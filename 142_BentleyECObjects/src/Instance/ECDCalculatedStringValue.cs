using System;
using System.Text.RegularExpressions;
using Bentley.ECObjects.Schema;

using Bentley.Exceptions;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// String value whose text is produced by evaluating the property's calculation expression, and
    /// which, when set, can be split by the specification's parser regex into the instance's
    /// component properties.
    /// </summary>
    internal class ECDCalculatedStringValue : ECDStringValue, IECCalculatedStringPropertyValue
        {
        #region Private Members
        /// <summary>
        /// Starts as the enum's default member. The StringValue getter reads it to decide whether
        /// to evaluate again, and Calculate and SetInternalStringValue overwrite it.
        /// </summary>
        private CalculatedPropertyState m_state;

        /// <summary>
        /// Writes each named capture group of the match into the instance property of the same
        /// name, then stores the whole text. Throws if the regex does not match, so no component is
        /// changed in that case.
        /// </summary>
        private void ParseValueIntoPropertyValues (string value, Regex regex)
            {
            Match match = regex.Match (value);

            if (!match.Success)
                throw ThrowingPolicy.Apply(new EnvironmentalException ("RegularExpression \"" + regex + "\" failed to match value \"" + value + "\"."));

            IECInstance containerInstance = this.Instance;

            string[] groupNames = regex.GetGroupNames();

            // Index 0 is always the whole-match group, so the loop starts at 1. Group names and
            // match.Groups share the same numbering, which lets one index address both.
            for (int iGroupName=1; iGroupName < groupNames.Length; ++iGroupName)
                {
                string groupName = groupNames[iGroupName];
                // Unnamed groups get numeric names such as "1", so a name that begins with a digit
                // is treated as anonymous and skipped.
                if (!Char.IsDigit(groupName[0]))     // don't include anonymous capture groups.
                    containerInstance[groupName].StringValue = match.Groups[iGroupName].Value;
                }

            // Now that the component property values are set, set the ECDCalculatedStringValue value.
            this.SetInternalStringValue (value);
            }
        #endregion

        #region Internal Methods
        /// <summary>
        /// This method internally sets the string value of the ECProperty to the value passed in the argument. Note: it does not set the individual primitive values
        /// that compose the ECProperty's value if there are any, use <see cref="StringValue">StringValue</see> instead.
        /// </summary>
        public virtual void SetInternalStringValue (string calculatedValue)
            {
            // The state becomes Calculated even when the text is unchanged. Calculate relies on
            // this and then overwrites it with FailedToCalculate on the failure path.
            m_state     = CalculatedPropertyState.Calculated;
            // The change event fires only when the stored text actually differs.
            if (calculatedValue != this.InternalValue)
                {
                this.InternalValue  = calculatedValue;

                //The other overloaded constructor sets this value to null so don't attempt to fire the event in that instance
                IECInstance instance = this.Instance;
                if (null != instance)
                    instance.OnECPropertyValueChanged (this);
                }
            }
        #endregion

        #region ECDValue Members
        public override string StringValue
            {
            get
                {
                CalculatedECPropertyEvaluator evaulator = CalculatedECPropertyEvaluator.GetFromProperty (this.Property);
                // With DoNotCalculate the stored text is returned as is. A default-value-only
                // specification is evaluated only while the state is still NotCalculated, so it is
                // computed once. Any other specification is evaluated on every read.
                if (CalculatedPropertyState.DoNotCalculate != m_state)             // if we know we don't need to re-calculate, just return the current value.
                    if (!evaulator.Specification.IsDefaultValueOnly || CalculatedPropertyState.NotCalculated == m_state)
                        Calculate (evaulator);

                string s = this.InternalValue;
                // The getter never returns null. A stored null is reported as an empty string.
                if (null == s)
                    s = string.Empty;
                return s;
                }

            set
                {
                CalculatedECPropertyEvaluator evaulator = CalculatedECPropertyEvaluator.GetFromProperty (this.Property);
                // An unchanged value returns before the read-only and validation checks, so
                // assigning the current text to a read-only value does not throw.
                if (value == InternalValue)
                    return;

                this.CheckReadOnly();
                Validate (value);

                // This is in addition to CheckReadOnly. The calculation specification can make the
                // value read-only on its own.
                if (evaulator.Specification.IsReadOnly)
                    throw ThrowingPolicy.Apply(new ECObjectsException.ReadOnly (this));

                Regex verificationRegex = evaulator.Specification.ParserRegex;

                // Without a parser regex, no component properties are touched and only the text is
                // stored.
                if (null == verificationRegex)
                    {
                    SetInternalStringValue (value);
                    return;
                    }

                // Any failure, whether a regex mismatch or an error while setting a component, is
                // rethrown as CantChangeValue with the original exception kept as the inner one.
                // Components set before the failure keep their new values.
                try
                    {
                    ParseValueIntoPropertyValues (value, verificationRegex);
                    }
                catch (Exception e)
                    {
                    object[] parameters = {this.Property.Name, verificationRegex, value};
                    throw ThrowingPolicy.Apply(new ECObjectsException.CantChangeValue (String.Format (System.Globalization.CultureInfo.InvariantCulture, "ECProperty '{0}' value could not be set because the RegularExpression '{1}' could not parse the value '{2}'.", parameters), e));
                    }
                }
            }

        public override object NativeValue
            {
            get {return StringValue;}
            // This setter bypasses the calculation state, the change event and all validation, and
            // stores the text directly.
            set {InternalValue = Convert.ToString (value, System.Globalization.CultureInfo.InvariantCulture);}
            }
        #endregion

        #region IECCalculatedStringPropertyValue Members
        /// <summary>
        /// Gets or sets the calculation state of this value.
        /// </summary>
        public virtual CalculatedPropertyState State
            {
            get { return m_state; }
            set { m_state = value; }
            }

        /// <summary>
        /// Evaluates the calculated expression and stores the result as the value.
        /// </summary>
        /// <param name="evaluator">evaluator of the calculated property specification.</param>
        /// <returns>true if the expression was calculated successfully.</returns>
        public virtual bool Calculate (CalculatedECPropertyEvaluator evaluator)
            {
            string calculatedValue = null;
            if (evaluator.TryCalculateExpressionStringValue (this.Instance, out calculatedValue))
                {
                SetInternalStringValue (calculatedValue);
                return true;
                }

            // This early return leaves the state at whatever it was before, not FailedToCalculate.
            if (evaluator.Specification.UseLastValidValueOnFailure && !string.IsNullOrEmpty (this.InternalValue))
                return false;

            SetInternalStringValue (evaluator.Specification.FailureValue);
            // This must come after SetInternalStringValue, which sets the state to Calculated.
            m_state = CalculatedPropertyState.FailedToCalculate;
            return false;
            }

        /// <summary>
        /// Indicates whether the CalculatedPropertySpecification determines that this value is Read-Only.
        /// </summary>
        public override bool IsReadOnly
            {
            get
                {
                if (base.IsReadOnly)
                    return true;

                return CalculatedECPropertyEvaluator.GetFromProperty(this.Property).Specification.IsReadOnly;
                }
            }

        /// <summary>
        /// Indicates whether this value is Null.
        /// </summary>
        public override bool IsNull
            {
            // A calculated value always reports non-null.
            get { return false; }
            }

        /// <summary>
        /// Same as StringValue but will not thrown an exception on failure.
        /// </summary>
        /// <param name="stringValue">value returned by this method.</param>
        /// <returns>true if conversion successful.</returns>
        public override bool TryGetStringValue (out string stringValue)
            {

            // StringValue never returns null, so in practice this path returns true. Exceptions
            // thrown by the getter are not caught here.
            string stringValueDefaultInExceptionCase = this.StringValue;
            if (null == stringValueDefaultInExceptionCase)
                {
                stringValue  = null;
                return false;
                }
            stringValue         = stringValueDefaultInExceptionCase;
            return true;
            }

        /// <summary>
        /// Same as NativeValue but will not thrown an exception on failure.
        /// </summary>
        /// <param name="nativeValue">value returned by this method.</param>
        /// <returns>true if conversion successful.</returns>
        public override bool TryGetNativeValue (out object nativeValue)
            {
            string stringValueDefaultInExceptionCase = this.StringValue;
            if (null == stringValueDefaultInExceptionCase)
                {
                nativeValue  = null;
                return false;
                }
            nativeValue         = stringValueDefaultInExceptionCase;
            return true;
            }
        #endregion

        #region ECDStringValue Members
        public override IECPropertyValue Clone (IECValueContainer container)
            {
            return null;
            }
        #endregion
        }
    }
