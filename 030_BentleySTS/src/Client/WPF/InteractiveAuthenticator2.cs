/*
 * Event argument types for sign-in code. One carries the security token and the claims principal
 * from a completed authentication; their setters are internal, so only this assembly can replace
 * them after construction. The other carries a text message with a Level that the constructor sets
 * to 0.
 */
using System;
using System.Security.Claims;
using System.IdentityModel.Tokens;

namespace Bentley.STS.Client.WPF
{
    /// <summary>
    /// An authentication event
    /// </summary>
    public class AuthenticationEventArgs : EventArgs
    {
        public SecurityToken Token { get; internal set; }

        public ClaimsPrincipal Principal { get; internal set; }

        /// <summary>
        /// Create a new login event
        /// </summary>
        /// <param name="token"></param>
        /// <param name="principal"></param>
        public AuthenticationEventArgs(SecurityToken token, ClaimsPrincipal principal)
            : base()
        {
            this.Token = token;
            this.Principal = principal;
        }
    }

    public class MessageEventArgs : EventArgs
    {
        public string Message { get; set; }
        public int Level { get; set; }

        public MessageEventArgs(string message)
            : base()
        {
            this.Level = 0;
            this.Message = message;
        }
    }
}
