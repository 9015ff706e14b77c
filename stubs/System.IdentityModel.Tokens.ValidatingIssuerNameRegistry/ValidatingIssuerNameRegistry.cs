// Stand-in for the ValidatingIssuerNameRegistry package (not served by the registry): reads a
// token issuer's federation metadata document into its issuer names and signing-certificate
// thumbprints.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;

namespace System.IdentityModel.Tokens
{
    public class IssuingAuthority
    {
        public IssuingAuthority(string name)
        {
            Name = name;
            Issuers = new List<string>();
            Thumbprints = new List<string>();
        }

        public string Name { get; private set; }
        public ICollection<string> Issuers { get; private set; }
        public ICollection<string> Thumbprints { get; private set; }
    }

    public static class ValidatingIssuerNameRegistry
    {
        /// <summary>
        /// Loads the metadata at metadataAddress: the entityID is the issuer, and each signing
        /// key's X509Certificate gives a thumbprint.
        /// </summary>
        public static IssuingAuthority GetIssuingAuthority(string metadataAddress)
        {
            XDocument metadata = XDocument.Load(metadataAddress);
            XNamespace md = "urn:oasis:names:tc:SAML:2.0:metadata";
            XNamespace ds = "http://www.w3.org/2000/09/xmldsig#";
            var authority = new IssuingAuthority(metadataAddress);
            string entityId = (string)metadata.Root.Attribute("entityID");
            if (!string.IsNullOrEmpty(entityId)) authority.Issuers.Add(entityId);
            var keys = metadata.Descendants(md + "KeyDescriptor")
                .Where(k => (string)k.Attribute("use") == null || (string)k.Attribute("use") == "signing");
            foreach (var certText in keys.Descendants(ds + "X509Certificate").Select(c => c.Value.Trim()))
            {
                string thumbprint = new X509Certificate2(Convert.FromBase64String(certText)).Thumbprint;
                if (!authority.Thumbprints.Contains(thumbprint)) authority.Thumbprints.Add(thumbprint);
            }
            return authority;
        }
    }
}
