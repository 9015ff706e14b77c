/*
 * Contract for checking, generating, storing and removing access keys, both a single default key
 * and keys kept under a name. Some checks have both async and sync forms. Several members take an
 * optional ultimate id that defaults to 0. GetAccessKey defaults throwWhenEmpty to true, while the
 * named getters default it to false. TryGetAccessKeyUltimateId follows the Try pattern and returns
 * the ultimate id through its out parameter.
 */
using System;
using System.Threading.Tasks;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    public interface IAccessKeyProvider
    {
        Task<bool> IsAccessKeyValidAsync(string accessKey, long ultimateId = 0);
        Task<bool> HasValidAccessKeyAsync();

        Task<string> GenerateAccessKey(Guid imsId, int accountId, string countryIso, bool canQueryCrossUlt);

        bool HasValidAccessKey();
        bool HasAccessKeySet();

        string GetAccessKey(bool throwWhenEmpty = true);
        String GetNamedAccessKey(String accessKeyName, bool throwWhenEmpty = false);
        Guid GetNamedAccessKeyIMS(String accessKeyName, bool throwWhenEmpty = false);

        Task<bool> SetAccessKey(string accessKey, long ultimateId = 0);
        Task<bool> SetNamedAccessKey(String accessKey, String accessKeyName, long ultimateId = 0);

        Task<bool> RemoveAccessKey();
        Task<bool> RemoveNamedAccessKeys();

        void RemoveNamedAccessKey(String accessKeyName);


        Guid ServerUserId { get; }

        Guid NamedServerUserId(string providekey = "");

        bool TryGetAccessKeyUltimateId(string accessKey, out long ultimateId);

        bool IsUltimateLevelAccessKey(string accessKey);
    }
}
