using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

  namespace Bentley.UsageLogging.ApiContracts.Location
  {
      /// <summary>
      /// Log posting endpoint response
      /// </summary>
      [DataContract]
      [KnownType(typeof(Dictionary<string, string>))]
      public class LogPostingEndpointResponse : ILogPostingEndpointResponse
      {
          /// <summary>
          /// Log posting request status
          /// </summary>
          [JsonProperty(PropertyName = "status", Required = Required.Always)]
          [JsonConverter(typeof(StringEnumConverter))]    // serialize enums as strings
          [DataMember(Name="status")]
          public LogPostingEndpointRequestStatus Status { get; set; }

          /// <summary>
          /// Log posting request message
          /// </summary>
          [JsonProperty(PropertyName = "msg", Required=Required.Default)]
          [DataMember(Name = "msg")]
          public string Message { get; set; }

          /// <summary>
          /// Log posting endpoint type
          /// </summary>
          [JsonProperty(PropertyName = "epType")]
          [DataMember(Name = "epType")]
          public string EndpointType { get; set; }

          /// <summary>
          /// Log posting endpoint Uri
          /// </summary>
          [JsonProperty(PropertyName = "epUri")]
          [DataMember(Name = "epUri")]
          public string EndpointUri { get; set; }

          /// <summary>
          /// Time to live for log posting endpoint
          /// </summary>
          [JsonProperty(PropertyName = "epTtl")]
          [DataMember(Name = "epTtl")]
          public TimeSpan EndpointTtl { get; set; }

          /// <summary>
          /// Additional endpoint details provided by the endpoint service. Keys and values are agreed upon between the endpoint service and client plugin.
          /// </summary>
          [JsonProperty(PropertyName = "epInfo")]
          [DataMember(Name = "epInfo")]
          public IDictionary<string, string> EndpointDetails { get; set; }

          /// <summary>
          /// The request ID of the Information Service request
          /// </summary>
          [JsonProperty(PropertyName = "reqID", Required = Required.Always)]
          [DataMember(Name = "reqID")]
          public Guid RequestId { get; set; }
      }
  }
