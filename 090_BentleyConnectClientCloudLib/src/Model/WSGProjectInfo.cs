/*
 * Holds a project's details as plain auto-properties with no logic, mostly strings, including
 * dates such as LastModified and RegisteredDate.
 */
using Bentley.Connect.Cloud.Interface;

namespace Bentley.Connect.Client.CloudLib.Model
{
    public class WSGProjectInfo : IWSGProjectInfo
    {
        public string Name { get; set; }
        public string Id { get; set; }
        public string Description { get; set; }
        public string Active { get; set; }
        public string AssetType { get; set; }
        public string Industry { get; set; }
        public string LastModified { get; set; }
        public string Location { get; set; }
        public string Number { get; set; }
        public string RegisteredDate { get; set; }
        public string Status { get; set; }
        public bool eBBacked { get; set; }
        public int AssetTypeId { get; set; }
        public int IndustryId { get; set; }
        /// <summary>
        /// Latitude and Longitude default to 0 when not set, so LocationIsUsingLatLong, not the
        /// coordinates themselves, tells whether they hold a location.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool LocationIsUsingLatLong { get; set; }
        public bool IsFavorite { get; set; }
        public bool IsMRU { get; set; }
        public string CountryCode { get; set; }
        public bool HasInvitedMe { get; set; }
    }
}
