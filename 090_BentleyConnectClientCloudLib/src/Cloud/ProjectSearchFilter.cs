/*
 * Defines combinable project search filter bits; Recent | Favorites, for example, yields 0x06.
 */
#region Using Directives

using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IdentityModel.Tokens;
using System.Xml.Serialization;
using System.Web.UI;
using Bentley.Connect.Client.CloudLib;
using Newtonsoft.Json.Linq;
using Common.Logging;

#endregion
namespace Bentley.Connect.Client.CloudLib.Cloud
{
   [Flags]
   internal enum ProjectSearchFilter 
   {
     /// <summary>
     /// All is its own bit, not zero, so a value of 0 matches no member.
     /// </summary>
     All = 0x01,      
     Recent = 0x02,
     Favorites = 0x04,
     MyProjects = 0x08   
   }
}
