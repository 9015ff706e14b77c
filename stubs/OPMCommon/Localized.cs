// Stands in for the plant host's localized strings (OPMCommon.Localized): the host's string tables are not shipped,
// so a key reads as itself.
namespace OPMCommon
{
    public static partial class Localized
    {
        public static string GetString(string key) { return key; }
    }
}
