using System;
using System.Globalization;

using Common.Logging;

namespace Bentley.Connect.Advisor.Business
{
    /// <summary>
    /// a couple of helpers for dealing with cultures. That is, locale stuff
    /// </summary>
    public class CultureManager
    {
        static ILog Logger = LogManager.GetLogger(typeof(CultureManager));

        /// <summary>
        /// given a value that may be null, or have an unknown culture name, 
        /// answer a .net culture info object that is safe to use. If the value is null,
        /// answer the current culture; if culture is unknown, answer one for English
        /// </summary>
        /// <param name="applicationCulture"></param>
        /// <returns>always a valid thing</returns>
        public static CultureInfo SafeApplicationCultureInfo (string applicationCulture)
        {
            // Null falls back to the culture of the calling thread, not to English.
            if (applicationCulture == null)
                return CultureInfo.CurrentCulture;

            try
            {
                // An unknown or malformed name throws from the constructor. The catch then returns
                // the neutral English culture, so callers always get a usable object.
                return new CultureInfo (applicationCulture);
            }
            catch (Exception e)
            {
                string msg = string.Format ("convert culture name \"{0}\" into CultureInfo", applicationCulture);
                Logger.Error (msg, e);
                return new CultureInfo ("en");
            }
        }
    }
}
