/*
 * Converts a cloud project record into a WSGProjectInfo. It looks up readable industry and asset
 * names in the list that ProjectHelper caches, parses latitude and longitude text with a culture
 * fallback, and copies the remaining properties. The discovery flags are set to fixed values.
 * Lookup and parse failures are logged through the class's shared static logger and never thrown
 * to the caller.
 */
using Bentley.Connect.Client.CloudLib.Model;
using Bentley.Select.Shareable;
using Common.Logging;
using System;
using System.Globalization;
using System.Linq;

namespace Bentley.Connect.Client.CloudLib.Cloud {
    public static class ProjectExtensions {
        /// <summary>
        /// Industry and asset names are looked up only when both the Industry and Type ids are
        /// non-empty; otherwise both names stay empty strings.
        /// </summary>
        internal static WSGProjectInfo ProjectToWSG(this ProjectContext proj) {
            // Convert industry and asset from GUID to name
            var industriesAndAssets = ProjectHelper.GetIndustriesAndAssets();
            string industryName = "";
            string assetName = "";

            if (!string.IsNullOrEmpty(proj.properties.Industry) && !string.IsNullOrEmpty(proj.properties.Type)) {
                try {
                    // First throws when no industry id matches, and the catch below logs the error
                    // and leaves both names empty.
                    var industry = industriesAndAssets.First(i => proj.properties.Industry.Equals(i.Id, StringComparison.OrdinalIgnoreCase));
                    var asset = industry.Assets.Find(a => proj.properties.Type.Equals(a.Id, StringComparison.OrdinalIgnoreCase));
                    // Find returns null when no asset matches, so reading asset.Name on the next
                    // line throws after industryName is already set, which leaves the industry
                    // name filled and the asset name empty.
                    industryName = industry.Name;
                    assetName = asset.Name;
                } catch (Exception ex) {
                    s_logger.ErrorFormat("Error encountered trying to retrieve Industry and Asset Information from recommendation service - {0}", ex.Message);
                    s_logger.DebugFormat(ExceptionHelper.PrintAllExceptions(ex));
                }
            }

            double latOut = 0.0;
            double lonOut = 0.0;
            if (!string.IsNullOrEmpty(proj.properties.Latitude)) {
                //Note: use Double.TryParse to catch any exceptions and
                //ensure that we parse this string into a double correctly
                if (!double.TryParse(proj.properties.Latitude, NumberStyles.Float, CultureInfo.CurrentCulture, out latOut)) {
                    // The fallback runs when the current-culture parse fails: under en-US, "47,5"
                    // fails because Float allows no group separators, becomes "47.5" here and
                    // parses as 47.5.
                    var convertString = proj.properties.Latitude.Replace(",", ".");
                    if (!double.TryParse(convertString, NumberStyles.Number, CultureInfo.CreateSpecificCulture("en-US"), out latOut)) {
                        // Log an error
                        s_logger.ErrorFormat("Error parsing Latitude double: {0}", proj.properties.Latitude);
                        latOut = 0.0;
                    }
                }
            }
            if (!string.IsNullOrEmpty(proj.properties.Longitude)) {
                // Note: use Double.TryParse to catch any exceptions and
                // ensure that we parse this string into a double correctly
                if (!double.TryParse(proj.properties.Longitude, NumberStyles.Float, CultureInfo.CurrentCulture, out lonOut)) {
                    // Same two-step parse as latitude, and any value that fails both attempts ends
                    // as 0.0.
                    var convertString = proj.properties.Longitude.Replace(",", ".");
                    if (!double.TryParse(convertString, NumberStyles.Number, CultureInfo.CreateSpecificCulture("en-US"), out lonOut)) {
                        s_logger.ErrorFormat("Error parsing Longitude double: {0}", proj.properties.Longitude);
                        lonOut = 0.0;
                    }
                }
            }

            // The industry and asset ids are parsed again as integers, and any id that is not
            // numeric becomes 0.
            int assetTypeId;
            int industryId;
            // The flag that says the location uses latitude and longitude depends only on
            // Longitude being non-empty, so it is true even when parsing fell back to 0.0.
            var wsgProj = new WSGProjectInfo {
                Id = proj.instanceId,
                Name = proj.properties.Name,
                Active = "True", // If discovered, assume active is true
                Industry = industryName,
                AssetType = assetName,
                LastModified = proj.properties.LastModifiedDate,
                Location = proj.properties.Location,
                Number = proj.properties.Number,
                RegisteredDate = proj.properties.RegisteredDate,
                Status = proj.properties.Status.ToString(),
                eBBacked = false,
                AssetTypeId = int.TryParse(proj.properties.Type, out assetTypeId) ? assetTypeId : 0,
                IndustryId = int.TryParse(proj.properties.Industry, out industryId) ? industryId : 0,
                Latitude = latOut,
                Longitude = lonOut,
                LocationIsUsingLatLong = !string.IsNullOrEmpty(proj.properties.Longitude),
                IsFavorite = false,
                IsMRU = false,
                HasInvitedMe = false, // Not available from GetAll discovery response and is always able to be invited
                CountryCode = proj.properties.CountryCode
            };
            return wsgProj;
        }

        /// <summary>
        /// A single logger is shared by every conversion call.
        /// </summary>
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ProjectExtensions));
    }
}
