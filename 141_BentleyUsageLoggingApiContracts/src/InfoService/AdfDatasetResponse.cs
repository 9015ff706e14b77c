/*
 * Describes one dataset by name, with a list of pipeline names and its data slices; each slice is
 * an AdfSliceResponse that in turn nests its runs, forming a dataset, slice and run tree.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.InfoService
{
    [Serializable]
    [DataContract]
    public class AdfDatasetResponse
    {
        [JsonProperty]
        [DataMember]
        public string DatasetName { get; set; }

        [JsonProperty]
        [DataMember]
        public List<string> PipelineNames { get; set; }

        [JsonProperty]
        [DataMember]
        public List<AdfSliceResponse> DataSlices { get; set; }
    }
}
