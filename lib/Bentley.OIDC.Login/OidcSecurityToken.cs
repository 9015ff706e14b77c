using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IdentityModel.Tokens;
using System.Security.Claims;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Bentley.OIDC.Login
{
    /// <summary>
    /// An OIDC id or access token (a JSON web token) as the client reads it: its claims and lifetime, from its
    /// payload. The signature is the identity service's business and is not checked here.
    /// </summary>
    public class OidcSecurityToken : SecurityToken
    {
        private static readonly DateTime s_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private readonly string m_id;
        private readonly DateTime m_validFrom;
        private readonly DateTime m_validTo;

        /// <summary>Reads the token; text that is not a JSON web token throws an ArgumentException.</summary>
        public OidcSecurityToken(string jwt)
        {
            string[] parts = jwt?.Split('.');
            if (parts == null || parts.Length < 2)
                throw new ArgumentException("Not a JSON web token.", nameof(jwt));
            JObject payload;
            try
            {
                payload = JObject.Parse(Encoding.UTF8.GetString(FromBase64Url(parts[1])));
            }
            catch (Exception ex)
            {
                throw new ArgumentException("Not a JSON web token.", nameof(jwt), ex);
            }

            RawData = jwt;
            var claims = new List<Claim>();
            foreach (JProperty property in payload.Properties())
            {
                if (property.Value is JArray values)
                    foreach (JToken value in values)
                        claims.Add(new Claim(property.Name, value.ToString()));
                else
                    claims.Add(new Claim(property.Name, property.Value.ToString()));
            }
            Claims = claims.AsReadOnly();
            m_id = (string)payload["jti"] ?? string.Empty;
            m_validFrom = ToTime(payload["nbf"] ?? payload["iat"], DateTime.MinValue);
            m_validTo = ToTime(payload["exp"], DateTime.MaxValue);
        }

        public string RawData { get; }

        public IReadOnlyList<Claim> Claims { get; }

        public override string Id => m_id;

        public override DateTime ValidFrom => m_validFrom;

        public override DateTime ValidTo => m_validTo;

        public override ReadOnlyCollection<SecurityKey> SecurityKeys => new ReadOnlyCollection<SecurityKey>(new List<SecurityKey>());

        private static DateTime ToTime(JToken seconds, DateTime missing)
        {
            return seconds == null ? missing : s_epoch.AddSeconds((double)seconds);
        }

        private static byte[] FromBase64Url(string text)
        {
            string base64 = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
        }
    }
}
