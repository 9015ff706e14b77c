/*
 * Bundles the user name, host name, ImsId and product that describe one session.
 */
using System;

namespace Bentley.Licensing.LicenseManagement
{
    public class SessionContext
    {
        public string UserName { get; set; }
        public string HostName { get; set; }
        public Guid ImsId { get; set; }
        public Product Product { get; set; }
    }
}
