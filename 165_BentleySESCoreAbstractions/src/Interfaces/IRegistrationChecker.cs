using Bentley.SES.ApiContracts.Core;
using System.Threading.Tasks;
using Bentley.SelectServer.SES.ApiContracts;

namespace Bentley.SES.Core.Abstractions.Interfaces
{
    /// <summary>
    /// Machine registration rules for checkout.
    /// </summary>
    public interface IRegistrationChecker
    {
        /// <summary>
        ///     Determines if registration is required for public or ultimate machines.
        /// </summary>
        /// <param name="ultimate">The ultimate.</param>
        /// <param name="product">The product.</param>
        /// <returns>Whether registration is required.</returns>
        bool Required(Ultimate ultimate, Product product);

        /// <summary>
        /// Determines whether the machine is registered for the ultimate and product.
        /// </summary>
        Task<bool> IsRegistered(string machineName, Ultimate ultimate, Product product);
    }
}
