/*
 * Describes a backup or restore request for an application and service partition, which is
 * identified by its low and high keys. When read from JSON, only the action is required.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Maintenance
{
    public class BackupRestoreRequest
    {
        [JsonProperty]
        public string ApplicationName { get; set; }

        [JsonProperty]
        public string ServiceName { get; set; }

        [JsonProperty(Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public BackupRestoreAction Action { get; set; }

        public Guid RequestId { get; set;  }
  
        public string PartitionId { get; set;  }

        [JsonProperty]
        public DateTime DateTimeStamp { get; set; }

        public RequestDescriptionType RequestType { get; set;  }

        public long LowKey { get; set; }

        public long HighKey { get; set; }

        public string ParititionLowHighKey()
        {
            // Joins the two keys with an underscore, so LowKey 0 and HighKey 99 give "0_99".
            return LowKey + "_" + HighKey;
        }

        public object Message { get; set; }

        public bool IsExecuting { get; set; }
    }
}
