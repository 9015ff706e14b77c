/*
 * Supplies authorization tokens by asking the framework's user manager for a security token for
 * the given relying party, then serializing that token into a string.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Net.Security;
using Bentley.Select.Shareable;
using System.IdentityModel.Tokens;
using Bentley.Connect.Client.Framework;

namespace Bentley.Connect.Client.Service.Server
{
    public class ServerAuthProvider : IAuthProvider
    {
        public string GetAuthorizationToken(string relyingParty)
        {
            // The relying party is passed unchanged to the user manager reached through the shared
            // manager instance.
            SecurityToken samlToken = Framework.Manager.GetManager().UserManager.GetAlternateRelyingPartyToken(relyingParty);
            return Tokens.SerializeToken(samlToken);
        }
    }
}
