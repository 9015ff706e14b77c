using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;

namespace Bentley.FENLERIO.Licensing.Client
{
    /// <summary>
    /// An OIDC access token (JWT) held where the code keeps its SAML tokens, as a framework
    /// SecurityToken: the served JWT package's JwtSecurityToken no longer derives from it.
    /// </summary>
    public class OidcSecurityToken : SecurityToken
    {
        public OidcSecurityToken(string token)
        {
            Jwt = new JwtSecurityTokenHandler().ReadJwtToken(token);
        }

        public JwtSecurityToken Jwt { get; }

        public IEnumerable<Claim> Claims => Jwt.Claims;

        public override string Id => Jwt.Id;

        public override ReadOnlyCollection<SecurityKey> SecurityKeys => new ReadOnlyCollection<SecurityKey>(new List<SecurityKey>());

        public override DateTime ValidFrom => Jwt.ValidFrom;

        public override DateTime ValidTo => Jwt.ValidTo;
    }
}
