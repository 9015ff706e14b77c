/*
 * Turns a raw Policy entity into the IPolicy view that answers per-product questions.
 */
using Bentley.Entitlement.PolicyEntities;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    public interface IPolicyHelperFactory
    {
        IPolicy InterpretPolicy(Policy policy);
    }
}
