/*
 * Read-only COM view of a user's profile: names, contact, locale, site, organization, id and
 * status flags, each at a fixed DispId.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V1.Interface
{
    [ComVisible(true), Guid("7CDD4CB3-7FC9-4306-B197-A807AD632CB3"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IUserInfo
    {
        /// <summary>
        /// Obsolete with error set to false, so using UserBPID compiles with only a warning, and
        /// the member keeps DispId 1 so late-bound callers still resolve it.
        /// </summary>
        [Obsolete("Do Not Use Anymore", false)]
        [DispId(1)]
        string UserBPID { get; }

        [DispId(2)]
        string UserFullName { get; }

        [DispId(3)]
        String UserEmail { get; }

        [DispId(4)]
        String UserName { get; }

        [DispId(5)]
        String UserCountry { get; }

        [DispId(6)]
        String UserLanguage { get; }

        [DispId(7)]
        String UserUltimateSite { get; }

        [DispId(8)]
        Guid UserId { get; }

        [DispId(9)]
        Boolean IsMarketingProspect { get; }

        [DispId(10)]
        Boolean IsBentleyEmployee { get; }

        [DispId(11)]
        Boolean HasSelect { get; }

        [DispId(12)]
        String Organization { get; }
    }
}
