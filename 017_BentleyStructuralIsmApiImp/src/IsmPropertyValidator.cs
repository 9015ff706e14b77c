/*
 * Checks a numeric property value against optional lower and upper bounds, each of which may
 * exclude or include the bound itself. The bounds are fixed at construction. CheckValue converts
 * the value to double, then tests the maximum and then the minimum, passing the property's name
 * and a message to IsmExceptionHelper on a violation.
 */
namespace Bentley.Structural.Ism.ApiImp
    {
    using System;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects;

    /// <summary>
    /// Type to validate a copy of a value using minimum and maximum limits
    /// </summary>
    internal class IsmPropertyValidator
        {
        /// <summary>
        /// A null bound turns off its check entirely.
        /// </summary>
        private readonly double?    m_maximumValue;
        /// <summary>
        /// Only an explicit false excludes the bound itself; null acts like true, because null ==
        /// false is false.
        /// </summary>
        private readonly bool?      m_equalsMaximumValueOk;
        private readonly double?    m_minimumValue;
        private readonly bool?      m_equalsMinimumValueOk;

        public IsmPropertyValidator(double? minimumValue, bool? equalsMinimumOk, double? maximumValue, bool? equalsMaximumOk)
            {
            m_minimumValue = minimumValue;
            m_equalsMinimumValueOk = equalsMinimumOk;
            m_maximumValue = maximumValue;
            m_equalsMaximumValueOk = equalsMaximumOk;
            }

        public void CheckValue(IECPropertyValue propertyValue, object nativeValue)
            {
            // no value set => no parameter override.
            // let default logic decide wether the value should be in.
            if (nativeValue == null)
                return;

            // Only a boxed int is widened here; any other boxed type except double throws
            // InvalidCastException on the unboxing cast.
            double doubleValue;
            if (nativeValue is int)
                doubleValue = (int) nativeValue;
            else
                doubleValue = (double) nativeValue;

            if (m_maximumValue != null)
                {
                if (m_equalsMaximumValueOk == false)
                    {
                    // Example: with a maximum of 10 and false here, 10 is rejected; 10.5 is caught
                    // by the strict test below in either case.
                    if (doubleValue == m_maximumValue)
                        IsmExceptionHelper.ThrowArgumentInvalid(propertyValue.Property.Name, " must be less than " + m_maximumValue.ToString());
                    }
                if (doubleValue > m_maximumValue)
                    IsmExceptionHelper.ThrowArgumentInvalid(propertyValue.Property.Name, " must not be greater than " + m_maximumValue.ToString());
                }
            if (m_minimumValue != null)
                {
                if (m_equalsMinimumValueOk == false)
                    {
                    if (doubleValue == m_minimumValue)
                        IsmExceptionHelper.ThrowArgumentInvalid(propertyValue.Property.Name, " must be greater than " + m_minimumValue.ToString());
                    }
                // Using .Value is equivalent to the lifted comparison used for the maximum, since
                // null was ruled out above.
                if (doubleValue < m_minimumValue.Value)
                    IsmExceptionHelper.ThrowArgumentInvalid(propertyValue.Property.Name, " must not be less than " + m_minimumValue.ToString());
                }
            }
        }
    }
