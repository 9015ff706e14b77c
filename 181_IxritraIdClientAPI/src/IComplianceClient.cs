/*
 * Declares compliance calls scoped to a session token and a machine. Open, Close, Check and
 * SetAsDefault also take a machine name and an application list. Open carries extra session
 * parameters as string pairs, and Check returns a ComplianceMessage rather than a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface IComplianceClient : IBaseClient 
    {
        Task<bool> OpenAsync(SessionToken sessionToken, string machineId, string machineName,
            List<ComplianceApplicationOpen> applications, Dictionary<string, string> sessionParameters);
        Task<bool> CloseAsync(SessionToken sessionToken, string machineId, string machineName, List<ComplianceApplicationClose> applications);
        Task<ComplianceMessage> CheckAsync(SessionToken sessionToken, string machineId, string machineName, List<string> applicationNames);
        Task<bool> SetAsDefaultAsync(SessionToken sessionToken, string machineId, string machineName, List<string> applicationNames);

        /// <summary>
        /// Unlike the other calls, ClearAsync takes only the machine id, with no machine name or
        /// application list.
        /// </summary>
        Task<bool> ClearAsync(SessionToken sessionToken, string machineId);

    }
}
