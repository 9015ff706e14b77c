namespace Bentley.ECObjects.Units
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Security;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.Exceptions;
    using Bentley.Units;
    using Bentley.Units.Core;

    /// <summary>
    /// Holds display preferences keyed by unit specification key, optionally prefixed with a schema
    /// full name, plus one default entry returned when no key matches.
    /// </summary>
    public class UnitDisplayPreferences
        {
        private static object lockObject = new object();
        /// <summary>
        /// The single shared instance exposed through Current; the constructor is private, so this
        /// is the only instance.
        /// </summary>
        private static UnitDisplayPreferences s_currentDisplayPreferences = new UnitDisplayPreferences();
        private Dictionary<string, DisplayUnitSpecification> m_displayPreferences;
        private DisplayUnitSpecification m_defaultDisplayPreference;
        public static UnitDisplayPreferences Current { get { return s_currentDisplayPreferences; } }

        /// <summary>
        /// Creates a UnitDisplayPreferences object with no instance of DisplayUnitSpecification
        /// </summary>
        private UnitDisplayPreferences()
            {
            m_displayPreferences = new Dictionary<string, DisplayUnitSpecification>();
            m_defaultDisplayPreference = new DisplayUnitSpecification();
            }

        /// <summary>
        /// Gets the display unit from the <see cref="Current"/> unit display preferences 
        /// </summary>
        /// <param name="propVal">The IECPropertyValue object provided to locate any embedded DisplayUnitSpecification.</param>
        /// <param name="propValUnitSpecification">The unit specification associated with the specified ECProperty.</param>
        /// <param name="culture">The CultureInfo.</param>
        /// <returns> A DisplayUnitSpecification object containing the user's preferences for displaying a quantity.</returns>
        public DisplayUnitSpecification GetDisplayUnitSpecification(IECPropertyValue propVal, UnitSpecification propValUnitSpecification, CultureInfo culture)
            {
            if (propVal == null)
                return new DisplayUnitSpecification();

            // An attribute on the property itself takes precedence over every stored preference
            // and the default.
            IECProperty prop = propVal.Property;
            IECInstance displayUnitSpec = prop.GetCustomAttributes(UnitsConstants.DisplayUnitSpecification);

            if (displayUnitSpec != null)
                {
                // we only accept double properties
                if (!propVal.Property.Type.IsDouble())
                    {
                    ECObjects.Logger.error("The property '{0}.{1}' can not have a DisplayUnitSpecification set because it is not a double", prop.ClassDefinition.Name, prop.Name);
                    return new DisplayUnitSpecification();
                    }
                // A new specification is built from the attribute on every call and is not stored
                // in the dictionary.
                return BuildDisplayUnitSpecificationFromInstance(propValUnitSpecification.BuildUnitSpecificationKey(), displayUnitSpec);
                }

            // The order of this list sets lookup priority, because the loops below return on the
            // first hit.
            List<string> possibleKeys = propValUnitSpecification.BuildPossibleUnitSpecificationKeys();

            DisplayUnitSpecification dus;

            if (m_displayPreferences.Count > 0)
                {
                IECSchema ecSchema = propVal.Instance.ClassDefinition.Schema;
                if (ecSchema != null)
                    {
                    // Each possible key is prefixed with the schema full name: with possible keys
                    // "A" and "B" and schema "S", the lookups are "SA" and then "SB".
                    string tempKeyToSearchForPreference = ecSchema.FullName;

                    foreach (string key in possibleKeys)
                        {
                        tempKeyToSearchForPreference = ecSchema.FullName + key;
                        if (m_displayPreferences.TryGetValue(tempKeyToSearchForPreference, out dus))
                            return dus;
                        }
                    }

                // Schema-independent entries are tried only after every schema-prefixed key has
                // missed.
                foreach (string key in possibleKeys)
                    {
                    if (m_displayPreferences.TryGetValue(key, out dus))
                        return dus;
                    }
                }

            // The same default object is returned to every caller, so changes made to it by a
            // caller are seen by all later lookups.
            return m_defaultDisplayPreference;
            }

        /// <summary>
        /// Sets the default value for display format string. 
        /// </summary>
        /// <param name="displayFormatString">The display format string</param>
        public void SetDefaultDisplayFormatString(string displayFormatString)
            {
            if (String.IsNullOrEmpty(displayFormatString))
                throw ThrowingPolicy.Apply(new ArgumentNullException("displayFormatString"));

            // This mutates the shared default in place, so objects already handed out by
            // GetDisplayUnitSpecification also see the new format string.
            m_defaultDisplayPreference.DisplayFormatString = displayFormatString;
            }

        /// <summary>
        /// Associates a DisplayUnitSpecification to the UnitDisplayPreferences dictionary contained in <see cref="Current"/>
        /// </summary>
        /// <param name="displayUnitSpec"></param>
        public void SetDisplayUnitSpecification(DisplayUnitSpecification displayUnitSpec)
            {
            if (displayUnitSpec == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("displayUnitSpec"));

            // An entry with the same key is replaced, not duplicated.
            m_displayPreferences[displayUnitSpec.DisplayFormatKey] = displayUnitSpec;
            }

        /// <summary>
        /// Associates a DisplayUnitSpecification to the UnitDisplayPreferences dictionary contained in <see cref="Current"/>.
        /// </summary>
        /// <param name="schemaForKey">ECSchema</param>
        /// <param name="unitSpecificationToUseForKey">The UnitSpecification to use for key.</param>
        /// <param name="unitDisplayInfo">An instance of DisplayUnitSpecification.</param>
        public void SetDisplayUnitSpecification(IECSchema schemaForKey, UnitSpecification unitSpecificationToUseForKey, IECInstance unitDisplayInfo)
            {
            if (unitSpecificationToUseForKey == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitSpecificationToUseForKey"));

            if (unitDisplayInfo == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitDisplayInfo"));

            string key;
            // The key has the same form as the schema-prefixed lookup keys, schema full name
            // followed by the unit specification key, so entries added here are found by
            // GetDisplayUnitSpecification.
            if (schemaForKey != null)
                key = schemaForKey.FullName + unitSpecificationToUseForKey.BuildUnitSpecificationKey();
            else
                key = unitSpecificationToUseForKey.BuildUnitSpecificationKey();
            this.SetDisplayUnitSpecification(key, unitDisplayInfo);
            }

        /// <summary>
        /// Associates a DisplayUnitSpecification to the UnitDisplayPreferences dictionary contained in <see cref="Current"/>.
        /// </summary>
        /// <param name="displayUnitSpecificationKey">The key to retrieve the DisplayUnitSpecification.</param>
        /// <param name="unitDisplayInfo">An IECInstance that represent an instance of DisplayUnitSpecification.</param>
        public void SetDisplayUnitSpecification(string displayUnitSpecificationKey, IECInstance unitDisplayInfo)
            {
            if (String.IsNullOrEmpty(displayUnitSpecificationKey))
                throw ThrowingPolicy.Apply(new ArgumentNullException("displayUnitSpecificationKey"));

            if (unitDisplayInfo == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitDisplayInfo"));

            DisplayUnitSpecification displayUnitSpec = BuildDisplayUnitSpecificationFromInstance(displayUnitSpecificationKey, unitDisplayInfo);
            // The caller's key is used for the dictionary even when the instance has its own key
            // value, so DisplayFormatKey of the stored entry can differ from its dictionary key.
            m_displayPreferences[displayUnitSpecificationKey] = displayUnitSpec;
            }

        /// <summary>
        /// Associates a DisplayUnitSpecification to the UnitDisplayPreferences dictionary contained in <see cref="Current"/>.
        /// </summary>
        /// <param name="ecSchema">ECSchema</param>
        /// <param name="unitDisplayInfo">An IECInstance that represent an instance of DisplayUnitSpecification.</param>
        public void SetDisplayUnitSpecification(IECSchema ecSchema, IECInstance unitDisplayInfo)
            {
            if (unitDisplayInfo == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitDisplayInfo"));

            // Only instances of the DisplayUnitSpecification class are accepted; the key is read
            // from the instance itself, not supplied by the caller.
            if (unitDisplayInfo.ClassDefinition.Name != "DisplayUnitSpecification")
                throw ThrowingPolicy.Apply( new ECObjectsException.InvalidCustomAttribute("CustomAttributeWrongClass") );

            // obtain the key
            IECPropertyValue keyVal = unitDisplayInfo.FindPropertyValue(UnitsConstants.DisplayUnitSpecificationKey, false, false, false);
            if (keyVal == null || keyVal.IsNull)
                throw ThrowingPolicy.Apply(new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", UnitsConstants.DisplayUnitSpecificationKey));

            string key;
            // With a schema the stored key is the schema full name followed by the instance's key
            // value; without one it is the instance's key value alone.
            if (ecSchema != null)
                key = ecSchema.FullName + keyVal.StringValue;
            else
                key = keyVal.StringValue;

            this.SetDisplayUnitSpecification(key, unitDisplayInfo);
            }

        /// <summary>
        /// Removes the default display format string
        /// </summary>
        public void RemoveDefaultDisplayFormatString()
            {
            // The default is replaced rather than cleared, so objects previously returned as the
            // default keep their old format string.
            m_defaultDisplayPreference = new DisplayUnitSpecification() ;
            }

        /// <summary>
        /// Removes all DisplayUnitSpecifications contained in UnitDisplayPreferences dictionary contained in <see cref="Current"/>.
        /// </summary>
        public void ClearDisplayUnitSpecifications()
            {
            m_displayPreferences.Clear();
            }

        /// <summary>
        /// Removes a DisplayUnitSpecification contained in UnitDisplayPreferences dictionary contained in <see cref="Current"/>.
        /// </summary>
        /// <param name="displayUnitSpecKey">The DisplayUnitSpecification key</param>
        /// <returns>true if the DisplayUnitSpecification has been successfully found and removed</returns>
        public bool RemoveDisplayUnitSpecification(string displayUnitSpecKey)
            {
            return m_displayPreferences.Remove(displayUnitSpecKey);
            }

        /// <summary>
        /// Removes a DisplayUnitSpecification contained in UnitDisplayPreferences dictionary contained in <see cref="Current"/>.
        /// </summary>
        /// <param name="displayUnitSpec">The DisplayUnitSpecification</param>
        /// <returns>true if the DisplayUnitSpecification has been successfully found and removed</returns>
        public bool RemoveDisplayUnitSpecification(DisplayUnitSpecification displayUnitSpec)
            {
            // Removal uses the entry's DisplayFormatKey, which finds nothing when the entry was
            // stored under a different dictionary key.
            return m_displayPreferences.Remove(displayUnitSpec.DisplayFormatKey);
            }

        /// <summary>
        ///  Builds a DisplayUnitSpecification with the specified DisplayUnitSpecification IECInstance.
        /// </summary>
        /// <param name="displayUnitSpecKey">The key for the DisplayUnitSpecification</param>
        /// <param name="displayUnitSpecification">An instance of DisplayUnitSpecification</param>
        /// <returns/>
        private DisplayUnitSpecification BuildDisplayUnitSpecificationFromInstance(string displayUnitSpecKey, IECInstance displayUnitSpecification)
            {
            DisplayUnitSpecification dus = new DisplayUnitSpecification();
            // key
            IECPropertyValue dusKey = displayUnitSpecification.FindPropertyValue(UnitsConstants.DisplayUnitSpecificationKey, false, false, false);
            // The instance's own key value wins; the passed key is used only when the instance has
            // none, and if both are missing the build fails.
            if (dusKey == null || dusKey.IsNull)
                {
                if (!String.IsNullOrEmpty(displayUnitSpecKey))
                    dus.DisplayFormatKey = displayUnitSpecKey;
                else
                    throw ThrowingPolicy.Apply(new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", UnitsConstants.DisplayUnitSpecificationKey));
                }
            else
                dus.DisplayFormatKey = dusKey.StringValue;

            // format string
            IECPropertyValue format = displayUnitSpecification.FindPropertyValue(UnitsConstants.DisplayUnitSpecificationFormatString, false, false, false);
            // Without a format string value, the format string keeps whatever a new
            // DisplayUnitSpecification starts with.
            if (format != null && !format.IsNull)
                dus.DisplayFormatString = format.StringValue;
            
            // display unit
            IECPropertyValue unitValue = displayUnitSpecification.FindPropertyValue(UnitsConstants.DisplayUnit, false, false, false);
            if (unitValue != null && !unitValue.IsNull)
                {
                string unitName = unitValue.StringValue;
                // When the unit name is not known to the current library, the missing-unit helper
                // gets a chance to supply one.
                dus.DisplayUnit = LibraryUnits.Current.GetUnit(unitName);
                if (null == dus.DisplayUnit)
                    {
                    dus.DisplayUnit = MissingUnitsElementHelper.AskUserThenAddMissingUnit(unitName, null);
                    }
                }

            return dus;
            }
        }
}
