/*
 * Declares four asynchronous fetches under one session token: user details, roles, users and key.
 * Each returns its own message type.
 */
using System.Threading.Tasks;

namespace Ixritra.Id.Client.API
{
    public interface IMXDepositClient : IBaseClient 
    {
        Task<MXDepositUser> DetailsAsync(SessionToken sessionToken);

        Task<MXDepositUserRoles> RolesAsync(SessionToken sessionToken);

        Task<MXDepositUsers> UsersAsync(SessionToken sessionToken);

        Task<MXDepositUserKey> KeyAsync(SessionToken sessionToken);
    }
}
