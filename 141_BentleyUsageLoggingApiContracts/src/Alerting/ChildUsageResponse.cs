/*
 * Plain holder that pairs master and product ids with the display name, machine, user and IMS id
 * of one child usage.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    [DataContract]
    public class ChildUsageResponse
    {
        public int MasterId { get; set; }
        public int ProductId { get; set; }
        public string DisplayName { get; set; }
        public string MachineName { get; set; }
        public string UserName { get; set; }
        public Guid ImsId { get; set; }
    }
}
