using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.LicenseManagement.Handlers;
using Bentley.Licensing.LicenseManagement.Utils;
using Newtonsoft.Json;
using Xunit;

namespace Bentley.Licensing.LicenseManagement.Tests
{
    public class PolicyImportTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "policy-import-" + Guid.NewGuid().ToString("N"));

        public PolicyImportTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>A policy for this machine granting product 1000 for a year.</summary>
        private static Policy GrantingPolicy()
        {
            var securable = Guid.NewGuid();
            var user = Guid.NewGuid();
            return new Policy(1.0, DateTime.UtcNow.AddYears(1))
            {
                PolicyId = Guid.NewGuid(),
                AppliesToUserId = user,
                SecurableData = new List<SecurableData> { new SecurableData { SecurableId = securable, ProductId = 1000, FeatureString = "", ProductName = "Product" } },
                ACLs = new List<ACL> { new ACL { PrincipalId = user, SecurableId = securable, AccessKind = AccessKind.Allowed, ExpiresOn = DateTime.UtcNow.AddYears(1) } }
            };
        }

        private static string Base64Url(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        /// <summary>A policy token as the policy service issues it, but with no signature.</summary>
        private static string UnsignedToken(Policy policy)
        {
            var claims = new Dictionary<string, object>
            {
                ["iss"] = "http://policyservice.example",
                ["exp"] = DateTimeOffset.UtcNow.AddDays(30).ToUnixTimeSeconds(),
                ["http://schemas.bentley.com/ws/2011/03/identity/claims/policy"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(policy)))
            };
            return Base64Url("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + Base64Url(JsonConvert.SerializeObject(claims)) + ".";
        }

        // Self-signed test certificates: the first with its private key (PKCS#12, no password),
        // the second public only.
        private const string SignerPfx = "MIIGCQIBAzCCBc8GCSqGSIb3DQEHAaCCBcAEggW8MIIFuDCCArcGCSqGSIb3DQEHBqCCAqgwggKkAgEAMIICnQYJKoZIhvcNAQcBMBwGCiqGSIb3DQEMAQMwDgQIiALxCuhohuUCAggAgIICcHzkn51/4Gpy4gJ90N9Cs5GF0ohOyiHP11yZIy7TfLSF6PXkL4FDB40pE6qM4LgFRofS/OZzmykhY5OtO1L72Fgfrh0cXUh95E2rJjdNS1ulHzQfLNvYMO/FiZLdOlTpMAU3LGX+1repre5G5MGNJC12tMJV5PfpN1VT4xvJe0ORvc8FnDgPD+Qak4hqCmpVez+MCwfMv2OlL6J9QEkHrWcMcJmQ814N6jNpY1kQ3re6n1lhs0Es9N/zR+AFS8MkmKiSRN9GJGg7Ho2+fHpfzL8IIJPlGFQSoQ0x8wQxwl7yP9z09Qg/zQVBxFEMwL42ccAnNA4ZWuhNmru/6rYSFrWbIDSyOrqS3ZY0/9Gq+viphn/4PEHt8lYGTMlKdkj+mo4MQybJlNtfDqbowgwE2gFlmu8snrZ9XBc3OVfWE7a5od7sI22R7Y8a45tMvcAkcA0zAfLxk2JmXfzUxPihDKgyrgX+XF97cwajcz3bQhdV6BE7VoxSfrKvVvwh0bgCS0DFJJbx4TCz5qROi4JBmOCbAMRvyYJFBagWv6ue7bfl1FD2O4OFCQS2+ZRGeBVTsc8wAOLaTunaXxFvanycX6nNnnle+71N/pIMT44XfsXODrlo2dmvBKlZoqGkLLLk/WwQZbkId0pbDkYclFK5DrrT50tHNnr3zv7/8ACPkVJ3yEr1df+fQ3i6pvc/Yc5TYprdp5xpM2qoGcyCCSUPAvL+2aXZnqD+stNsQRwuZ6EyXbDRNqdnXdLb1Ga5g2RiH4dfxuapma3yhgH8raJODbyVvV2ln64XFErI5IrCE7dbv/5UQWBsp2lGniAn5K9zpTCCAvkGCSqGSIb3DQEHAaCCAuoEggLmMIIC4jCCAt4GCyqGSIb3DQEMCgECoIICpjCCAqIwHAYKKoZIhvcNAQwBAzAOBAhGzKfYrf2rZwICCAAEggKAZ7ghE2mgVsBT3AgJBHGpw7RvN7latckrFFS0RUUPQqvLW3pA6Rs5akdOez5fiNlsIRuDRIMeT99EHLBUm2fJipBcw71+Lt9AP2R31Key67czifcKv3VLREMddgwsq13c37shWadP6peT5j0NZOSUYgQVOpUCNfxyUuWrAQybjZuO245h0KtdRUjAaSCCPhrijlZYzy/2/7D3W5CjvxNvrbZCW1+UymIfGL4Bf+/kuhTpAaO1AP41QVc/lKQCfyB8Ht3eK9mZSB4WAx4LpKxlnpwl/hiWlvylIrpRs7erCye5pIV76yuJhQeUtkX9d25kL/uij9xphDNAAy+leQA1w3fSwgnNUeP1GmozfrI6HnvEO3OYNcPqb1qRYd/MezSaM3GGcrNGjqAOkEmxOHb22102bTTPfleefxPhNaibJ1lWRNYz46caF6N9wDr90tHhF3G0I685ZVoO6h9i0zwCbQHKJSgbNYDIrFIMsHwj1KR+M0cZcS5W7zQcWqbAJXEiQb7c7b4QSFW0caBNQrDB9IVVIiZCW8El8BA9O32yJz61yu1QOH/cxgjzbxmo6ZzuP2R8MS2n/1BNnTwsCjYKeyYH3SOA8wye5J77WcN8fXWfQjHDYpbjq//bSKHVKr//Cu29f9hOnPQk45i32ZODGY26OnFfR6dA6W93IRLrt7627YQjCMx9chfTQAetO3x2XNwU4FCgELA0wbzUxo9o1Ut2LXaQ7hot1SpZoFiJ45Hn6lV8ezdQ8ILEZyHKWgRNZ3pOIdyh/sENYPFTb+AyCzHtwQjsI3uTHle19QxiKGOnG+xE7K8whJMoDX0loeibT+fuk4E3HxO91U8fqijhcjElMCMGCSqGSIb3DQEJFTEWBBTs2iucbJeV63x2xJLqwCtUN4bHCTAxMCEwCQYFKw4DAhoFAAQUNvg1Rc1DYyMZiVCodHUchKgamEoECCwofoY7hSuRAgIIAA==";
        private const string OtherCertificate = "MIIB/jCCAWegAwIBAgIUN6vrsuMBIoFFGJQhUtS1UWNwx9gwDQYJKoZIhvcNAQELBQAwEDEOMAwGA1UEAwwFT3RoZXIwIBcNMjYxMjEzMTMzMDAzWhgPMjEyNjExMTkxMzMwMDNaMBAxDjAMBgNVBAMMBU90aGVyMIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQC7ZHOewykTfx9OqJmZgbPeCaVlqXMQMbVz6vYwT3uQE9thnImnas1VvAReIhLLasEKBdnaywIQknbN5yIHVNn5poIGGDtO64jbMB/6ylZw4Y+q+FIxq4TGyiG1IRJJVPevoOEoE3uC3C/tXltmYrd/l8x/ndaLVUJy/ToT8Tu6bQIDAQABo1MwUTAdBgNVHQ4EFgQUsrN0O6jZi7yOkFPiNlPdbrouEVEwHwYDVR0jBBgwFoAUsrN0O6jZi7yOkFPiNlPdbrouEVEwDwYDVR0TAQH/BAUwAwEB/zANBgkqhkiG9w0BAQsFAAOBgQA8WHS/ZvFQHTkLImMps76ow97scRhoE7eacSPzXLrjIyeQ8AhHJxTr3yvkUpFson8X0XU+OK7yvXnE7leMzWjZ+jAisp0/gzH4jtiIgqLnmSx1FwN7uCFj9+C+76J3xprCUXNkxiy+QniYTOYwrYQ7GyorXSlNAu8cLPw0QAVdPg==";

        private static X509Certificate2 SigningCertificate() => new X509Certificate2(Convert.FromBase64String(SignerPfx), "", X509KeyStorageFlags.Exportable);

        // A policy file (token line, certificate line) whose token carries a granting policy but no
        // signature is read, evaluated and refused: nothing is licensed from it.
        [Fact]
        public void UnsignedPolicyFileIsRefused()
        {
            var file = Path.Combine(_folder, "policy.txt");
            File.WriteAllLines(file, new[] { UnsignedToken(GrantingPolicy()), OtherCertificate });

            var result = new ImportCheckoutHandler().ImportPolicyFromFile(file);

            Assert.Equal(ImportPolicyStatus.InvalidSignature, Assert.Single(result));
        }

        // The same policy signed with the policy service's key is read back; signed with another
        // key, or checked against another certificate, it is refused.
        [Fact]
        public void PolicyCountsOnlyWithTheSignerCertificate()
        {
            var signer = SigningCertificate();
            var policy = GrantingPolicy();
            var token = Signed(policy, signer);

            Assert.Equal(policy.PolicyId, PolicyTokenHelper.GetPolicyFromToken(null, token, signer).Item1.PolicyId);
            Assert.Null(PolicyTokenHelper.GetPolicyFromToken(null, token, new X509Certificate2(Convert.FromBase64String(OtherCertificate))));
            Assert.Null(PolicyTokenHelper.GetPolicyFromToken(null, UnsignedToken(policy), signer));
        }

        // A granting policy signed with a self-made key, its own certificate beside it, is refused
        // by the import: that certificate is neither the policy service's nor trusted here.
        [Fact]
        public void PolicyFileSignedWithASelfMadeCertificateIsRefused()
        {
            var signer = SigningCertificate();
            var file = Path.Combine(_folder, "policy.txt");
            File.WriteAllLines(file, new[] { Signed(GrantingPolicy(), signer), Convert.ToBase64String(signer.RawData) });

            Assert.Equal(ImportPolicyStatus.InvalidSignature, Assert.Single(new ImportCheckoutHandler().ImportPolicyFromFile(file)));
        }

        private static string Signed(Policy policy, X509Certificate2 certificate)
        {
            var unsigned = UnsignedToken(policy);
            var body = Base64Url("{\"alg\":\"RS256\",\"typ\":\"JWT\"}") + unsigned.Substring(unsigned.IndexOf('.'), unsigned.Length - unsigned.IndexOf('.') - 1);
            var signature = certificate.GetRSAPrivateKey().SignData(Encoding.ASCII.GetBytes(body), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return body + "." + Convert.ToBase64String(signature).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        [Fact]
        public void MissingOrShortPolicyFileIsAnError()
        {
            var handler = new ImportCheckoutHandler();
            Assert.Equal(ImportPolicyStatus.FileNotFound, Assert.Single(handler.ImportPolicyFromFile(Path.Combine(_folder, "none.txt"))));

            var oneLine = Path.Combine(_folder, "one-line.txt");
            File.WriteAllText(oneLine, "token-without-certificate");
            Assert.Equal(ImportPolicyStatus.Error, Assert.Single(handler.ImportPolicyFromFile(oneLine)));
        }
    }
}
