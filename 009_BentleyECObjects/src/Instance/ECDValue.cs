using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.IO;
using System.Runtime.InteropServices;

using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;

namespace Bentley.ECObjects.Instance
    {
    internal class ECDStringValue : ECDPrimitiveValue
        {
        internal ECDStringValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        #region IECPropertyValue Members

        /// <summary>
        /// gets and sets the value of this <see cref="IECPropertyValue"/> as a <see cref="System.String"/>
        /// </summary>
        public override string StringValue
            {
            get 
                { 
                return InternalValue; 
                }
            set
                {
                CheckReadOnly ();
                Validate (value);
                InternalValue = value;
                }
            }

        /// <summary>
        /// The underlying string value
        /// </summary>
        public virtual string InternalValue
            {
            get
                {
                return ECDValueContainer.GetStringValue (this);
                }
            set
                {
                // The change event is raised only when the container reports a successful store,
                // so a failed write stays silent.
                if (ECOStatus.Success == ECDValueContainer.SetStringValue (this, value))
                    {
                    IECInstance instance = this.Instance;
                    if (null != instance)
                        instance.OnECPropertyValueChanged (this);
                    }
                }
            }

        /// <summary>
        /// Gets and sets the value of this <see cref="IECPropertyValue"/> as a <see cref="System.Object"/>
        /// </summary>
        public override object NativeValue
            {
            get 
                { 
                return InternalValue; 
                }
            set
                {
                CheckReadOnly ();
                // The invariant culture keeps formatting of numbers and dates independent of the
                // user's locale.
                InternalValue = Convert.ToString (value, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        /// <summary>
        /// gets the type of this property value
        /// </summary>
        public override IECType Type
            {
            get 
                { 
                return ECObjects.StringType; 
                }
            }

        /// <summary>
        /// Gets the underlying string value without a check for null.
        /// </summary>
        protected virtual string StringValueWithoutNullCheck
            {
            get 
                {
                return InternalValue;
                }
            }
        /// <summary>
        /// attempts to get this <see cref="IECPropertyValue"/> as a <see cref="System.String"/>
        /// </summary>
        /// <param name="stringValue"><see cref="System.String"/> this object will be set to if the method returns true</param>
        /// <returns>true if successful, otherwise false</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool TryGetStringValue (out string stringValue)
            {
            string v = this.StringValue;
            stringValue = v;
            return null != v;
            }
        /// <summary>
        /// attempts to get this <see cref="IECPropertyValue"/> as a <see cref="System.Object"/>
        /// </summary>
        /// <param name="nativeValue"><see cref="System.Object"/> this object will be set to if the method returns true</param>
        /// <returns>true if successful, otherwise false</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool TryGetNativeValue (out Object nativeValue)
            {
            string v = this.StringValue;
            if (null == v)
                {
                nativeValue = null;
                return false;
                }

            nativeValue = v;
            return true;              
            }
        /// <summary>
        /// attempts to get this <see cref="IECPropertyValue"/> as a <see cref="System.Double"/>
        /// </summary>
        /// <param name="doubleValue"><see cref="System.Double"/> this object will be set to if the method returns true</param>
        /// <returns>true if successful, otherwise false</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            // An empty string fails both numeric conversions without an exception, and reports 0
            // through the out parameter.
            string v = this.StringValueWithoutNullCheck;
            if (String.IsNullOrEmpty (v))
                {
                doubleValue = 0;
                return false;
                }

            try
                {
                doubleValue = ECObjects.StringToDouble (v);
                return true;
                }
            catch (ECObjectsException.CantConvert)
                {
                doubleValue = 0;
                return false;
                }
            }
        /// <summary>
        /// attempts to get this <see cref="IECPropertyValue"/> as a <see cref="System.Int32"/>
        /// </summary>
        /// <param name="intValue"><see cref="System.Int32"/> this object will be set to if the method returns true</param>
        /// <returns>true if successful, otherwise false</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool TryGetIntValue (out int intValue)
            {
            string v = this.StringValueWithoutNullCheck;
            if (String.IsNullOrEmpty (v))
                {
                intValue = 0;
                return false;
                }

            try
                {
                intValue = ECObjects.StringToInt (v);
                return true;
                }
            catch (ECObjectsException.CantConvert)
                {
                intValue = 0;
                return false;
                }
            }
        /// <summary>
        /// gets or sets this <see cref="IECPropertyValue"/> as a <see cref="System.Double"/>
        /// </summary>
        public override double DoubleValue
            {
            get { return ECObjects.StringToDouble (this.StringValue); }
            set
                {
                // Formats with the invariant culture, so the getter's StringToDouble can parse
                // the text back regardless of the user's locale.
                this.StringValue = value.ToString (CultureInfo.InvariantCulture);
                }
            }

        /// <summary>
        /// gets or sets this <see cref="IECPropertyValue"/> as a <see cref="System.Int32"/>
        /// </summary>
        public override int IntValue
            {
            get { return ECObjects.StringToInt (this.StringValue); }
            set
                {
                CheckReadOnly ();
                this.StringValue = value.ToString ();
                }
            }
        #endregion
        }

    internal class ECDCalculatedStringValue : ECDStringValue, IECCalculatedStringPropertyValue
        {
        internal ECDCalculatedStringValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        CalculatedPropertyState m_state;

        /// <summary>
        /// gets or sets the internal value with a string that has presumably already been run though a parser
        /// </summary>
        /// <param name="calculatedValue">a value which has already been calculated</param>
        public virtual void SetInternalStringValue (string calculatedValue)
            {
            // The state is marked Calculated before the equality check, so an unchanged result
            // still ends the NotCalculatedYet state. No change event is raised in that case.
            m_state = CalculatedPropertyState.Calculated;

            if (calculatedValue == InternalValue)
                return; // no need to trigger an event if the values are already the same

            InternalValue = calculatedValue;
            IECInstance instance = Instance;
            if (null != instance)
                instance.OnECPropertyValueChanged (this);
            }

        private void ParseValueIntoPropertyValues (string value, Regex regex)
            {
            Match match = regex.Match (value);
            if (!match.Success)
                throw ThrowingPolicy.Apply (new Bentley.Exceptions.EnvironmentalException ("RegularExpression \"" + regex + "\" failed to match value \"" + value + "\"."));

            IECInstance instance = Instance;
            String[] names = regex.GetGroupNames ();
            // Index 0 is the whole-match group, so the loop starts at 1. The group names line up
            // with match.Groups by index. Any remaining numeric (unnamed) groups are skipped, and
            // each named group is written to the sibling property with that name.
            for (int i = 1; i < names.Length; ++i)
                {
                string name = names[i];
                if (Char.IsDigit (name[0]))
                    continue; // skip numbers - like group 0

                instance[name].StringValue = match.Groups[i].Value;
                }

            // Sibling properties are written before this value's own cache. If assigning any group
            // throws, this value keeps its old contents.
            SetInternalStringValue (value);
            }

        /// <summary>
        /// gets or sets the value of this <see cref="IECPropertyValue"/> as a <see cref="System.String"/>.  Setting the value to something not understood by the 
        /// CalcultatedECPropertySpecification (ex. a Regular Expression) will cause an <see cref="ECObjectsException.CantChangeValue"/> to be thrown.
        /// If the value is currently being calculated, the value returned will be the last, good calculated value.
        /// </summary>
        public override string StringValue
            {
            get
                {
				CalculatedECPropertyEvaluator cpe = CalculatedECPropertyEvaluator.GetFromProperty( Property );
                if( State != CalculatedPropertyState.DoNotCalculate )
				    {
					// Default-value-only specifications are evaluated only while the state is
					// NotCalculatedYet. All others are recalculated on every read.
					if( !cpe.Specification.IsDefaultValueOnly || CalculatedPropertyState.NotCalculatedYet == State )
					    {
                        Calculate( cpe );
					    }
				    }

                string v = InternalValue;
                // Null is reported as an empty string, so TryGetStringValue on this class never
                // returns false through this path.
                if (null == v)
                    v = string.Empty;

                return v;
                }
            set
                {
                // The comparison goes through the getter, which may run a calculation first.
                // Assigning the value the getter already returns is a no-op and skips the
                // read-only and parse checks.
                if (value == StringValue)
                    return; // no work necessary

                CheckReadOnly ();
                Validate (value);

                CalculatedECPropertyEvaluator cpe = CalculatedECPropertyEvaluator.GetFromProperty( Property );

				if( cpe.Specification.IsReadOnly )
					throw ThrowingPolicy.Apply (new ECObjectsException.ReadOnly (this));
				
                // With no parser regex, the text is cached directly. With a regex, the text must
                // match, and it is split into the named-group properties.
                Regex regex = cpe.Specification.ParserRegex;
                if (null == regex)
                    {
                    SetInternalStringValue (value);
                    return;
                    }

                try
                    {
                    ParseValueIntoPropertyValues (value, regex);
                    }
                catch (Exception e)
                    {
                    // Any failure from matching or assigning the sibling properties is wrapped as
                    // CantChangeValue, with the original error kept as the inner exception.
                    throw ThrowingPolicy.Apply (new ECObjectsException.CantChangeValue (
                        string.Format (CultureInfo.InvariantCulture, "ECProperty '{0}' value could not be set because the RegularExpression '{1}' could not parse the value '{2}'.",
                            Property.Name, regex, value), e));
                    }
                }
            }
        /// <summary>
        /// Gets and sets the value of this <see cref="IECPropertyValue"/> as a <see cref="System.Object"/>
        /// </summary>
        public override object NativeValue
            {
            get { return StringValue; }
            set { StringValue = Convert.ToString (value, System.Globalization.CultureInfo.InvariantCulture); }
            }

        /// <summary>
        /// Gets or sets the state of the calculation
        /// </summary>
        public virtual CalculatedPropertyState State
            {
            get
                {
                // Special code to handle calculated values which are only evaluated once.
                // The problem is that calculators will normally not set the state of a value
                // because it is supposed to be done for any future references.  In this case
                // the first value will get calculated but the state will stay at NotCalculatedYet.
                if (CalculatedPropertyState.NotCalculatedYet == m_state)
                    {
                    CalculatedECPropertySpecification spec = CalculatedECPropertyEvaluator.GetFromProperty (Property).Specification;
                    if (spec.IsDefaultValueOnly &&!ECDValueContainer.IsNullProperty (this)) // for CalculatedDefaultValue, the first time we get this value must be the calculated value
                        m_state = CalculatedPropertyState.Calculated;
                    }

                return m_state;
                }
            set { m_state = value; }
            }

        /// <summary>
        /// performs the calculation that is specified by the <see cref="CalculatedECPropertySpecification"/> property of the 
        /// ECDProperty that this value belongs to and uses it to set its calculated value.
        /// </summary>
        /// <param name="evaluator">The property evaluator.</param>
        /// <returns>true if the value was successfully calculated and cached, otherwise returns false</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public virtual bool Calculate (CalculatedECPropertyEvaluator evaluator)
            {
            string calcValue = null;
            bool calculated = evaluator.TryCalculateExpressionStringValue (this.Instance, out calcValue);

            if (calculated)
                {
                SetInternalStringValue (calcValue);
                return true;
                }

            // Keeps the previous string only when fallback is enabled and that string is
            // non-empty. An empty cached string counts as having no valid value, so FailureValue
            // is applied instead.
            if (evaluator.Specification.UseLastValidValueOnFailure && !String.IsNullOrEmpty (InternalValue))
                return false;

            // SetInternalStringValue sets the state to Calculated. The assignment below must
            // therefore come after it, or the failure state would be overwritten.
            SetInternalStringValue (evaluator.Specification.FailureValue);
            m_state = CalculatedPropertyState.FailedToCalculate;
            return false;
            }

        /// <summary>
        /// Gets whether this <see cref="IECPropertyValue"/> is read-only or not
        /// </summary>
        public override bool IsReadOnly
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                if (base.IsReadOnly)
                    return true;

                // Read-only if either the base value is read-only or the calculation specification
                // marks the property read-only.
                CalculatedECPropertySpecification spec = CalculatedECPropertyEvaluator.GetFromProperty (Property).Specification;
                return spec.IsReadOnly;
                }
            }
        /// <summary>
        ///  Gets whether this property value is considered null
        ///  A calculated value can never be null because it must be calculated.
        /// </summary>
        public override bool IsNull
            {
            // Always reports non-null, regardless of what the container holds.
            [return: MarshalAs (UnmanagedType.U1)]
            get { return false; }
            }
        
        /// <summary>
        /// attempts to get this <see cref="IECPropertyValue"/> as a <see cref="System.String"/>
        /// </summary>
        /// <param name="stringValue"><see cref="System.String"/> this object will be set to if the method returns true</param>
        /// <returns>true if successful, otherwise false</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool TryGetStringValue (out string stringValue)
            {
            string v = StringValue;
            if (null == v)
                {
                stringValue = null;
                return false;
                }

            stringValue = v;
            return true;
            }
        }

    internal class ECDCalculatedIntegerValue : ECDIntegerValue, IECCalculatedPropertyValue
        {
        internal ECDCalculatedIntegerValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        CalculatedPropertyState m_state = CalculatedPropertyState.NotCalculatedYet;
        bool m_calculating = false;

        private void EnsureCalculated ()
            {
            // The m_calculating guard stops re-entry when the evaluator reads this same value
            // during Calculate, for example through IsNull. Without it, the calculation would
            // recurse without end.
            if (m_calculating || CalculatedPropertyState.DoNotCalculate == State)
                return;

            CalculatedECPropertyEvaluator spec = CalculatedECPropertyEvaluator.GetFromProperty (Property);
            if (CalculatedPropertyState.NotCalculatedYet == State || !spec.Specification.IsDefaultValueOnly) // if just evaluate once then we need to do it the first time
                {
                m_calculating = true;
                try { Calculate (spec); }
                finally { m_calculating = false; }
                }
            }
        /// <summary>
        /// the <see cref="CalculatedECPropertyEvaluator"/> for the underlying ECProperty
        /// </summary>
        protected CalculatedECPropertyEvaluator Evaluator { get { return CalculatedECPropertyEvaluator.GetFromProperty (Property); } }

        /// <summary>
        /// Sets the internal value and state of the <see cref="IECPropertyValue"/>
        /// </summary>
        /// <param name="calculatedValue">The calculated value.</param>
        /// <param name="successfullyCalculated">if set to <c>true</c> the calculated value is from a successful calculation.</param>
        internal void SetInternalIntegerValue (int calculatedValue, [MarshalAs (UnmanagedType.U1)] bool successfullyCalculated)
            {
            State = successfullyCalculated ? CalculatedPropertyState.Calculated : CalculatedPropertyState.FailedToCalculate;

            // Skips the change event only when a non-null value is stored that already equals the
            // new one. A null property always receives the value and raises the event, even when
            // the new value is 0.
            if (false == ECDValueContainer.IsNullProperty(this) && calculatedValue == InternalValue)
                return; // no need to trigger an event if the values are already the same

            InternalValue = calculatedValue;
            if (null != Instance)
                Instance.OnECPropertyValueChanged (this);
            }

        /// <summary>
        /// gets or sets the state of the calculation
        /// </summary>
        public virtual CalculatedPropertyState State
            {
            get
                {
                // Special code to handle calculated values which are only evaluated once.
                // The problem is that calculators will normally not set the state of a value
                // because it is supposed to be done for any future references.  In this case
                // the first value will get calculated but the state will stay at NotCalculatedYet.
                if (CalculatedPropertyState.NotCalculatedYet == m_state)
                    {
                    CalculatedECPropertySpecification spec = CalculatedECPropertyEvaluator.GetFromProperty (Property).Specification;
                    if (spec.IsDefaultValueOnly && !ECDValueContainer.IsNullProperty (this)) // for CalculatedDefaultValue, the first time we get this value must be the calculated value
                        m_state = CalculatedPropertyState.Calculated;
                    }

                return m_state;
                }
            set { m_state = value; }
            }

        /// <summary>
        /// Gets whether this <see cref="IECPropertyValue"/> is read-only or not
        /// </summary>
        public override bool IsReadOnly
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                if (base.IsReadOnly || CalculatedECPropertyEvaluator.GetFromProperty (Property).Specification.IsReadOnly)
                    return true;

                return false;
                }
            }
        /// <summary>
        ///  Gets whether this property value is considered null.  Note that a calculated value normally
        ///  cannot be null since a null result would indicate and error.
        /// </summary>
        public override bool IsNull
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get 
                {
                // A calculation may run first, so the answer reflects any pending evaluation.
                EnsureCalculated ();
                return base.IsNull;
                }
            }

        /// <summary>
        /// performs the calculation that is specified by the <see cref="CalculatedECPropertySpecification"/> property of the 
        /// ECDProperty that this value belongs to and uses it to set its calculated value.
        /// </summary>
        /// <param name="evaluator">The property evaluator.</param>
        /// <returns>true if the value was successfully calculated and cached, otherwise returns false</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public virtual bool Calculate (CalculatedECPropertyEvaluator evaluator)
            {
            int? calculatedValue = null;
            if (evaluator.TryCalculateExpressionValue (this, out calculatedValue))
                {
                SetInternalIntegerValue (calculatedValue.Value, true);
                return true;
                }

            // This differs from the double and long variants: on success the method returns early.
            // A failure result is applied only when fallback is off or the property is still null.
            // In every other case the last valid integer and the current state are left as they
            // are.
            if (!evaluator.Specification.UseLastValidValueOnFailure || ECDValueContainer.IsNullProperty (this))
                {
                if (calculatedValue.HasValue)
                    SetInternalIntegerValue (calculatedValue.Value, false);
                else
                    SetToNull ();
                }

            return false;
            }

        /// <summary>
        /// gets or sets this <see cref="IECPropertyValue"/> as a <see cref="System.Int32"/>.
        /// </summary>
        public override int IntValue
            {
            get
                {
                EnsureCalculated ();
                return InternalValue;
                }
            set
                {
                // An equal, non-null value returns before the read-only check, so assigning the
                // same value to a read-only property does not throw.
                if (!ECDValueContainer.IsNullProperty (this) && value == InternalValue)
                    return; // no work necessary

                CheckReadOnly ();
                Validate (value);

                // A value assigned directly counts as a successful calculation. For a
                // default-value-only property this prevents any later recalculation.
                SetInternalIntegerValue (value, true);
                }
            }
        }

    internal class ECDDoubleValue : ECDPrimitiveValue
        {
        internal ECDDoubleValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        [return: MarshalAs (UnmanagedType.U1)]
        internal static bool CanConvertToInt (double doubleValue) { return (doubleValue <= int.MaxValue && doubleValue >= int.MinValue); }

        /// <summary>
        /// gets and sets the value of this <see cref="IECPropertyValue"/> as a <see cref="System.Double"/>
        /// </summary>
        public override double DoubleValue
            {
            get { return InternalValue; }
            set { InternalValue = value; }
            }
        /// <summary>
        /// the underlying double value
        /// </summary>
        public virtual double InternalValue
            {
            get
                {
                return ECDValueContainer.GetDoubleValue(this);
                }
            set
                {
                CheckReadOnly ();
                Validate (value);

                // CheckReadOnly and Validate run before the store, so a rejected value never
                // reaches the container and raises no event.
                if (ECOStatus.Success == ECDValueContainer.SetDoubleValue (this, value))
                    {
                    IECInstance instance = Instance;
                    if (null != instance)
                        instance.OnECPropertyValueChanged (this);
                    }
                }
            }

        /// <summary>
        /// gets and sets the value of the underlying ECProperty value as a <see cref="System.Object"/>
        /// </summary>
        public override object NativeValue
            {
            get { return InternalValue; }
            set { InternalValue = (double) value; }
            }
        /// <summary>
        /// gets and sets the value of this <see cref="IECPropertyValue"/> as a <see cref="System.String"/>
        /// </summary>
        public override string StringValue
            {
            get
                {
                double v = DoubleValue;
                // The "g" format with the invariant culture keeps a period as the decimal
                // separator, so StringToDouble can read the text back. Full round-trip precision
                // is not guaranteed here; XmlStringValue uses "r" for that.
                return v.ToString ("g", NumberFormatInfo.InvariantInfo); // the invariant culture is guaranteed to use the period as the decimal separator and should be parseable
                }
            set
                {
                DoubleValue = ECObjects.StringToDouble (value);
                }
            }

        /// <summary>
        /// gets the value of the underlying ECProperty value as an Xml valid string (always using invariant culture)
        /// </summary>
        /// <remarks>
        /// We want to guarantee that the result of this method round trips into a double value exactly as it was,
        /// so we need to support up to 17 decimal digits (if the operating system supports them... if it doesn't
        /// then we're back to 15)
        /// </remarks>
        public override string XmlStringValue
            {
            get
                {
                double v = DoubleValue;
                return v.ToString ("r", NumberFormatInfo.InvariantInfo); 
                }
            }
        /// <summary>
        /// gets or sets the value of this <see cref="IECPropertyValue"/> as a <see cref="System.Int32"/>
        /// </summary>
        public override int IntValue
            {
            get
                {
                double v = DoubleValue;
                
                if (!CanConvertToInt (v))
                    throw new ECObjectsException.CantConvert ("Double", "Int");

                return (int) v;
                }
            set { DoubleValue = value; }
            }
        /// <summary>
        /// gets the type of this property value
        /// </summary>
        public override IECType Type
            {
            get { return ECObjects.DoubleType; }
            }
        /// <summary>
        /// attempts to get this <see cref="IECPropertyValue"/> as a <see cref="System.Double"/>
        /// </summary>
        /// <param name="doubleValue"><see cref="System.Double"/> this object will be set to if the method returns true</param>
        /// <returns>true if successful, otherwise false</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            if (IsNull)
                {
                doubleValue = 0;
                return false;
                }

            doubleValue = DoubleValue;
            return true;
            }
        /// <summary>
        /// attempts to get this <see cref="IECPropertyValue"/> as a <see cref="System.Int32"/>
        /// </summary>
        /// <param name="intValue"><see cref="System.Int32"/> this object will be set to if the method returns true</param>
        /// <returns>true if successful, otherwise false</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool TryGetIntValue (out int intValue)
            {
            double v;
            if (!IsNull)
                {
                v = DoubleValue;
                // This check matches CanConvertToInt, so the IntValue call below cannot throw
                // CantConvert.
                if (v <= int.MaxValue && v >= int.MinValue)
                    {
                    intValue = IntValue;
                    return true;
                    }
                }
            intValue = 0;
            return false;
            }
        /// <summary>
        /// attempts to get this <see cref="IECPropertyValue"/> as a <see cref="System.String"/>
        /// </summary>
        /// <param name="stringValue"><see cref="System.String"/> this object will be set to if the method returns true</param>
        /// <returns>true if successful, otherwise false</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            double v = InternalValue;
            // Like StringValue, this formats with the invariant culture.
            stringValue = v.ToString ("g", NumberFormatInfo.InvariantInfo);
            return true;
            }
        /// <summary>
        /// dumps the contents of this instance to the provided <see cref="TextWriter"/>, prefixing each line with the provided <paramref name="linePrefix"/>.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="linePrefix">The line prefix.</param>
        public override void Dump (TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);
            if (linePrefix == null)
                linePrefix = "";

            if (IsNull)
                {
                output.WriteLine (linePrefix + "ECDPrimitiveValue.StringValue = NULL");
                output.WriteLine (linePrefix + "ECDDoubleValue.DoubleValue = NULL");
                }
            else
                {
                output.WriteLine ("{0}ECDPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
                output.WriteLine ("{0}ECDDoubleValue.DoubleValue = <{1}", linePrefix, DoubleValue);
                }
            }
        }

    internal class ECDCalculatedDoubleValue : ECDDoubleValue, IECCalculatedPropertyValue
        {
        internal ECDCalculatedDoubleValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        CalculatedPropertyState m_state = CalculatedPropertyState.NotCalculatedYet;
        bool m_calculating = false;

        /// <summary>
        /// the <see cref="CalculatedECPropertyEvaluator"/> for the underlying ECProperty
        /// </summary>
        protected CalculatedECPropertyEvaluator Evaluator { get { return CalculatedECPropertyEvaluator.GetFromProperty (Property); } }

        /// <summary>
        /// ensures that the value has been calculated before the first return if the value is set to be calculated only once.
        /// </summary>
        /// <remarks>
        /// If we aren't currently running a calculation then if the ECProperty has the attribute _CalculatedECPropertySpecification_ with the value of _CalculateOnce_ = false
        /// then this method will cause a calculation to execute.</remarks>
        protected void EnsureCalculated ()
            {
            // The same re-entry guard and recalculation rule as the integer variant apply here.
            if (m_calculating || CalculatedPropertyState.DoNotCalculate == State)
                return;

            CalculatedECPropertyEvaluator spec = CalculatedECPropertyEvaluator.GetFromProperty (Property);
            if (CalculatedPropertyState.NotCalculatedYet == State || !spec.Specification.IsDefaultValueOnly) // if just evaluate once then we need to do it the first time
                {
                m_calculating = true;
                try { Calculate (spec); }
                finally { m_calculating = false; }
                }
            }
        /// <summary>
        /// sets the calculated value and state from within the Calculate method.
        /// </summary>
        /// <param name="calculatedValue">The calculated value.</param>
        /// <param name="successfullyCalculated">true if th value was successfully calculated</param>
        internal void SetCalculatedValue (double calculatedValue, [MarshalAs (UnmanagedType.U1)] bool successfullyCalculated)
            {
            State = successfullyCalculated ? CalculatedPropertyState.Calculated : CalculatedPropertyState.FailedToCalculate;

            if (false == ECDValueContainer.IsNullProperty(this) && calculatedValue == InternalValue)
                return; // no need to trigger an event if the values are already the same

            InternalValue = calculatedValue;
            if (null != Instance)
                Instance.OnECPropertyValueChanged (this);
            }

        #region IECPropertyValue Members

        /// <summary>
        /// gets or sets the state of the calculation
        /// </summary>
        public virtual CalculatedPropertyState State
            {
            get
                {
                // Special code to handle calculated values which are only evaluated once.
                // The problem is that calculators will normally not set the state of a value
                // because it is supposed to be done for any future references.  In this case
                // the first value will get calculated but the state will stay at NotCalculatedYet.
                if (CalculatedPropertyState.NotCalculatedYet == m_state)
                    {
                    CalculatedECPropertySpecification spec = CalculatedECPropertyEvaluator.GetFromProperty (Property).Specification;
                    if (spec.IsDefaultValueOnly && !ECDValueContainer.IsNullProperty (this)) // for CalculatedDefaultValue, the first time we get this value must be the calculated value
                        m_state = CalculatedPropertyState.Calculated;
                    }

                return m_state;
                }
            set { m_state = value; }
            }
        /// <summary>
        /// Gets whether this <see cref="IECPropertyValue"/> is read-only or not
        /// </summary>
        public override bool IsReadOnly
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                if (base.IsReadOnly || CalculatedECPropertyEvaluator.GetFromProperty (Property).Specification.IsReadOnly)
                    return true;

                return false;
                }
            }
        /// <summary>
        ///  Gets whether this property value is considered null.  Note that a calculated value normally
        ///  cannot be null since a null result would indicate and error.
        /// </summary>
        public override bool IsNull
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get 
                {
                // A calculation may run first, so the answer reflects any pending evaluation.
                EnsureCalculated ();
                return base.IsNull;
                }
            }

        /// <summary>
        /// performs the calculation that is specified by the <see cref="CalculatedECPropertySpecification"/> property of the 
        /// ECDProperty that this value belongs to and uses it to set its calculated value.
        /// </summary>
        /// <param name="evaluator">The property evaluator.</param>
        /// <returns>true if the value was successfully calculated and cached, otherwise returns false</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public virtual bool Calculate (CalculatedECPropertyEvaluator evaluator)
            {
            double? calculatedValue = null;
            bool wasCalculated = evaluator.TryCalculateExpressionValue (this, out calculatedValue);

            // The value is written when the calculation succeeded, when last-valid fallback is
            // off, or when nothing has been stored yet. Otherwise the previous value is kept, but
            // the state is left unchanged, so a failure does not become FailedToCalculate in that
            // case.
            if (wasCalculated || !evaluator.Specification.UseLastValidValueOnFailure || ECDValueContainer.IsNullProperty (this))
                {
                // A failed evaluation may still produce a value. It is stored with state
                // FailedToCalculate. When no value comes back, the property is set to null.
                if (calculatedValue.HasValue)
                    SetCalculatedValue (calculatedValue.Value, wasCalculated);
                else
                    SetToNull ();
                }

            return wasCalculated;
            }

        /// <summary>
        /// gets or sets this <see cref="IECPropertyValue"/> as a <see cref="System.Double"/>.
        /// </summary>
        public override double DoubleValue
            {
            get
                {
                EnsureCalculated ();
                return InternalValue;
                }
            set
                {
                // An equal, non-null value returns before CheckReadOnly and Validate. NaN never
                // equals itself, so assigning NaN always goes on to those checks.
                if (!ECDValueContainer.IsNullProperty (this) && value == InternalValue)
                    return; // no work necessary

                CheckReadOnly ();
                Validate (value);

                SetCalculatedValue (value, true);
                }
            }
        #endregion
        }

    internal class ECDLongValue : ECDPrimitiveValue
        {
        internal ECDLongValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        [return: MarshalAs (UnmanagedType.U1)]
        private bool CanConvertToInt (long longValue) { return ((UInt64)(longValue + (long)Int32.MaxValue + 1)) <= UInt32.MaxValue; }

        /// <summary>
        /// gets and sets the value of this <see cref="IECPropertyValue"/> as a <see cref="System.Int64"/>
        /// </summary>
        public override long LongValue
            {
            get { return InternalValue; }
            set { InternalValue = value; }
            }
        /// <summary>
        /// the underlying Long value
        /// </summary>
        public virtual long InternalValue
            {
            get
                {
                return ECDValueContainer.GetLongValue(this);
                }
            set
                {
                CheckReadOnly ();
                Validate (value);

                // The change notification follows the same rule as the double variant: it fires
                // only on a successful store.
                if (ECOStatus.Success == ECDValueContainer.SetLongValue (this, value))
                    {
                    IECInstance instance = Instance;
                    if (null != instance)
                        instance.OnECPropertyValueChanged (this);
                    }
                }
            }

        /// <summary>
        /// gets and sets the value of the underlying ECProperty value as a <see cref="System.Object"/>
        /// </summary>
        public override object NativeValue
            {
            get { return LongValue; }
            set { CheckReadOnly(); LongValue = (long) value; }
            }
        /// <summary>
        /// gets the value of this <see cref="IECPropertyValue"/> as a <see cref="System.String"/>
        /// </summary>
        public override string StringValue
            {
            get
                {
                long v = LongValue;
                return v.ToString ("d", NumberFormatInfo.InvariantInfo);
                }
            }

        /// <summary>
        /// gets and sets the value of this <see cref="IECPropertyValue"/> as a <see cref="System.Double"/>
        /// </summary>
        public override double DoubleValue
            {
            get
                {
                return LongValue;
                }
            set
                {
                CheckReadOnly();
                // The cast truncates the fraction toward zero, so 3.7 gives 3.
                LongValue = (long) value;
                }
            }
        
        /// <summary>
        /// gets or sets the value of this <see cref="IECPropertyValue"/> as a <see cref="System.Int32"/>
        /// </summary>
        public override int IntValue
            {
            get
                {
                long v = LongValue;
                if (!CanConvertToInt (v))
                    throw new ECObjectsException.CantConvert ("Long", "Int");

                return (int) v;
                }
            set
                {
                CheckReadOnly();
                LongValue = (long) value;
                }
            }
        /// <summary>
        /// gets the type of this property value
        /// </summary>
        public override IECType Type
            {
            get { return ECObjects.LongType; }
            }
        /// <summary>
        /// attempts to get this <see cref="IECPropertyValue"/> as a <see cref="System.Double"/>
        /// </summary>
        /// <param name="doubleValue"><see cref="System.Double"/> this object will be set to if the method returns true</param>
        /// <returns>true if successful, otherwise false</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            if (IsNull)
                {
                doubleValue = 0;
                return false;
                }

            doubleValue = DoubleValue;
            return true;
            }
        /// <summary>
        /// attempts to get this <see cref="IECPropertyValue"/> as a <see cref="System.Int32"/>
        /// </summary>
        /// <param name="intValue"><see cref="System.Int32"/> this object will be set to if the method returns true</param>
        /// <returns>true if successful, otherwise false</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool TryGetIntValue (out int intValue)
            {
            if (!IsNull)
                {
                // This check matches the one IntValue makes, so the IntValue call below cannot
                // throw.
                if (CanConvertToInt (LongValue))
                    {
                    intValue = IntValue;
                    return true;
                    }
                }
            intValue = 0;
            return false;
            }
        /// <summary>
        /// attempts to get this <see cref="IECPropertyValue"/> as a <see cref="System.Int64"/>
        /// </summary>
        /// <param name="nativeValue"><see cref="System.Int64"/> this object will be set to if the method returns true</param>
        /// <returns>true if successful, otherwise false</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool TryGetLongValue (out long nativeValue)
            {
            if (IsNull)
                {
                nativeValue = 0;
                return false;
                }

            nativeValue = LongValue;
            return true;
            }
        /// <summary>
        /// attempts to get this <see cref="IECPropertyValue"/> as a <see cref="System.String"/>
        /// </summary>
        /// <param name="stringValue"><see cref="System.String"/> this object will be set to if the method returns true</param>
        /// <returns>true if successful, otherwise false</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            stringValue = StringValue;
            return true;
            }
        /// <summary>
        /// dumps the contents of this instance to the provided <see cref="TextWriter"/>, prefixing each line with the provided <paramref name="linePrefix"/>.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="linePrefix">The line prefix.</param>
        public override void Dump (TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);
            if (linePrefix == null)
                linePrefix = "";

            if (IsNull)
                {
                output.WriteLine (linePrefix + "ECDPrimitiveValue.StringValue = NULL");
                output.WriteLine (linePrefix + "ECDLongValue.IntValue = NULL");
                }
            else
                {
                output.WriteLine ("{0}ECDPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
                output.WriteLine ("{0}ECDLongValue.IntValue = <{1}", linePrefix, LongValue);
                }
            }
        }

    internal class ECDCalculatedLongValue : ECDLongValue, IECCalculatedPropertyValue
        {
        internal ECDCalculatedLongValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        CalculatedPropertyState m_state = CalculatedPropertyState.NotCalculatedYet;
        bool m_calculating = false;

        /// <summary>
        /// the <see cref="CalculatedECPropertyEvaluator"/> for the underlying ECProperty
        /// </summary>
        protected CalculatedECPropertyEvaluator Evaluator { get { return CalculatedECPropertyEvaluator.GetFromProperty (Property); } }

        /// <summary>
        /// ensures that the value has been calculated before the first return if the value is set to be calculated only once.
        /// </summary>
        /// <remarks>
        /// If we aren't currently running a calculation then if the ECProperty has the attribute _CalculatedECPropertySpecification_ with the value of _CalculateOnce_ = false
        /// then this method will cause a calculation to execute.</remarks>
        protected void EnsureCalculated ()
            {
            // The same re-entry guard and recalculation rule as the integer variant apply here.
            if (m_calculating || CalculatedPropertyState.DoNotCalculate == State)
                return;

            CalculatedECPropertyEvaluator spec = CalculatedECPropertyEvaluator.GetFromProperty (Property);
            if (CalculatedPropertyState.NotCalculatedYet == State || !spec.Specification.IsDefaultValueOnly) // if just evaluate once then we need to do it the first time
                {
                m_calculating = true;
                try { Calculate (spec); }
                finally { m_calculating = false; }
                }
            }
        /// <summary>
        /// sets the calculated value and state from within the Calculate method.
        /// </summary>
        /// <param name="calculatedValue">The calculated value.</param>
        /// <param name="successfullyCalculated">true if th value was successfully calculated</param>
        internal void SetCalculatedValue (long calculatedValue, [MarshalAs (UnmanagedType.U1)] bool successfullyCalculated)
            {
            State = successfullyCalculated ? CalculatedPropertyState.Calculated : CalculatedPropertyState.FailedToCalculate;

            if (false == ECDValueContainer.IsNullProperty(this) && calculatedValue == InternalValue)
                return; // no need to trigger an event if the values are already the same

            InternalValue = calculatedValue;
            if (null != Instance)
                Instance.OnECPropertyValueChanged (this);
            }

        #region IECPropertyValue Members
        /// <summary>
        /// gets or sets the state of the calculation
        /// </summary>
        public virtual CalculatedPropertyState State
            {
            get
                {
                // Special code to handle calculated values which are only evaluated once.
                // The problem is that calculators will normally not set the state of a value
                // because it is supposed to be done for any future references.  In this case
                // the first value will get calculated but the state will stay at NotCalculatedYet.
                if (CalculatedPropertyState.NotCalculatedYet == m_state)
                    {
                    CalculatedECPropertySpecification spec = CalculatedECPropertyEvaluator.GetFromProperty (Property).Specification;
                    if (spec.IsDefaultValueOnly && !ECDValueContainer.IsNullProperty (this)) // for CalculatedDefaultValue, the first time we get this value must be the calculated value
                        m_state = CalculatedPropertyState.Calculated;
                    }

                return m_state;
                }
            set { m_state = value; }
            }

        /// <summary>
        /// Gets whether this <see cref="IECPropertyValue"/> is read-only or not
        /// </summary>
        public override bool IsReadOnly
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                if (base.IsReadOnly || CalculatedECPropertyEvaluator.GetFromProperty (Property).Specification.IsReadOnly)
                    return true;

                return false;
                }
            }
        /// <summary>
        ///  Gets whether this property value is considered null.  Note that a calculated value normally
        ///  cannot be null since a null result would indicate and error.
        /// </summary>
        public override bool IsNull
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get 
                {
                // A calculation may run first, so the answer reflects any pending evaluation.
                EnsureCalculated ();
                return base.IsNull;
                }
            }

        /// <summary>
        /// gets or sets this <see cref="IECPropertyValue"/> as a <see cref="System.Int64"/>.
        /// </summary>
        public override long LongValue
            {
            get
                {
                EnsureCalculated ();
                return InternalValue;
                }
            set
                {
                // A no-op assignment of an equal, non-null long returns before the read-only and
                // validation checks.
                if (!ECDValueContainer.IsNullProperty (this) && value == InternalValue)
                    return; // no work necessary

                CheckReadOnly ();
                Validate (value);

                SetCalculatedValue (value, true);
                }
            }

        /// <summary>
        /// performs the calculation that is specified by the <see cref="CalculatedECPropertySpecification"/> property of the 
        /// ECDProperty that this value belongs to and uses it to set its calculated value.
        /// </summary>
        /// <param name="evaluator">The property evaluator.</param>
        /// <returns>true if the value was successfully calculated and cached, otherwise returns false</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public virtual bool Calculate (CalculatedECPropertyEvaluator evaluator)
            {
            long? calculatedValue = null;
            bool wasCalculated = evaluator.TryCalculateExpressionValue (this, out calculatedValue);

            // Same rule as the double variant. The value is stored on success, when fallback is
            // disabled, or when the property is still null; otherwise the last valid long is kept.
            if (wasCalculated || !evaluator.Specification.UseLastValidValueOnFailure || ECDValueContainer.IsNullProperty (this))
                {
                if (calculatedValue.HasValue)
                    SetCalculatedValue (calculatedValue.Value, wasCalculated);
                else
                    SetToNull ();
                }

            return wasCalculated;
            }
        #endregion
        }
    }
