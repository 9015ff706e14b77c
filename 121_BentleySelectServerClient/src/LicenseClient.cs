using System.Linq;
using System.Runtime.InteropServices;

namespace Bentley.SelectServer.Client 
{
    // ClientAttrKey values from LICapi.h - early version implemented
    public enum ClientAttrKey 
    {
        /// <summary>
        /// Values follow declaration order from 0, so inserting or reordering members changes the
        /// number each key carries.
        /// </summary>
        ExtendedPlatform,    // extended platform type (application), default is PlatformType.UNKNOWN
        DigitalPenId,        // value contains custom ID for Digital Pen
        Vendor,              // value specifies product vendor name
        DbVersion,           // value specifies product version, which is used internally for compatibility checks before matching a vault in direct access data
        Region               // value specifies region/locale code to filter based on product license region
    };

    public enum PlatformType
    {
        /// <summary>
        /// Unknown must stay first so it keeps the value 0, which is also what an unset
        /// PlatformType field holds.
        /// </summary>
        Unknown,
        MicroStation,
        AutoCAD,
        ArcGIS,
        Standalone,
        Navigator,
        MX,
        GEOPAK,
        InRoads,
        OpenPlantModeler,
        OutlookConnector,
        SharePointConnector,
        ProjectWise
    };

    // MessageLanguage values from LICapi.h - early version implemented
    public enum MessageLanguage
    {
        /// <summary>
        /// Values are fixed and not in numeric order, so members cannot be treated as a contiguous
        /// range. default(MessageLanguage) is 0, which names no member here.
        /// </summary>
        Martian = -1,
        English = 9,
        German = 7,
        SimpChinese = 4,
        TradChinese = 0x7C04,
        Japanese = 17,
        Korean = 18,
        French = 12,
        Swedish = 29,
        Czech = 5,
        Spanish = 10,
        Finnish = 11,
        Italian = 16,
        Polish = 21,
        Russian = 25,
        Turkish = 31,
        BrazilianPortuguese = 0x416,
        EuropeanPortuguese = 0x816,
        Hungarian = 14
    };

    public enum Architecture
    {
        /// <summary>
        /// X86 is 0, so an unset Architecture field reads as X86.
        /// </summary>
        X86,
        X64
    };

    // Subset from LicenseClientWrapper.h
    public enum CheckOutStatus
    {
        /// <summary>
        /// Ok must stay first so success keeps the value 0. The error members take 1 to 7 by
        /// position.
        /// </summary>
        Ok,                 // License checked out successfully
        BadArgs,            // Invalid parameter
        InvalidSig,         // Signature did not match what was expected
        Expired,            // License has expired
        InvalidHost,        // Invalid host ID
        ServerError,        // Error checking out license
        FileError,          // File error
        RegistryError       // Registry error
    };

    // license type and status values from LICapi.h - early version implemented
    public enum LicenseType
    {
        /// <summary>
        /// Error is -1 so it stays apart from the real types, which start at 0.
        /// </summary>
        Error = -1, // bad arguments or other unknown error
        Unknown = 0, // unknown license type (applicable when license status could not be determined)
        Comercial = 1, // Bentley comercial productLine license, counted when in use
        Academic = 2, // Bentley academic productLine license, counted when in use
        HomeUse = 3 // Bentley homeUse productLine license, counted when in use
    };

    public enum LicenseStatus
    {
        Error = -1, // bad arguments, system error or unknown license status (error or unknown license status with more detailed information are provided by license rest API query)
        /// <summary>
        /// Named values start at 101, so default(LicenseStatus), which is 0, matches no member and
        /// is neither Ok nor Error.
        /// </summary>
        Ok = 101, // successful and licensed
        Offline = 102, // unable to connect to license server, going into offline mode while allowing access to cached licensing information
        Crippled = 103, // license invalid, but access granted anyway until machine restart via IsTrial
        Trial = 104, // product is currently running a trial
        Expired = 105 // license expired
    }
}
