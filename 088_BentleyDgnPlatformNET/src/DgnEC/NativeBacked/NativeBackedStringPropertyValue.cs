using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.Exceptions;
using System;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Bentley.DgnPlatformNET.DgnEC.NativeBacked
{
    /// <summary>
    /// String property value backed by native storage; Validate runs only on the StringValue
    /// setter, not on InternalValue or NativeValue.
    /// </summary>
    internal class StringPropertyValue : PrimitivePropertyValue
    {
        public StringPropertyValue(NativeBackedInstance instance, IECProperty prop, ECValueAccessor va)
            : base(instance, prop, va)
        {}
        
        #region Overridables

        public override string StringValue
        {
            get
            {
                return this.InternalValue;
            }
            set  
            { 
                // Validation comes before the write, so a rejected value leaves the stored string
                // unchanged.
                this.Validate(value);
                this.InternalValue = value;
            }
            
        }

        public virtual string InternalValue 
        {
            get
            {
                return NativeBackedECInstance.GetStringValue(this);
            }

            set
            {
                NativeBackedECInstance.SetStringValue(this, value);
            }
        }

        public override object NativeValue
        {
            get
            {
                return this.InternalValue;
            }
            set 
            {
                // Any object is turned into text with invariant culture, so 1.5 is stored as "1.5"
                // in every locale; a null object is passed to Convert.ToString and stored as
                // whatever it returns.
                this.InternalValue = System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

       
        public override Bentley.ECObjects.Schema.IECType Type
        {
            get
            {
                return Bentley.ECObjects.ECObjects.StringType;
            }
        }

        #endregion

        #region TypesafeMembers

        /// <summary>
        /// Obtains the <c>string</c> value of this <see cref="IECPropertyValue"/>. If this <see cref="IECPropertyValue"/> represents a valid string (as judged by its
        /// <see cref="IECProperty.Type"/>), then the valid value is returned, otherwise <c>false</c> is returned and the value of <paramref name="stringValue"/> is undefined.
        /// </summary>
        /// <param name="stringValue">[out] The <c>string</c> value if this function succeeds.</param>
        /// <returns><c>true</c> on success.</returns>
        public override bool TryGetStringValue (out string stringValue)
        {
            string value = this.StringValueWithoutNullCheck;
            stringValue = value;
            // Success depends only on the string not being null; an empty string still counts as a
            // valid value.
            return null != value;
        }

        /// <summary>
        /// Gets the native value without first checking for null.
        /// </summary>
        /// <param name="nativeValue">[out] Value of the native.</param>
        /// <returns>Returns <c>true</c> if this value is valid, or <c>false</c> otherwise.</returns>
        public override bool TryGetNativeValue (out object nativeValue)
        {
            string value = this.StringValueWithoutNullCheck;
            if (null == value)
            {
                nativeValue = null;
                return false;
            }

            nativeValue = value;
            return true;
        }

        /// <summary>
        /// Gets the requested value.
        /// </summary>
        /// <param name="doubleValue">[out] The double value.</param>
        /// <returns>Returns <c>true</c> if this value is valid, or <c>false</c> otherwise.</returns>
        public override bool TryGetDoubleValue (out double doubleValue)
        {
            string stringValue = this.StringValueWithoutNullCheck;
            // An empty string is treated like null here, so "" converts to nothing rather than to
            // 0.
            if (string.IsNullOrEmpty(stringValue))
            {
                doubleValue = 0;
                return false;
            }
            
            try
            {
                doubleValue = Bentley.ECObjects.ECObjects.StringToDouble(stringValue);
                return true;
            }
            catch (ECObjectsException.CantConvert)
            {
                // Only CantConvert is caught; any other exception from StringToDouble reaches the
                // caller.
                doubleValue = 0.0;
            }
            
            return false;
        }

        /// <summary>
        /// Obtains the <c>int</c> value of this <see cref="IECPropertyValue"/>. If this <see cref="IECPropertyValue"/> represents a valid int (as judged by its
        /// <see cref="IECProperty.Type"/>), then the valid value is returned, otherwise <c>false</c> is returned and the value of <paramref name="intValue"/> is undefined.
        /// </summary>
        /// <param name="intValue">[out] The <c>int</c> value if this function succeeds.</param>
        /// <returns><c>true</c> on success.</returns>
        public override bool TryGetIntValue (out int intValue)
        {
            string stringValue = this.StringValueWithoutNullCheck;
            if (string.IsNullOrEmpty(stringValue))
            {
                intValue = 0;
                return false;
            }
            
            try
            {
                intValue = Bentley.ECObjects.ECObjects.StringToInt(stringValue);
                return true;
            }
            catch (ECObjectsException.CantConvert)
            {
                // A failed parse gives false with 0, matching the null and empty case.
                intValue =0;
                return false;
            }
        }
        #endregion

        /// <seealso cref="IECPropertyValue.Clone(IECValueContainer)"/>
        public override IECPropertyValue Clone (IECValueContainer container)
        {
            return new StringPropertyValue (this.NativeBackedECInstance, this.Property, new ECValueAccessor(this.ValueAccessor));
        }

        /// <summary>
        /// Gets/Sets this PropertyValue by its double value.
        /// </summary>
        public override double DoubleValue
        {
            get
            {
                // Unlike TryGetDoubleValue this throws when the text cannot be parsed.
                return Bentley.ECObjects.ECObjects.StringToDouble(this.StringValue);
            }
            set
            {
                double test = value;
                // Formatted with invariant culture, so 1.5 is stored as "1.5" in every locale; the
                // setter also runs Validate through StringValue.
                this.StringValue = test.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets/Sets this PropertyValue by its integer value.
        /// </summary>
        public override int IntValue
        {
            get
            {
                return Bentley.ECObjects.ECObjects.StringToInt(this.StringValue);
            }
            set
            {
                int test = value;
                // Uses current-culture formatting, which for an int differs only in the negative
                // sign.
                this.StringValue = test.ToString();
            }
        }
        
        /// <summary>
        /// Subclasses can override this so that the TryGet methods read the raw stored value,
        /// bypassing any logic in StringValue.
        /// </summary>
        protected virtual string StringValueWithoutNullCheck
        {
            get
            {
                return this.InternalValue;
            }
        }
    }

    /// <summary>
    /// <see cref="IECPropertyValue"/> implementation for a calculated string that is calculated via a <see cref="CalculatedECPropertySpecification"/>.
    /// </summary>
    internal class CalculatedStringPropertyValue : StringPropertyValue, IECCalculatedPropertyValue
    {
        
        /// <summary>
        /// Starts as Dirty, so the first StringValue read runs the calculation even when the
        /// specification is default-value-only.
        /// </summary>
        private CalculatedPropertyState m_state = CalculatedPropertyState.NotCalculatedYet;

        /// <summary>
        /// Copies each named capture group of the regex into the instance property of the same
        /// name, then stores the whole string. Throws when the regex does not match.
        /// </summary>
        private void ParseValueIntoPropertyValues (string value, Regex regex)
        {
            Match match = regex.Match (value);
            if (!match.Success)
                throw ThrowingPolicy.Apply (new EnvironmentalException ("RegularExpression \"" + regex + "\" failed to match value \"" + value + "\"."));

            IECInstance ownerInstance = this.Instance;
            string [] groupNames = regex.GetGroupNames();
            // Group 0 is the whole match, so the loop starts at 1.
            for (int iGroup = 1; iGroup < groupNames.Length; iGroup++)
            {
                string groupName = groupNames[iGroup];
                // Unnamed groups get numeric names such as "1"; these are skipped so that only
                // named groups are written to properties.
                if (!char.IsDigit(groupName[0]))
                    ownerInstance[groupName].StringValue = match.Groups[iGroup].Value;
            }

            // Set the string value after parsing
            this.SetInternalStringValue(value);
        }

        /// <summary>
        /// Null nonsensitive set value.
        /// </summary>
        /// <param name="calculatedValue">The calculated value.</param>
        public virtual void SetInternalStringValue (string calculatedValue)
        {
            // The state becomes CalculateSucceeded even when the value is unchanged, so a
            // default-value-only property will not recalculate again.
            this.m_state = CalculatedPropertyState.Calculated;

            // Change notification fires only on a real change, so writing the same string twice
            // raises one event at most.
            if (calculatedValue != this.InternalValue)
            {
                this.InternalValue = calculatedValue;
                if (null != this.Instance)
                    this.Instance.OnECPropertyValueChanged (this);
            }
        }
        
        public CalculatedStringPropertyValue(NativeBackedInstance instance, IECProperty prop, ECValueAccessor va)
            : base(instance, prop, va)
        {}

        /// <summary>
        /// Gets/sets the string value.
        /// </summary>
        public override string StringValue
        {
            get
            {
                CalculatedECPropertyEvaluator evaluator = CalculatedECPropertyEvaluator.GetFromProperty (this.Property);
                // Recalculates on every read unless the state is DoNotCalculate; a
                // default-value-only specification is calculated only while Dirty, e.g. on the
                // first read.
                if (this.m_state != CalculatedPropertyState.DoNotCalculate && (!evaluator.Specification.IsDefaultValueOnly || this.m_state == CalculatedPropertyState.NotCalculatedYet))
                    this.Calculate (evaluator);

                string nonNullValue = this.InternalValue;
                // Never returns null, which is what lets IsNull always report false.
                if (null == nonNullValue)
                    nonNullValue = string.Empty;

                return nonNullValue;
            }

            set
            {
                CalculatedECPropertyEvaluator evaluator = CalculatedECPropertyEvaluator.GetFromProperty (this.Property);
                // Comparing with the stored value first means writing the current value skips the
                // read-only check, validation and parsing.
                if (value == this.InternalValue)
                    return;

                this.CheckReadOnly();
                this.Validate(value);

                // Checked after CheckReadOnly and Validate, so specification read-only is reported
                // only for values that pass those checks.
                if (evaluator.Specification.IsReadOnly)
                    throw ThrowingPolicy.Apply (new ECObjectsException.ReadOnly(this));

                // Without a parser regex the string is stored as is; with one, the parsed parts go
                // to other properties first and the string is stored last.
                Regex regex = evaluator.Specification.ParserRegex;
                if (null == regex)
                    this.SetInternalStringValue(value);
                else
                {
                    try
                    {
                        this.ParseValueIntoPropertyValues(value, regex);
                    }
                    catch (Exception ex)
                    {
                        // Every failure while parsing, including errors from setting the target
                        // properties, is wrapped as CantChangeValue, with the original as the
                        // inner exception.
                        throw ThrowingPolicy.Apply (new ECObjectsException.CantChangeValue(
                            string.Format("ECProperty '{0}' value could not be set because the RegularExpression '{1}' could not parse the value '{2}'.", this.Property.Name, regex.ToString(), value), ex));
                    }
                }
            }
        }

        /// <summary>
        /// Gets/sets the native object.
        /// </summary>
        public override object NativeValue
        {
            get
            {
                return this.StringValue;
            }
            set
            {
                // Unlike the StringValue setter this writes storage directly, with no validation,
                // read-only check, parsing, state change or notification.
                this.InternalValue = System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the state of the CalculatedProperty.
        /// </summary>
        public virtual CalculatedPropertyState State { get { return m_state; } set { m_state = value; } }

        #region TypesafeMembers



        /// <summary>
        /// Gets the requested value.
        /// </summary>
        /// <param name="nativeValue">[out] The native value.</param>
        /// <returns>Returns <c>true</c> if this value is valid, or <c>false</c> otherwise.</returns>
        public override bool TryGetNativeValue (out object nativeValue)
        {
            // Reading through StringValue may trigger a calculation; since StringValue never
            // returns null, this always succeeds.
            string value = this.StringValue;
            if (null == value)
            {
                nativeValue = null;
                return false;
            }

            nativeValue = value;
            return true;
        }

        /// <summary>
        /// Evaluates this instance.
        /// </summary>
        /// <param name="evaluator">The evaluator.</param>
        /// <returns><c>true</c> if the calculate succeeded, otherwise <c>false</c>.</returns>
        public virtual bool Calculate (CalculatedECPropertyEvaluator evaluator)
        {
            string calculatedValue = null;
            // TryCalculateExpressionStringValue fills calculatedValue through ref; the starting
            // null is what it sees as the input.
            if (evaluator.TryCalculateExpressionStringValue (this.Instance, out calculatedValue))
            {
                this.SetInternalStringValue(calculatedValue);
                return true;
            }

            // Keeps the previous non-empty result and the current state when the specification
            // asks for the last valid value; an empty previous value still falls through to
            // FailureValue.
            if (evaluator.Specification.UseLastValidValueOnFailure && !string.IsNullOrEmpty(this.InternalValue))
                return false;

            this.SetInternalStringValue(evaluator.Specification.FailureValue);
            // Set after SetInternalStringValue, which would otherwise leave the state as
            // CalculateSucceeded.
            this.m_state = CalculatedPropertyState.FailedToCalculate;
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether this object is read only.
        /// </summary>
        /// <value><c>true</c> if this object is read only, <c>false</c> if not.</value>
        public override bool IsReadOnly
        {
            get { return CalculatedECPropertyEvaluator.GetFromProperty (this.Property).Specification.IsReadOnly; }
        }
        
        /// <summary>
        /// Gets a value indicating whether this object is null.
        /// </summary>
        /// <value><c>true</c> if this object is null, <c>false</c> if not.</value>
        public override bool IsNull
        {
            // A calculated value always reads as present; an empty result shows up as "" rather
            // than as null.
            get { return false; }
        }
        #endregion

        /// <seealso cref="IECPropertyValue.Clone(IECValueContainer)"/>
        public override IECPropertyValue Clone (IECValueContainer container)
        {
            // The clone starts with a Dirty state; the current state is not copied.
            return new CalculatedStringPropertyValue (this.NativeBackedECInstance, this.Property, new ECValueAccessor(this.ValueAccessor));
        }
    }
}
