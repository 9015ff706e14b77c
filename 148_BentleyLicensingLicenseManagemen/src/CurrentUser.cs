using System;
using System.Threading.Tasks;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;

namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// The user the engine licenses for: the signed-in user, or in server mode the user a named
    /// access key belongs to.
    /// </summary>
    public class CurrentUser : IUser
    {
        private readonly IMachineConfigResolver _machineConfigResolver;
        private readonly IAccessKeyProvider _accessKeyProvider;
        private readonly IAuthentication _authentication;
        private readonly IDbManager _dbManager;
        private readonly IBuddiProvider _buddiProvider;

        public CurrentUser(IMachineConfigResolver machineConfigResolver, IAccessKeyProvider accessKeyProvider, IAuthentication authentication, IDbManager dbManager, IBuddiProvider buddiProvider)
        {
            _machineConfigResolver = machineConfigResolver;
            _accessKeyProvider = accessKeyProvider;
            _authentication = authentication;
            _dbManager = dbManager;
            _buddiProvider = buddiProvider;
        }

        public bool TryGetImsId(out Guid imsId)
        {
            imsId = Guid.Empty;
            if (_authentication == null || !_authentication.IsLoggedIn())
                return false;
            imsId = _authentication.GetClientUserId();
            return imsId != Guid.Empty;
        }

        /// <summary>
        /// True only when a key is stored under the name and the licensing service accepts it.
        /// </summary>
        public async Task<bool> NamedAccessKeyValid(string accessKeyName)
        {
            var accessKey = _accessKeyProvider.GetNamedAccessKey(accessKeyName);
            if (string.IsNullOrEmpty(accessKey))
                return false;
            return await _accessKeyProvider.IsAccessKeyValidAsync(accessKey).ConfigureAwait(false);
        }
    }
}
