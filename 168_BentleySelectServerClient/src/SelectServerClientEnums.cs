// Description: Client enums

namespace Bentley.SelectServer.Client
{
using System;

/// <summary>
/// Status of License check out status
/// </summary>
public enum CheckOutStatus
    {
    /// <summary>
    /// Good check out.
    /// </summary>
    Ok,

    /// <summary>
    /// The arguments passes to CheckOut were null.
    /// </summary>
    BadArgs,

    /// <summary>
    /// The computed signature did not match the given signature.
    /// </summary>
    InvalidSig,

    /// <summary>
    /// The offline token has expired.
    /// </summary>
    Expired,

    /// <summary>
    /// The offline token is for a different machine.
    /// </summary>
    InvalidHost,

    /// <summary>
    /// Unknown Server Error.
    /// </summary>
    ServerError,

    /// <summary>
    /// Error loading &amp; storing the auth token from file.
    /// </summary>
    FileError,

    /// <summary>
    /// Error reading &amp; writing auth  from registry.
    /// </summary>
    RegistryError
    }

/// <summary>
/// The type of license the product has.
/// </summary>
public enum LicenseType
    {
    /// <summary>
    /// Error value, error occurred when querying back
    /// </summary>
    Error = -1,

    /// <summary>
    /// Help value, the license has not been checked out to productId, or perhaps the value wasn't specified when making the licensing call
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// Commercial license usage.
    /// </summary>
    Comercial = 1,

    /// <summary>
    ///  Academic license usage.
    /// </summary>
    Academic = 2,

    /// <summary>
    /// HomeUse license usage.
    /// </summary>
    HomeUse = 3
    }

/// <summary>
/// Selectserver License status
/// </summary>
public enum LicenseStatus
    {
    /// <summary>
    /// Error, the license isn't checked out
    /// </summary>
    Error = -1,

    /// <summary>
    /// OK, the license is a normal, and valid license
    /// </summary>
    Ok = 101,

    /// <summary>
    /// License is checked out offline
    /// </summary>
    Offline,

    /// <summary>
    /// License is checked as crippled
    /// </summary>
    Crippled,

    /// <summary>
    /// Trial License
    /// </summary>
    Trial,

    /// <summary>
    /// The license check out has expired.
    /// </summary>
    Expired,

    /// <summary>
    /// The licenses login has been deactivated on select server.
    /// </summary>
    DeactivatedByLogin,

    /// <summary>
    /// The license setting has been disabled on select server.
    /// </summary>
    DisabledByLogin,

    /// <summary>
    /// No licence has been checked out yet: the product's licensing is not configured.
    /// </summary>
    LICENSE_UNCONFIGURED,

    /// <summary>
    /// Names of the other licence client API: the call succeeded (0), the statuses above under their LicStatus_ names,
    /// a failed call (FAIL, LS_FAIL), and the statuses a caller starts from before its call.
    /// </summary>
    SUCCESS = 0,
    LicStatus_Error = Error,
    LicStatus_Ok = Ok,
    LicStatus_Offline = Offline,
    LicStatus_Crippled = Crippled,
    LicStatus_Trial = Trial,
    LicStatus_Expired = Expired,
    FAIL = Error,
    LS_FAIL = Error,
    NOT_LOGGED_IN = -2,
    SOCKET_FAIL = -3,
    LS_SERVER_GENERIC_FAILURE = -4,
    LS_SERVER_VIRTUAL_MACHINE_DETECTED = -5,
    /// <summary>Names of another licence client version (the recommendation service's usage tracking).</summary>
    LicenseOk = Ok,
    GracePeriod = Offline,
    DemoMode = Trial,
    /// <summary>Names of the desktop usage-logging client (the advisor's feature tracking): an activation was found,
    /// its files were downloaded, or one was created.</summary>
    Status_ActivationExists = -6,
    Status_FilesDownloaded = -7,
    Status_ActivationCreated = -8,
    }

/// <summary>
/// Operating system architecture
/// </summary>
public enum Architecture
    {
    /// <summary>
    /// Intel x86
    /// </summary>
    X86,

    /// <summary>
    /// Intel x64
    /// </summary>
    X64
    }

/// <summary>
/// Message Language
/// </summary>
public enum MessageLanguage
    {
    /// <summary>
    /// Error, language needs to be specified when making the licensing call
    /// </summary>
    Martian = -1,

    /// <summary>US: English</summary>
    English = 9,

    /// <summary>Germany: German</summary>
    German = 7,

    /// <summary>PRC: Simplified Chinese </summary>
    SimpChinese = 4,

    /// <summary>Taiwan: Traditional Chinese  </summary>
    TradChinese = 31748,

    /// <summary>Japan: Japanese  </summary>
    Japanese = 17,

    /// <summary>Korea: Korean  </summary>
    Korean = 18,

    /// <summary>France: French </summary>
    French = 12,

    /// <summary>Sweden: Swedish </summary>
    Swedish = 29,

    /// <summary>Czech: Czech </summary>
    Czech = 5,

    /// <summary>Spanish: Spanish </summary>
    Spanish = 10,

    /// <summary>Finland: Finnish </summary>
    Finnish = 11,

    /// <summary>Italy: Italiano </summary>
    Italian = 16,

    /// <summary>Poland: Polish </summary>
    Polish = 21,

    /// <summary>Russia: Russian</summary>
    Russian = 25,

    /// <summary>Turkey: Turkish</summary>
    Turkish = 31,

    /// <summary>Brazil: Portuguese: Brazil somehow neutral language id different from European one</summary>
    BrazilianPortuguese = 1046,

    /// <summary>Portugal: Portuguese: Portugal, used to be used instead of BrazilianPortuguese</summary>
    EuropeanPortuguese = 2070,

    /// <summary>Hungary: Hungarian</summary>
    Hungarian = 14
    }

/// <summary>
/// What type of Platform a SS client is
/// </summary>
public enum PlatformType
    {
    /// <summary>
    /// Type not specified.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// MicroStation
    /// </summary>
    MicroStation = 1,

    /// <summary>
    /// AutoCAD
    /// </summary>
    AutoCAD = 2,

    /// <summary>
    /// ArcGIS
    /// </summary>
    ArcGIS = 3,

    /// <summary>
    /// Standalone app
    /// </summary>
    Standalone = 4,

    /// <summary>
    /// Navigator
    /// </summary>
    Navigator = 5,

    /// <summary>
    /// MX
    /// </summary>
    MX = 6,

    /// <summary>
    /// GEOPAK
    /// </summary>
    GEOPAK = 7,

    /// <summary>
    /// InRoads
    /// </summary>
    InRoads = 8,

    /// <summary>
    /// OpenPlantModeler
    /// </summary>
    OpenPlantModeler = 9,

    /// <summary>
    /// Outlook Connector
    /// </summary>
    OutlookConnector = 10,

    /// <summary>
    /// Sharepoint Connector
    /// </summary>
    SharePointConnector = 11,

    /// <summary>
    /// ProjectWise
    /// </summary>
    ProjectWise = 12,
    }

/// <summary>
/// Extended Properties for Selectserver Client
/// </summary>
public enum ClientAttrKey
{
    /// <summary>
    /// Extend platform
    /// </summary>
    ExtendedPlatform = 0,

    /// <summary>
    /// Platform Id of DigitalPen SDK
    /// </summary>
    DigitalPenId = 1,

    /// <summary>
    /// Vendor
    /// </summary>
    Vendor = 2,

    /// <summary>
    /// DB version
    /// </summary>
    DbVersion = 3,

    /// <summary>
    /// Region
    /// </summary>
    Region = 4
}

}
