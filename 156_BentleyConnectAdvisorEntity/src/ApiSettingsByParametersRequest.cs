/*
 * JSON request body that looks up settings by arbitrary named parameters and pages through the
 * results with a continuation token.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;


namespace Bentley.Connect.Advisor.Entity
{
    public class ApiSettingsByParametersRequest
    {
        /// <summary>
        /// Defaults to one result per page and a case-insensitive parameter map, so "Product" and
        /// "product" name the same entry; assigning Parameters later can swap in a map without that
        /// rule.
        /// </summary>
        public ApiSettingsByParametersRequest()
        {
            PageSize = 1;
            Parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        [JsonProperty(PropertyName = "parameters")]
        public Dictionary<string, object> Parameters
        {
            get;
            set;
        }
        [JsonProperty(PropertyName = "continuationtoken")]
        public string ContinuationToken { get; set; }
        [JsonProperty(PropertyName = "pagesize")]
        public int PageSize { get; set; }
    }
}
