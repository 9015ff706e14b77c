/*
 * The flat row shape of the FeatureTracking table, with the version as text and the ids as raw
 * byte arrays. Dapper uses it both as insert parameters and as query results.
 */
using System;

namespace Bentley.Licensing.LicenseManagement.FeatureTracking
{
    public class FeatureEventDto
    {
        public string CountryIso { get; set; }
        public int ProductId { get; set; }

        public string FeatureString { get; set; }
        public string Version { get; set; }

        public string MachineName { get; set; }
        public string UserName { get; set; }
        public byte[] ImsId { get; set; }
        public byte[] FeatureId { get; set; }
        public DateTime StartTime { get; set; }
    }
}
