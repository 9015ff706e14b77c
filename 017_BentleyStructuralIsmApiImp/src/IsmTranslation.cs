/*
 * Turns internal Pascal-case identifiers into display text by putting a space before each
 * uppercase letter after the first. It also supplies fixed placeholder strings. Translate returns
 * its input unchanged.
 */
namespace Bentley.Structural.Ism.ApiImp
{
	using System;
	using System.Text;


	public static class IsmTranslation
	{
		public static String PropertyNotSetString { get { return "<not set>"; } }
		public static String NoSuchPropertyString { get { return "<no property>"; } }
		public static String InfiniteValueString { get { return "infinite"; } }
		public static String NegativeInfiniteValueString { get { return "-infinite"; } }

		// No argument version. This allows us to easily find places that we have forgotten
		// to set up for localization to fix future builds.
		public static String Translate(String usEnglishString)
		{
			return usEnglishString;
		}

		public static String ToUserTypeName(Api_5_0.IsmObjectType ismType)
		{
			String ismTypeName = ismType.ToString();
			return ToUserTypeName(ismTypeName);
		}

		public static String ToUserTypeName(String internalTypeName)
		{
			return SplitStringAtUpperCase(internalTypeName);
		}

		public static String ToUserPropertyName(String ismPropertyName)
		{
			if (String.IsNullOrEmpty(ismPropertyName))
			{
				return ismPropertyName;
			}

			// Tagged custom property names are user-defined text, so they pass through without
			// splitting.
			if (IsmCustomPropertyHelper.IsTaggedPropertyName(ismPropertyName))
			{
				return ismPropertyName;
			}

			return SplitStringAtUpperCase(ismPropertyName);
		}

		/// <summary>
		/// For example, "TableSteelJoist" becomes "Table Steel Joist". Runs of capitals are split
		/// letter by letter, so "SJPart" becomes "S J Part".
		/// </summary>
		private static String SplitStringAtUpperCase(String pascalCaseString)
		{
			if (String.IsNullOrEmpty(pascalCaseString))
			{
				return pascalCaseString;
			}

			int count = pascalCaseString.Length;
			// Five extra slots leave room for a few inserted spaces before the builder has to
			// grow.
			StringBuilder builder = new StringBuilder(count + 5);

			// The first character is copied outside the loop, so a leading capital never gets a
			// space in front of it.
			builder.Append(pascalCaseString[0]);

			for (int i = 1; i < count; i++)
			{
				char currentChar = pascalCaseString[i];

				if (Char.IsUpper(currentChar))
				{
					builder.Append(' ');
				}

				builder.Append(currentChar);
			}

			return builder.ToString();
		}
	}
}
