/*
 * Converts between InterferenceStatus values and localized display names for an EC property grid.
 * Two lists of name/value members are built lazily and cached in static fields. The filtered list
 * of five statuses is what the base converter offers as selectable choices, and the full list of
 * every enum member is used for conversion in both directions. Each display name comes from
 * Utility.GetLocalizedString with a key made of KeyPrefix and the enum member name. Because the
 * lists are built once, the names looked up at first use stay for the life of the process.
 */
using System;
using System.ComponentModel;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.UI;
using System.Globalization;
using Bentley.UI.Controls;

namespace Bentley.ClashDetection
{

    #region ClashStatusTypeConverter

    /// <summary>
    /// Type converter that displays an InterferenceStatus value as localized text.
    /// </summary>
    internal class ClashStatusTypeConverter : ECSimpleListTypeConverter
    {
        /// <summary>
        /// Fixes which statuses are offered for selection and in what order. A status not listed
        /// here can still be converted to and from text but is not offered as a choice.
        /// </summary>
        static ClashStatusTypeConverter()
        {
            s_filteredStatus = new InterferenceStatus[]
            {
                InterferenceStatus.Old,
                InterferenceStatus.Assigned,
                InterferenceStatus.Accepted,
                InterferenceStatus.FollowUp,
                InterferenceStatus.New
            };
        }

        static InterferenceStatus[] s_filteredStatus;

        static ECStandardValueMemberArray s_filteredValues;
        static ECStandardValueMemberArray s_allValues;


        private static ECStandardValueMemberArray GetFilteredValues()
        {
            if (null != s_filteredValues)
                return s_filteredValues;

            s_filteredValues = new ECStandardValueMemberArray();

            // For InterferenceStatus.Assigned the key becomes "InterferenceStatus_Assigned", and
            // the member pairs its localized text with the status's integer value.
            foreach (InterferenceStatus status in s_filteredStatus)
            {
                string key = System.Enum.GetName(typeof(InterferenceStatus), status);
                key = KeyPrefix + key;
                s_filteredValues.Add(new ECStandardValueMember(Utility.GetLocalizedString(key), (int)status));
            }

            return s_filteredValues;
        }
        private static ECStandardValueMemberArray GetAllValues()
        {
            if (null != s_allValues)
                return s_allValues;

            s_allValues = new ECStandardValueMemberArray();

            // GetNames and GetValues return members in the same order, so index i pairs each name
            // with its own value.
            string[] names = System.Enum.GetNames(typeof(InterferenceStatus));
            Array values = System.Enum.GetValues(typeof(InterferenceStatus));

            for (int i = 0; i < names.Length; i++)
            {
                string key = KeyPrefix + names[i];
                s_allValues.Add(new ECStandardValueMember(Utility.GetLocalizedString(key), (int)values.GetValue(i)));
            }

            return s_allValues;
        }


        /// <summary>
        /// Called from the base ECSimpleListTypeConverter when a list of standard values is needed.
        /// </summary>
        /// <param name="propVal">Ignored</param>
        /// <param name="propertyDescriptor">Ignored</param>
        /// <returns>An ECStandardValueMemberArray containing the selectable status values</returns>
        protected override ECStandardValueMemberArray GetStandardValueMemberArray(IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor)
        {
            return GetFilteredValues();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(ECStandardValueMember) || sourceType == typeof(string))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Convert from an ECStandardValueMember to its underlying value
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string name = null;
            // Accepts either a list item or plain text, and in both cases only the display name is
            // used to look up the value.
            if (value.GetType() == typeof(ECStandardValueMember))
            {
                ECStandardValueMember listItem = value as ECStandardValueMember;
                name = listItem.Name;
            }
            else if (value.GetType() == typeof(string))
            {
                name = value as string;
            }

            if (null != name)
            {
                // Searches the full list rather than the filtered one, so the name of any status,
                // selectable or not, maps back to its integer value. The comparison is
                // case-sensitive.
                foreach (ECStandardValueMember p in GetAllValues())
                {
                    if (0 == string.Compare(p.Name, name))
                        return p.Value;
                }
            }
            // Names that match no member, and other source types, are left to the base converter.
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Hides the base method so that string input follows the same localized-name lookup as
        /// ConvertFrom.
        /// </summary>
        public new object ConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string text)
        {
            return ConvertFrom(context, culture, text);
        }

        const string KeyPrefix = "InterferenceStatus_";

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (null != value && destinationType == typeof(string))
            {
                // Maps a stored value back to its localized name by comparing it with each
                // member's integer value through Equals.
                foreach (ECStandardValueMember p in GetAllValues())
                {
                    if(value.Equals(p.Value))
                        return p.Name;
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
    #endregion ClashStatusTypeConverter
}
