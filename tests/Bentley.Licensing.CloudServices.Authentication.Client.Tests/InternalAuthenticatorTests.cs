/*
 * Tests the in-process token holder on tokens built by Token with no signing credentials, covering
 * a valid token, an expired one and malformed text. Each test instance points the licensing
 * database at a fresh temporary file through DatabaseFileOverride and registers its own
 * InternalAuthenticator as the process-wide one. Separate DbManager instances then reach the same
 * file, which lets a test check what SetCredentials cached. Dispose clears the override,
 * constructs a DbManager and deletes the file.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Security.Claims;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Xunit;

namespace Bentley.Licensing.CloudServices.Authentication.Client.Tests
{
    /// <summary>
    /// The in-process token holder with the licensing database on a file of its own, through the
    /// program's development override of the database file.
    /// </summary>
    public class InternalAuthenticatorTests : IDisposable
    {
        /// <summary>
        /// A new GUID in the name gives each test instance a database file of its own.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), $"auth-{Guid.NewGuid():N}.db");
        private readonly Guid _user = Guid.NewGuid();
        private readonly InternalAuthenticator _auth = new InternalAuthenticator();

        public InternalAuthenticatorTests()
        {
            MachineConfiguration.DatabaseFileOverride = _file;
            InternalAuthenticator.SetInternalAuthentication(_auth);
        }

        public void Dispose()
        {
            MachineConfiguration.DatabaseFileOverride = null;
            new DbManager();
            File.Delete(_file);
        }

        private string Token(TimeSpan expiresIn)
        {
            var claims = new[] { new Claim("sub", _user.ToString()), new Claim("email", "ann@firm.test"), new Claim("org_name", "Firm") };
            DateTime expires = DateTime.UtcNow + expiresIn;
            // The token becomes valid three hours before it expires, so a two-hour token has been
            // valid for one hour and a token expiring in -1 hour is already past both times.
            return new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken("https://ims.test", "licensing", claims, expires.AddHours(-3), expires));
        }

        [Fact]
        public void Token_is_held_with_its_user_and_cached_until_it_is_cleared()
        {
            var db = new DbManager();
            string token = Token(TimeSpan.FromHours(2));
            string askedFor = null;

            // The callback receives the email from the token and returns an identifier; the test
            // records which email it was asked for.
            _auth.SetCredentials(token, db, email => { askedFor = email; return "S-1-5-21-7"; });

            Assert.True(_auth.IsLoggedIn());
            Assert.False(_auth.IsExpired());
            Assert.True(_auth.IsTokenOIDC());
            Assert.Equal(_user, _auth.GetClientUserId());
            Assert.Equal(("ann@firm.test", "Firm"), (_auth.GetUserInfo().Email, _auth.GetUserInfo().OrganizationName));
            Assert.Equal("ann@firm.test", askedFor);
            // The delegate token for any relying party is the held token itself.
            Assert.Equal(token, _auth.GetSerializedDelegateSecurityToken("https://entitlement.test"));
            // A separate DbManager reads the same file and finds the token cached there.
            Assert.Equal(token, new DbManager().GetCachedSecurityToken());
            // For a two-hour token the update interval falls between 55 and 60 minutes.
            Assert.InRange(_auth.GetUpdateInterval(), TimeSpan.FromMinutes(55), TimeSpan.FromMinutes(60));

            // Clearing drops the login and the user info.
            _auth.ClearCachedTokens();
            Assert.False(_auth.IsLoggedIn());
            Assert.Null(_auth.GetUserInfo());
        }

        [Fact]
        public void Expired_token_is_not_held_and_clears_the_cached_one()
        {
            var db = new DbManager();
            // A valid token is cached first, so the test can show that setting an expired one
            // removes it.
            db.CacheSecurityToken("S-1-5-21-7", Token(TimeSpan.FromHours(2)), _user, "ann@firm.test");
            string expired = Token(TimeSpan.FromHours(-1));

            _auth.SetCredentials(expired, db, email => "S-1-5-21-7");

            Assert.False(_auth.IsLoggedIn());
            Assert.True(_auth.IsExpired());
            Assert.True(string.IsNullOrEmpty(new DbManager().GetCachedSecurityToken()));
            Assert.False(_auth.IsOIDCNotExpired(expired));
            // A token with five minutes left still counts as not expired.
            Assert.True(_auth.IsOIDCNotExpired(Token(TimeSpan.FromMinutes(5))));
        }

        [Fact]
        public void Malformed_token_is_refused()
        {
            // The text has a dot but does not parse as a token.
            const string malformed = "eyJhbGciOiJub25lIn0.not-a-token";

            _auth.SetCredentials(malformed, new DbManager(), email => "S-1-5-21-7");

            Assert.Null(_auth.DecryptToken(malformed));
            Assert.False(_auth.IsLoggedIn());
            Assert.False(_auth.IsOIDCNotExpired(malformed));
            Assert.False(_auth.IsSAMLNotExpired(malformed));
            // With no token held, asking for a delegate token throws.
            Assert.Throws<InvalidOperationException>(() => _auth.GetSerializedDelegateSecurityToken("https://entitlement.test"));
        }
    }
}
