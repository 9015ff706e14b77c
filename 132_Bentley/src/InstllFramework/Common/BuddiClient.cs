/*
 * Holds a lookup response shape and builds lookup URLs by joining a fixed domain, a caller key and
 * the region chosen at construction.
 */
using System.Xml.Serialization;
using System.ServiceModel;
using System.Security.Cryptography;
namespace Bentley.InstllFramework.Common
{
    public class BuddiResponse
    {
        public Request Request { get; set; }
        public ResultInfo ResultInfo { get; set; }
        public Result Result { get; set; }
    }
    public class BuddiClient
    {
        private readonly int _region;
        public const string BuddiUrl = "https://lookup.example/WebService/GetUrl?url={0}&region={1}";
        public const string AkaDomain = "aka.example";
        public BuddiClient(int region = 0)
        {
            this._region = region;
        }
        public string GetUrl(string buddiKey)
        {
            return string.Format("https://{0}/{1}/{2}", (object)AkaDomain, (object)buddiKey, (object)_region);
        }
    }
}
