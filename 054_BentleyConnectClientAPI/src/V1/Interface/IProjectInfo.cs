/*
 * Read-only COM view of a project: identifiers, descriptive text, industry and asset type as both
 * names and ids, geographic data and per-user favorite and recent flags. Many values, including
 * dates and Active, come through as strings. The dual interface keeps DispIds 1 to 20 fixed for
 * late-bound callers.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V1.Interface
{
    [ComVisible(true), Guid("BA6639F5-0250-46A5-9175-BFA8BB10F726"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IProjectInfo
    {
        [DispId(1)]
        String Id { get; }

        [DispId(2)]
        String Name { get; }
     
        [DispId(3)]
        String Description { get; }

        [DispId(4)]
        String Active { get; }
       
        [DispId(5)]
        String AssetType { get; }
 
        [DispId(6)]
        String Industry { get; }

        [DispId(7)]
        String LastModified { get; }

        [DispId(8)]
        String Location { get; }

        [DispId(9)]
        String Number { get; }

        [DispId(10)]
        String RegisteredDate { get; }

        [DispId(11)]
        String Status { get; }

        /// <summary>
        /// eBBacked keeps its lower-case first letter, and late-bound COM callers look the member
        /// up by this exact name.
        /// </summary>
        [DispId(12)]
        Boolean eBBacked { get; }

        [DispId(13)]
        int AssetTypeId { get; }

        [DispId(14)]
        int IndustryId { get; }

        [DispId(15)]
        Double Latitude { get; }

        [DispId(16)]
        Double Longitude { get; }

        [DispId(17)]
        Boolean LocationIsUsingLatLong { get; }

        [DispId(18)]
        Boolean IsFavorite { get; }

        [DispId(19)]
        Boolean IsMRU { get; }

        [DispId(20)]
        String CountryCode { get; }
    }
}
