/*
 * Holds one feature-usage record and builds it in two ways: from a FeatureEventDto row read back
 * from the tracking database, or fresh from the current region, machine, user and UTC clock. The
 * two factories differ only in the product id. CreateForLc uses LicenseManager.LICENSE_CLIENT_PID
 * and CreateForProduct uses the caller's value. FeatureTracking calls the factories, and
 * FeatureTrackingDb converts events to DTOs and back.
 */
using System;
using System.Globalization;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Utils;

namespace Bentley.Licensing.LicenseManagement.FeatureTracking
{
    public class FeatureEvent
    {
        /// <summary>
        /// Neither constructor nor either factory sets this, so it stays 0 unless a caller assigns
        /// it.
        /// </summary>
        public int UltimateId { get; set; }
        public string CountryIso { get; set; }
        public int ProductId { get; set; }
        public string FeatureString { get; set; }
        public Version Version { get; set; }
        public string MachineName { get; set; }
        public string UserName { get; set; }
        public Guid ImsId { get; set; }
        public Guid FeatureId { get; set; }
        public DateTime StartTime { get; set; }

        public FeatureEvent()
        {
        }

        /// <summary>
        /// Parses the stored text and byte forms back into typed values. Version must be a
        /// parseable version string and each id array must be exactly 16 bytes, or the Version or
        /// Guid constructor throws.
        /// </summary>
        public FeatureEvent(FeatureEventDto dto)
        {
            CountryIso = dto.CountryIso;
            ProductId = dto.ProductId;
            FeatureString = dto.FeatureString;
            Version = new Version(dto.Version);
            MachineName = dto.MachineName;
            UserName = dto.UserName;
            ImsId = new Guid(dto.ImsId);
            FeatureId = new Guid(dto.FeatureId);
            StartTime = dto.StartTime;
        }

        /// <summary>
        /// Stamps the event with the license client's own product id, an empty feature string and
        /// the current UTC time.
        /// </summary>
        public static FeatureEvent CreateForLc(Guid featureId, Guid imsId, IVersionProvider versionProvider)
        {
            return new FeatureEvent
            {
                FeatureId = featureId,
                CountryIso = RegionInfo.CurrentRegion.TwoLetterISORegionName,
                ProductId = LicenseManager.LICENSE_CLIENT_PID,
                FeatureString = string.Empty,
                Version = versionProvider.GetCurrent(),
                MachineName = HostInfo.GetMachineName(),
                UserName = HostInfo.GetUserName(),
                ImsId = imsId,
                StartTime = DateTime.UtcNow
            };
        }

        /// <summary>
        /// Same as CreateForLc except that ProductId comes from the caller.
        /// </summary>
        public static FeatureEvent CreateForProduct(Guid featureId, Guid imsId, IVersionProvider versionProvider, int productId)
        {
            return new FeatureEvent
            {
                FeatureId = featureId,
                CountryIso = RegionInfo.CurrentRegion.TwoLetterISORegionName,
                ProductId = productId,
                FeatureString = string.Empty,
                Version = versionProvider.GetCurrent(),
                MachineName = HostInfo.GetMachineName(),
                UserName = HostInfo.GetUserName(),
                ImsId = imsId,
                StartTime = DateTime.UtcNow
            };
        }
    }
}
