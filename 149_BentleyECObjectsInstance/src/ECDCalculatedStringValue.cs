using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// A Concrete <see cref="IECStringValue"/> that overrides the <see cref="IECStringValue.StringValue"/> getter and
    /// uses the <see cref="CalculatedECPropertyEvaluator"/> for its <see cref="ECDStringValue"/> to determine whether
    /// to recalculate the value or to just update the <see cref="IECStringValue.StringValue"/> when the setter is
    /// called. This is the Concrete type the Managed Runtime returns an <see cref="IECStringValue"/> that was
    /// instantiated under a <see cref="ECDStringProperty"/> and <see cref="IECInstance.IsReadOnly"/> is
    /// <see langword="false" />. Note that value for a null INSTANCE may change, but once it has been selected to be a
    /// non null value it does not switch back to being the null instance. 
    /// </summary>
    internal class ECDCalculatedStringValue : ECDStringValue, IECCalculatedStringPropertyValue
        {
        // Our calculation state, initially the default since we have not done any calculations.
        CalculatedPropertyState m_state;

        /// <summary>
        /// This takes a string and matches it against the regex that is specified on the <see cref="Property"/>'s
        /// CalculatedPropertySpecification. The <see cref="Regex.GetGroupNames"/> function is used to enumerate the
        /// named groups in the <see cref="Regex"/>, and for each of those that are not integer based names the text
        /// that matched the group name for the passed in value. This value is obtained and put into the associated
        /// <see cref="IPropertyValue"/> on the instance. The main value of the CalculatedPropertyValue is what the
        /// whole regular expression matches.
        /// </summary>
        private void ParseValueIntoPropertyValues (string value, Regex regex )
            {
            // The match is not anchored unless the regex itself is, so a partial match inside the
            // value also counts as success.
            Match match = regex.Match(value);
            if (!match.Success)
                {
                throw ThrowingPolicy.Apply(new EnvironmentalException("RegularExpression \"" + regex + "\" failed to match value \"" + value + "\"."));
                }

            // Set all the property values associated with the value to be parsed in the Expression
            IECValueContainer     ecInstance = Instance;
            string[]              groupNames = regex.GetGroupNames();
            // Group 0 is the whole match and is skipped; the whole value becomes the main value
            // through SetInternalStringValue below.
            for (int grpNdx= 1; grpNdx < groupNames.Length; grpNdx++)
                {
                string groupName = groupNames[grpNdx];
                // Integers are actually names in the result
                if (!char.IsDigit(groupName[0]))
                    ecInstance[groupName].StringValue = match.Groups[grpNdx].Value;
                }

            // The main value is stored only after every named group has been copied.
            SetInternalStringValue(value);
            }

        /// <summary>
        /// This internal method is used to set the value after a computation has been performed. This is easier than
        /// calling the internal valueObject directly and having to do the correct notification stuff.
        /// </summary>
        public virtual void SetInternalStringValue (string calculatedValue)
            {
            // The state becomes Calculated even when the value is unchanged, so a set or
            // calculation with the same text still marks the value as calculated.
            m_state = CalculatedPropertyState.Calculated;
            // An unchanged value returns early so that no spurious change notification is raised.
            if (calculatedValue == InternalValue)
                return;

            // The base InternalValue setter already notifies on a successful store, so a change
            // here can notify the instance twice.
            this.InternalValue = calculatedValue;
            IECInstance instance = Instance;
            if (null != instance)
                instance.OnECPropertyValueChanged(this);
            }


        #region IECStringValue implementation

        /// <summary>
        /// <see cref="IECStringValue.StringValue"/>
        /// </summary>
        public override string StringValue
            {
            get 
                {
                CalculatedECPropertyEvaluator evaluator = CalculatedECPropertyEvaluator.GetFromProperty(this.Property);
                // An Internal state never recalculates and simply returns the stored text.
                if (State != CalculatedPropertyState.Internal)
                    {
                    // Recalculate if we have never done it before, or if the CalculatedPropertySpecification says
                    // it is not a default value that should be cached.
                    if (!evaluator.Specification.IsDefaultValueOnly || State == CalculatedPropertyState.Default)
                        Calculate(evaluator);
                    }

                string retStr = InternalValue;
                // Null storage is presented as an empty string, which matches IsNull always
                // returning false.
                if (null == retStr)
                    retStr = string.Empty;
                return retStr;
                }
            set
                {
                CalculatedECPropertyEvaluator evaluator = CalculatedECPropertyEvaluator.GetFromProperty(this.Property);
                // The comparison reads StringValue, which may run a calculation before the
                // incoming value is compared with the result.
                if (value != StringValue)
                    {
                    CheckReadOnly();
                    Validate(value);

                    // Once a value has been Calculated, it can be overwritten only if the
                    // specification allows setting; before that, any state can be set.
                    if (!evaluator.Specification.CanBeSet && State == CalculatedPropertyState.Calculated)
                        throw ThrowingPolicy.Apply(new ECObjectsException.ReadOnly(this));

                    // If there is no regular expression associated with this CalculatedPropertyValue then simply
                    // set the value and raise a change notification to the instance with the new value. 
                    Regex parserRegex = evaluator.Specification.ParserRegex;
                    if (null == parserRegex)
                        SetInternalStringValue(value);
                    else try
                        {
                        ParseValueIntoPropertyValues(value, parserRegex);
                        }
                    catch (Exception e)
                        {
                        throw ThrowingPolicy.Apply(new ECObjectsException.CantChangeValue(
                            string.Format(CultureInfo.InvariantCulture, "ECProperty '{0}' value could not be set because the RegularExpression '{1}' could not parse the value '{2}'.",
                                                Property.Name, 
                                                parserRegex,
                                                value), e));
                        }
                    catch
                        {
                        throw ThrowingPolicy.Apply(new ECObjectsException.CantChangeValue(
                            string.Format(CultureInfo.InvariantCulture, "ECProperty '{0}' value could not be set because the RegularExpression '{1}' could not parse the value '{2}'.",
                                                Property.Name, 
                                                parserRegex,
                                                value)));
                        }
                    }
                }
            }

        /// <summary>
        /// <see cref="IECPrimitiveValue.NativeValue"/>
        /// </summary>
        public override object NativeValue
            {
            get { return this.StringValue; }
            set { this.StringValue = Convert.ToString(value, CultureInfo.InvariantCulture); }
            }

        #endregion


        #region IECCalculatedStringValue implementation

        /// <summary>
        /// Gets and sets the <see cref="CalculatedPropertyState"/> for this <see cref="IECCalculatedStringPropertyValue"/>
        /// </summary>
        public virtual CalculatedPropertyState State
            {
            get 
                {
                // A default-only value that already has stored data is promoted to Calculated on
                // first read, so loaded data is not recalculated over.
                if (CalculatedPropertyState.Default == m_state 
                    && CalculatedECPropertyEvaluator.GetFromProperty(this.Property).Specification.IsDefaultValueOnly 
                    && !ECDValueContainer.IsNullProperty(this))   // If null don't change state.
                    {
                    m_state = CalculatedPropertyState.Calculated;
                    }
                return m_state; 
                }
            set { m_state = value; }
            }

        /// <summary>
        /// Do some manual setting of our value based on our family of serialized properties.
        /// </summary>
        public virtual bool Calculate (CalculatedECPropertyEvaluator evaluator)
            {
            string stringValue = null;
            bool retVal = false;

            // A false result means the expression failed to produce a value.
            retVal = evaluator.TryCalculateExpressionStringValue(this, ref stringValue);

            if (retVal)
                {
                SetInternalStringValue(stringValue);
                }
            else if (evaluator.Specification.UseLastValidValueOnFailure && !string.IsNullOrEmpty(InternalValue))
                {
                }
            else 
                {
                // On failure the failure value is stored first, which sets the state to
                // Calculated, and the state is then overridden to Error.
                SetInternalStringValue(evaluator.Specification.FailureValue);
                m_state = CalculatedPropertyState.Error;
                }

            return retVal;
            }

        #endregion

        #region properties and methods hijacked from IECStringValue

        /// <summary>
        /// <see cref="IECPropertyValue.IsReadOnly"/>
        /// </summary>
        public override bool IsReadOnly
            {
            get 
                {
                if (base.IsReadOnly)
                    return true;
                // The specification can make the value read-only even when the base value is
                // writable.
                return CalculatedECPropertyEvaluator.GetFromProperty(Property).Specification.IsReadOnly;
                }
            }

        /// <summary>
        /// <see cref="IECPropertyValue.IsNull"/> 
        /// </summary>
        /// <remarks>
        /// This always returns false because we can guarantee a value if we have to
        /// </remarks>
        public override bool IsNull
            {
            get { return false; }
            }

        /// <summary>
        /// <see cref="IECPrimitiveValue.TryGetStringValue"/>
        /// </summary>
        public override bool TryGetStringValue (out string stringValue)
            {
            string stringVal = StringValue;
            // Since we can always calculate a value, return the value
            if (null == stringVal)
                {
                stringValue = null;
                return false;
                }

            stringValue = stringVal;
            return true;
            }

        #endregion
        }
    }
