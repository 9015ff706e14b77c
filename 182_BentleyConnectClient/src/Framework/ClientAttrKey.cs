/*
 * Numeric keys identifying client attributes.
 */
namespace Bentley.Connect.Client.Framework
{
    public enum ClientAttrKey
    {
        ExtendedPlatform = 0,
        DigitalPenId = 1,
        Vendor = 2,
        DbVersion = 3,
        Region = 4
    };
}
