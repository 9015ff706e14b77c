/*
 * Declares one call that surrenders a list of license keys and returns a flag and a string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface ILicenseMigrationClient : IBaseClient
    {
        Task<Tuple<bool, string>> SurrenderAsync(SessionToken sessionId, IList<string> licenseKeys);
    }
}
