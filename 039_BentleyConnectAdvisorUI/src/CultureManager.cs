using Bentley.Connect.Advisor.Logging;
using System;
using System.Globalization;
using System.Linq;

namespace Bentley.Connect.Advisor.UI
{
    /*--------------------------------------------------------------------------------------+
    |                                   CultureManager                                      |
    +--------------------------------------------------------------------------------------*/
    public class CultureManager
    {
        /// <summary>
        /// A method to convert Culture information to CultureInfo
        /// </summary>
        /// <param name="applicationCulture">Culture name from SmartAdvisorInformation</param>
        /// <returns>CultureInfo</returns>
        public static CultureInfo SafeApplicationCultureInfo(string applicationCulture)
        {
            // Null falls back to the current culture, while an invalid name falls back to "en", so
            // the two cases can give different cultures.
            if (null == applicationCulture)
                return CultureInfo.CurrentCulture;

            try
            {
                // An unknown or malformed name throws here, and the catch supplies the fallback.
                return new CultureInfo(applicationCulture);
            }
            catch (Exception e)
            {
                string msg = string.Format("convert culture name \"{0}\" into CultureInfo", applicationCulture);
                CALogger.Instance.Error(msg, e);

                // the fallback in case of error is en-US (as before, on error, the culture was set to "", this is en-US equivalent)
                return new CultureInfo("en");
            }
        }
    }
}
