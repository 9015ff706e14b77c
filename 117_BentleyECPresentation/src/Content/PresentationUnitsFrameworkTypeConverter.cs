using System.Linq;
using Bentley.ECObjects.UI;
using System.Globalization;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Units;
using Bentley.Units.Core;

namespace Bentley.EC.Presentation.Content
    {
    /// <summary>
    /// A presentation specific implementation of a <see cref="Bentley.ECObjects.UI.UnitsFrameworkTypeConverter"/> that uses
    /// <see cref="UnitDisplayPreferences.Current"/> for its default unit specification. Typically, registering this type 
    /// of converter is done at the very beginning of an application, because many applications always want to use the 
    /// <see cref="UnitsFrameworkTypeConverter"/> as the default converter. In those cases this setup helps protect the 
    /// user from needing to entirely understand the units framework.
    /// </summary>
    /// <remarks>
    /// <para>
    /// After a heavy-handed approach to using this class (entirely wrapping the UnitsFramework),
    /// <see cref="UnitDisplayPreferences.Current"/> was exposed as a preferences mechanism so that
    /// all systems may have a similar units display experience.</para>
    /// </remarks>
    public class PresentationUnitsFrameworkTypeConverter : UnitsFrameworkTypeConverter
        {
        /// <summary>
        /// The extended type registration name of this specific converter
        /// </summary>
        public static string ExtendedTypeName
            {
            get
                {
                return s_presentationExtendedTypeName;
                }
            }

        /// <summary>
        /// Returned through ExtendedTypeName as the name this converter is registered under.
        /// </summary>
        const string s_presentationExtendedTypeName = "PresentationUnitsFrameworkTypeConverter";

        /// <summary>
        /// Construct a new converter.
        /// </summary>
        public PresentationUnitsFrameworkTypeConverter ()
            : base ()
            {
            }

        /// <summary>
        /// The lightweight value is first mapped to its full property value, because the unit
        /// specification and display preferences are looked up on that value.
        /// </summary>
        public override string ConvertToString (IECPropertyValue propValue, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, CultureInfo culture, object value)
            {
            IECPropertyValue heavyweightPropertyValue = LightweightHelper.GetHeavyweightPropertyValue (propValue);
            UnitSpecification felSpec = GetUnitSpecificationForPropertyValue (heavyweightPropertyValue);
            DisplayUnitSpecification unitSpec = UnitDisplayPreferences.Current.GetDisplayUnitSpecification (heavyweightPropertyValue, felSpec, culture);

            return BuildUnitDisplayString(heavyweightPropertyValue, value, unitSpec, felSpec, propertyDescriptor, coordinateIndex, culture);
            }

        public override object ConvertFromString (IECPropertyValue propValue, ECEnumerablePropertyDescriptor propertyDescriptor, int coordinateIndex, CultureInfo culture, string value)
            {
            IECPropertyValue heavyweightPropertyValue = LightweightHelper.GetHeavyweightPropertyValue (propValue);
            UnitSpecification felSpec = GetUnitSpecificationForPropertyValue (heavyweightPropertyValue);
            // Here the display specification is looked up with the full property value, as
            // ConvertToString does.
            DisplayUnitSpecification unitSpec = UnitDisplayPreferences.Current.GetDisplayUnitSpecification (heavyweightPropertyValue, felSpec, culture);

            // Both the full value and the original value are passed, so parsing can use the units
            // of the one and write back through the other.
            return ParseUnitDisplayString (heavyweightPropertyValue, propValue, unitSpec, felSpec, propertyDescriptor, coordinateIndex, culture, value);
            }
        }
    }
