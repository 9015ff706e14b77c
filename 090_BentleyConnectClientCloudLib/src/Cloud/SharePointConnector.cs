#region Using directives

using Bentley.Cloud.ThickClient.Util;
using System.Net.Http;
using System.Web;
using Newtonsoft.Json.Linq;
using Common.Logging;
using Bentley.Discovery.Buddi.Client;
using System.Xml.Serialization;
using Newtonsoft.Json;

#endregion Using directives

namespace Bentley.Connect.Client.CloudLib.Cloud
{
}
