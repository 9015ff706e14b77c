/*
 * Plain data class implementing IProjectInfo with auto-properties. ClassInterfaceType.None means
 * COM sees only IProjectInfo, whose members are getters, so the public setters here are usable
 * from .NET only; the ProgId lets COM clients create it by name.
 */
using System.Runtime.InteropServices;
using Bentley.Connect.Client.API.V1.Interface;

namespace Bentley.Connect.Client.API.V1
{
    [ComVisible(true), Guid("9E2745E0-C278-48B2-93ED-B679D64C5ACE"), ClassInterface(ClassInterfaceType.None), ProgId("API.V1.ProjectInfo")]
    public class ProjectInfo : IProjectInfo
    {
        /// <summary>
        /// Property types match the interface one-for-one, since each property implicitly
        /// implements an IProjectInfo getter.
        /// </summary>
        public string Id { get; set; }
        public string Name { get; set; }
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
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool LocationIsUsingLatLong { get; set; }
        public bool IsFavorite { get; set; }
        public bool IsMRU { get; set; }
        public string CountryCode { get; set; }
    }
}
