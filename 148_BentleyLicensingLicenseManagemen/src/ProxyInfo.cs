/*
 * Holds proxy settings as a plain object; the nullable flags let a value stay unset instead of
 * defaulting to false.
 */
namespace Bentley.Licensing.LicenseManagement
{
    public class ProxyInfo
    {
        public bool? UseProxy { get; set; }
        public bool? UseSystemProxy { get; set; }
        public string ProxyName { get; set; }
        public bool? NeedsAuthentication { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public bool? UseDefaultCredentials { get; set; }
    }
}
