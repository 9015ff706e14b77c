/*
 * The kinds of identity token, with OIDC as 0 and SAML as 1.
 */
namespace Bentley.Licensing.LicenseManagement
{
    public enum TokenType
    {
        OIDC = 0,
        SAML = 1
    }
}
