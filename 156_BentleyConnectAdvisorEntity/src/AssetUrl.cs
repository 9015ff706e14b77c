/*
 * JSON-shaped list of assets, each pairing a UI URL with a federated repository id; the lowercase
 * assets name is the wire name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Bentley.Connect.Advisor.Entity
{
    [Serializable]
    public class AssetLinkedURL
    {
        public List<AssetURL> assets { get; set; }
    }
    [Serializable]
    public class AssetURL
    {
        public string AssetUiUrl { get; set; }
        public string FederatedRepositoryId { get; set; }
    }
}
