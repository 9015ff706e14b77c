/*
 * One key, value and optional metadata triple that MakeLicenseAPICall copies into the native
 * attribute struct.
 */
namespace Bentley.Connect.Client.Framework.Licensing
{
    public class LicenseAttribute
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public string Metadata { get; set; }

        public LicenseAttribute()
        {
        }   
    }
}
