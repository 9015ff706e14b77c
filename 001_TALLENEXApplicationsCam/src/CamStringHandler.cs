/*
 * Reads localized strings from the CamViewerStrings resources and returns the key in square
 * brackets when lookup fails or finds nothing. Enum captions use the value's text plus "Caption"
 * as key.
 */
using System.Data;
using System.Globalization;
using System.Resources;

namespace TALLENEX.Applications.Cam
{
	public class CamStringHandler
	{
		/// <summary>
		/// Stays null, so ResourceManager uses the current UI culture.
		/// </summary>
		private static CultureInfo mCulture = null;

		public CamStringHandler()
		{
		}

		public static string GetString(string stringKey)
		{
			string res = string.Empty;

			try
			{
				res = CamViewerStrings.ResourceManager.GetString(stringKey, mCulture);
				if (res == null)
				{
					return "[" + stringKey + "]";
				}
			}
			catch
			{
				return "[" + stringKey + "]";
			}

			return res;
		}

		public static string GetLocalisedEnumValue(object enumValue)
		{
			return GetString(string.Format("{0}Caption", enumValue));
		}
	}
}
