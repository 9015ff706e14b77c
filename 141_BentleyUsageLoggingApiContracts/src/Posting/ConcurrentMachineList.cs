/*
 * Holds concurrent machine records with creation and expiry times; nothing here checks that
 * ExpiresOn falls after CreatedOn.
 */
using Bentley.UsageLogging.ApiContracts.Alerting;
using System;
using System.Collections.Generic;

namespace Bentley.UsageLogging.ApiContracts.Posting
{
    public class ConcurrentMachineList
    {
        public DateTime CreatedOn { get; set; }
        public DateTime ExpiresOn { get; set; }
        /// <summary>
        /// Not initialized, so it stays null until assigned.
        /// </summary>
        public IEnumerable<ConcurrentMachineRecordResponse> Machines { get; set; }
    }
}
