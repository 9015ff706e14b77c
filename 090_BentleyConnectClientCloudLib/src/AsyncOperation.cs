#region Using Directives

using System.Net.Http;
using System.Net.Http.Headers;
using System.IdentityModel.Tokens;
using System.Xml.Serialization;
using System.Web.UI;
using Bentley.Connect.Client.CloudLib;
using Newtonsoft.Json.Linq;
using Common.Logging;
using Bentley.Select.Shareable;

#endregion
namespace Bentley.Connect.Client.CloudLib
{
    public enum AsyncOperationStatus
    {
        /// <summary>
        /// Unknown is first, so a default or unset status reads as Unknown rather than InProgress.
        /// </summary>
        Unknown,
        InProgress,
        Complete,
        Error
    }

    public enum AsyncOperationType
    {
        /// <summary>
        /// Unknown is first, so a default or unset value never reads as a real transfer kind.
        /// </summary>
        Unknown,
        /// <summary>
        /// Transfer file from user's synchrotron to an E250 data store outside the project.
        /// This operation originates from SIM.
        /// </summary>
        /// <example>
        /// Personal share
        /// </example>
        FileTransfer_PersonalShare,
        /// <summary>
        /// Transfer file from user's synchrotron to an E250 data store within the project.
        /// This operation originates from SIM.
        /// </summary>
        /// <example>
        /// Project share, either native or communique
        /// </example>
        FileTransfer_ProjectShare,
    }
}
