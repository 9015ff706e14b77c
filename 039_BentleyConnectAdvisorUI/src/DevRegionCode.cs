/*
 * Enumerates three development region codes, numbered 101 to 103.
 */
namespace Bentley.Connect.Advisor.UI
{
    public enum DevRegionCode
    {
        PROD = 101,
        QA = 102,
        DEV = 103
    }
}
