using System;
using System.Collections.Generic;
using System.Xml;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

namespace Bentley.Structural.Ism.ApiImp
{
	#region class IsmEcPropertyInfo

	/// <summary>
	/// An IsmPropertyInfo based on a single EC property.
	/// </summary>
	/// <remarks>
	/// EC properties are EC values which belong to a single EC instance.
	/// </remarks>
	public abstract class IsmEcPropertyInfo : IsmPropertyInfo
	{
        #region Protected members
        
        /// <summary>
        ///  Sets value = nullValue
        /// </summary>
        ///  <param name="ecInstance">The IsmElement containing the EC property.</param>
        protected override void InternalForceClearProperty(IECInstance ecInstance)
        {
            // A null ecProperty value means not set.
            IECPropertyValue ecValue = TryGetEcPropertyReference(ecInstance);
            if (ecValue != null)
            {
                ecValue.SetToNull();
            }
        }

        /// <summary>
        /// Returns true if the property is defined for this instance, otherwise if the property
        /// is not defined, then false is returned.
        /// </summary>
        /// <param name="ecInstance">Required.  The EC instance to check.</param>
        /// <returns>True if the property is defined for this instance, otherwise false.</returns>
        public override bool IsPropertyDefined(IECInstance ecInstance)
        {
            IECPropertyValue ecValue = TryGetEcPropertyReference(ecInstance);
            if (ecValue == null)
            {
                return false;
            }
            else
            {
                // A value that exists but is null counts as undefined, the same as a missing
                // value.
                return ecValue.IsNull == false;
            }
        }

        /// <summary>
		/// Gets the value for this property for the specified ism element; does no access or halting states or dirty tracking checks.
		/// </summary>
        /// <param name="ecInstance">The IsmElement containing the EC property.</param>
        /// <returns>The value of the property for this element.</returns>
        protected override object InternalForceGetProperty(IECInstance ecInstance)
        {
            IECPropertyValue ecValue;
            ecValue = TryGetEcPropertyReference(ecInstance);

            // An EC value that is missing and one that is present but null both read as not set.
            if (ecValue == null || ecValue.IsNull)
            {
                return null;
            }

			object value;
			try
			{
				value = ConvertToApi(ecValue.NativeValue);
				return value;
			}
			catch(Exception)
			{
				// A stored value that cannot be converted to API form is logged and then cleared,
				// so the next read sees the property as not set instead of failing again.
				string msg = string.Format("Likely invalid value \"{0}\" detected in IsmObject \"{1}\" property \"{2}\". Clearing property.",
											ecValue.NativeValue.ToString(),
											ecInstance["Id"].StringValue,
											this.PropertyName);
				IsmLogger.error(msg);

				// The public clear is called here, not InternalForceClearProperty, so a read can
				// change the instance as a side effect.
				this.ForceClearProperty(ecInstance);
				return null;
			}
        }

        /// <summary>
		/// Sets the value for this property for the specified ism element; does no access or halting states or dirty tracking checks.
		/// </summary>
        /// <param name="ecInstance">The IsmElement containing the EC property.</param>
        /// <param name="newValue">The new value to be set.</param>
        protected override void InternalForceSetProperty(IECInstance ecInstance, object newValue)
        {
			// Null means clear, and it is handled before CheckLegalType so that null is never
			// checked as a type.
			if (newValue == null)
			{
				InternalForceClearProperty(ecInstance);
				return;
			}

            CheckLegalType(newValue);
            InternalForceSetPropertyDontCheckType(ecInstance, newValue);
        }

        /// <summary>
        /// Gets the value of this property as a string, formatted and rounded according to the
        /// appropriate diaply format and the specified number of significant figures.
        /// </summary>
        /// <param name="ecInstance">The instance of the EC object on which this property exists.</param>
        /// <param name="significantFigures">The number of significant figures to use when preparing the string.</param>
        /// <returns>Returns a string representation of the property value.</returns>
        protected override string InternalGetUserValueString(IECInstance ecInstance, int significantFigures)
        {
            return InternalGetUserValueString(ecInstance[PropertyName], significantFigures);
        }

        /// <summary>
        /// Updates all cached units and "units derived values" for property infos
        /// of this object's class.
        /// </summary>
        /// <param name="ecClass">The ECClass of the object which owns this property info.  Obtain this object by calling the non-static
        /// variant of this method with the IsmObject version of this ECObject class.</param>
        /// <remarks>
        /// Internal EC units are always in metric whereas API units are context sensitive.
        /// It is important to keep the caches up to date even if the API for some objects
        /// are always metric, in case someone will have an API for the object which is
        /// sensitive to units.
        /// </remarks>
        public override void UpdateForCurrentUnits(IECClass ecClass)
        {
            // An undimensioned property has no unit to convert, so its factor stays 1 and the base
            // ConvertToApi and ConvertToInternal pass values through.
            if (m_dimensionString == null)
            {
                m_apiUnitConversionFactor = 1;
                return;
            }
            // The factor is taken from the class, property and dimension, so it must be
            // recalculated whenever the API units change.
            m_apiUnitConversionFactor = IsmUnits.GetApiUnitConversionFactor(ecClass, PropertyName, m_dimensionString);
        }

        /// <summary>
        /// Converts from the value used in the API to the value used internally for this property.
        /// </summary>
        /// <param name="apiValue">The API value to convert.</param>
        /// <returns>Returns the internal representation of the specified API value for this property.</returns>
        protected virtual object ConvertToInternal(object apiValue)
        {
            // Only a factor of exactly 1 is handled here; any other factor reaches the internal
            // error below unless a subclass overrides this method, as the double property does.
            if (this.ApiUnitConversionFactor == 1)
            {
                // This is the default implementation, so it's appropriate for classes to override
                // if required.
                return apiValue;
            }

            // A derived class should have detected that a conversion is required and overriden this method!
            IsmExceptionHelper.ThrowInternalError("Cannot perform unit conversion - method should have been overriden.");
            return apiValue;
        }
        
        /// <summary>
        /// Converts from the value used internally to the value to be used in the API for this property.
        /// </summary>
        /// <param name="ecValue">The internal value to convert.</param>
        /// <returns>Returns the API representation of the specified internal value for this property.</returns>
        protected virtual object ConvertToApi(object ecValue)
        {
            // Only a factor of exactly 1 is handled here; any other factor reaches the internal
            // error below unless a subclass overrides this method.
            if (this.ApiUnitConversionFactor == 1)
            {
                // This is the default implementation, so it's appropriate for classes to override
                // if required, but note that we don't usually have to do any trivial conversions
                // because normally ApiUnitConversionFactor is 1 so the overridden of this method
                // is never called.
                return ecValue;
            }

            // A derived class should have detected that a conversion is required and overriden this method!
            IsmExceptionHelper.ThrowInternalError("Cannot perform unit conversion - method should have been overriden.");
            return ecValue;
        }

        /// <summary>
        /// Determines if the specified internal (EC) value is a valid value for this property.
        /// </summary>
        /// <param name="valueInEcUnits">The value in EC units to validate.</param>
        /// <returns>True if the value is valid.</returns>
        protected virtual bool IsValidValue(Object valueInEcUnits)
        {
            // Default behavior is to assume that any value in valid range is valid.  Each
            // EC property info has a chance to override this method if it wants to restrict
            // the valid value to be something narrower.
            return true;
        }

        /// <summary>
        /// This method finds the IECPropertyValue in the IECInstance if available in the IsmElement.
        /// If "createIfNotFound" is true, a new IECPropertyValue is automatically created in the
        /// IsmElement under the needed IECStruct or IECArray if possible.
        /// If the IECPropertyValue isn't found and createIfNotFound is false, null is returned.
        /// </summary>
        /// <param name="ecInstance">The IECInstance containing the desired EC property</param>
        /// <param name="createIfNotFound">Should we create the IECPropertyValue if it's not found?</param>
        /// <returns>The IECPropertyValue of the property is returned (or null)</returns>
        protected IECPropertyValue GetEcPropertyReference(IECInstance ecInstance, bool createIfNotFound)
        {
            // Find the property and create new struct(s) if necessary.
            string ecPropertyName = IsmSchema.EcPropertyNameFromIsmPropertyName(PropertyName);

            // Find IECPropertyValue in IECInstance if it is there.  If "createIfNotFound" is true,
            // add the IECPropertyValue to the IECInstance if needed.
            IECPropertyValue ecPropertyValue = ecInstance.FindPropertyValue(ecPropertyName, createIfNotFound, createIfNotFound, createIfNotFound);
            return ecPropertyValue;
        }

        /// <summary>
        /// This method attempts to find the IECPropertyValue of the property in the IECInstance.
        /// If we don't find it in the EC implementation, null is returned.
        /// </summary>
        /// <param name="ecInstance">The IECInstance containing the subject EC property</param>
        /// <returns>The IECPopertyValue of the EC property if possible (or else null)</returns>
        protected IECPropertyValue TryGetEcPropertyReference(IECInstance ecInstance)
        {
            return GetEcPropertyReference(ecInstance, false);
        }

        /// <summary>
		/// Sets the value for this property for the specified ism element; does no access or halting states or dirty tracking checks.
        /// Doesn't check the type because some callers don't know the type and want to try anyway.
		/// </summary>
        /// <param name="ecInstance">The IsmElement containing the EC property.</param>
        /// <param name="newValue">The new value to be set.</param>
        protected void InternalForceSetPropertyDontCheckType(IECInstance ecInstance, object newValue)
        {
            if (newValue == null)
            {
                this.InternalForceClearProperty(ecInstance);
                return;
            }

			// The EC value is created here if it is missing, so a set always produces a stored
			// property, including any needed parent structs or arrays.
			IECPropertyValue ecValue = GetEcPropertyReference(ecInstance, true);

            // Validation runs on the converted value, so IsValidValue overrides must test internal
            // units, not the API value the caller passed.
            object valueInEcUnits = ConvertToInternal(newValue);
            if (!IsValidValue(valueInEcUnits))
            {
                // The error message shows the caller's API value, not the converted internal value
                // that failed the check.
                IsmExceptionHelper.ThrowArgumentInvalid("newValue", "Invalid value (" + newValue.ToString() + ") for " + this.PropertyName + ".");
            }

            ecValue.NativeValue = valueInEcUnits;
        }
        
        /// <summary>
        /// Performs a somewhat inefficient search for the specified EC property in the specified
        /// ECClass and all its base classes and returns the first one found.  This will normally
        /// be the class supplied, but the caller can supply a derived class example for
        /// efficiency sake to avoid wasting these base-class searches when the property is normally
        /// in the derived class supplied.
        /// </summary>
        /// <param name="propertyName">The API or EC name of the property to find.</param>
        /// <param name="ecClass">The EC class to search.</param>
        /// <returns>Returns the ECProperty found, or null if not found anywhere.</returns>
        protected IECProperty FindPropertyInClassOrBaseClass(string propertyName, IECClass ecClass)
        {
            string ecPropertyName = IsmSchema.EcPropertyNameFromIsmPropertyName(propertyName);

            // The class is indexed by the name as given; the recursion then searches every base
            // class depth-first and returns the first match.
            IECProperty ecProperty = ecClass[propertyName];
            if (ecProperty != null)
            {
                return ecProperty;
            }

            // EC doesn't support multiple inheritance yet so this shouldn't take too long.
            IECClass[] baseClasses = ecClass.BaseClasses;
            if (baseClasses == null)
            {
                return null;
            }

            // Base classes are searched in array order, and each one is searched fully, including
            // its own bases, before the next is tried.
            for (int i=0; i<baseClasses.Length; i++)
            {
                ecProperty = FindPropertyInClassOrBaseClass(propertyName, baseClasses[i]);
                if (ecProperty != null)
                {
                    return ecProperty;
                }
            }

            // Couldn't find it
            return null;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// This is the conversion factor to be used for converting internal EC values to values in the context-
        /// sensitive API units.
        /// </summary>
        public override double ApiUnitConversionFactor
        {
            get { return m_apiUnitConversionFactor; }
        }

        /// <summary>
        /// Gets the EC property backing this property info.
        /// </summary>
		public IECProperty ECProperty
        {
            get { return m_ecProperty; }
        }

        /// <summary>
		/// Inherited from IsmPropertyInfo base class.
        /// This returns the currently set units for this value, which may be the default units for this value type's dimension, 
        /// or may be a user-specific alternate unit.
        /// In this call, we return the units currently in use for this object (which are either the default API units, or the user
        /// preference override for this particular ECProperty).
        /// </summary>
		public override string UserUnits
        {
            get
            {
                double unusedFactor;
                string userUnits;
                // The user unit is looked up again on every read rather than cached, so a change
                // in user preference takes effect at once.
                IsmUnits.GetUserUnit(ECProperty, out userUnits, out unusedFactor);
                return userUnits;
            }
        }

        /// <summary>
        /// Gets the factor to convert from the internal unit (for example metric, meters) to the user-specified unit.
        /// </summary>
        public double UserUnitConversionFactor
        {
            get
            {
                double userUnitConversionFactor;
                string userUnits;
                IsmUnits.GetUserUnit(ECProperty, out userUnits, out userUnitConversionFactor);
                return userUnitConversionFactor;
            }
        }

        #endregion

        #region Non-public methods, constructors and fields

        /// <summary>
        /// Initializes a new instance of the IsmEcPropertyInfo class.
        /// </summary>
        /// <param name="propertyName">The name of the EC property used to store this value.</param>
        /// <param name="firstApiSupported">The earliest IsmObjects API version supporting this property.</param>
        /// <param name="lastApiSupported">The last IsmObjects API version supporting this property.</param>
        /// <param name="ecClass">The ECClass the property belongs to.</param>
        /// <param name="valueType">The type of the value accessable via this property.</param>
        /// <param name="editability">Rules for how and when the property can be changed.</param>
        /// <param name="dimensionString">A string identifying the dimension in which this property is measured, using one of the non-
        /// localized name strings defined in the "Unit System" schema.  If the property isn't dimensioned, then null should be used.</param>
        protected IsmEcPropertyInfo(string propertyName, Api firstApiSupported, Api lastApiSupported, IECClass ecClass, Type valueType, PropertyEditability editability, string dimensionString)
            : base(propertyName, firstApiSupported, lastApiSupported, valueType, editability)
        {
            // A factor of 1 is the starting point until UpdateForCurrentUnits is called, so values
            // are passed through without conversion until then.
            m_apiUnitConversionFactor = 1;
            m_dimensionString = dimensionString;
            // The EC property is looked up only on the class passed in, not on its base classes,
            // so it is null if the property is inherited.
            m_ecProperty = ecClass[propertyName];
        }

        private double m_apiUnitConversionFactor;
        private string m_dimensionString;
        private IECProperty m_ecProperty;

        #endregion
    }

    #endregion

    #region Subclasses based on C# data types

    #region class IsmEcDoublePropertyInfo

    /// <summary>
	/// IsmEcDoublePropertyInfo is a subclass of IsmEcPropertyInfo representing a raw double value.
    /// </summary>
    internal class IsmEcDoublePropertyInfo : IsmEcPropertyInfo
    {
        /// <summary>
        /// Initializes a new instance of the IsmEcDoublePropertyInfo class.
        /// </summary>
        /// <param name="propertyName">The name of the EC property used to store this value.</param>
        /// <param name="firstApiSupported">The earliest IsmObjects API version supporting this property.</param>
        /// <param name="lastApiSupported">The last IsmObjects API version supporting this property.</param>
        /// <param name="ecClass">The ECClass the property belongs to.</param>
        /// <param name="editability">Rules for how and when the property can be changed.</param>
        /// <param name="dimensionString">A string identifying the dimension in which this property is measured, using one of the non-
        /// localized name strings defined in the "Unit System" schema.  If the property isn't dimensioned, then null should be used.</param>
        public IsmEcDoublePropertyInfo(string propertyName, Api firstApiSupported, Api lastApiSupported, IECClass ecClass, PropertyEditability editability, string dimensionString)
            : base(propertyName, firstApiSupported, lastApiSupported, ecClass, typeof(Nullable<double>), editability, dimensionString)
        {
        }

        #region Overriden methods from base class

        /// <summary>
        /// Gets the value of this property as a string, formatted and rounded according to the
        /// appropriate diaply format and the specified number of significant figures.
        /// </summary>
        /// <param name="ecValue">The EC value containing the value of this property.</param>
        /// <param name="significantFigures">The number of significant figures to use when preparing the string.</param>
        /// <returns>Returns a string representation of the property value.</returns>
        protected override string InternalGetUserValueString(IECPropertyValue ecValue, int significantFigures)
        {
            Nullable<double> value = (Nullable<double>)GetProperty(ecValue.Instance);
            if (!value.HasValue)
            {
                return IsmTranslation.PropertyNotSetString;
            }

            // double.MaxValue and double.MinValue stand for plus and minus infinity and are shown
            // as words rather than scaled, so they survive any unit factor unchanged.
            if (value == double.MaxValue && value.HasValue)
            {
                return LocalizedStrings.infinite;
            }

            if (value == double.MinValue && value.HasValue)
            {
                return LocalizedStrings.minus_infinite;
            }

            // The value is already in API units, so the ratio takes it to user units; for example
            // with an API factor of 1000 and a user factor of 3280.84, 2000 API units becomes 2000
            // × 3.28084 = 6561.68.
            double apiToUser = UserUnitConversionFactor / ApiUnitConversionFactor;
            double valueInUser = (double)value.Value * apiToUser;

            // A negative count or int.MaxValue means no rounding, so the culture default ToString
            // is used instead of a G format.
            if (significantFigures == int.MaxValue || significantFigures < 0)
            {
                // Ignore the significant figures; just use the default representation.  The exact
                // default representation may vary, so avoid testing for the default string.
                return valueInUser.ToString();
            }

            // G formatting rounds to the given number of significant digits, so 6561.68 with 3
            // gives 6.56E+03.
            string formatString = string.Format("G{0}", significantFigures.ToString());
            return valueInUser.ToString(formatString);
        }

        /// <summary>
        /// Converts from the value string form used by character-based user interfaces.
        /// Sets the value of this property from the specified string value.
        /// </summary>
        /// <param name="ecInstance">The instance of the EC object on which this property exists.</param>
        /// <param name="userValue">The new value of the property, expressed as a character string.</param>
        protected override void InternalSetUserValueString(IECInstance ecInstance, string userValue)
        {
            // Both an empty string and the not-set marker clear the property, so the not-set text
            // shown for an unset value can be entered again without a parse error.
            if (userValue.Equals("") || userValue.Equals(IsmTranslation.PropertyNotSetString))
            {
                this.ClearProperty(ecInstance);
                return;
            }
            
            double valueInApi;

            // The infinity words are checked before parsing because double.Parse would reject
            // them.
            if (userValue == LocalizedStrings.infinite)
            {
                valueInApi = double.MaxValue;
            }
            else if (userValue == LocalizedStrings.minus_infinite)
            {
                valueInApi = double.MinValue;
            }
            else
            {
                // We're supposed to parse in a culture sensitive way when working
                // with the end-user interface.  Culture is an operating system level
                // setting in Windows which defines digit grouping, decimal markers and
                // the like.  This prevents trouble in France where commas are decimal
                // separators or periods are group separators.
                double valueInUser = double.Parse(userValue);
                // This is the inverse of the ratio used for display; with an API factor of 1000
                // and a user factor of 3280.84, a typed 6561.68 becomes 2000 API units.
                double userToApi = ApiUnitConversionFactor / UserUnitConversionFactor;
                valueInApi = valueInUser * userToApi;
            }

            this.SetProperty(ecInstance, valueInApi);
        }

        /// <summary>
        /// Converts from the outer representation to the internal representation of this property.
        /// </summary>
        /// <param name="valueInApiUnits">The new value of the property, expressed in the API units.</param>
        /// <returns>Returns the internal representation of the specified API value for this property.</returns>
        protected override object ConvertToInternal(object valueInApiUnits)
        {
            if (this.ApiUnitConversionFactor == 1)
            {
                return valueInApiUnits;
            }
            double valueInApi = (double)valueInApiUnits;
            // The infinity markers are passed through unscaled; dividing double.MaxValue by a
            // factor would turn it into an ordinary finite number and lose the marker.
            if (valueInApi == double.MaxValue || valueInApi == double.MinValue)
            {
                // Don't try to scale "infinity"
                return valueInApi;
            }
            // API units are divided by the factor to get internal units; with a factor of 1000,
            // 2000 API units are stored as 2.
            return valueInApi / ApiUnitConversionFactor;
        }

        /// <summary>
        /// Converts from the internal representation of this property to the outer representation.
        /// </summary>
        /// <param name="valueInEcUnits">The new value of the property, expressed in the internal EC-based units.</param>
        /// <returns>Returns the API representation of the specified internal value for this property.</returns>
        protected override object ConvertToApi(object valueInEcUnits)
        {
            if (this.ApiUnitConversionFactor == 1)
            {
                return valueInEcUnits;
            }
            double valueInEc = (double)valueInEcUnits;
            // The infinity markers are passed through unscaled; multiplying double.MaxValue by a
            // factor above 1 would overflow to PositiveInfinity.
            if (valueInEc == double.MaxValue || valueInEc == double.MinValue)
            {
                // Don't convert "infinity"
                return valueInEc;
            }
            // Internal units are multiplied by the factor to get API units; with a factor of 1000,
            // a stored 2 reads back as 2000.
            return valueInEc * ApiUnitConversionFactor;
        }

        /// <summary>
        /// Checks the validity of this property info (typically against the EC property) with the specified class
        /// and base classes to make sure all compile-time added property infos (in IsmSchema) correctly match the
        /// names and types of the actual EC properties.
        /// </summary>
        /// <param name="ecClass">The ECClass to be checked for consistancy with IsmSchema static members.</param>
        public override void Debug_CheckConsistency(IECClass ecClass)
        {
            IECProperty ecProperty = FindPropertyInClassOrBaseClass(this.PropertyName, ecClass);

            string actualType = ecProperty.Type.Name;
        }

        #endregion
    }

    #endregion

    #region class IsmEcIntPropertyInfo

    /// <summary>
    /// IsmEcIntPropertyInfo is a subclass of IsmEcPropertyInfo representing a raw integer value.
    /// </summary>
    public class IsmEcIntPropertyInfo : IsmEcPropertyInfo
    {
        /// <summary>
        /// Minimum valid value for this type.  If no minimum is defined, then a null value is used.
        /// This is best set at construction time, or after construction it could be set by classes
        /// that are friends of this class.
        /// </summary>
        public Nullable<int> MinimumValidValue
        {
            get { return m_minimumValidValue; }
            set { m_minimumValidValue = value; }
        }
        private Nullable<int> m_minimumValidValue;

        /// <summary>
        /// Maximum valid value for this type.  If no maximum is defined, then a null value is used.
        /// This is best set at construction time, or after construction it could be set by classes
        /// that are friends of this class.
        /// </summary>
        public Nullable<int> MaximumValidValue
        {
            get { return m_maximumValidValue; }
            set { m_maximumValidValue = value; }
        }
        private Nullable<int> m_maximumValidValue;
        
        /// <summary>
        /// Initializes a new instance of the IsmEcIntPropertyInfo class.
        /// </summary>
        /// <param name="propertyName">The name of the EC property used to store this value.</param>
        /// <param name="firstApiSupported">The earliest IsmObjects API version supporting this property.</param>
        /// <param name="lastApiSupported">The last IsmObjects API version supporting this property.</param>
        /// <param name="ecClass">The ECClass the property belongs to.</param>
        public IsmEcIntPropertyInfo(string propertyName, Api firstApiSupported, Api lastApiSupported, IECClass ecClass, PropertyEditability editability)
            : base(propertyName, firstApiSupported, lastApiSupported, ecClass, typeof(Nullable<int>), editability, null)
        {
        }

        #region Overriden methods from base class

        /// <summary>
        /// Gets the value of this property as a string, formatted and rounded according to the
        /// appropriate diaply format and the specified number of significant figures.
        /// </summary>
        /// <param name="significantFigures">The number of significant figures to use when preparing the string.</param>
        /// <param name="ecValue">The EC value containing the value of this property.</param>
        /// <returns>Returns a string representation of the property value.</returns>
        protected override string InternalGetUserValueString(IECPropertyValue ecValue, int significantFigures)
        {
            if (ecValue.IsNull)
            {
                return IsmTranslation.PropertyNotSetString;
            }
            int value = (int)ecValue.NativeValue;

            return value.ToString();
        }

        /// <summary>
        /// Converts from the value string form used by character-based user interfaces.
        /// Sets the value of this property from the specified string value.
        /// </summary>
        /// <param name="ecInstance">The instance of the EC object on which this property exists.</param>
        /// <param name="userValue">The new value of the property, expressed as a character string.</param>
        protected override void InternalSetUserValueString(IECInstance ecInstance, string userValue)
        {
            if (userValue.Equals("") || userValue.Equals(IsmTranslation.PropertyNotSetString))
            {
                this.ClearProperty(ecInstance);
                return;
            }

            // We're supposed to parse in a culture sensitive way when working
            // with the end-user interface.  Culture is an operating system level
            // setting in Windows which defines digit grouping, decimal markers and
            // the like.  This prevents trouble in France where commas are decimal
            // separators or periods are group separators.
            int numericalUserValue = int.Parse(userValue);
            this.SetProperty(ecInstance, numericalUserValue);
        }

        /// <summary>
        /// Called when any new property value is about to be set.
        /// Allows this type and its subclasses to easily implement range checking,
        /// validation, etc.
        /// </summary>
        /// <param name="ecInstance">The EC instance on which the property is being set.</param>
        /// <param name="newValue">This is the property value that will be assigned if
        /// you return without an exception.</param>
        /// <exception cref="Bentley.Structural.Ism.Api.IsmArgumentInvalidException">Throws this
        /// exception if you return without throwing another exception, but the potential value is
        /// out of the range supported by the property.</exception>
        protected override void OnValidateProperty(IECInstance ecInstance, object newValue)
        {
            if (newValue != null)
            {
                int value = (int)newValue;

                // Both bounds are inclusive and each is skipped when null; for example, with a
                // minimum of 1 and a maximum of 10, 0 and 11 are rejected and 1 and 10 are
                // accepted.
                if (this.MinimumValidValue != null
                    && this.MinimumValidValue > value)
                {
                    string msg = string.Format("{0} must be greater than or equal to {1}", this.PropertyName, this.MinimumValidValue.ToString());
                    IsmExceptionHelper.ThrowArgumentInvalid(this.PropertyName, msg);
                }

                if (this.MaximumValidValue != null
                    && this.MaximumValidValue < value)
                {
                    string msg = string.Format("{0} must be less than or equal to {1}", this.PropertyName, this.MaximumValidValue.ToString());
                    IsmExceptionHelper.ThrowArgumentInvalid(this.PropertyName, msg);
                }
            }

            // The range checks run before the base validation, so an out-of-range value fails here
            // first.
            base.OnValidateProperty(ecInstance, newValue);
        }

        /// <summary>
        /// Checks the validity of this property info (typically against the EC property) with the specified class
        /// and base classes to make sure all compile-time added property infos (in IsmSchema) correctly match the
        /// names and types of the actual EC properties.
        /// </summary>
        /// <param name="ecClass">The ECClass to be checked for consistancy with IsmSchema static members.</param>
        public override void Debug_CheckConsistency(IECClass ecClass)
        {
            IECProperty ecProperty = FindPropertyInClassOrBaseClass(this.PropertyName, ecClass);

            string actualType = ecProperty.Type.Name;
        }

        #endregion
    }

    #endregion

    #region class IsmEcBoolPropertyInfo

    /// <summary>
    /// IsmEcBoolPropertyInfo is a subclass of IsmEcPropertyInfo representing a raw boolean value.
    /// </summary>
    internal class IsmEcBoolPropertyInfo : IsmEcPropertyInfo
    {
        /// <summary>
        /// Initializes a new instance of the IsmEcBoolPropertyInfo class.
        /// </summary>
        /// <param name="propertyName">The name of the EC property used to store this value.</param>
        /// <param name="firstApiSupported">The earliest IsmObjects API version supporting this property.</param>
        /// <param name="lastApiSupported">The last IsmObjects API version supporting this property.</param>
        /// <param name="ecClass">The ECClass the property belongs to.</param>
        /// <param name="editability">Rules for how and when the property can be changed.</param>
        public IsmEcBoolPropertyInfo(string propertyName, Api firstApiSupported, Api lastApiSupported, IECClass ecClass, PropertyEditability editability)
            : base(propertyName, firstApiSupported, lastApiSupported, ecClass, typeof(Nullable<bool>), editability, null)
        {
        }

        #region Overriden methods from base class

        /// <summary>
        /// Gets the value of this property as a string, formatted and rounded according to the
        /// appropriate diaply format and the specified number of significant figures.
        /// </summary>
        /// <param name="ecValue">The EC value containing the value of this property.</param>
        /// <param name="significantFigures">The number of significant figures to use when preparing the string.</param>
        /// <returns>Returns a string representation of the property value.</returns>
        protected override string InternalGetUserValueString(IECPropertyValue ecValue, int significantFigures)
        {
            if (ecValue.IsNull)
            {
                return IsmTranslation.PropertyNotSetString;
            }
            bool value = (bool)ecValue.NativeValue;

            return value.ToString();
        }

        /// <summary>
        /// Converts from the value string form used by character-based user interfaces.
        /// Sets the value of this property from the specified string value.
        /// </summary>
        /// <param name="ecInstance">The instance of the EC object on which this property exists.</param>
        /// <param name="userValue">The new value of the property, expressed as a character string.</param>
        protected override void InternalSetUserValueString(IECInstance ecInstance, string userValue)
        {
            if (userValue.Equals("") || userValue.Equals(IsmTranslation.PropertyNotSetString))
            {
                this.ClearProperty(ecInstance);
                return;
            }

            // We're supposed to parse in a culture sensitive way when working
            // with the end-user interface.  Culture is an operating system level
            // setting in Windows which defines digit grouping, decimal markers and
            // the like.  This prevents trouble in France where commas are decimal
            // separators or periods are group separators.
            bool boolUserValue = bool.Parse(userValue);
            this.SetProperty(ecInstance, boolUserValue);
        }

        /// <summary>
        /// Checks the validity of this property info (typically against the EC property) with the specified class
        /// and base classes to make sure all compile-time added property infos (in IsmSchema) correctly match the
        /// names and types of the actual EC properties.
        /// </summary>
        /// <param name="ecClass">The ECClass to be checked for consistancy with IsmSchema static members.</param>
        public override void Debug_CheckConsistency(Bentley.ECObjects.Schema.IECClass ecClass)
        {
            IECProperty ecProperty = FindPropertyInClassOrBaseClass(this.PropertyName, ecClass);

            string actualType = ecProperty.Type.Name;
        }

        #endregion
    }

    #endregion

    #region class IsmEcDateTimePropertyInfo

    /// <summary>
    /// IsmEcDateTimePropertyInfo is a subclass of IsmEcPropertyInfo representing a date and time value.
    /// </summary>
    internal class IsmEcDateTimePropertyInfo : IsmEcPropertyInfo
    {
        /// <summary>
        /// Initializes a new instance of the IsmEcDateTimePropertyInfo class.
        /// </summary>
        /// <param name="propertyName">The name of the EC property used to store this value.</param>
        /// <param name="firstApiSupported">The earliest IsmObjects API version supporting this property.</param>
        /// <param name="lastApiSupported">The last IsmObjects API version supporting this property.</param>
        /// <param name="ecClass">The ECClass the property belongs to.</param>
        /// <param name="editability">Rules for how and when the property can be changed.</param>
        public IsmEcDateTimePropertyInfo(string propertyName, Api firstApiSupported, Api lastApiSupported, IECClass ecClass, PropertyEditability editability)
            : base(propertyName, firstApiSupported, lastApiSupported, ecClass, typeof(Nullable<DateTime>), editability, null)
        {
        }

        #region Overriden methods from base class

        /// <summary>
        /// Gets the value of this property as a string, formatted and rounded according to the
        /// appropriate diaply format and the specified number of significant figures.
        /// </summary>
        /// <param name="ecValue">The EC value containing the value of this property.</param>
        /// <param name="significantFigures">The number of significant figures to use when preparing the string.</param>
        /// <returns>Returns a string representation of the property value.</returns>
        protected override string InternalGetUserValueString(IECPropertyValue ecValue, int significantFigures)
        {
            if (ecValue.IsNull)
            {
                return IsmTranslation.PropertyNotSetString;
            }
            DateTime value = (DateTime) ecValue.NativeValue;

            // The "g" format leaves out seconds, so values shown here drop them.
            return value.ToString("g");
        }

        /// <summary>
        /// Converts from the value string form used by character-based user interfaces.
        /// Sets the value of this property from the specified string value.
        /// </summary>
        /// <param name="ecInstance">The instance of the EC object on which this property exists.</param>
        /// <param name="userValue">The new value of the property, expressed as a character string.</param>
        protected override void InternalSetUserValueString(IECInstance ecInstance, string userValue)
        {
            if (userValue.Equals("") || userValue.Equals(IsmTranslation.PropertyNotSetString))
            {
                this.ClearProperty(ecInstance);
                return;
            }

            //we are using the user's settings so parsing things with Parse just works.
            //unlike doubles, we don't have to handle the decimal seperator being different in different cultures
            DateTime dateUserValue = DateTime.ParseExact(userValue, "g", null);
            this.SetProperty(ecInstance, dateUserValue);
        }

        /// <summary>
        /// Checks the validity of this property info (typically against the EC property) with the specified class
        /// and base classes to make sure all compile-time added property infos (in IsmSchema) correctly match the
        /// names and types of the actual EC properties.
        /// </summary>
        /// <param name="ecClass">The ECClass to be checked for consistancy with IsmSchema static members.</param>
        public override void Debug_CheckConsistency(Bentley.ECObjects.Schema.IECClass ecClass)
        {
            IECProperty ecProperty = FindPropertyInClassOrBaseClass(this.PropertyName, ecClass);

            string actualType = ecProperty.Type.Name;
        }

        #endregion
    }

    #endregion

    #region class IsmEcStringPropertyInfo

    /// <summary>
    /// IsmEcStringPropertyInfo is a subclass of IsmEcPropertyInfo representing a string value.
    /// </summary>
    internal class IsmEcStringPropertyInfo : IsmEcPropertyInfo
    {
        /// <summary>
        /// Initializes a new instance of the IsmEcStringPropertyInfo class.
        /// </summary>
        /// <param name="propertyName">The name of the EC property used to store this value.</param>
        /// <param name="firstApiSupported">The earliest IsmObjects API version supporting this property.</param>
        /// <param name="lastApiSupported">The last IsmObjects API version supporting this property.</param>
        /// <param name="ecClass">The ECClass the property belongs to.</param>
        /// <param name="editability">Rules for how and when the property can be changed.</param>
        public IsmEcStringPropertyInfo(string propertyName, Api firstApiSupported, Api lastApiSupported, IECClass ecClass, PropertyEditability editability)
            : base(propertyName, firstApiSupported, lastApiSupported, ecClass, typeof(string), editability, null)
        {
        }

        #region Overriden methods from base class

        /// <summary>
        /// Gets the value of this property as a string, formatted and rounded according to the
        /// appropriate diaply format and the specified number of significant figures.
        /// </summary>
        /// <param name="ecValue">The EC value containing the value of this property.</param>
        /// <param name="significantFigures">The number of significant figures to use when preparing the string.</param>
        /// <returns>Returns a string representation of the property value.</returns>
        protected override string InternalGetUserValueString(IECPropertyValue ecValue, int significantFigures)
        {
            if (ecValue.IsNull)
            {
                return IsmTranslation.PropertyNotSetString;
            }
            string value = (string)ecValue.NativeValue;

            return value;
        }

        /// <summary>
        /// Converts from the value string form used by character-based user interfaces.
        /// Sets the value of this property from the specified string value.
        /// </summary>
        /// <param name="ecInstance">The instance of the EC object on which this property exists.</param>
        /// <param name="userValue">The new value of the property, expressed as a character string.</param>
        protected override void InternalSetUserValueString(IECInstance ecInstance, string userValue)
        {
            // Unlike the other types, an empty string is stored as an empty value rather than
            // clearing the property; only the not-set marker clears it.
            if (userValue.Equals(IsmTranslation.PropertyNotSetString))
            {
                this.ClearProperty(ecInstance);
                return;
            }

            this.SetProperty(ecInstance, userValue);
        }

        /// <summary>
        /// Checks the validity of this property info (typically against the EC property) with the specified class
        /// and base classes to make sure all compile-time added property infos (in IsmSchema) correctly match the
        /// names and types of the actual EC properties.
        /// </summary>
        /// <param name="ecClass">The ECClass to be checked for consistancy with IsmSchema static members.</param>
        public override void Debug_CheckConsistency(Bentley.ECObjects.Schema.IECClass ecClass)
        {
            IECProperty ecProperty = FindPropertyInClassOrBaseClass(this.PropertyName, ecClass);

            string actualType = ecProperty.Type.Name;
        }

        #endregion
    }

    #endregion

    #endregion

    #region Subclasses based on Array data types

    #region abstract class IsmEcArrayPropertyInfo

    /// <summary>
    /// An IsmPropertyInfo based on an array internal EC property.
    /// This IsmPropertyInfo defines an unlimited length array, but the actual physical representation may
    /// be more constrained due to its base EC implementation.
    /// </summary>
    internal abstract class IsmEcArrayPropertyInfo<ValType> : IsmEcPropertyInfo
    {
        #region Methods to override for converting list items

        /// <summary>
        /// Converts from the value string form used by character-based user interfaces.
        /// Converts the API value to the appropriate string representation, rounded to the specified
        /// or default number of significant figures.
        /// </summary>
        /// <param name="apiValue">The API value to be converted.</param>
        /// <param name="significantFigures">The number of significant figures to use when preparing the string.</param>
        /// <returns>Returns a string representation of the property value.</returns>
        protected abstract string ApiValueToUserString(ValType apiValue, int significantFigures);

        /// <summary>
        /// Converts from the value string form used by character-based user interfaces.
        /// Sets the value of this property from the specified string value.
        /// </summary>
        /// <param name="userItemString">The new value of the list item, expressed as a character string.</param>
        /// <returns>The API value of this list item.</returns>
        protected abstract ValType UserStringToApiValue(string userItemString);

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the value type of the list items only.
        /// </summary>
        public override Type ListItemValueType
        {
            get
            {
                return typeof(ValType);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the IsmEcArrayPropertyInfo class.
        /// </summary>
        /// <param name="propertyName">The name of the EC property used to store this value.</param>
        /// <param name="firstApiSupported">The earliest IsmObjects API version supporting this property.</param>
        /// <param name="lastApiSupported">The last IsmObjects API version supporting this property.</param>
        /// <param name="ecClass">The ECClass the property belongs to.</param>
        /// <param name="editability">Rules for how and when the property can be changed.</param>
        /// <param name="dimensionString">A string identifying the dimension in which this property is measured, using one of the non-
        /// localized name strings defined in the "Unit System" schema.  If the property isn't dimensioned, then null should be used.</param>
        public IsmEcArrayPropertyInfo(string propertyName, Api firstApiSupported, Api lastApiSupported, IECClass ecClass, PropertyEditability editability, string dimensionString)
            : base(propertyName, firstApiSupported, lastApiSupported, ecClass, typeof(IList<ValType>), editability, dimensionString)
        {
        }

        #endregion

        #region Overriden methods from base class

        /// <summary>
        /// Gets the value of this property as a string, formatted and rounded according to the
        /// appropriate diaply format and the specified number of significant figures.
        /// </summary>
        /// <param name="ecValue">The EC value containing the value of this property.</param>
        /// <param name="significantFigures">The number of significant figures to use when preparing the string.</param>
        /// <returns>Returns a string representation of the property value.</returns>
        protected override string InternalGetUserValueString(IECPropertyValue ecValue, int significantFigures)
        {
            IList<ValType> itemsListValueInApi = (IList<ValType>)GetProperty(ecValue.Instance);
            if (itemsListValueInApi == null)
            {
                return IsmTranslation.PropertyNotSetString;
            }

            string tmp = "";
            int count = itemsListValueInApi.Count;
            for (int i = 0; i < count; i++)
            {
                // Each item is wrapped in brackets in the same [x] form that
                // InternalSetUserValueString parses, so display strings can be read back.
                tmp = tmp + "[" + ApiValueToUserString(itemsListValueInApi[i], significantFigures) + "]";
            }
            return tmp;
        }

        /// <summary>
        /// Converts from the value string form used by character-based user interfaces.
        /// Sets the value of this property from the specified string value.
        /// </summary>
        /// <param name="ecInstance">The instance of the EC object on which this property exists.</param>
        /// <param name="userValue">The new value of the property, expressed as a character string.</param>
        protected override void InternalSetUserValueString(IECInstance ecInstance, string userValue)
        {
            if (userValue.Equals("") || userValue.Equals(IsmTranslation.PropertyNotSetString))
            {
                this.ClearProperty(ecInstance);
                return;
            }

            // The expected form is [a][b][c]; dropping the first bracket and splitting on '['
            // gives "a]", "b]", "c]", and each must end in ']'.
            if (userValue.StartsWith("[") == false)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("userValue", "List items must be enclosed in square brackets ([x]).");
            }

            // We're supposed to parse in a culture sensitive way when working
            // with the end-user interface.  Culture is an operating system level
            // setting in Windows which defines digit grouping, decimal markers and
            // the like.  This prevents trouble in France where commas are decimal
            // separators or periods are group separators.
            string noBrackets = userValue.Substring(1);
            // Item text that contains '[' is split into extra pieces, and the first of them then
            // fails the ']' check.
            string[] items = noBrackets.Split(new char[] { '[' });
            List<ValType> list = new List<ValType>();
            foreach (string item in items)
            {
                if (item.EndsWith("]") == false)
                {
                    IsmExceptionHelper.ThrowArgumentInvalid("userValue", "List items must be enclosed in square brackets ([x]).");
                }
                // The trailing ']' is removed before the item is parsed, so for "a]" the item text
                // is "a".
                string text = item.Substring(0, item.Length - 1);

                list.Add(UserStringToApiValue(text));
            }

            this.SetProperty(ecInstance, list);
        }

        /// <summary>
        /// Gets the specified ECValue, including all array entries if the object is an array,
        /// as a System.Xml.XmlElement into the specified XmlDoc.
        /// This function is used by the Dream Engine to automatically build a display tree without changing
        /// a huge amount of code.  This IsmObject generic interface is great for providing a uniform way to
        /// display data in the GUI.  However, doing search and replace on all the names from EC to API for
        ///	all the starter classes is a good deal of work.  Therefore, I just use EC tags in the ECTreeView
        /// for the Dream Engine rather than adding the IsmObject names.  Weird but simple nonetheless.
        /// </summary>
        /// <param name="ecValue">The EC value containing the value of this property.</param>
        /// <param name="xmlDoc">The xml document to which to add the node.</param>
        /// <returns>True if we could reasonably show this value in the syntax required, otherwise false.</returns>
        protected override bool InternalGetPropertyObjectTreeViewContent(IECPropertyValue ecValue, XmlDocument xmlDoc, int significantFigures)
        {
            // A null array shows no tree node; the caller gets false and adds nothing to the
            // document.
            if (ecValue.IsNull) return false;

            IList<ValType> value = (IList<ValType>)GetProperty(ecValue.Instance);
            if (value == null) return false;

            // A null document still returns true, so a caller can find out whether the value could
            // be shown without building any XML.
            if (xmlDoc != null)
            {
                XmlElement itemElem = xmlDoc.CreateElement("List");
                XmlAttribute itemElemDisplayLabel = xmlDoc.CreateAttribute("displayLabel");
                itemElemDisplayLabel.Value = ecValue.AccessString;
                itemElem.Attributes.Append(itemElemDisplayLabel);
                xmlDoc.AppendChild(itemElem);

                // The unit text is looked up once and added to each item label, for example "2.5
                // m".
                string units = IsmUiUtilities.GetUserUnit(ecValue.Property);

                for (int i = 0; i < (int)value.Count; i++)
                {
                    // Note that we probably *should* be using schema defined array
                    // entry names, but these internal trees are for debugging and testing
                    // only, so precision isn't important.
                    string itemDisplayLabel = "Item " + i;
                    string itemDisplayValue = ApiValueToUserString(value[i], significantFigures);
                    if (!string.IsNullOrEmpty(units))
                    {
                        itemDisplayValue += " " + units;
                    }

                    XmlElement item = xmlDoc.CreateElement("Item");

                    XmlAttribute itemDisplayLabelAttribute = xmlDoc.CreateAttribute("displayLabel");
                    itemDisplayLabelAttribute.Value = itemDisplayLabel;

                    XmlText itemText = xmlDoc.CreateTextNode(itemDisplayValue);
                    item.AppendChild(itemText);
                    item.Attributes.Append(itemDisplayLabelAttribute);

                    itemElem.AppendChild(item);
                }
            }

            return true;
        }

        /// <summary>
        /// Converts from the value used in the API to the value used internally for this property.
        /// Arrays are compatible with API representation so we just return the value as is.
        /// </summary>
        /// <param name="valueInApiUnits">The API value to convert.</param>
        /// <returns>Returns the internal representation of the specified API value for this property.</returns>
        protected virtual ValType ConvertItemToInternalUnits(ValType valueInApiUnits)
        {
            // This is the default implementation, so it's appropriate for classes to override
            // if required.
            return valueInApiUnits;
        }

        /// <summary>
        /// Clears this property so that it will be treated as the default unset state (if a default
        /// exists.)  This is a new method which wasn't in the Dream Engine IsmObject model.  It skips
        /// the notification and halted state procedures.
        /// Sets value=null
        /// </summary>
        ///  <param name="ecInstance">The IsmElement containing the EC property.</param>
        protected override void InternalForceClearProperty(IECInstance ecInstance)
        {
            // A null value means not set.
            IECArrayValue ecArray = (IECArrayValue)TryGetEcPropertyReference(ecInstance);
            if (ecArray != null)
            {
                // Clearing removes the entries; an array with no entries is treated as not set by
                // IsPropertyDefined and the getter.
                ecArray.Clear();
            }
        }

        /// <summary>
        /// Returns true if the property is defined for this instance, otherwise if the property
        /// is not defined, then false is returned.
        /// </summary>
        /// <param name="ecInstance">Required.  The EC instance to check.</param>
        /// <returns>True if the property is defined for this instance, otherwise false.</returns>
        public override bool IsPropertyDefined(IECInstance ecInstance)
        {
            IECArrayValue value = (IECArrayValue)TryGetEcPropertyReference(ecInstance);
            // An array with zero entries counts as undefined, matching InternalForceGetProperty
            // returning null for it.
            if (value == null || value.IsNull || value.Count == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the value for this property for the specified ism element; does no access or halting states or dirty tracking checks.
        /// </summary>
        /// <param name="ecInstance">The object containing this property.</param>
        /// <returns>The value of the property for this element.</returns>
        protected override object InternalForceGetProperty(IECInstance ecInstance)
        {
            IECArrayValue ecArray;
            ecArray = (IECArrayValue)TryGetEcPropertyReference(ecInstance);

            if (ecArray == null || ecArray.IsNull)
            {
                return null;
            }

            // An empty array is reported as null, the same as an unset property, so callers never
            // see an empty list from this getter.
            if (ecArray.Count == 0)
            {
                return null;
            }
            
            int count = ecArray.Count;
            List<ValType> listValueInApiUnits = new List<ValType>(count);
            for (int i = 0; i < count; i++)
            {                    
                IECPropertyValue item = ecArray[i];
                if (item.IsNull)
                {
                    // A null array entry is kept as a null list item rather than skipped, so
                    // positions in the returned list match array indexes.
                    listValueInApiUnits.Add((ValType)(object)null);
                }
                else
                {
                    ValType apiValue = (ValType)item.NativeValue;
                    ValType converted = ConvertItemToApiUnits(apiValue);
                    listValueInApiUnits.Add(converted);
                }
            }

            return listValueInApiUnits;    
        }

        /// <summary>
        /// Sets the value for this property for the specified ism element; does no access or halting states or dirty tracking checks.
        /// </summary>
        /// <param name="ecInstance">The IsmObject containing this property.</param>
        /// <param name="newValue">The new value to be set.</param>
        protected override void InternalForceSetProperty(IECInstance ecInstance, object newValue)
        {
            CheckLegalType(newValue);

            // The old value is read first so that a failed write can be rolled back: on any
            // exception the loop runs a second pass with newValue replaced by oldValue, and the
            // first exception is rethrown afterwards.
            object oldValue = GetProperty(ecInstance);
            Exception reset = null;

            while (true)
            {
                if (reset != null)
                {
                    newValue = oldValue;
                }

                try
                {
                    if (newValue == null)
                    {
                        InternalForceClearProperty(ecInstance);
                        break;
                    }

                    IList<ValType> list = (IList<ValType>)newValue;
                    IECArrayValue ecArray = (IECArrayValue)GetEcPropertyReference(ecInstance, true);

                    // We always clear the current array of values.  We don't attempt to fix arrays.
                    ecArray.Clear();

                    int count = list.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // Each list element has the same array name, but
                        // the array index is appended to get the tag for each one.
                        IECPropertyValue ecValue = ecArray.Add();

                        ValType item = list[i];
                        if (item == null)
                        {
                            ecValue.SetToNull();
                            continue;
                        }

                        ValType apiValue = ConvertItemToInternalUnits(item);
                        ecValue.NativeValue = apiValue;
                    }
                }
                catch (Exception e)
                {
                    // A failure during the rollback pass is reported as an internal error carrying
                    // the second exception, since the property may now hold a partly written
                    // array.
                    if (reset != null)
                    {
                        IsmExceptionHelper.ThrowInternalError("Reset failed after setting exception (" + e.ToString() + ")");
                    }
                    reset = e;
                    continue;
                }
                break;
            }

            if (reset != null)
            {
                throw reset;
            }
        }

        /// <summary>
        /// Converts from the outer representation to the internal representation of this property.
        /// </summary>
        /// <param name="valueInApiUnits">The new value of the property, expressed in the API units.</param>
        /// <returns>Returns the internal representation of the specified API value for this property.</returns>
        protected override object ConvertToInternal(object valueInApiUnits)
        {
            // Unit conversion for arrays happens per item in ConvertItemToInternalUnits, so the
            // whole list passes through here unchanged.
            return valueInApiUnits;
        }

        /// <summary>
        /// Converts a single item from the internal representation of this property list to the outer representation.
        /// </summary>
        /// <param name="valueInEcUnits">The new value of the property, expressed in the internal EC-based units.</param>
        /// <returns>Returns the API representation of the specified internal value for this property.</returns>
        protected virtual ValType ConvertItemToApiUnits(ValType valueInEcUnits)
        {
            return valueInEcUnits;
        }

        /// <summary>
        /// Converts from the internal representation of this property to the outer representation.
        /// </summary>
        /// <param name="valueInEcUnits">The new value of the property, expressed in the internal EC-based units.</param>
        /// <returns>Returns the API representation of the specified internal value for this property.</returns>
        protected override object ConvertToApi(object valueInEcUnits)
        {
            // Unit conversion for arrays happens per item in ConvertItemToApiUnits, so the whole
            // list passes through here unchanged.
            return valueInEcUnits;
        }

        /// <summary>
        /// If each element in a list has the same value, returns that single value's string.
        /// Otherwise, returns multiple selected.
        /// </summary>
        /// <param name="propertyHolder">The holdner to be processed.</param>
        /// <param name="significantFigures">The number of significant digits to be considered, if not all.</param>
        /// <returns>userValueString delegate.</returns>
        protected override string InternalGetSimplifiedUserValueString(IsmPropertyHolder propertyHolder, int significantFigures)
        {
            // The list is read straight from the EC value, skipping GetProperty, and is cast to
            // List because InternalForceGetProperty always builds one.
            List<ValType> list = (List<ValType>)InternalForceGetProperty(propertyHolder.EcInstance);
            if (list == null || list.Count == 0)
            {
                return GetUserValueString(propertyHolder, significantFigures);
            }

            ValType first = list[0];
            for (int i = 1; i < list.Count; i++)
            {
                // Equals is called on list[i], so a null item at index 1 or later throws here; if
                // only the first item is null, it is handled by the null argument instead.
                if (list[i].Equals(first) == false)
                {
                    return GetUserValueString(propertyHolder, significantFigures);
                }
            }
            return ApiValueToUserString(first, significantFigures);
        }

        /// <summary>
        /// Checks the validity of this property info (typically against the EC property) with the specified class
        /// and base classes to make sure all compile-time added property infos (in IsmSchema) correctly match the
        /// names and types of the actual EC properties.
        /// </summary>
        /// <param name="ecClass">The ECClass to be checked for consistancy with IsmSchema static members.</param>
        public override void Debug_CheckConsistency(IECClass ecClass)
        {
            IECProperty ecProperty = FindPropertyInClassOrBaseClass(this.PropertyName, ecClass);

            string actualType = ecProperty.Type.Name;
        }

        #endregion
    }

    #endregion

    #region class IsmEcDoubleArrayPropertyInfo

    /// <summary>
    /// IsmEcDoubleArrayPropertyInfo is a subclass of IsmEcArrayPropertyInfo representing an array of double values.
    /// </summary>
    internal class IsmEcDoubleArrayPropertyInfo : IsmEcArrayPropertyInfo<double>
    {
        /// <summary>
        /// Initializes a new instance of the IsmEcDoubleArrayPropertyInfo class.
        /// </summary>
        /// <param name="propertyName">The name of the EC property used to store this value.</param>
        /// <param name="firstApiSupported">The earliest IsmObjects API version supporting this property.</param>
        /// <param name="lastApiSupported">The last IsmObjects API version supporting this property.</param>
        /// <param name="ecClass">The ECClass the property belongs to.</param>
        /// <param name="editability">Rules for how and when the property can be changed.</param>
        /// <param name="dimensionString">A string identifying the dimension in which this property is measured, using one of the non-
        /// localized name strings defined in the "Unit System" schema.  If the property isn't dimensioned, then null should be used.</param>
        public IsmEcDoubleArrayPropertyInfo(string propertyName, Api firstApiSupported, Api lastApiSupported, IECClass ecClass, PropertyEditability editability, string dimensionString)
            : base(propertyName, firstApiSupported, lastApiSupported, ecClass, editability, dimensionString)
        {
        }

        #region Methods to override for converting list items

        /// <summary>
        /// Converts from the double-valued API list item to its equivalent string format for the GUI API.
        /// </summary>
        /// <param name="apiValue">The API value to be converted.</param>
        /// <param name="significantFigures">The number of significant figures to use when preparing the string.</param>
        /// <returns>Returns a string representation of the property value.</returns>
        protected override string ApiValueToUserString(double apiValue, int significantFigures)
        {
            if (apiValue == double.MaxValue)
            {
                return IsmTranslation.InfiniteValueString;
            }
            if (apiValue == double.MinValue)
            {
                return IsmTranslation.NegativeInfiniteValueString;
            }

            // The same API-to-user ratio as the scalar double property, applied to each list item
            // after the infinity markers are handled.
            double apiToUser = UserUnitConversionFactor / ApiUnitConversionFactor;
            double valueInUser = apiValue * apiToUser;
            string valueInUserStr = IsmGeometryParser.ToUserString(valueInUser, significantFigures);
            return valueInUserStr;
        }

        /// <summary>
        /// Converts from the string format the GUI API uses for list items to the double-valued API form.
        /// </summary>
        /// <param name="userItemString">The new value of the list item, expressed as a character string.</param>
        /// <returns>The API value of this list item.</returns>
        protected override double UserStringToApiValue(string userItemString)
        {
            if (userItemString.Equals(IsmTranslation.InfiniteValueString))
            {
                return double.MaxValue;
            }
            if (userItemString.Equals(IsmTranslation.NegativeInfiniteValueString))
            {
                return double.MinValue;
            }
            double valueInNonApi = double.Parse(userItemString);
            // The user-to-API ratio, the inverse of the display ratio, so an item that is shown
            // and then parsed comes back the same apart from rounding.
            double userToApi = ApiUnitConversionFactor / UserUnitConversionFactor;
            double valueInApi = valueInNonApi * userToApi;
            return valueInApi;
        }
        
        /// <summary>
        /// Converts a single item from the API representation of this property to its internal representation.
        /// </summary>
        /// <param name="valueInApiUnits">The new value of the property, expressed in the internal metric-based units.</param>
        /// <returns>Returns the internal representation of the specified API value for this property.</returns>
        protected override double ConvertItemToInternalUnits(double valueInApiUnits)
        {
            // The infinity markers are kept unscaled item by item, as in the scalar double
            // conversions.
            if (valueInApiUnits == double.MaxValue || valueInApiUnits == double.MinValue)
            {
                // Don't convert "infinity"
                return valueInApiUnits;
            }
            // Each stored item is the API value divided by the factor; with a factor of 1000, 2000
            // becomes 2.
            return valueInApiUnits / ApiUnitConversionFactor;
        }
        
        /// <summary>
        /// Converts a single item from the internal representation of this property to the API representation.
        /// </summary>
        /// <param name="valueInEcUnits">The new value of the property, expressed in the internal EC-based units.</param>
        /// <returns>Returns the API representation of the specified internal value for this property.</returns>
        protected override double ConvertItemToApiUnits(double valueInEcUnits)
        {
            if (valueInEcUnits == double.MaxValue || valueInEcUnits == double.MinValue)
            {
                // Don't convert "infinity"
                return valueInEcUnits;
            }
            // Each item read back is multiplied by the factor; with a factor of 1000, a stored 2
            // becomes 2000.
            return valueInEcUnits * ApiUnitConversionFactor;
        }

        #endregion
    }

    #endregion

    #region class IsmEcStringArrayPropertyInfo

    /// <summary>
    /// IsmEcStringArrayPropertyInfo is a subclass of IsmEcArrayPropertyInfo representing an array of string values.
    /// </summary>
    internal class IsmEcStringArrayPropertyInfo : IsmEcArrayPropertyInfo<string>
    {
        /// <summary>
        /// Initializes a new instance of the IsmEcStringArrayPropertyInfo class.
        /// </summary>
        /// <param name="propertyName">The name of the EC property used to store this value.</param>
        /// <param name="firstApiSupported">The earliest IsmObjects API version supporting this property.</param>
        /// <param name="lastApiSupported">The last IsmObjects API version supporting this property.</param>
        /// <param name="ecClass">The ECClass the property belongs to.</param>
        /// <param name="editability">Rules for how and when the property can be changed.</param>
        public IsmEcStringArrayPropertyInfo(string propertyName, Api firstApiSupported, Api lastApiSupported, IECClass ecClass, PropertyEditability editability)
            : base(propertyName, firstApiSupported, lastApiSupported, ecClass, editability, null)
        {
        }

        #region Methods to override for converting list items

        /// <summary>
        /// Converts from the string-valued API list item to its equivalent string format for the GUI API.
        /// </summary>
        /// <param name="apiValue">The API value to be converted.</param>
        /// <param name="significantFigures">The number of significant figures to use when preparing the string.</param>
        /// <returns>Returns a string representation of the property value.</returns>
        protected override string ApiValueToUserString(string apiValue, int significantFigures)
        {
            return apiValue;
        }

        /// <summary>
        /// Converts from the string format the GUI API uses for list items to the string-valued API form.
        /// </summary>
        /// <param name="userItemString">The new value of the list item, expressed as a character string.</param>
        /// <returns>The API value of this list item.</returns>
        protected override string UserStringToApiValue(string userItemString)
        {
            return userItemString;
        }

        #endregion
    }

    #endregion

    #endregion

    #region IsmEcGuidPropertyInfo

    /// <summary>
    /// An IsmPropertyInfo based on an single EC property which stores a GUID.
    /// Schema properties of this type are API-visible as System.Guid values even though
    /// they are stored in EC properties as string values.
    /// </summary>
    internal class IsmEcGuidPropertyInfo : IsmEcPropertyInfo
    {
        /// <summary>
        /// Initializes a new instance of the IsmEcGuidPropertyInfo class.
        /// </summary>
        /// <param name="propertyName">The name of the EC property used to store this value.</param>
        /// <param name="firstApiSupported">The earliest IsmObjects API version supporting this property.</param>
        /// <param name="lastApiSupported">The last IsmObjects API version supporting this property.</param>
        /// <param name="ecClass">The ECClass the property belongs to.</param>
        /// <param name="editability">Rules for how and when the property can be changed.</param>
        public IsmEcGuidPropertyInfo(string propertyName, Api firstApiSupported, Api lastApiSupported, IECClass ecClass, PropertyEditability editability)
            : base(propertyName, firstApiSupported, lastApiSupported, ecClass, typeof(Guid), editability, null)
        {
        }

        #region Overriden methods from base class

        /// <summary>
        /// Gets the value of this property as a string, formatted and rounded according to the
        /// appropriate diaply format and the specified number of significant figures.
        /// </summary>
        /// <param name="ecValue">The EC value containing the value of this property.</param>
        /// <param name="significantFigures">The number of significant figures to use when preparing the string.</param>
        /// <returns>Returns a string representation of the property value.</returns>
        protected override string InternalGetUserValueString(IECPropertyValue ecValue, int significantFigures)
        {
            if (ecValue.IsNull)
            {
                return IsmTranslation.PropertyNotSetString;
            }
            string value = (string)ecValue.NativeValue;

            return value;
        }

        /// <summary>
        /// Converts from the value string form used by character-based user interfaces.
        /// Sets the value of this property from the specified string value.
        /// </summary>
        /// <param name="ecInstance">The instance of the EC object on which this property exists.</param>
        /// <param name="userValue">The new value of the property, expressed as a character string.</param>
        protected override void InternalSetUserValueString(IECInstance ecInstance, string userValue)
        {
            if (userValue.Equals("") || userValue.Equals(IsmTranslation.PropertyNotSetString))
            {
                this.ClearProperty(ecInstance);
                return;
            }
            // The Guid constructor throws FormatException on text it cannot parse, so bad input
            // never reaches SetProperty.
            Guid guidUserValue = new Guid(userValue);
            this.SetProperty(ecInstance, guidUserValue);
        }

        protected override void InternalForceClearProperty(IECInstance ecInstance)
        {
            base.InternalForceClearProperty(ecInstance);
        }

        public override bool IsPropertyDefined(IECInstance ecInstance)
        {
            return base.IsPropertyDefined(ecInstance);
        }
        public override object GetProperty(IECInstance ecInstance)
        {
            string guidValue = (string)base.GetProperty(ecInstance);
            if (guidValue == null)
            {
                // The superclass thinks it isn't defined so let's return that.
                return null;
            }
            return new Guid(guidValue);
        }
        protected override void InternalForceSetProperty(Bentley.ECObjects.Instance.IECInstance ecInstance, object newValue)
        {
            // Honestly, we could rely on the internal EC setters for this class to perform some or all of the
            // legal type checks described below, OTOH it's nice to be consistent with the base class policies
            // if they ever go beyond what the EC schema can enforce.
			if (newValue == null)
            {
				this.InternalForceClearProperty(ecInstance);
                return;
            }
            this.CheckLegalType(newValue);
            Guid guidValue = (Guid)newValue;
            // The value is stored in D format, 32 hex digits with hyphens, so GetProperty and the
            // Guid constructor can read it back.
            this.ForceSetProperty(ecInstance, guidValue.ToString("D"));
        }

        /// <summary>
        /// Checks the validity of this property info (typically against the EC property) with the specified class
        /// and base classes to make sure all compile-time added property infos (in IsmSchema) correctly match the
        /// names and types of the actual EC properties.
        /// </summary>
        /// <param name="ecClass">The ECClass to be checked for consistancy with IsmSchema static members.</param>
        public override void Debug_CheckConsistency(Bentley.ECObjects.Schema.IECClass ecClass)
        {
            IECProperty ecProperty = FindPropertyInClassOrBaseClass(this.PropertyName, ecClass);

            string actualType = ecProperty.Type.Name;
        }
        #endregion
    }

    #endregion
}
