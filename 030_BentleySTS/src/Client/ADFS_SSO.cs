/*
 * Stores sign-in settings in static properties and runs a two-step sign-in that turns an access
 * token into a ClaimsPrincipal. Each call copies the current settings into a new
 * Helpers.SSOHelper. If the request names no delegated identity, the code first gets a token from
 * the Windows WS-Trust endpoint and puts that token's XML into the request's ActAs. The request
 * then goes through the REST exchange, and the returned token is checked against the request's
 * AppliesTo. All endpoint properties and at least one certificate must be set before signing in.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.IdentityModel.Tokens;
using System.Web;
using System.Security.Cryptography;
using System.IdentityModel.Services;
using System.IdentityModel.Protocols.WSTrust;
using System.ServiceModel.Security;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;
using System.IdentityModel.Selectors;
using System.ServiceModel;
using Bentley.STS.Entity;

namespace Bentley.STS.Client
{
    public static class ADFS_SSO
    {
        #region Public Properties
        public static string WSTrustWindowsEndpoint { get; set; }
        public static bool EnableWSTrust2005WindowsEndpoint { get; set; }
        public static string STSIdentifierUri { get; set; }
        public static string STSRoot { get; set; }
        public static string STSRestEndpointRelative { get; set; }
        public static List<Helpers.ImsCertificate> STSCertificates { get; set; }

        public static X509CertificateValidationMode CertificateValidationMode { get; set; }
        public static X509RevocationMode CertificateRevocationMode { get; set; }
        public static AudienceUriMode AudienceUriValidationMode { get; set; }
        #endregion

        #region Public methods
        /// <summary>
        /// Reads the static settings at call time, so each helper reflects the properties as they
        /// are at that moment, including the certificate validation and revocation modes.
        /// </summary>
        public static Helpers.SSOHelper GetSSOHelper()
        {
            var ssoHelper = new Helpers.SSOHelper()
            {
                IPStsWindowsEndpoint = ADFS_SSO.WSTrustWindowsEndpoint,
                StsUri = ADFS_SSO.STSIdentifierUri,
                StsRoot = ADFS_SSO.STSRoot,
                StsRestEndpointRelative = ADFS_SSO.STSRestEndpointRelative,
                StsCertificates = ADFS_SSO.STSCertificates
            };

            ssoHelper.SetCertificateValidationMode(ADFS_SSO.CertificateValidationMode, ADFS_SSO.CertificateRevocationMode);

            return ssoHelper;
        }

        private static void CheckIfInitialized()
        {
            // Both null and empty certificate lists fail the check. The three mode properties are
            // enums and are not checked here.
            if (string.IsNullOrWhiteSpace(ADFS_SSO.WSTrustWindowsEndpoint) ||
                string.IsNullOrWhiteSpace(ADFS_SSO.STSIdentifierUri) ||
                string.IsNullOrWhiteSpace(ADFS_SSO.STSRoot) ||
                string.IsNullOrWhiteSpace(ADFS_SSO.STSRestEndpointRelative) ||
                ADFS_SSO.STSCertificates == null ||
                ADFS_SSO.STSCertificates.Count == 0
            )
            {
                throw new InvalidOperationException("SSO helper is uninitialized");
            }
        }

        /// <summary>
        /// Convenience overload that throws away both intermediate tokens and returns only the
        /// principal.
        /// </summary>
        public static ClaimsPrincipal GetLoggedInUserClaims(string accessToken, Entity.RequestSecurityToken rst, RequestResponseFormat format = RequestResponseFormat.Json)
        {
            SecurityToken adfsToken = null;
            SecurityToken imsToken = null;

            return GetLoggedInUserClaims(accessToken, rst, out adfsToken, out imsToken, format);
        }

        public static ClaimsPrincipal GetLoggedInUserClaims(string accessToken, Entity.RequestSecurityToken rst, out SecurityToken adfsToken, out SecurityToken imsToken, RequestResponseFormat format = RequestResponseFormat.Json)
        {
            // Configuration is checked before the arguments, so an unconfigured class throws
            // InvalidOperationException even when the arguments are also invalid.
            CheckIfInitialized();
            if (string.IsNullOrWhiteSpace(accessToken) || rst == null)
                throw new ArgumentNullException("Invalid parameters");

            adfsToken = null;
            Helpers.SSOHelper ssoHelper = GetSSOHelper();
            // The Windows sign-in happens only when both ActAs and OnBehalfOf are blank; otherwise
            // adfsToken stays null. A Lifetime of 0 or less requests 60, so Lifetime = -5 asks for
            // 60.
            if (string.IsNullOrWhiteSpace(rst.ActAs) && string.IsNullOrWhiteSpace(rst.OnBehalfOf))
            {
                //sign-in to ADFS
                adfsToken = ssoHelper.GetTokenFromIPSTS(rst.Lifetime <= 0 ? 60 : rst.Lifetime);
                string actAs = Helpers.SSOHelper.GetTokenXml(adfsToken);
                // This changes the caller's request object, as do the defaults below. Reusing the
                // same request later will skip the Windows sign-in because ActAs is already
                // filled.
                rst.ActAs = actAs;
            }

            if (string.IsNullOrWhiteSpace(rst.BootstrapTokenFormat))
            {
                rst.BootstrapTokenFormat = "SAML";
            }
            if (string.IsNullOrWhiteSpace(rst.KeyType))
            {
                rst.KeyType = "Bearer";
            }
            //sign-in to IMS
            ClaimsPrincipal principal = null;
            // If the exchange returns null, principal stays null and the method returns null
            // instead of throwing.
            imsToken = ssoHelper.GetTokenREST(accessToken, rst, format);

            if (imsToken != null)
            {
                // The audience is checked against rst.AppliesTo using the configured
                // AudienceUriValidationMode.
                principal = ssoHelper.GetClaimsPrincipal(imsToken, rst.AppliesTo, AudienceUriValidationMode);
            }
            return principal;
        }

        public static string GetTokenXml(SecurityToken token)
        {
            return Helpers.SSOHelper.GetTokenXml(token);
        }

        #endregion



    }
}
