/*
 * Converts text from the update service into client values. Category, package and target type
 * names become enums, date strings become a display form, and GUID strings become two upper-case
 * layouts. The class also computes a file's SHA-256 hash. Each helper handles bad input by
 * returning a fallback (NONE, null, the input or an empty string) instead of throwing, and most of
 * them also log it.
 */
using Bentley.QueryWindowsInstaller;
using System;

namespace Bentley.Update.Client.UpdateService.V1
{
    internal static class UpdateServiceUtil
    {
        /// <summary>
        /// Upper-cases the name before comparing it with four literals, so case does not matter:
        /// "critical_update" yields CRITICAL_UPDATE. Null, empty and unknown names are logged as
        /// errors and give NONE.
        /// </summary>
        public static UpdateCategory GetUpdateCategory(string categoryName)
        {
            var result = UpdateCategory.NONE;

            if (string.IsNullOrEmpty(categoryName))
            {
                LoggerManager.GetLogger().Error("GetUpdateCategory (): Category name is not provided.");
                return result;
            }
            if (categoryName.ToUpper() == "CRITICAL_UPDATE")
            {
                return UpdateCategory.CRITICAL_UPDATE;
            }
            if (categoryName.ToUpper() == "RECOMMENDED_UPDATE")
            {
                return UpdateCategory.RECOMMENDED_UPDATE;
            }
            if (categoryName.ToUpper() == "RECOMMENDED_BETA")
            {
                return UpdateCategory.RECOMMENDED_BETA;
            }
            if (categoryName.ToUpper() == "RECOMMENDED_PRODUCT")
            {
                return UpdateCategory.RECOMMENDED_PRODUCT;
            }

            LoggerManager.GetLogger().Error("GetUpdateCategory (): Cannot find Update Category for string {0}", categoryName);
            return result;
        }

        /// <summary>
        /// Works like GetUpdateCategory: a case-insensitive match against four names, with NONE and
        /// an error log for missing or unknown input.
        /// </summary>
        public static UpdatePackageType GetPackageType(string packageTypeName)
        {
            var result = UpdatePackageType.NONE;

            if (string.IsNullOrEmpty(packageTypeName))
            {
                LoggerManager.GetLogger().Error("GetPackageType (): PackageTypeName name is not provided.");
                return result;
            }
            if (packageTypeName.ToUpper() == "UPDATE")
            {
                return UpdatePackageType.UPDATE;
            }
            else if (packageTypeName.ToUpper() == "PRODUCT")
            {
                return UpdatePackageType.PRODUCT;
            }
            else if (packageTypeName.ToUpper() == "LANGUAGEPACK")
            {
                return UpdatePackageType.LANGUAGEPACK;
            }
            else if (packageTypeName.ToUpper() == "ADDON")
            {
                return UpdatePackageType.ADDON;
            }
            LoggerManager.GetLogger().Error("GetPackageType (): Cannot find PackageType for string {0}", packageTypeName);

            return result;
        }



        public static TargetType GetTargetType(string targetTypeName)
        {
            var result = TargetType.NONE;

            if (string.IsNullOrEmpty(targetTypeName))
            {
                LoggerManager.GetLogger().Error("GetTargetType (): TargetType name is not provided.");
                return result;
            }
            if (targetTypeName.ToUpper() == "MSI")
            {
                return TargetType.MSI;
            }
            else if (targetTypeName.ToUpper() == "BUNDLE")
            {
                return TargetType.BUNDLE;
            }
            // Unlike the other two lookups, an unknown name returns NONE without writing a log
            // entry.
            return TargetType.NONE;
        }

        /// <summary>
        /// The output shows the day without a leading zero, the full month name, a comma and the
        /// four-digit year. The current culture is used for parsing and for month names.
        /// </summary>
        public static string GetFormattedDate(string dateTimeString)
        {
            string myDtFormat = "d MMMM, yyyy";

            try
            {
                DateTime dtValue = DateTime.Parse(dateTimeString);
          
                 return dtValue.ToString(myDtFormat);
            
                
            }
            catch (Exception e)
            {
                // A failed general parse is logged only at Info level and falls through to the
                // exact-format attempt below.
                LoggerManager.GetLogger().Info("GetFormattedDate (): Cannot format datetime string {0}, {1}", dateTimeString, e.ToString());
            }


            // Matches text made of a weekday and month abbreviation, a two-digit day, a time, the
            // literal word UTC and the year. AssumeUniversal reads the time as UTC, and
            // ToLocalTime shifts it to the machine's zone before formatting, which can move the
            // shown day.
            string[] dtFormats = { "ddd MMM dd HH:mm:ss 'UTC' yyyy" };

            DateTime theDate = DateTime.MinValue;
            if (DateTime.TryParseExact(dateTimeString, dtFormats, null, System.Globalization.DateTimeStyles.AssumeUniversal, out theDate))
            {
                var convertedTime = theDate.ToLocalTime();
                return convertedTime.ToString(myDtFormat);
            }
            else
            {
                LoggerManager.GetLogger().Error("GetFormattedDate (): Cannot format datetime string {0}, Pattern={1}", dateTimeString, dtFormats[0]);
            }
            // When neither parse succeeds, the original string comes back unchanged, so a null
            // input ends here as null.
            return dateTimeString;
        }

        /// <summary>
        /// The Guid constructor accepts the usual layouts, with or without braces or hyphens. The
        /// "D" format writes 32 hex digits in hyphenated groups without braces, upper-cased here.
        /// Null, empty or unparseable input gives null.
        /// </summary>
        public static string GetDBStyleGuid(string guidString)
        {
            if (string.IsNullOrEmpty(guidString))
            {
               return null;
            }

            try
            {
                var uuid = new Guid(guidString);
                return uuid.ToString("D").ToUpper(); ;
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error("GetDBStyleGuid (): Cannot cast GUID to DB Style {0}, {1}", guidString, e.ToString());
            }
            return null;
        }


        /// <summary>
        /// Same as GetDBStyleGuid, except that the "B" format wraps the hyphenated groups in
        /// braces, the form Windows Installer uses for product and upgrade codes.
        /// </summary>
        public static string GetInstallerStyleGuid(string guidString)
        {
            if (string.IsNullOrEmpty(guidString))
            {
                return null;
            }

            try
            {
                var uuid = new Guid(guidString);
                return uuid.ToString("B").ToUpper(); ;
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error("GetInstallerStyleGuid (): Cannot cast GUID to Installer Style {0}, {1}", guidString, e.ToString());
            }
            return null;
        }


        /// <summary>
        /// A missing file, a null path and any read failure all give an empty string, so the result
        /// alone does not show which case occurred.
        /// </summary>
        public static string GetFileHash(string filePath)
        {
            if (!System.IO.File.Exists(filePath))
            {
                return string.Empty;
            }
            try
            {
                using (var fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    var sha = new System.Security.Cryptography.SHA256Managed();
                    var checksum = sha.ComputeHash(fs);
                    // A SHA-256 digest is 32 bytes, so this Base64 text is 44 characters long.
                    var fileHash = Convert.ToBase64String(checksum);
                    return fileHash;
                }
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error("UpdateClient::FileHash (): Cannot calculate has for file={0}. Exception={1}", filePath, e.ToString());
            }
            return string.Empty;
        }
    }
}
