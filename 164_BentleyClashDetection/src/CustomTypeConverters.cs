/*
 * Supplies two property-grid type converters for clash results. ClashLocationTypeConverter reads a
 * coordinate back as the property's current double value and routes string display through
 * ConvertToString. MarkupModelNameTypeConverter turns a result into a comma-separated list of its
 * markup names. It reaches the result either from a single property value or, through ConvertTo,
 * from the first property of a multi-instance adapter, and both paths end in GetMarkupNames.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.Instance;
using Bentley.MstnPlatformNET;
using Bentley.ECObjects.Schema;

using Bentley.ECObjects;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Text;

namespace Bentley.ClashDetection
{

    #region ClashLocationTypeConverter

    /// <summary>
    /// This class is a type converter for displaying the location of a clash. Currently, the class only uses
    /// double-precission floating point numbers.  Type conversion to and from System.String is supported.
    /// </summary>
    public class ClashLocationTypeConverter : ECCustomFormatTypeConverter
    {
		static private string s_coordinatesOutOfRangeError = Utility.GetLocalizedString("Text_CoordinatesOutOfRange");

		public ClashLocationTypeConverter()
            : base()
        {
        }

        public override object ConvertFromString(IECPropertyValue propVal,
            ECEnumerablePropertyDescriptor propertyDescriptor, int unusedIndex, CultureInfo culture, string externalString)
        {
            if (null == propVal)
                return null;

            // Returns the property's current double value, and gives null when there is no
            // property value.
            return propVal.DoubleValue;
        }

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if(destinationType == typeof(string))
			{
				// String output goes through ConvertToString with no property value or descriptor
				// and an index of -1, passing the value itself.
				return ConvertToString(null, null, -1, culture, value);
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
    }
    #endregion ClashLocationTypeConverter

	#region MarkupModelNameTypeConverter
	/// <summary>
	/// This class is a type converter for displaying a list of markup names. Conversion to
	/// System.String is supported.
	/// </summary>
	public class MarkupModelNameTypeConverter : ECCustomFormatTypeConverter
	{
		/// <summary>
		/// Localized not-found text, looked up on first need and kept for later calls.
		/// </summary>
		private static string s_markupNotFound = null;

		private string GetMarkupNames(IECInstance instance)
		{
			// An instance whose reference object is not an InterferenceResultBase, or a result
			// without markups, shows as empty text.
			InterferenceResultBase result = instance.ReferenceObject as InterferenceResultBase;
			if (null == result)
				return string.Empty;

			if(!result.HasMarkups())
				return string.Empty;

			IList<string> names = MarkupCreator.GetMarkupNames(result as InterferenceResult);
			// A result that reports markups but yields no names shows the not-found text instead
			// of an empty cell.
			if (null == names || 0 == names.Count)
			{
				if(null == s_markupNotFound)
				{
					s_markupNotFound = Utility.GetLocalizedString("Text_MarkupNotFound");
				}

				return MarkupModelNameTypeConverter.s_markupNotFound;
			}

			StringBuilder builder = new StringBuilder();

			// Names are joined with a comma and a space, so ["A", "B"] gives "A, B".
			for (int i = 0; i < names.Count; ++i)
			{
				if (0 != i)
					builder.Append(", ");

				builder.Append(names[i]);
			}

			return builder.ToString();
		}

		public MarkupModelNameTypeConverter()
			: base()
		{
		}

		public override object ConvertFromString(IECPropertyValue propVal,
			ECEnumerablePropertyDescriptor propertyDescriptor, int unusedIndex, CultureInfo culture, string externalString)
		{
			if (null == propVal)
				return null;

			return null;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if(destinationType == typeof(string))
			{
				// A multi-instance selection arrives as an ICustomTypeDescriptor. Only the
				// instance behind its first property is used, and a selection with no properties
				// gives empty text.
				ICustomTypeDescriptor multiInstanceAdapter = value as ICustomTypeDescriptor;
				if(null != multiInstanceAdapter)
				{
					PropertyDescriptorCollection c = multiInstanceAdapter.GetProperties();
					if(null == c || c.Count == 0)
						return string.Empty;

					IECPropertyValue v = ECMultiInstancePropertyAdapter.GetPropertyValueFromPropertyDescriptor(c[0]);
					if(null != v)
					{
						IECInstance instance = v.Instance;
						if(null != instance)
						{
							return GetMarkupNames(instance);
						}
					}
				}
			}

			// Other destination types, and values that yield no property value or instance, fall
			// to the base converter.
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override string ConvertToString(IECPropertyValue propVal,
			ECEnumerablePropertyDescriptor propertyDescriptor, int unusedIndex, CultureInfo culture, object value)
		{
			if (null == propVal)
				return string.Empty;

			IECInstance instance = propVal.Instance;
			return GetMarkupNames(instance);
		}
	}
	#endregion MarkupModelNameTypeConverter
}
