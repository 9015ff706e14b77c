/*
 * Flat set of project properties. Dates stay strings and Status a long, so nothing here parses or
 * validates them.
 */
namespace Bentley.Connect.Client.PrefSyncAPI.Models
{
    public class ProjectDTO
    {
        public string Name { get; set; }
        public bool Active { get; set; }
        public string AssetType { get; set; }
        public string Industry { get; set; }
        public string LastModified { get; set; }
        public string Location { get; set; }
        public string Number { get; set; }
        public string RegisteredDate { get; set; }
        public long Status { get; set; }
        public string LinkToAssetType { get; set; }
        public string LinkToIndustry { get; set; }
        public string LinkToIndustryAssets { get; set; }
        /// <summary>
        /// Nullable, so a missing coordinate stays null rather than becoming zero.
        /// </summary>
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        /// <summary>
        /// Set on its own; nothing here ties it to whether Latitude and Longitude hold values.
        /// </summary>
        public bool LocationIsUsingLatLong { get; set; }
        public string OrganizationId { get; set;}
    }
}
