using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using Bentley.Cloud.ThickClient.Database;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.Database.Model;
using Dapper;
using Common.Logging;

/// <summary>
/// The db manager provide database services by read&write sqlite databases
/// </summary>
namespace Bentley.Connect.Client.Database
{
    public class DbManager
    {
        #region Constructor

        /// <summary>
        /// Initializes the <see cref="DbManager"/> class and verifies the database.
        /// </summary>
        static DbManager()
        {
            // The static constructor runs before the first use of any DbManager member, so the
            // folder and schema exist before any query. VerifyDatabase catches its own exceptions,
            // so a failure here is logged rather than breaking type initialization.
            VerifyDatabase();
        }

        #endregion Constructor

        #region Private Static member
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(DbManager));
        private static object s_lock = new object();

        ///<summary>
        /// Path to default myselect.db
        ///</summary>
        private static readonly string s_DEFAULT_DB_FILE_NAME =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Bentley\\MySELECT.db");
        private static readonly string s_SERVER_MODE_DEFAULT_DB_FILE_NAME =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Bentley\\MySELECT.db");

        private static readonly string s_DB_SCRIPT_FILENAME = "db.sqlite.sql";
        /// <summary>
        /// The "u" format does not convert to UTC. It writes the DateTime's own clock value and
        /// appends a Z, so the stored text is UTC only when the caller passes a UTC value.
        /// </summary>
        private static readonly string s_DB_DATE_FORMAT = "u";

        private static string DatabaseFile
        {
            get
            {
                // This is read on every call, so every connection follows the run mode at the
                // moment of use. Shared mode uses the all-users folder and otherwise the per-user
                // folder.
                return Service.DesktopApiRunMode.IsXUserSessionModeEnabled() ? s_SERVER_MODE_DEFAULT_DB_FILE_NAME : s_DEFAULT_DB_FILE_NAME;
            }
        }
        #endregion

        #region Public member

        /// <summary>
        /// Gets the sqlite connection string.
        /// </summary>
        /// <returns>System.String.</returns>
        private static string GetSqliteConnectionString()
        {
            return $"Data Source={DatabaseFile};Version=3;";
        }

        /// <summary>
        /// Queries the setting.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>System.String.</returns>
        public static string QuerySetting(string key, string defaultValue)
        {
            using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
            {
                connection.Open();
                // A null key is looked up as an empty string, and defaultValue is returned when no
                // row exists.
                Setting item = connection.Query<Setting>("SELECT Key,Value FROM Settings WHERE Key=@key", new { key = key ?? string.Empty }).FirstOrDefault();
                if (item != null)
                    return item.Value;
                return defaultValue;
            }
        }

        /// <summary>
        /// Saves the setting.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public static void SaveSetting(string key, string value)
        {
            using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
            {
                connection.Open();
                // Null key or value are stored as empty strings. The select-then-write pair is not
                // locked, so two concurrent first saves of one key can both insert.
                var parameters = new { key = key ?? string.Empty, value = value ?? string.Empty };
                Setting item = connection.Query<Setting>("SELECT Key,Value FROM Settings WHERE Key=@key", parameters).FirstOrDefault();
                if (null != item)
                {
                    connection.Execute("Update Settings SET value=@value WHERE key=@key", parameters);
                }
                else
                {
                    connection.Execute("INSERT INTO  Settings(Key,Value) Values (@key,@value)", parameters);
                }
            }
        }

        /// <summary>
        /// Queries the token.
        /// </summary>
        /// <param name="relyingParty">The deployment.</param>
        /// <returns>Null if not match or SecurityToken that in db.</returns>
        public static SecurityToken QueryToken(String relyingParty, String userId)
        {
            using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
            {
                connection.Open();
                var serializedToken = connection.Query<string>("SELECT Token FROM Tokens WHERE RelyingParty=@relyingParty AND UserId=@userId",
                    new { relyingParty = relyingParty ?? string.Empty, userId = userId ?? string.Empty }).FirstOrDefault();
                // No row for this relying party and user gives null before any decryption or
                // parsing.
                if (null == serializedToken) return null;
                // Tokens are stored protected and must be unprotected before the XML can be
                // parsed.
                var unprotectedToken1 = Bentley.Select.Shareable.EncryptionHelper.Unprotect(serializedToken);

                SecurityTokenHandlerCollection tokenhandlers = SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection();
                // Signing certificates of the cached token are not validated when it is read back.
                // Only the audience is checked against the relying party.
                tokenhandlers.Configuration.CertificateValidator = X509CertificateValidator.None;
                // new Uri throws if relyingParty is null or not an absolute URI. This happens
                // after the row lookup, which used an empty string in place of null.
                tokenhandlers.Configuration.AudienceRestriction.AllowedAudienceUris.Add(new Uri(relyingParty));

                using (XmlReader reader = XmlReader.Create(new StringReader(unprotectedToken1)))
                {
                    SecurityToken securityToken = tokenhandlers.ReadToken(reader);

                    if (null != securityToken)
                        return securityToken;
                }
            }
            return null;
        }

        /// <summary>
        /// Saves the token.
        /// </summary>
        /// <param name="relyingParty">An identifier of the requesting deployment</param>
        /// <param name="token">The token.</param>
        public static void SaveToken(String relyingParty, SecurityToken token, string userId)
        {
            // A null token is ignored; no row is written or changed.
            if (null == token) return;

            string serializedToken = SerializeToken(token);

            SaveToken(relyingParty, serializedToken, token.ValidTo, userId);
        }

        /// <summary>
        /// Saves the token.
        /// </summary>
        /// <param name="relyingParty">The relying party.</param>
        /// <param name="serializedTokenString">The serialized token string.</param>
        /// <param name="validToDateTime">The valid to date time.</param>
        private static void SaveToken(string relyingParty, string serializedTokenString, DateTime validToDateTime, string userId)
        {
            // Empty relying party or token text is logged and dropped instead of being stored.
            if (string.IsNullOrEmpty(relyingParty))
            {
                s_logger.ErrorFormat("{0}() No relying party specified", MethodBase.GetCurrentMethod().Name);
                return;
            }

            if (string.IsNullOrEmpty(serializedTokenString))
            {
                s_logger.ErrorFormat("{0}() No serialized token specified", MethodBase.GetCurrentMethod().Name);
                return;
            }

            // The lock only orders writers inside this process. Other processes opening the same
            // file are not covered.
            lock (s_lock)
            {
                try
                {
                    // Insert or update Token

                    using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
                    {
                        connection.Open();
                        var protectedToken = Bentley.Select.Shareable.EncryptionHelper.Protect(serializedTokenString);
                        var parameters = new
                        {
                            relyingParty,
                            protectedToken,
                            validTo = validToDateTime.ToString(s_DB_DATE_FORMAT),
                            userId = userId ?? string.Empty
                        };
                        // The Token column is aliased to SecurityToken so that Dapper maps it onto
                        // the model property. This lookup matches on RelyingParty only.
                        Token item = connection.Query<Token>("SELECT RelyingParty,Token as SecurityToken,UserId FROM Tokens WHERE RelyingParty=@relyingParty", parameters).FirstOrDefault();
                        if (null != item)
                        {
                            // The select-then-update and the insert run without a transaction.
                            // Only the surrounding lock keeps two in-process saves from both
                            // inserting.
                            connection.Execute("UPDATE Tokens SET Token=@protectedToken,ValidTo=@validTo,UserID=@userId WHERE RelyingParty=@relyingParty", parameters);
                        }
                        else
                        {
                            connection.Execute("INSERT INTO Tokens(RelyingParty,Token,ValidTo,UserID) Values(@relyingParty,@protectedToken,@validTo,@userId)", parameters);
                        }
                    }
                }
                catch (Exception ex)
                {
                    s_logger.Error($"Error saving token info to database [rp='{relyingParty}', validTo={validToDateTime}, userId='{userId}']", ex);
                }
            }
        }

        /// <summary>
        /// Deletes the token.
        /// </summary>
        /// <param name="securityToken">The security token.</param>
        public static void DeleteToken(SecurityToken securityToken)
        {
            if (null == securityToken) return;
            string serializedToken = SerializeToken(securityToken);
            // A token that serializes to nothing has no stored form to match, so nothing is
            // deleted.
            if (string.IsNullOrEmpty(serializedToken)) return;

            // Remove token
            using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
            {
                connection.Open();
                var protectedToken = Bentley.Select.Shareable.EncryptionHelper.Protect(serializedToken);
                // The lookup finds a row only if Protect returns the same text it produced when
                // the token was saved. It is compared as stored text, not as a decrypted value.
                Token item = connection.Query<Token>("SELECT RelyingParty,Token as SecurityToken,ValidTo,UserId FROM Tokens WHERE Token=@protectedToken", new { protectedToken }).FirstOrDefault();
                if (null != item)
                {
                    connection.Execute("DELETE FROM Tokens WHERE Token=@protectedToken", new { protectedToken });
                }
            }
        }

        /// <summary>
        /// Deletes the token.
        /// </summary>
        /// <param name="relyingParty">An identifier of the requesting deployment</param>
        public static void DeleteToken(string relyingParty)
        {
            // An empty relying party is ignored rather than matching rows keyed by an empty
            // string.
            if (string.IsNullOrEmpty(relyingParty)) return;

            using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
            {
                connection.Open();
                Token item = connection.Query<Token>("SELECT RelyingParty,Token as SecurityToken,ValidTo,UserID FROM Tokens WHERE RelyingParty=@relyingParty", new { relyingParty }).FirstOrDefault();
                if (null != item)
                {
                    connection.Execute("DELETE FROM Tokens WHERE RelyingParty=@relyingParty", new { relyingParty });
                }
            }
        }

        /// <summary>
        /// Deletes all the other tokens. (only keep the current user's tokens)
        /// </summary>
        /// <param name="userID">The user ID.</param>
        public static void DeleteAllOtherTokens(String userID)
        {
            // Remove tokens for other users
            using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
            {
                connection.Open();
                // A null userID becomes an empty string, so every token stored with a non-empty
                // user id is removed.
                connection.Execute("DELETE FROM Tokens WHERE UserID!=@userID", new { userID = userID ?? string.Empty });
            }
        }

        /// <summary>
        /// Queries a matching Oidc token given the passed criteria. 
        /// First priority criteria is the passed scopes 
        /// </summary>
        /// <param name="clientId">The registered client ID for the application</param>
        /// <param name="scopes">The scopes required to call the system your requesting a token for</param>
        /// <param name="tokenType">The type of token being requested (eg An "access token" might be used to call a resource on a remote system)</param>
        /// <returns>Null if not match a valid token entry in the database</returns>
        public static String QueryOidcToken(String clientId, IEnumerable<string> scopes, String userId, string tokenType)
        {
            // These guards return null after logging, so callers cannot tell bad input from a
            // missing token.
            if (string.IsNullOrEmpty(clientId))
            {
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name}() passed null or empty for clientId");
                return null;
            }

            if (string.IsNullOrEmpty(userId))
            {
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name}() passed null or empty for userId");
                return null;
            }

            if (string.IsNullOrEmpty(tokenType))
            {
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name}() passed null or empty for tokenType");
                return null;
            }

            try
            {
                using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
                {
                    connection.Open();

                    string queryCommand =
                        "SELECT OidcTokens.Token " +
                        " FROM OidcTokens " +
                        "     INNER JOIN " +
                        "     OidcScopes ON OidcScopes.ClientId = OidcTokens.ClientId AND " +
                        "     OidcScopes.UserID = OidcTokens.UserID ";

                    // The user id is also bound into the join so that only this user's scope rows
                    // are counted.
                    if (!string.IsNullOrEmpty(userId))
                        queryCommand += " AND OidcScopes.UserID =@userId "; 
                    
                    queryCommand +=
                        " WHERE OidcScopes.Scope IN @scopes" +
                        " AND OidcTokens.ClientId = @clientId" +
                        " AND OidcTokens.TokenType = @tokenType " +
                        " GROUP BY OidcTokens.ClientId " +
                        $" HAVING count(*) = {scopes.Count()} " +
                        " ORDER BY OidcTokens.ValidTo DESC;";

                    // Dapper expands @scopes in the IN clause into one parameter per element.
                    var serializedToken = connection.Query<string>(queryCommand, new { userId, scopes, clientId, tokenType }).FirstOrDefault();
                    if (null == serializedToken) return null;

                    var unprotectedToken = Bentley.Select.Shareable.EncryptionHelper.Unprotect(serializedToken);
                    return unprotectedToken;
                }
            }
            catch (Exception ex)
            {
                s_logger.Error("QueryOidcToken - an error occurred querying token", ex);
            }

            return null;
        }

        /// <summary>
        /// Queries the expiration value of a matching Oidc token given the passed criteria. 
        /// First priority criteria is the passed scopes 
        /// </summary>
        /// <param name="clientId">The registered client ID for the application</param>
        /// <param name="scopes">The scopes required to call the system your requesting a token for</param>
        /// <param name="tokenType">The type of token being requested (eg An "access token" might be used to call a resource on a remote system)</param>
        /// <returns>Null if not match a valid token entry in the database</returns>
        public static DateTime? QueryOidcTokenExpiration(String clientId, IEnumerable<string> scopes, string userId, string tokenType)
        {
            if (string.IsNullOrEmpty(clientId))
            {
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name}() passed null or empty for clientId");
                return null;
            }

            if (string.IsNullOrEmpty(userId))
            {
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name}() passed null or empty for userId");
                return null;
            }

            if (string.IsNullOrEmpty(tokenType))
            {
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name}() passed null or empty for tokenType");
                return null;
            }

            try
            {
                using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
                {
                    connection.Open();

                    string queryCommand =
                        "SELECT OidcTokens.ValidTo " +
                        " FROM OidcTokens " +
                        "     INNER JOIN " +
                        "     OidcScopes ON OidcScopes.ClientId = OidcTokens.ClientId AND " +
                        "     OidcScopes.UserID = OidcTokens.UserID ";

                    if (!string.IsNullOrEmpty(userId))
                        queryCommand += " AND OidcScopes.UserID =@userId ";
 
                    queryCommand +=
                        " WHERE OidcScopes.Scope IN @scopes" +
                        " AND OidcTokens.ClientId = @clientId" +
                        " AND OidcTokens.TokenType = @tokenType " +
                        " GROUP BY OidcTokens.ClientId " +
                        $" HAVING count(*) = {scopes.Count()} " +
                        " ORDER BY OidcTokens.ValidTo DESC;";

                    // The same join and HAVING rule as QueryOidcToken selects the expiry, so both
                    // methods agree on which token matches.
                    var validToDateTimeString = connection.Query<string>(queryCommand, new { userId, scopes, clientId, tokenType }).FirstOrDefault();
                    if (null == validToDateTimeString) return null;

                    DateTime expires = DateTime.MinValue;

                    // DateTime.TryParse reads the trailing Z as UTC and returns the value
                    // converted to local time with Kind Local. A value that cannot be parsed gives
                    // null, not MinValue.
                    if (DateTime.TryParse(validToDateTimeString, out expires))
                        return expires;
                }
            }
            catch (Exception ex)
            {
                s_logger.Error("QueryOidcToken - an error occurred querying token", ex);
            }

            return null;
        }

        /// <summary>
        /// Saves the Oidc Token.
        /// </summary>
        /// <param name="clientId">An ID that was registered for the application accessing the system (eg digital assets)</param>
        /// <param name="scopes">The scopes represent the services that the application needs access to</param>
        /// <param name="serializedTokenString">A serialized string for the token</param>
        /// <param name="tokenType">The type of token (eg Id, Access, etc)</param>
        /// <param name="validToDateTime">The value of the expiration date for the tokem</param>
        /// <param name="userId">The id associated to the user the token is for</param>
        public static void SaveOidcToken(string clientId, IEnumerable<string> scopes, string serializedTokenString, string tokenType, DateTime validToDateTime, String userId)
        {
            // Each required value is checked before the lock, so invalid calls write nothing.
            if (string.IsNullOrEmpty(clientId))
            {
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name}() passed null or empty clientId");
                return;
            }

            if (string.IsNullOrEmpty(serializedTokenString))
            {
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name}() passed null or empty serializedTokenString");
                return;
            }

            if (string.IsNullOrEmpty(tokenType))
            {
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name}() passed null or empty tokenType");
                return;
            }

            if (string.IsNullOrEmpty(userId))
            {
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name}() passed null or empty userId");
                return;
            }

            lock (s_lock)
            {
                try
                {
                    // the tokens tables uses the combination of clientId and tokenType as the key
                    // when inserting we need to determine if the matching is already in the db, if so we will update
                    // else we will insert

                    using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
                    {
                        connection.Open();

                        var protectedToken = Bentley.Select.Shareable.EncryptionHelper.Protect(serializedTokenString);

                        // One row is kept per client, token type and user. A second save for the
                        // same three values overwrites the token and its expiry.
                        string whereCondition = "clientId=@clientId AND tokenType=@tokenType AND userId=@userId";
                        var parameters = new
                        {
                            clientId,
                            tokenType,
                            userId,
                            protectedToken,
                            validTo = validToDateTime.ToString(s_DB_DATE_FORMAT)
                        };

                        // Is there a match for the passed clientId and tokenType and userId
                        OidcToken recordFound = connection.Query<OidcToken>($"SELECT clientId,Token as SecurityToken,TokenType,UserId FROM OidcTokens WHERE {whereCondition}", parameters).FirstOrDefault();
                        if (null != recordFound)
                        {
                            // we found a match for client and userId, do the update
                            connection.Execute(
                                $"UPDATE OidcTokens SET Token=@protectedToken,ValidTo=@validTo,UserID=@userId WHERE {whereCondition}", parameters);
                        }
                        else
                        {
                            // we did not find a match for the userId and client, lets insert 
                            connection.Execute(
                                "INSERT INTO OidcTokens(ClientId,Token,TokenType,ValidTo,UserID) Values(@clientId,@protectedToken, @tokenType ,@validTo,@userId)", parameters);
                        }
                    }

                    // Scopes are written on a separate connection after the token row, so a
                    // failure there leaves the token saved without its scope rows. Without scope
                    // rows, QueryOidcToken cannot find that token.
                    SaveOidcScopes(clientId, scopes, userId);
                }
                catch (Exception ex)
                {
                    s_logger.Error($"Error storing oidc tokens", ex);
                }
            }
        }

        /// <summary>
        /// Update the OidcScopes table.  The OidcScopes contain a clientId, userId, and scope.
        /// The desire for using this table is:
        /// 1. To track what scope(s) are attached to a token (the OidcTokens table does not have scope information attached to a token).  
        /// 2. Allows determining if the record already exists.  We wish to do an upsert.  If the record exists nothing happens.  
        ///     If the record does not exist it is added.
        /// </summary>
        /// <param name="clientId">The clientId</param>
        /// <param name="scopes">The scopes value</param>
        /// <param name="userId">The userId</param>
        private static void SaveOidcScopes(string clientId, IEnumerable<string> scopes, string userId)
        {
            if (string.IsNullOrEmpty(clientId))
            {
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name}() passed null or empty clientId");
                return;
            }

            // Count() enumerates scopes. A lazy sequence is enumerated again by ForEach below.
            if (null == scopes || scopes?.Count() == 0)
            {
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name}() passed null or empty scopes");
                return;
            }

            if (string.IsNullOrEmpty(userId))
            {
                s_logger.Error($"{MethodBase.GetCurrentMethod().Name}() passed null or empty userId");
                return;
            }

            try
            {
                // the structure of the OidcScopes table are:  clientId, userId, scope
                // the upsert occurs if there is a match on the clientId, userId, scope
                // if the record is already found nothing happens in the update
                // if the record is not found a new record is inserted


                    using (var sql = new SQLiteConnection(GetSqliteConnectionString()))
                    {
                        sql.Open();

                        scopes?.ForEach(scope =>
                            sql.Execute(
                             "INSERT INTO [OidcScopes] (ClientId, UserId, Scope) VALUES (@clientId,@userId, @scope) ON CONFLICT DO NOTHING;",
                             new { clientId, userId, scope = scope ?? string.Empty })
                        );
                    }
            }
            catch (Exception ex)
            {
                s_logger.Error("Error storing oidc scopes", ex);
            }
        }

        /// <summary>
        /// Deletes all the other Oidc tokens. (only keep the current user's tokens)
        /// </summary>
        /// <param name="userID">The user ID.</param>
        public static void DeleteAllOtherOidcTokens(String userID)
        {
            // Remove tokens for other users
            using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
            {
                connection.Open();
                // A null userID becomes an empty string, as in DeleteAllOtherTokens, so all tokens
                // with a non-empty user id go.
                connection.Execute("DELETE FROM OidcTokens WHERE UserID!=@userID", new { userID = userID ?? string.Empty });
            }


            // Scope rows are cleared for the same users, so that leftover scopes cannot join to a
            // later token of another user.
            DeleteAllOtherOidcScopes(userID);
        }

        private static void DeleteAllOtherOidcScopes(String userID)
        {
            // Remove scopes for other users
            using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
            {
                connection.Open();
                connection.Execute("DELETE FROM OidcScopes WHERE UserID!=@userID", new { userID = userID ?? string.Empty });
            }
        }

        /// <summary>
        /// Serializes the token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>System.String.</returns>
        public static string SerializeToken(SecurityToken token)
        {
            if (null == token) return null;
            string serializedToken;

            if (token is GenericXmlSecurityToken)
            {
                // OuterXml is already a string; reading it through a StringReader returns the same
                // text.
                serializedToken = new StringReader((token as GenericXmlSecurityToken).TokenXml.OuterXml).ReadToEnd();
            }
            else
            {
                StringBuilder stringBuilder = new StringBuilder();
                XmlWriter writer = XmlWriter.Create(stringBuilder);
                SecurityTokenHandlerCollection tokenHandlers = SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection();
                tokenHandlers.WriteToken(writer, token);
                // The writer buffers output, so it must be flushed before the builder holds the
                // full XML.
                writer.Flush();
                serializedToken = stringBuilder.ToString();
            }

            return serializedToken;
        }

        /// <summary>
        /// Deserializes the token.
        /// </summary>
        /// <param name="serializedToken">The serialized token.</param>
        /// <returns>Null if not match or SecurityToken that deserialized from serialized string.</returns>
        internal SecurityToken DeserializeToken(String serializedToken, Uri audienceUri)
        {
            SecurityToken deserializedToken = null;

            SecurityTokenHandlerCollection tokenHandlers = SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection();
            // The same rules as QueryToken apply: no certificate validation, and the audience is
            // limited to the given URI.
            tokenHandlers.Configuration.CertificateValidator = X509CertificateValidator.None;
            tokenHandlers.Configuration.AudienceRestriction.AllowedAudienceUris.Add(audienceUri);

            using (XmlReader reader = XmlReader.Create(new StringReader(serializedToken)))
            {
                deserializedToken = tokenHandlers.ReadToken(reader);
            }

            return deserializedToken;
        }

        /// <summary>
        /// Gets all the trial products.
        /// </summary>
        /// <returns>System.List&lt;Bentley.Connect.Client.Database.Model.StartedTrials&gt;.</returns>
        public static List<StartedTrials> GetTrialProducts()
        {
            return GetAllStartedTrials();
        }

        /// <summary>
        /// Adds the trial product.
        /// </summary>
        /// <param name="productId">The product identifier.</param>
        /// <param name="productName">Name of the product.</param>
        /// <param name="expirationTime">The expiration time.</param>
        public static void AddTrialProduct(int productId, string productName, DateTime expirationTime)
        {
            using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
            {
                connection.Open();
                connection.Execute(
                    "INSERT INTO StartedTrials(TrialProductId,ProductName,Expires) VALUES(@productId,@productName,@expires)",
                    new { productId, productName = productName ?? string.Empty, expires = expirationTime.ToString(s_DB_DATE_FORMAT) });
            }
        }

        /// <summary>
        /// Deletes the trial product.
        /// </summary>
        /// <param name="productId">The product identifier.</param>
        public static void DeleteTrialProduct(int productId)
        {
            using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
            {
                connection.Open();
                // Existence is checked by reading all trials through a second connection. The
                // delete only runs when the id is present.
                StartedTrials item = GetAllStartedTrials().Find(p => p.TrialProductId == productId);
                if (null != item)
                {
                    // productId is an int, so only digits can enter the interpolated statement.
                    connection.Execute($"DELETE FROM StartedTrials WHERE TrialProductId={productId}");
                }
            }
        }

        /// <summary>
        /// Loads the getting started steps.
        /// </summary>
        /// <returns>System.List&lt;Bentley.Connect.Client.Database.Model.GettingStartedProgress&gt;.</returns>
        public static List<GettingStartedProgress> LoadGettingStartedSteps()
        {
            using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
            {
                connection.Open();
                return connection.Query<GettingStartedProgress>("SELECT * FROM GettingStartedProgress").ToList();
            }
        }

        /// <summary>
        /// Marks the step complete.
        /// </summary>
        /// <param name="productId">The product identifier.</param>
        /// <param name="series">The series.</param>
        /// <param name="step">The step.</param>
        public static void MarkStepComplete(int productId, int series, int step)
        {
            using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
            {
                connection.Open();
                GettingStartedProgress item =
                    connection.Query<GettingStartedProgress>(
                        $"SELECT * FROM GettingStartedProgress WHERE ProductId='{productId}' AND Series='{series}' AND Step='{step}'")
                        .FirstOrDefault();

                // A step is recorded once. Marking it again leaves the existing row unchanged.
                if (null != item)
                {
                    return;
                }

                connection.Execute(
                    $"INSERT INTO GettingStartedProgress(ProductId,Series,Step) VALUES('{productId}','{series}','{step}')");
            }
        }

        /// <summary>
        /// Clears the old trials.
        /// </summary>
        public static void ClearOldTrials()
        {
            // Trials are read on their own connection before this one opens, and each row is then
            // deleted by id.
            var trials = GetAllStartedTrials();
            using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
            {
                connection.Open();
                foreach (StartedTrials info in trials)
                {
                    //Expiration age in Days
                    int expirationAgeInDays = info.Expires.Subtract(DateTime.Now).Days;
                    // TimeSpan.Days truncates toward zero. With the default threshold of 45, a
                    // trial whose expiry was 50 days and 3 hours ago gives -50, which is below
                    // -45, so it is deleted; one 45 days and 20 hours ago gives -45 and is kept.
                    if (expirationAgeInDays < -ApplicationSettings.GetIntSetting("ExpiredTrialInclusionThresholdDays", 45))
                    {
                        connection.Execute($"DELETE FROM StartedTrials WHERE TrialProductId={info.TrialProductId}");
                    }
                }
            }
        }

        /// <summary>
        /// Gets all the started trials.
        /// </summary>
        /// <returns>System.List&lt;Bentley.Connect.Client.Database.Model.StartedTrials&gt;.</returns>
        private static List<StartedTrials> GetAllStartedTrials()
        {
            using (var connection = new SQLiteConnection(GetSqliteConnectionString()))
            {
                connection.Open();
                List<StartedTrials> list = new List<StartedTrials>();
                var result = connection.ExecuteReader("SELECT * FROM StartedTrials");
                while (result.Read())
                    list.Add(new StartedTrials
                    {
                        TrialProductId = result.GetInt32(0),
                        ProductName = result.GetString(1),
                        Expires = DateTime.Parse(result.GetString(2))
                    });

                return list;
            }
        }
        #endregion public

        #region Verify

        /// <summary>
        /// Verify and upgrade database by creating/opening MySELECT.db and running schema update
        /// after check current version in settings table
        /// </summary>
        public static void VerifyDatabase()
        {
            s_logger.DebugFormat("Verifying database [{0}].", DatabaseFile);

            var path = Path.GetDirectoryName(DatabaseFile);
            s_logger.DebugFormat("Checking for directory [{0}].", path);
            if (!Directory.Exists(path))
            {
                s_logger.DebugFormat("Creating directory [{0}].", path);
                // The folder must exist before SQLite can create the file in it.
                Directory.CreateDirectory(path);
            }

            string connectionString = $"Data Source={DatabaseFile}";

            using (DbConnection connection = new SQLiteConnection(connectionString))
            {
                try
                {
                    s_logger.DebugFormat(string.Format("SQLite (v{0})", connection.ServerVersion));

                    // if the file does not exist the ServerVersion won't be getting the server version.
                    if (!File.Exists(DatabaseFile))
                        connection.Open(); // must do this to create the file if not existing

                    // The schema check runs even when the file already exists, so upgrades are
                    // applied to older files.
                    VerifyDatabaseIsCurrent();
                }
                catch (Exception ex)
                {
                    // Errors are only logged, so later calls may hit a missing or outdated schema.
                    s_logger.ErrorFormat("VerifyDatabase::Error - {0}\n{1}", ex.Message, ex.StackTrace);
                }
            }
        }

        public static void VerifyDatabaseIsCurrent(string filename = null)
        {
            if (null == filename) filename = DatabaseFile;

            s_logger.DebugFormat("Verifying db using script [{0}]", s_DB_SCRIPT_FILENAME);

            // Verify the DB is current and use latest if it's not

            var parameters = new Bentley.Cloud.ThickClient.Database.SetupParameters(s_DB_SCRIPT_FILENAME, null , "MYSELECTSCHEMA", true)
            { ResourceAssembly = Assembly.GetExecutingAssembly() };

            RunScript(parameters, filename);
        }

        /// <summary>
        /// Runs the script.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="dbFilename">The database filename.</param>
        private static void RunScript(object parameters, string dbFilename)
        {
            string connectionString = $"Data Source={dbFilename}";
            DatabaseUpgrade<SQLiteConnection>
              dbu =
              new DatabaseUpgrade<SQLiteConnection>
              (connectionString, Bentley.Cloud.ThickClient.Database.DatabaseType.SqLite);
            // The upgrade runs on its own connection string without the Version setting that the
            // query connections add.
            dbu.RunScript(parameters);
        }
        #endregion verify
    }
}
